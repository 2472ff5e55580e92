/*
 * Builds the WPF shapes drawn at the ends of annotation lines. GetEndPointGeometry maps a
 * LineEndTypes value to one of the private builders and passes the line thickness, an angle in
 * degrees and the length from the settings. GetEndPointExcludedGeometry handles only Allow and
 * Triangle: it returns a small disk at the point with the closed arrow cut out of it. Each builder
 * lays its shape out around the drawing point along the X axis and sizes it by thickness times
 * length. All builders except the circle one then rotate the shape about that point, and every
 * builder freezes its result. The logger is the only shared state, so the methods can be called in
 * any order.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.Editor.Annotation.DataConvert;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    /// <summary> This class has functionalities to get LineEnd Geometry shapes.</summary>
    internal static class CDtEndPointDrawer
    {
        #region "Field(s)"

        /// <summary>logger</summary>
   	    private static CIwLogger s_logger = CIwLogManager.GetLogger("ANO");

        #endregion

        #region "Method(s)/Operator(s)/Constructor(s)"

        /// <summary>
        /// This method is used to create Geometry LineEnd shape.
        /// </summary>
        /// <param name="i_lineEndType">Indicate the LineEnd Type</param>
        /// <param name="i_drawingPoint">Indicate the drawing start point</param>
        /// <param name="i_lineThickness">Indicate the Pen Thickness</param>
        /// <param name="i_angle">Indicate the angle</param>
        /// <param name="i_settings">Indicate the LineSettings</param>
        /// <returns>Created Geometry LineEnd</returns>
        internal static Geometry GetEndPointGeometry(LineEndTypes i_lineEndType, Point i_drawingPoint, double i_lineThickness, double i_angle, CDtEndPointPropertySettings i_settings)
        {
            // This stays null when i_lineEndType matches no case below, so any unlisted type
            // returns null; i_settings is read only inside a matching case.
            Geometry geometry = null;
            try
            {
                // The end log in the finally block records the result even when a builder throws,
                // and in that case it logs null because nothing has been assigned yet.
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}, {4}", i_lineEndType, i_drawingPoint, i_lineThickness, i_angle, i_settings);

                switch (i_lineEndType)
                {
                    // Allow and Triangle use the same builder: Allow passes false to get an open,
                    // unfilled two-stroke arrow, and Triangle below passes true to get a filled,
                    // closed one.
                    case LineEndTypes.Allow:
                        geometry = createArrowEndPoint(i_drawingPoint, i_lineThickness, i_angle, i_settings.Length, false);
                        break;

                    // No angle is passed because a circle centred on the drawing point looks the
                    // same at any rotation.
                    case LineEndTypes.Circle:
                        geometry = createCircleEndPoint(i_drawingPoint, i_lineThickness, i_settings.Length);
                        break;

                    case LineEndTypes.Diamond:
                        geometry = createDiamondEndPoint(i_drawingPoint, i_lineThickness, i_angle, i_settings.Length);
                        break;

                    case LineEndTypes.Square:
                        geometry = createSquareEndPoint(i_drawingPoint, i_lineThickness, i_angle, i_settings.Length);
                        break;

                    // ReverseArrow and ReverseTriangle likewise differ only in the closed flag,
                    // which gives an open or a filled mirrored arrow.
                    case LineEndTypes.ReverseArrow:
                        geometry = createReverseArrowEndPoint(i_drawingPoint, i_lineThickness, i_angle, i_settings.Length, false);
                        break;

                    case LineEndTypes.ReverseTriangle:
                        geometry = createReverseArrowEndPoint(i_drawingPoint, i_lineThickness, i_angle, i_settings.Length, true);
                        break;

                    case LineEndTypes.Slash:
                        geometry = createSlashEndPoint(i_drawingPoint, i_lineThickness, i_angle, i_settings.Length);
                        break;

                    case LineEndTypes.Triangle:
                        geometry = createArrowEndPoint(i_drawingPoint, i_lineThickness, i_angle, i_settings.Length, true);
                        break;

                    case LineEndTypes.Butt:
                        geometry = createButtEndPoint(i_drawingPoint, i_lineThickness, i_angle, i_settings.Length);
                        break;
                }

            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", geometry);
            }
            return geometry;
        }

        /// <summary>
        /// This method is used to create LineEnd geometry with excluded Common point.
        /// </summary>
        /// <param name="i_lineEndType">Indicate the LineEnd Type</param>
        /// <param name="i_drawingPoint">Indicate the drawing start point</param>
        /// <param name="i_endPointPen">Indicate the LineEnd Style Pen</param>
        /// <param name="i_angle">Indicate the angle</param>
        /// <param name="i_settings">Indicate the LineSettings</param>
        /// <returns>Created CombinedGeometry LineEnd</returns>
        internal static Geometry GetEndPointExcludedGeometry(LineEndTypes i_lineEndType, Point i_drawingPoint, Pen i_endPointPen, double i_angle, CDtEndPointPropertySettings i_settings)
        {
            // The result is a disk whose radius equals the pen thickness, centred on the drawing
            // point, minus the area of the closed arrow; any type other than Allow or Triangle
            // returns null.
            Geometry outputGeometry = null;
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}, {4}", i_lineEndType, i_drawingPoint, i_endPointPen, i_angle, i_settings);

                Geometry sourceGeometry = null;
                // Allow and Triangle both use the filled, closed arrow here, because an open arrow
                // has no fill area to cut out of the disk.
                if (i_lineEndType == LineEndTypes.Allow || i_lineEndType == LineEndTypes.Triangle)
                {
                    // i_endPointPen must not be null, because its Thickness sets both the arrow
                    // size and the disk radius.
                    sourceGeometry = createArrowEndPoint(i_drawingPoint, i_endPointPen.Thickness, i_angle, i_settings.Length, true);
                    if (sourceGeometry != null)
                    {
                        // The arrow tip sits one thickness along X from the drawing point, so this
                        // disk of radius thickness just reaches the tip. Example: thickness 2 puts
                        // the tip at X+2 and the disk edge at X+2. The disk needs no rotation
                        // because it is symmetric about the point.
                        EllipseGeometry pointGeometry = new EllipseGeometry(i_drawingPoint, i_endPointPen.Thickness, i_endPointPen.Thickness);
                        // The arrow is turned into a PathGeometry of its filled outline so it can
                        // serve as the second operand of the combine below.
                        Geometry excludeGeometry = sourceGeometry.GetOutlinedPathGeometry();
                        // Exclude keeps only the parts of the disk that lie outside the arrow, and
                        // the null transform leaves the result in the same coordinates as its
                        // inputs.
                        outputGeometry = CombinedGeometry.Combine(pointGeometry, excludeGeometry, GeometryCombineMode.Exclude, null);
                    }
                }


            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", outputGeometry);
            }
            return outputGeometry;
        }

        /// <summary>
        /// This method is used to create EndPoint for LineEndTypes.arrow and LineEndTypes.closedArrow.
        /// </summary>
        /// <param name="i_drawingPoint">Indicate draw start point</param>
        /// <param name="i_lineThickness">Indicate linethickness</param>
        /// <param name="i_angle">Indicate the angle</param>
        /// <param name="i_length">Indicate the length</param>
        /// <param name="i_isClosed">Indicate Open or Closed</param>
        /// <returns>Created Geometry</returns>
        private static Geometry createArrowEndPoint(Point i_drawingPoint, double i_lineThickness, double i_angle, double i_length, bool i_isClosed)
        {
            StreamGeometry geometry = null;
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}, {4}", i_drawingPoint, i_lineThickness, i_angle, i_length, i_isClosed);

                // The shape is an equilateral triangle with side thickness * length: half the
                // length is the half-base, and the half-base times √3 is the height. Example:
                // length 2 and thickness 3 give baseline 1 and height about 1.732, so every side
                // is 3 * 2 = 6.
                double baseline = i_length / 2;
                double height = baseline * Math.Sqrt(3);

                // The tip sits one thickness to the right of the drawing point, and the base lies
                // further right at tip X + thickness * height. With the point at (0,0) and the
                // numbers above, the tip is (3,0) and the base corners are about (8.196,-3) and
                // (8.196,3).
                Point middlepoint = new Point(i_drawingPoint.X + i_lineThickness, i_drawingPoint.Y);
                Point toppoint = new Point(middlepoint.X + i_lineThickness * height, middlepoint.Y - i_lineThickness * baseline);
                Point bottompoint = new Point(toppoint.X, middlepoint.Y + i_lineThickness * baseline);

                geometry = new StreamGeometry();

                using (StreamGeometryContext context = geometry.Open())
                {
                    // The figure runs from the top corner through the tip to the bottom corner.
                    // One flag sets both filled and closed, so false leaves two unfilled strokes
                    // meeting at the tip, while true adds the base edge and a fill.
                    context.BeginFigure(toppoint, i_isClosed, i_isClosed);
                    context.LineTo(middlepoint, true, false);
                    context.LineTo(bottompoint, true, false);
                }

                // The rotation of i_angle degrees is about the drawing point, not the tip, so the
                // tip stays one thickness away from the point at any angle.
                geometry.Transform = new RotateTransform(i_angle, i_drawingPoint.X, i_drawingPoint.Y);
                // Freezing makes the geometry read-only, so its figures and Transform cannot
                // change after it is returned, and it can also be used from other threads.
                geometry.Freeze();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", geometry);
            }
            return geometry;
        }

        /// <summary>
        /// This method is used to create EndPoint for LineEndTypes.reverseArrow and LineEndTypes.reverseClosedArrow.
        /// </summary>
        /// <param name="i_drawingPoint">Indicate draw start point</param>
        /// <param name="i_lineThickness">Indicate linethickness</param>
        /// <param name="i_angle">Indicate angle</param>
        /// <param name="i_length">Indicate length</param>
        /// <param name="i_isClosed">Indicate Open or Close</param>
        /// <returns>Created Geometry</returns>
        private static Geometry createReverseArrowEndPoint(Point i_drawingPoint, double i_lineThickness, double i_angle, double i_length, bool i_isClosed)
        {
            StreamGeometry geometry = null;
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}, {4}", i_drawingPoint, i_lineThickness, i_angle, i_length, i_isClosed);

                // This builds the same equilateral triangle as the arrow builder, mirrored across
                // the vertical line through the drawing point.
                double baseline = i_length / 2;
                double height = baseline * Math.Sqrt(3);

                // Here the tip is one thickness to the left and the base lies further left.
                // Example: point (0,0), thickness 1 and length 2 give tip (-1,0) and base corners
                // about (-2.732,-1) and (-2.732,1); the arrow builder would give tip (1,0).
                Point middlepoint = new Point(i_drawingPoint.X - i_lineThickness, i_drawingPoint.Y);
                Point toppoint = new Point(middlepoint.X - i_lineThickness * height, middlepoint.Y - i_lineThickness * baseline);
                Point bottompoint = new Point(toppoint.X, middlepoint.Y + i_lineThickness * baseline);

                geometry = new StreamGeometry();

                using (StreamGeometryContext context = geometry.Open())
                {
                    context.BeginFigure(toppoint, i_isClosed, i_isClosed);
                    context.LineTo(middlepoint, true, false);
                    context.LineTo(bottompoint, true, false);
                }

                geometry.Transform = new RotateTransform(i_angle, i_drawingPoint.X, i_drawingPoint.Y);
                geometry.Freeze();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", geometry);
            }
            return geometry;
        }

        /// <summary>
        /// This method is used to create EndPoint for LineEndTypes.circle.
        /// </summary>
        /// <param name="i_drawingPoint">Indicate draw start point svalue.</param>
        /// <param name="i_lineThickness">Indicate Linethickness value.</param>
        /// <param name="i_length">Indicate length value.</param>
        /// <returns>Created Geometry</returns>
        private static Geometry createCircleEndPoint(Point i_drawingPoint, double i_lineThickness, double i_length)
        {
            StreamGeometry geometry = null;
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}", i_drawingPoint, i_lineThickness, i_length);

                // The radius is thickness * length, twice the half-size that the square and butt
                // builders use. Example: thickness 2 and length 3 give radius 6, a circle 12
                // across.
                double radius = i_lineThickness * i_length;

                // Start and end are the rightmost and leftmost points of the circle, on the
                // horizontal line through its centre.
                Point startpoint = new Point(i_drawingPoint.X + radius, i_drawingPoint.Y);
                Point endpoint = new Point(i_drawingPoint.X - radius, i_drawingPoint.Y);

                Size radiusSize = new Size(i_lineThickness * i_length, i_lineThickness * i_length);

                geometry = new StreamGeometry();

                using (StreamGeometryContext context = geometry.Open())
                {
                    context.BeginFigure(startpoint, true, true);
                    // Two half-circle arcs are drawn because an arc whose start and end points are
                    // the same draws nothing; each arc spans exactly 180 degrees.
                    context.ArcTo(endpoint, radiusSize, 0, false, SweepDirection.Clockwise, true, false);
                    context.ArcTo(startpoint, radiusSize, 0, false, SweepDirection.Clockwise, true, false);
                }

                // Unlike the other builders, this one sets no Transform.
                geometry.Freeze();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", geometry);
            }
            return geometry;
        }

        /// <summary>
        /// This method is used to create EndPoint for LineEndTypes.diamond.
        /// </summary>
        /// <param name="i_drawingPoint">Indicate draw start point value</param>
        /// <param name="i_lineThickness">Indicate linethickness value</param>
        /// <param name="i_angle">Indicate angle value</param>
        /// <param name="i_length">Indicate length</param>
        /// <returns>Created Geometry</returns>
        private static Geometry createDiamondEndPoint(Point i_drawingPoint, double i_lineThickness, double i_angle, double i_length)
        {
            StreamGeometry geometry = null;
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}", i_drawingPoint, i_lineThickness, i_angle, i_length);

                // The four corners lie thickness * length from the drawing point along each axis.
                // Example: thickness 1.5 and length 4 put the corners 6 away, so the diamond is 12
                // across.
                double radius = i_lineThickness * i_length;

                Point startpoint = new Point(i_drawingPoint.X - radius, i_drawingPoint.Y);
                Point toppoint = new Point(i_drawingPoint.X, i_drawingPoint.Y - radius);
                Point rightpoint = new Point(i_drawingPoint.X + radius, i_drawingPoint.Y);
                Point bottompoint = new Point(i_drawingPoint.X, i_drawingPoint.Y + radius);

                geometry = new StreamGeometry();

                using (StreamGeometryContext context = geometry.Open())
                {
                    // The path starts at the left corner and passes through the top, right and
                    // bottom corners, and the closed flag adds the last edge back to the left
                    // corner.
                    context.BeginFigure(startpoint, true, true);
                    context.LineTo(toppoint, true, false);
                    context.LineTo(rightpoint, true, false);
                    context.LineTo(bottompoint, true, false);
                }

                // A quarter turn maps the diamond onto itself, so only angles that are not
                // multiples of 90 degrees change its look.
                geometry.Transform = new RotateTransform(i_angle, i_drawingPoint.X, i_drawingPoint.Y);
                geometry.Freeze();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", geometry);
            }
            return geometry;
        }

        /// <summary>
        /// This method is used to create EndPoint for LineEndTypes.square.
        /// </summary>
        /// <param name="i_drawingPoint">Indicate draw start point</param>
        /// <param name="i_lineThickness">Indicate linethickness</param>
        /// <param name="i_angle">Indicate angle</param>
        /// <param name="i_length">Indicate length</param>
        /// <returns>Created Geometry</returns>
        private static Geometry createSquareEndPoint(Point i_drawingPoint, double i_lineThickness, double i_angle, double i_length)
        {
            StreamGeometry geometry = null;
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}", i_drawingPoint, i_lineThickness, i_angle, i_length);

                // side holds half the edge, so the full edge is thickness * length. Example:
                // thickness 2 and length 4 give side 4 and corners at ±4, an 8 by 8 square.
                double side = i_lineThickness * (i_length / 2);

                Point toplefpoint = new Point(i_drawingPoint.X - side, i_drawingPoint.Y - side);
                Point toprightpoint = new Point(i_drawingPoint.X + side, i_drawingPoint.Y - side);
                Point bottomleftpoint = new Point(i_drawingPoint.X - side, i_drawingPoint.Y + side);
                Point bottomrightpoint = new Point(i_drawingPoint.X + side, i_drawingPoint.Y + side);

                geometry = new StreamGeometry();

                using (StreamGeometryContext context = geometry.Open())
                {
                    // The corners are visited top-left, top-right, bottom-right, bottom-left so
                    // the edges do not cross, and the closed flag adds the last edge back to
                    // top-left.
                    context.BeginFigure(toplefpoint, true, true);
                    context.LineTo(toprightpoint, true, false);
                    context.LineTo(bottomrightpoint, true, false);
                    context.LineTo(bottomleftpoint, true, false);
                }

                geometry.Transform = new RotateTransform(i_angle, i_drawingPoint.X, i_drawingPoint.Y);
                geometry.Freeze();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", geometry);
            }
            return geometry;
        }

        /// <summary>
        /// This method is used to create EndPoint for LineEndTypes.butt.
        /// </summary>
        /// <param name="i_drawingPoint">Indicate draw start point</param>
        /// <param name="i_lineThickness">Indicate linethickness</param>
        /// <param name="i_angle">Indicate angle</param>
        /// <param name="i_length">Indicate length</param>
        /// <returns>Created Geometry</returns>
        private static Geometry createButtEndPoint(Point i_drawingPoint, double i_lineThickness, double i_angle, double i_length)
        {
            StreamGeometry geometry = null;
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}", i_drawingPoint, i_lineThickness, i_angle, i_length);

                // This is half of thickness * length, so the bar is thickness * length long and
                // centred on the drawing point. Example: thickness 2 and length 3 give radius 3,
                // so the bar runs from Y-3 to Y+3.
                double radius = i_lineThickness * i_length / 2;

                // Both ends share the drawing point's X, so before rotation the bar is
                // perpendicular to the X axis.
                Point toppoint = new Point(i_drawingPoint.X, i_drawingPoint.Y - radius);
                Point bottompoint = new Point(i_drawingPoint.X, i_drawingPoint.Y + radius);

                geometry = new StreamGeometry();
                using (StreamGeometryContext context = geometry.Open())
                {
                    // The figure is filled but not closed, and a single segment encloses no area,
                    // so only its stroke shows.
                    context.BeginFigure(toppoint, true, false);
                    context.LineTo(bottompoint, true, false);
                }

                geometry.Transform = new RotateTransform(i_angle, i_drawingPoint.X, i_drawingPoint.Y);
                geometry.Freeze();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", geometry);
            }
            return geometry;
        }

        /// <summary>
        /// This method is used to create EndPoint for LineEndTypes.slash.
        /// </summary>
        /// <param name="i_drawingPoint">Indicate draw start point</param>
        /// <param name="i_lineThickness">Indicate linethickness</param>
        /// <param name="i_angle">Indicate angle</param>
        /// <param name="i_length">Indicate length</param>
        /// <returns>Created Geometry</returns>
        private static Geometry createSlashEndPoint(Point i_drawingPoint, double i_lineThickness, double i_angle, double i_length)
        {
            StreamGeometry geometry = null;
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}", i_drawingPoint, i_lineThickness, i_angle, i_length);

                // A quarter of the length, and that quarter times √3, give a segment at 60 degrees
                // to the X axis with total length thickness * length. Example: thickness 1 and
                // length 4 give baseline 1 and height about 1.732, so the ends are (X+1, Y-1.732)
                // and (X-1, Y+1.732), 4 apart.
                double baseline = i_length / 4;
                double height = baseline * Math.Sqrt(3);

                // The two ends mirror each other through the drawing point, so the segment is
                // centred on it. With screen Y growing downward, it runs from upper right to lower
                // left.
                Point toppoint = new Point(i_drawingPoint.X + i_lineThickness * baseline, i_drawingPoint.Y - i_lineThickness * height);
                Point bottompoint = new Point(i_drawingPoint.X - i_lineThickness * baseline, i_drawingPoint.Y + i_lineThickness * height);

                geometry = new StreamGeometry();

                using (StreamGeometryContext context = geometry.Open())
                {
                    context.BeginFigure(toppoint, true, false);
                    context.LineTo(bottompoint, true, false);
                }

                // After rotation by i_angle, the slash keeps its 60-degree tilt relative to the
                // rotated axis.
                geometry.Transform = new RotateTransform(i_angle, i_drawingPoint.X, i_drawingPoint.Y);
                geometry.Freeze();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", geometry);
            }
            return geometry;
        }

        #endregion
    }
}
