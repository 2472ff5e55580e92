/*
 * Looks up a send-history management record by JHD id, limited to management rows whose history id
 * belongs to a SendHistory row with a given document name, user name and send time. CreateSQL
 * nests that SendHistory lookup as an IN subquery inside brackets and is run once to fill COMMAND.
 * The four parameters are registered in CreateParameters and then filled by position in
 * SetDbParameters from the CDtDbmItemInfo held by Param. Read maps the first result row into a new
 * CDtDbmItemInfo.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using Selnevel.elroVo.DMS.DBManager.Fax;
using Selnevel.elroVo.DMS.Utility.Def;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>
    /// Send History Managementテーブルの検索（JHD ID）クラス
    /// </summary>
    public class CDtSelectSendHistoryManagementByJhdId : CDtDaoCommandQuery<CDtSelectSendHistoryManagementByJhdId.Param, CDtDbmItemInfo>
    {
        #region フィールド
        /// <summary>JHD IDを条件とするコマンド</summary>
        private static readonly string COMMAND = CreateSQL(CDtCreateSendHistoryManagementTable.TABLE_NAME, CDtCreateSendHistoryTable.TABLE_NAME);
        /// <summary>パラメータのデータ型が格納されているリスト（SendHistory Managementテーブル）</summary>
        private static readonly DbType[] SHM_COLUMNES_TYPE = CDtCreateSendHistoryManagementTable.COLUMNES_TYPE;
        /// <summary>パラメータのデータ型が格納されているリスト（SendHistoryテーブル）</summary>
        private static readonly DbType[] SH_COLUMNES_TYPE = CDtCreateSendHistoryTable.COLUMNES_TYPE;
        #endregion

        #region クラス定義
        /// <summary>
        /// 検索条件
        /// </summary>
        /// <history>
        /// 2012/05/07 新規作成
        /// 2014/10/06 PJ-Q98-ウィルスチェックFAX販売ソリューションPLG
        /// </history>
        public class Param
        {
            /// <summary>送信情報（ファイル情報）</summary>
            public CDtDbmItemInfo Item { get; set; }
        };
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <history>
        /// 2012/05/07 新規作成
        /// </history>
        public CDtSelectSendHistoryManagementByJhdId() : base(false)
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// データベースアクセスに使用するコマンド
        /// </summary>
        /// <history>
        /// 2012/05/07 新規作成
        /// </history>
        public override string CommandText
        {
            // Fixed text built once by CreateSQL, with the subquery placeholders before the JHD id
            // placeholder.
            get { return COMMAND; }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// クエリ文作成
        /// </summary>
        /// <param name="i_shmTable">SendHistory Managementテーブルのテーブル名</param>
        /// <param name="i_shTable">SendHistoryテーブルのテーブル名</param>
        /// <returns>データベースアクセスに使用するSQL文</returns>
        /// <history>
        /// 2012/05/07 新規作成
        /// </history>
        internal static string CreateSQL(string i_shmTable, string i_shTable)
        {
            // クエリ文作成
            StringBuilder sb = new StringBuilder();

            // SELECT [Fax_send_history_id],[Fax_file_name],[Modified],[Fax_jhd_id]
            // FROM [SendHistoryManagement] WHERE [Fax_send_history_id] IN 
            // (SELECT [Fax_send_history_id]
            // FROM [SendHistory]
            // WHERE [Fax_document_name] = @FaxDocumentName
            // AND [Fax_user_name] = @XrxUserName
            // AND [Fax_send_time] = @FaxSendTime)
            // AND [Fax_jhd_id] = @FaxJhdId
            return DaoUtility.AND(
                        DaoUtility.AND(
                            DaoUtility.AND(
                                DaoUtility.WHERE(
                                    DaoUtility.FROM(
                                        DaoUtility.SELECT(
                                            DaoUtility.IN(
                                                DaoUtility.WHERE(
                                                    DaoUtility.FROM(
                                                        DaoUtility.SELECT(sb)
                                                        .Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendHistoryId)
                                                        .Append(CDtTokenCharacter.COMMA)
                                                        .Append(CDtCreateSendHistoryManagementTable.Columns.FaxFileName)
                                                        .Append(CDtTokenCharacter.COMMA)
                                                        .Append(CDtCreateSendHistoryManagementTable.Columns.Modified)
                                                        .Append(CDtTokenCharacter.COMMA)
                                                        .Append(CDtCreateSendHistoryManagementTable.Columns.FaxJhdId))
                                                        .Append(i_shmTable))
                                                    .Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendHistoryId))
                                                .Append(CDtTokenCharacter.BRACKET_BEGIN))
                                            .Append(CDtCreateSendHistoryTable.Columns.FaxSendHistoryId))
                                        .Append(i_shTable))
                                    .Append(CDtCreateSendHistoryTable.Columns.FaxDocumentName)
                                    .Append(CDtTokenCharacter.EQUAL)
                                    .Append(CDtTokenCharacter.PARAMETER)
                                    .Append(CDtCreateSendHistoryTable.Columns.FaxDocumentName))
                                .Append(CDtCreateSendHistoryTable.Columns.FaxUserName)
                                .Append(CDtTokenCharacter.EQUAL)
                                .Append(CDtTokenCharacter.PARAMETER)
                                .Append(CDtCreateSendHistoryTable.Columns.FaxUserName))
                            .Append(CDtCreateSendHistoryTable.Columns.FaxSendTime)
                            .Append(CDtTokenCharacter.EQUAL)
                            .Append(CDtTokenCharacter.PARAMETER)
                            .Append(CDtCreateSendHistoryTable.Columns.FaxSendTime)
                            .Append(CDtTokenCharacter.BRACKET_END))
                        .Append(CDtCreateSendHistoryManagementTable.Columns.FaxJhdId)
                        .Append(CDtTokenCharacter.EQUAL)
                        .Append(CDtTokenCharacter.PARAMETER)
                        .Append(CDtCreateSendHistoryManagementTable.Columns.FaxJhdId).ToString();
        }
        #endregion

        #region 共通メソッド
        /// <summary>
        /// パラメータ（検索条件）を作成
        /// </summary>
        /// <returns>パラメータ</returns>
        /// <history>
        /// 2012/05/07 新規作成
        /// </history>
        protected override Param NewParameters()
        {
            // An empty condition; the caller must set Item before the query runs.
            return new Param();
        }

        /// <summary>
        /// データベースアクセスに使用するパラメータの生成とパラメータ名の設定を行う
        /// </summary>
        /// <history>
        /// 2012/05/07 新規作成
        /// </history>
        protected override void CreateParameters()
        {
            // SendHistoryテーブル
            ParameterAdd(CDtTokenCharacter.PARAMETER + CDtCreateSendHistoryTable.Columns.FaxDocumentName, SH_COLUMNES_TYPE[1]);
            // Parameters are added in the order their placeholders appear in the SQL: document
            // name, user name, send time, then JHD id. SetDbParameters relies on these being
            // positions 0 to 3.
            ParameterAdd(CDtTokenCharacter.PARAMETER + CDtCreateSendHistoryTable.Columns.FaxUserName, SH_COLUMNES_TYPE[2]);
            // The first three types come from the SendHistory list because their placeholders
            // compare SendHistory columns. The JHD id type comes from the management list.
            ParameterAdd(CDtTokenCharacter.PARAMETER + CDtCreateSendHistoryTable.Columns.FaxSendTime, SH_COLUMNES_TYPE[7]);

            // SendHistory Managementテーブル
            ParameterAdd(CDtTokenCharacter.PARAMETER + CDtCreateSendHistoryManagementTable.Columns.FaxJhdId, SHM_COLUMNES_TYPE[8]);
        }

        /// <summary>
        /// パラメータ（検索条件）設定
        /// </summary>
        /// <param name="dbParameters">パラメータの配列</param>
        /// <param name="parameters">パラメータ（検索条件）</param>
        /// <exception cref="ArgumentNullException">パラメータ（検索条件）がnullの場合</exception>
        /// <history>
        /// 2012/05/07 新規作成
        /// </history>
        protected override void SetDbParameters(DbParameterCollection dbParameters, Param parameters)
        {
            // Both arguments are required; null is rejected before any value is written.
            if (dbParameters == null)
            {
                throw new ArgumentNullException("dbParameters");
            }
            // Only Param itself is checked here; the lines below read Item's members directly, so
            // Item must be set.
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            // SendHistoryテーブル
            dbParameters[0].Value = parameters.Item.FaxDocumentName;     // 文書名
            // Position 1 is the user-name placeholder, the second condition of the subquery.
            dbParameters[1].Value = parameters.Item.FaxUserName;         // ユーザ名
            // Position 2 is the send-time placeholder; time and name must both match exactly for a
            // SendHistory row to qualify.
            dbParameters[2].Value = parameters.Item.FaxSendTime;         // 完了時間
            // SendHistory Managementテーブル
            dbParameters[3].Value = parameters.Item.FaxJhdId;            // JHD ID
        }

        /// <summary>
        /// レコードの読み取り
        /// </summary>
        /// <param name="r">リーダ</param>
        /// <returns>送信ファイル管理情報(データベースと同一データ構造)</returns>
        /// <exception cref="ArgumentNullException">リーダがnullの場合</exception>
        /// <history>
        /// 2012/05/07 新規作成
        /// 2014/10/06 PJ-Q98-ウィルスチェックFAX販売ソリューションPLG
        /// </history>
        protected override CDtDbmItemInfo Read(DbDataReader r)
        {
            // A reader is required; null is rejected at once.
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }

            // Only the first row is mapped, even if several management rows qualify.
            if (r.Read())
            {
                // The column index moves through the SELECT order: id, file name, Modified, JHD
                // id.
                int i = 0;
                // A NULL history id is treated as no record.
                if (r.IsDBNull(i))
                {
                    return null;
                }

                // Only the four selected columns are filled; the other members keep their initial
                // values.
                CDtDbmItemInfo item = new CDtDbmItemInfo();
                // The history id is read from position 0.
                item.FaxSendHistoryId = r.GetInt64(i++);
                // The file name is read without a NULL check; this query expects the column to
                // hold a value.
                item.FaxFileName = r.GetString(i++);
                // Unlike the other readers, Modified is not the last column here, so the index has
                // to move past it whether or not it is NULL.
                if (!r.IsDBNull(i))
                {
                    // The index advances inside the branch, so the else branch must advance it
                    // too.
                    item.Modified = r.GetDateTime(i++);
                }
                else
                {
                    // Skips the NULL Modified column so the JHD id is still read from position 3;
                    // without this step it would read position 2, the Modified column, again.
                    i++;
                }
                // Position 3, the fourth selected column.
                item.FaxJhdId = r.GetString(i++);

                // The filled item is returned at once, so any further rows are not read.
                return item;
            }

            // An empty result gives null.
            return null;
        }
        #endregion
    }
}
