/*
 * Holds the state for auto-scrolling during mouse selection: the target ScrollViewer and its
 * IScrollInfo, the current and previous item indexes, and a fixed 75 ms interval.
 * CheckAutoScrollEnabled reports whether the scroll info allows vertical scrolling. ToString lists
 * the target view, when one is set, and the previous index.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Selnevel.elroVo.Browser.Dialog
{
	internal class MouseSelectionAutoScroller
	{
		public static readonly TimeSpan SPAN_NORMAL = TimeSpan.FromMilliseconds(75);

		/// <summary>
		/// Nothing in this class assigns m_span, so Span always returns SPAN_NORMAL.
		/// </summary>
		private TimeSpan m_span = MouseSelectionAutoScroller.SPAN_NORMAL;

		public ScrollViewer TargetView
		{
			get;
			set;
		}

		public IScrollInfo TargetScrollInfo
		{
			get;
			set;
		}

		public int CurrentIndex
		{
			get;
			set;
		}

		public TimeSpan Span
		{
			get
			{
				return this.m_span;
			}
		}

		public int BeforeCurrentIndex
		{
			get;
			set;
		}

		public MouseSelectionAutoScroller()
		{
		}

		/// <summary>
		/// TargetScrollInfo must be set before calling, because it is read without a null check.
		/// </summary>
		public bool CheckAutoScrollEnabled()
		{
			if (this.TargetScrollInfo.CanVerticallyScroll)
			{
				return true;
			}
			return false;
		}

		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (this.TargetView != null)
			{
				stringBuilder.AppendLine(string.Concat("TargetView:", this.TargetView.ToString()));
			}
			// The target view line is included only when a view is set, but the index line is
			// always written.
			stringBuilder.AppendLine(string.Concat("BeforeCurrentIndexl:", this.BeforeCurrentIndex));
			return stringBuilder.ToString();
		}
	}
}
