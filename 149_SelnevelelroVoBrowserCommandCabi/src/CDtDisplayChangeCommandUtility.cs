/*
 * Reacts to a change of the selected navigation tree node and to address bar navigation by
 * refreshing the main window and queuing list-get commands. A selection handler records the new
 * address, calls UpdateMainWindow to choose a column configuration, file list type, thumbnail kind
 * and preview cancel mode by the node's exact view item type, and then calls UpdateItemList to
 * push the matching list-get action command. UpdateItemList stores the logic view model in a
 * static field, which FolderFileListGetWorkerCompletedEventHandler later reads to apply the
 * success, failure or cancel result and the log-on user name. The address expand methods resolve a
 * typed address to a root tree node, then push an address expand command or open the item as a
 * file, showing a message box when resolution fails.
 */
namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    #region using
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Reflection;
    using System.Security;
    using System.Windows.Data;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.BrowserLib;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Selnevel.elroVo.Browser.ViewModel.UI;
    using Selnevel.elroVo.Common.Data;
    #endregion

    /// <summary>
    /// Stateless apart from one static field; every entry point takes the logic view model
    /// explicitly, except the worker completion handler, which must rely on the field.
    /// </summary>
    public static class CDtDisplayChangeCommandUtility
    {
        #region Private Fields
        /// <summary>
        /// Last logic view model given to UpdateItemList; the list-get completion handler has no
        /// other way to reach it, so it must be set before any command that carries that handler is
        /// pushed, and a later UpdateItemList call for another view model replaces it.
        /// </summary>
        private static CDtLogicViewModel s_logicViewModel = null;
        #endregion

        /// <summary>
        /// Handles a selection change in the cabinet tree: with no selected node it only blanks the
        /// window (and only on a tab change), otherwise it sets the address, may clear thumbnail
        /// work, updates the main window, queues the list-get, sets the user name and runs the
        /// crawl-scope dialog post-processing.
        /// </summary>
        internal static void SelectedNavigationNodeCommon(CDtCommandParameter i_commandParameter, bool i_isTabChanged, CDtLogicViewModel i_logicViewModel)
        {
            try
            {
                // Start and end are logged with the declaring type and method name; the finally
                // block guarantees the end entry even on an early return or exception.
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), string.Empty);
                // The node is read from browser status, so the caller must have updated
                // SelectedNavigationNode before invoking this handler.
                CDtTreeItemViewModel navigationDirectoryItem = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                // A null selection leaves the address, list and user name untouched unless the tab
                // itself changed.
                if (null == navigationDirectoryItem)
                {
                    if (i_isTabChanged)
                    {
                        // Any running list-get is cancelled first so a late result cannot
                        // repopulate the window that is about to be blanked.
                        cancelListGetCommand(i_logicViewModel);
                        CDtLogicViewModelUtility.UpdateByBlankWindow(i_logicViewModel, null, true);
                    }

                    return;
                }

                // The address bar is updated before any list work starts, so it reflects the new
                // node even if the list-get later fails.
                i_logicViewModel.Agent.AddressHelper.SetCurrentAddress(navigationDirectoryItem.ViewItem);

                // Only sites, cabinets and folders drop queued thumbnails; other node kinds such
                // as the recycle bin keep their thumbnail queue.
                if (navigationDirectoryItem.ViewItem is CDtCabinet ||
                    navigationDirectoryItem.ViewItem is CDtSite ||
                    navigationDirectoryItem.ViewItem is CDtFolderItemWrapper)
                {
                    // The thumbnail manager is touched only when it exists, as this handler can
                    // run in browsers that have none.
                    if (i_logicViewModel.IsExistenceOfThumbnailManager == true)
                    {
                        i_logicViewModel.ThumbnailManager.ClearThumbQ(i_commandParameter.BrowserType);
                    }
                }

                // The main window step sets the column configuration and sort comparer that the
                // list-get queued next relies on, so these two calls must stay in this order;
                // passing false means group lists are not forced to refresh.
                UpdateMainWindow(i_logicViewModel, navigationDirectoryItem);
                UpdateItemList(i_commandParameter, navigationDirectoryItem, false, i_logicViewModel);

                // Runs immediately from the tree node; the list-get completion handler may
                // overwrite the same status value later.
                SetLogOnUserName(navigationDirectoryItem, i_logicViewModel);

                // Must run after the list update; it only has effect in the crawl-scope dialog.
                postProcessForEventHandler(navigationDirectoryItem, i_logicViewModel);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), string.Empty);
            }
        }

        /// <summary>
        /// Post process for Event Handler
        /// </summary>
        /// <param name="selectedItem">Navigation tree selected item</param>
        /// <param name="i_logicViewModel">ViewModel of logic layer</param>
        private static void postProcessForEventHandler(CDtTreeItemViewModel selectedItem, CDtLogicViewModel i_logicViewModel)
        {
            // Any exception in this post-processing is caught and ignored, so a failure here never
            // interrupts the selection change that has already been applied.
            try
            {
                // Only the crawl scope setting dialog marks the root node that contains the
                // selection and swaps the exclude-folder list; every other browser type skips all
                // of this.
                if (DtBrowserType.FolderBrowserDBManagerCrawlScopeSetDialog.Equals(i_logicViewModel.Agent.Browser.Type))
                {
                    // A node without a root node gives nothing to mark.
                    if (selectedItem.RootNode != null)
                    {
                        // The browser must also be a folder browser dialog view model, since the
                        // exclude-folder list is set through it.
                        CDtFolderBrowserDialogViewModel viewModel = i_logicViewModel.Agent.Browser as CDtFolderBrowserDialogViewModel;
                        if (viewModel != null)
                        {
                            CDtTreeItemViewModel currentRootNode = selectedItem.RootNode;
                            // The cabinet tab's navigation data supplies the full set of root
                            // nodes to scan.
                            CDtNavigationTreeData treeData = i_logicViewModel.Agent.NavigationHelper.GetNavigationData(DtTabId.CabinetTab) as CDtNavigationTreeData;
                            if (treeData != null)
                            {
                                // Clears IsSelectedWithIn on every other root and raises the
                                // change notification so the tree redraws; each cleared root also
                                // resets the exclude list to a fresh empty collection.
                                foreach (CDtTreeItemViewModel node in treeData.RootNodes)
                                {
                                    // Turn off the flag of all nodes except for current selected node.
                                    if (node != currentRootNode && node.IsSelectedWithIn == true)
                                    {
                                        node.IsSelectedWithIn = false;
                                        node.AllPropertyChanged(@"IsSelectedWithIn");
                                        viewModel.SetCrawlExcludeFolderListItems(new ObservableCollection<CDtCrawlExcludeFolderData>());
                                    }
                                }
                            }

                            // The current root is marked and its exclude list loaded only when it
                            // was not marked yet, so reselecting a node under the same root keeps
                            // the list as it is.
                            if (currentRootNode.IsSelectedWithIn == false)
                            {
                                currentRootNode.IsSelectedWithIn = true;
                                currentRootNode.AllPropertyChanged(@"IsSelectedWithIn");

                                // Change Crawl Exclude Folder List values.
                                viewModel.SetCrawlExcludeFolderListItems(currentRootNode.DBManagerCrawlScopeSettingDialogData.GetCrawlExcludeFolder(currentRootNode.ViewItem.Address) as ObservableCollection<CDtCrawlExcludeFolderData>);
                                // Set order by FolderCrawlingPath(above comparing duplicate path).
                                ListCollectionView view = CollectionViewSource.GetDefaultView((viewModel as CDtWindowViewModelBase).CrawlExcludeFolderListItems) as ListCollectionView;
                                // The default collection view may not be a ListCollectionView; in
                                // that case no custom sort is applied.
                                if (view != null)
                                {
                                    // Replaces any earlier sorter on the view with the
                                    // exclude-folder comparer so the list orders by crawling path.
                                    view.CustomSort = new CDtCrawlExcludeFolderListViewComparer();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                //// Do nothing
            }
        }

        /// <summary>
        /// Check if need update all groups.
        /// </summary>
        /// <param name="i_selectedItem">Selected item in the above Tree Item.</param>
        /// <param name="i_tabChanged">If Tab changed</param>
        /// <param name="i_logicViewModel">ViewModel of logic layer</param>
        /// <returns>need-update all groups:true</returns>
        private static bool isNeedUpdateAllGroups(CDtTreeItemViewModel i_selectedItem, bool i_tabChanged, CDtLogicViewModel i_logicViewModel)
        {
            // The previous node is considered only on the FaxFolder tab; on any other tab oldItem
            // stays null and the method returns true.
            CDtTreeItemViewModel oldItem = null;
            if (i_logicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id.Equals(DtTabId.FaxFolderTab))
            {
                oldItem = i_logicViewModel.Agent.Browser.Status.BeforeSelectedNavigationNode;
            }

            // No previous node or a tab change means the groups must be rebuilt; e.g. the first
            // selection after switching tabs returns true here.
            if (null == oldItem || i_tabChanged)
            {
                return true;
            }

            // Checked after the tab test, so a null selection still yields true on a tab change
            // but false otherwise.
            if (null == i_selectedItem)
            {
                return false;
            }

            // Coming from anything other than a search item wrapper (for example the library root)
            // always needs a full group update.
            if (!(oldItem.ViewItem is CDtSearchItemWrapper))
            {
                return true;
            }

            // Both nodes are reduced to their parent filter nodes so moving between items under
            // the same filter is not treated as a change.
            CDtTreeItemViewModel oldCheckItem = CDtCabinetUtility.GetParentFilter(oldItem);
            CDtTreeItemViewModel newCheckItem = CDtCabinetUtility.GetParentFilter(i_selectedItem);

            // If either side has no parent filter, the method falls through to false and groups
            // are kept.
            if (oldCheckItem != null && newCheckItem != null)
            {
                CDtSearchItemWrapper oldWrapper = oldCheckItem.ViewItem as CDtSearchItemWrapper;
                CDtSearchItemWrapper newWrapper = newCheckItem.ViewItem as CDtSearchItemWrapper;

                // A parent filter whose view item is not a search wrapper gives no basis for
                // comparison, so no update is requested.
                if (oldWrapper == null || newWrapper == null)
                {
                    return false;
                }

                // Different filters require the groups to be reloaded; an equal filter (e.g.
                // moving between two results of one filter) returns false.
                if (!oldWrapper.EqualsItem(newWrapper))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// FaxFolder-tab counterpart of SelectedNavigationNodeCommon: marks the search location
        /// invalid, then either clears the list for a library root or refreshes the main window and
        /// queues a list-get for a search item.
        /// </summary>
        internal static void SelectedNavigationNodeFax(CDtCommandParameter i_commandParameter, bool i_isTabChanged, CDtLogicViewModel i_logicViewModel)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), string.Empty);
                // Runs before the null check, so the search location is invalidated even when
                // nothing is selected.
                CDtSearchManagerCommon.UpdateSearchLocationInvalid(i_logicViewModel);

                CDtTreeItemViewModel navigationDirectoryItem = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                // Same early exit as the cabinet handler: blanking happens only when the tab
                // changed.
                if (null == navigationDirectoryItem)
                {
                    if (i_isTabChanged)
                    {
                        cancelListGetCommand(i_logicViewModel);
                        CDtLogicViewModelUtility.UpdateByBlankWindow(i_logicViewModel, null, true);
                    }

                    return;
                }

                i_logicViewModel.Agent.AddressHelper.SetCurrentAddress(navigationDirectoryItem.ViewItem);

                // Selecting the library root itself shows no files: running list-gets are
                // cancelled, items and column config are cleared and the property pane is reset;
                // UpdateMainWindow and UpdateItemList are not called for this case.
                if (navigationDirectoryItem.ViewItem is CDtCabinet)
                {
                    cancelListGetCommand(i_logicViewModel);

                    i_logicViewModel.Agent.FileListHelper.ClearFileListItems();
                    i_logicViewModel.Agent.Browser.Status.FileListData.ColumnConfig = null;
                    i_logicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl();
                }
                else if (navigationDirectoryItem.ViewItem is CDtSearchItemWrapper)
                {
                    // The node's cached file items are dropped so the list-get fills them from
                    // scratch.
                    navigationDirectoryItem.FileListItems.Clear();
                    (navigationDirectoryItem.ViewItem as CDtSearchItemWrapper).IsExecuteGetListOnExpand = false;

                    // Sets the columns and sort for the search item before the list-get is queued.
                    UpdateMainWindow(i_logicViewModel, navigationDirectoryItem);

                    // Whether the group lists are rebuilt depends on isNeedUpdateAllGroups, which
                    // compares the previous and new filter nodes.
                    UpdateItemList(i_commandParameter, navigationDirectoryItem, isNeedUpdateAllGroups(navigationDirectoryItem, i_isTabChanged, i_logicViewModel), i_logicViewModel);
                }

                // Called for every non-null selection, including node kinds neither branch
                // handles.
                SetLogOnUserName(navigationDirectoryItem, i_logicViewModel);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), string.Empty);
            }
        }

        /// <summary>
        /// Update the select state of search criteria to other selected state by old logic.
        /// </summary>
        /// <param name="i_logicViewModel">ViewModel of logic layer</param>
        internal static void UpdateSelectedFilterCount(CDtLogicViewModel i_logicViewModel)
        {
            // The selected node is dereferenced without a null check, so a node must be selected
            // before this is called.
            CDtTreeItemViewModel treeItem = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;
            // The parent filter decides which sibling filter nodes under the library root get the
            // IsSelectedWithIn mark.
            CDtTreeItemViewModel parentFilter = CDtCabinetUtility.GetParentFilter(treeItem);
            // Without a logical root there is no sibling collection, and nothing is changed.
            if (treeItem.LogicalRootNode != null)
            {
                ObservableCollection<CDtTreeItemViewModel> collection = treeItem.LogicalRootNode.ChildNodes;
                // No parent filter means the selection is the root or an item outside any filter.
                if (parentFilter == null)
                {
                    CDtCabinet root = treeItem.ViewItem as CDtCabinet;
                    // Only when the selection is a FaxLibrary cabinet are all child marks cleared;
                    // other roots return with marks unchanged.
                    if (root != null && root.IsFaxLibrary == true)
                    {
                        foreach (CDtTreeItemViewModel node in collection)
                        {
                            if (node.IsSelectedWithIn == true)
                            {
                                node.IsSelectedWithIn = false;
                                node.AllPropertyChanged(@"IsSelectedWithIn");
                            }
                        }
                    }

                    // Returns whether or not marks were cleared, as there is no filter to match.
                    return;
                }

                CDtSearchItemWrapper wrapper = parentFilter.ViewItem as CDtSearchItemWrapper;
                // A parent that is not a filter search item leaves all marks as they are.
                if (wrapper == null || wrapper.IsFilter == false)
                {
                    return;
                }

                // Exactly the child filter nodes whose filter data equals the parent filter's
                // become marked; non-filter children are skipped.
                foreach (CDtTreeItemViewModel node in collection)
                {
                    // Children that are not search wrappers or not filters keep their current
                    // mark.
                    CDtSearchItemWrapper conditionItem = node.ViewItem as CDtSearchItemWrapper;
                    if (conditionItem == null || conditionItem.IsFilter == false)
                    {
                        continue;
                    }

                    // Change notifications are raised only when the flag actually flips, avoiding
                    // needless redraws.
                    if (conditionItem.FilterData.EqualsFilter(wrapper.FilterData) == true)
                    {
                        if (node.IsSelectedWithIn == false)
                        {
                            node.IsSelectedWithIn = true;
                            node.AllPropertyChanged(@"IsSelectedWithIn");
                        }
                    }
                    else
                    {
                        // Clears marks left on filters other than the one that now contains the
                        // selection.
                        if (node.IsSelectedWithIn == true)
                        {
                            node.IsSelectedWithIn = false;
                            node.AllPropertyChanged(@"IsSelectedWithIn");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cancels the running search-other list-get and drops the current column config, leaving
        /// the file list without columns until a later SetFileListData.
        /// </summary>
        private static void cancelListGetCommand(CDtLogicViewModel i_logicViewModel)
        {
            // Cancelling first keeps a pending result from being applied to the view that is being
            // reset.
            i_logicViewModel.ActionCommandInvoker.CancelExecutingSearchOtherListGetActionCommand();

            // The null check avoids assigning a value that is already null.
            if (null != i_logicViewModel.Agent.Browser.Status.FileListData.ColumnConfig)
            {
                i_logicViewModel.Agent.Browser.Status.FileListData.ColumnConfig = null;
            }
        }

        /// <summary>
        /// Derives the status bar user name from the selected node's root: a connected site always
        /// shows its name, a connected cabinet only when ViewLogOnUserName is set, and anything
        /// else shows an empty string.
        /// </summary>
        internal static void SetLogOnUserName(CDtTreeItemViewModel i_treeItem, CDtLogicViewModel i_logicViewModel)
        {
            // Empty is the result for a null node, a disconnected root or a root of any other
            // kind.
            string logOnUserName = string.Empty;

            if (null != i_treeItem)
            {
                // RootNode is dereferenced directly, so a non-null tree item must have a root
                // node.
                IDtRootItemInfo rootInfo = i_treeItem.RootNode.ViewItem as IDtRootItemInfo;
                // A disconnected root shows no user name even if one is stored.
                if (null != rootInfo && rootInfo.IsConnected)
                {
                    CDtSite site = rootInfo as CDtSite;
                    CDtCabinet cabinet = rootInfo as CDtCabinet;
                    // A site takes precedence; the cabinet branch is reached only when the root is
                    // not a site.
                    if (null != site)
                    {
                        logOnUserName = site.LogOnUserName;
                    }
                    else if (null != cabinet && cabinet.ViewLogOnUserName)
                    {
                        logOnUserName = cabinet.LogOnUserName;
                    }
                }
            }

            // Always written, so a previous root's user name never lingers.
            i_logicViewModel.Agent.Browser.Status.UserName = logOnUserName;
        }

        #region UpdateMainWindow
        /// <summary>
        /// Update MainWindow
        /// </summary>
        /// <param name="i_treeItem">TreeItem information</param>
        /// <param name="i_logicViewModel">ViewModel of logic layer</param>
        internal static void UpdateMainWindow(CDtLogicViewModel i_logicViewModel, CDtTreeItemViewModel i_treeItem)
        {
            // Start and end logging surround the whole dispatch; the finally block ensures the end
            // entry.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), string.Empty);

                // Null arguments make this a no-op, including no thumbnail timer restart.
                if (i_logicViewModel != null && i_treeItem != null)
                {
                    IDtViewItemInfo viewItemInfo = i_treeItem.ViewItem;

                    // Dispatch compares exact runtime types, so a subclass of one of these types
                    // matches none of the branches and only the timer restart below runs.
                    if (typeof(CDtSite).Equals(viewItemInfo.GetType()))
                    {
                        updateMainWindowForSite(i_logicViewModel, viewItemInfo, i_treeItem);
                    }
                    else if (typeof(CDtCabinet).Equals(viewItemInfo.GetType()))
                    {
                        updateMainWindowForCabinet(i_logicViewModel, viewItemInfo, i_treeItem);
                    }
                    else if (typeof(CDtFolderItemWrapper).Equals(viewItemInfo.GetType()))
                    {
                        updateMainWindowForFolderItemWrapper(i_logicViewModel, viewItemInfo, i_treeItem);
                    }
                    else if (typeof(CDtRecycleBin).Equals(viewItemInfo.GetType()))
                    {
                        updateMainWindowForRecycleBin(i_logicViewModel, viewItemInfo, i_treeItem);
                    }
                    else if (typeof(CDtCheckoutFolder).Equals(viewItemInfo.GetType()))
                    {
                        updateMainWindowForCheckoutFolder(i_logicViewModel, i_treeItem);
                    }
                    else if (typeof(CDtWorkingFolder).Equals(viewItemInfo.GetType()))
                    {
                        updateMainWindowForWorkingFolder(i_logicViewModel, i_treeItem);
                    }
                    else if (typeof(CDtViewItemInfoAdapter).Equals(viewItemInfo.GetType()))
                    {
                        updateMainWindowForViewItemInfoAdapter(i_logicViewModel, viewItemInfo);
                    }
                    else if (typeof(CDtSearchItemWrapper).Equals(viewItemInfo.GetType()))
                    {
                        updateMainWindowForSearchItemWrapper(i_logicViewModel, viewItemInfo, i_treeItem);
                    }
                    else if (typeof(CDtCategory).Equals(viewItemInfo.GetType()))
                    {
                        updateMainWindowForCategory(i_logicViewModel, viewItemInfo, i_treeItem);
                    }
                    else if (typeof(CDtCategorySearchItemWrapper).Equals(viewItemInfo.GetType()))
                    {
                        updateMainWindowForCategorySearchItem(i_logicViewModel, viewItemInfo, i_treeItem);
                    }
                    else if (typeof(CDtCategoryRecycleBin).Equals(viewItemInfo.GetType()))
                    {
                        updateMainWindowForCategoryRecycleBin(i_logicViewModel, viewItemInfo, i_treeItem);
                    }

                    // Restarted for every non-null node, whichever branch ran, so thumbnail
                    // loading is delayed after each navigation.
                    i_logicViewModel.Agent.Browser.DelayManager.RestartDelayTimer(DtDelayType.Thumbnail);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), string.Empty);
            }
        }
        
        /// <summary>
        /// 格納部呼び出しMainWindow情報編集
        /// </summary>
        /// <param name="i_logicViewModel">ViewModel of logic layer</param>
        /// <param name="i_viewItemInfo">TreeView index address</param>
        /// <param name="i_selectedItem">選択項目</param>
        private static void updateMainWindowForSite(CDtLogicViewModel i_logicViewModel, IDtViewItemInfo i_viewItemInfo, CDtTreeItemViewModel i_selectedItem)
        {
            // Puts the site address into the search pane's current field before the list settings
            // change.
            CDtLogicViewModelUtility.SetSearchPaneCurrentField(i_logicViewModel, i_viewItemInfo.Address);
            // Sites use a fixed grid view (no node or view model passed), keep the user's current
            // list type and ask for site thumbnails.
            SetFileListData(i_logicViewModel.CabinetPlugInDataManager.SiteGridViewManager.GetGridView(null, null), i_logicViewModel.Agent.Browser.Status.FileListData.FileListType, DtThumbnailDataType.Site, i_logicViewModel, i_selectedItem);
            // Preview is cancelled in Rotate mode, as for cabinets and folders, unlike the recycle
            // bin and checkout folder, which close it.
            CDtPreviewCommon.CancelPreview(i_logicViewModel, i_logicViewModel.Agent, DtPreviewCancelType.Rotate, DtPreviewWindow.MainWindow);
        }

        /// <summary>
        /// キャビネット呼び出しMainWindow情報編集
        /// </summary>
        /// <param name="i_logicViewModel">ViewModel of logic layer</param>
        /// <param name="i_viewItemInfo">TreeView index address</param>
        /// <param name="i_selectedItem">Selected item in the above Tree Item.</param>
        private static void updateMainWindowForCabinet(CDtLogicViewModel i_logicViewModel, IDtViewItemInfo i_viewItemInfo, CDtTreeItemViewModel i_selectedItem)
        {
            // Dispatch guarantees the exact type, so the cast is non-null here.
            CDtCabinet cabinet = i_viewItemInfo as CDtCabinet;
            CDtLogicViewModelUtility.SetSearchPaneCurrentField(i_logicViewModel, i_viewItemInfo.Address);

            // A disconnected cabinet keeps the previous column configuration; only the search
            // field and preview change.
            if (cabinet.IsConnected == true)
            {
                // Cabinet grid views are built per node, so the selected node and view model are
                // passed; a null result leaves the file list settings unchanged.
                CDtColumnConfig gridViewConfig = i_logicViewModel.CabinetPlugInDataManager.CabinetGridViewManager.GetGridView(i_selectedItem, i_logicViewModel);
                if (null != gridViewConfig)
                {
                    SetFileListData(gridViewConfig, i_logicViewModel.Agent.Browser.Status.FileListData.FileListType, DtThumbnailDataType.NoThumbnail, i_logicViewModel, i_selectedItem);
                }
            }

            // Runs whether or not the cabinet was connected.
            CDtPreviewCommon.CancelPreview(i_logicViewModel, i_logicViewModel.Agent, DtPreviewCancelType.Rotate, DtPreviewWindow.MainWindow);
        }

        /// <summary>
        /// フォルダ呼び出しMainWindow情報編集
        /// </summary>
        /// <param name="i_logicViewModel">ViewModel of logic layer</param>
        /// <param name="i_viewItemInfo">TreeView index address</param>
        /// <param name="i_selectedItem">Selected item in the above Tree Item.</param>
        private static void updateMainWindowForFolderItemWrapper(CDtLogicViewModel i_logicViewModel, IDtViewItemInfo i_viewItemInfo, CDtTreeItemViewModel i_selectedItem)
        {
            // Folders are always asked for a grid view, with no connection check here.
            CDtLogicViewModelUtility.SetSearchPaneCurrentField(i_logicViewModel, i_viewItemInfo.Address);

            // Uses the same cabinet grid view manager as cabinets, keyed by the selected node.
            CDtColumnConfig gridViewConfig = i_logicViewModel.CabinetPlugInDataManager.CabinetGridViewManager.GetGridView(i_selectedItem, i_logicViewModel);
            if (null != gridViewConfig)
            {
                SetFileListData(gridViewConfig, i_logicViewModel.Agent.Browser.Status.FileListData.FileListType, DtThumbnailDataType.NoThumbnail, i_logicViewModel, i_selectedItem);
            }

            // Cancels preview with Rotate, leaving the preview window open.
            CDtPreviewCommon.CancelPreview(i_logicViewModel, i_logicViewModel.Agent, DtPreviewCancelType.Rotate, DtPreviewWindow.MainWindow);
        }

        /// <summary>
        /// ごみ箱呼び出しMainWindow情報編集
        /// </summary>
        /// <param name="i_logicViewModel">ViewModel of logic layer</param>
        /// <param name="i_viewItemInfo">TreeView index address</param>
        /// <param name="i_selectedItem">Selected item in the above Tree Item.</param>
        private static void updateMainWindowForRecycleBin(CDtLogicViewModel i_logicViewModel, IDtViewItemInfo i_viewItemInfo, CDtTreeItemViewModel i_selectedItem)
        {
            // The recycle bin's address is still placed in the search pane field.
            CDtLogicViewModelUtility.SetSearchPaneCurrentField(i_logicViewModel, i_viewItemInfo.Address);
            // Forces the Detail list type regardless of the user's current mode, and shows no
            // thumbnails.
            SetFileListData(i_logicViewModel.CabinetPlugInDataManager.RecycleBinGridViewManager.GetGridView(null, null), DtFileListType.Detail, DtThumbnailDataType.NoThumbnail, i_logicViewModel, i_selectedItem);
            // ClosePreview rather than Rotate shuts the preview for recycle bin contents.
            CDtPreviewCommon.CancelPreview(i_logicViewModel, i_logicViewModel.Agent, DtPreviewCancelType.ClosePreview, DtPreviewWindow.MainWindow);
        }

        /// <summary>
        /// チェックアウトフォルダ呼び出しMainWindow情報編集
        /// </summary>
        /// <param name="i_logicViewModel">ViewModel of logic layer</param>
        private static void updateMainWindowForCheckoutFolder(CDtLogicViewModel i_logicViewModel, CDtTreeItemViewModel i_selectedItem)
        {
            // A null current field gives the checkout folder no search location.
            CDtLogicViewModelUtility.SetSearchPaneCurrentField(i_logicViewModel, null);
            // Like the recycle bin, a fixed grid view forced to Detail with no thumbnails.
            SetFileListData(i_logicViewModel.CabinetPlugInDataManager.CheckoutFolderGridViewManager.GetGridView(null, null), DtFileListType.Detail, DtThumbnailDataType.NoThumbnail, i_logicViewModel, i_selectedItem);
            CDtPreviewCommon.CancelPreview(i_logicViewModel, i_logicViewModel.Agent, DtPreviewCancelType.ClosePreview, DtPreviewWindow.MainWindow);
        }

        /// <summary>
        /// 作業フォルダ呼び出しMainWindow情報編集
        /// </summary>
        /// <param name="i_logicViewModel">ViewModel of logic layer</param>
        private static void updateMainWindowForWorkingFolder(CDtLogicViewModel i_logicViewModel, CDtTreeItemViewModel i_selectedItem)
        {
            // Null search field, as for the checkout folder.
            CDtLogicViewModelUtility.SetSearchPaneCurrentField(i_logicViewModel, null);
            // Unlike the checkout folder, the current list type is kept and working-folder
            // thumbnails are requested.
            SetFileListData(i_logicViewModel.CabinetPlugInDataManager.WorkingFolderGridViewManager.GetGridView(null, null), i_logicViewModel.Agent.Browser.Status.FileListData.FileListType, DtThumbnailDataType.WorkingFolderFolder, i_logicViewModel, i_selectedItem);
            CDtPreviewCommon.CancelPreview(i_logicViewModel, i_logicViewModel.Agent, DtPreviewCancelType.Rotate, DtPreviewWindow.MainWindow);
        }

        /// <summary>
        /// Adapter nodes get only an address, an empty search field and a preview cancel; no column
        /// configuration is set, so the file list keeps its previous settings.
        /// </summary>
        private static void updateMainWindowForViewItemInfoAdapter(CDtLogicViewModel i_logicViewModel, IDtViewItemInfo i_viewItemInfo)
        {
            CDtViewItemInfoAdapter viewItemInfo = i_viewItemInfo as CDtViewItemInfoAdapter;
            // Sets the address again from the adapter itself, on top of what the selection
            // handlers already set.
            i_logicViewModel.Agent.AddressHelper.SetCurrentAddress(viewItemInfo);

            // Empty string rather than null, unlike the checkout and working folder branches.
            CDtLogicViewModelUtility.SetSearchPaneCurrentField(i_logicViewModel, string.Empty);
            CDtPreviewCommon.CancelPreview(i_logicViewModel, i_logicViewModel.Agent, DtPreviewCancelType.Rotate, DtPreviewWindow.MainWindow);
        }

        /// <summary>
        /// 検索条件呼び出しMainWindow情報編集
        /// </summary>
        /// <param name="i_logicViewModel">ViewModel of logic layer</param>
        /// <param name="i_viewItemInfo">TreeView index address</param>
        /// <param name="i_selectedItem">Selected item in the above Tree Item.</param>
        private static void updateMainWindowForSearchItemWrapper(CDtLogicViewModel i_logicViewModel, IDtViewItemInfo i_viewItemInfo, CDtTreeItemViewModel i_selectedItem)
        {
            CDtSearchItemWrapper searchItemWrapper = i_viewItemInfo as CDtSearchItemWrapper;
            // A filter node has no file list of its own: items are cleared and the column config
            // removed.
            if (searchItemWrapper.IsFilter)
            {
                i_logicViewModel.Agent.FileListHelper.ClearFileListItems();
                i_logicViewModel.Agent.Browser.Status.FileListData.ColumnConfig = null;
            }
            else
            {
                // A non-filter search item uses the cabinet grid view for the node and search item
                // thumbnails.
                CDtColumnConfig gridViewConfig = i_logicViewModel.CabinetPlugInDataManager.CabinetGridViewManager.GetGridView(i_selectedItem, i_logicViewModel);
                if (null != gridViewConfig)
                {
                    SetFileListData(gridViewConfig, i_logicViewModel.Agent.Browser.Status.FileListData.FileListType, DtThumbnailDataType.SearchItem, i_logicViewModel, i_selectedItem);
                }
            }

            CDtPreviewCommon.CancelPreview(i_logicViewModel, i_logicViewModel.Agent, DtPreviewCancelType.Rotate, DtPreviewWindow.MainWindow);
        }

        /// <summary>
        /// カテゴリ呼び出しMainWindow情報編集
        /// </summary>
        /// <param name="i_logicViewModel">ViewModel of logic layer</param>
        /// <param name="i_viewItemInfo">TreeView index address</param>
        /// <param name="i_selectedItem">Selected item in the above Tree Item.</param>
        private static void updateMainWindowForCategory(CDtLogicViewModel i_logicViewModel, IDtViewItemInfo i_viewItemInfo, CDtTreeItemViewModel i_selectedItem)
        {
            // The item is read as a CDtCabinet so its IsConnected flag decides whether the grid
            // view is applied.
            CDtCabinet cabinet = i_viewItemInfo as CDtCabinet;
            CDtLogicViewModelUtility.SetSearchPaneCurrentField(i_logicViewModel, i_viewItemInfo.Address);

            // Only the connected case updates columns; otherwise the previous configuration
            // remains.
            if (cabinet.IsConnected == true)
            {
                CDtColumnConfig gridViewConfig = i_logicViewModel.CabinetPlugInDataManager.CabinetGridViewManager.GetGridView(i_selectedItem, i_logicViewModel);
                if (null != gridViewConfig)
                {
                    SetFileListData(gridViewConfig, i_logicViewModel.Agent.Browser.Status.FileListData.FileListType, DtThumbnailDataType.Category, i_logicViewModel, i_selectedItem);
                }
            }

            CDtPreviewCommon.CancelPreview(i_logicViewModel, i_logicViewModel.Agent, DtPreviewCancelType.Rotate, DtPreviewWindow.MainWindow);
        }

        /// <summary>
        /// Category search items follow the folder pattern: no connection check, cabinet grid view,
        /// category thumbnails.
        /// </summary>
        private static void updateMainWindowForCategorySearchItem(CDtLogicViewModel i_logicViewModel, IDtViewItemInfo i_viewItemInfo, CDtTreeItemViewModel i_selectedItem)
        {
            CDtLogicViewModelUtility.SetSearchPaneCurrentField(i_logicViewModel, i_viewItemInfo.Address);

            // A null grid view leaves the file list settings unchanged.
            CDtColumnConfig gridViewConfig = i_logicViewModel.CabinetPlugInDataManager.CabinetGridViewManager.GetGridView(i_selectedItem, i_logicViewModel);
            if (null != gridViewConfig)
            {
                SetFileListData(gridViewConfig, i_logicViewModel.Agent.Browser.Status.FileListData.FileListType, DtThumbnailDataType.Category, i_logicViewModel, i_selectedItem);
            }

            CDtPreviewCommon.CancelPreview(i_logicViewModel, i_logicViewModel.Agent, DtPreviewCancelType.Rotate, DtPreviewWindow.MainWindow);
        }

        /// <summary>
        /// Category recycle bin mirrors the plain recycle bin: fixed grid, Detail view, no
        /// thumbnails, preview closed.
        /// </summary>
        private static void updateMainWindowForCategoryRecycleBin(CDtLogicViewModel i_logicViewModel, IDtViewItemInfo i_viewItemInfo, CDtTreeItemViewModel i_selectedItem)
        {
            CDtLogicViewModelUtility.SetSearchPaneCurrentField(i_logicViewModel, i_viewItemInfo.Address);
            // Uses its own grid view manager, distinct from the one for the cabinet recycle bin.
            SetFileListData(i_logicViewModel.CabinetPlugInDataManager.CategoryRecycleBinGridViewManager.GetGridView(null, null), DtFileListType.Detail, DtThumbnailDataType.NoThumbnail, i_logicViewModel, i_selectedItem);
            CDtPreviewCommon.CancelPreview(i_logicViewModel, i_logicViewModel.Agent, DtPreviewCancelType.ClosePreview, DtPreviewWindow.MainWindow);
        }
        #endregion

        /// <summary>
        /// Applies a column configuration to the shared file list status: adjusts visibility of the
        /// unread and auto-execution columns, sets list and thumbnail types, syncs the sort
        /// comparer with the config and clears the cut item collection.
        /// </summary>
        public static void SetFileListData(CDtColumnConfig i_columnConfig, DtFileListType i_displayFileListType, DtThumbnailDataType i_thumbnailDataType, CDtLogicViewModel i_logicViewModel, CDtTreeItemViewModel i_selectedItem)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), string.Empty);

                // A null view model is passed to the argument validation helper, whose result
                // replaces the parameter.
                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                // A null configuration returns before any status change, so the previous columns,
                // sort and cut items remain.
                if (i_columnConfig == null)
                {
                    return;
                }

                // Check Different Type in MonitorObjectFolder after call
                // Different Type : Column Visible = false
                // Same Type      : Column Visible = true
                if (canChangeView(i_logicViewModel, i_selectedItem))
                {
                    // The unread column is adjusted only when canChangeView reports a change of
                    // cabinet, site, type or monitoring state; between two comparable folders it
                    // keeps its current visibility.
                    CDtColumnInfo unreadStatus = i_columnConfig.GetColumn(@"Selnevel.elroVo.UnreadStatus");
                    // Without the column or a selected view item, visibility is left as it is.
                    if (unreadStatus != null && i_selectedItem != null && i_selectedItem.ViewItem != null)
                    {
                        IDtMonitorTargetViewItem monitorifolder = i_selectedItem.ViewItem as IDtMonitorTargetViewItem;
                        // Shown only when the item is an enabled monitoring folder and the user
                        // has the column checked; e.g. a checked column on a non-monitored folder
                        // is hidden.
                        if (monitorifolder != null && monitorifolder.IsEnabledMonitoringFolder && unreadStatus.IsChecked)
                        {
                            unreadStatus.IsVisible = true;
                        }
                        else
                        {
                            unreadStatus.IsVisible = false;
                        }
                    }
                }

                // The auto-execution column is evaluated on every call, independent of
                // canChangeView.
                CDtColumnInfo autoExec = i_columnConfig.GetColumn("Selnevel.elroVo.AutoExecutionStatus");
                if (autoExec != null && i_selectedItem != null && i_selectedItem.ViewItem != null)
                {
                    IDtAutoExecutionTargetViewItem pollingFolder = i_selectedItem.ViewItem as IDtAutoExecutionTargetViewItem;
                    // Requires an auto-execution folder and a checked column; file statuses are
                    // refreshed before the column is made visible.
                    if (pollingFolder != null && pollingFolder.IsAutoExecutionFolder && autoExec.IsChecked)
                    {
                        // File status in folder should be updated when entering the folder. 
                        // Folder status in cabinet is updated when FileSystemWatcher detected the folder changed.
                        CDtMonitorTargetUpdate.UpdateAutoExecutionStatusOfFilesInFolder(i_logicViewModel, pollingFolder.AutoExecutionFolderLocation);
                        // Becomes visible only after the status update call returns.
                        autoExec.IsVisible = true;
                    }
                    else
                    {
                        // Hidden for any other folder or when unchecked, without touching file
                        // statuses.
                        autoExec.IsVisible = false;
                    }
                }

                // The comparer is created once and reused on later calls; only its key and
                // direction are reset.
                if (null == i_logicViewModel.Agent.Browser.Status.FileListData.Sort.ListViewComparer)
                {
                    i_logicViewModel.Agent.Browser.Status.FileListData.Sort.ListViewComparer = new CDtListItemComparer();
                }

                // The configuration is stored before the sort key is read back from status, so the
                // next two lines depend on this order.
                i_logicViewModel.Agent.Browser.Status.FileListData.ColumnConfig = i_columnConfig;
                i_logicViewModel.Agent.Browser.Status.FileListData.DisplayFileListType = i_displayFileListType;
                i_logicViewModel.Agent.Browser.Status.FileListData.ThumbnailDataType = i_thumbnailDataType;

                // The comparer takes its key from the configuration just stored.
                i_logicViewModel.Agent.Browser.Status.FileListData.Sort.ListViewComparer.SetSortKey(i_logicViewModel.Agent.Browser.Status.FileListData.ColumnConfig.SortKey);
                // A configuration with no stored direction sorts ascending; e.g. IsAscend null
                // gives SetAscSort(true), false gives descending.
                i_logicViewModel.Agent.Browser.Status.FileListData.Sort.ListViewComparer.SetAscSort(i_logicViewModel.Agent.Browser.Status.FileListData.ColumnConfig.IsAscend.HasValue ? i_logicViewModel.Agent.Browser.Status.FileListData.ColumnConfig.IsAscend.Value : true);

                // Pending cut items are dropped whenever the columns are applied; browsers without
                // a cut item manager skip this.
                if (i_logicViewModel.Agent.Browser.CutItemManager != null)
                {
                    // Runs after the list settings are in place.
                    i_logicViewModel.Agent.Browser.CutItemManager.ClearCutFileItemCollection();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), string.Empty);
            }
        }

        /// <summary>
        /// Check if the file list view can be updated.
        /// </summary>
        /// <param name="i_logicViewModel">ViewModel of logic layer</param>
        /// <param name="i_selectedItem">Selected item in the above Tree Item.</param>
        /// <returns>If the file list view can be updated.</returns>
        private static bool canChangeView(CDtLogicViewModel i_logicViewModel, CDtTreeItemViewModel i_selectedItem)
        {
            // Any missing piece (view model, selected root, previous node or its root) makes the
            // answer true, so the unread column is recalculated.
            if (null != i_logicViewModel && null != i_selectedItem && null != i_selectedItem.RootNode
                && null != i_logicViewModel.Agent.Browser.Status.BeforeSelectedNavigationNode
                && null != i_logicViewModel.Agent.Browser.Status.BeforeSelectedNavigationNode.RootNode)
            {
                // The search browser always returns true.
                if (!DtBrowserType.Search.Equals(i_logicViewModel.Agent.Browser.Type))
                {
                    // The logical root is compared first; if either side lacks one, the view is
                    // treated as changed.
                    CDtTreeItemViewModel beforeCabinet = i_logicViewModel.Agent.Browser.Status.BeforeSelectedNavigationNode.LogicalRootNode;
                    CDtTreeItemViewModel newCabinet = i_selectedItem.LogicalRootNode;
                    if (null == beforeCabinet || null == newCabinet)
                    {
                        return true;
                    }

                    // Addresses are normalised with a trailing separator before comparing, so two
                    // forms of the same cabinet address with and without the separator match.
                    string addressOldCabinet = CDtBrowserPathUtility.ConcatSeparator(beforeCabinet.ViewItem.Address);
                    string addressNewCabinet = CDtBrowserPathUtility.ConcatSeparator(newCabinet.ViewItem.Address);
                    // Case-insensitive, so cabinet addresses differing only in letter case count
                    // as the same cabinet.
                    if (!addressOldCabinet.Equals(addressNewCabinet, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }

                    // Sites are compared the same way but only when both roots exist; a missing
                    // site does not by itself force true.
                    CDtTreeItemViewModel beforeSite = i_logicViewModel.Agent.Browser.Status.BeforeSelectedNavigationNode.RootNode;
                    CDtTreeItemViewModel newSite = i_selectedItem.RootNode;
                    if (null != beforeSite && null != newSite)
                    {
                        string addressOldSite = CDtBrowserPathUtility.ConcatSeparator(beforeSite.ViewItem.Address);
                        string addressNewSite = CDtBrowserPathUtility.ConcatSeparator(newSite.ViewItem.Address);
                        if (!addressOldSite.Equals(addressNewSite, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }

                    // Reached only inside the same cabinet and site; the item types then decide.
                    Type beforeNodeItemType = i_logicViewModel.Agent.Browser.Status.BeforeSelectedNavigationNode.ViewItem.GetType();
                    Type viewItemType = i_selectedItem.ViewItem.GetType();

                    if (beforeNodeItemType != null && viewItemType != null)
                    {
                        // Same exact type with neither node a monitoring folder means no change,
                        // e.g. folder to folder in one cabinet returns false.
                        if (beforeNodeItemType.Equals(viewItemType) && !i_logicViewModel.Agent.Browser.Status.BeforeSelectedNavigationNode.ViewItem.IsMonitoringFolder && !i_selectedItem.ViewItem.IsMonitoringFolder)
                        {
                            return false;
                        }
                        else
                        {
                            // Different types still count as unchanged when both are folder-like
                            // and neither is a monitoring folder; e.g. a cabinet to a folder
                            // wrapper returns false.
                            if (checkFolderType(beforeNodeItemType, viewItemType) && !i_logicViewModel.Agent.Browser.Status.BeforeSelectedNavigationNode.ViewItem.IsMonitoringFolder && !i_selectedItem.ViewItem.IsMonitoringFolder)
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            // Everything else, such as entering or leaving a monitoring folder, returns true.
            return true;
        }

        /// <summary>
        /// True only when both types are among cabinet, folder wrapper, category and category
        /// search item wrapper; e.g. CDtFolderItemWrapper to CDtCategory is true, to CDtRecycleBin
        /// is false.
        /// </summary>
        private static bool checkFolderType(Type i_oldType, Type i_newType)
        {
            return (typeof(CDtCabinet).Equals(i_oldType) || typeof(CDtFolderItemWrapper).Equals(i_oldType) || typeof(CDtCategory).Equals(i_oldType) || typeof(CDtCategorySearchItemWrapper).Equals(i_oldType)) && (typeof(CDtCabinet).Equals(i_newType) || typeof(CDtFolderItemWrapper).Equals(i_newType) || typeof(CDtCategory).Equals(i_newType) || typeof(CDtCategorySearchItemWrapper).Equals(i_newType));
        }

        /// <summary>
        /// Queues the list-get command matching the exact type of the node's view item; node kinds
        /// not listed, such as the view item adapter, queue nothing. i_updateFaxLib is forwarded
        /// only for search item wrappers.
        /// </summary>
        internal static void UpdateItemList(CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_treeItem, bool i_updateFaxLib, CDtLogicViewModel i_logicViewModel)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), string.Empty);

                // A null node queues nothing and leaves the static view model field as it was.
                if (i_treeItem != null)
                {
                    IDtViewItemInfo viewItemInfo = i_treeItem.ViewItem;

                    // Stored before any push so the completion handler of a command queued here
                    // can find this view model.
                    s_logicViewModel = i_logicViewModel;

                    // Tells the folder, cabinet and category commands whether the selection came
                    // from expanding an address; defaults to false when no view model is given.
                    bool hasRaisedSelectedEventByAddressExpand = false;
                    if (i_logicViewModel != null)
                    {
                        hasRaisedSelectedEventByAddressExpand = i_logicViewModel.LogicStatus.HasRaisedSelectedEventByAddressExpand;
                    }

                    // Exact-type dispatch, matching the order used in UpdateMainWindow.
                    if (typeof(CDtSite).Equals(viewItemInfo.GetType()))
                    {
                        CDtSite site = viewItemInfo as CDtSite;
                        // The site command is given the shared completion handler, which applies
                        // results and the user name.
                        CDtSiteListGetCommand siteListGetCommand = new CDtSiteListGetCommand(i_logicViewModel, i_commandParameter, i_treeItem, site, new RunWorkerCompletedEventHandler(FolderFileListGetWorkerCompletedEventHandler));
                        i_logicViewModel.ActionCommandInvoker.PushActionCommand(siteListGetCommand);
                    }
                    else if (typeof(CDtCabinet).Equals(viewItemInfo.GetType()))
                    {
                        // Cabinets are split further into library and ordinary cabinets in
                        // updateCabinet.
                        updateCabinet(i_commandParameter, i_treeItem, i_logicViewModel, viewItemInfo, hasRaisedSelectedEventByAddressExpand);
                    }
                    else if (typeof(CDtFolderItemWrapper).Equals(viewItemInfo.GetType()))
                    {
                        CDtFolderItemWrapper folderItemWrapper = viewItemInfo as CDtFolderItemWrapper;
                        // This folder command is created without the shared completion handler, so
                        // the handler's result processing does not run for it.
                        CDtFolderFileListGetCommand cmdBase = new CDtFolderFileListGetCommand(i_logicViewModel, i_commandParameter, i_treeItem, folderItemWrapper);
                        cmdBase.HasRaisedByAddressExpand = hasRaisedSelectedEventByAddressExpand;
                        i_logicViewModel.ActionCommandInvoker.PushActionCommand(cmdBase);
                    }
                    else if (typeof(CDtRecycleBin).Equals(viewItemInfo.GetType()))
                    {
                        // Ordinary recycle bin list with false as its last argument.
                        CDtRecycleBinItemListGetCommand recyclebinListGetCommand = new CDtRecycleBinItemListGetCommand(i_logicViewModel, i_commandParameter, i_treeItem, false);
                        i_logicViewModel.ActionCommandInvoker.PushActionCommand(recyclebinListGetCommand);
                    }
                    else if (typeof(CDtCheckoutFolder).Equals(viewItemInfo.GetType()))
                    {
                        // No extra data is passed to the checkout folder command.
                        CDtCheckoutFolderFileListGetCommand checkoutFolderListGetCommand = new CDtCheckoutFolderFileListGetCommand(i_logicViewModel, i_commandParameter, i_treeItem, null);
                        i_logicViewModel.ActionCommandInvoker.PushActionCommand(checkoutFolderListGetCommand);
                    }
                    else if (typeof(CDtWorkingFolder).Equals(viewItemInfo.GetType()))
                    {
                        // 作業フォルダ一覧取得のコマンドをキューに格納する。
                        CDtWorkingFolderItemListGetCommand listGetCommand = new CDtWorkingFolderItemListGetCommand(i_logicViewModel, i_commandParameter, i_treeItem);
                        i_logicViewModel.ActionCommandInvoker.PushActionCommand(listGetCommand);
                    }
                    else if (typeof(CDtSearchItemWrapper).Equals(viewItemInfo.GetType()))
                    {
                        // Search items go through the duplicate check in pushFaxLibListGetCommand
                        // instead of being pushed directly.
                        updateSearchItem(i_commandParameter, i_treeItem, i_updateFaxLib, i_logicViewModel);
                    }
                    else if (typeof(CDtCategory).Equals(viewItemInfo.GetType()))
                    {
                        updateCategory(i_commandParameter, i_treeItem, i_logicViewModel, hasRaisedSelectedEventByAddressExpand);
                    }
                    else if (typeof(CDtCategorySearchItemWrapper).Equals(viewItemInfo.GetType()))
                    {
                        // For the category search folder kind, the node cache and displayed items
                        // are cleared first so stale rows are not shown during the load.
                        if (viewItemInfo.ViewItemInfoType.Equals(DtViewItemInfoType.CategorySearchFolder))
                        {
                            i_treeItem.ClearCache();
                            i_logicViewModel.Agent.FileListHelper.ClearFileListItems();
                        }

                        // Category search items are pushed without the completion handler.
                        CDtCategorySearchItemListGetCommand categorySearchListGetCommand = new CDtCategorySearchItemListGetCommand(i_logicViewModel, i_commandParameter, i_treeItem);
                        categorySearchListGetCommand.HasRaisedByAddressExpand = hasRaisedSelectedEventByAddressExpand;
                        i_logicViewModel.ActionCommandInvoker.PushActionCommand(categorySearchListGetCommand);
                    }
                    else if (typeof(CDtCategoryRecycleBin).Equals(viewItemInfo.GetType()))
                    {
                        // The null is cast to pick the category recycle bin constructor, meaning
                        // no filter condition.
                        CDtRecycleBinItemListGetCommand recyclebinListGetCommand = new CDtRecycleBinItemListGetCommand(i_logicViewModel, i_commandParameter, i_treeItem, (CDtCategoryRecycleBinFilterCondition)null);
                        i_logicViewModel.ActionCommandInvoker.PushActionCommand(recyclebinListGetCommand);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), string.Empty);
            }
        }

        /// <summary>
        /// Builds the library list-get for a search item; view-only changes use a constructor with
        /// an extra true argument, all others pass i_updateFaxLib to decide on group refresh.
        /// </summary>
        private static void updateSearchItem(CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_treeItem, bool i_updateFaxLib, CDtLogicViewModel i_logicViewModel)
        {
            CDtFaxLibraryListGetCommand searchListGetCommand = null;

            // Changing list mode, sort key, sort direction or deleting a column only re-presents
            // data, so the view-only form is used.
            if (i_commandParameter.CallingId.Equals(DtCommandId.ChangeListViewMode) ||
                i_commandParameter.CallingId.Equals(DtCommandId.ChangeListViewSortKey) ||
                i_commandParameter.CallingId.Equals(DtCommandId.ChangeListViewSortDirection) ||
                i_commandParameter.CallingId.Equals(DtCommandId.FileColumnDelete))
            {
                // The current sorted grid column is passed so results arrive in the displayed
                // order.
                searchListGetCommand = new CDtFaxLibraryListGetCommand(
                    i_logicViewModel,
                    i_commandParameter,
                    i_treeItem,
                    i_logicViewModel.Agent.Browser.Status.FileListData.Sort.GetSortedGridViewColumn(),
                    false,
                    false,
                    true);
            }
            else
            {
                // The normal form passes the group update flag chosen by the caller.
                searchListGetCommand = new CDtFaxLibraryListGetCommand(
                    i_logicViewModel,
                    i_commandParameter,
                    i_treeItem,
                    i_logicViewModel.Agent.Browser.Status.FileListData.Sort.GetSortedGridViewColumn(),
                    false,
                    i_updateFaxLib);
            }

            // Pushed through the duplicate check, which may drop it.
            pushFaxLibListGetCommand(searchListGetCommand, i_logicViewModel);
        }

        /// <summary>
        /// Category nodes get the completion handler only for real navigation; view-only changes
        /// skip it, so they do not refresh the main window or user name on completion.
        /// </summary>
        private static void updateCategory(CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_treeItem, CDtLogicViewModel i_logicViewModel, bool i_hasRaisedSelectedEventByAddressExpand)
        {
            CDtCategorySearchItemListGetCommand categoryListGetCommand = null;
            if (i_commandParameter.CallingId.Equals(DtCommandId.ChangeListViewMode) ||
                i_commandParameter.CallingId.Equals(DtCommandId.ChangeListViewSortKey) ||
                i_commandParameter.CallingId.Equals(DtCommandId.ChangeListViewSortDirection) ||
                i_commandParameter.CallingId.Equals(DtCommandId.FileColumnDelete))
            {
                categoryListGetCommand = new CDtCategorySearchItemListGetCommand(i_logicViewModel, i_commandParameter, i_treeItem);
            }
            else
            {
                categoryListGetCommand = new CDtCategorySearchItemListGetCommand(i_logicViewModel, i_commandParameter, i_treeItem, new RunWorkerCompletedEventHandler(FolderFileListGetWorkerCompletedEventHandler));
            }

            // The address expand flag is applied in both cases before pushing.
            categoryListGetCommand.HasRaisedByAddressExpand = i_hasRaisedSelectedEventByAddressExpand;
            i_logicViewModel.ActionCommandInvoker.PushActionCommand(categoryListGetCommand);
        }

        /// <summary>
        /// Library cabinets use the library list-get through the duplicate check; other cabinets
        /// use the folder list-get, with the completion handler only for real navigation.
        /// </summary>
        private static void updateCabinet(CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_treeItem, CDtLogicViewModel i_logicViewModel, IDtViewItemInfo i_viewItemInfo, bool i_hasRaisedSelectedEventByAddressExpand)
        {
            CDtCabinet cabinet = i_viewItemInfo as CDtCabinet;
            // The library command is built with the sorted column only and returns without
            // reaching the folder path.
            if (cabinet != null && cabinet.IsFaxLibrary)
            {
                pushFaxLibListGetCommand(new CDtFaxLibraryListGetCommand(i_logicViewModel, i_commandParameter, i_treeItem, i_logicViewModel.Agent.Browser.Status.FileListData.Sort.GetSortedGridViewColumn()), i_logicViewModel);
                return;
            }

            // Built in one of two forms below; both are pushed the same way.
            CDtFolderFileListGetCommand backupFolderFileListGetCommand = null;

            //// ビュー切り替え、ソート、ソート方向、カラム配置変更の時はキャビネットのビューの設定を変える必要がない。
            //// その時、バックエンドでキャビネットのビューを更新すると、画面表示速度が遅くなる。
            if (i_commandParameter.CallingId.Equals(DtCommandId.ChangeListViewMode) ||
                i_commandParameter.CallingId.Equals(DtCommandId.ChangeListViewSortKey) ||
                i_commandParameter.CallingId.Equals(DtCommandId.ChangeListViewSortDirection) ||
                i_commandParameter.CallingId.Equals(DtCommandId.FileColumnDelete))
            {
                // No completion handler for view-only changes, so the cabinet view is not
                // refreshed in the background afterwards.
                backupFolderFileListGetCommand = new CDtFolderFileListGetCommand(i_logicViewModel, i_commandParameter, i_treeItem, null);
            }
            else
            {
                // Full navigation attaches the handler that updates the main window and user name
                // when the list arrives.
                backupFolderFileListGetCommand = new CDtFolderFileListGetCommand(i_logicViewModel, i_commandParameter, i_treeItem, null, new RunWorkerCompletedEventHandler(FolderFileListGetWorkerCompletedEventHandler));
            }

            // Must be set before the push so the command sees the flag when it runs.
            backupFolderFileListGetCommand.HasRaisedByAddressExpand = i_hasRaisedSelectedEventByAddressExpand;
            i_logicViewModel.ActionCommandInvoker.PushActionCommand(backupFolderFileListGetCommand);
        }

        /// <summary>
        /// Queues a library list-get for a node being expanded, created with true as its last
        /// argument and marked IsGettingListByExpand; a null node queues nothing.
        /// </summary>
        internal static void getSearchItemList(CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_treeItem, CDtLogicViewModel i_logicViewModel)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), string.Empty);

                if (null != i_treeItem)
                {
                    // Sort follows the current column so expanded results match the list order.
                    CDtFaxLibraryListGetCommand searchListGetCommand = new CDtFaxLibraryListGetCommand(
                        i_logicViewModel,
                        i_commandParameter,
                        i_treeItem,
                        i_logicViewModel.Agent.Browser.Status.FileListData.Sort.GetSortedGridViewColumn(),
                        true)
                    {
                        IsGettingListByExpand = true
                    };

                    // Goes through the duplicate check like other library list-gets.
                    pushFaxLibListGetCommand(searchListGetCommand, i_logicViewModel);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), string.Empty);
            }
        }

        /// <summary>
        /// Pushes a library list-get unless a running non-group-only command already lists the same
        /// target and the new one is group-only; the outcome is logged as isPushed.
        /// </summary>
        internal static void pushFaxLibListGetCommand(CDtFaxLibraryListGetCommand i_pushCommand, CDtLogicViewModel i_logicViewModel)
        {
            // Logged in the finally block, so a skipped push shows false.
            bool isPushed = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), string.Empty);

                // Only commands currently executing are checked, not ones still waiting.
                IList<IDtListGetActionCommand> executedList = i_logicViewModel.ActionCommandInvoker.GetExecutingListGetActionCommand();
                foreach (IDtListGetActionCommand actionCommand in executedList)
                {
                    CDtFaxLibraryListGetCommand faxLibCmd = actionCommand as CDtFaxLibraryListGetCommand;
                    // E.g. a running full list of a target plus a new group-only request for the
                    // same target skips the push, since the full list covers it; any other
                    // combination is pushed.
                    if (null != faxLibCmd && faxLibCmd.EqualListGetTarget(i_pushCommand.NavigationTreeItem.ViewItem) && !faxLibCmd.IsGroupListOnly && i_pushCommand.IsGroupListOnly)
                    {
                        return;
                    }
                }
                // Reached when no running command covers the request.
                i_logicViewModel.ActionCommandInvoker.PushActionCommand(i_pushCommand);
                isPushed = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), "isPushed={0}", isPushed);
            }
        }

        /// <summary>
        /// Completed FolderFileListGetCommand WorkerCompletedEvent Handler
        /// </summary>
        /// <param name="sender">User of event</param>
        /// <param name="e">Event Information</param>
        private static void FolderFileListGetWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs when a list-get worker finishes; it reads the static view model because the
            // event carries only the result.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), string.Empty);

                //// 処理結果データの取得
                object[] resultArray = e.Result as object[];

                // Empty defaults mean a malformed result applies no outcome and changes no user
                // name.
                string logOnUserName = string.Empty;
                // The root address used by the finished command; it later decides whether the user
                // name still applies.
                string usedAddress = string.Empty;

                // The result must be an array of at least three entries: result data, tree node,
                // and a nullable canceled flag.
                if (null != resultArray && resultArray.Length >= 3)
                {
                    CDtResultData resultData = resultArray[0] as CDtResultData;
                    CDtTreeItemViewModel navigationDirectoryItem = resultArray[1] as CDtTreeItemViewModel;
                    bool? isCanceled = resultArray[2] as bool?;

                    // The root address is taken from the finished command's node, not from the
                    // current selection.
                    if (null != navigationDirectoryItem)
                    {
                        usedAddress = navigationDirectoryItem.RootNode.ViewItem.Address;
                    }

                    // Without result data or a canceled value no outcome is applied, but the user
                    // name step below can still run.
                    if (null != resultData && isCanceled.HasValue)
                    {
                        // Not canceled by the caller: the worker's own result type selects the
                        // outcome.
                        if (!isCanceled.Value)
                        {
                            // A cancel result blanks the window and returns early, skipping the
                            // user name step; the finally block still resets the expanding mode.
                            if (DtResultType.Cancel.Equals(resultData.Result))
                            {
                                updateByCanceledInListGet(navigationDirectoryItem, s_logicViewModel);
                                return;
                            }
                            else if (DtResultType.Failure.Equals(resultData.Result))
                            {
                                // A failure shows the error and blanks the window, also skipping
                                // the user name step.
                                updateByFailedInListGet(navigationDirectoryItem, resultData, s_logicViewModel);
                                return;
                            }
                            else
                            {
                                // Any other result counts as success: the main window is refreshed
                                // and the user name taken from the root.
                                logOnUserName = updateBySucceedInListGet(navigationDirectoryItem, resultData, s_logicViewModel);
                            }
                        }
                        else
                        {
                            // A caller-side cancellation only derives the user name, and only when
                            // the result type is also Cancel.
                            logOnUserName = updateByCancellationPendingInListGet(navigationDirectoryItem, resultData);
                        }
                    }
                }

                // With no view model or no known root address, the status user name stays as it
                // was.
                if (null != s_logicViewModel && !string.IsNullOrEmpty(usedAddress))
                {
                    CDtTreeItemViewModel selectedItem = s_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                    // Applied only while the current selection is still under the same root
                    // (compared case-insensitively), so a result for a root the user has since
                    // left does not overwrite the current name.
                    if (null != selectedItem && selectedItem.RootNode.ViewItem.EqualsLocation(usedAddress, StringComparison.OrdinalIgnoreCase))
                    {
                        s_logicViewModel.Agent.Browser.Status.UserName = logOnUserName;
                    }
                }

            }
            finally
            {
                // Runs on every exit path, including the early returns, so address expanding mode
                // is switched off after each list-get completes.
                CDtLogicViewModelUtility.SetAddressExpandingMode(s_logicViewModel, false, true);

                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), string.Empty);
            }
        }

        /// <summary>
        /// Refreshes the main window for the loaded node and returns the root's user name, then
        /// shows the overflow message when the result calls for one; returns empty for a null node.
        /// </summary>
        private static string updateBySucceedInListGet(CDtTreeItemViewModel i_navigationDirectoryItem, CDtResultData i_resultData, CDtLogicViewModel i_logicViewModel)
        {
            string logOnUserName = string.Empty;
            if (null != i_navigationDirectoryItem)
            {
                // Reapplies the column and list settings now that items are loaded.
                UpdateMainWindow(i_logicViewModel, i_navigationDirectoryItem);

                // Sites show the user name only when connected.
                CDtSite site = i_navigationDirectoryItem.RootNode.ViewItem as CDtSite;
                if (null != site && site.IsConnected)
                {
                    logOnUserName = site.LogOnUserName;
                }
                else if (null == site)
                {
                    // Cabinets show it only when connected and ViewLogOnUserName is set; other
                    // roots give empty.
                    CDtCabinet cabinet = i_navigationDirectoryItem.RootNode.ViewItem as CDtCabinet;
                    if (null != cabinet && cabinet.IsConnected && cabinet.ViewLogOnUserName)
                    {
                        logOnUserName = cabinet.LogOnUserName;
                    }
                }
            }

            // Called even for a null node; the overflow check is left to the message helper.
            CDtMessageDataCommon.ShowFileListViewOverflowMessage(i_resultData, new CDtBrowserDialogOwnerWindowInfo(i_logicViewModel.Agent.OwnerWindow), i_navigationDirectoryItem);

            return logOnUserName;
        }

        private static void updateByFailedInListGet(CDtTreeItemViewModel i_navigationDirectoryItem, CDtResultData i_resultData, CDtLogicViewModel i_logicViewModel)
        {
            // The error message is shown before the window is blanked, regardless of the node.
            CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, i_resultData.ErrorMessageData);

            // With a known node, the window is blanked for it and the search location marked
            // invalid.
            if (null != i_navigationDirectoryItem)
            {
                CDtLogicViewModelUtility.UpdateByBlankWindow(i_logicViewModel, i_navigationDirectoryItem, false);
                CDtSearchManagerCommon.UpdateSearchLocationInvalid(i_logicViewModel);
            }
        }

        /// <summary>
        /// Same clean-up as a failure, without any message.
        /// </summary>
        private static void updateByCanceledInListGet(CDtTreeItemViewModel i_navigationDirectoryItem, CDtLogicViewModel i_logicViewModel)
        {
            if (null != i_navigationDirectoryItem)
            {
                CDtLogicViewModelUtility.UpdateByBlankWindow(i_logicViewModel, i_navigationDirectoryItem, false);
                CDtSearchManagerCommon.UpdateSearchLocationInvalid(i_logicViewModel);
            }
        }

        /// <summary>
        /// Only a Cancel result type yields a name; any other type returns empty.
        /// </summary>
        private static string updateByCancellationPendingInListGet(CDtTreeItemViewModel i_navigationDirectoryItem, CDtResultData i_resultData)
        {
            string logOnUserName = string.Empty;
            // Name rules match updateBySucceedInListGet: connected site, or connected cabinet with
            // ViewLogOnUserName.
            if (DtResultType.Cancel.Equals(i_resultData.Result) && null != i_navigationDirectoryItem)
            {
                CDtSite site = i_navigationDirectoryItem.RootNode.ViewItem as CDtSite;
                if (null != site && site.IsConnected)
                {
                    logOnUserName = site.LogOnUserName;
                }
                else if (null == site)
                {
                    CDtCabinet cabinet = i_navigationDirectoryItem.RootNode.ViewItem as CDtCabinet;
                    if (null != cabinet && cabinet.IsConnected && cabinet.ViewLogOnUserName)
                    {
                        logOnUserName = cabinet.LogOnUserName;
                    }
                }
            }

            return logOnUserName;
        }

        #region Begin logon expand/Moving epress
        /// <summary>
        /// Execute AddressBar-Expand by Internal Operation.
        /// </summary>
        /// <param name="i_logicViewModel">Logic View Model</param>
        /// <param name="i_commandParameter">Command Parameter</param>
        /// <param name="i_moveAddress">Expanding Address</param>
        /// <param name="i_isOpenSearchResult">Whether search result opens.</param>
        [SecurityCritical]
        internal static void ExecuteAddressExpandByInternalOperation(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, string i_moveAddress, string i_moveRootAddress, bool i_isOpenSearchResult)
        {
            // Holds any failure; the finally block shows its message, so each error branch only
            // fills it and returns.
            CDtResultData resultData = new CDtResultData();
            // The agent is resolved before the try so the finally block can use its owner window.
            CDtUIAgent uiAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(i_logicViewModel, i_commandParameter);

            try
            {
                // The null or empty check comes before trimming, so a string of spaces passes and
                // is trimmed to empty.
                string moveAddress = i_moveAddress;

                // Address cannot be empty or  Trim Space and return if has not changed
                if (string.IsNullOrEmpty(moveAddress))
                {
                    // Returns with the default result, so no message is shown.
                    return;
                }

                moveAddress = moveAddress.Trim();

                CDtTreeItemViewModel selectedItem = null;
                try
                {
                    // Resolves the root tree item only to validate the address; the resolved item
                    // is not passed on, as ExecuteAddressExpand resolves it again.
                    selectedItem = CDtCabinetGetListCommon.GetRootFolderTreeItem(moveAddress, i_logicViewModel, true);
                }
                catch (elroVo.DMS.Exception.CDtLibraryNotFoundException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    resultData.Result = DtResultType.Failure;
                    // A return code of 0 uses a fixed error code; any other code is looked up by
                    // its number.
                    if (e._ReturnCode.Equals(0))
                    {
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_ADR_0005", CDtBrowserErrorCodeManager.Instance.GetProperty("091"));
                    }
                    else
                    {
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_ADR_0005", CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
                    }

                    // Each failure branch also records the failure in the address bar history
                    // before returning.
                    CDtLogicViewModelUtility.FailureCaseAddressBarHistoryItem(i_logicViewModel);
                    return;
                }
                catch (elroVo.DMS.Exception.CDtLibraryResolveTimeoutException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_ADR_0006", CDtBrowserErrorCodeManager.Instance.GetProperty("101"));

                    CDtLogicViewModelUtility.FailureCaseAddressBarHistoryItem(i_logicViewModel);
                    return;
                }
                catch (iW.Common.Exception.CIwException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("111"));

                    CDtLogicViewModelUtility.FailureCaseAddressBarHistoryItem(i_logicViewModel);
                    return;
                }

                // No exception but no item also counts as failure, with its own error code.
                if (null == selectedItem)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_ADR_0005", CDtBrowserErrorCodeManager.Instance.GetProperty("121"));

                    CDtLogicViewModelUtility.FailureCaseAddressBarHistoryItem(i_logicViewModel);
                    return;
                }

                // Hands the trimmed address on; the root address and search-result flag pass
                // through unchanged.
                ExecuteAddressExpand(i_logicViewModel, i_commandParameter, moveAddress, i_moveRootAddress, i_isOpenSearchResult);
            }
            finally
            {
                // The message is shown only on failure and only when the common dialog loaded
                // check returns false.
                if (null != resultData)
                {
                    if (DtResultType.Failure.Equals(resultData.Result))
                    {
                        // In the common dialog case the failure is recorded but no message box
                        // appears.
                        if (!CDtCabinetCommandUtility.CheckCommonDialogLoadedEvent(i_logicViewModel))
                        {
                            CDtBrowserMessageBoxHelper.ShowMessageBox(uiAgent.OwnerWindow, resultData.ErrorMessageData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Execute AddressBar-Expand
        /// </summary>
        /// <param name="i_logicViewModel">ViewModel of logic layer</param>
        /// <param name="i_commandParameter">Command's parameter information</param>
        /// <param name="i_moveAddress">Expanding Address</param>
        [SecurityCritical]
        internal static void ExecuteAddressExpand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, string i_moveAddress, string i_moveRootAddress, bool i_isOpenSearchResult)
        {
            // Collects the failure message shown in the finally block; the helper overloads set
            // both the result and the message.
            CDtResultData resultData = new CDtResultData();
            CDtUIAgent uiAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(i_logicViewModel, i_commandParameter);
            try
            {
                // Logging is inside the try, so the end entry is written on every return.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), string.Empty);

                string moveAddress = i_moveAddress;
                
                // The navigation tab is switched before the empty check; a library address selects
                // the FaxFolder tab, anything else the cabinet tab.
                selectNavigationTreeViewTab(i_logicViewModel, moveAddress);

                // An empty address clears the IsAddressUpdate flag and does nothing else.
                if (string.IsNullOrEmpty(moveAddress))
                {
                    i_logicViewModel.LogicStatus.IsAddressUpdate = null;
                    return;
                }

                CDtTreeItemViewModel selectedItem = null;
                try
                {
                    // Without a root address, the trimmed address itself is resolved to a root
                    // item, with library resolution errors mapped to messages.
                    if (string.IsNullOrEmpty(i_moveRootAddress))
                    {
                        moveAddress = moveAddress.Trim();
                        try
                        {
                            selectedItem = setSelectedItem(i_logicViewModel, moveAddress);
                        }
                        catch (elroVo.DMS.Exception.CDtLibraryNotFoundException e)
                        {
                            CDtDefines.Logger.LogErrorException(e);
                            resultData.Result = DtResultType.Failure;
                            // Return code 0 maps to a fixed error code; otherwise the integer code
                            // is looked up through the int overload.
                            if (e._ReturnCode.Equals(0))
                            {
                                setErrorMessageData(i_logicViewModel, resultData, "MG_ADR_0005", "131");
                            }
                            else
                            {
                                setErrorMessageData(i_logicViewModel, resultData, "MG_ADR_0005", e._ReturnCode);
                            }

                            return;
                        }
                        catch (elroVo.DMS.Exception.CDtLibraryResolveTimeoutException e)
                        {
                            CDtDefines.Logger.LogErrorException(e);
                            // A resolve timeout gets its own message id and code.
                            setErrorMessageData(i_logicViewModel, resultData, "MG_ADR_0006", "141");
                            return;
                        }
                    }
                    else
                    {
                        // With a root address given, the item is looked up by that root and must
                        // match it exactly; here the move address is not trimmed.
                        selectedItem = setSelectedItem(i_logicViewModel, i_moveRootAddress, moveAddress);
                    }

                    // A failed lookup from either path becomes a failure with its own code.
                    if (null == selectedItem)
                    {
                        setErrorMessageData(i_logicViewModel, resultData, "MG_ADR_0005", "151");
                        return;
                    }
                }
                catch (iW.Common.Exception.CIwException e)
                {
                    // Other library exceptions from either lookup become a generic failure
                    // message.
                    CDtDefines.Logger.LogErrorException(e);
                    setErrorMessageData(i_logicViewModel, resultData, "MG_FLV_0019", "161");
                    return;
                }

                // Commands are tagged by origin so cancellation can be limited to commands from
                // the same window.
                DtActionCommandRunFromType runFrom = DtActionCommandRunFromType.FromMainWindow;
                if (DtBrowserType.Search.Equals(uiAgent.Browser.Type))
                {
                    runFrom = DtActionCommandRunFromType.FromSearchWindow;
                }

                // Opening a search result always uses an address expand command, after cancelling
                // running list-gets without an origin filter.
                if (i_isOpenSearchResult)
                {
                    CDtAddressExpandCommand addressExpandCommand = CDtCabinetCommandManager.getAddressExpandCommand(i_logicViewModel, i_commandParameter, selectedItem, null, moveAddress, i_isOpenSearchResult);
                    i_logicViewModel.ActionCommandInvoker.CancelExecutingActionCommand(CDtActionCommandInvokerUtility.ListGetActionCommandTypes, null);
                    addressExpandCommand.ActionCommandRunFrom = runFrom;
                    i_logicViewModel.ActionCommandInvoker.PushActionCommand(addressExpandCommand);
                    return;
                }

                // Directory-like addresses (recycle bin, trailing separator, working folder,
                // library) are expanded; anything else is opened as a file.
                if (isCabinetAddressExpand(moveAddress))
                {
                    // If FAX Library is active and the address is the FAX Library.
                    CDtCabinet currentSelectedNavigationFaxLib = CDtCabinetCommandUtility.GetNavigarionPaneSelectedFaxLibrary(i_logicViewModel) as CDtCabinet;
                    // If the library is already selected in the navigation pane and the address
                    // names a library, no command is queued.
                    if (null != currentSelectedNavigationFaxLib && currentSelectedNavigationFaxLib.IsFaxLibrary && CDtBrowserCheckUtility.IsFaxLibraryName(moveAddress))
                    {
                        // When IsAddressUpdate is explicitly false, the address bar is reset to
                        // the selected library; in every case the method returns without
                        // expanding.
                        if (null != i_logicViewModel.LogicStatus.IsAddressUpdate && i_logicViewModel.LogicStatus.IsAddressUpdate.Value != true)
                        {
                            i_logicViewModel.Agent.AddressHelper.SetCurrentAddress(currentSelectedNavigationFaxLib);
                            return;
                        }

                        // Covers null and true: the flag is cleared and nothing else happens.
                        i_logicViewModel.LogicStatus.IsAddressUpdate = null;
                        return;
                    }

                    // Origin is set before cancelling, and only running list-gets from the same
                    // origin are cancelled, then the expand command is queued.
                    CDtAddressExpandCommand addressExpandCommand = CDtCabinetCommandManager.getAddressExpandCommand(i_logicViewModel, i_commandParameter, selectedItem, null, moveAddress);
                    addressExpandCommand.ActionCommandRunFrom = runFrom;
                    i_logicViewModel.ActionCommandInvoker.CancelExecutingActionCommand(CDtActionCommandInvokerUtility.ListGetActionCommandTypes, null, runFrom);
                    i_logicViewModel.ActionCommandInvoker.PushActionCommand(addressExpandCommand);
                    return;
                }

                // Non-directory addresses are opened through the selected root item.
                fileOpen(i_logicViewModel, i_commandParameter, moveAddress, selectedItem, runFrom);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), string.Empty);

                if (null != resultData)
                {
                    if (DtResultType.Failure.Equals(resultData.Result))
                    {
                        if (!CDtCabinetCommandUtility.CheckCommonDialogLoadedEvent(i_logicViewModel))
                        {
                            CDtBrowserMessageBoxHelper.ShowMessageBox(uiAgent.OwnerWindow, resultData.ErrorMessageData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records a failure with a message looked up by string error code, adds the failure to
        /// address bar history and clears IsAddressUpdate, so callers need only return.
        /// </summary>
        private static void setErrorMessageData(CDtLogicViewModel i_logicViewModel, CDtResultData resultData, string i_messageId, string i_errorCode)
        {
            resultData.Result = DtResultType.Failure;
            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, i_messageId, CDtBrowserErrorCodeManager.Instance.GetProperty(i_errorCode));
            CDtLogicViewModelUtility.FailureCaseAddressBarHistoryItem(i_logicViewModel);
            i_logicViewModel.LogicStatus.IsAddressUpdate = null;
        }

        /// <summary>
        /// Same as the string overload, for numeric codes taken from a library exception.
        /// </summary>
        private static void setErrorMessageData(CDtLogicViewModel i_logicViewModel, CDtResultData resultData, string i_messageId, int i_errorCode)
        {
            resultData.Result = DtResultType.Failure;
            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, i_messageId, CDtBrowserErrorCodeManager.Instance.GetProperty(i_errorCode));
            CDtLogicViewModelUtility.FailureCaseAddressBarHistoryItem(i_logicViewModel);
            i_logicViewModel.LogicStatus.IsAddressUpdate = null;
        }

        /// <summary>
        /// Library names go to the FaxFolder tab; every other address, including an empty one,
        /// selects the cabinet tab.
        /// </summary>
        private static void selectNavigationTreeViewTab(CDtLogicViewModel i_logicViewModel, string i_moveAddress)
        {
            if (!CDtBrowserCheckUtility.IsFaxLibraryName(i_moveAddress))
            {
                CDtLogicViewModelUtility.SelectNavigationTreeViewTab(i_logicViewModel, true, DtTabId.CabinetTab);
                return;
            }

            CDtLogicViewModelUtility.SelectNavigationTreeViewTab(i_logicViewModel, true, DtTabId.FaxFolderTab);
        }

        /// <summary>
        /// Resolves the root item for an address; working folder paths resolve through a localized
        /// root name instead of the path itself.
        /// </summary>
        private static CDtTreeItemViewModel setSelectedItem(CDtLogicViewModel i_logicViewModel, string i_moveAddress)
        {
            CDtTreeItemViewModel selectedItem;
            // Only the checking form with false is used here, unlike isCabinetAddressExpand, which
            // passes true.
            if (CDtWorkingFolderConstants.IsWorkingFolderPath(i_moveAddress, false))
            {
                selectedItem = CDtCabinetGetListCommon.GetRootFolderTreeItem(CDtBrowserLocalizeData.Instance.GetProperty(@"GL_NAV_0002_0007", string.Empty), i_logicViewModel, true);
            }
            else
            {
                selectedItem = CDtCabinetGetListCommon.GetRootFolderTreeItem(i_moveAddress, i_logicViewModel, true);
            }

            return selectedItem;
        }

        /// <summary>
        /// Finds the root node through the address helper and returns null unless its address
        /// equals the given root address, ignoring case.
        /// </summary>
        private static CDtTreeItemViewModel setSelectedItem(CDtLogicViewModel i_logicViewModel, string i_moveRootAddress, string i_moveAddress)
        {
            CDtTreeItemViewModel selectedItem;
            // Library addresses are looked up by the move address itself; others by the root
            // address.
            if (CDtBrowserCheckUtility.IsFaxLibraryName(i_moveAddress))
            {
                selectedItem = i_logicViewModel.Agent.AddressHelper.GetRootNodeFromAddress(i_moveAddress);
            }
            else
            {
                selectedItem = i_logicViewModel.Agent.AddressHelper.GetRootNodeFromAddress(i_moveRootAddress);
            }

            // E.g. a root address "\\site\cab" and a found node with another address yields null,
            // which the caller reports as a failure.
            if (selectedItem != null && (false == i_moveRootAddress.Equals(selectedItem.ViewItem.Address, StringComparison.OrdinalIgnoreCase)))
            {
                selectedItem = null;
            }

            return selectedItem;
        }

        /// <summary>
        /// True when any directory check matches: recycle bin name, trailing separator, working
        /// folder name or path, or library name.
        /// </summary>
        private static bool isCabinetAddressExpand(string i_moveAddress)
        {
            return CDtBrowserCheckUtility.IsTrushName(i_moveAddress) || CDtBrowserPathUtility.EndsWithSeparator(i_moveAddress) || CDtBrowserCheckUtility.IsWorkingFolderName(i_moveAddress) || CDtWorkingFolderConstants.IsWorkingFolderPath(i_moveAddress, true) || CDtBrowserCheckUtility.IsFaxLibraryName(i_moveAddress);
        }

        /// <summary>
        /// Opens the address as a file from a root, working folder or checkout folder item; every
        /// branch ends with IsAddressUpdate cleared.
        /// </summary>
        private static void fileOpen(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, string i_moveAddress, CDtTreeItemViewModel i_selectedItem, DtActionCommandRunFromType i_runFrom)
        {
            // Root items queue a file-open command built from the address and root item.
            if (i_selectedItem.ViewItem is IDtRootItemInfo)
            {
                object[] parm = { CDtLogicViewModelUtility.CreateItemOpenParameter(i_commandParameter, i_moveAddress), i_selectedItem, i_moveAddress };
                // The command may be null; its origin is set only when it exists.
                IDtActionCommandInvokable cmd = i_logicViewModel.GetActionCommand(DTActionCommandType.FileOpenCommand, parm);
                if (null != cmd)
                {
                    ((CDtActionCommandBase)cmd).ActionCommandRunFrom = i_runFrom;
                }

                // The push is skipped when a file-open for the same address is already queued or
                // running.
                CDtFileItem fileItem = CDtCommonDataUtility.CreateFileItem(i_moveAddress);
                if (!i_logicViewModel.ActionCommandInvoker.ContainsFileOpenActionCommand(CDtFileItemWrapper.CreateInstance(fileItem)))
                {
                    i_logicViewModel.ActionCommandInvoker.PushActionCommand(cmd);
                }

                return;
            }
            else if (i_selectedItem.ViewItem is CDtWorkingFolder)
            {
                // Working folders use their own open command with the same parameter layout.
                object[] parm = { CDtLogicViewModelUtility.CreateItemOpenParameter(i_commandParameter, i_moveAddress), i_selectedItem, i_moveAddress };
                IDtActionCommandInvokable cmdBase = i_logicViewModel.GetActionCommand(DTActionCommandType.WorkingFolderItemOpenCommand, parm);

                // The same duplicate check keeps one open per address.
                CDtFileItem fileItem = CDtCommonDataUtility.CreateFileItem(i_moveAddress);
                if (!i_logicViewModel.ActionCommandInvoker.ContainsFileOpenActionCommand(CDtFileItemWrapper.CreateInstance(fileItem)))
                {
                    i_logicViewModel.ActionCommandInvoker.PushActionCommand(cmdBase);
                }

                return;
            }
            else if (i_selectedItem.ViewItem is CDtCheckoutFolder)
            {
                // If the library tab is active, switching to the cabinet tab must not add an
                // address history entry, so history input is disabled around the switch and
                // restored afterwards.
                if (i_logicViewModel.Agent.NavigationHelper.IsFaxLibraryActive)
                {
                    bool addHistory = i_logicViewModel.Agent.AddressHelper.CanInputHistoryAdd;
                    i_logicViewModel.Agent.AddressHelper.CanInputHistoryAdd = false;
                    i_logicViewModel.Agent.NavigationHelper.SetSelectedNavigationData(DtTabId.CabinetTab);
                    i_logicViewModel.Agent.AddressHelper.CanInputHistoryAdd = addHistory;
                }

                // An already selected checkout folder refreshes the main window in place.
                if (i_selectedItem.IsSelected == true)
                {
                    UpdateMainWindow(i_logicViewModel, i_selectedItem);

                    // The item list is reloaded only when the folder select command manager is the
                    // display folder select one.
                    if (i_logicViewModel.GetCommandManager(DtCommandManagerType.DisplayFolderSelectCommandManager) is CDtDisplayFolderSelectCommandManager)
                    {
                        // If change the check out folder in Check out Window, need update it.
                        UpdateItemList(i_commandParameter, i_selectedItem, false, i_logicViewModel);
                    }
                }
                else if (i_selectedItem.IsSelected == false)
                {
                    // Restore the history or navigation pane.
                    CDtCommandParameter<CDtAddressHistoryViewModel> param = i_commandParameter as CDtCommandParameter<CDtAddressHistoryViewModel>;
                    // A not-yet-selected checkout folder restores the navigation that led here:
                    // back, forward or a history pick each replay through the address helper.
                    if (DtCommandId.NavigationBack.Equals(i_commandParameter.Id))
                    {
                        i_logicViewModel.Agent.AddressHelper.BackwardHistory();
                    }
                    else if (DtCommandId.NavigationForward.Equals(i_commandParameter.Id))
                    {
                        i_logicViewModel.Agent.AddressHelper.ForwardHistory();
                    }
                    else if (DtCommandId.ToggleAddressHistoryDropdown.Equals(i_commandParameter.Id) && param != null && param.Args != null)
                    {
                        // A history pick needs a typed parameter carrying the chosen entry;
                        // without it the folder is simply selected.
                        i_logicViewModel.Agent.AddressHelper.SelectHistory(param.Args);
                    }
                    else
                    {
                        // Selecting the node lets the normal selection handling load it.
                        i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode = i_selectedItem;
                    }
                }

                // Focus moves to the file list after any checkout folder navigation.
                CDtLogicViewModelUtility.SetCurrentPane(i_logicViewModel.Agent, DtPaneType.FileList);

                i_logicViewModel.LogicStatus.IsAddressUpdate = null;
                return;
            }

            // Items of other kinds open nothing; only the flag is cleared.
            i_logicViewModel.LogicStatus.IsAddressUpdate = null;
        }
        #endregion Begin logon expand/Moving epress
    }
}
