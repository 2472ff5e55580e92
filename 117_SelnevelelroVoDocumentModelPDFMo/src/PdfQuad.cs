/*
 * Models a four-cornered shape, such as a character or text outline, from its corner points, and
 * derives a rotation angle, width, height and skew from them. The first corner constructor
 * measures the angle along the top edge, and the vertical-text constructor measures it along the
 * left edge. Both share private helpers that turn two points into a direction in degrees or a
 * distance. Derived values are computed once in the constructor, and the corners have getters
 * only, so they stay in step with those values.
 */
using System;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// PdfQuad
    /// </summary>
    /// <remarks>４つの二点で構成される頂点情報</remarks>
    public class PdfQuad
    {
        #region private members
 
        /// <summary>
        /// 左上座標
        /// </summary>
        private Point topLeft;
        
        /// <summary>
        /// 右上座標
        /// </summary>
        private Point topRight;
        
        /// <summary>
        /// 左下座標
        /// </summary>
        private Point bottomLeft;
        
        /// <summary>
        /// 右下座標
        /// </summary>
        private Point bottomRight;
        
        /// <summary>
        /// 回転角度
        /// </summary>
        private double angle;

        /// <summary>
        /// 幅
        /// </summary>
        private double width;

        /// <summary>
        /// 高さ
        /// </summary>
        private double height;

        /// <summary>
        /// 歪み
        /// </summary>
        private double skewness;

        /// <summary>
        /// 垂直かどうか
        /// </summary>
        private bool isVertical;

        /// <summary>
        /// 垂直角
        /// </summary>
        private const double PERPENDICULAR_ANGLE = 90.0;

        /// <summary>
        /// 象限
        /// </summary>
        private const double QUARTER_REVOLUTION = 90.0f;

        /// <summary>
        /// 半回転
        /// </summary>
        private const double HALF_REVOLUTION = 180.0f;

        /// <summary>
        /// 回転
        /// </summary>
        private const double FULL_REVOLUTION = 360.0f;
        #endregion

        #region public methods

        /// <summary>
        /// 歪み
        /// </summary>
        public double Skewness
        {
            get { return skewness; }
        }

        /// <summary>
        /// 垂直か
        /// </summary>
        public bool IsVertical {
            get { return isVertical; }
            set { isVertical = value; }
        }

        /// <summary>
        /// 左上座標
        /// </summary>
        public Point TopLeft
        {
            get { return topLeft; }
        }
        
        /// <summary>
        /// 右上座標
        /// </summary>
        public Point TopRight
        {
            get { return topRight; }
        }

        /// <summary>
        /// 左下座標
        /// </summary>
        public Point BottomLeft
        {
            get { return bottomLeft; }
        }
        
        /// <summary>
        /// 右下座標
        /// </summary>
        public Point BottomRight
        {
            get { return bottomRight; }
        }

        /// <summary>
        /// 回転角度
        /// </summary>
        public double Angle
        {
            get { return angle; }
        }

        /// <summary>
        /// 幅
        /// </summary>
        public double Width
        {
            get { return width; }
        }

        /// <summary>
        /// 高さ
        /// </summary>
        public double Height
        {
            get { return height; }
        }

        /// <summary>
        /// PdfQuad_クラスのコンストラクタ
        /// </summary>
        /// <param name="topLeft">左上</param>
        /// <param name="topRight">右上</param>
        /// <param name="bottomLeft">左下</param>
        /// <param name="bottomRight">右下</param>
        public PdfQuad(Point topLeft, Point topRight, Point bottomLeft, Point bottomRight)
        {
            this.topLeft = topLeft;
            this.topRight = topRight;
            this.bottomLeft = bottomLeft;
            this.bottomRight = bottomRight;

            // The angle is the direction from topLeft to topRight: with topLeft (0,0) and topRight
            // (10,0) it is 0, and a top edge rising to the right in y-down coordinates gives a
            // value just under 360.
            angle = ComputeAngle(topLeft, topRight);
            // Both lengths are Euclidean; for example topLeft (0,0) and topRight (3,4) give a
            // width of 5.
            width = ComputeDistance(topLeft, topRight);
            height = ComputeDistance(topLeft, bottomLeft);
            // Skew is how far the left edge departs from being perpendicular to the top edge. With
            // topLeft (0,0), topRight (10,0) and bottomLeft (0,10), the left edge points at 90, so
            // skew is 90 + 0 - 90 = 0.
            skewness = PERPENDICULAR_ANGLE + angle - ComputeAngle(topLeft,bottomLeft);
            // The difference can leave the range when the top-edge angle is near 360, so it is
            // wrapped into -180 to 180; for example an angle of 350 and a left edge at 80 give
            // 360, folded to 0.
            if (skewness > HALF_REVOLUTION)
            {
                skewness -= FULL_REVOLUTION;
            }
            else if (skewness < -HALF_REVOLUTION)
            {
                skewness += FULL_REVOLUTION;
            }
        }
        
        /// <summary>
        /// PdfQuad_クラスのコンストラクタ
        /// </summary>
        /// <param name="topLeft">左上</param>
        /// <param name="topRight">右上</param>
        /// <param name="bottomLeft">左下</param>
        /// <param name="bottomRight">右下</param>
        /// <param name="isVertical">垂直か</param>
        public PdfQuad(Point topLeft, Point topRight, Point bottomLeft, Point bottomRight, bool isVertical)
        {
            this.topLeft = topLeft;
            this.topRight = topRight;
            this.bottomLeft = bottomLeft;
            this.bottomRight = bottomRight;
            this.isVertical = isVertical;

            // For vertical text the angle comes from the left edge, shifted back by 90 so that a
            // left edge pointing straight down, as from (0,0) to (0,10), gives 0.
            angle = ComputeVerticalAngle(topLeft, bottomLeft);
            width = ComputeDistance(topLeft, topRight);
            height = ComputeDistance(topLeft, bottomLeft);
            // ComputeVerticalAngle returns ComputeAngle of the same two points minus 90, so this
            // expression works out to zero apart from rounding, which is why no wrap-around step
            // follows.
            skewness = PERPENDICULAR_ANGLE + angle - ComputeAngle(topLeft, bottomLeft);
        }

        /// <summary>
        /// PdfQuad_クラスのコンストラクタ
        /// </summary>
        public PdfQuad()
        {
        }
        #endregion

        #region private methods

        /// <summary>
        /// 角度を計算する
        /// </summary>
        /// <param name="pointA">pointA</param>
        /// <param name="pointB">pointB</param>
        /// <returns>角度</returns>
        private static double ComputeAngle(Point pointA,Point pointB)
        {
            // The result is the direction of B seen from A, in degrees from 0 up to but not
            // including 360, measured from the positive X axis toward positive Y. The acute angle
            // of the segment is found first, then the signs of the differences pick the quadrant.
            double dDirRadian = 0;
            double dDirX = 0;
            
            dDirX = Math.Abs(pointA.X - pointB.X);
            
            // When the points share an X value the division gives infinity and Atan yields 90
            // degrees; if the points coincide it is 0/0, so the result is NaN.
            dDirRadian = Math.Atan(Math.Abs(pointA.Y - pointB.Y) / dDirX);
            dDirRadian = dDirRadian / Math.PI;
            dDirRadian = dDirRadian * HALF_REVOLUTION;

            //　右方向の場合
            if (pointA.X >= pointB.X)
            {
                // 右下方向の場合
                if (pointA.Y > pointB.Y)
                {
                    // B is above and to the left of A; for A (10,10) and B (0,0) the acute angle
                    // is 45 and the result is 225.
                    dDirRadian = HALF_REVOLUTION + dDirRadian;
                }
                else
                {
                    dDirRadian = HALF_REVOLUTION - dDirRadian;
                }
            }
            else
            {
                // 左下方向の場合
                if (pointA.Y > pointB.Y)
                {
                    // B is above and to the right; for A (0,10) and B (10,0) the result is 360 -
                    // 45 = 315.
                    dDirRadian = FULL_REVOLUTION - dDirRadian;
                }
            }
            
            return dDirRadian;
        }

        /// <summary>
        /// 距離を計算する
        /// </summary>
        /// <param name="pointA">頂点A</param>
        /// <param name="pointB">頂点B</param>
        /// <returns>距離</returns>
        private static double ComputeDistance(Point pointA, Point pointB)
        {
            double dx = Math.Abs(pointA.X - pointB.X);
            double dy = Math.Abs(pointA.Y - pointB.Y);

            // Each difference is squared, so taking absolute values first does not change the
            // result.
            return Math.Sqrt((dx * dx) + (dy * dy));
        }
        
        /// <summary>
        /// 垂直の角度を計算する
        /// </summary>
        /// <param name="pointA">pointA</param>
        /// <param name="pointB">pointB</param>
        /// <returns>角度</returns>
        private static double ComputeVerticalAngle(Point pointA, Point pointB)
        {
            double dDirRadian = 0;
            double dDirX = 0;

            dDirX = Math.Abs(pointA.X - pointB.X);

            dDirRadian = Math.Atan(Math.Abs(pointA.Y - pointB.Y) / dDirX);
            dDirRadian = dDirRadian / Math.PI;
            dDirRadian = dDirRadian * HALF_REVOLUTION;

            //　右方向の場合
            if (pointA.X >= pointB.X)
            {
                // 右下方向の場合
                if (pointA.Y > pointB.Y)
                {
                    dDirRadian = HALF_REVOLUTION + dDirRadian;
                }
                else
                {
                    dDirRadian = HALF_REVOLUTION - dDirRadian;
                }
            }
            else
            {
                // 左下方向の場合
                if (pointA.Y > pointB.Y)
                {
                    dDirRadian = FULL_REVOLUTION - dDirRadian;
                }
            }

            // Subtracting 90 makes a downward edge read 0, so results run from -90 up to but not
            // including 270.
            return dDirRadian - PERPENDICULAR_ANGLE;
        }
        #endregion
    }
}
