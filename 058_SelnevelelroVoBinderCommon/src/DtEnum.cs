using System.Linq;

/// <summary>
/// The Binder common
/// </summary>
namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// 後処理の属性[1]
    /// </summary>
    public enum DtOutputMethod
    {
        /// <summary>
        /// 無し
        /// </summary>
        Off = 0,

        /// <summary>
        /// ソート
        /// </summary>
        Collate = 1,

        /// <summary>
        /// グループ
        /// </summary>
        Group = 2,

        /// <summary>
        /// ソート[オフセット]
        /// </summary>
        CollateOffset = 3,

        /// <summary>
        /// グループ[オフセット]
        /// </summary>
        GroupOffset = 4,

        /// <summary>
        /// ソート[回転]
        /// </summary>
        CollateRotate = 5,

        /// <summary>
        /// グループ[回転]
        /// </summary>
        GroupRotate = 6
    }

    /// <summary>
    /// 後処理の属性[2]
    /// </summary>
    public enum DtOutputRotate
    {
        /// <summary>
        /// False
        /// </summary>
        False = 0,

        /// <summary>
        /// True
        /// </summary>
        True = 1
    }

    /// <summary>
    /// 後処理の属性[3]
    /// </summary>
    public enum DtOutputOffset
    {
        /// <summary>
        /// False
        /// </summary>
        False = 0,

        /// <summary>
        /// True
        /// </summary>
        True = 1
    }

    /// <summary>
    /// 後処理の属性[4]
    /// </summary>
    public enum DtSecurityPrint
    {
        /// <summary>
        /// False
        /// </summary>
        False = 0,

        /// <summary>
        /// True
        /// </summary>
        True = 1
    }

    /// <summary>
    /// 給排紙先一覧普通コピーバックデータ
    /// </summary>
    public enum DtOutputBin
    {
        /// <summary>
        /// なし
        /// </summary>
        None = 0,

        /// <summary>
        /// 自動
        /// </summary>
        Auto = 1
    }

    /// <summary>
    /// レイアウト設定の属性[1]
    /// </summary>
    public enum DtPageLayout
    {
        /// <summary>
        /// 無し
        /// </summary>
        OneUp = 1,

        /// <summary>
        /// 2up
        /// </summary>
        TwoUp = 2,

        /// <summary>
        /// 4up
        /// </summary>
        FourUp = 4,

        /// <summary>
        /// 6up
        /// </summary>
        SixUp = 6,

        /// <summary>
        /// 8up
        /// </summary>
        EightUp = 8,

        /// <summary>
        /// 9up
        /// </summary>
        NineUp = 9,

        /// <summary>
        /// 16up
        /// </summary>
        SixteenUp = 16
    }

    /// <summary>
    /// レイアウト設定の属性[2]
    /// </summary>
    public enum DtPageLayoutOrder
    {
        /// <summary>
        /// 無し
        /// </summary>
        None = 0,

        /// <summary>
        /// 左から右、上から下
        /// </summary>
        AcrossFromUpperLeft = 1,

        /// <summary>
        /// 上から下、左から右
        /// </summary>
        DownFromUpperLeft = 2,

        /// <summary>
        /// 右から左、上から下
        /// </summary>
        AcrossFromUpperRight = 3,

        /// <summary>
        /// 上から下、右から左
        /// </summary>
        DownFromUpperRight = 4,

        /// <summary>
        /// 下から上、左から右
        /// </summary>
        RightFromLowerLeft = 9,

        /// <summary>
        /// 下から上、左から右
        /// </summary>
        UpperFromLowerLeft = 10,

        /// <summary>
        /// 下から上、右から左
        /// </summary>
        LeftFromLowerRight = 11,

        /// <summary>
        /// 下から上、右から左
        /// </summary>
        UpperFromLowerRight = 12
    }
    /// <summary>
    /// 印刷対象と排出順の属性
    /// </summary>
    public enum DtPaperOrderSelection
    {
        /// <summary>
        /// 無し
        /// </summary>
        None = 0,

        /// <summary>
        /// タブ紙→挿入紙
        /// </summary>
        TabPaperToInsertedSheet = 1,

        /// <summary>
        /// 挿入紙→タブ紙
        /// </summary>
        InsertedSheetToTabPaper = 2
    }
    /// <summary>
    /// 印刷対象の属性
    /// </summary>
    public enum DtPrintAreaType
    {
        /// <summary>
        /// 無し
        /// </summary>
        None = 0,

        /// <summary>
        /// 装置印刷可能領域
        /// </summary>
        DevicePrintableArea = 1,

        /// <summary>
        /// マージン抜領域
        /// </summary>
        MarginPrintArea = 2,

        /// <summary>
        /// 用紙領域
        /// </summary>
        PaperArea = 3
    }
    /// <summary>
    /// オブジェクト排出方法の属性
    /// </summary>
    public enum DtOperations
    {
        /// <summary>
        /// 無し
        /// </summary>
        None = 0,

        /// <summary>
        /// PDFに挿入（オブジェクト合わせ込み）
        /// </summary>
        MergeObjectLayout = 1
    }
    /// <summary>
    /// 用紙サイズの属性
    /// </summary>
    public enum DtPaperSize
    {
        /// <summary>
        /// PDFに一致
        /// </summary>
        MatchOriginalSize = 0,

        /// <summary>
        /// A4A3混載
        /// </summary>
        MixedPaperA4A3 = -1,

        /// <summary>
        /// B5B4混載
        /// </summary>
        MixedPaperB5B4 = -2,

        /// <summary>
        /// LTR 11x17混載
        /// </summary>
        MixedPaperLTR1117 = -3,

        /// <summary>
        /// LTR LGL混載
        /// </summary>
        MixedPaperLTRLGL = -4,

        #region LSR 138  ExtendedPaperSize changes according to LSR 138

        /// <summary>
        /// 四折はがき
        /// </summary>
        ExtendedPaperFourSidedPostcard = 4300,

        /// <summary>
        /// SRA3の属性
        /// </summary>
        ExtendedPaperSRA3 = 4318,

        /// <summary>
        /// 12X18の属性
        /// </summary>
        ExtendedPaper12X18 = 4446,

        /// <summary>
        /// 13X19の属性
        /// </summary>
        ExtendedPaper13X19 = 4323
        #endregion
    }
    /// <summary>
    /// 用紙給紙元の属性
    /// </summary>
    public enum DtPaperSource
    {
        /// <summary>
        /// 無し
        /// </summary>
        None = 0,

        /// <summary>
        /// 自動
        /// </summary>
        Auto = 7,

        /// <summary>
        /// 手差し
        /// </summary>
        SingleInserter = 65536
    }
    /// <summary>
    /// 排紙向きの属性
    /// </summary>
    public enum DtPaperOrient
    {
        /// <summary>
        /// 無し
        /// </summary>
        None = 0,

        /// <summary>
        /// 長手
        /// </summary>
        Portrait = 1,

        /// <summary>
        /// 短手
        /// </summary>
        Landscape = 2
    }

    /// <summary>
    /// 製本のタブ付き印刷の属性
    /// </summary>
    public enum DtTabPaperFormat
    {
        /// <summary>
        /// 2面タブ
        /// </summary>
        TwoTab = 0,

        /// <summary>
        /// 3面タブ
        /// </summary>
        ThreeTab = 1,

        /// <summary>
        /// 4面タブ
        /// </summary>
        FourTab = 2,

        /// <summary>
        /// 5面タブ
        /// </summary>
        FiveTab = 3,

        /// <summary>
        /// 6面タブ
        /// </summary>
        SixTab = 4,

        /// <summary>
        /// 7面タブ
        /// </summary>
        SevenTab = 5,

        /// <summary>
        /// 8面タブ
        /// </summary>
        EightTab = 6,

        /// <summary>
        /// 9面タブ
        /// </summary>
        NineTab = 7,

        /// <summary>
        /// 10面タブ
        /// </summary>
        TenTab = 8,

        /// <summary>
        /// 11面タブ
        /// </summary>
        ElevenTab = 9,

        /// <summary>
        /// 12面タブ
        /// </summary>
        TwelveTab = 10,

        /// <summary>
        /// 合計が12面以下のカスタムタブ
        /// </summary>
        CustomTab = 100
    }

    /// <summary>
    /// 印刷配置の属性
    /// </summary>
    public enum DtTabPrintAlignment
    {
        /// <summary>
        /// 左上
        /// </summary>
        LeftTop = 0,

        /// <summary>
        /// 左下
        /// </summary>
        LeftBottom = 1,

        /// <summary>
        /// 中央上
        /// </summary>
        CenterTop = 2,

        /// <summary>
        /// 中央下
        /// </summary>
        CenterBottom = 3,

        /// <summary>
        /// 右上
        /// </summary>
        RightTop = 4,

        /// <summary>
        /// 右下
        /// </summary>
        RightBottom = 5

    }

    /// <summary>
    /// PrintStyle
    /// </summary>
    public enum DtPrintStyle
    {

        /// <summary>
        /// OneSide
        /// </summary>
        OneSide = 1,


        /// <summary>
        /// BothSides
        /// </summary>
        BothSides = 2,


        /// <summary>
        /// Booklet
        /// </summary>
        Booklet = 3
    }

    /// <summary>
    /// 後付け袋とじ 綴じ部厚さ設定[1]
    /// </summary>
    public enum DtStaple
    {
        /// <summary>
        /// 無し
        /// </summary>
        Off = 1,

        /// <summary>
        /// すべての原稿拘束。
        /// </summary>
        CollectAllPages = 2,

        /// <summary>
        /// 束ごとに拘束。
        /// </summary>
        CollectEveryChapter = 3,

        /// <summary>
        /// 通常綴じ機能中、挿入紙をトレイにセットした場合は、用紙の厚みによって正常に綴じられない可能性があります。
        /// 何枚かの原稿を拘束するか、原稿部数を複数に設定する等で、東じ部の厚さを、綴じ込める最大厚さにしなさい。
        /// 同じページに挿入される全部数を拘束。
        /// </summary>
        CollectSamePage = 4,

        /// <summary>
        /// すべての原稿拘束。最後に排出されるプリントコピーに施される。
        /// </summary>
        EcoCollectAllPages = 5,

        /// <summary>
        /// 何枚か原稿にまとめられた原稿イメージの次のページ。最後に排出されるプリントコピーに施される。
        /// </summary>
        EcoCollectSamePage = 6
    }

    /// <summary>
    /// 印刷順の属性
    /// </summary>
    public enum DtTabPaperOrder
    {
        /// <summary>
        /// 無し
        /// </summary>
        None = 0,

        /// <summary>
        /// 上から下
        /// </summary>
        DownFromUpper = 1,

        /// <summary>
        /// 下から上
        /// </summary>
        UpperFromLower = 2,

    }

    /// <summary>
    /// 製本のレイアウト
    /// </summary>
    public enum DtPrintLastPage
    {
        /// <summary>
        /// No page
        /// </summary>
        FollowPageOrder = 0,

        /// <summary>
        /// Always last page
        /// </summary>
        AlwaysLastPage = 1,

        /// <summary>
        /// Always two page
        /// </summary>
        AlwaysTwoPage = 2

    }

    /// <summary>
    /// 後定着ステープル位置
    /// </summary>
    public enum DtStaplePosition
    {
        /// <summary>
        /// なし
        /// </summary>
        None = 0,

        /// <summary>
        /// 左上一つ
        /// </summary>
        TopLeft = 1,

        /// <summary>
        /// 右上一つ
        /// </summary>
        TopRight = 2,

        /// <summary>
        /// 左下一つ
        /// </summary>
        BottomLeft = 3,

        /// <summary>
        /// 右下一つ
        /// </summary>
        BottomRight = 4,

        /// <summary>
        /// 左二つ
        /// </summary>
        Dualleft = 5,

        /// <summary>
        /// 右二つ
        /// </summary>
        DualRight = 6,

        /// <summary>
        /// 上二つ
        /// </summary>
        DualTop = 7,

        /// <summary>
        /// 下二つ
        /// </summary>
        DualBottom = 8
    }

    /// <summary>
    /// Sprit Menu Item
    /// </summary>
    public enum DtSpritMenuItem
    {
        /// <summary>
        /// All Page
        /// </summary>
        AllPagePrintOrSend = 0,

        /// <summary>
        /// Select Page
        /// </summary>
        SelectPagePrintOrSend = 1,

        /// <summary>
        /// to Ask for dialog"Print/Send"
        /// </summary>
        PrintOrSendDlgDisp = 2

    }

    /// <summary>
    /// DtStampAttribute
    /// </summary>
    public enum DtStampAttribute
    {
        /// <summary>
        /// none
        /// </summary>
        None = 0,

        /// <summary>
        /// Stamp call from screen[Stamp] tab.
        /// </summary>
        Default = 1,

        /// <summary>
        /// Stamp call from preset button in screen[Stamp] tab.
        /// </summary>
        Preset = 2,

        /// <summary>
        /// The DtStampAttribute was not changed during call stamp edit screen from preset stamp.
        /// </summary>
        ModifyPreset = 3,

        /// <summary>
        /// normal stamp
        /// </summary>
        Normal = 4
    }

    /// <summary>
    /// DtStampState
    /// </summary>
    public enum DtStampState
    {
        /// <summary>
        /// invalid
        /// </summary>
        Invalid = 0,

        /// <summary>
        /// valid
        /// </summary>
        Valid = 1,
    }
    /// <summary>
    /// DtStampDataType
    /// </summary>
    public enum DtStampDataType
    {

        /// <summary>
        /// none
        /// </summary>
        None = 0,

        /// <summary>
        /// text
        /// </summary>
        Text = 1,

        /// <summary>
        /// image
        /// </summary>
        Image = 2

    }

    /// <summary>
    /// DtStampAngleType
    /// </summary>
    public enum DtStampAngleType
    {
        /// <summary>
        /// none
        /// </summary>
        None = 0,

        /// <summary>
        /// clock-wise
        /// </summary>
        RightUp = 1,

        /// <summary>
        /// counter-clockwise
        /// </summary>
        RightDown = 2,

        /// <summary>
        /// free
        /// </summary>
        Free = 3
    }
    /// <summary>
    /// DtStampEncircleType
    /// </summary>
    public enum DtStampEncircleType
    {
        /// <summary>
        /// none
        /// </summary>
        None = 0,

        /// <summary>
        /// circle
        /// </summary>
        Circle = 1,

        /// <summary>
        /// square
        /// </summary>
        Rectangle = 2
    }

    /// <summary>
    /// DT PrintMode
    /// </summary>
    public enum DtPrintMode
    {
        /// <summary>
        /// Application mode
        /// </summary>
        ApplicationMode = 1,

        /// <summary>
        /// Driver mode
        /// </summary>
        DriverMode = 2
    }

    /// <summary>
    /// DT 型 Position of Text on Stamp
    /// </summary>
    public enum DtTextPosition
    {
        /// <summary>
        /// Left
        /// </summary>
        Left = 0,

        /// <summary>
        /// Center
        /// </summary>
        Center = 1,

        /// <summary>
        /// Right
        /// </summary>
        Right = 2
    }

    /// <summary>
    /// Treecontrol Root item
    /// </summary>
    public enum DtTreePositionKind
    {
        /// <summary>
        /// none
        /// </summary>
        None = 0,

        /// <summary>
        ///  Chapter
        /// </summary>
        Chapter = 1,

        /// <summary>
        ///  Page
        /// </summary>
        Page = 2
    }

    /// <summary>
    /// Paper 2 Colors combination
    /// </summary>
    public enum DtTwoToneColorCombinations
    {

        #region ConstValue
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// Red
        /// </summary>
        Red = 1,

        /// <summary>
        /// Green Color
        /// </summary>
        Green = 2,

        /// <summary>
        /// Blue Color
        /// </summary>
        Blue = 3,

        /// <summary>
        /// Yellow Color
        /// </summary>
        Yellow = 4,

        /// <summary>
        /// Magenta Color
        /// </summary>
        Magenta = 5,

        /// <summary>
        /// Cyan
        /// </summary>
        Cyan = 6
        #endregion
    }
    /// <summary>
    /// 可変ストア紙面分け印刷データ
    /// </summary>
    public enum DtVariablePrintRecordSelected
    {
        /// <summary>
        /// 全画面選択印刷
        /// </summary>
        AllSelectPrint = 0,
        /// <summary>
        /// 画面選択印刷
        /// </summary>
        RecordSelectPrint = 1,
        /// <summary>
        /// 通常印刷
        /// </summary>
        NormalPrint = 2
    }
    /// <summary>
    /// 印刷領域に合わせた倍率属性
    /// </summary>
    public enum DtScaleAccordingPrintArea
    {
        /// <summary>
        /// Original size
        /// </summary>
        OriginalSize = 0,

        /// <summary>
        /// Fit print area
        /// </summary>
        FitPrintArea = 1
    }
    /// <summary>
    /// 倍率属性
    /// </summary>
    public enum DtStampImageScaling
    {
        /// <summary>
        /// nothing
        /// </summary>
        None = 0,

        /// <summary>
        /// As original
        /// </summary>
        Original = 1,

        /// <summary>
        /// Arbitrary ratio
        /// </summary>
        Free = 2,

        /// <summary>
        /// As paper size
        /// </summary>
        FitPaper = 3
    }

    /// <summary>
    /// 先頭ページ属性
    /// </summary>
    public enum DtPrintFirstPage
    {
        /// <summary>
        /// 順序通り
        /// </summary>
        FollowPageOrder = 0,

        /// <summary>
        /// 表紙のみ
        /// </summary>
        FirstPageOnly = 1
    }
}
