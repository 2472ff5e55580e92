/*
 * Holds this import component's module ID "BSI" and hands out one logger for it, created from
 * CIwLogManager on the first access and returned by every later access.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.SettingImport
{
    /// <summary>
    /// 本プロジェクト共通定数定義クラス
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// モジュールID - SettingImport
        /// </summary>
        public const string MODULE_ID_BROWSER_SETTINGIMPORT = "BSI";

        private static CIwLogger s_logger;
        public static CIwLogger Logger
        {
            get
            {
                if (s_logger == null)
                {
                    s_logger = CIwLogManager.GetLogger(MODULE_ID_BROWSER_SETTINGIMPORT);
                }
                return s_logger;
            }
        }
    }
}
