/*
 * Lets the user drag out a rectangle over the adorned element. DragStarted stores the adjusted
 * start point in DraggingPoint, and DragDelta moves CurrentPoint and scrolls it into view.
 * OnRenderPreview draws the rectangle between the two points with the "SelectRectPen" resource.
 * DragCompleted finishes tracking or returns focus, then resets DraggingPoint to INITIAL_POINT.
 * INITIAL_POINT acts as the "no drag in progress" marker checked by rendering, finishing and
 * completion. Shift presses and releases toggle the Shift flag in ModifiersKey, and the adorner
 * layer is redrawn only when that flag changes.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Selnevel.elroVo.Editor.Integrate.Editor.Resources;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker
{
    /// <summary>
    /// 矩形描画を可能にするトラッカーです。
    /// </summary>
    internal class CDtRectTracker : CDtAbstractTracker
    {
        #region 定数/型

        /// <summary>
        /// 表示領域の辺上で止まるように調整する際の表示領域からのマージンを表す定数です。
        /// </summary>
        protected const double CORNER_TRACK_MARGIN = 10d;

        #endregion 定数/型

        #region 依存関係プロパティ

        /// <summary>
        /// ドラッグ開始時のカーソルポイントを表す依存関係プロパティです。
        /// </summary>
        public static readonly DependencyProperty DraggingPointProperty = DependencyProperty.RegisterAttached(
            "DraggingPoint",
            typeof(Point),
            typeof(CDtRectTracker),
            new FrameworkPropertyMetadata(CDtAbstractTracker.INITIAL_POINT, FrameworkPropertyMetadataOptions.AffectsRender));

        #endregion 依存関係プロパティ

        #region コンストラクター

        /// <summary>
        /// <see cref="CDtRectTracker"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_adornedElement">装飾対象の要素を表す<see cref="UIElement"/>オブジェクト</param>
        public CDtRectTracker(UIElement i_adornedElement)
            : base(i_adornedElement)
        {
            // FindResource throws when the key is not found; a resource that is not a Pen leaves
            // TrackerPen null.
            this.TrackerPen = this.FindResource("SelectRectPen") as Pen;
        }

        #endregion コンストラクター

        #region プロパティ

        /// <summary>
        /// ドラッグ開始時のカーソルポイントを取得または設定します。
        /// </summary>
        public Point DraggingPoint
        {
            get
            {
                return (Point)this.GetValue(DraggingPointProperty);
            }

            protected set
            {
                this.SetValue(DraggingPointProperty, value);
            }
        }

        /// <summary>
        /// トラッキングペンを取得します。
        /// </summary>
        protected Pen TrackerPen { get; private set; }

        #endregion プロパティ

        #region 関数/メソッド

        /// <summary>
        /// 現在の<see cref="Object"/>を表す文字列を返します。This method overrides <see cref="Object"/>.ToString.
        /// </summary>
        /// <returns>現在の<see cref="Object"/>を表す文字列。</returns>
        public override string ToString()
        {
            // Uses the invariant culture, so the text does not vary with the user's locale.
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat(
                CultureInfo.InvariantCulture, "{0}: {1}", "base", base.ToString())
                .AppendFormat(
                CultureInfo.InvariantCulture, ", {0}: {1}", "DraggingPoint", this.DraggingPoint);

            return stringBuilder.ToString();
        }

        /// <summary>
        /// トラッカーを初期化する関数です。
        /// </summary>
        public void InitializeTracker()
        {
            // Initializes the base tracker with the cross-shaped cursor image.
            this.InitializeTracker(CDtBitmapUriSources.CROSS_SHAPE_CURSOR);
        }

        /// <summary>
        /// トラッキングビューを初期化した時、派生クラスによってトラッキングビューのカスタマイズを行うために呼び出されます。
        /// </summary>
        /// <param name="i_trackingView">初期化したトラッキングビューのインスタンスを表す<see cref="Thumb"/>オブジェクト</param>
        protected override void OnTrackingViewInitialized(Thumb i_trackingView)
        {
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
                // CancelDrag is called only while a drag start is recorded.
                if (!INITIAL_POINT.Equals(this.DraggingPoint))
                {
                    i_trackingView.CancelDrag();
                }
            }

            this.IsTracking = false;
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
                i_trackingView.CancelDrag();
            }
        }

        /// <summary>
        /// トラッキングビューのキー操作を変更可能にするためのデリゲートメソッド。
        /// </summary>
        /// <param name="i_trackingView">フォーカスを失ったトラッキングを表す<see cref="Thumb"/>オブジェクト</param>
        /// <param name="i_args">キー操作の情報を持つ<see cref="KeyEventArgs"/>オブジェクト</param>
        protected override void OnTrackingViewKeyUp(Thumb i_trackingView, KeyEventArgs i_args)
        {
            // Releasing either Shift key clears the Shift flag, but the adorner layer is redrawn
            // only if the flag was actually set before.
            bool isUpdate = false;
            if (null != i_trackingView && null != i_args)
            {
                Key key = i_args.Key;
                if (Key.LeftShift == key ||
                    Key.RightShift == key)
                {
                    if (this.ModifiersKey.HasFlag(ModifierKeys.Shift))
                    {
                        isUpdate = true;
                    }

                    this.ModifiersKey &= ~ModifierKeys.Shift;
                }

                if (isUpdate)
                {
                    this.UpdateAdornerLayer();
                }
            }
        }

        /// <summary>
        /// トラッキングビューのキー操作を変更可能にするためのデリゲートメソッド。
        /// </summary>
        /// <param name="i_trackingView">フォーカスを失ったトラッキングを表す<see cref="Thumb"/>オブジェクト</param>
        /// <param name="i_args">キー操作の情報を持つ<see cref="KeyEventArgs"/>オブジェクト</param>
        protected override void OnTrackingViewKeyDown(Thumb i_trackingView, KeyEventArgs i_args)
        {
            bool isUpdate = false;
            if (null != i_trackingView && null != i_args)
            {
                switch (i_args.Key)
                {
                    // The cancel raises DragCompleted as canceled, which returns focus and resets
                    // DraggingPoint; the key is not marked handled.
                    case Key.Escape:
                        i_trackingView.CancelDrag();
                        break;
                    case Key.LeftShift:
                    case Key.RightShift:
                        // Auto-repeat events from a held Shift key are ignored, so the redraw
                        // happens once per press; repeats are still marked handled.
                        if (!i_args.IsRepeat)
                        {
                            if (!this.ModifiersKey.HasFlag(ModifierKeys.Shift))
                            {
                                isUpdate = true;
                            }

                            this.ModifiersKey |= ModifierKeys.Shift;
                        }

                        i_args.Handled = true;
                        break;
                    default:
                        break;
                }

                if (isUpdate)
                {
                    this.UpdateAdornerLayer();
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
                i_trackingView.CancelDrag();
            }
        }

        /// <summary>
        /// トラッキング作成時の外観を描画するデリゲートメソッド。
        /// </summary>
        /// <param name="i_drawingContext">外観を描画するための<see cref="DrawingContext"/>オブジェクト。</param>
        protected override void OnRenderPreview(DrawingContext i_drawingContext)
        {
            if (null != i_drawingContext)
            {
                // Nothing is drawn before a drag start is recorded.
                if (!INITIAL_POINT.Equals(this.DraggingPoint))
                {
                    // A Rect built from two points is normalized, so any drag direction works. For
                    // example, a start at (50,40) and current point (20,70) give x 20, y 40,
                    // 30×30.
                    Rect trackRect = new Rect(this.DraggingPoint, this.CurrentPoint);
                    if (!trackRect.IsEmpty)
                    {
                        // Grows the rectangle by 1 on every side, so the 30×30 example is drawn at
                        // (19,39) sized 32×32, with a transparent fill.
                        trackRect.Inflate(1, 1);
                        i_drawingContext.DrawRectangle(Brushes.Transparent, this.TrackerPen, trackRect);
                    }
                }
            }
        }

        #region 内部メソッド

        /// <summary>
        /// トラッキングビューでのドラッグ動作開始時のイベントハンドラです。タッチやマウスの左クリックなどによるドラッグ開始時に呼び出されます。
        /// </summary>
        /// <param name="i_sender">イベント発生元のオブジェクトを表す<see cref="Object"/>オブジェクト</param>
        /// <param name="i_args">マウスボタンの情報を持つ<see cref="DragStartedEventArgs"/>オブジェクト</param>
        private void trackingViewDragStarted(object i_sender, DragStartedEventArgs i_args)
        {
            this.FocusTrackingView();

            Size viewSize = this.GetTrackingViewSize();
            Point cursorPoint = this.GetCursorPoint();
            this.CurrentPoint = this.AdjustedCursorPoint(cursorPoint, viewSize);
            // Both points start at the press position, so the first preview is a zero-size
            // rectangle that grows as CurrentPoint moves.
            this.DraggingPoint = this.CurrentPoint;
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

            // Keeps the dragged corner within CORNER_TRACK_MARGIN of the visible area as it nears
            // an edge.
            this.BringIntoCurrentPoint(CORNER_TRACK_MARGIN);
        }

        /// <summary>
        /// トラッキングビューでのドラッグ動作終了時のイベントハンドラです。キャンセルされた場合もこのイベントが呼ばれます。
        /// </summary>
        /// <param name="i_sender">イベント発生元のオブジェクトを表す<see cref="Object"/>オブジェクト</param>
        /// <param name="i_args">キャンセル状態等の情報を持つ<see cref="DragCompletedEventArgs"/>オブジェクト</param>
        private void trackingViewDragCompleted(object i_sender, DragCompletedEventArgs i_args)
        {
            // Completion is acted on only when a drag start is recorded.
            if (!INITIAL_POINT.Equals(this.DraggingPoint))
            {
                if (!i_args.Canceled)
                {
                    this.FinishTracking(false);
                }
                else
                {
                    // A canceled drag finishes nothing; focus just goes back to the original view.
                    this.FocusOriginalView();
                }

                this.IsTracking = false;
                // Restores the marker so the preview stops drawing and OnTrackingFinished skips
                // CancelDrag until the next drag starts.
                this.DraggingPoint = INITIAL_POINT;
            }
        }

        #endregion 内部メソッド

        #endregion 関数/メソッド
    }
}
