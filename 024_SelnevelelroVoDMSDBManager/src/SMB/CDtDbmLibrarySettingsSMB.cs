/*
 * Wraps a library's base settings for the SMB crawler. The constructor reads each value once,
 * checks it against fixed bounds and keeps the result in a typed field. Values come from the base
 * settings through GetAdd, with the values from Default as fallback. The pooling interval and the
 * thumbnail-cache flag come instead from the detail data whenever CDtDBManagerUtility returns one.
 * Most setters write the value straight back with SetAdd, which keeps the base settings and these
 * fields in step. The thumbnail limit and the refresh ratio are kept only here. ToString dumps
 * every value for logging.
 */
using System;
using System.Text;
using System.Globalization;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.DAO.SMB.ProtocolHandler;

namespace Selnevel.elroVo.DMS.DBManager.SMB
{
    /// <summary>
    /// Derives from CDtDbmLibrarySettings and also holds the instance it was built from. All
    /// write-backs go to that held instance, not to this object's own base part.
    /// </summary>
    public class CDtDbmLibrarySettingsSMB : CDtDbmLibrarySettings
    {
        #region member
        /// <summary>
        /// Receives every SetAdd write-back, so it must be set before any property setter runs.
        /// </summary>
        private CDtDbmLibrarySettings m_baseSettings;
        private int m_dbFileThumbnailLimit;
        private double m_dbFileSizeRefreshRatio;
        private int m_poolingInterval;
        private bool m_useWatcher;
        private int m_searchOptionData;
        private bool m_crawl;
        private int m_maxDBFileSize;
        private int m_refreshTerm;
        private DateTime m_previousRefreshDate;
        private DateTime m_previousCrawlEndDateTime;
        private bool m_isThumbCacheValid;
        /// <summary>
        /// Read once in the constructor. When it is non-null it overrides the stored pooling
        /// interval and the thumbnail-cache flag.
        /// </summary>
        private CDtDetailData m_detailData;
        #endregion

