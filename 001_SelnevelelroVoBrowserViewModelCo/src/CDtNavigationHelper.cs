/*
 * Keeps the browser view model's navigation tabs and selected tree nodes in step, holds a
 * most-recently-used cache of tree item view models, and publishes which commands cannot run. Tab
 * lookups go through GetNavigationData, which searches Status.NavigationTabs by id and turns
 * lookup exceptions into null. UpdateCache moves a node to the front of the cache list and trims
 * the list to ten entries. It then clears category caches of other entries and drops entries from
 * the back while their summed file count reaches 10000. m_lockObject guards the cache list, and
 * commands use their own lock. After Dispose, methods that read the view model throw
 * NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    public class CDtNavigationHelper : IDisposable
    {
        /// <summary>
        /// Guards m_navigationTreeCacheList. UpdateCache holds it while calling DeleteCache, which
        /// takes it again; this works because a C# lock can be re-entered by the thread that
        /// already owns it.
        /// </summary>
        private object m_lockObject = new object();

        /// <summary>
        /// Used only by SetInvalidCommands, so replacing the command list never waits on cache work
        /// that holds m_lockObject.
        /// </summary>
        private object m_invalidCommandslockObject = new object();

        /// <summary>
        /// When false, UpdateCache returns at once, so no reordering, trimming or category clearing
        /// happens; GetCache and DeleteCache are not affected.
        /// </summary>
        private bool m_doUpdateCache = true;

        /// <summary>
        /// Ordered newest first: UpdateCache inserts at index 0 and DeleteCache removes from the
        /// end, so the oldest entries go first. UpdateCache trims it to ten entries and then by
        /// total file count.
        /// </summary>
        private Collection<CDtTreeItemViewModel> m_navigationTreeCacheList;

        /// <summary>
        /// Source of every Status read in this class; set once by the constructor and set to null
        /// by Dispose.
        /// </summary>
        private IDtBrowserViewModel m_browserViewModel;

        /// <summary>キャッシュを更新するか</summary>
        public bool DoUpdateCache
        {
            get
            {
                return this.m_doUpdateCache;
            }
            set
            {
                this.m_doUpdateCache = value;
            }
        }

        internal IDtBrowserViewModel BrowserViewModel
        {
            get
            {
                return this.m_browserViewModel;
            }
        }

        public bool IsFaxLibraryActive
        {
            get
            {
                return CDtCommonViewModelUtility.CheckFaxLibraryActive(this.m_browserViewModel);
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly can create a helper; the cache list starts
        /// empty.
        /// </summary>
        internal CDtNavigationHelper(IDtBrowserViewModel i_browserViewModel)
        {
            this.m_browserViewModel = i_browserViewModel;
            this.m_navigationTreeCacheList = new Collection<CDtTreeItemViewModel>();
        }

        /// <summary>
        /// Does nothing when no tab has the id or when that tab is already selected, so the Status
        /// setter is not called again for the same tab. A null from GetNavigationData also covers
        /// duplicate ids and a null tab list.
        /// </summary>
        public void SetSelectedNavigationData(DtTabId i_navigationId)
        {
            CDtNavigationData navigationData = this.GetNavigationData(i_navigationId);
            if (navigationData == null)
            {
                return;
            }

            if (this.m_browserViewModel.Status.SelectedNavigationTab.Id.Equals(i_navigationId))
            {
                return;
            }

            this.m_browserViewModel.Status.SelectedNavigationTab = navigationData;

            CDtBrowserUtility.DoEvents();
        }

        /// <summary>
        /// SingleOrDefault throws InvalidOperationException when two tabs share the id, and
        /// ArgumentNullException, an ArgumentException, when NavigationTabs is null; both are
        /// logged and give null, so callers cannot tell a missing tab from a duplicated one.
        /// </summary>
        public CDtNavigationData GetNavigationData(DtTabId i_navigationId)
        {
            try
            {
                return this.m_browserViewModel.Status.NavigationTabs.SingleOrDefault(x => x.Id.Equals(i_navigationId));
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

        /// <summary>指定したIdのタブがNavigationTabsプロパティに存在するか</summary>
        /// <param name="i_navigationId">DtTabId</param>
        /// <returns>True:存在 　false:存在しない</returns>
        public bool ContainsNavigationData(DtTabId i_navigationId)
        {
            // Uses Any, so unlike GetNavigationData it returns true when several tabs share the
            // id; a null tab list raises ArgumentNullException, which is logged, and gives false.
            try
            {
                return this.m_browserViewModel.Status.NavigationTabs.Any(x => x.Id.Equals(i_navigationId));
            }
            catch (ArgumentException argumentException)
            {
                CDtDefines.Logger.LogErrorException(argumentException);
            }

            return false;
        }

        /// <summary>
        /// Returns the root collection of a tree tab, or null for a missing tab or one of any other
        /// navigation type. The cast relies on every Tree-type tab being a CDtNavigationTreeData
        /// and would throw InvalidCastException otherwise.
        /// </summary>
        public CDtNavigationObservableCollection GetNavigationNodes(DtTabId i_navigationId)
        {
            var navigationData = this.GetNavigationData(i_navigationId);
            if (navigationData == null)
            {
                return null;
            }

            if (navigationData.NavigationType != DtNavigationType.Tree)
            {
                return null;
            }

            return ((CDtNavigationTreeData)navigationData).RootNodes;
        }

        /// <summary>
        /// Same checks as GetNavigationNodes, returning the tree tab's stored SelectedNode, which
        /// may itself be null.
        /// </summary>
        public CDtTreeItemViewModel GetNavigationSelectedNode(DtTabId i_navigationId)
        {
            var navigationData = this.GetNavigationData(i_navigationId);
            if (navigationData == null)
            {
                return null;
            }

            if (navigationData.NavigationType != DtNavigationType.Tree)
            {
                return null;
            }

            return ((CDtNavigationTreeData)navigationData).SelectedNode;
        }

        /// <summary>
        /// The as-cast makes missing ids and list tabs a silent no-op. For the tab currently
        /// selected, the node is handed to Status.SelectedNavigationNode; for any other tab the
        /// IsSelected flags are switched here and the node is stored on the tab. Passing null
        /// clears that background tab's selection.
        /// </summary>
        public void SetNavigationSelectedNode(DtTabId i_navigationId, CDtTreeItemViewModel i_treeItemVM)
        {
            var navigationData = this.GetNavigationData(i_navigationId) as CDtNavigationTreeData;

            if (navigationData != null)
            {
                if (this.m_browserViewModel.Status.SelectedNavigationTab.Equals(navigationData))
                {
                    this.m_browserViewModel.Status.SelectedNavigationNode = i_treeItemVM;
                }
                else
                {
                    // The previous node is deselected before the new one is flagged, so this path
                    // never leaves two nodes of the tab marked selected.
                    if ((navigationData.SelectedNode != null) && (navigationData.SelectedNode.IsSelected))
                    {
                        navigationData.SelectedNode.IsSelected = false;
                    }
                    if ((i_treeItemVM != null) && (!i_treeItemVM.IsSelected))
                    {
                        i_treeItemVM.IsSelected = true;
                    }

                    navigationData.SelectedNode = i_treeItemVM;
                }
            }
        }

        /// <summary>
        /// The first tab added while nothing is selected becomes the selected tab.
        /// ArgumentException and InvalidOperationException are logged and swallowed, so callers get
        /// no sign of failure; if Add throws, the selection check is skipped.
        /// </summary>
        public void AddNavigationData(CDtNavigationData i_navigationData)
        {
            try
            {
                this.m_browserViewModel.Status.NavigationTabs.Add(i_navigationData);
                if (this.m_browserViewModel.Status.SelectedNavigationTab == null)
                {
                    this.m_browserViewModel.Status.SelectedNavigationTab = i_navigationData;
                }
            }
            catch (ArgumentException argumentException)
            {
                CDtDefines.Logger.LogErrorException(argumentException);
            }
            catch (InvalidOperationException invalidOperationException)
            {
                CDtDefines.Logger.LogErrorException(invalidOperationException);
            }
        }

        /// <summary>
        /// Same as AddNavigationData but places the tab at i_index; failures are only logged, as
        /// there.
        /// </summary>
        public void InsertNavigationData(int i_index, CDtNavigationData i_navigationData)
        {
            try
            {
                this.m_browserViewModel.Status.NavigationTabs.Insert(i_index, i_navigationData);
                if (this.m_browserViewModel.Status.SelectedNavigationTab == null)
                {
                    this.m_browserViewModel.Status.SelectedNavigationTab = i_navigationData;
                }
            }
            catch (ArgumentException argumentException)
            {
                CDtDefines.Logger.LogErrorException(argumentException);
            }
            catch (InvalidOperationException invalidOperationException)
            {
                CDtDefines.Logger.LogErrorException(invalidOperationException);
            }
        }
        /// <summary>
        /// The Contains check makes removing an absent tab a no-op.
        /// </summary>
        public void RemoveNavigationData(CDtNavigationData i_navigationData)
        {
            try
            {
                if (this.m_browserViewModel.Status.NavigationTabs.Contains(i_navigationData))
                {
                    this.m_browserViewModel.Status.NavigationTabs.Remove(i_navigationData);
                }
            }
            catch (ArgumentException argumentException)
            {
                CDtDefines.Logger.LogErrorException(argumentException);
            }
            catch (InvalidOperationException invalidOperationException)
            {
                CDtDefines.Logger.LogErrorException(invalidOperationException);
            }
        }

        /// <summary>ビュー上で削除するリストビューアイテムの次のデフォルト選択アイテムを取得する</summary>
        /// <param name="i_deleteItems">Delete対象Item</param>
        /// <returns>デフォルト選択アイテム</returns>
        public IDtViewItemInfo GetDeleteSelectItem(IList<IDtViewItemInfo> i_deleteItems)
        {
            // Chooses the item to select once i_deleteItems are gone: the item just after the
            // highest deleted index, or else the nearest earlier item not being deleted. With five
            // items (0-4), deleting {1,4} gives maxIndex 4; 5 is past the end, so the backward
            // walk finds 3. Deleting {2,3} gives 4. Null comes back for null input, when the
            // counts say everything is deleted, or when no earlier item survives.
            if (i_deleteItems == null)
            {
                return null;
            }

            int maxIndex = 0;
            IList<int> deleteIndexes = new List<int>();
            // Indexes come from the default view, so they follow its current sort and filter
            // rather than the order of the source collection.
            ListCollectionView listView = CollectionViewSource.GetDefaultView(this.m_browserViewModel.Status.NavigationListItems) as ListCollectionView;

            // 削除対象が全てのアイテムと一致する場合はnullを返却
            if (this.m_browserViewModel.Status.NavigationListItems.Count == i_deleteItems.Count)
            {
                return null;
            }

            // 削除対象の一番大きいインデックス値を取得
            foreach (IDtViewItemInfo item in i_deleteItems)
            {
                // An item not in the view gives -1; it is recorded but never raises maxIndex,
                // which starts at 0.
                int index = listView.IndexOf(item);
                deleteIndexes.Add(index);
                if (maxIndex < index)
                {
                    maxIndex = index;
                }
            }

            // 選択対象Indexを取得
            int selectIndex = maxIndex + 1;
            // maxIndex + 1 can never be a deleted index, since maxIndex is the largest; only when
            // it runs past the end does the loop search backwards for an index missing from
            // deleteIndexes.
            if (selectIndex > (this.m_browserViewModel.Status.NavigationListItems.Count - 1))
            {
                for (int currentIndex = maxIndex - 1; currentIndex >= 0; currentIndex--)
                {
                    if (!deleteIndexes.Contains(currentIndex))
                    {
                        selectIndex = currentIndex;
                        break;
                    }
                }

                // 選択できるIndexがない場合
                if (selectIndex == (maxIndex + 1))
                {
                    return null;
                }
            }

            // デフォルト選択アイテムを返却
            return listView.GetItemAt(selectIndex) as IDtViewItemInfo;
        }

        /// <summary>ビュー情報からキャッシュ情報を取得する</summary>
        /// <param name="i_folderPath">
        /// 取得対象のフォルダパス
        /// </param>
        /// <param name="i_cabinet">
        /// 取得対象のフォルダのライブラリ情報
        /// または取得対象情報がフォルダ自身の場合は、Nullで可。
        /// </param>
        /// <returns>キャッシュ情報</returns>
        public CDtTreeItemViewModel GetCache(string i_folderPath, IDtViewItemInfo i_cabinet)
        {
            // Finds the cache entry whose folder address equals i_folderPath and whose logical
            // root address equals i_cabinet.Address, both passed through ConcatSeparator and
            // compared ignoring case. Returns null when i_cabinet is null, when nothing matches,
            // or when several entries match (SingleOrDefault's InvalidOperationException is
            // logged). The finally block logs the end on every path, including the early return.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
                if (i_cabinet == null)
                {
                    return null;
                }

                lock (this.m_lockObject)
                {
                    return this.m_navigationTreeCacheList.SingleOrDefault(x => CDtBrowserPathUtility.ConcatSeparator(x.ViewItem.Address).Equals(CDtBrowserPathUtility.ConcatSeparator(i_folderPath), StringComparison.OrdinalIgnoreCase) && x.LogicalRootNode != null && x.LogicalRootNode.ViewItem != null && CDtBrowserPathUtility.ConcatSeparator(x.LogicalRootNode.ViewItem.Address).Equals(CDtBrowserPathUtility.ConcatSeparator(i_cabinet.Address), StringComparison.OrdinalIgnoreCase));
                }
            }
            catch (ArgumentException argumentException)
            {
                CDtDefines.Logger.LogErrorException(argumentException);
            }
            catch (InvalidOperationException invalidOperationException)
            {
                CDtDefines.Logger.LogErrorException(invalidOperationException);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }

            return null;
        }

        /// <summary>
        /// キャッシュリストを更新する。
        /// </summary>
        /// <param name="i_addTreeItemVM">追加するVM</param>
        public void UpdateCache(CDtTreeItemViewModel i_addTreeItemVM)
        {
            // Records i_addTreeItemVM as the most recent cache entry, then trims the list, holding
            // m_lockObject throughout. A null node or one without a ViewItem skips the insert, but
            // category clearing and size trimming still run.
            if (!this.DoUpdateCache)
            {
                return;
            }

            lock (this.m_lockObject)
            {
                if (i_addTreeItemVM != null && i_addTreeItemVM.ViewItem != null)
                {
                    CDtTreeItemViewModel existItem = null;

                    try
                    {
                        // The lookup is by location, not by object, so a different view model for
                        // an already cached folder replaces the old entry.
                        existItem =
                            this.m_navigationTreeCacheList.SingleOrDefault(
                                x => x.ViewItem.EqualsLocation(i_addTreeItemVM.ViewItem.Address, StringComparison.OrdinalIgnoreCase));
                    }
                    catch (ArgumentException argumentException)
                    {
                        CDtDefines.Logger.LogErrorException(argumentException);
                    }
                    catch (InvalidOperationException invalidOperationException)
                    {
                        CDtDefines.Logger.LogErrorException(invalidOperationException);

                        // 同じパス名でRootNodeの場合（同じLibrary/CabinetパスのRootがあると例外発生）
                        if (System.Runtime.InteropServices.Marshal.GetHRForException(invalidOperationException) == -2146233079)
                        {
                            // Matches are collected first and removed after the loop, because
                            // removing from the collection while enumerating it would throw.
                            IList<CDtTreeItemViewModel> removeItemList = new List<CDtTreeItemViewModel>();

                            foreach (CDtTreeItemViewModel item in this.m_navigationTreeCacheList)
                            {
                                if ((item != null) && (item.ViewItem != null) && i_addTreeItemVM.ViewItem.EqualsLocation(item.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
                                {
                                    removeItemList.Add(item);
                                }
                            }

                            foreach (CDtTreeItemViewModel removeItem in removeItemList)
                            {
                                this.m_navigationTreeCacheList.Remove(removeItem);
                            }
                        }
                    }

                    // An existing entry for the location is taken out and the new node put at
                    // index 0, so the list keeps one entry per location with the newest first.
                    if (existItem != null)
                    {
                        this.m_navigationTreeCacheList.Remove(existItem);
                        this.m_navigationTreeCacheList.Insert(0, i_addTreeItemVM);
                    }
                    else
                    {
                        this.m_navigationTreeCacheList.Insert(0, i_addTreeItemVM);
                    }

                    // Each DeleteCache(null) removes the last entry, since no entry equals null;
                    // eleven entries lose the oldest one and the loop stops at ten.
                    while (true)
                    {
                        // キャッシュリストが最大保持数(10)を超えたら、
                        // 古いアイテムから削除する。
                        if (this.m_navigationTreeCacheList.Count <= 10)
                        {
                            break;
                        }

                        this.DeleteCache(null);
                    }
                }

                // Runs outside the null check. The category caches of other entries are cleared
                // first. deleteCache then removes old entries until the summed file count drops
                // below 10000, never removing the node just added.
                this.deleteCategoryCache(i_addTreeItemVM);
                this.deleteCache(i_addTreeItemVM);
            }
        }

        /// <summary>
        /// Clears category data in every entry except index 0, the given node and the currently
        /// selected navigation node, without removing any entry. It reads the list without locking;
        /// its only caller, UpdateCache, already holds m_lockObject.
        /// </summary>
        private void deleteCategoryCache(CDtTreeItemViewModel i_nonDeleteTreeItemVM)
        {
            if (this.m_navigationTreeCacheList.Count > 1)
            {
                CDtTreeItemViewModel currentNodes = this.m_browserViewModel?.Status?.SelectedNavigationNode;

                for (int i = 1; i < this.m_navigationTreeCacheList.Count; i++)
                {
                    CDtTreeItemViewModel cacheItemTree = this.m_navigationTreeCacheList[i];

                    // カテゴリの切り替えでキャッシュされたカテゴリ情報は
                    // 次回表示時には参照しないためキャッシュをクリアする
                    if (cacheItemTree.Equals(i_nonDeleteTreeItemVM) ||
                        cacheItemTree.Equals(currentNodes))
                    {
                        continue;
                    }

                    // A TagAllCategory entry loses its file infos and file list, while
                    // TagYearCategory, TagMonthCategory and TagDayCategory entries instead clear
                    // their view item's cached data.
                    if (DtViewItemInfoType.TagAllCategory.Equals(cacheItemTree.CacheItems.ViewItemInfoType))
                    {
                        cacheItemTree.ClearCacheAndFileList();
                    }

                    if (DtViewItemInfoType.TagYearCategory.Equals(cacheItemTree.CacheItems.ViewItemInfoType) ||
                        DtViewItemInfoType.TagMonthCategory.Equals(cacheItemTree.CacheItems.ViewItemInfoType) ||
                        DtViewItemInfoType.TagDayCategory.Equals(cacheItemTree.CacheItems.ViewItemInfoType))
                    {
                        cacheItemTree.ViewItem.ClearCacheData();
                    }
                }
            }
        }

        /// <summary>
        /// 古いキャッシュデータを破棄する。
        /// </summary>
        /// <param name="i_nonDeleteTreeItemVM">削除しないキャッシュ情報</param>
        /// <returns>true： キャッシュを削除した、 false： 削除するキャッシュ情報がなかった</returns>
        public bool DeleteCache(CDtTreeItemViewModel i_nonDeleteTreeItemVM)
        {
            // Removes one entry, scanning from the end so the oldest goes first and skipping any
            // entry that Equals i_nonDeleteTreeItemVM. The removed entry's file infos and file
            // list are cleared before removal. For [A, B, C] with C protected, B is removed.
            // Returns false when the list is empty or holds only the protected entry, which ends
            // the loop in deleteCache.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
                bool ret = false;

                lock (this.m_lockObject)
                {
                    if (this.m_navigationTreeCacheList.Count > 0)
                    {
                        for (int i = m_navigationTreeCacheList.Count - 1; i > -1; i--)
                        {
                            CDtTreeItemViewModel cacheItemTree = this.m_navigationTreeCacheList[i];

                            if (cacheItemTree.Equals(i_nonDeleteTreeItemVM))
                            {
                                continue;
                            }
                            else
                            {
                                cacheItemTree.ClearCacheAndFileList();
                                this.m_navigationTreeCacheList.Remove(cacheItemTree);
                                ret = true;
                                break;
                            }
                        }
                    }
                }

                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ナビゲーションツリーに不要なキャッシュデータを破棄する。
        /// </summary>
        /// <param name="i_navigationObservableCollection">ナビゲーションツリー</param>
        public void DeleteUnnecessaryCache(CDtNavigationObservableCollection i_navigationObservableCollection)
        {
            // Drops cache entries whose RootNode is not in the given navigation tree, clearing
            // their sub-folder and file infos and collapsing them. A null tree skips the removal,
            // but the list is still logged before and after.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
                lock (this.m_lockObject)
                {
                    // ログ出力：変更前キャッシュリスト
                    this.writeCacheListLog();

                    if (i_navigationObservableCollection != null &&
                        this.m_navigationTreeCacheList != null &&
                        this.m_navigationTreeCacheList.Count > 0)
                    {
                        Collection<CDtTreeItemViewModel> removeItems = new Collection<CDtTreeItemViewModel>();
                        foreach (CDtTreeItemViewModel treeItemInNavigation in this.m_navigationTreeCacheList)
                        {
                            CDtTreeItemViewModel rootNode = treeItemInNavigation.RootNode;

                            if (!(i_navigationObservableCollection.Contains(rootNode)))
                            {
                                // キャッシュ削除はループ内で実施するとコレクションが変更されて例外が発生するので、
                                // ループが終わったあと。
                                removeItems.Add(treeItemInNavigation);
                            }
                        }

                        // 「ライブラリから削除・移動」等でキャッシュを削除できないので、削除処理を追加する。
                        foreach (CDtTreeItemViewModel removeItem in removeItems)
                        {
                            removeItem.ClearCache();
                            this.m_navigationTreeCacheList.Remove(removeItem);
                        }
                    }

                    // ログ出力：変更後キャッシュリスト
                    this.writeCacheListLog();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// キャッシュデータを破棄する。
        /// </summary>
        private bool deleteCache(CDtTreeItemViewModel i_nonDeleteTargetItem)
        {
            // Removes the oldest entries until the summed FileInfosCount of all entries is below
            // 10000, recounting after each removal. Counts of 6000, 3000 and 2000 sum to 11000;
            // the last entry goes, and 9000 ends the loop with true. Returns false when
            // DeleteCache can remove nothing more while the total is still 10000 or above. Called
            // with m_lockObject held.
            bool ret = false;
            while (true)
            {
                int count = 0;
                foreach (CDtTreeItemViewModel cacheItem in this.m_navigationTreeCacheList)
                {
                    count += cacheItem.CacheItems.FileInfosCount;
                }
                
                if (count < 10000)
                {
                    ret = true;
                    break;
                }

                if (!this.DeleteCache(i_nonDeleteTargetItem))
                {
                    break;
                }
            }

            return ret;
        }

        /// <summary>キャッシュ状況のログ出力を行うメソッド</summary>
        private void writeCacheListLog()
        {
            // Logs the entry count, then each entry's root and folder addresses by index, writing
            // "null" where a node or view item is missing.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "CacheCount={0}", m_navigationTreeCacheList == null ? "null" : m_navigationTreeCacheList.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));
                if (m_navigationTreeCacheList != null)
                {
                    for (int i = 0; i < m_navigationTreeCacheList.Count; ++i)
                    {
                        CDtTreeItemViewModel currItem = m_navigationTreeCacheList[i];
                        string libraryPath = "null";
                        string folderPath = "null";
                        if (currItem != null && currItem.RootNode != null && currItem.RootNode.ViewItem != null)
                        {
                            libraryPath = currItem.RootNode.ViewItem.Address;
                        }
                        if (currItem != null && currItem.ViewItem != null)
                        {
                            folderPath = currItem.ViewItem.Address;
                        }

                        CDtDefines.Logger.LogComment(15, "CacheLibraryPath[{0}]={1}", i, libraryPath);
                        CDtDefines.Logger.LogComment(15, "CacheFolderPath[{0}]={1}", i, folderPath);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>ステータス情報に実行不可コマンド情報を設定</summary>
        /// <param name="i_commands">実行不可コマンド情報</param>
        public void SetInvalidCommands(IList<DtCommandId> i_commands)
        {
            // Replaces Status.InvalidCommandIds with i_commands and raises a change notification,
            // unless both lists already hold the same ids in the same order. Current [A, B]
            // against new [B, A] differ at index 0, so the list is replaced. An empty list against
            // an empty list returns early with no notification. A null argument is ignored.
            if (i_commands == null)
            {
                return;
            }

            lock (this.m_invalidCommandslockObject)
            {
                if (i_commands.Count == this.m_browserViewModel.Status.InvalidCommandIds.Count)
                {
                    // isEquals is set to true at the first differing position; if it stays false,
                    // every position matched and nothing needs to change.
                    bool isEquals = false;
                    for (int i = 0; i < i_commands.Count; i++)
                    {
                        if (i_commands[i] != this.m_browserViewModel.Status.InvalidCommandIds[i])
                        {
                            isEquals = true;
                            break;
                        }
                    }

                    if (!isEquals)
                    {
                        return;
                    }
                }

                this.m_browserViewModel.Status.InvalidCommandIds.Clear();
                foreach (var command in i_commands)
                {
                    this.m_browserViewModel.Status.InvalidCommandIds.Add(command);
                }
            }

            // Raised outside the lock and only after the list was rebuilt.
            this.m_browserViewModel.Status.UpdatePropertyNotify("InvalidCommandIds");
        }

        /// <summary>
        /// Calls Dispose(true) and tells the garbage collector not to run a finalizer for this
        /// object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path does anything: it releases the view model reference and empties
        /// the cache list without clearing the cached nodes' own data.
        /// </summary>
        internal void Dispose(bool i_disposing)
        {
            if (i_disposing)
            {
                this.m_browserViewModel = null;
                this.m_navigationTreeCacheList.Clear();
            }
        }
    }
}
