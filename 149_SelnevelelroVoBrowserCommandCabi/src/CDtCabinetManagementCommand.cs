/*
 * Shows the cabinet management dialog from a command's background worker and updates the cabinet
 * navigation tree when libraries are deleted or changed in that dialog.
 * CDtCabinetManagementCommand builds a CDtCabinetManagementBusinessWorker, gives it the navigation
 * pane plug-in point manager, and starts it from Execute; its completion handler reports errors
 * and failures. The worker's DoWork handler shows the dialog through the agent's Invoke. The
 * dialog's deleted and updated events pass through cancelExecutingSearch and then changeLibrary,
 * which stops searches and property queues, releases watchers, disconnects, drops settings and
 * monitor targets, and removes the root node. Each library removed this way is recorded in
 * m_deleteLibraryDataList, and that list goes to SetNavigationPaneItem once the dialog result is
 * Success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Input;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.LibraryManager;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.JobManager.Import;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>Selnevel.elroVo.Browser.Command.Cabinet.CDtCabinetManagementBusinessWorker</summary>
    public class CDtCabinetManagementBusinessWorker : CDtCabinetBusinessWorkerBase
    {
        /// <summary>メニューパネルのプラグ・インポイントマネージャ</summary>
        public CDtNavigationPanePlugInPointManager NavigationPanePlugInPointManager { get; set; }

        /// <summary>削除格納庫リスト</summary>
        private List
        <CDtLibraryData
        > m_deleteLibraryDataList = new List
        <CDtLibraryData
        >();

        /// <summary>Selnevel.elroVo.Browser.Command.Cabinet.CDtCabinetManagementBusinessWorker</summary>
        /// <execHistory>
        ///     <execSummary><para>処理概要 : [Start] [Finish]</para></execSummary>
        /// </execHistory>
        public CDtCabinetManagementBusinessWorker()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
                // The constructor only attaches the DoWork handler; getBusinessWorker creates a
                // new worker for every command, so each command instance has its own handler and
                // its own m_deleteLibraryDataList.
                this.DoWork += new DoWorkEventHandler(doCabinetManagementWorkerEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

            }
        }

        /// <summary>doCabinetManagementWorkerEventHandler</summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        /// <execHistory>
        ///     <execSummary><para>処理概要 : [Start] [Finish]</para></execSummary>
        /// </execHistory>
        private void doCabinetManagementWorkerEventHandler(
            object sender,
            DoWorkEventArgs e)
        {
            // A fresh result object is created first so the finally block always has something to
            // store in e.Result and to log, even if Invoke throws before it is reassigned.
            CDtResultData ret_resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                ShowLibraryManagementDelegate d = new ShowLibraryManagementDelegate(showLibraryManagement);
                // Invoke returns object, and the as cast yields null for any other type, so the
                // navigation pane update below is skipped unless a CDtResultData with Success
                // comes back.
                ret_resultData = base.LogicViewModel.Agent.Invoke(d) as CDtResultData;

                if (ret_resultData != null && ret_resultData.Result == DtResultType.Success)
                {
                    // Passes the libraries whose root nodes changeLibrary removed while the dialog
                    // was open, so the pane is rebuilt against the full set of removals from this
                    // session.
                    CDtCabinetUpdateCommon.SetNavigationPaneItem(base.LogicViewModel, NavigationPanePlugInPointManager, m_deleteLibraryDataList);
                }
            }
            finally
            {
                // e.Result is how the outcome reaches cabinetManagementWorkerCompletedEventHandler
                // on the command, which reads it back with an as cast.
                e.Result = ret_resultData;

                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), "Result = {0}", ret_resultData.Result);
            }
        }

        #region ShowLibraryManagement
        /// <summary>
        /// The parameterless signature matches showLibraryManagement, so the method can be passed
        /// to Agent.Invoke without arguments.
        /// </summary>
        private delegate CDtResultData ShowLibraryManagementDelegate();

        /// <summary>格納庫管理ダイアログを表示</summary>
        /// <execHistory>
        ///     <execSummary><para>処理概要 : [Start] [Finish]</para></execSummary>
        /// </execHistory>
        private CDtResultData showLibraryManagement()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
                CDtResultData r_ResultData = new CDtResultData();

                // result is preset to -1 and is then overwritten by the value ShowDialog returns.
                int result = -1;
                CDtLibraryManagement l_LibraryManagement = new CDtLibraryManagement();
                // The three handlers are attached before ShowDialog so that deletions and updates
                // made inside the dialog reach this worker; libraryTryConnectedHandler has an
                // empty body, so connection attempts cause no action here.
                l_LibraryManagement.LibraryDeletedHandler += new EventHandler<CDtLibraryEventArgs>(libraryDeletedHandler);
                l_LibraryManagement.LibraryTryConnectedHandler += new EventHandler<CDtLibraryEventArgs>(libraryTryConnectedHandler);
                l_LibraryManagement.LibraryUpdatedHandler += new EventHandler<CDtLibraryEventArgs>(libraryUpdatedHandler);

                // ダイアログに渡すデータを設定
                l_LibraryManagement.IsRecyclerAccessRightAndDeleteTimeWarningMessages =
                    CDtUserSettings.SystemSettingXmlDocument.IsRecyclerAccessRightAndDeleteTimeWarningMessages;

                // The owner comes from the base class's OwnerWindowInfo, and the returned int
                // decides which branch below runs.
                result = l_LibraryManagement.ShowDialog(base.OwnerWindowInfo.OwnerWindow);
                if (result == -1 && result == 0)
                {
                    r_ResultData.Result = DtResultType.Cancel;
                }
                else
                {
                    // ダイアログの保存に結果をシステム設定ファイルに保存
                    // Version 6.0 格納庫管理ダイアログの設定をローカルファイルに保存→システム設定に保存
                    CDtUserSettings.SystemSettingXmlDocument.IsRecyclerAccessRightAndDeleteTimeWarningMessages =
                        l_LibraryManagement.IsRecyclerAccessRightAndDeleteTimeWarningMessages;

                    // Only CDtBrowserXmlSaveException is caught and ignored, so a failed save
                    // still returns r_ResultData and leaves the navigation update to run; any
                    // other exception type leaves this method.
                    try
                    {
                        CDtUserSettings.SaveSystemSettingSettingFile();
                    }
                    catch (CDtBrowserXmlSaveException)
                    {
                        // システム設定の保存で例外発生
                    }
                }

                return r_ResultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }

        #region businessWorkerEventHandlers(table)
        /// <summary>libraryDeletedHandler</summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        /// <execHistory>
        ///     <execSummary><para>処理概要 : [Start] [Finish]</para></execSummary>
        /// </execHistory>
        private void libraryDeletedHandler(
            object sender,
            CDtLibraryEventArgs e)
        {
            // Null event args or null library data end the handler with no search cancel and no
            // tree change.
            if (null == e)
            {
                return;
            }

            CDtLibraryData libraryData = e.LibraryData;
            if (null == libraryData)
            {
                return;
            }

            // The running search is cancelled before the tree is touched, so no search keeps
            // working against a library that is about to be removed.
            CancelExecutingSearchDelegate d = new CancelExecutingSearchDelegate(cancelExecutingSearch);
            base.LogicViewModel.Agent.Invoke(d, base.LogicViewModel, libraryData);

            // If the cabinet tab has no navigation data, the handler stops after the search
            // cancel, because changeLibrary needs the tab's root nodes.
            CDtNavigationTreeData tabItem = base.LogicViewModel.Agent.NavigationHelper.GetNavigationData(DtTabId.CabinetTab) as CDtNavigationTreeData;
            if (null == tabItem)
            {
                return;
            }

            // deleteLibrary runs through the agent's Invoke with the tab data and the deleted
            // library.
            DeleteLibraryDelegate d1 = new DeleteLibraryDelegate(deleteLibrary);
            base.LogicViewModel.Agent.Invoke(d1, tabItem, libraryData);
        }

        /// <summary>
        /// Delegate type that lets deleteLibrary be passed to Agent.Invoke with its two arguments.
        /// </summary>
        private delegate void DeleteLibraryDelegate(
            CDtNavigationTreeData i_tabItem,
            CDtLibraryData i_libraryData);

        /// <summary>
        /// Delegate type for cancelExecutingSearch; both event handlers invoke it with the logic
        /// view model and the affected library.
        /// </summary>
        private delegate void CancelExecutingSearchDelegate(
            CDtLogicViewModel i_logicViewModel,
            CDtLibraryData i_libraryData);

        /// <summary>libraryTryConnectedHandler</summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        /// <execHistory>
        ///     <execSummary><para>処理概要 : [Start] [Finish]</para></execSummary>
        /// </execHistory>
        private void libraryTryConnectedHandler(
            object sender,
            CDtLibraryEventArgs e)
        {
        }

        /// <summary>libraryUpdatedHandler</summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        /// <execHistory>
        ///     <execSummary><para>処理概要 : [Start] [Finish]</para></execSummary>
        /// </execHistory>
        private void libraryUpdatedHandler(
            object sender,
            CDtLibraryEventArgs e)
        {
            // Same guards as the delete handler: null args or null library data mean nothing is
            // done.
            if (null == e)
            {
                return;
            }

            CDtLibraryData libraryData = e.LibraryData;
            // The update type is read here and passed on, because updateLibrary uses it to choose
            // how much cleanup changeLibrary does.
            DtLibraryUpdateType libraryUpdateType = e.LibraryUpdateType;

            if (null == libraryData)
            {
                return;
            }

            // As for deletion, any search in the updated library is cancelled before its node is
            // changed.
            CancelExecutingSearchDelegate d = new CancelExecutingSearchDelegate(cancelExecutingSearch);
            base.LogicViewModel.Agent.Invoke(d, base.LogicViewModel, libraryData);

            CDtNavigationTreeData tabItem = base.LogicViewModel.Agent.NavigationHelper.GetNavigationData(DtTabId.CabinetTab) as CDtNavigationTreeData;
            if (null == tabItem)
            {
                return;
            }

            // updateLibrary receives the tab data, the library and the update type through the
            // agent's Invoke.
            UpdateLibraryDelegate d1 = new UpdateLibraryDelegate(updateLibrary);
            base.LogicViewModel.Agent.Invoke(d1, tabItem, libraryData, libraryUpdateType);
        }

        /// <summary>
        /// Delegate type carrying the extra update-type argument that updateLibrary needs.
        /// </summary>
        private delegate void UpdateLibraryDelegate(
            CDtNavigationTreeData i_tabItem,
            CDtLibraryData i_libraryData,
            DtLibraryUpdateType i_libraryUpdateType);

        private void deleteLibrary(
            CDtNavigationTreeData i_tabItem,
            CDtLibraryData i_libraryData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));

                // Deletion asks for full cleanup: isDelete enables removal of monitor targets and
                // extract settings, and isDeleteColumn drops the grid view format and category
                // search conditions.
                changeLibrary(i_tabItem, i_libraryData, true, true);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
            }
        }

        private void updateLibrary(
            CDtNavigationTreeData i_tabItem,
            CDtLibraryData i_libraryData,
            DtLibraryUpdateType i_libraryUpdateType)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));

                // LibraryChanged gets the column and search-condition cleanup but keeps monitor
                // targets; any other update type skips both, though the node is still disconnected
                // and removed.
                if (i_libraryUpdateType.Equals(DtLibraryUpdateType.LibraryChanged))
                {
                    // [ライブラリ更新タイプ：BaseCommunities]
                    changeLibrary(i_tabItem, i_libraryData, false, true);
                }
                else
                {
                    changeLibrary(i_tabItem, i_libraryData, false, false);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// Finds the root node whose library matches by both LibraryRootPath and
        /// AccessInfoAssemblyFile, tears it down, and records it in m_deleteLibraryDataList;
        /// exceptions are shown in a message box instead of being thrown back to the caller.
        /// </summary>
        private void changeLibrary(
            CDtNavigationTreeData i_tabItem,
            CDtLibraryData i_libraryData,
            bool i_isDelete,
            bool i_isDeleteColumn)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                // Each path into the matching branch ends in break, so at most one root node is
                // processed per call, and the first match wins.
                foreach (CDtTreeItemViewModel rootNode in i_tabItem.RootNodes)
                {
                    // ================================================================================
                    // 格納庫
                    IDtRootItemInfo displayRootItem = rootNode.ViewItem as IDtRootItemInfo;
                    if (displayRootItem != null)
                    {
                        // Both keys must be equal: two nodes with the same root path but different
                        // AccessInfoAssemblyFile values are separate libraries, and only the node
                        // equal on both keys is changed.
                        if (displayRootItem.LibraryData.LibraryRootPath.Equals(i_libraryData.LibraryRootPath) &&
                            displayRootItem.LibraryData.AccessInfoAssemblyFile.Equals(i_libraryData.AccessInfoAssemblyFile))
                        {
                            // 検索結果削除制御サブ処理
                            // 接続している格納庫なら検索結果を破棄する。
                            if (displayRootItem.IsConnected && null != base.LogicViewModel)
                            {
                                // The cache-clearing step below depends on which node the browser
                                // currently shows, so the selected node is read first; with no
                                // selection this step is skipped.
                                CDtTreeItemViewModel browserSelectedNavigationNode = base.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                                if (null != browserSelectedNavigationNode)
                                {
                                    // The selected node's root tells whether the user is viewing
                                    // inside the library being changed.
                                    IDtRootItemInfo rootItem = browserSelectedNavigationNode.RootNode.ViewItem as IDtRootItemInfo;

                                    // 更新する項目が現在表示している格納庫なら、キャッシュ情報を破棄
                                    // プロパティを取得の対象が同じ格納庫なら順次処理
                                    if (rootItem != null && displayRootItem.LibraryData.LibraryRootPath.Equals(rootItem.LibraryData.LibraryRootPath) &&
                                       displayRootItem.LibraryData.AccessInfoAssemblyFile.Equals(rootItem.LibraryData.AccessInfoAssemblyFile))
                                    {
                                        // プロパティを取得中なら順次処理を停止
                                        if (LogicViewModel.IsExistenceOfPropertyAcquireManager)
                                        {
                                            // The property acquisition queue is cleared only when
                                            // the selected node lies in the same library, so
                                            // queued property reads for other libraries keep
                                            // running.
                                            LogicViewModel.PropertyAcquireManager.ClearQueue();
                                        }
                                    }

                                    // 表示データクリア
                                    base.LogicViewModel.ViewMonitorManager.Clear(browserSelectedNavigationNode);
                                }
                            }

                            // FileSystemWatcherの解放
                            clearFileSystemWatcher(displayRootItem);

                            // 切断確認
                            // 接続している格納庫なら、切断する。
                            if (displayRootItem.IsConnected)
                            {
                                // Disconnecting runs on its own BackgroundWorker with
                                // displayRootItem as its argument, so this method continues
                                // without waiting for the disconnect to finish.
                                using (BackgroundWorker closeLibraryConnectionWorker = new BackgroundWorker())
                                {
                                    closeLibraryConnectionWorker.DoWork
                                        += new DoWorkEventHandler(disconnectLibraryDoWorkEventHandler);
                                    closeLibraryConnectionWorker.RunWorkerAsync(displayRootItem);
                                }
                            }

                            // Grid view formats and category search conditions are dropped only on
                            // deletion or LibraryChanged; other updates keep them.
                            if (i_isDeleteColumn)
                            {
                                // ライブラリのリスト取得
                                IList<CDtLibraryData> libraryList = CDtLibraryManager.GetInstance().GetLibraryList();

                                // 格納庫表示用環境設定データの解放
                                base.CabinetPlugInDataManager.CabinetGridViewManager.RemoveListViewFormatDictionary(displayRootItem.CabinetUniqueData, libraryList);

                                // カテゴリ検索の検索条件情報を破棄
                                CDtCategorySearchConditionContainer.GetInstance()
                                    .DeleteLibrarySearchCondition(displayRootItem.LibraryData.LibraryRootPath);
                            }

                            // BrowserTypeが格納庫の場合のみ処理を行う。
                            if (DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type))
                            {
                                // The monitor window is updated only in the main browser, and only
                                // when the controller supplies a delegate; if it is null, monitor
                                // targets and extract settings are left untouched.
                                Delegate deleMonitorWindowDelegate = LogicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;
                                if (deleMonitorWindowDelegate != null)
                                {
                                    // 格納庫削除時、削除する格納庫が監視対象になっている項目を一度削除する
                                    // （削除ボタンが表示されており、一瞬押せてしまうので、これを防ぐ）
                                    LogicViewModel.Agent.Invoke(deleMonitorWindowDelegate, displayRootItem.LibraryData.LibraryRootPath, false,
                                    DtNewArrivalUpdateDataTypes.UpdateAll);
                                    // Only deletion removes monitor targets and extract settings,
                                    // because after an update the library still exists.
                                    if (i_isDelete) // ver 5.7 削除時の場合処理を行う
                                    {
                                        // Targets are enumerated by the library's root path and
                                        // this list is used by both loops below.
                                        ArrayList monitorTargets = CDtMoniTargetHandlerManager.Instance.EnumMonitorTargets(displayRootItem.LibraryData.LibraryRootPath);
                                        foreach (CDtMonitorTarget monitorTarget in monitorTargets)
                                        {
                                            // Only targets with IsMonitorSetting set are removed,
                                            // each with an empty update-target list.
                                            if (monitorTarget.IsMonitorSetting)
                                            {
                                                CDtMoniTargetHandlerManager.Instance.RemoveMonitorTarget(monitorTarget, new List
                                                <CDtUpdateTargetData
                                                >());
                                            }
                                        }
                                        // 監視対象をモニターウィンドウから削除する。
                                        foreach (CDtMonitorTarget monitorTarget in monitorTargets)
                                        {
                                            // BeginInvoke queues a monitor window update for every
                                            // enumerated target, including those not removed
                                            // above, and does not wait for it.
                                            LogicViewModel.Agent.BeginInvoke(deleMonitorWindowDelegate, monitorTarget.FolderPath, false, DtNewArrivalUpdateDataTypes.UnsetFolderMonitoring);
                                        }

                                        // 対象ライブラリーAA情報があれば、削除する。
                                        IList<CDtExtractSettingsData> targetDatas =
                                                      CDtExtractManager.Instance.GetSameRootPathExtractData(displayRootItem.LibraryData.LibraryRootPath);
                                        // Every extract setting that shares the library's root
                                        // path is removed, each with true as the second argument.
                                        foreach (CDtExtractSettingsData targetData in targetDatas)
                                        {
                                            CDtExtractManager.Instance.RemoveExtractData(targetData, true);  // ver5.9.1 #12299対応で削除
                                        }
                                    }
                                }
                            }

                            // [Ver 6.0 #8205]消した格納庫の直下格納庫を再表示しようとしたが取得できなかった]
                            if (m_deleteLibraryDataList.Contains(displayRootItem.LibraryData))
                            {
                                // If this library data is already in the list, the method stops
                                // before adding it again or invoking RemoveRootItem a second time,
                                // so a repeated event for the same library removes its node only
                                // once.
                                break;
                            }

                            // Recording the library here is what later lets SetNavigationPaneItem
                            // know the node was removed during this dialog session.
                            m_deleteLibraryDataList.Add(displayRootItem.LibraryData);

                            // [Ver 6.0 #8205]消した格納庫の直下格納庫を再表示しようとしたが取得できなかった]
                            RemoveRootItemDelegate del = CDtGetInitialDataMethodRemoveRootItemArgument.RemoveRootItem;
                            // The root node is removed from the cabinet tab through the agent's
                            // Invoke, using the plug-in point manager the command set on this
                            // worker.
                            base.LogicViewModel.Agent.Invoke(del, NavigationPanePlugInPointManager, displayRootItem.LibraryData, DtTabId.CabinetTab);

                            // Stops after the first match, since at most one root node per library
                            // is changed.
                            break;
                        }
                    }
                }
                // 格納庫削除情報を出力（共通ログ）
                CDtDefines.Logger.LogComment(15u, "DeleteLibrary:{0} at {1}", i_libraryData.LibraryRootPath, this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
            catch (CDtMonitorXmlLoadException err)
            {
                // A monitor XML load failure is reported with a message built from the exception's
                // own return code.
                CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(err, "MG_NTF_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(err._ReturnCode));
                CDtBrowserMessageBoxHelper.ShowMessageBox(base.OwnerWindowInfo.OwnerWindow, messageData);
            }
            catch (CDtBrowserXmlSaveException err)
            {
                // A browser XML save failure is reported with the fixed code lookup "001".
                CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(err, "MG_BSR_0014", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                CDtBrowserMessageBoxHelper.ShowMessageBox(base.OwnerWindowInfo.OwnerWindow, messageData);
            }
            catch (Exception err)
            {
                // Any other exception is reported with "002", the same message and code the
                // command uses for an error from the worker.
                CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(err, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("002"));
                CDtBrowserMessageBoxHelper.ShowMessageBox(base.OwnerWindowInfo.OwnerWindow, messageData);
            }
            finally
            {
                // The end is logged whether the loop found a match, broke early, or showed an
                // error.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>FileSystemWatcherの解放</summary>
        /// <param name="i_displayRootItem"></param>
        private static void clearFileSystemWatcher(IDtRootItemInfo i_displayRootItem)
        {
            try
            {
                // Only CDtCabinet items have watchers released; any other IDtRootItemInfo is
                // skipped.
                CDtCabinet cabinet = i_displayRootItem as CDtCabinet;
                if (cabinet != null)
                {
                    CDtCabinetCapability capability = null;
                    if (cabinet.CabinetCapability != null)
                    {
                        // capability stays null when the cabinet has no capability, which the
                        // later check treats the same as a capability that cannot use
                        // FileSystemWatcher.
                        capability = (CDtCabinetCapability)cabinet.CabinetCapability;
                    }
                    // キャパビリティが取れていない（オフライン時）
                    if (capability != null && capability.CanFileSystemWatcher)
                    {
                        // FileSystemWatcherの解放
                        cabinet.ClearFileSystemWatcher();
                    }
                }
            }
            catch (CIwException err)
            {
                // A CIwException during release is logged and not rethrown, so changeLibrary still
                // goes on to disconnect and remove the node.
                CDtDefines.Logger.LogErrorException(err);
            }
        }

        private void disconnectLibraryDoWorkEventHandler(
            object sender,
            DoWorkEventArgs e)
        {
            // e.Argument is the displayRootItem that changeLibrary passed to RunWorkerAsync; any
            // other type is ignored.
            IDtRootItemInfo itemInfo = e.Argument as IDtRootItemInfo;
            if (itemInfo != null)
            {
                // Disconnect runs first, and then cabinets also get ClearInstance.
                itemInfo.Disconnect();

                // ver5.6.1 #11238対応
                CDtCabinet cabinet = itemInfo as CDtCabinet;
                if (cabinet != null)
                {
                    cabinet.ClearInstance();
                }
            }
        }
        private void cancelExecutingSearch(
            CDtLogicViewModel i_logicViewModel,
            CDtLibraryData i_libraryData)
        {
            // The executed search place is read from the search browser's agent, not from the
            // agent that received the library event.
            CDtTreeItemViewModel executedSearchPlaceTreeItem = CDtSearchManagerCommon.GetExecutedSearchPlaceTreeItem(base.LogicViewModel.GetTargetAgent(DtBrowserType.Search));
            if (executedSearchPlaceTreeItem == null)
            {
                return;
            }

            // Nothing is cancelled unless the listener reports that a search is running for the
            // given logic view model.
            if (!CDtLogicViewModel.Listener.GetIsSearching(i_logicViewModel))
            {
                return;
            }

            string executedSearchPlaceUri = executedSearchPlaceTreeItem.RootNode.ViewItem.Address;
            // The comparison ignores case, so a library root path of C:\Lib matches a search place
            // address of c:\lib and that search is cancelled.
            if (i_libraryData.LibraryRootPath.Equals(executedSearchPlaceUri, System.StringComparison.OrdinalIgnoreCase))
            {
                Collection<Type> typeList = new Collection<Type>();
                typeList.Add(typeof(IDtSearchActionCommand));

                // Only commands of type IDtSearchActionCommand started from the main window are
                // cancelled; other running commands are left alone.
                base.LogicViewModel.ActionCommandInvoker.CancelExecutingActionCommand
                    (typeList, null, DtActionCommandRunFromType.FromMainWindow);
            }
        }
        #endregion
        #endregion
    }

    /// <summary>格納庫管理コマンド</summary>
    public class CDtCabinetManagementCommand : CDtCabinetActionCommandBase
    {
        /// <summary>メニューパネルのプラグ・インポイントマネージャ</summary>
        private CDtNavigationPanePlugInPointManager m_navigationPanePlugInPointManager;

        /// <summary>CabinetManagementCommand</summary>
        /// <param name="i_logicViewModel">LogicViewModel</param>
        /// <param name="i_commandParameter">CommandParameter</param>
        /// <param name="i_parentNavigationTreeItem">親となるメニューパネルのツリーアイテム</param>
        /// <execHistory>
        ///     <execSummary><para>処理概要 :  [Start] [Finish]</para></execSummary>
        /// </execHistory>
        public CDtCabinetManagementCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, getBusinessWorker())
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The plug-in point manager is set on the worker here, before Execute can start
                // it, because changeLibrary and the navigation pane update both use it.
                this.m_navigationPanePlugInPointManager = base.LogicViewModel.PlugInManager.GetNavigationPanePlugInPointManager();
                (this.Worker as CDtCabinetManagementBusinessWorker).NavigationPanePlugInPointManager = this.m_navigationPanePlugInPointManager;

                // The completion handler runs after DoWork has stored its result in e.Result.
                this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(cabinetManagementWorkerCompletedEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>Execute</summary>
        /// <execHistory>
        ///     <execSummary><para>処理概要 :  [Start] [Finish]</para></execSummary>
        /// </execHistory>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Execute only starts the worker; the dialog and all tree changes follow from its
                // DoWork handler.
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region カーソル用プロパティ
        // コマンド処理中のマウスカーソル
        public override Cursor ExecutingMouseCursor
        {
            get
            {
                // The wait cursor is shown while the command runs.
                return Cursors.Wait;
            }
        }
        #endregion

        #region EventHandler
        #region cabinetManagementWorkerCompletedEventHandler
        /// <summary>cabinetManagementWorkerCompletedEventHandler</summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        /// <execHistory>
        ///     <execSummary><para>処理概要 : [Start] [Finish]</para></execSummary>
        /// </execHistory>
        private void cabinetManagementWorkerCompletedEventHandler(
            object sender,
            RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // An error from DoWork is shown with the same message ID and code as the generic
                // catch in changeLibrary, and the handler then stops.
                if (e.Error != null)
                {
                    CDtMessageData errorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e.Error, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("002"));
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, errorMessageData);
                    return;
                }

                // A null or non-CDtResultData result ends the handler with no message.
                CDtResultData resultData = e.Result as CDtResultData;
                if (resultData == null)
                {
                    return;
                }
                // Cancel is silent; Failure shows the result's own ErrorMessageData; Success needs
                // no message here because the navigation pane was already updated in DoWork.
                if (DtResultType.Cancel.Equals(resultData.Result))
                {
                    return;
                }
                else if (DtResultType.Failure.Equals(resultData.Result))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        #endregion

        #region static methods
        /// <summary>getBusinessWorker</summary>
        /// <execHistory>
        ///     <execSummary><para>処理概要 : [Start] [Finish]</para></execSummary>
        /// </execHistory>
        private static CDtCabinetManagementBusinessWorker getBusinessWorker()
        {
            // This is static because it is called in the base constructor argument list, before
            // the instance exists; each call makes a new worker, so no state is shared between
            // commands.
            return new CDtCabinetManagementBusinessWorker();
        }
        #endregion
    }
}
