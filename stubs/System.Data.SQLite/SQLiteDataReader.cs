// Stand-in for System.Data.SQLite: the rows of a query, read through Mono.Data.Sqlite's reader.
using System.Collections;
using System.Data.Common;

namespace System.Data.SQLite
{
    /// <summary>Reads the rows a command returns, forward only.</summary>
    public sealed class SQLiteDataReader : DbDataReader
    {
        private readonly Mono.Data.Sqlite.SqliteDataReader m_inner;

        internal SQLiteDataReader(Mono.Data.Sqlite.SqliteDataReader inner)
        {
            m_inner = inner;
        }

        public override int Depth { get { return m_inner.Depth; } }
        public override int FieldCount { get { return m_inner.FieldCount; } }
        public override bool HasRows { get { return m_inner.HasRows; } }
        public override bool IsClosed { get { return m_inner.IsClosed; } }
        public override int RecordsAffected { get { return m_inner.RecordsAffected; } }
        public override object this[int ordinal] { get { return m_inner[ordinal]; } }
        public override object this[string name] { get { return m_inner[name]; } }

        public override bool Read()
        {
            return SQLiteErrors.Run(() => m_inner.Read());
        }

        public override bool NextResult()
        {
            return SQLiteErrors.Run(() => m_inner.NextResult());
        }

        public override void Close()
        {
            m_inner.Close();
        }

        public override DataTable GetSchemaTable()
        {
            return m_inner.GetSchemaTable();
        }

        public override bool GetBoolean(int ordinal) { return m_inner.GetBoolean(ordinal); }
        public override byte GetByte(int ordinal) { return m_inner.GetByte(ordinal); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return m_inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override char GetChar(int ordinal) { return m_inner.GetChar(ordinal); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return m_inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override string GetDataTypeName(int ordinal) { return m_inner.GetDataTypeName(ordinal); }
        public override DateTime GetDateTime(int ordinal) { return m_inner.GetDateTime(ordinal); }
        public override decimal GetDecimal(int ordinal) { return m_inner.GetDecimal(ordinal); }
        public override double GetDouble(int ordinal) { return m_inner.GetDouble(ordinal); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
        public override Type GetFieldType(int ordinal) { return m_inner.GetFieldType(ordinal); }
        public override float GetFloat(int ordinal) { return m_inner.GetFloat(ordinal); }
        public override Guid GetGuid(int ordinal) { return m_inner.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return m_inner.GetInt16(ordinal); }
        public override int GetInt32(int ordinal) { return m_inner.GetInt32(ordinal); }
        public override long GetInt64(int ordinal) { return m_inner.GetInt64(ordinal); }
        public override string GetName(int ordinal) { return m_inner.GetName(ordinal); }
        public override int GetOrdinal(string name) { return m_inner.GetOrdinal(name); }
        public override string GetString(int ordinal) { return m_inner.GetString(ordinal); }
        public override object GetValue(int ordinal) { return m_inner.GetValue(ordinal); }
        public override int GetValues(object[] values) { return m_inner.GetValues(values); }
        public override bool IsDBNull(int ordinal) { return m_inner.IsDBNull(ordinal); }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
