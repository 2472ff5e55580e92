/*
 * Finds the navigation tree item whose address matches a search string, loading children from the
 * cabinet where the tree does not hold them yet. UpdateAndSearchTreeItem first searches the items
 * already loaded. On a miss it connects the root cabinet through the agent if needed and starts a
 * depth-first descent in updateAndSearch. At each level, getItemList fetches children on a
 * BackgroundWorker and blocks the caller until the fetch finishes. The tree item is then updated
 * through the agent before its children are searched. The current worker is kept in
 * m_backgroundWorker so that Dispose can release it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.DocumentModel.Common;
using System.Windows.Data;
using Selnevel.elroVo.Browser.ViewModel;

namespace Selnevel.elroVo.Browser.ViewModel.Logic.AutoExecutionTask {
    internal class CDtAutoExecutionNavigationHelper : IDisposable {
        private CDtLogicViewModel m_logicViewModel = null;
        private BackgroundWorker m_backgroundWorker = null;
        /// <summary>
        /// The view model supplies the agent, the cabinet plugin data manager and the file list's
        /// sort comparer used during the search.
        /// </summary>
        public CDtAutoExecutionNavigationHelper(CDtLogicViewModel i_logicViewModel) {
            m_logicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// このインスタンスが占有するすべてのリソースを解放 / 解除 します。
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// このインスタンスが占有するマネージ リソースやアンマネージ リソースを解放 / 解除 します。
        /// </summary>
        /// <param name="i_disposing">マネージ リソースとアンマネージ リソースのいずれも解放する場合は true。アンマネージ リソースだけを解放する場合は false。</param>
        protected void Dispose(bool i_disposing) {
            // Only the disposing path releases the worker. The class has no finalizer, so this is
            // reached through Dispose().
            if (i_disposing) {
                try {
                    if (m_backgroundWorker != null) {
                        m_backgroundWorker.Dispose();
                        m_backgroundWorker = null;
                    }
                } catch (Exception ex) {
                    CDtDefines.Logger.LogErrorException(ex);
                    // Other errors from disposal are logged and swallowed. OutOfMemoryException is
                    // rethrown.
                    if (ex is OutOfMemoryException) throw;
                }
            }
        }

        /// <summary>
        /// キャビネット内探索用ツリーアイテムを再取得し、指定したアドレスに該当するアイテムを探索します。
        /// </summary>
        /// <param name="i_root">再取得するツリーアイテムのルートツリーアイテム</param>
        /// <param name="i_searchItem">探索するアイテムのアドレス</param>
        /// <returns>指定したアドレスに該当するツリーアイテムインスタンス</returns>
        public CDtTreeItemViewModel UpdateAndSearchTreeItem(CDtTreeItemViewModel i_root, string i_searchItem) {
            // Fast path: the items already in the tree are searched first, and the cabinet is
            // contacted only when this finds nothing.
            CDtTreeItemViewModel result = i_root.Search(i_searchItem);
            if (result == null) {
                // The code relies on the logical root's ViewItem being a CDtCabinet, since its
                // IsConnected is read right after the cast.
                CDtCabinet rootItemCabinet = i_root.LogicalRootNode.ViewItem as CDtCabinet;
                if (!rootItemCabinet.IsConnected) {
                    // The connect call is handed to Agent.Invoke together with the agent's owner
                    // window info, instead of being called directly from this thread.
                    Action doConnect = () => {
                        CDtBrowserDialogOwnerWindowInfo info = new CDtBrowserDialogOwnerWindowInfo(m_logicViewModel.Agent.OwnerWindow);
                        rootItemCabinet.Connect(info, m_logicViewModel);
                    };
                    m_logicViewModel.Agent.Invoke(doConnect);
                }
                // The same ListViewComparer feeds both the navigation converter and the descent,
                // so reloaded children are ordered the way the file list is sorted.
                result = updateAndSearch(i_root, m_logicViewModel.Agent.NavigationHelper, new CDtViewItemInfoToNavigationPaneTreeViewItemConverter(m_logicViewModel.CabinetPlugInDataManager, m_logicViewModel.Agent.Browser.Status.FileListData.Sort.ListViewComparer), new CDtViewItemInfoToFileListViewPaneListViewItemConverter(), m_logicViewModel.Agent.Browser.Status.FileListData.Sort.ListViewComparer, rootItemCabinet, i_searchItem);
            }
            return result;
        }

        /// <summary>
        /// キャビネット内探索用ツリーアイテムを再取得し、指定したアドレスに該当するアイテムを探索します。
        /// </summary>
        /// <param name="i_currentTreeItem">探索対象のツリーアイテム</param>
        /// <param name="i_helper">ナビゲーションヘルパー</param>
        /// <param name="i_navigationValueConverter">ナビゲーションバーツリー用コンバータ</param>
        /// <param name="i_fileListViewValueConverter">ファイルリスト用コンバータ</param>
        /// <param name="i_listViewComparer">ファイルリストアイテムの並び順比較クラス</param>
        /// <param name="i_rootCabinet">ルートツリーアイテムのViewItem</param>
        /// <param name="i_searchString">探索するアイテムのアドレス</param>
        /// <returns>指定したアドレスに該当するツリーアイテムインスタンス</returns>
        private CDtTreeItemViewModel updateAndSearch(CDtTreeItemViewModel i_currentTreeItem, CDtNavigationHelper i_helper, IValueConverter i_navigationValueConverter,
                                                IValueConverter i_fileListViewValueConverter, IDtFileListComparer i_listViewComparer, CDtCabinet i_rootCabinet, 
                                                string i_searchString) 
        {

            // A null item or an empty address ends this branch with no match.
            if (i_currentTreeItem == null) return null;
            if (string.IsNullOrEmpty(i_searchString)) return null;
            // Case-insensitive location match. The ViewItem must implement IDtLocationData, or the
            // cast throws.
            if (((IDtLocationData)i_currentTreeItem.ViewItem).EqualsLocation(i_searchString, StringComparison.OrdinalIgnoreCase)) {
                // 現在のツリーアイテムが対象
                return i_currentTreeItem;
            } else {
                // Prunes the search: a subtree can hold the target only if the search address
                // begins with this item's address, ignoring case. For example, an item at /A/B
                // with search /a/b/c passes and its children are loaded, while /A/X returns null.
                // The test is textual, so /A/B2 would also pass for /A/B and fail only one level
                // deeper.
                if (!i_searchString.StartsWith(i_currentTreeItem.ViewItem.Address, StringComparison.OrdinalIgnoreCase)) {
                    // i_currentTreeItemより上の階層を探索している場合は終了
                    return null;
                }
                //子アイテムを取得
                getItemList(i_currentTreeItem, i_rootCabinet);
                // The update runs only after the fetch has completed, so ChildNodes holds the
                // freshly loaded items when the loop below reads it.
                Action doUpdateTreeItem = () =>
                {
                    i_currentTreeItem.Update(i_helper, i_navigationValueConverter, i_fileListViewValueConverter, i_listViewComparer);
                };
                m_logicViewModel.Agent.Invoke(doUpdateTreeItem);
                // Depth-first: the first child whose subtree yields a match is returned, and later
                // siblings are not visited.
                foreach (CDtTreeItemViewModel item in i_currentTreeItem.ChildNodes) {
                    CDtTreeItemViewModel target = updateAndSearch(item, i_helper, i_navigationValueConverter, i_fileListViewValueConverter, i_listViewComparer, i_rootCabinet, i_searchString);
                    if (target != null)
                        return target;
                }
            }
            return null;
        }

        /// <summary>
        /// ツリーアイテムの子アイテムをポータルから取得します
        /// </summary>
        /// <param name="i_treeItem">子アイテムを取得する親のツリーアイテム</param>
        /// <param name="i_rootCabinet">i_treeItemのルートアイテム</param>
        private void getItemList(CDtTreeItemViewModel i_treeItem, CDtCabinet i_rootCabinet) {
            // Each call creates a new worker in the field. The completed handler disposes it and
            // sets the field back to null.
            m_backgroundWorker = new BackgroundWorker();
            m_backgroundWorker.DoWork += (sender, e) => {
                CDtResultData result = new CDtResultData();
                // The argument array carries the tree item at index 0 and the worker at index 2.
                // The result object at index 1 is not read here.
                object[] args = e.Argument as object[];
                if (args == null || args.Length < 3) {
                    result.Result = DtResultType.Error;
                    e.Result = result;
                }
                CDtTreeItemViewModel updateTreeItem = args[0] as CDtTreeItemViewModel;
                BackgroundWorker bw = args[2] as BackgroundWorker;
                if (i_rootCabinet != null) {
                    IList<CDtItemProperty> extensionProperties = null;
                    // With folder color management on, only the first extension property whose
                    // Item is Selnevel.elroVo.FolderColor (ignoring case) is requested. Otherwise
                    // null is passed and no extension properties are asked for.
                    if (i_rootCabinet.FolderColorManagement) {
                        extensionProperties = new List<CDtItemProperty>();
                        foreach (CDtItemProperty ip in i_rootCabinet.ExtensionProperties) {
                            if (ip.Item.Equals("Selnevel.elroVo.FolderColor", StringComparison.OrdinalIgnoreCase)) {
                                extensionProperties.Add(ip);
                                break;
                            }
                        }
                    }
                    // All three flags are false, so the fetch builds its thumbnail request with
                    // none of its options set.
                    CDtThumbnailsRequest thumbnailsRequest = new CDtThumbnailsRequest(false, false, false);
                    // The fetch targets the item's own Address and writes its outcome into the
                    // local result.
                    CDtGetItemListCommon.GetItemList(m_logicViewModel, i_rootCabinet, updateTreeItem, bw, thumbnailsRequest, result, updateTreeItem.ViewItem.Address, true, extensionProperties);
                }
            };
            CDtResultData argumentResult = new CDtResultData();
            // The auto-reset event turns the asynchronous worker into a blocking call: the
            // completed handler sets it, and WaitOne below then returns.
            System.Threading.AutoResetEvent doGetItemListFinishEventHandler = new System.Threading.AutoResetEvent(false);
            m_backgroundWorker.RunWorkerCompleted += (sender, e) => {
                doGetItemListFinishEventHandler.Set();
                if (m_backgroundWorker != null) {
                    m_backgroundWorker.Dispose();
                    m_backgroundWorker = null;
                }
            };

            // The worker passes itself in the argument array so that DoWork can hand it to
            // GetItemList.
            m_backgroundWorker.RunWorkerAsync(new object[] { i_treeItem, argumentResult, m_backgroundWorker });
            // The caller stays here until RunWorkerCompleted has set the event.
            doGetItemListFinishEventHandler.WaitOne();
        }
    }
}
