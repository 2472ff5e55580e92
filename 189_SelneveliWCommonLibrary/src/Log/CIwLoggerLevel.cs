namespace Selnevel.iW.Common.Library.Log
{
    using System;

    // 呼出し元が使うコメントログ(CIwLogger.LogComment)のレベル定義です。
    // ビットの意味はCIwLogLevelと同じです(1:重要、2:通常、4:詳細、8:デバッグ)。

    /// <summary>
    /// コメントログのレベル(処理の流れ)
    /// </summary>
    [CLSCompliant(false)]
    public static class CIwLoggerLevel
    {
        /// <summary>システムの処理の流れ</summary>
        public const uint SystemFlow = 0x0002;
    }
}
