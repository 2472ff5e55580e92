/*
 * Records a file or folder that has just appeared in the database, choosing the path by what the
 * path is on disk when the method runs. For a folder it checks the exclude rule and then writes
 * the folder entry. For a file it checks the file's parent folder and records the parent folder
 * and then the document. It fetches and stores extended info when the document result lacks the
 * completed flag, and then refreshes the exclude state. The three inner commands are held in
 * fields and reused, so their Parameters are overwritten on every call. The returned count stays
 * -1 when nothing is written.
 */
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.Utility.Ipc;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Data.Common;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// ファイルの Extended の生成と、Folderの Extended の更新のクエリを発行する。ファイル追加。
    /// </summary>
    public class CDtWatcherCreated : AbstractDaoSql<CDtWatcherCreated.Param, Int32>
    {
        /// <summary>ロガー</summary>
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();

        /// <summary>格納先のファルダ。</summary>
        private CDtWatcherRepFolder m_repFolder = new CDtWatcherRepFolder();
        /// <summary>格納先のファイル。</summary>
        private CDtWatcherRepDoc m_repDoc = new CDtWatcherRepDoc();
        /// <summary>拡張情報の登録。</summary>
        private CDtInsertExtendedInfs m_insExt = new CDtInsertExtendedInfs();

        ///--------------------------------------------------------------------
        /// <summary>
        /// コンストラクター。
        /// </summary>
        ///--------------------------------------------------------------------
        public CDtWatcherCreated()
            : base(false)
        {
        }

        ///--------------------------------------------------------------------
        /// <summary>
        /// DAOコマンドの引数の(パラメータクラス)のインスタンス生成。
        /// </summary>
        /// <returns>パラメータクラスの新しいインスタンス。</returns>
        ///--------------------------------------------------------------------
        protected override CDtWatcherCreated.Param NewParameters()
        {
            return new CDtWatcherCreated.Param();
        }

        ///--------------------------------------------------------------------
        /// <summary>
        /// 追加されたファイル・フォルダを反映。
        /// </summary>
        /// <param name="con">DBAPIのコネクションオブジェクト。</param>
        /// <returns>更新件数。</returns>
        ///--------------------------------------------------------------------
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "DMS1.2.A-インスペクション対応")]
        protected internal override Int32 ExecuteInnerTran(DbConnection con)
        {
            // Rejected up front because this same connection is handed to every inner command
            // below.
            if (con == null) throw new ArgumentNullException("con");

            // Paired with LogLocalFunctionEnd in the finally block, so the end entry is written on
            // every early return and on any exception from an inner command.
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().Name,
                             "{0} - DbConnection : {1}",
                             GetType().Name,
                             (con != null) ? con.ConnectionString : "null");

            try
            {
                // Stays -1 when the path is in an excluded folder or exists neither as a folder
                // nor as a file at the time of the check.
                Int32 ret = -1;
                //対象がフォルダの場合
                if (Directory.Exists(Parameters.Path))
                {
                    //除外フォルダ確認
                    if (checkIsInExcludeFolder(con, Parameters.Path, Parameters.RootPath))
                    {
                        // An excluded folder gets no entry and is reported as -1.
                        return ret;
                    }

                    DirectoryInfo i_folder = new DirectoryInfo(Parameters.Path);

                    using (InternalConnectedCmd<CDtWatcherRepFolder.Param, int>(con, m_repFolder))
                    {
                        m_repFolder.Parameters.DirectoryInfo = i_folder;

                        // The folder branch ends after this single command and does not refresh
                        // the exclude state.
                        ret = InternalExecuteParam(m_repFolder);
                    }
                }
                //対象がファイルの場合
                else if (File.Exists(Parameters.Path))
                {
                    // For a file, exclusion is judged on its parent folder (DirectoryName), not on
                    // the file path itself.
                    FileInfo i_file = new FileInfo(Parameters.Path);

                    //除外フォルダ確認
                    if (checkIsInExcludeFolder(con, i_file.DirectoryName, Parameters.RootPath))
                    {
                        return ret;
                    }

                    // Both scopes stay open until the exclude-state update below finishes, and the
                    // parent folder entry is written before the document entry.
                    using (InternalConnectedCmd<CDtWatcherRepFolder.Param, int>(con, m_repFolder))
                    using (InternalConnectedCmd<CDtWatcherRepDoc.Param, CDtWatcherRepDoc.OutParam>(con, m_repDoc))
                    {
                        m_repFolder.Parameters.DirectoryInfo = i_file.Directory;

                        // ret starts from the folder command's result.
                        ret = InternalExecuteParam(m_repFolder);

                        m_repDoc.Parameters.FileInfo = i_file;
                        CDtWatcherRepDoc.OutParam resultOfRep = InternalExecuteParam(m_repDoc);
                        // The document adds one whatever its OutParam holds. For example, a folder
                        // result of 1 gives 2 here and 3 after a successful exclude-state update.
                        ++ret;

                        // Bitwise test: extended info is fetched and inserted only when the
                        // ExtendedCompleted flag is absent from the returned state. A document
                        // that already carries the flag skips both steps.
                        if ((resultOfRep.ExtendedInfoState & DtExtendedInfoState.ExtendedCompleted) == 0)
                        {
                            CDtExtendedInfo extendedInfo = null;

                            // Local creation and write times are converted to UTC Windows
                            // file-time ticks (100-nanosecond units). They are then packed with
                            // the full path and byte length into the request argument.
                            Int64 fcreated = i_file.CreationTime.ToFileTimeUtc();
                            Int64 fmodified = i_file.LastWriteTime.ToFileTimeUtc();

                            var args = new CDtIpcExtendedInfoArgument(i_file.FullName, fcreated, fmodified, i_file.Length);

                            // The container is disposed at the end of this block, after IsStop has
                            // been read.
                            using (var extont = new CDtExtendedInfoContainer(args, false))
                            {
                                s_logger.LogComment(8,
                                    "Watcher({0}) GetExtended-Annotation Begin. target:{1}",
                                    GetType().Name,
                                    args.Path
                                    );
                                extendedInfo = CDtExtendedRequestManager.GetAnnotationExtended(extont);

                                // A null answer becomes an Unsupported record instead of being
                                // skipped, so the insert below always receives an object.
                                if (extendedInfo == null)
                                {
                                    extendedInfo = new CDtExtendedInfo();
                                    extendedInfo.State = DtExtendedInfoState.Unsupported;
                                }

                                // A stop on the container overrides whatever state came back,
                                // including the Unsupported fallback, and marks the entry
                                // NotProcessed.
                                if (extont.IsStop)
                                {
                                    s_logger.LogComment(2,
                                        "{0}, {1} Update NotProcessed, if GetExtended Stop ",
                                        DbName,
                                        GetType().Name);
                                    extendedInfo.State = DtExtendedInfoState.NotProcessed;
                                }

                                s_logger.LogComment(8,
                                    "Watcher({0}) GetExtended-Annotation End. target:{1}",
                                    GetType().Name,
                                    args.Path
                                    );
                            }
                            // The insert is keyed by the DocumentId returned from m_repDoc, so it
                            // has to follow that command.
                            m_insExt.Parameters.DocumentId = resultOfRep.DocumentId;
                            m_insExt.Parameters.Path = i_file.FullName;
                            m_insExt.Parameters.ExtendedInfs = extendedInfo;

                            // Its result is not added to ret.
                            InternalExecuteInnerCmd(con, m_insExt);
                        }
                        // -1 means no update command was produced for the path; any other value
                        // adds one to ret.
                        if (updateExcludeState(con) != -1)
                        {
                            ret++;
                        }
                    }
                }

                return ret;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 追加フォルダの除外区分を更新。
        /// </summary>
        /// <param name="con">コネクション</param>
        /// <returns>更新件数（正常終了で1）</returns>
        private int updateExcludeState(DbConnection con)
        {
            // Returns -1 when CDtDAOCmdUtility yields no command for the path; otherwise it
            // returns the command's result.
            int ret = -1;
            CDtUpdateParentFolderCrawl daoCmd = null;

            //更新対象がない場合は更新不要
            try
            {
                // Passed the created file's own path, while the exclusion test above used its
                // parent folder.
                daoCmd = CDtDAOCmdUtility.UpdateExcludeState(Parameters.Path, true);

                if (daoCmd != null)
                {
                    using (InternalConnectedCmd<CDtUpdateParentFolderCrawl.Param, int>(con, daoCmd))
                    {
                        ret = InternalExecuteParam(daoCmd);
                    }
                }
            }
            finally
            {
                // The command is created here, so it is disposed here, whether the execution
                // succeeds or throws.
                if (daoCmd != null)
                {
                    daoCmd.Dispose();
                }
            }
            return ret;
        }

        /// <summary>
        /// 除外フォルダに含まれるかどうか確認。
        /// </summary>
        /// <param name="con">DBコネクション。</param>
        /// <param name="i_folderPath">確認対象フォルダパス。</param>
        /// <param name="i_rootPath">収集元ルートパス。</param>
        /// <returns>除外対象：true　除外対象外：false</returns>
        private bool checkIsInExcludeFolder(DbConnection con, string i_folderPath, string i_rootPath)
        {
            bool result = false;

            // A missing folder or root short-circuits to false, so the caller treats the entry as
            // not excluded.
            if ((i_folderPath == null) || (i_rootPath == null))
            {
                return result;
            }

            // The DAO below is built without any paths. The folder and root therefore reach the
            // query only through this static call, which must run before the instance executes.
            CDtSelectFolderRowIdCaseExclude.CrearteQuery(i_folderPath, i_rootPath);

            using (var daoCheckFolder = new CDtSelectFolderRowIdCaseExclude())
            {
                using (InternalConnectedCmd<IList<Int64>>(con, daoCheckFolder))
                {
                    // A non-null list means excluded as soon as it holds one row id; a null or
                    // empty list gives false.
                    IList<Int64> findResult = InternalExecuteParam(daoCheckFolder);
                    if (findResult != null)
                    {
                        return (findResult.Count > 0);
                    }
                }
            }
            return result;
        }

        /// <summary>引数のネスト構造。</summary>
        public class Param
        {
            #region AutoProperty: RootPath - 収集元ルートパス。
            /// <summary>
            /// RootPath
            /// </summary>
            public string RootPath
            {
                // A null value turns the exclude check into false.
                get;
                set;
            }
            #endregion //AutoProperty

            #region AutoProperty: Path - 対象のフォルダまたはファイル。
            /// <summary>
            /// Path
            /// </summary>
            public string Path
            {
                // Checked against the disk when the command executes, with the folder test first
                // and the file test second.
                get;
                set;
            }
            #endregion //AutoProperty
        }
    }
}
