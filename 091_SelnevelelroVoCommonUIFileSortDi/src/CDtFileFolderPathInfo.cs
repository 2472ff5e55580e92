namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	/// <summary>
	/// ファイル/フォルダパスの判別情報クラス
	/// </summary>
	/// <remarks>
	/// One dropped file or folder path, and whether sorting it alone needs the sort dialog.
	/// </remarks>
	public class CDtFileFolderPathInfo
	{
		#region プロパティ
		/// <summary>
		/// ファイル/フォルダのパス
		/// </summary>
		public string FileFolderPath { get; set; }

		/// <summary>
		/// 取込ダイアログを表示するかどうか
		/// </summary>
		public bool IsShowFileSortDialog { get; set; }
		#endregion
	}
}
