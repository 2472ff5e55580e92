/*
 * Runs attribute and full-text searches for one cabinet through a web service, and returns the
 * hits as CDtItem lists with a string paging key. Full-text search builds a SearchQuery from a
 * site: scope, IsDocument:1 and the condition's words. It asks for one row more than requested so
 * it can tell whether another page exists. Collapsed duplicate hits are stored in the paging key
 * and queried in later calls. Hit paths become file references, which are fed back in batches of
 * up to 100 as OR-joined FileRef conditions through AttributeSearch to load item metadata. The
 * overrides at the end supply the Where clause with date conversion and file-only filtering, the
 * recursive view options, and the lists call to the web service.
 */
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.NewDM.WebDocumentService;
using SelnevelIWDTDMSException = Selnevel.elroVo.DMS.Exception.CDtDMSException;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Services.Protocols;
using System.Xml;

namespace Selnevel.elroVo.DMS.NewDM
{
    #region class definition for search client
    /// <summary>
    /// search client.
    /// </summary>
    internal class CDtSearchClient : CDtItemListClient
    {
        #region Member variables
        // Create the max number of retrievable lists every time.
        private const int GETLIST_MAX_NUM = 100;
        /// <summary>
        /// Cache for the capability dictionary, null until the s_capability getter first builds it.
        /// Because it is static, every client instance gets back the same dictionary object.
        /// </summary>
        private static CDtXmlSerializableDictionary s_searchCapability = null;
        /// <summary>
        /// Property names that make a condition file-only. When any of them appears in a condition,
        /// or a property's Owner is FILE, getVerifiedCondition adds a FileType = FILE filter, so
        /// folders cannot match.
        /// </summary>
        private static List<string> s_hasFileOnlyConditionDefine = new List<string>(
                                                    new string[] {
                                                "Selnevel.elroVo.FileExtension",
                                                "Selnevel.elroVo.FileSize",
                                                "Selnevel.elroVo.Title",
                                                "Selnevel.elroVo.CurrentVersion",
                                                "Selnevel.elroVo.CheckoutUser" });
        #endregion
        #region Constructor
        /// <summary>
        /// CDtSimpleSearchClient
        /// </summary>
        /// <param name="i_environment">client environment</param>
        public CDtSearchClient(CDtClientEnvironment i_environment)
            : base(i_environment)
        {
        }
        #endregion

        #region Capability

        /// <summary>
        /// The function name of "Capability"
        /// </summary>

        private static CDtXmlSerializableDictionary s_capability
        {
            // Lazy getter: it builds the dictionary on first use and returns the cached instance
            // afterwards.
            get
            {
                if (s_searchCapability == null)
                {
                    // Built in a local and published only after every key is set. The values mix
                    // booleans and integers, so callers must read each key with its matching type.
                    CDtXmlSerializableDictionary capability = new CDtXmlSerializableDictionary();
                    capability["CanAttributeSearch"] = true;
                    capability["CanAttributeSearchDirectly"] = false;
                    capability["CanFullTextSearch"] = true;
                    capability["CanSimpleSearch"] = true;
                    capability["PropdescInstalled"] = true;
                     // ATTENTION! MaxHitCount is depended on the count of FullTextSearchQuery object.
                    capability["MaxHitCount"] = 2000;
                    capability["CanFileAndFolderDivided"] = true;
                    capability["HasMemoSearchCapability"] = 2;
                    // From this point the null check fails, and later reads skip the build
                    // entirely.
                    s_searchCapability = capability;
                }
                return s_searchCapability;
            }
        }

        #region Method to Get Capability

