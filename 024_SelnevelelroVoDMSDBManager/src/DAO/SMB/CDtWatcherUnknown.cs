/*
 * Takes an old path and a new path and checks each one against both the disk and the database,
 * then runs the change, delete or create command that fits. A path found in both places goes
 * through the change command. A path that is recorded but gone from disk is deleted, a path on
 * disk but not recorded is created, and a path found in neither place is skipped.
 */
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility;
using System;
using System.Data.Common;
using System.Reflection;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// ・FSEにて更新・変更・削除を判断出来ない場合に発生
    /// </summary>
    public class CDtWatcherUnknown : AbstractDaoSql<CDtWatcherUnknown.Param, Int32>
    {
        /// <summary>
        /// Either path may be null or empty, in which case it is skipped.
        /// </summary>
        public class Param
        {
            public String RootPath { get; set; }
            public String OldPath { get; set; }
            public String NewPath { get; set; }
        }
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();
        private CDtWatcherSelect m_sel = new CDtWatcherSelect();
        private CDtWatcherChanged m_chgcmd = new CDtWatcherChanged();
        private CDtWatcherCreated m_crtcmd = new CDtWatcherCreated();
        private CDtWatcherDeleted m_delcmd = new CDtWatcherDeleted();

        public CDtWatcherUnknown() : base(false) { }
        protected override Param NewParameters()
        {
            return new Param();
        }

        /// <summary>
        /// The old path is handled before the new one. The returned value is that of the last path
        /// processed, or -1 when both are empty.
        /// </summary>
        protected internal override int ExecuteInnerTran(DbConnection con)
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name,
                                           "{0} - DbConnection : {1}",
                                           GetType().Name,
                                           con != null ? con.ConnectionString : "null");
            try
            {
                String pathOld = Parameters.OldPath;
                String pathNew = Parameters.NewPath;

                Int32 rtn = -1;
                if (!String.IsNullOrEmpty(pathOld))
                {
                    rtn = updateDB(con, pathOld);
                }
                if (!String.IsNullOrEmpty(pathNew))
                {
                    rtn = updateDB(con, pathNew);

                }
                return rtn;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, String.Empty);
            }
        }

        private Int32 updateDB(DbConnection con, String path)
        {
            Int32 rtn = -1;

            // Below, only whether this is null matters. True marks a file and false a folder, but
            // both lead to the same commands.
            Boolean? exists = null;
            //ファイル存在判定
            if (CDtFileSystemEventFilter.FileExists(path))
            {
                exists = true;
            }
            //フォルダ存在判定
            else if (CDtFileSystemEventFilter.DirectoryExists(path))
            {
                exists = false;
            }

            //採番済判定
            CDtWatcherSelect.OutParams outp = null;
            using (InternalConnectedCmd(con, m_sel))
            {
                m_sel.Parameters.EncodedAbsLocation = path;
                outp = InternalExecuteParam(m_sel);
            }

            // This lookup only decides whether the path is recorded; CDtWatcherChanged repeats its
            // own lookup to choose between folder and document handling.
            if (outp != null)
            {
                //変更する
                if (exists != null)
                {
                    m_chgcmd.Parameters.RootPath = Parameters.RootPath;
                    m_chgcmd.Parameters.Path = path;
                    rtn = InternalExecuteInnerCmd(con, m_chgcmd);
                }
                //削除
                else
                {
                    m_delcmd.Parameters.Path = path;
                    rtn = InternalExecuteInnerCmd(con, m_delcmd);
                }
            }
            //新規
            else
            {
                // The path is neither recorded nor on disk, so nothing runs and -1 is returned.
                if (exists != null)
                {
                    m_crtcmd.Parameters.RootPath = Parameters.RootPath;
                    m_crtcmd.Parameters.Path = path;
                    rtn = InternalExecuteInnerCmd(con, m_crtcmd);
                }
            }

            return rtn;
        }
    }
}
