namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// BOM更新進捗のデリゲート
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    public delegate void BOMUpdateProgressDelegate();
}
