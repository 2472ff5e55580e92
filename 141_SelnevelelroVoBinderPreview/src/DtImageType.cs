namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// イメージ種別
    /// </summary>
    public enum DtImageType
    {
        /// <summary>
        /// 通常のイメージ
        /// </summary>
        Normal,

        /// <summary>
        /// 2値イメージ
        /// </summary>
        Binary,

        /// <summary>
        /// 表紙
        /// </summary>
        FrontCover,

        /// <summary>
        /// 裏表紙
        /// </summary>
        BackCover,

        /// <summary>
        /// 見開き
        /// </summary>
        BookletOpen,

        /// <summary>
        /// 表紙印刷可能領域（左）
        /// </summary>
        CoverPrintableAreaLeft,

        /// <summary>
        /// 表紙印刷可能領域（右）
        /// </summary>
        CoverPrintableAreaRight,

        /// <summary>
        /// 1山タブ紙
        /// </summary>
        OneTab,

        /// <summary>
        /// 2山タブ紙
        /// </summary>
        TwoTab,

        /// <summary>
        /// 3山タブ紙
        /// </summary>
        ThreeTab,

        /// <summary>
        /// 4山タブ紙
        /// </summary>
        FourTab,

        /// <summary>
        /// 5山タブ紙
        /// </summary>
        FiveTab,

        /// <summary>
        /// 6山タブ紙
        /// </summary>
        SixTab,

        /// <summary>
        /// 7山タブ紙
        /// </summary>
        SevenTab,

        /// <summary>
        /// 8山タブ紙
        /// </summary>
        EightTab,

        /// <summary>
        /// 9山タブ紙
        /// </summary>
        NineTab,

        /// <summary>
        /// 10山タブ紙
        /// </summary>
        TenTab,

        /// <summary>
        /// 11山タブ紙
        /// </summary>
        ElevenTab,

        /// <summary>
        /// 12山タブ紙
        /// </summary>
        TwelveTab,
    }
}
