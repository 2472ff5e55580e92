/*
 * Loads the send-history management records for a given send date. CreateSQL builds the SELECT
 * once and has CDtDaoCommandCreaterFax.SetSendDateCondition append the date condition directly
 * after the table name. The date from Param is passed as one yyyy-MM-dd string parameter. Read
 * maps each returned row into a CDtDbmItemInfo and returns them all as a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Collections.ObjectModel;
using System.Globalization;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using Selnevel.elroVo.DMS.DBManager.Fax;
using Selnevel.elroVo.DMS.Utility.Def;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>
    /// Send History Managementテーブルの検索（送信日付）クラス
    /// </summary>
    public class CDtSelectSendHistoryManagementBySendDate : CDtDaoCommandQuery<CDtSelectSendHistoryManagementBySendDate.Param, IList<CDtDbmItemInfo>>
    {
        #region フィールド
        /// <summary>送信日付を条件とするコマンド</summary>
        private static readonly string COMMAND = CreateSQL(CDtCreateSendHistoryManagementTable.TABLE_NAME);
        #endregion

        #region クラス定義
        /// <summary>
        /// 検索条件
        /// </summary>
        /// <history>
        /// 2014/11/02 新規作成
        /// </history>
        public class Param
        {
            /// <summary>送信日付</summary>
            public DateTime SendDate { get; set; }
        };
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <history>
        /// 2010/05/12 新規作成
        /// </history>
        public CDtSelectSendHistoryManagementBySendDate() : base(false)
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
        /// <param name="i_shmTable">SendHistory Managementテーブルのテーブル名</param>
        /// <returns>データベースアクセスに使用するSQL文</returns>
        /// <history>
        /// 2010/05/12 新規作成
        /// </history>
        internal static string CreateSQL(string i_shmTable)
        {
            // クエリ文作成
            StringBuilder sb = new StringBuilder();

            // SELECT [Fax_send_history_id],[Fax_send_year],[Fax_send_month],[Fax_send_day],[Fax_file_name],
            // [Fax_folder_index],[Modified]
            // FROM [SendHistoryManagement] 
            // WHERE convert(date, cast([Fax_send_year] as char(4))+'-'+cast([Fax_send_month] as char(2))+'-'+cast([Fax_send_day] as char(2)), 120) = @SendDate
            DaoUtility.WHERE(
                DaoUtility.FROM(
                    DaoUtility.SELECT(sb)
                    .Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendHistoryId)
                    .Append(CDtTokenCharacter.COMMA)
                    .Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendYear)
                    .Append(CDtTokenCharacter.COMMA)
                    .Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendMonth)
                    .Append(CDtTokenCharacter.COMMA)
                    .Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendDay)
                    .Append(CDtTokenCharacter.COMMA)
                    .Append(CDtCreateSendHistoryManagementTable.Columns.FaxFileName)
                    .Append(CDtTokenCharacter.COMMA)
                    .Append(CDtCreateSendHistoryManagementTable.Columns.FaxFolderIndex)
                    .Append(CDtTokenCharacter.COMMA)
                    .Append(CDtCreateSendHistoryManagementTable.Columns.Modified))
                    .Append(i_shmTable));
            // The Equals operator asks for one exact date, which matches the single date parameter
            // that CreateParameters registers.
            CDtDaoCommandCreaterFax.SetSendDateCondition(DtSearchOperator.Equals, sb);

            // The statement ends with the date condition; there is no ORDER BY.
            return sb.ToString();
        }
        #endregion

        #region 共通メソッド
        /// <summary>
        /// パラメータ（検索条件）を作成
        /// </summary>
        /// <returns>パラメータ</returns>
        /// <history>
        /// 2014/11/02 新規作成
        /// </history>
        protected override Param NewParameters()
        {
            // An empty condition; SendDate must be set by the caller, otherwise it stays at
            // DateTime's default.
            return new Param();
        }

        /// <summary>
        /// データベースアクセスに使用するパラメータの生成とパラメータ名の設定を行う
        /// </summary>
        /// <history>
        /// 2014/11/02 新規作成
        /// </history>
        protected override void CreateParameters()
        {
            // The name must match the placeholder in the appended date condition. It is typed as
            // String because the date is bound as text.
            ParameterAdd(CDtTokenCharacter.PARAMETER + CDtDaoCommandCreaterFax.SENDDATE, DbType.String);
        }

        /// <summary>
        /// パラメータ（検索条件）設定
        /// </summary>
        /// <param name="dbParameters">パラメータの配列</param>
        /// <param name="parameters">パラメータ（検索条件）</param>
        /// <exception cref="ArgumentNullException">パラメータ（検索条件）がnullの場合</exception>
        /// <history>
        /// 2014/11/02 新規作成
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

            // The invariant culture makes the text culture-independent; for example 2 November
            // 2014 becomes 2014-11-02. Any time part of SendDate is ignored.
            dbParameters[0].Value = parameters.SendDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// レコードの読み取り
        /// </summary>
        /// <param name="r">リーダ</param>
        /// <returns>送信情報（ファイル情報）のリスト</returns>
        /// <exception cref="ArgumentNullException">リーダがnullの場合</exception>
        /// <history>
        /// 2010/05/12 新規作成
        /// </history>
        protected override IList<CDtDbmItemInfo> Read(DbDataReader r)
        {
            // A reader is required; null is rejected at once.
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }

            // An empty list, not null, is returned when no row matches the date.
            IList<CDtDbmItemInfo> managementList = new Collection<CDtDbmItemInfo>();

            // Every row is read and mapped.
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
                // Positions follow the SELECT list: id, year, month, day, file name, folder index,
                // Modified. Any change to the column list must be made here too.
                item.FaxSendHistoryId = r.GetInt64(i++);
                item.FaxSendYear = r.GetInt64(i++);
                item.FaxSendMonth = r.GetInt64(i++);
                item.FaxSendDay = r.GetInt64(i++);
                // The file name is read without a NULL check; the column is expected to hold a
                // value.
                item.FaxFileName = r.GetString(i++);
                // The folder index is read as a 32-bit integer, while the date parts above are
                // 64-bit.
                item.FaxFolderIndex = r.GetInt32(i++);

                // Modified is the last column, so nothing else needs adjusting when it is NULL.
                if (false == r.IsDBNull(i))
                {
                    // 送信日データ
                    item.Modified = r.GetDateTime(i++);
                }
                // The list keeps the reader's order.
                managementList.Add(item);
            }
            // The list holds one item for each row that had a history id.
            return managementList;
        }
        #endregion
    }
}
