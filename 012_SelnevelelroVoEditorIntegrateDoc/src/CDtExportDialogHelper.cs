/*
 * Shows the export save dialogs and turns what the user picks into a CDtExportSettings, or null
 * when the user cancels or declines. ShowExportDestinationDialog settles the destination kind
 * first, and a caller then uses one of the three Show...SaveFileDialog methods, each filled from a
 * CDtSaveFileDialogData. All three pass the chosen detail settings to showExportPdfAMessage before
 * building a result, so a PDF/A export can still be stopped after the dialog closed with OK. That
 * check may clear IsConfirmExportPdfA on the shared export option, which changes what later calls
 * show. Each public method logs its start and its end, with the return value, inside a finally
 * block.
 */
using System;
using System.IO;
using System.Windows;
namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
    using elroVo.Browser.BrowserLib;
    using elroVo.Browser.Common;
    using elroVo.CommonUI.Controls.Common;
    using elroVo.CommonUI.PdfSettingDialog;
    using elroVo.CommonUI.SettingDialog;
    using elroVo.DocumentModel.Common.OutputSettings;
    using elroVo.Editor.Integrate.Common;
    using elroVo.Editor.Integrate.CommonUI;
    using elroVo.Editor.Integrate.CommonUI.Dialog;
    using elroVo.Editor.Integrate.CommonUI.Dialog.CommonFileDialog;
    using elroVo.Editor.Integrate.CommonUI.Internal;
    using elroVo.Library.UI;

    /// <summary>
    /// 保存ダイアログ表示クラス
    /// </summary>
    /// <vm version="1.0.1">2015/12/12</vm>
    internal static class CDtExportDialogHelper
    {
        /// <summary>
        /// ログクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtExportDialogHelper.";

        /// <summary>
        /// 保存先を選択するダイアログを表示する
        /// </summary>
        /// <param name="i_ownerWindow">ダイアログのオーナーウィンドウ</param>
        /// <param name="i_saveDestination">保存先の種類</param>
        /// <returns>保存先の種類</returns>
        public static DtSaveDestination ShowExportDestinationDialog(Window i_ownerWindow, DtSaveDestination i_saveDestination)
        {
            // Starts from the caller's value, so any destination other than None is returned
            // unchanged without showing a dialog.
            DtSaveDestination result = i_saveDestination;
            try
            {
                CDtDefines.Logger.LogFunctionStart(CDtExportDialogHelper.LOG_CLASS_NAME + "ShowExportDestinationDialog");

                // Only None opens the selection dialog, whose title text comes from a resource
                // string.
                if (result == DtSaveDestination.None)
                {
                    result = CDtSelectSaveDestinationManager.GetSaveDestination(i_ownerWindow, Application.Current.TryFindResource("GL_ITE_1006_0009").ToString());
                }
            }
            finally
            {
                // Runs even if the selection dialog throws, so the end log records whatever value
                // result held at that point.
                CDtDefines.Logger.LogFunctionEnd(CDtExportDialogHelper.LOG_CLASS_NAME + "ShowExportDestinationDialog", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// キャビネット用保存ダイアログを表示する
        /// </summary>
        /// <param name="io_dialogData">表示に必要な情報</param>
        /// <returns>出力設定を呼び出し元に返却する</returns>
        public static CDtExportSettings ShowCabinetSaveFileDialog(CDtSaveFileDialogData io_dialogData)
        {
            // Stays null on cancel or on a declined PDF/A prompt; the finally block also reads it
            // to decide whether to dispose the dialog.
            CDtExportSettings result = null;
            // Declared outside the try block so that the finally block can reach it.
            CDtSaveFileDialog dlg = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "ShowCabinetSaveFileDialog", "Argument1 = {0}", io_dialogData);

                // ダイアログの表示処理
                dlg = new CDtSaveFileDialog(Application.Current.FindResource(CDtCommonDefines.EditorNameGlossaryID) as string);
                dlg.FileType = io_dialogData.FilterString;
                dlg.FileName = io_dialogData.DefaultFileName;
                // The folder view opens at the last cabinet path stored in the export option.
                dlg.SelectedPath = io_dialogData.ExportOption.LastExportedCabinetPath;
                dlg.Title = Application.Current.FindResource(io_dialogData.TitleId) as string;

                // 出力対象範囲の設定が可能であるか
                dlg.IsSupportedExportRange = io_dialogData.CanSetOutputRange;
                // Passed through as is from the dialog data.
                dlg.CheckExportRangeHandler = io_dialogData.CheckExportRangeHandler;

                // Encryption is offered in this dialog, as it is in the other two save dialogs.
                dlg.CanEncryptOperation = true;

                // The foreach casts each entry to IDtSettingDialogData, so an entry of any other
                // type throws InvalidCastException here.
                foreach (IDtSettingDialogData item in io_dialogData.DetailSettingData)
                {
                    dlg.AddDetailSettingsDataList(item);
                }

                // Only OK leads on; any other dialog result leaves result null.
                if (dlg.ShowBrowserDialog(io_dialogData.OwnerWindow) == DtBrowserDialogResult.OK)
                {
                    // PDFA対応
                    if (showExportPdfAMessage(io_dialogData.OwnerWindow, dlg.DetailSettingsData as CDtPdfSettingsData, io_dialogData.ExportOption))
                    {
                        // The CDtExportSettings constructor checks these values: an empty path, or
                        // a range mode other than DtAll with empty range text, throws
                        // ArgumentException.
                        result = new CDtExportSettings(
                        dlg.SaveFilePath,
                        dlg.DetailSettingsData,
                        dlg.IsExecutedDetailSetting,
                        dlg.CurrentOutputRangeMode,
                        dlg.ExportRange);

                        // Handing the dialog to the result keeps it alive so its state can still
                        // be read later; the finally block below then skips disposing it.
                        result.CabinetSaveDlg = dlg;

                        // Any type other than None (a converted export, not the native file) is first written to a temporary folder.
                        if (dlg.ExportType != DtDetailSettingsControlType.None)
                        {
                            result.IsTempDirectory = true;
                        }
                    }
                }
            }
            finally
            {
                // The dialog is disposed unless it was handed over through result.CabinetSaveDlg,
                // which happens on every non-null return from this method.
                if ((result == null) ||
                    (result.CabinetSaveDlg == null))
                {
                    dlg.Dispose();
                    dlg = null;
                }

                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "ShowCabinetSaveFileDialog", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// コモン保存ダイアログを表示する
        /// </summary>
        /// <param name="io_dialogData">表示に必要な情報</param>        
        /// <returns>出力設定を呼び出し元に返却する</returns>
        public static CDtExportSettings ShowCommonSaveFileDialog(CDtSaveFileDialogData io_dialogData)
        {
            // Stays null on cancel or on a declined PDF/A prompt.
            CDtExportSettings result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "ShowCommonSaveFileDialog", "Argument1 = {0}", io_dialogData);

                // ダイアログの表示設定
                var data = new CDtCommonSaveFileDialogData();
                // The chosen path comes back through dlg.FileName, not through this field.
                data.SaveFilePath = string.Empty;
                data.Filter = io_dialogData.FilterString;
                // Only this dialog takes a filter index from the data; the Therefore dialog always
                // gets 1.
                data.FilterIndex = io_dialogData.FilterIndex;
                // Picks the dialog variant from the export file type; see
                // convertExportFileTypeToDialogType.
                data.DialogType = convertExportFileTypeToDialogType(io_dialogData.ExportFileType);
                data.SupportedExportRangeMode = io_dialogData.ExportRangeFlags;
                data.CheckExportRangeHandler = io_dialogData.CheckExportRangeHandler;
                data.CanEncryptOperation = true;
                data.TitleId = io_dialogData.TitleId;
                data.DefaultExt = io_dialogData.DefaultExt;

                // Failing to work out the last folder must not stop the dialog, so any error here
                // is logged and the dialog opens without an initial directory.
                try
                {
                    string lastExportedFilePath = io_dialogData.ExportOption.WindowsFolderSaveFilePath;

                    if (!string.IsNullOrEmpty(lastExportedFilePath))
                    {
                        // Uses the folder of the last saved file, for example folder\report.pdf
                        // gives folder.
                        data.InitialDirectory = Path.GetDirectoryName(lastExportedFilePath);
                    }
                }
                catch (Exception i_exp)
                {
                    CDtDefines.Logger.LogErrorException(i_exp);
                }

                // Items go in as plain object here, unlike the cabinet and Therefore dialogs,
                // which require IDtSettingDialogData.
                foreach (object item in io_dialogData.DetailSettingData)
                {
                    data.AddDetailSettingDataList(item);
                }

                // The using block disposes this dialog on every path; unlike the cabinet dialog,
                // none is handed out.
                using (CDtCommonSaveFileDialog dlg = new CDtCommonSaveFileDialog(data))
                {
                    // The default name is set on the dialog itself, after it is built from the
                    // data object.
                    dlg.FileName = io_dialogData.DefaultFileName;

                    // ダイアログ表示
                    if (dlg.ShowDialog(io_dialogData.OwnerWindow).GetValueOrDefault())
                    {
                        // PDFA対応
                        if (showExportPdfAMessage(io_dialogData.OwnerWindow, dlg.PdfSettingData, io_dialogData.ExportOption))
                        {
                            // The PDF/A check read dlg.PdfSettingData, while the result carries
                            // dlg.ExportDetailSettingData.
                            result = new CDtExportSettings(
                                dlg.FileName,
                                dlg.ExportDetailSettingData,
                                dlg.IsExecutedDetailSetting,
                                dlg.SelectedExportRangeMode,
                                dlg.ExportRange);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "ShowCommonSaveFileDialog", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Therefore保存ダイアログを表示する
        /// </summary>
        /// <param name="i_dialogData">表示に必要な情報</param>        
        /// <param name="i_startThereforeProcessor">Thereforeフローを開始するメソッド</param>
        /// <returns>出力設定を呼び出し元に返却する</returns>
        public static CDtExportSettings ShowThereforeSaveFileDialog(CDtSaveFileDialogData i_dialogData, Func<string, string> i_startThereforeProcessor)
        {
            // Stays null on cancel, on a declined PDF/A prompt, or when the callback returns an
            // empty path.
            CDtExportSettings result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "ShowThereforeSaveFileDialog", "Argument1 = {0} : Argument2 = {1}", i_dialogData, i_startThereforeProcessor);

                // Checked inside try, so the end log is still written before the exception leaves.
                if (i_startThereforeProcessor == null)
                {
                    throw new ArgumentNullException("i_startThereforeProcessor");
                }

                // The filter index is fixed at 1 for this dialog.
                var dialog = new CDtThereforeSaveFileDialog(
                    i_dialogData.OwnerWindow,
                    i_dialogData.DefaultFileName,
                    i_dialogData.FilterString,
                    1,
                    i_dialogData.TitleId);

                dialog.Settings.IsSupportedExportRange = i_dialogData.CanSetOutputRange;
                dialog.Settings.CheckExportRangeHandler = i_dialogData.CheckExportRangeHandler;

                dialog.Settings.CanEncryptOperation = true;

                foreach (IDtSettingDialogData item in i_dialogData.DetailSettingData)
                {
                    dialog.Settings.AddDetailSettingsDataList(item);
                }

                // ダイアログ表示
                if (dialog.ShowDialog().GetValueOrDefault())
                {
                    // PDFA対応
                    if (showExportPdfAMessage(i_dialogData.OwnerWindow, dialog.Settings.DetailSettingsData as CDtPdfSettingsData, i_dialogData.ExportOption))
                    {
                        // The callback gets the name picked in the dialog and returns the path to
                        // write to; it is called only after OK and a passed PDF/A check.
                        string thereforeFilePath = i_startThereforeProcessor(dialog.Settings.FileName);

                        // A null or empty path from the callback means no export, and null is
                        // returned.
                        if (!string.IsNullOrEmpty(thereforeFilePath))
                        {
                            result = new CDtExportSettings(
                                thereforeFilePath,
                                dialog.Settings.DetailSettingsData,
                                dialog.Settings.IsExecutedDetailSetting,
                                dialog.Settings.CurrentOutputRangeMode,
                                dialog.Settings.ExportRange);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "ShowThereforeSaveFileDialog", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// データ出力の際、PDF/A出力する場合、メッセージを表示して、
        /// </summary>
        /// <param name="i_ownerWindow">親ウィンドウ</param>
        /// <param name="i_pdfSettingData">詳細設定データ（PDF出力の詳細設定）</param>
        /// <param name="io_option">出力オブション</param>
        /// <returns>出力を実行するかどうか</returns>
        private static bool showExportPdfAMessage(Window i_ownerWindow, CDtPdfSettingsData i_pdfSettingData, CDtExportOption io_option)
        {
            // Starts as true, so non-PDF settings (null after the as cast) and PDFs without a
            // PDF/A version always continue.
            bool result = true;

            // PDF/A出力する場合、確認ダイアログを表示する
            if (i_pdfSettingData != null
                && i_pdfSettingData.ConvertPdfAVersion != DtPdfAVersion.None
                && io_option.IsConfirmExportPdfA == true)
            {
                // Receives the state of the do-not-show-again checkbox through the ref argument.
                bool check = false;
                DtMessageResult msgResult = CDtCommonMessageBox.ShowMessageBox(i_ownerWindow, ref check, "MG_ITE_0181", string.Empty);

                // Only Yes continues; any other answer makes the calling Show method return null.
                if (msgResult == DtMessageResult.Yes)
                {
                    // 今後表示しないが、チェックされていれば、ユーザーオプションへ格納
                    io_option.IsConfirmExportPdfA = !check;
                }
                else
                {
                    // 出力を実行しない
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// エクスポートファイルタイプから、共通保存ダイアログ用のエクスポートファイルタイプへ変換する
        /// </summary>
        /// <param name="i_exportFileType">エクスポートで作成するファイルの種類</param>
        /// <returns>共通保存ダイアログ用のエクスポートファイルタイプ</returns>
        private static DtDialogType convertExportFileTypeToDialogType(DtExportFileType i_exportFileType)
        {
            // None, PDF and any unknown type all map to Export.
            DtDialogType result = DtDialogType.Export;
            // WORD, EXCEL and IMAGE each get their own dialog variant.
            switch (i_exportFileType)
            {
                case DtExportFileType.WORD:
                    result = DtDialogType.WORDExport;
                    break;
                case DtExportFileType.EXCEL:
                    result = DtDialogType.EXCELExport;
                    break;
                case DtExportFileType.IMAGE:
                    result = DtDialogType.ImageExport;
                    break;
                case DtExportFileType.PDF:
                default: // デフォルトでは、PDFを出す
                    result = DtDialogType.Export;
                    break;
            }

            return result;
        }
    }
}
