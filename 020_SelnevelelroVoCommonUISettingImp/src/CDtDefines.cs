using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.CommonUI.SettingImportExport
{
    /// <summary>
    /// モジュール共通定義
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// モジュールID
        /// </summary>
        public const string MODULE_ID = "ESD";

        /// <summary>
        /// ロガー
        /// </summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);
    }
}
