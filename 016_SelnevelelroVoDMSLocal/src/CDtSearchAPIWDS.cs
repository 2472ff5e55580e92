/*
 * Searches a cabinet folder through the Windows Search index, reached with the Search.CollatorDSO
 * OLE DB provider, and turns the hits into CDtItem lists for full text, attribute and simple
 * searches. GetSearchResult builds WHERE text from the condition tree, and getDataTable runs three
 * index queries: documents, .iwx sidecars and dt.iwn folder files. MergeTableData folds the
 * sidecar and folder data into the document rows before an in-memory filter, sort and offset page.
 * A failed index query surfaces as InvalidOperationException, which FullTextSearch and
 * AttributeSearch turn into an empty list and SimpleSearch turns into a switch to the base class
 * search.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Local.FSDItem;
using Selnevel.elroVo.DMS.Local.WDSItem;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.Local
{
    // ********************
    //     CDtSearchAPIWDS クラス
    // ********************
    /// <summary>
    /// WDS検索
    /// </summary>
    internal class CDtSearchAPIWDS : CDtSearchAPIFSD
    {
        /// <summary>DataTable検索時にエンコードする文字</summary>
        private static readonly string[] DATA_TABLE_SQL_ENCORDS = new string[] { "[", "]", "%", "*" };

        /// <summary>WDS検索時にエンコードする文字</summary>
        private static readonly string[] WDS_SQL_ENCORDS = new string[] { "[", "]", "%", "_" };

        /// <summary>キャビネットケーパビリティ</summary>
        private static CDtXmlSerializableDictionary s_cabinetCapability = null;

        /// <summary>プロパティ名と検索カラム名の対応</summary>
        private static readonly Dictionary<string, string> PropertyMappingDic = new Dictionary<string, string>()
        {
            { "Selnevel.elroVo.FileLeafName", "System.ItemNameDisplay" },
            { "Selnevel.elroVo.Name", "IIDMS.FilePureName" },
            { "Selnevel.elroVo.Created", "System.DateCreated" },
            { "Selnevel.elroVo.FileSize", "System.Size" },
            { "Selnevel.elroVo.Modified", "System.DateModified" },
            { "Selnevel.elroVo.EncodedAbsLocation", "IIDMS.AbsolutePath" },
            { "Selnevel.elroVo.FileExtension", "System.FileExtension" },
            { "Selnevel.elroVo.FileInLineText", "System.FileName" },
        };

        /// <summary>日時を厳密に扱わない場合のプロパティ名と検索カラム名の対応</summary>
        private static readonly Dictionary<string, string> PropertyMappingDicDateTimeSearveOff = new Dictionary<string, string>()
        {
            { "Selnevel.elroVo.Created", "IIDMS.DateCreatedTicks" },
            { "Selnevel.elroVo.Modified", "IIDMS.DateModifiedTicks" },
            { "Selnevel.elroVo.DateTime", "IIDMS.Selnevel.elroVo.DateTime" },
        };

        /// <summary>キャビネット毎のケーパビリティ情報</summary>
        private CDtXmlSerializableDictionary searchCapabilityWDS
        {
            // Built lazily into the static field, so the first instance to read it sets
            // IsWDSSearchError from its own m_env.CabinetPath, and every later instance in the
            // process gets that same dictionary object.
            get
            {
                if (s_cabinetCapability == null)
                {
                    // The fixed flags and limits are plain entries. GetSearchCapability hands out
                    // this object itself, so a caller that changes an entry changes it for every
                    // later caller.
                    CDtXmlSerializableDictionary capability = new CDtXmlSerializableDictionary();
                    capability["CanFullTextSearch"] = true;
                    capability["CanSimpleSearch"] = true;
                    capability["CanAttributeSearchDirectly"] = true;
                    capability["CanAttributeSearch"] = true;
                    capability["PropdescInstalled"] = true;
                    capability["MaxHitCount"] = 2000;
                    capability["CanFileAndFolderDivided"] = true;
                    capability["HasMemoSearchCapability"] = 1;
                    // This is the one entry that depends on the environment, and it is evaluated
                    // once, when the cache is first filled, not on each search.
                    capability["IsWDSSearchError"] = CDtWSearchInformation.IsWDSSearchError(m_env.CabinetPath, true /*dt.iwzを含む*/, true/*本当に取得失敗*/);
                    s_cabinetCapability = capability;
                }
                return s_cabinetCapability;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_itemListClient">List操作のクラス</param>
        internal CDtSearchAPIWDS(CDtItemListClient i_itemListClient, CDtCabinetEnvironment i_env)
            : base(i_itemListClient, i_env) { }

        /// <summary>
        /// 全文検索
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_folder">検索対象フォルダのアイテム</param>
        /// <param name="i_requestingProperties">要求するプロパティ情報</param>
        /// <param name="i_thumbnailsRequest">サムネイル情報</param>
        /// <param name="i_maxCount">検索最大件数(このkeyで取得するアイテムの数)</param>
        /// <param name="io_pagingKey">次回取得位置特定情報</param>
        /// <returns>検索で取得したアイテムのList</returns>
        public override IList<CDtItem> FullTextSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties,
                                                   CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey)
        {
            // Index query failures reach here as InvalidOperationException from getDataTable and
            // become an empty list. io_pagingKey keeps the value the caller passed, because
            // GetSearchResult assigns it only after the query has succeeded. Other exceptions,
            // such as the CDtDMSException from fullTextSearch3rdQuery, still propagate.
            try
            {
                return fullTextSearchEngine(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey);
            }
            catch (InvalidOperationException)
            {
                return new List<CDtItem>();
            }
        }

        /// <summary>
        /// 全文検索
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_folder">検索対象フォルダのアイテム</param>
        /// <param name="i_requestingProperties">要求するプロパティ情報</param>
        /// <param name="i_thumbnailsRequest">サムネイル情報</param>
        /// <param name="i_maxCount">検索最大件数(このkeyで取得するアイテムの数)</param>
        /// <param name="io_pagingKey">次回取得位置特定情報</param>
        /// <returns>検索で取得したアイテムのList</returns>
        private IList<CDtItem> fullTextSearchEngine(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties,
                                                   CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey)
        {
            // The location and argument checks run before the zero count test, so bad arguments
            // still throw when i_maxCount is 0. SimpleSearch calls this method directly rather
            // than FullTextSearch, so that an InvalidOperationException reaches its fallback
            // handler.
            CDtArgumentValidator.ValidateItemLocation(CabinetEnvironment.CabinetPath, i_folder);
            var searchCondition = rebuildSearchCondition(i_searchCondition);

            CDtDMSCommonMethod.ValidateSearchApiArguments(searchCondition, i_folder, i_maxCount, true, false);

            if (0 == i_maxCount)
            {//  0件が指定された場合は、検索はおこなわず、空の配列を返す
                return new List<CDtItem>();
            }

            // true selects full text mode in GetSearchResult: the condition goes into the index
            // query itself, and the in-memory filter only drops hidden rows.
            var hitList = GetSearchResult(searchCondition, true, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey);
            var listHitItem = new List<CDtItem>();
            foreach (CDtItem retData in hitList)
            {
                // Folders pass through unchanged; only file rows can carry the memo flag that
                // triggers a reload.
                if (retData.FileType != DtItemType.FILE)
                {//  ファイルでなければそのまま
                    listHitItem.Add(retData);
                    continue;
                }

                // メモありの場合は、iwxの情報からアイテムを取得し直す
                CDtItemProperty itemProperty = retData.ExtendProperties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.HasMemo");
                // A file whose merged HasMemo column is true is rebuilt from disk. The file at
                // Location and its sidecar at Location plus ".iwx" (for example .../a.pdf and
                // .../a.pdf.iwx) feed the file system item data, and the item built from it
                // replaces the index row. The value is cast to bool, so it must hold a bool when
                // present.
                if (itemProperty != null && itemProperty.Value != null && (bool)itemProperty.Value == true)
                {
                    CDtFileInfo iwsfile = new CDtFileInfo(CDtCommonFunctions.GetLocalUriString(retData.Location));
                    CDtFileInfo xmlfile = new CDtFileInfo(CDtCommonFunctions.GetLocalUriString(retData.Location + ".iwx"));

                    FSDItem.CDtFileInfoData fileInfoData = new FSDItem.CDtFileInfoData(iwsfile, xmlfile);
                    CDtItem cDtItem = fileInfoData.GetItem(i_requestingProperties, m_env.PropertyDefinition, true);
                    listHitItem.Add(cDtItem);

                    continue;
                }

                listHitItem.Add(retData);
            }

            return listHitItem;
        }

        /// <summary>
        /// キャビネットの検索プロパティケーパビリティ（プロパティ単位）を返却する
        /// </summary>
        /// <returns>キャビネットの検索プロパティケーパビリティ（プロパティ単位）</returns>
        public override CDtXmlSerializableDictionary GetSearchCapability()
        {
            // Returns the shared cached dictionary itself, not a copy.
            return searchCapabilityWDS;
        }

        /// <summary>
        /// 属性検索
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_folder">検索対象フォルダのアイテム</param>
        /// <param name="i_requestingProperties">要求するプロパティ情報</param>
        /// <param name="i_thumbnailsRequest">サムネイル情報</param>
        /// <param name="i_maxCount">検索最大件数(このkeyで取得するアイテムの数)</param>
        /// <param name="io_pagingKey">次回取得位置特定情報</param>
        /// <returns>検索で取得したアイテムのList</returns>
        public override IList<CDtItem> AttributeSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties,
                                                   CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey)
        {
            CDtArgumentValidator.ValidateItemLocation(CabinetEnvironment.CabinetPath, i_folder);

            CDtSearchCondition searchCondition = rebuildSearchCondition(i_searchCondition);

            CDtSearchCondition localSearchCondition;
            // rebuildSearchConditionForMemo splits the work. localSearchCondition is what the
            // argument check and the index see, while the full searchCondition is kept to re-test
            // each file on disk when the returned flag is true.
            bool isMemoRearch = rebuildSearchConditionForMemo(searchCondition, out localSearchCondition);

            // Validation uses the index-side condition, and, as in full text search, it runs
            // before the zero count shortcut.
            CDtDMSCommonMethod.ValidateSearchApiArguments(localSearchCondition, i_folder, i_maxCount, false, true);

            if (0 == i_maxCount)
            {//  0件が指定された場合は、検索はおこなわず、空の配列を返す
                return new List<CDtItem>();
            }

            try
            {
                // false selects attribute mode: the index query gets no condition, and the whole
                // condition is applied by DataTable.Select to the merged rows.
                var hitList = GetSearchResult(localSearchCondition, false, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey);
                var listHitItem = new List<CDtItem>();
                // In memo mode the index result is only a candidate set. Each file row is
                // re-checked against the complete condition using its file and sidecar, and files
                // that do not hit are dropped. Folders are kept without a re-check.
                if (isMemoRearch)
                {
                    foreach (CDtItem retData in hitList)
                    {
                        if (retData.FileType != DtItemType.FILE)
                        {//  ファイルでなければそのまま
                            listHitItem.Add(retData);
                            continue;
                        }

                        // メモを含めた検索条件で再判定する
                        CDtFileInfo iwsfile = new CDtFileInfo(CDtCommonFunctions.GetLocalUriString(retData.Location));
                        CDtFileInfo xmlfile = new CDtFileInfo(CDtCommonFunctions.GetLocalUriString(retData.Location + ".iwx"));
                        FSDItem.CDtFileInfoData cDtFileInfoData = new FSDItem.CDtFileInfoData(iwsfile, xmlfile);

                        // IsHitData receives the condition list and its element count and must
                        // return HIT_TRUE for the file to stay. The item is then built from the
                        // file data, not from the index row.
                        if (m_seeker.IsHitData(cDtFileInfoData, searchCondition.SearchValueList, searchCondition.SearchValueList.Count) == CDtSearchAPIFSDLinearSeek.HIT_TRUE )
                        {
                            CDtItem cDtItem = cDtFileInfoData.GetItem(i_requestingProperties, m_env.PropertyDefinition, true);
                            listHitItem.Add(cDtItem);
                        }

                    }
                }
                else
                {
                    // Without memo terms the handling matches fullTextSearchEngine: rows flagged
                    // with HasMemo are rebuilt from disk, and other rows are kept as the index
                    // returned them.
                    foreach (CDtItem retData in hitList)
                    {
                        if (retData.FileType != DtItemType.FILE)
                        {//  ファイルでなければそのまま
                            listHitItem.Add(retData);
                            continue;
                        }

                        // メモありの場合は、iwxの情報からアイテムを取得し直す
                        CDtItemProperty itemProperty = retData.ExtendProperties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.HasMemo");
                        if (itemProperty != null && itemProperty.Value != null && (bool)itemProperty.Value == true)
                        {
                            CDtFileInfo iwsfile = new CDtFileInfo(CDtCommonFunctions.GetLocalUriString(retData.Location));
                            CDtFileInfo xmlfile = new CDtFileInfo(CDtCommonFunctions.GetLocalUriString(retData.Location + ".iwx"));

                            FSDItem.CDtFileInfoData fileInfoData = new FSDItem.CDtFileInfoData(iwsfile, xmlfile);
                            CDtItem cDtItem = fileInfoData.GetItem(i_requestingProperties, m_env.PropertyDefinition, true);
                            listHitItem.Add(cDtItem);

                            continue;
                        }

                        listHitItem.Add(retData);
                    }
                }

                return listHitItem;
            }
            catch (InvalidOperationException)
            {
                // Here the try starts after validation and the zero count test, so it covers only
                // the index search and the memo re-check.
                return new List<CDtItem>();
            }
        }

        /// <summary>
        /// 簡易検索
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_folder">検索対象フォルダのアイテム</param>
        /// <param name="i_requestingProperties">要求するプロパティ情報</param>
        /// <param name="i_thumbnailsRequest">サムネイル情報</param>
        /// <param name="i_maxCount">検索最大件数(このkeyで取得するアイテムの数)</param>
        /// <param name="io_pagingKey">次回取得位置特定情報</param>
        /// <param name="io_cancel">キャンセル</param>
        /// <returns>検索で取得したアイテムのList</returns>
        public override IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties,
                                                   CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            string pagingKeyString = io_pagingKey;
            // An empty or null key starts a new simple search with a fresh CDtPagingKeyLocal. Any
            // other value must be a string that SerializeMe produced on an earlier call.
            CDtPagingKeyLocal pagingKey = string.IsNullOrEmpty(pagingKeyString) ? new CDtPagingKeyLocal(pagingKeyString) : CDtPagingKeyLocal.Deserialize(pagingKeyString);

            IList<CDtItem> result = simpleSearchEngine(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, pagingKey, ref io_cancel);

            // The engine mutates the key object, and the key is serialized back into io_pagingKey
            // after the engine returns.
            io_pagingKey = pagingKey.SerializeMe();
            return result;
        }

        /// <summary>
        /// 簡易検索(WDS検索後、インデックス対象外のフォルダを検索する)
        /// </summary>
        /// <param name="searchCondition">検索条件</param>
        /// <param name="folder">検索対象フォルダのアイテム</param>
        /// <param name="requestingProperties">要求するプロパティ情報</param>
        /// <param name="thumbnailsRequest">サムネイル情報</param>
        /// <param name="maxCount">検索最大件数</param>
        /// <param name="pagingKey">次回取得位置特定情報</param>
        /// <param name="io_cancel">キャンセル</param>
        /// <returns>検索で取得したアイテムのList</returns>
        private IList<CDtItem> simpleSearchEngine(CDtSearchCondition searchCondition, CDtItem folder, IList<CDtItemProperty> requestingProperties,
                                                   CDtThumbnailsRequest thumbnailsRequest, int maxCount, CDtPagingKeyLocal pagingKey, ref bool io_cancel)
        {
            // Runs up to three stages in one call and keeps its progress in the paging key. The
            // index full text search runs first, until it reports completion. After that comes
            // either the base file system search, when the index failed, or a direct attribute
            // search of the folders the index does not cover.
            List<CDtItem> result = new List<CDtItem>();
            string wdsPagingKey = pagingKey.WDSPagingKey;

            try
            {
                // The index stage runs while it is unfinished and still usable. After the new
                // index offset is stored, a key that still reports the stage as incomplete returns
                // this page at once. Otherwise the items gathered so far stay in result, and the
                // later stages add to them in the same call.
                if (!pagingKey.WDSCompleted && pagingKey.IsWdsAvailable)
                {
                    result.AddRange(fullTextSearchEngine(searchCondition, folder, requestingProperties, thumbnailsRequest, maxCount, ref wdsPagingKey));
                    pagingKey.WDSPagingKey = wdsPagingKey;
                    if (!pagingKey.WDSCompleted)
                    {
                        return result;
                    }
                }
            }
            catch (InvalidOperationException)
            {// WDSが使えない場合はFSDで検索する
                // Items gathered before the failure are discarded. Setting IsFSDTargetsLoaded
                // keeps the unindexed folder scan from running, and IsWdsAvailable false routes
                // this call, and later calls with this key, to the base class search.
                result.Clear();
                pagingKey.WDSPagingKey = null;
                pagingKey.IsWdsAvailable = false;
                pagingKey.IsFSDTargetsLoaded = true;
            }

            if (!pagingKey.IsWdsAvailable)
            {
                string fsdPagingKey;
                // The base search keeps its own key per search root, stored under folder.Location.
                // TryGetValue leaves null when no entry exists yet, and that null is passed on as
                // the base's key.
                pagingKey.FSDPagingKeys.TryGetValue(folder.Location, out fsdPagingKey);
                result.AddRange(base.SimpleSearch(searchCondition, folder, requestingProperties, thumbnailsRequest, maxCount, ref fsdPagingKey, ref io_cancel));
                pagingKey.FSDPagingKeys[folder.Location] = fsdPagingKey;
                return result;
            }

            if (!pagingKey.IsFSDTargetsLoaded)
            {
                // On the first call after the index stage completes, each folder below the search
                // root that lies outside the crawl scope is registered with the start marker "0",
                // and so is the root itself when it is outside. After this the list is not
                // rebuilt; only the per-folder keys change.
                foreach (string location in getUnindexedFoldersIn(folder.Location))
                {
                    pagingKey.FSDPagingKeys.Add(location, "0");
                }
                pagingKey.IsFSDTargetsLoaded = true;
            }

            // The simple condition is converted to an attribute condition, because the unindexed
            // folders are searched directly rather than through the index.
            CDtSimpleSearchConditionConverter converter = new CDtSimpleSearchConditionConverter(CabinetEnvironment.PropertyDefinition);
            CDtSearchCondition attributeSearchCondition = converter.Convert(searchCondition);
            result.AddRange(simpleSearchAttributeDirectlyPart(attributeSearchCondition, folder, requestingProperties, thumbnailsRequest, maxCount, pagingKey, ref io_cancel));
            return result;
        }

        /// <summary>
        /// インデックス対象外のフォルダを取得する
        /// </summary>
        /// <param name="targetLocation">対象フォルダのLocation</param>
        /// <returns>インデックス対象外のフォルダのLocation</returns>
        private IEnumerable<string> getUnindexedFoldersIn(string targetLocation)
        {
            List<string> result = new List<string>();
            // The crawl scope of the "SystemIndex" catalog decides which folders the index covers.
            // One manager is created here and shared by the whole recursive walk.
            CDtSearchCrawlScopeManager manager = new CDtSearchManagerClass().GetCatalog("SystemIndex").GetCrawlScopeManager();

            // The root is checked separately because the recursive walk only reports children.
            if (!manager.IncludedInCrawlScope(targetLocation))
            {
                result.Add(targetLocation);
            }

            // Children are tested one by one even when the root is already outside the scope, and
            // parents come before their children. For root R with R/A and R/A/B both outside the
            // scope, the result is [R/A, R/A/B] when R is indexed and [R, R/A, R/A/B] when it is
            // not.
            result.AddRange(getUnindexedFoldersRecursivelyIn(targetLocation, manager));
            return result;
        }

        /// <summary>
        /// 配下のインデックス対象外のフォルダを再帰的に取得する
        /// </summary>
        /// <param name="targetLocation">対象フォルダのLocation</param>
        /// <param name="manager">クロールスコープマネージャ</param>
        /// <returns>インデックス対象外のフォルダのLocation</returns>
        private IEnumerable<string> getUnindexedFoldersRecursivelyIn(string targetLocation, CDtSearchCrawlScopeManager manager)
        {
            List<string> result = new List<string>();
            // A new wrapper is created on each recursion level, configured with the cabinet path
            // and IsABox setting of the environment.
            CDtDotNetIoApiWrapper ioApiWrapper = new CDtDotNetIoApiWrapper(CabinetEnvironment.CabinetPath, CabinetEnvironment.IsABox);
            string targetPath = CDtCommonItemOperation.LocationToPathFullName(targetLocation);

            // The listing starts as an empty array. A folder whose children cannot be read,
            // because access is denied, the argument is invalid or the folder has gone, then
            // contributes nothing instead of ending the whole walk.
            string[] directories = new string[0];
            try
            {
                directories = ioApiWrapper.DirectoryGetDirectoriesWrap(targetPath);
            }
            catch (CDtUnauthorizedAccessException)
            {// 取得できないフォルダは対象外
            }
            catch (CDtDMSArgumentException)
            {// 取得できないフォルダは対象外
            }
            catch (CDtItemNotFoundException)
            {// 取得できないフォルダは対象外
            }

            foreach (string directory in directories)
            {
                // Folders rejected by enableDirectory are neither reported nor descended into, so
                // the subtree below a rejected folder is skipped as a whole.
                if (CDtItemListClient.enableDirectory(new CDtDirectoryInfo(directory)))
                {
                    // Each child path is converted back to a location, because the crawl scope
                    // check and the recursive call both work on locations.
                    string location = CDtCommonItemOperation.PathFullNameToLocation(directory);
                    if (!manager.IncludedInCrawlScope(location))
                    {
                        // A child is reported only when it is outside the scope, but the recursion
                        // covers every accepted child, because an indexed folder can still contain
                        // excluded subfolders.
                        result.Add(location);
                    }
                    result.AddRange(getUnindexedFoldersRecursivelyIn(location, manager));
                }
            }

            return result;
        }

        /// <summary>
        /// インデックス対象外のフォルダを直接属性検索する
        /// </summary>
        /// <param name="searchCondition">検索条件</param>
        /// <param name="folder">検索対象フォルダのアイテム</param>
        /// <param name="requestingProperties">要求するプロパティ情報</param>
        /// <param name="thumbnailsRequest">サムネイル情報</param>
        /// <param name="maxCount">検索最大件数</param>
        /// <param name="pagingKey">次回取得位置特定情報</param>
        /// <param name="io_cancel">キャンセル</param>
        /// <returns>検索で取得したアイテムのList</returns>
        private IList<CDtItem> simpleSearchAttributeDirectlyPart(CDtSearchCondition searchCondition, CDtItem folder, IList<CDtItemProperty> requestingProperties,
                                                   CDtThumbnailsRequest thumbnailsRequest, int maxCount, CDtPagingKeyLocal pagingKey, ref bool io_cancel)
        {
            IList<CDtItem> result = new List<CDtItem>();
            string fsdPagingKey = null;
            string folderLocation = folder.Location;

            // The keys are copied first because the loop writes back into FSDPagingKeys, and
            // changing a dictionary while its keys are being enumerated would break the
            // enumeration.
            string[] locations = new string[pagingKey.FSDPagingKeys.Count];
            pagingKey.FSDPagingKeys.Keys.CopyTo(locations, 0);

            foreach (string location in locations)
            {
                // "0" is the registration marker and becomes null, the starting key for
                // AttributeSearchDirectlyEngine. Any other stored value is resumed as it is.
                fsdPagingKey = "0".Equals(pagingKey.FSDPagingKeys[location], StringComparison.OrdinalIgnoreCase) ? null : pagingKey.FSDPagingKeys[location];

                // UnRecusive limits each search to the folder itself, because its subfolders are
                // in the list on their own. The search root also gets ExcludeSelf, so the root
                // folder is not returned as a hit of its own search.
                DtAttributeSearchResultType resultType = DtAttributeSearchResultType.UnRecusive;
                if (location == folderLocation)
                {
                    resultType |= DtAttributeSearchResultType.ExcludeSelf;
                }

                // result is replaced on each pass, so the returned list comes from a single
                // folder: the first one that produced items, or the last one tried when none did.
                result = AttributeSearchDirectlyEngine(searchCondition, new CDtFolderItem(location), requestingProperties, thumbnailsRequest, maxCount, ref fsdPagingKey, ref io_cancel, resultType);
                pagingKey.FSDPagingKeys[location] = fsdPagingKey;

                // Stopping at the first folder with hits keeps one page to one folder's search and
                // its maxCount. The remaining folders are resumed on later calls from their stored
                // keys.
                if (result.Count > 0)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 検索を行う
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_isFullTextFlg">FullTextSearch=true</param>
        /// <param name="i_folder">検索対象フォルダのアイテム</param>
        /// <param name="i_requestingProperties">要求するプロパティ情報</param>
        /// <param name="i_thumbnailsRequest">サムネイル情報</param>
        /// <param name="i_maxCount">検索最大件数(このkeyで取得するアイテムの数)</param>
        /// <param name="io_pagingKey">次回取得位置特定情報</param>
        /// <returns>検索で取得したアイテムのList</returns>
        private IList<CDtItem> GetSearchResult(CDtSearchCondition i_searchCondition, bool i_isFullTextFlg, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties,
                                                   CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

            try
            {
                string whereSql = null;
                DataTable dataTable = null;

                // The connection is needed only while getDataTable fills the table. Filtering,
                // sorting and paging then happen on the in-memory DataTable after the connection
                // is closed.
                using (var conn = new OleDbConnection(@"Provider=Search.CollatorDSO;Extended Properties='Application=Windows';"))
                {
                    conn.Open();

                    string fullTextSql = null;
                    // In full text mode the condition is encoded for Windows Search SQL, whose
                    // LIKE treats % and _ as wildcards, and it is sent to the index. The in-memory
                    // filter then only removes hidden rows.
                    if (i_isFullTextFlg)
                    {
                        fullTextSql = GetWhereString(i_searchCondition, WDS_SQL_ENCORDS);

                        whereSql = "IIDMS.IsHidden=0";
                    }
                    else
                    {
                        fullTextSql = null;

                        // In attribute mode the condition is encoded for DataTable expressions,
                        // whose LIKE treats % and * as wildcards, and it is joined with the hidden
                        // row test. For example, System.Size > 100 becomes (System.Size > 100) and
                        // IIDMS.IsHidden=0.
                        whereSql = GetWhereString(i_searchCondition, DATA_TABLE_SQL_ENCORDS);
                        if (String.IsNullOrEmpty(whereSql))
                        {
                            whereSql = "IIDMS.IsHidden=0";
                        }
                        else
                        {
                            whereSql = "(" + whereSql + ") and IIDMS.IsHidden=0";
                        }
                    }
                    s_logger.LogComment(4u, "Execute WindowsDesktopSearch WhereSql=\"" + fullTextSql + "\"", null);
                    s_logger.LogComment(4u, "Execute DataTable WhereSql=\"" + whereSql + "\"", null);

                    // The folder location is turned into an absolute path for the SCOPE clause,
                    // and the search item type picks which rows each of the three queries keeps.
                    dataTable = getDataTable(CDtFileSystemUtility.GetAbsoluteFilePath(i_folder.Location), fullTextSql, i_isFullTextFlg, conn,i_searchCondition.SearchItemType);
                }

                string sortSql = GetSortString();
                s_logger.LogComment(4u, "Execute DataTable SortSql=\"" + sortSql + "\"", null);

                // Select applies the filter and the sort in one step. Rows left with a DBNull
                // IIDMS.IsHidden, which setRecordData2nd leaves when System.ItemType is DBNull,
                // fail the IsHidden=0 test and drop out here.
                DataRow[] rows = dataTable.Select(whereSql, sortSql);
                // The paging key is a row offset into the filtered list below, read through
                // CDtItemListClient.getPagingKey.
                int startPosition = CDtItemListClient.getPagingKey(io_pagingKey);

                // One data object for files and one for folders are reused across the rows; each
                // row resets their column collection and current row.
                WDSItem.CDtFileInfoData fileInfoData = new WDSItem.CDtFileInfoData();
                WDSItem.CDtDirectoryInfoData directoryInfoData = new WDSItem.CDtDirectoryInfoData();

                IList<System.Data.DataRow> hitList = new List<System.Data.DataRow>(rows);

                // Rows with an empty path, or rejected by enableFile or enableDirectory, are
                // removed before paging, so offsets count only rows that pass this filter. The
                // filter runs again on every call, which keeps the offsets consistent while the
                // index content stays the same.
                FilterFileAndDirectory( ref hitList, dataTable.Columns);

                IList<CDtItem> ret = new List<CDtItem>();

                int readEndPosition = -1;
                // Reading starts at the stored offset. A row whose item cannot be built has its
                // CDtDMSException logged and is skipped without counting toward the page.
                for (int i = startPosition; i < hitList.Count; i++)
                {
                    CDtItem item = null;
                    DataRow row = hitList[i];
                    // FileType 1 marks folders and 2 marks files, as set by setRecordData2nd from
                    // System.ItemType.
                    if ((byte)row["IIDMS.FileType"] == 1)
                    {
                        directoryInfoData.ColumnCollection = dataTable.Columns;
                        directoryInfoData.ItemDataRow = row;

                        try
                        {
                            item = directoryInfoData.GetItem(i_requestingProperties, CabinetEnvironment.PropertyDefinition, true);
                        }
                        catch (CDtDMSException e)
                        {
                            CDtItemListClient.logIgnoreException(e);
                            continue;
                        }
                    }
                    else
                    {
                        fileInfoData.ColumnCollection = dataTable.Columns;
                        fileInfoData.ItemDataRow = row;

                        try
                        {
                            item = fileInfoData.GetItem(i_requestingProperties, CabinetEnvironment.PropertyDefinition, true);
                        }
                        catch (CDtDMSException e)
                        {
                            CDtItemListClient.logIgnoreException(e);
                            continue;
                        }
                    }

                    if (null != item)
                    {
                        // The check comes before the add, so the loop stops once the page is full
                        // and one more buildable row exists. readEndPosition then still points at
                        // the last row added.
                        if (ret.Count >= i_maxCount)
                        {
                            break;
                        }

                        foreach (var iitem in item.ExtendProperties)
                        {
                            if (iitem != null)
                            {

                                // Values that arrive as strings for a property whose Format is
                                // another type are converted to that type before the item is
                                // returned.
                                if (iitem.Value != null &&
                                    iitem.Value is string &&
                                    (!iitem.Format.Equals(typeof(string))))
                                {
                                    s_logger.LogComment(2u, "Convert to {0} from String. Value={1}", (Type)iitem.Format, (String)iitem.Value);
                                    iitem.Value = (CDtItemPropertyXmlConverter.ConvertStringToItemPropertyValue((string)iitem.Value, (Type)iitem.Format));
                                }
                            }
                        }
                        ret.Add(item);
                        readEndPosition = i;
                    }
                }

                // A next offset is issued only when the page is full and rows remain after the
                // last one used. With 5 filtered rows, offset 0 and i_maxCount 2, rows 0 and 1 are
                // returned and the key becomes "2". From offset 4 only one row is left, so the key
                // becomes null. The key is also null when a full page ends exactly on the last
                // row.
                if ((ret.Count == i_maxCount) && (readEndPosition < hitList.Count - 1))
                {
                    io_pagingKey = (readEndPosition + 1).ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    io_pagingKey = null;
                }

                //サムネイル取得処理実施
                CDtOSThumbnailUtilities.SettingThumbnail(ret, i_thumbnailsRequest, CabinetEnvironment.PropertyDefinition);

                return ret;
            }
            finally
            {
                // The end is logged in finally, so it is recorded even when the index query
                // throws.
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        // ********************
        //      functions
        // ********************

        /// <summary>
        /// 検索結果から有効なファイルとフォルダのみ残す
        /// </summary>
        /// <param name="hitList"></param>
        internal static void FilterFileAndDirectory(ref IList<System.Data.DataRow> hitList, System.Data.DataColumnCollection i_columnCollection)
        {
            if (hitList == null || hitList.Count == 0)
            {
                return;
            }

            // Rows are removed in place, and index advances only when a row is kept, because
            // RemoveAt shifts the next row into the current position. Null or empty input returns
            // at once.
            int index = 0;

            WDSItem.CDtFileInfoData fileInfoData = new WDSItem.CDtFileInfoData();
            WDSItem.CDtDirectoryInfoData directoryInfoData = new WDSItem.CDtDirectoryInfoData();

            while (index <= (hitList.Count - 1))
            {
                DataRow row = hitList[index];
                if ((byte)row["IIDMS.FileType"] == 1)
                {
                    directoryInfoData.ColumnCollection = i_columnCollection;
                    directoryInfoData.ItemDataRow = row;
                    // The path is read through the item data's mapping for EncodedAbsLocation.
                    // Rows without a path cannot be checked on disk and are removed.
                    string itemPath = directoryInfoData.GetValue("Selnevel.elroVo.EncodedAbsLocation", typeof(string)) as string;

                    if (string.IsNullOrEmpty(itemPath))
                    {
                        hitList.RemoveAt(index);
                        continue;
                    }

                    // CDtItemListClient's enableDirectory and enableFile act as the acceptance
                    // test here, and rows they reject are removed.
                    if (!CDtItemListClient.enableDirectory(new CDtDirectoryInfo(itemPath)))
                    {
                        hitList.RemoveAt(index);
                        continue;
                    }

                }
                else
                {
                    fileInfoData.ColumnCollection = i_columnCollection;
                    fileInfoData.ItemDataRow = row;
                    string itemPath = fileInfoData.GetValue("Selnevel.elroVo.EncodedAbsLocation", typeof(string)) as string;

                    if (string.IsNullOrEmpty(itemPath))
                    {
                        hitList.RemoveAt(index);
                        continue;
                    }

                    if (!CDtItemListClient.enableFile(new CDtFileInfo(itemPath)))
                    {
                        hitList.RemoveAt(index);
                        continue;
                    }

                }

                index++;
            }
        }

        /// <summary>
        /// プロパティから検索キーを返す
        /// </summary>
        /// <param name="i_itemProperty">ItemProperty</param>
        /// <returns>検索キー名</returns>
        public static string GetDataSetColumnName(CDtItemProperty i_itemProperty, bool i_dateTimeSevereFlg, bool i_nameRawFlg)
        {
            return GetDataSetColumnName(i_itemProperty.Item, i_dateTimeSevereFlg, i_nameRawFlg);
        }

        /// <summary>
        /// プロパティ名から検索キーを返す
        /// </summary>
        /// <param name="i_itemPropertyName">ItemProperty名</param>
        /// <returns>検索キー名</returns>
        public static string GetDataSetColumnName(string i_itemPropertyName, bool i_dateTimeSevereFlg, bool i_nameRawFlg)
        {
            string ret = null;
            // When date handling is not strict, Created, Modified and the sidecar DateTime map to
            // tick columns that hold whole-second values from GetRoundTicks. Every call in this
            // class passes false, so date conditions here compare those rounded ticks.
            if ((i_dateTimeSevereFlg == false) &&
                PropertyMappingDicDateTimeSearveOff.TryGetValue(i_itemPropertyName, out ret))
            {
                return ret;
            }

            // With i_nameRawFlg false, FileInLineText means a content search and becomes the
            // index's AutoSummary. With it true, the lookup falls through to the table and yields
            // System.FileName. SettingWhereString asks for both, so that content or name can
            // match.
            if ((i_nameRawFlg == false) &&      // Name検索時の無駄処理回避
                i_itemPropertyName.Equals("Selnevel.elroVo.FileInLineText"))
            {// FileInlineTextを指定された場合には、Autoサマリーに変換してから検索
                return "System.Search.AutoSummary";
            }

            // Names not found in the table are used unchanged, for example "Selnevel.elroVo.Title",
            // which MergeTableData adds as a column of that name.
            return PropertyMappingDic.TryGetValue(i_itemPropertyName, out ret) ? ret : i_itemPropertyName;
        }

        /// <summary>
        /// 検索演算子の切り替え
        /// </summary>
        /// <param name="i_operator">検索演算子</param>
        /// <returns>検索演算子</returns>
        private static string GetOperator(DtSearchOperator i_operator)
        {
            // Operators not listed fall back to "="; SettingWhereString handles Contains,
            // StartWith and EndWith itself before it reaches this method.
            switch (i_operator)
            {
                // 等しい
                case DtSearchOperator.Equals:
                    return "=";

                // より大きい
                case DtSearchOperator.GreaterThan:
                    return ">";

                // 以上
                case DtSearchOperator.GreaterThanOrEqual:
                    return ">=";

                // 未満
                case DtSearchOperator.LessThan:
                    return "<";

                // 以下
                case DtSearchOperator.LessThanOrEqual:
                    return "<=";

                // 等しくない
                case DtSearchOperator.NotEquals:
                    return "<>";

                default:
                    return "=";
            }
        }

        /// <summary>
        /// 作成したSearchConditionから検索条件を作成する
        /// </summary>
        /// <param name="i_searchCondition">パース済みSearchCondition</param>
        /// <returns>WHERE条件</returns>
        private string GetWhereString(CDtSearchCondition i_searchCondition, string[] i_sqlEncords)
        {
            // Returns null when there is nothing to search, and the caller then leaves the
            // condition out.
            if (null == i_searchCondition)
            {
                return null;
            }

            if (null == i_searchCondition.SearchValueList)
            {
                return null;
            }

            if (0 == i_searchCondition.SearchValueList.Count)
            {
                return null;
            }

            StringBuilder stb = new StringBuilder();
            bool hasData = false;
            SettingWhereString(i_searchCondition.SearchValueList, i_sqlEncords, stb, ref hasData);
            // hasData turns true only when a leaf condition was written. A tree that holds only
            // empty groups and AND/OR strings still returns null, even though parentheses were
            // appended to the builder.
            if (hasData)
            {
                // Trim removes the leading space that each fragment starts with.
                return stb.ToString().Trim();
            }
            else
            {
                return null;
            }
        }

        private void SettingWhereString(CDtSearchValueList searchValue, string[] i_sqlEncords, StringBuilder i_stb, ref bool i_hasData)
        {
            // Walks the list in order and appends SQL text for each element. Leaf conditions are
            // written directly, nested groups are recursed into inside parentheses with an
            // optional NOT, and connector strings become AND or OR. Any other element type throws.
            for (int i = 0; i < searchValue.Count; i++)
            {
                if (searchValue[i] is CDtSearchData)
                {// 条件が「name=aaa」のような形式
                    i_hasData = true;

                    CDtSearchData searchData = ((CDtSearchData)searchValue[i]);
                    // String values are quoted. Before quoting, GetSqlCharEncord brackets their
                    // wildcard characters and Injection doubles their single quotes.
                    if (searchData.ItemProperty.Format == typeof(string))
                    {// string型は''で包む

                        // FileInLineText yields a group of two alternatives joined by OR: the
                        // first pass searches content through AutoSummary and the second searches
                        // the file name. A Contains search for abc gives ( Contains('"abc*"') OR
                        // System.FileName like '%abc%' ), up to spacing.
                        bool fileInLineTextFlg = string.Equals(searchData.ItemProperty.Item,
                                                               "Selnevel.elroVo.FileInLineText",
                                                               StringComparison.OrdinalIgnoreCase);

                        if (fileInLineTextFlg)
                        {
                            i_stb.Append(" ( ");
                        }

                        // The loop makes a second pass only for FileInLineText; for other
                        // properties the break below ends it after the first pass.
                        for (int j = 0; j < 2; j++)
                        {
                            string o_extStr = string.Empty;
                            // j selects the mapping: 0 asks for the content column and 1 for the
                            // raw name column, and the two differ only for FileInLineText.
                            string datasetColumnName = GetDataSetColumnName(searchData.ItemProperty, false, (j==1?true:false));
                            // In the name pass, a search for iwx or .iwx would match every sidecar
                            // file name. The flag opens a parenthesis, and the Contains branch
                            // closes it after a test that excludes .iwx files.
                            bool isSpecialKeyword = isSpecialFileNameKeyword(fileInLineTextFlg, datasetColumnName, searchData.ItemProperty.Value as string, out o_extStr);
                            if (isSpecialKeyword)
                            {
                                i_stb.Append("(");
                            }

                            // AutoSummary is not compared with LIKE; it is searched with the
                            // index's Contains predicate.
                            if (!datasetColumnName.Equals("System.Search.AutoSummary"))
                            {// ファイルまたはフォルダ名
                                i_stb.Append(" ").Append(datasetColumnName).Append(" ");

                                if (searchData.SearchOperator == DtSearchOperator.Contains)
                                {// 部分一致
                                    // Contains becomes a LIKE with % on both sides, EndWith a LIKE
                                    // with a leading %, and StartWith a LIKE with a trailing %.
                                    i_stb.Append("like '%").Append(Injection(GetSqlCharEncord(searchData.ItemProperty.Value as string, i_sqlEncords))).Append("%'");

                                    if (isSpecialKeyword)
                                    {//  .iwxを除いた条件の作成
                                        i_stb.Append(" AND System.FileExtension != '" + o_extStr + "' )");
                                    }
                                }
                                else if (searchData.SearchOperator == DtSearchOperator.EndWith)
                                {// 後方一致
                                    i_stb.Append("like '%").Append(Injection(GetSqlCharEncord(searchData.ItemProperty.Value as string, i_sqlEncords))).Append("'");
                                }
                                else if (searchData.SearchOperator == DtSearchOperator.StartWith)
                                {// 前方一致
                                    i_stb.Append("like '").Append(Injection(GetSqlCharEncord(searchData.ItemProperty.Value as string, i_sqlEncords))).Append("%'");
                                }
                                else
                                {// より大きい/以上/未満/以下/等しくない(この場合はまず入らない)
                                    // Other operators compare the quoted string directly, using
                                    // the symbol from GetOperator.
                                    i_stb.Append(GetOperator(searchData.SearchOperator)).Append(" ").Append("'").Append(Injection(GetSqlCharEncord(searchData.ItemProperty.Value as string, i_sqlEncords))).Append("'");
                                }
                            }
                            else
                            {//  全文検索条件作成
                                // The term is wrapped in double quotes with a trailing *, which
                                // makes it a prefix phrase for the index's full text Contains.
                                i_stb.Append(" ").Append("Contains('\"").Append(Injection(GetSqlCharEncord(searchData.ItemProperty.Value as string, i_sqlEncords))).Append("*\"')");
                            }
                            if (!fileInLineTextFlg)
                            {// FILEINLINETEXT以外は 1ループで終了する。
                                break;
                            }
                            else
                            {
                                if (j == 0)
                                {
                                    i_stb.Append(" OR ");
                                }
                            }
                        }

                        if (fileInLineTextFlg)
                        {
                            i_stb.Append(" ) ");
                        }
                    }
                    else if (searchData.ItemProperty.Format == typeof(DateTime))
                    {
                        // Dates are compared against the tick columns. The value is moved to UTC
                        // unless it is already marked Utc, then rounded down to a whole second:
                        // ticks 12,345,678,901 become 12,340,000,000 and are written as a bare
                        // number.
                        i_stb.Append(" ").Append(GetDataSetColumnName(searchData.ItemProperty, false, false)).Append(" ").Append(GetOperator(searchData.SearchOperator)).Append(" ");
                        DateTime tmp = (DateTime)searchData.ItemProperty.Value;
                        if (tmp.Kind == DateTimeKind.Utc)
                        {
                            i_stb.Append(GetRoundTicks(tmp));
                        }
                        else
                        {
                            i_stb.Append(GetRoundTicks(tmp.ToUniversalTime()));
                        }

                        s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Datetime i_stb={0}", i_stb.ToString());
                    }
                    else if (searchData.ItemProperty.Format == typeof(Color))
                    {
                        Color tmp = (Color)searchData.ItemProperty.Value;
                        // Colors are written as #AARRGGBB hex text and compared as a quoted
                        // string; A=255, R=16, G=32, B=48 gives #FF102030.
                        string val = string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", tmp.A, tmp.R, tmp.G, tmp.B);
                        i_stb.Append(" ").Append(GetDataSetColumnName(searchData.ItemProperty, false, false)).Append(GetOperator(searchData.SearchOperator)).Append(" ").Append("'").Append(Injection(GetSqlCharEncord(val, i_sqlEncords))).Append("'");
                    }
                    else
                    {// INT等は''で包まない
                        // Other formats are written unquoted in invariant culture, so 1.5 stays
                        // 1.5 whatever decimal separator the current culture uses.
                        i_stb.Append(" ").Append(GetDataSetColumnName(searchData.ItemProperty, false, false)).Append(" ").Append(GetOperator(searchData.SearchOperator)).Append(" ").Append(Convert.ToString(searchData.ItemProperty.Value,CultureInfo.InvariantCulture));
                    }
                }
                else if (searchValue[i] is CDtSearchValueList)
                {// 検索条件が())まで囲われている場合
                    CDtSearchValueList list = (searchValue[i] as CDtSearchValueList);
                    // A nested list becomes a parenthesised group, with NOT in front when the list
                    // is negated, and it shares the same hasData flag.
                    if (list.IsNot)
                    {
                        i_stb.Append(" NOT");
                    }

                    i_stb.Append(" (");
                    SettingWhereString(list, i_sqlEncords, i_stb, ref i_hasData);
                    i_stb.Append(")");
                }
                else if (searchValue[i] is String)
                {// 条件の間に入るAND/ORの文字列。
                    // Only the exact string "OR" produces OR; any other string between conditions
                    // is written as AND.
                    if (((String)searchValue[i]).Equals("OR"))
                    {
                        i_stb.Append(" OR");
                    }
                    else
                    {
                        i_stb.Append(" AND");
                    }
                }
                else
                {
                    throw CDtArgumentException.NewInstance("An unsupported type(" + searchValue[i].GetType() + ") is in the array.");
                }
            }
        }

        /// <summary>
        /// 検索文字列が拡張子を特別扱いの文字か判定する
        /// </summary>
        /// <param name="isFullTextSearch">全文検索モード時true 属性検索の場合false</param>
        /// <param name="i_datasetColumnName">検索対象データセット名</param>
        /// <param name="i_valueString">検索文字列</param>
        /// <returns>特別扱い指定拡張子の場合true</returns>
        private static bool isSpecialFileNameKeyword(bool isFullTextSearch, string i_datasetColumnName, string i_valueString, out string o_FileExtention)
        {
            // Returns true only in FileInLineText mode, for the System.FileName column and a value
            // of iwx or .iwx in any case. The out value is then ".iwx", and otherwise it is empty.
            if (isFullTextSearch)
            {
                if (!string.IsNullOrEmpty(i_datasetColumnName) &&
                    i_datasetColumnName.Equals("System.FileName", StringComparison.OrdinalIgnoreCase))
                {
                    if (!string.IsNullOrEmpty(i_valueString))
                    {
                        if (i_valueString.Equals("iwx", StringComparison.OrdinalIgnoreCase) ||
                        i_valueString.Equals(".iwx", StringComparison.OrdinalIgnoreCase))
                        {
                            o_FileExtention = ".iwx";
                            return true;
                        }
                    }
                }
            }
            o_FileExtention = string.Empty;
            return false;
        }

        /// <summary>
        /// ソート条件を作成する
        /// </summary>
        /// <returns>ソート条件</returns>
        private static string GetSortString()
        {
            StringBuilder stb = new StringBuilder();

            // Sorting by FileType ascending puts folders (1) before files (2); no secondary order
            // is given.
            stb.Append("IIDMS.FileType ASC");

            return stb.ToString();
        }

        /// <summary>
        /// データテーブルの作成を行う
        /// </summary>
        /// <param name="absolutePath">絶対パス</param>
        /// <param name="fullTextSql">全文検索クエリ</param>
        /// <param name="isFullTextFlg">全文検索時true</param>
        /// <param name="conn">Connection</param>
        /// <returns>DataTable</returns>
        private static DataTable getDataTable(string absolutePath, string fullTextSql, bool isFullTextFlg, OleDbConnection conn,DtSearchItemTypeValue searchItemType)
        {
            // Runs three index queries into one DataSet: the sidecar .iwx attributes, the dt.iwn
            // folder files and the main document query. It then merges the results into the
            // document table that it returns.
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
            // The main query excludes .iwu and .iwn files, anything under a $Recycler.DT folder,
            // items of type folder and rows without a creation date. Attribute mode also excludes
            // .iwx files. Full text mode keeps them, so that content hits inside sidecars can be
            // mapped back to their files, and adds the full text condition.
            try
            {
                // 属性検索の場合は.iwxを除外する。ゴミ箱配下のアイテムは常に除外する。
                #region ① SQL
                string baseSql =
@"SELECT
					System.DateCreated
				,	System.DateModified
				,	System.FileExtension
				,	System.FileName
				,	System.ItemName
				,	System.ItemNameDisplay
				,	System.ItemType
				,	System.ItemUrl
				,	System.Size
				,	System.FileAttributes
				FROM
					systemindex
				WHERE
					SCOPE='file:" + Injection(absolutePath) + "'" + 
				(!isFullTextFlg ?
@"
				AND	System.FileExtension != '.iwx'" : string.Empty) +
@"
				AND	System.FileExtension != '.iwu'
				AND	System.FileExtension != '.iwn'
				AND	NOT(
					System.ItemUrl like '%/$Recycler.DT/%'
				OR	System.ItemUrl like '%/$Recycler.DT'	
				)
				" + (isFullTextFlg && !string.IsNullOrEmpty(fullTextSql) ? ("AND (" + fullTextSql+")") : "") + " AND NOT( System.ItemType = 'folder' ) AND System.DateCreated IS NOT NULL";
                #endregion  // ① SQL

                #region iwxのみのSQL
                // The sidecar query reads the Selnevel.elroVo columns of .iwx files in the same
                // scope, and MergeTableData copies them onto the file each sidecar belongs to. The
                // merge reads Annotation1 onward up to MAX_ANNOTATION_ITEM_NO from these rows, so
                // this list must select at least that many.
                string iwxAdd =
@"SELECT
					System.ItemUrl
				,	""Selnevel.elroVo.Title""
				,	""Selnevel.elroVo.Text1""
				,	""Selnevel.elroVo.Text2""
				,	""Selnevel.elroVo.Text3""
				,	""Selnevel.elroVo.Text4""
				,	""Selnevel.elroVo.Text5""
				,	""Selnevel.elroVo.Comment""
				,	""Selnevel.elroVo.DateTime""
				,	""Selnevel.elroVo.Double1""
				,	""Selnevel.elroVo.Double2""
				,	""Selnevel.elroVo.HasAnnotation""
				,	""Selnevel.elroVo.Annotation1""
				,	""Selnevel.elroVo.Annotation2""
				,	""Selnevel.elroVo.Annotation3""
				,	""Selnevel.elroVo.Annotation4""
				,	""Selnevel.elroVo.Annotation5""
				,	""Selnevel.elroVo.Annotation6""
				,	""Selnevel.elroVo.Annotation7""
				,	""Selnevel.elroVo.Annotation8""
				,	""Selnevel.elroVo.Annotation9""
				,	""Selnevel.elroVo.Annotation10""
				,	""Selnevel.elroVo.Annotation11""
				,	""Selnevel.elroVo.Annotation12""
				,	""Selnevel.elroVo.Annotation13""
				,	""Selnevel.elroVo.Annotation14""
				,	""Selnevel.elroVo.Annotation15""
				,	""Selnevel.elroVo.Annotation16""
				,	""Selnevel.elroVo.Annotation17""
				,	""Selnevel.elroVo.Annotation18""
				,	""Selnevel.elroVo.Annotation19""
				,	""Selnevel.elroVo.Annotation20""
				,	""Selnevel.elroVo.Annotation21""
				,	""Selnevel.elroVo.Annotation22""
				,	""Selnevel.elroVo.Annotation23""
				,	""Selnevel.elroVo.Annotation24""
				,	""Selnevel.elroVo.Annotation25""
				,	""Selnevel.elroVo.Annotation26""
				,	""Selnevel.elroVo.Annotation27""
				,	""Selnevel.elroVo.Annotation28""
				,	""Selnevel.elroVo.Annotation29""
				,	""Selnevel.elroVo.Annotation30""
				,	""Selnevel.elroVo.Annotation31""
				,	""Selnevel.elroVo.Annotation32""
				,	""Selnevel.elroVo.Annotation33""
				,	""Selnevel.elroVo.Annotation34""
				,	""Selnevel.elroVo.Annotation35""
				,	""Selnevel.elroVo.Annotation36""
				,	""Selnevel.elroVo.Annotation37""
				,	""Selnevel.elroVo.Annotation38""
				,	""Selnevel.elroVo.Annotation39""
				,	""Selnevel.elroVo.Annotation40""
				,	""Selnevel.elroVo.Annotation41""
				,	""Selnevel.elroVo.Annotation42""
				,	""Selnevel.elroVo.Annotation43""
				,	""Selnevel.elroVo.Annotation44""
				,	""Selnevel.elroVo.Annotation45""
				,	""Selnevel.elroVo.Annotation46""
				,	""Selnevel.elroVo.Annotation47""
				,	""Selnevel.elroVo.Annotation48""
				,	""Selnevel.elroVo.Annotation49""
				,	""Selnevel.elroVo.Annotation50"" 
				,	System.DateModified
                ,	""Selnevel.elroVo.MemoColor"" 
                ,	""Selnevel.elroVo.HasMemo"" 
				,	""Selnevel.elroVo.TotalPages"" 
				FROM
					systemindex
				WHERE
					SCOPE='file:" + Injection(absolutePath) + @"'
				AND	(System.FileExtension = '.iwx') AND System.DateCreated IS NOT NULL";
                #endregion

                #region フォルダのSQL
                // The folder query finds dt.iwn files; setIwzf uses the parent folder of each one
                // to give that folder a color and a modification time.
                string dtiwnAdd =
@"SELECT
					System.ItemUrl
				,	""Selnevel.elroVo.FolderColor""
				,	System.DateModified
				FROM
					systemindex
				WHERE
					SCOPE='file:" + Injection(absolutePath) + @"'
				AND	(System.FileName = 'dt.iwn') AND System.DateCreated IS NOT NULL";
                #endregion

                DataTable ret = null;
                using (DataSet ds = new DataSet())
                {
                    // The invariant locale keeps the string comparisons in the later
                    // DataTable.Select calls independent of the user's culture.
                    ds.Locale = CultureInfo.InvariantCulture;

                    // The sidecar rows get the same item type filter as the documents they belong
                    // to.
                    baseSql = addFileFolderCondition(baseSql,searchItemType);

                    iwxAdd = addFileFolderCondition(iwxAdd, searchItemType);

                    DtSearchItemTypeValue fsdSearchItemType;

                    // The dt.iwn query gets the opposite filter: FOLDER becomes DOCUMENT and
                    // DOCUMENT becomes FOLDER, because a folder search must find the dt.iwn files
                    // inside the folders rather than the folders themselves.
                    switch (searchItemType)
                    {
                        case DtSearchItemTypeValue.FOLDER:
                            fsdSearchItemType = DtSearchItemTypeValue.DOCUMENT;
                            break;
                        case DtSearchItemTypeValue.DOCUMENT:
                            fsdSearchItemType = DtSearchItemTypeValue.FOLDER;
                            break;
                        default:
                            fsdSearchItemType = searchItemType;
                            break;
                    }

                    dtiwnAdd = addFileFolderCondition(dtiwnAdd, fsdSearchItemType);

                    DataTable iwzDataTable = null;
                    DataTable iwzfDataTable = null;
                    using (OleDbDataAdapter iwzAdapter = new OleDbDataAdapter(iwxAdd, conn))
                    {
                        using (OleDbDataAdapter iwzfAdapter = new OleDbDataAdapter(dtiwnAdd, conn))
                        {
                            try
                            {
                                // The sidecar and folder queries run before the main one. A
                                // failure in either is rethrown as InvalidOperationException,
                                // which the callers treat as the index not being usable.
                                s_logger.LogComment(4u, "Execute Wds[IwzSql]=\"" + iwxAdd + "\"", null);
                                iwzAdapter.Fill(ds, "IWZ");
                                iwzDataTable = ds.Tables["IWZ"];
                            }
                            catch (System.Exception e)
                            {
                                s_logger.LogComment(4u, "WSearch Service is stopped. Shift to search fsd. Happen at 'IWZ'.");
                                s_logger.LogErrorException(e);
                                throw new InvalidOperationException("PropertyDescription(iwz) is not installed.", e);
                            }
                            try
                            {
                                s_logger.LogComment(4u, "Execute Wds[IwzfSql]=\"" + dtiwnAdd + "\"", null);
                                iwzfAdapter.Fill(ds, "IWZF");
                                iwzfDataTable = ds.Tables["IWZF"];
                            }
                            catch (System.Exception e)
                            {
                                s_logger.LogComment(4u, "WSearch Service is stopped. Shift to search fsd. Happen at 'IWZF'.");
                                s_logger.LogErrorException(e);
                                throw new InvalidOperationException("PropertyDescription(iwzf) is not installed.", e);
                            }
                            using (OleDbDataAdapter docAdapter = new OleDbDataAdapter(baseSql, conn))
                            {
                                try
                                {
                                    s_logger.LogComment(4u, "Execute Wds[BasicSql]=\"" + baseSql + "\"", null);
                                    docAdapter.Fill(ds, "DOC");
                                    ret = ds.Tables["DOC"];
                                }
                                catch (System.Exception e)
                                {
                                    // A failure of the main query is also mapped to
                                    // InvalidOperationException, so any of the three index
                                    // failures leads to the same empty result or file system
                                    // fallback in the callers.
                                    s_logger.LogComment(4u, "WSearch's basic query has failed. It's serious failure.");
                                    s_logger.LogErrorException(e);
                                    throw new InvalidOperationException("WSearch's basic query has failed. ", e);
                                }

                                // The merge must come before the re-fetch, because
                                // fullTextSearch3rdQuery relies on the helper columns and sidecar
                                // attributes that the merge adds.
                                MergeTableData(ret, iwzDataTable, iwzfDataTable);

                                if (isFullTextFlg)
                                {// 文字列を指定した場合は、iwsが表示不可になるので、もう一度再取得。
                                    // Only full text results can contain .iwx rows, since the main
                                    // query drops them in attribute mode. The re-fetch turns
                                    // sidecar-only hits into rows for their files.
                                    fullTextSearch3rdQuery(absolutePath, ret, conn);
                                }

                                // Runs last, so it also sees the modification times of rows
                                // rewritten by the re-fetch.
                                AdjustModifiedData(ret);
                            }
                        }
                    }
                }

                return ret;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 追加条件を作成する
        /// </summary>
        private static string addFileFolderCondition(string i_baseSql, DtSearchItemTypeValue i_searchItemValue)
        {
            // DOCUMENT appends a clause excluding Directory rows and FOLDER one keeping only them,
            // both after the existing WHERE conditions. Other values leave the query unchanged.
            if (i_searchItemValue == DtSearchItemTypeValue.DOCUMENT)
            {
                return i_baseSql + " AND NOT(System.ItemType='Directory')"; 
            }
            else if (i_searchItemValue == DtSearchItemTypeValue.FOLDER)
            {
                return i_baseSql + " AND (System.ItemType='Directory')"; 
            }

            return i_baseSql;
        }

        #region MergeTableData

        /// <summary>
        /// カラムを破棄する
        /// </summary>
        /// <param name="disposeData"></param>
        private static void dataColumnDispose(DataColumn disposeData)
        {
            if (null != disposeData)
            {
                disposeData.Dispose();
            }
        }

        /// <summary>
        /// WDS検索で得られた戻りを詰めなおす
        /// </summary>
        /// <param name="io_docTable"></param>
        /// <param name="i_iwzTable"></param>
        /// <param name="i_iwzfTable"></param>
        private static void MergeTableData(DataTable io_docTable, DataTable i_iwzTable, DataTable i_iwzfTable)
        {
            // Adds helper columns, fills them row by row and indexes the rows by URL. It then adds
            // the sidecar attribute columns, copies each .iwx row's values onto the rows of its
            // file and applies the dt.iwn folder data.
            Type stringType = typeof(string);
            #region データテーブルを作る上で必要な変数宣言
            // 追加するカラム
            DataColumn fileType = null;
            DataColumn filePureName = null;
            DataColumn absolutePath = null;
            DataColumn dateCreatedTicks = null;
            DataColumn dateModifiedTicks = null;
            DataColumn isHiddenColumn = null;
            try
            {
                // FileType, the pure name, the absolute path, the two rounded tick columns and
                // IsHidden are what GetSearchResult and GetDataSetColumnName use for filtering,
                // sorting and paging.
                fileType = new DataColumn("IIDMS.FileType", typeof(byte));
                filePureName = new DataColumn("IIDMS.FilePureName", typeof(string));
                absolutePath = new DataColumn("IIDMS.AbsolutePath", typeof(string));
                dateCreatedTicks = new DataColumn("IIDMS.DateCreatedTicks", typeof(long));
                dateModifiedTicks = new DataColumn("IIDMS.DateModifiedTicks", typeof(long));
                isHiddenColumn = new DataColumn("IIDMS.IsHidden", typeof(byte));
                io_docTable.Columns.AddRange(new DataColumn[] { fileType, filePureName, absolutePath, dateCreatedTicks, dateModifiedTicks, isHiddenColumn });
            }
            finally
            {
                dataColumnDispose(fileType);
                dataColumnDispose(filePureName);
                dataColumnDispose(absolutePath);
                dataColumnDispose(dateCreatedTicks);
                dataColumnDispose(dateModifiedTicks);
                dataColumnDispose(isHiddenColumn);
            }

            // 再検索でヒットさせるリスト（PATH_URI）
            IList<string> needSecondSearchUrlList = new List<string>();
            // IndexにURLを指定すると速いため、値とIndexをDictionaryに保持する。
            Dictionary<string, IList<int>> docIndexDic = new Dictionary<string, IList<int>>(io_docTable.Rows.Count);
            #endregion

            for (int i = 0; i < io_docTable.Rows.Count; i++)
            {
                // setRecordData2nd fills this row's helper columns before its URL is indexed.
                setRecordData2nd(io_docTable.Rows[i], needSecondSearchUrlList);

                // .iwxの場合の対応
                string itemUrl = io_docTable.Rows[i]["System.ItemUrl"] as string;
                if (itemUrl.EndsWith(".iwx", StringComparison.OrdinalIgnoreCase))
                {
                    // A sidecar URL loses its last extension, so file:C:/d/a.pdf.iwx is indexed
                    // under file:C:/d/a.pdf next to the file's own row, and in full text mode both
                    // rows share one key.
                    itemUrl = itemUrl.Substring(0, itemUrl.LastIndexOf(".", StringComparison.OrdinalIgnoreCase));
                }

                if (!(null == itemUrl))
                {
                    IList<int> list;
                    // A key can map to several row indices, as it does for a file and its sidecar.
                    if (docIndexDic.TryGetValue(itemUrl, out list))
                    {
                        list.Add(i);
                    }
                    else
                    {
                        list = new List<int>();
                        list.Add(i);
                    }
                    docIndexDic[itemUrl] = list;
                }
            }
            // Rows whose URL lies below any URL in the list are marked hidden; the list is the one
            // handed to setRecordData2nd while the rows were prepared.
            removeHiddenAndSystemItem(io_docTable, isHiddenColumn, needSecondSearchUrlList);

            #region データテーブルを作る上で必要な変数宣言
            // dt.iwxの情報格納
            DataColumn extensionTitleColumn = null;
            DataColumn extensionText1Column = null;
            DataColumn extensionText2Column = null;
            DataColumn extensionText3Column = null;
            DataColumn extensionText4Column = null;
            DataColumn extensionText5Column = null;
            DataColumn extensionCommentColumn = null;
            DataColumn extensionDateTimeColumn = null;
            DataColumn extensionDateTimeTicksColumn = null;
            DataColumn extensionDouble1Column = null;
            DataColumn extensionDouble2Column = null;
            DataColumn extensionHasAnnotationColumn = null;
            DataColumn extensionMemoColumn = null;
            DataColumn extensionHasMemoColumn = null;
            DataColumn extensionTotalPages = null;
            try
            {
                extensionTitleColumn = new DataColumn("Selnevel.elroVo.Title", stringType);
                extensionText1Column = new DataColumn("Selnevel.elroVo.Text1", stringType);
                extensionText2Column = new DataColumn("Selnevel.elroVo.Text2", stringType);
                extensionText3Column = new DataColumn("Selnevel.elroVo.Text3", stringType);
                extensionText4Column = new DataColumn("Selnevel.elroVo.Text4", stringType);
                extensionText5Column = new DataColumn("Selnevel.elroVo.Text5", stringType);
                extensionCommentColumn = new DataColumn("Selnevel.elroVo.Comment", stringType);
                extensionDateTimeColumn = new DataColumn("Selnevel.elroVo.DateTime", typeof(DateTime));
                extensionDateTimeTicksColumn = new DataColumn("IIDMS.Selnevel.elroVo.DateTime", typeof(long));
                extensionDouble1Column = new DataColumn("Selnevel.elroVo.Double1", typeof(double));
                extensionDouble2Column = new DataColumn("Selnevel.elroVo.Double2", typeof(double));
                extensionHasAnnotationColumn = new DataColumn("Selnevel.elroVo.HasAnnotation", typeof(bool));
                extensionMemoColumn = new DataColumn("Selnevel.elroVo.MemoColor", stringType);
                extensionHasMemoColumn = new DataColumn("Selnevel.elroVo.HasMemo", typeof(bool));
                extensionTotalPages = new DataColumn("Selnevel.elroVo.TotalPages", typeof(long));

                // One string column is added for each annotation number from 1 to
                // MAX_ANNOTATION_ITEM_NO, named by GetItemPropertyAnnotationName. The copy below
                // reads sidecar columns Annotation1 onward up to the same count.
                int annotationCount = MAX_ANNOTATION_ITEM_NO;
                var extensionAnnotationColumn = new DataColumn[annotationCount];
                for (int i = 0; i < annotationCount; i++)
                {
                    extensionAnnotationColumn[i] = new DataColumn(CDtItemDefineLocal.GetItemPropertyAnnotationName(i + 1), stringType);
                }

                DataColumn extensionFolderColorColumn = new DataColumn("Selnevel.elroVo.FolderColor", typeof(Color));
                DataColumn iwzDateModifiedTicksColumn = new DataColumn("IIDMS.IwzDateModifiedTicks", typeof(long));
                DataColumn iwzDateModifiedColumn = new DataColumn("IIDMS.IwzDateModified", typeof(DateTime));
                #endregion データテーブルを作る上で必要な変数宣言

                #region カラムを足す
                io_docTable.Columns.AddRange(new DataColumn[] {
                    extensionTitleColumn,
                    extensionText1Column,
                    extensionText2Column,
                    extensionText3Column,
                    extensionText4Column,
                    extensionText5Column,
                    extensionCommentColumn,
                    extensionDateTimeColumn,
                    extensionDateTimeTicksColumn,
                    extensionDouble1Column,
                    extensionDouble2Column,
                } );
                io_docTable.Columns.AddRange(extensionAnnotationColumn);
                io_docTable.Columns.Add(extensionFolderColorColumn);
                io_docTable.Columns.Add(extensionHasAnnotationColumn);
                io_docTable.Columns.Add(iwzDateModifiedTicksColumn);
                io_docTable.Columns.Add(iwzDateModifiedColumn);
                io_docTable.Columns.Add(extensionHasMemoColumn);
                io_docTable.Columns.Add(extensionMemoColumn);
                io_docTable.Columns.Add(extensionTotalPages);
                #endregion カラムを足す

                #region 各データを入れる
                // Without a sidecar table nothing is copied, and the added columns keep DBNull.
                if (null != i_iwzTable)
                {
                    for (int i = 0; i < i_iwzTable.Rows.Count; i++)
                    {
                        DataRow iwzRow = i_iwzTable.Rows[i];
                        string url = iwzRow["System.ItemUrl"] as string;
                        if (null != url)
                        {
                            // Like the document rows, the sidecar URL loses its last extension to
                            // find its file's key.
                            url = url.Substring(0, url.LastIndexOf(".", StringComparison.OrdinalIgnoreCase));
                            IList<int> list;

                            DataRow page = null;
                            if (docIndexDic.TryGetValue(url, out list))
                            {
                                foreach (int j in list)
                                {
                                    page = io_docTable.Rows[j];
                                    // The StartsWith test accepts the file row and, in full text
                                    // mode, the sidecar row as well, so both carry the attributes.
                                    if ((page["System.ItemUrl"] as string).StartsWith(url, StringComparison.OrdinalIgnoreCase))
                                    {
                                        page[extensionTitleColumn] = iwzRow["Selnevel.elroVo.Title"];
                                        page[extensionText1Column] = iwzRow["Selnevel.elroVo.Text1"];
                                        page[extensionText2Column] = iwzRow["Selnevel.elroVo.Text2"];
                                        page[extensionText3Column] = iwzRow["Selnevel.elroVo.Text3"];
                                        page[extensionText4Column] = iwzRow["Selnevel.elroVo.Text4"];
                                        page[extensionText5Column] = iwzRow["Selnevel.elroVo.Text5"];
                                        page[extensionCommentColumn] = iwzRow["Selnevel.elroVo.Comment"];
                                        page[extensionDateTimeColumn] = iwzRow["Selnevel.elroVo.DateTime"];
                                        // The sidecar DateTime also gets a rounded tick copy, for
                                        // the non-strict date search mapped in
                                        // GetDataSetColumnName.
                                        object tmp = iwzRow["Selnevel.elroVo.DateTime"];
                                        if (!(tmp is DBNull))
                                        {
                                            page[extensionDateTimeTicksColumn] = GetRoundTicks((DateTime)tmp);
                                        }
                                        page[extensionDouble1Column] = iwzRow["Selnevel.elroVo.Double1"];
                                        page[extensionDouble2Column] = iwzRow["Selnevel.elroVo.Double2"];
                                        page[extensionHasAnnotationColumn] = iwzRow["Selnevel.elroVo.HasAnnotation"];

                                        // If any annotation is set, the unset ones become empty
                                        // strings; if none is set, every annotation column stays
                                        // DBNull. With only Annotation3 set, Annotation3 keeps its
                                        // value and the other columns get empty strings.
                                        bool hasAnyAnnotation = false;
                                        for (int index = 0; index < extensionAnnotationColumn.Length; index++)
                                        {
                                            tmp = iwzRow["Selnevel.elroVo.Annotation" + (index + 1)];
                                            if (!(tmp is DBNull))
                                            {
                                                hasAnyAnnotation = true;
                                                break;
                                            }
                                        }

                                        for (int index = 0; index < extensionAnnotationColumn.Length; index++)
                                        {
                                            tmp = iwzRow["Selnevel.elroVo.Annotation" + (index + 1)];
                                            if (tmp is DBNull)
                                            {
                                                if (hasAnyAnnotation)
                                                {
                                                    tmp = string.Empty;
                                                }
                                                else
                                                {
                                                    continue;
                                                }
                                            }
                                            page[extensionAnnotationColumn[index]] = tmp;
                                        }

                                        // The sidecar's modification time is kept for
                                        // AdjustModifiedData, which lets a newer sidecar date
                                        // replace the file's date. The cast requires the sidecar
                                        // row to have a DateModified.
                                        page[iwzDateModifiedTicksColumn] = GetRoundTicks((DateTime)iwzRow["System.DateModified"]);
                                        page[iwzDateModifiedColumn] = (DateTime)iwzRow["System.DateModified"];

                                        // メモ情報
                                        page[extensionMemoColumn] = iwzRow["Selnevel.elroVo.MemoColor"];
                                        page[extensionHasMemoColumn] = iwzRow["Selnevel.elroVo.HasMemo"];
                                        page[extensionTotalPages] = iwzRow["Selnevel.elroVo.TotalPages"];

                                    }
                                }
                            }
                        }
                    }
                }

                // Folder data is applied through the same URL index, after the sidecar copy.
                setIwzf(io_docTable, i_iwzfTable, extensionFolderColorColumn, iwzDateModifiedTicksColumn, docIndexDic);
                #endregion 各データを入れる
            }
            finally
            {
                dataColumnDispose(extensionTitleColumn);
                dataColumnDispose(extensionText1Column);
                dataColumnDispose(extensionText2Column);
                dataColumnDispose(extensionText3Column);
                dataColumnDispose(extensionText4Column);
                dataColumnDispose(extensionText5Column);
                dataColumnDispose(extensionCommentColumn);
                dataColumnDispose(extensionDateTimeColumn);
                dataColumnDispose(extensionDateTimeTicksColumn);
                dataColumnDispose(extensionDouble1Column);
                dataColumnDispose(extensionDouble2Column);
                dataColumnDispose(extensionHasAnnotationColumn);
                dataColumnDispose(extensionMemoColumn);
                dataColumnDispose(extensionHasMemoColumn);
                dataColumnDispose(extensionTotalPages);
            }
        }

        /// <summary>
        /// iwxファイルに対応する本体ファイルのうち、検索結果にないもののリストを作成する
        /// </summary>
        /// <param name="io_docTable"></param>
        /// <returns></returns>
        private static IList<string> getRequestUrls(DataTable io_docTable)
        {
            List<string> ret = new List<string>();

            string iwx = ".iwx";
            // The filter uses 'iwx' without a dot because setRecordData2nd has already removed the
            // leading dot from System.FileExtension.
            foreach (DataRow row in io_docTable.Select("System.FileExtension='iwx'"))
            {
                string url = (string)row["System.ItemUrl"];
                if (url.EndsWith(iwx, StringComparison.OrdinalIgnoreCase))
                {
                    string directoryUrl = url.Substring(0, url.Length - iwx.Length);

                    // The file URL is the sidecar URL minus .iwx. It is requested only when no row
                    // has exactly that URL, which means the sidecar matched the full text
                    // condition but the file did not. A row file:C:/d/a.pdf.iwx with no
                    // file:C:/d/a.pdf row adds file:C:/d/a.pdf.
                    if (io_docTable.Select("System.ItemUrl='" + Injection(directoryUrl) + "'").Length == 0)
                    {
                        ret.Add(directoryUrl);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// データの追加/修正を行う
        /// </summary>
        /// <param name="i_adjustRow">修正する対象行</param>
        /// <param name="i_deleteList">削除対象行</param>
        private static void setRecordData2nd(DataRow i_adjustRow, IList<string> i_deleteList)
        {
            // Derives the helper column values of one merged row from its index columns and marks
            // the row as visible.
            s_logger.LogComment(4u, "i_deleteList.Count={0}", i_deleteList.Count);

            // Rows without an item type keep DBNull helper columns, IsHidden included, so
            // GetSearchResult's IsHidden=0 filter drops them later.
            if (i_adjustRow["System.ItemType"] is DBNull)
            {
                s_logger.LogComment(4u, "##[System.ItemType] is DBNull !!!##", null);
                s_logger.LogComment(4u, "##[System.ItemUrl]=(" + i_adjustRow["System.ItemUrl"] + ")", null);
                return;
            }

            // "Directory" gives FileType 1 and anything else gives 2; the comparison is
            // case-sensitive.
            bool isDirectory = ((string)i_adjustRow["System.ItemType"]).Equals("Directory");

            if (isDirectory)
            {
                i_adjustRow["IIDMS.FileType"] = 1;
            }
            else
            {
                i_adjustRow["IIDMS.FileType"] = 2;
            }

            // Files lose their last extension in the pure name, so report.v2.pdf becomes
            // report.v2. Folders keep the whole display name, and names without a dot are kept as
            // they are.
            string itemNameDisplay = i_adjustRow["System.ItemNameDisplay"] as string;
            if (null != itemNameDisplay)
            {
                // フォルダーの場合は.iwdが含まれているかもしれないので、そのままセットする
                if (isDirectory)
                {
                    i_adjustRow["IIDMS.FilePureName"] = itemNameDisplay;
                }
                else
                {
                    // .が入っていなければ破棄しない
                    if (!itemNameDisplay.Contains("."))
                    {
                        i_adjustRow["IIDMS.FilePureName"] = itemNameDisplay;
                    }
                    else
                    {
                        i_adjustRow["IIDMS.FilePureName"] = itemNameDisplay.Substring(0, itemNameDisplay.LastIndexOf(".", StringComparison.OrdinalIgnoreCase));
                    }
                }
            }

            string itemUrl = i_adjustRow["System.ItemUrl"] as string;
            if (null != itemUrl)
            {
                if (isDirectory)
                {
                    // Substring(5) drops the five-character file: prefix of the item URL before
                    // the path goes to the folder or file info object, whose FullName is stored.
                    i_adjustRow["IIDMS.AbsolutePath"] = new CDtDirectoryInfo(itemUrl.Substring(5)).FullName;
                }
                else
                {
                    i_adjustRow["IIDMS.AbsolutePath"] = new CDtFileInfo(itemUrl.Substring(5)).FullName;
                }
            }

            if (i_adjustRow["System.FileExtension"] is string && null != i_adjustRow["System.FileExtension"])
            {
                // The leading dot is removed, so .pdf becomes pdf, and later filters such as
                // System.FileExtension='iwx' depend on this form. A value without a dot is left
                // alone, so running this again on a rewritten row in fullTextSearch3rdQuery gives
                // the same form.
                string fileExtension = (string)i_adjustRow["System.FileExtension"];
                if (fileExtension.StartsWith(".", StringComparison.OrdinalIgnoreCase))
                {
                    i_adjustRow["System.FileExtension"] = fileExtension.Substring(1);
                }
            }

            // The queries require System.DateCreated to be non-null, so the cast finds a value,
            // which is stored as whole-second ticks.
            if (i_adjustRow["System.DateCreated"] != null)
            {
                DateTime dateCreated = (DateTime)i_adjustRow["System.DateCreated"];
                i_adjustRow["IIDMS.DateCreatedTicks"] = GetRoundTicks(dateCreated);
            }

            if (!(i_adjustRow["System.DateModified"] is DBNull))
            {
                DateTime dateModified = (DateTime)i_adjustRow["System.DateModified"];
                i_adjustRow["IIDMS.DateModifiedTicks"] = GetRoundTicks(dateModified);
            }

            // IsHidden is reset to 0 on each call that gets this far. A sidecar row rewritten as
            // its file therefore stays visible, because its extension no longer reads iwx when the
            // final hiding loop runs.
            i_adjustRow["IIDMS.IsHidden"] = 0;
        }

        /// <summary>
        /// 全文検索の際の2回目の検索を行う
        /// </summary>
        /// <param name="absolutePath">絶対パス</param>
        /// <param name="io_docTable">修正するテーブル</param>
        /// <param name="conn">Connection</param>
        private static void fullTextSearch3rdQuery(string absolutePath, DataTable io_docTable, OleDbConnection conn)
        {
            // For files whose sidecar matched but which are missing from the results, fetches the
            // files from the index in batches. It rewrites each matching sidecar row as its file's
            // row, keeping the attributes the merge copied, and afterwards hides every row still
            // marked iwx.
            IList<string> reqUrlList = getRequestUrls(io_docTable);

            IList<string> deleteList = new List<string>();
            if (reqUrlList.Count > 0)
            {
                #region try
                try
                {
                    // PATH_URIは長さで区切る。Select文（iwx再取得）
                    int startIndex = 0;
                    // URL conditions are batched so that the query text stays below a length limit
                    // that starts at 61,440 characters and is halved after each failed query. From
                    // 61,440 the limits run 30,720, 15,360, 7,680, 3,840 and 1,920. The sixth
                    // failure, which would give 960, is at or below 1,024 and rethrows.
                    int searchUrlMaxLength = 1024 * 60;
                    int url_min_length = 1024;
                    while (true)
                    {
                        // tmpStartIndex remembers where this batch began, so that a failed batch
                        // can be retried from the same URL with the smaller limit.
                        int tmpStartIndex = startIndex;
                        StringBuilder sbstr = new StringBuilder();
                        // dt.iwx用FSD取得
                        sbstr.Append(@"SELECT
						System.DateCreated
					,	System.DateModified
					,	System.FileExtension
					,	System.FileName
					,	System.ItemName
					,	System.ItemNameDisplay
					,	System.ItemType
					,	System.ItemUrl
					,	System.Size
					,	System.FileAttributes
					FROM
						systemindex
					WHERE
						SCOPE='file:").Append(Injection(absolutePath)).Append(@"' AND System.DateCreated IS NOT NULL AND (");
                        string condition = string.Empty;
                        for (int i = startIndex; i < reqUrlList.Count; i++)
                        {
                            string condNew = condition + Environment.NewLine + " System.ItemUrl='" + Injection(reqUrlList[i]) + "' OR ";

                            // A URL is added only while the text stays under the limit. On
                            // overflow the batch ends before that URL, and the next batch starts
                            // at it.
                            if (condNew.Length >= searchUrlMaxLength)
                            { // 長さの上限を超えそうだったのでやめる(前の生成条件で打ち止め)
                                // After Trim the text ends in "OR", and dropping two characters
                                // removes it. So "... System.ItemUrl='u' OR" becomes "...
                                // System.ItemUrl='u' " before the closing parenthesis.
                                condition = condition.Trim();
                                // 最後の"OR"を除去
                                condition = condition.Substring(0, condition.Length - 2);
                                condition += ")";
                                sbstr.Append(condition);
                                startIndex = i;
                                break;
                            }
                            else
                            {
                                condition = condNew;
                            }

                            // At the end of the list, startIndex is set to the last index, which
                            // the check after the query uses to leave the loop.
                            if (i == (reqUrlList.Count - 1))
                            { // リストの終端に到達
                                condition = condition.Trim();
                                // 最後の"OR"を除去
                                condition = condition.Substring(0, condition.Length - 2);
                                condition += ")";
                                sbstr.Append(condition);
                                startIndex = i;
                            }
                        }

                        using (OleDbDataAdapter reqDocAdapter = new OleDbDataAdapter(sbstr.ToString(), conn))
                        {
                            using (DataSet reqDocs = new DataSet())
                            {
                                reqDocs.Locale = CultureInfo.InvariantCulture;
                                try
                                {
                                    s_logger.LogComment(4u, "Execute Wds[ReqDoc]=\"" + sbstr.ToString() + "\"", null);
                                    reqDocAdapter.Fill(reqDocs, "REQDOC");
                                }
                                catch
                                {// エラーの場合は、一段階小さくして、再度やる。url長さ1024以下ならエラー。
                                    // Any failure of this query, whatever its cause, is handled as
                                    // if the query text were too long.
                                    searchUrlMaxLength = searchUrlMaxLength / 2;
                                    if (searchUrlMaxLength <= url_min_length)
                                    {
                                        throw;
                                    }
                                    startIndex = tmpStartIndex;
                                    continue;
                                }
                                DataTable reqDoc = reqDocs.Tables["REQDOC"];


                                string iwx = ".iwx";
                                foreach (DataRow row in reqDoc.Rows)
                                {
                                    // Each fetched file row is matched to the sidecar row at its
                                    // URL plus .iwx and checked again ignoring case. That row then
                                    // takes the file's index columns, its URL included, while the
                                    // sidecar attributes copied by the merge stay.
                                    foreach (DataRow match in io_docTable.Select("System.ItemUrl='" + Injection((String)row["System.ItemUrl"]) + iwx + "'"))
                                    {
                                        if ((match["System.ItemUrl"] as string).StartsWith((String)row["System.ItemUrl"] + iwx, StringComparison.OrdinalIgnoreCase))
                                        {
                                            match["System.DateCreated"] = row["System.DateCreated"];
                                            match["System.DateModified"] = row["System.DateModified"];
                                            match["System.FileExtension"] = row["System.FileExtension"];
                                            match["System.FileName"] = row["System.FileName"];
                                            match["System.ItemName"] = row["System.ItemName"];
                                            match["System.ItemNameDisplay"] = row["System.ItemNameDisplay"];
                                            match["System.ItemType"] = row["System.ItemType"];
                                            match["System.ItemUrl"] = row["System.ItemUrl"];
                                            match["System.Size"] = row["System.Size"];
                                            match["System.FileAttributes"] = row["System.FileAttributes"];
                                            // 以下は、最期はmatchを見ている。
                                            setRecordData2nd(match, deleteList);
                                        }
                                    }
                                }
                            }
                        }

                        // 大きなテーブルを消して、GC回収を促す
                        GC.Collect();

                        // The loop ends after the batch that reached the end of the list has been
                        // processed.
                        if (startIndex == (reqUrlList.Count - 1))
                        {
                            break;
                        }
                    }
                }
                catch (CDtDMSException)
                {
                    throw;
                }
                catch (System.Exception e)
                {
                    // CDtDMSException passes through and other errors are wrapped in one. The
                    // result is not an InvalidOperationException, so the callers' catch blocks do
                    // not turn it into an empty result.
                    throw CDtDMSException.NewInstance("Error had occurred while processing the fulltextsearch.",e);
                }
                #endregion
            }
            // .iwxファイルは非表示にする
            foreach (DataRow allHits in io_docTable.Select("System.FileExtension='iwx'"))
            {
                // Sidecar rows not rewritten as a file are hidden; where their file's row exists,
                // the merge has already copied their attributes onto it.
                allHits["IIDMS.IsHidden"] = 1;

            }
        }

        /// <summary>
        /// iwxの更新日時を詰める
        /// </summary>
        /// <param name="i_docTable">修正するTable</param>
        private static void AdjustModifiedData(DataTable i_docTable)
        {
            // IwzDateModified holds the sidecar's modification time. When it is newer than the
            // item's own time, both the date and its tick column take the sidecar's value, so an
            // attribute edit counts as a change to the file. Rows without a sidecar time do not
            // match the filter.
            string filterSql = "IIDMS.IwzDateModified > System.DateModified";

            foreach (DataRow row in i_docTable.Select(filterSql))
            {
                row["IIDMS.DateModifiedTicks"] = row["IIDMS.IwzDateModifiedTicks"];
                row["System.DateModified"] = row["IIDMS.IwzDateModified"];
            }
        }

        /// <summary>
        /// 不要なアイテムを非表示にする
        /// </summary>
        /// <param name="io_docTable">検索結果</param>
        /// <param name="isHiddenColumn">非表示データ</param>
        /// <param name="deleteList">削除すべきURL</param>
        private static void removeHiddenAndSystemItem(DataTable io_docTable, DataColumn isHiddenColumn, IList<string> deleteList)
        {
            // .iwxに対応した文字列結合で検索に対応
            for (int i = 0; i < deleteList.Count; i++)
            {
                // LIKE finds candidates below each URL, and StartsWith on the URL plus a slash
                // confirms them. Rows under file:C:/d/a are hidden, but file:C:/d/ab is not.
                DataRow[] rows = io_docTable.Select("System.ItemUrl like '" + Injection(deleteList[i]) + "/%'");
                for (int j = 0; j < rows.Length; j++)
                {
                    if ((rows[j]["System.ItemUrl"] as string).StartsWith(deleteList[i] + @"/", StringComparison.OrdinalIgnoreCase))
                    {
                        rows[j][isHiddenColumn] = 1;
                    }
                }
            }
        }

        /// <summary>
        /// dt.iwnの情報を詰める
        /// </summary>
        /// <param name="io_docTable">修正するTable</param>
        /// <param name="i_iwzfTable">WDSで取得したテーブル</param>
        /// <param name="extensionFolderColorColumn">フォルダー色カラム</param>
        /// <param name="iwzDateModifiedTicksColumn">Dtiwn最終更新日カラム</param>
        private static void setIwzf(DataTable io_docTable, DataTable i_iwzfTable, DataColumn extensionFolderColorColumn,
            DataColumn iwzDateModifiedTicksColumn, Dictionary<string, IList<int>> i_docIndexDic)
        {
            // Applies each dt.iwn file to its parent folder's rows: the URL is cut at the last
            // slash, so file:C:/d/dt.iwn maps to file:C:/d.
            if (null != i_iwzfTable)
            {
                for (int i = 0; i < i_iwzfTable.Rows.Count; i++)
                {
                    DataRow iwzfRow = i_iwzfTable.Rows[i];
                    string url = iwzfRow["System.ItemUrl"] as string;
                    if (null != url)
                    {
                        url = url.Substring(0, url.LastIndexOf("/", StringComparison.OrdinalIgnoreCase));
                        IList<int> list;

                        DataRow page = null;
                        if (i_docIndexDic.TryGetValue(url, out list))
                        {
                            foreach (int j in list)
                            {
                                page = io_docTable.Rows[j];
                                if ((page["System.ItemUrl"] as string).StartsWith(url, StringComparison.OrdinalIgnoreCase))
                                {
                                    object tmp = null;
                                    // A string color is converted with the property converter;
                                    // when no string is present,
                                    // CDtItem.COLOR_PROPERTY_DEFAULT_VALUE is used.
                                    if (iwzfRow["Selnevel.elroVo.FolderColor"] is string)
                                    {
                                        tmp = CDtItemPropertyXmlConverter.ConvertStringToItemPropertyValue((string)iwzfRow["Selnevel.elroVo.FolderColor"], typeof(Color));
                                    }
                                    else
                                    {
                                        tmp = CDtItem.COLOR_PROPERTY_DEFAULT_VALUE;
                                    }
                                    page[extensionFolderColorColumn] = tmp;
                                    // Only the tick column receives the dt.iwn modification time
                                    // here.
                                    page[iwzDateModifiedTicksColumn] = GetRoundTicks((DateTime)iwzfRow["System.DateModified"]);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 1秒に満たないTicks数を0とし、Ticks数を返す
        /// </summary>
        /// <param name="value">DateTime</param>
        /// <returns>Ticks</returns>
        private static long GetRoundTicks(DateTime value)
        {
            // 10000000=1秒
            return value.Ticks - (value.Ticks % 10000000);
        }

        #endregion  // MergeTableData

        #region INJECTION対策

        /// <summary>
        /// SQLのCharcterクラス扱いの文字はエンコードして返す
        /// </summary>
        /// <param name="i_value">変換する文字列</param>
        /// <param name="i_encords">エンコード文字列</param>
        /// <returns>エンコードされた文字列</returns>
        private static string GetSqlCharEncord(string i_value, string[] i_encords)
        {
            // Brackets each occurrence of the given characters. Each pass finds the earliest match
            // at or after start and inserts [ before it and ] after it. With the index list, a_b%
            // becomes a[_]b[%], and [ itself becomes [[].
            int start = 0;
            while (true)
            {
                // Int32.MaxValue marks that no match was found in this pass.
                int index = Int32.MaxValue;
                for (int i = 0; i < i_encords.Length; i++)
                {
                    int tmpIndex = i_value.IndexOf(i_encords[i], start, StringComparison.OrdinalIgnoreCase);
                    if (tmpIndex != -1 && tmpIndex <= index)
                    {
                        index = tmpIndex;
                    }
                }

                if (index != Int32.MaxValue)
                {
                    i_value = i_value.Insert(index, "[");
                    i_value = i_value.Insert(index + 2, "]");
                    // The insert offsets assume one-character entries, as both encoding lists
                    // hold. start moves past the closing bracket, so the inserted brackets are not
                    // encoded again.
                    start = index + 3;
                }
                else
                {
                    break;
                }
            }
            return i_value;
        }

        /// <summary>
        /// シングルクォーテーションのエスケープ
        /// </summary>
        /// <param name="i_value">値</param>
        /// <returns>エスケープされたもの</returns>
        private static string Injection(string i_value)
        {
            // Doubles each single quote so that the value can sit inside a quoted SQL literal:
            // it's becomes it''s. The pattern is compiled anew on each call.
            Regex regex = new Regex("'", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            return regex.Replace( i_value , "''");
        }
        #endregion
    }
}
