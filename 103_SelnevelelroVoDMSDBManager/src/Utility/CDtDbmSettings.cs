/*
 * Holds the process-wide settings: a process priority, per-type defaults keyed by upper-cased type
 * name, and per-library settings keyed by library key, all tied to the CDtDbmSettingsUtility that
 * read them. The static loaders build a utility from a settings file and a library file, load them
 * in that order, and return the settings object that the utility owns. LoadFromOtherThanDBM loads
 * a per-key temporary file instead when one exists. Library lookups mark entries as existing, so a
 * caller can look up each library it still has, then call RemoveNotExists and Save to drop the
 * others and persist the result.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.IO;

namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    public class CDtDbmSettings
    {
        private CDtDbmSettingsUtility m_uSettings;
        /// <summary>
        /// Maps each library key to its settings. It is initialized here, so it is not null in any
        /// instance.
        /// </summary>
        private IDictionary<String, CDtDbmLibrarySettings> m_libs = new Dictionary<String, CDtDbmLibrarySettings>();
        /// <summary>
        /// Keys are stored upper-cased when entries are created through Type. Add stores its key
        /// exactly as given.
        /// </summary>
        private IDictionary<String, CDtDbmLibraryTypeSettings> m_libTypes = new Dictionary<String, CDtDbmLibraryTypeSettings>();
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        #region スタティックメソッド
        /// <summary>
        /// Loads the general settings before the libraries, then returns the settings object held
        /// by the utility rather than a new one.
        /// </summary>
        public static CDtDbmSettings Load()
        {
            CDtDbmSettingsUtility uSetting = new CDtDbmSettingsUtility(CDtDbmProperties.SETTINGS_FILE_PATH, CDtDbmProperties.LIBRARIES_SETTINGS_FILE_PATH);
            uSetting.LoadSettings();
            uSetting.LoadLibraries();
            return uSetting.GetSettings();
        }

        /// <summary>
        /// Same sequence as Load, but reads the library list from the fax library file.
        /// </summary>
        public static CDtDbmSettings LoadForFax()
        {
            CDtDbmSettingsUtility uSetting = new CDtDbmSettingsUtility(CDtDbmProperties.SETTINGS_FILE_PATH, CDtDbmProperties.FAX_LIBRARIES_SETTINGS_FILE_PATH);
            uSetting.LoadSettings();
            uSetting.LoadLibraries();
            return uSetting.GetSettings();
        }

        public static bool ExistsTemporaryLibraryData(String key)
        {
            // Builds the file name from the key plus "Temp.xml" in the local application data
            // folder. For example, the key "Lib1" gives "Lib1Temp.xml".
            return File.Exists(Path.Combine(CDtDbmProperties.APP_DATA_PATH_LOCAL, key + "Temp.xml"));
        }

        public static CDtDbmSettings LoadFromOtherThanDBM(String key)
        {
            CDtDbmSettingsUtility uSetting = new CDtDbmSettingsUtility(CDtDbmProperties.SETTINGS_FILE_PATH, CDtDbmProperties.LIBRARIES_SETTINGS_FILE_PATH);
            // Uses the same path test as ExistsTemporaryLibraryData. When the temporary file
            // exists, neither regular file is loaded here.
            if (File.Exists(Path.Combine(CDtDbmProperties.APP_DATA_PATH_LOCAL, key + "Temp.xml")))
            {
                uSetting.loadTemporaryLibraryData(key);
            }
            else
            {
                uSetting.LoadSettings();
                uSetting.LoadLibraries();
            }
            return uSetting.GetSettings();
        }

        #endregion

        #region メソッド
        public void Save()
        {
            // Writes only the libraries through the utility. Changes to ProcessPriority are not
            // persisted by this call.
            this.m_uSettings.SaveLibraries();
        }

        public void SaveLibraryTemporaryData(String key)
        {
            this.m_uSettings.SaveTemporarLibraryData(key);
        }

        public void DeleteLibraryTemporaryData(String key)
        {
            this.m_uSettings.DeleteLibraryTemporaryData(key);
        }

        /// <summary>
        /// Internal so that instances come from the utility that loads them. The default priority
        /// of 4 maps to Idle.
        /// </summary>
        internal CDtDbmSettings(CDtDbmSettingsUtility uSettings)
        {
            this.m_uSettings = uSettings;

            //規定値を設定
            ProcessPriority = 4;
        }

        public int ProcessPriority { get; set; }

        public ProcessPriorityClass ProcessPriorityClass
        {
            // Maps the stored number to a priority class: 4 to Idle, 6 to BelowNormal, 8 to
            // Normal, 10 to AboveNormal, 13 to High and 24 to RealTime. Any other number, for
            // example 5, falls back to Idle.
            get
            {
                ProcessPriorityClass priorityRepair = ProcessPriorityClass.Idle;
                switch (ProcessPriority)
                {
                    case 4:
                        priorityRepair = ProcessPriorityClass.Idle;
                        break;
                    case 6:
                        priorityRepair = ProcessPriorityClass.BelowNormal;
                        break;
                    case 8:
                        priorityRepair = ProcessPriorityClass.Normal;
                        break;
                    case 10:
                        priorityRepair = ProcessPriorityClass.AboveNormal;
                        break;
                    case 13:
                        priorityRepair = ProcessPriorityClass.High;
                        break;
                    case 24:
                        priorityRepair = ProcessPriorityClass.RealTime;
                        break;
                    default:
                        priorityRepair = ProcessPriorityClass.Idle;
                        break;
                }
                return priorityRepair;
            }
        }

        internal void Add(String key, CDtDbmLibraryTypeSettings value)
        {
            // Throws on a duplicate key and does not upper-case it. A key added in lower case is
            // therefore not found by Type, which registers a separate default under the upper-case
            // key.
            this.m_libTypes.Add(key, value);
        }

        internal CDtDbmLibraryTypeSettings Type(String type)
        {
            CDtDbmLibraryTypeSettings val = null;
            // Upper-cases the name with the current culture, so "smb" and "SMB" resolve to the
            // same entry. A missing type gets a new default instance that is stored and returned,
            // so later calls share it. A null type throws.
            if (!this.m_libTypes.TryGetValue(type.ToUpper(CultureInfo.CurrentCulture), out val))
            {
                val = new CDtDbmLibraryTypeSettings();
                this.m_libTypes.Add(type.ToUpper(CultureInfo.CurrentCulture), val);
            }
            return val;

        }

        internal System.Collections.Generic.ICollection<CDtDbmLibraryTypeSettings> Types
        {
            get
            {
                return this.m_libTypes.Values;
            }
        }

        internal void AddLibrary(String key, CDtDbmLibrarySettings val)
        {
            // A null value is ignored. An existing key has its value replaced. Otherwise the entry
            // is stored under the value's own LibraryKey rather than under key.
            if (val == null)
            {
                return;
            }
            if (this.m_libs.ContainsKey(key))
            {
                this.m_libs[key] = val;
            }
            else
            {
                this.m_libs.Add(val.LibraryKey, val);
            }
        }

        internal bool RemoveLibrary(String key)
        {
            // Returns false when no library has that key.
            return this.m_libs.Remove(key);
        }

        public void RemoveNotExists()
        {
            // Targets are collected before removal because a Dictionary cannot be changed while it
            // is being enumerated. Each lib.Remove then deletes its entry by its own key.
            var removeTarget = new List<CDtDbmLibrarySettings>();
            foreach (var lib in this.m_libs.Values)
            {
                if (!lib.Exists)
                {
                    removeTarget.Add(lib);
                }
            }
            foreach (var lib in removeTarget)
            {
                lib.Remove();
            }
        }

        /// <summary>
        /// Returns null for an unknown key. As a side effect, a found library gets Exists set to
        /// true, which is what keeps it out of RemoveNotExists.
        /// </summary>
        public CDtDbmLibrarySettings Library(String key)
        {
            CDtDbmLibrarySettings result = null;
            if (this.m_libs.ContainsKey(key))
            {
                result = this.m_libs[key];
                result.Exists = true;
            }
            return result;
        }

        /// <summary>
        /// Gets the library, creating it when missing. A new library created with mode 0 and type
        /// "SMB" (in any case) is seeded with SearchOption "3" and Crawl "False", since
        /// bool.ToString gives "False". The new entry is stored under key, which the failed lookup
        /// has just shown to be free.
        /// </summary>
        public CDtDbmLibrarySettings Library(String key, String path, String type, Int32 mode)
        {
            CDtDbmLibrarySettings result = Library(key);
            if (result == null)
            {
                s_log.LogComment(2, "library settings not contains. key={0}", key);
                result = new CDtDbmLibrarySettings(this.m_uSettings, key, path, type);
                result.Exists = true;
                if (mode.Equals(0) && String.Equals(type, "SMB", StringComparison.OrdinalIgnoreCase))
                {
                    Boolean bcrawlSetting = false;
                    Int32 isearchSetting = 3;
                    result.SetAdd("SearchOption", isearchSetting.ToString(CultureInfo.InvariantCulture));
                    result.SetAdd("Crawl", bcrawlSetting.ToString());
                }
                this.m_libs.Add(key, result);
                s_log.LogComment(2, result.ToString());
            }
            return result;
        }

        public CDtDbmLibrarySettings SetParameter(String libKey, String paramKey, String data)
        {
            // Only existing libraries are changed, and they are also marked as existing. An
            // unknown libKey returns null and adds nothing.
            CDtDbmLibrarySettings result = Library(libKey);
            if (result != null)
            {
                result.SetAdd(paramKey, data);
                this.m_libs[libKey] = result;
            }
            return result;
        }

        /// <summary>
        /// i_pathのLibraryKeyを返却する
        /// </summary>
        /// <param name="i_path">検索対象のPath</param>
        /// <returns>i_pathのLibraryKey</returns>
        public String FindKey(String i_path)
        {
            if (this.m_libs != null)
            {
                // Compares paths ignoring case. When nothing matches, the default pair has a null
                // Key, so the method returns null. If two libraries share the path,
                // SingleOrDefault throws InvalidOperationException.
                return this.m_libs.SingleOrDefault(x => x.Value.LibraryPath.Equals(i_path, StringComparison.OrdinalIgnoreCase)).Key;
            }
            return null;
        }

        internal System.Collections.Generic.ICollection<CDtDbmLibrarySettings> Libraries
        {
            get
            {
                return this.m_libs.Values;
            }
        }

        public override string ToString()
        {
            // Lists the priority and, for each type, only a subset of its fields. Any exception
            // while building the text yields an empty string.
            try
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendFormat(CultureInfo.CurrentCulture, "ProcessPriority={0}\n", this.ProcessPriority);
                foreach (CDtDbmLibraryTypeSettings libType in this.Types)
                {
                    builder.AppendFormat(CultureInfo.CurrentCulture, "Library Type={0}\n", libType.LibraryType);
                    builder.AppendFormat(CultureInfo.CurrentCulture, "\tDbFileSizeLimit={0}\n", libType.DbFileSizeLimit);
                    builder.AppendFormat(CultureInfo.CurrentCulture, "\tDbFileSizeLimitDeleteRatio={0}\n", libType.DbFileSizeLimitDeleteRatio);
                    builder.AppendFormat(CultureInfo.CurrentCulture, "\tDbFileSizeRefreshRatio={0}\n", libType.DbFileSizeRefreshRatio);
                    builder.AppendFormat(CultureInfo.CurrentCulture, "\tPoolingInterval={0}\n", libType.PoolingInterval);
                    builder.AppendFormat(CultureInfo.CurrentCulture, "\tUseWatcher={0}\n", libType.UseWatcher);
                }
                return builder.ToString();
            }
            catch { }
            return String.Empty;
        }
        #endregion
    }
}
