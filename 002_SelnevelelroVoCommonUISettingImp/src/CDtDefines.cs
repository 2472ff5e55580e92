/*
 * Holds the fixed identifiers for this setting-import module: the module ID, the setting IDs, the
 * ribbon and toolbar file names, and key tip limits, plus one shared logger that is created on
 * first use and kept for the process.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.CommonUI.SettingImport
{
    internal static class CDtDefines
    {
        /// <summary>
        /// The module ID passed to CIwLogManager.GetLogger when the shared logger is first
        /// requested.
        /// </summary>
        public const string MODULE_ID_BROWSER_SETTINGIMPORT_COMMONUI = "BSC";

        private static CIwLogger s_logger;

        /// <summary>アクセス節はプロパティ</summary>
        public static CIwLogger Logger
        {
            get
            {
                // The logger is fetched only on the first read; later reads return the stored
                // instance.
                if (s_logger == null)
                {
                    s_logger = CIwLogManager.GetLogger(MODULE_ID_BROWSER_SETTINGIMPORT_COMMONUI);
                }

                return s_logger;
            }
        }

        /// <summary>SettingId</summary>
        public const string SETTING_ID_BROWSER_RIBBON = "BrowserRibbon";
        /// <summary>SettingId</summary>
        public const string SETTING_ID_EDITOR_RIBBON = "EditorRibbon";
        /// <summary>SettingId</summary>
        public const string SETTING_ID_BROWSER_QAT = "BrowserQAT";
        /// <summary>SettingId</summary>
        public const string SETTING_ID_EDITOR_QAT = "EditorQAT";

        /// <summary>ファイル名</summary>
        public const string RIBBON_DEFAULT_FILE_NAME = "DefaultCustomizeTabList.xml";
        /// <summary>ファイル名</summary>
        public const string RIBBON_USER_SETTING_FILE_NAME = "CustomizeTabList.xml";
        /// <summary>ファイル名</summary>
        public const string QAT_USER_SETTING_FILE_NAME = "ToolBarList.xml";

        /// <summary>
        /// Key tip numbers run from this minimum up to KEYTIP_MAX_NUMBER, inclusive, so 1 to 9.
        /// </summary>
        public const int KEYTIP_MINIMUM_NUMBER = 1;
        public const int KEYTIP_MAX_NUMBER = 9;
        /// <summary>
        /// The count of letters A to Z.
        /// </summary>
        public const int ALPHABET_NUMBER = 26;
    }
}
