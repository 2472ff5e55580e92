using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Selnevel.elroVo.CommonUI.ToolBarDialog
{
    /// <summary>
    /// ドラッグアンドドロップの際に使用するオートスクロールクラス
    /// </summary>
    class CDtMouseSelectionAutoScroller
    {
        /// <summary>
        /// 通常スクロールの間隔
        /// </summary>
        public static readonly TimeSpan SPAN_NORMAL = TimeSpan.FromMilliseconds(75);

        /// <summary>
        /// スクロール対象のScrollViewer
        /// </summary>
        public ScrollViewer TargetView { get; set; }

        /// <summary>
        /// スクロール対象のScrollInfo
        /// </summary>
        public IScrollInfo TargetScrollInfo { get; set; }

        /// <summary>
        /// スクロール判定を行うIndex
        /// </summary>
        public int CurrentIndex { get; set; }

        /// <summary>
        /// スクロール間隔
        /// </summary>
        public TimeSpan Span { get { return m_span; } }

        /// <summary>
        /// オートスクロールを行います。
        /// </summary>
        public void AutoScroll()
        {
            // Each call moves the offset by at most one row, so continuous scrolling needs
            // repeated calls.
            if ( TargetScrollInfo.CanVerticallyScroll )
            {
                // The item index is compared directly with the offset, so the offset is read as a
                // count of rows; an index at or above the top row scrolls up.
                if ( (CurrentIndex - TargetScrollInfo.VerticalOffset) <= 0 )
                {
                    TargetScrollInfo.SetVerticalOffset( TargetScrollInfo.VerticalOffset - 1 );
                }
                else if ( (CurrentIndex - TargetScrollInfo.VerticalOffset) >= Math.Floor( TargetView.ViewportHeight ) )
                {
                    // Reached when the index is at least the whole-row part of ViewportHeight past
                    // the offset, e.g. offset 10, viewport 8, index 18.
                    TargetScrollInfo.SetVerticalOffset( TargetScrollInfo.VerticalOffset + 1 );
                }
            }
        }

        /// <summary>
        /// スクロールが可能かチェックします
        /// </summary>
        public bool CheckAutoScrollEnabled()
        {
            if ( TargetScrollInfo.CanVerticallyScroll )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// スクロール間隔
        /// </summary>
        private TimeSpan m_span = SPAN_NORMAL;
    }
}
