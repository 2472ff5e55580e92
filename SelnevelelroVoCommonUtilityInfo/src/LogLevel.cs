namespace Selnevel.elroVo.Common.UtilityInfo
{
    /// <summary>
    /// コメントログ(CIwLogger.LogComment)のレベル。値はレベルのビットマスクです
    /// (1:注意のみ、15:レベル1～8のいずれか)。
    /// </summary>
    public enum LogLevel : uint
    {
        /// <summary>
        /// 注意を要するコメント
        /// </summary>
        COMMENT_1 = 0x0001,

        /// <summary>
        /// レベル1～8のいずれかが有効なら出力するコメント
        /// </summary>
        COMMENT_15 = 0x000F,
    }
}
