/*
 * Lists the keys that tie each bound setting to its control, first the property panel settings and
 * then the dialog, ribbon and view controls named by each member's prefix. No member has an
 * explicit value, so each member's number is its position counted from zero. Adding or removing a
 * member renumbers every member after it. The leading block without prefixes names print and paper
 * settings by topic, and later members carry a Dialog or View prefix naming their screen and
 * control. Any stored or serialised number of this enum depends on this order staying fixed.
 */
using System;

namespace Selnevel.elroVo.Editor.Binder.Editor
{
    /// <summary>用紙設定 プロパティパネル・コンボボックス連携鍵</summary>
    public enum DtBindingSourceKey
    {
        /// <summary>
        /// PaperSize comes first, so it has the value 0, which is also what
        /// default(DtBindingSourceKey) yields; a field of this type that was never assigned reads
        /// as PaperSize, not as a separate "no key" value.
        /// </summary>
        PaperSize,
        PaperOrient,
        PageLayout,
        PageLayoutOrder,
        /// <summary>
        /// The Obsolete attribute makes every reference to FitPrintableArea produce a compiler
        /// warning, but the member stays declared. Keeping it holds its value at 4, so ChapterEnd
        /// stays at 5 and every later number stays where it is.
        /// </summary>
        [Obsolete("【v4.3】FitPrintableAreaは未使用になる予定です")]
        FitPrintableArea,
        /// <summary>
        /// ChapterEnd is 5, PrintMode 6 and ColorMode 7. The attribute on FitPrintableArea takes no
        /// value, so each number comes from counting members, not attributes.
        /// </summary>
        ChapterEnd,
        PrintMode,
        ColorMode,
        TwoToneColorCombinations,
        PreviewWithColorMode,
        PrintStyle,
        BindingLocation,
        /// <summary>
        /// Staple is 12 and StaplePosition 13, and Fold is 15 and FoldPattern 16; each such pair is
        /// two separate keys with consecutive values, not one key with a sub-value.
        /// </summary>
        Staple,
        StaplePosition,
        HolePunch,
        Fold,
        /// <summary>
        /// BookletType and BookOpening are 17 and 18; the BookletDetailDialog_ keys further down
        /// are separate members with their own values.
        /// </summary>
        FoldPattern,
        BookletType,
        BookOpening,
        /// <summary>
        /// OutputMethod, OutputOffset and OutputRotate take 19, 20 and 21, and
        /// NumberOfCopiesForOffset follows at 22.
        /// </summary>
        OutputMethod,
        OutputOffset,
        OutputRotate,
        NumberOfCopiesForOffset,
        /// <summary>
        /// PaperSource is 23, and FrontCover, BackCover, TabPaper and InsertedSheet follow at 24 to
        /// 27. The DecorationDialog_ members further down are separate keys with their own values,
        /// even where the topic overlaps.
        /// </summary>
        PaperSource,
        FrontCover,
        BackCover,
        TabPaper,
        InsertedSheet,
        SecurityPrint,
        /// <summary>
        /// PrintPgaeHeaderFooter, PrintPgaeHeader and PrintPgaeFooter are 29, 30 and 31, and the
        /// ManuscriptPgae trio below them is 32 to 34. Code must refer to them with exactly these
        /// spellings, and they are different members from the PrintPage and DocumentPage Mode keys
        /// at 45 to 48.
        /// </summary>
        PrintPgaeHeaderFooter,
        PrintPgaeHeader,
        PrintPgaeFooter,
        ManuscriptPgaeHeaderFooter,
        ManuscriptPgaeHeader,
        ManuscriptPgaeFooter,
        Stamp,
        /// <summary>
        /// The IsUse block runs from IsUsePaperSettings at 36 to IsUseInsertSheet at 42. IsUseStamp
        /// sits apart at 49, and more IsUse members come near the end, so a range test from
        /// IsUsePaperSettings to IsUseInsertSheet covers neither.
        /// </summary>
        IsUsePaperSettings,
        IsUsePageLayout,
        IsUsePrintStyle,
        IsUseColorMode,
        IsUseStaple,
        IsUsePaperSource,
        IsUseInsertSheet,
        /// <summary>
        /// InsertTab (43) and InsertedSheetPrintMode (44) come after the IsUse block, not beside
        /// InsertedSheet at 27, so ordering by value does not group members by topic.
        /// </summary>
        InsertTab,
        InsertedSheetPrintMode,
        /// <summary>
        /// PrintPageHeaderFooterMode and PrintPageHeaderFooterCountMode are 45 and 46, and
        /// DocumentPageHeaderFooterMode and DocumentPageHeaderFooterCountMode are 47 and 48; each
        /// Mode key is followed directly by its CountMode key.
        /// </summary>
        PrintPageHeaderFooterMode,
        PrintPageHeaderFooterCountMode,
        DocumentPageHeaderFooterMode,
        DocumentPageHeaderFooterCountMode,
        /// <summary>
        /// IsUseStamp (49) and PrintPageStamp (50) sit here, away from Stamp at 35, so the stamp
        /// keys do not form one contiguous range of values.
        /// </summary>
        IsUseStamp,
        PrintPageStamp,
        /// <summary>
        /// HeaderFooterCustomSettings is 51, the last member before the dialog-prefixed ones;
        /// BindingMarginSettingsDialog_ManuscriptAdjustmentData after it is 52. New members added
        /// at the end of the enum leave every existing value unchanged.
        /// </summary>
        HeaderFooterCustomSettings,
        /// <summary>製本余白設定ダイアログのオリジナル原稿調整データコンボボックス</summary>
        BindingMarginSettingsDialog_ManuscriptAdjustmentData,
        /// <summary>出力設定ダイアログのOutputBinコンボボックス</summary>
        OutputSettingsDialog_OutputBin,
        /// <summary>出力設定ダイアログのFaceUpDownコンボボックス</summary>
        OutputSettingsDialog_FaceUpDown,
        /// <summary>小冊子機能(詳細)ダイアログの小冊子設定範囲コンボボックス</summary>
        BookletDetailDialog_IsBindingMargin,
        /// <summary>小冊子機能(詳細)ダイアログの中綴印刷方式コンボボックス</summary>
        BookletDetailDialog_BookletPrintMethod,
        /// <summary>装飾ダイアログの表紙給紙ビンコンボボックス</summary>
        DecorationDialog_FrontCoverSource,
        /// <summary>装飾ダイアログの挿入紙給紙ビンコンボボックス</summary>
        DecorationDialog_InsertedSheetSource,
        /// <summary>装飾ダイアログの裏表紙給紙ビンコンボボックス</summary>
        DecorationDialog_BackCoverSource,
        /// <summary>装飾ダイアログのタブ紙給紙ビンコンボボックス</summary>
        DecorationDialog_TabPaperSource,
        /// <summary>装飾ダイアログのタブ紙用紙コンボボックス</summary>
        DecorationDialog_TabPaperFormat,
        /// <summary>装飾ダイアログのタブ印刷順コンボボックス</summary>
        DecorationDialog_TabPaperOrder,
        /// <summary>装飾ダイアログのタブ印刷形式コンボボックス</summary>
        DecorationDialog_TabPaperType,
        /// <summary>装飾ダイアログの章名印刷チェックボックス</summary>
        DecorationDialog_IsPrintChapterName,
        /// <summary>装飾ダイアログのタブ印字位置コンボボックス</summary>
        DecorationDialog_TabPrintAlignment,
        /// <summary>装飾ダイアログのタブ紙フォントコンボボックス</summary>
        DecorationDialog_FontName,
        /// <summary>装飾ダイアログのタブ紙フォントサイズコンボボックス</summary>
        DecorationDialog_FontSize,
        /// <summary>装飾ダイアログのタブ紙フォント色コンボボックス</summary>
        DecorationDialog_FontColor,
        /// <summary>装飾ダイアログの印刷順コンボボックス</summary>
        DecorationDialog_PaperOrder,
        /// <summary>装飾ダイアログの表紙印刷指定チェックボックス</summary>
        DecorationDialog_IsFrontCoverPrint,
        /// <summary>装飾ダイアログの裏表紙印刷指定チェックボックス</summary>
        DecorationDialog_IsBackCoverPrint,
        /// <summary>装飾ダイアログの挿入紙印刷指定チェックボックス</summary>
        DecorationDialog_IsInsertedSheetPrint,
        /// <summary>ヘッダ/フッタ設定(詳細)ダイアログのヘッダ/フッタ印字対象コンボボックス</summary>
        HeaderFooterDetailDialog_HeaderFooterSettingMethod,
        /// <summary>ヘッダ/フッタ設定(詳細)ダイアログのヘッダ/フッタ対象コンボボックス</summary>
        HeaderFooterDetailDialog_HeaderFooterChapterList,
        /// <summary>ヘッダ/フッタ設定(詳細)ダイアログのヘッダ左テキストコンボボックス</summary>
        HeaderFooterDetailDialog_HeaderLeftText,
        /// <summary>ヘッダ/フッタ設定(詳細)ダイアログのヘッダ中央テキストコンボボックス</summary>
        HeaderFooterDetailDialog_HeaderCenterText,
        /// <summary>ヘッダ/フッタ設定(詳細)ダイアログのヘッダ右テキストコンボボックス</summary>
        HeaderFooterDetailDialog_HeaderRightText,
        /// <summary>ヘッダ/フッタ設定(詳細)ダイアログのフッタ左テキストコンボボックス</summary>
        HeaderFooterDetailDialog_FooterLeftText,
        /// <summary>ヘッダ/フッタ設定(詳細)ダイアログのフッタ中央テキストコンボボックス</summary>
        HeaderFooterDetailDialog_FooterCenterText,
        /// <summary>ヘッダ/フッタ設定(詳細)ダイアログのフッタ右テキストコンボボックス</summary>
        HeaderFooterDetailDialog_FooterRightText,
        /// <summary>ヘッダ/フッタ設定(詳細)ダイアログの先頭ページコンボボックス</summary>
        HeaderFooterDetailDialog_HeaderFooterTopPage,
        /// <summary>ヘッダ/フッタ設定(詳細)ダイアログの末尾ページテキストボックス</summary>
        HeaderFooterDetailDialog_HeaderFooterEndPage,
        /// <summary>ヘッダ/フッタ設定(詳細)ダイアログの開始章先頭ページコンボボックス</summary>
        HeaderFooterDetailDialog_HeaderFooterChapterTopPage,
        /// <summary>ヘッダ/フッタ設定(詳細)ダイアログの両面時のページコンボボックス</summary>
        HeaderFooterDetailDialog_HeaderFooterTwoSidePage,
        /// <summary>ヘッダ/フッタ設定(詳細)ダイアログのページ番号を付けないコンボボックス</summary>
        HeaderFooterDetailDialog_HeaderFooterObjectionPage,
        /// <summary>ヘッダ/フッタ設定(フォント設定)ダイアログのフォントコンボボックス</summary>
        HeaderFooterFontDialog_FontName,
        /// <summary>ヘッダ/フッタ設定(フォント設定)ダイアログのフォントサイズコンボボックス</summary>
        HeaderFooterFontDialog_FontSize,
        /// <summary>ヘッダ/フッタ設定(フォント設定)ダイアログの太字チェックボックス</summary>
        HeaderFooterFontDialog_FontStyleBold,
        /// <summary>ヘッダ/フッタ設定(フォント設定)ダイアログの斜体チェックボックス</summary>
        HeaderFooterFontDialog_FontStyleItalic,
        /// <summary>ヘッダ/フッタ設定(フォント設定)ダイアログのフォント色コンボボックス</summary>
        HeaderFooterFontDialog_FontColor,
        /// <summary>ヘッダ/フッタ設定(ページ番号詳細)ダイアログのページ番号開始ページチェックボックス</summary>
        HeaderFooterPageNoDetailDialog_IsStartPage,
        /// <summary>ヘッダ/フッタ設定(ページ番号詳細)ダイアログのページ番号開始ページ番号テキストボックス</summary>
        HeaderFooterPageNoDetailDialog_IsStartPageNo,
        /// <summary>ヘッダ/フッタ設定(ページ番号詳細)ダイアログの章名開始ページチェックボックス</summary>
        HeaderFooterPageNoDetailDialog_IsStartChapter,
        /// <summary>ヘッダ/フッタ設定(ページ番号詳細)ダイアログの章名開始ページ番号テキストボックス</summary>
        HeaderFooterPageNoDetailDialog_IsStartChapterNo,
        /// <summary>ヘッダ/フッタ設定(ページ番号詳細)ダイアログの章名開始ページページ番号テキストボックス</summary>
        HeaderFooterPageNoDetailDialog_IsStartChapterPageNo,
        /// <summary>ヘッダ/フッタ設定(ページ番号詳細)ダイアログのページ番号書式パターンコンボボックス</summary>
        HeaderFooterPageNoDetailDialog_PageNoFormat,
        /// <summary>ヘッダ/フッタ設定(ページ番号詳細)ダイアログの章名書式パターンコンボボックス</summary>
        HeaderFooterPageNoDetailDialog_ChapterNoFormat,
        /// <summary>ヘッダ/フッタ設定(ページ番号詳細)ダイアログの章ページ番号書式パターンコンボボックス</summary>
        HeaderFooterPageNoDetailDialog_ChapterPageNoFormat,
        /// <summary>スタンプ選択ダイアログの選択可能な一覧リストボックス</summary>
        SelectStampDialog_SelectableStampList,
        /// <summary>スタンプ選択ダイアログの選択した一覧リストボックス</summary>
        SelectStampDialog_SelectedStampList,
        /// <summary>スタンプ追加ダイアログのスタンプフォントコンボボックス</summary>
        MakeStampDialog_FontName,
        /// <summary>スタンプ追加ダイアログのスタンプフォント色コンボボックス</summary>
        MakeStampDialog_FontColor,
        /// <summary>スタンプ追加ダイアログのスタンプ名テキストボックス</summary>
        MakeStampDialog_StampName,
        /// <summary>スタンプ追加ダイアログのスタンプ文字列テキストボックス</summary>
        MakeStampDialog_StampText,
        /// <summary>スタンプ追加ダイアログの中抜きチェックボックス</summary>
        MakeStampDialog_Encircle,
        /// <summary>スタンプ追加ダイアログのスタンプ画像設定タイプラジオボタン</summary>
        MakeStampDialog_StampType,
        /// <summary>スタンプ追加ダイアログのスタンプ画像拡大縮小タイプラジオボタン</summary>
        MakeStampDialog_ImageScaling,
        /// <summary>スタンプ追加ダイアログのスタンプ画像角度タイプラジオボタン</summary>
        MakeStampDialog_AngleType,
        /// <summary>スタンプ追加ダイアログのスタンプ画像ファイル名テキストボックス</summary>
        MakeStampDialog_ImageFileName,
        /// <summary>スタンプ追加ダイアログのスタンプフォント太字チェックボックス</summary>
        MakeStampDialog_FontStyleBold,
        /// <summary>スタンプ追加ダイアログのスタンプフォント斜字チェックボックス</summary>
        MakeStampDialog_FontStyleItalic,
        /// <summary>リボンビューの印刷テンプレート・リストコンボボックス</summary>
        RibbonView_PrintTemplateList,
        /// <summary>目次設定ダイアログの出力用紙サイズコンボボックス</summary>
        ContentsSettingsDialog_PaperOrient,
        /// <summary>目次設定ダイアログのフォントコンボボックス</summary>
        ContentsSettingsDialog_FontName,
        /// <summary>目次設定ダイアログのフォントサイズコンボボックス</summary>
        ContentsSettingsDialog_FontSize,
        /// <summary>目次設定ダイアログのフォント色コンボボックス</summary>
        ContentsSettingsDialog_FontColor,
        /// <summary>目次設定ダイアログのヘッダ／フッタ印刷対象外テキストボックス</summary>
        ContentsSettingsDialog_HeaderFooterInapplicable,
        /// <summary>目次設定ダイアログのヘッダ／フッタ印刷対象外カウントチェックボックス</summary>
        ContentsSettingsDialog_HeaderFooterUncountable,
        /// <summary>目次設定ダイアログのヘッダ記号コンボボックス</summary>
        ContentsSettingsDialog_HeaderSign,
        /// <summary>目次設定ダイアログのページ番号形式コンボボックス</summary>
        ContentsSettingsDialog_PageNumbering,
        /// <summary>目次設定ダイアログのリード線形式コンボボックス</summary>
        ContentsSettingsDialog_LeadLine,
        /// <summary>目次設定ダイアログの印刷章設定コンボボックス</summary>
        ContentsSettingsDialog_ChapterList,
        /// <summary>目次設定ダイアログの目次作成方法コンボボックス</summary>
        ContentsSettingsDialog_Insertion,
        /// <summary>タブ印字位置微調整ダイアログの用紙サイズコンボボックス</summary>
        CustomTabDialog_PaperSize,
        /// <summary>タブ印字位置微調整ダイアログのタブ枚数モードコンボボックス</summary>
        CustomTabDialog_TabCount,
        /// <summary>タブ印字位置微調整ダイアログのタブ印字開始位置テキストボックス</summary>
        CustomTabDialog_TabStartPosition,
        /// <summary>タブ印字位置微調整ダイアログのタブ印字幅テキストボックス</summary>
        CustomTabDialog_TabWidth,
        /// <summary>タブ印字位置微調整ダイアログのタブ間隔テキストボックス</summary>
        CustomTabDialog_NextTabInterval,
        /// <summary>タブ印字位置微調整ダイアログの章名印刷チェックボックス</summary>
        CustomTabDialog_PrintChapterName,
        /// <summary>タブ印字位置微調整ダイアログのフォントコンボボックス</summary>
        CustomTabDialog_Font,
        /// <summary>タブ印字位置微調整ダイアログのフォントサイズコンボボックス</summary>
        CustomTabDialog_FontSize,
        /// <summary>タブ印字位置微調整ダイアログのフォント色コンボボックス</summary>
        CustomTabDialog_FontColor,
        /// <summary>タブ印字位置微調整ダイアログのテキスト配置コンボボックス</summary>
        CustomTabDialog_TextAlign,
        /// <summary>タブ印字位置微調整ダイアログのタブ形式テキストボックス</summary>
        CustomTabDialog_TabShapeName,
        /// <summary>裁ち線印刷</summary>
        Borderline,
        /// <summary>原稿余白設定ダイアログの原稿の配置指定</summary>
        ManuscriptArrange,
        /// <summary>原稿余白設定ダイアログの印刷可能領域に合わせて縮小</summary>
        ScaleAccordingPrintArea,
        /// <summary>原稿余白設定ダイアログの原稿設定の利用指定</summary>
        IsUseManuscriptSettings,
        /// <summary>原稿余白設定ダイアログの余白印刷で拡大を解除</summary>
        IsManuscriptZoom,
        /// <summary>印刷ページヘッダフッタリボンの印刷ページヘッダ指定</summary>
        IsHeaderLayoutedPage,
        /// <summary>印刷ページヘッダフッタリボンの印刷ページフッタ指定</summary>
        IsFooterLayoutedPage,
        /// <summary>印刷ページヘッダフッタリボンの原稿ページヘッダ指定</summary>
        IsHeaderDocumentPage,
        /// <summary>印刷ページヘッダフッタリボンの原稿ページフッタ指定</summary>
        IsFooterDocumentPage,
        /// <summary>印刷ページヘッダフッタリボンの印刷ページヘッダページ番号指定</summary>
        IsHeaderLayoutedPageCount,
        /// <summary>印刷ページヘッダフッタリボンの印刷ページフッタページ番号指定</summary>
        IsFooterLayoutedPageCount,
        /// <summary>印刷ページヘッダフッタリボンの原稿ページヘッダページ番号指定</summary>
        IsHeaderDocumentPageCount,
        /// <summary>印刷ページヘッダフッタリボンの原稿ページフッタページ番号指定</summary>
        IsFooterDocumentPageCount,
        /// <summary>印刷ページヘッダフッタリボンの印刷ページヘッダ章ページ番号指定</summary>
        IsHeaderLayoutedPageChapterPageCount,
        /// <summary>印刷ページヘッダフッタリボンの印刷ページフッタ章ページ番号指定</summary>
        IsFooterLayoutedPageChapterPageCount,
        /// <summary>印刷ページヘッダフッタリボンの原稿ページヘッダ章ページ番号指定</summary>
        IsHeaderDocumentPageChapterPageCount,
        /// <summary>印刷ページヘッダフッタリボンの原稿ページフッタ章ページ番号指定</summary>
        IsFooterDocumentPageChapterPageCount,
        /// <summary>原稿余白設定ダイアログの原稿余白設定指定</summary>
        IsUseScale,
        /// <summary>原稿余白設定ダイアログの原稿余白印刷範囲指定</summary>
        PrintAreaType,
        /// <summary>印刷ページヘッダフッタ設定ダイアログの印刷ページヘッダ</summary>
        IsUseLayoutedPageHeader,
        /// <summary>印刷ページヘッダフッタ設定ダイアログの印刷ページフッタ</summary>
        IsUseLayoutedPageFooter,
        /// <summary>印刷ページヘッダフッタ設定ダイアログの原稿ページヘッダ</summary>
        IsUseDocumentPageHeader,
        /// <summary>印刷ページヘッダフッタ設定ダイアログの原稿ページフッタ</summary>
        IsUseDocumentPageFooter,
    }
}
