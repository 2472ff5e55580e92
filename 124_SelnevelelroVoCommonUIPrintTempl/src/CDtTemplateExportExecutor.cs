/*
 * Exports print template settings to disk through a chain of modal dialogs. The list overload of
 * Execute shows a selection dialog built from the non-preset templates. It maps the chosen items
 * back to templates, dropping duplicates. It then asks for a save path. The file extension of that
 * path picks the format: an .iwdtsa path gets a package built from numbered .iwbt copies in a work
 * folder, and any other path gets a single .iwbt written by CDtPrintTemplateManager.Export. The
 * single-template overload skips selection and offers only .iwbt. Every public path logs its start
 * and end and logs then rethrows any exception.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.PrintTemplate;
using Selnevel.elroVo.CommonUI.SettingImportExport;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Common.SettingImportExportLib;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using WinForms = System.Windows.Forms;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.CommonUI.PrintTemplateDialog
{
    #region version.4.0拡張
    /// <summary>
    /// 印刷設定書式設定：Dialog表示のエクスポートのExecutor
    /// </summary>
    /// <remarks>
    /// 10xx0(初期化処理：1xx00 , Dialog表示：2xx00, 内容チェック：3xx00, ヘルプ：8xx00, システム共通及び致命的なエラー：9xx00)
    /// </remarks>
    public static class CDtTemplateExportExecutor
    {
        /// <summary>印刷設定書式設定ダイアログを表示します。</summary>
        /// <param name="i_ownerWindow">親Window</param>
        /// <param name="i_printTemplateList">印刷設定書式設定一覧</param>
        public static void Execute(Window i_ownerWindow, IList<CDtPrintTemplate> i_printTemplateList)
        {
            // Any exception is logged and rethrown with "throw;" so the caller sees the original
            // stack. The finally block writes the end log on success, on cancel and on failure
            // alike.
            try
            {
                DtExDefine.LOGGER.LogFunctionStart(
                    "CDtTemplateExportExecutor." +
                        CIwLogger.GetMethodName("Execute"),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_ownerWindow,
                    "IList<CDtPrintTemplate>");

                // This stays null when the selection dialog is not confirmed, because
                // showExportSelectDialog only fills it on a true result.
                IList<CDtPrintTemplate> exportPrintTemplateList = null;

                // エクスポート選択Dialogを表示
                bool? result = showExportSelectDialog(i_ownerWindow, i_printTemplateList, out exportPrintTemplateList);
                // ShowDialog returns bool?, so both false and null count as cancel. A confirmed
                // but empty selection also exports nothing and shows no save dialog.
                if (result == true && exportPrintTemplateList != null && 0 < exportPrintTemplateList.Count)
                {
                    string exportFilePath = string.Empty;
                    bool isOneExport = (1 == exportPrintTemplateList.Count);

                    string exportFileName = string.Empty;
                    // With several templates selected, only the .iwdtsa package format is offered.
                    // The default file name then comes from a resource string, since the empty
                    // name passed here is ignored for Iwdtsa.
                    DtExDefine.DtExportExt exportExt = DtExDefine.DtExportExt.Iwdtsa;
                    if (isOneExport)
                    {
                        exportFileName = exportPrintTemplateList[0].Name;
                        // A single selection offers both formats, with .iwdtsa listed first. The
                        // template's own name becomes the suggested file name.
                        exportExt = DtExDefine.DtExportExt.IwbtAndIwdtsa;
                    }

                    // ファイル保存ダイアログを表示
                    if (showFileSaveDialog(i_ownerWindow, exportExt, exportFileName, out exportFilePath) == WinForms.DialogResult.OK)
                    {
                        // The chosen path is logged before any file work starts, so it is recorded
                        // even if the export throws.
                        DtExDefine.LOGGER.LogComment(1,
                            CIwLogger.GetMethodName("Execute") + ": Argment={0}",
                            exportFilePath);

                        // iwdtsaファイル作成=>印刷設定書式設定エクスポート
                        if (string.Equals(Path.GetExtension(exportFilePath), ".iwdtsa", StringComparison.OrdinalIgnoreCase))
                        {
                            // The returned CDtExportResult is not read here. Only exceptions
                            // raised inside reach the caller, through the catch below.
                            exportSettingsImportExportFile(i_ownerWindow, exportPrintTemplateList, exportFilePath);
                        }
                        // iwbtファイル作成=>印刷設定書式設定エクスポート
                        else
                        {
                            // Every path whose extension is not ".iwdtsa" (in any case) ends up here. It
                            // writes only the first selected template, which with a single
                            // selection is the whole list.
                            CDtPrintTemplateManager.Export(exportPrintTemplateList[0], exportFilePath);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // The exception is logged once here and rethrown, so callers still have to handle
                // it.
                DtExDefine.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 関数の終了ログを記録
                DtExDefine.LOGGER.LogFunctionEnd(
                    "CDtTemplateExportExecutor." +
                        CIwLogger.GetMethodName("Execute"),
                    null);
            }
        }

        /// <summary>
        /// Exports one given template as an .iwbt file. Unlike the list overload, it checks both
        /// arguments first and throws ArgumentNullException, which the catch logs and rethrows. The
        /// save dialog offers only .iwbt and suggests the template's name.
        /// </summary>
        public static void Execute(Window i_ownerWindow, CDtPrintTemplate i_printTemplate)
        {
            try
            {
                DtExDefine.LOGGER.LogFunctionStart(
                    "CDtTemplateExportExecutor." +
                        CIwLogger.GetMethodName("Execute"),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_ownerWindow,
                    i_printTemplate);

                if (i_ownerWindow == null)
                {
                    DtExDefine.LOGGER.LogError(
                        "i_ownerWindowにnullは渡せません", i_ownerWindow);
                    throw new ArgumentNullException("i_ownerWindow");
                }

                if (i_printTemplate == null)
                {
                    DtExDefine.LOGGER.LogError(
                        "i_printTemplateにnullは渡せません", i_ownerWindow);
                    throw new ArgumentNullException("i_printTemplate");
                }

                // This is only an initial value; the out parameter of showFileSaveDialog always
                // overwrites it, with an empty string on cancel.
                string exportFilePath = string.Empty;
                string exportFileName = i_printTemplate.Name;

                // ファイル保存ダイアログを表示（iwbt単体ファイル）
                if (showFileSaveDialog(
                    i_ownerWindow,
                    DtExDefine.DtExportExt.Iwbt,
                    exportFileName,
                    out exportFilePath) == WinForms.DialogResult.OK)
                {
                    // The export runs only on OK; any other dialog result simply returns after the
                    // end log.
                    DtExDefine.LOGGER.LogComment(1,
                        CIwLogger.GetMethodName("Execute") + ": Argment={0}",
                            exportFilePath);
                    // iwbt単体ファイルエクスポート
                    CDtPrintTemplateManager.Export(i_printTemplate, exportFilePath);
                }
            }
            catch (Exception ex)
            {
                DtExDefine.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 関数の終了ログを記録
                DtExDefine.LOGGER.LogFunctionEnd(
                    "CDtTemplateExportExecutor." +
                        CIwLogger.GetMethodName("Execute"),
                    null);
            }
        }

        /// <summary>エクスポート選択Dialogを表示し、エクスポート範囲を取得する</summary>
        /// <param name="i_ownerWindow">親Window</param>
        /// <param name="i_printTemplateList">印刷設定書式設定一覧</param>
        /// <param name="o_exportPrinteTemplateList">選択ダイアログの結果、選択された印刷設定書式設定一覧</param>
        private static bool? showExportSelectDialog(Window i_ownerWindow, IList<CDtPrintTemplate> i_printTemplateList, out IList<CDtPrintTemplate> o_exportPrinteTemplateList)
        {
            // Set first so that any non-true dialog result leaves the caller with null.
            o_exportPrinteTemplateList = null;

            // 選択ダイアログ用のエクスポート選択アイテムリストの作成
            IList<CDtExportSelectItem> selectItemList = toExportSelectItemList(i_printTemplateList);

            // エクスポート選択ダイアログを表示
            string title = (string)i_ownerWindow.FindResource("GL_BND_0084_0001");
            string explainString = (string)i_ownerWindow.FindResource("GL_BND_0084_0003");
            // The dialog gets the owner window, the localized title and explanation, and the
            // non-preset items. ShowDialog below blocks until the user closes it.
            CDtExportSelectDialog exportDialog = new CDtExportSelectDialog(i_ownerWindow, title, explainString, selectItemList);
            bool? result = exportDialog.ShowDialog();

            // Only a true result turns the selected items back into templates; the templates
            // themselves are looked up in the original full list.
            if (result == true)
            {
                // 選択されたもののみエクスポートする一覧を作成する
                o_exportPrinteTemplateList = toPrintTemplateList(exportDialog.SelectedItems, i_printTemplateList);
            }

            return result;
        }

        /// <summary>ファイル保存Dialogを表示し、エクスポートファイルパスを取得する</summary>
        /// <param name="i_ownerWindow">親Window</param>
        /// <param name="i_exportExt">ファイル保存ダイアログをエクスポートファイル一式もしくはiwbt単体ファイルのどちらで表示するか</param>
        /// <param name="o_exportFilePath">ファイル保存ダイアログの結果、エクスポートファイル一式または、印刷設定書式設定ファイルのファイルパス</param>
        private static WinForms.DialogResult showFileSaveDialog(Window i_ownerWindow, DtExDefine.DtExportExt i_exportExt, string i_templateName, out string o_exportFilePath)
        {
            WinForms.DialogResult result = WinForms.DialogResult.None;
            // Empty on anything but OK, so callers never see a stale path.
            o_exportFilePath = string.Empty;

            // The WinForms dialog is disposed when the using block ends, after the chosen name has
            // been read.
            using (WinForms.SaveFileDialog saveFileDialog = new WinForms.SaveFileDialog())
            {
                // The filter is built as "description|pattern" pairs. For IwbtAndIwdtsa it becomes
                // "<package text>|*.iwdtsa|<iwbt text>|*.iwbt", and the .iwdtsa entry is the first
                // one the dialog shows.
                string filter = string.Empty;
                if (i_exportExt == DtExDefine.DtExportExt.Iwdtsa)
                {
                    filter += (string)i_ownerWindow.FindResource("GL_SIE_0004_0004");
                    filter += "|*.iwdtsa";
                }
                else if (i_exportExt == DtExDefine.DtExportExt.Iwbt)
                {
                    filter += (string)i_ownerWindow.FindResource("GL_BND_0051_0001");
                    filter += "|*.iwbt";
                }
                else if (i_exportExt == DtExDefine.DtExportExt.IwbtAndIwdtsa)
                {
                    filter += (string)i_ownerWindow.FindResource("GL_SIE_0004_0004");
                    filter += "|*.iwdtsa";

                    filter += "|" + (string)i_ownerWindow.FindResource("GL_BND_0051_0001");
                    filter += "|*.iwbt";
                }

                saveFileDialog.Filter = filter;

                string title = (string)i_ownerWindow.FindResource("GL_BND_0051_0002");
                saveFileDialog.Title = title;

                // The dialog opens in the user's Documents (Personal) folder every time, not in
                // the last folder used.
                saveFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

                // Both formats that include .iwbt suggest the template name; the package-only case
                // uses the resource text "GL_BND_0051_0004" instead.
                if (i_exportExt == DtExDefine.DtExportExt.Iwbt ||
                    i_exportExt == DtExDefine.DtExportExt.IwbtAndIwdtsa)
                {
                    saveFileDialog.FileName = i_templateName;
                }
                else
                {
                    saveFileDialog.FileName = (string)i_ownerWindow.FindResource("GL_BND_0051_0004");
                }

                // A name typed without an extension gets the extension of the chosen filter.
                // Execute depends on that extension to choose between package and single-file
                // export.
                saveFileDialog.AddExtension = true;

                result = saveFileDialog.ShowDialog();
                if (result == WinForms.DialogResult.OK)
                {
                    o_exportFilePath = string.Copy(saveFileDialog.FileName);
                }
            }
            return result;
        }

        /// <summary>インポート/エクスポートファイルを作成する</summary>
        /// <param name="i_ownerWindow">親Window</param>
        /// <param name="i_exportPrintTemplateList">エクスポートする印刷設定書式設定一覧</param>
        /// <param name="i_exportFilePath">作成するインポート/エクスポートファイル名</param>
        private static CDtExportResult exportSettingsImportExportFile(Window i_ownerWindow, IList<CDtPrintTemplate> i_exportPrintTemplateList, string i_exportFilePath)
        {
            // This stays null only if Initialize throws; the finally log then reports null.
            CDtExportResult exportResult = null;
            try
            {
                // ローカル関数の開始ログを記録
                DtExDefine.LOGGER.LogLocalFunctionStart(
                    "CDtTemplateExportExecutor." +
                        CIwLogger.GetMethodName("exportSettingsImportExportFile"),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_ownerWindow,
                    "IList<CDtPrintTemplate>",
                    i_exportFilePath);

                // エクスポートファイル作成のため、選択された印刷設定書式設定を作業用フォルダにコピー
                using (CDtSettingExport settingExport = new CDtSettingExport())
                {
                    // Initialize prepares the export, including the work folder used below, for
                    // the kind "PrintTemplate". The copying runs only when it returns a non-null
                    // OK result.
                    exportResult = settingExport.Initialize(i_exportFilePath, "PrintTemplate", i_ownerWindow);
                    if (exportResult != null &&
                        exportResult.Result == DtExportResultKinds.OK)
                    {
                        // Work file names come from a counter formatted with D4: the first
                        // template becomes "0001.iwbt" and the third "0003.iwbt". A 10000th would
                        // give "10000.iwbt".
                        int index = 1;
                        // Any copy failure aborts the whole export by exception. The last Win32
                        // error, read right after CopyFile, tells a full disk
                        // (CDtDiskNoSpaceException, 10011) from any other error
                        // (CDtTemplateDialogExportException, 10012). The using block still
                        // disposes settingExport.
                        foreach (CDtPrintTemplate exportPrintTemplate in i_exportPrintTemplateList)
                        {
                            string exportTemplateFileName = string.Format(CultureInfo.InvariantCulture, "{0:D4}.iwbt", index);
                            string exportTemplateFullPath = Path.Combine(settingExport.WorkFolderPath, exportTemplateFileName);

                            // iwbt単体ファイルを作業用フォルダにコピーする
                            if (CDtWin32ApiUtility.CopyFile(exportPrintTemplate.FilePath, exportTemplateFullPath, false) == false)
                            {
                                // コピー処理に失敗した場合
                                // エラーコードからディスクフルエラーかどうかを取得する
                                if (CDtWin32ApiUtility.IsDiskFullError(Marshal.GetLastWin32Error()))
                                {
                                    // ディスクフルエラー
                                    throw new CDtDiskNoSpaceException("HDの容量不足です", null, "PTD", 10011);
                                }
                                else
                                {
                                    // ディスクフル以外でのエラー
                                    throw new CDtTemplateDialogExportException("エクスポートするiwbtを作業用フォルダにコピーする処理でエラーが発生しました", "PTD", 10012);
                                }
                            }
                            // The counter advances only after a successful copy, so the numbers
                            // stay contiguous from 0001.
                            index++;
                        }
                    }

                    // ここまで、正常系ならばエクスポートファイル作成
                    if (exportResult != null &&
                        exportResult.Result == DtExportResultKinds.OK)
                    {
                        // The result of CreateExportFile replaces the one from Initialize. This
                        // second check repeats the first, since a failed copy has already thrown.
                        exportResult = settingExport.CreateExportFile();
                    }
                }
            }
            catch (Exception ex)
            {
                DtExDefine.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // ローカル関数の終了ログを記録
                DtExDefine.LOGGER.LogLocalFunctionEnd(
                        "CDtTemplateExportExecutor." +
                            CIwLogger.GetMethodName("exportSettingsImportExportFile"),
                        "Return = {0}", exportResult);
            }
            // The value returned is Initialize's result when that was not OK, and otherwise the
            // result of CreateExportFile.
            return exportResult;
        }

        /// <summary>エクスポート選択ダイアログ表示用のアイテムリストを作成する</summary>
        /// <param name="i_printTemplateList">印刷設定書式設定一覧</param>
        private static IList<CDtExportSelectItem> toExportSelectItemList(IList<CDtPrintTemplate> i_printTemplateList)
        {
            // An empty input list, or one holding only presets, gives an empty item list.
            IList<CDtExportSelectItem> selectItemList = new List<CDtExportSelectItem>();

            foreach (CDtPrintTemplate printTemplate in i_printTemplateList)
            {
                if (printTemplate.IsPreset != true)
                {
                    // プリセットは除外
                    CDtExportSelectItem selectItem = new CDtExportSelectItem();
                    // The file path serves as the item ID. toPrintTemplateList matches it,
                    // together with the name, to find the template again.
                    selectItem.ID = printTemplate.FilePath;
                    selectItem.Name = printTemplate.Name;

                    selectItemList.Add(selectItem);
                }
            }
            return selectItemList;
        }

        /// <summary>選択ダイアログの結果より、エクスポートする印刷設定書式設定一覧を作成する</summary>
        /// <param name="i_targetList">選択した選択アイテムリスト</param>
        /// <param name="i_printTemplateList">印刷設定書式設定一覧</param>
        private static IList<CDtPrintTemplate> toPrintTemplateList(IList<CDtExportSelectItem> i_targetList, IList<CDtPrintTemplate> i_printTemplateList)
        {
            // The result keeps the order of the selected items, not the order of the template
            // list.
            IList<CDtPrintTemplate> exportPrintTemplateList = new List<CDtPrintTemplate>();

            // For each selected item, the inner loop takes the first non-preset template whose
            // path and name both match, ignoring case. For example, an ID "C:\A.IWBT" with name
            // "Foo" matches the path "c:\a.iwbt" with name "foo".
            foreach (CDtExportSelectItem selectItem in i_targetList)
            {
                foreach (CDtPrintTemplate printTemplate in i_printTemplateList)
                {
                    if (printTemplate.IsPreset != true)
                    {
                        // プリセットは除外
                        // ファイルパスの大文字、小文字も同じとみなす
                        if (selectItem.ID.Equals(printTemplate.FilePath, StringComparison.OrdinalIgnoreCase) &&
                            selectItem.Name.Equals(printTemplate.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            // 配布物の印刷設定書式設定とシーン順のみのファイルを、
                            // 新規書式として追加するためなどの場合、
                            // 名前、バージョン、印刷設定&シーン順設定が同じものが一覧内に含まれる可能性がある。
                            // 印刷設定書式設定一覧の同値比較で、あとに存在した場合、
                            // エクスポートする印刷設定書式設定としては、意味が同じなので、そちらは追加しない。
                            bool existEqualsPrintTemplate = false;
                            // The scan compares the candidate with every template already chosen,
                            // using the import/export equality from CDtPrintTemplateManager.
                            foreach (CDtPrintTemplate exportPrintTemplate in exportPrintTemplateList)
                            {
                                if (CDtPrintTemplateManager.IsEqualsPrintTemplateForImportExport(printTemplate, exportPrintTemplate))
                                {
                                    existEqualsPrintTemplate = true;
                                    break;
                                }
                            }

                            // When an equal template is already listed, this break both skips
                            // adding the candidate and ends the search for the current selected
                            // item.
                            if (existEqualsPrintTemplate == true)
                            {
                                // 一覧内で同じと見なせるものが存在した
                                break;
                            }

                            exportPrintTemplateList.Add(printTemplate);
                            // This break stops at the first match, so a selected item adds at most
                            // one template.
                            break;
                        }
                    }
                }
            }

            return exportPrintTemplateList;
        }

    }
    #endregion
}
