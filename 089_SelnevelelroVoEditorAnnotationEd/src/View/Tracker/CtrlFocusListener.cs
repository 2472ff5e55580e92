namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker
{
    using System.Windows;

    /// <summary>
    /// Delegate which appraises whether a change of focus is acceptable.
    /// </summary>
    /// <param name="i_oldFocus"> An element which lost the focus. </param>
    /// <param name="i_newFocus"> An element which obtained the focus. </param>
    /// <returns>
    /// true if the change of focus is accepted.
    /// </returns>
    internal delegate bool AppraiseFocusableElementHandler(IInputElement i_oldFocus, IInputElement i_newFocus);
}
