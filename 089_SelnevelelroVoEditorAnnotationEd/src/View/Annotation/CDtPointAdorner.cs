/*
 * Shows one draggable thumb per CDtPointData in Points, centred on each point plus
 * HorizontalOffset and VerticalOffset. It turns presses, drags and keys into the routed
 * Resize*Commands. Setting Points moves the CollectionChanged subscription to the new collection
 * and rebuilds every thumb. A Replace that keeps the count only refreshes IDs and re-arranges, so
 * a drag in progress keeps its thumb. A press asks ResizePreparingCommand and remembers the
 * thumb's ID for CaptureMouse. Drag start, delta and completion then run ResizeStarted, Resizing
 * and Completed or Cancel. ResizingHandle is None outside a drag and decides whether Escape and
 * Shift do anything.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Selnevel.elroVo.Editor.Integrate.Editor.Resources;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation.Handle;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    /// <summary>
    /// 点ハンドルのアドーナクラス。<br />
    /// One handle per point of Points (the vertices of a polygon, the refraction points of a line), placed at the
    /// point moved by HorizontalOffset and VerticalOffset. A drag sends the Resize*Commands like CDtLineAdorner does,
    /// with CDtResizingCommandData carrying the handle's point ID (CDtPointData.ID) as HandleID.
    /// </summary>
    internal class CDtPointAdorner : CDtAbstractHandleAdorner
    {
        #region Constants

        /// <summary>点移動カーソル</summary>
        private static readonly Cursor POINT_MOVE_CURSOR = CDtBitmapUriSources.POINT_MOVE_CURSOR;

        /// <summary>編集制限なしのハンドル設定</summary>
        private static readonly CDtHandleSettings POINT_SETTINGS = new CDtHandleSettings(10d, POINT_MOVE_CURSOR, "Track_ThumbStyle");

        /// <summary>サイズ変更不可のハンドル設定</summary>
        private static readonly CDtHandleSettings CANNOT_RESIZE_SETTINGS = new CDtHandleSettings(10d, POINT_MOVE_CURSOR, "TrackNoSize_ThumbStyle");

        /// <summary>編集不可のハンドル設定</summary>
        private static readonly CDtHandleSettings CANNOT_ALL_EDIT_SETTINGS = new CDtHandleSettings(10d, POINT_MOVE_CURSOR, "TrackNoEdit_ThumbStyle");

        #endregion

        #region DependencyProperties

        /// <summary>点の一覧の依存プロパティ</summary>
        internal static readonly DependencyProperty PointsProperty = DependencyProperty.Register("Points"
            , typeof(ObservableCollection<CDtPointData>), typeof(CDtPointAdorner)
            , new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsArrange, pointsPropertyChangedCallback));

        /// <summary>水平方向オフセットの依存プロパティ</summary>
        internal static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register("HorizontalOffset"
            , typeof(double), typeof(CDtPointAdorner)
            , new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>垂直方向オフセットの依存プロパティ</summary>
        internal static readonly DependencyProperty VerticalOffsetProperty = DependencyProperty.Register("VerticalOffset"
            , typeof(double), typeof(CDtPointAdorner)
            , new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsArrange));

        #endregion

        #region Private fields

        /// <summary>点ごとのハンドル (Points と同じ順)</summary>
        private readonly List<CDtHandleThumb> m_pointThumbs = new List<CDtHandleThumb>();

        /// <summary>ドラッグがキャンセルされたか</summary>
        private bool m_isResizeDraggingCanceled = false;

        /// <summary>最後に押されたハンドルの点ID</summary>
        private int m_preparedHandleID = -1;

        #endregion

        #region Properties

        /// <summary>リサイズ準備コマンド</summary>
        internal RoutedCommand ResizePreparingCommand { get; set; }

        /// <summary>リサイズ開始コマンド</summary>
        internal RoutedCommand ResizeStartedCommand { get; set; }

        /// <summary>リサイズ中コマンド</summary>
        internal RoutedCommand ResizingCommand { get; set; }

        /// <summary>リサイズ完了コマンド</summary>
        internal RoutedCommand ResizeCompletedCommand { get; set; }

        /// <summary>リサイズキャンセルコマンド</summary>
        internal RoutedCommand ResizeCancelCommand { get; set; }

        /// <summary>点の一覧 (座標はアドーン対象の左上からの相対座標)</summary>
        internal ObservableCollection<CDtPointData> Points
        {
            // Null until a collection is set, because the metadata default is null. Callers such
            // as ArrangeOverride and rebuildThumbs check for that.
            get { return (ObservableCollection<CDtPointData>)GetValue(PointsProperty); }
            set { SetValue(PointsProperty, value); }
        }

        /// <summary>水平方向オフセット</summary>
        internal double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }

        /// <summary>垂直方向オフセット</summary>
        internal double VerticalOffset
        {
            get { return (double)GetValue(VerticalOffsetProperty); }
            set { SetValue(VerticalOffsetProperty, value); }
        }

        /// <summary>ドラッグ中のハンドル種別 (ドラッグしていないときは None)</summary>
        internal DtResizeHandleType ResizingHandle { get; set; }

        /// <summary>ドラッグ中のハンドルの点ID</summary>
        internal int ResizingHandleID { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_adornedElement">アドーン対象</param>
        internal CDtPointAdorner(UIElement i_adornedElement) : base(i_adornedElement)
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_adornedElement);

                // As in CDtLineAdorner, Escape and Shift reach the adorner through the adorned element.
                i_adornedElement.PreviewKeyDown += adornedElementPreviewKeyDownEventHandler;
                i_adornedElement.PreviewKeyUp += adornedElementPreviewKeyUpEventHandler;
                // None means no drag in progress. Both key handlers test for it before acting.
                this.ResizingHandle = DtResizeHandleType.None;
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// 文字列表現を返す。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Reports the number of thumbs, not the number of points. The two can differ briefly
            // until the thumbs are rebuilt.
            return String.Format(System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0}, PointCount: {1}, HorizontalOffset: {2}, VerticalOffset: {3}, ResizingHandle: {4}, ResizingHandleID: {5}",
                base.ToString(), m_pointThumbs.Count, this.HorizontalOffset, this.VerticalOffset, this.ResizingHandle, this.ResizingHandleID);
        }

        /// <summary>
        /// 最後に押された点ハンドルにマウスをキャプチャさせる。
        /// </summary>
        /// <param name="i_handleType">ハンドル種別</param>
        public override void CaptureMouse(DtResizeHandleType i_handleType)
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_handleType);

                // Only point handles belong to this adorner; another handle type is the other adorner's.
                if (i_handleType == DtResizeHandleType.Point)
                {
                    // Looks up the thumb by the ID remembered at the last allowed press. If the
                    // thumbs were rebuilt without that ID, nothing matches and nothing is
                    // captured.
                    CDtHandleThumb thumb = m_pointThumbs.Find(t => t.HandleID == m_preparedHandleID);
                    if (thumb != null)
                    {
                        thumb.CaptureMouse();
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// 各ハンドルを点の位置に配置する。
        /// </summary>
        /// <param name="finalSize">サイズ</param>
        /// <returns>サイズ</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            base.ArrangeOverride(finalSize);

            ObservableCollection<CDtPointData> points = this.Points;
            if (points != null)
            {
                // Bounded by both counts, so neither list is indexed past its end if the two
                // differ.
                for (int i = 0; i < m_pointThumbs.Count && i < points.Count; i++)
                {
                    // Example: point (40, 20), offsets 5 and 0, and a 10 by 10 thumb give a rect
                    // at (40 + 5 - 5, 20 + 0 - 5) = (40, 15).
                    CDtHandleThumb thumb = m_pointThumbs[i];
                    // Centred on the point, moved by the drawing offsets the shape is drawn with.
                    thumb.Arrange(new Rect(points[i].X + this.HorizontalOffset - thumb.Width / 2,
                                           points[i].Y + this.VerticalOffset - thumb.Height / 2,
                                           thumb.Width,
                                           thumb.Height));
                }
            }

            // Returns finalSize unchanged. Thumbs near an edge can extend beyond it.
            return finalSize;
        }

        /// <summary>
        /// 編集制限に応じてハンドルの設定を変える。
        /// </summary>
        /// <param name="i_state">編集制限</param>
        protected override void ChangeThumbs(DtAnnotationEditLimitState i_state)
        {
            // Every point thumb gets the same settings, since they all share one edit limit.
            CDtHandleSettings settings = getHandleSettings(i_state);
            foreach (CDtHandleThumb thumb in m_pointThumbs)
            {
                this.ChangeHandleSetting(settings, thumb);
            }
        }

        /// <summary>
        /// ハンドルを押したとき、リサイズ準備コマンドに点ハンドルを渡す。
        /// </summary>
        /// <param name="i_args">イベント引数</param>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_args);

                if (i_args != null)
                {
                    CDtHandleThumb handleThumb = null;
                    // OriginalSource is an element inside the thumb's template, and its
                    // TemplatedParent is the thumb. A press anywhere else yields null, so no
                    // command runs.
                    FrameworkElement element = i_args.OriginalSource as FrameworkElement;
                    if (element != null)
                    {
                        handleThumb = element.TemplatedParent as CDtHandleThumb;
                    }

                    bool isMouseDown = false;
                    if (this.ResizePreparingCommand != null && handleThumb != null)
                    {
                        // Only when CanExecute allows it is the ID remembered and Execute called
                        // with the thumb's HandleType. That type is always Point for these thumbs.
                        isMouseDown = this.ResizePreparingCommand.CanExecute(null, this);
                        if (isMouseDown)
                        {
                            m_preparedHandleID = handleThumb.HandleID;
                            this.ResizePreparingCommand.Execute(handleThumb.HandleType, this);
                        }
                    }

                    // A press that no command took falls through to the base handling. A taken
                    // press skips it.
                    if (!isMouseDown)
                    {
                        base.OnPreviewMouseLeftButtonDown(i_args);
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// 編集制限に応じたハンドル設定を返す。
        /// </summary>
        /// <param name="i_state">編集制限</param>
        /// <returns>ハンドル設定</returns>
        private static CDtHandleSettings getHandleSettings(DtAnnotationEditLimitState i_state)
        {
            // None gives the full style and CannotResize the no-size style. Any other state falls
            // to the no-edit style.
            switch (i_state)
            {
                case DtAnnotationEditLimitState.None:
                    return POINT_SETTINGS;
                case DtAnnotationEditLimitState.CannotResize:
                    return CANNOT_RESIZE_SETTINGS;
                default:
                    return CANNOT_ALL_EDIT_SETTINGS;
            }
        }

        /// <summary>
        /// 点の一覧が替わったとき、一覧の変更通知を付け替えてハンドルを作り直す。
        /// </summary>
        private static void pointsPropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
        {
            CDtPointAdorner thisAdorner = i_object as CDtPointAdorner;
            if (thisAdorner != null)
            {
                ObservableCollection<CDtPointData> oldPoints = io_eventArgs.OldValue as ObservableCollection<CDtPointData>;
                if (oldPoints != null)
                {
                    // Unsubscribing here stops edits to a collection no longer shown from
                    // rebuilding this adorner's thumbs.
                    oldPoints.CollectionChanged -= thisAdorner.pointsCollectionChangedEventHandler;
                }

                ObservableCollection<CDtPointData> newPoints = io_eventArgs.NewValue as ObservableCollection<CDtPointData>;
                if (newPoints != null)
                {
                    newPoints.CollectionChanged += thisAdorner.pointsCollectionChangedEventHandler;
                }

                // Runs even when the new value is null, which leaves the adorner with no thumbs.
                thisAdorner.rebuildThumbs();
            }
        }

        /// <summary>
        /// 点が追加・削除・置換されたとき、ハンドルを作り直す。
        /// </summary>
        private void pointsCollectionChangedEventHandler(object i_sender, NotifyCollectionChangedEventArgs io_eventArgs)
        {
            // A replaced point (a moved vertex) keeps the same handle count: re-arrange only, so a drag in
            // progress keeps its thumb.
            if (io_eventArgs.Action == NotifyCollectionChangedAction.Replace && m_pointThumbs.Count == this.Points.Count)
            {
                for (int i = 0; i < m_pointThumbs.Count; i++)
                {
                    // IDs are refreshed by index, since a replacing item may carry a different ID
                    // than the one it replaced.
                    m_pointThumbs[i].HandleID = this.Points[i].ID;
                }
                // Only the positions change here; no thumb is removed or created.
                this.InvalidateArrange();
                return;
            }

            // Add, Remove, Move, Reset, and a Replace that changed the count all rebuild.
            rebuildThumbs();
        }

        /// <summary>
        /// 点ごとのハンドルを作り直す。
        /// </summary>
        private void rebuildThumbs()
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                foreach (CDtHandleThumb thumb in m_pointThumbs)
                {
                    // The handlers are detached as well so a removed thumb can no longer raise
                    // commands. The new delegates compare equal by target and method, so removal
                    // matches the attached ones.
                    m_visualChildren.Remove(thumb);
                    RemoveThumbDragEventHandler(thumb,
                        new DragStartedEventHandler(this.dragStartedEventHander),
                        new DragDeltaEventHandler(this.dragDeltaEventHander),
                        new DragCompletedEventHandler(this.dragCompletedEventHander));
                }
                m_pointThumbs.Clear();

                ObservableCollection<CDtPointData> points = this.Points;
                if (points != null)
                {
                    // New thumbs take their style from the current EditLimitState rather than from
                    // a default.
                    CDtHandleSettings settings = getHandleSettings(this.EditLimitState);
                    foreach (CDtPointData point in points)
                    {
                        CDtHandleThumb thumb = this.BuildAdornerThumb(DtResizeHandleType.Point, settings);
                        // Thumbs are added in Points order, which is what ArrangeOverride relies
                        // on when it pairs them by index.
                        thumb.HandleID = point.ID;
                        AddThumbDragEventHandler(thumb,
                            new DragStartedEventHandler(this.dragStartedEventHander),
                            new DragDeltaEventHandler(this.dragDeltaEventHander),
                            new DragCompletedEventHandler(this.dragCompletedEventHander));
                        m_pointThumbs.Add(thumb);
                    }
                }

                // Places the new thumbs on the next arrange pass.
                this.InvalidateArrange();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ドラッグ中に Escape でキャンセル、Shift の押下で現在位置を送り直す。
        /// </summary>
        private void adornedElementPreviewKeyDownEventHandler(object i_sender, KeyEventArgs io_eventArgs)
        {
            // ResizingHandle is set only by the first DragDelta. Keys pressed after a press but
            // before the mouse moves are therefore ignored.
            if (this.ResizingHandle.Equals(DtResizeHandleType.None))
            {
                return;
            }

            switch (io_eventArgs.Key)
            {
                case Key.Escape:
                    {
                        Thumb draggingHandle = this.GetDraggingHandle();
                        if (draggingHandle != null)
                        {
                            // Set before CancelDrag: CancelDrag raises DragCompleted, whose handler reads it.
                            m_isResizeDraggingCanceled = true;
                            draggingHandle.CancelDrag();
                            io_eventArgs.Handled = true;
                        }
                    }
                    break;
                case Key.LeftShift:
                case Key.RightShift:
                    // IsRepeat filters auto-repeat, so holding Shift resends the position only
                    // once.
                    if (!io_eventArgs.IsRepeat)
                    {
                        // Resends the current position so the change in Shift state takes effect
                        // without moving the mouse.
                        raiseResizingAtMousePosition();
                    }
                    break;
            }
        }

        /// <summary>
        /// ドラッグ中に Shift を離したとき、現在位置を送り直す。
        /// </summary>
        private void adornedElementPreviewKeyUpEventHandler(object i_sender, KeyEventArgs io_eventArgs)
        {
            if (!this.ResizingHandle.Equals(DtResizeHandleType.None)
                && (io_eventArgs.Key == Key.LeftShift || io_eventArgs.Key == Key.RightShift))
            {
                // Releasing Shift also resends the position, so the shape follows the modifier
                // state both ways.
                raiseResizingAtMousePosition();
            }
        }

        /// <summary>
        /// ドラッグ中のハンドルからのマウス位置でリサイズ中コマンドを実行する。
        /// </summary>
        private void raiseResizingAtMousePosition()
        {
            CDtHandleThumb draggingHandle = this.GetDraggingHandle();
            if (this.ResizingCommand != null && draggingHandle != null)
            {
                // The position is taken relative to the dragging thumb. The drag-delta path sends
                // the thumb's drag change instead.
                Point mousePosition = Mouse.GetPosition(draggingHandle);
                CDtResizingCommandData commandData = new CDtResizingCommandData(
                    this.ResizingHandle, this.ResizingHandleID, mousePosition.X, mousePosition.Y, Keyboard.Modifiers);
                this.ResizingCommand.Execute(commandData, this);
            }
        }

        /// <summary>
        /// ドラッグ開始
        /// </summary>
        private void dragStartedEventHander(object i_sender, DragStartedEventArgs io_eventArgs)
        {
            // Cleared at each start so a cancel from an earlier drag cannot turn this one into a
            // cancel.
            m_isResizeDraggingCanceled = false;
            if (this.ResizeStartedCommand != null)
            {
                this.ResizeStartedCommand.Execute(io_eventArgs, this);
            }
        }

        /// <summary>
        /// ドラッグ中: 動いた量を点IDとともにリサイズ中コマンドに渡す。
        /// </summary>
        private void dragDeltaEventHander(object i_sender, DragDeltaEventArgs io_eventArgs)
        {
            CDtHandleThumb thumb = i_sender as CDtHandleThumb;
            if (thumb != null)
            {
                // Recorded here so the key handlers know which handle and point are being dragged.
                this.ResizingHandle = thumb.HandleType;
                this.ResizingHandleID = thumb.HandleID;
                if (this.ResizingCommand != null)
                {
                    CDtResizingCommandData commandData = new CDtResizingCommandData(
                        thumb.HandleType, thumb.HandleID, io_eventArgs.HorizontalChange, io_eventArgs.VerticalChange, Keyboard.Modifiers);
                    this.ResizingCommand.Execute(commandData, this);
                    // Scrolls the dragged thumb into view, but only when a ResizingCommand has
                    // run.
                    thumb.BringIntoView();
                }
            }
        }

        /// <summary>
        /// ドラッグ終了: Escape で止められたときはキャンセル、それ以外は完了のコマンドを実行する。
        /// </summary>
        private void dragCompletedEventHander(object i_sender, DragCompletedEventArgs io_eventArgs)
        {
            try
            {
                // True only when the Escape handler set it just before calling CancelDrag.
                if (m_isResizeDraggingCanceled)
                {
                    if (this.ResizeCancelCommand != null)
                    {
                        this.ResizeCancelCommand.Execute(io_eventArgs, this);
                    }
                }
                else
                {
                    if (this.ResizeCompletedCommand != null)
                    {
                        this.ResizeCompletedCommand.Execute(io_eventArgs, this);
                    }
                }
            }
            finally
            {
                // Reset in finally so the drag state always ends, even when a command throws.
                // ResizingHandle back at None turns the key handling off.
                m_isResizeDraggingCanceled = false;
                this.ResizingHandle = DtResizeHandleType.None;
            }
        }

        #endregion
    }
}
