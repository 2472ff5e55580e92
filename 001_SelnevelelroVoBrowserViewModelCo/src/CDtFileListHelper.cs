/*
 * Changes the file list items and the selection held by the browser view model's status. It
 * clears, adds and removes items, refreshes the default collection view, and picks the item to
 * select after a delete. It also inserts or moves dropped items next to a target and updates sort
 * and scroll state. Items are matched with EqualsItem, except where IndexOf uses the collection's
 * default equality. Changes to the item list are announced explicitly with a "FileListItems"
 * notification, and most public methods log their start and end in try/finally. Dispose drops the
 * view model reference, so no method may be called afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// FileListのItems操作を実施するヘルパークラス
    /// </summary>
    public class CDtFileListHelper : IDisposable
    {
        /// <summary>ブラウザView</summary>
        private IDtBrowserViewModel m_browserViewModel;

        /// <summary>
        /// Instantiates a new instance of the <see cref="CDtFileListHelper" /> class
        /// </summary>
        /// <param name="i_browserViewModel">ブラウザView</param>
        internal CDtFileListHelper(IDtBrowserViewModel i_browserViewModel)
        {
            m_browserViewModel = i_browserViewModel;
        }

        /// <summary>
        /// FileList表示情報を全てクリアする。
        /// </summary>
        public void ClearFileListItems()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ClearFileListItems"));

                // The selection is replaced by an empty collection before the items are cleared,
                // so it never refers to entries that are gone.
                m_browserViewModel.Status.SetSelectedFileItems(new System.Collections.ObjectModel.Collection<IDtViewItemInfo>());
                m_browserViewModel.Status.FileListItems.Clear();
                m_browserViewModel.Status.UpdatePropertyNotify("FileListItems");
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ClearFileListItems"));
            }
        }

        /// <summary>
        /// FileList表示情報を追加する。
        /// </summary>
        /// <param name="i_addItems">追加する情報</param>
        public void AddFileListItems(IList<IDtViewItemInfo> i_addItems)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("AddFileListItems"));

                if (i_addItems == null)
                {
                    CDtDefines.Logger.LogError("i_addItems is null");
                    return;
                }

                // Items are appended at the end in the given order, with no check for duplicates
                // already in the list.
                foreach (var addItem in i_addItems)
                {
                    m_browserViewModel.Status.FileListItems.Add(addItem);
                }

                m_browserViewModel.Status.UpdatePropertyNotify("FileListItems");
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("AddFileListItems"));
            }
        }

        /// <summary>
        /// FileList表示情報から削除する。
        /// </summary>
        /// <param name="i_removeItems">削除する情報</param>
        public void RemoveFileListItems(IList<IDtViewItemInfo> i_removeItems)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("RemoveFileListItems"));

                if (i_removeItems == null)
                {
                    CDtDefines.Logger.LogError("i_removeItems is null");
                    return;
                }

                foreach (var removeItem in i_removeItems)
                {
                    // Only the first match is removed for each item to remove. The break is
                    // required because removing from the collection while it is being enumerated
                    // would make the next step of the foreach throw. Items with no match are
                    // skipped.
                    foreach (var viewItem in m_browserViewModel.Status.FileListItems)
                    {
                        if (viewItem.EqualsItem(removeItem))
                        {
                            m_browserViewModel.Status.FileListItems.Remove(viewItem);
                            break;
                        }
                    }
                }

                m_browserViewModel.Status.UpdatePropertyNotify("FileListItems");
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("RemoveFileListItems"));
            }
        }

        /// <summary>
        /// FileList表示情報から選択情報を削除する。
        /// </summary>
        /// <param name="i_removeItems">削除する情報</param>
        public void RemoveSelectedFileListItems(IList<IDtViewItemInfo> i_removeItems)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("RemoveSelectedFileListItems"));

                if (i_removeItems == null || i_removeItems.Count == 0)
                {
                    CDtDefines.Logger.LogError("i_removeItems is null or Count == 0");
                    return;
                }

                // A new selection is built from the current one minus every item that matches a
                // removed item. The item list itself is not changed here.
                var selectedColletion = new System.Collections.ObjectModel.Collection<IDtViewItemInfo>();
                foreach (var selectedItem in m_browserViewModel.Status.SelectedFileListItems)
                {
                    if (!i_removeItems.Any(x => x.EqualsItem(selectedItem)))
                    {
                        selectedColletion.Add(selectedItem);
                    }
                }

                m_browserViewModel.Status.SetSelectedFileItems(selectedColletion);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("RemoveSelectedFileListItems"));
            }
        }

        /// <summary>
        /// FileList表示情報を再表示する。
        /// </summary>
        public void RefreshFileListItems()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("RefreshFileListItems"));

                // Refreshing the default view reapplies its sort and filter to the current items.
                var defaultView = CollectionViewSource.GetDefaultView(m_browserViewModel.Status.FileListItems);
                if (defaultView != null)
                {
                    defaultView.Refresh();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("RefreshFileListItems"));
            }
        }

        /// <summary>
        /// 削除する時に再選択するものを取得する
        /// </summary>
        /// <param name="i_deleteItems">削除するアイテムリスト</param>
        /// <returns>再選択するアイテム</returns>
        public IDtViewItemInfo GetDeleteSelectItem(IList<IDtViewItemInfo> i_deleteItems)
        {
            if (i_deleteItems == null)
            {
                CDtDefines.Logger.LogError("i_deleteItems is null");
                return null;
            }

            // lastIndex starts at 0, so a deleted item not found in the view (IndexOf -1) never
            // lowers it.
            var lastIndex = 0;
            IList<int> indexList = new List<int>();
            var defaultView = CollectionViewSource.GetDefaultView(m_browserViewModel.Status.FileListItems);
            var viewProperty = defaultView as ListCollectionView;
            // When as many items are deleted as are listed, nothing is left to select. The test
            // compares counts only.
            if (m_browserViewModel.Status.FileListItems.Count == i_deleteItems.Count)
            {
                return null;
            }

            foreach (var deleteItem in i_deleteItems)
            {
                var index = viewProperty.IndexOf(deleteItem);
                indexList.Add(index);
                if (lastIndex < index)
                {
                    lastIndex = index;
                }
            }

            // The item after the last deleted position is preferred. For example, with 5 items and
            // indexes 1 and 2 deleted, index 3 is chosen. It cannot be a deleted index, because
            // lastIndex is the highest one.
            var reSelectIndex = lastIndex + 1;
            if (reSelectIndex > m_browserViewModel.Status.FileListItems.Count - 1)
            {
                // Past the end, the search runs backward for the nearest position that is not
                // deleted. For example, with 5 items and indexes 3 and 4 deleted, 3 is skipped and
                // 2 is returned.
                for (var i = lastIndex - 1; i >= 0; i--)
                {
                    if (!indexList.Contains(i))
                    {
                        reSelectIndex = i;
                        break;
                    }
                }

                // reSelectIndex left unchanged means every position below lastIndex was deleted
                // too, so there is nothing to reselect.
                if (reSelectIndex == lastIndex + 1)
                {
                    return null;
                }
            }

            return viewProperty.GetItemAt(reSelectIndex) as IDtViewItemInfo;
        }

        /// <summary>
        /// アイテムを挿入する
        /// </summary>
        /// <param name="i_targetItems">ドラッグ開始したアイテム</param>
        /// <param name="i_insertItems">挿入するアイテム</param>
        /// <param name="i_viewItemInfoList">表示情報</param>
        /// <param name="io_resultData">実行結果</param>
        public void InsertItems(IList<IDtViewItemInfo> i_targetItems, IList<IDtViewItemInfo> i_insertItems, CDtViewItemInfoList i_viewItemInfoList, CDtResultData io_resultData)
        {
            // With no target items the insert position stays 0, so the inserted items go to the
            // front.
            var insertIndex = 0;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("InsertItems"), "i_targetItems.Count:{0}", (i_targetItems == null) ? 0 : i_targetItems.Count);

                // Without a result object nothing is inserted and no item info is updated.
                if (io_resultData == null)
                {
                    CDtDefines.Logger.LogError("io_resultData is null");
                    io_resultData = new CDtResultData(DtResultType.Error);
                    return;
                }

                if (i_insertItems == null)
                {
                    CDtDefines.Logger.LogError("i_insertItems is null");
                    // Only a Success result is downgraded to Error; any other result already
                    // recorded is kept.
                    if (io_resultData.Result == DtResultType.Success)
                    {
                        io_resultData.Result = DtResultType.Error;
                    }

                    return;
                }

                if (i_viewItemInfoList == null)
                {
                    CDtDefines.Logger.LogError("i_viewItemInfoList is null");
                    if (io_resultData.Result == DtResultType.Success)
                    {
                        io_resultData.Result = DtResultType.Error;
                    }

                    return;
                }

                var defaultView = CollectionViewSource.GetDefaultView(m_browserViewModel.Status.FileListItems);
                var viewProperty = defaultView as ListCollectionView;
                // The insert position is just after the target that appears last in the view. If
                // the targets are empty or none of them is listed, the order is left alone and
                // only each insert item's info is updated.
                if (i_targetItems != null)
                {
                    var lastIndex = this.getLastIndex(i_targetItems);
                    if (i_targetItems.Count == 0 || lastIndex < 0)
                    {
                        foreach (var insertItem in i_insertItems)
                        {
                            updateItemInfo(i_viewItemInfoList, insertItem, io_resultData);
                        }

                        return;
                    }

                    insertIndex = lastIndex + 1;
                }

                var itemCount = i_insertItems.Count;
                // Lists, by target position, the item that should end up there. The listed items
                // that are not insert items keep their view order, and the insert items take the
                // positions from insertIndex on; an insert item already in the list is moved there
                // rather than added. Example: list A B C D, target B, new item X: insertIndex 2
                // gives A B X C D; list A B C D, target A, listed item D gives A D B C.
                var sortedList = new List<IDtViewItemInfo>();
                // The loop runs to Count inclusive, so a position equal to Count, just after the
                // last item, still receives the insert items.
                for (var viewIndex = 0; viewIndex <= viewProperty.Count; viewIndex++)
                {
                    if (viewIndex == insertIndex)
                    {
                        foreach (var insertItem in i_insertItems)
                        {
                            // The instance already in the list is preferred over the incoming one,
                            // so the later IndexOf calls find it by reference and move it rather
                            // than add a copy.
                            sortedList.Add(m_browserViewModel.Status.FileListItems.FirstOrDefault(x => x.EqualsItem(insertItem)) ?? insertItem);
                        }
                    }

                    // Past the last view position there is no item, so only the insert items are
                    // placed there.
                    var viewItem = (viewIndex < viewProperty.Count) ? viewProperty.GetItemAt(viewIndex) as IDtViewItemInfo : null;
                    if (viewItem != null && !i_insertItems.Any(x => x.EqualsItem(viewItem)))
                    {
                        sortedList.Add(viewItem);
                    }
                }

                for (var count = 0; count < itemCount; count++)
                {
                    var insertItem = i_insertItems[count];
                    // Positions are visited in ascending order so each one is settled before the
                    // next. In the example above only X is inserted, at 2; A, B, C and D are
                    // already in place, so their moves do nothing.
                    for (var index = 0; index < sortedList.Count; index++)
                    {
                        this.moveAndInsert(sortedList[index], insertItem, index);
                    }

                    // Item info is updated after the item has reached its position, through the
                    // file or folder update that matches its type.
                    updateItemInfo(i_viewItemInfoList, insertItem, io_resultData);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("InsertItems"), "insertIndex:{0}", insertIndex);
            }
        }

        /// <summary>
        /// 末尾にあるターゲットのインデックスを取得する
        /// </summary>
        /// <param name="i_targetItems">ターゲット</param>
        /// <returns>インデックス</returns>
        private int getLastIndex(IList<IDtViewItemInfo> i_targetItems)
        {
            // A null list gives 0, while a list with no listed items gives -1, which InsertItems
            // treats as having no target.
            var lastIndex = 0;
            if (i_targetItems == null)
            {
                return lastIndex;
            }

            IList<IDtViewItemInfo> realList = new System.Collections.ObjectModel.Collection<IDtViewItemInfo>();
            var defaultView = CollectionViewSource.GetDefaultView(m_browserViewModel.Status.FileListItems);
            var viewProperty = defaultView as ListCollectionView;
            foreach (var targetItem in i_targetItems)
            {
                // SingleOrDefault throws if more than one listed item matches a target.
                var realItem = m_browserViewModel.Status.FileListItems.SingleOrDefault(x => x.EqualsItem(targetItem));
                if (realItem != null)
                {
                    realList.Add(realItem);
                }
            }

            if (realList.Count == 0)
            {
                return -1;
            }

            // The result is the highest view index among the matched items.
            foreach (var realItem in realList)
            {
                var realIndex = viewProperty.IndexOf(realItem);
                if (lastIndex < realIndex)
                {
                    lastIndex = realIndex;
                }
            }

            return lastIndex;
        }

        /// <summary>
        /// 情報を更新する。
        /// </summary>
        /// <param name="i_viewItemInfoList">Fileリスト</param>
        /// <param name="i_insertItem">表示アイテム</param>
        /// <param name="io_resultData">実行結果</param>
        private static void updateItemInfo(CDtViewItemInfoList i_viewItemInfoList, IDtViewItemInfo i_insertItem, CDtResultData io_resultData)
        {
            // Files and folders go to their own update methods. Any other item type is left
            // untouched.
            if (i_insertItem.ViewItemType.Equals(DtFileType.File))
            {
                i_viewItemInfoList.UpdateFileInfo(i_insertItem, io_resultData);
                return;
            }
            else if (i_insertItem.ViewItemType.Equals(DtFileType.Folder))
            {
                i_viewItemInfoList.UpdateSubFolderInfo(i_insertItem, io_resultData);
                return;
            }
        }

        /// <summary>
        /// 指定した位置にアイテムを移動して挿入
        /// </summary>
        /// <param name="sortedItem">ソート済みアイテム</param>
        /// <param name="insertItem">挿入する前にあったアイテム</param>
        /// <param name="sortedListIndex">挿入・移動先のインデックス</param>
        private void moveAndInsert(IDtViewItemInfo sortedItem, IDtViewItemInfo insertItem, int sortedListIndex)
        {
            // When this is the item being inserted, an instance already in the list is moved to
            // its target position; otherwise it is inserted there. IndexOf below uses the
            // collection's default equality rather than EqualsItem. When it finds nothing, move
            // gets -1 and changes nothing.
            if (sortedItem.EqualsItem(insertItem))
            {
                if (m_browserViewModel.Status.FileListItems.Any(x => x.EqualsItem(insertItem)))
                {
                    var oldIndex = m_browserViewModel.Status.FileListItems.IndexOf(sortedItem);
                    var newIndex = sortedListIndex;
                    this.move(oldIndex, newIndex);
                    return;
                }
                else
                {
                    m_browserViewModel.Status.FileListItems.Insert(sortedListIndex, insertItem);
                    return;
                }
            }

            // A non-inserted item is moved to the position sortedList gives it. If it is not found
            // by reference, move receives -1 and does nothing.
            var old = m_browserViewModel.Status.FileListItems.IndexOf(sortedItem);
            var new2 = sortedListIndex;
            this.move(old, new2);
        }

        /// <summary>
        /// アイテムを移動する。
        /// </summary>
        /// <param name="oldIndex">移動前</param>
        /// <param name="newIndex">移動後</param>
        private void move(int oldIndex, int newIndex)
        {
            // A move happens only when both indexes are inside the list and differ; anything else
            // is silently ignored. For example, on A B C D, a move from 3 to 1 gives A D B C.
            if (oldIndex >= 0 && newIndex >= 0 && newIndex != oldIndex &&
                newIndex < m_browserViewModel.Status.FileListItems.Count &&
                oldIndex < m_browserViewModel.Status.FileListItems.Count)
            {
                m_browserViewModel.Status.FileListItems.Move(oldIndex, newIndex);
            }
        }

        /// <summary>
        /// ソートOFF時に表示される情報を変更した場合に行うソートキー設定処理
        /// </summary>
        /// <param name="i_sortKey">ソートキー</param>
        public void SetSortKeyWithoutSort(string i_sortKey)
        {
            // The change test must use the old SortKey, which is overwritten further down.
            var isChanged = false;
            if (i_sortKey != m_browserViewModel.Status.FileListData.ColumnConfig.SortKey)
            {
                isChanged = true;
            }

            m_browserViewModel.Status.FileListData.Sort.SetSortTargetID(i_sortKey);
            if (!isChanged)
            {
                // When the same key is chosen again the current direction is inverted: true
                // becomes false, and null stays null.
                m_browserViewModel.Status.FileListData.Sort.SetCurrentSortKey(m_browserViewModel.Status.FileListData.ColumnConfig.IsAscend == null ? null : !m_browserViewModel.Status.FileListData.ColumnConfig.IsAscend);
            }
            else
            {
                // A different key starts with no direction (null).
                m_browserViewModel.Status.FileListData.Sort.SetCurrentSortKey(null);
            }

            m_browserViewModel.Status.FileListData.ColumnConfig.SortKey = i_sortKey;
            // IsAscend is announced after the new key is stored, so bound headers read the updated
            // state.
            m_browserViewModel.Status.FileListData.ColumnConfig.UpdatePropertyNotify("IsAscend");
        }

        /// <summary>
        /// アプリケーションにFileListItemsをItemsに設定させる。
        /// </summary>
        public void PushContainerForItems()
        {
            // The notification is sent only when the displayed list type is not thumbnail.
            if (this.m_browserViewModel.Status.FileListData.DisplayFileListType != DtFileListType.THUMBNAIL)
            {
                this.m_browserViewModel.Status.UpdatePropertyNotify("PushContainerForItems");
            }
        }

        /// <summary>
        /// 選択アイテムに画面をスクロールさせる
        /// </summary>
        public void ScrollIntoSelectedItem()
        {
            // With nothing selected no scroll is requested. Because the IsScroll setter notifies
            // on every assignment, repeated calls still reach the view.
            if (this.m_browserViewModel.Status.SelectedFileListItems.Count > 0)
            {
                this.m_browserViewModel.Status.FileListData.IsScroll = true;
            }
        }

        /// <summary>
        /// Scrollをホームに戻す
        /// </summary>
        public void ScrollToHome()
        {
            this.m_browserViewModel.Status.ScrollToHome();     
        }

        /// <summary>
        /// リソースを解放する。
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースを解放する。
        /// </summary>
        /// <param name="isDisposing">disposingフラグ</param>
        internal void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // Only the reference is released. Any public method called afterwards would
                // dereference null.
                m_browserViewModel = null;
            }
        }
    }
}
