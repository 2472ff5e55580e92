using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane;

namespace Selnevel.elroVo.Editor.Binder.Editor.View.WorkPane {
    /// <summary>
    /// CDtWorkPaneView 
    /// </summary>
    public partial class CDtWorkPaneView : UserControl {
        /// <summary>
        /// ロックオブジェクト
        /// </summary>
        private static Object s_LockObject = new Object();
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtWorkPaneView() {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dataContext">WorkPaneOperateUIよりコントローラオブジェクトの初期化・Binding</param>
        public CDtWorkPaneView(Object i_dataContext) {
            // The static lock serializes construction across all instances. DataContext is set
            // first so the elements built by InitializeComponent inherit the view model from the
            // start.
            lock (s_LockObject) {
                //DataContextにコントロールのViewModel情報を設定
                this.DataContext = i_dataContext;  
                
                InitializeComponent();
            }
        }
        #endregion

        #region イベントハンドラ

        /// <summary>
        /// ワークペインのスクロール変更イベントハンドラ
        /// </summary>
        /// <param name="i_sender">CDtWorkPaneScrollViewer</param>
        /// <param name="i_args">イベント引数</param>
        /// <remarks>
        /// The view model reads the scroll geometry (the zoom calculator's fit-page / fit-width viewport, the
        /// visibility tests and layout updates); it is handed over before ScrollChangedCommand runs on it.
        /// </remarks>
        private void workPaneScrollViewerScrollChangedEventHandler(Object i_sender, ScrollChangedEventArgs i_args) {
            ScrollViewer scrollViewer = i_sender as ScrollViewer;
            CDtWorkPaneViewModel viewModel = this.DataContext as CDtWorkPaneViewModel;
            if (scrollViewer != null && viewModel != null) {
                viewModel.HorizontalOffset = scrollViewer.HorizontalOffset;
                viewModel.VerticalOffset = scrollViewer.VerticalOffset;
                viewModel.ViewportWidth = scrollViewer.ViewportWidth;
                viewModel.ViewportHeight = scrollViewer.ViewportHeight;
                viewModel.ExtentWidth = scrollViewer.ExtentWidth;
                viewModel.ComputedHorizontalScrollBarVisibility = scrollViewer.ComputedHorizontalScrollBarVisibility;
                viewModel.ComputedVerticalScrollBarVisibility = scrollViewer.ComputedVerticalScrollBarVisibility;
                CDtTriggerActionBase.ExecuteCommand(viewModel.ScrollChangedCommand, new CDtTriggerActionCommandArgs(i_args, null, scrollViewer));
            }
        }

        /// <summary>
        /// コンテキストメニュー・サブメニューの表示イベントハンドラ。Tag のコマンドをメニュー自身を引数に実行する。
        /// </summary>
        /// <param name="i_sender">ContextMenu または MenuItem</param>
        /// <param name="i_args">イベント引数</param>
        private void menuOpenedEventHandler(Object i_sender, RoutedEventArgs i_args) {
            FrameworkElement menu = i_sender as FrameworkElement;
            ICommand command = (menu != null) ? menu.Tag as ICommand : null;
            if ((i_args.OriginalSource == i_sender) && (command != null) && command.CanExecute(menu)) {
                command.Execute(menu);
            }
        }
        #endregion
    }
}
