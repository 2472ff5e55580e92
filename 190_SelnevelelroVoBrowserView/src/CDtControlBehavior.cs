/*
 * Attached properties that route WPF control events to commands and drive keyboard focus from
 * bound values. Four command properties (double-click, key-down, got and lost keyboard focus) each
 * attach one shared static handler from CDtControlBehaviorEventHandler when a command first
 * appears and detach it when the command is cleared. Each has a companion parameter property that
 * defaults to an empty string. IsFocused is a one-shot trigger: setting it true queues a focus
 * attempt at Render priority, and the queued action always sets it back to false. Observe attaches
 * focus handlers and seeds ObservedIsFocused, and ContextMenuCommand attaches four right-click and
 * keyboard handlers as one group.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Selnevel.elroVo.Browser.View
{
    public static class CDtControlBehavior
    {
        #region Control DoubleClick
        /// <summary>
        /// The handler is attached through the change callback, so the property must be set on a
        /// Control to have any effect; on other objects the value is only stored.
        /// </summary>
        public static readonly DependencyProperty DoubleClickCommandProperty
            = DependencyProperty.RegisterAttached("DoubleClickCommand"
            , typeof(ICommand)
            , typeof(CDtControlBehavior)
            , new PropertyMetadata(null
                , new PropertyChangedCallback(onDoubleClickCommandPropertyChanged))
                                                );
        public static ICommand GetDoubleClickCommand(DependencyObject i_lv)
        {
            return (i_lv != null) ? (ICommand)i_lv.GetValue(DoubleClickCommandProperty) : null;
        }
        
        public static void SetDoubleClickCommand(DependencyObject i_lv, ICommand i_value)
        {
            if (i_lv != null)
            {
                i_lv.SetValue(DoubleClickCommandProperty, i_value);
            }
        }

        /// <summary>
        /// Three cases matter. Null to command attaches the handler, and command to a different
        /// command returns early because the handler is already attached. Command to null detaches
        /// it.
        /// </summary>
        private static void onDoubleClickCommandPropertyChanged(DependencyObject i_dep, DependencyPropertyChangedEventArgs i_e)
        {
            if ((i_dep is Control element) == false)
            {
                return;
            }

            //already set so return
            if (i_e.OldValue is ICommand && i_e.NewValue is ICommand)
            {
                return;
            }
            
            if ((ICommand)i_e.NewValue != null)
            {
                // The handler is a static method, so every subscription is the same shared
                // delegate regardless of which control or command is involved.
                element.MouseDoubleClick += new MouseButtonEventHandler(CDtControlBehaviorEventHandler.ElementDoubleClickEventHandler);
            }
            else
            {
                // Delegates to the same static method compare equal, so a freshly created delegate
                // still removes the one added earlier.
                element.MouseDoubleClick -= new MouseButtonEventHandler(CDtControlBehaviorEventHandler.ElementDoubleClickEventHandler);
            }
        }

        /// <summary>
        /// The default is an empty string rather than null, so reading the parameter on a control
        /// where it was never set yields "".
        /// </summary>
        public static readonly DependencyProperty DoubleClickCommandParameterProperty
            = DependencyProperty.RegisterAttached("DoubleClickCommandParameter"
            , typeof(object)
            , typeof(CDtControlBehavior)
            , new PropertyMetadata("")
                                            );

        public static object GetDoubleClickCommandParameter(DependencyObject i_element)
        {
            return (i_element != null) ? i_element.GetValue(DoubleClickCommandParameterProperty) : null;
        }

        public static void SetDoubleClickCommandParameter(DependencyObject i_element, object i_value)
        {
            if (i_element != null)
            {
                i_element.SetValue(DoubleClickCommandParameterProperty, i_value);
            }
        }
        #endregion
        #region Control KeyDown
        /// <summary>
        /// Same attach and detach rules as DoubleClickCommand, applied to the routed KeyDown event.
        /// </summary>
        public static readonly DependencyProperty KeyDownCommandProperty
            = DependencyProperty.RegisterAttached("KeyDownCommand"
            , typeof(ICommand)
            , typeof(CDtControlBehavior)
            , new PropertyMetadata(null
                , new PropertyChangedCallback(onKeyDownCommandPropertyChanged))
                                                );
        public static ICommand GetKeyDownCommand(DependencyObject i_lv)
        {
            return (i_lv != null) ? (ICommand)i_lv.GetValue(KeyDownCommandProperty) : null;
        }

        public static void SetKeyDownCommand(DependencyObject i_lv, ICommand i_value)
        {
            if (i_lv != null)
            {
                i_lv.SetValue(KeyDownCommandProperty, i_value);
            }
        }

        /// <summary>
        /// Old and new both commands means the handler is already attached; only a transition to or
        /// from null changes the subscription.
        /// </summary>
        private static void onKeyDownCommandPropertyChanged(DependencyObject i_dep, DependencyPropertyChangedEventArgs i_e)
        {
            if ((i_dep is Control element) == false)
            {
                return;
            }

            //already set so return
            if (i_e.OldValue is ICommand && i_e.NewValue is ICommand)
            {
                return;
            }
            
            if ((ICommand)i_e.NewValue != null)
            {
                // This KeyDown subscription is separate from the one ContextMenuCommand adds, so a
                // control with both properties gets both handlers.
                element.KeyDown += new KeyEventHandler(CDtControlBehaviorEventHandler.ElementKeyDownEventHandler);
            }
            else
            {
                element.KeyDown -= new KeyEventHandler(CDtControlBehaviorEventHandler.ElementKeyDownEventHandler);
            }
        }

        public static readonly DependencyProperty KeyDownCommandParameterProperty
            = DependencyProperty.RegisterAttached("KeyDownCommandParameter"
            , typeof(object)
            , typeof(CDtControlBehavior)
            , new PropertyMetadata("")
                                            );

        public static object GetKeyDownCommandParameter(DependencyObject i_element)
        {
            return (i_element != null) ? i_element.GetValue(KeyDownCommandParameterProperty) : null;
        }

        public static void SetKeyDownCommandParameter(DependencyObject i_element, object i_value)
        {
            if (i_element != null)
            {
                i_element.SetValue(KeyDownCommandParameterProperty, i_value);
            }
        }
        #endregion
        #region Control GotFocus
        /// <summary>
        /// Listens to GotKeyboardFocus, which the element receives when it or one of its
        /// descendants gains keyboard focus.
        /// </summary>
        public static readonly DependencyProperty GotKeyboardFocusCommandProperty
            = DependencyProperty.RegisterAttached("GotKeyboardFocusCommand"
            , typeof(ICommand)
            , typeof(CDtControlBehavior)
            , new PropertyMetadata(null
                , new PropertyChangedCallback(onGotKeyboardFocusCommandPropertyChanged))
                                                );

        public static ICommand GetGotKeyboardFocusCommand(DependencyObject i_lv)
        {
            return (i_lv != null) ? (ICommand)i_lv.GetValue(GotKeyboardFocusCommandProperty) : null;
        }

        public static void SetGotKeyboardFocusCommand(DependencyObject i_lv, ICommand i_value)
        {
            if (i_lv != null)
            {
                i_lv.SetValue(GotKeyboardFocusCommandProperty, i_value);
            }
        }

        /// <summary>
        /// Same transition rules as the other command properties: only null to command or command
        /// to null changes the subscription.
        /// </summary>
        private static void onGotKeyboardFocusCommandPropertyChanged(DependencyObject i_dep, DependencyPropertyChangedEventArgs i_e)
        {
            if ((i_dep is Control element) == false)
            {
                return;
            }

            //already set so return
            if (i_e.OldValue is ICommand && i_e.NewValue is ICommand)
            {
                return;
            }
            
            if ((ICommand)i_e.NewValue != null)
            {
                element.GotKeyboardFocus += new KeyboardFocusChangedEventHandler(CDtControlBehaviorEventHandler.ElementGotKeyboardFocusEventHandler);
            }
            else
            {
                element.GotKeyboardFocus -= new KeyboardFocusChangedEventHandler(CDtControlBehaviorEventHandler.ElementGotKeyboardFocusEventHandler);
            }
        }

        public static readonly DependencyProperty GotKeyboardFocusCommandParameterProperty
            = DependencyProperty.RegisterAttached("GotKeyboardFocusCommandParameter"
            , typeof(object)
            , typeof(CDtControlBehavior)
            , new PropertyMetadata("")
                                            );

        public static object GetGotKeyboardFocusCommandParameter(DependencyObject i_element)
        {
            return (i_element != null) ? i_element.GetValue(GotKeyboardFocusCommandParameterProperty) : null;
        }

        public static void SetGotKeyboardFocusCommandParameter(DependencyObject i_element, object i_value)
        {
            if (i_element != null)
            {
                i_element.SetValue(GotKeyboardFocusCommandParameterProperty, i_value);
            }
        }
        #endregion
        #region Control LostFocus
        /// <summary>
        /// Listens to LostKeyboardFocus with the same attach and detach rules as
        /// GotKeyboardFocusCommand.
        /// </summary>
        public static readonly DependencyProperty LostKeyboardFocusCommandProperty
            = DependencyProperty.RegisterAttached("LostKeyboardFocusCommand"
            , typeof(ICommand)
            , typeof(CDtControlBehavior)
            , new PropertyMetadata(null
                , new PropertyChangedCallback(onLostKeyboardFocusCommandPropertyChanged))
                                                );

        public static ICommand GetLostKeyboardFocusCommand(DependencyObject i_lv)
        {
            return (i_lv != null) ? (ICommand)i_lv.GetValue(LostKeyboardFocusCommandProperty) : null;
        }

        public static void SetLostKeyboardFocusCommand(DependencyObject i_lv, ICommand i_value)
        {
            if (i_lv != null)
            {
                i_lv.SetValue(LostKeyboardFocusCommandProperty, i_value);
            }
        }

        /// <summary>
        /// A non-Control target is ignored; replacing one command with another keeps the existing
        /// single subscription.
        /// </summary>
        private static void onLostKeyboardFocusCommandPropertyChanged(DependencyObject i_dep, DependencyPropertyChangedEventArgs i_e)
        {
            if ((i_dep is Control element) == false)
            {
                return;
            }

            //already set so return
            if (i_e.OldValue is ICommand && i_e.NewValue is ICommand)
            {
                return;
            }
            
            if ((ICommand)i_e.NewValue != null)
            {
                element.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(CDtControlBehaviorEventHandler.ElementLostKeyboardFocusEventHandler);
            }
            else
            {
                element.LostKeyboardFocus -= new KeyboardFocusChangedEventHandler(CDtControlBehaviorEventHandler.ElementLostKeyboardFocusEventHandler);
            }
        }

        public static readonly DependencyProperty LostKeyboardFocusCommandParameterProperty
            = DependencyProperty.RegisterAttached("LostKeyboardFocusCommandParameter"
            , typeof(object)
            , typeof(CDtControlBehavior)
            , new PropertyMetadata("")
                                            );

        public static object GetLostKeyboardFocusCommandParameter(DependencyObject i_element)
        {
            return (i_element != null) ? i_element.GetValue(LostKeyboardFocusCommandParameterProperty) : null;
        }

        public static void SetLostKeyboardFocusCommandParameter(DependencyObject i_element, object i_value)
        {
            if (i_element != null)
            {
                i_element.SetValue(LostKeyboardFocusCommandParameterProperty, i_value);
            }
        }
        #endregion

        #region Focused
        /// <summary>
        /// Acts as a trigger rather than as state: binding it to true requests focus, and the
        /// queued action resets it to false so the next true is again a change.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty
            = DependencyProperty.RegisterAttached("IsFocused"
            , typeof(bool)
            , typeof(CDtControlBehavior)
            , new UIPropertyMetadata(false
                , new PropertyChangedCallback(onIsFocusedPropertyChanged))
                                                );
        public static bool GetIsFocused(DependencyObject i_obj)
        {
            return (i_obj != null && (bool)i_obj.GetValue(IsFocusedProperty));
        }

        public static void SetIsFocused(DependencyObject i_obj, bool i_value)
        {
            if (i_obj != null)
            {
                i_obj.SetValue(IsFocusedProperty, i_value);
            }
        }
        /// <summary>
        /// Only a change to true does work; the reset to false made by the queued action passes
        /// through here and does nothing.
        /// </summary>
        private static void onIsFocusedPropertyChanged(DependencyObject i_dpObj, DependencyPropertyChangedEventArgs i_e)
        {
            if ((i_dpObj is UIElement element) == false)
            {
                return;
            }

            if ((bool)i_e.NewValue)
            {
                // A disabled element cannot take focus, so the request is dropped before any work
                // is queued.
                if(element.IsEnabled == false)
                {
                    return;
                }

                if (element.IsFocused ||
                    element.IsKeyboardFocusWithin)
                {// 通信Logを出力しない場合でも問題ないログとして出力
                    CDtDefines.Logger.LogComment((uint)Selnevel.elroVo.Common.UtilityInfo.LogLevel.COMMENT_15,
                        "onIsFocusedPropertyChanged:{0}", element);
                }

                // Collapsed or hidden elements are skipped for the same reason; visibility is
                // checked now, while focusability is checked later inside the queued action.
                if (element.Visibility != Visibility.Visible)
                {
                    return;
                }

                // Captures the element so the decision runs after layout; by then templates and
                // item containers are more likely to exist.
                Action setFocus = () =>
                {
                    try
                    {
                        // Focusable elements get direct focus with special cases. A non-focusable
                        // element is either a DateTime search box, whose calendar text box is
                        // focused instead, or falls through to the next element in tab order.
                        if (element.Focusable)
                        {
                            if (element is System.Windows.Controls.ListView)
                            {
                                if (isKeyboardFocusWithinNavigationTabControl(element))
                                {// Navigation画面のタブの中にフォーカスがあるとき、
                                 // 自動設定されたFocusはListViewではなくタブに当てられる。
                                 // そのとき、各タブでフォーカスを制御するようにした。
                                    return;
                                }

                                System.Windows.Controls.ListView element_ = (System.Windows.Controls.ListView)element;
                               
                                // Focusing the ListView again while a child item already has focus
                                // would pull focus off that item, so it is skipped.
                                if (element_.IsKeyboardFocusWithin == false)
                                {
                                    element_.Focus();
                                }
                                if (element_.SelectedItem != null)
                                {
                                    // ContainerFromItem returns null when the selected row's
                                    // container has not been generated, for example when it is
                                    // virtualized, and the ListView then keeps focus itself.
                                    if (element_.ItemContainerGenerator.ContainerFromItem(element_.SelectedItem) is System.Windows.Controls.ListViewItem item)
                                    {
                                        if (element_.SelectedItems.Count == 1)
                                        {// selectedLayerが外れた時にフォーカスが移動
                                            Keyboard.Focus(item);
                                        }
                                        else
                                        {
                                            // Copies the selection before focusing because
                                            // focusing a ListViewItem can reduce a multi-selection
                                            // to that single item.
                                            ArrayList selectedItems = new ArrayList(element_.SelectedItems);

                                            try
                                            {
                                                // 「element_.SelectedItems.Add」時、「SelectorSelectionChanged」を実行しないようにします。
                                                element_.SelectionChanged -= new SelectionChangedEventHandler(CDtItemsControlBehavior.SelectorSelectionChanged);
                                                Keyboard.Focus(item);
                                            }
                                            finally
                                            {
                                                // 複数選択状態の解除防止
                                                if (element_.SelectedItems.Count <= 1)
                                                {
                                                    element_.SelectedItems.Clear();
                                                    foreach (object o in selectedItems)
                                                    {
                                                        element_.SelectedItems.Add(o);
                                                    }
                                                }

                                                // Reattached in finally so the selection handler is
                                                // restored even if focusing or restoring throws.
                                                element_.SelectionChanged += new SelectionChangedEventHandler(CDtItemsControlBehavior.SelectorSelectionChanged);
                                            }
                                        }
                                    }
                                }
                            }
                            else if (element is CDtCommonTreeView)
                            {
                                if (isKeyboardFocusWithinNavigationTabControl(element))
                                {// Navigation画面のタブの中にフォーカスがあるとき、
                                 // 自動設定されたFocusはListViewではなくタブに当てられる。
                                 // そのとき、各タブでフォーカスを制御するようにした。
                                    return;
                                }

                                // 選択や展開状態の初期化を防ぐためジェネレータを無効化しないでフォーカスを設定する
                                element.Focus();
                            }
                            else
                            {
                                element.Focus();
                            }
                        }
                        else if (element is CDtSearchValueBox
                             && ((CDtSearchValueBox)element).SearchValueBoxType == Common.DtSearchValueBoxType.DateTime
                             && ((CDtSearchValueBox)element).Calender != null)
                        {
                            ((CDtSearchValueBox)element).Calender.DateTimeTextBox.Focus();
                            ((CDtSearchValueBox)element).Calender.DateTimeTextBox.SelectAll();
                        }
                        else
                        {
                            // For a non-focusable container, focus moves to the next focusable
                            // element in tab order, usually its first focusable child.
                            element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                    finally
                    {
                        // Runs whether focusing succeeded, returned early or threw, so the trigger
                        // is always reset and can fire again.
                        SetIsFocused(element, false);
                    }
                    
                };
                // Render priority postpones the attempt until pending layout and rendering work
                // has run.
                element.Dispatcher.BeginInvoke(setFocus, DispatcherPriority.Render);
            }
        }
        /// <summary>
        /// Looks only at the nearest TabControl ancestor, and matches it by the name "m_tabControl"
        /// while it holds keyboard focus.
        /// </summary>
        private static bool isKeyboardFocusWithinNavigationTabControl(DependencyObject i_object)
        {
            System.Windows.Controls.TabControl tabControl = CDtViewGetUtility.FindVisualAncestorEx<System.Windows.Controls.TabControl>(i_object);
            if (tabControl != null &&
                tabControl.Name == "m_tabControl" &&
                tabControl.IsKeyboardFocusWithin)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region Observe
        /// <summary>
        /// The metadata gives no default, so it is false for a bool; setting true attaches the
        /// focus handlers and false detaches them.
        /// </summary>
        public static readonly DependencyProperty ObserveProperty
            = DependencyProperty.RegisterAttached("Observe"
            , typeof(bool)
            , typeof(CDtControlBehavior)
            , new FrameworkPropertyMetadata(onObservePropertyChanged)
                                                );

        public static bool GetObserve(DependencyObject i_dependencyObject)
        {
            return i_dependencyObject != null && (bool)i_dependencyObject.GetValue(ObserveProperty);
        }
        public static void SetObserve(DependencyObject i_dependencyObject, bool i_observe)
        {
            if (i_dependencyObject != null)
            {
                i_dependencyObject.SetValue(ObserveProperty, i_observe);
            }
        }
        private static void onObservePropertyChanged(DependencyObject i_dpObj, DependencyPropertyChangedEventArgs i_e)
        {
            if ((i_dpObj is UIElement element) == false)
            {
                return;
            }

            // CDtCommonListView reports focus through its own CLV events, so it is wired to those
            // instead of the routed GotFocus and LostFocus events.
            if (element is CDtCommonListView commonListView)
            {
                if ((bool)i_e.NewValue)
                {
                    commonListView.CLVGotKeyboardFocus += CDtControlBehaviorEventHandler.ElementGotFocusEventHandler;
                    commonListView.CLVLostKeyboardFocus += CDtControlBehaviorEventHandler.ElementLostFocusEventHandler;
                }
                else
                {
                    commonListView.CLVGotKeyboardFocus -= CDtControlBehaviorEventHandler.ElementGotFocusEventHandler;
                    commonListView.CLVLostKeyboardFocus -= CDtControlBehaviorEventHandler.ElementLostFocusEventHandler;
                }
            }
            else
            {
                if ((bool)i_e.NewValue)
                {
                    element.GotFocus += new RoutedEventHandler(CDtControlBehaviorEventHandler.ElementGotFocusEventHandler);
                    element.LostFocus += new RoutedEventHandler(CDtControlBehaviorEventHandler.ElementLostFocusEventHandler);
                }
                else
                {
                    element.GotFocus -= new RoutedEventHandler(CDtControlBehaviorEventHandler.ElementGotFocusEventHandler);
                    element.LostFocus -= new RoutedEventHandler(CDtControlBehaviorEventHandler.ElementLostFocusEventHandler);
                }
            }
            // Seeds ObservedIsFocused with the current focus state so it is correct before the
            // first focus event arrives; turning Observe off leaves the last value in place.
            if ((bool)i_e.NewValue)
            {
                SetObservedIsFocused(element, element.IsFocused);
            }
        }
        #endregion

        #region ObservedIsFocused
        /// <summary>
        /// Registered without metadata, so it defaults to false and has no change callback; it only
        /// holds the value that is written to it.
        /// </summary>
        public static readonly DependencyProperty ObservedIsFocusedProperty
            = DependencyProperty.RegisterAttached("ObservedIsFocused"
            , typeof(bool)
            , typeof(CDtControlBehavior)
            , null
                                                );
        public static bool GetObservedIsFocused(DependencyObject i_obj)
        {
            return (i_obj != null && (bool)i_obj.GetValue(ObservedIsFocusedProperty));
        }

        public static void SetObservedIsFocused(DependencyObject i_obj, bool i_value)
        {
            if (i_obj != null)
            {
                i_obj.SetValue(ObservedIsFocusedProperty, i_value);
            }
        }
        #endregion

        #region ContextMenuCommand
        public static readonly DependencyProperty ContextMenuCommandProperty
            = DependencyProperty.RegisterAttached("ContextMenuCommand"
            , typeof(ICommand)
            , typeof(CDtControlBehavior)
            , new PropertyMetadata(null
                , new PropertyChangedCallback(contextMenuCommandPropertyChanged))
                                                );

        public static ICommand GetContextMenuCommand(DependencyObject i_control)
        {
            return (i_control != null) ? (ICommand)i_control.GetValue(ContextMenuCommandProperty) : null;
        }

        public static void SetContextMenuCommand(DependencyObject i_control, ICommand i_value)
        {
            if (i_control != null)
            {
                i_control.SetValue(ContextMenuCommandProperty, i_value);
            }
        }

        /// <summary>
        /// All four handlers are attached or detached together, so they always stay paired on a
        /// control.
        /// </summary>
        private static void contextMenuCommandPropertyChanged(DependencyObject i_dep, DependencyPropertyChangedEventArgs i_e)
        {
            if ((i_dep is System.Windows.Controls.Control element) == false)
            {
                return;
            }

            if (i_e.OldValue is ICommand && i_e.NewValue is ICommand)
            {
                return;
            }

            // Only a transition from no command to a command reaches here with an ICommand, and
            // only a transition back to null reaches the else branch.
            if (i_e.NewValue is ICommand)
            {
                element.PreviewMouseRightButtonDown += new MouseButtonEventHandler(CDtControlBehaviorEventHandler.ControlPreviewMouseRightButtonDownEventHandler);
                element.MouseRightButtonUp += new MouseButtonEventHandler(CDtControlBehaviorEventHandler.ControlMouseRightButtonUpEventHandler);
                element.MouseLeave += new MouseEventHandler(CDtControlBehaviorEventHandler.ControlMouseLeaveEventHandler);
                element.KeyDown += new KeyEventHandler(CDtControlBehaviorEventHandler.ControlKeyDownEventHandler);
            }
            else
            {
                element.PreviewMouseRightButtonDown -= new MouseButtonEventHandler(CDtControlBehaviorEventHandler.ControlPreviewMouseRightButtonDownEventHandler);
                element.MouseRightButtonUp -= new MouseButtonEventHandler(CDtControlBehaviorEventHandler.ControlMouseRightButtonUpEventHandler);
                element.MouseLeave -= new MouseEventHandler(CDtControlBehaviorEventHandler.ControlMouseLeaveEventHandler);
                element.KeyDown -= new KeyEventHandler(CDtControlBehaviorEventHandler.ControlKeyDownEventHandler);
            }
        }
        #endregion
    }
}
