/*
 * Turns raw mouse events on a common list view into selection, focus, rename and drag handling.
 * Each public method serves one event and first sorts out where the pointer is: the scrollbar, a
 * column header, the rename popup, an item or empty space. It then records what it found on the
 * shared m_listView.Data, such as the blank flag, the Ctrl and Shift snapshot, the anchor, the
 * press points and the target item. Selection and drag work is passed to a
 * CDtCommonListMouseEventCommon built over the same list view. Press handlers write state that the
 * release and move handlers read later, and the release handlers clear the target item and press
 * points.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Log;
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.View {
    /// <summary>
    /// 共通リストのマウスイベントハンドラです。
    /// </summary>
    public class CDtCommonListMouseEventHandler {
        /// <summary>
        /// 操作対象とする DtCommonListView。
        /// </summary>
        private CDtCommonListView m_listView;

        /// <summary>
        /// マウスイベント処理共通クラス
        /// </summary>
        private CDtCommonListMouseEventCommon m_mouseEventCommon;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_listView">操作対象とする DtCommonListView。</param>
        public CDtCommonListMouseEventHandler(CDtCommonListView i_listView) {
            // Null is rejected here, so no handler below needs to check m_listView.
            if (i_listView == null) {
                throw new ArgumentNullException("i_listView", "i_listView is null.");
            }

            m_listView = i_listView;

            // The helper works on the same list view, so it reads and writes the same Data object
            // as this class.
            m_mouseEventCommon = new CDtCommonListMouseEventCommon(m_listView);
        }

        /// <summary>
        /// PreviewMouseLeftButtonDown イベントに対する処理を行う。
        /// </summary>
        /// <param name="i_e">パラメータ値。</param>
        public void PreviewMouseLeftButtonDownEventHandler(MouseButtonEventArgs i_e) {
            if (i_e == null) {
                // A null argument is logged and the event is ignored rather than thrown.
                CDtDefines.Logger.LogError("e is null at {0}", GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
                return;
            }

            // スクロールバーの上での処理が起こった場合
            if (CDtViewCheckUtility.IsMouseOverScrollbar(m_listView)) {

                // A press on the scrollbar commits a pending rename, both the list's own and the
                // window's, unless the pointer is over the rename popup.
                if (!CDtCommonListUtility.IsOverTextBox(m_listView)) {
                    Boolean? ret = CDtCommonListUtility.RaiseRenameEvent(m_listView);
                    // リネーム失敗、もしく 名称編集モードだった時はイベントを抑制
                    if (ret != null && ret == false) {
                        // Only false, meaning the rename failed, suppresses the click. Null,
                        // meaning nothing was being renamed or the selection was not exactly one
                        // item, and true both let the press go on to the scrollbar.
                        i_e.Handled = true;
                    }
                    // フォーカスがリストビューになくても、リネーム処理を行う
                    CDtCommonListUtility.RaiseWindowRenameEvent(m_listView);
                }

                // Scrollbar presses never reach the blank, modifier or selection logic below.
                return;
            }

            // ListView Header上での処理
            if (CDtViewCheckUtility.IsMouseOverGridViewColumnHeader(i_e, m_listView)) {
                return;
            }

            // Focus is read before item.Focus() below can move it, so the renamable decision sees
            // focus as it was before this click.
            Boolean isFocus = m_listView.IsKeyboardFocusWithin;
            Boolean isMouseOverMemoButton = CDtBrowserCheckUtility.IsMouseOverMemoButton(m_listView);

            Int32 currentIndex = -1;
            ListViewItem item = null;
            CDtEditBox editBox = null;
            Boolean isOverTextBox = CDtCommonListUtility.IsOverTextBox(m_listView);

            // While the rename popup is open and under the pointer, the target is the single
            // selected item rather than whatever item a hit test under the pointer would find.
            if (isOverTextBox && m_listView.SelectedItems.Count == 1) {
                item = CDtCommonListUtility.GetListViewItemFromData(m_listView, m_listView.SelectedItems[0]);
                editBox = CDtCommonListUtility.GetEditBox(m_listView, m_listView.SelectedItems[0]);
                currentIndex = CDtCommonListUtility.GetIndexFromContainer(m_listView, item);
            } else {
                // 要素上での処理の場合
                currentIndex = CDtCommonListUtility.GetCurrentIndex(m_listView, i_e.GetPosition);
                // This rejects the -1 "no item" result and any index past the end of Items.
                if (currentIndex != -1 && currentIndex < m_listView.Items.Count) {
                    item = CDtCommonListUtility.GetListViewItemFromIndex(m_listView, currentIndex);
                    editBox = CDtCommonListUtility.GetEditBox(m_listView, currentIndex);
                }
            }

            // The default is true, so a press that resolves to no item container counts as a press
            // on blank space.
            Boolean mouseDownOnBlank = true;

            //項目がnullでない場合
            if (item != null) {
                // The memo button never counts as space. A ScrollViewer or a Border without a
                // child directly under the pointer does.
                mouseDownOnBlank = CDtCommonListUtility.IsMouseOverSpace(i_e, isMouseOverMemoButton);
                // Focus moves to the item only on a non-blank press. It is skipped while the box
                // is editing and the pointer is over its popup, so the edited text keeps focus.
                if (editBox == null) {
                    if (!mouseDownOnBlank) {
                        item.Focus();
                    }
                } else if (!editBox.IsInEditMode || !isOverTextBox) {
                    // 編集モードでなければフォーカスを設定する
                    if (!mouseDownOnBlank) {
                        item.Focus();
                    }
                }
            }

            // This flag is overwritten on every left press, and the caller passes a blank flag to
            // the release handler.
            if (mouseDownOnBlank) {
                m_listView.Data.MouseDownOnBlank = true;
            } else {
                m_listView.Data.MouseDownOnBlank = false;
            }

            // Ctrlキーが押されているかどうか。
            m_listView.Data.IsCtrlPress = CDtBrowserUtility.IsCtrlPress();

            // Shiftキーが押されているかどうか。
            m_listView.Data.IsShiftPress = CDtBrowserUtility.IsShiftPress();

            // The Ctrl and Shift snapshot stored just above is read later: the left release
            // cancels a slow-click rename when Ctrl was held, and the right press keeps the anchor
            // when Ctrl is held.
            m_mouseEventCommon.PreviewMouseLeftButtonDownSetIsRenamableEventHandler(
                i_e, currentIndex, isFocus, editBox);

            // Only Extended and Single modes get selection handling here; any other SelectionMode
            // skips it.
            if (SelectionMode.Extended.Equals(m_listView.SelectionMode)) {
                m_mouseEventCommon.PreviewMouseLeftButtonDownAtExtendedSelectionModeEventHandler(
                    i_e, currentIndex, item, isOverTextBox, isMouseOverMemoButton);
            } else if (SelectionMode.Single.Equals(m_listView.SelectionMode)) {
                m_mouseEventCommon.PreviewMouseLeftButtonDownAtSingleSelectionModeEventHandler(
                    i_e, currentIndex, item, isOverTextBox, isMouseOverMemoButton);
            }
        }

        /// <summary>
        /// PreviewMouseLeftButtonUp イベントに対する処理を行う。
        /// </summary>
        /// <param name="i_e">パラメータ値。</param>
        /// <param name="i_mouseDownOnBlank"> LeftButtonDownイベントで、選択アイテムなしの場合</param>
        public void PreviewMouseLeftButtonUpEventHandler(MouseButtonEventArgs i_e, Boolean i_mouseDownOnBlank) {
            // The target item is cleared first, so even a release over the scrollbar or header
            // ends the pending target.
            m_listView.Data.MouseDownTargetItem = null;

            // These releases return before MouseLeftDownPoint is reset and before the Extended
            // release handling runs.
            if (CDtViewCheckUtility.IsMouseOverScrollbar(m_listView) || CDtViewCheckUtility.IsMouseOverGridViewColumnHeader(i_e, m_listView)) {
                return;
            }

            CDtEditBox editBox = CDtCommonListUtility.GetSelectedItemEditBox(m_listView);
            if (editBox != null) {
                // ディレクトリは常にリネームが可能な状態であるが、情報の表示状態が編集中の場合は除く。
                if (m_listView.Data.IsCtrlPress && !editBox.IsInEditMode) {
                    // A Ctrl-click cancels the pending slow-click rename unless the box is already
                    // editing.
                    editBox.IsRenamable = false;
                }

                // ファイル、ディレクトリを選択したあと、所定の時間をクリックしたら、リネームの編集モードが表示すになる。
                if (!editBox.IsInEditMode && editBox.IsRenamable) {
                    // The UI thread sleeps for the system double-click time, for example 500 ms,
                    // then DoEvents processes queued input. A second click can then clear
                    // IsRenamable through the double-click handler, so the re-check below fails
                    // and no rename starts.
                    System.Threading.Thread.Sleep(NativeMethods.GetDoubleClickTime());
                    CDtBrowserUtility.DoEvents();

                    // Rename editing starts only if, after the wait, exactly one item is still
                    // selected, the box is still renamable and the pointer is still over it.
                    if (m_listView.SelectedItems.Count == 1 && editBox.IsRenamable && editBox.IsMouseOver) {
                        editBox.DoRenameStartEvent();
                        editBox.IsRenamable = false;
                        // Starting a rename returns without resetting the left press point and
                        // without the Extended release handling.
                        return;
                    } else {
                        editBox.IsRenamable = false;
                    }
                }
            }
            // DEFAULT_POINT marks "no pending press", which the move handler reads for the left
            // button.
            m_listView.Data.MouseLeftDownPoint = CDtCommonListData.DEFAULT_POINT;

            // Single mode has no release-time selection handling.
            if (SelectionMode.Extended.Equals(m_listView.SelectionMode)) {
                m_mouseEventCommon.PreviewMouseLeftButtonUpAtExtendedSelectionModeEventHandler(i_e, i_mouseDownOnBlank);
            }
        }

        /// <summary>
        /// PreviewMouseRightButtonDown イベントに対する処理を行う。
        /// </summary>
        /// <param name="i_e">パラメータ値。</param>
        /// <param name="i_isMouseOverTextBox">マウスポインタの位置が TextBox 上</param>
        public void PreviewMouseRightButtonDownEventHandler(MouseButtonEventArgs i_e, Boolean i_isMouseOverTextBox) {
            // Every selected item's box loses IsRenamable, so a right-click cancels any pending
            // slow-click rename, even when the pointer is over the popup.
            for (int i = 0; i < m_listView.SelectedItems.Count; ++i) {
                CDtCommonListUtility.SetIsRenamable(m_listView, i);
            }

            if (i_isMouseOverTextBox) {
                return;
            }

            Int32 currentIndex = CDtCommonListUtility.GetCurrentIndex(m_listView, i_e.GetPosition);

            if (i_e == null) {
                CDtDefines.Logger.LogError("e is null at {0}", GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
                return;
            }

            if (SelectionMode.Extended.Equals(m_listView.SelectionMode)) {
                // A ScrollViewer directly under the pointer means empty list area. The handler
                // sets the blank flag and records no press point.
                if (i_e.MouseDevice.DirectlyOver is ScrollViewer) {
                    // マウスが右クリックされた場所が「blank」の場合
                    m_listView.Data.MouseDownOnBlank = true;
                    return;
                } else {
                    m_listView.Data.MouseDownOnBlank = false;
                }

                // 範囲選択の時、右クリックメニューを使えるため、処理を追加する。
                m_listView.Data.MouseRightDownPoint = i_e.GetPosition(m_listView);

                // 項目以外の場合、何もしない。
                if (currentIndex < 0) {
                    // A press that hits no item container is also treated as blank, after the
                    // press point has already been stored.
                    m_listView.Data.MouseDownOnBlank = true;
                    return;
                }

                object currentItem = m_listView.Items[currentIndex];
                ListViewItem item = CDtCommonListUtility.GetListViewItemFromIndex(m_listView, currentIndex);
                // Without Ctrl the anchor moves to the right-clicked item, so a later Shift range
                // starts there. With Ctrl the existing anchor is kept.
                if (!m_listView.Data.IsCtrlPress) {
                    m_listView.Data.AnchorIndex = currentIndex;
                }

                // When the helper returns true, the right press point is reset, so the move
                // handler has no stored point for this press, and no target item is recorded.
                if (CDtMouseSelectionHelper.JudgeStartMouseSelection(m_listView, item, i_e)) {
                    m_listView.Data.MouseRightDownPoint = CDtCommonListData.DEFAULT_POINT;
                    return;
                }

                // A Shift right-press records no target item.
                if (!m_listView.Data.IsShiftPress) {
                    m_listView.Data.MouseDownTargetItem = currentItem;
                }
            } else if (SelectionMode.Single.Equals(m_listView.SelectionMode)) {
                // Single mode only ever sets the blank flag to true here and never clears it, so a
                // value from an earlier press can remain.
                if (i_e.MouseDevice.DirectlyOver is ScrollViewer || currentIndex < 0) {
                    m_listView.Data.MouseDownOnBlank = true;
                }
            }
        }

        /// <summary>
        /// PreviewMouseRightButtonUp イベントに対する処理を行う。
        /// </summary>
        /// <param name="i_e">パラメータ値。</param>
        /// <param name="i_mouseDownOnBlank">RightButtonDownがblank上かどうか</param>
        public void PreviewMouseRightButtonUpEventHandler(MouseEventArgs i_e, Boolean i_mouseDownOnBlank) {
            // This is cleared before any early return, just as in the left release.
            m_listView.Data.MouseDownTargetItem = null;

            // ListView Header上での処理
            if (CDtViewCheckUtility.IsMouseOverGridViewColumnHeader(i_e, m_listView)) {
                return;
            }

            if (i_e == null) {
                CDtDefines.Logger.LogError("e is null at {0}", GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
                return;
            }

            // A release over the rename popup changes nothing.
            if (CDtCommonListUtility.IsOverTextBox(m_listView)) {
                return;
            }

            if (SelectionMode.Extended.Equals(m_listView.SelectionMode)) {

                // The right press point is reset before the scrollbar check, so even a release
                // over the scrollbar ends the right-drag candidate.
                m_listView.Data.MouseRightDownPoint = CDtCommonListData.DEFAULT_POINT;

                int currentIndex = CDtCommonListUtility.GetCurrentIndex(m_listView, i_e.GetPosition);
                if (CDtViewCheckUtility.IsMouseOverScrollbar(m_listView)) {
                    return;
                }

                // 項目がないところ(blank)を右クリックされた場合    
                if (currentIndex == -1 || i_e.MouseDevice.DirectlyOver is ScrollViewer) {
                    // Selection is cleared only when the press was on blank too, so a press on an
                    // item released on blank keeps the selection. Focus goes to the list itself
                    // first so no item keeps it.
                    if (i_mouseDownOnBlank) {
                        FocusManager.SetFocusedElement(m_listView, m_listView); // 何もアイテムが選択されていないFocus状態にするため
                        m_listView.UnselectAll();
                    }
                } else {
                    // 左クリックでリネーム中だったらRaise
                    CDtEditBox editBox = CDtCommonListUtility.GetSelectedItemEditBox(m_listView);
                    if (editBox != null && editBox.IsInEditMode) {
                        // Any non-null result, success or failure, ends the handler before the
                        // selection changes. Null means there was nothing to commit.
                        if (CDtCommonListUtility.RaiseRenameEvent(m_listView) != null) {
                            return;
                        }
                    }

                    // 選択中のものに含まれていなかったら
                    // 右クリック時に選択状態は変更する
                    if (!m_listView.SelectedItems.Contains(m_listView.Items[currentIndex])) {
                        // Right-clicking an unselected item replaces the selection with that item.
                        // Right-clicking an item that is already selected keeps a multi-item
                        // selection intact.
                        m_listView.SelectedIndex = currentIndex;
                    }

                    editBox = CDtCommonListUtility.GetEditBox(m_listView, currentIndex);
                    // The clicked item's box loses IsRenamable, so the right-click does not lead
                    // to a slow-click rename.
                    if (editBox != null && editBox.IsRenamable) {
                        editBox.IsRenamable = false;
                    }

                    // 新しい選択状態に見合ったアンカー位置を格納
                    m_listView.Data.AnchorIndex = currentIndex;
                }
            } else if (SelectionMode.Single.Equals(m_listView.SelectionMode) && m_listView.SelectedItems.Count == 1) {
                // In Single mode the release is handled only while exactly one item is selected,
                // and the blank case clears the selection only if the press was also on blank.
                if (CDtCommonListUtility.GetCurrentIndex(m_listView, i_e.GetPosition) == -1 || i_e.MouseDevice.DirectlyOver is ScrollViewer) {
                    if (i_mouseDownOnBlank) {
                        m_listView.UnselectAll();
                    }
                } else {
                    //右クリック時に、項目のレネーム処理は無効にする。
                    CDtCommonListUtility.SetIsRenamable(m_listView, 0);
                }
            }
        }

        /// <summary>
        /// MouseDoubleClick イベントに対する処理を行う (Extended モードのみ)。
        /// </summary>
        /// <param name="i_e">パラメータ値。</param>
        public void MouseDoubleClickAtExtendedSelectionModeEventHandler(MouseButtonEventArgs i_e) {
            if (i_e == null) {
                CDtDefines.Logger.LogError("e is null at {0}", GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
                return;
            }

            // 右ボタンを遷移して他の処理を呼び出されないように防止する
            if (i_e.ChangedButton.Equals(MouseButton.Right)) {
                // A right-button double-click that is still pressed is marked handled, so handlers
                // later in the route skip it.
                if (i_e.ButtonState.Equals(MouseButtonState.Pressed)) {
                    i_e.Handled = true;
                    return;
                }
            }

            m_listView.Data.IsCtrlPress = false;    // ダブルクリック時は強制的にリネーム可に解除する
            // With no selection there is no edit box to update.
            if (m_listView.SelectedItems.Count == 0) {
                return;
            }
            // Only the first selected item's box is updated. If this runs during the wait in the
            // left release handler, the re-check there fails and no rename starts.
            CDtEditBox editBox = CDtCommonListUtility.GetEditBox(m_listView, m_listView.SelectedItems[0]);
            if (editBox != null) {
                editBox.IsRenamable = false;
            }
        }

        /// <summary>
        /// MouseDoubleClick イベントに対する処理を行う (Single モードのみ)。
        /// </summary>
        public void MouseDoubleClickAtSingleSelectionModeEventHandler() {
            // Single mode clears IsRenamable for the one selected item only.
            if (m_listView.SelectedItems.Count == 1) {
                CDtCommonListUtility.SetIsRenamable(m_listView, 0);
            }
        }

        /// <summary>
        /// MouseDown イベントに対する処理を行う。
        /// </summary>
        /// <param name="i_e">パラメータ値。</param>
        public void MouseDownEventHandler(MouseEventArgs i_e) {
            if (i_e == null) {
                CDtDefines.Logger.LogError("e is null at {0}", GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
                return;
            }

            // Scroll bar mouse wheel move, focus to prevent jump out listbox.
            if (i_e.MouseDevice.DirectlyOver is ScrollViewer) {
                // Any mouse button pressed directly over the ScrollViewer gives focus to the list.
                m_listView.Focus();
            }
        }

        /// <summary>
        /// PreviewMouseMove イベントに対する処理を行う。
        /// </summary>
        /// <param name="i_e">パラメータ値。</param>
        public void PreviewMouseMoveEventHandler(MouseEventArgs i_e) {
            // Extended モードの場合のみ処理を行う。
            if (SelectionMode.Extended.Equals(m_listView.SelectionMode)) {
                if (i_e == null) {
                    CDtDefines.Logger.LogError("e is null at {0}", GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name));
                    return;
                }

                // 項目の上でない場合は以下の処理を実施する必要がないので、以下の処理を行わないようにする。
                //   （Ctrl押下状態でマウスがスペースにある場合は処理を行うので、既存の入っていたら削除、ない場合は追加する処理を同一にする。）
                if (CDtCommonListUtility.GetCurrentIndex(m_listView, i_e.GetPosition) < 0 && !m_listView.Data.IsCtrlPress) {
                    // When the pointer is off every item, the move is ignored unless Ctrl is held,
                    // so Ctrl-drags can still begin over empty space.
                    return;
                }

                Boolean? leftButton = null;
                // leftButton is true when only the left button is held, false when only the right
                // is held, and null when neither or both are held.
                if (i_e.LeftButton == MouseButtonState.Pressed && i_e.RightButton != MouseButtonState.Pressed) {
                    leftButton = true;
                } else if (i_e.RightButton == MouseButtonState.Pressed && i_e.LeftButton != MouseButtonState.Pressed) {
                    leftButton = false;
                }
                if (leftButton != null) {
                    // 左右ボタンどちらが押されているか
                    Point mouseDownPoint = (leftButton.Value) ? m_listView.Data.MouseLeftDownPoint : m_listView.Data.MouseRightDownPoint;

                    // The stored press point of the held button is handed to the drag-start
                    // handler together with the event.
                    m_mouseEventCommon.PreviewMouseMoveDragStartEventHandler(mouseDownPoint, i_e);
                } else {
                    // With no single button held, both press points are reset, so a later move
                    // cannot start a drag from an old press.
                    m_listView.Data.MouseLeftDownPoint = CDtCommonListData.DEFAULT_POINT;
                    m_listView.Data.MouseRightDownPoint = CDtCommonListData.DEFAULT_POINT;
                }
            }
        }
    }
}
