// Stand-in for System.Data.SQLite: an SQL command. Its text, parameters and connection are handed on to a
// Mono.Data.Sqlite command each time it runs; the statement joins the connection's open transaction.
using System.ComponentModel;
using System.Data.Common;

namespace System.Data.SQLite
{
    /// <summary>One SQL text (one or more statements) with its parameters.</summary>
    public sealed class SQLiteCommand : DbCommand
    {
        private readonly SQLiteParameterCollection m_parameters = new SQLiteParameterCollection();
        private readonly Mono.Data.Sqlite.SqliteCommand m_inner = new Mono.Data.Sqlite.SqliteCommand();
        private SQLiteConnection m_connection;
        private SQLiteTransaction m_transaction;
        private string m_commandText = string.Empty;
        private int m_commandTimeout = 30;
        private CommandType m_commandType = CommandType.Text;
        private UpdateRowSource m_updatedRowSource = UpdateRowSource.None;

        public SQLiteCommand()
        {
        }

        public SQLiteCommand(string commandText)
        {
            CommandText = commandText;
        }

        public SQLiteCommand(string commandText, SQLiteConnection connection)
        {
            CommandText = commandText;
            m_connection = connection;
        }

        public override string CommandText
        {
            get { return m_commandText; }
            set { m_commandText = value ?? string.Empty; }
        }

        public override int CommandTimeout
        {
            get { return m_commandTimeout; }
            set { m_commandTimeout = value; }
        }

        /// <summary>
        /// Any CommandType is stored here and passed on to the inner command, while
        /// System.Data.SQLite accepts only CommandType.Text and throws NotSupportedException for
        /// any other value.
        /// </summary>
        public override CommandType CommandType
        {
            get { return m_commandType; }
            set { m_commandType = value; }
        }

        [Browsable(false)]
        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return m_updatedRowSource; }
            set { m_updatedRowSource = value; }
        }

        public new SQLiteConnection Connection
        {
            get { return m_connection; }
            set { m_connection = value; }
        }

        public new SQLiteParameterCollection Parameters
        {
            get { return m_parameters; }
        }

        protected override DbConnection DbConnection
        {
            get { return m_connection; }
            set { m_connection = (SQLiteConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return m_parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return m_transaction; }
            set { m_transaction = (SQLiteTransaction)value; }
        }

        public override void Cancel()
        {
            m_inner.Cancel();
        }

        /// <summary>Statements are compiled when the command runs, so nothing is done ahead.</summary>
        public override void Prepare()
        {
        }

        public override int ExecuteNonQuery()
        {
            return Run(() => m_inner.ExecuteNonQuery());
        }

        public override object ExecuteScalar()
        {
            return Run(() => m_inner.ExecuteScalar());
        }

        public new SQLiteDataReader ExecuteReader()
        {
            return (SQLiteDataReader)ExecuteDbDataReader(CommandBehavior.Default);
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return Run(() => new SQLiteDataReader(m_inner.ExecuteReader(behavior)));
        }

        protected override DbParameter CreateDbParameter()
        {
            return new SQLiteParameter();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_inner.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>Hands text, type, timeout, connection, transaction and parameters on and runs the statement.</summary>
        private T Run<T>(Func<T> execute)
        {
            if (m_connection == null)
            {
                throw new InvalidOperationException("no connection is set on the command");
            }
            m_inner.Connection = m_connection.Inner;
            SQLiteTransaction tran = m_transaction ?? m_connection.Transaction;
            m_inner.Transaction = tran != null ? tran.Inner : null;
            m_inner.CommandText = m_commandText;
            m_inner.CommandType = m_commandType;
            m_inner.CommandTimeout = m_commandTimeout;
            m_inner.Parameters.Clear();
            foreach (SQLiteParameter param in m_parameters.Items)
            {
                Mono.Data.Sqlite.SqliteParameter inner = m_inner.CreateParameter();
                inner.ParameterName = param.ParameterName;
                inner.DbType = param.DbType;
                inner.Direction = param.Direction;
                inner.Size = param.Size;
                inner.Value = param.Value ?? DBNull.Value;
                m_inner.Parameters.Add(inner);
            }

            m_connection.Started(this);
            try
            {
                return SQLiteErrors.Run(execute);
            }
            finally
            {
                m_connection.Ended(this);
            }
        }
    }
}
