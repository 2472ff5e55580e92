/*
 * Code-behind for the annotation property view. It copies the view's ActualHeight into the
 * ObservedActualHeight dependency property on every size change, so the value can be used like any
 * other dependency property, and it provides a CanExecute handler that disables commands.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View
{
    /// <summary>
    /// CDtAnnotationPropertyView.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtAnnotationPropertyView : UserControl
    {
        /// <summary>
        /// ビューの実際の高さを親ビューに伝える依存プロパティ
        /// </summary>
        public static readonly DependencyProperty ObservedActualHeightProperty =
            DependencyProperty.Register("ObservedActualHeight", typeof(Double),
                typeof(CDtAnnotationPropertyView),
                new FrameworkPropertyMetadata(0.0,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// ビューの実際の高さを取得/設定します
        /// </summary>
        public Double ObservedActualHeight
        {
            set { SetValue(ObservedActualHeightProperty, value); }
            get { return (Double)GetValue(ObservedActualHeightProperty); }
        }

        /// <summary>
        /// Shared by all instances, so constructors running on different threads initialise one
        /// view at a time.
        /// </summary>
        private static Object s_lockObject = new Object();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtAnnotationPropertyView()
        {
            lock (s_lockObject)
            {
                InitializeComponent();
                SizeChanged += sizeChangedEventHandler;
            }
        }

        private void sizeChangedEventHandler(Object i_sender, SizeChangedEventArgs io_args)
        {
            // ActualHeight is read-only and cannot be a binding target, so it is copied here after
            // each size change; until the first change the property keeps its default of 0.0.
            ObservedActualHeight = ActualHeight;
        }

        /// <summary>
        /// コマンドを常に実行不可にする
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_args">イベント引数</param>
        private void cannotExcute(object i_sender, CanExecuteRoutedEventArgs i_args)
        {
            // CanExecute is always false, so any command routed through this handler stays
            // disabled.
            i_args.CanExecute = false;
        }
    }
}
