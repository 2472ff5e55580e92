/*
 * Lays out a WPF manuscript view in which pages are stacked vertically but only the current page
 * is drawn, on one canvas. Each page gets a page space: its height from crop box, rotation, zoom
 * and margins, at least the viewport height. That value is stored on the page's view model. The
 * inner panel's extent is the sum of all page spaces, and the canvas is pushed into place by
 * margins equal to the spaces of the pages before and after the current one. Scroll offsets are
 * mapped to a page, and the current page is switched when an offset crosses a page border. A
 * centering ratio captured before zoom or size changes is reapplied afterwards, and a first-call
 * flag decides between placing the view at the page start and restoring that ratio.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.View
{
    /// <summary>
    /// 原稿ワークペイン用のレイアウター
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class CDtManuscriptWorkPaneLayouter : CDtViewModelBase
    {
        #region フィールド変数

        /// <summary>
        /// CPageViewModelのDataフィールドに追加するキーです
        /// このディクショナリのValueはCDtManuscriptWorkPanePageViewModelのはずです
        /// </summary>
        public const string MANUSCRIPT_WORKPANE_DATA = "MANUSCRIPT_WORKPANE_DATA";

        /// <summary>
        /// Added to the laid-out page height in getInnerPanelWidth and to the page width in
        /// calculateScrollRangePerPage when deciding whether scroll bars are expected.
        /// </summary>
        private readonly int m_scrollBarPreviewPoint = 36;
        /// <summary>
        /// Filled with the runtime type name by the constructor and used only as the prefix of
        /// logged function names.
        /// </summary>
        private string m_className = string.Empty;
        /// <summary>ワークペインがロードされているかどうか</summary>
        private bool m_isLoaded = false;
        /// <summary>スクロール位置指定で固定用のフラグ</summary>
        private bool m_scrollToSpecificationFirstCall = true;
        /// <summary>
        /// Raised only inside changeCurrentPageWhileKeepScroll, around the page switch. While it is
        /// true, scrollToSpecification returns before restoring the centering ratio, and
        /// ChangeByCurrentPageIndex does not rearm the first-call placement.
        /// </summary>
        private bool m_isSkipScrollToSpecification = false;
        /// <summary>画像マージン</summary>
        private Thickness _imageMargin;

        /// <summary>原稿ワークペインにおけるズーム表示をする際の比率</summary>
        private Point m_centeringRatio = new Point();

        /// <summary>
        /// Backing fields for OriginalPageWidth and OriginalPageHeight. Their setters assign
        /// directly and raise no change notification, unlike the image size fields below.
        /// </summary>
        private double _originalPageWidth;
        private double _originalPageHeight;
        /// <summary>
        /// Pixel size of the bitmap given to SetLayoutPageSize, rescaled by ChangeLayoutPageScale.
        /// It is compared with ManuscriptPageBounds to decide whether the image must be offset on
        /// the canvas.
        /// </summary>
        private double _imageWidth;
        private double _imageHeight;

        /// <summary>
        /// Offset of the page image inside the canvas. It is (0,0) unless the image and the
        /// manuscript bounds differ in size by at least one pixel.
        /// </summary>
        private Point _imageOffset;
        /// <summary>
        /// Rectangle of the manuscript page inside the laid-out image. It drives the canvas size,
        /// the centering margins and the scroll-to-page placement.
        /// </summary>
        private Rect _manuscriptPageBounds;
        /// <summary>
        /// Shared status supplying the document, its pages, the current page index, the zoom and
        /// the zoom mode. Almost every computation reads it, so the parameterless constructor alone
        /// leaves the layouter unusable.
        /// </summary>
        private CDtCommonStatusViewModel m_commonStatusViewModel;
        /// <summary>
        /// Cache for GetTotalPageSpace: the total is reused while it is non-zero and the zoom
        /// equals the zoom it was computed at. ChangeByCurrentPageIndex clears the zoom here to
        /// force a recount.
        /// </summary>
        private double m_zoomForTotalPageSpaceCalculation;
        private double m_totalPageSpace;

        /// <summary>ワークペインのScrollViewer</summary>
        private CDtWorkPaneScrollViewer m_workPaneScrollViewer;
        /// <summary>ワークペインのCanvas</summary>
        private Canvas m_workPaneCanvas;
        /// <summary>WPF用のInnerPanel</summary>
        private CDtInnerPanel m_innerPanel;
        /// <summary>注釈用のAdornerDecorator</summary>
        private AdornerDecorator m_ADLayer;
        #endregion

        #region プロパティ

        /// <summary>ワークペインのScrollViewer</summary>
        public CDtWorkPaneScrollViewer WorkPaneScrollViewer
        {
            get { return m_workPaneScrollViewer; }
        }

        /// <summary>ワークペインのCanvas</summary>
        public Canvas WorkPaneCanvas
        {
            get { return m_workPaneCanvas; }
        }

        /// <summary>WPF用のInnerPanel</summary>
        public CDtInnerPanel InnerPanel
        {
            get { return m_innerPanel; }
        }

        /// <summary>注釈用のAdornerDecorator</summary>
        public AdornerDecorator ADLayer
        {
            get { return m_ADLayer; }
        }

        /// <summary>画像マージン</summary>
        public Thickness ImageMargin
        {
            get
            {
                // In full-screen mode the margin is forced to zero, so every size, page space and
                // centering computation that reads ImageMargin drops the margin too.
                if (IsFullScreenMode == true)
                {
                    return new Thickness(0.0);
                }
                else
                {
                    return _imageMargin;
                }
            }
        }

        /// <summary>元の幅（コード側でフィールド値を置き換え、変更通知は送らない）</summary>
        public double OriginalPageWidth
        {
            get
            {
                return _originalPageWidth;
            }
            set
            {
                _originalPageWidth = value;
            }
        }

        /// <summary>元の高さ（コード側でフィールド値を置き換え、変更通知は送らない）</summary>
        public double OriginalPageHeight
        {
            get
            {
                return _originalPageHeight;
            }
            set
            {
                _originalPageHeight = value;
            }
        }

        /// <summary>画像の幅</summary>
        public double ImageWidth
        {
            get
            {
                return _imageWidth;
            }
            private set
            {
                _imageWidth = value;
                // Notifies bindings on every assignment, including the in-place multiplication
                // done by ChangeLayoutPageScale.
                this.NotifyPropertyChanged("ImageWidth");
            }
        }

        /// <summary>画像の高さ</summary>
        public double ImageHeight
        {
            get
            {
                return _imageHeight;
            }
            private set
            {
                _imageHeight = value;
                this.NotifyPropertyChanged("ImageHeight");
            }
        }

        /// <summary>ScrollViewerの幅</summary>
        public double ScrollViewerWidth { get; set; }

        /// <summary>ScrollViewerの高さ</summary>
        public double ScrollViewerHeight { get; set; }

        /// <summary>全画面表示用フラグ（falseはウィンドウ表示）</summary>
        public bool IsFullScreenMode { get; set; }

        /// <summary>垂直スクロールバーの幅</summary>
        private double CurrentVerticalScrollBarWidth
        {
            get
            {
                // Full-screen mode hides scroll bars (see changeScrollBarVisibility), so no width
                // is reserved for the vertical bar there.
                return IsFullScreenMode ? 0.0 : SystemParameters.VerticalScrollBarWidth;
            }
        }

        /// <summary>スティッキーノートページに対してページ全体で背景を伸縮させる機能を使う</summary>
        public bool UseStickyNotePageBounds { get; set; }

        /// <summary>メインスクリーンにイメージを表示する際のスケール値計算の基になったイメージのサイズ</summary>
        public Size LayoutBaseSize { get; private set; }

        /// <summary>メインスクリーンにイメージを表示する際のスケール値計算の基になったスケール値</summary>
        public double LayoutBaseScale { get; private set; }

        /// <summary>画像の配置位置</summary>
        public Point ImageOffset
        {
            get
            {
                return _imageOffset;
            }
            private set
            {
                _imageOffset = value;
                this.NotifyPropertyChanged("ImageOffset");
            }
        }

        /// <summary>原稿ページ座標位置</summary>
        public Rect ManuscriptPageBounds
        {
            get
            {
                return _manuscriptPageBounds;
            }
            private set
            {
                _manuscriptPageBounds = value;
                this.NotifyPropertyChanged("ManuscriptPageBounds");
            }
        }

        /// <summary>スティッキーノートを含めたページでの原稿ページ画像の表示位置</summary>
        public Point StickyNotePageImageLocation { get; set; }

        /// <summary>
        /// スクロール設定を行うかを返します
        /// </summary>
        public bool IsSkipScrollToSpecification
        {
            get
            {
                // True only while changeCurrentPageWhileKeepScroll is switching pages, so a caller
                // can tell a page change caused by scrolling from one requested elsewhere.
                return m_isSkipScrollToSpecification;
            }
        }

        /// <summary>
        /// 非同期実行中かを返します
        /// </summary>
        public bool IsAsynCreateImage { get; private set; }

        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtManuscriptWorkPaneLayouter()
        {
            // Computed before logging so both log entries carry the concrete type name. The
            // chained constructor relies on this field already being set.
            m_className = this.GetType().Name;

            try
            {
                // The try/finally only guarantees the end entry is logged; the constructor does no
                // other work.
                CDtDefines.Logger.LogFunctionStart(m_className + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(m_className + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        ///<param name="i_commonStatusViewModel">共通情報</param>
        /// <param name="i_imageMargin">画像マージン</param>
        public CDtManuscriptWorkPaneLayouter(CDtCommonStatusViewModel i_commonStatusViewModel, Thickness i_imageMargin)
            : this()
        {
            // Runs after the parameterless constructor, so m_className is already available for
            // the log entry.
            CDtDefines.Logger.LogFunctionStart(m_className + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_commonStatusViewModel);

            _imageMargin = i_imageMargin;
            // Without this status object, page spaces, zoom and current page cannot be read, so
            // the layout methods require this constructor.
            m_commonStatusViewModel = i_commonStatusViewModel;

            CDtDefines.Logger.LogFunctionEnd(m_className + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #region Review指摘事項以外の新規メソッド
        /// <summary>
        /// 再レイアウト
        /// </summary>
        public void InitializeLayout()
        {
            // Controls are attached only by Initialize; every layout step dereferences them, so an
            // early call is rejected here rather than failing with a null reference later.
            if (m_isLoaded == false)
            {
                throw new InvalidOperationException("Initializeメソッドを呼び出し後でないと機能しません");
            }
            // Rearms the first-call placement so the coming scrollToSpecification puts the view at
            // the start of the current page instead of restoring an old ratio.
            m_scrollToSpecificationFirstCall = true;

            // 必要値取得
            IList<double> pageSpaces = this.getPageSpaces();

            // Zoom設定前状態取得
            this.updateCenteringRatio(pageSpaces);

            // ワークペインのスケール値を設定し、スクロールをスペックする位置までスクロール実施。
            this.setWorkPaneScale(m_centeringRatio, pageSpaces, true);

            // サイズをセット
            this.calculateViewInfo(pageSpaces, true);
        }

        #endregion

        #region public メソッド実装

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="i_controls">レイアウトに必要なワークペインのコントロール群</param>
        public void Initialize(CDtManuscriptWorkPaneViewControls i_controls)
        {
            // Stores the scroll viewer, canvas, inner panel and adorner layer that all other
            // layout methods use, then marks the layouter as loaded. Repeated calls simply replace
            // the controls.
            if (i_controls == null)
            {
                throw new ArgumentNullException("i_controls");
            }

            // 初期化
            m_workPaneScrollViewer = i_controls.WorkPaneScrollViewer;
            m_workPaneCanvas = i_controls.WorkPaneCanvas;
            m_innerPanel = i_controls.InnerPanel;
            m_ADLayer = i_controls.ADLayer;

            // Checked by InitializeLayout, ChangeByZoom, ChangeByPages and setWorkPaneScale, and
            // by AdjustInPage and AdjustIntegerPosition, which return the offset unchanged until
            // it is set.
            m_isLoaded = true;
        }

        /// <summary>
        /// 垂直スクロールバー位置が変化した時の処理
        /// </summary>
        public void ScrollChangedHandler()
        {
            // 必要値取得
            IList<double> pageSpaces = this.getPageSpaces();

            // スケール値を調整するごとにズーム調整前のズーム、スクロール位置関係を取得しておく。
            this.updateCenteringRatio(pageSpaces);
        }

        /// <summary>
        /// サイズ変更ハンドラ
        /// </summary>
        public void SizeChangedHandler()
        {
            // Rearming the first-call flag means a resize puts the view back at the start of the
            // current page rather than restoring the captured centering ratio.
            m_scrollToSpecificationFirstCall = true;

            // 必要値取得
            IList<double> pageSpaces = this.getPageSpaces();
            // Only scale and canvas margins are refreshed here; the canvas size and adorner layer
            // are left to the other change handlers.
            this.setWorkPaneScale(m_centeringRatio, pageSpaces, true);
        }

        /// <summary>
        /// スクロール位置変更後の移動に必要なページ位置を取得する
        /// </summary>
        /// <param name="i_desiredOffset">スクロール位置</param>
        /// <returns>上、左フレームを基準としたページ位置</returns>
        internal double GetPagePosition(double i_desiredOffset)
        {
            // The flag reads true only while this call runs. GetPagePosition passes special
            // scrolling, so page-fit mode uses border arithmetic instead of stepping a page.
            IsAsynCreateImage = true;
            double result = this._getScrollPosition(i_desiredOffset, true, true);
            IsAsynCreateImage = false;
            return result;
        }

        /// <summary>
        /// スクロール位置変更後の移動に必要なページ位置を取得する
        /// </summary>
        /// <param name="i_desiredOffset">スクロール位置</param>
        /// <param name="i_isSmoothScrolling">スムーススクロールの場合はTrue。</param>
        /// <returns>上、左フレームを基準としたページ位置</returns>
        internal double GetScrollPosition(double i_desiredOffset, bool i_isSmoothScrolling)
        {
            // With special scrolling off, page-fit zoom steps one page per request, and a pane
            // that cannot scroll vertically stays on its page.
            return this._getScrollPosition(i_desiredOffset, false, i_isSmoothScrolling);
        }

        /// <summary>
        /// スクロール位置が変更された場合に、スクロール
        /// </summary>
        /// <param name="i_desiredOffset">スクロール位置</param>
        /// <returns>スクロール後のページINDEX</returns>
        internal int GetPageIndexOnDeferScroll(double i_desiredOffset)
        {
            int result = -1;

            // Special scrolling lets the offset be mapped to a page even in page-fit mode. The
            // current page is never changed here, so this only predicts the target page.
            var scrollPostion = this.calculateScrollPosition(i_desiredOffset, true, true);
            result = scrollPostion.PageIndex;

            return result;
        }

        /// <summary>
        /// ページ内にスクロールを調整する
        /// </summary>
        /// <param name="i_desiredOffset">スクロール位置</param>
        /// <returns>上、左フレームを基準としたスクロール位置</returns>
        internal double AdjustInPage(double i_desiredOffset)
        {
            double result = i_desiredOffset;

            // Before Initialize, or when no valid page is selected, the offset is returned
            // unchanged.
            if (m_isLoaded == true)
            {
                int selectedPageNumber = this.getCurrentPageIndex();

                // Clamps the offset to the part of the extent where the viewport stays inside the
                // current page.
                if (0 <= selectedPageNumber && selectedPageNumber < this.getMaxPageCount())
                {
                    double minimum = 0.0;
                    double maximum = 0.0;

                    // まず、下を調整
                    for (int i = 0; i < selectedPageNumber; i++)
                    {
                        // The page start is the sum of the page spaces of all earlier pages, read
                        // from the stored heights.
                        minimum += this.getPageSpace(i);
                    }
                    double pageSpace = this.getPageSpace(selectedPageNumber);
                    double workPaneScrollViewerHitHeight = this.WorkPaneScrollViewer.ActualHeight;

                    // A visible horizontal bar shortens the usable viewport, which lets the
                    // viewport travel further inside the page.
                    if (this.WorkPaneScrollViewer.HorizontalScrollBarVisibility == ScrollBarVisibility.Visible)
                    {
                        workPaneScrollViewerHitHeight -= SystemParameters.HorizontalScrollBarHeight;
                    }

                    // If the page is no taller than the viewport, the maximum equals the start.
                    // Example: spaces 1000 and 1200, current page 1, viewport 800, no horizontal
                    // bar → range 1000..1400, so 900 becomes 1000 and 1500 becomes 1400.
                    maximum = minimum + Math.Max(0.0, pageSpace - workPaneScrollViewerHitHeight);

                    if (result < minimum)
                    {
                        result = minimum;
                    }
                    else if (result > maximum)
                    {
                        result = maximum;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// ページの終端もしくは始点になるスクロール幅を取得する
        /// </summary>
        /// <param name="i_desiredOffset">スクロール位置</param>
        /// <returns>スクロール位置</returns>
        internal double AdjustIntegerPosition(double i_desiredOffset)
        {
            // Rounds the offset to a whole pixel toward the nearer end of the current page's
            // scroll range. The value is not clamped into that range.
            double result = i_desiredOffset;

            if (m_isLoaded == true)
            {
                int selectedPageNumber = this.getCurrentPageIndex();
                int pageCount = this.getMaxPageCount();

                if (0 <= selectedPageNumber && selectedPageNumber < pageCount)
                {
                    // 始点
                    double min = 0.0;

                    // 終点
                    double max = 0.0;

                    // まず、始点を出す。
                    for (int i = 0; i < selectedPageNumber; i++)
                    {
                        min += this.getPageSpace(i);
                    }

                    // 始点から次のページの始点へ索引して、終点へ移動させる。
                    double pageSpace = this.getPageSpace(selectedPageNumber);

                    // 終点まで索引
                    double workPaneScrollViewerHitHeight = this.WorkPaneScrollViewer.ActualHeight;

                    if (this.WorkPaneScrollViewer.HorizontalScrollBarVisibility == ScrollBarVisibility.Visible)
                    {
                        workPaneScrollViewerHitHeight -= SystemParameters.HorizontalScrollBarHeight;
                    }

                    // Same range as AdjustInPage: from the page start to the start plus (page
                    // space − usable viewport height), never negative.
                    max = min + Math.Max(0.0, pageSpace - workPaneScrollViewerHitHeight);

                    // Below the midpoint the offset rounds down, otherwise up. Example: range
                    // 1000..1400 has midpoint 1200, so 1100.4 → 1100 and 1300.2 → 1301.
                    if (result < min + ((max - min) / 2.0))
                    {
                        result = Math.Floor(result);
                    }
                    else
                    {
                        result = Math.Ceiling(result);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 指定したページ番号までの全ページの高さを取得する。
        /// 注意：本メソッドは原稿ページ数が多い場合に少し処理時間がかかる為、基本的に直ぐに次のページを
        /// 選択できる様にする為、キャッシュを行っている事に注意する。
        /// </summary>
        /// <param name="i_selectedPageNumber">指定したページ番号（指定がない場合は-1）</param>
        /// <returns>指定したページ番号までの全ページの高さ</returns>
        public double GetTotalPageSpace(int i_selectedPageNumber)
        {
            double result = 0.0;

            // The cache is keyed only by zoom, not by the page number passed in. A stored total is
            // returned unchanged for any argument while it is non-zero and the zoom matches.
            if ((this.m_totalPageSpace != 0) && (this.m_zoomForTotalPageSpaceCalculation == this.m_commonStatusViewModel.Zoom))
            {
                result = this.m_totalPageSpace;
            }
            else
            {
                // Sums the page spaces of pages before the given page; −1 or 0 gives 0. A zero
                // total is never treated as cached, so it is recomputed on each call.
                for (int i = 0; i < i_selectedPageNumber; i++)
                {
                    result += this.getPageSpace(i);
                }

                this.m_totalPageSpace = result;
                this.m_zoomForTotalPageSpaceCalculation = this.m_commonStatusViewModel.Zoom;
            }

            return result;
        }

        /// <summary>
        /// 指定された要素を中央にもってくる
        /// </summary>
        /// <param name="i_fe">中央に持ってくる要素</param>
        public void ScrollForCenteringObject(FrameworkElement i_fe)
        {
            // A null element is ignored rather than rejected.
            if (i_fe == null)
            {
                return;
            }

            // 中央に持ってくる
            i_fe.BringIntoView();

            // スクロール値を調整
            Point centerOffset = new Point(i_fe.ActualWidth / 2, i_fe.ActualHeight / 2);
            // BringIntoView first makes WPF scroll the element into the viewport. Its center is
            // then mapped into scroll-viewer coordinates so the remaining gap to the viewport
            // center can be measured.
            Point relationCenterOffset = i_fe.TranslatePoint(centerOffset, WorkPaneScrollViewer);

            double xOffset = relationCenterOffset.X;
            double yOffset = relationCenterOffset.Y;

            double screenRealXOffset = this.WorkPaneScrollViewer.ViewportWidth / 2.0;
            // Target offset is the current offset plus the distance from the viewport center.
            // Example: center at y = 600 in a viewport 800 high with offset 1000 → 1000 + (600 −
            // 400) = 1200.
            double movedValueMagnitudeX = this.WorkPaneScrollViewer.HorizontalOffset + (xOffset - screenRealXOffset);

            double screenRealYOffset = this.WorkPaneScrollViewer.ViewportHeight / 2.0;
            double movedValueMagnitudeY = this.WorkPaneScrollViewer.VerticalOffset + (yOffset - screenRealYOffset);

            // スクロール位置の反映
            if (double.IsNaN(movedValueMagnitudeX) == false)
            {
                // NaN can come from an element that has not been laid out; such an axis is
                // skipped, and an unchanged offset is not reapplied.
                double presentValueX = this.WorkPaneScrollViewer.HorizontalOffset;
                if (movedValueMagnitudeX != presentValueX)
                {
                    this.WorkPaneScrollViewer.ScrollToHorizontalOffset(movedValueMagnitudeX);
                }
            }
            if (double.IsNaN(movedValueMagnitudeY) == false)
            {
                double presentValueY = this.WorkPaneScrollViewer.VerticalOffset;
                if (movedValueMagnitudeY != presentValueY)
                {
                    // Vertical targets are clamped by AdjustInPage so centering never scrolls the
                    // view outside the current page.
                    this.WorkPaneScrollViewer.ScrollToVerticalOffset(this.AdjustInPage(movedValueMagnitudeY));
                }
            }
        }

        /// <summary>
        /// ページ分割状態が変更された際の処理
        /// </summary>
        public void ChangeByPages()
        {
            // Page spaces are recomputed but the scale is not reapplied; only the panel extent,
            // canvas size, margins and scroll are refreshed.
            if (m_isLoaded == false)
            {
                throw new InvalidOperationException("Initializeメソッドを呼び出し後でないと機能しません");
            }
            IList<double> pageSpaces = this.getPageSpaces();

            this.calculateViewInfo(pageSpaces, true);
        }

        /// <summary>
        /// 選択ページ番号が変更された際の処理
        /// </summary>
        public void ChangeByCurrentPageIndex()
        {
            // A page change normally rearms the page-start placement. When it comes from scrolling
            // (skip flag set), the flag is cleared so the scroll position produced by the user is
            // kept.
            m_scrollToSpecificationFirstCall = !IsSkipScrollToSpecification;
            // Zeroing the cached zoom makes the next GetTotalPageSpace call recount up to the new
            // page.
            this.m_zoomForTotalPageSpaceCalculation = 0.0;
        }

        /// <summary>
        /// ズーム率が変更された際の処理
        /// </summary>
        public void ChangeByZoom()
        {
            if (m_isLoaded == false)
            {
                throw new InvalidOperationException("Initializeメソッドを呼び出し後でないと機能しません");
            }
            // Runs in order: recompute page spaces, reapply scale and canvas margins using the
            // ratio captured before the zoom, then refresh view sizes and force a layout pass.
            IList<double> pageSpaces = this.getPageSpaces();

            this.setWorkPaneScale(m_centeringRatio, pageSpaces, true);
            this.calculateViewInfo(pageSpaces, true);
            this.WorkPaneScrollViewer.UpdateLayout();

            // For fit modes, the next placement goes back to the page start. A free zoom (Select)
            // keeps the ratio-based restoration, so the visible point survives repeated zoom
            // steps.
            if (m_commonStatusViewModel.ZoomMode != DtZoomModes.Select)
            {
                this.ResetScroll();
            }
        }
        /// <summary>
        /// ビュー表示画像サイズが変更された際の処理
        /// </summary>
        /// <param name="i_isScrolled">スクロールバー表示更新時はTrue。</param>
        public void ChangeImageSize(bool i_isScrolled)
        {
            // Same sequence as ChangeByZoom without the initialization check or final layout pass.
            // The flag decides whether any scroll adjustment is made.
            IList<double> pageSpaces = this.getPageSpaces();

            setWorkPaneScale(m_centeringRatio, pageSpaces, i_isScrolled);

            this.calculateViewInfo(pageSpaces, i_isScrolled);
        }

        /// <summary>
        /// スクロール位置初期化フラグを再設定する
        /// </summary>
        public void ResetScroll()
        {
            // Only sets the flag; the placement happens on the next scrollToSpecification call
            // that passes the scroll flag.
            m_scrollToSpecificationFirstCall = true;
        }

        /// <summary>
        /// レイアウトサイズからビュー表示用のページサイズ値を決定する
        /// </summary>
        /// <param name="i_layoutScale">レイアウトサイズのスケール値</param>
        /// <param name="i_image">イメージ</param>
        /// <param name="i_pageViewModel">イメージが表示エリアに追加されたPageViewModel</param>
        public void SetLayoutPageSize(double i_layoutScale, ImageSource i_image, CDtPageViewModel i_pageViewModel)
        {
            // A non-positive scale leaves every layout value untouched.
            if (0.0 < i_layoutScale)
            {
                // 画像面
                BitmapSource imageSource = i_image as BitmapSource;

                // Non-bitmap image sources cannot report pixel size, so they are laid out as a
                // zero-size image.
                if (imageSource == null)
                {
                    this.ImageWidth = 0.0;
                    this.ImageHeight = 0.0;
                }
                else
                {
                    this.ImageWidth = imageSource.PixelWidth;
                    this.ImageHeight = imageSource.PixelHeight;
                }

                Size imageSize = new Size(this.ImageWidth, this.ImageHeight);

                // 原稿ページ面
                Rect manuscriptPageBounds = Rect.Empty;

                // Without a bitmap the bounds come from the page geometry. A null page view model
                // leaves Rect.Empty, and an index past the page count gives a zero rectangle.
                if (imageSource == null)
                {
                    if (i_pageViewModel != null)
                    {
                        if (i_pageViewModel.Index < this.m_commonStatusViewModel.DocumentViewModel.PageCount)
                        {
                            Size layoutPageSize = this.getLayoutPageSize(i_pageViewModel);
                            // A Rect built from a Size sits at the origin, so the bounds cover the
                            // whole laid-out page.
                            manuscriptPageBounds = new Rect(layoutPageSize);
                        }
                        else
                        {
                            manuscriptPageBounds = new Rect(0.0, 0.0, 0.0, 0.0);
                        }
                    }
                }
                else
                {
                    manuscriptPageBounds = new Rect(imageSize);
                }

                // スティッキーノートを含めないページ画像でのスティッキーノートを含むページイメージの表示位置
                Point stickyNotePageImageLocation = new Point(0.0, 0.0);

                // For pages with sticky notes outside the page, the laid-out image is the larger
                // sticky-note page. The bounds then mark where the manuscript lies inside it, all
                // in model units times the layout scale.
                if (this.UseStickyNotePageBounds && i_pageViewModel?.ExistOutsideStickyNote == true)
                {
                    imageSize = new Size(
                        i_pageViewModel.StickyNotePageSize.Width * i_layoutScale,
                        i_pageViewModel.StickyNotePageSize.Height * i_layoutScale);

                    Point pos = new Point(
                        i_pageViewModel.ManuscriptPageBounds.X * i_layoutScale,
                        i_pageViewModel.ManuscriptPageBounds.Y * i_layoutScale);
                    Size size = new Size(
                        i_pageViewModel.ManuscriptPageBounds.Width * i_layoutScale,
                        i_pageViewModel.ManuscriptPageBounds.Height * i_layoutScale);
                    manuscriptPageBounds = new Rect(pos, size);

                    stickyNotePageImageLocation = new Point(
                        i_pageViewModel.StickyNotePageImageBounds.X * i_layoutScale,
                        i_pageViewModel.StickyNotePageImageBounds.Y * i_layoutScale);
                }

                // The scale and size recorded here are the reference for ChangeLayoutPageScale and
                // for the non-empty check in scrollToSpecification.
                this.LayoutBaseScale = i_layoutScale;
                this.LayoutBaseSize = imageSize;

                // Bindings depend on ManuscriptPageBounds being announced after each layout, so an
                // unchanged value is still notified explicitly.
                if (Rect.Equals(manuscriptPageBounds, this.ManuscriptPageBounds))
                {
                    // Bindingを行っているが値変更がない場合の通知
                    this.NotifyPropertyChanged("ManuscriptPageBounds");
                }
                else
                {
                    this.ManuscriptPageBounds = manuscriptPageBounds;
                }

                // No change notification is raised for this location; it is read during the next
                // canvas positioning.
                this.StickyNotePageImageLocation = stickyNotePageImageLocation;
            }
        }

        /// <summary>
        /// レイアウトサイズのスケールを変換率の調整で変更する
        /// </summary>
        /// <param name="i_newScale">新しいスケール値</param>
        public void ChangeLayoutPageScale(double i_newScale)
        {
            // Does nothing until SetLayoutPageSize has recorded a positive base scale, or when the
            // new scale is not positive.
            if (0.0 < i_newScale && 0.0 < this.LayoutBaseScale)
            {
                // The ratio rescales every stored size. Example: base 0.5, new 1.0 → converter 2,
                // so a 400×300 image becomes 800×600 and the bounds double.
                double converter = i_newScale / this.LayoutBaseScale;

                // 画像面
                this.ImageWidth *= converter;
                this.ImageHeight *= converter;

                // 原稿ページ面
                double left = this.ManuscriptPageBounds.Left * converter;
                // Edges are scaled individually and the rectangle is rebuilt from its two corners,
                // so its position scales along with its size.
                double top = this.ManuscriptPageBounds.Top * converter;
                double right = this.ManuscriptPageBounds.Right * converter;
                double bottom = this.ManuscriptPageBounds.Bottom * converter;
                this.ManuscriptPageBounds = new Rect(new Point(left, top), new Point(right, bottom));

                // ほか
                double width = this.LayoutBaseSize.Width * converter;
                double height = this.LayoutBaseSize.Height * converter;
                this.LayoutBaseSize = new Size(width, height);
                // The new scale becomes the base, so later calls scale relative to this one
                // instead of the original.
                this.LayoutBaseScale = i_newScale;
            }
        }

        /// <summary>
        /// PageViewModelのページサイズからレイアウトを考慮したページサイズを取得する
        /// </summary>
        /// <param name="i_pageViewModel">PageViewModel</param>
        public void UpdateLayoutByPageSize(CDtPageViewModel i_pageViewModel)
        {
            // Unlike UpdateWorkPanePageViewModel, a null page is an error here and a page without
            // a work-pane entry is skipped silently.
            if (i_pageViewModel == null)
            {
                throw new ArgumentNullException("i_pageViewModel");
            }

            CDtViewModelBase workPageViewModelBase = null;

            if (i_pageViewModel.Data.TryGetValue(MANUSCRIPT_WORKPANE_DATA, out workPageViewModelBase))
            {
                CDtManuscriptWorkPanePageViewModel workPageViewModel = workPageViewModelBase as CDtManuscriptWorkPanePageViewModel;

                if (workPageViewModel != null)
                {
                    // Stores the recomputed page space, then relays out through ChangeByZoom. That
                    // call throws if Initialize has not run.
                    workPageViewModel.Height = this.getPageSpace(i_pageViewModel);
                    this.ChangeByZoom();
                    this.m_workPaneScrollViewer.UpdateLayout();
                }
            }
        }

        /// <summary>
        /// PageViewModelから原稿ワークペイン専用PageViewModelを更新します
        /// </summary>
        /// <param name="i_pageViewModel">更新対象となるページビューモデル</param>
        public void UpdateWorkPanePageViewModel(CDtPageViewModel i_pageViewModel)
        {
            // Creates the work-pane page model on first use and stores it under the data key, so
            // getPageSpace(int) can find a height later.
            if (i_pageViewModel != null)
            {
                CDtViewModelBase workPageViewModelBase = null;
                CDtManuscriptWorkPanePageViewModel workPageViewModel = null;
                // The page-space computation below reads the scroll viewer size, so Initialize
                // must have supplied the controls first.
                bool isExistData = i_pageViewModel.Data.TryGetValue(MANUSCRIPT_WORKPANE_DATA, out workPageViewModelBase);

                if (isExistData == false)
                {
                    workPageViewModel = new CDtManuscriptWorkPanePageViewModel();
                    i_pageViewModel.Data.Add(MANUSCRIPT_WORKPANE_DATA, workPageViewModel);
                }
                else
                {
                    // An existing entry of another type is left in place and no height is written.
                    workPageViewModel = workPageViewModelBase as CDtManuscriptWorkPanePageViewModel;
                }

                if (workPageViewModel != null)
                {
                    workPageViewModel.Height = this.getPageSpace(i_pageViewModel);
                }
            }
        }

        /// <summary>
        /// 指定されたモードのズーム比率を取得する
        /// </summary>
        /// <param name="i_pageIndex">指定するページのインデックス</param>
        /// <param name="i_zoomMode">指定したズームモード</param>
        /// <returns>指定モードのズーム比率</returns>
        public double GetProspectZoom(int i_pageIndex, DtZoomModes i_zoomMode)
        {
            double result = 0;

            // Validated against the document's page count before the page list is indexed.
            if (i_pageIndex < 0 || i_pageIndex >= this.m_commonStatusViewModel.DocumentViewModel.PageCount)
            {
                throw new ArgumentOutOfRangeException("i_pageIndex");
            }

            // Only the fit modes have a zoom derived from the viewport; any other mode throws.
            if (i_zoomMode == DtZoomModes.PageAll || i_zoomMode == DtZoomModes.StandardsWidth)
            {
                CDtPageViewModel pageViewModel = this.m_commonStatusViewModel.DocumentViewModel.Pages[i_pageIndex];

                Rect bound = CDtUIUtility.ConvertPtToPixel(pageViewModel.CropBox);
                int angle = pageViewModel.Angle;

                double width = 0, height = 0;

                // At 90° or 270° rotation the displayed width is the crop box height and vice
                // versa.
                if (angle % 180 == 0)
                {
                    width = bound.Width;
                    height = bound.Height;
                }
                else
                {
                    width = bound.Height;
                    height = bound.Width;
                }

                result = getProspectZoom(width, height, i_zoomMode);
            }
            else
            {
                throw new ArgumentException("論理ズームモードを指定してください", "i_zoomMode");
            }

            return result;
        }

        /// <summary>
        /// 選択したページ内でつかんで動かせる範囲を取得する
        /// </summary>
        /// <returns>選択したページ内でつかんで動かせる範囲</returns>
        internal Rect GetCurrentPageGrabMovableBounds()
        {
            // A default Rect, at the origin with zero size, is returned when no page is selected.
            Rect result = new Rect();

            int currentIndex = this.getCurrentPageIndex();

            if (-1 < currentIndex)
            {
                int totalPageCount = this.m_commonStatusViewModel.DocumentViewModel.PageCount;

                double[] topBorderList = new double[totalPageCount];
                double[] bottomBorderList = new double[totalPageCount];

                // Reuses the same per-page scroll borders as scroll mapping, so the grab area
                // equals the scroll range of the current page.
                this.calculateScrollRangePerPage(totalPageCount, topBorderList, bottomBorderList);

                result.X = 0;
                result.Y = topBorderList[currentIndex];
                result.Width = this.getInnerPanelWidth(currentIndex);
                // The height is the scrollable distance inside the page, so it is zero when the
                // page fits in the viewport.
                result.Height = bottomBorderList[currentIndex] - result.Y;
            }

            return result;
        }

        /// <summary>
        /// PageDownの代用
        /// </summary>
        public bool PageDown()
        {
            bool result = false;

            int selectedPageNumber = this.m_commonStatusViewModel.DocumentViewModel.CurrentPageIndex;
            // Moves only when a later page exists; the return value tells the caller whether the
            // page changed.
            if (selectedPageNumber < this.m_commonStatusViewModel.DocumentViewModel.PageCount - 1)
            {
                this.m_commonStatusViewModel.DocumentViewModel.SetCurrentPageWithSelectPage(++selectedPageNumber);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// PageUpの代用
        /// </summary>
        public bool PageUp()
        {
            bool result = false;

            int selectedPageNumber = this.m_commonStatusViewModel.DocumentViewModel.CurrentPageIndex;
            // Moves only when an earlier page exists; index 0 returns false.
            if (0 < selectedPageNumber)
            {
                this.m_commonStatusViewModel.DocumentViewModel.SetCurrentPageWithSelectPage(--selectedPageNumber);
                result = true;
            }

            return result;
        }

        #endregion public 関数

        #region private 関数

        /// <summary>
        /// 指定されたモードのズーム比率を取得する
        /// </summary>
        /// <param name="i_width">指定する幅</param>
        /// <param name="i_height">指定する高さ</param>
        /// <param name="i_zoomMode">指定したズームモード</param>
        /// <returns>指定モードのズーム比率</returns>
        private double getProspectZoom(double i_width, double i_height, DtZoomModes i_zoomMode)
        {
            // Fit zoom: width mode divides the usable width by the page width. Page-all mode also
            // divides the usable height by the page height and keeps the smaller value.
            double result = 0.0;

            double rate;

            double imageMarginLeftRight = this.ImageMargin.Left + this.ImageMargin.Right;
            // Width space reserves the vertical scroll bar (zero in full screen) and both side
            // margins.
            double prospectWidth = this.ScrollViewerWidth - this.CurrentVerticalScrollBarWidth - imageMarginLeftRight;

            double widthRate = prospectWidth / i_width;

            rate = widthRate;

            if (i_zoomMode == DtZoomModes.PageAll)
            {
                double imageMarginTopBottom = this.ImageMargin.Top + this.ImageMargin.Bottom;
                double scrollViewerHeight = this.ScrollViewerHeight - imageMarginTopBottom;
                double heightRate = scrollViewerHeight / i_height;

                rate = Math.Min(widthRate, heightRate);
            }

            // Clamped to 0.05..2.0, then truncated, not rounded, to two decimals. Example: usable
            // width 1000 − 17 − 20 = 963 over page width 800 gives 1.20375 → 120 → 1.2.
            rate = Math.Min(2.0, Math.Max(0.05, rate));
            result = (int)(rate * 100.0);

            // 0.01倍単位に切り捨てる
            result /= 100;
            return result;
        }

        /// <summary>
        /// ビューの情報を計算する
        /// </summary>
        /// <param name="i_pageSpaces">各ページの高さ</param>
        /// <param name="i_isScrolled">スクロールバー表示更新時はTrue。</param>
        private void calculateViewInfo(IList<double> i_pageSpaces, bool i_isScrolled)
        {
            // 画像パネルサイズ設定
            this.setInnerPanelSize(i_pageSpaces);

            // ワークペインCanvasサイズ設定
            this.setWorkPaneCanvasSizePosition(i_pageSpaces, i_isScrolled);

            // 注釈AdornerDecoratorサイズ設定
            this.ADLayer.UpdateLayout();
        }

        /// <summary>
        /// ワークペインのグリッドスケールを変更する
        /// </summary>
        /// <param name="i_previewCenteringRatio">前のスケール値</param>
        /// <param name="i_pageSpaces">ページスペース（ページ数分）</param>
        /// <param name="i_isScrolled">スクロールバー表示更新時はTrue。</param>
        private void setWorkPaneScale(Point i_previewCenteringRatio, IList<double> i_pageSpaces, bool i_isScrolled)
        {
            // Order matters: inner panel extent first, then canvas margins from it, then scroll.
            // The final layout pass makes the new offsets take effect.
            if (m_isLoaded == false)
            {
                throw new InvalidOperationException("Initializeメソッドを呼び出し後でないと機能しません");
            }
            // On the first placement a layout pass runs first so the viewport sizes read below are
            // current.
            if (m_scrollToSpecificationFirstCall)
            {
                this.WorkPaneScrollViewer.UpdateLayout();
            }

            // InnerPanelSize変更。
            this.setInnerPanelSize(i_pageSpaces);

            // WorkPaneCanvasサイズの変更
            double forwardPagesHight = this.sumForwardPagesHight(i_pageSpaces);
            // Both sums are NaN when the current page index is out of range; the canvas margin and
            // scroll are then left unchanged.
            double backwardPagesHight = this.sumBackwardPagesHight(i_pageSpaces);

            if (!double.IsNaN(forwardPagesHight) && !double.IsNaN(backwardPagesHight))
            {
                // The centering margin is extended by the spaces before and after the current
                // page, so the canvas sits inside the full-document extent at the current page's
                // position.
                Thickness margin = this.getWorkPaneCanvasMargin();
                margin.Top += forwardPagesHight;
                margin.Bottom += backwardPagesHight;

                WorkPaneCanvas.Margin = margin;

                // Without the scroll flag the margins change but the scroll offset is not touched.
                if (i_isScrolled)
                {
                    this.scrollToSpecification(forwardPagesHight, i_previewCenteringRatio);
                }
            }

            this.WorkPaneScrollViewer.UpdateLayout();
        }

        /// <summary>
        /// ページ毎のページスペースを取得する
        /// </summary>
        /// <returns>ページ毎のスペース値</returns>
        private IList<double> getPageSpaces()
        {
            // Reads the stored heights (see getPageSpace(int)). Pages without a work-pane entry
            // count as zero.
            int totalPageCount = this.m_commonStatusViewModel.DocumentViewModel.Pages.Count;
            double[] pageSpaces = new double[totalPageCount];

            for (int i = 0; i < totalPageCount; i++)
            {
                pageSpaces[i] = this.getPageSpace(i);
            }

            return pageSpaces;
        }

        /// <summary>
        /// ページごとのビュー表示用のページサイズを取得する
        /// </summary>
        /// <param name="i_pageViewModel">CPageViewModelクラスのインスタンス</param>
        /// <returns>ビュー表示用のページサイズ(ビュー上でのページ表記サイズ)</returns>
        [SuppressMessage("Microsoft.Readability", "CA1502:AvoidExcessiveComplexity")]
        private Size getLayoutPageSize(CDtPageViewModel i_pageViewModel)
        {
            // ズームモードとズーム率
            DtZoomModes zoomMode = m_commonStatusViewModel.ZoomMode;
            // Select mode uses the status zoom as is; the fit modes replace it with a zoom
            // computed from the viewport.
            double zoom = this.m_commonStatusViewModel.Zoom;

            // レイアウトページ幅
            double width = 0.0;

            // レイアウトページ高さ
            double height = 0.0;

            if (zoomMode == DtZoomModes.StandardsWidth || zoomMode == DtZoomModes.PageAll)
            {
                // The page's position in the page list selects the page for GetProspectZoom; a
                // page not in the list (index −1) makes it throw.
                int pageIndex = m_commonStatusViewModel.DocumentViewModel.Pages.IndexOf(i_pageViewModel);
                zoom = this.GetProspectZoom(pageIndex, m_commonStatusViewModel.ZoomMode);
            }

            Rect bound = CDtUIUtility.ConvertPtToPixel(i_pageViewModel.CropBox);
            int angle = i_pageViewModel.Angle;

            // Quarter-turn rotations swap the crop box dimensions before zooming.
            if (angle % 180 == 0)
            {
                width = bound.Width * zoom;
                height = bound.Height * zoom;
            }
            else
            {
                width = bound.Height * zoom;
                height = bound.Width * zoom;
            }

            // Sticky-note page bounds replace the page size only where the view needs the larger
            // area. Select uses both dimensions, width-fit only the height, and page-all keeps the
            // crop-box size.
            if (this.UseStickyNotePageBounds == true && i_pageViewModel.ExistOutsideStickyNote == true)
            {
                switch (zoomMode)
                {
                    case DtZoomModes.Select:
                        width = i_pageViewModel.StickyNotePageSize.Width * zoom;
                        height = i_pageViewModel.StickyNotePageSize.Height * zoom;
                        break;

                    case DtZoomModes.StandardsWidth:
                        height = i_pageViewModel.StickyNotePageSize.Height * zoom;
                        break;
                    default:
                        break;
                }
            }

            return new Size(width, height);
        }

        /// <summary>
        /// WPF用のInnerPanelのサイズを設定する
        /// </summary>
        /// <param name="i_pageSpaces">ページスペース（ページ数分）</param>
        private void setInnerPanelSize(IList<double> i_pageSpaces)
        {
            // A layout pass first, so the current page's width is computed from up-to-date scroll
            // viewer sizes.
            this.WorkPaneScrollViewer.UpdateLayout();
            // 原稿ページ領域高さの取得
            double totalPageSpace = 0.0;

            // The extent height is the total of all page spaces, making the vertical scroll range
            // cover the whole document.
            for (int i = 0; i < i_pageSpaces.Count; i++)
            {
                totalPageSpace += i_pageSpaces[i];
            }

            int selectedPageNumber = this.getCurrentPageIndex();
            double width = 0;

            // With no valid current page the extent width is zero.
            if (selectedPageNumber < this.m_commonStatusViewModel.DocumentViewModel.PageCount && 0 <= selectedPageNumber)
            {
                width = this.getInnerPanelWidth(selectedPageNumber);
            }

            // The inner panel reports this extent to the scroll viewer, which sets both scroll
            // ranges.
            this.InnerPanel.SetExtentSize(new Size(width, totalPageSpace));
        }

        /// <summary>
        /// ワークペインのCanvasサイズ、位置を設定する
        /// </summary>
        /// <param name="i_pageSpaces">ページスペース（ページ数分）</param>
        /// <param name="i_isScrolled">スクロールバー表示更新時はTrue。</param>
        private void setWorkPaneCanvasSizePosition(IList<double> i_pageSpaces, bool i_isScrolled)
        {
            // Canvas size is the manuscript bounds plus the image margin; ImageMargin is zero in
            // full screen.
            Thickness imageMargin = this.ImageMargin;

            double width = ManuscriptPageBounds.Width;
            double height = this.ManuscriptPageBounds.Height;

            this.WorkPaneCanvas.Width = width + imageMargin.Left + imageMargin.Right;
            this.WorkPaneCanvas.Height = height + imageMargin.Top + imageMargin.Bottom;

            // A layout pass makes the new canvas size visible to the margin computation further
            // down.
            this.WorkPaneCanvas.UpdateLayout();

            // A zero-size bounds rectangle leaves ImageOffset at its last value.
            if (0 < ManuscriptPageBounds.Width || 0 < ManuscriptPageBounds.Height)
            {
                double left = 0.0;
                double top = 0.0;

                double delta = 1.0;

                // A difference of one pixel or more means the image is a sticky-note page larger
                // than the manuscript bounds. The image is then shifted so the manuscript area
                // lands at the canvas origin, adjusted by the sticky-note image location.
                if (delta <= Math.Abs(ImageWidth - ManuscriptPageBounds.Width) ||
                    delta <= Math.Abs(ImageHeight - ManuscriptPageBounds.Height))
                {
                    left = ManuscriptPageBounds.Left * -1.0;
                    top = ManuscriptPageBounds.Top * -1.0;

                    left += StickyNotePageImageLocation.X;
                    top += StickyNotePageImageLocation.Y;
                }

                this.ImageOffset = new Point(left, top);
            }

            // Repeats the margin step of setWorkPaneScale but restores the stored centering ratio
            // instead of a passed one.
            double forwardPagesHight = this.sumForwardPagesHight(i_pageSpaces);
            double backwardPagesHight = this.sumBackwardPagesHight(i_pageSpaces);

            if (!double.IsNaN(forwardPagesHight) && !double.IsNaN(backwardPagesHight))
            {
                Thickness margin = this.getWorkPaneCanvasMargin();
                margin.Top += forwardPagesHight;
                margin.Bottom += backwardPagesHight;

                WorkPaneCanvas.Margin = margin;

                if (i_isScrolled)
                {
                    this.scrollToSpecification(forwardPagesHight, m_centeringRatio);
                }
            }
        }

        /// <summary>
        /// 現在のページ前までの合計ページスペースを取得する
        /// </summary>
        /// <param name="i_pageSpaces">ページスペース（ページ数分）</param>
        /// <returns>現在のページ前までの合計ページスペース。</returns>
        private double sumForwardPagesHight(IList<double> i_pageSpaces)
        {
            // NaN marks "no valid current page" so callers skip positioning.
            double result = double.NaN;

            int selectedPageNumber = this.getCurrentPageIndex();
            int count = i_pageSpaces.Count;

            // Example: spaces 800, 900, 1000 with current page 2 → 1700.
            if (0 <= selectedPageNumber && selectedPageNumber < count)
            {
                result = 0.0;

                for (int i = 0; i < selectedPageNumber; i++)
                {
                    result += i_pageSpaces[i];
                }
            }

            return result;
        }

        /// <summary>
        /// 現在のページ後の合計ページスペースを取得する
        /// </summary>
        /// <param name="i_pageSpaces">ページスペース（ページ数分）</param>
        /// <returns>現在のページ後の合計ページスペース。</returns>
        private double sumBackwardPagesHight(IList<double> i_pageSpaces)
        {
            // Sum of the spaces after the current page; the result is NaN for an invalid page
            // index.
            double result = double.NaN;

            int selectedPageNumber = this.getCurrentPageIndex(); ;
            int count = i_pageSpaces.Count;

            if (0 <= selectedPageNumber && selectedPageNumber < count)
            {
                result = 0.0;

                for (int i = selectedPageNumber + 1; i < count; i++)
                {
                    result += i_pageSpaces[i];

                    // A NaN page space stops the sum, and NaN is returned like an invalid index.
                    if (double.IsNaN(result))
                    {
                        return double.NaN;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// InnerPanelの幅を取得する
        /// </summary>
        /// <param name="i_selectedPageNumber">指定したページ番号</param>
        /// <returns>InnerPanelの幅</returns>
        private double getInnerPanelWidth(int i_selectedPageNumber)
        {
            // Computes the extent width for a page: the laid-out page plus margins, widened to
            // fill the viewport when narrower.
            Thickness imageMargin = this.ImageMargin;
            CDtPageViewModel pageViewModel = m_commonStatusViewModel.DocumentViewModel.Pages[i_selectedPageNumber];
            double result = 0.0;

            Size layoutPageSize = this.getLayoutPageSize(pageViewModel);
            double width = layoutPageSize.Width;
            double height = layoutPageSize.Height;

            double innerPanelResultY = 0.0;

            Thickness workPaneCanvasMargin = this.getWorkPaneCanvasMargin();

            // With bounds covering the whole page, the result is margin left + canvas margin left
            // + page width + margin right, since width − bounds.Right is zero.
            result = imageMargin.Left + workPaneCanvasMargin.Left + ManuscriptPageBounds.Width + (width - ManuscriptPageBounds.Right) + imageMargin.Right;
            // Used only to predict whether a single page overflows vertically, and so whether
            // width must be kept for the vertical bar.
            innerPanelResultY = height + this.m_scrollBarPreviewPoint;

            // Wider content is left as is and produces horizontal scrolling.
            if (result < this.WorkPaneScrollViewer.ActualWidth)
            {
                // A single page that fits vertically fills the full viewer width. Otherwise, and
                // for every multi-page document, the width leaves room for the vertical bar.
                // Example: 700 in a 1000-wide viewer with a 17-pixel bar → 983.
                if (this.m_commonStatusViewModel.DocumentViewModel.PageCount == 1)
                {
                    if (this.WorkPaneScrollViewer.ActualHeight < innerPanelResultY)
                    {
                        if (result < this.WorkPaneScrollViewer.ActualWidth - this.CurrentVerticalScrollBarWidth)
                        {
                            result = this.WorkPaneScrollViewer.ActualWidth - this.CurrentVerticalScrollBarWidth;
                        }
                    }
                    else
                    {
                        result = this.WorkPaneScrollViewer.ActualWidth;
                    }
                }
                else
                {
                    if (result < this.WorkPaneScrollViewer.ActualWidth - this.CurrentVerticalScrollBarWidth)
                    {
                        result = this.WorkPaneScrollViewer.ActualWidth - this.CurrentVerticalScrollBarWidth;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// ページスペースを取得する
        /// </summary>
        /// <param name="i_pageViewModel">ページビューモデル</param>
        /// <returns>指定されたページビューの高さ（余白込み）</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private double getPageSpace(CDtPageViewModel i_pageViewModel)
        {
            // 画像マージン幅高さ
            Thickness imageMargin = this.ImageMargin;
            // ページスペース
            double result = 0.0;

            // Page space is the laid-out height plus vertical margins, raised to at least the
            // usable viewport height, so each page fills the view.
            Size layoutPageSize = this.getLayoutPageSize(i_pageViewModel);
            double height = layoutPageSize.Height;
            double width = layoutPageSize.Width;

            result = height + imageMargin.Top + imageMargin.Bottom;

            // The horizontal bar height is subtracted from this floor only when that bar is
            // expected.
            double prospectHeight = this.WorkPaneScrollViewer.ActualHeight;

            bool reduceByHorizontalScroll = false;

            // In Select mode a horizontal bar is expected when the page plus margins is wider than
            // the viewport less any visible vertical bar.
            if (m_commonStatusViewModel.ZoomMode == DtZoomModes.Select)
            {
                double prospectWidth = this.WorkPaneScrollViewer.ActualWidth;

                // 縦スクロールバーを含める場合
                if (this.WorkPaneScrollViewer.VerticalScrollBarVisibility == ScrollBarVisibility.Visible)
                {
                    // Width is reduced only when the vertical bar is actually set visible.
                    prospectWidth -= this.CurrentVerticalScrollBarWidth;
                }

                if (this.UseStickyNotePageBounds && i_pageViewModel.ExistOutsideStickyNote)
                {
                    double zoom = this.m_commonStatusViewModel.Zoom;
                    // The bounds are built from two scaled corner points, so the rectangle covers
                    // the manuscript area at the current zoom.
                    Point pos = new Point(i_pageViewModel.ManuscriptPageBounds.Left * zoom, i_pageViewModel.ManuscriptPageBounds.Top * zoom);
                    Point size = new Point(i_pageViewModel.ManuscriptPageBounds.Right * zoom, i_pageViewModel.ManuscriptPageBounds.Bottom * zoom);
                    Rect manuscriptPageBounds = new Rect(pos, size);
                    // Same horizontal placement rule as getWorkPaneCanvasMargin: center when the
                    // centered position is right of the manuscript's own left edge, otherwise keep
                    // that left edge.
                    double positionX = (prospectWidth - manuscriptPageBounds.Width) / 2;
                    double left = 0;
                    if (manuscriptPageBounds.Left < positionX - imageMargin.Left)
                    {
                        left = Math.Floor(positionX) - imageMargin.Left;
                    }
                    else if (manuscriptPageBounds.Width + imageMargin.Left + imageMargin.Right < prospectWidth)
                    {
                        left = Math.Floor(manuscriptPageBounds.Left);
                    }
                    else
                    {
                        left = Math.Floor(manuscriptPageBounds.Left);
                    }

                    // Total width including the placement offset and any sticky-note area to the
                    // right of the manuscript. When it is wider than the viewport a horizontal bar
                    // is expected.
                    double requiredWidth = imageMargin.Left + left + manuscriptPageBounds.Width + (width - manuscriptPageBounds.Right) + imageMargin.Right;
                    if (prospectWidth < requiredWidth)
                    {
                        reduceByHorizontalScroll = true;
                    }
                }
                // 原稿ページの幅が表示幅より大きい場合は、横スクロールバー表示。
                else if (prospectWidth < width + imageMargin.Left + imageMargin.Right)
                {
                    reduceByHorizontalScroll = true;
                }
            }
            else if (m_commonStatusViewModel.Zoom == 0.05 && this.WorkPaneScrollViewer.ViewportWidth < width + imageMargin.Left + imageMargin.Right)
            {
                // At the smallest clamped zoom of 0.05 in the fit modes, a page wider than the
                // viewport also expects a horizontal bar.
                reduceByHorizontalScroll = true;
            }

            // 横スクロールバーが表示される場合は、その高さ分を差し引く。
            if (reduceByHorizontalScroll)
            {
                prospectHeight -= SystemParameters.HorizontalScrollBarHeight;
            }

            // Example: page 600 plus margins 10/10 = 620 against a viewport 800 high → 800, or 783
            // when a 17-pixel horizontal bar is expected.
            if (result < prospectHeight)
            {
                result = prospectHeight;
            }

            return result;
        }

        /// <summary>
        /// ページスペースを取得する
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <returns>ページスペース</returns>
        private double getPageSpace(int i_pageNumber)
        {
            // Reads the stored height (written by UpdateWorkPanePageViewModel or
            // UpdateLayoutByPageSize) rather than recomputing it. Pages without an entry count as
            // zero.
            double result = 0.0;

            CDtViewModelBase workPageViewModelBase = null;
            bool isExistData = m_commonStatusViewModel.DocumentViewModel.Pages[i_pageNumber].Data.TryGetValue(MANUSCRIPT_WORKPANE_DATA, out workPageViewModelBase);

            if (isExistData)
            {
                // Flooring avoids fractional heights that would clip the displayed page.
                CDtManuscriptWorkPanePageViewModel workPageViewModel = workPageViewModelBase as CDtManuscriptWorkPanePageViewModel;

                // 表示が見切れるので、Floorを噛ませてます。
                result = Math.Floor(workPageViewModel.Height);
            }

            return result;
        }

        #region スクロール取得関連

        /// <summary>
        /// 画像の位置を取得する
        /// </summary>
        /// <param name="i_desiredOffset">スクロールバー値</param>
        /// <param name="i_specialScrolling">Trueを与えた場合、ページ内スクロールが発生。</param>
        /// <param name="i_isSmoothScrolling">スムーススクロールの場合はTrue。</param>
        /// <returns>上、左フレームを基準とした画像の位置</returns>
        private double _getScrollPosition(double i_desiredOffset, bool i_specialScrolling, bool i_isSmoothScrolling)
        {
            // Maps the requested offset to a target; a fixed result means the current page stays
            // as set, so its offset is returned directly.
            var scrollPosition = this.calculateScrollPosition(i_desiredOffset, i_specialScrolling, i_isSmoothScrolling);

            // In page-fit mode without special scrolling the page was already switched and the
            // offset is NaN, which is what the caller receives.
            if (scrollPosition.IsFixed)
            {
                return scrollPosition.VerticalOffset;
            }

            // A page change is allowed only when the pane can scroll vertically and pending edits
            // can be finished. Otherwise a queued scroll back to the current offset cancels the
            // move, and NaN is returned.
            if (this.getCurrentPageIndex() != scrollPosition.PageIndex)
            {
                if (m_commonStatusViewModel.ManuscriptWorkPaneViewModel.CanVerticallyScroll == false)
                {
                    // Queued through the dispatcher so the reset runs after the current scroll
                    // event has been handled.
                    CDtUIUtility.GetDispatcher().BeginInvoke(new Action<double>(WorkPaneScrollViewer.ScrollToVerticalOffset), this.WorkPaneScrollViewer.VerticalOffset);

                    return double.NaN;
                }

                if (m_commonStatusViewModel.FixEditing() == false)
                {
                    CDtUIUtility.GetDispatcher().BeginInvoke(new Action<double>(WorkPaneScrollViewer.ScrollToVerticalOffset), this.WorkPaneScrollViewer.VerticalOffset);

                    return double.NaN;
                }

                // The page is switched without repositioning the scroll, and the offset computed
                // for the new page is returned.
                this.changeCurrentPageWhileKeepScroll(scrollPosition);
            }

            return scrollPosition.VerticalOffset;
        }

        /// <summary>
        /// ページが変わっても、スクロールは固定のまま実施
        /// </summary>
        /// <param name="scrollPosition">スクロールポジション</param>
        private  void changeCurrentPageWhileKeepScroll(CDtScrollPosition scrollPosition)
        {
            // Horizontal scrolling and ratio restoration stay suspended only for the duration of
            // the page switch. Any call to scrollToSpecification or ChangeByCurrentPageIndex made
            // while the page is being set sees the skip flag and leaves the scroll alone.
            this.InnerPanel.CanHorizontallyScroll = false;
            m_isSkipScrollToSpecification = true;
            this.m_commonStatusViewModel.DocumentViewModel.SetCurrentPageWithSelectPage(scrollPosition.PageIndex);
            // Asks WPF to re-evaluate command availability, since page-dependent commands may
            // change with the new page.
            CommandManager.InvalidateRequerySuggested();
            m_isSkipScrollToSpecification = false;
            this.InnerPanel.CanHorizontallyScroll = true;
        }

        /// <summary>
        /// ポジションを固定した状態で、ページを変える場合
        /// </summary>
        /// <param name="desiredOffset">要求値</param>
        /// <returns>スクロールポジション</returns>
        private  CDtScrollPosition moveToAnteroposteriorPage(double desiredOffset)
        {
            // Page-fit navigation: the direction of the request relative to the current offset
            // moves exactly one page, clamped to the document ends.
            int totalPageCount = m_commonStatusViewModel.DocumentViewModel.PageCount;
            int selectedPageIndex = getCurrentPageIndex();
            int result = -1;

            double realOffset = this.WorkPaneScrollViewer.VerticalOffset;
            double offsetSetForJudgement = desiredOffset;
            double delta = 0.001;
            result = selectedPageIndex;
            // The comparison tolerance 0.001 means tiny differences count as no movement, and the
            // page stays.
            int comp = CDtUIUtility.CompareAt(realOffset, offsetSetForJudgement, delta);

            // A current offset greater than the requested one means scrolling up, so the previous
            // page is selected.
            if (0 < comp)
            {
                if (0 < result)
                {
                    result--;
                    m_commonStatusViewModel.DocumentViewModel.SetCurrentPageWithSelectPage(result);
                }
            }
            else if (comp < 0)
            {
                // Scrolling down selects the next page if there is one.
                if (result + 1 < totalPageCount)
                {
                    result++;
                    m_commonStatusViewModel.DocumentViewModel.SetCurrentPageWithSelectPage(result);
                }
            }

            // Marked fixed because the page is already set here; the NaN offset tells the caller
            // no scroll value applies.
            return new CDtScrollPosition(result, double.NaN, true);
        }

        /// <summary>
        /// スクロール位置を調査し、メンバ変数を更新する
        /// </summary>
        /// <param name="i_desiredOffset">スクロールバー位置</param>
        /// <param name="i_specialScrolling">Trueを与えた場合、ページ内スクロールが発生。</param>
        /// <param name="i_isSmoothScrolling">スムーススクロールの場合はTrue。</param>
        /// <returns>スクロールFlow</returns>
        private CDtScrollPosition calculateScrollPosition(double i_desiredOffset, bool i_specialScrolling, bool i_isSmoothScrolling)
        {
            // Decides which page an offset belongs to. The result is fixed (stay on this page, use
            // this offset) or a page change with the offset of the new page's near border.
            CDtScrollPosition result = null;

            int totalPageCount = m_commonStatusViewModel.DocumentViewModel.PageCount;
            int selectedPageIndex = getCurrentPageIndex();
            int nextPageIndex = -1;

            double realOffset = this.WorkPaneScrollViewer.VerticalOffset;
            double offsetSetForJudgement = i_desiredOffset;

            // Page-fit mode pages one at a time unless the caller asked for special scrolling.
            if (m_commonStatusViewModel.ZoomMode == DtZoomModes.PageAll && !i_specialScrolling)
            {
                return this.moveToAnteroposteriorPage(i_desiredOffset);
            }

            double[] topBorderList = new double[totalPageCount];
            double[] bottomBorderList = new double[totalPageCount];

            // Borders: the top of page i is the sum of earlier spaces, and its bottom is the top
            // plus the part of the page taller than the frame.
            this.calculateScrollRangePerPage(totalPageCount, topBorderList, bottomBorderList);

            // 動作モードに基づきページめくり動作からスクロール動作類似へ移行する。
            if (m_commonStatusViewModel.ManuscriptWorkPaneViewModel.CanVerticallyScroll == false && !i_specialScrolling)
            {
                // スクロールできないモードでページ内スクロールがオフの場合
                nextPageIndex = selectedPageIndex;
            }
            else if (double.IsNegativeInfinity(offsetSetForJudgement))
            {
                // 最上部
                nextPageIndex = 0;
            }
            else if (double.IsPositiveInfinity(offsetSetForJudgement))
            {
                // 最下部
                nextPageIndex = totalPageCount - 1;
            }
            else
            {
                // Infinite offsets from scroll-to-top/bottom commands map straight to the first or
                // last page; finite offsets go through the border search.
                nextPageIndex = getNextPageIndex(i_isSmoothScrolling, totalPageCount, selectedPageIndex, realOffset, offsetSetForJudgement, topBorderList, bottomBorderList);
            }

            // An unresolved page (−1) or the same page keeps the requested offset unchanged.
            if (nextPageIndex == -1 || selectedPageIndex == nextPageIndex)
            {
                result = new CDtScrollPosition(selectedPageIndex, i_desiredOffset, true);
                return result;
            }

            // ページ切り替え場所の微補正。
            if (Math.Abs(nextPageIndex - selectedPageIndex) == 1 && !i_specialScrolling)
            {
                // When moving to a neighbouring page, the view is first run to 0.01 inside the
                // current page's border. The page only changes once the real offset has reached
                // it.
                double adjust = 0.01;

                double correctionalOffset = 0.0;

                if (nextPageIndex > selectedPageIndex)
                {
                    correctionalOffset = bottomBorderList[selectedPageIndex];
                    correctionalOffset -= adjust;
                    // Example: current page bottom border 200, moving down → target 199.99. Real
                    // offset 150 stays on the page at 199.99; real offset 200 goes on to the page
                    // change.
                    if (realOffset < correctionalOffset)
                    {
                        result = new CDtScrollPosition(selectedPageIndex, correctionalOffset, true);

                        return result;
                    }
                }
                else
                {
                    // Upward mirror: the target is 0.01 below the current page's top border, and
                    // the page changes only when the view is already there.
                    correctionalOffset = topBorderList[selectedPageIndex];
                    correctionalOffset += adjust;
                    if (realOffset > correctionalOffset)
                    {
                        result = new CDtScrollPosition(selectedPageIndex, correctionalOffset, true);
                        return result;
                    }
                }
            }

            // 下スクロール時は移動先ページの上端、上スクロール時は移動先ページの下端に移動させる。
            if (nextPageIndex > selectedPageIndex)
            {
                // Scrolling down lands at the top of the new page, scrolling up at its bottom, so
                // the view enters from the side it moved toward.
                i_desiredOffset = topBorderList[nextPageIndex];
            }
            else
            {
                i_desiredOffset = bottomBorderList[nextPageIndex];
            }

            result = new CDtScrollPosition(nextPageIndex, i_desiredOffset, false);

            return result;
        }

        /// <summary>
        /// スクロール値を元に遷移先のページを取得する
        /// </summary>
        /// <param name="i_isSmoothScrolling">スムーススクロールの場合はTrue。</param>
        /// <param name="i_totalPageCount">ページ総数</param>
        /// <param name="i_prevPageIndex">移動前の現在のページ</param>
        /// <param name="i_prevVerticalOffset">移動前の垂直スクロール位置</param>
        /// <param name="i_nextVerticalOffset">移動後の垂直スクロール位置</param>
        /// <param name="i_topBorderList">ページごとのスクロール上座標</param>
        /// <param name="i_bottomBorderList">ページごとのスクロール下座標</param>
        /// <returns>指定した座標の属するページ。ページ値を割り出せない場合は-1を返す。</returns>
        private int getNextPageIndex(bool i_isSmoothScrolling, int i_totalPageCount, int i_prevPageIndex, double i_prevVerticalOffset, double i_nextVerticalOffset, double[] i_topBorderList, double[] i_bottomBorderList)
        {
            // Tolerant comparison: the code treats a result of 0 as not moved and a negative
            // result as moving down, as its branch comments state.
            int result = -1;

            double delta = 0.001;
            int comp = CDtUIUtility.CompareAt(i_prevVerticalOffset, i_nextVerticalOffset, delta);
            if (comp == 0)//移動していない場合
            {
                result = i_prevPageIndex;
            }
            else if (comp < 0)//下へスクロール
            {
                // Smooth downward scrolling picks the last page whose top is at or above the new
                // offset, and the last page at the bottom of the scroll range.
                if (i_isSmoothScrolling)
                {
                    // 最下部までスクロールした場合は最後のページ。
                    if (this.WorkPaneScrollViewer.ScrollableHeight <= i_nextVerticalOffset)
                    {
                        result = i_totalPageCount - 1;
                    }
                    else
                    {
                        // 上から現在の値にもっとも近づく値へ移動する。
                        for (int i = i_totalPageCount - 1; 0 <= i; i--)
                        {
                            int comparison = CDtUIUtility.CompareAt(i_topBorderList[i], i_nextVerticalOffset, delta);
                            if (comparison <= 0)
                            {
                                result = i;
                                break;
                            }
                        }
                    }

                    // 前のページが計算された場合は、移動前のページを表示。
                    if (result < i_prevPageIndex)
                    {
                        // Smooth scrolling down never selects a page before the one it started
                        // from.
                        result = i_prevPageIndex;
                    }
                }
                else
                {
                    // 下から現在の値にもっとも近づく値へ移動する。
                    for (int i = 0; i < i_totalPageCount; i++)
                    {
                        // Stepwise downward scrolling picks the first page whose bottom border is
                        // at or below the offset. Example: tops 0/1000, bottoms 200/1000, offset
                        // 250 → page 1.
                        int compB = CDtUIUtility.CompareAt(i_nextVerticalOffset, i_bottomBorderList[i], delta);
                        if (compB <= 0)
                        {
                            result = i;
                            break;
                        }
                    }

                    // An offset beyond every bottom border maps to the last page.
                    if (result == -1)
                    {
                        result = i_totalPageCount - 1;
                    }
                }
            }
            else if (i_isSmoothScrolling)
            {
                // 上スクロールの場合
                for (int i = 0; i < i_totalPageCount; i++)
                {
                    // Smooth upward scrolling picks the first page whose bottom border reaches the
                    // offset, but never one after the starting page.
                    int comparison = CDtUIUtility.CompareAt(i_nextVerticalOffset, i_bottomBorderList[i], delta);
                    if (comparison <= 0)
                    {
                        result = i;
                        break;
                    }
                }

                if (i_prevPageIndex < result)
                {
                    result = i_prevPageIndex;
                }
            }
            else
            {
                // 上から現在の値にもっとも近づく値へ移動する。
                for (int i = i_totalPageCount - 1; i >= 0; i--)
                {
                    // Stepwise upward scrolling picks the last page whose top border is at or
                    // above the offset, that is the page containing it from above.
                    int comparison = CDtUIUtility.CompareAt(i_nextVerticalOffset, i_topBorderList[i], delta);
                    if (comparison >= 0)
                    {
                        result = i;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// ページごとのスクロールの操作可能範囲を計測する
        /// </summary>
        /// <param name="totalPageCount">ページ総数</param>
        /// <param name="topBorderList">ページ前の領域の高さ</param>
        /// <param name="bottomBorderList">ページ全体の高さ</param>
        private void calculateScrollRangePerPage(int totalPageCount, double[] topBorderList, double[] bottomBorderList)
        {
            // Fills both arrays, which must hold totalPageCount entries, from the stored page
            // spaces and the current viewport height.
            double topTotal = 0.0;

            for (int pageNumber = 0; pageNumber < totalPageCount; pageNumber++)
            {
                // スクロールの調査を行う上でのフレームの高さを取得
                double prospectScrollableFrameHeight = this.WorkPaneScrollViewer.ActualHeight;

                // Each page's border is computed separately because the expected horizontal bar
                // depends on that page's laid-out width.
                double pageSpace = this.getPageSpace(pageNumber);
                CDtPageViewModel pageViewModel = this.m_commonStatusViewModel.DocumentViewModel.Pages[pageNumber];
                Size layoutPageSize = this.getLayoutPageSize(pageViewModel);
                double width = layoutPageSize.Width;

                // When a horizontal bar is expected, the usable frame is shorter, so the page
                // scrolls further before its bottom border.
                if (this.m_commonStatusViewModel.ZoomMode == DtZoomModes.Select)
                {
                    if (this.WorkPaneScrollViewer.ViewportWidth < width + this.m_scrollBarPreviewPoint)
                    {
                        prospectScrollableFrameHeight -= SystemParameters.HorizontalScrollBarHeight;
                    }
                }
                else if (this.m_commonStatusViewModel.Zoom == 0.05 && this.WorkPaneScrollViewer.ViewportWidth < width + this.m_scrollBarPreviewPoint)
                {
                    prospectScrollableFrameHeight -= SystemParameters.HorizontalScrollBarHeight;
                }

                // ページの上領域座標
                topBorderList[pageNumber] = topTotal;

                // ページの下領域座標
                bottomBorderList[pageNumber] = topTotal + Math.Max(0.0, pageSpace - prospectScrollableFrameHeight);

                // Example with a frame 800 high: spaces 1000 and 800 give tops 0/1000 and bottoms
                // 200/1000. The second page fills the frame exactly, so its range is empty.
                topTotal += pageSpace;
            }
        }

        /// <summary>
        /// ワークペインのCanvasのセンタリング用マージンを取得。現在状態からのオフセットである。
        /// </summary>
        /// <returns>ワークペインのCanvasのセンタリング用マージン</returns>
        [SuppressMessage("Microsoft.Readability", "CA1502:AvoidExcessiveComplexity")]
        private Thickness getWorkPaneCanvasMargin()
        {
            // Computes the canvas margin that centers or aligns the manuscript in the viewport.
            // Scroll bar visibility is updated and laid out first so the viewport size used here
            // reflects it.
            Thickness imageMargin = this.ImageMargin;
            DtZoomModes zoomMode = m_commonStatusViewModel.ZoomMode;

            this.changeScrollBarVisibility();

            this.updateLayoutForWorkPaneScrollViewer();

            Thickness result = new Thickness(0.0);
            double actualWidth = this.WorkPaneScrollViewer.ViewportWidth;
            double actualHeight = this.WorkPaneScrollViewer.ViewportHeight;

            // センタリングする場合の座標の取得
            double leftPositionToCenter = (actualWidth - ManuscriptPageBounds.Width) / 2.0;
            // Half of the free space; negative when the manuscript is larger than the viewport.
            double topPositionToCenter = (actualHeight - ManuscriptPageBounds.Height) / 2.0;

            // Fit modes always center horizontally. Example: viewport 1000, bounds 600, left
            // margin 10 → Left = Right = 190. Select centers only when the bounds' own left edge
            // is left of the centered position.
            if (zoomMode == DtZoomModes.PageAll || zoomMode == DtZoomModes.StandardsWidth || ManuscriptPageBounds.Left < leftPositionToCenter - imageMargin.Left)
            {
                result.Left = Math.Floor(leftPositionToCenter) - imageMargin.Left;
                result.Right = Math.Floor(leftPositionToCenter) - imageMargin.Right;
            }
            else if (ManuscriptPageBounds.Width + imageMargin.Left + imageMargin.Right < actualWidth)
            {
                // Content that fits is kept at its own left edge, and the right margin takes up
                // the rest of the viewport.
                result.Left = Math.Floor(ManuscriptPageBounds.Left);
                result.Right = Math.Floor(actualWidth - (result.Left + ManuscriptPageBounds.Width));
            }
            else
            {
                // Wider content keeps its left edge and leaves the right margin at zero so the
                // horizontal range is not extended.
                result.Left = Math.Floor(ManuscriptPageBounds.Left);
            }

            // Vertically, only page-all mode always centers; the other modes follow the same
            // three-way rule as the horizontal case.
            if (zoomMode == DtZoomModes.PageAll || ManuscriptPageBounds.Top < topPositionToCenter - imageMargin.Top)
            {
                result.Top = Math.Floor(topPositionToCenter) - imageMargin.Top;
                result.Bottom = Math.Floor(topPositionToCenter) - imageMargin.Bottom;
            }
            else if (ManuscriptPageBounds.Height + imageMargin.Top + imageMargin.Bottom < actualHeight)
            {
                result.Top = Math.Floor(ManuscriptPageBounds.Top);
                result.Bottom = Math.Floor(actualHeight - (result.Top + ManuscriptPageBounds.Height));
            }
            else
            {
                result.Top = Math.Floor(ManuscriptPageBounds.Top);
            }

            return result;
        }

        /// <summary>
        /// スクロールバーの表示状態を切り替える
        /// </summary>
        /// <returns>横スクロールバーを表示する場合にTrue。</returns>
        [SuppressMessage("Microsoft.Readability", "CA1502:AvoidExcessiveComplexity")]
        private bool changeScrollBarVisibility()
        {
            // 画像マージン
            Thickness imageMargin = this.ImageMargin;
            // Sets both scroll bars from the zoom mode, page count and inner panel extent, and
            // returns whether the horizontal bar is visible.
            DtZoomModes zoomMode = m_commonStatusViewModel.ZoomMode;

            // ページベースでの画素面の高さ
            double pixelHeightBase = 0.0;

            // Page-all mode measures the manuscript bounds; the other modes use the laid-out base
            // size, which can include the sticky-note area.
            if (zoomMode == DtZoomModes.PageAll)
            {
                pixelHeightBase = this.ManuscriptPageBounds.Height;
            }
            else if (zoomMode == DtZoomModes.StandardsWidth)
            {
                pixelHeightBase = this.LayoutBaseSize.Height;
            }
            else
            {
                pixelHeightBase = this.LayoutBaseSize.Height;
            }

            bool currentHorizontalScrollBarState = false;
            bool currentVerticalScrollBarState = false;

            int pageCount = this.m_commonStatusViewModel.DocumentViewModel.PageCount;

            // A single page needs the vertical bar only when it is taller than the viewer. If it
            // fits except for a horizontal bar's height, it is flagged for the horizontal case
            // only. Any document with more than one page shows both.
            if (pageCount == 1)
            {
                if (this.WorkPaneScrollViewer.ActualHeight < pixelHeightBase + imageMargin.Top + imageMargin.Bottom)
                {
                    currentHorizontalScrollBarState = true;
                    currentVerticalScrollBarState = true;
                }
                else if (this.WorkPaneScrollViewer.ActualHeight - SystemParameters.HorizontalScrollBarHeight < pixelHeightBase + imageMargin.Top + imageMargin.Bottom)
                {
                    currentHorizontalScrollBarState = true;
                }
            }
            else if (pageCount > 0)
            {
                currentHorizontalScrollBarState = true;
                currentVerticalScrollBarState = true;
            }

            // Compares the extent width with the viewer: wider than the whole viewer marks a
            // definite overflow, and wider only after reserving the vertical bar marks a
            // borderline case.
            bool check = false;
            bool isVerticalActual = false;
            if (this.WorkPaneScrollViewer.ActualWidth < this.InnerPanel.ExtentWidth)
            {
                check = true;
                isVerticalActual = true;
            }
            else if (this.WorkPaneScrollViewer.ActualWidth - CurrentVerticalScrollBarWidth < this.InnerPanel.ExtentWidth)
            {
                check = true;
            }

            // Full screen overrides the page-based decisions and hides both bars.
            if (IsFullScreenMode)
            {
                currentHorizontalScrollBarState = false;
                currentVerticalScrollBarState = false;
            }

            if (currentVerticalScrollBarState)
            {
                this.WorkPaneScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
            }
            else if (currentHorizontalScrollBarState && isVerticalActual)
            {
                // Without a page-based need, the vertical bar is still shown when the content is
                // wider than the whole viewer and the horizontal case was flagged.
                this.WorkPaneScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
            }
            else
            {
                this.WorkPaneScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            }

            // Horizontal bar decision: in Select mode it depends on extent width against the width
            // left after the vertical bar. At the minimum zoom it follows the overflow checks;
            // other fit zooms never show it.
            bool timesL = false;

            if (this.m_commonStatusViewModel.ZoomMode == DtZoomModes.Select)
            {
                double width = this.WorkPaneScrollViewer.ActualWidth;

                if (this.WorkPaneScrollViewer.VerticalScrollBarVisibility == ScrollBarVisibility.Visible)
                {
                    width -= this.CurrentVerticalScrollBarWidth;
                }

                if (width < this.InnerPanel.ExtentWidth)
                {
                    timesL = true;
                }
            }
            else if (this.m_commonStatusViewModel.Zoom == 0.05)
            {
                if (isVerticalActual)
                {
                    timesL = true;
                }
                else if (currentVerticalScrollBarState && check)
                {
                    timesL = true;
                }
            }

            // Full screen hides the horizontal bar regardless of the checks above.
            if (IsFullScreenMode)
            {
                timesL = false;
            }

            if (timesL)
            {
                // Visibility is assigned only when it changes, so no needless layout invalidation
                // is caused.
                if (this.WorkPaneScrollViewer.HorizontalScrollBarVisibility != ScrollBarVisibility.Visible)
                {
                    WorkPaneScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
                }
            }
            else
            {
                if (this.WorkPaneScrollViewer.HorizontalScrollBarVisibility != ScrollBarVisibility.Hidden)
                {
                    WorkPaneScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
                }
            }

            return timesL;
        }

        /// <summary>
        /// WorkPaneScrollViewerのレイアウトを更新する。更新前の状態を保存して、処理を終えてから復元する。
        /// </summary>
        private void updateLayoutForWorkPaneScrollViewer()
        {
            // The layout pass may change the inner panel's scroll permissions; whatever it does,
            // the values from before the pass are put back.
            bool result = this.InnerPanel.CanVerticallyScroll;
            bool resulthorizontal = this.InnerPanel.CanHorizontallyScroll;
            this.WorkPaneScrollViewer.UpdateLayout();

            // レイアウト更新前のスクロール可否を復元する。
            this.InnerPanel.CanVerticallyScroll = result;
            this.InnerPanel.CanHorizontallyScroll = resulthorizontal;
        }

        /// <summary>
        /// スクロール位置を特定の場所にスクロール変更。
        /// </summary>
        /// <param name="i_pageSpace">ページスペース</param>
        /// <param name="i_centeringRatio">原稿ワークペインにおけるズーム率</param>
        private void scrollToSpecification(double i_pageSpace, Point i_centeringRatio)
        {
            // First-call branch: places the view at the page start, or at the manuscript area for
            // sticky-note pages, then derives a fresh centering ratio from that position.
            if (this.m_scrollToSpecificationFirstCall)
            {
                // Until SetLayoutPageSize has recorded a non-empty size, nothing happens and the
                // flag stays armed so a later call can do the placement.
                if (0.0 < this.LayoutBaseSize.Width || 0.0 < this.LayoutBaseSize.Height)
                {
                    double scrollViewerVerticalPosition = 0.0;
                    double scrollViewerHorizontalPosition = 0.0;

                    this.m_scrollToSpecificationFirstCall = false;

                    int pageIndex = this.getCurrentPageIndex();
                    bool useINOriginalSize = false;

                    if (-1 < pageIndex)
                    {
                        CDtPageViewModel pageViewModel = this.m_commonStatusViewModel.DocumentViewModel.Pages[pageIndex];

                        // Pages with sticky notes outside them are positioned to their manuscript
                        // area rather than to the top-left of the enlarged page.
                        useINOriginalSize = (this.UseStickyNotePageBounds && pageViewModel?.ExistOutsideStickyNote == true);
                    }

                    // 縦スクロール関係調整
                    if (this.InnerPanel.CanVerticallyScroll)
                    {
                        // Page-all mode always starts at the page top; other modes with
                        // sticky-note bounds start near the manuscript area.
                        if (this.m_commonStatusViewModel.ZoomMode != DtZoomModes.PageAll
                            && useINOriginalSize)
                        {
                            double height = this.WorkPaneScrollViewer.ViewportHeight;
                            double imageMarginHeight = this.ImageMargin.Top + this.ImageMargin.Bottom;

                            // Half the viewport space left around the manuscript. When the
                            // enlarged page overflows the viewport, the view starts that far above
                            // the manuscript top, or at its top when the manuscript is larger.
                            double gap = (height - this.ManuscriptPageBounds.Height) / 2;

                            if (height < this.LayoutBaseSize.Height + imageMarginHeight)
                            {
                                scrollViewerVerticalPosition = Math.Floor(this.ManuscriptPageBounds.Top - Math.Max(0.0, gap));
                            }

                            if (this.ManuscriptPageBounds.Height + imageMarginHeight < height)
                            {
                                scrollViewerVerticalPosition = scrollViewerVerticalPosition + this.ImageMargin.Top;
                            }
                        }

                        // Offsets are relative to the page, so the space of earlier pages is
                        // added. The helper clamps the result to the scrollable height.
                        scrollToVerticalOffset(this.WorkPaneScrollViewer, scrollViewerVerticalPosition + i_pageSpace);
                    }

                    // 横スクロール関係調整
                    if (this.InnerPanel.CanHorizontallyScroll)
                    {
                        // Only Select mode with sticky-note bounds scrolls horizontally to the
                        // manuscript's left edge; otherwise the view starts at the left.
                        if (this.m_commonStatusViewModel.ZoomMode == DtZoomModes.Select && useINOriginalSize)
                        {
                            scrollViewerHorizontalPosition = Math.Floor(this.ManuscriptPageBounds.Left);
                        }

                        // ※ManuscriptPageBounds.Leftは画素面の左座標を示している
                        this.WorkPaneScrollViewer.ScrollToHorizontalOffset(scrollViewerHorizontalPosition);
                    }

                    // The ratio recorded here describes the new position, so the next size or zoom
                    // change restores this view. Example: viewport 800 high, vertical position 0,
                    // page space 1000 → ratioY 0.4.
                    if (-1 < pageIndex)
                    {
                        ScrollViewer scllViewr = this.WorkPaneScrollViewer;
                        var ps = this.getPageSpace(pageIndex);
                        double ratioX = 0d;
                        double ratioY = 0d;

                        // Without horizontal overflow the center is recorded as 0.5.
                        if (scllViewr.ViewportWidth < scllViewr.ExtentWidth)
                        {
                            ratioX = (scllViewr.ViewportWidth / 2 + scrollViewerHorizontalPosition) / scllViewr.ExtentWidth;
                        }
                        else
                        {
                            ratioX = 0.5;
                        }

                        ps = this.getPageSpace(pageIndex);
                        ratioY = (scllViewr.ViewportHeight / 2 + scrollViewerVerticalPosition) / ps;
                        this.m_centeringRatio = new Point(ratioX, ratioY);
                    }
                }

                // The first-call branch never falls through to the ratio restoration below.
                return;
            }

            // ページ切り替え中はスクロール位置を調整しない。
            if (m_isSkipScrollToSpecification)
            {
                return;
            }

                // A layout pass so the computed scroll bar visibility below is current.
                this.updateLayoutForWorkPaneScrollViewer();

            // スクロールバーが表示されている場合は、ページの中央を起点にスクロール位置を合わせる。
            if ((this.WorkPaneScrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Visible) ||
                (this.WorkPaneScrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible))
            {
                // Restores the view so the recorded ratio point sits at the viewport center;
                // nothing is done when neither bar is shown.
                ScrollViewer workPaneScrollViewer = this.WorkPaneScrollViewer;

                if (!double.IsNaN(i_centeringRatio.X))
                {
                    // Horizontal target = extent width × ratioX − half the viewport, floored and
                    // never negative.
                    double position = Math.Max(0.0, (workPaneScrollViewer.ExtentWidth * i_centeringRatio.X) - (workPaneScrollViewer.ViewportWidth / 2));
                    position = Math.Floor(position);
                    workPaneScrollViewer.ScrollToHorizontalOffset(position);
                }

                if (!double.IsNaN(i_centeringRatio.Y))
                {
                    // The vertical ratio is relative to the current page's own space, so the page
                    // start (i_pageSpace) is added back.
                    int pageNumber = this.getCurrentPageIndex();

                    double pageSpace = 0.0;

                    if (0 < this.getMaxPageCount() && pageNumber > -1)
                    {
                        pageSpace = this.getPageSpace(pageNumber);
                    }

                    if (0.0 < pageSpace)
                    {
                        // Example: page space 1000, ratioY 0.4, viewport 800, page start 2000 →
                        // 400 − 400 + 2000 = 2000, then clamped inside the page by AdjustInPage.
                        double position = Math.Max(0.0, Math.Floor((pageSpace * i_centeringRatio.Y) - (workPaneScrollViewer.ViewportHeight / 2) + i_pageSpace));
                        position = this.AdjustInPage(position);
                        if (!double.IsNaN(position))
                        {
                            position = Math.Floor(position);
                            scrollToVerticalOffset(workPaneScrollViewer, position);
                        }
                    }

                    // A further layout pass, restoring scroll permissions, so the new offsets take
                    // effect before callers read them.
                    this.updateLayoutForWorkPaneScrollViewer();
                }
            }
        }

        /// <summary>
        /// 現在の原稿ワークペインにおけるズーム率を更新
        /// </summary>
        /// <param name="i_pageSpaces">ページスペース（ページ数分）</param>
        private void updateCenteringRatio(IList<double> i_pageSpaces)
        {
            // 原稿ワークペインにおけるズーム率
            double ratioX = 0.0;
            // Records where the viewport center is: horizontally as a share of the extent width,
            // vertically as a share of the current page's space.
            double ratioY = 0.0;

            int selectedPageNumber = this.getCurrentPageIndex();

            // An invalid current page leaves the ratio at (0,0).
            if (0 <= selectedPageNumber && selectedPageNumber < i_pageSpaces.Count)
            {
                ScrollViewer scllViewr = this.WorkPaneScrollViewer;

                // 表示中心の横位置の全体幅に対する割合
                if (scllViewr.ViewportWidth < scllViewr.ExtentWidth)
                {
                    // Example: viewport 800, offset 100, extent 1600 → (400 + 100) / 1600 =
                    // 0.3125. Without overflow the center counts as 0.5.
                    ratioX = (scllViewr.ViewportWidth / 2 + scllViewr.HorizontalOffset) / scllViewr.ExtentWidth;
                }
                else
                {
                    ratioX = 0.5;
                }

                double pageSpace = 0.0;

                if (0 < this.getMaxPageCount())
                {
                    pageSpace = i_pageSpaces[selectedPageNumber];
                }

                // 現在のページまでの高さ
                double verticalOffset = 0.0;

                for (int i = 0; i < selectedPageNumber; i++)
                {
                    verticalOffset += i_pageSpaces[i];
                }

                // The vertical offset is made relative to the page start. Example: viewport 800,
                // offset 2000, earlier pages 1800, space 1000 → (400 + 200) / 1000 = 0.6. A NaN
                // result is skipped when restoring.
                ratioY = (scllViewr.ViewportHeight / 2 + scllViewr.VerticalOffset - verticalOffset) / pageSpace;
            }

            // Overwrites the stored ratio that scrollToSpecification reapplies after the next
            // layout change.
            this.m_centeringRatio = new Point(ratioX, ratioY);
        }

        /// <summary>
        /// 現在のページのINDEXを取得する
        /// </summary>
        /// <returns>現在のページのINDEX</returns>
        private int getCurrentPageIndex()
        {
            // The shared document's current page index; callers check it against the page count
            // before indexing.
            return this.m_commonStatusViewModel.DocumentViewModel.CurrentPageIndex;
        }

        /// <summary>
        /// ページ最大値を取得する
        /// </summary>
        /// <returns>ページ最大値</returns>
        private int getMaxPageCount()
        {
            // Page count from the document view model; other code also reads Pages.Count directly.
            return this.m_commonStatusViewModel.DocumentViewModel.PageCount;
        }

        /// <summary>
        /// 指定したスクロールビューに対して、設定可能なオフセット位置にスナップする。
        /// </summary>
        /// <param name="scrollViewer">スクロールビュー</param>
        /// <param name="verticalOffset">設定を行うオフセット位置</param>
        private static void scrollToVerticalOffset(ScrollViewer scrollViewer, double verticalOffset)
        {
            // Offsets beyond the scrollable height are lowered to it, and a NaN scrollable height
            // skips the clamp. Negative offsets are passed through unchanged.
            double fixedOffset = verticalOffset;
            if ((double.IsNaN(scrollViewer.ScrollableHeight) == false) && scrollViewer.ScrollableHeight < verticalOffset)
            {
                fixedOffset = Math.Min(fixedOffset, scrollViewer.ScrollableHeight);
            }

            scrollViewer.ScrollToVerticalOffset(fixedOffset);
        }
        #endregion

        #endregion private 関数

        #region CFlowScroll クラス

        /// <summary>
        /// スクロールをおこなうためのクラスです
        /// </summary>
        private class CDtScrollPosition
        {
            /// <summary>
            /// デフォルトコンストラクタ
            /// </summary>
            internal CDtScrollPosition()
            {
                // Holds the result of scroll mapping: the page to show, the offset to apply and
                // whether the current page is kept as is. A fixed result tells _getScrollPosition
                // not to switch pages.
                this.PageIndex = 0;
                this.VerticalOffset = 0.0;
                this.IsFixed = false;
            }

            /// <summary>
            /// 新規コンストラクタ
            /// </summary>
            /// <param name="i_pageIndex">ページインデックス</param>
            /// <param name="i_verticalOffset">垂直スクロール位置</param>
            /// <param name="i_isFixed">ページ固定モードの場合はTrue</param>
            internal CDtScrollPosition(int i_pageIndex, double i_verticalOffset, bool i_isFixed)
            {
                // calculateScrollPosition produces either a fixed position on the current page or
                // a non-fixed position on another page with that page's border offset. The
                // page-fit path returns a fixed position with a NaN offset after switching pages
                // itself.
                this.PageIndex = i_pageIndex;
                this.VerticalOffset = i_verticalOffset;
                this.IsFixed = i_isFixed;
            }

            #region プロパティ

            /// <summary>
            /// ページインデックス
            /// </summary>
            internal int PageIndex { get; set; }

            /// <summary>
            /// 垂直スクロール位置
            /// </summary>
            internal double VerticalOffset { get; set; }

            /// <summary>
            /// ページ固定モードの場合はTrue
            /// </summary>
            internal bool IsFixed { get; set; }

            #endregion プロパティ

            #region toString

            /// <summary>
            /// 文字列表現を返す
            /// </summary>
            /// <returns>各プロパティの値を含む文字列</returns>
            [SuppressMessage("Microsoft.Globalization", "CA1305")]
            public override string ToString()
            {
                // Formats with the current culture, so the offset's decimal separator follows the
                // user's locale.
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} PageIndex: {1} VerticalOffset: {2} IsFixed: {3}", base.ToString(), this.PageIndex, this.VerticalOffset, this.IsFixed);
            }

            #endregion toString
        }
        #endregion CFlowScroll クラス
    }
}
