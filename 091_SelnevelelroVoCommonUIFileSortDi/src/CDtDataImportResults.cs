/*
 * Result codes for the import flow, each an int-backed enum: a per-file importability check, data
 * preparation, general dialog buttons and the sort dialog outcome.
 */
using System.Linq.Expressions;
using System.Windows.Controls;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	public enum DtImportCheckResult : int
	{
		/// <summary>
		/// Each enum starts at zero with None, so a default-initialized field means no result yet.
		/// </summary>
		None = 0,
		Importable,
		NotSupported,
		AppNotFound,
		/// <summary>
		/// ファイルが存在しない
		/// </summary>
		NotExist,
		/// <summary>
		/// リンク先ファイルのない項目
		/// </summary>
		NoLinkFile
	}
	public enum DtDataPrepareResult : int
	{
		None = 0,
		Ready,
		DownloadFailed,
		FileNotFound
	}
	public enum DtDialogResult : int
	{
		None = 0,
		OK,
		Cancel,
		Abort,
		Retry,
		Ignore,
		Yes,
		No,
		AllYes,
		CheckinSave,
		CheckoutSave,
		CheckoutCancel,
		UploadSave,
		UploadCancel
	}
	public enum DtSortDialogResult : int
	{
		None = 0,
		OK,
		Cancel,
		NotShow,
		/// <summary>
		/// 取り込むファイルが存在しない
		/// </summary>
		FileNotExists
	}
}
