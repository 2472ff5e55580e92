/*
 * Implements the selection, anchor, visible-range and drag-start behaviour of a WPF list view.
 * CDtCommonListData holds per-view state: modifier flags, press positions, the item under the last
 * left press, a flag that defers a selection change to mouse-up, and the range-selection anchor.
 * CDtCommonListEventHandler subscribes to the view's layout and item-container events, keeps the
 * horizontal scroll bar and the anchor consistent, and rebuilds VisibleItems from the scroll
 * position. CDtCommonListMouseEventCommon runs the left-button down/up and mouse-move steps. When
 * a mouse-down handler sets IsMouseUpSelectionRevision and the press position, a later mouse-up or
 * drag-start reads and clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// 表示するListViewデータを保持するクラス
    /// </summary>
    public class CDtCommonListData
    {
        /// <summary>
        /// Modifier flags that the mouse handlers below read instead of querying the keyboard;
        /// nothing in this file sets them, so they must be updated before those handlers run.
        /// </summary>
        private bool m_isCtrlPress;
        private bool m_isShiftPress;
        /// <summary>
        /// Data item under the last left press in extended mode;
        /// PreviewMouseMoveDragStartEventHandler reads it once and then sets it back to null.
        /// </summary>
        private object m_mouseDownTargetItem;
        /// <summary>
        /// Set by the mouse-down handlers when they leave the selection change to mouse-up; cleared
        /// by the mouse-up handler and by the start of a drag, so only one of the two acts on it.
        /// </summary>
        private bool m_isMouseUpSelectionRevision;
        private bool m_mouseDownOnBlank;
        /// <summary>
        /// Created lazily by BeforeSelectedItems; nothing in this file adds to it.
        /// </summary>
        private IList m_beforeSelectedItems;

        /// <summary>
        /// 選択アンカー
        /// </summary>
        public int AnchorIndex
        {
            get
            {
                return m_anchorIndex;
            }
            set
            {
                m_anchorIndex = value;
            }
        }

        /// <summary>
        /// Ctrlキーフラグ
        /// </summary>
        public bool IsCtrlPress
        {
            get
            {
                return m_isCtrlPress;
            }
            set
            {
                m_isCtrlPress = value;
            }
        }

        /// <summary>
        /// Shiftキーフラグ
        /// </summary>
        public bool IsShiftPress
        {
            get
            {
                return m_isShiftPress;
            }
            set
            {
                m_isShiftPress = value;
            }
        }

        /// <summary>
        /// 左クリック押下位置
        /// </summary>
        public Point MouseLeftDownPoint
        {
            get
            {
                return m_mouseLeftDownPoint;
            }
            set
            {
                m_mouseLeftDownPoint = value;
            }
        }

        /// <summary>
        /// 右クリック押下位置
        /// </summary>
        public Point MouseRightDownPoint
        {
            get
            {
                return m_mouseRightDownPoint;
            }
            set
            {
                m_mouseRightDownPoint = value;
            }
        }

        /// <summary>
        /// リストビュー上の左クリック押下位置アイテム
        /// </summary>
        public object MouseDownTargetItem
        {
            get
            {
                return m_mouseDownTargetItem;
            }
            set
            {
                m_mouseDownTargetItem = value;
            }
        }

        /// <summary>
        /// マウスアップ時選択状態調整フラグ
        /// </summary>
        public bool IsMouseUpSelectionRevision
        {
            get
            {
                return m_isMouseUpSelectionRevision;
            }
            set
            {
                m_isMouseUpSelectionRevision = value;
            }
        }

        /// <summary>
        /// リストビューの空き領域を左クリックし押したフラグ
        /// </summary>
        public bool MouseDownOnBlank
        {
            get
            {
                return m_mouseDownOnBlank;
            }
            set
            {
                m_mouseDownOnBlank = value;
            }
        }

        /// <summary>
        /// 選択完了
        /// </summary>
        public bool IsSelectComplete
        {
            get
            {
                return m_isSelectComplete;
            }
            set
            {
                m_isSelectComplete = value;
            }
        }

        /// <summary>
        /// 変更前選択アイテム一覧
        /// </summary>
        public IList BeforeSelectedItems
        {
            // Creates an empty ArrayList on first access, so callers never get null and always
            // receive the same list instance afterwards.
            get
            {
                if (null == m_beforeSelectedItems)
                {
                    m_beforeSelectedItems = new ArrayList();
                }

                return m_beforeSelectedItems;
            }
        }

        /// <summary>
        /// -1 means there is no anchor; itemContainerGeneratorItemsChangedHandler resets it to -1
        /// when the item count shrinks to or below the anchor.
        /// </summary>
        private int m_anchorIndex = -1;
        /// <summary>
        /// Sentinel for no usable press position; the drag-start check returns at once when it sees
        /// this value, so assigning it cancels any pending drag.
        /// </summary>
        internal static readonly Point DEFAULT_POINT = new Point(-10000, -10000);
        private Point m_mouseLeftDownPoint = DEFAULT_POINT;
        private Point m_mouseRightDownPoint = DEFAULT_POINT;
        /// <summary>
        /// Stays true except inside the short blocks below that clear the selection by code, where
        /// it is set to false and then restored immediately.
        /// </summary>
        private bool m_isSelectComplete = true;
        /// <summary>
        /// Only the bottom value, 16, is used; SetVisibleItems subtracts it from the viewport
        /// height before counting rows.
        /// </summary>
        internal static readonly Thickness BLANK_AREA_SIZE = new Thickness(0, 0, 0, 16);
    }

    /// <summary>
    /// CommonListViewのイベントハンドラ
    /// </summary>
    public class CDtCommonListEventHandler
    {
        private CDtCommonListView m_listView;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_listView">CommonListView</param>
        /// <exception cref="ArgumentNullException">i_listViewがnullの場合</exception>
        public CDtCommonListEventHandler(CDtCommonListView i_listView)
        {
            if (i_listView == null)
            {
                throw new ArgumentNullException("i_listView", "i_listView is null.");
            }

            m_listView = i_listView;
            // Both subscriptions are made for the whole lifetime of this handler and are not
            // removed anywhere in this class.
            m_listView.LayoutUpdated += new EventHandler(layoutUpdatedHandler);
            m_listView.ItemContainerGenerator.ItemsChanged += new ItemsChangedEventHandler(itemContainerGeneratorItemsChangedHandler);
        }

        /// <summary>
        /// レイアウト変更中に行なわれる一連のイベント。
        /// </summary>
        /// <param name="i_sender">オブジェクト(不要)</param>
        /// <param name="i_e">イベント引数(不要)</param>
        private void layoutUpdatedHandler(object i_sender, EventArgs i_e)
        {
            setHorizontalScrollBarVisibilityProperty();
        }

        /// <summary>
        /// 水平方向スクロールバーの表示状態を設定する
        /// </summary>
        private void setHorizontalScrollBarVisibilityProperty()
        {
            if (m_listView.ScrollViewer != null)
            {
                // Shows the bar only when the content is wider than the viewport; Hidden hides the
                // bar without disabling horizontal scrolling.
                if (m_listView.ScrollViewer.ViewportWidth < m_listView.ScrollViewer.ExtentWidth)
                {
                    m_listView.ScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
                }
                else
                {
                    m_listView.ScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
                }
            }
        }

        /// <summary>
        /// ItemContainerGeneratorのItemが追加、削除、変更または再構成されると発生するイベント
        /// </summary>
        /// <param name="i_sender">オブジェクト(不要)</param>
        /// <param name="i_e">イベント引数(不要)</param>
        private void itemContainerGeneratorItemsChangedHandler(object i_sender, ItemsChangedEventArgs i_e)
        {
            // Keeps the anchor a valid index after items are removed: for example, an anchor of 5
            // with the count dropping to 5 becomes -1, while an anchor already at -1 is left
            // unchanged.
            if (m_listView.Data.AnchorIndex >= m_listView.Items.Count)
            {
                m_listView.Data.AnchorIndex = -1;
            }
        }

        /// <summary>
        /// ScrollViewerのLoadedイベント
        /// </summary>
        /// <param name="i_sender">オブジェクト(不要)</param>
        /// <param name="i_e">イベント引数(不要)</param>
        internal void ScrollViewerLoadedEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            // Both Loaded and ScrollChanged rebuild VisibleItems from scratch, so the list always
            // reflects the latest scroll position.
            SetVisibleItems();
        }

        /// <summary>
        /// ScrollViewerのScrollChangedイベント
        /// </summary>
        /// <param name="i_sender">オブジェクト(不要)</param>
        /// <param name="i_e">イベント引数(不要)</param>
        internal void ScrollChangedEventHandler(object i_sender, ScrollChangedEventArgs i_e)
        {
            SetVisibleItems();
        }

        /// <summary>
        /// 可視領域内のアイテムを更新
        /// </summary>
        internal void SetVisibleItems()
        {
            // Returns early before the ScrollViewer has loaded or when there is no VisibleItems
            // collection; the ScrollViewerLoadedEventHandler call repeats the work once loading
            // finishes.
            if (m_listView == null
                || m_listView.ScrollViewer == null
                || !m_listView.ScrollViewer.IsLoaded
                || m_listView.VisibleItems == null)
            {
                return;
            }
            // An empty list, or a view whose preview pane is hidden, leaves VisibleItems empty
            // instead of leaving stale entries in it.
            if (m_listView.Items.Count == 0)
            {
                m_listView.VisibleItems.Clear();
                return;
            }
            //サムネイル表示でない場合、
            if (!CDtPreviewUtility.IsPreviewPaneVisible(m_listView))
            {
                m_listView.VisibleItems.Clear();
                return;
            }

            // A VirtualizingStackPanel selects the row-list calculation; otherwise the code looks
            // for the tile panel, and if neither is found, VisibleItems is left as it was.
            if (CDtViewGetUtility.FindVisualChildEx<VirtualizingStackPanel>(m_listView) != null)
            {
                double headerHeight = 0;
                GridViewColumnHeader gvh = CDtViewGetUtility.FindVisualChildEx<GridViewColumnHeader>(m_listView);
                if (gvh != null)
                {
                    headerHeight = gvh.ActualHeight;
                }
                //表示領域要素の数の算出
                var topPos = (int)m_listView.ScrollViewer.VerticalOffset;
                double viewportHeight = m_listView.ScrollViewer.ActualHeight - headerHeight;
                // The cast applies before the integer division. Example: ActualHeight 300, header
                // 30 gives 270; minus 16 is 254; 254 / 27 is 9; plus 1 gives 10 items, starting at
                // the item whose index equals the truncated vertical offset.
                int visibleItemCount = (int)(viewportHeight - CDtCommonListData.BLANK_AREA_SIZE.Bottom) / 27 + 1;

                // Items are added in three groups: first the visible range, then up to
                // OutofViewPrefetchItemNum items below it, then up to the same number above it in
                // reverse order. Every index is bounded by Items.Count.
                m_listView.VisibleItems.Clear();
                //表示領域内のアイテム数をセット
                for (int itemCount = topPos; itemCount < topPos + visibleItemCount && itemCount < m_listView.Items.Count; itemCount++)
                {
                    m_listView.VisibleItems.Add(m_listView.Items[itemCount]);
                }
                //表示領域の上位、下位に配置されているアイテム数をプリフェッチアイテム数分の線をセット
                for (int itemCount = topPos + visibleItemCount; itemCount < topPos + visibleItemCount + m_listView.OutofViewPrefetchItemNum && itemCount < m_listView.Items.Count; itemCount++)
                {
                    m_listView.VisibleItems.Add(m_listView.Items[itemCount]);
                }
                // Walks upward from the item just above the first visible one; with topPos 2 and a
                // prefetch count of 5, only indexes 1 and 0 are added, because the loop stops
                // below zero.
                for (int itemCount = topPos - 1; itemCount > topPos - 1 - m_listView.OutofViewPrefetchItemNum && itemCount >= 0; itemCount--)
                {
                    if (itemCount < m_listView.Items.Count)
                    {
                        m_listView.VisibleItems.Add(m_listView.Items[itemCount]);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                // Tile layout: GetVisibleRange supplies the first and last visible indexes, and
                // the first row is handled separately once the panel has scrolled vertically.
                CDtVirtualizingTilePanel CDtVTP = CDtViewGetUtility.FindVisualChildEx<CDtVirtualizingTilePanel>(m_listView);
                if (CDtVTP != null)
                {
                    int firstVisibleIndex;
                    int lastVisibleIndex;
                    CDtVTP.GetVisibleRange(out firstVisibleIndex, out lastVisibleIndex);

                    int topHiddenIndex;
                    //tileViewの場合は横スクロールを行うとき、リコードが欠けるため
                    if (CDtVTP.VerticalOffset > 0)
                    {
                        // Once scrolled, the first row is added after the rest of the range.
                        // Example: first 8, _ChildrenPerRow 4, last 23 adds 12–23 and then 8–11;
                        // at offset 0 it adds 8–23 in order.
                        topHiddenIndex = firstVisibleIndex + CDtVTP._ChildrenPerRow;
                    }
                    else
                    {
                        topHiddenIndex = firstVisibleIndex;
                    }
                    m_listView.VisibleItems.Clear();
                    for (int itemCount = topHiddenIndex; itemCount <= lastVisibleIndex && itemCount < m_listView.Items.Count; itemCount++)
                    {
                        m_listView.VisibleItems.Add(m_listView.Items[itemCount]);
                    }
                    // The indexes are equal when there is no vertical offset; in that case the
                    // first loop has already added the whole range.
                    if (topHiddenIndex != firstVisibleIndex)
                    {
                        for (int itemCount = firstVisibleIndex; itemCount < topHiddenIndex && itemCount < m_listView.Items.Count; itemCount++)
                        {
                            m_listView.VisibleItems.Add(m_listView.Items[itemCount]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// キーボードのフォーカスが移ったときに発生するイベント		
        /// </summary>
        /// <param name="i_sender">オブジェクト(不要)</param>
        /// <param name="i_e">イベント引数(不要)</param>
        /// <remarks>リストビューアイテムにフォーカスが移動した時に起動する</remarks>
        internal void ListViewItemGotKeyboardFocus(object i_sender, KeyboardFocusChangedEventArgs i_e)
        {
            // 範囲選択可能な状況ならキーボードフォーカスの位置で新規に範囲選択を開始
            bool isShiftPress = Common.CDtBrowserUtility.IsShiftPress();
            bool isDirectionKeyPress = Common.CDtBrowserUtility.IsDirectionKeyPress();

            bool isCtrlPress = Common.CDtBrowserUtility.IsCtrlPress();

            // With Shift and an arrow key, a range is selected up to the focused item; with an
            // arrow key alone, the anchor moves to it; with Ctrl held, nothing changes. The item's
            // index is found by the first Equals match on its Content.
            ListViewItem item = i_sender as ListViewItem;
            //カーソル移動をしているかどうか
            if (isShiftPress && isDirectionKeyPress)
            {
                if (item != null)
                {
                    object taget = item.Content;
                    if (null != taget && m_listView.Items.Contains(taget))
                    {
                        // A linear scan with Equals that picks the first equal item, so with
                        // duplicate data items the lowest index wins. Marking the event handled
                        // stops further focus handling.
                        for (int i = 0; i < m_listView.Items.Count; i++)
                        {
                            object itemTarget = m_listView.Items[i];
                            if (null != itemTarget && itemTarget.Equals(taget))
                            {
                                CDtCommonListUtility.SetAreaSelect(m_listView, i);
                                i_e.Handled = true;
                                return;
                            }
                        }
                    }
                }
            }
            else if (!isCtrlPress)
            {//Ctrlを押しながらの方向キーは動いてはいけない
                // A plain arrow key moves the anchor without selecting anything, so a later
                // Shift+arrow extends from the new position.
                if (isDirectionKeyPress)
                {
                    if (item != null)
                    {
                        object taget = item.Content;
                        if (null != taget && m_listView.Items.Contains(taget))
                        {
                            for (int i = 0; i < m_listView.Items.Count; i++)
                            {
                                object itemTarget = m_listView.Items[i];
                                if (null != itemTarget && itemTarget.Equals(taget))
                                {
                                    m_listView.Data.AnchorIndex = i;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ListViewItemでキーボードが押されていて、イベントがフォーカスを受信するたびに発生するイベント。
        /// </summary>
        /// <param name="i_sender">オブジェクト(不要)</param>
        /// <param name="i_e">イベント引数(不要)</param>
        internal void ListViewItemPreviewKeyDown(object i_sender, KeyEventArgs i_e)
        {
            var isLeftButtonPressed = Mouse.LeftButton.Equals(MouseButtonState.Pressed);
            var isRightButtonPressed = Mouse.RightButton.Equals(MouseButtonState.Pressed);

            // Drops a mouse capture left over from a press that has already ended, so keyboard
            // input is not held by the capture.
            if (!isLeftButtonPressed && !isRightButtonPressed && m_listView.IsMouseCaptured)
            {
                m_listView.ReleaseMouseCapture();
            }

            // ctrlを押しながら、スペースを押す（選択する）
            bool isCtrlPress = Common.CDtBrowserUtility.IsCtrlPress();
            bool isSpacePress = Common.CDtBrowserUtility.IsSpacePress();
 
            // Ctrl+Space only moves the anchor to the focused item here; any change to the
            // selection itself is left to other handlers.
            if (isCtrlPress && isSpacePress)
            {
                ListViewItem item = i_sender as ListViewItem;

                if (item != null)
                {
                    object taget = item.Content;

                    if (null != taget && m_listView.Items.Contains(taget))
                    {
                        for (int i = 0; i < m_listView.Items.Count; i++)
                        {
                            object itemTarget = m_listView.Items[i];
                            if (null != itemTarget && itemTarget.Equals(taget))
                            {
                                m_listView.Data.AnchorIndex = i;
                                break;
                            }
                        }
                    }
                }
            }

            // 2014/1/31 対応 UCD修正対応 -J start
            if (i_e.Key.Equals(Key.L))
            {
                // Pressing L always releases the mouse capture, whatever the button state.
                m_listView.ReleaseMouseCapture();
            }
            // 2014/1/31 対応 UCD修正対応 -J end
        }
    }
	
    /// <summary>
    /// 共通のマウスイベントメソッド
    /// </summary>
    internal class CDtCommonListMouseEventCommon
    {
        private CDtCommonListView m_listView;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_listView">CommonListView</param>
        /// <exception cref="ArgumentNullException">i_listViewがnullの場合</exception>
        public CDtCommonListMouseEventCommon(CDtCommonListView i_listView)
        {
            if (i_listView == null)
            {
                throw new ArgumentNullException("i_listView", "i_listView is null.");
            }

            m_listView = i_listView;
        }

        /// <summary>
        /// マウスの左ボタンが押された時に発生するイベント(IsRenamableの設定用)		
        /// </summary>
        /// <param name="i_e">イベント引数</param>
        /// <param name="i_index">マウスの左ボタンが押されたリストビューアイテムのインデックス</param>
        /// <param name="i_isKeyboardFocusWithin">マウスの左ボタンが押されたリストビューアイテムがフォーカスを持っているかどうか</param>
        /// <param name="i_targetEditBox">マウスの左ボタンが押されたリストビューアイテム内のEditBox</param>
        public void PreviewMouseLeftButtonDownSetIsRenamableEventHandler(MouseButtonEventArgs i_e, int i_index, bool i_isKeyboardFocusWithin, CDtEditBox i_targetEditBox)
        {
            // Works from the stored modifier flags rather than the live keyboard state, so the
            // flags must be current before this runs.
            bool isModifierKeyPress = m_listView.Data.IsCtrlPress || m_listView.Data.IsShiftPress;

            // Only a single selection can become renamable. With two or more items selected, every
            // edit box found gets IsRenamable set to false.
            for (int i = 0; i < m_listView.SelectedItems.Count; i++)
            {
                CDtEditBox selectedEditbox = CDtCommonListUtility.GetEditBox(m_listView, m_listView.SelectedItems[i]);
                if (selectedEditbox != null)
                {
                    // All conditions must hold: one selected item, no modifier, a valid index, not
                    // already editing, focus inside the item, a single click, and the pointer over
                    // the selected edit box.
                    if ((m_listView.SelectedItems.Count == 1) && !isModifierKeyPress && i_index != -1 && !selectedEditbox.IsInEditMode && i_isKeyboardFocusWithin && i_e.ClickCount <= 1
                        && selectedEditbox.IsMouseOver)
                    {
                        // The clicked edit box and the selected one are compared by Text, so the
                        // flag is set only for a second click on the name of the already selected
                        // item.
                        if (i_targetEditBox != null && i_targetEditBox.Text == selectedEditbox.Text)
                        {
                            selectedEditbox.IsRenamable = true;
                        }
                        else
                        {
                            selectedEditbox.IsRenamable = false;
                        }
                        break;
                    }
                    else
                    {
                        // Any selected item that fails the conditions loses the flag, so a stale
                        // true value from an earlier click cannot trigger a rename.
                        selectedEditbox.IsRenamable = false;
                    }
                }
            }
        }

        /// <summary>
        /// ExtendedSelectionModeであり、左クリックが押された際の処理
        /// </summary>
        /// <param name="i_e">イベント引数</param>
        /// <param name="i_index">マウスの左ボタンが押されたリストビューアイテムのインデックス</param>
        /// <param name="i_clickedItem">マウスの左ボタンが押されたリストビューアイテム(コントロールとしてのインスタンス)</param>
        /// <param name="i_isMouseOverTextBox">マウスポインタがフォルダ名等のテキストボックスの上かどうか</param>
        /// <param name="i_isMouseDownOnMemoButton">ファイル一覧でメモボタンが押されたかどうか</param>
        public void PreviewMouseLeftButtonDownAtExtendedSelectionModeEventHandler(MouseButtonEventArgs i_e, int i_index, ListViewItem i_clickedItem, bool i_isMouseOverTextBox, bool i_isMouseDownOnMemoButton)
        {
            // Whichever path returns, the finally block raises CLVPreviewMouseLeftButtonDownEvent,
            // even when the event arguments are null.
            try
            {
                // Clears the state from the previous press so a new press never acts on a stale
                // deferred selection or drag target.
                m_listView.Data.IsMouseUpSelectionRevision = false;
                m_listView.Data.MouseDownTargetItem = null;

                if (i_e == null)
                {
                    CDtDefines.Logger.LogError("e is null at {0}", new object[] { this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName() });
                    return;
                }

                // 2013/02/12 対応 履歴BOX対応 -J start
                if (i_e.MouseDevice.DirectlyOver as ScrollViewer != null)
                {
                    // A press straight on the ScrollViewer (empty space) only raises the rename
                    // events; a false result ends the handling before the window-level rename
                    // event is raised.
                    bool? isRenamed = CDtCommonListUtility.RaiseRenameEvent(m_listView);
                    // 2014/1/31 対応 UCD修正対応 -J start
                    if (isRenamed.HasValue && !isRenamed.Value)
                    {
                        return;
                    }
                    // 2014/1/31 対応 UCD修正対応 -J end

                    CDtCommonListUtility.RaiseWindowRenameEvent(m_listView);
                    return;
                }
                // 2013/02/12 対応 履歴BOX対応 -J end

                m_listView.Data.MouseLeftDownPoint = i_e.GetPosition(m_listView);

                // The press position has already been stored at this point, but a negative index
                // ends the handling before any selection state changes.
                if (i_index < 0)
                {
                    //Hubフォルダ一覧の存在する領域を左クリックされた場合にフォルダ選択イベントを
                    //登録するとファイルが更新されてしまうのでイベントを登録しない
                    return;
                }

                // Without Shift, the press goes to the non-range handler below, which keeps its
                // own deferred-selection rules.
                if (!m_listView.Data.IsShiftPress)
                {
                    this.previewMouseLeftButtonDownAtExtendedSelectionModeNotShiftEventHandler(i_e, i_index, i_clickedItem, i_isMouseOverTextBox, i_isMouseDownOnMemoButton);
                    return;
                }

                // Shift-click outside the name box: a false result from the rename event ends the
                // press and marks it handled; otherwise the window-level rename event is raised.
                if (!i_isMouseOverTextBox)
                {
                    bool? result = CDtCommonListUtility.RaiseRenameEvent(m_listView, i_clickedItem);
                    if (result.HasValue && !result.Value)
                    {
                        i_e.Handled = true;
                        return;
                    }
                    else if (CDtCommonListUtility.RaiseWindowRenameEvent(m_listView))
                    {
                        // empty
                    }
                }
                else
                {
                    // Shift-click on a name box that is being edited leaves the press to the edit
                    // box and changes no selection.
                    CDtEditBox editBox = CDtCommonListUtility.GetSelectedItemEditBox(m_listView);
                    if (editBox != null && editBox.IsInEditMode)
                    {
                        return;
                    }
                }

                // The range selection from the anchor to this index is made only if the clicked
                // container has focus.
                if (i_clickedItem != null && i_clickedItem.IsFocused)
                {
                    CDtCommonListUtility.SetAreaSelect(m_listView, i_index);
                }

                // Marked handled so the built-in ListView selection does not override the range
                // just set.
                i_e.Handled = true;
            }
            finally
            {
                m_listView.RaiseEvent(new RoutedEventArgs(CDtCommonListView.CLVPreviewMouseLeftButtonDownEvent));
            }
        }

        /// <summary>
        /// ExtendedSelectionModeであり、Shiftキーが押されておらず、左クリックが押された際の処理
        /// </summary>
        /// <param name="i_e">イベント引数</param>
        /// <param name="i_index">マウスの左ボタンが押されたリストビューアイテムのインデックス</param>
        /// <param name="i_clickedItem">マウスの左ボタンが押されたリストビューアイテム(コントロールとしてのインスタンス)</param>
        /// <param name="i_isMouseOverTextBox">マウスポインタがフォルダ名等のテキストボックスの上かどうか</param>
        /// <param name="i_isMouseDownOnMemoButton">ファイル一覧でメモボタンが押されたかどうか</param>
        private void previewMouseLeftButtonDownAtExtendedSelectionModeNotShiftEventHandler(MouseButtonEventArgs i_e, int i_index, ListViewItem i_clickedItem, bool i_isMouseOverTextBox, bool i_isMouseDownOnMemoButton)
        {
            // 2014/5/7 対応 最近開いたファイルの選択状態修正対応 -J start
            bool isJustSelected = false;
            // 2014/5/7 対応 最近開いたファイルの選択状態修正対応 -J end

            object taget = m_listView.Items[i_index];

            // The finally block runs on every exit, including the early returns, so the rename
            // events are still raised after a marquee selection has been started.
            try
            {
                // When a mouse marquee selection begins, the press position is cleared so no drag
                // can start, and the selection is settled on mouse-up.
                if (CDtMouseSelectionHelper.JudgeStartMouseSelection(m_listView, i_clickedItem, i_e))
                {
                    m_listView.Data.MouseLeftDownPoint = CDtCommonListData.DEFAULT_POINT;
                    m_listView.Data.IsMouseUpSelectionRevision = true;
                    return;
                }

                // Only presses that did not start a marquee record a drag target, which the
                // drag-start handler may select when a drag begins.
                m_listView.Data.MouseDownTargetItem = taget;
                if (i_clickedItem == null)
                {
                    return;
                }

                // With exactly one item selected: if that item is being edited, the press is left
                // to the edit box, and a press outside the name box also defers work to mouse-up.
                if (m_listView.SelectedItems.Count.Equals(1))
                {
                    ListViewItem item = CDtCommonListUtility.GetListViewItemFromData(m_listView, m_listView.SelectedItems[0]);
                    if (item != null)
                    {
                        CDtEditBox editBox = CDtViewGetUtility.FindVisualChildEx<CDtEditBox>(item);
                        if (editBox != null && editBox.IsInEditMode)
                        {
                            if (!i_isMouseOverTextBox)
                            {
                                m_listView.Data.IsMouseUpSelectionRevision = true;
                                i_e.Handled = true;
                            }

                            return;
                        }                        
                    }

                    // Clicking the item that is already the only selection, without Ctrl, changes
                    // nothing, so the selection stays as it is and a drag can start from it.
                    if (m_listView.SelectedIndex.Equals(i_index) && !m_listView.Data.IsCtrlPress)
                    {
                        return;
                    }
                }

                // Records whether the clicked item was already selected; the finally block uses
                // this to avoid selecting it a second time.
                isJustSelected = m_listView.SelectedItems.Contains(taget);

                // Ctrl-click only marks the press for mouse-up, where the item is toggled; doing
                // the toggle here would interfere with Ctrl-dragging a multi-selection.
                if (m_listView.Data.IsCtrlPress)
                {
                    m_listView.Data.IsMouseUpSelectionRevision = true;
                    i_e.Handled = true;
                    return;
                }

                // A plain click always moves the range anchor to the clicked index, even if the
                // selection change is deferred.
                m_listView.Data.AnchorIndex = i_index;

                // Pressing an item that is already selected defers collapsing the selection to
                // that item until mouse-up, so the whole selection can still be dragged.
                if (isJustSelected)
                {
                    m_listView.Data.IsMouseUpSelectionRevision = true;
                    i_e.Handled = true;
                }
                else
                {
                    if (i_clickedItem != null && i_clickedItem.IsFocused)
                    {
                        m_listView.SelectedIndex = i_index;
                    }
                }

                // Presses on the memo button are not marked handled, so the button receives the
                // click.
                if (!i_isMouseDownOnMemoButton)
                {
                    i_e.Handled = true;
                }
            }
            finally
            {
                // A non-null rename result means the rename event took the press; the event is
                // marked handled, and an item that was not selected yet is selected if its
                // container has focus.
                if (!i_isMouseOverTextBox)
                {
                    // 2014/1/31 対応 UCD修正対応 -J start
                    if (CDtCommonListUtility.RaiseRenameEvent(m_listView, i_clickedItem).HasValue)
                    {
                        i_e.Handled = true;

                        if (!isJustSelected && i_clickedItem != null && i_clickedItem.IsFocused)
                        {
                            m_listView.SelectedIndex = i_index;
                        }
                    }
                    else
                    {
                        CDtCommonListUtility.RaiseWindowRenameEvent(m_listView);
                    }
                    // 2014/1/31 対応 UCD修正対応 -J end
                }

                // A memo-button press can never start a drag, because the stored press position is
                // reset to the sentinel.
                if (i_isMouseDownOnMemoButton)
                {
                    m_listView.Data.MouseLeftDownPoint = CDtCommonListData.DEFAULT_POINT;
                }
            }
        }

        /// <summary>
        /// SingleSelectionModeであり、左クリックが押された際の処理
        /// </summary>
        /// <param name="i_e">イベント引数</param>
        /// <param name="i_index">マウスの左ボタンが押されたリストビューアイテムのインデックス</param>
        /// <param name="i_clickedItem">マウスの左ボタンが押されたリストビューアイテム(コントロールとしてのインスタンス)</param>
        /// <param name="i_isMouseOverTextBox">マウスポインタがフォルダ名等のテキストボックスの上かどうか</param>
        /// <param name="i_isMouseDownOnMemoButton">ファイル一覧でメモボタンが押されたかどうか</param>
        public void PreviewMouseLeftButtonDownAtSingleSelectionModeEventHandler(MouseButtonEventArgs i_e, int i_index, ListViewItem i_clickedItem, bool i_isMouseOverTextBox, bool i_isMouseDownOnMemoButton)
        {
            // Single-selection mode stores no press state; it only runs the rename checks and
            // deals with memo-button and empty-space presses.
            if (i_e == null)
            {
                CDtDefines.Logger.LogError("e is null at {0}", new object[] { this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName() });
                return;
            }

            // A false rename result ends the press and marks it handled; a true window-level
            // rename result also ends it, but without marking it handled.
            if (!i_isMouseOverTextBox)
            {
                bool? isRenamed = CDtCommonListUtility.RaiseRenameEvent(m_listView, i_clickedItem);
                if (isRenamed.HasValue && !isRenamed.Value)
                {
                    i_e.Handled = true;
                    return;
                }
                else if (CDtCommonListUtility.RaiseWindowRenameEvent(m_listView))
                {
                    return;
                }
            }

            // A memo-button press selects its row by code, provided the row's container has focus.
            if ((i_clickedItem != null && i_clickedItem.IsFocused) && i_isMouseDownOnMemoButton)
            {
                m_listView.SelectedIndex = i_index;
            }

            // A press on the empty ScrollViewer area moves focus to the list and clears the
            // selection.
            if (i_e.MouseDevice.DirectlyOver as ScrollViewer != null)
            {
                m_listView.Focus();
                m_listView.UnselectAll();
            }
        }
		
        /// <summary>
        /// ExtendedSelectionModeで、マウスの左ボタンを押した後、離したときに発生するイベント
        /// </summary>
        /// <param name="i_e">イベント引数</param>
        /// <param name="i_mouseDownOnBlank">空き領域を左クリックし押したか否か</param>
        public void PreviewMouseLeftButtonUpAtExtendedSelectionModeEventHandler(MouseButtonEventArgs i_e, bool i_mouseDownOnBlank)
        {
            // Release after a press on empty space clears the selection; otherwise a deferred
            // change, if one was marked on mouse-down, is applied to the item under the pointer.
            if (i_e == null)
            {
                CDtDefines.Logger.LogError("e is null at {0}", new object[] { this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName() });
                return;
            }

            // Both conditions are needed: the release must be over empty space and the press must
            // have started there, so releasing over a blank area after dragging from an item does
            // not clear the selection.
            if (i_e.MouseDevice.DirectlyOver is ScrollViewer && i_mouseDownOnBlank)
            {
                // A false result from the rename event keeps the current selection; otherwise
                // focus is placed on the list itself before UnselectAll runs.
                m_listView.Focus();
                bool? isRenamed = CDtCommonListUtility.RaiseRenameEvent(m_listView);
                if (isRenamed.HasValue && !isRenamed.Value)
                {
                    return;
                }

                // 選択解除
                FocusManager.SetFocusedElement(m_listView, m_listView);
                m_listView.UnselectAll();
                return;
            }

            // The flag is cleared before any further checks, so an early return below cannot leave
            // it set for the next release.
            if (m_listView.Data.IsMouseUpSelectionRevision)
            {
                m_listView.Data.IsMouseUpSelectionRevision = false;

                // The index is found from the release position, not the press position; a negative
                // index skips all selection work.
                int index = CDtCommonListUtility.GetCurrentIndex(m_listView, i_e.GetPosition);

                if (index >= 0)
                {
                    CDtEditBox editBox = CDtCommonListUtility.GetEditBox(m_listView, index);

                    // An item in edit mode keeps its selection unchanged, so the edit is not
                    // disturbed.
                    if (editBox != null && editBox.IsInEditMode)
                    {
                        return;
                    }

                    // Without Ctrl, the clicked item becomes the only selection, unless a rename
                    // result is returned or the container cannot take keyboard focus.
                    if (!m_listView.Data.IsCtrlPress)
                    {
                        object clickedItem = m_listView.Items[index];
                        ListViewItem item = CDtCommonListUtility.GetListViewItemFromIndex(m_listView, index);

                        // A null container or a non-null rename result ends the handling here,
                        // before the anchor update below.
                        if (item != null)
                        {
                            // 2014/1/31 対応 UCD修正対応 -J start
                            if (CDtCommonListUtility.RaiseRenameEvent(m_listView, item).HasValue)
                            {
                                return;
                            }
                            // 2014/1/31 対応 UCD修正対応 -J end

                            Keyboard.Focus(item);

                            // Setting SelectedIndex to -1 clears the selection; IsSelectComplete
                            // stays false only for that step, and then the clicked item is added
                            // back alone. Example: with three items selected, releasing on the
                            // second leaves only the second selected.
                            if (item.IsFocused)
                            {
                                // 強制リネーム制御抑止
                                m_listView.Data.IsSelectComplete = false;
                                m_listView.SelectedIndex = -1;
                                m_listView.Data.IsSelectComplete = true;

                                CDtCommonListUtility.SetSelectedItem(m_listView, clickedItem);
                            }
                        }
                    }
                    else
                    {
                        // With Ctrl, the clicked item is toggled: removed if it is selected,
                        // otherwise focused and added, but only when it actually receives focus.
                        m_listView.Data.AnchorIndex = index;

                        object clickedItem = m_listView.Items[index];

                        if (m_listView.SelectedItems.Contains(clickedItem))
                        {
                            CDtCommonListUtility.RemoveSelectedItem(m_listView, clickedItem);
                        }
                        else
                        {
                            // ListViewItemにフォーカスを移動
                            ListViewItem item = CDtCommonListUtility.GetListViewItemFromIndex(m_listView, index);

                            // If no container exists for the index, the Ctrl path ends before the
                            // anchor update below.
                            if (item == null)
                            {
                                return;
                            }

                            Keyboard.Focus(item);

                            if (item.IsFocused)
                            {
                                CDtCommonListUtility.SetSelectedItem(m_listView, clickedItem);
                            }
                        }
                    }
                    // After the selection is settled, the anchor is set to the released index, so
                    // a following Shift-click extends from it.
                    m_listView.Data.AnchorIndex = index;
                }

                m_listView.Data.IsMouseUpSelectionRevision = false;
            }
        }

        /// <summary>
        /// マウスによるドラッグ＆ドロップの開始条件が整っているか判断して、ドラッグ＆ドロップ開始イベントを発生させる
        /// </summary>
        /// <param name="i_mouseDownPoint">マウスの左ボタンが押されたListView内での座標</param>
        /// <param name="i_e">イベント引数</param>
        public void PreviewMouseMoveDragStartEventHandler(Point i_mouseDownPoint, MouseEventArgs i_e)
        {
            // The sentinel means there was no usable press, or that the press was a marquee or
            // memo-button press, so no drag can begin.
            if (CDtCommonListData.DEFAULT_POINT.Equals(i_mouseDownPoint))
            {
                return;
            }

            // A single item being renamed keeps mouse moves for text selection instead of starting
            // a drag.
            if (m_listView.SelectedItems.Count == 1)
            {
                CDtEditBox editBox = CDtCommonListUtility.GetEditBox(m_listView, m_listView.SelectedItems[0]);
                if (editBox != null && editBox.IsInEditMode)
                {
                    return;
                }
            }

            var currentPoint = i_e.GetPosition(m_listView);

            // Distances are measured from the stored press point in list-view coordinates. The
            // checks below begin a drag once either axis reaches its system minimum: with both
            // minimums at 4, a move of 3 by 5 starts a drag.
            int distanceX = Math.Abs(Convert.ToInt32(currentPoint.X - i_mouseDownPoint.X));
            int distanceY = Math.Abs(Convert.ToInt32(currentPoint.Y - i_mouseDownPoint.Y));

            if ((distanceX < SystemParameters.MinimumHorizontalDragDistance) && (distanceY < SystemParameters.MinimumVerticalDragDistance))
            {
                return;
            }

            // Once the drag begins, the selection change deferred to mouse-up is cancelled, so
            // releasing after the drop does not collapse the selection.
            m_listView.Data.IsMouseUpSelectionRevision = false;

            // The target is read once and cleared, so later moves during the same press cannot
            // apply it a second time.
            object taget = m_listView.Data.MouseDownTargetItem;
            m_listView.Data.MouseDownTargetItem = null;

            // With Shift, the drag carries the current selection unchanged; with Ctrl, the pressed
            // item is added if it is missing.
            if (!m_listView.Data.IsShiftPress)
            {
                if (m_listView.Data.IsCtrlPress)
                {
                    if (!m_listView.SelectedItems.Contains(taget))
                    {
                        CDtCommonListUtility.SetSelectedItem(m_listView, taget);
                    }
                }
                else
                {
                    // Without modifiers, a single selection that does not include the pressed item
                    // is replaced by that item, so the drag carries what was under the pointer.
                    // IsSelectComplete is false only while the selection is cleared.
                    if (m_listView.SelectedItems.Count == 1 && taget != null && !m_listView.SelectedItems.Contains(taget))
                    {
                        m_listView.Data.IsSelectComplete = false;
                        m_listView.SelectedItems.Clear();
                        m_listView.Data.IsSelectComplete = true;

                        CDtCommonListUtility.SetSelectedItem(m_listView, taget);
                    }
                }
            }

            // Resetting both press points to the sentinel makes later moves in the same press
            // return at the first check, so the drag-start event is raised at most once per press.
            m_listView.Data.MouseLeftDownPoint = CDtCommonListData.DEFAULT_POINT;
            m_listView.Data.MouseRightDownPoint = CDtCommonListData.DEFAULT_POINT;

            // An empty selection raises no drag event.
            if (m_listView.SelectedItems.Count == 0)
            {
                return;
            }

            m_listView.RaiseEvent(new RoutedEventArgs(CDtCommonListView.CLVDragStartEvent));
        }
    }
}
