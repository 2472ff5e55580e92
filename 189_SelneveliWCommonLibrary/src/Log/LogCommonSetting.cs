namespace Selnevel.iW.Common.Library.Log
{
    using System;

    // 呼出し元が使うコメントログ(CIwLogger.LogComment)のレベル定義です。
    // ビットの意味はCIwLogLevelと同じです(1:重要、2:通常、4:詳細、8:デバッグ)。

    /// <summary>
    /// コメントログのレベル(共通設定)
    /// </summary>
    [CLSCompliant(false)]
    public static class LogCommonSetting
    {
        /// <summary>いずれかのコメントレベルが有効なら出力する</summary>
        public const uint AlwaysShowCommentRank = 0xFFFF;
        /// <summary>通常</summary>
        public const uint DefaultCommentRank = 0x0002;
    }
}
