namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ブラウザ画面の種類 (<see cref="IDtBrowserWindow.Type"/>)。
    /// </summary>
    public enum DtBrowserType
    {
        /// <summary>
        /// メインブラウザ
        /// </summary>
        MainBrowser,

        /// <summary>
        /// 検索結果ウィンドウ
        /// </summary>
        Search,

        /// <summary>
        /// フォルダ参照ダイアログ
        /// </summary>
        FolderBrowserDialog,

        /// <summary>
        /// フォルダ参照ダイアログ (ライブラリのみ)
        /// </summary>
        FolderBrowserLibraryOnlyDialog,

        /// <summary>
        /// フォルダ参照ダイアログ (DBマネージャのクロール範囲設定)
        /// </summary>
        FolderBrowserDBManagerCrawlScopeSetDialog,
    }
}
