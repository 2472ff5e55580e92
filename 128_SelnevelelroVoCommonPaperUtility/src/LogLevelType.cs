using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.PaperUtility
{
    /// <summary>
    /// 用紙ユーティリティのコメントログ(CIwLogger.LogComment)のレベル
    /// </summary>
    internal enum LogLevelType : uint
    {
        /// <summary>
        /// 通常のコメント
        /// </summary>
        NORMAL = CIwLogLevel.LOG_LEVEL_2
    }
}
