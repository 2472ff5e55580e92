namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// データが含まれる位置
    /// </summary>
    public enum DtIncludingPosition
    {
        /// <summary>
        /// なし
        /// </summary>
        None,

        /// <summary>
        /// 条件に一致するデータ内部を含める
        /// </summary>
        Inside,

        /// <summary>
        /// 条件に一致するデータ外部を含める
        /// </summary>
        Outside
    }
}
