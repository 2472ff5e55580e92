/*
 * Lets the user choose which columns of a list view are shown and in what order. The constructor
 * takes a column collection, a monitoring-folder flag and a browser type from the dialog data. It
 * builds one ListBox row per column: a horizontal StackPanel whose first child is a CheckBox, with
 * the column ID stored in the row's Tag. The Up and Down buttons move the selected rows, the
 * selection handler enables or disables those buttons, and Space toggles the check boxes of all
 * selected rows. GetColumnItems reads the rows back in display order, writes the check states into
 * the column objects and reorders both the shown-column list and the full list to match.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// Interaction logic for CDtCabinetDetailedIndicationSetDialog.xaml
    /// </summary>
    public sealed partial class CDtCabinetDetailedIndicationSetDialog : CDtDialogBase
    {
        #region Constant, Field

        /// <summary>
        /// Column collection passed in by the caller. GetColumnItems edits its objects in place and
        /// rewrites its order. Stays null when the first parameter is not a collection of
        /// CDtColumnInfo.
        /// </summary>
        private Collection<CDtColumnInfo> m_allColumnList;
        /// <summary>
        /// Columns actually placed in the list box, in the same order as its rows. GetColumnItems
        /// returns this same collection after reordering it.
        /// </summary>
        private Collection<CDtColumnInfo> m_tempColumnList;
        /// <summary>
        /// True makes the unread-status column's check box editable; see isEnabled.
        /// </summary>
        private bool m_isMonitoringFolder = false;
        #endregion

        #region プロパティ
        public Collection<CDtColumnInfo> AllColumnList
        {
            get
            {
                return this.m_allColumnList;
            }
        }
        #endregion

        /// <summary>
        /// Set from the third constructor parameter. With NewDocumentArrival, the unread-status
        /// column is left out of the list.
        /// </summary>
        private DtBrowserType m_browserType = DtBrowserType.Cabinet;

        #region コンストラクタ (1)
        public CDtCabinetDetailedIndicationSetDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // 共有ディクショナリのマージを行う.
            Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

            InitializeComponent();
            this.m_listViewColumnListBox.Focus();

            // IndividualData must be an object array of exactly three entries: the columns, a bool
            // and a DtBrowserType. Any other shape leaves the list empty, and the casts of entries
            // 1 and 2 throw if those entries hold other types.
            Object[] parameters = i_dialogData != null ? i_dialogData.IndividualData as Object[] : null;
            if ((parameters != null) && (3 == parameters.Length))
            {
                Collection<CDtColumnInfo> columnItems = parameters[0] as Collection<CDtColumnInfo>;
                if (columnItems != null)
                {
                    this.m_allColumnList = columnItems;
                }

                this.m_isMonitoringFolder = (bool)parameters[1];
                this.m_browserType = (DtBrowserType)parameters[2];

                // Created before setColumnItems, which fills it in step with the list box.
                this.m_tempColumnList = new Collection<CDtColumnInfo>();

                this.setColumnItems();
            }

            // Selecting the first row lets the Loaded handler move keyboard focus onto it; an
            // empty list gets no selection.
            if (this.m_listViewColumnListBox.HasItems)
            {
                this.m_listViewColumnListBox.SelectedIndex = 0;
            }
            else
            {
                this.m_listViewColumnListBox.SelectedIndex = -1;
            }
        }
        #endregion

        #region イベントハンドラ実装 (Up Button)
        /// <summary>
        /// Moves the selected rows up. A contiguous block moves up by one row, while a scattered
        /// selection is gathered into one block that starts at the topmost selected row.
        /// </summary>
        private void upButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            if ((this.m_listViewColumnListBox.SelectedItems != null) && (0 != this.m_listViewColumnListBox.SelectedItems.Count))
            {
                int selectedItemCount = this.m_listViewColumnListBox.SelectedItems.Count;
                var selectedItems = this.getSelectedItems();
                // isContinuousList sorts the list as a side effect; the explicit sort below keeps
                // the ascending order the loops rely on.
                var isContinuousList = this.isContinuousList(selectedItems);

                // Indexの若い順に並び変え
                selectedItems.Sort(delegate(ListBoxItem x, ListBoxItem y)
                {
                    return this.m_listViewColumnListBox.Items.IndexOf(x) - this.m_listViewColumnListBox.Items.IndexOf(y);
                });

                // Rows are moved top first, so each one lands in the slot freed by the row above
                // it; e.g. rows 3 and 4 become 2 and 3. The SelectionChanged handler disables Up
                // when row 0 is in the block.
                if (isContinuousList)
                {
                    for (int i = 0; i < selectedItemCount; i++)
                    {
                        ListBoxItem targetItem = selectedItems[i];
                        int index = this.m_listViewColumnListBox.Items.IndexOf(targetItem);

                        // Removing the row from Items drops it from the selection, so it is added
                        // back after reinserting to keep the whole block selected.
                        targetItem.IsSelected = true;
                        this.m_listViewColumnListBox.Items.RemoveAt(index);
                        this.m_listViewColumnListBox.Items.Insert(index - 1, targetItem);
                        this.m_listViewColumnListBox.SelectedItems.Add(targetItem);
                        this.m_listViewColumnListBox.ScrollIntoView(targetItem);
                    }

                    return;
                }

                // Scattered case: with rows 1, 4 and 6 selected, baseIndex is 1 and the rows are
                // reinserted at 1, 2 and 3. Each removal and insertion leaves the rows not yet
                // processed at their old indexes.
                int baseIndex = this.m_listViewColumnListBox.Items.IndexOf(selectedItems[0]);

                for (int i = 0; i < selectedItemCount; i++)
                {
                    ListBoxItem targetItem = selectedItems[i];
                    int currentIndex = this.m_listViewColumnListBox.Items.IndexOf(targetItem);

                    targetItem.IsSelected = true;
                    this.m_listViewColumnListBox.Items.RemoveAt(currentIndex);
                    this.m_listViewColumnListBox.Items.Insert(baseIndex + i, targetItem);
                    this.m_listViewColumnListBox.SelectedItems.Add(targetItem);
                    this.m_listViewColumnListBox.ScrollIntoView(targetItem);
                }
            }
        }
        #endregion

        #region イベントハンドラ実装 (Down Button)
        /// <summary>
        /// Mirror of the Up handler. A contiguous block moves down by one row, and a scattered
        /// selection is gathered into one block that ends at the bottommost selected row.
        /// </summary>
        private void downButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            if ((this.m_listViewColumnListBox.SelectedItems != null) && (0 != this.m_listViewColumnListBox.SelectedItems.Count))
            {
                int selectedItemCount = this.m_listViewColumnListBox.SelectedItems.Count;
                var selectedItems = this.getSelectedItems();
                var isContinuousList = this.isContinuousList(selectedItems);

                // Indexの大きい順に並び変え
                selectedItems.Sort(delegate(ListBoxItem x, ListBoxItem y)
                {
                    return this.m_listViewColumnListBox.Items.IndexOf(y) - this.m_listViewColumnListBox.Items.IndexOf(x);
                });

                // Rows are moved bottom first, so a row never moves onto a selected row that has
                // not moved yet; e.g. rows 3 and 4 become 4 and 5.
                if (isContinuousList)
                {
                    for (int i = 0; i < selectedItemCount; i++)
                    {
                        ListBoxItem targetItem = selectedItems[i];
                        int index = this.m_listViewColumnListBox.Items.IndexOf(targetItem);

                        targetItem.IsSelected = true;
                        this.m_listViewColumnListBox.Items.RemoveAt(index);
                        this.m_listViewColumnListBox.Items.Insert(index + 1, targetItem);
                        this.m_listViewColumnListBox.SelectedItems.Add(targetItem);
                        this.m_listViewColumnListBox.ScrollIntoView(targetItem);
                    }

                    return;
                }

                // baseIndex is the bottommost selected row. With rows 1, 4 and 6 selected, the
                // rows land at 6, 5 and 4 in that order, forming the block 4 to 6.
                int baseIndex = this.m_listViewColumnListBox.Items.IndexOf(selectedItems[0]);

                for (int i = 0; i < selectedItemCount; i++)
                {
                    ListBoxItem targetItem = selectedItems[i];
                    int currentIndex = this.m_listViewColumnListBox.Items.IndexOf(targetItem);

                    targetItem.IsSelected = true;
                    this.m_listViewColumnListBox.Items.RemoveAt(currentIndex);
                    this.m_listViewColumnListBox.Items.Insert(baseIndex - i, targetItem);
                    this.m_listViewColumnListBox.SelectedItems.Add(targetItem);
                    this.m_listViewColumnListBox.ScrollIntoView(targetItem);
                }
            }
        }
        #endregion

        #region イベントハンドラ実装 (OK Button)
        /// <summary>
        /// Only sets the result; the caller reads the choices afterwards through GetColumnItems.
        /// </summary>
        private void okButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Cabinet Detail set パネルの情報に従い、以下の処理を実行する.
            this.Result = DtBrowserDialogResult.OK;

            this.Close();
        }
        #endregion

        #region イベントハンドラ実装 (Cancel Button)
        private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            this.Result = DtBrowserDialogResult.Cancel;

            this.Close();
        }
        #endregion

        #region イベントハンドラ実装 (Listview SelectionChanged)
        /// <summary>
        /// Sets the Up and Down buttons from the current selection; an empty selection leaves them
        /// as they were.
        /// </summary>
        private void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e)
        {
            var selectedItems = this.getSelectedItems();

            if (0 == selectedItems.Count)
            {
                return;
            }

            var isContinuousList = this.isContinuousList(selectedItems);

            selectedItems.Sort(delegate(ListBoxItem x, ListBoxItem y)
            {
                return this.m_listViewColumnListBox.Items.IndexOf(x) - this.m_listViewColumnListBox.Items.IndexOf(y);
            });

            ListBoxItem firstItem = selectedItems[0];
            ListBoxItem lastItem = selectedItems[selectedItems.Count - 1];

            int firstItemIndex = this.m_listViewColumnListBox.Items.IndexOf(firstItem);
            int lastItemIndex = this.m_listViewColumnListBox.Items.IndexOf(lastItem);

            // For a contiguous block, Up is disabled when the block touches row 0 and Down when it
            // touches the last row. Selecting every row disables both, and so does a single row in
            // a one-row list, because the second check overrides the first.
            if (isContinuousList)
            {
                if (0 == firstItemIndex)
                {
                    this.m_upButton.IsEnabled = false;

                    // Down stays usable for a single row at the top, or for a top block that does
                    // not reach the last row.
                    if ((firstItemIndex == lastItemIndex) || (lastItemIndex != this.m_listViewColumnListBox.Items.Count - 1))
                    {
                        this.m_downButton.IsEnabled = true;
                    }
                }

                if (this.m_listViewColumnListBox.Items.Count - 1 == lastItemIndex)
                {
                    this.m_downButton.IsEnabled = false;

                    if (firstItemIndex != 0)
                    {
                        this.m_upButton.IsEnabled = true;
                    }
                }

                // A block clear of both ends may follow a state where one button was disabled, so
                // both are turned back on.
                if ((0 != firstItemIndex) && (this.m_listViewColumnListBox.Items.Count - 1 != lastItemIndex))
                {
                    if (false == this.m_upButton.IsEnabled)
                    {
                        this.m_upButton.IsEnabled = true;
                    }

                    if (false == this.m_downButton.IsEnabled)
                    {
                        this.m_downButton.IsEnabled = true;
                    }
                }

                return;
            }

            // A scattered selection can always be gathered, so both buttons are enabled unless the
            // first selected row is not found in Items.
            if (0 > firstItemIndex)     // 代表Indexが0未満のとき.
            {
                this.m_upButton.IsEnabled = false;
                this.m_downButton.IsEnabled = false;

                return;
            }

            if (false == this.m_upButton.IsEnabled)
            {
                this.m_upButton.IsEnabled = true;
            }

            if (false == this.m_downButton.IsEnabled)
            {
                this.m_downButton.IsEnabled = true;
            }
        }
        #endregion

        #region イベントハンドラ実装 (Window Closing)
        /// <summary>
        /// A close that set no result, such as one from the window's close button, ends up as
        /// Cancel.
        /// </summary>
        private void windowClosingEventHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // [×]ボタン以外でインスタンスを破棄するような処理内容の場合は削除する.
            this.judgeCloseButtonClicked();
        }
        #endregion

        #region イベントハンドラ実装 (Window Loaded)
        /// <summary>
        /// ウィンドウ初期化時のイベントハンドラ.<br/>
        /// </summary>
        /// <param name="i_sender">送信元.</param>
        /// <param name="i_e">Eventパラメータ.</param>
        private void windowLoadedEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            // Moves keyboard focus from the list box onto the selected row, whose KeyDown handler
            // reacts to Space.
            this.setFocusListItem();
        }
        #endregion

        #region メソッド実装 (GetColumnItems)
        /// <summary>
        /// 列項目情報の取得.<br/>
        /// </summary>
        /// <returns>列項目情報.</returns>
        public IList<CDtColumnInfo> GetColumnItems()
        {
            // columnInfo refers to m_tempColumnList itself, so the reordering below changes that
            // collection and the returned list is the same object.
            IList<CDtColumnInfo> columnInfo = this.m_tempColumnList;

            // Rows are visited in display order, and each matching column is removed and re-added
            // at the end. After the loop the columns stand in row order; e.g. rows B, A over
            // columns [A, B] give [B, A].
            foreach (ListBoxItem listItem in this.m_listViewColumnListBox.Items)
            {
                // Tag holds the column ID set by createColumnItem.
                String itemId = listItem.Tag.ToString();

                bool isChecked = CDtCabinetDetailedIndicationSetDialog.isChecked(listItem);

                // The break right after Remove and Add ends this enumeration before it advances
                // over the changed collection, which would otherwise throw.
                foreach (CDtColumnInfo column in this.m_tempColumnList)
                {
                    if (itemId.Equals(column.ID))
                    {
                        // IsVisibleプロパティの確認.
                        if (false == isChecked.Equals(column.IsVisible))
                        {
                            // チェックボックスのセットが可能の場合.
                            if (isEnabled(column))
                            {
                                // 変更されていたら、変更したほうの値をセットする.
                                column.IsVisible = isChecked;
                            }

                            // IsChecked follows the check box even for a disabled column, whose
                            // IsVisible is left unchanged.
                            column.IsChecked = isChecked;

                            // A column whose state changed to checked gets a default width: 50 for
                            // the memo image column, 30 for other image columns and 100 for all
                            // other columns.
                            if (isChecked)
                            {
                                // checkedの場合はWidthを設定する.
                                if (DtColumnStyle.Image.Equals(column.ColumnType))
                                {
                                    if ("Selnevel.elroVo.HasMemo".Equals(column.ID, StringComparison.OrdinalIgnoreCase))
                                    {
                                        // メモ
                                        column.Width = 50;
                                    }
                                    else
                                    {
                                        column.Width = 30;
                                    }
                                }
                                else
                                {
                                    column.Width = 100;
                                }

                                columnInfo.Remove(column);
                                columnInfo.Add(column);
                            }
                            else
                            {
                                columnInfo.Remove(column);
                                columnInfo.Add(column);
                            }
                        }
                        else
                        {
                            columnInfo.Remove(column);
                            columnInfo.Add(column);
                        }

                        // The full list is reordered the same way. Columns it holds that were not
                        // shown in the list box are never moved, so they end up ahead of the moved
                        // ones; e.g. [A, U, B] with rows B, A becomes [U, B, A].
                        if (this.m_allColumnList != null && this.m_allColumnList.Contains(column))
                        {
                            this.m_allColumnList.Remove(column);
                            this.m_allColumnList.Add(column);
                        }

                        break;
                    }
                }
            }

            return columnInfo;
        }
        #endregion

        #region イベントハンドラ実装 (Item KeyDown)
        /// <summary>
        /// Space sets every selected row to one state: checked if any selected row is unchecked,
        /// otherwise unchecked. Disabled check boxes are left as they are.
        /// </summary>
        private void itemKeyDownEventHandler(object sender, KeyEventArgs e)
        {
            if (Key.Space.Equals(e.Key))
            {
                var selectedItems = this.getSelectedItems();

                bool isChecked = true;

                // The loop stops at the first unchecked row with isChecked true, and ends false
                // only when all selected rows are checked. With no selection it stays true and
                // nothing below changes.
                foreach (var item in selectedItems)
                {
                    if (CDtCabinetDetailedIndicationSetDialog.isChecked(item))
                    {
                        isChecked = false;
                    }
                    else
                    {
                        isChecked = true;

                        break;
                    }
                }

                for (int i = 0; i < selectedItems.Count; i++)
                {
                    ListBoxItem targetItem = selectedItems[i];

                    if (targetItem != null)
                    {
                        StackPanel itemPanel = targetItem.Content as StackPanel;

                        if (itemPanel != null)
                        {
                            foreach (object panelItem in itemPanel.Children)
                            {
                                CheckBox checkBox = panelItem as CheckBox;

                                if (checkBox != null)
                                {
                                    // Only the first enabled check box in a row is changed.
                                    if (true.Equals(checkBox.IsEnabled))
                                    {
                                        if (isChecked)
                                        {
                                            checkBox.IsChecked = true;
                                        }
                                        else
                                        {
                                            checkBox.IsChecked = false;
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Marks the key as handled, so the Space press goes no further once the check
                // boxes are set.
                e.Handled = true;
            }
        }
        #endregion

        #region PreviewKeyDown(ListBox)
        /// <summary>
        /// ListBoxプレビュー時KeyDownイベント.<br/>
        /// </summary>
        /// <param name="i_sender">送信元.</param>
        /// <param name="i_e">Eventパラメータ.</param>
        private void listPreviewKeyDownEventHandler(object i_sender, KeyEventArgs i_e)
        {
            // The constructor focuses the list box itself. While it holds focus, focus is passed
            // to the selected row so the row's KeyDown handler receives keys.
            if (this.m_listViewColumnListBox.IsFocused)
            {
                this.setFocusListItem();
            }
        }
        #endregion

        #region メソッド実装 (JudgeCloseButtonClicked)
        /// <summary>
        ///  [×]ボタンでインスタンスが破棄された際の処理.
        /// </summary>
        private void judgeCloseButtonClicked()
        {
            // [×]ボタンでのインスタンス破棄の場合.
            if (DtBrowserDialogResult.None == this.Result)
            {
                // Cancelを入れる.
                this.Result = DtBrowserDialogResult.Cancel;
            }
        }
        #endregion

        #region メソッド実装 (setColumnItems)
        /// <summary>
        /// 列項目情報のセット.<br/>
        /// </summary>
        private void setColumnItems()
        {
            // Rows and m_tempColumnList are filled in step, so right after construction the row at
            // position n matches the temp column at n. With the NewDocumentArrival browser type,
            // the unread-status column is skipped and appears in neither.
            foreach (CDtColumnInfo column in this.m_allColumnList)
            {
                if ((this.m_browserType == DtBrowserType.NewDocumentArrival) && (column.BindingPath.Equals("UnreadStatusImageSource", StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }

                ListBoxItem item = this.createColumnItem(column);
                this.m_tempColumnList.Add(column);
                this.m_listViewColumnListBox.Items.Add(item);
            }
        }
        #endregion

        #region メソッド実装 (createColumnItem)
        /// <summary>
        /// Builds one row: a CheckBox followed by a TextBlock with the column header. isChecked and
        /// the Space handler rely on the check box being the first child.
        /// </summary>
        private ListBoxItem createColumnItem(CDtColumnInfo targetColumn)
        {
            ListBoxItem listItem = new ListBoxItem() { Padding = new Thickness(2, 2, 0, 2) };
            TextBlock textBlock = new TextBlock();
            textBlock.Text = targetColumn.Header.ToString();
            textBlock.VerticalAlignment = VerticalAlignment.Center;

            CheckBox checkBox = new CheckBox();

            // The unread-status column's check box shows its IsChecked flag; every other column
            // shows IsVisible.
            if (targetColumn.BindingPath.Equals("UnreadStatusImageSource", StringComparison.OrdinalIgnoreCase))
            {
                if (targetColumn.IsChecked)
                {
                    checkBox.IsChecked = true;
                }
                else
                {
                    checkBox.IsChecked = false;
                }
            }
            else
            {
                if (targetColumn.IsVisible)
                {
                    checkBox.IsChecked = true;
                }
                else
                {
                    checkBox.IsChecked = false;
                }
            }

            // Not focusable, so keyboard focus stays on the row and Space reaches
            // itemKeyDownEventHandler.
            checkBox.Focusable = false;
            checkBox.VerticalAlignment = VerticalAlignment.Center;
            checkBox.IsEnabled = isEnabled(targetColumn);

            StackPanel panel = new StackPanel();
            panel.Orientation = System.Windows.Controls.Orientation.Horizontal;
            panel.Children.Add(checkBox);
            panel.Children.Add(textBlock);
            listItem.Content = panel;
            // GetColumnItems finds the column for a row by this ID.
            listItem.Tag = targetColumn.ID;
            listItem.KeyDown += new KeyEventHandler(this.itemKeyDownEventHandler);

            return listItem;
        }
        #endregion

        #region メソッド実装 (isChecked)
        /// <summary>
        /// Reads the first child of the row's panel as a CheckBox. A missing panel, a first child
        /// of another type or an indeterminate state counts as unchecked.
        /// </summary>
        private static bool isChecked(ListBoxItem targetItem)
        {
            StackPanel panel = targetItem.Content as StackPanel;
            if ((panel != null) && (panel.Children != null) && (panel.Children.Count > 0))
            {
                CheckBox checkBox = panel.Children[0] as CheckBox;

                if (checkBox != null)
                {
                    if (checkBox.IsChecked.HasValue)
                    {
                        return checkBox.IsChecked.Value;
                    }
                }
            }

            return false;
        }
        #endregion

        #region メソッド実装 (isEnabled)

        /// <summary>
        /// IsEnabled情報を取得する.<br/>
        /// </summary>
        /// <param name="i_columnInfo">カラム情報.</param>
        /// <returns>有効/無効のフラグ.</returns>
        private bool isEnabled(CDtColumnInfo i_columnInfo)
        {
            // Three fixed column IDs are never editable. The unread-status column is editable only
            // when the monitoring-folder flag is true.
            bool returnValue = true;

            if (i_columnInfo.ID.Equals("Selnevel.elroVo.IsCheckout") ||
                i_columnInfo.ID.Equals("Selnevel.elroVo.FileLeafName") ||
                i_columnInfo.ID.Equals("Selnevel.elroVo.FaxRecipientName") ||
                (i_columnInfo.BindingPath.Equals("UnreadStatusImageSource", StringComparison.OrdinalIgnoreCase) && (!m_isMonitoringFolder)))
            {
                returnValue = false;
            }

            return returnValue;
        }

        #endregion

        #region メソッド実装 (setFocusListItem)
        /// <summary>
        /// Does nothing when no row is selected. The selection is captured before focusing and its
        /// items re-added afterwards, so a multi-row selection remains in SelectedItems.
        /// </summary>
        private void setFocusListItem()
        {
            var selectedIndex = this.m_listViewColumnListBox.SelectedIndex;
            var selectedItems = this.getSelectedItems();

            if (0 <= selectedIndex)
            {
                ListBoxItem listBoxItem = this.m_listViewColumnListBox.SelectedItem as ListBoxItem;
                if (listBoxItem != null)
                {
                    if (false == listBoxItem.IsFocused)
                    {
                        listBoxItem.Focus();
                    }
                }

                foreach (var item in selectedItems)
                {
                    this.m_listViewColumnListBox.SelectedItems.Add(item);
                }
            }
        }
        #endregion

        #region getSelectedItems
        /// <summary>
        /// Builds a new list from SelectedItems, so callers can sort it and iterate it while rows
        /// move without enumerating the changing SelectedItems.
        /// </summary>
        private List<ListBoxItem> getSelectedItems()
        {
            List<ListBoxItem> retList = new List<ListBoxItem>();

            foreach (ListBoxItem item in this.m_listViewColumnListBox.SelectedItems)
            {
                retList.Add(item);
            }

            return retList;
        }
        #endregion

        #region 選択要素が連続しているか
        /// <summary>
        /// Sorts the given list by row index in place, then checks that each item's offset from the
        /// first equals its position; e.g. rows 2, 3, 4 give true and rows 2, 4 give false. A null
        /// or empty list counts as contiguous.
        /// </summary>
        private bool isContinuousList(List<ListBoxItem> i_items)
        {
            bool returnValue = true;

            if ((i_items == null) || (0 == i_items.Count))
            {
                return returnValue;
            }

            // Indexの若い順に並び変え
            i_items.Sort(delegate(ListBoxItem x, ListBoxItem y)
            {
                return this.m_listViewColumnListBox.Items.IndexOf(x) - this.m_listViewColumnListBox.Items.IndexOf(y);
            });

            ListBoxItem baseItem = i_items[0];

            for (int i = 0; i < i_items.Count; i++)
            {
                int compareValue = this.m_listViewColumnListBox.Items.IndexOf(i_items[i]) - this.m_listViewColumnListBox.Items.IndexOf(baseItem);

                if (i != compareValue)
                {
                    returnValue = false;
                }
            }

            return returnValue;
        }
        #endregion
    }
}