        internal CDtDbmLibrarySettingsSMB(CDtDbmLibrarySettings baseSettings)
            : base(baseSettings)
        {
            // Assigned first because the setters called below use m_baseSettings.SetAdd and would
            // throw on a null field.
            this.m_baseSettings = baseSettings;
            // Defaults here come from this instance's Default, while SetDefaultPoolingInterval
            // reads m_baseSettings.Default.
            var defaultType = this.Default;
            // set fields.
            this.m_detailData = CDtDBManagerUtility.GetDetailData();
            // GetAdd takes the key, a default and a parser. The result is unwrapped with .Value
            // only after validation.
            var dbFileThumbnailLimit = baseSettings.GetAdd("DbFileThumbnailLimit"
                        , defaultType.DbFileThumbnailLimit
                        , int.TryParse);
            // Checked against the bounds 300 to 60000, with the default handed to validateRang as
            // the fallback.
            dbFileThumbnailLimit
                = CDtDbmSettingsUtility.validateRang(dbFileThumbnailLimit
                                                , 300
                                                , 60000
                                                , defaultType.DbFileThumbnailLimit);
            // The private setter only stores the field, so this value is never written back to the
            // base settings.
            this.DbFileThumbnailLimit = dbFileThumbnailLimit.Value;

            // Parsed with CDtDbmSettingsUtility.TryParseInvaliant instead of double.TryParse, with
            // the default as fallback.
            var dbFileSizeRefreshRatio
                = baseSettings.GetAddDouble("DbFileSizeRefreshRatio",
                                      defaultType.DbFileSizeRefreshRatio,
                                      CDtDbmSettingsUtility.TryParseInvaliant);
            // Bounded to 0.1 to 1.0, with the default as fallback.
            dbFileSizeRefreshRatio
                = CDtDbmSettingsUtility.validateRang(dbFileSizeRefreshRatio
                                                , 0.1
                                                , 1.0
                                                , defaultType.DbFileSizeRefreshRatio);
            this.DbFileSizeRefreshRatio = dbFileSizeRefreshRatio.Value;


            #region from databaseSettings
            // Detail data takes precedence, and its value is used without any range check.
            if (null != this.m_detailData)
            {
                this.PoolingInterval = this.m_detailData.PoolingInterval;
            }
            else
            {
                var poolingInterval = baseSettings.GetAdd("PoolingInterval"
                                , defaultType.PoolingInterval
                                , int.TryParse);
                // Zero skips the range check and is kept as it is. Any other value goes through
                // the 10 to 60 bounds, so 5 is handed to validateRang while 0 stays 0.
                if (poolingInterval != 0)
                {
                    poolingInterval
                        = CDtDbmSettingsUtility.validateRang(poolingInterval
                                                        , 10
                                                        , 60
                                                        , defaultType.PoolingInterval);
                }
                // The setter also writes the value back under "PoolingInterval", so a value taken
                // from the detail data ends up stored in the base settings too.
                this.PoolingInterval = poolingInterval.Value;
            }

            var useWatcher = baseSettings.GetAdd("UseWatcher",
                                          defaultType.UseWatcher,
                                          bool.TryParse);
            // Booleans are only checked for null, so any parsed true or false is accepted.
            useWatcher
                = CDtDbmSettingsUtility.validateNull(useWatcher
                                                , defaultType.UseWatcher);
            this.UseWatcher = useWatcher.Value;

            // The key is "SearchOption" while the property is SearchOptionData. Its setter writes
            // back under the same key.
            var searchOption
                = baseSettings.GetAdd("SearchOption",
                                      defaultType.SearchOptionData,
                                      int.TryParse);
            // Allowed range is 0 to 3.
            searchOption = CDtDbmSettingsUtility.validateRang(searchOption
                                                        , 0
                                                        , 3
                                                        , defaultType.SearchOptionData);
            this.SearchOptionData = searchOption.Value;

            var crawl = baseSettings.GetAdd("Crawl",
                                defaultType.Crawl,
                                bool.TryParse);
            crawl = CDtDbmSettingsUtility.validateNull(crawl, defaultType.Crawl);
            this.Crawl = crawl.Value;

            var maxDBFileSize = baseSettings.GetAdd("MaxDBFileSize",
                                    defaultType.MaxDBFileSize,
                                    int.TryParse);
            // Allowed range is 10 to 3000.
            maxDBFileSize = CDtDbmSettingsUtility.validateRang(maxDBFileSize
                                                    , 10
                                                    , 3000
                                                    , defaultType.MaxDBFileSize);
            this.MaxDBFileSize = maxDBFileSize.Value;

            var refreshTerm = baseSettings.GetAdd("RefreshTerm",
                                    defaultType.RefreshTerm,
                                    int.TryParse);
            // Allowed range is 1 to 200.
            refreshTerm = CDtDbmSettingsUtility.validateRang(refreshTerm
                                                , 1
                                                , 200
                                                , defaultType.RefreshTerm);
            this.RefreshTerm = refreshTerm.Value;

            // Dates get no range check. The setter converts the value to UTC and rewrites it in
            // its own text format.
            var previousRefreshDate = baseSettings.GetAddDatetime("PreviousRefreshDate"
                                                    , defaultType.PreviousRefreshDate);
            this.PreviousRefreshDate = previousRefreshDate.Value;

            var previousCrawlEndDateTime = baseSettings.GetAddDatetime("PreviousCrawlEndDateTime"
                                                    , defaultType.PreviousCrawlEndDateTime);
            this.PreviousCrawlEndDateTime = previousCrawlEndDateTime.Value;
            #endregion

            #region from m_detailData
            // Same precedence as the pooling interval: detail data first, the stored setting
            // otherwise.
            if (null != this.m_detailData)
            {
                this.IsThumbCacheValid = this.m_detailData.IsThumbCacheValid;
            }
            else
            {
                // Fallback path: the stored value is parsed with bool.TryParse and only
                // null-checked against the default.
                var isThumbCashValid = baseSettings.GetAdd("IsThumbCacheValid"
                                            , defaultType.IsThumbCacheValid, bool.TryParse);
                isThumbCashValid
                    = CDtDbmSettingsUtility.validateNull(isThumbCashValid
                                                   , defaultType.IsThumbCacheValid);
                this.IsThumbCacheValid = isThumbCashValid.Value;
            }
            #endregion
        }

