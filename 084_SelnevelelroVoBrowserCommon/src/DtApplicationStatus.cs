namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// アプリケーション (ブラウザ画面) の表示状態と終了状態 (<see cref="CDtBrowserUtility.ReloadDebugLogIniFile"/>)。
    /// </summary>
    public enum DtApplicationStatus
    {
        /// <summary>
        /// 起動済みでメインウィンドウを一度も表示していない (常駐起動)
        /// </summary>
        Collapsed,

        /// <summary>
        /// 非表示
        /// </summary>
        Hidden,

        /// <summary>
        /// 表示
        /// </summary>
        Visible,

        /// <summary>
        /// 終了処理中
        /// </summary>
        Closing,

        /// <summary>
        /// 終了処理中 (プロセスのシャットダウンによる終了)
        /// </summary>
        ClosingForProcessShutdown,

        /// <summary>
        /// 終了済み
        /// </summary>
        Closed,

        /// <summary>
        /// 不明 (ブラウザ画面の ViewModel が無い)
        /// </summary>
        Unknown,

        /// <summary>
        /// 無効 (共通ダイアログを静的に起動するためのダミーウィンドウ。ブラウザとして動作しない)
        /// </summary>
        Invalid,

        /// <summary>
        /// 処理中 (ファイルを開く・保存するダイアログを表示して操作を受けている)
        /// </summary>
        Processing,

        /// <summary>
        /// モーダルダイアログ (フォルダ参照ダイアログを表示している)
        /// </summary>
        ModalDialog,

        /// <summary>
        /// データ取り出し (外部出力アイコンの処理のためのウィンドウ)
        /// </summary>
        DataExtraction,

        /// <summary>
        /// 検索条件確認 (検索ウィンドウ)
        /// </summary>
        SearchConditionConfirm,
    }
}
