/*
 * Decides whether and how fast to auto-scroll while a selection is dragged past the edge of a
 * view. TargetView, TargetScrollInfo and CurrentPoint are set first, with the point in
 * TargetView's coordinates. CheckAutoScrollEnabled then reports whether the pointer lies beyond an
 * edge and picks the interval exposed by Span. AutoScroll moves one line toward each edge the
 * pointer has passed. The farther the pointer is beyond the edge, the shorter the interval.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// 矩形選択の自動スクロール機能クラス
    /// </summary>
    internal class CDtMouseSelectionAutoScroller
    {
        #region 定数

        /// <summary>
        /// ノーマル・スクロール間隔 
        /// </summary>
        public static readonly TimeSpan SPAN_NORMAL = TimeSpan.FromMilliseconds(75);
        
        /// <summary>
        /// ハイ・スクロール間隔 
        /// </summary>
        public static readonly TimeSpan SPAN_HIGH = TimeSpan.FromMilliseconds(10);
        
        /// <summary>
        /// 最大ハイ・スクロール間隔 
        /// </summary>
        public static readonly TimeSpan SPAN_MAXHIGH = TimeSpan.FromMilliseconds(0.2);

        /// <summary>
        /// スクロール間隔。
        /// </summary>
        private TimeSpan m_span = SPAN_NORMAL;

        #endregion 定数

        #region プロパティ

        /// <summary>
        /// Gets スクロール間隔。
        /// </summary>
        public TimeSpan Span
        {
            // Holds the interval last chosen by CheckAutoScrollEnabled, and SPAN_NORMAL before
            // that.
            get { return m_span; }
        }

        /// <summary>
        /// Gets or sets スクロール対象となるビュー。
        /// </summary>
        public ScrollContentPresenter TargetView { get; set; }
        
        /// <summary>
        /// Gets or sets スクロール対象となるコントロール。
        /// </summary>
        public IScrollInfo TargetScrollInfo { get; set; }
        
        /// <summary>
        /// Gets or sets マウス位置。
        /// </summary>
        public Point CurrentPoint { get; set; }
        #endregion プロパティ

        #region メソッド
        /// <summary>
        /// 自動スクロール判定メソッド
        /// </summary>
        public void AutoScroll()
        {
            // Does nothing without TargetScrollInfo. TargetView's size is read whenever the
            // pointer is not past the left or top edge, so it must be set as well.
            if (this.TargetScrollInfo != null)
            {
                // Horizontal and vertical steps are independent, so a pointer beyond a corner
                // scrolls one line on each axis per call.
                if (this.TargetScrollInfo.CanHorizontallyScroll)
                {
                    ////← Scroll
                    if (this.CurrentPoint.X < 0)
                    {
                        this.TargetScrollInfo.LineLeft();
                    }

                    ////→ Scroll
                    else if (this.CurrentPoint.X > this.TargetView.ActualWidth)
                    {
                        this.TargetScrollInfo.LineRight();
                    }
                }

                if (this.TargetScrollInfo.CanVerticallyScroll)
                {
                    ////↑ Scroll
                    if (0 > this.CurrentPoint.Y)
                    {
                        this.TargetScrollInfo.LineUp();
                        return;
                    }

                    ////↓ Scroll
                    if (this.CurrentPoint.Y > this.TargetView.ActualHeight)
                    {
                        this.TargetScrollInfo.LineDown();
                    }
                }
            }
        }

        /// <summary>
        /// 自動スクロール判定メソッド
        /// </summary>
        /// <returns></returns>
        public bool CheckAutoScrollEnabled()
        {
            // Stops at the first edge found, checking left, right, top and bottom in that order,
            // so beyond a corner the horizontal distance sets the span.
            if (this.TargetScrollInfo != null)
            {
                if (this.TargetScrollInfo.CanHorizontallyScroll)
                {
                    ////← Scroll
                    if (0 > this.CurrentPoint.X)
                    {
                        this.setSpan(-this.CurrentPoint.X);
                        return true;
                    }

                    ////→ Scroll
                    if (this.CurrentPoint.X > this.TargetView.ActualWidth)
                    {
                        this.setSpan(this.CurrentPoint.X - this.TargetView.ActualWidth);
                        return true;
                    }
                }

                if (this.TargetScrollInfo.CanVerticallyScroll)
                {
                    ////↑ Scroll
                    if (0 > this.CurrentPoint.Y)
                    {
                        this.setSpan(-this.CurrentPoint.Y);
                        return true;
                    }

                    ////↓ Scroll
                    if (this.CurrentPoint.Y > this.TargetView.ActualHeight)
                    {
                        this.setSpan(this.CurrentPoint.Y - this.TargetView.ActualHeight);
                        return true;
                    }
                }
            }

            // Also false when TargetScrollInfo is null; Span then keeps its previous value.
            return false;
        }

        /// <summary>
        /// 自動スクロールスパン設定メソッド
        /// </summary>
        /// <param name="i_length"></param>
        private void setSpan(double i_length)
        {
            // The distance past the edge picks the interval: under 75 gives SPAN_NORMAL, 75 up to
            // 150 gives SPAN_HIGH, and 150 or more gives SPAN_MAXHIGH. For example, a pointer at X
            // = 300 over a view 200 wide is 100 past the edge and gets SPAN_HIGH.
            if (i_length < 75)
            {
                this.m_span = SPAN_NORMAL;
            }
            else if (i_length < 150)
            {
                this.m_span = SPAN_HIGH;
            }
            else
            {
                this.m_span = SPAN_MAXHIGH;
            }
        }
        #endregion メソッド
    }
}
