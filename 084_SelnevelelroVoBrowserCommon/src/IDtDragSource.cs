using System;
using System.Windows;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// The view model side of a drag started from a list, tree or control (see CDtDragDropHelper).
    /// </summary>
    public interface IDtDragSource
    {
        /// <summary>
        /// Effects the drag of the data context allows.
        /// </summary>
        /// <param name="i_dataContext">data context of the drag source</param>
        /// <returns>allowed effects</returns>
        DragDropEffects GetDragEffects(object i_dataContext);

        /// <summary>
        /// Data object to drag; null starts no drag.
        /// </summary>
        /// <param name="i_dataContext">data context of the drag source</param>
        /// <param name="i_dragEffects">allowed effects</param>
        /// <returns>data object or null</returns>
        object GetData(object i_dataContext, DragDropEffects i_dragEffects);

        /// <summary>
        /// Feedback while dragging.
        /// </summary>
        /// <param name="i_dataContext">data context of the drag source</param>
        /// <param name="i_e">feedback event</param>
        void GiveFeedBack(object i_dataContext, GiveFeedbackEventArgs i_e);

        /// <summary>
        /// Whether the drag goes on.
        /// </summary>
        /// <param name="i_dataContext">data context of the drag source</param>
        /// <param name="i_e">query event</param>
        void QueryContinueDrag(object i_dataContext, QueryContinueDragEventArgs i_e);

        /// <summary>
        /// Called after the drag ends.
        /// </summary>
        /// <param name="i_dataContext">data context of the drag source</param>
        /// <param name="i_data">dragged data object</param>
        /// <param name="i_dropResult">effect of the drop</param>
        /// <param name="i_exception">exception of the drag, or null</param>
        void FinishDrag(object i_dataContext, object i_data, DragDropEffects i_dropResult, Exception i_exception);
    }
}
