namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// ワークペインクリアのデリゲート
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    public delegate void ClearWorkPaneDelegate();
}
