namespace Selnevel.elroVo.Binder.Text
{
    /// <summary>
    /// 垂直方向の配置
    /// </summary>
    public enum DtVerticalAlignment
    {
        /// <summary>
        /// 上揃え
        /// </summary>
        Top = 0,

        /// <summary>
        /// 中央揃え
        /// </summary>
        Middle,

        /// <summary>
        /// 下揃え
        /// </summary>
        Bottom,

        /// <summary>
        /// ベースライン揃え
        /// </summary>
        Baseline,
    }
}
