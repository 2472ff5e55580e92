using System;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// アノテーション属性名
    /// </summary>
    public enum AnnotationAttributeNames
    {
        Source = 0,
    }

    /// <summary>
    /// アノテーション要素名
    /// </summary>
    public enum AnnotationElementNames
    {
        Ellipse = 0,
        Image = 1,
        TextBox = 2,
    }

    /// <summary>
    /// アノテーショングリッド名
    /// </summary>
    public enum AnnotationGridNames
    {
        Annotation_Grid = 0,
        Rotate_Grid = 1,
        ObjectBase_Grid = 2,
    }

    /// <summary>
    /// アノテーション操作種別
    /// </summary>
    public enum AnnotationOperationType
    {
        None = 0,
        CanSelect = 1,
        CanTextEdit = 2,
        CanMove = 3,
    }

    /// <summary>
    /// アノテーションプロパティ種別
    /// </summary>
    public enum AnnotationPropertyType
    {
        /// <summary>
        /// Unknown is 0, so default(AnnotationPropertyType) reads as Unknown.
        /// </summary>
        Unknown = 0,
        FontName = 1,
        FontSize = 2,
        Bold = 3,
        Italic = 4,
        Underline = 5,
        Strikethrough = 6,
        FontColor = 7,
        TextAlignment = 8,
        LineColor = 9,
        LineStyle = 10,
        LineWidth = 11,
        FillColor = 12,
        LineStartType = 13,
        LineEndType = 14,
        StampColor = 15,
        Transparent = 16,
        PopupFontName = 17,
        PopupFontSize = 18,
        PopupBold = 19,
        PopupItalic = 20,
        PopupUnderline = 21,
        PopupStrikethrough = 22,
        PopupFontColor = 23,
        PopupTextAlignment = 24,
        DateDetailSettings = 25,
        DateDetailSettingsAndText = 26,
        TextStampDetailSettings = 27,
        TextStampDetailSettingsAndText = 28,
        AuthorName = 29,
        MoveVerticesPosition = 30,
        /// <summary>Text content of a stamp or text annotation (editor property change that refits the frame).</summary>
        TextData = 31,
        /// <summary>Visual image of an image annotation (editor property change that refits the frame).</summary>
        VisualImage = 32,
        /// <summary>Whole annotation data replaced (editor property change that refits the frame).</summary>
        AnnotationData = 33,
        /// <summary>Image file name of an image annotation (editor property change that refits the frame).</summary>
        ImageName = 34,
    }

    /// <summary>
    /// アノテーション種別
    /// </summary>
    public enum AnnotationTypes
    {
        None = 0,
        Text = 1,
        TextStamp = 2,
        DateStamp = 3,
        ImageStamp = 4,
        Marker = 5,
        RectAngle = 6,
        Image = 7,
        MaskEllipse = 8,
        MaskRectAngle = 9,
        Line = 10,
        Ellipse = 11,
        TextBox = 12,
        ESeal = 13,
        TextMemo = 14,
        TemporaryESeal = 15,
        TemporarySignature = 16,
        Signature = 17,
        /// <summary>
        /// Unknown is 18 and is not the highest value. The kinds listed after it run from 19 to 30,
        /// so a check such as value &lt; Unknown leaves them out.
        /// </summary>
        Unknown = 18,
        Highlight = 19,
        Underline = 20,
        Strikethrough = 21,
        TextNote = 22,
        TextStampV310 = 23,
        Polygon = 24,
        Polyline = 25,
        HorizontalTextStampV410 = 26,
        VerticalTextStampV410 = 27,
        Ink = 28,
        StickyNoteL = 29,
        StickyNoteM = 30,
        /// <summary>
        /// From 31 on: PDF annotation kinds that the PDF model reads from a document (also ones made
        /// by other applications) and tells apart from the kinds above.
        /// </summary>
        FreeText = 31,
        Callout = 32,
        Stamp = 33,
        Circle = 34,
        Square = 35,
        Arrow = 36,
        ManuscriptText = 37,
        StickyNote = 38,
        Squiggly = 39,
        Link = 40,
        Popup = 41,
        Caret = 42,
        FileAttachment = 43,
        Sound = 44,
        Movie = 45,
        Screen = 46,
        PrintMark = 47,
        Redact = 48,
        Table = 49,
        Group = 50,
        FormField = 51,
        Replacement = 52,
        /// <summary>
        /// From 53 on: kinds that the PDF model handles in their own branches (stamp, mark, text and
        /// temporary-editor kinds). Their names are written to and read from the private data.
        /// </summary>
        StampAccept = 53,
        StampApproval = 54,
        StampReject = 55,
        TemporaryStamp = 56,
        TemporaryLogoStamp = 57,
        Defects = 58,
        MonolithicGraphics = 59,
        ConfidentialityStamp = 60,
        Other = 61,
        Ellipse3 = 62,
        Cross = 63,
        Checkmark = 64,
        Name = 65,
        InsertText = 66,
        FreehandLine = 67,
        VideoObject = 68,
        GifAnimationObject = 69,
        SquareNote = 70,
        Keyword = 71,
        Tag = 72,
        Check = 73,
        RectangleDecision = 74,
        EllipseDecision = 75,
        GalriniaInternalUnderline = 76,
        GalriniaInternalHighlight = 77,
        GalriniaInternalRectangle = 78,
        GalriniaInternalCircle = 79,
        TextTempEditor = 80,
        TextTempEditorCallout = 81,
        TextTempEditorHighlight = 82,
        TextTempEditorFreeHand = 83,
        TextCallout = 84,
        NoteFreetext = 85,
        NoteStamp = 86,
        TiltStamp = 87,
        ImageBPStamp = 88,
    }

    /// <summary>
    /// アノテーションXAML名
    /// </summary>
    public enum AnnotationXamlNames
    {
        Grid = 0,
        Image = 1,
    }

    /// <summary>
    /// ヘッダー・フッターのブロック
    /// </summary>
    public enum CDtHFBlock
    {
        Header = 0,
        Footer = 1,
    }

    /// <summary>
    /// ヘッダー・フッターの操作
    /// </summary>
    public enum CDtHFOperation
    {
        DeleteHF = 0,
        RetainHF = 1,
        NoHF = 2,
        /// <summary>
        /// ヘッダー・フッターのグループ化が有効(ヘッダー・フッター情報を検証しない)
        /// </summary>
        HFGroupingActive = 3,
        /// <summary>
        /// 表示のみ(ヘッダー・フッターの範囲を変更しない)
        /// </summary>
        View = 4,
    }

    /// <summary>
    /// アノテーションの有無
    /// </summary>
    public enum DtAnnotationExist
    {
        Unknown = 0,
        Exist = 1,
        NotExist = 2,
    }

    /// <summary>
    /// ブロック種別
    /// </summary>
    public enum DtBlockType
    {
        None = 0,
        Normal = 1,
        Date = 2,
    }

    /// <summary>
    /// 囲み図形の種別
    /// </summary>
    public enum DtCircumFigureType
    {
        None = 0,
        Circle = 1,
        Square = 2,
    }

    /// <summary>
    /// カーソル状態
    /// </summary>
    public enum DtCursorState
    {
        None = 0,
        Annotation = 1,
        AnnotationText = 2,
        ManuscriptText = 3,
        ManuscriptTextHorizon = 4,
        ManuscriptTextVertical = 5,
        MovableAnnotation = 6,
    }

    /// <summary>
    /// データの除外指定
    /// </summary>
    [Flags]
    public enum DtDataExclusion
    {
        None = 0,
        ImageStampLogoFilePath = 1,
        FontInfo = 8,
        /// <summary>
        /// Bits 2 and 4 are not used here. FontInfo | NeedOwnerAuthority is 8 | 16 = 24.
        /// </summary>
        NeedOwnerAuthority = 16,
    }

    /// <summary>
    /// 文字装飾
    /// </summary>
    [Flags]
    public enum DtDecoration
    {
        None = 0,
        Strikethrough = 1,
        /// <summary>
        /// Both decorations together make 3; no member is named for that value.
        /// </summary>
        UnderLine = 2,
    }

    /// <summary>
    /// 既定フォントの適用先
    /// </summary>
    [Flags]
    public enum DtDefaultFontContents
    {
        None = 0,
        Annotation = 1,
        /// <summary>
        /// Both targets together make 3; no member is named for that value.
        /// </summary>
        EditText = 2,
    }

    /// <summary>
    /// 有効な文字状態
    /// </summary>
    [Flags]
    public enum DtEnableCharStateType
    {
        None = 0,
        FontName = 1,
        FontSize = 2,
        IsBold = 4,
        IsItalic = 8,
        IsStrikethrough = 16,
        IsUnderline = 32,
        FontColor = 64,
    }

    /// <summary>
    /// 出力種別
    /// </summary>
    public enum DtExportType
    {
        Annotation = 0,
        Contents = 1,
    }

    /// <summary>
    /// ファイルアクセス権
    /// </summary>
    [Flags]
    public enum DtFileAccessRights
    {
        None = 0,
        Read = 1,
        Write = 2,
        ReadSecurity = 4,
        WriteSecurity = 8,
        /// <summary>
        /// FullAccess is 15, the sum of the four rights 1 + 2 + 4 + 8, so a test (rights &amp;
        /// FullAccess) == FullAccess holds only when every one of them is set.
        /// </summary>
        FullAccess = 15,
    }

    /// <summary>
    /// フォントの方向
    /// </summary>
    [Flags]
    public enum DtFontDirections
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        /// <summary>
        /// All is 3, which is Horizontal | Vertical.
        /// </summary>
        All = 3,
    }

    /// <summary>
    /// 水平方向の配置
    /// </summary>
    public enum DtHorizontalAlignment
    {
        None = 0,
        Left = 1,
        Center = 2,
        Right = 3,
        Justify = 4,
    }

    /// <summary>
    /// 画像種別
    /// </summary>
    public enum DtImageKind
    {
        None = 0,
        Jpeg = 1,
        Tiff = 2,
        Bmp = 3,
    }

    /// <summary>
    /// 無効なテキストプロパティ
    /// </summary>
    [Flags]
    public enum DtInvalidTextPropertyFlags
    {
        None = 0,
        FontName = 1,
        FontSize = 2,
        IsBold = 4,
        IsItalic = 8,
        IsStrikethrough = 16,
        IsUnderline = 32,
        FontColor = 64,
        /// <summary>
        /// Bits 1 to 64 have the same names and numbers as DtEnableCharStateType, so a cast between
        /// the two keeps each name. TextAlignment 128 has no counterpart there.
        /// </summary>
        TextAlignment = 128,
    }

    /// <summary>
    /// 線種
    /// </summary>
    public enum DtLineType
    {
        /// <summary>
        /// Values 0 to 10 have the same names and numbers as LineTypes 0 to 10, so a cast keeps the
        /// name. Cloud, LargeCloud and the two top-of-range values of LineTypes have no counterpart
        /// here.
        /// </summary>
        None = 0,
        Solid = 1,
        Dot = 2,
        Dash = 3,
        DashDot = 4,
        DashDotDot = 5,
        DotMiddle = 6,
        DotLarge = 7,
        DashDotMiddle = 8,
        DashDotLarge = 9,
        DotLongDash = 10,
    }

    /// <summary>
    /// ロゴ画像の種別
    /// </summary>
    [Flags]
    public enum DtLogoKinds
    {
        /// <summary>
        /// These are the same names and numbers as DtImageKind 0 to 3.
        /// </summary>
        None = 0,
        Jpeg = 1,
        Tiff = 2,
        Bmp = 3,
    }

    /// <summary>
    /// 作成方法
    /// </summary>
    public enum DtMakeMethod
    {
        None = 0,
        Annotation = 1,
        Contents = 2,
    }

    /// <summary>
    /// 原稿の位置
    /// </summary>
    public enum DtManuscriptPosition
    {
        /// <summary>
        /// Custom is 0 and is the default value. Positions 1 to 9 run through the left, center and
        /// right columns, each as top, center, bottom. So (value - 1) / 3 gives the column and
        /// (value - 1) % 3 gives the row; RightBottom 9 gives column 2, row 2.
        /// </summary>
        Custom = 0,
        LeftTop = 1,
        LeftCenter = 2,
        LeftBottom = 3,
        CenterTop = 4,
        Center = 5,
        CenterBottom = 6,
        RightTop = 7,
        RightCenter = 8,
        RightBottom = 9,
        /// <summary>
        /// Left edge, top-aligned, with the move offset applied; outside the 1 to 9 grid. LeftTop
        /// leaves the origin unadjusted.
        /// </summary>
        LeftCenterTop = 10,
    }

    /// <summary>
    /// オブジェクト種別
    /// </summary>
    public enum DtObjectType
    {
        None = 0,
        Text = 1,
        Image = 2,
        Line = 3,
    }

    /// <summary>
    /// 印刷モード
    /// </summary>
    public enum DtPrintingMode
    {
        NormalPrinting = 0,
        FitPrinting = 1,
    }

    /// <summary>
    /// 再オープン種別
    /// </summary>
    public enum DtReopenType
    {
        None = 0,
        Save = 1,
        Sign = 2,
    }

    /// <summary>
    /// 制限する操作
    /// </summary>
    [Flags]
    public enum DtRestrictOperationFlags
    {
        None = 0,
        Move = 1,
        Resize = 2,
        Copy = 4,
        ChangeZindex = 8,
        Cut = 16,
        Remove = 32,
        Group = 64,
        /// <summary>
        /// All eight operations together make 255.
        /// </summary>
        GroupCancel = 128,
    }

    /// <summary>
    /// 検索モード
    /// </summary>
    public enum DtSearchMode
    {
        Exact = 0,
        Any = 1,
    }

    /// <summary>
    /// 検索オプション
    /// </summary>
    [Flags]
    public enum DtSearchOption
    {
        None = 0,
        /// <summary>
        /// Options combine bitwise. WholeWordsOnly | CaseSensitive is 3, and all five together make
        /// 31.
        /// </summary>
        WholeWordsOnly = 1,
        CaseSensitive = 2,
        IncludeAnnotation = 4,
        NotIgnoreKanaType = 8,
        NotIgnoreWidth = 16,
        /// <summary>
        /// Match across scripts (the library's IgnoreKanaType).
        /// </summary>
        Multiscript = 32,
        /// <summary>
        /// Match capital and small letters alike. Without it the search distinguishes them.
        /// </summary>
        IgnoreCapitalSmallAlphabet = 64,
    }

    /// <summary>
    /// スタンプのスタイル
    /// </summary>
    public enum DtStampStyles
    {
        None = 0,
        Text = 1,
        Date = 2,
        Name = 3,
        Image = 4,
        SimpleDate = 5,
    }

    /// <summary>
    /// テキストスタンプの配置
    /// </summary>
    public enum DtTextStampAlignment
    {
        None = 0,
        Center = 1,
        Left = 2,
        Right = 3,
        Top = 4,
        Bottom = 5,
        /// <summary>
        /// MultiSelected sits at the top of the int range, apart from the alignments 0 to 5.
        /// </summary>
        MultiSelected = int.MaxValue,
    }

    /// <summary>
    /// テキストスタンプの方向
    /// </summary>
    public enum DtTextStampDirection
    {
        None = 0,
        Vertical = 1,
        Horizontal = 2,
    }

    /// <summary>
    /// テキストスタンプのサイズ指定
    /// </summary>
    public enum DtTextStampSizings
    {
        None = 0,
        SpecifiedOuterSize = 1,
        SpecifiedFontSize = 2,
        SpecifiedFixedSize = 3,
    }

    /// <summary>
    /// ツールバー項目ID
    /// </summary>
    public enum DtToolBarItemID
    {
        /// <summary>
        /// Separator is 0, so default(DtToolBarItemID) and an unassigned field read as Separator.
        /// </summary>
        Separator = 0,
        Save = 1,
        SaveAs = 2,
        Print = 3,
        Undo = 4,
        Redo = 5,
        Cut = 6,
        Copy = 7,
        Paste = 8,
        Duplicate = 9,
        Delete = 10,
        SelectArea = 11,
        Rotate270PageCmd = 12,
        Rotate180PageCmd = 13,
        Rotate90PageCmd = 14,
        PageListPaneSwitchShow = 15,
        Group = 16,
        Ungroup = 17,
        AddFavorite = 18,
        OrderMostFront = 19,
        OrderMostBack = 20,
        OrderFront = 21,
        OrderBack = 22,
        Redaction = 23,
        Verify = 24,
        VerifyAll = 25,
        SelectVertex = 26,
        PasteSelect = 27,
    }

    /// <summary>
    /// 編集オブジェクト種別
    /// </summary>
    public enum EditObjectType
    {
        Unknown = 0,
        Line = 1,
        Rectangle = 2,
        RoundRect = 3,
        Ellipse = 4,
        PolyShape = 5,
        Text = 6,
        Image = 7,
        Group = 8,
        Shading = 9,
        BatesNumber = 10,
    }

    /// <summary>
    /// 有効なパス状態
    /// </summary>
    [Flags]
    public enum EnablePathStateType
    {
        None = 0,
        StrokeStyle = 1,
        StrokeThickness = 2,
        StrokeColor = 4,
        TransStroke = 8,
        FillColor = 16,
        TransFill = 32,
        /// <summary>
        /// Fill_All is a bit of its own (64), not FillColor | TransFill, which is 16 | 32 = 48;
        /// setting both of those does not set Fill_All.
        /// </summary>
        Fill_All = 64,
    }

    /// <summary>
    /// 拡張属性
    /// </summary>
    public enum ExtendAttributes
    {
        Type = 0,
        LineType = 1,
        LineStartType = 2,
        LineEndType = 3,
        LineStrokeThickness = 4,
        LineStartPosition = 5,
        FontSize = 6,
        IsSizeChange = 7,
        IsLock = 8,
        IsSelect = 9,
        IsFocus = 10,
        StampBoxType = 11,
        StampID = 12,
        SignatureID = 13,
        IsSignedSignature = 14,
        SignatureName = 15,
        SignatureDateInvested = 16,
        Win32FontName = 17,
        XamlVersion = 18,
        IsBold = 19,
        IsItalic = 20,
        TextMemoType = 21,
        LogonName = 22,
        IsAdjustMediaBoxOrigin = 23,
    }

    /// <summary>
    /// 画像ファイルが存在しない場合のハンドラ
    /// </summary>
    /// <param name="pageNo">ページ番号</param>
    /// <param name="filePath">ファイルパス</param>
    public delegate void ImageFileNotExistHandler(int pageNo, string filePath);

    /// <summary>
    /// インク種別
    /// </summary>
    public enum InkTypes
    {
        None = 0,
        Bezier = 1,
        PointSet = 2,
    }

    /// <summary>
    /// 線端の種別
    /// </summary>
    public enum LineEndTypes
    {
        None = 0,
        Circle = 1,
        Allow = 2,
        Triangle = 3,
        ReverseArrow = 4,
        ReverseTriangle = 5,
        Diamond = 6,
        Square = 7,
        Butt = 8,
        Slash = 9,
        /// <summary>
        /// The same two top-of-range values as in LineTypes; here the numbered kinds end at 9.
        /// </summary>
        Unknown = int.MaxValue - 1,
        MultiSelected = int.MaxValue,
    }

    /// <summary>
    /// 線の開始位置
    /// </summary>
    [Flags]
    public enum LineStartPosition
    {
        None = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        /// <summary>
        /// Positions combine bitwise. Left | Top is 5 and Right | Bottom is 10.
        /// </summary>
        Bottom = 8,
    }

    /// <summary>
    /// 線の太さ
    /// </summary>
    public enum LineStrokeThicknesses
    {
        None = 0,
        Slender = 1,
        Middle = 2,
        Bold = 3,
    }

    /// <summary>
    /// 線種
    /// </summary>
    public enum LineTypes
    {
        None = 0,
        Solid = 1,
        Dot = 2,
        Dash = 3,
        DashDot = 4,
        DashDotDot = 5,
        DotMiddle = 6,
        DotLarge = 7,
        DashDotMiddle = 8,
        DashDotLarge = 9,
        DotLongDash = 10,
        Cloud = 11,
        LargeCloud = 12,
        DashDotDotMiddle = 13,
        /// <summary>
        /// Unknown and MultiSelected sit at the top of the int range, apart from the numbered
        /// kinds, so new kinds numbered on from 12 never reach them.
        /// </summary>
        Unknown = int.MaxValue - 1,
        MultiSelected = int.MaxValue,
    }

    /// <summary>
    /// オブジェクトの整列種別
    /// </summary>
    public enum ObjectAlignmentType
    {
        /// <summary>
        /// These are the same names and numbers as PdfAlignType, so a cast between the two keeps
        /// the name.
        /// </summary>
        Top = 0,
        Bottom = 1,
        Left = 2,
        Right = 3,
        TopBottomCenter = 4,
        LeftRightCenter = 5,
    }

    /// <summary>
    /// ファイルを開く際の情報
    /// </summary>
    public enum OpenFileInfo
    {
        TypeNormal = 0,
        NeedUserPassword = 1,
        NeedOwnerPassword = 2,
        /// <summary>
        /// This enum is not marked [Flags], but 3 equals NeedUserPassword | NeedOwnerPassword (1 |
        /// 2).
        /// </summary>
        NeedUserAndOwnerPassword = 3,
        FileNotFound = 4,
        UserPasswordWrong = 5,
        NotFoundFileType = 6,
        CannotChecking = 7,
    }

    /// <summary>
    /// 操作可否の確認種別
    /// </summary>
    public enum OperationConfirmationType
    {
        /// <summary>
        /// The first query is 0, so default(OperationConfirmationType) reads as CanCopyAnnotation
        /// rather than as no query.
        /// </summary>
        CanCopyAnnotation = 0,
        CanPasteAnnotation = 1,
        CanUndoOperation = 2,
        CanRedoOperation = 3,
        CanSaveDocument = 4,
        CanSaveAsDocument = 5,
        CanPrintDocument = 6,
    }

    /// <summary>
    /// 重なり順の種別
    /// </summary>
    public enum OrderType
    {
        /// <summary>
        /// Numbered in the same order as PdfOverlapOrder: MostFront, Front, Back and MostBack have
        /// the numbers of Top, Up, Down and Bottom, 0 to 3.
        /// </summary>
        MostFront = 0,
        Front = 1,
        Back = 2,
        MostBack = 3,
    }

    /// <summary>
    /// ページ描画情報の属性
    /// </summary>
    public enum PageDrawDataAttributes
    {
        PageNo = 0,
        Name = 1,
        OriginalFileName = 2,
        PreviousSibling = 3,
    }

    /// <summary>
    /// ページ描画情報の要素
    /// </summary>
    public enum PageDrawDataElements
    {
        elroVoAnnotationTicket = 0,
        Annotation = 1,
        FileBinary = 2,
        AnnotationAfterV200 = 3,
    }

    /// <summary>
    /// 整列種別
    /// </summary>
    public enum PdfAlignType
    {
        Top = 0,
        Bottom = 1,
        Left = 2,
        Right = 3,
        TopBottomCenter = 4,
        LeftRightCenter = 5,
    }

    /// <summary>
    /// 編集種別
    /// </summary>
    public enum PdfEditingType
    {
        None = 0,
        CreateText = 1,
        EditText = 2,
        EditTextInAGroup = 3,
    }

    /// <summary>
    /// 要素種別
    /// </summary>
    public enum PdfElementType
    {
        Object = 0,
        Text = 1,
        Group = 2,
        Rect = 3,
        Bates = 4,
        /// <summary>
        /// 要素なし(編集オブジェクトを持たないベイツ番号テンプレート)
        /// </summary>
        None = 5,
    }

    /// <summary>
    /// フォントスタイル
    /// </summary>
    public enum PdfFontStyle
    {
        Regular = 0,
        Bold = 1,
        Italic = 2,
        /// <summary>
        /// This enum is not marked [Flags], yet BoldItalic equals Bold | Italic (1 | 2 = 3), so the
        /// two bits can be tested with &amp; on these values.
        /// </summary>
        BoldItalic = 3,
    }

    /// <summary>
    /// フォントの太さ
    /// </summary>
    public enum PdfFontWeight
    {
        Regular = 0,
        Bold = 1,
    }

    /// <summary>
    /// 重なり順
    /// </summary>
    public enum PdfOverlapOrder
    {
        Top = 0,
        Up = 1,
        Down = 2,
        Bottom = 3,
    }

    /// <summary>
    /// 検索方向
    /// </summary>
    public enum PdfSearchDirection
    {
        None = 0,
        Next = 1,
        Previous = 2,
    }

    /// <summary>
    /// 回転角度
    /// </summary>
    public enum RotationAngle
    {
        Default = 0,
        Left = 1,
        Right = 2,
        /// <summary>
        /// These are positions in a list, not degrees. Right is 2 and Reversal is 3, so the number
        /// cannot be used as an angle directly.
        /// </summary>
        Reversal = 3,
    }

    /// <summary>
    /// XAML変更保存のハンドラ
    /// </summary>
    /// <param name="pageNo">ページ番号</param>
    /// <param name="newXaml">新しいXAML</param>
    public delegate void SaveXamlChangeHandler(int pageNo, string newXaml);

    /// <summary>
    /// 設定する署名証明書の種別
    /// </summary>
    public enum SetSignatureCertificateType
    {
        /// <summary>
        /// These are the same names and numbers as SignatureCertificateType, so a cast between the
        /// two keeps the name.
        /// </summary>
        Signature_CT_Unknown = 0,
        Signature_CT_PKCS7 = 1,
        Signature_CT_X509 = 2,
        Signature_CT_None = 3,
    }

    /// <summary>
    /// 署名証明書の種別
    /// </summary>
    public enum SignatureCertificateType
    {
        Signature_CT_Unknown = 0,
        Signature_CT_PKCS7 = 1,
        Signature_CT_X509 = 2,
        Signature_CT_None = 3,
        /// <summary>仮押印 (確定前の電子印鑑)</summary>
        TemporarySign = 4,
        /// <summary>デジタルスタンプ</summary>
        DigitalStamp = 5,
    }

    /// <summary>
    /// 署名の検証状態
    /// </summary>
    public enum SignatureValidState
    {
        /// <summary>
        /// Valid_BLANK is 0, so default(SignatureValidState) reads as Valid_BLANK.
        /// </summary>
        Valid_BLANK = 0,
        Valid_UNKNOWN = 1,
        Valid_INVALID = 2,
        Valid_VALID = 3,
        Valid_VALID_CHANGE = 4,
        Valid_NOCHECKING = 5,
        Valid_NOSIGNATURE = 6,
    }

    /// <summary>
    /// スタンプ枠の種別
    /// </summary>
    public enum StampBoxTypes
    {
        None = 0,
        Round = 1,
        Square = 2,
        Oval = 3,
        RoundSquare = 4,
        /// <summary>
        /// MultiSelected sits at the top of the int range, apart from the box kinds 0 to 4.
        /// </summary>
        MultiSelected = int.MaxValue,
    }

    /// <summary>
    /// テキストメモの種別
    /// </summary>
    public enum TextMemoType
    {
        None = 0,
        Line = 1,
        TextBox = 2,
    }
}
