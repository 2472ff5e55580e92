/*
 * Builds the point lists for a chain of cubic Bézier segments through a sequence of points. The
 * list is laid out as a start point followed by triples of first control, second control and end
 * point. On the instance path, AddPoint collects points one at a time and works out smooth control
 * points for each interior point from its two neighbours. GetAllPoints then flattens them in that
 * layout, and Clear empties the shared list. The static PointSetToBezierCurvePoints builds the
 * same layout with every control equal to its knot, so its segments are straight.
 */
using Selnevel.iW.Common.Library.Log;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    internal class CDtBezierCurves
    {
        public static double MIN_POINTS_COUNT = 4;    /* minimal count of points */
        /// <summary>
        /// Each control point sits this fraction of the adjacent segment's length away from its
        /// knot: a 10-unit segment puts the control 2.5 units away.
        /// </summary>
        public const double SMOOTH_HINT = 0.25;   /* empirical value, for exact prognosis depends on accepted points */

        /***************************** inner type *****************************/
        private class CDtBezierPoint
        {
            public Point ControlNextPoint { get; set; }
            public Point ControlPrevPoint { get; set; }
            public Point CenterPoint { get; set; }

            private CDtBezierPoint() { }
            /// <summary>
            /// All three points start at the input position, so a knot whose controls are never
            /// computed gives a sharp corner rather than a curve.
            /// </summary>
            internal static CDtBezierPoint CreateNewBezierPoint(Point i_point)
            {
                return new CDtBezierPoint() { CenterPoint = i_point, ControlPrevPoint = i_point, ControlNextPoint = i_point };
            }
        }
        /**********************************************************************/

        private IList<CDtBezierPoint> m_bezierPoints;
  
        internal CDtBezierCurves()
        {
            m_bezierPoints = new List<CDtBezierPoint>();
        }

        /// <summary>
        /// 基準点セットからベジェ曲線の座標点一覧を作成する
        /// </summary>
        /// <param name="i_pointSet">基準点セット</param>
        /// <returns>ベジェ曲線の座標点一覧</returns>
        /// <remarks>
        ///     [Base Point Set] P0, P1, P2, ... PN
        /// 
        ///     [Bezier Curves] c0, p0-1, p0, p0-2, c1, p1-1, p1, p1-2, c2, ... , cN, pN-1, pN
        ///     <code>
        ///      c0  / | \    c1  / | \   c2  / | \ ...
        ///         /  |  \     /  |  \    /  |  \
        ///       P0--p0-1-P0--P1-p1-1-P1--P2-p2-1-P2...
        ///         \  |  /     \  |  /    \  |  /
        ///       P0--p0-2-P0--P1-p1-2-P1--P2-p2-2-P2...
        ///         /  |  \     /  | \     /  | \
        ///      
        ///     </code>
        /// </remarks>
        public static IList<Point> PointSetToBezierCurvePoints(IList<Point> i_pointSet)
        {
            // Stays null if the argument check throws, so the finally block then logs a null
            // result.
            IList<Point> resultPointSet = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtBezierCurves." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_pointSet);
                if (i_pointSet == null)
                {
                    ArgumentNullException e = new ArgumentNullException("i_pointSet");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }

                resultPointSet = new List<Point>();

                // An empty input returns an empty list, not null.
                if (i_pointSet.Count > 0)
                {
                    /* set up first knot */
                    resultPointSet.Add(i_pointSet[0]);
                    resultPointSet.Add(i_pointSet[0]);

                    if (i_pointSet.Count > 1)
                    {
                        // Each later point is added as the second control of the incoming segment
                        // and as its end, then once more as the first control of the outgoing
                        // segment. Three points give P0,P0,P1,P1,P1,P2,P2, which is 3N-2 = 7
                        // entries.
                        for (int i = 1; i < i_pointSet.Count; i++)
                        {
                            /*
                             * P0, P1 は上で同じ座標を繰り返したので、P1-p1-1, P1-p1-2 の 2 つ目はスキップする。
                             */
                            resultPointSet.Add(i_pointSet[i]);

                            resultPointSet.Add(i_pointSet[i]);
                            // The last point starts no outgoing segment, so it gets no third copy.
                            if (i < i_pointSet.Count - 1)
                            {
                                resultPointSet.Add(i_pointSet[i]);
                            }
                        }
                    }
                    else
                    {
                        /*
                         * P0 しか無い場合、他のカーブと合わせるために 2 回追加する。
                         */
                        resultPointSet.Add(i_pointSet[0]);
                        // Together with the two copies above, a single point yields four copies: a
                        // start plus one zero-length segment, matching the start-plus-triples
                        // layout.
                        resultPointSet.Add(i_pointSet[0]);
                    }
                }
            }
            finally
            {
                // Runs even when the null check throws, logging the result through the same logger
                // call used at entry.
                CDtDefines.LOGGER.LogFunctionStart("CDtBezierCurves." + CIwLogger.GetMethodName(), "Return = {0}",  resultPointSet);
            }

            return resultPointSet;
        }

        internal void AddPoint(Point i_point)
        {
            CDtBezierPoint BezierPoint = CDtBezierPoint.CreateNewBezierPoint(i_point);
            m_bezierPoints.Add(BezierPoint);

            // Nothing is computed until there are three knots. Each call works out the controls of
            // the second-to-last knot from it and its two neighbours, since the newest knot has no
            // successor yet.
            if (m_bezierPoints.Count > 2)
            {
                {
                    int lastIdx = m_bezierPoints.Count;
                    CDtBezierPoint prevBezierPoint = m_bezierPoints[lastIdx - 3];
                    CDtBezierPoint currBezierPoint = m_bezierPoints[lastIdx - 2];
                    CDtBezierPoint nextBezierPoint = m_bezierPoints[lastIdx - 1];

                    Point? prevControlPoint = null;
                    Point? nextControlPoint = null;
                    {
                        // Returns false when two consecutive knots coincide; the controls then
                        // stay at their centers.
                        if (calculateCenterControlPoint(prevBezierPoint.CenterPoint, currBezierPoint.CenterPoint, nextBezierPoint.CenterPoint, ref prevControlPoint, ref nextControlPoint))
                        {
                            if (prevControlPoint != null)
                            {
                                if (m_bezierPoints.Count == 3)
                                {
                                    // The first knot gets a next control only when the first
                                    // segment is being formed. It reuses the second knot's
                                    // incoming control, so both inner controls of that segment
                                    // coincide. Later previous knots already got theirs while they
                                    // were the middle knot.
                                    prevBezierPoint.ControlNextPoint = prevControlPoint.Value;
                                }
                                currBezierPoint.ControlPrevPoint = prevControlPoint.Value;
                            }
                            if (nextControlPoint != null)
                            {
                                currBezierPoint.ControlNextPoint = nextControlPoint.Value;
                                // The newest knot's incoming control is set provisionally to the
                                // same point. It is overwritten when the next AddPoint makes this
                                // knot the middle one.
                                nextBezierPoint.ControlPrevPoint = nextControlPoint.Value;
                            }
                        }
                    }
                }
            }
        }

        internal PointCollection GetAllPoints()
        {
            PointCollection pointSet = new PointCollection();

            if (m_bezierPoints.Count > 0)
            {
                // Output order is the first center and its next control, then for each later knot
                // its previous control and center, plus its next control unless it is last. This
                // gives 3N-2 points; a single knot yields two copies of itself.
                pointSet.Add(m_bezierPoints[0].CenterPoint);
                pointSet.Add(m_bezierPoints[0].ControlNextPoint);

                for (int i = 1; i < m_bezierPoints.Count; i++)
                {
                    CDtBezierPoint bezierPoint = m_bezierPoints[i];
                    pointSet.Add(bezierPoint.ControlPrevPoint);
                    pointSet.Add(bezierPoint.CenterPoint);
                    if (i < m_bezierPoints.Count - 1)
                    {
                        pointSet.Add(bezierPoint.ControlNextPoint);
                    }
                }
            }

            return pointSet;
        }

        internal void Clear()
        {
            // Discards all knots together with their computed controls, so the next AddPoint
            // starts a new curve.
            m_bezierPoints.Clear();
        }

        private static bool calculateCenterControlPoint(Point i_prevPoint, Point i_currPoint, Point i_nextPoint, ref Point? o_prevControl, ref Point? o_nextControl)
        {
            bool result = false;

            Vector vPrevCurr = i_currPoint - i_prevPoint;
            Vector vCurrNext = i_nextPoint - i_currPoint;
            double lengthPrevCurr = vPrevCurr.Length;
            double lengthCurrNext = vCurrNext.Length;
            // Zero-length sides would divide by zero below. When neighbours coincide, the outputs
            // are left untouched and the method returns false.
            if ((lengthPrevCurr > 0) && (lengthCurrNext > 0))
            {
                // Blends the reversed incoming side with the outgoing side, each weighted by the
                // other side's length; its perpendicular becomes the tangent direction at the
                // knot. For prev (0,0), curr (10,0), next (10,10) this gives (-5,5).
                Vector vCurrentCenterNormal = -lengthCurrNext / (lengthPrevCurr + lengthCurrNext) * vPrevCurr + lengthPrevCurr / (lengthPrevCurr + lengthCurrNext) * vCurrNext;
                double lengthCurrentCenterNormal = vCurrentCenterNormal.Length;

                Vector vCenterNormal = new Vector();
                {
                    double cos = (vPrevCurr * vCurrNext) / (lengthPrevCurr * lengthCurrNext);

                    // The perpendicular (-y, x) is used unless the sides point the same way (cos
                    // 1) or the blend vanishes; then the outgoing direction serves as the tangent.
                    // In the example, (-5,5) becomes (-5,-5), normalized to about (-0.707,-0.707).
                    vCenterNormal.X = ((cos < 1) && (lengthCurrentCenterNormal > 0))
                        ? (-vCurrentCenterNormal.Y)
                        : vCurrNext.X;
                    vCenterNormal.Y = ((cos < 1) && (lengthCurrentCenterNormal > 0))
                        ? (vCurrentCenterNormal.X)
                        : vCurrNext.Y;

                    vCenterNormal.Normalize();
                }

                // Chooses the sign so that the incoming control lies back toward the previous knot
                // and the outgoing control lies forward toward the next knot.
                if (vPrevCurr * vCenterNormal <= 0)
                {
                    // In the example the dot product is about -7.07, so the controls are (10,0) ±
                    // 2.5·(-0.707,-0.707): about (8.23,-1.77) and (11.77,1.77).
                    o_prevControl = i_currPoint + SMOOTH_HINT * lengthPrevCurr * vCenterNormal;
                    o_nextControl = i_currPoint - SMOOTH_HINT * lengthCurrNext * vCenterNormal;
                }
                else
                {
                    o_prevControl = i_currPoint - SMOOTH_HINT * lengthPrevCurr * vCenterNormal;
                    o_nextControl = i_currPoint + SMOOTH_HINT * lengthCurrNext * vCenterNormal;
                }
                result = true;
            }

            return result;
        }
    }
}
