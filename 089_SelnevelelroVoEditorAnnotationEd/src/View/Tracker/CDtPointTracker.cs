/*
 * Places a single point. Each mouse move stores the adjusted cursor as CurrentPoint, and a left
 * click finishes tracking at once unless IsSuppressPreview is set. Double clicks are swallowed.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker
{
	/// <summary>
	/// 1点トラッカ
	/// </summary>
	internal class CDtPointTracker : CDtAbstractTracker
	{
		/// <summary>
		/// Adds no state of its own; behaviour comes from the base tracker and the handlers hooked
		/// in OnTrackingViewInitialized.
		/// </summary>
		public CDtPointTracker(UIElement i_adornedElement)
			: base(i_adornedElement)
		{
		}


		#region トラッキングビューの元になるオブジェクトの実装

		/// <summary>トラッキングビューの初期化</summary>
		/// <param name="i_trackingView">トラッキングビュー</param>
		protected override void OnTrackingViewInitialized(Thumb i_trackingView)
		{
			// The three handlers are removed again in OnTrackingViewTerminated, so both lists must
			// stay in step.
			if (i_trackingView != null)
			{
				i_trackingView.PreviewMouseLeftButtonDown += this.trackingViewPreviewMouseLeftButtonDown;
				i_trackingView.PreviewMouseDoubleClick += this.trackingViewPreviewMouseDoubleClick;
				i_trackingView.PreviewMouseMove += this.trackingViewPreviewMouseMove;
			}
		}

		/// <summary>トラッキングビューの破棄</summary>
		/// <param name="i_trackingView">トラッキングビュー</param>
		protected override void OnTrackingViewTerminated(Thumb i_trackingView)
		{
			if (i_trackingView != null)
			{
				i_trackingView.PreviewMouseLeftButtonDown -= this.trackingViewPreviewMouseLeftButtonDown;
				i_trackingView.PreviewMouseDoubleClick -= this.trackingViewPreviewMouseDoubleClick;
				i_trackingView.PreviewMouseMove -= this.trackingViewPreviewMouseMove;
			}
		}

		/// <summary>トラッキングポイント外でマウスが移動したときの処理（オーバーライド）</summary>
		/// <param name="i_trackingView">トラッキングビュー</param>
		protected override void OnTrackingViewMouseLeave(Thumb i_trackingView)
		{
			if (i_trackingView != null)
			{
				// INITIAL_POINT marks the cursor as gone from the view.
				this.CurrentPoint = INITIAL_POINT;
			}
		}
		#endregion


		#region 指示イベント

		/// <summary>編集中のアノテーションの座標をクリックしたときイベント実行</summary>
		/// <param name="i_sender">sender:this</param>
		/// <param name="i_args">イベント引数</param>
		private void trackingViewPreviewMouseLeftButtonDown(object i_sender, MouseButtonEventArgs i_args)
		{
			this.FocusTrackingView();
			// With IsSuppressPreview set, the click only focuses the view; otherwise the first
			// click commits the point.
			if (!this.IsSuppressPreview)
			{
				this.FinishTracking(false);
			}

			if (i_args != null)
			{
				i_args.Handled = true;
			}
		}

		/// <summary>編集中のアノテーションの座標をダブルクリックしたときイベント実行（何もせず処理終了させる）</summary>
		/// <param name="i_sender">sender:this</param>
		/// <param name="i_args">イベント引数</param>
		private void trackingViewPreviewMouseDoubleClick(object i_sender, MouseButtonEventArgs i_args)
		{
			if (i_args != null)
			{
				// Marking the double click handled keeps it from reaching later handlers.
				i_args.Handled = true;
			}
		}

		/// <summary>編集中のアノテーションの座標上をduragしたときイベント実行</summary>
		/// <param name="i_sender">sender:this</param>
		/// <param name="i_args">イベント引数</param>
		private void trackingViewPreviewMouseMove(object i_sender, MouseEventArgs i_args)
		{
			Size _trackingViewSize = this.GetTrackingViewSize();
			Point _cursorPoint = this.GetCursorPoint();

			// AdjustedCursorPoint is not overridden in this class, so the base tracker decides the
			// adjustment.
			this.CurrentPoint = this.AdjustedCursorPoint(_cursorPoint, _trackingViewSize);

			if (i_args != null)
			{
				i_args.Handled = true;
			}
		}
		#endregion
	}
}
