/*
 * Scrolls a vertical scroll view by one unit when a tracked index nears the top or bottom edge of
 * the viewport, one step per AutoScroll call. Callers set TargetView, TargetScrollInfo and
 * CurrentIndex before each call. BeforeCurrentIndex keeps the previous index, so scrolling follows
 * the direction of movement.
 */
using System;

using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Selnevel.elroVo.Browser.Output.ActionFolder
{
    internal class MouseSelectionAutoScroller
    {
        private TimeSpan m_span = MouseSelectionAutoScroller.SPAN_NORMAL;

        public static readonly TimeSpan SPAN_NORMAL = TimeSpan.FromMilliseconds( 75d );

        public ScrollViewer TargetView { get; set; }
        public IScrollInfo TargetScrollInfo { get; set; }
        public int CurrentIndex { get; set; }
        public TimeSpan Span { get { return m_span; } }

        public int BeforeCurrentIndex { get; set; }

        public void AutoScroll()
        {
            if( TargetScrollInfo.CanVerticallyScroll )
            {
                // With offset 10 and index 11 the gap is 1, so when moving up, or when the
                // previous index is 0, the offset becomes 9.
                if( CurrentIndex - TargetScrollInfo.VerticalOffset <= 1d &&
                    ( CurrentIndex < BeforeCurrentIndex || BeforeCurrentIndex == 0 ) )
                {
                    TargetScrollInfo.SetVerticalOffset( TargetScrollInfo.VerticalOffset - 1d );
                }
                else if( CurrentIndex - TargetScrollInfo.VerticalOffset >= TargetView.ViewportHeight - 1d )
                {
                    // Scrolls down only when the index grew: with viewport height 10 and offset 0,
                    // index 9 gives 9 >= 9.
                    if (BeforeCurrentIndex < CurrentIndex)
                    {
                        TargetScrollInfo.SetVerticalOffset( TargetScrollInfo.VerticalOffset + 1d );
                    }
                }
            }
            // Stored even when nothing scrolled, so the next call compares against this call.
            BeforeCurrentIndex = CurrentIndex;
        }

        public bool CheckAutoScrollEnabled()
        {
            if( TargetScrollInfo.CanVerticallyScroll )
            {
                return true;
            }
            return false;
        }
    }
}
