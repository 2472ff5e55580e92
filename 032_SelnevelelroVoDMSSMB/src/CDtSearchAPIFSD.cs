/*
 * Routes attribute and simple searches for a network-drive cabinet to the database manager, to a
 * linear scan of the file system, or to both, chosen by the cabinet mode and the caller's i_usedDB
 * flag. Every search first rebuilds its condition, which in mode 0 expands an annotation condition
 * into 50 numbered ones, and then validates it. On the mixed route the condition is split into a
 * basic-property part for the file system and an extension-property part for the database. Both
 * parts run with no limit, and their hit lists are intersected or unioned by a location key that
 * ignores case and a trailing slash. A merged list is then paged with a plain numeric offset held
 * in io_pagingKey, while a search that reaches only one store pages itself. The capability
 * dictionary lives in a static field shared by all instances, and CabinetEnvironment has to be set
 * before direct searches run or capabilities are read.
 */
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Selnevel.elroVo.DMS.SMB
{
    /// <summary>
    /// 検索機能の実装クラスです.
    /// </summary>
    internal class CDtSearchAPIFSD : IDtSearchAPI
    {
        #region 型

        /// <summary>
        /// search api の option type
        /// </summary>
        private enum DtSMBSearchOption
        {
            /// <summary>
            /// 未定義の値
            /// </summary>
            None,
            /// <summary>
            /// 検索キャビネットがグリーン、含みモードまたは、ネットワークグリーンの場合
            /// 検索指定プロパティがすべてDBManagerにある場合
            /// </summary>
            DBManagerOnly,
            /// <summary>
            /// 検索キャビネットが含みモードで、かつネットワークグリーン、
            /// かつ検索指定プロパティが「component」のみ（ファイルフォルダの場合あり）
            /// か検索制限プロパティでない場合
            /// </summary>
            DBManagerWithFileSystem,
            /// <summary>
            /// 検索キャビネットが含みモードで、かつネットワークグリーン、かつ検索子フォルダ含む、OS全文検索の場合
            /// </summary>
            FileSystemOnly
        }

        /// <summary>
        /// 検索条件をDBからの取得と、OSからの取得に分けたオブジェクト
        /// </summary>
        private class CDtDividedSearchCondition
        {
            /// <summary>検索条件（OSから取得）</summary>
            internal CDtSearchCondition FSDSearchCondition { get; set; }

            /// <summary>検索条件（DBから取得）</summary>
            internal CDtSearchCondition DBMSearchCondition { get; set; }

            /// <summary>条件間のAND/OR</summary>
            internal string SearchRelation { get; set; }

            /// <summary>DB検索条件のうち、独自プロパティが指定されているか</summary>
            internal bool HasExPropCondition { get; set; }

            /// <summary>
            /// デバッグ出力を作成して返却します.
            /// </summary>
            /// <returns>デバッグ出力</returns>
            public override string ToString()
            {
                // Builds a one-line debug dump of the split condition so it can be logged; the
                // four fields are run together with only the bracket pairs between them, and a
                // null part prints as an empty bracket pair.
                StringBuilder ret = new StringBuilder();
                ret.Append("FSDSearchCondition=[").Append(this.FSDSearchCondition).Append("]");
                ret.Append("DBMSearchCondition=[").Append(this.DBMSearchCondition).Append("]");
                ret.Append("SearchRelation=[").Append(this.SearchRelation).Append("]");
                ret.Append("HasExPropCondition=[").Append(this.HasExPropCondition).Append("]");

                return ret.ToString();
            }
        }
        #endregion

        #region メンバー

        #region 定数
        
        /// <summary>
        /// (YesNoCheckboxで複数指定した場合の) 複数指定の上限
        /// </summary>
        protected const int MAX_ANNOTATION_ITEM_NO = 50;

        /// <summary>キャビネットモード（グリーン）</summary>
        private const int MODE_GREEN = 0;

        /// <summary>キャビネットモード（OpenFW）</summary>
        private const int MODE_OPENFW = 0;

        /// <summary>キャビネットモード（AutoDMS）</summary>
        private const int MODE_AUTO_DMS = 1;

        /// <summary>アノテーションプロパティ名</summary>
        private const string ITEM_ANNOTATION2 = "Selnevel.elroVo.Annotation";

        /// <summary>検索値の結合条件（AND）</summary>
        private const string SEARCH_OPERATOR_AND = "AND";

        /// <summary>検索値の結合条件（OR）</summary>
        private const string SEARCH_OPERATOR_OR = "OR";

        /// <summary>検索の最大ヒット件数</summary>
        private const int SEARCH_FETCH_MAX = 2000;

        /// <summary>フォルダ区切り文字</summary>
        private const string DELIM_FOLDER_STR = "/";

        #endregion
        #region ロガー
        /// <summary> ロガー </summary>
        protected static Selnevel.iW.Common.Library.Log.CIwLogger s_logger = Selnevel.iW.Common.Library.Log.CIwLogManager.GetLogger("tocolHandlerSMB");

        #endregion

        #region props, etc.
        /// <summary>
        /// Capability dictionary returned by GetSearchCapability. It is held in the static
        /// s_cabinetCapability, so one dictionary is shared by every instance. The first get builds
        /// it, and every later get rewrites the two attribute-search flags from the
        /// CabinetEnvironment of the instance being asked, so a holder of the dictionary sees the
        /// flags of whichever instance read it last.
        /// </summary>
        private Selnevel.elroVo.Common.Data.CDtXmlSerializableDictionary SEARCH_CAPABILITY
        {
            get
            {
                // First access only: the fixed entries (no full-text search, simple search
                // allowed, no property descriptions, the hit ceiling and file/folder division) are
                // written once and not changed by later gets.
                if (s_cabinetCapability == null)
                {
                    Selnevel.elroVo.Common.Data.CDtXmlSerializableDictionary ret = new Selnevel.elroVo.Common.Data.CDtXmlSerializableDictionary();
                    // Consistent with FullTextSearch, which always throws NotSupportedException.
                    ret["CanFullTextSearch"] = false;
                    ret["CanSimpleSearch"] = true;
                    // Mode 0 turns direct attribute search on and the indirect one off, and any
                    // other mode does the reverse. Example: a mode-1 cabinet reports
                    // CanAttributeSearch true and CanAttributeSearchDirectly false.
                    if (CabinetEnvironment.Mode.Equals(MODE_GREEN))
                    {
                        ret["CanAttributeSearch"] = false;
                        ret["CanAttributeSearchDirectly"] = true;
                    }
                    else
                    {
                        ret["CanAttributeSearch"] = true;
                        ret["CanAttributeSearchDirectly"] = false;
                    }
                    ret["PropdescInstalled"] = false;
                    // Advertises the ceiling of 2000 hits to the caller.
                    ret["MaxHitCount"] = SEARCH_FETCH_MAX;
                    ret["CanFileAndFolderDivided"] = true;

                    // Stored in the static field only after every entry is filled, so later gets
                    // take the else branch.
                    s_cabinetCapability = ret;
                }
                else
                {
                    // キャビネットのモードに基づいて属性/カテゴリ検索の可能/不可能を変更
                    if (CabinetEnvironment.Mode.Equals(MODE_GREEN))
                    {
                        // Rewritten on every get because the cached dictionary outlives any single
                        // instance and its mode.
                        s_cabinetCapability["CanAttributeSearch"] = false;
                        s_cabinetCapability["CanAttributeSearchDirectly"] = true;
                    }
                    else
                    {
                        s_cabinetCapability["CanAttributeSearch"] = true;
                        s_cabinetCapability["CanAttributeSearchDirectly"] = false;
                    }
                }

                // Each instance returns this same object, not a copy.
                return s_cabinetCapability;
            }
        }

        #endregion
        #endregion

        #region Variable Declaration.
        /// <summary>
        /// Client used to refill extension properties and thumbnails on DB hits and handed to the
        /// seeker for file-system hits.
        /// </summary>
        private CDtItemListClient m_itemListClient;
        /// <summary>CDtNetworkDriveCabinetEnvironmentのインスタンスを表します。</summary>
        protected CDtNetworkDriveCabinetEnvironment m_env;
        /// <summary>
        /// Linear file-system searcher created once per instance around m_env; every direct
        /// attribute search walks the folder tree through it.
        /// </summary>
        private CDtSearchAPIFSDLinearSeek m_seeker;
        #endregion Variable Declaration.

        /// <summary>
        /// CDtSearchAPIFSDクラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="i_itemListClient">「CDtItemListClient」クラスのインスタンス</param>
        /// <param name="i_env">「CDtNetworkDriveCabinetEnvironment」クラスのインスタンス</param>
        internal CDtSearchAPIFSD(CDtItemListClient i_itemListClient, CDtNetworkDriveCabinetEnvironment i_env)
        {
            m_itemListClient = i_itemListClient;
            m_env = i_env;
            // The seeker receives the same environment object as m_env. CabinetEnvironment is not
            // assigned here, yet AttributeSearchDirectlyEngine, the annotation expansion and
            // SEARCH_CAPABILITY dereference it, so it has to be set before they run.
            m_seeker = new CDtSearchAPIFSDLinearSeek(m_env);
        }

        /// <summary>
        /// Exposes the client passed to the constructor; AttributeSearchDirectlyEngine hands it to
        /// the seeker through this property.
        /// </summary>
        internal CDtItemListClient ItemListClient
        {
            get { return m_itemListClient; }
        }


        #region IDtSearchAPI メンバ

        /// <summary> System.Xml.Serialization.XmlSerializerツール使用する</summary>
        static Selnevel.elroVo.Common.Data.CDtXmlSerializableDictionary s_cabinetCapability = null;

        /// <summary> インスタンスキャビネット環境プロパティ </summary>
        public CDtNetworkDriveCabinetEnvironment CabinetEnvironment { get; set; }
        #endregion


        #region IDtCommonSearchAPI メンバ

        /// <summary>
        /// 検索条件の内部表現を再構築する。
        /// </summary>
        /// <param name="i_original">検索値リスト</param>
        /// <param name="i_destination">検索値リスト内クラス</param>
        private void cloneSearchValueList(CDtSearchValueList i_original, CDtSearchValueList i_destination)
        {
            // The whole copied tree is placed inside one new non-negated list whose parent is
            // i_destination, so the rebuilt condition has one more level of nesting than the
            // original; getSearchRelation and getAllSearchDataRecursive both descend into nested
            // lists and still reach its contents.
            var wrapper = new CDtSearchValueList(i_destination, false);
            this.cloneSearchValueListSub(i_original, wrapper);
            // The wrapper is attached only after it has been filled.
            i_destination.Add(wrapper);
        }

        /// <summary>
        /// Recursive copy of one value list into o_destSearchValueList, keeping element order.
        /// Operator strings and most search data are reused by reference, nested lists are
        /// recreated with their IsNot flag, and only an annotation condition in mode 0 is replaced
        /// by a newly built expanded list.
        /// </summary>
        private void cloneSearchValueListSub(CDtSearchValueList i_sourceSearchValueList, CDtSearchValueList o_destSearchValueList)
        {
            for (int i = 0; i < i_sourceSearchValueList.Count; i++)
            {
                // Plain strings are the operators between conditions and are copied unchanged, so
                // the original joins stay in place.
                if (i_sourceSearchValueList[i] is string)
                {
                    o_destSearchValueList.Add(i_sourceSearchValueList[i]);
                }
                else if (i_sourceSearchValueList[i] is CDtSearchData)
                {
                    CDtSearchData original = (CDtSearchData)i_sourceSearchValueList[i];
                    object dest = null;

                    //AutoDMSに加えターゲットがOpenFWの場合はアノテーションⅡキーワードでのorをorしている。
                    if (CabinetEnvironment.Mode.Equals(MODE_OPENFW)
                        && (string.Equals(original.ItemProperty.Item, ITEM_ANNOTATION2, StringComparison.Ordinal)))
                    {
                        // Mode 0 is the value of both the green and the OpenFW constants. The
                        // expansion goes into an annotation-specific, non-negated list attached
                        // under the current destination, so the 50 alternatives stay grouped as
                        // one unit among the surrounding conditions.
                        CDtSearchValueList wrapper = new CDtAnnotationSearchValueList(o_destSearchValueList, false);

                        string searchOperator = string.Empty;
                        if (original.SearchOperator == DtSearchOperator.Equals)
                        {
                            searchOperator = SEARCH_OPERATOR_AND;
                        }
                        else
                        {
                            searchOperator = SEARCH_OPERATOR_OR;  //defult == OR
                        }

                        // In mode 0 one annotation condition becomes 50 conditions on the numbered
                        // annotation properties, 1 through 50. They are joined by the original
                        // operator: Equals gives AND, anything else gives OR.
                        for (int changeNo = 0; changeNo < MAX_ANNOTATION_ITEM_NO; changeNo++)
                        {
                            // changeNo runs from 0 to 49, so numbers 1 to 50 are passed;
                            // cloneSearchData looks up the extension property named
                            // ITEM_ANNOTATION2 followed by that number, for example
                            // ITEM_ANNOTATION2 + 7 for changeNo 6.
                            CDtSearchData clonedSearchData = cloneSearchData(original, changeNo + 1);
                            wrapper.Add(clonedSearchData);
                            // No operator follows the last item: 50 conditions get 49 operators,
                            // giving cond1 OR cond2 ... OR cond50 with no dangling join at the
                            // end.
                            if (changeNo != MAX_ANNOTATION_ITEM_NO - 1)
                            {
                                wrapper.Add(searchOperator);
                            }
                        }

                        dest = wrapper;
                    }
                    else
                    {
                        // Every other condition is reused by reference, so the rebuilt tree shares
                        // CDtSearchData objects with the caller's condition.
                        dest = original;
                    }

                    o_destSearchValueList.Add(dest);
                }
                else if (i_sourceSearchValueList[i] is CDtSearchValueList)
                {
                    // A nested group keeps its negation flag; the new list is linked to its parent
                    // and added before its contents are copied into it by the recursive call.
                    CDtSearchValueList wrapper = new CDtSearchValueList(o_destSearchValueList, ((CDtSearchValueList)i_sourceSearchValueList[i]).IsNot);
                    o_destSearchValueList.Add(wrapper);
                    this.cloneSearchValueListSub((CDtSearchValueList)i_sourceSearchValueList[i], wrapper);
                }
            }
        }

        /// <summary>
        /// 検索条件の内部表現を再構築する。
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        protected CDtSearchCondition rebuildSearchCondition(CDtSearchCondition i_searchCondition)
        {
            // Only the value list and SearchItemType are carried over; anything else on the new
            // condition keeps its constructor defaults. dbmSearch and
            // AttributeSearchDirectlyEngine both call this first, so annotation expansion happens
            // on every search route.
            CDtSearchCondition ret = new CDtSearchCondition();
            this.cloneSearchValueList(i_searchCondition.SearchValueList, ret.CurrentSearchValueList);
            ret.SearchItemType = i_searchCondition.SearchItemType;   // #0000173

            return ret;
        }

        /// <summary>
        /// ファイル属性検索を行います。
        /// </summary>
        /// <param name="i_searchCondition">検索条件[入力]</param>
        /// <param name="i_folder">指定フォルダ[入力]</param>
        /// <param name="i_requestingProperties">読み出し対象とするプロパティの配列[入力]</param>
        /// <param name="i_thumbnailsRequest">プロパティ読み出し時に応答に含めるべき動的サムネイルのリクエスト[入力]</param>
        /// <param name="i_maxCount">読み出し件数の上限[入力]</param>
        /// <param name="io_pagingKey">検索の再開位置を保持するキー[入力/出力] </param>
        /// <returns>ファイル属性検索結果です。</returns>
        public virtual IList<CDtItem> AttributeSearch(Selnevel.elroVo.Common.Data.CDtSearchCondition i_searchCondition, Selnevel.elroVo.Common.Data.CDtItem i_folder, IList<Selnevel.elroVo.Common.Data.CDtItemProperty> i_requestingProperties, Selnevel.elroVo.Common.Data.CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, bool i_usedDB, ref string io_pagingKey, ref bool io_cancel)
        {
            // The start entry is paired with an end entry in finally, so the end is logged even
            // when validation or a search throws.
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "i_searchCondition=[{0}]" +
                    "i_folder=[{1}]" +
                    "i_requestingProperties=[{2}]" +
                    "i_thumbnailsRequest=[{3}]" +
                    "i_maxCount=[{4}]" +
                    "io_pagingKey=[{5}]"
                    , i_searchCondition
                    , i_folder
                    , i_requestingProperties
                    , i_thumbnailsRequest
                    , i_maxCount
                    , io_pagingKey);

            try
            {
                // The folder is checked here before dispatch, so the same checks apply whichever
                // route follows.
                CDtArgumentValidator.ValidateArgument(i_folder);
                CDtArgumentValidator.ValidateItemLocation(i_folder);

                IList<CDtItem> ret = null;

                // 処理の移譲
                if (m_env.Mode.Equals(MODE_AUTO_DMS) & i_usedDB)
                {
                    // Mode 1 with i_usedDB: the whole condition, basic properties included, goes
                    // to the database manager in one search.
                    ret = this.dbmSearch(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
                }
                else if (m_env.Mode.Equals(MODE_AUTO_DMS) && (!i_usedDB))
                {
                    // Mode 1 without i_usedDB: the condition is split between the database and the
                    // file system.
                    ret = attributeSearchDbmWithFSD(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey,ref io_cancel);
                }
                else
                {
                    // Any mode other than 1 searches the file system only, returning both files
                    // and folders.
                    ret = this.AttributeSearchDirectlyEngine(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel, DtAttributeSearchResultType.Both);
                }
                return ret;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Mixed attribute search for mode 1. An AND relation takes the intersecting path; anything
        /// else, including no operator at all, takes the union path. Example: a lone condition has
        /// no operator string, getSearchRelation returns null, and the OR path runs.
        /// </summary>
        private IList<CDtItem> attributeSearchDbmWithFSD(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name ,
                   "i_searchCondition=[{0}]" +
                   "i_folder=[{1}]" +
                   "i_requestingProperties=[{2}]" +
                   "i_thumbnailsRequest=[{3}]" +
                   "i_maxCount=[{4}]" +
                   "io_pagingKey=[{5}]" +
                   "io_cancel=[{6}]"
                   , i_searchCondition
                   , i_folder
                   , i_requestingProperties
                   , i_thumbnailsRequest
                   , i_maxCount
                   , io_pagingKey
                   , io_cancel);
            try
            {
                CDtDividedSearchCondition divSearchCon = divideSearchCondition(i_searchCondition);
                IList<CDtItem> retItems = null;
                if (divSearchCon.SearchRelation == SEARCH_OPERATOR_AND)
                {
                    retItems = attributeSearchDbmWithFsdAND(divSearchCon, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
                }
                else
                {
                    retItems = attributeSearchDbmWithFsdOR(divSearchCon, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
                }

                IList<CDtItem> retList = null;
                if (divSearchCon.DBMSearchCondition == null)
                {
                    // DBの検索条件がない場合はOSの再開条件へキーを入れている。
                    // OSHandlerで再開されるため、ここではキーのページングは行わない
                    retList = retItems;
                }
                else
                {
                    // When a DB part exists the merged list was gathered with no limit, so the
                    // caller's limit and offset key are applied here; see pagingListItems for a
                    // traced example.
                    retList = pagingListItems(retItems, ref io_pagingKey, i_maxCount);
                }
                return retList;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// AND case. With an extension-property part, the DB half and the file-system half each run
        /// with no limit and their own empty paging keys, and only items found by both are kept;
        /// the caller's key is then paged by attributeSearchDbmWithFSD. Without one, a single
        /// file-system search answers the whole condition and pages itself.
        /// </summary>
        private IList<CDtItem> attributeSearchDbmWithFsdAND(CDtDividedSearchCondition i_dividedSearchCond, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "i_dividedSearchCond=[{0}]"
                    , i_dividedSearchCond);
            try
            {
                string fsdPagingKey = string.Empty;
                string dbmPagingKey = string.Empty;
                int returnCount = int.MaxValue;
                IList<CDtItem> retItems = new List<CDtItem>();
                // HasExPropCondition is set whenever a non-basic property appears, even if
                // addCondition then dropped it as not searchable, so DBMSearchCondition can still
                // be null here.
                if (i_dividedSearchCond.HasExPropCondition)
                {
                    IList<IList<CDtItem>> retItemList = new List<IList<CDtItem>>();
                    if (i_dividedSearchCond.DBMSearchCondition != null)
                    {
                        // Passing int.MaxValue makes dbmSearch skip its one-extra increment and
                        // fetch every DB hit.
                        var dbmItems = this.dbmSearch(i_dividedSearchCond.DBMSearchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, returnCount, ref dbmPagingKey, ref io_cancel);
                        retItemList.Add(dbmItems);
                    }
                    if (i_dividedSearchCond.FSDSearchCondition != null)
                    {
                        var fsdItems = this.AttributeSearchDirectlyEngine(i_dividedSearchCond.FSDSearchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, returnCount, ref fsdPagingKey, ref io_cancel, DtAttributeSearchResultType.Both);
                        retItemList.Add(fsdItems);
                    }
                    // Intersection is by location, and each kept item is the one from the first
                    // list added, the DB list when it exists. Example: DB hits A and B with file
                    // hits B and C leave only B, as the DB item.
                    retItems = mergeItemListAND(retItemList);
                }
                else
                {
                    // Only basic properties are present, so the caller's limit and paging key go
                    // straight to the file-system search.
                    retItems = this.AttributeSearchDirectlyEngine(i_dividedSearchCond.FSDSearchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel, DtAttributeSearchResultType.Both);
                }

                return retItems;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// OR case: each non-null half runs on its own and the hit lists are unioned.
        /// </summary>
        private IList<CDtItem> attributeSearchDbmWithFsdOR(CDtDividedSearchCondition i_dividedSearchCond, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "i_dividedSearchCond=[{0}]"
                    , i_dividedSearchCond);
            try
            {
                string fsdPagingKey = string.Empty;
                string dbmPagingKey = string.Empty;
                int returnCount = int.MaxValue;
                IList<IList<CDtItem>> retItemList = new List<IList<CDtItem>>();
                if (i_dividedSearchCond.DBMSearchCondition != null)
                {
                    var dbmItems = this.dbmSearch(i_dividedSearchCond.DBMSearchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, returnCount, ref dbmPagingKey, ref io_cancel);
                    retItemList.Add(dbmItems);
                }
                if (i_dividedSearchCond.FSDSearchCondition != null)
                {
                    // With no DB half the file-system result is the final answer, so it takes the
                    // caller's limit and key instead of the unlimited local ones, and the updated
                    // key is written back below; attributeSearchDbmWithFSD then skips its own
                    // paging for this case.
                    if (i_dividedSearchCond.DBMSearchCondition == null)
                    {
                        // DBの検索条件がない場合はFSDの結果が返される。キーはそのまま（もともとなし）。
                        returnCount = i_maxCount;
                        fsdPagingKey = io_pagingKey;
                    }
                    var fsdItems = this.AttributeSearchDirectlyEngine(i_dividedSearchCond.FSDSearchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, returnCount, ref fsdPagingKey, ref io_cancel, DtAttributeSearchResultType.Both);
                    if (i_dividedSearchCond.DBMSearchCondition == null)
                    {
                        // DBの検索条件がない場合はFSDの結果が返される。キーはそのまま（もともとなし）。
                        io_pagingKey = fsdPagingKey;
                        return fsdItems;
                    }
                    else
                    {
                        retItemList.Add(fsdItems);
                    }
                }

                // The union keeps the first copy seen for each location; the DB list is added
                // first, so an item hit by both halves comes back as the DB item. If both halves
                // are null the result is an empty list.
                return mergeItemListOR(retItemList);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Database-manager search shared by attribute and simple searches. It returns an empty
        /// list for a zero limit, a cancel request, a folder path that is too long, or a DB that
        /// cannot be searched; otherwise it returns the DB hit list. The paging key passes straight
        /// through to the DB manager by reference.
        /// </summary>
        private IList<CDtItem> dbmSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {

            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "i_searchCondition=[{0}]" +
                    "i_folder=[{1}]" +
                    "i_requestingProperties=[{2}]" +
                    "i_thumbnailsRequest=[{3}]" +
                    "i_maxCount=[{4}]" +
                    "io_pagingKey=[{5}]" +
                    "io_cancel=[{6}]"
                    , i_searchCondition
                    , i_folder
                    , i_requestingProperties
                    , i_thumbnailsRequest
                    , i_maxCount
                    , io_pagingKey
                    , io_cancel);

            try
            {
                // 内部表現を再構築する。
                CDtSearchCondition normalized = this.rebuildSearchCondition(i_searchCondition);

                // Validation runs on the rebuilt condition, after annotation expansion, not on the
                // caller's original.
                CDtDMSCommonMethod.ValidateSearchApiArguments(normalized, i_folder, i_maxCount, false, true);

                // The zero check comes before the cancel check, so a zero limit returns empty
                // without a cancellation entry in the log.
                if (i_maxCount == 0)
                {
                    return new List<CDtItem>();
                }

                // io_cancel is read only here at the start of this method; it is not passed on to
                // the DB manager.
                if (io_cancel)
                {
                    s_logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LEVEL_CAUTION, "Search is canceled.[" +
                                        System.Reflection.MethodBase.GetCurrentMethod().Name + "]:[init]");

                    return new List<CDtItem>();
                }

                // i_folderがファイルのフォルダーか
                CDtDirectoryInfo dirInfo = null;
                try
                {
                    // The directory object is built to resolve the folder path and for the
                    // exclude-folder check below; a path too long for the file system ends the
                    // search with an empty list instead of an exception.
                    dirInfo = new CDtDirectoryInfo(CDtFileSystemUtility.GetAbsoluteFilePath(i_folder.Location));
                }
                catch (System.IO.PathTooLongException exp)
                {
                    s_logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LEVEL_CAUTION, "path too long exception target ={0}", i_folder.Location);
                    //正常な動作だが、高負荷を避けるため、デバッグ以外では表示無し、tracing情報にも記録無し
                    CDtItemListClient.logIgnoreException(exp);
                    return new List<CDtItem>();
                }

                if (m_env.DBManager.CanSearchDBData)
                {

                    // One more than the requested limit is asked of the DB manager, except at
                    // int.MaxValue, where adding 1 would overflow to a negative count. Example: a
                    // limit of 100 requests 101. The returned list is not trimmed here.
                    int maxCount = i_maxCount;
                    if (i_maxCount < int.MaxValue)
                    {
                        maxCount++;
                    }

                    // DBMより列挙します。
                    IList<CDtItem> dbmItemList = m_env.DBManager.GetSearchHitList(normalized,
                        i_folder,
                        i_requestingProperties, m_env.PropertyDefinition, maxCount, ref io_pagingKey);

                    // Extension properties and thumbnails are refilled only when some thumbnail is
                    // requested; otherwise items are returned as the DB manager built them.
                    if (CDtDbmUtility.RequestAnyThumbnails(i_thumbnailsRequest))
                    {
                        bool isDBExcludeFolder = false;

                        // The exclude-folder check is made only in mode 1 with usable DB data; in
                        // every other case items are treated as outside an excluded folder.
                        if (m_env.Mode.Equals(MODE_AUTO_DMS) && m_env.DBManager.CanUseDBData)
                        {
                            isDBExcludeFolder = m_env.DBManager.IsDBExcludeFolder(dirInfo.FullName, m_env.CabinetPath);
                        }

                        //動的プロパティ値とサムネイルを再取得する。
                        foreach (CDtItem item in dbmItemList)
                        {
                            // Optimize #4: Use CDtItemListClient class's method [CDtItemListClient.SetExtensionPropsAndThumbnails]
                            // for setting extension properties and thumbnails for items.
                            m_itemListClient.SetExtensionPropsAndThumbnails(
                                item,
                                i_requestingProperties,
                                i_thumbnailsRequest,
                                isDBExcludeFolder);
                        }
                    }

                    return dbmItemList;
                }
                else
                {
                    return new List<CDtItem>();
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ファイル属性直接検索を行います。
        /// </summary>
        /// <param name="i_searchCondition">検索条件[入力]</param>
        /// <param name="i_folder">指定フォルダ[入力] </param>
        /// <param name="i_requestingProperties">読み出し対象とするプロパティの配列[入力]</param>
        /// <param name="i_thumbnailsRequest">プロパティ読み出し時に応答に含めるべき動的サムネイルのリクエスト[入力]</param>
        /// <param name="i_maxCount">読み出し件数の上限[入力]</param>
        /// <param name="io_pagingKey">検索の再開位置を保持するキー[入力/出力]</param>
        /// <returns>ファイル属性直接検索結果です。</returns>

		public IList<CDtItem> AttributeSearchDirectly(Selnevel.elroVo.Common.Data.CDtSearchCondition i_searchCondition, Selnevel.elroVo.Common.Data.CDtItem i_folder, IList<Selnevel.elroVo.Common.Data.CDtItemProperty> i_requestingProperties, Selnevel.elroVo.Common.Data.CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            // Public entry for direct search: the same folder checks as AttributeSearch, then the
            // file-system engine whatever the cabinet mode, always returning files and folders.
            CDtArgumentValidator.ValidateArgument(i_folder);
            CDtArgumentValidator.ValidateItemLocation(i_folder);

            return this.AttributeSearchDirectlyEngine(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel, DtAttributeSearchResultType.Both);  // SMBのデフォルトはフォルダとファイル
        }

        /// <summary>
        /// ファイル属性直接検索を行います。
        /// </summary>
        /// <param name="i_searchCondition">検索条件[入力]</param>
        /// <param name="i_folder">指定フォルダ[入力] </param>
        /// <param name="i_requestingProperties">読み出し対象とするプロパティの配列[入力]</param>
        /// <param name="i_thumbnailsRequest">プロパティ読み出し時に応答に含めるべき動的サムネイルのリクエスト[入力]</param>
        /// <param name="i_maxCount">読み出し件数の上限[入力]</param>
        /// <param name="io_pagingKey">検索の再開位置を保持するキー[入力/出力]</param>
        /// <param name="resultType">SMBの場合に検索結果にフォルダを含めるか否</param>
        /// <returns>ファイル属性直接検索結果です。</returns>
        protected IList<CDtItem> AttributeSearchDirectlyEngine(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<Selnevel.elroVo.Common.Data.CDtItemProperty> i_requestingProperties, Selnevel.elroVo.Common.Data.CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel,
            DtAttributeSearchResultType resultType)
        {
            // File-system search shared by every route that is not DB-only. Each call rebuilds the
            // condition, scans the tree under i_folder with the linear seeker, splits files from
            // folders, skips to the offset in io_pagingKey and cuts out one page. The full hit
            // list is rebuilt on every call, so each page request rescans the whole tree.
            s_logger.LogLocalFunctionStart(
                   System.Reflection.MethodBase.GetCurrentMethod().Name,
                   "i_searchCondition=[{0}]" +
                   "i_folder=[{1}]" +
                   "i_requestingProperties=[{2}]" +
                   "i_thumbnailsRequest=[{3}]" +
                   "i_maxCount=[{4}]" +
                   "io_pagingKey=[{5}]" +
                   "io_cancel=[{6}]" +
                   "resultType=[{7}]"
                   , i_searchCondition
                   , i_folder
                   , i_requestingProperties
                   , i_thumbnailsRequest
                   , i_maxCount
                   , io_pagingKey
                   , io_cancel
                   , resultType);

            try
            {
                // 内部表現を再構築する。
                Selnevel.elroVo.Common.Data.CDtSearchCondition normalized = this.rebuildSearchCondition(i_searchCondition);

                CDtDMSCommonMethod.ValidateSearchApiArguments(normalized, i_folder, i_maxCount, false, true);

                // A zero limit returns before the directory is opened or scanned.
                if (i_maxCount == 0)
                {
                    return new List<CDtItem>();
                }

                // i_folderがファイルのフォルダーか
                CDtDirectoryInfo dirInfo = null;
                try
                {
                    // A path that is too long gives an empty result, as in dbmSearch, but without
                    // the caution entry in the log.
                    dirInfo = new CDtDirectoryInfo(Selnevel.elroVo.DMS.Utility.CDtFileSystemUtility.GetAbsoluteFilePath(i_folder.Location));
                }
                catch (System.IO.PathTooLongException exp)
                {
                    //正常な動作だが、高負荷を避けるため、デバッグ以外では表示無し、tracing情報にも記録無し
                    CDtItemListClient.logIgnoreException(exp);
                    return new List<CDtItem>();
                }

                //OSの直接検索
                IList<CDtAbstractItemData> resultList = m_seeker.SetAllHitFileSystemData(dirInfo, normalized == null ? (CDtSearchValueList)null : normalized.SearchValueList,
                       Selnevel.elroVo.DMS.Utility.CDtFileSystemUtility.GetAbsoluteFilePath(CabinetEnvironment.CabinetPath), this.ItemListClient, resultType, normalized.SearchItemType, ref io_cancel);

                // ファイル/フォルダ振り分け
                CDtItemListClient.FilterFileAndDirectory(ref resultList);

                //pagingkeyにより読み出し位置を調節する。
                int readPos = CDtFileSystemUtility.ParsePagingKey(io_pagingKey);
                // The offset applies to the full filtered list before cutting. Example: key "40"
                // with 95 hits leaves hits 41 to 95 for GetCutoutList.
                resultList = new List<CDtAbstractItemData>(resultList.Skip(readPos));

                // Takes at most i_maxCount of the remaining hits, converts them to CDtItem with
                // the requested properties, and receives the paging key by reference.
                IList<CDtItem> retList = new CDtItemTransfer().GetCutoutList(
                    resultList, ref io_pagingKey,
                    i_maxCount, i_requestingProperties, CabinetEnvironment.PropertyDefinition);

                // サムネイルのセットを行います。
                CDtOSThumbnailUtilities.SettingThumbnail(retList, i_thumbnailsRequest,
                                                   CabinetEnvironment.PropertyDefinition);

                // Thumbnails have been set only on the returned page, not on the skipped hits.
                return retList;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フルテキスト検索を行います。
        /// </summary>
        /// <param name="i_searchCondition">検索条件[入力]</param>
        /// <param name="i_folder">指定フォルダ[入力]</param>
        /// <param name="i_requestingProperties">読み出し対象とするプロパティの配列[入力]</param>
        /// <param name="i_thumbnailsRequest">プロパティ読み出し時に応答に含めるべき動的サムネイルのリクエスト[入力]</param>
        /// <param name="i_maxCount">読み出し件数の上限[入力]</param>
        /// <param name="io_pagingKey">検索の再開位置を保持するキー[入力/出力]</param>
        /// <returns>フルテキスト検索結果です。</returns>

		public virtual IList<CDtItem> FullTextSearch(Selnevel.elroVo.Common.Data.CDtSearchCondition i_searchCondition, Selnevel.elroVo.Common.Data.CDtItem i_folder, IList<Selnevel.elroVo.Common.Data.CDtItemProperty> i_requestingProperties, Selnevel.elroVo.Common.Data.CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey)
        {
            // Always throws, matching CanFullTextSearch being false in the capability dictionary.
            throw new NotSupportedException("This cabinet isn't support full text search with WDS-Index.");
        }

        /// <summary>
        /// サーチ対象モード外条件付き簡易検索
        /// </summary>
        /// <param name="i_searchCondition">検索条件[入力]</param>
        /// <param name="i_folder">指定フォルダ[入力]</param>
        /// <param name="i_requestingProperties">読み出し対象とするプロパティの配列[入力]</param>
        /// <param name="i_thumbnailsRequest">プロパティ読み出し時に応答に含めるべき動的サムネイルのリクエスト[入力]</param>
        /// <param name="i_maxCount">読み出し件数の上限[入力]</param>
        /// <param name="io_pagingKey">検索の再開位置を保持するキー[入力/出力]</param>
        /// <returns>簡易検索結果です。</returns>
        public virtual IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, bool i_usedDB, bool i_usedIndex, ref string io_pagingKey, ref bool io_cancel)
        {
            // The end entry records the hit count, or -1 when no list was produced, for example
            // when a search threw.
            s_logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("SimpleSearch"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8}", i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, i_usedDB, i_usedIndex, io_pagingKey, io_cancel);

            IList<CDtItem> ret = null;

            try
            {
                CDtArgumentValidator.ValidateArgument(i_folder);
                CDtArgumentValidator.ValidateItemLocation(i_folder);

                // Same three-way dispatch as AttributeSearch. On the DB route the simple condition
                // is first converted into an attribute condition using the cabinet's property
                // definitions, then searched as a whole.
                if (m_env.Mode.Equals(MODE_AUTO_DMS) & i_usedDB)
                {
                    // 簡易検索条件を属性検索条件に変換する
                    CDtSimpleSearchConditionConverter converter = new CDtSimpleSearchConditionConverter(CabinetEnvironment.PropertyDefinition);
                    CDtSearchCondition convertedCondition = converter.Convert(i_searchCondition);

                    ret = this.dbmSearch(convertedCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
                }
                else if (m_env.Mode.Equals(MODE_AUTO_DMS) && (!i_usedDB))
                {
                    // Mode 1 without i_usedDB: each simple condition is split between the database
                    // and the file system.
                    ret = simpleSearchDbmWithFSD(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
                }
                else
                {
                    // Any mode other than 1: file system only.
                    ret = simpleSearchFSD(i_searchCondition,i_folder,i_requestingProperties,i_thumbnailsRequest,i_maxCount,ref io_pagingKey,ref io_cancel);
                }

                return ret;
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("SimpleSearch"), "Return = {0}", ret != null ? ret.Count : -1);
            }
        }

        /// <summary>
        /// Mixed simple search for mode 1. Each top-level condition is searched on its own:
        /// converted, split, run on the DB and the file system with no limit, and the two hit lists
        /// unioned, so a condition matches an item found in either store. The per-condition results
        /// are then intersected and paged with the caller's limit and key. Example: conditions X
        /// and Y hit {A,B} and {B,C}, so only B is returned.
        /// </summary>
        private IList<CDtItem> simpleSearchDbmWithFSD(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "i_searchCondition=[{0}]" +
                    "i_folder=[{1}]" +
                    "i_requestingProperties=[{2}]" +
                    "i_thumbnailsRequest=[{3}]" +
                    "i_maxCount=[{4}]" +
                    "io_pagingKey=[{5}]" +
                    "io_cancel=[{6}]"
                    , i_searchCondition
                    , i_folder
                    , i_requestingProperties
                    , i_thumbnailsRequest
                    , i_maxCount
                    , io_pagingKey
                    , io_cancel);
            try
            {
                //DBM検索とFSD検索で実行方法が両立しないため、検索条件を１件ずつに分けて、
                //前者と後者それぞれの結果で条件のANDを処理する方式に変更
                IList<CDtSearchCondition> conditionList = divideSearchConditionOneByOne(i_searchCondition);

                //条件数なしと差分検索と再開検索のみの場合は継続条件が無いため、内部的に未使用のキー値にする
                string fsdPagingKey = string.Empty;
                // dbmPagingKey and fsdPagingKey are shared by all iterations and passed by
                // reference, so each search starts from whatever the previous one left in them.
                string dbmPagingKey = string.Empty;
                int returnCount = int.MaxValue;
                IList<IList<CDtItem>> retItemListByConditions = new List<IList<CDtItem>>();
                foreach (CDtSearchCondition sc in conditionList)
                {
                    IList<IList<CDtItem>> retItemList = new List<IList<CDtItem>>();
                    //簡易検索条件を属性検索条件に変換する
                    CDtSimpleSearchConditionConverter converter = new CDtSimpleSearchConditionConverter(CabinetEnvironment.PropertyDefinition);
                    CDtDividedSearchCondition divSearchCon = divideSearchCondition(converter.Convert(sc));
                    if (divSearchCon.DBMSearchCondition != null)
                    {
                        var dbmItems = this.dbmSearch(divSearchCon.DBMSearchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, returnCount, ref dbmPagingKey, ref io_cancel);
                        retItemList.Add(dbmItems);
                    }
                    if (divSearchCon.FSDSearchCondition != null)
                    {
                        var fsdItems = this.AttributeSearchDirectlyEngine(divSearchCon.FSDSearchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, returnCount, ref fsdPagingKey, ref io_cancel, DtAttributeSearchResultType.Both);
                        retItemList.Add(fsdItems);
                    }
                    // The halves of one condition are unioned, not intersected, whatever the
                    // variable name says.
                    IList<CDtItem> andItems = mergeItemListOR(retItemList);
                    retItemListByConditions.Add(andItems);
                }
                // Intersection across conditions comes last; with no top-level conditions the
                // merged list is empty and so is the page.
                return pagingListItems(mergeItemListAND(retItemListByConditions), ref io_pagingKey, i_maxCount);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// File-system-only simple search for modes other than 1. Same per-condition scheme as the
        /// mixed one, but only the basic-property half of each converted condition is run.
        /// </summary>
        private IList<CDtItem> simpleSearchFSD(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "i_searchCondition=[{0}]" +
                    "i_folder=[{1}]" +
                    "i_requestingProperties=[{2}]" +
                    "i_thumbnailsRequest=[{3}]" +
                    "i_maxCount=[{4}]" +
                    "io_pagingKey=[{5}]" +
                    "io_cancel=[{6}]"
                    , i_searchCondition
                    , i_folder
                    , i_requestingProperties
                    , i_thumbnailsRequest
                    , i_maxCount
                    , io_pagingKey
                    , io_cancel);

            try
            {
                //DBM検索とFSD検索で実行方法が両立しないため、検索条件を１件ずつに分けて、
                //前者と後者それぞれの結果で条件のANDを処理する方式に変更
                IList<CDtSearchCondition> conditionList = divideSearchConditionOneByOne(i_searchCondition);

                //条件数なしと差分検索と再開検索のみの場合は継続条件が無いため、内部的に未使用のキー値にする
                string fsdPagingKey = string.Empty;
                int returnCount = int.MaxValue;
                IList<IList<CDtItem>> retItemListByConditions = new List<IList<CDtItem>>();
                foreach (CDtSearchCondition sc in conditionList)
                {
                    //簡易検索条件を属性検索条件に変換する
                    CDtSimpleSearchConditionConverter converter = new CDtSimpleSearchConditionConverter(CabinetEnvironment.PropertyDefinition);
                    CDtDividedSearchCondition divSearchCon = divideSearchCondition(converter.Convert(sc));
                    // A condition whose converted form has no basic-property part adds no list, so
                    // it does not narrow the intersection; if none has one, the result is empty.
                    if (divSearchCon.FSDSearchCondition != null)
                    {
                        IList<CDtItem> fsdItems = this.AttributeSearchDirectlyEngine(divSearchCon.FSDSearchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, returnCount, ref fsdPagingKey, ref io_cancel, DtAttributeSearchResultType.Both);
                        retItemListByConditions.Add(fsdItems);
                    }
                }
                return pagingListItems(mergeItemListAND(retItemListByConditions), ref io_pagingKey, i_maxCount);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 検索機能で対象とする機能を返却します。
        /// </summary>
        /// <returns></returns>
        public virtual CDtXmlSerializableDictionary GetSearchCapability()
        {
            // Returns the shared static dictionary itself after its mode-dependent flags are
            // refreshed.
            return SEARCH_CAPABILITY;
        }


        /// <summary>
        /// 任意の検索値リスト内の、検索値リスト間の関連(and/or)を返します。
        /// </summary>
        /// <param name="i_svList">任意の検索値リスト</param>
        /// <returns>検索値リスト間の関連(and/or), 
        /// 検索値リストが検索値を1つも持たない場合はnull</returns>
        private static string getSearchRelation(CDtSearchValueList i_svList)
        {
            // 条件リスト内の直下の条件値チェック
            string rel = i_svList.OfTypeString().FirstOrDefault();

            // Direct operator strings are checked first, then nested lists depth-first, and the
            // first one found wins; a condition mixing AND and OR is given the relation of that
            // first operator. Null means no operator string exists anywhere in the tree.
            if (rel == null)
            {
                // 条件リスト内の条件値から、再帰的に条件値チェック
                foreach (CDtSearchValueList sv in i_svList.OfTypeSearchValueList())
                {
                    // Stops at the first nested list that yields an operator.
                    rel = CDtSearchAPIFSD.getSearchRelation(sv);

                    if (rel != null)
                    {
                        break;
                    }
                }
            }

            return rel;
        }

       //DBM検索と直接検索に分けると回せない問題の条件回避のため、追加
       private static IList<CDtSearchCondition> divideSearchConditionOneByOne(CDtSearchCondition i_searchCondition)
        {
            // Builds one single-condition search for each search data directly in the top-level
            // list, in order, each keeping the original SearchItemType; conditions inside nested
            // groups and the operators between conditions are not carried over. Example: X AND Y
            // gives two conditions, [X] and [Y].
            IList<CDtSearchCondition> retcList = new List<CDtSearchCondition>();
            foreach (CDtSearchData sd in i_searchCondition.SearchValueList.OfTypeSearchData())
            {
                CDtSearchCondition retCon = new CDtSearchCondition();
                retCon.Add(sd.ItemProperty, sd.SearchOperator); 
                retCon.SearchItemType = i_searchCondition.SearchItemType;   // #0000173
                retcList.Add(retCon);
            }
            return retcList;
        }

        /// <summary>
        /// 検索条件から、Directlyで処理できる条件とDBMで処理できる条件に分装する。
        /// 独自プロパティの検索はDBMで処理できる前提
        /// </summary>
        /// <param name="i_searchCondition">検索条件。SearchValueList以外は通過して返される。</param>
        /// <returns>分割済み検索条件</returns>
        private static CDtDividedSearchCondition divideSearchCondition(CDtSearchCondition i_searchCondition)
        {
            // Flattens every search data, nested ones included, and sorts them by property kind:
            // basic properties go to the file-system part, all others to the DB part. Each part is
            // rebuilt as a flat chain joined by the single relation from getSearchRelation, so
            // nested grouping is not reproduced. Example: A AND P, with A basic and P an extension
            // property, gives FSD = A, DBM = P, relation AND.
            CDtDividedSearchCondition ret = new CDtDividedSearchCondition();
            CDtSearchCondition retFullOS = null;
            CDtSearchCondition retPlusDB = null;

            string searchRelation = getSearchRelation(i_searchCondition.SearchValueList);

            foreach (CDtSearchData sd in getAllSearchData(i_searchCondition.SearchValueList))
            {
                CDtItemProperty itmProp = sd.ItemProperty;
                if (itmProp.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY)
                {
                    retFullOS = addCondition(retFullOS, itmProp.CloneExceptValue(), itmProp.Value, searchRelation, sd.SearchOperator);
                }
                else
                {
                    retPlusDB = addCondition(retPlusDB, itmProp.CloneExceptValue(), itmProp.Value, searchRelation, sd.SearchOperator);
                    // Set even when addCondition drops the property as not searchable, so it can
                    // be true while the DB part stays null.
                    ret.HasExPropCondition = true;
                }
            }
            // SearchItemType is copied only onto parts that exist; a part that received no
            // accepted property stays null.
            if (retFullOS != null)
            {
                retFullOS.SearchItemType = i_searchCondition.SearchItemType; // #0000173
            }
            if (retPlusDB != null)
            {
                retPlusDB.SearchItemType = i_searchCondition.SearchItemType; // #0000173
            }
            ret.FSDSearchCondition = retFullOS;
            ret.DBMSearchCondition = retPlusDB;
            ret.SearchRelation = searchRelation;
            return ret;
        }

        /// <summary>任意の検索値リスト内にある検索値を、すべて列挙します。</summary>
        private static IList<CDtSearchData> getAllSearchData(CDtSearchValueList i_svList)
        {
            // Collects search data depth-first, taking the direct items of a list before those of
            // its nested lists. Example: [A, (B, C), D] gives A, D, B, C.
            IList<CDtSearchData> sdl = new List<CDtSearchData>();
            getAllSearchDataRecursive(i_svList, sdl);
            return sdl;
        }

        private static void getAllSearchDataRecursive(CDtSearchValueList i_svList, IList<CDtSearchData> io_sdList)
        {
            // 条件値リスト内の直下の条件値から収集
            foreach (CDtSearchData sd in i_svList.OfTypeSearchData())
            {
                io_sdList.Add(sd);
            }

            // 条件値リスト内の条件値から、再帰的に収集
            foreach (CDtSearchValueList sv in i_svList.OfTypeSearchValueList())
            {
                getAllSearchDataRecursive(sv, io_sdList);
            }
            return;
        }

        /// <summary>
        /// 検索条件に検索項目を追加する
        /// </summary>
        /// <param name="target">検索条件開始</param>
        /// <param name="searchProp">追加プロパティ</param>
        /// <param name="keyword">追加キーワード</param>
        /// <param name="searchRelation">抽出条件の結合条件</param>
        /// <param name="searchOperator">検索値の結合条件</param>
        /// <returns>検索項目を追加した検索条件</returns>
        private static CDtSearchCondition addCondition(CDtSearchCondition target, CDtItemProperty searchProp, Object keyword, string searchRelation, DtSearchOperator searchOperator)
        {
            // Null or non-searchable properties are logged and dropped, returning target
            // unchanged, which is still null if nothing has been added yet.
            if (searchProp == null)
            {
                s_logger.LogWarning("searchProp is null.");
                return target;
            }
            if (!searchProp.IsSearchable)
            {
                s_logger.LogWarning("searchProp is not searchable property.");
                return target;
            }

            // The first accepted property creates the condition and is added with no operator
            // before it.
            if (target == null)
            {
                target = new CDtSearchCondition();
            }
            else
            {
                // An operator is inserted only when the current list ends with a condition, so two
                // properties become P1 relation P2. Any relation other than "AND", null included,
                // joins with OR; example: relation null with two properties gives P1 OR P2.
                if (target.CurrentSearchValueList.Count > 0
                    && target.CurrentSearchValueList[target.CurrentSearchValueList.Count - 1] is CDtSearchData)
                {
                    if (searchRelation == SEARCH_OPERATOR_AND)
                    {
                        target = target.And;
                    }
                    else
                    {
                        target = target.Or;
                    }
                }
            }

            // Callers store the returned object and pass it back on the next call, so the next
            // property lands after the join chosen here.
            target.Add(searchProp, keyword, searchOperator);

            return target;
        }

        /// <summary>リストをAND結合します。</summary>
        /// <param name="i_itemLists">検索結果項目 リストのリスト</param>
        /// <returns>検索結果項目（リスト）</returns>
        private static IList<CDtItem> mergeItemListAND(IList<IList<CDtItem>> i_itemLists)
        {
            // Intersects lists by a location key with one trailing slash removed and upper-cased
            // invariantly, so "/a/Doc/" and "/A/doc" count as one item. The first list seeds the
            // result; each later list keeps only keys already present, reusing the item stored
            // from the first list. An empty outer list, or any empty inner list, gives an empty
            // result.
            Dictionary<string, CDtItem> previous = null;
            var results = new Dictionary<string, CDtItem>();
            int searchCount = 0;

            foreach (IList<CDtItem> itemList in i_itemLists)
            {
                // previous snapshots the survivors of the last round before results is reset for
                // this one.
                previous = new Dictionary<string, CDtItem>(results);
                results = new Dictionary<string, CDtItem>();

                foreach (CDtItem item in itemList)
                {
                    string key = CDtSearchAPIFSD.trimSlash(item.Location).ToUpperInvariant();

                    //1個目は書き込み。2個目以降は前のリストと同じものしか書き込まない
                    if (searchCount > 0)
                    {
                        if (previous.ContainsKey(key))
                        {
                            results.Add(key, previous[key]);
                        }
                    }
                    else
                    {
                        results.Add(key, item);
                    }
                }
                searchCount++;
            }

            // A new list is returned, so callers can change it without touching the dictionary.
            return results.Values.ToList();
        }

        /// <summary>リストをOR結合します。</summary>
        /// <param name="i_itemLists">検索結果項目 リストのリスト</param>
        /// <returns>検索結果項目（リスト）</returns>
        private static IList<CDtItem> mergeItemListOR(IList<IList<CDtItem>> i_itemLists)
        {
            // Union by the same location key; the first item seen for a key is kept and later
            // duplicates are dropped, so list order decides which copy survives.
            var results = new Dictionary<string, CDtItem>();

            foreach (IList<CDtItem> itemList in i_itemLists)
            {
                foreach (CDtItem item in itemList)
                {
                    string key = CDtSearchAPIFSD.trimSlash(item.Location).ToUpperInvariant();
                    //書き込むリストは、前のリストに入っていなくても書く
                    if (!results.ContainsKey(key))
                    {
                        results.Add(key, item);
                    }
                }
            }

            return results.Values.ToList();
        }

        /// <summary>
        /// 検索結果を最大件数ずつに区切り、継続して検索を始める文字列(ページング文字列)をセットする。
        /// </summary>
        /// <param name="i_list">検索結果リスト</param>
        /// <param name="io_pagingKey">継続検索キー</param>
        /// <returns>最大件数にした検索結果リスト</returns>
        private static IList<CDtItem> pagingListItems(IList<CDtItem> i_list, ref string io_pagingKey, int i_maxCount)
        {
            // Pages a complete list by absolute offset. Example: 10 items, key "3", limit 4
            // returns items 4 to 7 and sets the key to "7"; the next call with "7" returns items 8
            // to 10 and sets the key to null, since nothing is left.
            int readPos = CDtFileSystemUtility.ParsePagingKey(io_pagingKey);
            List<CDtItem> newList = new List<CDtItem>(i_list.Skip(readPos));
            IList<CDtItem> pagedList = new List<CDtItem>();

            // Holds the index of the last item taken, or -1 when none was taken.
            int useItemCount = -1;
            for (int i = 0; i < newList.Count; i++)
            {
                if (i >= i_maxCount)
                {
                    break;
                }

                pagedList.Add(newList[i]);
                useItemCount = i;
            }

            // A next key is set only when items remain after this page; a zero limit or an offset
            // at or past the end gives null.
            if (useItemCount >= 0 && useItemCount < newList.Count - 1)
            {
                // The new key is absolute: the old offset plus the number of items just returned.
                io_pagingKey = (readPos + useItemCount + 1).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                io_pagingKey = null;
            }

            return pagedList;
        }

        /// <summary>文字列の最後の半角スラッシュを削除した文字列を返します。</summary>
        /// <param name="i_itemLocation">文字列</param>
        /// <returns>文字列の最後の半角スラッシュを削除した文字列</returns>
        private static string trimSlash(string i_itemLocation)
        {
            // Removes at most one trailing "/", and returns null or empty input as it is. Example:
            // "/a/b//" becomes "/a/b/".
            string ret = i_itemLocation;

            if (!string.IsNullOrEmpty(i_itemLocation))
            {
                if (i_itemLocation.EndsWith(DELIM_FOLDER_STR, StringComparison.OrdinalIgnoreCase))
                {
                    ret = i_itemLocation.Substring(0, i_itemLocation.Length - 1);
                }
            }

            return ret;
        }

        #region 検索条件を複製します。
        /// <summary>
        /// 検索条件を複製する。
        /// </summary>
        /// <param name="i_original"> 検査条件元</param>
        /// <param name="i_AnnotationChangeNo">YesNoCheckboxでの指定項目番号</param>
        /// <returns>複製した検索条件</returns>
        private CDtSearchData cloneSearchData(CDtSearchData i_original, int i_AnnotationChangeNo)
        {
            // For an annotation condition, looks up the extension property named ITEM_ANNOTATION2
            // followed by the given number, copies it without its value and sets the original's
            // value on it; any other property is reused as it is. The original search operator is
            // kept in both cases.
            CDtSearchData ret = null;

            CDtItemProperty dest = null;
            //AutoDMSに加えターゲットがOpenFWの場合はアノテーションⅡキーワードでのorをorしている。
            if (string.Equals(i_original.ItemProperty.Item, ITEM_ANNOTATION2, StringComparison.Ordinal))
            {
                // SingleOrDefault throws if the numbered name occurs more than once among the
                // extension properties.
                dest = m_env.PropertyDefinition.ExtensionProperties.SingleOrDefault(x => x.Item == ITEM_ANNOTATION2 + i_AnnotationChangeNo).CloneExceptValue();
                dest.Value = i_original.ItemProperty.Value;
            }
            else
            {
                dest = i_original.ItemProperty;
            }

            if (dest != null)
            {
                ret = new CDtSearchData(dest, i_original.SearchOperator);
            }
            return ret;
        }
        #endregion
        #endregion
    }
}
