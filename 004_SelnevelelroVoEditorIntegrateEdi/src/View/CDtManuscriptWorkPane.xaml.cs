/*
 * Hosts the manuscript work pane and relays its own events and its scroll viewer's events to
 * commands on the current CDtManuscriptWorkPaneViewModel. The constructor builds the XAML content
 * and stores the view model through the WorkPaneCommonBaseViewModel property, which also makes it
 * the DataContext. It then subscribes each event with a lambda that only names the command to run.
 * Every lambda goes through execute, which reads the view model when the event fires, so replacing
 * the view model later sends all events to the new one without subscribing again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// 原稿作業ウィンドウ: ページ画像と、その上に編集モードの作業ウィンドウを重ねて表示する
    /// </summary>
    /// <remarks>
    /// The manuscript work pane view model finds the scroll viewer, inner panel, canvas, adorner
    /// layer and page image by their names when the view is loaded; the view hands its scroll,
    /// size, mouse and drag events on to that view model's commands.
    /// </remarks>
    public partial class CDtManuscriptWorkPane : UserControl
    {
        #region フィールド

        /// <summary>共通ステータス</summary>
        private readonly CDtCommonStatusViewModel m_commonStatusViewModel;

        /// <summary>原稿作業ウィンドウのビューモデル</summary>
        private CDtManuscriptWorkPaneViewModel m_workPaneCommonBaseViewModel;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 原稿作業ウィンドウを生成する
        /// </summary>
        /// <param name="i_commonStatusViewModel">共通ステータス</param>
        /// <param name="i_manuscriptWorkPaneViewModel">原稿作業ウィンドウのビューモデル</param>
        internal CDtManuscriptWorkPane(CDtCommonStatusViewModel i_commonStatusViewModel, CDtManuscriptWorkPaneViewModel i_manuscriptWorkPaneViewModel)
        {
            // Must run before the viewer is read below, because WorkPaneScrollViewer is one of the
            // elements the XAML builds.
            this.InitializeComponent();

            this.m_commonStatusViewModel = i_commonStatusViewModel;
            // Assigned through the property rather than the field so that the DataContext is set
            // at the same time.
            this.WorkPaneCommonBaseViewModel = i_manuscriptWorkPaneViewModel;

            // Only Loaded passes the owning window, found with Window.GetWindow, which gives null
            // if the pane is not in a window; the other events pass null there. Control-level
            // events pass the pane itself as the last argument.
            this.Loaded += (sender, e) => this.execute(vm => vm.LoadedCommand, new CDtTriggerActionCommandArgs(e, Window.GetWindow(this), this));
            this.Unloaded += (sender, e) => this.execute(vm => vm.UnloadedCommand, new CDtTriggerActionCommandArgs(e, null, this));
            this.DragEnter += (sender, e) => this.execute(vm => vm.DragEnterCommand, new CDtTriggerActionCommandArgs(e, null, this));
            this.DragOver += (sender, e) => this.execute(vm => vm.DragOverCommand, new CDtTriggerActionCommandArgs(e, null, this));
            this.DragLeave += (sender, e) => this.execute(vm => vm.DragLeaveCommand, new CDtTriggerActionCommandArgs(e, null, this));
            this.Drop += (sender, e) => this.execute(vm => vm.DropCommand, new CDtTriggerActionCommandArgs(e, null, this));
            this.GiveFeedback += (sender, e) => this.execute(vm => vm.GiveFeedbackCommand, new CDtTriggerActionCommandArgs(e, null, this));

            CDtWorkPaneScrollViewer viewer = this.WorkPaneScrollViewer;
            // Viewer events pass the scroll viewer, not the pane, as the last argument, so the
            // commands get the element that raised the event.
            viewer.SizeChanged += (sender, e) => this.execute(vm => vm.ViewerSizeChangedCommand, new CDtTriggerActionCommandArgs(e, null, viewer));
            viewer.ScrollChanged += (sender, e) => this.execute(vm => vm.ScrollChangedCommand, new CDtTriggerActionCommandArgs(e, null, viewer));
            viewer.PreviewMouseWheel += (sender, e) => this.execute(vm => vm.PreviewMouseWheelCommand, new CDtTriggerActionCommandArgs(e, null, viewer));
            viewer.PreviewMouseMove += (sender, e) => this.execute(vm => vm.PreviewMouseMoveCommand, new CDtTriggerActionCommandArgs(e, null, viewer));
            viewer.PreviewMouseLeftButtonDown += (sender, e) => this.execute(vm => vm.PreviewMouseLeftButtonDownCommand, new CDtTriggerActionCommandArgs(e, null, viewer));
            viewer.PreviewMouseLeftButtonUp += (sender, e) => this.execute(vm => vm.PreviewMouseLeftButtonUpCommand, new CDtTriggerActionCommandArgs(e, null, viewer));
            viewer.MouseLeave += (sender, e) => this.execute(vm => vm.MouseLeaveCommand, new CDtTriggerActionCommandArgs(e, null, viewer));
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 原稿作業ウィンドウのビューモデル (ビューのデータコンテキスト)
        /// </summary>
        internal CDtManuscriptWorkPaneViewModel WorkPaneCommonBaseViewModel
        {
            get
            {
                return this.m_workPaneCommonBaseViewModel;
            }
            set
            {
                this.m_workPaneCommonBaseViewModel = value;
                // Setting DataContext here keeps the XAML bindings pointed at the same object that
                // execute sends commands to.
                this.DataContext = value;
            }
        }

        #endregion

        #region 内部メソッド

        /// <summary>
        /// ビューモデルのコマンドを、実行できる場合に実行する
        /// </summary>
        /// <param name="i_getCommand">コマンドの取得</param>
        /// <param name="i_parameter">パラメータ</param>
        private void execute(Func<CDtManuscriptWorkPaneViewModel, ICommand> i_getCommand, object i_parameter)
        {
            // Events that arrive while no view model is set are ignored.
            CDtManuscriptWorkPaneViewModel viewModel = this.m_workPaneCommonBaseViewModel;
            if (viewModel == null)
            {
                return;
            }

            ICommand command = i_getCommand(viewModel);
            // A null command, or one whose CanExecute returns false for this argument, is skipped
            // with no error.
            if (command != null && command.CanExecute(i_parameter))
            {
                command.Execute(i_parameter);
            }
        }

        #endregion
    }
}
