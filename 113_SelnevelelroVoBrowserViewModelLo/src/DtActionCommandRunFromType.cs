namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// ActionCommand の実行元
    /// </summary>
    public enum DtActionCommandRunFromType
    {
        /// <summary>
        /// バックグラウンドスレッド
        /// </summary>
        BackgroundThread,

        /// <summary>
        /// メインウィンドウ
        /// </summary>
        FromMainWindow,

        /// <summary>
        /// 検索ウィンドウ
        /// </summary>
        FromSearchWindow,
    }
}
