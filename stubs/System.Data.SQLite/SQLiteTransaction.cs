// Stand-in for System.Data.SQLite: a transaction on one connection, handing on to Mono.Data.Sqlite's.
// Disposing it uncommitted rolls it back.
using System.Data.Common;

namespace System.Data.SQLite
{
    /// <summary>A transaction on one SQLiteConnection.</summary>
    public sealed class SQLiteTransaction : DbTransaction
    {
        private readonly Mono.Data.Sqlite.SqliteTransaction m_inner;
        private readonly IsolationLevel m_level;
        private SQLiteConnection m_connection;

        internal SQLiteTransaction(SQLiteConnection connection, Mono.Data.Sqlite.SqliteTransaction inner, IsolationLevel level)
        {
            m_connection = connection;
            m_inner = inner;
            m_level = level;
        }

        internal Mono.Data.Sqlite.SqliteTransaction Inner
        {
            get { return m_inner; }
        }

        public new SQLiteConnection Connection
        {
            get { return m_connection; }
        }

        protected override DbConnection DbConnection
        {
            get { return m_connection; }
        }

        public override IsolationLevel IsolationLevel
        {
            get { return m_level; }
        }

        public override void Commit()
        {
            SQLiteErrors.Run(() => m_inner.Commit());
            Ended();
        }

        public override void Rollback()
        {
            SQLiteErrors.Run(() => m_inner.Rollback());
            Ended();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_inner.Dispose();
                Ended();
            }
            base.Dispose(disposing);
        }

        private void Ended()
        {
            if (m_connection != null && ReferenceEquals(m_connection.Transaction, this))
            {
                m_connection.Transaction = null;
            }
            m_connection = null;
        }
    }
}
