/*
 * Holds values shared across the Feeder. The Logger property creates a logger on first read, keyed
 * by the module short ID constant, and hands out that same logger afterwards. The two string
 * fields are pack URIs of image resources; the icon manager decodes the important-level image.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// elroVo.Feederで使用する定義。
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// Feederでのログ出力に使う値。
        /// </summary>
        private static CIwLogger s_logger = null;


        /// <summary>
        /// Feederでのログ出力に使う値の外部からのアクセス
        /// </summary>
        public static CIwLogger Logger
        {
            get
            {
                // Only the first read calls GetLogger; every later read returns the stored
                // instance.
                if (null == s_logger)
                {
                    s_logger = CIwLogManager.GetLogger(CDtFeederConstants.MODULE_SHORT_ID_FEEDER); 
                }
                return s_logger;
            }
        }

        // レベル：重大のアイコン
        public static string IMAGE_LEVEL_IMPORTANT = 
                                        "pack://application:,,,/elroVo.Feeder;component/Images/notification_important.png";

        // 現行urlを開くボタンのアイコン
        public static string IMAGE_OPEN_BUTTON = 
                                        "pack://application:,,,/elroVo.Feeder;component/Images/notification_web_page.png";

    }
}
