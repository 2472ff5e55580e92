/*
 * Builds the thumb for a stamp annotation whose adorner type is fixed at construction. The public
 * constructor stores the aspect-ratio flag and picks the adorner type from it: CDtCornerAdorner
 * when the ratio is fixed, CDtCornerAndMidpointAdorner when it is free. It then binds the thumb's
 * Canvas position and size, plus the adorner's layout size and visibility, one-way to the thumb's
 * own properties. InitializeResizeCommandBinding reads the same flag to cast the adorner to the
 * matching type before handing it the resize commands, so the flag and the adorner type must stay
 * in step. ToString only wraps the base text.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;

    using Selnevel.elroVo.Editor.Annotation.DataConvert;

    /// <summary>Paragraph に赤枠や選択枠等を表示するサムクラス。</summary>
    /// <threadsafety instance="false" static="false" />
    internal class CDtStampAnnotationThumb : CDtAbstractAnnotationThumb
    {
        #region フィールド
        /// <summary>縦横比を固定するかどうか。</summary>
        private bool m_isFixingAspectRatio;
        #endregion
        #region コンストラクタ
        /// <summary> クラスのインスタンスを初期化する。</summary>
        /// <returns>なし。</returns>
        private CDtStampAnnotationThumb() {
        }

        /// <summary> クラスのインスタンスを初期化する。</summary>
        /// <param name="i_isFixingAspectRatio">縦横比が固定かどうか。</param>
        /// <returns>なし。</returns>
        public CDtStampAnnotationThumb(bool i_isFixingAspectRatio) {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // The flag is kept because InitializeResizeCommandBinding must later cast
                // m_adorner to the type chosen here.
                m_isFixingAspectRatio = i_isFixingAspectRatio;
                // Example: new CDtStampAnnotationThumb(true) gets a CDtCornerAdorner, and new
                // CDtStampAnnotationThumb(false) gets a CDtCornerAndMidpointAdorner. Both are
                // created before the adorner bindings below use m_adorner.
                if (m_isFixingAspectRatio)
                {
                    // 縦横比が固定ならアドーナをCDtCornerAdornerで生成する
                    m_adorner = new CDtCornerAdorner(this);
                }
                else
                {
                    // 縦横がフリーならアドーナはCDtCornerAndMidpointAdornerで ハンドルを表示するように設定する
                    m_adorner = new CDtCornerAndMidpointAdorner(this);
                }
                // Canvas.Left
                Binding binding = new Binding("AnnotationX");
                // Source is the thumb itself, and OneWay lets Canvas.Left follow AnnotationX
                // without writing back.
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
                // The same CDtCornerAdorner.LayoutWidthProperty key is bound whichever adorner
                // type was created. One binding also sets the thumb's Width, so both widths match.
                // Height is handled the same way below.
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
                // Showing or hiding the handles follows AdornerVisibility through this binding.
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
                // The base setup runs before the adorner wiring, which adds each of the five
                // bindings to the adorner's CommandBindings and passes the command to the adorner.
                // A command that is not a RoutedCommand arrives as null through the as cast.
                base.InitializeResizeCommandBinding(i_resizePreparing, i_resizeStarted, i_resizing, i_resizeCompleted, i_resizeCancel);
                // The branch mirrors the constructor's choice. For a true flag, m_adorner is a
                // CDtCornerAdorner; otherwise it is a CDtCornerAndMidpointAdorner. A cast to the
                // other type would throw InvalidCastException. The two branches perform the same
                // steps and differ only in the cast.
                if (m_isFixingAspectRatio)
                {
                    // 縦横比が固定ならアドーナをCDtCornerAdornerで生成する
                    // リサイズ準備
                    m_adorner.CommandBindings.Add(i_resizePreparing);
                    ((CDtCornerAdorner)m_adorner).ResizePreparingCommand = i_resizePreparing.Command as RoutedCommand;
                    // リサイズ開始
                    m_adorner.CommandBindings.Add(i_resizeStarted);
                    ((CDtCornerAdorner)m_adorner).ResizeStartedCommand = i_resizeStarted.Command as RoutedCommand;
                    // リサイズ中
                    m_adorner.CommandBindings.Add(i_resizing);
                    ((CDtCornerAdorner)m_adorner).ResizingCommand = i_resizing.Command as RoutedCommand;
                    // リサイズ完了
                    m_adorner.CommandBindings.Add(i_resizeCompleted);
                    ((CDtCornerAdorner)m_adorner).ResizeCompletedCommand = i_resizeCompleted.Command as RoutedCommand;
                    // リサイズ取消
                    m_adorner.CommandBindings.Add(i_resizeCancel);
                    ((CDtCornerAdorner)m_adorner).ResizeCancelCommand = i_resizeCancel.Command as RoutedCommand;
                }
                else
                {
                    // 縦横がフリーならアドーナはCDtCornerAndMidpointAdornerで 中点ハンドルを表示するように設定する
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
            }
            finally
            {
                // Sits in finally, so the end entry is logged even when a cast or Add throws.
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }

}
