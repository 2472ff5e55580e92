/*
 * A WrapPanel that puts every visible child into one uniform slot and implements IScrollInfo, so a
 * ScrollViewer scrolls it by sliding all children with animated TranslateTransforms.
 * MeasureOverride works out the slot size, the wrap width and the extent, and then
 * verifyScrollData stores the viewport and extent, clamps the offsets and tells the ScrollViewer.
 * ArrangeOverride lays the children out row by row at their unscrolled positions inside the stored
 * viewport width, then moves them by the current offsets. Every scroll command ends in
 * SetHorizontalOffset or SetVerticalOffset, which clamp the value and start the slide. Arrange and
 * scrolling both read the slot size and viewport that measure stores, so a measure pass must come
 * first.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    /// <summary>
    /// Scrollable version of <see cref="WrapPanel"/>.
    /// </summary>
    /// <seealso cref="http://stackoverflow.com/questions/2284873/wpf-scrollable-wrappanel/2286944#2286944"/>
    public class CDtContentsScrollableWrapPanel : WrapPanel, IScrollInfo
    {
        /// <summary>
        /// Identifies the <see cref="ColumnCount"/> attached property.
        /// </summary>
        public static readonly DependencyProperty ColumnCountProperty =
            DependencyProperty.RegisterAttached("ColumnCount", typeof(int), typeof(CDtContentsScrollableWrapPanel), new PropertyMetadata(0));

        /// <summary>
        /// Identifies the <see cref="RowCount"/> attached property.
        /// </summary>
        public static readonly DependencyProperty RowCountProperty =
            DependencyProperty.RegisterAttached("RowCount", typeof(int), typeof(CDtContentsScrollableWrapPanel), new PropertyMetadata(0));

        /// <summary>
        /// Identifies the <see cref="ActualItemHeight"/> attached property.
        /// </summary>
        public static readonly DependencyProperty ActualItemHeightProperty =
            DependencyProperty.RegisterAttached("ActualItemHeight", typeof(double), typeof(CDtContentsScrollableWrapPanel), new PropertyMetadata(0.0));

        /// <summary>
        /// Identifies the <see cref="ActualItemWidth"/> attached property.
        /// </summary>
        public static readonly DependencyProperty ActualItemWidthProperty =
            DependencyProperty.RegisterAttached("ActualItemWidth", typeof(double), typeof(CDtContentsScrollableWrapPanel), new PropertyMetadata(0.0));

        /// <summary>
        /// Line length.
        /// </summary>
        private const int LINE_LENGTH = 16;

        /// <summary>
        /// 静的コンストラクタ
        /// </summary>
        static CDtContentsScrollableWrapPanel()
        {
            // Makes the panel look up a style keyed by its own type rather than inheriting the
            // WrapPanel default style key.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CDtContentsScrollableWrapPanel),
                new FrameworkPropertyMetadata(typeof(CDtContentsScrollableWrapPanel)));
        }

        /// <summary>
        /// Gets or sets the number of columns.
        /// </summary>
        /// <returns>
        ///	The number of columns.
        /// </returns>
        public int ColumnCount
        {
            // When positive, MeasureOverride fixes the wrap width to Math.Ceiling(slot width ×
            // ColumnCount); zero or less leaves the available width as the wrap width.
            get
            {
                return (int)this.GetValue(ColumnCountProperty);
            }
            set
            {
                this.SetValue(ColumnCountProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the number of rows.
        /// </summary>
        /// <returns>
        ///	The number of rows.
        /// </returns>
        public int RowCount
        {
            // When positive, the slot height starts as available height divided by RowCount; an
            // explicit ItemHeight or the first child's height can still replace it.
            get
            {
                return (int)this.GetValue(RowCountProperty);
            }
            set
            {
                this.SetValue(RowCountProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the actual height of the items.
        /// </summary>
        /// <returns>
        ///	The height of the items.
        /// </returns>
        public double ActualItemHeight
        {
            // Overwritten at the end of every measure pass with the slot height actually used, so
            // a value set from outside does not last past the next layout.
            get
            {
                return (double)this.GetValue(ActualItemHeightProperty);
            }
            set
            {
                this.SetValue(ActualItemHeightProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the actual width of the items.
        /// </summary>
        /// <returns>
        ///	The width of the items.
        /// </returns>
        public double ActualItemWidth
        {
            // Overwritten at the end of every measure pass with the slot width actually used.
            get
            {
                return (double)this.GetValue(ActualItemWidthProperty);
            }
            set
            {
                this.SetValue(ActualItemWidthProperty, value);
            }
        }

        #region IScrollInfo Members

        /// <summary>
        /// Static, so every instance shares the same 200 ms slide length.
        /// </summary>
        private static TimeSpan _scrollAnimationLength = TimeSpan.FromMilliseconds(200);
        private bool _canHorizontallyScroll;

        private bool _canVerticallyScroll;

        /// <summary>
        /// Total content height in the same units as the offsets, computed by MeasureOverride from
        /// the number of rows times the slot height.
        /// </summary>
        private double _extentHeight;

        private double _extentWidth;

        /// <summary>
        /// Target offset already clamped to [0, ExtentWidth − ViewportWidth]; while a slide runs,
        /// the children's transforms lag behind this value.
        /// </summary>
        private double _horizontalOffset;

        private ScrollViewer _scrollOwner;

        /// <summary>
        /// Uniform slot size shared by measure, arrange and the line-scroll methods. Until the
        /// first measure it is Size.Empty, whose width and height are negative infinity, so a
        /// content line step then clamps to offset 0.
        /// </summary>
        private Size _childSize = Size.Empty;

        private double _verticalOffset;

        /// <summary>
        /// Set from the measure constraint; an infinite constraint is replaced by the extent in
        /// verifyScrollData.
        /// </summary>
        private double _viewportHeight;

        private double _viewportWidth;

        /// <summary>
        /// スクロール可能にする
        /// </summary>
        public bool CanHorizontallyScroll
        {
            get
            {
                return _canHorizontallyScroll;
            }

            set
            {
                _canHorizontallyScroll = value;
            }
        }

        /// <summary>
        /// スクロール可能にする
        /// </summary>
        public bool CanVerticallyScroll
        {
            get
            {
                return _canVerticallyScroll;
            }

            set
            {
                _canVerticallyScroll = value;
            }
        }

        /// <summary>
        /// 高さ
        /// </summary>
        public double ExtentHeight
        {
            get
            {
                return _extentHeight;
            }
        }

        /// <summary>
        /// 幅
        /// </summary>
        public double ExtentWidth
        {
            get
            {
                return _extentWidth;
            }
        }

        /// <summary>
        /// 水平オフセット
        /// </summary>
        public double HorizontalOffset
        {
            get
            {
                return _horizontalOffset;
            }
        }

        /// <summary>
        /// スクロールオーナ
        /// </summary>
        public ScrollViewer ScrollOwner
        {
            get
            {
                return _scrollOwner;
            }

            set
            {
                _scrollOwner = value;
            }
        }

        /// <summary>
        /// 垂直オフセット
        /// </summary>
        public double VerticalOffset
        {
            get
            {
                return _verticalOffset;
            }
        }

        /// <summary>
        /// 表示エリア高さ
        /// </summary>
        public double ViewportHeight
        {
            get
            {
                return _viewportHeight;
            }
        }

        /// <summary>
        /// 表示エリア幅
        /// </summary>
        public double ViewportWidth
        {
            get
            {
                return _viewportWidth;
            }
        }

        /// <summary>
        /// Scrolls down within content by one logical unit.
        /// </summary>
        public void LineDown()
        {
            // The default step is the fixed LINE_LENGTH of 16 units. It is used when there is no
            // owner or when the owner scrolls by pixels.
            var fOffset = this.VerticalOffset + LINE_LENGTH;

            if (ScrollOwner != null)
            {
                if (ScrollOwner.CanContentScroll)
                {
                    // With content scrolling on, a line is one slot row: from offset 30 with
                    // 30-high slots the target becomes 60, before SetVerticalOffset clamps it.
                    fOffset = this.VerticalOffset + _childSize.Height;
                }
            }

            this.SetVerticalOffset(fOffset);
        }

        /// <summary>
        /// Scrolls left within content by one logical unit.
        /// </summary>
        public void LineLeft()
        {
            // A result below zero is clamped to 0 by SetHorizontalOffset, so repeated LineLeft
            // calls stop at the left edge.
            var fOffset = this.HorizontalOffset - LINE_LENGTH;

            if (ScrollOwner != null)
            {
                if (ScrollOwner.CanContentScroll)
                {
                    fOffset = this.HorizontalOffset - _childSize.Width;
                }
            }

            this.SetHorizontalOffset(fOffset);
        }

        /// <summary>
        /// Scrolls right within content by one logical unit.
        /// </summary>
        public void LineRight()
        {
            var fOffset = this.HorizontalOffset + LINE_LENGTH;

            if (ScrollOwner != null)
            {
                if (ScrollOwner.CanContentScroll)
                {
                    fOffset = this.HorizontalOffset + _childSize.Width;
                }
            }

            this.SetHorizontalOffset(fOffset);
        }

        /// <summary>
        /// Scrolls up within content by one logical unit.
        /// </summary>
        public void LineUp()
        {
            var fOffset = this.VerticalOffset - LINE_LENGTH;

            if (ScrollOwner != null)
            {
                if (ScrollOwner.CanContentScroll)
                {
                    fOffset = this.VerticalOffset - _childSize.Height;
                }
            }

            this.SetVerticalOffset(fOffset);
        }

        /// <summary>
        /// 子領域が表示領域になるように調整
        /// </summary>
        /// <param name="visual">The child element that should become visible.</param>
        /// <param name="rectangle">The region that will become visible</param>
        /// <returns>
        /// 領域
        /// </returns>
        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            //子領域のサイズをチェック
            var fRect = rectangle;
            // The rectangle comes back unchanged when it is empty, when the panel itself is the
            // target, or when the visual is not inside this panel.
            if (!fRect.IsEmpty && visual != this && IsAncestorOf(visual))
            {
                //子領域の位置を取得
                fRect = visual.TransformToAncestor(this).TransformBounds(fRect);

                //表示領域を決定
                Rect viewRect = new Rect(this.HorizontalOffset, this.VerticalOffset, this.ViewportWidth, this.ViewportHeight);

                //表示領域の位置をもとに、子領域の位置を調整
                fRect.X += viewRect.X;
                // Adding the current offsets turns the child's bounds into content coordinates,
                // the same space as viewRect.
                fRect.Y += viewRect.Y;
                // Each axis is solved on its own. The result is the new top-left of the viewport
                // that brings the child into view, or the old one if no move is needed.
                viewRect.X = calculateScrollOffset(viewRect.Left, viewRect.Right, fRect.Left, fRect.Right);
                viewRect.Y = calculateScrollOffset(viewRect.Top, viewRect.Bottom, fRect.Top, fRect.Bottom);

                // These setters clamp and animate, but viewRect keeps the unclamped values for the
                // intersection below.
                this.SetHorizontalOffset(viewRect.X);
                this.SetVerticalOffset(viewRect.Y);

                // What is returned is only the part of the target that overlaps the new view,
                // moved back into viewport-relative coordinates. It is empty if they do not
                // overlap.
                fRect.Intersect(viewRect);
                fRect.X -= viewRect.X;
                fRect.Y -= viewRect.Y;
            }

            return fRect;
        }

        /// <summary>
        /// Moves down within content by one logical unit.
        /// </summary>
        public void MouseWheelDown()
        {
            // Each wheel notch moves one line, so the wheel step follows the same CanContentScroll
            // rule as LineDown.
            LineDown();
        }

        /// <summary>
        /// Moves left within content by one logical unit.
        /// </summary>
        public void MouseWheelLeft()
        {
            LineLeft();
        }

        /// <summary>
        /// Moves right within content by one logical unit.
        /// </summary>
        public void MouseWheelRight()
        {
            LineRight();
        }

        /// <summary>
        /// Moves up within content by one logical unit.
        /// </summary>
        public void MouseWheelUp()
        {
            LineUp();
        }

        /// <summary>
        /// Scrolls down within content by one page.
        /// </summary>
        public void PageDown()
        {
            // A page is one full viewport height; clamping stops it at the last page rather than
            // past the content.
            this.SetVerticalOffset(this.VerticalOffset + this.ViewportHeight);
        }

        /// <summary>
        /// Scrolls left within content by one page.
        /// </summary>
        public void PageLeft()
        {
            this.SetHorizontalOffset(this.HorizontalOffset - this.ViewportWidth);
        }

        /// <summary>
        /// Scrolls right within content by one page.
        /// </summary>
        public void PageRight()
        {
            this.SetHorizontalOffset(this.HorizontalOffset + this.ViewportWidth);
        }

        /// <summary>
        /// Scrolls up within content by one page.
        /// </summary>
        public void PageUp()
        {
            this.SetVerticalOffset(this.VerticalOffset - this.ViewportHeight);
        }

        /// <summary>
        /// Sets the amount of horizontal offset.
        /// </summary>
        /// <param name="offset">The degree to which content is horizontally offset from the containing viewport.</param>
        public void SetHorizontalOffset(double offset)
        {
            // Clamp to [0, extent − viewport]. With extent 300 and viewport 100, a request of 250
            // gives 200 and −20 gives 0. When the content fits (extent 90, viewport 100), Math.Max
            // yields 0.
            var fNewValue = Math.Max(0, Math.Min(offset, this.ExtentWidth - this.ViewportWidth));
            // Requests that clamp to the current value return here, so no new animation is started
            // for a no-op scroll such as LineDown at the bottom.
            if (fNewValue != this._horizontalOffset)
            {
                // scroll receives the new X directly and the current Y from the property, so
                // storing the field afterwards does not change what is animated.
                this.scroll(fNewValue, this.VerticalOffset, true);
                this._horizontalOffset = fNewValue;
            }
        }

        /// <summary>
        /// Sets the amount of vertical offset.
        /// </summary>
        /// <param name="offset">The degree to which content is vertically offset from the containing viewport.</param>
        public void SetVerticalOffset(double offset)
        {
            var fNewValue = Math.Max(0, Math.Min(offset, this.ExtentHeight - this.ViewportHeight));
            if (fNewValue != this._verticalOffset)
            {
                // Passes the unchanged horizontal offset so only the vertical motion changes; the
                // X animation is restarted toward the same target.
                this.scroll(this.HorizontalOffset, fNewValue, true);
                this._verticalOffset = fNewValue;
            }
        }

        #endregion IScrollInfo Members

        /// <summary>
        ///     Creates a text representation of this object.
        /// </summary>
        /// <returns>
        ///     A 
        ///     <see cref="System.String"/>
        ///      representation of this 
        ///     <see cref="System.Windows.Controls.WrapPanel"/>
        ///     .
        ///   </returns>
        public override string ToString()
        {
            // Numbers are formatted with the current culture, so decimal separators follow the
            // user's locale.
            return string.Format(
                CultureInfo.CurrentCulture, "Base: {0} ColumnCount: {1} RowCount: {2} ActualItemHeight: {3} ActualItemWidth: {4} CanHorizontallyScroll : {5} CanVerticallyScroll: {6} ExtentHeight: {7} ExtentWidth: {8} HorizontalOffset: {9} VerticalOffset: {10} ScrollOwner: {11} ViewportHeight: {12} ViewportWidth: {13} ",
                base.ToString(),
                this.ColumnCount,
                this.RowCount,
                this.ActualItemHeight,
                this.ActualItemWidth,
                this.CanHorizontallyScroll,
                this.CanVerticallyScroll,
                this.ExtentHeight,
                this.ExtentWidth,
                this.HorizontalOffset,
                this.VerticalOffset,
                this.ScrollOwner,
                this.ViewportHeight,
                this.ViewportWidth);
        }

        /// <summary>
        ///  サイズ設定
        /// </summary>
        /// <param name="availableSize">利用可能サイズ</param>
        /// <returns>利用可能サイズに合わせたサイズ</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // fAreaSize is the width used in the current row, fLineHeight the height of that row,
            // and the extent values grow as rows are added.
            var fAreaSize = 0.0;
            var fLineHeight = 0.0;
            var fExtentSizeWidth = 0.0;
            var fExtentSizeHeight = 0.0;
            var fConstraint = availableSize;

            // An explicit ItemWidth with a ColumnCount fixes the wrap width before any child is
            // measured; the first-child step below may recompute it.
            if ((this.ColumnCount > 0) && (!Double.IsNaN(this.ItemWidth)))
            {
                fConstraint.Width = Math.Ceiling(this.ItemWidth * this.ColumnCount);
                fExtentSizeWidth = fConstraint.Width;
            }

            // Infinity marks a slot dimension as not yet known. Either an explicit setting or the
            // first visible child fills it in.
            this._childSize = new Size(Double.PositiveInfinity, Double.PositiveInfinity);

            if (this.RowCount > 0 && !Double.IsNaN(availableSize.Height))
            {
                // An infinite available height divided by RowCount stays infinite, so the first
                // child's height is used in that case.
                this._childSize.Height = availableSize.Height / this.RowCount;
            }

            // An explicit ItemWidth or ItemHeight takes precedence over the RowCount split and
            // over the first child's size.
            if (!Double.IsNaN(this.ItemWidth))
            {
                this._childSize.Width = this.ItemWidth;
            }

            if (!Double.IsNaN(this.ItemHeight))
            {
                this._childSize.Height = this.ItemHeight;
            }

            var fIsFirst = true;
            for (int iCntLoop = 0; iCntLoop < this.Children.Count; iCntLoop++)
            {
                UIElement fChild = this.Children[iCntLoop];

                // Collapsed children take no slot and do not affect wrapping or the extent.
                if (fChild.Visibility == Visibility.Collapsed)
                {
                    continue;
                }

                // Every child is measured with the shared slot size, but its desired size is only
                // used for the first visible child. Later children get the slot whatever they
                // want.
                fChild.Measure(this._childSize);

                Size fCurrentSize = fChild.DesiredSize;
                double fElementWidth = fCurrentSize.Width;
                double fElementHeight = fCurrentSize.Height;

                // Only the first visible child can fill a still-infinite slot dimension. If no
                // child is visible, the slot stays infinite and so does ActualItemWidth/Height
                // unless ItemWidth/ItemHeight are set.
                if (fIsFirst)
                {
                    if (Double.IsPositiveInfinity(this._childSize.Width))
                    {
                        this._childSize.Width = fElementWidth;
                    }

                    if (Double.IsPositiveInfinity(this._childSize.Height))
                    {
                        this._childSize.Height = fElementHeight;
                    }

                    // Now that the slot width is known, the wrap width is ColumnCount slots, e.g.
                    // 3 columns of a 40-wide slot give Math.Ceiling(120) = 120.
                    if (this.ColumnCount > 0)
                    {
                        fConstraint.Width = Math.Ceiling(this._childSize.Width * this.ColumnCount);
                        fExtentSizeWidth = fConstraint.Width;
                    }

                    fIsFirst = false;
                }

                // A child that would pass the wrap width starts a new row. With width 120 and
                // 40-wide slots, seven children fill rows of 3, 3 and 1. An infinite width never
                // wraps, so everything stays on one row.
                if (fAreaSize + this._childSize.Width > fConstraint.Width)
                {
                    fExtentSizeHeight += fLineHeight;

                    fAreaSize = 0.0;
                    fLineHeight = 0.0;
                }

                fAreaSize += this._childSize.Width;

                // Every slot has the same height, so after the first child in a row the row height
                // always equals the slot height.
                if (this._childSize.Height > fLineHeight)
                {
                    fLineHeight = this._childSize.Height;
                }

                // The extent width is the widest row, which can exceed the wrap width when one
                // slot is wider than the constraint.
                if (fAreaSize > fExtentSizeWidth)
                {
                    fExtentSizeWidth = fAreaSize;
                }
            }

            // The last row is only counted here. The seven-child example with 30-high slots gives
            // 3 × 30 = 90.
            fExtentSizeHeight += fLineHeight;

            // The layout constraint becomes the viewport; an infinite side is replaced by the
            // extent there.
            this.verifyScrollData(fConstraint, new Size(fExtentSizeWidth, fExtentSizeHeight));

            this.ActualItemWidth = this._childSize.Width;
            this.ActualItemHeight = this._childSize.Height;

            // The panel asks for its viewport size, not its content size; the content beyond it is
            // reached by scrolling.
            return new Size(this._viewportWidth, this._viewportHeight);
        }

        /// <summary>
        /// レイアウト領域を決定
        /// </summary>
        /// <param name="finalSize">要素サイズ</param>
        /// <returns>利用可能サイズに合わせたサイズ</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // A panel with no children arranges nothing and still reports the viewport size.
            if (this.Children != null && this.Children.Count > 0)
            {
                double fArea = 0.0;
                double fLineHeight = 0.0;
                double fExtendSizeWidth = 0.0;
                double fExtendSizeHeight = 0.0;

                for (Int32 iCntLoop = 0; iCntLoop < this.Children.Count; iCntLoop++)
                {
                    UIElement fChild = this.Children[iCntLoop];

                    //Visibility.Collapsedな要素は除外してArrange
                    if (fChild.Visibility == Visibility.Collapsed)
                    {
                        continue;
                    }

                    // Wraps against the viewport width stored by measure rather than finalSize,
                    // using the same rule as MeasureOverride, so rows match the extent computed
                    // there.
                    if (fArea + this._childSize.Width > this._viewportWidth)
                    {
                        fExtendSizeHeight += fLineHeight;

                        fArea = 0.0;
                        fLineHeight = 0.0;
                    }

                    // Children are placed at their unscrolled content positions in uniform slots.
                    // Scrolling is done only by the render transform, so offset changes do not
                    // need a new arrange.
                    fChild.Arrange(new Rect(fArea, fExtendSizeHeight, this._childSize.Width, this._childSize.Height));

                    fArea += this._childSize.Width;

                    if (this._childSize.Height > fLineHeight)
                    {
                        fLineHeight = this._childSize.Height;
                    }

                    if (fArea > fExtendSizeWidth)
                    {
                        fExtendSizeWidth = fArea;
                    }

                    // Applies the current offsets to this child, so children arranged after a
                    // scroll appear at the scrolled position.
                    this.setChildOffset(fChild);
                }

                fExtendSizeHeight += fLineHeight;
            }

            // finalSize is ignored; the arranged size is the viewport stored by the last measure.
            return new Size(this._viewportWidth, this._viewportHeight);
        }

        /// <summary>
        /// スクロール領域オフセットを計算
        /// </summary>
        /// <param name="i_TopView">表示領域トップ位置</param>
        /// <param name="i_BottomView">表示領域ボトム位置</param>
        /// <param name="i_TopChild">子領域トップ位置</param>
        /// <param name="i_BottomChild">子領域ボトム位置</param>
        /// <returns>スクロールオフセット</returns>
        private static double calculateScrollOffset(double i_TopView, double i_BottomView, double i_TopChild, double i_BottomChild)
        {
            // Works on one axis in content coordinates. The result is the new start of the view:
            // unchanged if the child is not hidden at one end, otherwise aligned to the child's
            // start or end.
            double fNewOffset = i_TopView;

            //上に隠れている子領域
            bool fIsHideTop = false;
            // Hidden above means the child starts before the view and also ends before the view's
            // end.
            if (i_TopChild < i_TopView && i_BottomChild < i_BottomView)
            {
                fIsHideTop = true;
            }

            //下に隠れている子領域
            bool fIsHideBottom = false;
            // Hidden below means the child ends after the view and also starts after the view's
            // start. A child that sticks out at both ends is neither, so the view stays.
            if (i_BottomChild > i_BottomView && i_TopChild > i_TopView)
            {
                fIsHideBottom = true;
            }

            //1画面より大きい子要素
            bool fIslargier = false;
            // The child is taller (or wider) than the view, so it cannot be shown in full.
            if (i_BottomChild - i_TopChild > i_BottomView - i_TopView)
            {
                fIslargier = true;
            }

            //隠れていない
            if (!fIsHideTop && !fIsHideBottom)
            {
                fNewOffset = i_TopView;
            }
            //上部隠れ
            else if (fIsHideTop && !fIslargier)
            {
                // View 50–150, child 20–40: the view moves to start at 20.
                fNewOffset = i_TopChild;
            }
            else if (fIsHideBottom & fIslargier)
            {
                // A child larger than the view and hidden below is aligned to its start, so its
                // beginning is shown.
                fNewOffset = i_TopChild;
            }
            else
            {
                //下部隠れ
                fNewOffset = i_BottomChild - (i_BottomView - i_TopView);
            }

            // Otherwise the child's end is aligned to the view's end: view 0–100 with child
            // 120–150 gives 150 − 100 = 50.
            return fNewOffset;
        }

        /// <summary>
        /// スクロール
        /// </summary>
        /// <param name="i_offsetx">X方向位置</param>
        /// <param name="i_offsety">Y方向位置</param>
        /// <param name="isAnimation">anime実行有無</param>
        private void scroll(double i_offsetx, double i_offsety, bool isAnimation)
        {
			// With no children there is nothing to slide; the caller still stores the new offset.
			if (this.Children != null && this.Children.Count > 0)
			{
				TimeSpan animationLength = TimeSpan.Zero;
				// The callers in this class always pass true; the false path still animates, but
				// over a single tick.
				if (isAnimation)
				{
					animationLength = _scrollAnimationLength;
				}
				else
				{
					animationLength = TimeSpan.FromTicks(1);
				}

				foreach (UIElement element in this.Children)
				{
					// Any other kind of RenderTransform on a child is replaced by a
					// TranslateTransform, so other transforms cannot be kept on children of this
					// panel.
					TranslateTransform tt = element.RenderTransform as TranslateTransform;
					if (tt == null)
					{
						tt = new TranslateTransform();
						element.RenderTransform = tt;
					}

					// The offset is negated because content slides opposite to the scroll. SnapshotAndReplace
					// lets a new slide start from the value a running one has reached, so fast
					// wheel steps within the 200 ms chain smoothly instead of jumping.
					tt.BeginAnimation(TranslateTransform.XProperty, new DoubleAnimation(-i_offsetx, animationLength), HandoffBehavior.SnapshotAndReplace);
					tt.BeginAnimation(TranslateTransform.YProperty, new DoubleAnimation(-i_offsety, animationLength), HandoffBehavior.SnapshotAndReplace);
				}
			}
        }

        /// <summary>
        /// 子領域のオフセットを調整
        /// </summary>
        /// <param name="i_child">子</param>
        private void setChildOffset(UIElement i_child)
        {
            // Negated because the content moves opposite to the scroll: offset 60 moves each child
            // up by 60.
            double fOffsetX = -this._horizontalOffset;
            double fOffsetY = -this._verticalOffset;

            bool isChg = false;
            TranslateTransform tt = i_child.RenderTransform as TranslateTransform;

            //変換チェック
            if (tt == null)
            {
                isChg = true;
            }
            else
            {
                //値に変更があったか
                if (tt.X != fOffsetX || tt.Y != fOffsetY)
                {
                    isChg = true;
                }
            }

            //変換変更
            if (isChg)
            {
                // A new object carries the final offsets with no animation, so the child snaps to
                // the target instead of finishing the slide on the old transform.
                tt = new TranslateTransform();
                tt.X = fOffsetX;
                tt.Y = fOffsetY;
                i_child.RenderTransform = tt;
            }
        }

        /// <summary>
        /// スクロール情報を検証
        /// </summary>
        /// <param name="i_viewportSize">表示サイズ</param>
        /// <param name="i_extentSize">実サイズ</param>
        private void verifyScrollData(Size i_viewportSize, Size i_extentSize)
        {
            //表示領域幅をチェック
            if (double.IsInfinity(i_viewportSize.Width))
            {
                // An infinite constraint means the view is as large as the content, so nothing can
                // scroll on that axis.
                i_viewportSize.Width = i_extentSize.Width;
            }

            //表示領域高さをチェック
            if (double.IsInfinity(i_viewportSize.Height))
            {
                i_viewportSize.Height = i_extentSize.Height;
            }

            //値を代入
            this._extentWidth = i_extentSize.Width;
            this._extentHeight = i_extentSize.Height;
            this._viewportWidth = i_viewportSize.Width;
            this._viewportHeight = i_viewportSize.Height;

            //値チェック
            this._horizontalOffset = Math.Max(0, Math.Min(this._horizontalOffset, this.ExtentWidth - this.ViewportWidth));
            // Both stored offsets are clamped to the new extent minus viewport without animating;
            // the next arrange applies the result to the children through setChildOffset.
            this._verticalOffset = Math.Max(0, Math.Min(this._verticalOffset, this.ExtentHeight - this.ViewportHeight));

            //スクロール情報無効化
            if (this.ScrollOwner != null)
            {
                // Makes the owning ScrollViewer read the extent, viewport and offsets again so its
                // scrollbars match the new layout.
                this.ScrollOwner.InvalidateScrollInfo();
            }
        }
    }
}
