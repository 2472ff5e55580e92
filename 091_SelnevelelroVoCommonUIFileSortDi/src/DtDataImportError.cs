using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	/// <summary>
	/// Import errors. None is zero, so it is also the enum's default value.
	/// </summary>
	public enum DtDataImportError : int
	{
		None = 0,

		/// <summary>
		/// 処理失敗
		/// </summary>
		Failed,
		/// <summary>
		/// ダウンロード失敗
		/// </summary>
		DownloadFailed,
		/// <summary>
		/// インポートリストXMLの読み込み失敗
		/// </summary>
		XmlReadFailed,
		/// <summary>
		/// インポートリストXMLの書き込み失敗
		/// </summary>
		XmlWriteFailed,
		/// <summary>
		/// ファイル無し
		/// </summary>
		FileNotFound,
		/// <summary>
		/// ファイルアクセス失敗
		/// </summary>
		FileAccessFailed,
		/// <summary>
		/// パスワード付きのファイル
		/// </summary>
		NeedPasswordFile
	}
}
