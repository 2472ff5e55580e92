/*
 * Reads fax-library settings from a base settings object, validates each one, and exposes the
 * results as internal properties. For each key the constructor calls GetAdd with a default from
 * Default and the matching TryParse, then passes the result through validateRang with a fixed
 * range and the same default. PoolingInterval and UpdateCheckInterval skip the range check when
 * the value is 0. UseWatcher writes its value back to the base settings on every set. ToString
 * lists the validated values under the library key.
 */
using System.Text;

using Selnevel.elroVo.DMS.DBManager.Utility;


namespace Selnevel.elroVo.DMS.DBManager.Fax
{
    /// <summary>
    /// CDtDbmLibrarySettingsFax
    /// </summary>
    public class CDtDbmLibrarySettingsFax : CDtDbmLibrarySettings
    {
        /// <summary>
        /// Also handed to the base constructor; UseWatcher writes through it and ToString reads its
        /// LibraryKey.
        /// </summary>
        private CDtDbmLibrarySettings m_baseSettings = null;      

        /// <summary>
        /// Validated to 50–2000 in the constructor, otherwise the default applies.
        /// </summary>
        private int m_dbFileSizeLimit;

        internal int DbFileSizeLimit
        {
            get { return m_dbFileSizeLimit; }
            private set{m_dbFileSizeLimit = value;}
        }

        /// <summary>
        /// Validated to 0.1–1 in the constructor.
        /// </summary>
        private double m_dbFileSizeLimitDeleteRatio;

        internal double DbFileSizeLimitDeleteRatio
        {
            get { return m_dbFileSizeLimitDeleteRatio; }
            private set { m_dbFileSizeLimitDeleteRatio = value; }
        }

        /// <summary>
        /// Validated to 0.1–1 in the constructor.
        /// </summary>
        private double m_dbFileSizeRefreshRatio;

        internal double DbFileSizeRefreshRatio
        {
            get { return m_dbFileSizeRefreshRatio; }
            private set { m_dbFileSizeRefreshRatio = value; }
        }
       

       /// <summary>
       /// Either 0, which bypasses the range check, or a value validated to 5–600.
       /// </summary>
       private int m_poolingInterval;

        internal int PoolingInterval
       {
            get { return m_poolingInterval; }
            private set { m_poolingInterval = value; }
       }

        /// <summary>
        /// Either 0 or validated to 5–600 with a fallback of 10.
        /// </summary>
        private int m_updateCheckInterval;

        internal int UpdateCheckInterval
        {
            get { return m_updateCheckInterval; }
            private set { m_updateCheckInterval = value; }
        }

        private bool m_useWatcher;

        /// <summary>
       /// UseWatcher
       /// </summary>
        internal bool UseWatcher
       {
           get { return m_useWatcher; }
           // Because the setter writes through to the base settings, the constructor's assignment
           // stores the validated value back under "UseWatcher".
           set
           {
               m_useWatcher = value;
               m_baseSettings.SetAdd("UseWatcher", value.ToString() );
           }
       }      

       /// <summary>
       /// インスタンス化
       /// </summary>
       internal CDtDbmLibrarySettingsFax(CDtDbmLibrarySettings baseSettings):base(baseSettings)
       {
           // Must come before the UseWatcher assignment below, whose setter dereferences this
           // field.
           m_baseSettings = baseSettings;

           var def = Default;

           var dbFileSizeLimit = baseSettings.GetAdd<int>("DbFileSizeLimit", def.DbFileSizeLimit, int.TryParse);
           dbFileSizeLimit = CDtDbmSettingsUtility.validateRang(dbFileSizeLimit, 50, 2000, def.DbFileSizeLimit);
           // Reading Value relies on validateRang returning a non-null result here.
           DbFileSizeLimit = dbFileSizeLimit.Value;

           var dbFileSizeLimitDeleteRatio = baseSettings.GetAdd<double>("DbFileSizeLimitDeleteRatio", def.DbFileSizeLimitDeleteRatio, double.TryParse);
           dbFileSizeLimitDeleteRatio = CDtDbmSettingsUtility.validateRang(dbFileSizeLimitDeleteRatio, 0.1, 1, def.DbFileSizeLimitDeleteRatio);
           DbFileSizeLimitDeleteRatio = dbFileSizeLimitDeleteRatio.Value;

           var dbFileSizeRefreshRatio = baseSettings.GetAdd<double>("DbFileSizeRefreshRatio", def.DbFileSizeRefreshRatio, double.TryParse);
           dbFileSizeRefreshRatio = CDtDbmSettingsUtility.validateRang(dbFileSizeRefreshRatio, 0.1, 1, def.DbFileSizeRefreshRatio);
           DbFileSizeRefreshRatio = dbFileSizeRefreshRatio.Value;

           var poolingInterval = baseSettings.GetAdd<int>("PoolingInterval", def.PoolingInterval, int.TryParse);
           // poolingInterval is nullable, and a null result is not equal to 0, so it still goes
           // through validateRang.
           if (poolingInterval != 0)
           {
               poolingInterval = CDtDbmSettingsUtility.validateRang(poolingInterval, 5, 600, def.PoolingInterval);
           }
           PoolingInterval = poolingInterval.Value;

           var useWather = baseSettings.GetAdd<bool>("UseWatcher", def.UseWatcher, bool.TryParse);
           useWather = CDtDbmSettingsUtility.validateNull<bool>(useWather, def.UseWatcher);
           UseWatcher = useWather.Value;

           // Read through this object's own GetAdd with a literal default of 10, not through
           // baseSettings or Default like the other keys.
           var updateCheckInterval = GetAdd<int>("UpdateCheckInterval", 10, int.TryParse);
           if (updateCheckInterval != 0)
           {
               updateCheckInterval = CDtDbmSettingsUtility.validateRang(updateCheckInterval, 5, 600, 10);
           }
           UpdateCheckInterval = updateCheckInterval.Value;
       }

        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString()
        {
            // Any exception while formatting is swallowed and yields an empty string.
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "settings key={0}\n", m_baseSettings.LibraryKey);
                sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "\tDbFileSizeLimit={0}\n", DbFileSizeLimit);
                sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "\tDbFileSizeLimitDeleteRatio={0}\n", DbFileSizeLimitDeleteRatio);
                sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "\tDbFileSizeRefreshRatio={0}\n", DbFileSizeRefreshRatio);
                sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "\tPoolingInterval={0}\n", PoolingInterval);
                sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "\tUseWatcher={0}\n", UseWatcher);
                sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "\tUpdateCheckInterval={0}\n", UpdateCheckInterval);

                return sb.ToString();

            }
            catch
            {
            }

            return string.Empty;

        }


    }
}
