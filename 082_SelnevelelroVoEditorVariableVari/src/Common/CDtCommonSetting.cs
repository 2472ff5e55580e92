using System;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Common
{
	/// <summary>
	/// 可変印刷関係の共通設定を保持しています。
	/// </summary>
	public class CDtCommonSetting
	{
		#region プロパティ

		/// <summary>
		/// ライブラリの現在のバージョンを取得または設定します。
		/// </summary>
		public Double CurrentVersion { get; set; }

		/// <summary>
		/// サポートバージョンを取得または設定します。
		/// </summary>
		/// <remarks>
		/// [ご注意]
		/// ライブラリをバージョンアップして、暗黙的にこのプロパティが変更されることはありません。
		/// PrintManagerにLoadXmlで指定するXMLの中の1要素を直接編集したらこの値を一致させなくてはいけません。
		/// </remarks>
		public Double SupportedVersion { get; set; }

		#endregion
		
		#region コンストラクタ
		
		/// <summary>
		///  <see cref="CDtCommonSetting"/> クラスのインスタンスを初期化します。
		/// </summary>
		public CDtCommonSetting()
		{
			// Both versions start at 1.0, so a fresh instance reports a current version that
			// matches the supported one.
			CurrentVersion   = 1.0;
			SupportedVersion = 1.0;
		}
		
		#endregion
	}
}
