/*
 * Builds the thumb for a signature annotation. The constructor binds the thumb's Canvas position
 * and size one-way to its own Annotation* properties. It also creates a
 * CDtCornerAndMidpointAdorner whose layout size and visibility follow the same properties. The
 * IsTemporary dependency property marks the phase in which a freshly created signature is still
 * being sized. While it is true, OnRender puts a transparent rectangle under the base drawing.
 * InitializeResizeCommandBinding, which relies on the adorner made in the constructor, lets the
 * base class handle the resize command bindings and then attaches them to the adorner. A static
 * callback copies AdornerVisibility onto the adorner when it is invoked for a signature thumb.
 */
using System;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;

    using Selnevel.elroVo.Editor.Annotation.DataConvert;

    /// <summary>Paragraph に赤枠や選択枠等を表示するサムクラス。</summary>
    /// <threadsafety instance="false" static="false" />
    internal class CDtSignatureAnnotationThumb : CDtAbstractAnnotationThumb
    {
        #region 定数
        #region 依存関係プロパティ
        /// <summary>IsTemporary の依存関係プロパティ。</summary>
        internal static readonly DependencyProperty IsTemporaryProperty = DependencyProperty.Register("IsTemporary", typeof(bool), typeof(CDtSignatureAnnotationThumb), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));
        #endregion
        #endregion
        #region プロパティ
        #region 依存関係プロパティ
        /// <summary>サム生成直後の幅0、高さ0のサインのサイズ変更中かどうか。</summary>
        public bool IsTemporary {
            get {
                // Reads through the dependency property, so bindings and styles apply. When
                // nothing has set it, the registered default is false.
                return ((bool)GetValue(IsTemporaryProperty));
            }
            set {
                // The property is registered with AffectsRender, so every change triggers a new
                // render pass and OnRender switches the transparent rectangle on or off.
                SetValue(IsTemporaryProperty, value);
            }
        }
        #endregion
        #endregion

        #region コンストラクタ
        /// <summary> クラスのインスタンスを初期化する。</summary>
        /// <returns>なし。</returns>
        public CDtSignatureAnnotationThumb() {
            // Position bindings come first and the adorner is created after them. What matters is
            // only that the adorner exists before the m_adorner.SetBinding calls further down.
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Canvas.Left
                Binding binding = new Binding("AnnotationX");
                // Source is the thumb itself and the mode is OneWay, so Canvas.Left tracks
                // AnnotationX without writing back to it.
                binding.Source = this;
                binding.Mode = BindingMode.OneWay;
                SetBinding(Canvas.LeftProperty, binding);

                // Canvas.Top
                binding = new Binding("AnnotationY");
                binding.Source = this;
                binding.Mode = BindingMode.OneWay;
                SetBinding(Canvas.TopProperty, binding);

                // アドーナを生成し、中点ハンドルを表示するように設定する
                m_adorner = new CDtCornerAndMidpointAdorner(this);

                // LayoutWidth
                binding = new Binding("AnnotationWidth");
                binding.Source = this;
                binding.Mode = BindingMode.OneWay;
                // One binding drives both the adorner's LayoutWidth and the thumb's Width, which
                // keeps the handle frame and the thumb at the same width. Height is bound the same
                // way below.
                m_adorner.SetBinding(CDtCornerAdorner.LayoutWidthProperty, binding);
                // Width
                SetBinding(Canvas.WidthProperty, binding);

                // LayoutHeight
                binding = new Binding("AnnotationHeight");
                binding.Source = this;
                binding.Mode = BindingMode.OneWay;
                m_adorner.SetBinding(CDtCornerAdorner.LayoutHeightProperty, binding);
                // Height
                SetBinding(Canvas.HeightProperty, binding);

                // AdornerVisibility
                binding = new Binding("AdornerVisibility");
                binding.Source = this;
                binding.Mode = BindingMode.OneWay;
                // The adorner's Visibility follows AdornerVisibility through this binding, so
                // showing or hiding the handles needs no other code.
                m_adorner.SetBinding(UIElement.VisibilityProperty, binding);
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region オーバーライド
        /// <summary>インスタンスの情報をログ出力に適した文字列にして返す。</summary>
        /// <returns>なし。</returns>
        public override string ToString() {
            // Adds IsTemporary and AdornerVisibility to the base text so log lines show the sizing
            // state. The current culture is used for formatting.
            return String.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} IsTemporary: {1} AdornerVisibility: {2}", base.ToString(), IsTemporary, AdornerVisibility);
        }

        /// <summary>サムを描画する。</summary>
        /// <param name="drawingContext">描画先のコンテキスト。</param>
        /// <returns>なし。</returns>
        protected override void OnRender(DrawingContext drawingContext) {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}", drawingContext);

                // A null context is rejected before anything is drawn. The finally block still
                // writes the end log entry.
                if (drawingContext == null)
                {
                    throw new ArgumentNullException("drawingContext");
                }

                // When RenderDrawing is null, nothing is drawn at all: no rectangle and no base
                // rendering.
                if (RenderDrawing != null)
                {
                    // The rectangle is added only while IsTemporary is true. Otherwise rendering
                    // is left entirely to the base class.
                    if (IsTemporary)
                    {
                        // サイズ変更中は透明な矩形を描画する
                        drawingContext.PushOpacity(GetRenderOpacity(AnnotationOpacity));
                        // A Transparent brush, unlike a null brush, makes the rectangle
                        // hit-testable in WPF while drawing nothing visible. The rectangle spans
                        // from the origin to AnnotationWidth by AnnotationHeight; with a 0 by 0
                        // size it covers no area.
                        drawingContext.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, AnnotationWidth, AnnotationHeight));
                        // Pop balances PushOpacity, so the opacity from GetRenderOpacity applies
                        // only to the rectangle and not to the base drawing.
                        drawingContext.Pop();
                    }
                    // Base rendering comes last, so its drawing lies above the transparent
                    // rectangle.
                    base.OnRender(drawingContext);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty, null);
            }
        }
        #endregion

        #region メソッド
        /// <summary>リサイズ関連のコマンドバインディングを初期化する。</summary>
        /// <param name="i_resizePreparing">リサイズ準備コマンドのコマンドバインディング。</param>
        /// <param name="i_resizeStarted">リサイズ開始コマンドのコマンドバインディング。</param>
        /// <param name="i_resizing">リサイズ中コマンドのコマンドバインディング。</param>
        /// <param name="i_resizeCompleted">リサイズ完了コマンドのコマンドバインディング。</param>
        /// <param name="i_resizeCancel">リサイズ取消コマンドのコマンドバインディング。</param>
        /// <returns>なし。</returns>
        internal override void InitializeResizeCommandBinding(CommandBinding i_resizePreparing, CommandBinding i_resizeStarted, CommandBinding i_resizing, CommandBinding i_resizeCompleted, CommandBinding i_resizeCancel) {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}, {4}", i_resizePreparing, i_resizeStarted, i_resizing, i_resizeCompleted, i_resizeCancel);
                // The base setup runs first, then each of the five bindings is added to the
                // adorner's CommandBindings. The adorner also receives the command, cast to
                // CDtCornerAndMidpointAdorner. That cast holds because the constructor always
                // creates that adorner type. A command that is not a RoutedCommand becomes null
                // through the as cast.
                base.InitializeResizeCommandBinding(i_resizePreparing, i_resizeStarted, i_resizing, i_resizeCompleted, i_resizeCancel);

                // リサイズ準備
                m_adorner.CommandBindings.Add(i_resizePreparing);
                ((CDtCornerAndMidpointAdorner)m_adorner).ResizePreparingCommand = i_resizePreparing.Command as RoutedCommand;
                // リサイズ開始
                m_adorner.CommandBindings.Add(i_resizeStarted);
                ((CDtCornerAndMidpointAdorner)m_adorner).ResizeStartedCommand = i_resizeStarted.Command as RoutedCommand;
                // リサイズ中
                m_adorner.CommandBindings.Add(i_resizing);
                ((CDtCornerAndMidpointAdorner)m_adorner).ResizingCommand = i_resizing.Command as RoutedCommand;
                // リサイズ完了
                m_adorner.CommandBindings.Add(i_resizeCompleted);
                ((CDtCornerAndMidpointAdorner)m_adorner).ResizeCompletedCommand = i_resizeCompleted.Command as RoutedCommand;
                // リサイズ取消
                m_adorner.CommandBindings.Add(i_resizeCancel);
                ((CDtCornerAndMidpointAdorner)m_adorner).ResizeCancelCommand = i_resizeCancel.Command as RoutedCommand;
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region イベントハンドラ
        /// <summary>サインアノテーションサムのアドーナの表示状態を変更した際に呼ばれる。</summary>
        /// <param name="i_object">発生元。</param>
        /// <param name="io_eventArgs">イベントの EventArgs。</param>
        /// <returns>なし。</returns>
        private static void adornerVisibilityPropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs) {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_object, io_eventArgs);

                // The callback does nothing when the sender is not a CDtSignatureAnnotationThumb
                // or has no adorner yet.
                CDtSignatureAnnotationThumb thumb = i_object as CDtSignatureAnnotationThumb;
                if (thumb != null && thumb.m_adorner != null)
                {
                    // The current AdornerVisibility is read from the thumb instead of being taken
                    // from the event args.
                    thumb.m_adorner.Visibility = thumb.AdornerVisibility;
                }
            }
            finally
            {
                // Logs the event args as the result; the callback returns no value.
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_eventArgs);
            }
        }
        #endregion
    }

}
