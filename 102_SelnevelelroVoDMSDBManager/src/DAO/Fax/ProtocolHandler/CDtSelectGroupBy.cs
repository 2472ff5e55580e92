/*
 * Builds and runs a grouped count query over fax send history. SetCommand turns a
 * CDtSearchCondition into SQL text: group columns, a COUNT column, WHERE conditions written by the
 * CDtQueryCreater helpers, then GROUP BY, ORDER BY and LIMIT. It stores that text and the count
 * column name in static fields, which CommandText and Read later consume. SetCommand must
 * therefore run before an instance executes, and every instance runs whatever the most recent call
 * built. No DB parameters are bound; values are inlined as quoted literals.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Linq;
using System.Text;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using Selnevel.elroVo.DMS.Utility.DBManager.Fax;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax.ProtocolHandler
{
    /// <summary>
    /// Shared SQL fragment writers for the fax history queries; each appends to the caller's
    /// StringBuilder so conditions can be chained into one WHERE clause.
    /// </summary>
    internal static class CDtQueryCreater
    {
        /// <summary>
        /// Strips the item prefix to get the bare column name, e.g. a FaxStatus item becomes
        /// "FaxStatus"; null gives an empty string so callers never append null.
        /// </summary>
        public static string GetDataSetColumnName(string i_itemPropertyName)
        {
            if (i_itemPropertyName == null)
            {
                return string.Empty;
            }
            return i_itemPropertyName.Replace("Selnevel.elroVo.", string.Empty);
        }

        /// <summary>
        /// Maps a search operator to its SQL comparison; any operator not listed, such as Contains,
        /// falls back to "=".
        /// </summary>
        public static string GetOperator(DtSearchOperator i_operator)
        {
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

        /// <summary>
        /// Used when the value is empty: NotEquals becomes IS NOT NULL and every other operator
        /// becomes IS NULL.
        /// </summary>
        public static string GetNullOperator(DtSearchOperator i_operator)
        {
            if (i_operator == DtSearchOperator.Equals)
            {
                return " IS NULL ";
            }
            if (i_operator == DtSearchOperator.NotEquals)
            {
                return " IS NOT NULL ";
            }
            return " IS NULL ";
        }

        /// <summary>
        /// Rebuilds a yyyy-MM-dd string from the three send-date columns and compares it to the
        /// search date, so only the calendar day matters, not the time.
        /// </summary>
        public static void SetSendTimeCondition(CDtSearchData i_data, StringBuilder io_buffer)
        {
            if (i_data == null || io_buffer == null)
            {
                return;
            }
            // ItemProperty.Value must hold a DateTime or this cast throws; it is converted to
            // local time before formatting, so the compared day is the local one.
            DateTime dt = (DateTime)i_data.ItemProperty.Value;
            // substr('0'||m,-2,2) zero-pads month and day to two characters, e.g. 3 becomes '03'
            // and 12 becomes '012' then '12', so the built date compares correctly as text against
            // the invariant-culture literal.
            io_buffer.Append("(")
            .Append("FaxSendYear")
            .Append("||'-'||substr('0'||")
            .Append("FaxSendMonth")
            .Append(",-2,2)||'-'||substr('0'||")
            .Append("FaxSendDay")
            .Append(",-2,2))")
            .Append(GetOperator(i_data.SearchOperator))
            .Append("'" + dt.ToLocalTime().ToString(
                "yyyy-MM-dd", 
                System.Globalization.CultureInfo.InvariantCulture) + "'");
        }

        /// <summary>
        /// Writes "column operator 'value'" for one search item, or a NULL test when the value's
        /// text is empty.
        /// </summary>
        public static void SetCondition(CDtSearchData i_data, StringBuilder io_buffer)
        {
            if (i_data == null || io_buffer == null)
            {
                return;
            }
            io_buffer.Append(GetDataSetColumnName(i_data.ItemProperty.Item));
            // ToString is used for any value type, so numbers and enums are also compared as
            // quoted text.
            string value = i_data.ItemProperty.Value.ToString();
            // Single quotes are doubled for SQL, e.g. O'Neil becomes 'O''Neil'.
            if (!string.IsNullOrEmpty(value))
            {
                io_buffer.Append(GetOperator(i_data.SearchOperator))
                .Append("'" + value.Replace("'", "''") + "'");
            }
            else
            {
                io_buffer.Append(GetNullOperator(i_data.SearchOperator));
            }
        }

        /// <summary>
        /// Sorts status codes by a fixed rank instead of numeric order: the listed codes map to
        /// ranks 0 to 6 in the order written, and a code not listed yields NULL from the CASE.
        /// </summary>
        public static void SetStatusOrder(string i_column, StringBuilder io_buffer)
        {
            io_buffer.CASE().Append(i_column)
            .WHEN().Append(0).THEN().Append("0")
            .WHEN().Append(110).THEN().Append("1")
            .WHEN().Append(90).THEN().Append("2")
            .WHEN().Append(20).THEN().Append("3")
            .WHEN().Append(80).THEN().Append("4")
            .WHEN().Append(10).THEN().Append("5")
            .WHEN().Append(100).THEN().Append("6")
            .END();
        }
    }

    /// <summary>
    /// グルーピングされた送信履歴を指定条件で取得するコマンド
    /// </summary>
    public class CDtSelectGroupBy : CDtDaoCommandQuery<object, IList<CDtGroupByItem>>
    {
        #region Constant and readonly strings

        /// <summary>
        /// Logger shared by all instances; used for read progress and for errors swallowed while
        /// ordering group columns.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.DST");

        /// <summary>
        /// SQL text built by the last SetCommand call and returned by CommandText; null until
        /// SetCommand has run.
        /// </summary>
        private static string s_command = null;
        private static string s_column = null;
        /// <summary>
        /// Exact text of the count select column; Read identifies the count field by comparing the
        /// returned column name with it.
        /// </summary>
        private static string s_countColumn = null;

        #endregion

        public CDtSelectGroupBy()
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
                // Returns the shared static text, so all instances run the same statement.
                return s_command;
            }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// SQLを作成し、保持
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_tableName">テーブル名</param>
        /// <param name="i_maxCount">最大獲得数</param>
        public static void SetCommand(CDtSearchCondition i_searchCondition, string i_tableName, int i_maxCount)
        {
            if (i_searchCondition == null)
            {
                throw new ArgumentNullException("i_searchCondition");
            }

            // Recipient name and number are both counted through FaxRecipientCount, so grouping by
            // either counts recipients rather than the grouped text column.
            string item = i_searchCondition.GroupByItemProperty.Item;
            if (item == "Selnevel.elroVo.FaxRecipientName" ||
                item == "Selnevel.elroVo.FaxRecipientNumber")
            {
                item = "Selnevel.elroVo.FaxRecipientCount";
            }

            s_column = CDtQueryCreater.GetDataSetColumnName(item);
            // Kept in this form so Read can match the result column named after the COUNT
            // expression.
            s_countColumn = "COUNT(" + s_column + ")";


            // Year, month and day are moved to the front so both the select list and the ordering
            // run from coarse to fine date parts.
            var groupList = getSortedGroupByList(i_searchCondition.GroupByItemPropertyList);
            string[] groupby = new string[groupList.Count];
            foreach (int index in Enumerable.Range(0, groupList.Count))
            {
                groupby[index] = CDtQueryCreater.GetDataSetColumnName(groupList[index].Item);
            }

            // Select list is the group columns followed by the count, e.g. "SELECT
            // FaxSendYear,FaxStatus,COUNT(FaxRecipientCount) FROM table".
            StringBuilder builder = new StringBuilder().SELECT().AppendCols(groupby)
                .Append(",").COUNT(s_column).FROM().Append(i_tableName);
            // Entries in the list are written in order; CDtSearchData becomes a condition,
            // non-empty strings are inserted verbatim with spaces around them, and any other
            // object is skipped.
            if (i_searchCondition.CurrentSearchValueList.Count > 0)
            {
                builder.WHERE();
                foreach (object obj in i_searchCondition.CurrentSearchValueList)
                {
                    // Send time is the only item matched against the three split date columns;
                    // every other item is compared directly on its own column.
                    CDtSearchData searchData = obj as CDtSearchData;
                    if (searchData != null)
                    {
                        if (searchData.ItemProperty.Item == "Selnevel.elroVo.FaxSendTime")
                        {
                            CDtQueryCreater.SetSendTimeCondition(searchData, builder);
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
            // ファイル毎表示でない場合
            if (s_column != "FaxSendHistoryId")
            {
                builder.GROUP_BY().AppendCols(groupby);
                builder.ORDER_BY();
                // Each group column is ordered in the same GroupByDirection, and FaxStatus uses
                // the rank CASE instead of its raw value.
                foreach (string colGroupBy in groupby)
                {
                    if (colGroupBy == "FaxStatus")
                    {
                        CDtQueryCreater.SetStatusOrder(colGroupBy, builder);
                    }
                    else
                    {
                        builder.Append(colGroupBy);
                    }
                    builder.Append(" ").Append(i_searchCondition.GroupByDirection)
                    .Append(",");
                }
                // Each ORDER BY item ended with a comma, so the last character is dropped.
                builder.Remove(builder.Length - 1, 1);
                // A max count of zero or less means no LIMIT; the limit only applies in this
                // grouped branch.
                if (i_maxCount > 0)
                {
                    builder.LIMIT().Append(i_maxCount);
                }
            }
            // Publishing to the static field is the last step, so CommandText still returns the
            // previous SQL if building throws earlier.
            s_command = builder.ToString();
        }
        #endregion

        #region Implemented methods

        /// <summary>
        /// Returns null and adds no DB parameters, because every value is already embedded in the
        /// SQL text.
        /// </summary>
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
        /// Produces one CDtGroupByItem per row, with values keyed by prefixed column name and the
        /// COUNT value stored in Count.
        /// </summary>
        protected override IList<CDtGroupByItem> Read(DbDataReader r)
        {
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }
            s_logger.LogComment(2u, "SelectGroupBy: Start Read");
            IList<CDtGroupByItem> groupList = new Collection<CDtGroupByItem>();

            try
            {
                while (r.Read())
                {
                    CDtGroupByItem data = new CDtGroupByItem();
                    // Columns are classified by name; a column that matches no branch is ignored.
                    for (int i = 0; i < r.FieldCount; i++)
                    {
                        string name = r.GetName(i);
                        // The prefix is added back so keys match the item names used in the search
                        // condition.
                        string key = "Selnevel.elroVo." + name;

                        // この中にWhere条件が指定されていない場合が含まれる
                        if (name == "FaxSendYear"
                            || name == "FaxSendMonth"
                            || name == "FaxSendDay"
                            || name == "FaxStatus"
                            || name == "FaxRecipientCount"
                            || name == "FaxSendHistoryId")
                        {
                            // Integer group columns default to 0 when NULL, so a missing value is
                            // read as 0.
                            long val = 0;
                            if (!r.IsDBNull(i))
                            {
                                val = r.GetInt64(i);
                            }
                            data.NameValueList.Add(key, val);
                        }
                        else if (name == "FaxUserName"
                            || name == "FaxRecipientName" 
                            || name == "FaxRecipientNumber")
                        {
                            // Text group columns default to an empty string when NULL.
                            string val = string.Empty;
                            if (!r.IsDBNull(i))
                            {
                                val = r.GetString(i);
                            }
                            data.NameValueList.Add(key, val);
                        }
                        else if (name.Equals(s_countColumn))
                        {
                            // The count is read as Int32; when it is NULL, Count keeps its
                            // default.
                            if (!r.IsDBNull(i))
                            {
                                data.Count = r.GetInt32(i);
                            }
                        }
                    }
                    groupList.Add(data);
                }
            }
            finally
            {
                // Runs even when reading throws, logging how many rows were collected up to that
                // point.
                s_logger.LogComment(2u, "SelectGroupBy: End Read item count ={0}", groupList.Count);
            }
            return groupList;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Returns a new list with the last FaxSendYear, FaxSendMonth and FaxSendDay entries first,
        /// followed by the remaining entries in their original order; e.g. [Status, Day, Year]
        /// becomes [Year, Day, Status].
        /// </summary>
        private static IList<CDtItemProperty> getSortedGroupByList(IList<CDtItemProperty> i_sourceList)
        {
            IList<CDtItemProperty> sortedList = new Collection<CDtItemProperty>();
            // A list of zero or one entries needs no reordering and is copied as is.
            if (i_sourceList.Count > 1)
            {
                try
                {
                    CDtItemProperty yearItemProperty
                        = i_sourceList.LastOrDefault(x => x.Item == "Selnevel.elroVo.FaxSendYear");
                    if (yearItemProperty != null)
                    {
                        sortedList.Add(yearItemProperty);
                    }
                    CDtItemProperty monthItemProperty
                        = i_sourceList.LastOrDefault(x => x.Item == "Selnevel.elroVo.FaxSendMonth");
                    if (monthItemProperty != null)
                    {
                        sortedList.Add(monthItemProperty);
                    }
                    CDtItemProperty dayItemProperty
                        = i_sourceList.LastOrDefault(x => x.Item == "Selnevel.elroVo.FaxSendDay");
                    if (dayItemProperty != null)
                    {
                        sortedList.Add(dayItemProperty);
                    }
                }
                catch (ArgumentException ex)
                {
                    // Errors are only logged, and the copy loop below still adds whatever was not
                    // yet placed, so the result keeps every entry.
                    s_logger.LogErrorException(ex);
                }
                catch (InvalidOperationException ex)
                {
                    s_logger.LogErrorException(ex);
                }
            }
            // Contains skips the date entries already placed, and also any later entry equal to
            // one already added, so duplicates appear only once.
            foreach (CDtItemProperty itemProperty in i_sourceList)
            {
                if (!sortedList.Contains(itemProperty))
                {
                    sortedList.Add(itemProperty);
                }
            }
            return sortedList;
        }
        #endregion
    }
}
