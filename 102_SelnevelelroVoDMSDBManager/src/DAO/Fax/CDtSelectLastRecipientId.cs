/*
 * Returns FaxRecipientId of the Recipient row inserted last on the current connection, using
 * SQLite's last_insert_rowid(). The query must run on the same connection right after
 * CDtInsertRecipient. Any insert in between, into any table, changes last_insert_rowid().
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>
    /// ファクス送信状況管理:最後に挿入した送信先IDの取得
    /// </summary>
    public class CDtSelectLastRecipientId
        : CDtDaoCommandQuery<long?>
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSelectLastRecipientId()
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
        /// <param name="i_table">SELECT対象テーブル</param>
        /// <returns>生成したSQL文</returns>
        internal static string CreateSQL(string i_table)
        {
            StringBuilder sb = DaoUtility.SELECT(new StringBuilder()).Append(CDtCreateRecipientTable.Columns.FaxRecipientId);
            sb = DaoUtility.FROM(sb).Append(i_table);
            // The row is matched by ROWID. If the last insert went into another table, the rowid
            // can point at an unrelated Recipient row or at none.
            sb = DaoUtility.WHERE(sb).Append("ROWID = last_insert_rowid()");

            return sb.ToString();
        }
        #endregion

        #region 基底クラスのメソッドの実装
        /// <summary>
        /// 指定したDbDataReaderからスキーマを読み込みます。
        /// </summary>
        /// <param name="r">DbDataReader</param>
        /// <returns>読み込んだスキーマを格納する構造体です。</returns>
        protected override long? Read(DbDataReader r)
        {
            if (r == null)
            {
                throw new ArgumentNullException("r");
            }

            // No matching row, or a NULL id, gives null.
            if (r.Read())
            {
                int col_start = 0;
                if (r.IsDBNull(col_start))
                {
                    return null;
                }
                else
                {
                    return r.GetInt64(col_start);
                }
            }
            return null;
        }
        #endregion

        // COMMAND文の生成
        private static readonly string COMMAND = CreateSQL("Recipient");
    }
}
