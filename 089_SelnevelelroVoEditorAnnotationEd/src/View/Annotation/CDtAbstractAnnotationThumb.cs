/*
 * Acts as the base WPF thumb for one annotation on a page. It holds the annotation's type,
 * position, size, opacity and a drawing as dependency properties. While the base thumb reports a
 * move or resize, it paints that drawing at reduced opacity. During a move, each drag delta
 * scrolls the page canvas so that a small square around the mouse stays visible. A double-click
 * runs PopupViewCommand, and each change of IsPopupVisible sets IsBringIntoView to the opposite
 * value. Resize handles live on an adorner, and SetHandleMouseCapture forwards to it only when the
 * base's m_adorner is a CDtAbstractHandleAdorner.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Integrate.Editor;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    /// <summary> 注釈用Thumb抽象クラス </summary>
    internal abstract class CDtAbstractAnnotationThumb : CDtAbstractThumb, IDtAgainstMakeVisibleVisual
    {
        #region 定数定義
		/// <summary>イベントロガー用クラス名</summary>
        private const string LOG_CLASS_NAME = "CDtAbstractAnnotationThumb";

        /// <summary>移動時(リサイズ時)の注釈の透明度調整係数</summary>
        protected const double MOVING_AND_RESIZING_OPACITY_FACTOR = 0.5;
        /// <summary>移動時(リサイズ時)の注釈の透明度調整閾値(この値以下の場合は調整しない)</summary>
        protected const double MOVING_AND_RESIZING_OPACITY_THRESHOLD = 0.5;
        /// <summary>移動中のBringIntoView対象領域の拡張サイズ</summary>
        internal const double BRING_INTO_VIEW_SIZE_DURING_MOVE = 16d;
        #endregion

        #region 依存プロパティ
        /// <summary>依存プロパティ(AnnotationType)の定義</summary>
        /// <remarks>通常依存プロパティはpublicで公開するのが定石だが、本クラスを継承しない別アセンブリのクラスからアクセスを制限したいのでinternalで公開</remarks>
		internal static readonly DependencyProperty AnnotationTypeProperty =
            DependencyProperty.Register(
                "AnnotationType",
                typeof(AnnotationTypes),
                typeof(CDtAbstractAnnotationThumb),
                new FrameworkPropertyMetadata(
                    (AnnotationTypes)0,
                    FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));
        /// <summary> Gets or sets the AnnotationType </summary>
        internal AnnotationTypes AnnotationType
        {
            // Returns the effective value, which may come from a binding or a style rather than a
            // local set. The metadata has no Affects flags, so a change triggers no measure,
            // arrange or render pass.
            get { return (AnnotationTypes)GetValue(AnnotationTypeProperty); }
            set { SetValue(AnnotationTypeProperty, value); }
        }

        /// <summary>依存プロパティ(AnnotationX)の定義</summary>
        /// <remarks>通常依存プロパティはpublicで公開するのが定石だが、本クラスを継承しない別アセンブリのクラスからアクセスを制限したいのでinternalで公開</remarks>
		internal static readonly DependencyProperty AnnotationXProperty =
            DependencyProperty.Register(
                "AnnotationX",
                typeof(double),
                typeof(CDtAbstractAnnotationThumb),
                new FrameworkPropertyMetadata(0.0D, FrameworkPropertyMetadataOptions.AffectsArrange));
        /// <summary> Gets or sets the AnnotationOriginX </summary>
        internal double AnnotationX
        {
            // The metadata sets AffectsArrange, so assigning a different value invalidates this
            // thumb's arrange pass but not its measure or render.
            get { return (double)GetValue(AnnotationXProperty); }
            set { SetValue(AnnotationXProperty, value); }
        }

        /// <summary>依存プロパティ(AnnotationY)の定義</summary>
        /// <remarks>通常依存プロパティはpublicで公開するのが定石だが、本クラスを継承しない別アセンブリのクラスからアクセスを制限したいのでinternalで公開</remarks>
		internal static readonly DependencyProperty AnnotationYProperty =
            DependencyProperty.Register(
                "AnnotationY",
                typeof(double),
                typeof(CDtAbstractAnnotationThumb),
                new FrameworkPropertyMetadata(0.0D, FrameworkPropertyMetadataOptions.AffectsArrange));
        /// <summary> Gets or sets the AnnotationOriginY </summary>
        internal double AnnotationY
        {
            // Has the same metadata as AnnotationX: a change invalidates arrange only, and the
            // default is 0.0.
            get { return (double)GetValue(AnnotationYProperty); }
            set { SetValue(AnnotationYProperty, value); }
        }

        /// <summary>依存プロパティ(AnnotationWidth)の定義</summary>
        /// <remarks>通常依存プロパティはpublicで公開するのが定石だが、本クラスを継承しない別アセンブリのクラスからアクセスを制限したいのでinternalで公開</remarks>
		internal static readonly DependencyProperty AnnotationWidthProperty =
            DependencyProperty.Register(
                "AnnotationWidth",
                typeof(double),
                typeof(CDtAbstractAnnotationThumb),
                new FrameworkPropertyMetadata(
                    Double.NaN,
                    FrameworkPropertyMetadataOptions.AffectsMeasure |
                        FrameworkPropertyMetadataOptions.AffectsArrange |
                        FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary> Gets or sets the AnnotationWidth </summary>
        internal double AnnotationWidth
        {
            // Defaults to NaN until assigned. A change invalidates measure, arrange and render, so
            // resizing also reruns OnRender and refreshes the move/resize preview.
            get { return (double)GetValue(AnnotationWidthProperty); }
            set { SetValue(AnnotationWidthProperty, value); }
        }

        /// <summary>依存プロパティ(AnnotationHeight)の定義</summary>
        /// <remarks>通常依存プロパティはpublicで公開するのが定石だが、本クラスを継承しない別アセンブリのクラスからアクセスを制限したいのでinternalで公開</remarks>
		internal static readonly DependencyProperty AnnotationHeightProperty =
            DependencyProperty.Register(
                "AnnotationHeight",
                typeof(double),
                typeof(CDtAbstractAnnotationThumb),
                new FrameworkPropertyMetadata(
                    Double.NaN,
                    FrameworkPropertyMetadataOptions.AffectsMeasure |
                        FrameworkPropertyMetadataOptions.AffectsArrange |
                        FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary> Gets or sets the AnnotationHeight </summary>
        internal double AnnotationHeight
        {
            // Like AnnotationWidth, this is NaN until assigned. Callers doing arithmetic with it
            // must allow for NaN, because NaN carries through any sum or product.
            get { return (double)GetValue(AnnotationHeightProperty); }
            set { SetValue(AnnotationHeightProperty, value); }
        }

        /// <summary>依存プロパティ(RenderDrawing)の定義</summary>
        /// <remarks>通常依存プロパティはpublicで公開するのが定石だが、本クラスを継承しない別アセンブリのクラスからアクセスを制限したいのでinternalで公開</remarks>
		internal static readonly DependencyProperty RenderDrawingProperty =
            DependencyProperty.Register(
                "RenderDrawing",
                typeof(Drawing),
                typeof(CDtAbstractAnnotationThumb),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary> Gets or sets the RenderDrawing </summary>
        internal Drawing RenderDrawing
        {
            // AffectsRender means replacing the drawing reruns OnRender. The drawing is painted
            // only while IsMoving or IsResizing is true, and null means nothing is painted.
            get { return (Drawing)GetValue(RenderDrawingProperty); }
            set { SetValue(RenderDrawingProperty, value); }
        }

        /// <summary>依存プロパティ(AnnotationOpacity)の定義</summary>
        /// <remarks>通常依存プロパティはpublicで公開するのが定石だが、本クラスを継承しない別アセンブリのクラスからアクセスを制限したいのでinternalで公開</remarks>
		internal static readonly DependencyProperty AnnotationOpacityProperty =
            DependencyProperty.Register(
                "AnnotationOpacity",
                typeof(double),
                typeof(CDtAbstractAnnotationThumb),
                new FrameworkPropertyMetadata(1.0D, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary> Gets or sets the AnnotationOpacity </summary>
        internal double AnnotationOpacity
        {
            // Holds the annotation's full opacity, default 1.0. OnRender does not paint with it
            // directly but passes it through GetRenderOpacity first, and a change triggers a
            // rerender.
            get { return (double)GetValue(AnnotationOpacityProperty); }
            set { SetValue(AnnotationOpacityProperty, value); }
        }

        /// <summary>依存プロパティ(IsPopupVisible)の定義</summary>
        /// <remarks>通常依存プロパティはpublicで公開するのが定石だが、本クラスを継承しない別アセンブリのクラスからアクセスを制限したいのでinternalで公開</remarks>
        internal static readonly DependencyProperty IsPopupVisibleProperty =
            DependencyProperty.Register(
                "IsPopupVisible",
                typeof(bool),
                typeof(CDtAbstractAnnotationThumb),
                new FrameworkPropertyMetadata(
                    false,
                    FrameworkPropertyMetadataOptions.None,
                    isPopupVisiblePropertyChangedCallbackHandler));
        /// <summary> Gets or sets the IsPopupVisible </summary>
        public bool IsPopupVisible
        {
            // Setting this runs isPopupVisiblePropertyChangedCallbackHandler only when the
            // effective value actually changes, and that callback rewrites IsBringIntoView.
            get { return (bool)GetValue(IsPopupVisibleProperty); }
            set { SetValue(IsPopupVisibleProperty, value); }
        }

        /// <summary>依存プロパティ(IsBringIntoView)の定義</summary>
        /// <remarks>通常依存プロパティはpublicで公開するのが定石だが、本クラスを継承しない別アセンブリのクラスからアクセスを制限したいのでinternalで公開</remarks>
        internal static readonly DependencyProperty IsBringIntoViewProperty =
            DependencyProperty.Register(
                "IsBringIntoView",
                typeof(bool),
                typeof(CDtAbstractAnnotationThumb),
                new FrameworkPropertyMetadata(
                    false,
                    FrameworkPropertyMetadataOptions.None));
        /// <summary> Gets or sets the IsBringIntoView </summary>
        public bool IsBringIntoView
        {
            // No callback is registered, so this is a plain flag for readers. It starts false, and
            // this class sets it to true only when IsPopupVisible changes to false. That can only
            // happen after the popup has been shown, unless other code assigns it.
            get { return (bool)GetValue(IsBringIntoViewProperty); }
            set { SetValue(IsBringIntoViewProperty, value); }
        }
        #endregion

        #region プロパティ定義
        #endregion

        #region コンストラクタ
        /// <summary>Main Construct</summary>
        public CDtAbstractAnnotationThumb()
        {
            // The subscription lasts for the life of the instance. The handler does nothing until
            // PopupViewCommand is assigned.
            MouseDoubleClick += doubleClickEventHandler;
        }
        #endregion

        #region デストラクタ
        #endregion

        #region パブリックメソッド
        /// <summary>Returns a string that represents the current object.</summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Formats with the current culture, so the doubles follow the user's decimal
            // separator. ID is inherited from the base thumb, and a null RenderDrawing prints as
            // an empty field.
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0} ID: {1} AnnotationType:{2} AnnotationX: {3} AnnotationY: {4} AnnotationWidth: {5} AnnotationHeight: {6} RenderDrawing: {7} AnnotationOpacity: {8} ",
                base.ToString(),
                ID,
                AnnotationType,
                AnnotationX,
                AnnotationY,
                AnnotationWidth,
                AnnotationHeight,
                RenderDrawing,
                AnnotationOpacity);
        }

        #region IDtAgainstMakeVisibleVisual メンバ
        /// <summary>
        /// This class leaves it null, and while it is null double-clicks are ignored. When it is
        /// set, doubleClickEventHandler executes it with this thumb as the command target.
        /// </summary>
        internal RoutedCommand PopupViewCommand { get; set; }
        #endregion
        #endregion

        #region ナビゲーション
        /// <summary>リサイズコマンドバインディングの初期化処理</summary>
        /// <param name="i_resizePreparing">
        ///     <para>リサイズ準備イベント</para>
        ///     <para>  nullは不可</para>
        /// </param>
        /// <param name="i_resizeStarted">
        ///     <para>リサイズ開始イベント</para>
        ///     <para>  nullは不可</para>
        /// </param>
        /// <param name="i_resizing">
        ///     <para>リサイズハンドラ</para>
        ///     <para>  nullは不可</para>
        /// </param>
        /// <param name="i_resizeCompleted">
        ///     <para>リサイズ完了イベント</para>
        ///     <para>  nullは不可</para>
        /// </param>
        /// <param name="i_resizeCancel">
        ///     <para>リサイズキャンセルイベント</para>
        ///     <para>  nullは不可</para>
        /// </param>
        internal virtual void InitializeResizeCommandBinding(
            System.Windows.Input.CommandBinding i_resizePreparing,
            System.Windows.Input.CommandBinding i_resizeStarted,
            System.Windows.Input.CommandBinding i_resizing,
            System.Windows.Input.CommandBinding i_resizeCompleted,
            System.Windows.Input.CommandBinding i_resizeCancel)
        {
            // Virtual, so a derived thumb can override it to attach the five resize bindings. This
            // base body only records entry and exit in the log.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_resizePreparing,
                    i_resizeStarted,
                    i_resizing,
                    i_resizeCompleted,
                    i_resizeCancel);

                // 現在はリサイズコマンドの初期化処理は不要
            }
            finally
            {
                // Sits in finally so that the end-of-function log pairs with the start log even
                // when logging the arguments throws.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        
        /// <summary>指定ハンドルをマウスキャプチャーに設定する処理</summary>
        /// <param name="i_handleType">
        ///     <para>ハンドル種別</para>
        /// </param>
        internal virtual void SetHandleMouseCapture(DtResizeHandleType i_handleType)
        {
            // Virtual, so a derived thumb can choose the capture differently. This version
            // delegates the choice of handle to the adorner.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                    i_handleType);

                // アドーナを特定
                CDtAbstractHandleAdorner handleAdorner = m_adorner as CDtAbstractHandleAdorner;
                // m_adorner comes from the base thumb. When it is null or another adorner type,
                // the as-cast yields null and the request is dropped without error; otherwise the
                // concrete adorner decides which handle takes mouse capture.
                if (handleAdorner != null)
                {
                    // 指定ハンドルのマウスキャプチャを設定
                    handleAdorner.CaptureMouse(i_handleType);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #region 依存プロパティ関連メソッド
        /// <summary>オーバーレイ表示時の透明度取得メソッド</summary>
        /// <param name="i_opacity">注釈全体に設定されている透明度</param>
        /// <returns>オーバーレイ表示時の透明度</returns>
        protected static double GetRenderOpacity(double i_opacity)
        {
            // Starts as the input, so values at or below the threshold are returned unchanged: 0.3
            // returns 0.3, and exactly 0.5 also returns 0.5 because the comparison is strict.
            double opacity = i_opacity;
            // Above 0.5 the result is max(opacity × 0.5, 0.5). For example, 0.8 gives max(0.4,
            // 0.5) = 0.5 and 1.0 gives 0.5, so every opacity above 0.5 up to 1.0 maps to 0.5. Only
            // inputs above 1.0 give more, such as 1.4 giving 0.7.
            try 
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                    i_opacity);

                // 与えられた透明度が点滅表示の閾値以上の場合は透明度を再設定
                // 移動中表示以下の透明度は変更しない(何らかの意味があるかもしれないから)
                if (MOVING_AND_RESIZING_OPACITY_THRESHOLD < i_opacity)
                {
                    // 透明度再設定
                    // 閾値と算出した値の大きい方を再設定値とする
                    opacity = Math.Max((i_opacity * MOVING_AND_RESIZING_OPACITY_FACTOR), MOVING_AND_RESIZING_OPACITY_THRESHOLD);
                }
            }
            finally 
            {
                // Logs the value that is about to be returned. The return statement comes after
                // this finally, so the logged value and the returned value are the same.
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    opacity);
            }
            return opacity;
        }

        /// <summary>主体のグラフィック描画する</summary>
        ///<param name="drawingContext">描画オブジェクト</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // Paints only during a move or resize. The drawing is wrapped in PushOpacity and Pop,
            // so the reduced opacity applies to RenderDrawing alone and does not leak into later
            // drawing in this context. Outside a move or resize, this override draws nothing
            // itself.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                    drawingContext);

                // 主体オブジェクトが存在する場合のみ実行
                if (drawingContext != null)
                {
                    // 移動中またはリサイズ実行中の場合
                    if ((IsMoving == true) || (IsResizing == true))
                    {
                        // 点滅用オブジェクトが存在する場合
                        if (RenderDrawing != null) 
                        {
                            // 点滅用オブジェクトの透明度設定を開始
                            drawingContext.PushOpacity(GetRenderOpacity(AnnotationOpacity));

                            // 点滅用オブジェクトを描画
                            drawingContext.DrawDrawing(RenderDrawing);

                            // 主体オブジェクトの透明度設定を終了
                            drawingContext.Pop();
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region ドラッグ関連メソッド
        /// <summary>ドラッグ中イベントハンドラ</summary>
        /// <param name="i_sender">
        ///     <para>イベント送信オブジェクト</para>
        ///     <para>  nullは不可</para>
        /// </param>
        /// <param name="io_eventArgs">
        ///     <para>ドラッグイベント</para>
        ///     <para>  nullは不可</para>
        ///     <para>  IsCanceledがtrueの場合は、なにも処理しない</para>
        /// </param>
        protected override void DragDeltaEventHander(object i_sender, DragDeltaEventArgs io_eventArgs)
        {
            // The base handling runs first, and the scroll step runs after it. Scrolling is
            // skipped when MovingCommand is null, when the PageCanvas lookup returns no Canvas, or
            // when IsMoving is false, as during a resize.
            try 
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender,
                    io_eventArgs);

                // 親クラスの処理を実行
                base.DragDeltaEventHander(i_sender, io_eventArgs);
                
                // MovingCommandが未設定の場合は、BringIntoViewさせる必要なし
                if (MovingCommand != null)
                {
                    // Canvasを探索 → 無ければ処理を抜ける
                    Canvas pageCanvas = CDtCommonUIControlsUtility.FindDependencyObjectFromParent<Canvas>(this, "PageCanvas");
                    // The canvas lookup runs on every delta while MovingCommand is set, even when
                    // IsMoving is false. The scroll needs both a found canvas and IsMoving.
                    if ((pageCanvas != null) && IsMoving == true)
                    {
                        // マウスの座標を取得し、Size(1.0X1.0)のRectを生成し、Inflateメソッドで±16ピクセルにして、Canvasに対してBringIntoView処理を行う
                        Rect mousePoint = new Rect(Mouse.GetPosition(pageCanvas), new Size(1d, 1d));
                        // Mouse.GetPosition gives the point in the canvas's own coordinates.
                        // Inflate then grows the 1×1 rect by 16 on every side, so a mouse at (100,
                        // 50) gives Rect(84, 34, 33, 33) and the page keeps a margin around the
                        // cursor.
                        mousePoint.Inflate(BRING_INTO_VIEW_SIZE_DURING_MOVE, BRING_INTO_VIEW_SIZE_DURING_MOVE);
                        // BringIntoView raises RequestBringIntoView from the canvas. An enclosing
                        // ScrollViewer handles that event by scrolling the rect into its viewport;
                        // with no ScrollViewer, nothing moves.
                        pageCanvas.BringIntoView(mousePoint);
                    }
                }
            } finally 
            {
                // Logs the drag args after handling, whether the try ended normally or by an
                // exception.
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Result1 = {0}",
                    io_eventArgs);
            }
        }
        #endregion

        #region コールバック
        /// <summary>ポップアップ表示状態の依存プロパティ変化時のコールバック処理</summary>
        /// <param name="i_object">イベント主体オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private static void isPopupVisiblePropertyChangedCallbackHandler(DependencyObject i_object, DependencyPropertyChangedEventArgs i_args)
        {
            // Dependency-property change callbacks are static, so the instance whose property
            // changed arrives as i_object and is cast back here.
            try 
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_object,
                    i_args);

                // 型の変換
                CDtAbstractAnnotationThumb anno = i_object as CDtAbstractAnnotationThumb;
                // Showing the popup sets IsBringIntoView to false and hiding it sets it to true,
                // so after every change of IsPopupVisible the two flags are opposite. An object of
                // another type is ignored.
                if (anno != null)
                {
                    // ポップアップ画面の表示状態を確認
                    if ((bool)i_args.NewValue == true)
                    {
                        // ポップアップ表示中はBringIntoViewが発動すると意味不明な状態になるので、BringIntoViewは無効にする。
                        anno.IsBringIntoView = false;
                    }
                    else
                    {
                        // ポップアップ非表示時はBringIntoViewを常時有効にする。
                        anno.IsBringIntoView = true;
                    }
                }
            }
            finally 
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>ダブルクリック時のコールバック処理</summary>
        /// <param name="i_sender">イベント送信オブジェクト</param>
        /// <param name="io_args">マウスボタンイベント引数</param>
        private void doubleClickEventHandler(object i_sender, MouseButtonEventArgs io_args)
        {
            // Runs on each MouseDoubleClick of the thumb. The mouse args become the command
            // parameter and this thumb becomes the target, so CommandBindings on this element or
            // its ancestors receive the routed command.
            try 
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender,
                    io_args);

                // ポップアップ画面用のコマンドが存在する場合のみ実行
                if (PopupViewCommand != null)
                {
                    // ポップアップ表示コマンド実行
                    PopupViewCommand.Execute(io_args, this);
                }
            }
            finally 
            {
                // Logs the mouse args after the command has run, including when Execute throws.
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Result1 = {0}",
                    io_args);
            }
        }

        #endregion
        #endregion
    }
}
