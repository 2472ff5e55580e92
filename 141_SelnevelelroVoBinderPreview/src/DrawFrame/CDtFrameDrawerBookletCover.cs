/*
 * Builds the WPF geometries that draw the frame around a booklet front or back cover in the
 * preview: a filled shadow area, dark and light outlines for that shadow, and dark and light edge
 * lines around the page itself. The five geometries are cached in fields. Setting Information or
 * Scale to a different value clears them, and GetDrawElement or GetFrameGeometry rebuild them on
 * demand through updateGeometries. updateGeometries picks the opening direction, swapping it for a
 * back cover, and calls one of four direction builders; each builder sets the three shadow
 * geometries and then calls updatePaperFrameGeometry for the two page lines. GetFrameThickness
 * works out the frame margins from the page size with the same direction rule and does not touch
 * the cache.
 */
using Selnevel.elroVo.Binder.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shell;

namespace Selnevel.elroVo.Binder.Preview.DrawFrame
{
    /// <summary>
    /// 割物の表紙・裏表紙枠線描画クラス
    /// 
    /// 表紙・裏表紙が右開き、又は上開きの場合
    /// ┌───────┬───┐
    /// │   ／│ ／  ／│
    /// │  ／     ／  ／│
    /// │ ／        ／    ／│
    /// │／  ／   ／      ／│
    /// │ ／   ／      ／  │
    /// ├───────────┤
    /// └───────────┘
    /// 
    /// 表紙・裏表紙が左開き、又は下開きの場合
    /// ┌───────────┐
    /// ├──────┐   ／│
    /// │   ／│  ／  ／│
    /// │  ／  │／    ／│
    /// │ ／   │       ／│
    /// │／  ／       ／ │
    /// │ ／       ／    │
    /// │／     ／       │
    /// └──────┴───┘
    /// </summary>
    internal class CDtFrameDrawerBookletCover : IDtFrameDrawer
    {
        /// <summary>ログ出力用クラス名</summary>
        private const string LOG_CLASS_NAME = "CDtFrameDrawerBookletCover";
        /// <summary>表紙・裏表紙割物枠線描画情報</summary>
        private CDtImageInformation _information;
        /// <summary>画像スケール</summary>
        private double _scale;
        /// <summary>紙面面形状 暗色</summary>
        private Geometry m_paperDarkLineGeometry;
        /// <summary>紙面面形状 明色</summary>
        private Geometry m_paperLightLineGeometry;
        /// <summary>影面線形状 暗色</summary>
        private Geometry m_shadowDarkLineGeometry;
        /// <summary>影面線形状 明色</summary>
        private Geometry m_shadowLightLineGeometry;
        /// <summary>影面塗潰し形状 白地</summary>
        private Geometry m_shadowFillGeometry;
        /// <summary> 画像に関する情報 </summary>
        public CDtImageInformation Information
        {
            get
            {
                return _information;
            }
            set
            {
                // object.Equals returns true for the same reference, so assigning the same
                // instance again, even after changing it in place, keeps the cached geometries.
                if (!Equals(_information, value))
                {
                    _information = value;
                    // Nulling all five geometries makes isValidGeometries return false, so the
                    // next GetDrawElement or GetFrameGeometry call rebuilds them from the new
                    // Information.
                    resetGeometries();
                }
            }
        }

        /// <summary> 画像スケール </summary>
        public double Scale
        {
            get
            {
                return _scale;
            }
            set
            {
                // Both doubles are boxed and compared with Equals, so assigning an equal value,
                // NaN included, leaves the cache untouched.
                if (!Equals(_scale, value))
                {
                    _scale = value;
                    // A new scale clears the cached geometries so they are rebuilt on the next
                    // draw request, and GetFrameThickness() copies it into the thickness data.
                    resetGeometries();
                }
            }
        }

        /// <summary> コンストラクタ　</summary>
        public CDtFrameDrawerBookletCover()
        {
            // 拡大比率初期化
            _scale = 1.0d;
        }

        /// <summary>
        /// インスタンスの文字列表記を返します。
        /// </summary>
        /// <returns>インスタンスの文字表記</returns>
        public override string ToString()
        {
            // Information is formatted through its own ToString; a null Information formats as an
            // empty string.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} Information: {1} Scale: {2}", base.ToString(), _information, _scale);
        }

