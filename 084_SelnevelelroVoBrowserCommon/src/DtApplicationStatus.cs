namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// アプリケーション (ブラウザ画面) の表示状態 (<see cref="CDtBrowserUtility.ReloadDebugLogIniFile"/>)。
    /// </summary>
    public enum DtApplicationStatus
    {
        /// <summary>
        /// 最小化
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
    }
}
