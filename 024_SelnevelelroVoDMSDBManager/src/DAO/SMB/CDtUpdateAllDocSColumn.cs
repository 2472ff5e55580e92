/*
 * Rebuilds the search columns of every Document row. The query selects each document's id, leaf
 * name and extension. Read walks that result, normalizes both strings with
 * CIwString.ToSearchNormalize and executes one CDtUpdateDocSColumn per row. ExecuteInnerTran and
 * ConnectedCommand store their connection in m_con, and the inner update runs on that same
 * connection, so one of them must run before Read. Read returns the number of rows it updated.
 */
using System;
using System.Linq;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using Selnevel.iW.Common.Library.IO;
using System.Data.Common;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// [cClass]
    /// [概  要] 管理情報の設定を更新するDbCommandの取得クラス。
    /// [責  務] 属性情報を更新するSQLを組み立てる。
    /// </summary>
    public class CDtUpdateAllDocSColumn : CDtDaoCommandQuery<int>
    {
        #region ログ
        /// <summary>ログ</summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();
        #endregion

        #region SQL文定義

        /// <summary>コマンド</summary>
        public override string CommandText
        {
            get
            {
                return COMMAND;
            }
        }

        /// <summary>SQL</summary>
        private static readonly string COMMAND = DaoUtility.FROM(
            DaoUtility.SELECT(new StringBuilder())
            .Append(CDtCreateDocTable.Columns.DocumentId).Append(",").Append(CDtCreateDocTable.Columns.FileLeafName).Append(",")
            .Append(CDtCreateDocTable.Columns.FileExtension)
            ).Append("Document").ToString();
        #endregion

        /// <summary>
        /// Set by ExecuteInnerTran or ConnectedCommand and overwritten on each call. Read connects
        /// its update command to it, so it is still null if Read runs before either of them.
        /// </summary>
        private DbConnection m_con;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtUpdateAllDocSColumn()
            : base(false)
        { }

        /// <summary>
        /// [cMethod]
        /// [機  能] トランザクション中の実行関数
        /// </summary>
        protected internal override int ExecuteInnerTran(DbConnection con) {
            m_con = con;
            return base.ExecuteInnerTran(m_con);
        }

        /// <summary>
        /// [cMethod]
        /// [機  能] コネクション初期済み
        /// </summary>
        protected internal override DisposableCommand ConnectedCommand(DbConnection con) {
            m_con = con;
            return base.ConnectedCommand(m_con);
        }

        /// <summary>
        /// [cMethod]
        /// [機  能] 読み込んだ行ごとに検索用列を更新する
        /// </summary>
        protected override int Read(DbDataReader r) {
            if (r == null) throw new ArgumentNullException("r");
            string a_myName = this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(a_myName, "DbName : {0}", this.DbName);
            int a_data = 0;
            try {
                // One update command serves every row; only its parameter values change per row.
                // It is disposed once the reader is exhausted or an exception leaves the loop.
                using (var a_cmd = new CDtUpdateDocSColumn()) {
                    using (InternalConnectedCmd(m_con, a_cmd)) {
                        while (r.Read()) {
                            int a_num = 0;
                            // Ordinals follow the SELECT list: 0 is DocumentId read as a 64-bit
                            // integer, 1 is FileLeafName and 2 is FileExtension. Reordering the
                            // query means reordering these reads.
                            a_cmd.Parameters.DocumentId = r.GetInt64(a_num++);
                            a_cmd.Parameters.S_FileLeafName = CIwString.ToSearchNormalize(r.GetString(a_num++));
                            a_cmd.Parameters.S_FileExtension = CIwString.ToSearchNormalize(r.GetString(a_num++));
                            InternalExecuteParam(a_cmd);
                            // Counts executed updates, so an empty result returns 0.
                            a_data++;
                        }
                    }

                }
                return a_data;
            } finally {
                // Runs on success and on exception, so the log shows how many rows were updated
                // before a failure.
                s_log.LogLocalFunctionEnd(a_myName, "ret={0} - DbName : {1}", a_data, this.DbName);
            }
        }
    }
}
