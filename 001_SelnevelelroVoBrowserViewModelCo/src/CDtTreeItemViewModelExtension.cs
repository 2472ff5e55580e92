/*
 * Extension methods that refresh, search and clear CDtTreeItemViewModel nodes for
 * CDtNavigationHelper. The two Update overloads lock the node, check canUpdate and may pass the
 * node to the helper's UpdateCache. They then rebuild its child nodes, and in one overload its
 * file list, and raise FileListItems on the browser status. GetChild and the Search overloads find
 * nodes by address, pruning subtrees whose address is not a prefix of the target. ClearCache and
 * ClearCacheAndFileList lock the node as well, so they never overlap an Update on that node.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// ツリーアイテムビューモデルクラスの拡張機能クラス
    /// </summary>
    public static class CDtTreeItemViewModelExtension
    {
        /// <summary>
        /// ビューモデルを更新する。
        /// </summary>
        /// <param name="i_targetTreeItemVM">対象のツリーアイテム</param>
        /// <param name="i_helper">ナビゲーションの制御クラス</param>
        /// <param name="i_navigationValueConverter">ナビゲーションのバインドに使用するコンバータ</param>
        /// <param name="i_isUpdateCache">キャッシュを更新するか</param>
        /// <param name="i_isCheckUpdate">更新条件チェックを実施するか</param>
        public static void Update(this CDtTreeItemViewModel i_targetTreeItemVM, CDtNavigationHelper i_helper, IValueConverter i_navigationValueConverter, bool i_isUpdateCache, bool i_isCheckUpdate)
        {
            // With i_isCheckUpdate false the canUpdate gate is skipped, and the cache is updated
            // only when both the node's IsUpdateCache and i_isUpdateCache are true. This overload
            // rebuilds only ChildNodes and then raises the FileListItems notification. An early
            // return inside the lock still runs the finally block, so the end is logged.
            if (i_targetTreeItemVM == null || i_helper == null)
            {
                return;
            }

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtNavigationHelper." + CIwLogger.GetMethodName(), "Address={0}", i_targetTreeItemVM.ViewItem != null ? i_targetTreeItemVM.ViewItem.Address : string.Empty);
                // Locking the node serializes this with the other Update overload, ClearCache and
                // ClearCacheAndFileList on the same node; UpdateCache then takes the helper's
                // m_lockObject inside this lock.
                lock (i_targetTreeItemVM)
                {
                    if (i_isCheckUpdate && !canUpdate(i_targetTreeItemVM, i_helper.BrowserViewModel))
                    {
                        return;
                    }

                    if (i_targetTreeItemVM.IsUpdateCache && i_isUpdateCache)
                    {
                        // キャッシュの更新
                        i_helper.UpdateCache(i_targetTreeItemVM);
                    }

                    // ナビゲーションのアイテムをCacheItems.ViewItemsから取得してセットする。
                    i_targetTreeItemVM.ChildNodes.UpdateNavigationObservableCollection(i_navigationValueConverter, i_targetTreeItemVM);

                    // NotifyPropertyChangedを使ってイベントを発生させる。
                    i_helper.BrowserViewModel.Status.UpdatePropertyNotify("FileListItems");
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtNavigationHelper." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ビューモデルを更新する。
        /// </summary>
        /// <param name="i_targetTreeItemVM">対象のツリーアイテム</param>
        /// <param name="i_helper">ナビゲーションの制御クラス</param>
        /// <param name="i_navigationValueConverter">ナビゲーションのバインドに使用するコンバータ</param>
        /// <param name="i_fileListViewValueConverter">ファイルリストビューのバインドに使用するコンバータ</param>
        /// <param name="i_listViewComparer">リストビューのソート制御クラス</param>
        public static void Update(this CDtTreeItemViewModel i_targetTreeItemVM, CDtNavigationHelper i_helper, IValueConverter i_navigationValueConverter, IValueConverter i_fileListViewValueConverter, IDtFileListComparer i_listViewComparer)
        {
            // Always applies canUpdate and rebuilds both ChildNodes and FileListItems, the latter
            // with the browser's FilterList and i_listViewComparer; cache updating here depends
            // only on the node's IsUpdateCache.
            if (i_targetTreeItemVM == null || i_helper == null)
            {
                return;
            }
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtNavigationHelper." + CIwLogger.GetMethodName(), "Address={0}", i_targetTreeItemVM.ViewItem != null ? i_targetTreeItemVM.ViewItem.Address : string.Empty);
                lock (i_targetTreeItemVM)
                {
                    if (!canUpdate(i_targetTreeItemVM, i_helper.BrowserViewModel))
                    {
                        return;
                    }

                    if (i_targetTreeItemVM.IsUpdateCache)
                    {
                        // キャッシュの更新
                        i_helper.UpdateCache(i_targetTreeItemVM);
                    }

                    i_targetTreeItemVM.ChildNodes.UpdateNavigationObservableCollection(i_navigationValueConverter, i_targetTreeItemVM);
                    i_targetTreeItemVM.FileListItems.UpdateFileListViewObservableCollection(i_fileListViewValueConverter, i_helper.BrowserViewModel.FilterList, i_listViewComparer);

                    // NotifyPropertyChangedを使ってイベントを発生させる。
                    i_helper.BrowserViewModel.Status.UpdatePropertyNotify("FileListItems");
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtNavigationHelper." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Returns false in one case only: a MainBrowser browser, a selected node, and a missing or
        /// empty ColumnConfig column list, together with a root that is not an unconnected
        /// IDtRootItemConnectInfo and whose type is not TagShareRootCategory. A null browser, any
        /// other browser type or an unselected node always passes.
        /// </summary>
        private static bool canUpdate(CDtTreeItemViewModel i_targetTreeItemVM, IDtBrowserViewModel i_browserViewModel)
        {
            // 更新条件チェック
            // - Browser.Type = Viewer
            // - 宛先ライブラリのItemがコネクトされている
            // - 状態がコネクトされていない
            // - 共有キャビネットの更新は行わない(ColumnConfigはローカライズ別アセンブリに存在するため共有ライブラリからは参照できない)
            if (i_browserViewModel != null
                && i_browserViewModel.Type == DtBrowserType.MainBrowser
                && i_targetTreeItemVM.IsSelected)
            {
                if ((i_browserViewModel.Status.FileListData.ColumnConfig == null)
                    || (i_browserViewModel.Status.FileListData.ColumnConfig.AllColumns == null)
                    || (i_browserViewModel.Status.FileListData.ColumnConfig.AllColumns.Count == 0))
                {
                    IDtRootItemConnectInfo rootItem = i_targetTreeItemVM.RootNode.ViewItem as IDtRootItemConnectInfo;
                    if (rootItem != null && !rootItem.IsConnected)
                    {
                        // 未接続状態のキャビネットの場合、UpdateしてNetworkアイコンが状態により正しく表示されないので、ColumnConfigがネットワークライブラリのUpdateメソッドを実行するためUpdate許可しスキップ
                        return true;
                    }

                    if (i_targetTreeItemVM != null && i_targetTreeItemVM.RootNode != null && i_targetTreeItemVM.RootNode.ViewItem != null && i_targetTreeItemVM.RootNode.ViewItem.ViewItemInfoType == DtViewItemInfoType.TagShareRootCategory)
                    {
                        // 共有アルバム(ローカル)は、Columnconfigが他のファイルリストの元になっているので更新して更新許可する
                        return true;
                    }

                    CDtDefines.Logger.LogWarning("ColumnConfig Unset. Cannot Update");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// LogicalNavigationItemsから該当のフォルダパスのアイテム情報を返却
        /// </summary>
        /// <param name="i_targetTreeItemVM">アイテム情報</param>
        /// <param name="i_childAddress">フォルダパス</param>
        /// <returns>フォルダの情報</returns>
        public static CDtTreeItemViewModel GetChild(this CDtTreeItemViewModel i_targetTreeItemVM, string i_childAddress)
        {
            // Looks only at direct ChildNodes, not deeper. Several children at the same location
            // make SingleOrDefault throw InvalidOperationException, which is logged and gives
            // null, as does a null node.
            if (i_targetTreeItemVM == null)
            {
                return null;
            }

            try
            {
                return i_targetTreeItemVM.ChildNodes.SingleOrDefault(x => x.ViewItem.EqualsLocation(i_childAddress, StringComparison.OrdinalIgnoreCase));
            }
            catch (ArgumentException argumentException)
            {
                CDtDefines.Logger.LogErrorException(argumentException);
            }
            catch (InvalidOperationException invalidOperationException)
            {
                CDtDefines.Logger.LogErrorException(invalidOperationException);
            }

            return null;
        }

        public static CDtTreeItemViewModel Search(this CDtTreeItemViewModel i_targetTreeItemVM, string i_searchAddress)
        {
            // Searches without a type filter by passing DtViewItemInfoType.None to the typed
            // overload.
            return Search(i_targetTreeItemVM, i_searchAddress, DtViewItemInfoType.None);
        }

        public static CDtTreeItemViewModel Search(this CDtTreeItemViewModel i_targetTreeItemVM, string i_searchAddress, DtViewItemInfoType i_viewItemInfoType)
        {
            // Depth-first search for the node at i_searchAddress. A node matching the address is
            // returned without a type check. Otherwise a subtree is entered only when the node's
            // address is a case-insensitive prefix of the target: from a node at C:\Data, a search
            // for C:\Data\Sub descends, while D:\Other returns null at once.
            if (i_targetTreeItemVM == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(i_searchAddress))
            {
                return null;
            }

            if (i_targetTreeItemVM.ViewItem.EqualsLocation(i_searchAddress, StringComparison.OrdinalIgnoreCase))
            {
                // アドレスが同じならVMを返却
                return i_targetTreeItemVM;
            }

            if (!i_searchAddress.StartsWith(i_targetTreeItemVM.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
            {
                // 右辺が検索対象の先頭にあるか調べて、ない場合はnull返却
                return null;
            }

            bool isSearchType = !DtViewItemInfoType.None.Equals(i_viewItemInfoType);

            foreach (CDtTreeItemViewModel child in i_targetTreeItemVM.ChildNodes)
            {
                // The recursive call uses the untyped overload, so each child returns its first
                // match regardless of type. If that match has the wrong type, the whole child is
                // skipped and the next child is tried, without looking for another match inside
                // it.
                CDtTreeItemViewModel item = Search(child, i_searchAddress);
                if (item != null)
                {
                    if (isSearchType && (item.ViewItem != null))
                    {
                        if (!item.ViewItem.ViewItemInfoType.Equals(i_viewItemInfoType))
                        {
                            continue;
                        }
                    }
                    return item;
                }
            }

            return null;
        }

        public static CDtTreeItemViewModel Search(this CDtTreeItemViewModel i_targetTreeItemVM, string i_searchAddress, IDtViewItemInfo i_cabinet)
        {
            // Like the typed Search, but a node matches only if its location equals
            // i_searchAddress and its LogicalRootNode's location equals i_cabinet.Address. With a
            // null cabinet nothing can match, so the prefix-matching part of the tree is walked
            // and null returned.
            if (i_targetTreeItemVM == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(i_searchAddress))
            {
                return null;
            }

            if ((i_targetTreeItemVM.ViewItem.EqualsLocation(i_searchAddress, StringComparison.OrdinalIgnoreCase)) &&
                (i_cabinet != null) &&
                (i_targetTreeItemVM.LogicalRootNode != null) &&
                i_targetTreeItemVM.LogicalRootNode.ViewItem.EqualsLocation(
                    i_cabinet.Address, StringComparison.OrdinalIgnoreCase))
            {
                // アドレスが同じならVMを返却
                return i_targetTreeItemVM;
            }

            if (!i_searchAddress.StartsWith(i_targetTreeItemVM.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
            {
                // 右辺が検索対象の先頭にあるか調べて、ない場合はnull返却
                return null;
            }

            foreach (CDtTreeItemViewModel child in i_targetTreeItemVM.ChildNodes)
            {
                CDtTreeItemViewModel item = Search(child, i_searchAddress, i_cabinet);
                if (item != null)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// TreeItemViewModelのキャッシュ情報をクリアする。
        /// </summary>
        /// <param name="i_treeItemVM">TreeItemViewModel</param>
        public static void ClearCache(this CDtTreeItemViewModel i_treeItemVM)
        {
            // Empties the node's sub-folder and file infos and collapses it, leaving FileListItems
            // as they are; CDtNavigationHelper.DeleteUnnecessaryCache uses it on dropped entries.
            // The null check comes after the start log, so a null node still logs start and end.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtNavigationHelper." + CIwLogger.GetMethodName());
                if (i_treeItemVM == null)
                {
                    return;
                }

                lock (i_treeItemVM)
                {
                    // CacheItemsの各参照をクリアする
                    i_treeItemVM.CacheItems.ClearSubFolderInfos();
                    i_treeItemVM.CacheItems.ClearFileInfos();

                    // 展開状態を解除する
                    i_treeItemVM.IsExpanded = false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtNavigationHelper." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// TreeItemViewModelのキャッシュ情報とファイルリスト情報をクリアする。
        /// </summary>
        /// <param name="i_treeItemVM">TreeItemViewModel</param>
        public static void ClearCacheAndFileList(this CDtTreeItemViewModel i_treeItemVM)
        {
            // Unlike ClearCache, this keeps sub-folder infos and the expanded state and also
            // empties FileListItems; CDtNavigationHelper.DeleteCache and deleteCategoryCache use
            // it.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtNavigationHelper." + CIwLogger.GetMethodName());
                if (i_treeItemVM == null)
                {
                    return;
                }

                lock (i_treeItemVM)
                {
                    i_treeItemVM.CacheItems.ClearFileInfos();
                    i_treeItemVM.CacheItems.ClearViewItemInfoListCasheFileInfos();
                    i_treeItemVM.FileListItems.Clear();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtNavigationHelper." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// プロパティ変化通知を使って、Viewに変化を通知する。
        /// </summary>
        /// <param name="i_treeItemVM">通知対象のツリーアイテム</param>
        /// <param name="i_propertyName">通知するプロパティ名</param>
        public static void NotifyPropertyChanged(this CDtTreeItemViewModel i_treeItemVM, string i_propertyName)
        {
            // Raises the notification on this node and then, depth-first, on every descendant
            // reached through ChildNodes wherever HasItems is true, costing one call per node and
            // one stack frame per tree level.
            if (i_treeItemVM == null)
            {
                return;
            }

            // イベントを発火して、ビューに変更を通知する
            i_treeItemVM.UpdatePropertyNotify(i_propertyName);

            if (i_treeItemVM.HasItems)
            {
                foreach (CDtTreeItemViewModel child in i_treeItemVM.ChildNodes)
                {
                    NotifyPropertyChanged(child, i_propertyName);
                }
            }
        }
    }
}
