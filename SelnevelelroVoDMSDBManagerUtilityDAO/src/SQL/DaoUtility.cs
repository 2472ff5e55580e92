using System;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL
{
    /// <summary>
    /// SQL文を組み立てるユーティリティ。
    /// 各メソッドは渡された StringBuilder にキーワード(前後に空白)や列の並びを追記し、
    /// 同じ StringBuilder を返すので、呼び出しを入れ子にして文を左から順に組み立てる。
    /// 例: WHERE(FROM(SELECT(sb).Append("a")).Append("t")).Append("a=@a") は
    /// " SELECT a FROM t WHERE a=@a" になる。拡張メソッドとして sb.SELECT().Append("a") とも書ける。
    /// 値はパラメータ(@列名)で渡す。
    /// </summary>
    public static class DaoUtility
    {
        #region キーワード

        /// <summary>" SELECT " を追記する。</summary>
        public static StringBuilder SELECT(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "SELECT");
        }

        /// <summary>"DISTINCT " を追記する(SELECT の直後)。</summary>
        public static StringBuilder DISTINCT(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "DISTINCT");
        }

        /// <summary>" FROM " を追記する。</summary>
        public static StringBuilder FROM(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "FROM");
        }

        /// <summary>" WHERE " を追記する。</summary>
        public static StringBuilder WHERE(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "WHERE");
        }

        /// <summary>" AND " を追記する。</summary>
        public static StringBuilder AND(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "AND");
        }

        /// <summary>" OR " を追記する。</summary>
        public static StringBuilder OR(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "OR");
        }

        /// <summary>" IN " を追記する。続けて "(" と値の並びまたは副問合せを書く。</summary>
        public static StringBuilder IN(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "IN");
        }

        /// <summary>" NOT IN " を追記する。</summary>
        public static StringBuilder NOT_IN(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "NOT IN");
        }

        /// <summary>" LIKE " を追記する。</summary>
        public static StringBuilder LIKE(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "LIKE");
        }

        /// <summary>" IS NULL " を追記する(列名の後)。</summary>
        public static StringBuilder IS_NULL(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "IS NULL");
        }

        /// <summary>" IS NOT NULL " を追記する(列名の後)。</summary>
        public static StringBuilder NOT_NULL(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "IS NOT NULL");
        }

        /// <summary>" INNER " を追記する。続けて JOIN を書く。</summary>
        public static StringBuilder INNER(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "INNER");
        }

        /// <summary>" LEFT " を追記する。続けて OUTER または JOIN を書く。</summary>
        public static StringBuilder LEFT(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "LEFT");
        }

        /// <summary>" OUTER " を追記する。続けて JOIN を書く。</summary>
        public static StringBuilder OUTER(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "OUTER");
        }

        /// <summary>" JOIN " を追記する。</summary>
        public static StringBuilder JOIN(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "JOIN");
        }

        /// <summary>" ON " を追記する。</summary>
        public static StringBuilder ON(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "ON");
        }

        /// <summary>" UNION " を追記する。</summary>
        public static StringBuilder UNION(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "UNION");
        }

        /// <summary>" EXCEPT " を追記する。</summary>
        public static StringBuilder EXCEPT(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "EXCEPT");
        }

        /// <summary>" ORDER BY " を追記する。</summary>
        public static StringBuilder ORDER_BY(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "ORDER BY");
        }

        /// <summary>" LIMIT " を追記する。</summary>
        public static StringBuilder LIMIT(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "LIMIT");
        }

        /// <summary>" OFFSET " を追記する。</summary>
        public static StringBuilder OFFSET(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "OFFSET");
        }

        /// <summary>" GROUP BY " を追記する。</summary>
        public static StringBuilder GROUP_BY(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "GROUP BY");
        }

        /// <summary>" CASE " を追記する。続けて式、WHEN/THEN の組、END を書く。</summary>
        public static StringBuilder CASE(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "CASE");
        }

        /// <summary>" WHEN " を追記する。</summary>
        public static StringBuilder WHEN(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "WHEN");
        }

        /// <summary>" THEN " を追記する。</summary>
        public static StringBuilder THEN(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "THEN");
        }

        /// <summary>" END " を追記する(CASE の終わり)。</summary>
        public static StringBuilder END(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "END");
        }

        /// <summary>" VALUES " を追記する。続けて "(" と値の並びを書く。</summary>
        public static StringBuilder VALUES(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "VALUES");
        }

        #endregion

        #region 文の先頭

        /// <summary>" INSERT INTO " を追記する。続けてテーブル名を書く。</summary>
        public static StringBuilder INSERT(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "INSERT INTO");
        }

        /// <summary>" INSERT INTO テーブル名" を追記する。</summary>
        public static StringBuilder INSERT(this StringBuilder a_sb, string i_table)
        {
            return INSERT(a_sb).Append(i_table);
        }

        /// <summary>" REPLACE INTO " を追記する。続けてテーブル名を書く。</summary>
        public static StringBuilder REPLACE(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "REPLACE INTO");
        }

        /// <summary>" REPLACE INTO テーブル名" を追記する。</summary>
        public static StringBuilder REPLACE(this StringBuilder a_sb, string i_table)
        {
            return REPLACE(a_sb).Append(i_table);
        }

        /// <summary>" DELETE FROM " を追記する。続けてテーブル名を書く。</summary>
        public static StringBuilder DELETE(this StringBuilder a_sb)
        {
            return Keyword(a_sb, "DELETE FROM");
        }

        /// <summary>" DELETE FROM テーブル名" を追記する。</summary>
        public static StringBuilder DELETE(this StringBuilder a_sb, string i_table)
        {
            return DELETE(a_sb).Append(i_table);
        }

        /// <summary>" UPDATE テーブル名 SET " を追記する。続けて AppendUpdateCol(s) で列を書く。</summary>
        public static StringBuilder UPDATE_SET(this StringBuilder a_sb, string i_table)
        {
            return Keyword(Keyword(a_sb, "UPDATE").Append(i_table), "SET");
        }

        /// <summary>"COUNT(列名)" を追記する。</summary>
        public static StringBuilder COUNT(this StringBuilder a_sb, string i_column)
        {
            return NotNull(a_sb).Append("COUNT(").Append(i_column).Append(")");
        }

        #endregion

        #region 列の並び

        /// <summary>
        /// 列名をすべて "," 区切りで追記する。例: {a,b} は "a,b"。
        /// </summary>
        public static StringBuilder AppendCols(this StringBuilder a_sb, string[] i_columns)
        {
            return AppendCols(a_sb, string.Empty, i_columns, 0);
        }

        /// <summary>
        /// 列名すべてに接頭辞を付けて "," 区切りで追記する。例: "d.", {a,b} は "d.a,d.b"。
        /// </summary>
        public static StringBuilder AppendCols(this StringBuilder a_sb, string i_prefix, string[] i_columns)
        {
            return AppendCols(a_sb, i_prefix, i_columns, 0);
        }

        /// <summary>
        /// i_start 番目以降の列名を "," 区切りで追記する。例: {a,b,c}, 1 は "b,c"。
        /// </summary>
        public static StringBuilder AppendCols(this StringBuilder a_sb, string[] i_columns, int i_start)
        {
            return AppendCols(a_sb, string.Empty, i_columns, i_start);
        }

        /// <summary>
        /// i_start 番目以降の列名に接頭辞を付けて "," 区切りで追記する。
        /// 例: "@", {a,b}, 0 は "@a,@b"(パラメータ)、"d.", {a,b}, 0 は "d.a,d.b"。
        /// </summary>
        public static StringBuilder AppendCols(this StringBuilder a_sb, string i_prefix, string[] i_columns, int i_start)
        {
            NotNull(a_sb);
            if (i_columns == null)
            {
                throw new ArgumentNullException("i_columns");
            }

            for (int i = i_start; i < i_columns.Length; i++)
            {
                if (i > i_start)
                {
                    a_sb.Append(",");
                }
                a_sb.Append(i_prefix).Append(i_columns[i]);
            }
            return a_sb;
        }

        /// <summary>"列名=@列名" を追記する。列は列挙子(名前が列名)でも文字列でもよい。</summary>
        public static StringBuilder AppendUpdateCol(this StringBuilder a_sb, object i_column)
        {
            if (i_column == null)
            {
                throw new ArgumentNullException("i_column");
            }
            return NotNull(a_sb).Append(i_column).Append("=@").Append(i_column);
        }

        /// <summary>
        /// i_start 番目以降の列を "列名=@列名" の "," 区切りで追記する。例: {a,b,c}, 1 は "b=@b,c=@c"。
        /// </summary>
        public static StringBuilder AppendUpdateCols(this StringBuilder a_sb, string[] i_columns, int i_start)
        {
            NotNull(a_sb);
            if (i_columns == null)
            {
                throw new ArgumentNullException("i_columns");
            }

            for (int i = i_start; i < i_columns.Length; i++)
            {
                if (i > i_start)
                {
                    a_sb.Append(",");
                }
                AppendUpdateCol(a_sb, i_columns[i]);
            }
            return a_sb;
        }

        /// <summary>
        /// テーブルの全列のデータ長の合計を返す副問合せ "(SELECT total(length(a))+total(length(b)) FROM テーブル)" を追記する。
        /// 空のテーブルや NULL の列は 0 として数える。
        /// </summary>
        public static StringBuilder AppendSelectTableSize(this StringBuilder a_sb, string i_table, string[] i_columns)
        {
            NotNull(a_sb);
            if (i_columns == null)
            {
                throw new ArgumentNullException("i_columns");
            }

            a_sb.Append("(SELECT ");
            for (int i = 0; i < i_columns.Length; i++)
            {
                if (i > 0)
                {
                    a_sb.Append("+");
                }
                a_sb.Append("total(length(").Append(i_columns[i]).Append("))");
            }
            if (i_columns.Length == 0)
            {
                a_sb.Append("0");
            }
            return a_sb.Append(" FROM ").Append(i_table).Append(")");
        }

        #endregion

        #region 定義

        /// <summary>
        /// " CREATE TABLE テーブル名(列定義,列定義,...)" を追記する。
        /// 列定義は各行の文字列をつないだもの。例: {"'", "Id", "'", " integer ", "NOT NULL"} は "'Id' integer NOT NULL"。
        /// </summary>
        public static StringBuilder CreateTableSql(this StringBuilder a_sb, string i_table, string[][] i_columns)
        {
            if (i_columns == null)
            {
                throw new ArgumentNullException("i_columns");
            }

            Keyword(a_sb, "CREATE TABLE").Append(i_table).Append("(");

            for (int i = 0; i < i_columns.Length; i++)
            {
                if (i > 0)
                {
                    a_sb.Append(",");
                }
                foreach (string part in i_columns[i])
                {
                    a_sb.Append(part);
                }
            }
            return a_sb.Append(")");
        }

        /// <summary>
        /// " CREATE VIEW ビュー名 AS SELECT 列,列,... FROM テーブル" を追記する。続けて JOIN や WHERE を書く。
        /// </summary>
        public static StringBuilder CreateViewSql(this StringBuilder a_sb, string i_view, string[] i_columns, string i_from)
        {
            Keyword(a_sb, "CREATE VIEW").Append(i_view);
            Keyword(a_sb, "AS");
            return FROM(AppendCols(SELECT(a_sb), i_columns, 0)).Append(i_from);
        }

        #endregion

        #region 内部処理

        /// <summary>
        /// 前後に空白を付けてキーワードを追記する。
        /// </summary>
        private static StringBuilder Keyword(StringBuilder a_sb, string i_keyword)
        {
            return NotNull(a_sb).Append(" ").Append(i_keyword).Append(" ");
        }

        private static StringBuilder NotNull(StringBuilder a_sb)
        {
            if (a_sb == null)
            {
                throw new ArgumentNullException("a_sb");
            }
            return a_sb;
        }

        #endregion
    }
}
