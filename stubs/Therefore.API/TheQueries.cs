// Stand-in for the Therefore client API (Therefore.API): attribute, multi and full-text queries and their results,
// written from the calls of part 019 (CDtCategoryV1 search). A query's settings are kept on the client; running it
// or fetching rows needs the Therefore server, which is not installed here, and fails as a call to an unreachable
// server does. ITheQuery (the attribute query's members) is 019's own file, linked into this project.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Therefore.API
{
    /// <summary>
    /// A condition on one field of a query.
    /// </summary>
    [ComImport]
    [Guid("3cfe475c-5c13-44a3-9bff-eacf6db5c4f6")]
    [CoClass(typeof(TheConditionClass))]
    public interface TheCondition
    {
        /// <summary>Field number.</summary>
        int FieldNo { get; set; }

        /// <summary>The condition text.</summary>
        string Condition { get; set; }

        /// <summary>Whether date values in the condition are UTC.</summary>
        bool IsUTC { get; set; }
    }

    /// <summary>
    /// A condition kept on the client.
    /// </summary>
    public class TheConditionClass : TheCondition
    {
        /// <summary>Field number.</summary>
        public int FieldNo { get; set; }

        /// <summary>The condition text.</summary>
        public string Condition { get; set; }

        /// <summary>Whether date values in the condition are UTC.</summary>
        public bool IsUTC { get; set; }
    }

    /// <summary>
    /// The conditions (TheCondition) of a query.
    /// </summary>
    [ComImport]
    [Guid("3f79343b-39c6-4cd5-9eb3-3d7f8e1c816c")]
    [CoClass(typeof(TheConditionListClass))]
    public interface TheConditionList : IEnumerable
    {
        /// <summary>Adds a condition.</summary>
        void Add(TheCondition pCondition);
    }

    /// <summary>
    /// A condition list kept on the client.
    /// </summary>
    public class TheConditionListClass : TheConditionList
    {
        private readonly List<TheCondition> m_conditions = new List<TheCondition>();

        /// <summary>Adds a condition.</summary>
        public void Add(TheCondition pCondition)
        {
            m_conditions.Add(pCondition);
        }

        /// <summary>The conditions.</summary>
        public IEnumerator GetEnumerator()
        {
            return m_conditions.GetEnumerator();
        }
    }

    /// <summary>
    /// The fields a query returns, in order.
    /// </summary>
    [ComImport]
    [Guid("c76c789e-14dc-4a3f-b45f-98b0bc47109a")]
    [CoClass(typeof(TheFieldListClass))]
    public interface TheFieldList
    {
        /// <summary>Adds a category field by number.</summary>
        void Add(int nFieldNo);

        /// <summary>Adds a document property field.</summary>
        void Add(TheIntQueryField nField);

        /// <summary>Removes all fields.</summary>
        void Clear();
    }

    /// <summary>
    /// A field list kept on the client.
    /// </summary>
    public class TheFieldListClass : TheFieldList
    {
        private readonly List<int> m_fields = new List<int>();

        /// <summary>Adds a category field by number.</summary>
        public void Add(int nFieldNo)
        {
            m_fields.Add(nFieldNo);
        }

        /// <summary>Adds a document property field.</summary>
        public void Add(TheIntQueryField nField)
        {
            m_fields.Add((int)nField);
        }

        /// <summary>Removes all fields.</summary>
        public void Clear()
        {
            m_fields.Clear();
        }

        /// <summary>The fields, comma-separated.</summary>
        public override string ToString()
        {
            return string.Join(",", m_fields);
        }
    }

    /// <summary>
    /// A read-only list of strings.
    /// </summary>
    [ComImport]
    [Guid("06acf255-8e00-4960-82b8-56b145ca46c9")]
    public interface ITheReadOnlyStringList : IEnumerable
    {
    }

    /// <summary>
    /// One row of a query result.
    /// </summary>
    [ComImport]
    [Guid("dfe8bcda-12bf-425c-acd1-3c2793e6f9e4")]
    [CoClass(typeof(TheQueryResultRowClass))]
    public interface TheQueryResultRow
    {
        /// <summary>Value of the n-th select field.</summary>
        object this[int nIndex] { get; }

        /// <summary>Document number.</summary>
        int DocNo { get; }

        /// <summary>Version number.</summary>
        int VersionNo { get; }

        /// <summary>Size in bytes.</summary>
        long SizeLong { get; }
    }

    /// <summary>
    /// A result row; only the server fills one.
    /// </summary>
    public class TheQueryResultRowClass : TheQueryResultRow
    {
        private readonly List<object> m_values = new List<object>();

        /// <summary>Value of the n-th select field.</summary>
        public object this[int nIndex]
        {
            get { return m_values[nIndex]; }
        }

        /// <summary>Document number.</summary>
        public int DocNo { get; internal set; }

        /// <summary>Version number.</summary>
        public int VersionNo { get; internal set; }

        /// <summary>Size in bytes.</summary>
        public long SizeLong { get; internal set; }
    }

    /// <summary>
    /// The rows (TheQueryResultRow) of a query result.
    /// </summary>
    [ComImport]
    [Guid("9eb92c40-34f2-42a2-8a5c-538be0c1af36")]
    [CoClass(typeof(TheQueryResultClass))]
    public interface TheQueryResult : IEnumerable
    {
    }

    /// <summary>
    /// A query result; only the server fills one.
    /// </summary>
    public class TheQueryResultClass : TheQueryResult
    {
        private readonly List<TheQueryResultRow> m_rows = new List<TheQueryResultRow>();

        /// <summary>The rows.</summary>
        public IEnumerator GetEnumerator()
        {
            return m_rows.GetEnumerator();
        }
    }

    /// <summary>
    /// An attribute query on a category; its members are ITheQuery's.
    /// </summary>
    [ComImport]
    [Guid("6fdf60a3-db4f-4d03-8f22-5ffe82cc6da2")]
    [CoClass(typeof(TheQueryClass))]
    public interface TheQuery : ITheQuery
    {
    }

    /// <summary>
    /// An attribute query kept on the client; running it fails.
    /// </summary>
    public class TheQueryClass : TheQuery
    {
        /// <summary>The category searched.</summary>
        public TheCategory Category { get; set; }

        /// <summary>The conditions.</summary>
        public TheConditionList Conditions { get; set; } = new TheConditionListClass();

        /// <summary>The fields returned.</summary>
        public TheFieldList SelectFields { get; set; } = new TheFieldListClass();

        /// <summary>Most rows returned.</summary>
        public int MaxRows { get; set; }

        /// <summary>Rows fetched at a time.</summary>
        public int RowBlockSize { get; set; }

        /// <summary>0: the query never runs.</summary>
        public int QueryID
        {
            get { return 0; }
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public TheQueryResult ExecuteAsync(TheServer pServer)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void ReleaseQuery(TheServer pServer, int nQueryID)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void LoadGlobalQuery(int nQueryNo, TheServer pServer)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the operator texts come from the server, which cannot be reached.</summary>
        public ITheReadOnlyStringList GetValidOperators(int nlcid)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>The query as text: category, conditions and fields, for the log.</summary>
        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            text.AppendFormat("Category={0}", (this.Category == null) ? string.Empty : this.Category.Name);
            foreach (TheCondition condition in this.Conditions)
            {
                text.AppendFormat(" [{0}]={1}", condition.FieldNo, condition.Condition);
            }
            text.AppendFormat(" Fields={0} MaxRows={1} RowBlockSize={2}", this.SelectFields, this.MaxRows, this.RowBlockSize);
            return text.ToString();
        }
    }

    /// <summary>
    /// The results (TheQueryResult) of a multi query.
    /// </summary>
    [ComImport]
    [Guid("c8e2d61b-a4cb-4f38-a30c-4d1b4616bda8")]
    [CoClass(typeof(TheMultiQueryResultClass))]
    public interface TheMultiQueryResult : IEnumerable
    {
    }

    /// <summary>
    /// Multi query results; only the server fills them.
    /// </summary>
    public class TheMultiQueryResultClass : TheMultiQueryResult
    {
        private readonly List<TheQueryResult> m_results = new List<TheQueryResult>();

        /// <summary>The results.</summary>
        public IEnumerator GetEnumerator()
        {
            return m_results.GetEnumerator();
        }
    }

    /// <summary>
    /// A query that fetches the further rows of a running query.
    /// </summary>
    [ComImport]
    [Guid("734928fd-40db-40cd-a75d-cff809ac759b")]
    [CoClass(typeof(TheMultiQueryClass))]
    public interface TheMultiQuery
    {
        /// <summary>Rows fetched at a time.</summary>
        int RowBlockSize { get; set; }

        /// <summary>Fetches the next rows of a running query; true when no rows are left.</summary>
        bool GetNextResultRows(TheServer pServer, int nQueryID, out TheMultiQueryResult ppResult);
    }

    /// <summary>
    /// A multi query kept on the client; fetching fails.
    /// </summary>
    public class TheMultiQueryClass : TheMultiQuery
    {
        /// <summary>Rows fetched at a time.</summary>
        public int RowBlockSize { get; set; }

        /// <summary>Fails: the server cannot be reached.</summary>
        public bool GetNextResultRows(TheServer pServer, int nQueryID, out TheMultiQueryResult ppResult)
        {
            throw CTheUnreachable.Error();
        }
    }

    /// <summary>
    /// One hit of a full-text query.
    /// </summary>
    [ComImport]
    [Guid("e59e8ce8-bd0d-4e7d-9593-2664bb78a6eb")]
    [CoClass(typeof(TheFullTextQueryResultRowClass))]
    public interface TheFullTextQueryResultRow
    {
        /// <summary>Document number.</summary>
        int DocNo { get; }

        /// <summary>Title.</summary>
        string Title { get; }

        /// <summary>Extensions of the files, '|'-separated.</summary>
        string Extension { get; }

        /// <summary>Last modified (UTC).</summary>
        DateTime Modified { get; }

        /// <summary>Size in bytes.</summary>
        long DocSizeLong { get; }
    }

    /// <summary>
    /// A full-text hit; only the server fills one.
    /// </summary>
    public class TheFullTextQueryResultRowClass : TheFullTextQueryResultRow
    {
        /// <summary>Document number.</summary>
        public int DocNo { get; internal set; }

        /// <summary>Title.</summary>
        public string Title { get; internal set; }

        /// <summary>Extensions of the files.</summary>
        public string Extension { get; internal set; }

        /// <summary>Last modified.</summary>
        public DateTime Modified { get; internal set; }

        /// <summary>Size in bytes.</summary>
        public long DocSizeLong { get; internal set; }
    }

    /// <summary>
    /// The hits (TheFullTextQueryResultRow) of a full-text query.
    /// </summary>
    [ComImport]
    [Guid("22de19ed-c7eb-49b2-9e19-8c4f2edbd296")]
    [CoClass(typeof(TheFullTextQueryResultClass))]
    public interface TheFullTextQueryResult : IEnumerable
    {
        /// <summary>Number of hits.</summary>
        int Count { get; }
    }

    /// <summary>
    /// Full-text hits; only the server fills them.
    /// </summary>
    public class TheFullTextQueryResultClass : TheFullTextQueryResult
    {
        private readonly List<TheFullTextQueryResultRow> m_rows = new List<TheFullTextQueryResultRow>();

        /// <summary>Number of hits.</summary>
        public int Count
        {
            get { return m_rows.Count; }
        }

        /// <summary>The hits.</summary>
        public IEnumerator GetEnumerator()
        {
            return m_rows.GetEnumerator();
        }
    }

    /// <summary>
    /// A full-text query.
    /// </summary>
    [ComImport]
    [Guid("fa6e6aa2-e0c6-42e8-89b2-55c58cf24eb0")]
    [CoClass(typeof(TheFullTextQueryClass))]
    public interface TheFullTextQuery
    {
        /// <summary>The words searched for.</summary>
        string Search { get; set; }

        /// <summary>The categories searched.</summary>
        IList<int> Categories { get; }

        /// <summary>Context mode.</summary>
        TheFullTextContext ContextMode { get; set; }

        /// <summary>Sort order.</summary>
        TheFullTextSortOrder SortOrder { get; set; }

        /// <summary>Fuzzy search level.</summary>
        int FuzzySearchLevel { get; set; }

        /// <summary>Whether the thesaurus is used.</summary>
        bool UseThesaurus { get; set; }

        /// <summary>Rows fetched at a time.</summary>
        int BlockSize { get; set; }

        /// <summary>Most rows returned.</summary>
        int MaxRows { get; set; }

        /// <summary>Whether index data and file contents are searched.</summary>
        void SetSearchScope(bool bIndexData, bool bContents);

        /// <summary>Starts the query on the server; returns its number.</summary>
        int ExecuteAsync(TheServer pServer);

        /// <summary>Fetches the next hits; true when no hits are left.</summary>
        bool GetNextResultRows(TheServer pServer, int nQueryID, out TheFullTextQueryResult ppResult);

        /// <summary>Ends a running query on the server.</summary>
        void ReleaseQuery(TheServer pServer, int nQueryID);
    }

    /// <summary>
    /// A full-text query kept on the client; running it fails.
    /// </summary>
    public class TheFullTextQueryClass : TheFullTextQuery
    {
        private readonly List<int> m_categories = new List<int>();

        /// <summary>The words searched for.</summary>
        public string Search { get; set; }

        /// <summary>The categories searched.</summary>
        public IList<int> Categories
        {
            get { return m_categories; }
        }

        /// <summary>Context mode.</summary>
        public TheFullTextContext ContextMode { get; set; }

        /// <summary>Sort order.</summary>
        public TheFullTextSortOrder SortOrder { get; set; }

        /// <summary>Fuzzy search level.</summary>
        public int FuzzySearchLevel { get; set; }

        /// <summary>Whether the thesaurus is used.</summary>
        public bool UseThesaurus { get; set; }

        /// <summary>Rows fetched at a time.</summary>
        public int BlockSize { get; set; }

        /// <summary>Most rows returned.</summary>
        public int MaxRows { get; set; }

        /// <summary>Whether index data is searched.</summary>
        internal bool SearchIndexData { get; private set; }

        /// <summary>Whether file contents are searched.</summary>
        internal bool SearchContents { get; private set; }

        /// <summary>Whether index data and file contents are searched.</summary>
        public void SetSearchScope(bool bIndexData, bool bContents)
        {
            this.SearchIndexData = bIndexData;
            this.SearchContents = bContents;
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public int ExecuteAsync(TheServer pServer)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public bool GetNextResultRows(TheServer pServer, int nQueryID, out TheFullTextQueryResult ppResult)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void ReleaseQuery(TheServer pServer, int nQueryID)
        {
            throw CTheUnreachable.Error();
        }
    }
}
