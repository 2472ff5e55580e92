/*
 * Keeps a multi-selection over a two-level tree of new-arrival folders and their documents, using
 * its own ordered list of selected data items. The handlers for plain, Shift, Ctrl and Shift+Ctrl
 * selection and for keyboard selection all work through Select and UnSelect. Those two set the
 * item's IsSelected flag, update LastSelectedItem and raise SelectionChanged. Range selection, the
 * Ctrl folder check and arrow-key handling read the static s_items collection, so SetItemsSource
 * must be called first. Removals and moves in the top-level collection, or in any prepared
 * folder's Children, prune the selection, the range anchor and LastSelectedItem, and then raise
 * ItemsSourceChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// 新着情報一覧用のマルチセレクトツリービューです。
    /// </summary>
    internal class CDtNewArrivalMultiSelectTreeView : CDtMultiSelectTreeView
    {
        #region -Instance variable-

        /// <summary>
        /// 選択された新着情報データリスト
        /// </summary>
        private ObservableCollection<IDtNewArrivalData> m_selectedItems = new ObservableCollection<IDtNewArrivalData>();

        /// <summary>
        /// 複数選択範囲が選択された時の最初の状態
        /// </summary>
        private IDtNewArrivalData m_rangeStartItem;

        #endregion -Instance variable-

        #region -Class variable-

        /// <summary>
        /// アイテムの参照
        /// </summary>
        private static CDtNewArrivalDataObservableCollection s_items;

        #endregion -Class variable-

        #region -Properties-
        /// <summary>
        /// 現在選択しているものを取得する
        /// </summary>
        /// <value>無し</value>
        public ObservableCollection<IDtNewArrivalData> SelectedItems 
        { 
            // Returns the live list, not a copy, and its order matters. After a plain click the
            // clicked item is at index 0, and after a range selection it is last. The Ctrl folder
            // check and the removal fallbacks read index 0.
            get { return this.m_selectedItems;  }
        }

        #endregion -Properties-

        #region -Event-

        /// <summary>
        /// 現在選択しているもの変更時
        /// </summary>
        public event EventHandler<EventArgs> SelectionChanged;

        /// <summary>
        /// Raised with the same arguments after the top-level items or any prepared folder's
        /// Children change, once the selection has been pruned.
        /// </summary>
        public event EventHandler<NotifyCollectionChangedEventArgs> ItemsSourceChanged;

        #endregion

        /// <summary>
        /// States of the range scan. UnStart holds until the first endpoint is met. Selecting means
        /// the anchor came first and items are appended. EndSelecting means the clicked end came
        /// first and items are prepended. FinishSelect means both endpoints have been passed.
        /// </summary>
        private enum DtSelectRangeStatus { None, UnStart, Selecting, EndSelecting, FinishSelect };

        /// <summary>
        /// アイテムソースをセット
        /// </summary>
        internal void SetItemsSource(CDtNewArrivalDataObservableCollection i_collection)
        {
            // s_items is static, so the collection from the latest call on any instance is the one
            // every instance's range scan, Ctrl check and arrow-key handling read.
            s_items = i_collection;
            ItemsSource = i_collection;
        }

        /// <summary>
        /// すべての選択解除
        /// </summary>
        public void UnSelectAll()
        {
            // Clears IsSelected directly rather than through UnSelect, so SelectionChanged is
            // raised once here instead of once per item; it is raised even when the selection was
            // already empty.
            for (int l_count = m_selectedItems.Count - 1; 0 <= l_count; l_count--)
            {
                IDtNewArrivalData l_item = m_selectedItems[l_count];
                if (l_item != null)
                {
                    l_item.IsSelected = false;
                }
            }
            m_selectedItems.Clear();

            if (SelectionChanged != null)
            {
                SelectionChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// オブジェクトが文書監視表示用ツリービューかどうか
        /// </summary>
        /// <param name="i_object"></param>
        private static bool isTreeViewItemData(object i_object)
        {
            bool l_result = false;
            try
            {
                if (i_object == null)
                {
                    throw new ArgumentNullException("i_object");
                }
                // Exact type match: an instance of a subclass returns false. A null argument
                // throws ArgumentNullException, which the catch rethrows unchanged.
                if(i_object.GetType() == typeof(CDtMultiSelectTreeViewItemData))
                {
                    l_result = true;
                }
                else
                {
                    l_result = false;
                }
                return l_result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 左上から順番にソート
        /// </summary>
        /// <param name="i_x"></param>
        /// <param name="i_y"></param>
        /// <returns>0 : 開始Y座標同じ / -1 : iXがiYよりY開始座標が上 / 1 : iYがiXよりY開始座標が上</returns>
        private int compareTreeviewItem(CDtNewArrivalMultiSelectTreeViewItem i_x, CDtNewArrivalMultiSelectTreeViewItem i_y)
        {
            int result = 0;

            if (i_x == null)
            {
                if (i_y == null)
                {
                    // ともにnullの場合は等しい
                    return 0;
                }
                else
                {
                    // xがnullならyが大きい
                    return -1;
                }
            }
            else
            {
                if (i_y == null)
                {
                    // xがnullではなく、yがnullならxが大きい
                    return 1;
                }
            }

            // Compares the containers' top edges in this tree's coordinates, so the order follows
            // on-screen position rather than collection order. A null container sorts before any
            // non-null one.
            Point pointX = ((UIElement)i_x).TranslatePoint(new Point(0, 0), this);
            Point pointY = ((UIElement)i_y).TranslatePoint(new Point(0, 0), this);

            result = pointX.Y.CompareTo(pointY.Y);

            return result;
        }

        /// <summary>
        /// SelectingItemOnNoneKeyDown
        /// </summary>
        /// <param name="i_selectingItem">SelectingItemOnNoneKeyDown</param>
        protected override void SelectingItemOnNoneKeyDown(object i_selectingItem)
        {
            // A null argument and one that is not IDtNewArrivalData both throw
            // ArgumentNullException.
            IDtNewArrivalData selectingItemData = i_selectingItem as IDtNewArrivalData;
            if (i_selectingItem == null || selectingItemData == null)
            {
                throw new ArgumentNullException("i_selectingItem");
            }

            // Clicking an already selected item keeps it selected, without raising
            // SelectionChanged for it, and drops all the others.
            if (m_selectedItems.Contains(selectingItemData))
            {
                int selectedItemsIndex = m_selectedItems.IndexOf(selectingItemData);

                // Moving it to index 0 first lets the loop stop at index 1 and remove everything
                // else. Walking down from the end keeps the remaining indexes valid while UnSelect
                // removes entries.
                m_selectedItems.Move(selectedItemsIndex, 0);
                for (int i = m_selectedItems.Count - 1; 0 < i; i--)
                {
                    this.UnSelect(m_selectedItems[i]);
                }
                // UnSelect leaves LastSelectedItem on the last item it removed, so it is reset to
                // the clicked item here.
                this.LastSelectedItem = selectingItemData;
            }
            else
            {
                UnSelectAll();
                this.Select(selectingItemData);
            }

            // Every plain click, including keyboard selection routed here, becomes the anchor for
            // later Shift ranges.
            m_rangeStartItem = selectingItemData;
        }

        /// <summary>
        /// SelectingItemOnShiftKeyDown
        /// </summary>
        /// <param name="i_selectingItem">i_selectingItem</param>
        protected override void SelectingItemOnShiftKeyDown(object i_selectingItem)
        {
            IDtNewArrivalData selectingItemData = i_selectingItem as IDtNewArrivalData;
            if (i_selectingItem == null || selectingItemData == null)
            {
                throw new ArgumentNullException("i_selectingItem");
            }

            // Without an anchor a Shift click acts as a plain click. The anchor is not moved here,
            // so repeated Shift clicks all measure their range from the same item.
            if (m_rangeStartItem != null)
            {
                CDtNewArrivalDocumentData l_startItem = m_rangeStartItem as CDtNewArrivalDocumentData;
                CDtNewArrivalDocumentData l_endItem = i_selectingItem as CDtNewArrivalDocumentData;

                // Ranges are built only between documents; if the anchor or the clicked item is a
                // folder, the click changes nothing.
                if (l_startItem != null && l_endItem != null)
                {
                    List<Object> rangeItems = GetRangeItem(l_startItem, l_endItem);
                    // An empty list means the endpoints lie in different folders or were not
                    // found, and the current selection is kept.
                    if (rangeItems != null && rangeItems.Count > 0)
                    {
                        UnSelectAll();

                        foreach (object item in rangeItems)
                        {
                            this.Select(item);
                        }

                        // The range list runs from the anchor to the clicked item and Select
                        // appends in that order, so this Move keeps the clicked item as the final
                        // entry.
                        m_selectedItems.Move(m_selectedItems.IndexOf(selectingItemData), m_selectedItems.Count - 1);
                    }
                }
            }
            else
            {
                SelectingItemOnNoneKeyDown(i_selectingItem);
            }
        }

        /// <summary>
        /// SelectingItemOnCtrlKeyDown
        /// </summary>
        /// <param name="i_selectingItem">i_selectingItem</param>
        protected override void SelectingItemOnCtrlKeyDown(object i_selectingItem)
        {
            if (i_selectingItem == null)
            {
                throw new ArgumentNullException("i_selectingItem");
            }

            IDtNewArrivalData selectingItemData = i_selectingItem as IDtNewArrivalData;
            // With something already selected, Ctrl toggles the clicked item only when one folder
            // in s_items holds both the first selected entry and the clicked item. This keeps Ctrl
            // selection inside a single folder.
            if (m_selectedItems.Count > 0)
            {
                CDtNewArrivalDocumentData l_firstSelectedItem = m_selectedItems[0] as CDtNewArrivalDocumentData;
                CDtNewArrivalDocumentData l_selectTargetItem = i_selectingItem as CDtNewArrivalDocumentData;
                bool l_isContain = false;

                // The foreach casts each element of s_items to CDtNewArrivalFolderData. The search
                // stops at the first folder that contains the first selected item.
                foreach (CDtNewArrivalFolderData l_folder in s_items)
                {
                    if (l_folder.Children.Contains(l_firstSelectedItem))
                    {
                        l_isContain = l_folder.Children.Contains(l_selectTargetItem);
                        break;
                    }
                }

                if (l_isContain)
                {
                    this.reverseSelect(selectingItemData);
                    m_rangeStartItem = selectingItemData;
                }
            }
            else
            {
                // With nothing selected, the clicked item is selected whatever its type and
                // becomes the anchor.
                this.reverseSelect(selectingItemData);
                m_rangeStartItem = selectingItemData;
            }
        }

        /// <summary>
        /// SelectingItemOnShiftAndCtrlKeyDown
        /// </summary>
        /// <param name="i_selectingItem">i_selectingItem</param>
        protected override void SelectingItemOnShiftAndCtrlKeyDown(object i_selectingItem)
        {
            IDtNewArrivalData selectingItemData = i_selectingItem as IDtNewArrivalData;
            if (i_selectingItem == null || selectingItemData == null)
            {
                throw new ArgumentNullException("i_selectingItem");
            }

            if (m_rangeStartItem != null)
            {
                CDtNewArrivalDocumentData l_startItem = m_rangeStartItem as CDtNewArrivalDocumentData;
                CDtNewArrivalDocumentData l_endItem = i_selectingItem as CDtNewArrivalDocumentData;

                if (l_startItem != null && l_endItem != null)
                {
                    List<Object> rangeItems = GetRangeItem(l_startItem, l_endItem);
                    if (rangeItems != null && rangeItems.Count > 0)
                    {
                        // Unlike the Shift path, the existing selection is kept and the range is
                        // added to it. Items already selected are skipped, so Select never adds a
                        // duplicate.
                        foreach (object item in rangeItems)
                        {
                            if (!m_selectedItems.Contains(item as IDtNewArrivalData))
                            {
                                this.Select(item);
                            }
                        }

                        // If the clicked item was already selected it keeps its old position, so
                        // it is moved to the end explicitly to mark it as the latest.
                        m_selectedItems.Move(m_selectedItems.IndexOf(selectingItemData), m_selectedItems.Count - 1);
                    }
                }
            }
            else
            {
                this.SelectingItemOnNoneKeyDown(i_selectingItem);
            }
        }

        /// <summary>
        /// SelectingItem_Keyboard
        /// </summary>
        /// <param name="i_selectingItem">i_selectingItem</param>
        public override void SelectingItem_Keyboard(object i_selectingItem)
        {
            if (i_selectingItem == null)
            {
                throw new ArgumentNullException("i_selectingItem");
            }
            // Keyboard selection always behaves like a plain click: it replaces the selection and
            // moves the anchor.
            this.SelectingItemOnNoneKeyDown(i_selectingItem);
        }

        /// <summary>
        /// 指定したアイテム間に選択されているアイテムリストを返す
        /// </summary>
        /// <param name="i_startItem">対象アイテム1</param>
        /// <param name="i_endItem">対象アイテム2</param>
        /// <returns>List&lt;object&gt;</returns>
        private static List<Object> GetRangeItem(CDtNewArrivalDocumentData i_startItem, CDtNewArrivalDocumentData i_endItem)
        {
            List<Object> result = null;

            if (i_startItem == null)
            {
                throw new ArgumentNullException("i_startItem");
            }

            if (i_endItem == null)
            {
                throw new ArgumentNullException("i_endItem");
            }

            // The scan's final status is discarded. Callers only look at the list, which is never
            // null and is empty when no range could be formed.
            result = new List<object>();

            // 親が同じかどうか
            getSameTypeItemsRange(i_startItem, i_endItem, result);

            return result;
        }

        /// <summary>
        /// 親アイテムが同じである範囲の選択ステータスを取得する
        /// </summary>
        /// <param name="i_startItem">開始アイテム</param>
        /// <param name="i_endItem">終了アイテム</param>
        /// <param name="io_items">範囲内のアイテム</param>
        /// <returns>DtSelectRangeStatus</returns>
        private static DtSelectRangeStatus getSameTypeItemsRange(CDtNewArrivalDocumentData i_startItem, CDtNewArrivalDocumentData i_endItem, List<Object> io_items)
        {
            DtSelectRangeStatus result;

            if (i_startItem == null)
            {
                throw new ArgumentNullException("i_startItem");
            }

            if (i_endItem == null)
            {
                throw new ArgumentNullException("i_endItem");
            }

            if (io_items == null)
            {
                throw new ArgumentNullException("io_items");
            }

            // Walks the folders in order, carrying the status across each folder's documents.
            // Example with one folder holding D1, D2, D3, anchor D3 and clicked D1: D1 sets
            // EndSelecting and gives [D1], D2 gives [D2, D1], and D3 finishes with [D3, D2, D1].
            // So the list always runs from the anchor to the clicked item.
            result = DtSelectRangeStatus.UnStart;

            foreach (CDtNewArrivalFolderData folder in s_items)
            {
                if (folder.Children.Count > 0)
                {
                    // The call below casts each child to CDtNewArrivalDocumentData; any other
                    // child type throws InvalidCastException.
                    foreach (IDtNewArrivalData docData in folder.Children)
                    {
                        result = getSameTypeItemsRange(
                                    (CDtNewArrivalDocumentData)docData,
                                    i_startItem,
                                    i_endItem,
                                    result,
                                    io_items);

                        // Only the inner loop is left. Later folders are still visited, but with a
                        // FinishSelect status the documents that are not endpoints add nothing.
                        if (result.Equals(DtSelectRangeStatus.FinishSelect))
                        {
                            break;
                        }
                    }

                    // If a folder ends while a range is still open, the other endpoint is in
                    // another folder or absent. The collected items are then cleared, so Shift
                    // ranges never cross folders.
                    if (result.Equals(DtSelectRangeStatus.Selecting)
                    || result.Equals(DtSelectRangeStatus.EndSelecting))
                    {
                        io_items.Clear();
                        return DtSelectRangeStatus.FinishSelect;
                    }
                }
            }
            // UnStart here means neither endpoint was found, and the list is empty.
            return result;
        }

        /// <summary>
        /// 指定店とアイテムが含まれているかどうか
        /// </summary>
        /// <param name="i_documentData">対象アイテム</param>
        /// <param name="i_startItem">開始アイテム</param>
        /// <param name="i_endItem">終了アイテム</param>
        /// <returns>DtSelectRangeStatus</returns>
        private static DtSelectRangeStatus getSameTypeItemsRange(CDtNewArrivalDocumentData i_documentData, CDtNewArrivalDocumentData i_startItem, CDtNewArrivalDocumentData i_endItem, DtSelectRangeStatus i_selectStatus,List<Object> io_items)
        {
            if (i_documentData == null)
            {
                throw new ArgumentNullException("i_documentData");
            }

            if (i_startItem == null)
            {
                throw new ArgumentNullException("i_startItem");
            }

            if (i_endItem == null)
            {
                throw new ArgumentNullException("i_endItem");
            }

            if (io_items == null)
            {
                throw new ArgumentNullException("io_items");
            }

            // One step of the scan. It classifies i_documentData against the endpoints, adds it to
            // io_items when it lies inside the range, and returns the status to pass to the next
            // document.
            DtSelectRangeStatus result = i_selectStatus;
            bool l_isStart = false;
            bool l_isEnd = false;

            // The same item as both endpoints gives a one-item range: the status becomes
            // Selecting, the item is appended, and FinishSelect is returned.
            if (i_documentData == i_startItem && i_documentData == i_endItem)
            {
                l_isStart = true;
                l_isEnd = true;
            }
            else if (i_documentData == i_startItem || i_documentData == i_endItem)
            {
                // Meeting an endpoint while a range is open closes the range. The status is left
                // unchanged, so this endpoint is appended or prepended like the items before it,
                // and then FinishSelect is returned.
                if (result.Equals(DtSelectRangeStatus.Selecting)
                || result.Equals(DtSelectRangeStatus.EndSelecting))
                {
                    l_isEnd = true;
                }
                else if (i_documentData == i_startItem)
                {
                    // Anchor met first: switch to Selecting and append items from here on in
                    // document order.
                    l_isStart = true;
                }
                else
                {
                    // Clicked end met first: switch to EndSelecting and prepend each later item,
                    // so the anchor, met last, ends up at index 0.
                    result = DtSelectRangeStatus.EndSelecting;
                }
            }

            if (l_isStart)
            {
                result = DtSelectRangeStatus.Selecting;
            }

            if (result.Equals(DtSelectRangeStatus.Selecting))
            {
                io_items.Add(i_documentData);
            }
            else if (result.Equals(DtSelectRangeStatus.EndSelecting))
            {
                io_items.Insert(0, i_documentData);
            }

            if (l_isEnd)
            {
                result = DtSelectRangeStatus.FinishSelect;
            }

            return result;
        }

        /// <summary>
        /// アイテムの選択
        /// </summary>
        /// <param name="i_selectItemData">アイテムの選択</param>
        protected override void Select(object i_selectItemData)
        {
            if (i_selectItemData == null)
            {
                throw new ArgumentNullException("i_selectItemData");
            }

            IDtNewArrivalData selectItemData = i_selectItemData as IDtNewArrivalData;
            if (selectItemData != null)
            {
                // Select does not check for duplicates; each caller first clears the selection or
                // checks Contains.
                selectItemData.IsSelected = true;
                this.LastSelectedItem = selectItemData;
                m_selectedItems.Add(selectItemData);

                if (SelectionChanged != null)
                {
                    SelectionChanged(this, new EventArgs());
                }
            }
            else
            {
                // Items that are not IDtNewArrivalData are rejected with InvalidOperationException
                // rather than ignored.
                throw new InvalidOperationException("指定されたデータのコントロールがありません");
            }
        }

        /// <summary>
        /// アイテムの選択解除
        /// </summary>
        /// <param name="i_unselectItemData">アイテムの選択解除</param>
        protected override void UnSelect(object i_unselectItemData)
        {
            if (i_unselectItemData == null)
            {
                throw new ArgumentNullException("i_unselectItemData");
            }

            IDtNewArrivalData unselectItemData = i_unselectItemData as IDtNewArrivalData;
            if (unselectItemData != null)
            {
                unselectItemData.IsSelected = false;
                // LastSelectedItem also follows deselection, so after a Ctrl toggle-off it points
                // at the item just cleared.
                this.LastSelectedItem = unselectItemData;
                m_selectedItems.Remove(unselectItemData);

                if (SelectionChanged != null)
                {
                    SelectionChanged(this, new EventArgs());
                }
            }
            else
            {
                throw new InvalidOperationException("指定されたデータのコントロールがありません");
            }

        }

        /// <summary>
        /// 選択状態の反転
        /// CTRLキーにて使用
        /// </summary>
        /// <param name="i_selectingItem"></param>
        private void reverseSelect(object i_selectingItem)
        {
            IDtNewArrivalData selectingItemData = i_selectingItem as IDtNewArrivalData;
            if (i_selectingItem == null || selectingItemData == null)
            {
                throw new ArgumentNullException("i_selectingItem");
            }

            // Membership in m_selectedItems, not the item's IsSelected flag, decides which way the
            // toggle goes.
            if (this.m_selectedItems.Contains(selectingItemData))
            {
                this.UnSelect(i_selectingItem);
            }
            else
            {
                this.Select(i_selectingItem);
            }
        }

        #region CDtNewArrivalMultiSelectTreeViewItemに関するイベント

        /// <summary>
        /// OnGiveFeedback
        /// </summary>
        /// <param name="io_e">io_e</param>
        protected override void OnGiveFeedback(GiveFeedbackEventArgs io_e)
        {
            if (io_e == null)
            {
                throw new ArgumentNullException("io_e");
            }

            // Drag-and-drop feedback always uses the system cursors.
            io_e.UseDefaultCursors = true;
        }
        /// <summary>
        /// OnPreviewMouseLeftButtonDown
        /// </summary>
        /// <param name="i_args">i_args</param>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs i_args)
        {
            // Neither left-button preview override calls the base implementation, so the base
            // preview handling for that button does not run for this tree.
            if (i_args == null)
            {
                throw new ArgumentNullException("i_args");
            }
        }

        /// <summary>
        /// OnPreviewMouseLeftButtonUp
        /// </summary>
        /// <param name="i_args">i_args</param>
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs i_args)
        {
            if (i_args == null)
            {
                throw new ArgumentNullException("i_args");
            }
        }

        /// <summary>
        /// OnPreviewKeyDown
        /// </summary>
        /// <param name="i_args"></param>
        protected override void OnPreviewKeyDown(KeyEventArgs i_args)
        {
            if (i_args == null)
            {
                throw new ArgumentNullException("i_args");
            }

            try
            {
                // Only arrow keys are inspected; every other key goes straight to the base handler
                // in the finally block.
                if (i_args.Key == Key.Up || i_args.Key == Key.Down || i_args.Key == Key.Right || i_args.Key == Key.Left)
                {
                    bool l_dontSelect = false;
                    int l_itemCount = s_items.Count;
                    bool l_isFolder = true;

                    // 最後に選択しているものがドキュメントの場合
                    if (this.LastSelectedItem != null)
                    {
                        CDtNewArrivalDocumentData l_document = this.LastSelectedItem as CDtNewArrivalDocumentData;
                        // ドキュメントの場合
                        if (l_document != null)
                        {
                            foreach (IDtNewArrivalData l_item in s_items)
                            {
                                CDtNewArrivalFolderData l_folder = l_item as CDtNewArrivalFolderData;
                                // フォルダであり、ドキュメントと同一の場合
                                if (l_folder != null && l_folder.Children.Contains(l_document))
                                {
                                    // A document inside an expanded folder is visible, so normal
                                    // handling continues below.
                                    if (l_folder.IsExpanded)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        // 期待する振る舞いに沿ったものに変更
                                        this.UnSelectAll();
                                        // A selected document inside a collapsed folder is hidden.
                                        // Any arrow key therefore moves the selection to that
                                        // folder, makes the folder the anchor, marks the key
                                        // handled and skips the checks below.
                                        this.Select(l_folder);
                                        this.m_rangeStartItem = l_folder;
                                        this.LastSelectedItem = l_folder;
                                        i_args.Handled = true;
                                        l_isFolder = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // ドキュメントがフォルダである
                    if (l_isFolder)
                    {
                        IDtNewArrivalData l_lastSelectedItem = this.LastSelectedItem as IDtNewArrivalData;

                        // LastSelectItemがnullでない
                        if (l_lastSelectedItem != null)
                        {

                            //　フォルダ数がゼロより大きいかどうか
                            if (l_itemCount > 0)
                            {
                                // 最後のフォルダを取得し、AAの場合選択を変えない
                                CDtNewArrivalFolderData l_folder = s_items[l_itemCount - 1] as CDtNewArrivalFolderData;

                                // Detects whether the last selected item is the bottom visible
                                // row. That row is the last folder itself when it is collapsed, or
                                // its last child when it is expanded and has children.
                                if (l_folder != null && !l_folder.IsExpanded)
                                {
                                    // 下を入力したときはフラグをTrueにします
                                    if (l_folder.Equals(l_lastSelectedItem))
                                    {
                                        l_dontSelect = true;
                                    }
                                }
                                else if (l_folder != null && l_folder.Children.Count > 0 && l_folder.IsExpanded)
                                {
                                    // フォルダの中に何か入っているかつ、自身が展開されている場合

                                    CDtNewArrivalDocumentData l_document = l_folder.Children[l_folder.Children.Count - 1] as CDtNewArrivalDocumentData;

                                    // 下を押したときと、最後のデータが選択されているとき
                                    if (l_document != null && l_document.Equals(l_lastSelectedItem))
                                    {
                                        l_dontSelect = true;
                                    }
                                }
                            }

                            // 最後のドキュメントが選択されている場合は、選択を変更しない
                            if (l_dontSelect && i_args.Key == Key.Down)
                            {
                                // Down on the bottom row is swallowed so the selection stays put;
                                // the other arrow keys on that row still go on below.
                                i_args.Handled = true;
                            }
                            else
                            {
                                // 未選択の場合は選択する
                                if (!l_lastSelectedItem.IsSelected)
                                {
                                    // A LastSelectedItem that is not selected, as after a Ctrl
                                    // toggle-off, is passed to the base class's SelectingItem. A
                                    // selected one only gets keyboard focus on its container.
                                    this.SelectingItem(l_lastSelectedItem);
                                }
                                else
                                {
                                    base.SetKeyboardFocusToTreeViewItem(l_lastSelectedItem);
                                }
                            }
                        }
                    }
                }
            }
            catch (NullReferenceException)
            {
                // nullが入っていた場合にはドキュメントから親フォルダにフォーカスを強制的に当てる
                if (this.LastSelectedItem != null)
                {
                    // A NullReferenceException anywhere in the arrow-key checks falls back to
                    // selecting the parent folder of the last selected document, whether or not
                    // that folder is expanded.
                    CDtNewArrivalDocumentData l_document = this.LastSelectedItem as CDtNewArrivalDocumentData;
                    // ドキュメントの場合
                    if (l_document != null)
                    {
                        foreach (IDtNewArrivalData l_item in s_items)
                        {
                            CDtNewArrivalFolderData l_folder = l_item as CDtNewArrivalFolderData;
                            // フォルダであり、ドキュメントと同一の場合
                            if (l_folder != null && l_folder.Children.Contains(l_document))
                            {
                                // 期待する振る舞いに沿ったものに変更
                                this.UnSelectAll();
                                this.Select(l_folder);
                                this.m_rangeStartItem = l_folder;
                                this.LastSelectedItem = l_folder;
                                i_args.Handled = true;
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs for every key, even when Handled was set above, so the base handler always
                // receives the event.
                base.OnPreviewKeyDown(i_args);
            }
        }

        /// <summary>
        /// GetContainerForItemOverride
        /// </summary>
        /// <returns>DependencyObject</returns>
        protected override System.Windows.DependencyObject GetContainerForItemOverride()
        {
            // Containers are the derived item type, which creates the same type for its own
            // children, so every level of the tree uses it.
            return new CDtNewArrivalMultiSelectTreeViewItem();
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            // The base update runs first, and the selection is pruned before ItemsSourceChanged
            // listeners see the change.
            base.OnItemsChanged(e);

            removeFromSelectedItems(e);

            if (ItemsSourceChanged != null)
            {
                ItemsSourceChanged(this, e);
            }
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            CDtNewArrivalFolderData data = item as CDtNewArrivalFolderData;
            if (data != null)
            {
                // Hooking each folder's Children here lets document removals inside a folder reach
                // removeFromSelectedItems through this handler.
                data.Children.CollectionChanged += new NotifyCollectionChangedEventHandler(childrenCollectionChangedEventHandler);
            }
        }

        private void childrenCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            removeFromSelectedItems(e);

            if (ItemsSourceChanged != null)
            {
                ItemsSourceChanged(this, e);
            }
        }

        private void removeFromSelectedItems(NotifyCollectionChangedEventArgs e)
        {
            // Only Remove and Move are handled. Move is treated like Remove, so an item that is
            // only repositioned also leaves the selection. Add, Replace and Reset change nothing
            // here.
            if ((e != null && NotifyCollectionChangedAction.Remove.Equals(e.Action))
                || (e != null && NotifyCollectionChangedAction.Move.Equals(e.Action)))
            {
                if (e.OldItems != null)
                {
                    foreach (object item in e.OldItems)
                    {
                        IDtNewArrivalData data = item as IDtNewArrivalData;
                        // The entry is dropped from the list directly, without clearing IsSelected
                        // or raising SelectionChanged.
                        if (data != null && m_selectedItems.Contains(data))
                        {
                            m_selectedItems.Remove(data);
                        }
                        // A removed LastSelectedItem is replaced by the first remaining selected
                        // entry and the tree takes focus; with nothing left, it stays null.
                        if((this.LastSelectedItem != null) && (LastSelectedItem.Equals(data)))
                        {
                            LastSelectedItem = null;
                            if(m_selectedItems.Count > 0)
                            {
                                LastSelectedItem = m_selectedItems[0];
                                Focus();
                            }
                        }
                        // The range anchor gets the same treatment, so a later Shift click starts
                        // from the first remaining selected entry.
                        if((m_rangeStartItem != null) && (m_rangeStartItem.Equals(data)))
                        {
                            m_rangeStartItem = null;
                            if(m_selectedItems.Count > 0)
                            {
                                m_rangeStartItem = m_selectedItems[0];
                                Focus();
                            }
                        }

                        // フォルダを削除したもしくはアイテムがフォルダ下にあり、取り出した場合
                        if (NotifyCollectionChangedAction.Remove.Equals(e.Action)
                            && data.Children.Count > 0
                            && m_selectedItems.Count > 0)
                        {
                            // Only index 0 is checked. If the removed item had children and that
                            // entry was one of them, the whole selection is cleared along with
                            // LastSelectedItem.
                            IDtNewArrivalData lastselectedItem = m_selectedItems[0];
                            if (data.Children.Contains(lastselectedItem))
                            {
                                UnSelectAll();
                                this.LastSelectedItem = null;
                            }
                        }
                    }
                }
            }
        }

        #endregion CDtNewArrivalMultiSelectTreeViewItemに関するイベント
    }
}
