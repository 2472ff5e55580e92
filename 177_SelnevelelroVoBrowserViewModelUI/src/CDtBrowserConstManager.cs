namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// ブラウザ画面の定数定義クラス
    /// </summary>
    public static class CDtBrowserConstManager
    {
        #region 検索ペインの入力値エラー（ビットの組み合わせ）

        /// <summary>
        /// 検索値にエラーなし
        /// </summary>
        public const uint UI_SEARCH_ERRORVALUE_NONE = 0x0000;

        /// <summary>
        /// 数値の検索値が空、または負の値
        /// </summary>
        public const uint UI_SEARCH_ERRORVALUE_EMPTY_OR_NEGATIVE = 0x0001;

        /// <summary>
        /// 文字列の検索値に使用できない語を含む
        /// </summary>
        public const uint UI_SEARCH_ERRORVALUE_CONTAIN_INVALID_WORD = 0x0002;

        #endregion
    }
}
