/*
 * Captures a freehand ink stroke drawn by dragging over the adorned element. The drag handlers are
 * attached to the tracking Thumb when the base tracker reports it initialized, and removed again
 * when it is terminated. DragStarted resets a reusable CDtBezierCurves buffer with the first
 * cursor point, and DragDelta appends points. Each time, the points are published through
 * BezierCurvesPoints, whose AffectsRender metadata makes OnRenderPreview redraw the stroke clipped
 * to MaskRectangle. DragCompleted finishes tracking unless the drag was canceled, then empties
 * both the buffer and the published points. Escape, loss of keyboard focus, deactivation and
 * OnTrackingFinished all call CancelDrag on the Thumb.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker
{
    /// <summary>
    /// フリーハンド描画を可能にするトラッカーです。
    /// </summary>
    internal class CDtFreehandTracker : CDtAbstractTracker
    {
        #region 定数/型

        /// <summary>
        /// 表示領域の辺上で止まるように調整する際の表示領域からのマージンを表す定数です。
        /// </summary>
        protected const double CORNER_TRACK_MARGIN = 10d;

        #endregion 定数/型

        #region 依存関係プロパティ

        /// <summary>
        /// 描画されているベジェ曲線の点集合を表す依存関係プロパティです。
        /// </summary>
        public static readonly DependencyProperty BezierCurvesPointsProperty = DependencyProperty.RegisterAttached(
            "BezierCurvesPoints",
            typeof(PointCollection),
            typeof(CDtFreehandTracker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        #endregion 依存関係プロパティ

        #region メンバー

        /// <summary>
        /// 新規描画する点集合を計算するベジェ曲線の管理を行うラッパークラスを格納します。
        /// </summary>
        private CDtBezierCurves m_bezierCurves;

        #endregion メンバー

        #region コンストラクター

        /// <summary>
        /// <see cref="CDtFreehandTracker"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_adornedElement">装飾対象の要素を表す<see cref="UIElement"/>オブジェクト</param>
        public CDtFreehandTracker(UIElement i_adornedElement)
            : base(i_adornedElement)
        {
            // Starts with an empty collection because OnTrackingDeciding and OnRenderPreview read
            // Count without a null check.
            this.BezierCurvesPoints = new PointCollection();
            // By default, Escape ends tracking and discards the points drawn so far.
            this.IsClearPointOnEscapeKey = true;
        }

        #endregion コンストラクター

        #region プロパティ

        /// <summary>
        /// 描画されているベジェ曲線の点集合を取得または設定します。
        /// </summary>
        public PointCollection BezierCurvesPoints
        {
            get
            {
                return (PointCollection)this.GetValue(BezierCurvesPointsProperty);
            }

            protected set
            {
                this.SetValue(BezierCurvesPointsProperty, value);
            }
        }

        /// <summary>
        /// Escキー押下時にすでに作成された点を削除するかを取得、設定します。
        /// </summary>
        /// <value>
        /// Escキー押下時にすでに作成された点を削除するか。
        /// </value>
        public bool IsClearPointOnEscapeKey { get; set; }

        #endregion プロパティ

        #region 関数/メソッド

        /// <summary>
        /// 現在の<see cref="Object"/>を表す文字列を返します。This method overrides <see cref="Object"/>.ToString.
        /// </summary>
        /// <returns>現在の<see cref="Object"/>を表す文字列。</returns>
        public override string ToString()
        {
            // Lists all points when there are at most six; otherwise it lists only the first three
            // and last three. With 10 points that is indices 0–2 and 7–9. Every point is followed
            // by a comma, including the last.
            StringBuilder pointsStringBuilder = new StringBuilder("BezierCurvesPoints:");
            if (null == this.BezierCurvesPoints)
            {
                // Appending a null collection adds nothing, so only the label is written.
                pointsStringBuilder.Append(this.BezierCurvesPoints);
            }
            else if (this.BezierCurvesPoints.Count <= 6)
            {
                foreach (Point point in this.BezierCurvesPoints)
                {
                    pointsStringBuilder.Append(point.ToString());
                    pointsStringBuilder.Append(",");
                }
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    pointsStringBuilder.Append(this.BezierCurvesPoints[i].ToString());
                    pointsStringBuilder.Append(",");
                }

                for (int i = this.BezierCurvesPoints.Count - 3; i < this.BezierCurvesPoints.Count; i++)
                {
                    pointsStringBuilder.Append(this.BezierCurvesPoints[i].ToString());
                    pointsStringBuilder.Append(",");
                }
            }

            // Formatted with the current culture, so point separators follow the user's locale.
            return FormattableStringFactory.Create(
                "Base:{0} {1}:{2} {3}",
                base.ToString(),
                nameof(this.IsClearPointOnEscapeKey),
                this.IsClearPointOnEscapeKey,
                pointsStringBuilder)
                .ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// トラッキングビューを初期化した時、派生クラスによってトラッキングビューのカスタマイズを行うために呼び出されます。
        /// </summary>
        /// <param name="i_trackingView">初期化したトラッキングビューのインスタンスを表す<see cref="Thumb"/>オブジェクト</param>
        protected override void OnTrackingViewInitialized(Thumb i_trackingView)
        {
            // Each subscription here has a matching removal in OnTrackingViewTerminated; adding a
            // handler in one without the other leaves the Thumb calling into this tracker or drops
            // events.
            if (null != i_trackingView)
            {
                i_trackingView.DragStarted += this.trackingViewDragStarted;
                i_trackingView.DragDelta += this.trackingViewDragDelta;
                i_trackingView.DragCompleted += this.trackingViewDragCompleted;
            }
        }

        /// <summary>
        /// トラッキングの終了処理前に呼び出されます。
        /// </summary>
        /// <param name="i_trackingView">終了処理が呼び出されたトラッキングを表す<see cref="Thumb"/>オブジェクト</param>
        protected override void OnTrackingViewTerminated(Thumb i_trackingView)
        {
            // Unsubscribes so a terminated Thumb no longer drives this tracker.
            if (null != i_trackingView)
            {
                i_trackingView.DragStarted -= this.trackingViewDragStarted;
                i_trackingView.DragDelta -= this.trackingViewDragDelta;
                i_trackingView.DragCompleted -= this.trackingViewDragCompleted;
            }
        }

        /// <summary>
        /// トラッキングが終了した際に呼び出されます。
        /// </summary>
        /// <param name="i_trackingView">終了したトラッキングを表す<see cref="Thumb"/>オブジェクト</param>
        /// <param name="i_isCanceled">トラッキングがキャンセルされた状態で終了した場合はtrue、そうでなければ、false。</param>
        protected override void OnTrackingFinished(Thumb i_trackingView, bool i_isCanceled)
        {
            if (null != i_trackingView)
            {
                // If the Thumb is still dragging, WPF's CancelDrag ends the drag and raises
                // DragCompleted as canceled, which clears the points.
                i_trackingView.CancelDrag();
            }

            this.IsTracking = false;
        }

        /// <summary>
        /// トラッキング終了時にサブクラスで追加で終了条件を実装可能にするemtpyデリゲートメソッド。
        /// </summary>
        /// <param name="i_trackingView">終了したトラッキングを表す<see cref="Thumb"/>オブジェクト</param>
        /// <returns>終了条件に当てはまらない場合はtrue、当てはまる場合はfalse。</returns>
        protected override bool OnTrackingDeciding(Thumb i_trackingView)
        {
            // Returns true while the stroke has fewer than CDtBezierCurves.MIN_POINTS_COUNT
            // points, and false once it has at least that many.
            bool isTracked = false;

            if (this.BezierCurvesPoints.Count < CDtBezierCurves.MIN_POINTS_COUNT)
            {
                isTracked = true;
            }

            return isTracked;
        }

        /// <summary>
        /// トラッキングビューがキーボードフォーカスを失った時のイベントハンドラです。
        /// </summary>
        /// <param name="i_trackingView">フォーカスを失ったトラッキングを表す<see cref="Thumb"/>オブジェクト</param>
        /// <param name="i_nextFocus">新しいキーボードフォーカスを持っている要素を表す<see cref="IInputElement"/>オブジェクト</param>
        protected override void OnTrackingViewLostKeyboardFocus(Thumb i_trackingView, IInputElement i_nextFocus)
        {
            if (null != i_trackingView)
            {
                // Canceling the drag routes through DragCompleted with Canceled set, which returns
                // focus to the original view and discards the stroke.
                i_trackingView.CancelDrag();
            }
        }

        /// <summary>
        /// トラッキングビューのキー操作を変更可能にするためのデリゲートメソッド。Preview&lt;Key&gt;Downは、FocusManager.GotFocusとTrackingView.PreviewLostKeyboardFocusの間の任意のタイミングで呼ばれる。
        /// </summary>
        /// <param name="i_trackingView">フォーカスを失ったトラッキングを表す<see cref="Thumb"/>オブジェクト</param>
        /// <param name="i_args">キー操作の情報を持つ<see cref="KeyEventArgs"/>オブジェクト</param>
        protected override void OnTrackingViewKeyDown(Thumb i_trackingView, KeyEventArgs i_args)
        {
            if (null != i_trackingView && null != i_args)
            {
                Key key = i_args.Key;
                // When IsClearPointOnEscapeKey is false, Escape is left unhandled here and passes
                // on to other handlers.
                if (Key.Escape == key &&
                    this.IsClearPointOnEscapeKey)
                {
                    this.FinishTracking(true);
                    // Marked handled so the Escape that ended tracking is not processed again
                    // further up.
                    i_args.Handled = true;
                }
            }
        }

        /// <summary>
        /// トラッキングビューが操作不能状態になった時のイベントハンドラです。
        /// </summary>
        /// <param name="i_trackingView">操作不能状態になったトラッキングを表す<see cref="Thumb"/>オブジェクト</param>
        protected override void OnTrackingViewDeactivated(Thumb i_trackingView)
        {
            if (null != i_trackingView)
            {
                // Deactivation ends an active drag the same way as loss of focus: it is canceled,
                // and nothing is finished.
                i_trackingView.CancelDrag();
            }
        }

        /// <summary>
        /// トラッキング作成時の外観を描画するデリゲートメソッド。
        /// </summary>
        /// <param name="i_drawingContext">外観を描画するための<see cref="DrawingContext"/>オブジェクト。</param>
        protected override void OnRenderPreview(DrawingContext i_drawingContext)
        {
            // Nothing is drawn until a drag has added at least one point.
            if (null != i_drawingContext &&
                0 < this.BezierCurvesPoints.Count)
            {
                Drawing drawing = null;
                // The drawer takes a list of strokes, so the single in-progress stroke is wrapped
                // in a one-item list.
                IList<PointCollection> bezierCurvesPointsCollection
                    = new List<PointCollection> { this.BezierCurvesPoints };
                drawing = CDtAnnotationDrawer.GetInkAnnotationDrawing(
                    this.StrokePen,
                    bezierCurvesPointsCollection,
                    true,
                    null,
                    null);
                if (null != drawing)
                {
                    // Clips the stroke to MaskRectangle; the Pop must stay paired with this
                    // PushClip, or later drawing stays clipped.
                    i_drawingContext.PushClip(this.MaskRectangle);
                    i_drawingContext.DrawDrawing(drawing);
                    i_drawingContext.Pop();
                }
            }
        }

        /// <summary>
        /// カーソルポイントをビューサイズを考慮して調整します。
        /// </summary>
        /// <param name="i_cursorPoint">調整元の座標</param>
        /// <param name="i_viewSize">ビューサイズ</param>
        /// <returns>調整後の座標</returns>
        protected override Point AdjustedCursorPoint(Point i_cursorPoint, Size i_viewSize)
        {
            // Runs the base adjustment in a space shifted by half the pen thickness and shrunk by
            // the full thickness, then shifts back, so any limits the base applies are inset by
            // half a pen width on each side. For example, with thickness 4 and a 100×80 view, the
            // base sees 96×76 and the point moved by (-2,-2); a base result of (96,76) comes back
            // as (98,78).
            double margin = this.StrokePen.Thickness / 2;
            Size paintedSize = new Size(
                i_viewSize.Width - this.StrokePen.Thickness,
                i_viewSize.Height - this.StrokePen.Thickness);

            // Point is a value type, so this offset changes only the local copy, not the caller's
            // point.
            i_cursorPoint.Offset(-margin, -margin);

            Point adjusted = base.AdjustedCursorPoint(i_cursorPoint, paintedSize);

            adjusted.Offset(margin, margin);
            return adjusted;
        }

        #region 内部メソッド

        /// <summary>
        /// トラッキングビューでのドラッグ動作開始時のイベントハンドラです。タッチやマウスの左クリックなどによるドラッグ開始時に呼び出されます。
        /// </summary>
        /// <param name="i_sender">イベント発生元のオブジェクトを表す<see cref="Object"/>オブジェクト</param>
        /// <param name="i_args">マウスボタンの情報を持つ<see cref="DragStartedEventArgs"/>オブジェクト</param>
        private void trackingViewDragStarted(object i_sender, DragStartedEventArgs i_args)
        {
            // Takes keyboard focus first so that Escape and other keys reach the tracking view
            // during the stroke.
            this.FocusTrackingView();

            Size viewSize = this.GetTrackingViewSize();
            Point cursorPoint = this.GetCursorPoint();
            this.CurrentPoint = this.AdjustedCursorPoint(cursorPoint, viewSize);

            if (null == this.m_bezierCurves)
            {
                this.m_bezierCurves = new CDtBezierCurves();
            }

            // Discards any points left from an earlier stroke before adding the start point.
            this.m_bezierCurves.Clear();
            this.m_bezierCurves.AddPoint(this.CurrentPoint);
            this.BezierCurvesPoints = this.m_bezierCurves.GetAllPoints();
            this.IsTracking = true;
        }

        /// <summary>
        /// Thumbのドラッグ中のイベントハンドラです。
        /// </summary>
        /// <param name="i_sender">イベント発生元のオブジェクトを表す<see cref="Object"/>オブジェクト</param>
        /// <param name="i_args">ドラッグした量などの変化の情報を持つ<see cref="DragDeltaEventArgs"/>オブジェクト</param>
        private void trackingViewDragDelta(object i_sender, DragDeltaEventArgs i_args)
        {
            Size viewSize = this.GetTrackingViewSize();
            Point cursorPoint = this.GetCursorPoint();
            this.CurrentPoint = this.AdjustedCursorPoint(cursorPoint, viewSize);

            // The buffer is null only if no DragStarted has run, in which case the point is not
            // recorded.
            if (null != this.m_bezierCurves)
            {
                this.m_bezierCurves.AddPoint(this.CurrentPoint);
                this.BezierCurvesPoints = this.m_bezierCurves.GetAllPoints();
            }

            // Keeps the new cursor point within CORNER_TRACK_MARGIN of the visible area as the
            // stroke nears an edge.
            this.BringIntoCurrentPoint(CORNER_TRACK_MARGIN);
        }

        /// <summary>
        /// トラッキングビューでのドラッグ動作終了時のイベントハンドラです。キャンセルされた場合もこのイベントが呼ばれます。
        /// </summary>
        /// <param name="i_sender">イベント発生元のオブジェクトを表す<see cref="Object"/>オブジェクト</param>
        /// <param name="i_args">キャンセル状態等の情報を持つ<see cref="DragCompletedEventArgs"/>オブジェクト</param>
        private void trackingViewDragCompleted(object i_sender, DragCompletedEventArgs i_args)
        {
            // Writes a performance-measurement marker before completion is processed.
            CDtDefines.LOGGER.LogComment(32768u, "PERFTEST_START: UC-32-30-14_AddInkAnnotation");
            if (!i_args.Canceled)
            {
                // Points are cleared only after FinishTracking returns, so anything it runs
                // synchronously still sees the full stroke.
                this.FinishTracking(false);
            }
            else
            {
                // A canceled stroke finishes nothing; focus just goes back to the original view.
                this.FocusOriginalView();
            }

            if (0 < this.BezierCurvesPoints.Count)
            {
                if (null != this.m_bezierCurves)
                {
                    this.m_bezierCurves.Clear();
                }

                // Empties the published collection in place rather than assigning a new one.
                this.BezierCurvesPoints.Clear();
            }

            this.IsTracking = false;
        }

        #endregion 内部メソッド

        #endregion 関数/メソッド
    }
}
