/*
 * Runs a cabinet search for the search browser pane on a background worker and streams the hits
 * into the file list. The constructor settles from the condition data and the search agent whether
 * the index, the database or a direct attribute search is used. Execute starts the worker:
 * ConnectedLibrary expands the address first, then GetItemList fetches pages of hits until the hit
 * limit or the last page and adds them to a shared item list under a lock. After each page a
 * progress report lets ListGetWorkerProgressChangedEventHandler hand the gathered items to the
 * file list. ListGetCompletedEventHandler does a final flush, shows error, overflow or
 * empty-result messages and turns off the searching display mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using Selnevel.elroVo.Browser.Command.Cabinet;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.LibraryManager;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// Execute search command.
    /// </summary>
    public class CDtSearchCommand : CDtListGetCommandBase, IDtSearchActionCommand
    {
        #region Member variables

        /// <summary>
        /// Copied from the condition's EasySearchValid. Together with m_canIndexSearchEasyMode it
        /// decides whether the index flags are computed at all and which empty-result message is
        /// shown.
        /// </summary>
        private bool m_easySearch;
        /// <summary>
        /// Folder the search runs under, built from the search helper's location. It stays null
        /// when there is no search agent or no location, and GetItemList then throws and reports
        /// error code "111".
        /// </summary>
        private CDtFolderItemWrapper m_location;
        private CDtSearchConditionData m_condition;
        /// <summary>
        /// True means the search bypasses the index (IsUnusedIndexSearch). It can only become true
        /// when attribute search is allowed and the search is either not easy or easy-mode index
        /// search is allowed.
        /// </summary>
        private bool m_isDirectly;
        /// <summary>
        /// Set to the inverse of IsUnusedDataBaseSearch, and only when the search view model allows
        /// database search; otherwise it stays false.
        /// </summary>
        private bool m_usedDB;
        /// <summary>
        /// True only when an index search (not direct) was chosen while easy-mode index search is
        /// allowed; it is passed to GetSearchItem.
        /// </summary>
        private bool m_usedIndexToSimple;
        /// <summary>
        /// Also consulted by isProblemLocationSetting and by the empty-result message choice, not
        /// just by the constructor.
        /// </summary>
        private bool m_canIndexSearchEasyMode;

        //----- ST
        private bool m_isSortClear = false;
        //----- ED

        private CDtTreeItemViewModel m_selectedTreeItem;
        /// <summary>
        /// Observable collection built over m_searchResultViewItemInfoList, so refreshing it reads
        /// the same items the worker adds.
        /// </summary>
        private CDtFileListViewObservableCollection m_searchResultList;
        /// <summary>
        /// Capacity is the cabinet's MaxHitCount. The worker thread fills it in
        /// updateSearchResultList, and the UI handlers read its cache collection under
        /// m_addItemsListLockObject.
        /// </summary>
        private CDtViewItemInfoList m_searchResultViewItemInfoList;
        /// <summary>
        /// Set by Cancel and passed by ref into GetSearchItem, so that call may also read or change
        /// it. When true, the progress handler stops adding items and the completed handler may
        /// clear the search place and return early.
        /// </summary>
        private bool m_isSearchCancel;

        #endregion

        #region public function
        /// <summary>
        /// Add Items To SearchResultList List Lock Object
        /// (Because, Since it is acted on by two or more threads, and it does lock.)
        /// </summary>
        private object m_addItemsListLockObject = new object();
        #endregion

        #region プロパティ

        // PRD_0129 add-S

        /// <summary>
        /// リストビュー前検索済みフラグ
        /// </summary>
        public bool RequestClearFileList { get; set; }

        // PRD_0129 add-E
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_logicViewModel">logic view model instance.</param>
        public CDtSearchCommand(CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_selectedTreeItem,
            bool i_canIndexSearchEasyMode,
            CDtSearchConditionData i_searchConditionData)
            : base(i_logicViewModel, i_commandParameter, i_selectedTreeItem)
        {
            // The start and end log entries are paired through finally, so the end entry is
            // written even if an exception leaves the constructor.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // A null condition goes to ValidateArgument, and its return value replaces the
                // argument; all code below dereferences the condition.
                if (null == i_searchConditionData)
                {
                    i_searchConditionData = CDtBrowserUtility.ValidateArgument<CDtSearchConditionData>(
                        i_searchConditionData, "i_searchConditionData");
                }

                // Read before the index flags below, because their block depends on it.
                this.m_easySearch = i_searchConditionData.EasySearchValid;

                this.m_selectedTreeItem = i_selectedTreeItem;
                this.m_condition = i_searchConditionData;

                // Prefer the cabinet object carried by the condition; only when it is missing or
                // not a CDtCabinet is the cabinet resolved from LocationLibrary under RootNode.
                CDtCabinet cabinet = this.m_condition.Cabinet as CDtCabinet;
                if (cabinet == null)
                {
                    cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(this.m_condition.LocationLibrary, RootNode,
                        new CDtBrowserDialogOwnerWindowInfo(this.OwnerWindowInfo.OwnerWindow), this.LogicViewModel, new CDtResultData());
                }
                // CDtMaxSearchCount
                this.m_searchResultViewItemInfoList = new CDtViewItemInfoList(cabinet.SearchCapability.MaxHitCount, this.CommandParameter.BrowserType);
                // The view collection shares the info list just created, so both always hold the
                // same hit limit and browser type.
                this.m_searchResultList = new CDtFileListViewObservableCollection(m_searchResultViewItemInfoList);

                this.m_canIndexSearchEasyMode = i_canIndexSearchEasyMode;

                // Without a search agent none of the flags below are set: m_isDirectly,
                // m_usedIndexToSimple and m_usedDB stay false and m_location stays null.
                CDtUIAgent targetAgent = this.LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                if (null != targetAgent)
                {
                    // SetSearchLocationData
                    String location = targetAgent.SearchHelper.GetSearchLocation();

                    // Example: an easy search with easy-mode index not allowed skips this block,
                    // so m_isDirectly stays false and m_usedIndexToSimple stays false.
                    if (this.m_easySearch == false || m_canIndexSearchEasyMode == true)
                    {
                        if (targetAgent.Browser.Status.SearchViewModel.CanAttributeSearch == true)
                        {
                            this.m_isDirectly = m_condition.IsUnusedIndexSearch;
                            // Example: detail search, index allowed (IsUnusedIndexSearch false),
                            // easy-mode index allowed, so m_isDirectly is false and
                            // m_usedIndexToSimple becomes true.
                            if (this.m_isDirectly == false && m_canIndexSearchEasyMode == true)
                            {
                                m_usedIndexToSimple = true;
                            }
                        }
                    }

                    if (targetAgent.Browser.Status.SearchViewModel.CanDataBaseSearch == true)
                    {
                        // The condition stores the negative ("unused"), so it is inverted into a
                        // "use the database" flag.
                        this.m_usedDB = !m_condition.IsUnusedDataBaseSearch;
                    }

                    // The location string is turned into a folder item and wrapped with this
                    // command's thumbnail request; GetItemList casts the wrapped item back to
                    // CDtItem.
                    if (null != location)
                    {
                        CDtFolderItem item = CDtCommonDataUtility.CreateFolderItem(location);
                        this.m_location = CDtFolderItemWrapper.CreateInstance(item, this.ThumbnailsRequest);
                    }
                }
            }
            finally
            {
                // Written in finally so the log pairs even when argument validation or cabinet
                // lookup throws.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Execute command.
        /// </summary>
        public override void Execute()
        {
            try
            {
                // The performance timer begun here is not ended in this method;
                // ListGetCompletedEventHandler ends it in its finally block once the worker
                // finishes.
                CDtDefines.Logger.LogPerformanceStart("SearchExecuteCommand");
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));

                // Base setup runs before the handlers are attached to Worker and before the run
                // starts.
                base.Execute();

                // Progress reports raised by GetItemList after each page reach the handler below,
                // which moves the gathered items into the file list.
                this.Worker.ProgressChanged += this.ListGetWorkerProgressChangedEventHandler;
                // The base DoWork handler is what calls ConnectedLibrary and GetItemList for this
                // command.
                this.Worker.DoWork += base.DoGetItemListWorkEventHandler;
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
            }
        }

        /// <summary>
        /// Is the object same as the specified recipe to get the list.
        /// </summary>
        /// <param name="i_viewItemInfo">CDtViewItemInfo</param>
        /// <returns>True: Same / False: Not the same</returns>
        public override bool EqualListGetTarget(IDtViewItemInfo i_viewItemInfo)
        {
            // Always true, so every view item counts as matching this command's list target.
            return true;
        }

        /// <summary>
        /// Cancel command.
        /// </summary>
        public override void Cancel()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Cancel"));

                // The base cancel runs first; the flag is then set for the handlers and for
                // GetSearchItem, which reads it through its ref parameter.
                base.Cancel();
                m_isSearchCancel = true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Cancel"));
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Method that is called when a progress event occurs.
        /// </summary>
        /// <param name="sender">Object that induces event.</param>
        /// <param name="e">ProgressChangedEventArgs</param>
        protected override void ListGetWorkerProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // Runs once per Worker.ReportProgress call from GetItemList, after each page of
                // hits has been added.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ListGetWorkerProgressChangedEventHandler"));

                // Stays null when there is no search agent or no filter list, and the null is
                // passed on to the collection update.
                ReadOnlyCollection<string> itFilterExtensions = null;

                CDtUIAgent targetAgent = this.LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                if (targetAgent != null && targetAgent.Browser.FilterList != null)
                {
                    itFilterExtensions = new ReadOnlyCollection<String>(targetAgent.Browser.FilterList);
                }

                // The worker thread writes the same info list in updateSearchResultList under this
                // lock, so reading the cache and refreshing the view are serialized with it.
                lock (m_addItemsListLockObject)
                {
                    if (targetAgent != null)
                    {
                        // The cache collection is taken before the view collection is refreshed
                        // and is handed to the file list unless the search was cancelled.
                        ReadOnlyCollection<IDtViewItemInfo> viewItemInfoList = m_searchResultViewItemInfoList.FileListViewItemInfoListCashe.AddedSubFolderFileInfosCacheReadOnlyCollection;
                        // PRD_0129 add-S
                        this.m_searchResultList.UpdateFileListViewObservableCollection(new CDtViewItemInfoToFileListViewPaneListViewItemConverter(), itFilterExtensions, null);
                        // PRD_0129 add-E
                        // CHK_001 upd-S
                        if (m_isSearchCancel == false) targetAgent.FileListHelper.AddFileListItems(viewItemInfoList);
                        // CHK_001 upd-E

                        //----- ST
                        if (m_isSortClear == false)
                        {
                            // Done on the first report only; m_isSortClear then stays true so
                            // later reports and the completed handler leave the sort as it is.
                            targetAgent.Browser.Status.FileListData.Sort.Clear();
                            targetAgent.Browser.Status.FileListData.Sort.ClearSortedGridViewColumnID();
                            m_isSortClear = true;
                        }
                        //----- ED
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ListGetWorkerProgressChangedEventHandler"));
            }
        }

        // CHK_001 add-S
        /// <summary>
        /// Method that is called when the complete event occured.
        /// </summary>
        /// <param name="sender">Object that triggered the event.</param>
        /// <param name="e">CDtResultData</param>
        protected override void ListGetCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Runs after GetItemList returns or throws; each path that ends the search here
                // turns off the searching display mode.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ListGetCompletedEventHandler"));

                // Result of correction
                CorrectToCancelResult(e);

                // A null event argument goes to ValidateArgument and its return value replaces it
                // before Result is read.
                if (null == e)
                {
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }

                // A worker result that is not CDtResultData is replaced by a generic error with
                // message MG_FLV_0019 and error code "001".
                CDtResultData resultData = e.Result as CDtResultData;
                if (null == resultData)
                {
                    resultData = new CDtResultData(DtResultType.Error);
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                }

                // Information data is shown for every result, before any error message box.
                CDtCabinetActionCommandUtility.ShowMessageInformationData(
                    this.OwnerWindowInfo.OwnerWindow, resultData);

                // On error the message box is shown and the handler returns before the final
                // flush, so items gathered since the last progress report are not added.
                if (DtResultType.Error.Equals(resultData.Result) == true)
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow,
                        resultData.ErrorMessageData);

                    //----- ST 
                    if (CDtLogicViewModel.Listener != null)
                    {
                        CDtLogicViewModel.Listener.SetSearchingDisplayMode(this.LogicViewModel, false, typeof(CDtSearchCommand));
                    }
                    //----- ED
                    return;
                }

                // May be null; later steps check it before use, apart from
                // SetExecutedSearchPlaceTreeItem, which receives it as is.
                CDtUIAgent targetAgent = this.LogicViewModel.GetTargetAgent(DtBrowserType.Search);

                //// If you pressed the Cancel button during a search
                //// When it was confirmed that "File list clear?" in the confirmation screen is pressed "Yes"

                if (m_isSearchCancel == true && this.RequestClearFileList == true)
                {
                    // Cancel plus a clear request: the recorded search place is reset and the
                    // handler returns before the overflow and empty-result messages and the final
                    // flush.
                    CDtSearchManagerCommon.SetExecutedSearchPlaceTreeItem(targetAgent, null);

                    //----- ST 
                    if (CDtLogicViewModel.Listener != null)
                    {
                        CDtLogicViewModel.Listener.SetSearchingDisplayMode(this.LogicViewModel, false, typeof(CDtSearchCommand));
                    }
                    //----- ED
                    return;
                }
                // CHK_001 add-E

                // When you press the cancel button during a search, do not display "search result maximum count exceeded."
                CDtMessageDataCommon.ShowFileListViewOverflowMessage(resultData, this.OwnerWindowInfo, null);

                //----- ST 
                if (CDtLogicViewModel.Listener != null)
                {
                    // Display mode is switched off before the empty-result message box, so it does
                    // not wait for that dialog.
                    CDtLogicViewModel.Listener.SetSearchingDisplayMode(this.LogicViewModel, false, typeof(CDtSearchCommand));
                }
                //----- ED

                // File list displays nothing
                if (m_searchResultList.Count == 0)
                {
                    // A cancelled search with no hits shows no message; any other empty result
                    // shows one of three message ids.
                    if (DtResultType.Cancel.Equals(resultData.Result) == false)
                    {
                        // "MG_SEA_0004"
                        string errorMessageId = "MG_SEA_0004";

                        // Index search
                        if (false == m_isDirectly)
                        {
                            // DetailData is CanAttributeSearchDirectly, set in GetItemList's
                            // finally. Example: index search, DetailData true, detail search,
                            // gives MG_SEA_0021 when an annotation condition is present and
                            // MG_SEA_0003 otherwise; a direct search with no hits keeps
                            // MG_SEA_0004.
                            if (true.Equals(resultData.DetailData))
                            {
                                // easy search && no indexing && anootation search.
                                if (false == m_easySearch || m_canIndexSearchEasyMode)
                                {
                                    if (isProblemLocationSetting() == true)
                                    {
                                        // "MG_SEA_0021"
                                        errorMessageId = "MG_SEA_0021";
                                    }
                                    else
                                    {
                                        // "MG_SEA_0003"
                                        errorMessageId = "MG_SEA_0003";
                                    }
                                }
                            }
                        }

                        // The chosen id is turned into browser message data and shown modally over
                        // the owner window.
                        CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, errorMessageId);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, messageData);
                    }
                }
                // CHK_001 add-S
                // File list displays at least one

                ReadOnlyCollection<String> itFilterExtensions = null;

                // Same filter setup as the progress handler, needed again for the final flush
                // below.
                if (targetAgent != null && targetAgent.Browser.FilterList != null)
                {
                    itFilterExtensions = new ReadOnlyCollection<String>(targetAgent.Browser.FilterList);
                }

                // Final flush under the same lock: hits added after the last progress report still
                // reach the view collection.
                lock (m_addItemsListLockObject)
                {
                    ReadOnlyCollection<IDtViewItemInfo> viewItemInfoList = m_searchResultViewItemInfoList.FileListViewItemInfoListCashe.AddedSubFolderFileInfosCacheReadOnlyCollection;
                    // PRD_0129 add-S
                    this.m_searchResultList.UpdateFileListViewObservableCollection(new CDtViewItemInfoToFileListViewPaneListViewItemConverter(), itFilterExtensions, null);
                    // PRD_0129 add-E

                    // CHK_001 upd-S
                    if (targetAgent != null && CDtLogicViewModel.Listener.IsPushSearchCommand == false)
                    {
                        // Items are added only when the cache is not empty and the listener does
                        // not report IsPushSearchCommand.
                        if (viewItemInfoList.Count > 0)
                        {
                            targetAgent.FileListHelper.AddFileListItems(viewItemInfoList);
                        }
                    }
                    // CHK_001 upd-E
                }

                //----- ST
                if (m_isSortClear == false)
                {
                    // Reached only when no progress report cleared the sort, for example when the
                    // first page came back empty; here only the sort is cleared, not the sorted
                    // column id.
                    if (targetAgent != null)
                    {
                        targetAgent.Browser.Status.FileListData.Sort.Clear();
                    }
                    m_isSortClear = true;
                }
                //----- ED
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ListGetCompletedEventHandler"));
                // Closes the performance timer started in Execute, whatever path the handler took.
                CDtDefines.Logger.LogPerformanceEnd("SearchExecuteCommand");
            }
        }
        // CHK_001 add-E

        /// <summary>
        /// Clear Queue except for the latest items
        /// <para>Dummy method</para>
        /// </summary>
        protected override void ClearQueue()
        {

        }

        /// <summary>
        /// Connect to lirary 
        /// </summary>
        protected override CDtResultData ConnectedLibrary()
        {
            // CHK_002 move-S
            this.addressExpand();
            // CHK_002 move-E

            CDtResultData resultData = new CDtResultData();

            // Suspend jobs in the library
            if (this.Worker.CancellationPending == true)
            {
                //It was compared, the result data is assigned
                CDtCabinetUtility.SetCommandCanceledResultData(resultData);
            }
            else
            {
                // The recording and contracting of expanded folders

                if (m_condition == null) return resultData;

                // By this point addressExpand has already run synchronously, even when
                // cancellation was pending; the agent may be null and is passed on as is.
                CDtUIAgent targetAgent = this.LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                // CHK_002 move-S
                CDtCabinetCommandUtility.SetContextMenuCollapseList(m_condition.Cabinet as CDtCabinet, targetAgent);
                // CHK_002 move-E

            }
            // The result stays as freshly created unless cancellation was pending, in which case
            // it carries the canceled state.
            return resultData;
        }

        /// <summary>
        /// Obtain a list of progress
        /// </summary>
        /// <returns>Result of acquisition of information to be displayed</returns>
        protected override CDtResultData GetItemList()
        {
            // Created before the try so every catch and the finally can fill it.
            CDtResultData resultData = new CDtResultData();
            {
                // Prefer the cabinet carried by the condition; m_condition is dereferenced here
                // before its null check below.
                this.Cabinet = m_condition.Cabinet as CDtCabinet;
            }

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetItemList"));

                // Fallback identical to the constructor's: resolve the cabinet from
                // LocationLibrary under RootNode.
                if (this.Cabinet == null)
                {
                    this.Cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(m_condition.LocationLibrary, RootNode,
                        new CDtBrowserDialogOwnerWindowInfo(this.OwnerWindowInfo.OwnerWindow), this.LogicViewModel, new CDtResultData());
                }

                // These ArgumentExceptions are caught below and become error results with code
                // "111", not thrown to the caller.
                if (null == m_condition) throw new ArgumentException("ArgumentException : m_condition");
                if (null == m_location) throw new ArgumentException("ArgumentException : m_location ");

                // Page size is the smaller of the cabinet's per-fetch limit and its hit limit.
                // Example: ItemListMaxCount 500, MaxHitCount 200, so 200 per page.
                int retrieveForOnceMaxCount = this.Cabinet.ItemListMaxCount;

                int maxCount = Cabinet.SearchCapability.MaxHitCount;
                if (maxCount < retrieveForOnceMaxCount)
                {
                    retrieveForOnceMaxCount = maxCount;
                }

                // The condition creation of the search.
                // The category acquisition
                IDtSearchCondition condition = CDtSearchConditionFactory.CreateSearchCondition(
                    this.Cabinet
                    , m_condition.Id
                    , m_condition.SearchConditionName
                    , m_condition.Location
                    , m_condition.AddressBar
                    , m_condition.EasySearchValid
                    , m_condition.EasySearchWordList
                    , m_condition.DetailSearchValid
                    , m_condition.DetailSearchAndOperator
                    , m_condition.SearchItemProperty
                    , m_condition.SearchOperator
                    , m_condition.SearchValue
                    , m_condition.SearchItemType
                    , m_condition.UpdateTime
                    , m_condition.IsCategoryContentsSearch
                    , m_condition.IsCategoryIndexSearch
                    , m_condition.IsCategorySynonymDictionarySearch
                    ,
                    maxCount
                    );

                // An empty page key asks for the first page; later loops pass the key returned by
                // the previous page.
                String pgKey = "";

                // All thumbnail sizes are switched off for the whole search, so the wrappers
                // created in updateSearchResultList request none.
                this.ThumbnailsRequest.Thumbnails_L = false;
                this.ThumbnailsRequest.Thumbnails_M = false;
                this.ThumbnailsRequest.Thumbnails_S = false;
                while (true)
                {
                    // The page size shrinks to what is still allowed. Example: maxCount 1000, page
                    // 300, 900 already added, so the next page asks for 100.
                    int remainCount = maxCount - m_searchResultViewItemInfoList.SubFolderFileInfosCount;

                    if ((remainCount) < retrieveForOnceMaxCount)
                    {
                        // I do not performed the search number batch acquisition ahead 
                        retrieveForOnceMaxCount = remainCount;
                    }

                    //// Let the search execution
                    CDtSearchResultItem searchResultList = CDtSearchGetItemListCommon.GetSearchItem(
                        this.Worker, pgKey, this.Cabinet, condition,
                        (CDtItem)m_location.FolderItem, m_isDirectly, retrieveForOnceMaxCount, true,
                        m_usedDB, m_usedIndexToSimple, resultData, ref m_isSearchCancel);

                    // A missing result returns the current resultData, which GetSearchItem
                    // received and may have filled.
                    if (null == searchResultList || null == searchResultList.SearchResult)
                    {
                        return resultData;
                    }

                    //// Add the search results
                    resultData = this.updateSearchResultList(searchResultList);
                    // One progress report per page, so the progress handler moves this page's
                    // items to the file list.
                    Worker.ReportProgress(0);

                    // Cancel and any other non-success result both stop the loop and return that
                    // result unchanged.
                    if (DtResultType.Cancel.Equals(resultData.Result))
                    {
                        return resultData;
                    }
                    if (DtResultType.Success.Equals(resultData.Result) == false)
                    {
                        return resultData;
                    }

                    // An empty or null page key from the service marks the last page.
                    bool searchCompleted = String.IsNullOrEmpty(searchResultList.PgKey);

                    //// Because exceeded the search number limit, to repeat retrieving than
                    if ((searchCompleted == true && maxCount < m_searchResultViewItemInfoList.SubFolderFileInfosCount) ||
                        (searchCompleted == false && maxCount <= m_searchResultViewItemInfoList.SubFolderFileInfosCount))
                    {
                        // Overflow rule: on the last page only a count above maxCount counts, on a
                        // non-last page reaching maxCount does. Example with maxCount 1000: 1000
                        // items and a page key left is overflow; 1000 items with no key is not.
                        DtBrowserType browserType = DtBrowserType.None;
                        if (m_searchResultViewItemInfoList != null)
                        {
                            browserType = m_searchResultViewItemInfoList.BrowserType;
                        }

                        // Records the overflow in resultData so the completed handler's
                        // ShowFileListViewOverflowMessage can report it.
                        CDtBrowserUtility.SetFileListViewOverflowMessage(browserType, true,
                            this.Cabinet.IsThereforeLibrary, maxCount , resultData);
                        break;
                    }

                    if (searchCompleted)
                    {
                        break;
                    }
                    else
                    {
                        // Not finished and under the limit: the next loop fetches the page this
                        // key points to.
                        pgKey = searchResultList.PgKey;
                    }
                }

                // The condition dump is logged only when the loop ends by break, not on early
                // returns or exceptions.
                CDtDefines.Logger.LogComment(15u,
                    "Search:" + Environment.NewLine + "{0} at {1}",
                    condition.ToDumpString(), this.GetType().Name + "." + CIwLogger.GetMethodName("GetItemList"));
            }
            catch (System.IO.IOException ex)
            {
                // Each catch below logs the exception and turns it into an error result with its
                // own message id and error code; IO errors use code "121".
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("121"));
            }
            catch( ArgumentException ex)
            {
                // Also catches the argument checks on m_condition and m_location at the top of the
                // try.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("111"));
            }
            catch (CDtUnauthorizedAccessException ex)
            {
                // Access errors are shown as warnings; the message id depends on the cabinet.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Warning;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(this.Cabinet),
                    CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch(CDtPathTooLongException ex)
            {
                // Over-long paths map to MG_SEA_0024 with code "131", as a warning.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Warning;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_SEA_0024",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("131"));
            }
            catch (CDtItemNotFoundException ex)
            {
                // A missing item is a hard error with MG_OTB_0094 and code "101".
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_OTB_0094",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
            }
            catch (CDtMonitorXmlLoadException ex)
            {
                // Monitor XML load failures use MG_NTF_0010.
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;

                // ErrorCode Convert
                string errorCode = string.Format(CultureInfo.CurrentCulture, "{0:D3}", ex._ReturnCode);
                // The numeric return code is zero-padded to three digits before the lookup; for
                // example 7 becomes "007".
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex, "MG_NTF_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(errorCode));
            }
            catch (CDtMonitorTargetSettingException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Error;

                // ErrorCode Convert
                string errorCode = string.Format(CultureInfo.CurrentCulture, "{0:D3}", ex._ReturnCode);
                // Same three-digit conversion as above, but shown with MG_FLV_0019 and without
                // setting ErrorType.
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(errorCode));
            }
            catch (CDtInvalidKeywordException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;

                // The library kind chosen by RootNode decides the message: MG_SEA_0023, or
                // MG_SEA_0013 filled with the keyword count and length limits from the exception.
                if (this.RootNode.IsThereforeLibrary == true)
                {
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_SEA_0023",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                else
                {
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_SEA_0013",
                        ex.MaxKeywordCount,
                        ex.MaxKeywordLength,
                        CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
            }
            catch (CDtItemMaxCountOverException ex)
            {
                // The message quotes the cabinet's MaxHitCount.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Warning;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_SEA_0014",
                    this.Cabinet.SearchCapability.MaxHitCount,
                    CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch(CDtOperationTimeoutException ex)
            {
                // Timeouts are shown as warnings with MG_THR_0006.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Warning;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_THR_0006",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            finally
            {
                // Export whether the search button is valid to hold.
                // It holds the category reacquisition.
                resultData.DetailData = this.Cabinet.SearchCapability.CanAttributeSearchDirectly;

                // DetailData was set just above inside finally, so every outcome, early returns
                // and caught errors included, carries it to ListGetCompletedEventHandler.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetItemList"),
                    "Result = {0}", resultData.Result);
            }

            // Reached after the loop breaks or after a caught exception; early returns inside the
            // loop leave before this.
            return resultData;
        }

        /// <summary>
        /// expand folder
        /// </summary>
        private void addressExpand()
        {
            // The expand worker is disposed when the block ends and is run synchronously on the
            // calling thread.
            using (CDtAddressExpandBusinessWorker worker = new CDtAddressExpandBusinessWorker())
            {

                // Common parameters
                worker.LogicViewModel = this.LogicViewModel;
                // The expand gets its own command parameter with DtCommandId.RefreshPage, derived
                // from this command's parameter.
                worker.CommandParameter = CDtLogicViewModelUtility.CreateCommandParameter(
                    this.CommandParameter, DtCommandId.RefreshPage, false);
                worker.Cabinet = this.Cabinet;
                worker.OwnerWindowInfo = this.OwnerWindowInfo;
                worker.ViewItemInfo = null;

                // unique parameters
                worker.AddressPath = m_condition.Location;
                // Expands to the condition's Location, starting from the tree item selected when
                // the command was built.
                worker.NavigationTreeItem = m_selectedTreeItem;
                // The worker calls the base navigation update through this delegate.
                worker.UpdateNavigation = base.UpdateNaviObservableCollection;

                // PRD_0129 mod-S
                if (this.LogicViewModel.Agent != null)
                {
                    // With a logic view model agent the thumbnail request comes from it; otherwise
                    // this command's own request is shared.
                    worker.ThumbnailsRequest = CDtCabinetActionCommandUtility.SetThumbnailRequestValue(this.LogicViewModel.Agent);
                }
                else
                {
                    worker.ThumbnailsRequest = this.ThumbnailsRequest;
                }
                // PRD_0129 mod-E
                worker.IsCommonDialogInitialAddressExpand = false;

                // CHK_002 add-S 
                // Suppress acquisition of additional character string.
                worker.IsBeforeSearchExecuting = true;

                // Standard body item only acquisition
                worker.IsDirectoryItemGetOnly = true;
                // CHK_002 add-E

                object[] result = worker.RunWorkerSync(this.LogicViewModel.CabinetPlugInDataManager) as object[];

                // Acquisition processing result
                CDtResultData resultData = result[0] as CDtResultData;

                // result[0] holds the result data and result[2] the tree item reached by the
                // expand; nothing is updated unless the expand succeeded.
                if (DtResultType.Success.Equals(resultData.Result))
                {
                    // Replaces the selected tree item with the expanded one, which may be null.
                    m_selectedTreeItem = result[2] as CDtTreeItemViewModel;

                    //// Record the search code
                    if (null != m_selectedTreeItem)
                    {
                        // Records the expanded tree item as the executed search place on the
                        // search agent.
                        CDtSearchManagerCommon.SetExecutedSearchPlaceTreeItem(this.LogicViewModel.GetTargetAgent(DtBrowserType.Search), m_selectedTreeItem);
                    }
                }
            }
        }

        /// <summary>
        /// update SearchResult List
        /// </summary>
        /// <param name="i_resultList"></param>
        /// <returns></returns>
        private CDtResultData updateSearchResultList(CDtSearchResultItem i_resultList)
        {
            // Fresh result per page; GetItemList replaces its own result with this one.
            CDtResultData resultData = new CDtResultData();
            // Without a search agent nothing from this page is added.
            if (this.LogicViewModel.GetTargetAgent(DtBrowserType.Search) == null)
            {
                return resultData;
            }

            // Held for the whole page, so UI handlers never see a half-added page.
            lock (m_addItemsListLockObject)
            {
                foreach (CDtItem item in i_resultList.SearchResult)
                {
                    // Cancellation is checked before each item; items already added stay in the
                    // list.
                    if (this.Worker.CancellationPending == true)
                    {
                        //It was compared, the result data is assigned
                        CDtCabinetUtility.SetCommandCanceledResultData(resultData);
                        return resultData;
                    }

                    // When it is found,
                    CDtFileItem fileItem = item as CDtFileItem;
                    // Files are skipped when they sit inside or are named like the trash folder or
                    // end with the fax configuration file name. Example with trash name "Name":
                    // "/a/Name/b.doc" and "/a/Name" are skipped, "/a/Named" is not.
                    if (fileItem != null)
                    {
                        // I do not display a trash, fax configuration file
                        if (fileItem.Location.Contains(TRUSH + "/") ||
                            fileItem.Location.EndsWith(TRUSH, StringComparison.OrdinalIgnoreCase) ||
                            fileItem.Location.EndsWith(SEITON_FAX_CONFIG_FILE_NAME, StringComparison.OrdinalIgnoreCase)
                            )
                        {
                            continue;
                        }

                        CDtFileItemWrapper fileItemWrapper = null;

                        // The wrapper uses the thumbnail request switched off in GetItemList.
                        fileItemWrapper = CDtFileItemWrapper.CreateInstance(fileItem, ThumbnailsRequest, Cabinet, false);

                        // Existence of search results
                        ((CDtAbstractViewItemInfo)fileItemWrapper).IsSearchResult = true;

                        // Each hit is flagged as a search result and passed to UpdateFileInfo on
                        // the shared list.
                        m_searchResultViewItemInfoList.UpdateFileInfo(fileItemWrapper, null);
                    }

                    // Stop the monitoring destination folder is acquired
                    CDtFolderItem folderItem = item as CDtFolderItem;
                    // Folders use the same trash test as files, but the fax configuration name is
                    // not checked for them.
                    if (folderItem != null && // I do not display a trash
                        !folderItem.Location.Contains(TRUSH + "/") && !folderItem.Location.EndsWith(TRUSH, StringComparison.OrdinalIgnoreCase))
                    {
                        CDtFolderItemWrapper folderItemWrapper = null;
                        folderItemWrapper = CDtFolderItemWrapper.CreateInstance(folderItem, this.ThumbnailsRequest, Cabinet);

                        CDtDefines.Logger.LogComment(15u,
                            "CDtMonitorTargetHandler:GetMonitorTargetType {0} at {1}", folderItemWrapper.Address,
                            this.GetType().Name + "." + CIwLogger.GetMethodName("updateSearchResultList"));

                        // Monitor and auto-execution types are looked up from the root node's
                        // address and the folder's own address.
                        folderItemWrapper.MonitorTargetType =
                            CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(this.RootNode.Address,
                                folderItemWrapper.Address);

                        folderItemWrapper.AutoExecutionType =
                        CDtAutoExecutionFolderManager.Instance.GetAutoExecutionType
                            (this.RootNode.Address, folderItemWrapper.Address);

                        // Existence of search results
                        ((CDtAbstractViewItemInfo)folderItemWrapper).IsSearchResult = true;

                        // Folder hits join the same shared list as file hits.
                        m_searchResultViewItemInfoList.UpdateFileInfo(folderItemWrapper, null);
                    }
                }//for
            }
            return resultData;
        }

        /// <summary>
        /// The trash path fragment is "/" plus a localized folder name, read once when the class is
        /// first used.
        /// </summary>
        private static String TRUSH = "/" + CDtBrowserLocalizeData.Instance.GetProperty(
            "GL_NAV_0002_0006");
        /// <summary>
        /// Compared case-insensitively against the end of each file location.
        /// </summary>
        private static String SEITON_FAX_CONFIG_FILE_NAME = "/SeitonFAX.iwsf";

        /// <summary>
        /// Whether There is attribute can indexing search search condition.
        /// </summary>
        /// <returns></returns>
        private bool isProblemLocationSetting()
        {
            // True only for a detail search with easy-mode index allowed and an annotation
            // condition that has a non-empty value.
            bool isFlgOn = false;

            // When it is an extended search
            if (!m_easySearch && m_canIndexSearchEasyMode && null != m_condition)
            {
                if (null != m_condition.SearchItemName && null != m_condition.SearchValue )
                {
                    // Names and values are matched by position; lists of different lengths give
                    // false without any check.
                    if (m_condition.SearchItemName.Count == m_condition.SearchValue.Count)
                    {
                        // Witha pair, check the presence of the target search condition.
                        for (int i = 0; i < m_condition.SearchItemName.Count; i++)
                        {
                            // Look annotation space charaters.
                            if ("Selnevel.elroVo.Annotation".Equals(m_condition.SearchItemName[i], StringComparison.OrdinalIgnoreCase)
                                && !String.IsNullOrEmpty(m_condition.SearchValue[i]))
                            {
                                // The first matching annotation pair is enough; the rest are not
                                // checked.
                                isFlgOn = true;

                                break;
                            }
                        }
                    }
                }
            }

            return isFlgOn;
        }
        #endregion
    }
}
