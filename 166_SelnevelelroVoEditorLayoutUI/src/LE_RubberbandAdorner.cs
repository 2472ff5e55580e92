using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Selnevel.elroVo.Editor.Layout.UI
{
    /// <summary>
    /// Shows where the selected black-out marks go while they are dragged (LE_BlackOutWorkPaneViewModel): a copy of the
    /// selection outline (MoveAdornerPath) on the work pane canvas, moved by Offset. The black-out work pane view model
    /// adds the adorner to its scroll viewer's adorner layer when the drag starts and removes the path and the adorner
    /// when it ends.
    /// </summary>
    public class LE_RubberbandAdorner : Adorner
    {
        #region Fields

        /// <summary>
        /// Canvas the outline copy goes on
        /// </summary>
        private Canvas m_workPaneCanvas;

        /// <summary>
        /// Offset of the outline copy from the selection (canvas pixels)
        /// </summary>
        private Point m_offset;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the adorner over the path that outlines the selection.
        /// </summary>
        /// <param name="i_selectionPath">Path of the selection outline</param>
        public LE_RubberbandAdorner(Path i_selectionPath)
            : base(i_selectionPath)
        {
            this.IsHitTestVisible = false;
            MoveAdornerPath = new Path() { IsHitTestVisible = false };
            SetAdornerProperties(i_selectionPath);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the outline copy shown at the drag position
        /// </summary>
        public Path MoveAdornerPath { get; set; }

        /// <summary>
        /// Gets or sets the canvas the outline copy goes on; the copy is added to it
        /// </summary>
        public Canvas WorkPaneCanvas
        {
            get { return m_workPaneCanvas; }
            set
            {
                m_workPaneCanvas = value;
                ShowPath();
            }
        }

        /// <summary>
        /// Gets or sets the offset of the outline copy from the selection (canvas pixels); the copy is moved by it
        /// </summary>
        public Point Offset
        {
            get { return m_offset; }
            set
            {
                m_offset = value;
                if (MoveAdornerPath != null)
                {
                    MoveAdornerPath.RenderTransform = new TranslateTransform(value.X, value.Y);
                }
                ShowPath();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Takes the outline and its look from the selection path, as it is now (after a zoom it is rebuilt).
        /// </summary>
        /// <param name="i_selectionPath">Path of the selection outline</param>
        public void SetAdornerProperties(Path i_selectionPath)
        {
            if (MoveAdornerPath == null || i_selectionPath == null)
            {
                return;
            }
            MoveAdornerPath.Data = i_selectionPath.Data;
            MoveAdornerPath.Stroke = i_selectionPath.Stroke;
            MoveAdornerPath.StrokeThickness = i_selectionPath.StrokeThickness;
            MoveAdornerPath.StrokeDashArray = i_selectionPath.StrokeDashArray;
            MoveAdornerPath.Fill = i_selectionPath.Fill;
            MoveAdornerPath.Opacity = 0.5;
        }

        /// <summary>
        /// Puts the outline copy on the canvas when it is not there yet.
        /// </summary>
        private void ShowPath()
        {
            if (m_workPaneCanvas != null && MoveAdornerPath != null && !m_workPaneCanvas.Children.Contains(MoveAdornerPath))
            {
                m_workPaneCanvas.Children.Add(MoveAdornerPath);
            }
        }

        #endregion
    }
}
