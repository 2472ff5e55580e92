/*
 * Loads the send-history management records whose summary row has a given fax status. CreateSQL
 * joins the management table (alias SHM) to the summary table (alias SHS) on the history id and
 * filters on the status placeholder; it runs once to fill COMMAND. CreateParameters registers the
 * one status parameter. SetDbParameters binds the status enum from Param as its integer value, and
 * Read turns every returned row into a CDtDbmItemInfo in a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using Selnevel.elroVo.DMS.DBManager.Fax;
using Selnevel.elroVo.DMS.Utility.Def;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>
    /// Send History Managementテーブルの検索（送信履歴状態）クラス
    /// </summary>
    public class CDtSelectSendHistoryManagementByStatus : CDtDaoCommandQuery<CDtSelectSendHistoryManagementByStatus.Param, IList<CDtDbmItemInfo>>
    {
        #region フィールド
        /// <summary>送信履歴状態を条件とするコマンド部分</summary>
        private static readonly string COMMAND = CreateSQL(CDtCreateSendHistorySummaryTable.TABLE_NAME, CDtCreateSendHistoryManagementTable.TABLE_NAME);
        /// <summary>パラメータのデータ型が格納されているリスト</summary>
        private static readonly DbType[] COLUMNES_TYPE = CDtCreateSendHistorySummaryTable.COLUMNES_TYPE;
        /// <summary>SQLで使用するテーブル名（略称）：[SendHistorySummary]</summary>
        private const string SHS = "SHS";
        /// <summary>
        /// The alias followed by a dot, placed before column names so a column is tied to the
        /// summary table in the join condition.
        /// </summary>
        private const string SHS_DOT = SHS + ".";
        /// <summary>SQLで使用するテーブル名（略称）：[SendHistoryManagement]</summary>
        private const string SHM = "SHM";
        /// <summary>
        /// Every selected column carries this prefix. The history id exists in both joined tables,
        /// so an unprefixed reference to it would be ambiguous.
        /// </summary>
        private const string SHM_DOT = SHM + ".";
        #endregion

        #region クラス定義
        /// <summary>
        /// 検索条件
        /// </summary>
        /// <history>
        /// 2015/03/25 新規作成
        /// 2015/07/28 当社Q98-PJ-セキュアFax受信予測レポートPLG（高速化）
        /// </history>
        public class Param
        {
            /// <summary>送信履歴状態</summary>
            public DtFaxStatus Status { get; set; }
        };
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <history>
        /// 2010/05/12 新規作成
        /// </history>
        public CDtSelectSendHistoryManagementByStatus() : base(false)
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// データベースアクセスに使用するコマンド
        /// </summary>
        /// <history>
        /// 2010/05/12 新規作成
        /// </history>
        public override string CommandText
        {
            // Fixed text built once by CreateSQL at type initialisation.
            get { return COMMAND; }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// クエリ文作成
        /// </summary>
        /// <param name="i_shsTable">SendHistorySummaryテーブル名</param>
        /// <param name="i_shmTable">SendHistory Managementテーブルのテーブル名</param>
        /// <returns>データベースアクセスに使用するSQL文</returns>
        /// <history>
        /// 2010/05/12 新規作成
        /// 2015/07/28 当社Q98-PJ-セキュアFax受信予測レポートPLG（高速化）
        /// </history>
        internal static string CreateSQL(string i_shsTable, string i_shmTable)
        {
            // クエリ文作成
            StringBuilder sb = new StringBuilder();

            // SELECT SHM.[Fax_send_history_id],SHM.[Fax_send_year],SHM.[Fax_send_month],
            // SHM.[Fax_send_day],SHM.[Fax_file_name],SHM.[Fax_folder_index],SHM.[Modified]
            // FROM [SendHistoryManagement] SHM INNER JOIN [SendHistorySummary] SHS
            // ON SHM.Fax_send_history_id=SHS.Fax_send_history_id
            // WHERE Fax_status=@Fax_status
            return DaoUtility.WHERE(
                        DaoUtility.ON(
                            DaoUtility.JOIN(
                                DaoUtility.INNER(
                                    DaoUtility.FROM(
                                        DaoUtility.SELECT(sb)
                                        .Append(SHM_DOT).Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendHistoryId)
                                        .Append(CDtTokenCharacter.COMMA)
                                        .Append(SHM_DOT).Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendYear)
                                        .Append(CDtTokenCharacter.COMMA)
                                        .Append(SHM_DOT).Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendMonth)
                                        .Append(CDtTokenCharacter.COMMA)
                                        .Append(SHM_DOT).Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendDay)
                                        .Append(CDtTokenCharacter.COMMA)
                                        .Append(SHM_DOT)
                                        .Append(CDtCreateSendHistoryManagementTable.Columns.FaxFileName)
                                        .Append(CDtTokenCharacter.COMMA)
                                        .Append(SHM_DOT)
                                        .Append(CDtCreateSendHistoryManagementTable.Columns.FaxFolderIndex)
                                        .Append(CDtTokenCharacter.COMMA)
                                        .Append(SHM_DOT)
                                        .Append(CDtCreateSendHistoryManagementTable.Columns.Modified))
                                        .Append(i_shmTable)
                                        .Append(CDtTokenCharacter.SPACE)
                                        .Append(SHM)))
                                .Append(i_shsTable)
                                .Append(CDtTokenCharacter.SPACE)
                                .Append(SHS))
                            .Append(SHM_DOT)
                            .Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendHistoryId)
                            .Append(CDtTokenCharacter.EQUAL)
                            .Append(SHS_DOT)
                            .Append(CDtCreateSendHistorySummaryTable.Columns.FaxSendHistoryId))
                        .Append(CDtCreateSendHistorySummaryTable.Columns.FaxStatus)
                        .Append(CDtTokenCharacter.EQUAL)
                        .Append(CDtTokenCharacter.PARAMETER)
                        .Append(CDtCreateSendHistorySummaryTable.Columns.FaxStatus)
                        .ToString();
        }
        #endregion

        #region 共通メソッド
        /// <summary>
        /// パラメータ（検索条件）を作成
        /// </summary>
        /// <returns>パラメータ</returns>
        /// <history>
        /// 2015/03/25 新規作成
        /// </history>
        protected override Param NewParameters()
        {
            // An empty condition; the caller sets Status before the query runs.
            return new Param();
        }

        /// <summary>
        /// データベースアクセスに使用するパラメータの生成とパラメータ名の設定を行う
        /// </summary>
        /// <history>
        /// 2015/03/25 新規作成
        /// </history>
        protected override void CreateParameters()
        {
            // The type comes from position 3 of the summary table's list, because the compared
            // status column belongs to that table.
            ParameterAdd(CDtTokenCharacter.PARAMETER + CDtCreateSendHistorySummaryTable.Columns.FaxStatus, COLUMNES_TYPE[3]);
        }

        /// <summary>
        /// パラメータ（検索条件）設定
        /// </summary>
        /// <param name="dbParameters">パラメータの配列</param>
        /// <param name="parameters">パラメータ（検索条件）</param>
        /// <exception cref="ArgumentNullException">パラメータ（検索条件）がnullの場合</exception>
        /// <history>
        /// 2015/03/25 新規作成
        /// </history>
        protected override void SetDbParameters(DbParameterCollection dbParameters, Param parameters)
        {
            // Both arguments are required; null is rejected before any value is written.
            if (dbParameters == null)
            {
                throw new ArgumentNullException("dbParameters");
            }
            // The Param object must be present; Status itself cannot be null because it is an
            // enum.
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            // The enum is bound as its underlying integer; for example, a member declared with
            // value 2 is sent as 2. The column must use the same numbering as DtFaxStatus.
            dbParameters[0].Value = (int)parameters.Status;
        }

        /// <summary>
        /// レコードの読み取り
        /// </summary>
        /// <param name="r">リーダ</param>
        /// <returns>送信情報（ファイル情報）のリスト</returns>
        /// <exception cref="ArgumentNullException">リーダがnullの場合</exception>
        /// <history>
        /// 2015/03/25 新規作成
        /// </history>
        protected override IList<CDtDbmItemInfo> Read(DbDataReader r)
        {
            // A reader is required; null is rejected at once.
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }

            // An empty list, not null, is returned when no record has the status.
            IList<CDtDbmItemInfo> managementList = new Collection<CDtDbmItemInfo>();

            // Every joined row is read; a management row appears once for each summary row it
            // joins with that has the status.
            while (r.Read())
            {
                // ファイル履歴IDでNullのものは受け付けない
                int i = 0;
                // A row with a NULL id is skipped, and reading continues with the next row.
                if (r.IsDBNull(i))
                {
                    continue;
                }

                // A new item is created for each row, so no values carry over between rows.
                CDtDbmItemInfo item = new CDtDbmItemInfo();
                // Positions follow the SHM-prefixed SELECT list: id, year, month, day, file name,
                // folder index, Modified.
                item.FaxSendHistoryId = r.GetInt64(i++);
                item.FaxSendYear = r.GetInt64(i++);
                item.FaxSendMonth = r.GetInt64(i++);
                item.FaxSendDay = r.GetInt64(i++);
                // The file name is read without a NULL check; the column is expected to hold a
                // value.
                item.FaxFileName = r.GetString(i++);
                // The folder index is read as a 32-bit integer, while the date parts are 64-bit.
                item.FaxFolderIndex = r.GetInt32(i++);

                // Modified is the last column; when it is NULL, the item keeps its initial value.
                if (!r.IsDBNull(i))
                {
                    item.Modified = r.GetDateTime(i++);
                }
                // Items keep the reader's order, since the SQL has no ORDER BY.
                managementList.Add(item);
            }
            // The list holds one item for each joined row that had a history id.
            return managementList;
        }
        #endregion
    }
}
