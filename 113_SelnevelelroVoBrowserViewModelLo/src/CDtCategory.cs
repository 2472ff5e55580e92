/*
 * Represents a category library as a cabinet and routes its browsing, search, version, cache, copy
 * and recycle-bin operations to ProtocolHandler, ProtocolHandlerHelper or the category file-cache
 * classes. The three-argument GetItem is the central dispatcher: it decides by location and then
 * by item type whether to answer locally, query the server, or look up a saved search condition.
 * Most methods that return server items copy location query parameters from the request item or
 * folder onto the results through SetFileLocationQueryParameter. Write operations that take a
 * check-in comment pass it through checkDocumentVersionComment before it reaches the server. The
 * last search condition and the valid-operation list are cached in fields on first read.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// Category 
    /// </summary>
    public class CDtCategory : CDtCabinet
    {
        /// <summary>
        /// Filled lazily by the LastSearchCondition getter from the condition container, keyed by
        /// Address. Once it is non-null the container is not read again until the setter assigns
        /// null.
        /// </summary>
        private CDtCategorySearchCondition m_lastSearchCondition;

        /// <summary>
        /// Filled on the first GetValidOperations call. HasValidOperations only reports whether
        /// that call has stored a non-null array.
        /// </summary>
        private string[] m_validOperations;

        /// <summary>
        /// 
        /// </summary>
        public string NewSearchItemAddress
        {
            // Appends a separator to Address with ConcatSeparator, then adds the localized text
            // for this key formatted with one empty-string argument. GetItem compares against this
            // value and returns a matching item unchanged, without a server call.
            get { return CDtBrowserPathUtility.ConcatSeparator(this.Address) + CDtBrowserLocalizeData.Instance.GetProperty("GL_NAV_0002_0010", new object[] { "" }); }
        }

        /// <summary>
        /// 
        /// </summary>
        [CLSCompliant(false)]
        public CDtCategorySearchCondition LastSearchCondition
        {
            get
            {
                // If the container's Condition is itself null, the field stays null and the next
                // read asks the container again.
                if (this.m_lastSearchCondition == null)
                {
                    CDtCategoryLastSearchConditionData lastSearchCondition = CDtCategorySearchConditionContainer.GetInstance().GetCategoryLastSearchConditionData(Address);
                    m_lastSearchCondition = lastSearchCondition.Condition;
                }
                return m_lastSearchCondition;
            }
            set
            {
                // Assigning null makes the next read reload the condition from the container.
                this.m_lastSearchCondition = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public override bool IsThereforeLibrary
        {
            get
            {
                // Every category instance reports true here.
                return true;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public override DtViewItemInfoType ViewItemInfoType
        {
            get
            {
                return DtViewItemInfoType.Category;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public override string DefaultCheckinComment
        {
            get
            {
                // Only the Mondatory comment mode yields localized default text. In any other mode
                // the result is an empty string, so checkDocumentVersionComment adds no default
                // text.
                if (CheckinCommentManagement.Equals(DtCheckinCommentType.Mondatory))
                {
                    return CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0001_0009", new object[] { "" });
                }
                return string.Empty;
            }
        }

        #region Override methods

        /// <summary>
        /// Refreshes m_item with this library's own item. It builds a LIBRARY item from Address and
        /// the library id and sends it through the three-argument GetItem.
        /// </summary>
        protected override void getPropertiesOfOwn()
        {
            try
            {
                CDtItem tempItem = CDtCommonDataUtility.CreateItem(this.Address, DtItemType.LIBRARY);
                tempItem.ID = this.LibraryData.LibraryId;
                CDtItem catItem = GetItem(null, null, tempItem);
                // A null result leaves the previously held item in place.
                if (catItem != null)
                {
                    this.m_item = catItem;
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so a refresh error never reaches the caller
                // and m_item keeps its old value.
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

        [CLSCompliant(false)]
        public override IList<CDtHistoryInfo> GetVersions(CDtItem i_item)
        {
            return CDtProtocolHandlerVersionHelper.GetVersions(this, i_item);
        }

        [CLSCompliant(false)]
        public override CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnail, CDtItem i_item)
        {
            // Branches are tested in a fixed order: the library root, then the new-search
            // placeholder, then CATEGORYSEARCH, then FOLDER, then file or saved search. Location
            // matches are checked before the type tests, so an item at the root address is treated
            // as the library whatever its FileType.
            if (i_item == null)
            {
                throw CDtArgumentException.NewInstance("i_item is null.");
            }

            // The match ignores case. The request item is then overwritten with the library id,
            // the LIBRARY type and this.Address in its stored casing before it is sent to the
            // helper.
            if (i_item.Location.Equals(this.Address, StringComparison.OrdinalIgnoreCase))
            {
                //this.Itemをセットするとtop item情報の取得要求を無視してしまうため、ここではセットしない。
                i_item.ID = this.LibraryData.LibraryId;
                i_item.FileType = DtItemType.LIBRARY;
                i_item.Location = this.Address;
                return ProtocolHandlerHelper.GetItem(this, i_requestingProperties, i_thumbnail, i_item);
            }
            else if (i_item.Location.Equals(this.NewSearchItemAddress, StringComparison.OrdinalIgnoreCase))
            {
                // The placeholder address has no server item behind it, so the caller's object is
                // handed back as is.
                return i_item;
            }
            else if (i_item.FileType.Equals(DtItemType.CATEGORYSEARCH))
            {
                // The item is cast with as. GetCategorySearchItem then checks it against the
                // server's global list before fetching it.
                CDtCategorySearchItem catSearchItem = i_item as CDtCategorySearchItem;
                return this.GetCategorySearchItem(catSearchItem);
            }
            else if (i_item.FileType.Equals(DtItemType.FOLDER))
            {
                // Folders are fetched as summary requests. The request item's location query
                // parameters are then copied onto the result so that later lookups keep the same
                // query context.
                CDtItem result = GetItem(i_requestingProperties, i_thumbnail, i_item, true);
                CDtCommonDataUtility.SetFileLocationQueryParameter(i_item, result);
                return result;
            }
            else
            {
                //ファイル
                CDtFileItem fileItem = CDtCommonDataUtility.CreateFileItem(i_item.Location);
                // A location that parses to a file item with a non-empty ID is fetched from the
                // server. Anything else falls through to the saved search conditions below.
                if (fileItem != null && !string.IsNullOrEmpty(fileItem.ID))
                {
                    CDtItem resultItem = this.GetItem(i_requestingProperties, i_thumbnail, i_item, true);
                    CDtCommonDataUtility.SetFileLocationQueryParameter(i_item, resultItem);
                    return resultItem;
                }

                // Saved search conditions for this category are scanned, and their addresses are
                // compared with the item location ignoring case. The first match returns the
                // wrapper's stored item.
                foreach (CDtCategorySearchItemWrapper searchItemWrapper in CDtCategorySearchConditionContainer.GetInstance().GetSearchConditionList(this, null))
                {
                    if (i_item.Location.Equals(searchItemWrapper.Address, StringComparison.OrdinalIgnoreCase))
                    {
                        return searchItemWrapper.Item;
                    }
                }
                // Reached when the location is not a file with an ID and matches no saved search
                // condition. The exception carries code 74021.
                throw new CDtItemNotFoundException("Category Item not found.", null, "MML", 74021);
            }
        }

        [CLSCompliant(false)]
        public override IList<CDtItem> GetItemList(CDtItem i_item, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnail, int i_maxCount, ref string i_pagingKey, ref IList<CDtItem> o_removeExceededLocationLengthItems)
        {
            // Paging state travels through the ref paging key. The removed-items list comes back
            // through the other ref argument.
            IList<CDtItem> result = ProtocolHandlerHelper.GetItemList(this, i_item, i_requestingProperties, i_thumbnail, i_maxCount, ref i_pagingKey, ref o_removeExceededLocationLengthItems);
            foreach (CDtItem item in result)
            {
                // Each child takes its query parameters from the parent item that was listed.
                CDtCommonDataUtility.SetFileLocationQueryParameter(i_item, item);
            }
            return result;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_requestingProperties"></param>
        /// <param name="i_thumbnailsRequest"></param>
        /// <param name="i_item"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public override IList<CDtItemProperty> GetItemProperties(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item)
        {
            // The override always makes a summary request by passing true to the four-argument
            // overload.
            return this.GetItemProperties(i_requestingProperties, i_thumbnailsRequest, i_item, true);
        }

        [CLSCompliant(false)]
        public override IList<CDtItem> AttributeSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel, bool i_usedDB)
        {
            // A null folder is rejected before any server call.
            if (i_folder == null)
            {
                throw CDtArgumentException.NewInstance("i_searchConditionItem is null.");
            }
            IList<CDtItem> result = ProtocolHandlerHelper.AttributeSearch(this, i_searchCondition, i_folder, i_requestProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel, i_usedDB);
            // A null result from the helper becomes a new empty list, so callers can iterate
            // without a null check.
            if (result == null)
            {
                result = new List<CDtItem>();
                return result;
            }
            foreach (CDtItem item in result)
            {
                // The query parameters are taken from the folder's location string, not from the
                // folder item.
                CDtCommonDataUtility.SetFileLocationQueryParameter(i_folder.Location, item);
            }
            return result;
        }

        [CLSCompliant(false)]
        public override String GetFileCache(CDtFileItemWrapper i_fileItemWrapper, bool i_isForce)
        {
            // Cache lookup and download are handled by the category cache manager, which receives
            // this cabinet as context.
            return CDtCategoryFileCacheManager.GetFileCache(i_fileItemWrapper, this, i_isForce);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_fileItemWrapper"></param>
        /// <param name="i_isForce"></param>
        /// <returns></returns>
        public override string GetNewCacheFile(CDtFileItemWrapper i_fileItemWrapper, bool i_isForce)
        {
            // Stays null when no wrapper is supplied, and null is then returned.
            String filePath = null;

            if (i_fileItemWrapper != null)
            {
                // Re-reads the item through the dispatching GetItem to get its latest server
                // state. Exceptions from that lookup, such as item-not-found, propagate and skip
                // the fallback.
                CDtFileItem latestFileItem = this.GetItem(null, null, i_fileItemWrapper.Item) as CDtFileItem;
                if (latestFileItem != null)
                {
                    // The refreshed item is wrapped again so that the cache is keyed to the newest
                    // version.
                    filePath = this.GetFileCache(CDtFileItemWrapper.CreateInstance(latestFileItem, this), i_isForce);
                }
                // Falls back to the caller's wrapper when the refreshed item is not a file item or
                // the cache for it returned no path.
                if (filePath == null)
                {
                    filePath = this.GetFileCache(i_fileItemWrapper, i_isForce);
                }
            }
            return filePath;
        }

        [CLSCompliant(false)]
        public override string SetFileFromCache(CDtFileItem i_fileItem, string i_targetFilePath, bool i_isForce, DtExportFileNameType i_exportFileNameType)
        {
            // Copies a cached file to the target path. The export naming rule is decided by the
            // cache manager.
            return CDtCategoryFileCacheManager.SetFileFromCache(i_fileItem, i_targetFilePath, this, i_isForce, i_exportFileNameType);
        }

        /// <summary>
        /// オンラインならキャッシュと視点の日時、サイズチェック
        /// </summary>
        /// <param name="i_fileItemWrapper"></param>
        /// <returns></returns>
        public override CDtResultData CheckCacheModifiedAndSize(CDtFileItemWrapper i_fileItemWrapper)
        {
            // Delegates the comparison of the cache against the server's modified time and size to
            // the cache manager.
            return CDtCategoryFileCacheManager.CheckCacheModifiedAndSize(this, i_fileItemWrapper);
        }

        [CLSCompliant(false)]
        public override void CopyUpdateCacheMngFile(string i_sourceFilePath, CDtItem i_uploadFileItem)
        {
            // Updates the cache-management data after an upload, using the file at the source
            // path.
            CDtCategoryFileCacheManager.CopyUpdateCacheMngFile(this, i_sourceFilePath, i_uploadFileItem);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_fileName"></param>
        /// <returns></returns>
        public override bool IsPreviewWithCache(string i_fileName)
        {
            // The cache manager decides from the file name whether the preview should be served
            // from the cache.
            return CDtCategoryFileCacheManager.IsPreviewWithCache(this, i_fileName);
        }

        [CLSCompliant(false)]
        public override void CopyUpdateCacheMngFile(CDtItem i_uploadFileItem, DateTime i_dateTime, CDtFileItemWrapper i_fileItemWrapper)
        {
            // Updates the cache-management data for an uploaded item with the given timestamp and
            // wrapper.
            CDtCategoryFileCacheManager.CopyUpdateCacheMngFile(i_uploadFileItem, i_dateTime, this, i_fileItemWrapper);
        }

        public override void RemoveFileCache(CDtAbstractItemWrapper i_fileItemWrapper)
        {
            // The single-argument form always also removes the entry from the management XML.
            this.RemoveFileCache(i_fileItemWrapper, true);
        }

        public override void RemoveFileCache(CDtAbstractItemWrapper i_fileItemWrapper, bool i_removeFileToManageXml)
        {
            // Address is passed so that the utility can locate this category's cache area.
            CDtCategoryFileCacheUtility.RemoveFileCache(i_fileItemWrapper, i_removeFileToManageXml, Address);
        }
        /// <summary>
        /// Catのミドクラアイテムの削除のためキャッシュマネージャファイルも削除する場合
        /// </summary>
        /// <param name="i_removeItemWrapperList"></param>
        [CLSCompliant(false)]
        public override void RemoveCacheFileFolder(IList<IDtViewItemInfo> i_removeItemWrapperList)
        {
            // Removes the cache folders for each listed item within this category's cache area.
            CDtCategoryFileCacheUtility.RemoveCacheFileFolder(i_removeItemWrapperList, this.Address);
        }

        /// <summary>
        /// Catのミドクラアイテムの削除のためキャッシュマネージャファイルも削除する場合
        /// </summary>
        /// <param name="i_item"></param>
        [CLSCompliant(false)]
        public override void RemoveCacheFileFolder(CDtItem i_item)
        {
            // Single-item form of the removal above, scoped to this.Address.
            CDtCategoryFileCacheUtility.RemoveCacheFileFolder(i_item, this.Address);
        }
        #endregion

        /// <summary>
        /// Catではキャビネットを呼んでるので Cat版では各キャビネットと同じ動作にしました。
        /// </summary>
        /// <param name="i_location"></param>
        /// <returns></returns>
        public override string GetDisplayItemName(string i_location)
        {
            //i_locationが空の場合はそのまま返す
            if (string.IsNullOrEmpty(i_location))
            {
                // A null or empty location is returned unchanged, with no lookup.
                return i_location;
            }
            // A non-empty location is parsed into a file item, and its summary or, failing that,
            // its ID is returned.
            return GetSummary(i_location);
        }

        public override Boolean CanOutput
        {
            get
            {
                // Output is not offered for category items.
                return false;
            }
        }

        public override Boolean CanShortcut
        {
            get
            {
                // Shortcuts are not offered for category items.
                return false;
            }
        }

        #region for Category(Document Model)

        [CLSCompliant(false)]
        public String CabinetId
        {
            get
            {
                // Read from the protocol handler on every access; nothing is cached here.
                return this.ProtocolHandler.CabinetId;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_requestingProperties"></param>
        /// <param name="i_thumbnail"></param>
        /// <param name="i_item"></param>
        /// <param name="i_isSummaryRequest"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnail, CDtItem i_item, bool i_isSummaryRequest)
        {
            // Goes straight to the protocol handler. It bypasses the location and type dispatch of
            // the three-argument GetItem and copies no query parameters, so callers copy them
            // afterwards.
            return ProtocolHandler.GetItem(i_requestingProperties, i_thumbnail, i_item, i_isSummaryRequest);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_requestingProperties"></param>
        /// <param name="i_thumbnailsRequest"></param>
        /// <param name="i_item"></param>
        /// <param name="i_isSummaryRequest"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public IList<CDtItemProperty> GetItemProperties(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item, bool i_isSummaryRequest)
        {
            // Direct protocol-handler call with an explicit summary flag. The override above
            // always passes true.
            return ProtocolHandler.GetItemProperties(i_requestingProperties, i_thumbnailsRequest, i_item, i_isSummaryRequest);
        }

        [CLSCompliant(false)]
        public override void CheckOut(CDtItem i_item)
        {
            // Re-reads the item first. A file already checked out by the current user is rejected;
            // non-file or null results go on to the base checkout.
            CDtFileItem fileItem = this.GetItem(null, null, i_item) as CDtFileItem;
            if (fileItem != null && fileItem.IsMyCheckoutFile)
            {
                throw CDtDMSArgumentException.NewInstance("IsMyCheckoutFile");
            }
            base.CheckOut(i_item);
        }

        [CLSCompliant(false)]
        public override CDtItem CheckIn(CDtItem i_item, DtVersionType i_versionUpType, String i_checkinComment)
        {
            // The comment is defaulted, trimmed and validated before the base check-in.
            String checkinComment = this.checkDocumentVersionComment(i_checkinComment);
            return base.CheckIn(i_item, i_versionUpType, checkinComment);
        }

        /// <summary>
        /// ダウンロード
        /// </summary>
        /// <param name="i_destFolderPath"></param>
        /// <param name="i_sourceItem"></param>
        /// <param name="i_force"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public CDtDownloadInfo Download(string i_destFolderPath, CDtItem i_sourceItem, bool i_force)
        {
            // Downloads into the destination folder through the protocol handler; the force flag
            // is passed through.
            return ProtocolHandler.Download(i_destFolderPath, i_sourceItem, i_force);
        }

        /// <summary>
        /// 指定するVersion情報を取得してDownloadする。
        /// VERITYに登録してある場合、ファイル名とVersionValueが異なる場合もあるので、
        /// Documentの情報（属性、ファイル名）も取得できる必要がある。
        /// </summary>
        /// <param name="i_destFolderPath">ダウンロード先</param>
        /// <param name="i_sourceItem">インターフェイス</param>
        /// <param name="i_versionValue">ダウンロードするVersion(通常はDocumentモデルのアイテムと対になる)</param>
        /// <param name="i_force"></param>
        /// <returns>ダウンロードしたファイルの情報と、過去Versionだった場合に、その時点のもっとも新しいVersionを返す。</returns>
        [CLSCompliant(false)]
        public CDtDownloadInfo DownloadVersion(string i_destFolderPath, CDtItem i_sourceItem, string i_versionValue, bool i_force)
        {
            // Passes the version selector and the force flag through unchanged.
            return ProtocolHandler.DownloadVersion(i_destFolderPath, i_sourceItem, i_versionValue, i_force);
        }

        /// <summary>
        /// Versionファイルを復元する。
        /// </summary>
        /// <param name="i_item">版を指定したアイテム</param>
        /// <param name="i_versionValue">復元する版指定値</param>
        /// <param name="i_checkinComment">コメント</param>
        [CLSCompliant(false)]
        public void RestoreVersion(CDtItem i_item, string i_versionValue, string i_checkinComment)
        {
            // Restores use the same comment rules as check-in, so a restore can fail comment
            // validation before any server call.
            string comment = this.checkDocumentVersionComment(i_checkinComment);
            ProtocolHandlerHelper.RestoreVersion(this, i_item, i_versionValue, comment);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        [CLSCompliant(false)]
        public IList<CDtCategorySearchItem> GetCategorySearchItemList()
        {
            // Fetches every category search item from the server.
            IList<CDtCategorySearchItem> result = ProtocolHandler.GetCategorySearchItemList();
            IList<CDtCategorySearchItem> resultWithoutProxyName = new List<CDtCategorySearchItem>();
            foreach (CDtCategorySearchItem item in result)
            {
                // Items whose names IsTrushName flags are dropped. Only kept items get this
                // category's location query parameters.
                if (!CDtBrowserCheckUtility.IsTrushName(item.Name))
                {
                    CDtCommonDataUtility.SetSearchCondtionLocationQueryParameter(Address, item);
                    resultWithoutProxyName.Add(item);
                }
            }
            return resultWithoutProxyName;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_categorySearchItem"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public CDtCategorySearchItem GetCategorySearchItem(CDtCategorySearchItem i_categorySearchItem)
        {
            // Runs before the fetch, so an unknown ID or Name fails with an exception before the
            // server is asked for that item. Each call also fetches the whole search list.
            this.checkGlobalSearchItem(i_categorySearchItem);

            // The fetched item then gets query parameters built from Address.
            CDtCategorySearchItem csi = ProtocolHandler.GetCategorySearchItem(i_categorySearchItem);
            CDtCommonDataUtility.SetSearchCondtionLocationQueryParameter(Address, csi);

            return csi;
        }

        /// <summary>
        /// DocuShareの仕様だが、存在しないグローバル検索条件を投げると、
        /// Category検索条件のＤＢ情報からあるはずもない検索条件が作られてしまうので、対策
        /// 
        /// </summary>
        /// <param name="i_categorySearchItem"></param>
        private void checkGlobalSearchItem(CDtCategorySearchItem i_categorySearchItem)
        {
            // Uses the filtered list, so items dropped by the name filter also count as not found.
            IList<CDtCategorySearchItem> globalSearchItemList = this.GetCategorySearchItemList();
            if (globalSearchItemList == null || globalSearchItemList.Count == 0)
            {
                // A null or empty list gives code 74001 before any comparison.
                throw new CDtLoadSearchCondtionException("CategorySearchItemList is null or empty.", null, "MML", 74001);
            }
            foreach (CDtCategorySearchItem item in globalSearchItemList)
            {
                // ID and Name must both match, ignoring case. A matching ID with a different name
                // does not pass.
                if (i_categorySearchItem.ID.Equals(item.ID, StringComparison.OrdinalIgnoreCase) && i_categorySearchItem.Name.Equals(item.Name, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
            }

            // The message includes the rejected ID and Name; the code is 74011.
            throw new CDtLoadSearchCondtionException("CategorySearchItem is not found. ID:[" + i_categorySearchItem.ID + "] Name:[" + i_categorySearchItem.Name + "]", null, "MML", 74011);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public String[] GetValidOperations()
        {
            // A null reply is not cached, so the handler is asked again on the next call.
            if (this.m_validOperations == null)
            {
                this.m_validOperations = this.ProtocolHandler.GetValidOperations();
            }
            return this.m_validOperations;
        }

        /// <summary>
        /// 
        /// </summary>
        public Boolean HasValidOperations
        {
            get
            {
                // Remains false until GetValidOperations has stored a result, even if the server
                // would report operations.
                if (this.m_validOperations == null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_restoreItems"></param>
        [CLSCompliant(false)]
        public void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems)
        {
           // Restores the listed recycle-bin items through the protocol handler.
           ProtocolHandler.RestoreRecycleBinItems(i_restoreItems);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_startDateTime"></param>
        /// <param name="i_endDateTime"></param>
        [CLSCompliant(false)]
        public IList<CDtRecycleBinItem> GetRecycleBinItemList(DateTime? i_startDateTime, DateTime? i_endDateTime)
        {
            // Either date bound may be null and is passed through as is.
            return ProtocolHandler.GetRecycleBinItemList(i_startDateTime, i_endDateTime);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_recycleBinItem"></param>
        [CLSCompliant(false)]
        public CDtRecycleBinItem GetRecycleBinItemProperties(CDtRecycleBinItem i_recycleBinItem)
        {
            // Fetches the properties of one recycle-bin item from the protocol handler.
            return ProtocolHandler.GetRecycleBinItemProperties(i_recycleBinItem);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_deleteItems"></param>
        /// <param name="i_isDeleteForMedia"></param>
        [CLSCompliant(false)]
        public void DeleteRecycleBinItems(IList<CDtRecycleBinItem> i_deleteItems, Boolean i_isDeleteForMedia)
        {
            // The media flag is passed through unchanged to the protocol handler.
            ProtocolHandler.DeleteRecycleBinItems(i_deleteItems, i_isDeleteForMedia);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_thumbnailsRequest"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        [System.Security.SecurityCritical]
        public CDtRecycleBin GetRecycleBinViewItemInfo(CDtThumbnailsRequest i_thumbnailsRequest)
        {
            // Builds a new recycle bin on each call from the cabinet ID, the thumbnail request and
            // the logged-on user name. Nothing is cached here.
            CDtCategoryRecycleBin recycleBin = new CDtCategoryRecycleBin(this.CabinetID, i_thumbnailsRequest, LogOnUserName);
            // The bin is populated at once by passing itself to UpdateData.
            recycleBin.UpdateData(recycleBin);
            return recycleBin;
        }

        /// <summary>
        /// ドキュメントアイテムのプロパティ情報を更新する
        /// </summary>
        /// <param name="i_item"></param>
        /// <param name="i_properties"></param>
        /// <param name="i_checkinComment"></param>
        [CLSCompliant(false)]
        public void UpdateItemProperties(CDtItem i_item, IList<CDtItemProperty> i_properties, string i_checkinComment)
        {
            // Property restrictions are checked first, then the comment. Either check can throw
            // before the server is updated.
            CDtRestrictDataHelper.ExtendPropertyCheck(this.RestrictData, i_properties, DocumentModeType.Check);
            string comment = checkDocumentVersionComment(i_checkinComment);
            ProtocolHandler.UpdateItemProperties(i_item, i_properties, comment);
        }

        [CLSCompliant(false)]
        public CDtItem Upload(string i_sourcePath, CDtItem i_destItem, IList<CDtItemProperty> i_properties, string i_checkinComment, bool i_extractAnnotation, string i_annotationText)
        {
            //アノテーション抽出
            CDtProtocolHandlerCommonHelper.AnnotationExtract(this, i_sourcePath, ref i_properties, ref i_extractAnnotation, i_annotationText);

            // The restriction check runs only when properties are supplied. A null list goes to
            // the upload without it.
            if (i_properties != null)
            {
                CDtRestrictDataHelper.ExtendPropertyCheck(RestrictData, i_properties, DocumentModeType.Check);
            }

            string comment = checkDocumentVersionComment(i_checkinComment);
            CDtItem uploadedItem = ProtocolHandler.Upload(i_sourcePath, i_destItem, i_properties, comment);
            // The uploaded item is re-read as a summary request, so the caller gets full server
            // state. Query parameters come from the destination item.
            uploadedItem = GetItem(null, null, uploadedItem, true);
            CDtCommonDataUtility.SetFileLocationQueryParameter(i_destItem, uploadedItem);
            return uploadedItem;
        }

        [CLSCompliant(false)]
        public IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref Boolean io_cancel)
        {
            // A null folder throws before the search is sent.
            if (i_folder == null)
            {
                throw CDtArgumentException.NewInstance("i_folder is null.");
            }
            IList<CDtItem> result = ProtocolHandler.SimpleSearch(i_searchCondition, i_folder, i_requestProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
            foreach (CDtItem item in result)
            {
                // As in AttributeSearch, query parameters come from the folder's location string.
                CDtCommonDataUtility.SetFileLocationQueryParameter(i_folder.Location, item);
            }
            return result;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_sourceItem"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public CDtItem InnerCopy(CDtItem i_sourceItem, String i_checkinComment)
        {
            // After the copy the result is re-read, and it takes its query parameters from the
            // source item.
            string comment = this.checkDocumentVersionComment(i_checkinComment);
            CDtItem resultItem = ProtocolHandler.InnerCopy(i_sourceItem, comment);
            resultItem = GetItem(null, null, resultItem, true);
            CDtCommonDataUtility.SetFileLocationQueryParameter(i_sourceItem, resultItem);
            return resultItem;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_sourceItem"></param>
        /// <param name="i_destItem"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public CDtItem ExtensionCopy(CDtItem i_sourceItem, CDtItem i_destItem, String i_checkinComment)
        {
            // Unlike InnerCopy, the result takes its query parameters from the destination item.
            string comment = checkDocumentVersionComment(i_checkinComment);
            CDtItem resultItem = ProtocolHandler.ExtensionCopy(i_sourceItem, i_destItem, comment);
            resultItem = GetItem(null, null, resultItem, true);
            CDtCommonDataUtility.SetFileLocationQueryParameter(i_destItem, resultItem);
            return resultItem;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_fileItemlocation"></param>
        /// <returns></returns>
        public String GetSummary(String i_fileItemlocation)
        {
            // A location that does not parse into a file item gives null here, and the overload
            // below then returns an empty string.
            CDtFileItem fileItem = CDtCommonDataUtility.CreateFileItem(i_fileItemlocation);
            return GetSummary(fileItem);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_fileItem"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public String GetSummary(CDtItem i_fileItem)
        {
            // A null item gives an empty string without any lookup.
            if (i_fileItem == null)
            {
                return String.Empty;
            }

            String summary = String.Empty;
            CDtItem item = null;
            try
            {
                // Uses the dispatching GetItem, so search-condition and folder locations resolve
                // here too.
                item = GetItem(null, null, i_fileItem);
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Only CIwException failures are logged and replaced by the caller's item. Other
                // exceptions propagate.
                item = i_fileItem;
            }
            
            Object summaryValue = CDtCommonDataUtility.GetBasicPropertyValue(item, "Selnevel.elroVo.Summary");
            if (summaryValue != null)
            {
                summary = summaryValue.ToString();
            }
            // Falls back to the item ID when the summary is null or empty. For example, an item
            // with ID "12" and no summary property returns "12".
            if (string.IsNullOrEmpty(summary))
            {
                summary = item.ID;
            }
            return summary;
        }
        #endregion

        #region comment validate

        /// <summary>
        /// documentStandardsに沿ったコメントに修正する
        /// </summary>
        /// <param name="i_checkinComment"></param>
        /// <returns></returns>
        private string checkDocumentVersionComment(string i_checkinComment)
        {
            // A null or empty comment in Mondatory mode is replaced by DefaultCheckinComment. In
            // any other mode it passes through as null or empty.
            string comment = i_checkinComment;
            if (this.CheckinCommentManagement.Equals(DtCheckinCommentType.Mondatory) && string.IsNullOrEmpty(i_checkinComment))
            {
                comment = this.DefaultCheckinComment;
            }
            // The empty test above runs before trimming, so a whitespace-only comment does not get
            // the default text. It is only trimmed and then checked.
            if (!string.IsNullOrEmpty(comment))
            {
                //空白のみのコメント禁止
                comment = CDtBrowserConvertUtility.TrimWhiteSpaceAndTab(comment);
            }
            // Validation runs last, so the restriction rules see the final defaulted and trimmed
            // text. A rule failure throws before any server call.
            CDtRestrictDataHelper.DocumentVersionCommentCheck(this.RestrictData, comment);
            return comment;
        }
        #endregion
    }
}
