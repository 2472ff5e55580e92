namespace Selnevel.iW.Common.Library.Log
{
    using System;

    /// <summary>
    /// コメントログ(CIwLogger.LogComment)の、複数のレベルをまとめたマスク
    /// </summary>
    /// <remarks>
    /// レベルはビットマスクで、設定のセクションレベルの下位16ビットと重なるものが出力されます
    /// (CIwLogger.IsLogCommentFlg)。1つのレベル(1:注意、2:通常、4:詳細、8:デバッグ)は
    /// CIwLogger.LogLevelにあります。
    /// </remarks>
    [CLSCompliant(false)]
    public static class CIwLogLevel
    {
        /// <summary>
        /// どのコメントレベルが有効でも出力する(リリース版でも出力する)コメント
        /// </summary>
        public const uint LL_RELEASE = 0xFFFF;

        /// <summary>
        /// 通常または詳細のレベルが有効なら出力するコメント
        /// </summary>
        public const uint Level6Merge = 0x0006;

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
