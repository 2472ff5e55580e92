namespace Selnevel.iW.Common.Library.Log
{
    using System;

    // 呼出し元が使うコメントログ(CIwLogger.LogComment)のレベル定義です。
    // ビットの意味はCIwLogLevelと同じです(1:重要、2:通常、4:詳細、8:デバッグ)。

    /// <summary>
    /// コメントログのレベル(サーバー処理)
    /// </summary>
    [CLSCompliant(false)]
    public static class CIwSvrLogLevel
    {
        /// <summary>処理の要所</summary>
        public const uint KeyPoint = 0x0001;
    }
}
