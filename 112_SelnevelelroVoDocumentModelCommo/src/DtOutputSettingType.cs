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
    }
}
