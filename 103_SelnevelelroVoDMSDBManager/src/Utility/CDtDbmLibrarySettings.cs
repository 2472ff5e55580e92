/*
 * Holds one library's key, path and type together with a dictionary of named string settings,
 * bound to the settings utility that loaded it. The type defaults come from the owning settings
 * object's Type lookup, which registers a fresh default entry when the type is unknown. The GetAdd
 * methods read a stored value, and when the key is absent they write the default back into the
 * dictionary so that a later save keeps it. Remove and Save work on the shared settings through
 * the utility, not on this object alone.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Globalization;


namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    public class CDtDbmLibrarySettings : IEnumerable<KeyValuePair<String, String>>
    {
        /// <summary>
        /// The shared utility. Both constructors, Remove and Save reach the owning settings and the
        /// library file through it.
        /// </summary>
        private CDtDbmSettingsUtility m_uSettings;
        /// <summary>
        /// The library's own parameters as raw strings. The indexer, the enumerator and ToString
        /// all read this dictionary.
        /// </summary>
        private Dictionary<String, String> m_settingsDictionary = new Dictionary<String, String>();
        private CDtDbmLibraryTypeSettings m_LibType;

        protected CDtDbmSettingsUtility SettingsUtil
        {
            get { return this.m_uSettings; }
        }
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        internal CDtDbmLibrarySettings(CDtDbmSettingsUtility uSettings, String key, String path, String type)
        {
            m_uSettings = uSettings;
            // Type upper-cases the name and registers a default entry when it is missing, so
            // m_LibType is set for any non-null type. A null type fails inside ToUpper.
            m_LibType = uSettings.GetSettings().Type(type);
            m_key = key;
            m_path = path;
            m_type = type;

        }

        /// <summary>
        /// Copies only the utility and the type name. The new object starts with an empty
        /// dictionary and a null key and path.
        /// </summary>
        protected CDtDbmLibrarySettings(CDtDbmLibrarySettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            this.m_uSettings = settings.m_uSettings;
            this.m_type = settings.m_type;
            // The type is resolved again through the shared settings rather than by copying the
            // field. The same name yields the same registered instance.
            this.m_LibType = m_uSettings.GetSettings().Type(this.m_type);
        }

        #region プロパティ
        public CDtDbmLibraryTypeSettings Default
        {
            get { return this.m_LibType; }
        }

        /// <summary>
        /// CDtDbmSettings.Library sets this flag to true on every lookup. RemoveNotExists drops
        /// each library whose flag is still false.
        /// </summary>
        internal bool Exists { get; set; }

        private string m_key;
        public string LibraryKey { get { return m_key; } }
        private string m_path;
        public string LibraryPath { get { return m_path; } }
        private string m_type;
        public string LibraryType { get { return m_type; } }
        #endregion

        #region メソッド
        /// <summary>
        /// Removes the entry stored under this library's key from the owning settings. Nothing is
        /// written to disk until Save is called.
        /// </summary>
        public void Remove()
        {
            s_log.LogComment(2, "remove library settings.");
            s_log.LogComment(2, this.ToString());
            this.m_uSettings.GetSettings().RemoveLibrary(this.m_key);
        }

        /// <summary>
        /// Writes every library held by the shared utility, not just this one.
        /// </summary>
        public void Save()
        {
            this.m_uSettings.SaveLibraries();
        }

        /// <summary>
        /// Inserts a new key or overwrites an existing one, so a repeated key keeps only the last
        /// value.
        /// </summary>
        public void SetAdd(String key, String value)
        {
            if (this.m_settingsDictionary.ContainsKey(key))
            {
                this.m_settingsDictionary[key] = value;
            }
            else
            {
                this.m_settingsDictionary.Add(key, value);
            }
        }

        /// <summary>
        /// When the key is absent, def is returned and stored using its current-culture ToString.
        /// For example, a missing "Retry" with def 3 returns 3 and stores "Retry"="3". When the key
        /// is present, the stored text goes through getValue with the supplied parser.
        /// </summary>
        public T? GetAdd<T>(String key, T def, TryParse<T> tryParse) where T : struct
        {
            T? result = def;
            String val;
            if (!this.m_settingsDictionary.TryGetValue(key, out val))
            {
                //見つからない場合は値を追加しておく
                SetAdd(key, def.ToString());
            }
            else
            {
                result = CDtDbmSettingsUtility.getValue<T>(val, tryParse);
            }
            return result;
        }

        public double? GetAddDouble(String key, double def, TryParse<double> tryParse)
        {
            double? result = def;
            String val;
            if (!this.m_settingsDictionary.TryGetValue(key, out val))
            {
                // Stores the default in invariant format, so 0.5 is written as "0.5" even under a
                // culture that uses a comma as the decimal separator.
                SetAdd(key, def.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                result = CDtDbmSettingsUtility.getValue<double>(val, tryParse);
            }
            return result;
        }

        public DateTime? GetAddDatetime(String key, DateTime def)
        {
            DateTime? result = def;
            String val;
            if (!this.m_settingsDictionary.TryGetValue(key, out val))
            {
                // The default is stored as invariant-culture text, so its written form does not
                // depend on the machine's locale.
                SetAdd(key, def.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                result = CDtDbmSettingsUtility.getValueDateTime(val);
            }
            return result;
        }

        public String this[String key]
        {

            // Returns null for a missing key instead of throwing. The indexer has no setter, so
            // writes go through SetAdd.
            get
            {
                String value = null;
                return
                this.m_settingsDictionary.TryGetValue(key, out value) ? value : null;
            }
        }

        public IEnumerator<KeyValuePair<String, String>> GetEnumerator()
        {
            return this.m_settingsDictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.m_settingsDictionary.GetEnumerator();
        }

        public override string ToString()
        {
            // Builds a dump of header lines followed by one tab-indented line per setting. Any
            // exception while building it yields an empty string.
            try
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendFormat(CultureInfo.CurrentCulture, "Library Key={0}\n", this.LibraryKey);
                builder.AppendFormat(CultureInfo.CurrentCulture, "\tPath={0}\n", this.LibraryPath);
                builder.AppendFormat(CultureInfo.CurrentCulture, "\tType={0}\n", this.LibraryType);

                foreach (var pair in this)
                {
                    builder.AppendFormat(CultureInfo.CurrentCulture, "\t{0}={1}\n", pair.Key, pair.Value);
                }
                return builder.ToString();
            }
            catch { }
            return String.Empty;
        }
        #endregion
    }
}
