/*
 * Removes everything stored for one send history from four tables with a single command text.
 * CreateSQL chains four DELETE statements, each filtered on the same FaxSendHistoryId placeholder
 * and ended by a semicolon. CreateParameters declares that placeholder once, and SetDbParameters
 * fills it from the caller's CDtDbmItemInfo. The text is built once in the static COMMAND and
 * returned by CommandText.
 */
using System;
using System.Data.Common;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.Fax;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>
    /// ファクス送信状況管理:送信履歴情報削除
    /// </summary>
    public class CDtDeleteSendHistory
        : CDtDaoCommandNonQuery<CDtDbmItemInfo>
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtDeleteSendHistory()
            : base(true)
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
        /// <param name="i_shsTable">SendHistorySummaryテーブル</param>
        /// <param name="i_rmTable">RecipientManagementテーブル</param>
        /// <param name="i_shTable">SendHistoryテーブル</param>
        /// <param name="i_shmTable">SendHistoryManagementテーブル</param>
        /// <returns>生成したSQL文</returns>
        internal static string CreateSQL(string i_shsTable, string i_rmTable, string i_shTable, string i_shmTable)
        {
            // One builder collects all four statements, so the whole cleanup for an id is sent as
            // one command text.
            StringBuilder sb = new StringBuilder();

            // SendHistorySummary
            sb = DaoUtility.WHERE(DaoUtility.DELETE(sb, i_shsTable));
            // Every WHERE uses the column name from CDtCreateSendHistoryTable, whichever table it
            // filters. All four tables must therefore name the id column the same way. The four
            // statements share one placeholder, which is declared only once in CreateParameters.
            sb.Append(CDtCreateSendHistoryTable.Columns.FaxSendHistoryId)
                .Append("=@")
                .Append(CDtCreateSendHistoryTable.Columns.FaxSendHistoryId)
                .Append(";");

            // RecipientManagement
            sb = DaoUtility.WHERE(DaoUtility.DELETE(sb, i_rmTable));
            // RecipientManagement rows for the id are removed second, after the summary rows that
            // CDtInsertSendHistorySummary builds from them.
            sb.Append(CDtCreateSendHistoryTable.Columns.FaxSendHistoryId)
                .Append("=@")
                .Append(CDtCreateSendHistoryTable.Columns.FaxSendHistoryId)
                .Append(";");

            // SendHistory
            sb = DaoUtility.WHERE(DaoUtility.DELETE(sb, i_shTable));
            // SendHistory, filled by CDtInsertSendHistory, is the third table in the text.
            sb.Append(CDtCreateSendHistoryTable.Columns.FaxSendHistoryId)
                .Append("=@")
                .Append(CDtCreateSendHistoryTable.Columns.FaxSendHistoryId)
                .Append(";");

            // SendHistoryManagement
            sb = DaoUtility.WHERE(DaoUtility.DELETE(sb, i_shmTable));
            // SendHistoryManagement is the last statement in the text.
            sb.Append(CDtCreateSendHistoryTable.Columns.FaxSendHistoryId)
                .Append("=@")
                .Append(CDtCreateSendHistoryTable.Columns.FaxSendHistoryId)
                .Append(";");

            // Example: for id 7 the text deletes the rows with history id 7 from
            // SendHistorySummary, RecipientManagement, SendHistory and SendHistoryManagement, in
            // that order.
            return sb.ToString();
        }
        #endregion

        #region 基底クラスのメソッドの実装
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

        /// <summary>
        /// DbCommand にパラメータを設定します。
        /// </summary>
        protected override void CreateParameters()
        {
            // FaxSendHistoryId
            this.ParameterAdd(
                "@" + CDtCreateSendHistoryTable.Columns.FaxSendHistoryId,
                CDtCreateSendHistoryTable.COLUMNES_TYPE[0]);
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

            // Index 0 is the only parameter CreateParameters adds, so this single assignment
            // serves all four DELETE statements.
            dbParameters[0].Value = parameters.FaxSendHistoryId;

        }
        #endregion

        // DELETE文
        private static readonly string COMMAND = CreateSQL(
            "SendHistorySummary",
            "RecipientManagement",
            "SendHistory",
            "SendHistoryManagement");
    }
}
