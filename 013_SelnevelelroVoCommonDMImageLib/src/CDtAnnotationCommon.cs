/*
 * Provides static geometry and font helpers for drawing annotation line ends. The angle helpers
 * turn the direction from a start point to an end point into radians or degrees. GetArrowCapPoint
 * uses the radian form to step along a line. The three create methods each build a circle, square
 * or triangle cap around a drawing point, scaled by line thickness times a length factor. The
 * square and triangle are rotated by a degree angle such as GetLineAngle returns, and every shape
 * is frozen before it is returned. The font helpers summarise the weights found in a set of
 * typefaces.
 */
namespace Selnevel.elroVo.Common.DMImageLib
{
    using System;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Media;
    using Selnevel.iW.Common.Library.Log;
    using LEAD = Leadtools;

    /// <summary>
    /// Holds only static members; the private constructor keeps it from being instantiated.
    /// </summary>
    internal sealed class CDtAnnotationCommon
    {
        /// <summary>
        /// Shared logger that records entry and exit of the geometry builders.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("DMI");

        /// <summary>
        /// Degrees per radian (180/π, about 57.2958), used to turn Atan2 results into degrees.
        /// </summary>
        private const double s_dbRadian = 360.0 / (Math.PI * 2);

        #region Constructor

        /// <summary>
        /// コンストラクタをprivate化
        /// </summary>
        private CDtAnnotationCommon()
        {
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// 線の角度から終端に表示するＰｏｉｎｔを設定する
        /// </summary>
        /// <param name="dbStartX">Endポイントのｘ座標</param>
        /// <param name="dbStartY">Endポイントのｙ座標</param>
        /// <param name="dbEndX">Beginポイントのｘ座標</param>
        /// <param name="dbEndY">Beginポイントのｙ座標</param>
        /// <param name="dbLineWide">線の幅</param>
        /// <returns>終端のPoint</returns>
        public static Point GetArrowCapPoint(double dbStartX, double dbStartY, double dbEndX, double dbEndY, double dbLineWide)
        {
            // The point is moved away from the start by exactly the line width.
            double dbLen = dbLineWide;
            // The direction runs from (dbStartX, dbStartY) toward (dbEndX, dbEndY); a zero-length
            // line gives Atan2(0, 0) = 0, so the step then goes along +X.
            double radian = getLineRadian(dbStartX, dbStartY, dbEndX, dbEndY);

            Point changePoint = new Point();
            // Example: start (0,0), end (3,4), width 5 gives cos 0.6 and sin 0.8, so the result is
            // (3,4).
            changePoint.X = dbStartX + Math.Cos(radian) * dbLen;
            changePoint.Y = dbStartY + Math.Sin(radian) * dbLen;

            return changePoint;
        }

        /// <summary>
        /// 線の角度を求める
        /// </summary>
        /// <param name="i_basingPoint">基点</param>
        /// <param name="i_endPoint">終点</param>
        /// <returns></returns>
        public static double GetLineAngle(Point i_basingPoint, Point i_endPoint)
        {
            // Returns degrees in the range −180 to 180, which matches the unit RotateTransform
            // expects in the create methods.
            return getLineAngle(i_basingPoint.X, i_basingPoint.Y, i_endPoint.X, i_endPoint.Y);
        }

        /// <summary>
        /// 線の角度を求める
        /// </summary>
        /// <param name="dbStartX">Endポイントのｘ座標</param>
        /// <param name="dbStartY">Endポイントのｙ座標</param>
        /// <param name="dbEndX">Beginポイントのｘ座標</param>
        /// <param name="dbEndY">Beginポイントのｙ座標</param>
        /// <returns>角度</returns>
        private static double getLineAngle(double dbStartX, double dbStartY, double dbEndX, double dbEndY)
        {
            // Atan2 takes dy before dx. In WPF's Y-down coordinates, positive angles therefore
            // turn clockwise on screen.
            double dbAngle = Math.Atan2(dbEndY - dbStartY, dbEndX - dbStartX) * s_dbRadian;
            return dbAngle;
        }

        /// <summary>
        /// Fontの太さの種類を取得
        /// </summary>
        /// <param name="i_typefaces">Typefaceのコレクション</param>
        /// <returns>Fontの太さ</returns>
        public static int GetFontWeightPattern(Collection<Typeface> i_typefaces)
        {
            // Weights are collected without duplicates, so the count is the number of distinct
            // weights; an empty input gives 0.
            Collection<FontWeight> weights = new Collection<FontWeight>();
            foreach (Typeface typeFace in i_typefaces)
            {
                if (!weights.Contains(typeFace.Weight))
                {
                    weights.Add(typeFace.Weight);
                }
            }

            return weights.Count;
        }

        /// <summary>
        /// 最も太いFontの太さを取得
        /// </summary>
        /// <param name="i_typefaces">Typefaceのコレクション</param>
        /// <returns>最も太いFontの太さ</returns>
        public static FontWeight GetBolderWeight(Collection<Typeface> i_typefaces)
        {
            if (0 < i_typefaces.Count)
            {
                // The first typeface seeds the maximum. On ties the earlier typeface is kept,
                // because only a strictly greater OpenType weight replaces it.
                FontWeight fontWeight = i_typefaces[0].Weight;
                foreach (Typeface typeFace in i_typefaces)
                {
                    // Weights are compared by their OpenType numeric value (for example 400 for
                    // normal, 700 for bold), since FontWeight itself is compared through these
                    // numbers here.
                    int nowWeight = fontWeight.ToOpenTypeWeight();
                    int compWeight = typeFace.Weight.ToOpenTypeWeight();

                    if (nowWeight < compWeight)
                    {
                        fontWeight = typeFace.Weight;
                    }
                }

                return fontWeight;
            }
            else
            {
                // With no typefaces there is nothing to compare, so the normal weight is the
                // fallback.
                return FontWeights.Normal;
            }
        }

        /// <summary>
        /// 直線の先端の角度を求める
        /// </summary>
        /// <param name="dbStartX">始端の座標ｘ</param>
        /// <param name="dbStartY">始端の座標ｙ</param>
        /// <param name="dbEndX">終端の座標ｘ</param>
        /// <param name="dbEndY">終端の座標ｙ</param>
        /// <returns>角度(ラジアン)</returns>
        public static double getLineRadian(double dbStartX, double dbStartY, double dbEndX, double dbEndY)
        {
            // Same direction as getLineAngle but left in radians for use with Math.Cos and
            // Math.Sin.
            double dbLineRadian = Math.Atan2(dbEndY - dbStartY, dbEndX - dbStartX);
            return dbLineRadian;
        }


        /// <summary>
        /// 先端が円の場合の形を選択
        /// </summary>
        /// <param name="i_drawingPoint">対象画像の座標</param>
        /// <param name="i_lineThickness">縦線の幅</param>
        /// <param name="i_length">図形の長さ</param>
        /// <returns>ジオメトリ</returns>
        public static Geometry createCircleEndPoint(Point i_drawingPoint, 
                                                    double i_lineThickness, 
                                                    double i_length)
        {
            StreamGeometry geometry = null;

            try
            {
                s_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}, {2}"
                    , i_drawingPoint, i_lineThickness, i_length);
                
                // The radius is thickness times length; with thickness 2 and length 3 the circle
                // has radius 6 and spans x−6 to x+6.
                double dblRadius = i_lineThickness * i_length;

                // The two points lie on opposite ends of a horizontal diameter through the drawing
                // point, so the circle is centred on it.
                Point point1 = new Point(i_drawingPoint.X + dblRadius, i_drawingPoint.Y);
                Point point2 = new Point(i_drawingPoint.X - dblRadius, i_drawingPoint.Y);

                // The arc size gives the ellipse radii, so both radii equal dblRadius and the arcs
                // are circular.
                Size size = new Size(i_lineThickness * i_length, i_lineThickness * i_length);

                geometry = new StreamGeometry();
                using (StreamGeometryContext geometryContext = geometry.Open())
                {
                    // The figure is filled and closed so the cap renders as a solid disc.
                    geometryContext.BeginFigure(point1, true, true);

                    // Because the endpoints are diametrically opposite, each small-arc clockwise
                    // sweep is exactly a semicircle; the two together form the full circle.
                    geometryContext.ArcTo(point2, size, 0, false, SweepDirection.Clockwise, true, false);
                    geometryContext.ArcTo(point1, size, 0, false, SweepDirection.Clockwise, true, false);
                }
                // Freezing makes the geometry unmodifiable, and it can then be shared across
                // threads.
                geometry.Freeze();
            }
            finally
            {
                // Runs even when building fails; the logged return is then null if the failure
                // came before the geometry was created.
                s_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Return = {0}"
                    , geometry);
            }
            
