/*
 * Provides the shared sorting for file and folder items in the browser view model. The four list
 * sorters each copy the input list into an array, sort the copy with a CDtDisplayNameComparer and
 * return a new List, logging entry and exit around the work. The two SortObservableCollection
 * overloads sort a collection in place with a caller-supplied comparer and log and swallow
 * argument and rank exceptions. SyncCustomSort and DisableCustomSort read the custom-sort flag and
 * comparer from the agent's browser status and re-sort the file list through the first
 * SortObservableCollection overload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    ///     ファイル・フォルダ項目Sort用Common
    /// </summary>
    public static class CDtItemSortCommon
    {
        //--------------------------------------------------------------------------------
        // メソッド(公開静的)
        //--------------------------------------------------------------------------------
        #region SortCopyItemDataList(Sortの共通処理-CDtCopyItemData)
        /// <summary>
        ///     Sortの共通処理(CDtCopyItemData)
        /// </summary>
        /// <param name="i_fileFolderList">
        ///     遷移項目リスト ※非null
        /// </param>
        /// <returns>
        ///     Sort済み遷移項目リスト
        /// </returns>
        public static IList<CDtCopyItemData> SortCopyItemDataList(IList<CDtCopyItemData> i_fileFolderList)
        {
            // The try/finally pairs every LogFunctionStart with a LogFunctionEnd, even when CopyTo
            // or the comparer throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtItemSortCommon." + CIwLogger.GetMethodName(), null, null);

                // ValidateArgument is reached only for a null list, and whatever it returns
                // replaces the parameter before Count is read on the next lines.
                if (i_fileFolderList == null)
                {
                    i_fileFolderList = CDtBrowserUtility.ValidateArgument<IList<CDtCopyItemData>>(i_fileFolderList, "i_fileFolderList");
                }

                //比較格納用
                var compareData = new CDtCopyItemData[i_fileFolderList.Count];

                //指定したリストをコピー
                i_fileFolderList.CopyTo(compareData, 0);
                // Sorting a copy leaves the caller's list in its original order. Array.Sort is not
                // stable, so items the comparer treats as equal may end up in any relative order.
                // An empty list gives a zero-length array, and the sort does nothing.
                Array.Sort(compareData, new CDtDisplayNameComparer());

                // The result is a new List built from the sorted array, so later changes to it do
                // not reach the input list. For example, an input of three items gives a new
                // three-item list in comparer order, while the input keeps its own order.
                return new List<CDtCopyItemData>(compareData);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtItemSortCommon." + CIwLogger.GetMethodName(), null, null);
            }
        }
        #endregion
        #region SortWorkingFolderItemDataList(Sortの共通処理-CDtWorkingFolderItem)
        /// <summary>
        ///     Sortの共通処理(CDtWorkingFolderItem)
        /// </summary>
        /// <param name="i_workingFolderItemList">
        ///     遷移項目リスト ※非null
        /// </param>
        /// <returns>
        ///     Sort済み遷移項目リスト
        /// </returns>
        public static IList<CDtWorkingFolderItem> SortWorkingFolderItemDataList(IList<CDtWorkingFolderItem> i_workingFolderItemList)
        {
            // Uses the same copy, sort and new-list steps as SortCopyItemDataList, with the same
            // logging pairing and the same display-name comparer.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtItemSortCommon." + CIwLogger.GetMethodName(), null, null);

                if (i_workingFolderItemList == null)
                {
                    i_workingFolderItemList = CDtBrowserUtility.ValidateArgument<IList<CDtWorkingFolderItem>>(i_workingFolderItemList, "i_workingFolderItemList");
                }

                //比較格納用
                var compareData = new CDtWorkingFolderItem[i_workingFolderItemList.Count];

                //指定したリストをコピー
                i_workingFolderItemList.CopyTo(compareData, 0);
                // The caller's list is not reordered; only the copied array is sorted.
                Array.Sort(compareData, new CDtDisplayNameComparer());

                return new List<CDtWorkingFolderItem>(compareData);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtItemSortCommon." + CIwLogger.GetMethodName(), null, null);
            }
        }
        #endregion
        #region SortCheckoutFolderItemDataList(Sortの共通処理-CDtCheckoutFolderItem)
        /// <summary>
        ///     Sortの共通処理(CDtCheckoutFolderItem)
        /// </summary>
        /// <param name="i_fileList">
        ///     ファイルリスト ※非null
        /// </param>
        /// <returns>
        ///     Sort済みファイルリスト
        /// </returns>
        public static IList<CDtCheckoutFolderItem> SortCheckoutFolderItemDataList(IList<CDtCheckoutFolderItem> i_fileList)
        {
            // Uses the same copy, sort and new-list steps as the other list sorters, here for
            // CDtCheckoutFolderItem.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtItemSortCommon." + CIwLogger.GetMethodName(), null, null);

                if (i_fileList == null)
                {
                    i_fileList = CDtBrowserUtility.ValidateArgument<IList<CDtCheckoutFolderItem>>(i_fileList, "i_fileList");
                }

                //比較格納用
                var compareData = new CDtCheckoutFolderItem[i_fileList.Count];

                //指定したリストをコピー
                i_fileList.CopyTo(compareData, 0);
                // One CDtDisplayNameComparer instance is used for this element type as well.
                Array.Sort(compareData, new CDtDisplayNameComparer());

                return new List<CDtCheckoutFolderItem>(compareData);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtItemSortCommon." + CIwLogger.GetMethodName(), null, null);
            }
        }
        #endregion
        #region SortCategorySearchItemDataList(Sortの共通処理-カテゴリ検索)
        /// <summary>
        ///     Sortの共通処理(カテゴリ検索)
        /// </summary>
        /// <param name="i_fileList">
        ///     ファイルリスト ※非null
        /// </param>
        /// <returns>
        ///     Sort済みファイルリスト
        /// </returns>
        [CLSCompliant(false)]
        public static IList<CDtCategorySearchItemWrapper> SortCategorySearchItemDataList(IList<CDtCategorySearchItemWrapper> i_fileList)
        {
            // Uses the same copy, sort and new-list steps as the other list sorters, here for
            // category-search wrappers.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtItemSortCommon." + CIwLogger.GetMethodName(), null, null);

                if (i_fileList == null)
                {
                    i_fileList = CDtBrowserUtility.ValidateArgument<IList<CDtCategorySearchItemWrapper>>(i_fileList, "i_fileList");
                }

                //比較格納用
                var compareData = new CDtCategorySearchItemWrapper[i_fileList.Count];

                //指定したリストをコピー
                i_fileList.CopyTo(compareData, 0);
                // Equal items may be reordered because Array.Sort is unstable.
                Array.Sort(compareData, new CDtDisplayNameComparer());

                return new List<CDtCategorySearchItemWrapper>(compareData);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtItemSortCommon." + CIwLogger.GetMethodName(), null, null);
            }
        }
        #endregion

        #region SortObservableCollection(Sortの共通処理)
        /// <summary>
        ///     Sortの共通処理
        /// </summary>
        /// <param name="i_listViewComparer">
        ///     LisViewのComparer
        /// </param>
        /// <param name="o_sortTargetObservableCollection">
        ///     Sort対象 ※非null
        /// </param>
        /// <returns>
        ///     ビューモデルクラス
        /// </returns>
        public static CDtFileListViewObservableCollection SortObservableCollection(IDtFileListComparer i_listViewComparer, ObservableCollection<IDtViewItemInfo> o_sortTargetObservableCollection)
        {
            // The as-cast yields null for a null argument or for any collection that is not a
            // CDtFileListViewObservableCollection. In that case no sort happens and null is
            // returned rather than an exception being thrown.
            var sortedCollection = o_sortTargetObservableCollection as CDtFileListViewObservableCollection;

            if (sortedCollection != null && i_listViewComparer != null)
            {
                try
                {
                    // The sort is in place, so the returned object is the same instance that was
                    // passed in. ArgumentNullException must stay caught before ArgumentException
                    // because it derives from it. Exception types not listed here propagate to the
                    // caller.
                    sortedCollection.Sort(i_listViewComparer);
                }
                catch (ArgumentNullException exception)
                {
                    // After a caught exception the collection is still returned, possibly only
                    // partly sorted or unsorted.
                    CDtDefines.Logger.LogErrorException(exception);
                }
                catch (RankException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                }
                catch (ArgumentException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                }
            }

            return sortedCollection;
        }

        /// <summary>
        ///     Sortの共通処理
        /// </summary>
        /// <param name="i_listViewComparer">
        ///     LisViewのComparer
        /// </param>
        /// <param name="o_sortTargetObservableCollection">
        ///     Sort対象 ※非null
        /// </param>
        /// <returns>
        ///     ビューモデルクラス
        /// </returns>
        public static CDtNavigationObservableCollection SortObservableCollection(IDtFileListComparer i_listViewComparer, CDtNavigationObservableCollection o_sortTargetObservableCollection)
        {
            // No cast is needed here. If the collection or the comparer is null, the sort is
            // skipped and the argument is returned unchanged.
            var sortedCollection = o_sortTargetObservableCollection;

            if (sortedCollection != null && i_listViewComparer != null)
            {
                try
                {
                    // NotifyChanged is cleared only for the duration of the sort.
                    sortedCollection.NotifyChanged = false;
                    sortedCollection.Sort(i_listViewComparer);
                }
                catch (ArgumentNullException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                }
                catch (RankException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                }
                catch (ArgumentException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                }
                finally
                {
                    // The finally block runs after success, after a logged exception, or when
                    // another exception escapes. It always sets NotifyChanged to true, not back to
                    // the value it had before.
                    sortedCollection.NotifyChanged = true;
                }
            }

            return sortedCollection;
        }
        #endregion

        #region SyncCustomSort(ファイルリストのソート状態の同期処理)

        /// <summary>
        ///     ファイルリストのソート状態の同期処理
        /// </summary>
        /// <param name="i_agent">
        ///     ブラウザ管理オブジェクト ※非null
        /// </param>
        /// <param name="i_treeItem">
        ///     対象アイテム ※非null
        /// </param>
        public static void SyncCustomSort(CDtUIAgent i_agent, CDtTreeItemViewModel i_treeItem)
        {
            // Nothing is re-sorted unless custom sort is enabled and both arguments are non-null.
            if (i_agent == null || !i_agent.Browser.Status.FileListData.Sort.EnabledCustomSort || i_treeItem == null)
            {
                return;
            }

            CDtFileListViewObservableCollection sortedCollection = null;

            // Search browsers sort the browser-level file list, while other browser types sort the
            // list held by the tree item. If the browser-level list is not a
            // CDtFileListViewObservableCollection, the as-cast gives null and nothing is done.
            if (DtBrowserType.Search.Equals(i_agent.Browser.Type))
            {
                sortedCollection = i_agent.Browser.Status.FileListItems as CDtFileListViewObservableCollection;
            }
            else
            {
                sortedCollection = i_treeItem.FileListItems;
            }

            if (sortedCollection != null)
            {
                // This caller toggles NotifyChanged itself, because the overload it calls does
                // not.
                sortedCollection.NotifyChanged = false;
                // Casting up and then back with as returns the same non-null instance, so the
                // following line always has an object to reset.
                sortedCollection = SortObservableCollection(i_agent.Browser.Status.FileListData.Sort.ListViewComparer, (ObservableCollection<IDtViewItemInfo>)sortedCollection);
                sortedCollection.NotifyChanged = true;
            }
        }

        #endregion
        #region DisableCustomSort(カスタムソートの解除)

        /// <summary>
        ///     カスタムソートの解除処理
        /// </summary>
        /// <param name="i_agent">
        ///     ブラウザ管理オブジェクト ※非null
        /// </param>
        /// <param name="i_treeItem">
        ///     対象アイテム ※非null
        /// </param>
        /// <param name="i_viewItemInfoList">
        ///     アイテムリスト ※非null
        /// </param>
        public static void DisableCustomSort(CDtUIAgent i_agent, CDtTreeItemViewModel i_treeItem, CDtViewItemInfoList i_viewItemInfoList)
        {
            // The method returns without changes unless custom sort is currently enabled and every
            // argument is non-null.
            if (i_agent == null || !i_agent.Browser.Status.FileListData.Sort.EnabledCustomSort || i_treeItem == null || i_viewItemInfoList == null)
            {
                return;
            }

            // The flag is cleared for every browser type, including search browsers, which skip
            // the re-sort below.
            i_agent.Browser.Status.FileListData.Sort.EnabledCustomSort = false;

            // 置き換え一覧でない場合
            if (!DtBrowserType.Search.Equals(i_agent.Browser.Type))
            {
                // 件数の差分チェック
                var dtViewItemInfoList = i_viewItemInfoList.GetFilteredSubFolderFileInfos(i_agent.Browser.FilterList);
                CDtFileListViewObservableCollection vm = i_treeItem.FileListItems;

                // A re-sort happens only when the filtered item count differs from the displayed
                // count. For example, 10 filtered items against 9 shown triggers a sort, while 10
                // against 10 leaves the list as it is. The comparer used is still the stored
                // ListViewComparer, even though the custom-sort flag is now false.
                if (dtViewItemInfoList.Count != vm.Count) 
                {
                    // The return value is discarded because the sort reorders vm in place.
                    SortObservableCollection(i_agent.Browser.Status.FileListData.Sort.ListViewComparer, (ObservableCollection<IDtViewItemInfo>)vm);
                }
            }
        }

        #endregion
    }
}
