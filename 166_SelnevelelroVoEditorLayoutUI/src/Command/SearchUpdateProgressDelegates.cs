namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// 検索進捗更新のデリゲート
    /// </summary>
    /// <param name="args"></param>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    public delegate void SearchUpdateProgressDelegate(SearchProgressCallbackArgs args);
}
