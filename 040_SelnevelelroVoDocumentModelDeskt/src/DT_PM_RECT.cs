/*
 * Models outlined and filled shapes taken from native structures: a plain rectangle, a rounded
 * rectangle that adds a corner size, and a circle that reuses the rectangle's data unchanged.
 * CDtPMRect does all the shared conversion. The frame goes through CDtToAnnotationInfo, the line
 * type and width go through CDtIwdPageObjectConverter, and the two packed colors are read through
 * a solid color brush. The derived constructors call it first through base. Every class takes a
 * Unicode and an Ansi structure and forwards its fields, and all values are read-only afterward.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter
{
    /// <summary>
    /// Rectangle Information Class
    /// </summary>
    public class CDtPMRect
    {
        #region Private Member

        /// <summary>
        /// The bounding rectangle; for a circle, the same field is what the shape is fitted to.
        /// </summary>
        private Rect _frame;
        private DtPMLineType _lineType;
        /// <summary>
        /// Not read from the structure; it is derived from the line type code alone.
        /// </summary>
        private double _lineWidth;
        private System.Windows.Media.Color _lineColor;
        /// <summary>
        /// The fill color inside the frame, converted the same way as the line color.
        /// </summary>
        private System.Windows.Media.Color _frameSurfaceColor;

        #endregion


        #region Public Method

        /// <summary>
        /// Rectangle
        /// </summary>
        public Rect Frame
        {
            get
            {
                return this._frame;
            }
        }

        /// <summary>
        /// Line Type
        /// </summary>
        public DtPMLineType LineType
        {
            get
            {
                return this._lineType;
            }
        }

        /// <summary>
        /// Line Thicnkness
        /// </summary>
        public double LineWidth
        {
            get
            {
                return this._lineWidth;
            }
        }

        /// <summary>
        /// Line Color
        /// </summary>
        public System.Windows.Media.Color LineColor
        {
            get
            {
                return this._lineColor;
            }
        }

        /// <summary>
        /// Frame Background Color
        /// </summary>
        public System.Windows.Media.Color FrameSurfaceColor
        {
            get
            {
                return this._frameSurfaceColor;
            }
        }

        #endregion


        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        internal CDtPMRect()
        {
            // This internal constructor is also what the private parameterless constructors of
            // CDtPMRoundRect and CDtPMCircle run implicitly.
            this._frame = System.Windows.Rect.Empty;
            this._lineType = DtPMLineType.None;
            this._lineWidth = 0;
            // Both colors default to opaque black, because FromRgb sets alpha to 255.
            this._lineColor = System.Windows.Media.Color.FromRgb(0x00, 0x00, 0x00);
            this._frameSurfaceColor = System.Windows.Media.Color.FromRgb(0x00, 0x00, 0x00);
        }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmFrame">Rectangle</param>
        /// <param name="i_pmLineType">Line Type</param>
        /// <param name="i_pmLineColor">Line Color</param>
        /// <param name="i_pmFrameSurfaceColor">Frame Background Color</param>
        internal CDtPMRect(DT_PM_RECT i_pmFrame,
                            short i_pmLineType,
                            UInt32 i_pmLineColor,
                            UInt32 i_pmFrameSurfaceColor)
        {
            this._frame = CDtToAnnotationInfo.ToDtPixelRect(ref i_pmFrame);
            // The converter maps the raw code here, and the next line reads the same raw code
            // again for the width.
            this._lineType = CDtIwdPageObjectConverter.ToDtPMLineType(i_pmLineType);
            // Takes the raw short, matching the code converted on the previous line, so type and
            // width cannot come from different inputs.
            this._lineWidth = CDtIwdPageObjectConverter.GetLineWidthFromLineType(i_pmLineType);
            // unchecked reinterprets the bits: a UInt32 above 2147483647 becomes negative, so
            // 0x80000000 becomes -2147483648 with no OverflowException. Only the brush's Color is
            // kept.
            this._lineColor = CDtToAnnotationInfo.ToDtSolidColorBrush(unchecked((int)i_pmLineColor)).Color;
            // Same reinterpretation and brush conversion as the line color, applied to the fill
            // value.
            this._frameSurfaceColor = CDtToAnnotationInfo.ToDtSolidColorBrush(unchecked((int)i_pmFrameSurfaceColor)).Color;
        }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmRectStructure">Rectangle Information(Unicode)</param>
        internal CDtPMRect(ref DT_PM_RECT_W i_pmRectStructure)
            : this(i_pmRectStructure.Frame,
                    i_pmRectStructure.LineType,
                    i_pmRectStructure.LineColor,
                    i_pmRectStructure.FrameSurfaceColor)
        { }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmRectStructure">Rectangle Information(Ansi)</param>
        internal CDtPMRect(ref DT_PM_RECT_A i_pmRectStructure)
            : this(i_pmRectStructure.Frame,
                    i_pmRectStructure.LineType,
                    i_pmRectStructure.LineColor,
                    i_pmRectStructure.FrameSurfaceColor)
        { }

        #endregion
    }

    /// <summary>
    /// Round Rectangle Information Class
    /// </summary>
    public class CDtPMRoundRect : CDtPMRect
    {
        #region Private Member

        /// <summary>
        /// The corner size of the rounded rectangle; Size.Empty when built by the private
        /// parameterless constructor.
        /// </summary>
        private System.Windows.Size _round;

        #endregion


        #region Public Method

        /// <summary>
        /// Round Pitch
        /// </summary>
        public System.Windows.Size Round
        {
            get
            {
                // Returns the corner size in the same units the point conversion produced for it.
                return this._round;
            }
        }

        #endregion


        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        private CDtPMRoundRect()
        {
            // Runs after the base constructor has already filled the frame, line and colors.
            this._round = System.Windows.Size.Empty;
        }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmFrame">Rectangle</param>
        /// <param name="i_pmLineType">Line Type</param>
        /// <param name="i_pmLineColor">Line Color</param>
        /// <param name="i_pmFrameSurfaceColor">Frame Background Color</param>
        /// <param name="i_pmRound">Round Pitch</param>
        internal CDtPMRoundRect(DT_PM_RECT i_pmFrame,
                                    short i_pmLineType,
                                    UInt32 i_pmLineColor,
                                    UInt32 i_pmFrameSurfaceColor,
                                    DT_PM_POINT i_pmRound)
            : base(i_pmFrame, i_pmLineType, i_pmLineColor, i_pmFrameSurfaceColor)
        {
            // The structure stores the corner as a point, so it goes through the point helper and
            // is then read as a width and height.
            Point round = CDtToAnnotationInfo.ToDtPixelPoint(ref i_pmRound);
            // WPF's Size constructor throws ArgumentException for a negative width or height, so a
            // converted X or Y below zero makes construction fail. For example, a converted point
            // of (8, 6) becomes an 8 by 6 size.
            this._round = new System.Windows.Size(round.X, round.Y);
        }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmRoundRectStructure">Round Rectangle Information(Unicode)</param>
        internal CDtPMRoundRect(ref DT_PM_ROUNDRECT_W i_pmRoundRectStructure)
            : this(i_pmRoundRectStructure.Frame,
                    i_pmRoundRectStructure.LineType,
                    i_pmRoundRectStructure.LineColor,
                    i_pmRoundRectStructure.FrameSurfaceColor,
                    i_pmRoundRectStructure.Round)
        { }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmRoundRectStructure">Round Rectangle Information(Ansi)</param>
        internal CDtPMRoundRect(ref DT_PM_ROUNDRECT_A i_pmRoundRectStructure)
            : this(i_pmRoundRectStructure.Frame,
                    i_pmRoundRectStructure.LineType,
                    i_pmRoundRectStructure.LineColor,
                    i_pmRoundRectStructure.FrameSurfaceColor,
                    i_pmRoundRectStructure.Round)
        { }

        #endregion
    }

    /// <summary>
    /// Circle Information Class
    /// </summary>
    public class CDtPMCircle : CDtPMRect
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        private CDtPMCircle() { }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmFrame">Rectangle</param>
        /// <param name="i_pmLineType">Line Type</param>
        /// <param name="i_pmLineColor">Line Color</param>
        /// <param name="i_pmFrameSurfaceColor">Frame Background Color</param>
        internal CDtPMCircle(DT_PM_RECT i_pmFrame,
                                short i_pmLineType,
                                UInt32 i_pmLineColor,
                                UInt32 i_pmFrameSurfaceColor)
            : base(i_pmFrame, i_pmLineType, i_pmLineColor, i_pmFrameSurfaceColor) { }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmCircleStructure">Circle Information(Unicode)</param>
        internal CDtPMCircle(ref DT_PM_CIRCLE_W i_pmCircleStructure)
            : this(i_pmCircleStructure.Frame,
                    i_pmCircleStructure.LineType,
                    i_pmCircleStructure.LineColor,
                    i_pmCircleStructure.FrameSurfaceColor)
        { }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmCircleStructure">Circle Information(Ansi)</param>
        internal CDtPMCircle(ref DT_PM_CIRCLE_A i_pmCircleStructure)
            : this(i_pmCircleStructure.Frame,
                    i_pmCircleStructure.LineType,
                    i_pmCircleStructure.LineColor,
                    i_pmCircleStructure.FrameSurfaceColor)
        { }

        #endregion
    }
}
