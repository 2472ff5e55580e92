namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// 印刷設定の属性ID
    /// </summary>
    /// <remarks>
    /// 印刷設定(IDtPrintSettings)のキーです。名前は印刷設定XML・印刷テンプレートに文字列として保存されます。
    /// </remarks>
    public enum DtAttribute
    {
        /// <summary>AddSeparateStampBooklet</summary>
        AddSeparateStampBooklet = 1,

        /// <summary>BackCover</summary>
        BackCover = 2,

        /// <summary>BackCoverPrintMode</summary>
        BackCoverPrintMode = 3,

        /// <summary>BackCoverSource</summary>
        BackCoverSource = 4,

        /// <summary>BindingCenter</summary>
        BindingCenter = 5,

        /// <summary>BindingLocation</summary>
        BindingLocation = 6,

        /// <summary>BindingMarginWidth</summary>
        BindingMarginWidth = 7,

        /// <summary>BookOpening</summary>
        BookOpening = 8,

        /// <summary>BookletManuscriptAdjustment</summary>
        BookletManuscriptAdjustment = 9,

        /// <summary>BookletManuscriptArrangeOffset</summary>
        BookletManuscriptArrangeOffset = 10,

        /// <summary>BookletManuscriptArrangeOffsetPosition</summary>
        BookletManuscriptArrangeOffsetPosition = 11,

        /// <summary>BookletManuscriptMarginAdjustment</summary>
        BookletManuscriptMarginAdjustment = 12,

        /// <summary>BookletPrintMethod</summary>
        BookletPrintMethod = 13,

        /// <summary>BookletSheetsPerSet</summary>
        BookletSheetsPerSet = 14,

        /// <summary>BookletType</summary>
        BookletType = 15,

        /// <summary>Borderline</summary>
        Borderline = 16,

        /// <summary>ChapterEnd</summary>
        ChapterEnd = 17,

        /// <summary>ChapterHeaderFooterBooklet</summary>
        ChapterHeaderFooterBooklet = 18,

        /// <summary>ChapterPageNumberPosition</summary>
        ChapterPageNumberPosition = 19,

        /// <summary>ColorMode</summary>
        ColorMode = 20,

        /// <summary>DecoretionPaperOrder</summary>
        DecoretionPaperOrder = 21,

        /// <summary>DocumentHeaderFooter</summary>
        DocumentHeaderFooter = 22,

        /// <summary>FaceUpDown</summary>
        FaceUpDown = 23,

        /// <summary>FinishingStaple</summary>
        FinishingStaple = 24,

        /// <summary>FitPrintableArea</summary>
        FitPrintableArea = 25,

        /// <summary>FitPrintableAreaMargin</summary>
        FitPrintableAreaMargin = 26,

        /// <summary>FoldPattern</summary>
        FoldPattern = 27,

        /// <summary>Folding</summary>
        Folding = 28,

        /// <summary>Footer</summary>
        Footer = 29,

        /// <summary>FrontCover</summary>
        FrontCover = 30,

        /// <summary>FrontCoverPrintMode</summary>
        FrontCoverPrintMode = 31,

        /// <summary>FrontCoverSource</summary>
        FrontCoverSource = 32,

        /// <summary>Header</summary>
        Header = 33,

        /// <summary>HeaderFooter</summary>
        HeaderFooter = 34,

        /// <summary>HeaderFooterBooklet</summary>
        HeaderFooterBooklet = 35,

        /// <summary>HeaderFooterCountMode</summary>
        HeaderFooterCountMode = 36,

        /// <summary>HeaderFooterCustomSettings</summary>
        HeaderFooterCustomSettings = 37,

        /// <summary>HeaderFooterDocumentPage</summary>
        HeaderFooterDocumentPage = 38,

        /// <summary>HeaderFooterDocumentPageCountMode</summary>
        HeaderFooterDocumentPageCountMode = 39,

        /// <summary>HeaderFooterDocumentPageSettings</summary>
        HeaderFooterDocumentPageSettings = 40,

        /// <summary>HeaderFooterLayoutedPage</summary>
        HeaderFooterLayoutedPage = 41,

        /// <summary>HeaderFooterLayoutedPageCountMode</summary>
        HeaderFooterLayoutedPageCountMode = 42,

        /// <summary>HeaderFooterLayoutedPageSettings</summary>
        HeaderFooterLayoutedPageSettings = 43,

        /// <summary>HeaderFooterMarginAutoResize</summary>
        HeaderFooterMarginAutoResize = 44,

        /// <summary>HeaderFooterMarginAutoResizeBooklet</summary>
        HeaderFooterMarginAutoResizeBooklet = 45,

        /// <summary>HeaderFooterPage</summary>
        HeaderFooterPage = 46,

        /// <summary>HeaderFooterSettings</summary>
        HeaderFooterSettings = 47,

        /// <summary>HolePunch</summary>
        HolePunch = 48,

        /// <summary>HolePunchNumber</summary>
        HolePunchNumber = 49,

        /// <summary>InsertedSheet</summary>
        InsertedSheet = 50,

        /// <summary>InsertedSheetPrintMode</summary>
        InsertedSheetPrintMode = 51,

        /// <summary>InsertedSheetSource</summary>
        InsertedSheetSource = 52,

        /// <summary>IsFooterDocumentPage</summary>
        IsFooterDocumentPage = 53,

        /// <summary>IsFooterDocumentPageChapterPageCount</summary>
        IsFooterDocumentPageChapterPageCount = 54,

        /// <summary>IsFooterDocumentPageCount</summary>
        IsFooterDocumentPageCount = 55,

        /// <summary>IsFooterLayoutedPage</summary>
        IsFooterLayoutedPage = 56,

        /// <summary>IsFooterLayoutedPageChapterPageCount</summary>
        IsFooterLayoutedPageChapterPageCount = 57,

        /// <summary>IsFooterLayoutedPageCount</summary>
        IsFooterLayoutedPageCount = 58,

        /// <summary>IsHeaderDocumentPage</summary>
        IsHeaderDocumentPage = 59,

        /// <summary>IsHeaderDocumentPageChapterPageCount</summary>
        IsHeaderDocumentPageChapterPageCount = 60,

        /// <summary>IsHeaderDocumentPageCount</summary>
        IsHeaderDocumentPageCount = 61,

        /// <summary>IsHeaderLayoutedPage</summary>
        IsHeaderLayoutedPage = 62,

        /// <summary>IsHeaderLayoutedPageChapterPageCount</summary>
        IsHeaderLayoutedPageChapterPageCount = 63,

        /// <summary>IsHeaderLayoutedPageCount</summary>
        IsHeaderLayoutedPageCount = 64,

        /// <summary>IsManuscriptZoom</summary>
        IsManuscriptZoom = 65,

        /// <summary>IsPrintHeaderFooter</summary>
        IsPrintHeaderFooter = 66,

        /// <summary>LargePaperHeight</summary>
        LargePaperHeight = 67,

        /// <summary>LargePaperWidth</summary>
        LargePaperWidth = 68,

        /// <summary>LargePrintableArea</summary>
        LargePrintableArea = 69,

        /// <summary>LayoutedPageHeaderFooter</summary>
        LayoutedPageHeaderFooter = 70,

        /// <summary>ManuscriptAdjustment</summary>
        ManuscriptAdjustment = 71,

        /// <summary>ManuscriptArrange</summary>
        ManuscriptArrange = 72,

        /// <summary>ManuscriptArrangeOffset</summary>
        ManuscriptArrangeOffset = 73,

        /// <summary>ManuscriptMarginAdjustment</summary>
        ManuscriptMarginAdjustment = 74,

        /// <summary>ManuscriptScaleRate</summary>
        ManuscriptScaleRate = 75,

        /// <summary>MarginArea</summary>
        MarginArea = 76,

        /// <summary>MarginBooklet</summary>
        MarginBooklet = 77,

        /// <summary>MarginFinishing</summary>
        MarginFinishing = 78,

        /// <summary>NumberOfCopiesForOffset</summary>
        NumberOfCopiesForOffset = 79,

        /// <summary>OutputBin</summary>
        OutputBin = 80,

        /// <summary>OutputCopies</summary>
        OutputCopies = 81,

        /// <summary>OutputMethod</summary>
        OutputMethod = 82,

        /// <summary>OutputOffset</summary>
        OutputOffset = 83,

        /// <summary>OutputRotate</summary>
        OutputRotate = 84,

        /// <summary>PageHeaderFooter</summary>
        PageHeaderFooter = 85,

        /// <summary>PageHeaderFooterAndPageNumber</summary>
        PageHeaderFooterAndPageNumber = 86,

        /// <summary>PageHeaderFooterFacing</summary>
        PageHeaderFooterFacing = 87,

        /// <summary>PageLayout</summary>
        PageLayout = 88,

        /// <summary>PageLayoutColumns</summary>
        PageLayoutColumns = 89,

        /// <summary>PageLayoutOrder</summary>
        PageLayoutOrder = 90,

        /// <summary>PageLayoutRows</summary>
        PageLayoutRows = 91,

        /// <summary>PageNumberPosition</summary>
        PageNumberPosition = 92,

        /// <summary>PaperHeight</summary>
        PaperHeight = 93,

        /// <summary>PaperOrient</summary>
        PaperOrient = 94,

        /// <summary>PaperSize</summary>
        PaperSize = 95,

        /// <summary>PaperSource</summary>
        PaperSource = 96,

        /// <summary>PaperWidth</summary>
        PaperWidth = 97,

        /// <summary>PrintAreaType</summary>
        PrintAreaType = 98,

        /// <summary>PrintFirstPage</summary>
        PrintFirstPage = 99,

        /// <summary>PrintLastPage</summary>
        PrintLastPage = 100,

        /// <summary>PrintLayout</summary>
        PrintLayout = 101,

        /// <summary>PrintStyle</summary>
        PrintStyle = 102,

        /// <summary>PrintableArea</summary>
        PrintableArea = 103,

        /// <summary>ReferenceBookletManuscriptArrangeOffsetPosition</summary>
        ReferenceBookletManuscriptArrangeOffsetPosition = 104,

        /// <summary>ReferenceChapterHeaderFooter</summary>
        ReferenceChapterHeaderFooter = 105,

        /// <summary>ReferenceChapterHeaderFooterBooklet</summary>
        ReferenceChapterHeaderFooterBooklet = 106,

        /// <summary>ReferenceChapterPageNumberPosition</summary>
        ReferenceChapterPageNumberPosition = 107,

        /// <summary>ScaleAccordingPrintArea</summary>
        ScaleAccordingPrintArea = 108,

        /// <summary>SecurityPrint</summary>
        SecurityPrint = 109,

        /// <summary>SeparateStampBooklet</summary>
        SeparateStampBooklet = 110,

        /// <summary>Shift</summary>
        Shift = 111,

        /// <summary>Stamp</summary>
        Stamp = 112,

        /// <summary>StampSetting</summary>
        StampSetting = 113,

        /// <summary>Staple</summary>
        Staple = 114,

        /// <summary>StaplePosition</summary>
        StaplePosition = 115,

        /// <summary>TabCustomData</summary>
        TabCustomData = 116,

        /// <summary>TabPaper</summary>
        TabPaper = 117,

        /// <summary>TabPaperFormat</summary>
        TabPaperFormat = 118,

        /// <summary>TabPaperOrder</summary>
        TabPaperOrder = 119,

        /// <summary>TabPaperSource</summary>
        TabPaperSource = 120,

        /// <summary>TabPaperType</summary>
        TabPaperType = 121,

        /// <summary>TabPrint</summary>
        TabPrint = 122,

        /// <summary>TabPrintSettings</summary>
        TabPrintSettings = 123,

        /// <summary>TwoToneColorCombinations</summary>
        TwoToneColorCombinations = 124,

        /// <summary>UseDocumentHeaderFooter</summary>
        UseDocumentHeaderFooter = 125,

        /// <summary>UseLayoutedHeaderFooter</summary>
        UseLayoutedHeaderFooter = 126,
    }
}
