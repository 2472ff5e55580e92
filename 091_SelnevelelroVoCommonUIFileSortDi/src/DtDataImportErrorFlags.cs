namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	/// <summary>
	/// データ取り込みエラーの戻り値
	/// </summary>
	/// <remarks>
	/// The return code a CDtDataImportException carries, by the operation that failed. It is shown
	/// after the module ID, padded to five digits (UFS00001); the UFS020x1 codes of the Outlook
	/// checks are apart from these.
	/// </remarks>
	internal static class DtDataImportErrorFlags
	{
		/// <summary>
		/// ドラッグアンドドロップ操作の失敗
		/// </summary>
		public const int DragDropOperationFailed = 1;

		/// <summary>
		/// 連携操作(ダウンロード)の失敗
		/// </summary>
		public const int CooperateOperationFailed = 2;

		/// <summary>
		/// インポートリストXMLの読み込み失敗
		/// </summary>
		public const int XmlReadFailed = 3;

		/// <summary>
		/// インポートリストXMLの書き込み失敗
		/// </summary>
		public const int XmlWriteFailed = 4;
	}
}
