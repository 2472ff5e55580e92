/*
 * Finds the send-history management record for a given fax file name and returns its history id
 * and modified time. CreateSQL builds the statement once, when the type is initialised, and
 * CommandText serves that text unchanged. CreateParameters registers the single file-name
 * parameter, and SetDbParameters fills it from Param.FileName. Read turns the first result row
 * into a new CDtDbmItemInfo, or gives null when there is nothing usable.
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
    /// Send History Managementテーブルの検索（FAXファイル名）クラス
    /// </summary>
    public class CDtSelectSendHistoryManagement : CDtDaoCommandQuery<CDtSelectSendHistoryManagement.Param, CDtDbmItemInfo>
    {
        #region フィールド
        /// <summary>FAXファイル名を条件とするコマンド</summary>
        private static readonly string COMMAND = CreateSQL(CDtCreateSendHistoryManagementTable.TABLE_NAME);
        /// <summary>パラメータのデータ型が格納されているリスト</summary>
        private static readonly DbType[] COLUMNES_TYPE = CDtCreateSendHistoryManagementTable.COLUMNES_TYPE;
        #endregion

        #region クラス定義
        /// <summary>
        /// 検索条件
        /// </summary>
        /// <history>
        /// 2011/09/26 新規作成
        /// 2012/05/07 FAX送信履歴管理にJHD IDを設定する処理追加
        /// 2014/06/26 PJ-Q98-DB移行用PLGの高速化
        /// 2014/10/06 PJ-Q98-ウィルスチェックFAX販売ソリューションPLG
        /// 2014/11/10 PJ-Q98-Fax送信履歴・集計情報取得（FAST数で取得）PLG
        /// 2014/11/10 Mod SQLの変更に伴い，受信情報のフィールドを追加
        /// </history>
        public class Param
        {
            /// <summary>FAXファイル名</summary>
            public string FileName { get; set; }
        };
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <history>
        /// 2010/05/12 新規作成
        /// </history>
        public CDtSelectSendHistoryManagement() : base(false)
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
            // Fixed text built once by CreateSQL; no per-call state is involved.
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

            // SELECT [Fax_send_history_id],[Modified]
            // FROM [SendHistoryManagement]
            // WHERE [Fax_file_name] = @FaxFileName
            return DaoUtility.WHERE(
                DaoUtility.FROM(
                    DaoUtility.SELECT(sb)
                    .Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendHistoryId)
                    .Append(CDtTokenCharacter.COMMA)
                    .Append(CDtCreateSendHistoryManagementTable.Columns.Modified))
                    .Append(i_table))
                .Append(CDtCreateSendHistoryManagementTable.Columns.FaxFileName)
                .Append(CDtTokenCharacter.EQUAL)
                .Append(CDtTokenCharacter.PARAMETER)
                .Append(CDtCreateSendHistoryManagementTable.Columns.FaxFileName)
                .ToString();
        }
        #endregion

        #region 共通メソッド
        /// <summary>
        /// パラメータ（検索条件）を作成
        /// </summary>
        /// <returns>パラメータ</returns>
        /// <history>
        /// 2010/05/12 新規作成
        /// </history>
        protected override Param NewParameters()
        {
            // An empty condition object; the caller sets FileName before the query runs.
            return new Param();
        }

        /// <summary>
        /// データベースアクセスに使用するパラメータの生成とパラメータ名の設定を行う
        /// </summary>
        /// <history>
        /// 2010/05/12 新規作成
        /// </history>
        protected override void CreateParameters()
        {
            // The name must match the placeholder CreateSQL appended after the file-name column,
            // and the DbType comes from position 6 of the table's type list.
            ParameterAdd(CDtTokenCharacter.PARAMETER + CDtCreateSendHistoryManagementTable.Columns.FaxFileName, COLUMNES_TYPE[6]);
        }

        /// <summary>
        /// パラメータ（検索条件）設定
        /// </summary>
        /// <param name="dbParameters">パラメータの配列</param>
        /// <param name="parameters">パラメータ（検索条件）</param>
        /// <exception cref="ArgumentNullException">パラメータ（検索条件）がnullの場合</exception>
        /// <history>
        /// 2010/05/12 新規作成
        /// </history>
        protected override void SetDbParameters(DbParameterCollection dbParameters, Param parameters)
        {
            // Both arguments are required; null is rejected before any value is written.
            if (dbParameters == null)
            {
                throw new ArgumentNullException("dbParameters");
            }
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }
            // There is one parameter, so position 0 is the file name.
            dbParameters[0].Value = parameters.FileName;
        }

        /// <summary>
        /// レコードの読み取り
        /// </summary>
        /// <param name="r">リーダ</param>
        /// <returns>送信ファイル管理情報(データベースと同一データ構造)</returns>
        /// <exception cref="ArgumentNullException">リーダがnullの場合</exception>
        /// <history>
        /// 2010/05/12 新規作成
        /// 2014/10/06 PJ-Q98-ウィルスチェックFAX販売ソリューションPLG
        /// </history>
        protected override CDtDbmItemInfo Read(DbDataReader r)
        {
            // A reader is required; null is rejected at once.
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }

            // Only the first row is mapped, even if several management rows share the file name.
            if (r.Read())
            {
                int i = 0;
                // A NULL history id is treated as no record, so null is returned, the same as for
                // an empty result.
                if (r.IsDBNull(i))
                {
                    return null;
                }

                // Only the id and Modified are filled; every other member keeps the value a new
                // CDtDbmItemInfo starts with.
                CDtDbmItemInfo item = new CDtDbmItemInfo();
                // Column 0 is the history id, then the index moves to 1 for Modified, following
                // the SELECT order.
                item.FaxSendHistoryId = r.GetInt64(i++);
                // Modified is optional; when it is NULL, the item keeps its initial value.
                if (!r.IsDBNull(i))
                {
                    item.Modified = r.GetDateTime(i++);
                }

                return item;
            }

            // No row at all also gives null.
            return null;
        }
        #endregion
    }
}
