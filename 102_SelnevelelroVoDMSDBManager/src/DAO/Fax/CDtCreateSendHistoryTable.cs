/*
 * Builds the statement that creates SendHistory, followed by two indexes. Each send-history id
 * carries document, user, printer and machine names, page counts, request and completion times,
 * paper size and line name. Both views join it to SendHistorySummary on FaxSendHistoryId, and
 * COMMAND is built once from the enum names through SQL_COLUMNES.
 */
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System.Data;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>作成データベースSendHistoryテーブル</summary>
    public class CDtCreateSendHistoryTable : CDtDaoCommandNonQuery
    {
        /// <summary>テーブル名</summary>
        internal const string TABLE_NAME = "SendHistory";

        /// <summary>カラム名</summary>
        internal static readonly string[] COLUMNES = System.Enum.GetNames(typeof(Columns));

        /// <summary>
        /// Member order is the column order: COLUMNES, SQL_COLUMNES and COLUMNES_TYPE must all keep
        /// the same twelve positions.
        /// </summary>
        internal enum Columns
        {
            FaxSendHistoryId,           // fax送信履歴ID: INTEGER PRIMARY KEY UNIQUE NOT NULL
            FaxDocumentName,            // 文書名: TEXT
            FaxUserName,                // ユーザ名: TEXT
            FaxPrinterName,             // プリンタ名: TEXT
            FaxCoverSheetCount,         // 送信表紙ページ数: INTEGER
            FaxDataCount,               // 送信原稿ページ数: INTEGER
            FaxCoverSheetType,          // 送信表紙種別： 1をセット  3：v7以降でサポートなし ＊3以前とは区別しないため、使いません。
            FaxSendTime,                // 送信要求時刻: DATETIME
            FaxCompletionTime,          // 送信終了時刻: DATETIME
            FaxMachineName,             // 送信機名: TEXT
            FaxImageSize,               // 用紙サイズ: INTEGER
            FaxSendSettingsLineName,    // 回線名: TEXT
        }

        /// <summary>
        /// Incremented by each SQL_COLUMNES row, ending at 12.
        /// </summary>
        private static int i = 0;

        /// <summary>
        /// Only FaxCoverSheetType and FaxCompletionTime may be null, so an insert must give every
        /// other column a value, FaxSendTime included. The id is a primary key declared without
        /// AUTOINCREMENT.
        /// </summary>
        internal static readonly string[][] SQL_COLUMNES = {
                    new string[] {"'", COLUMNES[i++], "'", " integer ", "PRIMARY KEY UNIQUE NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " text ", "NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " text ", "NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " text ", "NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " integer ", "NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " integer ", "NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " integer ", ""},
                    new string[] {"'", COLUMNES[i++], "'", " datetime ", "NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " datetime ", ""},
                    new string[] {"'", COLUMNES[i++], "'", " text ", "NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " integer ", "NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " text ", "NOT NULL"},
         };

        /// <summary>カラム定義型</summary>
        internal static readonly DbType[] COLUMNES_TYPE = {
                     DbType.Int64,
                     DbType.String,
                     DbType.String,
                     DbType.String,
                     DbType.Int32,
                     DbType.Int32,
                     DbType.Int32,
                     DbType.DateTime,
                     DbType.DateTime,
                     DbType.String,
                     DbType.Int32,
                     DbType.String,
         };

        /// <summary>
        /// Index 2 covers user name, send time and document name in that order, so lookups by user,
        /// or by user and time, can use it. Index 1 puts FaxSendHistoryId in front; since that id
        /// is already unique, this unique index accepts any rows the primary key accepts.
        /// </summary>
        private static readonly string COMMAND =
            DaoUtility.CreateTableSql(new StringBuilder(), TABLE_NAME, SQL_COLUMNES)
                .Append(";")
                // SendHistoryテーブルのfax送信履歴ID、ユーザ名、送信時刻、文書名にユニークインデックスを張る。
                .Append("CREATE UNIQUE INDEX idx_").Append(TABLE_NAME).Append("_1 ON ").Append(TABLE_NAME)
                .Append("(").Append(Columns.FaxSendHistoryId)
                .Append(",").Append(Columns.FaxUserName)
                .Append(",").Append(Columns.FaxSendTime)
                .Append(",").Append(Columns.FaxDocumentName)
                .Append(");")
                // SendHistoryテーブルのユーザ名、送信時刻、文書名にインデックスを張る。
                .Append("CREATE INDEX idx_").Append(TABLE_NAME).Append("_2 ON ").Append(TABLE_NAME)
                .Append("(").Append(Columns.FaxUserName)
                .Append(",").Append(Columns.FaxSendTime)
                .Append(",").Append(Columns.FaxDocumentName)
                .Append(");")
                .ToString();

        public CDtCreateSendHistoryTable()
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
