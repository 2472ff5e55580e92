/*
 * Builds the statement that creates SendHistoryManagement and then adds two indexes. For each
 * send-history id it records the year, month and day parts, a folder index, a file name that must
 * be unique, a modification time and two optional ids. CDtCreateTempSendHistoryManagementTable
 * reuses this column list as-is, so any change here changes that table too. Both views join this
 * table on FaxSendHistoryId.
 */
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System.Data;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>作成データベースSendHistoryManagementテーブル</summary>
    public class CDtCreateSendHistoryManagementTable : CDtDaoCommandNonQuery
    {
        /// <summary>テーブル名</summary>
        internal const string TABLE_NAME = "SendHistoryManagement";

        /// <summary>カラム名</summary>
        internal static readonly string[] COLUMNES = System.Enum.GetNames(typeof(Columns));

        /// <summary>
        /// Member positions index SQL_COLUMNES and COLUMNES_TYPE; inserting a member means
        /// inserting a row at the same place in both arrays.
        /// </summary>
        internal enum Columns
        {
            FaxSendHistoryId,           // fax送信履歴ID(送信履歴管理テーブルのIDは無い): INTEGER PRIMARY KEY AUTOINCREMENT UNIQUE NOT NULL
            FaxSourceSendHistoryId,     // 元fax送信履歴ID: INTEGER
            FaxSendYear,                // 送信日時（年）: INTEGER NOT NULL
            FaxSendMonth,               // 送信日時（月）: INTEGER NOT NULL
            FaxSendDay,                 // 送信日時（日）: INTEGER NOT NULL
            FaxFolderIndex,             // ディレクトリ名: INTEGER NOT NULL
            FaxFileName,                // ファイル名: TEXT
            Modified,                   // 送信時刻: DATETIME NOT NULL
            FaxJhdId,                   // jhd文書ID: TEXT
        }

        /// <summary>
        /// Incremented by each SQL_COLUMNES row, ending at 9 once all nine columns are defined.
        /// </summary>
        private static int i = 0;

        /// <summary>
        /// FaxFileName is declared UNIQUE NOT NULL, so two history rows can never share a file
        /// name, even on different days. FaxSourceSendHistoryId and FaxJhdId are the only nullable
        /// columns.
        /// </summary>
        internal static readonly string[][] SQL_COLUMNES = {
                    new string[] {"'", COLUMNES[i++], "'", " integer ", "PRIMARY KEY AUTOINCREMENT UNIQUE NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " integer ", ""},
                    new string[] {"'", COLUMNES[i++], "'", " integer ", "NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " integer ", "NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " integer ", "NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " integer ", "NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " text ", "UNIQUE NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " datetime ", "NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " text ", ""},
         };

        /// <summary>カラム定義型</summary>
        internal static readonly DbType[] COLUMNES_TYPE = {
                     DbType.Int64,
                     DbType.Int64,
                     DbType.Int32,
                     DbType.Int32,
                     DbType.Int32,
                     DbType.Int32,
                     DbType.String,
                     DbType.DateTime,
                     DbType.String,
         };

        /// <summary>
        /// Index 1 covers year, month and day in that order, so filters that fix the year, or the
        /// year and month, can use its prefix. Index 2 is unique, but FaxSendHistoryId and
        /// FaxFileName are each unique already, so it cannot reject a row the columns accept.
        /// </summary>
        private static readonly string COMMAND =
            DaoUtility.CreateTableSql(new StringBuilder(), TABLE_NAME, SQL_COLUMNES)
                .Append(";")
                // SendHistoryManagementテーブルの送信日時（年）、送信日時（月）、送信日時（日）にインデックスを張る。
                .Append("CREATE INDEX idx_").Append(TABLE_NAME).Append("_1 ON ").Append(TABLE_NAME)
                .Append("(").Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendYear)
                .Append(",").Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendMonth)
                .Append(",").Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendDay)
                .Append(");")
                // SendHistoryManagementテーブルのfax送信履歴ID、送信日時年月日、ファイル名にユニークインデックスを張る。
                .Append("CREATE UNIQUE INDEX idx_").Append(TABLE_NAME).Append("_2 ON ").Append(TABLE_NAME)
                .Append("(").Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendHistoryId)
                .Append(",").Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendYear)
                .Append(",").Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendMonth)
                .Append(",").Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendDay)
                .Append(",").Append(CDtCreateSendHistoryManagementTable.Columns.FaxFileName)
                .Append(");")
                .ToString();

        public CDtCreateSendHistoryManagementTable()
            : base(false)
        {
        }

        /// <summary>SQLコマンド</summary>
        public override string CommandText
        {
            // Returns the text built once at type initialisation.
            get { return COMMAND; }
        }
    }
}
