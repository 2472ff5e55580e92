namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.SearchDialog
{
    /// <summary>
    /// Close event handler of messages.
    /// </summary>
    public delegate void CloseSearchDialogHandler();
}
