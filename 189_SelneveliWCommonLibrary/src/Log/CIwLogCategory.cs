namespace Selnevel.iW.Common.Library.Log
{
    using System;

    // 呼出し元が使うコメントログ(CIwLogger.LogComment)のレベル定義です。
    // ビットの意味はCIwLogLevelと同じです(1:重要、2:通常、4:詳細、8:デバッグ)。

    /// <summary>
    /// コメントログのレベル(分類)
    /// </summary>
    [CLSCompliant(false)]
    public static class CIwLogCategory
    {
        /// <summary>レベル2(警告)</summary>
        public const uint Level2Warning = 0x0002;
        /// <summary>レベル6(マージ)</summary>
        public const uint Level6Merge = 0x0006;
    }
}
