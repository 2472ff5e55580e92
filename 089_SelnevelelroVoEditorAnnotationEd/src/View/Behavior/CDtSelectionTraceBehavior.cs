/*
 * Tracks the selection of the Selector it is attached to and republishes it through dependency
 * properties a view can bind to. On each SelectionChanged event the handler applies the removed
 * and added items to a private collection created in OnAttached, looks through the item containers
 * for the one that is focused and stores its DataContext as LastFocusedItem, then exposes the
 * collection as SelectedItems. After that it runs the bound SelectionChanged command, unless the
 * sender reports through IDtContinuousSelectionChange that a continuous change is still under way
 * or CanExecute returns false. The private collection is created in OnAttached, and the handler
 * updates it only while it exists.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Behavior
{
    /// <summary>
    /// 複数音の場合と最後に選択した1つの場合の双方が取って来れるビヘイビアクラス
    /// </summary>
    /// <remarks>
    /// ビヘイビアクラスはデータテンプレートでいう全部入り（データテンプレートは使用しない）を実現している。
    /// </remarks>
    public class CDtSelectionTraceBehavior : Behavior<Selector>
    {
        /// <summary>
        /// 選択アイテム
        /// </summary>
        [ReadOnly(true)]
        public ICollection SelectedItems
        {
            get
            {
                // The as-cast yields null instead of throwing when the stored value is not an
                // ICollection. With the default metadata the value is null until the first
                // selection change.
                return GetValue(SelectedItemsProperty) as ICollection;
            }
            set
            {
                SetValue(SelectedItemsProperty, value);
            }
        }

        /// <summary>
        /// 最後に選択されたアイテム
        /// </summary>
        [ReadOnly(true)]
        public object LastFocusedItem
        {
            get
            {
                // Null until the first selection change. It is reset to null on any change where
                // no generated item container is focused.
                return GetValue(LastFocusedItemProperty);
            }
            set
            {
                SetValue(LastFocusedItemProperty, value);
            }
        }

        /// <summary>
        /// 選択が変更された時に実行されるコマンド
        /// </summary>
        public ICommand SelectionChanged
        {
            // The property is registered with RegisterAttached, but only the value set on this
            // behavior instance is read when a selection changes.
            get { return (ICommand)GetValue(SelectionChangedProperty); }
            set { SetValue(SelectionChangedProperty, value); }
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSelectionTraceBehavior()
        { }

        /// <summary>
        /// 自分の情報を文字列に変害する
        /// </summary>
        /// <returns>自分の情報の文字列</returns>
        public override string ToString()
        {
            // Each part is appended through its own ToString with no separator between them. A
            // null value appends nothing, so with nothing selected the result is "SelectedItems :
            // LastFocusedItem : ".
            StringBuilder resultString = new StringBuilder();
            resultString.Append("SelectedItems : ").Append(this.SelectedItems);
            resultString.Append("LastFocusedItem : ").Append(this.LastFocusedItem);

            return resultString.ToString();
        }

        /// <summary>
        /// ビヘイビアをオブジェクトに付与したときに呼び出される
        /// </summary>
        /// <remarks>
        /// ビヘイビアが付与されため、ビヘイビアのプロパティからビヘイビアを付与する対象のオブジェクトへのイベント登録を行う
        /// </remarks>
        protected override void OnAttached()
        {
            try
            {
                // The start and end log entries wrap the method in try/finally, so the end entry
                // is written even when base.OnAttached or the subscription throws.
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
                base.OnAttached();

                // A fresh collection is created on every attach. It must exist before the
                // subscription on the next line, because the selection handler only tracks items
                // while this field is non-null.
                this.m_selectedItems = new Collection<object>();
                this.AssociatedObject.SelectionChanged += this.associatedObjectSelectionChanged;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// オブジェクトからビヘイビアを外したときに呼び出される
        /// </summary>
        /// <remarks>
        /// ビヘイビアのプロパティからビヘイビアを付与する対象のオブジェクトへのイベント解除を行う
        /// </remarks>
        protected override void OnDetaching()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
                // Unsubscribes first and then empties the collection. SelectedItems still refers
                // to this same object, which is now empty.
                this.AssociatedObject.SelectionChanged -= this.associatedObjectSelectionChanged;
                this.m_selectedItems.Clear();

                base.OnDetaching();

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 選択が変更されたときに呼び出される
        /// </summary>
        /// <param name="i_sender">イベント発行オブジェクト</param>
        /// <param name="i_args">イベントパラメータ</param>
        /// <remarks>
        /// 選択されたアイテムを保持する。
        /// </remarks>
        private void associatedObjectSelectionChanged(object i_sender, SelectionChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Stays null when no generated container is focused, which clears LastFocusedItem
                // for this change.
                object lastFocusedItem = null;

                // When the field is null, the removed and added items are ignored. SelectedItems
                // is then set to null, LastFocusedItem to null, and the command logic below still
                // runs.
                if (this.m_selectedItems != null)
                {
                    // 既存の選択の情報を更新

                    // リストから消えたアイテムは削除
                    if (i_args.RemovedItems != null)
                    {
                        // Removals are applied before additions, so an item that appears in both
                        // lists of one event remains in the collection.
                        foreach (var item in i_args.RemovedItems)
                        {
                            this.m_selectedItems.Remove(item);
                        }
                    }

                    // リストに増えたアイテムを保存
                    if (i_args.AddedItems != null)
                    {
                        foreach (var item in i_args.AddedItems)
                        {
                            // Collection<object> accepts duplicates, and Remove takes out only the
                            // first match. The collection matches the selection as long as each
                            // item is reported once as added before it is reported as removed.
                            this.m_selectedItems.Add(item);
                        }
                    }

                    // paneAnnotationの選択は1つだけにしているのでItemContainerGeneratorから最後に取得したインデックスを進めているだけと解釈する。
                    Selector s = i_sender as Selector;
                    // Asks the attached Selector's generator for the container at each index.
                    // ContainerFromIndex gives null for items without a generated container, so
                    // those are skipped, and the first focused container found ends the search.
                    ItemContainerGenerator ig = this.AssociatedObject.ItemContainerGenerator;
                    for (int i = 0; i < s.Items.Count; ++i)
                    {
                        FrameworkElement ucPaneAnnotationItem = ig.ContainerFromIndex(i) as FrameworkElement;
                        if (ucPaneAnnotationItem != null && ucPaneAnnotationItem.IsFocused)
                        {
                            // The container's DataContext is stored, not the container itself.
                            lastFocusedItem = ucPaneAnnotationItem.DataContext;
                            break;
                        }
                    }
                }

                // 現在の選択情報を保存、最後に選択されたアイテムの保存
                this.LastFocusedItem = lastFocusedItem;
                // The same collection instance is assigned on every event, so bindings observe its
                // contents through one object reference.
                this.SelectedItems = this.m_selectedItems;

                if (this.SelectionChanged != null)
                {
                    // The command runs only if it is set, the sender is not in a continuous
                    // change, and CanExecute(null) returns true. Both calls pass null as the
                    // parameter.
                    var canExecute = true;
                    var continuousSelectionChange = i_sender as IDtContinuousSelectionChange;
                    if (continuousSelectionChange != null)
                    {
                        // For example, while IsContinue stays true, each intermediate step still
                        // updates SelectedItems and LastFocusedItem but does not run the command.
                        if (continuousSelectionChange.IsContinue)
                        {
                            canExecute = false;
                        }
                    }

                    if (canExecute)
                    {
                        canExecute = this.SelectionChanged.CanExecute(null);
                        if (canExecute)
                        {
                            this.SelectionChanged.Execute(null);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Kept private and exposed only through the CLR properties above. Both this property and
        /// LastFocusedItemProperty default to null.
        /// </summary>
        private static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register("SelectedItems",
                                                                                                      typeof(ICollection),
                                                                                                      typeof(CDtSelectionTraceBehavior),
                                                                                                      new PropertyMetadata(null));

        private static readonly DependencyProperty LastFocusedItemProperty = DependencyProperty.Register("LastFocusedItem",
                                                                                                  typeof(object),
                                                                                                  typeof(CDtSelectionTraceBehavior),
                                                                                                  new PropertyMetadata(null));

        /// <summary>
        /// 選択が変更された時に実行されるコマンドのプロパティ
        /// </summary>
        public static readonly DependencyProperty SelectionChangedProperty = DependencyProperty.RegisterAttached("SelectionChanged",
                                                                         typeof(ICommand),
                                                                         typeof(CDtSelectionTraceBehavior),
                                                                         new FrameworkPropertyMetadata(
                                                                                                       null,
                                                                                                       FrameworkPropertyMetadataOptions.None
                                                                                                       )
                                                                         );

        /// <summary>
        ///    選択アイテム
        /// </summary>
        private Collection<object> m_selectedItems;
    }
}
