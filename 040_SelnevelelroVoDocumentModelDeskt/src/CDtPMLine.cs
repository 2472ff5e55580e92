/*
 * Turns a native line description into read-only WPF values: two end points, an arrow style for
 * each end, a line type with a width derived from it, and a color. The Unicode and Ansi structure
 * constructors pass the same six fields to one shared constructor. That constructor converts
 * points through CDtToAnnotationInfo and the codes through CDtIwdPageObjectConverter. No property
 * has a setter, so every value stays as the constructor left it.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter
{
    /// <summary>
    /// Line Information Class
    /// </summary>
    public class CDtPMLine
    {
        #region Private Member

        /// <summary>
        /// Set from the structure's start point after conversion; it is (0, 0) only on the private
        /// parameterless path.
        /// </summary>
        private Point _start;
        private Point _end;
        /// <summary>
        /// Each end has its own arrow code, converted separately, so the two ends need not match.
        /// </summary>
        private DtPMArrow _startStyle;
        private DtPMArrow _endStyle;
        private DtPMLineType _lineType;
        /// <summary>
        /// The source structure has no width field; the width comes only from the line type code.
        /// </summary>
        private double _lineWidth;
        private System.Windows.Media.Color _lineColor;

        #endregion


        #region Public Method

        /// <summary>
        /// Start Point
        /// </summary>
        public Point Start
        {
            get
            {
                return this._start;
            }
        }

        /// <summary>
        /// End Point
        /// </summary>
        public Point End
        {
            get
            {
                return this._end;
            }
        }

        /// <summary>
        /// Start Arrow Type
        /// </summary>
        public DtPMArrow StartStyle
        {
            get
            {
                return this._startStyle;
            }
        }

        /// <summary>
        /// End Arrow Type
        /// </summary>
        public DtPMArrow EndStyle
        {
            get
            {
                return this._endStyle;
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

        #endregion


        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        private CDtPMLine()
        {
            this._start = new Point(0, 0);
            this._end = new Point(0, 0);
            this._startStyle = DtPMArrow.None;
            this._endStyle = DtPMArrow.None;
            this._lineType = DtPMLineType.None;
            this._lineWidth = 0;
            // This is opaque black, because FromRgb sets alpha to 255. It is reachable only
            // through this private constructor.
            this._lineColor = System.Windows.Media.Color.FromRgb(0x00, 0x00, 0x00);
        }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmStart">Start Point</param>
        /// <param name="i_pmEnd">End Point</param>
        /// <param name="i_pmStartStyle">Start Arrow Type</param>
        /// <param name="i_pmEndStyle">End Arrow Type</param>
        /// <param name="i_pmLineType">Line Type</param>
        /// <param name="i_pmLineColor">Line Color</param>
        internal CDtPMLine(DT_PM_POINT i_pmStart,
                            DT_PM_POINT i_pmEnd,
                            short i_pmStartStyle,
                            short i_pmEndStyle,
                            short i_pmLineType,
                            UInt32 i_pmLineColor)
        {
            // Start and end go through the same point conversion, so both ends are expressed in
            // one coordinate system.
            this._start = CDtToAnnotationInfo.ToDtPixelPoint(ref i_pmStart);
            this._end = CDtToAnnotationInfo.ToDtPixelPoint(ref i_pmEnd);
            this._startStyle = CDtIwdPageObjectConverter.ToDtPMArrow(i_pmStartStyle);
            this._endStyle = CDtIwdPageObjectConverter.ToDtPMArrow(i_pmEndStyle);
            this._lineType = CDtIwdPageObjectConverter.ToDtPMLineType(i_pmLineType);
            // Reads the raw short code rather than the _lineType enum, so the width and the type
            // are each derived from the same input value.
            this._lineWidth = CDtIwdPageObjectConverter.GetLineWidthFromLineType(i_pmLineType);
            // unchecked reinterprets the unsigned color bits as a signed int without overflow
            // checks, so 0xFFFFFFFF becomes -1 rather than throwing in a checked context. Only the
            // Color of the returned brush is kept, and the brush itself is dropped.
            this._lineColor = CDtToAnnotationInfo.ToDtSolidColorBrush(unchecked((int)i_pmLineColor)).Color;
        }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmLineStructure">Line Information(Unicode)</param>
        internal CDtPMLine(ref DT_PM_LINE_W i_pmLineStructure)
            : this(i_pmLineStructure.Start,
                    i_pmLineStructure.End,
                    i_pmLineStructure.StartStyle,
                    i_pmLineStructure.EndStyle,
                    i_pmLineStructure.LineType,
                    i_pmLineStructure.LineColor)
        { }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmLineStructure">Line Information(Ansi)</param>
        internal CDtPMLine(ref DT_PM_LINE_A i_pmLineStructure)
            : this(i_pmLineStructure.Start,
                    i_pmLineStructure.End,
                    i_pmLineStructure.StartStyle,
                    i_pmLineStructure.EndStyle,
                    i_pmLineStructure.LineType,
                    i_pmLineStructure.LineColor)
        { }

        #endregion
    }
}
