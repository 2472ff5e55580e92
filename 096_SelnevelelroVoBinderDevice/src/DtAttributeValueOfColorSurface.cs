namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// カラー面のアイテム値。
    /// </summary>
    public enum DtAttributeValueOfColorSurface : uint
    {
        /// <summary>
        /// カラー
        /// </summary>
        DtAttributeValueOfColorSurfaceColor = 0,

        /// <summary>
        /// モノクロ
        /// </summary>
        DtAttributeValueOfColorSurfaceMono = 1
    }
}
