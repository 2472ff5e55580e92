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
    }
}
