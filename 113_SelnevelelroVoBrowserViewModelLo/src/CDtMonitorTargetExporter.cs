/*
 * Exports the selected monitor targets to a settings file the user picks. ExportSettingAsync runs
 * a selection dialog (selectExportItems) and a save dialog, then runExportWorker starts a
 * BackgroundWorker with the file name and the chosen items. On that worker, exportDoWorkHandler
 * writes MonitorTargetDefinition.xml and, when present, MonitorConfig.xml into the exporter's work
 * folder, built by the two static XML builders. It reaches the UI thread through the owner
 * window's Dispatcher. exportRunWorkerCompletedHandler then restores the cursor and shows any
 * error. The owner window must be non-null, and m_defaultCursor carries the cursor saved in
 * runExportWorker to whichever path restores it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.SettingImportExportLib;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;
using Selnevel.elroVo.CommonUI.SettingImportExport;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    public class CDtMonitorTargetExporter
    {
        /// <summary>
        /// Parent for every dialog and message box, the window whose cursor changes, and the
        /// Dispatcher the worker uses to reach the UI thread.
        /// </summary>
        private Window m_ownerWindow = null;
        /// <summary>
        /// Cursor captured by runExportWorker before it shows the wait cursor; the completion
        /// handler and both catch blocks put it back.
        /// </summary>
        private System.Windows.Input.Cursor m_defaultCursor;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ownerWindow">ダイアログのオーナーウィンドウ</param>
        public CDtMonitorTargetExporter( Window i_ownerWindow )
        {
            this.m_ownerWindow = i_ownerWindow;
        }

        /// <summary>
        /// トレイアイコンの設定設定エクスポート
        /// </summary>
        /// <param name="i_monitorTargetList">監視対象リスト</param>
        /// <returns>true:成功/その他=失敗</returns>
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Only log exceptions that are not already logged" )]
        [SuppressMessage( "Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.Replace(System.String,System.String)", Justification = "Reviewed." )]
        public bool ExportSettingAsync(IList<CDtMonitorTargetListDialogData> i_monitorTargetList)
        {
            // Stays false unless the worker is actually started, so cancelling either dialog also
            // returns false.
            bool l_ret = false;
            IList<CDtMonitorTargetListDialogData> l_exportingTargetList = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ExportSettingAsync"), null);

                // A missing owner window or an empty or null list returns false before any dialog
                // is shown, which keeps the catch block's m_ownerWindow use from failing on null.
                if ((this.m_ownerWindow == null) || (i_monitorTargetList == null) || (i_monitorTargetList.Count < 1))
                {
                    return l_ret;
                }

                // エクスポートする項目の選択
                l_exportingTargetList = this.selectExportItems(i_monitorTargetList);
                // selectExportItems returns null on cancel and an empty list when nothing matched;
                // both skip the save dialog.
                if (l_exportingTargetList != null && l_exportingTargetList.Count > 0)
                {
                    // 出力先指定ダイアログ表示
                    using (System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog())
                    {
                        dialog.Title = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0050_0001");
                        var l_settingFilezName = Application.Current.TryFindResource("GL_SIE_0004_0004") as string;
                        dialog.Filter = CDtBrowserUtility.GetFilterString(l_settingFilezName, "*.iwdtsa");
                        dialog.FileName = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0050_0004") + ".iwdtsa";
                        dialog.InitialDirectory = Environment.GetFolderPath( Environment.SpecialFolder.Personal );

                        // Only OK starts the export; any other dialog result leaves l_ret false.
                        if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // True here only means the background work was queued; the export's
                            // own success or failure is reported later by
                            // exportRunWorkerCompletedHandler, not through this return value.
                            l_ret = this.runExportWorker(dialog.FileName, l_exportingTargetList);
                        }
                    }
                }
                return l_ret;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Restores the cursor in case the exception came after runExportWorker switched to
                // the wait cursor.
                this.m_ownerWindow.Cursor = this.m_defaultCursor;

                // Called before CreateBrowserMessageData, as in every other error path of this
                // class that builds an MG_SIE_0016 message.
                CDtSettingImportExportUtility.LoadSIELibXml();

                var l_messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_SIE_0016", CDtBrowserErrorCodeManager.Instance.GetProperty("007"));
                CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_ownerWindow, l_messageData);
                return l_ret;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ExportSettingAsync"), "Return = {0}", l_ret);
            }
        }

        /// <summary>
        /// エクスポートする項目を選択する。
        /// </summary>
        /// <param name="i_monitorTargetList">対象リスト</param>
        /// <returns>選択した項目リスト</returns>
        private IList<CDtMonitorTargetListDialogData> selectExportItems(IList<CDtMonitorTargetListDialogData> i_monitorTargetList)
        {
            // Each row shown in the dialog uses the folder path as its ID, so the ID is the key
            // used below to map selections back to list entries.
            Collection<CDtExportSelectItem> l_collection = new Collection<CDtExportSelectItem>();

            foreach (var l_data in i_monitorTargetList)
            {
                CDtExportSelectItem l_item = new CDtExportSelectItem();

                l_item.ID = l_data.FolderPath;
                l_item.Name = l_data.FolderName;

                l_collection.Add(l_item);
            }

            CDtExportSelectDialog l_dialog = new CDtExportSelectDialog(this.m_ownerWindow, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0054_0001"), CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0054_0002"), l_collection);
            // A false or null dialog result is treated as cancel and returns null.
            if (l_dialog.ShowDialog() == true)
            {
                // 選択したアイテムを返却する
                Collection<CDtMonitorTargetListDialogData> l_exportingTargetList = new Collection<CDtMonitorTargetListDialogData>();

                // Result order follows the dialog's SelectedItems, not the input list.
                foreach (var item in l_dialog.SelectedItems)
                {
                    foreach (var l_data in i_monitorTargetList)
                    {
                        // Paths are compared case-insensitively and the break keeps only the first
                        // match, so entries with duplicate folder paths give one export entry per
                        // selected row.
                        if (item.ID.Equals(l_data.FolderPath, StringComparison.OrdinalIgnoreCase) == true)
                        {
                            l_exportingTargetList.Add(l_data);
                            break;
                        }
                    }
                }
                // 選択した対象に指定ドキュメントボックスが含まれていたらメッセージを表示する
                if (l_exportingTargetList.Any(x => x.MonitorTargetType == DtMonitorTargetDialogDataType.DesignatedDocumentBox))
                {
                    var l_messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0379", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));

                    CDtMessageBoxHelper.ShowMessageBox(l_messageData);
                }
                return l_exportingTargetList;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// エクスポートワーカーを起動する
        /// </summary>
        /// <param name="i_fileName">出力ファイル名</param>
        /// <param name="i_selectedItems">選択項目リスト</param>
        private bool runExportWorker(string i_fileName, IList<CDtMonitorTargetListDialogData> i_selectedItems)
        {
            bool l_exportOK = false;

            // カーソルを砂時計に変更する
            this.m_defaultCursor = this.m_ownerWindow.Cursor;
            try
            {
                this.m_ownerWindow.Cursor = System.Windows.Input.Cursors.Wait;

                using (BackgroundWorker l_worker = new BackgroundWorker())
                {
                    //非同期処理メソッドの追加
                    l_worker.DoWork += new DoWorkEventHandler(this.exportDoWorkHandler);
                    l_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.exportRunWorkerCompletedHandler);

                    //非同期実行
                    l_worker.RunWorkerAsync(new object[] { i_fileName, i_selectedItems });

                    // Set right after RunWorkerAsync returns, so true means started, not
                    // completed.
                    l_exportOK = true;
                }
            }
            catch (InvalidOperationException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // If starting failed, the completion handler never runs, so the cursor is restored
                // here.
                this.m_ownerWindow.Cursor = this.m_defaultCursor;

                return l_exportOK;
            }

            return l_exportOK;
        }


        /// <summary>
        /// エクスポート処理メソッド
        /// </summary>
        /// <param name="sender">呼び出し元オブジェクト</param>
        /// <param name="e">DoworkEventArgs</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "異常終了させないために全てのExceptionを捕獲する")]
        private void exportDoWorkHandler(object sender, DoWorkEventArgs e)
        {
            // Starting as Error means any early return that leaves Result unchanged is reported by
            // the completion handler as an error; only the Initialize failure path sets Failure,
            // which the completion handler does not report.
            CDtResultData l_result = new CDtResultData(DtResultType.Error);
            try
            {
                object[] l_args = e.Argument as object[];
                // Argument validation throws ArgumentException so these cases land in the catch
                // below with error code 004.
                if (l_args == null || l_args.Length != 2)
                {
                    throw new ArgumentException("args is illegal.");
                }
                // 出力先ファイルのパス
                string l_destPath = l_args[0] as string;
                // 出力対象の選択したアイテムリスト
                IList<CDtMonitorTargetListDialogData> l_selectedItems = l_args[1] as IList<CDtMonitorTargetListDialogData>;

                if (string.IsNullOrEmpty(l_destPath))
                {
                    throw new ArgumentException("destPath is illegal.");
                }
                else if (l_selectedItems == null || l_selectedItems.Count == 0)
                {
                    throw new ArgumentException("MonitorTargets is illegal.");
                }
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("exportDoWorkHandler"), "Argument1 = {0} : Argument2 = {1}", l_destPath, l_selectedItems.Count);

                using (CDtSettingExport l_exporter = new CDtSettingExport())
                {
                    CDtExportResult l_exportResult = null;

                    // Dispatcher.Invoke(Exportの前にワーキングパスを一時的に作るのに、そのファイルパスを取得するため毎回呼ぶ必要がある
                    this.m_ownerWindow.Dispatcher.Invoke(new Action(() =>
                    {
                        l_exportResult = l_exporter.Initialize(l_destPath, "MonitorTarget", this.m_ownerWindow);
                    }));

                    // Failure (not Error) is set here, so exportRunWorkerCompletedHandler shows no
                    // message for this case.
                    if (l_exportResult.Result != DtExportResultKinds.OK)
                    {
                        l_result.Result = DtResultType.Failure;
                        return;
                    }

                    // ワーキングファイルの作成
                    // ワーキングフォルダにMonitorTargetDefinition.xmlを作成
                    XmlDocument l_outputXml = CDtMonitorTargetExporter.createMonitorTargetDefinitionXml(l_selectedItems);
                    // A null definition (source file missing or not loadable) ends the export with
                    // error code 001 while Result stays Error.
                    if (l_outputXml == null)
                    {
                        l_result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_SIE_0016", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));

                        return;
                    }

                    string l_createFileName = Path.Combine(l_exporter.WorkFolderPath, CDtMonitorTargetHandler.TARGET_DIFINITION_FILE_NAME);
                    CDtXmlFileAccess l_outputAccess = new CDtXmlFileAccess();
                    if (l_outputAccess.SaveXmlFile(l_outputXml, l_createFileName, false) == true)
                    {
                        l_result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_SIE_0016", CDtBrowserErrorCodeManager.Instance.GetProperty("002"));

                        return;
                    }

                    // ワーキングフォルダにMonitorConfig.xmlを作成(無くてもOKである)
                    l_outputXml = CDtMonitorTargetExporter.createMonitorConfigxml();
                    if (l_outputXml != null)
                    {
                        l_createFileName = Path.Combine(l_exporter.WorkFolderPath, CDtMonitorTargetHandler.MONITOR_CONFIG_FILE_NAME);
                        if (l_outputAccess.SaveXmlFile(l_outputXml, l_createFileName, false) == true)
                        {
                            l_result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_SIE_0016", CDtBrowserErrorCodeManager.Instance.GetProperty("003"));

                            return;
                        }
                    }

                    // インポート用設定ファイルの作成
                    this.m_ownerWindow.Dispatcher.Invoke(new Action(() =>
                    {
                        l_exportResult = l_exporter.CreateExportFile();
                    }));

                    // A non-OK result leaves Result as Error with no message data, so the
                    // completion handler fills in error code 006.
                    if (l_exportResult.Result == DtExportResultKinds.OK)
                    {
                        l_result.Result = DtResultType.Success;
                    }
                    else
                    {
                        return;
                    }
                }
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtSettingImportExportUtility.LoadSIELibXml();
                // Error code 004 marks invalid worker arguments; 005 below covers any other
                // exception.
                l_result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_SIE_0016", CDtBrowserErrorCodeManager.Instance.GetProperty("004"));
                return;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtSettingImportExportUtility.LoadSIELibXml();
                l_result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_SIE_0016", CDtBrowserErrorCodeManager.Instance.GetProperty("005"));
                return;
            }
            finally
            {
                // Assigned in finally so every exit, including returns and caught exceptions,
                // hands a CDtResultData to the completion handler.
                e.Result = l_result;
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("exportDoWorkHandler"), null);
            }
        }

        /// <summary>
        /// 非同期処理終了への対応処理(スレッドから呼び出される)
        /// </summary>
        /// <param name="sender">呼び出し元オブジェクト</param>
        /// <param name="e">RunWorkerCompletedEventArgs</param>
        private void exportRunWorkerCompletedHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("exportRunWorkerCompletedHandler"), "Argument1 = {0}", e.Error != null);

                // カーソルを元に戻す。
                this.m_ownerWindow.Cursor = this.m_defaultCursor;

                CDtResultData l_result = e.Result as CDtResultData;
                // A null result, which happens when DoWork did not set one, is passed over
                // silently.
                if (!(l_result is null))
                {
                    // Only Error shows a message; Success and Failure end quietly here.
                    if (DtResultType.Error.Equals(l_result.Result))
                    {
                        // 異常終了の場合
                        if (l_result.ErrorMessageData is null || string.IsNullOrEmpty(l_result.ErrorMessageData.MessageId))
                        {
                            CDtSettingImportExportUtility.LoadSIELibXml();
                            l_result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_SIE_0016", CDtBrowserErrorCodeManager.Instance.GetProperty("006"));
                        }
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_ownerWindow, l_result.ErrorMessageData);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("exportRunWorkerCompletedHandler"), null);
            }
        }


        /// <summary>
        /// モニター対象リストからエクスポートしたいマテリアルを選出する
        /// </summary>
        /// <param name="i_items">監視対象リスト</param>
        /// <returns>選択したアイテムリストのxmlドキュメント</returns>
        private static XmlDocument createMonitorTargetDefinitionXml(IList<CDtMonitorTargetListDialogData> i_items)
        {
            // A missing source definition file returns null, which the worker reports as error
            // code 001.
            if (!File.Exists(CDtMonitorTargetHandler.TARGET_DIFINITION_FILE_PATH))
            {
                CDtDefines.Logger.LogComment(1, "MonitorTargetDefinition.xml not exists.");
                return null;
            }

            XmlDocument l_targetListXml = new XmlDocument();

            Selnevel.iW.Common.Library.IO.CIwFile.Load(ref l_targetListXml, CDtMonitorTargetHandler.TARGET_DIFINITION_FILE_PATH);

            // Load takes the document by ref, so the reference is checked again after the call.
            if (l_targetListXml == null)
            {
                CDtDefines.Logger.LogError("MonitorTargetDefinition.xml is null.");
                return null;
            }
            // XML宣言
            XmlDocument l_outputXml = new XmlDocument();
            XmlDeclaration l_dec = l_outputXml.CreateXmlDeclaration("1.0", "utf-8", null);
            l_outputXml.AppendChild(l_dec);

            // 互換用ノード挿入
            foreach (var l_version in CDtSettingImportExportConstants.MonitorTargetDefinitionXmlVersionList)
            {
                XmlNode l_rootNode = CDtCompatibleUtility.AppendCompatibleNode(l_outputXml, l_version) as XmlNode;

                // 監視対象リストのノードを作成する
                XmlElement l_element = l_outputXml.CreateElement(CDtMonitorTargetHandler.XML_ROOTNODE_MONITORTARGETLIST);
                XmlElement l_targetListElement = l_outputXml.CreateElement(CDtMonitorTargetHandler.XML_NODE_TARGETLIST);
                l_element.AppendChild(l_targetListElement);
                l_rootNode.AppendChild(l_element);

                // 作ったモニターターゲット定義IXMLに、選択したモニターターゲットを元に上書き書き込みをする
                var l_allMonitorTargets = l_targetListXml.DocumentElement.GetElementsByTagName(CDtMonitorTargetHandler.XML_NODE_MONITORTARGET);

                // For example, if the version list holds one version IsOldVersion reports as older
                // than 3.0 and one it does not, and three items are selected including one
                // designated document box, the first section receives two copied nodes and the
                // second three.
                foreach (var l_item in i_items)
                {
                    // バージョンが旧形式なら特定ドキュメントボックスを対象にしないようループを飛ばす
                    if (CDtCompatibleUtility.IsOldVersion(CDtSettingImportExportConstants.MonitorTargetDefinitionXmlVersionList, "3.0", l_version) && (l_item.MonitorTargetType == DtMonitorTargetDialogDataType.FixedDocumentBox || l_item.MonitorTargetType == DtMonitorTargetDialogDataType.DesignatedDocumentBox))
                    {
                        continue;
                    }

                    // Each selected item is matched against stored MonitorTarget nodes by
                    // FolderPath text, ignoring case; the first match is deep-copied and items
                    // with no matching node are left out.
                    foreach (XmlNode l_node in l_allMonitorTargets)
                    {
                        XmlNode l_folderPathNode = l_node.SelectSingleNode(CDtMonitorTargetHandler.XML_NODE_FOLDERPATH);

                        if (l_item.FolderPath.Equals(l_folderPathNode.InnerText, StringComparison.OrdinalIgnoreCase) == true)
                        {
                            // ImportNode is required because a node from l_targetListXml cannot be
                            // appended to a different XmlDocument directly.
                            XmlNode l_node2 = l_outputXml.ImportNode(l_node, true);

                            l_targetListElement.AppendChild(l_node2);
                            break;
                        }
                    }
                }
            }

            // The declaration plus the version sections are returned unsaved; the worker writes
            // the file into the work folder.
            return l_outputXml;
        }

        /// <summary>
        /// 出力用のMonitorConfig.xmlのドキュメントを作成する
        /// </summary>
        /// <returns>MonitorConfig.xmlのxmlドキュメント</returns>
        private static XmlDocument createMonitorConfigxml()
        {
            // A missing config file returns null, which the worker treats as optional and skips.
            if (!File.Exists(CDtMonitorTargetHandler.MONITOR_CONFIG_FILE_PATH))
            {
                CDtDefines.Logger.LogComment(1, "MonitorConfig.xml not exists.");
                return null;
            }

            XmlDocument l_monitorConfigXml = new XmlDocument();

            Selnevel.iW.Common.Library.IO.CIwFile.Load(ref l_monitorConfigXml, CDtMonitorTargetHandler.MONITOR_CONFIG_FILE_PATH);

            if (l_monitorConfigXml == null)
            {
                CDtDefines.Logger.LogError("MonitorConfig.xml is null.");
                return null;
            }
            // XML宣言
            XmlDocument l_outputXml = new XmlDocument();
            XmlDeclaration l_dec = l_outputXml.CreateXmlDeclaration("1.0", "utf-8", null);
            l_outputXml.AppendChild(l_dec);

            // 互換用ノード挿入
            XmlNode l_rootNode = CDtCompatibleUtility.AppendCompatibleNode(l_outputXml, "1.0") as XmlNode;
            XmlNode l_outputNode = l_outputXml.ImportNode(l_monitorConfigXml.DocumentElement, true);
            l_rootNode.AppendChild(l_outputNode);

            return l_outputXml;
        }

    }
}
