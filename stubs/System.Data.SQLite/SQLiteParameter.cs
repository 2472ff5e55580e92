// Stand-in for System.Data.SQLite: a command parameter. It only holds its name, type and value; the
// command hands them on to Mono.Data.Sqlite when it runs.
using System.Data.Common;

namespace System.Data.SQLite
{
    /// <summary>A named, typed value bound to a command.</summary>
    public sealed class SQLiteParameter : DbParameter
    {
        private string m_name = string.Empty;
        private string m_sourceColumn = string.Empty;
        private DbType m_dbType = DbType.String;
        private ParameterDirection m_direction = ParameterDirection.Input;
        private DataRowVersion m_sourceVersion = DataRowVersion.Current;

        public SQLiteParameter()
        {
        }

        public SQLiteParameter(string parameterName, DbType dbType, int size, string sourceColumn)
        {
            m_name = parameterName ?? string.Empty;
            m_dbType = dbType;
            Size = size;
            m_sourceColumn = sourceColumn ?? string.Empty;
        }

        public override DbType DbType
        {
            get { return m_dbType; }
            set { m_dbType = value; }
        }

        public override ParameterDirection Direction
        {
            get { return m_direction; }
            set { m_direction = value; }
        }

        public override bool IsNullable { get; set; }

        public override string ParameterName
        {
            get { return m_name; }
            set { m_name = value ?? string.Empty; }
        }

        public override int Size { get; set; }

        public override string SourceColumn
        {
            get { return m_sourceColumn; }
            set { m_sourceColumn = value ?? string.Empty; }
        }

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion
        {
            get { return m_sourceVersion; }
            set { m_sourceVersion = value; }
        }

        public override object Value { get; set; }

        public override void ResetDbType()
        {
            m_dbType = DbType.String;
        }
    }
}
