//
// IwCommonStructEnum.cs
//
using System;
using System.Linq;
using System.Text;

namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    #region Check Node
    /// <summary>
    /// Enumeration of the node relation in the tree
    /// </summary>
    public enum IwNodeType
    {
        NT_Parent = 0,       // The node is the parent node of the tree
	    NT_Prev	= 1,         // Specify the posterior node of the node
	    NT_Next	= 2,        // Specify the front node of the node
	    NT_FirstChild = 3, // Specify the first child node of the node
	    NT_LastChild = 4   // Specify the last child node of the node
    }
    #endregion

    #region Named Action
    /// <summary>
    /// Enumeration of named
    /// </summary>
    public enum IwNamedAction
    {
        NextPage = 0,
        PrevPage = 1,
        FirstPage = 2,
        LastPage = 3,
        Unknown = 4
    }
    #endregion

    #region Search Mode
    /// <summary>
	/// Enumeration to specify the text match condition
	/// </summary>
	public enum IwSearchMode
	{
       MatchExact = 0, // Only exact match 
	   MatchAny = 1  // Includes not only exact match but similar results 
	}
    #endregion

    #region Search Option
    /// <summary>
	/// Enumeration of the search option
	/// </summary>
	[Flags]
	public enum IwSearchOption
    {
		/// <summary>
		/// None is 0, so HasFlag(None) is true for every value. Test for no options with == None.
		/// </summary>
		None = 0 ,			      // There are no specific option
        CaseSensitive = 0x01, // Whether strictly case in English  
        IncludeAnnotation = 0x02, // Search annotations  
        IgnoreKanaType = 0x04, //Whether strictly Hiragana and Katakana in Japanese   
        IgnoreWidth = 0x08 // Whether strictly the size of the Japanese Katakana ,alphabetical characters, symbol characters  
    }
    #endregion

    #region Pattern Matching Option
    /// <summary>
    /// Enumeration of the pattern matching option
    /// </summary>
    public enum IwPatternMatchingOption
    {
        PattarnMatching_Non = 0,
        PattarnMatching_TextIObject = 1,
        PattarnMatching_SameLineTextObject = 2,
        PattarnMatching_BaselineTextObject = 3
    }
    #endregion

    #region File Format
    /// <summary>
    /// Enumeration of the format type of image files that be extracted from PDF document. 
    /// </summary>
    public enum IwImageFormat
    {
        /// <summary>
        /// ImageINVALID 0 names no format, as default(IwImageFormat) does.
        /// </summary>
        ImageINVALID = 0,
        ImageJpeg = 1, // JPEG image
        ImageCcitt = 2, // CCITT image
        ImageBmp = 3, // BMP image
        ImageBmpZip = 4, // BMP ZIP image
        ImageTiff = 5  // TIFF image
    }
    #endregion

    #region Image Sampling State
    /// <summary>
    /// Flags of the image sampling state
    /// </summary>
    [Flags]
    public enum IwImageSamplingStateFlag
    {
        IsNone = 0,
        IsConvEvenIfClip = 0x00000001,
        IsConvEvenIfSMask = 0x00000002,
        IsConvEvenIfTrans = 0x00000004,
        IsNoDownSampling = 0x00000008,
        /// <summary>
        /// -1 sets all bits, so OR-ing it with any flag still gives IsALL. IsNone is 0, so
        /// HasFlag(IsNone) is always true.
        /// </summary>
        IsALL = -1
    }
    #endregion

    #region Font Metrics
    /// <summary>
    /// Font Style
    /// </summary>
    [Flags]
    public enum IwFontStyle
    {
        FontType_Regular = 0,      // Normal Font 
        FontType_Italic = 1,    // Italic 
        FontType_Bold = 0x00000010,   // Bold 
        /// <summary>
        /// Bold is bit 0x10, not 0x02, so Bold | Italic is 0x11. HasFlag(FontType_BoldItalic) needs
        /// both bits. HasFlag(FontType_Regular) is true for every value because Regular is 0.
        /// </summary>
        FontType_BoldItalic = FontType_Bold | FontType_Italic, // Bold & Italic 
        FontType_Unsupported = 0x01000000,   // Unsupported font 
        FontType_Invalid = 0x10000000,   // Invalid font 
        /// <summary>
        /// FontType_Unknown has every bit set, so FontType_Unknown.HasFlag(FontType_Bold) is true.
        /// Compare against FontType_Unknown with == before testing any style bit.
        /// </summary>
        FontType_Unknown = -1      // Unknown
    }
    #endregion

    #region Font target
    /// <summary>
    /// Font Set Target
    /// </summary>
    public enum IwFontSetTarget
    {
        FontSet_EditText = 0x00000001,   // for edit content of page(Text, Path, Image ... ) 
        FontSet_AcroField = 0x00000002,   // for create Acroform  
        FontSet_Annotation = 0x00000004,   // for create Annotation

        /// <summary>
        /// FontSet_ALL is 0x07. The enum has no [Flags] attribute, so a partial combination such as
        /// EditText | Annotation (5) prints as "5" from ToString.
        /// </summary>
        FontSet_ALL = (FontSet_EditText | FontSet_AcroField | FontSet_Annotation) // all of target 


    }
    #endregion


    #region PDF Version
    /// <summary>
    /// Enumeration specifying the PDF File Version
    /// </summary>
    public enum IwPdfVersion
    {
        /// <summary>
        /// Negative members are sentinels. From 0 to 8 the value equals the minor version, e.g.
        /// Version1_7 is 7. PdfVersionLatest is 9, so it passes any &gt;= test against an explicit
        /// version.
        /// </summary>
        PdfVersuonIndefinite = -2,  // Setting the PDF version to be output as original (Default value of a method) 
        PdfVersionUnknown = -1,  // Unknown
        Version1_0 = 0, // PDF version 1.0
        Version1_1 = 1, // PDF version 1.1
        Version1_2 = 2, // PDF version 1.2
        Version1_3 = 3, // PDF version 1.3 
        Version1_4 = 4, // PDF version 1.4 
        Version1_5 = 5, // PDF version 1.5 
        Version1_6 = 6, // PDF version 1.6 
        Version1_7 = 7, // PDF version 1.7 
        Version1_8 = 8, // PDF version 1.8 
        PdfVersionLatest = 9  // Latest PDF version supported by the current library
    }
    /// <summary>
    /// Enumeration specifying the PDF/X Version
    /// </summary>
    public enum IwPdfXVersion
    {
        PdfXVersionIndefinite = -2, // Original PDF/X version (default) 
        PdfXVersionUnknown = -1, // Unknown
        /// <summary>
        /// 0 means not PDF/X and negative values are sentinels, so only values above 0 name an
        /// actual PDF/X version.
        /// </summary>
        PdfXVersionNegative = 0, // PDF/X version: PDF is not X 
        Version1_2001 = 1, // PDF/X version: PDF/X-1:2001 
        Version1a_2001 = 2, // PDF/X version: PDF/X-1a:2001 
        Version1a_2003 = 3, // PDF/X version: PDF/X-1a:2003 
        Version2_2003 = 4, // PDF/X version: PDF/X-2:2003 
        Version3_2002 = 5, // PDF/X version: PDF/X-3:2002, 
        Version3_2003 = 6  // PDF/X version: PDF/X-3:2003, 
    }
    /// <summary>
    /// Enumeration specifying the PDF/A Version
    /// </summary>
    public enum IwPdfAVersion
    {
        Indefinite = -2,   // Original PDF/A version (default) 
        Unknown = -1,   // Unknown 
        /// <summary>
        /// Same layout as IwPdfXVersion. Positive values are conformance levels ordered by part,
        /// then level (1a, 1b, 2a, 2b, 2u, 3a, 3b, 3u).
        /// </summary>
        Negative = 0,   // PDF/A version: PDF is not A 
        PDFA1a = 1,   // PDF/A version: PDF/A-1a:2005 
        PDFA1b = 2,   // PDF/A version: PDF/A-1b:2005 
        PDFA2a = 3,   // PDF/A version: PDF/A-2a:2011 
        PDFA2b = 4,   // PDF/A version: PDF/A-2b:2011 
        PDFA2u = 5,   // PDF/A version: PDF/A-2u:2011 
        PDFA3a = 6,   // PDF/A version: PDF/A-3a:2012 
        PDFA3b = 7,   // PDF/A version: PDF/A-3b:2012 
        PDFA3u = 8    // PDF/A version: PDF/A-3u:2012 
    }
    /// <summary>
    /// Enumeration of the type of BOX
    /// </summary>
    public enum IwPdfBoxType
    {
        /// <summary>
        /// No member is 0, so default(IwPdfBoxType), as in an unset field, matches none of these
        /// names. Indefinite has to be assigned explicitly.
        /// </summary>
        Indefinite = -2, // Setting the type of the BOX to be output as original(Default value of a method) 
        MediaBox = 1, // Media box
        CropBox = 2, // Crop box
        BleedBox = 3, // Bleed box
        TrimBox = 4, // Trim Box
        ArtBox = 5  // Art box
    }
    #endregion

    #region Encryption flags
    /// <summary>
    /// Enumeration of the permission flags to specify the operation restriction of the encrypted PDF document
    /// </summary>
    [Flags]
    public enum IwPermissionFlag
    {
        /// <summary>
        /// The 40-bit flags occupy bits 0x01 to 0x10 and the 128-bit flags 0x20 to 0x8000, so the
        /// two sets never share a bit.
        /// </summary>
        NotCertified = 0x00000000,   // No certification permission (the engine gives 0 for a document that is not certified)
        Encryption40DefaultPermission = 0x00000001,   // Use encryption level 40 
        Encryption40DenyPrint = 0x00000002,   // (Encryption 40 bits) Prohibited printing
        Encryption40DenyEdit = 0x00000004,   // (Encryption 40 bits) Prohibit editing text and graphics
        Encryption40DenyCopy = 0x00000008,   // (Encryption 40 bits) Prohibit extraction of text and graphics
        Encryption40DenyEditAnnotForm = 0x00000010,   // (Encryption 40 bits) Prohibit adding or changing annotations and fill in interactive form fields such as text fields and check boxes
        Encryption128DefaultPermission = 0x00000020,   // Use encryption level 128 
        Encryption128DenyAccessibility = 0x00000040,   // (Encryption 128 bits) Prohibit accessibility
        Encryption128DenyCopy = 0x00000080,   // (Encryption 128 bits) Prohibit extraction of text and graphics
        Encryption128DenyEdit = 0x00000100,   // (Encryption 128 bits) Prohibit editing text and graphics
        Encryption128Assembly = 0x00000200,   // (Encryption 128 bits) Prohibit inserting / extracting / deleting pages and creating bookmarks or thumbnails
        Encryption128FormFill = 0x00000400,   // (Encryption 128 bits) Prohibit fill in interactive form fields such as text fields and check boxes
        Encryption128Notes = 0x00000800,   // (Encryption 128 bits) Prohibit adding or changing annotations such as text notes, highlights, underlines, and stamps, and fill in interactive form fields
        Encryption128Edit = 0x00001000,   // (Encryption 128 bits) Prohibit editing text and graphics, fill in interactive form fields such as text fields and check boxes, and adding or changing annotations
        Encryption128DenyPrint = 0x00002000,   // (Encryption 128 bits) Prohibited printing
        Encryption128LQPrint = 0x00004000,   // (Encryption 128 bits) Degraded printing is possible
        Encryption128Print = 0x00008000,
        /// <summary>
        /// These three reuse the values of Encryption128DenyEdit, Encryption128FormFill and
        /// Encryption128Notes. They cannot both appear as case labels in one switch, and ToString
        /// or Enum.GetName on 0x100, 0x400 or 0x800 may return either name.
        /// </summary>
        CertifiedDocumentDenyEdit = Encryption128DenyEdit, // In the case of the specification of "Certified"
        CertifiedDocumentFormFill = Encryption128FormFill, // In the case of the specification of "Certified"
        CertifiedDocumentNotes = Encryption128Notes  // In the case of the specification of "Certified"
    }
    #endregion

    #region Signature hash algorithm
    /// <summary>
    /// Enumeration of the hash algorithm used for signatures
    /// </summary>
    public enum IwHashAlgorithmType
    {
        /// <summary>
        /// SHA-1 is 0 and is therefore default(IwHashAlgorithmType).
        /// </summary>
        Signature_HA_SHA1 = 0,   // SHA-1
        Signature_HA_SHA256 = 1, // SHA-256
        Signature_HA_SHA384 = 2, // SHA-384
        Signature_HA_SHA512 = 3  // SHA-512
    }
    #endregion

    #region IwPDFAConversion
    /// <summary>
    /// Enumeration of PDF/A error
    /// </summary>
    public enum IwPDFAErrorCode
    {
        // Unspeficied
        None = 0,

        // Test Format
        IDMissing = 1,
        /// <summary>
        /// Codes in this first group have a zero high byte and run from 1 to 22. Later groups keep
        /// their category in the high byte and count from 1 in the low bits, so (code &gt;&gt; 24)
        /// gives the category. For example, 0x04000006 is item 6 of category 0x04.
        /// </summary>
        EncryptKeyPresent = 2,
        MismatchID = 3,
        ContainsDataAfterEOF = 4,
        DocIsEncrypted = 5,
        NameObjZeroByteLength = 6,
        StreamDictImproperlyFormatted = 7,
        StreamDictIncludeFEntry = 8,
        StreamDictIncludeFFilterEntry = 9,
        StreamDictIncludeFDecodeParmsEntry = 10,
        ObjnumNotFollowedByEOL = 11,
        ObjNotPrecededByEOL = 12,
        EndobjNotFollowedByEOL = 13,
        EndobjNotPrecededByEOL = 14,
        LzwCompressionUsed = 15,
        ContainsEFEntry = 16,
        EFEntryInNamesDict = 17,
        LayersUsed = 18,
        NumberOfArrayElementTooMuch = 19,
        XFAPresent = 20,
        ContainsAdditionalAction = 21,
        UseCompressedStream = 22,
        
        // Test Graphic
        DevColorUsedButNoIntent = 0x01000001,
        DevColorUsedInAltcolorButNoIntent = 0x01000002,
        ICCProfileMissingInIntent = 0x01000003,
        ICCProfileIsV4OrNewer = 0x01000004,
        ICCProfileIsNotValid = 0x01000005,
        ICCProfileUsesInvalidCS = 0x01000006,
        ICCProfileUsedInvalidType = 0x01000007,
        CMYKUsedButIntentNotCMYK = 0x01000008,
        RGBUsedButIntentNotRGB = 0x01000009,
        GRAYUsedButIllegalIntent = 0x0100000A,
        CMYKUsedInAltcolorButIntentNotCMYK = 0x0100000B,
        RGBUsedInAltcolorButIntentNotRGB = 0x0100000C,
        GRAYUsedInAltcolorButIllegalIntent = 0x0100000D,
        DeviceNColorNumIsMoreThan8 = 0x0100000E,

        // Test Image
        AlternateImagePresent = 0x02000001,
        ImageHasOPIInfo = 0x02000002,
        InterpolateKeyNotFalse = 0x02000003,
        PostscriptEmbedded = 0x02000004,
        PostscriptEmbeddedInFormxobj = 0x02000005,
        FormxobjContainsRefKey = 0x02000006,
        ImageBpcMoreThan8 = 0x02000007,
        ImageUsedJPEG2000 = 0x02000008,
        
        // Test PDF REndering
        TransferCurveUsed = 0x03000001,
        TR2UsedValueNotDefault = 0x03000002,
        InvalidRenderingIntent = 0x03000003,

        // Test Font
        FontDictIsNotValid = 0x04000001,
        FontCIDSystemInfoMismatch = 0x04000002,
        Type2CIDCIDToGIDMapIsInvalid = 0x04000003,
        CMapNotEmbedded = 0x04000004,
        CMapWModeMismatch = 0x04000005,
        FontNotEmbedded = 0x04000006,
        CIDSetInSubsetFontMissing = 0x04000007,
        CharsetMissing = 0x04000008,
        GlyphsMissingInEmbeddedFont = 0x04000009,
        WidthInfoIsInconsistent = 0x0400000A,
        WrongEncodingForNonSymbolic = 0x0400000B,
        EncodingProhibitedForSymbolic = 0x0400000C,
        IncludeMultiCMapInSymbolic = 0x0400000D,
        CannotBeMappedToUnicode = 0x0400000E,

        // Test Tranperency
        TransparencyUsedInSoftmask = 0x05000001,
        TransparencyUsedInImgSMask = 0x05000002,
        TransparencyUsedInPageGroup = 0x05000003,
        TransparencyUsedInGroup = 0x05000004,
        TransparencyUsedInStrokeObj = 0x05000005,
        TransparencyUsedInFilledObj = 0x05000006,
        TransparencyUsedInBlendmode = 0x05000007,

        // Test Annotation, Audio and Movies
        IncorrectAnnotTypeUsed = 0x06000001,
        TransparencyUsedInAnnot = 0x06000002,
        AnnotHasNoFlagsEntry = 0x06000003,
        AnnotNotSetToPrint = 0x06000004,
        AnnotInvisibleFlagSet = 0x06000005,
        AnnotNoviewFlagSet = 0x06000006,
        AnnotHiddenFlagSet = 0x06000007,
        AnnotHasCButIntentNotRGB = 0x06000008,
        AnnotHasICButIntentNotRGB = 0x06000009,
        AnnotHasCButNoIntentPresent = 0x0600000A,
        AnnotHasICButNoIntentPresent = 0x0600000B,
        AnnotAPContainsOnlyNIsNotTrue = 0x0600000C,
        Annot3DUsed = 0x0600000D,

        // Test Actions and Metadata
        ContainsActionOfLaunch = 0x07000001,
        ContainsActionOfSound = 0x07000002,
        ContainsActionOfMovie = 0x07000003,
        ContainsActionOfResetform = 0x07000004,
        ContainsActionOfImportdata = 0x07000005,
        ContainsActionOfJavascript = 0x07000006,
        ContainsActionOfHide = 0x07000007,
        NamedActionNotStandard = 0x07000008,
        DocContainsJavascript = 0x07000009,

        // Test (PDF/A) Document Metadata
        MetadataMissing = 0x08000001,
        MetadataNotEmbeddedAsPlaintext = 0x08000002,
        MetadataDoesNotConformToXMP = 0x08000003,
        ProducerMismatch = 0x08000004,
        KeywordMismatch = 0x08000005,
        SubjectMismatch = 0x08000006,
        TitleMismatch = 0x08000007,
        CreatorMismatch = 0x08000008,
        CreationDateMismatch = 0x08000009,
        AuthorMismatch = 0x0800000A,
        LastModdateMismatch = 0x0800000B,
        XMPUsesDeprecatedAttrBytes = 0x0800000C,
        XMPUsesDeprecatedAttrEncoding = 0x0800000D,
        XMPNoExtensionSchemaPresent = 0x0800000E,
        PDFAEntryMissing = 0x0800000F,
        IncorrectPDFAConformanceLevelA = 0x08000010,
        IncorrectPDFAConformanceLevelB = 0x08000011,

        // Test PDF/A Logical Structure
        MarkinfoNotSetToTrue = 0x09000001,
        MarkinfoMissing = 0x09000002,
        /// <summary>
        /// The high byte here is 0x0a while the two codes above use 0x09, so grouping by high byte
        /// puts this code in its own category.
        /// </summary>
        StructTreeRootMissing = 0x0a000001,

        // Test PDF/A Forms
        FormfieldContainsAction = 0x0b000001,
        FormfieldDoesNotHaveAP = 0x0b000002,
        NeedAppearanceNotSetToFalse = 0x0b000003,
        FormfieldWidgetHasManyAppearanceInfo = 0x0b000004,
    }
    /// <summary>
    /// Option of PDF/A conversion
    /// </summary>
    [Flags]
    public enum IwPDFAConversionOption
    {
        None = 0x00000000,
        RemoveAllAnnots = 0x00000001,  // Remove all annotation on conversion
        NoRasterizationOnFontErrors = 0x00000002,  // No rasterize on error
        AbortIfXFAPresent = 0x00000004
    }
    /// <summary>
    /// Enumeration that specifies the Color space for transforming the document
    /// </summary>
    [Flags]
    public enum IwPDFAConversionColorSpace
    {
        /// <summary>
        /// RGB is 0 under [Flags], so HasFlag(PDFAConvertRGB) is true even for PDFAConvertCMYK.
        /// Test with == instead.
        /// </summary>
        PDFAConvertRGB = 0x00000000,
        PDFAConvertCMYK = 0x00000001
    }
    #endregion

    #region IwPDFXConversion
    /// <summary>
    /// Option of PDF/X conversion
    /// </summary>
    [Flags]
    public enum IwPDFXConversionOption
    {
        None = 0x00000000,
        RemoveAllAnnots = 0x00000001,       // Remove all annotation on conversion
        AbortIfXFAPresent = 0x00000002      // Abort conversion if document has XFA form
    }
    /// <summary>
    /// Enumeration specifying PDF/X version specify when converting PDF to PDF/X
    /// </summary>
    [Flags]
    public enum IwPDFXConversionStandard
    {
        /// <summary>
        /// Zero-valued under [Flags], so HasFlag(PDFX1a2001) is true for every value. Compare with
        /// == instead.
        /// </summary>
        PDFX1a2001 = 0x00000000,    // PDF/X-1a:2001
        PDFX32003 = 0x00000001      // PDF/X-3:2003

    }
    #endregion

    #region Insert Pages
    /// <summary>
    /// Enumeration of modes specifying the processing procedure when inserting pages in the PDF document
    /// </summary>
    public enum IwInsertPagesMode
    {
        InsertAsIs = 0,            // Insert pages while maintaining the PDF format
	    /// <summary>
	    /// Values from here on are implicit (1, 2, 3). Inserting a member above shifts the number
	    /// of every later one.
	    /// </summary>
	    InsertExternalize,         // Insert pages after converting to external resources
	    InsertInternalize,         // Insert pages after converting to internal resources
	    InsertNoCareExternalizedPDF // Insert pages as-is in a mode that does not consider PDF that has been converted to external resources
    }
    /// <summary>
    /// Processing status of page  insertion processing
    /// </summary>
    public enum IwInsertPagesStatus
    {
        Success = 0,             // Sucess
	    NeedSaveLinearized = 1,  // One page is a linearized document or a document that becomes a linearized by page insert  
	    CannotInheritPDFTag = 2 // Inserted document contains tag
    }
    #endregion

    #region PageAcquireMode
    /// <summary>
    /// Enumeration of mode specifying page open method
    /// </summary>
    public enum IwPageAcquireMode
    {
        AcquireModePage = 0,    // It does the opening of the specified page 
	    /// <summary>
	    /// Implicit values: AcquireModeOnDemand is 1 and AcquireModeContents is 2.
	    /// </summary>
	    AcquireModeOnDemand,    // Page is opened for the display if the page is specified
	    AcquireModeContents     //Execute the preliminary processing if the page is specified
    }
    #endregion

    #region Highlight Mode
    /// <summary>
    /// Enumeration that specifies the type of highlight effect 
    /// </summary>
    public enum IwHighlightMode
    {
        None = 0,    // No effect 
        Invert = 1,   // Invert the color 
        Outline = 2,    // Draws the outline of the link area 
        Push = 3,
        Any = -1    // Unknown 
    }
    #endregion

    #region Flatten Tiling Mode
    /// <summary>
    /// Enumeration that specifies the dividing method of the image at the time of flattening.
    /// </summary>
    public enum IwFlattenTilingMode
    {
        NoTiling = 0,          // Don't divide the image
        ConstantTiling = 1,    // Constant dividing
        AdaptiveTiling = 2     // Adaptive dividing
    }
    #endregion

    #region Link Jump Destination
    /// <summary>
    /// Enumeration of the link jump destination setup
    /// </summary>
    public enum IwFitType
    {
        FT_XYZ = 0, // Specify coordinates
	    /// <summary>
	    /// FT_Fit through FT_FitBV take 1 to 7 implicitly. FT_Unknown is -1, outside that run.
	    /// </summary>
	    FT_Fit,     // Specify fit-in-window view
    	FT_FitH,    // Specify Y-coordinate
	    FT_FitV,    // Specify X-coordinate
	    FT_FitR,    // Specifying Top Left, Bottom Right
	    FT_FitB,    // Specify fit size
	    FT_FitBH,
        FT_FitBV,
        FT_Unknown = -1
    }
    #endregion

    #region Line Style
    /// <summary>
    /// Enumeration that specifies the type of the line 
    /// </summary>
    public enum IwLineStyle
    {
        LineStyle_Solid = 0,   //Solid Line
        LineStyle_Dotted = 1,   // Dotted line
        LineStyle_Dotted_2 = 2,   // Dotted line 2
        LineStyle_Dotted_3 = 3,   // Dotted line 3
        LineStyle_LDash = 4,   // L - dashed line 
        LineStyle_1P_Chain = 5,   // 1-pointed chain line
        LineStyle_1P_Chain_2 = 6,   // 1-pointed chain 2 line
        LineStyle_1P_Chain_3 = 7,   // 1-pointed chain 3 line
        LineStyle_1P_Chain_4 = 8,   // 1-pointed chain 4 line
        LineStyle_2P_Chain = 9,   // 2-pointed chain line
        LineStyle_Cloudy_1 = 10, // Extra dotted 1 line
        LineStyle_Cloudy_2 = 11, // Extra dotted 2 line
        LineStyle_Underline = 12, // Underline
        LineStyle_Any = 13  // Other line style
    }

    /// <summary>
    /// Enumeration that specifies the drawing of the line end
    /// </summary>
    public enum IwLineCap
    {
        LineCap_Butt = 0,   // Butt cap
        LineCap_Round = 1,  // Round cap
        LineCap_Square = 2  // Projecting square cap
    }

    /// <summary>
    /// Enumeration that specifies the drawing of the line connection
    /// </summary>
    public enum IwLineJoin
    {
        LineJoin_Miter = 0, // Miter join
        LineJoin_Round = 1, // Round join
        LineJoin_Bevel = 2  // Bevel join
    }
    #endregion

    #region Optional Content Usage
    /// <summary>
    /// A set of the usage information that mean what the group is used for.
    /// </summary>
    public enum IwOptionalContentUsage
    {
        None = 0x00000000,
        HeaderFooter = 0x00000001  // The group is used for a header or footer 
    }
    #endregion

    #region SaveFlags

    /// <summary>
    /// Enumeration specifying the flag for adjust the output structure and size of PDF document to be saved
    /// </summary>
    [Flags]
    public enum IwSaveFlags
    {
        /// <summary>
        /// Zero contributes no bit, so incremental saving means leaving SaveFull clear, and
        /// HasFlag(SaveIncremental) is true for every value. For example, SaveFull |
        /// SaveCollectGarbage is 0x21.
        /// </summary>
        SaveIncremental = 0x00000000,	         // Update mode
	    SaveFull = 0x00000001,	                 // Create a new file
	    SaveOptimizeXobjects = 0x00000002,       // Optimize Xobject
	    SaveOptimizeContentStreams = 0x00000004, // Optimize contents stream
	    SaveOptimizeFonts = 0x00000008,          // Optimize font
        SaveOptimizeMarkedJbig2Dictionaries = 0x00000010, //不要なタグ付きJbig2辞書をマーキング
	    SaveCollectGarbage = 0x00000020,         // Clean/Compress file structure by garbage collection
	    SaveLiniearized = 0x00000040,            // Linearize the PDF document
	    SaveUncompressed = 0x00000080,           // Decompress all PDF streams
        SaveCompressed = 0x00000100,             // Compress all PDF streams that were not compressed using Flate
        SaveCompressStructureOnly = 0x00000200,  // Compress only structure stream as object streams (Object string)
        SaveRemoveAsciiFilters = 0x00000400,     // Delete all binary-to-text encode filters (ASCIIHexDecode and ASCII85Decode)
        SaveAddFlate = 0x00000800,               // Compress data using Flate if there are no compression filter other than JPEG and JBIG2
        SaveReplaceLzw = 0x00001000,             // Convert the LZW stream to Flate if LZW stream is not set by parameter
	    SaveKeepModDate = 0x00002000,            // Not update the Metadata of PDF
	    SaveOptimizeImage = 0x00004000,          // Execute optimization  of image resource 
	    SaveFontUnembed = 0x00008000,            // Perform font unembedding in case of need.
	    /// <summary>
	    /// This is a single bit of its own, not the union of the other Optimize flags. Setting it
	    /// leaves SaveOptimizeImage and the others unset in the value.
	    /// </summary>
	    SaveOptimizeAll = 0x00010000,            // Execute optimization of image resource,
                                                 // [Not to remove fonts and not to convert color spaces] 
        SaveSafely = 0x00020000              // Writing to the data in the file after creating a temporary file if you specify the same file name as that of the same document
    }
    #endregion

    #region Print Options
    #region IwPSControlFlags
    /// <summary>
    /// Enumeration that specifies the PS conversion options
    /// </summary>
    [Flags]
    public enum IwPSControlFlags
    {
        SetPageSize = 0x00000001, // Set the size of the output page for the PS file
        EmitColorSeparation = 0x00000002, // Separating by color when outputting
        TrueTypeAsType42 = 0x00000004, // Use Type 42 font when outputting
        EmitPageClip = 0x00000008, // Clip the output results
        DoProofing = 0x00000040, // Use processing method for proofing when outputting
        EmitRawData = 0x00000080, // Use RAW data when outputting PICT data to Mac (SetPageSize must be specified)
        DisableBinaryOK = 0x40000000  // I know the specifications of PostScript type format, just get rid of the warning about in the output filter is set.
    }
    #endregion

    #region IwPSPageMark
    /// <summary>
    /// Enumeration that specifies the print mark of PS output and discharges
    /// </summary>
    [Flags]
    public enum IwPSPageMark
    {
        ColorBars = 0x00000001, // Adjust the color
        RegMarks = 0x00000002, // Match the color
        CropMarks = 0x00000004, // Mark to specify the cut position
        BleedMarks = 0x00000008, // Mark for Fill
        PageInfo = 0x00000010, // Output  page information
        TrimMarks = 0x00000020  // Mark to specify the cut position
    }
    #endregion

    #region IwPSOutputType
    /// <summary>
    /// Enumeration that specifies the output format of PS
    /// </summary>
    public enum IwPSOutputType
    {
        PS = 0, // Output as a PS file
        EPSNoPrev // Output as an EPS file
    }
    #endregion
    #region IwPSPrintFlip
    /// <summary>
    /// Enumeration that specifies the reverse mode of PS printing
    /// </summary>
    public enum IwPSPrintFlip
    {
	    None = 0,
	    X = 1,
	    Y = 2,
	    /// <summary>
	    /// The enum is not [Flags], yet XY (3) equals X | Y numerically, so the two axes can be
	    /// tested as bits of the int value.
	    /// </summary>
	    XY = 3
    }
    #endregion
    #region IwPrintMarkStyle
    /// <summary>
    /// PostScript print mark type
    /// </summary>
    public enum IwPSPrintMarkStyle
    {
        InDesign = 0, 
        InDesignJ1 = 1, 
        InDesignJ2 = 2, 
        Illustrator = 3, 
        IllustartorJ = 4, 
        QuarkXPress = 5 
    }

    #endregion
    #endregion

    #region Print option
    /// <summary>
    /// Print option - PrintCacheWhat
    /// </summary>
    public enum IwPrintWhat
    {
        Document = 0,       // Print the document only
	    DocumentAndAnnots,  // Show hide annotation on print
	    DocumentAndStamps,  // Show only stamp on print
	    FormFieldsOnly      // Show only the form field on print
    }

    /// <summary>
    /// Print option - bPrintPageRange
    /// </summary>
    public enum IwPrintPageSpec
    {
        PrintAllPages = 0,          // Print all pages at once
	    PrintOddsPagesOnly,         // Print only odd numbered pages
	    PrintEvenPagesOnly          //Print only even pages
    }
    #endregion

    #region IwValidState 状態定義 
    /// <summary>
    /// Check value for structured object access results
    /// </summary>
    public enum IwValidState
    {
        /// <summary>
        /// Values start at 1, so a default-initialized IwValidState is 0 and matches none of these
        /// states.
        /// </summary>
        VS_BLANK = 1,   // A state in which an error did not occur that the effective value is not actually set
        VS_UNKNOWN = 2,   // State acquisition did failure. The Value was undetermined
        VS_INVALID = 3,   // There is a contradiction in the state. The Value is incorrect
        VS_VALID = 4,   // State specifies correctly. The Value is acquired
        VS_VALID_CHANGE = 5    // Valid state, the value is established 
    }
    #endregion

    #region Window action

    /// <summary>
    /// Specifies whether to open in full-view-mode window at the launch of the viewer
    /// </summary>
    public enum IwWindowAction
    {
        NewWindow = 0,      // Open in another window
	    CurrentWindow,      // Open in the same window
	    UserWindow          // Open in setting of user environment
    }
    #endregion

    #region Text annotation state
    /// <summary>
    /// Enumeration of the state of the text annotation
    /// </summary>
    public enum IwTextAnnotationState
    {
        None = 0,
        Reply = 1,
        /// <summary>
        /// R_ states take 2 to 6 and M_ states take 7 and 8, so each prefix group is a contiguous
        /// range.
        /// </summary>
        R_None = 2,
        R_Accepted = 3,
        R_Cancelled = 4,
        R_Completed = 5,
        R_Rejected = 6,
        M_Marked = 7,
        M_Unmarked = 8,
        Unknown = -1
    }
    #endregion

    #region Full-view setting of bookmark text
    /// <summary>
    /// Bookmark of the font style
    /// </summary>
    [Flags]
    public enum IwTextDecoration
    {
        None = 0,	    // None
        Underline = 1,						    // Underline
        LineThrough = 2,						// Strikethrough
        UnderlineDouble = 4,					// Double Underline
        UnderlineWord = 8, 						// Underline under the word
        UnderlineDoubleWord = 16				// Double underline under the word
    }
    #endregion

    #region Character State setting
    /// <summary>
    /// Valid Flag of Character layout object
    /// </summary>
    [Flags]
    public enum IwValidCharStateFlag
    {
        /// <summary>
        /// Character bits use the low half (0x01 to 0x10) and the Annot bits the upper half
        /// (0x10000 to 0x100000) of the int.
        /// </summary>
        ValidCharState_Color = 0x00000001,  // Frame drawing color
        ValidCharState_Spacing = 0x00000002,  // Character spacing
        ValidCharState_FontSize = 0x00000004,  // Font size
        ValidCharState_FontStyle = 0x00000008,  // Font Style
        ValidCharState_FontName = 0x00000010,  // Font name
        ValidCharState_AnnotTextDeco = 0x00010000,  // Bookmark underline and strikethrough
        ValidCharState_AnnotBaseline = 0x00020000,  // Bookmark baseline shift
        ValidCharState_AnnotTextAlign = 0x00040000,  // Bookmark horizontal direction position
        ValidCharState_AnnotVerticalAlign = 0x00080000,  // Bookmark vertical orientation position
        ValidCharState_AnnotFontStretch = 0x00100000,  // Bookmark reverse stretcher L type: the font change
        /// <summary>
        /// -1 sets every bit, so ValidCharState_All.HasFlag(x) is true for any x, including bits no
        /// member defines.
        /// </summary>
        ValidCharState_All = -1  // Drawing effective flag on all
    }

    /// <summary>
    /// Bookmark of the font width
    /// </summary>
    public enum IwFontStretch
    {
        Normal = 0,    // Normal
	    /// <summary>
	    /// Implicit values 1 to 8 follow Normal = 0, so numeric order is not width order: Normal
	    /// (0) sorts below UltraCondensed (1).
	    /// </summary>
	    UltraCondensed,// Maximum space between 
	    ExtraCondensed,// Considerable space between 
	    Condensed,     // Space between 
	    SemiCondensed, // Slightly narrower than normal space between 
	    SemiExpanded,  // Slightly wider than normal space between
	    Expanded,      // Wide
	    ExtraExpanded, // Considerably wide
	    UltraExpanded  // Maximum wide
    }
    #endregion

    #region Bookmark font setting
    /// <summary>
    /// Enumeration that specifies the horizontal orientation position
    /// </summary>
    public enum IwTextAlignment
    {
        Left = 0,     // Left   
        Right = 1,     // Right   
        Center = 2,     // Center   
        Justify = 3    //  justify
    }
    #endregion

    #region path state setting
        /// <summary>
    /// Valid flag object of object representating path
    /// </summary>
    [Flags]
    public enum IwValidPathStateFlag
    {
        ValidPathState_Rotate = 0x00000001,          // Border rotation
	    ValidPathState_TransParency = 0x00000002,    // Transparency
        ValidPathState_DrawingMode = 0x00000004,     // Drawing mode
        ValidPathState_FillColor = 0x00000008,       // Fill color
        ValidPathState_LineColor = 0x00000010,       // Border drawing color
        ValidPathState_LineStyle = 0x00000020,       // Border line style
        ValidPathState_LineWidth = 0x00000040,       // Border line width
        ValidPathState_LineCap = 0x00000080,         // Draw the line end
        ValidPathState_LineJoin = 0x00000100,        // Draw the line connection
        ValidPathState_All = -1  // Drawing effective flag on all
    }

    #endregion

    #region image state setting
    /// <summary>
    /// Valid flag object of object displayed image
    /// </summary>
    [Flags]
    public enum IwValidImageStateFlag
    {
        ValidImageState_Rotate = 0x00000001,    // Rotation of the image 
        ValidImageState_TransParency = 0x00000002, // Transparency
        ValidImageState_ALL = -1  // Drawing effective flag on all
    }
    #endregion

    #region IwValidTextStateFlag
    /// <summary>
    /// Valid flag of object displayed text
    /// </summary>
    [Flags]
    public enum IwValidTextStateFlag
    {
        ValidTextState_Rotate = 0x00000001,      // Rotation of the character
	    ValidTextState_Transparency = 0x00000002,  // Transparency
	    ValidTextState_CHAR = 0x00000004,          // Effective setting of the character
	    /// <summary>
	    /// -1 sets every bit, including 0x01, 0x02 and 0x04.
	    /// </summary>
	    ValidTextState_ALL = -1
											        // Drawing effective flag on all
    }
    #endregion

    #region Font embedding
    /// <summary>
    /// Enumeration which specifies font meta
    /// </summary>
    [Flags]
    public enum IwFontInfoFlags
    {
        /// <summary>
        /// Bits are grouped by hex digit: embedding state in 0xF, embeddability in 0xF0,
        /// installation in 0xF00, font type in 0xF000. FimUnknown is 0, so HasFlag(FimUnknown) is
        /// always true.
        /// </summary>
        FimUnknown = 0x00000000, // Font meta-information unknown
        FimNotEmbedded = 0x00000001, // Not embed we
        FimSelectEmbed = 0x00000002, // Not embed
        FimEmbedded = 0x00000004, // Already embedded
        FimeCannotEmbed = 0x00000010, // Can not not embed we
        FimCanEmbed = 0x00000020, // Can not embed
        FimNotInstalled = 0x00000100, // The font is not installed
        FimInstalled = 0x00000200, // The font is installed
        FimTrueType = 0x00001000, // Font is True Type
        FimType1 = 0x00002000, // Font is Postscript Type 1
        FimType3 = 0x00004000, // Font is Type 3
        FimAll = -1 // All types
    }
    #endregion

    #region Search the String
    /// <summary>
    /// Enumeration that specifies the retrieving status of character string 
    /// </summary>
    public enum IwGetString
    {
        GetString_Success = 0,   // Normal end
        GetString_Incomplete = 1,   // Abnormal end
        GetString_GuessedCode = 2    // Encoding may not the right because PDF file is incorrect 
    }
    #endregion

    #region STR object
    /// <summary>
    /// Enumeration specifying the object type of the structure tree
    /// </summary>
    public enum IwSTRObjectType
    {
        MarkContent = 0, // The object of mark type tag
	    Annotation,      // Annotation object
	    ImageXObject,    // Image object
	    FormXObject,     // Form object
	    Unknown
    }

    /// <summary>
    /// Enumeration of the standard structure types of the structure tree
    /// </summary>
    public enum IwStandardStructureType
    {
        Document = 0,
        Part = 1,
        Div = 2,
        Art = 3,
        Sect = 4,
        BlockQuote = 5,
        Caption = 6,
        Index = 7,
        TOC = 8,
        TOCI = 9,
        NonStruct = 10,
        Private = 11,
        P = 12,
        H = 13,
        H1 = 14,
        H2 = 15,
        H3 = 16,
        H4 = 17,
        H5 = 18,
        H6 = 19,
        L = 20,
        LI = 21,
        LBody = 22,
        Lbl = 23,
        Table = 24,
        TD = 25,
        TH = 26,
        TR = 27,
        THead = 28,
        TBody = 29,
        TFoot = 30,
        BibEntry = 31,
        Quote = 32,
        Span = 33,
        Code = 34,
        Figure = 35,
        Form = 36,
        Formula = 37,
        Link = 38,
        Note = 39,
        Reference = 40,
        Annot = 41,
        Ruby = 42,
        RB = 43,
        RT = 44,
        RP = 45,
        Warichu = 46,
        WT = 47,
        WP = 48,
        /// <summary>
        /// Unknown follows the consecutive values 0 to 48, so the named types are exactly the
        /// values below 49.
        /// </summary>
        Unknown = 49
    }
    #endregion

    #region PDF/A-Validation Profile
    /// <summary>
    /// Enumeration of PDF/A kind of problem
    /// </summary>
    public enum IwKindOfPDFProblem
    {
        PdfErrorOfWriterW = 0x00000001, // Import PDF/W error
        /// <summary>
        /// -1 has every bit set, so PdfErrorAll includes the 0x01 bit of PdfErrorOfWriterW, while
        /// PdfErrorNothing includes none.
        /// </summary>
        PdfErrorAll = -1, // Create a PDF/X error page (behavior setting) 
        PdfErrorNothing = 0    // Ignore the PDF/X error (behavior setting) 
    }
     /// <summary>
    /// Enumeration that specifies the temporary file type
    /// </summary>
    public enum IwTempFileType
    {
        /// <summary>
        /// No member is 0. TempFileAll is -1 with every bit set, so it includes both 0x01 and 0x02.
        /// </summary>
        TempFileA9R = 0x00000001, 	// Acrobat display object information file for PDF/A
        TempFilePDF = 0x00000002, 	// PDF file for validation check
        TempFileAll = -1   	// Both above
    }
    #endregion

    #region IwFlattenOption
    /// <summary>
    /// Enumeration specifying the type of target region that to be flatten and area to be excluded from flatten target
    /// </summary>
    public enum IwOverlapOrder
    {
        OverlapOrderOverlapToBottom = 0,
	    OverlapOrderOverlapToDown = 1,
	    OverlapOrderOverlapToUp = 2,
	    OverlapOrderOverlapToTop = 3
    }
    #endregion
}
