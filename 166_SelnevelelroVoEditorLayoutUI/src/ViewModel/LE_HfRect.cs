using System;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    /// <summary>
    /// A header or footer block of the header/footer settings mode: its bounds in page units and the border that
    /// draws it on the work pane canvas.
    /// </summary>
    public class LE_HfRect
    {
        #region Constructor

        /// <summary>
        /// Creates a block from its bounds and the border that draws it.
        /// </summary>
        /// <param name="i_bounds">Bounds in page units</param>
        /// <param name="i_instance">Border drawn on the work pane canvas</param>
        public LE_HfRect(PdfQuad i_bounds, Border i_instance)
        {
            Bounds = i_bounds;
            Instance = i_instance;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the bounds in page units
        /// </summary>
        public PdfQuad Bounds { get; set; }

        /// <summary>
        /// Gets or sets the border drawn on the work pane canvas
        /// </summary>
        public Border Instance { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Whether a point lies on the block.
        /// </summary>
        /// <param name="i_point">The point (page units, as Bounds)</param>
        /// <returns>True when the point is inside the block's bounds or on their edge</returns>
        public bool IsHit(Point i_point)
        {
            if (Bounds == null)
            {
                return false;
            }
            double left = Math.Min(Math.Min(Bounds.TopLeft.X, Bounds.BottomLeft.X), Math.Min(Bounds.TopRight.X, Bounds.BottomRight.X));
            double right = Math.Max(Math.Max(Bounds.TopLeft.X, Bounds.BottomLeft.X), Math.Max(Bounds.TopRight.X, Bounds.BottomRight.X));
            double top = Math.Min(Math.Min(Bounds.TopLeft.Y, Bounds.BottomLeft.Y), Math.Min(Bounds.TopRight.Y, Bounds.BottomRight.Y));
            double bottom = Math.Max(Math.Max(Bounds.TopLeft.Y, Bounds.BottomLeft.Y), Math.Max(Bounds.TopRight.Y, Bounds.BottomRight.Y));
            return i_point.X >= left && i_point.X <= right && i_point.Y >= top && i_point.Y <= bottom;
        }

        #endregion
    }
}
