#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.DAO.Fax.ProtocolHandler;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager.Fax;

#endregion

namespace Selnevel.elroVo.DMS.Fax
{
    /// <summary>
    /// Facade Search Class for the DB Search API.
    /// </summary>
    class CDtSearchAPIDB : IDtSearchAPI
    {
        protected static Selnevel.iW.Common.Library.Log.CIwLogger s_logger = Selnevel.iW.Common.Library.Log.CIwLogManager.GetLogger("Selnevel.elroVo.DMS");

        #region Static Member Var        
        private static CDtXmlSerializableDictionary s_cabinetCapability = null;
        #endregion

        protected CDtLibrarySettings m_env;
        private CDtCustomDBManager m_dsm;
        protected CDtItemTransfer m_itemTransfer = new CDtItemTransfer(s_logger);

        /// <summary>
        /// This is the only Constructor for CDcSearchAPI and takes a CDcEnvironment.
        /// </summary>
        /// <param name="i_env"></param>
        internal CDtSearchAPIDB(CDtLibrarySettings i_env)
        {
            this.m_env = i_env;
        }

        #region Public Pr

        /// <summary>
        /// This property stores an instance of IDataStoreManager.
        /// </summary>
        public CDtCustomDBManager DataStoreManager
        {
            get
            {
                // No manager is created here, so if none was assigned this returns null. An
                // assigned manager is reinitialized with the cabinet path each time it reports
                // that its data can't be used.
                if (this.m_dsm != null
                    && !this.m_dsm.CanUseDBData)
                {
                    this.m_dsm.Intialize(this.m_env.CabinetPath);
                }

                return this.m_dsm;
            }

            set
            {
                this.m_dsm = value;
            }
        }

        /// <summary>
        /// Stores the Cabinet Direct Path.
        /// </summary>
        internal string CabinetDirectPath
        {
            get;
            set;
        }

        ///<summary>
        ///The environment, such as library path, config path and the ItemPropertyDefinition.
        ///</summary>
        public CDtLibrarySettings CabinetEnvironment
        {
            // Items are built with CabinetEnvironment.PropertyDefinition, while the manager and
            // the capabilities use m_env. Both must be set before a search.
            get;
            set;
        }

