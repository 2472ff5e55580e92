/// <summary>
/// The Binder common
/// </summary>
namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// 選択肢（オルタナティブ）の種類。印刷設定の各項目で選べる値の一覧を取得・更新通知するときに使う。
    /// </summary>
    public enum DtAlternativeKind
    {
        /// <summary>文書ページヘッダー</summary>
        DocumentPageHeader,

        /// <summary>文書ページフッター</summary>
        DocumentPageFooter,

        /// <summary>印刷ページヘッダー</summary>
        PrintPageHeader,

        /// <summary>印刷ページフッター</summary>
        PrintPageFooter,

        /// <summary>文書ヘッダー</summary>
        DocumentHeader,

        /// <summary>文書フッター</summary>
        DocumentFooter,

        /// <summary>マクロ</summary>
        NeutralMacro,

        /// <summary>ページ番号書式</summary>
        PageNumberFormat,

        /// <summary>チャプター番号書式</summary>
        ChapterNumberFormat,

        /// <summary>チャプター内ページ番号書式</summary>
        ChaperInPageNumberFormat,

        /// <summary>スタンプ</summary>
        Stamp,

        /// <summary>選択可能な印刷指示設定のスタンプ</summary>
        SelectableStamp,

        /// <summary>スタンプ枠</summary>
        StampEnclosure,

        /// <summary>フォント</summary>
        Font,

        /// <summary>フォントサイズ</summary>
        FontSize,

        /// <summary>フォントの色</summary>
        FontColor,

        /// <summary>インデックス紙の文字揃え</summary>
        IndexTabPrintAlignment,

        /// <summary>目次ヘッダー表記</summary>
        ContentsHeaderSign,

        /// <summary>目次ページ番号体系</summary>
        ContentsPageNumbering,

        /// <summary>目次リードライン</summary>
        ContentsLeadLine,

        /// <summary>パンチ</summary>
        HolePunch,

        /// <summary>ステープル位置</summary>
        StaplePosition,

        /// <summary>最大折り枚数</summary>
        MAX_FOLDING_NUMBER,

        /// <summary>オフセット可能な最大部数</summary>
        MAX_NUM_OF_COPY_FOR_OFFSET,

        /// <summary>用紙サイズ</summary>
        PaperSize,

        /// <summary>用紙方向</summary>
        PaperOrient,

        /// <summary>ページレイアウト</summary>
        PageLayout,

        /// <summary>ページレイアウト順序</summary>
        PageLayoutOrder,

        /// <summary>チャプター終端</summary>
        ChapterEnd,

        /// <summary>カラーモード</summary>
        ColorMode,

        /// <summary>2色の組み合わせ</summary>
        TwoToneColorCombinations,

        /// <summary>印刷形式</summary>
        PrintStyle,

        /// <summary>とじ位置</summary>
        BindingLocation,

        /// <summary>ステープル</summary>
        Staple,

        /// <summary>折り</summary>
        Folding,

        /// <summary>折りパターン</summary>
        FoldPattern,

        /// <summary>製本の種類</summary>
        BookletType,

        /// <summary>開き方向</summary>
        BookOpening,

        /// <summary>給紙トレイ</summary>
        PaperSource,

        /// <summary>表紙の給紙トレイ</summary>
        FrontCoverSource,

        /// <summary>挿入紙の給紙トレイ</summary>
        InsertedSheetSource,

        /// <summary>裏表紙の給紙トレイ</summary>
        BackCoverSource,

        /// <summary>出力方法</summary>
        OutputMethod,

        /// <summary>排紙先</summary>
        OutputBin,

        /// <summary>排紙面</summary>
        FaceUpDown,

        /// <summary>境界線</summary>
        Borderline,

        /// <summary>原稿の配置</summary>
        ManuscriptArrange,

        /// <summary>穴あけ(穴数)</summary>
        Hole,

        /// <summary>パンチモード</summary>
        ModePunch,

        /// <summary>機械設定</summary>
        MachineSetting,

        /// <summary>解像度</summary>
        Resolution,

        /// <summary>合紙</summary>
        SlipSheet,

        /// <summary>区切りページ</summary>
        SeparatePage,

        /// <summary>後処理の種類</summary>
        PostProcType,

        /// <summary>部揃え</summary>
        CopySetShaping,

        /// <summary>部揃え(中折り)</summary>
        CopySetShapingSaddleFold,

        /// <summary>搬入・搬出</summary>
        CarryInOut,

        /// <summary>セット方向</summary>
        SetDirectionInfo,

        /// <summary>用紙カット</summary>
        PaperCut,

        /// <summary>スムージング</summary>
        Smoothing,

        /// <summary>自動回転</summary>
        AutoRotate,

        /// <summary>ソート</summary>
        Collate,

        /// <summary>一括印刷</summary>
        CollectivePrint,

        /// <summary>用紙種類</summary>
        MediaType,

        /// <summary>開き方向</summary>
        OpenTable,

        /// <summary>断裁</summary>
        Trimming,

        /// <summary>大判用紙</summary>
        LargeForm,

        /// <summary>用紙サイズ定義</summary>
        PaperSizeDefinition,

        /// <summary>印刷サイズ設定方法</summary>
        PrintSizeSettingType,

        /// <summary>ページ余白</summary>
        PageMargin,

        /// <summary>タブ紙の書式</summary>
        TabPaperFormat,

        /// <summary>タブ紙の給紙</summary>
        TabPaperSource,

        /// <summary>タブ紙の順序</summary>
        TabPaperOrder,

        /// <summary>タブ紙の種類</summary>
        TabPaperType,

        /// <summary>タブ紙の色</summary>
        TabPaperColor,

        /// <summary>タブ紙の向き</summary>
        TabPaperDirection,

        /// <summary>タブ文字のページ書式</summary>
        TabTextPageFormat,

        /// <summary>チャプターのページレイアウト</summary>
        ChapterPageLayout,

        /// <summary>ページのページレイアウト</summary>
        PagePageLayout,

        /// <summary>見開きコピーの範囲</summary>
        OutlookCopyRange,

        /// <summary>シフト(オフセット・回転)</summary>
        Shift2,

        /// <summary>余白(インチ)の初期値 長辺</summary>
        FreeSpaceUnitInchInitialValueLongEdge,

        /// <summary>余白(インチ)の初期値 短辺</summary>
        FreeSpaceUnitInchInitialValueShortEdge,

        /// <summary>未定義</summary>
        Undefined,
    }
}
