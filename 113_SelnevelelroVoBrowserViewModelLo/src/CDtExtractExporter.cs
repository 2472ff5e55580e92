/*
 * Exports the extraction settings that the user picks into a settings file chosen in a save
 * dialog. ExportSettingAsync has the user pick items through a dialog delegate, shows the save
 * dialog, sets a wait cursor and starts a BackgroundWorker. exportDoWorkHandler then builds the
 * XML on the worker thread and runs the exporter's Initialize and CreateExportFile calls on the
 * window's dispatcher. exportRunWorkerCompletedHandler restores the cursor and shows any error.
 * The cursor saved in m_defaultCursor is shared across these steps, and createExtractSettingsXml
 * copies the matching entries from the saved extraction settings file once per format version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.SettingImportExportLib;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Selnevel.elroVo.Library.UI;
using System.Xml;
using System.ComponentModel;
using System.IO;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Application = System.Windows.Application;
using Cursor = System.Windows.Input.Cursor;
using Cursors = System.Windows.Input.Cursors;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// [CDtExtractExporter] 
    /// - このクラスは、抽出項目を設定情報ファイルとしてエクスポートするクラスです。
    /// </summary>
    public class CDtExtractExporter
    {
        #region ローカル変数

        /// <summary>
        /// [m_ownerWindow] 
        /// - ブラウザのウィンドウを保持します。
        /// </summary>
        private Window m_ownerWindow;

        /// <summary>
        /// [m_defaultCursor] 
        /// - ブラウザのデフォルトカーソルを保持します。
        /// </summary>
        private Cursor m_defaultCursor;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// [CDtExtractExporter] 
        ///  - コンストラクタです。
        /// </summary>
        /// <param name="i_ownerWindow">ブラウザのウィンドウ</param>
        /// <remarks>
        /// @date 2013/07/22 
        /// </remarks>
        public CDtExtractExporter(Window i_ownerWindow)
        {
            // ExportSettingAsync returns false at once if this window is null; every later step
            // uses it as the dialog owner and as the cursor host.
            m_ownerWindow = i_ownerWindow;
        }

        #endregion

        #region メソッド

        #region プロセスメソッド
        /// <summary>
        /// [ExportSettingAsync] 
        ///  - 設定情報ファイルのエクスポート処理を非同期実行します。
        /// </summary>
        /// <returns>
        ///  [false] : 非同期処理の実行に失敗しました。
        ///  [true] : 非同期処理の実行が開始されました。
        /// </returns>
        /// <param name="i_logicViewModel">ビューモデルロジック</param>
        /// <param name="i_extractDataList">チェックボックスにチェックされている本文抽出の項目リスト</param>
        /// <remarks>
        /// @date 2013/07/22 
        /// </remarks>
        public bool ExportSettingAsync(CDtLogicViewModel i_logicViewModel, IList<CDtExtractSettingDisplayData> i_extractDataList)
        {
            // Stays false on every path except a successfully started worker, so false covers both
            // cancellation and failure.
            bool i_result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(string.Concat(GetType().Name, ".", CIwLogger.GetMethodName()));

                // A missing view model, a missing owner window, or a null or empty item list ends
                // the call with false before any dialog appears.
                if ((i_logicViewModel == null) || 
                    (m_ownerWindow == null) ||
                    (i_extractDataList == null) ||
                    (i_extractDataList.Count < 1))
                {
                    return i_result;
                }

                // A null list from the selection dialog or an empty selection ends with false
                // without showing the save dialog.
                IList<CDtExtractSettingDisplayData> i_selectedList = selectExportItems(i_logicViewModel, i_extractDataList);
                if (i_selectedList != null && i_selectedList.Count > 0)
                {
                    using (SaveFileDialog i_saveFileDialog = new SaveFileDialog())
                    {
                        i_saveFileDialog.Title = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0050_0001");
                        string i_filter = Application.Current.TryFindResource("GL_SIE_0004_0004") as string;
                        // The filter limits the dialog to the .iwdtsa extension, and the suggested
                        // file name adds the same extension to a localized base name.
                        i_saveFileDialog.Filter = CDtBrowserUtility.GetFilterString(i_filter, "*.iwdtsa");
                        i_saveFileDialog.FileName = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0050_0005") + ".iwdtsa";
                        // The dialog opens in the user's Documents folder
                        // (Environment.SpecialFolder.Personal).
                        i_saveFileDialog.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                        if (i_saveFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            //カーソルを砂時計にする。
                            m_defaultCursor = m_ownerWindow.Cursor;
                            // The default cursor is captured just before the wait cursor is set,
                            // because the completion handler and both error paths restore it from
                            // m_defaultCursor.
                            try
                            {
                                m_ownerWindow.Cursor = Cursors.Wait;

                                using (BackgroundWorker exportBackgroundWorker = new BackgroundWorker())
                                {
                                    exportBackgroundWorker.DoWork += new DoWorkEventHandler(exportDoWorkHandler);
                                    exportBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(exportRunWorkerCompletedHandler);
                                    // The file name, selection and view model are packed into a
                                    // three-element object array in the order exportDoWorkHandler
                                    // unpacks them; changing the order or the count makes the
                                    // handler throw ArgumentException.
                                    exportBackgroundWorker.RunWorkerAsync(new object[] { i_saveFileDialog.FileName, i_selectedList, i_logicViewModel });//引数渡し
                                }
                            }
                            catch (InvalidOperationException i_invalidOperationException)
                            {
                                // RunWorkerAsync throws InvalidOperationException when the worker
                                // is already busy; the cursor is then restored and false is
                                // returned without a message box.
                                CDtDefines.Logger.LogErrorException(i_invalidOperationException);
                                //カーソルを戻す。
                                m_ownerWindow.Cursor = m_defaultCursor;
                                return i_result;
                            }
                            // True only means that the worker started; the export's own outcome is
                            // reported later by exportRunWorkerCompletedHandler.
                            return i_result = true;
                        }
                    }
                }
                return i_result;
            }
            catch (Exception i_exception)
            {
                // Any other exception restores the cursor, reloads via LoadSIELibXml, and shows
                // the MG_SIE_0016 message with error code 006.
                CDtDefines.Logger.LogErrorException(i_exception);
                //カーソルを戻す。
                m_ownerWindow.Cursor = m_defaultCursor;
                CDtSettingImportExportUtility.LoadSIELibXml();
                CDtMessageData i_messageDataTmp = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_SIE_0016", CDtBrowserErrorCodeManager.Instance.GetProperty("006"));
                CDtBrowserMessageBoxHelper.ShowMessageBox(m_ownerWindow, i_messageDataTmp);
                return i_result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(string.Concat(GetType().Name, ".", CIwLogger.GetMethodName()), "Return = {0}", i_result);
            }
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// [selectExportItems] 
        ///  - エクスポートするアイテムについて、詳細接続先選択ダイアログ表示して、ユーザーに選択させます。
        /// </summary>
        /// <returns>
        ///  [null] : 詳細接続先選択ダイアログにて取消ボタンが押下されました。
        ///  [nullではない] : エクスポートするアイテムのリスト
        /// </returns>
        /// <param name="i_logicViewModel">ビューモデルロジック</param>
        /// <param name="i_extractDataList">チェックボックスにチェックされている本文抽出の項目リスト</param>
        /// <remarks>
        /// @date 2013/07/22 
        /// </remarks>
        private IList<CDtExtractSettingDisplayData> selectExportItems(CDtLogicViewModel i_logicViewModel, IList<CDtExtractSettingDisplayData> i_extractDataList)
        {
            // The selection dialog is shown through the view model's agent with the export-select
            // delegate; a result that is not an IList of CDtExtractSettingDisplayData becomes
            // null.
            return i_logicViewModel.Agent.Invoke(i_logicViewModel.ExportSelectDetailDialogDelegate, m_ownerWindow, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0058_0001"), CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0058_0002"), i_extractDataList) as IList<CDtExtractSettingDisplayData>;
        }
        #endregion

        #region イベントハンドラ

        /// <summary>
        /// [exportDoWorkHandler] 
        ///  - BackgroundWorker.DoWork()発生時に呼ばれるイベントハンドラです。
        ///  - 設定情報ファイルのエクスポート処理を行います。
        /// </summary>
        /// <param name="i_sender">送信元オブジェクト</param>
        /// <param name="i_e">イベントデータ</param>
        /// <remarks>
        /// @date 2013/07/22 
        /// </remarks>
        private void exportDoWorkHandler(object i_sender, DoWorkEventArgs i_e)
        {
            // Starts as Error so that any path that reaches neither Success nor Cancel reports an
            // error, for example when CreateExportFile does not return OK; the completion handler
            // then supplies code 005 if no message was set.
            CDtResultData i_result = new CDtResultData(DtResultType.Error);

            try
            {
                object[] i_argComp = i_e.Argument as object[];
                // The argument must be the three-element array built in ExportSettingAsync;
                // anything else raises an ArgumentException, which is reported with code 003.
                if (i_argComp == null || i_argComp.Length != 3)
                {
                    throw new ArgumentException("args is illegal.");
                }
                string i_destPath = i_argComp[0] as string;
                IList<CDtExtractSettingDisplayData> i_extractDataList = i_argComp[1] as IList<CDtExtractSettingDisplayData>;
                if (String.IsNullOrEmpty(i_destPath))
                {
                    throw new ArgumentException("destPath is illegal.");
                }
                if (i_extractDataList == null || i_extractDataList.Count == 0)
                {
                    throw new ArgumentException("Extract is illegal.");
                }
                // The view model is not checked here; createExtractSettingsXml uses it only when
                // it checks libraries for old format versions.
                CDtLogicViewModel i_logicViewModel = i_argComp[2] as CDtLogicViewModel;

                CDtDefines.Logger.LogLocalFunctionStart(string.Concat(GetType().Name, ".", CIwLogger.GetMethodName()),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_destPath, i_extractDataList.Count);

                // The exporter is disposed when this block ends, including on the early returns
                // below.
                using (CDtSettingExport i_exporter = new CDtSettingExport())
                {
                    CDtExportResult i_exportResult = null;
                    // Initialize is given the owner window, so it runs on the window's dispatcher
                    // thread while the worker thread blocks until it finishes.
                    m_ownerWindow.Dispatcher.Invoke(delegate
                    {
                        i_exportResult = i_exporter.Initialize(i_destPath, "Extract", m_ownerWindow);
                    });
                    //抽出設定のエクスポートフォルダを作成
                    if (DtExportResultKinds.OK != i_exportResult.Result)
                    {
                        // Any result other than OK from Initialize is treated as a cancellation,
                        // and the completion handler shows nothing for Cancel.
                        i_result.Result = DtResultType.Cancel;
                        return;
                    }

                    // A null document means the source settings file was missing or could not be
                    // loaded, and is reported with code 001.
                    XmlDocument i_xmlDoc = createExtractSettingsXml(i_extractDataList, i_logicViewModel);
                    if (i_xmlDoc == null)
                    {
                        i_result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_SIE_0016", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                        return;
                    }

                    // The XML is written as ExtractSettings.xml in the exporter's work folder
                    // before CreateExportFile is called.
                    string extractSettingsPath = Path.Combine(i_exporter.WorkFolderPath, "ExtractSettings.xml");

                    if (new CDtXmlFileAccess().SaveXmlFile(i_xmlDoc, extractSettingsPath, false))
                    {
                        i_result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_SIE_0016", CDtBrowserErrorCodeManager.Instance.GetProperty("002"));
                        return;
                    }
                    
                    //エクスポートファイルを作成
                    m_ownerWindow.Dispatcher.Invoke(delegate
                    {
                        // CreateExportFile also runs on the dispatcher thread; only an OK result
                        // sets Success, and any other result leaves the initial Error.
                        i_exportResult = i_exporter.CreateExportFile();
                    });
                    if (DtExportResultKinds.OK == i_exportResult.Result)
                    {
                        i_result.Result = DtResultType.Success;
                        return;
                    }
                }

                return;
            }
            catch (ArgumentException i_argumentException)
            {
                CDtDefines.Logger.LogErrorException(i_argumentException);
                CDtSettingImportExportUtility.LoadSIELibXml();
                i_result.Result = DtResultType.Error;
                // Argument problems get code 003 and every other exception gets code 004, so the
                // message shows which kind of failure occurred.
                i_result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_SIE_0016", CDtBrowserErrorCodeManager.Instance.GetProperty("003"));
                return;
            }
            catch (Exception i_exception)
            {
                CDtDefines.Logger.LogErrorException(i_exception);
                CDtSettingImportExportUtility.LoadSIELibXml();
                i_result.Result = DtResultType.Error;
                i_result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_SIE_0016", CDtBrowserErrorCodeManager.Instance.GetProperty("004"));
                return;
            }
            finally
            {
                // Set in finally so that every path, including both catches, hands its
                // CDtResultData to the completion handler.
                i_e.Result = i_result;
                CDtDefines.Logger.LogLocalFunctionEnd(string.Concat(GetType().Name, ".", CIwLogger.GetMethodName()));
            }
        }

        /// <summary>
        /// [exportRunWorkerCompletedHandler] 
        ///  - BackgroundWorker.RunWorkerCompleted()発生時に呼ばれるイベントハンドラです。
        ///  - カーソルを戻し、エクスポート結果がエラーの場合はエラーメッセージを表示します。
        /// </summary>
        /// <param name="i_sender">送信元オブジェクト</param>
        /// <param name="i_e">イベントデータ</param>
        /// <remarks>
        /// @date 2013/07/22 
        /// </remarks>
        private void exportRunWorkerCompletedHandler(object i_sender, RunWorkerCompletedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(string.Concat(GetType().Name, ".", CIwLogger.GetMethodName()), "Argument1 = {0}", i_e.Error != null);

                // カーソルを戻す。
                m_ownerWindow.Cursor = m_defaultCursor;

                // The wait cursor is already restored at this point whatever the outcome; only an
                // Error result shows a message, while Success and Cancel finish silently.
                CDtResultData i_result = i_e.Result as CDtResultData;
                if (i_result != null)
                {
                    if (DtResultType.Error.Equals(i_result.Result))
                    {
                        // An Error result without a message ID, such as one left by a failed
                        // CreateExportFile, gets the generic message with code 005.
                        if (i_result.ErrorMessageData == null || String.IsNullOrEmpty(i_result.ErrorMessageData.MessageId))
                        {
                            CDtSettingImportExportUtility.LoadSIELibXml();
                            i_result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_SIE_0016", CDtBrowserErrorCodeManager.Instance.GetProperty("005"));
                        }
                        CDtBrowserMessageBoxHelper.ShowMessageBox(m_ownerWindow, i_result.ErrorMessageData);
                    }
                    return;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(string.Concat(GetType().Name, ".", CIwLogger.GetMethodName()));
            }
        }

        #endregion

        #region Static メソッド
        /// <summary>
        /// [createExtractSettingsXml] 
        ///  - 抽出項目のXmlを取得します。
        /// </summary>
        /// <param name="i_items">抽出項目情報</param>
        /// <param name="i_logicViewModel">ビューモデルロジック</param>
        /// <returns>抽出項目のXml</returns>
        /// <remarks>
        /// @date 2013/07/22 
        /// </remarks>
        private static XmlDocument createExtractSettingsXml(IList<CDtExtractSettingDisplayData> i_items, CDtLogicViewModel i_logicViewModel)
        {
            // Entries are copied from the saved extraction settings file; if that file does not
            // exist, the export fails with code 001.
            if (!File.Exists(CDtExtractManager.FILE_PATH_EXTRACTSETTINGS))
            {
                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, CDtExtractManager.FILE_NAME_EXTRACTSETTINGS + " not exists.");
                return null;
            }

            XmlDocument srcXmlDoc = new XmlDocument();
            CIwFile.Load(ref srcXmlDoc, CDtExtractManager.FILE_PATH_EXTRACTSETTINGS);
            if (srcXmlDoc == null)
            {
                CDtDefines.Logger.LogError(CDtExtractManager.FILE_NAME_EXTRACTSETTINGS + " is null.");
                return null;
            }

            XmlDocument exrXmlDoc = new XmlDocument();
            // The output document gets its own XML declaration built from the version and UTF-8
            // encoding constants.
            XmlDeclaration exrXmlDecl = exrXmlDoc.CreateXmlDeclaration(CDtDefines.XML_DECLARATION_VER, CDtDefines.XML_DECLARATION_ENCODING_UTF8, null);
            exrXmlDoc.AppendChild(exrXmlDecl);

            // One compatible root node with its own list is written for each entry in
            // ExtractSettingXmlVersionList, so the same items are exported once per format
            // version; with two versions, each matched item appears twice.
            foreach (String d_version in CDtSettingImportExportConstants.ExtractSettingXmlVersionList)
            {
                XmlNode exrXmlRootNode = CDtCompatibleUtility.AppendCompatibleNode(exrXmlDoc, d_version) as XmlNode;
                XmlElement exrListNode = exrXmlDoc.CreateElement(CDtExtractManager.XML_ROOTNODE_LIST);
                exrXmlRootNode.AppendChild(exrListNode);

                XmlNode srcRootNode = srcXmlDoc.DocumentElement;
                foreach (CDtExtractSettingDisplayData i_item in i_items)
                {
                    XmlNode extractSettingNode = null;
                    if (i_item.ExtractSettingsData != null)
                    {
                        // For versions that IsOldVersion places before 3.0, items whose library
                        // reports IsThereforeLibrary are skipped and are not logged as missing.
                        if (CDtCompatibleUtility.IsOldVersion(CDtSettingImportExportConstants.ExtractSettingXmlVersionList, "3.0", d_version))   //対象バージョン「3.0」は、抽出項目の書式バージョンが「3.0」になったときに修正が必要です。
                        {
                            if(isThereforeLibrary(i_item.ExtractSettingsData.LibraryPath, i_logicViewModel))     //バージョンが「3.0」より前のSMB抽出項目は、エクスポートしないようにする
                            {
                                continue;
                            }
                        }

                        // The first source entry whose eight fields all match the item through
                        // IsSame is copied, and any later duplicates are ignored.
                        foreach (XmlNode compNode in srcRootNode.ChildNodes)
                        {
                            XmlNode rootPathNode = compNode.SelectSingleNode(CDtExtractManager.XML_NODE_ROOTPATH);
                            XmlNode libraryPathNode = compNode.SelectSingleNode(CDtExtractManager.XML_NODE_LIBRARYPATH);
                            XmlNode libraryNameNode = compNode.SelectSingleNode(CDtExtractManager.XML_NODE_LIBRARYNAME);
                            XmlNode propertyNameNode = compNode.SelectSingleNode(CDtExtractManager.XML_NODE_PROPERTYNAME);
                            XmlNode propertyIdNode = compNode.SelectSingleNode(CDtExtractManager.XML_NODE_PROPERTYID);
                            XmlNode regexDescription = compNode.SelectSingleNode(CDtExtractManager.XML_NODE_REGEXDESCRIPTION);
                            XmlNode regexPattern = compNode.SelectSingleNode(CDtExtractManager.XML_NODE_REGEXPATTERN);
                            XmlNode regexClassifyCase = compNode.SelectSingleNode(CDtExtractManager.XML_NODE_REGEXCLASSIFYCASE);
                            // Every source entry must have all eight child nodes, and its case
                            // flag must parse as a Boolean such as True or False; otherwise the
                            // exception ends the export with code 004.
                            if (i_item.ExtractSettingsData.IsSame(
                                rootPathNode.InnerText,
                                libraryPathNode.InnerText,
                                libraryNameNode.InnerText,
                                propertyNameNode.InnerText,
                                propertyIdNode.InnerText,
                                regexDescription.InnerText,
                                regexPattern.InnerText,
                                Convert.ToBoolean(regexClassifyCase.InnerText, System.Globalization.CultureInfo.InvariantCulture)))
                            {
                                // The library name is changed in the imported copy, so the exported
                                // node carries the item's LibraryName.
                                // That source document is reused for every version in the outer
                                // loop.
                                extractSettingNode = exrXmlDoc.ImportNode(compNode, true);
                                // The comparison is ordinal, so a name that differs only in letter
                                // case is also rewritten.
                                if (!i_item.ExtractSettingsData.LibraryName.Equals(i_item.LibraryName, StringComparison.Ordinal))
                                {
                                    extractSettingNode.SelectSingleNode(CDtExtractManager.XML_NODE_LIBRARYNAME).InnerText = i_item.LibraryName;
                                }
                                break;
                            }
                        }
                    }
                    // Items with no ExtractSettingsData or no matching source entry are logged and
                    // left out, and the export goes on with the rest.
                    if (extractSettingNode != null)
                    {
                        exrListNode.AppendChild(extractSettingNode);
                    }
                    else
                    {
                        CDtDefines.Logger.LogError("Export target not found:extractData={0}", i_item.ToString());
                    }
                }
            }

            return exrXmlDoc;
        }

        /// <summary>
        /// [isThereforeLibrary] 
        ///  - 渡されたi_libraryPathでライブラリを探して、Thereforeライブラリであるか判定します。
        /// </summary>
        /// <param name="i_libraryPath">ライブラリのパス</param>
        /// <param name="i_logicViewModel">ビューモデルロジック</param>
        /// <remarks>
        /// bool true：Thereforeライブラリ・false：Thereforeライブラリではない
        /// </remarks>
        private static bool isThereforeLibrary(string i_libraryPath, CDtLogicViewModel i_logicViewModel)
        {
            IDtRootItemInfo comp = null;
            // The library path is resolved to its root tree node; an unknown path, or a root item
            // that is not an IDtRootItemInfo, yields false.
            CDtTreeItemViewModel tree = i_logicViewModel.Agent.AddressHelper.GetRootNodeFromAddress(i_libraryPath);

            if (tree != null)
            {
                comp = tree.RootNode.ViewItem as IDtRootItemInfo;
            }

            return  comp != null && comp.IsThereforeLibrary;
        }
        #endregion

        #endregion
    }
}
