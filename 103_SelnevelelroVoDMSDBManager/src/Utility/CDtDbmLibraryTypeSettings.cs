/*
 * Holds the settings for one library type, which callers can read but not change. An internal
 * subclass re-exposes the same properties with public setters. The base constructor gives every
 * field except the type name a value, so an instance created by CDtDbmSettings.Type for an unknown
 * type is usable at once. Setters are protected on the base, so a setter instance handed out
 * through a base-typed reference cannot be assigned by its holder. Both classes share one set of
 * fields: the subclass properties only forward to the base properties.
 */
using System;

namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    public class CDtDbmLibraryTypeSettings
    {
        /// <summary>
        /// Left null by the constructor. It is set only through the LibraryType setter, so a
        /// default-created instance reports a null type and ToString in CDtDbmSettings prints it as
        /// empty.
        /// </summary>
        private String m_type;

        private int m_dbFileSizeLimit;
        private int m_dbFileThumbnailLimit;
        /// <summary>
        /// Stored as a fraction. With the defaults, 0.1 of the 500 limit is 50, in whatever unit
        /// the limit uses.
        /// </summary>
        private double m_dbFileSizeLimitDeleteRatio;
        /// <summary>
        /// Also a fraction. With the defaults, 0.3 of 500 is 150.
        /// </summary>
        private double m_dbFileSizeRefreshRatio;
        private int m_poolingInterval;
        private bool m_useWatcher;

        private int m_searchOptionData;
        private bool m_crawl;
        /// <summary>
        /// Default 2000, four times the default per-file limit of 500.
        /// </summary>
        private int m_maxDBFileSize;

        private int m_refreshTerm;
        private DateTime m_previousRefreshDate;
        /// <summary>
        /// Starts at DateTime.MinValue, unlike the refresh date, which starts at today's date.
        /// </summary>
        private DateTime m_previousCrawlEndDateTime;

        private bool m_isThumbCacheValid;

        /// <summary>
        /// A parameterless constructor, so the setter subclass and CDtDbmSettings.Type can both
        /// create instances with these defaults.
        /// </summary>
        public CDtDbmLibraryTypeSettings()
        {
            // Default values
            m_dbFileSizeLimit = 500;
            m_dbFileThumbnailLimit = 10000;
            m_dbFileSizeLimitDeleteRatio = 0.1;
            m_dbFileSizeRefreshRatio = 0.3;
            m_poolingInterval = 10;
            m_useWatcher = true;

            m_searchOptionData = 0;
            m_crawl = true;
            m_maxDBFileSize = 2000;

            m_refreshTerm = 30; //30day
            // DateTime.Today is the local date at midnight, so a freshly created instance reports
            // the day of its creation as its previous refresh date.
            m_previousRefreshDate = DateTime.Today;
            // MinValue is the smallest DateTime, so any real crawl end time compares later than
            // this initial value.
            m_previousCrawlEndDateTime = DateTime.MinValue;

            m_isThumbCacheValid = true;
        }
        /// <summary>
        /// Library Type.
        /// </summary>
        public String LibraryType
        {
            // Returns null for an instance whose type was never assigned.
            get { return m_type; }
            protected set { m_type = value; }
        }

        /// <summary>
        /// DatabaseファイルSizeLimit.
        /// </summary>
        public int DbFileSizeLimit
        {
            get { return m_dbFileSizeLimit; }
            protected set { m_dbFileSizeLimit = value; }
        }

        /// <summary>
        /// DatabaseファイルのThumbnailLimit.
        /// </summary>
        public int DbFileThumbnailLimit
        {
            get { return m_dbFileThumbnailLimit; }
            protected set { m_dbFileThumbnailLimit = value; }
        }

        /// <summary>
        /// DatabaseファイルSize削除割合.
        /// </summary>
        public double DbFileSizeLimitDeleteRatio
        {
            get { return m_dbFileSizeLimitDeleteRatio; }
            protected set { m_dbFileSizeLimitDeleteRatio = value; }
        }

        /// <summary>
        /// DatabaseファイルのRefreshサイズ割合.
        /// </summary>
        public double DbFileSizeRefreshRatio
        {
            get { return m_dbFileSizeRefreshRatio; }
            protected set { m_dbFileSizeRefreshRatio = value; }
        }

        /// <summary>
        /// POOLINGの間隔.
        /// </summary>
        public int PoolingInterval
        {
            get { return m_poolingInterval; }
            protected set { m_poolingInterval = value; }
        }

        /// <summary>
        /// Fswjw.dll連携を使用するか.
        /// </summary>
        public bool UseWatcher
        {
            get { return m_useWatcher; }
            protected set { m_useWatcher = value; }
        }

        /// <summary>
        /// 検索対象.
        /// </summary>
        public int SearchOptionData
        {
            get { return m_searchOptionData; }
            protected set { m_searchOptionData = value; }
        }
        /// <summary>
        /// クロールTrue/False.
        /// </summary>
        public bool Crawl
        {
            get { return m_crawl; }
            protected set { m_crawl = value; }
        }
        /// <summary>
        /// 使用可能なDB全サイズ.
        /// </summary>
        public int MaxDBFileSize
        {
            get { return m_maxDBFileSize; }
            protected set { m_maxDBFileSize = value; }
        }
        /// <summary>
        /// データベース再作成間隔設定.
        /// </summary>
        public int RefreshTerm
        {
            get { return m_refreshTerm; }
            protected set { m_refreshTerm = value; }
        }
        /// <summary>
        /// 前回リフレッシュ日.
        /// </summary>
        public DateTime PreviousRefreshDate
        {
            // Holds the value set at construction (today at midnight) until the subclass assigns
            // another.
            get { return m_previousRefreshDate; }
            protected set { m_previousRefreshDate = value; }
        }
        /// <summary>
        /// 前回クロール終了日時.
        /// </summary>
        public DateTime PreviousCrawlEndDateTime
        {
            // Holds MinValue until the subclass or another derived type assigns a value.
            get { return m_previousCrawlEndDateTime; }
            protected set { m_previousCrawlEndDateTime = value; }
        }

        /// <summary>
        /// サムネイルキャッシュ利用フラグ.
        /// </summary>
        public bool IsThumbCacheValid
        {
            get { return m_isThumbCacheValid; }
            protected set { m_isThumbCacheValid = value; }
        }
    }

    /// <summary>
    /// Each property is declared with new, so it hides the base property. The public setters apply
    /// only when the reference is typed as this subclass. Cast to the base type, the same object
    /// exposes only getters, but they return the same values because every accessor forwards to the
    /// base property and its field. Being internal, this type can only be created inside its own
    /// assembly.
    /// </summary>
    internal class CDtDbmLibraryTypeSettingsSetter : CDtDbmLibraryTypeSettings
    {
        /// <summary>
        /// Library Type.
        /// </summary>
        public new String LibraryType
        {
            // The get and set pair forwards to the base property, so the value lives in the base
            // field m_type.
            get { return base.LibraryType; }
            set { base.LibraryType = value; }
        }

        /// <summary>
        /// DatabaseファイルSizeLimit.
        /// </summary>
        public new int DbFileSizeLimit
        {
            get { return base.DbFileSizeLimit; }
            // Writes go to the base field, so a holder of the base type sees the new limit at
            // once.
            set { base.DbFileSizeLimit = value; }
        }

        /// <summary>
        /// DatabaseファイルのThumbnailLimit.
        /// </summary>
        public new int DbFileThumbnailLimit
        {
            get { return base.DbFileThumbnailLimit; }
            set { base.DbFileThumbnailLimit = value; }
        }

        /// <summary>
        /// DatabaseファイルSize削除割合.
        /// </summary>
        public new double DbFileSizeLimitDeleteRatio
        {
            get { return base.DbFileSizeLimitDeleteRatio; }
            set { base.DbFileSizeLimitDeleteRatio = value; }
        }

        /// <summary>
        /// DatabaseファイルのRefreshサイズ割合.
        /// </summary>
        public new double DbFileSizeRefreshRatio
        {
            get { return base.DbFileSizeRefreshRatio; }
            set { base.DbFileSizeRefreshRatio = value; }
        }

        /// <summary>
        /// POOLINGの間隔.
        /// </summary>
        public new int PoolingInterval
        {
            get { return base.PoolingInterval; }
            set { base.PoolingInterval = value; }
        }

        /// <summary>
        /// Fswjw.dll連携を使用するか.
        /// </summary>
        public new bool UseWatcher
        {
            get { return base.UseWatcher; }
            set { base.UseWatcher = value; }
        }

        /// <summary>
        /// 検索対象.
        /// </summary>
        public new int SearchOptionData
        {
            get { return base.SearchOptionData; }
            set { base.SearchOptionData = value; }
        }
        /// <summary>
        /// クロールTrue/False.
        /// </summary>
        public new bool Crawl
        {
            get { return base.Crawl; }
            set { base.Crawl = value; }
        }
        /// <summary>
        /// 使用可能なDB全サイズ.
        /// </summary>
        public new int MaxDBFileSize
        {
            get { return base.MaxDBFileSize; }
            set { base.MaxDBFileSize = value; }
        }
        /// <summary>
        /// データベース再作成間隔設定.
        /// </summary>
        public new int RefreshTerm
        {
            get { return base.RefreshTerm; }
            set { base.RefreshTerm = value; }
        }

        /// <summary>
        /// 前回リフレッシュ日.
        /// </summary>
        public new DateTime PreviousRefreshDate
        {
            // Lets loading code replace the creation-day default with a stored refresh date.
            get { return base.PreviousRefreshDate; }
            set { base.PreviousRefreshDate = value; }
        }
        /// <summary>
        /// 前回クロール終了日時.
        /// </summary>
        public new DateTime PreviousCrawlEndDateTime
        {
            // Unlike the other properties here, this setter stays protected, so even a reference
            // typed as the subclass cannot assign the crawl end time from outside the class
            // hierarchy.
            get { return base.PreviousCrawlEndDateTime; }
            protected set { base.PreviousCrawlEndDateTime = value; }
        }
        /// <summary>
        /// サムネイルキャッシュ利用フラグ.
        /// </summary>
        public new bool IsThumbCacheValid
        {
            get { return base.IsThumbCacheValid; }
            // Forwards to the base flag, which starts as true.
            set { base.IsThumbCacheValid = value; }
        }
    }
}
