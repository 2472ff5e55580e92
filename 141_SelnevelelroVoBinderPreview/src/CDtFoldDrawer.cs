/*
 * Builds the geometry, pens and number images that a preview uses to draw fold lines across a set
 * of page layouts. GetFoldDrawingInformation merges all layout rectangles into one area and places
 * each fold line at a fractional distance across it. Each line sticks out 11 units past the area
 * on both ends, and createFoldLineDrawElement turns it into a line plus a shadow offset by one
 * unit. When fold numbers are enabled, getFoldNumberDirection picks a side for the number image,
 * the line is not extended on that side, and createFoldNumberDrawElement places an 11 by 11 image
 * there. The six pens and the two images are created on first use under one shared lock and reused
 * by every later call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

using Selnevel.elroVo.Binder.Prepress;
using Selnevel.iW.Common.Library;
using System.IO;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    ///     <jp> elroVo2プレビュー用フォルダ線描画クラスです。</jp>
    ///     <en></en>
    ///     <zh-cn></zh-cn>
    ///     <ko></ko>
    /// </summary> 
    internal static class CDtFoldDrawer
    {
        /// <summary>
        ///     <jp> ロギング用クラス名です。</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtFoldDrawer";

        /// <summary>
        ///     <jp> フォルダ作業領域横サイズです。</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private const double FoldAreaWidth = 13.0;

        /// <summary>
        ///     <jp> フォルダ作業領域縦サイズです。</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private const double FoldAreaHeight = 13.0;

        /// <summary>
        ///     <jp> フォルダ線横幅です。</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private const double ProtrudeDrawingWidth = 11.0;

        /// <summary>
        ///     <jp> フォルダ線縦幅です。</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private const double ProtrudeDrawingHeight = 11.0;

        /// <summary>
        ///     <jp> フォルダ線描画のマージンです。</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private const double FoldDrawingMargin = 1.0;

        /// <summary>
        ///     <jp> 折線描画線幅です。</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private const double FoldLineThickness = 1.0;

        /// <summary>
        ///     <jp> C折画像リソースファイル 1折です。</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private const string CFoldNumber1ImageFile = @"Selnevel.elroVo.Binder.Preview.Images.C_fold_num1.png";

        /// <summary>
        ///     <jp> C折画像リソースファイル 2折です。</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private const string CFoldNumber2ImageFile = @"Selnevel.elroVo.Binder.Preview.Images.C_fold_num2.png";

        /// <summary>
        ///     <jp> 折線図形アイテム作成ロックオブジェクトです。</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private static object s_lockFoldItemCreate = new object();

        /// <summary>
        ///     <jp> 凸折線線幅アイテムです。(表)</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private static System.Windows.Media.Pen _mountainFoldLineFront = null;

        /// <summary>
        ///     <jp> 凸折線線幅アイテムを取得します。(表)</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private static System.Windows.Media.Pen MountainFoldLineFront
        {
            get
            {
                // Every read takes the shared lock, so the first caller builds the pen and all
                // later callers, on any thread, receive that same instance.
                lock (s_lockFoldItemCreate)
                {
                    if (null == _mountainFoldLineFront)
                    {
                        // ブラシを作成する
                        var brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)255, (byte)0, (byte)0));
                        // 破線を作成する(2,4,繰り返し初めからの位置)
                        _mountainFoldLineFront = new System.Windows.Media.Pen(brush, FoldLineThickness);
                        // WPF DashStyle lengths are multiples of the pen thickness; with
                        // FoldLineThickness at 1.0 this gives 2-unit dashes and 4-unit gaps, the
                        // short dotted pattern used by every mountain fold pen.
                        _mountainFoldLineFront.DashStyle = new DashStyle(new System.Collections.Generic.List<double> { 2, 4 }, 0);
                        // ペンをフリーズする
                        _mountainFoldLineFront.Freeze();
                    }
                }

                // The pen was frozen before the lock was released, so it is read-only and can be
                // shared across threads and drawings even though it is returned outside the lock.
                return _mountainFoldLineFront;
            }
        }

        /// <summary>
        ///     <jp> 谷折線線幅アイテムです。(表)</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private static System.Windows.Media.Pen _valleyFoldLineFront = null;

        /// <summary>
        ///     <jp> 谷折線線幅アイテムを取得します。(表)</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private static System.Windows.Media.Pen ValleyFoldLineFront
        {
            get
            {
                // This is the same lock object used by every other lazy member, so building any
                // one pen or the image list briefly blocks the others.
                lock (s_lockFoldItemCreate)
                {
                    if (null == _valleyFoldLineFront)
                    {
                        // ブラシを作成する
                        var brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)255, (byte)0, (byte)0));
                        // 破線を作成する(6,5,2,5,繰り返し初めからの位置)
                        _valleyFoldLineFront = new System.Windows.Media.Pen(brush, FoldLineThickness);
                        // Valley folds use a dash-dot pattern of a 6-unit dash, 5-unit gap, 2-unit
                        // dot and 5-unit gap, which keeps them distinct from the mountain pattern
                        // in the same color.
                        _valleyFoldLineFront.DashStyle = new DashStyle(new System.Collections.Generic.List<double> { 6, 5, 2, 5 }, 0);
                        // ペンをフリーズする
                        _valleyFoldLineFront.Freeze();
                    }
                }

                return _valleyFoldLineFront;
            }
        }

        /// <summary>
        ///     <jp> 凸折線線幅アイテムです。(裏)</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private static System.Windows.Media.Pen _mountainFoldLineBack = null;

        /// <summary>
        ///     <jp> 凸折線線幅アイテムを取得します。(裏)</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private static System.Windows.Media.Pen MountainFoldLineBack
        {
            get
            {
                lock (s_lockFoldItemCreate)
                {
                    if (null == _mountainFoldLineBack)
                    {
                        // ブラシを作成する
                        var brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)136, (byte)136, (byte)136));
                        // 破線を作成する(2,4,繰り返し初めからの位置)
                        _mountainFoldLineBack = new System.Windows.Media.Pen(brush, FoldLineThickness);
                        // Back pens keep the same dash patterns as the front pens and switch from
                        // red to gray (136,136,136), so the fold type reads the same on either
                        // side.
                        _mountainFoldLineBack.DashStyle = new DashStyle(new System.Collections.Generic.List<double> { 2, 4 }, 0);
                        // ペンをフリーズする
                        _mountainFoldLineBack.Freeze();
                    }
                }

                return _mountainFoldLineBack;
            }
        }

        /// <summary>
        ///     <jp> 谷折線線幅アイテムです。(裏)</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private static System.Windows.Media.Pen _valleyFoldLineBack = null;

        /// <summary>
        ///     <jp> 谷折線線幅アイテムを取得します。(裏)</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private static System.Windows.Media.Pen ValleyFoldLineBack
        {
            get
            {
                lock (s_lockFoldItemCreate)
                {
                    if (null == _valleyFoldLineBack)
                    {
                        // ブラシを作成する
                        var brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)136, (byte)136, (byte)136));
                        // 破線を作成する(6,5,2,5,繰り返し初めからの位置)
                        _valleyFoldLineBack = new System.Windows.Media.Pen(brush, FoldLineThickness);
                        _valleyFoldLineBack.DashStyle = new DashStyle(new System.Collections.Generic.List<double> { 6, 5, 2, 5 }, 0);
                        // ペンをフリーズする
                        _valleyFoldLineBack.Freeze();
                    }
                }

                return _valleyFoldLineBack;
            }
        }

        /// <summary>
        ///     <jp> 凸折線線幅アイテムです。(影)</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private static System.Windows.Media.Pen _mountainFoldLineShadow = null;

        /// <summary>
        ///     <jp> 凸折線線幅アイテムを取得します。(影)</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private static System.Windows.Media.Pen MountainFoldLineShadow
        {
            get
            {
                lock (s_lockFoldItemCreate)
                {
                    if (null == _mountainFoldLineShadow)
                    {
                        // ブラシを作成する
                        var brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)255, (byte)255, (byte)255));
                        // 破線を作成する(2,4,繰り返し初めからの位置)
                        _mountainFoldLineShadow = new System.Windows.Media.Pen(brush, FoldLineThickness);
                        // The shadow pens are white, and createFoldLineDrawElement pairs them with
                        // both front and back line pens, so the shadow color never depends on the
                        // paper side.
                        _mountainFoldLineShadow.DashStyle = new DashStyle(new System.Collections.Generic.List<double> { 2, 4 }, 0);
                        // ペンをフリーズする
                        _mountainFoldLineShadow.Freeze();
                    }
                }

                return _mountainFoldLineShadow;
            }
        }

        /// <summary>
        ///     <jp> 谷折線線幅アイテムです。(影)</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private static System.Windows.Media.Pen _valleyFoldLineShadow = null;

        /// <summary>
        ///     <jp> 谷折線線幅アイテムを取得します。(影)</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private static System.Windows.Media.Pen ValleyFoldLineShadow
        {
            get
            {
                lock (s_lockFoldItemCreate)
                {
                    if (null == _valleyFoldLineShadow)
                    {
                        // ブラシを作成する
                        var brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)255, (byte)255, (byte)255));
                        // 破線を作成する(6,5,2,5,繰り返し初めからの位置)
                        _valleyFoldLineShadow = new System.Windows.Media.Pen(brush, FoldLineThickness);
                        // The valley shadow keeps the 6-5-2-5 pattern with zero offset, so its
                        // dashes follow the valley line it trails by one unit in X and Y.
                        _valleyFoldLineShadow.DashStyle = new DashStyle(new System.Collections.Generic.List<double> { 6, 5, 2, 5 }, 0);
                        // ペンをフリーズする
                        _valleyFoldLineShadow.Freeze();
                    }
                }

                return _valleyFoldLineShadow;
            }
        }

        /// <summary>
        ///     <jp> C折画像リストです。</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private static List<BitmapImage> _foldNumberImageList = null;

        /// <summary>
        ///     <jp> C折画像リストを取得します。</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private static List<BitmapImage> FoldNumberImageList
        {
            get
            {
                lock (s_lockFoldItemCreate)
                {
                    if (null == _foldNumberImageList)
                    {
                        // Index 0 receives the first-fold image and index 1 the second;
                        // createFoldNumberDrawElement indexes this list by the position of the
                        // fold line.
                        _foldNumberImageList = new List<BitmapImage>();

                        Assembly assembly = Assembly.GetExecutingAssembly();

                        using (Stream stream = assembly.GetManifestResourceStream(CFoldNumber1ImageFile))
                        {
                            BitmapImage bitmap = new BitmapImage();
                            bitmap.BeginInit();
                            // OnLoad makes EndInit read the whole stream into memory, which is
                            // needed because the using block disposes the stream right after; with
                            // deferred loading the bitmap would read a closed stream.
                            bitmap.CacheOption = BitmapCacheOption.OnLoad;
                            bitmap.StreamSource = stream;
                            bitmap.EndInit();

                            _foldNumberImageList.Add(bitmap);
                        }

                        // This image is loaded the same way as the first. Only two images exist,
                        // so fold number images are available for the first two fold lines only.
                        using (Stream stream = assembly.GetManifestResourceStream(CFoldNumber2ImageFile))
                        {
                            BitmapImage bitmap = new BitmapImage();
                            bitmap.BeginInit();
                            bitmap.CacheOption = BitmapCacheOption.OnLoad;
                            bitmap.StreamSource = stream;
                            bitmap.EndInit();

                            _foldNumberImageList.Add(bitmap);
                        }
                    }
                }

                return _foldNumberImageList;
            }
        }
        #region Public Method

        /// <summary>
        ///     <jp> フォルダ線描画情報を取得します。</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        public static List<DT_FOLD_DRAW_ELEMENT> GetFoldDrawingInformation(CDtImageInformation i_information)
        {
            // The result stays null when the fold information or its line list is missing, so
            // callers get null in that case rather than an empty list.
            List<DT_FOLD_DRAW_ELEMENT> lstDrawInfo = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0}",
                                                   i_information);

                // A null argument is logged and thrown, and the finally block still logs the end
                // of the call with a null result.
                if (i_information == null)
                {
                    ArgumentNullException e = new ArgumentNullException("i_information");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }

                if (i_information.FoldInformation != null
                    && i_information.FoldInformation.FoldLineInformationList != null)
                {
                    lstDrawInfo = new List<DT_FOLD_DRAW_ELEMENT>();

                    // 折線描画位置決定用矩形
                    Rect drawArea = Rect.Empty;

                    // The first layout seeds the area and each later one grows it with Union,
                    // giving the smallest rectangle that contains every layout. For example,
                    // layouts (0,0,100,150) and (100,0,100,150) give (0,0,200,150). Fold positions
                    // are therefore fractions of the whole spread, not of a single page.
                    foreach (CDtLayoutInformation layout in i_information.LayoutInformations)
                    {
                        if(drawArea.Equals(Rect.Empty))
                        {
                            drawArea = layout.Rectangle;
                        }
                        else
                        {
                            drawArea.Union(layout.Rectangle);
                        }
                    }

                    // C折画像アイテム位置
                    int imageItem = 0;

                    // 折線描画情報
                    foreach (CDtFoldInformation.CDtFoldLineInformation foldLine in i_information.FoldInformation.FoldLineInformationList)
                    {
                        // C折画像の設置方向
                        DtFoldNumberDirection foldNumberDirection = DtFoldNumberDirection.None;
                        // The direction depends only on the paper side and the line direction, and
                        // both are the same for every line in this loop, so all fold lines in one
                        // call get the same side.
                        if (i_information.FoldInformation.IsDrawFoldNumber)
                        {
                            foldNumberDirection = getFoldNumberDirection(i_information.PaperSide,
                                                                         i_information.FoldInformation.FoldLineDirection);
                        }

                        // ページ描画エリアの外側に出るフォルダ線長さ
                        double leftLineWidth = ProtrudeDrawingWidth;
                        double rightLineWidth = ProtrudeDrawingWidth;
                        double topLineWidth = ProtrudeDrawingHeight;
                        double bottomLineHeight = ProtrudeDrawingHeight;

                        // C折画像がある場合ページ描画と重ならないようにする
                        switch (foldNumberDirection)
                        {
                            // The side that holds the number image gets no protrusion, so the line
                            // stops at the edge of the area and the image uses the freed space.
                            // With None, all four sides keep their 11 units.
                            case DtFoldNumberDirection.Left:
                                leftLineWidth = 0.0;
                                break;

                            case DtFoldNumberDirection.Right:
                                rightLineWidth = 0.0;
                                break;

                            case DtFoldNumberDirection.Top:
                                topLineWidth = 0.0;
                                break;

                            case DtFoldNumberDirection.Bottom:
                                bottomLineHeight = 0.0;
                                break;
                        }

                        // 折線描画位置
                        Point foldLineLeftTop = new Point();
                        Point foldLineRightBottom = new Point();

                        // Example: an area at (100,50) of size 200x300, on the front with numbers,
                        // has a horizontal line at LeftTopDistance 0.5. The direction is Right, so
                        // the line runs from (89,200) to (300,200). Any direction other than
                        // Horizon is handled as vertical.
                        if (i_information.FoldInformation.FoldLineDirection == CDtFoldInformation.DtFoldLineDirection.Horizon)
                        {
                            // 横方向
                            foldLineLeftTop = new Point(drawArea.Left - leftLineWidth,
                                                        drawArea.Top + drawArea.Height * foldLine.LeftTopDistance);
                            foldLineRightBottom = new Point(drawArea.Right + rightLineWidth, foldLineLeftTop.Y);
                        }
                        else
                        {
                            // 縦方向
                            foldLineLeftTop = new Point(drawArea.Left + drawArea.Width * foldLine.LeftTopDistance,
                                                        drawArea.Top - topLineWidth);
                            // Example: an area (0,0,200,300) on the back with numbers has a
                            // vertical line at distance 0.25. The direction is Top, so the line
                            // runs from (50,0) to (50,311).
                            foldLineRightBottom = new Point(foldLineLeftTop.X, drawArea.Bottom + bottomLineHeight);
                        }

                        // 折線描画オブジェクト作成
                        List<DT_FRAME_DRAW_ELEMENT> lstFoldLineGeometry = createFoldLineDrawElement(i_information.PaperSide,
                                                                                                    foldLine.FoldLineType,
                                                                                                    foldLineLeftTop,
                                                                                                    foldLineRightBottom);

                        // C折画像描画オブジェクト作成
                        DT_IMAGE_DRAW_ELEMENT? foldNumberDrawElement = null;
                        if (foldNumberDirection != DtFoldNumberDirection.None)
                        {
                            // imageItem counts fold lines, not drawn images, so the first line
                            // gets image 0 and the second gets image 1.
                            foldNumberDrawElement = createFoldNumberDrawElement(foldNumberDirection, foldLineLeftTop, foldLineRightBottom, imageItem);
                        }

                        // 折線描画情報にリスト格納
                        {
                            // The shadow (index 1) is added first with no image, and the line
                            // (index 0) follows with the number image. Drawing the list in order
                            // therefore puts each line over its shadow. Every fold line yields
                            // exactly two entries.
                            DT_FOLD_DRAW_ELEMENT element = new DT_FOLD_DRAW_ELEMENT();
                            element.FrameDrawElement = lstFoldLineGeometry[1];
                            element.ImageDrawElement = null;
                            lstDrawInfo.Add(element);
                        }

                        {
                            DT_FOLD_DRAW_ELEMENT element = new DT_FOLD_DRAW_ELEMENT();
                            element.FrameDrawElement = lstFoldLineGeometry[0];
                            element.ImageDrawElement = foldNumberDrawElement;
                            lstDrawInfo.Add(element);
                        }

                        // The counter advances even when no number image is created, keeping it
                        // equal to the line's position in the list.
                        imageItem++;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                                                 "Return = {0}",
                                                 lstDrawInfo);
            }

            return lstDrawInfo;
        }

        /// <summary>
        ///     <jp> フォルダ作業領域横幅を取得します。</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        public static double GetFoldAreaWidth()
        {
            // This is the 13-unit work area width, which is also how far left of the line start
            // the left-side number image begins.
            return FoldAreaWidth;
        }

        /// <summary>
        ///     <jp> フォルダ作業領域縦幅を取得します。</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        public static double GetFoldAreaHeight()
        {
            // This is the 13-unit work area height, which is also how far above the line start the
            // top-side number image begins.
            return FoldAreaHeight;
        }
        #endregion



        /// <summary>
        ///     <jp> 折線描画オブジェクトを作成します。</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private static List<DT_FRAME_DRAW_ELEMENT> createFoldLineDrawElement(DtPaperSide i_paperSide, CDtFoldInformation.DtFoldLineType i_foldLineType, Point i_lineLeftTop, Point i_lineRightBottom)
        {
            List<DT_FRAME_DRAW_ELEMENT> lstElements = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                                                        i_paperSide,
                                                        i_foldLineType,
                                                        i_lineLeftTop,
                                                        i_lineRightBottom);

                DT_FRAME_DRAW_ELEMENT line = new DT_FRAME_DRAW_ELEMENT();

                PathSegmentCollection collect = new PathSegmentCollection();
                // The figure is one stroked segment from the left-top point to the right-bottom
                // point. It is created with isClosed false, so no edge is drawn back to the start.
                LineSegment segment = new LineSegment(i_lineRightBottom, true);
                collect.Add(segment);

                PathFigureCollection fig = new PathFigureCollection();
                fig.Add(new PathFigure(i_lineLeftTop, collect, false));

                line.Geometry = new PathGeometry(fig);

                DT_FRAME_DRAW_ELEMENT shadow = new DT_FRAME_DRAW_ELEMENT();

                PathSegmentCollection collect2 = new PathSegmentCollection();
                // The shadow copies the line shifted by FoldDrawingMargin in both X and Y. For
                // example, a line from (89,200) to (300,200) gets a shadow from (90,201) to
                // (301,201).
                LineSegment segment2 = new LineSegment(new Point(i_lineRightBottom.X + FoldDrawingMargin, i_lineRightBottom.Y + FoldDrawingMargin), true);
                collect2.Add(segment2);

                PathFigureCollection fig2 = new PathFigureCollection();
                fig2.Add(new PathFigure(new Point(i_lineLeftTop.X + FoldDrawingMargin, i_lineLeftTop.Y + FoldDrawingMargin), collect2, false));

                shadow.Geometry = new PathGeometry(fig2);

                // The paper side picks the line pen: gray for Back and red for any other side. The
                // fold type picks the pattern, and any type other than Mountain is drawn as a
                // valley.
                if (i_paperSide == DtPaperSide.Back)
                {
                    // めくれ面はどちらも灰色固定
                    if (i_foldLineType == CDtFoldInformation.DtFoldLineType.Mountain)
                    {
                        line.Pen = MountainFoldLineBack;
                        shadow.Pen = MountainFoldLineShadow;
                    }
                    else
                    {
                        line.Pen = ValleyFoldLineBack;
                        shadow.Pen = ValleyFoldLineShadow;
                    }
                }
                else
                {
                    if (i_foldLineType == CDtFoldInformation.DtFoldLineType.Mountain)
                    {
                        line.Pen = MountainFoldLineFront;
                        shadow.Pen = MountainFoldLineShadow;
                    }
                    else
                    {
                        line.Pen = ValleyFoldLineFront;
                        shadow.Pen = ValleyFoldLineShadow;
                    }
                }

                // The fill is transparent and the figure is an open line, so only the pen stroke
                // shows.
                line.Brush = Brushes.Transparent;
                shadow.Brush = Brushes.Transparent;

                // The order matters: GetFoldDrawingInformation reads index 0 as the line and index
                // 1 as the shadow.
                lstElements = new List<DT_FRAME_DRAW_ELEMENT>();
                lstElements.Add(line);
                lstElements.Add(shadow);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                                                      "Return = {0}",
                                                      lstElements);
            }

            return lstElements;
        }

        /// <summary>
        ///     <jp> 折数番号描画オブジェクトを作成します。</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private static DT_IMAGE_DRAW_ELEMENT? createFoldNumberDrawElement(DtFoldNumberDirection i_foldNumberDirection, Point i_lineLeftTop, Point i_lineRightBottom, int i_foldCount)
        {
            DT_IMAGE_DRAW_ELEMENT? foldNumberImageArea = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                                                        i_foldNumberDirection,
                                                        i_lineLeftTop,
                                                        i_lineRightBottom,
                                                        i_foldCount);

                Point foldNumberImageLeftTop = new Point();
                // Each case centers the 11-unit image across the unextended end of the line. A
                // None direction would leave the point at (0,0), but GetFoldDrawingInformation
                // calls this only when the direction is not None.
                switch (i_foldNumberDirection)
                {
                    case DtFoldNumberDirection.Left:
                        // Left: the image's right edge lands at X - 13 + 11 = X - 2, leaving a
                        // 2-unit gap before the line start, and Y - 5.5 centers it vertically on
                        // the line.
                        foldNumberImageLeftTop = new Point(i_lineLeftTop.X - FoldAreaWidth,
                                                           i_lineLeftTop.Y - ProtrudeDrawingHeight / 2);
                        break;

                    case DtFoldNumberDirection.Top:
                        foldNumberImageLeftTop = new Point(i_lineLeftTop.X - ProtrudeDrawingWidth / 2,
                                                           i_lineLeftTop.Y - FoldAreaHeight);
                        break;

                    case DtFoldNumberDirection.Right:
                        // Right: the image starts one margin past the line end. For example, line
                        // end (300,200) gives the image rectangle (301,194.5,11,11).
                        foldNumberImageLeftTop = new Point(i_lineRightBottom.X + FoldDrawingMargin,
                                                           i_lineRightBottom.Y - ProtrudeDrawingHeight / 2);
                        break;

                    case DtFoldNumberDirection.Bottom:
                        // Bottom: the image sits one margin below the line end and is centered
                        // across it. For example, line end (50,300) gives (44.5,301,11,11).
                        foldNumberImageLeftTop = new Point(i_lineRightBottom.X - ProtrudeDrawingWidth / 2,
                                                           i_lineRightBottom.Y + FoldDrawingMargin);
                        break;
                }

                // The image list holds two entries, so i_foldCount must be 0 or 1. The drawn size
                // is fixed at 11 by 11, whatever the pixel size of the bitmap.
                foldNumberImageArea = new DT_IMAGE_DRAW_ELEMENT()
                {
                    DrawImage = FoldNumberImageList[i_foldCount],
                    DrawingArea = new Rect(foldNumberImageLeftTop.X,
                                           foldNumberImageLeftTop.Y,
                                           ProtrudeDrawingWidth,
                                           ProtrudeDrawingHeight),
                };
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                                                      "Return = {0}",
                                                      foldNumberImageArea);
            }
            return foldNumberImageArea;
        }

        /// <summary>
        ///     <jp> 折数番号の配置方向を取得します。</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private static DtFoldNumberDirection getFoldNumberDirection(DtPaperSide i_paperSide, CDtFoldInformation.DtFoldLineDirection i_foldLineDirection)
        {
            // This starts as None, but every branch below overwrites it, so the method always
            // returns one of the four sides.
            DtFoldNumberDirection foldNumberDirection = DtFoldNumberDirection.None;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0} : Argument2 = {1}",
                                                        i_paperSide,
                                                        i_foldLineDirection);

                // Back puts the number on the left or top, and every other side puts it on the
                // right or bottom. Horizontal lines use a horizontal end and all other directions
                // use a vertical end.
                if (i_paperSide == DtPaperSide.Back)
                {
                    if (i_foldLineDirection == CDtFoldInformation.DtFoldLineDirection.Horizon)
                    {
                        foldNumberDirection = DtFoldNumberDirection.Left;
                    }
                    else
                    {
                        foldNumberDirection = DtFoldNumberDirection.Top;
                    }
                }
                else
                {
                    if (i_foldLineDirection == CDtFoldInformation.DtFoldLineDirection.Horizon)
                    {
                        foldNumberDirection = DtFoldNumberDirection.Right;
                    }
                    else
                    {
                        foldNumberDirection = DtFoldNumberDirection.Bottom;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                                                      "Return = {0}",
                                                      foldNumberDirection);
            }

            return foldNumberDirection;
        }
        /// <summary>
        ///     <jp> C折数番号描画の配置方向です。</jp>
        ///     <en></en>
        ///     <zh-cn></zh-cn>
        ///     <ko></ko>
        /// </summary>
        private enum DtFoldNumberDirection
        {
            /// <summary>
            /// None means no number image is drawn: all four ends of the line keep their full
            /// protrusion and no image element is created.
            /// </summary>
            None,
            Left,
            Top,
            Right,
            Bottom,
        }


    }
}
