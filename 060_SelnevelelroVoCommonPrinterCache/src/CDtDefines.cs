using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.PrinterCacheManager
{
    /// <summary>
    /// CPｷｬｯｼｭﾏﾈｰｼﾞｬﾗｲﾌﾞﾗﾘ定義クラス
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// コンポーネントID
        /// </summary>
        public const string COMPONENT_ID = "PrinterCacheManager";

        /// <summary>
        /// モジュールID
        /// </summary>
        public const string MODULE_ID = "PCM";

        /// <summary>
        /// ログ出力
        /// </summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);
    }
}
