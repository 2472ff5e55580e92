/*
 * Collects clicked points on an adorned element to build a polygon, or a polyline when m_isClosed
 * is false. It draws a live preview of the shape with the cursor appended. Mouse moves turn the
 * raw cursor into CurrentPoint through AdjustedCursorPoint, which can snap to 45-degree steps with
 * Shift, keep the point inside the view and pull it onto the start point. Left clicks append
 * CurrentPoint to ClickedPoints, whose Changed event keeps IsTracking equal to whether any point
 * exists. Double click, Return or a click back on the start point ends tracking once
 * isSatisfiedFinish holds; Escape cancels, Backspace drops the last point, and focus leaving the
 * view goes through checkKeyboardFocusMove.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Integrate.Editor.Resources;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker
{
	/// <summary>
	/// 各点トラッカ
	/// </summary>
	internal class CDtPathTracker : CDtAbstractTracker, IDtAppraisableFocusingTracker
	{
		#region フィールド

		/// <summary>終了マーカーのサイズ(指示位置を中央とする枠のサイズ)</summary>
		private static readonly Size FINISH_MARKER_SIZE = new Size(20.0d, 20.0d);

		/// <summary>
		/// スクロールバーの操作領域半径 [ピクセル]
		/// </summary>
		protected const double SCROLL_TRACK_MARGIN = 40;

		/// <summary>スナップするアングル</summary>
		private const double SNAP_ON_ANGLE = 45.0d;

		#endregion

		#region メンバ

		/// <summary>
		/// 閉じた図形（ポリゴン）か
		/// </summary>
		protected bool m_isClosed;

		#endregion



		#region プロパティ

		#region ClickedPoints

		/// <summary>
		/// クリックされた点の取得
		/// </summary>
		internal PointCollection ClickedPoints
		{
			// The value lives in a dependency property that the constructor fills once, and the
			// setter is private, so the code below changes the points by mutating this one
			// collection rather than replacing it.
			get { return (PointCollection) this.GetValue(ClickedPointsProperty); }
			private set { this.SetValue(ClickedPointsProperty, value); }
		}

		#endregion

		#region IsClearPointOnESC

		/// <summary>
		/// escキーキャンセルでクリックポイントクリア有無取得/設定
		/// </summary>
		public bool IsClearPointOnESC { get; set; }

		#endregion

		#endregion


		#region コンストラクタ

		/// <summary>
		/// The change handler must be attached to this same collection instance, because
		/// pointCollectionChanged is what drives IsTracking.
		/// </summary>
		public CDtPathTracker(UIElement i_adornedElement)
			: base(i_adornedElement)
		{
			// Polygon mode is the default here; the polyline branches below run only when this is
			// false.
			this.m_isClosed = true;
			ClickedPoints = new PointCollection();

			IsClearPointOnESC = true;

			ClickedPoints.Changed += this.pointCollectionChanged;

			// getVisiblePen falls back to this pen when StrokePen would draw nothing; the as cast
			// leaves it null if the resource is not a Pen.
			m_alternativePen = this.FindResource("SelectedAreaPen") as Pen;

			// This nearest ScrollViewer ancestor decides which focus targets count as inside the
			// editor in checkKeyboardFocusMove; if it is null, no focus move counts as
			// in-container.
			m_containerViewer = CDtCommonUIControlsUtility.FindDependencyObjectFromParent<ScrollViewer>(i_adornedElement);
			m_appraiseFocusableElementHandler = null;
			m_watchFocusElement = null;

			// trackingViewPreviewMouseMove flips this flag so that BringIntoCurrentPoint runs on
			// every other move event while tracking.
			m_isBringingIntoCurrentPoint = false;
		}

		#endregion

		#region メソッド（オーバーライド）
		public override string ToString()
		{
			// For points (1,2) and (3,4) this goes from "[]" to "[", then "[1,2 3,4 ", and the
			// trailing space becomes "]", giving "[1,2 3,4]"; the invariant culture keeps a dot as
			// the decimal separator.
			StringBuilder _clickedPointsString = new StringBuilder("[]");
			if (ClickedPoints != null)
			{
				_clickedPointsString.Remove(1, 1);
				foreach (Point _clickedPoint in ClickedPoints)
				{
					_clickedPointsString.AppendFormat(CultureInfo.InvariantCulture, "{0},{1} ", _clickedPoint.X, _clickedPoint.Y);
				}
				_clickedPointsString.Replace(" ", "]", _clickedPointsString.Length - 1, 1);
			}
			return new StringBuilder().
						AppendFormat(CultureInfo.InvariantCulture, "base: {0}", base.ToString()).
						AppendFormat(CultureInfo.InvariantCulture, ", ClickedPoints: {0}", _clickedPointsString.ToString()).
						AppendFormat(CultureInfo.InvariantCulture, ", IsClearPointOnESC: {0}", IsClearPointOnESC).
						ToString();
		}

		/// <summary>
		/// Hides the base InitializeTracker with one that passes the cross-shaped cursor; because
		/// it uses new rather than override, a call through a base-typed reference does not reach
		/// it.
		/// </summary>
		public new void InitializeTracker()
		{
			this.InitializeTracker(CDtBitmapUriSources.CROSS_SHAPE_CURSOR);
		}

		/// <summary>
		/// A non-null handler replaces the current one. Null removes the handler and also
		/// unsubscribes and forgets any watched element, so no stale LostKeyboardFocus handler
		/// remains.
		/// </summary>
		public void SetAppraiseFocusableElement(AppraiseFocusableElementHandler i_handler)
		{
			if (i_handler != null)
			{
				this.m_appraiseFocusableElementHandler = i_handler;
			}
			else
			{
				if (this.m_appraiseFocusableElementHandler != null)
				{
					if (this.m_watchFocusElement != null)
					{
						this.m_watchFocusElement.LostKeyboardFocus -= this.focusVisualLostKeyboardFocus;
						this.m_watchFocusElement = null;
					}
					this.m_appraiseFocusableElementHandler = null;
				}
			}
		}

		/// <summary>
		/// Runs the same check as a real focus loss, with the element holding logical focus in the
		/// container's focus scope as the old focus.
		/// </summary>
		public void EmulateFocusLost(IInputElement i_focus)
		{
			checkKeyboardFocusMove(FocusManager.GetFocusedElement(this.m_containerViewer), i_focus);
		}
		#region トラッキングビューの元になるオブジェクトの実装

		/// <summary>トラッキングビューの調整座標（オーバーライド）</summary>
		/// <param name="i_cursorPoint">カーソル座標</param>
		/// <param name="i_viewSize">トラックビューのサイズ</param>
		/// <returns>調整済座標</returns>
		protected override Point AdjustedCursorPoint(Point i_cursorPoint, Size i_viewSize)
		{
			// A cursor equal to INITIAL_POINT is returned unchanged. Otherwise the last clicked
			// point is the reference for snapping and clamping, or INITIAL_POINT before the first
			// click.
			Point _adjustedPoint = INITIAL_POINT;

			// The rectangle starts at (0,0), so getCorrentInRect clamps against 0 and the view's
			// width and height.
			var _viewRect = new Rect(i_viewSize);

			//// Pointが初期値でない
			if (!INITIAL_POINT.Equals(i_cursorPoint))
			{
				Point _referencePoint = INITIAL_POINT;
				if (0 < ClickedPoints.Count)
				{
					_referencePoint = ClickedPoints.Last<Point>();
				}

				// With Shift held the direction from the last point is rounded to a multiple of
				// SNAP_ON_ANGLE and kept inside the view; start-point attraction below is then
				// skipped unless that result is INITIAL_POINT.
				if (ModifiersKey.HasFlag(ModifierKeys.Shift))
				{
					_adjustedPoint = getCorrentInRect(getSnapOnAnglePoint(i_cursorPoint, _referencePoint, INITIAL_POINT, SNAP_ON_ANGLE), _referencePoint, _viewRect);
				}

				if (INITIAL_POINT.Equals(_adjustedPoint))
				{
					// Attraction needs polygon mode, Alt released and more than two points, and it
					// tests the raw cursor against getFinishMarkerRect. Returning the exact first
					// point lets isSatisfiedFinish recognise the next click as closing the shape.
					_adjustedPoint = getCorrentInRect(i_cursorPoint, _referencePoint, _viewRect);

					//// Altキー非押下で始点のマーカ範囲内なら始点に吸着
					if (!ModifiersKey.HasFlag(ModifierKeys.Alt)
						&& this.m_isClosed
						&& (2 < ClickedPoints.Count
						&& this.getFinishMarkerRect().Contains(i_cursorPoint)))
					{
						//// 始点を返します
						_adjustedPoint = ClickedPoints.First<Point>();
					}
				}
			}
			return _adjustedPoint;
		}


		/// <summary>トラッキングビューの初期化（オーバーライド）</summary>
		/// <param name="i_trackingView">トラッキングビュー</param>
		protected override void OnTrackingViewInitialized(Thumb i_trackingView)
		{
			if (i_trackingView != null)
			{
				// Each handler hooked here is removed in OnTrackingViewTerminated, so the two
				// lists must stay in step.
				i_trackingView.PreviewMouseLeftButtonDown += this.trackingViewPreviewMouseLeftButtonDown;
				i_trackingView.PreviewMouseLeftButtonUp += trackingViewPreviewMouseLeftButtonUp;
				i_trackingView.PreviewMouseMove += this.trackingViewPreviewMouseMove;
				i_trackingView.PreviewMouseDoubleClick += this.trackingViewPreviewMouseDoubleClick;
				// If points already exist when the view is rebuilt, focus is moved back to it.
				if (0 < ClickedPoints.Count)
				{
					this.FocusTrackingView();
				}
			}
		}

		/// <summary>トラッキングビューの破棄（オーバーライド）</summary>
		/// <param name="i_trackingView">トラッキングビュー</param>
		protected override void OnTrackingViewTerminated(Thumb i_trackingView)
		{
			if (i_trackingView != null)
			{
				i_trackingView.PreviewMouseLeftButtonDown -= this.trackingViewPreviewMouseLeftButtonDown;
				i_trackingView.PreviewMouseLeftButtonUp -= trackingViewPreviewMouseLeftButtonUp;
				i_trackingView.PreviewMouseMove -= this.trackingViewPreviewMouseMove;
				i_trackingView.PreviewMouseDoubleClick -= this.trackingViewPreviewMouseDoubleClick;
			}
		}

		/// <summary>トラッキング終了時の処理（オーバーライド）</summary>
		/// <param name="i_trackingView">トラッキングビュー</param>
		/// <param name="i_isCanceled">作成をキャンセルされたか</param>
		protected override void OnTrackingFinished(Thumb i_trackingView, bool i_isCanceled)
		{
			// Clearing raises Changed, which sets IsTracking to false through
			// pointCollectionChanged; this happens for both finished and cancelled tracking.
			this.ClickedPoints.Clear();
		}

		/// <summary>トラッキング終了の判定処理（オーバーライド）</summary>
		/// <param name="i_trackingView">トラッキングビュー</param>
		/// <returns>トラッキング終了判定</returns>
		protected override bool OnTrackingDeciding(Thumb i_trackingView)
		{
			// Returns the negation of isSatisfiedFinish for the first point; with no points
			// INITIAL_POINT is tested, which fails on the distinct-point count, so the result is
			// true.
			bool _isFinished = false;

			Point _treatedPoint = INITIAL_POINT;
			if (0 < ClickedPoints.Count)
			{
				_treatedPoint = ClickedPoints.First<Point>();
			}

			if (!this.isSatisfiedFinish(_treatedPoint))
			{
				_isFinished = true;
			}

			return _isFinished;
		}

		/// <summary>トラッキングポイント外でマウスが移動したときの処理（オーバーライド）</summary>
		/// <param name="i_trackingView">トラッキングビュー</param>
		protected override void OnTrackingViewMouseLeave(Thumb i_trackingView)
		{
			// INITIAL_POINT marks the cursor as absent, so OnRenderPreview adds no rubber-band
			// point.
			this.CurrentPoint = INITIAL_POINT;
		}
		#endregion


		#region キーボードイベントによる処理
		/// <summary>トラッキングビューからキーボードフォーカスが外れたときの処理（オーバーライド）</summary>
		/// <param name="i_trackingView">トラッキングビュー</param>
		/// <param name="i_nextFocus">次フォーカス要素</param>
		protected override void OnTrackingViewLostKeyboardFocus(Thumb i_trackingView, IInputElement i_nextFocus)
		{
			this.checkKeyboardFocusMove(i_trackingView, i_nextFocus);
		}

		/// <summary>トラッキングビューでキーが離されたときの処理（オーバーライド）</summary>
		/// <param name="i_trackingView">トラッキングビュー</param>
		/// <param name="i_args">キーイベント</param>
		protected override void OnTrackingViewKeyUp(Thumb i_trackingView, KeyEventArgs i_args)
		{
			// Shift release always clears the flag but redraws only if it was set. Alt arrives as
			// Key.System; its release clears the flag and is marked handled only when the flag was
			// set.
			bool _isModified = false;
			if (i_trackingView != null && i_args != null)
			{
				switch (i_args.Key)
				{
					case Key.LeftShift:
					case Key.RightShift:
						if (ModifiersKey.HasFlag(ModifierKeys.Shift))
						{
							_isModified = true;
						}
						ModifiersKey &= ~ModifierKeys.Shift;
						break;
					case Key.System:
						if (ModifiersKey.HasFlag(ModifierKeys.Alt))
						{
							_isModified = true;
							ModifiersKey &= ~ModifierKeys.Alt;
							i_args.Handled = true;
						}
						break;
				}
				if (_isModified)
				{
					this.UpdateAdornerLayer();
				}
			}
		}

		/// <summary>トラッキングビューでキーが押されたときの処理（オーバーライド）</summary>
		/// <param name="i_trackingView">トラッキングビュー</param>
		/// <param name="i_args">キーイベント</param>
		protected override void OnTrackingViewKeyDown(Thumb i_trackingView, KeyEventArgs i_args)
		{
			bool _isModified = false;
			if (i_trackingView != null && i_args != null)
			{
				// アノテーション未完成状態でのキー押下を判定
				switch (i_args.Key)
				{
					case Key.Escape:
						// Escape cancels through FinishTracking(true) only when IsClearPointOnESC
						// is set; otherwise the key is left unhandled.
						if (IsClearPointOnESC)
						{
							this.FinishTracking(true);
							i_args.Handled = true;
						}
						break;
					case Key.Return:
						// Return finishes only when at least three distinct points (polygon) or
						// two (polyline) exist, and is marked handled either way.
						if (0 < ClickedPoints.Count)
						{
							Point _treatedPoint = ClickedPoints.First<Point>();
							if (this.isSatisfiedFinish(_treatedPoint))
							{
								this.FinishTracking(false);
							}
						}
						i_args.Handled = true;
						break;
					case Key.Back:
						// The first point is never removed this way, so a started shape cannot be
						// emptied; RemoveAt raises Changed, which keeps IsTracking true.
						if (1 < ClickedPoints.Count)
						{
							ClickedPoints.RemoveAt(ClickedPoints.Count - 1);
						}
						i_args.Handled = true;
						break;
					case Key.LeftShift:
					case Key.RightShift:
						// Auto-repeat key downs are ignored, so the redraw is requested only on
						// the first press.
						if (!i_args.IsRepeat)
						{
							if (!ModifiersKey.HasFlag(ModifierKeys.Shift))
							{
								_isModified = true;
							}
							ModifiersKey |= ModifierKeys.Shift;
						}
						i_args.Handled = true;
						break;
					case Key.System:
						// The Alt flag is set only once a point exists; it turns off start-point
						// attraction in AdjustedCursorPoint.
						if (!i_args.IsRepeat && 0 < ClickedPoints.Count)
						{
							if (!ModifiersKey.HasFlag(ModifierKeys.Alt))
							{
								_isModified = true;
							}
							ModifiersKey |= ModifierKeys.Alt;
						}
						i_args.Handled = true;
						break;
				}

				// 表示制御
				if (_isModified)
				{
					this.UpdateAdornerLayer();
				}
			}
		}

		/// <summary>トラッキングビューが非アクティブになったときの処理（オーバーライド）</summary>
		/// <param name="i_trackingView">トラッキングビュー</param>
		protected override void OnTrackingViewDeactivated(Thumb i_trackingView)
		{
			// Deactivation commits the shape rather than cancelling it.
			this.FinishTracking(false);
		}
		#endregion


		#region 表示処理
		/// <summary>プレビュー描画（オーバーライド）</summary>
		/// <param name="i_drawingContext">DrawingContext</param>
		protected override void OnRenderPreview(DrawingContext i_drawingContext)
		{
			if (i_drawingContext != null && 0 < ClickedPoints.Count)
			{
				Drawing _annotationVisualDrawing = null;
				// StrokePen is used when it would leave visible ink, otherwise the pen loaded in
				// the constructor.
				Pen _visiblePen = getVisiblePen(StrokePen, null, this.m_alternativePen);
				if (!_visiblePen.IsFrozen)
				{
					// Once an unfrozen pen is seen, smooth joins stay on, since nothing here
					// resets m_isSmoothJoin.
					m_isSmoothJoin = true;
				}
				if (m_isClosed)
				{
					// The cursor is appended only when it is a real point other than the first
					// one; whether it sits on the start point is passed to the drawer.
					bool _isEqualFirstPoint = CurrentPoint.Equals(ClickedPoints.First<Point>());
					bool _hasTemporaryPoint = false;
					if (!INITIAL_POINT.Equals(CurrentPoint))
					{
						_hasTemporaryPoint = !_isEqualFirstPoint;
					}
					// The finally block removes the temporary point even if drawing throws, so
					// ClickedPoints afterwards holds only real clicks; each Add and RemoveAt
					// raises Changed but leaves IsTracking true.
					try
					{
						if (_hasTemporaryPoint)
						{
							ClickedPoints.Add(CurrentPoint);
						}

						_annotationVisualDrawing = CDtAnnotationDrawer.GetPolygonAnnotationDrawing(_visiblePen, null, null, ClickedPoints,
						                                                                           null, _isEqualFirstPoint, m_isSmoothJoin);
					}
					finally
					{
						if (_hasTemporaryPoint)
						{
							ClickedPoints.RemoveAt(ClickedPoints.Count - 1);
						}
					}
				}
				else
				{
					try
					{
						// In polyline mode a drawing is built once two points exist, for example
						// one click plus the cursor.
						if (!INITIAL_POINT.Equals(CurrentPoint))
						{
							ClickedPoints.Add(CurrentPoint);
						}
						if (1 < ClickedPoints.Count)
						{
							_annotationVisualDrawing = CDtAnnotationDrawer.GetPolylineAnnotationDrawing(_visiblePen, null, null, ClickedPoints,
																										LineEndTypes.None, null, LineEndTypes.None, null, m_isSmoothJoin);
						}
					}
					finally
					{
						if (!INITIAL_POINT.Equals(CurrentPoint))
						{
							ClickedPoints.RemoveAt(ClickedPoints.Count - 1);
						}
					}
				}

				if (_annotationVisualDrawing != null)
				{
					// The clip is pushed and then popped, so later drawing on the context is not
					// clipped.
					i_drawingContext.PushClip(this.MaskRectangle);
					i_drawingContext.DrawDrawing(_annotationVisualDrawing);
					i_drawingContext.Pop();
				}
			}
		}
		#endregion
		#endregion


		#region メソッド

		/// <summary>クリックされた点の変化時にトラッキング状態を更新します</summary>
		/// <param name="i_sender">sender:this</param>
		/// <param name="i_args">イベント引数</param>
		private void pointCollectionChanged(object i_sender, EventArgs i_args)
		{
			// Every Add, RemoveAt and Clear on ClickedPoints passes through here.
			if (0 < ClickedPoints.Count)
			{
				this.IsTracking = true;
			}
			else
			{
				this.IsTracking = false;
			}
		}

		//// 編集中のアノテーションの座標をクリックしたときイベント実行
		private void trackingViewPreviewMouseLeftButtonDown(object i_sender, MouseButtonEventArgs i_args)
		{
			// Clicks count only when CurrentPoint lies inside MaskRectangle's bounds, but the
			// event is marked handled either way. In polygon mode, a click on the start point with
			// three distinct points finishes the shape instead of adding a duplicate point.
			if (this.MaskRectangle.Bounds.Contains(this.CurrentPoint))
			{
				this.FocusTrackingView();
				if (this.m_isClosed) // ポリゴンツール
				{
					if (this.isSatisfiedFinish(this.CurrentPoint))
					{
						this.FinishTracking(false);
					}
					else
					{
						ClickedPoints.Add(this.CurrentPoint);
					}
				}
				else
				{
					ClickedPoints.Add(this.CurrentPoint);
				}
			}
			if (i_args != null)
			{
				i_args.Handled = true;
			}
		}

		private void trackingViewPreviewMouseLeftButtonUp(object i_sender, MouseButtonEventArgs i_args)
		{
			// Finishes a polygon when the last stored point equals the first and at least three
			// distinct points exist.
			if ( this.m_isClosed
				&& 0 < ClickedPoints.Count
				&& this.isSatisfiedFinish(ClickedPoints.Last<Point>()))
			{
				this.FinishTracking(false);
			}
		}

		/// <summary>編集中のアノテーションの座標をダブルクリックしたときイベント実行</summary>
		/// <param name="i_sender">sender:this</param>
		/// <param name="i_args">イベント引数</param>
		private void trackingViewPreviewMouseDoubleClick(object i_sender, MouseButtonEventArgs i_args)
		{
			if (i_args != null && i_args.ChangedButton == MouseButton.Left)
			{
				// Because isSatisfiedFinish counts distinct points, repeated points from the
				// clicks that make up the double click do not count twice.
				if (0 < ClickedPoints.Count
					&& this.isSatisfiedFinish(ClickedPoints.First<Point>()))
				{
					this.FinishTracking(false);
				}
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

			// This adjusted point is what the preview draws and what the next click adds.
			this.CurrentPoint = this.AdjustedCursorPoint(_cursorPoint, _trackingViewSize);

			// While tracking, the view scrolls toward CurrentPoint with a margin of
			// SCROLL_TRACK_MARGIN (40) on alternate move events.
			if (this.IsTracking)
			{
				if (!this.m_isBringingIntoCurrentPoint)
				{
					this.m_isBringingIntoCurrentPoint = true;
					this.BringIntoCurrentPoint(SCROLL_TRACK_MARGIN);
				}
				else
				{
					this.m_isBringingIntoCurrentPoint = false;
				}
			}

			if (i_args != null)
			{
				i_args.Handled = true;
			}
		}

		/// <summary>始点に設置される終了マーカ領域を取得する</summary>
		/// <returns>始点を中心に表示倍率を加味したマーカ領域のRectを返します</returns>
		private Rect getFinishMarkerRect()
		{
			var _finishMarkerRect = Rect.Empty;
			if (0 < ClickedPoints.Count)
			{
				// The marker is 20x20 divided by ViewScale and centered on the first point, so its
				// on-screen size stays the same; at ViewScale 2 it is 10x10 starting at (x-5,
				// y-5). A non-positive scale counts as 1, and with no points the result is
				// Rect.Empty.
				double _scaleReciprocal = 1.0 / (0.0 < ViewScale ? ViewScale : 1.0);
				Size _finishMarkerSize = new Size(FINISH_MARKER_SIZE.Width * _scaleReciprocal, FINISH_MARKER_SIZE.Height * _scaleReciprocal);
				Point _lTPoint = Point.Add(ClickedPoints.First<Point>(), new Vector(-(_finishMarkerSize.Width / 2.0), -(_finishMarkerSize.Height / 2.0)));
				_finishMarkerRect = new Rect(_lTPoint, _finishMarkerSize);
			}
			return _finishMarkerRect;
		}

		#region エンドメソッド(AdjustedCursorPoint内で使用)
		/// <summary>スナップ付き座標取得</summary>
		/// <param name="i_currnetPoint">スナップする座標</param>
		/// <param name="i_criterionPoint">スナップする起点座標</param>
		/// <param name="i_normalPoint">スナップされる座標に正規化する座標</param>
		/// <param name="i_snappingAngle">スナップの１区切りの角度</param>
		/// <returns>スナップ済座標</returns>
		private static Point getSnapOnAnglePoint(Point i_currnetPoint, Point i_criterionPoint, Point i_normalPoint, double i_snappingAngle)
		{
			// AdjustedCursorPoint always passes INITIAL_POINT, so the reference angle is 0. With a
			// step of 45: 50 degrees floors to 45, and 410%45 = 5 is under 22.5, so it stays 45
			// and the point rotates by -5 about the criterion point. 70 floors to 45, but 430%45 =
			// 25 exceeds 22.5, so it becomes 90 and rotates by +20. Rotation keeps the distance to
			// the criterion point.
			double _referenceAngle = 0.0;
			if (!CDtAbstractTracker.INITIAL_POINT.Equals(i_normalPoint))
			{
				_referenceAngle = elroVo.DocumentModel.PDFModel.PDFModelCommon.CDtPDFModelCommon.GetLineAngle(i_criterionPoint, i_normalPoint);
			}
			double _measuredAngle = elroVo.DocumentModel.PDFModel.PDFModelCommon.CDtPDFModelCommon.GetLineAngle(i_criterionPoint, i_currnetPoint);

			_measuredAngle -= _referenceAngle;
			double _snappedAngle = i_snappingAngle * Math.Floor(_measuredAngle / i_snappingAngle);
			double _halfDividedSnappingAngle=i_snappingAngle/2.0;
			if (_halfDividedSnappingAngle < (_measuredAngle + 360.0) % i_snappingAngle)
			{
				_snappedAngle += i_snappingAngle;
			}

			Matrix _rotationalMatrix = Matrix.Identity;

			double _rotationAngle = (_snappedAngle - _measuredAngle) % 360.0;

			_rotationalMatrix.RotateAt(_rotationAngle, i_criterionPoint.X, i_criterionPoint.Y);
			return _rotationalMatrix.Transform(i_currnetPoint);
		}

		/// <summary>意図しない座標をview内の座標へ補正</summary>
		/// <param name="i_point">現在ポイントを見るビュー内の座標</param>
		/// <param name="i_criterionPoint">現在ポイントを見る起点の座標</param>
		/// <param name="i_viewRect">ビューの矩形</param>
		/// <returns>ビュー内に補正した座標</returns>
		private static Point getCorrentInRect(Point i_point, Point i_criterionPoint, Rect i_viewRect)
		{
			// A point outside horizontally gets X pinned to the edge and Y recomputed from the
			// criterion point using the tangent of the line angle. The vertical test then runs on
			// that result and may pin Y instead; a point inside the view comes back unchanged.
			Point _treatedPoint = i_point;

			//y=ax+bの方程式の確実に訪れる範囲をtanで調べ右左・上下をビューの大きさに補正
			double _measuredAngleInRadian = elroVo.DocumentModel.PDFModel.PDFModelCommon.CDtPDFModelCommon.GetLineAngle(i_criterionPoint, i_point) * (Math.PI / 180.0);

			if (_treatedPoint.X < i_viewRect.X)
			{
				_treatedPoint.X = i_viewRect.X;
				_treatedPoint.Y = i_criterionPoint.Y - Math.Tan(_measuredAngleInRadian) * i_criterionPoint.X;
			}
			else if (i_viewRect.Width < _treatedPoint.X)
			{
				_treatedPoint.X = i_viewRect.Width;
				_treatedPoint.Y = i_criterionPoint.Y + Math.Tan(_measuredAngleInRadian) * (i_viewRect.Width - i_criterionPoint.X);
			}
			if (_treatedPoint.Y < i_viewRect.Y)
			{
				_treatedPoint.X = i_criterionPoint.X - i_criterionPoint.Y / Math.Tan(_measuredAngleInRadian);
				_treatedPoint.Y = i_viewRect.Y;
			}
			else if (i_viewRect.Height < _treatedPoint.Y)
			{
				_treatedPoint.X = i_criterionPoint.X + (i_viewRect.Height - i_criterionPoint.Y) / Math.Tan(_measuredAngleInRadian);
				_treatedPoint.Y = i_viewRect.Height;
			}

			return _treatedPoint;
		}

		#endregion
		/// <summary>終了条件を満たしているかをチェック</summary>
		/// <param name="i_endPoint">終了条件の確認を計る座標</param>
		/// <returns>終了判定</returns>
		private bool isSatisfiedFinish(Point i_endPoint)
		{
			bool _isFinished = false;

			// Distinct collapses repeated clicks on one spot. A polygon needs three different
			// points and i_endPoint equal to the first click; a polyline needs two and ignores
			// i_endPoint.
			IEnumerable<Point> _monoPoint = this.ClickedPoints.Distinct<Point>();
			if (this.m_isClosed) // ポリゴンツール
			{
				if (3 <= _monoPoint.Count<Point>())
				{
					if (this.ClickedPoints.First<Point>().Equals(i_endPoint))
					{
						_isFinished = true;
					}
				}
			}
			else
			{
				if (2 <= _monoPoint.Count<Point>())
				{
					_isFinished = true;
				}
			}
			return _isFinished;
		}

		/// <summary>キーボードがあるものにフォーカスが遷移したときの処理</summary>
		/// <param name="i_currentFocus">現在のフォーカス要素</param>
		/// <param name="i_nextFocus">次のフォーカス要素</param>
		/// <returns>処理判定</returns>
		private bool checkKeyboardFocusMove(IInputElement i_currentFocus, IInputElement i_nextFocus)
		{
			// Returns true only when it acted: refocusing the view, watching a new element, or
			// queuing FinishTracking.
			bool _isChecked = false;

			if (0 < ClickedPoints.Count)
			{
				// Focus moving into the container is treated as part of editing, and focus is
				// handed back to the tracking view through the dispatcher after the current change
				// completes.
				FrameworkElement _element = CDtAnnotationUIUtility.FindFrameworkElement(i_nextFocus);

				bool _isInContainer = false;
				if (this.m_containerViewer != null && _element != null)
				{
					if (this.m_containerViewer.Equals(_element) || this.m_containerViewer.IsAncestorOf(_element))
					{
						_isInContainer = true;
					}
				}

				if (_isInContainer)
				{
					this.Dispatcher.BeginInvoke(new Action(this.FocusTrackingView));
					_isChecked = true;
				}
				else
				{
					// Outside the container, only the handler can keep the shape open. Without
					// one, DiscardOriginalFocus runs for a ContextMenu target, but tracking still
					// finishes.
					bool _isRetainable = false;
					if (this.m_appraiseFocusableElementHandler != null)
					{
						_isRetainable = this.m_appraiseFocusableElementHandler(i_currentFocus, i_nextFocus);
					}
					else if (CDtCommonUIControlsUtility.FindDependencyObjectFromParent<ContextMenu>(_element) != null)
					{
						this.DiscardOriginalFocus();
					}

					if (_isRetainable)
					{
						// The element is watched only if it lies outside this tracker and holds
						// keyboard focus; otherwise nothing happens and false is returned.
						if (_element != null && !this.IsAncestorOf(_element) && i_nextFocus.IsKeyboardFocusWithin)
						{
							i_nextFocus.LostKeyboardFocus += this.focusVisualLostKeyboardFocus;
							this.m_watchFocusElement = i_nextFocus;
							_isChecked = true;
						}
					}
					else
					{
						// The queued finish commits the shape rather than cancelling it.
						this.Dispatcher.BeginInvoke(new Func<bool, bool>(this.FinishTracking), new object[] { false });
						_isChecked = true;
					}
				}
			}
			return _isChecked;
		}

		/// <summary>監視中の要素からキーボードフォーカスが外れたときの処理</summary>
		/// <param name="i_sender">イベント発信元</param>
		/// <param name="i_args">フォーカスイベント</param>
		private void focusVisualLostKeyboardFocus(object i_sender, KeyboardFocusChangedEventArgs i_args)
		{
			// The subscription is dropped when the check acted or threw, since the flag starts
			// true; after a false result the element stays watched.
			bool _isProcessed = true;

			IInputElement _focusable = i_sender as IInputElement;
			if (_focusable != null)
			{
				try
				{
					_isProcessed = this.checkKeyboardFocusMove(i_args.OldFocus, i_args.NewFocus);
					if (i_args != null)
					{
						i_args.Handled = true;
					}
				}
				finally
				{
					if (_isProcessed)
					{
						this.m_watchFocusElement = null;
						_focusable.LostKeyboardFocus -= this.focusVisualLostKeyboardFocus;
					}
				}
			}
		}
		#region 描画用エンドメソッド(OnRenderPreview内で使用)

		/// <summary>可視な線描を取得する</summary>
		/// <param name="i_stroke">線コードの線情報</param>
		/// <param name="i_fillBrush">塗りつぶしブラシ</param>
		/// <param name="i_alternative">代わりの線情報のペン</param>
		/// <returns>可視なペン</returns>
		private static Pen getVisiblePen(Pen i_stroke, Brush i_fillBrush, Pen i_alternative)
		{
			// A stroke counts as visible when its thickness and brush opacity reach double.Epsilon
			// and it is not solid transparent. Otherwise a 1-unit pen is made from a visible fill,
			// or else i_alternative is used; OnRenderPreview passes no fill.
			Pen _visiblePen = i_stroke;
			Pen _alternativePen = i_alternative;

			bool _isVisible = false;
			if (_visiblePen != null)
			{
				if (double.Epsilon <= _visiblePen.Thickness && double.Epsilon <= _visiblePen.Brush.Opacity)
				{
					var _solidStroke = _visiblePen.Brush as SolidColorBrush;
					if (_solidStroke == null
						|| _solidStroke.Color != Colors.Transparent)
					{
						_isVisible = true;
					}
				}
			}

			if (_isVisible == false)
			{
				if (i_fillBrush != null && double.Epsilon <= i_fillBrush.Opacity)
				{
					var _solidFill = i_fillBrush as SolidColorBrush;
					if (_solidFill == null
						|| _solidFill.Color != Colors.Transparent)
					{
						_alternativePen = new Pen(i_fillBrush, 1.0);
					}
				}
				_visiblePen = _alternativePen;
			}
			return _visiblePen;
		}
		#endregion
		#endregion


		#region メンバ
		/// <summary>クリックされた点の依存関係プロパティ</summary>
		public static readonly DependencyProperty ClickedPointsProperty =
			DependencyProperty.RegisterAttached("ClickedPoints", typeof(PointCollection), typeof(CDtPathTracker), new FrameworkPropertyMetadata((PointCollection)null, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>コンテナのスクロールビューア</summary>
		private FrameworkElement m_containerViewer;
		/// <summary>スムーズな関節ですか？？ YesNo</summary>
		private bool m_isSmoothJoin;
		/// <summary>代わりの線情報のペン</summary>
		private Pen m_alternativePen;
		/// <summary>現在ポイントに持ってくる命令を受ける倉庫</summary>
		private bool m_isBringingIntoCurrentPoint;
		/// <summary>キーボードフォーカスを調査するデリゲート</summary>
		private AppraiseFocusableElementHandler m_appraiseFocusableElementHandler;
		/// <summary>フォーカスを見るキーボードエレメント</summary>
		private IInputElement m_watchFocusElement;
		#endregion
	}
}
