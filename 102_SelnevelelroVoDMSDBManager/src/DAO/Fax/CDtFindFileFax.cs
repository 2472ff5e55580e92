using Selnevel.elroVo.DMS.DBManager.Utility;
using System;
using System.Globalization;
using System.IO;
using System.Security;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    using Exception = System.Exception;
    /// <summary>
    /// Find file(*.iwfu) class for RecursivDirectory.
    /// Find file(*.iwfu) class for specifed date directory.
    /// Find file(*.iwfu) class for specifed date to today.
    /// </summary>
    public class CDtFindFileFax : CDtFindFile
    {
        /// <summary>
        /// Set by every GetFilter call and read back through IsFindRetryWithDefaultFilter. It is
        /// true only while the "*.iwfu" filter is in effect.
        /// </summary>
        private bool m_isFindRetry = false;
        private string m_rootDir = string.Empty;

        /// <summary>
        /// Minimum number of characters a path needs beyond m_rootDir to count as a day folder.
        /// Below this length, both GetFilter and IsFindDir use the base behaviour.
        /// </summary>
        private const int DATE_DIR_LENGTH = 11;

        /// <summary>Logging Manage infomation.</summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        /// <summary>Constructor</summary>
        public CDtFindFileFax(string dir)
            : base(dir)
        {
            m_rootDir = dir;
            // With MinValue every parsed folder date compares as later or equal, so no folder is
            // excluded until InitialDate is set.
            InitialDate = DateTime.MinValue;
        }

        /// <summary>Initial datetime.</summary>
        internal DateTime InitialDate { get; set; }

        /// <summary>is A-box (not filter)?</summary>
        /// <value>true, not use auto backup filefilter, otherwise false.</value>
        internal bool IsABox { get; set; }

        /// <summary>
        /// Gets a value indicating whether it is find retry with default filtering.
        /// </summary>
        protected override bool IsFindRetryWithDefaultFilter
        {
            get { return m_isFindRetry; }
        }

        /// <summary>
        /// only auto, it specifies iwfu file filtering.
        /// </summary>
        /// <param name="dir"> current directory.</param>
        /// <returns>filter path.</returns>
        protected override string GetFilter(string dir)
        {
            // IsABox switches the extension filter off entirely. Null, empty or too-short paths
            // cannot be a day folder either.
            if ((string.IsNullOrEmpty(dir))
                || (dir.Length < m_rootDir.Length + DATE_DIR_LENGTH)
                || IsABox)
            {
                //    RootPathが設定されているが、日付ディレクトリが指定できなかった場合は
                //    通常フィルタリングとしてリトライをかける。

                m_isFindRetry = false;
                return base.GetFilter(dir);
            }

            try
            {
                // The "(n)" suffix is stripped first, otherwise the fixed-length cut below would
                // land in the wrong place.
                string currentDir = removeSuffixData(dir, m_rootDir);
                // This cannot go negative. The length check above and removeSuffixData together
                // always leave at least root length plus DATE_DIR_LENGTH characters.
                currentDir = currentDir.Remove(currentDir.Length - DATE_DIR_LENGTH);
                // Only a path exactly DATE_DIR_LENGTH characters below the root matches, and the
                // match ignores case. Deeper paths, or paths under another root, get the base
                // filter.
                if (m_rootDir.Equals(currentDir, StringComparison.OrdinalIgnoreCase))
                {
                    // 拡張子(.iwfu)ファイル要求に変換する
                    m_isFindRetry = true;
                    return "*.iwfu";
                }
            }
            catch (ArgumentException e)
            {
                s_log.LogErrorException(e);
            }

            // Also reached after a logged ArgumentException, so a failure here never stops the
            // search.
            m_isFindRetry = false;
            return base.GetFilter(dir);
        }

        /// <summary>search directory condition.</summary>
        /// <param name="dir"> current directory.</param>
        /// <returns>
        /// true, directory name >= start day folder name of search directory.
        /// false, directory name < start day folder name of search directory.
        /// </returns>
        protected override bool IsFindDir(string dir)
        {
            if ((string.IsNullOrEmpty(dir))
                || (dir.Length < m_rootDir.Length + DATE_DIR_LENGTH))
            {
                // 階層規定が満たされていない場合、ファイルを返却する
                return base.IsFindDir(dir);
            }

            return CheckPathAfterInitialDate(InitialDate, dir, m_rootDir);
        }

        /// <summary>path is after specified initial datetime.</summary>
        /// <param name="i_initialDate"> initial datetime.</param>
        /// <param name="i_dir"> morning directory(day) in search directory.</param>
        /// <param name="i_rootDir"> search directory.</param>
        /// <returns>
        /// true, path(day information) >= initial datetime.
        /// false, path(day information) &lt; initial datetime.
        /// </returns>
        internal static bool CheckPathAfterInitialDate(DateTime i_initialDate, string i_dir, string i_rootDir)
        {
            try
            {
                string datafile = removeSuffixData(i_dir, i_rootDir);
                DateTime dirDay = getDateTimeInDir(datafile);
                // A day folder parses to midnight. So the folder for InitialDate's own day is kept
                // only when InitialDate has no time part, because a later time on that day
                // compares greater.
                return dirDay.CompareTo( i_initialDate ) >= 0;
            }
            catch (ArgumentException e)
            {
                s_log.LogErrorException(e);
            }

            // A path that cannot be checked is searched rather than skipped.
            return true;
        }

        /// <summary>dayFolderPath to datetime ( day information )</summary>
        /// <param name="dayFolderPath">day folder representing day information.</param>
        /// <returns>day information.</returns>
        private static DateTime getDateTimeInDir(string dayFolderPath)
        {
            try
            {
                // Day, month and year come from the last three path segments, read upward. A value
                // such as month 13 makes new DateTime throw ArgumentOutOfRangeException, which the
                // ArgumentException handler below catches.
                int day = Convert.ToInt32( Path.GetFileName( dayFolderPath ), CultureInfo.InvariantCulture );

                string monthFolderPath = Path.GetDirectoryName( dayFolderPath );
                int month = Convert.ToInt32( Path.GetFileName( monthFolderPath ), CultureInfo.InvariantCulture );

                string yearFolderPath = Path.GetDirectoryName( monthFolderPath );
                int year = Convert.ToInt32( Path.GetFileName( yearFolderPath ), CultureInfo.InvariantCulture );

                // On any parse failure MaxValue is returned, so the >= comparison keeps the
                // folder.
                return new DateTime(year, month, day);
            }
            catch (ArgumentException) { }
            catch (FormatException) { }
            catch (OverflowException) { }
            catch (IOException) { }

            // errorの場合は日付比較しないようにする。
            return DateTime.MaxValue;
        }

        /// <summary>delete of the suffix added to file.</summary>
        /// <param name="dir"> target target directory.</param>
        /// <param name="rootDir"> search directory.</param>
        /// <returns>removed suffix data.</returns>
        private static string removeSuffixData(string dir, string rootDir)
        {
            // Example: "...\05(2)", whose '(' lies past the date part, becomes "...\05". A '('
            // inside root length plus DATE_DIR_LENGTH is left alone.
            if (dir.EndsWith(')'.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                int suffixIndex = dir.LastIndexOf('(');
                if (suffixIndex >= rootDir.Length + DATE_DIR_LENGTH)
                {
                    return dir.Remove(suffixIndex);
                }
            }

            return dir;
        }

        public override bool Root()
        {
            bool isFirst = base.FindFirstFileEx(base.RootPath);

            if (isFirst)
            {
                base.Data.SetRoot(base.RootPath);
            }
            else
            {
                // The failed native search is closed before falling back to DirectoryInfo.
                base.FindClose();
                return RootRetry(base.RootPath);
            }

            return isFirst;
        }

        /// <summary>
        /// Whenever this returns, it returns true, so Root() reports success even when the root is
        /// known only by its path string.
        /// </summary>
        private bool RootRetry(string root)
        {
            s_log.LogWarning("root retry to DirectoryInfo. path={0}", root);
            DirectoryInfo info = null;

            try
            {
                info = new DirectoryInfo(root);
                base.Data.SetRoot(info);
                s_log.LogWarning("DirectoryInfo ok. path={0}", root);
            }
            catch (IOException ex)
            {
                s_log.LogErrorException(ex);
            }
            catch (ArgumentException ex)
            {
                s_log.LogErrorException(ex);
            }
            catch (SecurityException ex)
            {
                s_log.LogErrorException(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                s_log.LogErrorException(ex);
            }
            catch (Exception ex)
            {
                // Anything outside the expected failure types is logged and rethrown, so it
                // escapes Root().
                s_log.LogErrorException(ex);
                throw;
            }

            // info stays null only when the DirectoryInfo constructor itself threw.
            if (null == info)
            {
                // DirectoryInfoの生成に失敗した場合、ルートパスを設定する
                base.Data.SetRootPath(root);
                s_log.LogWarning("DirectoryInfo is null. path={0}", root);
            }

            return true;        //常にtrue
        }
    }
}
