/*
 * Implements a WPF adorner that lays an invisible Thumb, the tracking view, over the adorned
 * element so that mouse and keyboard input during a tracking operation goes to the tracker.
 * Subclasses draw previews through OnRenderPreview and react through the virtual On… hooks. The
 * lifecycle is InitializeTracker first, then any number of FocusTrackingView / FinishTracking /
 * FocusOriginalView cycles, then TerminateTracker. These steps share the thumb, the saved focus
 * element and two flags that guard against re-entry and against reporting focus changes the
 * tracker made itself. CurrentPoint uses a NaN point to mean "no position yet".
 * CDtAddAnnotationTracker turns the current point and a measured text or image size into the two
 * corner points of an insertion rectangle.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Selnevel.elroVo.Editor.Integrate.Editor;
using PDFModelCommon = Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker
{
    /// <summary>
    /// トラッキング表示用アドーナを実装する抽象クラスです。
    /// </summary>
    /// <remarks>
    /// ★★注意★★
    /// トラッキング対象は常にCDtYAMLDocumentViewから取得する
    /// ★★注意★★
    /// </remarks>
    public abstract class CDtAbstractTracker : Adorner
    {
        #region 依存関係プロパティ設定

        /// <summary>
        /// 初期ポイントを取得する。
        /// </summary>
        protected static readonly Point INITIAL_POINT = new Point(Double.NaN, Double.NaN);

        /// <summary>
        /// 依存関係プロパティ ViewScale の識別子。
        /// </summary>
        public static readonly DependencyProperty ViewScaleProperty =
            DependencyProperty.RegisterAttached(
                "ViewScale",
                typeof(double),
                typeof(CDtAddAnnotationTracker),
                new FrameworkPropertyMetadata(
                    1.0,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 依存関係プロパティ CurrentPoint の識別子。
        /// </summary>
        public static readonly DependencyProperty CurrentPointProperty =
            DependencyProperty.RegisterAttached(
                "CurrentPoint",
                typeof(Point),
                typeof(CDtAddAnnotationTracker),
                new FrameworkPropertyMetadata(
                     INITIAL_POINT,
                     FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 依存関係プロパティ IsMainWindowActive の識別子。
        /// </summary>
        public static readonly DependencyProperty IsMainWindowActiveProperty =
            DependencyProperty.RegisterAttached(
                "IsMainWindowActive",
                typeof(bool),
                typeof(CDtAddAnnotationTracker),
                new FrameworkPropertyMetadata(
                    false,
                    FrameworkPropertyMetadataOptions.None,
                    isMainWindowActivePropertyChangedCallbackHandler));

        /// <summary>
        /// 依存関係プロパティ ViewScale の値を取得または設定します。
        /// </summary>
        [Category("プロパティ")]
        [Description("大きさの倍率。")]
        public double ViewScale
        {
            // Setting this re-renders the adorner because the property is registered with
            // AffectsRender; both the metadata default and the constructor give 1.0.
            get { return (double)GetValue(ViewScaleProperty); }
            set { SetValue(ViewScaleProperty, value); }
        }

        /// <summary>
        /// 依存関係プロパティ CurrentPoint の値を取得または設定します。
        /// </summary>
        [Category("プロパティ")]
        [Description("カレントのポイント。")]
        public Point CurrentPoint
        {
            // INITIAL_POINT (NaN, NaN) means "no position". Comparisons use Point.Equals rather
            // than ==, because Equals compares the coordinates with double.Equals, which treats
            // NaN as equal to NaN. Setting a new value re-renders through AffectsRender.
            get { return (Point)GetValue(CurrentPointProperty); }
            protected set { SetValue(CurrentPointProperty, value); }
        }

        /// <summary>
        /// 依存関係プロパティ IsMainWindowActive の値を取得または設定します。
        /// </summary>
        [Category("プロパティ")]
        [Description("メインウィンドウのアクティブフラグ。")]
        public bool IsMainWindowActive
        {
            // Setting this runs isMainWindowActivePropertyChangedCallbackHandler. Only a change to
            // false while the thumb holds keyboard focus reaches OnTrackingViewDeactivated.
            get { return (bool)GetValue(IsMainWindowActiveProperty); }
            set { SetValue(IsMainWindowActiveProperty, value); }
        }

        #endregion

        #region フィールド

        /// <summary>
        /// The invisible Thumb that receives input. It is null before InitializeTracker and after
        /// TerminateTracker. Most public methods check for null, but GetCursorPoint,
        /// GetTrackingViewSize and ChangeTrackingViewSize dereference it directly, so subclasses
        /// must call them only while it exists.
        /// </summary>
        private Thumb m_trackingView;
        /// <summary>
        /// The element that had keyboard focus before FocusTrackingView moved focus to the thumb;
        /// FocusOriginalView gives focus back to it. Null means there is nothing to give back.
        /// </summary>
        private IInputElement m_originalFocusElement;
        /// <summary>
        /// While true, trackingViewLostKeyboardFocus skips OnTrackingViewLostKeyboardFocus, so
        /// focus moves made by the tracker itself are not reported to subclasses as user focus
        /// loss.
        /// </summary>
        private bool m_isSuppressLostFocus;
        /// <summary>
        /// Re-entry guard for FinishTracking. It is true only while a finish sequence runs, so a
        /// handler of TrackingFinished or TrackingSequenceCompleted that calls FinishTracking again
        /// returns at once.
        /// </summary>
        private bool m_isFinishTracking;
        private bool _isTracking;
        /// <summary>
        /// Holds the visual children of the adorner: empty before InitializeTracker, and only the
        /// thumb after it.
        /// </summary>
        private VisualCollection _visualChildren;

        #endregion

        #region プロパティ設定

        /// <summary>
        /// 追跡中のフラグを設定する。
        /// </summary>
        public bool IsTracking
        {
            get { return _isTracking; }
            protected set
            {
                // TrackingChanged is raised only on a real change; setting the same value twice
                // raises nothing.
                if (_isTracking != value)
                {
                    _isTracking = value;
                    NotifyTrackingChanged();
                }
            }
        }

        /// <summary>
        /// 追跡終了処理中かどうかのフラグを取得する。
        /// </summary>
        public bool IsFinishing
        {
            get { return m_isFinishTracking; }
        }

        /// <summary>
        /// 修飾キーを設定する。
        /// </summary>
        public ModifierKeys ModifiersKey { get; protected set; }

        /// <summary>
        /// 線描用ペンを設定する。
        /// </summary>
        public Pen StrokePen { get; set; }

        /// <summary>
        /// 塗り用ブラシを設定する。
        /// </summary>
        public SolidColorBrush FillBrush { get; set; }

        /// <summary>
        /// 表示抑止フラグを取得する。
        /// </summary>
        public bool IsSuppressPreview { get; private set; }

        /// <summary>
        /// 描画マスクを取得／設定する。
        /// </summary>
        protected RectangleGeometry MaskRectangle { get; set; }

        #endregion 

        protected override int VisualChildrenCount
        {
            // Reports 0 before initialization and 1 while the thumb exists. WPF uses this count
            // together with GetVisualChild to walk the thumb for layout, hit testing and
            // rendering.
            get { return (this._visualChildren.Count); }
        }

        #region イベント登録

        /// <summary>
        /// 追跡対象変更発生時に送信するイベント。
        /// </summary>
        public event EventHandler TrackingChanged;
        /// <summary>
        /// 追跡状態終了時に送信するイベント。
        /// </summary>
        public event EventHandler TrackingFinished;
        /// <summary>
        /// 追跡シーケンス完了時に送信するイベント。
        /// </summary>
        public event EventHandler TrackingSequenceCompleted;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// CDtAbstractTrackerクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_adornedElement">対応要素のインスタンス。</param>
        protected CDtAbstractTracker(UIElement i_adornedElement)
            : base(i_adornedElement)
        {
            // IsTracking is already false, so this assignment raises no TrackingChanged event.
            this.IsTracking = false;
            this.ModifiersKey = ModifierKeys.None;
            this.CurrentPoint = INITIAL_POINT;
            this.ViewScale = 1.0;

            // Creating the collection with this adorner as parent makes each added element a
            // visual child of the adorner.
            this._visualChildren = new VisualCollection(this);
            this.m_isSuppressLostFocus = false;
            this.m_isFinishTracking = false;
            this.m_trackingView = null;
        }

        #endregion

        /// <summary>
        /// Return a string value that represents this instance.
        /// </summary>
        /// <returns>A string value that represents this instance.</returns>
        public override string ToString()
        {
            // Formats with the invariant culture so the text does not depend on the user's locale.
            return new StringBuilder()
                .AppendFormat(CultureInfo.InvariantCulture, "base: {0}", base.ToString())
                .AppendFormat(CultureInfo.InvariantCulture, ", ViewScale: {0}", this.ViewScale)
                .AppendFormat(CultureInfo.InvariantCulture, ", CurrentPoint: {0}", this.CurrentPoint)
                .AppendFormat(CultureInfo.InvariantCulture, ", IsTracking: {0}", this.IsTracking)
                .AppendFormat(CultureInfo.InvariantCulture, ", IsFinishing: {0}", this.IsFinishing)
                .AppendFormat(CultureInfo.InvariantCulture, ", ModifiersKey: {0}", this.ModifiersKey)
                .AppendFormat(CultureInfo.InvariantCulture, ", StrokePen: {0}", this.StrokePen)
                .AppendFormat(CultureInfo.InvariantCulture, ", FillBrush: {0}", this.FillBrush)
                .AppendFormat(CultureInfo.InvariantCulture, ", IsSuppressPreview: {0}", this.IsSuppressPreview)
                .ToString();
        }

        #region メソッド

        /// <summary>
        /// トラッキング状態に応じてAdornerLayerの更新を行う。
        /// </summary>
        public void UpdateAdornerLayer()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAbstractTracker.UpdateAdornerLayer");

                // Does nothing until the adorner has been added to an AdornerLayer.
                AdornerLayer layer = this.Parent as AdornerLayer;
                if (layer != null)
                {
                    Point point = this.CurrentPoint;
                    // Once a position exists, it is replaced by the live mouse position clamped
                    // into the thumb. For example, a cursor at (-5, 30) over a 200×100 view gives
                    // (0, 30). While the point is still the NaN sentinel, it stays unchanged.
                    if (!INITIAL_POINT.Equals(point))
                    {
                        // トラッキングビュー内にシフトさせた座標を指定する
                        Size size    = this.GetTrackingViewSize();
                        Point cursor = this.GetCursorPoint();
                        point        = this.AdjustedCursorPoint(cursor, size);
                    }

                    // If the point did not change, assigning it would not trigger AffectsRender,
                    // so the layer is told to redraw directly. Otherwise the assignment alone
                    // causes the re-render.
                    if (this.CurrentPoint.Equals(point))
                    {
                        layer.Update(this.AdornedElement);
                    }
                    else
                    {
                        this.CurrentPoint = point;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAbstractTracker.UpdateAdornerLayer");
            }
        }

        #region 追跡要素操作

        /// <summary>
        /// 追跡要素の初期化を行う。
        /// </summary>
        /// <param name="i_addCursor">追跡中に適用されるマウスカーソル。</param>
        public void InitializeTracker(Cursor i_addCursor)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAbstractTracker.InitializeTracker",
                    "Argument1 = {0}", i_addCursor);

                // A second initialization without TerminateTracker in between throws.
                if (this.m_trackingView != null)
                {
                    throw new InvalidOperationException("既に初期化済みです");
                }
                // Created unfocusable, so it cannot take focus until FocusTrackingView makes it
                // focusable.
                this.m_trackingView = new CDtTrackerThumb() { Focusable = false };
                // With the adorned element as DataContext, the "Width" and "Height" bindings below
                // resolve to that element's own Width and Height.
                this.m_trackingView.DataContext = this.AdornedElement;
                var pointTracker = ((this as CDtAddPointAnnotationTracker));

                // Point-annotation trackers do not bind the size. They copy the canvas size now
                // and follow it through AdornedElementSizeChanged instead.
                if ((this is CDtAddPointAnnotationTracker) == false)
                {
                    this.m_trackingView.SetBinding(FrameworkElement.WidthProperty, new Binding("Width"));
                    this.m_trackingView.SetBinding(FrameworkElement.HeightProperty, new Binding("Height"));
                }

                // Opacity 0 hides the thumb but still lets it be hit-tested, so it still receives
                // mouse events and shows the given cursor.
                this.m_trackingView.Opacity = 0.0;
                // Becoming a visual child lets ArrangeOverride and GetVisualChild reach the thumb.
                this._visualChildren.Add(this.m_trackingView);
                this.m_trackingView.Cursor = i_addCursor;
                this.m_originalFocusElement = null;
                // Each resize rebuilds MaskRectangle from the thumb's actual size.
                this.m_trackingView.SizeChanged += this.TrackingViewSizeChanged;

                // pointTracker is non-null only for CDtAddPointAnnotationTracker. If its adorned
                // element is not a Canvas, the thumb keeps no explicit size, and ArrangeOverride
                // then skips arranging it.
                if (pointTracker != null)
                {
                    Canvas adornedCanvas = this.AdornedElement as Canvas;
                    if (adornedCanvas != null)
                    {
                        adornedCanvas.SizeChanged += this.AdornedElementSizeChanged;

                        m_trackingView.Width = adornedCanvas.Width;
                        m_trackingView.Height = adornedCanvas.Height;
                    }
                }

                // Each handler added here is removed again in TerminateTracker.
                this.m_trackingView.MouseEnter += this.trackingViewMouseEnter;
                this.m_trackingView.MouseLeave += this.trackingViewMouseLeave;
                this.m_trackingView.GotKeyboardFocus += this.trackingViewGotKeyboardFocus;
                this.m_trackingView.LostKeyboardFocus += this.trackingViewLostKeyboardFocus;
                this.m_trackingView.PreviewKeyDown += this.trackingViewKeyDown;
                this.m_trackingView.PreviewKeyUp += this.trackingViewKeyUp;

                // The subclass hook runs last, after the thumb is fully wired and in the visual
                // tree.
                this.OnTrackingViewInitialized(this.m_trackingView);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAbstractTracker.InitializeTracker");
            }
        }

        /// <summary>
        /// 追跡要素の終了処理を行う。
        /// </summary>
        public void TerminateTracker()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAbstractTracker.TerminateTracker");

                // Without a thumb this does nothing, so a repeated call is a no-op.
                if (this.m_trackingView != null)
                {
                    // A tracking operation still running is cancelled first, so OnTrackingFinished
                    // and TrackingSequenceCompleted run before teardown.
                    if (IsTracking)
                    {
                        this.FinishTracking(true);
                    }
                    // The finally block makes sure the thumb is removed and unwired even if the
                    // subclass hook throws.
                    try
                    {
                        this.OnTrackingViewTerminated(this.m_trackingView);
                    }
                    finally
                    {
                        this._visualChildren.Remove(this.m_trackingView);
                        this.m_trackingView.SizeChanged -= this.TrackingViewSizeChanged;

                        // Mirrors the subscription in InitializeTracker, which was made only for
                        // this subtype and a Canvas adorned element.
                        if (this is CDtAddPointAnnotationTracker)
                        {
                            Canvas adornedCanvas = this.AdornedElement as Canvas;
                            if (adornedCanvas != null)
                            {
                                adornedCanvas.SizeChanged -= this.AdornedElementSizeChanged;
                            }
                        }

                        this.m_trackingView.MouseEnter -= this.trackingViewMouseEnter;
                        this.m_trackingView.MouseLeave -= this.trackingViewMouseLeave;
                        this.m_trackingView.GotKeyboardFocus -= this.trackingViewGotKeyboardFocus;
                        this.m_trackingView.LostKeyboardFocus -= this.trackingViewLostKeyboardFocus;
                        this.m_trackingView.PreviewKeyDown -= this.trackingViewKeyDown;
                        this.m_trackingView.PreviewKeyUp -= this.trackingViewKeyUp;

                        this.m_trackingView.DataContext = null;
                        this.m_trackingView = null;
                        // Resetting to the sentinel makes UpdateAdornerLayer and
                        // BringIntoCurrentPoint treat the tracker as having no position.
                        this.CurrentPoint = INITIAL_POINT;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAbstractTracker.TerminateTracker");
            }
        }

        #endregion

        #region 追跡シーケンス操作

        /// <summary>
        /// 追跡シーケンスを終了する。
        /// </summary>
        /// <param name="i_isCanceled">キャンセルする場合は<c>true</c>。</param>
        /// <returns>キャンセルした場合は<c>true</c>。</returns>
        public bool FinishTracking(bool i_isCanceled)
        {
            // The returned value is true when the sequence ended as cancelled. That happens either
            // from the argument or because OnTrackingDeciding returned true. If the guard below
            // skips the sequence, the argument is returned unchanged.
            bool result = i_isCanceled;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAbstractTracker.FinishTracking",
                    "Argument1 = {0}", i_isCanceled);

                // Skipped when not initialized or when a finish is already in progress; no hooks
                // or events run in that case.
                if (this.m_trackingView != null && (this.m_isFinishTracking == false))
                {
                    try
                    {
                        this.m_isFinishTracking = true;
                        // Suppresses lost-focus reporting for the whole sequence, because the
                        // handlers and the focus restore below move focus.
                        this.m_isSuppressLostFocus = true;

                        if (result == false)
                        {
                            // Only a non-cancelled finish asks the subclass. The base returns
                            // false, which commits: FinishTracking(false) then raises
                            // TrackingFinished, calls OnTrackingFinished(view, false) and returns
                            // false. A true from the subclass skips TrackingFinished and is passed
                            // on as cancelled.
                            result = this.OnTrackingDeciding(this.m_trackingView);

                            if (result == false)
                            {
                                try
                                {
                                    this.m_isSuppressLostFocus = true;
                                    // Dropping the saved focus element before TrackingFinished
                                    // means the FocusOriginalView call below does not give focus
                                    // back to the earlier element after a committed finish.
                                    this.m_originalFocusElement = null;
                                    this.m_trackingView.Focusable = false;
                                    if (this.TrackingFinished != null)
                                    {
                                        this.TrackingFinished(this, EventArgs.Empty);
                                    }
                                }
                                finally
                                {
                                    // Only the commit path turns suppression off here. On the
                                    // other paths FocusOriginalView, called in the outer finally,
                                    // turns it off.
                                    this.m_isSuppressLostFocus = false;
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Runs on every path, including exceptions from the hook or handlers:
                        // first the subclass finish hook, then the focus restore, then the guard
                        // clear. TrackingSequenceCompleted is raised for both cancelled and
                        // committed endings.
                        this.OnTrackingFinished(this.m_trackingView, result);
                        this.FocusOriginalView();
                        this.m_isFinishTracking = false;
                        if (this.TrackingSequenceCompleted != null)
                        {
                            this.TrackingSequenceCompleted(this, EventArgs.Empty);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAbstractTracker.FinishTracking",
                    "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// 追跡状態中で変更操作を受け付ける表示要素にキーボードフォーカスを割り当てる。
        /// </summary>
        public void FocusTrackingView()
        {
            if (this.m_trackingView != null) 
            {
                // The previous focus is recorded only on the first call since it was last cleared,
                // so later calls do not overwrite it with the thumb itself. If the thumb already
                // holds focus, nothing is recorded.
                if (this.m_originalFocusElement == null)
                {
                    this.m_originalFocusElement = Keyboard.FocusedElement;
                    if (this.m_trackingView.Equals(this.m_originalFocusElement))
                    {
                        this.m_originalFocusElement = null;
                    }
                    else
                    {
                        // The thumb must be focusable before Keyboard.Focus can move focus to it.
                        // A null FocusVisualStyle keeps WPF from drawing a focus rectangle around
                        // the invisible thumb.
                        this.m_trackingView.Focusable = true;
                        this.m_trackingView.FocusVisualStyle = null;
                    }
                }

                Keyboard.Focus(this.m_trackingView);
                // Records the modifier keys held at the moment focus is taken; FocusOriginalView
                // resets them to None.
                this.ModifiersKey = Keyboard.Modifiers;
            }
        }

        /// <summary>
        /// 追跡状態での変更操作用の表示要素からキーボードフォーカスを取り下げる。
        /// </summary>
        public void FocusOriginalView()
        {
            if (this.m_trackingView != null) 
            {
                try
                {
                    // Suppression keeps the LostKeyboardFocus caused by giving focus back from
                    // reaching OnTrackingViewLostKeyboardFocus.
                    this.m_isSuppressLostFocus = true;
                    if (this.m_originalFocusElement != null)
                    {
                        this.m_originalFocusElement.Focus();
                        this.m_originalFocusElement = null;
                    }
                    // The thumb becomes unfocusable again even when there was no element to give
                    // focus back to.
                    this.m_trackingView.Focusable = false;
                    this.ModifiersKey = ModifierKeys.None;
                }
                finally
                {
                    this.m_isSuppressLostFocus = false;
                }
            }
        }

        #endregion

        #region 描画抑制

        /// <summary>
        /// 描画抑制フラグの設定を行う。
        /// </summary>
        public void SurpressPreviewDrawing(bool isSurpress)
        {
            this.IsSuppressPreview = isSurpress;
            // Redraws at once, so OnRender switches between the subclass preview and plain base
            // rendering.
            this.UpdateAdornerLayer();
        }

        #endregion

        #endregion

        #region オーバーライド

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The thumb is arranged at the adorner's origin with its own explicit size. A NaN
            // Width or Height, meaning no explicit size was given, leaves it unarranged. The
            // adorner always reports the size it was offered.
            if (this.m_trackingView != null &&
                !double.IsNaN(this.m_trackingView.Width) &&
                !double.IsNaN(this.m_trackingView.Height))
            {
                this.m_trackingView.Arrange(new Rect(0.0,
                                                     0.0,
                                                     this.m_trackingView.Width,
                                                     this.m_trackingView.Height));
            }
            return (finalSize);
        }

        /// <summary>
        /// アドーナ追跡表示領域を変更する
        /// </summary>
        protected void ArrangeTrackingView(Rect i_arrangeRect)
        {
            // Resizes the thumb and moves it to the given rectangle. It has the same NaN guard as
            // ArrangeOverride, so a thumb that has never had an explicit size cannot be sized
            // through this method.
            if (this.m_trackingView != null &&
                !double.IsNaN(this.m_trackingView.Width) &&
                !double.IsNaN(this.m_trackingView.Height))
            {
                this.m_trackingView.Width = i_arrangeRect.Width;
                this.m_trackingView.Height = i_arrangeRect.Height;

                this.m_trackingView.Arrange(i_arrangeRect);
            }
        }

        protected override Visual GetVisualChild(int index)
        {
            // While initialized, index 0 is the thumb.
            return (this._visualChildren[index]);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Suppression replaces the subclass preview with the base rendering.
            if (this.IsSuppressPreview == false)
            {
                this.OnRenderPreview(drawingContext);
            }
            else
            {
                base.OnRender(drawingContext);
            }
        }

        #region 仮想メソッド

        /// <summary>
        /// カーソルを矯正する
        /// </summary>
        protected virtual Point AdjustedCursorPoint(Point i_cursorPoint, Size i_viewSize)
        {
            // Clamps each coordinate into 0..size, with the edges included. For example, (250,
            // -10) in a 200×100 view becomes (200, 0).
            Point retPoint = i_cursorPoint;
            if(retPoint.X < 0)
            {
                retPoint.X = 0;
            }
            else if(i_viewSize.Width < retPoint.X)
            {
                retPoint.X = i_viewSize.Width;
            }

            if(retPoint.Y < 0)
            {
                retPoint.Y = 0;
            }
            if(i_viewSize.Height < retPoint.Y)
            {
                retPoint.Y = i_viewSize.Height;
            }
            return retPoint;
        }

        /// <summary>
        /// トラッキング表示要素に対する初期設定を行う。
        /// </summary>
        /// <param name="i_trackingView">トラッキング表示要素。</param>
        protected virtual void OnTrackingViewInitialized(Thumb i_trackingView)
        {
        }

        /// <summary>
        /// トラッキング表示要素に対する終端処理を行う。
        /// </summary>
        /// <param name="i_trackingView">トラッキング表示要素。</param>
        protected virtual void OnTrackingViewTerminated(Thumb i_trackingView)
        {
        }

        /// <summary>
        /// 追跡シーケンス終了後にトラッキング表示要素に対する処理を行う。
        /// </summary>
        /// <param name="i_trackingView">トラッキング表示要素。</param>
        /// <param name="i_isCanceled">追跡をキャンセルしていた場合は<c>true</c>。</param>
        protected virtual void OnTrackingFinished(Thumb i_trackingView, bool i_isCanceled)
        {
        }

        /// <summary>
        /// トラッキングの処理を継続するかどうかを決定する。
        /// </summary>
        /// <param name="i_trackingView">トラッキング表示要素。</param>
        protected virtual bool OnTrackingDeciding(Thumb i_trackingView)
        {
            // The base default, false, commits the tracking operation; see FinishTracking.
            return (false);
        }

        /// <summary>
        /// トラッキング中にマウスがトラッキング表示要素上の領域に進入した際に送信されるイベント。
        /// </summary>
        /// <param name="i_trackingView">トラッキング対象のUI要素。</param>
        protected virtual void OnTrackingViewMouseEnter(Thumb i_trackingView)
        {
        }

        /// <summary>
        /// トラッキング中にマウスがトラッキング表示要素から離脱した際に送信されるイベント。
        /// </summary>
        /// <param name="i_trackingView">トラッキング対象のUI要素。</param>
        protected virtual void OnTrackingViewMouseLeave(Thumb i_trackingView)
        {
        }
        
        /// <summary>
        /// トラッキング中にキーボードフォーカスを得た時に送信されるイベント
        /// </summary>
        /// <param name="i_trackingView">トラッキング対象のUI要素。</param>
        /// <param name="i_previousFocus">前回キーボードフォーカスがあった時の要素。</param>
        protected virtual void OnTrackingViewGotKeyboardFocus(Thumb i_trackingView, IInputElement i_previousFocus)
        {
        }

        /// <summary>
        /// トラッキング中にキーボードフォーカスを失った時に発生するイベント
        /// </summary>
        /// <param name="i_trackingView">トラッキング対象のUI要素。</param>
        /// <param name="i_nextFocus">キーボードフォーカスを得た要素。</param>
        protected virtual void OnTrackingViewLostKeyboardFocus(Thumb i_trackingView, IInputElement i_nextFocus)
        {
        }

        /// <summary>
        /// キーボードのキーが放された時に送信されるイベント
        /// </summary>
        /// <param name="i_trackingView">トラッキング対象のUI要素。</param>
        /// <param name="i_args">イベント引数データ。</param>
        protected virtual void OnTrackingViewKeyUp(Thumb i_trackingView, System.Windows.Input.KeyEventArgs i_args)
        {
        }

        /// <summary>
        /// キーボードのキーが押された時に送信されるイベント
        /// </summary>
        /// <param name="i_trackingView">トラッキング対象のUI要素。</param>
        /// <param name="i_args">イベント引数データ。</param>
        protected virtual void OnTrackingViewKeyDown(Thumb i_trackingView, System.Windows.Input.KeyEventArgs i_args)
        {
        }

        /// <summary>
        /// 非アクティブ化になった時に呼び出されるイベント
        /// </summary>
        /// <param name="i_trackingView">トラッキング対象のUI要素。</param>
        protected virtual void OnTrackingViewDeactivated(Thumb i_trackingView)
        {
        }

        /// <summary>
        /// 表示要素の描画を行う。
        /// </summary>
        /// <param name="i_drawingContext">表示要素の描画に使用する描画コンテキスト。</param>
        protected virtual void OnRenderPreview(DrawingContext i_drawingContext)
        {
        }

        #endregion

        #endregion

        #region 表示要素操作

        /// <summary>
        /// 追跡表示要素内での現在のカーソルの位置を返す。
        /// </summary>
        protected Point GetCursorPoint()
        {
            // Position relative to the thumb's top-left corner. It is negative or larger than the
            // thumb size when the mouse is outside the thumb.
            return Mouse.GetPosition(this.m_trackingView);
        }

        /// <summary>
        /// 追跡表示要素のサイズを返す。
        /// </summary>
        protected Size GetTrackingViewSize()
        {
            // Uses the thumb's rendered ActualWidth and ActualHeight, which stay 0 until the thumb
            // has been through a layout pass.
            return new Size(this.m_trackingView.ActualWidth, this.m_trackingView.ActualHeight);
        }

        /// <summary>
        /// 追跡表示要素のサイズを変更する。
        /// </summary>
        /// <param name="i_width">変更後の追跡表示要素の幅。</param>
        /// <param name="i_height">変更後の追跡表示要素の高さ。</param>
        protected void ChangeTrackingViewSize(double i_width, double i_height)
        {
            this.m_trackingView.Width = i_width;
            this.m_trackingView.Height = i_height;
        }

        /// <summary>
        /// 表示領域を現在のカーソル位置に移動する。
        /// </summary>
        /// <param name="i_margin">表示領域に対するマージンサイズ。</param>
        protected void BringIntoCurrentPoint(double i_margin)
        {
            // Does nothing while there is no position. Otherwise it asks the adorned element to
            // scroll a square of side i_margin centred on the point into view. For example, point
            // (100, 50) with margin 20 gives the rect (90, 40, 20, 20).
            if (!INITIAL_POINT.Equals(this.CurrentPoint))
            {
                Rect rect = new Rect(this.CurrentPoint.X - i_margin / 2.0,
                                     this.CurrentPoint.Y - i_margin / 2.0,
                                     i_margin, i_margin);
                (this.AdornedElement as FrameworkElement).BringIntoView(rect);
            }
        }

        /// <summary>
        /// DrawingVisualの位置補正を受け持つ
        /// DrawingVisualを扱う部分のどこに置いても同じなのでここに置く
        /// i_rect = i_rectの位置
        /// </summary>
        /// <param name="i_rect">補正したい矩形</param>
        /// <returns>追跡表示要素内に補正した矩形。</returns>
        protected virtual Rect GetAdjustedOnTrackingView(Rect i_rect)
        {
            // 16分木判定がadornedElementだったので、実際のView範囲と食い違うことがあった
            Size size = this.GetTrackingViewSize();

            // この時点でy軸が反転した状態
            Rect workRect = i_rect;
            // First shifts the rectangle left or up so its right and bottom edges fit, then clamps
            // its origin into the view. For example, (180, 90, 50, 30) in a 200×100 view becomes
            // (150, 70, 50, 30). A rectangle larger than the view ends with its origin at 0 and
            // still reaches past the far edge.
            if(size.Width < workRect.Right)
            {
                workRect.X -= (workRect.Right - size.Width);
            }

            if(size.Height < workRect.Bottom)
            {
                workRect.Y -= (workRect.Bottom - size.Height);
            }


            if(workRect.X < 0)
            {
                workRect.X = 0;
            }
            else if(size.Width < workRect.X)
            {
                workRect.X = size.Width;
            }

            if(workRect.Y < 0)
            {
                workRect.Y = 0;
            }
            if(size.Height < workRect.Y)
            {
                workRect.Y = size.Height;
            }


            // y軸が反転しているまま
            return workRect;
        }

        /// <summary>
        /// PDF内の座標系を指定しているときに
        /// テキストが外側にでているかどうかを判定する。
        /// 拡大しすぎていたらめんどいのでreturnとして縮小した値を返す。
        /// </summary>
        protected Size PatchUpView(Size i_targetSize)
        {
            // Shrinks the target to fit the view while keeping its aspect ratio, checking height
            // first and then width. For example, a 200×80 target in a 100×50 view becomes 125×50
            // and then 100×40. A target that already fits comes back unchanged.
            Size viewSize = this.GetTrackingViewSize();
            Size retSize = i_targetSize;
            // サイズ噓だった場合スケールを修正する(within)
            if(viewSize.Height < retSize.Height)
            {
                retSize.Height = viewSize.Height;
                retSize.Width = (retSize.Height * i_targetSize.Width) / i_targetSize.Height;
            }
            if(viewSize.Width < retSize.Width)
            {
                retSize.Width = viewSize.Width;
                retSize.Height = (retSize.Width * i_targetSize.Height) / i_targetSize.Width;
            }
            return retSize;
        }

        #endregion

        #region 内部メソッド

        /// <summary>
        /// 追跡対象が変更されたことを通知する。
        /// </summary>
        protected void NotifyTrackingChanged()
        {
            // Raised by the IsTracking setter on a real change, or directly by subclasses.
            if (this.TrackingChanged != null)
            {
                this.TrackingChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// トラッキング中にトラッキングビュー上に当たり判定へのフォーカスを失ったときに呼び出される。
        /// </summary>
        protected void DiscardOriginalFocus()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAbstractTracker.DiscardOriginalFocus");

                // Clearing the saved element means a later FocusOriginalView does not move focus
                // back to it.
                this.m_originalFocusElement = null;

            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAbstractTracker.DiscardOriginalFocus");
            }
        }

        #endregion
 
        #region プライベートメソッド

        /// <summary>
        /// トラッキングビューのサイズが変わったときに呼び出される。
        /// </summary>
        /// <param name="i_sender">イベント送信元。</param>
        /// <param name="i_args">イベント引数。</param>
        protected virtual void TrackingViewSizeChanged(object i_sender, SizeChangedEventArgs i_args)
        {
            // The mask has its origin at (0, 0) and the thumb's current actual size, refreshed on
            // every thumb resize.
            Rect rect = new Rect(this.GetTrackingViewSize());
            this.MaskRectangle = new System.Windows.Media.RectangleGeometry(rect);
        }

        /// <summary>
        /// 対象要素のサイズが変わったときに呼び出される。
        /// </summary>
        /// <param name="i_sender">イベント送信元。</param>
        /// <param name="i_args">イベント引数。</param>
        protected virtual void AdornedElementSizeChanged(object i_sender, SizeChangedEventArgs i_args)
        {
            // Subscribed only for point-annotation trackers. It keeps the thumb at the adorned
            // canvas's rendered size.
            if(m_trackingView != null)
            {
                FrameworkElement senderElement = (i_sender as FrameworkElement);
                if(senderElement != null)
                {
                    m_trackingView.Width = senderElement.ActualWidth;
                    m_trackingView.Height = senderElement.ActualHeight;
                }
            }
        }

        /// <summary>
        /// 追跡要素にマウスがはいってきた時に呼び出される。
        /// </summary>
        /// <param name="i_sender">イベント送信元。</param>
        /// <param name="i_args">イベント引数。</param>
        private void trackingViewMouseEnter(object i_sender, MouseEventArgs i_args)
        {
            // Each mouse and focus handler forwards to its virtual hook and marks the event
            // handled.
            this.OnTrackingViewMouseEnter(this.m_trackingView);

            if (i_args != null)
            {
                i_args.Handled = true;
            }
        }
        /// <summary>
        /// 追跡要素からマウスが離れた時に呼び出される。
        /// </summary>
        /// <param name="i_sender">イベント送信元。</param>
        /// <param name="i_args">イベント引数。</param>
        private void trackingViewMouseLeave(object i_sender, MouseEventArgs i_args)
        {
            this.OnTrackingViewMouseLeave(this.m_trackingView);

            if (i_args != null)
            {
                i_args.Handled = true;
            }
        }

        /// <summary>
        /// 追跡要素がキーボードフォーカスを獲得した時に呼び出される。
        /// </summary>
        /// <param name="i_sender">イベント送信元。</param>
        /// <param name="i_args">イベント引数。</param>
        private void trackingViewGotKeyboardFocus(object i_sender, KeyboardFocusChangedEventArgs i_args)
        {
            IInputElement previousFocus = i_args.OldFocus;
            this.OnTrackingViewGotKeyboardFocus(this.m_trackingView, previousFocus);
            // Focus is set to the thumb again after the subclass hook has seen the previous focus
            // owner.
            Keyboard.Focus(this.m_trackingView);

            if (i_args != null)
            {
                i_args.Handled = true;
            }
        }
        /// <summary>
        /// 追跡要素がキーボードフォーカスを失った時に呼び出される。
        /// </summary>
        /// <param name="i_sender">イベント送信元。</param>
        /// <param name="i_args">イベント引数。</param>
        private void trackingViewLostKeyboardFocus(object i_sender, KeyboardFocusChangedEventArgs i_args)
        {
            // The hook runs only for focus losses the tracker did not cause itself; see
            // m_isSuppressLostFocus.
            if(!this.m_isSuppressLostFocus)
            {
                IInputElement nextFocus = i_args.NewFocus;
                this.OnTrackingViewLostKeyboardFocus(this.m_trackingView, nextFocus);
            }

            if(i_args != null)
            {
                i_args.Handled = true;
            }
        }
        /// <summary>
        /// キーが放された時に呼び出される。
        /// </summary>
        /// <param name="i_sender">イベント送信元。</param>
        /// <param name="i_args">イベント引数。</param>
        private void trackingViewKeyUp(object i_sender, System.Windows.Input.KeyEventArgs i_args)
        {
            // Wired to the PreviewKeyUp and PreviewKeyDown tunnelling events, so the hook sees
            // keys before other handlers on the thumb. Handled is left for the subclass to set.
            this.OnTrackingViewKeyUp(this.m_trackingView, i_args);
        }
        /// <summary>
        /// キーが押された時に呼び出される。
        /// </summary>
        /// <param name="i_sender">イベント送信元。</param>
        /// <param name="i_args">イベント引数。</param>
        private void trackingViewKeyDown(object i_sender, System.Windows.Input.KeyEventArgs i_args)
        {
            this.OnTrackingViewKeyDown(this.m_trackingView, i_args);
        }

        /// <summary>
        /// 追跡対象ウィンドウのアクティブなフラグが変更された時に呼び出される。
        /// </summary>
        /// <param name="i_object">依存オブジェクト。</param>
        /// <param name="i_args">依存関係プロパティの変更点に関する情報が格納されているイベント データ。</param>
        private static void isMainWindowActivePropertyChangedCallbackHandler(
            DependencyObject i_object,
            DependencyPropertyChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAbstractTracker.isMainWindowActivePropertyChangedCallbackHandler",
                            "Argument1 = {0} : Argument2 = {1}", i_object, i_args);

                // Runs the deactivation hook only when the flag turns false while the thumb holds
                // keyboard focus; activation does nothing.
                CDtAbstractTracker tracker = i_object as CDtAbstractTracker;
                if (tracker != null && tracker.m_trackingView != null &&
                    tracker.m_trackingView.IsKeyboardFocused && (bool)i_args.NewValue == false)
                {
                    tracker.OnTrackingViewDeactivated(tracker.m_trackingView);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAbstractTracker.isMainWindowActivePropertyChangedCallbackHandler");
            }
        }

        #endregion

        #region インナークラス
        /// <summary>
        /// The thumb type used as the tracking view, with IsBringIntoView set to false from
        /// construction.
        /// </summary>
        private class CDtTrackerThumb : Thumb, IDtAgainstMakeVisibleVisual
        {
            public bool IsBringIntoView { get; set; }

            public CDtTrackerThumb()
            {
                this.IsBringIntoView = false;

            }
        }

        #endregion

    }

    /// <summary>
    /// アノテーションを追加するアドーナを実装するクラスです。
    /// </summary>
    internal class CDtAddAnnotationTracker : CDtPointTracker, IDtAddAnnotationTracker
    {
        /// <summary>
        /// 追加対象のアノテーションの種類を取得する。
        /// </summary>
        public PDFModelCommon.AnnotationTypes AddAnnotaionType { get; protected set; }

        /// <summary>
        /// Size.Empty marks "not measured". GetInsertionPoints yields no rectangle for a text or
        /// image annotation whose size is still empty.
        /// </summary>
        Size m_textSize = Size.Empty;
        Size m_imageSize = Size.Empty;

        #region コンストラクタ

        /// <summary>
        /// CDtAddAnnotationTrackerクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_adornedElement">対応要素のインスタンス。</param>
        /// <param name="i_settings">アノテーションの設定。</param>
        public CDtAddAnnotationTracker(UIElement i_adornedElement, FileControl.AnnotationSettings.CDtAbstractAnnotationSettings i_settings)
            : base(i_adornedElement)
        {
            // The annotation type is fixed at construction, while the measured sizes can be
            // refreshed later through SetDrawerSettings.
            this.AddAnnotaionType = i_settings.AnnotationType;
            this.SetDrawerSettings(i_settings);
        }

        #endregion

        /// <summary>
        /// Return a string value that represents this instance.
        /// </summary>
        /// <returns>A string value that represents this instance.</returns>
        public override string ToString()
        {
            return new StringBuilder()
                .AppendFormat(CultureInfo.InvariantCulture, "base: {0}", base.ToString())
                .AppendFormat(CultureInfo.InvariantCulture, ", AddAnnotaionType: {0}", this.AddAnnotaionType)
                .ToString();
        }

        #region メソッド

        /// <summary>
        /// annotationの設定値を反映する
        /// </summary>
        public void SetDrawerSettings(FileControl.AnnotationSettings.CDtAbstractAnnotationSettings i_settings)
        {
            // Text is measured only when font family, colour and a positive font size are all
            // present. If any check fails, the size measured earlier stays in place.
            FileControl.AnnotationSettings.CDtTextAnnotationSettings textSetting = i_settings as FileControl.AnnotationSettings.CDtTextAnnotationSettings;
            
            if (textSetting != null && textSetting.TextProperty != null && textSetting.TextProperty.FontFamily != null && 0 < textSetting.TextProperty.FontSize && textSetting.TextProperty.FontColor != null)
            {
                this.m_textSize = CDtAnnotationSizeCalculater.GetTextSize(textSetting.TextProperty, String.Empty, Size.Empty);
            }


            FileControl.AnnotationSettings.CDtImageAnnotationSettings imageSetting = i_settings as FileControl.AnnotationSettings.CDtImageAnnotationSettings;
            if (imageSetting != null && imageSetting.ImageSource != null)
            {
                // The image size comes from SourceFile once ImageSource is set.
                this.m_imageSize = Common.CDtAnnotationUIUtility.GetImageSize(imageSetting.SourceFile);
            }
        }

        #region 挿入位置計算

        /// <summary>
        /// 挿入位置計算
        /// </summary>
        public System.Windows.Media.PointCollection GetInsertionPoints()
        {
            // If the rectangle stays empty, GetInsertionPoints returns null instead of points.
            Rect adjustedMeasuredRect = Rect.Empty;
            Size workspaceSize = this.GetTrackingViewSize();

            switch (this.AddAnnotaionType)
            {
                case PDFModelCommon.AnnotationTypes.Text:
                    // Text is anchored with its top-left at the current point. Images, below, are
                    // centred on it: a 40×20 image at (100, 100) starts as (80, 90, 40, 20).
                    // Either rectangle is then passed to GetMeasuredRect together with the
                    // workspace size.
                    if (!this.m_textSize.IsEmpty)
                    {
                        adjustedMeasuredRect = CDtAnnotationSizeCalculater.GetMeasuredRect(new Rect(this.CurrentPoint, this.m_textSize), workspaceSize);
                    }
                    break;
                case PDFModelCommon.AnnotationTypes.Image:
                    if (!this.m_imageSize.IsEmpty)
                    {
                        adjustedMeasuredRect = CDtAnnotationSizeCalculater.GetMeasuredRect(
                            new Rect(new Point(this.CurrentPoint.X - this.m_imageSize.Width / 2.0, this.CurrentPoint.Y - this.m_imageSize.Height / 2.0),
                                this.m_imageSize), workspaceSize);
                    }
                    break;
                case PDFModelCommon.AnnotationTypes.StickyNote:
                    // Sizeが決まってないし画像があるわけでもないので、マウス座標に決め打ち
                    adjustedMeasuredRect = new Rect(this.CurrentPoint, workspaceSize);
                    break;
                default:
                    // Any other type gets a fixed 16×16 rectangle at the current point.
                    double size = 16;
                    adjustedMeasuredRect = new Rect(this.CurrentPoint, new Size(size, size));

                    break;
            }

            if (!adjustedMeasuredRect.IsEmpty)
            {
                // The caller receives exactly two points, the top-left corner first and then the
                // bottom-right corner.
                return new System.Windows.Media.PointCollection() { adjustedMeasuredRect.TopLeft, adjustedMeasuredRect.BottomRight };
            }
            return null;
        }

        #endregion

        #endregion
    }
}
