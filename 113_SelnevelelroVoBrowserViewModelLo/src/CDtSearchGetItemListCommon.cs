/*
 * Runs searches and fills a search node's item list. The first GetSearchItem overload decides
 * whether the database search is used and calls the second, which pages through
 * CDtSearchPlugInManager.DoSearch results and merges them into the first page's result object.
 * GetSearchItemList runs on a background worker. It reads the search item held by a
 * CDtSearchItemWrapper tree node, asks the cabinet for its item list, converts the items through
 * CDtGetItemListCommon and stores the folder items in the node's cache. Errors and over-long
 * locations are reported through io_resultData, and a run cancelled after the fetch leaves the
 * cache untouched.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.CommonUI;
using System.Diagnostics.CodeAnalysis;
using Selnevel.iW.Common.Library;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// Class to set search item list
    /// </summary>
    public static class CDtSearchGetItemListCommon
    {
        /// <summary>
        /// Method to generate data when a folder is selected
        /// </summary>
        /// <param name="i_worker">Background worker</param>
        /// <param name="i_pgKey">page key</param>
        /// <param name="i_condition">The search condition</param>
        /// <param name="i_cabinet">The cabinet data</param>
        /// <param name="i_folderItem">selected folder data</param>
        /// <param name="i_isDirectly">Search a child folder immediately or not</param>
        /// <param name="i_maxCount">Maximum number of focused items that can be acquired.</param>
        /// <param name="i_firstSearchFlg">The first search or not</param>
        /// <param name="io_resultData">Data that is output as the result</param>
        /// <param name="o_isSearchCancel">Canceled search or not</param>
        /// <returns>Processing results</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:CheckParametersNullOnEntry", MessageId = "io_resultData",	Justification = "This is not null even if it is omitted.")]

        [CLSCompliant(false)]

		public static CDtSearchResultItem GetSearchItem(BackgroundWorker i_worker,
                string i_pgKey,
                CDtCabinet i_cabinet,
                IDtSearchCondition i_condition,
                CDtItem i_folderItem,
                bool i_isDirectly,
                int i_maxCount,
                bool i_firstSearchFlg,
                CDtResultData io_resultData,
                ref bool o_isSearchCancel)
        {
            // The database search is chosen only when the cabinet and its LibraryData exist,
            // IsSMBLibrary accepts the protocol handler assembly file, and LibraryMode equals 1;
            // in every other case it is off.
            bool usedDB = false;
            if ((i_cabinet != null) && (i_cabinet.LibraryData != null) &&
                CDtCommonFunctions.IsSMBLibrary(i_cabinet.LibraryData.ProtoclolHandlerAssemblyFile) && (i_cabinet.LibraryData.LibraryMode == 1))
            {
                usedDB = true;
            }
            // The index-to-simple option is always off from this overload.
            return GetSearchItem(i_worker, i_pgKey, i_cabinet, i_condition, i_folderItem, i_isDirectly, i_maxCount, i_firstSearchFlg, usedDB, false, io_resultData, ref o_isSearchCancel);
        }

        /// <summary>
        /// Method to generate data when a folder is selected
        /// </summary>
        /// <param name="i_worker">Background worker</param>
        /// <param name="i_pgKey">page key</param>
        /// <param name="i_condition">The search condition</param>
        /// <param name="i_cabinet">The cabinet data</param>
        /// <param name="i_folderItem">selected folder data</param>
        /// <param name="i_isDirectly">Search a child folder immediately or not</param>
        /// <param name="i_maxCount">Maximum number of focused items that can be acquired.</param>
        /// <param name="i_firstSearchFlg">The first search or not</param>
        /// <param name="i_usedDB">use DB search or not.</param>
        /// <param name="i_usedIndexToSimple">use Index to Simple Search Method.</param>
        /// <param name="io_resultData">Data that is output as the result</param>
        /// <param name="o_isSearchCancel">Canceled search or not</param>
        /// <returns>Processing results</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:CheckParametersNullOnEntry", MessageId = "io_resultData",	Justification = "This is not null even if it is omitted.")]

        [CLSCompliant(false)]

		public static CDtSearchResultItem GetSearchItem(BackgroundWorker i_worker,
                string i_pgKey,
                CDtCabinet i_cabinet,
                IDtSearchCondition i_condition,
                CDtItem i_folderItem,
                bool i_isDirectly,
                int i_maxCount,
                bool i_firstSearchFlg,
                bool i_usedDB,
                bool i_usedIndexToSimple,
                CDtResultData io_resultData,
                ref bool o_isSearchCancel)
        {
            // Holds the merged result; it stays null if cancellation or a null first page comes
            // before any results, and null is then returned.
            CDtSearchResultItem returnResult = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtSearchGetItemListCommon." + CIwLogger.GetMethodName("GetSearchItem"));

                if (i_worker == null)
                {
                    // A null worker is handed to ValidateArgument and replaced by its return value
                    // before the loop reads CancellationPending.
                    i_worker = CDtBrowserUtility.ValidateArgument<BackgroundWorker>(i_worker, "i_worker");
                }

                while (true)
                {
                    // Cancellation is checked before each page; the result data is marked as
                    // cancelled and the pages gathered so far are returned.
                    if (i_worker.CancellationPending)
                    {
                        CDtCabinetUtility.SetCommandCanceledResultData(io_resultData);
                        return returnResult;
                    }

                    // Each call asks for one page starting at i_pgKey; o_isSearchCancel is passed
                    // on by reference, so any value DoSearch sets reaches the caller.
                    CDtSearchResultItem prevResult = CDtSearchPlugInManager.DoSearch(i_pgKey, i_cabinet, i_condition, i_folderItem, i_isDirectly, i_maxCount, i_usedDB, i_usedIndexToSimple, ref o_isSearchCancel);

                    // A page with a null SearchResult ends paging and returns what was merged from
                    // earlier pages.
                    if (prevResult.SearchResult == null)
                    {
                        return returnResult;
                    }

                    // The first page's object becomes the result, so its PgKey and other fields
                    // are the ones returned; later pages only add their items to its SearchResult.
                    if (returnResult == null)
                    {
                        returnResult = prevResult;
                    }
                    else
                    {
                        foreach (var item in prevResult.SearchResult)
                        {
                            returnResult.SearchResult.Add(item);
                        }
                    }

                    // Paging stops when no next key comes back, or after the first page when
                    // i_firstSearchFlg is set. Example: pages returning "K1", then "K2", then an
                    // empty key are merged into one list of three pages' items; with
                    // i_firstSearchFlg only the first page is kept.
                    if (string.IsNullOrEmpty(prevResult.PgKey) || i_firstSearchFlg)
                    {
                        break;
                    }

                    // The next call continues from the key the search returned.
                    i_pgKey = prevResult.PgKey;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtSearchGetItemListCommon." + CIwLogger.GetMethodName("GetSearchItem"));
            }

            return returnResult;
        }

        /// <summary>
        /// Set the search item list.
        /// </summary>
        /// <param name="i_logicViewModel">The logic view model information</param>
        /// <param name="i_cabinet">The cabinet data</param>
        /// <param name="i_navigationTreeItem">the navigation tree item view model</param>
        /// <param name="i_worker">The background worker</param>
        /// <param name="i_thumbnailsRequest">The thumbnail request definition</param>
        /// <param name="io_resultData">The received data</param>
        /// <param name="i_location">location</param>
        /// <param name="i_hasGotAllProperties">has got all properties from navigation pane.</param>
        [CLSCompliant(false)]

        public static void GetSearchItemList(CDtLogicViewModel i_logicViewModel,
            CDtCabinet i_cabinet,
            CDtTreeItemViewModel i_navigationTreeItem,
            BackgroundWorker i_worker,
            CDtThumbnailsRequest i_thumbnailsRequest,
            CDtResultData io_resultData,
            string i_location,
            bool i_hasGotAllProperties)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtSearchGetItemListCommon." + CIwLogger.GetMethodName("GetSearchItemList"), "Location={0}", i_location);
                // Null arguments are handed to ValidateArgument and replaced by its return value;
                // anything thrown there is caught by the outer catch.
                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                if (i_cabinet == null)
                {
                    i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
                }

                if (i_navigationTreeItem == null)
                {
                    i_navigationTreeItem = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_navigationTreeItem, "i_navigationTreeItem");
                }

                if (i_worker == null)
                {
                    i_worker = CDtBrowserUtility.ValidateArgument<BackgroundWorker>(i_worker, "i_worker");
                }

                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                // A cancelled worker returns before anything is fetched, leaving io_resultData
                // unchanged.
                if (i_worker.CancellationPending)
                {
                    return;
                }

                Collection<IDtViewItemInfo> folderItems = new Collection<IDtViewItemInfo>();
                Collection<IDtViewItemInfo> fileItems = new Collection<IDtViewItemInfo>();

                DtBrowserType browserType = i_logicViewModel.Agent.Browser.Type;

                // Only a CDtSearchItemWrapper node has a search item; for any other node getItems
                // stays null and is still passed to convertToItemWrapper.
                CDtSearchItemWrapper wrapper = i_navigationTreeItem.ViewItem as CDtSearchItemWrapper;
                CDtItem parentItem = null;

                if (wrapper != null)
                {
                    parentItem = wrapper.SearchItem;
                }

                // Get the maximum number of items to be acquired.
                int getItemListMaxCount = CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount;
                // The request size is GetMaxCount applied to the cabinet's ItemListMaxCount and
                // the protocol handler's total maximum; the latter is also passed to
                // convertToItemWrapper.
                int maxCount = CDtGetItemListCommon.GetMaxCount(i_cabinet.ItemListMaxCount, getItemListMaxCount);
                bool isRetryExecuted = false;
                IList<CDtItem> overLocationLengthItemList = new Collection<CDtItem>();
                bool hasMoreItems = true;

                // The loop runs at most twice: once normally and once more after an
                // OutOfMemoryException.
                while (true)
                {
                    try
                    {
                        IList<CDtItem> getItems = null;
                        if (wrapper != null)
                        {
                            // Items whose location is too long are collected by reference in
                            // overLocationLengthItemList and reported after the loop.
                            getItems = i_cabinet.GetSearchItemList(parentItem, maxCount, ref overLocationLengthItemList);
                        }

                        CDtMessageInformation messageInformation = null;
                        // Items are sorted into folderItems and fileItems; a message produced
                        // during conversion is added to the result data.
                        hasMoreItems = CDtGetItemListCommon.convertToItemWrapper(getItems,
                                                                                    folderItems,
                                                                                    fileItems,
                                                                                    i_logicViewModel,
                                                                                    i_navigationTreeItem,
                                                                                    i_cabinet,
                                                                                    i_thumbnailsRequest,
                                                                                    getItemListMaxCount,
                                                                                    null,
                                                                                    ref messageInformation,
                                                                                    i_hasGotAllProperties);
                        if (messageInformation != null)
                        {
                            io_resultData.AddMessageInformationList(messageInformation);
                        }

                        // A cancellation noticed after the fetch returns before the cache is
                        // updated, so the fetched items are dropped.
                        if (i_worker.CancellationPending)
                        {
                            return;
                        }

                        break;
                    }
                    catch (OutOfMemoryException)
                    {
                        // A second OutOfMemoryException is rethrown and ends in the outer catch,
                        // which records the error in io_resultData.
                        if (isRetryExecuted)
                        {
                            throw;
                        }

                        // Before the single retry, garbage collection runs and Execute is called
                        // for the tree item; the partial lists are then cleared and the limit
                        // recomputed so the retry starts from the same state as the first attempt.
                        CDtLogicViewModelUtility.CollectGarbageCollection();
                        CDtLogicViewModelUtility.Execute(i_logicViewModel, i_navigationTreeItem);

                        isRetryExecuted = true;
                        folderItems.Clear();
                        fileItems.Clear();
                        overLocationLengthItemList.Clear();
                        maxCount = CDtGetItemListCommon.GetMaxCount(i_cabinet.ItemListMaxCount, getItemListMaxCount);
                        hasMoreItems = true;
                    }
                }

                // Items whose location exceeded the allowed length are reported together on
                // io_resultData, along with the browser type.
                if ((overLocationLengthItemList != null) && (overLocationLengthItemList.Count > 0))
                {
                    CDtGetItemListCommon.setExceededLocationLengthItemMessage(browserType,
                                                                                overLocationLengthItemList,
                                                                                io_resultData);
                }

                if (!i_worker.CancellationPending)
                {
                    int fileCount = fileItems.Count;
                    int folderCount = folderItems.Count;
                    // The folder items are written into the tree item's cache; the file count is
                    // used only for the log line below.
                    i_navigationTreeItem.CacheItems.UpdateSubFolderFileInfos(
                        folderItems,
                        null,
                        true,
                        true,
                        io_resultData);

                    CDtDefines.Logger.LogComment(15, "GetSearchItemList:{0} FolderCount={1} FileCount={2} at {3}", i_location, folderCount, fileCount, "CDtSearchGetItemListCommon." + CIwLogger.GetMethodName("GetSearchItemList"));
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from argument validation, is turned into error data
                // for the cabinet instead of propagating.
                CDtGetItemListCommon.setGetItemListErrorData(ex, io_resultData, i_cabinet);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtSearchGetItemListCommon." + CIwLogger.GetMethodName("GetSearchItemList"));
            }
        }
    }
}
