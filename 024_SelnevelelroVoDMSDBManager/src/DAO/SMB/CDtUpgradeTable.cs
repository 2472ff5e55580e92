/*
 * Upgrades an existing database schema in two stages. ExecuteInnerTran first asks m_need whether
 * an upgrade is needed. If it is, it adds columns through m_add and then, inside one ReadCommitted
 * transaction, fills the search columns of folders, documents and annotations. It then calls
 * upgaradeExcludeFolder, which adds columns to Folder, TempFolder and Thumbnail when the
 * m_needExclude check passes. That method also stamps thumbnails whose Created equals '0' with the
 * current file time. Errors in either stage are logged and return -1.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using Selnevel.elroVo.DMS.DBManager.SMB;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    using Exception = System.Exception;
    /// <summary>
    /// [cClass]
    /// [概  要] 管理情報の設定を更新するDbCommandの取得クラス。
    /// [責  務] 属性情報を更新するSQLを組み立てる。
    /// </summary>
    public class CDtUpgradeTable : CDtDaoCommandNonQuery
    {
        #region ログ
        /// <summary>ログ</summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();
        #endregion

        /// <summary>
        /// Fixed sub-commands for the first stage. Each is connected to the caller's connection
        /// only while its step runs.
        /// </summary>
        private CDtNeedUpgradeTable m_need = new CDtNeedUpgradeTable();
        private CDtAddColumn m_add = new CDtAddColumn();
        private CDtUpdateAllFolderSColumn m_fld = new CDtUpdateAllFolderSColumn();
        private CDtUpdateAllDocSColumn m_doc = new CDtUpdateAllDocSColumn();
        private CDtUpdateAllAnnotationSColumn m_ano = new CDtUpdateAllAnnotationSColumn();

        private CDtNeedUpgradeTable m_needExclude = new CDtNeedUpgradeTable();
        /// <summary>
        /// Built anew on each upgaradeExcludeFolder run once m_needExclude passes; null before
        /// that.
        /// </summary>
        private CDtAddSpecifiedColumn m_addFolder = null;
        private CDtAddSpecifiedColumn m_addTempFolder = null;
        private CDtAddSpecifiedColumn m_addThumbnail = null;

        /// <summary>
        /// Created inside upgaradeExcludeFolder with its query, column arrays and delegate.
        /// </summary>
        private CDtUpdateSpecifiedColumn m_updateThumbnail = null;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtUpgradeTable()
            : base(false)
        { }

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
            // Sums the results of the three fill commands. It is only logged, not returned.
            int a_name = 0;
            int ret = -1;
            try {
                using (InternalConnectedCmd(con, m_need)) {
                    // m_need's result is used as a condition. When it is false, the first stage is
                    // skipped and execution goes straight to upgaradeExcludeFolder.
                    if (InternalExecuteParam(m_need)) {
                        ret = 0;
                        using (InternalConnectedCmd(con, m_add)) {
                            // Runs before the transaction is opened, so the columns are added
                            // before the fills use them.
                            this.InternalExecuteParam(m_add);
                        }
                        // The three fills commit together. If any of them throws, the transaction
                        // is disposed without Commit, and ADO.NET rolls it back.
                        using (var a_tran = con.BeginTransaction(IsolationLevel.ReadCommitted)) {
                            using (InternalConnectedCmd(con, m_fld)) {
                                using (InternalConnectedCmd(con,m_doc)) {
                                        using (InternalConnectedCmd(con,m_ano)) {
                                            //出力とか無視
                                            a_name += this.InternalExecuteParam(m_fld);
                                            a_name += this.InternalExecuteParam(m_doc);
                                            a_name += this.InternalExecuteParam(m_ano);
                                            // Reached only after folders, documents and
                                            // annotations have all run.
                                            a_tran.Commit();
                                        }
                                }
                            }
                        }
                    }
                }
                // Overwrites ret, so the method returns the second stage's result whether or not
                // the first stage ran. That result is 0 when m_needExclude passed and every step
                // finished, and -1 when it did not pass.
                ret = upgaradeExcludeFolder(con);
            }  catch (Exception e) {
                s_log.LogErrorException(e);
                // Any exception from either stage ends here and is returned as -1.
                ret = -1;
            }
            finally {
                s_log.LogLocalFunctionEnd(a_myName, "DbName : {0}, data count : {1}", DbName,a_name);
            }
            return ret;
        }

        /// <summary>
        /// Second stage, guarded by m_needExclude. It adds columns to Folder, TempFolder and
        /// Thumbnail, then sets missing thumbnail dates in a transaction. It returns -1 unless the
        /// check passes and no step throws, and its a_name counts only the thumbnail rows updated.
        /// </summary>
        private int upgaradeExcludeFolder(DbConnection con) {
            if (con == null) throw new ArgumentNullException("con");
            string a_myName = this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            s_log.LogLocalFunctionStart(a_myName, "DbName : {0}", this.DbName);
            int a_name = 0;
            int ret = -1;
            try {
                // The check is configured with the CrawlState column name before it is connected
                // and executed.
                m_needExclude.NeedColunmsName = CDtCreateFolderTable.Columns.CrawlState.ToString();
                using (InternalConnectedCmd(con,m_needExclude)) {
                    if (InternalExecuteParam(m_needExclude)) {
                        ret = 0;
                        //Folder,TempFolderの管理情報と空白を追加
                        {
                            // Folder and TempFolder get the same column set, from
                            // CDtCreateFolderTable.SQL_COLUMNES with the argument 8. Each command
                            // is built, connected, executed and released in turn.
                            var a_addFolderCommand = CDtAddSpecifiedColumn.CreateQuery("Folder", CDtCreateFolderTable.SQL_COLUMNES, 8);
                            m_addFolder = new CDtAddSpecifiedColumn(a_addFolderCommand);
                            using(InternalConnectedCmd(con,m_addFolder)) {
                                this.InternalExecuteParam(m_addFolder);
                            }
                            var a_addTempFolderCommand = CDtAddSpecifiedColumn.CreateQuery("TempFolder", CDtCreateFolderTable.SQL_COLUMNES, 8);
                            m_addTempFolder = new CDtAddSpecifiedColumn(a_addTempFolderCommand);
                            using(InternalConnectedCmd(con,m_addTempFolder)) {
                                this.InternalExecuteParam(m_addTempFolder);
                            }
                        }
                        //ThumbNailの管理情報と空白を追加
                        {
                            // Same pattern for Thumbnail, with
                            // CDtCreateThumbnailTable.SQL_COLUMNES and the argument 3.
                            var a_addThumbnailCommand = CDtAddSpecifiedColumn.CreateQuery("Thumbnail", CDtCreateThumbnailTable.SQL_COLUMNES, 3);
                            m_addThumbnail = new CDtAddSpecifiedColumn(a_addThumbnailCommand);
                            using (InternalConnectedCmd(con,m_addThumbnail)) {
                                this.InternalExecuteParam(m_addThumbnail);
                            }
                        }
                        //作成されていないThumbailの日付を設定する
                        {
                            // Only Created is set. a_list {3} makes CreateParameters declare a
                            // single parameter from entry 3 of COLUMNES and COLUMNES_TYPE.
                            var a_columns = new string[]{CDtCreateThumbnailTable.Columns.Created.ToString()};
                            var a_list = new int[]{3};
                            var a_where = new StringBuilder();
                            // The condition compares Created with the literal '0' and uses no
                            // parameter.
                            DaoUtility.WHERE(a_where).Append(CDtCreateThumbnailTable.Columns.Created).Append(" = '0'");
                            CDtUpdateSpecifiedColumn.SetDbParametersDelegate a_delegate =
                                ((DbParameterCollection dbParameters, CDtDbmItemInfo parameters) => {
                                    if (dbParameters == null) throw new ArgumentNullException("dbParameters");
                                    if (parameters == null) throw new ArgumentNullException("parameters");
                                    // The single declared parameter is at position 0. Its value is
                                    // DateTime.Now as a Windows file time, in 100-nanosecond ticks
                                    // since 1601 UTC. One value is used for the statement, so
                                    // every matched row gets the same time.
                                    dbParameters[0].Value = DateTime.Now.ToFileTimeUtc();
                                });
                            var a_query = CDtUpdateSpecifiedColumn.CreateQuery("Thumbnail", a_columns, a_where.ToString());
                            m_updateThumbnail = new CDtUpdateSpecifiedColumn(a_query,
                                CDtCreateThumbnailTable.COLUMNES, CDtCreateThumbnailTable.COLUMNES_TYPE, a_list,
                                a_delegate);
                            // Declares the parameter now that ParamList and the column arrays are
                            // assigned, before the command is connected.
                            m_updateThumbnail.ReCreateParameters();
                            // The thumbnail update commits in its own transaction, separate from
                            // the first stage's.
                            using (var a_tran = con.BeginTransaction(IsolationLevel.ReadCommitted)) {
                                using (this.InternalConnectedCmd(con, m_updateThumbnail)) {
                                    // Adds the number of thumbnail rows updated to a_name, which
                                    // is used for the log.
                                    a_name += this.InternalExecuteParam(m_updateThumbnail);
                                    a_tran.Commit();
                                }
                            }
                        }
                    }
                }
            } catch (Exception e) {
                // Logged and swallowed. Any error returns -1.
                s_log.LogErrorException(e);
                ret = -1;
            }
            finally {
                s_log.LogLocalFunctionEnd(a_myName, "DbName : {0}, data count : {1}", DbName, a_name);
            }
            return ret;
        }
    }
}
