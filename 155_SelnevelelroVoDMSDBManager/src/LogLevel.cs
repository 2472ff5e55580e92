using System;

namespace Selnevel.elroVo.DMS.DBManager
{
    /// <summary>
    /// DBマネージャのコメントログ(CDtDbmLogging.LogComment)のレベル
    /// </summary>
    public static class LogLevel
    {
        /// <summary>
        /// 設定・処理の流れ
        /// </summary>
        public const UInt32 CONFIG = 2;

        /// <summary>
        /// 詳細
        /// </summary>
        public const UInt32 Detail = 3;

        /// <summary>
        /// 1件ごとのトレース
        /// </summary>
        public const UInt32 Trace = 9;
    }
}
