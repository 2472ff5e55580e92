using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.SWAT
{
    /// <summary>
    /// このアセンブリの定義です。
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// elroVo.Common.SWATのモジュールIDです。
        /// </summary>
        public const string MODULE_ID = "SWA";

        /// <summary>
        /// elroVo.Common.SWATで使用するロガーです。
        /// </summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);
    }
}
