namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// CoPottの種類のアイテム値。
    /// </summary>
    public enum DtAttributeValueOfCoPottType : uint
    {
        /// <summary>
        /// オフ
        /// </summary>
        DtAttributeValueOfCoPottTypeOff = 0
    }
}
