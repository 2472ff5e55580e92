/*
 * Runs attribute searches against a Therefore category and pages through their results.
 * AttributeSearch loads the category m_categoryID, builds a query from the search condition and
 * runs it. It hands the server query ID back through queryID and returns the first rows.
 * AttributeSearch4NextRows uses that query ID to fetch later blocks. ReleaseAttributeSearch frees
 * the query on the server. Each returned row becomes a CDtFileItem through CreateDocProperties,
 * using the column-to-property map from SetSelectFields. COM failures become
 * CDtThereforeException; the searches also wrap any other exception as UNKNOWN_ERROR.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Therefore.API;
using Selnevel.elroVo.Common.Data;


namespace Selnevel.elroVo.Common.Therefore
{
    /// <summary>
    /// カテゴリクラス (Thereforeバージョン1用) のクエリー検索処理を追加
    /// </summary>
    partial class CDtCategoryV1 : CDtCategory
    {
        #region 検索処理

        /// <summary>
        /// 指定したクエリーID の 検索結果を削除します(サーバーに残った不要なクエリー結果削除)
        /// </summary>
        /// <param name="serverObj">ドキュメントサーバークラスオブジェクト</param>
        /// <param name="queryID">クエリーID</param>
        protected static void ReleaseAttributeSearch(object serverObj, int queryID)
        {
            // The method is static, so it creates and uses its own CDtThereforeLogger for the
            // enter, error and leave log lines.
            CDtThereforeLogger logger = new CDtThereforeLogger();
            logger.MethodEnter(System.Reflection.MethodBase.GetCurrentMethod().Name);

            // The cast is outside the try, so a wrong object type throws InvalidCastException
            // unwrapped instead of a CDtThereforeException.
            TheServer server = (TheServer)serverObj;

            try
            {
                TheQuery attrQuery = (TheQuery)System.Activator.CreateInstance(
                                            System.Type.GetTypeFromCLSID(new Guid("1C0E5D09-F833-48E7-B405-47B584DBE045")));
                // queryID is the value AttributeSearch wrote back through its ref parameter; a
                // query object is created here only so ReleaseQuery can be called.
                attrQuery.ReleaseQuery(server, queryID);
            }
            catch (System.Runtime.InteropServices.COMException cex)
            {
                logger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]",
                                            cex.ErrorCode.ToString("x8", System.Globalization.CultureInfo.InvariantCulture),
                                            cex.ErrorCode,
                                            cex.Message);
                logger.Error(cex);

                CDtThereforeException therEx = ConvertToCDtThereforeException(cex);
                // An unmapped COM error becomes THEREFORE_API_ERROR with the original as inner
                // exception.
                throw therEx ?? new CDtThereforeException(
                                        CDtThereforeException.ErrorKind.THEREFORE_API_ERROR,
                                        cex.Message,
                                        cex
                                        );
            }
            finally
            {
                logger.MethodLeave(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// 属性情報による検索
        /// CAUTION : AND OR演算子の順番は、反映されますが(((a AND b) OR C) OR (d OR e))　のような演算子の制御ができないので
        ///           注意してください。サンプル 1 AND 4 AND 9 OR 11 OR 16 OR 20  → ((((1 AND 4) AND 9) OR 11) OR 16))) OR 20
        ///          
        /// </summary>
        /// <param name="serverObj">接続しているサーバー情報 (TheServer)</param>
        /// <param name="searchCondition">検索条件</param>
        /// <param name="reqProperties">取得したい属性一覧</param>
        /// <param name="rowBlockSize">１回の通信で取得する行数</param>
        /// <param name="rowMaxSize">取得する件数検索最大数</param>
        /// <param name="queryID">クエリーID</param>
        /// <param name="isResultEnd">検索結果終了判定</param>
        /// <returns>属性検索で取得したドキュメント一覧</returns>
        protected IList<CDtItem> AttributeSearch(object serverObj,
                                                CDtSearchCondition searchCondition,
                                                IList<CDtItemProperty> reqProperties,
                                                int rowBlockSize,
                                                int rowMaxSize,
                                                ref int queryID,
                                                ref bool isResultEnd)
        {

            string funcName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(funcName);

            // The list starts empty and gets one item per row, so a search with no hits returns an
            // empty list, not null.
            List<CDtItem> resultList = new List<CDtItem>();

            try
            {
                TheServer theServer = (TheServer)serverObj;

                // CINカテゴリ作成 (category object)
                TheCategory theCategory = (TheCategory)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("F135B34D-024C-40ED-B7B4-4ACFF43E51FD")));
                try
                {
                    // The category must load before a query can be built from it; a failure here
                    // stops the search before anything is sent.
                    theCategory.Load(m_categoryID, theServer);
                }
                catch (System.Runtime.InteropServices.COMException cex)
                {
                    debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]",
                                                cex.ErrorCode.ToString("x8", System.Globalization.CultureInfo.InvariantCulture),
                                                cex.ErrorCode,
                                                cex.Message);
                    debugLogger.Error(cex);

                    CDtThereforeException therEx = ConvertToCDtThereforeException(cex);
                    // This fallback carries no inner exception; the outer CDtThereforeException
                    // catch logs it again and rethrows it unchanged.
                    throw therEx ?? new CDtThereforeException(
                                        CDtThereforeException.ErrorKind.CATEGORY_NOT_FOUND,
                                        string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                        "can not load category with ID [{0}]", m_categoryID)
                                        );
                }



                // （クエリーオブジェクを SearchCondtionから作成)
                TheQuery attrQuery = (TheQuery)CreateQuery(theCategory, searchCondition, rowBlockSize, rowMaxSize);

                // 取得プロパティから結果取得フィールドを作成し、クエリーを実行
                Dictionary<int, CDtItemProperty> queryResultIndex = SetSelectFields(attrQuery, reqProperties);
                TheQueryResult queryResult = (TheQueryResult)attrQuery.ExecuteAsync(theServer);
                // queryID is written through ref before any row is processed, so the caller still
                // holds the ID for release if building items throws later.
                queryID = attrQuery.QueryID;
                debugLogger.Debug("Query ID = [{0}]", queryID);

                // 結果
                int rowCount = 0;
                if (null != queryResult)
                {
                    // The rows are copied into an array first, so rows.Length gives the hit count
                    // after the loop.
                    TheQueryResultRow[] rows = queryResult.Cast<TheQueryResultRow>().ToArray();
                    foreach (TheQueryResultRow row in rows)
                    {
                        // CreateDocProperties builds the item from the row, the requested
                        // properties and the column map; the result is cast to CDtFileItem, and a
                        // failing cast is wrapped as UNKNOWN_ERROR below.
                        CDtFileItem item = (CDtFileItem)CreateDocProperties(row, reqProperties, queryResultIndex);
                        // リストに結果を追加
                        resultList.Add(item);
                    }

                    rowCount = rows.Length;
                }
                debugLogger.Debug("HitCount = [{0}]", rowCount);

                // The end flag is only ever set to true here, never reset; with rowBlockSize 100,
                // 37 rows mark the end, while 100 rows leave the caller's value as it was.
                if (rowCount < rowBlockSize)
                {
                    isResultEnd = true;
                }

                return resultList;
            }
            catch (CDtThereforeException tex)
            {
                debugLogger.Error(tex);
                // Exceptions already converted, such as the category fallback, pass through
                // unchanged instead of being wrapped again.
                throw;
            }
            catch (System.Runtime.InteropServices.COMException cex)
            {
                debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]",
                                            cex.ErrorCode.ToString("x8", System.Globalization.CultureInfo.InvariantCulture),
                                            cex.ErrorCode,
                                            cex.Message);
                debugLogger.Error(cex);

                CDtThereforeException therEx = null;
                // This one COM error code is mapped to SEARCH_CONDITION_ERROR directly, so
                // ConvertToCDtThereforeException is not consulted for it.
                if (-1073741604 == cex.ErrorCode)
                {   // 検索条件がインデックスに対応していない
                    therEx = new CDtThereforeException(
                                        CDtThereforeException.ErrorKind.SEARCH_CONDITION_ERROR,
                                        cex.Message,
                                        cex
                                        );
                }
                if (null == therEx)
                {
                    therEx = ConvertToCDtThereforeException(cex);
                    // Any other COM error uses the converted exception, or THEREFORE_API_ERROR
                    // when conversion returns null.
                    therEx = therEx ?? new CDtThereforeException(
                                        CDtThereforeException.ErrorKind.THEREFORE_API_ERROR,
                                        cex.Message,
                                        cex
                                        );
                }

                throw therEx;
            }
            catch (Exception ex)
            {
                debugLogger.Error(ex);
                // Any other exception type is wrapped as UNKNOWN_ERROR with the original kept as
                // inner exception.
                throw new CDtThereforeException(
                                        CDtThereforeException.ErrorKind.UNKNOWN_ERROR,
                                        ex.Message,
                                        ex
                                        );
            }
            finally
            {
                debugLogger.MethodLeave(funcName);
            }
        }


        /// <summary>
        /// 指定したクエリー結果の次の行データを取得
        /// </summary>
        /// <param name="serverObj">接続しているサーバー情報 (TheServer)</param>
        /// <param name="reqProperties">取得したい属性一覧</param>
        /// <param name="rowBlockSize">１回の通信で取得する行数</param>
        /// <param name="queryID">クエリーID</param>
        /// <param name="isResultEnd">検索結果終了判定</param>
        /// <returns>取得したドキュメント一覧</returns>
        protected IList<CDtItem> AttributeSearch4NextRows(object serverObj,
                                                            IList<CDtItemProperty> reqProperties,
                                                            int rowBlockSize,
                                                            ref int queryID,
                                                            ref bool isResultEnd)
        {
            string funcName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(funcName);

            List<CDtItem> resultList = new List<CDtItem>();

            try
            {
                TheServer theServer = (TheServer)serverObj;

                // 検索対象フィールド作成(１ブロック ずつ処理)
                TheMultiQuery attrMultiQuery = (TheMultiQuery)CreateMultiQuery(rowBlockSize);
                // 取得プロパティから結果取得フィールドを作成
                TheQuery dummyQuery = (TheQuery)System.Activator.CreateInstance(
                                                          System.Type.GetTypeFromCLSID(new Guid("1C0E5D09-F833-48E7-B405-47B584DBE045")));
                // This query object is never executed; it is created only so SetSelectFields
                // builds the column-to-property map from reqProperties.
                Dictionary<int, CDtItemProperty> queryResultIndex = SetSelectFields(dummyQuery, reqProperties);

                // 行取得
                TheMultiQueryResult multiResult = null;
                // Unlike AttributeSearch, the end flag is taken straight from the return value of
                // GetNextResultRows and may be set to false.
                isResultEnd = attrMultiQuery.GetNextResultRows(theServer, queryID, out multiResult);
                debugLogger.Debug("Query ID = [{0}]", queryID);

                TheQueryResult[] results = multiResult.Cast<TheQueryResult>().ToArray();

                if (results.Count() > 0)
                {
                    // Only the first result set in the multi-query result is read; when there is
                    // none, an empty list is returned.
                    TheQueryResultRow[] rows = results[0].Cast<TheQueryResultRow>().ToArray();

                    // 結果
                    foreach (TheQueryResultRow row in rows)
                    {
                        CDtFileItem item = (CDtFileItem)CreateDocProperties(row, reqProperties, queryResultIndex);
                        // リストに結果を追加
                        resultList.Add(item);
                    }

                    debugLogger.Debug("HitCount = [{0}]", rows.Length);
                }
                else
                {
                    debugLogger.Debug("HitCount = [{0}]", 0);
                }

                return resultList;
            }
            catch (CDtThereforeException tex)
            {
                debugLogger.Error(tex);
                // Already-converted exceptions are rethrown unchanged.
                throw;
            }
            catch (System.Runtime.InteropServices.COMException cex)
            {
                debugLogger.Error(null, "ErrorCode=[0x{0}({1})] Message=[{2}]",
                                            cex.ErrorCode.ToString("x8", System.Globalization.CultureInfo.InvariantCulture),
                                            cex.ErrorCode,
                                            cex.Message);
                debugLogger.Error(cex);

                CDtThereforeException therEx = ConvertToCDtThereforeException(cex);
                // COM errors take the converted exception or fall back to THEREFORE_API_ERROR;
                // unlike AttributeSearch, no error code gets special handling here.
                throw therEx ?? new CDtThereforeException(
                                        CDtThereforeException.ErrorKind.THEREFORE_API_ERROR,
                                        cex.Message,
                                        cex
                                        );
            }
            catch (Exception ex)
            {
                debugLogger.Error(ex);
                // Any other failure is wrapped as UNKNOWN_ERROR with the original kept as inner
                // exception.
                throw new CDtThereforeException(
                                        CDtThereforeException.ErrorKind.UNKNOWN_ERROR,
                                        ex.Message,
                                        ex
                             );
            }
            finally
            {
                debugLogger.MethodLeave(funcName);
            }
        }
        #endregion 検索処理
    }
}
