/*
 * Builds the SQL text that counts documents under a target path, and reads the folders whose crawl
 * state is non-zero. The three count classes follow one pattern. Each has a static format string
 * built once from CDtDAOCmdUtility's common document sentence. A static CreateQuery turns the
 * non-crawl dictionary and the hidden-folder list into extra clauses and formats them into that
 * string. Read then returns the single count, or -1. The finished text goes to the string-taking
 * constructor, because CommandText itself is empty. CDtSelectNonCrawlList runs a fixed query and
 * collects path-to-state pairs into a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Data.Common;
using System.Text;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.DAO.SMB;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB.ProtocolHandler
{
    /// <summary>
    /// Class to create SELECT command to gather Document IDs to refresh
    /// </summary>
    public class CDtSelectDocCount : CDtDaoCommandQuery<int>
    {
        /// <summary>
        /// Format string with {1} for the exclusion clause and {2} for the hidden-folder clause.
        /// Index 0 is not appended here, so the target path only appears where the common sentence
        /// itself places {0}.
        /// </summary>
        private static readonly string Query =
            DaoUtility.COUNT(new StringBuilder().Append("SELECT "), "DocumentId")
            .Append(CDtDAOCmdUtility.CreateSelectDocCommonSentence())
            .Append(" {1}").Append(" {2}")
            .ToString();

        public CDtSelectDocCount()
            : base(isTransaction: false)
        {
        }
        /// <summary>
        /// Takes the text produced by CreateQuery as commandText. This is how the query reaches the
        /// base, because the CommandText override returns an empty string.
        /// </summary>
        public CDtSelectDocCount(string i_command)
            : base(isTransaction: false, commandText: i_command)
        {
        }
        public static string CreateQuery(string i_targetPath, IDictionary<string, int> i_nonCrawlList
            , IList<CDtItem> i_hiddenFolderList)
        {
            // Both clauses default to empty, so a null or empty list leaves its placeholder blank
            // and the count covers everything under the path.
            string strExclude = string.Empty;
            string strHiddenFolder = string.Empty;

            if (null != i_nonCrawlList
                && i_nonCrawlList.Count > 0)
            {
                var sbFolder = new StringBuilder();
                // The utility receives the builder and returns the one to use, and the returned
                // reference is the one read.
                sbFolder = CDtDAOCmdUtility.CreateExcludeFolderSentence(i_nonCrawlList, sbFolder);
                strExclude = sbFolder.ToString();
            }

            if (null != i_hiddenFolderList
                && i_hiddenFolderList.Count > 0)
            {
                var sbFolder = new StringBuilder();
                sbFolder = CDtDAOCmdUtility.CreateHiddenFolderSentence(i_hiddenFolderList, sbFolder);
                strHiddenFolder = sbFolder.ToString();
            }

            return string.Format(CultureInfo.InvariantCulture,
                CDtSelectDocCount.Query
                , i_targetPath
                , strExclude
                , strHiddenFolder
                );
        }
        /// <summary>
        /// Returns an empty string, so an instance built with the parameterless constructor carries
        /// no query text of its own.
        /// </summary>
        public override string CommandText
        {
            get { return string.Empty; }
        }
        protected override int Read(DbDataReader r)
        {
            if (null == r) { throw new ArgumentNullException("r"); }

            // -1 means no row came back, which keeps it apart from a real count of 0. Only column
            // 0 of the first row is read.
            int result = -1;
            if (r.Read())
            {
                result = r.GetInt32(0);
            }

            return result;
        }
    }
    /// <summary>
    /// Class to create SELECT command to gather Document IDs to refresh
    /// </summary>
    public class CDtSelectDocCountLimit : CDtDaoCommandQuery<int>
    {
        /// <summary>
        /// Counts the rows of an inner SELECT capped by Limit {3}, so the result never exceeds the
        /// limit. With 500 matching documents and a limit of 100 the count is 100; with 40 matching
        /// it is 40.
        /// </summary>
        private static readonly string Query =
            DaoUtility.COUNT(new StringBuilder().Append("SELECT "), "*")
            .Append(" FROM (")
            .Append("SELECT ").Append("d.").Append("DocumentId")
            .Append(CDtDAOCmdUtility.CreateSelectDocCommonSentence())
            .Append(" {1}").Append(" {2}")
            .Append(" Limit")
            .Append(" {3}")
            .Append(")")
            .ToString();

        public CDtSelectDocCountLimit()
            : base(isTransaction: false)
        {
        }
        public CDtSelectDocCountLimit(string i_command)
            : base(isTransaction: false, commandText: i_command)
        {
        }

        public static string CreateQuery(string i_targetPath, IDictionary<string, int> i_nonCrawlList
            , int i_limit, IList<CDtItem> i_hiddenFolderList)
        {
            string strExclude = string.Empty;
            string strHiddenFolder = string.Empty;

            if (null != i_nonCrawlList
                && i_nonCrawlList.Count > 0)
            {
                var sbFolder = new StringBuilder();
                sbFolder = CDtDAOCmdUtility.CreateExcludeFolderSentence(i_nonCrawlList, sbFolder);
                strExclude = sbFolder.ToString();
            }

            if (null != i_hiddenFolderList
                && i_hiddenFolderList.Count > 0)
            {
                var sbFolder = new StringBuilder();
                sbFolder = CDtDAOCmdUtility.CreateHiddenFolderSentence(i_hiddenFolderList, sbFolder);
                strHiddenFolder = sbFolder.ToString();
            }

            // i_limit is the third parameter but fills format index 3, after the hidden-folder
            // clause. Invariant culture fixes how it is written into the Limit clause whatever the
            // thread's culture.
            return string.Format(CultureInfo.InvariantCulture,
                CDtSelectDocCountLimit.Query
                , i_targetPath
                , strExclude
                , strHiddenFolder
                , i_limit
                );
        }
        public override string CommandText
        {
            get { return string.Empty; }
        }
        protected override int Read(DbDataReader r)
        {
            if (null == r) { throw new ArgumentNullException("r"); }

            int result = -1;
            if (r.Read())
            {
                result = r.GetInt32(0);
            }

            return result;
        }
    }
    public class CDtSelectExtNonAcquiredCount : CDtDaoCommandQuery<int>
    {
        /// <summary>
        /// Counts only documents whose ExtendedInfoState has its lowest bit set. A state of 3
        /// matches and a state of 2 does not. The exclusion clauses {1} and {2} follow this
        /// condition inside the subquery.
        /// </summary>
        private static readonly string Query =
            DaoUtility.COUNT(new StringBuilder().Append("SELECT "), "*")
            .Append(" FROM (")
            .Append("SELECT ").Append("d.").Append("DocumentId")
            .Append(CDtDAOCmdUtility.CreateSelectDocCommonSentence())
            // Extended not acquired condition
            .Append(" and ").Append("(")
            .Append(" d.").Append("ExtendedInfoState")
            .Append(" &  ").Append(1)
            .Append(" = ").Append(1).Append(")")
            .Append(" {1}").Append(" {2}")
            .Append(" )")
            .ToString();

        public CDtSelectExtNonAcquiredCount()
            : base(isTransaction: false)
        {
        }
        public CDtSelectExtNonAcquiredCount(string i_command)
            : base(isTransaction: false, commandText: i_command)
        {
        }

        /// <summary>
        /// Builds the clauses the same way as the other two CreateQuery methods. The three must
        /// stay in step if the utility calls change.
        /// </summary>
        public static string CreateQuery(string i_targetPath, IDictionary<string, int> i_nonCrawlList
            , IList<CDtItem> i_hiddenFolderList)
        {
            string strExclude = string.Empty;
            string strHiddenFolder = string.Empty;

            if (null != i_nonCrawlList
                && i_nonCrawlList.Count > 0)
            {
                var sbFolder = new StringBuilder();
                sbFolder = CDtDAOCmdUtility.CreateExcludeFolderSentence(i_nonCrawlList, sbFolder);
                strExclude = sbFolder.ToString();
            }

            if (null != i_hiddenFolderList
                && i_hiddenFolderList.Count > 0)
            {
                var sbFolder = new StringBuilder();
                sbFolder = CDtDAOCmdUtility.CreateHiddenFolderSentence(i_hiddenFolderList, sbFolder);
                strHiddenFolder = sbFolder.ToString();
            }

            return string.Format(CultureInfo.InvariantCulture,
                CDtSelectExtNonAcquiredCount.Query
                , i_targetPath
                , strExclude
                , strHiddenFolder
                );
        }
        public override string CommandText
        {
            get { return string.Empty; }
        }
        protected override int Read(DbDataReader r)
        {
            if (null == r) { throw new ArgumentNullException("r"); }

            int result = -1;
            if (r.Read())
            {
                result = r.GetInt32(0);
            }

            return result;
        }
    }

    public class CDtSelectNonCrawlList : CDtDaoCommandQuery<Param, IDictionary<string, int>>
    {
        /// <summary>
        /// Selects EncodedAbsLocation and CrawlState from the Folder table for rows whose
        /// CrawlState is not 0.
        /// </summary>
        private static readonly string COMMAND =
            DaoUtility.WHERE(
                    DaoUtility.FROM(
                        DaoUtility.SELECT(new StringBuilder())
                        .Append(CDtCreateFolderTable.Columns.EncodedAbsLocation).Append(",")
                        .Append(CDtCreateFolderTable.Columns.CrawlState)
                        )
                    .Append(TABLE_NAME)
                )
                .Append(CDtCreateFolderTable.Columns.CrawlState).Append("!=0")
                .ToString();
        /// <summary>
        /// This must stay a const. COMMAND, declared above, reads TABLE_NAME during static
        /// initialization, and a const is resolved at compile time. A static readonly field
        /// declared here would still be null at that point.
        /// </summary>
        private const string TABLE_NAME = "Folder";
        public CDtSelectNonCrawlList()
            : base(isTransaction: false)
        {
        }

        public override string CommandText
        {
            get { return CDtSelectNonCrawlList.COMMAND; }
        }

        /// <summary>
        /// No parameters are used because the query is fixed, so the parameter hooks below do
        /// nothing.
        /// </summary>
        protected override Param NewParameters()
        {
            return null;
        }

        protected override void CreateParameters()
        {
        }

        protected override void SetDbParameters(System.Data.Common.DbParameterCollection dbParameters, Param parameters)
        {
        }
        protected override IDictionary<string, int> Read(DbDataReader r)
        {
            // A null reader yields an empty dictionary rather than an exception.
            var result = new Dictionary<string, int>();

            if (null != r)
            {
                while (r.Read())
                {
                    string path = string.Empty;
                    int state = 0;
                    // A NULL path stays empty and a NULL state stays 0.
                    if (false == r.IsDBNull(0))
                    {
                        path = r.GetString(0);
                    }
                    if (false == r.IsDBNull(1))
                    {
                        state = r.GetInt32(1);
                    }
                    // Rows with an empty path or a state of -1 are dropped.
                    if((false == string.IsNullOrEmpty(path))
                        && (-1 != state))
                    {
                        // Dictionary.Add throws ArgumentException if the same path appears twice,
                        // so the paths read from the table must be distinct.
                        result.Add(path, state);
                    }
                }
            }

            return result;
        }
    }
}
