namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	/// <summary>
	/// 取込データ整理の結果クラス
	/// </summary>
	/// <remarks>
	/// SortImportData returns it: how the sort dialog was closed, and the import data list the
	/// user fixed in it (null until a list is set).
	/// </remarks>
	public class CDtSortResult
	{
		#region プロパティ
		/// <summary>
		/// ダイアログの結果
		/// </summary>
		public DtSortDialogResult DialogResult { get; set; }

		/// <summary>
		/// 整理した取込データ一覧
		/// </summary>
		public CDtImportDataList SortDataList { get; set; }
		#endregion
	}
}
