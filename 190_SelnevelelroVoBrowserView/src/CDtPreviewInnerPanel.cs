/*
 * Scrolls a WPF Grid's children for a ScrollViewer by implementing IScrollInfo and moving a
 * TranslateTransform instead of re-laying out the content. Measure and Arrange feed the viewport
 * and extent into updateScrollData, which clamps the current offsets and tells the ScrollViewer to
 * re-read them. Horizontal offsets are clamped and rounded here directly. Vertical offsets are
 * mapped through the IDtPreviewOwnerControl, so the VerticalOffset reported to the ScrollViewer
 * can differ from the transform's Y. IsHorizontalOffsetChanged and IsVerticalOffsetChanged mark a
 * scroll as user-driven: they are set before an offset is applied and cleared when it is applied,
 * and only then is the new position shared with the owner through ManualHorizontalOffset or
 * ManualVerticalOffset. A preview handler on the ScrollViewer's commands sets these flags and
 * records the last command name, which SetVerticalOffset reads.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Globalization;
using System.Windows.Controls.Primitives;

namespace Selnevel.elroVo.Browser.View
{
    public class CDtPreviewInnerPanel : Grid, IScrollInfo
    {
        #region デファインション

        /// <summary>
        /// スクロールの値。
        /// </summary>
        private const int SCROLL_VALUE = 50;

        /// <summary>
        /// １ページスクロールの判定。<br/>
        /// 逆方向のスクロールで表示されていた箇所が見切れないように。
        /// </summary>
        private const double SCROLL_ONE_PAGE_RATE = 0.9;

        #endregion

        #region フィールド

        /// <summary>
        /// 基底クラスのプロパティのバッキングストア。
        /// スクロールを行う親要素。
        /// </summary>
        private ScrollViewer m_scrollOwner;

        /// <summary>
        /// 最後に行われた操作のコマンド名
        /// </summary>
        private string m_scrollOwnerLastCommandName;

        /// <summary>
        /// スクロール用トランスフォーム。
        /// </summary>
        private TranslateTransform m_transform;

        /// <summary>
        /// 平行移動の計算を受け持つコントロール。
        /// </summary>
        private IDtPreviewOwnerControl m_ownerControl = null;

        /// <summary>
        /// 横の平行移動の座標。
        /// </summary>
        private double m_manualHorizontalOffset;

        /// <summary>
        /// 縦の平行移動の座標。
        /// </summary>
        private double m_manualVerticalOffset;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtPreviewInnerPanel()
        {
            // Scrolling only changes this transform's X and Y, always as negated offsets, so
            // moving the view shifts the rendered content without a new layout pass.
            m_transform = new TranslateTransform();
            this.RenderTransform = m_transform;

            // The setters forward to the owner control, but it is still null here, so nothing is
            // shared at construction.
            ManualHorizontalOffset = 0;
            ManualVerticalOffset = 0;
        }

        #endregion

        #region イベントハンドラ

        /// <summary>
        /// スクロールオーナーを使ったスクロール操作のイベントハンドラ。<br/>
        /// プロパティExtentChangedを使っていると、「配置、折りたたみ」等でスクロール範囲が変更されるたびにスクロールオーナーに知らせる値で呼ばれるのでやめます。
        /// </summary>
        /// <param name="i_sender">イベント発生元。</param>
        /// <param name="i_args">ExecutedRoutedEventArgsオブジェクト。</param>
        void scrollOwnerPreviewExecutedHandler(object i_sender, ExecutedRoutedEventArgs i_args)
        {
            // Only a ScrollViewer that is hidden is skipped; a sender of any other type still goes
            // on to the command checks.
            ScrollViewer sv = i_sender as ScrollViewer;
            if (sv != null && !sv.IsVisible)
            {
                return;
            }

            RoutedCommand routed = i_args.Command as RoutedCommand;
            if (routed != null)
            {
                // The name of every routed command is stored, including ones that are not scroll
                // commands; SetVerticalOffset checks it for "ScrollToVerticalOffset" and then
                // clears it.
                m_scrollOwnerLastCommandName = routed.Name;
                if (m_scrollOwnerLastCommandName == "LineDown"
                    || m_scrollOwnerLastCommandName == "LineUp"
                    || m_scrollOwnerLastCommandName == "PageDown"
                    || m_scrollOwnerLastCommandName == "PageUp"
                    || m_scrollOwnerLastCommandName == "ScrollToVerticalOffset"
                    || m_scrollOwnerLastCommandName == "ScrollToTop"
                    || m_scrollOwnerLastCommandName == "ScrollToBottom")
                {
                    // This runs in the preview phase, before the ScrollViewer executes the command
                    // and calls back into this panel, so the offset change that follows is treated
                    // as a user scroll.
                    IsVerticalOffsetChanged = true;
                }
                else if (m_scrollOwnerLastCommandName == "LineRight"
                    || m_scrollOwnerLastCommandName == "LineLeft"
                    || m_scrollOwnerLastCommandName == "PageRight"
                    || m_scrollOwnerLastCommandName == "PageLeft"
                    || m_scrollOwnerLastCommandName == "ScrollToHorizontalOffset"
                    || m_scrollOwnerLastCommandName == "ScrollToRightEnd"
                    || m_scrollOwnerLastCommandName == "ScrollToLeftEnd")
                {
                    IsHorizontalOffsetChanged = true;
                }
                else if (m_scrollOwnerLastCommandName == "DeferScrollToVerticalOffset")
                {
                    // The parameter is the deferred thumb position, converted with the invariant
                    // culture and passed to the owner's SetPagePopup; no scrolling happens here.
                    double offset = Convert.ToDouble(i_args.Parameter, CultureInfo.InvariantCulture);
                    m_ownerControl.SetPagePopup(offset);
                }
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// スクロール情報を更新。
        /// </summary>
        /// <param name="i_viewportSize">表示領域のサイズ。</param>
        /// <param name="i_extentSize">ユーザがスクロールできる領域のサイズ。</param>
        void updateScrollData(Size i_viewportSize, Size i_extentSize)
        {
            // Stores the new sizes, then reapplies the current offsets so that they stay inside
            // the new scrollable range.
            ViewportWidth = i_viewportSize.Width;
            ViewportHeight = i_viewportSize.Height;
            ExtentWidth = i_extentSize.Width;
            ExtentHeight = i_extentSize.Height;

            // Example: if HorizontalOffset is 300 and the owner's ScrollableWidth is now 200,
            // offsetX becomes 200 and the content moves back accordingly.
            double offsetX = Math.Max(0, HorizontalOffset);
            double offsetY = Math.Max(0, VerticalOffset);

            if (ScrollOwner != null)
            {
                offsetX = Math.Min(offsetX, ScrollOwner.ScrollableWidth);
                offsetY = Math.Min(offsetY, ScrollOwner.ScrollableHeight);
            }

            // Applied through the public setters so the transform follows; these do nothing when
            // scrolling is disabled or there is no owner.
            SetHorizontalOffset(offsetX);
            SetVerticalOffset(offsetY);
            if (ScrollOwner != null)
            {
                ScrollOwner.InvalidateScrollInfo();
            }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 平行移動の計算を受け持つコントロール。
        /// </summary>
        public IDtPreviewOwnerControl OwnerControl
        {
            get
            {
                return m_ownerControl;
            }
            set
            {
                m_ownerControl = value;
            }
        }

        /// <summary>
        /// ユーザがスクロールできる領域のサイズを更新。
        /// </summary>
        /// <param name="i_size">新しいサイズ。</param>
        public void SetExtentSize(Size i_size)
        {
            // Keeps the current viewport and replaces only the extent; Measure and Arrange carry
            // the extent over unchanged, so this is the only way it changes.
            updateScrollData(new Size(ViewportWidth, ViewportHeight), i_size);
            if (ScrollOwner != null)
            {
                ScrollOwner.InvalidateScrollInfo();
                // Remeasuring the ScrollViewer lets it rebuild its scrollbars for the new extent.
                ScrollOwner.InvalidateMeasure();
            }
        }

        /// <summary>
        /// 横スクロールが操作により変更されたかどうか。
        /// </summary>
        public bool IsHorizontalOffsetChanged { get; set; }

        /// <summary>
        /// 縦スクロールが操作により変更されたかどうか。
        /// </summary>
        public bool IsVerticalOffsetChanged { get; set; }

        /// <summary>
        /// 横の平行移動の座標。
        /// </summary>
        public double ManualHorizontalOffset
        {
            get
            {
                return m_manualHorizontalOffset;
            }
            set
            {
                // Set only for user-driven scrolls from SetHorizontalOffset, or from outside; each
                // assignment is reported to the owner control.
                m_manualHorizontalOffset = value;
                if (m_ownerControl != null)
                {
                    m_ownerControl.SharingHorizontalOffset(m_manualHorizontalOffset);
                }
            }
        }

        /// <summary>
        /// 縦の平行移動の座標。
        /// </summary>
        public double ManualVerticalOffset
        {
            get
            {
                return m_manualVerticalOffset;
            }
            set
            {
                // Holds a page-relative value from GetPageVerticalOffset, not the raw scroll
                // position, when set by setVerticalOffset.
                m_manualVerticalOffset = value;
                if (m_ownerControl != null)
                {
                    m_ownerControl.SharingVerticalOffset(m_manualVerticalOffset);
                }
            }
        }

        #endregion

        #region ScrollViewerRelatedImplement

        /// <summary>
        /// 要素ツリーを測定して、各要素のサイズ要求を把握します。
        /// </summary>
        /// <param name="constraint">要素が返す最大サイズ。</param>
        /// <returns>要素が返す所要サイズ。</returns>
        protected override Size MeasureOverride(Size constraint)
        {
            // Measuring children against infinite space makes each DesiredSize its natural size;
            // ArrangeOverride uses these sizes.
            foreach (UIElement element in this.InternalChildren)
            {
                //最初に、制約の無い仮想無限スペースにあると見なして、各要素にサイズを測定させる。
                element.Measure(s_infiniteSize);
            }
            // The constraint becomes the viewport, while the extent stays as SetExtentSize last
            // set it.
            updateScrollData(constraint, new Size(ExtentWidth, ExtentHeight));

            //無限スペースにあると見なしたwidthまたはheightの制約が、predefinedレイアウトのサイズ、要素のサイズに上書きされる。
            if (constraint.Width.Equals(s_infiniteSize.Width))
            {
                // An unbounded dimension cannot be returned as a size, so the panel's DesiredSize
                // is used for it instead.
                constraint.Width = this.DesiredSize.Width;
            }

            if (constraint.Height.Equals(s_infiniteSize.Height))
            {
                constraint.Height = this.DesiredSize.Height;
            }
            return constraint;
        }

        /// <summary>
        /// コンテンツを配置し、各要素の親に対する最終の位置およびサイズを決定します。<br/>
        /// 各要素は横方向の中央に配置します。
        /// </summary>
        /// <param name="arrangeSize">このオブジェクト(親)が計算するサイズ。</param>
        /// <returns>スクロール可能なクライアント領域にあるコンテンツの実際のサイズ。</returns>
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            foreach (UIElement element in this.InternalChildren)
            {
                // Centres each child and rounds up. Example: a width of 800 with a child of 501
                // gives (800-501)/2 = 149.5, so 150. A child wider than the panel gets a left edge
                // of 0.
                double centralLeft = Math.Ceiling(Math.Max(0.0, (arrangeSize.Width - element.DesiredSize.Width) / 2));
                element.Arrange(new Rect(centralLeft, 0, element.DesiredSize.Width, element.DesiredSize.Height));
            }
            // The final arrange size becomes the viewport.
            updateScrollData(arrangeSize, new Size(ExtentWidth, ExtentHeight));
            return arrangeSize;
        }

        /// <summary>
        /// 指定された領域が見えるようにスクロールします。
        /// </summary>
        /// <param name="visual">フォーカスを持つVisual。</param>
        /// <param name="rectangle">見たい領域。</param>
        /// <returns>制約を行った領域。</returns>
        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            // Rect.Empty is returned when the visual is missing, is this panel, or is not a
            // descendant.
            Rect viewRect = Rect.Empty;

            if (rectangle.IsEmpty
                || visual == null
                || visual == this
                || !this.IsAncestorOf(visual))
            {
                return viewRect;
            }

            // このメソッドを実行する子から発生した Visual.MakeVisibleメソッドを制御する。
            Rect targetRect = visual.TransformToAncestor(this).TransformBounds(rectangle);
            // The viewport is built from the offsets before this call scrolls, so the returned
            // intersection uses the old view.
            Rect viewport = new Rect(HorizontalOffset, VerticalOffset, ViewportWidth, ViewportHeight);

            // x 方向のスクロールを行う
            double xOffset = CDtPreviewInnerPanelCommon.GetHorizontalOffset(targetRect, viewport, HorizontalOffset, ScrollOwner);
            // SetHorizontalOffset still clamps and rounds the value returned by the helper.
            SetHorizontalOffset(xOffset);

            // y 方向のスクロールを行う
            double yOffset = CDtPreviewInnerPanelCommon.GetVerticalOffset(targetRect, viewport, VerticalOffset, ScrollOwner);
            // Goes through SetVerticalOffset, so the owner control's page mapping still applies to
            // this value.
            SetVerticalOffset(yOffset);

            viewRect = Rect.Intersect(targetRect, viewport);
            return viewRect;
        }


        /// <summary>
        /// 横にスクロールが可能かを取得または設定。
        /// </summary>
        public bool CanHorizontallyScroll { get; set; }

        /// <summary>
        /// 縦にスクロールが可能かを取得または設定。
        /// </summary>
        public bool CanVerticallyScroll { get; set; }

        /// <summary>
        /// エクステントの高さを取得。
        /// </summary>
        public double ExtentHeight { get; private set; }

        /// <summary>
        /// エクステントの幅を取得。
        /// </summary>
        public double ExtentWidth { get; private set; }

        /// <summary>
        /// スクロール オフセットの水平方向の大きさを取得。
        /// </summary>
        public double HorizontalOffset { get; private set; }

        /// <summary>
        /// スクロールを行う親要素。
        /// </summary>
        public ScrollViewer ScrollOwner
        {
            get
            {
                return m_scrollOwner;
            }
            set
            {
                m_scrollOwner = value;

                //スクロール関連のExecutedイベントを以下のイベントに通知。
                if (m_scrollOwner != null)
                {
                    // Attached as a preview handler so that scrollOwnerPreviewExecutedHandler runs
                    // before the ScrollViewer handles the command.
                    CommandManager.AddPreviewExecutedHandler(m_scrollOwner, scrollOwnerPreviewExecutedHandler);
                }
            }
        }

        /// <summary>
        /// スクロールの縦位置を取得。
        /// </summary>
        public double VerticalOffset { get; private set; }

        /// <summary>
        /// 表示領域の高さを取得。
        /// </summary>
        public double ViewportHeight { get; private set; }

        /// <summary>
        /// 表示領域の幅を取得。
        /// </summary>
        public double ViewportWidth { get; private set; }

        /// <summary>
        /// 左にスクロール。
        /// </summary>
        public void LineLeft()
        {
            // 操作によるスクロールが発生したか状態を記憶
            IsHorizontalOffsetChanged = true;
            // Each line or wheel step moves 50 units; the flag is set first so that
            // SetHorizontalOffset shares the result with the owner.
            SetHorizontalOffset(HorizontalOffset - SCROLL_VALUE);
        }

        /// <summary>
        /// 右にスクロール。
        /// </summary>
        public void LineRight()
        {
            // 操作によるスクロールが発生したか状態を記憶
            IsHorizontalOffsetChanged = true;
            SetHorizontalOffset(HorizontalOffset + SCROLL_VALUE);
        }

        /// <summary>
        /// 左にマウスホイールっぽくスクロール。
        /// </summary>
        public void MouseWheelLeft()
        {
            // 操作によるスクロールが発生したか状態を記憶
            IsHorizontalOffsetChanged = true;
            SetHorizontalOffset(HorizontalOffset - SCROLL_VALUE);
        }

        /// <summary>
        /// 右にマウスホイールっぽくスクロール。
        /// </summary>
        public void MouseWheelRight()
        {
            // 操作によるスクロールが発生したか状態を記憶
            IsHorizontalOffsetChanged = true;
            SetHorizontalOffset(HorizontalOffset + SCROLL_VALUE);
        }

        /// <summary>
        /// 左にページスクロール。
        /// </summary>
        public void PageLeft()
        {
            // 操作によるスクロールが発生したか状態を記憶
            IsHorizontalOffsetChanged = true;
            // A page moves 90% of the viewport. Example: a width of 1000 moves 900, so 100 units
            // of the previous view stay visible.
            SetHorizontalOffset(HorizontalOffset - (ViewportWidth * SCROLL_ONE_PAGE_RATE));
        }

        /// <summary>
        /// 右にページスクロール。
        /// </summary>
        public void PageRight()
        {
            // 操作によるスクロールが発生したか状態を記憶
            IsHorizontalOffsetChanged = true;
            SetHorizontalOffset(HorizontalOffset + (ViewportWidth * SCROLL_ONE_PAGE_RATE));
        }

        /// <summary>
        /// スクロール オフセットの水平方向の大きさを設定します。
        /// </summary>
        /// <param name="offset">スクロール オフセットの大きさ。</param>
        public void SetHorizontalOffset(double offset)
        {
            // With no owner, or with horizontal scrolling disabled, nothing changes and the flag
            // is left as it was.
            if (!CanHorizontallyScroll || ScrollOwner == null)
            {
                return;
            }

            //無限大のスクロールが呼ばれた場合の判定
            if (double.IsInfinity(offset))
            {
                // An infinite offset counts as a user scroll only while Home or End is held
                // without Ctrl.
                if (Keyboard.IsKeyDown(Key.Home) || Keyboard.IsKeyDown(Key.End))
                {
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control)
                    {
                        IsHorizontalOffsetChanged = true;
                    }
                }
            }

            double scrollOffset = offset;
            // Clamped to [0, ScrollableWidth]: negative infinity becomes 0 and positive infinity
            // becomes ScrollableWidth.
            if (scrollOffset < 0)
            {
                scrollOffset = 0;
            }
            else if (scrollOffset > ScrollOwner.ScrollableWidth)
            {
                scrollOffset = ScrollOwner.ScrollableWidth;
            }
            // RoundOffset receives the extent and the viewport along with the clamped value.
            scrollOffset = CDtPreviewInnerPanelCommon.RoundOffset(scrollOffset, ExtentWidth, ViewportWidth);

            // The transform and the owner are updated only when the rounded offset actually
            // changed.
            if (!scrollOffset.Equals(HorizontalOffset))
            {
                HorizontalOffset = scrollOffset;
                m_transform.X = -HorizontalOffset;
                this.InvalidateArrange();

                if (IsHorizontalOffsetChanged)
                {
                    // Only user-driven changes are shared with the owner; programmatic changes
                    // such as layout clamping are not.
                    ManualHorizontalOffset = HorizontalOffset;
                }
            }

            // Cleared even when the offset did not change, so a stale flag cannot mark a later
            // programmatic scroll.
            IsHorizontalOffsetChanged = false;
        }

        /// <summary>
        /// ラインダウンする。
        /// </summary>
        public void LineDown()
        {
            IsVerticalOffsetChanged = true;
            // scrollVertically adds this delta to the current VerticalOffset.
            scrollVertically(SCROLL_VALUE);
        }

        /// <summary>
        /// ラインアップする。
        /// </summary>
        public void LineUp()
        {
            IsVerticalOffsetChanged = true;
            scrollVertically(-SCROLL_VALUE);
        }

        /// <summary>
        /// マウスホイールっぽくダウンする。
        /// </summary>
        public void MouseWheelDown()
        {
            IsVerticalOffsetChanged = true;
            scrollVertically(SCROLL_VALUE);
        }

        /// <summary>
        /// マウスホイールっぽくアップする。
        /// </summary>
        public void MouseWheelUp()
        {
            IsVerticalOffsetChanged = true;
            scrollVertically(-SCROLL_VALUE);
        }

        /// <summary>
        /// ページダウンする。
        /// </summary>
        public void PageDown()
        {
            // When the owner overrides paging, its PageDown is tried first with the flag cleared.
            // If it returns false, a normal 90% page scroll is done as a user scroll.
            if (m_ownerControl?.IsOverridePageScroll ?? false)
            {
                // 例外的な上下スクロールを行った場合は、スクロールバー調整はしない
                IsVerticalOffsetChanged = false;
                if (!m_ownerControl.PageDown())
                {
                    IsVerticalOffsetChanged = true;
                    scrollVertically(ViewportHeight * SCROLL_ONE_PAGE_RATE);
                }
            }
            else
            {
                IsVerticalOffsetChanged = true;
                scrollVertically(ViewportHeight * SCROLL_ONE_PAGE_RATE);
            }
        }

        /// <summary>
        /// ページアップする。
        /// </summary>
        public void PageUp()
        {
            if (m_ownerControl?.IsOverridePageScroll ?? false)
            {
                // 例外的な上下スクロールを行った場合は、スクロールバー調整はしない
                IsVerticalOffsetChanged = false;
                if (!m_ownerControl.PageUp())
                {
                    IsVerticalOffsetChanged = true;
                    scrollVertically(-(ViewportHeight * SCROLL_ONE_PAGE_RATE));
                }
            }
            else
            {
                IsVerticalOffsetChanged = true;
                scrollVertically(-(ViewportHeight * SCROLL_ONE_PAGE_RATE));
            }
        }

        /// <summary>
        /// スクロール オフセットの垂直方向の大きさを設定します。
        /// </summary>
        /// <param name="offset">スクロール オフセットの大きさ。</param>
        public void SetVerticalOffset(double offset)
        {
            // These early returns leave IsVerticalOffsetChanged untouched.
            if (!CanVerticallyScroll || ScrollOwner == null)
            {
                return;
            }

            if (!double.IsInfinity(offset))
            {
                // Unlike the horizontal axis, a finite offset outside [0, ScrollableHeight] is
                // ignored rather than clamped.
                if (offset < 0 || ScrollOwner.ScrollableHeight < offset)
                {
                    return;
                }
            }
            else
            {
                if (Keyboard.IsKeyDown(Key.Home) || Keyboard.IsKeyDown(Key.End))
                {
                    // Here Ctrl must be held to count as a user scroll, the opposite of the
                    // horizontal test.
                    if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                    {
                        IsVerticalOffsetChanged = true;
                    }
                }
            }

            // Infinite offsets and the ScrollToVerticalOffset command use the owner's
            // GetScrollPosition(offset, true). The command name is cleared so that only this one
            // call takes this path.
            if (double.IsInfinity(offset) || m_scrollOwnerLastCommandName == "ScrollToVerticalOffset")
            {
                m_scrollOwnerLastCommandName = string.Empty;

                //表示する先頭ページ index
                if (m_ownerControl != null)
                {
                    double scrollPos = m_ownerControl.GetScrollPosition(offset, true);
                    scrollPos = CDtPreviewInnerPanelCommon.RoundOffset(scrollPos, ExtentHeight, ViewportHeight);
                    // A NaN position from the owner means no scroll is applied.
                    if (!double.IsNaN(scrollPos))
                    {
                        // VerticalOffset takes the requested offset, while the transform uses the
                        // position mapped by the owner.
                        setVerticalOffset(offset, scrollPos, false);
                    }
                }
            }
            else
            {
                double scrollOffset = 0;
                // Other finite offsets are rounded, then adjusted by the owner's AdjustInPage
                // before they are applied.
                scrollOffset = CDtPreviewInnerPanelCommon.RoundOffset(offset, ExtentHeight, ViewportHeight);

                if (m_ownerControl != null)
                {
                    double toSetoffset = m_ownerControl.AdjustInPage(scrollOffset);
                    setVerticalOffset(offset, toSetoffset, false);
                }
            }
        }

        /// <summary>
        /// 実際に縦スクロールを設定する処理を行う
        /// </summary>
        /// <param name="i_offset">スクロール位置</param>
        /// <param name="i_adjustedOffset">ページ補正後のスクロール位置</param>
        /// <param name="i_isNeedToRound">丸めが必要かどうか</param>
        void setVerticalOffset(double i_offset, double i_adjustedOffset, bool i_isNeedToRound)
        {
            double scrollOffset = i_adjustedOffset;
            if (i_isNeedToRound)
            {
                scrollOffset = CDtPreviewInnerPanelCommon.RoundOffset(i_adjustedOffset, ExtentHeight, ViewportHeight);
            }

            // An update happens when either the reported offset or the visual position differs,
            // because the two can change independently.
            if (!VerticalOffset.Equals(i_offset) || !m_transform.Y.Equals(-scrollOffset))
            {
                VerticalOffset = i_offset;
                m_transform.Y = -scrollOffset;
                this.InvalidateArrange();

                if (IsVerticalOffsetChanged)
                {
                    // The owner converts the visual position into a page-relative offset before it
                    // is shared.
                    double pageOffset = m_ownerControl.GetPageVerticalOffset(scrollOffset);
                    ManualVerticalOffset = pageOffset;
                }
            }

            // Always cleared here, so the caller must set the flag again before each user-driven
            // scroll.
            IsVerticalOffsetChanged = false;
        }

        /// <summary>
        /// 縦スクロールを行う
        /// </summary>
        /// <param name="i_offset">スクロール位置</param>
        void scrollVertically(double i_offset)
        {
            if (!CanVerticallyScroll || ScrollOwner == null)
            {
                return;
            }

            // The delta becomes an absolute position, clamped into the scrollable range.
            double scrollOffset = roundVerticalOffset(i_offset);

            // Relative moves call GetScrollPosition with false, unlike the absolute path in
            // SetVerticalOffset, which passes true.
            double scrollPos = m_ownerControl.GetScrollPosition(scrollOffset, false);
            if (!double.IsNaN(scrollPos))
            {
                // For relative moves the reported offset and the transform position are the same
                // value.
                setVerticalOffset(scrollPos, scrollPos, false);
            }
        }

        /// <summary>
        /// 移動後の縦スクロール座標をスクロール可能範囲に収める
        /// </summary>
        /// <param name="i_offset">縦方向の移動量</param>
        /// <returns>範囲内に収めた座標</returns>
        double roundVerticalOffset(double i_offset)
        {
            // Example: an offset of 100 with a delta of -150 gives -50, so 0. An offset of 980
            // with a delta of 50 and a ScrollableHeight of 1000 gives 1030, so 1000.
            double scrollOffset = VerticalOffset + i_offset;
            if (scrollOffset < 0)
            {
                scrollOffset = 0;
            }
            else if (ScrollOwner != null && ScrollOwner.ScrollableHeight < scrollOffset)
            {
                scrollOffset = ScrollOwner.ScrollableHeight;
            }

            return scrollOffset;
        }

        /// <summary>
        /// sizeキャッシュ。
        /// </summary>
        private static Size s_infiniteSize = new Size(double.PositiveInfinity, double.PositiveInfinity);

        #endregion
    }
}
