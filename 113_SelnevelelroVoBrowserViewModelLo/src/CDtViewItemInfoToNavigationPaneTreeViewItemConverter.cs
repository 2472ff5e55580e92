/*
 * Keeps the child items of one navigation tree node in step with the sub-folders of a
 * CDtViewItemInfoList, creating tree item view models through the plug-in data manager. Convert
 * fills an empty collection, applies cached added and removed sub-folders when
 * isViewItemInfoListObservableCollectionSync allows it, or else rebuilds by matching items, using
 * convertFaxLibraryItem under a fax-library root. It then sorts the children, except under a fax
 * library, restores the selection, and advances the sync counters.
 * isViewItemInfoListObservableCollectionSync is also used by the file-list converter and picks the
 * file-list or navigation cache from the collection's runtime type.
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
    /// Convert class to convert the CDtViewItemInfoList to navigation tree view item.
    /// </summary>
    public class CDtViewItemInfoToNavigationPaneTreeViewItemConverter : IValueConverter
    {
        /// <summary>
        /// Creates every new tree item, given the parent node, the sub-folder info and the list's
        /// browser type.
        /// </summary>
        private CDtCabinetPlugInDataManager m_cabinetPlugInDataManager;
        /// <summary>
        /// May be null; the children are then sorted with a null comparer.
        /// </summary>
        private IDtFileListComparer m_fileListComparer;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_cabinetPlugInDataManager">The plug-in data manager.</param>
        /// <param name="i_fileListComparer">The IDtFileListComparer.</param>
        public CDtViewItemInfoToNavigationPaneTreeViewItemConverter(CDtCabinetPlugInDataManager i_cabinetPlugInDataManager, IDtFileListComparer i_fileListComparer)
        {
            m_cabinetPlugInDataManager = i_cabinetPlugInDataManager;
            m_fileListComparer = i_fileListComparer;
        }

        /// <summary>
        /// Convert the CDtViewItemInfoList to navigation tree view item.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Culture info.</param>
        public virtual object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value must be the navigation collection itself; the same instance is
            // updated and returned.
            CDtNavigationObservableCollection updateTargetCollection = value as CDtNavigationObservableCollection;
            if (updateTargetCollection == null)
            {
                return null;
            }

            // The parameter must hold exactly two entries, the view item list and the parent tree
            // item, and both are required.
            Collection<object> paramCollection = parameter as Collection<object>;
            if ((paramCollection == null) || (paramCollection.Count != 2))
            {
                return null;
            }

            CDtViewItemInfoList viewItemInfoList = paramCollection[0] as CDtViewItemInfoList;
            CDtTreeItemViewModel parentDirectoryItem = paramCollection[1] as CDtTreeItemViewModel;
            
            if ((viewItemInfoList == null) || (parentDirectoryItem == null))
            {
                return null;
            }

            // Only sub-folders are used here, not files, so the counts and caches below are the
            // sub-folder ones.
            ReadOnlyCollection<IDtViewItemInfo> subFolderInfos = viewItemInfoList.SubFolderInfos;

            bool isFirst = false;
            if (updateTargetCollection.Count < 1)
            {
                isFirst = true;
            }

            // A first fill creates one tree item per sub-folder, in the list's order.
            if (isFirst)
            {
                foreach (IDtViewItemInfo viewItemInfo in subFolderInfos)
                {
                    CDtTreeItemViewModel newDirectoryItem = m_cabinetPlugInDataManager.CreateNavigationPaneDirectoryItem(parentDirectoryItem, viewItemInfo, viewItemInfoList.BrowserType);
                    updateTargetCollection.Add(newDirectoryItem);
                }
            }
            else if (isViewItemInfoListObservableCollectionSync(viewItemInfoList, updateTargetCollection, null))
            {
                // The cached sub-folder diffs are applied; removed entries with no matching tree
                // item are skipped without logging.
                CDtViewItemInfoListCashe viewItemInfoListCashe = viewItemInfoList.NavigationViewItemInfoListCashe;

                foreach (IDtViewItemInfo addedSubFolderInfo in viewItemInfoListCashe.AddedSubFolderInfosCacheReadOnlyCollection)
                {
                    CDtTreeItemViewModel newDirectoryItem = m_cabinetPlugInDataManager.CreateNavigationPaneDirectoryItem(parentDirectoryItem, addedSubFolderInfo, viewItemInfoList.BrowserType);
                    updateTargetCollection.Add(newDirectoryItem);
                }
                foreach (IDtViewItemInfo removedSubFolderInfo in viewItemInfoListCashe.RemovedSubFolderInfosCacheReadOnlyCollection)
                {
                    CDtTreeItemViewModel viewItemInfo = updateTargetCollection.FirstOrDefault(x => x.ViewItem.EqualsItem(removedSubFolderInfo));

                    if (viewItemInfo != null)
                    {
                        updateTargetCollection.Remove(viewItemInfo);
                    }
                }
            }
            else
            {
                // Under a fax library, new items are inserted by position so that they follow the
                // list's order, because that branch is never sorted below.
                if (isFaxLibrary(parentDirectoryItem))
                {
                    convertFaxLibraryItem(viewItemInfoList, parentDirectoryItem, updateTargetCollection);
                }
                else
                {
                    // Existing tree items are kept and only get the fresh info object, so the view
                    // model instance survives the update.
                    foreach (IDtViewItemInfo viewItemInfo in subFolderInfos)
                    {
                        CDtTreeItemViewModel observableItemInfo = updateTargetCollection.FirstOrDefault(x => x.ViewItem.EqualsItem(viewItemInfo));

                        if (observableItemInfo == null)
                        {
                            CDtTreeItemViewModel newDirectoryItem =
                                m_cabinetPlugInDataManager.CreateNavigationPaneDirectoryItem(parentDirectoryItem, viewItemInfo, viewItemInfoList.BrowserType);
                            updateTargetCollection.Add(newDirectoryItem);
                        }
                        else
                        {
                            observableItemInfo.ViewItem = viewItemInfo;
                        }
                    }
                }
                // Items whose info no longer matches any sub-folder are removed on both rebuild
                // paths, and are collected first so the enumeration is not changed during the
                // loop.
                Collection<CDtTreeItemViewModel> removedReadOnlyCollection = new Collection<CDtTreeItemViewModel>();
                foreach (CDtTreeItemViewModel directoryItem in updateTargetCollection)
                {
                    if (subFolderInfos.FirstOrDefault(x => x.EqualsItem(directoryItem.ViewItem)) == null)
                    {
                        removedReadOnlyCollection.Add(directoryItem);
                    }
                }
                foreach (CDtTreeItemViewModel removedItem in removedReadOnlyCollection)
                {
                    updateTargetCollection.Remove(removedItem);
                }
            }

            // The comparer is pointed at the parent's item before the navigation-pane comparer is
            // taken from it.
            IDtFileListComparer faxPropertyNameComparer = null;
            if (m_fileListComparer != null)
            {
                m_fileListComparer.SetParent(parentDirectoryItem.ViewItem);
                faxPropertyNameComparer = m_fileListComparer.GetNavigationPaneComparer();
            }

            CDtTreeItemViewModel parentLogicalRootNode = parentDirectoryItem.LogicalRootNode;
            CDtCabinet connectTargetCabinet = null;
            if (parentLogicalRootNode != null)
            {
                connectTargetCabinet = parentLogicalRootNode.ViewItem as CDtCabinet;
            }
            // Sorting is skipped when the parent's logical root is a fax-library cabinet, the same
            // test isFaxLibrary makes.
            if ((connectTargetCabinet == null) || (!connectTargetCabinet.IsFaxLibrary))
            {
                // The selected item is captured before sorting, because the sort may hand back a
                // different collection.
                CDtTreeItemViewModel selectedTreeItem = updateTargetCollection.FirstOrDefault(x => x.IsSelected);
                updateTargetCollection = CDtItemSortCommon.SortObservableCollection(faxPropertyNameComparer, updateTargetCollection);

                // Selection is restored by matching the item, and is set only when not already
                // selected.
                if (selectedTreeItem != null && selectedTreeItem.ViewItem != null)
                {
                    CDtTreeItemViewModel viewItemInfo = updateTargetCollection.FirstOrDefault(x => x.ViewItem.EqualsItem(selectedTreeItem.ViewItem));

                    if (viewItemInfo != null && !viewItemInfo.IsSelected)
                    {
                        viewItemInfo.IsSelected = true;
                    }
                }
            }

            // As in the file-list converter, the cache is marked synced and the counters are
            // compared after the increment. They are reset to 0 on a mismatch or once past 1000.
            viewItemInfoList.NavigationViewItemInfoListCashe.UpdateSyncCompleted();

            updateTargetCollection.ViewItemInfoListSyncCount++;

            // SyncCount is reset.
            // When Sync of ObservableCollection fails continuously, reset ViewItemInfoListSyncCount.
            // When CollectionChange event becomes huge amount, reset ViewItemInfoListSyncCount.
            if (viewItemInfoList.NavigationViewItemInfoListCashe.ObservableCollectionSyncCount != updateTargetCollection.ViewItemInfoListSyncCount)
            {
                viewItemInfoList.NavigationViewItemInfoListCashe.ObservableCollectionSyncCount = 0;
                updateTargetCollection.ViewItemInfoListSyncCount = 0;
            }
            else if (viewItemInfoList.NavigationViewItemInfoListCashe.ObservableCollectionSyncCount > 1000)
            {
                viewItemInfoList.NavigationViewItemInfoListCashe.ObservableCollectionSyncCount = 0;
                updateTargetCollection.ViewItemInfoListSyncCount = 0;
            }

            return updateTargetCollection;
        }

        /// <summary>
        /// Converting back is not supported; the call always throws NotImplementedException, with
        /// start and end logged around it.
        /// </summary>
        public virtual object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ConvertBack"), null);
                throw new NotImplementedException();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ConvertBack"), null);
            }
        }

        /// <summary>
        /// True only when the node has a logical root whose item is a CDtCabinet flagged as a fax
        /// library.
        /// </summary>
        private static bool isFaxLibrary(CDtTreeItemViewModel i_directoryItem)
        {
            bool result = false;
            CDtCabinet cabinet = null;
            if (i_directoryItem.LogicalRootNode != null)
            {
                cabinet = i_directoryItem.LogicalRootNode.ViewItem as CDtCabinet;
            }
            if (cabinet != null && cabinet.IsFaxLibrary)
            {
                result = true;
            }

            return result;
        }



        /// <summary>
        /// Decides whether the cached added and removed entries can be applied instead of a full
        /// rebuild. This needs no active filter, matching sync counters, and counts that agree.
        /// </summary>
        internal static bool isViewItemInfoListObservableCollectionSync(
            CDtViewItemInfoList viewItemInfoList,
            IDtObservableCollectionInterface i_observableCollection,
            IList<string> i_filterList)
        {
            // Any non-empty filter list forces false, because the cached diffs are not filtered.
            bool result = false;
            if ((i_filterList == null) || (i_filterList.Count < 1))
            {
                CDtViewItemInfoListCashe viewItemInfoListCashe = null;
                // The exact runtime type is compared, so only a
                // CDtFileListViewObservableCollection uses the file-list cache. Every other
                // collection uses the navigation cache.
                if (typeof(CDtFileListViewObservableCollection).Equals(i_observableCollection.GetType()))
                {
                    viewItemInfoListCashe = viewItemInfoList.FileListViewItemInfoListCashe;
                }
                else
                {
                    viewItemInfoListCashe = viewItemInfoList.NavigationViewItemInfoListCashe;
                }

                int observableCollectionSyncCount = viewItemInfoListCashe.ObservableCollectionSyncCount;
                int targetTaskflowTreeCollectionSyncCount = i_observableCollection.ViewItemInfoListSyncCount;

                // Unequal counters mean an earlier sync was not completed in step, so the cache
                // cannot be trusted.
                if (observableCollectionSyncCount == targetTaskflowTreeCollectionSyncCount)
                {
                    int targetTaskflowTreeCollectionCount = i_observableCollection.Count;
                    int viewItemInfoListSubFolderInfosCount = 0;
                    int cacheAddCountOfViewItemInfoListCashe = 0;
                    int searchItemWrapperCount = 0;
                    // File lists count sub-folders and files, and also count the disabled items
                    // the file list never shows.
                    if (typeof(CDtFileListViewObservableCollection).Equals(i_observableCollection.GetType()))
                    {
                        viewItemInfoListSubFolderInfosCount = viewItemInfoList.SubFolderFileInfosCount;
                        cacheAddCountOfViewItemInfoListCashe = viewItemInfoListCashe.AddedRemovedSubFolderFileInfosCacheCount;

                        foreach (var viewItemInfo in viewItemInfoList.SubFolderFileInfos)
                        {
                            if (CDtViewItemInfoToFileListViewPaneListViewItemConverter.CheckFileListViewDisableItem(viewItemInfo))
                            {
                                searchItemWrapperCount++;
                            }
                        }
                    }
                    else
                    {
                        viewItemInfoListSubFolderInfosCount = viewItemInfoList.SubFolderInfosCount;
                        cacheAddCountOfViewItemInfoListCashe = viewItemInfoListCashe.AddedRemovedSubFolderInfosCacheCount;
                    }

                    // For example, 10 source items with 2 disabled, a target of 7 and a cache
                    // count of 1 give 10 == 7 + 1 + 2, so the result is true.
                    if (viewItemInfoListSubFolderInfosCount == targetTaskflowTreeCollectionCount + cacheAddCountOfViewItemInfoListCashe + searchItemWrapperCount)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }



        /// <summary>
        /// Merges sub-folders into a fax library's children without sorting. New items are placed
        /// just after the previously matched or inserted item, and existing items keep their
        /// positions.
        /// </summary>
        private void convertFaxLibraryItem(CDtViewItemInfoList i_viewItemInfoList, CDtTreeItemViewModel i_parentDirectoryItem, CDtNavigationObservableCollection io_collection)
        {
            // The slot where the next new item goes; it follows the last sub-folder handled.
            int newDirSignIndex = 0;
            foreach (IDtViewItemInfo viewItemInfo in i_viewItemInfoList.SubFolderInfos)
            {
                int intermediateFaxFolderIndex = 0;
                CDtTreeItemViewModel observableItemInfo = null;
                foreach (CDtTreeItemViewModel directoryItem in io_collection)
                {
                    // The position of a match is counted during the linear scan, so the insertion
                    // slot can move to it.
                    if (viewItemInfo.EqualsItem(directoryItem.ViewItem))
                    {
                        observableItemInfo = directoryItem;
                        break;
                    }
                    intermediateFaxFolderIndex++;
                }
                if (observableItemInfo == null)
                {
                    CDtTreeItemViewModel newDirectoryItem = m_cabinetPlugInDataManager.CreateNavigationPaneDirectoryItem(i_parentDirectoryItem, viewItemInfo, i_viewItemInfoList.BrowserType);
                    // If the slot is past the end, the new item is appended. For example, [A, C]
                    // with sub-folders [A, B, C] puts B at 1, giving [A, B, C].
                    if (io_collection.Count > newDirSignIndex)
                    {
                        io_collection.Insert(newDirSignIndex, newDirectoryItem);
                    }
                    else
                    {
                        io_collection.Add(newDirectoryItem);
                    }
                }
                else
                {
                    // A matched item gets the new info, and the next insert goes right after it.
                    observableItemInfo.ViewItem = viewItemInfo;
                    newDirSignIndex = intermediateFaxFolderIndex;
                }
                newDirSignIndex++;
            }
        }
    }
}
