// Stand-in for System.Data.SQLite: the provider's exception, carrying SQLite's result code (1 error,
// 5 busy, 11 corrupt, 26 not a database, ...) as ErrorCode, made from Mono.Data.Sqlite's exception.
using System;
using System.Data.Common;

namespace System.Data.SQLite
{
    /// <summary>An SQLite failure with its result code.</summary>
    [Serializable]
    public sealed class SQLiteException : DbException
    {
        private readonly int m_errorCode;

        public SQLiteException()
        {
        }

        public SQLiteException(string message)
            : base(message)
        {
        }

        public SQLiteException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public SQLiteException(int errorCode, string message)
            : base(message)
        {
            m_errorCode = errorCode;
        }

        internal SQLiteException(Mono.Data.Sqlite.SqliteException inner)
            : base(inner.Message, inner)
        {
            m_errorCode = (int)inner.ErrorCode;
        }

        private SQLiteException(Runtime.Serialization.SerializationInfo info, Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>SQLite's result code.</summary>
        public override int ErrorCode
        {
            get { return m_errorCode; }
        }
    }
}
