using System;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Command;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.View
{
    /// <summary>
    /// バリアブルの編集モードの作業ペインです (ページ上のフィールドを表示する)。
    /// </summary>
    /// <remarks>
    /// CDtVariableEditingMode creates it on request and sets CDtWorkPaneViewModel as its
    /// DataContext. The ribbon's align and order buttons raise the routed commands of
    /// CDtCommands; while the focus is in the pane (on a field) they are handed to the view
    /// model's commands here.
    /// </remarks>
    public partial class CDtWorkPane : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtWorkPane()
        {
            InitializeComponent();

            addCommandBinding(CDtCommands.FieldAlignCmd, vm => vm.FieldAlignCommand);
            addCommandBinding(CDtCommands.GoOrderMostFrontFieldCmd, vm => vm.GoOrderMostFrontFieldCommand);
            addCommandBinding(CDtCommands.GoOrderMostBackFieldCmd, vm => vm.GoOrderMostBackFieldCommand);
            addCommandBinding(CDtCommands.GoOrderFrontFieldCmd, vm => vm.GoOrderFrontFieldCommand);
            addCommandBinding(CDtCommands.GoOrderBackFieldCmd, vm => vm.GoOrderBackFieldCommand);
        }

        /// <summary>
        /// ルーティングコマンドを作業ペインのビューモデルのコマンドに結び付けます。
        /// </summary>
        /// <param name="i_routedCommand">ルーティングコマンド</param>
        /// <param name="i_getCommand">ビューモデルのコマンドの取得</param>
        private void addCommandBinding(RoutedCommand i_routedCommand, Func<CDtWorkPaneViewModel, ICommand> i_getCommand)
        {
            this.CommandBindings.Add(new CommandBinding(
                i_routedCommand,
                (sender, e) =>
                {
                    ICommand command = getCommand(i_getCommand);
                    if (command != null && command.CanExecute(e.Parameter))
                    {
                        command.Execute(e.Parameter);
                    }
                    e.Handled = true;
                },
                (sender, e) =>
                {
                    ICommand command = getCommand(i_getCommand);
                    e.CanExecute = (command != null) && command.CanExecute(e.Parameter);
                    e.Handled = true;
                }));
        }

        /// <summary>
        /// データコンテキストのビューモデルのコマンドを取得します。
        /// </summary>
        /// <param name="i_getCommand">ビューモデルのコマンドの取得</param>
        /// <returns>コマンド (ビューモデルがない場合は null)</returns>
        private ICommand getCommand(Func<CDtWorkPaneViewModel, ICommand> i_getCommand)
        {
            CDtWorkPaneViewModel viewModel = this.DataContext as CDtWorkPaneViewModel;
            return (viewModel != null) ? i_getCommand(viewModel) : null;
        }
    }
}
