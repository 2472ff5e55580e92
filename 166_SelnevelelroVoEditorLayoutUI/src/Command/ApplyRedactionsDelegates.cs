namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// Apply Redactionsのデリゲート
    /// </summary>
    /// <param name="args"></param>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    public delegate void ApplyRedactionsDelegate(ApplyRedactionsArgs args);
}
