/*
 * Contract for the dialog-side services of sorting. It covers file and folder pickers that return
 * CDtItem lists, and a background download of import data that can be cancelled and polled. It
 * also covers leaf names and item lists under a library, reply-number tables and PDF conversion
 * paths.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Runtime.Remoting;
using Selnevel.elroVo.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using iWEx = Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	public interface IDtFileSortDialogHelper
	{
		/// <summary>
		/// io_initialDirectory is passed by ref, so an implementation can hand back a changed
		/// directory.
		/// </summary>
		IList<CDtItem> ShowFileOpenDialog(Window i_window, string i_title, string i_filter, ref string io_initialDirectory);
		IList<CDtItem> ShowFolderOpenDialog(Window i_window, string i_title, ref string io_initialDirectory);

		void ExecuteDownloadBackgroundWorker(Window i_window, IList<CDtImportData> i_importList);
		CDtImportData GetTempPathForUri(string i_location);

		void CancelDownloadWorker();
		/// <summary>
		/// ダウンロード処理中か
		/// </summary>
		/// <returns>true:処理中/false:処理していない</returns>
		bool IsDuringDownload();

		string GetFileLeafName(Window i_window, string i_rootNodePath, string i_libraryPath, string i_location);
		IList<CDtItem> GetItemList(Window i_window, string i_rootNodePath, string i_libraryPath, string i_location);
		/// <summary>
		/// CLSCompliant(false) exempts this overload from CLS checks.
		/// </summary>
		[CLSCompliant(false)]
		IDictionary<string, string> GetReplyNumberTable(Window i_ownerWindow, IDictionary<CDtItem, string> i_sourceTable);
		IDictionary<string, string> GetReplyNumberTable();
		void Clear();
		string GetConvertPdfPath(string i_sourceFilePath, string i_documentName, int i_coverSheetCount, int i_coverSheetIndex);
	}
}
