/*
 * Fills missing search values for folders, documents and annotations in one call. ExecuteInnerTran
 * connects the three null-only commands to the given connection, executes them in that order and
 * sums their results. The command's own CommandText is empty, because all work happens through the
 * nested commands. Any exception is logged and turns the result into -1.
 */
using System;
using System.Data.Common;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    using Exception = System.Exception;
    /// <summary>【C】
    /// [概  要] 管理情報の設定を更新するDbCommandの取得クラス。
    /// [責  務] 属性情報を更新するSQLを組み立てる。
    /// </summary>
    public class CDtUpdateNullSColumn : CDtDaoCommandNonQuery {
        #region ログ
        /// <summary>ログ</summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();
        #endregion

        /// <summary>
        /// The three nested commands live as long as this object and are connected again on each
        /// ExecuteInnerTran.
        /// </summary>
        private CDtUpdateNullFolderSColumn m_fld = new CDtUpdateNullFolderSColumn();
        private CDtUpdateNullDocSColumn m_doc = new CDtUpdateNullDocSColumn();
        private CDtUpdateNullAnnotationSColumn m_ano = new CDtUpdateNullAnnotationSColumn();

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtUpdateNullSColumn()
            : base(false) { }

        /// <summary>コマンド</summary>
        public override string CommandText { get { return ""; } }

        /// <summary>
        /// [cMethod]
        /// [機  能] トランザクション中の実行関数
        /// </summary>
        protected internal override int ExecuteInnerTran(DbConnection con) {
            if (con == null) throw new ArgumentNullException("con");
            string a_myName = this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(a_myName, "DbName : {0}", this.DbName);
            // -1 signals failure. It becomes 0 only once all three commands are connected.
            int iRet = -1;
            try {
                using (InternalConnectedCmd(con, m_fld)) {
                    using (InternalConnectedCmd(con, m_doc)) {
                        using (InternalConnectedCmd(con, m_ano)) {
                            //出力とか無視
                            iRet = 0;
                            // Each result is added to the total. For example, results of 2, 5 and
                            // 0 return 7.
                            iRet += this.InternalExecuteParam(m_fld);
                            iRet += this.InternalExecuteParam(m_doc);
                            iRet += this.InternalExecuteParam(m_ano);
                        }
                    }
                }
            } catch (Exception e) {
                s_log.LogErrorException(e);
                // Any partial sum is discarded, so an exception returns -1 even if earlier
                // commands already ran.
                iRet = -1;
            } finally {
                s_log.LogLocalFunctionEnd(a_myName, "DbName : {0}", this.DbName);
            }
            return iRet;
        }

    }
}
