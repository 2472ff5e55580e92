namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// リボンのアイコンの大きさ（画像ファイル名の末尾 "-s" / "-l"）
    /// </summary>
    public enum DtRibbonIconSize
    {
        /// <summary>
        /// 小さいアイコン
        /// </summary>
        Small,

        /// <summary>
        /// 大きいアイコン
        /// </summary>
        Large,
    }
}
