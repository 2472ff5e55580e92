/*
 * Runs the interactive export of tab-layout settings: the user picks which settings to export,
 * then a destination file, and the chosen settings are written into a settings export package.
 * Instances are made only through CreateInstance, which checks its arguments. DoAction then calls
 * the three private steps in order and stops at the first one that returns false. The steps share
 * state through fields: the first fills m_exportList, the second sets m_exportFilePath, and the
 * third reads both. The package is created under the setting ID "CustomTabSettings", the same ID
 * that CDtComponentImportImpl routes to CDtCustomTabImport.
 */
using Selnevel.iW.Common.Library.Log;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Collections.Generic;
using Selnevel.elroVo.CommonUI.SettingImportExport;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Common.SettingImportExportLib;

namespace Selnevel.elroVo.Editor.Binder.SettingsImportExport
{
    /// <summary>
    /// タブ構成設定のエクスポートを行います。
    /// </summary>
    public class CDtCustomTabExport
    {
        /// <summary>
        /// ダイアログオーナー
        /// </summary>
        private Window m_owner;

        /// <summary>
        /// オプション情報
        /// </summary>
        private CDtExportOptionData m_option;

        /// <summary>
        /// エクスポートするデータのIDリスト
        /// </summary>
        private List<Guid> m_exportList;

        /// <summary>
        /// エクスポート先ファイルのパス
        /// </summary>
        private string m_exportFilePath;

        /// <summary>
        /// 既定のコンストラクタです。
        /// </summary>
        private CDtCustomTabExport()
        {
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_owner">ダイアログのオーナー</param>
        /// <param name="i_option">オプション情報</param>
        private CDtCustomTabExport(Window i_owner, CDtExportOptionData i_option)
        {
            string functionName = this.GetType().Name + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.Logger.LogFunctionStart(functionName, "Argument1 = {0} : Argument2 = {1}", i_owner, i_option);

                // The owner parents the selection dialog and is passed to the package export. The
                // option supplies the selection dialog texts and is passed to the save dialog
                // helper.
                m_owner = i_owner;
                m_option = i_option;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(functionName);
            }

        }

        /// <summary>
        /// 自身が保持しているデータをstringで取得します。
        /// </summary>
        /// <returns>自身が保持しているデータをstringで表現した文字列</returns>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();

            return result.ToString();
        }

        /// <summary>
        /// クラスのインスタンスを生成します。
        /// </summary>
        /// <param name="i_owner">ダイアログの親</param>
        /// <param name="i_option">ファイル情報</param>
        /// <returns>クラスのインスタンス　エラー時はnull</returns>
        public static CDtCustomTabExport CreateInstance(Window i_owner, CDtExportOptionData i_option)
        {
            string functionName = "CDtCustomTabExport." + CIwLogger.GetMethodName();
            CDtCustomTabExport ret = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(functionName, "Argument1 = {0} : Argument2 = {1}", i_owner, i_option);

                // Null arguments throw ArgumentNullException to the caller rather than returning
                // null; the finally still logs the null return value.
                if (i_owner == null)
                {
                    throw new ArgumentNullException("i_owner");
                }

                if (i_option == null)
                {
                    throw new ArgumentNullException("i_option");
                }

                ret = new CDtCustomTabExport(i_owner, i_option);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(functionName, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// タブ構成設定のエクスポートを行います。
        /// </summary>
        public void DoAction()
        {
            string functionName = this.GetType().Name + "." + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.Logger.LogFunctionStart(functionName);

                // Each step runs only if the previous one returned true. Cancelling the selection
                // therefore never opens the save dialog, and nothing is written without both a
                // selection and a path.
                bool isSelected = selectExportTarget();
                if (isSelected == true)
                {
                    isSelected = selectExportDestination();
                }

                if (isSelected == true)
                {
                    createExportFile();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(functionName);
            }
        }

        /// <summary>
        /// エクスポート対象の選択を行います。
        /// </summary>
        /// <returns>選択の有無</returns>
        private bool selectExportTarget()
        {
            string functionName = this.GetType().Name + "." + CIwLogger.GetMethodName();
            bool ret = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(functionName);

                // Reset on every call, so running DoAction again carries over no IDs from an
                // earlier selection.
                m_exportList = new List<Guid>();
                // The facade returns the list sorted by name, and itemList is built in that order.
                IList<CDtTabCustomData> infoList = CDtCustomTabDataModelFacade.GetCustomTabDataList();

                List<CDtExportSelectItem> itemList = new List<CDtExportSelectItem>();
                foreach (CDtTabCustomData info in infoList)
                {
                    CDtExportSelectItem item = new CDtExportSelectItem();
                    // The "D" format gives 32 hex digits in hyphenated groups of 8-4-4-4-12, which
                    // Guid.Parse below reads back into the same GUID.
                    item.ID = info.DataId.ToString("D");
                    item.Name = info.DataName;
                    itemList.Add(item);
                }

                string title = m_option.SelectDialogTitle;
                string description = m_option.SelectDialogDescription;
                CDtExportSelectDialog dlg = new CDtExportSelectDialog(m_owner, title, description, itemList);
                bool? result = dlg.ShowDialog();

                CDtDefines.Logger.LogCommand(false, dlg.GetType().FullName, "Result[{0}]", result);

                // Only a true dialog result counts; false or null leaves m_exportList empty and
                // the method returns false.
                if (result == true)
                {
                    foreach (CDtExportSelectItem item in dlg.SelectedItems)
                    {
                        m_exportList.Add(Guid.Parse(item.ID));
                    }

                    // If the dialog returns true with no selected items, the count is 0, the
                    // method returns false and DoAction stops here.
                    ret = (0 < m_exportList.Count);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(functionName, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// エクスポート先の選択を行います。
        /// </summary>
        /// <returns>選択の有無</returns>
        private bool selectExportDestination()
        {
            string functionName = this.GetType().Name + "." + CIwLogger.GetMethodName();
            bool ret = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(functionName);

                // A null or empty path is treated as no destination and stops the export before
                // any file is written.
                m_exportFilePath = CDtExportUtility.ShowSaveIwdtsaFileDialog(m_option);

                if (string.IsNullOrEmpty(m_exportFilePath) == false)
                {
                    ret = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(functionName, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// エクスポートファイルを作成します。
        /// </summary>
        private void createExportFile()
        {
            string functionName = this.GetType().Name + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(functionName);

                // The using block disposes the export helper whether or not the steps inside
                // succeed.
                using (CDtSettingExport exportUtility = new CDtSettingExport())
                {
                    CDtExportResult initializeResult = exportUtility.Initialize(m_exportFilePath, "CustomTabSettings", m_owner);

                    // If Initialize returns null or anything other than OK, no data is written and
                    // the method ends without showing a message.
                    if ((initializeResult != null) && (initializeResult.Result == DtExportResultKinds.OK))
                    {
                        // The tab data must be written into the helper's work folder before
                        // CreateExportFile so that the file is inside the package. On import,
                        // CDtCustomTabImport reads the first .xml file it finds in the work
                        // folder.
                        CDtCustomTabDataModelFacade.ExportCustomTabDataFile(
                            Path.Combine(exportUtility.WorkFolderPath, "CustomTabSettings.xml"),
                            m_exportList);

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
