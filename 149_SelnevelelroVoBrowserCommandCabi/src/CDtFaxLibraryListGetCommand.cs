using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.JobManager.Import;
using Selnevel.elroVo.Library.UI;
using Log = Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// Provides a function of CDtFaxLibraryListGetCommand.
    /// </summary>
    public class CDtFaxLibraryListGetCommand : CDtFolderFileListGetCommand
    {
        /// <summary>Search setting information wrapper of the target for search.</summary>
        private CDtSearchItemWrapper m_searchItemWrapper;

        /// <summary>Column information to sort.</summary>
        private CDtColumnInfo m_sortedColumn;

        /// <summary>List acquisition state of the target node is expanded.</summary>
        private bool m_isGroupListOnly;

        /// <summary>Whether I need retrieval of the file list of child node (update ofe a communal area on the navigation view).</summary>
        private bool m_isNeedNavigationUpdate;

        /// <summary>The case of list acquisition of child node by narrowing result processing
        /// Display to flag the date change that is not reflected in the common part of a tree view because there is not not to be.</summary>
        private bool m_isNotUpdateDateChange;

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether the processing [expand].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [expand] processing ; otherwise, <c>false</c>.
        /// </value>
        public bool IsGettingListByExpand { get; set; }

        /// <summary>
        /// Gets a value indicating whether the only group list.
        /// List acquisition state of the target node is expanded.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the only group list; otherwise, <c>false</c>.
        /// </value>
        public bool IsGroupListOnly
        {
            get
            {
                return this.m_isGroupListOnly;
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// CDtFaxLibraryListGetCommandInitializes a new instance of the <see cref="CDtFaxLibraryListGetCommand" /> class.
        /// </summary>
        /// <param name="i_logicViewModel">The LogicViewModel.</param>
        /// <param name="i_commandParameter">The i_command parameter.</param>
        /// <param name="i_selectedNavigationTreeItem">The i_selected search tree item.</param>
        /// <param name="i_sortedColumn">The sorted column.</param>
        /// <exception cref="System.ArgumentNullException">
        ///   <paramref name="i_logicViewModel" /> or i_commandParameter is null.
        /// </exception>
        public CDtFaxLibraryListGetCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_selectedNavigationTreeItem,
            CDtColumnInfo i_sortedColumn)
            : base(i_logicViewModel, i_commandParameter, i_selectedNavigationTreeItem)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Log.CIwLogger.GetMethodName());

                // Get selected column information.
                this.m_sortedColumn = i_sortedColumn;

                // Verification of a navigation tree item value is performed by BrowserBoxViewModel.GetListBase.
                if (i_selectedNavigationTreeItem != null)
                {
                    // If the view item is not a search wrapper, the field stays null. GetItemList
                    // then returns an empty result, and EqualListGetTarget always returns false.
                    this.m_searchItemWrapper = i_selectedNavigationTreeItem.ViewItem as CDtSearchItemWrapper;
                }

                // Prioritize.
                IsAddressUpdate = true;

                // ProgressChanged event of the BackgroundWorker class.
                this.Worker.ProgressChanged += this.ListGetWorkerProgressChangedEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// CDtFaxLibraryListGetCommandInitializes a new instance of the <see cref="CDtFaxLibraryListGetCommand" /> class.
        /// </summary>
        /// <param name="i_logicViewModel">The LogicViewModel.</param>
        /// <param name="i_commandParameter">The i_command parameter.</param>
        /// <param name="i_selectedNavigationTreeItem">The i_selected search tree item.</param>
        /// <param name="i_sortedColumn">The sorted column.</param>
        /// <param name="i_isGroupListOnly">Whether it is only an child folder get.</param>
        /// <exception cref="System.ArgumentNullException">
        ///   <paramref name="i_logicViewModel" /> or i_commandParameter is null.
        /// </exception>
        public CDtFaxLibraryListGetCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_selectedNavigationTreeItem,
            CDtColumnInfo i_sortedColumn,
            bool i_isGroupListOnly)
            : this(i_logicViewModel, i_commandParameter, i_selectedNavigationTreeItem, i_sortedColumn)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Log.CIwLogger.GetMethodName());

                // The case of list acquisition of child node by expanding processing should perform an update to the communal area on the navigation view.
                this.m_isGroupListOnly = i_isGroupListOnly;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// CDtFaxLibraryListGetCommandInitializes a new instance of the <see cref="CDtFaxLibraryListGetCommand"/> class.
        /// </summary>
        /// <param name="i_logicViewModel">The LogicViewModel.</param>
        /// <param name="i_commandParameter">The i_command parameter.</param>
        /// <param name="i_selectedNavigationTreeItem">The i_selected search tree item.</param>
        /// <param name="i_sortedColumn">The sorted column.</param>
        /// <param name="i_isGroupListOnly">Whether it is only an child folder get.</param>
        /// <param name="i_isNeedNaviUpdate">I need retrieval of the file list of child node (update ofe a communal area on the navigation view).</param>
        /// <exception cref="System.ArgumentNullException">
        ///   <paramref name="i_logicViewModel" /> or i_commandParameter is null.
        /// </exception>
        public CDtFaxLibraryListGetCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_selectedNavigationTreeItem,
            CDtColumnInfo i_sortedColumn,
            bool i_isGroupListOnly,
            bool i_isNeedNaviUpdate)
            : this(i_logicViewModel, i_commandParameter, i_selectedNavigationTreeItem, i_sortedColumn, i_isGroupListOnly)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Log.CIwLogger.GetMethodName());

                // Whether I need retrieval of the file list of child node (update ofe a communal area on the navigation view).
                this.m_isNeedNavigationUpdate = i_isNeedNaviUpdate;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// CDtFaxLibraryListGetCommandInitializes a new instance of the <see cref="CDtFaxLibraryListGetCommand" /> class.
        /// </summary>
        /// <param name="i_logicViewModel">The LogicViewModel.</param>
        /// <param name="i_commandParameter">The i_command parameter.</param>
        /// <param name="i_selectedNavigationTreeItem">The i_selected search tree item.</param>
        /// <param name="i_sortedColumn">The sorted column.</param>
        /// <param name="i_isGroupListOnly">Whether it is only an child folder get.</param>
        /// <param name="i_isNeedNaviUpdate">I need retrieval of the file list of child node</param>
        /// <param name="i_isNotUpdateDateChange">Display to flag the date change that is not reflected in the common part of a tree view.</param>
        /// <exception cref="System.ArgumentNullException">
        ///   <paramref name="i_logicViewModel" /> or i_commandParameter is null.
        /// </exception>
        public CDtFaxLibraryListGetCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_selectedNavigationTreeItem,
            CDtColumnInfo i_sortedColumn,
            bool i_isGroupListOnly,
            bool i_isNeedNaviUpdate,
            bool i_isNotUpdateDateChange)
            : this(i_logicViewModel, i_commandParameter, i_selectedNavigationTreeItem, i_sortedColumn, i_isGroupListOnly, i_isNeedNaviUpdate)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Log.CIwLogger.GetMethodName());

                // Display to flag the date change that is not reflected in the common part of a tree view.
                this.m_isNotUpdateDateChange = i_isNotUpdateDateChange;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Log.CIwLogger.GetMethodName());
            }
        }
        #endregion
        #region Method defined in the inheritance source (Execute)

        /// <summary>
        /// Executes this instance.
        /// </summary>
        public override void Execute()
        {
            try
            {
                // This is paired with LogPerformanceEnd in the completed handler's finally block,
                // so the measurement covers the whole asynchronous load.
                CDtDefines.Logger.LogPerformanceStart("FaxLibraryListGetCommand");

                if (!this.IsGettingListByExpand)
                {
                    // A direct request cancels other running list-get commands first, so only the
                    // latest list load updates the view. An expand runs alongside them and cancels
                    // nothing. The flag is then cleared so this command starts as not cancelled.
                    LogicViewModel.ActionCommandInvoker.CancelExecutingActionCommand(CDtActionCommandInvokerUtility.ListGetActionCommandTypes, this, ActionCommandRunFrom);
                    IsActionCommandCanceled = false;
                }

                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Log.CIwLogger.GetMethodName());
                // The DoWork handler is attached on every Execute call, just before the worker
                // starts. BackgroundWorker.RunWorkerAsync throws InvalidOperationException if the
                // worker is still busy.
                this.Worker.DoWork += this.DoGetItemListWorkEventHandler;
                // RunWorkerAsync returns at once. GetItemList runs on a background thread, and the
                // result arrives later in SubListGetWorkerCompletedEventHandler.
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Equals list get target.
        /// </summary>
        /// <param name="i_viewItemInfo">Comparison target ViewItemInfo.</param>
        /// <returns>
        ///   <c>true</c> if the item is the list get target, <c>false</c> otherwise.
        /// </returns>
        public override bool EqualListGetTarget(IDtViewItemInfo i_viewItemInfo)
        {
            bool isEqual = false;

            // If either side is null, the result is false, so a command without a search target
            // never matches an item.
            if ((i_viewItemInfo != null) &&
                (this.m_searchItemWrapper != null))
            {
                isEqual = i_viewItemInfo.EqualsItem(this.m_searchItemWrapper);
            }

            return isEqual;
        }

        /// <summary>
        /// Clears the queue.
        /// </summary>
        protected override void ClearQueue()
        {
            // The queue is cleared only when a property acquire manager exists. Otherwise there is
            // nothing to clear.
            if (this.LogicViewModel.IsExistenceOfPropertyAcquireManager)
            {
                this.LogicViewModel.PropertyAcquireManager.ClearQueue();
            }
        }

        /// <summary>Checks the free disk space and the error image notification after connecting.</summary>
        protected override void SetConnectSuccessStatus()
        {
            // Remaining capacity check
            if (Cabinet.CabinetCapability.FileDirectReference &&
                CDtBrowserCheckUtility.CheckFreeSpace(
                    Cabinet.GetDirectReferencePath(Cabinet.LibraryItem),
                    CDtUserSettings.SystemSettingXmlDocument.DiskFreeSpaceThreshold))
            {
                // Show the message on the UI thread
                LogicViewModel.Agent.Invoke(new Action(() =>
                {
                    // Display dialog
                    CDtMessageData errorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FHL_0042", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                    // The disk-space check only runs when the cabinet allows direct file
                    // reference. The warning is shown when the check returns true for the
                    // configured threshold.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, errorMessageData);
                }));
            }

            // Error image Check
            string resultMessage = CDtImporterMain.CheckErrorImageLogNotification();

            // A null or empty message means there is nothing to report, and no dialog is shown.
            if (!string.IsNullOrEmpty(resultMessage))
            {
                // Show the message on the UI thread
                LogicViewModel.Agent.Invoke(new Action(() =>
                {
                    // Display dialog
                    CDtMessageData errorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FHL_0051", resultMessage, CDtBrowserErrorCodeManager.Instance.GetProperty("012"));
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, errorMessageData);
                }));
            }
        }
        #endregion
        #region Method defined in the inheritance source (DoWorkEventHandler)

        /// <summary>
        /// Gets the item list.
        /// </summary>
        /// <returns>Result data.</returns>
        protected override CDtResultData GetItemList()
        {
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Log.CIwLogger.GetMethodName());

                string groupObjectPath = null;

                // Confirm of target node null
                if (m_searchItemWrapper == null)
                {
                    // With no target, the freshly created result is returned unchanged and no
                    // search runs.
                    return resultData;
                }

                groupObjectPath = this.m_searchItemWrapper.SearchItem.Location;

                // The filter condition is built from the cabinet's property definitions only for a
                // filter whose condition is not yet set.
                if (this.m_searchItemWrapper.IsFilter && !this.m_searchItemWrapper.IsSetCondition)
                {
                    CDtCabinetItemPropertyDefinition propDefinition = Cabinet.GetItemPropertyDefinitions(this.m_searchItemWrapper.SearchItem);

                    // Set filter condition
                    CDtSearchItemWrapper.SetFilterCondition(this.m_searchItemWrapper, propDefinition);
                }

                // Information acquired from the search.
                CDtSearchGetItemListCommon.GetSearchItemList(LogicViewModel, Cabinet, NavigationTreeItem, this.Worker, ThumbnailsRequest, resultData, groupObjectPath, true);

                // A failed search returns before the cancel check, so a failure is reported even
                // if cancellation was also requested.
                if (resultData.Result == DtResultType.Failure)
                {
                    return resultData;
                }

                // Command cancel check.
                if (this.Worker.CancellationPending)
                {
                    CDtCabinetUtility.SetCommandCanceledResultData(resultData);
                    return resultData;
                }

                // It is in the case only the group list.
                if (this.m_isGroupListOnly)
                {
                    return resultData;
                }

                // The sort is applied only when the chosen column matches a visible basic property
                // of the cabinet, compared case-insensitively. The first match wins. With no
                // match, or with no sorted column, no order-by is added.
                if (this.m_sortedColumn != null)
                {
                    IList<CDtItemProperty> basicProperties = Cabinet.BasicProperties;
                    CDtDefines.Logger.LogComment(4096u, "[View or SortKey Access]SortKeyCheck, target={0}, SortKey={1}, at {2}", m_searchItemWrapper.Address, this.m_sortedColumn.ID, this.GetType().Name + "." + Log.CIwLogger.GetMethodName());
                    foreach (CDtItemProperty cabinetItemProperty in basicProperties)
                    {
                        // Check whether to column to sort are included in the display column of the current folder
                        if (cabinetItemProperty.Item.Equals(this.m_sortedColumn.ID, StringComparison.OrdinalIgnoreCase) && cabinetItemProperty.IsVisible)
                        {
                            CDtDefines.Logger.LogComment(4096u, "[View or SortKey Access]Call CDtSearchCondition.AddOrderBy, target={0}, SortKey={1}, at {2}", m_searchItemWrapper.Address, cabinetItemProperty.Item, this.GetType().Name + "." + Log.CIwLogger.GetMethodName());
                            // The order-by is added after the search call above, so it only
                            // affects queries that run after this point. For a filter, no file
                            // list query follows in this method.
                            this.m_searchItemWrapper.SearchItem.Condition.AddOrderBy(cabinetItemProperty, this.m_sortedColumn.IsAscSort ? DtSortDirection.ASC : DtSortDirection.DESC);
                            break;
                        }
                    }
                }

                // Inquired only in the case without Filter.
                if (!this.m_searchItemWrapper.IsFilter)
                {
                    // Obtaining a file list.
                    CDtGetItemListCommon.GetItemList(LogicViewModel, Cabinet, NavigationTreeItem, this.Worker, ThumbnailsRequest, resultData, groupObjectPath, true, (IList<CDtItemProperty>)null);

                    if (resultData.Result == DtResultType.Failure)
                    {
                        return resultData;
                    }

                    // Command cancel check.
                    if (this.Worker.CancellationPending)
                    {
                        CDtCabinetUtility.SetCommandCanceledResultData(resultData);
                        return resultData;
                    }

                    // Device Error Check
                    string resultMessage = CDtImporterMain.CheckErrorDeviceLogNotification();

                    if (!string.IsNullOrEmpty(resultMessage))
                    {
                        // Show the message on the UI thread
                        LogicViewModel.Agent.Invoke(new Action(() =>
                        {
                            // Display dialog
                            CDtMessageData errorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FHL_0052", CDtBrowserErrorCodeManager.Instance.GetProperty("013"));
                            CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, errorMessageData);
                        }));
                    }
                }

                // Command cancel check.
                if (this.Worker.CancellationPending)
                {
                    CDtCabinetUtility.SetCommandCanceledResultData(resultData);
                    return resultData;
                }
            }
            finally
            {
                // Every early return also passes through here, so the final result is always
                // logged.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Log.CIwLogger.GetMethodName(), "Result = {0}", resultData.Result);
            }

            return resultData;
        }

        /// <summary>
        /// This is a handler that is called from SubListGetWorkerCompletedEventHandler on future events worker.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
        protected override void SubListGetWorkerCompletedEventHandler(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Log.CIwLogger.GetMethodName());
                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<System.ComponentModel.RunWorkerCompletedEventArgs>(e, "e");
                }

                // Perform correction if it is Result.Failure in the cancellation operation.
                this.CorrectToCancelResult(e);
                // The worker result must be an object array: element 0 holds the CDtResultData and
                // element 2 a nullable bool. Both are read without further checks, so any other
                // shape fails here.
                var parameters = e.Result as object[];

                var resultData = parameters[0] as CDtResultData;

                // If it is in the case only the group list.
                if (this.m_isGroupListOnly)
                {
                    if (this.NavigationTreeItem != null)
                    {
                        // Whether the successful response
                        if (DtResultType.Success.Equals(resultData.Result))
                        {
                            // Update of the navigation view.
                            UpdateNaviObservableCollection(this.NavigationTreeItem);

                            // Set of expansion end flag.
                            if (this.m_searchItemWrapper != null)
                            {
                                this.m_searchItemWrapper.IsExecuteListGet = true;

                                // Set of number of child nodes.
                                if (this.NavigationTreeItem.ChildNodes != null)
                                {
                                    // The stored child count is taken from the node as it is after
                                    // the update. It is left unchanged when ChildNodes is null.
                                    this.m_searchItemWrapper.ChildGroupCount = this.NavigationTreeItem.ChildNodes.Count;
                                }
                            }

                            // Date change that is not reflected in the common part of a tree view.
                            if (this.isNeedFilterDateUpdate())
                            {
                                LogicViewModel.ViewMonitorManager.UpdateNavigationPane(OwnerWindowInfo.OwnerWindow, this.NavigationTreeItem);
                            }
                        }
                        else if (((DtResultType)DtResultType.Warning).Equals(resultData.Result))
                        {
                            // Deal with that the folder acquisition does not exist in search engine
                            // Restore of isExpanded
                            var isToBeAcceptedToDbPath = parameters[2] as bool?;

                            // The node is collapsed only when the flag is present and false. A
                            // null or true value leaves the expansion state as it is.
                            if ((isToBeAcceptedToDbPath.HasValue) && (!isToBeAcceptedToDbPath.Value))
                            {
                                this.NavigationTreeItem.IsExpanded = false;
                            }
                        }
                    }

                    return;
                }

                // File list update.
                if (DtResultType.Success.Equals(resultData.Result))
                {
                    // Holds selected item in FileListPane.
                    Collection<CDtItem> selectedItems = new Collection<CDtItem>();

                    // The selection is captured before the list is rebuilt, so it can be reapplied
                    // afterwards. Only fax item wrappers are kept; other selected items are
                    // dropped.
                    foreach (IDtViewItemInfo viewItemInfo in this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems)
                    {
                        CDtFaxItemWrapper faxItemWrapper = viewItemInfo as CDtFaxItemWrapper;

                        if (faxItemWrapper != null)
                        {
                            selectedItems.Add(faxItemWrapper.FaxItem);
                        }
                    }

                    CDtFileListViewObservableCollection oldObservableCollection = null;

                    // Sort order change commands.
                    if (((DtCommandId)DtCommandId.ChangeAlphabeticalOrder).Equals(this.CommandParameter.CallingId)
                        || ((DtCommandId)DtCommandId.ChangeReverseNameOrder).Equals(this.CommandParameter.CallingId)
                        || ((DtCommandId)DtCommandId.ChangeDateOrder).Equals(this.CommandParameter.CallingId)
                        || ((DtCommandId)DtCommandId.ChangeReverseDateOrder).Equals(this.CommandParameter.CallingId))
                    {
                        oldObservableCollection = this.NavigationTreeItem.FileListItems;
                        if (oldObservableCollection != null)
                        {
                            // You want to process update later
                            oldObservableCollection.NotifyChanged = false;
                        }
                    }

                    // The cache setting is saved, switched off during the list rebuild and then
                    // restored. This keeps the cache from updating while the list is rebuilt.
                    bool doUpdateCache = this.LogicViewModel.Agent.NavigationHelper.DoUpdateCache;

                    // You want to process cache update later
                    this.LogicViewModel.Agent.NavigationHelper.DoUpdateCache = false;

                    base.UpdateNavigationFileListView(this.NavigationTreeItem, null);

                    // FileListView pane update again here.
                    this.LogicViewModel.Agent.NavigationHelper.DoUpdateCache = doUpdateCache;

                    if (oldObservableCollection != null)
                    {
                        oldObservableCollection.NotifyChanged = true;
                    }

                    // Processing to save selected items
                    if (0 < selectedItems.Count)
                    {
                        // Restore the state of item selection in FileListPane.
                        CDtCabinetUtility.SelectFileListViewPaneItems(CDtCabinetGetListCommon.GetSelectFileListViewPaneItems(selectedItems, this.LogicViewModel), this.LogicViewModel);

                        // Update the swith of Pane.
                        if (0 < this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems.Count)
                        {
                            CDtLogicViewModelUtility.SetCurrentPane(this.LogicViewModel.Agent, DtPaneType.FileList);
                        }
                    }
                }

                // Display information message of return value a predetermined field
                CDtCabinetActionCommandUtility.ShowMessageInformationData(OwnerWindowInfo.OwnerWindow, resultData);

                // Whether the error
                if (((DtResultType)DtResultType.Warning).Equals(resultData.Result))
                {
                    var isToBeAcceptedToDbPath = parameters[2] as bool?;

                    // This applies the same collapse rule as the group-only branch, but it also
                    // checks that a navigation node exists.
                    if ((NavigationTreeItem != null) && (isToBeAcceptedToDbPath.HasValue) && (!isToBeAcceptedToDbPath.Value))
                    {
                        // Close the expanded state.
                        this.NavigationTreeItem.IsExpanded = false;
                    }
                }
                else if (((DtResultType)DtResultType.Failure).Equals(resultData.Result))
                {
                    // Show the error message.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);

                    // Clear FileListPane item.
                    LogicViewModel.Agent.FileListHelper.ClearFileListItems();
                    // On failure the cached file information is cleared and the node is collapsed,
                    // so the next expand loads the list again.
                    if (this.NavigationTreeItem != null)
                    {
                        // Clear cache item
                        this.NavigationTreeItem.CacheItems.ClearViewItemInfoListCasheFileInfos();
                        this.NavigationTreeItem.IsExpanded = false;
                    }
                }
                else
                {
                    // Not select when access to navigation item.
                    if ((this.NavigationTreeItem != null) && (!this.NavigationTreeItem.IsSelected))
                    {
                        LogicViewModel.Agent.Browser.Status.SelectedNavigationNode = this.NavigationTreeItem;
                    }

                    // Only when necessary update emerges in the Browser Type of normal mode
                    if (DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type) &&
                    this.IsAddressUpdate)
                    {
                        // Generate the folder type
                        DtFolderType folderType = DtFolderType.Empty;

                        // If it is a category of the cabinet root
                        if (typeof(CDtCabinet).Equals(this.NavigationTreeItem.ViewItem.GetType()) ||
                            typeof(CDtCategory).Equals(this.NavigationTreeItem.ViewItem.GetType()))
                        {
                            folderType = DtFolderType.FaxLibraryRootFolder;
                        }
                        else
                        {
                            folderType = DtFolderType.FaxLibraryFolder;
                        }

                        // In case of not being set to prevent the use of plural Cabinet to disperse property to Cabinet
                        if (Cabinet != null && Cabinet.CabinetCapability != null)
                        {
                            LogicViewModel.ViewMonitorManager.CanPolling = Cabinet.CabinetCapability.CanPolling;
                            LogicViewModel.ViewMonitorManager.CanFileSystemWatcher = Cabinet.CabinetCapability.CanFileSystemWatcher;
                        }

                        // The monitor is initialized for this node before the navigation pane
                        // update below uses it.
                        LogicViewModel.ViewMonitorManager.Initialize(this.NavigationTreeItem, folderType);

                        // The navigation pane is refreshed when the caller asked for it or when a
                        // parent filter's date condition needs an update.
                        if (m_isNeedNavigationUpdate || isNeedFilterDateUpdate())
                        {
                            LogicViewModel.ViewMonitorManager.UpdateNavigationPane(OwnerWindowInfo.OwnerWindow, this.NavigationTreeItem);
                        }
                    }

                    // Set of expansion end flag.
                    if ((this.NavigationTreeItem != null) && (this.m_searchItemWrapper != null))
                    {
                        this.m_searchItemWrapper.IsExecuteListGet = true;

                        // Set of number of child nodes.
                        if (this.NavigationTreeItem.ChildNodes != null)
                        {
                            this.m_searchItemWrapper.ChildGroupCount = this.NavigationTreeItem.ChildNodes.Count;
                        }
                    }
                }
            }
            finally
            {
                // Extended mode of the address bar mode invalid
                CDtLogicViewModelUtility.SetAddressExpandingMode(this.LogicViewModel, false, true);
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Log.CIwLogger.GetMethodName());
                CDtDefines.Logger.LogPerformanceEnd("FaxLibraryListGetCommand");
            }
        }

        /// <summary>
        /// Date change that is not reflected in the common part of a tree view.
        /// </summary>
        /// <returns>result</returns>
        private bool isNeedFilterDateUpdate()
        {
            bool result = false;

            // When the caller suppresses date changes, this method never reports an update. In
            // that case the parent filter is not looked up at all.
            if (this.m_isNotUpdateDateChange)
            {
                return result;
            }

            CDtTreeItemViewModel resultParent = null;
            resultParent = CDtCabinetUtility.GetParentFilter(this.NavigationTreeItem);

            // The result is true only when a parent filter exists, its view item is a search
            // wrapper, and that wrapper reports that its condition needs updating.
            if (resultParent != null)
            {
                CDtSearchItemWrapper searchItemWrapper = resultParent.ViewItem as CDtSearchItemWrapper;
                if (searchItemWrapper != null && searchItemWrapper.IsNeedUpdateFilterCondtion())
                {
                    result = true;
                }
            }

            return result;
        }
        #endregion
    }
}
