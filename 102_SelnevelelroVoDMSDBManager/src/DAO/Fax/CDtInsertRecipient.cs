/*
 * Inserts one recipient row into the Recipient table, using one position of the per-recipient
 * lists held in a CDtDbmItemInfo. The caller fills a Param with the item and a list index, and
 * SetDbParameters picks that index from each of five lists. ExecuteDb runs the statement and
 * returns the affected-row count. Column 0 of the table is left out of the column list, the
 * placeholders and the parameters. CDtSelectLastRecipientId can then read FaxRecipientId of the
 * inserted row through last_insert_rowid() on the same connection.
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
    /// ファクス送信状況管理:送信先情報INSERT
    /// </summary>
    public class CDtInsertRecipient
        : CDtAbstractDaoCommand<CDtInsertRecipient.Param, long>
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtInsertRecipient()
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
            sb = DaoUtility.AppendCols(sb, COLUMNES, 1).Append(")");
            // 値
            sb = DaoUtility.VALUES(sb).Append("(");
            // Column names and placeholders both start at index 1, the same start as the loop in
            // CreateParameters, so every placeholder has a parameter. CreateSQL runs from the
            // COMMAND initializer, which is declared after COLUMNES, so the array is already set
            // when it is read.
            sb = DaoUtility.AppendCols(sb, "@", COLUMNES, 1).Append(" )");
            return sb.ToString();
        }
        #endregion

        #region 基底クラスのメソッドの実装
        /// <summary>
        /// DbCommand にパラメータを設定します。
        /// </summary>
        protected override void CreateParameters()
        {
            // The loop starts at 1 to skip column 0. Parameters are added in column order, and
            // SetDbParameters depends on that order because it writes by position.
            for (int i = 1; i < COLUMNES.Length; i++)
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

            // The affected-row count from ExecuteNonQuery is returned widened to long.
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
            // Each list is read at Index only when it is long enough; otherwise an empty string is
            // bound. Example: Index 2 with a name list of two entries gives Count 2 > 2, which is
            // false, so the name is stored empty. The five values go to columns 1 onward in this
            // order.
            dbParameters[i++].Value = (parameters.Item.FaxRecipientNumberList.Count > parameters.Index) ? parameters.Item.FaxRecipientNumberList[parameters.Index] : string.Empty;
            dbParameters[i++].Value = (parameters.Item.FaxRecipientNameList.Count > parameters.Index) ? parameters.Item.FaxRecipientNameList[parameters.Index] : string.Empty;
            dbParameters[i++].Value = (parameters.Item.FaxRecipientCompanyList.Count > parameters.Index) ? parameters.Item.FaxRecipientCompanyList[parameters.Index] : string.Empty;
            dbParameters[i++].Value = (parameters.Item.FaxRecipientDepartmentList.Count > parameters.Index) ? parameters.Item.FaxRecipientDepartmentList[parameters.Index] : string.Empty;
            // The protocol list falls back to 0L instead of an empty string.
            dbParameters[i++].Value = (parameters.Item.FaxRecipientProtocolList.Count > parameters.Index) ? parameters.Item.FaxRecipientProtocolList[parameters.Index] : 0L;
        }

        /// <summary>
        /// DbCommandに設定するパラメータ構造体を作成します。
        /// </summary>
        /// <returns>構造体を取得します。</returns>
        protected override Param NewParameters()
        {
            // Unlike the item-based commands, this one returns a new, empty Param for the caller
            // to fill with Item and Index.
            return new Param();
        }
        #endregion

        /// <summary>
        /// INSERT用のパラメータ
        /// メソッドを実装するクラスで、必要に応じて使ってください。
        /// </summary>
        public class Param
        {
            /// <summary>
            /// Must be set before execution, because SetDbParameters reads its lists directly.
            /// </summary>
            public CDtDbmItemInfo Item
            {
                get;
                set;
            }
            /// <summary>
            /// Zero-based position into every recipient list. When the index is past the end of a
            /// list, that column gets its fallback value.
            /// </summary>
            public int Index
            {
                get;
                set;
            }
        }

        // コラム情報を保持する構造体の配列
        private static readonly string[] COLUMNES = CDtCreateRecipientTable.COLUMNES;
        // データベースタイプ
        private static readonly DbType[] COLUMNES_TYPE = CDtCreateRecipientTable.COLUMNES_TYPE;
        // COMMAND文の生成
        private static readonly string COMMAND = CreateSQL("Recipient");
    }
}
