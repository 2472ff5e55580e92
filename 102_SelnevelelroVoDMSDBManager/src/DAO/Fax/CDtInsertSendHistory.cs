/*
 * Inserts one SendHistory row from the document-level fields of a CDtDbmItemInfo. CreateSQL and
 * CreateParameters walk the same COLUMNES array from index 0, so every column is listed and gets a
 * parameter named after it. SetDbParameters then fills those parameters by position. The history
 * id is taken from the item rather than generated here, and CDtDeleteSendHistory later removes the
 * row by that id.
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
    /// ファクス送信状況管理:送信履歴情報
    /// </summary>
    public class CDtInsertSendHistory
        : CDtDaoCommandNonQuery<CDtDbmItemInfo>
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtInsertSendHistory()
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
            // Placeholders start at 0, like the column list and CreateParameters. COMMAND is
            // declared after COLUMNES, so the array is set when this runs.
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
            // Registers one parameter per column, in column order.
            for (int i = 0; i < COLUMNES.Length; i++)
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
            // Twelve values are bound by position, and their order has to follow COLUMNES in
            // CDtCreateSendHistoryTable. If two of these lines are swapped, the values land in the
            // wrong columns.
            dbParameters[i++].Value = parameters.FaxSendHistoryId;
            dbParameters[i++].Value = parameters.FaxDocumentName;
            dbParameters[i++].Value = parameters.FaxUserName;
            dbParameters[i++].Value = parameters.FaxPrinterName;
            dbParameters[i++].Value = parameters.FaxCoverSheetCount;
            dbParameters[i++].Value = parameters.FaxDataCount;
            dbParameters[i++].Value = parameters.FaxCoverSheetType;
            dbParameters[i++].Value = parameters.FaxSendTime;
            dbParameters[i++].Value = parameters.FaxCompletionTime;
            dbParameters[i++].Value = parameters.FaxMachineName;
            dbParameters[i++].Value = parameters.FaxImageSize;
            dbParameters[i++].Value = parameters.FaxLineName;
        }

        /// <summary>
        /// DbCommandに設定するパラメータ構造体を作成します。
        /// </summary>
        /// <returns>構造体を取得します。</returns>
        protected override CDtDbmItemInfo NewParameters()
        {
            // No default item is created. A null item passed to SetDbParameters ends in
            // ArgumentNullException.
            return null;
        }
        #endregion

        // コラム情報を保持する構造体の配列
        private static readonly string[] COLUMNES = CDtCreateSendHistoryTable.COLUMNES;
        // データベースタイプ
        private static readonly DbType[] COLUMNES_TYPE = CDtCreateSendHistoryTable.COLUMNES_TYPE;
        // COMMAND文の生成
        private static readonly string COMMAND = CreateSQL("SendHistory");
    }
}
