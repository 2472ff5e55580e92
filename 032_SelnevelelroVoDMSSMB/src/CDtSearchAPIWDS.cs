/*
 * Searches a network-drive cabinet through the Windows Search index, using the Search.CollatorDSO
 * OLE DB provider, and hands simple searches to the base class when the index is not requested.
 * The public search methods rebuild and validate the condition, turn its tree of terms into
 * Windows Search SQL, and load the hits into a DataTable. Each row then gets derived IIDMS.*
 * columns, and the table is filtered and sorted again in memory before rows become items one page
 * at a time. One condition tree can be rendered twice, once with Windows Search escaping for the
 * index query and once with DataTable escaping for DataTable.Select. A failed index query surfaces
 * as InvalidOperationException, which each public method turns into an empty list or a paging-key
 * state. Capability flags sit in one static dictionary shared by all instances, and getDataTable
 * reads MaxHitCount from it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.SMB.WDSItem;

namespace Selnevel.elroVo.DMS.SMB
{
  //==========================================================================================
  // 概要     ☆WDS検索API
  //==========================================================================================

  internal class CDtSearchAPIWDS : CDtSearchAPIFSD
  {
    #region 定数 static readonly
    /// <summary>
    /// 簡易検索で対象とするアノテーション項目の最大番号
    /// </summary>
    private const int MAX_ANNOTATION_ITEM_NO_FOR_SIMPLE = 100;

    /// <summary>
    /// アノテーション項目をまとめるグループの別名
    /// </summary>
    private const string GROUP_ALIAS_ANNOTATION = "#Annotations";

    /// <summary>
    /// 先頭のアノテーション項目
    /// </summary>
    private const string EXTENSION_ITEM_PROPERTY_FIRST_ANNOTATIONTEXT = "Selnevel.elroVo.Annotation1";

    /// <summary>
    /// WDS(windows desktop search)のSQLエンコードに必要（WDSのCollatorDSOのダブルクォーテーション内で有効です）。
    /// </summary>
    private static readonly string[] WDS_SQL_ENCORDS = new string[] { "[", "]", "%", "_" };

    /// <summary>
    /// DataSet(DebugでDataSetVisualizerを入れるとひどい目にあう）のSQLエンコードに必要。
    /// </summary>
    private static readonly string[] DATA_TABLE_SQL_ENCORDS = new string[] { "[", "]", "%", "*" };

    /// <summary>
    /// iWDT表示項目とWDSのプロパティ対応辞書
    /// </summary>
    private static readonly Dictionary<string, string> PropertyMappingDic = new Dictionary<string, string>
    {
        { "Selnevel.elroVo.FileLeafName", "System.ItemNameDisplay" },
        { "Selnevel.elroVo.Name", "IIDMS.FilePureName" },
        { "Selnevel.elroVo.Created", "System.DateCreated" },
        { "Selnevel.elroVo.FileSize", "System.Size" },
        { "Selnevel.elroVo.Modified", "System.DateModified" },
        { "Selnevel.elroVo.EncodedAbsLocation", "IIDMS.AbsolutePath" },
        { "Selnevel.elroVo.FileExtension", "System.FileExtension" },
        { "Selnevel.elroVo.FileInLineText", "System.FileName" }
    };

    /// <summary>
    /// iWDT表示項目とWDSのプロパティ対応辞書
    /// </summary>
    private static readonly Dictionary<string, string> PropertyMappingDicDateTimeSearveOff = new Dictionary<string, string>
    {
        { "Selnevel.elroVo.Created", "IIDMS.DateCreatedTicks" },
        { "Selnevel.elroVo.Modified", "IIDMS.DateModifiedTicks" }
    };
    #endregion

    #region フィールド static
    /// <summary>
    /// Capability dictionary shared by every instance of this class. It is built on the first read
    /// of searchCapabilityWDS, and getDataTable reads MaxHitCount from it, so that getter must have
    /// run before a query is built.
    /// </summary>
    private static CDtXmlSerializableDictionary s_cabinetCapability = null;
    #endregion

    #region フィールド
    /// <summary>システムインデックスバルブに対する検索が有効かどうか</summary>
    private bool m_useRemoteIndex;
    #endregion

    #region コンストラクタ

    //==========================================================================================
    // 関数名： ☆CDtSearchAPIWDSコンストラクタ
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆
    // 戻り値 ： なし
    // その他 ： なし
    //==========================================================================================
    internal CDtSearchAPIWDS(CDtItemListClient i_itemListClient, CDtNetworkDriveCabinetEnvironment i_env, bool i_useRemoteIndex)
        : base(i_itemListClient, i_env)
    {
      // When true, getDataTable queries the system index on the host that serves the cabinet path
      // instead of the local one.
      m_useRemoteIndex = i_useRemoteIndex;
    }
    #endregion
    #region プロパティ

    //==========================================================================================
    // 関数名： ☆string プロパティ
    // 機能　 ：☆
    //==========================================================================================
    private CDtXmlSerializableDictionary searchCapabilityWDS
    {
      get
      {
        // Builds the shared dictionary once with fixed flags and a hit cap of 2000. After that,
        // each read only refreshes IsWDSSearchError.
        if (s_cabinetCapability == null)
        {
          CDtXmlSerializableDictionary xml = new CDtXmlSerializableDictionary();
          xml["CanFullTextSearch"] = true;
          xml["CanSimpleSearch"] = true;
          xml["CanAttributeSearchDirectly"] = true;
          xml["CanAttributeSearch"] = true;
          xml["PropdescInstalled"] = true;
          xml["MaxHitCount"] = 2000;
          xml["CanFileAndFolderDivided"] = true;
          // The error flag is computed for this instance's cabinet path. Because the dictionary is
          // static, the most recent caller's value is what all instances see.
          xml["IsWDSSearchError"] = CDtWSearchInformation.IsWDSSearchError(m_env.CabinetPath, true, true);
          s_cabinetCapability = xml;
        }
        else
        {
          // Refreshes only the error flag on later reads. The other entries keep the values from
          // the first build.
          s_cabinetCapability["IsWDSSearchError"] = CDtWSearchInformation.IsWDSSearchError(m_env.CabinetPath, true, true);
        }

        return s_cabinetCapability;
      }
    }
    #endregion

    #region メソッド

    //==========================================================================================
    // 関数名： ☆CDtXmlSerializableDictionary GetSearchCapability
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆
    // 戻り値 ： CDtXmlSerializableDictionary
    // その他 ： なし
    //==========================================================================================
    public override CDtXmlSerializableDictionary GetSearchCapability()
    {
      // Returns the shared dictionary itself rather than a copy, so changes a caller makes to it
      // are visible to later searches.
      return searchCapabilityWDS;
    }

    //==========================================================================================
    // 関数名： ☆IList<CDtItem> SimpleSearch
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆
    // 戻り値 ： IList<CDtItem>
    // その他 ： なし
    //==========================================================================================
    public override IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, bool i_usedDB, bool i_usedIndex, ref string io_pagingKey, ref bool io_cancel)
    {
      s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("SimpleSearch"),
        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8}",
        i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, i_usedDB, i_usedIndex, io_pagingKey, io_cancel);
      IList<CDtItem> o_return = null;

      try
      {
        // With i_usedIndex set, the string paging key holds a serialized composite key that tracks
        // index progress. Otherwise the whole request, key included, goes to the base
        // implementation.
        if (i_usedIndex)
        {
          string pagingKey = io_pagingKey;
          // An empty or null key starts a fresh composite key. Any other value must be one that
          // SerializeMe produced on an earlier call.
          CDtPagingKeySMB pagingKeySMB = string.IsNullOrEmpty(pagingKey)
              ? new CDtPagingKeySMB(pagingKey) : CDtPagingKeySMB.Deserialize(pagingKey);
          // simpleSearchEngine updates pagingKeySMB in place, which is why it is serialized back
          // only after the call returns.
          o_return = this.simpleSearchEngine(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, pagingKeySMB);
          io_pagingKey = pagingKeySMB.SerializeMe();
        }
        else
        {
          // Index not requested: the base class handles the search, DB use, cancel flag and paging
          // key unchanged.
          o_return = base.SimpleSearch(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, i_usedDB, i_usedIndex, ref io_pagingKey, ref io_cancel);
        }

        return o_return;
      }
      finally
      {
        // Logs -1 as the count when no list was produced, for example when an exception left
        // o_return null.
        s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("SimpleSearch"), "Return = {0}",
          (o_return != null) ? o_return.Count : -1);
      }
    }

    //==========================================================================================
    // 関数名： ☆IList<CDtItem> FullTextSearch
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆
    // 戻り値 ： IList<CDtItem>
    // その他 ： なし
    //==========================================================================================
    public override IList<CDtItem> FullTextSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey)
    {
      try
      {
        // Unlike AttributeSearch, this path validates with ValidateArgument and the full-text
        // flags inside fullTextSearchEngine.
        return this.fullTextSearchEngine(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey);
      }
      catch (InvalidOperationException)
      {
        // The index query failed. The caller gets an empty list, and io_pagingKey keeps whatever
        // value it had.
        return new List<CDtItem>();
      }
    }

    //==========================================================================================
    // 関数名： ☆AttributeSearch
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆
    // 戻り値 ： IList<CDtItem>
    // その他 ： なし
    //==========================================================================================
    public override IList<CDtItem> AttributeSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, bool i_usedDB, ref string io_pagingKey, ref bool io_cancel)
    {
      // The folder location is checked before the condition is rebuilt, so a bad folder fails
      // before any condition work.
      CDtArgumentValidator.ValidateItemLocation(i_folder);

      // rebuildSearchCondition comes from the base class. Later steps use its result, not
      // i_searchCondition.
      CDtSearchCondition searchCondition = this.rebuildSearchCondition(i_searchCondition);

      // The flag pair (false, true) marks this as an attribute search, which is the reverse of the
      // pair used in fullTextSearchEngine.
      CDtDMSCommonMethod.ValidateSearchApiArguments(searchCondition, i_folder, i_maxCount, false, true);

      // 個別の引数チェック
      if (i_maxCount == 0)
      {
        // A zero maximum returns an empty list without opening a connection and leaves
        // io_pagingKey unchanged.
        return new List<CDtItem>();
      }

      try
      {
        // Passing false makes getSearchResult re-apply the same condition to the DataTable, so
        // attribute criteria are checked twice.
        return this.getSearchResult(searchCondition, false, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey);
      }
      catch (InvalidOperationException wdsEx)
      {
        // An index failure is logged and the method falls through to an empty list. Other
        // exception types still propagate.
        s_logger.LogError("WDS can't used. Message={0}", wdsEx.Message);
      }

      return new List<CDtItem>();
    }

    //==========================================================================================
    // 関数名： ☆GetDataSetColumnName
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆
    // 戻り値 ： string
    // その他 ： なし
    //==========================================================================================
    internal static string GetDataSetColumnName(CDtItemProperty i_itemProperty, bool i_dateTimeSevereFlg, bool i_nameRawFlg)
    {
      // Uses the property's Item name as the key for the overload below.
      return GetDataSetColumnName(i_itemProperty.Item, i_dateTimeSevereFlg, i_nameRawFlg);
    }

    //==========================================================================================
    // 関数名： ☆GetDataSetColumnName
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆
    // 戻り値 ： string
    // その他 ： なし
    //==========================================================================================
    internal static string GetDataSetColumnName(string i_itemPropertyName, bool i_dateTimeSevereFlg, bool i_nameRawFlg)
    {
      // Lookup order: the ticks columns when date precision is relaxed, then the full-text summary
      // column, then the general mapping, and finally the name unchanged.
      string o_returnValue = null;

      // With i_dateTimeSevereFlg false, Created and Modified map to whole-second ticks columns,
      // e.g. Selnevel.elroVo.Created becomes IIDMS.DateCreatedTicks. With it true, they fall
      // through to System.DateCreated and System.DateModified.
      if (i_dateTimeSevereFlg == false && PropertyMappingDicDateTimeSearveOff.TryGetValue(i_itemPropertyName, out o_returnValue))
      {
        return o_returnValue;
      }

      // The full-text property maps to System.Search.AutoSummary unless raw naming is asked for,
      // in which case the general mapping gives System.FileName.
      if (i_nameRawFlg == false && i_itemPropertyName.Equals("Selnevel.elroVo.FileInLineText"))
      {
        return "System.Search.AutoSummary";
      }

      if (PropertyMappingDic.TryGetValue(i_itemPropertyName, out o_returnValue))
      {
        return o_returnValue;
      }

      // Names not in either dictionary, such as the annotation properties, are used as column
      // names unchanged.
      return i_itemPropertyName;
    }

    //==========================================================================================
    // 関数名： ☆IList<CDtItem> simpleSearchEngine
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆
    // 戻り値 ： IList<CDtItem>
    // その他 ： なし
    //==========================================================================================
    private IList<CDtItem> simpleSearchEngine(CDtSearchCondition searchCondition, CDtItem folder, IList<CDtItemProperty> requestingProperties, CDtThumbnailsRequest thumbnailsRequest, int maxCount, CDtPagingKeySMB pagingKey)
    {
      // Collects only index hits. This method never runs the file-system search itself.
      List<CDtItem> o_returnValue = new List<CDtItem>();
      // The index search keeps its own page position in a nested string key inside the composite
      // key.
      string wdsPagingKey = pagingKey.WDSPagingKey;

      //WDS検索
      try
      {
        // Skips the index when an earlier page finished it or when an earlier failure marked it
        // unavailable.
        if (pagingKey.WDSCompleted == false && pagingKey.IsWdsAvailable)
        {
          o_returnValue.AddRange(this.fullTextSearchEngine(searchCondition, folder, requestingProperties, thumbnailsRequest, maxCount, ref wdsPagingKey));
          // The key is stored before WDSCompleted is read, so the completion check sees the
          // position this page just produced.
          pagingKey.WDSPagingKey = wdsPagingKey;

          // More index pages remain, so this page is returned without setting IsFSDTargetsLoaded.
          if (pagingKey.WDSCompleted == false)
          {
            return o_returnValue;
          }
        }
      }
      catch (InvalidOperationException)
      {
        // On index failure, partial results are dropped and the composite key records that the
        // index must not be tried again on later pages.
        o_returnValue.Clear();
        pagingKey.WDSPagingKey = null;
        pagingKey.IsWdsAvailable = false;
      }

      // Reached when the index is finished, unavailable, or skipped. The flag is set on the
      // composite key, which the caller serializes.
      pagingKey.IsFSDTargetsLoaded = true;
      return o_returnValue;
    }

    //==========================================================================================
    // 関数名： ☆IList<CDtItem> fullTextSearchEngine
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆
    // 戻り値 ： IList<CDtItem>
    // その他 ： なし
    //==========================================================================================
    private IList<CDtItem> fullTextSearchEngine(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey)
    {
      // Only null and basic checks on the folder here. AttributeSearch calls ValidateItemLocation
      // instead.
      CDtArgumentValidator.ValidateArgument(i_folder);

      CDtSearchCondition searchCondition = this.rebuildSearchCondition(i_searchCondition);

      // The flag pair (true, false) marks this as a full-text search.
      CDtDMSCommonMethod.ValidateSearchApiArguments(searchCondition, i_folder, i_maxCount, true, false);

      // 個別の引数チェック
      if (i_maxCount == 0)
      {
        // A zero maximum gives an empty list and leaves the paging key untouched.
        return new List<CDtItem>();
      }

      return this.getSearchResult(searchCondition, true, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey);
    }

    //==========================================================================================
    // 関数名： ☆IList<CDtItem> getSearchResult
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆
    // 戻り値 ： IList<CDtItem>
    // その他 ： なし
    //==========================================================================================
    private IList<CDtItem> getSearchResult(CDtSearchCondition i_searchCondition, bool i_isFullTextFlg, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey)
    {
      // Handles both full-text and attribute searches. i_isFullTextFlg decides whether the
      // condition is applied again in memory.
      s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("getSearchResult"));

      try
      {
        // まとめるのが適切でない場合あり！

        OleDbConnection conn = null;

        DataTable docTable = null;
        string hitRecordWhereQuery = null;

        try
        {
          // Application=Windows selects the Windows Search catalog through the CollatorDSO
          // provider. The connection is only held while the table is filled.
          conn = new OleDbConnection("Provider=Search.CollatorDSO;Extended Properties='Application=Windows';");
          conn.Open();

          string whereQuery = null;
          // For full text, the index query does all the filtering, and the in-memory filter keeps
          // only rows not marked hidden.
          if (i_isFullTextFlg)
          {
            whereQuery = getWhereString(i_searchCondition, WDS_SQL_ENCORDS);
            hitRecordWhereQuery = "IIDMS.IsHidden=0";
          }
          else
          {
            whereQuery = getWhereString(i_searchCondition, WDS_SQL_ENCORDS);
            // The attribute path renders the same condition again with DataTable escaping, where
            // '*' is a wildcard and '_' is not, for use with DataTable.Select.
            hitRecordWhereQuery = getWhereString(i_searchCondition, DATA_TABLE_SQL_ENCORDS);
            if (string.IsNullOrEmpty(hitRecordWhereQuery))
            {
              hitRecordWhereQuery = "IIDMS.IsHidden=0";
            }
            else
            {
              // Wraps the criteria in parentheses so an OR inside them cannot bind looser than the
              // hidden check, e.g. "(a OR b) and IIDMS.IsHidden=0".
              hitRecordWhereQuery = "(" + hitRecordWhereQuery + ") and IIDMS.IsHidden=0";
            }
          }

          s_logger.LogComment(CIwLogger.LogLevel.Debug, "Execute WindowsDesktopSearch WhereSql=\"" + whereQuery + "\"");
          s_logger.LogComment(CIwLogger.LogLevel.Debug, "Execute DataTable WhereSql=\"" + hitRecordWhereQuery + "\"");
          // Any failure of the index query comes out of getDataTable as InvalidOperationException,
          // after the finally below has closed the connection.
          docTable = this.getDataTable(i_folder.Location, whereQuery, i_isFullTextFlg, conn, i_searchCondition.SearchItemType);
        }
        finally
        {
          // Closes the connection before rows are processed. docTable is a disconnected copy that
          // does not need it.
          if (conn != null)
          {
            conn.Close();
          }
        }

        // Sorts by FileType ascending, so folders (1) come before files (2).
        string sortQuery = getSortString();
        s_logger.LogComment(CIwLogger.LogLevel.Debug, "Execute DataTable SortSql=\"" + sortQuery + "\"");

        // Rows whose ItemType was DBNull never get IsHidden set, so the IsHidden=0 part of this
        // filter drops them.
        IList<DataRow> hitList = new List<DataRow>(docTable.Select(hitRecordWhereQuery, sortQuery));
        // Removes rows by location and attribute checks. From here on, page indexes count
        // positions in this filtered list.
        filterFileAndDirectory(ref hitList, docTable.Columns);

        IList<CDtItem> o_returnValue = new List<CDtItem>();

        CDtFileInfoData fileInfoData = new CDtFileInfoData();
        CDtDirectoryInfoData directoryInfoData = new CDtDirectoryInfoData();

        // The string key holds the index of the first row of this page in hitList. The list is
        // rebuilt on every call, so positions only line up while the index returns the same rows
        // in the same order.
        int firstIndex = CDtItemListClient.GetPagingKey(io_pagingKey);
        // Records the last hitList position that produced an item. It stays -1 if no item was
        // added.
        int adjustIndex = -1;
        for (int i = firstIndex; i < hitList.Count; i++)
        {
          CDtItem item = null;
          DataRow docRecord = hitList[i];

          // FileType was set by setRecordData2nd: 1 for directories, 2 for everything else.
          if (Convert.ToByte(docRecord["IIDMS.FileType"]) == 1)
          {
            directoryInfoData.ColumnCollection = docTable.Columns;
            directoryInfoData.ItemDataRow = docRecord;
            try
            {
              item = directoryInfoData.GetItem(i_requestingProperties, CabinetEnvironment.PropertyDefinition, true);
            }
            catch (CDtDMSException apex)
            {
              // A row that cannot become an item is logged and skipped. It takes no place on the
              // page, and adjustIndex does not move.
              CDtItemListClient.logIgnoreException(apex);
              continue;
            }
          }
          else
          {
            fileInfoData.ColumnCollection = docTable.Columns;
            fileInfoData.ItemDataRow = docRecord;
            try
            {
              item = fileInfoData.GetItem(i_requestingProperties, CabinetEnvironment.PropertyDefinition, true);
            }
            catch (CDtDMSException apex)
            {
              CDtItemListClient.logIgnoreException(apex);
              continue;
            }
          }

          if (item != null)
          {
            // The limit is checked only when another item is ready, so reaching maxCount on the
            // last row does not count as "more to come".
            if (o_returnValue.Count >= i_maxCount)
            {
              break;
            }

            o_returnValue.Add(item);
            adjustIndex = i;
          }
        }

        // pagingKeyがi_maxCountと一致しているかつ、カレントのインデックスがIsHidden == 0 のレコードを弾いていない
        if (o_returnValue.Count == i_maxCount && adjustIndex < hitList.Count - 1)
        {
          // Example: maxCount 10 with 25 hits from index 0 adds rows 0 to 9, breaks at row 10, and
          // returns key "10". The page starting at 20 holds 5 items and returns a null key.
          io_pagingKey = (adjustIndex + 1).ToString(CultureInfo.InvariantCulture);
        }
        else
        {
          // A null key tells the caller there are no further pages, because the page was short or
          // the last row was used.
          io_pagingKey = null;
        }

        // Thumbnails are added only for the items on this page.
        CDtOSThumbnailUtilities.SettingThumbnail(o_returnValue, i_thumbnailsRequest, CabinetEnvironment.PropertyDefinition);

        return o_returnValue;
      }
      finally
      {
        s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("getSearchResult"));
      }
    }

    //==========================================================================================
    // 関数名： ☆DataTable getDataTable 
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆
    // 戻り値 ： DataTable
    // その他 ： なし
    //==========================================================================================
    private DataTable getDataTable(string i_location, string i_whereQuery, bool i_isFullTextFlg, OleDbConnection conn, DtSearchItemTypeValue searchItemType)
    {
      // Builds and runs one Windows Search SQL statement and returns the filled table with its
      // derived columns added.
      s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().Name);

      try
      {
        StringBuilder datasetAnnQuery = new StringBuilder();
        // Annotation columns 1 to 50 go into the SELECT list only for attribute searches that use
        // the annotation group, because only then is the condition re-applied to them in memory.
        if (i_isFullTextFlg == false && i_whereQuery != null && i_whereQuery.Contains(GROUP_ALIAS_ANNOTATION) == true)
        {
          datasetAnnQuery.Append(", ")
            .Append("\"Selnevel.elroVo.Annotation1\", ")
            .Append("\"Selnevel.elroVo.Annotation2\", ")
            .Append("\"Selnevel.elroVo.Annotation3\", ")
            .Append("\"Selnevel.elroVo.Annotation4\", ")
            .Append("\"Selnevel.elroVo.Annotation5\", ")
            .Append("\"Selnevel.elroVo.Annotation6\", ")
            .Append("\"Selnevel.elroVo.Annotation7\", ")
            .Append("\"Selnevel.elroVo.Annotation8\", ")
            .Append("\"Selnevel.elroVo.Annotation9\", ")
            .Append("\"Selnevel.elroVo.Annotation10\", ")
            .Append("\"Selnevel.elroVo.Annotation11\", ")
            .Append("\"Selnevel.elroVo.Annotation12\", ")
            .Append("\"Selnevel.elroVo.Annotation13\", ")
            .Append("\"Selnevel.elroVo.Annotation14\", ")
            .Append("\"Selnevel.elroVo.Annotation15\", ")
            .Append("\"Selnevel.elroVo.Annotation16\", ")
            .Append("\"Selnevel.elroVo.Annotation17\", ")
            .Append("\"Selnevel.elroVo.Annotation18\", ")
            .Append("\"Selnevel.elroVo.Annotation19\", ")
            .Append("\"Selnevel.elroVo.Annotation20\", ")
            .Append("\"Selnevel.elroVo.Annotation21\", ")
            .Append("\"Selnevel.elroVo.Annotation22\", ")
            .Append("\"Selnevel.elroVo.Annotation23\", ")
            .Append("\"Selnevel.elroVo.Annotation24\", ")
            .Append("\"Selnevel.elroVo.Annotation25\", ")
            .Append("\"Selnevel.elroVo.Annotation26\", ")
            .Append("\"Selnevel.elroVo.Annotation27\", ")
            .Append("\"Selnevel.elroVo.Annotation28\", ")
            .Append("\"Selnevel.elroVo.Annotation29\", ")
            .Append("\"Selnevel.elroVo.Annotation30\", ")
            .Append("\"Selnevel.elroVo.Annotation31\", ")
            .Append("\"Selnevel.elroVo.Annotation32\", ")
            .Append("\"Selnevel.elroVo.Annotation33\", ")
            .Append("\"Selnevel.elroVo.Annotation34\", ")
            .Append("\"Selnevel.elroVo.Annotation35\", ")
            .Append("\"Selnevel.elroVo.Annotation36\", ")
            .Append("\"Selnevel.elroVo.Annotation37\", ")
            .Append("\"Selnevel.elroVo.Annotation38\", ")
            .Append("\"Selnevel.elroVo.Annotation39\", ")
            .Append("\"Selnevel.elroVo.Annotation40\", ")
            .Append("\"Selnevel.elroVo.Annotation41\", ")
            .Append("\"Selnevel.elroVo.Annotation42\", ")
            .Append("\"Selnevel.elroVo.Annotation43\", ")
            .Append("\"Selnevel.elroVo.Annotation44\", ")
            .Append("\"Selnevel.elroVo.Annotation45\", ")
            .Append("\"Selnevel.elroVo.Annotation46\", ")
            .Append("\"Selnevel.elroVo.Annotation47\", ")
            .Append("\"Selnevel.elroVo.Annotation48\", ")
            .Append("\"Selnevel.elroVo.Annotation49\", ")
            .Append("\"Selnevel.elroVo.Annotation50\" ");
        }

        // systemindex is the Windows Search catalog name used in the FROM clause.
        string search = "systemindex";

        // The SCOPE path comes from the cabinet location as given, unless the remote index is
        // used.
        string searchingFolderPath = CDtFileSystemUtility.GetAbsoluteFilePath(i_location);
        if (m_useRemoteIndex)
        {
          // For the remote index, the location is converted to its unmounted network form, and
          // both the catalog host and the SCOPE path are taken from that form.
          string convertedLocation = CDtWNetFunctions.ToUnmountedNetworkPath(i_location);
          // Example: a host named srv gives FROM "srv".systemindex.
          search = "\"" + CDtWSearchInformation.GetHostName(convertedLocation) + "\"." + search;
          searchingFolderPath = CDtFileSystemUtility.GetAbsoluteFilePath(convertedLocation);
        }

        StringBuilder sb = new StringBuilder();
        // Predicates that call Contains(#Annotations, ...) need the group alias declared in the
        // WHERE clause before it is used.
        if (i_whereQuery != null && i_whereQuery.Contains(GROUP_ALIAS_ANNOTATION) == true)
        {
          sb.Append(" WITH(");
          // The group covers annotation properties 1 to 100, which is wider than the 50 selected
          // columns above.
          for (int i = 1; i <= MAX_ANNOTATION_ITEM_NO_FOR_SIMPLE; i++)
          {
            sb.Append("\"").Append("Selnevel.elroVo.Annotation").Append(i).Append("\"") //不要なクォーテーションだが可読性のため。
              .Append((i < MAX_ANNOTATION_ITEM_NO_FOR_SIMPLE) ? "," : string.Empty);
          }//for

          // The result looks like ' WITH("...Annotation1",...,"...Annotation100") AS #Annotations'
          // and is placed right after WHERE, ahead of SCOPE.
          sb.Append(") AS ").Append(GROUP_ALIAS_ANNOTATION);
        }//if

        StringBuilder sbSql = new StringBuilder();
        // TOP is the shared MaxHitCount of 2000 plus the configured offset. For example, an offset
        // of 0 gives TOP 2000.
        sbSql.Append("SELECT ")
          .Append("TOP " + ((int)s_cabinetCapability["MaxHitCount"] + CDtSettingReader.GetWdsSearchMaxHitCountOffset()) + " ")
          .Append("System.DateCreated, ")
          .Append("System.DateModified, ")
          .Append("System.FileExtension, ")
          .Append("System.FileName, ")
          .Append("System.ItemName, ")
          .Append("System.ItemNameDisplay, ")
          .Append("System.ItemType, ")
          .Append("System.ItemUrl, ")
          .Append("System.Size, ")
          .Append("System.FileAttributes ")
          .Append(datasetAnnQuery.ToString())
          .Append(" FROM " + search)
          .Append(" WHERE")
          .Append(sb.ToString())
          .Append(" SCOPE = 'file:" + injection(searchingFolderPath) + "' AND System.FileExtension != '.iwx' AND System.FileExtension != '.iwu' AND System.FileExtension != '.iwn'"
            + (!string.IsNullOrEmpty(i_whereQuery) ? " AND (" + i_whereQuery + ")" : string.Empty) + " AND System.DateCreated IS NOT NULL AND System.FileAttributes <> ALL BITWISE 0x2");

        // DOCUMENT excludes folders and FOLDER keeps only folders. Any other item type adds no
        // item-type filter.
        if (searchItemType == DtSearchItemTypeValue.DOCUMENT)
        {
          sbSql.Append(" AND NOT(System.ItemType='Directory')");
        }
        else if (searchItemType == DtSearchItemTypeValue.FOLDER)
        {
          sbSql.Append(" AND (System.ItemType='Directory')");
        }

        // The index returns rows in file-name order. getSearchResult then re-sorts them by
        // FileType in memory.
        sbSql.Append(" ORDER BY System.FileName ASC ");


        DataTable o_returnValue = null;

        DataSet adSet = null;
        OleDbDataAdapter cAdapter = null;
        try
        {
          adSet = new DataSet();
          // Invariant locale on the DataSet keeps comparisons in later Select calls independent of
          // the machine culture.
          adSet.Locale = CultureInfo.InvariantCulture;

          cAdapter = new OleDbDataAdapter(sbSql.ToString(), conn);

          try
          {
            s_logger.LogComment(CIwLogger.LogLevel.Debug, "Execute Wds[BasicSql]=\"" + sbSql.ToString() + "\"");
            // The provider's result becomes the table named DOC. Its columns are the ones listed
            // in the SELECT.
            cAdapter.Fill(adSet, "DOC");
            o_returnValue = adSet.Tables["DOC"];
          }
          catch (System.Exception anyex)
          {
            s_logger.LogComment(CIwLogger.LogLevel.Debug, "WSearch's basic query has failed. It's serious failure.");
            s_logger.LogErrorException(anyex);
            // Wraps every failure as InvalidOperationException, the one type the public search
            // methods catch.
            throw new InvalidOperationException("WSearch's basic query has failed. ", anyex);
          }

          //データテーブルを拡張し、WDSが返すデータに存在しないデータをカラムを列追加し、データをあてはめる
          mergeTableData(o_returnValue);
        }
        finally
        {
          if (cAdapter != null)
          {
            cAdapter.Dispose();
          }

          if (adSet != null)
          {
            adSet.Dispose();
          }
        }

        return o_returnValue;
      }
      finally
      {
        s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().Name);
      }
    }

    //==========================================================================================
    // 関数名： ☆mergeTableData
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆
    // 戻り値 ： なし
    // その他 ： なし
    //==========================================================================================
    private static void mergeTableData(DataTable io_docTable)
    {
      // Adds six derived columns, fills them row by row, then marks rows below paths in deleteList
      // as hidden.
      DataColumn filetypeColumn = null;
      DataColumn filePureName = null;
      DataColumn absolutePathColumn = null;
      DataColumn dateCreatedTicksColumn = null;
      DataColumn dateModifiedTicksColumn = null;
      DataColumn isHiddenColumn = null;

      try
      {
        // The names here must match what GetDataSetColumnName, getSortString and the filters in
        // getSearchResult refer to.
        filetypeColumn = new DataColumn("IIDMS.FileType", typeof(byte));
        filePureName = new DataColumn("IIDMS.FilePureName", typeof(string));
        absolutePathColumn = new DataColumn("IIDMS.AbsolutePath", typeof(string));
        dateCreatedTicksColumn = new DataColumn("IIDMS.DateCreatedTicks", typeof(long));
        dateModifiedTicksColumn = new DataColumn("IIDMS.DateModifiedTicks", typeof(long));
        isHiddenColumn = new DataColumn("IIDMS.IsHidden", typeof(byte));

        // The columns are added together before any row is touched, because setRecordData2nd
        // writes to them by name.
        io_docTable.Columns.AddRange(new DataColumn[] { filetypeColumn, filePureName, absolutePathColumn, dateCreatedTicksColumn, dateModifiedTicksColumn, isHiddenColumn });
      }
      finally
      {
        if (filetypeColumn != null)
        {
          filetypeColumn.Dispose();
        }

        if (filePureName != null)
        {
          filePureName.Dispose();
        }

        if (absolutePathColumn != null)
        {
          absolutePathColumn.Dispose();
        }

        if (dateCreatedTicksColumn != null)
        {
          dateCreatedTicksColumn.Dispose();
        }

        if (dateModifiedTicksColumn != null)
        {
          dateModifiedTicksColumn.Dispose();
        }

        if (isHiddenColumn != null)
        {
          isHiddenColumn.Dispose();
        }
      }

      // Shared across all rows. setRecordData2nd receives it, and removeHiddenAndSystemItem reads
      // it once every row has been processed.
      IList<string> deleteList = new List<string>();

      Dictionary<string, IList<int>> filePathDataRows = new Dictionary<string, IList<int>>(io_docTable.Rows.Count);
      // Each row gets its derived fields first, and is then indexed by its item URL.
      for (int iIndex = 0; iIndex < io_docTable.Rows.Count; iIndex++)
      {
        //対象リストの追加行を設定
        setRecordData2nd(io_docTable.Rows[iIndex], deleteList);

        string filePath = io_docTable.Rows[iIndex]["System.ItemUrl"] as string;
        // A URL ending in .iwx is keyed by the path without that extension, so it groups with the
        // document of the same base path. For example, ".../a.doc.iwx" is keyed as ".../a.doc".
        if (filePath.EndsWith(".iwx", StringComparison.OrdinalIgnoreCase))
        {
          filePath = filePath.Substring(0, filePath.LastIndexOf(".", StringComparison.OrdinalIgnoreCase));
        }

        if (filePath != null)
        {
          IList<int> iIndexList;
          if (filePathDataRows.TryGetValue(filePath, out iIndexList))
          {
            iIndexList.Add(iIndex);
          }
          else
          {
            iIndexList = new List<int>();
            iIndexList.Add(iIndex);
          }

          // Maps each path key to the list of row indexes that share it.
          filePathDataRows[filePath] = iIndexList;
        }
      }

      // Runs after all rows are processed, so every row already has IsHidden 0 when the marking
      // starts.
      removeHiddenAndSystemItem(io_docTable, isHiddenColumn, deleteList);
    }

    //==========================================================================================
    // 関数名： ☆filterFileAndDirectory
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆
    // 戻り値 ： なし
    // その他 ： なし
    //==========================================================================================
    private static void filterFileAndDirectory(ref IList<DataRow> hitList, DataColumnCollection i_columnCollection)
    {
      // 検索結果をサチェックして、候補を精査する
      if (hitList == null || hitList.Count == 0)
      {
        return;
      }

      // Walks the list in place. The index only advances when a row is kept, because RemoveAt
      // shifts the next row into the current slot.
      int index = 0;
      CDtFileInfoData fileInfoData = new CDtFileInfoData();
      CDtDirectoryInfoData directoryInfoData = new CDtDirectoryInfoData();

      while (index <= hitList.Count - 1)
      {
        DataRow docRecord = hitList[index];
        // [Folder]
        if (Convert.ToByte(docRecord["IIDMS.FileType"]) == 1)
        {
          directoryInfoData.ColumnCollection = i_columnCollection;
          directoryInfoData.ItemDataRow = docRecord;
          // Rows without a location cannot be checked and are dropped.
          string encodedLocation = directoryInfoData.GetValue("Selnevel.elroVo.EncodedAbsLocation", typeof(string)) as string;

          if (string.IsNullOrEmpty(encodedLocation))
          {
            hitList.RemoveAt(index);
            continue;
          }
          else
          {
            // System.FileAttributes comes from the SELECT and is read as an int for the directory
            // check.
            int attribute = Convert.ToInt32(directoryInfoData.GetValue("System.FileAttributes", typeof(int)), CultureInfo.InvariantCulture);
            // CDtItemListClient decides from the location and attributes whether the directory
            // stays.
            if (CDtItemListClient.EnableDirectory(encodedLocation, attribute) == false)
            {
              hitList.RemoveAt(index);
              continue;
            }
            else
            {
              index++;
            }
          }
        }
        // [File]
        else
        {
          fileInfoData.ColumnCollection = i_columnCollection;
          fileInfoData.ItemDataRow = docRecord;
          string encodedLocation = fileInfoData.GetValue("Selnevel.elroVo.EncodedAbsLocation", typeof(string)) as string;

          if (string.IsNullOrEmpty(encodedLocation))
          {
            hitList.RemoveAt(index);
            continue;
          }
          else
          {
            // The file branch mirrors the directory one but uses EnableFile.
            int attribute = Convert.ToInt32(fileInfoData.GetValue("System.FileAttributes", typeof(int)), CultureInfo.InvariantCulture);
            if (CDtItemListClient.EnableFile(encodedLocation, attribute) == false)
            {
              hitList.RemoveAt(index);
              continue;
            }
            else
            {
              index++;
            }
          }
        }
      }
    }

    //==========================================================================================
    // 関数名： ☆string getOperator
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆
    // 戻り値 ： string
    // その他 ： なし
    //==========================================================================================
    private static string getOperator(DtSearchOperator i_operator)
    {
      // Maps comparison operators to SQL symbols. Any other operator, such as Contains, falls back
      // to "=".
      if (i_operator == DtSearchOperator.Equals)
      {
        return "=";
      }
      if (i_operator == DtSearchOperator.GreaterThan)
      {
        return ">";
      }
      if (i_operator == DtSearchOperator.GreaterThanOrEqual)
      {
        return ">=";
      }
      if (i_operator == DtSearchOperator.LessThan)
      {
        return "<";
      }
      if (i_operator == DtSearchOperator.LessThanOrEqual)
      {
        return "<=";
      }
      if (i_operator == DtSearchOperator.NotEquals)
      {
        return "<>";
      }

      return "=";
    }

    //==========================================================================================
    // 関数名： ☆getWhereString
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆
    // 戻り値 ： string
    // その他 ： なし
    //==========================================================================================
    private string getWhereString(CDtSearchCondition i_searchCondition, string[] i_sqlEncords)
    {
      // A null condition, a missing list or an empty list produces no WHERE text, and callers then
      // skip the extra clause.
      if (i_searchCondition == null || i_searchCondition.SearchValueList == null || i_searchCondition.SearchValueList.Count == 0)
      {
        return null;
      }

      StringBuilder stb = new StringBuilder();
      bool hasData = false;
      // hasData is set only when at least one search-data leaf is met. Lists holding only
      // connectors or empty groups still give null.
      settingWhereString(i_searchCondition.SearchValueList, i_sqlEncords, stb, ref hasData);

      if (hasData)
      {
        // Trims the leading space each fragment starts with.
        return stb.ToString().Trim();
      }

      return null;
    }

    //==========================================================================================
    // 関数名： ☆settingWhereString
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆
    // 戻り値 ： なし
    // その他 ： なし
    //==========================================================================================
    private void settingWhereString(CDtSearchValueList i_searchValueList, string[] i_sqlEncords, StringBuilder o_stb, ref bool o_hasData)
    {
      // Array Equals compares references, so WDS mode applies only when the static WDS_SQL_ENCORDS
      // instance itself is passed.
      bool isWDS = i_sqlEncords != null && i_sqlEncords.Equals(WDS_SQL_ENCORDS);
      // Items are rendered in order as leaves, nested groups or connector strings. The caller's
      // list must already put AND/OR between its terms.
      for (int i = 0; i < i_searchValueList.Count; i++)
      {
        if (i_searchValueList[i] is CDtSearchData)
        {
          o_hasData = true;
          CDtSearchData searchData = i_searchValueList[i] as CDtSearchData;
          // Strings take their own path, with LIKE, escaping, and Contains alternatives in WDS
          // mode.
          if (searchData.ItemProperty.Format == typeof(string))
          {
            settingWhereStringCaseString(searchData, i_sqlEncords, o_stb);
          }
          else if (searchData.ItemProperty.Format == typeof(DateTime))
          {
            // In WDS mode dates compare against System.DateCreated and System.DateModified. For
            // the DataTable they compare against the ticks columns.
            o_stb.Append(" ").Append(GetDataSetColumnName(searchData.ItemProperty, isWDS, false)).Append(" ").Append(getOperator(searchData.SearchOperator)).Append(" '");

            DateTime dateTimeValue = (DateTime)searchData.ItemProperty.Value;
            // In WDS mode, non-UTC values are converted to UTC and written as text. For example, a
            // UTC 2020-01-02 03:04:05.678 becomes '2020-01-02 03:04:05'.
            if (isWDS)
            {
              //デフォルトの転置パターンで等価検索を行う
              if (dateTimeValue.Kind == DateTimeKind.Utc)
              {
                o_stb.Append(dateTimeValue.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
              }
              else
              {
                o_stb.Append(dateTimeValue.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
              }
            }
            else
            {
              //OleDbで参照する場合はTicksの値で転置を行わない
              if (dateTimeValue.Kind == DateTimeKind.Utc)
              {
                // For the DataTable the value is written as whole-second ticks in quotes, which
                // matches getRoundTicks in setRecordData2nd.
                o_stb.Append(getRoundTicks(dateTimeValue));
              }
              else
              {
                o_stb.Append(getRoundTicks(dateTimeValue.ToUniversalTime()));
              }
            }

            o_stb.Append("'");

            s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().Name, "Datetime i_stb={0}", o_stb.ToString());
          }
          else
          {
            // Other types, such as numbers, are written unquoted in invariant culture, e.g. "
            // System.Size > 1024".
            o_stb.Append(" ").Append(GetDataSetColumnName(searchData.ItemProperty, isWDS, false)).Append(" ").Append(getOperator(searchData.SearchOperator)).Append(" ").Append(Convert.ToString(searchData.ItemProperty.Value, CultureInfo.InvariantCulture));
          }
        }
        else if (i_searchValueList[i] is CDtSearchValueList)
        {
          CDtSearchValueList childList = i_searchValueList[i] as CDtSearchValueList;
          // A negated group renders as " NOT (...)". Its children are rendered recursively into
          // the same builder.
          if (childList.IsNot)
          {
            o_stb.Append(" NOT");
          }
          o_stb.Append(" (");
          settingWhereString(childList, i_sqlEncords, o_stb, ref o_hasData);
          o_stb.Append(")");
        }
        else if (i_searchValueList[i] is string)
        {
          // Only the exact string "OR" becomes OR. Any other string becomes AND.
          if (i_searchValueList[i].Equals("OR"))
          {
            o_stb.Append(" OR");
          }
          else
          {
            o_stb.Append(" AND");//WHERE対象のTYPEは（CDtSearchData,CDtSearchValueList,Stringの3つですね）
          }
        }
        else
        {
          // Any other element type in the list is rejected with an argument exception.
          throw CDtArgumentException.NewInstance("An unsupported type(" + i_searchValueList[i].GetType() + ") is in the array.");
        }
      }
    }

    //==========================================================================================
    // 関数名： ☆settingWhereStringCaseString
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆
    // 戻り値 ： なし
    // その他 ： なし
    //==========================================================================================
    private static void settingWhereStringCaseString(CDtSearchData i_searchData, string[] i_sqlEncords, StringBuilder o_stb)
    {
      // Same reference comparison as in settingWhereString. It decides whether Contains
      // alternatives are added.
      bool isWDS = i_sqlEncords != null && i_sqlEncords.Equals(WDS_SQL_ENCORDS);
      // The full-text property is rendered twice, first as a content search and then as a
      // file-name match, joined by OR inside one pair of parentheses.
      bool isFullTextSearch = string.Equals(i_searchData.ItemProperty.Item, "Selnevel.elroVo.FileInLineText", StringComparison.OrdinalIgnoreCase);

      if (isFullTextSearch)
      {
        o_stb.Append(" ( ");
      }

      for (int i = 0; i < 2; i++)
      {
        // Pass 0 uses mapped names, where the full-text property becomes
        // System.Search.AutoSummary. Pass 1 uses raw naming, where it becomes System.FileName.
        string datasetColumnName = GetDataSetColumnName(i_searchData.ItemProperty, isWDS, i == 1 ? true : false);

        string complementaryString = string.Empty;
        // True only for the file-name pass of a full-text search whose keyword is iwx or .iwx. It
        // sets the extension to exclude from the name match.
        bool isComplementaryStr = isSpecialFileNameKeyword(isFullTextSearch, datasetColumnName, i_searchData.ItemProperty.Value as string, ref complementaryString);
        if (isComplementaryStr)
        {
          o_stb.Append("(");//補外文書OR通常文書のカッコ
        }

        #region 補外文書以外
        // System.Search.AutoSummary is handled in the else branch with Contains. Every other
        // column gets a LIKE or comparison predicate.
        if (!datasetColumnName.Equals("System.Search.AutoSummary"))
        {
          o_stb.Append(" (");
          o_stb.Append(" ").Append(datasetColumnName).Append(" ");

          // Contains becomes LIKE '%v%', EndWith becomes LIKE '%v', StartWith becomes LIKE 'v%',
          // and other operators a quoted comparison. The value is escaped for the target, then its
          // quotes are doubled.
          if (i_searchData.SearchOperator == DtSearchOperator.Contains)
          {
            o_stb.Append("LIKE '%").Append(injection(getSqlCharEncord(i_searchData.ItemProperty.Value as string, i_sqlEncords))).Append("%'");
            if (isComplementaryStr)
            {
              o_stb.Append(" AND System.FileExtension != '" + complementaryString + "' )"); //通常文書AND補外以外
            }
          }
          else if (i_searchData.SearchOperator == DtSearchOperator.EndWith)
          {
            o_stb.Append("LIKE '%").Append(injection(getSqlCharEncord(i_searchData.ItemProperty.Value as string, i_sqlEncords))).Append("'");
          }
          else if (i_searchData.SearchOperator == DtSearchOperator.StartWith)
          {
            o_stb.Append("LIKE '").Append(injection(getSqlCharEncord(i_searchData.ItemProperty.Value as string, i_sqlEncords))).Append("%'");
          }
          else
          {
            o_stb.Append(getOperator(i_searchData.SearchOperator)).Append(" ").Append("'").Append(injection(getSqlCharEncord(i_searchData.ItemProperty.Value as string, i_sqlEncords))).Append("'");
          }

          // In WDS mode, every operator except NotEquals also matches by word prefix. For example,
          // value rep on System.FileName gives "( System.FileName LIKE '%rep%' OR
          // Contains(System.FileName,'\"rep*\"') )".
          if (isWDS && i_searchData.SearchOperator != DtSearchOperator.NotEquals)
          {
            // Annotation columns add no Contains of their own. Only Annotation1 adds a prefix
            // search across the whole annotation group.
            if (datasetColumnName.StartsWith("Selnevel.elroVo.Annotation", StringComparison.OrdinalIgnoreCase))
            {
              //アノテーション１の場合、
              if (datasetColumnName.Equals(EXTENSION_ITEM_PROPERTY_FIRST_ANNOTATIONTEXT, StringComparison.OrdinalIgnoreCase))
              {
                string contains = "'\"" + injection(getSqlCharEncord(i_searchData.ItemProperty.Value as string, i_sqlEncords)) + "*\"'";
                o_stb.Append(" OR Contains(").Append(GROUP_ALIAS_ANNOTATION).Append(",").Append(contains).Append(") ");
              }
            }
            else
            {
              string contains = "'\"" + injection(getSqlCharEncord(i_searchData.ItemProperty.Value as string, i_sqlEncords)) + "*\"'";
              o_stb.Append(" OR Contains(").Append(datasetColumnName).Append(",").Append(contains).Append(") ");
            }
          }//if

          o_stb.Append(") ");
        }//if
        #endregion

        #region 全文検索
        else
        {
          // Content search: the keyword is matched as a prefix term in the indexed text and in the
          // annotation group, e.g. (Contains('\"rep*\"') OR Contains(#Annotations,'\"rep*\"')).
          string contains = "'\"" + injection(getSqlCharEncord(i_searchData.ItemProperty.Value as string, i_sqlEncords)) + "*\"'";
          o_stb.Append(" (").Append("Contains(").Append(contains).Append(")")
               .Append(" OR ")
               .Append("Contains(").Append(GROUP_ALIAS_ANNOTATION).Append(",").Append(contains).Append(")")
               .Append(")");
        }//else
        #endregion

        // Non-full-text properties are rendered once. Only the full-text property goes on to the
        // file-name pass.
        if (isFullTextSearch == false)
        {
          break;
        }

        // Joins the content pass and the file-name pass with OR.
        if (i == 0)
        {
          o_stb.Append(" OR ");
        }
      }//for

      if (isFullTextSearch)
      {
        o_stb.Append(" ) ");
      }
    }

    //==========================================================================================
    // 関数名： ☆isSpecialFileNameKeyword
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆
    // 戻り値 ： bool
    // その他 ： なし
    //==========================================================================================
    private static bool isSpecialFileNameKeyword(bool isFullTextSearch, string i_datasetColumnName, string i_valueString, ref string o_FileExtention)
    {
      // Each test must pass in turn: full text, column System.FileName, non-empty value, and value
      // equal to iwx or .iwx ignoring case. Otherwise false is returned and the output extension
      // is left as it was.
      if (isFullTextSearch)
      {
        if (!string.IsNullOrEmpty(i_datasetColumnName))
        {
          if (i_datasetColumnName.Equals("System.FileName", StringComparison.OrdinalIgnoreCase))
          {
            if (!string.IsNullOrEmpty(i_valueString))
            {
              if (i_valueString.Equals("iwx", StringComparison.OrdinalIgnoreCase)
                || i_valueString.Equals(".iwx", StringComparison.OrdinalIgnoreCase))
              {
                //パフォーマンス向上のため文字列の等価を比較し、
                //補外のキーワードそのものかどうか、ドット付きも含めにも比較
                //補外文書自体は、この先、比較に使われないので切り落とす。
                o_FileExtention = ".iwx";
                return true;
              }
            }
          }
        }
      }//if

      return false;
    }

    //==========================================================================================
    // 関数名： ☆getSortString
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆
    // 戻り値 ： string
    // その他 ： なし
    //==========================================================================================
    private static string getSortString()
    {
      // Produces the DataTable sort "IIDMS.FileType ASC", which lists folders before files.
      StringBuilder o_stb = new StringBuilder();
      o_stb.Append("IIDMS.FileType" + " ASC");
      return o_stb.ToString();
    }

    //==========================================================================================
    // 関数名： ☆setRecordData2nd
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆
    // 戻り値 ： なし
    // その他 ： なし
    //==========================================================================================
    private static void setRecordData2nd(DataRow i_adjustRow, IList<string> i_deleteList)
    {
      // deleteList is only logged here. This method adds nothing to it.
      s_logger.LogComment(CIwLogger.LogLevel.Debug, "i_deleteList.Count={0}", i_deleteList.Count);

      // [System.ItemTypeがnullの場合］？
      if (i_adjustRow["System.ItemType"] is DBNull)
      {
        // Rows without an item type get none of the derived fields, IsHidden included, and so fall
        // outside the IsHidden=0 filter.
        s_logger.LogComment(CIwLogger.LogLevel.Debug, "##[System.ItemType] is DBNull !!!##");
        s_logger.LogComment(CIwLogger.LogLevel.Debug, "##[System.ItemUrl]=(" + i_adjustRow["System.ItemUrl"] + ")");
        return;
      }

      //--------------------------------------------------------------
      // FILE TYPE
      //--------------------------------------------------------------
      bool isDirectory = ((string)i_adjustRow["System.ItemType"]).Equals("Directory");
      // Directory rows get FileType 1. Every other item type gets 2.
      if (isDirectory)
      {
        i_adjustRow.SetField<int>("IIDMS.FileType", 1);
      }
      else
      {
        i_adjustRow.SetField<int>("IIDMS.FileType", 2);
      }

      //--------------------------------------------------------------
      // FILE PURE NAME
      //--------------------------------------------------------------
      string filePureName = i_adjustRow["System.ItemNameDisplay"] as string;
      if (filePureName != null)
      {
        // Directories and dotless names keep the display name whole. Otherwise the last extension
        // is removed, e.g. "report.v2.docx" becomes "report.v2".
        if (isDirectory || !filePureName.Contains("."))
        {
          i_adjustRow.SetField<string>("IIDMS.FilePureName", filePureName);
        }
        else
        {
          i_adjustRow.SetField<string>("IIDMS.FilePureName", Path.GetFileNameWithoutExtension(filePureName));
        }
      }

      //--------------------------------------------------------------
      // FILE ABSOLUTE PATH
      //--------------------------------------------------------------
      string location = i_adjustRow["System.ItemUrl"] as string;
      if (location != null)
      {
        // Substring(5) removes the first five characters, which is the length of "file:". For
        // example, "file:C:/Docs/a.txt" passes "C:/Docs/a.txt" to the path conversion.
        i_adjustRow.SetField<string>("IIDMS.AbsolutePath", CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(location.Substring(5)));
      }

      if (i_adjustRow["System.FileExtension"] is string && i_adjustRow["System.FileExtension"] != null)
      {
        string fileExtPath = (string)i_adjustRow["System.FileExtension"];
        // Removes the leading dot so that ".docx" is stored as "docx".
        if (fileExtPath.StartsWith(".", StringComparison.OrdinalIgnoreCase))
        {
          i_adjustRow.SetField<string>("System.FileExtension", fileExtPath.Substring(1));
        }
      }

      if (i_adjustRow["System.DateCreated"] != null)
      {
        DateTime date = (DateTime)i_adjustRow["System.DateCreated"];
        // The ticks columns hold times cut to whole seconds so they compare equal to the ticks
        // values written by settingWhereString.
        i_adjustRow.SetField<long>("IIDMS.DateCreatedTicks", getRoundTicks(date));
      }

      if (!(i_adjustRow["System.DateModified"] is DBNull))
      {
        DateTime date = (DateTime)i_adjustRow["System.DateModified"];
        i_adjustRow.SetField<long>("IIDMS.DateModifiedTicks", getRoundTicks(date));
      }

      // Every row that reaches this point starts out visible. removeHiddenAndSystemItem may set
      // the flag to 1 later.
      i_adjustRow["IIDMS.IsHidden"] = 0;
    }

    //==========================================================================================
    // 関数名： ☆removeHiddenAndSystemItem
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆
    // 戻り値 ： なし
    // その他 ： なし
    //==========================================================================================
    private static void removeHiddenAndSystemItem(DataTable io_docTable, DataColumn isHiddenColumn, IList<string> deleteList)
    {
      // For each path, every row below it is marked hidden. Rows are kept in the table so later
      // filters can exclude them.
      for (int i = 0; i < deleteList.Count; i++)
      {
        // The LIKE pattern selects candidate rows under "path/". The path's quotes are doubled,
        // but LIKE wildcards in it are not escaped.
        DataRow[] rows = io_docTable.Select("System.ItemUrl like '" + injection(deleteList[i]) + "/%'");
        for (int j = 0; j < rows.Length; j++)
        {
          // The StartsWith check with the slash confirms a true child. For example, "file:C:/A"
          // marks "file:C:/A/b.txt" but not "file:C:/AB/c.txt".
          if ((rows[j]["System.ItemUrl"] as string).StartsWith(deleteList[i] + "/", StringComparison.OrdinalIgnoreCase))
          {
            rows[j].SetField<int>(isHiddenColumn, 1);
          }
        }
      }
    }

    //==========================================================================================
    // 関数名： ☆getRoundTicks
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆
    // 戻り値 ： long
    // その他 ： なし
    //==========================================================================================
    private static long getRoundTicks(DateTime value)
    {
      // Cuts sub-second ticks. For example, 12:00:00.75 drops 7,500,000 ticks and becomes
      // 12:00:00, since one second is 10,000,000 ticks.
      return value.Ticks - (value.Ticks % TimeSpan.TicksPerSecond);
    }

    #region static ユーテリティメソッド globalclass
    //==========================================================================================
    // 関数名： ☆getSqlCharEncord
    // 機能　 :☆　
    // 注意　 : 
    // 引数　 ： ☆i_value
    // 戻り値 ： string
    // その他 : なし
    //==========================================================================================
    private static string getSqlCharEncord(string i_value, string[] i_encords)
    {
      // Wraps each special character in brackets so LIKE treats it literally. For example, with
      // the Windows Search set "a_b%" becomes "a[_]b[%]".
      int startIndex = 0;
      do
      {
        // Finds the earliest occurrence of any special character at or after startIndex.
        int minIndex = int.MaxValue;
        for (int i = 0; i < i_encords.Length; i++)
        {
          // Each special string is one character long, which the fixed offsets below depend on.
          int temp = i_value.IndexOf(i_encords[i], startIndex, StringComparison.OrdinalIgnoreCase);
          if (temp != -1 && temp <= minIndex)
          {
            minIndex = temp;
          }
        }

        // No special character remains after startIndex, so escaping is finished. An empty value
        // comes back unchanged.
        if (minIndex == int.MaxValue)
        {
          break;
        }

        // After "[" is inserted at minIndex, the original character sits at minIndex+1, so "]"
        // goes at minIndex+2.
        i_value = i_value.Insert(minIndex, "[");
        i_value = i_value.Insert(minIndex + 1 + 1, "]");
        // Restarts after the inserted "]" so the brackets just added are never matched again. For
        // example, "[" becomes "[[]" and the search continues after it.
        startIndex = minIndex + 1 + 1 + 1;
      }
      while (true);

      return i_value;
    }

    //==========================================================================================
    // 関数名： ☆injection
    // 機能　 ：☆
    // 注意　 ： 
    // 引数　 ： ☆i_value
    // 戻り値 ： string
    // その他 ： なし
    //==========================================================================================
    private static string injection(string i_value)
    {
      // Doubles each single quote so the value can sit inside a quoted SQL literal. For example,
      // O'Neil becomes O''Neil.
      Regex regex = new Regex("\\'", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
      return regex.Replace(i_value, "\'\'");
    }
    #endregion
    #endregion
  }
}
