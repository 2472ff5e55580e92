/*
 * Wraps a read-only DAO controller, built by Intialize, and runs three searches through it:
 * group-by, send-history attribute and job-id duplicate. Each search builds its DAO, then tries
 * Execute until it succeeds or the attempts run out. A recovery-type error or a missing controller
 * ends the loop with null. Any other DB error is rethrown wrapped in CDtDMSException.
 * CheckDuplicated also builds its parameter from the search condition and flattens the result into
 * a one-item list.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.Fax;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager.Fax;
using Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax.ProtocolHandler
{
    /// <summary>
    /// Read-only access to a cabinet's master database for group, attribute and duplicate searches.
    /// Each search holds one lock shared by all instances and retries continuable DB errors.
    /// </summary>
    public class CDtCustomDBManager
    {
        #region プロパティ     
        /// <summary>
        /// SELECT用DBMController
        /// </summary>
        private CDtDaoController m_selectDaoController;
        /// <summary>
        /// Counts attempts, not retries. Range(1, 10) yields counts 1 to 10, and a continuable
        /// error on the tenth attempt is not retried.
        /// </summary>
        private const int MAX_RETRY_COUNT = 10;
        /// <summary>
        /// Milliseconds passed to Thread.Sleep between attempts. Nine sleeps of 300 give at most
        /// 2700 ms of waiting per search.
        /// </summary>
        private const int RETRY_INTERVAL = 300;

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Intialize(string i_cabinetPath)
        {
            // A null or empty path leaves the controller untouched. On a fresh instance it stays
            // null, so CanUseDBData is false and each search returns null.
            if (!string.IsNullOrEmpty(i_cabinetPath))
            {
                // Converts the cabinet id to a local path and reads the master database path from
                // that path's library-id setting.
                string masterDBPath = CDtCabinetIwz.GetLibraryIdSetting(CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_cabinetPath), null);
                m_selectDaoController = CDtDaoController.CreateDaoControllerReadOnly(masterDBPath, 1, 50);
            }
        }

        /// <summary>
        /// DBが使えるかどうか
        /// </summary>
        public bool CanUseDBData 
        {
            // True once Intialize has been called with a non-empty path.
            get { return null != m_selectDaoController; }
        }
        #endregion

        #region Privateメソッド
        /// <summary>
        /// マスタDB読み込み用のロックオブジェクト
        /// </summary>
        private static object lockObjOfDBAccess = new object();

        #endregion

        #region Pulicメソッド

        /// <summary>
        /// グループ一覧作成用メソッド。
        /// </summary>
        /// <param name="i_searchCondition"></param>
        /// <param name="i_tableName"></param>
        /// <param name="i_maxCount"></param>
        /// <returns></returns>
        public IList<CDtGroupByItem> GroupBySearch(CDtSearchCondition i_searchCondition, string i_tableName, int i_maxCount)
        {
            IList<CDtGroupByItem> dtList = null;
            lock (lockObjOfDBAccess)
            {
                // Called inside the lock, so no other search in this class can run its own
                // SetCommand between this call and the DAO built next.
                CDtSelectGroupBy.SetCommand(i_searchCondition, i_tableName, i_maxCount);
                using (var daoSelect = new CDtSelectGroupBy())
                {
                     // A success breaks out with dtList set. Example: continuable errors on
                     // attempts 1 and 2 and success on 3 wait 600 ms in total and return the list.
                     foreach (int count in System.Linq.Enumerable.Range(1, MAX_RETRY_COUNT))
                     {
                        try
                        {
                            s_logger.LogPerformanceStart("DaoController.Execute : GroupBySearch command={0}", daoSelect.CommandText);
                            dtList = m_selectDaoController.Execute<object, IList<CDtGroupByItem>>(daoSelect);
                            s_logger.LogPerformanceEnd("DaoController.Execute : GroupBySearch");
                            break;
                        }
                        catch (System.Data.Common.DbException e)
                        {
                            s_logger.LogError("{0}, {1} Message={2}", m_selectDaoController.DbFullPath, this.GetType().Name, e.Message);
                            // count < MAX_RETRY_COUNT ends retrying after the tenth attempt. A
                            // continuable error there falls through to the recovery check and then
                            // to the throw.
                            if (CDtDaoController.IsContinueException(e) && count < MAX_RETRY_COUNT)
                            {
                               System.Threading.Thread.Sleep(RETRY_INTERVAL); //ロックを考慮して少し遅延して再検索
                               continue;
                            }
                            else if(CDtDaoController.NeedRecoveryException(e))
                            {
                                // A recovery-type error returns dtList, still null, instead of
                                // throwing.
                                break;
                            }
                            // Errors that are neither retried nor recovery-type are wrapped and
                            // thrown, and the lock is released as the exception leaves.
                            throw CDtDMSException.NewInstance("GroupBySearch : DB Error occured.", e);
                        }
                        catch (System.NullReferenceException)
                        {
                            // Reached when Intialize never set the controller. Execute on the null
                            // field throws, and the search returns null.
                            s_logger.LogError("GroupBySearch : DB File is not exist.");
                            break;
                        }
                     }
                 }
             }
             return dtList;
         }
        
        /// <summary>
        /// 属性検索用メソッド。
        /// </summary>
        /// <param name="i_searchCondition"></param>
        /// <param name="i_maxCount"></param>
        /// <returns></returns>
        public CDtDBItemList AttributeSearch(CDtSearchCondition i_searchCondition, int i_maxCount)
        {
            CDtDBItemList dtList = null;
            lock (lockObjOfDBAccess)
            {
                // Uses the same lock and the same SetCommand-then-construct order as
                // GroupBySearch.
                CDtSelectSendHistory.SetCommand(i_searchCondition, i_maxCount);
                using (var daoSelect = new CDtSelectSendHistory())
                {
                    // Same attempt rules as GroupBySearch: ten attempts, 300 ms apart after
                    // continuable errors, and null on a recovery-type error or a missing
                    // controller.
                    foreach (int count in System.Linq.Enumerable.Range(1, MAX_RETRY_COUNT))
                    {
                        try
                        {
                            s_logger.LogPerformanceStart("DaoController.Execute : AttributeSearch command={0}", daoSelect.CommandText);
                            dtList = m_selectDaoController.Execute<object, CDtDBItemList>(daoSelect);
                            s_logger.LogPerformanceEnd("DaoController.Execute : AttributeSearch");
                            break;
                        }
                        catch (System.Data.Common.DbException e)
                        {
                            s_logger.LogError("{0}, {1} Message={2}", m_selectDaoController.DbFullPath, this.GetType().Name, e.Message);
                            if (CDtDaoController.IsContinueException(e) && count < MAX_RETRY_COUNT)
                            {
                                System.Threading.Thread.Sleep(RETRY_INTERVAL); //ロックを考慮して少し遅延して再検索
                                continue;
                            }
                            else if(CDtDaoController.NeedRecoveryException(e))
                            {
                                break;
                            }
                            throw CDtDMSException.NewInstance("AttributeSearch : DB Error occured.", e);
                        }
                        catch (System.NullReferenceException)
                        {
                            s_logger.LogError("AttributeSearch : DB File is not exist.");
                            break;
                        }
                    }
                }
            }

            return dtList;
        }
        
        /// <summary>
        /// DB用パラメータを生成
        /// </summary>
        /// <param name="i_searchCondition"></param>
        /// <returns></returns>
        private static CDtDbmItemInfo createParamater(CDtSearchCondition i_searchCondition)
        {
            // Fields not named below keep a new CDtDbmItemInfo's defaults. A null condition or a
            // null value list returns this empty item.
            CDtDbmItemInfo result = new CDtDbmItemInfo();

            if ((null == i_searchCondition) || (null == i_searchCondition.CurrentSearchValueList))
            {
                return result;
            }

            // DTSearchServiceと整合性が取れていることが前提です。
            foreach (object searchData in i_searchCondition.CurrentSearchValueList)
            {
                // Entries that are not CDtSearchData are skipped.
                CDtSearchData data = searchData as CDtSearchData;
                if (null == data)
                {
                    continue;
                }

                if (data.ItemProperty.Item == "Selnevel.elroVo.FaxJhdId")
                {
                    // A value that is not a string becomes an empty string. A later entry for the
                    // same item overwrites an earlier one.
                    result.FaxJhdId = data.ItemProperty.Value as string ?? string.Empty;
                }
                else if (data.ItemProperty.Item == "Selnevel.elroVo.FaxUserName")
                {
                    result.FaxUserName = data.ItemProperty.Value as string ?? string.Empty;
                }
                else if (data.ItemProperty.Item == "Selnevel.elroVo.FaxDocumentName")
                {
                    result.FaxDocumentName = data.ItemProperty.Value as string ?? string.Empty;
                }
                else if (data.ItemProperty.Item == "Selnevel.elroVo.FaxSendTime")
                {
                    // Unboxed directly, so a value that is not a DateTime throws. Because
                    // createParamater runs outside CheckDuplicated's try block, that exception
                    // leaves CheckDuplicated.
                    result.FaxSendTime = (DateTime)data.ItemProperty.Value;
                }
            }

            return result;
        }

        /// <summary>
        /// 重複チェック
        /// </summary>
        /// <param name="i_searchCondition"></param>
        /// <returns></returns>
        public CDtDBItemList CheckDuplicated(CDtSearchCondition i_searchCondition)
        {
            CDtDBItemList dtList = null;
            lock (lockObjOfDBAccess)
            {
                using (var daoSelect = new CDtSelectSendHistoryManagementByJhdId())
                {
                    // Built once before the loop, so every attempt reuses the same parameter.
                    daoSelect.Parameters.Item = createParamater(i_searchCondition);
                    foreach (int count in System.Linq.Enumerable.Range(1, MAX_RETRY_COUNT))
                    {
                        try
                        {
                            s_logger.LogPerformanceStart("DaoController.Execute : CheckDuplicated command={0}", daoSelect.CommandText);
                            var selectResult = m_selectDaoController.Execute<CDtSelectSendHistoryManagementByJhdId.Param, CDtDbmItemInfo>(daoSelect);
                            s_logger.LogPerformanceEnd("DaoController.Execute : CheckDuplicated");
                            // Converted inside the try, so a lookup that finds nothing yields a
                            // null list.
                            dtList = convertResult(selectResult);
                            break;
                        }
                        catch (System.Data.Common.DbException e)
                        {
                            s_logger.LogError("{0}, {1} Message={2}", m_selectDaoController.DbFullPath, this.GetType().Name, e.Message);
                            if (CDtDaoController.IsContinueException(e) && count < MAX_RETRY_COUNT)
                            {
                                System.Threading.Thread.Sleep(RETRY_INTERVAL); //ロックを考慮して少し遅延して再検索
                                continue;
                            }
                            else if(CDtDaoController.NeedRecoveryException(e))
                            {
                                break;
                            }
                            throw CDtDMSException.NewInstance("CheckDuplicated : DB Error occured.", e);
                        }
                        catch (System.NullReferenceException)
                        {
                            s_logger.LogError("CheckDuplicated : DB File is not exist.");
                            break;
                        }
                    }
                }
            }
            return dtList;
        }

        private static CDtDBItemList convertResult(CDtDbmItemInfo i_result)
        {
            // No matching history gives null, not an empty list.
            if (null == i_result)
            {
                return null;
            }

            // Example: a found history with FaxFileName F gives a list of one CDtDBItem whose only
            // property is FaxFileName = F.
            var propertyList = new Dictionary<string, object>(1);
            propertyList.Add("FaxFileName", i_result.FaxFileName);

            return new CDtDBItemList(new System.Collections.ObjectModel.Collection<CDtDBItem>() { new CDtDBItem(propertyList) });
        }
        #endregion

        /// <summary>
        /// Static initializers run before any instance is used, so this logger is set before any
        /// search runs, even though it is declared last.
        /// </summary>
        private static Selnevel.iW.Common.Library.Log.CIwLogger s_logger = Selnevel.iW.Common.Library.Log.CIwLogManager.GetLogger("DMS.DBM");
    }
}
