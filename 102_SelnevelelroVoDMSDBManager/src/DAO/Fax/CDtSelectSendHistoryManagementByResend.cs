/*
 * Loads the send-history management records that other management rows with a given send date name
 * as their source. The statement selects management rows whose id appears in a subquery of
 * non-NULL source ids from rows that meet the send-date condition. CreateSQL builds it once into
 * COMMAND and relies on CDtDaoCommandCreaterFax for the date condition and for the parameter name.
 * The date from Param is passed as a yyyy-MM-dd string, and Read collects every returned row into
 * a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using Selnevel.elroVo.DMS.DBManager.Fax;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.Def;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>
    /// Send History Managementテーブルの検索（再送）クラス
    /// </summary>
    public class CDtSelectSendHistoryManagementByResend : CDtDaoCommandQuery<CDtSelectSendHistoryManagementByResend.Param, IList<CDtDbmItemInfo>>
    {
        #region フィールド
        /// <summary>再送元の履歴を条件とするコマンド</summary>
        private static readonly string COMMAND = CreateSQL(CDtCreateSendHistoryManagementTable.TABLE_NAME);
        #endregion

        #region クラス定義
        /// <summary>
        /// 検索条件
        /// </summary>
        /// <history>
        /// 2016/04/13 新規作成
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
        /// 2013/10/31 障害№81の対応に伴い，送信データ取得の高速化を実施
        /// </history>
        public CDtSelectSendHistoryManagementByResend() : base(false)
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// データベースアクセスに使用するコマンド
        /// </summary>
        /// <history>
        /// 2013/10/31 障害№81の対応に伴い，送信データ取得の高速化を実施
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
        /// 2013/10/31 障害№81の対応に伴い，送信データ取得の高速化を実施
        /// </history>
        internal static string CreateSQL(string i_shmTable)
        {
            // クエリ文作成
            StringBuilder sb = new StringBuilder();

            // SELECT [Fax_send_history_id],[Fax_send_year],[Fax_send_month],[Fax_send_day],[Fax_file_name],
            // [Fax_folder_index],[Modified]
            // FROM [SendHistoryManagement]
            // WHERE [Fax_send_history_id] IN 
            // (SELECT [Fax_source_send_history_id] FROM [SendHistoryManagement]
            // WHERE [Fax_source_send_history_id] IS NOT NULL
            // AND   (送信日付の条件))
            DaoUtility.AND(
                DaoUtility.NOT_NULL(
                    DaoUtility.WHERE(
                        DaoUtility.FROM(
                            DaoUtility.SELECT(
                                DaoUtility.IN(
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
                                            .Append(i_shmTable))
                                        .Append(CDtCreateSendHistoryManagementTable.Columns.FaxSendHistoryId))
                                    .Append(CDtTokenCharacter.BRACKET_BEGIN))
                                .Append(CDtCreateSendHistoryManagementTable.Columns.FaxSourceSendHistoryId))
                            .Append(i_shmTable))
                        .Append(CDtCreateSendHistoryManagementTable.Columns.FaxSourceSendHistoryId)));
            // 送信日付の条件を指定
            CDtDaoCommandCreaterFax.SetSendDateCondition(DtSearchOperator.Equals, sb);

            // Closes the bracket opened before the subquery. It must come after the date
            // condition, so that the condition is part of the inner WHERE and filters the source
            // rows, not the returned ones.
            sb.Append(CDtTokenCharacter.BRACKET_END);

            // The finished text selects the source rows, not the rows that carry the source id.
            return sb.ToString();
        }
        #endregion

        #region 共通メソッド
        /// <summary>
        /// パラメータ（検索条件）を作成
        /// </summary>
        /// <returns>パラメータ</returns>
        /// <history>
        /// 2016/04/13 新規作成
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
        /// 2016/04/13 新規作成
        /// </history>
        protected override void CreateParameters()
        {
            // The parameter name comes from CDtDaoCommandCreaterFax, the same class that writes
            // the date condition in CreateSQL, and it has to match the placeholder there. The type
            // is String because the date is bound as text.
            ParameterAdd(CDtTokenCharacter.PARAMETER + CDtDaoCommandCreaterFax.SENDDATE, DbType.String);
        }

        /// <summary>
        /// パラメータ（検索条件）設定
        /// </summary>
        /// <param name="dbParameters">パラメータの配列</param>
        /// <param name="parameters">パラメータ（検索条件）</param>
        /// <exception cref="ArgumentNullException">パラメータ（検索条件）がnullの場合</exception>
        /// <history>
        /// 2016/04/13 新規作成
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

            // Formatted with the invariant culture so the text is always in the form 2016-04-13
            // for 13 April 2016, whatever the machine's culture. The time of day is dropped.
            dbParameters[0].Value = parameters.SendDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// レコードの読み取り
        /// </summary>
        /// <param name="r">リーダ</param>
        /// <returns>送信情報（ファイル情報）のリスト</returns>
        /// <exception cref="ArgumentNullException">リーダがnullの場合</exception>
        /// <history>
        /// 2013/10/31 新規作成
        /// </history>
        protected override IList<CDtDbmItemInfo> Read(DbDataReader r)
        {
            // A reader is required; null is rejected at once.
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }

            // An empty list, not null, is returned when no row qualifies.
            IList<CDtDbmItemInfo> managementList = new Collection<CDtDbmItemInfo>();

            // Every row is read, unlike the single-record lookups.
            while (r.Read())
            {
                // ファイル履歴IDでNullのものは受け付けない
                int i = 0;
                // A row with a NULL id is skipped rather than ending the loop, so the rows after
                // it are still returned.
                if (r.IsDBNull(i))
                {
                    // The index is reset for each row, so skipping a row needs no other clean-up.
                    continue;
                }

                // A new item is created for each row, so no values carry over between rows.
                CDtDbmItemInfo item = new CDtDbmItemInfo();
                // Columns are read by position in SELECT order: id, year, month, day, file name,
                // folder index, Modified. Any change to the SELECT list must be made here too.
                item.FaxSendHistoryId = r.GetInt64(i++);
                // The year, month and day are read as 64-bit integers; each typed getter has to
                // suit the column's stored type.
                item.FaxSendYear = r.GetInt64(i++);
                item.FaxSendMonth = r.GetInt64(i++);
                item.FaxSendDay = r.GetInt64(i++);
                // The file name is read without a NULL check; the column is expected to hold a
                // value.
                item.FaxFileName = r.GetString(i++);
                // The folder index is read as a 32-bit integer, unlike the 64-bit date parts.
                item.FaxFolderIndex = r.GetInt32(i++);

                // Modified is the last column, so nothing else needs adjusting when it is NULL;
                // the item keeps its initial value.
                if (false == r.IsDBNull(i))
                {
                    item.Modified = r.GetDateTime(i++);
                }
                // Rows are added in the order the reader returns them; the SQL has no ORDER BY, so
                // that order is whatever the database gives.
                managementList.Add(item);
            }
            // The list is returned once the reader is exhausted.
            return managementList;
        }
        #endregion
    }
}
