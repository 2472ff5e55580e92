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
    }
}
