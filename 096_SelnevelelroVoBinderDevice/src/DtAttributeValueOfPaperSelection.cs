namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// 用紙選択の種類(PSType)のアイテム値。
    /// </summary>
    public enum DtAttributeValueOfPaperSelection : uint
    {
        /// <summary>
        /// 全ページ同じ用紙
        /// </summary>
        DtAttributeValueOfPaperSelectionSame = 0,

        /// <summary>
        /// 表紙・挿入紙とその他のページ
        /// </summary>
        DtAttributeValueOfPaperSelectionOthers = 1,

        /// <summary>
        /// 小冊子
        /// </summary>
        DtAttributeValueOfPaperSelectionBooklet = 2
    }
}