            return geometry;
        }

        /// <summary>
        /// 先端が四角の場合の形を選択
        /// </summary>
        /// <param name="i_drawingPoint">対象画像の座標</param>
        /// <param name="i_lineThickness">縦線の幅</param>
        /// <param name="i_length">図形の長さ</param>
        /// <param name="i_angle">角度</param>
        /// <returns>ジオメトリ</returns>
        public static Geometry createSquareEndPoint(Point i_drawingPoint,
                                                    double i_lineThickness,
                                                    double i_angle,
                                                    double i_length)
        {
            StreamGeometry geometry = null;
            try
            {
                s_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}, {2}, {3}"
                    , i_drawingPoint, i_lineThickness, i_angle, i_length);

                // Half the side length, so the square's side is thickness × length; thickness 2
                // and length 4 give corners 4 units from the centre along each axis.
                double dblLen = i_lineThickness * (i_length / 2);

                Point point1 = new Point(i_drawingPoint.X - dblLen, i_drawingPoint.Y - dblLen);
                Point point2 = new Point(i_drawingPoint.X + dblLen, i_drawingPoint.Y - dblLen);
                Point point3 = new Point(i_drawingPoint.X - dblLen, i_drawingPoint.Y + dblLen);
                Point point4 = new Point(i_drawingPoint.X + dblLen, i_drawingPoint.Y + dblLen);

                geometry = new StreamGeometry();
                using (StreamGeometryContext geometryContext = geometry.Open())
                {
                    // Corners are visited top-left, top-right, bottom-right, then bottom-left, and
                    // the figure closes back to the first. This ordering avoids a crossed bow-tie
                    // shape.
                    geometryContext.BeginFigure(point1, true, true);
                    geometryContext.LineTo(point2, true, false);
                    geometryContext.LineTo(point4, true, false);
                    geometryContext.LineTo(point3, true, false);
                }

                //回転処理
                geometry.Transform = new RotateTransform(i_angle, i_drawingPoint.X, i_drawingPoint.Y);

                // The rotation about the drawing point is set before freezing, because a frozen
                // geometry can no longer take a new Transform.
                geometry.Freeze();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Return = {0}"
                    , geometry);
            }
            
            return geometry;
        }

        /// <summary>
        /// 矢印形を作る
        /// </summary>
        /// <param name="i_drawingPoint">対象画像の座標</param>
        /// <param name="i_lineThickness">線の幅</param>
        /// <param name="i_angle">角度</param>
        /// <param name="i_length">図形の長さ</param>
        /// <param name="i_isClosed">形状が閉じられているか</param>
        /// <returns>ジオメトリ</returns>
        public static Geometry createArrowEndPoint(Point i_drawingPoint, 
                                                   double i_lineThickness,
                                                   double i_angle,
                                                   double i_length,
                                                   bool i_isClosed)
        {
            StreamGeometry geometry = null;
            try
            {
                s_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}, {2}, {3}, {4}"
                    , i_drawingPoint, i_lineThickness, i_angle, i_length, i_isClosed);

                // The triangle side equals thickness × length. Its height is side·√3/2, so
                // dblHeight is half·√3 before scaling by thickness.
                double half = i_length / 2;
                double dblHeight = half * Math.Sqrt(3);
                // The apex sits one line thickness to the right of the drawing point. The base
                // extends further right, so before rotation the arrow points back toward −X.
                Point point1 = new Point(i_drawingPoint.X + i_lineThickness, i_drawingPoint.Y);
                // Example: drawing point (0,0), thickness 1, length 4 gives point1 (1,0), point2
                // (4.46,−2) and point3 (4.46,2), an equilateral triangle with side 4.
                Point point2 = new Point(point1.X + (i_lineThickness * dblHeight), point1.Y - (i_lineThickness * half));
                Point point3 = new Point(point2.X, point1.Y + (i_lineThickness * half));

                geometry = new StreamGeometry();
                using (StreamGeometryContext geometryContext = geometry.Open())
                {
                    // i_isClosed sets both fill and closing. When true the cap is a solid
                    // triangle; when false it is an open V from point2 through the apex to point3.
                    geometryContext.BeginFigure(point2, i_isClosed, i_isClosed);
                    geometryContext.LineTo(point1, true, false);
                    geometryContext.LineTo(point3, true, false);
                }

                //回転処理
                geometry.Transform = new RotateTransform(i_angle, i_drawingPoint.X, i_drawingPoint.Y);

                // The geometry is frozen after the rotation is applied, as in the square cap.
                geometry.Freeze();
            }
            finally
            {
                // Logs the result or null even when an exception leaves the method early.
                s_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "Return = {0}"
                    , geometry);
            }
            
            return geometry;
        }

        #endregion
    } 
}
