namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// ナビゲーションタイプ
    /// </summary>
    public enum DtNavigationType
    {
        /// <summary>
        /// なし
        /// </summary>
        None,

        /// <summary>
        /// ツリー
        /// </summary>
        Tree,

        /// <summary>
        /// リスト
        /// </summary>
        List
    }
}
