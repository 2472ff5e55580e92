using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Common.Utility
{
	/// <summary>
	/// 名前・タイトル・コメントの最大長オーバ時にスローする例外。
	/// </summary>
	[Serializable]
	[CLSCompliant(false)]
	public class CDtTextMaxLengthOverException : CIwException
	{
		#region プロパティ

		/// <summary>
		/// フォルダ名の最大長
		/// </summary>
		public int FolderNameMaxLength { get; set; }

		/// <summary>
		/// ファイル名の最大長
		/// </summary>
		public int FileNameMaxLength { get; set; }

		/// <summary>
		/// 文書タイトルの最大長
		/// </summary>
		public int DocumentTitleMaxLength { get; set; }

		/// <summary>
		/// 版コメントの最大長
		/// </summary>
		public int VersionCommentMaxLength { get; set; }

		/// <summary>
		/// 検索条件名の最大長
		/// </summary>
		public int SearchConditionNameMaxLength { get; set; }

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="message">エラーメッセージ</param>
		public CDtTextMaxLengthOverException(string message)
			: base(message)
		{
		}

		#endregion
	}
}
