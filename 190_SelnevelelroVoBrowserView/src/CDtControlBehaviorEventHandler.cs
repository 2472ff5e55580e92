/*
 * Static event handlers that controls attach to turn WPF input and focus events into ICommand
 * calls, reading each command from CDtControlBehavior attached properties. Double-click and
 * right-click are forwarded only after hit checks on CDtCommonListView or CDtCommonTreeView rule
 * out clicks on rename edit boxes, column headers and scroll bars. Right-click and context-menu
 * key presses pass a CDtContextData that records the trigger and what lay under the pointer. The
 * right-button flag is one static field shared by every control using these handlers:
 * PreviewMouseRightButtonDown sets it, MouseLeave clears it, and MouseRightButtonUp reads it.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.View
{
    public static class CDtControlBehaviorEventHandler
    {
        /// <summary>
        /// Runs the control's DoubleClickCommand only when the double-click lands on content: a
        /// list view outside its headers and scroll bars, or a TreeViewItem in a tree view. A
        /// sender that is neither a list view nor a tree view leaves isProcExecute false, so
        /// nothing runs and the event keeps routing.
        /// </summary>
        public static void ElementDoubleClickEventHandler(object i_sender, MouseButtonEventArgs i_e)
        {
            Control target = i_sender as Control;
            if (target != null && i_e != null)
            {
                bool isProcExecute = false;
                CDtCommonListView commonListView = target as CDtCommonListView;
                CDtCommonTreeView commonTreeView = target as CDtCommonTreeView;
                if (commonListView != null)
                {
                    // In multiple or extended selection mode, a double-click whose mouse-down hit
                    // no item (MouseDownTargetItem is null) is dropped. The header and scroll-bar
                    // checks further down run only in single selection mode.
                    if (commonListView.SelectionMode != SelectionMode.Single && commonListView.Data.MouseDownTargetItem == null)
                    {
                        return;
                    }
                    // When exactly one item is selected, a double-click inside that item's edit
                    // box during a rename is left to the text box and does not fire the command.
                    if (commonListView.SelectedItems.Count == 1)
                    {
                        CDtEditBox selectedItemEditBox = CDtCommonListUtility.GetEditBox(commonListView, commonListView.SelectedItems[0]);
                        // 리네이밍 텍스트박스를 더블클릭한 경우
                        if (selectedItemEditBox != null && selectedItemEditBox.IsInEditMode && selectedItemEditBox.IsMouseOver)
                        {
                            return;
                        }
                    }
                    // These hit tests run in order, and any match ends the handler without marking
                    // the event handled.
                    if (commonListView.SelectionMode == SelectionMode.Single)
                    {
                        if (CDtViewCheckUtility.IsMouseOverGridViewColumnHeader(i_e, commonListView)                          // 属性リスト・ヘッダーをダブルクリックした場合
                            || CDtViewCheckUtility.IsMouseOverCrossingScrollBar(i_e, commonListView)                          // スクロールバーの角をダブルクリックした場合
                            || CDtViewCheckUtility.IsMouseOverScrollbar(commonListView))                                      // スクロールバーをダブルクリックした場合
                        {
                            return;
                        }
                    }
                    isProcExecute = true;                                                                           // 上記の条件にかかり無い場合は実行
                }
                else if (commonTreeView != null)
                {
                    // 名称変更中だったら処理しない
                    if (commonTreeView.SelectedItem != null)
                    {
                        // The selected node's edit box is checked the same way as in the list
                        // view, so a double-click inside an active rename box does not trigger the
                        // command.
                        CDtEditBox isEditMode = commonTreeView.GetSelectedItemEditBox();

                        if (isEditMode != null && isEditMode.IsInEditMode && isEditMode.IsMouseOver)
                        {
                            return;
                        }
                    }

                    if (CDtViewCheckUtility.IsMouseOverCrossingScrollBar(i_e, commonTreeView)      // スクロールバーの角をダブルクリックした場合
                        || CDtViewCheckUtility.IsMouseOverScrollbar(commonTreeView))              // スクロールバーをダブルクリックした場合
                    {
                        return;
                    }
                    // TreeView内のTreeViewItemがダブルクリックされたか
                    if (CDtViewGetUtility.GetTreeViewItem(commonTreeView, i_e.GetPosition(commonTreeView)) == null)
                    {
                        // A double-click on tree area that holds no node ends here, because the
                        // hit test at the pointer position found no TreeViewItem.
                        return;
                    }
                    isProcExecute = true;
                }

                if (isProcExecute)
                { 
                ICommand command = CDtControlBehavior.GetDoubleClickCommand(target);
                // The command receives a two-element array: element 0 is the
                // DoubleClickCommandParameter value and element 1 is the MouseButtonEventArgs, so
                // the command can also read the click itself.
                object[] parameter = { CDtControlBehavior.GetDoubleClickCommandParameter(target), i_e };
                if (command != null && command.CanExecute(parameter))
                {
                    command.Execute(parameter);
                }
                
                // Handled is set as soon as the hit checks pass, even when no command is attached
                // or CanExecute returned false, so parent elements never receive this
                // double-click.
                i_e.Handled = true;             // ダブルクリックが実行されたらイベントは止める
                }
            }
        }

        /// <summary>
        /// Runs KeyDownCommand only for the Return key. The parameter is read twice, once for
        /// CanExecute and once for Execute, and Handled is set only after the command has actually
        /// run, so other keys and rejected Return presses keep routing.
        /// </summary>
        public static void ElementKeyDownEventHandler(object i_sender, KeyEventArgs i_e)
        {
            Control target = i_sender as Control;
            if (target != null)
            {
                ICommand command = CDtControlBehavior.GetKeyDownCommand(target);
                if (i_e != null && i_e.Key == Key.Return
                    && command != null
                    && command.CanExecute(CDtControlBehavior.GetKeyDownCommandParameter(target)))
                {
                    command.Execute(CDtControlBehavior.GetKeyDownCommandParameter(target));
                    i_e.Handled = true;
                }
            }

            return;
        }

        /// <summary>
        /// Forwards keyboard focus arrival to GotKeyboardFocusCommand with its attached parameter;
        /// the event is never marked handled.
        /// </summary>
        public static void ElementGotKeyboardFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs i_e)
        {
            Control target = i_sender as Control;
            if (target != null)
            {
                ICommand command = CDtControlBehavior.GetGotKeyboardFocusCommand(target);
                if (command != null && command.CanExecute(CDtControlBehavior.GetGotKeyboardFocusCommandParameter(target)))
                {
                    command.Execute(CDtControlBehavior.GetGotKeyboardFocusCommandParameter(target));
                }
            }
        }

        /// <summary>
        /// Mirror of the handler above for keyboard focus loss, using LostKeyboardFocusCommand and
        /// its parameter.
        /// </summary>
        public static void ElementLostKeyboardFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs i_e)
        {
            Control target = i_sender as Control;
            if (target != null)
            {
                ICommand command = CDtControlBehavior.GetLostKeyboardFocusCommand(target);
                if (command != null && command.CanExecute(CDtControlBehavior.GetLostKeyboardFocusCommandParameter(target)))
                {
                    command.Execute(CDtControlBehavior.GetLostKeyboardFocusCommandParameter(target));
                }
            }
        }

        /// <summary>
        /// Copies logical focus into the ObservedIsFocused attached property: true here and false
        /// in ElementLostFocusEventHandler, so bindings on that property follow the focus state.
        /// </summary>
        public static void ElementGotFocusEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            CDtControlBehavior.SetObservedIsFocused(i_sender as DependencyObject, true);
        }

        public static void ElementLostFocusEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            CDtControlBehavior.SetObservedIsFocused(i_sender as DependencyObject, false);
        }

        /// <summary>
        /// メニュー表示中のキーイベントハンドラ
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_e"></param>
        public static void ControlKeyDownEventHandler(object i_sender, System.Windows.Input.KeyEventArgs i_e)
        {
            Control target = i_sender as Control;
            if(target != null)
            {
                // Only key presses for which IsKeyboardArgsContextMenuOpen reports true are
                // processed; all others return without logging.
                if (CDtViewCheckUtility.IsKeyboardArgsContextMenuOpen(i_e))
                {
                    bool isEventProcess = false;
                    try
                    {
                        // ロギング
                        CDtDefines.Logger.LogLocalFunctionStart("CDtControlBehaviorEventHandler." + CIwLogger.GetMethodName("ControlKeyDownEventHandler"));
                        // CanExecute is called with null, while Execute receives a CDtContextData
                        // marked as keyboard-triggered.
                        ICommand command = CDtControlBehavior.GetContextMenuCommand(target);
                        // メニュー表示コマンドが存在する場合は表示する
                        if (command!= null && command.CanExecute(null))
                        {
                            DtMouseOverItemType mouseOverType = DtMouseOverItemType.None;

                            CDtCommonListView commonListView = target as CDtCommonListView;
                            CDtCommonTreeView commonTreeView = target as CDtCommonTreeView;

                            if (commonListView != null)
                            {
                                // On the keyboard path a list view always reports None as the item
                                // type.
                                CDtContextData aInfo = new CDtContextData(DtContextTriggerType.Key, mouseOverType);
                                command.Execute(aInfo);
                                isEventProcess = true;
                            }
                            else if (commonTreeView != null)
                            {
                                // On the keyboard path a tree view reports TreeViewItem as the
                                // target only when a node is selected; the pointer position is not
                                // tested.
                                if (commonTreeView.SelectedItem != null)
                                {
                                    mouseOverType = DtMouseOverItemType.TreeViewItem;
                                }
                                CDtContextData aInfo = new CDtContextData(DtContextTriggerType.Key, mouseOverType);
                                command.Execute(aInfo);
                                isEventProcess = true;
                            }
                        }
                    }
                    finally
                    {
                        // The finally block logs the end of the function with the result flag even
                        // when Execute throws. This handler never marks the key event handled.
                        CDtDefines.Logger.LogLocalFunctionEnd("CDtControlBehaviorEventHandler." + CIwLogger.GetMethodName("ControlKeyDownEventHandler"), "result = {0}", isEventProcess);
                    }
                }
            }
        }      

        /// <summary>
        /// メニュー表示中の右クリック表示判定用フラグオフ
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_e"></param>
        public static void ControlMouseLeaveEventHandler(object i_sender, MouseEventArgs i_e)
        {
            // Clearing the shared flag here lets the next right-button-up classify an empty list
            // area as ListView, unless another right-button press sets the flag again first.
            s_isMouseRightButtonDown = false;
        }

        /// <summary>
        /// メニュー表示中の右クリック表示判定用フラグオン
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_e"></param>
        public static void ControlPreviewMouseRightButtonDownEventHandler(object i_sender, MouseButtonEventArgs i_e)
        {
            s_isMouseRightButtonDown = true;
        }

        /// <summary>
        /// 右クリック
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_e"></param>
        public static void ControlMouseRightButtonUpEventHandler(object i_sender, MouseEventArgs i_e)
        {
            // mouseOverType starts as None and keeps that value when no branch matches. For
            // example, a right-click on a list item leaves it at None and still runs the menu
            // command.
            bool isEventProcess = false;
            DtMouseOverItemType mouseOverType = DtMouseOverItemType.None;
            try
            {
                // ロギング
                CDtDefines.Logger.LogLocalFunctionStart("CDtControlBehaviorEventHandler." + CIwLogger.GetMethodName("ControlMouseRightButtonUpEventHandler"));
                Control target = i_sender as Control;
                if (target != null && i_e != null)
                {
                    ICommand command = CDtControlBehavior.GetContextMenuCommand(target);

                    // メニュー表示コマンドが存在する場合は表示する
                    if (command != null && command.CanExecute(null))
                    {
                        CDtCommonListView commonListView = target as CDtCommonListView;
                        CDtCommonTreeView commonTreeView = target as CDtCommonTreeView;
                        if (commonListView != null)
                        {
                            // Renaming is checked first and across the whole window, so a rename
                            // in progress anywhere in the window overrides every pointer-based
                            // classification.
                            if (CDtViewCheckUtility.CheckRenaming(Window.GetWindow(target)))
                            {
                                mouseOverType = DtMouseOverItemType.RenamingEditBox;
                            }
                            // 選曲リスト表示部分で、
                            else if (CDtMouseSelectionHelper.JudgeIsMouseCaptured(commonListView))                   // マウスキャプチャを行っている場合はマウスキャプチャ解除を行う
                            {
                                // While the list holds mouse capture, a release outside the list
                                // reports SelectionListMouseCaptured, releases capture on the
                                // ScrollContentPresenter and marks the event handled. A release
                                // inside the list leaves the type at None, and the command still
                                // runs.
                                if (!CDtViewCheckUtility.IsMouseOverListView(i_e, commonListView))                  // 選曲リスト外で
                                {
                                    mouseOverType = DtMouseOverItemType.SelectionListMouseCaptured;
                                    ScrollContentPresenter scrollPresenter = CDtViewGetUtility.GetScrollContentPresenter(commonListView);
                                    if (scrollPresenter != null)
                                    {
                                        scrollPresenter.ReleaseMouseCapture();
                                    }
                                    i_e.Handled = true;
                                }
                            }
                            else if (CDtViewCheckUtility.IsMouseOverGridViewColumnHeader(i_e, commonListView))      // 属性ヘッダーで右クリックされた場合
                            {
                                mouseOverType = DtMouseOverItemType.GridViewColumnHeader;
                            }
                            else if (CDtViewCheckUtility.IsMouseOverCrossingScrollBar(i_e, commonListView))         // スクロールバーの角をで右クリックされた場合
                            {
                                // The scroll-bar corner and the scroll bar itself both map to
                                // Scrollbar.
                                mouseOverType = DtMouseOverItemType.Scrollbar;
                            }
                            else if (CDtViewCheckUtility.IsMouseOverScrollbar(commonListView))                      // スクロールバーで右クリックされた場合
                            {
                                mouseOverType = DtMouseOverItemType.Scrollbar;
                            }
                            else if (!s_isMouseRightButtonDown && !CDtViewCheckUtility.IsMouseOverListViewItem(i_e, commonListView))                 // AddClickされたときはスキップ
                            {
                                // ListView, the empty-area case, is reported only when the shared
                                // flag is false and the pointer is not over an item. When the flag
                                // is set, the type stays None.
                                mouseOverType = DtMouseOverItemType.ListView;
                            }

                            // Every list-view branch reaches this point, so the command runs once
                            // for each right-button-up, whatever the classification.
                            CDtContextData aInfo = new CDtContextData(DtContextTriggerType.Mouse, mouseOverType);
                            command.Execute(aInfo);
                            isEventProcess = true;
                        }
                        else if (commonTreeView != null)
                        {
                            // The tree-view test is static and uses only the event args; a miss
                            // reports None.
                            if (CDtCommonTreeView.IsMouseOverTreeViewItem(i_e))
                            {
                                mouseOverType = DtMouseOverItemType.TreeViewItem;
                            }
                            CDtContextData aInfo = new CDtContextData(DtContextTriggerType.Mouse, mouseOverType);
                            command.Execute(aInfo);
                            isEventProcess = true;
                        }
                    }
                }
            }
            finally
            {
                // Both the result flag and the chosen type are logged, even when an exception
                // escapes.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtControlBehaviorEventHandler." + CIwLogger.GetMethodName("ControlMouseRightButtonUpEventHandler"), "result = {0}, mouseOverType = {1}", isEventProcess, mouseOverType);
            }
        }

        /// <summary>
        /// A single flag shared by all controls using these handlers, not one per control.
        /// PreviewMouseRightButtonDown sets it, and only MouseLeave clears it.
        /// </summary>
        private static bool s_isMouseRightButtonDown = false;

    }
}
