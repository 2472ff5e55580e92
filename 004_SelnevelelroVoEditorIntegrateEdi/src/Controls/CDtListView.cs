/*
 * Keeps an ObservableCollection<int> of selected item positions in step with the list view's
 * selection, in both directions. User selection reaches OnSelectionChanged, which finds each
 * changed item's position in ItemsSource and edits SelectedIndexes. Outside edits to that
 * collection reach a private behavior subscribed to its CollectionChanged, which selects or
 * deselects the matching containers. Replacing the whole collection runs OnSelectedIndexesChanged,
 * which reconciles the selection and moves the subscription. The IsChangingSelectedItemIndexes
 * flag stops write-back while the index side drives selection, and OnItemsChanged shifts stored
 * positions on inserts and removals.
 */
namespace Selnevel.elroVo.Editor.Integrate.Editor.Controls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListView"]/overview/*'/>
    public class CDtListView : ListView
    {
        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListView"]/SelectedIndexesProperty/*'/>
        private static readonly DependencyProperty SelectedIndexesProperty
            = DependencyProperty.RegisterAttached("SelectedIndexes", typeof(ObservableCollection<int>), typeof(CDtListView), new PropertyMetadata(null, new PropertyChangedCallback(OnSelectedIndexesChanged)));

        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListView"]/SelectedIndexesBehaviorProperty/*'/>
        private static readonly DependencyProperty SelectedIndexesBehaviorProperty
            = DependencyProperty.RegisterAttached("SelectedIndexesBehavior", typeof(CDtSelectedIndexesBehavior), typeof(CDtListView), new PropertyMetadata(null));
        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListView"]/IsChangingSelectedItemIndexesProperty/*'/>
        private bool IsChangingSelectedItemIndexes { get; set; }
        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListView"]/SelectedIndexesProperty/*'/>
        public ObservableCollection<int> SelectedIndexes
        {
            get
            {
                ObservableCollection<int> selectedIndexes = this.GetValue(CDtListView.SelectedIndexesProperty) as ObservableCollection<int>;
                if (selectedIndexes == null)
                {
                    // The getter never returns null. A missing value is replaced by a new empty
                    // collection, and storing it at once runs OnSelectedIndexesChanged, which
                    // subscribes the behavior so that later Add and Remove calls on the returned
                    // collection select containers.
                    selectedIndexes = new ObservableCollection<int>();
                    this.SetValue(CDtListView.SelectedIndexesProperty, selectedIndexes);
                }

                return selectedIndexes;
            }

            set
            {
                // Assigning a new collection runs OnSelectedIndexesChanged. That applies the new
                // contents to the selection and moves the CollectionChanged subscription from the
                // old collection to the new one.
                this.SetValue(CDtListView.SelectedIndexesProperty, value);
            }
        }

        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListView"]/loaded/*'/>
        public CDtListView()
        {
            // Positions stored before the view has generated containers cannot be applied yet, so
            // they are applied again when Loaded fires.
            this.Loaded += new RoutedEventHandler(loaded);
        }

        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListView"]/toString/*'/>
        public override string ToString()
        {
            // Returns the base ToString text after a "Base: " prefix, formatted with the current
            // culture.
            return String.Format(CultureInfo.CurrentCulture, "Base: {0} ", base.ToString());
        }

        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListView"]/OnSelectedIndexesChanged/*'/>
        public static void OnSelectedIndexesChanged(DependencyObject i_obj, DependencyPropertyChangedEventArgs i_args)
        {
            CDtListView listView = i_obj as CDtListView;
            try
            {
                if (listView != null)
                {
                    // Set for the whole reconciliation so that the selection changes made below do
                    // not come back through OnSelectionChanged and edit the indexes being applied.
                    listView.IsChangingSelectedItemIndexes = true;

                    List<int> indexes = new List<int>();
                    List<int> newIndexes;

                    IList<int> selectedIndexes = new List<int>();
                    // Positions are read from the containers of the selected items. Items without
                    // a generated container, as under virtualization, yield null and are left out.
                    foreach (object selectedItem in listView.SelectedItems)
                    {
                        // 選択済みのコントロール
                        DependencyObject selectedContainer = listView.ItemContainerGenerator.ContainerFromItem(selectedItem);
                        if (selectedContainer != null)
                        {
                            // 選択済みのコントロールのインデックスを取得
                            int selectedIndex = listView.ItemContainerGenerator.IndexFromContainer(selectedContainer);
                            selectedIndexes.Add(selectedIndex);
                        }
                    }

                    // 選択変更されたインデックス
                    IEnumerable<int> iWantToDefineArray = i_args.NewValue as IEnumerable<int>;
                    // A null new value is treated as an empty list, which deselects every
                    // currently selected item that has a container.
                    if (iWantToDefineArray == null)
                    {
                        newIndexes = new List<int>();
                    }
                    else
                    {
                        newIndexes = new List<int>(iWantToDefineArray);
                    }

                    //選択状態でインデックスのみ外部呼び出し時に変更された場合、選択状態に反映されないためここで補正
                    foreach (var selectedIndex in selectedIndexes)
                    {
                        // Example: the realized selection is at positions 0 and 2 and the new
                        // collection is {2, 3}. Position 0 is not in the new list and is
                        // deselected, then 2 and 3 are selected.
                        bool isContainsNewIndex = newIndexes.Contains(selectedIndex);
                        if (!isContainsNewIndex)
                        {
                            indexes.Add(selectedIndex);
                        }
                    }

                    //選択状態のインデックスのみ外部呼び出し時に変更された場合、選択状態が反映されないためここで補正
                    if (indexes.Count > 0)
                    {
                        SelectItems(listView, indexes, false);
                    }

                    if (newIndexes.Count > 0)
                    {
                        SelectItems(listView, newIndexes, true);
                    }

                    INotifyCollectionChanged oldIndexChangeNotifier = i_args.OldValue as INotifyCollectionChanged;
                    INotifyCollectionChanged newIndexChangeNotifier = i_args.NewValue as INotifyCollectionChanged;
                    // One behavior instance per list view is kept in
                    // SelectedIndexesBehaviorProperty, so the same handler can be taken off the
                    // old collection and put on the new one.
                    CDtSelectedIndexesBehavior behavior = listView.GetValue(CDtListView.SelectedIndexesBehaviorProperty) as CDtSelectedIndexesBehavior;

                    // 直前まであったのに、元イベントがnewにInstanceされていない場合は、Eventを解除する
                    if ((oldIndexChangeNotifier != null) && (behavior != null))
                    {
                        oldIndexChangeNotifier.CollectionChanged -= behavior.OnSelectedIndexesCollectionChanged;
                    }

                    // イベントの再設定
                    if (newIndexChangeNotifier != null)
                    {
                        if (behavior == null)
                        {
                            // Created the first time a collection that raises change notifications
                            // is assigned.
                            behavior = new CDtSelectedIndexesBehavior(listView);
                        }

                        newIndexChangeNotifier.CollectionChanged += behavior.OnSelectedIndexesCollectionChanged;
                    }

                    // Behaviorを更新（インスタンスを参照型なので書かなくても差し替わるはずだが念のため）
                    listView.SetValue(CDtListView.SelectedIndexesBehaviorProperty, behavior);
                }
            }
            finally
            {
                listView.IsChangingSelectedItemIndexes = false;
            }
        }

        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListView"]/SelectItems/*'/>
        public static void SelectItems(System.Windows.Controls.ItemsControl i_listView, System.Collections.IList i_items, bool i_isSelect)
        {
            // Each entry of i_items is unboxed as int, so the list must hold only integers.
            // Positions whose container is not generated, or is not a ListViewItem, are skipped
            // without error.
            if ((i_listView != null)
                && (i_items != null))
            {
                foreach (int index in i_items)
                {
                    ListViewItem item = i_listView.ItemContainerGenerator.ContainerFromIndex(index) as ListViewItem;
                    if (item != null)
                    {
                        item.IsSelected = i_isSelect;
                    }
                }
            }
        }

        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListView"]/OnSelectionChanged/*'/>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // Skipped while the index side drives the selection. Also skipped when items are given
            // through Items rather than ItemsSource, because positions are looked up in
            // ItemsSource.
            if ((this.ItemsSource != null) && !this.IsChangingSelectedItemIndexes)
            {
                IEnumerator enumerator = this.ItemsSource.GetEnumerator();
                for (int i = 0; i < e.AddedItems.Count; i++)
                {
                    object item = e.AddedItems[i];

                    enumerator.Reset();

                    int index = 0;
                    while (enumerator.MoveNext())
                    {
                        // Items are matched with == on object, that is by reference, and the first
                        // matching position wins. Each lookup rescans from the start, so the cost
                        // grows with the number of changed items times the list length.
                        if (item == enumerator.Current)
                        {
                            // A position already stored is not added again, so this path adds no
                            // duplicates.
                            if (this.SelectedIndexes.Contains(index))
                            {
                                break;
                            }

                            // Adding to the collection also fires the behavior's handler, which
                            // selects the container that is already being selected and clears the
                            // change flag when it finishes.
                            this.SelectedIndexes.Add(index);
                            break;
                        }

                        index++;
                    }
                }

                for (int i = 0; i < e.RemovedItems.Count; i++)
                {
                    object item = e.RemovedItems[i];

                    enumerator.Reset();

                    int index = 0;
                    while (enumerator.MoveNext())
                    {
                        if (item == enumerator.Current)
                        {
                            if (!this.SelectedIndexes.Contains(index))
                            {
                                break;
                            }

                            // Remove takes out the first entry equal to this position.
                            this.SelectedIndexes.Remove(index);
                            break;
                        }

                        index++;
                    }
                }
            }

            base.OnSelectionChanged(e);
        }

        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListView"]/OnItemsChanged/*'/>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            // The base runs first, so Items already reflects the change when the stored positions
            // are adjusted.
            base.OnItemsChanged(e);
            // The check against Max() does not depend on the order of the collection. Add and
            // Remove shift indexes; other actions leave them as they are.
            if ((e != null)
                && (0 < this.SelectedIndexes.Count)
                && (e.NewStartingIndex <= this.SelectedIndexes.Max()))
            {
                // For Remove, NewStartingIndex is -1, so the guard above passes whenever any
                // position is stored. For Add it passes only when the insertion point is at or
                // before the largest stored position.
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        List<int> newSelectedIndexes = new List<int>();
                        // Example: stored {1, 4} and two items inserted at 3. Walking backwards, 4
                        // becomes 6 and is removed, while 1 is kept; then 6 is appended, giving
                        // {1, 6}. Walking backwards keeps RemoveAt(i) from shifting entries not
                        // yet visited, and Insert(0) keeps the shifted values in their original
                        // order.
                        for (int i = this.SelectedIndexes.Count - 1; 0 <= i; i--)
                        {
                            if (e.NewStartingIndex <= this.SelectedIndexes[i])
                            {
                                newSelectedIndexes.Insert(0, this.SelectedIndexes[i] + e.NewItems.Count);

                                this.SelectedIndexes.RemoveAt(i);
                            }
                        }

                        foreach (int i in newSelectedIndexes)
                        {
                            this.SelectedIndexes.Add(i);
                        }

                        break;
                    case NotifyCollectionChangedAction.Remove:
                        // Entries are visited in ascending order of index, so each shifted entry
                        // reselects the item that an earlier entry deselected.
                        foreach (int selectedIndex in this.SelectedIndexes.OrderBy(x => x).ToList())
                        {
                            // Each value is looked up again because earlier RemoveAt calls move
                            // the entries after them.
                            int position = this.SelectedIndexes.IndexOf(selectedIndex);
                            // Example: stored {2, 5, 7} and two items removed starting at 3.
                            // Position 2 stays, 5 becomes 3 and 7 becomes 5. A stored 3 or 4 lies
                            // in the removed range and is dropped.
                            if (e.OldStartingIndex + e.OldItems.Count <= selectedIndex)
                            {
                                this.SelectedIndexes[position] = selectedIndex - e.OldItems.Count;
                            }
                            else if (e.OldStartingIndex <= selectedIndex)
                            {
                                this.SelectedIndexes.RemoveAt(position);
                            }
                        }

                        break;
                    // Replace, Move and Reset leave the stored positions as they are.
                    default:
                        break;
                }
            }

            // Raised after the positions have been adjusted, once for every items change.
            if (this.ItemsChanged != null)
            {
                this.ItemsChanged(this, e);
            }
        }

        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListView"]/GetContainerForItemOverride/*'/>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Every generated container is a CDtListViewItem, so its deferred click selection
            // applies to all rows.
            return new CDtListViewItem();
        }

        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListView"]/IsItemItsOwnContainerOverride/*'/>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            bool isItemItsOwnContainer = false;
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Items that are already CDtListViewItem instances are used as their own container
            // instead of being wrapped.
            isItemItsOwnContainer = item is CDtListViewItem;
            return isItemItsOwnContainer;
        }

        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListView"]/ItemsChanged/*'/>
        public event EventHandler<NotifyCollectionChangedEventArgs> ItemsChanged;
        
        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListView"]/loaded/*'/>
        private void loaded(object sender, RoutedEventArgs e)
        {
            // Applies every stored position now that containers exist. Rows that are not stored
            // are not deselected here.
            CDtListView.SelectItems(this, this.SelectedIndexes, true);
        }

        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListView"]/CDtSelectedIndexesBehavior/*'/>
        private class CDtSelectedIndexesBehavior
        {
            /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListView"]/ListViewProperty/*'/>
            private CDtListView m_listView;

            /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListView"]/CDtSelectedIndexesBehavior/*'/>
            private CDtSelectedIndexesBehavior()
            {
            }

            /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListView"]/CDtSelectedIndexesBehavior/*'/>
            public CDtSelectedIndexesBehavior(CDtListView i_listView)
            {
                // The list view is fixed at construction, and the private parameterless
                // constructor leaves no public way to create a behavior without one.
                this.m_listView = i_listView;
            }

            /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtListView"]/OnSelectedIndexesCollectionChanged/*'/>
            public void OnSelectedIndexesCollectionChanged(object i_obj, NotifyCollectionChangedEventArgs i_args)
            {
                // OldItems and NewItems hold the int positions removed from or added to
                // SelectedIndexes, which SelectItems turns back into container selection.
                IList oldItems = i_args.OldItems;
                IList newItems = i_args.NewItems;

                try 
                {
                    if(this.m_listView != null)
                    {
                        // Set so that the selection changes made here do not run
                        // OnSelectionChanged's write-back into the collection being changed.
                        this.m_listView.IsChangingSelectedItemIndexes = true;

                        switch (i_args.Action)
                        {
                            // Move changes only the order of the stored positions, not which rows
                            // are selected, so nothing is done.
                            case NotifyCollectionChangedAction.Move:
                                break;
                            case NotifyCollectionChangedAction.Add:
                                CDtListView.SelectItems(this.m_listView, newItems, true);
                                break;
                            case NotifyCollectionChangedAction.Remove:
                                CDtListView.SelectItems(this.m_listView, oldItems, false);
                                break;
                            case NotifyCollectionChangedAction.Replace:
                                CDtListView.SelectItems(this.m_listView, oldItems, false);
                                CDtListView.SelectItems(this.m_listView, newItems, true);
                                break;
                            case NotifyCollectionChangedAction.Reset:
                                // Reset, as raised by Clear, carries no old items, so the whole
                                // selection is dropped instead.
                                this.m_listView.UnselectAll();
                                break;
                            default:
                                break;
                        }
                    }
                }
                finally
                {
                    this.m_listView.IsChangingSelectedItemIndexes = false;
                }
            }
        }
    }
}
