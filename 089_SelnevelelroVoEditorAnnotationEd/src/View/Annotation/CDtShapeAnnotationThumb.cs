/*
 * Builds the thumb for a shape annotation. The constructor creates a CDtCornerAndMidpointAdorner
 * and binds several values one-way to the thumb's own AnnotationX, AnnotationY, AnnotationWidth,
 * AnnotationHeight and AdornerVisibility properties: the thumb's Canvas position and size, and the
 * adorner's layout size and visibility. Changing those properties therefore moves and resizes the
 * thumb and its adorner together. InitializeResizeCommandBinding uses the adorner created by the
 * constructor, so it must run after construction. It lets the base class handle the five resize
 * command bindings, then attaches the same bindings and their commands to the adorner.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;

    /// <summary>Rectangle に赤枠や選択枠等を表示するサムクラス。</summary>
    /// <threadsafety instance="false" static="false" />
    internal class CDtShapeAnnotationThumb : CDtAbstractAnnotationThumb
    {
        #region メソッド
        /// <summary>リサイズ関連のコマンドバインディングを初期化する。</summary>
        /// <param name="i_resizePreparing">リサイズ準備コマンドのコマンドバインディング。</param>
        /// <param name="i_resizeStarted">リサイズ開始コマンドのコマンドバインディング。</param>
        /// <param name="i_resizing">リサイズ中コマンドのコマンドバインディング。</param>
        /// <param name="i_resizeCompleted">リサイズ完了コマンドのコマンドバインディング。</param>
        /// <param name="i_resizeCancel">リサイズ取消コマンドのコマンドバインディング。</param>
        /// <returns>なし。</returns>
        internal override void InitializeResizeCommandBinding(CommandBinding i_resizePreparing, CommandBinding i_resizeStarted, CommandBinding i_resizing, CommandBinding i_resizeCompleted, CommandBinding i_resizeCancel) {
            // The logger start and end calls sit in try/finally, so the end entry is written even
            // when a cast or Add throws. After the base call, each of the five bindings goes into
            // the adorner's CommandBindings, so the adorner can handle that command. The adorner
            // also receives the binding's command as a RoutedCommand, which it can raise. A
            // command that is not a RoutedCommand arrives as null through the as cast.
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}, {4}", i_resizePreparing, i_resizeStarted, i_resizing, i_resizeCompleted, i_resizeCancel);
                // The base implementation runs first, so whatever it sets up is already in place
                // when the adorner-specific wiring follows.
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

        #region コンストラクタ
        /// <summary> クラスのインスタンスを初期化する。</summary>
        /// <returns>なし。</returns>
        public CDtShapeAnnotationThumb() {
            // The adorner must exist before any m_adorner.SetBinding call below. That is why it is
            // created first.
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // アドーナを生成し、中点ハンドルを表示するように設定する
                m_adorner = new CDtCornerAndMidpointAdorner(this);

                // Canvas.Left
                Binding binding = new Binding("AnnotationX");
                // With Source set to the thumb itself, the path resolves against the thumb rather
                // than the DataContext. OneWay means Canvas.Left follows AnnotationX but never
                // writes back.
                binding.Source = this;
                binding.Mode = BindingMode.OneWay;
                SetBinding(Canvas.LeftProperty, binding);

                // Canvas.Top
                binding = new Binding("AnnotationY");
                binding.Source = this;
                binding.Mode = BindingMode.OneWay;
                SetBinding(Canvas.TopProperty, binding);

                // LayoutWidth
                binding = new Binding("AnnotationWidth");
                binding.Source = this;
                binding.Mode = BindingMode.OneWay;
                // A single binding feeds both the adorner's LayoutWidth and the thumb's Width, so
                // the handle frame and the thumb always report the same width. The height binding
                // below works the same way.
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
                // Hiding or showing the handles only needs AdornerVisibility to change. The
                // binding pushes the new value to the adorner.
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
            // Adds nothing beyond the base text. The current culture is used for formatting.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
        #endregion
    }
}
