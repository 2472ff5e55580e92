namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// ナビゲーションタブのスタイル
    /// </summary>
    public enum DtNavigationStyle
    {
        /// <summary>サムネイル</summary>
        Thumbnail,
    }
}
