namespace Selnevel.iW.Common.Library.Log
{
    using System;

    /// <summary>
    /// コメントログ(CIwLogger.LogComment)のレベル定義
    /// </summary>
    /// <remarks>
    /// レベルはビットマスクで、設定のセクションレベルの下位16ビットと重なるものが出力されます
    /// (CIwLogger.IsLogCommentFlg)。1:重要、2:通常、4:詳細、8:デバッグの各ビットを組み合わせます。
    /// </remarks>
    [CLSCompliant(false)]
    public static class CIwLogLevel
    {
        /// <summary>
        /// リリース版でも出力する重要なコメント
        /// </summary>
        public const uint LL_RELEASE = 0x0001;

        /// <summary>
        /// エラー時のコメント
        /// </summary>
        public const uint LOG_LEVEL_ERROR = 0x0001;

        /// <summary>
        /// 情報のコメント
        /// </summary>
        public const uint LOGLVL_INFO = 0x0002;

        /// <summary>
        /// レベル2(通常)のコメント
        /// </summary>
        public const uint LOG_LEVEL_2 = 0x0002;

        /// <summary>
        /// レベル1～8のいずれかが有効なら出力するコメント
        /// </summary>
        public const uint LOG_LEVEL_15 = 0x000F;

        /// <summary>
        /// 下位8ビットのいずれかが有効なら出力するコメント
        /// </summary>
        public const uint LOG_LEVEL_255 = 0x00FF;
    }
}
