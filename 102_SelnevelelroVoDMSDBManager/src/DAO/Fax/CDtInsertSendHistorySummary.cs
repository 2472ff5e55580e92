/*
 * Inserts one SendHistorySummary row for a send history and fills its recipient column from
 * RecipientManagement. VALUES holds the history id parameter, a literal NULL, a subquery selecting
 * FaxRecipientId from the RecipientManagement rows with the same id, and then parameters for the
 * columns from index 3 on. Because of that subquery, the link rows written by
 * CDtInsertRecipientManagement have to exist first. If they do not, SQLite stores NULL in that
 * column.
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
    /// ファクス送信状況管理:送信履歴サマリ情報
    /// </summary>
    public class CDtInsertSendHistorySummary
        : CDtDaoCommandNonQuery<CDtDbmItemInfo>
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtInsertSendHistorySummary()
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
        /// <param name="i_table">SendHistorySummaryテーブル</param>
        /// <param name="i_rmTable">RecipientManagementテーブル</param>
        /// <returns>生成したSQL文</returns>
        internal static string CreateSQL(string i_table, string i_rmTable)
        {
            // INSERT文
            StringBuilder sb = DaoUtility.INSERT(new StringBuilder(), i_table).Append("(");
            // 列名
            sb = DaoUtility.AppendCols(sb, COLUMNES, 0).Append(")");
            // 値
            sb = DaoUtility.VALUES(sb).Append("(")
                .Append("@")
                .Append(CDtCreateSendHistorySummaryTable.Columns.FaxSendHistoryId)
                .Append(",NULL,")
                .Append("(");

            // SELECT文
            sb = DaoUtility.SELECT(sb).Append(CDtCreateRecipientManagementTable.Columns.FaxRecipientId);

            // FROM文
            sb = DaoUtility.FROM(sb).Append(i_rmTable);

            // WHERE文：@FaxSendHistoryId
            sb = DaoUtility.WHERE(sb)
                .Append(CDtCreateRecipientManagementTable.Columns.FaxSendHistoryId)
                .Append("=@")
                .Append(CDtCreateRecipientManagementTable.Columns.FaxSendHistoryId)
                .Append("),");

            // The column list starts at 0 while the placeholders start at 3. Column 0 takes the
            // history id, column 1 the NULL literal and column 2 the subquery. When several
            // recipients share the id, the scalar subquery yields only one of them.
            sb = DaoUtility.AppendCols(sb, "@", COLUMNES, 3).Append(" )");

            return sb.ToString();
        }
        #endregion
        /// <summary>
        /// DbCommand にパラメータを設定します。
        /// </summary>
        protected override void CreateParameters()
        {
            // One parameter serves both references to the history id in the SQL. Its type is the
            // first entry of the SendHistoryManagement types rather than this table's, so the two
            // types must stay compatible.
            this.ParameterAdd("@" + CDtCreateSendHistorySummaryTable.Columns.FaxSendHistoryId, SHMC_TYPE[0]);

            // Starts at 3 to match the placeholders that follow the subquery.
            for (int i = 3; i < COLUMNES.Length; i++)
            {
                this.ParameterAdd("@" + COLUMNES[i], COLUMNES_TYPE[i]);
            }
        }

        /// <summary>
        /// DbCommandに設定するパラメータを設定します。
        /// </summary>
        /// <param name="dbParameters">パラメータ</param>
        /// <param name="parameters">DbCommandに対して設定する値を格納した内部定義パラメータです。</param>
        protected override void SetDbParameters(DbParameterCollection dbParameters, CDtDbmItemInfo parameters)
        {
            if (dbParameters == null)
            {
                throw new ArgumentNullException("dbParameters");
            }
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }


            int i = 0;
            // The first value feeds the shared id parameter, and the next five fill the columns
            // from index 3 in order.
            dbParameters[i++].Value = parameters.FaxSendHistoryId;
            dbParameters[i++].Value = parameters.FaxStatus;
            dbParameters[i++].Value = parameters.FaxRecipientCount;
            dbParameters[i++].Value = parameters.FaxSendCount;
            dbParameters[i++].Value = parameters.FaxCompletedPages;
            dbParameters[i++].Value = parameters.FaxCoverSheetIndex;
        }

        /// <summary>
        /// DbCommandに設定するパラメータ構造体を作成します。
        /// </summary>
        /// <returns>構造体を取得します。</returns>
        protected override CDtDbmItemInfo NewParameters()
        {
            // No default item is created. A null item passed to SetDbParameters ends in
            // ArgumentNullException.
            return null;
        }

        // コラム情報を保持する構造体の配列
        private static readonly string[] COLUMNES = CDtCreateSendHistorySummaryTable.COLUMNES;
        // データベースタイプ
        private static readonly DbType[] COLUMNES_TYPE = CDtCreateSendHistorySummaryTable.COLUMNES_TYPE;
        // データベースタイプ
        private static readonly DbType[] SHMC_TYPE = CDtCreateSendHistoryManagementTable.COLUMNES_TYPE;

        // COMMAND文の生成
        private static readonly string COMMAND = CreateSQL(
            "SendHistorySummary",
            "RecipientManagement");
    }
}
