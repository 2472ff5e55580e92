namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// 製本の開き方向
    /// </summary>
    public enum DtBookOpening
    {
        /// <summary>
        /// 左開き
        /// </summary>
        OPENING_LEFT = 1,

        /// <summary>
        /// 右開き
        /// </summary>
        OPENING_RIGHT = 2,

        /// <summary>
        /// 上開き
        /// </summary>
        OPENING_TOP = 3,

        /// <summary>
        /// 下開き
        /// </summary>
        OPENING_BOTTOM = 4
    }
}
