namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// 両面印刷のアイテム値。
    /// </summary>
    public enum DtAttributeValueOfDuplexPrint : uint
    {
        /// <summary>
        /// 片面印刷
        /// </summary>
        DtAttributeValueOfDuplexPrintOneSidedPrint = 0,

        /// <summary>
        /// 両面印刷
        /// </summary>
        DtAttributeValueOfDuplexPrintTwoSidedPrint = 1
    }
}
