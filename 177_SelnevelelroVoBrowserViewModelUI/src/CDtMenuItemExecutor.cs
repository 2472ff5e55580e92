/*
 * Routes WPF menu and ribbon commands for a browser window. Each handler turns the routed
 * command's Name into a DtCommandId. It then either drives a pane view model directly (file list,
 * easy search bar, property pane, selected navigation node) or passes the id and parameter to the
 * owner's CommandPublisher. Both handlers read the panes through the owner view model on every
 * call, so a pane that is absent at one call and present at the next is handled by the null checks
 * each time. The only state is the owner view model given to the constructor.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Security;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// 【クラス説明】
    /// メニュー項目のハンドリングを行うクラスです。
    /// </summary>
    public class CDtMenuItemExecutor
    {
        /// <summary>
        /// Owner view model. Every pane and the CommandPublisher are reached through it at call
        /// time and never cached here.
        /// </summary>
        private IDtBrowserInnerViewModel m_browserViewModel;
        public CDtMenuItemExecutor(CDtWindowViewModelBase i_base)
        {
            // When i_base is null, the result of ValidateArgument replaces it before it is stored.
            if (i_base == null) { i_base = CDtBrowserUtility.ValidateArgument<CDtWindowViewModelBase>(i_base, "i_agent"); }
            m_browserViewModel = i_base;
        }

        /// <summary>
        /// 処理対象メニューを実行する処理です。
        /// </summary>
        /// <param name="i_sender">イベント発行元</param>
        /// <param name="i_e">イベント</param>
        [SecurityCritical]
        public void MenuExecutedHandler(object i_sender, ExecutedRoutedEventArgs i_e)
        {
            if (i_e == null) { i_e = CDtBrowserUtility.ValidateArgument<ExecutedRoutedEventArgs>(i_e, "i_e"); }
            // The command must be a RoutedCommand (RoutedUICommand included) whose Name spells a
            // DtCommandId member exactly. Enum.Parse is case-sensitive here and throws
            // ArgumentException for an unknown name, and any other command type makes the as-cast
            // yield null.
            string name = (i_e.Command as RoutedCommand).Name;
            DtCommandId commandId = (DtCommandId)Enum.Parse(typeof(DtCommandId), name);
            // Cases that end in return are handled by a pane and never reach CommandPublisher.
            // RenameStart breaks out to it, and every other id goes straight to it.
            switch (commandId)
            {
                // The three file list cases pass the event parameter unchanged to the matching
                // file list command, without asking that command's CanExecute first. With no file
                // list pane the request is dropped, and MenuCanExecutedHandler already reports
                // these ids disabled in that case.
                case DtCommandId.EditMenuSelectAll:
                    if (m_browserViewModel.FileListViewModel != null)
                    {
                        m_browserViewModel.FileListViewModel.SelectAllCommand.Execute(i_e.Parameter);
                    }
                    return;

                case DtCommandId.ContentShowNextFocus:
                    if (m_browserViewModel.FileListViewModel != null)
                    {
                        m_browserViewModel.FileListViewModel.SelectNextCommand.Execute(i_e.Parameter);
                    }
                    return;

                case DtCommandId.ContentShowPreviousFocus:
                    if (m_browserViewModel.FileListViewModel != null)
                    {
                        m_browserViewModel.FileListViewModel.SelectPreviousCommand.Execute(i_e.Parameter);
                    }
                    return;

                case DtCommandId.NavigationFocusEasySearch:
                    if (m_browserViewModel.EasySearchBarViewModel != null)
                    {
                        m_browserViewModel.EasySearchBarViewModel.EasySearchFocusCommand.Execute(i_e.Parameter);
                    }
                    return;

                // Unlike the file list cases, the event parameter is ignored: both CanExecute and
                // Execute receive null.
                case DtCommandId.PropertyEdit:
                    //IsCanExecute cannot be determined for ビューワ 
                    if (m_browserViewModel.PropertyPaneViewModel != null 
                        && m_browserViewModel.PropertyPaneViewModel.PropertyEditCommand.CanExecute(null))
                    {
                        m_browserViewModel.PropertyPaneViewModel.PropertyEditCommand.Execute(null);
                    }
                    return;

                // Tri-state toggle: null and true both become false, and only false becomes true.
                // So a partially checked node (IsChecked null) ends unchecked, not checked.
                case DtCommandId.NavigationToggleCheckBox:
                    //NavigationのCheckedをToggleします
                    CDtTreeItemViewModel viewModel = m_browserViewModel.Status.SelectedNavigationNode;
                    if (viewModel != null)
                    {
                        bool isCheckedTmp = false;
                        if (viewModel.IsChecked != null)
                        {
                            if (!viewModel.IsChecked.Value) { isCheckedTmp = true; }
                        }
                        viewModel.IsChecked = isCheckedTmp;
                    }
                    return;

                // Only the combination blocks the rename. F2 pressed without the left button held
                // falls through to the CommandPublisher check below, and the key and button states
                // are read at the moment the event is handled.
                case DtCommandId.RenameStart:
                    if (Mouse.LeftButton == MouseButtonState.Pressed
                     && (Keyboard.GetKeyStates(Key.F2) & KeyStates.Down) == KeyStates.Down)
                    {
                        //マウス左ボタン押下中かつF2を押下された場合はキー長押しと判断し処理を行わない
                        return;
                    }
                    break;
            }
            // Ids not handled above, RenameStart included, still run only if
            // CommandPublisher.CanExecute agrees for this parameter.
            if (m_browserViewModel.CommandPublisher.CanExecute(commandId, i_e.Parameter))
            {
                m_browserViewModel.CommandPublisher.Execute(commandId, i_e.Parameter);
            }
        }

        /// <summary>
        /// 処理対象メニューが実行可能かどうかを判定する処理です。
        /// </summary>
        /// <param name="i_sender">イベント発行元</param>
        /// <param name="i_e">イベント</param>
        public void MenuCanExecutedHandler(object i_sender, CanExecuteRoutedEventArgs i_e)
        {
            // Same name-to-id conversion as MenuExecutedHandler, with the same need for a
            // RoutedCommand named after a DtCommandId member.
            if (i_e == null) { i_e = CDtBrowserUtility.ValidateArgument<CanExecuteRoutedEventArgs>(i_e, "i_e"); }
            string name = (i_e.Command as RoutedCommand).Name;
            DtCommandId commandId = (DtCommandId)Enum.Parse(typeof(DtCommandId), name);
            switch (commandId)
            {
                // Each file list id mirrors its command's CanExecute for the event parameter, and
                // a missing file list pane reports false.
                case DtCommandId.EditMenuSelectAll:
                    if (m_browserViewModel.FileListViewModel != null)
                    {
                        i_e.CanExecute = m_browserViewModel.FileListViewModel.SelectAllCommand.CanExecute(i_e.Parameter);
                        return;
                    }
                    i_e.CanExecute = false;
                    return;

                case DtCommandId.ContentShowNextFocus:
                    if (m_browserViewModel.FileListViewModel != null)
                    {
                        i_e.CanExecute = m_browserViewModel.FileListViewModel.SelectNextCommand.CanExecute(i_e.Parameter);
                        return;
                    }
                    i_e.CanExecute = false;
                    return;

                case DtCommandId.ContentShowPreviousFocus:
                    if (m_browserViewModel.FileListViewModel != null)
                    {
                        i_e.CanExecute = m_browserViewModel.FileListViewModel.SelectPreviousCommand.CanExecute(i_e.Parameter);
                        return;
                    }
                    i_e.CanExecute = false;
                    return;

                // These two ids are always enabled. For NavigationFocusEasySearch this holds even
                // with no easy search bar, where the executed handler then does nothing.
                // NavigationTvToolbarModeOverall has no case there and is carried out through
                // CommandPublisher.
                case DtCommandId.NavigationFocusEasySearch:
                case DtCommandId.NavigationTvToolbarModeOverall:
                    i_e.CanExecute = true;
                    return;
                // Enabled exactly when a navigation node is selected, matching the null check in
                // the executed handler's toggle.
                case DtCommandId.NavigationToggleCheckBox:
                    if (m_browserViewModel.Status.SelectedNavigationNode != null)
                    {
                        i_e.CanExecute = true;
                        return;
                    }
                    i_e.CanExecute = false;
                    return;
            }
            // PropertyEdit and RenameStart have no case here, so their enabled state comes from
            // CommandPublisher.
            i_e.CanExecute = m_browserViewModel.CommandPublisher.CanExecute(commandId, i_e.Parameter);
        }
    }
}
