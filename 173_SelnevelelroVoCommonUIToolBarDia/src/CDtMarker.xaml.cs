/*
 * Code-behind for a marker drawn from a line and two ellipses, positioned through two properties.
 * LineWidth moves the line's end point and the right ellipse together and sets the control's
 * Width. VerticalOffset gives all three shapes one shared Y value.
 */
using System.Windows;
using System.Windows.Controls;


namespace Selnevel.elroVo.CommonUI.ToolBarDialog
{
    public partial class CDtMarker : UserControl
    {
        #region property
        /// <summary>
        /// 線の幅
        /// </summary>
        public double LineWidth
        {
            // The width is measured from the line's start X, so a line that doesn't start at zero
            // still reports its length; for example, start 4 and end 54 give 50.
            get { return m_markerCenterLine.EndPoint.X - m_markerCenterLine.StartPoint.X; }
            set
            {
                // Example: with start X 4 and value 50, the end point and the right ellipse's
                // center move to X 54, while the control's Width becomes 50, not 54.
                double pos = value + m_markerCenterLine.StartPoint.X;
                m_markerCenterLine.EndPoint = new Point(pos, m_markerCenterLine.EndPoint.Y);
                m_markerRightEllipse.Center = new Point(pos, m_markerRightEllipse.Center.Y);
                this.Width = value;
            }
        }
        /// <summary>
        /// 垂直のオフセット
        /// </summary>
        public double VerticalOffset
        {
            get { return m_markerCenterLine.StartPoint.Y; }
            set
            {
                double pos = value;
                // When the offset is unchanged, nothing is done, so assigning the same value
                // builds no new points.
                if (pos != m_markerCenterLine.StartPoint.Y)
                {
                    m_markerCenterLine.StartPoint = new Point(m_markerCenterLine.StartPoint.X, pos);
                    m_markerCenterLine.EndPoint = new Point(m_markerCenterLine.EndPoint.X, pos);
                    m_markerRightEllipse.Center = new Point(m_markerRightEllipse.Center.X, pos);
                    // Only Y changes here; both ellipses keep their X positions.
                    m_markerLeftEllipse.Center = new Point(m_markerLeftEllipse.Center.X, pos);
                }
            }
        }
        #endregion

        #region public function
        /// <summary>
        /// コンストラクター
        /// </summary>
        public CDtMarker()
        {
            InitializeComponent();
        }
        #endregion
    }
}
