/*
 * Builds the statement that creates SendHistorySummary, the table both views start from. It holds
 * one row per send-history id with status and counters, plus the recipient id used for the join to
 * Recipient. COMMAND holds the table definition and two indexes, built at type initialisation.
 */
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using System.Data;
using System.Text;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>作成データベースSendHistorySummaryテーブル</summary>
    public class CDtCreateSendHistorySummaryTable : CDtDaoCommandNonQuery
    {
        /// <summary>テーブル名</summary>
        internal const string TABLE_NAME = "SendHistorySummary";

        /// <summary>カラム名</summary>
        internal static readonly string[] COLUMNES = System.Enum.GetNames(typeof(Columns));

        /// <summary>
        /// Positions here index SQL_COLUMNES and COLUMNES_TYPE, and Enum.GetNames returns the names
        /// in this order.
        /// </summary>
        internal enum Columns
        {
            FaxSendHistoryId,           // fax送信履歴ID: SendHistoryテーブルのfaxSendHistoryIdの主キーを参照　INTEGER PRIMARY KEY UNIQUE NOT NULL
            FaxCurrentSendHistoryId,    // 現在 fax送信履歴ID: 
            FaxRecipientId,             // 送信先ID: Recipientテーブルの外部キー参照
            FaxStatus,                  // fax送信履歴状態: 1:印刷中,2:イメージ蓄積中,3:印刷メッセージ出力中,4:送信中,5:送信待ち,6:実行中,9:送信中断,10:送信完了,11:送信失敗,12:状態不明,20:送信予定
            FaxRecipientCount,          // 送信先数: 送信先数
            FaxSendCount,               // fax送信回数: 送信回数 ・・・発信回数（呼び出し音のみで終了した場合は回数に含まない）
            FaxCompletedPages,          // fax送信完了ページ数: 送信完了した送信原稿のページ数
            FaxCoverSheetIndex,         // 送信表紙インデックス　NULL：送信表紙なし 1：送信表紙1 2：送信表紙2
        }

        /// <summary>
        /// Cursor for the SQL_COLUMNES initialiser; it ends at 8.
        /// </summary>
        private static int i = 0;

        /// <summary>
        /// FaxSendHistoryId is a primary key declared without AUTOINCREMENT. No FOREIGN KEY clause
        /// is written, so the links to SendHistory and Recipient rest on the view joins and on the
        /// rows stored. FaxStatus, FaxRecipientCount and FaxSendCount are required;
        /// FaxCurrentSendHistoryId, FaxRecipientId, FaxCompletedPages and FaxCoverSheetIndex may be
        /// null.
        /// </summary>
        internal static readonly string[][] SQL_COLUMNES = {
                    new string[] {"'", COLUMNES[i++], "'", " integer ", "PRIMARY KEY UNIQUE NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " integer ", ""},
                    new string[] {"'", COLUMNES[i++], "'", " integer ", ""},
                    new string[] {"'", COLUMNES[i++], "'", " integer ", "NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " integer ", "NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " integer ", "NOT NULL"},
                    new string[] {"'", COLUMNES[i++], "'", " integer ",""},
                    new string[] {"'", COLUMNES[i++], "'", " integer ",""},
         };

        /// <summary>カラム定義型</summary>
        internal static readonly DbType[] COLUMNES_TYPE = {
                     DbType.Int64,
                     DbType.Int64,
                     DbType.Int64,
                     DbType.Int32,
                     DbType.Int32,
                     DbType.Int32,
                     DbType.Int32,
                     DbType.Int32,
         };

        /// <summary>
        /// Index 2, on FaxStatus alone, serves status filters. Index 1 pairs the already unique
        /// FaxSendHistoryId with FaxStatus, so its uniqueness adds no new restriction.
        /// </summary>
        private static readonly string COMMAND =
            DaoUtility.CreateTableSql(new StringBuilder(), TABLE_NAME, SQL_COLUMNES)
                .Append(";")
                // SendHistorySummaryテーブルのfax送信履歴IDと、fax送信履歴状態にユニークインデックスを張る。
                .Append("CREATE UNIQUE INDEX idx_").Append(TABLE_NAME).Append("_1 ON ").Append(TABLE_NAME)
                .Append("(").Append(CDtCreateSendHistorySummaryTable.Columns.FaxSendHistoryId)
                .Append(",").Append(CDtCreateSendHistorySummaryTable.Columns.FaxStatus)
                .Append(");")
                // SendHistorySummaryテーブルのfax送信履歴状態にインデックスを張る。
                .Append("CREATE INDEX idx_").Append(TABLE_NAME).Append("_2 ON ").Append(TABLE_NAME)
                .Append("(").Append(CDtCreateSendHistorySummaryTable.Columns.FaxStatus)
                .Append(");")
                .ToString();

        public CDtCreateSendHistorySummaryTable()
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
