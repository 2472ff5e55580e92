// Stand-in for System.Data.SQLite: a connection to one database file, handing on to Mono.Data.Sqlite's
// connection. Beside the ADO.NET members it has what the DB manager calls: LastInsertRowId, Cancel,
// SetAvRetry (how long a locked file is waited for) and BackupDatabase (copying one database into another).
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;

namespace System.Data.SQLite
{
    /// <summary>Asked before a backup copies pages; false stops the backup.</summary>
    public delegate bool SQLiteBackupCallback(SQLiteConnection source, string sourceName, SQLiteConnection destination,
        string destinationName, int pages, int remainingPages, int totalPages, bool retry);

    /// <summary>A connection to one SQLite database file.</summary>
    public sealed class SQLiteConnection : DbConnection
    {
        private readonly Mono.Data.Sqlite.SqliteConnection m_inner;
        private readonly List<SQLiteCommand> m_running = new List<SQLiteCommand>();
        private SQLiteTransaction m_transaction;

        public SQLiteConnection()
        {
            m_inner = new Mono.Data.Sqlite.SqliteConnection();
        }

        public SQLiteConnection(string connectionString)
            : this()
        {
            ConnectionString = connectionString;
        }

        internal Mono.Data.Sqlite.SqliteConnection Inner
        {
            get { return m_inner; }
        }

        /// <summary>The open transaction, which every command on this connection joins.</summary>
        internal SQLiteTransaction Transaction
        {
            get { return m_transaction; }
            set { m_transaction = value; }
        }

        public override string ConnectionString
        {
            get { return m_inner.ConnectionString; }
            set { m_inner.ConnectionString = value; }
        }

        public override string Database
        {
            get { return m_inner.Database; }
        }

        public override string DataSource
        {
            get { return m_inner.DataSource; }
        }

        public override string ServerVersion
        {
            get { return m_inner.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return m_inner.State; }
        }

        /// <summary>The rowid of the last row inserted through this connection.</summary>
        public long LastInsertRowId
        {
            get { return Convert.ToInt64(ExecuteInner("select last_insert_rowid()"), CultureInfo.InvariantCulture); }
        }

        public override void Open()
        {
            SQLiteErrors.Run(() => m_inner.Open());
        }

        public override void Close()
        {
            m_transaction = null;
            m_inner.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            SQLiteErrors.Run(() => m_inner.ChangeDatabase(databaseName));
        }

        /// <summary>Stops the statements running on this connection; they end with an interrupt error.</summary>
        public void Cancel()
        {
            SQLiteCommand[] running;
            lock (m_running)
            {
                running = m_running.ToArray();
            }
            foreach (SQLiteCommand cmd in running)
            {
                cmd.Cancel();
            }
        }

        /// <summary>
        /// Waits up to retryCount times retryInterval milliseconds for a file that another process
        /// (e.g. a virus scanner) holds locked, before a statement fails as busy.
        /// </summary>
        public void SetAvRetry(ref int retryCount, ref int retryInterval)
        {
            long timeout = Math.Max(0L, (long)retryCount * retryInterval);
            int ms = (int)Math.Min(int.MaxValue, timeout);
            ExecuteInner("PRAGMA busy_timeout = " + ms.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Copies database sourceName of this open connection into database destinationName of the
        /// open, still empty destination. The callback is asked first and stops the copy with false.
        /// </summary>
        public void BackupDatabase(SQLiteConnection destination, string destinationName, string sourceName,
            int pages, SQLiteBackupCallback callback, int retryMilliseconds)
        {
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }
            if (ConnectionState.Open != State || ConnectionState.Open != destination.State)
            {
                throw new InvalidOperationException("source and destination connections must be open");
            }

            string file = Convert.ToString(destination.ExecuteInner(
                "select file from pragma_database_list where name = @name", "@name", destinationName), CultureInfo.InvariantCulture);
            int total = Convert.ToInt32(ExecuteInner("PRAGMA " + Quote(sourceName) + ".page_count"), CultureInfo.InvariantCulture);
            if (callback != null && !callback(this, sourceName, destination, destinationName, pages, total, total, false))
            {
                return;
            }
            ExecuteInner("VACUUM " + Quote(sourceName) + " INTO @file", "@file", file);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (m_transaction != null)
            {
                throw new InvalidOperationException("a transaction is already open on this connection");
            }
            m_transaction = new SQLiteTransaction(this,
                SQLiteErrors.Run(() => m_inner.BeginTransaction(ToSqliteLevel(isolationLevel))), isolationLevel);
            return m_transaction;
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SQLiteCommand(null, this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_transaction = null;
                m_inner.Dispose();
            }
            base.Dispose(disposing);
        }

        internal void Started(SQLiteCommand cmd)
        {
            lock (m_running)
            {
                m_running.Add(cmd);
            }
        }

        internal void Ended(SQLiteCommand cmd)
        {
            lock (m_running)
            {
                m_running.Remove(cmd);
            }
        }

        /// <summary>SQLite takes a deferred or an immediate lock: serializable is immediate, every other level deferred.</summary>
        private static IsolationLevel ToSqliteLevel(IsolationLevel level)
        {
            return IsolationLevel.Serializable == level ? IsolationLevel.Serializable : IsolationLevel.ReadCommitted;
        }

        private static string Quote(string name)
        {
            return "\"" + (string.IsNullOrEmpty(name) ? "main" : name).Replace("\"", "\"\"") + "\"";
        }

        private object ExecuteInner(string sql, string parameterName = null, string value = null)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(sql, this))
            {
                if (parameterName != null)
                {
                    cmd.Parameters.AddWithValue(parameterName, value);
                }
                return cmd.ExecuteScalar();
            }
        }
    }
}
