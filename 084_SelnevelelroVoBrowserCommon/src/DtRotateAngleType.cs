namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// プレビューの回転角度 (値は右回りの角度)
    /// </summary>
    public enum DtRotateAngleType
    {
        /// <summary>
        /// 回転なし
        /// </summary>
        Rotate0 = 0,

        /// <summary>
        /// 右90度
        /// </summary>
        Rotate90 = 90,

        /// <summary>
        /// 180度
        /// </summary>
        Rotate180 = 180,

        /// <summary>
        /// 右270度 (左90度)
        /// </summary>
        Rotate270 = 270
    }
}
