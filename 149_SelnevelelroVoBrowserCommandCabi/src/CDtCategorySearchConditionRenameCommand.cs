/*
 * Renames a saved category search condition and then brings the navigation tree, address bar,
 * property pane and folder monitoring in line with the new name. Execute attaches the progress and
 * completion handlers before running the base command, and the constructor has already hooked the
 * base rename routine to the worker. NameCheck, MainUpdate, UpdateItem and CompUpdate are the
 * overridden steps that the base command drives; results travel as a CDtResultData.
 * WorkerRunWorkerCompletedEventHandler feeds that result to CategorySearchConditionRenameComplete,
 * which ends or reopens editing and refreshes the views. UpdateRenamedCategorySearchItem runs the
 * update and completion steps directly, without the worker.
 */
using System;
using System.IO;
using System.Threading;
using System.ComponentModel;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// Area名の更新コマンドです
    /// </summary>
    ///
    [CLSCompliant(false)]
    public class CDtCategorySearchConditionRenameCommand : CDtRenameCommandBase
    {
        #region フィルド

        /// <summary>
        /// Monitor-target location from before the rename. UpdateItem sets it, or the second
        /// constructor does, and file item locations and folder following rewrite paths from it.
        /// </summary>
        string m_oldLocation;
        /// <summary>
        /// Starts as the wrapper passed in as ViewItemInfo. updateItemCore replaces it with a
        /// freshly built wrapper, so later steps read the post-rename MonitorTargetLocation from
        /// it.
        /// </summary>
        CDtCategorySearchItemWrapper m_categorySearchItemWrapper;

        /// <summary>
        /// Pane the rename was started from. A Search value makes the completion step update the
        /// search pane and address bar from the matching tree node.
        /// </summary>
        DtPaneType m_executedPane;
        /// <summary>
        /// Item taken from the original wrapper; MainUpdate uses its ID to locate the condition to
        /// rename.
        /// </summary>
        CDtCategorySearchItem m_categorySearchItem;
        #endregion

        #region プロパティ
        /// <summary>
        /// ナビゲーションからのフォルダ名変更かどうか
        /// </summary>
        public bool IsRenameFromNavigation { get; set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_commandParameter"></param>
        /// <param name="i_navigationTreeItem"></param>
        /// <param name="i_viewItemInfo"></param>
        /// <param name="i_executedPane"></param>
        public CDtCategorySearchConditionRenameCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationTreeItem, IDtViewItemInfo i_viewItemInfo, DtPaneType i_executedPane)
            : base(i_logicViewModel, i_commandParameter, i_navigationTreeItem, i_viewItemInfo)
        {
            // ViewItemInfo must be a CDtCategorySearchItemWrapper; otherwise the cast yields null
            // and reading Item throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                m_categorySearchItemWrapper = ViewItemInfo as CDtCategorySearchItemWrapper;
                m_categorySearchItem        = m_categorySearchItemWrapper.Item;
                m_executedPane              = i_executedPane;

                // Hooks the base rename routine to the worker here, so it is attached once per
                // command, while Execute adds the progress and completion handlers.
                Worker.DoWork += DoRenameWorkEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_commandParameter"></param>
        /// <param name="i_navigationTreeItem"></param>
        /// <param name="i_viewItemInfo"></param>
        /// <param name="i_executedPane"></param>
        /// <param name="i_oldLocation"></param>
        public CDtCategorySearchConditionRenameCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationTreeItem, IDtViewItemInfo i_viewItemInfo, DtPaneType i_executedPane,
            string i_oldLocation)
            : this(i_logicViewModel, i_commandParameter, i_navigationTreeItem, i_viewItemInfo, i_executedPane)
        {
            // Runs after the chained constructor, so the wrappers and the pane are already set
            // when the caller's old location is stored.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                // Only UpdateRenamedCategorySearchItem keeps this value, because UpdateItem
                // overwrites the field before updateItemCore runs.
                m_oldLocation = i_oldLocation;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 終了時処理
        /// </summary>
        /// <param name="i_result"></param>
        public bool CategorySearchConditionRenameComplete(object i_result)
        {
            // Expects an object array with the CDtResultData at index 0. Returns false only for a
            // Cancel result with Retry detail, so the name stays in edit mode for another try;
            // every other path returns true after leaving edit mode.
            try
            {

                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                CDtResultData resultData = (i_result as object[])[0] as CDtResultData;

                bool endLock = true;

                // A Cancel result exits early, so none of the sort, monitor, address bar or
                // property pane refresh below runs for it.
                if (DtResultType.Cancel.Equals(resultData.Result))
                {
                    // Retry comes from NameCheck-style invalid names, such as a
                    // CDtInvalidItemNameException caught in updateItemCore. The error is shown,
                    // and RenameArgs.Retry reopens editing instead of closing it.
                    if (DtRenameResultType.Retry.Equals(resultData.DetailData))
                    {
                        if (!string.IsNullOrEmpty(resultData.ErrorMessage))
                        {
                            CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                        }
                        RenameArgs.Retry();

                        // Raises a change for IsMonitoringFolder so bindings re-read the
                        // monitoring icon state after the failed attempt.
                        m_categorySearchItemWrapper.NotifyPropertyChanged("IsMonitoringFolder");
                        endLock = false;
                        return endLock;
                    }
                    else
                    {
                        // A plain cancel with a message is an error to report. A cancel without
                        // one (unchanged or empty name) instead re-records the navigation history
                        // for the renamed node.
                        if (!string.IsNullOrEmpty(resultData.ErrorMessage))
                        {
                            CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                        }
                        else
                        {
                            CDtTreeItemViewModel child = NavigationTreeItem.GetChild(m_categorySearchItemWrapper.Address);
                            if (IsRenameFromNavigation && child != null && child.ViewItem != null)
                            {
                                LogicViewModel.Agent.AddressHelper.SetHistories(child.ViewItem.Address, child.ViewItem.ViewItemInfoType);
                            }
                        }

                        RenameArgs.TargetRenameItem.IsEditMode = false;
                        return endLock;
                    }
                }

                // The success path and any other non-cancel result leave edit mode first, then
                // refresh the view state.
                RenameArgs.TargetRenameItem.IsEditMode = false;

                // The custom sort is switched off so that the renamed item is not held at its old
                // position.
                if (ExecuteAgent.Browser.Status.FileListData.Sort.EnabledCustomSort)
                {
                    ExecuteAgent.Browser.Status.FileListData.Sort.EnabledCustomSort = false;
                }

                // View monitoring is reset only in the main browser and only for a rename made in
                // the navigation tree. The node is found by the wrapper's Address and
                // reinitialised with the cabinet's polling and file-watcher capabilities.
                if (ExecuteAgent.Browser.Type.Equals(DtBrowserType.MainBrowser))
                {
                    CDtTreeItemViewModel treeItemViewModel = NavigationTreeItem.GetChild(m_categorySearchItemWrapper.Address);
                    if (IsRenameFromNavigation && treeItemViewModel != null && treeItemViewModel.ViewItem != null)
                    {
                        LogicViewModel.ViewMonitorManager.Clear(treeItemViewModel);

                        // If the cabinet or its capability is missing, the monitor manager keeps
                        // its previous CanPolling and CanFileSystemWatcher values.
                        if (Cabinet != null && Cabinet.CabinetCapability != null)
                        {
                            LogicViewModel.ViewMonitorManager.CanPolling            = Cabinet.CabinetCapability.CanPolling;
                            LogicViewModel.ViewMonitorManager.CanFileSystemWatcher  = Cabinet.CabinetCapability.CanFileSystemWatcher;
                        }

                        LogicViewModel.ViewMonitorManager.Initialize(treeItemViewModel, DtFolderType.Empty); 
                    }
                }

                // Finds the tree child matching the renamed item; at most one match is handled,
                // because each branch ends in break.
                foreach (CDtTreeItemViewModel treeItem in NavigationTreeItem.ChildNodes)
                {
                    if (treeItem.ViewItem.EqualsItem(ViewItemInfo))
                    {
                        // From the search pane, the address bar and search field follow the
                        // renamed child node. For an item shown as a search result nothing is
                        // updated. Otherwise the address bar is set to the parent navigation node.
                        if (DtPaneType.Search.Equals(m_executedPane))
                        {
                            IDtViewItemInfo updateItemInfo = treeItem.ViewItem;
                            if (isUpdateAddressBar(updateItemInfo))
                            {
                                ExecuteAgent.AddressHelper.SetCurrentAddress(updateItemInfo);
                            }

                            CDtLogicViewModelUtility.SetSearchPaneCurrentField(LogicViewModel, treeItem.ViewItem.Address);
                        }
                        else if (m_categorySearchItemWrapper.IsSearchResult)
                        {
                            break;
                        }
                        else
                        {
                            IDtViewItemInfo updateItemInfo = NavigationTreeItem.ViewItem;
                            if (isUpdateAddressBar(updateItemInfo))
                            {
                                LogicViewModel.Agent.AddressHelper.SetCurrentAddress(updateItemInfo);
                            }
                        }

                        break;
                    }
                }

                // Refreshed on every non-cancel result. For a cancel with Retry, the completion
                // handler does this refresh instead.
                LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl();

                CDtMessageDataCommon.ShowFileListViewOverflowMessage(resultData, OwnerWindowInfo, NavigationTreeItem);

                // For a navigation rename, the file list takes the column layout for the current
                // node and goes back to its configured list type, and then the preview is
                // reloaded.
                if (IsRenameFromNavigation)
                {
                    // ファイルリストカラム情報を更新
                    CDtColumnConfig columnConfig = LogicViewModel.CabinetPlugInDataManager.CabinetGridViewManager.GetGridView(NavigationTreeItem, LogicViewModel);
                    if (columnConfig != null)
                    {
                        ExecuteAgent.Browser.Status.FileListData.ColumnConfig = columnConfig;
                    }

                    ExecuteAgent.Browser.Status.FileListData.DisplayFileListType = ExecuteAgent.Browser.Status.FileListData.FileListType;

                    PreviewDownload();
                }

                // On success, folder following happens here only for synchronous rename arguments.
                // The completion handler covers the non-synchronous case, so a worker run follows
                // the folder exactly once.
                if (DtResultType.Success.Equals(resultData.Result))
                {
                    if (CommandParameter != null)
                    {
                        if (CommandParameter is CDtCommandParameter<CDtRenameArgs> && (CommandParameter as CDtCommandParameter<CDtRenameArgs>).Args != null)
                        {
                            if ((CommandParameter as CDtCommandParameter<CDtRenameArgs>).Args.IsSync)
                            {
                                followFolderPath();
                            }
                        }
                    }
                }

                return endLock;

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }

        }

        /// <summary>
        /// 実行処理
        /// </summary>
        public override void Execute()
        {
            // Handlers are attached before base.Execute so they are in place when that method runs
            // the command.
            try
            {

                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                Worker.ProgressChanged += WorkerProgressChangedEventHandler;
                Worker.RunWorkerCompleted += WorkerRunWorkerCompletedEventHandler;

                base.Execute();

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }


        /// <summary>
        /// 完了イベントハンドラです
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void WorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {

                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                // A null argument goes to ValidateArgument; the code below then reads e.Result as
                // the step results array.
                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }

                object[] returnValue = e.Result as object[];
                // Index 0 of the worker result array holds the CDtResultData that the rename steps
                // built.
                CDtResultData resultData = returnValue[0] as CDtResultData;

                // Cabinetのリネーム前処理・結果判定
                CategorySearchConditionRenameComplete(returnValue);

                // リネーム結果ダイアログ表示
                CDtCabinetActionCommandUtility.ShowMessageInformationData(OwnerWindowInfo.OwnerWindow, resultData);

                // リネーム成功時
                if (DtResultType.Success.Equals(resultData.Result))
                {
                    // 警告を行うエラーがあった時はエラーダイアログ表示
                    if (resultData.ErrorType != DtResultErrorType.None)
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                    }

                    if (CommandParameter != null)
                    {
                        if (CommandParameter is CDtCommandParameter<CDtRenameArgs> && (CommandParameter as CDtCommandParameter<CDtRenameArgs>).Args != null)
                        {
                            // Mirror of the check in CategorySearchConditionRenameComplete: the
                            // non-synchronous case follows the folder here, after the dialogs.
                            if (!(CommandParameter as CDtCommandParameter<CDtRenameArgs>).Args.IsSync)
                            {
                                followFolderPath();
                            }
                        }
                    }
                }

                // 名前が不正で再入力となる時はプロパティペインを更新する
                if (DtResultType.Cancel.Equals(resultData.Result))
                {
                    if (DtRenameResultType.Retry.Equals(resultData.DetailData))
                    {
                        LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }
        /// <summary>
        /// 名前変更可能かのチェック
        /// </summary>
        protected override CDtResultData NameCheck()
        {
            // Every cancel returned here uses Cancel detail, not Retry, so the completion step
            // leaves edit mode instead of reopening it.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                if (LogicViewModel != null)
                {
                    // Cabinetの変更は、PropertyAcquireプロセスは必ず中断させる
                    LogicViewModel.PropertyAcquireManager.StopPropertyAcquireProcess();
                }

                if (IsCancel)
                {
                    ResultData.Result       = DtResultType.Cancel;
                    ResultData.DetailData   = DtRenameResultType.Cancel;

                    return ResultData;
                }

                if (string.IsNullOrEmpty(NewName))
                {
                    ResultData.Result = DtResultType.Cancel;
                    ResultData.DetailData = DtRenameResultType.Cancel;

                    return ResultData;
                }

                // Compares the raw names first; for example, "Report" renamed to "Report" cancels
                // here with no dialog.
                if (string.IsNullOrEmpty(NewName) || NewName.Equals(OldName))
                {
                    ResultData.Result = DtResultType.Cancel;
                    ResultData.DetailData = DtRenameResultType.Cancel;

                    return ResultData;
                }

                // NewName keeps the trimmed value, so MainUpdate stores the name without outer
                // spaces. After trimming, "Report " against "Report" also cancels as unchanged,
                // and an all-space name cancels as empty.
                NewName = NewName.Trim();
                string trimmedOldName = OldName.Trim();

                if (string.IsNullOrEmpty(NewName) || string.IsNullOrEmpty(trimmedOldName) || NewName.Equals(trimmedOldName))
                {
                    ResultData.Result = DtResultType.Cancel;
                    ResultData.DetailData = DtRenameResultType.Cancel;

                    return ResultData;
                }

                // FAX Libraryに同じ分類名が設定されているかチェック.(同一検索条件内での判定)
                CDtCategorySearchItemWrapper categorySearchItemWrapper = ViewItemInfo as CDtCategorySearchItemWrapper;
                // The duplicate check within the search conditions runs only when the wrapper and
                // a cabinet address exist. It passes the item's own ID along with the new name.
                if ((categorySearchItemWrapper != null) && (Cabinet != null) && !string.IsNullOrEmpty(Cabinet.Address))
                {
                    CDtCategorySearchConditionData categorySearchCondition = CDtCategorySearchConditionContainer.GetInstance().GetCategorySearchConditionData(Cabinet.Address);
                    ResultData = categorySearchCondition.CheckSameNameItem(NewName, categorySearchItemWrapper.ItemID);
                    if (DtResultType.Cancel.Equals(ResultData.Result))
                    {
                        return ResultData;
                    }
                }

                // FAX Libraryに同じ分類名が設定されているかチェック。(Cabient以下)
                ResultData = CDtCategorySearchConditionData.CheckRestrictNameItem((Cabinet as CDtCategory), NewName);
                if (DtResultType.Cancel.Equals(ResultData.Result))
                {
                    return ResultData;
                }
            }

            finally
            {
                // Logs ResultData.Result, which may be the object returned by one of the two name
                // checks.
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", ResultData.Result);
            }

            return ResultData;
        }

        /// <summary>
        /// メイン更新
        /// </summary>
        protected override CDtResultData MainUpdate()
        {
            // A fresh result object is returned whether or not the container accepted the rename.
            CDtResultData resultData = new CDtResultData();
            try
            {

                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                // Renames the condition in the container, addressed by category address and item
                // ID. A false return is only logged and does not cancel the remaining steps.
                if (!CDtCategorySearchConditionContainer.GetInstance().UpdateSearchConditionRename(m_categorySearchItemWrapper.CategoryAddress, m_categorySearchItem.ID, NewName))
                {
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Update failed:{0} -> {1} at {2}", OldName, NewName, GetType().Name + "." + CIwLogger.GetMethodName());
                }

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", resultData.Result);
            }
        }

        /// <summary>
        /// ファイル情報を更新します
        /// </summary>
        protected override CDtResultData UpdateItem()
        {
            // Takes the monitor location before updateItemCore swaps in a new wrapper, so
            // m_oldLocation holds the pre-rename path that the file items and folder following
            // rewrite from.
            m_oldLocation = m_categorySearchItemWrapper.MonitorTargetLocation;

            return updateItemCore();
        }

        /// <summary>
        /// 検索条件アイテムの情報を更新します
        /// </summary>
        /// <returns></returns>
        CDtResultData updateItemCore()
        {
            // The success result is this local object; the early returns below hand back the
            // inherited ResultData instead.
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                // The navigation node is looked up by IdLocation here, while the completion step
                // uses Address.
                CDtTreeItemViewModel navigationItem = NavigationTreeItem.GetChild(m_categorySearchItemWrapper.IdLocation);   

                // Monitoring on the renamed node is cleared only for a navigation rename and only
                // when a view monitor manager exists.
                if (IsRenameFromNavigation && navigationItem != null && navigationItem.ViewItem != null && LogicViewModel.IsExistenceOfViewMonitorManager)
                {
                    LogicViewModel.ViewMonitorManager.Clear(navigationItem);
                }

                // With event monitoring enabled in the main browser, a rename of a monitored
                // location asynchronously tells the main browser controller to update document
                // monitoring. The call passes false, the old location and the cabinet address.
                if (DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type) && Cabinet != null && CDtUserSettings.SystemSettingXmlDocument.IsEventMonitor)
                {
                    if (navigationItem != null && navigationItem.ViewItem != null)
                    {
                        string targetLocation = m_oldLocation;
                        if (CDtMoniTargetHandlerManager.Instance.IsMonitorTarget(RootNode.Address, targetLocation))
                        {
                            Delegate handler = LogicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorEventDelegate;
                            if (handler != null)
                            {
                                LogicViewModel.Agent.BeginInvoke(handler, new object[] { false, targetLocation, Cabinet.Address });
                            }
                        }
                    }
                }

                if (NavigationTreeItem == null)
                {
                    return ResultData;
                }

                // The rename is only applied when the tree root is a category; otherwise
                // ResultData is returned unchanged.
                CDtCategory currentCategory = NavigationTreeItem.RootNode.ViewItem as CDtCategory;
                if (currentCategory == null)
                {
                    return ResultData;
                }

                CDtCategorySearchItemWrapper updateSourceFolderItemWrapper = null;
                CDtCategorySearchConditionData categorySearchCondition = CDtCategorySearchConditionContainer.GetInstance().GetCategorySearchConditionData(currentCategory.Address);
                // Finds the renamed condition by ItemID in the category's condition list and
                // builds a new wrapper from the category's properties plus that condition.
                foreach (CDtSearchConditionDataInfo item in categorySearchCondition.ConditionList)
                {
                    if (m_categorySearchItemWrapper.ItemID.Equals(item.Id))
                    {
                        updateSourceFolderItemWrapper = CDtCategorySearchConditionContainer.CreateLocalSearchItemWrapper(
                            currentCategory,
                            currentCategory.Address,
                            currentCategory.BasicProperties,
                            currentCategory.ExtensionProperties,
                            currentCategory.LogOnUserName,
                            m_categorySearchItemWrapper.ThumbnailsRequest,
                            item);
                        break;
                    }
                }

                // No matching condition is turned into an ArgumentException, which the catch below
                // reports as a cancel with message MG_FLV_0019.
                if (updateSourceFolderItemWrapper == null)
                {
                    throw new ArgumentException("updateSourceFolderItemWrapper is null.");
                }

                // The original wrapper is updated from the new one, and then ViewItemInfo gets a
                // monitor target type recomputed from the new location.
                m_categorySearchItemWrapper.UpdateData(updateSourceFolderItemWrapper);

                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "CDtMonitorTargetHandler:GetMonitorTargetType {0} at {1}", updateSourceFolderItemWrapper.Address, GetType().Name + "." + CIwLogger.GetMethodName());
                (ViewItemInfo as CDtCategorySearchItemWrapper).MonitorTargetType = CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(RootNode.Address, updateSourceFolderItemWrapper.MonitorTargetLocation);

                // updateFlag stays false here, so any message returned by the monitoring icon
                // update is added to the result.
                CDtMessageInformation messageData = null;
                bool updateFlag = false;
                messageData = CDtMonitorTargetUpdate.UpdateMonitoringFolderIcon(Cabinet.Address, updateSourceFolderItemWrapper as IDtMonitorTargetViewItem);
                if ((messageData != null) && (updateFlag == false))
                {
                    resultData.AddMessageInformationList(messageData);
                }

                // From here on, the field refers to the new wrapper, and updateItemLocations and
                // followFolderPath read its MonitorTargetLocation.
                m_categorySearchItemWrapper = updateSourceFolderItemWrapper;

                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "CDtMonitorTargetHandler:GetMonitorTargetType {0} at {1}", updateSourceFolderItemWrapper.Address, GetType().Name + "." + CIwLogger.GetMethodName());
                m_categorySearchItemWrapper.MonitorTargetType = CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(RootNode.Address, updateSourceFolderItemWrapper.MonitorTargetLocation);

                // The file items under the renamed node change from m_oldLocation to the new
                // location.
                updateItemLocations();

                return resultData;
            }
            catch (FileNotFoundException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result           = DtResultType.Cancel;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_BRW_0001", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                
                return resultData;
            }
            catch (IOException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result           = DtResultType.Cancel;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_BRW_0001", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));

                return resultData;
            }
            catch (ArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Cancel;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
                
                return resultData;
            }
            catch (CDtMonitorTargetSettingException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result           = DtResultType.Cancel;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_BRW_0001", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
                
                return resultData;
            }
            catch (CDtMonitorXmlLoadException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result           = DtResultType.Cancel;
                resultData.ErrorType        = DtResultErrorType.Warning;
                // The return code becomes at least three decimal digits, for example 7 to "007",
                // and that string is the error code lookup key.
                string hexErrorCode         = string.Format(Thread.CurrentThread.CurrentCulture, "{0:D3}", exception._ReturnCode);
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_NTF_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(hexErrorCode));

                return resultData;
            }
            catch (CDtInvalidItemNameException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result           = DtResultType.Cancel;
                resultData.DetailData       = DtRenameResultType.Retry;
                resultData.ErrorType        = DtResultErrorType.Warning;
                resultData.ErrorMessageData = exception.DisplayMessageData;

                return resultData;
            }
            catch (CDtTextMaxLengthOverException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Cancel;
                resultData.ErrorType = DtResultErrorType.Warning;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0049",
                    exception.FolderNameMaxLength, exception.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exception.HexadecimalErrorCode));
                return resultData;
            }
            catch (CDtAddressMaxLengthOverException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Cancel;
                resultData.ErrorType = DtResultErrorType.Warning;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0046",
                    exception.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exception.HexadecimalErrorCode));
                return resultData;
            }

            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", resultData.Result);
            }
        }

        /// <summary>
        /// 完了状態へ変更を行います
        /// </summary>
        protected override CDtResultData CompUpdate()
        {
            // Only the first message from the emphasis-state update is copied into ResultData. An
            // error type and message are taken over only when that result carries DetailData.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                CDtResultData monitorTargetResultData = CDtMonitorTargetUpdate.UpdateAndClearEmphasisState(LogicViewModel);
                if (monitorTargetResultData != null &&
                    monitorTargetResultData.MessageInformationList != null &&
                    monitorTargetResultData.MessageInformationList.Count > 0)
                {
                    ResultData.AddMessageInformationList(monitorTargetResultData.MessageInformationList[0]);
                }

                if (monitorTargetResultData.DetailData != null)
                {
                    ResultData.ErrorType        = monitorTargetResultData.ErrorType;
                    ResultData.ErrorMessageData = monitorTargetResultData.ErrorMessageData;
                }

                // Without a navigation node, or with a root that is not a category, the navigation
                // collection is not refreshed and no progress is reported.
                if (NavigationTreeItem == null)
                {
                    return ResultData;
                }

                if (!(NavigationTreeItem.RootNode.ViewItem is CDtCategory))
                {
                    return ResultData;
                }

                CDtTreeItemViewModel parentNode = NavigationTreeItem.ParentNode;
                // The parent node's collection is updated with a synchronous Invoke on the agent,
                // so it is finished before progress is reported.
                LogicViewModel.Agent.Invoke(new UpdateNaviObservableCollectionDelegate(UpdateNaviObservableCollection), parentNode);

                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "LocalSearchConditionRename:{0} -> {1} at {2}", OldName, NewName, GetType().Name + "." + CIwLogger.GetMethodName());
                // Reporting 100 raises the progress handler that Execute attached.
                Worker.ReportProgress(100);
                return ResultData;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", ResultData.Result);
            }
        }

        /// <summary>
        /// 表示するフォルダ配下のリスト表示に含まれるファイル情報を更新します
        /// </summary>
        private void updateItemLocations()
        {
            // Looks for the tree child equal to the current wrapper and updates only the first
            // match.
            foreach (CDtTreeItemViewModel childTreeItem in NavigationTreeItem.ChildNodes)
            {
                if (childTreeItem.ViewItem.EqualsItem(m_categorySearchItemWrapper))
                {
                    updateChildrenFileItemLocation(childTreeItem);

                    break;
                }
            }
        }

        /// <summary>
        /// 子エレメントが持つ情報を更新
        /// </summary>
        /// <param name="i_targetTreeItem"></param>
        private void updateChildrenFileItemLocation(CDtTreeItemViewModel i_targetTreeItem)
        {
            // Only cached entries that are CDtFileItemWrapper change location, from m_oldLocation
            // to the new wrapper's location; other entries are skipped.
            foreach (IDtViewItemInfo item in i_targetTreeItem.CacheItems.FileInfos)
            {
                CDtFileItemWrapper fileItemInfo = item as CDtFileItemWrapper;
                if (fileItemInfo != null)
                {
                    fileItemInfo.UpdateItemLocation(m_oldLocation, m_categorySearchItemWrapper.MonitorTargetLocation, Cabinet);
                }
            }
        }

        /// <summary>
        /// アドレスバーの状態を更新するかどうか
        /// </summary>
        /// <param name="i_viewItemInfo"></param>
        /// <returns>更新する時はtrue、しない時はfalse</returns>
        private bool isUpdateAddressBar(IDtViewItemInfo i_viewItemInfo)
        {
            // Defaults to updating: a null item, or a selected fax library plug-in tab, always
            // gives true.
            bool ret = true;

            if (i_viewItemInfo != null)
            {
                // fax library plug-inのタブ選択時は、ファイル選択でアドレスバーの状態を更新しない
                if (!DtTabId.FaxLibraryPlugInArea.Equals(ExecuteAgent.Browser.Status.SelectedNavigationTab.Id))
                {
                    // On other tabs the item type must match the fax library state. A non-search
                    // item with the fax library active gives false, a search item with it inactive
                    // gives false, and the two matching cases give true.
                    CDtSearchItemWrapper searchItem = i_viewItemInfo as CDtSearchItemWrapper;
                    bool isActiveFaxLibrary = ExecuteAgent.NavigationHelper.IsFaxLibraryActive;
                    if (searchItem == null)
                    {
                        if (isActiveFaxLibrary == true)
                        {
                            ret = false;
                        }
                    }
                    else
                    {
                        if (isActiveFaxLibrary == false)
                        {
                            ret = false;
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// フォルダの追従
        /// </summary>
        private void followFolderPath()
        {
            // Folder following happens only in the main browser, using the old location and the
            // new wrapper's MonitorTargetLocation.
            if (ExecuteAgent != null && ExecuteAgent.Browser != null)
            {
                if (ExecuteAgent.Browser.Type.Equals(DtBrowserType.MainBrowser))
                {
                    FollowMonitorTargetLocation(
                        LogicViewModel,
                        m_oldLocation,
                        m_categorySearchItemWrapper.MonitorTargetLocation,
                        Cabinet.Address,
                        ExecuteAgent.Browser.Type);
                }
            }
        }

        /// <summary>
        /// Follow Monitor Target Location
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_oldPath"></param>
        /// <param name="i_newPath"></param>
        /// <param name="i_cabinetPath"></param>
        /// <param name="i_browserType"></param>
        internal static void FollowMonitorTargetLocation(
            CDtLogicViewModel i_logicViewModel,
            String i_oldPath,
            String i_newPath,
            string i_cabinetPath,
            DtBrowserType i_browserType)
        {
            // Following is done only when the old path passes IsCheckFollowMonitorTarget; that
            // flag, which is then always true, is passed on together with two fixed false options.
            bool flg = CDtCabinetCommandUtility.IsCheckFollowMonitorTarget(i_oldPath);
            if (flg)
            {
                CDtCabinetCommandUtility.FollowFolderPath(
                    i_logicViewModel,
                    i_oldPath,
                    i_newPath,
                    i_cabinetPath,
                    flg,
                    false,
                    false,
                    i_browserType);
            }
        }
        #endregion

        #region Extended method

        /// <summary>
        /// Runs updateItemCore and, on success, CompUpdate on the calling thread instead of the
        /// worker. m_oldLocation is whatever the constructor stored, because UpdateItem's capture
        /// is skipped.
        /// </summary>
        internal void UpdateRenamedCategorySearchItem()
        {
            CDtResultData resultData = new CDtResultData();

            try
            {
                resultData = updateItemCore();
                if (resultData.Result.Equals(DtResultType.Success))
                {
                    resultData = this.CompUpdate();
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes a cancel with message MG_FLV_0019 and code "051". Because
                // this is not Retry, edit mode ends in the completion step.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Cancel;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, 
                    "MG_FLV_0019", 
                    CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
            }

            // The result is wrapped in an array to match the worker result layout. Only the
            // completion step runs, not the message dialogs or non-synchronous folder following of
            // the completion handler.
            CategorySearchConditionRenameComplete(new object[] { resultData });
        }

        #endregion
    }
}
