/*
 * Imports one print template from a user-chosen .iwbt file. An open-file dialog provides the path,
 * and CDtPrintTemplateManager first loads the template in Full mode, then imports it. Import gives
 * back the imported file name and a version comparison result. Nothing is caught here, so load and
 * import failures reach the caller; the finally block still writes the end log.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.PrintTemplate;
using System.Reflection;
using System.Windows;
using WinForms = System.Windows.Forms;

namespace Selnevel.elroVo.CommonUI.PrintTemplateDialog
{
    #region version.4.0拡張
    /// <summary>
    /// 印刷設定書式設定Dialog：インポートのExecutor
    /// </summary>
    /// <remarks>
    /// 10xx0(初期化処理：1xx00 , Dialog表示：2xx00, 内容チェック：3xx00, ヘルプ：8xx00, システム共通及び致命的なエラー：9xx00)
    /// </remarks>
    internal static class CDtTemplateImportExecutor
    {
        /// <summary>印刷設定書式設定ダイアログを表示します。</summary>
        /// <param name="i_ownerWindow">親Window</param>
        /// <param name="o_importedFileName">インポートされた印刷設定書式設定のファイル名</param>
        /// <param name="o_compareResult">インポートされた印刷設定書式設定のバージョンの比較結果</param>
        internal static bool Import(Window i_ownerWindow, out string o_importedFileName, out DtVersionCompareResult o_compareResult)
        {
            // 処理成功かどうか
            bool isSuccess = false;

            // Both out values are set before anything can throw, so the finally log always has
            // values. On cancel the caller gets an empty name and LowerVersion.
            o_importedFileName = string.Empty;
            o_compareResult = DtVersionCompareResult.LowerVersion;

            // This block has no catch: exceptions propagate unlogged as errors, but the end log
            // still records isSuccess as false.
            try
            {
                // メソッドの開始ログを記録
                DtExDefine.LOGGER.LogFunctionStart(
                    string.Concat("CDtTemplateExportExecutor.",
                        CIwLogger.GetMethodName("Import")),
                    "Argument1 = {0}",
                    i_ownerWindow);

                #region インポートファイルパスを取得する

                // The open dialog filter offers only *.iwbt files, and the using block disposes
                // the dialog afterwards.
                using (WinForms.OpenFileDialog openFileDialog = new WinForms.OpenFileDialog())
                {
                    string filter = (string)i_ownerWindow.FindResource("GL_BND_0050_0001");
                    filter += "|*.iwbt";
                    openFileDialog.Filter = filter;

                    string title = (string)i_ownerWindow.FindResource("GL_BND_0050_0002");
                    openFileDialog.Title = title;

                    if (openFileDialog.ShowDialog() == WinForms.DialogResult.OK)
                    {
                        DtExDefine.LOGGER.LogComment(1, string.Concat(MethodBase.GetCurrentMethod().Name, ": Argment={0}"), openFileDialog.FileName);

                        // Full mode loads the complete template from the chosen path before it is
                        // handed to Import.
                        CDtPrintTemplate importedPrintTemplate = CDtPrintTemplateManager.GetItemFromPath(openFileDialog.FileName, DtGetTemplateItemMode.Full);
                        // The compare result is set by
                        // Import.
                        o_importedFileName = CDtPrintTemplateManager.Import(importedPrintTemplate, out o_compareResult);

                        // Success is reached only when the user confirmed a file and both the load
                        // and the import returned without throwing.
                        isSuccess = true;
                    }
                }
                #endregion
            }
            finally
            {
                // メソッドの終了ログを記録
                DtExDefine.LOGGER.LogFunctionEnd(
                    string.Concat("CDtTemplateExportExecutor.",
                        CIwLogger.GetMethodName("Import")),
                    "Return = {0} : Result1 = {1} : Result2 = {2}", isSuccess, o_importedFileName, o_compareResult);
            }
            // False means cancel. In that case the out values stay empty and LowerVersion.
            return isSuccess;
        }
    }
    #endregion
}
