namespace Selnevel.iW.Common.Library.Log
{
    using System;

    // 呼出し元が使うコメントログ(CIwLogger.LogComment)のレベル定義です。
    // ビットの意味はCIwLogLevelと同じです(1:重要、2:通常、4:詳細、8:デバッグ)。

    /// <summary>
    /// コメントログのレベル(重要度)
    /// </summary>
    [CLSCompliant(false)]
    public static class EIwLogLevel
    {
        /// <summary>エラー</summary>
        public const uint Error = 0x0001;
        /// <summary>警告</summary>
        public const uint Warning = 0x0002;
    }
}
