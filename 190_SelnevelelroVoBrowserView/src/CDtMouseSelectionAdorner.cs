using System;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    ///     MouseSelectionAdorner - Draws a visual selection box.
    /// </summary>
    public class CDtMouseSelectionAdorner : Adorner
    {
        /********************************
             *    Constructors
             *******************************/

        /// <summary>
        /// The constructor for the MouseSelectionAdorner class
        /// </summary>
        /// <param name="element">
        /// The element for which the selection box is created.
        /// </param>
        public CDtMouseSelectionAdorner(UIElement element)
            : base(element)
        {
            // Nothing is drawn until IsMouseSelecting is set, so these zero points are never
            // shown.
            this.IsMouseSelecting = false;

            Point emptyPoint = new Point(0, 0);
            this.EndPoint = emptyPoint;
            this.StartPoint = emptyPoint;
            this.m_renderPen = new Pen();
            this.m_renderPen.DashStyle = DashStyles.Dot;
            // The outline is opaque. The fill has alpha 0x51 (81 of 255), so the content under the
            // box stays visible.
            this.m_renderPen.Brush =
                new SolidColorBrush(
                    (Color)ColorConverter.ConvertFromString(@"#FF806400"));
            this.m_renderPen.Thickness = 1;
            this.m_renderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(@"#51FFC904"));
        }

        /********************************
             *           Properties
             *******************************/

        /// <summary>
        /// Gets or sets if mouse selecting is in Progress.
        /// </summary>
        internal bool IsMouseSelecting
        {
            get;
            set;
        }

        /// <summary>
        ///  Gets or sets the start point of a selection.
        /// </summary>
        internal Point StartPoint
        {
            get
            {
                return m_startPoint;
            }

            set
            {
                m_startPoint = value;
            }
        }

        /// <summary>
        /// Gets or sets the end point of a selection.
        /// </summary>
        internal Point EndPoint
        {
            get
            {
                return m_endPoint;
            }

            set
            {
                m_endPoint = value;
                // Only EndPoint requests a redraw. Changing StartPoint alone leaves the box as
                // drawn until the next EndPoint change or Reset.
                this.InvalidateVisual();
            }
        }

        /********************************
             *          Methods
             *******************************/

        /// <summary>
        /// Initialize / Reset the Adorner.
        /// </summary>
        internal void Reset()
        {
            Point emptyPoint = new Point(0, 0);
            this.EndPoint = emptyPoint;
            this.StartPoint = emptyPoint;
            IsMouseSelecting = false;
            // The flag is cleared before this redraw, so the next OnRender draws nothing and the
            // old box disappears.
            this.InvalidateVisual();
        }

        /// <summary>
        /// Handles the rendering
        /// </summary>
        /// <param name="drawingContext">Rendering Context</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            if (IsMouseSelecting && drawingContext != null)
            {
                // Rect(Point, Point) orders the corners, so dragging up or left works. Start
                // (50,40) and end (10,10) give X=10, Y=10, Width=40, Height=30.
                Rect drawArea = new Rect(StartPoint, EndPoint);
                drawingContext.DrawRectangle(m_renderBrush, m_renderPen, drawArea);
            }

            base.OnRender(drawingContext);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "MouseSelectionAdorner: {0}, {1}", StartPoint.ToString(), EndPoint.ToString());
        }
        #region private fields

        /// <summary>
        /// The pen used to render the selection box.
        /// </summary>
        private Pen m_renderPen = null;
    
        /// <summary>
        /// The brush used to fill in the area.
        /// </summary>
        private Brush m_renderBrush = null;

        /// <summary>
        /// The starting point for the adorner.
        /// </summary>
        private Point m_startPoint;

        /// <summary>
        /// The ending point for the adorner.
        /// </summary>
        private Point m_endPoint;
        #endregion
    }
}
