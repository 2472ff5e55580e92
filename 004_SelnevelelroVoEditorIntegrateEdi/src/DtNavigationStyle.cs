namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// ナビゲーションタブのスタイル
    /// </summary>
    public enum DtNavigationStyle
    {
        /// <summary>サムネイル</summary>
        Thumbnail,

        /// <summary>編集モード独自 (編集モードのビュー取得処理でタブの内容を作る)</summary>
        Individual,
    }
}
