/*
 * Rebuilds the search column of every Folder row. The query selects each folder's id and leaf
 * name, and Read normalizes the name with CIwString.ToSearchNormalize and executes one
 * CDtUpdateFolderSColumn per row. m_con holds the connection last passed to ExecuteInnerTran or
 * ConnectedCommand, and Read uses it for the inner update, so one of those must run first. The
 * return value is the number of rows updated.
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
    public class CDtUpdateAllFolderSColumn : CDtDaoCommandQuery<int>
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
            .Append(CDtCreateFolderTable.Columns.FolderId).Append(",").Append(CDtCreateFolderTable.Columns.FileLeafName)
            ).Append("Folder").ToString();
        #endregion

        /// <summary>
        /// Shared between the two connection hooks and Read. It is replaced whenever either hook is
        /// called.
        /// </summary>
        private DbConnection m_con;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtUpdateAllFolderSColumn()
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
                // Created once and reused; each row only replaces FolderId and S_FileLeafName
                // before execution.
                using (var a_cmd = new CDtUpdateFolderSColumn()) {
                    using (InternalConnectedCmd(m_con, a_cmd)) {
                        while (r.Read()) {
                            int a_num = 0;
                            // Ordinal 0 is FolderId read as a 64-bit integer and ordinal 1 is the
                            // leaf name, matching the order of the SELECT list.
                            a_cmd.Parameters.FolderId = r.GetInt64(a_num++);
                            a_cmd.Parameters.S_FileLeafName = CIwString.ToSearchNormalize(r.GetString(a_num++));
                            InternalExecuteParam(a_cmd);
                            // The count is returned, and it is also logged in the finally block if
                            // a later row throws.
                            a_data++;
                        }
                    }

                }
                return a_data;
            } finally {
                s_log.LogLocalFunctionEnd(a_myName, "ret={0} - DbName : {1}", a_data, this.DbName);
            }
        }
    }
}
