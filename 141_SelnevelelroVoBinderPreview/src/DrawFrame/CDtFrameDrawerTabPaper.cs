/*
 * Builds the preview frame for a tab sheet as two WPF path geometries, one stroked in a shadow
 * colour and one in a light colour, and works out how much the tab widens one side of the page.
 * The Information and Scale setters drop both cached geometries on any change. GetDrawElement and
 * GetFrameGeometry rebuild them on demand through updateGeometries, which picks one of four
 * builders from orientation, binding location and paper side. Each builder scales the tab
 * rectangles, evens out the drawing area with adjustSameSlope and traces against the first layout
 * rectangle. Only portrait with Right binding and landscape with Up binding are accepted.
 */
using Selnevel.elroVo.Binder.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Binder.Preview.DrawFrame
{
    /// <summary>
    /// タブ紙枠描画クラス
    /// </summary>
    internal class CDtFrameDrawerTabPaper : IDtFrameDrawer
    {
        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtFrameDrawerTabPaper";

        /// <summary>
        /// ダークラインジオメトリ
        /// </summary>
        private Geometry m_darkLineGeometry;

        /// <summary>
        /// ライトラインジオメトリ
        /// </summary>
        private Geometry m_lightLineGeometry;

        /// <summary>
        /// 描画情報を取得/設定します
        /// </summary>
        public CDtImageInformation Information
        {
            get
            {
                return _information;
            }

            set
            {
                // Only a real change clears the cache; assigning a value that object.Equals finds
                // equal to the current one keeps the geometries already built, so reassigning the
                // same information costs nothing.
                if (!object.Equals(_information, value))
                {
                    // Clearing is required because the getters rebuild only when a geometry is
                    // null; without it, outlines built from the old information would keep being
                    // returned.
                    _information = value;

                    // ジオメトリクリア
                    this.resetGeometries();
                }
            }
        }

        /// <summary>
        /// 画像の拡大率を取得/設定します
        /// </summary>
        public double Scale
        {
            get
            {
                return _scale;
            }

            set
            {
                // object.Equals boxes both doubles and compares their values, so setting 1.0 twice
                // keeps the cache, while going from 1.0 to 1.5 clears it because every builder
                // multiplies the tab coordinates by Scale.
                if (!object.Equals(_scale, value))
                {
                    _scale = value;

                    // ジオメトリクリア
                    this.resetGeometries();
                }
            }
        }

        /// <summary>
        /// 描画情報
        /// </summary>
        private CDtImageInformation _information;

        /// <summary>
        /// 拡大率
        /// </summary>
        private double _scale;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFrameDrawerTabPaper()
            : base()
        {
            // 拡大率は 1.0
            this._scale = 1.0;
        }

        /// <summary>
        /// このクラスのデバッグ文字列を返します
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Used by the logger's return traces; formatting follows the current culture, so a
            // Scale of 1.5 may print with a comma in some locales.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} Information: {1} Scale: {2}", 
                                        base.ToString(), this.Information, this.Scale);
        }

        /// <summary>
        /// 枠描画要素リストを取得します
        /// </summary>
        /// <returns>枠描画要素リスト</returns>
        public List<DT_FRAME_DRAW_ELEMENT> GetDrawElement()
        {
            // Stays null when a check throws, so the finally block then logs a null return instead
            // of a list.
            List<DT_FRAME_DRAW_ELEMENT> drawElements = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtFrameDrawerTabPaper.GetDrawElement");

                // Checked before the cache test because updateGeometries needs Information to
                // rebuild anything.
                if (this.Information == null)
                {
                    InvalidOperationException exception = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // A rebuild happens only on first use or after Information or Scale changed, since
                // those are the only paths that leave a geometry null.
                bool isValidGeometries = this.isValidGeometries();
                if (!isValidGeometries)
                {
                    // 有効な描画情報がないので更新する
                    this.updateGeometries();
                }

                // 描画要素リストを作成
                drawElements = new List<DT_FRAME_DRAW_ELEMENT>();

                // 左、上ライン描画要素作成
                DT_FRAME_DRAW_ELEMENT drawElementDarkLine = new DT_FRAME_DRAW_ELEMENT();
                // The element holds the cached instance itself, shared with GetFrameGeometry,
                // until the next reset makes the builders create new geometry objects.
                drawElementDarkLine.Geometry = this.m_darkLineGeometry;
                // A 2-wide pen is centred on its path, so the builders' 1-unit inset from each
                // edge puts the stroke flush with that edge: a line at x 1 covers 0 to 2.
                drawElementDarkLine.Pen = new Pen(CDtFrameDrawerDefines.FRAME_SHADOW_PEN_COLOR_BRUSH, 2);
                // A transparent fill means only the strokes show, even though the figures' open
                // outlines enclose areas.
                drawElementDarkLine.Brush = Brushes.Transparent;
                // The list always holds exactly these two entries, shadow first and light second,
                // each with a new Pen on every call.
                drawElements.Add(drawElementDarkLine);

                // 右、下ライン描画要素作成
                DT_FRAME_DRAW_ELEMENT drawElementLightLine = new DT_FRAME_DRAW_ELEMENT();
                drawElementLightLine.Geometry = this.m_lightLineGeometry;
                drawElementLightLine.Pen = new Pen(CDtFrameDrawerDefines.FRAME_LIGHT_PEN_COLOR_BRUSH, 2);
                drawElementLightLine.Brush = Brushes.Transparent;
                drawElements.Add(drawElementLightLine);
            }
            finally
            {
                // Runs on success and on exceptions alike, logging either the finished list or
                // null.
                CDtDefines.LOGGER.LogFunctionEnd("CDtFrameDrawerTabPaper.GetDrawElement", "Return = {0}", drawElements);
            }

            return drawElements;
        }

        /// <summary>
        /// 枠描画ジオメトリを取得します
        /// </summary>
        /// <returns>ジオメトリ</returns>
        public Geometry GetFrameGeometry()
        {
            // Stays null if the Information check or a rebuild throws; that null is what the
            // finally block logs.
            GeometryGroup geometryGroup = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtFrameDrawerTabPaper.GetFrameGeometry");

                if (this.Information == null)
                {
                    InvalidOperationException exception = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Shares the lazy rebuild with GetDrawElement, so whichever of the two getters is
                // called first builds both geometries.
                bool isValidGeometries = this.isValidGeometries();
                if (!isValidGeometries)
                {
                    // 有効な描画情報がないので更新する
                    this.updateGeometries();
                }

                // 描画ジオメトリを作成
                geometryGroup = new GeometryGroup();
                // With Nonzero, any area enclosed by either figure counts as inside the combined
                // geometry.
                geometryGroup.FillRule = FillRule.Nonzero;
                // Shadow figure first and light figure second, the same order as GetDrawElement;
                // the children are the cached instances.
                geometryGroup.Children.Add(this.m_darkLineGeometry);
                geometryGroup.Children.Add(this.m_lightLineGeometry);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtFrameDrawerTabPaper.GetFrameGeometry", "Return = {0}", geometryGroup);
            }

            return geometryGroup;
        }
        
        /// <summary>
        /// 枠の厚さを取得します
        /// </summary>
        /// <returns></returns>
        public Thickness GetFrameThickness()
        {
            // A default Thickness is zero on all four sides; that is what gets logged if the
            // Information check throws.
            Thickness thickness = new Thickness();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtFrameDrawerTabPaper.GetFrameThickness");

                // Unlike the geometry getters this path does not touch the cache: it recomputes
                // from Information on every call.
                if (this.Information == null)
                {
                    InvalidOperationException exception = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // 厚さ算出データ作成
                CDtThicknessCalculationData data = CDtThicknessCalculationData.CreateFrom(this.Information);

                // 拡大を反映するため、作成した変数にスケール変換を行う
                data.Scale = this.Scale;

                // 厚さ算出データから寸法取得
                thickness = GetFrameThickness(data);
            }
            finally
            {
                // CreateFrom copies Information.Scale into the data, but the data's Scale is then
                // replaced by this drawer's Scale, so a drawer at Scale 2 doubles the tab width
                // even when Information.Scale is 1.
                CDtDefines.LOGGER.LogFunctionEnd("CDtFrameDrawerTabPaper.GetFrameThickness", "Return = {0}", thickness);
            }

            // 枠サイズを返します
            return thickness;
        }

        #region 一時的に復活

        /// <summary>
        /// 枠の厚さを取得します
        /// </summary>
        /// <returns></returns>
        public Thickness GetFrameThickness(CDtThicknessCalculationData i_data)
        {
            // Each accepted case below sets all four sides, exactly one of them non-zero; the zero
            // default is only logged when a check throws.
            Thickness thickness = new Thickness();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtFrameDrawerTabPaper.GetFrameThickness", "Argument1 = {0}", i_data);

                // Checked first because every later step reads the tab data and print settings
                // from this argument.
                if (i_data == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_data");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // タブ番号
                int tabNumber = CDtTabPaperUtility.GetTabNumber(i_data.ImageType);

                // タブ紙情報作成
                CDtTabInformation tabInformation = CDtTabPaperUtility.CreateTabInformation(tabNumber,
                                        i_data.PaperSize, i_data.PrintSettings.TabPaperFormat, i_data.PrintSettings.TabPaperOrder, i_data.PrintSettings.TabCustomData);

                // 枠の厚さ
                double frameThickness = tabInformation.Rectangle.Width * i_data.Scale;

                // 印刷設定
                DtPaperOrient paperOrient = i_data.PaperOrient;
                // Binding location comes from the print settings, while orientation and side come
                // from the data itself.
                DtBindingLocation bindingLocation = i_data.PrintSettings.BindingLocation;
                DtPaperSide paperSide = i_data.PaperSide;

                // Same case split as updateGeometries; keep both matched so the thickness side is
                // where the builders draw the tab. The tab rectangle's Width is the thickness in
                // both orientations. Example: a tab rectangle 20 wide at Scale 1.5 gives
                // frameThickness 30, and portrait with Right binding on the front side yields Left
                // 30, others 0.
                if (DtPaperOrient.Portrait.Equals(paperOrient)
                    && DtBindingLocation.Right.Equals(bindingLocation))
                {
                    // 縦左閉じ
                    if (DtPaperSide.Back.Equals(paperSide))
                    {
                        // Back side in portrait: the tab lies on the right, so only Right gets the
                        // thickness.
                        thickness.Left = 0.0;
                        thickness.Top = 0.0;
                        thickness.Right = frameThickness;
                        thickness.Bottom = 0.0;
                    }
                    else
                    {
                        // Any side other than Back is treated as the front, with the tab on the
                        // left.
                        thickness.Left = frameThickness;
                        thickness.Top = 0.0;
                        thickness.Right = 0.0;
                        thickness.Bottom = 0.0;
                    }
                }
                else if (DtPaperOrient.Landscape.Equals(paperOrient)
                    && DtBindingLocation.Up.Equals(bindingLocation))
                {
                    // 横上閉じ
                    if (DtPaperSide.Back.Equals(paperSide))
                    {
                        // Back side in landscape: the tab lies below the page, so only Bottom is
                        // non-zero.
                        thickness.Left = 0.0;
                        thickness.Top = 0.0;
                        thickness.Right = 0.0;
                        thickness.Bottom = frameThickness;
                    }
                    else
                    {
                        // Front (any non-Back side) in landscape: the tab lies above, so only Top
                        // is non-zero.
                        thickness.Left = 0.0;
                        thickness.Top = frameThickness;
                        thickness.Right = 0.0;
                        thickness.Bottom = 0.0;
                    }
                }
                else
                {
                    // 不正な状態の場合はエラー
                    InvalidOperationException exception = new InvalidOperationException("印刷設定が不正です");
                    // Every other orientation and binding pair ends here, for example portrait
                    // with Up binding or landscape with Right binding.
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
            }
            finally
            {
                // Logs the computed thickness, or the zero default when an exception is on its way
                // out.
                CDtDefines.LOGGER.LogFunctionEnd("CDtFrameDrawerTabPaper.GetFrameThickness", "Return = {0}", thickness);
            }

            // 枠サイズを返します
            return thickness;
        }

        #endregion

        /// <summary>
        /// ジオメトリが有効か否かを判定する
        /// </summary>
        /// <returns>true:ジオメトリあり</returns>
        private bool isValidGeometries()
        {
            bool isValid = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFrameDrawerTabPaper.isValidGeometries");

                // The result is true only when both geometries exist; if either one is null, both
                // are rebuilt together.
                if (this.m_lightLineGeometry != null)
                {
                    isValid = true;
                }

                if (isValid && this.m_darkLineGeometry == null)
                {
                    isValid = false;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFrameDrawerTabPaper.isValidGeometries", "Return = {0}", isValid);
            }

            return isValid;
        }
        
        /// <summary>
        /// 描画済みジオメトリをクリアする
        /// </summary>
        private void resetGeometries()
        {
            // Only clears the cache; the rebuild waits for the next GetDrawElement or
            // GetFrameGeometry call.
            this.m_darkLineGeometry = null;
            this.m_lightLineGeometry = null;
        }

        /// <summary>
        /// 描画用ジオメトリを更新する
        /// </summary>
        private void updateGeometries()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFrameDrawerTabPaper.updateGeometries");

                // 情報チェック
                if (this.Information == null)
                {
                    InvalidOperationException exception = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // 印刷設定を取得
                DtPaperOrient paperOrient = this.Information.PaperOrient;
                // These three values decide which builder runs, matching the case split in
                // GetFrameThickness(data).
                DtBindingLocation bindingLocation = this.Information.PrintSettings.BindingLocation;
                DtPaperSide paperSide = this.Information.PaperSide;

                // On the error branch the geometries stay null, so every later getter call retries
                // the dispatch and throws again until the settings change.
                if (DtPaperOrient.Portrait.Equals(paperOrient) 
                    && DtBindingLocation.Right.Equals(bindingLocation))
                {
                    // 縦左閉じ
                    if (DtPaperSide.Back.Equals(paperSide))
                    {
                        // Each builder sets both m_darkLineGeometry and m_lightLineGeometry, which
                        // is what isValidGeometries then requires.
                        this.updatePortraitBackGeometry();
                    }
                    else
                    {
                        // Every side value other than Back takes the front builder.
                        this.updatePortraitFrontGeometry();
                    }
                }
                else if (DtPaperOrient.Landscape.Equals(paperOrient)
                    && DtBindingLocation.Up.Equals(bindingLocation))
                {
                    // 横上閉じ
                    if (DtPaperSide.Back.Equals(paperSide))
                    {
                        // Landscape back side: the tab is traced above the page body.
                        this.updateLandscapeBackGeometry();
                    }
                    else
                    {
                        // Landscape front: the tab is traced below the page body.
                        this.updateLandscapeFrontGeometry();
                    }
                }
                else
                {
                    // 不正な状態の場合はエラー
                    InvalidOperationException exception = new InvalidOperationException("印刷設定が不正です");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
            }
            finally
            {
                // Logged even when the dispatch throws.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFrameDrawerTabPaper.updateGeometries");
            }
        }
        
        #region 描画ジオメトリ更新

        // 縦表面用
        private void updatePortraitFrontGeometry()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFrameDrawerTabPaper.updatePortraitFrontGeometry");

                // Guarded again because the builder reads Information directly for the tab number,
                // paper size and print settings.
                if (this.Information == null)
                {
                    InvalidOperationException exception = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                
                // タブ番号
                int tabNumber = CDtTabPaperUtility.GetTabNumber(this.Information.ImageType);
                
                // タブ紙情報作成
                CDtTabInformation tabInformation = CDtTabPaperUtility.CreateTabInformation(tabNumber,
                                        this.Information.PaperSize, this.Information.PrintSettings.TabPaperFormat, 
                                        this.Information.PrintSettings.TabPaperOrder, this.Information.PrintSettings.TabCustomData);

                // タブ紙外形（拡大）
                Rect tabRectangle = tabInformation.Rectangle;
                // The tab outline comes in unscaled units and is multiplied by Scale per
                // coordinate; a tab rectangle from (0,100) to (20,160) at Scale 1.5 becomes
                // (0,150) to (30,240).
                Point tabPicTopLeft = new Point(tabRectangle.Left * this.Scale, tabRectangle.Top * this.Scale);
                Point tabPicBottomRight = new Point(tabRectangle.Right * this.Scale, tabRectangle.Bottom * this.Scale);
                Rect tabExternalRect = new Rect(tabPicTopLeft, tabPicBottomRight);

                // タブ描画領域（拡大）
                Rect tabDrawingArea = tabInformation.DrawingArea;
                // The drawing area is scaled the same way, then made symmetric within the outline
                // by adjustSameSlope.
                Point tabDefPicTopLeft = new Point(tabDrawingArea.Left * this.Scale, tabDrawingArea.Top * this.Scale);
                Point tabDefPicBottomRight = new Point(tabDrawingArea.Right * this.Scale, tabDrawingArea.Bottom * this.Scale);
                Rect tabDefRect = new Rect(tabDefPicTopLeft, tabDefPicBottomRight);

                // 傾き調整
                tabDefRect = adjustSameSlope(tabExternalRect, tabDefRect);

                // ライン線幅
                double lineThickness = 1d;

                // ページ外形矩形
                Rect pageRectangle = this.Information.LayoutInformations[0].Rectangle;

                // 左上ライン点作成
                Point leftTopPoint = new Point(pageRectangle.Right - tabExternalRect.Width - lineThickness, lineThickness);
                // The vertical line between page body and tab lies at pageRectangle.Right minus
                // the scaled tab width; every point sits 1 unit inside the edge it traces.
                // Example: page right 600 and tab width 30 put that line at 570, traced at x 569
                // from y 1.
                Point topLeftBottomPoint = new Point(pageRectangle.Right - tabExternalRect.Width, leftTopPoint.Y);
                Point leftLeftStartPoint = new Point(leftTopPoint.X, tabExternalRect.Top + lineThickness);
                // The outer tab edge runs at tabExternalRect.Right - 1 between the adjusted
                // drawing area's top and bottom; the legs to and from it start at the outline's
                // top and bottom, so they run diagonally.
                Point tabDefRightBottomPoint = new Point(tabExternalRect.Right - lineThickness, tabDefRect.Top + lineThickness);
                Point tabDefRightTopPoint = new Point(tabDefRightBottomPoint.X, tabDefRect.Bottom - lineThickness);
                Point bottomLeftStartPoint = new Point(leftTopPoint.X, (tabExternalRect.Bottom - lineThickness));
                Point DarkleftbottomPoint = new Point(bottomLeftStartPoint.X, pageRectangle.Bottom - lineThickness);
                Point leftBottomDarkStartPoint = new Point(lineThickness, DarkleftbottomPoint.Y);
                // The light figure starts here, at the same x as the dark figure's end but one
                // unit lower, at the page bottom itself.
                Point DarkleftbottomDarkToPoint = new Point(leftBottomDarkStartPoint.X, leftBottomDarkStartPoint.Y + lineThickness);
                Point leftleftDarkStartPoint = new Point(leftBottomDarkStartPoint.X, leftTopPoint.Y);


                // セグメント作成
                LineSegment segment1 = new LineSegment(topLeftBottomPoint, true);
                LineSegment segment2 = new LineSegment(leftLeftStartPoint, true);
                LineSegment segment3 = new LineSegment(tabDefRightBottomPoint, true);
                LineSegment segment4 = new LineSegment(tabDefRightTopPoint, true);
                LineSegment DarkLinesegment5 = new LineSegment(bottomLeftStartPoint, true);
                LineSegment DarkLinesegment6 = new LineSegment(DarkleftbottomPoint, true);
                LineSegment DarkLinesegment7 = new LineSegment(leftBottomDarkStartPoint, true);
                LineSegment DarkLinesegment8 = new LineSegment(leftleftDarkStartPoint, true);
                

                // Dark figure: down the body/tab line to the outline top, diagonally out to the
                // outer tab edge, along it, diagonally back, down to the page bottom and left
                // along it to x 1.
                PathFigure pathFigureDarkLine = new PathFigure();
                pathFigureDarkLine.StartPoint = leftTopPoint;
                pathFigureDarkLine.Segments.Add(segment2);
                pathFigureDarkLine.Segments.Add(segment3);
                pathFigureDarkLine.Segments.Add(segment4);
                pathFigureDarkLine.Segments.Add(DarkLinesegment5);
                pathFigureDarkLine.Segments.Add(DarkLinesegment6);
                pathFigureDarkLine.Segments.Add(DarkLinesegment7);

                PathFigureCollection pathFigureCollectionDark = new PathFigureCollection();
                pathFigureCollectionDark.Add(pathFigureDarkLine);
                
                // Built before the light geometry; both come from points computed in this one
                // call, so they always match the same Information and Scale.
                this.m_darkLineGeometry = new PathGeometry(pathFigureCollectionDark);
                
                // Light figure: up the left edge from the page bottom to y 1, then right along the
                // top to the body/tab line; PathFigure is open by default, so no closing segment
                // is drawn.
                PathFigure pathFigureLightLine = new PathFigure();
                pathFigureLightLine.StartPoint = DarkleftbottomDarkToPoint;
                pathFigureLightLine.Segments.Add(DarkLinesegment8);
                pathFigureLightLine.Segments.Add(segment1);
                
                PathFigureCollection pathFigureCollection = new PathFigureCollection();
                pathFigureCollection.Add(pathFigureLightLine);

                // ジオメトリ作成
                
                this.m_lightLineGeometry = new PathGeometry(pathFigureCollection);

            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFrameDrawerTabPaper.updatePortraitFrontGeometry");
            }
        }

        // 縦裏面用
        private void updatePortraitBackGeometry()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFrameDrawerTabPaper.updatePortraitBackGeometry");

                // Guarded again because the builder reads Information directly.
                if (this.Information == null)
                {
                    InvalidOperationException exception = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                
                // タブ番号
                int tabNumber = CDtTabPaperUtility.GetTabNumber(this.Information.ImageType);

                // タブ紙情報作成
                CDtTabInformation tabInformation = CDtTabPaperUtility.CreateTabInformation(tabNumber,
                                        this.Information.PaperSize, this.Information.PrintSettings.TabPaperFormat,
                                        this.Information.PrintSettings.TabPaperOrder, this.Information.PrintSettings.TabCustomData);

                // タブ紙外形（拡大）
                Rect tabRectangle = tabInformation.Rectangle;
                // Same scaling as the front builder, so the same tab rectangle produces the same
                // scaled outline on both sides.
                Point tabPicTopLeft = new Point(tabRectangle.Left * this.Scale, tabRectangle.Top * this.Scale);
                Point tabPicBottomRight = new Point(tabRectangle.Right * this.Scale, tabRectangle.Bottom * this.Scale);
                Rect tabExternalRect = new Rect(tabPicTopLeft, tabPicBottomRight);

                // タブ描画領域（拡大）
                Rect tabDrawingArea = tabInformation.DrawingArea;
                Point tabDefPicTopLeft = new Point(tabDrawingArea.Left * this.Scale, tabDrawingArea.Top * this.Scale);
                Point tabDefPicBottomRight = new Point(tabDrawingArea.Right * this.Scale, tabDrawingArea.Bottom * this.Scale);
                Rect tabDefRect = new Rect(tabDefPicTopLeft, tabDefPicBottomRight);

                // 傾き調整
                tabDefRect = adjustSameSlope(tabExternalRect, tabDefRect);

                // ライン線幅
                double lineThickness = 1d;

                // ページ外形矩形
                Rect pageRectangle = this.Information.LayoutInformations[0].Rectangle;

                // 左上ライン点作成
                Point leftTopPoint = new Point(pageRectangle.Right + tabExternalRect.Width - lineThickness, lineThickness);
                // On the back the tab is on the left and the body's right edge lies at
                // pageRectangle.Right plus the tab width; page right 570 with tab width 30 puts
                // the traced line at x 599.
                Point leftTopDarkPoint = new Point(leftTopPoint.X + lineThickness, leftTopPoint.Y);
                Point leftLeftStartPoint = new Point(leftTopPoint.X,pageRectangle.Bottom - lineThickness);
                // The dark figure's bottom edge stops at x tab width + 1, one unit inside the
                // body/tab line.
                Point tabDefRightBottomPoint = new Point(tabExternalRect.Width + lineThickness, leftLeftStartPoint.Y);
                // The light figure begins here, at that x and one unit lower than where the dark
                // figure ends.
                Point tabDefLeftTopPoint = new Point(tabDefRightBottomPoint.X, tabDefRightBottomPoint.Y + lineThickness);
                Point tabDefBottomRightPoint = new Point(tabDefRightBottomPoint.X, tabExternalRect.Bottom - lineThickness);
                // The outer tab edge is drawn at page left + 1 over the adjusted drawing area; the
                // second point's y is tabDef.Bottom - 1 - tabDef.Height, that is tabDef.Top - 1,
                // so an area from 150 to 240 is traced from y 239 up to 149.
                Point leftleftDarkStartPoint = new Point(pageRectangle.Left + lineThickness, tabDefRect.Bottom - lineThickness);
                Point leftleftDarkToPoint = new Point(leftleftDarkStartPoint.X, leftleftDarkStartPoint.Y - tabDefRect.Height);
                Point topRightStartPoint = new Point(tabDefBottomRightPoint.X, (tabExternalRect.Top + lineThickness));
                Point topRightEndPoint = new Point(topRightStartPoint.X , leftTopPoint.Y );

                // セグメント作成
                LineSegment segment1 = new LineSegment(leftTopDarkPoint, true);
                LineSegment segment2 = new LineSegment(leftLeftStartPoint, true);
                LineSegment segment3 = new LineSegment(tabDefRightBottomPoint, true);
                LineSegment segment5 = new LineSegment(tabDefBottomRightPoint, true);
                LineSegment segment6 = new LineSegment(leftleftDarkStartPoint, true);
                LineSegment segment7 = new LineSegment(leftleftDarkToPoint, true);
                LineSegment segment8 = new LineSegment(topRightStartPoint, true);
                LineSegment segment9 = new LineSegment(topRightEndPoint, true);

                // Dark figure: down the right edge from y 1 to the page bottom, then left along
                // the bottom to the body/tab line.
                PathFigure pathFigureDarkLine = new PathFigure();
                pathFigureDarkLine.StartPoint = leftTopPoint;
                pathFigureDarkLine.Segments.Add(segment2);
                pathFigureDarkLine.Segments.Add(segment3);

                PathFigureCollection pathFigureCollectionDarkLine = new PathFigureCollection();
                pathFigureCollectionDarkLine.Add(pathFigureDarkLine);

                m_darkLineGeometry = new PathGeometry(pathFigureCollectionDarkLine);
                
                // Light figure: up the body/tab line to the outline bottom, diagonally to the
                // outer edge, up it, diagonally back to the outline top, up to y 1, then right
                // along the top to one unit past the dark figure's start.
                PathFigure pathFigureLightLine = new PathFigure();
                pathFigureLightLine.StartPoint = tabDefLeftTopPoint;
                pathFigureLightLine.Segments.Add(segment5);
                pathFigureLightLine.Segments.Add(segment6);
                pathFigureLightLine.Segments.Add(segment7);
                pathFigureLightLine.Segments.Add(segment8);
                pathFigureLightLine.Segments.Add(segment9);
                pathFigureLightLine.Segments.Add(segment1);


                PathFigureCollection pathFigureCollection = new PathFigureCollection();
                pathFigureCollection.Add(pathFigureLightLine);

                // ジオメトリ作成
                
                this.m_lightLineGeometry = new PathGeometry(pathFigureCollection);

            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFrameDrawerTabPaper.updatePortraitBackGeometry");
            }
        }

        // 横表面用
        private void updateLandscapeFrontGeometry()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFrameDrawerTabPaper.updateLandscapeFrontGeometry");

                // Guarded again because the builder reads Information directly.
                if (this.Information == null)
                {
                    InvalidOperationException exception = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // タブ番号
                int tabNumber = CDtTabPaperUtility.GetTabNumber(this.Information.ImageType);

                // タブ紙情報作成
                CDtTabInformation tabInformation = CDtTabPaperUtility.CreateTabInformation(tabNumber,
                                        this.Information.PaperSize, this.Information.PrintSettings.TabPaperFormat,
                                        this.Information.PrintSettings.TabPaperOrder, this.Information.PrintSettings.TabCustomData);

                // タブ紙外形（拡大）
                Rect tabRectangle = tabInformation.Rectangle;
                // Same scaling as the portrait builders; here the outline's Top and Bottom
                // describe positions along the page's bottom edge.
                Point tabPicTopLeft = new Point(tabRectangle.Left * this.Scale, tabRectangle.Top * this.Scale);
                Point tabPicBottomRight = new Point(tabRectangle.Right * this.Scale, tabRectangle.Bottom * this.Scale);
                Rect tabExternalRect = new Rect(tabPicTopLeft, tabPicBottomRight);

                // タブ描画領域（拡大）
                Rect tabDrawingArea = tabInformation.DrawingArea;
                Point tabDefPicTopLeft = new Point(tabDrawingArea.Left * this.Scale, tabDrawingArea.Top * this.Scale);
                Point tabDefPicBottomRight = new Point(tabDrawingArea.Right * this.Scale, tabDrawingArea.Bottom * this.Scale);
                Rect tabDefRect = new Rect(tabDefPicTopLeft, tabDefPicBottomRight);

                // 傾き調整
                tabDefRect = adjustSameSlope(tabExternalRect, tabDefRect);

                // ライン線幅
                double lineThickness = 1d;

                // ページ外形矩形
                Rect pageRectangle = this.Information.LayoutInformations[0].Rectangle;

                // 左上ライン点作成
                Point leftTopPoint = new Point(lineThickness, lineThickness);
                // The light figure starts at x 0 rather than 1, so its stroke begins at the left
                // edge of the top line.
                Point leftTopDarkPoint = new Point(leftTopPoint.X - lineThickness, leftTopPoint.Y);
                Point topLeftRightPoint = new Point(pageRectangle.Right - lineThickness, leftTopPoint.Y);
                // The tab hangs below the page body, whose bottom line lies at
                // pageRectangle.Bottom minus the tab width; page bottom 600 with tab width 30
                // gives y 569 after the 1-unit inset.
                Point topRightBottomPoint = new Point(topLeftRightPoint.X, pageRectangle.Bottom - tabExternalRect.Width - lineThickness);
                Point rightRighttopLightStartPoint = new Point(topRightBottomPoint.X, topRightBottomPoint.Y + lineThickness);
                // Tab positions are mirrored into x as pageRectangle.Right minus the value, so a
                // larger Top lies further left and the dark path runs from right to left along the
                // tab.
                Point topDarkLeftPoint = new Point(pageRectangle.Right - tabExternalRect.Top - lineThickness, topRightBottomPoint.Y);
                // The adjusted drawing area forms the outer tab edge at y page bottom - 1; its top
                // maps to the right end and its bottom to the left end.
                Point tabDefCenterTopPoint = new Point(pageRectangle.Right - tabDefRect.Top - lineThickness, topDarkLeftPoint.Y + tabExternalRect.Width);
                Point tabDefCenterBottomPoint = new Point(pageRectangle.Right - tabDefRect.Bottom + lineThickness, tabDefCenterTopPoint.Y);
                // Clamped at zero so the left end of the tab outline never goes past the page's
                // left edge; right 800 with outline bottom 830 gives 0 and x 1, outline bottom 500
                // gives 300 and x 301.
                double difference = Math.Max(pageRectangle.Right - tabExternalRect.Bottom, 0d);
                Point topLeftEndPoint = new Point(difference + lineThickness, topDarkLeftPoint.Y);
                Point topRightTopEndPoint = new Point(leftTopPoint.X, topLeftEndPoint.Y);

                // セグメント作成
                LineSegment dark_segment1 = new LineSegment(leftTopPoint, true);
                LineSegment dark_segment2 = new LineSegment(topLeftRightPoint, true);
                LineSegment light_segment3 = new LineSegment(rightRighttopLightStartPoint, true);
                LineSegment dark_segment4 = new LineSegment(topDarkLeftPoint, true);
                LineSegment dark_segment5 = new LineSegment(tabDefCenterTopPoint, true);
                LineSegment dark_segment6 = new LineSegment(tabDefCenterBottomPoint, true);
                LineSegment dark_segment7 = new LineSegment(topLeftEndPoint, true);
                LineSegment dark_segment8 = new LineSegment(topRightTopEndPoint, true);

                // Dark figure: from the right end of the body's bottom line, leftward around the
                // tab outline, on to the left edge and up to (1, 1).
                PathFigure pathFigureDarkLine = new PathFigure();
                pathFigureDarkLine.StartPoint = topRightBottomPoint;
                pathFigureDarkLine.Segments.Add(dark_segment4);
                pathFigureDarkLine.Segments.Add(dark_segment5);
                pathFigureDarkLine.Segments.Add(dark_segment6);
                pathFigureDarkLine.Segments.Add(dark_segment7);
                pathFigureDarkLine.Segments.Add(dark_segment8);
                pathFigureDarkLine.Segments.Add(dark_segment1);

                PathFigureCollection pathFigureCollectionDark = new PathFigureCollection();
                pathFigureCollectionDark.Add(pathFigureDarkLine);

                this.m_darkLineGeometry = new PathGeometry(pathFigureCollectionDark);
                
                // Light figure: along the top from x 0 to the right edge, then down it to one unit
                // below the dark figure's start.
                PathFigure pathFigureLightLine = new PathFigure();
                pathFigureLightLine.StartPoint = leftTopDarkPoint;
                pathFigureLightLine.Segments.Add(dark_segment2);
                pathFigureLightLine.Segments.Add(light_segment3);

                PathFigureCollection pathFigureCollection = new PathFigureCollection();
                pathFigureCollection.Add(pathFigureLightLine);

                // ジオメトリ作成
                m_lightLineGeometry = new PathGeometry(pathFigureCollection);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFrameDrawerTabPaper.updateLandscapeFrontGeometry");
            }
        }

        // 横裏面用
        private void updateLandscapeBackGeometry()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFrameDrawerTabPaper.updateLandscapeBackGeometry");

                // Guarded again because the builder reads Information directly.
                if (this.Information == null)
                {
                    InvalidOperationException exception = new InvalidOperationException("描画情報がありません");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // タブ番号
                int tabNumber = CDtTabPaperUtility.GetTabNumber(this.Information.ImageType);

                // タブ紙情報作成
                CDtTabInformation tabInformation = CDtTabPaperUtility.CreateTabInformation(tabNumber,
                                        this.Information.PaperSize, this.Information.PrintSettings.TabPaperFormat,
                                        this.Information.PrintSettings.TabPaperOrder, this.Information.PrintSettings.TabCustomData);

                // タブ紙外形（拡大）
                Rect tabRectangle = tabInformation.Rectangle;
                // Same scaling as the other builders, with Top and Bottom again mirrored into x
                // further down.
                Point tabPicTopLeft = new Point(tabRectangle.Left * this.Scale, tabRectangle.Top * this.Scale);
                Point tabPicBottomRight = new Point(tabRectangle.Right * this.Scale, tabRectangle.Bottom * this.Scale);
                Rect tabExternalRect = new Rect(tabPicTopLeft, tabPicBottomRight);

                // タブ描画領域（拡大）
                Rect tabDrawingArea = tabInformation.DrawingArea;
                Point tabDefPicTopLeft = new Point(tabDrawingArea.Left * this.Scale, tabDrawingArea.Top * this.Scale);
                Point tabDefPicBottomRight = new Point(tabDrawingArea.Right * this.Scale, tabDrawingArea.Bottom * this.Scale);
                Rect tabDefRect = new Rect(tabDefPicTopLeft, tabDefPicBottomRight);

                // 傾き調整
                tabDefRect = adjustSameSlope(tabExternalRect, tabDefRect);

                // ライン線幅
                double lineThickness = 1d;

                // ページ外形矩形
                Rect pageRectangle = this.Information.LayoutInformations[0].Rectangle;

                // 左上ライン点作成
                Point topDarkLeftTopPoint = new Point(lineThickness, tabExternalRect.Width + lineThickness);
                // The tab sits above the body: the body's top line is at y tab width + 1 and its
                // bottom at pageRectangle.Bottom + tab width - 1, so tab 30 and page bottom 570
                // give y 31 and 599.
                Point topDarkRightTopPoint = new Point(topDarkLeftTopPoint.X - lineThickness, topDarkLeftTopPoint.Y);
                // Same clamp as the landscape front builder, keeping the tab outline's left end at
                // or right of x 1.
                double difference = Math.Max(pageRectangle.Right - tabExternalRect.Bottom, 0d);
                Point topDarkLeftTopPointEnd = new Point(difference + lineThickness, topDarkLeftTopPoint.Y);
                // The outer tab edge runs along y 1, spanning the mirrored drawing area from
                // pageRectangle.Right - tabDef.Bottom + 1 to pageRectangle.Right - tabDef.Top - 1.
                Point topRightBottomPoint = new Point(pageRectangle.Right - tabDefRect.Bottom + lineThickness, lineThickness);
                Point topDarkLeftBottomPoint = new Point(pageRectangle.Right - tabDefRect.Top - lineThickness, topRightBottomPoint.Y);
                Point topLeftTopPoint = new Point(pageRectangle.Right - tabExternalRect.Top - lineThickness, topDarkLeftTopPointEnd.Y);
                Point rightTopRightTopPoint = new Point(pageRectangle.Right - lineThickness, topLeftTopPoint.Y);
                Point rightRightBottomPoint = new Point(rightTopRightTopPoint.X, (pageRectangle.Bottom + tabExternalRect.Width - lineThickness));
                Point rightTopRightTopPointEnd = new Point(rightRightBottomPoint.X, rightRightBottomPoint.Y + lineThickness);
                Point rightBottomPoint = new Point(topDarkLeftTopPoint.X, rightRightBottomPoint.Y);


                // セグメント作成
                LineSegment dark_teiten = new LineSegment(topDarkLeftTopPoint, true);
                LineSegment dark_segment1 = new LineSegment(topDarkLeftTopPointEnd, true);
                LineSegment dark_segment2 = new LineSegment(topRightBottomPoint, true);
                LineSegment dark_segment3 = new LineSegment(topDarkLeftBottomPoint, true);
                LineSegment dark_segment4 = new LineSegment(topLeftTopPoint, true);
                LineSegment dark_segment5 = new LineSegment(rightTopRightTopPoint, true);
                LineSegment light_segment6 = new LineSegment(rightTopRightTopPointEnd, true);
                LineSegment dark_segment7 = new LineSegment(rightBottomPoint, true);

                // Dark figure: from the bottom-right corner left along the bottom to x 1, then up
                // the left edge to the body's top line.
                PathFigure pathFigureDarkLine = new PathFigure();
                pathFigureDarkLine.StartPoint = rightRightBottomPoint;
                pathFigureDarkLine.Segments.Add(dark_segment7);
                pathFigureDarkLine.Segments.Add(dark_teiten);

                PathFigureCollection pathFigureCollectionDark = new PathFigureCollection();
                pathFigureCollectionDark.Add(pathFigureDarkLine);

                m_darkLineGeometry = new PathGeometry(pathFigureCollectionDark);
                               
                // Light figure: from x 0 along the body top to the tab, around the tab outline at
                // y 1, on to the right edge and down to one unit below the dark figure's start.
                PathFigure pathFigureLightLine = new PathFigure();
                pathFigureLightLine.StartPoint = topDarkRightTopPoint;
                pathFigureLightLine.Segments.Add(dark_segment1);
                pathFigureLightLine.Segments.Add(dark_segment2);
                pathFigureLightLine.Segments.Add(dark_segment3);
                pathFigureLightLine.Segments.Add(dark_segment4);
                pathFigureLightLine.Segments.Add(dark_segment5);
                pathFigureLightLine.Segments.Add(light_segment6);

                PathFigureCollection pathFigureCollection = new PathFigureCollection();
                pathFigureCollection.Add(pathFigureLightLine);

                // ジオメトリ作成
                this.m_lightLineGeometry = new PathGeometry(pathFigureCollection);

            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFrameDrawerTabPaper.updateLandscapeBackGeometry");
            }
        }

        #endregion

        #region タブ描画領域の傾き調整

        /// <summary>
        /// タブ描画領域の傾きをタブ外形と同じ傾きにする
        /// </summary>
        /// <param name="i_tabRectangle">タブ外形</param>
        /// <param name="i_tabDrawingArea">タブ描画領域</param>
        /// <returns></returns>
        private static Rect adjustSameSlope(Rect i_tabRectangle, Rect i_tabDrawingArea)
        {
            // Returned as Rect.Empty only through the log when the computation throws.
            Rect result = Rect.Empty;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFrameDrawerTabPaper.adjustSameSlope",
                                                        "Argument1 = {0} : Argument2 = {1}", i_tabRectangle, i_tabDrawingArea);

                // These are the gaps between the drawing area and the outline at top and bottom.
                double topGap = i_tabDrawingArea.Top - i_tabRectangle.Top;
                double bottomGap = i_tabRectangle.Bottom - i_tabDrawingArea.Bottom;

                // The smaller gap is applied on both sides, centring the result and giving both
                // diagonal legs the same slope. Outline 150 to 240 with area 160 to 228 gives gaps
                // 10 and 12, offset 10, and a result from 160 to 230.
                double offset = Math.Min(topGap, bottomGap);

                double top = i_tabRectangle.Y + offset;
                double height = i_tabRectangle.Height - (offset * 2.0);

                // X and Width come from the drawing area unchanged; an offset over half the
                // outline height gives a negative height, which the Rect constructor rejects with
                // ArgumentException.
                result = new Rect(i_tabDrawingArea.X, top, i_tabDrawingArea.Width, height);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFrameDrawerTabPaper.adjustSameSlope", "Return = {0}", result);
            }

            return result;
        }
         

        #endregion
    }
}
