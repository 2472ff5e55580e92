namespace Selnevel.elroVo.Editor.Variable.Common
{
    /// <summary>
    /// フィールド枠の線種
    /// </summary>
    public enum DtLineTypes
    {
        /// <summary>
        /// 線なし
        /// </summary>
        None = 0,
        /// <summary>
        /// 実線
        /// </summary>
        Solid = 1,
        /// <summary>
        /// 点線
        /// </summary>
        Dot = 2,
        /// <summary>
        /// 破線
        /// </summary>
        Dash = 3,
        /// <summary>
        /// 一点鎖線
        /// </summary>
        DashDot = 4,
        /// <summary>
        /// 二点鎖線
        /// </summary>
        DashDotDot = 5,
        /// <summary>
        /// 点線(中)
        /// </summary>
        DotMiddle = 6,
        /// <summary>
        /// 点線(大)
        /// </summary>
        DotLarge = 7,
        /// <summary>
        /// 一点鎖線(中)
        /// </summary>
        DashDotMiddle = 8,
        /// <summary>
        /// 一点鎖線(大)
        /// </summary>
        DashDotLarge = 9,
        /// <summary>
        /// 点長鎖線
        /// </summary>
        DotLongDash = 10,
        /// <summary>
        /// 複数選択で線種が異なる
        /// </summary>
        MultipleValues = 11,
    }
}
