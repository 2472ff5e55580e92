/// <summary>
/// The Binder common
/// </summary>
namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// カラーモードの属性
    /// </summary>
    public enum DtColorMode
    {
        /// <summary>
        /// カラー
        /// </summary>
        Color = 1,

        /// <summary>
        /// 白黒
        /// </summary>
        Monochrome = 2,

        /// <summary>
        /// 2色
        /// </summary>
        TwoTone = 4,

        /// <summary>
        /// 自動
        /// </summary>
        Auto = 3,

        /// <summary>
        /// 2色/カラー自動
        /// </summary>
        TwoToneAndColor = 5,

        /// <summary>
        /// 対象外
        /// </summary>
        NA = 6,

        /// <summary>
        /// 黒のモノクロ
        /// </summary>
        blackMonochrome = 7,

        /// <summary>
        /// ECOモノクロ
        /// </summary>
        DtColorMode_EcoMono = 8,

        /// <summary>
        /// 文書の設定に従う(IWD)
        /// </summary>
        CDtDocument = 9,

        /// <summary>
        /// 個別 (Separate: the page colour mode command is then disabled)
        /// </summary>
        PageChange = 10
    }

    /// <summary>
    /// 印刷可能領域に合わせるかの属性
    /// </summary>
    public enum DtFitPrintableArea
    {
        /// <summary>
        /// 合わせない
        /// </summary>
        Off = 0,

        /// <summary>
        /// 合わせる
        /// </summary>
        On = 1
    }

    /// <summary>
    /// 製本の種類の属性
    /// </summary>
    public enum DtBookletType
    {
        /// <summary>
        /// 製本しない
        /// </summary>
        None = 0,

        /// <summary>
        /// 中とじ
        /// </summary>
        SaddleStitch = 1,

        /// <summary>
        /// 中折り
        /// </summary>
        Fold = 2
    }

    /// <summary>
    /// インデックス紙の種類の属性（値はデバイスのインデックス紙種別）
    /// </summary>
    public enum DtIndexTabType
    {
        /// <summary>
        /// 標準
        /// </summary>
        Standard = 0
    }

    /// <summary>
    /// 章末処理の属性
    /// </summary>
    public enum DtChapterEnd
    {
        /// <summary>
        /// 章末処理しない
        /// </summary>
        No = 0,

        /// <summary>
        /// 章末で改紙する
        /// </summary>
        Yes = 1,

        /// <summary>
        /// 面付けのみ改める
        /// </summary>
        LayoutOnly = 2,

        /// <summary>
        /// 次の用紙から(IWDの章分割)
        /// </summary>
        NextSheet = 3,

        /// <summary>
        /// 章ごと(IWD)
        /// </summary>
        Chapter = 4,

        /// <summary>
        /// 半章(両面印刷時の章区切り、IWD)
        /// </summary>
        HalfChapter = 5,

        /// <summary>
        /// 挿入しない(IWD)
        /// </summary>
        NotInsert = 6
    }

    /// <summary>
    /// ヘッダ・フッタのページの数え方
    /// </summary>
    public enum DtHeaderFooterCountMode
    {
        /// <summary>
        /// すべてのページを数える
        /// </summary>
        AllPage = 0,

        /// <summary>
        /// 先頭ページを数えない
        /// </summary>
        SkipFirstPage = 1,

        /// <summary>
        /// 本文のみ数える
        /// </summary>
        OnlyBody = 2
    }

    /// <summary>
    /// 製本時の原稿位置調整の属性
    /// </summary>
    public enum DtBookletManuscriptAdjustment
    {
        /// <summary>
        /// 調整しない
        /// </summary>
        Off = 0,

        /// <summary>
        /// とじ位置へ寄せる
        /// </summary>
        MoveToBindingPosition = 1,

        /// <summary>
        /// 用紙に合わせる
        /// </summary>
        Fit = 2,

        /// <summary>
        /// 中央
        /// </summary>
        CENTER = 3
    }

    /// <summary>
    /// 製本の印刷方法の属性
    /// </summary>
    public enum DtBookletPrintMethod
    {
        /// <summary>
        /// 全ページを一度に
        /// </summary>
        AllPagesAtOnce = 0,

        /// <summary>
        /// 分冊して
        /// </summary>
        DivideIntoSets = 1,

        /// <summary>
        /// 二重化なし(小冊子の印刷方法、IWD)
        /// </summary>
        WithoutDoubling = 2
    }

    /// <summary>
    /// 原稿位置調整の属性
    /// </summary>
    public enum DtManuscriptAdjustment
    {
        /// <summary>
        /// 調整しない
        /// </summary>
        Off = 0,

        /// <summary>
        /// 調整する
        /// </summary>
        On = 1
    }

    /// <summary>
    /// 表紙・裏表紙の印刷モードの属性
    /// </summary>
    public enum DtCoverPrintMode
    {
        /// <summary>
        /// 印刷しない
        /// </summary>
        No = 0,

        /// <summary>
        /// 印刷する
        /// </summary>
        Yes = 1,

        /// <summary>
        /// 原稿を印刷する
        /// </summary>
        Manuscript = 2
    }

    /// <summary>
    /// 合紙の印刷モードの属性
    /// </summary>
    public enum DtInsertSheetPrintMode
    {
        /// <summary>
        /// 印刷しない
        /// </summary>
        No = 0,

        /// <summary>
        /// 印刷する
        /// </summary>
        Yes = 1,

        /// <summary>
        /// 原稿を印刷する
        /// </summary>
        Manuscript = 2
    }

    /// <summary>
    /// 折りパターンの属性
    /// </summary>
    public enum DtFoldPattern
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        None = 0,

        /// <summary>
        /// 表左
        /// </summary>
        FrontLeft = 1,

        /// <summary>
        /// 表右
        /// </summary>
        FrontRight = 2,

        /// <summary>
        /// 表裏
        /// </summary>
        FrontBack = 3,

        /// <summary>
        /// その他
        /// </summary>
        Other = 4,

        /// <summary>
        /// 三つ巻き折り（L）
        /// </summary>
        TripleRollFoldingL = 5,

        /// <summary>
        /// 三つ巻き折り（R）
        /// </summary>
        TripleRollFoldingR = 6,

        /// <summary>
        /// 三つ巻き折り（Z）
        /// </summary>
        TripleRollFoldingZ = 7,

        /// <summary>
        /// 三つ巻き折り（W）
        /// </summary>
        TripleRollFoldingW = 8,

        /// <summary>
        /// 自動
        /// </summary>
        Auto = 9
    }

    /// <summary>
    /// 排紙面の属性
    /// </summary>
    public enum DtFaceUpDown
    {
        /// <summary>
        /// フェイスアップ
        /// </summary>
        FaceUp = 0,

        /// <summary>
        /// フェイスダウン
        /// </summary>
        FaceDown = 1,

        /// <summary>
        /// 交互
        /// </summary>
        Alternate = 2,

        /// <summary>
        /// すべての部
        /// </summary>
        AllCopy = 3,

        /// <summary>
        /// 表紙の部
        /// </summary>
        CoverCopy = 4,

        /// <summary>
        /// 挿入紙の部
        /// </summary>
        InsertionCopy = 5
    }

    /// <summary>
    /// 原稿配置の属性
    /// </summary>
    public enum DtManuscriptArrange
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        None = 0,

        /// <summary>
        /// 中央
        /// </summary>
        Center = 1,

        /// <summary>
        /// 左上
        /// </summary>
        LeftTop = 2,

        /// <summary>
        /// 中央上
        /// </summary>
        CenterTop = 3,

        /// <summary>
        /// 右上
        /// </summary>
        RightTop = 4,

        /// <summary>
        /// 左中央
        /// </summary>
        LeftCenter = 5,

        /// <summary>
        /// 右中央
        /// </summary>
        RightCenter = 6,

        /// <summary>
        /// 左下
        /// </summary>
        LeftBottom = 7,

        /// <summary>
        /// 中央下
        /// </summary>
        CenterBottom = 8,

        /// <summary>
        /// 右下
        /// </summary>
        RightBottom = 9,

        /// <summary>
        /// 等倍（印刷エリアに合わせない）
        /// </summary>
        AutoAdjustPageLayout = 10,

        /// <summary>
        /// 任意調整（原稿配置オフセットで配置する）
        /// </summary>
        Custom = 11,

        /// <summary>
        /// 複写(IWDの章配置)
        /// </summary>
        Replicate = 12,

        /// <summary>
        /// 重ね合わせ(IWDの章配置)
        /// </summary>
        Overlay = 13,

        /// <summary>
        /// トンボ(IWDの章配置)
        /// </summary>
        Cutmark = 14,

        /// <summary>
        /// 十字トンボ(IWDの章配置)
        /// </summary>
        Crossmark = 15,

        /// <summary>
        /// 右方向(IWDの章配置)
        /// </summary>
        RightDirection = 16,

        /// <summary>
        /// 下方向(IWDの章配置)
        /// </summary>
        DownDirection = 17,

        /// <summary>
        /// 左方向(IWDの章配置)
        /// </summary>
        LeftDirection = 18,

        /// <summary>
        /// 上方向(IWDの章配置)
        /// </summary>
        UpDirection = 19
    }

    /// <summary>
    /// 境界線の属性
    /// </summary>
    public enum DtBorderline
    {
        /// <summary>
        /// なし
        /// </summary>
        None = 0,

        /// <summary>
        /// 細い実線
        /// </summary>
        SolidThin = 1,

        /// <summary>
        /// 太い実線
        /// </summary>
        SolidThick = 2,

        /// <summary>
        /// 点線
        /// </summary>
        NormalDottedLine = 3,

        /// <summary>
        /// トンボ（実線）
        /// </summary>
        CropMarksSolidLine = 4,

        /// <summary>
        /// 観音折り（折り線）
        /// </summary>
        BellyFoldFold = 5,

        /// <summary>
        /// 観音折り（断裁線）
        /// </summary>
        BellyFoldCut = 6,

        /// <summary>
        /// A3 Z折り窓付き（折り線）
        /// </summary>
        A3ZWindowedFold = 7,

        /// <summary>
        /// A3 Z折り窓付き（断裁線）
        /// </summary>
        A3ZWindowedCut = 8,

        /// <summary>
        /// A4 Z折り窓付き（折り線）
        /// </summary>
        A4ZWindowedFold = 9,

        /// <summary>
        /// A4 Z折り窓付き（断裁線）
        /// </summary>
        A4ZWindowedCut = 10,

        /// <summary>
        /// 観音製本
        /// </summary>
        BellyBinding = 11,

        /// <summary>
        /// 観音製本（挿入紙）
        /// </summary>
        BellyBindingInsertion = 12,

        /// <summary>
        /// 実線（標準）
        /// </summary>
        NormalSingleLine = 13,

        /// <summary>
        /// 破線
        /// </summary>
        NormalDash2Line = 14,

        /// <summary>
        /// 一点鎖線
        /// </summary>
        NormalDashDotLine = 15,

        /// <summary>
        /// 二点鎖線
        /// </summary>
        NormalDashDotDotLine = 16,

        /// <summary>
        /// 破線(細、IWD)
        /// </summary>
        DashedThin = 17,

        /// <summary>
        /// 破線(太、IWD)
        /// </summary>
        DashedThick = 18,

        /// <summary>
        /// 点線(細、IWD)
        /// </summary>
        DottedThin = 19,

        /// <summary>
        /// 点線(太、IWD)
        /// </summary>
        DottedThick = 20,

        /// <summary>
        /// 二重線(細、IWD)
        /// </summary>
        DoubleThin = 21,

        /// <summary>
        /// 二重線(太、IWD)
        /// </summary>
        DoubleThick = 22,

        /// <summary>
        /// 全枠(IWDの章の枠)
        /// </summary>
        FULL1 = 23,

        /// <summary>
        /// 横線1(IWDの章の枠)
        /// </summary>
        HORI1 = 24,

        /// <summary>
        /// 縦線1(IWDの章の枠)
        /// </summary>
        VERT1 = 25,

        /// <summary>
        /// 上下枠(IWDの章の枠)
        /// </summary>
        TBOX1 = 26,

        /// <summary>
        /// 縦向き枠(IWDの章の枠)
        /// </summary>
        PORT1 = 27,

        /// <summary>
        /// 全体枠(IWDの章の枠)
        /// </summary>
        TTAL1 = 28,

        /// <summary>
        /// 縦線2(IWDの章の枠)
        /// </summary>
        VERT2 = 29,

        /// <summary>
        /// 横線2(IWDの章の枠)
        /// </summary>
        HORI2 = 30
    }

    /// <summary>
    /// 拡張用紙サイズ（値は DtPaperSize の拡張用紙と同じ）
    /// </summary>
    public enum DtExtendedPaper
    {
        /// <summary>
        /// 往復はがき
        /// </summary>
        ExtendedPaperFourSidedPostcard = DtPaperSize.ExtendedPaperFourSidedPostcard,

        /// <summary>
        /// SRA3
        /// </summary>
        ExtendedPaperSRA3 = DtPaperSize.ExtendedPaperSRA3,

        /// <summary>
        /// 12x18
        /// </summary>
        ExtendedPaper12X18 = DtPaperSize.ExtendedPaper12X18,

        /// <summary>
        /// 13x19
        /// </summary>
        ExtendedPaper13X19 = DtPaperSize.ExtendedPaper13X19
    }
}
