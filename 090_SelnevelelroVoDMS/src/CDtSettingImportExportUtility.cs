/*
 * Holds the names shared by settings file import and export: file names for the cabinet, library
 * configuration and plugin config XML, the plugin folder under the local app-data DMS path, and
 * XML node and attribute names. Each XML kind has a lazily built version list ordered oldest to
 * newest, and its last entry is the current version. IsOldVersion compares against such a list by
 * forwarding to CDtCompatibleUtility.
 */
#pragma warning disable 1591

using System.Collections.Generic;
using System.IO;
using System.Windows;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;

namespace Selnevel.elroVo.DMS {
    /// <summary>
    ///     ファイルIEで使うユーティリティ
    /// </summary>
    internal static class CDtSettingImportExportUtility {

        #region const variable

        /// <summary>ファイル名：キャビネット定義XML</summary>
        internal const string FILE_NAME_CABINETS_XML = "Cabinets.xml";

        /// <summary>ファイル名：ライブラリ動作定義XML</summary>
        internal const string FILE_NAME_LIBRARYCONFIGURATION_XML = "LibraryConfiguration.xml";

        /// <summary>ファイル名：プラグイン設定ファイル拡張子</summary>
        internal const string FILE_NAME_PLUGINCONFIG_XML = ".Config.xml";

        /// <summary>フォルダ名 プラグインで使用するフォルダのパス</summary>
        internal static string FOLDER_PATH_PLUGINCONFIG =
            CIwAppEnvironment.GetLocalAppDataPath("DMS", LocaleType.Neutral)
            + Path.DirectorySeparatorChar;

        /// <summary>XML ノード名 タイムアウト設定</summary>
        internal const string XML_NODE_TIMEOUT = "Timeout";

        /// <summary>XML 属性名 ごみ箱使用</summary>
        public const string XML_ATTR_RECYCLEBINUSEDE = "RecycleBinUsed";

        #endregion const variable

        #region cabinetsXml property

        /// <summary> 現バージョン </summary>
        public static readonly string CABINETS_XML_VERSION_NOW = CabinetsXmlVersionList[CabinetsXmlVersionList.Count - 1];

        /// <summary>
        /// Static initializers run in textual order: the getter fills this field while computing
        /// the current-version constant above, then this initializer resets it to null, and the
        /// next getter call builds an equal list again.
        /// </summary>
        private static IList<string> s_cabinetsXmlVersionList = null;

        /// <summary>cabinetsのXMLバージョンの一覧</summary>
        public static IList<string> CabinetsXmlVersionList {
            get {
                // Rebuilt whenever the field is null, with the newest version last, so the current
                // version is entry Count - 1, here "3.0".
                if (s_cabinetsXmlVersionList == null) {
                    s_cabinetsXmlVersionList = new List<string>() {
                        "1.0",
                        "2.0",
                        "3.0"
                    };
                }

                return s_cabinetsXmlVersionList;
            }
        }

        #endregion cabinetsXml property

        #region LibraryConfigurationXml property

        /// <summary> 現バージョン </summary>
        public static readonly string LIBRARYCONFIGURATION_XML_VERSION_NOW = LibraryConfigurationXmlVersionList[LibraryConfigurationXmlVersionList.Count - 1];

        /// <summary>
        /// Also reset to null after the constant above fills it, for the same initializer-order
        /// reason as the cabinets list.
        /// </summary>
        private static IList<string> s_libraryConfigurationXmlVersionList = null;

        /// <summary>LibraryConfigurationのXMLバージョンの一覧</summary>
        public static IList<string> LibraryConfigurationXmlVersionList {
            get {
                // A single entry makes the current library configuration version "1.0".
                if (s_libraryConfigurationXmlVersionList == null) {
                    s_libraryConfigurationXmlVersionList = new List<string>() {
                        "1.0",
                    };
                }

                return s_libraryConfigurationXmlVersionList;
            }
        }

        #endregion LibraryConfigurationXml property

        #region PluginConfigXml property

        /// <summary> 現バージョン </summary>
        public static readonly string PLUGINCONFIG_XML_VERSION_NOW = PluginConfigXmlVersionList[PluginConfigXmlVersionList.Count - 1];

        /// <summary>
        /// Likewise reset to null after the plugin config constant above reads the list.
        /// </summary>
        private static IList<string> s_pluginConfigXmlVersionList = null;

        /// <summary>PluginConfigのXMLバージョンの一覧</summary>
        public static IList<string> PluginConfigXmlVersionList {
            get {
                // The newest entry is last, so the current plugin config version is "2.0".
                if (s_pluginConfigXmlVersionList == null) {
                    s_pluginConfigXmlVersionList = new List<string>() {
                        "1.0",
                        "2.0",  // DMS v40EP2では存在しないバージョン
                    };
                }

                return s_pluginConfigXmlVersionList;
            }
        }
        #endregion PluginConfigXml property

        /// <summary>
        /// CDtCompatibleUtility.IsOldVersion() と同じもの
        /// </summary>
        /// <param name="i_versionList"></param>
        /// <param name="i_compareVersion"></param>
        /// <param name="i_checkVersion"></param>
        /// <returns></returns>
        public static bool IsOldVersion(IList<string> i_versionList, string i_compareVersion, string i_checkVersion) {
            // Passes all three arguments unchanged, so both the version list and its order come
            // from the caller.
            return CDtCompatibleUtility.IsOldVersion(i_versionList, i_compareVersion, i_checkVersion);
        }

    }
}
