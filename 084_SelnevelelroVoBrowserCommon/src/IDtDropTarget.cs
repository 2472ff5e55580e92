using System.Windows;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// The view model side of a drop on a list, tree or control (see CDtDropTargetBehavior).
    /// </summary>
    public interface IDtDropTarget
    {
        /// <summary>
        /// Effects a drop on the data context allows.
        /// </summary>
        /// <param name="i_dataContext">data context under the pointer</param>
        /// <param name="i_e">drag event</param>
        /// <returns>allowed effects</returns>
        DragDropEffects GetDropEffects(object i_dataContext, DragEventArgs i_e);

        /// <summary>
        /// Whether the insert marker is shown.
        /// </summary>
        /// <param name="i_dataContext">data context under the pointer</param>
        /// <param name="i_e">drag event</param>
        /// <returns>true to show the marker</returns>
        bool GetMarkerEnabled(object i_dataContext, DragEventArgs i_e);

        /// <summary>
        /// Drops the data on the data context.
        /// </summary>
        /// <param name="i_dataContext">data context under the pointer</param>
        /// <param name="i_e">drag event</param>
        void Drop(object i_dataContext, DragEventArgs i_e);

        /// <summary>
        /// Drops the data at the insert marker's index.
        /// </summary>
        /// <param name="i_dataContext">data context under the pointer</param>
        /// <param name="i_e">drag event</param>
        /// <param name="i_index">index of the insert marker</param>
        void Drop(object i_dataContext, DragEventArgs i_e, int i_index);
    }
}
