/*
 * Handles a change notification for one path inside a watched root. It looks the path up in the
 * database and runs the action that fits, on the caller's connection. If no row matches, the path
 * is passed to the create command. A folder row refreshes that folder's record, and a document row
 * under an excluded folder is removed through the delete command. Any other document row is
 * compared with the file on disk; if they differ it is updated, and its extended information is
 * fetched and stored again when that information is incomplete.
 */
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.Ipc;
using Selnevel.elroVo.DMS.Utility;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Reflection;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    public class CDtWatcherChanged : AbstractDaoSql<CDtWatcherChanged.Param, Int32>
    {
        /// <summary>
        /// Inputs for one run: Path is the changed file or folder and RootPath is the watched root
        /// it lies under. Both are passed on to the create command and to the exclude check.
        /// </summary>
        public class Param
        {
            public String RootPath { get; set; }
            public String Path { get; set; }
        }
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();
        /// <summary>
        /// Sub-commands kept as fields and reused across runs. Each holds its own parameter object,
        /// which the methods below overwrite before executing, so every run replaces whatever the
        /// previous run left there.
        /// </summary>
        private CDtWatcherSelect m_sel = new CDtWatcherSelect();
        private CDtWatcherComp m_cmp = new CDtWatcherComp();
        private CDtWatcherUpDoc m_upDoc = new CDtWatcherUpDoc();
        private CDtWatcherUpFolder m_upFolder = new CDtWatcherUpFolder();
        private CDtInsertExtendedInfs m_insExt = new CDtInsertExtendedInfs();
        private CDtWatcherCreated m_create = new CDtWatcherCreated();
        private CDtWatcherDeleted m_delete = new CDtWatcherDeleted();

        public CDtWatcherChanged() : base(false) { }
        protected override Param NewParameters()
        {
            return new Param();
        }

        /// <summary>
        /// Returns the result of the sub-command run in the chosen branch. rtn is set to 0 once the
        /// lookup finishes, but every branch below overwrites it.
        /// </summary>
        protected internal override int ExecuteInnerTran(DbConnection con)
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name,
                                           "{0} - DbConnection : {1}",
                                           GetType().Name,
                                           con != null ? con.ConnectionString : "null");
            try
            {
                Int32 rtn = -1;
                CDtWatcherSelect.OutParams outp = null;
                // The lookup command is connected only inside this block, and its result decides
                // the branch after the command is released.
                using (InternalConnectedCmd(con, m_sel))
                {
                    // The full path is passed as it is; the lookup command splits it into folder
                    // and leaf name itself.
                    m_sel.Parameters.EncodedAbsLocation = Parameters.Path;
                    outp = InternalExecuteParam(m_sel);
                    rtn = 0;
                }

                if (outp != null)
                {
                    if (outp.IsDirectory)
                    {
                        rtn = chengeFolder(con, outp.Id);
                    }
                    else if (checkIsInExcludeFolder(con, Parameters.Path, Parameters.RootPath))
                    {
                        // A document under an excluded folder is removed from the database instead
                        // of being compared and updated.
                        m_delete.Parameters.Path = Parameters.Path;
                        rtn = InternalExecuteInnerCmd(con, m_delete);
                    }
                    else
                    {
                        rtn = chengeDoc(con);
                    }
                }
                else
                {
                    // No folder or document row matched the path, so the notification is recorded
                    // as a creation under the same root.
                    m_create.Parameters.RootPath = Parameters.RootPath;
                    m_create.Parameters.Path = Parameters.Path;
                    rtn = InternalExecuteInnerCmd(con, m_create);
                }

                return rtn;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, String.Empty);
            }
        }

        /// <summary>
        /// Rewrites the folder row with the given id from a DirectoryInfo built on the current
        /// path, and returns the update command's result.
        /// </summary>
        private Int32 chengeFolder(DbConnection con, Int64 folderId)
        {
            Int32 rtn = -1;
            using (InternalConnectedCmd(con, m_upFolder))
            {
                DirectoryInfo dirInfo = new DirectoryInfo(Parameters.Path);
                m_upFolder.Parameters.FolderId = folderId;
                m_upFolder.Parameters.DirectoryInfo = dirInfo;
                rtn = InternalExecuteParam(m_upFolder);
            }
            return rtn;
        }

        /// <summary>
        /// Returns 0 when the comparison yields no row, because nothing differs or nothing is
        /// stored. Otherwise it returns the document update's result, never the result of the
        /// extended-info insert.
        /// </summary>
        private Int32 chengeDoc(DbConnection con)
        {
            Int32 rtn = -1;
            using (InternalConnectedCmd(con, m_cmp))
            using (InternalConnectedCmd(con, m_upDoc))
            {
                // One FileInfo feeds the comparison, the update and the extended-info request.
                // FileInfo caches the metadata it reads, so all three work from the same values.
                FileInfo fileInfo = new FileInfo(Parameters.Path);
                m_cmp.Parameters.FileInfo = fileInfo;
                CDtWatcherComp.OutParam outp = InternalExecuteParam(m_cmp);
                rtn = 0;

                if (outp != null)
                {
                    // Extended information is fetched again only when the stored state lacks the
                    // ExtendedCompleted flag.
                    Boolean checkExtInfos = !outp.ExtendedInfoState.HasFlag(DtExtendedInfoState.ExtendedCompleted);
                    rtn = -1;
                    m_upDoc.Parameters.DocumentId = outp.DocumentId;
                    m_upDoc.Parameters.FileInfo = fileInfo;

                    if (checkExtInfos)
                    {
                        // The row is written with NotProcessed before the fetch; the fetched state
                        // is stored separately by the insert command further down.
                        m_upDoc.Parameters.ExtendedInfoState = DtExtendedInfoState.NotProcessed;
                    }
                    else
                    {
                        m_upDoc.Parameters.ExtendedInfoState = outp.ExtendedInfoState;
                    }
                    rtn = InternalExecuteParam(m_upDoc);

                    if (checkExtInfos)
                    {
                        CDtExtendedInfo extInfos = null;
                        // Times are passed as UTC FILETIME ticks, the same form that the
                        // comparison and update commands use.
                        Int64 creTime = fileInfo.CreationTime.ToFileTimeUtc();
                        Int64 modTime = fileInfo.LastWriteTime.ToFileTimeUtc();
                        CDtIpcExtendedInfoArgument arg = new CDtIpcExtendedInfoArgument(fileInfo.FullName, creTime, modTime, fileInfo.Length);
                        using (CDtExtendedInfoContainer cont = new CDtExtendedInfoContainer(arg, false))
                        {
                            s_logger.LogComment(8u, "Watcher({0}) GetExtended-Annotation Begin. target:{1}", GetType().Name, arg.Path);
                            extInfos = CDtExtendedRequestManager.GetAnnotationExtended(cont);

                            // If the request returns nothing, an empty result marked
                            // ExtendedNoRetry is stored in its place.
                            if (extInfos == null)
                            {
                                extInfos = new CDtExtendedInfo();
                                extInfos.State = DtExtendedInfoState.ExtendedNoRetry;
                            }

                            // A stop reported by the container sets the state back to
                            // NotProcessed. This overrides both a fetched state and the
                            // ExtendedNoRetry fallback.
                            if (cont.IsStop)
                            {
                                s_logger.LogComment(2u, "{0}, {1} Update NotProcessed, if GetExtended Stop ", DbName, GetType().Name);

                                extInfos.State = DtExtendedInfoState.NotProcessed;
                            }

                            s_logger.LogComment(8u, "Watcher({0}) GetExtended-Annotation End. target:{1}", GetType().Name, arg.Path);
                        }
                        m_insExt.Parameters.DocumentId = outp.DocumentId;
                        m_insExt.Parameters.Path = fileInfo.FullName;
                        m_insExt.Parameters.ExtendedInfs = extInfos;

                        // The insert's return value is ignored; the method reports the document
                        // update's result.
                        InternalExecuteInnerCmd(con, m_insExt);
                    }
                }
            }
            return rtn;
        }

        /// <summary>
        /// Exclude確認
        /// </summary>
        /// <returns>true:Exclude含む false:Exclude含まない</returns>
        private Boolean checkIsInExcludeFolder(DbConnection con, String i_folderPath, String i_rootPath)
        {
            Boolean rtn = false;
            // If either path is null, no query runs and the document counts as not excluded.
            if (i_folderPath == null || i_rootPath == null) return rtn;
            // The paths are handed to the query through this static call, which is made before the
            // command instance is created and connected.
            CDtSelectFolderRowIdCaseExclude.CrearteQuery(i_folderPath, i_rootPath);

            using (CDtSelectFolderRowIdCaseExclude watcherExclude = new CDtSelectFolderRowIdCaseExclude())
            using (InternalConnectedCmd(con, watcherExclude))
            {

                IList<Int64> dt = InternalExecuteParam(watcherExclude);
                if (dt != null)
                {
                    // Any returned row id means the path is excluded; a null list falls through to
                    // false.
                    return dt.Count > 0;
                }
            }
            return rtn;
        }
    }
}
