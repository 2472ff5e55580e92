using System;

namespace Selnevel.elroVo.Common.Utility
{
	/// <summary>
	/// ファイルのアクセス権を表すフラグ。
	/// <see cref="CDtFileAccessRights.GetFileAccessRights(string, System.Xml.XPath.IXPathNavigable, bool)"/> が組み合わせて返す。
	/// </summary>
	[Flags]
	public enum AttributesFile
	{
		/// <summary>
		/// アクセス権なし
		/// </summary>
		None = 0,

		/// <summary>
		/// 取り込み可 (属性・ファイル名ともに可)
		/// </summary>
		InAttribute = 1,

		/// <summary>
		/// 格納可 (ファイル名のみ可)
		/// </summary>
		StoreOrient = 2,

		/// <summary>
		/// 移動可 (属性・ファイル名ともに可)
		/// </summary>
		OutAttribute = 4,

		/// <summary>
		/// 属性の読み取り可
		/// </summary>
		Attributes = 8
	}
}
