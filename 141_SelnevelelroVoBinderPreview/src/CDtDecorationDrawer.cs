/*
 * Builds the overlay figures a print preview draws for finishing options (staple marks,
 * saddle-stitch marks and punch holes), each returned as a list of DT_FRAME_DRAW_ELEMENT values
 * that hold a geometry, a pen and a fill brush. Each public method scales the static point sizes
 * by i_scale, converts them with CIwUnitConverter.PtToDevPixel and places the marks relative to
 * the image's FrameArea, or, for saddle stitching, relative to the union of its layout rectangles.
 * DrawStaple lays its lines out against the top and left edges, then moves them with reversePoint:
 * once for right or bottom positions and once more for the back side. Only after that does it pick
 * a colour from the staple mode and the paper side. Front-side marks are single solid strokes,
 * while back-side saddle marks and back-side staple marks other than eco staples are split by
 * drawTrisectLines into two dashes. The only shared state is static readonly sizes and brushes,
 * fixed when the class is initialised.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Prepress;
using Selnevel.elroVo.Common.FontManager;

namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// デコレーション描画管理クラスです。
    /// </summary>
    internal static class CDtDecorationDrawer
    {
        #region フィールド(定数)
        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME                 = "CDtDecorationDrawer";

        /// <summary>
        /// 装飾線描画線幅
        /// </summary>
        private const int DECORATION_PEN_THICKNESS          = 2;

        /// <summary>
        /// ステープル０度描画サイズ(Pt)
        /// </summary>
        private const int STAPLE_SIZE      = 1235;

        /// <summary>
        /// ステープル０度描画間隔(Pt)
        /// </summary>
        private const int STAPLE_SPAN      = 12347;

        /// <summary>
        /// ステープル０度描画角からの余白(Pt)
        /// </summary>
        private const int STAPLE_SIDE      = 1235;

        /// <summary>
        /// エコステープル描画サイズ(Pt)
        /// </summary>
        private const int ECO_STAPLE_SIZE = 900;

        /// <summary>
        /// エコステープル描画角からの余白(Pt)
        /// </summary>
        private const int ECO_STAPLE_MARGIN = 1235;

        /// <summary>
        /// 穴あけ基準点サイズ(Pt)
        /// </summary>
        private const int PUNCH_SIZE       = 550;

        /// <summary>
        /// 穴あけ基準点描画角からの余白(Pt)
        /// </summary>
        private const int PUNCH_SIDE         = 1200;

        /// <summary>
        /// 穴あけ穴間隔(Pt)
        /// </summary>
        private const int PUNCH_HOLE_SPAN    = 4;

        /// <summary>
        /// 断裁フレーム領域描画位置上下左右余白(Pt)
        /// </summary>
        private const int TRIMER_MARGIN    = 350;
        #endregion

        #region フィールド(静的)
        /// <summary>
        /// ステープル描画サイズ(Pt)
        /// </summary>
        private static int s_stapleSize = CIwUnitConverter.MmToPt(12.35);

        /// <summary>
        /// ステープル描画間隔(Pt)
        /// </summary>
        private static int s_stapleSpan = CIwUnitConverter.MmToPt(123.47);

        /// <summary>
        /// ステープル描画角からの余白(Pt)
        /// </summary>
        private static int s_stapleSide = CIwUnitConverter.MmToPt(12.35);

        /// <summary>
        /// エコステープル描画サイズ(Pt)
        /// </summary>
        private static int s_ecoStapleSide = CIwUnitConverter.MmToPt(9d);

        /// <summary>
        /// エコステープル描画角からの余白(Pt)
        /// </summary>
        private static int s_ecoStapleMargin = CIwUnitConverter.MmToPt(12.35);

        /// <summary>
        /// 穴あけ基準点サイズ(Pt)
        /// </summary>
        private static int s_punchSize = CIwUnitConverter.MmToPt(5.5);

        /// <summary>
        /// 穴あけ基準点描画角からの余白(Pt)
        /// </summary>
        private static int s_punchSide = CIwUnitConverter.MmToPt(12d);
        #endregion

        #region 構造体・列挙体
        /// <summary>
        /// 線描画情報です。
        /// </summary>
        private class CDtLineInformation
        {
            #region プロパティ
            /// <summary>
            /// 開始座標を取得または設定します。
            /// </summary>
            public Point Start
            {
                // Point is a value type, so this getter hands out a copy; setting X or Y on the
                // result leaves the line unchanged, which is why reversePoint edits a local copy
                // and writes it back through the setter.
                get
                {
                    return _start;
                }
                set
                {
                    _start = value;
                }
            }

            /// <summary>
            /// 終了座標を取得または設定します。
            /// </summary>
            public Point End
            {
                get
                {
                    return _end;
                }
                set
                {
                    _end = value;
                }
            }

            /// <summary>
            /// 線の色を取得します。
            /// </summary>
            public System.Windows.Media.Brush Brush { get; internal set; }
            #endregion

            #region コンストラクタ・デストラクタ
            /// <summary>
            /// インスタンスを初期化します。
            /// </summary>
            public CDtLineInformation()
            {
                // Both ends start at (0,0) and the brush is a fresh SolidColorBrush; callers set
                // both ends before a line is drawn, and a line whose ends are equal is skipped by
                // the drawing loops.
                try
                {
                    _start  = new System.Windows.Point();
                    _end    = new System.Windows.Point();
                    Brush   = new System.Windows.Media.SolidColorBrush();
                }
                catch (Exception e)
                {
                    // Logs the failure and rethrows with a bare throw so the caller still gets the
                    // original exception and stack trace; most methods in this class wrap their
                    // body in the same log-and-rethrow pattern.
                    CDtDefines.LOGGER.LogErrorException(e);
                    throw;
                }
                finally
                {
                }
            }
            #endregion

            #region フィールド
            /// <summary>
            /// Backing fields for Start and End, reached only through those properties.
            /// </summary>
            private Point _start;
            private Point _end;
            #endregion
        }
       
        /// <summary>
        /// インジケーター配置方向
        /// </summary>
        private enum DtOrientation
        {
            /// <summary>
            /// 横方向
            /// </summary>
            Horizontal,

            /// <summary>
            /// 縦方向
            /// </summary>
            Vertical,
        }
        #endregion

        #region 表裏判別用描画ブラシ
        // 表面描画線の色
        private static readonly System.Windows.Media.SolidColorBrush DECORATION_FRONT_SIDE_PEN_COLOR_BRUSH =
            System.Windows.Media.Brushes.Red;
        // 裏面描画線の色
        private static readonly System.Windows.Media.SolidColorBrush DECORATION_BACK_SIDE_PEN_COLOR_BRUSH  =
            System.Windows.Media.Brushes.Gray;
        #endregion

        #region ステープルブラシ
        // ステープル(全ページまとめる)
        private static readonly System.Windows.Media.SolidColorBrush STAPLE_BRUSH_OF_COLLECTALLPAGES =
            DECORATION_FRONT_SIDE_PEN_COLOR_BRUSH;

        // ステープル(章ごとにまとめる)→ 章の指定は奇数
        private static readonly System.Windows.Media.SolidColorBrush STAPLE_BRUSH_OF_COLLECTEVERYCHAPTER_ODD =
            createFrozenSolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 178));

        // ステープル(章ごとにまとめる)→ 章の指定は偶数
        private static readonly System.Windows.Media.SolidColorBrush STAPLE_BRUSH_OF_COLLECTEVERYCHAPTER_EVEN =
            createFrozenSolidColorBrush(System.Windows.Media.Color.FromRgb(255, 114, 255));

        // ステープル(同ページをまとめる)
        private static readonly System.Windows.Media.SolidColorBrush STAPLE_BRUSH_OF_COLLECTSAMEPAGE =
            createFrozenSolidColorBrush(System.Windows.Media.Color.FromRgb(245, 164, 36));

        // ステープル(ecoステープル)
        private static readonly System.Windows.Media.SolidColorBrush STAPLE_BRUSH_OF_ECOSTAPLE =
            createFrozenSolidColorBrush(System.Windows.Media.Color.FromRgb(92, 186, 15));
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// 指定された情報のステープルを描画します。
        /// </summary>
        /// <param name="i_infomation">描画の元になる情報</param>
        /// <param name="i_scale">拡大率</param>
        /// <returns>描画したステープルの図形情報</returns>
        public static List<DT_FRAME_DRAW_ELEMENT> DrawStaple(CDtImageInformation i_infomation, double i_scale)
        {
            // Stays null until the argument check passes, so when a null argument throws, the
            // finally block logs a null return value.
            List<DT_FRAME_DRAW_ELEMENT> retVal = null;
            try
            {
                // Entry log with both arguments; the matching end log sits in the finally block,
                // so every call writes both a start and an end entry, whether it succeeds or
                // fails.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDecorationDrawer.DrawStaple", "Argument1 = {0} : Argument2 = {1}", i_infomation, i_scale);

                // A null argument throws before any list is created; the catch below logs it and
                // rethrows it unchanged.
                if (i_infomation == null)
                {
                    throw new ArgumentNullException("i_infomation");
                }

                retVal = new List<DT_FRAME_DRAW_ELEMENT>();
                // Every mark is first laid out against the top and left edges of FrameArea; the
                // mirroring steps further down then move the whole list at once, so all lines must
                // be added before they run.
                List<CDtLineInformation> retLineInformationList = new List<CDtLineInformation>();

                // 拡大縮小反映後のステープルサイズ(dd)
                double stapleSize   = CIwUnitConverter.PtToDevPixel(checked((int)(s_stapleSize * i_scale)));

                // 拡大縮小反映後のステープル間隔(dd)
                double stapleSpan   = CIwUnitConverter.PtToDevPixel(checked((int)(s_stapleSpan * i_scale)));

                // 拡大縮小反映後のステープル描画位置余白(dd)
                double stapleSide   = CIwUnitConverter.PtToDevPixel(checked((int)(s_stapleSide * i_scale)));

                // 拡大縮小反映後のecoステープルサイズ(dd)
                double ecoStapleSize = CIwUnitConverter.PtToDevPixel(checked((int)(s_ecoStapleSide * i_scale)));

                // 裏面を考慮しないecoステープル描画位置余白(dd)
                double ecoStapleMargin = CIwUnitConverter.PtToDevPixel(checked((int)(s_ecoStapleMargin * i_scale)));

                // ステープルの色
                System.Windows.Media.Brush brush;

                if (i_infomation.PrintSettings.Staple == DtStaple.EcoCollectAllPages ||                 // フロント右上 Eco ステープル
                    i_infomation.PrintSettings.Staple == DtStaple.EcoCollectSamePage)      // 右ページ直上 Eco ステープル
                {
                    CDtLineInformation retLineInformation0 = new CDtLineInformation();
                    CDtLineInformation retLineInformation1 = new CDtLineInformation();
                    CDtLineInformation retLineInformation2 = new CDtLineInformation();

                    // ステープル描画座標情報1 点 (4辺がすべて等しい長さのひし形で右上の辺)
                    retLineInformation0.Start = new Point(i_infomation.FrameArea.Left + ecoStapleMargin + ecoStapleSize, i_infomation.FrameArea.Top + ecoStapleMargin);
                    retLineInformation0.End = new Point(i_infomation.FrameArea.Left + ecoStapleMargin + ecoStapleSize * 2, i_infomation.FrameArea.Top + ecoStapleMargin + ecoStapleSize);
                    // ステープル描画座標情報2 点 (ひし形の中央を通り右上の辺と平行な線)
                    retLineInformation1.Start = new Point(i_infomation.FrameArea.Left + ecoStapleMargin + ecoStapleSize * 0.5, i_infomation.FrameArea.Top + ecoStapleMargin + ecoStapleSize * 0.5);
                    retLineInformation1.End = new Point(i_infomation.FrameArea.Left + ecoStapleMargin + ecoStapleSize * 1.5, i_infomation.FrameArea.Top + ecoStapleMargin + ecoStapleSize * 1.5);
                    // ステープル描画座標情報3 点 (4辺がすべて等しい長さのひし形で左下の辺)
                    retLineInformation2.Start = new Point(i_infomation.FrameArea.Left + ecoStapleMargin, i_infomation.FrameArea.Top + ecoStapleMargin + ecoStapleSize);
                    retLineInformation2.End = new Point(i_infomation.FrameArea.Left + ecoStapleMargin + ecoStapleSize, i_infomation.FrameArea.Top + ecoStapleMargin + ecoStapleSize * 2);
                    retLineInformationList.Add(retLineInformation0);
                    retLineInformationList.Add(retLineInformation1);
                    retLineInformationList.Add(retLineInformation2);
                }
                else
                {
                    // All four corner positions share one diagonal at the top-left; TopRight,
                    // BottomLeft and BottomRight reach their own corners only through the
                    // horizontal and vertical mirroring below. With Left = Top = 0, side 20 and
                    // size 10, the stroke runs from (30,20) down-left to (20,30).
                    switch (i_infomation.PrintSettings.StaplePosition)
                    {
                        case DtStaplePosition.TopLeft:                              // 左上
                        case DtStaplePosition.TopRight:                             // 右上
                        case DtStaplePosition.BottomLeft:                           // 左下
                        case DtStaplePosition.BottomRight:                          // 右下
                            CDtLineInformation retLineInformation6 = new CDtLineInformation();

                            // ステープル描画座標情報
                            retLineInformation6.Start   = new Point(i_infomation.FrameArea.Left + stapleSide + stapleSize, i_infomation.FrameArea.Top + stapleSide);
                            retLineInformation6.End     = new Point(i_infomation.FrameArea.Left + stapleSide, i_infomation.FrameArea.Top + stapleSide + stapleSize);
                            retLineInformationList.Add(retLineInformation6);
                            break;
                        // Both staples are vertical strokes stapleSide in from the left edge,
                        // centred on the frame's vertical midpoint and stapleSpan apart; DualRight
                        // is moved to the right edge by the mirroring below. With Top = 0, Bottom
                        // = 1000, span 400 and size 40, midY is 500 and the strokes cover y
                        // 280-320 and 680-720.
                        case DtStaplePosition.Dualleft:                           // 左辺余白上下
                        case DtStaplePosition.DualRight:                          // 右辺余白上下
                            CDtLineInformation retLineInformation7 = new CDtLineInformation();
                            CDtLineInformation retLineInformation8 = new CDtLineInformation();

                            // 2つ分のステープルの開始座標が基点から等間隔になるよう計算
                            double midY = (i_infomation.FrameArea.Top + i_infomation.FrameArea.Bottom) / 2;
                            // Each stroke's centre lies halfStapleSpan from the midpoint, and the
                            // stroke reaches halfStapleSize to either side of that centre.
                            double halfStapleSpan = stapleSpan / 2;
                            double halfStapleSize = stapleSize / 2;

                            // ステープル描画座標情報
                            retLineInformation7.Start = new Point(i_infomation.FrameArea.Left + stapleSide, midY - halfStapleSpan - halfStapleSize);
                            retLineInformation7.End   = new Point(i_infomation.FrameArea.Left + stapleSide, midY - halfStapleSpan + halfStapleSize);
                            retLineInformation8.Start = new Point(i_infomation.FrameArea.Left + stapleSide, midY + halfStapleSpan - halfStapleSize);
                            retLineInformation8.End   = new Point(i_infomation.FrameArea.Left + stapleSide, midY + halfStapleSpan + halfStapleSize);
                            retLineInformationList.Add(retLineInformation7);
                            retLineInformationList.Add(retLineInformation8);
                            break;
                        // The same layout turned sideways: horizontal strokes stapleSide below the
                        // top edge, centred on the horizontal midpoint; DualBottom is moved to the
                        // bottom edge by the vertical mirroring below.
                        case DtStaplePosition.DualTop:                            // 上辺余白左右
                        case DtStaplePosition.DualBottom:                         // 下辺余白左右
                            CDtLineInformation retLineInformation9 = new CDtLineInformation();
                            CDtLineInformation retLineInformation10 = new CDtLineInformation();

                            // 2つ分のステープルの開始座標が基点から等間隔になるよう計算
                            double midX = (i_infomation.FrameArea.Left + i_infomation.FrameArea.Right) / 2;
                            // halfStapleSpan and halfStapleSize were declared in the previous
                            // case; every section of a switch shares one scope, so they can only
                            // be reassigned here, not declared again.
                            halfStapleSpan = stapleSpan / 2;
                            halfStapleSize = stapleSize / 2;

                            // ステープル描画座標情報
                            retLineInformation9.Start = new Point(midX - halfStapleSpan - halfStapleSize, i_infomation.FrameArea.Top + stapleSide);
                            retLineInformation9.End   = new Point(midX - halfStapleSpan + halfStapleSize, i_infomation.FrameArea.Top + stapleSide);
                            retLineInformation10.Start = new Point(midX + halfStapleSpan - halfStapleSize, i_infomation.FrameArea.Top + stapleSide);
                            retLineInformation10.End   = new Point(midX + halfStapleSpan + halfStapleSize, i_infomation.FrameArea.Top + stapleSide);
                            retLineInformationList.Add(retLineInformation9);
                            retLineInformationList.Add(retLineInformation10);
                            break;
                        // Any other position adds no line, so a non-eco staple with such a
                        // position returns an empty list.
                        default:
                            break;
                    }
                }


                // 右上、右下、右辺余白上下の場合
                if (i_infomation.PrintSettings.StaplePosition == DtStaplePosition.TopRight ||
                    i_infomation.PrintSettings.StaplePosition == DtStaplePosition.BottomRight ||
                    i_infomation.PrintSettings.StaplePosition == DtStaplePosition.DualRight)
                {
                    // 水平反転
                    retLineInformationList = reversePoint(retLineInformationList, i_infomation.FrameArea, DtOrientation.Horizontal);
                }

                // 左下、右下、下辺余白左右の場合
                if (i_infomation.PrintSettings.StaplePosition == DtStaplePosition.BottomLeft ||
                    i_infomation.PrintSettings.StaplePosition == DtStaplePosition.BottomRight ||
                    i_infomation.PrintSettings.StaplePosition == DtStaplePosition.DualBottom)
                {
                    // 垂直反転
                    retLineInformationList = reversePoint(retLineInformationList, i_infomation.FrameArea, DtOrientation.Vertical);
                }

                // 裏面は対象辺までの距離が変化するため余白位置を入れ替え
                if (i_infomation.PaperSide == DtPaperSide.Back)
                {
                    // 右辺左辺とじの場合は水平反転
                    if (i_infomation.PrintSettings.BindingLocation == DtBindingLocation.Left ||
                        i_infomation.PrintSettings.BindingLocation == DtBindingLocation.Right)
                    {
                        // reversePoint maps x to Left + Right - x inside FrameArea: with Left = 0
                        // and Right = 600, x = 30 becomes 570. A front-position flip and this
                        // back-side flip cancel each other, so a TopRight staple on the back of a
                        // left- or right-bound sheet is drawn at the top-left.
                        retLineInformationList = reversePoint(retLineInformationList, i_infomation.FrameArea, DtOrientation.Horizontal);
                    }
                    // 上辺下辺とじの場合は垂直反転
                    else
                    {
                        // Every binding other than Left or Right takes this branch, so Up, Down
                        // and any other value flip the marks top to bottom; a BottomLeft staple on
                        // such a back side ends up at the top-left.
                        retLineInformationList = reversePoint(retLineInformationList, i_infomation.FrameArea, DtOrientation.Vertical);
                    }
                }

                // 表面ステープルを擬似的に描画
                if (i_infomation.PaperSide == DtPaperSide.Front)
                {
                    // The colour depends on both the staple mode and the side: the front has one
                    // colour per mode, while the back shows its marks only in the grey back-side
                    // brush.
                    switch (i_infomation.PrintSettings.Staple)
                    {
                        // CollectAllPages reuses the red front-side brush rather than a brush of
                        // its own.
                        case DtStaple.CollectAllPages:          // ステープル(全ページまとめる)
                            brush = STAPLE_BRUSH_OF_COLLECTALLPAGES;
                            break;
                        // Chapter stapling gets a visible colour only when this page belongs to a
                        // stapled subset; otherwise the lines are still emitted, but with a new
                        // SolidColorBrush given no colour.
                        case DtStaple.CollectEveryChapter:          // ステープル(章ごとにまとめる)
                            // ステープル指定があった場合
                            if (i_infomation.IsSubsetStaple)
                            {
                                // Subset indexes 0, 2, 4 and so on take the _ODD brush (RGB
                                // 0,0,178), and 1, 3, 5 the _EVEN brush (RGB 255,114,255), so
                                // neighbouring subsets alternate colours.
                                if ((i_infomation.SubsetStapleIndex % 2) == 0)
                                {

                                    brush = STAPLE_BRUSH_OF_COLLECTEVERYCHAPTER_ODD;
                                }
                                else
                                {
                                    brush = STAPLE_BRUSH_OF_COLLECTEVERYCHAPTER_EVEN;
                                }
                            }
                            else
                            {
                                // ステープル指定がない場合
                                brush = new System.Windows.Media.SolidColorBrush();
                            }
                            break;

                        case DtStaple.CollectSamePage:              // ステープル(同ページをまとめる)
                            brush = STAPLE_BRUSH_OF_COLLECTSAMEPAGE;
                            break;
                        case DtStaple.EcoCollectAllPages:     // フロント右上 Eco ステープル
                        case DtStaple.EcoCollectSamePage:     // 右ページ直上 Eco ステープル
                            brush = STAPLE_BRUSH_OF_ECOSTAPLE;      // Eco ステープル
                            break;
                        // Off and unknown modes still produce elements for whatever lines
                        // StaplePosition built; only the brush differs, being created without a
                        // colour.
                        case DtStaple.Off:                         // ステープルなし
                        default:
                            brush = new System.Windows.Media.SolidColorBrush();
                            break;
                    }
                }
                else
                {
                    // The back side has no per-mode colours: each staple that is shown uses the
                    // shared grey brush.
                    switch (i_infomation.PrintSettings.Staple)
                    {
                        case DtStaple.CollectAllPages:              // ステープル(全ページまとめる)
                        case DtStaple.CollectSamePage:              // ステープル(同ページをまとめる)
                        case DtStaple.EcoCollectAllPages:     // フロント右上 Eco ステープル
                        case DtStaple.EcoCollectSamePage:     // 右ページ直上 Eco ステープル
                            brush = DECORATION_BACK_SIDE_PEN_COLOR_BRUSH;
                            break;
                        case DtStaple.CollectEveryChapter:          // ステープル(章ごとにまとめる)
                            // As on the front, chapter stapling shows a grey mark only for pages
                            // that belong to a stapled subset.
                            if (i_infomation.IsSubsetStaple)
                            {
                                // ステープル指定した場合
                                brush = DECORATION_BACK_SIDE_PEN_COLOR_BRUSH;
                            }
                            else
                            {
                                // ステープル指定していない場合
                                brush = new System.Windows.Media.SolidColorBrush();
                            }
                            break;
                        case DtStaple.Off:                         // ステープルなし
                        default:
                            brush = new System.Windows.Media.SolidColorBrush();
                            break;
                    }
                }

                // 色情報更新
                foreach (CDtLineInformation retLineInformation11 in retLineInformationList)
                {
                    // Every line receives the same brush instance, and the static brushes are also
                    // shared with every other call.
                    retLineInformation11.Brush = brush;
                }
                
                // Zero-length lines are dropped, for example when a scaled size comes out as zero
                // and a stroke collapses to a point, so no empty geometry is added.
                foreach (CDtLineInformation retLineInformation12 in retLineInformationList)
                {
                    if (retLineInformation12.Start.X == retLineInformation12.End.X && retLineInformation12.Start.Y == retLineInformation12.End.Y)
                    {
                        continue;
                    }
                    // 表面またはEcoステープルの場合は実線
                    DT_FRAME_DRAW_ELEMENT element;
                    // Front-side marks, and eco marks on either side, are drawn as one solid
                    // stroke from Start to End; back-side non-eco staples are drawn as two dashes
                    // by drawTrisectLines.
                    if ((i_infomation.PaperSide == DtPaperSide.Front) || (i_infomation.PrintSettings.Staple == DtStaple.EcoCollectAllPages) || (i_infomation.PrintSettings.Staple == DtStaple.EcoCollectSamePage))
                    {
                        // drawLines receives the end point as its only target, which gives a
                        // single straight segment.
                        List<Point> lineInfomation = new List<Point>();

                        // ステープル0度の場合
                        lineInfomation.Add(retLineInformation12.End);

                        // エレメント作成
                        element.Geometry    = drawLines(retLineInformation12.Start, lineInfomation);
                        // A new Pen per element, so elements share a brush but never a pen.
                        element.Pen         = new System.Windows.Media.Pen(retLineInformation12.Brush, DECORATION_PEN_THICKNESS);
                        // The open path encloses nothing, and the transparent fill keeps any fill
                        // area invisible, so only the stroke shows.
                        element.Brush       = System.Windows.Media.Brushes.Transparent;

                        // エレメントリストに追加
                        retVal.Add(element);
                    }
                    else
                    {
                        // Returns the first and last thirds as separate geometries with a gap
                        // between them: a stroke from (0,0) to (0,30) becomes (0,0)-(0,10) and
                        // (0,20)-(0,30).
                        List<PathGeometry> trisectLines = drawTrisectLines(retLineInformation12.Start, retLineInformation12.End);

                        // DT_FRAME_DRAW_ELEMENT is a struct, since its fields are assigned on an
                        // unassigned local, so each Add stores a copy and reusing element on the
                        // next pass leaves earlier entries unchanged.
                        foreach(var trisectLine in trisectLines)
                        {
                            element.Geometry    = trisectLine;
                            element.Pen         = new System.Windows.Media.Pen(retLineInformation12.Brush, DECORATION_PEN_THICKNESS);
                            element.Brush       = System.Windows.Media.Brushes.Transparent;

                            // エレメントリストに追加
                            retVal.Add(element);
                        }

                    }

                }

                // The list can be empty, for example when no position matched, but it is never
                // null on a normal return.
                return retVal;
            }
            catch (Exception e)
            {
                // Also catches the OverflowException that a checked size cast throws when i_scale
                // is too large for an int.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                // Runs on both normal and failing paths; on failure retVal can be null or a partly
                // filled list.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDecorationDrawer.DrawStaple", "Return = {0}", retVal);
            }
        }

        /// <summary>
        /// 指定された情報の中とじを描画します
        /// </summary>
        /// <param name="i_information">描画の元になる情報</param>
        /// <param name="i_scale">拡大率</param>
        /// <returns>描画した中とじの図形情報</returns>
        public static List<DT_FRAME_DRAW_ELEMENT> DrawSaddleStitch(CDtImageInformation i_information, double i_scale)
        {
            // Declared outside the try so that both the finally log and the return after it can
            // use it.
            List<DT_FRAME_DRAW_ELEMENT> retVal = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDecorationDrawer.DrawSaddleStitch", "Argument1 = {0} : Argument2 = {1}", i_information, i_scale);

                if (i_information == null)
                {
                    // This method has no catch block, so the null case logs its own message here
                    // before throwing; other exceptions leave the method with only the finally
                    // log.
                    System.ArgumentNullException e = new System.ArgumentNullException("i_information");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }

                retVal = new List<DT_FRAME_DRAW_ELEMENT>();
                List<CDtLineInformation> retLineInformationList = new List<CDtLineInformation>();
                
                // レイアウト情報全域のRectangle生成
                Rect mergeRectangle = Rect.Empty;
                // Merges every layout rectangle into one box; both saddle marks are centred on it.
                foreach (var layoutInformation in i_information.LayoutInformations)
                {
                    if (mergeRectangle.Equals(Rect.Empty))
                    {
                        // The first rectangle replaces Rect.Empty outright, and later ones are
                        // merged into it.
                        mergeRectangle = layoutInformation.Rectangle;
                    }
                    else
                    {
                        // Rect is a value type, and Union widens this local in place:
                        // (0,0,100,200) joined with (100,0,100,200) gives (0,0,200,200), whose
                        // centre (100,100) lies on the edge the two rectangles share.
                        mergeRectangle.Union(layoutInformation.Rectangle);
                    }
                }

                // 対象外部矩形中心座標
                Point center = new Point();
                // Centre of the merged box; both marks are placed symmetrically around it.
                center.X = mergeRectangle.Left + (mergeRectangle.Width / 2);
                center.Y = mergeRectangle.Top + (mergeRectangle.Height / 2);

                // 拡大縮小反映後の中綴じサイズ(dd)
                double saddleStitchSize = CIwUnitConverter.PtToDevPixel(checked((int)(s_stapleSize * i_scale)));

                // 拡大縮小反映後の中綴じ間隔(dd)
                double stapleSpan = CIwUnitConverter.PtToDevPixel(checked((int)(s_stapleSpan * i_scale)));

                // 中綴じの長さの半分
                double halfSaddleStitchSize = saddleStitchSize / 2;
                // 中綴じ間隔の半分
                double halfStapleSpan = stapleSpan / 2;

                // 中綴じ描画座標情報
                CDtLineInformation retLineInformation1 = new CDtLineInformation();
                // Saddle marks reuse s_stapleSize and s_stapleSpan, so changing either field
                // changes both the staple marks and the saddle marks.
                CDtLineInformation retLineInformation2 = new CDtLineInformation();

                // 右開き・左開きの場合
                DtBookOpening saddleStitchPosition = i_information.PrintSettings.BookOpening;
                // Right or left opening puts the marks on a vertical line through center.X, one
                // above the centre and one below; any other opening lays them out horizontally
                // through center.Y. With center (100,100), span 60 and size 10, the vertical
                // strokes cover y 65-75 and 125-135.
                if (saddleStitchPosition.Equals(DtBookOpening.OPENING_RIGHT) || saddleStitchPosition.Equals(DtBookOpening.OPENING_LEFT))
                {
                    // 2つ分の中綴じの開始座標が基点から等間隔になるよう計算
                    retLineInformation1.Start = new Point(center.X, center.Y - halfStapleSpan - halfSaddleStitchSize);
                    retLineInformation1.End = new Point(center.X, center.Y - halfStapleSpan + halfSaddleStitchSize);
                    retLineInformation2.Start = new Point(center.X, center.Y + halfStapleSpan - halfSaddleStitchSize);
                    retLineInformation2.End = new Point(center.X, center.Y + halfStapleSpan + halfSaddleStitchSize);
                }
                else
                {
                    // 2つ分の中綴じの開始座標が基点から等間隔になるよう計算
                    retLineInformation1.Start = new Point(center.X - halfStapleSpan - halfSaddleStitchSize, center.Y);
                    retLineInformation1.End = new Point(center.X - halfStapleSpan + halfSaddleStitchSize, center.Y);
                    retLineInformation2.Start = new Point(center.X + halfStapleSpan - halfSaddleStitchSize, center.Y);
                    retLineInformation2.End = new Point(center.X + halfStapleSpan + halfSaddleStitchSize, center.Y);
                }

                // リストに格納
                retLineInformationList.Add(retLineInformation1);
                // Both marks go through the same drawing loop below.
                retLineInformationList.Add(retLineInformation2);

                // 2つ作成されているのでそれぞれ描画
                foreach (CDtLineInformation retLineInformation in retLineInformationList)
                {
                    // A zero-length mark, such as one whose scaled size is zero, adds no element.
                    if (retLineInformation.Start.X == retLineInformation.End.X && retLineInformation.Start.Y == retLineInformation.End.Y)
                    {
                        continue;
                    }

                    // 裏面の場合
                    DT_FRAME_DRAW_ELEMENT element;
                    // Back side: two grey dashes per mark; front side: one solid red stroke.
                    // Unlike DrawStaple, there is no mirroring step here.
                    if (i_information.PaperSide == DtPaperSide.Back)
                    {
                        List<PathGeometry> TrisectLines = drawTrisectLines(retLineInformation.Start, retLineInformation.End);

                        foreach (var trisectLine in TrisectLines)
                        {
                            element.Geometry = trisectLine;
                            // Grey pen on every back-side dash, whatever the binding or opening.
                            element.Pen = new System.Windows.Media.Pen(DECORATION_BACK_SIDE_PEN_COLOR_BRUSH, DECORATION_PEN_THICKNESS);
                            element.Brush = System.Windows.Media.Brushes.Transparent;

                            // エレメントリストに追加
                            retVal.Add(element);
                        }
                    }
                    else
                    {
                        // One target point, giving a single solid segment from Start to End.
                        List<Point> lineInfomation = new List<Point>();

                        // 中とじ0度の場合
                        lineInfomation.Add(retLineInformation.End);

                        // エレメント作成
                        element.Geometry = drawLines(retLineInformation.Start, lineInfomation);
                        element.Pen = new System.Windows.Media.Pen(DECORATION_FRONT_SIDE_PEN_COLOR_BRUSH, DECORATION_PEN_THICKNESS);
                        element.Brush = System.Windows.Media.Brushes.Transparent;

                        // エレメントリストに追加
                        retVal.Add(element);
                    }
                }
            }
            finally
            {
                // Logged even when an exception escapes, since the method has no catch; the return
                // follows this block.
                CDtDefines.LOGGER.LogFunctionEnd("CDtDecorationDrawer.DrawSaddleStitch", "Return = {0}", retVal);
            }
            return retVal;
        }
        

        /// <summary>
        /// 指定された情報に、穴あけを描画します。
        /// </summary>
        /// <param name="i_infomation">描画の元になる情報</param>
        /// <param name="i_scale">拡大率</param>
        /// <returns>描画した穴あけの図形情報</returns>
        public static List<DT_FRAME_DRAW_ELEMENT> DrawPunch(CDtImageInformation i_infomation, double i_scale)
        {
            // Stays null until the argument check passes, so the finally log shows null for a null
            // argument.
            List<DT_FRAME_DRAW_ELEMENT> retVal = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDecorationDrawer.DrawPunch", "Argument1 = {0} : Argument2 = {1}", i_infomation, i_scale);

                if (i_infomation == null)
                {
                    throw new ArgumentNullException("i_infomation");
                }

                retVal = new List<DT_FRAME_DRAW_ELEMENT>();

                // 拡大縮小反映後の穴あけサイズ(dd)
                double holeSize      = CIwUnitConverter.PtToDevPixel(checked((int)(s_punchSize * i_scale)));

                // 拡大縮小反映後の穴あけ描画位置余白(dd)
                double holeSide      = CIwUnitConverter.PtToDevPixel(checked((int)(s_punchSide * i_scale)));

                // A hole count of zero skips all placement and returns an empty list. The binding
                // side used below comes from switchFaceBindLocation, which swaps Left with Right
                // and Up with Down on the back side. Holes drawn on the left edge of a left-bound
                // front page therefore appear on the right edge of its back.
                uint punchNumber = i_infomation.PrintSettings.HolePunchNumber;

                // フェイスバインドの位置は反転する
                DtBindingLocation bindLocation = switchFaceBindLocation(i_infomation.PaperSide, i_infomation.PrintSettings.BindingLocation);

                // はじめの穴あけ基準点の座標
                Point holeLocationFirst = new Point();

                // 穴あけ個数で均等割りした間隔ベクトル
                Size holePunchVector = new Size();

                if (punchNumber != 0)
                {
                    // 穴メッキを考慮した最小穴あけ描画ピッチ(穴間隔)
                    double minimumHolePitch = holeSize + PUNCH_HOLE_SPAN;

                    // Left or right binding stacks the holes vertically, so only
                    // holePunchVector.Height is set and Width stays 0; top or bottom binding does
                    // the reverse.
                    if (bindLocation == DtBindingLocation.Left || bindLocation == DtBindingLocation.Right)
                    {
                        // 穴あけ個数から、均等割りしたときの垂直方向のヒットを求める
                        holePunchVector.Height = i_infomation.FrameArea.Height / (punchNumber + 1);

                        // Dividing the height into punchNumber + 1 equal gaps can place holes
                        // closer than one hole size plus PUNCH_HOLE_SPAN. In that case the pitch
                        // rises to that minimum and the count is cut to fit. With height 100, hole
                        // size 20 and 20 holes, the even pitch is 100/21 ≈ 4.8, so the pitch
                        // becomes 24 and the count becomes (uint)(100/24) - 1 = 3. A frame shorter
                        // than one minimum pitch makes the checked 0 - 1 throw OverflowException.
                        if (holePunchVector.Height < minimumHolePitch)
                        {
                            // 均等ピッチが穴メッキを考慮した最小穴あけ描画ピッチ(穴間隔)を下回る場合は、均等ピッチを使わない
                            holePunchVector.Height = minimumHolePitch;

                            // 穴メッキを考慮した最小穴あけ描画ピッチ(穴間隔)から算出する穴あけ個数への補正
                            punchNumber = checked((uint)(i_infomation.FrameArea.Height / holePunchVector.Height) - 1u);
                        }

                        // The clamp can reduce the count to 0, which leaves holeLocationFirst at
                        // (0,0) and draws nothing. Otherwise the holes are centred on the frame:
                        // with Top = 0, Bottom = 1000 and 3 holes, the pitch is 250, the first Y
                        // is (1000 - 250 × 2) / 2 = 250, and the holes fall at 250, 500 and 750.
                        if (punchNumber != 0)
                        {
                            // 基準点描画位置のＹ座標の算出
                            holeLocationFirst.Y = (i_infomation.FrameArea.Top + i_infomation.FrameArea.Bottom - holePunchVector.Height * (punchNumber - 1)) / 2;

                            // The hole column sits holeSide in from the bound edge.
                            if (bindLocation == DtBindingLocation.Left)
                            {
                                // 左辺とじの場合、フレーム領域左辺を基準点とする
                                holeLocationFirst.X = i_infomation.FrameArea.Left + holeSide;
                            }
                            else
                            {
                                // 右辺とじの場合、フレーム領域右辺を基準点とする
                                holeLocationFirst.X = i_infomation.FrameArea.Right - holeSide;
                            }
                        }
                    }
                    else
                    {
                        // 穴あけ個数から、均等割りしたときの水平方向のヒットを求める
                        holePunchVector.Width = i_infomation.FrameArea.Width / (punchNumber + 1);

                        // The same clamping, applied along the width; the vertical case above has
                        // a worked example.
                        if (holePunchVector.Width < minimumHolePitch)
                        {
                            // 均等ピッチが穴メッキを考慮した最小穴あけ描画ピッチ(穴間隔)を下回る場合は均等ピッチを使わない
                            holePunchVector.Width = minimumHolePitch;

                            // 穴メッキを考慮した最小穴あけ描画ピッチ(穴間隔)から算出する穴あけ個数への補正
                            punchNumber = checked((uint)(i_infomation.FrameArea.Width / holePunchVector.Width) - 1u);
                        }

                        // Centres the row of holes horizontally, using the same formula as the Y
                        // coordinate in the vertical case.
                        if (punchNumber != 0)
                        {
                            // 基準点描画位置のＸ座標の算出
                            holeLocationFirst.X = (i_infomation.FrameArea.Left + i_infomation.FrameArea.Right - holePunchVector.Width * (punchNumber - 1)) / 2;

                            // Up uses the top edge; every other value that reaches this branch,
                            // including Down, uses the bottom edge.
                            if (bindLocation == DtBindingLocation.Up)
                            {
                                // 上辺とじの場合、フレーム領域上辺を基準点とする
                                holeLocationFirst.Y = i_infomation.FrameArea.Top + holeSide;
                            }
                            else
                            {
                                // 下辺とじの場合、フレーム領域下辺を基準点とする
                                holeLocationFirst.Y = i_infomation.FrameArea.Bottom - holeSide;
                            }
                        }
                    }
                }
                              
                // Tested again because the clamping above can have reduced the count to zero.
                if(punchNumber != 0)
                { 
                    // 個々の穴あけ座標
                    Point holeLocation = new Point();

                    // 個々の穴あけ要素
                    DT_FRAME_DRAW_ELEMENT element;

                    // Because one component of holePunchVector is 0, each step moves along a
                    // single axis: hole i sits at holeLocationFirst plus i pitches.
                    for (int i = 0; i < punchNumber; i++)
                    {
                        holeLocation.X = holeLocationFirst.X + i * holePunchVector.Width;
                        holeLocation.Y = holeLocationFirst.Y + i * holePunchVector.Height;

                        // 指定された座標に応じたEllipseを生成
                        EllipseGeometry geometry = new EllipseGeometry(holeLocation, holeSize / 2, holeSize / 2);

                        // エレメント作成
                        element.Geometry    = geometry;
                        // Holes use the grey pen on both sides with a white fill, so each shows as
                        // an opaque white circle of diameter holeSize outlined in grey.
                        element.Pen         = new System.Windows.Media.Pen(DECORATION_BACK_SIDE_PEN_COLOR_BRUSH, DECORATION_PEN_THICKNESS);
                        element.Brush       = System.Windows.Media.Brushes.White;

                        // エレメントリストに追加
                        retVal.Add(element);
                    }
                }

                return retVal;
            }
            catch (Exception e)
            {
                // Includes the OverflowException that the checked hole-count correction throws.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDecorationDrawer.DrawPunch", "Return = {0}", retVal);
            }
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// SolidColorBrushを作成してFreezeを呼び出します。
        /// </summary>
        /// <param name="i_brushColor">作成する色</param>
        /// <returns>SolidColorBrush</returns>
        private static System.Windows.Media.SolidColorBrush createFrozenSolidColorBrush(System.Windows.Media.Color i_brushColor)
        {
            System.Windows.Media.SolidColorBrush retBrush = new System.Windows.Media.SolidColorBrush(i_brushColor);

            // Freezing makes the brush unchangeable and readable from any thread, which suits
            // brushes kept in static fields and handed to every call; CanFreeze is checked first
            // because WPF's Freeze throws on a Freezable that cannot be frozen.
            if (retBrush.CanFreeze)
            {
                retBrush.Freeze();
            }

            return retBrush;
        }

        /// <summary>
        /// 描画座標情報リストから線を描画します。
        /// </summary>
        /// <param name="i_start">開始座標</param>
        /// <param name="i_lineInfomation">描画座標情報リスト</param>
        /// <returns>PathGeometry</returns>
        private static PathGeometry drawLines(Point i_start, List<Point> i_lineInfomation)
        {
            PathGeometry retPathGeometry = null;
            
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDecorationDrawer.drawLines", "Argument1 = {0} : Argument2 = {1}", i_start, i_lineInfomation);

                // IS_CLOSED false keeps the figure open, so no closing segment runs from the last
                // point back to i_start; IS_STROKED true makes each segment visible under the pen.
                const bool IS_CLOSED    = false;
                const bool IS_STROKED   = true;

                if(i_lineInfomation == null)
                {
                    throw new ArgumentNullException("i_lineInfomation");
                }

                // At least one target point is needed; each caller in this class passes exactly
                // one, which gives a single straight segment from i_start.
                if(i_lineInfomation.Count < 1)
                {
                    throw new ArgumentException("線描画情報がありません");
                }

                // 線分読み込み
                PathSegmentCollection pathSegmentCollection = new PathSegmentCollection();

                // Each point becomes a segment starting where the previous one ended, forming a
                // polyline from i_start through the entries in list order.
                foreach (Point lineInfomation in i_lineInfomation)
                {
                    LineSegment lineSegment = new LineSegment(lineInfomation, IS_STROKED);
                    pathSegmentCollection.Add(lineSegment);
                }

                // 線セットにセット
                PathFigureCollection pathFig = new PathFigureCollection();
                // Only one figure is built, and it starts at i_start.
                pathFig.Add(new PathFigure(i_start, pathSegmentCollection, IS_CLOSED));

                // 線描画
                retPathGeometry = new PathGeometry(pathFig);

                return retPathGeometry;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDecorationDrawer.drawLines", "Return = {0}", retPathGeometry);
            }
        }

        /// <summary>
        /// 描画座標情報を基に3等分割した2線を描画します。
        /// </summary>
        /// <param name="i_start">開始座標</param>
        /// <param name="i_end">終了座標</param>
        /// <returns>PathGeometry</returns>
        private static List<PathGeometry> drawTrisectLines(Point i_start, Point i_end)
        {
            List<PathGeometry> retPathGeometry = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDecorationDrawer.drawTrisectLines", "Argument1 = {0} : Argument2 = {1}", i_start, i_end);

                const bool IS_CLOSED = false;
                const bool IS_STROKED = true;

                retPathGeometry = new List<PathGeometry>();

                // 3等分にした点の計算
                Point point1 = i_start;
                // point2 and point3 lie one third and two thirds of the way from i_start to i_end:
                // for (0,0) to (30,60) they are (10,20) and (20,40).
                Point point2 = new Point(i_start.X + (i_end.X - i_start.X) / 3, i_start.Y + (i_end.Y - i_start.Y) / 3);
                Point point3 = new Point(i_end.X - (i_end.X - i_start.X) / 3, i_end.Y - (i_end.Y - i_start.Y) / 3);
                Point point4 = i_end;

                // 線分読み込みPoint1
                PathSegmentCollection pathSegmentCollection1 = new PathSegmentCollection();

                LineSegment lineSegment1 = new LineSegment(point2, IS_STROKED);
                pathSegmentCollection1.Add(lineSegment1);

                // 線セットにセット
                PathFigureCollection pathFig1 = new PathFigureCollection();
                // First geometry: from i_start to the one-third point.
                pathFig1.Add(new PathFigure(point1, pathSegmentCollection1, IS_CLOSED));

                // 線を描画する情報を追加
                retPathGeometry.Add(new PathGeometry(pathFig1));

                // 線分読み込みPoint2
                PathSegmentCollection pathSegmentCollection2 = new PathSegmentCollection();

                LineSegment lineSegment2 = new LineSegment(point4, IS_STROKED);
                pathSegmentCollection2.Add(lineSegment2);

                // 線セットにセット
                PathFigureCollection pathFig2 = new PathFigureCollection();
                // Second geometry: from the two-thirds point to i_end; the middle third stays
                // undrawn, so the pair reads as a broken line.
                pathFig2.Add(new PathFigure(point3, pathSegmentCollection2, IS_CLOSED));

                // 線を描画する情報を追加
                retPathGeometry.Add(new PathGeometry(pathFig2));

                // Always returns two geometries, even for zero-length input; both callers skip
                // such lines before calling.
                return retPathGeometry;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDecorationDrawer.drawTrisectLines", "Return = {0}", retPathGeometry);
            }
        }

        /// <summary>
        /// 指定した軸の描画座標情報を位置を逆転します。
        /// </summary>
        /// <param name="i_lineInfomartionList">描画座標情報リスト</param>
        /// <param name="i_reverseInRect">逆転の基準となる矩形</param>
        /// <param name="i_orientation">逆転する方向</param>
        /// <returns>逆転した描画座標情報リスト</returns>
        private static List<CDtLineInformation> reversePoint(List<CDtLineInformation> i_lineInfomartionList, Rect i_reverseInRect, DtOrientation i_orientation)
        {
            List<CDtLineInformation> retVal = null;
            
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDecorationDrawer.reversePoint", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_lineInfomartionList, i_reverseInRect, i_orientation);

                if (i_lineInfomartionList == null)
                {
                    throw new ArgumentNullException("i_lineInfomartionList");
                }

                // The returned list is new, but it holds the same line objects, which are changed
                // in place, so the caller's original list sees the mirrored coordinates too.
                retVal = new List<CDtLineInformation>();

                // 垂直方向
                if (i_orientation == DtOrientation.Vertical)
                {
                    // Yの座標値を反転する
                    foreach (CDtLineInformation lineInfomartion in i_lineInfomartionList)
                    {
                        // 始点
                        Point start = lineInfomartion.Start;
                        // Reflects across the rectangle's horizontal centre line, y' = Top +
                        // Bottom - y: with Top = 0 and Bottom = 800, y = 30 becomes 770. Applying
                        // the reflection twice restores the original line.
                        start.Y = i_reverseInRect.Bottom - (lineInfomartion.Start.Y - i_reverseInRect.Top); // Y方向
                        lineInfomartion.Start = start;

                        // 終点
                        Point end = lineInfomartion.End;
                        end.Y = i_reverseInRect.Bottom - (lineInfomartion.End.Y - i_reverseInRect.Top); // Y方向
                        lineInfomartion.End = end;

                        retVal.Add(lineInfomartion);
                    }
                }
                else
                {
                    // Xの座標値を反転する
                    foreach (CDtLineInformation lineInfomartion in i_lineInfomartionList)
                    {
                        // 始点
                        Point start = lineInfomartion.Start;
                        // Reflects across the vertical centre line, x' = Left + Right - x: with
                        // Left = 0 and Right = 600, x = 30 becomes 570.
                        start.X = i_reverseInRect.Right - (lineInfomartion.Start.X - i_reverseInRect.Left); // X方向
                        lineInfomartion.Start = start;

                        // 終点
                        Point end = lineInfomartion.End;
                        end.X = i_reverseInRect.Right - (lineInfomartion.End.X - i_reverseInRect.Left); // X方向
                        lineInfomartion.End = end;

                        retVal.Add(lineInfomartion);
                    }
                }

                return retVal;
            }
            catch(Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDecorationDrawer.reversePoint", "Return = {0}", retVal);
            }
        }

        /// <summary>
        /// 面に応じて、左右のバインド位置を反転させます。
        /// </summary>
        /// <param name="iPaperSide">表裏</param>
        /// <param name="iBindingLocation">とじ側</param>
        /// <returns>反転させた、とじ側</returns>
        private static DtBindingLocation switchFaceBindLocation(DtPaperSide iPaperSide, DtBindingLocation iBindingLocation)
        {
            // Front pages keep the binding location they were given.
            DtBindingLocation retVal = iBindingLocation;
            
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDecorationDrawer.switchFaceBindLocation", "Argument1 = {0} : Argument2 = {1}", iPaperSide, iBindingLocation);

                // None is rejected on both sides, so callers must pass a front or back page.
                if (iPaperSide == DtPaperSide.None)
                {
                    throw new ArgumentException("iPaperSideの値が不正です");
                }

                // Only back pages are remapped, with Left and Right swapped and Up and Down
                // swapped.
                if (iPaperSide == DtPaperSide.Back)
                {
                    switch (iBindingLocation)
                    {
                        case DtBindingLocation.Right:
                            retVal = DtBindingLocation.Left;
                            break;

                        case DtBindingLocation.Left:
                            retVal = DtBindingLocation.Right;
                            break;

                        case DtBindingLocation.Up:
                            retVal = DtBindingLocation.Down;
                            break;

                        case DtBindingLocation.Down:
                            retVal = DtBindingLocation.Up;
                            break;

                        // Any other binding value throws on a back page, while front pages pass
                        // any value through.
                        default:
                            throw new InvalidOperationException("iBindingLocationの値が不正です");
                    }
                }

                return retVal;
            }
            catch (Exception e)
            {
                // The rethrown exception is logged again by DrawPunch's own catch block.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDecorationDrawer.switchFaceBindLocation", "Return = {0}", retVal);
            }
        }
        #endregion
    }
}
