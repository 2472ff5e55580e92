using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Shapes;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Layout.UI
{
    /// <summary>
    /// State the layout editor's work panes share, held once by LE_CommonViewModel.WorkPaneManager: whether a layout
    /// mode is open, the current zoom as a scale transform, the pending move offset of the selected objects, the
    /// selection rectangles and the search highlight drawn over the page.
    /// </summary>
    public class LE_WorkpaneManager
    {
        #region Nested types

        /// <summary>
        /// An offset in page units: the distance the selected objects are moved or copied by.
        /// </summary>
        public struct ObjectPosition
        {
            /// <summary>Horizontal offset</summary>
            public double X;

            /// <summary>Vertical offset</summary>
            public double Y;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Selection rectangle of each object of the current page, one slot per object index
        /// </summary>
        private RectangleGeometry[] m_rectGeometry;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the manager with a scale of 1 and an empty highlight list.
        /// </summary>
        public LE_WorkpaneManager()
        {
            ScaleOle = new ScaleTransform(1.0, 1.0);
            HighlightPointLists = new List<PdfQuad>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether a layout mode (detail, black-out or header/footer) is open
        /// </summary>
        public bool IsOleOpen { get; set; }

        /// <summary>
        /// Gets or sets whether the page objects were changed since the mode was entered
        /// </summary>
        public bool IsModified { get; set; }

        /// <summary>
        /// Gets or sets whether the changes have been saved
        /// </summary>
        public bool IsSaved { get; set; }

        /// <summary>
        /// Gets or sets the scale from page units to work pane pixels (the current zoom)
        /// </summary>
        public ScaleTransform ScaleOle { get; set; }

        /// <summary>
        /// Gets or sets the pending move offset of the selected objects
        /// </summary>
        public ObjectPosition ObjPosition { get; set; }

        /// <summary>
        /// Gets or sets the path that draws the selection rectangles
        /// </summary>
        public Path RectPath { get; set; }

        /// <summary>
        /// Gets or sets the geometry of the selection rectangles
        /// </summary>
        public GeometryGroup RectGeometryGroup { get; set; }

        /// <summary>
        /// Gets or sets the path that draws the search highlight
        /// </summary>
        public Path HighlightPath { get; set; }

        /// <summary>
        /// Gets or sets the geometry of the search highlight
        /// </summary>
        public GeometryGroup HighlightGeometryGroup { get; set; }

        /// <summary>
        /// Gets the quads of the highlighted search matches of the current page
        /// </summary>
        public List<PdfQuad> HighlightPointLists { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the selection rectangle of each object of the current page
        /// </summary>
        /// <returns>One slot per object index, or null before the page's objects were set</returns>
        public RectangleGeometry[] GetRectGeometry()
        {
            return m_rectGeometry;
        }

        /// <summary>
        /// Sets the selection rectangles of the current page's objects
        /// </summary>
        /// <param name="i_rectGeometry">One slot per object index</param>
        public void SetRectGeometry(RectangleGeometry[] i_rectGeometry)
        {
            m_rectGeometry = i_rectGeometry;
        }

        #endregion
    }
}
