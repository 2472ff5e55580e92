namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// 表紙の印刷ページのマージンのアイテム値。
    /// </summary>
    public enum DtAttributeValueOfCoverPrintPageMargin : uint
    {
        /// <summary>
        /// 表紙の印刷ページにマージンをつける
        /// </summary>
        DtAttributeValueOfCoverPrintPageMarginFrontCoverPrintPageOnMargin = 1
    }
}
