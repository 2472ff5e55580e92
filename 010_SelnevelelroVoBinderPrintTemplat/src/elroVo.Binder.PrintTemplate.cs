namespace Selnevel.elroVo.Binder.PrintTemplate
{
    /// <summary>
    /// Option to acquire information of the print template.
    /// </summary>
    public enum DtGetTemplateItemMode
    {
        /// <summary>Acquisition method for print confirmation screen.</summary>
        Normal = 0,

        /// <summary>Acquisition method for print.</summary>
        Print = 1,

        /// <summary>Acquisition method for print properties screen and detail setting screen.</summary>
        Detail = 2,

        /// <summary>Acquisition method as all items have acquired.</summary>
        Full = 3
    }

    /// <summary>
    /// Specify the margin pattern.
    /// </summary>
    [System.Flags]
    public enum DtMarginPattern
    {
        /// <summary>
        /// Nothing
        /// </summary>
        None = 0,

        /// <summary>
        /// Left margin
        /// </summary>
        LeftMargin = 1,

        /// <summary>
        /// Right margin
        /// </summary>
        RightMargin = 2,

        /// <summary>
        /// Top margin
        /// </summary>
        TopMargin = 4,

        /// <summary>
        /// Bottom margin
        /// </summary>
        BottomMargin = 8,

        /// <summary>
        /// Outside margin
        /// </summary>
        OutSideMargin = 16,

        /// <summary>
        /// Inside margin
        /// </summary>
        InSideMargin = 32
    }

    /// <summary>
    /// Attributes of print template.
    /// </summary>
    public enum DtTemplateAttribute
    {
        /// <summary>Paper size.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That obtain it, it is set on Item.</summary>
        PaperSize = 1,

        /// <summary>Paper order.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        PaperOrient = 2,

        /// <summary>Page layout.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        PageLayout = 3,

        /// <summary>Fit print area.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        FitPrintableArea = 4,

        /// <summary>Chapter end.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        ChapterEnd = 5,

        /// <summary>Page placement.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        PrintStyle = 6,

        /// <summary>Binding location.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        BindingLocation = 7,

        /// <summary>Binding center.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        BindingCenter = 8,

        /// <summary>Book opening direction.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        BookOpening = 9,

        /// <summary>Color mode.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        ColorMode = 10,

        /// <summary>Staple.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        Staple = 11,

        /// <summary>Hole punch.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        HolePunch = 12,

        /// <summary>Paper Source.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        PaperSource = 13,

        /// <summary>Front Cover.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        FrontCover = 14,

        /// <summary>Back cover.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        BackCover = 15,

        /// <summary>Tab paper.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        TabPaper = 16,

        /// <summary>Inserted sheet.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        InsertedSheet = 17,

        /// <summary>Header footer.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        HeaderFooter = 18,

        /// <summary>Header footer / Document Page Number.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        HeaderFooterPageNumber = 19,

        /// <summary>Header footer / chapter name.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        HeaderFooterChapterName = 20,

        /// <summary>Header footer / document name.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        HeaderFooterDocumentName = 21,

        /// <summary>Header footer / arbitrary text.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        HeaderFooterFreeText = 22,

        /// <summary>Binding margin width.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        BindingMarginWidth = 23,

        /// <summary>Open close page arrangement.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        ManuscriptAdjustment = 24,

        /// <summary>Pamphlet layout method.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        BookletManuscriptAdjustment = 25,

        /// <summary>Booklet print method.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        BookletPrintMethod = 26,

        /// <summary>Number of sheets per booklet unit.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        BookletSheetsPerSet = 27,

        /// <summary>Staple position.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        StaplePosition = 28,

        /// <summary>Header footer page / page number.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        HeaderFooterLayoutedPage = 29,

        /// <summary>Header page / page number.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        HeaderLayoutedPage = 30,

        /// <summary>Footer page / page number.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        FooterLayoutedPage = 31,

        /// <summary>Header footer document page number.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        HeaderFooterDocumentPage = 32,

        /// <summary>Header page number.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        HeaderDocumentPage = 33,

        /// <summary>Footer page number.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        FooterDocumentPage = 34,

        /// <summary>Stamp.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        Stamp = 35,

        /// <summary>Stamp Settings.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        StampData = 36,

        /// <summary>Two colors combination.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        TwoToneColorCombinations = 37,

        /// <summary>Folding<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        Folding = 38,

        /// <summary>Folding Arrange.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        FoldPattern = 39,

        /// <summary>Security print.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        SecurityPrint = 40,

        /// <summary>Output method.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        OutputMethod = 41,

        /// <summary>Output offset.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        OutputOffset = 42,

        /// <summary>Output direction.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        OutputRotate = 43,

        /// <summary>Sheets per unit folio when offset output.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        NumberOfCopiesForOffset = 44,

        /// <summary>Output bin.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        OutputBin = 45,

        /// <summary>Face down.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        FaceUpDown = 46,

        /// <summary>Tab insertion order.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        TabPaperOrder = 47,

        /// <summary>Tab template setting.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        TabCustomSettings = 48,

        /// <summary>Header footer template setting.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        HeaderFooterCustomSettings = 49,

        /// <summary>Scale.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        ScaleAccordingPrintArea = 50,

        /// <summary>Magnification criteria.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        PrintAreaType = 51,

        /// <summary>Arrange of the pages of the document page of the same size.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        ManuscriptArrange = 52,

        /// <summary>Cut line.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        Borderline = 53,

        /// <summary>First page printing.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        PrintFirstPage = 54,

        /// <summary>Last page printing.<seealso cref="DtPrintTemplateItem.Name">Name attribute</seealso>That to acquire is, it is set on Item.</summary>
        PrintLastPage = 55
    }

    /// <summary>
    /// Result of the comparison between the Print Template version and the Print Setting Interface version.
    /// </summary>
    public enum DtVersionCompareResult
    {
        /// <summary>Printing template version equals the version of Print Setting interface.</summary>
        CurrentVersion,

        /// <summary>The version of Print Setting Interface is less than the printing template version.</summary>
        LowerVersion,

        /// <summary>The version of Print Setting Interface is greater than the printing template version.</summary>
        UpperVersion
    }
}
