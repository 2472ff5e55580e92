namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Behavior
{
    /// <summary>
    /// Interface required to be implemeted class using IDtSelectionsHighlightable.
    /// </summary>
    public interface IDtContinuousSelectionChange
    {
        /// <summary>
        /// Set true if the selections comes from the same event source intentionally.
        /// </summary>
        bool IsContinue { get; }
    }
}
