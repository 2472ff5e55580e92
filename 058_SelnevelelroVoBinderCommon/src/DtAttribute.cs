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

        /// <summary>FrontCoverSheetPrint</summary>
        FrontCoverSheetPrint = 127,

        /// <summary>BackCoverSheetPrint</summary>
        BackCoverSheetPrint = 128,

        /// <summary>FrontSpineSheetPrint</summary>
        FrontSpineSheetPrint = 129,

        /// <summary>BackSpineSheetPrint</summary>
        BackSpineSheetPrint = 130,

        /// <summary>FrontCoverSheetString</summary>
        FrontCoverSheetString = 131,

        /// <summary>BackCoverSheetString</summary>
        BackCoverSheetString = 132,

        /// <summary>FrontSpineSheetString</summary>
        FrontSpineSheetString = 133,

        /// <summary>BackSpineSheetString</summary>
        BackSpineSheetString = 134,

        /// <summary>FrontSpine</summary>
        FrontSpine = 135,

        /// <summary>FrontCoverSheetHeaderFooter</summary>
        FrontCoverSheetHeaderFooter = 136,

        /// <summary>FrontSpineSheetHeaderFooter</summary>
        FrontSpineSheetHeaderFooter = 137,

        /// <summary>TrustPrint</summary>
        TrustPrint = 138,

        /// <summary>Cover</summary>
        Cover = 139,

        /// <summary>USERDEFINESOURCE</summary>
        USERDEFINESOURCE = 140,

        /// <summary>OUTPUTSETTING</summary>
        OUTPUTSETTING = 141,

        /// <summary>MAKEBOOKLET</summary>
        MAKEBOOKLET = 142,

        /// <summary>USINGFAX</summary>
        USINGFAX = 143,

        /// <summary>FOLDER</summary>
        FOLDER = 144,

        /// <summary>FOLDER_PAPER_SOURCE</summary>
        FOLDER_PAPER_SOURCE = 145,

        /// <summary>WIN32DEVMODE_PAPERSIZE</summary>
        WIN32DEVMODE_PAPERSIZE = 146,

        /// <summary>WIN32DEVMODE_PAPERORIENT</summary>
        WIN32DEVMODE_PAPERORIENT = 147,

        /// <summary>WIN32DEVMODE_BINDING</summary>
        WIN32DEVMODE_BINDING = 148,

        /// <summary>WIN32DEVMODE_PRINTSTYLE</summary>
        WIN32DEVMODE_PRINTSTYLE = 149,

        /// <summary>WIN32DEVMODE_PAPERWEIGHT</summary>
        WIN32DEVMODE_PAPERWEIGHT = 150,

        /// <summary>WIN32DEVMODE_STAPLE</summary>
        WIN32DEVMODE_STAPLE = 151,

        /// <summary>WIN32DEVMODE_DUPLEX</summary>
        WIN32DEVMODE_DUPLEX = 152,

        /// <summary>WIN32DEVMODE_STAPLE_POSITION</summary>
        WIN32DEVMODE_STAPLE_POSITION = 153,

        /// <summary>WIN32DEVMODE_PUNCH</summary>
        WIN32DEVMODE_PUNCH = 154,

        /// <summary>WIN32DEVMODE_REFINEDETAILLEVEL</summary>
        WIN32DEVMODE_REFINEDETAILLEVEL = 155,

        /// <summary>WIN32DEVMODE_COPIES</summary>
        WIN32DEVMODE_COPIES = 156,

        /// <summary>WIN32DEVMODE_COLLATE</summary>
        WIN32DEVMODE_COLLATE = 157,

        /// <summary>WIN32DEVMODE_SMOOTHING</summary>
        WIN32DEVMODE_SMOOTHING = 158,

        /// <summary>WIN32DEVMODE_ENHANCECOLOR</summary>
        WIN32DEVMODE_ENHANCECOLOR = 159,

        /// <summary>WIN32DEVMODE_ADVANCEDSETTING1</summary>
        WIN32DEVMODE_ADVANCEDSETTING1 = 160,

        /// <summary>WIN32DEVMODE_ADVANCEDSETTING2</summary>
        WIN32DEVMODE_ADVANCEDSETTING2 = 161,

        /// <summary>WIN32DEVMODE_ADVANCEDSETTING3</summary>
        WIN32DEVMODE_ADVANCEDSETTING3 = 162,

        /// <summary>WIN32DEVMODE_ADVANCEDSETTING4</summary>
        WIN32DEVMODE_ADVANCEDSETTING4 = 163,

        /// <summary>WIN32DEVMODE_ADVANCEDSETTING5</summary>
        WIN32DEVMODE_ADVANCEDSETTING5 = 164,

        /// <summary>WIN32DEVMODE_INSERTER</summary>
        WIN32DEVMODE_INSERTER = 165,

        /// <summary>WIN32DEVMODE_INSERTERSPLIT</summary>
        WIN32DEVMODE_INSERTERSPLIT = 166,

        /// <summary>WIN32DEVMODE_INSERTERPAGENUMBER</summary>
        WIN32DEVMODE_INSERTERPAGENUMBER = 167,

        /// <summary>WIN32DEVMODE_COLORMODE</summary>
        WIN32DEVMODE_COLORMODE = 168,

        /// <summary>WIN32DEVMODE_COVERPAGE_PAPER_SOURCE</summary>
        WIN32DEVMODE_COVERPAGE_PAPER_SOURCE = 169,

        /// <summary>WIN32DEVMODE_COVERPAGE_DUPLEX</summary>
        WIN32DEVMODE_COVERPAGE_DUPLEX = 170,

        /// <summary>WIN32DEVMODE_COVERPAGE_PAPERTYPE</summary>
        WIN32DEVMODE_COVERPAGE_PAPERTYPE = 171,

        /// <summary>WIN32DEVMODE_COVERPAGE_INSERTER</summary>
        WIN32DEVMODE_COVERPAGE_INSERTER = 172,

        /// <summary>WIN32DEVMODE_COVERPAGE_INSERTERSPLIT</summary>
        WIN32DEVMODE_COVERPAGE_INSERTERSPLIT = 173,

        /// <summary>WIN32DEVMODE_COVERPAGE_CONTINUOUSMODE</summary>
        WIN32DEVMODE_COVERPAGE_CONTINUOUSMODE = 174,

        /// <summary>WIN32DEVMODE_FINE_PAPERWIDTH</summary>
        WIN32DEVMODE_FINE_PAPERWIDTH = 175,

        /// <summary>WIN32DEVMODE_FINE_PAPERHEIGHT</summary>
        WIN32DEVMODE_FINE_PAPERHEIGHT = 176,

        /// <summary>WIN32DEVMODE_COVERPAGE_FINE_PAPERWIDTH</summary>
        WIN32DEVMODE_COVERPAGE_FINE_PAPERWIDTH = 177,

        /// <summary>WIN32DEVMODE_COVERPAGE_FINE_PAPERHEIGHT</summary>
        WIN32DEVMODE_COVERPAGE_FINE_PAPERHEIGHT = 178,

        /// <summary>UseCoverHeaderFooter</summary>
        UseCoverHeaderFooter = 179,

        /// <summary>UseSlipSheetHeaderFooter</summary>
        UseSlipSheetHeaderFooter = 180,

        /// <summary>属性なし(未指定の属性を表す)</summary>
        NULL = 0,

        /// <summary>生産性優先(原稿位置どおりのステープル時にジョブのみの部数指定を使う)</summary>
        UsePerformanceFactor = 181,

        /// <summary>章の用紙ごとの拡大(IWDの用紙透かし)</summary>
        ChapterZoomForPaper = 182,

        /// <summary>論理ページの拡大なし(IWD)</summary>
        LogPageNoZoom = 183,

        /// <summary>文書本体ヘッダ・フッタ(両面)の左上</summary>
        DOC_DOUBLE_TOP_LEFT = 184,

        /// <summary>文書本体ヘッダ・フッタ(両面)の右上</summary>
        DOC_DOUBLE_TOP_RIGHT = 185,

        /// <summary>用紙ヘッダ・フッタ(見開き)の左上</summary>
        DOC_FACING_TOP_LEFT = 186,

        /// <summary>用紙ヘッダ・フッタ(見開き)の右上</summary>
        DOC_FACING_TOP_RIGHT = 187,

        /// <summary>面付けの結合(IWD)</summary>
        PAGE_LAYOUT_MERGE = 188,

        /// <summary>装飾パターン: 用紙サイズ単位</summary>
        SetSizePerSheet = 189,

        /// <summary>装飾パターン: 合冊単位</summary>
        SetBinding = 190,

        /// <summary>装飾パターン: 小冊子単位</summary>
        SetBooklet = 191,

        /// <summary>装飾パターン: 章扉紙の統一</summary>
        UnifiedBase = 192,

        /// <summary>部分印刷の印刷エリアに合わせる</summary>
        EnableScaleAccordingPartPrint = 193,

        /// <summary>部分印刷の種類</summary>
        PartPrintType = 194,

        /// <summary>提携先ID(IWD)</summary>
        JPARTNERID = 195,

        /// <summary>最小余白の領域(IWD)</summary>
        ISLEASTMARGIN = 196,

        /// <summary>最小余白の近い側の値(IWD)</summary>
        NLEASTVALUENEAR = 197,

        /// <summary>最小余白の遠い側の値(IWD)</summary>
        ILEASTVALUEFAR = 198,

        /// <summary>基準線(帯)の種類(IWD)</summary>
        STRIPTYPE = 199,

        /// <summary>基準線(帯)の位置(IWD)</summary>
        STRIPPOSITION = 200,

        /// <summary>Duplex (key used by the binder editor)</summary>
        Duplex = 201,

        /// <summary>MergeOutputPaper (key used by the binder editor)</summary>
        MergeOutputPaper = 202,

        /// <summary>CoverPageNum (key used by the binder editor)</summary>
        CoverPageNum = 203,

        /// <summary>BookletBindMargin (key used by the binder editor)</summary>
        BookletBindMargin = 204,

        /// <summary>PaperSizeUnit (key used by the binder editor)</summary>
        PaperSizeUnit = 206,

        /// <summary>SpecifyBookletSheetNumberMin (key used by the binder editor)</summary>
        SpecifyBookletSheetNumberMin = 207,

        /// <summary>SpecifyBookletSheetNumberMax (key used by the binder editor)</summary>
        SpecifyBookletSheetNumberMax = 208,

        /// <summary>SpecifyBookletSheetNumberOffset (key used by the binder editor)</summary>
        SpecifyBookletSheetNumberOffset = 209,

        /// <summary>SpecifyBookletSheetNumberPagesPerSheet (key used by the binder editor)</summary>
        SpecifyBookletSheetNumberPagesPerSheet = 210,

        /// <summary>PrintPageNumberList_Displayed_PrintSetting (key used by the binder editor)</summary>
        PrintPageNumberList_Displayed_PrintSetting = 211,

        /// <summary>DirectCopyNup (key used by the binder editor)</summary>
        DirectCopyNup = 212,

        /// <summary>FixedPageNup (key used by the binder editor)</summary>
        FixedPageNup = 213,

        /// <summary>WatermarkIsEnable (key used by the binder editor)</summary>
        WatermarkIsEnable = 214,

        /// <summary>Watermark (key used by the binder editor)</summary>
        Watermark = 215,

        /// <summary>FrontCoverInserterFeedUse (key used by the binder editor)</summary>
        FrontCoverInserterFeedUse = 216,

        /// <summary>BackCoverInserterFeedUse (key used by the binder editor)</summary>
        BackCoverInserterFeedUse = 217,

        /// <summary>FrontCoverInserterName (key used by the binder editor)</summary>
        FrontCoverInserterName = 218,

        /// <summary>BackCoverInserterName (key used by the binder editor)</summary>
        BackCoverInserterName = 219,

        /// <summary>InstallStateOfCoverInserter (key used by the binder editor)</summary>
        InstallStateOfCoverInserter = 220,

        /// <summary>InstallStateOfTabPaperInserter (key used by the binder editor)</summary>
        InstallStateOfTabPaperInserter = 221,

        /// <summary>IsEnablePageMargin (key used by the binder editor)</summary>
        IsEnablePageMargin = 224,

        /// <summary>PageOutput (key used by the binder editor)</summary>
        PageOutput = 226,

        /// <summary>DocumentSpreadOutput (key used by the binder editor)</summary>
        DocumentSpreadOutput = 227,

        /// <summary>BindingResolutions (key used by the binder editor)</summary>
        BindingResolutions = 229,

        /// <summary>IsPrintUserSettingsProcessingResultMessage (key used by the binder editor)</summary>
        IsPrintUserSettingsProcessingResultMessage = 230,

        /// <summary>Cover_HeaderFooterBottom (key used by the binder editor)</summary>
        Cover_HeaderFooterBottom = 231,

        /// <summary>FrontOfInsertDoc_PageNoType (key used by the binder editor)</summary>
        FrontOfInsertDoc_PageNoType = 232,

        /// <summary>FrontOfInsertDoc_IsPrint (key used by the binder editor)</summary>
        FrontOfInsertDoc_IsPrint = 233,

        /// <summary>FrontOfInsertDoc_InsertFrequency (key used by the binder editor)</summary>
        FrontOfInsertDoc_InsertFrequency = 234,

        /// <summary>FrontOfInsertDoc_DistributionSettings (key used by the binder editor)</summary>
        FrontOfInsertDoc_DistributionSettings = 235,

        /// <summary>BackOfInsertDoc_PageNoType (key used by the binder editor)</summary>
        BackOfInsertDoc_PageNoType = 236,

        /// <summary>BackOfInsertDoc_IsPrint (key used by the binder editor)</summary>
        BackOfInsertDoc_IsPrint = 237,

        /// <summary>BlankInsertDoc_InsertFrequency (key used by the binder editor)</summary>
        BlankInsertDoc_InsertFrequency = 238,

        /// <summary>BlankInsertDoc_DistributionSettings (key used by the binder editor)</summary>
        BlankInsertDoc_DistributionSettings = 239,

        /// <summary>Tab_PageNoType (key used by the binder editor)</summary>
        Tab_PageNoType = 240,

        /// <summary>Tab_IsPrint (key used by the binder editor)</summary>
        Tab_IsPrint = 241,

        /// <summary>Tab_InsertFrequency (key used by the binder editor)</summary>
        Tab_InsertFrequency = 242,

        /// <summary>Tab_DistributionSettings (key used by the binder editor)</summary>
        Tab_DistributionSettings = 243,

        /// <summary>AttachedOnLeft_PageNoType (key used by the binder editor)</summary>
        AttachedOnLeft_PageNoType = 244,

        /// <summary>AttachedOnLeft_PageNoTarget (key used by the binder editor)</summary>
        AttachedOnLeft_PageNoTarget = 245,

        /// <summary>AttachedOnLeft_IsPrint (key used by the binder editor)</summary>
        AttachedOnLeft_IsPrint = 246,

        /// <summary>AttachedOnLeft_InsertFrequency (key used by the binder editor)</summary>
        AttachedOnLeft_InsertFrequency = 247,

        /// <summary>AttachedOnLeft_DistributionSettings (key used by the binder editor)</summary>
        AttachedOnLeft_DistributionSettings = 248,

        /// <summary>AttachedOnRight_PageNoType (key used by the binder editor)</summary>
        AttachedOnRight_PageNoType = 249,

        /// <summary>AttachedOnRight_IsPrint (key used by the binder editor)</summary>
        AttachedOnRight_IsPrint = 250,

        /// <summary>AttachedOnTop_PageNoType (key used by the binder editor)</summary>
        AttachedOnTop_PageNoType = 251,

        /// <summary>AttachedOnTop_IsPrint (key used by the binder editor)</summary>
        AttachedOnTop_IsPrint = 252,

        /// <summary>AttachedOnBottom_PageNoType (key used by the binder editor)</summary>
        AttachedOnBottom_PageNoType = 253,
    }
}
