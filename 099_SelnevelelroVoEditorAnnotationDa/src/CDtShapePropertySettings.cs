using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System.Collections.Generic;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    /// <summary>
    /// Represents the property setting for the Shape.
    /// </summary>
    public class CDtShapePropertySettings
    {
        #region Field

        /// <summary>
        /// The type of Line.
        /// </summary>
        private LineTypes m_lineType;

        /// <summary>
        /// CloudBezierPoints.
        /// </summary>
        private PointCollection _cloudBezierPoints;

        /// <summary>
        /// Line pattern property.
        /// </summary>
        private DoubleCollection _linePattern;

        /// <summary>
        /// Line Thickness property.
        /// </summary>
        private double _lineThickness;

        /// <summary>
        /// Minimum line Thickness property.
        /// </summary>
        private double _minimumLineThickness;

        /// <summary>
        /// Line color property.
        /// </summary>
        private SolidColorBrush _lineColor;

        /// <summary>
        /// Fill color property.
        /// </summary>
        private SolidColorBrush _fillColor;
        #endregion

        #region Property

        /// <summary>
        /// Gets or sets <see cref="LineTypes"/>.
        /// </summary>
        public LineTypes LineType
        {
            get
            {
                return m_lineType;
            }

            set
            {
                // Changing the type rebuilds LinePattern from the current thickness. Type and
                // thickness can therefore be set in either order, and the pattern always reflects
                // both latest values.
                m_lineType = value;
                
                // Get the pattern with the setting thickness.
                this.getLineDashPattern();
            }
        }

        /// <summary>
        /// Gets CloudBezierPoints.
        /// </summary>
        public PointCollection CloudBezierPoints
        {
            get
            {
                // Null until SetCloudBezierPoints is called. After that it is a frozen collection
                // that cannot be modified.
                return _cloudBezierPoints;
            }
        }

        /// <summary>
        /// Gets and sets _linePattern.
        /// </summary>
        public DoubleCollection LinePattern
        {
            get
            {
                return _linePattern;
            }

            // LinePattern is only derived from type and thickness, so there is no public setter.
            private set
            {
                _linePattern = value;
            }
        }

        /// <summary>
        /// Gets and sets _lineThickness.
        /// </summary>
        public double LineThickness
        {
            get
            {
                return _lineThickness;
            }

            set
            {
                // A thickness change rescales the pattern too. A pattern built for an old
                // thickness would draw dashes of the wrong length.
                _lineThickness = value;
                
                // Get the pattern with the setting thickness.
                this.getLineDashPattern();
            }
        }

        /// <summary>
        /// Gets and sets _lineColor.
        /// </summary>
        public SolidColorBrush LineColor
        {
            get
            {
                return _lineColor;
            }

            set
            {
                _lineColor = value;
            }
        }

        /// <summary>
        /// Gets and sets the fill color.
        /// </summary>
        public SolidColorBrush FillColor
        {
            get
            {
                return _fillColor;
            }

            set
            {
                _fillColor = value;
            }
        }

        /// <summary>
        /// Gets the collection of vertices that represent the high water mark of the annotation's size.
        /// This can be used to reconstitute the shape.
        /// ex:Line - Two vertices: the start point and the end point
        ///    Rectagle - Four vertices(clockwise from the upper left): the start point, the second point on the right side, 
        ///               the end point, and the last point on the bottom
        ///    Traingle - Four vertices(clockwise from the apex):the apex, the right point, the base point, and the left point
        /// </summary>
        public IList<Point> VerticesPositions { get; private set; }
            
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtShapePropertySettings" /> class.
        /// </summary>
        public CDtShapePropertySettings()
        {
            // Must be created before LineType is assigned. When the type has no pattern, the
            // setter clears LinePattern and would fail on null.
            _linePattern = new DoubleCollection();
            _cloudBezierPoints = null;
            this.LineColor = Brushes.Transparent;
            this.FillColor = Brushes.Transparent;
            // The type is set before the thickness, so the pattern is built twice. The result from
            // the thickness setter is the one kept.
            LineType = LineTypes.Solid;
            this.LineThickness = 0.0;
            // Starts empty, never null, which Clone relies on when it reads Count.
            this.VerticesPositions = new List<Point>();
        }

        #endregion

        #region Method

        /// <summary>
        /// Returns a copy of the object.
        /// </summary>
        /// <returns>Cloned object.</returns>
        public CDtShapePropertySettings Clone()
        {
            CDtShapePropertySettings clonedShapeSettings = new CDtShapePropertySettings();
            // Fields are copied directly instead of through the setters, so the pattern is not
            // recomputed and stays exactly as in the source.
            clonedShapeSettings.m_lineType = m_lineType;
            clonedShapeSettings._lineThickness = _lineThickness;
            clonedShapeSettings._minimumLineThickness = _minimumLineThickness;

            if (_linePattern != null)
            {
                // CloneCurrentValue gives the copy its own collections and brushes, so editing one
                // object never changes the other.
                clonedShapeSettings._linePattern = _linePattern.CloneCurrentValue();
            }
            else
            {
                clonedShapeSettings._linePattern = null;
            }

            if (_cloudBezierPoints != null)
            {
                clonedShapeSettings._cloudBezierPoints = _cloudBezierPoints.CloneCurrentValue();
            }
            else
            {
                clonedShapeSettings._cloudBezierPoints = null;
            }

            if (_lineColor != null)
            {
                clonedShapeSettings._lineColor = _lineColor.CloneCurrentValue();
            }
            else
            {
                clonedShapeSettings._lineColor = null;
            }

            if (_fillColor != null)
            {
                clonedShapeSettings._fillColor = _fillColor.CloneCurrentValue();
            }
            else
            {
                clonedShapeSettings._fillColor = null;
            }

            // Copied only when non-empty. Otherwise the clone keeps the empty list its own
            // constructor made, so the two objects never share a list.
            if (0 < this.VerticesPositions.Count)
            {
                Point[] copyArray = new Point[this.VerticesPositions.Count];
                this.VerticesPositions.CopyTo(copyArray, 0);
                clonedShapeSettings.VerticesPositions = 
                    System.Linq.Enumerable.ToList(copyArray);
            }

            return clonedShapeSettings;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            string returnString = new StringBuilder().Append("LineType:").Append(LineType).
                Append("; CloudBezierPoints:").Append(this.CloudBezierPoints).
                Append("; LinePattern:").Append(this.LinePattern)
                .Append("; LineThickness:").Append(this.LineThickness)
                .Append("; LineColor:").Append(this.LineColor).
                Append("; FillColor:").Append(this.FillColor).
                Append("; VerticesPositions:").Append(this.VerticesPositions)
                .ToString();
            return returnString;
        }

        /// <summary>
        /// Gets the changeable property value.
        /// </summary>
        /// <param name="i_property">Property type.</param>
        /// <returns>Property value.</returns>
        public virtual object GetPropertyValue(AnnotationPropertyType i_property)
        {
            object retObj = null;
            switch (i_property)
            {
                case AnnotationPropertyType.LineStyle:
                    retObj = this.LineType;
                    break;
                case AnnotationPropertyType.LineColor:
                    // Returns the brush instance itself, not a copy.
                    retObj = this.LineColor;
                    break;
                case AnnotationPropertyType.FillColor:
                    retObj = this.FillColor;
                    break;
                case AnnotationPropertyType.LineWidth:
                    // The thickness comes back as a boxed double.
                    retObj = this.LineThickness;
                    break;
                // Property types this class does not handle return null.
                default:
                    break;
            }

            return retObj;
        }

        /// <summary>
        /// Saves the cloud's bezier points.
        /// </summary>
        /// <param name="i_bezierPoints">Bezier points.</param>
        public void SetCloudBezierPoints(IList<Point> i_bezierPoints)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtShapePropertySettings.SetCloudBezierPoints",
                    "Argument1 = {0}",
                    i_bezierPoints);
                
                // The points are copied into a new collection, so later changes to i_bezierPoints
                // do not reach it.
                this._cloudBezierPoints = new PointCollection(i_bezierPoints);
                // Frozen so the collection cannot be changed through CloudBezierPoints and can be
                // read from other threads.
                this._cloudBezierPoints.Freeze();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtShapePropertySettings.SetCloudBezierPoints");
            }
        }

        /// <summary>
        /// Create the dash pattern.
        /// </summary>
        private void getLineDashPattern()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                
                DoubleCollection pattern = CDtDrawPattern.GetLinePatternPt(this.m_lineType);

                if (pattern != null)
                {
                    // Works on a clone so the pattern from CDtDrawPattern is never rescaled in
                    // place.
                    DoubleCollection copyPattern = pattern.Clone();
                    double thickness = LineThickness;
                    
                    for (int i = 0; i < copyPattern.Count; i++)
                    {
                        // WPF dash lengths are multiples of the pen thickness, so absolute lengths
                        // are divided by it. For example, 6,3 at thickness 3 becomes 2,1.
                        copyPattern[i] = copyPattern[i] / thickness;
                    }
                    this.LinePattern = copyPattern;
                }
                else
                {
                    // The type has no pattern, so the existing collection is emptied in place
                    // instead of being replaced.
                    this.LinePattern.Clear();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
