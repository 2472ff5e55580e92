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
    }
}
