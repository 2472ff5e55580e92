/*
 * Public face of one database: owns a connecter and, for read-write use, a command creator. The
 * static factories open only an existing file and return null otherwise; the constructor instead
 * creates the file and its tables, or validates an existing file and rebuilds it on SQLite errors
 * of level 1. Commands run by double dispatch: Execute hands the controller to the command, which
 * calls back Execute(Func) and reaches the connecter's lock, open, run and close cycle. RefreshDb
 * compacts the file through a backup copy and can be stopped from another thread.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using System.Data.SQLite;
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO
{
    public class CDtDaoController
    {
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();
        private CDtDaoConnecter m_con;
        private CDtDaoCommandCreater m_cmdCreater;

        private bool m_cancelRefreshDb = false;
        /// <summary>
        /// Kept in a field so CancelRefreshDb can reach the backup connection while RefreshDb runs.
        /// </summary>
        private CDtDaoConnecter m_bkcon = null;

        /// <summary>
        /// Read-only, with the given retry count and interval; returns null when the file is
        /// missing.
        /// </summary>
        public static CDtDaoController CreateDaoControllerReadOnly(string dbName, int retryCount, int interval)
        {
            CDtDbmLogging.LogFunctionStart(dbName);
            CDtDaoController controller = CreateDaoController(dbName, true, retryCount, interval);
            CDtDbmLogging.LogFunctionEnd();

            return controller;
        }

        /// <summary>
        /// Read-write without retries; returns null when the file is missing, and sets no command
        /// creator.
        /// </summary>
        public static CDtDaoController CreateDaoController(string dbName)
        {
            CDtDbmLogging.LogFunctionStart(dbName);
            CDtDaoController controller = CreateDaoController(dbName, false, -1, -1);
            CDtDbmLogging.LogFunctionEnd();

            return controller;
        }

        private static CDtDaoController CreateDaoController(string dbName, bool readOnly, int retryCount, int retryInterval)
        {
            CDtDaoConnecter con = new CDtDaoConnecter(dbName);

            // This overload returns false for a missing file and creates nothing.
            var exists = con.GetConnection(readOnly, retryCount, retryInterval);
            s_log.LogComment(2, "{0} exists : {1}", dbName, exists);

            CDtDaoController controller = null;
            if (exists)
            {
                controller = new CDtDaoController();
                controller.m_con = con;
            }

            return controller;
        }

        public string Name { get { return m_con.Name; } }

        public string DbFullPath { get { return m_con.DbFullPath; } }

        public long DbFileLength()
        {
            return m_con.DbFileLength();
        }

        public bool IsCreatedNewDB
        {
            get;
            private set;
        }

        private CDtDaoController() { }

        /// <summary>
        /// Uses libMode 1, so the file is always opened or created.
        /// </summary>
        public CDtDaoController(string dbName, CDtDaoCommandCreater commandCreater, String type)
            : this(dbName, commandCreater, type, 1)
        {
        }

        public CDtDaoController(string dbName, CDtDaoCommandCreater commandCreater, String type, int libMode)
        {
            CDtDbmLogging.LogFunctionStart(dbName);
            this.m_cmdCreater = commandCreater;
            this.m_con = new CDtDaoConnecter(dbName);

            // The open is skipped only when type is "SMB" in any letter case and libMode is not 1:
            // "smb" with 0 skips it, "smb" with 1 opens it, and any other type opens it.
            if (!string.Equals(type, "SMB", StringComparison.OrdinalIgnoreCase) || libMode == 1)
            {
                bool created = this.m_con.GetConnection();
                s_log.LogComment(2, "{0}, db file is {1}", dbName, (created ? "create" : "exists"));

                if (created) // fileが存在していなかったら作成
                {
                    // New file: its tables come from the creator's initialize command.
                    Execute(m_cmdCreater.CreateInitializeTablesCommand());
                    s_log.LogComment(2, "{0}, created table", dbName);

                    IsCreatedNewDB = true;
                }
                else
                {
                    bool needRecovery = checkeNeedRecovery(dbName);
                    s_log.LogComment(2, "{0}, validate db, need recovery = {1}", dbName, needRecovery);

                    if (needRecovery)
                    {
                        // 作りなおし
                        RecoveryDb();
                        // After a rebuild, the old contents are gone, so the database counts as
                        // new.
                        IsCreatedNewDB = true;
                    }
                    else
                    {
                        // ファイルが存在していたので作成しなかった
                        IsCreatedNewDB = false;
                    }
                }
            }
            CDtDbmLogging.LogFunctionEnd(dbName);
        }

        private bool checkeNeedRecovery(string dbName)
        {
            bool needRecovery = false;

            // テーブル作成(create if モードでTableが存在していたらnon querry は-1が戻ってくる。-1だったら作られていないということにします。)
            try
            {
                // A negative int result means the tables are missing and triggers a rebuild; a
                // non-int or non-negative result does not. Only SQLiteException is caught here, so
                // other exceptions leave the constructor.
                var tablecheck = Execute(m_cmdCreater.ValidateTablesCommand());
                s_log.LogComment(2, "{0}, validate sql execute. return value {1} ", dbName, tablecheck);
                if (null != tablecheck as int?)
                {
                    if ((int)tablecheck < 0)
                    {
                        needRecovery = true;
                    }
                }
            }
            catch (SQLiteException ex)
            {
                s_log.LogWarning("{0}, validate sql exception. error code {1} ", dbName, ex.ErrorCode);
                if (NeedRecoveryException(ex))
                {
                    needRecovery = true;
                }
                else
                {
                    needRecovery = false;
                }
            }
            return needRecovery;
        }

        public static bool NeedRecoveryException(DbException ex)
        {
            return (GetExceptionLevel(ex) == 1);
        }

        public static bool IsContinueException(DbException ex)
        {
            return (GetExceptionLevel(ex) == 0);
        }

        /// <summary>
        /// Level 1 means rebuild, level 2 a serious error that is not rebuilt, and 0 means carry
        /// on. For example, ErrorCode 26 gives 1, so NeedRecoveryException is true; code 5 falls to
        /// default and gives 0, so IsContinueException is true.
        /// </summary>
        public static int GetExceptionLevel(DbException ex)
        {
            // A null ex logs an empty code, and the cast below then yields level 0.
            CDtDbmLogging.LogFunctionStart("ErrorCode={0}", ex != null ? ex.ErrorCode.ToString(System.Globalization.CultureInfo.CurrentCulture) : "");

            SQLiteException sex = ex as SQLiteException;
            if (null == sex)
            {
                CDtDbmLogging.LogFunctionEnd("not SQLiteException. Level={0}", 0);
                return 0;
            }

            int level = 0;

            switch ((int)sex.ErrorCode)
            {
                case 1:  // SQLエラー またはミッシングデータベース
                case 11: // データベースがディスク イメージ異常です
                case 26: // ファイルは、データベースではありませんでした 
                    level = 1;
                    break;
                case 2:  // 内部エラー
                case 3:  // アクセス許可がありません
                case 7:  // メモリが不足しています
                case 13: // ディスクが十分でありません
                case 16: // データベースが空です
                case 23: // 認証エラー
                    level = 2;
                    break;
                default:
                    level = 0;
                    break;
            }

            CDtDbmLogging.LogFunctionEnd("Level={0}", level);
            return level;
        }

        public void RecoveryDb()
        {
            CDtDbmLogging.LogFunctionStart(Name);
            try
            {
                //  DBファイルの再生、テーブル作成
                string dbname = m_con.Name;

                s_log.LogComment(2, "{0}, recovery db", dbname);

                // Disposes the connection and removes the file, so all data is lost.
                DeleteDb();
                s_log.LogComment(2, "{0}, delete db", dbname);

                // A fresh connecter with the same name; GetConnection creates the folder if
                // needed.
                m_con = new CDtDaoConnecter(dbname);
                m_con.GetConnection();
                s_log.LogComment(2, "{0}, created db", dbname);

                Execute(m_cmdCreater.CreateInitializeTablesCommand());
                s_log.LogComment(2, "{0}, created table", dbname);
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(Name);
            }
        }

        public bool RefreshDb()
        {
            CDtDbmLogging.LogFunctionStart(Name);
            // Reset on each call, so a cancel made before this point is forgotten.
            m_cancelRefreshDb = false;
            m_bkcon = null;
            try
            {
                // Null means the backup itself failed.
                m_bkcon = m_con.BackupDb();
                if(null == m_bkcon)
                {
                    s_log.LogWarning("{0}, CDtDaoController#RefreshDb, BackupDb failed", Name);
                    return false;
                }

                // After a cancel, the backup file is already deleted and m_bkcon disposed, so the
                // vacuum and swap must be skipped.
                if (m_cancelRefreshDb)
                {
                    // BackupDB処理がキャンセルされたので、ここでリフレッシュ処理もキャンセルする。
                    return false;
                }

                // vaccume処理実行
                if(false == m_bkcon.RefreshDb())
                {
                    s_log.LogWarning("{0}, CDtDaoController#RefreshDb, RefreshBackupDb failed", Name);
                    return false;
                }

                // バックアップのファイルを元のファイル名に戻す
                if(false == m_con.RestoreDb())
                {
                    s_log.LogWarning("{0}, CDtDaoController#RefreshDb, RestoreDb failed", Name);
                    return false;
                }
                return true;
            }
            finally
            {
                // The backup connection is disposed on every path; a second Dispose is harmless
                // because the connecter checks for null.
                if(null != m_bkcon)
                {
                    m_bkcon.Dispose();
                }
                CDtDbmLogging.LogFunctionEnd("{0}{1}", Name, m_cancelRefreshDb ? ", cancel" : "");
            }
        }

        public void CancelRefreshDb()
        {
            // The flag is checked after the backup, CancelBackupDb stops the page copy through its
            // callback, and Cancel below interrupts a running vacuum.
            m_cancelRefreshDb = true;
            m_con.CancelBackupDb();
            if (null != m_bkcon)
            {
                // m_bkcon may already be disposed; Cancel then does nothing because its connection
                // is null.
                m_bkcon.Cancel();
            }
        }

        public void DeleteDb()
        {
            CDtDbmLogging.LogFunctionStart();
            m_con.Delete();
            CDtDbmLogging.LogFunctionEnd();
        }

        /// <summary>
        /// Commands come from SQLiteFactory, so the SQLiteCommand casts in ParameterAdd hold for
        /// them.
        /// </summary>
        internal static DbCommand CreateDbCommand()
        {
            return CDtDaoConnecter.Factory.CreateCommand();
        }

        /// <summary>
        /// The cast throws InvalidCastException for a DbCommand from any other provider.
        /// </summary>
        internal static void ParameterAdd(DbCommand cmd, string parameterName, DbType parameterType)
        {
            ((System.Data.SQLite.SQLiteCommand)cmd).Parameters.Add(parameterName, parameterType);
        }

        internal static void ParameterAdd(DbCommand cmd, string parameterName, DbType parameterType, int parameterSize)
        {
            ((System.Data.SQLite.SQLiteCommand)cmd).Parameters.Add(parameterName, parameterType, parameterSize);
        }

        internal static void ParameterAdd(DbCommand cmd, string parameterName, DbType parameterType, int parameterSize, string sourceColumn)
        {
            ((System.Data.SQLite.SQLiteCommand)cmd).Parameters.Add(parameterName, parameterType, parameterSize, sourceColumn);
        }

        /// <summary>
        /// Called back by the command with its bound runner.
        /// </summary>
        internal TResult Execute<TResult>(Func<DbConnection, TResult> daoExecute)
        {
            return m_con.Execute(daoExecute);
        }

        internal long LastInsertRowId()
        {
            return m_con.LastInsertRowId();
        }

        /// <summary>
        /// The command stores this controller, then calls Execute(Func) with its runner, which
        /// reaches the connecter.
        /// </summary>
        public TR Execute<TR>(CDtAbstractDaoCommand<TR> cmd)
        {
            if (cmd == null)
                throw new ArgumentNullException("cmd");

            return cmd.Execute(this);
        }

        public TR Execute<TP, TR>(CDtAbstractDaoCommand<TP, TR> cmd)
            where TP : new()
        {
            if (cmd == null)
                throw new ArgumentNullException("cmd");

            return cmd.Execute(this);
        }

        public TR Execute<TL, TP, TR>(CDtAbstractDaoCommand<TL, TP, TR> cmd)
            where TL : System.Collections.Generic.IList<TP>, new()
            where TP : new()
        {
            if (cmd == null)
                throw new ArgumentNullException("cmd");

            return cmd.Execute(this);
        }

        /// <summary>
        /// Untyped route through CDtDaoCommand.Execute and OverrideExecute; the creator's commands
        /// run this way.
        /// </summary>
        public object Execute(CDtDaoCommand cmd)
        {
            if (cmd == null)
                throw new ArgumentNullException("cmd");

            return cmd.Execute(this);
        }


        public void Dispose()
        {
            // Disposes only the connecter's connection; the controller itself does not implement
            // IDisposable.
            if (m_con != null)
            {
                m_con.Dispose();
            }
        }
    }
}
