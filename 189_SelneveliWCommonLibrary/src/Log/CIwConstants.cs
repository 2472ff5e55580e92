namespace Selnevel.iW.Common.Library.Log
{
    using System;

    /// <summary>
    /// ログ出力で使う定数
    /// </summary>
    [CLSCompliant(false)]
    public static class CIwConstants
    {
        /// <summary>
        /// クラス名とメソッド名の区切り
        /// </summary>
        public const string C_PERIOD = ".";

        /// <summary>
        /// コメントログ(CIwLogger.LogComment)のレベル。ビットの意味はCIwLogLevelと同じです。
        /// </summary>
        public static class ELogLevel
        {
            /// <summary>情報</summary>
            public const uint Info = 0x0002;
            /// <summary>デバッグ</summary>
            public const uint Debug = 0x0008;
        }
    }
}
