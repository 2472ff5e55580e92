namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// フォルダ監視の実行契機
    /// </summary>
    public enum DtFolderMonitorExecutorTriggerType
    {
        /// <summary>
        /// なし (表示を更新しない)
        /// </summary>
        None,

        /// <summary>
        /// ナビゲーションペイン
        /// </summary>
        Navigation,

        /// <summary>
        /// ファイルリスト
        /// </summary>
        FileList,

        /// <summary>
        /// 検索ウィンドウ
        /// </summary>
        SearchWindow,

        /// <summary>
        /// 文書モニター
        /// </summary>
        DocumentMonitor,

        /// <summary>
        /// 監視対象一覧ダイアログ
        /// </summary>
        Dialog,
    }
}
