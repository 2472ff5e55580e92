/*
 * Fills a navigation tree node's cached file list with recycle-bin entries and finds the
 * recycle-bin node under a root folder node. GetRecycleBinItemList pages through the cabinet's bin
 * with a paging key until the key runs out or a total cap is reached, wrapping each entry in a
 * view-item wrapper. Cabinets with IsThereforeLibrary set are instead read once, filtered by a
 * date range taken from the selected node. The method retries the whole fetch once after an
 * OutOfMemoryException and checks the BackgroundWorker for cancellation after each page. It then
 * stores the results through CacheItems.UpdateSubFolderFileInfos and flags overflow in
 * io_resultData.
 */
using System;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.ViewModel.Logic {
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;

    /// <summary>
    /// RecycleBinGetItemListメソッドの共通化クラスです。
    /// </summary>
    public static class CDtRecycleBinGetItemListCommon {
        /// <summary>
        /// Meant to run on a BackgroundWorker. It leaves the cache untouched when a required
        /// argument is null or cancellation is pending, and the finally block logs the function end
        /// on every exit, including rethrown exceptions.
        /// </summary>
        public static void GetRecycleBinItemList(CDtLogicViewModel i_logicViewModel
                                               , CDtCabinet i_cabinet
                                               , CDtTreeItemViewModel i_navigationTreeItem
                                               , BackgroundWorker i_worker
                                               , CDtViewItemInfoList o_viewItemInfoList
                                               , CDtResultData io_resultData) {
            try {
                // Logs an empty address for a null cabinet, because the cabinet null check comes
                // later.
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtRecycleBinGetItemListCommon." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetRecycleBinItemList"),
                    "Cabinet={0}", new object[]
                        {i_cabinet != null ? i_cabinet.Address : string.Empty});

                // Only the logic view model goes through ValidateArgument. The other null
                // arguments below end the method quietly.
                if ((object)i_logicViewModel == null) {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                if (i_cabinet == null || i_worker == null || (object)o_viewItemInfoList == null || (object)i_navigationTreeItem == null) {
                    return;
                }

                if (i_worker.CancellationPending) {
                    return;
                }

                // The entries fetched below all go to oldFileList. newFolderList is passed to the
                // cache as the folder list and cleared on retry.
                var newFolderList = new Collection<IDtViewItemInfo>();
                var oldFileList = new Collection<IDtViewItemInfo>();

                // The browser type is captured up front for the overflow message at the end.
                var currentLocation = i_logicViewModel.Agent.Browser.Type;

                // totalMaxCount caps the whole fetch. itemListMaxCount is the per-request page
                // size, derived from the cabinet's ItemListMaxCount and that total.
                var totalMaxCount = CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount;
                var itemListMaxCount = CDtGetItemListCommon.GetMaxCount(i_cabinet.ItemListMaxCount, totalMaxCount);

                // Allows one out-of-memory recovery. A second OutOfMemoryException is rethrown.
                var isGarbageCollectionExecuted = false;
                // A null key starts at the first page. The handler writes the next page's key
                // back, and a null key afterwards means no more pages.
                string key = null;
                var retriveCount = 0;
                do {
                    try {
                        // Ends the loop once the cap is reached, e.g. 1000 of 1000 entries already
                        // collected.
                        if (totalMaxCount <= retriveCount) {
                            break;
                        }

                        // The sentinel set in the OutOfMemoryException handler only keeps the
                        // do-while running. Clearing it here makes the retry page from the start.
                        if ("The OutOfMemoryException thrown from GetItemList.".Equals(key
                                                                                      , StringComparison.OrdinalIgnoreCase)) {
                            key = null;
                        }
                        // Shrinks the final request so the cap is not overshot. With a total of
                        // 1000, a page of 300 and 900 collected, remaining is 100, so 100 entries
                        // are requested.
                        var remainingCount = totalMaxCount - retriveCount;
                        if (remainingCount < itemListMaxCount) {
                            itemListMaxCount = remainingCount;
                        }

                        CDtDefines.Logger.LogComment(15, "IDtProtocolHandler:GetRecycleBinItemList at {0}",
                                                     "CDtRecycleBinGetItemListCommon." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetRecycleBinItemList"));

                        var lib = CDtCabinetGetListCommon.GetLibraryItem(i_cabinet);

                        try {
                            // IsThereforeLibrary cabinets are read in one call without touching
                            // key. Starting from null, the loop therefore ends after this pass.
                            if (i_cabinet.IsThereforeLibrary) {
                                var siblingItemInfo = (i_navigationTreeItem.ViewItem as CDtCategoryRecycleBin);

                                // Uses the filter of the selected CDtCategoryRecycleBin node when
                                // present, otherwise a default
                                // CDtCategoryRecycleBinFilterCondition.
                                var dtCategoryRecycleBinFilterCondition = siblingItemInfo == null || siblingItemInfo.FilterCondition == null
                                                                              ? new CDtCategoryRecycleBinFilterCondition()
                                                                              : siblingItemInfo.FilterCondition;

                                convertToCategoryItemWrapper((i_cabinet as CDtCategory).GetRecycleBinItemList(
                                    dtCategoryRecycleBinFilterCondition.StartDateTimeUTC
                                  , dtCategoryRecycleBinFilterCondition.EndDateTimeUTC)
                                                           , oldFileList);
                            }
                            else {
                                // Other cabinets read one page of at most itemListMaxCount
                                // entries, and key is updated by reference for the next page.
                                convertToItemWrapper(
                                    i_cabinet.GetRecycleBinItemList(
                                        lib, itemListMaxCount, ref key), oldFileList);
                            }
                        }
                        catch (CDtRecycleXmlLoadException ex) {
                            // A recycle XML load failure is logged and shown as message
                            // MG_FLV_0350 with the error code's property. Setting key to null
                            // stops paging but keeps the entries already read.
                            CDtDefines.Logger.LogErrorException(ex);
                            CDtMessageBoxHelper.ShowMessageBox(
                                CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0350"
                                                                            , CDtBrowserErrorCodeManager.Instance.
                                                                                  GetProperty(ex._ReturnCode)));
                            key = null;
                        }
                        // oldFileList accumulates across pages, so its count is the running total
                        // checked against totalMaxCount.
                        retriveCount = oldFileList.Count;

                        // Returning here skips UpdateSubFolderFileInfos, so a cancelled fetch does
                        // not change the node's cache in this method.
                        if (i_worker.CancellationPending) {
                            return;
                        }
                    }
                    catch (System.OutOfMemoryException) {
                        if (isGarbageCollectionExecuted) {
                            throw;
                        }

                        // On the first out-of-memory, garbage is collected,
                        // CDtLogicViewModelUtility.Execute runs on the node, all entries read so
                        // far are discarded and the full page size is restored.
                        CDtLogicViewModelUtility.CollectGarbageCollection();
                        CDtLogicViewModelUtility.Execute(i_logicViewModel, i_navigationTreeItem);

                        isGarbageCollectionExecuted = true;
                        newFolderList.Clear();
                        oldFileList.Clear();
                        itemListMaxCount = CDtGetItemListCommon.GetMaxCount(i_cabinet.ItemListMaxCount, totalMaxCount);

                        // A non-null sentinel so the loop condition lets the retry run. It is not
                        // a real paging key and is cleared at the top of the next pass.
                        key = "The OutOfMemoryException thrown from GetItemList.";
                        retriveCount = 0;
                    }
                } while (key != null && retriveCount < totalMaxCount);

                // Overflow is flagged when pages remain after the cap stopped the loop (key still
                // set), or when more than totalMaxCount entries arrived, e.g. from an
                // IsThereforeLibrary read, which has no size limit here.
                if (key != null || totalMaxCount < retriveCount) {
                    CDtBrowserUtility.SetFileListViewOverflowMessage(
                        currentLocation, false, false, totalMaxCount, io_resultData);
                }

                var fileCount = oldFileList.Count;
                var folderCount = newFolderList.Count;

                // Hands both lists to the node's cache, passing null as the third argument.
                i_navigationTreeItem.CacheItems.UpdateSubFolderFileInfos(
                    newFolderList, oldFileList, null);

                // The counts are taken before the cache update and logged with the cabinet
                // address.
                CDtDefines.Logger.LogComment(15, "GetRecycleBinItemList:{0} FolderCount={1} FileCount={2} at {3}",
                                             i_cabinet.Address, folderCount, fileCount,
                                             "CDtRecycleBinGetItemListCommon." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetRecycleBinItemList"));
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtRecycleBinGetItemListCommon." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetRecycleBinItemList"), null, null);
            }
        }

        /// <summary>
        /// Wraps each entry, lets UpdateData fill the wrapper from itself, and appends in input
        /// order. A null list makes the foreach throw NullReferenceException.
        /// </summary>
        private static void convertToItemWrapper(IList<CDtRecycleBinItem> i_itemList
                                               , ICollection<IDtViewItemInfo> io_rcycleBinItemCollection) {
            foreach (var item in i_itemList) {
                var recycleBinItemViewItemInfo = new CDtRecycleBinItemWrapper(item);
                recycleBinItemViewItemInfo.UpdateData(recycleBinItemViewItemInfo);
                io_rcycleBinItemCollection.Add(recycleBinItemViewItemInfo);
            }
        }

        /// <summary>
        /// Same as convertToItemWrapper but builds CDtCategoryRecycleBinItemWrapper instances, used
        /// for IsThereforeLibrary cabinets.
        /// </summary>
        private static void convertToCategoryItemWrapper(IList<CDtRecycleBinItem> i_itemList
            , ICollection<IDtViewItemInfo> io_rcycleBinItemCollection) {
            foreach (var item in i_itemList) {
                var recycleBinItemViewItemInfo = new CDtCategoryRecycleBinItemWrapper(item);
                recycleBinItemViewItemInfo.UpdateData(recycleBinItemViewItemInfo);
                io_rcycleBinItemCollection.Add(recycleBinItemViewItemInfo);
            }
        }

        /// <summary>
        /// Scans the direct children of the root node and returns the recycle-bin node, or null if
        /// no child matches.
        /// </summary>
        public static CDtTreeItemViewModel GetRecycleBinTreeViewItem(
            CDtTreeItemViewModel i_rootFolderTreeItemViewModel) {
            if ((object)i_rootFolderTreeItemViewModel == null) {
                i_rootFolderTreeItemViewModel = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_rootFolderTreeItemViewModel
                                                                                 , "i_rootFolderTreeItemViewModel");
            }

            CDtTreeItemViewModel recycleBinTreeViewItem = null;

            foreach (var child in i_rootFolderTreeItemViewModel.ChildNodes) {

                // Exact type comparison, so subclasses of CDtRecycleBin or CDtCategoryRecycleBin
                // do not match. With no break, the last matching child wins.
                if (typeof(CDtRecycleBin).Equals(child.ViewItem.GetType())
                    || typeof(CDtCategoryRecycleBin).Equals(child.ViewItem.GetType())) {
                    recycleBinTreeViewItem = child;
                }
            }
            return recycleBinTreeViewItem;
        }
    }
}
