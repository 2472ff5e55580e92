using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// CPCA (デバイス通信) のログ出力の定義。
    /// </summary>
    public static class CPCALogger
    {
        /// <summary>
        /// トレースレベル。呼出し元 (CDtDeviceMonitor) は CIwLogger.LogComment のレベルとして渡す。
        /// </summary>
        public static class CPCATraceLevel
        {
            /// <summary>
            /// 通常の情報
            /// </summary>
            public const uint INFO = CIwLogger.LogLevel.LOG_LEVEL_MESSAGE;

            /// <summary>
            /// 詳細の情報
            /// </summary>
            public const uint VERBOSE = CIwLogger.LogLevel.Low;
        }
    }
}
