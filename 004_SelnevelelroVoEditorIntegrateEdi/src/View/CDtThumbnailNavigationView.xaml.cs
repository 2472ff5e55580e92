using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.View
{
    /// <summary>
    /// ナビゲーションペインの「サムネイル」タブ: 文書のページの一覧
    /// </summary>
    /// <remarks>
    /// The view model (a thumbnail navigation view model, set as data context by the navigation
    /// pane) is initialized with this view when it is loaded and receives the list's selection,
    /// mouse and drag events.
    /// </remarks>
    public partial class CDtThumbnailNavigationView : UserControl
    {
        /// <summary>
        /// サムネイル一覧を生成する
        /// </summary>
        public CDtThumbnailNavigationView()
        {
            this.InitializeComponent();

            this.Loaded += (sender, e) => this.execute(vm => vm.InitializeThumbnailNavigation, this);
            ListView list = this.ThumbnailListView;
            list.SelectionChanged += (sender, e) => this.execute(vm => vm.SelectionChangedCommand, new CDtTriggerActionCommandArgs(e, null, list));
            list.PreviewMouseLeftButtonDown += (sender, e) => this.execute(vm => vm.MouseButtonDownCommand, new CDtTriggerActionCommandArgs(e, null, list));
            list.PreviewMouseLeftButtonUp += (sender, e) => this.execute(vm => vm.MouseButtonUpCommand, new CDtTriggerActionCommandArgs(e, null, list));
            list.PreviewMouseMove += (sender, e) => this.execute(vm => vm.MouseMoveCommand, new CDtTriggerActionCommandArgs(e, null, list));
            list.DragEnter += (sender, e) => this.execute(vm => vm.DragEnterCommand, new CDtTriggerActionCommandArgs(e, null, list));
            list.DragOver += (sender, e) => this.execute(vm => vm.DragOverCommand, new CDtTriggerActionCommandArgs(e, null, list));
            list.DragLeave += (sender, e) => this.execute(vm => vm.DragLeaveCommand, new CDtTriggerActionCommandArgs(e, null, list));
            list.Drop += (sender, e) => this.execute(vm => vm.DropCommand, new CDtTriggerActionCommandArgs(e, null, list));
            list.GiveFeedback += (sender, e) => this.execute(vm => vm.GiveFeedbackCommand, new CDtTriggerActionCommandArgs(e, null, list));
        }

        /// <summary>
        /// データコンテキストのビューモデルのコマンドを、実行できる場合に実行する
        /// </summary>
        /// <param name="i_getCommand">コマンドの取得</param>
        /// <param name="i_parameter">パラメータ</param>
        private void execute(Func<CDtThumbnailNavigationViewModelBase, ICommand> i_getCommand, object i_parameter)
        {
            CDtThumbnailNavigationViewModelBase viewModel = this.DataContext as CDtThumbnailNavigationViewModelBase;
            if (viewModel == null)
            {
                return;
            }

            ICommand command = i_getCommand(viewModel);
            if (command != null && command.CanExecute(i_parameter))
            {
                command.Execute(i_parameter);
            }
        }
    }
}
