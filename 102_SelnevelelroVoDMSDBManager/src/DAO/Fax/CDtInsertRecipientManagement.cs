/*
 * Inserts one link row into RecipientManagement that ties a send history id to a recipient id.
 * Every column of the table, from index 0, is listed and bound to a parameter named after the
 * column. The values come from the two long properties of Param, and ExecuteDb returns the
 * affected-row count. CDtDeleteRecipientManagement and CDtDeleteSendHistory later remove these
 * rows by history id, and CDtInsertSendHistorySummary reads them through its subquery.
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
    /// ファクス送信状況管理:送信先情報
    /// </summary>
    public class CDtInsertRecipientManagement
        : CDtAbstractDaoCommand<CDtInsertRecipientManagement.Param, long>
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtInsertRecipientManagement()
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
            sb = DaoUtility.AppendCols(sb, COLUMNES, 0).Append(")");
            // 値
            sb = DaoUtility.VALUES(sb).Append("(");
            // Columns and placeholders start at 0, the same start as CreateParameters. COMMAND is
            // initialized after COLUMNES, so CreateSQL sees a filled array.
            sb = DaoUtility.AppendCols(sb, "@", COLUMNES, 0).Append(" )");
            return sb.ToString();
        }
        #endregion

        #region 基底クラスのメソッドの実装
        /// <summary>
        /// DbCommand にパラメータを設定します。
        /// </summary>
        protected override void CreateParameters()
        {
            // Registers one parameter for each column, in column order.
            for (int i = 0; i < COLUMNES.Length; i++)
            {
                this.ParameterAdd("@" + COLUMNES[i], COLUMNES_TYPE[i]);
            }
        }

        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        /// <param name="cmd">DbCommand</param>
        /// <returns>戻り値</returns>
        protected internal override long ExecuteDb(DbCommand cmd)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException("cmd");
            }

            // Returns the affected-row count as long.
            return cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// DbCommandに設定するパラメータを設定します。
        /// </summary>
        /// <param name="dbParameters">パラメータ</param>
        /// <param name="parameters">DbCommandに対して設定する値を格納した内部定義パラメータです。</param>
        protected override void SetDbParameters(DbParameterCollection dbParameters, Param parameters)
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
            // Values are assigned by position: the history id goes to the first parameter and the
            // recipient id to the second. The table's first two columns must keep that order.
            dbParameters[i++].Value = parameters.SendHistoryId;
            dbParameters[i++].Value = parameters.RecipientId;
        }

        /// <summary>
        /// DbCommandに設定するパラメータ構造体を作成します。
        /// </summary>
        /// <returns>構造体を取得します。</returns>
        protected override Param NewParameters()
        {
            // A new Param starts with both ids at 0, and they stay 0 unless the caller sets them.
            return new Param();
        }
        #endregion


        /// <summary>
        /// INSERT用のパラメータ
        /// </summary>
        public class Param
        {
            /// <summary>
            /// Bound to the first column.
            /// </summary>
            public long SendHistoryId
            {
                get;
                set;
            }
            /// <summary>
            /// Bound to the second column.
            /// </summary>
            public long RecipientId
            {
                get;
                set;
            }
        }

        // コラム情報を保持する構造体の配列
        private static readonly string[] COLUMNES = CDtCreateRecipientManagementTable.COLUMNES;
        // データベースタイプ
        private static readonly DbType[] COLUMNES_TYPE = CDtCreateRecipientManagementTable.COLUMNES_TYPE;
        // COMMAND文の生成
        private static readonly string COMMAND = CreateSQL("RecipientManagement");
    }
}
