/*
 * Reads a per-cabinet database through two read-only DAO controllers and uses it to search, count
 * and enrich items. Intialize picks the database by hashing the cabinet path. It must run first:
 * until then the controllers are null, so CanUseDBData and CanSearchDBData report false. Searches
 * return pages and keep the position in a "bool,offset" paging key that the caller passes back.
 * Counts and searches first fetch a hidden-folder list and pass it into the query builders. Every
 * controller call goes through one lock object, and Dispose releases the two reusable command
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using DtItem = Selnevel.elroVo.Common.Data.CDtItem;
using DtItemProperty = Selnevel.elroVo.Common.Data.CDtItemProperty;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB.ProtocolHandler
{
    using Exception = System.Exception;
    /// <summary>
    /// 独自仕様DBManagerクラス
    /// </summary>
    public class CDtCustomDBManager : IDisposable
    {
        #region フィールド
        /// <summary>プロパティの接頭辞</summary>
        private const string PROPERTY_PREFIX = "Selnevel.elroVo.";
        /// <summary>
        /// Controller for single-item lookups, counts, the non-crawl list and the file-size check;
        /// Intialize creates it with different arguments than the search controller.
        /// </summary>
        private CDtDaoController m_selectDaoController;
        /// <summary>
        /// Controller used only by SearchExecute; null until Intialize runs with a non-empty path.
        /// </summary>
        private global::Selnevel.elroVo.DMS.DBManager.DAO.CDtDaoController m_searchDaoController;
        /// <summary>
        /// One command object reused by every GetDBItem call; its Parameters are overwritten each
        /// time, so setting and executing must happen inside the same lock.
        /// </summary>
        private CDtSelectDoc m_selectDoc;
        /// <summary>
        /// Reused command that returns the non-crawl list as a path-to-integer dictionary; it is
        /// shared by the count, list and crawl-info methods.
        /// </summary>
        private CDtSelectNonCrawlList m_selectNonCrawlList;

        /// <summary>
        /// Fallback size limit in bytes, 2000 × 1024 × 1024, used when the library setting
        /// MaxDBFileSize is missing or not a number.
        /// </summary>
        private const long MAX_DB_SIZE = 2097152000; // = 2000MB;
        /// <summary>
        /// Settings cached by getLibrarySetting and reloaded from CDtDbmSettings.Load when a
        /// library hash is not found in the cached copy.
        /// </summary>
        private CDtDbmSettings      m_settings;
        #endregion
        /// <summary>ロガー</summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.DBM");

        /// <summary>
        /// User Query Search用の初期化を行う。
        /// </summary>
        /// <param name="i_cabinetPath"></param>
        public void Intialize(String i_cabinetPath) {
            // An empty path leaves both controllers and both shared commands null, so the Can*
            // properties stay false and later calls that touch them fail.
            if (!string.IsNullOrEmpty(i_cabinetPath)) {
                var Hash = CDtCommonFunctions.GetCabinetsHashCode(i_cabinetPath);
                m_selectDoc = new CDtSelectDoc();
                m_selectNonCrawlList = new CDtSelectNonCrawlList();
                m_selectDaoController = CDtDaoController.CreateDaoControllerReadOnly(Hash, 2, 50);
                m_searchDaoController = CDtDaoController.CreateDaoControllerReadOnly(Hash, -1, -1);
            }
        }

        /// <summary>
        /// User Query Searchが利用できるかどうか
        /// </summary>
        public bool CanUseDBData {
            // Checks only the select controller; IsMaxDbSizeOver depends on this and does nothing
            // until Intialize has run.
            get {
                return (null != this.m_selectDaoController);
            }
        }

        /// <summary>
        /// True once Intialize has set the search controller; SearchExecute depends on that
        /// controller.
        /// </summary>
        public bool CanSearchDBData {
            get {
                return (null != this.m_searchDaoController);
            }
        }


        /// <summary>
        /// Serializes all controller calls made through this instance, and with them the use of the
        /// shared m_selectDoc and m_selectNonCrawlList commands.
        /// </summary>
        private object lockObjOfDBAccess = new object();

        /// <summary>
        /// 指定された検索条件での検索結果リストを取得する
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_maxCount">最大数</param>
        /// <param name="i_pagingKey">Paging用情報</param>
        /// <param name="i_requestingProperties">リクエストプロパティ</param>
        /// <param name="i_itemPropertyDefinition">プロパティ定義</param>
        /// <param name="i_foldrItem">フォルダ</param>
        /// <returns>アイテムリスト</returns>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
        public IList<DtItem> GetSearchHitList(CDtSearchCondition i_searchCondition,
                                              DtItem i_foldrItem,
                                              IList<DtItemProperty> i_requestingProperties,
                                              CDtCabinetItemPropertyDefinition i_itemPropertyDefinition,
                                              int i_maxCount,
                                              ref string io_pagingKey) {
            // A null folder or condition returns this empty list and leaves io_pagingKey
            // unchanged.
            IList<DtItem> resultItemList = new List<DtItem>();

            if (null == i_foldrItem) {
                return resultItemList;
            }
            if (null == i_searchCondition) {
                return resultItemList;
            }
                        
            string query = "";
            var localpath = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_foldrItem.Location);
            // On Windows this is ":\\"; a drive root such as "C:\\" loses its trailing backslash
            // here and becomes "C:" before RemoveLastSeparator runs.
            String endchar = new string(new char[] { System.IO.Path.VolumeSeparatorChar, System.IO.Path.DirectorySeparatorChar });
            if (localpath != null && (localpath.EndsWith(endchar, StringComparison.CurrentCulture))) {
                localpath = localpath.Remove(localpath.Length - 1);
            }
            localpath = CDtDbmUtility.RemoveLastSeparator(localpath);

            DtSearchItemTypeValue searchtype = i_searchCondition.SearchItemType;

            // offsetDoc is the row offset given to the first query; offsetFolder becomes the
            // offset written into the next paging key.
            int offsetDoc = 0;
            int offsetFolder = 0;
            bool isSearchDoc = false;
            string tempPageingKey = null;
            if (io_pagingKey != null) {
                tempPageingKey = io_pagingKey;
            }
            // For DOCUMENT and FOLDER only the number after the comma is read; the boolean before
            // it is ignored, and a key without exactly two parts leaves the offset at 0.
            if ((searchtype == DtSearchItemTypeValue.DOCUMENT) || (searchtype == DtSearchItemTypeValue.FOLDER)) {
                // Paging条件があれば、オフセット値をset
                if (!string.IsNullOrEmpty(tempPageingKey)) {
                    string[] pagingkey = tempPageingKey.Split(',');
                    if ((pagingkey.Length == 2) && !int.TryParse(pagingkey[1], out offsetDoc)) {
                        offsetDoc = 0;
                    }
                }
            }


            // SMBパスはフォルダ名、ファイル名が大文字小文字関係なく同一とみなされるため
            //NOT INで除外リスト取得
            string notinCond = CDtSearchSelectDoc.CreateHiddenFolderQuery(localpath);
            // The hidden-folder rows fetched here are passed into every document or folder query
            // builder below as the exclusion list. A database error makes this an empty list
            // rather than an exception.
            IList<DtItem> temp = SearchExecute(notinCond, i_requestingProperties, i_itemPropertyDefinition, null);

            // The query asks for i_maxCount rows; at the end a full result is trimmed by one, and
            // the dropped row's position becomes the next offset.
            if (searchtype == DtSearchItemTypeValue.DOCUMENT) {
                query = CDtSearchSelectDoc.CreateDocumentQuery(localpath, i_searchCondition, i_maxCount, offsetDoc, temp);
                resultItemList = SearchExecute(query, i_requestingProperties, i_itemPropertyDefinition, null);
                offsetFolder = offsetDoc + resultItemList.Count;
                isSearchDoc = true;
            }
            if (searchtype == DtSearchItemTypeValue.FOLDER) {
                query = CDtSearchSelectDoc.CreateFolderQuery(localpath, i_searchCondition, i_maxCount, offsetDoc, temp);
                resultItemList = SearchExecute(query, i_requestingProperties, i_itemPropertyDefinition, null);
                offsetFolder = offsetDoc + resultItemList.Count;
                isSearchDoc = false;
            }
            // ALL mode lists folders first, then fills the rest of the page with documents. A key
            // starting with "True" means the folders are used up, so the next call fetches
            // documents only.
            if ((searchtype == DtSearchItemTypeValue.ALL) || (searchtype == DtSearchItemTypeValue.ALL)) {

                Boolean doFolderSearch = false;
                Int32 totalFolderCount = 0;

                // Paging条件があれば、オフセット値をset
                if (!string.IsNullOrEmpty(tempPageingKey)) {
                    // The offset counts folders when the key starts with "False" and documents
                    // when it starts with "True"; totalFolderCount keeps it as the base for the
                    // next offset.
                    string[] pagingkey = tempPageingKey.Split(',');
                    if (pagingkey.Length == 2) {
                        if (Boolean.TryParse(pagingkey[0], out doFolderSearch)) {
                            if (!int.TryParse(pagingkey[1], out offsetDoc)) {
                                offsetDoc = 0;
                            }
                            totalFolderCount = offsetDoc;
                        } else {
                            doFolderSearch = false;
                        }
                    }
                }

                // Folder phase: folders are fetched from the saved offset, and the document query
                // then starts at 0 because documents always follow the last folder.
                if (!doFolderSearch) {
                    query = CDtSearchSelectDoc.CreateFolderQuery(localpath, i_searchCondition, i_maxCount, offsetDoc, temp);
                    resultItemList = SearchExecute(query, i_requestingProperties, i_itemPropertyDefinition, null);
                    offsetDoc = 0;
                }

                // When doFolderSearch is true no folders were fetched, so foldercount is 0 and the
                // whole page goes to documents.
                var foldercount = resultItemList.Count;

                // Example: i_maxCount 11 and 4 folders returned gives lefttake 7, so up to 7
                // documents are requested.
                var lefttake = i_maxCount - foldercount;
                if (lefttake > 0) {
                    query = CDtSearchSelectDoc.CreateDocumentQuery(localpath, i_searchCondition, lefttake, offsetDoc, temp);
                    // The folder list is passed in as the previous result, and the returned list
                    // replaces resultItemList.
                    resultItemList = SearchExecute(query, i_requestingProperties, i_itemPropertyDefinition, resultItemList);

                    // Example for a documents-only page: key "True,6" and 11 documents returned
                    // gives 6 + 11 = 17, which becomes 16 after the trim below.
                    if (doFolderSearch) {
                        offsetFolder = totalFolderCount + resultItemList.Count;
                    } else {
                        // Example: 4 folders and a returned count of 11 gives document offset 7,
                        // which becomes 6 after the trim.
                        offsetFolder = (resultItemList.Count - foldercount);
                    }
                    isSearchDoc = true;
                } else {                                // Folderだけでいっぱいの場合
                    // Folders alone filled the page. Example: key "False,10" with 11 folders
                    // returned gives 21, which becomes 20 and is saved as "False,20".
                    offsetFolder = totalFolderCount + foldercount;
                    isSearchDoc = false;
                }
            }
            // Reaching i_maxCount means at least one more row exists. The last row is dropped and
            // its offset is saved so that the next call fetches it first.
            if (resultItemList.Count >= i_maxCount) {
                if (offsetFolder > 0) {
                    // Steps back onto the dropped row. Example: 11 documents from offset 0 give
                    // 11, which becomes 10, and the key "True,10" makes the next call begin with
                    // that row.
                    offsetFolder--; // 前回の返却リストを含んだ最後の項目のOffset値がSQL渡しパラメーターなので、-1しておく。
                }
                // Removes the row at index i_maxCount - 1, so a full page returns i_maxCount - 1
                // items.
                resultItemList.Remove(resultItemList[i_maxCount - 1]); // 多く取ったので最後尾を消しておく

                // Written with the invariant culture so that int.TryParse reads it back on the
                // next call; the boolean prints as "True" or "False".
                io_pagingKey = isSearchDoc.ToString() + "," + offsetFolder.ToString(CultureInfo.InvariantCulture);
            } else {
                // A short page is the last one, so a null key tells the caller there is nothing
                // more to fetch.
                io_pagingKey = null;
            }
            return resultItemList;
        }

        /// <summary>
        /// Runs one SQL string through the search controller under the shared lock and returns the
        /// item list. DbException and NullReferenceException are logged and give an empty list,
        /// including the case where Intialize never set the controller.
        /// </summary>
        private IList<DtItem> SearchExecute(string mainQuery,
                                            IList<DtItemProperty> i_requestingProperties,
                                            CDtCabinetItemPropertyDefinition i_itemPropertyDefinition,
                                            IList<DtItem> i_previousResult
                                            ) {
            IList<DtItem> resultItemList = new List<DtItem>();

            // A new command is built for each call and disposed in the finally block whether or
            // not Execute succeeds.
            var execCommand = new CDtSearchSelectDoc(mainQuery, i_requestingProperties, i_itemPropertyDefinition, i_previousResult);
            try {
                lock (this.lockObjOfDBAccess) {
                    using (CDtStopWatch.StopWatch("GetSearchHitList DAOController.Execute", s_logger)) {
                        resultItemList = m_searchDaoController.Execute(execCommand);
                    }
                }
            } catch (DbException dbex) {
                // Errors are swallowed here, so callers cannot tell a failed query from one with
                // no rows.
                s_logger.LogErrorException(dbex);
            } catch (NullReferenceException nullEx) {
                s_logger.LogErrorException(nullEx);
            } finally {
                execCommand.Dispose();
            }
            return resultItemList;
        }

        /// <summary>
        /// ItemからDBItemを生成する
        /// </summary>
        /// <param name="i_item">DtItem</param>
        /// <returns>プロパティ格納済みDBItem</returns>
        private CDtDBItem GetDBItem(DtItem i_item)
        {
            // Stays null if a DbException or NullReferenceException is caught, which
            // TryOverwriteItem treats the same as a cache miss.
            CDtDBItem dbItem = null;
            try {
                lock (this.lockObjOfDBAccess) {
                    // The row is found by the item's parent directory and leaf name. Example:
                    // local path "C:\\a\\b.txt" looks up Path "C:\\a" and Name "b.txt".
                    m_selectDoc.Parameters = new Param() {
                        Path = System.IO.Path.GetDirectoryName(CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_item.Location)),
                        Name = i_item.FileLeafName,
                    };

                    using (CDtStopWatch.StopWatch("GetDBItem DAOController.Execute", s_logger)) {
                        dbItem = this.m_selectDaoController.Execute(this.m_selectDoc);
                    }
                }
                // A missing row and an empty property set are both only logged at trace level; the
                // caller decides what to do with them.
                if ((null == dbItem) || (0 == dbItem.Properties.Count)) {
                    s_logger.LogComment(LogLevel.Trace, "GetDBMCache:Can not get cache data");
                }
            } catch (DbException dbex) {
                s_logger.LogErrorException(dbex);
            } catch (NullReferenceException nullEx) {
                s_logger.LogErrorException(nullEx);
            }
            return dbItem;
        }

        /// <summary>
        /// Library直下のアイテムを数え上げる(上限値無し)
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <returns>Library直下のアイテム数</returns>
        public int GetDBDocCount(DtItem i_item, CDtCabinetItemPropertyDefinition i_propertyDefinition) {
            // -1 selects the uncapped count query in the overload below, because only a limit
            // greater than 0 uses the limit query.
            return this.GetDBDocCount(i_item, -1, i_propertyDefinition);
        }

        /// <summary>
        /// Library直下のアイテムを数え上げる(指定された上限値でカウンター停止)
        /// </summary>
        /// <param name="i_item">対象アイテム</param>
        /// <param name="i_limit">カウンター上限値</param>
        /// <returns>Library直下のアイテム数</returns>
        public int GetDBDocCount(DtItem i_item, int i_limit, CDtCabinetItemPropertyDefinition i_propertyDefinition) {
            // Both commands are declared outside the try so the finally block can dispose
            // whichever one was created.
            CDtSelectDocCount selectDocCount = null;
            CDtSelectDocCountLimit selectDocCountLimit = null;
            int resultDocCount = 0;
            try {
                if (null == i_item) {
                    return resultDocCount;
                }

                // Returns 0 while an upgrade is in progress, so counts read during an upgrade are
                // not reliable.
                if (CDtComponetUpgradeStatus.ProcessingUpgrade) {
                    s_logger.LogComment(LogLevel.Detail, "DBManager processing upgrade.");
                    return resultDocCount;
                }

                // The "as" cast gives null if the controller returns a different type, and the
                // query builders then receive null.
                var exlist = new Dictionary<string, Int32>();
                lock (this.lockObjOfDBAccess) {
                    using (CDtStopWatch.StopWatch("SelectNonCrawlList DAOController.Execute", s_logger)) {
                        exlist = this.m_selectDaoController.Execute(this.m_selectNonCrawlList) as Dictionary<string, Int32>;
                    }
                }

                // Turns the cabinet id into a local path without a trailing separator, so it
                // matches the form the query builders and the hidden-folder query expect.
                var itempath = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_item.Location);
                itempath = CDtDbmUtility.RemoveLastSeparator(itempath);

                // SMBパスはフォルダ名、ファイル名が大文字小文字関係なく同一とみなされるため
                // ここではNOT INで下位フォルダ配下を除外してます
                
                // フォルダのNonCrawlList
                string notinCond = CDtSearchSelectDoc.CreateHiddenFolderQuery(itempath);
                // Unlike GetSearchHitList, no requested properties are passed here; only the
                // hidden-folder rows are needed as the exclusion list.
                IList<DtItem> temp = SearchExecute(notinCond, null, i_propertyDefinition, null);

                // A limit of 0 or below falls to the uncapped query; a positive limit lets the
                // count stop at that value.
                if (0 < i_limit) {
                    selectDocCountLimit = new CDtSelectDocCountLimit(CDtSelectDocCountLimit.CreateQuery(itempath, exlist, i_limit, temp));
                    lock (this.lockObjOfDBAccess) {
                        using (CDtStopWatch.StopWatch("SelectDocCountLimit DAOController.Execute", s_logger)) {
                            resultDocCount = this.m_selectDaoController.Execute(selectDocCountLimit);
                        }
                    }
                } else {
                    selectDocCount = new CDtSelectDocCount(CDtSelectDocCount.CreateQuery(itempath, exlist, temp));
                    lock (this.lockObjOfDBAccess) {
                        using (CDtStopWatch.StopWatch("SelectDocCount DAOController.Execute", s_logger)) {
                            resultDocCount = this.m_selectDaoController.Execute(selectDocCount);
                        }
                    }
                }
            } catch (Exception ex) {
                // Unlike SearchExecute, failures here are logged and rethrown to the caller.
                s_logger.LogErrorException(ex);
                throw;
            } finally {
                // Disposed even when an early return or an exception leaves the try block.
                if (null != selectDocCount)
                    selectDocCount.Dispose();
                if (null != selectDocCountLimit)
                    selectDocCountLimit.Dispose();
            }
            return resultDocCount;
        }

        /// <summary>
        /// 除外項目リストを返す。
        /// </summary>
        /// <returns>除外アイテムリスト</returns>
        public IDictionary<String, Int32> GetDBNonCrawlList() {
            // Returned empty while an upgrade is in progress or when the controller result is not
            // a Dictionary<String, Int32>.
            var resultList = new Dictionary<String, Int32>();
            try {
                if (CDtComponetUpgradeStatus.ProcessingUpgrade) {
                    s_logger.LogComment(LogLevel.Detail, "DBManager processing upgrade.");
                    return resultList;
                }

                Dictionary<String, Int32> nonCrawlList = null;
                lock (this.lockObjOfDBAccess) {
                    using (CDtStopWatch.StopWatch("SelectNonCrawlList DAOController.Execute", s_logger)) {
                        nonCrawlList = this.m_selectDaoController.Execute(this.m_selectNonCrawlList) as Dictionary<String, Int32>;
                    }
                }
                if (nonCrawlList != null) {
                    foreach (String key in nonCrawlList.Keys) {
                        // Keys are stored as local paths and are converted to cabinet ids here. If
                        // two paths convert to the same id, Add throws, and the exception is
                        // logged and rethrown.
                        resultList.Add(CDtCommonFunctions.ConvertFromLocalPathToCabinetId(key), nonCrawlList[key]);
                    }
                }
            } catch (Exception ex) {
                s_logger.LogErrorException(ex);
                throw;
            }
            return resultList;
        }

        /// <summary>
        /// ライブラリの更新情報をDBから取得する
        /// </summary>
        /// <param name="i_libraryPath">対象ライブラリのパス</param>
        /// <param name="i_propertyDefinition">プロパティ定義</param>
        /// <returns>更新情報データ。対象外の場合はnull。</returns>
        public CDtCrawlInfo GetCrawlInfo(String i_libraryPath, CDtCabinetItemPropertyDefinition i_propertyDefinition) {
            // Returns null instead of this object while an upgrade runs, when no library settings
            // exist, or when the previous crawl end time cannot be parsed.
            var result = new CDtCrawlInfo();
            CDtSelectExtNonAcquiredCount selectExtNonAcquiredCount = null;
            try {
                if (CDtComponetUpgradeStatus.ProcessingUpgrade) {
                    s_logger.LogComment(LogLevel.Detail, "DBManager processing upgrade.");
                    return null;
                }

                // new Uri throws for a relative or malformed path; that exception is logged and
                // rethrown by the catch below.
                var uriStr = CDtCommonFunctions.ReplaceSlashFromEn(CDtCommonFunctions.GetLocalUriString(new Uri(i_libraryPath)));
                // Trailing slashes are trimmed except on a drive root, so "C:/" keeps its slash
                // while "C:/lib/" becomes "C:/lib".
                if (!uriStr.EndsWith(":/", StringComparison.OrdinalIgnoreCase)) {
                    uriStr = uriStr.TrimEnd('/');
                }
                // This hash must match the one the library's settings were saved under, or no
                // settings are found and null is returned.
                var hash = CDtCommonFunctions.GetCabinetsHashCode(uriStr);
                var plugInSettings = CDtDbmSettings.LoadFromOtherThanDBM(hash);
                var cgiSettings = plugInSettings.Library(hash);
                DateTime lastCrawlTime = DateTime.MinValue;
                if (cgiSettings != null) {
                    // PreviousCrawlEndDateTime is parsed with the current culture; a missing or
                    // unreadable value makes the whole result null.
                    if (!DateTime.TryParse(cgiSettings["PreviousCrawlEndDateTime"], out lastCrawlTime)) {
                        return null;
                    }
                    result.PreviousCrawlEndDateTime = lastCrawlTime;
                } else {
                    return null;
                }

                // Count Ext Non-Handle Items
                var nonCrawlList = new Dictionary<String, Int32>();
                // The non-crawl list feeds the count of items the crawl did not handle, together
                // with the hidden-folder rows fetched below.
                lock (this.lockObjOfDBAccess) {
                    using (CDtStopWatch.StopWatch("SelectNonCrawlList DAOController.Execute", s_logger)) {
                        nonCrawlList = this.m_selectDaoController.Execute(this.m_selectNonCrawlList) as Dictionary<String, Int32>;
                    }
                }

                // SMBパスはフォルダ名、ファイル名が大文字小文字関係なく同一とみなされるため

                var itemPathStr = CDtDbmUtility.RemoveLastSeparator(CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_libraryPath));
                // NOT INで除外リスト取得
                string notinCond = CDtSearchSelectDoc.CreateHiddenFolderQuery(itemPathStr);
                IList<DtItem> temp = SearchExecute(notinCond, null, i_propertyDefinition, null);

                // 外部項目数を求める。
                selectExtNonAcquiredCount = new CDtSelectExtNonAcquiredCount(CDtSelectExtNonAcquiredCount.CreateQuery(itemPathStr, nonCrawlList,temp));
                lock (this.lockObjOfDBAccess) {
                    using (CDtStopWatch.StopWatch("SelectDocCount DAOController.Execute", s_logger)) {
                        result.ExtNonRequiredCount = this.m_selectDaoController.Execute(selectExtNonAcquiredCount);
                    }
                }
            } catch (Exception ex) {
                // Rethrown after logging; the finally block still disposes the count command.
                s_logger.LogErrorException(ex);
                throw;
            } finally {
                if (null != selectExtNonAcquiredCount)
                    selectExtNonAcquiredCount.Dispose();
            }
            return result;
        }

        /// <summary>
        /// 指定されたフォルダがDB除外リストに含まれているかどうか調べる
        /// </summary>
        /// <param name="i_folderPath"></param>
        /// <param name="i_cabinetPath"></param>
        /// <returns></returns>
        public bool IsDBExcludeFolder(string i_folderPath, string i_cabinetPath)
        {
            // Answers true unless the folder command returns a non-null, empty result. Empty
            // arguments return false without any database access.
            try
            {
                if (string.IsNullOrEmpty(i_folderPath) ||
                    string.IsNullOrEmpty(i_cabinetPath))
                {
                    return false;
                }

                // A single trailing directory separator is stripped from both paths before they
                // are passed to the query builder.
                var localFolderPath = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_folderPath);
                if (localFolderPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase))
                {
                    localFolderPath = localFolderPath.Substring(0, localFolderPath.Length - 1);
                }

                var localCabinetPath = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_cabinetPath);
                if (localCabinetPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase))
                {
                    localCabinetPath = localCabinetPath.Substring(0, localCabinetPath.Length - 1);
                }

                var query = CDtSelectFolderRowIdCaseExclude.CrearteQuery(localFolderPath, localCabinetPath);
                // SMBパスはフォルダ名、ファイル名が大文字小文字関係なく同一とみなされるため
                using (CDtStopWatch.StopWatch("CDtSelectFolderRowIdCaseExclude DAOController.Execute", s_logger))
                {
                    // Runs the folder command on the select controller. Unlike the other read
                    // methods, this call is not inside lockObjOfDBAccess.
                    using (var folderSelectCommand = new global::Selnevel.elroVo.DMS.DBManager.DAO.SMB.CDtSelectFolderRowIdCaseExclude())
                    {
                        var result =
                          this.m_selectDaoController.Execute(folderSelectCommand);
                        // Only a non-null empty result means the folder is not excluded; any other
                        // result falls through to true.
                        if ((result != null) && (result.Count == 0))
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
                // Exceptions, including those from path conversion of the arguments, are logged
                // and rethrown.
                throw;
            }

            return true;
        }

        /// <summary>
        /// Looks the library up in the cached settings first and reloads from storage only on a
        /// miss, so libraries added after the first load are still found. A library that is missing
        /// after the reload gives null.
        /// </summary>
        private CDtDbmLibrarySettings getLibrarySetting(string i_libraryPath) {
            CDtDbmLibrarySettings ret = null;
            var hash = CDtCommonFunctions.GetCabinetsHashCode(i_libraryPath);
            if (null != m_settings) {
                ret = m_settings.Library(hash);
            }
            if (null == ret) {
                m_settings = CDtDbmSettings.Load();
                ret = m_settings.Library(hash);
            }
            return ret;
        }

        /// <summary>
        /// MaxDBSize超えてないか
        /// </summary>
        /// <param name="i_libraryPath">取得するアイテムのライブラリ</param>
        /// <returns></returns>
        public bool IsMaxDbSizeOver(String i_libraryPath)
        {
            // False is returned for an empty path, before Intialize, and when the library has no
            // settings.
            bool result = false;

            if (string.IsNullOrEmpty(i_libraryPath)) {
                return result;
            }

            if (this.CanUseDBData) {

                CDtDbmLibrarySettings cgiSettings;
                cgiSettings = getLibrarySetting(i_libraryPath);
                if ( null == cgiSettings ) {
                    return result;
                }

                long MaxDBFileSize = 0;
                // The setting is in megabytes. Example: "500" gives 500 × 1024 × 1024 =
                // 524,288,000 bytes.
                if (long.TryParse(cgiSettings["MaxDBFileSize"], out MaxDBFileSize)) {
                    MaxDBFileSize = MaxDBFileSize * 1024 * 1024; // cgiの設定値はMB単位、ここではByteで計算
                } else {
                    // A missing or non-numeric setting falls back to MAX_DB_SIZE.
                    MaxDBFileSize = MAX_DB_SIZE;
                }

                // The check is strictly greater-than: a file exactly at the limit is not over it.
                if (this.m_selectDaoController.DbFileLength() > MaxDBFileSize) {
                    result = true;
                }
            }

            return result;
        }


        #region Liens Sanpo
        /// <summary>
        /// Overwriteを実行する。但し、サムネイルは読まない
        /// </summary>
        /// <param name="i_sourceItem">上書き対象のアイテム</param>
        /// <param name="i_dbItem">上書きデータ</param>
        /// <returns>成功したかどうか</returns>
        private static bool tryOverwriteItem(DtItem i_sourceItem, CDtDBItem i_dbItem) {
            // Copies DB values onto the item's extended properties whose prefix-stripped name
            // exists in the DB row; names starting with "Annotation" are skipped. It returns true
            // whenever both arguments are non-null, even if nothing was copied.
            bool result = false;
            if (null == i_sourceItem || null == i_dbItem) {
                return result;
            }
            // DBから取得したアイテムで拡張プロパティをセットする
            foreach (DtItemProperty instanceProp in i_sourceItem.ExtendProperties) {

                // PROPERTY_PREFIXの文字列を取り除く
                string propName = instanceProp.Item.Replace(PROPERTY_PREFIX, "");

                // 欠落プロパティは上書きしない
                // アノテーションは分ける
                if (i_dbItem.Properties.ContainsKey(propName) &&
                    !propName.StartsWith("Annotation", StringComparison.OrdinalIgnoreCase)
                    ) {
                    // Convert
                    object valueObject = ConvertStringToItemPropertyValue(i_dbItem.Properties[propName].ToString(),instanceProp.Format);
                    // Set
                    instanceProp.Value = valueObject;
                }
            }
            // Properties that are absent from the DB row keep their current values on the item.
            result = true;
            return result;
        }

        /// <summary>
        /// Overwriteを実行する
        /// </summary>
        /// <param name="i_sourceItem">上書き対象のアイテム</param>
        /// <param name="i_dbItem">上書きデータ（not null）</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得情報</param>
        /// <param name="i_itemPropertyDefinition">プロパティ定義</param>
        /// <returns>成功したかどうか</returns>
        private static bool tryOverwriteItem(DtItem i_sourceItem, CDtDBItem i_dbItem, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition) {
            // Thumbnails are added only after the property copy succeeds and only if at least one
            // size is requested; the thumbnail result then becomes the overall result.
            bool result = false;

            result = tryOverwriteItem(i_sourceItem, i_dbItem);
            if(result && CDtDbmUtility.RequestAnyThumbnails(i_thumbnailsRequest)) {
                // サムネイルが欲しいのでついでに取得する
                // ローカル、UNCで欲しいアイテムには振るい分けず一律に付与する
                result = tryOverwriteThumbnailItem(i_sourceItem, i_dbItem, i_thumbnailsRequest, i_itemPropertyDefinition);
            }
            
            return result;
        }

        /// <summary>
        /// サムネイルを設定する
        /// </summary>
        /// <param name="i_sourceItem">上書き対象のアイテム</param>
        /// <param name="i_dbItem">上書きデータ（not null）</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得情報</param>
        /// <param name="i_itemPropertyDefinition">プロパティ定義</param>
        /// <returns>成功したかどうか</returns>
        private static bool tryOverwriteThumbnailItem(DtItem i_sourceItem, CDtDBItem i_dbItem, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition) 
        {
            // Non-file items, such as folders, return false here, which makes TryOverwriteItem log
            // a warning and return None when thumbnails were requested.
            bool result = false;

            var sourceFileItem = i_sourceItem as CDtFileItem;
            if (null == sourceFileItem) {
                return result;
            }

            // DBからサムネイルをセットする
            if (i_thumbnailsRequest.Thumbnails_S) {
                // Sizes are tried in the order S, M, L, and each one overwrites result. Example: S
                // is present but L is requested and missing, so the method returns false.
                result = trySettingThumbnail(sourceFileItem, i_dbItem, "Selnevel.elroVo.ThumbnailS", i_itemPropertyDefinition);
            }
            if (i_thumbnailsRequest.Thumbnails_M) {
                result = trySettingThumbnail(sourceFileItem, i_dbItem, "Selnevel.elroVo.ThumbnailM", i_itemPropertyDefinition);
            }
            if (i_thumbnailsRequest.Thumbnails_L) {
                result = trySettingThumbnail(sourceFileItem, i_dbItem, "Selnevel.elroVo.ThumbnailL", i_itemPropertyDefinition);
            }

            // Reflects only the last requested size, not whether every requested thumbnail was
            // set.
            return result;
        }

        /// <summary>
        /// サムネイルを設定する
        /// </summary>
        /// <param name="io_item">対象アイテム（not null）</param>
        /// <param name="i_dbItem">DBアイテム（not null）</param>
        /// <param name="i_propertyName">プロパティ名</param>
        /// <param name="i_itemPropertyDefinition">プロパティ定義</param>
        /// <returns>成功したか</returns>
        private static bool trySettingThumbnail(CDtFileItem io_item, CDtDBItem i_dbItem, string i_propertyName, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition) 
        {
            // The DB key has no prefix, while the item property keeps the full name. Example:
            // "Selnevel.elroVo.ThumbnailS" is looked up as "ThumbnailS".
            bool success = false;
            string propName = i_propertyName.Replace(PROPERTY_PREFIX, "");
            if (i_dbItem.Properties.ContainsKey(propName)) {
                // Assumes the stored value is a byte array; any other stored type makes the cast
                // throw.
                var thumbArray = (byte[])i_dbItem.Properties[propName];
                TrySettingThumbnail(io_item, thumbArray, i_propertyName,i_itemPropertyDefinition);
                success = true;
            }

            return success;
        }

        /// <summary>
        /// 指定されたバイナリーデータをサムネイルとして設定する
        /// </summary>
        /// <param name="io_item"></param>
        /// <param name="i_thumbnail"></param>
        /// <param name="i_propertyName"></param>
        public static void TrySettingThumbnail(CDtFileItem io_item, byte[] i_thumbnail, string i_propertyName,CDtCabinetItemPropertyDefinition i_itemPropertyDefinition) {
            // Turns the stored bytes into a WPF image for the property value.
            ImageSource imgSrc = CDtThumbnailUtility.ByteArrayToImageSource(i_thumbnail);
            var thumb = new CDtThumbnail();

            // Freezing makes the image read-only, so threads other than the one that created it
            // can use it.
            if (imgSrc.CanFreeze) {
                imgSrc.Freeze();
            }

            thumb.Thumbnail = imgSrc;
            settingThumbnail(io_item, thumb, i_propertyName, i_itemPropertyDefinition);
        }

        /// <summary>
        /// サムネイルを設定する
        /// </summary>
        /// <param name="io_item">対象アイテム（not null）</param>
        /// <param name="inThumbs">サムネイル</param>
        /// <param name="propertyName">プロパティ名</param>
        /// <param name="i_itemPropertyDefinition">プロパティ定義</param>
        private static void settingThumbnail(CDtFileItem io_item, object inThumbs, string propertyName, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition) {
            if (inThumbs != null) {
                // Matches the full prefixed name. SingleOrDefault throws InvalidOperationException
                // if two properties share the name, and TryOverwriteItem catches that.
                var foundItemProperties = io_item.BasicProperties.SingleOrDefault(x => x.Item == propertyName);
                if (foundItemProperties == null) {
                    // When the item lacks the property, a value-less copy of the definition's
                    // property is added, so the item gets the defined metadata without sharing the
                    // definition's instance.
                    var itemProp = i_itemPropertyDefinition.GetBasicItemProperty(propertyName).CloneExceptValue();
                    itemProp.Value = inThumbs;
                    io_item.BasicProperties.Add(itemProp);
                } else {
                    foundItemProperties.Value = inThumbs;
                }
            }
        }
        #endregion

        /// <summary>
        /// Overwriteを試みる
        /// </summary>
        /// <param name="i_item">アイテム</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得情報</param>
        /// <param name="i_itemPropertyDefinition">プロパティ定義</param>
        /// <returns>Overwriteしたかどうか</returns>
        public DtExtendedInfoState TryOverwriteItem(DtItem i_item, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition) {
            // Returns the DB's ExtendedInfoState only when the cached row's Modified value matches
            // the item. Every other case returns None: unusable items, cache misses, differing
            // timestamps and failed copies.
            s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().Name, null);
            DtExtendedInfoState dtExtInfoState = DtExtendedInfoState.None;

            // Only FILE and FOLDER items are looked up; any other type returns None without
            // touching the database.
            if (null == i_item || false == IsDBManagerTarget(i_item)) {
                return DtExtendedInfoState.None;
            }

            try {
                // Check DB Item and Overwrite.
                var dbItem = this.GetDBItem(i_item);
                // GetDBItem returns null on caught database errors, so an unreadable database
                // takes the same path as an item that is not cached.
                if (null != dbItem && (0 < dbItem.Properties.Count)) {
                    // 属性が存在すること
                    // 変化があれば終了
                    if (false == IsDBItemModified(i_item, dbItem)) {
                        return DtExtendedInfoState.None;
                    }

                    // The state is read from the DB row before the copy, so a state other than
                    // ExtendedCompleted is returned as is, without changing the item.
                    dtExtInfoState = (DtExtendedInfoState)dbItem.Properties["ExtendedInfoState"];
                    // Properties and thumbnails are copied only when the DB marks the extended
                    // information as complete.
                    if ((dtExtInfoState == DtExtendedInfoState.ExtendedCompleted)) {
                        if (false == tryOverwriteItem(i_item, dbItem, i_thumbnailsRequest, i_itemPropertyDefinition)) {
                            s_logger.LogWarning("Failed Extended overwrite. original state = {0}", dtExtInfoState.ToString());
                            return DtExtendedInfoState.None;
                        }
                    } else {
                        s_logger.LogComment(LogLevel.Trace, " This state is not use DBData.");
                    }
                } else {
                    // Reached for both a missing row and a row with no properties; the result
                    // stays None.
                    s_logger.LogWarning("Propably DB was not able to be accessed or No-Cacheing");
                }
            } catch (NullReferenceException) {
                s_logger.LogComment(LogLevel.Trace, "GetDBManagerCache:NullReferenceException target ={0}", i_item.FileLeafName);
            } catch (InvalidOperationException) {
                s_logger.LogComment(LogLevel.Trace, "GetDBManagerCache:InvalideOperationException target ={0}", i_item.FileLeafName);
            }
            // After a caught exception, the method returns whatever state had been read from the
            // DB by then.
            s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().Name, "Return[{0}]", dtExtInfoState.ToString());
            return dtExtInfoState;
        }

        /// <summary>
        /// アイテムの変更有無を確認する
        /// </summary>
        /// <param name="i_item">取得したアイテム</param>
        /// <param name="i_dbItem">DBから取得して組み立てたアイテム（not null）</param>
        /// <returns>true:DBデータは最新状態である　false:アイテムに変化がある、またはDBデータがない</returns>
        private static bool IsDBItemModified(DtItem i_item, CDtDBItem i_dbItem) {
            // 属性確認
            if (i_dbItem.Properties.ContainsKey("Modified")) {
                // 属性比較のフォーマットは見えている通りにしていないためToString()で十分
                var dmsModified = i_dbItem.Properties["Modified"].ToString();
                // The item's time becomes a UTC FILETIME integer string for comparison with the DB
                // text. Example: a time stored as 132000000000000000 matches only that exact tick
                // count.
                var item1Modified = i_item.Modified.ToFileTimeUtc().ToString(CultureInfo.InvariantCulture);

                s_logger.LogComment(LogLevel.Trace, "Compare [Modified] item={0} DB={1}", item1Modified, dmsModified);
                // A matching Modified value returns true, meaning the cached row can be used;
                // TryOverwriteItem stops and returns None when this is false.
                if (item1Modified.Equals(dmsModified, StringComparison.OrdinalIgnoreCase)) {    
                    // 同一更新日付
                    return true;
                }
            } else {
                // Modifiedがないなら他でも入ってない項目だと思っていいはず
                // SearchとかCrawlした結果DBに入っていないアイテムだと思う
                s_logger.LogComment(LogLevel.Trace, "Has not MODIFIED. This Item No DB-cacheing.");
                // A row without Modified is treated as not cached, so TryOverwriteItem returns
                // None for it.
                return false;
            }

            return false;
        }

        /// <summary>
        /// 指定されたアイテムがDBManagerの対象となるかどうか
        /// </summary>
        /// <param name="i_item">指定アイテム</param>
        /// <returns></returns>
        private static bool IsDBManagerTarget(DtItem i_item) {
            // Any other DtItemType, or a null item, returns false.
            bool isTarget = false;
            if ((null != i_item)) {
                if (i_item.FileType == DtItemType.FILE || i_item.FileType == DtItemType.FOLDER) {
                    isTarget = true;
                }
            }
            return isTarget;
        }

        /// <summary>
        /// SQLite型から指定された型に変換してオブジェクトを戻す
        /// </summary>
        /// <param name="i_value"></param>
        /// <param name="i_convertToType"></param>
        /// <returns></returns>
        private static object ConvertStringToItemPropertyValue(string i_value, Type i_convertToType) {
            #region 例外処理
            // A null value or type throws instead of converting; tryOverwriteItem always passes
            // the DB value's ToString() result.
            if (null == i_value) {
                throw CDtArgumentException.NewInstance("Argument i_Value is null.");
            }
            if (null == i_convertToType) {
                throw CDtArgumentException.NewInstance("Argument i_ConvertToType is null.");
            }
            #endregion

            object convertedValue = null;
            // Types not listed below return null, so the property value is set to null.
            if (i_convertToType.Equals(typeof(string))) {
                convertedValue = i_value;
            } else
                if (i_convertToType.Equals(typeof(DateTime))) {
                    DateTime resultValue = new DateTime();
                    // The text is first read as an invariant date taken as UTC. If that fails, it
                    // is read as a FILETIME integer such as "132000000000000000"; text that is
                    // neither throws from Int64.Parse.
                    if (DateTime.TryParse(i_value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out resultValue))
                    {
                        convertedValue = resultValue;
                    }
                    else
                    {
                        //すでに失敗しているので再度ローカライズせず元に戻しただけのDateTimeに変換する
                        resultValue = DateTime.FromFileTimeUtc(Int64.Parse(i_value, CultureInfo.InvariantCulture));
                        convertedValue = resultValue;
                    }
                } else
                    if (i_convertToType.Equals(typeof(long))) {
                        long resultValue = 0;
                        // A value that cannot be parsed gives null rather than 0; the int and
                        // Boolean branches behave the same way.
                        if (long.TryParse(i_value, out resultValue)) {
                            convertedValue = resultValue;
                        }
                    } else
                        if (i_convertToType.Equals(typeof(int))) {
                            int resultValue = 0;
                            if (int.TryParse(i_value, out resultValue)) {
                                convertedValue = resultValue;
                            }
                        } else
                            if (i_convertToType.Equals(typeof(Boolean))) {
                                Boolean resultValue;
                                if (Boolean.TryParse(i_value, out resultValue)) {
                                    convertedValue = resultValue;
                                }
                                // Returns the same value as the final return; this branch simply
                                // ends early.
                                return convertedValue;
                            }
            return convertedValue;
        }

        #region IDisposable Members
        /// <summary>
        /// Makes Dispose idempotent; a second call does nothing.
        /// </summary>
        private bool m_disposed = false;
        /// <summary>
        /// Disposes only the two reusable commands, and only on the disposing path; the DAO
        /// controllers are not released here.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (m_disposed == false) {
                m_disposed = true;
                if (disposing) {
                    // Release managed resources
                    if (null != this.m_selectDoc) {
                        this.m_selectDoc.Dispose();
                    }
                    if (null != this.m_selectNonCrawlList) {
                        this.m_selectNonCrawlList.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// There is no finalizer in this class, so SuppressFinalize only matters for a derived
        /// class that adds one.
        /// </summary>
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
