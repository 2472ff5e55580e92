namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// ファイルを開くトリガーのタイプ
    /// </summary>
    public enum DtOpenTriggerType
    {
        /// <summary>
        /// メニュー
        /// </summary>
        Menu,

        /// <summary>
        /// Doubleクリック
        /// </summary>
        DoubleClick,

        /// <summary>
        /// Enter
        /// </summary>
        Enter
    }
}