        /// <summary>
        /// 検索機能セット
        /// </summary>
        private CDtXmlSerializableDictionary SEARCH_CAPABILITY
        {
            get
            {
                // The dictionary is built once and shared by every instance. The first instance's
                // cabinet path decides IsWDSSearchError for all later ones, and there is no lock
                // around the build.
                if (s_cabinetCapability == null)
                {
                    CDtXmlSerializableDictionary searchCacap = new CDtXmlSerializableDictionary();
                    searchCacap["CanFullTextSearch"] = false;
                    searchCacap["CanSimpleSearch"] = true;
                    searchCacap["CanAttributeSearch"] = true;
                    searchCacap["CanAttributeSearchDirectly"] = false;
                    searchCacap["PropdescInstalled"] = false;
                    searchCacap["MaxHitCount"] = 5000;
                    searchCacap["IsWDSSearchError"] = CDtWSearchInformation.IsWDSSearchError(this.m_env.CabinetPath, false, false);
                    s_cabinetCapability = searchCacap;
                }

                return s_cabinetCapability;
            }
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Performs the attribute search
        /// </summary>
        /// <param name="i_searchCondition">ISearchCondition that stores the Search Term for DB and also the Paging Key for the search.</param>
        /// <param name="i_folder">Item whose type selects a duplicate check or an attribute search.</param>
        /// <param name="i_requestingProperties">The properties that need to be sent via API thats not specified in DB</param>
        /// <param name="i_thumbnailsRequest">Specifies the thumbnail properties.</param>
        /// <param name="i_maxCount">Specifies the maximum number of files displayed per page.It is -1 if all files are displayed.</param>
        /// <param name="io_pagingKey">This is the out parameter that returns the PagingKey.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Convert.ToInt64(System.Object)")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public virtual IList<CDtItem> AttributeSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey)
        {
            IList<CDtItem> returnList = new Collection<CDtItem>();
            CDtDBItemList items = null;
            try
            {
                // A File item runs a duplicate check, which ignores i_maxCount. Any other item
                // runs an attribute search limited by i_maxCount.
                if (i_folder.FileType == DtItemType.FILE)
                {
                    items = this.DataStoreManager.CheckDuplicated(i_searchCondition);
                }
                else
                {
                    items = this.DataStoreManager.AttributeSearch(i_searchCondition, i_maxCount);
                }

                // A null result gives an empty list, and no thumbnails are requested.
                if (items == null)
                {
                    return returnList;
                }

                // A record that fails with one of the caught types is logged and skipped, so the
                // result can hold fewer items than the database returned.
                foreach (CDtDBItem item in items.DBItems)
                {
                    CDtSearchAPIDBItem dmsItem = null;
                    try
                    {
                        dmsItem = new CDtSearchAPIDBItem(this.CabinetDirectPath, item, this.CabinetEnvironment.PropertyDefinition);
                        // Silent mode stops GetItem from throwing its RaisedException, so one bad
                        // record can't end the whole search.
                        CDtItem returnItem = dmsItem.GetItem(i_requestingProperties, this.CabinetEnvironment.PropertyDefinition, true);
                        returnList.Add(returnItem);
                    }
                    catch (IndexOutOfRangeException e)
                    {
                        s_logger.LogErrorException(e);
                    }
                    catch (InvalidCastException e2)
                    {
                        s_logger.LogErrorException(e2);
                    }
                    catch (OverflowException e3)
                    {
                        s_logger.LogErrorException(e3);
                    }
                    catch (ArgumentException e4)
                    {
                        s_logger.LogErrorException(e4);
                    }
                    catch (FormatException e5)
                    {
                        s_logger.LogErrorException(e5);
                    }
                    finally
                    {
                        // Each record's data is released as soon as it has been converted, whether
                        // or not the conversion succeeded.
                        if (item.Properties != null)
                        {
                            item.Properties.Clear();
                        }

                        if (dmsItem != null)
                        {
                            dmsItem.Clear();
                        }
                    }
                }

                // サムネイルの取得
                m_itemTransfer.SettingThumbNail(returnList, i_thumbnailsRequest, this.CabinetEnvironment.PropertyDefinition);
            }
            catch (System.Exception typedException)
            {
                // Every failure, including a failure while loading thumbnails, reaches the caller
                // as a CDtDMSException.
                s_logger.LogErrorException(typedException);
                throw CDtDMSException.NewInstance("DB Search failed.", typedException);
            }
            finally
            {
                // The database items are cleared on every path, including the early return for a
                // null result.
                if (items != null && items.DBItems != null)
                {
                    items.DBItems.Clear();
                }
            }

            return returnList;
        }

        /// <summary>
        /// CDtProtocolHandlerSearchAPIDB does not support this method.
        /// This method performs the Attribute search and uses WDS API.
        /// </summary>
        /// <param name="i_searchCondition">ISearchCondition that stores the Search Term for WDS and also the Paging Key for the search.</param>
        /// <param name="i_folder">Location of folder that needs to be passed for searching.</param>
        /// <param name="i_requestingProperties">The properties that need to be sent via API thats not specified in WDS</param>
        /// <param name="i_thumbnailsRequest">Specifies the thumbnail properties.</param>
        /// <param name="i_maxCount">Specifies the maximum number of files displayed per page.It is -1 if all files are displayed.</param>
        /// <param name="io_pagingKey">In parameter that specifies the paging key and out parameter that returns the new PagingKey.</param>
        /// <param name="io_cancel">Specifies whether the search is cancelled.</param>
        /// <returns></returns>
        public IList<CDtItem> AttributeSearchDirectly(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            // This matches the CanAttributeSearchDirectly flag, which is false in the search
            // capabilities.
            throw new NotSupportedException("This cabinet isn't support attribute search with WDS-Index.");
        }

        /// <summary>
        /// CDtProtocolHandlerSearchAPIDB does not support this method.
        /// This method performs the full text search and uses WDS.
        /// </summary>
        /// <param name="i_searchCondition">ISearchCondition that stores the Search Term for WDS and also the Paging Key for the search.</param>
        /// <param name="i_folder">Location of folder that needs to be passed for searching.</param>
        /// <param name="i_requestingProperties">The properties that need to be sent via API thats not specified in WDS</param>
        /// <param name="i_thumbnailsRequest">Specifies the thumbnail properties.</param>
        /// <param name="i_maxCount">Specifies the maximum number of files displayed per page.It is -1 if all files are displayed.</param>
        /// <param name="io_pagingKey">In parameter that specifies the paging key and out parameter that returns the new PagingKey.</param>
        /// <returns></returns>
        public virtual IList<CDtItem> FullTextSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey)
        {
            // This matches the CanFullTextSearch flag, which is false in the search capabilities.
            throw new NotSupportedException("This cabinet isn't support full text search with WDS-Index.");
        }

