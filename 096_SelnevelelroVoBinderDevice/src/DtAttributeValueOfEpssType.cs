namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// EPSSの種類のアイテム値。
    /// </summary>
    public enum DtAttributeValueOfEpssType : uint
    {
        /// <summary>
        /// iWPM
        /// </summary>
        DtAttributeValueOfEpssTypeiWPM = 1
    }
}
