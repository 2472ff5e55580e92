/*
 * Lists the contents of one site as a cancellable background command built on the folder/file list
 * command. The constructors store the site and attach the progress handler to the inherited
 * worker. Execute cancels other list-get commands, may sync the custom sort, and then starts the
 * worker. The overrides ConnectedLibrary and GetItemList supply the site-specific steps.
 * ConnectedLibrary connects the root node and applies the site column layout on first connection.
 * GetItemList fetches the items and pushes them to the navigation file list view through
 * LogicViewModel.Agent.Invoke, followed by a 100 percent progress report.
 */
using System;
using System.ComponentModel;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// The command to list all items in the specified site
    /// </summary>
    public class CDtSiteListGetCommand : CDtFolderFileListGetCommand
    {
        /// <summary>
        /// Object of site
        /// </summary>     
        private CDtSite m_site;

        /// <summary>
        /// Constructor of CDtSiteListGetCommand
        /// </summary>
        /// <param name="i_logicViewModel">Logic ViewModel</param>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <param name="i_selectedNavigationTreeItem">Selected item</param>
        /// <param name="i_site">Site</param>
        public CDtSiteListGetCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_selectedNavigationTreeItem, CDtSite i_site)
            : base(i_logicViewModel, i_commandParameter, i_selectedNavigationTreeItem)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                // The site stored here drives both EqualListGetTarget and the address passed to
                // GetSiteItemList.
                m_site = i_site;
                // Progress reports from GetItemList, which carry the navigation tree item, reach
                // ListGetWorkerProgressChangedEventHandler through this subscription.
                Worker.ProgressChanged += ListGetWorkerProgressChangedEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }

        /// <summary>
        /// Constructor of CDtSiteListGetCommand
        /// </summary>
        /// <param name="i_logicViewModel">Logic ViewModel</param>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <param name="i_selectedNavigationTreeItem">Selected item</param>
        /// <param name="i_site">Site</param>
        /// <param name="i_completedEventHandler">Completed event handler</param>
        public CDtSiteListGetCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_selectedNavigationTreeItem, CDtSite i_site, RunWorkerCompletedEventHandler i_completedEventHandler)
            : base(i_logicViewModel, i_commandParameter, i_selectedNavigationTreeItem)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                m_site = i_site;
                // Only this overload records a completion handler and sets IsRoot to true; the
                // other constructors leave IsRoot as the base class sets it.
                FolderFileListGetWorkerCompletedEventHandler = i_completedEventHandler;

                Worker.ProgressChanged += ListGetWorkerProgressChangedEventHandler;
                IsRoot = true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }

        /// <summary>
        /// Constructor of CDtSiteListGetCommand
        /// </summary>
        /// <param name="i_logicViewModel">Logic ViewModel</param>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <param name="i_selectedNavigationTreeItem">Selected item</param>
        /// <param name="i_site">Site</param>
        /// <param name="i_isAddressUpdate">Address Update will be if true, file list only be updated if false.</param>
        public CDtSiteListGetCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_selectedNavigationTreeItem, CDtSite i_site, bool i_isAddressUpdate)
            : this(i_logicViewModel, i_commandParameter, i_selectedNavigationTreeItem, i_site)
        {
            // Chains to the four-argument constructor first, so the site and progress handler are
            // already set. Start and end are therefore logged once by each constructor.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
                IsAddressUpdate = i_isAddressUpdate;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }

        /// <summary>
        /// Process executing command
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
                // Other executing commands of the list-get types are cancelled first, with this
                // command passed to the invoker alongside them.
                LogicViewModel.ActionCommandInvoker.CancelExecutingActionCommand(CDtActionCommandInvokerUtility.ListGetActionCommandTypes, this);
                
                const DtCommandId CREATE_FOLDER = DtCommandId.CMD_CBNT_CREATE_FOLDER;
                const DtCommandId RENAME = DtCommandId.CMD_CBNT_RENAME_FOLDER;
                const DtCommandId PASTE = DtCommandId.CMD_CBNT_PASTE_FOLDER;
                const DtCommandId DELETE = DtCommandId.CMD_CBNT_DELETE_FOLDER;
                // After a folder create, rename, paste or delete, the custom sort for the
                // navigation tree item is synced before the listing starts.
                if (CREATE_FOLDER.Equals(CommandParameter.CallingId) ||
                    RENAME.Equals(CommandParameter.CallingId) ||
                    PASTE.Equals(CommandParameter.CallingId) ||
                    DELETE.Equals(CommandParameter.CallingId))
                {
                    CDtItemSortCommon.SyncCustomSort(LogicViewModel.Agent, NavigationTreeItem);
                }  
                CDtLogicViewModelUtility.SetAddressExpandingMode(LogicViewModel, true, true);
                // The cancel flag is reset before the worker starts, so a previous cancellation
                // does not carry into this run.
                IsActionCommandCanceled = false;
                // DoWork is subscribed here rather than in a constructor, and the worker then runs
                // asynchronously, so Execute returns before the list is loaded.
                Worker.DoWork += DoGetItemListWorkEventHandler;
                Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }

        /// <summary>
        /// Check whether specified item is target of this get command.
        /// </summary>
        /// <param name="i_viewItemInfo">View item info.</param>
        /// <returns>true if specified item is target of this get command.</returns>
        public override bool EqualListGetTarget(IDtViewItemInfo i_viewItemInfo)
        {
            // Returns false for null; otherwise the comparison is delegated to the item's
            // EqualsItem against the stored site.
            var target = false;
            if (i_viewItemInfo != null)
            {
                target = i_viewItemInfo.EqualsItem(m_site);
            }
            return target;
        }

        /// <summary>
        /// Log on to library.
        /// </summary>
        /// <returns>Result[0] :SUCCEED/FAILED[error message]</returns>
        protected override CDtResultData ConnectedLibrary()
        {
            var resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
                // An already connected root node skips both connecting and the column setup, and
                // the fresh resultData is returned as created.
                if (!RootNode.IsConnected)
                {
                    var connectionResult = RootNode.Connect(OwnerWindowInfo, LogicViewModel);

                    // A non-success connection result is copied field by field, so the caller sees
                    // the same result, message, error type and detail data.
                    if (!DtResultType.Success.Equals(connectionResult.Result))
                    {
                        resultData.Result = connectionResult.Result;
                        resultData.ErrorMessageData = connectionResult.ErrorMessageData;
                        resultData.ErrorType = connectionResult.ErrorType;
                        resultData.DetailData = connectionResult.DetailData;
                        return resultData;
                    }

                    // Cancellation is checked only after Connect returns, so a cancel requested
                    // during connection still lets it finish before the canceled result is
                    // returned.
                    if (Worker.CancellationPending)
                    {
                        CDtCabinetUtility.SetCommandCanceledResultData(resultData);
                        return resultData;
                    }
                    // Through the Agent, the site grid view from the plug-in data manager becomes
                    // the file list column configuration, and DisplayFileListType is copied from
                    // FileListType.
                    LogicViewModel.Agent.Invoke(
                                new ListViewFormatSettingDelegate(() =>
                                    {
                                        LogicViewModel.Agent.Browser.Status.FileListData.ColumnConfig =
                                           LogicViewModel.CabinetPlugInDataManager.SiteGridViewManager.
                                               GetGridView(null, null);
                                        LogicViewModel.Agent.Browser.Status.FileListData.DisplayFileListType =
                                            LogicViewModel.Agent.Browser.Status.FileListData.FileListType;
                                    }));
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", resultData.Result);
            }
            return resultData;
        }

        /// <summary>
        /// Get item list of specified site.
        /// </summary>
        /// <returns>Result[0]:SUCCEED/FAILED 0</returns>
        protected override CDtResultData GetItemList()
        {
            var resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                // The site's Address is passed as the site id to the item fetch, which writes its
                // outcome into resultData.
                var siteId = m_site.Address;
                CDtGetItemListCommon.GetSiteItemList(
                    LogicViewModel, m_site, NavigationTreeItem, Worker, ThumbnailsRequest, resultData, siteId);

                // An error from the fetch is returned as is; cancellation is checked only when the
                // fetch did not fail.
                if (DtResultType.Error.Equals(resultData.Result))
                {
                    return resultData;
                }

                if (Worker.CancellationPending)
                {
                    CDtCabinetUtility.SetCommandCanceledResultData(resultData);
                    return resultData;
                }

                // UpdateNavigationFileListView is invoked through the Agent with the tree item,
                // null and true. The progress report of 100 that follows hands the same tree item
                // to the progress handler attached in the constructors.
                LogicViewModel.Agent.Invoke(
                    new UpdateNavigationFileListViewWithSortSettingDelegate(UpdateNavigationFileListView),
                    NavigationTreeItem, null, true);
                Worker.ReportProgress(100, NavigationTreeItem);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", resultData.Result);
            }
            return resultData;
        }
    }
}
