namespace Selnevel.iW.Common.Library.Log
{
    using System;

    /// <summary>
    /// elroVoのコメントログ(CIwLogger.LogComment)のレベル
    /// </summary>
    /// <remarks>
    /// 各レベルはCIwLogger.LogLevelの1つのビットです。
    /// </remarks>
    [CLSCompliant(false)]
    public static class CDtLogLevel
    {
        /// <summary>
        /// エラーのコメント(注意)
        /// </summary>
        public const uint Error = CIwLogger.LogLevel.LEVEL_CAUTION;

        /// <summary>
        /// 内部処理の通常のコメント
        /// </summary>
        public const uint Inside = CIwLogger.LogLevel.LOG_LEVEL_MESSAGE;

        /// <summary>
        /// 処理の追跡用の詳細のコメント
        /// </summary>
        public const uint TRACE = CIwLogger.LogLevel.Low;

        /// <summary>
        /// デバッグ用のコメント
        /// </summary>
        public const uint For_Debug = CIwLogger.LogLevel.Debug;
    }
}
