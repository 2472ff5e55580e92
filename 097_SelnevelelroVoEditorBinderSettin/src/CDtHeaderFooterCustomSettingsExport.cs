/*
 * Runs the interactive export of header/footer custom settings through static methods, without
 * keeping instance state. Export checks its arguments, then asks the user which settings to
 * export. It asks for a destination only when something was chosen, and builds the package only
 * when a path comes back. The selected GUIDs and the path pass between the steps as return values
 * and arguments. The package is built under the setting ID "HeaderFooterCustomSettings", which
 * CDtComponentImportImpl routes to CDtHeaderFooterCustomSettingsImport on import.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.CommonUI.SettingImportExport;
using Selnevel.elroVo.Common.SettingImportExportLib;
using System;
using System.Collections.Generic;
using System.Windows;
namespace Selnevel.elroVo.Editor.Binder.SettingsImportExport
{
    /// <summary>
    ///ヘッダフッタカスタム設定のエクスポートを行います。
    /// </summary>
    public static class CDtHeaderFooterCustomSettingsExport
    {
        /// <summary>
        /// ヘッダフッタカスタム設定のエクスポートを行います。
        /// </summary>
        /// <param name="i_owner">ダイアログオーナー</param>
        /// <param name="i_option">オプション情報</param>
        public static void Export(Window i_owner, CDtExportOptionData i_option)
        {
            string functionName = "CDtHeaderFooterCustomSettingsExport." + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.Logger.LogFunctionStart(functionName, "Argument1 = {0} : Argument2 = {1}", i_owner, i_option);

                // Null arguments throw ArgumentNullException, which is not caught here; the
                // finally only logs the exit.
                if (i_owner == null)
                {
                    throw new ArgumentNullException("i_owner");
                }

                if (i_option == null)
                {
                    throw new ArgumentNullException("i_option");
                }

                IList<System.Guid> exportData = null;
                string exportFilePath = string.Empty;

                // The selection step returns an empty list, never null, when nothing is chosen, so
                // reading Count here cannot hit a null reference.
                exportData = selectExportHeaderFooterCustomSettings(i_owner, i_option);
                // An empty selection skips the save dialog and leaves exportFilePath as
                // string.Empty, which also skips the export below.
                if (exportData.Count != 0)
                {
                    exportFilePath = CDtExportUtility.ShowSaveIwdtsaFileDialog(i_option);
                }

                // A null or empty path from the save dialog ends the export without writing
                // anything.
                if (string.IsNullOrEmpty(exportFilePath) == false)
                {
                    createExportFile(exportFilePath, exportData, i_owner);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(functionName);
            }
        }

        /// <summary>
        /// エクスポートするヘッダフッタカスタム設定の選択を行います。
        /// </summary>
        /// <param name="i_owner">ダイアログオーナー</param>
        /// <param name="i_option">オプション情報</param>
        /// <returns>選択結果</returns>
        private static IList<Guid> selectExportHeaderFooterCustomSettings(Window i_owner, CDtExportOptionData i_option)
        {
            string functionName = "CDtHeaderFooterCustomSettingsExport." + CIwLogger.GetMethodName();
            IList<System.Guid> exportData = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(functionName, "Argument1 = {0} : Argument2 = {1}", i_owner, i_option);

                // Created first, so the method returns an empty list rather than null when the
                // facade gives null or the dialog is not confirmed.
                exportData = new List<Guid>();

                // The facade returns the pairs sorted by name; each key is a setting's GUID and
                // each value its display name.
                IList<KeyValuePair<Guid, string>> list = CDtHeaderFooterCustomSettingsModelFacade.GetHeaderFooterCustomSettings();
                if (list != null)
                {
                    IList<CDtExportSelectItem> selectItemList = new List<CDtExportSelectItem>();
                    foreach (var data in list)
                    {
                        CDtExportSelectItem selectItem = new CDtExportSelectItem();
                        // Written in "D" form (8-4-4-4-12 hex digits with hyphens) and read back
                        // into the same GUID with Guid.Parse below.
                        selectItem.ID = data.Key.ToString("D");
                        selectItem.Name = data.Value;
                        selectItemList.Add(selectItem);
                    }

                    string title = i_option.SelectDialogTitle;
                    string description = i_option.SelectDialogDescription;
                    CDtExportSelectDialog dlg = new CDtExportSelectDialog(i_owner, title, description, selectItemList);
                    bool? result = dlg.ShowDialog();

                    CDtDefines.Logger.LogCommand(false, dlg.GetType().FullName, "Result[{0}]", result);

                    // Only a true dialog result adds IDs; false or null leaves the list empty, and
                    // Export then stops before the save dialog.
                    if (result == true)
                    {
                        foreach (CDtExportSelectItem item in dlg.SelectedItems)
                        {
                            exportData.Add(Guid.Parse(item.ID));
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(functionName, "Return = {0}", exportData);
            }

            return exportData;
        }

        /// <summary>
        ///エクスポートファイルを作成します。
        /// </summary>
        /// <param name="i_exportFilePath">エクスポート先ファイルのパス</param>
        /// <param name="i_guidList">GUIDリスト</param>
        /// <param name="i_owner">オーナーウィンドウ</param>
        private static void createExportFile(string i_exportFilePath, IList<System.Guid> i_guidList, Window i_owner)
        {
            string functionName = "CDtHeaderFooterCustomSettingsExport." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(functionName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_exportFilePath, i_guidList, i_owner);

                using (CDtSettingExport exportUtility = new CDtSettingExport())
                {
                    // This setting ID must match the one CDtComponentImportImpl checks on import,
                    // or the package would not reach the header/footer importer.
                    CDtExportResult initializeResult = exportUtility.Initialize(i_exportFilePath, "HeaderFooterCustomSettings", i_owner);

                    // A null or non-OK initialization skips both the data write and the packaging,
                    // without showing a message.
                    if ((initializeResult != null) && (initializeResult.Result == DtExportResultKinds.OK))
                    {
                        // The facade receives the work folder path itself rather than a file path.
                        // The write must come before CreateExportFile so that the data ends up in
                        // the package.
                        CDtHeaderFooterCustomSettingsModelFacade.ExportHeaderFooterCutomSettings(exportUtility.WorkFolderPath, i_guidList);

                        initializeResult = exportUtility.CreateExportFile();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(functionName);
            }
        }
    }
}
