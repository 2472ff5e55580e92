/*
 * Builds and runs the send-history list query against DisplaySendHistory. SetCommand turns a
 * CDtSearchCondition into a SELECT * with WHERE, ORDER BY and LIMIT clauses and stores the text
 * statically. It reuses the CDtQueryCreater helpers, but adds its own IN-list handling for
 * file-name searches. Read converts each row into a CDtDBItem built from a name-to-value
 * dictionary. As with the grouped query, SetCommand must run first, and every instance executes
 * the most recently built text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Text;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using Selnevel.elroVo.DMS.Utility.DBManager.Fax;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax.ProtocolHandler
{
    /// <summary>
    /// 送信履歴を取得するためのDaoコマンド
    /// </summary>
    public class CDtSelectSendHistory : CDtDaoCommandQuery<object, CDtDBItemList>
    {
        #region Constant and readonly strings

        private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.DST");

        /// <summary>
        /// SQL shared by all instances and returned by CommandText; null until SetCommand runs.
        /// </summary>
        private static string s_command = null;

        #endregion

        public CDtSelectSendHistory()
            : base(false)
        {
        }

        #region Protected properties
        /// <summary>
        /// 実行するSQL
        /// </summary>
        public override string CommandText
        {
            get
            {
                return s_command;
            }
        }

        #endregion
        #region Public methods
        /// <summary>
        /// A null condition gives an unfiltered, unordered query, though a positive i_maxCount
        /// still adds a LIMIT.
        /// </summary>
        public static void SetCommand(CDtSearchCondition i_searchCondition, int i_maxCount)
        {
            StringBuilder builder = new StringBuilder().SELECT().Append("*").FROM().Append("DisplaySendHistory");

            if (i_searchCondition != null)
            {
                if (i_searchCondition.CurrentSearchValueList.Count > 0)
                {
                    builder.WHERE();
                    // Entries are written in list order: search data becomes a condition,
                    // non-empty strings are inserted verbatim between spaces, and other objects
                    // are skipped.
                    foreach (object obj in i_searchCondition.CurrentSearchValueList)
                    {
                        CDtSearchData searchData = obj as CDtSearchData;
                        if (searchData != null)
                        {
                            if (searchData.ItemProperty.Item == "Selnevel.elroVo.FaxSendTime")
                            {
                                CDtQueryCreater.SetSendTimeCondition(searchData, builder);
                            }
                            else if (searchData.ItemProperty.Item == "Selnevel.elroVo.FaxFileName"
                                && searchData.SearchOperator == DtSearchOperator.Contains)
                            {
                                // 改行コードで区切られたFaxFileNameをINで検索する
                                // でないと大量のファイル指定で"Expression tree is too large"となる
                                string val = searchData.ItemProperty.Value as string;
                                // When the value is not a string, no clause is written for this
                                // entry.
                                if (val != null)
                                {
                                    builder.Append(CDtQueryCreater.GetDataSetColumnName(searchData.ItemProperty.Item))
                                        .IN().Append("(");
                                    // Each line becomes one quoted item, e.g. "a.tif" and
                                    // "b'c.tif" on two lines become FaxFileName IN
                                    // ('a.tif','b''c.tif'); an empty line becomes ''.
                                    string[] vals = val.Split(new string[] { Environment.NewLine}, StringSplitOptions.None);
                                    bool isFirst = true;
                                    foreach (var v in vals)
                                    {
                                        // Commas are written between items only, never before the
                                        // first one.
                                        if (isFirst) isFirst = false;
                                        else builder.Append(",");
                                        builder.Append("'" + v.Replace("'", "''") + "'");
                                    }
                                    builder.Append(")");
                                }
                            }
                            else
                            {
                                CDtQueryCreater.SetCondition(searchData, builder);
                            }
                        }
                        else
                        {
                            string str = obj as string;
                            if (!string.IsNullOrEmpty(str))
                            {
                                builder.Append(" ").Append(str).Append(" ");
                            }
                        }
                    }
                }

                // Ordering is only added when an order item is set; tie-break columns follow the
                // primary column, all in the same OrderByDirection.
                if (i_searchCondition.OrderByItemProperty != null)
                {
                    string approver = CDtQueryCreater.GetDataSetColumnName(
                        i_searchCondition.OrderByItemProperty.Item);
                    string approver2 = null;
                    // Recipient name sorts are tie-broken by FaxRecipientCount, and FaxDataCount
                    // sorts by FaxCoverSheetCount.
                    if (i_searchCondition.OrderByItemProperty.Item == "Selnevel.elroVo.FaxRecipientName")
                    {
                        approver2 = CDtQueryCreater.GetDataSetColumnName("Selnevel.elroVo.FaxRecipientCount");
                    }
                    else if (i_searchCondition.OrderByItemProperty.Item == "Selnevel.elroVo.FaxDataCount")
                    {
                        approver2 = CDtQueryCreater.GetDataSetColumnName("Selnevel.elroVo.FaxCoverSheetCount");
                    }
                    string approver3 = null;
                    // FaxDocumentName is appended as the final tie-breaker unless it is already
                    // the primary column, so it never appears twice.
                    if (i_searchCondition.OrderByItemProperty.Item != "Selnevel.elroVo.FaxDocumentName")
                    {
                        approver3 = CDtQueryCreater.GetDataSetColumnName("Selnevel.elroVo.FaxDocumentName");
                    }

                    builder.ORDER_BY();
                    // FaxStatus is ordered by the shared rank CASE rather than its numeric value.
                    if (approver == "FaxStatus")
                    {
                        CDtQueryCreater.SetStatusOrder(approver, builder);
                    }
                    else
                    {
                        builder.Append(approver);
                    }
                    builder.Append(" ").Append(i_searchCondition.OrderByDirection);
                    if (!string.IsNullOrEmpty(approver2))
                    {
                        builder.Append(",").Append(approver2)
                        .Append(" ").Append(i_searchCondition.OrderByDirection);
                    }
                    if (!string.IsNullOrEmpty(approver3))
                    {
                        builder.Append(",").Append(approver3)
                        .Append(" ").Append(i_searchCondition.OrderByDirection);
                    }
                }
            }

            // Zero or a negative value means no row limit.
            if (i_maxCount > 0)
            {
                builder.LIMIT().Append(i_maxCount);
            }

            s_command = builder.ToString();
        }
        #endregion

        #region Implemented methods

        protected override object NewParameters()
        {
            return null;
        }

        protected override void CreateParameters()
        {
        }

        protected override void SetDbParameters(DbParameterCollection dbParameters, object parameters)
        {
        }

        /// <summary>
        /// Builds one CDtDBItem per row from a name-to-value dictionary.
        /// </summary>
        protected override CDtDBItemList Read(DbDataReader r)
        {
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }
            s_logger.LogComment(2u, "SelectSendHistory: Start Read");
            IList<CDtDBItem> dataList = new Collection<CDtDBItem>();

            try
            {
                while (r.Read())
                {
                    Dictionary<string, object> dic = new Dictionary<string, object>(r.FieldCount);
                    for (int i = 0; i < r.FieldCount; i++)
                    {
                        // NULL columns are left out of the dictionary rather than stored as null,
                        // so readers of CDtDBItem see the key as absent.
                        if (!r.IsDBNull(i))
                        {
                            string name = r.GetName(i);
                            // When a name appears more than once in the result, the first non-null
                            // value is kept.
                            if (!dic.ContainsKey(name))
                            {
                                dic.Add(name, r.GetValue(i));
                            }
                        }
                    }
                    if (dic != null)
                    {
                        dataList.Add(new CDtDBItem(dic));
                    }
                }
            }
            finally
            {
                // Logged in finally so the count of rows read so far is recorded even when reading
                // fails.
                s_logger.LogComment(2u, "SelectSendHistory: End Read item count ={0}", dataList.Count);
            }
            return new CDtDBItemList(dataList);
        }

        #endregion
    }
}
