/*
 * Exports the auto-execution folder settings the user selects into a file with the .iwdtsa
 * extension. ExportSettingAsync drives the UI steps: a selection dialog, then a save dialog, then
 * runExportWorker. runExportWorker sets the owner window to a wait cursor and starts a
 * BackgroundWorker. Its DoWork handler builds a filtered copy of the auto-execution target
 * definition XML and packages it through CDtSettingExport. The completed handler restores the
 * cursor saved in m_defaultCursor and shows any error message. Every step uses m_ownerWindow, and
 * the worker thread reaches the export library through that window's Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Xml;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.IO;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.SettingImportExport;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.Library.UI;

using Forms = System.Windows.Forms;
using CIwLogger = Selnevel.iW.Common.Library.Log.CIwLogger;
using CDtSettingExport = Selnevel.elroVo.Common.SettingImportExportLib.CDtSettingExport;
using CDtExportResult = Selnevel.elroVo.Common.SettingImportExportLib.CDtExportResult;
using CDtBrowserErrorCodeManager = Selnevel.elroVo.Browser.Common.CDtBrowserErrorCodeManager;
using CDtSettingImportExportUtility = Selnevel.elroVo.Browser.Common.CDtSettingImportExportUtility;
using CDtSettingImportExportConstants = Selnevel.elroVo.Browser.Common.CDtSettingImportExportConstants;
using CDtAutoExecutionFolderHandler = Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager.CDtAutoExecutionFolderHandler;
using CDtBrowserLocalizeData = Selnevel.elroVo.Browser.Common.CDtBrowserLocalizeData;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 自動実行ターゲット設定Exporterクラス
    /// </summary>
    public class CDtAutoExecutionTargetExporter
    {
        #region クラス定数

        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtAutoExecutionTargetExporter";

        #endregion

        #region クラス変数

        /// <summary>
        /// オーナウィンドウ
        /// </summary>
        private Window m_ownerWindow;

        /// <summary>
        /// マウスカーソル
        /// </summary>
        private System.Windows.Input.Cursor m_defaultCursor;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ownerWindow">オーナウィンドウ</param>
        public CDtAutoExecutionTargetExporter(Window i_ownerWindow)
        {
            // 変数初期化
            m_ownerWindow = i_ownerWindow;
        }
        #endregion

        #region public メソッド
        /// <summary>
        /// 設定のエクスポート
        /// </summary>
        /// <param name="i_autoExecutionTargetList">自動実行フォルダリスト</param>
        /// <returns>true：成功、false：失敗</returns>
        public bool ExportSettingAsync(IList<CDtAutoExecutionFolderListDialogData> i_autoExecutionTargetList)
        {
            // returnValue becomes true only once the background export has started, so true does
            // not mean the export file was written. exportRunWorkerCompletedHandler reports the
            // real outcome later.
            bool returnValue = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                // 引数チェック
                if (m_ownerWindow == null || i_autoExecutionTargetList == null || i_autoExecutionTargetList.Count < 1)
                {
                    // A missing owner window, a null list or an empty list returns false without
                    // showing any dialog or message.
                    return returnValue;
                }

                // エクスポート対象選択ダイアログを表示
                IList<CDtAutoExecutionFolderListDialogData> selection = selectExportItems(i_autoExecutionTargetList);
                // selectExportItems returns null when the dialog is cancelled and an empty list
                // when nothing was ticked. Both cases skip the save dialog and leave the result
                // false.
                if (selection != null && selection.Count > 0)
                {
                    // ファイル選択ダイアログを表示
                    using (Forms.SaveFileDialog saveFileDlg = new Forms.SaveFileDialog())
                    {
                        saveFileDlg.Title = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0050_0001");

                        // ファイル種別リソース文字列作成
                        string textResource = Application.Current.TryFindResource(
                            "GL_SIE_0004_0004") as string;

                        // The filter and the default file name both use the .iwdtsa extension, so
                        // the suggested name matches the only listed file type.
                        saveFileDlg.Filter = CDtBrowserUtility.GetFilterString(textResource, "*.iwdtsa");
                        saveFileDlg.FileName = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0050_0006")
                            + ".iwdtsa";
                        // Personal resolves to the user's Documents folder, which becomes the save
                        // dialog's starting folder.
                        saveFileDlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                        // Cancelling the save dialog leaves returnValue false.
                        if (saveFileDlg.ShowDialog() == Forms.DialogResult.OK)
                        {
                            // エクスポート処理開始
                            returnValue = runExportWorker(saveFileDlg.FileName, selection);
                        }

                    }
                }

                return returnValue;
            }
            catch (Exception objException)
            {
                // Any exception from the dialogs or from starting the worker ends here. It is
                // logged, the cursor is put back, and message MG_SIE_0016 is shown with error code
                // 001.
                CDtDefines.Logger.LogErrorException(objException);

                // マウスカーソル変更
                m_ownerWindow.Cursor = m_defaultCursor;

                // Called before the message data is built, in the same order as the worker's error
                // paths.
                CDtSettingImportExportUtility.LoadSIELibXml();

                // エラーメッセージ表示
                CDtMessageData messageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_SIE_0016",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                CDtBrowserMessageBoxHelper.ShowMessageBox(m_ownerWindow, messageData);
                return returnValue;
            }
            finally
            {
                // Runs on every exit, including the early return, so the logged Return value
                // matches what the caller receives.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", returnValue);
            }
        }

        /// <summary>
        /// エクスポート対象選択ダイアログの表示
        /// </summary>
        /// <param name="i_autoExecutionTargetList">自動実行フォルダリスト</param>
        /// <returns>選択された項目</returns>
        private IList<CDtAutoExecutionFolderListDialogData> selectExportItems(IList<CDtAutoExecutionFolderListDialogData> i_autoExecutionTargetList)
        {
            // 一覧に表示するデータを作成
            Collection<CDtExportSelectItem> items = new Collection<CDtExportSelectItem>();
            // Each folder becomes a dialog row keyed by its Location, and that key maps the user's
            // choices back below.
            foreach (CDtAutoExecutionFolderListDialogData folder in i_autoExecutionTargetList)
            {
                CDtExportSelectItem item = new CDtExportSelectItem();
                item.ID = folder.Location;
                item.Name = folder.FolderName;
                items.Add(item);
            }

            // エクスポート対象選択ダイアログの生成
            CDtExportSelectDialog selectDlg = new CDtExportSelectDialog(m_ownerWindow,
                CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0067_0001"),
                CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0067_0002"),
                items);

            // ShowDialog returns a nullable bool, and only an explicit true counts as
            // confirmation. False or null makes the method return null.
            bool? dialogResult = selectDlg.ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                // フォルダ一覧ダイアログデータに変換
                Collection<CDtAutoExecutionFolderListDialogData> resultList = new Collection<CDtAutoExecutionFolderListDialogData>();
                // The result follows the order of SelectedItems, not the order of the input list.
                foreach (CDtExportSelectItem selectItem in selectDlg.SelectedItems)
                {
                    foreach (CDtAutoExecutionFolderListDialogData resultItem in i_autoExecutionTargetList)
                    {
                        // Locations are compared ignoring case, and the break keeps only the first
                        // match. So two folders whose paths differ only in case both map to the
                        // first one.
                        if (selectItem.ID.Equals(resultItem.Location, StringComparison.OrdinalIgnoreCase))
                        {
                            resultList.Add(resultItem);
                            break;
                        }
                    }
                }
                // The list can be empty when the dialog was confirmed with nothing selected.
                return resultList;
            }

            return null;
        }

        /// <summary>
        /// エクスポート処理開始
        /// </summary>
        /// <param name="i_fileName">エクスポートファイル名</param>
        /// <param name="i_selectedItems">エクスポート対象項目</param>
        /// <returns>true：成功、false：失敗</returns>
        private bool runExportWorker(string i_fileName, IList<CDtAutoExecutionFolderListDialogData> i_selectedItems)
        {
            bool returnValue = false;
            // The current cursor is kept in the field so that the completed handler, or the catch
            // below, can restore it after the wait cursor.
            m_defaultCursor = m_ownerWindow.Cursor;
            try
            {
                m_ownerWindow.Cursor = Cursors.Wait;
                using (BackgroundWorker exportBgWorker = new BackgroundWorker())
                {
                    // Both handlers are attached before RunWorkerAsync. DoWork then runs on a
                    // thread-pool thread, and RunWorkerCompleted comes back through the
                    // synchronization context captured at start, which is the UI thread when this
                    // is called from it.
                    exportBgWorker.DoWork += exportDoWorkHandler;
                    exportBgWorker.RunWorkerCompleted += exportRunWorkerCompletedHandler;
                    // The file name and selection are packed into a two-element object array.
                    // exportDoWorkHandler unpacks it by position and checks that its length is 2.
                    exportBgWorker.RunWorkerAsync(new object[] { i_fileName, i_selectedItems });
                    // true is set as soon as the work is queued; this method does not wait for the
                    // work to finish.
                    returnValue = true;
                };
            }
            catch (InvalidOperationException ex)
            {
                // RunWorkerAsync throws InvalidOperationException when the worker is already busy.
                // The cursor is then reset and false is returned.
                CDtDefines.Logger.LogErrorException(ex);
                // マウスカーソルを元に戻す
                m_ownerWindow.Cursor = m_defaultCursor;
                return returnValue;
            }

            return returnValue;
        }

        #endregion

        #region 非同期操作イベントハンドラ
        /// <summary>
        /// Exportバックグラウンド処理：DoWorkプロセス
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exportDoWorkHandler(object sender, DoWorkEventArgs e)
        {
            // 戻り値クラス生成
            CDtResultData resultData = new CDtResultData(DtResultType.Error);

            // resultData starts as Error, so any path that does not explicitly set Success or
            // Warning reports an error. The finally block always stores resultData in e.Result.
            try
            {
                object[] args = e.Argument as object[];
                // The argument checks throw ArgumentException, which the first catch turns into
                // error code 031.
                if (args == null || args.Length != 2)
                {
                    throw new ArgumentException("args is illegal.");
                }
                string destPath = args[0] as string;
                IList<CDtAutoExecutionFolderListDialogData> autoExecutionFolders = args[1] as IList<CDtAutoExecutionFolderListDialogData>;
                if (string.IsNullOrEmpty(destPath))
                {
                    throw new ArgumentException("destPath is illegal.");
                }
                if (autoExecutionFolders == null || autoExecutionFolders.Count == 0)
                {
                    throw new ArgumentException("AutoExecutionFolders is illegal/empty.");
                }

                // (1)エクスポートワークフォルダ作成処理
                using (CDtSettingExport exporter = new CDtSettingExport())
                {
                    CDtExportResult exportResult = null;
                    // Initialize and CreateExportFile are given or touch the owner window, so they
                    // run on the UI thread through Dispatcher.Invoke. Invoke blocks this worker
                    // until the call finishes, which is what lets the lambda assign exportResult
                    // before it is read.
                    m_ownerWindow.Dispatcher.Invoke(new Action(() =>
                    {
                        exportResult = exporter.Initialize(destPath, "AutoExecutionFolder", m_ownerWindow);
                    }));
                    // A failed initialization sets Warning with no message data, so the completed
                    // handler shows nothing for it.
                    if (exportResult.Result != Selnevel.elroVo.Common.SettingImportExportLib.DtExportResultKinds.OK)
                    {
                        resultData.Result = DtResultType.Warning;
                        return;
                    }

                    // 自動実行対象一覧定義ファイル読み込み
                    XmlDocument autoExecutionFolderXml = createAutoExecutionFolderListXml(autoExecutionFolders);
                    // Null covers a missing or unloadable definition file, and this case is
                    // reported with error code 011.
                    if (autoExecutionFolderXml == null)
                    {
                        // 実行ターゲット設定定義ファイル読込失敗
                        resultData.ErrorMessageData =
                            CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_SIE_0016",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                        return;
                    }

                    // 実行ターゲット設定定義ファイル保存
                    string outputFilePath = Path.Combine(exporter.WorkFolderPath, CDtAutoExecutionFolderHandler.TARGET_DIFINITION_FILE_NAME);
                    // The filtered XML is written into the exporter's work folder under the same
                    // file name as the installed definition file, ready to be packaged by
                    // CreateExportFile.
                    var xmlAccess = new CDtXmlFileAccess();

                    if (xmlAccess.SaveXmlFile(autoExecutionFolderXml, outputFilePath, false))
                    {
                        // 設定情報ファイルの保存に失敗しました。これ以上の処理は実施しない。
                        resultData.ErrorMessageData =
                            CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_SIE_0016",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
                        return;
                    }

                    m_ownerWindow.Dispatcher.Invoke(new Action(() =>
                    {
                        exportResult = exporter.CreateExportFile();
                    }));
                    // If CreateExportFile does not return OK, the result stays Error with no
                    // ErrorMessageData. The completed handler then shows no message.
                    if (exportResult.Result == Selnevel.elroVo.Common.SettingImportExportLib.DtExportResultKinds.OK)
                    {
                        resultData.Result = DtResultType.Success;
                    }

                    return;
                }
            }
            // 意図した例外の場合のキャッチ
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                CDtSettingImportExportUtility.LoadSIELibXml();

                resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_SIE_0016",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
                return;
            }
            catch (Exception ex)
            {
                // OutOfMemoryException is rethrown instead of reported, and the finally block
                // still sets e.Result. Because the type is compared exactly, subclasses such as
                // InsufficientMemoryException fall through to the generic handling below.
                if (ex.GetType() == typeof(OutOfMemoryException))
                {
                    throw;
                }

                // Every other exception is logged and reported with error code 041.
                CDtDefines.Logger.LogErrorException(ex);
                CDtSettingImportExportUtility.LoadSIELibXml();

                resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_SIE_0016",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
                return;
            }
            finally
            {
                // 処理結果を返す
                e.Result = resultData;
                // Runs on every path, so e.Result always holds a CDtResultData, including on the
                // early returns inside the using block.
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Exportバックグラウンド処理：RunWorkerCompletedプロセス
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exportRunWorkerCompletedHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The logged argument shows whether the worker ended with an unhandled exception,
                // that is, whether e.Error is set.
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", e.Error != null);

                // マウスカーソル元に戻す
                m_ownerWindow.Cursor = m_defaultCursor;

                // 処理結果の反映
                CDtResultData result = e.Result as CDtResultData;
                // Without a CDtResultData nothing is reported, and the cursor has already been
                // restored above.
                if (result == null)
                {
                    return;
                }

                // エラーの場合
                if (DtResultType.Error.Equals(result.Result))
                {
                    // エラーメッセージ表示
                    if (!string.IsNullOrEmpty(result?.ErrorMessageData?.MessageId))
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(m_ownerWindow, result.ErrorMessageData);
                    }
                    return;
                }

                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        #endregion

        #region private メソッド

        /// <summary>
        /// 実行フォルダ一覧定義ファイルの作成
        /// </summary>
        /// <returns>実行フォルダ一覧定義ファイル</returns>
        private static XmlDocument createAutoExecutionFolderListXml(IList<CDtAutoExecutionFolderListDialogData> i_items)
        {
            // 自動実行ターゲット設定定義ファイルの確認
            if (File.Exists(CDtAutoExecutionFolderHandler.TARGET_DIFINITION_FILE_PATH) == false)
            {
                // A missing definition file returns null, which the caller reports as error 011.
                CDtDefines.Logger.LogComment(1, "AutoExecutionFolderList.xml not exists.");
                return null;
            }

            // 自動実行ターゲット設定定義ファイルの取得
            XmlDocument xmlDocLoaded = new XmlDocument();
            // The document is loaded through a ref parameter, and the null check covers a load
            // that leaves the reference null.
            CIwFile.Load(ref xmlDocLoaded, CDtAutoExecutionFolderHandler.TARGET_DIFINITION_FILE_PATH);
            if (xmlDocLoaded == null)
            {
                CDtDefines.Logger.LogError("AutoExecutionFolderList.xml is null.");
                return null;
            }

            // 選択された自動実行対象ノードのみで、フォルダパスをキーとしたXMLドキュメントを作成する。
            XmlDocument xmlDocToSave = new XmlDocument();

            //XML格納エリア の初期化
            XmlDeclaration xmldecl;
            // The new document gets a UTF-8 declaration before any version nodes are added.
            xmldecl = xmlDocToSave.CreateXmlDeclaration("1.0", "utf-8", null);
            xmlDocToSave.AppendChild(xmldecl);

            //.XMLの初期化
            foreach (string version in CDtSettingImportExportConstants.AutoExecutionFolderListXmlVersionList)
            {
                // For each entry of the version list, AppendCompatibleNode returns the node that
                // holds that version's root element. Each version therefore gets its own root with
                // its own copies of the selected targets. For example, two versions and three
                // matched folders give two roots holding three targets each.
                XmlNode commentNode = (CDtCompatibleUtility.AppendCompatibleNode(xmlDocToSave, version) as XmlNode);  // バージョン管理用コメントノードを作成
                // ルートノードの作成
                XmlElement root = xmlDocToSave.CreateElement(CDtAutoExecutionFolderHandler.XML_ROOTNODE_AUTOEXECUTIONTARGETLIST);
                commentNode.AppendChild(root);

                // AutoExecutionTaargetタグ一覧取得
                XmlNodeList nodeListAutoExecutionTarget = xmlDocLoaded.DocumentElement.GetElementsByTagName(CDtAutoExecutionFolderHandler.XML_NODE_AUTOEXECUTIONTARGET);
                // The output follows the order of i_items. A selected folder with no matching
                // FolderPath adds nothing, and two selected items with the same location add the
                // target twice.
                foreach (CDtAutoExecutionFolderListDialogData item in i_items)
                {
                    foreach (XmlNode autoExecutionTargetNode in nodeListAutoExecutionTarget)
                    {
                        // Each target is matched on the text of its CommonSettings/FolderPath,
                        // compared case-insensitively, the same way as in selectExportItems.
                        XmlNode itemFolderPath = autoExecutionTargetNode.SelectSingleNode(CDtAutoExecutionFolderHandler.XML_NODE_COMMONSETTINGS)
                            .SelectSingleNode(CDtAutoExecutionFolderHandler.XML_NODE_FOLDERPATH);
                        if (item.Location.Equals(itemFolderPath.InnerText, StringComparison.OrdinalIgnoreCase))
                        {
                            // 複製
                            XmlNode targetNode = xmlDocToSave.ImportNode(autoExecutionTargetNode, true);
                            // ImportNode with deep set to true copies the whole target subtree
                            // into the new document. Editing the copy below therefore leaves the
                            // loaded definition untouched.
                            root.AppendChild(targetNode);

                            // エクスポートデータは停止状態
                            XmlNode suspendNode = targetNode.SelectSingleNode("CommonSettings/IsSuspended");
                            // A target without an IsSuspended node is exported as it is.
                            if (suspendNode == null)
                            {
                                break;
                            }
                            // true.ToString() writes "True", so every exported target that has the
                            // node is marked suspended.
                            suspendNode.InnerText = true.ToString();
                            break;
                        }
                    }
                }
            }

            // The result holds only the declaration, the version nodes and the matched targets,
            // and it is not saved to disk here.
            return xmlDocToSave;
        }
        #endregion
    }
}
