using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// ログの領域ごとのコメントレベル値(CDtLogging.LogComment の第1引数)。
    /// </summary>
    internal static class LogDomain
    {
        /// <summary>
        /// キャビネット(NewDM切替のプロトコルハンドラ)の通常のコメント
        /// </summary>
        public const uint MyCabinet = CIwLogger.LogLevel.LOG_LEVEL_MESSAGE;
    }
}
