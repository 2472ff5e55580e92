/*
 * Inserts one SendHistoryManagement row holding the send date parts, folder index, file name,
 * Modified value and job id from a CDtDbmItemInfo. The table's first two columns are left out of
 * both the column list and the parameters. After this insert, CDtSelectLastSendHistoryId can read
 * FaxSendHistoryId of the new row through last_insert_rowid() on the same connection.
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
    /// ファクス送信状況管理:送信履歴管理情報
    /// </summary>
    public class CDtInsertSendHistoryManagement
        : CDtDaoCommandNonQuery<CDtDbmItemInfo>
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtInsertSendHistoryManagement()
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
        /// <param name="i_table">INSERT対象テーブル</param>
        /// <returns>生成したSQL文</returns>
        internal static string CreateSQL(string i_table)
        {
            // INSERT文
            StringBuilder sb = DaoUtility.INSERT(new StringBuilder(), i_table).Append("(");
            // 列名
            sb = DaoUtility.AppendCols(sb, COLUMNES, 2).Append(")");
            // 値
            sb = DaoUtility.VALUES(sb).Append("(");
            // Both lists start at index 2, the same start as the loop in CreateParameters. COMMAND
            // is initialized after COLUMNES, so the array is set here.
            sb = DaoUtility.AppendCols(sb, "@", COLUMNES, 2).Append(" )");

            return sb.ToString();
        }
        #endregion

        #region 基底クラスのメソッドの実装
        /// <summary>
        /// DbCommand にパラメータを設定します。
        /// </summary>
        protected override void CreateParameters()
        {
            // Starting at 2 keeps the parameter positions aligned with the placeholders.
            for (int i = 2; i < COLUMNES.Length; i++)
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
            // Seven values, bound by position, fill the columns from index 2 onward. This command
            // supplies no values for columns 0 and 1.
            dbParameters[i++].Value = parameters.FaxSendYear;
            dbParameters[i++].Value = parameters.FaxSendMonth;
            dbParameters[i++].Value = parameters.FaxSendDay;
            dbParameters[i++].Value = parameters.FaxFolderIndex;
            dbParameters[i++].Value = parameters.FaxFileName;
            dbParameters[i++].Value = parameters.Modified;
            dbParameters[i++].Value = parameters.FaxJhdId;
        }

        /// <summary>
        /// DbCommandに設定するパラメータ構造体を作成します。
        /// </summary>
        /// <returns>構造体を取得します。</returns>
        protected override CDtDbmItemInfo NewParameters()
        {
            // No default item is created. Callers must pass their own CDtDbmItemInfo.
            return null;
        }
        #endregion

        // コラム情報を保持する構造体の配列
        private static readonly string[] COLUMNES = CDtCreateSendHistoryManagementTable.COLUMNES;
        // データベースタイプ
        private static readonly DbType[] COLUMNES_TYPE = CDtCreateSendHistoryManagementTable.COLUMNES_TYPE;
        // COMMAND文の生成
        private static readonly string COMMAND = CreateSQL("SendHistoryManagement");
    }
}
