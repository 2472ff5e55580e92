/*
 * Holds one black-out mark: a PDF quadrilateral, the WPF Shape drawn for it, a flag for whether it
 * lies over text, and a text mark number. It also answers whether a point hits the mark. IsHit
 * passes the point and the stored quad to IsWithinBounds, which picks a test by the quad's angle.
 * Near 0, 90, 180 or 270 degrees it compares coordinates with the corners, using a strict or a
 * looser tolerance, and then lets CheckSkewedBounds refine the answer. At any other angle it
 * checks the point against lines through all four edges. Failures are logged and rethrown as
 * LE_Exception tagged with CLASS_ID and a Method_ID value.
 */
namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    #region Using
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Shapes;

    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    #endregion

    public class LE_BlackOutMark
    {
        #region Variables

        /// <summary>
        /// Values identify which member raised an LE_Exception. They number from zero in
        /// declaration order, so inserting a member in the middle shifts the codes of every later
        /// member.
        /// </summary>
        private enum Method_ID
        {
            isHit,
            IsWithinBounds,
            LE_BlackOutMark,
            PixelToPoint,
            get_Bounds,
            set_Bounds,
            get_IsOverText,
            get_Instance,
            set_Instance,
            getTextBOMNumber
        }

        /// <summary>
        /// Class code passed with each Method_ID value to LE_Exception, so a logged error can be
        /// traced to this class.
        /// </summary>
        private const int CLASS_ID = 8;

        // Hit Test margin for BOM
        private const double BOM_HIT_MARGIN = 5;

        public const int NOT_TEXT_BOM = -1;
        /// <summary>
        /// WPF lays out 96 device-independent units per inch and a point is 1/72 inch, so one point
        /// equals 96 / 72 ≈ 1.333 such units.
        /// </summary>
        public const int STD_RESOLUTION = 96;
        public const double POINTS_IN_INCH = 72.0;

        private const double ROTATE_90 = 90;
        private const double ROTATE_180 = 180;
        private const double ROTATE_270 = 270;
        /// <summary>
        /// Tolerance for matching the angle, for the strict corner comparisons and for snapping
        /// edge-line offsets to zero. A point within 0.01 of an edge therefore still counts.
        /// </summary>
        private const double THRSHLD = 0.01;
        /// <summary>
        /// Looser tolerance for the second corner comparison in each right-angle branch. A point up
        /// to 0.3 outside an edge can still pass that comparison.
        /// </summary>
        private const double BOMTHRSHLD = 0.3;

        /// <summary>
        /// Read on every IsHit call, so replacing it through Bounds changes hit testing at once.
        /// </summary>
        private PdfQuad bounds;
        private Shape instance;
        private bool isOverText;
        private int textBOMNumber;
        #endregion Variables

        #region Instance method

        /// <summary>
        /// Bounds
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public PdfQuad Bounds
        {
            get
            {
                // The try/catch around a plain field read follows the pattern used by each member
                // here: any failure is logged and rethrown as LE_Exception with this accessor's
                // Method_ID value.
                try
                {
                    return (this.bounds);
                }
                catch (Exception error)
                {
                    LE_Defines.LogErrorException(error);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_Bounds, error, true);
                }
            }
            set
            {
                try
                {
                    this.bounds = value;
                }
                catch (Exception error)
                {
                    LE_Defines.LogErrorException(error);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_Bounds, error, true);
                }
            }
        }

        /// <summary>
        /// Instance
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Shape Instance
        {
            get
            {
                try
                {
                    return (this.instance);
                }
                catch (Exception error)
                {
                    LE_Defines.LogErrorException(error);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_Instance, error, true);
                }
            }
            set
            {
                try
                {
                    this.instance = value;
                }
                catch (Exception error)
                {
                    LE_Defines.LogErrorException(error);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_Instance, error, true);
                }
            }
        }

        /// <summary>
        /// IsOverText
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool IsOverText
        {
            // There is no setter, so IsOverText and TextBOMNumber stay as given to the
            // constructor.
            get
            {
                try
                {
                    return (this.isOverText);
                }
                catch (Exception error)
                {
                    LE_Defines.LogErrorException(error);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsOverText, error, true);
                }
            }
        }

        /// <summary>
        /// Gets Bom number
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public int TextBOMNumber
        {
            get
            {
                try
                {
                    return this.textBOMNumber;
                }
                catch (Exception error)
                {
                    LE_Defines.LogErrorException(error);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.getTextBOMNumber, error, true);
                }
            }
        }

        /// <summary>
        /// LE_BlackOutMark
        /// </summary>
        /// <param name="bounds"></param>
        /// <param name="instance"></param>
        /// <param name="isOverText"></param>
        /// <param name="textBOMNumber"></param>
        public LE_BlackOutMark(PdfQuad bounds, Shape instance, bool isOverText, int textBOMNumber)
        {
            // Stores the arguments without checking them.
            try
            {
                this.bounds = bounds;
                this.instance = instance;
                this.isOverText = isOverText;
                this.textBOMNumber = textBOMNumber;
            }
            catch (LE_Exception error)
            {
                // An LE_Exception already carries its origin, so it is rethrown unchanged rather
                // than wrapped a second time.
                LE_Defines.LogErrorException(error);
                throw;
            }
            catch (Exception error)
            {
                LE_Defines.LogErrorException(error);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.LE_BlackOutMark, error, true);
            }
        }

        /// <summary>
        /// isHit
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        internal bool IsHit(Point point)
        {
            // Starts false, so the answer stays false unless IsWithinBounds confirms the point.
            // Its exceptions reach the caller as LE_Exception.
            bool isHit = false;

            try
            {
                if (true == IsWithinBounds(point, this.bounds))
                {
                    isHit = true;
                }
            }
            catch (LE_Exception error)
            {
                LE_Defines.LogErrorException(error);
                throw;
            }
            catch (Exception error)
            {
                LE_Defines.LogErrorException(error);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.isHit, error, true);
            }

            return isHit;
        }
        #endregion Instance method

        #region Private method

        /// <summary>
        /// Validate the Point inside the BOM Rect
        /// </summary>
        /// <param name="point"></param>
        /// <param name="bounds"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static bool IsWithinBounds(Point point, PdfQuad bounds)
        {
            bool result = false;

            try
            {
                // Corners are copied into WPF Points. In the 0-degree branch a point only passes
                // if TopLeft.Y is at most BottomLeft.Y, give or take the tolerance, so Y grows
                // from top to bottom there.
                Point topLeftPoint = new Point(bounds.TopLeft.X, bounds.TopLeft.Y);
                Point topRightPoint = new Point(bounds.TopRight.X, bounds.TopRight.Y); ;
                Point bottomLeftPoint = new Point(bounds.BottomLeft.X, bounds.BottomLeft.Y);
                Point bottomRightPoint = new Point(bounds.BottomRight.X, bounds.BottomRight.Y); ;

                // An angle counts as 0, 90, 180 or 270 only within 0.01 degrees. Any other angle
                // falls through to the edge-line test at the end.
                if (Math.Abs(bounds.Angle) < THRSHLD)
                {
                    // Two alternatives are tried: a strict box from BottomLeft/TopRight and a
                    // looser one from TopLeft/BottomRight. Example: with TL (10,10), TR (50,10),
                    // BL (10,30), BR (50,30), the point (50.2, 20) fails the strict box because it
                    // is 0.2 past X 50. It passes the loose one because 0.2 < 0.3.
                    if (((point.X > bottomLeftPoint.X || Math.Abs(point.X - bottomLeftPoint.X) < THRSHLD) && (point.X < topRightPoint.X || Math.Abs(point.X - topRightPoint.X) < THRSHLD)
                        && (point.Y > topLeftPoint.Y || Math.Abs(point.Y - topLeftPoint.Y) < THRSHLD) && (point.Y < bottomLeftPoint.Y || Math.Abs(point.Y - bottomLeftPoint.Y) < THRSHLD))
                        ||
                        ((point.X > topLeftPoint.X || Math.Abs(point.X - topLeftPoint.X) < BOMTHRSHLD) && (point.X < bottomRightPoint.X || Math.Abs(point.X - bottomRightPoint.X) < BOMTHRSHLD)
                        && (point.Y > topLeftPoint.Y || Math.Abs(point.Y - topLeftPoint.Y) < BOMTHRSHLD) && (point.Y < bottomRightPoint.Y || Math.Abs(point.Y - bottomRightPoint.Y) < BOMTHRSHLD)))
                    {
                        // Passing a corner test is not the final answer. CheckSkewedBounds
                        // decides, and it returns true outright when Skewness is zero.
                        result = CheckSkewedBounds(point, bounds);
                    }
                }
                else if (Math.Abs(bounds.Angle - ROTATE_90) < THRSHLD)
                { // 0 to 90 degree
                    // At 90 degrees the strict test spans X from BottomLeft to TopLeft and Y from
                    // BottomLeft to TopRight. The loose test accepts X from BottomRight up to
                    // TopLeft and Y from TopLeft down to BottomRight.
                    if (((point.X > bottomLeftPoint.X || Math.Abs(point.X - bottomLeftPoint.X) < THRSHLD) && (point.X < topLeftPoint.X || Math.Abs(point.X - topLeftPoint.X) < THRSHLD)
                        && (point.Y > bottomLeftPoint.Y || Math.Abs(point.Y - bottomLeftPoint.Y) < THRSHLD) && (point.Y < topRightPoint.Y || Math.Abs(point.Y - topRightPoint.Y) < THRSHLD))
                        ||
                        ((point.Y > topLeftPoint.Y || Math.Abs(point.Y - topLeftPoint.Y) < BOMTHRSHLD) && (point.Y < bottomRightPoint.Y || Math.Abs(point.Y - bottomRightPoint.Y) < BOMTHRSHLD)
                        && (point.X < topLeftPoint.X || Math.Abs(point.X - topLeftPoint.X) < BOMTHRSHLD) && (point.X > bottomRightPoint.X || Math.Abs(point.X - bottomRightPoint.X) < BOMTHRSHLD)))
                    {
                        result = CheckSkewedBounds(point, bounds);
                    }
                }
                else if (Math.Abs(bounds.Angle - ROTATE_180) < THRSHLD)
                { // 0 to 180 degree
                    // At 180 degrees the strict test spans X from TopRight to BottomLeft and Y
                    // from BottomRight to TopRight. The loose test reverses both comparisons
                    // against TopLeft and BottomRight.
                    if (((point.X > topRightPoint.X || Math.Abs(point.X - topRightPoint.X) < THRSHLD) && (point.X < bottomLeftPoint.X || Math.Abs(point.X - bottomLeftPoint.X) < THRSHLD)
                        && (point.Y > bottomRightPoint.Y || Math.Abs(point.Y - bottomRightPoint.Y) < THRSHLD) && (point.Y < topRightPoint.Y || Math.Abs(point.Y - topRightPoint.Y) < THRSHLD))
                        ||
                        ((point.X < topLeftPoint.X || Math.Abs(point.X - topLeftPoint.X) < BOMTHRSHLD) && (point.X > bottomRightPoint.X || Math.Abs(point.X - bottomRightPoint.X) < BOMTHRSHLD)
                        && (point.Y < topLeftPoint.Y || Math.Abs(point.Y - topLeftPoint.Y) < BOMTHRSHLD) && (point.Y > bottomRightPoint.Y || Math.Abs(point.Y - bottomRightPoint.Y) < BOMTHRSHLD)))
                    {
                        result = CheckSkewedBounds(point, bounds);
                    }
                }
                else if (Math.Abs(bounds.Angle - ROTATE_270) < THRSHLD)
                { // 0 to 270 degree
                    // At 270 degrees the strict test spans X from TopRight to BottomRight and Y
                    // from TopRight to BottomLeft. The loose test takes Y from BottomRight up to
                    // TopLeft and X from TopLeft to BottomRight.
                    if (((point.X > topRightPoint.X || Math.Abs(point.X - topRightPoint.X) < THRSHLD) && (point.X < bottomRightPoint.X || Math.Abs(point.X - bottomRightPoint.X) < THRSHLD)
                        && (point.Y > topRightPoint.Y || Math.Abs(point.Y - topRightPoint.Y) < THRSHLD) && (point.Y < bottomLeftPoint.Y || Math.Abs(point.Y - bottomLeftPoint.Y) < THRSHLD))
                        ||
                        ((point.Y < topLeftPoint.Y || Math.Abs(point.Y - topLeftPoint.Y) < BOMTHRSHLD) && (point.Y > bottomRightPoint.Y || Math.Abs(point.Y - bottomRightPoint.Y) < BOMTHRSHLD)
                        && (point.X > topLeftPoint.X || Math.Abs(point.X - topLeftPoint.X) < BOMTHRSHLD) && (point.X < bottomRightPoint.X || Math.Abs(point.X - bottomRightPoint.X) < BOMTHRSHLD)))
                    {
                        result = CheckSkewedBounds(point, bounds);
                    }
                }
                else
                {
                    // Each value is the point's Y minus the Y of the line through one edge at the
                    // point's X: test1 for the top edge, test2 the bottom, test3 the left, test4
                    // the right. Its sign shows which side of that line the point lies on.
                    double test1 = point.Y - topLeftPoint.Y - (((topRightPoint.Y - topLeftPoint.Y) / (topRightPoint.X - topLeftPoint.X)) * (point.X - topLeftPoint.X));
                    double test2 = point.Y - bottomLeftPoint.Y - (((bottomRightPoint.Y - bottomLeftPoint.Y) / (bottomRightPoint.X - bottomLeftPoint.X)) * (point.X - bottomLeftPoint.X));
                    double test3 = point.Y - topLeftPoint.Y - (((bottomLeftPoint.Y - topLeftPoint.Y) / (bottomLeftPoint.X - topLeftPoint.X)) * (point.X - topLeftPoint.X));
                    double test4 = point.Y - topRightPoint.Y - (((bottomRightPoint.Y - topRightPoint.Y) / (bottomRightPoint.X - topRightPoint.X)) * (point.X - topRightPoint.X));

                    // Offsets under 0.01 become zero, so a point on an edge line gives a zero
                    // product and counts as inside.
                    if (Math.Abs(test1) < THRSHLD)
                    {
                        test1 = 0;
                    }
                    if (Math.Abs(test2) < THRSHLD)
                    {
                        test2 = 0;
                    }
                    if (Math.Abs(test3) < THRSHLD)
                    {
                        test3 = 0;
                    }
                    if (Math.Abs(test4) < THRSHLD)
                    {
                        test4 = 0;
                    }

                    // Opposite signs mean the point lies between the lines. Example: TL (0,0), TR
                    // (10,10), BL (-10,10), BR (0,20) and point (0,10) give test1 = 10, test2 =
                    // -10, test3 = 10, test4 = -10. Both products are -100, so it is a hit.
                    if ((test1 * test2 <= 0) && (test3 * test4 <= 0))          // Multiplication of slope of BL & BR Points and slope of TL & TR Points
                    {
                        result = true;
                    }
                }
            }
            catch (LE_Exception error)
            {
                LE_Defines.LogErrorException(error);
                throw;
            }
            catch (Exception error)
            {
                LE_Defines.LogErrorException(error);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.IsWithinBounds, error, true);
            }

            return result;
        }

        /// <summary>
        /// CheckSkewedBounds
        /// </summary>
        /// <param name="point"></param>
        /// <param name="bounds"></param>
        /// <returns></returns>
        private static bool CheckSkewedBounds(Point point, PdfQuad bounds)
        {
            try
            {
                Point topLeftPoint = new Point(bounds.TopLeft.X, bounds.TopLeft.Y);
                Point topRightPoint = new Point(bounds.TopRight.X, bounds.TopRight.Y); ;
                Point bottomLeftPoint = new Point(bounds.BottomLeft.X, bounds.BottomLeft.Y);
                Point bottomRightPoint = new Point(bounds.BottomRight.X, bounds.BottomRight.Y); ;

                // With no skew, the corner test in IsWithinBounds stands on its own and the point
                // is accepted.
                if (Math.Abs(bounds.Skewness) > 0)
                {
                    // Offsets from the left edge line (TopLeft to BottomLeft) and the right edge
                    // line (TopRight to BottomRight). Unlike the general test in IsWithinBounds,
                    // these are not snapped to zero, so only a point exactly on a line gives zero.
                    double test1 = point.Y - topLeftPoint.Y - (((bottomLeftPoint.Y - topLeftPoint.Y) / (bottomLeftPoint.X - topLeftPoint.X)) * (point.X - topLeftPoint.X));
                    double test2 = point.Y - topRightPoint.Y - (((bottomRightPoint.Y - topRightPoint.Y) / (bottomRightPoint.X - topRightPoint.X)) * (point.X - topRightPoint.X));

                    // Opposite signs, or a zero, place the point between the two slanted side
                    // lines.
                    return (test1 * test2 <= 0) ? true : false; // Multiplication of slope of TL & BL Points and slope of TR& BR Points
                }
                else
                {
                    return true;
                }
            }
            finally
            {
            }
        }
        #endregion Private method
    }
}
