/*
 * Keeps the cabinet data shown in the browser in step with changes. It copies fresh data into a
 * matching search-result item and saves annotation properties for a file into a cabinet, reporting
 * failures through a result object. It also rebuilds a directory tree's search listings node by
 * node. For the navigation pane, SetNavigationPaneItem reads the cabinet tab's tree data, then
 * manageCabinetInNavigationPane runs getInitialDataList and
 * manageCabinetTreeViewItemInNavigationPane through the agent's Invoke. That pass removes deleted
 * cabinets, inserts or moves root nodes to match the fetched order, clears search pane input and
 * restores the selection. Cabinets are matched by LibraryRootPath together with
 * AccessInfoAssemblyFile, and the only shared state is a static lock around the tree-wide search
 * refresh.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Selnevel.elroVo.DMS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Shell;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// Holds no instance state; the single static field is the lock used by
    /// UpdateAllSearchItemList.
    /// </summary>
    public static class CDtCabinetUpdateCommon
    {
        /// <summary>
        /// 検索対象のキャビネット情報で検索結果を更新
        /// </summary>
        /// <param name="i_fileList">検索対象のキャビネット情報</param>
        /// <param name="i_fileItemWrapper">ファイル情報</param>
        public static void UpdateSearchResult(ReadOnlyCollection<IDtViewItemInfo> i_fileList, CDtAbstractViewItemInfo i_fileItemWrapper)
        {
            // ValidateArgument is called only when the wrapper is null, and whatever it returns
            // replaces the argument before the member accesses below.
            if (i_fileItemWrapper == null)
            {
                i_fileItemWrapper = CDtBrowserUtility.ValidateArgument<CDtAbstractViewItemInfo>(i_fileItemWrapper, "i_fileItemWrapper");
            }

            // The search-result flag is tested before the list, so a non-search item returns at
            // once even when the list is null.
            if (!i_fileItemWrapper.IsSearchResult)
            {
                return;
            }

            if (i_fileList == null || i_fileList.Count == 0)
            {
                return;
            }

            // The as cast yields null for any wrapper that is not a CDtFileItemWrapper, and that
            // null picks the plain UpdateData branch inside the loop.
            CDtFileItemWrapper fileItemWrapper = i_fileItemWrapper as CDtFileItemWrapper;

            foreach (IDtViewItemInfo fileView in i_fileList)
            {
                // Only the first item that EqualsItem accepts is used; the break ignores any later
                // duplicates in the list.
                if (i_fileItemWrapper.EqualsItem(fileView))
                {
                    if (fileItemWrapper != null)
                    {
                        fileItemWrapper.UpdateDataOtherWindowItem(fileView);
                    }
                    else
                    {
                        i_fileItemWrapper.UpdateData(fileView);
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Annotationを更新する
        /// </summary>
        /// <param name="i_cabinet">更新対象のCabinet</param>
        /// <param name="i_saveFilePath">更新対象のFile</param>
        /// <param name="i_annotationTextList">Annotation</param>
        /// <param name="i_hasAnnotation">有無</param>
        /// <param name="i_totalPageNum">ページ数</param>
        /// <param name="o_resultData">更新結果</param>
        /// <param name="i_logicViewModel">Logic共通</param>
        public static void UpdateAnnotation(CDtCabinet i_cabinet, string i_saveFilePath, StringCollection i_annotationTextList, bool i_hasAnnotation, long i_totalPageNum, CDtResultData o_resultData, CDtLogicViewModel i_logicViewModel)
        {
            // Any exception in the body is turned into an error state on o_resultData instead of
            // reaching the caller, and the finally block logs the function end on every path.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCabinetUpdateCommon." + CIwLogger.GetMethodName());
                if (i_cabinet == null)
                {
                    i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
                }

                if (o_resultData == null)
                {
                    o_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(o_resultData, "o_resultData");
                }

                // The base property list is built from the cabinet's extension properties, the
                // annotation texts, the presence flag and the page count, and both branches below
                // start from it.
                IList<CDtItemProperty> saveProperties = CDtCabinetPropertyCommon.CreateAnnotationProperties(i_cabinet.ExtensionProperties, i_annotationTextList, i_hasAnnotation, i_totalPageNum);

                try
                {
                    // Only a non-null, non-empty text list goes through the text-based extract
                    // settings; null or empty input takes the empty-value path.
                    if (i_annotationTextList != null && i_annotationTextList.Count > 0)
                    {
                        saveProperties = CDtExtractSettingCommon.updatePropertyExtractSettings(i_cabinet, i_annotationTextList, saveProperties);
                    }
                    else
                    {
                        saveProperties = CDtExtractSettingCommon.updateEmptyValueExtractSettingPropertyList(i_cabinet, saveProperties);
                    }
                }
                catch (Exception _Exception)
                {
                    // A failure in either extract step is logged and then handled by the
                    // empty-value update, so the save still proceeds; this exception never reaches
                    // o_resultData unless the fallback call itself throws into the outer catch.
                    CDtDefines.Logger.LogErrorException(_Exception);
                    saveProperties = CDtExtractSettingCommon.updateEmptyValueExtractSettingPropertyList(i_cabinet, saveProperties);
                }

                // The file item built from the save path tells UpdateItemProperties which item in
                // the cabinet receives the properties.
                CDtFileItem fileItem = CDtCommonDataUtility.CreateFileItem(i_saveFilePath);

                i_cabinet.UpdateItemProperties(fileItem, saveProperties, i_logicViewModel);
                CDtDefines.Logger.LogComment(1, "Iwx updated:{0} at {1}", i_saveFilePath, "CDtCabinetUpdateCommon." + CIwLogger.GetMethodName());
            }
            catch (CDtDBLockedException ex)
            {
                // A database lock gets its own message id, and its error code comes from the
                // exception's return code; unlike the general case, ErrorType is not set here.
                CDtDefines.Logger.LogErrorException(ex);
                o_resultData.Result = DtResultType.Error;
                o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Every other exception sets ErrorType to None and uses the fixed code "151".
                o_resultData.Result = DtResultType.Error;
                o_resultData.ErrorType = DtResultErrorType.None;
                o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_KTD_0007", CDtBrowserErrorCodeManager.Instance.GetProperty("151"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetUpdateCommon." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ナビゲーションペインのキャビネット情報を更新する
        /// </summary>
        /// <param name="i_logicViewModel">Logic共通</param>
        /// <param name="i_navigationPanePlugInPointManager">プラグインマネージャ</param>
        /// <param name="i_deleteLibraryDataList">削除データリスト</param>
        /// <returns>処理状態</returns>
        [CLSCompliant(false)]
        public static CDtResultData SetNavigationPaneItem(CDtLogicViewModel i_logicViewModel, CDtNavigationPanePlugInPointManager i_navigationPanePlugInPointManager, IList<CDtLibraryData> i_deleteLibraryDataList)
        {
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            // Only the missing-tree case below marks this result as an error, so on every other
            // path it is returned exactly as constructed.
            CDtResultData resultData = new CDtResultData();

            // The as cast gives null when the cabinet tab's data is not tree data, and that null
            // leads to the "011" error return.
            CDtNavigationTreeData navigationTreeData = i_logicViewModel.Agent.NavigationHelper.GetNavigationData(DtTabId.CabinetTab) as CDtNavigationTreeData;

            if (navigationTreeData == null)
            {
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                return resultData;
            }

            // The as cast yields null for any IList that is not a List, and then deleteSearchList
            // removes nothing.
            manageCabinetInNavigationPane(navigationTreeData, i_logicViewModel, i_navigationPanePlugInPointManager, i_deleteLibraryDataList as List<CDtLibraryData>);
            return resultData;
        }

        /// <summary>
        /// These delegate types exist so the private methods can be passed to Agent.Invoke together
        /// with their arguments.
        /// </summary>
        private delegate Collection<object> GetInitialDataListDelegate(CDtLogicViewModel i_logicViewModel, CDtNavigationPanePlugInPointManager i_navigationPanePlugInPointManager);

        private static Collection<object> getInitialDataList(CDtLogicViewModel i_logicViewModel, CDtNavigationPanePlugInPointManager i_navigationPanePlugInPointManager)
        {
            // Asks the plug-in manager under the key "CabinetPlugIn" for the cabinet tab's fresh
            // root items; updateLibraryData treats their order as the target display order.
            return i_navigationPanePlugInPointManager.GetInitialData("CabinetPlugIn", i_logicViewModel, DtTabId.CabinetTab);
        }

        private delegate void ManageNavigationPaneTreeViewItemDelegate(CDtNavigationTreeData navigationTreeData, Collection<object> treeViewItemList, CDtLogicViewModel i_logicViewModel, List<CDtLibraryData> i_deleteLibraryDataList);

        private static void manageCabinetTreeViewItemInNavigationPane(CDtNavigationTreeData i_navigationTreeData, Collection<object> treeViewItemList, CDtLogicViewModel i_logicViewModel, List<CDtLibraryData> i_deleteLibraryDataList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtCabinetUpdateCommon." + CIwLogger.GetMethodName());
                // The selection and its root are captured before any node is removed, because the
                // later choice of what to select depends on whether that root survives.
                CDtTreeItemViewModel selectedItem = i_logicViewModel.Agent.NavigationHelper.GetNavigationSelectedNode(DtTabId.CabinetTab);

                CDtTreeItemViewModel selectedItemRootItem = null;
                if (selectedItem != null)
                {
                    selectedItemRootItem = selectedItem.RootNode;
                }

                CDtNavigationObservableCollection collection = i_navigationTreeData.RootNodes;
                if (collection == null)
                {
                    // With no root collection the method returns early; the finally block still
                    // logs the end.
                    return;
                }

                bool isSelectedItemRemoved = false;
                bool isCabinetDelete = false;
                List<CDtLibraryData> checkDeleteSearchList = new List<CDtLibraryData>();

                // Removals run before insertions so that updateLibraryData's indexes refer to the
                // surviving nodes. The call also reports whether the selected root was removed and
                // records each removed cabinet in checkDeleteSearchList.
                deleteSearchList(i_logicViewModel, i_deleteLibraryDataList, selectedItemRootItem, collection, checkDeleteSearchList, ref isSelectedItemRemoved, ref isCabinetDelete);

                if (isCabinetDelete)
                {
                    // When any cabinet was removed, search windows of both manager types are told
                    // about the disconnect in a single call by combining the flags.
                    CDtSearchManagerCommon.UpdateSearchWindowCabinetDisconnect(i_logicViewModel, false, DtSearchManagerTypes.BrowserSearchManager | DtSearchManagerTypes.SearchManager);
                }

                List<string> searchDeleteList = new List<string>();

                // Inserts and reorders nodes to match the fetched list, and collects the root
                // paths of newly added cabinets whose search pane input must be cleared.
                updateLibraryData(treeViewItemList, collection, checkDeleteSearchList, searchDeleteList);

                if ((i_logicViewModel != null) && (i_logicViewModel.Agent.NavigationHelper != null))
                {
                    // Cache cleanup runs only after the collection has reached its final shape, so
                    // entries for nodes removed above are included.
                    i_logicViewModel.Agent.NavigationHelper.DeleteUnnecessaryCache(collection);
                }

                deleteSearchCabinetInfo(i_logicViewModel, searchDeleteList);

                CDtTreeItemViewModel selectItem = selectedItemRootItem;
                // With no earlier selection the method returns here, which also skips the property
                // pane refresh below.
                if (selectedItem == null)
                {
                    return;
                }
                else if (isSelectedItemRemoved)
                {
                    // When the selected cabinet was removed, selection falls back to the first
                    // remaining root, or to nothing if the pane is now empty.
                    selectItem = collection.Count > 0 ? collection[0] : null;
                }
                else
                {
                    if (selectedItem.ViewItem is CDtRecycleBin)
                    {
                        // A selected recycle bin is looked up again under the same root instead of
                        // by address.
                        selectItem = CDtRecycleBinGetItemListCommon.GetRecycleBinTreeViewItem(selectedItemRootItem);
                    }
                    else
                    {
                        IDtViewItemInfo itemInfo = selectedItem.ViewItem;
                        if (itemInfo != null && selectedItemRootItem != null)
                        {
                            // The earlier address is searched anywhere under the surviving root.
                            // If nothing matches, selectItem becomes null and the selection is
                            // left unchanged.
                            selectItem = getChildDirectoryItemChild(selectedItemRootItem, itemInfo.Address);
                        }
                    }
                }

                if (i_logicViewModel != null)
                {
                    if (i_logicViewModel.CabinetPlugInDataManager != null)
                    {
                        i_logicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl();
                    }
                }

                // selectItem is still the old root when the selected node had no view item.
                if (selectItem != null)
                {
                    i_logicViewModel.Agent.NavigationHelper.SetNavigationSelectedNode(DtTabId.CabinetTab, selectItem);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtCabinetUpdateCommon." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Reorders io_collection to follow i_treeViewItemList, reusing existing nodes where
        /// possible. For example, fetched [A,B,C] against [B,A]: A is moved from 1 to 0, giving
        /// [A,B]; B is already at 1; C is not found and is appended because the count 2 is not
        /// greater than 2, giving [A,B,C].
        /// </summary>
        private static void updateLibraryData(Collection<object> i_treeViewItemList, CDtNavigationObservableCollection io_collection, List<CDtLibraryData> i_checkDeleteSearchList, List<string> i_searchDeleteList)
        {
            for (int listIndex = 0; listIndex < i_treeViewItemList.Count; listIndex++)
            {
                // Entries that are not tree items or root items are skipped, but listIndex still
                // counts them as target positions.
                CDtTreeItemViewModel itemViewModel = i_treeViewItemList[listIndex] as CDtTreeItemViewModel;
                if (itemViewModel == null)
                {
                    continue;
                }

                IDtRootItemInfo rootItem = itemViewModel.ViewItem as IDtRootItemInfo;
                if (rootItem == null)
                {
                    continue;
                }

                bool isRootItemInsert = true;
                CDtTreeItemViewModel updateRootItem = null;

                foreach (CDtTreeItemViewModel updateCabinetItem in io_collection)
                {
                    IDtRootItemInfo updateRootItemInfo = updateCabinetItem.ViewItem as IDtRootItemInfo;
                    if (updateRootItemInfo != null &&
                        updateRootItemInfo.LibraryData.LibraryRootPath.Equals(rootItem.LibraryData.LibraryRootPath) &&
                        updateRootItemInfo.LibraryData.AccessInfoAssemblyFile.Equals(rootItem.LibraryData.AccessInfoAssemblyFile))
                    {
                        // Only a changed display name triggers UpdateLibraryData; in every match
                        // case the existing node object stays in the collection rather than being
                        // replaced.
                        if (!(updateRootItemInfo.LibraryData.DisplayName.Equals(rootItem.LibraryData.DisplayName)))
                        {
                            updateRootItemInfo.UpdateLibraryData(rootItem.LibraryData);
                        }

                        updateRootItem = updateCabinetItem;
                        isRootItemInsert = false;
                        break;
                    }
                }

                if (isRootItemInsert)
                {
                    // The node is inserted at its target position while that position exists, and
                    // appended otherwise.
                    if (io_collection.Count > listIndex)
                    {
                        io_collection.Insert(listIndex, itemViewModel);
                    }
                    else
                    {
                        io_collection.Add(itemViewModel);
                    }

                    itemViewModel.NotifyPropertyChanged(string.Empty);
                    // checkDeleteSearchCabinetInfo is false only for a cabinet removed earlier in
                    // this same pass. A brand-new cabinet therefore has any stored search pane
                    // input for its path cleared, while a cabinet removed and re-added keeps it.
                    if (checkDeleteSearchCabinetInfo(i_checkDeleteSearchList, itemViewModel))
                    {
                        i_searchDeleteList.Add(rootItem.LibraryData.LibraryRootPath);
                    }
                }
                else if (updateRootItem != null)
                {
                    int treeViewItemIndex = io_collection.IndexOf(updateRootItem);
                    // IndexOf returning -1 is guarded, and a node already at its target position
                    // is not moved.
                    if (treeViewItemIndex != -1 && treeViewItemIndex != listIndex)
                    {
                        io_collection.Move(treeViewItemIndex, listIndex);
                    }

                    updateRootItem.NotifyPropertyChanged(string.Empty);
                }
            }
        }

        private static void deleteSearchCabinetInfo(CDtLogicViewModel i_logicViewModel, List<string> i_searchDeleteList)
        {
            // An empty list does nothing and leaves the settings file unsaved.
            if (i_searchDeleteList.Count != 0)
            {
                // The search browser's agent is used when one exists, and the calling agent's
                // browser otherwise.
                CDtUIAgent targetAgent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                if (targetAgent == null)
                {
                    targetAgent = i_logicViewModel.Agent;
                }

                bool isDeleteSearchPane = false;
                foreach (string path in i_searchDeleteList)
                {
                    // The settings file is saved once, after the loop, and only if at least one
                    // path actually had input deleted.
                    if (CDtSearchPaneUserSettings.DeleteSearchPaneInputData(targetAgent.Browser, path))
                    {
                        isDeleteSearchPane = true;
                    }
                }

                if (isDeleteSearchPane)
                {
                    CDtUserSettings.SaveSearchPaneSettingFile();
                }
            }
        }

        /// <summary>
        /// Removes from i_collection every root node whose path and assembly file match a library
        /// in i_deleteLibraryDataList. Each removed library is recorded, o_isCabinetDelete is set,
        /// and o_isSelectedItemRemoved is set when the removed node was the selected root.
        /// </summary>
        private static void deleteSearchList(CDtLogicViewModel i_logicViewModel, List<CDtLibraryData> i_deleteLibraryDataList, CDtTreeItemViewModel i_selectedItemRootItem, CDtNavigationObservableCollection i_collection, List<CDtLibraryData> o_checkDeleteSearchList, ref bool o_isSelectedItemRemoved, ref bool o_isCabinetDelete)
        {
            if (i_deleteLibraryDataList != null)
            {
                foreach (CDtLibraryData libraryData in i_deleteLibraryDataList)
                {
                    // cabinetCount is read once when the inner loop starts, and the break after
                    // RemoveAt keeps it valid.
                    for (int cabinetCount = i_collection.Count, listIndex = 0; listIndex < cabinetCount; listIndex++)
                    {
                        CDtTreeItemViewModel itemViewModel = i_collection[listIndex];
                        if (itemViewModel == null)
                        {
                            continue;
                        }

                        IDtRootItemInfo rootItem = itemViewModel.ViewItem as IDtRootItemInfo;
                        if (rootItem == null)
                        {
                            continue;
                        }

                        if (rootItem.LibraryData.LibraryRootPath.Equals(libraryData.LibraryRootPath) &&
                            rootItem.LibraryData.AccessInfoAssemblyFile.Equals(libraryData.AccessInfoAssemblyFile))
                        {
                            // If the file list is currently showing content under this cabinet's
                            // root, its items and column configuration are cleared before the node
                            // is removed; every link in the chain is null-checked.
                            if ((i_logicViewModel != null) &&
                                (i_logicViewModel.Agent != null) &&
                                (i_logicViewModel.Agent.Browser != null) &&
                                (i_logicViewModel.Agent.Browser.Status != null) &&
                                (i_logicViewModel.Agent.Browser.Status.FileListData != null) &&
                                (i_logicViewModel.Agent.Browser.Status.FileListData.ParentNode != null) &&
                                (i_logicViewModel.Agent.Browser.Status.FileListData.ParentNode.RootNode != null) &&
                                (itemViewModel == i_logicViewModel.Agent.Browser.Status.FileListData.ParentNode.RootNode))
                            {
                                i_logicViewModel.Agent.FileListHelper.ClearFileListItems();
                                i_logicViewModel.Agent.Browser.Status.FileListData.ColumnConfig = null;
                            }

                            if (itemViewModel.Equals(i_selectedItemRootItem))
                            {
                                o_isSelectedItemRemoved = true;
                            }

                            // The break that follows is required: once an entry is removed,
                            // cabinetCount is one too high and listIndex points past the removed
                            // entry.
                            i_collection.RemoveAt(listIndex);

                            o_isCabinetDelete = true;
                            o_checkDeleteSearchList.Add(libraryData);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true by default, including for null arguments or a missing LibraryData, and
        /// false only when the item matches a removed library by both path and assembly file.
        /// </summary>
        private static bool checkDeleteSearchCabinetInfo(List<CDtLibraryData> i_checkDeleteSearchList, CDtTreeItemViewModel i_insertItem)
        {
            bool isDelSearchList = true;
            if ((i_checkDeleteSearchList != null) && (i_insertItem != null))
            {
                IDtRootItemInfo rootInfo = i_insertItem.ViewItem as IDtRootItemInfo;
                if ((rootInfo != null) && (rootInfo.LibraryData != null))
                {
                    foreach (CDtLibraryData deleteLibrary in i_checkDeleteSearchList)
                    {
                        if (deleteLibrary.LibraryRootPath.Equals(rootInfo.LibraryData.LibraryRootPath) &&
                            deleteLibrary.AccessInfoAssemblyFile.Equals(rootInfo.LibraryData.AccessInfoAssemblyFile))
                        {
                            isDelSearchList = false;
                            break;
                        }
                    }
                }
            }

            return isDelSearchList;
        }

        /// <summary>
        /// Static, so one lock is shared by every caller of UpdateAllSearchItemList across all
        /// browsers.
        /// </summary>
        private static object s_lockAllUpdate = new object();

        /// <summary>
        /// すべてのアイテムを一括で更新する
        /// </summary>
        /// <param name="i_logicViewModel">Logic共通</param>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_directoryItemViewModel">ディレクトリアイテム</param>
        /// <param name="i_worker">バックグラウンドワーカー</param>
        /// <param name="i_thumbnailsRequest">サムネイル要求</param>
        /// <param name="i_location">場所</param>
        /// <param name="io_resultData">結果</param>
        /// <param name="i_action">アクション</param>
        /// <param name="i_displayUpdateAsync">表示更新を非同期で行うか</param>
        [CLSCompliant(false)]
        public static void UpdateAllSearchItemList(CDtLogicViewModel i_logicViewModel, CDtCabinet i_cabinet, CDtTreeItemViewModel i_directoryItemViewModel, BackgroundWorker i_worker, CDtThumbnailsRequest i_thumbnailsRequest, string i_location, CDtResultData io_resultData, Action<CDtTreeItemViewModel> i_action, bool i_displayUpdateAsync)
        {
            // The lock covers the whole recursive traversal, including its Invoke calls, so a
            // second refresh waits until the first one finishes completely.
            lock (s_lockAllUpdate)
            {
                updateAllSearchItemList(i_logicViewModel, i_cabinet, i_directoryItemViewModel, i_worker, i_thumbnailsRequest, i_location, io_resultData, i_action, i_displayUpdateAsync);
            }
        }

        private static void updateAllSearchItemList(CDtLogicViewModel i_logicViewModel, CDtCabinet i_cabinet, CDtTreeItemViewModel i_directoryItemViewModel, BackgroundWorker i_worker, CDtThumbnailsRequest i_thumbnailsRequest, string i_location, CDtResultData io_resultData, Action<CDtTreeItemViewModel> i_action, bool i_displayUpdateAsync)
        {
            // Invalid arguments end the call silently and leave io_resultData untouched;
            // io_resultData itself is not null-checked.
            if ((i_logicViewModel == null) || (i_cabinet == null) || (i_directoryItemViewModel == null) || (i_worker == null) || (string.IsNullOrEmpty(i_location)) || (i_action == null))
            {
                return;
            }

            // Cancellation is checked before each node's search, and again after each child in the
            // loop below.
            if (i_worker.CancellationPending)
            {
                io_resultData.Result = DtResultType.Cancel;

                return;
            }

            CDtSearchGetItemListCommon.GetSearchItemList(i_logicViewModel, i_cabinet, i_directoryItemViewModel, i_worker, i_thumbnailsRequest, io_resultData, i_location, true);

            if (io_resultData.Result == DtResultType.Success)
            {
                // Only the main browser runs the display action: BeginInvoke queues it and
                // continues, while Invoke waits for it to finish.
                if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type))
                {
                    if (i_displayUpdateAsync)
                    {
                        i_logicViewModel.Agent.BeginInvoke(i_action, i_directoryItemViewModel);
                    }
                    else
                    {
                        i_logicViewModel.Agent.Invoke(i_action, i_directoryItemViewModel);
                    }
                }
            }
            else
            {
                // A failed search stops this node. The caller's loop then sees the non-success
                // result and breaks, so the first failure ends the whole traversal.
                return;
            }

            // The child nodes are copied into an array first, so the loop walks a fixed snapshot
            // while the recursive calls and the display actions run.
            CDtTreeItemViewModel[] childItem = new CDtTreeItemViewModel[i_directoryItemViewModel.ChildNodes.Count];
            i_directoryItemViewModel.ChildNodes.CopyTo(childItem, 0);

            foreach (CDtTreeItemViewModel itemViewModel in childItem)
            {
                // Only children that have items or are expanded are searched again, each at its
                // own address. For example, with root R, expanded child A and a collapsed, empty
                // child B, R and A are refreshed and B is skipped.
                if (itemViewModel.HasItems || itemViewModel.IsExpanded)
                {
                    updateAllSearchItemList(i_logicViewModel, i_cabinet, itemViewModel, i_worker, i_thumbnailsRequest, itemViewModel.ViewItem.Address, io_resultData, i_action, i_displayUpdateAsync);
                }

                if (i_worker.CancellationPending)
                {
                    io_resultData.Result = DtResultType.Cancel;

                    break;
                }

                if (io_resultData.Result != DtResultType.Success)
                {
                    break;
                }
            }

            return;
        }

        /// <summary>
        /// Depth-first search for the node at i_targetLocation. The root itself is compared
        /// case-insensitively first, then GetChild is tried, and then each child subtree in order;
        /// the first match is returned, or null when nothing matches or the inputs are null or
        /// empty.
        /// </summary>
        private static CDtTreeItemViewModel getChildDirectoryItemChild(CDtTreeItemViewModel i_rootDirectoryItem, string i_targetLocation)
        {
            CDtTreeItemViewModel returnDirectoryItem = null;

            if (i_rootDirectoryItem != null && !string.IsNullOrEmpty(i_targetLocation))
            {
                if ((i_rootDirectoryItem.ViewItem).EqualsLocation(i_targetLocation, StringComparison.OrdinalIgnoreCase))
                {
                    return i_rootDirectoryItem;
                }

                returnDirectoryItem = i_rootDirectoryItem.GetChild(i_targetLocation);
                if (returnDirectoryItem == null && i_rootDirectoryItem.HasItems)
                {
                    foreach (CDtTreeItemViewModel childDirectoryItem in i_rootDirectoryItem.ChildNodes)
                    {
                        returnDirectoryItem = getChildDirectoryItemChild(childDirectoryItem, i_targetLocation);
                        if (returnDirectoryItem != null)
                        {
                            break;
                        }
                    }
                }
            }

            return returnDirectoryItem;
        }

        /// <summary>
        /// Both steps go through Agent.Invoke. The first returns the plug-in's item list, which the
        /// second then uses to update the tree. A result that is not a Collection&lt;object&gt;
        /// turns into null through the as cast.
        /// </summary>
        private static void manageCabinetInNavigationPane(CDtNavigationTreeData i_navigationTreeData, CDtLogicViewModel i_logicViewModel, CDtNavigationPanePlugInPointManager i_navigationPanePlugInPointManager, List<CDtLibraryData> i_deleteLibraryDataList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtCabinetUpdateCommon." + CIwLogger.GetMethodName());
                GetInitialDataListDelegate getInitialData = getInitialDataList;
                Collection<object> treeViewItemList = i_logicViewModel.Agent.Invoke(getInitialData, i_logicViewModel, i_navigationPanePlugInPointManager) as Collection<object>;

                ManageNavigationPaneTreeViewItemDelegate manageDelegate = manageCabinetTreeViewItemInNavigationPane;

                i_logicViewModel.Agent.Invoke(manageDelegate, i_navigationTreeData, treeViewItemList, i_logicViewModel, i_deleteLibraryDataList);
            }
            finally
            {
                // The end of the function is logged even when either invoked step throws.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtCabinetUpdateCommon." + CIwLogger.GetMethodName());
            }
        }
    }
}
