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
        OPENING_BOTTOM = 4,

        /// <summary>
        /// 横原稿の左開き
        /// </summary>
        LeftFromHorizontal = 5,

        /// <summary>
        /// 横原稿の右開き
        /// </summary>
        RightFromHorizontal = 6,

        /// <summary>
        /// 縦原稿の左開き
        /// </summary>
        LeftFromVertical = 7,

        /// <summary>
        /// 縦原稿の右開き
        /// </summary>
        RightFromVertical = 8,

        /// <summary>
        /// 指定なし
        /// </summary>
        Dt_BOOK_OPENING_NOT_SPECIFIED = 0
    }
}
