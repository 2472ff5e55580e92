namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// 片面種別
    /// </summary>
    public enum DtSideType
    {
        /// <summary>
        /// 通常の用紙
        /// </summary>
        Normal,

        /// <summary>
        /// 表紙
        /// </summary>
        FrontCover,

        /// <summary>
        /// 裏表紙
        /// </summary>
        BackCover,

        /// <summary>
        /// 表紙の印刷可能領域
        /// </summary>
        FrontCoverPrintableArea,

        /// <summary>
        /// 裏表紙の印刷可能領域
        /// </summary>
        BackCoverPrintableArea,

        /// <summary>
        /// タブ紙（チャプタ挿入紙）
        /// </summary>
        TabPaper,

        /// <summary>
        /// 挿入紙
        /// </summary>
        InsertedSheet,

        /// <summary>
        /// 表紙用の挿入紙
        /// </summary>
        InsertedSheetForCover,
    }
}
