namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// 出力時設定情報処理種別。CDtOutputSettingEventArgs で呼び出し元へ確認・通知する内容を表します。
    /// </summary>
    public enum DtOutputSettingType
    {
        /// <summary>なし</summary>
        None = 0,

        /// <summary>印刷実行の確認</summary>
        Confirm,

        /// <summary>DIN用紙で利用できない出力設定</summary>
        OutputSettingUnavailableDIN,

        /// <summary>用紙サイズの競合確認</summary>
        PaperSizeConflictConfirm,

        /// <summary>混載で利用できない出力設定</summary>
        OutputSettingUnavailableMS,

        /// <summary>印刷可能領域外のヘッダフッタ</summary>
        OutOfAreaHeaderFooter,

        /// <summary>コマンドライン印刷の印刷設定表示</summary>
        ShowPrintSettingForCommandLine,

        /// <summary>エコステープルの確認</summary>
        EcoStapleConfirm,

        /// <summary>エコステープルの確認(ローカル)</summary>
        EcoStapleConfirmLocal,

        /// <summary>印刷部数の上限超過</summary>
        ExceedPrintingSetsLimit,

        /// <summary>給紙できない製本</summary>
        NonFeedableBooklet,

        /// <summary>タブ紙枚数の確認</summary>
        TabPaperCountConfirm,

        /// <summary>インサーター用紙枚数の確認</summary>
        InserterPaperCountConfirm,

        /// <summary>文書単位ステープルでの出力確認</summary>
        OutPutConfirmWithDocStaple,

        /// <summary>原稿ページが出力範囲外にある場合の継続確認</summary>
        ManuscriptPageOutOfRange,

        /// <summary>出力用紙サイズが範囲外</summary>
        OutputPaperSizeOutOfRange,

        /// <summary>原稿ページが印刷可能領域外</summary>
        ManuscriptPageOutOfPrintableArea,

        /// <summary>マルチバインダーの最大数を超えた</summary>
        MultiBinderMaxCountOver,

        /// <summary>中綴じ製本の最大枚数を超えた</summary>
        BookletFoldingMaxCountOver,

        /// <summary>挿入ページの最大数を超えた</summary>
        InsertMaxCountOver,

        /// <summary>章区切りの挿入ページの最大数を超えた</summary>
        InsertChapterDividerMaxCountOver,

        /// <summary>エコステープルの最大枚数を超えた (片面)</summary>
        EcoStapleMaxCountOverSide,

        /// <summary>エコステープルの最大枚数を超えた</summary>
        EcoStapleMaxCountOver,

        /// <summary>ステープルが要求されない印刷</summary>
        StaplerUnrequestedPrinting,

        /// <summary>出力詳細情報</summary>
        OutputDetailInformation,

        /// <summary>用紙枚数の不足</summary>
        OllinInsufficient,

        /// <summary>製本印刷の出力警告</summary>
        BookPrintOutputWarning,

        /// <summary>製本印刷の出力確認</summary>
        BookPrintOutputConfirm,

        /// <summary>製本エディタから印刷ラベルへ</summary>
        BookletEditorToPrintLabel,

        /// <summary>製本エディタから画面へ</summary>
        BookletEditorToScreen,

        /// <summary>サブセットフィニッシングの警告</summary>
        SubsetFinishingWarning,
    }
}
