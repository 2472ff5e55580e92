namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System;

    /// <summary>
    /// 検索処理の種類 (検索ウィンドウ／ブラウザの検索ドック)
    /// </summary>
    [Flags]
    public enum DtSearchManagerTypes
    {
        /// <summary>
        /// なし
        /// </summary>
        None = 0,

        /// <summary>
        /// 検索ウィンドウ
        /// </summary>
        SearchManager = 1,

        /// <summary>
        /// ブラウザの検索ドック
        /// </summary>
        BrowserSearchManager = 2,
    }
}
