/*
 * Wraps one SQLite file, DB_SAVE_DIR joined with the name plus ".db", and a single connection
 * object that stays closed between uses. Execute, BackupDb and RefreshDb each take lockConnection,
 * open the connection, do their work and close it in finally, so calls on one instance run one at
 * a time. Compacting uses a second instance for the ".backup" name: BackupDb copies pages into it,
 * RefreshDb vacuums it, and RestoreDb swaps it over the live file. Deletes and the swap retry for
 * a while, then give up with a logged warning.
 */
using System;

using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Threading;
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO
{
    using Exception = System.Exception;
    internal class CDtDaoConnecter
    {
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        private const string DATA_SOURCE_STR = "Data Source=";
        private const string DB_FILE_EXTENSION = ".db";
        /// <summary>
        /// For a read-only open the string is "Data Source=" plus the full path plus this suffix;
        /// otherwise the suffix is left off.
        /// </summary>
        private const string READ_ONLY_STR = ";read only=True";

        private const string DB_BACKUP = ".backup";
        private const string DB_RESTORE = ".restore";

        private System.Data.Common.DbConnection m_dbcon;
        private string m_dbName;
        private string m_dbFullPath;
        /// <summary>
        /// Stored by CreateConnection; -1, as used by the parameterless GetConnection, turns
        /// SetAvRetry into a no-op.
        /// </summary>
        private int m_retryCount;
        private int m_retryInterval;
        private bool m_backupCancel;
        private static readonly string DB_SAVE_DIR = CDtDbmProperties.APP_DATA_PATH_LOCAL;
        public string DbFullPath { get { return m_dbFullPath; } }
        public string Name { get { return m_dbName; } }
        /// <summary>
        /// Serializes every open, use and close cycle on m_dbcon.
        /// </summary>
        private Object lockConnection = new Object();

        internal CDtDaoConnecter(string dbName)
        {
            m_dbName = dbName;
            // For example, dbName "orders" gives DB_SAVE_DIR joined with "orders.db".
            m_dbFullPath = Path.Combine(DB_SAVE_DIR, dbName + DB_FILE_EXTENSION);
        }

        internal static DbProviderFactory Factory
        {
            get
            {
                return SQLiteFactory.Instance;
            }
        }

        private System.Data.Common.DbConnection CreateConnection(bool readOnly, int retryCount, int retryInterval)
        {
            System.Data.Common.DbConnection dbcon = Factory.CreateConnection();
            string readOnlyStr = string.Empty;
            if(readOnly)
            {
                readOnlyStr = READ_ONLY_STR;
            }
            dbcon.ConnectionString = DATA_SOURCE_STR + m_dbFullPath + readOnlyStr;

            // リトライ数、リトライインターバル保存
            m_retryCount = retryCount;
            m_retryInterval = retryInterval;

            return dbcon;
        }

        internal bool GetConnection(bool readOnly, int retryCount, int retryInterval)
        {
            // Returns whether the file exists; when it is missing no connection is made and
            // m_dbcon keeps its prior value, null on a fresh instance.
            var exists = new FileInfo(m_dbFullPath).Exists;
            if (exists)
            {
                m_dbcon = CreateConnection(readOnly, retryCount, retryInterval);
            }
            return exists;
        }

        internal bool GetConnection()
        {
            FileInfo f = new FileInfo(m_dbFullPath);
            // Inverted on purpose: true means the file was missing, which callers read as
            // "created".
            var exists = !f.Exists;

            // ディレクトリ無かったら新規作成。
            if (!f.Directory.Exists)
            {
                // Creates the folder so a later Open has a place for the file.
                f.Directory.Create();
            }

            // Read-write, with no retry settings.
            m_dbcon = CreateConnection(false, -1, -1);
            return exists;
        }

        internal long DbFileLength()
        {
            // FileInfo.Length throws FileNotFoundException when the file is missing.
            return new FileInfo(m_dbFullPath).Length;
        }

        internal CDtDaoConnecter BackupDb()
        {
            m_backupCancel = false;
            // The backup connecter's file is the name plus ".backup.db"; any leftover copy is
            // deleted before a fresh connection is prepared.
            CDtDaoConnecter bkcon = new CDtDaoConnecter(m_dbName + DB_BACKUP);
            bkcon.DeleteFile();
            bkcon.GetConnection();

            lock (lockConnection)
            {
                SQLiteConnection db2 = (SQLiteConnection)bkcon.m_dbcon;
                this.m_dbcon.Open();
                bool fail = false;
                try
                {
                    db2.Open();
                    // Copies the main schema 100 pages per step; backupCallback runs between
                    // steps, and returning false ends the copy early, leaving a partial file.
                    try
                    {
                        ((SQLiteConnection)m_dbcon).BackupDatabase(db2, "main", "main", 100, backupCallback, -1);
                        s_log.LogComment(2, "DaoConnecter#BackupDb");
                    }
                    catch (Exception ex)
                    {
                        s_log.LogWarning("{0}, DaoConnecter#BackupDb {1}:{2}", Name, ex.GetType().Name, ex.Message);
                        fail = true;
                        // Before the null is returned, the finally blocks close both connections
                        // and delete the partial backup file.
                        return null;
                    }
                    finally
                    {
                        db2.Close();
                        // On cancel or failure the partial copy is removed; after a cancel, bkcon
                        // is still returned, already disposed, so the caller must check its own
                        // cancel flag.
                        if (null != bkcon && (m_backupCancel || fail))
                        {
                            bkcon.Delete();
                        }
                    }
                }
                finally
                {
                    this.m_dbcon.Close();
                }
            }
            return bkcon;
        }
        
        private bool backupCallback(SQLiteConnection source, string sourceName, SQLiteConnection destination, string destinationName, int pages, int remainingPages, int totalPages, bool retry)
        {
            // Progress arguments are ignored; only the cancel flag decides whether copying goes
            // on.
            return !m_backupCancel;
        }

        internal void CancelBackupDb()
        {
            // May be set from another thread while BackupDb runs; it takes effect at the next copy
            // step.
            m_backupCancel = true;
        }

        internal bool RestoreDb()
        {
            string dbpath = this.m_dbFullPath;
            // Same file names that BackupDb's connecter and DB_RESTORE produce.
            string compath = Path.Combine(DB_SAVE_DIR, this.m_dbName + ".backup" + ".db");
            string rstpath = Path.Combine(DB_SAVE_DIR, this.m_dbName + ".restore" + ".db");
            Exception curEx = null;

            // Up to 10000 attempts 10 ms apart for IO and access errors, so at least about 100
            // seconds of sleeping before giving up.
            int retryCount = 10000;
            while (0 < retryCount)
            {
                try
                {
                    if (File.Exists(rstpath))
                    {
                        Delete(rstpath);
                    }
                    // Moves the backup copy onto the live path and keeps the previous live file
                    // under the ".restore" name, which is deleted right after.
                    File.Replace(compath, dbpath, rstpath);
                    s_log.LogComment(2, "DaoConnecter#RestoreDb retry={0}", retryCount);

                    if (File.Exists(rstpath))
                    {
                        Delete(rstpath);
                    }
                    return true;
                }
                catch(FileNotFoundException ex)
                {
                    // ファイルが存在しないときは、回復不能なのですぐに抜ける
                    s_log.LogErrorException(ex);
                    break;
                }
                catch(IOException ex)
                {
                    curEx = ex;
                }
                catch (UnauthorizedAccessException ex)
                {
                    curEx = ex;
                }
                retryCount--;
                Thread.Sleep(10);
            }

            // After a failed swap the backup copy is deleted, so the next BackupDb starts clean.
            if (File.Exists(compath))
            {
                Delete(compath);
            }

            if (null != curEx)
            {
                s_log.LogWarning("{0}, DaoConnecter#RestoreDb {1}:{2}", Name, curEx.GetType().Name, curEx.Message);
            }

            return false;
        }

        internal bool RefreshDb()
        {
            bool result = false;
            bool fails = false;

            lock (lockConnection)
            {
                // In the controller this runs on the backup connecter, so a failure deletes only
                // that copy, after the connection is closed.
                m_dbcon.Open();
                try
                {
                    using (var cmd = m_dbcon.CreateCommand())
                    {
                        cmd.CommandText = "vacuum";
                        // Any non-negative result from vacuum counts as success.
                        if (0 <= cmd.ExecuteNonQuery())
                        {
                            result = true;
                        }
                        else
                        {
                            result = false;
                            fails = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    s_log.LogWarning("{0}, DaoConnecter#RefreshDb {1}:{2}", Name, ex.GetType().Name, ex.Message);
                    fails = true;
                    return false;
                }
                finally
                {
                    m_dbcon.Close();

                    if (fails && File.Exists(m_dbFullPath))
                    {
                        DeleteFile();
                    }
                }
            }

            s_log.LogComment(2, "DaoConnecter#RefreshDb ret={0}", result);
            return result;
        }

        internal void Cancel()
        {
            // Acts only when the state has Open set and Broken clear; SQLiteConnection.Cancel
            // interrupts the statement in progress, such as a running vacuum.
            if (null != m_dbcon && 
                ConnectionState.Open == (m_dbcon.State & ConnectionState.Open) &&
                ConnectionState.Broken != (m_dbcon.State & ConnectionState.Broken))
            {
                try
                {
                    ((SQLiteConnection)m_dbcon).Cancel();
                }
                catch (AccessViolationException ex)
                {
                    s_log.LogWarning("{0}, DaoConnecter#Cancel {1}:{2}", Name, ex.GetType().Name, ex.Message);
                }
            }
        }

        internal void Delete()
        {
            // Disposes first so the connection no longer holds the file being deleted.
            Dispose();
            DeleteFile();
        }

        internal void DeleteFile()
        {
            Delete(m_dbFullPath);
        }

        private void Delete(string path)
        {
            // 20 attempts 30 ms apart, about 0.6 seconds; a missing folder or bad path stops at
            // once, and File.Delete on a missing file does not throw. Failures are only logged,
            // never thrown.
            int retryCount = 20;
            Exception curEx = null;

            while (0 < retryCount)
            {
                try
                {
                    File.Delete(path);
                    return;
                }
                catch (DirectoryNotFoundException ex)
                {
                    // フォルダが無いときはリトライしても回復しないのですぐに抜ける
                    curEx = ex;
                    break;
                }
                catch (IOException ex)
                {
                    curEx = ex;
                }
                catch (UnauthorizedAccessException ex)
                {
                    curEx = ex;
                }
                catch (ArgumentException ex)
                {
                    curEx = ex;
                    break;
                }
                retryCount--;
                Thread.Sleep(30);
            }

            if (null != curEx)
            {
                s_log.LogWarning("{0}, DaoConnecter#BackupDb {1}:{2}", Name, curEx.GetType().Name, curEx.Message);
            }
        }

        internal void Dispose()
        {
            if (m_dbcon != null)
            {
                m_dbcon.Dispose();
                // After this, Execute, BackupDb and RefreshDb need a new GetConnection first.
                m_dbcon = null;
            }
        }

        /// <summary>
        /// Holds the lock across open, retry setup, the command's delegate and close; every
        /// exception is logged and rethrown, and the connection is closed on all paths.
        /// </summary>
        internal TResult Execute<TResult>(Func<DbConnection, TResult> daoExecute)
        {
            var res = default(TResult);
            lock (lockConnection)
            {
                m_dbcon.Open();
                try
                {
                    SetAvRetry();
                    res = daoExecute(m_dbcon);
                }
                catch (Exception ex)
                {
                    s_log.LogErrorException(ex);
                    throw;
                }
                finally
                {
                    m_dbcon.Close();
                }
            }
            return res;
        }

        internal long LastInsertRowId()
        {
            // Reads from the shared connection object; commands call it from inside Execute while
            // the connection is open.
            return ((SQLiteConnection)m_dbcon).LastInsertRowId;
        }

        internal void SetAvRetry()
        {
            // Applied after each Open, and only when both stored values are positive; they are
            // passed by ref, so the call may update the stored fields.
            if (0 < m_retryCount && 0 < m_retryInterval)
            {
                // DBにリトライ設定登録
                ((SQLiteConnection)m_dbcon).SetAvRetry(ref m_retryCount, ref m_retryInterval);
            }
        }
    }
}
