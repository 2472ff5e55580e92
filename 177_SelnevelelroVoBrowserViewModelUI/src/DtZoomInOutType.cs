namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// ステータスバーのサムネイル表示倍率の拡大・縮小の種類（ZoomInOutCommand のパラメータ）
    /// </summary>
    public enum DtZoomInOutType
    {
        /// <summary>
        /// 拡大
        /// </summary>
        ZoomIn,

        /// <summary>
        /// 縮小
        /// </summary>
        ZoomOut,
    }
}
