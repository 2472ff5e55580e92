/*
 * Static helpers for the PDF model. They build line-cap geometry and do hit testing. They convert
 * between WPF device pixels (96 per inch, Y growing downward) and CPDFL page points (72 per inch,
 * measured up from the page bottom). They lay out TextBoxes in an off-screen window so the
 * rendered text can be taken as frozen DrawingGroups, rescale image frames into temporary TIFF
 * files, and build CPDFL text-state objects. The class cannot be instantiated, and its only state
 * is the per-thread shadow-window fields. For text, call InitializeCalculateShadowWindow first,
 * then GetCalculateTextBox, then GetDrawingGroupList on the returned box, and finally
 * CloseCalculateShadowWindow on the same thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Common.PaperUtility;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.Common.ImageLib;
using SystemFontFamily = System.Windows.Media.FontFamily;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// PDFModel共通クラス
    /// </summary>
    public sealed class CDtPDFModelCommon
    {
        /// <summary>
        /// 対応する画像ファイルの最大サイズ(インチ)
        /// </summary>
        private const int MAX_SUPPORT_IMAGE_SIZE = 19;

        /// <summary>
        /// Tiffファイル拡張子タイプ.tif
        /// </summary>
        private const string FILE_EXT_TIF_TIF = ".tif";

        /// <summary>
        /// Tiffファイル拡張子タイプ.tiff
        /// </summary>
        private const string FILE_EXT_TIF_TIFF = ".tiff";

        /// <summary>
        /// bmpファイル拡張子タイプ.bmp
        /// </summary>
        private const string FILE_EXT_BMP_BMP = ".bmp";

        /// <summary>
        /// jpgファイル拡張子タイプ.jpg
        /// </summary>
        private const string FILE_EXT_JPG_JPG = ".jpg";

        /// <summary>
        /// jpgファイル拡張子タイプ.jpeg
        /// </summary>
        private const string FILE_EXT_JPG_JPEG = ".jpeg";

        /// <summary>
        /// 8ポイント文字サイズ(Px)
        /// </summary>
        private const double s_dbPixelSize8Point = 10.666666666666666;

        /// <summary>
        ///  矢じりの角度(度)
        /// </summary>
        private const double s_dbArrowCapAngle = 30;

        /// <summary>
        /// 1ラジアン=57.29577951308232度
        /// </summary>
        private const double s_dbRadian = 57.29577951308232;

        /// <summary>
        /// openArrowの末尾の線の最小長さ(ポイント)
        /// </summary>
        private const double MIN_OPENARROW_LINEEDGE_LINELENGTH = 8;

        /// <summary>
        /// openArrowの末尾の線の長さの比率
        /// </summary>
        private const double OPENARROW_LINEEDGE_LINELENGTH = 5;

        /// <summary>
        /// 長さのデフォルト値
        /// </summary>
        private const double DEFAULT_LINELENGTH = 1;

        /// <summary>
        /// キャップが円の場合の円の最小直径(ポイント)
        /// </summary>
        private const double MIN_CIRCLE_LINEEDGE_DIAMETER = 8;

        /// <summary>
        /// キャップが円の場合の円の直径の比率
        /// </summary>
        private const double CIRCLE_LINEEDGE_DIAMETER = 4;

        /// <summary>
        /// HIT TEST のマージン(線矢印描画)
        /// </summary>
        public const int HIT_TEST_MARGIN_LINE = 12;

        /// <summary>
        /// HIT TEST のマージン(テキストボックス描画)
        /// </summary>
        public const int HIT_TEST_MARGIN_TEXT_BOX = 10;

        /// <summary>
        /// 改行文字
        /// </summary>
        public const string PDF_TEXT_NEWLINE = "\n";

        /// <summary>
        /// 結合できる個数
        /// </summary>
        public const int MAX_MERGE_TARGET = 100;

        /// <summary>
        /// インスタンス化させないためのコンストラクタ
        /// </summary>
        private CDtPDFModelCommon()
        {
        }

        #region 各オブジェクトのHitTestからコールする共通のメソッド

        /// <summary>
        /// 角度を返す。
        /// </summary>
        /// <param name="i_basingPoint">基点となるポイント。</param>
        /// <param name="i_endPoint">終点となるポイント。</param>
        /// <returns>角度(度数)。</returns>
        public static double GetLineAngle(Point i_basingPoint, Point i_endPoint)
        {
            // Passes the raw coordinates to getLineAngle, so the result is Atan2 of the Y then X
            // difference, in degrees between -180 and 180; because WPF Y grows downward, (0,0) to
            // (0,10) gives 90, and two equal points give 0.
            return getLineAngle(i_basingPoint.X, i_basingPoint.Y, i_endPoint.X, i_endPoint.Y);
        }

        /// <summary>
        /// 矢印のGeometryを作成する。
        /// </summary>
        /// <param name="dbStartX">始点のX座標</param>
        /// <param name="dbStartY">始点のY座標</param>
        /// <param name="dbEndX">終点のX座標</param>
        /// <param name="dbEndY">終点のY座標</param>
        /// <param name="dbLineWide">線幅</param>
        /// <param name="dbLineRatio">比率</param>
        /// <returns>作成したGeometry</returns>
        public static Geometry CreateArrowCapGeometry(double dbStartX, double dbStartY, double dbEndX, double dbEndY, double dbLineWide, double dbLineRatio)
        {
            // The start point is the arrow tip. Barb length is five line widths but never less
            // than the 8-point pixel size times the ratio: width 1 and ratio 1 give 10.67, width 3
            // gives 15.
            double dbArrowLength = GetArrowLineLength(dbLineWide, dbLineRatio);
            //矢印の角度を取る。
            double dbLineAngle = getLineAngle(dbStartX, dbStartY, dbEndX, dbEndY);

            //矢じりのTOP(時計方向計算)を求める
            double dbTopAngle = dbLineAngle + s_dbArrowCapAngle;
            //矢じりのBOTTONを求める
            double dbBootomAngle = dbLineAngle - s_dbArrowCapAngle;
            // スタートポイントの作成
            Point poStart = new Point(dbStartX, dbStartY);
            // 矢じりの両端のポイントの作成
            Point poTop = GetArrowSubLinePosition(dbStartX, dbStartY, dbTopAngle, dbArrowLength);
            // Both barb ends are measured from the tip toward the end point, at the line angle
            // plus and minus 30 degrees, so the barbs open toward the line body; for a rightward
            // line and length 10.67 they sit about 9.24 to the right and 5.33 above and below the
            // tip.
            Point poBottom = GetArrowSubLinePosition(dbStartX, dbStartY, dbBootomAngle, dbArrowLength);

            // 線１
            PathGeometry pgGraphic = new PathGeometry();
            // The figure runs from the top barb end to the tip and on to the bottom barb end,
            // forming a V that is stroked as an outline.
            LineSegment lsElement1 = new LineSegment(poTop, true);
            PathFigure pfPath = new PathFigure();
            pfPath.StartPoint = poTop;
            // Leaving the figure open keeps the two barb ends unconnected; closing it would add a
            // third side and turn the V into a triangle.
            pfPath.IsClosed = false;
            pfPath.Segments.Add(lsElement1);
            // 線２
            LineSegment lsElement2 = new LineSegment(poStart, true);
            pfPath.Segments.Add(lsElement2);
            // 線３
            LineSegment lsElement3 = new LineSegment(poBottom, true);
            pfPath.Segments.Add(lsElement3);
            pgGraphic.Figures.Add(pfPath);

            // Geometryの作成
            return (createGeometry(pgGraphic, poStart, 0));
        }

        /// <summary>
        /// 円のGeometryを作成する。
        /// </summary>
        /// <param name="dbStartX">始点のX座標</param>
        /// <param name="dbStartY">始点のY座標</param>
        /// <param name="dbEndX">終点のX座標</param>
        /// <param name="dbEndY">終点のY座標</param>
        /// <param name="dbLineWide">線幅</param>
        /// <param name="dbLineRatio">比率</param>
        /// <returns>作成したGeometry</returns>
        public static Geometry CreateEllipsCapGeometry(double dbStartX, double dbStartY, double dbEndX, double dbEndY, double dbLineWide, double dbLineRatio)
        {
            // The cap diameter is four line widths, raised to the 8-point pixel size times the
            // ratio when smaller; width 1 and ratio 1 give 10.67, width 5 gives 20.
            double dbMin = s_dbPixelSize8Point * dbLineRatio;
            double dbLength = CIRCLE_LINEEDGE_DIAMETER * dbLineWide;
            if (dbLength < dbMin)
            {
                dbLength = dbMin;
            }

            // 半径
            double dbRadius = dbLength / 2;
            //矢印の角度を取る。
            double dbLineAngle = getLineRadian(dbStartX, dbStartY, dbEndX, dbEndY);
            // The centre is pushed one radius from the start point toward the end point, so the
            // circle's edge touches the start point and the circle lies over the line; with a
            // rightward line and radius 5.33 the centre is at start.X + 5.33.
            EllipseGeometry egGraphic = new EllipseGeometry(new Point
                (dbStartX + (Math.Cos(dbLineAngle) * dbRadius), dbStartY + (Math.Sin(dbLineAngle) * dbRadius))
                , dbRadius, dbRadius);
            return egGraphic;
        }

        /// <summary>
        /// 円のX,Y座標を求める
        /// </summary>
        /// <param name="dbStartX">始点のX座標</param>
        /// <param name="dbStartY">始点のY座標</param>
        /// <param name="dbEndX">終点のX座標</param>
        /// <param name="dbEndY">終点のY座標</param>
        /// <param name="dbLineWide">線幅</param>
        /// <param name="dbLineRatio">比率</param>
        /// <returns>円の中心点</returns>
        public static Point GetEllipsCapCenterPoint(double dbStartX, double dbStartY, double dbEndX, double dbEndY, double dbLineWide, double dbLineRatio)
        {
            // Repeats the diameter and centre calculation of CreateEllipsCapGeometry, so the
            // centre returned here matches the drawn circle only while both methods keep the same
            // formula.
            double dbMin = s_dbPixelSize8Point * dbLineRatio;
            double dbLength = CIRCLE_LINEEDGE_DIAMETER * dbLineWide;
            if (dbLength < dbMin)
            {
                dbLength = dbMin;
            }
            // 半径
            double dbRadius = dbLength / 2;
            //矢印の角度を取る。
            double dbLineAngle = getLineRadian(dbStartX, dbStartY, dbEndX, dbEndY);

            Point poCenter = new Point();
            poCenter.X = dbStartX + (Math.Cos(dbLineAngle) * dbRadius);
            poCenter.Y = dbStartY + (Math.Sin(dbLineAngle) * dbRadius);

            return poCenter;
        }

        /// <summary>
        /// 矢印の矢印部分からのX、Y位置を求める
        /// </summary>
        /// <param name="dbStartX">始点のX座標</param>
        /// <param name="dbStartY">始点のY座標</param>
        /// <param name="dbEndX">終点のX座標</param>
        /// <param name="dbEndY">終点のY座標</param>
        /// <param name="dbLineWide">線幅</param>
        /// <returns>求めた位置</returns>
        public static Point GetArrowCapPoint(double dbStartX, double dbStartY, double dbEndX, double dbEndY, double dbLineWide)
        {
            // Returns the point one line width from the start along the line toward the end point;
            // start (0,0), end (0,20) and width 3 give (0,3).
            double dbLength = dbLineWide;
            double dbLineAngle = getLineRadian(dbStartX, dbStartY, dbEndX, dbEndY);
            return new Point
                (dbStartX + (Math.Cos(dbLineAngle) * dbLength), dbStartY + (Math.Sin(dbLineAngle) * dbLength));
        }

        #endregion

        #region 画面表示に利用する共通メソッド(サブクラス、サブシステム共通)

        /// <summary>
        /// 矢じりの長さを戻す。
        /// </summary>
        /// <param name="dbLineWide">線幅</param>
        /// <param name="dbLineRatio">比率</param>
        /// <returns>矢じりの長さ。</returns>
        public static double GetArrowLineLength(double dbLineWide, double dbLineRatio)
        {
            // With ratio 2 the floor becomes 21.33, so any width below about 4.27 still yields
            // 21.33; a zero width yields just the floor.
            double dbLength = dbLineWide * OPENARROW_LINEEDGE_LINELENGTH;
            double dbMin = s_dbPixelSize8Point * dbLineRatio;
            if (dbLength < dbMin)
            {
                dbLength = dbMin;
            }

            return dbLength;
        }

        /// <summary>
        /// 線幅を単位とした矢じりの長さを返す
        /// </summary>
        /// <param name="i_lineWidth">線幅</param>
        /// <param name="i_ratio">比率</param>
        /// <returns>線幅を単位とした矢じりの長さ</returns>
        public static double GetArrowUnitLength(double i_lineWidth, double i_ratio)
        {
            // A zero width is treated as 1 so the division by baseWidth below cannot be a division
            // by zero caused by the width.
            double useLineWidth = i_lineWidth;
            if (useLineWidth == 0)
            {
                useLineWidth = DEFAULT_LINELENGTH;
            }

            double baseWidth = (useLineWidth) * i_ratio;

            // Returns the arrow length in multiples of the scaled line width: the larger of 5
            // widths and 8 points times the ratio, divided by the width. Width 1, ratio 1 gives
            // max(5, 8) / 1 = 8; width 2, ratio 1 gives max(10, 8) / 2 = 5. A ratio of 0 makes
            // baseWidth 0 and the result NaN.
            return Math.Max(baseWidth * OPENARROW_LINEEDGE_LINELENGTH, MIN_OPENARROW_LINEEDGE_LINELENGTH * i_ratio) / baseWidth;
        }

        /// <summary>
        /// 線幅を単位とした円の半径を返す
        /// </summary>
        /// <param name="i_lineWidth">線幅</param>
        /// <param name="i_ratio">比率</param>
        /// <returns>線幅を単位とした円の半径</returns>
        public static double GetCircleUnitRadius(double i_lineWidth, double i_ratio)
        {
            // Same zero-width substitution as GetArrowUnitLength, for the same reason.
            double useLineWidth = i_lineWidth;
            if (useLineWidth == 0)
            {
                useLineWidth = DEFAULT_LINELENGTH;
            }

            double baseWidth = (useLineWidth) * i_ratio;

            // Returns the circle radius minus half the line width, in line widths: (max(4w, 8r) -
            // w) / 2 / w with w the scaled width. Width 1, ratio 1 gives (8 - 1) / 2 / 1 = 3.5;
            // width 3 gives (12 - 3) / 2 / 3 = 1.5. The floor here is 8 times the ratio, whereas
            // CreateEllipsCapGeometry uses the 10.67 pixel value.
            return (Math.Max(baseWidth * CIRCLE_LINEEDGE_DIAMETER, MIN_CIRCLE_LINEEDGE_DIAMETER * i_ratio) - baseWidth) / 2 / baseWidth;
        }

        /// <summary>
        /// 矢印の矢印部分(作画時にLineグラフィックへの変換で利用する)
        /// </summary>
        /// <param name="dbStartX">矢印の開始X座標</param>
        /// <param name="dbStartY">矢印の開始Y座標</param>
        /// <param name="dbArrawAngle">矢印の角度</param>
        /// <param name="dbArrowLength">矢印の長さ</param>
        /// <returns>作成したポイント</returns>
        public static Point GetArrowSubLinePosition(double dbStartX, double dbStartY, double dbArrawAngle, double dbArrowLength)
        {
            // 矢印物のエンドポイントを作成
            double dbEndX = dbStartX + (Math.Cos(dbArrawAngle / s_dbRadian) * dbArrowLength);
            // The angle arrives in degrees and is turned into radians by dividing by s_dbRadian; 0
            // moves along +X, and 90 moves along +Y, which is downward on screen.
            double dbEndY = dbStartY + (Math.Sin(dbArrawAngle / s_dbRadian) * dbArrowLength);
            // 返戻用Point
            return new Point(dbEndX, dbEndY);
        }

        /// <summary>
        /// 指定された点(i_point)から矩形(i_rect)の中点を結んで現れる線分と
        /// 矩形の外周部の交点を求める。
        /// </summary>
        /// <remarks>
        /// i_lineThicknessは線幅.0未満を与えると、線の幅が0として計算する。
        /// </remarks>
        public static Point GetIntersectionOfPointAndRect(Point i_point, Rect i_rect, double i_rotateAngle, double i_lineThickness)
        {
            // Stays (0,0) until an edge test or the fallback below sets it; isCalc records whether
            // an edge intersection was found.
            Point intersectPoint = new Point();
            bool isCalc = false;

            double halfLineThickness = 0;
            if (0 <= i_lineThickness)
            {
                // Each edge is moved inward by half the line thickness so the result lands on the
                // middle of a stroked border: thickness 4 moves the edges 2 inward, and a negative
                // thickness gives no inset.
                halfLineThickness = i_lineThickness / 2;
            }

            // A point inside the rectangle skips the edge tests and goes straight to the fallback,
            // because a segment from it to the centre would not reach the outline.
            if (!i_rect.Contains(i_point))
            {
                // The segment from the outside point to the centre is tested against the inset
                // edges in the order left, top, right, bottom, and the first hit wins. Example:
                // rect (0,0,100,50), point (-50,25) and thickness 0 give centre (50,25) and a
                // left-edge hit at (0,25).
                Point centerPoint = new Point(i_rect.X + (i_rect.Width / 2), i_rect.Y + (i_rect.Height / 2));

                Point topLeft = new Point(i_rect.X + halfLineThickness, i_rect.Y + halfLineThickness);
                Point btmLeft = new Point(i_rect.X + halfLineThickness, i_rect.Y - halfLineThickness + i_rect.Height);
                Point topRight = new Point(i_rect.X - halfLineThickness + i_rect.Width, i_rect.Y + halfLineThickness);
                Point btmRight = new Point(i_rect.X - halfLineThickness + i_rect.Width, i_rect.Y - halfLineThickness + i_rect.Height);

                Point tempIntersect;
                // 左線
                isCalc = GetIntersectionOfLineAndLine(i_point, centerPoint, topLeft, btmLeft, out tempIntersect);
                if (isCalc)
                {
                    intersectPoint = tempIntersect;
                }
                else
                {
                    // 上線
                    isCalc = GetIntersectionOfLineAndLine(i_point, centerPoint, topLeft, topRight, out tempIntersect);
                    if (isCalc)
                    {
                        intersectPoint = tempIntersect;
                    }
                    else
                    {
                        // 右線
                        isCalc = GetIntersectionOfLineAndLine(i_point, centerPoint, topRight, btmRight, out tempIntersect);
                        if (isCalc)
                        {
                            intersectPoint = tempIntersect;
                        }
                        else
                        {
                            // 下線
                            isCalc = GetIntersectionOfLineAndLine(i_point, centerPoint, btmLeft, btmRight, out tempIntersect);
                            if (isCalc)
                            {
                                intersectPoint = tempIntersect;
                            }
                        }
                    }
                }
            }

            // Without an edge hit, the result is the midpoint of one inset edge chosen by the
            // rotation: 0 gives the left edge, 90 the top, 180 the right, and any other value,
            // such as 270 or 45, the bottom. Only these exact values match, so 90.5 falls through
            // to the bottom edge.
            if (!isCalc)
            {
                // 計算対象外の場合は回転角度を見て線の半分を返す
                if (i_rotateAngle == 0)
                {
                    intersectPoint = new Point(i_rect.X + halfLineThickness, i_rect.Y + (i_rect.Height / 2));
                }
                else if (i_rotateAngle == 90)
                {
                    intersectPoint = new Point(i_rect.X + (i_rect.Width / 2), i_rect.Y + halfLineThickness);
                }
                else if (i_rotateAngle == 180)
                {
                    intersectPoint = new Point(i_rect.X - halfLineThickness + i_rect.Width, i_rect.Y + (i_rect.Height / 2));
                }
                else
                {
                    intersectPoint = new Point(i_rect.X + (i_rect.Width / 2), i_rect.Y - halfLineThickness + i_rect.Height);
                }
            }

            return intersectPoint;
        }

        /// <summary>
        /// Ａ、Ｂ２線分の交点座標を計算する。
        /// </summary>
        /// <param name="i_lineAStartPoint">線分Ａスタート座標</param>
        /// <param name="i_lineAEndPoint">線分Ａ終点座標</param>
        /// <param name="i_lineBStartPoint">線分Ｂスタート座標</param>
        /// <param name="i_lineBEndPoint">線分Ｂ終点座標</param>
        /// <param name="o_intersectPoint">交点座標</param>
        /// <returns>交差していればTrue</returns>
        public static bool GetIntersectionOfLineAndLine(Point i_lineAStartPoint, Point i_lineAEndPoint, Point i_lineBStartPoint, Point i_lineBEndPoint, out Point o_intersectPoint)
        {
            bool isIntersect = false;
            // The out point is (0,0) whenever false is returned.
            o_intersectPoint = new Point();

            // 分母
            double demo = ((i_lineAEndPoint.X - i_lineAStartPoint.X) * (i_lineBEndPoint.Y - i_lineBStartPoint.Y) - (i_lineAEndPoint.Y - i_lineAStartPoint.Y) * (i_lineBEndPoint.X - i_lineBStartPoint.X));

            // 交差判定
            if (demo != 0)
            {
                // demo is the cross product of the two direction vectors; when it is zero
                // (parallel or collinear segments) this block is skipped and false is returned. r
                // is the position along A and s the position along B, from 0 at the start to 1 at
                // the end. Example: A (0,0)-(2,2) and B (0,2)-(2,0) give demo -8, r = -4 / -8 =
                // 0.5 and s = 0.5, so the crossing is (1,1).
                double r = ((i_lineAStartPoint.Y - i_lineBStartPoint.Y) * (i_lineBEndPoint.X - i_lineBStartPoint.X) - (i_lineAStartPoint.X - i_lineBStartPoint.X) * (i_lineBEndPoint.Y - i_lineBStartPoint.Y)) / demo;
                double s = ((i_lineAStartPoint.Y - i_lineBStartPoint.Y) * (i_lineAEndPoint.X - i_lineAStartPoint.X) - (i_lineAStartPoint.X - i_lineBStartPoint.X) * (i_lineAEndPoint.Y - i_lineAStartPoint.Y)) / demo;

                // The bounds are inclusive, so segments that only touch at an endpoint count as
                // intersecting.
                if (0 <= r && r <= 1 && 0 <= s && s <= 1)
                {
                    o_intersectPoint.X = i_lineAStartPoint.X + (r * (i_lineAEndPoint.X - i_lineAStartPoint.X));
                    o_intersectPoint.Y = i_lineAStartPoint.Y + (r * (i_lineAEndPoint.Y - i_lineAStartPoint.Y));
                    isIntersect = true;
                }
            }

            return isIntersect;
        }

        /// <summary>
        /// ポイントからデバイスピクセルへの変換
        /// </summary>
        /// <param name="i_pointValue">Point単位の値</param>
        /// <returns>デバイスピクセル単位の値</returns>
        public static double PointToDevPixel(double i_pointValue)
        {
            // Points are 1/72 inch and WPF pixels 1/96 inch, so 72 points become 96 pixels and 12
            // points become 16.
            return i_pointValue * 96 / 72;
        }

        /// <summary>
        /// ポイントからデバイスピクセルへの変換
        /// </summary>
        /// <param name="i_pointValue">Point単位の値</param>
        /// <returns>デバイスピクセル単位の値</returns>
        public static Point PointToDevPixel(Point i_pointValue)
        {
            return new Point(PointToDevPixel(i_pointValue.X), PointToDevPixel(i_pointValue.Y));
        }

        /// <summary>
        /// デバイスピクセルからポイントへの変換
        /// </summary>
        /// <param name="i_pixelValue">デバイスピクセル単位の値</param>
        /// <returns>Point単位の値</returns>
        public static double DevPixelToPoint(double i_pixelValue)
        {
            // The inverse of PointToDevPixel: 96 pixels become 72 points.
            return i_pixelValue * 72d / 96d;
        }

        /// <summary>
        /// デバイスピクセルからポイントへの変換
        /// </summary>
        /// <param name="i_pixelValue">デバイスピクセル単位の値</param>
        /// <returns>Point単位の値</returns>
        public static Point DevPixelToPoint(Point i_pixelValue)
        {
            return new Point(DevPixelToPoint(i_pixelValue.X), DevPixelToPoint(i_pixelValue.Y));
        }

        /// <summary>
        /// WPFのデバイスピクセル位置を、
        /// CPDFLの左下を原点としているページ位置の値にして戻す
        /// </summary>
        /// <param name="i_wpfPoint">WPFのデバイスピクセル単位の値</param>
        /// <param name="i_pageSize">ページサイズ</param>
        /// <returns>Point単位の値</returns>
        public static CIwDALVINIAFixedPoint ConvertToCPDFLPoint(Point i_wpfPoint, Size i_pageSize)
        {
            // Y is flipped by subtracting it from the page height before the unit conversion, so
            // the page height must be in the same device pixels as the point. With height 1056 and
            // WPF Y 100, the value 956 measured up from the bottom goes to DevPixelToPt; X is
            // converted without a flip.
            CIwDALVINIAFixedPoint fixedPoint = new CIwDALVINIAFixedPoint();
            try
            {
                IW_DALVINIA_FIXED x = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(i_wpfPoint.X);
                IW_DALVINIA_FIXED y = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(i_pageSize.Height - i_wpfPoint.Y);
                fixedPoint.X = x;
                fixedPoint.Y = y;
            }
            catch (Exception ex)
            {
                // A conversion failure is logged and rethrown as is, so a partly filled point is
                // never returned.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return fixedPoint;
        }

        /// <summary>
        /// CPDFLの左下を原点としているページ位置の値を
        /// WPFのデバイスピクセル位置へ変換する
        /// </summary>
        /// <param name="i_fixedPoint">CPDFLで作成した座標値</param>
        /// <param name="i_pageSize">ページサイズ</param>
        /// <returns>Point単位の値</returns>
        public static Point ConvertToWPFPoint(CIwDALVINIAFixedPoint i_fixedPoint, Size i_pageSize)
        {
            if (null == i_fixedPoint)
            {
                throw new ArgumentNullException("i_fixedPoint");
            }

            return ConvertToWPFPoint(i_fixedPoint.X, i_fixedPoint.Y, i_pageSize);
        }

        /// <summary>
        /// CPDFLの左下を原点としているページ位置の値を
        /// WPFのデバイスピクセル位置へ変換する
        /// </summary>
        /// <param name="i_fixedPointX">CPDFLで作成した座標値(左下を原点としている横位置の値)</param>
        /// <param name="i_fixedPointY">CPDFLで作成した座標値(左下を原点としている縦位置の値)</param>
        /// <param name="i_pageSize">ページサイズ</param>
        /// <returns>Point単位の値</returns>
        public static Point ConvertToWPFPoint(IW_DALVINIA_FIXED i_fixedPointX, IW_DALVINIA_FIXED i_fixedPointY, Size i_pageSize)
        {
            Point devPoint = new Point();
            try
            {
                // Both values are cast and converted to device pixels, and only then is Y
                // subtracted from the page height, so the page size is in device pixels here too;
                // this undoes ConvertToCPDFLPoint.
                double x = CIwUnitConverter.PtToDevPixel((int)i_fixedPointX);
                double y = CIwUnitConverter.PtToDevPixel((int)i_fixedPointY);
                y = i_pageSize.Height - y;
                devPoint.X = x;
                devPoint.Y = y;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return devPoint;
        }

        /// <summary>
        /// PixcelのデバイスピクセルからCPDFLの１ポイント（＝1/72インチ）の値に変換する
        /// </summary>
        /// <param name="i_uiValue">WPFのPixcelのデバイスピクセル単位の値</param>
        /// <returns>CPDFLで作成した値</returns>
        public static IW_DALVINIA_FIXED ConvertToCPDFLFixedValue(double i_uiValue)
        {
            // Only the unit changes; unlike ConvertToCPDFLPoint, no page height is involved and Y
            // is not flipped.
            return (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(i_uiValue);
        }

        /// <summary>
        /// CPDFLのデバイスピクセルからpixcelの値に変換する
        /// </summary>
        /// <param name="i_fixedQuad">CPDFL型の四角形情報</param>
        /// <returns>PIXEL型の四角形情報</returns>
        public static CDtQuad ConvertPixcelQuad(CIwDQuad i_fixedQuad)
        {
            // Each corner is converted in unit only; unlike ConvertToWPFQuad, no page height is
            // applied, so the Y values keep CPDFL's bottom-up direction.
            CDtQuad quad = new CDtQuad();
            if (null == i_fixedQuad)
            {
                throw new ArgumentNullException("i_fixedQuad");
            }

            quad.SetQuad(
                CIwUnitConverter.PtToDevPixel((int)i_fixedQuad.TopLeftX),
                CIwUnitConverter.PtToDevPixel((int)i_fixedQuad.TopLeftY),
                CIwUnitConverter.PtToDevPixel((int)i_fixedQuad.TopRightX),
                CIwUnitConverter.PtToDevPixel((int)i_fixedQuad.TopRightY),
                CIwUnitConverter.PtToDevPixel((int)i_fixedQuad.BottomRightX),
                CIwUnitConverter.PtToDevPixel((int)i_fixedQuad.BottomRightY),
                CIwUnitConverter.PtToDevPixel((int)i_fixedQuad.BottomLeftX),
                CIwUnitConverter.PtToDevPixel((int)i_fixedQuad.BottomLeftY));
            return quad;
        }

        /// <summary>
        /// PIXCELのデバイスピクセルからCPDFLの１ポイント（＝1/72インチ）の値に変換する
        /// </summary>
        /// <param name="i_quad">PIXEL型の四角形情報</param>
        /// <param name="i_pageSize">ページサイズ</param>
        /// <returns>CPDFL型の四角形情報</returns>
        public static CIwDQuad ConvertToCPDFLQuad(CDtQuad i_quad, Size i_pageSize)
        {
            if (null == i_quad)
            {
                throw new ArgumentNullException("i_quad");
            }

            CIwDQuad quad = new CIwDQuad();
            // Each corner goes through ConvertToCPDFLPoint and therefore gets the Y flip; the
            // corner names map LeftTop to TopLeft, RightBottom to BottomRight and so on.
            CIwDALVINIAFixedPoint leftTopPoint = ConvertToCPDFLPoint(i_quad.LeftTop, i_pageSize);
            CIwDALVINIAFixedPoint rightTopPoint = ConvertToCPDFLPoint(i_quad.RightTop, i_pageSize);
            CIwDALVINIAFixedPoint leftBottomPoint = ConvertToCPDFLPoint(i_quad.LeftBottom, i_pageSize);
            CIwDALVINIAFixedPoint rightBottomPoint = ConvertToCPDFLPoint(i_quad.RightBottom, i_pageSize);
            quad.TopLeftX = leftTopPoint.X;
            quad.TopLeftY = leftTopPoint.Y;
            quad.TopRightX = rightTopPoint.X;
            quad.TopRightY = rightTopPoint.Y;
            quad.BottomLeftX = leftBottomPoint.X;
            quad.BottomLeftY = leftBottomPoint.Y;
            quad.BottomRightX = rightBottomPoint.X;
            quad.BottomRightY = rightBottomPoint.Y;

            return quad;
        }

        /// <summary>
        /// CPDFLのデバイスピクセルからpixcelの値に変換する
        /// </summary>
        /// <param name="i_quad">CPDFL型の四角形情報</param>
        /// <param name="i_pageSize">ページサイズ</param>
        /// <returns>PIXEL型の四角形情報</returns>
        public static CDtQuad ConvertToWPFQuad(CIwDQuad i_quad, Size i_pageSize)
        {
            if (null == i_quad)
            {
                throw new ArgumentNullException("i_quad");
            }

            // The inverse of ConvertToCPDFLQuad; the CDtQuad constructor takes the corners in the
            // order left-top, right-top, left-bottom, right-bottom, which the arguments below
            // follow.
            Point leftTop = ConvertToWPFPoint(i_quad.TopLeftX, i_quad.TopLeftY, i_pageSize);
            Point rigthTop = ConvertToWPFPoint(i_quad.TopRightX, i_quad.TopRightY, i_pageSize);
            Point leftBottom = ConvertToWPFPoint(i_quad.BottomLeftX, i_quad.BottomLeftY, i_pageSize);
            Point rigthBottom = ConvertToWPFPoint(i_quad.BottomRightX, i_quad.BottomRightY, i_pageSize);

            return new CDtQuad(leftTop, rigthTop, leftBottom, rigthBottom);
        }

        /// <summary>
        /// CPDFLのメモリ確保関連のエラーか判定する
        /// </summary>
        /// <param name="i_errCode">エラーコード</param>
        /// <returns>CPDFLのメモリ確保関連のエラーか否か</returns>
        public static bool IsCPDFLMemoryError(IwErrorCode i_errCode)
        {
            bool isMemoryError = false;
            // Three codes count as memory errors: allocation failure, not enough memory for the
            // operation, and not enough memory to load the page. Any other code returns false.
            switch (i_errCode)
            {
                case IwErrorCode.DalviniaErrorMemoryAllocationFailed:             // システムメモリ不足エラー
                case IwErrorCode.DalviniaErrorNotEnoughMemoryForOperation:          // 上限超過エラー
                case IwErrorCode.DalviniaErrorNotEnoughMemoryToLoadPage:                // オブジェクト数上限超過エラー
                    isMemoryError = true;
                    break;
                default:  // その他
                    break;
            }
            return isMemoryError;
        }

        /// <summary>
        /// CPDFLの保存失敗時の例外をスローする。
        /// </summary>
        /// <remarks>
        /// OutputIllegalFileの場合はファイルのアクセス権を確認し、ResourceIsFullの場合はディスク容量不足の例外を投げる。
        /// </remarks>
        /// <param name="i_pdfException">CPDFLでの失敗した時の例外</param>
        /// <param name="i_filePath">ファイル名フルパス</param>
        public static void ThrowSaveFaliedException(string i_filePath, CIwAPIException i_pdfException)
        {
            if (null == i_pdfException)
            {
                throw new ArgumentNullException("i_pdfException");
            }

            // This branch throws nothing itself; what follows for a no-access error is decided by
            // CDtFileUtilityBase.CheckFileAccessRights. A disk-full error becomes
            // CDtLackDiskCapacityException, which keeps the original as its inner exception along
            // with its module id and return code.
            if (i_pdfException.ErrorCode == IwErrorCode.DalviniaErrorNoAccess)
            {
                // ファイル未発見,ファイルの読み取り専用属性確認
                CDtFileUtilityBase.CheckFileAccessRights(i_filePath, i_pdfException);
            }
            else if (i_pdfException.ErrorCode == IwErrorCode.DalviniaErrorNoSpaceLeftOnDisk)
            {
                // ストレージ容量不足
                throw new CDtLackDiskCapacityException(
                    "ディスク容量不足のためFileSaveに失敗."
                    , i_pdfException, i_pdfException._ModuleId, i_pdfException._ReturnCode);
            }
            else
            {
                // Every other error code rethrows the same exception object that was passed in, so
                // its ErrorCode stays available to callers.
                throw i_pdfException;
            }
        }
        #endregion

        #region 4点のWPF PointのHITTEST関連の共通メソッド

        /// <summary>
        /// 矩形上の位置指定かどうか判定する。
        /// </summary>
        /// <param name="i_pos">マウスポジション</param>
        /// <param name="i_quad">矩形</param>
        /// <returns>矩形上の位置指定ならTrue。</returns>
        public static bool IsHit(Point i_pos, CDtQuad i_quad)
        {
            // A null quad is never hit. The bounding-box test rejects most points cheaply before
            // the polygon test runs.
            bool hit = false;
            if (null == i_quad)
            {
                return hit;
            }

            double maxX = 0;
            double maxY = 0;
            double minX = 0;
            double minY = 0;

            minX = Math.Min(Math.Min(Math.Min(i_quad.LeftTop.X, i_quad.RightTop.X), i_quad.LeftBottom.X), i_quad.RightBottom.X);
            maxX = Math.Max(i_quad.LeftTop.X, i_quad.RightTop.X);
            maxX = Math.Max(maxX, i_quad.LeftBottom.X);
            maxX = Math.Max(maxX, i_quad.RightBottom.X);

            minY = Math.Min(i_quad.LeftTop.Y, i_quad.RightTop.Y);
            minY = Math.Min(minY, i_quad.LeftBottom.Y);
            minY = Math.Min(minY, i_quad.RightBottom.Y);
            maxY = Math.Max(i_quad.LeftTop.Y, i_quad.RightTop.Y);
            maxY = Math.Max(maxY, i_quad.LeftBottom.Y);
            maxY = Math.Max(maxY, i_quad.RightBottom.Y);

            // The box bounds are inclusive, so a point on the box edge goes on to FillContains,
            // which decides the edge case.
            if (minX <= i_pos.X && i_pos.X <= maxX && minY <= i_pos.Y && i_pos.Y <= maxY)
            {
                // A point inside the box but outside a rotated or skewed quad is still rejected
                // here; for a quad turned 45 degrees, only points inside the diamond hit, not
                // those in the box corners.
                PathGeometry myPath = new PathGeometry();
                PathFigureCollection myPathFigureCollection = createPathGeometry(i_quad);
                myPath.Figures = myPathFigureCollection;
                hit = myPath.FillContains(i_pos);
            }

            return hit;
        }

        /// <summary>
        /// 指定エリアと矩形が交差してるかどうか判定する。
        /// </summary>
        /// <param name="i_quad">矩形</param>
        /// <param name="i_area">指定エリア</param>
        /// <returns>交差ならTrue。</returns>
        public static bool IsCross(CDtQuad i_quad, Rect i_area)
        {
            // A null quad never crosses. The quick tests below compare corners with the ranges
            // 0..Width and 0..Height of the area, and the final geometry test uses the full Rect.
            bool isCross = false;

            if (null == i_quad)
            {
                return isCross;
            }

            #region 判定短縮のために、条件を分ける。(ロジック的には分けなくてもいけるが、数百ページの判定で数ミリ秒かかるため)
            //いずれかのポイントがエリア内部にある場合Trueで終了する
            if ((0 <= i_quad.LeftTop.X && i_quad.LeftTop.X <= i_area.Width &&
                0 <= i_quad.LeftTop.Y && i_quad.LeftTop.Y <= i_area.Height)
                ||
                (0 < i_quad.RightTop.X && i_quad.RightTop.X <= i_area.Width &&
                0 <= i_quad.RightTop.Y && i_quad.RightTop.Y <= i_area.Height)
                ||
                (0 <= i_quad.LeftBottom.X && i_quad.LeftBottom.X <= i_area.Width &&
                0 <= i_quad.LeftBottom.Y && i_quad.LeftBottom.Y <= i_area.Height)
                || 0 <= i_quad.RightBottom.X && i_quad.RightBottom.X <= i_area.Width
                && 0 <= i_quad.RightBottom.Y && i_quad.RightBottom.Y <= i_area.Height)
            {
                // Any corner inside ends the check: with a 100 x 100 area, a quad whose left-top
                // corner is (50,50) returns true whatever its other corners are.
                isCross = true;
                return isCross;
            }

            //すべて(四隅)のポイントがエリアの左側にある場合Falseで終了する
            if (i_quad.LeftTop.X < 0)
            {
                // All four corners left of x = 0 means no crossing; if fewer than four are, the
                // next test runs. The nested ifs act as a single four-way AND.
                if (i_quad.RightTop.X < 0)
                {
                    if (i_quad.LeftBottom.X < 0)
                    {
                        if (i_quad.RightBottom.X < 0)
                        {
                            isCross = false;
                            return isCross;
                        }
                    }
                }
            }

            //すべて(四隅)のポイントがエリアの右側にある場合Falseで終了する
            if (i_area.Width < i_quad.LeftTop.X)
            {
                // The same all-corners test, for all four corners right of the area width.
                if (i_area.Width < i_quad.RightTop.X)
                {
                    if (i_area.Width < i_quad.LeftBottom.X)
                    {
                        if (i_area.Width < i_quad.RightBottom.X)
                        {
                            isCross = false;
                            return isCross;
                        }
                    }
                }
            }

            //すべて(四隅)のポイントがエリアの上側にある場合Falseで終了する
            if (i_quad.LeftTop.Y < 0)
            {
                // The same all-corners test, for all four corners above y = 0.
                if (i_quad.RightTop.Y < 0)
                {
                    if (i_quad.LeftBottom.Y < 0)
                    {
                        if (i_quad.RightBottom.Y < 0)
                        {
                            isCross = false;
                            return isCross;
                        }
                    }
                }
            }

            //すべて(四隅)のポイントがエリアの下側にある場合Falseで終了する
            if (i_area.Height < i_quad.LeftTop.Y)
            {
                // The same all-corners test, for all four corners below the area height.
                if (i_area.Height < i_quad.RightTop.Y)
                {
                    if (i_area.Height < i_quad.LeftBottom.Y)
                    {
                        if (i_area.Height < i_quad.RightBottom.Y)
                        {
                            isCross = false;
                            return isCross;
                        }
                    }
                }
            }
            #endregion

            // Reached only when no corner is inside and the corners are not all beyond one side,
            // for example a quad that encloses the whole area or crosses it like a band; the exact
            // test compares the filled polygon with the area rectangle.
            PathGeometry myPath = new PathGeometry();
            PathFigureCollection myPathFigureCollection = createPathGeometry(i_quad);
            myPath.Figures = myPathFigureCollection;

            RectangleGeometry myRectGeometry = new RectangleGeometry(i_area);

            // 交差してるかどうか判定
            IntersectionDetail part = myPath.FillContainsWithDetail(myRectGeometry);
            // FillContainsWithDetail reports Empty when the shapes do not touch and NotCalculated
            // when it could not decide; every other result (Intersects, FullyInside,
            // FullyContains) counts as crossing.
            if (part != IntersectionDetail.NotCalculated && part != IntersectionDetail.Empty)
            {
                // 交差してればTrue
                isCross = true;
            }

            return isCross;
        }

        /// <summary>
        /// 矩形の中心のPointを戻す
        /// </summary>
        /// <param name="i_quad">矩形</param>
        /// <returns>中心のPoint</returns>
        public static Point GetCenterPoint(CDtQuad i_quad)
        {
            // Returns the centre of the axis-aligned bounding box of the four corners, not their
            // average: corners (0,0), (4,0), (0,2), (4,2) give (2,1), while for a skewed quad the
            // two can differ.
            if (null == i_quad)
            {
                throw new ArgumentNullException("i_quad");
            }

            Point[] quadPoints = new Point[4];

            quadPoints[0] = i_quad.LeftTop;
            quadPoints[1] = i_quad.RightTop;
            quadPoints[2] = i_quad.LeftBottom;
            quadPoints[3] = i_quad.RightBottom;

            Point pt1 = new Point();
            Point pt2 = new Point();

            for (int i = 0; i < quadPoints.Length; i++)
            {
                // The first pass seeds both extremes with the first corner, so Min and Max start
                // from a real corner rather than from (0,0).
                if (i == 0)
                {
                    pt1 = quadPoints[0];
                    pt2 = quadPoints[0];
                }

                pt1.X = Math.Min(quadPoints[i].X, pt1.X);
                pt1.Y = Math.Min(quadPoints[i].Y, pt1.Y);

                pt2.X = Math.Max(quadPoints[i].X, pt2.X);
                pt2.Y = Math.Max(quadPoints[i].Y, pt2.Y);
            }

            Point centerPoint = new Point(
                (pt1.X + pt2.X) / 2,
                (pt1.Y + pt2.Y) / 2);
            return centerPoint;
        }

        /// <summary>
        /// 指定点から指定点までの距離を戻す。
        /// </summary>
        /// <param name="i_pos1">ポジション1</param>
        /// <param name="i_pos2">ポジション2</param>
        /// <returns>座標間の距離。</returns>
        public static double GetDistance(Point i_pos1, Point i_pos2)
        {
            // Euclidean distance: (0,0) to (3,4) gives 5.
            double tempX = Math.Pow((i_pos2.X - i_pos1.X), 2);
            double tempY = Math.Pow((i_pos2.Y - i_pos1.Y), 2);
            return Math.Sqrt(tempX + tempY);
        }

        #endregion

        #region テキスト作画寸法計算関連

        /// <summary>
        /// 計算用ウィンドウを初期化する
        /// </summary>
        /// <param name="i_owner">オーナーウィンドウ</param>
        public static void InitializeCalculateShadowWindow(Window i_owner)
        {
            // The owner is stored only on the first call on each thread. Later calls, even after
            // CloseCalculateShadowWindow, are ignored because the flag is never reset.
            lock (s_lockShadowWindowObject)
            {
                if (false == s_isInitializedShadowWindow)
                {
                    s_calculateShadowWindowOwner = i_owner;
                    s_isInitializedShadowWindow = true;
                }
            }
        }

        /// <summary>
        /// 計算用ウィンドウをクローズする。
        /// </summary>
        public static void CloseCalculateShadowWindow()
        {
            lock (s_lockShadowWindowObject)
            {
                // Does nothing if this thread has no window. After closing, the next
                // GetCalculateTextBox creates a fresh window with the owner stored earlier.
                if (null != s_calculateShadowWindow)
                {
                    // 計算用TextBoxのリーク対策のため、Windowを閉じる前に
                    // GetCalculateTextBoxで作成したTextBoxインスタンスの参照を断つ
                    s_testForCalculateTextsize = null;
                    s_calculateShadowWindow.Close();
                    s_calculateShadowWindow = null;
                }
            }
        }

        /// <summary>
        /// テキストデータの指定した文字数に該当する幅と高さを持ったTextBoxを取得する
        /// </summary>
        /// <param name="i_cultureInfo">文字情報</param>
        /// <param name="i_ptFontSize">描画で利用するポイント表記のフォントサイズ値</param>
        /// <param name="i_fontFamily">フォントファミリー</param>
        /// <param name="i_fontStyle">フォントスタイル</param>
        /// <param name="i_fontWeight">フォントの太さ</param>
        /// <param name="i_fontStrech">フォントの伸びの設定</param>
        /// <param name="i_textDecorations">テキスト装飾</param>
        /// <param name="i_text">テキストデータ</param> 
        /// <param name="i_foregroundColor">フォントカラー</param> 
        /// <param name="i_borderPattern">枠線の描画パターン(nullの場合は標準のTextBoxを利用する)</param>
        /// <param name="i_borderThickness">枠線の太さ</param>
        /// <returns>寸法取得用のTextBox</returns>
        public static TextBox GetCalculateTextBox(
            CultureInfo i_cultureInfo,
            double i_ptFontSize,
            SystemFontFamily i_fontFamily,
            FontWeight i_fontWeight,
            FontStyle i_fontStyle,
            FontStretch i_fontStrech,
            TextDecorationCollection i_textDecorations,
            string i_text,
            Brush i_foregroundColor,
            DoubleCollection i_borderPattern,            
            double i_borderThickness)
        {
            TextBox textBox = null;
            lock (s_lockShadowWindowObject)
            {
                // Calling this before InitializeCalculateShadowWindow on the same thread throws
                // InvalidOperationException; because the fields are per-thread, initializing on
                // another thread does not count.
                if (false == s_isInitializedShadowWindow)
                {
                    // 初期化前にこのメソッドは呼ばない。
                    InvalidOperationException exception = new InvalidOperationException();
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // 計算用ウィンドウを表示する
                showCalculateShadowWindow();

                // The window is shown before the argument checks, so a call rejected for a null
                // font family, decoration set or brush still leaves the window created.
                if (null == i_fontFamily)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_fontFamily");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                if (null == i_textDecorations)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_textDecorations");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                if (null == i_foregroundColor)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_foregroundColor");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // A null culture falls back to the current culture; the culture is used only to
                // choose the flow direction.
                if (null == i_cultureInfo)
                {
                    i_cultureInfo = CultureInfo.CurrentCulture;
                }

                textBox = null;
                // A non-null dash pattern selects CDtCustomBorderedTextBox, which is given the
                // thickness as a plain double; otherwise a standard TextBox gets that thickness on
                // all four sides.
                if (null != i_borderPattern)
                {
                    // 虚線のための独自TextBox
                    textBox = new CDtCustomBorderedTextBox() 
                    { 
                        BorderPattern = i_borderPattern, 
                        BorderThickness = i_borderThickness 
                    };
                }
                else
                {
                    // 虚線以外のための.Net標準TextBox
                    textBox = new TextBox();
                    textBox.BorderThickness = new Thickness(i_borderThickness);
                }

                // TextBoxのフォントサイズは、ポイントからデバイスピクセルに96/72をして与える。
                double fontSize = i_ptFontSize * 96 / 72;

                // Cultures whose TextInfo is right-to-left, such as Arabic or Hebrew, get
                // RightToLeft flow; all others get LeftToRight.
                FlowDirection flowDirection = FlowDirection.LeftToRight;
                if (true == i_cultureInfo.TextInfo.IsRightToLeft)
                {
                    flowDirection = FlowDirection.RightToLeft;
                }

                //// TextBoxのVerticalAlignmentはTopにしないと改行された場合の高さが正確に計算されない。
                textBox.VerticalAlignment = VerticalAlignment.Top;
                textBox.HorizontalAlignment = HorizontalAlignment.Left;

                // The font size set here is the point size times 96/72, so 12 pt becomes 16 px.
                textBox.FontSize = fontSize;
                textBox.FlowDirection = flowDirection;
                textBox.FontFamily = i_fontFamily;
                textBox.FontWeight = i_fontWeight;
                // Any style other than Normal, including Oblique, is mapped to Italic.
                if (false == FontStyles.Normal.Equals(i_fontStyle))
                {
                    textBox.FontStyle = FontStyles.Italic;
                }

                textBox.FontStretch = i_fontStrech;
                textBox.TextDecorations = i_textDecorations;
                textBox.Foreground = i_foregroundColor;
                textBox.Text = string.Empty;

                // Null and empty text both leave Text empty, and GetDrawingGroupList then returns
                // an empty list.
                if (false == string.IsNullOrEmpty(i_text))
                {
                    textBox.Text = i_text;
                }
                
                // これを行わないとDrawingVisualが取得できない
                try
                {
                    // 計算用TextBoxのリーク対策のため、static変数への参照はCloseCalculateShadowWindowで解除する
                    s_testForCalculateTextsize = textBox;
                    // Each call sets a new Canvas holding this text box as the window's whole
                    // content, replacing the previous one. The Canvas lets the box size itself to
                    // its text instead of stretching to the window. UpdateLayout forces measure,
                    // arrange and visual-tree creation now, so ActualWidth, ActualHeight and the
                    // TextBoxView children exist on return.
                    Canvas canvas = new Canvas();
                    canvas.Children.Add(s_testForCalculateTextsize);
                    s_calculateShadowWindow.Content = canvas;
                    s_calculateShadowWindow.UpdateLayout();
                }
                catch (Exception exception)
                {
                    // On failure the stored reference and the window content are cleared, so the
                    // window no longer holds the broken text box, and the exception is rethrown.
                    CDtDefines.LOGGER.LogErrorException(exception);
                    s_testForCalculateTextsize = null;
                    s_calculateShadowWindow.Content = null;
                    throw;
                }
            }

            // The returned box stays in the shadow window until the next call replaces the content
            // or CloseCalculateShadowWindow closes the window.
            return textBox;
        }

        /// <summary>
        /// GetCalculateTextBoxで取得したTextBoxから作画のためのDrawingGroupのリストを取得する
        /// </summary>
        /// <param name="i_textBox">GetCalculateTextBoxで取得したTextBox</param>
        /// <returns>DrawingGroupのコレクション</returns>
        public static IList<DrawingGroup> GetDrawingGroupList(TextBox i_textBox)
        {
            IList<DrawingGroup> list = new List<DrawingGroup>();

            // Empty text returns an empty list without walking the visual tree; the list is also
            // empty when no TextBoxView is found.
            if (false == string.IsNullOrEmpty(i_textBox.Text))
            {
                IList<DrawingVisual> visualList = FindDrawingVisualsInTextBox(i_textBox);
                if (null != visualList)
                {
                    foreach (DrawingVisual visual in visualList)
                    {
                        // Each drawing is cloned and frozen so the result is detached from the
                        // text box, can be kept after the box is replaced, and can be read from
                        // other threads.
                        DrawingGroup group = visual.Drawing.Clone();
                        group.Freeze();
                        list.Add(group);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// TextBoxからDrawingVisualのコレクションを取得
        /// </summary>
        /// <param name="parent">親となる"DependencyObject"オブジェクト</param>
        /// <returns>見つかったDrawingVisualのコレクション</returns>
        public static IList<DrawingVisual> FindDrawingVisualsInTextBox(DependencyObject parent)
        {
            IList<DrawingVisual> list = null;

            // Depth-first search over the visual tree. The first descendant whose runtime type is
            // named TextBoxView supplies its DrawingVisual children, and the search stops there.
            // It returns null when no such element exists, and an empty list when one exists with
            // no DrawingVisual children.
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int index = 0; index < count; index++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, index);
                if (null != child)
                {
                    // ※ .Net 4の場合
                    //// .Net 4の場合"TextBoxView"はinternal型のため  
                    ////  例: "TextBoxView view = child as TextBoxView;"  はコンパイル時にエラー  
                    FrameworkElement element = child as FrameworkElement;
                    // The match is made by type name because the TextBoxView type cannot be
                    // referenced here, as the existing note says; if that type were renamed or
                    // moved in the tree, the search would return null.
                    if (null != element && element.GetType().Name.Equals("TextBoxView"))
                    {
                        list = new List<DrawingVisual>();
                        int drawingVisualCount = VisualTreeHelper.GetChildrenCount(element);
                        for (int childIndex = 0; childIndex < drawingVisualCount; childIndex++)
                        {
                            DependencyObject childrenChild = VisualTreeHelper.GetChild(element, childIndex);
                            if (null != childrenChild)
                            {
                                DrawingVisual childrenChildInVisual = childrenChild as DrawingVisual;
                                if (null != childrenChildInVisual)
                                {
                                    list.Add(childrenChildInVisual);
                                }
                            }
                        }

                        // Breaks the outer loop, so the recursive call below is skipped once a
                        // match is found.
                        break;
                    }
                }

                // タイプと一致しなかったら子の子のなかからTextBoxViewを探す
                list = FindDrawingVisualsInTextBox(child);
                // A non-null list from a descendant ends the search; null means the remaining
                // siblings are scanned.
                if (null != list)
                {
                    break;
                }
            }

            return list;
        }

        #endregion

        #region 画像ファイル利用時のTIF変換のための共通メソッド

        /// <summary>
        /// 対応画像ファイルのハンドリングを行う。(TIFに変換)
        /// </summary>
        /// <param name="i_currentFilePath">選択画像ファイルパス</param>
        /// <param name="i_temporaryImageFolder">一時保存のための画像フォルダ</param>
        /// <returns>一時保存のためのTIF画像ファイル</returns>
        public static string GetConvertedImageFile(string i_currentFilePath, string i_temporaryImageFolder)
        {
            // The output name is a new GUID with .tiff, placed in the given folder, so the call
            // does not reuse a name that exists at that moment.
            string tempFilePath = getUniqueTemporaryFilePath(FILE_EXT_TIF_TIFF, i_temporaryImageFolder);

            try
            {
                // BmpDecoderを利用して画像ファイルをTIFFファイルに変換する
                CDtImageConvert.ImageFile2ImageFileByBmpDecoder(i_currentFilePath, tempFilePath, ImageFormat.Tiff);
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // A partly written output file is removed before rethrowing, so a failed call
                // leaves no temporary file of its own.
                if (File.Exists(tempFilePath))
                {
                    File.Delete(tempFilePath);
                }

                tempFilePath = null;
                throw;
            }

            return tempFilePath;
        }

        /// <summary>
        /// 対応画像ファイルのハンドリング（PDF変換可能なサイズ）
        /// </summary>
        /// <remarks>
        /// i_coerceConvertは強制で変換するかどうか。
        /// i_trySaveOriginalPixelFormatは変換時に、可能な限り元の画像のピクセルフォーマット(Monochrome/8Bpp-Gray)を保持するかどうか。
        /// </remarks>
        /// <param name="i_imagePath">選択画像ファイルパス</param>
        /// <param name="i_temporaryImageFolder">一時保存のための画像フォルダ</param>
        /// <param name="i_coerceConvert">強制変換ありか</param>
        /// <param name="i_maxImageSize">最大TIFF画像サイズ(未指定ならば縮尺変換しない)</param>
        /// <param name="i_trySaveOriginalPixelFormat">可能ならば元の画像のピクセルフォーマットを保持するか</param>
        /// <returns>一時保存のためのTIF画像ファイルパス一覧</returns>
        public static IList<string> GetSupportedSizeImageFile(string i_imagePath, string i_temporaryImageFolder, bool i_coerceConvert, bool i_trySaveOriginalPixelFormat, Size? i_maxImageSize)
        {
            IList<string> temporaryTiffImageFilePathList = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtPDFModelCommon." + CIwLogger.GetMethodName("GetSupportedSizeImageFile"),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_imagePath,
                    i_temporaryImageFolder,
                    i_coerceConvert,
                    i_trySaveOriginalPixelFormat,
                    i_maxImageSize);

                // On success the list holds either the original path alone, when no conversion was
                // needed, or the converted TIFF paths in frame order; the finally block logs
                // whatever the list holds, including on failure.
                temporaryTiffImageFilePathList = new List<string>();
                // Multi-frame handling depends only on the extension: .tif or .tiff in any case
                // keeps all frames, and anything else keeps only the first, even if the decoder
                // finds more.
                bool isTiffFiledata = isTiffFile(i_imagePath);
                bool isOverMaxImageSize = false;
                int imageCount = 0;
                // FileShare Read, Write and Delete lets other handles keep using the file while it
                // is read. With BitmapCacheOption.None the decoder reads from the stream on
                // demand, so every frame access must stay inside this using block.
                using (FileStream source = new FileStream(i_imagePath, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete))
                {
                    BitmapDecoder decoder = BitmapDecoder.Create(source, BitmapCreateOptions.None, BitmapCacheOption.None);
                    imageCount = decoder.Frames.Count;
                    if (false == isTiffFiledata && imageCount > 1)
                    {
                        // マルチページ取得仕様
                        //// 拡張子が.tiff、.tif以外の場合は最初のページのみを取得する
                        imageCount = 1;
                    }

                    // In the non-coerced case each kept frame is checked and the loop stops at the
                    // first frame over 19 inches; in the coerced case no frame is inspected and
                    // isOverMaxImageSize stays false.
                    if (false == i_coerceConvert)
                    {
                        // 非強制時は、各フレームの画像サイズが対応サイズを超えるか確認する。
                        for (int index = 0; index < imageCount; index++)
                        {
                            BitmapSource bitmapSource = decoder.Frames[index];

                            // A DPI that is zero, negative or NaN counts as 96, the same default
                            // that IsOverMaxImageSize applies.
                            double dpiX = bitmapSource.DpiX;
                            if (!(dpiX > 0))
                            {
                                dpiX = 96;
                            }

                            double dpiY = bitmapSource.DpiY;
                            if (!(dpiY > 0))
                            {
                                dpiY = 96;
                            }

                            isOverMaxImageSize = CDtPDFModelCommon.IsOverMaxImageSize(
                                bitmapSource.PixelWidth,
                                bitmapSource.PixelHeight,
                                dpiX,
                                dpiY);

                            if (isOverMaxImageSize)
                            {
                                break;
                            }
                        }
                    }
                }

                // サイズ変換する必要があるかどうか判断するフラグ
                if (isOverMaxImageSize || i_coerceConvert)
                {
                    // 最大画像サイズを許可できる上限以下に調整する
                    if (i_maxImageSize.HasValue)
                    {
                        // The requested maximum is clamped to 19 inches, 1368 points, per side
                        // before conversion, so the scaling below never targets a larger size than
                        // the support limit.
                        Size adjustedMaxImageSize = convertSupportedImageSize(i_maxImageSize.Value);
                        i_maxImageSize = adjustedMaxImageSize;
                    }

                    // Conversion writes one TIFF per kept frame into the temporary folder and
                    // leaves the source file untouched.
                    temporaryTiffImageFilePathList = convertSupportedSizeImageFile(
                        i_imagePath,
                        imageCount,
                        i_temporaryImageFolder,
                        i_coerceConvert,
                        i_trySaveOriginalPixelFormat,
                        i_maxImageSize);
                }
                else
                {
                    // オリジナル(変換しない)画像を登録
                    temporaryTiffImageFilePathList.Add(i_imagePath);
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtPDFModelCommon." + CIwLogger.GetMethodName("GetSupportedSizeImageFile"),
                    "Return = {0}",
                    temporaryTiffImageFilePathList);
            }

            return temporaryTiffImageFilePathList;
        }

        /// <summary>
        /// 最大イメージサイズを調整する(許可できるサイズ上限をオーバーの場合は、上限のサイズに変換する)
        /// </summary>
        /// <param name="i_imageSize">最大イメージサイズ</param>
        /// <returns>調整された最大イメージサイズ</returns>
        private static Size convertSupportedImageSize(Size i_imageSize)
        {
            // Width and height are clamped independently, so the aspect ratio of the requested
            // maximum is not kept: 2000 x 1000 points becomes 1368 x 1000.
            Size adjustedMaxImageSize = i_imageSize;

            // 1インチ=72ポイント
            double consistentConversionWyHeightRate = 72;

            // 許容画像サイズの最大値[pt]
            double maxImagePoint = MAX_SUPPORT_IMAGE_SIZE * consistentConversionWyHeightRate;

            // Only values above 1368 change; smaller values, including zero and negatives, pass
            // through unchanged.
            if (maxImagePoint < adjustedMaxImageSize.Width)
            {
                // 最大画像サイズに縮尺変換
                adjustedMaxImageSize.Width = maxImagePoint;
            }

            if (maxImagePoint < adjustedMaxImageSize.Height)
            {
                // 最大サイズに縮尺変換
                adjustedMaxImageSize.Height = maxImagePoint;
            }

            return adjustedMaxImageSize;
        }

        /// <summary>
        /// 対応画像ファイルのハンドリング（縮尺変換）
        /// </summary>
        /// <remarks>
        /// ピクセルフォーマットの保持に失敗した場合は、保持せずに再度変換する。
        /// </remarks>
        /// <param name="i_imagePath">選択画像ファイルパス</param>
        /// <param name="i_imageCount">変換する画像のフレーム数</param>
        /// <param name="i_temporaryImageFolder">一時保存のための画像フォルダ</param>
        /// <param name="i_coerceConvert">強制変換ありか</param>
        /// <param name="i_maxImageSize">最大TIFF画像サイズ(未指定ならば縮尺変換しない)</param>
        /// <param name="i_trySaveOriginalPixelFormat">可能ならば元の画像のピクセルフォーマットを保持するか</param>
        /// <returns>一時保存のためのTIF画像ファイルパス一覧</returns>
        /// <exception cref="CDtFormatConvertedBitmapException">サイズ変換イメージ用のクラスで例外発生</exception>
        private static IList<string> convertSupportedSizeImageFile(string i_imagePath, int i_imageCount, string i_temporaryImageFolder, bool i_coerceConvert, bool i_trySaveOriginalPixelFormat, Size? i_maxImageSize)
        {
            IList<string> temporaryTiffImageFilePathList = null;
            bool needAdjustPixelFormat = false;
            // Pixel-format preservation is tried only when conversion was not coerced and the
            // caller asked for it; coerced conversion never tries it.
            if (false == i_coerceConvert)
            {
                // 非強制時のみピクセルフォーマットの保持を試みる
                if (i_trySaveOriginalPixelFormat)
                { 
                    needAdjustPixelFormat = true;
                }
            }

            try
            {
                // The first attempt can fail with CDtFormatConvertedBitmapException while
                // converting a scaled frame back to its source format; the retry redoes every
                // frame without preservation. Output names depend only on the file name and frame
                // index, so the retry writes to the same paths as the failed attempt.
                temporaryTiffImageFilePathList = convertSupportedSizeImageFile(i_imagePath, i_imageCount, i_temporaryImageFolder, needAdjustPixelFormat, i_maxImageSize);
            }
            catch (CDtFormatConvertedBitmapException cdtFormatConvertedBitmapException)
            {
                CDtDefines.LOGGER.LogInformation("FormatConvertBitmapでエラーが発生したため、再度変換する. Exeption : {0}", cdtFormatConvertedBitmapException);
                temporaryTiffImageFilePathList = convertSupportedSizeImageFile(i_imagePath, i_imageCount, i_temporaryImageFolder, false, i_maxImageSize);
            }

            return temporaryTiffImageFilePathList;
        }

        /// <summary>
        /// 対応画像ファイルのハンドリング（縮尺変換）
        /// </summary>
        /// <param name="i_imagePath">選択画像ファイルパス</param>
        /// <param name="i_imageCount">変換する画像のフレーム数</param>
        /// <param name="i_temporaryImageFolder">一時保存のための画像フォルダ</param>
        /// <param name="i_trySaveOriginalPixelFormat">可能ならば元の画像のピクセルフォーマットを保持するか</param>
        /// <param name="i_maxImageSize">最大TIFF画像サイズ(未指定ならば縮尺変換しない)</param>
        /// <returns>一時保存のためのTIF画像ファイルパス一覧</returns>
        /// <exception cref="CDtFormatConvertedBitmapException">サイズ変換イメージ用のクラスで例外発生</exception>
        private static IList<string> convertSupportedSizeImageFile(string i_imagePath, int i_imageCount, string i_temporaryImageFolder, bool i_trySaveOriginalPixelFormat, Size? i_maxImageSize)
        {
            // One TIFF is written per frame, from index 0 to i_imageCount - 1, and the paths are
            // returned in that order.
            IList<string> temporaryTiffImageFilePathList = new List<string>();

            try
            {
                using (FileStream source = new FileStream(i_imagePath, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete))
                {
                    for (int index = 0; index < i_imageCount; index++)
                    {
                        // フレームごとに読み込むため、必ず先頭まで戻す
                        source.Seek(0, SeekOrigin.Begin);

                        // Preservation is requested per frame only for the .bmp, .jpg/.jpeg and
                        // .tif/.tiff extensions; other formats, such as PNG, are always converted
                        // without it.
                        bool needAdjustPixelFormat = false;
                        if (i_trySaveOriginalPixelFormat)
                        {
                            // オリジナルのピクセルフォーマット保存を試みるならば
                            if (isBmpFile(i_imagePath) || isJpegFile(i_imagePath) || isTiffFile(i_imagePath))
                            {
                                // ビットマップ画像・ジェイペグ画像・タイフ画像の場合は、できるだけ元のピクセルフォーマットを維持する。
                                needAdjustPixelFormat = true;
                            }
                        }

                        // 指定フレームのBitmapSourceを取得する
                        BitmapSource resizeSource = CDtImageConvert.GetBmpSourceForImageFile(source, index, false, needAdjustPixelFormat);
                        
                        // 変換する場合
                        double scaleRatio = 1;

                        // Output names follow name_imageN.tiff, so frame 0 of scan.jpg becomes
                        // scan_image0.tiff in the temporary folder.
                        string simpleFileName = Path.GetFileNameWithoutExtension(i_imagePath);
                        string fileName = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}{3}", simpleFileName, "_image", index, FILE_EXT_TIF_TIFF);
                        string tifFilePath = Path.Combine(i_temporaryImageFolder, fileName);
                        if (i_maxImageSize.HasValue)
                        {
                            // Scaling is considered only when a maximum with positive width and
                            // height is given and this frame is itself over 19 inches; otherwise
                            // scaleRatio stays 1 and the frame is written at its own size.
                            if (i_maxImageSize.Value.Width > 0 && i_maxImageSize.Value.Height > 0)
                            {
                                // 入力値の補正
                                double dpiX = resizeSource.DpiX;
                                if (!(dpiX > 0))
                                {
                                    dpiX = 96;
                                }

                                double dpiY = resizeSource.DpiY;
                                if (!(dpiY > 0))
                                {
                                    dpiY = 96;
                                }

                                if (true == IsOverMaxImageSize(resizeSource.PixelWidth, resizeSource.PixelHeight, dpiX, dpiY))
                                {
                                    double consistentConversionWyHeightRate = 72;

                                    // 最大サイズのピクセル数
                                    double imageWidthPoint = i_maxImageSize.Value.Width * dpiX / consistentConversionWyHeightRate;
                                    double imageHeightPoint = i_maxImageSize.Value.Height * dpiY / consistentConversionWyHeightRate;

                                    // 縦横をそのまま合わせた場合の比率を計算
                                    double scaleRatioWidth = imageWidthPoint / resizeSource.PixelWidth;
                                    double scaleRatioHeight = imageHeightPoint / resizeSource.PixelHeight;
                                    double scaleRatio1 = Math.Min(scaleRatioWidth, scaleRatioHeight);

                                    // 縦横を入れ替えて合わせた場合の比率を計算
                                    double scaleRatioWidth2 = imageHeightPoint / resizeSource.PixelWidth;
                                    double scaleRatioHeight2 = imageWidthPoint / resizeSource.PixelHeight;
                                    double scaleRatio2 = Math.Min(scaleRatioWidth2, scaleRatioHeight2);

                                    // Two fits are computed, one to the maximum as given and one
                                    // to the maximum turned 90 degrees, and the larger scale wins;
                                    // the frame itself is not rotated. Example: a maximum of 612 x
                                    // 792 pt and a 4000 x 3000 px frame at 200 dpi give targets of
                                    // 1700 x 2200 px. The direct fit is min(0.425, 0.733) = 0.425
                                    // and the swapped fit min(0.55, 0.567) = 0.55, so the frame
                                    // becomes 2200 x 1650.
                                    scaleRatio = Math.Max(scaleRatio1, scaleRatio2);
                                }
                            }
                        }

                        // 画像のスケール変更
                        resizeSource = convertImageScale(resizeSource, scaleRatio, needAdjustPixelFormat);

                        // 加工を施した画像オブジェクトを一時フォルダにTiffファイルとして出力
                        CDtImageConvert.BitmapSource2TiffFile(resizeSource, tifFilePath, 1d);
                        // A path is added only after its TIFF was written; any exception is logged
                        // and rethrown, and no list is returned.
                        temporaryTiffImageFilePathList.Add(tifFilePath);
                    }
                }  
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }

            return temporaryTiffImageFilePathList;
        }

        /// <summary>
        /// BitmapSourceの縮小比率による縮小化処理メソッド（必要な場合はPixelFormatを補正変換する）
        /// </summary>
        /// <param name="bitmapSource">変換前のビットマップソース</param>
        /// <param name="scale">縮小比率（縮小しない場合は１）</param>
        /// <param name="trySaveOriginalFormat">縮小変換後のPixelFormatをなるべく変換前と同じにするかどうか</param>
        /// <returns>変換処理後のビットマップソース</returns>
        private static BitmapSource convertImageScale(BitmapSource bitmapSource, double scale, bool trySaveOriginalFormat)
        {
            BitmapSource convertedBitmapSource = null;

            // object.Equals on the boxed values compares the doubles exactly, so only a scale of
            // exactly 1 returns the input unchanged; any other value, even 0.9999, is resampled.
            if (false == object.Equals(scale, 1d))
            {
                BitmapSource scaledBitmapSource = CDtImageConvert.ScaleBitmapSource(bitmapSource, scale);
                // The format is restored only when scaling changed it, preservation was requested,
                // and the source is monochrome or 8 bpp gray; in every other case the format
                // produced by scaling is kept.
                if (bitmapSource.Format != scaledBitmapSource.Format)
                {
                    // ピクセルフォーマットはできるだけ維持する
                    bool needConvert = false;
                    if (trySaveOriginalFormat)
                    {
                        if (CDtImageConvert.IsMonochromeImage(bitmapSource) || CDtImageConvert.Is8BppGrayImage(bitmapSource))
                        {
                            // 元の画像がMonochrome又は8Bpp-Grayならば
                            needConvert = true;
                        }
                    }

                    if (needConvert)
                    {
                        try
                        {
                            // Converts back to the source format and palette with an alpha
                            // threshold of 0; any failure is wrapped in
                            // CDtFormatConvertedBitmapException, which the caller catches to retry
                            // without preservation.
                            scaledBitmapSource = new FormatConvertedBitmap(scaledBitmapSource, bitmapSource.Format, bitmapSource.Palette, 0.0D);
                        }
                        catch (Exception exception)
                        {
                            throw new CDtFormatConvertedBitmapException("FormatConvertedBitmapでエラー." , exception);
                        }
                    }
                }

                convertedBitmapSource = scaledBitmapSource; 
            }
            else
            {
                convertedBitmapSource = bitmapSource;
            }

            return convertedBitmapSource;
        }

        /// <summary>
        /// 指定ファイルはTiffファイルかどうかを判定
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>Tiffならば真、それ以外は偽</returns>
        private static bool isTiffFile(string i_filePath)
        {
            // Only the extension is checked, and case is ignored: photo.TIF and photo.tiff match,
            // while TIFF data saved as .dat does not.
            bool isTiff = false;
            string extention = Path.GetExtension(i_filePath);

            // 拡張子が.tiffまたは、.tifの場合には複数ページ取得可能
            if (string.Equals(extention, FILE_EXT_TIF_TIFF, StringComparison.OrdinalIgnoreCase)
                || string.Equals(extention, FILE_EXT_TIF_TIF, StringComparison.OrdinalIgnoreCase))
            {
                isTiff = true;
            }

            return isTiff;
        }

        /// <summary>
        /// 指定ファイルはBmpファイルかどうかを判定
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>Bmpならば真、それ以外は偽</returns>
        private static bool isBmpFile(string i_filePath)
        {
            bool isBmpFile = false;
            // Case-insensitive match of the .bmp extension only.
            if (string.Equals(Path.GetExtension(i_filePath), FILE_EXT_BMP_BMP, StringComparison.OrdinalIgnoreCase))
            {
                isBmpFile = true;
            }

            return isBmpFile;
        }

        /// <summary>
        /// 指定ファイルはJpgファイルかどうかを判定
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>Jpegならば真、それ以外は偽</returns>
        private static bool isJpegFile(string i_filePath)
        {
            bool isJpegFile = false;
            string extention = Path.GetExtension(i_filePath);

            // .jpg and .jpeg match in any case; other JPEG extensions such as .jpe or .jfif return
            // false.
            if (string.Equals(extention, FILE_EXT_JPG_JPG, StringComparison.OrdinalIgnoreCase)
                || string.Equals(extention, FILE_EXT_JPG_JPEG, StringComparison.OrdinalIgnoreCase))
            {
                isJpegFile = true;
            }

            return isJpegFile;
        }
        
        /// <summary>
        /// 画像サイズが対応する最大サイズを超えるかどうかを判定する。
        /// </summary>
        /// <param name="i_pixelWidth">横サイズ</param>
        /// <param name="i_pixelHeight">縦サイズ</param>
        /// <param name="i_dpiX">横DPI</param>
        /// <param name="i_dpiY">縦DPI</param>
        /// <returns>19インチを超えるか</returns>
        public static bool IsOverMaxImageSize(int i_pixelWidth, int i_pixelHeight, double i_dpiX, double i_dpiY)
        {
            bool isOver = false;

            double dpiX = i_dpiX;
            // !(dpi > 0) also catches NaN, which a plain dpi <= 0 test would miss; such values
            // fall back to 96.
            if (!(dpiX > 0))
            {
                dpiX = 96;
            }

            double dpiY = i_dpiY;
            if (!(dpiY > 0))
            {
                dpiY = 96;
            }

            // Sizes are measured in inches: 2000 px at 100 dpi is 20 inches and so over the limit,
            // while exactly 19 inches is not, because the comparison is strict.
            double widthInch = i_pixelWidth / dpiX;
            double heightInch = i_pixelHeight / dpiY;

            if (widthInch > MAX_SUPPORT_IMAGE_SIZE || heightInch > MAX_SUPPORT_IMAGE_SIZE)
            {
                isOver = true;
            }

            return isOver;
        }

        /// <summary>
        /// 重複しない一時保存用ファイルパスを取得する(ファイル生成前なのでファイル上書きの可能性はあり)
        /// </summary>
        /// <param name="i_fileExtention">ファイル拡張子</param>
        /// <param name="i_temporaryPath">ファイルの格納フォルダ</param>
        /// <returns>重複しないファイルパス</returns>
        private static string getUniqueTemporaryFilePath(string i_fileExtention, string i_temporaryPath)
        {
            // 戻り値用用変数
            string uniqueTemporaryFilePath = string.Empty;

            // 一時ファイル名を取得
            Guid uniqueString = System.Guid.NewGuid();

            // 指定フォルダ
            string folderPath = i_temporaryPath;

            // 重複しないファイルパスで作成
            uniqueTemporaryFilePath = System.IO.Path.Combine(
                    folderPath,
                    uniqueString.ToString() + i_fileExtention);

            // Loops only when a file with the generated name already exists, so normally the first
            // GUID name is returned.
            while (System.IO.File.Exists(uniqueTemporaryFilePath))
            {
                uniqueString = System.Guid.NewGuid();
                uniqueTemporaryFilePath = System.IO.Path.Combine(
                        folderPath,
                        uniqueString.ToString() + i_fileExtention);
            }

            return uniqueTemporaryFilePath;
        }

        #endregion

        #region 各サブオブジェクトの共通メソッド

        /// <summary>
        /// Geometryの作成を行う。
        /// </summary>
        /// <param name="pgGraphic">作成されたPath</param>
        /// <param name="poStart">中心点</param>
        /// <param name="dbAngle">回転角度</param>
        /// <returns>作成されたGeometry</returns>
        private static Geometry createGeometry(PathGeometry pgGraphic, Point poStart, double dbAngle)
        {
            // Pathを回転
            GeometryGroup myGeometryGroup = new GeometryGroup();

            // The path is wrapped in a GeometryGroup whose RotateTransform turns it by dbAngle
            // degrees about poStart; CreateArrowCapGeometry passes 0, which leaves the coordinates
            // unchanged.
            Transform transform = new RotateTransform(dbAngle, poStart.X, poStart.Y);
            myGeometryGroup.Transform = transform;
            myGeometryGroup.Children.Add(pgGraphic);
            return myGeometryGroup;
        }

        #region 計算関連
        /// <summary>
        /// 2ポイント間からの角度を返す。
        /// </summary>
        /// <param name="dbStartX">始点のX座標。</param>
        /// <param name="dbStartY">始点のY座標。</param>
        /// <param name="dbEndX">終点のX座標。</param>
        /// <param name="dbEndY">終点のY座標。</param>
        /// <returns>角度(度数)。</returns>
        private static double getLineAngle(double dbStartX, double dbStartY, double dbEndX, double dbEndY)
        {
            // 矢印の角度を取る。
            double dbDelta = dbEndY - dbStartY;
            // Atan2 takes Y first and handles vertical lines and all four quadrants; multiplying
            // by s_dbRadian (180 / pi) gives degrees between -180 and 180, so (0,0) to (-10,0)
            // gives 180.
            double dbLong = dbEndX - dbStartX;
            return Math.Atan2(dbDelta, dbLong) * s_dbRadian;
        }

        /// <summary>
        /// 2ポイント間からの角度を返す。
        /// </summary>
        /// <param name="dbStartX">始点のX座標。</param>
        /// <param name="dbStartY">始点のY座標。</param>
        /// <param name="dbEndX">終点のX座標。</param>
        /// <param name="dbEndY">終点のY座標。</param>
        /// <returns>角度(ラジアン)を戻す。</returns>
        private static double getLineRadian(double dbStartX, double dbStartY, double dbEndX, double dbEndY)
        {
            // 矢印の角度を取る。
            double dbDelta = dbEndY - dbStartY;
            // Same as getLineAngle but in radians, for direct use with Math.Cos and Math.Sin.
            double dbLong = dbEndX - dbStartX;
            return Math.Atan2(dbDelta, dbLong);
        }
        #endregion

        /// <summary>
        /// 計算用Windowを表示。WPFの構造で非表示では寸法取得できないため
        /// </summary>
        static void showCalculateShadowWindow()
        {
            // The window fields are [ThreadStatic], so each thread has its own window, owner and
            // initialization flag. Their initializers run only once, but other threads start from
            // the same null and false defaults. A window is created only when this thread has
            // none, so repeated GetCalculateTextBox calls reuse it.
            lock (s_lockShadowWindowObject)
            {
                if (false == (null != s_calculateShadowWindow))
                {
                    s_calculateShadowWindow = new Window();
                    s_calculateShadowWindow.Loaded += new RoutedEventHandler(calculateShadowWindowLoaded);
                    s_calculateShadowWindow.SizeChanged += new SizeChangedEventHandler(calculateShadowWindowSizeChanged);

                    // 透明で画面外に表示する
                    s_calculateShadowWindow.WindowStyle = WindowStyle.None;
                    // WPF accepts AllowsTransparency only with WindowStyle.None, which is set just
                    // before; the transparent background and zero opacity make the window
                    // invisible wherever it is placed.
                    s_calculateShadowWindow.AllowsTransparency = true;
                    s_calculateShadowWindow.Background = Brushes.Transparent;
                    s_calculateShadowWindow.Opacity = 0;

                    s_calculateShadowWindow.ShowInTaskbar = false;
                    // The owner comes from InitializeCalculateShadowWindow and is null if that
                    // call passed null.
                    s_calculateShadowWindow.Owner = s_calculateShadowWindowOwner;
                    s_calculateShadowWindow.Width = 100;
                    s_calculateShadowWindow.Height = 100;
                    // A 100 x 100 window at -101, -101 starts entirely above and left of the
                    // screen origin; ShowActivated and Focusable set to false keep it from taking
                    // focus from the owner.
                    s_calculateShadowWindow.Left = -101;
                    s_calculateShadowWindow.Top = -101;
                    s_calculateShadowWindow.ShowActivated = false;
                    s_calculateShadowWindow.Focusable = false;

                    // Show returns without waiting, unlike ShowDialog, so the caller goes on to
                    // lay out the text box at once.
                    s_calculateShadowWindow.Show();
                }
            }
        }

        /// <summary>
        /// Windowのサイズが変わった時のイベント
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_args">イベント引数</param>
        static void calculateShadowWindowSizeChanged(object i_sender, SizeChangedEventArgs i_args)
        {
            // Resizes the window to its laid-out size and moves it back by that same size, so a
            // window enlarged by a big text box stays off screen: 300 x 80 puts it at -300, -80.
            s_calculateShadowWindow.UpdateLayout();
            s_calculateShadowWindow.Width = s_calculateShadowWindow.ActualWidth;
            s_calculateShadowWindow.Height = s_calculateShadowWindow.ActualHeight;
            s_calculateShadowWindow.Left = -s_calculateShadowWindow.ActualWidth;
            s_calculateShadowWindow.Top = -s_calculateShadowWindow.ActualHeight;
        }

        /// <summary>
        /// Windowがロードされた時のイベント。
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_args">イベント引数</param>
        private static void calculateShadowWindowLoaded(object i_sender, RoutedEventArgs i_args)
        {
            // The same resize and move as calculateShadowWindowSizeChanged, applied when the
            // window first loads.
            s_calculateShadowWindow.UpdateLayout();
            s_calculateShadowWindow.Width = s_calculateShadowWindow.ActualWidth;
            s_calculateShadowWindow.Height = s_calculateShadowWindow.ActualHeight;
            s_calculateShadowWindow.Left = -s_calculateShadowWindow.ActualWidth;
            s_calculateShadowWindow.Top = -s_calculateShadowWindow.ActualHeight;
        }
        #endregion

        #region テキスト描画用の、CIwStateの設定を作る共通メソッド

        /// <summary>
        /// テキスト情報を持った状態の作成
        /// </summary>
        /// <param name="i_ptFontSize">ポイント表記のフォントサイズ</param>
        /// <param name="i_fontName">フォントファミリ文字列</param>
        /// <param name="i_isBold">ボールド指定するかどうか。</param>
        /// <param name="i_isItalic">italic指定するかどうか。</param>
        /// <param name="i_foregroundColor">色付きBrush</param> 
        /// <param name="i_text">テキストデータ</param> 
        /// <returns>テキスト状態のオブジェクト</returns>
        internal static CIwTextState MakeTextState(
            double i_ptFontSize,
            string i_fontName,
            bool i_isBold,
            bool i_isItalic,
            SolidColorBrush i_foregroundColor,
            string i_text)
        {
            // テキスト全体の文字状態を設定する（フォント、フォントサイズ、色など）
            CIwCharState textState = makeCharState(
                i_ptFontSize,
                i_fontName,
                i_isBold,
                i_isItalic,
                i_foregroundColor,
                0,
                i_text.Length - 1);

            // One character state covers the whole text, from index 0 to Length - 1, so every
            // character shares one font, size, colour and style. Empty text gives end index -1,
            // and a null text throws NullReferenceException where Length is read above.
            Collection<CIwCharState> textStateList
                = new Collection<CIwCharState>();
            textStateList.Add(textState);

            CIwTextState textStateContainer = new CIwTextState();
            // Only the character-state flag is set, marking pastCharStates as the part of this
            // container to apply.
            textStateContainer.ValidStateFlag

                // 文字状態
                = (uint)IwValidTextStateFlag.ValidTextState_CHAR;

            textStateContainer.pastCharStates = textStateList;
            return textStateContainer;
        }

        /// <summary>
        /// 文字状態
        /// </summary>
        /// <param name="i_ptFontSize">ポイント表記のフォントサイズ</param>
        /// <param name="i_fontName">フォントファミリ文字列</param>
        /// <param name="i_isBold">ボールド指定するかどうか。</param>
        /// <param name="i_isItalic">italic指定するかどうか。</param>
        /// <param name="i_foregroundColor">色付きBrush</param> 
        /// <param name="i_textStartIndex">適用範囲の開始インデックス</param>
        /// <param name="i_textEndIndex">適用範囲の終了インデックス</param>
        /// <returns>文字状態のオブジェクト</returns>
        private static CIwCharState makeCharState(
            double i_ptFontSize,
            string i_fontName,
            bool i_isBold,
            bool i_isItalic,
            SolidColorBrush i_foregroundColor,
            int i_textStartIndex,
            int i_textEndIndex)
        {
            // 文字状態の変数
            CIwCharState charState = new CIwCharState();

            // The five flags mark font name, size, colour, style and spacing as the fields this
            // state sets.
            charState.ValidStateFlag
                = (uint)IwValidCharStateFlag.ValidCharState_FontName
                + (uint)IwValidCharStateFlag.ValidCharState_FontSize
                + (uint)IwValidCharStateFlag.ValidCharState_Color
                + (uint)IwValidCharStateFlag.ValidCharState_FontStyle
                + (uint)IwValidCharStateFlag.ValidCharState_Spacing;

            // 適用範囲の開始位置
            charState.lStartIndex = i_textStartIndex;

            // 適用範囲の終了位置
            charState.lEndIndex = i_textEndIndex;

            // フォントネーム
            charState.FontName = i_fontName;

            // フォントサイズ
            charState.fxFontSize = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_ptFontSize);

            // 文字色
            charState.ulColor
                = (uint)((i_foregroundColor.Color.B << 16)
                + (i_foregroundColor.Color.G << 8)
                + (i_foregroundColor.Color.R));

            // 太字
            IwFontStyle fontStyle = 0;
            // Bold and italic are combined with OR, so both give Bold | Italic and neither leaves
            // the style 0.
            if (true == i_isBold)
            {
                fontStyle |= IwFontStyle.FontType_Bold;
            }

            // 斜体
            if (true == i_isItalic)
            {
                fontStyle |= IwFontStyle.FontType_Italic;
            }

            // フォントスタイル
            charState.FontStyle = fontStyle;

            // フォント間隔は0設定
            charState.fxSpacing = (IW_DALVINIA_FIXED)0;

            // 文字装飾なし
            charState.TextDecoration = IwTextDecoration.None;
            // The colour set above is packed as 0x00BBGGRR with alpha dropped: pure red (255,0,0)
            // gives 255, and pure blue gives 16711680 (0xFF0000).
            return charState;
        }
        #endregion

        #region 矩形のPath作成メソッド

        /// <summary>
        /// 矩形のPathを作成。
        /// </summary>
        /// <param name="i_quad">対象矩形。</param>
        /// <returns>矩形の線情報がはいったPathFigureCollection。</returns>
        static PathFigureCollection createPathGeometry(CDtQuad i_quad)
        {
            // 線の場所指定
            PolyLineSegment pathPointList = new PolyLineSegment();
            // Corners are added in perimeter order (left-top, right-top, right-bottom,
            // left-bottom), so the outline never crosses itself; CDtQuad's own order (left-top,
            // right-top, left-bottom, right-bottom) would form a bow-tie.
            pathPointList.Points = new PointCollection();
            pathPointList.Points.Add(i_quad.RightTop);
            pathPointList.Points.Add(i_quad.RightBottom);
            pathPointList.Points.Add(i_quad.LeftBottom);

            // 閉じた図形として作成
            PathFigure pathList = new PathFigure();
            pathList.StartPoint = i_quad.LeftTop;
            // IsClosed adds the final edge from left-bottom back to left-top, completing the
            // four-sided outline used by IsHit and IsCross.
            pathList.IsClosed = true;
            pathList.Segments.Add(pathPointList);
            PathFigureCollection myPathFigureCollection = new PathFigureCollection();
            myPathFigureCollection.Add(pathList);

            return myPathFigureCollection;
        }
        #endregion

        #region 例外用クラス
        /// <summary>
        /// FormatConvertBitmapで例外発生時用の例外クラス
        /// </summary>
        [Serializable]
        private class CDtFormatConvertedBitmapException : CIwException
        {
            #region コンストラクタ
            /// <summary>
            /// 新しいインスタンスを初期化します。
            /// </summary>
            /// <param name="i_message">概要</param>
            /// <param name="i_innerException">内部例外</param>
            public CDtFormatConvertedBitmapException(string i_message, Exception i_innerException)
                : base(i_message, i_innerException)
            {
            }
            #endregion
        }
        #endregion

        #region 計算用ウィンドウ関連フィールド

        /// <summary>
        /// 文字列の寸法計算用ウィンドウ
        /// </summary>
        [ThreadStatic]
        private static Window s_calculateShadowWindow = null;

        /// <summary>
        /// 計算用ウィンドウのオーナーウィンドウ
        /// </summary>
        [ThreadStatic]
        private static Window s_calculateShadowWindowOwner = null;

        /// <summary>
        /// 計算用ウィンドウ初期化完了フラグ
        /// </summary>
        [ThreadStatic]
        private static bool s_isInitializedShadowWindow = false;

        /// <summary>
        /// 計算用テキストボックス
        /// </summary>
        [ThreadStatic]
        private static TextBox s_testForCalculateTextsize = null;

        /// <summary>
        /// 排他制御のためのロック用オブジェクト
        /// </summary>
        private static readonly object s_lockShadowWindowObject = new object();
        #endregion
    }
}
