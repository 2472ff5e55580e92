namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// 綴じ位置
    /// </summary>
    public enum DtBindingLocation
    {
        /// <summary>
        /// 左綴じ
        /// </summary>
        Left = 1,

        /// <summary>
        /// 右綴じ
        /// </summary>
        Right = 2,

        /// <summary>
        /// 上綴じ
        /// </summary>
        Up = 3,

        /// <summary>
        /// 下綴じ
        /// </summary>
        Down = 4,

        /// <summary>
        /// 長辺左
        /// </summary>
        LongEdgeLeft = 5,

        /// <summary>
        /// 長辺右
        /// </summary>
        LongEdgeRight = 6,

        /// <summary>
        /// 短辺左
        /// </summary>
        ShortEdgeLeft = 7,

        /// <summary>
        /// 短辺右
        /// </summary>
        ShortEdgeRight = 8,

        /// <summary>
        /// 中央
        /// </summary>
        Center = 9,

        /// <summary>
        /// 上下
        /// </summary>
        TopBottom = 10,

        /// <summary>
        /// 左右
        /// </summary>
        LeftRight = 11,

        /// <summary>
        /// とじ位置の既定値
        /// </summary>
        DtBindingLocation2324 = 12,

        /// <summary>
        /// 無効(簡易製本時、IWD)
        /// </summary>
        Disable = 13
    }
}
