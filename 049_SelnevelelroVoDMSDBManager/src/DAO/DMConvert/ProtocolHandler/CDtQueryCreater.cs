/*
 * Turns a search condition tree into SQL condition text for the document search. CreateWhere walks
 * the tree of nested lists, operator strings and search items. For each item it picks a column
 * from the base or extension property mappings, or falls back to annotation and user index
 * subqueries. Those two fallbacks return a DocumentId IN subquery for the main condition and also
 * record a Key/Value fragment, which AnnotationWhere and UserIndexWhere join with OR once
 * CreateWhere has run. String values are normalized, quote-escaped and matched against the S_
 * prefixed columns, with LIKE wildcards escaped by '@'.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert.ProtocolHandler
{
    public class CDtQueryCreater
    {
        internal CDtQueryCreater()
        {
        }

        /// <summary>
        /// Resets the cached OR-joined strings so the properties rebuild them on their next read.
        /// The fragment lists are filled while the tree below is walked, so AnnotationWhere and
        /// UserIndexWhere are only meaningful after this returns.
        /// </summary>
        internal string CreateWhere(CDtSearchCondition i_condition)
        {
            m_annotationWhere = null;
            m_userIndexWhere = null;

            return this.createWhere(i_condition.SearchValueList).ToString();
        }

        /// <summary>
        /// Builds one level of the tree. A string item sets the operator, padded with spaces, for
        /// the next appended item. A nested list is recursed into and wrapped in parentheses when
        /// it yields text. The operator is only written when the buffer already holds something, so
        /// the first item never gets a leading connector.
        /// </summary>
        private StringBuilder createWhere(CDtSearchValueList i_list)
        {
            
            StringBuilder buf = new StringBuilder();
            string ope = string.Empty;
            foreach (var value in i_list)
            {
                if (value is CDtSearchValueList)
                {
                    var wheres = this.createWhere((CDtSearchValueList)value);
                    // An empty or whitespace-only group is dropped entirely instead of appending
                    // "()".
                    if (wheres != null && !string.IsNullOrWhiteSpace(wheres.ToString()))
                    {
                        buf.Append(buf.Length > 0 ? ope : string.Empty).Append("(");
                        buf.Append(wheres);
                        buf.Append(")");
                    }
                }
                else if (value is CDtSearchData)
                {
                    var expre = this.createExpression((CDtSearchData)value);
                    if (expre != null)
                    {
                        buf.Append(buf.Length > 0 ? ope : string.Empty).Append(expre);
                    }
                    // Clearing the operator after every data item, even one that produced no text,
                    // drops the connector that preceded a skipped item. For A, "AND", B, "OR", C
                    // with B yielding null, the result is "A OR C".
                    ope = string.Empty;
                }
                else if (value is string)
                {
                    ope = " " + value + " ";
                }
            }

            return buf;
        }

        /// <summary>
        /// Escape character for LIKE patterns. ESCAPE_QUERY follows every escaped LIKE built here
        /// and the folder-location LIKE of the search command.
        /// </summary>
        internal const string ESCAPE_CHAR = "@";
        internal const string ESCAPE_QUERY = " ESCAPE '" + ESCAPE_CHAR + "' ";
        /// <summary>
        /// '@' must stay first: escaping it after '%' or '_' would double the '@' already placed
        /// before them.
        /// </summary>
        private static readonly string[] ESCAPE_TARGET = new string[] { "@", "%", "_" };
        /// <summary>
        /// Prefix of the normalized search columns; string comparisons and LIKE matches target
        /// S_&lt;column&gt; rather than the raw column.
        /// </summary>
        private const string COL_SEARCH_PREFIX = "S_";
        /// <summary>
        /// Accepts the annotation key itself or the key followed by one or two digits, such as
        /// "Selnevel.elroVo.Annotation12".
        /// </summary>
        private static readonly Regex s_RegexAnno = new Regex(@"^Selnevel.elroVo.Annotation[0-9]?[0-9]?$");
        private static readonly string COL_KEY = CDtCreateUserIndexTable.Columns.Key.ToString();
        private static readonly string COL_VALUE = CDtCreateUserIndexTable.Columns.Value.ToString();
        private static readonly string ANNOTATION_COL_VALUE = CDtCreateAnnotationTable.Columns.Annotation.ToString();

        /// <summary>
        /// Cached OR-joined results of the two fragment lists; null means not yet built.
        /// </summary>
        private string m_annotationWhere = null;
        private string m_userIndexWhere = null;

        /// <summary>
        /// Key/Value fragments recorded by annotation items, one per item whose two fragments could
        /// both be built.
        /// </summary>
        private IList<StringBuilder> m_annotationWheres = new List<StringBuilder>();

        /// <summary>
        /// Built lazily and cached. concat appends into the list's first builder in place, so the
        /// cache is what stops repeated reads from appending the other fragments again.
        /// </summary>
        internal string AnnotationWhere
        {
            get
            {
                if (m_annotationWhere == null)
                {
                    this.m_annotationWhere = concat(this.m_annotationWheres);
                }
                return this.m_annotationWhere;
            }
        }

        /// <summary>
        /// User index counterpart of m_annotationWheres, read through UserIndexWhere.
        /// </summary>
        private IList<StringBuilder> m_userIndexWheres = new List<StringBuilder>();

        internal string UserIndexWhere
        {
            get
            {
                if (m_userIndexWhere == null)
                {
                    this.m_userIndexWhere = concat(this.m_userIndexWheres);
                }
                return this.m_userIndexWhere;
            }
        }

        /// <summary>
        /// Joins fragments with " OR " by appending onto the first builder itself; an empty list
        /// gives string.Empty. Fragments A and B become "A OR B".
        /// </summary>
        private static string concat(IList<StringBuilder> wheres)
        {
            StringBuilder where = null;
            if (wheres.Count > 0)
            {
                where = wheres[0];
            }
            else
            {
                return string.Empty;
            }
            for (int idx = 1; idx < wheres.Count; idx++)
            {
                where.Append(" OR ").Append(wheres[idx]);
            }
            return where.ToString();
        }

        /// <summary>
        /// Chooses how a search item becomes SQL. A mapped base-property column is compared
        /// directly; a basic property with no such column yields null, which skips the item.
        /// Otherwise an extension-property column is tried, then an annotation key, then any
        /// extension item property as a user index key; anything else yields null.
        /// </summary>
        private StringBuilder createExpression(CDtSearchData i_data)
        {
            CDtItemProperty property = i_data.ItemProperty;
            var column = CDtCmdSelect.GetColumnFromBaseProperty(property);
            if (column != null)
            {
                return createExpression(i_data,true, column);
            }

            if (property.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY)
            {
                return null;
            }

            column = CDtCmdSelect.GetColumnFromExtProperty(property);
            if (column != null)
            {
                return createExpression(i_data, true, column);
            }

            if (isAnnotationKey(property))
            {
                return craeateAnnotationExpression(i_data, property);
            }
            else if (isUserIndexKey(property))
            {
                return craeateUserIndexExpression(i_data, property);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the comparison against one column. A null value gives null. A non-blank string
        /// with Contains, StartWith or EndWith becomes an escaped LIKE, and a blank string gives
        /// null. Every other case maps the operator to a comparison sign. An unsupported operator
        /// gives null, including the LIKE operators on non-string values. isDBType selects
        /// createDBValue for mapped table columns, or createValue for the Value columns of
        /// annotation and user index rows.
        /// </summary>
        private static StringBuilder createExpression(CDtSearchData i_data, bool isDBType, string column)
        {
            var property = i_data.ItemProperty;
            if (property.Value == null)
            {
                return null;
            }

            if (property.Format == typeof(string))
            {
                var value = property.Value as string;
                if (value != null)
                {
                    if (!isAvailableSearchValue(value))
                    {
                        return null;
                    }

                    switch (i_data.SearchOperator)
                    {
                        case DtSearchOperator.Contains:
                        case DtSearchOperator.StartWith:
                        case DtSearchOperator.EndWith:
                            return createWhereEscapedLIKE(i_data.SearchOperator,column, value);
                    }
                }
            }

            string operand;
            switch (i_data.SearchOperator)
            {
                case DtSearchOperator.Equals:
                    operand = "=";
                    break;
                case DtSearchOperator.NotEquals:
                    operand = "!=";
                    break;
                case DtSearchOperator.GreaterThanOrEqual:
                    operand = ">=";
                    break;
                case DtSearchOperator.LessThanOrEqual:
                    operand = "<=";
                    break;
                case DtSearchOperator.GreaterThan:
                    operand = ">";
                    break;
                case DtSearchOperator.LessThan:
                    operand = "<";
                    break;
                default:
                    return null;
            }

            if (isDBType)
            {
                return createDBValue(property, operand, column);
            }
            return createValue(property, operand, column);
        }

        /// <summary>
        /// Builds S_&lt;column&gt; LIKE '...' ESCAPE '@' with wildcards placed by operator:
        /// Contains gives %v%, StartWith gives v%, EndWith gives %v. For example, Contains on
        /// column X with value 10%, if normalization leaves it unchanged, gives S_X LIKE '%10@%%'
        /// followed by the escape clause.
        /// </summary>
        private static StringBuilder createWhereEscapedLIKE(DtSearchOperator searchOperator, string column, string value)
        {
            StringBuilder escapedWhere = new StringBuilder().Append(COL_SEARCH_PREFIX).Append(column).Append(" LIKE '");
            switch (searchOperator)
            {
                case DtSearchOperator.Contains:
                    escapedWhere.Append("%");
                    break;
                case DtSearchOperator.StartWith:
                    break;
                case DtSearchOperator.EndWith:
                    escapedWhere.Append("%");
                    break;
            }

            // LIKE escaping runs on the normalized text first; the single quotes are doubled
            // afterwards for the SQL literal.
            escapedWhere.Append(escapeQuote(EscapeValueLIKE(CIwString.ToSearchNormalize(value))));

            switch (searchOperator)
            {
                case DtSearchOperator.Contains:
                case DtSearchOperator.StartWith:
                    escapedWhere.Append("%");
                    break;
                case DtSearchOperator.EndWith:
                    break;
            }
            escapedWhere.Append("' ").Append(ESCAPE_QUERY);

            return escapedWhere;
        }

        /// <summary>
        /// Blank or whitespace-only strings are not searchable and cause the item to be skipped.
        /// </summary>
        private static bool isAvailableSearchValue(string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// Builds two fragments for an annotation item. The first is a Key/Value fragment keyed by
        /// the literal annotation key, matched against the Value and S_Value columns of the
        /// annotation union branch. The second is a DocumentId subquery over the Annotation table,
        /// returned for the main condition. The Key/Value fragment is recorded only when both were
        /// built, so the two stay paired.
        /// </summary>
        private StringBuilder craeateAnnotationExpression(CDtSearchData i_data, CDtItemProperty property)
        {
            var whereForAnno = createKeyValueExpression(i_data, "Selnevel.elroVo.Annotation");
            if (whereForAnno == null)
            {
                return null;
            }
            StringBuilder truePart = createKeyValueExpression(i_data, property.Item, "Annotation",ANNOTATION_COL_VALUE);
            if (truePart == null)
            {
                return null;
            }
            m_annotationWheres.Add(whereForAnno);

            return truePart;
        }

        /// <summary>
        /// Same pairing for user index items, keyed by the property's own item name and compared on
        /// the UserIndex Value column.
        /// </summary>
        private StringBuilder craeateUserIndexExpression(CDtSearchData i_data, CDtItemProperty property)
        {
            var whereForUserIndex = createKeyValueExpression(i_data, property.Item);
            if (whereForUserIndex == null)
            {
                return null;
            }
            StringBuilder truePart = createKeyValueExpression(i_data, property.Item, "UserIndex", COL_VALUE);
            if (truePart == null)
            {
                return null;
            }
            m_userIndexWheres.Add(whereForUserIndex);

            return truePart;
        }

        /// <summary>
        /// Wraps the comparison on the Value column as (Key='key' AND comparison), with the key's
        /// single quotes doubled. A null comparison gives null.
        /// </summary>
        private static StringBuilder createKeyValueExpression(CDtSearchData i_data, string key)
        {
            var expression = createExpression(i_data,false,COL_VALUE);
            if (expression == null)
            {
                return null;
            }
            return new StringBuilder().
                Append("(").
                Append(COL_KEY).Append("='").Append(escapeQuote(key)).Append("'").
                Append(" AND ").
                Append(expression).Append(")");
        }

        /// <summary>
        /// Builds a DocumentId IN subquery, so a document matches when its rows in the given table
        /// satisfy the comparison.
        /// </summary>
        private static StringBuilder createKeyValueExpression(CDtSearchData i_data, string i_key, string i_table,string i_colum)
        {
            var expression = createExpression(i_data, false, i_colum);
            if (expression == null)
            {
                return null;
            }
            StringBuilder buf = new StringBuilder();
            // For annotations, StartWith tests each non-empty annotation row on its own. Other
            // operators compare against group_concat of all the document's S_Annotation values, so
            // the comparison sees its annotations as one comma-joined string.
            if (i_table == "Annotation")
            {
                if (i_data.SearchOperator == DtSearchOperator.StartWith)
                {
                    // Begin条件に限定して、移動テーブルのアノテーションのみ比較する。
                    buf.Append("(DocumentId In (select DocumentId from "
                       + i_table
                       + " where ("
                       + "(" + COL_SEARCH_PREFIX + ANNOTATION_COL_VALUE + " not null and " + COL_SEARCH_PREFIX + ANNOTATION_COL_VALUE + " not like \"\") "
                       + " AND "
                       + expression
                       + ") group by DocumentId "
                       + ")"
                       + ")"
                       );
                }
                else
                {
                    // メインテーブルとアノテーションテーブルのどちらのアノテーションが一致しているか判定しない　※移動時は、1点しかサポートしていない機能のため。
                    buf.Append("(DocumentId In (select DocumentId from "
                        + "(select DocumentID, group_concat(S_Annotation) as S_Annotation from " + i_table +" group by DocumentId)"
                        + " where ("
                        + expression
                        + ")"
                        + ")"
                        + ")"
                        );
                }
            }
            else
            {
                // User index rows are limited to the given key and to a non-empty S_Value before
                // the comparison applies.
                buf.Append("(DocumentId In (select DocumentId from "
                + i_table
                + " where ("
                + "(" + COL_SEARCH_PREFIX + COL_VALUE + " not null and " + COL_SEARCH_PREFIX + COL_VALUE + " not like \"\") "
                + " AND "
                + COL_KEY
                + "='"
                + escapeQuote(i_key)
                + "'"
                + " AND "
                + expression
                + ") group by DocumentId "
                + ")"
                + ")"
                );
            }
            return buf;
        }

        /// <summary>
        /// Formats a comparison on a mapped table column. Strings and colors become quoted text
        /// compared with COLLATE NOCASE, strings on the S_ column. Dates become a file-time string,
        /// booleans become 1 or 0, and other values use their ToString text, all unquoted: bool
        /// true with = gives " Col=1 ". A string or color whose text is blank yields null.
        /// </summary>
        private static StringBuilder createDBValue(CDtItemProperty i_property, string ope, string column)
        {
            string val = null;
            var format = i_property.Format;
            if (typeof(string) == format)
            {
                val = escapeQuote(CIwString.ToSearchNormalize((string)i_property.Value));
                column = COL_SEARCH_PREFIX + column;
            }
            else if (typeof(System.Drawing.Color) == format)
            {
                val = CDtDbmUtility.ColorToArgb((System.Drawing.Color?)i_property.Value);
            }

            if (!string.IsNullOrWhiteSpace(val))
            {
                return new StringBuilder().Append(" ").Append(column).Append(" COLLATE NOCASE ").Append(ope).Append(" '").Append(val).Append("' ");
            }
            else if (val == null)
            {
                if (typeof(DateTime) == format || typeof(DateTime?) == format)
                {
                    val = CDtDbmUtility.DateTimeToFileTimeString((DateTime)i_property.Value);
                }
                else if (typeof(bool) == format)
                {
                    val = ((bool)i_property.Value) ? "1" : "0";
                }
                else
                {
                    val = i_property.Value + "";
                }
                if (!string.IsNullOrWhiteSpace(val))
                {
                    return new StringBuilder().Append(" ").Append(column).Append(ope).Append(val).Append(" ");
                }
            }

            return null;
        }

        /// <summary>
        /// Formats a comparison on the Value column of annotation or user index rows. Strings,
        /// dates, colors and booleans ("true"/"false") become quoted text compared with COLLATE
        /// NOCASE. Doubles go through CAST(... AS DOUBLE), and int or long through CAST(... AS
        /// INTEGER), so a stored 9 compares below 10 as a number rather than after it as text. Any
        /// other type yields null.
        /// </summary>
        private static StringBuilder createValue(CDtItemProperty i_property, string ope, string column)
        {
            string val = null;
            var format = i_property.Format;
            if (typeof(string) == format)
            {
                val = escapeQuote(CIwString.ToSearchNormalize((string)i_property.Value));
                column = COL_SEARCH_PREFIX + column;
            }
            else if (typeof(DateTime) == format || typeof(DateTime?) == format)
            {
                val = CDtDbmUtility.DateTimeToString((DateTime)i_property.Value);
            }
            else if (typeof(System.Drawing.Color) == format)
            {
                val = CDtDbmUtility.ColorToArgb((System.Drawing.Color?)i_property.Value);
            }
            else if (typeof(bool) == format)
            {
                val = ((bool)i_property.Value) ? "true" : "false";
            }

            if (!string.IsNullOrWhiteSpace(val))
            {
                return new StringBuilder().Append(" ").Append(column).Append(" COLLATE NOCASE ").Append(ope).Append(" '").Append(val).Append("' ");
            }
            else if (val == null)
            {
                string cast = null;
                if (typeof(double) == format || typeof(double?) == format)
                {
                    cast = "DOUBLE";
                }
                else if (typeof(long) == format || typeof(long?) == format
                      || typeof(int) == format || typeof(int?) == format)
                {
                    cast = "INTEGER";
                }
                if (!string.IsNullOrWhiteSpace(cast))
                {
                    val = i_property.Value + "";
                    return new StringBuilder().Append(" CAST(").Append(column).Append(" AS ").Append(cast).Append(") ").Append(ope).Append(val).Append(" ");
                }
            }

            return null;
        }

        /// <summary>
        /// Prefixes each '@', '%' and '_' with '@' for use with ESCAPE '@'; "a_b" becomes "a@_b".
        /// </summary>
        internal static string EscapeValueLIKE(string i_val)
        {
            var escaped = i_val;
            foreach (var escape in ESCAPE_TARGET)
            {
                escaped = escaped.Replace(escape, ESCAPE_CHAR + escape);
            }
            return escaped;
        }

        /// <summary>
        /// Doubles single quotes for a SQL string literal; null passes through as null.
        /// </summary>
        private static string escapeQuote(string i_val)
        {
            return i_val == null ? null : i_val.Replace("'", "''");
        }

        /// <summary>
        /// Both tests must pass: the prefix check and the pattern allowing at most two trailing
        /// digits.
        /// </summary>
        private static bool isAnnotationKey(CDtItemProperty i_property)
        {
            var key = i_property.Item;
            return key.StartsWith("Selnevel.elroVo.Annotation", StringComparison.CurrentCulture)
                && s_RegexAnno.IsMatch(key);
        }

        /// <summary>
        /// Reached only after the base-property path has returned, so any extension item property
        /// without a mapped column is treated as a user index key.
        /// </summary>
        private static bool isUserIndexKey(CDtItemProperty i_property)
        {
            return i_property.ItemProprtyTypeELROVO == DtItemProprtyType.EXTENSION_ITEM_PROPERTY;
        }
    }
}
