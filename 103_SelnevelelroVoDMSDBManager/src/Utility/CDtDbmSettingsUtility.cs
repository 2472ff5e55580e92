/*
 * Reads and writes the DBManager XML configuration. It parses per-type Library defaults from a
 * settings file, range-checks them and falls back to fixed values. It also parses a libraries file
 * of key, path, type and free-form child values, and per-key temporary files in the local app-data
 * folder. The constructor only stores paths and creates an empty CDtDbmSettings; the load methods
 * fill that one object, and the save methods write out whatever it holds at that moment. Every
 * file method catches XML, IO, access and security exceptions, logs them and carries on, so
 * callers get a partly filled object rather than an exception.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    /// <summary>
    /// [共通]ユーティリティクラス.(DBManager_ユーティリティ)
    /// </summary>
    public class CDtDbmSettingsUtility
    {
        /// <summary>
        /// ログ出力クラスのインスタンスを取得.
        /// </summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        /// <summary>
        /// Full path of the settings file read by LoadSettings.
        /// </summary>
        private string m_pathSettings;
        /// <summary>
        /// Full path of the libraries file: LoadLibraries reads it and SaveLibraries overwrites it.
        /// </summary>
        private string m_pathLibraries;

        /// <summary>
        /// The single settings object filled in place by every load method and read by every save
        /// method; it is never reassigned, so GetSettings always hands out this same instance.
        /// </summary>
        private CDtDbmSettings m_settings;

        /// <summary>
        /// [共通] DBManager設定情報取得.
        /// </summary>
        /// <returns>DBManager設定情報</returns>
        public CDtDbmSettings GetSettings()
        {
            return m_settings;
        }

        /// <summary>
        /// No file is read here; the settings stay empty until LoadSettings or LoadLibraries runs.
        /// </summary>
        internal CDtDbmSettingsUtility(string pathSettings, string pathLibraries)
        {
            m_pathSettings = pathSettings;
            m_pathLibraries = pathLibraries;
            m_settings = new CDtDbmSettings(this);
        }

        internal void LoadSettings()
        {
            try
            {
                // A missing file is only logged, and the early return also skips the closing log
                // lines, leaving m_settings as it was.
                if (!File.Exists(m_pathSettings))
                {
                    s_log.LogComment(2u, "setting file is not found. {0}", m_pathSettings);
                    return;
                }
                XmlDocument xmlDoc = new XmlDocument();
                CIwFile.Load(ref xmlDoc, m_pathSettings, false);
                {
                    // Without a General element ProcessPriority is never assigned here.
                    var node = xmlDoc.SelectSingleNode("DBManager/General");
                    if (node != null)
                    {
                        int? val;
                        val = getValue<int>(node, "ProcessPriority", int.TryParse);
                        // Only the listed values are accepted; anything else, including a missing
                        // or non-numeric tag, becomes 4. Example: 8 stays 8, 7 becomes 4.
                        val = validateContains(val, new int[] { 4, 6, 8, 10, 13, 24 }, 4);
                        m_settings.ProcessPriority = val.Value;
                    }
                }
                {
                    var node = xmlDoc.SelectSingleNode("DBManager/Libraries");
                    if (node != null)
                    {
                        // Enumerating the node yields every child, comments included, so the name
                        // check below filters out anything that is not a Library element.
                        foreach (XmlNode nodeLibrary in node)
                        {
                            if (nodeLibrary.Name != "Library")
                                continue;
                            var type = getAttributes(nodeLibrary, "Type");
                            if (type == null)
                                continue;
                            var appSettings = new CDtDbmLibraryTypeSettingsSetter();
                            // LoadLibraries and loadTemporaryLibraryData apply the same
                            // current-culture upper-casing, so "pdf" in one file and "PDF" in
                            // another give the same type key.
                            type = type.ToUpper(CultureInfo.CurrentCulture);
                            appSettings.LibraryType = type;
                            int? val;
                            val = getValue<int>(nodeLibrary, "DbFileSizeLimit", int.TryParse);
                            {
                                // Bounds are inclusive, and a missing, unparseable or out-of-range
                                // value falls back to the default. Example: 50 and 2000 are kept,
                                // 3000 becomes 500.
                                val = validateRang(val, 50, 2000, 500);
                                appSettings.DbFileSizeLimit = val.Value;
                            }
                            val = getValue<int>(nodeLibrary, "DbFileThumbnailLimit", int.TryParse);
                            {
                                val = validateRang(val, 300, 300000, 30000);
                                appSettings.DbFileThumbnailLimit = val.Value;
                            }
                            // Parsed with the invariant culture, so a decimal point works whatever
                            // the machine locale. Example: 0.05 or 1.5 fall back to 0.1.
                            double? val2d = getValue<double>(nodeLibrary, "DbFileSizeLimitDeleteRatio", TryParseInvaliant);
                            {
                                val2d = validateRang(val2d, 0.1, 1d, 0.1);
                                appSettings.DbFileSizeLimitDeleteRatio = val2d.Value;
                            }
                            val2d = getValue<double>(nodeLibrary, "DbFileSizeRefreshRatio", TryParseInvaliant);
                            {
                                // Same 0.1 to 1 range as the delete ratio, but with a fallback of
                                // 0.3.
                                val2d = validateRang(val2d, 0.1, 1d, 0.3);
                                appSettings.DbFileSizeRefreshRatio = val2d.Value;
                            }
                            val = getValue<int>(nodeLibrary, "PoolingInterval", int.TryParse);
                            // Zero skips the range check and is stored as is. A missing tag is
                            // null, which compares unequal to 0, so it falls through to the
                            // default. Example: 0 stays 0, 3 becomes 10, 60 stays 60.
                            if (val != 0)
                            {
                                val = validateRang(val, 5, 600, 10);
                            }
                            appSettings.PoolingInterval = val.Value;
                            bool? valb = getValue<bool>(nodeLibrary, "UseWatcher", bool.TryParse);
                            // Flags have no range, only a fallback: a missing tag, or text that
                            // bool.TryParse rejects, yields true.
                            valb = validateNull(valb, true);
                            appSettings.UseWatcher = valb.Value;
                            val = getValue<int>(nodeLibrary, "SearchOption", int.TryParse);
                            // Accepts 0 through 3. The stored value is the default that
                            // SaveTemporarLibraryData restores when it turns crawling back on.
                            val = validateRang(val, 0, 3, 2);
                            appSettings.SearchOptionData = val.Value;
                            valb = getValue<bool>(nodeLibrary, "Crawl", bool.TryParse);
                            valb = validateNull(valb, true);
                            appSettings.Crawl = valb.Value;
                            val = getValue<int>(nodeLibrary, "MaxDBFileSize", int.TryParse);
                            // Example: 5 becomes 2000, and 3000 is kept.
                            val = validateRang(val, 10, 3000, 2000);
                            appSettings.MaxDBFileSize = val.Value;
                            val = getValue<int>(nodeLibrary, "RefreshTerm", int.TryParse);
                            val = validateRang(val, 1, 200, 30);
                            appSettings.RefreshTerm = val.Value;
                            valb = getValue<bool>(nodeLibrary, "IsThumbCacheValid", bool.TryParse);
                            valb = validateNull(valb, true);
                            appSettings.IsThumbCacheValid = valb.Value;
                            // Added only after every field is set. A Library with a Type but no
                            // value tags is still added, carrying all defaults.
                            m_settings.Add(type, appSettings);
                        }
                    }
                }
            }
            catch ( XmlException ex1) {
				// Errors are logged and swallowed, and any types added before the failure stay in
				// m_settings.
				s_log.LogErrorException(ex1);
			}
            catch (IOException ex2)
            {
                s_log.LogErrorException(ex2);
            }
            catch (UnauthorizedAccessException ex3)
            {
                s_log.LogErrorException(ex3);
            }
            catch (System.Security.SecurityException ex4)
            {
                s_log.LogErrorException(ex4);
            }
            // Reached after a logged exception as well, but not after the missing-file return.
            s_log.LogComment(2u, "load libraries setting file. {0}", m_pathSettings);
            s_log.LogComment(2u, m_settings.ToString());
        }

        /// <summary>
        /// Every Library element must carry Key, Path and Type attributes; if any is missing,
        /// getAttributes logs it and the element is skipped.
        /// </summary>
        internal void LoadLibraries()
        {
            try
            {
                if (!File.Exists(m_pathLibraries))
                {
                    s_log.LogComment(2u, "setting file is not found. {0}", m_pathLibraries);
                    return;
                }
                XmlDocument xmlDoc = new XmlDocument();
                Selnevel.iW.Common.Library.IO.CIwFile.Load(ref xmlDoc, m_pathLibraries, false);
                {
                    var node = xmlDoc.SelectSingleNode("DBManager/Libraries");
                    if (node != null)
                    {
                        // SelectNodes returns only direct Library children, so no name check is
                        // needed here, unlike in LoadSettings.
                        foreach (XmlNode nodeLibrary in node.SelectNodes("Library"))
                        {
                            var key = getAttributes(nodeLibrary, "Key");
                            if (key == null)
                                continue;
                            var path = getAttributes(nodeLibrary, "Path");
                            if (path == null)
                                continue;
                            var type = getAttributes(nodeLibrary, "Type");
                            if (type == null)
                                continue;
                            type = type.ToUpper(CultureInfo.CurrentCulture);
                            var appSettings = new CDtDbmLibrarySettings(this, key, path, type);
                            // Only element children become name/value pairs, so text and comment
                            // nodes inside a Library are ignored. SaveLibraries writes the same
                            // pairs back as child elements.
                            foreach (XmlNode item in nodeLibrary.ChildNodes)
                            {
                                if (item.NodeType != XmlNodeType.Element)
                                    continue;
                                appSettings.SetAdd(item.Name, item.InnerText);
                            }
                            m_settings.AddLibrary(type, appSettings);
                        }
                    }
                }
            }
            catch ( XmlException ex1) {
				s_log.LogErrorException(ex1);
			}
            catch (IOException ex2)
            {
                s_log.LogErrorException(ex2);
            }
            catch (UnauthorizedAccessException ex3)
            {
                s_log.LogErrorException(ex3);
            }
            catch (System.Security.SecurityException ex4)
            {
                s_log.LogErrorException(ex4);
            }
            s_log.LogComment(2u, "load libraries setting file. {0}", m_pathLibraries);
            // Logs every library held in m_settings, including any added by earlier calls, not
            // just those read from this file.
            foreach (var item in m_settings.Libraries)
            {
                s_log.LogComment(2u, item.ToString());
            }
        }

        internal void loadTemporaryLibraryData(string key)
        {
            // Example: key abc gives abcTemp.xml in the local app-data folder.
            // SaveTemporarLibraryData and deleteLibraryTemporaryData build the same path.
            var pathTempLibraries = Path.Combine(CDtDbmProperties.APP_DATA_PATH_LOCAL, key + "Temp.xml");
            try
            {
                // An absent file returns silently, without the closing log lines.
                if (!File.Exists(pathTempLibraries))
                    return;
                XmlDocument xmlDoc = new XmlDocument();
                CIwFile.Load(ref xmlDoc, pathTempLibraries, false);
                {
                    var node = xmlDoc.SelectSingleNode("DBManager/Libraries");
                    if (node != null)
                    {
                        foreach (XmlNode nodeLibrary in node.SelectNodes("Library"))
                        {
                            // The key comes from the argument, so only the Path and Type
                            // attributes are required here.
                            var path = getAttributes(nodeLibrary, "Path");
                            if (path == null)
                                continue;
                            var type = getAttributes(nodeLibrary, "Type");
                            if (type == null)
                                continue;
                            type = type.ToUpper(CultureInfo.CurrentCulture);
                            var appSettings = new CDtDbmLibrarySettings(this, key, path, type);
                            // Unlike LoadLibraries, every child node is passed to SetAdd, not only
                            // elements.
                            foreach (XmlNode item in nodeLibrary.ChildNodes)
                            {
                                appSettings.SetAdd(item.Name, item.InnerText);
                            }
                            m_settings.AddLibrary(type, appSettings);
                            // Only the first Library element with both attributes is taken; any
                            // later ones are ignored.
                            break;
                        }
                    }
                }
            }
            catch (XmlException ex1) {
				s_log.LogErrorException(ex1);
			}
            catch (IOException ex2)
            {
                s_log.LogErrorException(ex2);
            }
            catch (UnauthorizedAccessException ex3)
            {
                s_log.LogErrorException(ex3);
            }
            catch (System.Security.SecurityException ex4)
            {
                s_log.LogErrorException(ex4);
            }
            s_log.LogComment(2u, "load temporary libraries setting file. {0}", pathTempLibraries);
            foreach (var item in m_settings.Libraries)
            {
                s_log.LogComment(2u, item.ToString());
            }
        }

        internal void DeleteLibraryTemporaryData(string key)
        {
            deleteLibraryTemporaryData(key);
        }

        // = DeleteLibraryTemporaryData. attention to name.
        internal void deleteLibraryTemporaryData(string key)
        {
            // Deleting this file discards the key's crawl override until SaveTemporarLibraryData
            // writes it again.
            var path = Path.Combine(CDtDbmProperties.APP_DATA_PATH_LOCAL, key + "Temp.xml");
            try
            {
                // A missing file returns without logging; only an attempted delete reaches the log
                // lines below.
                if (!File.Exists(path))
                    return;

                File.Delete(path);
            }
            catch (XmlException ex1) {
				s_log.LogErrorException(ex1);
			}
            catch (IOException ex2)
            {
                s_log.LogErrorException(ex2);
            }
            catch (UnauthorizedAccessException ex3)
            {
                s_log.LogErrorException(ex3);
            }
            catch (System.Security.SecurityException ex4)
            {
                s_log.LogErrorException(ex4);
            }
            s_log.LogComment(2u, "delete temporary libraries setting file. {0}", path);
            foreach (var item in m_settings.Libraries)
            {
                s_log.LogComment(2u, item.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the whole libraries file from memory, replacing its previous content, so
        /// entries never loaded into m_settings are dropped. The layout mirrors what LoadLibraries
        /// reads: Key, Path and Type as attributes, each stored pair as a child element.
        /// </summary>
        internal void SaveLibraries()
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration( "1.0", "utf-8", "yes"));
                var nodeDBManager = xmlDoc.AppendChild(xmlDoc.CreateElement("DBManager"));
                var node = nodeDBManager.AppendChild(xmlDoc.CreateElement("Libraries"));
                foreach(var library in m_settings.Libraries)
                {
                    var nodeLibrary = xmlDoc.CreateElement("Library");
                    node.AppendChild(nodeLibrary);
                    SetAttributes(xmlDoc, nodeLibrary, "Key", library.LibraryKey);
                    SetAttributes(xmlDoc, nodeLibrary, "Path", library.LibraryPath);
                    SetAttributes(xmlDoc, nodeLibrary, "Type", library.LibraryType);
                    foreach (var item in library)
                    {
                        SetValue(xmlDoc, nodeLibrary, item.Key, item.Value);
                    }
                }
                // On a new user profile the folder is not there yet; SaveXmlFile writes only the
                // file.
                DirectoryInfo folder = new FileInfo(m_pathLibraries).Directory;
                // The directory may not exist yet, so it is created before the file is written.
                if (!folder.Exists)
                {
                    folder.Create();
                }
                CDtCommonFunctions.SaveXmlFile(xmlDoc, m_pathLibraries );
            }
            catch (XmlException ex1) {
				s_log.LogErrorException(ex1);
			}
            catch (IOException ex2)
            {
                s_log.LogErrorException(ex2);
            }
            catch (UnauthorizedAccessException ex3)
            {
                s_log.LogErrorException(ex3);
            }
            catch (System.Security.SecurityException ex4)
            {
                s_log.LogErrorException(ex4);
            }
            s_log.LogComment(2u, "save libraries setting file. {0}", m_pathLibraries);
        }
        
        /// <summary>
        /// Flips the crawl state of one library and writes only Crawl and SearchOption to its
        /// temporary file. The in-memory library is changed first, so the new state is visible
        /// through m_settings even if writing fails.
        /// </summary>
        internal void SaveTemporarLibraryData(string key)
        {
            var pathTempLibraries = Path.Combine(CDtDbmProperties.APP_DATA_PATH_LOCAL, key + "Temp.xml");
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration( "1.0", "utf-8", "yes"));
                var nodeDBManager = xmlDoc.AppendChild(xmlDoc.CreateElement("DBManager"));
                var node = nodeDBManager.AppendChild(xmlDoc.CreateElement("Libraries"));

                var library = m_settings.Library(key);
                // An unknown key returns before any file is written and before the closing log
                // line.
                if (library == null)
                    return;
                // #2205対応
                // #2788対応
                bool crawl = true;
                int searchOption = library.Default.SearchOptionData;

                // Worked cases: if Crawl is exactly "True", it becomes False with SearchOption 3.
                // Any other value, including "False", becomes True with the type's default
                // SearchOption. "True" and "False" are what bool.ToString produces.
                if (library["Crawl"].Equals("True"))
                {
                    crawl = false;
                    searchOption = 3;
                }

                library.SetAdd("Crawl", crawl.ToString());
                // Invariant formatting keeps the number in a form that int.TryParse reads back.
                library.SetAdd("SearchOption", searchOption.ToString(CultureInfo.InvariantCulture));

                // ここまで

                XmlNode nodeLibrary = xmlDoc.CreateElement("Library");
                node.AppendChild(nodeLibrary);
                SetAttributes(xmlDoc, nodeLibrary, "Key", library.LibraryKey);
                SetAttributes(xmlDoc, nodeLibrary, "Path", library.LibraryPath);
                SetAttributes(xmlDoc, nodeLibrary, "Type", library.LibraryType);
                // Only these two values are written here, whereas SaveLibraries writes every
                // stored pair.
                SetValue(xmlDoc, nodeLibrary, "Crawl", library["Crawl"]);
                SetValue(xmlDoc, nodeLibrary, "SearchOption", library["SearchOption"]);

                CDtCommonFunctions.SaveXmlFile(xmlDoc, pathTempLibraries );
            }
            catch (XmlException ex1)
            {
                s_log.LogErrorException(ex1);
            }
            catch (IOException ex2)
            {
                s_log.LogErrorException(ex2);
            }
            catch (UnauthorizedAccessException ex3)
            {
                s_log.LogErrorException(ex3);
            }
            catch (System.Security.SecurityException ex4)
            {
                s_log.LogErrorException(ex4);
            }
            s_log.LogComment(2u, "save temporary libraries setting file. {0}", pathTempLibraries);
        }

        /// <summary>
        /// Returns null both when the tag is absent and when its text fails tryParse, logging the
        /// same message for both; the validate helpers then substitute the default.
        /// </summary>
        private static T? getValue<T>(XmlNode node, string xpath, TryParse<T> tryParse) where T : struct
        {
            if (node == null)
                throw new ArgumentNullException("node");
            var valNode = node.SelectSingleNode(xpath);
            T? val = null;
            if (valNode != null)
            {
                val = getValue(valNode.InnerText, tryParse);
            }
            if (val == null)
                s_log.LogComment(2u, "setting file read error. {0} tag required", xpath);
            return val;
        }

        /// <summary>
        /// Returns the attribute text exactly as stored, so an empty attribute gives an empty
        /// string, not null. Only a missing attribute yields null and a log entry.
        /// </summary>
        private static string getAttributes(XmlNode node, string name)
        {
            if (node == null)
                throw new ArgumentNullException("node");
            var valNode = node.Attributes[name];
            string val = null;
            if (valNode != null)
            {
                val = valNode.Value;
            }
            if (val == null)
                s_log.LogComment(2u, "setting file read error. {0} attribute required", name);
            return val;
        }

        /// <summary>
        /// [共通]文字列から数値への変換.
        /// </summary>
        /// <param name="val">文字列</param>
        /// <param name="tryParse">コンバータ</param>
        /// <returns>数値</returns>
        public static T? getValue<T>(string val, TryParse<T> tryParse) where T : struct
        {
            if (tryParse == null)
                throw new ArgumentNullException("tryParse");
            T result;
            // A false return always yields null, never the out value that tryParse left behind.
            return tryParse(val, out result) ? result : (T?)null;
        }
        /// <summary>
        /// [共通]文字列から日付への変換.
        /// </summary>
        /// <remarks>未使用。使う可能性あり</remarks>
        /// <param name="val">文字列</param>
        /// <returns>日付</returns>
        public static DateTime? getValueDateTime(string val)
        {
            DateTime dateTime;

            // A new DateTimeFormatInfo carries invariant-culture formats, so parsing does not
            // depend on the machine locale. AssumeUniversal reads strings without an offset as
            // UTC.
            DateTimeFormatInfo dateTimeFormatInfo = new DateTimeFormatInfo();

            return DateTime.TryParse(val, dateTimeFormatInfo, DateTimeStyles.AssumeUniversal, out dateTime) ? dateTime : (DateTime?)null;
        }

        /// <summary>
        /// [共通]範囲検査関数.
        /// </summary>
        /// <remarks>nullが入ると、defに加工して返す。</remarks>
        /// <typeparam name="T">比較型</typeparam>
        /// <param name="src">比較元</param>
        /// <param name="min">最小値</param>
        /// <param name="max">最大値</param>
        /// <param name="def">エラー時返却値</param>
        /// <returns>比較結果（正常時：比較元、不正時：差し替え値）</returns>
        public static T validateRang<T>(T? src, T min, T max, T def) where T : struct, IComparable
        {
            // Example with min 5, max 600 and default 10: 5 and 600 pass, while 4 and null both
            // give 10.
            return validateRang(src, min, max) ? src.Value : def;
        }

        /// <summary>
        /// [共通]一致検査関数.
        /// </summary>
        /// <remarks>nullが入ると、defに加工して返す。</remarks>
        /// <typeparam name="T">比較型</typeparam>
        /// <param name="src">比較元</param>
        /// <param name="vals">比較配列</param>
        /// <param name="def">エラー時返却値</param>
        /// <returns>比較結果（正常時：比較元、不正時：差し替え値）</returns>
        public static T validateContains<T>(T? src, T[] vals, T def) where T : struct, IComparable
        {
            // Example with values 4, 6, 8 and default 4: 6 passes, while 7 and null give 4.
            return validateContains(src, vals) ? src.Value : def;
        }

        /// <summary>
        /// [共通]一致検査関数.
        /// </summary>
        /// <remarks>nullが入ると、defに加工して返す。</remarks>
        /// <typeparam name="T">比較型</typeparam>
        /// <param name="src">比較元</param>
        /// <param name="val">比較値</param>
        /// <param name="def">エラー時返却値</param>
        /// <returns>比較結果（正常時：比較元、不正時：差し替え値）</returns>
        public static T validate<T>(T? src, T val, T def) where T : struct, IComparable
        {
            return validate(src, val) ? src.Value : def;
        }

        /// <summary>
        /// [共通]null検査関数.
        /// </summary>
        /// <remarks>nullが入ると、defに加工して返す。</remarks>
        /// <typeparam name="T">比較型</typeparam>
        /// <param name="src">比較元</param>
        /// <param name="def">エラー時返却値</param>
        /// <returns>比較結果（正常時：比較元、不正時：差し替え値）</returns>
        public static T validateNull<T>(T? src, T def) where T : struct, IComparable
        {
            // Returns src whenever it has a value; there is no range or set check.
            return validateNull(src) ? src.Value : def;
        }

        /// <summary>
        /// [共通]範囲検査関数.
        /// </summary>
        /// <typeparam name="T">比較型</typeparam>
        /// <param name="src">比較元</param>
        /// <param name="min">最小値</param>
        /// <param name="max">最大値</param>
        /// <returns>比較結果</returns>
        public static bool validateRang<T>(T? src, T min, T max) where T : struct, IComparable
        {
            if (src == null)
                return false;
            // Both comparisons are inclusive and are made from the bounds' side, against the boxed
            // value.
            return min.CompareTo(src) <= 0 && max.CompareTo(src) >= 0;
        }

        /// <summary>
        /// [共通]一致検査関数.
        /// </summary>
        /// <typeparam name="T">比較型</typeparam>
        /// <param name="src">比較元</param>
        /// <param name="vals">比較配列</param>
        /// <returns>比較結果</returns>
        public static bool validateContains<T>(T? src, T[] vals) where T : struct, IComparable
        {
            // The array is checked first, so a null array throws even when src is null.
            if (vals == null)
                throw new ArgumentNullException("vals");
            if (src == null)
                return false;
            // Uses LINQ Contains with default equality, so an empty array rejects every value.
            return vals.Contains(src.Value);
        }

        /// <summary>
        /// [共通]null検査関数.
        /// </summary>
        /// <typeparam name="T">比較型</typeparam>
        /// <param name="src">比較元</param>
        /// <returns>比較結果</returns>
        public static bool validateNull<T>(T? src) where T : struct, IComparable
        {
            if (src == null)
                return false;
            return true;
        }
        /// <summary>
        /// [共通]一致検査関数.
        /// </summary>
        /// <typeparam name="T">比較型</typeparam>
        /// <param name="src">比較元</param>
        /// <param name="val">比較値</param>
        /// <returns>比較結果</returns>
        public static bool validate<T>(T? src, T val) where T : struct, IComparable
        {
            if (src == null)
                return false;
            // True only when CompareTo reports equality; a null src is never equal.
            return val.CompareTo(src) == 0;
        }

        /// <summary>
        /// [共通]double値変換。
        /// </summary>
        /// <remarks>指数表現可</remarks>
        /// <param name="i_str">変換元</param>
        /// <param name="i_val">変換先</param>
        /// <returns>成否</returns>
        public static bool TryParseInvaliant(string i_str, out double i_val)
        {
            // NumberStyles.Float allows a sign, a decimal point and an exponent but no thousands
            // separator. Example: 0.5 and 5e-1 parse, while 0,5 and 1,000 do not.
            return double.TryParse(i_str, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out i_val);
        }

        private static void SetValue(XmlDocument xmlDoc, XmlNode node, string name, string val)
        {
            // Produces an element holding val as a text node; markup characters in val are escaped
            // when the document is saved.
            node.AppendChild(xmlDoc.CreateElement(name)).AppendChild(xmlDoc.CreateTextNode(val));
        }

        private static void SetAttributes(XmlDocument xmlDoc, XmlNode node, string name, string val)
        {
            XmlAttribute attribute = xmlDoc.CreateAttribute(name);
            attribute.Value = val;
            // Appending an attribute whose name already exists on the node replaces the old one.
            node.Attributes.Append(attribute);
        }
    }
}
