/*
 * Provides the static helpers the list mouse handler relies on. They map between data items,
 * indexes and ListViewItem containers through ItemContainerGenerator, find the CDtEditBox inside a
 * container and hit-test the pointer against container bounds. They also add or remove selection
 * according to SelectionMode, build range selections from the anchor and commit renames. Container
 * lookups give null or -1 unless the generator status is ContainersGenerated, so every caller must
 * expect a missing container. Renames are committed through DoRenameEvent(true), either on the
 * selected item's edit box or on the window's edit box.
 */
using Selnevel.elroVo.Browser.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Selnevel.elroVo.Browser.View {
    /// <summary>
    /// 共通リストの共通ヘルパーメソッドを格納するクラスです。
    /// </summary>
    public static class CDtCommonListUtility {

        /// <summary>
        /// 指定された値のインデックスをアンカーインデックスに保存します。
        /// </summary>
        /// <param name="i_listView">リストビュー。</param>
        /// <param name="i_value">インデックスをアンカーインデックスに保存する値。</param>
        public static void SetAnchorIndex(CDtCommonListView i_listView, object i_value) {
            // This is a linear search by Equals, and the first match wins. When nothing matches,
            // AnchorIndex keeps its old value.
            if ((i_listView != null) && (i_value != null)) {
                for (int i = 0; i < i_listView.Items.Count; ++i) {
                    object item = i_listView.Items[i];
                    if ((item != null) && item.Equals(i_value)) {
                        i_listView.Data.AnchorIndex = i;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 共通リストで、指定された項目を選択項目に含める。
        /// </summary>
        /// <param name="i_listView">リストビュー。</param>
        /// <param name="i_selectedItem">選択項目に含めるアイテム。</param>
        public static void SetSelectedItem(ListBox i_listView, Object i_selectedItem) {
            if ((i_listView != null) && (i_selectedItem != null)) {
                // Single mode replaces the selection. Other modes add to it, so existing
                // selections are kept.
                if (i_listView.SelectionMode.Equals(SelectionMode.Single)) {
                    i_listView.SelectedItem = i_selectedItem;
                } else {
                    i_listView.SelectedItems.Add(i_selectedItem);
                }
            }
        }

        /// <summary>
        /// 指定されたアイテムの選択を削除します。
        /// </summary>
        /// <param name="i_listView">リスト。</param>
        /// <param name="i_removeItem">選択を削除するアイテム。</param>
        public static void RemoveSelectedItem(ListBox i_listView, Object i_removeItem) {
            if (i_listView != null) {
                // In Single mode the selection is cleared whatever i_removeItem is.
                if (i_listView.SelectionMode.Equals(SelectionMode.Single)) {
                    i_listView.SelectedItem = null;
                } else {
                    i_listView.SelectedItems.Remove(i_removeItem);
                }
            }
        }

        /// <summary>
        /// 共通リストからEditBoxを取得します。
        /// </summary>
        /// <param name="i_listView">アイテム。</param>
        /// <param name="index">アイテムのインデックス.</param>
        /// <returns>取得したEditBox。</returns>
        public static CDtEditBox GetEditBox(ItemsControl i_listView, int index) {
            ListViewItem item = GetListViewItemFromIndex(i_listView, index);
            if (item == null) {
                return null;
            } else {
                // The edit box is searched for among the container's visual descendants.
                return CDtViewGetUtility.FindVisualChildEx<CDtEditBox>(item);
            }
        }

        /// <summary>
        /// 複数選択可能なリストから指定されたインデックスの ListViewItem を取得する。
        /// </summary>
        /// <param name="i_listView">複数選択可能なリスト。</param>
        /// <param name="index">インデックス。</param>
        /// <returns>アイテム。</returns>
        public static ListViewItem GetListViewItemFromIndex(ItemsControl i_listView, int index) {
            // While containers are not fully generated this returns null. ContainerFromIndex also
            // gives null for an index that has no container.
            if ((i_listView == null) || (i_listView.ItemContainerGenerator.Status !=
                System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)) {
                return null;
            } else {
                return i_listView.ItemContainerGenerator.ContainerFromIndex(index) as ListViewItem;
            }
        }

        /// <summary>
        /// Uses the same generator-status guard as the index lookup, but maps a data item to its
        /// container.
        /// </summary>
        public static ListViewItem GetListViewItemFromData(ItemsControl i_listView, object data) {
            if ((i_listView == null) || (i_listView.ItemContainerGenerator.Status !=
                System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)) {
                return null;
            } else {
                return i_listView.ItemContainerGenerator.ContainerFromItem(data) as ListViewItem;
            }
        }

        public static int GetIndexFromContainer(ItemsControl i_listView, System.Windows.DependencyObject data) {

            if ((i_listView == null) || (i_listView.ItemContainerGenerator.Status !=
                System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)) {
                return -1;
            }

            // IndexFromContainer gives -1 when the object is not one of this control's containers,
            // the same as the not-generated case above.
            return i_listView.ItemContainerGenerator.IndexFromContainer(data);

        }

        /// <summary>
        /// 選択中のアイテムから、項目名編集 TextBox を取得する。
        /// </summary>
        /// <param name="i_listView">リストビュー。</param>
        /// <returns>項目名編集 TextBox。TextBox が取得できない場合、 null。</returns>
        public static CDtEditBox GetSelectedItemEditBox(ListBox i_listView) {
            // Only an exact single selection yields a box; zero or several selected items give
            // null.
            if ((i_listView != null) && (i_listView.SelectedItems.Count == 1)) {
                // With one item selected, SelectedItem is that item, so the object overload of
                // GetEditBox is used.
                return GetEditBox(i_listView, i_listView.SelectedItem);
            } else {
                return null;
            }
        }

        /// <summary>
        /// 項目から、項目名編集 TextBox を取得する。
        /// </summary>
        /// <param name="i_listView">アイテム。</param>
        /// <param name="data">項目</param>
        /// <returns>項目名編集 TextBox。TextBox が取得できない場合、 null。</returns>
        public static CDtEditBox GetEditBox(ItemsControl i_listView, Object data) {
            ListViewItem item = GetListViewItemFromData(i_listView, data);
            if (item == null) {
                return null;
            } else {
                return CDtViewGetUtility.FindVisualChildEx<CDtEditBox>(item);
            }
        }

        /// <summary>
        /// TextBox上でのイベントかどうか判定する。
        /// </summary>
        /// <param name="i_listView">共通リスト。</param>
        /// <returns>TextBox上でのイベントの場合は true。</returns>
        public static bool IsOverTextBox(ListBox i_listView) {
            CDtEditBox editBox = GetSelectedItemEditBox(i_listView);
            // True only while the rename popup is open and the pointer is over it.
            if ((editBox != null) && (editBox.Popup != null) && (editBox.Popup.IsOpen) && (editBox.Popup.IsMouseOver)) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// RectangleのHitTestを行うためのデリゲート
        /// </summary>
        /// <param name="element">対象とするElement</param>
        /// <returns>対象位置</returns>
        internal delegate Point GetPositionDelegate(IInputElement element);

        /// <summary>
        /// マウスポインタの位置にある項目のインデックスを返す。
        /// </summary>
        /// <param name="i_listView">共通リスト。</param>
        /// <param name="getPosition">マウス座標を取得するデリゲート。</param>
        /// <returns>マウスポインタの位置にある項目のインデックス。項目がない場合、-1を返す。</returns>
        internal static int GetCurrentIndex(ItemsControl i_listView, GetPositionDelegate getPosition) {
            // Scans every item in order and returns the first container whose bounds contain the
            // pointer, skipping items without a container. The cost grows with Items.Count, and
            // the move handler calls this on every move.
            int mouseOverIndex = -1;
            for (int i = 0; i < i_listView.Items.Count; ++i) {
                ListViewItem element = GetListViewItemFromIndex(i_listView, i);
                if (element != null && isMouseOverTarget(element, getPosition)) {
                    mouseOverIndex = i;
                    break;
                }
            }
            return mouseOverIndex;
        }

        private static bool isMouseOverTarget(Visual target, GetPositionDelegate getPosition) {
            if (target != null) {
                // Both the bounds and the pointer position are taken relative to the target, so
                // they share one coordinate space. For a 200x20 item, a pointer at (50, 25) lies
                // below the bounds and does not count.
                var bounds = VisualTreeHelper.GetDescendantBounds(target);
                var mousePos = getPosition((IInputElement)target);
                return bounds.Contains(mousePos);
            }
            return false;
        }

        /// <summary>
        /// マウスドラッグ開始処理が呼ばれた際、共通リスト上のスペースかどうかを判定します。
        /// </summary>
        /// <param name="e">マウスドラッグ開始処理に渡されたパラメータ値。</param>
        /// <param name="i_isMouseOverMemoButton">メモボタンの上か。</param>
        /// <returns>共通リスト上のスペースの場合は true、それ以外は false。</returns>
        internal static bool IsMouseOverSpace(MouseButtonEventArgs e, bool i_isMouseOverMemoButton) {
            // The memo-button check comes first, so it wins over the ScrollViewer and Border
            // tests.
            if (i_isMouseOverMemoButton) { return false; }
            if (e.MouseDevice.DirectlyOver is ScrollViewer) {
                return true;
            }
            Border border = e.MouseDevice.DirectlyOver as Border;
            // A Border with no child counts as empty space, but one that wraps content does not.
            if (border != null && border.Child == null) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 範囲選択する、リストアイテムそれぞれに対して、
        /// アンカー位置から、マウスポインタの位置までLineItemが選択状態にする。
        /// </summary>
        /// <param name="i_listView">リストビュー。</param>
        /// <param name="mousePositionItemIndex">カーソルがある項目のインデックス。</param>
        internal static void SetAreaSelect(CDtCommonListView i_listView, int mousePositionItemIndex) {
            if (i_listView == null) {
                return;
            }

            // The flag stays false until the walk reaches its last step. Going down or up it is set
            // at the pointer's item, which is the last step. In both cases it is set just before
            // that item is selected.
            i_listView.Data.IsSelectComplete = false;
            // The selection is cleared first, so the range is rebuilt from nothing on each call
            // rather than added to.
            i_listView.SelectedIndex = -1;

            // アンカー位置がないときは、リストの先頭から、マウス位置までLineItemが選択状態にする。
            if (i_listView.Data.AnchorIndex > 0) {

                // With anchor 5 and pointer on item 2, the walk selects items 5, 4, 3 and 2. With
                // anchor 2 and pointer on 5 it selects 2 through 5. An anchor of 0 or below takes
                // the else branch, so pointer 3 gives items 0 through 3.
                if (i_listView.Data.AnchorIndex > mousePositionItemIndex) {
                    for (int i = i_listView.Data.AnchorIndex; i >= mousePositionItemIndex; --i) {
                        if (i == mousePositionItemIndex) {
                            i_listView.Data.IsSelectComplete = true;
                        }
                        // The bound check skips indexes past the end of Items, and the Contains
                        // check avoids adding an item twice.
                        if (i < i_listView.Items.Count && !i_listView.SelectedItems.Contains(i_listView.Items[i])) {
                            SetSelectedItem(i_listView, i_listView.Items[i]);
                        }
                    }
                } else {
                    for (int i = i_listView.Data.AnchorIndex; i <= mousePositionItemIndex; ++i) {
                        if (i == mousePositionItemIndex) {
                            i_listView.Data.IsSelectComplete = true;
                        }
                        if (i < i_listView.Items.Count && !i_listView.SelectedItems.Contains(i_listView.Items[i])) {
                            SetSelectedItem(i_listView, i_listView.Items[i]);
                        }
                    }
                }
            } else {
                // If the pointer index is -1, this loop does not run: the selection stays empty
                // and IsSelectComplete stays false.
                for (int i = 0; i <= mousePositionItemIndex; ++i) {
                    if (i == mousePositionItemIndex) {
                        i_listView.Data.IsSelectComplete = true;
                    }
                    if (i < i_listView.Items.Count && !i_listView.SelectedItems.Contains(i_listView.Items[i])) {
                        SetSelectedItem(i_listView, i_listView.Items[i]);
                    }
                }
            }
        }

        /// <summary>
        /// EditBoxにリネームイベント（工程なし）を発行します。
        /// </summary>
        /// <param name="i_listView">共通リストビュー。</param>
        /// <returns>結果。</returns>
        internal static Boolean? RaiseRenameEvent(CDtCommonListView i_listView) {
            // Commits without a clicked item, so there is no focus restore and no deselection
            // afterwards.
            return RaiseRenameEvent(i_listView, null);
        }

        /// <summary>
        /// EditBoxにリネームイベント（工程なし）を発行します。
        /// </summary>
        /// <param name="i_listView">共通リストビュー。</param>
        /// <param name="io_clickedItem">クリック対象のアイテム。</param>
        /// <returns>結果。</returns>
        internal static Boolean? RaiseRenameEvent(CDtCommonListView i_listView, ListViewItem io_clickedItem) {
            Boolean? retValue = null;

            // Anything other than exactly one selected item returns null with nothing committed.
            if (i_listView.SelectedItems.Count.Equals(1)) {
                ListViewItem listViewItem = CDtCommonListUtility.GetListViewItemFromData(i_listView, i_listView.SelectedItems[0]);

                if (listViewItem == null) {
                    return null;
                }

                CDtEditBox editBox = CDtViewGetUtility.FindVisualChildEx<CDtEditBox>(listViewItem);
                // If the box is missing or not editing, the result stays null.
                if (editBox != null && editBox.IsInEditMode) {
                    int index = 0;
                    bool oldIsFocused = false;

                    // クリック対象のアイテムのインデックスを退避する
                    if (io_clickedItem != null) {
                        // The clicked item's data index is saved because the layout update after
                        // renaming can replace containers. The item is then found again by this
                        // index.
                        index = i_listView.Items.IndexOf(io_clickedItem.DataContext);
                        oldIsFocused = io_clickedItem.IsFocused;
                    }

                    // The bool result of DoRenameEvent(true) becomes the nullable result. Its true
                    // or false value drives the branches below.
                    retValue = editBox.DoRenameEvent(true);

                    // リネームに成功した場合は、クリック対象のアイテムにフォーカスを戻す
                    if (retValue.Value) {
                        i_listView.UpdateLayout();

                        if (io_clickedItem != null) {
                            io_clickedItem = CDtCommonListUtility.GetListViewItemFromIndex(i_listView, index);

                            // Focus goes back to the clicked item only if it had focus before the
                            // rename.
                            if (io_clickedItem != null && !io_clickedItem.IsFocused && oldIsFocused) {
                                io_clickedItem.Focus();
                            }
                        }
                    } else {
                        if ((io_clickedItem != null) && (!io_clickedItem.Equals(listViewItem))) {
                            // After a failed rename, a clicked item other than the renamed one is
                            // deselected.
                            io_clickedItem.IsSelected = false;
                        }
                        CDtDefines.Logger.LogError("CDtCommonListView:raiseRenameEvent rename failed.");
                    }
                }
            }
            // Null means nothing was committed; true or false is the rename result.
            return retValue;
        }

        internal static bool RaiseWindowRenameEvent(CDtCommonListView i_listView) {
            // This works on the window-level edit box, whatever the list's selection. It returns
            // false when the list's window does not implement IDtBrowserWindow, has no edit box,
            // or that box is not editing.
            IDtBrowserWindow browserWindow = Window.GetWindow(i_listView) as IDtBrowserWindow;

            if (browserWindow != null && browserWindow.EditBoxControl != null) {
                CDtEditBox editCtrl = browserWindow.EditBoxControl as CDtEditBox;
                if (editCtrl != null && editCtrl.IsInEditMode) {
                    return editCtrl.DoRenameEvent(true);
                }
            }

            return false;
        }

        /// <summary>
        /// 指定されたインデックスの選択項目のリネーム可能判定をfalseにします。
        /// </summary>
        public static void SetIsRenamable(ListBox i_listView, int i_index) {
            if (i_listView != null) {
                // i_index indexes SelectedItems, not Items, so it must be within the current
                // selection count.
                CDtEditBox ctrl = GetEditBox(i_listView, i_listView.SelectedItems[i_index]);
                if (ctrl != null) {
                    ctrl.IsRenamable = false;
                }
            }
        }
    }
}