        /// <summary>
        /// CDtProtocolHandlerSearchAPIDB does not support this method.
        /// This method performs the simple search with WDS.
        /// </summary>
        /// <param name="i_searchCondition">ISearchCondition that stores the Search Term for WDS and also the Paging Key for the search.</param>
        /// <param name="i_folder">Location of folder that needs to be passed for searching.</param>
        /// <param name="i_requestingProperties">The properties that need to be sent via API thats not specified in WDS</param>
        /// <param name="i_thumbnailsRequest">Specifies the thumbnail properties.</param>
        /// <param name="i_maxCount">Specifies the maximum number of files displayed per page.It is -1 if all files are displayed.</param>
        /// <param name="io_pagingKey">In parameter that specifies the paging key and out parameter that returns the new PagingKey.</param>
        /// <param name="io_cancel">Specifies whether the search is cancelled.</param>
        /// <returns></returns>
        public virtual IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            throw new NotSupportedException("This cabinet isn't support attribute search with WDS-Index.");
        }

        /// <summary>
        /// Gets search capability and flag for displaying thumbnail
        /// </summary>
        /// <returns>Search capability</returns>
        public virtual CDtXmlSerializableDictionary GetSearchCapability()
        {
            // This returns the shared dictionary itself, so a change made by one caller is seen by
            // every instance.
            return SEARCH_CAPABILITY;
        }

        /// <summary>
        /// This method performs the group by search in DB 
        /// </summary>
        /// <param name="i_searchCondition">Search condition</param>
        /// <param name="i_item">Item (Now, Same CDcItem & Root folder )</param>
        /// <param name="i_maxCount">Items count for getting</param>
        /// <returns>IList<CDcGroupByItem></returns>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Convert.ToInt64(System.Object)")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public IList<CDtGroupByItem> GroupBySearch(CDtSearchCondition i_searchCondition, CDtItem i_item, int i_maxCount)
        {
            // A null result from the manager becomes an empty list, so callers never get null.
            IList<CDtGroupByItem> returnList = DataStoreManager.GroupBySearch(i_searchCondition, "CountSendHistory", i_maxCount);
            if (returnList != null)
            {
                // A failure on one group stops labelling at that group, but the list is still
                // returned. Groups before it keep their labels, and the rest keep whatever
                // DisplayName they had. A missing key or a null value throws an exception not
                // caught here, which leaves this method.
                try
                {
                    setDisplayName(i_searchCondition, returnList);
                }
                catch (IndexOutOfRangeException e)
                {
                    s_logger.LogErrorException(e);
                }
                catch (InvalidCastException e2)
                {
                    s_logger.LogErrorException(e2);
                }
                catch (OverflowException e3)
                {
                    s_logger.LogErrorException(e3);
                }
                catch (ArgumentException e4)
                {
                    s_logger.LogErrorException(e4);
                }
                catch (FormatException e5)
                {
                    s_logger.LogErrorException(e5);
                }
            }
            else
            {
                returnList = new Collection<CDtGroupByItem>();
            }



            return returnList;
        }

