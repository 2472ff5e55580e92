/*
 * Extends ListView so that mouse clicks and Left/Right keys run their own selection logic, a
 * replaced item that was selected stays selected, and a bindable predicate filters the default
 * collection view of ItemsSource. Mouse and key previews go through selectItem, which chooses
 * single, Ctrl-toggle or Shift-range selection from SelectionMode and the held modifier keys;
 * enumerateSelectionItems supplies the range. IsContinue is the shared flag raised while a
 * selection is cleared and restored, both in selectItem and in OnItemsChanged. Both reset it in
 * finally blocks, so it never outlasts one call. Setting Filter swaps the predicate on the view
 * inside a deferred refresh and keeps IsViewUpdating true until a Render-priority dispatcher
 * callback clears it.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Controls
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Threading;

    using Selnevel.elroVo.CommonUI.Controls;
    using Selnevel.elroVo.Editor.Annotation.Editor.Common;
    using Selnevel.elroVo.Editor.Annotation.Editor.View.Behavior;
    using CDtDefines = Selnevel.elroVo.Editor.Annotation.Editor.CDtDefines;

    /// <summary>
    /// Navigation list view
    /// </summary>
    public class CDtNavigationListView : ListView, IDtContinuousSelectionChange
    {
        /// <summary>
        /// Type class name
        /// </summary>
        private const string TYPE_CLASS_NAME = "CDtNavigationListView";

        /// <summary>
        /// continue
        /// </summary>
        public bool IsContinue { get; private set; }

        /// <summary>
        /// <see cref="CDtNavigationListView.Filter"/>
        /// </summary>
        public static readonly DependencyProperty FilterProperty = DependencyProperty.Register("Filter",
                                                                                               typeof(Predicate<object>),
                                                                                               typeof(CDtNavigationListView),
                                                                                               new UIPropertyMetadata(null, new PropertyChangedCallback(filterPropertyChangedCallback)));

        /// <summary>
        /// <see cref="CDtNavigationListView.IsViewUpdating" />
        /// </summary>
        public static readonly DependencyProperty IsViewUpdatingProperty = DependencyProperty.Register("IsViewUpdating", typeof(bool), typeof(CDtNavigationListView), new UIPropertyMetadata(false));

        /// <summary>
        /// Filter
        /// </summary>
        public Predicate<object> Filter
        {
            // The registered default is null, so an unset Filter adds no predicate to the view.
            get { return this.GetValue(FilterProperty) as Predicate<object>; }
            set { this.SetValue(FilterProperty, value); }
        }

        /// <summary>
        /// View updating flag property
        /// </summary>
        public bool IsViewUpdating
        {
            // Set to true by filterPropertyChangedCallback before the predicate is swapped, and
            // back to false by a dispatcher callback at Render priority; the default is false.
            get { return (bool) this.GetValue(IsViewUpdatingProperty); }
            set { this.SetValue(IsViewUpdatingProperty, value); }
        }

        /// <summary>
        /// Hooks visibility changes for the scroll reset and, depending on SelectionMode, binds
        /// Ctrl+A to select all items.
        /// </summary>
        public CDtNavigationListView()
        {
            this.IsVisibleChanged += navigationListViewIsVisibleChangedEventHandler;
            // SelectionMode is read as it stands when the constructor runs, before any value from
            // markup has been applied; the Ctrl+A binding is added only if that value is not
            // Single.
            if (SelectionMode.Single != this.SelectionMode)
            {
                // ショートカットキーに対応する。
                this.InputBindings.Add(new KeyBinding(ApplicationCommands.SelectAll, new KeyGesture(Key.A, ModifierKeys.Control)));
                // The handler calls the Selector's own SelectAll, which selects every item in the
                // list.
                this.CommandBindings.Add(new CommandBinding(ApplicationCommands.SelectAll, (_sender, _e) => this.SelectAll()));
            }
        }

        /// <summary>
        /// Convert string value
        /// </summary>
        /// <returns>String value</returns>
        public override string ToString()
        {
            // Formats with the invariant culture and appends IsContinue to the base description,
            // for example "base: ..., IsContinue: False".
            return new System.Text.StringBuilder()
                .AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "base: {0}", base.ToString())
                .AppendFormat(System.Globalization.CultureInfo.InvariantCulture, ", IsContinue: {0}", this.IsContinue)
                .ToString();
        }

        /// <summary>
        /// Notification items changed event
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // On a Replace, a selected container is deselected before the base class handles the
            // change and reselected afterwards. IsContinue is true while it is deselected and
            // while the base runs, and it is cleared before reselection.
            try
            {
                DependencyObject itemContainer = null;
                if ((e != null) && (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace))
                {
                    // Only e.NewItems[0] is looked up, and its container is resolved before the
                    // base class processes the change.
                    itemContainer = this.ItemContainerGenerator.ContainerFromItem(e.NewItems[0]);
                    if (itemContainer != null)
                    {
                        // IsContinue also records whether the container was selected; when it was
                        // not, both the deselect and the later reselect are skipped.
                        this.IsContinue = Selector.GetIsSelected(itemContainer);
                        if (this.IsContinue)
                        {
                            Selector.SetIsSelected(itemContainer, false);
                        }
                    }
                }

                base.OnItemsChanged(e);

                if ((itemContainer != null) && this.IsContinue)
                {
                    // Cleared first, so the selection change raised by SetIsSelected(true) sees
                    // IsContinue as false.
                    this.IsContinue = false;
                    Selector.SetIsSelected(itemContainer, true);
                }
            }
            finally
            {
                // Reset even when the base handler throws, so the flag does not carry into later
                // selection changes.
                this.IsContinue = false;
            }
        }

        /// <summary>
        /// Preview key down
        /// </summary>
        /// <param name="e">Event argment</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Left collapses and Right expands the detail of the focused row's data when that data
            // implements IDtNavigationExpandableItem. The handler then reselects the row and marks
            // the key handled; in every other case the key passes through untouched.
            if ((e != null) && (e.Handled == false))
            {
                // Works from the element that holds keyboard focus, not from SelectedItem, so it
                // acts on the focused row even when several rows are selected.
                var focusedListViewItem = Keyboard.FocusedElement as ListViewItem;
                if (focusedListViewItem != null)
                {
                    var listViewItemData = focusedListViewItem.DataContext as IDtNavigationExpandableItem;
                    switch (e.Key)
                    {
                        case Key.Left:
                            if ((listViewItemData != null) && listViewItemData.IsDetailExpanded)
                            {
                                listViewItemData.IsDetailExpanded = false;
                                // Passing false means that with Ctrl held the focused item is
                                // added to the selection if it is missing, but it is never
                                // removed.
                                this.selectItem(focusedListViewItem.DataContext, false);
                                e.Handled = true;
                            }

                            break;

                        case Key.Right:
                            // Right acts only on a collapsed item whose data reports
                            // CanDetailExpand; otherwise the key is left unhandled.
                            if ((listViewItemData != null) && (listViewItemData.IsDetailExpanded == false) && listViewItemData.CanDetailExpand)
                            {
                                listViewItemData.IsDetailExpanded = true;
                                this.selectItem(focusedListViewItem.DataContext, false);
                                e.Handled = true;
                            }

                            break;
                    }
                }
            }

            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Preview mouse down
        /// </summary>
        /// <param name="e">Event argument</param>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            // Resolves the clicked element to its enclosing ListViewItem and to a parent
            // ToggleButton looked up with the "Expander" argument. A click on an item focuses it
            // and selects it through selectItem. A click on empty list space that is not on a
            // scrollbar clears the selection.
            if ((e != null) && (e.Handled == false))
            {
                ListViewItem listViewItem = null;
                ToggleButton toggleButton = null;
                FrameworkElement originalSourceElement = CDtAnnotationUIUtility.FindFrameworkElement(e.OriginalSource);
                if (originalSourceElement != null)
                {
                    listViewItem = originalSourceElement.FindDependencyObjectFromParent<ListViewItem>();
                    toggleButton = originalSourceElement.FindDependencyObjectFromParent<ToggleButton>("Expander");
                }

                if (listViewItem != null)
                {
                    Keyboard.Focus(listViewItem);
                    // Passing true here means a Ctrl+click on an item that is already selected
                    // removes it, unlike the keyboard path.
                    this.selectItem(listViewItem.DataContext, true);
                    if (e.ChangedButton == MouseButton.Right)
                    {
                        // A right-click is consumed after selectItem has run, so the item's own
                        // mouse-down handling does not change the selection again; whether a menu
                        // opens is decided in OnContextMenuOpening.
                        e.Handled = true;
                    }
                    else if ((toggleButton == null) && (Keyboard.Modifiers != ModifierKeys.None))
                    {
                        // With any modifier held and no Expander toggle under the pointer, the
                        // click is consumed, so the built-in Ctrl/Shift selection does not
                        // override selectItem's result; a plain click, or a click on the toggle,
                        // continues to the item.
                        e.Handled = true;
                    }
                }
                else if ((originalSourceElement as ScrollBar ?? originalSourceElement.FindDependencyObjectFromParent<ScrollBar>()) == null)
                {
                    // A blank-space click clears the selection only when neither Ctrl nor Shift is
                    // held. It also takes keyboard focus if the list lacks it, so key handling
                    // keeps working.
                    if (!Keyboard.Modifiers.HasFlag(ModifierKeys.Control) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                    {
                        this.SelectedItem = null;

                        if (this.IsKeyboardFocusWithin == false)
                        {
                            Keyboard.Focus(this);
                        }

                        e.Handled = true;
                    }
                }
            }

            base.OnPreviewMouseDown(e);
        }

        /// <summary>
        /// Context menu opening event handlering
        /// </summary>
        /// <param name="e">Event argument</param>
        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            // Suppresses the menu by marking the event handled, unless one of three cases holds:
            // the source is inside an item while at least one item is selected, the source is on a
            // scrollbar, or the source is elsewhere and the list has a ContextMenu. A source that
            // resolves to no FrameworkElement is always suppressed.
            if (e != null)
            {
                bool isContextMenuOpen = false;
                FrameworkElement originalSourceElement = CDtAnnotationUIUtility.FindFrameworkElement(e.OriginalSource);
                if (originalSourceElement != null)
                {
                    if ((originalSourceElement as ListViewItem ?? originalSourceElement.FindDependencyObjectFromParent<ListViewItem>()) != null)
                    {
                        // After a right-click, OnPreviewMouseDown has normally already selected
                        // the item, so this count is usually at least 1.
                        isContextMenuOpen = (0 < this.SelectedItems.Count);
                    }
                    else if ((originalSourceElement as ScrollBar ?? originalSourceElement.FindDependencyObjectFromParent<ScrollBar>()) != null)
                    {
                        isContextMenuOpen = true;
                    }
                    else if (this.ContextMenu != null)
                    {
                        isContextMenuOpen = true;
                    }
                }

                if (isContextMenuOpen == false)
                {
                    e.Handled = true;
                }
            }

            base.OnContextMenuOpening(e);
        }

        /// <summary>
        /// <see cref="FrameworkElement.IsVisibleProperty" /> change event handelering
        /// </summary>
        /// <param name="i_sender">Sender</param>
        /// <param name="i_args">Event arguments</param>
        private void navigationListViewIsVisibleChangedEventHandler(object i_sender, DependencyPropertyChangedEventArgs i_args)
        {
            // Acts only on becoming visible, and defers the work through the dispatcher rather
            // than running it inside the change notification. When nothing is selected, it scrolls
            // the ScrollViewer found with "AnnotationListScrollViewer" back to the top.
            if (this.IsVisible)
            {
                this.Dispatcher.BeginInvoke(
                    new Action(
                             () =>
                             {
                                 if (this.SelectedItem == null)
                                 {
                                     // 非表示だとスクロールできない場合がある。
                                     ScrollViewer scrollViewer = this.FindDependencyObjectFromChild<ScrollViewer>("AnnotationListScrollViewer");
                                     if (scrollViewer != null)
                                     {
                                         scrollViewer.ScrollToHome();
                                     }
                                 }
                             }));
            }
        }

        /// <summary>
        /// Select item
        /// </summary>
        /// <param name="i_item">Selection item</param>
        /// <param name="i_isRemoveSelectionOnModifiedControl">True if remove selection on modified control; otherwise, false.</param>
        private void selectItem(object i_item, bool i_isRemoveSelectionOnModifiedControl)
        {
            // Single mode, or Extended mode with neither Ctrl nor Shift held, replaces the
            // selection with i_item. Otherwise Ctrl toggles i_item in SelectedItems, Shift selects
            // a range, and Ctrl wins when both are held. In Multiple mode with no modifier held,
            // nothing changes.
            try
            {
                // 呼出し情報をログ出力開始
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + ".selectItem", "Argument1 = {0} : Argument2 = {1}", i_item, i_isRemoveSelectionOnModifiedControl);

                bool isControlDown = Keyboard.Modifiers.HasFlag(ModifierKeys.Control);
                bool isShiftDown = Keyboard.Modifiers.HasFlag(ModifierKeys.Shift);
                bool isSingleSelectMode = (SelectionMode == SelectionMode.Single);
                if ((this.SelectionMode == SelectionMode.Extended) && (isControlDown == false) && (isShiftDown == false))
                {
                    isSingleSelectMode = true;
                }

                if (isSingleSelectMode)
                {
                    try
                    {
                        // Re-choosing the current SelectedItem first clears it while IsContinue is
                        // true and then assigns it again, so the assignment raises a selection
                        // change instead of being a no-op.
                        if (this.SelectedItem == i_item)
                        {
                            this.IsContinue = true;
                            this.SelectedItem = null;
                        }

                        this.IsContinue = false;
                        // Assigning SelectedItem also drops any other items that were selected.
                        this.SelectedItem = i_item;
                    }
                    finally
                    {
                        this.IsContinue = false;
                    }
                }
                else if (isControlDown)
                {
                    if (this.SelectedItems.Contains(i_item) == false)
                    {
                        this.SelectedItems.Add(i_item);
                    }
                    else if (i_isRemoveSelectionOnModifiedControl)
                    {
                        this.SelectedItems.Remove(i_item);
                    }
                }
                else if (isShiftDown)
                {
                    // With nothing selected there is no start point for a range, so the clicked
                    // item alone becomes the selection.
                    if (this.SelectedItem == null)
                    {
                        this.SelectedItem = i_item;
                    }
                    else
                    {
                        // Replaces the whole selection with the range. For example, SelectedIndex
                        // 2 and a click on index 5 selects 2, 3, 4 and 5, while a click on index 0
                        // selects 2, 1 and 0.
                        this.SetSelectedItems(this.enumerateSelectionItems(i_item));
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + ".selectItem");
            }
        }

        /// <summary>
        /// 範囲選択アイテム列挙
        /// </summary>
        /// <param name="i_item">返却されたアイテム</param>
        /// <returns>選択アイテム</returns>
        private IEnumerable enumerateSelectionItems(object i_item)
        {
            // Yields nothing when i_item is null, is not in Items, or nothing is selected.
            // Otherwise it walks from SelectedIndex to i_item inclusive, so the currently selected
            // item comes first.
            if (i_item != null)
            {
                int currentIndex = this.Items.IndexOf(i_item);
                if ((0 <= this.SelectedIndex) && (0 <= currentIndex))
                {
                    if (this.SelectedIndex < currentIndex)
                    {
                        for (int enumIndex = this.SelectedIndex; enumIndex <= currentIndex; enumIndex++)
                        {
                            yield return this.Items.GetItemAt(enumIndex);
                        }
                    }
                    else
                    {
                        // Walks downward; this branch also covers equal indexes, which yields just
                        // that one item.
                        for (int enumIndex = this.SelectedIndex; currentIndex <= enumIndex; enumIndex--)
                        {
                            yield return this.Items.GetItemAt(enumIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Filter property changed callback
        /// </summary>
        /// <param name="i_sender">Sender</param>
        /// <param name="i_args">Event arguments</param>
        private static void filterPropertyChangedCallback(DependencyObject i_sender, DependencyPropertyChangedEventArgs i_args)
        {
            // Applies a new Filter value to the default view of ItemsSource; a null ItemsSource
            // yields no view, and then nothing happens. The old predicate is removed and the new
            // one added inside DeferRefresh, so the view refreshes once, when the using block
            // ends.
            try
            {
                // 呼出し情報をログ出力開始
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + ".filterPropertyChangedCallback", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                CDtNavigationListView list = i_sender as CDtNavigationListView;
                // Senders of another type leave everything untouched.
                if ((i_args.Property != null) && (list != null))
                {
                    ICollectionView view = CollectionViewSource.GetDefaultView(list.ItemsSource);
                    if (view != null)
                    {
                        list.IsViewUpdating = true;

                        using (view.DeferRefresh())
                        {
                            // Passes the property's GlobalIndex so that updateCollectionView can
                            // check the change came from FilterProperty.
                            updateCollectionView(view, i_args.Property.GlobalIndex, i_args.OldValue, i_args.NewValue);
                        }

                        // Clearing is queued at Render priority instead of being done here, so
                        // IsViewUpdating stays true until the dispatcher reaches that queued work.
                        list.Dispatcher.BeginInvoke(new Action(() => list.IsViewUpdating = false), DispatcherPriority.Render);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + ".filterPropertyChangedCallback");
            }
        }

        /// <summary>
        /// Update collection view filter
        /// </summary>
        /// <param name="i_view">Item source</param>
        /// <param name="i_changePropertyIndex">Dependency property index</param>
        /// <param name="i_oldValue">Old filter</param>
        /// <param name="i_newValue">New filter</param>
        private static void updateCollectionView(ICollectionView i_view, int i_changePropertyIndex, object i_oldValue, object i_newValue)
        {
            // Does nothing unless the index matches FilterProperty and the view reports CanFilter.
            // Otherwise it removes the old predicate from the view's Filter delegate and adds the
            // new one.
            try
            {
                // 呼出し情報をログ出力開始
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + ".updateCollectionView", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_view, i_changePropertyIndex, i_oldValue, i_newValue);

                if ((i_view != null) &&
                    (i_changePropertyIndex == FilterProperty.GlobalIndex) &&
                    i_view.CanFilter)
                {
                    // A null old value, as on the first assignment, skips the removal; a null new
                    // value only removes the old predicate.
                    if (i_oldValue != null)
                    {
                        i_view.Filter -= i_oldValue as Predicate<object>;
                    }

                    if (i_newValue != null)
                    {
                        i_view.Filter += i_newValue as Predicate<object>;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + ".updateCollectionView");
            }
        }
    }
}
