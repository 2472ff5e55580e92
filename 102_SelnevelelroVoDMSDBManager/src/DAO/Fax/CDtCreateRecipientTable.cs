/*
 * Builds the statement that creates the Recipient table: an auto-incrementing integer id, a
 * required fax number and name, and optional company, department and protocol, followed by two
 * indexes. Enum names feed COLUMNES, the SQL_COLUMNES rows turn them into column definitions, and
 * COMMAND joins table and indexes into one semicolon-separated string.
 */
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System.Data;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>作成データベースRecipientテーブル</summary>
    public class CDtCreateRecipientTable : CDtDaoCommandNonQuery
    {
        /// <summary>テーブル名</summary>
        internal const string TABLE_NAME = "Recipient";

        /// <summary>カラム名</summary>
        internal static readonly string[] COLUMNES = System.Enum.GetNames(typeof(Columns));

        /// <summary>
        /// Member order fixes the order of COLUMNES, SQL_COLUMNES and COLUMNES_TYPE; Enum.GetNames
        /// returns names sorted by value, which for these implicit values is declaration order.
        /// </summary>
        internal enum Columns
        {
            FaxRecipientId,             // 送信先ID(送信先リストテーブルのIDは無い): INTEGER
            FaxRecipientNumber,         // faxNo: TEXT
            FaxRecipientName,           // 宛先名: TEXT
            FaxRecipientCompany,        // 会社名: TEXT
            FaxRecipientDepartment,     // 部署名: TEXT
            FaxRecipientProtocol,       // プロトコル: INTEGER
        }

        /// <summary>
        /// Advanced once per SQL_COLUMNES row and ends at 6, so each row must sit at the index of
        /// its column name.
        /// </summary>
        private static int i = 0;

        /// <summary>
        /// Each row is a quote, the name, a quote, the type padded with spaces, and the constraint
        /// text. An empty last part leaves the column nullable.
        /// </summary>
        internal static readonly string[][] SQL_COLUMNES = {
                    new string[] {"'", COLUMNES[i++], "'", " integer ", "PRIMARY KEY AUTOINCREMENT UNIQUE NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " text ", "NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " text ", "NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " text ", ""},
                    new string[] {"'", COLUMNES[i++], "'", " text ", ""},
                    new string[] {"'", COLUMNES[i++], "'", " integer ", ""},
         };

        /// <summary>カラム定義型</summary>
        internal static readonly DbType[] COLUMNES_TYPE = {
                     DbType.Int64,
                     DbType.String,
                     DbType.String,
                     DbType.String,
                     DbType.String,
                     DbType.Int32,
         };

        /// <summary>
        /// The second index is not unique, so the same fax number and name may appear under several
        /// ids. The first is unique only in combination with FaxRecipientId, which is already
        /// unique on its own.
        /// </summary>
        private static readonly string COMMAND =
            DaoUtility.CreateTableSql(new StringBuilder(), TABLE_NAME, SQL_COLUMNES)
                .Append(";")
                // Recipientテーブルの送信先ID、faxNo、宛先名にユニークインデックスを張る。
                .Append("CREATE UNIQUE INDEX idx_").Append(TABLE_NAME).Append("_1 ON ").Append(TABLE_NAME)
                .Append("(").Append(Columns.FaxRecipientId)
                .Append(",").Append(Columns.FaxRecipientNumber)
                .Append(",").Append(Columns.FaxRecipientName)
                .Append(");")
                // Recipientテーブルのfax No.、宛先名にインデックスを張る。
                .Append("CREATE INDEX idx_").Append(TABLE_NAME).Append("_2 ON ").Append(TABLE_NAME)
                .Append("(").Append(Columns.FaxRecipientNumber)
                .Append(",").Append(Columns.FaxRecipientName)
                .Append(");")
                .ToString();

        public CDtCreateRecipientTable()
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
