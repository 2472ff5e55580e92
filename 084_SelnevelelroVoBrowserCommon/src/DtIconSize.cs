namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// OutputBar アイコンの大きさ (<see cref="CDtIconManager.GetOutputBarIcon(string, DtIconSize)"/>)。
    /// </summary>
    public enum DtIconSize
    {
        /// <summary>
        /// 大 (48 ピクセル、ツールチップ)
        /// </summary>
        Large,

        /// <summary>
        /// 中 (32 ピクセル)
        /// </summary>
        Medium,

        /// <summary>
        /// 小 (16 ピクセル)
        /// </summary>
        Small,
    }
}
