namespace Selnevel.iW.Common.Library.Log
{
    using System;

    // 呼出し元が使うコメントログ(CIwLogger.LogComment)のレベル定義です。
    // ビットの意味はCIwLogLevelと同じです(1:重要、2:通常、4:詳細、8:デバッグ)。

    /// <summary>
    /// コメントログのレベル(文書管理)
    /// </summary>
    [CLSCompliant(false)]
    public static class CIwLogConstant
    {
        /// <summary>エラー</summary>
        public const uint DM_L_ERR = 0x0001;
        /// <summary>通知</summary>
        public const uint DM_L_NOTICE = 0x0002;
    }
}
