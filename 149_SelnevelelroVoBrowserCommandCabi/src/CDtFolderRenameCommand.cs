/*
 * Renames a cabinet folder on a background worker and then brings the browser's navigation tree,
 * search pane, address bar, monitor targets and auto-execution targets into line with the new
 * location. The overrides NameCheck, CreateItemPropertyList, MainUpdate, UpdateItem and CompUpdate
 * are the steps the base rename command calls; the two worker handlers react once the work ends.
 * State is shared through fields: UpdateItem records m_oldLocation, swaps m_folderItemWrapper for
 * a wrapper re-read at the new path, and stores m_updateTreeItem. CompUpdate and the completion
 * code read these fields, so they depend on UpdateItem having run first.
 */
namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Threading;

    using Selnevel.iW.Common.Exception;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
    using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;

    /// <summary>
    /// Command to rename a folder.
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtFolderRenameCommand : CDtRenameCommandBase
    {
        /// <summary>
        /// Old location.
        /// </summary>
        private string m_oldLocation;

        /// <summary>
        /// Folder item wrapper.
        /// </summary>
        private CDtFolderItemWrapper m_folderItemWrapper;

        /// <summary>
        /// Executed pane.
        /// </summary>
        private DtPaneType m_executedPane;

        /// <summary>
        /// Folder item.
        /// </summary>
        private CDtFolderItem m_folderItem;

        /// <summary>
        /// Tree item needs to update file list items.
        /// </summary>
        private CDtTreeItemViewModel m_updateTreeItem;

        /// <summary>
        /// Gets or sets a value indicating whether is renaming from navigation list box.
        /// </summary>
        public bool IsRenameFromNavigation { get; set; }

        /// <summary>
        /// Initializes a new instance of the CDtFolderRenameCommand class.
        /// </summary>
        /// <param name="i_logicViewModel">Logic ViewModel.</param>
        /// <param name="i_commandParameter">Parameter information.</param>
        /// <param name="i_navigationTreeItem">Navigation tree item.</param>
        /// <param name="i_viewItemInfo">Clicked item.</param>
        /// <param name="i_executedPane">Executed pane.</param>
        public CDtFolderRenameCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationTreeItem, IDtViewItemInfo i_viewItemInfo, DtPaneType i_executedPane)
            : base(i_logicViewModel, i_commandParameter, i_navigationTreeItem, i_viewItemInfo)
        {
            // Every method here logs its start and, in a finally block, its end, so the log pairs
            // up even when an exception escapes.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null);

                // The clicked item is assumed to be a folder wrapper; any other item type leaves
                // m_folderItemWrapper null, and the next line then throws.
                this.m_folderItemWrapper = this.ViewItemInfo as CDtFolderItemWrapper;
                this.m_folderItem = this.m_folderItemWrapper.FolderItem;
                this.m_executedPane = i_executedPane;
                // Only DoWork is wired here; the progress and completion handlers are added in
                // Execute, just before the worker is started.
                this.Worker.DoWork += this.DoRenameWorkEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null);
            }
        }

        /// <summary>
        /// This method is called when rename folder item completed.
        /// </summary>
        /// <param name="i_result">Result object.</param>
        /// <returns>True then getting item is completed; False that getting item failed.</returns>
        public bool CabinetFolderRenameComplete(object i_result)
        {
            // Decides what the UI does after the background rename: a retryable failure reopens
            // editing, other failures close the editor, and success refreshes the navigation tree,
            // view monitor, address bar and property pane. The return value is false only on the
            // retry path.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CabinetFolderRenameComplete"), null);

                // Get result
                object[] ret = i_result as object[];
                // Element 0 of the worker result array is expected to hold the CDtResultData;
                // WorkerRunWorkerCompletedEventHandler passes the whole array through unchanged.
                CDtResultData resultData = ret[0] as CDtResultData;

                // Stays true on every path except the retry branch, where it is set to false
                // before returning.
                bool isFollowable = true;

                // Rename failed.
                if (DtResultType.Failure.Equals(resultData.Result))
                {
                    // Retry rename. Duplicate rename or Only illegal characters
                    if (DtRenameResultType.Retry.Equals(resultData.DetailData))
                    {
                        // Error dialog display
                        if (!string.IsNullOrEmpty(resultData.ErrorMessage))
                        {
                            // The message is shown before Retry is called, so the user sees why
                            // the name was rejected before the editor opens again.
                            CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                        }

                        // On this path IsEditMode is not cleared, so the item stays in edit mode
                        // and the user can correct the name, such as a duplicate or one made only
                        // of illegal characters.
                        this.RenameArgs.Retry();

                        // Rename retry.
                        this.m_folderItemWrapper.NotifyPropertyChanged("IsMonitoringFolder");
                        // The IsMonitoringFolder change notification above redraws the monitor
                        // state of the item still being edited; returning false here tells the
                        // caller not to follow the rename.
                        isFollowable = false;
                        return isFollowable;
                    }

                    // Process error, updateItem failed
                    if (!string.IsNullOrEmpty(resultData.ErrorMessage))
                    {
                        // Error dialog display
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                    }
                    else
                    {
                        // Follow the folder path when folder is not accessing.
                        CDtTreeItemViewModel oldTreeItem = this.NavigationTreeItem.GetChild(this.m_folderItemWrapper.Address);
                        // Only for renames started from the navigation list, with no error
                        // message, does the history point back at the still-existing tree item, so
                        // navigation stays on the folder that kept its old name.
                        if (this.IsRenameFromNavigation && oldTreeItem != null && oldTreeItem.ViewItem != null)
                        {
                            this.LogicViewModel.Agent.AddressHelper.SetHistories(oldTreeItem.ViewItem.Address, oldTreeItem.ViewItem.ViewItemInfoType);
                        }
                    }

                    // Every non-retry failure leaves edit mode here and returns true.
                    this.RenameArgs.TargetRenameItem.IsEditMode = false;

                    return isFollowable;
                }

                // From here on the rename succeeded, so editing ends before the tree and panes are
                // refreshed.
                this.RenameArgs.TargetRenameItem.IsEditMode = false;

                // A custom sort is switched off so the renamed item is placed by the normal sort
                // order instead of its old manual position.
                if (this.ExecuteAgent.Browser.Status.FileListData.Sort.EnabledCustomSort)
                {
                    this.ExecuteAgent.Browser.Status.FileListData.Sort.EnabledCustomSort = false;
                }

                // Finds the renamed node among the current node's children, refreshes the current
                // node's collection without recursion, then refreshes the renamed node's subtree
                // bottom-up through updateNaviObservableCollection. A node that is not found
                // leaves the tree as it is.
                foreach (CDtTreeItemViewModel item in this.NavigationTreeItem.ChildNodes)
                {
                    if (item.ViewItem.EqualsItem(this.m_folderItemWrapper))
                    {
                        this.UpdateNaviObservableCollection(this.NavigationTreeItem, false);
                        this.updateNaviObservableCollection(item);
                        break;
                    }
                }

                // Reinitialize the view monitor for the renamed folder.
                if (DtBrowserType.MainBrowser.Equals(this.ExecuteAgent.Browser.Type))
                {
                    // Once UpdateItem has replaced m_folderItemWrapper, this lookup uses the new
                    // address, so the view monitor is rebuilt for the node at the renamed path.
                    CDtTreeItemViewModel oldTreeItem = this.NavigationTreeItem.GetChild(this.m_folderItemWrapper.Address);
                    if (this.IsRenameFromNavigation && oldTreeItem != null && oldTreeItem.ViewItem != null)
                    {
                        // The monitor is cleared first, takes its polling and file-watcher
                        // switches from the cabinet's capability when one is available, and only
                        // then is re-initialized; otherwise it would keep the previous settings.
                        this.LogicViewModel.ViewMonitorManager.Clear(oldTreeItem);
                        if (this.Cabinet != null && this.Cabinet.CabinetCapability != null)
                        {
                            this.LogicViewModel.ViewMonitorManager.CanPolling = this.Cabinet.CabinetCapability.CanPolling;
                            this.LogicViewModel.ViewMonitorManager.CanFileSystemWatcher = this.Cabinet.CabinetCapability.CanFileSystemWatcher;
                        }

                        // DtFolderType.Empty is passed as the folder type for the re-initialized
                        // monitor.
                        this.LogicViewModel.ViewMonitorManager.Initialize(oldTreeItem, DtFolderType.Empty);
                    }
                }

                // ViewItemInfo was updated in place by UpdateItem, so it now matches the node
                // holding the new name; the first match settles the address-bar update and the
                // loop stops.
                foreach (CDtTreeItemViewModel item in this.NavigationTreeItem.ChildNodes)
                {
                    if (item.ViewItem.EqualsItem(this.ViewItemInfo))
                    {
                        // In the search pane the address bar takes the renamed item itself, gated
                        // by isUpdateAddressBar, and the search pane's current field is set to the
                        // item's new address.
                        if (DtPaneType.Search.Equals(this.m_executedPane))
                        {
                            IDtViewItemInfo clickedItem = item.ViewItem;
                            if (this.isUpdateAddressBar(clickedItem))
                            {
                                this.ExecuteAgent.AddressHelper.SetCurrentAddress(clickedItem);
                            }

                            CDtLogicViewModelUtility.SetSearchPaneCurrentField(this.LogicViewModel, item.ViewItem.Address);
                        }
                        else if (this.m_folderItemWrapper.IsSearchResult)
                        {
                            // A renamed search result outside the search pane leaves the address
                            // bar untouched.
                            break;
                        }
                        else
                        {
                            // In other panes the address bar shows the parent node rather than the
                            // renamed child, and is skipped when isUpdateAddressBar refuses it.
                            IDtViewItemInfo clickedItem = this.NavigationTreeItem.ViewItem;
                            if (!this.isUpdateAddressBar(clickedItem))
                            {
                                break;
                            }

                            this.LogicViewModel.Agent.AddressHelper.SetCurrentAddress(clickedItem);
                        }

                        break;
                    }
                }

                // Property Table display
                this.LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl();

                // This shows the overflow message for the file list when the result calls for it;
                // it is given the parent navigation node.
                CDtMessageDataCommon.ShowFileListViewOverflowMessage(resultData, this.OwnerWindowInfo, this.NavigationTreeItem);

                // For a rename from the navigation list, the parent's column layout, when one is
                // configured, and its display list type are reapplied, and the preview is
                // downloaded again, because the list view is rebuilt around that node.
                if (this.IsRenameFromNavigation)
                {
                    CDtColumnConfig columnConfig = this.LogicViewModel.CabinetPlugInDataManager.CabinetGridViewManager.GetGridView(this.NavigationTreeItem, this.LogicViewModel);
                    if (columnConfig != null)
                    {
                        this.ExecuteAgent.Browser.Status.FileListData.ColumnConfig = columnConfig;
                    }

                    this.ExecuteAgent.Browser.Status.FileListData.DisplayFileListType = this.ExecuteAgent.Browser.Status.FileListData.FileListType;
                    this.PreviewDownload();
                }

                // If Follow of Folder is ON, the directory moves to changed the folder.
                if (DtResultType.Success.Equals(resultData.Result) && this.CommandParameter != null)
                {
                    // When the command runs synchronously (IsSync), the folder path is followed
                    // here. The completion handler does the same only when IsSync is false, so a
                    // successful rename follows the path in one place.
                    CDtCommandParameter<CDtRenameArgs> commandParam = this.CommandParameter as CDtCommandParameter<CDtRenameArgs>;
                    if (commandParam != null && commandParam.Args != null && commandParam.Args.IsSync)
                    {
                        // After folder rename, keep status refresh complete.
                        this.followFolderPath();
                    }
                }

                return isFollowable;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CabinetFolderRenameComplete"), null);
            }
        }

        /// <summary>
        /// Execute rename command.
        /// </summary>
        public override void Execute()
        {
            // Subscribes the progress and completion handlers on every call, then lets the base
            // command start the worker. Calling it twice on the same instance would subscribe each
            // handler twice.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"), null);

                this.Worker.ProgressChanged += this.WorkerProgressChangedEventHandler;
                this.Worker.RunWorkerCompleted += this.WorkerRunWorkerCompletedEventHandler;

                // The handlers are attached before this call, so a worker that finishes at once
                // still reaches them.
                base.Execute();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"), null);
            }
        }

        /// <summary>
        /// This method is called when report progress changed.
        /// </summary>
        /// <param name="sender">Send object is method.</param>
        /// <param name="e">ProgressChangedEventArgs object.</param>
        protected override void WorkerProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("WorkerProgressChangedEventHandler"), null);

                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<ProgressChangedEventArgs>(e, "e");
                }

                // CompUpdate reports 100 percent when it is done. Only that report, for a
                // navigation rename with a navigation node selected, pushes the file-list
                // container so the list redraws for the renamed folder.
                if (e.ProgressPercentage == 100 && this.IsRenameFromNavigation && this.ExecuteAgent.Browser.Status.SelectedNavigationNode != null)
                {
                    this.ExecuteAgent.FileListHelper.PushContainerForItems();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("WorkerProgressChangedEventHandler"), null);
            }
        }

        /// <summary>
        /// This method is called when execute folder rename completed.
        /// </summary>
        /// <param name="sender">Send object is method.</param>
        /// <param name="e">RunWorkerCompletedEventArgs object.</param>
        protected override void WorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("WorkerRunWorkerCompletedEventHandler"), null);

                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }

                // The worker result is the same array that CabinetFolderRenameComplete reads;
                // element 0 is used here for messages and the follow decision.
                object[] resultData = e.Result as object[];
                CDtResultData result = resultData[0] as CDtResultData;

                // The return value is ignored. A retry result has already reopened the editor
                // inside this call before any message is shown below.
                this.CabinetFolderRenameComplete(resultData);

                // Informational messages gathered during the update, such as monitoring-icon
                // notices, are shown after the UI refresh.
                CDtCabinetActionCommandUtility.ShowMessageInformationData(this.OwnerWindowInfo.OwnerWindow, result);

                // If Follow of Folder is OFF, the directory moves to changed the folder.
                if (DtResultType.Success.Equals(result.Result))
                {
                    // Error dialog display [Display error at last]
                    if (result.ErrorType != DtResultErrorType.None)
                    {
                        // On success with a non-None ErrorType, for example a warning copied from
                        // the emphasis update in CompUpdate, the error dialog is shown last, after
                        // the other messages.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, result.ErrorMessageData);
                    }

                    if (this.CommandParameter != null)
                    {
                        CDtCommandParameter<CDtRenameArgs> commandParam = this.CommandParameter as CDtCommandParameter<CDtRenameArgs>;
                        // This is the asynchronous counterpart of the follow in
                        // CabinetFolderRenameComplete: it runs only when IsSync is false and the
                        // rename arguments are present.
                        if (commandParam != null && commandParam.Args != null && !commandParam.Args.IsSync)
                        {
                            // After folder rename, keep status refresh complete.
                            this.followFolderPath();
                        }
                    }
                }

                // Input error, Duplicate rename
                if (DtResultType.Failure.Equals(result.Result))
                {
                    // Only illegal characters or duplicate rename
                    if (DtRenameResultType.Retry.Equals(result.DetailData))
                    {
                        // Update property Table display
                        this.LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("WorkerRunWorkerCompletedEventHandler"), null);
            }
        }

        /// <summary>
        /// Reserve and unnecessory up-dates the rename folder.
        /// </summary>
        /// <returns>If Reserve and unnecessory up, return CDtResultData; If Reserve up, return null.</returns>
        protected override CDtResultData NameCheck()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("NameCheck"), null);

                // Property acquisition is stopped before the name is checked, so that background
                // work stops while the folder changes its name.
                if (this.LogicViewModel != null)
                {
                    this.LogicViewModel.PropertyAcquireManager.StopPropertyAcquireProcess();
                }

                // Update properties.
                CDtItemProperty folderNameItemProperty = new CDtItemProperty();
                // EditedNameCheck fills the new property object and returns the result; a
                // non-success ends the step early, but both exits return the same ResultData.
                this.ResultData = this.EditedNameCheck(DtItemType.FOLDER, folderNameItemProperty);
                if (!DtResultType.Success.Equals(this.ResultData.Result))
                {
                    return this.ResultData;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("NameCheck"), "Result = {0}", this.ResultData.Result);
            }

            return this.ResultData;
        }

        /// <summary>
        /// Create the item property list.
        /// </summary>
        protected override void CreateItemPropertyList()
        {
            // Builds the property list that MainUpdate writes: the name property is cloned from
            // the cabinet's basic properties without its value and given NewName. Single throws
            // unless exactly one basic property has that item key, so a cabinet without it, or
            // with it listed twice, fails here.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CreateItemPropertyList"), null);

                // Name
                CDtItemProperty createFolderName = this.Cabinet.BasicProperties.Single(x => x.Item == "Selnevel.elroVo.Name").CloneExceptValue();
                createFolderName.Value = this.NewName;
                this.Properties.Add(createFolderName);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CreateItemPropertyList"), "Result = {0}", this.ResultData.Result);
            }
        }

        /// <summary>
        /// Main update process.
        /// </summary>
        /// <returns>If Reserve and unnecessory up, return CDtResultData; If Reserve up, return null.</returns>
        protected override CDtResultData MainUpdate()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("MainUpdate"), null);

                // Update properties.
                this.ResultData = this.UpdateItemProperties(this.Properties, this.m_folderItem);
                // UpdateItemProperties writes the list built by CreateItemPropertyList onto the
                // original folder item, so that list must be filled first. On failure ResultData
                // is returned at once, and success returns the same object.
                if (!this.ResultData.Result.Equals(DtResultType.Success))
                {
                    return this.ResultData;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("MainUpdate"), "Result = {0}", this.ResultData.Result);
            }

            return this.ResultData;
        }

        /// <summary>
        /// Updates the cabinet information.
        /// </summary>
        /// <returns>Result data.</returns>
        protected override CDtResultData UpdateItem()
        {
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("UpdateItem"), null);

                // The old address is saved before anything is replaced; the child rewrite, the
                // search-result lookup, the log and followFolderPath all compare against it later.
                this.m_oldLocation = this.m_folderItemWrapper.Address;
                // The new location is the old one cut at the last case-insensitive occurrence of
                // the old name, plus the new name. Example: location "D:\\Cab\\Docs\\Old", old
                // name "old", new name "New": index 12, Remove(12) keeps "D:\\Cab\\Docs\\", result
                // "D:\\Cab\\Docs\\New". If the old name is not found, index is -1 and Remove
                // throws ArgumentOutOfRangeException, which the ArgumentException handler turns
                // into a failure.
                int index = this.m_folderItem.Location.LastIndexOf(this.OldName, StringComparison.OrdinalIgnoreCase);
                CDtFolderItem rootFolderItem = CDtCommonDataUtility.CreateFolderItem(this.m_folderItem.Location.Remove(index) + this.NewName);

                // Clear the view monitor of the old folder.
                CDtTreeItemViewModel oldTreeItem = this.NavigationTreeItem.GetChild(this.m_folderItemWrapper.Address);
                // For a navigation rename the monitor of the node at the old address is cleared
                // while that node can still be found by its old address; the view monitor manager
                // is only touched when it exists.
                if (this.IsRenameFromNavigation && oldTreeItem != null && oldTreeItem.ViewItem != null)
                {
                    if (this.LogicViewModel.IsExistenceOfViewMonitorManager)
                    {
                        this.LogicViewModel.ViewMonitorManager.Clear(oldTreeItem);
                    }
                }

                // Update Monitor Target List
                if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type) && this.Cabinet != null
                    && CDtUserSettings.SystemSettingXmlDocument.IsEventMonitor && oldTreeItem != null && oldTreeItem.ViewItem != null)
                {
                    string oldPath = oldTreeItem.ViewItem.Address;
                    // Only a folder registered as a monitor target under the root node triggers
                    // the main browser's document-monitor update. It is posted with BeginInvoke,
                    // so it runs later and does not hold up this step; it gets false, the old path
                    // and the cabinet address.
                    if (CDtMoniTargetHandlerManager.Instance.IsMonitorTarget(this.RootNode.Address, oldPath))
                    {
                        Delegate updateDocumentMonitorEvent = this.LogicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorEventDelegate;
                        if (updateDocumentMonitorEvent != null)
                        {
                            this.LogicViewModel.Agent.BeginInvoke(updateDocumentMonitorEvent, false, oldPath, this.Cabinet.Address);
                        }
                    }
                }

                // The renamed folder is read back from the cabinet at the new location with the
                // current thumbnail request, so the wrapper carries the cabinet's fresh data
                // rather than an edited copy.
                CDtFolderItemWrapper item = CDtFolderItemWrapper.CreateInstance(
                                                    this.Cabinet.GetItem(
                                                        this.Cabinet.ExtensionProperties,
                                                        this.ThumbnailsRequest,
                                                        rootFolderItem) as CDtFolderItem,
                                                    this.ThumbnailsRequest,
                                                    this.Cabinet);

                // The clicked item is updated in place rather than replaced, so views holding it
                // see the new data; its monitor, auto-execution and suspended flags are then
                // recomputed for the new address.
                this.ViewItemInfo.UpdateData(item);

                CDtDefines.Logger.LogComment(15u, "CDtMonitorTargetHandler:GetMonitorTargetType {0} at {1}", item.Address, this.GetType().Name + "." + CIwLogger.GetMethodName("UpdateItem"));

                ((this.ViewItemInfo as CDtFolderItemWrapper) as CDtFolderItemWrapper).MonitorTargetType = CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(this.RootNode.Address, item.Address);

                // Update autoexecution target list
                ((this.ViewItemInfo as CDtFolderItemWrapper) as CDtFolderItemWrapper).AutoExecutionType = CDtAutoExecutionFolderManager.Instance.GetAutoExecutionType(this.RootNode.Address, item.Address);

                (this.ViewItemInfo as CDtFolderItemWrapper).IsSuspended = CDtAutoExecutionFolderManager.Instance.GetIsSuspendedStatus(this.RootNode.Address, item.Address);

                // isUpdateParentFolder records that a monitoring-icon message was already taken
                // from the search-list node, so the icon message for the renamed item is not added
                // a second time.
                CDtMessageInformation resultInformation = null;
                bool isUpdateParentFolder = false;

                // A renamed search result also has a matching node in the search list under the
                // old address; that node is refreshed from a second read of the cabinet, using a
                // thumbnail request built from the agent's settings.
                if (this.m_folderItemWrapper.IsSearchResult)
                {
                    foreach (CDtTreeItemViewModel searchListNode in this.NavigationTreeItem.ChildNodes)
                    {
                        CDtFolderItemWrapper folderItemWrapper = searchListNode.ViewItem as CDtFolderItemWrapper;
                        if (folderItemWrapper != null && this.m_oldLocation.Equals(folderItemWrapper.Address, StringComparison.OrdinalIgnoreCase))
                        {
                            CDtThumbnailsRequest thumbnailsRequest = CDtCabinetActionCommandUtility.SetThumbnailRequestValue(this.LogicViewModel.Agent);
                            CDtFolderItemWrapper updateFolderItem = CDtFolderItemWrapper.CreateInstance(
                                                                        this.Cabinet.GetItem(
                                                                            this.Cabinet.ExtensionProperties,
                                                                            thumbnailsRequest,
                                                                            rootFolderItem) as CDtFolderItem,
                                                                        thumbnailsRequest,
                                                                        this.Cabinet);
                            // The cast picks the IDtMonitorTargetViewItem overload of UpdateData
                            // for the search-list node.
                            folderItemWrapper.UpdateData((IDtMonitorTargetViewItem)updateFolderItem);
                            resultInformation = CDtMonitorTargetUpdate.UpdateMonitoringFolderIcon(this.Cabinet.Address, folderItemWrapper);
                            // A null icon result stops the search without setting
                            // isUpdateParentFolder, so the renamed item's own icon message can
                            // still be added below.
                            if (resultInformation == null)
                            {
                                break;
                            }

                            resultData.AddMessageInformationList(resultInformation);
                            isUpdateParentFolder = true;
                            break;
                        }
                    }
                }

                resultInformation = CDtMonitorTargetUpdate.UpdateMonitoringFolderIcon(this.Cabinet.Address, item);
                // The renamed item's icon is always updated; its message is added only when the
                // search-list node did not already add one.
                if (resultInformation != null && !isUpdateParentFolder)
                {
                    resultData.AddMessageInformationList(resultInformation);
                }

                // Keep the search result flag on the renamed folder.
                bool isSearchResult = this.m_folderItemWrapper.IsSearchResult;
                // From here on m_folderItemWrapper is the re-read wrapper; the completion code,
                // CompUpdate and followFolderPath take the new address from it. IsSearchResult is
                // copied over first, because the freshly created wrapper would otherwise lose it.
                this.m_folderItemWrapper = item;
                item.IsSearchResult = isSearchResult;

                CDtDefines.Logger.LogComment(15u, "CDtMonitorTargetHandler:GetMonitorTargetType {0} at {1}", item.Address, this.GetType().Name + "." + CIwLogger.GetMethodName("UpdateItem"));

                this.m_folderItemWrapper.MonitorTargetType = CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(this.RootNode.Address, item.Address);

                // Update autoexecution target list
                this.m_folderItemWrapper.AutoExecutionType = CDtAutoExecutionFolderManager.Instance.GetAutoExecutionType(this.RootNode.Address, item.Address);
                this.m_folderItemWrapper.IsSuspended = CDtAutoExecutionFolderManager.Instance.GetIsSuspendedStatus(this.RootNode.Address, item.Address);

                // Runs only after the swap above, because updateItemLocations finds the node by
                // comparing against the new wrapper and rewrites children from m_oldLocation to
                // its address.
                this.updateItemLocations();
                return resultData;
            }
            catch (FileNotFoundException fileNotFoundException)
            {
                // This catch comes before the IOException catch because FileNotFoundException
                // derives from IOException; in the other order it would never be reached.
                CDtDefines.Logger.LogErrorException(fileNotFoundException);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(fileNotFoundException, "MG_BRW_0001", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
            }
            catch (IOException ioException)
            {
                CDtDefines.Logger.LogErrorException(ioException);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ioException, "MG_BRW_0001", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
            }
            catch (ArgumentException argException)
            {
                CDtDefines.Logger.LogErrorException(argException);
                resultData.Result = DtResultType.Failure;
                // This also catches the ArgumentOutOfRangeException from Remove when the old name
                // is missing from the location.
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(argException, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
            }
            catch (CDtMonitorTargetSettingException monitorTargetSettingException)
            {
                CDtDefines.Logger.LogErrorException(monitorTargetSettingException);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(monitorTargetSettingException, "MG_BRW_0001", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
            }
            catch (CDtMonitorXmlLoadException monitorXmlLoadException)
            {
                CDtDefines.Logger.LogErrorException(monitorXmlLoadException);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Warning;
                // The return code is formatted as at least three digits to build the error-code
                // key; for example, a code of 7 becomes "007".
                string errorCode = string.Format(Thread.CurrentThread.CurrentCulture, "{0:D3}", monitorXmlLoadException._ReturnCode);
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(monitorXmlLoadException, "MG_NTF_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(errorCode));
            }
            catch (CDtInvalidItemNameException itemNameException)
            {
                // Invalid cabinet name exception.
                CDtDefines.Logger.LogErrorException(itemNameException);
                resultData.Result = DtResultType.Failure;
                // Only an invalid name marks the result as Retry, which makes
                // CabinetFolderRenameComplete reopen the editor and the completion handler refresh
                // the property pane.
                resultData.DetailData = DtRenameResultType.Retry;
                resultData.ErrorType = DtResultErrorType.Warning;
                resultData.ErrorMessageData = itemNameException.DisplayMessageData;
            }
            catch (CDtTextMaxLengthOverException ex)
            {
                // String size over exception.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Warning;
                resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        ex, "MG_FLV_0049",
                        ex.FolderNameMaxLength,
                        ex.FileNameMaxLength,
                        CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtAddressMaxLengthOverException addressMaxLengthOverException)
            {
                // Address size over exception.
                CDtDefines.Logger.LogErrorException(addressMaxLengthOverException);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Warning;
                resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        addressMaxLengthOverException, "MG_FLV_0046",
                        addressMaxLengthOverException.AddressMaxLength,
                        CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(
                            addressMaxLengthOverException.HexadecimalErrorCode));
            }
            finally
            {
                // Each exception path falls through to the final return with Result set to
                // Failure, so the caller never sees the exception itself.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("UpdateItem"), "Result = {0}", resultData.Result);
            }

            return resultData;
        }

        /// <summary>
        /// Update complete process.
        /// </summary>
        /// <returns>If Reserve and unnecessory up, return CDtResultData; If Reserve up, return null.</returns>
        protected override CDtResultData CompUpdate()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CompUpdate"), null);

                // Emphasis cleanup and the file-list reload run only for renames from the
                // navigation list.
                if (this.IsRenameFromNavigation)
                {
                    CDtResultData monitorResultData = CDtMonitorTargetUpdate.UpdateAndClearEmphasisState(this.LogicViewModel);
                    if (monitorResultData != null && monitorResultData.MessageInformationList != null && monitorResultData.MessageInformationList.Count > 0)
                    {
                        // Only the first message from the emphasis update is kept.
                        this.ResultData.AddMessageInformationList(monitorResultData.MessageInformationList[0]);
                    }

                    // A result that carries DetailData passes its error type and message on to
                    // ResultData, so the completion handler shows them after the success messages.
                    if (monitorResultData.DetailData != null)
                    {
                        this.ResultData.ErrorType = monitorResultData.ErrorType;
                        this.ResultData.ErrorMessageData = monitorResultData.ErrorMessageData;
                    }

                    // The list is reloaded for the new address only when updateItemLocations found
                    // the renamed node and that node already holds file-list items. An empty or
                    // never-loaded list is left for normal loading.
                    if (this.m_updateTreeItem != null && this.m_updateTreeItem.FileListItems != null && this.m_updateTreeItem.FileListItems.Count != 0)
                    {
                        // Update file/folder lists
                        CDtGetItemListCommon.GetItemList(this.LogicViewModel, this.Cabinet, this.m_updateTreeItem, this.Worker, this.ThumbnailsRequest, this.ResultData, this.m_folderItemWrapper.Address, true, null);
                        // In synchronous runs the progress handler is subscribed here as well, so
                        // the 100 percent report just below reaches
                        // WorkerProgressChangedEventHandler and pushes the file-list container.
                        if (this.IsRunWorkerSync)
                        {
                            // RemoveWholeContainerForItems method is control method for Arrange Icon operation.
                            this.Worker.ProgressChanged += this.WorkerProgressChangedEventHandler;
                        }
                    }
                }

                // The log records the old location and the new name; the 100 percent progress
                // report comes after it, as the last action of this step.
                CDtDefines.Logger.LogComment(15u, "FolderRename:{0} -> {1} at {2}", this.m_oldLocation, this.NewName, this.GetType().Name + "." + CIwLogger.GetMethodName("CompUpdate"));

                ((BackgroundWorker)this.Worker).ReportProgress(100);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CompUpdate"), "Result = {0}", this.ResultData.Result);
            }

            return this.ResultData;
        }

        /// <summary>
        /// Update the item locations.
        /// </summary>
        private void updateItemLocations()
        {
            // Update navi items.
            foreach (CDtTreeItemViewModel item in this.NavigationTreeItem.ChildNodes)
            {
                // The renamed node is found by comparing its view item with the swapped-in
                // wrapper; only the first match is handled. If none matches, m_updateTreeItem is
                // not set and CompUpdate skips the list reload.
                if (item.ViewItem.EqualsItem(this.m_folderItemWrapper))
                {
                    // Stored so that CompUpdate can reload this node's file list once the rename
                    // is complete.
                    this.m_updateTreeItem = item;
                    this.updateChildrenFolderItemLocation(item);
                    this.updateChildrenFileItemLocation(item);
                    // Only this node's cached file items are rewritten here; folder children are
                    // handled recursively by the call above.
                    return;
                }
            }
        }

        /// <summary>
        /// Update the child folders.
        /// </summary>
        /// <param name="i_targetTreeItem">Target tree item.</param>
        private void updateChildrenFolderItemLocation(CDtTreeItemViewModel i_targetTreeItem)
        {
            // The walk is depth-first and rewrites the deepest folders first; non-folder nodes and
            // their subtrees are skipped.
            foreach (CDtTreeItemViewModel item in i_targetTreeItem.ChildNodes)
            {
                CDtFolderItemWrapper folderItem = item.ViewItem as CDtFolderItemWrapper;
                if (folderItem != null)
                {
                    // The recursion runs before this node is changed, so every descendant is
                    // rewritten from the same m_oldLocation prefix to the renamed address.
                    this.updateChildrenFolderItemLocation(item);

                    CDtDefines.Logger.LogComment(15u, "CDtMonitorTargetHandler:GetMonitorTargetType {0} at {1}", folderItem.Address, this.GetType().Name + "." + CIwLogger.GetMethodName("updateChildrenFolderItemLocation"));
                    // After the address is rewritten, the monitor target type, auto-execution type
                    // and suspended status are looked up again, because all three are keyed by
                    // address.
                    folderItem.UpdateItemLocation(this.m_oldLocation, this.m_folderItemWrapper.Address);
                    folderItem.MonitorTargetType = CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(this.RootNode.Address, folderItem.Address);

                    // Update autoexecution target list
                    folderItem.AutoExecutionType = CDtAutoExecutionFolderManager.Instance.GetAutoExecutionType(this.RootNode.Address, folderItem.Address);
                    folderItem.IsSuspended = CDtAutoExecutionFolderManager.Instance.GetIsSuspendedStatus(this.RootNode.Address, folderItem.Address);
                }
            }
        }

        /// <summary>
        /// Update the item collection.
        /// </summary>
        /// <param name="i_targetTreeItem">Target tree item.</param>
        private void updateNaviObservableCollection(CDtTreeItemViewModel i_targetTreeItem)
        {
            // Refreshes the observable collections bottom-up: children that are folders first,
            // then the node itself, so each parent is refreshed after its subtree.
            foreach (CDtTreeItemViewModel item in i_targetTreeItem.ChildNodes)
            {
                if (item.ViewItem is CDtFolderItemWrapper)
                {
                    this.updateNaviObservableCollection(item);
                }
            }

            // Update navigation tree collection
            this.UpdateNaviObservableCollection(i_targetTreeItem);
        }

        /// <summary>
        /// Update the child files.
        /// </summary>
        /// <param name="i_targetTreeItem">Target tree item.</param>
        private void updateChildrenFileItemLocation(CDtTreeItemViewModel i_targetTreeItem)
        {
            // Only items in the node's FileInfos cache that are file wrappers are moved to the new
            // location; the cabinet is passed so each file can rebuild its location data.
            foreach (IDtViewItemInfo item in i_targetTreeItem.CacheItems.FileInfos)
            {
                CDtFileItemWrapper fileItem = item as CDtFileItemWrapper;
                if (fileItem != null)
                {
                    fileItem.UpdateItemLocation(this.m_oldLocation, this.m_folderItemWrapper.Address, this.Cabinet);
                }
            }
        }

        /// <summary>
        /// If address bar clears, inactive condition.
        /// </summary>
        /// <param name="i_viewItemInfo">clicked item.</param>
        /// <returns>True update address bar.</returns>
        private bool isUpdateAddressBar(IDtViewItemInfo i_viewItemInfo)
        {
            // Defaults to true, so a null item or a selected Campaign tab always allows the
            // address bar update.
            bool isUpdateAddressBar = true;
            if (i_viewItemInfo != null)
            {
                // If the Campaign tab is not selected
                if (!DtTabId.Campaign.Equals(this.ExecuteAgent.Browser.Status.SelectedNavigationTab.Id))
                {
                    // The update is allowed only when the item's kind matches the fax-library
                    // state: a non-search item with the fax library active gives false, a search
                    // item with it inactive gives false, and the other two combinations give true.
                    CDtSearchItemWrapper searchItemWrapper = i_viewItemInfo as CDtSearchItemWrapper;
                    bool isFaxLibraryActive = this.ExecuteAgent.NavigationHelper.IsFaxLibraryActive;
                    if (searchItemWrapper == null)
                    {
                        if (isFaxLibraryActive)
                        {
                            isUpdateAddressBar = false;
                        }
                    }
                    else if (!isFaxLibraryActive)
                    {
                        isUpdateAddressBar = false;
                    }
                }
            }

            return isUpdateAddressBar;
        }

        /// <summary>
        /// Follow the folder path.
        /// </summary>
        private void followFolderPath()
        {
            // Following is limited to the main browser and the folder browser dialog; other
            // browser types, or a missing agent or browser, do nothing.
            if (this.ExecuteAgent != null && this.ExecuteAgent.Browser != null)
            {
                if (DtBrowserType.MainBrowser.Equals(this.ExecuteAgent.Browser.Type)
                    || DtBrowserType.FolderBrowserDialog.Equals(this.ExecuteAgent.Browser.Type))
                {
                    // All three checks use the old location, because the action-folder, monitor
                    // and auto-execution settings still point at the path from before the rename.
                    bool isFollowActionFolder = CDtCabinetCommandUtility.IsCheckFollowActionFolder(this.LogicViewModel, this.m_oldLocation);
                    bool isFollowMonitorTarget = CDtCabinetCommandUtility.IsCheckFollowMonitorTarget(this.m_oldLocation);
                    bool isFollowAutoExecutionTarget = CDtCabinetCommandUtility.IsCheckFollowAutoExecutionTarget(this.m_oldLocation);
                    // If any of the three checks holds, one call moves the matching settings from
                    // the old path to the new wrapper's address in the cabinet. The flags tell the
                    // helper which kinds of setting to move.
                    if (isFollowActionFolder || isFollowMonitorTarget || isFollowAutoExecutionTarget)
                    {
                        CDtCabinetCommandUtility.FollowFolderPath(this.LogicViewModel, this.m_oldLocation, this.m_folderItemWrapper.Address, this.Cabinet.Address, isFollowMonitorTarget, isFollowActionFolder, isFollowAutoExecutionTarget, this.ExecuteAgent.Browser.Type);
                    }
                }
            }
        }
    }
}