        /// <summary>
        /// 各種パーツ形状を返します。
        /// </summary>
        /// <returns>各種パーツ形状一覧</returns>
        public List<DT_FRAME_DRAW_ELEMENT> GetDrawElement()
        {
            const string FUNCTION_NAME = LOG_CLASS_NAME + ".GetDrawElement";
            // Stays null until the list is built, so if the guard throws, the finally block logs a
            // null return value.
            List<DT_FRAME_DRAW_ELEMENT> result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(FUNCTION_NAME);
                // 引数チェック
                if (this.Information == null)
                {
                    // With no Information nothing can be measured, so the error is logged and then
                    // thrown; the finally block still logs the function end.
                    var ex = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }
                // 形状を作成
                if (!isValidGeometries())
                {
                    // The cache is rebuilt only when at least one of the five geometries is null,
                    // so repeated calls with unchanged Information and Scale reuse the same
                    // Geometry objects.
                    updateGeometries();
                }
                // The list always has five elements in this order: shadow fill, shadow dark line,
                // shadow light line, page dark line, page light line. The fill comes first so that
                // the lines are drawn over it.
                result = new List<DT_FRAME_DRAW_ELEMENT>();
                {
                    // 影面塗潰し
                    var elem = new DT_FRAME_DRAW_ELEMENT();
                    elem.Geometry = m_shadowFillGeometry;
                    // The fill element has no pen, so only its brush paints the shadow area and no
                    // outline is drawn for it.
                    elem.Pen = null;
                    elem.Brush = CDtFrameDrawerDefines.FRAME_SHADOW_FACE_COLOR_BRUSH;
                    result.Add(elem);
                }
                {
                    // 影面線 暗色部
                    var elem = new DT_FRAME_DRAW_ELEMENT();
                    elem.Geometry = m_shadowDarkLineGeometry;
                    // Each call creates a new 2.0-wide pen, so changing a pen on one returned
                    // element does not affect the others or later calls.
                    elem.Pen = new Pen(CDtFrameDrawerDefines.FRAME_SHADOW_PEN_COLOR_BRUSH, 2.0d);
                    // The line elements use a transparent brush rather than no brush, so their
                    // open paths paint only the stroke.
                    elem.Brush = Brushes.Transparent;
                    result.Add(elem);
                }
                {
                    // 影面線 明色部
                    var elem = new DT_FRAME_DRAW_ELEMENT();
                    elem.Geometry = m_shadowLightLineGeometry;
                    elem.Pen = new Pen(CDtFrameDrawerDefines.FRAME_LIGHT_PEN_COLOR_BRUSH, 2.0d);
                    elem.Brush = Brushes.Transparent;
                    result.Add(elem);
                }
                {
                    // 紙面線 暗色部
                    var elem = new DT_FRAME_DRAW_ELEMENT();
                    elem.Geometry = m_paperDarkLineGeometry;
                    elem.Pen = new Pen(CDtFrameDrawerDefines.FRAME_SHADOW_PEN_COLOR_BRUSH, 2.0d);
                    elem.Brush = Brushes.Transparent;
                    result.Add(elem);
                }
                {
                    // 紙面線 明色部
                    var elem = new DT_FRAME_DRAW_ELEMENT();
                    elem.Geometry = m_paperLightLineGeometry;
                    elem.Pen = new Pen(CDtFrameDrawerDefines.FRAME_LIGHT_PEN_COLOR_BRUSH, 2.0d);
                    elem.Brush = Brushes.Transparent;
                    result.Add(elem);
                }
            }
            finally
            {
                // Runs on success and on exception alike, logging whatever result holds at that
                // point.
                CDtDefines.LOGGER.LogFunctionEnd(FUNCTION_NAME, "Return = {0}", result);
            }
            return result;
        }
        /// <summary>
        /// 枠線を構成する形状を返します。
        /// </summary>
        /// <remarks>
        /// 表紙・裏表紙の枠線のみを取得します。
        /// </remarks>
        /// <returns>枠線を構成する形状</returns>
        public Geometry GetFrameGeometry()
        {
            const string FUNCTION_NAME = LOG_CLASS_NAME + ".GetFrameGeometry";
            // Stays null if the guard throws, so the end log records a null return.
            GeometryGroup result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(FUNCTION_NAME);
                // 引数チェック
                if (this.Information == null)
                {
                    var ex = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }
                // 形状を作成
                if (!isValidGeometries())
                {
                    // The same lazy rebuild as in GetDrawElement, so both methods return the same
                    // cached geometry instances until the cache is cleared.
                    updateGeometries();
                }
                // The five geometries are added in the same order as the elements in
                // GetDrawElement, giving one shape that covers both the shadow area and all frame
                // lines.
                result = new GeometryGroup();
                // 影面塗潰し
                result.FillRule = FillRule.Nonzero;
                // The children are the cached field objects themselves, so a later resetGeometries
                // nulls the fields but leaves this group holding the old geometries.
                result.Children.Add(m_shadowFillGeometry);
                // 影面線 暗色部
                result.Children.Add(m_shadowDarkLineGeometry);
                // 影面線 明色部
                result.Children.Add(m_shadowLightLineGeometry);
                // 紙面線 暗色部
                result.Children.Add(m_paperDarkLineGeometry);
                // 紙面線 明色部
                result.Children.Add(m_paperLightLineGeometry);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(FUNCTION_NAME, "Return = {0}", result);
            }
            return result;
        }
        /// <summary>
        /// 枠線のサイズを返します。
        /// </summary>
        /// <remarks>
        /// 画像サイズに対する割物の枠線部のサイズを取得します。
        /// GetFrameGeometry()のサイズと同じものになります。
        /// </remarks>
        /// <returns>枠線のサイズ</returns>
        public Thickness GetFrameThickness()
        {
            const string FUNCTION_NAME = LOG_CLASS_NAME + ".GetFrameThickness";
            // Starts as an all-zero Thickness, which is what the end log shows if the guard
            // throws.
            Thickness result = new Thickness();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(FUNCTION_NAME);
                // 引数チェック
                if (this.Information == null)
                {
                    var ex = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // The calculation data is built from the current Information, and the instance
                // Scale is copied in; the overload then does the actual computation.
                var data = CDtThicknessCalculationData.CreateFrom(Information);
                data.Scale = Scale;
                result = GetFrameThickness(data);
            }
            finally
            {

                CDtDefines.LOGGER.LogFunctionEnd(FUNCTION_NAME, "Return = {0}", result);
            }
            return result;
        }
        /// <summary>
        /// 枠線のサイズを返します。
        /// </summary>
        /// <remarks>
        /// 画像サイズに対する割物の枠線部のサイズを取得します。
        /// GetFrameGeometry()のサイズと同じものになります。
        /// </remarks>
        /// <param name="i_data">枠線サイズ計算用データ</param>
        /// <returns>枠線のサイズ</returns>
        public Thickness GetFrameThickness(CDtThicknessCalculationData i_data)
        {
            const string FUNCTION_NAME = LOG_CLASS_NAME + ".GetFrameThickness";
            Thickness result = new Thickness();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(FUNCTION_NAME, "Argument1 = {0}", i_data);

                // A null argument is logged and rethrown as ArgumentNullException; the finally
                // block still logs the zero result.
                if (i_data == null)
                {
                    var ex = new ArgumentNullException(nameof(i_data));
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // Starts as OPENING_LEFT, which is kept only when a back cover's BookOpening
                // matches none of the four cases.
                DtBookOpening opening = DtBookOpening.OPENING_LEFT;
                // For a back cover the opening is mirrored (left and right, top and bottom), the
                // same rule used by updateGeometries and updatePaperFrameGeometry, so the margins
                // fall on the same side as the drawn shadow.
                if (i_data.ImageType.Equals(DtImageType.BackCover))
                {
                    /* 割物：裏表紙の場合、開き方向を入れ替える */
                    switch (i_data.PrintSettings.BookOpening)
                    {
                        case DtBookOpening.OPENING_LEFT:
                            opening = DtBookOpening.OPENING_RIGHT;
                            break;
                        case DtBookOpening.OPENING_TOP:
                            opening = DtBookOpening.OPENING_BOTTOM;
                            break;
                        case DtBookOpening.OPENING_RIGHT:
                            opening = DtBookOpening.OPENING_LEFT;
                            break;
                        case DtBookOpening.OPENING_BOTTOM:
                            opening = DtBookOpening.OPENING_TOP;
                            break;
                    }
                }
                else
                {
                    // A front cover, or any other image type, uses the configured opening as it
                    // is.
                    opening = i_data.PrintSettings.BookOpening;
                }

                // Each direction puts a narrow margin on one side and a wider margin on the next
                // side. With a page of 1000 x 1400 and OPENING_LEFT, Right = 1000 * 0.02015873 =
                // 20.15873 and Bottom = 1400 * 0.035634119 = 49.8877666. With OPENING_TOP, Left =
                // 35.634119 and Bottom = 28.222222. An opening that matches no case returns all
                // zeros.
                switch (opening)
                {
                    case DtBookOpening.OPENING_LEFT:
                        result.Left = 0.0d;
                        result.Top = 0.0d; ;
                        result.Right = i_data.LayoutedPageSize.Width * 0.02015873d;
                        result.Bottom = i_data.LayoutedPageSize.Height * 0.035634119d;
                        break;
                    case DtBookOpening.OPENING_TOP:
                        result.Left = i_data.LayoutedPageSize.Width * 0.035634119d;
                        result.Top = 0.0d;
                        result.Right = 0.0d;
                        result.Bottom = i_data.LayoutedPageSize.Height * 0.02015873d;
                        break;
                    case DtBookOpening.OPENING_RIGHT:
                        result.Left = i_data.LayoutedPageSize.Width * 0.02015873d;
                        result.Top = 0.0d;
                        result.Right = 0.0d;
                        result.Bottom = i_data.LayoutedPageSize.Height * 0.035634119d;
                        break;
                    case DtBookOpening.OPENING_BOTTOM:
                        result.Left = i_data.LayoutedPageSize.Width * 0.035634119d;
                        result.Top = i_data.LayoutedPageSize.Height * 0.02015873d;
                        result.Right = 0.0d;
                        result.Bottom = 0.0d;
                        break;
                }
            }
            finally
            {

                CDtDefines.LOGGER.LogFunctionEnd(FUNCTION_NAME, "Return = {0}", result);
            }
            return result;
        }
        #region プライベートメソッド
        /// <summary>
        /// 自身の持つ形状データが有効であるかを判定します。
        /// </summary>
        /// <returns>判定結果 true:有効</returns>
        private bool isValidGeometries()
        {
            const string FUNCTION_NAME = LOG_CLASS_NAME + ".isValidGeometries";
            // Starts false, so a null page dark line alone decides the result.
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(FUNCTION_NAME);
                // Each later check can only turn the result back to false, so it ends true only
                // when all five geometries are non-null. A half-built set, for example after a
                // builder throws, therefore causes a full rebuild.
                if (this.m_paperDarkLineGeometry != null) { result = true; }
                if (result)
                {
                    if (this.m_paperLightLineGeometry == null) { result = false; }
                }
                if (result)
                {
                    if (this.m_shadowDarkLineGeometry == null) { result = false; }
                }
                if (result)
                {
                    if (this.m_shadowFillGeometry == null) { result = false; }
                }
                if (result)
                {
                    if (this.m_shadowLightLineGeometry == null) { result = false; }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(FUNCTION_NAME, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// 自身の持つ形状データをクリアします。
        /// </summary>
        private void resetGeometries()
        {
            // Clears the cache without rebuilding; rebuilding waits until a geometry is next
            // requested.
            m_paperDarkLineGeometry = null;
            m_paperLightLineGeometry = null;
            m_shadowDarkLineGeometry = null;
            m_shadowFillGeometry = null;
            m_shadowLightLineGeometry = null;
        }
        /// <summary>
        /// 自身の持つ形状データを更新します。
        /// </summary>
        private void updateGeometries()
        {
            const string FUNCTION_NAME = LOG_CLASS_NAME + ".updateGeometries";
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(FUNCTION_NAME);
                // 引数チェック
                if (this.Information == null)
                {
                    // Each builder repeats this guard, so every path reports a missing Information
                    // with the same logged InvalidOperationException.
                    var ex = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // Mirrors the direction rule in GetFrameThickness: a back cover swaps left with
                // right and top with bottom, and anything else uses the configured opening.
                DtBookOpening opening = DtBookOpening.OPENING_LEFT;
                if (Information.ImageType.Equals(DtImageType.BackCover))
                {
                    /* 割物：裏表紙の場合、開き方向を入れ替える */
                    switch (Information.PrintSettings.BookOpening)
                    {
                        case DtBookOpening.OPENING_LEFT:
                            opening = DtBookOpening.OPENING_RIGHT;
                            break;
                        case DtBookOpening.OPENING_TOP:
                            opening = DtBookOpening.OPENING_BOTTOM;
                            break;
                        case DtBookOpening.OPENING_RIGHT:
                            opening = DtBookOpening.OPENING_LEFT;
                            break;
                        case DtBookOpening.OPENING_BOTTOM:
                            opening = DtBookOpening.OPENING_TOP;
                            break;
                    }
                }
                else
                {
                    opening = Information.PrintSettings.BookOpening;
                }

                // An opening that matches none of the four cases runs no builder, and the five
                // fields keep whatever values they had.
                switch (opening)
                {
                    // Every builder assigns the shadow fill, the shadow dark line and the shadow
                    // light line, and then calls updatePaperFrameGeometry for the two page lines,
                    // so one dispatch fills all five fields.
                    case DtBookOpening.OPENING_LEFT: updateLeftOpenCoverGeometry(); break;
                    case DtBookOpening.OPENING_TOP: updateTopOpenCoverGeometry(); break;
                    case DtBookOpening.OPENING_RIGHT: updateRightOpenCoverGeometry(); break;
                    case DtBookOpening.OPENING_BOTTOM: updateBottomOpenCoverGeometry(); break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(FUNCTION_NAME);
            }
        }
        /// <summary>
        /// 自身の持つ形状データを更新します。
        /// （表紙：下開き） （裏表紙：上開き）
        /// ┌───────┬───┐
        /// │   ／│ ／  ／│
        /// │  ／     ／  ／│
        /// │ ／        ／    ／│
        /// │／  ／   ／      ／│
        /// │ ／   ／      ／  │
        /// ├───────────┤
        /// └───────────┘
        /// </summary>
        private void updateBottomOpenCoverGeometry()
        {
            const string FUNCTION_NAME = LOG_CLASS_NAME + ".updateBottomOpenCoverGeometry";
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(FUNCTION_NAME);

                if (Information == null)
                {
                    var ex = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // 背景枠サイズ(枠外)
                var widthInner = 1.0d;
                // Only the first layout entry's rectangle is read; every coordinate below is
                // derived from it, with widthInner as a 1-unit inset.
                var layoutRect = Information.LayoutInformations[0].Rectangle;
                // 右側の隙間の横幅
                var rightWidth = layoutRect.Width * 0.021380471d;
                // 折返し部の横幅
                var subWidth = layoutRect.Width * 0.010690236d;
                // 折角がの起点位置Ｘのオフセット値
                var xOffsetLeft = layoutRect.Width * 0.035634119d;

                // 各座標を求める。
                // 角がの形状の座標情報
                var sMainGap = new Point(layoutRect.Right - rightWidth - widthInner, layoutRect.Top + widthInner);
                // In the example, sMainGap = (977.619529, 1) and sMainStart = (1, 1): the top edge
                // runs left from just short of the right side.
                var sMainStart = new Point(layoutRect.Left + widthInner, sMainGap.Y);
                // In the example, sSub1Start = (1, 1399) at the bottom-left, sSub3Start =
                // (-9.690236, 1399) and sSub4Start = (-10.690236, 1399), just outside the left
                // edge.
                var sSub1Start = new Point(sMainStart.X, layoutRect.Bottom - widthInner);
                var sSub3Start = new Point(sSub1Start.X - subWidth, sSub1Start.Y);
                var sSub4Start = new Point(sSub3Start.X - widthInner, sSub3Start.Y);
                // lSubStart has the absolute Y of widthInner, so it is level with sMainGap only
                // when layoutRect.Top is 0. In the example it is (-34.634119, 1), and lSubEnd =
                // (977.619529, 1), which is the same point as sMainGap.
                var lSubStart = new Point(sSub1Start.X - xOffsetLeft, widthInner);
                var lSubEnd = new Point(sMainGap.X, lSubStart.Y);

                // 折角がの制御点
                var fCurveCp = new Point(lSubStart.X, lSubStart.Y + (sSub3Start.Y - lSubStart.Y) * 0.33d);

                // 各種図形・線を描画するSegmentオブジェクトを作成
                LineSegment sMainGap_Main = new LineSegment(sMainStart, true);
                LineSegment sMain_Sub1 = new LineSegment(sSub1Start, true);
                LineSegment sSub1_Sub3 = new LineSegment(sSub3Start, true);
                LineSegment sSub1_Sub4 = new LineSegment(sSub4Start, true);
                LineSegment lSubStart_End = new LineSegment(lSubEnd, true);
                LineSegment lSubEnd_MainGap = new LineSegment(sMainGap, true);

                // 曲線
                QuadraticBezierSegment fCurve = new QuadraticBezierSegment(fCurveCp, lSubStart, true);

                // 描画データを作る
                // （影面の塗りつぶし）
                var sqColorData = new PathFigure();
                // The fill figure runs from sMainGap along the top to sMainStart, down the left
                // edge, out to sSub3Start, up the curve to lSubStart and back along the top. It is
                // not closed explicitly; WPF closes it implicitly for filling, so the shaded area
                // is the sliver between the left edge and the curve.
                sqColorData.StartPoint = sMainGap;
                sqColorData.Segments.Add(sMainGap_Main);
                sqColorData.Segments.Add(sMain_Sub1);
                sqColorData.Segments.Add(sSub1_Sub3);
                sqColorData.Segments.Add(fCurve);
                sqColorData.Segments.Add(lSubStart_End);

                // 描画集合データを作る
                var pfcSqColorData = new PathFigureCollection();
                pfcSqColorData.Add(sqColorData);

                // 形状を作る
                m_shadowFillGeometry = new PathGeometry(pfcSqColorData);

                // （明色1）
                var drawLine1 = new PathFigure();
                // The light line is a single horizontal stroke at the bottom-left, from sSub1Start
                // outward to sSub4Start, one unit longer than subWidth.
                drawLine1.StartPoint = sSub1Start;
                drawLine1.Segments.Add(sSub1_Sub4);

                // 描画集合データを作る
                var pfcLine1 = new PathFigureCollection();
                pfcLine1.Add(drawLine1);

                // 形状を作る
                m_shadowLightLineGeometry = new PathGeometry(pfcLine1);

                // （暗色1）
                var drawLine2 = new PathFigure();
                // The dark line traces the curve and the top run, ending at sMainGap; in the
                // example the last segment has zero length because lSubEnd equals sMainGap.
                drawLine2.StartPoint = sSub3Start;
                drawLine2.Segments.Add(fCurve);
                drawLine2.Segments.Add(lSubStart_End);
                drawLine2.Segments.Add(lSubEnd_MainGap);

                // 描画集合データを作る
                var pfcLine2 = new PathFigureCollection();
                pfcLine2.Add(drawLine2);

                // 形状を作る
                m_shadowDarkLineGeometry = new PathGeometry(pfcLine2);
                // The page lines are built last, after all three shadow fields have been assigned.
                updatePaperFrameGeometry();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(FUNCTION_NAME);
            }
        }
        /// <summary>
        /// 自身の持つ形状データを更新します。
        /// （表紙：左開き） （裏表紙：右開き）
        /// ┌───────────┐
        /// ├──────┐   ／│
        /// │   ／│  ／  ／│
        /// │  ／  │／    ／│
        /// │ ／   │       ／│
        /// │／  ／       ／ │
        /// │ ／       ／    │
        /// │／     ／       │
        /// └──────┴───┘
        /// </summary>
        private void updateLeftOpenCoverGeometry()
        {
            const string FUNCTION_NAME = LOG_CLASS_NAME + ".updateLeftOpenCoverGeometry";
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(FUNCTION_NAME);
                // 引数チェック
                if (this.Information == null)
                {
                    var ex = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // 背景枠サイズ(枠外)
                var widthInner = 1.0d;
                // Same inset scheme as the other builders; only the first layout rectangle is
                // used.
                var layoutRect = Information.LayoutInformations[0].Rectangle;
                // 上側の隙間の高さ
                var topHeight = layoutRect.Height * 0.021380471d;
                // 右側の角がの横幅
                var rightWidth = layoutRect.Width * 0.02015873d;
                // 折返し部の高さ
                var subHeight = layoutRect.Height * 0.010690236d;
                // 下側の角がの高さ
                var bottomHeight = layoutRect.Height * 0.035634119d;

                // 各座標を求める。
                // 角がの形状の座標情報
                var sMainGap = new Point(layoutRect.Right - widthInner, topHeight + widthInner);

                // sMainGap's Y is the absolute topHeight plus 1, not an offset from
                // layoutRect.Top. In the example sMainGap = (999, 30.9326594) and sMainStart =
                // (1019.15873, 30.9326594), extending beyond the right edge.
                var sMainStart = new Point(sMainGap.X + rightWidth, sMainGap.Y);
                // In the example, sSub1Start = (1019.15873, 1448.8877666) is below and right of
                // the page, sSub4Start = (1, 1413.9663304), sSub3Start = (1, 1414.9663304),
                // sSub2Start = (1, 1399) and sSub5Start = (999, 1399).
                var sSub1Start = new Point(sMainStart.X, layoutRect.Bottom + bottomHeight - widthInner);
                var sSub4Start = new Point(widthInner, layoutRect.Bottom + subHeight - widthInner);
                var sSub3Start = new Point(sSub4Start.X, sSub4Start.Y + widthInner);
                var sSub2Start = new Point(sSub4Start.X, layoutRect.Bottom - widthInner);
                var sSub5Start = new Point(sMainGap.X, sSub2Start.Y);

                // 折角がの制御点
                var fCurveCp = new Point(sSub1Start.X - (sSub1Start.X - sSub4Start.X) * 0.33d, sSub1Start.Y);

                // 各種図形・線を描画するSegmentオブジェクトを作成
                LineSegment sMainGap_Main = new LineSegment(sMainStart,true);
                LineSegment sMain_Sub1 = new LineSegment(sSub1Start,true);
                LineSegment sSub1_Sub2 = new LineSegment(sSub2Start,true);
                LineSegment sSub3_Sub5 = new LineSegment(sSub5Start,true);
                QuadraticBezierSegment fCurve = new QuadraticBezierSegment(fCurveCp, sSub4Start,true);
                // 描画データを作る
                // （影面の塗りつぶし）
                var sqColorData = new PathFigure();
                // The fill goes right along the top, down the right side, along the curve, up to
                // sSub2Start and right to sSub5Start; the implicit close returns up x = 999,
                // giving an L-shaped shadow on the right and bottom.
                sqColorData.StartPoint = sMainGap;
                sqColorData.Segments.Add(sMainGap_Main);
                sqColorData.Segments.Add(sMain_Sub1);
                sqColorData.Segments.Add(fCurve);
                sqColorData.Segments.Add(sSub1_Sub2);
                sqColorData.Segments.Add(sSub3_Sub5);

                // 描画集合データを作る
                var pfcSqColorData = new PathFigureCollection();
                pfcSqColorData.Add(sqColorData);

                // 形状を作る
                m_shadowFillGeometry = new PathGeometry(pfcSqColorData);

                // （明色1）
                var drawLine1 = new PathFigure();
                // The light line is a short vertical stroke at x = 1 from sSub3Start up to
                // sSub2Start, reusing the fill's segment object.
                drawLine1.StartPoint = sSub3Start;
                drawLine1.Segments.Add(sSub1_Sub2);

                // 描画集合データを作る
                var pfcLine1 = new PathFigureCollection();
                pfcLine1.Add(drawLine1);

                // 形状を作る
                m_shadowLightLineGeometry = new PathGeometry(pfcLine1);

                // （暗色1）
                var drawLine2 = new PathFigure();
                // The dark line follows the outer edge of the shadow, from sMainGap around the
                // right side and along the curve to sSub4Start.
                drawLine2.StartPoint = sMainGap;
                drawLine2.Segments.Add(sMainGap_Main);
                drawLine2.Segments.Add(sMain_Sub1);
                drawLine2.Segments.Add(fCurve);

                // 描画集合データを作る
                var pfcLine2 = new PathFigureCollection();
                pfcLine2.Add(drawLine2);

                // 形状を作る
                m_shadowDarkLineGeometry = new PathGeometry(pfcLine2);

                // The page lines are built last, after all three shadow fields have been assigned.
                updatePaperFrameGeometry();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(FUNCTION_NAME);
            }
        }
        /// <summary>
        /// 自身の持つ形状データを更新します。
        /// （表紙：右開き） （裏表紙：左開き）
        /// ┌───────┬───┐
        /// │   ／│ ／  ／│
        /// │  ／     ／  ／│
        /// │ ／        ／    ／│
        /// │／  ／   ／      ／│
        /// │ ／   ／      ／  │
        /// ├───────────┤
        /// └───────────┘
        /// </summary>
        private void updateRightOpenCoverGeometry()
        {
            const string FUNCTION_NAME = LOG_CLASS_NAME + ".updateRightOpenCoverGeometry";
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(FUNCTION_NAME);
                // 引数チェック
                if (this.Information == null)
                {
                    var ex = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // 背景枠サイズ(枠外)
                var widthInner = 1.0d;
                // Only the first layout rectangle is used; the constants match the left-open
                // builder, with the side strip moved to the left.
                var layoutRect = Information.LayoutInformations[0].Rectangle;
                // 上側の隙間の高さ
                var topHeight = layoutRect.Height * 0.021380471d;
                // 左側の角がの横幅
                var leftWidth = layoutRect.Width * 0.02015873d;
                // 折返し部の高さ
                var subHeight = layoutRect.Height * 0.010690236d;
                // 下側の角がの高さ
                var bottomHeight = layoutRect.Height * 0.035634119d;

                // 各座標を求める。
                // 角がの形状の座標情報
                var sMainGap = new Point(leftWidth + widthInner, topHeight + widthInner);
                var sMainStart = new Point(sMainGap.X, layoutRect.Bottom - widthInner);
                // In the example, sSub1Start = (999, 1399), sSub2Start = (999, 1413.9663304),
                // sSub3Start = (999, 1414.9663304), sSub4Start = (1, 1448.8877666) and sSub5Start
                // = (1, 30.9326594).
                var sSub1Start = new Point(layoutRect.Right - widthInner, sMainStart.Y);
                var sSub2Start = new Point(sSub1Start.X, sSub1Start.Y + subHeight);
                var sSub3Start = new Point(sSub2Start.X, sSub2Start.Y + widthInner);
                var sSub4Start = new Point(widthInner, sSub1Start.Y + bottomHeight);
                var sSub5Start = new Point(sSub4Start.X, sMainGap.Y);

                // 折角がの制御点
                var fCurveCp = new Point(sSub4Start.X + (sSub2Start.X - sSub4Start.X) * 0.33d, sSub4Start.Y);

                // 各種図形・線を描画するSegmentオブジェクトを作成
                var sMainGap_Main = new LineSegment(sMainStart, true);
                var sMain_Sub1 = new LineSegment(sSub1Start, true);
                var sSub1_Sub2 = new LineSegment(sSub2Start, true);
                var sSub1_Sub3 = new LineSegment(sSub3Start, true);
                var sSub4_Sub5 = new LineSegment(sSub5Start, true);
                var sSub5_MainGap = new LineSegment(sMainGap, true);
                var fCurve =new QuadraticBezierSegment(fCurveCp, sSub4Start, true);

                // 描画データを作る
                // （影面の塗りつぶし）
                var sqColorData = new PathFigure();
                // The fill goes down the strip's inner edge, right along the bottom, down to
                // sSub2Start, along the curve to sSub4Start and up x = 1; the implicit close back
                // to sMainGap gives an L-shaped shadow on the left and bottom.
                sqColorData.StartPoint = sMainGap;
                sqColorData.Segments.Add(sMainGap_Main);
                sqColorData.Segments.Add(sMain_Sub1);
                sqColorData.Segments.Add(sSub1_Sub2);
                sqColorData.Segments.Add(fCurve);
                sqColorData.Segments.Add(sSub4_Sub5);

                // 描画集合データを作る
                var pfcSqColorData = new PathFigureCollection();
                pfcSqColorData.Add(sqColorData);

                // 形状を作る
                m_shadowFillGeometry = new PathGeometry(pfcSqColorData);

                // （明色1）
                var drawLine1 = new PathFigure();
                // The light line is a short vertical stroke at the bottom-right from sSub1Start
                // down to sSub3Start, one unit longer than subHeight.
                drawLine1.StartPoint = sSub1Start;
                drawLine1.Segments.Add(sSub1_Sub3);

                // 描画集合データを作る
                var pfcLine1 = new PathFigureCollection();
                pfcLine1.Add(drawLine1);

                // 形状を作る
                m_shadowLightLineGeometry = new PathGeometry(pfcLine1);

                // （暗色1）
                var drawLine2 = new PathFigure();
                // The dark line follows the outer edge from sSub2Start, along the curve, up the
                // left side and back to sMainGap.
                drawLine2.StartPoint = sSub2Start;
                drawLine2.Segments.Add(fCurve);
                drawLine2.Segments.Add(sSub4_Sub5);
                drawLine2.Segments.Add(sSub5_MainGap);

                // 描画集合データを作る
                var pfcLine2 = new PathFigureCollection();
                pfcLine2.Add(drawLine2);

                // 形状を作る
                m_shadowDarkLineGeometry = new PathGeometry(pfcLine2);
                // The page lines are built last, after all three shadow fields have been assigned.
                updatePaperFrameGeometry();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(FUNCTION_NAME);
            }
        }
        /// <summary>
        /// 自身の持つ形状データを更新します。
        /// （表紙：上開き） （裏表紙：下開き）
        /// ┌───────────┐
        /// │   ／│ ／  ／│
        /// │  ／     ／  ／│
        /// │ ／        ／    ／│
        /// │／  ／   ／      ／│
        /// │ ／   ／      ／  │
        /// ├───────────┤
        /// └───────────┘
        /// </summary>
        private void updateTopOpenCoverGeometry()
        {
            const string FUNCTION_NAME = LOG_CLASS_NAME + ".updateTopOpenCoverGeometry";
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(FUNCTION_NAME);
                // 引数チェック
                if (this.Information == null)
                {
                    var ex = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // 背景枠サイズ(枠外)
                var widthInner = 1.0d;
                // Only the first layout rectangle is used; here the narrow constant sets the
                // bottom strip's height and the wide constant sets the left strip's width.
                var layoutRect = Information.LayoutInformations[0].Rectangle;
                // 下側の角がの高さ
                var bottomHeight = layoutRect.Height * 0.02015873d;
                // 右側の隙間の横幅
                var rightWidth = layoutRect.Width * 0.021380471d;
                // 折返し部の横幅
                var subWidth = layoutRect.Width * 0.010690236d;
                // 左側の角がの横幅
                var leftWidth = layoutRect.Width * 0.035634119d;

                // 各座標を求める。
                // 角がの形状の座標情報
                var sMainGap = new Point(layoutRect.Right - rightWidth - widthInner, layoutRect.Bottom - widthInner);
                var sMainStart = new Point(sMainGap.X, sMainGap.Y + bottomHeight);
                // In the example, sSub1Start = (-34.634119, 1427.222222) is below and left of the
                // page, sSub2Start = (-9.690236, 1), sSub3Start = (-10.690236, 1), sSub4Start =
                // (1, 1) and sSub5Start = (1, 1399).
                var sSub1Start = new Point(layoutRect.Left - leftWidth + widthInner, sMainStart.Y);
                var sSub2Start = new Point(layoutRect.Left - subWidth + widthInner, widthInner);
                var sSub3Start = new Point(sSub2Start.X - widthInner, sSub2Start.Y);
                var sSub4Start = new Point(sSub2Start.X + subWidth, sSub2Start.Y);
                var sSub5Start = new Point(sSub4Start.X, sMainGap.Y);

                // 折角がの制御点
                var fCurveCp = new Point(sSub1Start.X, sSub1Start.Y - (sSub1Start.Y - sSub2Start.Y) * 0.33d);

                // 各種図形・線を描画するSegmentオブジェクトを作成
                var sMainGap_Main = new LineSegment(sMainStart, true);
                var sMain_Sub1 = new LineSegment(sSub1Start, true);
                var sSub2_Sub4 = new LineSegment(sSub4Start, true);
                var sSub4_Sub5 = new LineSegment(sSub5Start, true);
                var fCurve = new QuadraticBezierSegment(fCurveCp, sSub2Start,true);

                // 描画データを作る
                // （影面の塗りつぶし）
                var sqColorData = new PathFigure();
                // The fill goes down to sMainStart, left along the bottom strip, up the curve,
                // right to sSub4Start and down x = 1; the implicit close along y = 1399 gives an
                // L-shaped shadow on the left and bottom.
                sqColorData.StartPoint = sMainGap;
                sqColorData.Segments.Add(sMainGap_Main);
                sqColorData.Segments.Add(sMain_Sub1);
                sqColorData.Segments.Add(fCurve);
                sqColorData.Segments.Add(sSub2_Sub4);
                sqColorData.Segments.Add(sSub4_Sub5);

                // 描画集合データを作る
                var pfcSqColorData = new PathFigureCollection();
                pfcSqColorData.Add(sqColorData);

                // 形状を作る
                m_shadowFillGeometry = new PathGeometry(pfcSqColorData);

                // （明色1）
                var drawLine1 = new PathFigure();
                // The light line is a short horizontal stroke at the top-left from sSub3Start to
                // sSub4Start, one unit longer than subWidth.
                drawLine1.StartPoint = sSub3Start;
                drawLine1.Segments.Add(sSub2_Sub4);

                // 描画集合データを作る
                var pfcLine1 = new PathFigureCollection();
                pfcLine1.Add(drawLine1);

                // 形状を作る
                m_shadowLightLineGeometry = new PathGeometry(pfcLine1);

                // （暗色1）
                var drawLine2 = new PathFigure();
                // The dark line follows the outer edge from sMainGap, down, left and up the curve,
                // ending at sSub2Start.
                drawLine2.StartPoint = sMainGap;
                drawLine2.Segments.Add(sMainGap_Main);
                drawLine2.Segments.Add(sMain_Sub1);
                drawLine2.Segments.Add(fCurve);

                // 描画集合データを作る
                var pfcLine2 = new PathFigureCollection();
                pfcLine2.Add(drawLine2);

                // 形状を作る
                m_shadowDarkLineGeometry = new PathGeometry(pfcLine2);

                // The page lines are built last, after all three shadow fields have been assigned.
                updatePaperFrameGeometry();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(FUNCTION_NAME);
            }
        }
        /// <summary>
        /// 自身の持つ紙面用形状データを更新します。
        /// </summary>
        private void updatePaperFrameGeometry()
        {
            const string FUNCTION_NAME = LOG_CLASS_NAME + ".updatePaperFrameGeometry";
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(FUNCTION_NAME);
                // 引数チェック
                if (this.Information == null)
                {
                    // Reached only from the builders, but guarded again so a direct call fails the
                    // same way.
                    var ex = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // 表紙・裏表紙でない場合は例外
                if (!Information.ImageType.Equals(DtImageType.FrontCover)
                    && !Information.ImageType.Equals(DtImageType.BackCover))
                {
                    // This check runs after the calling builder has already assigned the three
                    // shadow fields. If it throws, the page fields stay null, isValidGeometries
                    // keeps returning false, and every later draw request retries the rebuild.
                    var ex = new InvalidOperationException("表紙・裏表紙以外の情報が設定されています");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                var widthInner = 1.0d;
                var innerFrameRect = Information.LayoutInformations[0].Rectangle;
                // The page rectangle is inset by 1 on every side. For (0,0,1000,1400) it becomes
                // (1,1,998,1398), with Right = 999 and Bottom = 1399. A width or height below 2
                // would make the Rect size negative, which the Rect constructor rejects with an
                // exception.
                var layoutedPageRect = new Rect(innerFrameRect.Left + widthInner, innerFrameRect.Top + widthInner, innerFrameRect.Width - 2, innerFrameRect.Height - 2);

                /* (割物のみ)裏表紙の場合、開き方向を入れ替える */
                DtBookOpening opening = DtBookOpening.OPENING_LEFT;
                if (Information.ImageType.Equals(DtImageType.BackCover))
                {
                    switch (Information.PrintSettings.BookOpening)
                    {
                        case DtBookOpening.OPENING_LEFT:
                            opening = DtBookOpening.OPENING_RIGHT;
                            break;
                        case DtBookOpening.OPENING_TOP:
                            opening = DtBookOpening.OPENING_BOTTOM;
                            break;
                        case DtBookOpening.OPENING_RIGHT:
                            opening = DtBookOpening.OPENING_LEFT;
                            break;
                        case DtBookOpening.OPENING_BOTTOM:
                            opening = DtBookOpening.OPENING_TOP;
                            break;
                    }
                }
                else
                {
                    opening = Information.PrintSettings.BookOpening;
                }
                var darkPath = new PathFigure();
                var lightPath = new PathFigure();
                // Left opening: the dark line runs up the left side and along the top, from
                // (1,1400) through (1,1) to (1000,1). Each end reaches one unit past the corner so
                // it meets the light line, which runs down the right side and along the bottom.
                if (opening.Equals(DtBookOpening.OPENING_LEFT))
                {
                    var lightStartPoint= new Point(layoutedPageRect.Left, layoutedPageRect.Bottom + widthInner);
                    var lightEndPoint = new Point(layoutedPageRect.Right + widthInner, layoutedPageRect.Top);
                    darkPath.StartPoint = lightStartPoint;
                    darkPath.Segments.Add(new LineSegment(layoutedPageRect.TopLeft, true));
                    darkPath.Segments.Add(new LineSegment(lightEndPoint, true));
                    lightPath.StartPoint = layoutedPageRect.TopRight;
                    lightPath.Segments.Add(new LineSegment(layoutedPageRect.BottomRight, true));
                    lightPath.Segments.Add(new LineSegment(layoutedPageRect.BottomLeft, true));
                }
                else if (opening.Equals(DtBookOpening.OPENING_TOP) || opening.Equals(DtBookOpening.OPENING_RIGHT))
                {
                    var darkStartPoint = new Point(layoutedPageRect.Left - widthInner, layoutedPageRect.Top);
                    var darkEndPoint = new Point(layoutedPageRect.Right, layoutedPageRect.Bottom + widthInner);
                    darkPath.StartPoint = darkStartPoint;
                    darkPath.Segments.Add(new LineSegment(layoutedPageRect.TopRight, true));
                    darkPath.Segments.Add(new LineSegment(darkEndPoint, true));
                    lightPath.StartPoint = layoutedPageRect.BottomRight;
                    lightPath.Segments.Add(new LineSegment(layoutedPageRect.BottomLeft, true));
                    lightPath.Segments.Add(new LineSegment(layoutedPageRect.TopLeft, true));
                }
                else if (opening.Equals(DtBookOpening.OPENING_BOTTOM))
                {
                    var darkStartPoint = new Point(layoutedPageRect.Right, layoutedPageRect.Top - widthInner);
                    var darkEndPoint = new Point(layoutedPageRect.Left - widthInner, layoutedPageRect.Bottom);
                    darkPath.StartPoint = darkStartPoint;
                    darkPath.Segments.Add(new LineSegment(layoutedPageRect.BottomRight, true));
                    darkPath.Segments.Add(new LineSegment(darkEndPoint, true));
                    lightPath.StartPoint = layoutedPageRect.BottomLeft;
                    lightPath.Segments.Add(new LineSegment(layoutedPageRect.TopLeft, true));
                    lightPath.Segments.Add(new LineSegment(layoutedPageRect.TopRight, true));
                }
                else
                {
                    // A direction outside the four known values leaves both page fields null, so
                    // the cache stays invalid.
                    var ex = new InvalidOperationException("描画情報が正しくありません");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // Both page geometries are assigned only after a direction case succeeded, so a
                // throw above never leaves just one of them set.
                var lightPathCollection = new PathFigureCollection();
                lightPathCollection.Add(lightPath);
                m_paperLightLineGeometry = new PathGeometry(lightPathCollection);
                var darkPathCollection = new PathFigureCollection();
                darkPathCollection.Add(darkPath);
                m_paperDarkLineGeometry = new PathGeometry(darkPathCollection);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(FUNCTION_NAME);
            }
        }
        #endregion
    }
}