        #region member

        /// <summary>
        /// Gets or sets the DB file thumbnail limit.
        /// </summary>
        /// <value>
        /// The DB file thumbnail limit.
        /// </value>
        internal int DbFileThumbnailLimit
        {
            get { return this.m_dbFileThumbnailLimit; }
            // Private, so only the constructor can change this value.
            private set
            {
                this.m_dbFileThumbnailLimit = value;
            }
        }

        /// <summary>
        /// Gets or sets the database file size refresh ratio.
        /// </summary>
        /// <value>
        /// The database file size refresh ratio.
        /// </value>
        internal double DbFileSizeRefreshRatio
        {
            get { return this.m_dbFileSizeRefreshRatio; }
            private set
            {
                this.m_dbFileSizeRefreshRatio = value;
            }
        }

        /// <summary>
        /// Gets or sets the pooling interval.
        /// </summary>
        /// <value>
        /// The pooling interval.
        /// </value>
        internal int PoolingInterval
        {
            get { return this.m_poolingInterval; }
            // Private; outside the constructor the only other way to change the interval is
            // SetDefaultPoolingInterval.
            private set
            {
                this.m_poolingInterval = value;
                // Written with invariant culture so the stored text parses back with int.TryParse
                // under any culture.
                this.m_baseSettings.SetAdd("PoolingInterval", value.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Resets the pooling interval to its default value.
        /// </summary>
        internal void SetDefaultPoolingInterval()
        {
            // Writes the field directly instead of going through the private setter. The effect is
            // the same: the default is stored here and written back.
            this.m_poolingInterval = this.m_baseSettings.Default.PoolingInterval;
            this.m_baseSettings.SetAdd("PoolingInterval", this.m_poolingInterval.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use watcher].
        /// </summary>
        /// <value>
        /// <c>true</c> if [use watcher]; otherwise, <c>false</c>.
        /// </value>
        internal bool UseWatcher
        {
            get { return this.m_useWatcher; }
            set
            {
                this.m_useWatcher = value;
                // bool.ToString writes "True" or "False", which bool.TryParse in the constructor
                // reads back.
                this.m_baseSettings.SetAdd("UseWatcher", value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the m_search option data.
        /// </summary>
        /// <value>
        /// The m_search option data.
        /// </value>
        internal int SearchOptionData
        {
            get { return this.m_searchOptionData; }
            set
            {
                this.m_searchOptionData = value;
                // Uses the same "SearchOption" key the constructor reads, not the property name.
                this.m_baseSettings.SetAdd("SearchOption", value.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether crawling is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if crawling is enabled; otherwise, <c>false</c>.
        /// </value>
        internal bool Crawl
        {
            get { return this.m_crawl; }
            set
            {
                this.m_crawl = value;
                this.m_baseSettings.SetAdd("Crawl", value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the max database file size.
        /// </summary>
        /// <value>
        /// The max database file size.
        /// </value>
        internal int MaxDBFileSize
        {
            get { return this.m_maxDBFileSize; }
            set
            {
                this.m_maxDBFileSize = value;
                this.m_baseSettings.SetAdd("MaxDBFileSize", value.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gets or sets the refresh term.
        /// </summary>
        /// <value>
        /// The refresh term.
        /// </value>
        internal int RefreshTerm
        {
            get { return this.m_refreshTerm; }
            set
            {
                this.m_refreshTerm = value;
                this.m_baseSettings.SetAdd("RefreshTerm", value.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gets or sets the previous refresh date.
        /// </summary>
        /// <value>
        /// The previous refresh date.
        /// </value>
        internal DateTime PreviousRefreshDate
        {
            get { return this.m_previousRefreshDate; }
            set
            {
                // ToUniversalTime leaves a Utc value unchanged and treats Local or Unspecified
                // values as local time, so the stored field always holds UTC.
                this.m_previousRefreshDate = value.ToUniversalTime();
                // Builds fixed-width text: a four-digit year, then two-digit month, day, hour,
                // minute and second, then three-digit milliseconds. For example, 09:05:07 with 42
                // ms becomes "09:05:07.042" after the date part.
                var str = string.Format(CultureInfo.InvariantCulture
                    , "{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}.{6:D3}",
                    this.m_previousRefreshDate.Year,
                    this.m_previousRefreshDate.Month,
                    this.m_previousRefreshDate.Day,
                    this.m_previousRefreshDate.Hour,
                    this.m_previousRefreshDate.Minute,
                    this.m_previousRefreshDate.Second,
                    this.m_previousRefreshDate.Millisecond);
                this.m_baseSettings.SetAdd("PreviousRefreshDate", str);
            }
        }

        /// <summary>
        /// Gets or sets the previous crawl end date time.
        /// </summary>
        /// <value>
        /// The previous crawl end date time.
        /// </value>
        internal DateTime PreviousCrawlEndDateTime
        {
            get { return this.m_previousCrawlEndDateTime; }
            set
            {
                // Same UTC conversion and text format as PreviousRefreshDate.
                this.m_previousCrawlEndDateTime = value.ToUniversalTime();
                var str = string.Format(CultureInfo.InvariantCulture
                    , "{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}.{6:D3}",
                    this.m_previousCrawlEndDateTime.Year,
                    this.m_previousCrawlEndDateTime.Month,
                    this.m_previousCrawlEndDateTime.Day,
                    this.m_previousCrawlEndDateTime.Hour,
                    this.m_previousCrawlEndDateTime.Minute,
                    this.m_previousCrawlEndDateTime.Second,
                    this.m_previousCrawlEndDateTime.Millisecond);
                this.m_baseSettings.SetAdd("PreviousCrawlEndDateTime", str);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the thumbnail cache is valid.
        /// </summary>
        /// <value>
        /// <c>true</c> if the thumbnail cache is valid; otherwise, <c>false</c>.
        /// </value>
        internal bool IsThumbCacheValid
        {
            get { return this.m_isThumbCacheValid; }
            set
            {
                this.m_isThumbCacheValid = value;
                // Same "True"/"False" write-back as the other boolean settings.
                this.m_baseSettings.SetAdd("IsThumbCacheValid", value.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Any exception while formatting is swallowed and an empty string is returned, so
            // logging this object never throws.
            try
            {
                var sb = new StringBuilder();
                // Uses current culture, unlike the write-backs, so doubles and dates appear in the
                // local format. This text is only for display and is never parsed back.
                sb.AppendFormat(CultureInfo.CurrentCulture,
                    "settings key={0}\n", this.m_baseSettings.LibraryKey);
                sb.AppendFormat(CultureInfo.CurrentCulture,
                    "\tDbFileThumbnailLimit={0}\n", this.DbFileThumbnailLimit);
                sb.AppendFormat(CultureInfo.CurrentCulture,
                    "\tDbFileSizeRefreshRatio={0}\n", this.DbFileSizeRefreshRatio);
                sb.AppendFormat(CultureInfo.CurrentCulture,
                    "\tPoolingInterval={0}\n", this.PoolingInterval);
                sb.AppendFormat(CultureInfo.CurrentCulture,
                    "\tUseWatcher={0}\n", this.UseWatcher);
                sb.AppendFormat(CultureInfo.CurrentCulture,
                    "\tSearchOption={0}\n", this.SearchOptionData);
                sb.AppendFormat(CultureInfo.CurrentCulture,
                    "\tCrawl={0}\n", this.Crawl);
                sb.AppendFormat(CultureInfo.CurrentCulture,
                    "\tMaxDBFileSize={0}\n", this.MaxDBFileSize);
                sb.AppendFormat(CultureInfo.CurrentCulture,
                    "\tRefreshTerm={0}\n", this.RefreshTerm);
                sb.AppendFormat(CultureInfo.CurrentCulture,
                    "\tPreviousRefreshDate={0}\n", this.PreviousRefreshDate);
                sb.AppendFormat(CultureInfo.CurrentCulture,
                    "\tPreviousCrawlEndDateTime={0}\n", this.PreviousCrawlEndDateTime);
                sb.AppendFormat(CultureInfo.CurrentCulture,
                    "\tIsThumbCacheValid={0}\n", this.IsThumbCacheValid);
                return sb.ToString();
            }
            catch
            {
            }
            return string.Empty;
        }
    }
}
