/*
 * Holds the module and component identifiers for the font cache, plus one logger created from the
 * module ID that the cache code writes its errors through.
 */
namespace Selnevel.elroVo.Common.FontCache
{
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// 定義共通クラス
    /// </summary>
    internal static class CDtDefines
    {
        // モジュールID
        public const string MODULE_ID = "FTC";

        // コンポーネントID
        public const string COMPONENT_ID = "FontCache";
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);
    }
}