        /// <summary>
        /// Get Capability of search client
        /// </summary>
        public CDtXmlSerializableDictionary GetSearchCapability()
        {
            // Start and end are logged under the runtime type name joined to the method name. The
            // finally block makes the end entry appear even if the return path throws.
            s_log.LogFunctionStart(this.GetType().Name +
                System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);
            try
            {
                return s_capability;
            }
            finally
            {
                s_log.LogFunctionEnd(this.GetType().Name +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #endregion

        #endregion

        #region Attribute Search

        /// <summary>
        /// Attributes search
        /// </summary>
        /// <param name="i_searchCondition">search condition.</param>
        /// <param name="i_folder">target folder.</param>
        /// <param name="i_requestingProperties">list of item property that acquire.</param>
        /// <param name="i_thumbnailsRequest">request to thumbnail.</param>
        /// <param name="i_maxCount">search max count.</param>
        /// <param name="io_pagingKey">paging key.</param>
        /// <param name="io_cancel">cancel.</param>
        public IList<CDtItem> AttributeSearch(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey,
            ref bool io_cancel)
        {
            // A null folder means the cabinet root. The default is applied before validation, so
            // validation always receives a real folder.
            if (i_folder == null)
            {
                // It generates CDtItem which is root.
                i_folder = new CDtFolderItemNewDM(ClientEnvironment.CabinetPath);
            }
            // Validation runs after the root default, so a null argument is checked as the root
            // folder, not rejected.
            CDtArgumentValidator.ValidateArgument(ClientEnvironment.CabinetPath, i_folder);
            #region Precondition check

            // Called with the flag pair (false, true), while FullTextSearch passes (true, false),
            // so the same validator serves both search kinds.
            CDtDMSCommonMethod.ValidateSearchApiArguments(
                i_searchCondition,
                i_folder,
                i_maxCount,
                false,
                true);
            #endregion
            // Starts as an empty list, so a cancelled search returns an empty list rather than
            // null.
            IList<CDtItem> retList = new List<CDtItem>();
            try
            {
                // The actual listing is left to the inherited GetItemListEngine. The paging key
                // and cancel flag are passed by ref, so the caller sees any updates to them.
                retList = this.GetItemListEngine(
                    i_searchCondition,
                    i_folder,
                    i_requestingProperties,
                    i_thumbnailsRequest,
                    i_maxCount,
                    ref io_pagingKey,
                    ref io_cancel);

            }
            catch (OperationCanceledException ex)
            {
                // Only cancellation is caught. It is logged at level 2 and turned into the empty
                // result, while every other exception reaches the caller.
                s_log.LogComment(2, "AttributeSearch was canceled : io_cancel={0} : message={1}", io_cancel, ex.Message);
            }

            return retList;
        }

        #endregion

        #region Full Text Search / Simple Search
        #region Full Text Search

        /// <summary>
        /// Full text search
        /// </summary>
        /// <param name="i_searchCondition">search condition.</param>
        /// <param name="i_folder">target folder.</param>
        /// <param name="i_requestingProperties">list of item property that acquire.</param>
        /// <param name="i_thumbnailsRequest">request to thumbnail.</param>
        /// <param name="i_maxCount">search max count.</param>
        /// <param name="io_pagingKey">paging key.</param>
        /// <param name="io_cancel">cancel.</param>
        public IList<CDtItem> FullTextSearch(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey,
            ref bool io_cancel)
        {
            // Same root default as AttributeSearch: a null folder becomes the cabinet root before
            // any check.
            if (i_folder == null)
            {
                // It generates CDtItem which is root.
                i_folder = new CDtFolderItemNewDM(ClientEnvironment.CabinetPath);
            }
            CDtArgumentValidator.ValidateArgument(ClientEnvironment.CabinetPath, i_folder);
            #region Precondition check

            // Unlike AttributeSearch, this path checks that the cabinet exists and calls the
            // inherited ValidateListsSearch before the shared argument validator.
            ClientEnvironment.CheckCabinetExists();

            ValidateListsSearch(i_folder, i_maxCount);

            CDtDMSCommonMethod.ValidateSearchApiArguments(
                i_searchCondition,
                i_folder,
                i_maxCount,
                true,
                false);
            #endregion
            IList<CDtItem> retList = new List<CDtItem>();

            // A null or empty condition, or a maxCount of zero or less, skips the web service. The
            // result is an empty list, and io_pagingKey is returned unchanged.
            if (((i_searchCondition != null) && i_searchCondition.SearchValueList.Count != 0) && (i_maxCount > 0))
            {
                try
                {
                    // The paging key string is parsed into two parts: PagingKey, the next start
                    // row of the main search, and DuplicatePathList, which maps each collapsed
                    // duplicate path to its next start row.
                    CDtPagingKeyNewDM pagingKey = new CDtPagingKeyNewDM(io_pagingKey);
                    // With no main-search index left, pending duplicate groups are served first.
                    // Otherwise the search restarts at row 0, which is the case on a first call
                    // with a null key. While the main search still has pages, duplicate groups
                    // wait.
                    if (string.IsNullOrEmpty(pagingKey.PagingKey))
                    {
                        // starting search it must search duplicate object firstly
                        if (pagingKey.ExistDuplicatePath)
                        {
                            retList = this.executeSearchDuplicateQuery(
                                    i_searchCondition,
                                    i_folder,
                                    i_requestingProperties,
                                    i_thumbnailsRequest,
                                    i_maxCount,
                                    pagingKey,
                                    ref io_cancel);
                        }
                        else
                        {
                            retList = executeSearchQuery(
                                    i_searchCondition,
                                    i_folder,
                                    i_requestingProperties,
                                    i_thumbnailsRequest,
                                    0,
                                    i_maxCount,
                                    pagingKey,
                                    ref io_cancel);
                        }
                    }
                    else
                    {
                        // For example, a paging key of "100" resumes the main search at row 100.
                        int startIndex = getStartIndex(pagingKey.PagingKey);
                        retList = executeSearchQuery(
                            i_searchCondition,
                            i_folder,
                            i_requestingProperties,
                            i_thumbnailsRequest,
                            startIndex,
                            i_maxCount,
                            pagingKey,
                            ref io_cancel);
                    }

                    // The updated key is serialized back, including any duplicate paths toItemList
                    // just recorded. On cancellation this line is skipped, so the caller keeps the
                    // previous key.
                    io_pagingKey = pagingKey.GetPagingKeyString();
                }
                catch (OperationCanceledException ex)
                {
                    s_log.LogComment(2, "FullTextSearch was canceled : io_cancel={0} : message={1}", io_cancel, ex.Message);
                }
            }

            return retList;
        }

        /// <summary>
        /// Runs one page of the main full-text search, sets the next start row in pagingKey, and
        /// converts the hits to items.
        /// </summary>
        private IList<CDtItem> executeSearchQuery(
            CDtSearchCondition searchCondition,
            CDtItem folder,
            IList<CDtItemProperty> reqProp,
            CDtThumbnailsRequest reqthumbnail,
            int startIdx,
            int maxCount,
            CDtPagingKeyNewDM pagingKey,
            ref bool io_cancel)
        {
            // Error code that, when the web service returns it inside a SOAP fault, the catch
            // below logs as an all-noise-word query and turns into an empty result.
            const string MAX_SEARCH_NOISE_WORD_EXCEPTION = "0x77700009";
            // For example, maxCount 50 requests 51 rows. A 51st row proves that a further page
            // exists.
            int searchMax = maxCount + 1;   // Add one line to check whether the page is final.
            SearchQuery query = createFullTextSearchQuery(
                searchCondition,
                folder,
                startIdx,
                searchMax);

            SearchItemList webServiceResult = null;
            try
            {
                // The call can observe the cancel flag, which is passed by ref.
                webServiceResult = ClientEnvironment.WebServiceCommunicator.ExecuteSearchQuery(ClientEnvironment.SitePath, query, ref io_cancel);
            }
            catch (SelnevelIWDTDMSException ex)
            {
                // Only a SOAP fault wrapped as the inner exception is inspected. Any other inner
                // exception falls through to the rethrow.
                SoapException soapException = ex.InnerException as SoapException;

                // When the error code matches, the method returns an empty list without touching
                // pagingKey, so paging state stays as it was.
                if (soapException != null && CDtXmlParser.ParseErrorCodeFromSoapException(soapException) == MAX_SEARCH_NOISE_WORD_EXCEPTION)
                {
                    s_log.LogComment(2, "Ignore Exception - All noise word : method={0} : ex={1} : message={2}", System.Reflection.MethodBase.GetCurrentMethod().Name, soapException.GetType().Name, soapException.Message);
                    return new List<CDtItem>();
                }

                // Bare throw rethrows the original exception with its stack trace intact.
                throw;
            }

            /* if hitcount = 0, validate existing target folder */
            if (webServiceResult.Count == 0)
            {
                // With zero hits, the target folder is passed to ValidateExistingTargetFolder
                // before the page is reported as empty.
                ValidateExistingTargetFolder(folder);
            }

            // Trace: startIdx 0, maxCount 50, searchMax 51. If 51 rows come back, PagingKey
            // becomes "50". If 30 rows come back, it becomes null, marking the last page. The
            // count includes collapsed rows.
            int nextIndex = startIdx + maxCount;
            pagingKey.PagingKey = webServiceResult.Count < searchMax ? null : nextIndex.ToString(CultureInfo.InvariantCulture);
            s_log.LogComment(2, "Updated SimpleSearch PagingKey:path='{0}', maxCount =' {1} ', SearchCount=' {2} ', NextIndex=' {3} '", folder.Location, maxCount, webServiceResult.Count, pagingKey.PagingKey);

            // maxCount, not searchMax, is passed, so the extra probe row is never turned into an
            // item.
            return toItemList(folder, webServiceResult, reqProp, reqthumbnail, pagingKey, maxCount, ref io_cancel);
        }

        /// <summary>
        /// Splits one page of hits into collapsed rows, which are stored for later duplicate
        /// queries, and ordinary rows, which become file references for metadata lookup.
        /// </summary>
        private IList<CDtItem> toItemList(
            CDtItem folder,
            SearchItemList list,
            IList<CDtItemProperty> reqProp,
            CDtThumbnailsRequest reqthumbnail,
            CDtPagingKeyNewDM pagingKey,
            int maxCount,
            ref bool io_cancel)
        {
            // File references collect here in hit order, and setItemList later loads them in
            // batches.
            List<string> itemFileRefs = new List<string>();
            // The idx < maxCount bound drops the probe row that was requested only to detect a
            // further page.
            for (int idx = 0; (idx < list.Count) && (idx < maxCount); idx++)
            {
                // A CollapsingStatus of 1 marks a row that stands for a duplicate group. Its path
                // is recorded with start row 0 and left out of this page. A later call with an
                // empty PagingKey queries it through executeSearchDuplicateQuery.
                if (list.SearchItemArray[idx].CollapsingStatus == 1L)
                {
                    pagingKey.DuplicatePathList.Add(list.SearchItemArray[idx].Path, 0);
                    continue;
                }

                // The hit path is reduced to a file reference that setItemList can match with a
                // FileRef condition.
                itemFileRefs.Add(CDtItemParser.GetFileRef(list.SearchItemArray[idx].Path));
            }

            // The result can hold fewer items than rows read, because collapsed rows and non-file
            // items are removed.
            return this.setItemList(folder, itemFileRefs, reqProp, reqthumbnail, ref io_cancel);
        }

        /// <summary>
        /// Loads full item data for a list of file references by running attribute searches on the
        /// FileRef property, up to GETLIST_MAX_NUM references per call.
        /// </summary>
        private IList<CDtItem> setItemList(
            CDtItem folder,
            List<string> items,
            IList<CDtItemProperty> reqProp,
            CDtThumbnailsRequest reqthumbnail,
            ref bool io_cancel)
        {
            // Single requires exactly one FileRef entry among the basic properties and throws
            // otherwise. The clone keeps the IsSearchable change below off the shared basic
            // property.
            CDtItemProperty searchItemProperty = CloneItemProperty(ClientEnvironment.BasicItemProperties.Single(x => x.Item == "Selnevel.elroVo.FileRef"));

            searchItemProperty.IsSearchable = true;
            List<CDtItem> searchedItemList = new List<CDtItem>();
            // idx advances only inside the inner loop. An empty list runs no search and returns an
            // empty list.
            for (int idx = 0; idx < items.Count; )
            {
                // create condition for attribute search
                CDtSearchCondition searchCondtion = new CDtSearchCondition();
                // Trace: 250 references give batches of 100, 100 and 50, that is, three
                // AttributeSearch calls.
                for (int condIdx = 0; condIdx < GETLIST_MAX_NUM; condIdx++)
                {
                    // Each condition gets its own property copy without a value, so the conditions
                    // do not share one value slot.
                    CDtItemProperty rangeItemProperty = searchItemProperty.CloneExceptValue();
                    if (condIdx != 0)
                    {
                        // After the first entry, each further reference is joined with OR, so an
                        // item matching any reference in the batch is returned.
                        searchCondtion = searchCondtion.Or;
                    }

                    // Leading slashes are trimmed before matching, and Contains is used rather
                    // than Equals.
                    searchCondtion.Add(rangeItemProperty, items[idx].TrimStart('/'), DtSearchOperator.Contains);

                    ++idx;
                    // Stops the batch as soon as the references run out, so the last batch may be
                    // short.
                    if (items.Count <= idx)
                    {
                        break;
                    }
                }

                // A fresh null paging key per batch means each call reads from the first page,
                // with maxCount equal to the batch size. The returned key is discarded.
                string pagingKey = null;
                searchedItemList.AddRange(this.AttributeSearch(searchCondtion, folder, reqProp, reqthumbnail, GETLIST_MAX_NUM, ref pagingKey, ref io_cancel));
            }

            // remove the foleder item
            removeFolderItem(searchedItemList);

            return searchedItemList;
        }

        /// <summary>
        /// Removes every item whose FileType is not FILE from the list in place.
        /// </summary>
        private static void removeFolderItem(List<CDtItem> result)
        {
            // Items are gathered first and removed afterwards, because removing from a List while
            // enumerating it with foreach throws.
            List<CDtItem> removeItems = new List<CDtItem>();

            /* removes folder */
            foreach (CDtItem item in result)
            {
                if (item.FileType != DtItemType.FILE)
                {
                    removeItems.Add(item);
                }
            }

            foreach (CDtItem removeItem in removeItems)
            {
                result.Remove(removeItem);
            }
        }

        /// <summary>
        /// Serves one page of one collapsed duplicate group by adding a duplicates: clause to the
        /// full-text query. It then updates that group's stored start row, or drops the group once
        /// it is exhausted.
        /// </summary>
        private IList<CDtItem> executeSearchDuplicateQuery(
            CDtSearchCondition searchCondition,
            CDtItem folder,
            IList<CDtItemProperty> reqProp,
            CDtThumbnailsRequest reqthumbnail,
            int maxCount,
            CDtPagingKeyNewDM pagingKey,
            ref bool io_cancel)
        {
            const string MAX_SEARCH_NOISE_WORD_EXCEPTION = "0x77700009";
            List<string> itemFileRefs = new List<string>();
            // Only the first key is processed, because the loop always ends with break. Each call
            // therefore advances exactly one duplicate group.
            foreach (string filename in pagingKey.DuplicatePathList.Keys)
            {
                // Start row for this group, which is 0 when toItemList first recorded it.
                int startIndex = pagingKey.DuplicatePathList[filename];
                int searchMax = maxCount + 1;   // Add one line to check whether the page is final.
                // The overload appends duplicates:"path" to the normal query text, limiting hits
                // to that group.
                SearchQuery query = createFullTextSearchQuery(
                    searchCondition,
                    folder,
                    startIndex,
                    searchMax,
                    filename);

                SearchItemList webServiceResult = null;
                try
                {
                    webServiceResult = ClientEnvironment.WebServiceCommunicator.ExecuteSearchQuery(ClientEnvironment.SitePath, query, ref io_cancel);
                }
                catch (SelnevelIWDTDMSException ex)
                {
                    SoapException soapException = ex.InnerException as SoapException;

                    if (soapException != null && CDtXmlParser.ParseErrorCodeFromSoapException(soapException) == MAX_SEARCH_NOISE_WORD_EXCEPTION)
                    {
                        s_log.LogComment(2, "Ignore Exception - All noise word : method={0} : ex={1} : message={2}", System.Reflection.MethodBase.GetCurrentMethod().Name, soapException.GetType().Name, soapException.Message);
                        // A noise-word fault returns an empty list and leaves the group in
                        // DuplicatePathList.
                        return new List<CDtItem>();
                    }

                    throw;
                }

                // Unlike toItemList, rows here are not checked for collapsing. Every row up to
                // maxCount is taken.
                for (int index = 0; (index < webServiceResult.Count) && (index < maxCount); index++)
                {
                    itemFileRefs.Add(CDtItemParser.GetFileRef(webServiceResult.SearchItemArray[index].Path));
                }

                string nextIndex = null;
                // Trace: startIndex 0, maxCount 50. If 51 rows come back, the stored start becomes
                // 50. If fewer come back, the group is removed and the next call moves on to
                // another group or back to the main search.
                if (webServiceResult.Count < searchMax)
                {
                    pagingKey.DuplicatePathList.Remove(filename);
                }
                else
                {
                    nextIndex = (startIndex + maxCount).ToString(CultureInfo.InvariantCulture);
                    // The next start is formatted and parsed back through getStartIndex, giving
                    // the same integer.
                    pagingKey.DuplicatePathList[filename] = getStartIndex(nextIndex);
                }

                s_log.LogComment(2, "Updated SimpleSearch PagingKey(by a duplicates query):Duplicate path='{0}', maxCount =' {1} ', SearchCount=' {2} ', NextIndex=' {3} '", filename, maxCount, webServiceResult.Count, nextIndex);
                // Breaking right after DuplicatePathList is changed means the enumeration over its
                // keys never advances past the change.
                break;
            }

            return this.setItemList(folder, itemFileRefs, reqProp, reqthumbnail, ref io_cancel);
        }

        /// <summary>
        /// Turns a paging key string into a start row, defaulting to 0.
        /// </summary>
        private static int getStartIndex(string io_pagingKey)
        {
            int startIndex = 0;
            // Null, empty or digit-free strings give 0. For example, "12" gives 12. A string with
            // a digit among other characters, such as "1a", still reaches Convert.ToInt32, which
            // throws FormatException.
            if (!string.IsNullOrEmpty(io_pagingKey) && Regex.IsMatch(io_pagingKey, @"\d"))
            {
                startIndex = Convert.ToInt32(io_pagingKey, CultureInfo.InvariantCulture);
            }

            return startIndex;
        }

        /// <summary>
        /// simple search.
        /// </summary>
        /// <param name="i_searchCondition">search condition.</param>
        /// <param name="i_folder">target folder.</param>
        /// <param name="i_requestingProperties">list of item property that acquire.</param>
        /// <param name="i_thumbnailsRequest">request to thumbnail.</param>
        /// <param name="i_maxCount">search max count.</param>
        /// <param name="io_pagingKey">paging key.</param>
        /// <param name="io_cancel">cancel.</param>
        public IList<CDtItem> SimpleSearch(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey,
            ref bool io_cancel)
        {
            // Identical to FullTextSearch, with the same paging key format, so keys from either
            // method can be passed to the other.
            return this.FullTextSearch(
                i_searchCondition,
                i_folder,
                i_requestingProperties,
                i_thumbnailsRequest,
                i_maxCount,
                ref io_pagingKey,
                ref io_cancel);
        }

        #endregion
        #endregion

        #region Helper
        /// <summary>
        /// Extends the base query node with a Where clause built from a rewritten copy of the
        /// condition. A null or empty condition leaves the base node as it is.
        /// </summary>
        protected override XmlNode CreateQueryNode(CDtSearchCondition condition)
        {
            XmlNode queryNode = base.CreateQueryNode(condition);

            // validate search condition
            if ((condition != null) && (condition.SearchValueList.Count > 0))
            {
                // CDtDateTimeConvertor(for conversion of datetime object)
                CDtDateTimeConvertor dateTimeConvertor = new CDtDateTimeConvertor(
                    "yyyy-MM-ddTHH:mm:ssZ", ClientEnvironment.ServerDateInfo);

                // add <Where .../> to Query
                CDtSearchCondition verifiedCondition = this.getVerifiedCondition(condition);
                // The Where node is built from the verified copy, not the caller's condition.
                // Dates are written in the yyyy-MM-ddTHH:mm:ssZ pattern using the server date
                // info.
                queryNode.AppendChild(
                    CDtXmlQueryFactory.CreateWhereNode(
                        verifiedCondition,
                        dateTimeConvertor));
            }

            // Without a condition, the base query node is returned with no Where clause.
            return queryNode;
        }

        /// <summary>
        /// Builds a new CDtItemProperty from the same eleven values, so setting IsSearchable or
        /// Value on the copy leaves the entries of ClientEnvironment.BasicItemProperties unchanged.
        /// </summary>
        private static CDtItemProperty CloneItemProperty(CDtItemProperty item)
        {
            return new CDtItemProperty(item.Item
                                     , item.Format
                                     , item.Value
                                     , item.CanonicalName
                                     , item.DisplayName
                                     , item.IsRequired
                                     , item.IsVisible
                                     , item.ItemProprtyTypeELROVO
                                     , item.IsSearchable
                                     , item.IsUserEditable
                                     , item.IsSystemEditable);
        }

        #region create search query and condition
        /// <summary>
        /// Rewrites the condition tree and keeps the caller's SearchItemType. If any file-only
        /// property occurs anywhere, it adds a FileType Contains FILE filter joined by AND.
        /// </summary>
        private CDtSearchCondition getVerifiedCondition(CDtSearchCondition condition)
        {
            bool hasFileOnlyCondition = false;
            // The flag is passed by ref through every recursion level, so a file-only property
            // nested deep in the tree still sets it.
            CDtSearchCondition conditionSearchNode = this.getVerifiedConditionEngine(condition.SearchValueList, ref hasFileOnlyCondition);

            // The rebuilt condition is a new object, so SearchItemType must be copied across by
            // hand.
            conditionSearchNode.SearchItemType = condition.SearchItemType;
            if (hasFileOnlyCondition)
            {
                // SingleOrDefault throws if FileType appears more than once among the basic
                // properties.
                CDtItemProperty searchItemProp = ClientEnvironment.BasicItemProperties.SingleOrDefault(x => x.Item.Equals("Selnevel.elroVo.FileType"));
                if (searchItemProp != null)
                {
                    searchItemProp = CloneItemProperty(searchItemProp);
                }

                searchItemProp.IsSearchable = true;
                // And attaches the FILE filter to the whole rebuilt condition, so it restricts
                // every branch.
                conditionSearchNode.And.Add(searchItemProp, DtItemType.FILE, DtSearchOperator.Contains);
            }

            return conditionSearchNode;
        }

        /// <summary>
        /// Copies a search value list recursively. Modified and Annotation entries are replaced by
        /// expanded sub-conditions, and every other data entry is wrapped in a sub-list of its own.
        /// </summary>
        private CDtSearchCondition getVerifiedConditionEngine(CDtSearchValueList list, ref bool bHasFileOnlyCondition)
        {
            CDtSearchCondition cond = new CDtSearchCondition();
            for (int i = 0; i < list.Count; ++i)
            {
                CDtSearchValueList valList = list[i] as CDtSearchValueList;

                if (valList != null)
                {
                    // A nested list is rebuilt by recursion and added as one nested entry, which
                    // keeps the grouping of the original.
                    cond.SearchValueList.Add(this.getVerifiedConditionEngine(valList, ref bHasFileOnlyCondition));
                    continue;
                }

                CDtSearchData searchData = list[i] as CDtSearchData;
                if (searchData == null)
                {
                    // Entries that are neither nested lists nor search data, such as the operator
                    // strings, are copied unchanged so the AND/OR structure survives.
                    cond.SearchValueList.Add(list[i]);
                    continue;
                }

                // Use If-Else sentence instead of Switch-sentence because of 
                // error : "A constant value is expected".
                if (searchData.ItemProperty.Item == "Selnevel.elroVo.Modified")
                {
                    // A Modified condition becomes a file branch and a folder branch. See
                    // createModifiedCondtionList.
                    cond.SearchValueList.Add(createModifiedCondtionList(searchData));
                }
                else if (searchData.ItemProperty.Item == "Selnevel.elroVo.Annotation")
                {
                    // Annotation values are matched against line-separated text. See
                    // createAnnotationCondtionList.
                    cond.SearchValueList.Add(createAnnotationCondtionList(searchData));
                }
                else
                {
                    // The single condition is wrapped in its own sub-list, so every data entry
                    // becomes a nested group like the expanded cases.
                    cond.SearchValueList.Add(
                        new CDtSearchCondition().Add(
                            searchData.ItemProperty, searchData.SearchOperator).SearchValueList);
                }

                // Checked for every data entry, including Modified and Annotation, after the entry
                // has been added.
                if (hasFileOnlyCondition(searchData))
                {
                    bHasFileOnlyCondition = true;
                }
            }

            return cond;
        }

        /// <summary>
        /// One match anywhere in the tree is enough to make getVerifiedCondition add the FileType
        /// filter.
        /// </summary>
        private static bool hasFileOnlyCondition(CDtSearchData searchData)
        {
            // A property counts as file-only if its owner is FILE or its name is in
            // s_hasFileOnlyConditionDefine.
            return searchData.ItemProperty.Owner == DtPropertyOwner.FILE || s_hasFileOnlyConditionDefine.Contains(searchData.ItemProperty.Item);
        }

        /// <summary>
        /// Expands one Annotation condition into entries delimited by NewLine. Trace for the value
        /// "memo": Contains becomes StartWith "memo"+NewLine OR Equals NewLine+"memo"+NewLine.
        /// Equals stays Equals "memo". StartWith becomes StartWith "memo" OR Equals NewLine+"memo".
        /// </summary>
        private static CDtSearchValueList createAnnotationCondtionList(CDtSearchData item)
        {
            // Environment.NewLine is the platform separator, for example "\r\n" on Windows.
            string crlf = Environment.NewLine;
            string val = item.ItemProperty.Value.ToString();

            CDtSearchCondition cond = new CDtSearchCondition();

            switch (item.SearchOperator)
            {
                case DtSearchOperator.Contains:
                    cond = cond.Add(item.ItemProperty, val + crlf, DtSearchOperator.StartWith)
                        .Or.Add(item.ItemProperty, crlf + val + crlf, DtSearchOperator.Equals);
                    break;
                case DtSearchOperator.Equals:
                    cond = cond.Add(item.ItemProperty, val, DtSearchOperator.Equals);
                    break;
                case DtSearchOperator.StartWith:
                    cond = cond.Add(item.ItemProperty, val, DtSearchOperator.StartWith)
                        .Or.Add(item.ItemProperty, crlf + val, DtSearchOperator.Equals);
                    break;
                // Any operator other than the three handled ones is rejected with a
                // CDtArgumentException.
                default:
                    throw Selnevel.elroVo.DMS.Exception.CDtArgumentException.NewInstance(
                        "You must set an operator 'Equals', 'Contains', or 'StartWith'.");
            }


            // Only the value list is returned, so the caller inserts the expansion as one nested
            // group.
            return cond.SearchValueList;
        }

        /// <summary>
        /// Splits a Modified condition by item type, so that files are compared on Modified and
        /// folders on LastModified with the same value and operator.
        /// </summary>
        private CDtSearchValueList createModifiedCondtionList(CDtSearchData item)
        {
            // Prepare
            CDtItemProperty modified = ClientEnvironment.BasicItemProperties.SingleOrDefault(x => x.Item.Equals("Selnevel.elroVo.LastModified"));

            // SingleOrDefault throws if either property appears more than once among the basic
            // properties.
            CDtItemProperty objectType = ClientEnvironment.BasicItemProperties.SingleOrDefault(x => x.Item.Equals("Selnevel.elroVo.FileType"));

            // Clones carry the changed flags and values, so the comparison property and the two
            // type filters do not alter the shared basic entries.
            CDtItemProperty cnModified = CloneItemProperty(modified);
            cnModified.IsSearchable = true;

            CDtItemProperty condDocument = CloneItemProperty(objectType);
            condDocument.Value = DtItemType.FILE;
            condDocument.IsSearchable = true;

            CDtItemProperty condFolder = CloneItemProperty(objectType);
            condFolder.Value = DtItemType.FOLDER;
            condFolder.IsSearchable = true;

            modified.Value = item.ItemProperty.Value;
            // Builds (FileType Contains FILE AND the original Modified condition) OR (FileType
            // Contains FOLDER AND LastModified with the original value and operator). Begin and
            // End bracket each branch.
            return new CDtSearchCondition()
                      .Begin()
                        .Add(condDocument, DtSearchOperator.Contains)
                        .And
                        .Add(item.ItemProperty, item.SearchOperator)
                      .End
                      .Or
                      .Begin()
                        .Add(condFolder, DtSearchOperator.Contains)
                        .And
                        .Add(cnModified, item.ItemProperty.Value, item.SearchOperator)
                      .End
                      .SearchValueList;
        }
        #endregion

        #region create query node
        /// <summary>
        /// retrieve the query option by the specified type.
        /// </summary>
        /// <param name="target">the target CAMLQuery type.</param>
        /// <param name="pagingKey">The paging key.</param>
        /// <returns>CAMLQueryOptions:QueryOptions</returns>
        protected override XmlNode CreateQueryOptionsNode(string target, string pagingKey)
        {
            // The base options come from the factory for the given target and paging key.
            XmlNode retNode = CDtXmlQueryFactory.CreateQueryOptionsNode(target, pagingKey);

            // added cansignature information, versionstring information.
            XmlNode viewNode = CDtXmlQueryFactory.CreateViewAttributesNode(CDtXmlQueryFactory.DtListsSearchScope.RecursiveAll);
            // The view node with the RecursiveAll scope is appended to the options node, making
            // the lists search cover subfolders as well.
            retNode.AppendChild(viewNode);

            return retNode;
        }
        #endregion

        #region override method for lists.asmx

        /// <summary>
        /// Execute GetListItems of WebService Client.
        /// </summary>
        /// <param name="cabID">cabinet ID.</param>
        /// <param name="query">xml query for GetListItems.</param>
        /// <param name="viewFields">view fields specified with query.</param>
        /// <param name="maxCountString">0 (empty), if all data is limited.</param>
        /// <param name="queryOption">xml queryOptions for GetListItems.</param>
        /// <param name="io_cancel">if true, operation is canceled.</param>
        /// <returns>document information</returns>
        protected override XmlNode GetListItemsNode(string cabID, XmlNode query, XmlNode viewFields, string maxCountString, XmlNode queryOption, ref bool io_cancel)
        {
            // Sends list searches to the web service's AttributeSearch under the site path,
            // leaving the two parameters this client does not use as null.
            return ClientEnvironment.WebServiceCommunicator.AttributeSearch(ClientEnvironment.SitePath, cabID, null, query, viewFields, maxCountString, queryOption, null, ref io_cancel);
        }
        #endregion

        #region private static methods

        /// <summary>
        /// Builds the full-text query. Trace for the location "/docs/my files" with the words alpha
        /// and beta: the QueryText is "site:/docs/my%20files IsDocument:1 alpha beta". RowLimit is
        /// maxCount and StartRow is startIndex.
        /// </summary>
        private static SearchQuery createFullTextSearchQuery(CDtSearchCondition conditions, CDtItem targetFolder, int startIndex, int maxCount)
        {
            SearchQuery query = new SearchQuery();

            // number of row
            query.RowLimit = maxCount;

            // start index
            query.StartRow = startIndex;

            // string for search query : QueryText node
            StringBuilder sb = new StringBuilder();

            // always been IsDocument:1
            const string ISDOCUMENT = "IsDocument:1";

            // "AllKeywords" is AND, "AnyKeyword" is OR
            query.KeywordInclusion = "AllKeywords";

            // a few string for make query text
            string padding = string.Empty.PadLeft(1);

            // create query for target folder
            sb.Append("site:").Append(System.Uri.EscapeUriString(targetFolder.Location)).Append(padding);
            // The one-character padding is a single space that separates the query terms.
            sb.Append(ISDOCUMENT).Append(padding);

            StringBuilder searchWordQuery = new StringBuilder();
            if (conditions != null)
            {
                // validate conditions which is not a nested.
                validateConditionObject(conditions);

                IEnumerator<string> op = conditions.SearchValueList.OfTypeString().GetEnumerator();
                // The first operator string decides the keyword mode. With no operator, as with a
                // single word, the mode stays AllKeywords.
                string conditionOperator = op.MoveNext() ? op.Current : string.Empty;

                // The OR comparison ignores case. Because validateConditionObject has already made
                // all operators equal, one check covers the whole condition.
                if ("OR".Equals(conditionOperator, StringComparison.OrdinalIgnoreCase))
                {
                    query.KeywordInclusion = "AnyKeyword";
                }
                else
                {
                    query.KeywordInclusion = "AllKeywords";
                }

                // create query string of search value
                foreach (CDtSearchData searchData in conditions.SearchValueList.OfTypeSearchData())
                {
                    // Only the values are used, each via ToString. The property names do not
                    // appear in the query text.
                    searchWordQuery.Append(searchData.ItemProperty.Value.ToString()).Append(padding);
                }
            }

            // create query string for search, if Western languages.
            sb.Append(searchWordQuery.ToString().Trim());

            // set create Query value to query object.
            query.QueryText = sb.ToString();

            // The final query text is logged at level 1.
            s_log.LogComment(
                1,
                "FullTextSearch : method={0} : message=[{1}]",
                System.Reflection.MethodBase.GetCurrentMethod().Name,
                query.QueryText);

            return query;
        }

        /// <summary>
        /// Same query as the four-argument overload, limited to one collapsed group. For example,
        /// the location "/docs/a.txt" appends ` duplicates:"/docs/a.txt"` to the text. The text is
        /// logged twice, once by each overload.
        /// </summary>
        private static SearchQuery createFullTextSearchQuery(CDtSearchCondition conditions, CDtItem targetFolder, int startIndex, int maxCount, string duplicatedLocation)
        {
            SearchQuery query = createFullTextSearchQuery(conditions, targetFolder, startIndex, maxCount);

            string padding = string.Empty.PadLeft(1);

            query.QueryText += padding + "duplicates:\"" + duplicatedLocation + "\"";

            s_log.LogComment(
                1,
                "FullTextSearch : method={0} : message=[{1}]",
                System.Reflection.MethodBase.GetCurrentMethod().Name,
                query.QueryText);
            return query;
        }


        /// <summary>
        /// Accepts a null or empty condition. Otherwise it requires a flat list whose operators all
        /// match the first one, because the full-text query can express only one keyword mode.
        /// </summary>
        private static void validateConditionObject(CDtSearchCondition conditions)
        {
            if ((conditions == null) ||
                (conditions.SearchValueList == null) ||
                (conditions.SearchValueList.Count == 0))
            {
                return;
            }

            // check to the point in there is not a CDtSearchValueList
            if (conditions.SearchValueList.OfTypeSearchValueList().GetEnumerator().MoveNext())
            {
                // Any nested value list is rejected, because the query text has no way to group
                // terms.
                throw Selnevel.elroVo.DMS.Exception.CDtArgumentException.NewInstance(
                    "SearchCondition was illegal. Expected condition must not be nested.");
            }

            // check to the point in the CDtSearchOperator. Only uses the same.
            IEnumerator<string> op = conditions.SearchValueList.OfTypeString().GetEnumerator();
            string conditionOperator = op.MoveNext() ? op.Current : string.Empty;
            while (op.MoveNext())
            {
                // This comparison is case-sensitive, while the OR check in
                // createFullTextSearchQuery ignores case. For example, the operators AND then OR
                // throw here.
                if (!conditionOperator.Equals(op.Current))
                {
                    throw Selnevel.elroVo.DMS.Exception.CDtArgumentException.NewInstance(
                        "Illegal Operator exists in. Expected: all operators are "
                        + conditionOperator + ", but.");
                }
            }
        }
        #endregion
        #endregion
    }
    #endregion
}
