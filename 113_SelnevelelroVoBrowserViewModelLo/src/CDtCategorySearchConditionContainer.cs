/*
 * Keeps each category location's saved search conditions and its last search condition in memory,
 * and persists them in two XML files in the application's search folder. One shared instance comes
 * from GetInstance. Each dictionary is filled from its file the first time its property is read,
 * and the public members take one static lock, directly or through the overload they call. Save,
 * delete and rename calls change the dictionary and then rewrite the whole affected file from it.
 * GetSearchConditionList merges stored conditions with the category's current global search items,
 * and CreateLocalSearchItemWrapper rebuilds a local condition against the category's current
 * properties, trimming ones that no longer match.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    #region Using directives.
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.XPath;

    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.Library.UI;
    #endregion

    /// <summary>
    /// Classification the search condition container
    /// </summary>
    public class CDtCategorySearchConditionContainer
    {
        #region Define.

        /// <summary>
        /// 検索条件リストタグ
        /// </summary>
        private const string XML_NODE_NAME_CATEGORY_SEARCH_CONDITION_LIST = "CategorySearchConditionList";

        /// <summary>
        /// カテゴリタグ
        /// </summary>
        private const string XML_NODE_NAME_CATEGORY = "Category";

        /// <summary>
        /// 検索条件タグ
        /// </summary>
        private const string XML_NODE_NAME_CONDITION = "Condition";

        /// <summary>
        /// 格納場所アトリビュート名
        /// </summary>
        private const string XML_ATTRIBUTE_NAME_LOCATION = "Location";

        /// <summary>
        /// IDアトリビュート名
        /// </summary>
        private const string XML_ATTRIBUTE_NAME_ID = "Id";

        /// <summary>
        /// 検索条件名アトリビュート名
        /// </summary>
        private const string XML_ATTRIBUTE_NAME_NAME = "Name";

        /// <summary>
        /// タイプアトリビュート名
        /// </summary>
        private const string XML_ATTRIBUTE_NAME_TYPE = "Type";

        /// <summary>
        /// 項目名アトリビュート名
        /// </summary>
        private const string XML_ATTRIBUTE_NAME_ITEM = "Item";

        /// <summary>
        /// 検索対象アトリビュート名
        /// </summary>
        private const string XML_ATTRIBUTE_NAME_VALUE = "Value";

        /// <summary>
        /// 入力タイプアトリビュート名
        /// </summary>
        private const string XML_ATTRIBUTE_NAME_FORMAT = "Format";
        #endregion

        #region Constant.

        /// <summary>
        /// ローカル検索条件
        /// </summary>
        internal const string SEARCH_CONDITION_TYPE_LOCAL = "Local";

        /// <summary>
        /// グローバル検索条件
        /// </summary>
        internal const string SEARCH_CONDITION_TYPE_GLOBAL = "Global";

        /// <summary>
        /// 検索条件リスト最大数
        /// </summary>
        public const int SEARCH_CONDITION_LIST_MAX_COUNT = 5000;

        /// <summary>
        /// 検索条件名の最大サイズ
        /// </summary>
        public const int SEARCH_CONDITION_NAME_MAX_SIZE = 50;

        /// <summary>
        /// カテゴリフォルダ格納先パス
        /// </summary>
        internal static readonly string CATEGORY = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath + CDtBrowserDataFileConstants.SEARCH_FOLDER;

        /// <summary>
        /// 検索条件ファイルパス
        /// </summary>
        private static readonly string CATEGORY_SEARCH_CONDITION_PATH = CATEGORY + Path.DirectorySeparatorChar + "CategorySearchCondition.xml";

        /// <summary>
        /// 最終検索条件ファイルパス
        /// </summary>
        private static readonly string CATEGORY_LAST_SEARCH_CONDITION_PATH = CATEGORY + Path.DirectorySeparatorChar + "CategoryLastSearchCondition.xml";
        #endregion

        #region Field.

        /// <summary>
        /// Search condition dictionary data set.
        /// </summary>
        private Dictionary<string, CDtCategorySearchConditionData> m_conditionDictionary;

        /// <summary>
        /// Search condition dictionary data set of the last.
        /// </summary>
        private Dictionary<string, CDtCategoryLastSearchConditionData> m_lastConditionDictionary;

        /// <summary>
        /// True while the search condition file could not be opened at the last read.
        /// </summary>
        private bool m_isConditionFileReadFailed;
        /// <summary>
        /// One static lock guards the singleton, the lazy loading of both dictionaries and every
        /// public method, including the static CreateLocalSearchItemWrapper. Public methods call
        /// each other while holding it; for example, SaveSearchConditions calls
        /// GetCategorySearchConditionData. This works because a C# lock is re-entrant for the
        /// thread that already holds it.
        /// </summary>
        private static object s_lockObject = new object();
        /// <summary>
        /// The shared instance. It is created on the first GetInstance call and kept for the rest
        /// of the process.
        /// </summary>
        private static CDtCategorySearchConditionContainer s_instance;
        #endregion

        #region Propertity.

        /// <summary>
        /// Gets the condition dictionary.
        /// </summary>
        /// <value>The condition dictionary.</value>
        public Dictionary<string, CDtCategorySearchConditionData> ConditionDictionary
        {
            get
            {
                lock (s_lockObject)
                {
                    // Null means the file has not been read yet. After the first access the field
                    // stays non-null, so the file is read at most once per run, even when that
                    // read stops part-way.
                    if (this.m_conditionDictionary == null)
                    {
                        // The empty dictionary is assigned before the read on purpose.
                        // readSearchConditionFile calls GetCategorySearchConditionData, which
                        // comes back through this property, and finding a non-null field here
                        // stops it from starting a second read. The re-entrant lock lets that
                        // nested call proceed on the same thread.
                        this.m_conditionDictionary = new Dictionary<string, CDtCategorySearchConditionData>();
                        // The read fills the dictionary in place. It also sets
                        // m_isConditionFileReadFailed, which then decides whether
                        // writeSearchConditionFile may overwrite the file.
                        this.readSearchConditionFile();
                    }

                    // The live dictionary itself is returned, so changes a caller makes to it
                    // outside this class are not covered by the lock.
                    return this.m_conditionDictionary;
                }
            }
        }

        /// <summary>
        /// Gets the last condition dictionary.
        /// </summary>
        /// <value>The last condition dictionary.</value>
        public Dictionary<string, CDtCategoryLastSearchConditionData> LastConditionDictionary
        {
            get
            {
                lock (s_lockObject)
                {
                    if (this.m_lastConditionDictionary == null)
                    {
                        // Same ordering as ConditionDictionary. The field is set first because
                        // readLastSearchConditionFile calls GetCategoryLastSearchConditionData,
                        // which reads this property again.
                        this.m_lastConditionDictionary = new Dictionary<string, CDtCategoryLastSearchConditionData>();
                        // No read-failure flag is kept for this file, so
                        // writeLastSearchConditionFile rewrites it from whatever this read managed
                        // to load.
                        this.readLastSearchConditionFile();
                    }

                    return this.m_lastConditionDictionary;
                }
            }
        }
        #endregion

        #region Constructor.

        /// <summary>
        /// Private, so GetInstance is the only way to obtain an instance.
        /// </summary>
        private CDtCategorySearchConditionContainer()
        {
        }
        #endregion

        #region Method.

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <returns>Returning value description</returns>
        public static CDtCategorySearchConditionContainer GetInstance()
        {
            lock (s_lockObject)
            {
                // Lazy creation under the lock. The constructor does no work, so no file is read
                // until one of the dictionary properties is first touched.
                if (s_instance == null)
                {
                    s_instance = new CDtCategorySearchConditionContainer();
                }

                return s_instance;
            }
        }

        /// <summary>
        /// Gets the category search condition data.
        /// </summary>
        /// <param name="i_categoryLocation">The category location.</param>
        /// <returns>カテゴリサーチ条件データ</returns>
        public CDtCategorySearchConditionData GetCategorySearchConditionData(string i_categoryLocation)
        {
            lock (s_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetCategorySearchConditionData"));

                    //　引数チェックを行います。
                    if (string.IsNullOrEmpty(i_categoryLocation))
                    {
                        // A null or empty location returns null without touching the dictionary.
                        // Callers that go on to use the result, such as SaveSearchConditions,
                        // therefore need a non-empty location.
                        return null;
                    }

                    // 戻り値を作成します。
                    CDtCategorySearchConditionData ret = null;

                    // Catchしているかどうか、判定します。
                    if (this.ConditionDictionary.ContainsKey(i_categoryLocation))
                    {
                        // Catchしている場合、Catchしていた情報を取り出す。
                        ret = this.ConditionDictionary[i_categoryLocation];
                    }
                    else
                    {
                        // 新規の場合
                        ret = new CDtCategorySearchConditionData(i_categoryLocation);
                        // An unknown location gets a new empty entry that stays in the dictionary.
                        // Merely asking for a location registers it, and it is then written as an
                        // empty Category element on the next file write.
                        this.ConditionDictionary.Add(i_categoryLocation, ret);
                    }

                    return ret;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetCategorySearchConditionData"));
                }
            }
        }

        /// <summary>
        /// Saves the search conditions.
        /// </summary>
        /// <param name="i_categoryAddress">The category address.</param>
        /// <param name="i_categorySearchItemWrapperList">The category search item wrapper list.</param>
        [CLSCompliant(false)]
        public void SaveSearchConditions(string i_categoryAddress, IList<CDtCategorySearchItemWrapper> i_categorySearchItemWrapperList)
        {
            lock (s_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("SaveSearchConditions"));

                    // 現在のカテゴリパス情報を取得します。
                    CDtCategorySearchConditionData searchConditionData = this.GetCategorySearchConditionData(i_categoryAddress);

                    // A null list leaves the stored conditions unchanged, but the file is still
                    // rewritten below.
                    if (i_categorySearchItemWrapperList != null)
                    {
                        if (i_categorySearchItemWrapperList.Count >= 0)
                        {
                            // ローカル検索の情報をクリアを行います。
                            searchConditionData.ConditionList.Clear();

                            // 引数で受け取ったカテゴリ検索条件アイテムのリストを全探索を行います。
                            foreach (CDtCategorySearchItemWrapper categorySearchWrapper in i_categorySearchItemWrapperList)
                            {
                                // The stored list is rebuilt in the order of the wrapper list.
                                // GetSearchConditionList returns stored conditions in that same
                                // order, so saving the displayed list keeps its order.
                                CDtSearchConditionDataInfo newCondition = new CDtSearchConditionDataInfo();

                                // 格納されている情報を取得を行う。
                                newCondition.Name = categorySearchWrapper.Item.Name;
                                // Name and Id are what GetSearchConditionList later uses to match
                                // a stored global condition with the category's global search
                                // item. Both must stay exactly as the item reports them.
                                newCondition.Id = categorySearchWrapper.Item.ID;

                                // 検索パラメータ取得を行います。
                                newCondition.SearchProperties = new List<CDtItemProperty>();

                                // ローカル検索かどうか判定を行います。
                                if (categorySearchWrapper.ViewItemInfoType == DtViewItemInfoType.CategoryLocalSearchItem)
                                {
                                    // Only local conditions keep search properties. Each
                                    // property's Item, Value and Format are set on a new
                                    // CDtItemProperty, so later assignments to the wrapper's
                                    // property objects do not change the stored condition.
                                    newCondition.Type = CDtCategorySearchConditionContainer.SEARCH_CONDITION_TYPE_LOCAL;

                                    foreach (CDtItemProperty property in categorySearchWrapper.Item.SearchItemProperties)
                                    {
                                        // 格納されているローカル検索の情報を取得を行う。
                                        CDtItemProperty newProperty = new CDtItemProperty();

                                        newProperty.Item = property.Item;
                                        newProperty.Value = property.Value;
                                        newProperty.Format = property.Format;

                                        newCondition.SearchProperties.Add(newProperty);
                                    }
                                }
                                else
                                {
                                    // A global condition is stored with an empty property list.
                                    // Its criteria come from the category's own global item each
                                    // time the list is rebuilt.
                                    newCondition.Type = CDtCategorySearchConditionContainer.SEARCH_CONDITION_TYPE_GLOBAL;
                                }

                                // 作成情報を格納します。
                                searchConditionData.ConditionList.Add(newCondition);
                            }
                        }
                    }

                    // 検索条件ファイルに格納を行います。
                    this.writeSearchConditionFile();
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("SaveSearchConditions"));
                }
            }
        }

        /// <summary>
        /// 説明 : カテゴリ検索条件リストを取得
        /// </summary>
        /// <param name="i_category">カテゴリー</param>
        /// <param name="i_thumbnailsRequest">サムネイルファイル取得情報</param>
        /// <returns>カテゴリ検索条件アイテムリスト</returns>
        [CLSCompliant(false)]
        public IList<CDtCategorySearchItemWrapper> GetSearchConditionList(CDtCategory i_category, CDtThumbnailsRequest i_thumbnailsRequest)
        {
            lock (s_lockObject)
            {
                CDtResultData resultData = null;
                // This overload passes no result object. The full overload then makes a local one,
                // so status and messages do not reach this caller.
                return this.GetSearchConditionList(i_category, i_thumbnailsRequest, resultData);
            }
        }

        /// <summary>
        /// カテゴリ検索条件リストを取得
        /// </summary>
        /// <param name="i_category">カテゴリー</param>
        /// <param name="i_thumbnailsRequest">サムネイルファイル取得情報</param>
        /// <param name="io_resultData">結果詳細情報</param>
        /// <returns>カテゴリ検索条件アイテムリスト</returns>
        [CLSCompliant(false)]
        public IList<CDtCategorySearchItemWrapper> GetSearchConditionList(CDtCategory i_category, CDtThumbnailsRequest i_thumbnailsRequest, CDtResultData io_resultData)
        {
            lock (s_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetSearchConditionList"));

                    List<CDtCategorySearchItemWrapper> listRet = new List<CDtCategorySearchItemWrapper>();

                    //// 引数をチェックします。
                    if (i_category == null)
                    {
                        // With no category an empty list is returned and no stored data is looked
                        // up or registered.
                        return listRet;
                    }

                    // Global items are fetched from the category on every call. Stored conditions
                    // only decide which of them appear among the saved entries and in what order.
                    IList<CDtCategorySearchItem> globalSearchConditionItemList = i_category.GetCategorySearchItemList();
                    // This lookup also registers the category's location if it was unknown, so the
                    // next write of the condition file includes it.
                    CDtCategorySearchConditionData searchConditionData = this.GetCategorySearchConditionData(i_category.Address);

                    // グローバル検索条件にある検索条件の件数を取得します。
                    searchConditionData.NotSettingGlobalCount = 0;

                    // 取得件数が上限かどうかを示すフラグ。
                    bool isCountLimit = false;

                    // Set when any local condition refers to a property the category no longer
                    // offers in the same form. It only adds a message at the end and does not drop
                    // the condition from the list.
                    bool isNotFoundItem = false;

                    // ローカル検索の情報を取得
                    foreach (CDtSearchConditionDataInfo condition in searchConditionData.ConditionList)
                    {
                        // ローカル検索かどうか判定します。
                        if (condition.Type.Equals(CDtCategorySearchConditionContainer.SEARCH_CONDITION_TYPE_LOCAL))
                        {
                            // CreateLocalSearchItemWrapper resets this to None and then sets
                            // Success or Error from the property check. As a side effect it
                            // removes stale properties from the stored condition object, and that
                            // change reaches the file on its next write.
                            DtResultType result = DtResultType.None;
                            CDtCategorySearchItemWrapper localWrapper = CDtCategorySearchConditionContainer.CreateLocalSearchItemWrapper(
                                i_category,
                                i_category.Address,
                                i_category.BasicProperties,
                                i_category.ExtensionProperties,
                                i_category.LogOnUserName,
                                i_thumbnailsRequest,
                                condition,
                                ref result);

                            if (DtResultType.Error.Equals(result))
                            {
                                isNotFoundItem = true;
                            }

                            // The wrapper is added whatever the check result. A local condition
                            // whose properties were trimmed still appears, carrying only the
                            // remaining ones.
                            listRet.Add(localWrapper);
                        }
                        else
                        {
                            // グローバル検索の情報を取得
                            foreach (CDtCategorySearchItem searchItem in globalSearchConditionItemList)
                            {
                                // A stored global condition is shown only while the category still
                                // has a global item with the same Name and Id, both compared with
                                // case-sensitive Equals. Otherwise it is left out of the result
                                // but stays in the stored list.
                                if (condition.Name.Equals(searchItem.Name)
                                    && condition.Id.Equals(searchItem.ID))
                                {
                                    // Wrapperを作成を行います。
                                    CDtCategorySearchItemWrapper wrapper = CDtCabinetUtility.CreateCategorySearchItemWrapper(
                                        i_category,
                                        i_category.Address,
                                        i_thumbnailsRequest,
                                        i_category.LogOnUserName,
                                        DtViewItemInfoType.CategoryGlobalSearchItem,
                                        searchItem);

                                    listRet.Add(wrapper);
                                }
                            }
                        }
                    }

                    // Collects the category's global items that no stored condition already
                    // produced. They are sorted and appended after the stored ones.
                    IList<CDtCategorySearchItemWrapper> newListRet = new List<CDtCategorySearchItemWrapper>();

                    // 検索条件ファイルに登録されていないグローバル検索アイテムのリストを作成します。
                    foreach (CDtCategorySearchItem searchItem in globalSearchConditionItemList)
                    {
                        bool isExist = false;

                        foreach (CDtCategorySearchItemWrapper existWrapper in listRet)
                        {
                            // Presence is judged by ID alone against everything already in
                            // listRet, local wrappers included. A global item whose ID matches any
                            // shown entry is not added a second time.
                            if (existWrapper.Item.ID.Equals(searchItem.ID))
                            {
                                isExist = true;
                                break;
                            }
                        }

                        // 追加判定
                        if (isExist == false)
                        {
                            // 検索条件リストの制限件数を超えているか確認します。
                            if ((listRet.Count + newListRet.Count) >= CDtCategorySearchConditionContainer.SEARCH_CONDITION_LIST_MAX_COUNT)
                            {
                                // 取得件数が上限ならばフラグをTrueにし、その時点で求めに来たデータを返す。
                                isCountLimit = true;
                                // The cap counts stored and new entries together. Example: with
                                // 4998 stored entries, the first two unlisted globals are added
                                // because 4998+0 and 4998+1 are below 5000. The third sees 4998+2
                                // = 5000 and ends the scan with isCountLimit set. If the stored
                                // entries alone reach 5000, no unlisted global is added at all.
                                break;
                            }

                            // Wrapperを作成を行います。
                            CDtCategorySearchItemWrapper wrapper = new CDtCategorySearchItemWrapper(
                                i_category,
                                i_category.Address,
                                i_thumbnailsRequest,
                                i_category.LogOnUserName,
                                DtViewItemInfoType.CategoryGlobalSearchItem,
                                searchItem);

                            // 未設定のリストに格納を行います。
                            newListRet.Add(wrapper);
                        }
                    }

                    // 登録されていないグローバル検索アイテムのリストを並べ替えて追加します。
                    IList<CDtCategorySearchItemWrapper> listNotSetting = CDtItemSortCommon.SortCategorySearchItemDataList(newListRet);
                    // Unlisted globals are ordered by SortCategorySearchItemDataList and always
                    // come after the stored conditions, which keep their saved order.
                    listRet.AddRange(listNotSetting);

                    // グローバル検索のみ行う検索条件の件数を格納します。
                    searchConditionData.NotSettingGlobalCount = newListRet.Count;

                    // 戻り値を作成。
                    if (io_resultData == null)
                    {
                        // When no result object was passed, a local one is made so the status and
                        // message steps below run without null checks.
                        io_resultData = new CDtResultData(DtResultType.Error);
                    }

                    // Warning means the list was cut at SEARCH_CONDITION_LIST_MAX_COUNT. The
                    // status is set before any message is added, so the not-found message can
                    // accompany either status.
                    io_resultData.Result = isCountLimit ? DtResultType.Warning : DtResultType.Success;

                    if (isNotFoundItem)
                    {
                        CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(
                            null,
                            "MG_FLV_0380",
                            CDtBrowserErrorCodeManager.Instance.GetProperty(
                                "072"));
                        // Message MG_FLV_0380 is added once, however many local conditions failed
                        // the property check.
                        io_resultData.AddMessageInformationList("MG_FLV_0380",
                            DtResultErrorType.Error, messageData, DtMessageTrigger.None);
                    }

                    return listRet;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetSearchConditionList"));
                }
            }
        }

        /// <summary>
        /// カテゴリローカル検索アイテムリストアイテムを作成
        /// </summary>
        /// <param name="i_cabinet">対象キャビネット</param>
        /// <param name="i_categoryLocation">カテゴリの格納場所</param>
        /// <param name="i_basicProperties">カテゴリー項目リスト</param>
        /// <param name="i_extensionProperties">アドオン管理用項目リスト</param>
        /// <param name="i_logOnUserName">ログオンユーザ名</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得情報</param>
        /// <param name="io_condition">カテゴリー検索条件情報</param>
        /// <returns>カテゴリ検索アイテム:ローカル:Wrapper。対象データがない場合は、NULL</returns>
        [CLSCompliant(false)]
        public static CDtCategorySearchItemWrapper CreateLocalSearchItemWrapper(
            CDtCabinet i_cabinet,
            string i_categoryLocation,
            IList<CDtItemProperty> i_basicProperties,
            IList<CDtItemProperty> i_extensionProperties,
            string i_logOnUserName,
            CDtThumbnailsRequest i_thumbnailsRequest,
            CDtSearchConditionDataInfo io_condition)
        {
            DtResultType result = DtResultType.None;
            // Overload for callers that do not need the check result. The outcome is computed and
            // then discarded.
            return CreateLocalSearchItemWrapper(
                i_cabinet,
                i_categoryLocation,
                i_basicProperties,
                i_extensionProperties,
                i_logOnUserName,
                i_thumbnailsRequest,
                io_condition,
                ref result);
        }

        /// <summary>
        /// カテゴリローカル検索アイテムリストアイテムを作成
        /// </summary>
        /// <param name="i_cabinet">対象キャビネット</param>
        /// <param name="i_categoryLocation">カテゴリの格納場所</param>
        /// <param name="i_basicProperties">カテゴリー項目リスト</param>
        /// <param name="i_extensionProperties">アドオン管理用項目リスト</param>
        /// <param name="i_logOnUserName">ログオンユーザ名</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得情報</param>
        /// <param name="io_condition">カテゴリー検索条件情報</param>
        /// <param name="io_result">条件を満して取得出来たか。</param>
        /// <returns>カテゴリ検索アイテム:ローカル:Wrapper。対象データがない場合は、NULL</returns>
        [CLSCompliant(false)]
        public static CDtCategorySearchItemWrapper CreateLocalSearchItemWrapper(
            CDtCabinet i_cabinet,
            string i_categoryLocation,
            IList<CDtItemProperty> i_basicProperties,
            IList<CDtItemProperty> i_extensionProperties,
            string i_logOnUserName,
            CDtThumbnailsRequest i_thumbnailsRequest,
            CDtSearchConditionDataInfo io_condition,
            ref DtResultType io_result)
        {
            // The method is static but takes the same lock as the instance methods, so it is safe
            // to call both from inside them and on its own.
            lock (s_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart("CDtCategorySearchConditionContainer." + CIwLogger.GetMethodName("CreateLocalSearchItemWrapper"));

                    // 引数チェック
                    io_result = DtResultType.None;

                    if (string.IsNullOrEmpty(i_categoryLocation)
                        || i_basicProperties == null
                        || i_extensionProperties == null
                        || io_condition == null)
                    {
                        // Any missing input returns null with io_result left at None.
                        // GetSearchConditionList does not treat that as an error and adds the null
                        // entry as returned.
                        return null;
                    }

                    // カテゴリー項目およびアドオン項目から、名称と入力タイプを一致するものを抽出。
                    IList<CDtItemProperty> properties = new List<CDtItemProperty>();

                    // The check removes from io_condition.SearchProperties every property that is
                    // missing, is neither visible nor searchable, or has a different Format,
                    // changing the caller's stored condition in place. Error means at least one
                    // was removed.
                    bool isSameProperty = checkSearchConditionProperty(i_basicProperties, i_extensionProperties, io_condition.SearchProperties);
                    io_result = isSameProperty ? DtResultType.Success : DtResultType.Error;

                    foreach (CDtItemProperty conditionProperty in io_condition.SearchProperties)
                    {
                        // アドオンの情報から取り出す。
                        CDtItemProperty property = i_extensionProperties.SingleOrDefault(x => x.Item == conditionProperty.Item);

                        // なければ、カテゴリー項目から取り出す。
                        if (property == null)
                        {
                            // Extension properties win over basic ones with the same Item name.
                            // SingleOrDefault throws InvalidOperationException if one list holds
                            // two properties with that name.
                            property = i_basicProperties.SingleOrDefault(x => x.Item == conditionProperty.Item);
                        }

                        // Properties still not found are skipped, so the built search item holds
                        // only items the category currently has. The Format and other settings
                        // come from the category's property, and only Value comes from the stored
                        // condition.
                        if (property != null)
                        {
                            // 値クリア後の情報が必要なので、コピーをとる。
                            CDtItemProperty cloneProperty = property.CloneExceptValue();

                            // 検索条件から、検索値を引き継ぐ。
                            cloneProperty.Value = conditionProperty.Value;

                            // 引き継いだ項目格納リストに格納。
                            properties.Add(cloneProperty);
                        }
                    }

                    // ローカル検索条件アイテムを作成。
                    CDtCategorySearchItem searchItem = CDtCommonDataUtility.CreateCategorySearchItem(
                        i_categoryLocation,
                        io_condition.Id,
                        io_condition.Name,
                        properties);

                    // 戻す値は、CDtCategorySearchItemWrapper
                    return CDtCabinetUtility.CreateCategorySearchItemWrapper(
                        i_cabinet,
                        i_categoryLocation,
                        i_thumbnailsRequest,
                        i_logOnUserName,
                        DtViewItemInfoType.CategoryLocalSearchItem,
                        searchItem);
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd("CDtCategorySearchConditionContainer." + CIwLogger.GetMethodName("CreateLocalSearchItemWrapper"));
                }
            }
        }

        /// <summary>
        /// カテゴリローカル検索アイテムを取得します。
        /// </summary>
        /// <param name="i_localSearchConditionId">ローカル検索条件Id</param>
        /// <param name="i_categoryLocation">カテゴリーの格納場所</param>
        /// <param name="i_basicProperties">カテゴリー項目リスト</param>
        /// <param name="i_extensionProperties">アドオン管理用項目リスト</param>
        /// <param name="i_logOnUserName">ログオンユーザ名(サムネイル取得で使用)</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得情報</param>
        /// <returns>カテゴリー検索条件アイテムを戻します。</returns>
        [CLSCompliant(false)]
        public CDtCategorySearchItem GetCategoryLocalSearchItem(
            string i_localSearchConditionId,
            string i_categoryLocation,
            IList<CDtItemProperty> i_basicProperties,
            IList<CDtItemProperty> i_extensionProperties,
            string i_logOnUserName,
            CDtThumbnailsRequest i_thumbnailsRequest)
        {
            lock (s_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetCategoryLocalSearchItem"));

                    // An unknown location is registered here with an empty list and then returns
                    // null through the empty-list check below.
                    CDtCategorySearchConditionData searchConditionData = this.GetCategorySearchConditionData(i_categoryLocation);

                    if (searchConditionData == null || searchConditionData.ConditionList == null
                        || searchConditionData.ConditionList.Count == 0)
                    {
                        return null;
                    }

                    foreach (CDtSearchConditionDataInfo condition in searchConditionData.ConditionList)
                    {
                        // Only local conditions are considered. Id is compared ignoring case,
                        // which matches how CreateLocalId rejects collisions, and the first match
                        // wins.
                        if (condition.Type.Equals(CDtCategorySearchConditionContainer.SEARCH_CONDITION_TYPE_LOCAL)
                            && condition.Id.Equals(i_localSearchConditionId, StringComparison.OrdinalIgnoreCase))
                        {
                            // No cabinet is passed, because only the built search item is wanted.
                            // The property check inside may still trim stale properties from the
                            // stored condition.
                            CDtCategorySearchItemWrapper wrapper = CDtCategorySearchConditionContainer.CreateLocalSearchItemWrapper(
                                null,
                                i_categoryLocation,
                                i_basicProperties,
                                i_extensionProperties,
                                i_logOnUserName,
                                i_thumbnailsRequest,
                                condition);

                            return wrapper.Item;
                        }
                    }

                    return null;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetCategoryLocalSearchItem"));
                }
            }
        }

        /// <summary>
        /// 検索条件を保存します。
        /// </summary>
        /// <param name="i_categoryLocation">カテゴリーの格納場所</param>
        /// <param name="i_search">カテゴリー検索条件アイテム</param>
        /// <returns>検索条件がの登録処理が実行されたかのフラグ </returns>
        [CLSCompliant(false)]
        public bool SaveSearchCondition(string i_categoryLocation, CDtCategorySearchItem i_search)
        {
            lock (s_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("SaveSearchCondition"));

                    // 引数のチェック
                    if (!string.IsNullOrEmpty(i_categoryLocation) && i_search != null)
                    {
                        // 検索条件
                        CDtSearchConditionDataInfo searchCondition = new CDtSearchConditionDataInfo();

                        searchCondition.Name = i_search.Name;
                        // The Id is taken from the item as it is. CreateLocalId is the method here
                        // that produces an Id not used by any stored local condition.
                        searchCondition.Id = i_search.ID;
                        // Conditions saved through this method are always local.
                        searchCondition.Type = CDtCategorySearchConditionContainer.SEARCH_CONDITION_TYPE_LOCAL;

                        searchCondition.SearchProperties = new List<CDtItemProperty>();

                        // カテゴリー検索条件の値情報を検索パラメータに格納する。
                        foreach (CDtItemProperty property in i_search.SearchItemProperties)
                        {
                            CDtItemProperty newProperty = new CDtItemProperty();

                            // Only Item, Value and Format are carried over into new property
                            // objects. Other settings of the item's properties are restored later
                            // from the category by CreateLocalSearchItemWrapper.
                            newProperty.Item = property.Item;
                            newProperty.Value = property.Value;
                            newProperty.Format = property.Format;

                            searchCondition.SearchProperties.Add(newProperty);
                        }

                        // ローカルディクショナリに情報を格納する。
                        CDtCategorySearchConditionData searchConditionData = this.GetCategorySearchConditionData(i_categoryLocation);
                        // The condition is appended at the end with no check for an existing Id.
                        // When the file is read back, readSearchConditionFile keeps only the first
                        // condition per Id, ignoring case. The file is written even when the
                        // arguments were empty, and the method returns true only when that write
                        // succeeds.
                        searchConditionData.ConditionList.Add(searchCondition);
                    }

                    // カテゴリ検索条件ファイルに格納を行います。
                    return this.writeSearchConditionFile();
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("SaveSearchCondition"));
                }
            }
        }

        /// <summary>
        /// 検索条件を削除します。
        /// </summary>
        /// <param name="i_categoryLocation">カテゴリーの格納場所</param>
        /// <param name="i_search">カテゴリー検索条件アイテム</param>
        [CLSCompliant(false)]
        public void DeleteSearchCondition(string i_categoryLocation, CDtItem i_search)
        {
            lock (s_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("DeleteSearchCondition"));

                    // 引数のチェック
                    if (!string.IsNullOrEmpty(i_categoryLocation) && i_search != null)
                    {
                        // ローカルディクショナリから情報を取得を行う。
                        CDtCategorySearchConditionData searchConditionData = this.GetCategorySearchConditionData(i_categoryLocation);

                        // GetIndex on the category data finds the position by Name and ID. A
                        // result of -1 means no match, and nothing is removed.
                        int index = searchConditionData.GetIndex(i_search.Name, i_search.ID);
                        if (index != -1)
                        {
                            // One entry is removed per call. The file is rewritten afterwards even
                            // when nothing was removed or the arguments were empty.
                            searchConditionData.ConditionList.RemoveAt(index);
                        }
                    }

                    // カテゴリ検索条件ファイルに格納を行います。
                    this.writeSearchConditionFile();
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("DeleteSearchCondition"));
                }
            }
        }

        /// <summary>
        /// ローカル検索条件のIDを作成を行います。
        /// </summary>
        /// <returns>ローカル検索条件Id</returns>
        public string CreateLocalId()
        {
            lock (s_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CreateLocalId"));

                    // ローカル内の検索条件をすべて取得を行います。
                    Collection<CDtSearchConditionDataInfo> conditionList = new Collection<CDtSearchConditionDataInfo>();
                    // Local conditions are collected from every category, so a new Id is unique
                    // across all locations and not only within one.
                    foreach (CDtCategorySearchConditionData conditionData in this.ConditionDictionary.Values)
                    {
                        foreach (CDtSearchConditionDataInfo condition in conditionData.ConditionList)
                        {
                            if (condition.Type.Equals(CDtCategorySearchConditionContainer.SEARCH_CONDITION_TYPE_LOCAL))
                            {
                                conditionList.Add(condition);
                            }
                        }
                    }

                    // ローカルID格納用変数
                    string id = string.Empty;

                    // ランダム値を作成を行います。
                    Random rand = new Random();

                    // リストにあるIDと同一か判定するフラグ
                    bool isExist;

                    // rand.Next(99999999) yields 0 to 99999998, formatted with invariant digits
                    // and no padding, for example Local0 or Local12345678. The loop draws again
                    // while any collected Id equals the candidate, ignoring case. The Id only
                    // becomes taken once a condition carrying it is saved.
                    do
                    {
                        // リストにあるIDと同一か判定するフラグを初期化する
                        isExist = false;

                        // 検索条件.ローカルID
                        id = CDtCategorySearchConditionContainer.SEARCH_CONDITION_TYPE_LOCAL + rand.Next(99999999).ToString(CultureInfo.InvariantCulture);

                        // 作成したローカルIDがローカル検索に存在しているか確認を行う。
                        foreach (CDtSearchConditionDataInfo conditionData in conditionList)
                        {
                            // 既存のリストと比べる。
                            if (conditionData.Id.Equals(id, StringComparison.OrdinalIgnoreCase))
                            {
                                // 同一ならば、フラグをTrueにし、ループから抜ける。
                                isExist = true;
                                break;
                            }
                        }

                        // フラグがTrueならば、ループ続行。新しい値を取得させる。
                    } while (isExist);

                    // 新しいIDを戻り値へと格納する。
                    return id;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CreateLocalId"));
                }
            }
        }

        /// <summary>
        /// 名称の変更を行います。
        /// </summary>
        /// <param name="i_categoryLocation">カテゴリーの格納場所</param>
        /// <param name="i_id">検索条件のId</param>
        /// <param name="i_newName">新しい表示名称</param>
        /// <returns>検索条件名称の変更処理が実行されたかのフラグ </returns>
        public bool UpdateSearchConditionRename(string i_categoryLocation, string i_id, string i_newName)
        {
            lock (s_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("UpdateSearchConditionRename"));

                    // 引数チェック
                    if (string.IsNullOrEmpty(i_categoryLocation))
                    {
                        return false;
                    }

                    if (string.IsNullOrEmpty(i_newName))
                    {
                        // An empty location or an empty new name returns false without writing
                        // anything.
                        return false;
                    }

                    CDtCategorySearchConditionData searchConditionData = this.GetCategorySearchConditionData(i_categoryLocation);

                    // ずっと保持するのではなく、検索条件情報から探しだす。
                    CDtSearchConditionDataInfo searchCondition = new CDtSearchConditionDataInfo();
                    bool isFind = false;
                    foreach (CDtSearchConditionDataInfo cond in searchConditionData.ConditionList)
                    {
                        // Id is matched with string.Equals, which is ordinal and case-sensitive. A
                        // null i_id matches no condition.
                        if (cond.Id.Equals(i_id))
                        {
                            searchCondition = cond;
                            isFind = true;
                            break;
                        }
                    }

                    // Both local and global conditions can be renamed here.
                    if (isFind)
                    {
                        // 検索条件名に対して文字数のチェックを行う。
                        string removeLengthString = CDtBrowserConvertUtility.RemoveOverLength(i_newName, CDtCategorySearchConditionContainer.SEARCH_CONDITION_NAME_MAX_SIZE);

                        // ユーザ名が調整後と異なる場合。
                        if (!i_newName.Equals(removeLengthString))
                        {
                            // Names longer than SEARCH_CONDITION_NAME_MAX_SIZE are cut by
                            // RemoveOverLength before they are stored. The name is changed on the
                            // object inside the dictionary, so it takes effect in memory even if
                            // the write below fails.
                            i_newName = removeLengthString;
                        }

                        searchCondition.Name = i_newName;

                        // カテゴリ検索条件ファイルに格納を行います。
                        return this.writeSearchConditionFile();
                    }
                    else
                    {
                        // An unknown Id returns false, and nothing is written.
                        return false;
                    }
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("UpdateSearchConditionRename"));
                }
            }
        }

        /// <summary>
        /// 対象カテゴリーの最終検索条件情報を取得
        /// </summary>
        /// <param name="i_categoryLocation">カテゴリの格納場所</param>
        /// <returns>最終検索条件情報</returns>
        [CLSCompliant(false)]
        public CDtCategoryLastSearchConditionData GetCategoryLastSearchConditionData(string i_categoryLocation)
        {
            lock (s_lockObject)
            {
                try
                {
                    // Same get-or-create pattern as GetCategorySearchConditionData, but with no
                    // argument check. A null location makes Dictionary throw
                    // ArgumentNullException, while an empty string is accepted as a key.
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetCategoryLastSearchConditionData"));

                    // 戻り値を初期化する。
                    CDtCategoryLastSearchConditionData ret = null;

                    // Catchしているかどうか、判定します。
                    if (this.LastConditionDictionary.ContainsKey(i_categoryLocation))
                    {
                        ret = this.LastConditionDictionary[i_categoryLocation];
                    }
                    else
                    {
                        // 引数で渡された、カテゴリ格納情報から
                        ret = new CDtCategoryLastSearchConditionData(i_categoryLocation);

                        // The new entry starts from the location alone and stays in the
                        // dictionary. It is written out on the next writeLastSearchConditionFile
                        // call.
                        this.LastConditionDictionary.Add(i_categoryLocation, ret);
                    }

                    return ret;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetCategoryLastSearchConditionData"));
                }
            }
        }

        /// <summary>
        /// 最終検索条件を保存します。
        /// </summary>
        /// <param name="i_categoryLocation">カテゴリーの格納場所</param>
        /// <param name="i_search">カテゴリー検索条件</param>
        /// <returns>検索条件の登録処理が実行されたかのフラグ</returns>
        [CLSCompliant(false)]
        public bool SaveLastSearchCondition(string i_categoryLocation, CDtCategorySearchCondition i_search)
        {
            lock (s_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("SaveLastSearchCondition"));

                    // 引数のチェック
                    if (!string.IsNullOrEmpty(i_categoryLocation) && i_search != null)
                    {
                        // 検索条件
                        CDtSearchConditionDataInfo searchCondition = new CDtSearchConditionDataInfo();

                        // 検索条件のアイテムリストを作成する。
                        searchCondition.SearchProperties = new List<CDtItemProperty>();

                        // カテゴリー検索条件の値情報を検索パラメータに格納する。
                        CDtCategoryLastSearchConditionData lastConditionData = this.GetCategoryLastSearchConditionData(i_categoryLocation);
                        // Only Item, Value and Format of each property are kept. A last-search
                        // condition has no Name, Id or Type, which matches the file shape written
                        // with i_isNeedId false.
                        foreach (CDtItemProperty property in i_search.SearchItemPropertyList)
                        {
                            CDtItemProperty newProperty = new CDtItemProperty();

                            newProperty.Item = property.Item;
                            newProperty.Value = property.Value;
                            newProperty.Format = property.Format;

                            // The last-search file is rewritten even when the arguments were
                            // missing, and the result is true only when that write succeeds.
                            searchCondition.SearchProperties.Add(newProperty);
                        }

                        // ローカルディクショナリに情報を格納する。
                        lastConditionData.UpdateConditionInfo(searchCondition);
                    }

                    // カテゴリ検索条件ファイルに格納を行います。
                    return this.writeLastSearchConditionFile();
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("SaveLastSearchCondition"));
                }
            }
        }

        /// <summary>
        /// 最終検索条件のプロパティチェック
        /// </summary>
        /// <param name="i_category">対象カテゴリー情報</param>
        [CLSCompliant(false)]
        public void CheckLastSearchConditionProperty(CDtCategory i_category)
        {
            lock (s_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CheckLastSearchConditionProperty"));

                    // A null category does nothing.
                    if (i_category != null)
                    {
                        if (i_category.LastSearchCondition.SearchItemPropertyList != null)
                        {
                            // 最終検索条件の情報を取得する。
                            CDtCategoryLastSearchConditionData lastConditionData;
                            // TryGetValue does not create an entry, unlike
                            // GetCategoryLastSearchConditionData. A category with no stored last
                            // search is therefore left as it is.
                            bool isExist = this.LastConditionDictionary.TryGetValue(i_category.Address, out lastConditionData);
                            if (isExist)
                            {
                                // プロパティチェックで変更があった場合、情報を格納する。
                                if (lastConditionData.ConditionInfo != null)
                                {
                                    // The check removes stale properties from the stored
                                    // ConditionInfo in place and returns false when it removed
                                    // any.
                                    bool isSameProperty = checkSearchConditionProperty(i_category.BasicProperties, i_category.ExtensionProperties, lastConditionData.ConditionInfo.SearchProperties);
                                    if (isSameProperty == false)
                                    {
                                        // Only when something was removed is the trimmed info
                                        // passed back and the category's LastSearchCondition
                                        // replaced. Nothing is written to the file here; the
                                        // trimmed version is saved the next time
                                        // writeLastSearchConditionFile runs.
                                        lastConditionData.UpdateConditionInfo(lastConditionData.ConditionInfo);
                                        i_category.LastSearchCondition = lastConditionData.Condition;
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CheckLastSearchConditionProperty"));
                }
            }
        }

        /// <summary>
        /// ライブラリ検索条件リストを削除を行います。
        /// </summary>
        /// <param name="i_categoryLocation">検索条件の保存先</param>
        public void DeleteLibrarySearchCondition(string i_categoryLocation)
        {
            lock (s_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("DeleteLibrarySearchCondition"));

                    // 引数のチェック
                    if (!string.IsNullOrEmpty(i_categoryLocation))
                    {
                        // ディクショナリで保持している情報の削除
                        if (this.ConditionDictionary.ContainsKey(i_categoryLocation))
                        {
                            // Each file is rewritten only when its dictionary actually held the
                            // location, so deleting an unknown location leaves both files
                            // untouched. The condition file write is still refused if its earlier
                            // read failed.
                            this.ConditionDictionary.Remove(i_categoryLocation);

                            // 検索条件ファイルに格納を行います。
                            this.writeSearchConditionFile();
                        }

                        // ディクショナリで保持している情報の削除
                        if (this.LastConditionDictionary.ContainsKey(i_categoryLocation))
                        {
                            this.LastConditionDictionary.Remove(i_categoryLocation);

                            // 最終検索条件ファイルに格納を行います。
                            this.writeLastSearchConditionFile();
                        }
                    }
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("DeleteLibrarySearchCondition"));
                }
            }
        }
        #endregion

        #region Private method.
        #region Acquire read file.
        /// <summary>
        /// 検索条件ファイルを読み込む
        /// </summary>
        private void readSearchConditionFile()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("readSearchConditionFile"));

                // Cleared first, so that a missing file, the normal state before anything is
                // saved, leaves later writes allowed.
                this.m_isConditionFileReadFailed = false;

                // 指定したフォルダにファイルが存在するか確認を行います。
                if (!File.Exists(CDtCategorySearchConditionContainer.CATEGORY_SEARCH_CONDITION_PATH))
                {
                    return;
                }

                // XMLファイルを読み込むためのインスタンスを生成
                XmlDocument document = new XmlDocument();

                CDtXmlFileAccess accessXmlFile = new CDtXmlFileAccess();

                try
                {
                    // A file that is still there after a failed load (e.g. locked) is not
                    // overwritten.
                    if (accessXmlFile.LoadXmlFile(ref document, CDtCategorySearchConditionContainer.CATEGORY_SEARCH_CONDITION_PATH))
                    {
                        // This branch is the failed-load path. The flag is set only if the file
                        // still exists. A file that vanished between the two checks may later be
                        // recreated from the empty dictionary, while one that exists but could not
                        // be loaded blocks every writeSearchConditionFile call in this run.
                        this.m_isConditionFileReadFailed = File.Exists(CDtCategorySearchConditionContainer.CATEGORY_SEARCH_CONDITION_PATH);
                        return;
                    }
                }
                catch (IOException)
                {
                    // ファイル状態チェックしているため、ここに来ない。
                    this.m_isConditionFileReadFailed = true;
                    return;
                }

                XmlElement rootElement = document.DocumentElement;
                if (rootElement == null)
                {
                    // No root element means nothing is loaded and the dictionary stays empty.
                    return;
                }

                // Only direct Category children of the root are read, and other element names are
                // ignored. A Location is read only the first time it appears: the ContainsKey test
                // on the field skips later Category elements with the same Location, and empty
                // Locations are skipped too.
                foreach (XmlElement node in rootElement.ChildNodes)
                {
                    // パスか判定
                    if (node.Name.Equals(CDtCategorySearchConditionContainer.XML_NODE_NAME_CATEGORY))
                    {
                        // パスを取り出す。
                        string location = node.GetAttribute(CDtCategorySearchConditionContainer.XML_ATTRIBUTE_NAME_LOCATION);

                        // 基本リストにカテゴリ格納場所が存在しており、カテゴリ条件リストに存在していないことがあるか確認を行います。
                        if (!string.IsNullOrEmpty(location)
                            && !this.m_conditionDictionary.ContainsKey(location))
                        {
                            // 指定したカテゴリのリストが入れ物に存在するか確認を行う。
                            CDtCategorySearchConditionData searchConditionData = this.GetCategorySearchConditionData(location);

                            // 条件に合致するノードのリストを取得する。
                            foreach (XmlElement element in node)
                            {
                                // Inside a Category only Condition children count, and they are
                                // taken in file order.
                                if (element.Name.Equals(CDtCategorySearchConditionContainer.XML_NODE_NAME_CONDITION))
                                {
                                    CDtSearchConditionDataInfo condition;
                                    try
                                    {
                                        // Passing true asks for Name, Id and Type as well as the
                                        // properties.
                                        condition = readCategorySearchItem(element, true);
                                    }
                                    catch (NullReferenceException exception)
                                    {
                                        // A condition with a missing attribute is skipped and the rest are still read.
                                        CDtDefines.Logger.LogErrorException(exception);
                                        continue;
                                    }

                                    // 取得件数制限確認を行います。
                                    if (searchConditionData.IsMaxItem)
                                    {
                                        // もう条件をキャッシュすることが出来ないので、処理終了。
                                        break;
                                    }

                                    // 指定した検索条件が見つからなければ格納を行います。
                                    bool isExistCondtion = searchConditionData.ConditionList.SingleOrDefault(x => x.Id.Equals(condition.Id, StringComparison.OrdinalIgnoreCase)) != null;
                                    // The IsMaxItem test runs after parsing. Once it is true, the
                                    // rest of this category is skipped, but later categories are
                                    // still read. Ids are compared ignoring case, so of two
                                    // conditions whose Ids differ only in case, or are equal, only
                                    // the first is kept.
                                    if (isExistCondtion == false)
                                    {
                                        // 存在していなければ、検索条件情報を格納する。
                                        searchConditionData.ConditionList.Add(condition);
                                    }
                                }
                            }
                        }
                    }
                }

                return;
            }
            catch (Exception exception)
            {
                // An error outside a single Condition ends the read and keeps the entries added so far. The dictionary is
                // already non-null, so the file is not read again during this run. The next write
                // rebuilds the file from those entries only.
                CDtDefines.Logger.LogErrorException(exception);
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("readSearchConditionFile"));
            }
        }

        /// <summary>
        /// 最終検索条件ファイルを読み込む
        /// </summary>
        private void readLastSearchConditionFile()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("readLastSearchConditionFile"));

                // 指定したフォルダにファイルが存在するか確認を行います。
                if (!File.Exists(CDtCategorySearchConditionContainer.CATEGORY_LAST_SEARCH_CONDITION_PATH))
                {
                    return;
                }

                // XMLファイルを読み込むためのインスタンスを生成
                XmlDocument document = new XmlDocument();

                CDtXmlFileAccess accessXmlFile = new CDtXmlFileAccess();

                try
                {
                    // Only IOException is caught here. Other exceptions reach the outer catch,
                    // which logs them and leaves the dictionary with what was read so far.
                    accessXmlFile.LoadXmlFile(ref document, CDtCategorySearchConditionContainer.CATEGORY_LAST_SEARCH_CONDITION_PATH);
                }
                catch (IOException)
                {
                    // ファイル状態チェックしているため、ここに来ない。
                    return;
                }

                XmlElement rootElement = document.DocumentElement;
                if (rootElement == null)
                {
                    return;
                }

                // Same Category scan as readSearchConditionFile, including skipping empty or
                // repeated Location values.
                foreach (XmlElement node in rootElement.ChildNodes)
                {
                    // カテゴリタグか判定
                    if (node.Name.Equals(CDtCategorySearchConditionContainer.XML_NODE_NAME_CATEGORY))
                    {
                        // パスを取り出す。
                        string location = node.GetAttribute(CDtCategorySearchConditionContainer.XML_ATTRIBUTE_NAME_LOCATION);

                        // 基本リストにカテゴリ格納場所が存在しており、カテゴリ条件リストに存在していないことがあるか確認を行います。
                        if (!string.IsNullOrEmpty(location)
                            && !this.m_lastConditionDictionary.ContainsKey(location))
                        {
                            // Only the first child of a Category is read as the last condition. If
                            // it is not a Condition element, nothing is stored for that location,
                            // and further children are ignored.
                            XmlNode conditionNode = node.FirstChild;
                            if (conditionNode != null && conditionNode.Name.Equals(CDtCategorySearchConditionContainer.XML_NODE_NAME_CONDITION))
                            {
                                // Passing false skips Name, Id and Type, which this file does not
                                // carry. A property missing an attribute throws here. With no
                                // per-Condition catch, that ends the whole read through the outer
                                // catch, keeping the locations read before it.
                                CDtSearchConditionDataInfo newCondition = readCategorySearchItem(conditionNode, false);

                                // カテゴリ格納情報から最終検索条件情報が存在するか確認を行う。
                                CDtCategoryLastSearchConditionData lastConditionData = this.GetCategoryLastSearchConditionData(location);

                                // 最終検索条件情報に格納する。
                                lastConditionData.UpdateConditionInfo(newCondition);
                            }
                        }
                    }
                }

                return;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("readLastSearchConditionFile"));
            }
        }

        /// <summary>
        /// カテゴリー検索条件情報を読み込む。
        /// </summary>
        /// <param name="i_navigable">ノード情報</param>
        /// <param name="i_isNeedId">ID情報以外も取得する必要がある。</param>
        /// <returns>カテゴリー検索条件情報</returns>
        private static CDtSearchConditionDataInfo readCategorySearchItem(IXPathNavigable i_navigable, bool i_isNeedId)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtCategorySearchConditionContainer." + CIwLogger.GetMethodName("readCategorySearchItem"));

                //// 引数のチェックを行います。
                XmlElement element = i_navigable as XmlElement;
                // Only an XmlElement is accepted. Any other IXPathNavigable throws
                // ArgumentException, which the per-Condition catch in readSearchConditionFile does
                // not handle.
                if (!(i_navigable is XmlElement))
                {
                    throw new ArgumentException("ArgumentException : XmlElement");
                }

                XmlAttributeCollection attributes = element.Attributes;

                // 検索条件データ作成。
                CDtSearchConditionDataInfo conditionDataInfo = new CDtSearchConditionDataInfo();

                if (i_isNeedId)
                {
                    // GetNamedItem returns null for a missing attribute, and the dereference then
                    // throws. readSearchConditionFile then skips that Condition, so Name, Id
                    // and Type are required on every saved Condition.
                    conditionDataInfo.Name = attributes.GetNamedItem(CDtCategorySearchConditionContainer.XML_ATTRIBUTE_NAME_NAME).Value;
                    conditionDataInfo.Id = attributes.GetNamedItem(CDtCategorySearchConditionContainer.XML_ATTRIBUTE_NAME_ID).Value;
                    conditionDataInfo.Type = attributes.GetNamedItem(CDtCategorySearchConditionContainer.XML_ATTRIBUTE_NAME_TYPE).Value;
                }

                // The list is always created, so a Condition with no child nodes yields an empty,
                // non-null property list.
                conditionDataInfo.SearchProperties = new List<CDtItemProperty>();

                //// 取得
                foreach (XmlNode node in element.ChildNodes)
                {
                    // Every child node is read as an item property, whatever its name. Each needs
                    // Name, Value and Format attributes, and a missing one throws
                    // NullReferenceException from the Value access. A text or comment child has
                    // null Attributes and throws the same way.
                    XmlAttributeCollection propertyAttributes = node.Attributes;

                    // アイテム作成。
                    CDtItemProperty property = new CDtItemProperty();

                    // Value is read back as the plain string from the file, whatever type the
                    // value had when it was written with ToString.
                    property.Item = propertyAttributes.GetNamedItem(CDtCategorySearchConditionContainer.XML_ATTRIBUTE_NAME_NAME).Value;
                    property.Value = propertyAttributes.GetNamedItem(CDtCategorySearchConditionContainer.XML_ATTRIBUTE_NAME_VALUE).Value;
                    // The Format text is the written Type's ToString output, turned back into a
                    // Type by getFormat.
                    property.Format = getFormat(propertyAttributes.GetNamedItem(CDtCategorySearchConditionContainer.XML_ATTRIBUTE_NAME_FORMAT).Value);

                    conditionDataInfo.SearchProperties.Add(property);
                }

                return conditionDataInfo;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtCategorySearchConditionContainer." + CIwLogger.GetMethodName("readCategorySearchItem"));
            }
        }

        /// <summary>
        /// 入力タイプ名から、入力タイプを取得する。
        /// </summary>
        /// <param name="i_format">入力タイプ名</param>
        /// <returns>入力タイプ</returns>
        private static Type getFormat(string i_format)
        {
            // The mapping from a type name to a Type is done by CDtBrowserConvertUtility. This
            // method gives the read path a single place to call it.
            return CDtBrowserConvertUtility.ConvertStringToType(i_format);
        }
        #endregion

        #region Write search condition file.
        /// <summary>
        /// カテゴリ検索ファイルに格納を行います。
        /// </summary>
        /// <returns>処理終了のフラグ </returns>
        private bool writeSearchConditionFile()
        {
            try
            {
                // There is no catch here, so an IO or XML exception propagates to the public
                // caller after the log-end call in finally.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("writeSearchConditionFile"));

                // The file could not be read, so it is not overwritten from an incomplete dictionary.
                if (this.m_isConditionFileReadFailed)
                {
                    // Returns false without touching the disk. SaveSearchCondition and the rename
                    // then report failure, while the in-memory change remains.
                    return false;
                }

                // フォルダが存在しない場合は作成を行います。
                this.createSearchConditionFile(CDtCategorySearchConditionContainer.CATEGORY_SEARCH_CONDITION_PATH);

                // 更新するドキュメント情報を読み込む
                XmlDocument document = new XmlDocument();

                // アクセスファイル取得
                CDtXmlFileAccess accessXmlFile = new CDtXmlFileAccess();
                // createSearchConditionFile has just made the file if it was missing, so this load
                // normally finds at least the empty root written there.
                if (File.Exists(CDtCategorySearchConditionContainer.CATEGORY_SEARCH_CONDITION_PATH))
                {
                    accessXmlFile.LoadXmlFile(ref document, CDtCategorySearchConditionContainer.CATEGORY_SEARCH_CONDITION_PATH);
                }

                XmlNode rootElement = document.DocumentElement;
                if (rootElement == null)
                {
                    // Without a root element there is nothing to rebuild under, and the write
                    // reports false.
                    return false;
                }

                // 全ての要素を削除を行います。
                rootElement.RemoveAll();

                // カテゴリの格納場所のキーのリストを取得を行います。
                foreach (string location in this.ConditionDictionary.Keys)
                {
                    // パスを要素に格納を行ないます。
                    XmlElement categoryElement = document.CreateElement(CDtCategorySearchConditionContainer.XML_NODE_NAME_CATEGORY);
                    categoryElement.SetAttribute(CDtCategorySearchConditionContainer.XML_ATTRIBUTE_NAME_LOCATION, location);
                    // Every location in the dictionary is written, including ones with an empty
                    // list, since lookups register locations.
                    rootElement.AppendChild(categoryElement);

                    // The location comes from the dictionary's own keys, so
                    // GetCategorySearchConditionData finds it and adds nothing. Adding a key
                    // during this enumeration would make it throw.
                    foreach (CDtSearchConditionDataInfo condition in this.GetCategorySearchConditionData(location).ConditionList)
                    {
                        // Passing true writes Id, Name and Type, which readSearchConditionFile
                        // requires on every Condition. The method returns the negation of
                        // SaveXmlFile's result, so a true from SaveXmlFile is read as failure.
                        System.Xml.XmlElement conditionElement = createConditionElement(document, condition, true);

                        // 作成した要素をカテゴリのタグの下に作成を行います。
                        categoryElement.AppendChild(conditionElement);
                    }
                }

                // ファイルの保存を行います。
                return !accessXmlFile.SaveXmlFile(document, CDtCategorySearchConditionContainer.CATEGORY_SEARCH_CONDITION_PATH);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("writeSearchConditionFile"));
            }
        }

        /// <summary>
        /// 最終検索条件ファイルに格納を行う。
        /// </summary>
        /// <returns>処理終了のフラグ </returns>
        private bool writeLastSearchConditionFile()
        {
            try
            {
                // Same steps as writeSearchConditionFile, but with no read-failure guard.
                // Exceptions propagate to the caller.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("writeLastSearchConditionFile"));

                // フォルダが存在しない場合は作成を行います。
                this.createSearchConditionFile(CDtCategorySearchConditionContainer.CATEGORY_LAST_SEARCH_CONDITION_PATH);

                // 更新するドキュメント情報を読み込む
                XmlDocument document = new XmlDocument();

                // アクセスファイル取得
                CDtXmlFileAccess accessXmlFile = new CDtXmlFileAccess();
                if (File.Exists(CDtCategorySearchConditionContainer.CATEGORY_LAST_SEARCH_CONDITION_PATH))
                {
                    accessXmlFile.LoadXmlFile(ref document, CDtCategorySearchConditionContainer.CATEGORY_LAST_SEARCH_CONDITION_PATH);
                }

                XmlNode rootElement = document.DocumentElement;
                if (rootElement == null)
                {
                    return false;
                }

                // しまう前にすべて消すのに
                rootElement.RemoveAll();

                // Each location gets exactly one Condition element built from its ConditionInfo,
                // without Id, Name or Type. That is the shape readLastSearchConditionFile expects
                // as the first child of a Category.
                foreach (KeyValuePair<string, CDtCategoryLastSearchConditionData> conditionData in this.LastConditionDictionary)
                {
                    // パスを要素に格納を行ないます。
                    XmlElement categoryElement = document.CreateElement(CDtCategorySearchConditionContainer.XML_NODE_NAME_CATEGORY);
                    categoryElement.SetAttribute(CDtCategorySearchConditionContainer.XML_ATTRIBUTE_NAME_LOCATION, conditionData.Key);
                    rootElement.AppendChild(categoryElement);

                    System.Xml.XmlElement conditionElement = createConditionElement(document, conditionData.Value.ConditionInfo, false);

                    // 作成した要素をカテゴリのタグの下に作成を行います。
                    categoryElement.AppendChild(conditionElement);
                }

                // ファイルの保存を行います。
                return !accessXmlFile.SaveXmlFile(document, CDtCategorySearchConditionContainer.CATEGORY_LAST_SEARCH_CONDITION_PATH);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("writeLastSearchConditionFile"));
            }
        }

        /// <summary>
        /// 検索条件ファイルがない場合は、作成を行う。
        /// </summary>
        /// <param name="i_filePath">ファイルある場所</param>
        private void createSearchConditionFile(string i_filePath)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("createSearchConditionFile"));

                // フォルダが存在しない場合は作成を行います。
                DirectoryInfo info = Directory.GetParent(i_filePath);
                // Directory.CreateDirectory also creates any missing parent folders. The skeleton
                // file is written only when no file exists, so an existing file is never replaced
                // here. Both files get the same root element name.
                if (Directory.Exists(info.FullName) == false)
                {
                    CDtDefines.Logger.LogComment(15u, "CreateDirectory:{0} at {1}", info.FullName, "CDtCategorySearchConditionContainer." + CIwLogger.GetMethodName("createSearchConditionFile"));
                    Directory.CreateDirectory(info.FullName);
                }

                // 指定したフォルダにファイルが存在するか確認を行います。
                if (!File.Exists(i_filePath))
                {
                    // 検索ファイルを作成し、閉じる
                    using (XmlTextWriter writer = new XmlTextWriter(i_filePath, Encoding.UTF8))
                    {
                        // インデントを設定します
                        writer.Formatting = Formatting.Indented;

                        // XML宣言を記入します。
                        writer.WriteStartDocument();

                        // ルートタグを記入します。
                        writer.WriteStartElement(CDtCategorySearchConditionContainer.XML_NODE_NAME_CATEGORY_SEARCH_CONDITION_LIST);

                        // xmlnsの出力 
                        writer.WriteAttributeString("xmlns", string.Empty);

                        // 本文記入タグを記入します。
                        writer.WriteString(string.Empty);

                        // 文章終了タグを記入する
                        writer.WriteEndElement();

                        //// ドキュメント終了タグを記入する
                        writer.WriteEndDocument();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("createSearchConditionFile"));
            }
        }

        /// <summary>
        /// 検索条件をXmlに作成して戻す。
        /// </summary>
        /// <param name="i_document">記入先の.Xml情報</param>
        /// <param name="i_condition">検索条件</param>
        /// <param name="i_isNeedId">ID情報以外も出力するかどうかのフラグ</param>
        /// <returns>検索条件のエレメント </returns>
        private System.Xml.XmlElement createConditionElement(XmlDocument i_document, CDtSearchConditionDataInfo i_condition, bool i_isNeedId)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("createConditionElement"));

                // 検索条件タグの作成を行います。
                XmlElement conditionElement = i_document.CreateElement(CDtCategorySearchConditionContainer.XML_NODE_NAME_CONDITION);

                // With true the attributes are written as Id, Name, Type. Reading finds them by
                // name, so their order does not matter.
                if (i_isNeedId)
                {
                    conditionElement.SetAttribute(CDtCategorySearchConditionContainer.XML_ATTRIBUTE_NAME_ID, i_condition.Id);
                    conditionElement.SetAttribute(CDtCategorySearchConditionContainer.XML_ATTRIBUTE_NAME_NAME, i_condition.Name);
                    conditionElement.SetAttribute(CDtCategorySearchConditionContainer.XML_ATTRIBUTE_NAME_TYPE, i_condition.Type);
                }

                // 項目単位で記入を行います。
                foreach (CDtItemProperty property in i_condition.SearchProperties)
                {
                    // Property elements are named after the Item constant, and reading does not
                    // check the element name.
                    System.Xml.XmlElement propertyElement = i_document.CreateElement(CDtCategorySearchConditionContainer.XML_ATTRIBUTE_NAME_ITEM);

                    // Properties with a null Item or Value are left out of the file, so after a
                    // save and reload they are gone from the condition.
                    if (property.Item != null && property.Value != null)
                    {
                        propertyElement.SetAttribute(CDtCategorySearchConditionContainer.XML_ATTRIBUTE_NAME_NAME, property.Item);
                        propertyElement.SetAttribute(CDtCategorySearchConditionContainer.XML_ATTRIBUTE_NAME_VALUE, property.Value.ToString());
                        // Value is stored via ToString and Format as the Type's ToString, normally
                        // its full name. Reading turns Format back into a Type but keeps Value as
                        // a string.
                        propertyElement.SetAttribute(CDtCategorySearchConditionContainer.XML_ATTRIBUTE_NAME_FORMAT, property.Format.ToString());

                        conditionElement.AppendChild(propertyElement);
                    }
                }

                return conditionElement;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("createConditionElement"));
            }
        }
        #endregion

        #region Check property for search condition.

        /// <summary>
        /// 検索条件のプロパティチェックを行う。
        /// </summary>
        /// <param name="i_basicProperties">基本項目プロパティ</param>
        /// <param name="i_extensionProperties">アドオンで管理しているプロパティ</param>
        /// <param name="io_conditionProperties">検索条件プロパティ</param>
        /// <returns>存在している値フラグ</returns>
        private static bool checkSearchConditionProperty(IList<CDtItemProperty> i_basicProperties, IList<CDtItemProperty> i_extensionProperties, IList<CDtItemProperty> io_conditionProperties)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtCategorySearchConditionContainer." + CIwLogger.GetMethodName("checkSearchConditionProperty"));

                // 戻り値を初期化する。
                bool ret = true;

                // 引数チェック
                if (i_basicProperties == null || i_extensionProperties == null || io_conditionProperties == null)
                {
                    // If any list is null, the properties count as matching and nothing is
                    // removed.
                    return ret;
                }

                // 年月、公開確定の情報が、基本項目でく行っている場合、消される可能性がある。
                // 予めの調査確認が必用。
                IList<CDtItemProperty> removeProperties = new List<CDtItemProperty>();

                foreach (CDtItemProperty conditionProperty in io_conditionProperties)
                {
                    // アドオンの情報から取り出す。
                    CDtItemProperty property = i_extensionProperties.SingleOrDefault(x => x.Item == conditionProperty.Item);

                    // なければ、カテゴリー項目から取り出す。
                    if (property == null)
                    {
                        // Same lookup order as CreateLocalSearchItemWrapper: extension properties
                        // first, then basic ones. Example: a condition holds A as String and B as
                        // DateTime, and the category has A as a visible String but no B. B is
                        // collected, removed after the loop, and the method returns false, leaving
                        // only A. An existing property that is neither visible nor searchable, or
                        // whose Format differs, is removed the same way.
                        property = i_basicProperties.SingleOrDefault(x => x.Item == conditionProperty.Item);
                    }

                    // 条件項目に合致項目がなければ、追加。
                    if (property == null
                        || (property.IsVisible == false && property.IsSearchable == false)
                        || property.Format.Equals(conditionProperty.Format) == false)
                    {
                        // 検索条件から削除項目を抽出。
                        ret = false;

                        // 削除項目に追加。
                        removeProperties.Add(conditionProperty);
                    }
                }

                // ループ中は、削除できないので、削除処理は後から
                foreach (CDtItemProperty property in removeProperties)
                {
                    // Removal happens in a second loop because changing a List while a foreach
                    // enumerates it throws InvalidOperationException. The caller's list is changed
                    // in place.
                    io_conditionProperties.Remove(property);
                }

                // True only when no property was removed.
                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtCategorySearchConditionContainer." + CIwLogger.GetMethodName("checkSearchConditionProperty"));
            }
        }
        #endregion

        #endregion
    }
}
