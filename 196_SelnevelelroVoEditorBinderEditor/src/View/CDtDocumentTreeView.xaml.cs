/*
 * Code-behind for the document tree pane that forwards view events to commands of
 * CDtDocumentTreeViewModel rather than acting on them itself. When the data context becomes that
 * view model, the view hands it a command that scrolls the tree to an item. The other handlers
 * fetch the current view model from DataContext when the event fires and do nothing if it is
 * another type. Menu opening, chapter name visibility and the chapter rename (F2) command all go
 * through view model commands; the rename command receives the Ctrl key state as a string.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.View
{
    /// <summary>
    /// 文書ツリーのナビゲーションペイン。文書・章・ページのツリー (CustomControl.CDtDocumentTreeView) を CDtDocumentTreeViewModel に結び付ける。
    /// </summary>
    public partial class CDtDocumentTreeView : UserControl
    {
        /// <summary>
        /// インスタンスを初期化します。（DataContext はバインダー編集モードが設定する）
        /// </summary>
        public CDtDocumentTreeView()
        {
            this.InitializeComponent();
            // Subscribing in the constructor means a view model assigned after construction is
            // still picked up.
            this.DataContextChanged += dataContextChangedEventHandler;
        }

        #region イベントハンドラ

        /// <summary>
        /// DataContext変更イベントハンドラ。ビューモデルがツリーの項目を表示領域へスクロールさせるコマンドを渡す。
        /// </summary>
        /// <param name="i_sender">このビュー</param>
        /// <param name="i_args">イベント引数</param>
        private void dataContextChangedEventHandler(object i_sender, DependencyPropertyChangedEventArgs i_args)
        {
            // NewValue is null or another type when the context is cleared or replaced. In that
            // case nothing is handed over, and the previous view model keeps the command it was
            // given.
            CDtDocumentTreeViewModel viewModel = i_args.NewValue as CDtDocumentTreeViewModel;
            if (viewModel != null)
            {
                // The command wraps the tree's ScrollIntoView, so the view model can scroll to an
                // item without holding the control.
                viewModel.BringIntoViewCommand = new CDtIntegrateRelayCommand(this.DocumentTree.ScrollIntoView, false);
            }
        }

        /// <summary>
        /// ツリーのキーボードフォーカス取得イベントハンドラ。ビューモデルにこのビューのナビゲーションタブを渡す。
        /// </summary>
        /// <param name="i_sender">ツリー</param>
        /// <param name="i_args">イベント引数</param>
        private void documentTreeGotKeyboardFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs i_args)
        {
            CDtDocumentTreeViewModel viewModel = this.DataContext as CDtDocumentTreeViewModel;
            if (viewModel != null)
            {
                // The focus event arguments, the hosting TabItem (null when the parent is not a
                // TabItem) and the tree element are bundled into one argument for the command.
                CDtTriggerActionBase.ExecuteCommand(viewModel.GotKeyboardFocusCommand,
                    new CDtTriggerActionCommandArgs(i_args, this.Parent as TabItem, i_sender as FrameworkElement));
            }
        }

        /// <summary>
        /// 章名の表示状態変更イベントハンドラ (IsVisibleChanged はルーティングイベントではないため、トリガーでなくここで渡す)。
        /// </summary>
        /// <param name="i_sender">章名の CDtEditableTextBlock</param>
        /// <param name="i_args">イベント引数</param>
        private void chapterNameIsVisibleChangedEventHandler(object i_sender, DependencyPropertyChangedEventArgs i_args)
        {
            CDtDocumentTreeViewModel viewModel = this.DataContext as CDtDocumentTreeViewModel;
            // CanExecute is checked with the same sender that is then passed to Execute.
            if ((viewModel != null) && viewModel.ChapterVisibleChangedCommand.CanExecute(i_sender))
            {
                viewModel.ChapterVisibleChangedCommand.Execute(i_sender);
            }
        }

        /// <summary>
        /// コンテキストメニュー・サブメニューの表示イベントハンドラ。Tag のコマンドをメニュー自身を引数に実行する。
        /// </summary>
        /// <param name="i_sender">ContextMenu または MenuItem</param>
        /// <param name="i_args">イベント引数</param>
        private void menuOpenedEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            FrameworkElement menu = i_sender as FrameworkElement;
            // A menu whose Tag holds no ICommand is ignored.
            ICommand command = (menu != null) ? menu.Tag as ICommand : null;
            // Opened events also bubble up from nested submenus. Comparing OriginalSource with the
            // sender runs the command only for the menu that itself opened.
            if ((i_args.OriginalSource == i_sender) && (command != null) && command.CanExecute(menu))
            {
                command.Execute(menu);
            }
        }

        /// <summary>
        /// 章名変更 (F2) の実行可否。Ctrl キーの押下状態を文字列でビューモデルのコマンドへ渡す。
        /// </summary>
        /// <param name="i_sender">このビュー</param>
        /// <param name="i_args">イベント引数</param>
        private void beginRenameChapterCanExecuteEventHandler(object i_sender, CanExecuteRoutedEventArgs i_args)
        {
            CDtDocumentTreeViewModel viewModel = this.DataContext as CDtDocumentTreeViewModel;
            // Without a view model the F2 command reports that it cannot execute.
            i_args.CanExecute = (viewModel != null) && viewModel.BeginRenameChapterCommand.CanExecute(getControlKeyState());
            // Marking the query handled stops it from bubbling to outer command bindings.
            i_args.Handled = true;
        }

        /// <summary>
        /// 章名変更 (F2) の実行。
        /// </summary>
        /// <param name="i_sender">このビュー</param>
        /// <param name="i_args">イベント引数</param>
        private void beginRenameChapterExecutedEventHandler(object i_sender, ExecutedRoutedEventArgs i_args)
        {
            CDtDocumentTreeViewModel viewModel = this.DataContext as CDtDocumentTreeViewModel;
            if (viewModel != null)
            {
                // The Ctrl state is read again at execution time, so it reflects the keyboard at
                // that moment, not at the CanExecute query.
                viewModel.BeginRenameChapterCommand.Execute(getControlKeyState());
            }
            i_args.Handled = true;
        }

        #endregion

        /// <summary>
        /// Ctrl キーの押下状態 ("True" / "False")
        /// </summary>
        /// <returns>押下状態の文字列</returns>
        private static string getControlKeyState()
        {
            // bool.ToString gives exactly "True" or "False" whatever the culture. Only the Control
            // bit is tested, so Ctrl held together with other modifiers still counts as pressed.
            return ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control).ToString();
        }
    }
}
