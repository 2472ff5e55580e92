/*
 * Builds a DELETE that removes every RecipientManagement row whose FaxSendHistoryId equals one
 * parameter, and binds that parameter from a CDtDbmItemInfo. The text is built once, when the type
 * initializes, and CommandText hands it out for every run. CreateParameters declares the single
 * parameter, named after the FaxSendHistoryId column, and SetDbParameters fills it at index 0
 * before each execution. NewParameters returns null, so the caller has to supply its own item.
 */
using System;
using System.Data.Common;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.Fax;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>
    /// ファクス送信状況管理 : DELETE処理
    /// </summary>
    public class CDtDeleteRecipientManagement
        : CDtDaoCommandNonQuery<CDtDbmItemInfo>
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtDeleteRecipientManagement()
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
        /// <param name="i_table">DELETE対象テーブル</param>
        /// <returns>生成したSQL文</returns>
        internal static string CreateSQL(string i_table)
        {
            // The DELETE and WHERE helpers extend one builder, and the condition is appended after
            // them as column=@column. The placeholder is therefore the column name with an @
            // prefix, which is exactly the name CreateParameters registers.
            StringBuilder sb = DaoUtility.WHERE(DaoUtility.DELETE(new StringBuilder(), i_table));

            sb.Append(CDtCreateRecipientManagementTable.Columns.FaxSendHistoryId)
                .Append("=@")
                .Append(CDtCreateRecipientManagementTable.Columns.FaxSendHistoryId);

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
            // No default item is created. SetDbParameters throws ArgumentNullException when it
            // receives null, so callers must always pass a filled CDtDbmItemInfo.
            return null;
        }

        /// <summary>
        /// DbCommand にパラメータを設定します。
        /// </summary>
        protected override void CreateParameters()
        {
            // FaxSendHistoryId
            this.ParameterAdd(
                "@" + CDtCreateRecipientManagementTable.Columns.FaxSendHistoryId,
                CDtCreateRecipientManagementTable.COLUMNES_TYPE[0]);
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

            // Only the history id is taken from the item. An id with no matching rows deletes
            // nothing, and rows with other ids are left untouched.
            dbParameters[0].Value = parameters.FaxSendHistoryId;
        }
        #endregion

        // DELETE文
        private static readonly string COMMAND = CreateSQL("RecipientManagement");
    }
}
