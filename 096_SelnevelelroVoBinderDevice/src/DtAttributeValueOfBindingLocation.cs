namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// とじ方向のアイテム値。
    /// </summary>
    public enum DtAttributeValueOfBindingLocation : uint
    {
        /// <summary>
        /// 短辺左開き
        /// </summary>
        DtAttributeValueOfBindingLocationShortEdgeLeft = 0,

        /// <summary>
        /// 短辺右開き
        /// </summary>
        DtAttributeValueOfBindingLocationShortEdgeRight = 1,

        /// <summary>
        /// 長辺左開き
        /// </summary>
        DtAttributeValueOfBindingLocationLongEdgeLeft = 2,

        /// <summary>
        /// 長辺右開き
        /// </summary>
        DtAttributeValueOfBindingLocationLongEdgeRight = 3
    }
}
