/*
 * Reads the date parts, file name and folder index of the SendHistoryManagement row with the
 * highest FaxSendHistoryId. The query is an aggregate without GROUP BY, so it always returns
 * exactly one row. Read turns that row into a new CDtDbmItemInfo, or returns null when the table
 * is empty.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.Fax;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>
    /// ファクス送信状況管理
    /// </summary>
    public class CDtSelectLastSendHistoryManagement
        : CDtDaoCommandQuery<CDtDbmItemInfo>
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSelectLastSendHistoryManagement()
            : base(false)
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// SQL文を取得します。
        /// </summary>
        public override string CommandText
        {
            get { return COMMAND; }
        }
        #endregion

        #region createSQLメソッド
        /// <summary>
        /// SQLを生成します。
        /// </summary>
        /// <param name="i_table">SELECT対象テーブル</param>
        /// <returns>生成したSQL文</returns>
        internal static string CreateSQL(string i_table)
        {
            // SELECT文とSelectコラム名
            StringBuilder sb = DaoUtility.SELECT(new StringBuilder());
            // In SQLite, plain columns selected beside a single max() take their values from the
            // row that holds the maximum. Example: with ids 4 and 9, the year, month, day, file
            // name and folder index all come from row 9.
            sb.Append("max(")
                .Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendHistoryId)
                .Append("),")
                .Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendYear)
                .Append(",")
                .Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendMonth)
                .Append(",")
                .Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendDay)
                .Append(",")
                .Append(CDtCreateSendHistoryManagementTable.Columns.FaxFileName)
                .Append(",")
                .Append(CDtCreateSendHistoryManagementTable.Columns.FaxFolderIndex);

            // FROM文
            sb = DaoUtility.FROM(sb).Append(i_table);
            return sb.ToString();
        }
        #endregion

        #region 基底クラスのメソッドの実装
        /// <summary>
        /// 指定したDbDataReaderからスキーマを読み込みます。
        /// </summary>
        /// <param name="r">DbDataReader</param>
        /// <returns>読み込んだスキーマを格納する構造体です。</returns>
        protected override CDtDbmItemInfo Read(DbDataReader r)
        {
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }

            if (r.Read())
            {
                int col_start = 0;
                // On an empty table max() is NULL, so a NULL in column 0 means there are no rows,
                // and null is returned.
                if (r.IsDBNull(col_start))
                {
                    return null;
                }
                else
                {
                    // Skips the id column, so the returned item does not receive the id. The other
                    // five columns are read in SELECT order.
                    col_start++;
                    return new CDtDbmItemInfo
                    {
                        FaxSendYear = r.GetInt64(col_start++),
                        FaxSendMonth = r.GetInt64(col_start++),
                        FaxSendDay = r.GetInt64(col_start++),
                        FaxFileName = r.GetString(col_start++),
                        FaxFolderIndex = r.GetInt32(col_start++)
                    };
                }
            }
            // Reached only when the reader returns no row at all.
            return null;
        }
        #endregion

        // COMMAND文の生成
        private static readonly string COMMAND = CreateSQL("SendHistoryManagement");
    }
}