        /// <summary>
        /// Sets display name for grouping item.
        /// </summary>
        /// <param name="i_searchCondition">Search condition</param>
        /// <param name="io_groupByList">IList<CDcGroupByItem></param>
        private static void setDisplayName(CDtSearchCondition i_searchCondition, IList<CDtGroupByItem> io_groupByList)
        {
            //  GroupbyItemによる処理を変更する
            if (i_searchCondition.GroupByItemProperty.Item == "Selnevel.elroVo.FaxSendYear")
            {
                foreach (CDtGroupByItem item in io_groupByList)
                {
                    long year = Convert.ToInt64(item.NameValueList["Selnevel.elroVo.FaxSendYear"], CultureInfo.InvariantCulture);
                    item.DisplayName = string.Format(CultureInfo.InvariantCulture, CDtLibrarySettings.GetGlossaryDicValue("GL_LIB_0004_0101"), year);   //  "{0}/";
                }
            }
            else if (i_searchCondition.GroupByItemProperty.Item == "Selnevel.elroVo.FaxSendMonth")
            {
                foreach (CDtGroupByItem item in io_groupByList)
                {
                    // Values are formatted as numbers with no padding, so month 3 shows as "3",
                    // not "03".
                    long month = Convert.ToInt64(item.NameValueList["Selnevel.elroVo.FaxSendMonth"], CultureInfo.InvariantCulture);
                    // The year is added to the label only when the group row also carries the
                    // year.
                    if (item.NameValueList.ContainsKey("Selnevel.elroVo.FaxSendYear"))
                    {
                        long year = Convert.ToInt64(item.NameValueList["Selnevel.elroVo.FaxSendYear"], CultureInfo.InvariantCulture);
                        item.DisplayName = string.Format(CultureInfo.InvariantCulture, CDtLibrarySettings.GetGlossaryDicValue("GL_LIB_0004_0104"), year, month);  //  "{0}/{1}/";
                    }
                    else
                    {
                        item.DisplayName = string.Format(CultureInfo.InvariantCulture, CDtLibrarySettings.GetGlossaryDicValue("GL_LIB_0004_0102"), month);  //  "{0}月"
                    }
                }
            }
            else if (i_searchCondition.GroupByItemProperty.Item == "Selnevel.elroVo.FaxSendDay")
            {
                foreach (CDtGroupByItem item in io_groupByList)
                {
                    long day = Convert.ToInt64(item.NameValueList["Selnevel.elroVo.FaxSendDay"], CultureInfo.InvariantCulture);
                    // A full date label needs both year and month in the row. Otherwise only the
                    // day number is shown.
                    if (item.NameValueList.ContainsKey("Selnevel.elroVo.FaxSendYear") && item.NameValueList.ContainsKey("Selnevel.elroVo.FaxSendMonth"))
                    {
                        long year = Convert.ToInt64(item.NameValueList["Selnevel.elroVo.FaxSendYear"], CultureInfo.InvariantCulture);
                        long month = Convert.ToInt64(item.NameValueList["Selnevel.elroVo.FaxSendMonth"], CultureInfo.InvariantCulture);
                        item.DisplayName = string.Format(CultureInfo.InvariantCulture, CDtLibrarySettings.GetGlossaryDicValue("GL_LIB_0004_0105"), year, month, day);  //  "{0}/{1}/{2}";
                    }
                    else
                    {
                        item.DisplayName = string.Format(CultureInfo.InvariantCulture, CDtLibrarySettings.GetGlossaryDicValue("GL_LIB_0004_0103"), day);  //  "{0}日";
                    }
                }
            }
            else if (i_searchCondition.GroupByItemProperty.Item == "Selnevel.elroVo.FaxStatus")
            {
                foreach (CDtGroupByItem item in io_groupByList)
                {
                    long status = Convert.ToInt64(item.NameValueList["Selnevel.elroVo.FaxStatus"], CultureInfo.InvariantCulture);
                    item.DisplayName = getStatusDisplayName(status);
                }
            }
            else if (i_searchCondition.GroupByItemProperty.Item == "Selnevel.elroVo.FaxRecipientName" || i_searchCondition.GroupByItemProperty.Item == "Selnevel.elroVo.FaxRecipientNumber")
            {
                foreach (CDtGroupByItem item in io_groupByList)
                {
                    // The grouped value must not be null, because ToString is called on it. An
                    // empty value gets the no-recipient label.
                    item.DisplayName = item.NameValueList[i_searchCondition.GroupByItemProperty.Item].ToString();
                    if (string.IsNullOrEmpty(item.DisplayName))
                    {
                        item.DisplayName = CDtLibrarySettings.GetGlossaryDicValue("GL_LIB_0004_0111");   //  "(宛先設定なし)";
                    }
                }
            }
            else
            {
                foreach (CDtGroupByItem item in io_groupByList)
                {
                    // Other group properties show their raw text, with no placeholder for an empty
                    // value.
                    item.DisplayName = item.NameValueList[i_searchCondition.GroupByItemProperty.Item].ToString();
                }
            }
        }

        /// <summary>
        /// Gets status name from status value.
        /// </summary>
        /// <param name="i_status">Value of status</param>
        /// <returns>Name of status</returns>
        private static string getStatusDisplayName(long i_status)
        {
            //  文字列の設定
            DtFaxStatus status = CDtCommonFunctions.ConvertToStatus(i_status);
            if (status == DtFaxStatus.OK)
            {
                return CDtLibrarySettings.GetGlossaryDicValue("GL_LIB_0004_0106");   //  "送信完了(内容なし)"
            }
            else if (status == DtFaxStatus.Partial)
            {
                return CDtLibrarySettings.GetGlossaryDicValue("GL_LIB_0004_0107");   //  "一部送信済み"
            }
            else if (status == DtFaxStatus.Processing)
            {
                return CDtLibrarySettings.GetGlossaryDicValue("GL_LIB_0004_0108");   //  "送信中"
            }
            else if (status == DtFaxStatus.NG)
            {
                return CDtLibrarySettings.GetGlossaryDicValue("GL_LIB_0004_0109");   //  "接続中止"
            }
            else if (status == DtFaxStatus.Cancel)
            {
                return CDtLibrarySettings.GetGlossaryDicValue("GL_LIB_0004_0110");   //  "送信中止"
            }
            else if (status == DtFaxStatus.PreviewComplete)
            {
                return CDtLibrarySettings.GetGlossaryDicValue("GL_LIB_0004_0112");   //  "プレビュー完了"
            }
            else
            {
                // Statuses outside the listed ones show the enum name Unknown instead of glossary
                // text.
                return DtFaxStatus.Unknown.ToString();
            }
        }
        #endregion
    }
}
