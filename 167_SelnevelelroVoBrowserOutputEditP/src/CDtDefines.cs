/*
 * Holds the plug-in's logger. The Logger getter asks CIwLogManager for it under a fixed name on
 * first use, caches it in s_logger, and returns that cached instance on every later read.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Output.EditProperty
{
    /// <summary>
    /// 属性編集プラグイン定義
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>アプリケーション固有ロガー</summary>
        private static CIwLogger s_logger;
        /// <summary>アプリケーション固有ロガー</summary>
        public static CIwLogger Logger
        {
            get
            {
                if (s_logger == null)
                {
                    s_logger = CIwLogManager.GetLogger("MOE");
                }
                return CDtDefines.s_logger;
            }
        }
    }
}
