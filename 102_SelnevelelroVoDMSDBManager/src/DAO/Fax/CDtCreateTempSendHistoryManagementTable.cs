/*
 * Builds the statement for TempSendHistoryManagement, a table with exactly the column definitions
 * of SendHistoryManagement plus one unique index on FaxSendHistoryId.
 */
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>作成データベースTempSendHistoryManagementテーブル</summary>
    public class CDtCreateTempSendHistoryManagementTable : CDtDaoCommandNonQuery
    {
        /// <summary>テーブル名</summary>
        internal const string TABLE_NAME = "TempSendHistoryManagement";

        /// <summary>SQL用カラム名定義</summary>
        private static readonly string[][] SQL_COLUMNES = CDtCreateSendHistoryManagementTable.SQL_COLUMNES;

        /// <summary>
        /// Reading the shared SQL_COLUMNES array first runs SendHistoryManagement's static
        /// initialisation. The copied rows bring along its auto-incrementing primary key and unique
        /// file name, while its two indexes are not repeated.
        /// </summary>
        private static readonly string COMMAND =
            DaoUtility.CreateTableSql(new StringBuilder(), TABLE_NAME, SQL_COLUMNES)
                .Append(";")
                // TempSendHistoryManagementテーブルの送信履歴IDにユニークインデックスを張る。
                .Append("CREATE UNIQUE INDEX idx_").Append(TABLE_NAME).Append("_1 ON ").Append(TABLE_NAME)
                .Append("(").Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendHistoryId)
                .Append(");")
                .ToString();

        public CDtCreateTempSendHistoryManagementTable()
            : base(false)
        {
        }

        /// <summary>SQLコマンド</summary>
        public override string CommandText
        {
            get { return COMMAND; }
        }
    }
}
