/*
 * Builds a cut-frame decoration for a laid-out page and attaches it to that page. AddBorderline is
 * the entry point. It looks up the chosen setting in a static table that gives a line type and a
 * width. It moves the page's layout and clip areas into rectangles whose vertical position is
 * measured from the page height. It then collects line geometry for the internal division lines or
 * crop marks and, if asked, for the outer frame. Each geometry becomes one black decoration line
 * item with its own bounding box. The helpers work in coordinates relative to the drawing
 * rectangle, from 0 to its width and height. Crop marks start as start/end point pairs from
 * createCropMarksCore. createCropMarks splits these into separate two-point lines, and
 * createCropMarksCorner joins them into one polyline.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using iWDTPP = Selnevel.elroVo.Binder.Prepress;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// Holds no per-call state; the only shared data is the read-only line table, which the static
    /// constructor fills before first use.
    /// </summary>
    internal static class CDtDecorationBorderlineCreator
    {
        /// <summary>
        /// クラス名
        /// </summary>
        private const string CLASS_NAME = "CDtDecorationBorderlineCreator";

        #region 各種種類の線の太さ
        /// <summary>
        /// 細
        /// </summary>
        private const double FINE = 0.75;
        /// <summary>
        /// 標準
        /// </summary>
        private const double NORMAL = 3.0;
        /// <summary>
        /// 太
        /// </summary>
        private const double BOLD = 6.0;
        #endregion

        /// <summary>
        /// トリムマーク部分の長さ
        /// </summary>
        private const int CROPMARKS_LENGTH = 5;

        #region 公開メソッド

        /// <summary>
        /// 断裁枠の追加
        /// </summary>
        /// <param name="i_borderlineSettings">断裁枠の線の種類</param>
        /// <param name="i_isOuterLine">外断裁枠を描画するか（True:外断裁枠を描画する)</param>
        /// <param name="i_page">あらかじめ配置設定で生成したページ情報</param>
        internal static CDtDecoration AddBorderline(DtBorderline? i_borderlineSettings, bool i_isOuterLine, CDtLayoutedPage i_page)
        {
            // Stays null when the setting is empty, so the early return and the finally-block log
            // both report null in that case.
            CDtDecoration ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[] { i_borderlineSettings, i_isOuterLine, i_page });

                // A null or None setting produces no decoration, and nothing is added to the page.
                if (i_borderlineSettings == null || i_borderlineSettings == DtBorderline.None)
                {
                    return ret;
                }

                // 描画位置の移動
                int PointMoveY = i_page.Height - i_page.LayoutArea.Bottom;
                // The vertical position is the page height minus the layout area's bottom. For
                // example, a page Height of 1000 and a LayoutArea.Bottom of 900 give 100.
                CDtPdfRectangle drawingRect = new CDtPdfRectangle
                    (
                        i_page.LayoutArea.Left,
                        PointMoveY,
                        i_page.LayoutArea.Width,
                        i_page.LayoutArea.Height
                    );

                // クリッピング位置の移動
                CDtPdfRectangle clippingRect = new CDtPdfRectangle
                    (
                        i_page.ClipArea.Left,
                        i_page.Height - i_page.ClipArea.Bottom,
                        i_page.ClipArea.Width,
                        i_page.ClipArea.Height
                    );

                // Note: デコレーションはDEFに変換すると回転情報は消えてしまう。
                // 断裁枠は回転を伴わないデコレーションになるのでDEF内容は一緒となる。
                ret = new CDtDecoration();
                ret.Kind = DtDecorationKind.Borderline;
                // Drawing and clipping positions are taken from the converted rectangles, so both
                // use the same page-height-based vertical measure.
                ret.DrawingPoint = new System.Drawing.Point(drawingRect.Left, drawingRect.Bottom);
                ret.DrawingSize = new System.Drawing.Size(drawingRect.Width, drawingRect.Height);
                ret.ClippingPoint = new System.Drawing.Point(clippingRect.Left, clippingRect.Bottom);
                ret.ClippingSize = new System.Drawing.Size(clippingRect.Width, clippingRect.Height);
                ret.Angle = 0;
                ret.Id = "";

                // The cast is valid because null was handled above. A setting missing from the
                // table would make the dictionary indexer throw KeyNotFoundException.
                Tuple<LineTypes, double> borderlineValues = s_borderlineTable[(DtBorderline)i_borderlineSettings];

                // トリムマーク時は外枠線の線種は強制的に線
                bool drawCropMarks = (i_borderlineSettings == DtBorderline.CropMarksSolidLine);

                // Geometry is collected in order: first the internal division lines or marks, then
                // the outer frame. The decoration items are added in this same order.
                List<CDtLineGeometry> borderline = new List<CDtLineGeometry>();
                // 割付枠による断裁枠追加
                // 『外断裁枠あり』の場合は、外断裁枠の線を外形線の描画に含めて描画。
                int thickness = 0;
                // With no outer frame the margin stays 0, so division lines reach the edges of the
                // drawing rectangle. With a frame, half the line width is passed as the margin.
                // For example, NORMAL 3.0 becomes DoubleToFixed(1.5).
                if (i_isOuterLine)
                {
                    // 外形線を描画する場合は、割付枠に与える余白（線幅）を含めた高さ（幅）にも外形線が含まれるように調整
                    thickness = CIwTypeConverter.DoubleToFixed(borderlineValues.Item2 / 2.0);
                }
                // Returns an empty list when the page has no division on either axis, so a
                // single-panel page gets only the outer frame, if one is requested.
                borderline.AddRange(createLayoutBorderline(drawingRect, thickness, i_page.DivisionX, i_page.DivisionY, drawCropMarks));

                if (i_isOuterLine)
                {
                    // 外形線の描画
                    if (drawCropMarks)
                    {
                        // Crop-mark mode replaces the closed outer rectangle with corner marks
                        // plus marks at each division point on the edges.
                        borderline.AddRange(createCropMarksOutLine(drawingRect, i_page.DivisionX, i_page.DivisionY, borderlineValues.Item2));
                    }
                    else
                    {
                        // A closed four-sided frame, inset by half the line width.
                        borderline.AddRange(createOutLine(drawingRect, borderlineValues.Item2));
                    }
                }

                // Every geometry gets the same line type and width from the table entry. Division
                // lines, crop marks and the frame therefore all look alike.
                IList<CDtDecorationItemLine> lines = getDecorationItemLineList(borderlineValues.Item1, borderlineValues.Item2, borderline);
                foreach (CDtDecorationItemLine line in lines)
                {
                    ret.AddDecorationItem(line);
                }

                // The decoration is stored on the page and also returned to the caller.
                i_page.AddDecoration(ret);

            }
            finally
            {
                // Runs on both normal and exceptional exit, so the end of the call is always
                // logged.
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", new object[] { ret });
            }
            return ret;
        }

        #endregion

        /// <summary>
        /// Runs once, before the class is first used, which guarantees the table exists when
        /// AddBorderline indexes it.
        /// </summary>
        static CDtDecorationBorderlineCreator()
        {
            // Only the three single solid styles differ in width. Every dashed or dotted style and
            // the crop-mark style use the FINE width.
            s_borderlineTable = new Dictionary<DtBorderline, Tuple<LineTypes, double>>()
            {
                // 細線(単)
                { DtBorderline.SolidThin, new Tuple<LineTypes, double>(LineTypes.Solid, FINE ) },
                // 標準線(単)
                { DtBorderline.NormalSingleLine, new Tuple<LineTypes, double>(LineTypes.Solid, NORMAL ) },
                // 太線(単)
                { DtBorderline.SolidThick, new Tuple<LineTypes, double>(LineTypes.Solid, BOLD ) },
                // 標準線(2点破線)
                { DtBorderline.NormalDash2Line, new Tuple<LineTypes, double>(LineTypes.Dash, FINE ) },
                // 標準線(一点鎖線)
                { DtBorderline.NormalDashDotLine, new Tuple<LineTypes, double>(LineTypes.DashDot, FINE) },
                // 標準線(3点鎖線)
                { DtBorderline.NormalDashDotDotLine, new Tuple<LineTypes, double>(LineTypes.DashDotDot, FINE) },
                // 標準線(点線)
                { DtBorderline.NormalDottedLine, new Tuple<LineTypes, double>(LineTypes.Dot, FINE ) },
                // トリムマーク
                { DtBorderline.CropMarksSolidLine, new Tuple<LineTypes, double>(LineTypes.Solid, FINE ) },
            };
        }

        #region プライベートメソッド

        /// <summary>
        /// 外形線作成
        /// </summary>
        /// <param name="i_boundArea">外形線を書く領域</param>
        /// <param name="i_thickness">線種の太さ</param>
        /// <returns>断裁枠の線</returns>
        private static IList<CDtLineGeometry> createOutLine(CDtPdfRectangle i_boundArea, double i_thickness)
        {
            // 線幅と原点（左下）の調整
            int adj = CIwTypeConverter.DoubleToFixed(i_thickness / 2.0);

            // Insets each edge by half the line width so the stroke stays inside the drawing area.
            // With width 3.0, every edge moves in by DoubleToFixed(1.5).
            int left = adj;
            int right = i_boundArea.Width - adj;
            int bottom = adj;
            int top = i_boundArea.Height - adj;

            // Returns a list holding exactly one geometry.
            List<CDtLineGeometry> lines = new List<CDtLineGeometry>();

            // 外断裁枠の線の追加
            var outLine = new CDtLineGeometry();
            // The eight points form four segments, each written as a start/end pair: the left edge
            // upward, the top edge across, the right edge downward, and the bottom edge back to
            // the start.
            outLine.Points.Add(new System.Drawing.Point(left, bottom));
            outLine.Points.Add(new System.Drawing.Point(left, top));

            outLine.Points.Add(new System.Drawing.Point(left, top));
            outLine.Points.Add(new System.Drawing.Point(right, top));

            outLine.Points.Add(new System.Drawing.Point(right, top));
            outLine.Points.Add(new System.Drawing.Point(right, bottom));

            outLine.Points.Add(new System.Drawing.Point(right, bottom));
            outLine.Points.Add(new System.Drawing.Point(left, bottom));

            lines.Add(outLine);

            return lines;
        }

        /// <summary>
        /// 外断裁枠トリムマーク作成
        /// </summary>
        /// <param name="i_boundArea">外形線を書く領域</param>
        /// <param name="i_divisionX">仕上げサイズ横方向の分割数</param>
        /// <param name="i_divisionY">仕上げサイズ縦方向の分割数</param>
        /// <param name="i_thickness">線種の太さ</param>
        /// <returns>断裁枠の線</returns>
        private static IList<CDtLineGeometry> createCropMarksOutLine(CDtPdfRectangle i_boundArea, int i_divisionX, int i_divisionY, double i_thickness)
        {
            // 線幅と原点（左下）の調整
            int adj = CIwTypeConverter.DoubleToFixed(i_thickness / 2.0);

            // Uses the same half-width inset as createOutLine, so the corner marks sit where the
            // solid frame's corners would be.
            int left = adj;
            int right = i_boundArea.Width - adj;
            int bottom = adj;
            int top = i_boundArea.Height - adj;

            // Each corner mark is an L whose arms point into the frame. The lower-left corner, for
            // example, gets Upper and Right.
            List<CDtLineGeometry> lines = new List<CDtLineGeometry>();

            // 外断裁枠の線の追加(4角)
            lines.Add(createCropMarksCorner(left, bottom, DtCropMarksDrawFlag.Upper | DtCropMarksDrawFlag.Right));
            lines.Add(createCropMarksCorner(left, top, DtCropMarksDrawFlag.Lower | DtCropMarksDrawFlag.Right));
            lines.Add(createCropMarksCorner(right, top, DtCropMarksDrawFlag.Lower | DtCropMarksDrawFlag.Left));
            lines.Add(createCropMarksCorner(right, bottom, DtCropMarksDrawFlag.Upper | DtCropMarksDrawFlag.Left));

            // 外断裁枠の線の追加(左右の分割点)
            int XDivStep = i_boundArea.Width / i_divisionX;
            // Integer division drops any remainder. A width of 1000 split into 3 gives a step of
            // 333, so edge marks fall at 333 and 666. A division count of zero would throw
            // DivideByZeroException, so counts are expected to be at least 1.
            int YDivStep = i_boundArea.Height / i_divisionY;

            // Only interior division points are visited, from 1 to the count minus 1, so the
            // corners are not marked twice. The y value is a plain multiple of the step and is not
            // inset.
            for (int i = 1; i < i_divisionY; i++)
            {
                int y = YDivStep * i;
                // Upper and Lower together yield a single vertical segment of twice the mark
                // length, centred on the division point.
                lines.Add(createCropMarksCorner(left, y, DtCropMarksDrawFlag.Upper | DtCropMarksDrawFlag.Lower));
                lines.Add(createCropMarksCorner(right, y, DtCropMarksDrawFlag.Upper | DtCropMarksDrawFlag.Lower));
            }

            // 外断裁枠の線の追加(上下の分割点)
            for (int i = 1; i < i_divisionX; i++)
            {
                // On the top and bottom edges, Left and Right together yield one horizontal
                // segment centred on the division point.
                int x = XDivStep * i;
                lines.Add(createCropMarksCorner(x, bottom, DtCropMarksDrawFlag.Left | DtCropMarksDrawFlag.Right));
                lines.Add(createCropMarksCorner(x, top, DtCropMarksDrawFlag.Left | DtCropMarksDrawFlag.Right));
            }

            return lines;
        }

        /// <summary>
        /// トリムマーク作成用フラグ
        /// </summary>
        [Flags]
        private enum DtCropMarksDrawFlag
        {
            /// <summary>
            /// Bit flags that combine with |. HasFlag on a combined value is true only when all of
            /// its bits are set.
            /// </summary>
            None = 0,
            Upper = 1 << 0,
            Lower = 1 << 1,
            Left = 1 << 2,
            Right = 1 << 3
        }

        /// <summary>
        /// トリムマーク作成
        /// </summary>
        /// <param name="i_x">トリムマーク作成用x座標</param>
        /// <param name="i_y">トリムマーク作成用y座標</param>
        /// <param name="i_cropMarksDrawFlag">トリムマーク作成用フラグ</param>
        /// <returns>トリムマークの線</returns>
        private static IList<CDtLineGeometry> createCropMarks(int i_x, int i_y, DtCropMarksDrawFlag i_cropMarksDrawFlag)
        {
            // The fixed mark length of 5 is converted with Int32ToFixed, which gives the unit used
            // by every coordinate here.
            int CropMarksLength = CIwTypeConverter.Int32ToFixed(CROPMARKS_LENGTH);
            var ret = new List<CDtLineGeometry>();

            var points = new List<Tuple<System.Drawing.Point, System.Drawing.Point>>();
            points.AddRange(createCropMarksCore(i_x, i_y, i_cropMarksDrawFlag, CropMarksLength));

            // Each start/end pair becomes its own two-point geometry. A four-way mark therefore
            // yields two separate crossing lines rather than one polyline.
            for (int i = 0; i < points.Count; i++)
            {
                var point = points[i];
                var line = new CDtLineGeometry();
                line.Points.Add(point.Item1);
                line.Points.Add(point.Item2);
                ret.Add(line);
            }

            return ret;
        }

        /// <summary>
        /// 角用トリムマーク作成
        /// </summary>
        /// <param name="i_x">トリムマーク作成用x座標</param>
        /// <param name="i_y">トリムマーク作成用y座標</param>
        /// <param name="i_cropMarksDrawFlag">トリムマーク作成用フラグ</param>
        /// <returns>トリムマークの線</returns>
        private static CDtLineGeometry createCropMarksCorner(int i_x, int i_y, DtCropMarksDrawFlag i_cropMarksDrawFlag)
        {
            // Produces the same pairs as createCropMarks, but they are merged into one geometry
            // below.
            int CropMarksLength = CIwTypeConverter.Int32ToFixed(CROPMARKS_LENGTH);
            var points = new List<Tuple<System.Drawing.Point, System.Drawing.Point>>();
            points.AddRange(createCropMarksCore(i_x, i_y, i_cropMarksDrawFlag, CropMarksLength));

            var line = new CDtLineGeometry();
            for (int i = 0; i < points.Count; i++)
            {
                var point = points[i];
                // The first pair is reversed so the polyline runs through the anchor point. For
                // Upper and Right, the core returns (p, p+x) then (p, p+y), and the result is p+x,
                // p, p, p+y: an L bent at p.
                if (i == 0)
                {
                    line.Points.Add(point.Item2);
                    line.Points.Add(point.Item1);
                }
                else
                {
                    line.Points.Add(point.Item1);
                    line.Points.Add(point.Item2);
                }
            }

            return line;
        }

        /// <summary>
        /// トリムマーク作成本体
        /// </summary>
        /// <param name="i_x">トリムマーク作成用x座標</param>
        /// <param name="i_y">トリムマーク作成用y座標</param>
        /// <param name="i_cropMarksDrawFlag">トリムマーク作成用フラグ</param>
        /// <param name="i_cropMarksLenght"/>トリムマーク長さ</param>
        /// <returns>トリムマークの線</returns>
        private static IList<Tuple<System.Drawing.Point, System.Drawing.Point>> createCropMarksCore(int i_x, int i_y, DtCropMarksDrawFlag i_cropMarksDrawFlag, int i_cropMarksLenght)
        {
            // Horizontal pairs are always added before vertical ones. createCropMarksCorner
            // depends on this order, because it reverses only the first pair.
            var ret = new List<Tuple<System.Drawing.Point, System.Drawing.Point>>();
            // 左右に作るラインがある場合
            if ((i_cropMarksDrawFlag).HasFlag(DtCropMarksDrawFlag.Left | DtCropMarksDrawFlag.Right))
            {
                var line = new Tuple<System.Drawing.Point, System.Drawing.Point>(
                    new System.Drawing.Point(i_x - i_cropMarksLenght, i_y), new System.Drawing.Point(i_x + i_cropMarksLenght, i_y));
                ret.Add(line);
            }
            else
            {
                // 左にライン(片方)を作る場合
                if ((i_cropMarksDrawFlag).HasFlag(DtCropMarksDrawFlag.Left))
                {
                    // A one-sided segment always starts at the anchor point and extends outward,
                    // which lets the corner builder join the arms there.
                    var line = new Tuple<System.Drawing.Point, System.Drawing.Point>(
                        new System.Drawing.Point(i_x, i_y), new System.Drawing.Point(i_x - i_cropMarksLenght, i_y));
                    ret.Add(line);
                }

                // 右にライン(片方)を作る場合
                if ((i_cropMarksDrawFlag).HasFlag(DtCropMarksDrawFlag.Right))
                {
                    var line = new Tuple<System.Drawing.Point, System.Drawing.Point>(
                        new System.Drawing.Point(i_x, i_y), new System.Drawing.Point(i_x + i_cropMarksLenght, i_y));
                    ret.Add(line);
                }
            }

            // 上下に作るラインがある場合
            if ((i_cropMarksDrawFlag).HasFlag(DtCropMarksDrawFlag.Upper | DtCropMarksDrawFlag.Lower))
            {
                var line = new Tuple<System.Drawing.Point, System.Drawing.Point>(
                    new System.Drawing.Point(i_x, i_y - i_cropMarksLenght), new System.Drawing.Point(i_x, i_y + i_cropMarksLenght));
                ret.Add(line);
            }
            else
            {
                // 上にライン(片方)を作る場合
                if ((i_cropMarksDrawFlag).HasFlag(DtCropMarksDrawFlag.Upper))
                {
                    // Upper adds the length to y, so in these coordinates larger y values count as
                    // upward.
                    var line = new Tuple<System.Drawing.Point, System.Drawing.Point>(
                        new System.Drawing.Point(i_x, i_y), new System.Drawing.Point(i_x, i_y + i_cropMarksLenght));
                    ret.Add(line);
                }

                // 下にライン(片方)を作る場合
                if ((i_cropMarksDrawFlag).HasFlag(DtCropMarksDrawFlag.Lower))
                {
                    var line = new Tuple<System.Drawing.Point, System.Drawing.Point>(
                        new System.Drawing.Point(i_x, i_y), new System.Drawing.Point(i_x, i_y - i_cropMarksLenght));
                    ret.Add(line);
                }
            }
            return ret;
        }

        /// <summary>
        /// 割付枠作成
        /// </summary>
        /// <param name="i_boundArea">割付枠を書く領域</param>
        /// <param name="i_divisionX">仕上げサイズ横方向の分割数</param>
        /// <param name="i_divisionY">仕上げサイズ縦方向の分割数</param>
        /// <param name="i_cropMarksDrawFlag">true:トリムマークのみ描画 false:割付枠の線を描画</param>
        /// <returns>断裁枠の線かトリムマーク</returns>
        private static IList<CDtLineGeometry> createLayoutBorderline(CDtPdfRectangle i_boundArea, int i_margin, int i_divisionX, int i_divisionY, bool i_cropMarksDrawFlag)
        {
            // Stays empty unless at least one axis is divided. An empty list means no division
            // lines or marks are drawn.
            IList<CDtLineGeometry> ret = new List<CDtLineGeometry>();

            // 仕上がりに値がいた場合トリムマーク or 線画生成
            if (i_divisionX > 1 || i_divisionY > 1)
            {
                if (i_cropMarksDrawFlag)
                {
                    // Crop-mark mode draws marks at the grid points and no continuous lines.
                    ret = createLayoutCropMarks(i_boundArea, i_margin, i_divisionX, i_divisionY);
                }
                else
                {
                    ret = createLayoutLine(i_boundArea, i_margin, i_divisionX, i_divisionY);
                }
            }

            return ret;
        }

        /// <summary>
        /// 割付枠作成(トリムマーク）
        /// </summary>
        /// <param name="i_boundArea">割付枠を書く領域</param>
        /// <param name="i_margin">外枠線の線幅</param>
        /// <param name="i_divisionX">仕上げサイズ横方向の分割数</param>
        /// <param name="i_divisionY">仕上げサイズ縦方向の分割数</param>
        /// <returns>トリムマークのリスト</returns>
        private static IList<CDtLineGeometry> createLayoutCropMarks(CDtPdfRectangle i_boundArea, int i_margin, int i_divisionX, int i_divisionY)
        {

            // Visits every point of a grid with (divisionX+1) by (divisionY+1) points, except the
            // four outer corners. With divisionX 2 and divisionY 1, that leaves two points:
            // (XStep, YMin) on the bottom edge and (XStep, YMax) on the top edge.
            List<CDtLineGeometry> lines = new List<CDtLineGeometry>();
            // 仕上げ領域の横幅
            int XStep = i_boundArea.Width / i_divisionX;
            // 仕上げ領域の縦幅
            int YStep = i_boundArea.Height / i_divisionY;

            // 割付領域最小最大値
            int XMin = i_margin;
            // Points on the outer edges are moved to the margin inset. Interior points keep their
            // plain step multiples.
            int XMax = i_boundArea.Width - i_margin;
            int YMin = i_margin;
            int YMax = i_boundArea.Height - i_margin;

            // 「縦幅の仕上げ分割数 + 1」の繰り返し
            for (int i_yCount = 0; i_yCount <= i_divisionY; i_yCount++)
            {
                // Y座標を算出
                int y = YStep * i_yCount;

                // 「横幅の仕上げ分割数 + 1」の繰り返し
                for (int i_xCount = 0; i_xCount <= i_divisionX; i_xCount++)
                {
                    // 原点に当たる座標になった場合、 最大座標になった場合は除外
                    if ((i_yCount == 0 && i_xCount == 0) ||
                        (i_yCount == 0 && i_xCount == i_divisionX) ||
                        (i_yCount == i_divisionY && i_xCount == 0) ||
                        (i_yCount == i_divisionY && i_xCount == i_divisionX))
                    {
                        // Corners are skipped because the outer frame code covers them. As a
                        // result, no point is on both an x edge and a y edge, so at most one of
                        // the flag overwrites below applies to any point.
                        continue;
                    }

                    // X座標を算出
                    int x = XStep * i_xCount;

                    // デフォルトはマージンのない中心よりにトリムマーク
                    var point = new System.Drawing.Point(x, y);
                    // An interior point gets a full cross. A point on an edge has its flags
                    // replaced by a single direction pointing into the page.
                    var cropMarksDrawFlag = DtCropMarksDrawFlag.Upper | DtCropMarksDrawFlag.Lower | DtCropMarksDrawFlag.Left | DtCropMarksDrawFlag.Right;

                    // X座標が原点であった場合 or X座標が描画可能幅の上限より上だった場合
                    if (i_xCount == 0)
                    {
                        cropMarksDrawFlag = DtCropMarksDrawFlag.Right;
                        point.X = XMin;
                    }
                    if (i_xCount == i_divisionX)
                    {
                        cropMarksDrawFlag = DtCropMarksDrawFlag.Left;
                        point.X = XMax;
                    }


                    // Y座標が原点であった場合 or Y座標が描画可能高さの上限より右だった場合
                    if (i_yCount == 0)
                    {
                        cropMarksDrawFlag = DtCropMarksDrawFlag.Upper;
                        point.Y = YMin;
                    }
                    if (i_yCount == i_divisionY)
                    {
                        cropMarksDrawFlag = DtCropMarksDrawFlag.Lower;
                        point.Y = YMax;
                    }

                    // A cross becomes two separate lines, and an edge mark becomes one line.
                    lines.AddRange(createCropMarks(point.X, point.Y, cropMarksDrawFlag));
                }
            }
            return lines;
        }

        /// <summary>
        /// 割付枠作成
        /// </summary>
        /// <param name="i_boundArea">割付枠を書く領域</param>
        /// <param name="i_margin">外枠線の線幅</param>
        /// <param name="i_divisionX">仕上げサイズ横方向の分割数</param>
        /// <param name="i_divisionY">仕上げサイズ縦方向の分割数</param>
        /// <returns>断裁枠の線</returns>
        private static IList<CDtLineGeometry> createLayoutLine(CDtPdfRectangle i_boundArea, int i_margin, int i_divisionX, int i_divisionY)
        {

            // Draws continuous lines across the interior division positions. Horizontal lines run
            // from XMin to XMax, and vertical lines run from YMax down to YMin.
            List<CDtLineGeometry> lines = new List<CDtLineGeometry>();
            // 仕上げ領域の横幅
            int XStep = i_boundArea.Width / i_divisionX;
            // 仕上げ領域の縦幅
            int YStep = i_boundArea.Height / i_divisionY;

            // 割付領域最小最大値
            int XMin = i_margin;
            // The margin shortens each line at both ends so it meets the inner side of the outer
            // frame. When there is no outer frame the margin is 0.
            int XMax = i_boundArea.Width - i_margin;
            int YMin = i_margin;
            int YMax = i_boundArea.Height - i_margin;

            // 縦幅の仕上げ分割数 - 1 の繰り返し
            for (int i_yCount = 1; i_yCount < i_divisionY; i_yCount++)
            {
                // Y座標
                int y = YStep * i_yCount;
                System.Drawing.Point p1 = new System.Drawing.Point(XMin, y);
                System.Drawing.Point p2 = new System.Drawing.Point(XMax, y);

                // 線の取得(縦につながる線)
                var line = new CDtLineGeometry();
                line.Points.Add(p1);
                line.Points.Add(p2);

                lines.Add(line);
            }

            // 横幅の仕上げ分割数 - 1 の繰り返し
            for (int i_xCount = 1; i_xCount < i_divisionX; i_xCount++)
            {
                // X座標
                int x = XStep * i_xCount;
                System.Drawing.Point p1 = new System.Drawing.Point(x, YMax);
                System.Drawing.Point p2 = new System.Drawing.Point(x, YMin);

                // 線の取得(横につながる線)
                var line = new CDtLineGeometry();
                line.Points.Add(p1);
                line.Points.Add(p2);

                lines.Add(line);
            }

            return lines;
        }

        /// <summary>
        /// 罫線取得
        /// </summary>
        /// <param name="i_lineTypes"></param>
        /// <param name="i_thickness"></param>
        /// <param name="i_list"></param>
        /// <returns></returns>
        private static IList<CDtDecorationItemLine> getDecorationItemLineList(LineTypes i_lineTypes, double i_thickness, IList<CDtLineGeometry> i_list)
        {
            var ret = new List<CDtDecorationItemLine>();
            // Converted once, and every item shares the result.
            int thickness = CIwTypeConverter.DoubleToFixed(i_thickness);

            foreach (var item in i_list)
            {
                // The extremes start at the opposite limits, so the first point sets all four
                // values.
                int minX = int.MaxValue;
                int maxX = int.MinValue;
                int minY = int.MaxValue;
                int maxY = int.MinValue;

                CDtDecorationItemLine line = new CDtDecorationItemLine();
                // The colour is fixed at black for every item. Only the type and the width vary
                // with the setting.
                line.LineColor = System.Drawing.Color.Black;
                line.LineThickness = thickness;
                line.LineKind = i_lineTypes;

                foreach (var point in item.Points)
                {
                    // Points are copied in order, so the segment pairs and the corner ordering
                    // built above are kept.
                    line.Points.Add(point);

                    minX = Math.Min(minX, point.X);
                    maxX = Math.Max(maxX, point.X);
                    minY = Math.Min(minY, point.Y);
                    maxY = Math.Max(maxY, point.Y);
                }

                // The box covers all points of one geometry. A horizontal segment from (10,5) to
                // (20,5), for example, gets location (10,5) and size (10,0).
                var boundingBox = new System.Drawing.Rectangle(minX, minY, maxX - minX, maxY - minY);
                line.ItemPoint = boundingBox.Location;
                line.ItemSize = boundingBox.Size;

                ret.Add(line);
            }

            return ret;
        }

        #endregion

        /// <summary>
        /// 線アイテム
        /// </summary>
        private class CDtLineGeometry
        {
            /// <summary>
            /// ラインの順に座標を保持するリスト
            /// </summary>
            public IList<System.Drawing.Point> Points { get { return _points; } }

            /// <summary>
            /// ラインの順に座標を保持するリスト
            /// </summary>
            private List<System.Drawing.Point> _points = new List<System.Drawing.Point>();
        }

        /// <summary>
        /// 線種位置情報テーブル
        /// </summary>
        private static readonly Dictionary<DtBorderline, Tuple<LineTypes, double>> s_borderlineTable;
    }
}
