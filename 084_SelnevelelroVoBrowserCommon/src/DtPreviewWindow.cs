namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// プレビューを表示するウィンドウ (<see cref="CDtPreviewSettingData.GetPreviewSettingData"/>)。
    /// </summary>
    public enum DtPreviewWindow
    {
        /// <summary>
        /// メインウィンドウ
        /// </summary>
        MainWindow,

        /// <summary>
        /// 検索ウィンドウ
        /// </summary>
        SearchWindow,
        /// <summary>
        /// なし (対象のウィンドウがない)
        /// </summary>
        None,
        /// <summary>
        /// メインウィンドウと検索ウィンドウの両方
        /// </summary>
        Both,

        /// <summary>
        /// エディタプロセスのサムネイルビューア
        /// </summary>
        ThumbnailViewer,

        /// <summary>
        /// プレビュー編集のウィンドウ
        /// </summary>
        EditPreview,

        /// <summary>
        /// 拡大プレビューのウィンドウ (<see cref="DtBrowserType.PreviewWindow"/>)
        /// </summary>
        Zoom,
    }
}
