// Stand-in for System.Data.SQLite: a command's parameters, found by name ("@Name") or position.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace System.Data.SQLite
{
    /// <summary>The parameters of one SQLiteCommand.</summary>
    public sealed class SQLiteParameterCollection : DbParameterCollection
    {
        private readonly List<SQLiteParameter> m_items = new List<SQLiteParameter>();
        private readonly object m_syncRoot = new object();

        internal SQLiteParameterCollection()
        {
        }

        internal IEnumerable<SQLiteParameter> Items
        {
            get { return m_items; }
        }

        public SQLiteParameter Add(string parameterName, DbType parameterType)
        {
            return Add(parameterName, parameterType, 0, null);
        }

        public SQLiteParameter Add(string parameterName, DbType parameterType, int parameterSize)
        {
            return Add(parameterName, parameterType, parameterSize, null);
        }

        public SQLiteParameter Add(string parameterName, DbType parameterType, int parameterSize, string sourceColumn)
        {
            SQLiteParameter param = new SQLiteParameter(parameterName, parameterType, parameterSize, sourceColumn);
            m_items.Add(param);
            return param;
        }

        public SQLiteParameter AddWithValue(string parameterName, object value)
        {
            SQLiteParameter param = new SQLiteParameter();
            param.ParameterName = parameterName;
            param.Value = value;
            m_items.Add(param);
            return param;
        }

        public new SQLiteParameter this[string parameterName]
        {
            get { return (SQLiteParameter)GetParameter(parameterName); }
        }

        public new SQLiteParameter this[int index]
        {
            get { return m_items[index]; }
        }

        public override int Count
        {
            get { return m_items.Count; }
        }

        public override object SyncRoot
        {
            get { return m_syncRoot; }
        }

        public override int Add(object value)
        {
            m_items.Add((SQLiteParameter)value);
            return m_items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
            {
                Add(value);
            }
        }

        public override void Clear()
        {
            m_items.Clear();
        }

        public override bool Contains(object value)
        {
            return m_items.Contains(value as SQLiteParameter);
        }

        public override bool Contains(string value)
        {
            return IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)m_items).CopyTo(array, index);
        }

        public override IEnumerator GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        public override int IndexOf(object value)
        {
            return m_items.IndexOf(value as SQLiteParameter);
        }

        public override int IndexOf(string parameterName)
        {
            return m_items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value)
        {
            m_items.Insert(index, (SQLiteParameter)value);
        }

        public override void Remove(object value)
        {
            m_items.Remove(value as SQLiteParameter);
        }

        public override void RemoveAt(int index)
        {
            m_items.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            m_items.RemoveAt(IndexOfOrThrow(parameterName));
        }

        protected override DbParameter GetParameter(int index)
        {
            return m_items[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            return m_items[IndexOfOrThrow(parameterName)];
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            m_items[index] = (SQLiteParameter)value;
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            m_items[IndexOfOrThrow(parameterName)] = (SQLiteParameter)value;
        }

        private int IndexOfOrThrow(string parameterName)
        {
            int index = IndexOf(parameterName);
            if (index < 0)
            {
                throw new IndexOutOfRangeException("no parameter " + parameterName);
            }
            return index;
        }
    }
}
