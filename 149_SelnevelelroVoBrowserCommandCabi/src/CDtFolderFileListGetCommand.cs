/*
 * Loads the child list of a cabinet or folder chosen in the navigation tree on a background
 * worker, then refreshes the grid layout, file list, folder monitoring and search pane when the
 * worker completes. Execute starts the worker. The overrides ConnectedLibrary and GetItemList
 * connect the root node if needed and fetch the items, and SetWorkEventArgs packs the outcome into
 * an array that the completion handlers read back. Completion follows one of two paths: the
 * constructor that takes a completion handler marks the command as root, and every other instance
 * goes through SubListGetWorkerCompletedEventHandler. While the list loads, the selection event
 * fills a request list that the sub path later uses to reorder property acquisition, and
 * m_isConnected is set only when this command itself made the connection.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.UI;
using Selnevel.elroVo.Common.Data;
using Drawing = System.Drawing;
using System.Collections.Generic;
using Selnevel.iW.Common.Library;
using System.Windows.Input;
using System.Windows.Media;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    public class CDtFolderFileListGetCommand : CDtListGetCommandBase
    {
        #region Declarations


        /// <summary>
        /// Folder whose children are listed; when null, the cabinet itself is the target, both for
        /// the parent id in GetItemList and for the match in EqualListGetTarget.
        /// </summary>
        private CDtFolderItemWrapper m_folderItemWrapper;
        /// <summary>
        /// Caller-supplied completion callback; the root completion path does all its work only
        /// when this is non-null, and it invokes the callback after the list view has been updated.
        /// </summary>
        private RunWorkerCompletedEventHandler m_completedEventHandler;

        /// <summary>
        /// Defaults to true; it decides the wait cursor, whether address expanding mode is switched
        /// on in Execute, and whether folder monitoring is initialized on success.
        /// </summary>
        private bool m_isAddressUpdate = true;
        /// <summary>
        /// Computed once in the constructors and recomputed by SetConnectSuccessStatus after a
        /// fresh connection; when false, GetItemList makes a second pass that fetches all item
        /// properties.
        /// </summary>
        private bool m_hasGotAllProperties;
        /// <summary>
        /// Property-acquire requests for the file list items the user selects while the list is
        /// loading, with the most recent selection first; the sub completion path hands it to the
        /// property acquire manager to reorder its queue.
        /// </summary>
        private List<CDtPropertyAcquireData> m_changeOrderRequestQueueList = new List<CDtPropertyAcquireData>();

        /// <summary>
        /// Set only by SetConnectSuccessStatus, so it stays false when the root node was already
        /// connected before this command ran; the root completion path refreshes the grid layout
        /// only when it is true.
        /// </summary>
        private bool m_isConnected;
        /// <summary>
        /// Chooses the completion path: true sends completion through the root branch of
        /// ListGetCompletedEventHandler, false through SubListGetWorkerCompletedEventHandler.
        /// </summary>
        private bool m_isRoot = false;

        protected delegate void ListViewFormatSettingDelegate();

        #endregion

        #region properties
        /// <summary>
        /// Uses the base class cursor only when the list load comes from an address change; other
        /// loads, such as a tree expansion, keep the arrow cursor.
        /// </summary>
        public override Cursor ExecutingMouseCursor
        {
            get
            {
                if (this.IsAddressUpdate)
                {
                    return base.ExecutingMouseCursor;
                }
                else
                {
                    return Cursors.Arrow;
                }

            }
        }

        protected bool IsRoot
        {
            get
            {
                return this.m_isRoot;
            }
            set
            {
                this.m_isRoot = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the event has been raised by an address-pane's tree expanding event.
        /// </summary>
        /// <value><c>true</c> if raised event by expanded address-pane treeitem; otherwise, <c>false</c>.</value>
        public bool HasRaisedByAddressExpand
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the command comes from ChangeFolderPath.
        /// </summary>
        /// <value><c>true</c> if the command is executed by entering folder path in address pane; otherwise, <c>false</c>.</value>
        public bool IsAddressUpdate
        {
            get
            {
                return this.m_isAddressUpdate;
            }
            set
            {
                this.m_isAddressUpdate = value;
            }
        }

        /// <summary>
        /// Same callback as m_completedEventHandler, exposed so derived commands can read or
        /// replace it after construction.
        /// </summary>
        protected RunWorkerCompletedEventHandler FolderFileListGetWorkerCompletedEventHandler
        {
            get
            {
                return this.m_completedEventHandler;
            }
            set
            {
                this.m_completedEventHandler = value;
            }
        }

        #endregion


        #region Constructor

        /// <summary>
        /// Leaves the folder wrapper, callback and property flag unset and does not subscribe to
        /// worker progress, so a derived class must set up whatever it needs itself.
        /// </summary>
        protected CDtFolderFileListGetCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_selectedTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_selectedTreeItem)
        {

        }

        /// <summary>
        /// Constructor for the sub path: IsRoot stays false and no completion callback is stored.
        /// </summary>
        public CDtFolderFileListGetCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_selectedTreeItem,
            CDtFolderItemWrapper i_folderItemWrapper)
            : base(i_logicViewModel, i_commandParameter, i_selectedTreeItem)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(base.GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                this.m_folderItemWrapper = i_folderItemWrapper;
                // Takes the initial answer from the shared utility; the private
                // hasGotAllProperties replaces it once ConnectedLibrary connects the root node.
                this.m_hasGotAllProperties = CDtCabinetActionCommandUtility.HasGotAllProperties(this.LogicViewModel, this.NavigationTreeItem);
                // Subscribes to progress reports so that partial results can reach the UI before
                // the worker finishes.
                this.Worker.ProgressChanged += new ProgressChangedEventHandler(this.ListGetWorkerProgressChangedEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(base.GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }

        /// <summary>
        /// Constructor for the root path: it stores the completion callback and sets IsRoot, so
        /// completion runs the root branch and then calls the callback.
        /// </summary>
        public CDtFolderFileListGetCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter,
                                           CDtTreeItemViewModel i_selectedTreeItem, CDtFolderItemWrapper i_folderItemWrapper,
                                           RunWorkerCompletedEventHandler i_completedEventHandler)
            : base(i_logicViewModel, i_commandParameter, i_selectedTreeItem)
        {

            try
            {
                CDtDefines.Logger.LogFunctionStart(base.GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                this.m_folderItemWrapper = i_folderItemWrapper;
                this.m_completedEventHandler = i_completedEventHandler;

                this.m_hasGotAllProperties = CDtCabinetActionCommandUtility.HasGotAllProperties(this.LogicViewModel, this.NavigationTreeItem);

                this.Worker.ProgressChanged += new ProgressChangedEventHandler(this.ListGetWorkerProgressChangedEventHandler);

                this.IsRoot = true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(base.GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }
        #endregion

        #region Command
        /// <summary>
        /// The performance timer started here is stopped by whichever completion path runs, in that
        /// method's finally block, not in this method.
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogPerformanceStart("NavigationNodeSelectedCommand");
                // Base Execute runs before anything is subscribed or started here, so any setup it
                // performs is already in place when the worker begins.
                base.Execute();
                CDtDefines.Logger.LogLocalFunctionStart(base.GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
                // Sort commands that reach this listing get their custom sort synced to the
                // navigation item first, so the fetched list follows the new sort condition.
                if (DtCommandId.ExecuteSmartSortAscending.Equals(CommandParameter.CallingId) ||
                    DtCommandId.ExecuteSmartSortDescending.Equals(CommandParameter.CallingId) ||
                    DtCommandId.ExecuteCopySortConditionFromContextMenu.Equals(CommandParameter.CallingId) || 
                    DtCommandId.ExecuteCopySortConditionFromTabDragDrop.Equals(CommandParameter.CallingId))
                {
                    CDtItemSortCommon.SyncCustomSort(LogicViewModel.Agent, NavigationTreeItem);
                }

                if (this.m_isAddressUpdate)
                {
                    // Address expanding mode stays on while the list loads;
                    // SubListGetWorkerCompletedEventHandler turns it off again in its finally
                    // block.
                    CDtLogicViewModelUtility.SetAddressExpandingMode(this.LogicViewModel, true, false);
                }

                // Subscribed before the worker starts so that selections made during the load are
                // captured; both completion paths unsubscribe it.
                this.LogicViewModel.ListGettingFileListItemsSelectedEvent += selectionChangedEventHandler;
                // Handlers are attached in Execute rather than in the constructor, so calling
                // Execute a second time on the same instance adds a second DoWork subscription.
                this.Worker.DoWork += new DoWorkEventHandler(this.DoGetItemListWorkEventHandler);
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(base.GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }

        /// <summary>
        /// Compares the given item with the folder wrapper when one was supplied, otherwise with
        /// the cabinet; a null item never matches.
        /// </summary>
        public override bool EqualListGetTarget(IDtViewItemInfo i_viewItemInfo)
        {
            bool result = false;
            if (i_viewItemInfo != null)
            {
                if (this.m_folderItemWrapper == null)
                {
                    result = i_viewItemInfo.EqualsItem(this.Cabinet);
                }
                else
                {
                    result = i_viewItemInfo.EqualsItem(this.m_folderItemWrapper);
                }
            }

            return result;
        }

        /// <summary>
        /// Makes the worker result reflect a cancellation requested on the command after the worker
        /// finished without seeing one. Example: IsActionCommandCanceled is true and the cancel
        /// slot holds false, so the result data is rewritten as canceled and the slot becomes true.
        /// Any missing or mistyped part of the result array leaves the array unchanged.
        /// </summary>
        public override void CorrectToCancelResult(RunWorkerCompletedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            Object[] result = e.Result as Object[];

            // The array must be at least COMMAND_RESULT_ARRAY_SIZE long before the fixed indices
            // are read, because a shorter array would throw on access.
            if (result == null || result.Length < CDtBrowserDefinitions.COMMAND_RESULT_ARRAY_SIZE)
            {
                return;
            }

            CDtResultData resultData = result[CDtBrowserDefinitions.COMMAND_RESULT_RESULT_DATA_INDEX] as CDtResultData;
            if (resultData == null)
            {
                return;
            }

            bool? isCancel = result[CDtBrowserDefinitions.COMMAND_RESULT_CANCELED_INDEX] as bool?;
            if (isCancel == null)
            {
                return;
            }

            // Rewrites the result only when the command was canceled but the worker did not report
            // a cancellation; a result that is already canceled is left as it is.
            if (this.IsActionCommandCanceled && !isCancel.Value)
            {
                DtResultType original = resultData.Result;

                CDtCabinetUtility.SetCommandCanceledResultData(resultData);
                isCancel = true;
                result[CDtBrowserDefinitions.COMMAND_RESULT_CANCELED_INDEX] = isCancel;

                CDtDefines.Logger.LogComment(1u, base.GetType().Name + " execution result is changed from [{0}] to [{1}] by {2}", original, resultData.Result, base.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }

        }

        /// <summary>
        /// Pending property requests are kept when the load came from expanding an address-pane
        /// tree item, and are cleared for every other load, provided a property acquire manager
        /// exists.
        /// </summary>
        protected override void ClearQueue()
        {
            CDtDefines.Logger.LogComment(1u, "HasRaisedByAddressExpand : {0} at {1}", this.HasRaisedByAddressExpand.ToString(), base.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            if (!this.HasRaisedByAddressExpand)
            {
                if (this.LogicViewModel.IsExistenceOfPropertyAcquireManager)
                {
                    this.LogicViewModel.PropertyAcquireManager.ClearQueue();
                }
            }
        }

        #endregion

        #region Override function

        /// <summary>
        /// Connects the library.
        /// </summary>
        protected override CDtResultData ConnectedLibrary()
        {
            CDtResultData resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(base.GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                // Connects only a root node that is not yet connected; an already connected root
                // skips both the connection and SetConnectSuccessStatus.
                if (!((IDtRootItemConnectInfo)this.RootNode).IsConnected)
                {
                    CDtResultData connectResultData = this.RootNode.Connect(this.OwnerWindowInfo, this.LogicViewModel);
                    DtResultType successResult = DtResultType.Success;
                    if (!successResult.Equals(connectResultData.Result))
                    {
                        // Copies result, message, error type and detail one by one so the failure
                        // reaches the caller in this command's own result object.
                        resultData.Result = connectResultData.Result;
                        resultData.ErrorMessageData = connectResultData.ErrorMessageData;
                        resultData.ErrorType = connectResultData.ErrorType;
                        resultData.DetailData = connectResultData.DetailData;

                        return resultData;
                    }

                    // A cancel requested during the connection stops the command before it is
                    // marked connected.
                    if (Worker.CancellationPending)
                    {
                        CDtCabinetUtility.SetCommandCanceledResultData(resultData);
                        return resultData;
                    }

                    SetConnectSuccessStatus();
                }
                // Check RetrieveGroup
                if (!DtCommandId.CheckRetrieveGroup.Equals(CommandParameter.Id))
                {
                    CDtCabinetCommandUtility.SetContextMenuCollapseList(Cabinet, LogicViewModel.Agent);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(base.GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", resultData.Result);
            }

            return resultData;
        }

        /// <summary>
        /// Gets the item list.
        /// </summary>
        protected override CDtResultData GetItemList()
        {
            CDtResultData resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(base.GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                // Parent id is the cabinet id when no folder was given, otherwise the folder
                // item's location.
                String parentId = null;

                // When relation child files are listed, the last folder data is required as the parent id.
                if (this.m_folderItemWrapper == null)
                {
                    parentId = this.Cabinet.CabinetID;
                }
                else
                {
                    CDtItem folderItem = this.m_folderItemWrapper.FolderItem;
                    parentId = folderItem.Location;
                }

                // An address that ends in a separator but has an empty leaf name is rejected by
                // throwing rather than by returning a failure result.
                if (CDtBrowserPathUtility.EndsWithSeparator(this.NavigationTreeItem.ViewItem.Address) && 
                    string.IsNullOrEmpty(this.NavigationTreeItem.ViewItem.FileLeafName))
                {
                    throw new CDtFolderNameIdeographicSpaceException("FolderName is space only.");
                }
                    
                // Fills resultData in place; the last argument passes no property list, and the
                // all-properties flag tells the helper whether the first fetch is already
                // complete.
                CDtGetItemListCommon.GetItemList(this.LogicViewModel, this.Cabinet, this.NavigationTreeItem,
                    this.Worker, this.ThumbnailsRequest, resultData, parentId,
                    this.m_hasGotAllProperties, (IList<CDtItemProperty>)null);

                // A failure returns at once, so neither the cancel check nor the property fetch
                // runs.
                if (DtResultType.Failure.Equals(resultData.Result))
                {
                    return resultData;
                }

                if (Worker.CancellationPending)
                {
                    CDtCabinetUtility.SetCommandCanceledResultData(resultData);
                    return resultData;
                }

                // When the first fetch lacked some properties, a second pass fetches all of them
                // for the same navigation item, filling the same result object.
                if (!this.m_hasGotAllProperties)
                {
                    CDtCabinetPropertyCommon.GetItemAllProperties(this.LogicViewModel, this.Cabinet, this.NavigationTreeItem, this.Worker, resultData, false);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(base.GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", resultData.Result);
            }

            return resultData;
        }

        /// <summary>
        /// Sets the result for DowEvent.
        /// </summary>
        /// <param name="i_resultData">The result.</param>
        /// <param name="io_e">The <see cref="DoWorkEventArgs" /> instance containing the event data.</param>
        protected override void SetWorkEventArgs(CDtResultData i_resultData, DoWorkEventArgs io_e)
        {
            // ValidateArgument is called only when io_e is null, and its handling of that null
            // decides what the next line sees.
            if (io_e == null)
            {
                io_e = CDtBrowserUtility.ValidateArgument<DoWorkEventArgs>(io_e, "io_e");
            }

            // The array holds the result data, the navigation item and the cancel flag; the
            // completion handlers and CorrectToCancelResult read these slots back through the
            // COMMAND_RESULT_* index constants.
            io_e.Result = new Object[] { i_resultData, NavigationTreeItem, Worker.CancellationPending };
        }

        /// <summary>
        /// Event handler for event that occurs when background operations are all completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RunWorkerCompletedEventArgs" /> instance containing the event data.</param>
        protected override void ListGetCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // A sub request hands the whole completion to the sub handler and returns before the
            // try block, so this method's performance end does not run and the sub handler ends
            // the timer itself.
            if (!this.IsRoot)
            {
                // It should be original WorkerCompletedEventHandler if it is a sub request.
                SubListGetWorkerCompletedEventHandler(sender, e);
                return;
            }

            try
            {
                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }

                // Stops capturing selections now that the list has arrived; the captured list is
                // not used on this path.
                this.LogicViewModel.ListGettingFileListItemsSelectedEvent -= selectionChangedEventHandler;

                // If set WorkerCompleteEventHandler on constructor, it should be raised by true;
                if (this.m_completedEventHandler != null)
                {
                    // The cancel correction runs before the result data is read, so a late
                    // cancellation is seen as Cancel by every check below.
                    CorrectToCancelResult(e);

                    Object[] completedResult = e.Result as Object[];
                    CDtResultData resultData = completedResult[CDtBrowserDefinitions.COMMAND_RESULT_RESULT_DATA_INDEX] as CDtResultData;

                    bool isUpdateGridView = IsUpdateGridView(this.LogicViewModel, this.NavigationTreeItem, resultData.Result);

                    // The grid layout is refreshed only when this command made the connection
                    // itself and the helper reports that the grid view needs updating.
                    if (this.m_isConnected && isUpdateGridView)
                    {                        
                        CDtColumnConfig gridView = ((CDtGridViewManagerBase)LogicViewModel.CabinetPlugInDataManager.CabinetGridViewManager).GetGridView(NavigationTreeItem, LogicViewModel);
                        if (gridView != null)
                        {
                            DtThumbnailDataType thumbnailType = DtThumbnailDataType.Thumbnail;
                            // Lists under a category root are shown without thumbnails; every
                            // other root keeps the thumbnail type.
                            if (this.NavigationTreeItem != null && this.NavigationTreeItem.LogicalRootNode != null &&
                                this.NavigationTreeItem.LogicalRootNode.ViewItem != null &&
                                typeof(CDtCategory).Equals(this.NavigationTreeItem.LogicalRootNode.ViewItem.GetType()))
                            {
                                thumbnailType = DtThumbnailDataType.NoThumbnail;
                            }
                            CDtDisplayChangeCommandUtility.SetFileListData(gridView, this.LogicViewModel.Agent.Browser.Status.FileListData.FileListType, thumbnailType, LogicViewModel, NavigationTreeItem);
                        }
                    }

                    if (DtResultType.Success.Equals(resultData.Result))
                    {
                        if (DtCommandId.CheckRetrieveGroup.Equals(this.CommandParameter.Id))
                        {
                            // For CheckRetrieveGroup the view is refreshed with navigation cache
                            // updates switched off, and the earlier cache setting is restored
                            // afterwards.
                            Boolean updateCache = this.LogicViewModel.Agent.NavigationHelper.DoUpdateCache;
                            this.LogicViewModel.Agent.NavigationHelper.DoUpdateCache = false;
                            UpdateNavigationFileListView(NavigationTreeItem, null);
                            this.LogicViewModel.Agent.NavigationHelper.DoUpdateCache = updateCache;
                        }
                        else
                        {
                            UpdateNavigationFileListView(NavigationTreeItem, null);

                            // When items are already selected in the new list, the view scrolls to
                            // them and focus moves to the file list pane.
                            if (LogicViewModel.Agent.Browser.Status.SelectedFileListItems.Count > 0)
                            {
                                this.LogicViewModel.Agent.FileListHelper.ScrollIntoSelectedItem();

                                // Set focus on FileList pane, because it is executed "Tree changed" event.
                                CDtLogicViewModelUtility.SetCurrentPane(this.LogicViewModel.Agent, DtPaneType.FileList);
                            }
                        }

                        // Folder monitoring is reset only in the main browser and only for loads
                        // that came from an address change.
                        if (DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type) && this.m_isAddressUpdate)
                        {
                            DtFolderType folderType = DtFolderType.Empty;
                            if (typeof(CDtSite).Equals(this.NavigationTreeItem.ViewItem.GetType()))
                            {
                                folderType = DtFolderType.Empty;
                            }
                            else
                            {
                                folderType = DtFolderType.Empty;
                            }

                            // The monitor manager's polling and file-system-watcher switches are
                            // copied from the cabinet's capabilities before Initialize, so
                            // monitoring starts with the current cabinet's abilities.
                            if (this.Cabinet != null && this.Cabinet.CabinetCapability != null)
                            {
                                ((CDtViewMonitorManager)this.LogicViewModel.ViewMonitorManager).CanPolling = this.Cabinet.CabinetCapability.CanPolling;
                                ((CDtViewMonitorManager)this.LogicViewModel.ViewMonitorManager).CanFileSystemWatcher = this.Cabinet.CabinetCapability.CanFileSystemWatcher;
                            }

                            this.LogicViewModel.ViewMonitorManager.Initialize(this.NavigationTreeItem, folderType);
                        }
                    }

                    // The caller's callback runs on every result, not just on success; outside
                    // CheckRetrieveGroup an information message is shown before it and the
                    // document count message after it.
                    if (DtCommandId.CheckRetrieveGroup.Equals(this.CommandParameter.Id))
                    {
                        this.FolderFileListGetWorkerCompletedEventHandler(sender, e);
                    }
                    else
                    {
                        CDtCabinetActionCommandUtility.ShowMessageInformationData(this.OwnerWindowInfo.OwnerWindow, resultData);
                        this.FolderFileListGetWorkerCompletedEventHandler(sender, e);
                        CDtDBManagerCrawlScopeSetCommand.ShowMessageDBManagerQualityGuaranteeDocumentCountOver(this.Cabinet, this.LogicViewModel, this.NavigationTreeItem, this.CommandParameter, resultData);
                    }

                    // The detail search pane is refreshed only when the selected navigation node
                    // still has this command's address, compared without regard to case, so a load
                    // the user has navigated away from leaves the pane alone.
                    if (LogicViewModel.Agent.Browser.Status.SelectedNavigationNode != null && LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.ViewItem.EqualsLocation(NavigationTreeItem.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
                    {
                        UpdateDetailSearchPaneControl(NavigationTreeItem);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogPerformanceEnd("NavigationNodeSelectedCommand");
            }
        }

        /// <summary>
        /// Completion path for commands built without a completion callback. It updates the grid
        /// and list, then handles cancel and failure, replays captured selections into the property
        /// queue, selects the navigation node and resets monitoring. Its finally block always
        /// switches address expanding mode off and ends the performance timer.
        /// </summary>
        protected virtual void SubListGetWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }

                CorrectToCancelResult(e);
                Object[] result = e.Result as Object[];
                CDtResultData resultData = result[CDtBrowserDefinitions.COMMAND_RESULT_RESULT_DATA_INDEX] as CDtResultData;

                // Unlike the root path, this refresh does not depend on m_isConnected but does
                // require a logical root node, since the thumbnail check reads its view item.
                if (IsUpdateGridView(this.LogicViewModel, this.NavigationTreeItem, resultData.Result) && this.NavigationTreeItem.LogicalRootNode != null)
                {
                    CDtColumnConfig gridView = ((CDtGridViewManagerBase)LogicViewModel.CabinetPlugInDataManager.CabinetGridViewManager).GetGridView(NavigationTreeItem, LogicViewModel);
                    if (gridView != null)
                    {
                        DtThumbnailDataType thumbnailType = DtThumbnailDataType.Thumbnail;
                        CDtCabinet cabinetItem = this.NavigationTreeItem.LogicalRootNode.ViewItem as CDtCabinet;
                        if(cabinetItem != null && typeof(CDtCategory).Equals(cabinetItem.GetType()))
                        {
                            thumbnailType = DtThumbnailDataType.NoThumbnail;
                        }
                        CDtDisplayChangeCommandUtility.SetFileListData(gridView, this.LogicViewModel.Agent.Browser.Status.FileListData.FileListType, thumbnailType, this.LogicViewModel, this.NavigationTreeItem);
                    }
                }

                if (DtResultType.Success.Equals(resultData.Result))
                {
                    if (DtCommandId.CheckRetrieveGroup.Equals(this.CommandParameter.Id))
                    {
                        Boolean updateCache = this.LogicViewModel.Agent.NavigationHelper.DoUpdateCache;
                        this.LogicViewModel.Agent.NavigationHelper.DoUpdateCache = false;
                        UpdateNavigationFileListView(NavigationTreeItem, null);
                        this.LogicViewModel.Agent.NavigationHelper.DoUpdateCache = updateCache;
                    }
                    else
                    {
                        UpdateNavigationFileListView(NavigationTreeItem, null);

                        if (LogicViewModel.Agent.Browser.Status.SelectedFileListItems.Count > 0)
                        {
                            this.LogicViewModel.Agent.FileListHelper.ScrollIntoSelectedItem();

                            // Set focus on FileList pane, because it is executed "Tree changed" event.
                            CDtLogicViewModelUtility.SetCurrentPane(this.LogicViewModel.Agent, DtPaneType.FileList);
                        }
                    }
                }

                // The information message and the unsubscription run on every result, before the
                // Cancel and Failure cases return early.
                CDtCabinetActionCommandUtility.ShowMessageInformationData(this.OwnerWindowInfo.OwnerWindow, resultData);
                this.LogicViewModel.ListGettingFileListItemsSelectedEvent -= selectionChangedEventHandler;

                if (DtResultType.Cancel.Equals(resultData.Result))
                {
                    return;
                }

                // On failure an error box is shown and the file list is cleared, so items from the
                // earlier folder are not left on screen.
                if (DtResultType.Failure.Equals(resultData.Result))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                    this.LogicViewModel.Agent.FileListHelper.ClearFileListItems();
                    return;
                }

                // Moves the property requests for the items selected during the load to the front
                // of the acquire queue, provided the manager exists.
                if (this.m_changeOrderRequestQueueList.Count > 0 && this.LogicViewModel.IsExistenceOfPropertyAcquireManager)
                {
                    this.LogicViewModel.PropertyAcquireManager.ChangeOrderRequestQueue(this.m_changeOrderRequestQueueList);
                }
                // Selects the listed node through the browser status when it is not already the
                // selected tree item.
                if ((this.NavigationTreeItem != null) && (!(this.NavigationTreeItem.IsSelected)))
                {
                    this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode = this.NavigationTreeItem;
                }

                if (DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type) && this.m_isAddressUpdate)
                {
                    DtFolderType folderType = DtFolderType.Empty;
                    if (typeof(CDtSite).Equals(this.NavigationTreeItem.ViewItem.GetType()))
                    {
                        folderType = DtFolderType.Empty;
                    }
                    else
                    {
                        //Under the assumption that whole drive is divided into FolderOrFile,
                        //Set the Drive to FolderOrFile
                        folderType = DtFolderType.Empty;
                    }

                    if (this.Cabinet != null && this.Cabinet.CabinetCapability != null)
                    {
                        ((CDtViewMonitorManager)this.LogicViewModel.ViewMonitorManager).CanPolling = this.Cabinet.CabinetCapability.CanPolling;
                        ((CDtViewMonitorManager)this.LogicViewModel.ViewMonitorManager).CanFileSystemWatcher = this.Cabinet.CabinetCapability.CanFileSystemWatcher;
                    }

                    this.LogicViewModel.ViewMonitorManager.Initialize(this.NavigationTreeItem, folderType);

                    // When changing ItemList in Monitoring Manager, change the monitor target as well.
                    IDtMonitorTargetViewItem monitorTargetItem = this.NavigationTreeItem.ViewItem as IDtMonitorTargetViewItem;

                    if (monitorTargetItem != null && monitorTargetItem.IsEnabledMonitoringFolder)
                    {
                        if (DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type))
                        {
                            Delegate updateDocumentMonitorWindowDelegate = LogicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;
                            if (updateDocumentMonitorWindowDelegate != null)
                            {
                                DtNewArrivalUpdateDataTypes newArrivalUpdateDataType = DtNewArrivalUpdateDataTypes.Check;

                                // Posted with BeginInvoke rather than called directly, so the
                                // window update runs after this handler returns, with a Check
                                // update type and false as the second argument.
                                LogicViewModel.Agent.BeginInvoke(updateDocumentMonitorWindowDelegate, monitorTargetItem.MonitorTargetLocation, false, newArrivalUpdateDataType);
                            }
                        }
                    }
                }

                // The overflow message for a file list with too many items is not shown for
                // CheckRetrieveGroup.
                if (!DtCommandId.CheckRetrieveGroup.Equals(this.CommandParameter.Id))
                {
                    CDtMessageDataCommon.ShowFileListViewOverflowMessage(resultData, this.OwnerWindowInfo, this.NavigationTreeItem);
                }
            }
            finally
            {
                // Runs even after the early returns for Cancel and Failure, so expanding mode
                // always ends.
                CDtLogicViewModelUtility.SetAddressExpandingMode(this.LogicViewModel, false, true);
                
                // Only when the selected node still has this command's address are the search
                // pane's current field and the detail search pane updated.
                if (LogicViewModel.Agent.Browser.Status.SelectedNavigationNode != null && LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.ViewItem.EqualsLocation(NavigationTreeItem.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
                {
                    CDtLogicViewModelUtility.SetSearchPaneCurrentField(this.LogicViewModel, this.NavigationTreeItem.ViewItem.Address);
                    //Updates Detail Search Pane
                    UpdateDetailSearchPaneControl(NavigationTreeItem);
                }

                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
                CDtDefines.Logger.LogPerformanceEnd("NavigationNodeSelectedCommand");
            }
        }
        #endregion

        /// <summary>
        /// Called by ConnectedLibrary only after a successful fresh connection; it marks the
        /// command as connected and rechecks property coverage now that the cabinet's property
        /// lists are known.
        /// </summary>
        protected virtual void SetConnectSuccessStatus()
        {
            this.m_isConnected = true;
            this.m_hasGotAllProperties = hasGotAllProperties(this.LogicViewModel, this.NavigationTreeItem);
        }

        /// <summary>
        /// Records the file list items selected while the load is in progress, but only when the
        /// selected navigation node has the same address as this command's item. Example: the queue
        /// holds [C] and the user selects A then B, giving [A, B, C]; selecting C again removes the
        /// old C and inserts it by its selection position.
        /// </summary>
        private void selectionChangedEventHandler(object i_sender, EventArgs i_e)
        {
            CDtTreeItemViewModel treeItem = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

            if (treeItem == null
                || treeItem.LogicalRootNode == null
                || treeItem.LogicalRootNode.ViewItem == null)
            {
                return;
            }

            IDtViewItemInfo item = treeItem.ViewItem;
            if (item == null)
            {
                return;
            }

            if (this.NavigationTreeItem == null
                || this.NavigationTreeItem.ViewItem == null
                || this.NavigationTreeItem.ViewItem.Address != item.Address)
            {
                return;
            }

            int count = 0;
            foreach (IDtViewItemInfo selectedFileListItem in LogicViewModel.Agent.Browser.Status.SelectedFileListItems)
            {
                CDtPropertyAcquireData changeOrderRequest = new CDtPropertyAcquireData(treeItem.LogicalRootNode.ViewItem, selectedFileListItem, treeItem);

                // Duplicates are found through the request type's own equality, so a re-selected
                // item moves forward instead of appearing twice.
                if (this.m_changeOrderRequestQueueList.Contains(changeOrderRequest))
                {
                    this.m_changeOrderRequestQueueList.Remove(changeOrderRequest);
                }

                this.m_changeOrderRequestQueueList.Insert(count, changeOrderRequest);
                count++;
            }
        }

        /// <summary>
        /// Decides whether the first list fetch already covers the current sort key, returning true
        /// when no second all-properties pass is needed. The sort key comes from the grid config
        /// and defaults to the file leaf name. Missing inputs, a cabinet that is not connected, or
        /// one without direct file reference all give true.
        /// </summary>
        private static bool hasGotAllProperties(CDtLogicViewModel i_logicViewModel, CDtTreeItemViewModel i_selectedDirectoryItem)
        {
            bool result = true;
            string sortKey = CDtItemBasicDefine.ITEM_PROPERTY_FILELEAFNAME;

            if (i_logicViewModel != null
                && i_selectedDirectoryItem != null
                && i_selectedDirectoryItem.LogicalRootNode != null)
            {
                CDtCabinet cabinetData = i_selectedDirectoryItem.LogicalRootNode.ViewItem as CDtCabinet;

                if (cabinetData != null)
                {
                    CDtColumnConfig config = ((CDtGridViewManagerBase)i_logicViewModel.CabinetPlugInDataManager.CabinetGridViewManager).GetGridView(i_selectedDirectoryItem, i_logicViewModel);

                    if (config != null)
                    {
                        sortKey = config.SortKey;
                    }

                    if (!((CDtAbstractRootItemInfo)cabinetData).IsConnected
                        || !cabinetData.CabinetCapability.FileDirectReference)
                    {
                        return true;
                    }

                    if (cabinetData.BasicProperties != null)
                    {
                        foreach (CDtItemProperty key in cabinetData.BasicProperties)
                        {
                            // A basic property matches the sort key by name, and the extension
                            // browser key also matches the file extension property; on a match the
                            // result is false only when the cabinet has extension properties.
                            // Example: sorting by a basic property with two extension properties
                            // gives false.
                            if (key.Item.Equals(sortKey, StringComparison.OrdinalIgnoreCase)
                                || ((sortKey.Equals(CDtBrowserDefinitions.BROWSER_KEY_EXTENSION, StringComparison.OrdinalIgnoreCase)) && key.Item.Equals(CDtItemBasicDefine.ITEM_PROPERTY_FILEEXTENSION, StringComparison.OrdinalIgnoreCase)))
                            {
                                if (cabinetData.ExtensionProperties != null
                                     && cabinetData.ExtensionProperties.Count > 0)
                                {
                                    result = false;
                                }
                                return result;
                            }
                        }
                    }

                    if (cabinetData.ExtensionProperties != null)
                    {
                        foreach (CDtItemProperty key in cabinetData.ExtensionProperties)
                        {
                            // A sort key that names an extension property counts as covered and
                            // returns true.
                            if (key.Item.Equals(sortKey, StringComparison.OrdinalIgnoreCase))
                            {
                                return result;
                            }
                        }

                        // When the sort key matches neither list, the result is false if any
                        // extension properties exist, and the grid config's sort key is reset to
                        // the file leaf name even when the extension list is empty.
                        if (cabinetData.ExtensionProperties.Count > 0)
                        {
                            result = false;
                        }

                        if (config != null)
                        {
                            config.SortKey = CDtItemBasicDefine.ITEM_PROPERTY_FILELEAFNAME;
                        }
                    }
                }
            }

            // Reached with true when the cabinet has no extension property list, or when the root
            // view item is not a cabinet.
            return result;
        }
    }
}
