/*
 * Adds attached behaviours to items controls and list views: auto-scrolling during a drag,
 * forwarding selection changes to bound commands, pushing a bound selection and keyboard focus
 * into a list, scrolling the selected item into view, selecting every item, and switching mouse
 * selection on and off. Each property's change callback either subscribes or unsubscribes a static
 * handler, or acts once on the control. Selection changes go through SelectorSelectionChanged. It
 * hands the command the current and previous selections, then records the current selection in the
 * list's BeforeSelectedItems, so the next call sees it as the old one. The ItemsFocus callback
 * detaches that handler while it rewrites the selection. It then calls the handler once with a
 * synthesized event and reattaches it.
 */
namespace Selnevel.elroVo.Browser.View
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;
    using Selnevel.elroVo.Browser.Common;

    public static class CDtItemsControlBehavior
    {
        #region AutoScroll
        public static readonly DependencyProperty AutoScrollProperty =
            DependencyProperty.RegisterAttached(
            "AutoScroll",
            typeof(bool),
            typeof(CDtItemsControlBehavior),
            new PropertyMetadata(false, new PropertyChangedCallback(onAutoScrollPropertyChanged))
            );

        public static bool GetAutoScroll(DependencyObject lv)
        {
            if (lv == null) return false;
            return (bool)lv.GetValue(AutoScrollProperty);
        }

        public static void SetAutoScroll(DependencyObject lv, bool value)
        {
            if (lv == null) return;
            lv.SetValue(AutoScrollProperty, value);
        }


        private static void onAutoScrollPropertyChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
        {
            // Elements that are not ItemsControl are ignored, so the property has no effect on
            // them.
            var ic = dep as ItemsControl;
            if (ic == null) return;
            if (e.NewValue is bool == false) return;

            // A dependency property callback runs only when the value actually changes, so true is
            // never applied twice in a row and this path cannot add the handler twice.
            if ((bool)e.NewValue == true)
            {
                ic.DragOver += new DragEventHandler(ic_DragOver);
            }
            else
            {
                ic.DragOver -= new DragEventHandler(ic_DragOver);
            }
        }

        /// <summary>
        /// Runs on every DragOver event, so holding the pointer near the top or bottom edge keeps
        /// scrolling one line per event.
        /// </summary>
        static void ic_DragOver(object sender, DragEventArgs e)
        {
            // The ScrollViewer is searched for under the control that owns the handler, and the
            // drag position is measured against its content presenter.
            var sv = CDtViewGetUtility.FindVisualChildEx<ScrollViewer>(sender as DependencyObject);
            if (sv == null) return;
            // The presenter is found by its template part name; if the ScrollViewer's template has
            // no such part, no auto-scroll happens.
            var spresenter = (ScrollContentPresenter)sv.Template.FindName("PART_ScrollContentPresenter", sv);
            if (spresenter == null) return;

            var p = e.GetPosition(spresenter);
            var MaxScrollableLine = 24.0;
            // The band is half of 24, so 12 units from each edge. Example: with a presenter height
            // of 300 and a top margin of 0, the lower threshold is 300 - 0 - 12 = 288. A pointer
            // at Y 290 scrolls down, one at Y 10 scrolls up, and one at Y 150 does nothing.
            if (p.Y > spresenter.RenderSize.Height - spresenter.Margin.Top - MaxScrollableLine / 2)
            {
                
                sv.LineDown();
            }
            else if (p.Y < MaxScrollableLine / 2)
            {
                sv.LineUp();
            }
        }

        #endregion AutoScroll


        #region Item Selection Change Delay

        /// <summary>
        /// Registered with null metadata, so it reads back 0 until a value is set.
        /// </summary>
        private static DependencyProperty SelectionChangeDelayIntervalProperty =
            DependencyProperty.RegisterAttached(
            "SelectionChangeDelayInterval",
            typeof(int),
            typeof(CDtItemsControlBehavior),
            null
            );

        public static int GetSelectionChangeDelayInterval(DependencyObject target)
        {
            // Returns 0 for a null target instead of throwing.
            return target != null ? (int)target.GetValue(SelectionChangeDelayIntervalProperty) : 0;
        }

        public static void SetSelectionChangeDelayInterval(DependencyObject target, int value)
        {
            if (target == null) return;
            target.SetValue(SelectionChangeDelayIntervalProperty, value);
        }


        /// <summary>
        /// Has no change callback; SelectorSelectionChanged reads it on each selection change and
        /// executes it with SelectedItems alone, after the main command.
        /// </summary>
        public static readonly DependencyProperty SelectionChangeDelayCommandProperty =
            DependencyProperty.RegisterAttached(
            "SelectionChangeDelayCommand",
            typeof(ICommand),
            typeof(CDtItemsControlBehavior),
            new PropertyMetadata((null))
            );

        public static ICommand GetSelectionChangeDelayCommand(DependencyObject lv)
        {
            if (lv == null) return null;
            return (ICommand)lv.GetValue(SelectionChangeDelayCommandProperty);
        }

        public static void SetSelectionChangeDelayCommand(DependencyObject lv, ICommand value)
        {
            if (lv == null) return;
            lv.SetValue(SelectionChangeDelayCommandProperty, value);
        }


        #endregion Item Selection Change Delay


        #region Item Selection Change

        public static readonly DependencyProperty SelectionChangeCommandProperty =
            DependencyProperty.RegisterAttached(
            "SelectionChangeCommand",
            typeof(ICommand),
            typeof(CDtItemsControlBehavior),
            new PropertyMetadata(null, new PropertyChangedCallback(onSelectionChangeCommandPropertyChanged))
            );

        public static ICommand GetSelectionChangeCommand(DependencyObject lv)
        {
            if (lv == null) return null;
            return (ICommand)lv.GetValue(SelectionChangeCommandProperty);
        }

        public static void SetSelectionChangeCommand(DependencyObject lv, ICommand value)
        {
            if (lv == null) return;
            lv.SetValue(SelectionChangeCommandProperty, value);
        }

        /// <summary>
        /// Invoke command onItemChange
        /// </summary>
        /// <param name="dep"></param>
        /// <param name="e"></param>
        private static void onSelectionChangeCommandPropertyChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
        {
            // A null command leaves the handler attached, and a new command replaces the old
            // subscription instead of adding one. The handler re-reads the command on every
            // event and tolerates it being null.
            var lv = dep as Selector;
            var cmd = e.NewValue as ICommand;
            if (lv != null && cmd != null)
            {
                // Removing a handler that was never attached does nothing, so this also works on
                // the first assignment.
                lv.SelectionChanged -= new SelectionChangedEventHandler(SelectorSelectionChanged);
                lv.SelectionChanged += new SelectionChangedEventHandler(SelectorSelectionChanged);
            }
        }

        /// <summary>
        /// Builds a two-element parameter for SelectionChangeCommand, passes the plain
        /// SelectedItems to SelectionChangeDelayCommand, and finally records the current selection
        /// as the previous one for the next call.
        /// </summary>
        internal static void SelectorSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // OriginalSource is used rather than sender. A selection change that bubbles up from a
            // nested selector that is not a ListView, such as a combo box inside an item, has a
            // different source and is skipped.
            var lv = e.OriginalSource as ListView;
            if (lv == null)
            {
                return;
            }

            var cmd = GetSelectionChangeCommand(lv);
            // Stays empty for a ListView that is not a CDtCommonListView, because only that type
            // keeps a record of the previous selection.
            var oldSelectedItems = new System.Collections.ArrayList();

            var commonListView = lv as CDtCommonListView;
            try
            {

                if (commonListView != null)
                {
                    oldSelectedItems.AddRange(commonListView.Data.BeforeSelectedItems);
                }

                // ListViewではない場合は、bakのBeforeSelectedItemsは、0件となるので残りの処理をスキップ
                if (oldSelectedItems.Count == 0)
                {
                    // Example: with no recorded previous selection and nothing now selected,
                    // neither command runs, yet the finally block still records the empty
                    // selection.
                    if ((lv.SelectedItems == null) || (lv.SelectedItems.Count == 0)) return;
                }

                // Index 0 is the live SelectedItems collection; index 1 is a copy of the previous
                // selection taken before this call.
                var cmdparam = new object[] { lv.SelectedItems, oldSelectedItems };
                if (cmd != null && cmd.CanExecute(cmdparam))
                {
                    cmd.Execute(cmdparam);
                }

                var delayCmd = GetSelectionChangeDelayCommand(lv);
                if (delayCmd != null && delayCmd.CanExecute(lv.SelectedItems))
                {
                    delayCmd.Execute(lv.SelectedItems);
                }
            }
            finally
            {
                // The finally block runs on the early return and when a command throws, so the
                // recorded previous selection is updated in those cases too.
                if (commonListView != null)
                {
                    commonListView.Data.BeforeSelectedItems.Clear();
                    foreach (var item in lv.SelectedItems)
                    {
                        commonListView.Data.BeforeSelectedItems.Add(item);
                    }
                }
            }
        }
        #endregion Item Selection Change





        #region Focus
        public static readonly DependencyProperty ItemsFocusProperty =
            DependencyProperty.RegisterAttached(
            "ItemsFocus",
            typeof(Collection<IDtViewItemInfo>),
            typeof(CDtItemsControlBehavior),
            new UIPropertyMetadata(null, new PropertyChangedCallback(onItemsFocusPropertyChanged))
            );

        public static Collection<IDtViewItemInfo> GetItemsFocus(DependencyObject obj)
        {
            if (obj == null) return null;
            return (Collection<IDtViewItemInfo>)obj.GetValue(ItemsFocusProperty);
        }

        public static void SetItemsFocus(DependencyObject obj, Collection<IDtViewItemInfo> value)
        {
            if (obj == null) return;
            obj.SetValue(ItemsFocusProperty, value);
        }

        /// <summary>
        /// A null or empty collection clears the list's selection. Any other collection replaces
        /// the selection with its items, makes the first item the selection anchor, and reports the
        /// whole change to the commands through one call.
        /// </summary>
        private static void onItemsFocusPropertyChanged(DependencyObject dpObj, DependencyPropertyChangedEventArgs e)
        {
            var lv = dpObj as UIElement;
            if (lv == null) return;

            var ownerWindow = Window.GetWindow(lv);
            // Keyboard focus is moved only when the owning window is active; otherwise only the
            // selection anchor is set.
            var isWindowActive = ownerWindow != null && ownerWindow.IsActive;

            var commonListView = lv as CDtCommonListView;

            var new_list = e.NewValue as Collection<IDtViewItemInfo>;
            if (new_list == null || new_list.Count == 0)
            {
                if (commonListView != null)
                {
                    // SelectorSelectionChanged is still attached at this point if a command was
                    // set, so the cleared selection reaches the commands through the normal event.
                    commonListView.UnselectAll();
                    if (isWindowActive)
                    {
                        commonListView.Focus();
                    }
                }
                return;
            }
            // The copied list is used both to select the items and as the AddedItems of the
            // synthesized event.
            IList<IDtViewItemInfo> lsfocus = new List<IDtViewItemInfo>();
            foreach (var item in new_list)
            {
                lsfocus.Add(item);
            }

            if (commonListView != null && new_list != null)
            {
                try
                {
                    // Detaching stops UnselectAll and each IsSelected change below from calling
                    // the commands once per item. A single call carrying the full change is made
                    // afterwards.
                    commonListView.SelectionChanged -= new SelectionChangedEventHandler(SelectorSelectionChanged);

                    // The old selection is snapshotted before UnselectAll and becomes RemovedItems
                    // of the synthesized event.
                    var oldItems = new System.Collections.ArrayList(commonListView.SelectedItems);
                    commonListView.UnselectAll();
                    if (new_list.Count > 0)
                    {
                        CDtCommonListUtility.SetAnchorIndex(commonListView, new_list[0]);
                    }
                    setFocusListViewItem(commonListView, lsfocus, isWindowActive);

                    var arg = new SelectionChangedEventArgs(Selector.SelectionChangedEvent, oldItems, lsfocus as System.Collections.IList);
                    // SelectorSelectionChanged reads OriginalSource. On newly created event args,
                    // the first Source assignment sets OriginalSource as well, so the list becomes
                    // the source it handles.
                    arg.Source = commonListView;
                    SelectorSelectionChanged(commonListView, arg);
                }
                finally
                {
                    // Reattaching in finally keeps the handler subscribed even when selecting
                    // throws.
                    commonListView.SelectionChanged += new SelectionChangedEventHandler(SelectorSelectionChanged);
                }
            }
        }


        /// <summary>
        /// Selects each item through its container when one exists. Otherwise it finds the item's
        /// index in the default collection view and selects it by index. Focus or the anchor moves
        /// with each item, so with several items the last one handled ends up focused or anchored.
        /// </summary>
        private static void setFocusListViewItem(CDtCommonListView i_listView, IList<IDtViewItemInfo> i_list, bool i_isWindowActive)
        {
            foreach (var fusItem in i_list)
            {
                var container = i_listView.ItemContainerGenerator.ContainerFromItem(fusItem) as ListViewItem;
                if (container != null)
                {
                    // The list scrolls only when this call changes the selection; an item that is
                    // already selected is just focused or anchored.
                    if (container.IsSelected == false)
                    {
                        container.IsSelected = true;
                        i_listView.ScrollIntoView(fusItem);
                    }
                    if (i_isWindowActive)
                    {
                        Keyboard.Focus(container);
                    }
                    else
                    {
                        CDtCommonListUtility.SetAnchorIndex(i_listView, fusItem);
                    }
                }
                else
                {
                    // ContainerFromItem returns null when no container has been generated for the
                    // item, as with virtualized items off screen. An index of -1 means the item is
                    // not in the view, and the item is then skipped.
                    var list = CollectionViewSource.GetDefaultView(i_listView.ItemsSource) as ListCollectionView;
                    if (list != null)
                    {
                        var index = list.IndexOf(fusItem);
                        if (index >= 0 && index < i_listView.Items.Count)
                        {
                            CDtCommonListUtility.SetSelectedItem(i_listView, i_listView.Items[index]);
                            // Layout is updated before scrolling, and the container is requested
                            // again after scrolling. If there is still no container, or the window
                            // is inactive, only the anchor is set.
                            i_listView.UpdateLayout();
                            i_listView.ScrollIntoView(i_listView.Items[index]);

                            container = i_listView.ItemContainerGenerator.ContainerFromItem(i_listView.Items[index]) as ListViewItem;
                            if (container != null && i_isWindowActive)
                            {
                                Keyboard.Focus(container);
                            }
                            else
                            {
                                CDtCommonListUtility.SetAnchorIndex(i_listView, i_listView.Items[index]);
                            }
                        }
                    }
                }
            }
        }


        #endregion Focus

        #region ListView Scroll
        public static readonly DependencyProperty IsScrollIntoViewProperty =
            DependencyProperty.RegisterAttached(
            "IsScrollIntoView",
            typeof(bool),
            typeof(CDtItemsControlBehavior),
            new UIPropertyMetadata(false, new PropertyChangedCallback(OnIsScrollIntoViewPropertyChanged))
            );

        public static bool GetIsScrollIntoView(DependencyObject obj)
        {
            if (obj == null) return false;
            return (bool)obj.GetValue(IsScrollIntoViewProperty);
        }

        public static void SetIsScrollIntoView(DependencyObject obj, bool value)
        {
            if (obj == null) return;
            obj.SetValue(IsScrollIntoViewProperty, value);
        }

        /// <summary>
        /// Acts only when the value changes to true. Setting it to false does nothing, so the value
        /// must return to false before another true can scroll again.
        /// </summary>
        internal static void OnIsScrollIntoViewPropertyChanged(DependencyObject dpObj, DependencyPropertyChangedEventArgs e)
        {
            var commonList = dpObj as CDtCommonListView;
            if (commonList == null) return;
            if ((bool)e.NewValue == false) return;

            var focusItem = commonList.SelectedItem as IDtViewItemInfo;
            // When there is no selected IDtViewItemInfo, the list scrolls back to the top instead.
            if (focusItem == null)
            {
                if (commonList.ScrollViewer != null)
                {
                    commonList.ScrollViewer.ScrollToHome();
                }
                return;
            }
            var isWindowActive = Window.GetWindow(commonList).IsActive;

            // Uses the same container-or-index fallback as setFocusListViewItem but never changes
            // the selection.
            var container = commonList.ItemContainerGenerator.ContainerFromItem(focusItem) as ListViewItem;
            if (container != null)
            {
                commonList.UpdateLayout();
                commonList.ScrollIntoView(focusItem);
                if (isWindowActive)
                {
                    Keyboard.Focus(container);
                }
                else
                {
                    CDtCommonListUtility.SetAnchorIndex(commonList, focusItem);
                }
            }
            else
            {
                var list = CollectionViewSource.GetDefaultView(commonList.ItemsSource) as ListCollectionView;
                if (list != null)
                {
                    var index = list.IndexOf(focusItem);
                    if (index >= 0 && index < commonList.Items.Count)
                    {
                        commonList.UpdateLayout();
                        commonList.ScrollIntoView(commonList.Items[index]);
                        container = commonList.ItemContainerGenerator.ContainerFromItem(commonList.Items[index]) as ListViewItem;
                        if (container != null && isWindowActive)
                        {
                            Keyboard.Focus(container);
                        }
                        else
                        {
                            CDtCommonListUtility.SetAnchorIndex(commonList, commonList.Items[index]);
                        }
                    }
                }
            }
        }
        #endregion ListView Scroll

        #region SelectAll
        public static readonly DependencyProperty SelectAllProperty =
            DependencyProperty.RegisterAttached(
            "SelectAll",
            typeof(bool),
            typeof(CDtItemsControlBehavior),
            new UIPropertyMetadata(false, new PropertyChangedCallback(onSelectAllPropertyChanged))
            );

        public static bool GetSelectAll(DependencyObject obj)
        {
            if (obj == null) return false;
            return (bool)obj.GetValue(SelectAllProperty);
        }

        public static void SetSelectAll(DependencyObject obj, bool value)
        {
            if (obj == null) return;
            obj.SetValue(SelectAllProperty, value);
        }

        /// <summary>
        /// The new value is not read: any change, to true or to false, selects all items. Lists in
        /// single-selection mode and controls that are not CDtCommonListView are left alone.
        /// </summary>
        private static void onSelectAllPropertyChanged(DependencyObject dpObj, DependencyPropertyChangedEventArgs e)
        {
            var elm = dpObj as UIElement;
            if (elm != null)
            {
                var lv = elm as CDtCommonListView;
                if (lv != null && lv.SelectionMode != SelectionMode.Single)
                {
                    lv.SelectAll();
                }
            }
        }
        #endregion SelectAll

        #region Mouse Selection
        /// <summary>
        /// Registered without a default, so it reads back false until set.
        /// </summary>
        private static DependencyProperty MouseSelectionProperty =
            DependencyProperty.RegisterAttached(
            "MouseSelection",
            typeof(bool),
            typeof(CDtItemsControlBehavior),
            new PropertyMetadata(new PropertyChangedCallback(onMouseSelectionChanged))
            );

        public static bool GetMouseSelection(DependencyObject target)
        {
            return target != null ? (bool)target.GetValue(MouseSelectionProperty) : false;
        }

        public static void SetMouseSelection(DependencyObject target, bool value)
        {
            if (target == null) return;
            target.SetValue(MouseSelectionProperty, value);
        }

        private static void onMouseSelectionChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
        {
            // Only ListView targets are handled: true enables the helper on the list and false
            // disables it.
            var lv = dep as ListView;
            if (lv != null)
            {
                if ((bool)e.NewValue == true)
                {
                    CDtMouseSelectionHelper.EnableMouseSelection(lv);
                }
                else
                {
                    CDtMouseSelectionHelper.DisableMouseSelection(lv);
                }
            }
        }

        /// <summary>
        /// A plain stored flag with no callback; nothing here reacts when it changes.
        /// </summary>
        public static readonly DependencyProperty IsMouseSelectingProperty = DependencyProperty.RegisterAttached("IsMouseSelecting", typeof(bool), typeof(CDtItemsControlBehavior));

        public static bool GetIsMouseSelecting(DependencyObject dependencyObject)
        {
            if (dependencyObject == null) return false;
            return (bool)dependencyObject.GetValue(IsMouseSelectingProperty);
        }

        public static void SetIsMouseSelecting(DependencyObject dependencyObject, bool isMouseSelecting)
        {
            if (dependencyObject == null) return;
            dependencyObject.SetValue(IsMouseSelectingProperty, isMouseSelecting);
        }
        #endregion Mouse Selection
    }
}
