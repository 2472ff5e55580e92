/*
 * Updates the completion time of one SendHistory row, identified by its history id. CreateSQL
 * builds the UPDATE text once. CreateParameters registers the completion-time and id parameters in
 * the order their placeholders appear, and SetDbParameters fills them by position from a
 * CDtDbmItemInfo. There is no separate Param type; the item itself serves as the parameter object.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using Selnevel.elroVo.DMS.DBManager.Fax;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.Def;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>
    /// SendHistoryテーブルの更新クラス
    /// </summary>
    public class CDtUpdateSendHistory : CDtDaoCommandNonQuery<CDtDbmItemInfo>
    {
        #region フィールド
        /// <summary>データベースアクセスに使用するコマンド</summary>
        private static readonly string COMMAND = CreateSQL(CDtCreateSendHistoryTable.TABLE_NAME);
        /// <summary>パラメータのデータ型が格納されているリスト</summary>
        private static readonly DbType[] COLUMNES_TYPE = CDtCreateSendHistoryTable.COLUMNES_TYPE;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <history>
        /// 2010/05/12 新規作成
        /// </history>
        public CDtUpdateSendHistory() : base(false)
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
        /// <param name="i_table">テーブル名</param>
        /// <returns>データベースアクセスに使用するSQL文</returns>
        /// <history>
        /// 2010/05/12 新規作成
        /// </history>
        internal static string CreateSQL(string i_table)
        {
            // クエリ文作成
            StringBuilder sb = new StringBuilder();

            // UPDATE [SendHistory] SET [Fax_completion_time]=@FaxCompletionTime
            // WHERE [Fax_send_history_id] = @FaxSendHistoryId;
            // Idea12515:最終ページの時刻をCD完了時刻とする対策
            return DaoUtility.WHERE(
                        DaoUtility.UPDATE_SET(sb, i_table)
                        .Append(CDtCreateSendHistoryTable.Columns.FaxCompletionTime)
                        .Append(CDtTokenCharacter.EQUAL)
                        .Append(CDtTokenCharacter.PARAMETER)
                        .Append(CDtCreateSendHistoryTable.Columns.FaxCompletionTime))
                    .Append(CDtCreateSendHistoryTable.Columns.FaxSendHistoryId)
                    .Append(CDtTokenCharacter.EQUAL)
                    .Append(CDtTokenCharacter.PARAMETER)
                    .Append(CDtCreateSendHistoryTable.Columns.FaxSendHistoryId).ToString();
        }
        #endregion

        #region 共通メソッド
        /// <summary>
        /// データベースアクセスに使用するパラメータの生成とパラメータ名の設定を行う
        /// </summary>
        /// <history>
        /// 2010/05/12 新規作成
        /// </history>
        protected override void CreateParameters()
        {
            // Idea12515:最終ページの時刻をCD完了時刻とする対策
            ParameterAdd(CDtTokenCharacter.PARAMETER + CDtCreateSendHistoryTable.Columns.FaxCompletionTime, COLUMNES_TYPE[8]);
            // Added second, matching the WHERE placeholder after the SET placeholder.
            // SetDbParameters writes this as position 1, so both methods must keep the same order.
            ParameterAdd(CDtTokenCharacter.PARAMETER + CDtCreateSendHistoryTable.Columns.FaxSendHistoryId, COLUMNES_TYPE[0]);
        }

        /// <summary>
        /// パラメータ設定
        /// </summary>
        /// <param name="dbParameters">パラメータの配列</param>
        /// <param name="parameters">パラメータ</param>
        /// <exception cref="ArgumentNullException">パラメータがnullの場合</exception>
        /// <history>
        /// 2010/05/12 新規作成
        /// </history>
        protected override void SetDbParameters(DbParameterCollection dbParameters, CDtDbmItemInfo parameters)
        {
            // Both arguments are required; null is rejected before any value is written.
            if (dbParameters == null)
            {
                throw new ArgumentNullException("dbParameters");
            }
            // A null item is rejected here, which matters because NewParameters supplies no
            // default object.
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            // The counter follows the CreateParameters order: the completion time first, then the
            // history id.
            int i = 0;

            // Idea12515:最終ページの時刻をCD完了時刻とする対策
            dbParameters[i++].Value = parameters.FaxCompletionTime;
            // The history id chooses the row. An id with no matching row makes the UPDATE change
            // nothing, and this method only binds the values.
            dbParameters[i++].Value = parameters.FaxSendHistoryId;
        }

        /// <summary>
        /// パラメータ（検索条件）を作成
        /// </summary>
        /// <returns>パラメータ</returns>
        /// <history>
        /// 2010/05/12 新規作成
        /// </history>
        protected override CDtDbmItemInfo NewParameters()
        {
            // No default parameter object is created, so callers must pass a filled
            // CDtDbmItemInfo; SetDbParameters throws ArgumentNullException when given null.
            return null;
        }
        #endregion
    }
}
