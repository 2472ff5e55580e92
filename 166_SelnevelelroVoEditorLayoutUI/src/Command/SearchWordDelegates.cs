namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// 単語検索のデリゲート
    /// </summary>
    /// <param name="args">検索条件</param>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    public delegate void SearchWordDelegate(SearchWordArgs args);
}
