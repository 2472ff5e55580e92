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
        GroupRotate = 6,

        /// <summary>
        /// 章ごとに部単位
        /// </summary>
        SetByChapter = 7,

        /// <summary>
        /// Captain
        /// </summary>
        Captain = 8,

        /// <summary>
        /// 一括出力
        /// </summary>
        FullOutput = 9,

        /// <summary>
        /// 章ごとに一括出力
        /// </summary>
        ChapterByFullOutput = 10,

        /// <summary>
        /// Captainごとに一括出力
        /// </summary>
        CaptainByFullOutput = 11,

        /// <summary>
        /// 通常
        /// </summary>
        Normal = 12,

        /// <summary>
        /// フェイスダウン
        /// </summary>
        FaceDown = 13,

        /// <summary>
        /// 逆順
        /// </summary>
        Reverse = 14,

        /// <summary>
        /// 折製本
        /// </summary>
        BOOKLET_FOLDING_AND_BINDING = 15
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
        True = 1,

        /// <summary>
        /// DX1
        /// </summary>
        DX1 = 2,

        /// <summary>
        /// DX2
        /// </summary>
        DX2 = 3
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
        True = 1,

        /// <summary>
        /// マスク
        /// </summary>
        Mask = 2,

        /// <summary>
        /// 暗証
        /// </summary>
        Pinned = 3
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
        SixteenUp = 16,

        /// <summary>
        /// 自動レイアウト（混合紙はページごとに用紙を決める）
        /// </summary>
        AutoLayout = 17,

        /// <summary>
        /// 交互ページレイアウト
        /// </summary>
        AlternatePages = 18,

        /// <summary>
        /// 行列指定
        /// </summary>
        RowColumn = 19,

        /// <summary>
        /// 製本レイアウト
        /// </summary>
        Dt_PAGE_LAYOUT_BOOKLET = 20,

        /// <summary>
        /// 分割ページ(左右に分けて表示するページ)
        /// </summary>
        Divided = 21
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
        UpperFromLowerRight = 12,

        /// <summary>
        /// 左から右
        /// </summary>
        LeftToRight = 5,

        /// <summary>
        /// 右から左
        /// </summary>
        RightToLeft = 6,

        /// <summary>
        /// 上から下
        /// </summary>
        TopToBottom = 7,

        /// <summary>
        /// 原稿順
        /// </summary>
        ManuscriptOrder = 8,

        /// <summary>
        /// 原稿順（左開き・横）
        /// </summary>
        ManuscriptOrderLeftHorizontal = 13,

        /// <summary>
        /// 原稿順（左開き・縦）
        /// </summary>
        ManuscriptOrderLeftVertical = 14,

        /// <summary>
        /// 原稿順（右開き・横）
        /// </summary>
        ManuscriptOrderRightHorizontal = 15,

        /// <summary>
        /// 原稿順（右開き・縦）
        /// </summary>
        ManuscriptOrderRightVertical = 16,

        /// <summary>
        /// 冊子
        /// </summary>
        Booklet = 17,

        /// <summary>
        /// 表面左
        /// </summary>
        FrontLeft = 18,

        /// <summary>
        /// 表面上
        /// </summary>
        FrontTop = 19,

        /// <summary>
        /// 表裏2ページ
        /// </summary>
        FrontToBack2Pages = 20,

        /// <summary>
        /// 表裏4ページ
        /// </summary>
        FrontToBack4Pages = 21,

        /// <summary>
        /// 表左・裏Nアップ
        /// </summary>
        FrontLeftBackNup = 22,

        /// <summary>
        /// 表Nアップ・裏右
        /// </summary>
        FrontNupBackRight = 23,

        /// <summary>
        /// 左から右(反転)
        /// </summary>
        LeftToRightMirror = 24,

        /// <summary>
        /// 上から下(右から)
        /// </summary>
        TopToBottomRight = 25,

        /// <summary>
        /// 右下から(IWDの章の面付け順)
        /// </summary>
        LowerRight = 26,

        /// <summary>
        /// 左下から(IWDの章の面付け順)
        /// </summary>
        LowerLeft = 27,

        /// <summary>
        /// 右上から(IWDの章の面付け順)
        /// </summary>
        UpperRight = 28,

        /// <summary>
        /// 左上から(IWDの章の面付け順)
        /// </summary>
        UpperLeft = 29,

        /// <summary>
        /// 右へ(IWDの章の面付け順)
        /// </summary>
        Right = 30,

        /// <summary>
        /// 左へ(IWDの章の面付け順)
        /// </summary>
        Left = 31,

        /// <summary>
        /// 下へ(IWDの章の面付け順)
        /// </summary>
        Bottom = 32,

        /// <summary>
        /// 上へ(IWDの章の面付け順)
        /// </summary>
        Up = 33,

        /// <summary>
        /// 下から上へ(IWDの章の面付け順)
        /// </summary>
        Down = 34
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
        PaperArea = 3,

        /// <summary>
        /// 原稿サイズ
        /// </summary>
        ManuscriptSize = 4,

        /// <summary>
        /// 用紙の端(IWD)
        /// </summary>
        PageBorder = 5,

        /// <summary>
        /// 描画範囲(IWD)
        /// </summary>
        Bbox = 6,

        /// <summary>
        /// 用紙の中央(IWDの部分印刷)
        /// </summary>
        CenterOfPage = 7,

        /// <summary>
        /// 用紙の右上(IWDの部分印刷)
        /// </summary>
        UpperRightOfPage = 8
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
        ExtendedPaper13X19 = 4323,

        /// <summary>
        /// ユーザー定義(DMPAPER_USER)
        /// </summary>
        UserDefined = 256,

        /// <summary>
        /// 混載(自動用紙選択)
        /// </summary>
        MA_AUTO = -5,

        /// <summary>
        /// 混載(推奨用紙選択)
        /// </summary>
        MA_RECOMMEND = -6,

        /// <summary>
        /// 混載(任意用紙選択)
        /// </summary>
        MA_MANUAL = -7,

        /// <summary>
        /// 混載(めくり)
        /// </summary>
        MA_COMBINE = -8,

        /// <summary>
        /// 混載(A3)
        /// </summary>
        PaperSizeMixedA3 = -9,

        /// <summary>
        /// 混載(A3ノビ)
        /// </summary>
        PaperSizeMixedA3Nori = -10,

        /// <summary>
        /// 混載(A4)
        /// </summary>
        PaperSizeMixedA4 = -11,

        /// <summary>
        /// 混載(B4)
        /// </summary>
        PaperSizeMixedB4 = -12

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
        Landscape = 2,

        /// <summary>
        /// 自動
        /// </summary>
        Auto = 3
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
        CustomTab = 100,

        /// <summary>
        /// 不明
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// A4タブなし
        /// </summary>
        A4TabNone = -2,

        /// <summary>
        /// タブ紙種類に合わせる
        /// </summary>
        PaperType = 101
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
        RightBottom = 5,

        /// <summary>
        /// 縦書き左上(IWD)
        /// </summary>
        VerticalLeftTop = 6,

        /// <summary>
        /// 縦書き右上(IWD)
        /// </summary>
        VerticalRightTop = 7,

        /// <summary>
        /// 縦書き左下(IWD)
        /// </summary>
        VerticalLeftDown = 8

    }

    /// <summary>
    /// PrintStyle
    /// </summary>
    public enum DtPrintStyle
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        None = 0,

        /// <summary>
        /// OneSide
        /// </summary>
        OneSide = 1,


        /// <summary>
        /// BothSides
        /// </summary>
        BothSides = 2,


        /// <summary>
        /// 製本
        /// </summary>
        Booklet = 3,

        /// <summary>
        /// 両面(製本)
        /// </summary>
        Back2Back = 4,

        /// <summary>
        /// 無線とじ
        /// </summary>
        PerfectBinding = 5,

        /// <summary>
        /// 表紙・シート印刷
        /// </summary>
        DtPrintStyle_Special = 6,

        /// <summary>
        /// 情報印刷
        /// </summary>
        InfoPrint_3 = 7,

        /// <summary>
        /// 複写印刷
        /// </summary>
        PRINT_AND_SAVE = 8,

        /// <summary>
        /// 選択シートだけ
        /// </summary>
        SelectedSheetOnly = 9,

        /// <summary>
        /// 表紙1ページ目(面付けで決まる、ドライバーに印刷方法を渡さない面)
        /// </summary>
        CoverFirstPage = 10,

        /// <summary>
        /// プレス印刷(IWD)
        /// </summary>
        PressPrint = 11,

        /// <summary>
        /// プレプリント(IWD)
        /// </summary>
        PrePrint = 12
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
        EcoCollectSamePage = 6,

        /// <summary>
        /// 2か所
        /// </summary>
        Pin2 = 7,

        /// <summary>
        /// 4か所
        /// </summary>
        Pin4 = 8,

        /// <summary>
        /// 6か所
        /// </summary>
        Pin6 = 9,

        /// <summary>
        /// 左4か所
        /// </summary>
        Pin4Left = 10,

        /// <summary>
        /// 右4か所
        /// </summary>
        Pin4Right = 11,

        /// <summary>
        /// 左上
        /// </summary>
        TopLeft = 12,

        /// <summary>
        /// 左
        /// </summary>
        Left = 13,

        /// <summary>
        /// 中とじ
        /// </summary>
        SaddleStitch = 14,

        /// <summary>
        /// 中とじ（55）
        /// </summary>
        SaddleStitchStaple55 = 15,

        /// <summary>
        /// 中とじ（65）
        /// </summary>
        SaddleStitchStaple65 = 16,

        /// <summary>
        /// 1か所(上)
        /// </summary>
        OneTop = 17,

        /// <summary>
        /// 1か所(下)
        /// </summary>
        OneBottom = 18,

        /// <summary>
        /// 集約のステープル
        /// </summary>
        InsideThumb = 19,

        /// <summary>
        /// ECOステープル
        /// </summary>
        External = 20,

        /// <summary>
        /// 集約のECOステープル
        /// </summary>
        EcoCorner = 21,

        /// <summary>
        /// 追加ステープル
        /// </summary>
        AddonStaple = 22,

        /// <summary>
        /// 辺のステープル
        /// </summary>
        EdgeStaple = 23,

        /// <summary>
        /// コーナーのステープル
        /// </summary>
        CornerStaple = 24,

        /// <summary>
        /// コーナーのステープル(左2か所)
        /// </summary>
        CornerStapleDoubleLeft = 25,

        /// <summary>
        /// コーナーのステープル(右2か所)
        /// </summary>
        CornerStapleDoubleRight = 26,

        /// <summary>
        /// 1か所(斜め)
        /// </summary>
        OnePointInclined = 27,

        /// <summary>
        /// 2か所
        /// </summary>
        TwoPoint = 28,

        /// <summary>
        /// 2か所(斜め)
        /// </summary>
        TwoPointInclined = 29,

        /// <summary>
        /// 2か所(平行)
        /// </summary>
        TwoPointParallel = 30,

        /// <summary>
        /// 2か所(補助の平行)
        /// </summary>
        TwoPointSupplementaryParallel = 31,

        /// <summary>
        /// ステープルする
        /// </summary>
        DtStaple_Staple = 32,

        /// <summary>
        /// 針固定(DFNS)
        /// </summary>
        DtStaple_NeedleFixDFNS = 33,

        /// <summary>
        /// 針固定(PFNA)
        /// </summary>
        DtStaple_NeedleFixPFNA = 34,

        /// <summary>
        /// 針固定(PFNE)
        /// </summary>
        DtStaple_NeedleFixPFNE = 35,

        /// <summary>
        /// 綴じ（補修）
        /// </summary>
        BindingWithMend = 36,

        /// <summary>
        /// 綴じ（ステープル）
        /// </summary>
        BindingWithStaple = 37,

        /// <summary>
        /// 無線綴じ
        /// </summary>
        BOOKBINDING = 38,

        /// <summary>
        /// 無線綴じ断裁
        /// </summary>
        CUTBACK = 39,

        /// <summary>
        /// 丁合
        /// </summary>
        DELICATE = 40,

        /// <summary>
        /// 隅とじ（1時）
        /// </summary>
        DocumentCornerStaple_1_OClock = 41,

        /// <summary>
        /// 隅とじ（3時）
        /// </summary>
        DocumentCornerStaple_3_OClock = 42,

        /// <summary>
        /// 隅とじ（7時）
        /// </summary>
        DocumentCornerStaple_7_OClock = 43,

        /// <summary>
        /// 隅とじ（9時）
        /// </summary>
        DocumentCornerStaple_9_OClock = 44,

        /// <summary>
        /// とじ辺の隅とじ
        /// </summary>
        DtCornerStapleBindingEdge = 45,

        /// <summary>
        /// とじ辺に垂直な隅とじ
        /// </summary>
        DtCornerStaplePerpendicularBindingEdge = 46,

        /// <summary>
        /// 2箇所とじ
        /// </summary>
        DtDualStaple = 47,

        /// <summary>
        /// 2箇所斜め
        /// </summary>
        DualDiagonal = 48,

        /// <summary>
        /// 2箇所縦
        /// </summary>
        DualVertical = 49,

        /// <summary>
        /// プチブック
        /// </summary>
        PETTIBOOK = 50,

        /// <summary>
        /// 中とじ（下）
        /// </summary>
        SaddleDown = 51,

        /// <summary>
        /// 中とじ（上）
        /// </summary>
        SaddleUp = 52,

        /// <summary>
        /// とじ辺の角
        /// </summary>
        SquareOnBound = 53,

        /// <summary>
        /// 横の角
        /// </summary>
        SquareOnLandscape = 54,

        /// <summary>
        /// 縦の角
        /// </summary>
        SquareOnPortrait = 55,

        /// <summary>
        /// 余白にステープル
        /// </summary>
        StapleOnExcessive = 56,

        /// <summary>
        /// 左右の余白にステープル
        /// </summary>
        StapleOnLeftAndRightExcessive = 57,

        /// <summary>
        /// 縦
        /// </summary>
        Vertical = 58,

        /// <summary>
        /// 中綴じ溶着
        /// </summary>
        WELDING_HILLOCK = 59,

        /// <summary>
        /// 原稿の位置設定どおり(出力設定のステープル位置に戻す)
        /// </summary>
        UseOriginalPositionSetting = 60,

        /// <summary>
        /// 2か所(IWD)
        /// </summary>
        Double = 61,

        /// <summary>
        /// セット単位(IWDの章)
        /// </summary>
        SET = 62,

        /// <summary>
        /// シンプル(IWDの章)
        /// </summary>
        SIMPLE = 63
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
        AlwaysTwoPage = 2,

        /// <summary>
        /// 印刷しない
        /// </summary>
        NonPrint = 3,

        /// <summary>
        /// 挿入紙
        /// </summary>
        Insertion = 4,

        /// <summary>
        /// 表面で終わる(IWD)
        /// </summary>
        FrontSide = 5,

        /// <summary>
        /// 裏面で終わる(IWD)
        /// </summary>
        BackSide = 6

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
        DualBottom = 8,

        /// <summary>
        /// 中央上
        /// </summary>
        CenterTop = 9,

        /// <summary>
        /// 中央下
        /// </summary>
        CenterBottom = 10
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
        /// 指定なし
        /// </summary>
        None = 0,

        /// <summary>
        /// Application mode
        /// </summary>
        ApplicationMode = 1,

        /// <summary>
        /// Driver mode
        /// </summary>
        DriverMode = 2,

        /// <summary>
        /// PC印刷（表紙・合紙・タブ紙・ステープルなし、モノクロ）
        /// </summary>
        PCPrint = 3,

        /// <summary>
        /// モノクロ印刷（ページ・章の色モードを反映）
        /// </summary>
        Monochrome = 4,

        /// <summary>
        /// 印刷
        /// </summary>
        PRINT = 5,

        /// <summary>
        /// 製本
        /// </summary>
        Booklet = 6,

        /// <summary>
        /// 束
        /// </summary>
        Bundle = 7,

        /// <summary>
        /// コンプリート原稿出力
        /// </summary>
        CompleteManuscript = 8,

        /// <summary>
        /// 両面回転
        /// </summary>
        DT_PRINT_MODE_DUPLEX_ROTATION = 9,

        /// <summary>
        /// インテリジェント印刷でない
        /// </summary>
        NotIntelligentPrint_1 = 10,

        /// <summary>
        /// モバイル
        /// </summary>
        kPrintMode_Mobile = 11,

        /// <summary>
        /// 簡易(IWD変換時の面付け計算)
        /// </summary>
        Simple = 12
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
        /// 中央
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
        Cyan = 6,

        /// <summary>
        /// KCR/白
        /// </summary>
        KcrWhite = 7,

        /// <summary>
        /// Cグレー/白
        /// </summary>
        CgrayWhite = 8,

        /// <summary>
        /// B/白
        /// </summary>
        BWhite = 9,

        /// <summary>
        /// KCR/Cグレー
        /// </summary>
        KcrCgray = 10,

        /// <summary>
        /// B/Cグレー
        /// </summary>
        BCgray = 11,

        /// <summary>
        /// B/KCR
        /// </summary>
        BKcr = 12,

        /// <summary>
        /// 赤と黒
        /// </summary>
        RedBlack = 13,

        /// <summary>
        /// 青と黒
        /// </summary>
        BlueBlack = 14,

        /// <summary>
        /// 青と赤
        /// </summary>
        BlueRed = 15,

        /// <summary>
        /// カスタムカラー
        /// </summary>
        CustomColor = 16,

        /// <summary>
        /// グレースケールと赤
        /// </summary>
        GrayScaleRed = 17,

        /// <summary>
        /// 青とグレースケール
        /// </summary>
        BlueGrayScale = 18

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
        FitPaper = 3,

        /// <summary>
        /// 並べて表示(IWD)
        /// </summary>
        CDtTiling = 4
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
        FirstPageOnly = 1,

        /// <summary>
        /// 印刷しない
        /// </summary>
        NonPrint = 2,

        /// <summary>
        /// 裏面から(IWD)
        /// </summary>
        BackSide = 3
    }
}
