/*
 * Keeps a file-list observable collection in step with a CDtViewItemInfoList for WPF binding,
 * reusing the bound collection rather than building a new one. Convert reads the list, a filter
 * list and a comparer from the binding parameter and hands them to setTargetCollection.
 * setTargetCollection fills an empty collection directly. When the collection is non-empty, it
 * either applies the list's cached added and removed entries, when
 * isViewItemInfoListObservableCollectionSync in the navigation converter allows it, or rebuilds by
 * matching items through convertNonSortItems or convertSortItems. A sync counter on the collection
 * and one on the list's file-list cache are compared after each call, and decide whether the
 * cached diffs can be used the next time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// Convert class to convert the CDtViewItemInfoList to the CDtFileListViewPaneListViewItem.
    /// </summary>
    public class CDtViewItemInfoToFileListViewPaneListViewItemConverter : IValueConverter
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CDtViewItemInfoToFileListViewPaneListViewItemConverter()
        {
        }

        /// <summary>
        /// Convert the CDtViewItemInfoList to the CFtFileListViewPaneListViewItem.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Culture info.</param>
        /// <returns>The CFtFileListViewPaneListViewItem.</returns>
        public virtual object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value must be the file-list collection itself; any other value, including
            // null, gives null, so the target is updated in place and then returned.
            CDtFileListViewObservableCollection updateTargetCollection = value as CDtFileListViewObservableCollection;
            if (updateTargetCollection == null)
            {
                return null;
            }

            // The parameter must hold exactly three entries: the view item list, the filter list
            // and the comparer. Any other count makes the binding yield null.
            Collection<object> paramCollection = parameter as Collection<object>;
            if ((paramCollection == null) || (paramCollection.Count != 3))
            {
                return null;
            }

            CDtViewItemInfoList viewItemInfoList = paramCollection[0] as CDtViewItemInfoList;
            if (viewItemInfoList == null)
            {
                return null;
            }

            // Only the view item list is required; the filter list and the comparer may be null or
            // of another type and pass through as null.
            IList<string> filterList = paramCollection[1] as IList<string>;
            IDtFileListComparer fileListComparer = paramCollection[2] as IDtFileListComparer;

            // An empty target is treated as a first fill, which skips all matching against
            // existing items.
            bool isFirst = false;
            if (updateTargetCollection.Count < 1)
            {
                isFirst = true;
            }
            // The comparer is used for matching and sorting only when it is a CDtListItemComparer;
            // any other IDtFileListComparer leaves both off here.
            CDtListItemComparer listItemComparer = fileListComparer as CDtListItemComparer;
            setTargetCollection(isFirst, filterList, viewItemInfoList, listItemComparer, ref updateTargetCollection);
            if (listItemComparer != null )
            {
                // With a search-wrapper parent the collection keeps the list's order, so the final
                // sort is skipped. The sort's returned collection replaces the local reference and
                // is what the binding receives.
                if (!listItemComparer.IsSearchItemWrapperParent)
                {
                    updateTargetCollection = CDtItemSortCommon.SortObservableCollection(fileListComparer, updateTargetCollection);
                }
            }
            // The cache is marked as synced only after the target has been fully updated and
            // sorted.
            viewItemInfoList.FileListViewItemInfoListCashe.UpdateSyncCompleted();

            // After the increment, the collection's counter must equal the cache's counter, or
            // both are reset to 0. They are also reset once the cache passes 1000. A reset leaves
            // both at 0, so they still match on the next sync check.
            updateTargetCollection.ViewItemInfoListSyncCount++;

            // SyncCount is reset.
            // When Sync of ObservableCollection fails continuously, reset ViewItemInfoListSyncCount.
            // When CollectionChange event becomes huge amount, reset ViewItemInfoListSyncCount.
            if (viewItemInfoList.FileListViewItemInfoListCashe.ObservableCollectionSyncCount != updateTargetCollection.ViewItemInfoListSyncCount)
            {
                viewItemInfoList.FileListViewItemInfoListCashe.ObservableCollectionSyncCount = 0;
                updateTargetCollection.ViewItemInfoListSyncCount = 0;
            }
            else if (viewItemInfoList.FileListViewItemInfoListCashe.ObservableCollectionSyncCount > 1000)
            {
                viewItemInfoList.FileListViewItemInfoListCashe.ObservableCollectionSyncCount = 0;
                updateTargetCollection.ViewItemInfoListSyncCount = 0;
            }

            // The same collection instance that came in is returned, unless the sort step handed
            // back another collection.
            return updateTargetCollection;
        }
        
        /// <summary>
        /// Converting back is not supported; the call always throws NotImplementedException, with
        /// start and end logged around it.
        /// </summary>
        public virtual object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture
            )
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtViewItemInfoToFileListViewPaneListViewItemConverter." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ConvertBack"),
                    null
                    );
                throw new NotImplementedException();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtViewItemInfoToFileListViewPaneListViewItemConverter." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ConvertBack"),
                    null
                    );
            }
        }
        
        /// <summary>
        /// update the CDtFileListViewObservableCollection with view item info list.
        /// </summary>
        /// <param name="i_isFirst">true, don't compare the file list. false, compare the file list.</param>
        /// <param name="i_filterList">The filter list.</param>
        /// <param name="i_viewItemInfoList">The ViewItem info list.</param>
        /// <param name="i_listItemComparer">The file list comparer.</param>
        /// <param name="io_updateTargetCollection">The CDtFileListViewObservableCollection which is updated.</param>
        private static void setTargetCollection(bool i_isFirst, 
                                                IList<string> i_filterList, 
                                                CDtViewItemInfoList i_viewItemInfoList, 
                                                CDtListItemComparer i_listItemComparer, 
                                                ref CDtFileListViewObservableCollection io_updateTargetCollection)
        {
            // Fills or updates the target in place. The finally block logs the resulting count
            // even on the early return after a first fill.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtViewItemInfoToFileListViewPaneListViewItemConverter." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("setTargetCollection"),
                    "updateTargetCollection.Count={0}",
                    io_updateTargetCollection.Count
                    );

                // For a search-wrapper parent no comparer is passed, so the filtered items keep
                // the list's own order.
                CDtListItemComparer comparerForFilteredInfos =
                    (i_listItemComparer != null) && i_listItemComparer.IsSearchItemWrapperParent ? null : i_listItemComparer;

                // The filtered and optionally sorted snapshot is the reference that both
                // full-rebuild paths match against.
                ReadOnlyCollection<IDtViewItemInfo> filteredSubFolderFileInfos =
                    i_viewItemInfoList.GetFilteredSubFolderFileInfos(i_filterList, comparerForFilteredInfos);

                // A first fill adds every filtered item that is not a disabled type, in the
                // snapshot's order.
                if (i_isFirst)
                {
                    foreach (IDtViewItemInfo viewItemInfo in filteredSubFolderFileInfos)
                    {
                        if (!CheckFileListViewDisableItem(viewItemInfo))
                        {
                            io_updateTargetCollection.Add(viewItemInfo);
                        }
                    }
                    return;
                }

                // The incremental path is only possible with no filters, because the sync check
                // returns false for a non-empty filter list. That is why the cached additions
                // below are added without being filtered.
                if (CDtViewItemInfoToNavigationPaneTreeViewItemConverter.isViewItemInfoListObservableCollectionSync(i_viewItemInfoList, io_updateTargetCollection, i_filterList))
                {
                    CDtViewItemInfoListCashe viewItemInfoListCashe = i_viewItemInfoList.FileListViewItemInfoListCashe;

                    // Cached additions are applied before cached removals, and disabled types are
                    // skipped in both.
                    foreach (IDtViewItemInfo addedSubFolderFileInfo in viewItemInfoListCashe.AddedSubFolderFileInfosCacheReadOnlyCollection)
                    {
                        if (!CheckFileListViewDisableItem(addedSubFolderFileInfo))
                        {
                            io_updateTargetCollection.Add(addedSubFolderFileInfo);
                        }
                    }
                    foreach (IDtViewItemInfo removedSubFolderFileInfo in viewItemInfoListCashe.RemovedSubFolderFileInfosCacheReadOnlyCollection)
                    {
                        if (!CheckFileListViewDisableItem(removedSubFolderFileInfo))
                        {
                            // The target's own instance is found by EqualsItem. If none matches,
                            // FirstOrDefault gives null, Remove returns false, and the address is
                            // logged instead.
                            IDtViewItemInfo viewItemInfo = io_updateTargetCollection.FirstOrDefault(x => x.EqualsItem(removedSubFolderFileInfo));
                            if (!io_updateTargetCollection.Remove(viewItemInfo))
                            {
                                CDtDefines.Logger.LogComment(
                                    1u, "Can't Remove FileInfo.Address={0}", removedSubFolderFileInfo.Address);
                            }
                        }
                    }
                }
                else
                {
                    // Without a usable comparer, or for a search-wrapper parent, items are matched
                    // by full search. Otherwise the order-based two-pointer match is used.
                    if (i_listItemComparer == null || i_listItemComparer.IsSearchItemWrapperParent)
                    {
                        convertNonSortItems(filteredSubFolderFileInfos, ref io_updateTargetCollection);
                    }
                    else
                    {
                        convertSortItems(filteredSubFolderFileInfos, i_listItemComparer, ref io_updateTargetCollection);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtViewItemInfoToFileListViewPaneListViewItemConverter." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("setTargetCollection"),
                    "updateTargetCollection.Count={0}",
                    io_updateTargetCollection.Count
                    );
            }
        }

        /// <summary>
        /// Reconciles the target with the snapshot without relying on sort order, using an
        /// EqualsItem search over the whole target for each item. Cost grows with the product of
        /// both sizes.
        /// </summary>
        private static void convertNonSortItems(ReadOnlyCollection<IDtViewItemInfo> filteredSubFolderFileInfos, ref CDtFileListViewObservableCollection io_updateTargetCollection)
        {
            int index = 0;
            foreach (IDtViewItemInfo viewItemInfo in filteredSubFolderFileInfos)
            {
                if (CheckFileListViewDisableItem(viewItemInfo))
                {
                    continue;
                }

                // The index counts only the enabled snapshot items already visited, so it is the
                // slot each fax item is moved to.
                IDtViewItemInfo observableItemInfo = io_updateTargetCollection.FirstOrDefault(x => x.EqualsItem(viewItemInfo));

                // Fax items are placed by position, while other new items are just appended at the
                // end.
                bool faxFlag = viewItemInfo is CDtFaxItemWrapper;

                if (observableItemInfo == null)
                {
                    if (faxFlag)
                    {
                        io_updateTargetCollection.Insert(index, viewItemInfo);
                    }
                    else
                    {
                        io_updateTargetCollection.Add(viewItemInfo);
                    }
                }
                else
                {
                    // An existing fax item is replaced by the new instance at the current index.
                    // For example, target [A, F] and snapshot [F, A] give [F, A, F] and then [F,
                    // A]. Existing non-fax items stay where they are and keep their old instance.
                    if (faxFlag)
                    {
                        io_updateTargetCollection.Insert(index, viewItemInfo);
                        io_updateTargetCollection.Remove(observableItemInfo);
                    }
                }

                index++;
            }

            // Stale items are gathered first and removed afterwards, because removing from the
            // collection while enumerating it would throw.
            Collection<IDtViewItemInfo> removedReadOnlyCollection = new Collection<IDtViewItemInfo>();
            foreach (IDtViewItemInfo viewItemInfo in io_updateTargetCollection)
            {
                if (filteredSubFolderFileInfos.FirstOrDefault(x => x.EqualsItem(viewItemInfo)) == null)
                {
                    removedReadOnlyCollection.Add(viewItemInfo);
                }
            }
            foreach (IDtViewItemInfo removedViewItemInfo in removedReadOnlyCollection)
            {
                io_updateTargetCollection.Remove(removedViewItemInfo);
            }
        }

        /// <summary>
        /// Reconciles by walking the target and the snapshot in the same comparer order, so each
        /// search resumes from the last match instead of the start.
        /// </summary>
        private static void convertSortItems(ReadOnlyCollection<IDtViewItemInfo> filteredSubFolderFileInfos, CDtListItemComparer i_listItemComparer, ref CDtFileListViewObservableCollection io_updateTargetCollection)
        {
            // The target is sorted by the same comparer that ordered the snapshot, which lets the
            // forward-only search below find matches. NotifyChanged is off only for the sort.
            io_updateTargetCollection.NotifyChanged = false;
            io_updateTargetCollection.Sort(i_listItemComparer);
            io_updateTargetCollection.NotifyChanged = true;
            int index = 0;

            for (int i = 0; i < filteredSubFolderFileInfos.Count; i++)
            {
                if (CheckFileListViewDisableItem(filteredSubFolderFileInfos[i]))
                {
                    continue;
                }

                IDtViewItemInfo observableItemInfo = null;
                // For example, target [A, C] and snapshot [A, B, C]: A matches at 0; B is not
                // found from index 0 and is appended, giving [A, C, B]; C then matches at 1.
                for (int j = index; j < io_updateTargetCollection.Count; j++)
                {
                    if (io_updateTargetCollection[j].EqualsItem(filteredSubFolderFileInfos[i]))
                    {
                        observableItemInfo = io_updateTargetCollection[j];
                        // The index is set to the match itself, not past it, so the next search
                        // starts at the matched slot.
                        index = j;
                        break;
                    }
                }
                // Unmatched snapshot items are appended unsorted; the next sort puts them in
                // place.
                if (observableItemInfo == null)
                {
                    io_updateTargetCollection.Add(filteredSubFolderFileInfos[i]);
                }
            }

            // 残すべきレファレンス以外を Remove。
            index = 0;
            // Re-sorting after the appends restores comparer order for the removal pass. For
            // example, target [A, B, C, D] and snapshot [A, C] collect B and D for removal.
            io_updateTargetCollection.NotifyChanged = false;
            io_updateTargetCollection.Sort(i_listItemComparer);
            io_updateTargetCollection.NotifyChanged = true;
            bool findFlag = false;
            Collection<IDtViewItemInfo> removedReadOnlyCollection = new Collection<IDtViewItemInfo>();
            // Items are collected and removed after the loop, so the index i stays valid while
            // scanning.
            for (int i = 0; i < io_updateTargetCollection.Count; i++)
            {
                for (int j = index; j < filteredSubFolderFileInfos.Count; j++)
                {
                    if (filteredSubFolderFileInfos[j].EqualsItem(io_updateTargetCollection[i]))
                    {
                        findFlag = true;
                        index = j;
                        break;
                    }
                }
                if (!findFlag)
                {
                    removedReadOnlyCollection.Add(io_updateTargetCollection[i]);
                }
                findFlag = false;
            }

            foreach (IDtViewItemInfo removedItemInfo in removedReadOnlyCollection)
            {
                io_updateTargetCollection.Remove(removedItemInfo);
            }
        }

        /// <summary>
        /// Search wrappers, category search wrappers and the category recycle bin never appear in
        /// the file list. The sync check also counts them to explain the difference in counts.
        /// </summary>
        internal static bool CheckFileListViewDisableItem(IDtViewItemInfo i_itemInfo)
        {
            if (
                (i_itemInfo is CDtSearchItemWrapper) ||
                (i_itemInfo is CDtCategorySearchItemWrapper) ||
                (i_itemInfo is CDtCategoryRecycleBin))
            {
                return true;
            }
            return false;
        }
    }
}
