/*
 * Holds the context a cabinet command works with and refreshes the navigation tree and file list
 * after the command runs. The four-argument constructor reads the cabinet, root item and child
 * item list from the navigation tree item. It copies these onto the background worker, together
 * with the logic view model, command parameter, owner window and plug-in data manager, and
 * subscribes to the worker's completion event, so the worker has all of it before any work starts.
 * Cancel passes the request on to that worker. The update methods rebuild a tree item's
 * collections through its Update method, restore the file selection after a sort, pick column
 * layouts, switch navigation tabs and move the selected node or address history.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Common.Data;

    /// <summary>
    /// Base class call a action of the cabinet.
    /// </summary>
    public class CDtCabinetActionCommandBase : CDtActionCommandBase
    {
        /// <summary>
        /// Cabinet
        /// </summary>
        private CDtCabinet m_cabinet;

        /// <summary>
        /// Root node
        /// </summary>
        private IDtRootItemInfo m_rootNode;

        /// <summary>
        /// Navigation item
        /// </summary>
        private CDtTreeItemViewModel m_navigationTreeItem;

        /// <summary>
        /// List viewModel 
        /// </summary>
        private CDtViewItemInfoList m_viewItemInfoList;

        /// <summary>
        /// Worker
        /// </summary>
        private CDtCabinetBusinessWorkerBase m_worker;

        /// <summary>
        /// i_ownerWindowInfo
        /// </summary>
        private CDtBrowserDialogOwnerWindowInfo m_ownerWindowInfo;

        /// <summary>
        /// Thumbnail request
        /// </summary>
        private CDtThumbnailsRequest m_thumbnailsRequest;

        /// <summary>
        /// Gets or sets the target cabinet.
        /// </summary>
        /// <value>The target cabinet.</value>
        public CDtCabinet Cabinet
        {
            // Assigned only by the four-argument constructor; it stays null when the navigation
            // item or its logical root is null, or when that root's view item is not a CDtCabinet.
            get
            {
                return m_cabinet;
            }
        }

        /// <summary>
        /// Gets or sets the root node.
        /// </summary>
        /// <value>The root node.</value>
        [CLSCompliant(false)]
        public IDtRootItemInfo RootNode
        {
            // Filled from the navigation item's RootNode, which is a different node from the
            // LogicalRootNode that Cabinet uses; it is null when that view item does not implement
            // IDtRootItemInfo.
            get
            {
                return m_rootNode;
            }
        }

        /// <summary>
        /// Gets or sets the navigation item.
        /// </summary>
        /// <value>The navigation item.</value>
        public CDtTreeItemViewModel NavigationTreeItem
        {
            get
            {
                return m_navigationTreeItem;
            }
            // Only the field changes. The cabinet, root node and item list taken from the earlier
            // item stay as they were, and so do the values already copied to the worker.
            set
            {
                m_navigationTreeItem = value;
            }
        }

        /// <summary>
        /// Gets or sets the item info list.
        /// </summary>
        /// <value>The item info list.</value>
        public CDtViewItemInfoList ViewItemInfoList
        {
            // This is the child-node item list of the navigation item passed to the constructor;
            // UpdateNaviFileListObservableCollection passes it on when it turns off a custom sort.
            get
            {
                return m_viewItemInfoList;
            }
        }

        /// <summary>
        /// Gets or sets the worker.
        /// </summary>
        /// <value>The worker.</value>
        public CDtCabinetBusinessWorkerBase Worker
        {
            // Set by both constructors that take a worker; the parameterless constructor leaves it
            // null, and Cancel reads it without a check.
            get
            {
                return m_worker;
            }
        }

        /// <summary>
        /// Dialog owner window information
        /// </summary>
        /// <value>The owner window information.</value>
        public CDtBrowserDialogOwnerWindowInfo OwnerWindowInfo
        {
            get
            {
                // Created on first read so callers always get an instance, even after the
                // parameterless constructor or after the setter was given null.
                if (m_ownerWindowInfo == null)
                {
                    m_ownerWindowInfo = new CDtBrowserDialogOwnerWindowInfo();
                }

                return m_ownerWindowInfo;
            }

            set
            {
                m_ownerWindowInfo = value;
            }
        }

        /// <summary>
        /// Gets the thumbnails request.
        /// </summary>
        /// <value>The thumbnails request.</value>
        [CLSCompliant(false)]
        public CDtThumbnailsRequest ThumbnailsRequest
        {
            // Null unless the four-argument constructor ran, because only that constructor builds
            // the request.
            get 
            {
                return m_thumbnailsRequest;
            }
        }

        /// <summary>
        /// Initialize instance
        /// </summary>
        public CDtCabinetActionCommandBase()
            : base()
        {
        }

        /// <summary>
        /// Initialize instance
        /// </summary>
        /// <param name="i_cabinetBusinessWorkerBase">i_cabinetBusinessWorkerBase</param>
        public CDtCabinetActionCommandBase(CDtCabinetBusinessWorkerBase i_cabinetBusinessWorkerBase)
            : base()
        {
            // Only the worker is stored. Cabinet, root node, item list and thumbnail request stay
            // null, and no completion handler is attached to the worker.
            m_worker = i_cabinetBusinessWorkerBase;
        }

        /// <summary>
        /// Initialize instance
        /// </summary>
        /// <param name="i_logicViewModel">i_logicViewModel</param>
        /// <param name="i_commandParameter">i_commandParameter</param>
        /// <param name="i_navigationTreeItem">i_navigationTreeItem</param>
        /// <param name="i_cabinetBusinessWorkerBase">i_cabinetBusinessWorkerBase</param>
        public CDtCabinetActionCommandBase(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_navigationTreeItem,
            CDtCabinetBusinessWorkerBase i_cabinetBusinessWorkerBase)
            : base(CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel"), CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter"))
        {
            // A null worker goes through the same ValidateArgument check that the base call
            // applies to the logic view model and command parameter, because the worker is
            // dereferenced further down.
            if (i_cabinetBusinessWorkerBase == null)
            {
                i_cabinetBusinessWorkerBase = CDtBrowserUtility.ValidateArgument<CDtCabinetBusinessWorkerBase>(i_cabinetBusinessWorkerBase, "i_cabinetBusinessWorkerBase");
            }

            // ダイアログの親の情報
            m_ownerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(
                CDtCabinetGetListCommon.GetOwnerWindowFromCommandParm(this.LogicViewModel, this.CommandParameter));

            // The 'as' cast gives null when the logical root's view item is some other type, so
            // Cabinet can be null even with a navigation item.
            if (i_navigationTreeItem != null
                && i_navigationTreeItem.LogicalRootNode != null)
            {
                m_cabinet = i_navigationTreeItem.LogicalRootNode.ViewItem as CDtCabinet;
            }

            // Checked on its own, because an item can have a logical root but no root node, or the
            // other way round.
            if (i_navigationTreeItem != null
                && i_navigationTreeItem.RootNode != null)
            {
                m_rootNode = i_navigationTreeItem.RootNode.ViewItem as IDtRootItemInfo;
            }

            // Stored even when null, so NavigationTreeItem always reflects the constructor
            // argument.
            m_navigationTreeItem = i_navigationTreeItem;

            // Without a navigation item the list stays null, and the worker receives that null as
            // well.
            if (i_navigationTreeItem != null)
            {
                m_viewItemInfoList = i_navigationTreeItem.ChildNodes.ViewItemInfoList;
            }

            // The worker gets the same context the command holds, so the background work can read
            // the cabinet, root node, item list and command inputs from the worker itself.
            m_worker = i_cabinetBusinessWorkerBase;
            m_worker.Cabinet = m_cabinet;
            m_worker.RootNode = m_rootNode;
            m_worker.ViewItemInfoList = m_viewItemInfoList;
            m_worker.LogicViewModel = LogicViewModel;
            m_worker.CommandParameter = CommandParameter;
            // A second owner window info is built from the same command parameter, so the command
            // and the worker each hold their own instance.
            m_worker.OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(
                CDtCabinetGetListCommon.GetOwnerWindowFromCommandParm(this.LogicViewModel, this.CommandParameter));
            // BackgroundWorker raises RunWorkerCompleted once the work ends, whether it finished,
            // threw or was cancelled, so this handler runs in every case.
            m_worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(WorkerCompletedEventHandler);

            // The thumbnail size is fixed here from the file list display type at construction
            // time; a later change of the display type does not alter this request.
            this.m_thumbnailsRequest = CDtCabinetActionCommandUtility.SetThumbnailRequestValue(CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, this.CommandParameter));

            if (m_worker != null)
            {
                // The plug-in data manager comes from the logic view model, the same source the
                // update methods below use for grid views and converters.
                m_worker.CabinetPlugInDataManager = LogicViewModel.CabinetPlugInDataManager;
            }
        }

        /// <inheritdoc /> 
        public override void Cancel()
        {
            try
            {
                // Start and end are logged in try/finally, so the end entry is written even when
                // cancelling throws.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

                // BackgroundWorker.CancelAsync throws InvalidOperationException when cancellation
                // is not supported, and a request that is already pending needs no second call;
                // the worker base constructor turns support on.
                if (this.Worker.WorkerSupportsCancellation && !this.Worker.CancellationPending)
                {
                    // A command that also implements IDtListGetActionCommand is flagged as
                    // cancelled before the worker is asked to stop, so the flag is set by the time
                    // CancellationPending becomes true.
                    IDtListGetActionCommand listGetAction = this as IDtListGetActionCommand;

                    if (listGetAction != null)
                    {
                        listGetAction.IsActionCommandCanceled = true;
                    }

                    this.Worker.CancelAsync();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Updates the navigation file list.
        /// </summary>
        /// <param name="i_treeItemViewModel">The tree item view model.</param>
        /// <param name="i_isSelect">The is select.</param>
        public void UpdateNavigationFileListView(
            CDtTreeItemViewModel i_treeItemViewModel,
            bool? i_isSelect)
        {
            // Passes false for sorting, so the collection update turns off any custom sort instead
            // of saving and restoring the selection.
            this.UpdateNavigationFileListView(i_treeItemViewModel, i_isSelect, false);
        }

        /// <summary>
        /// Updates the navigation file list.
        /// </summary>
        /// <param name="i_treeItemViewModel">The tree item view model.</param>
        /// <param name="i_isSelect">The is select.</param>
        /// <param name="i_doSort">If set to <c>true</c> [do sort].</param>
        public void UpdateNavigationFileListView(
            CDtTreeItemViewModel i_treeItemViewModel,
            bool? i_isSelect,
            bool i_doSort)
        {
            // A null tree item makes the whole call do nothing, including every navigation change
            // below.
            if (i_treeItemViewModel != null)
            {
                // 更新対象のObservableCollection内のisSelectプロパティの設定を初期化する
                this.UpdateNaviFileListObservableCollection(i_treeItemViewModel, i_doSort);

                // ナビを更新
                if (i_isSelect != null)
                {
                    // When i_isSelect is null only the collection is refreshed; false also expands
                    // the parent so the item is visible, and true expands it and selects the item
                    // as well.
                    CDtTreeItemViewModel parentTreeItemViewModel = i_treeItemViewModel.ParentNode;
                    if (parentTreeItemViewModel != null)
                    {
                        parentTreeItemViewModel.IsExpanded = true;
                    }

                    if (i_isSelect.GetValueOrDefault())
                    {
                        // [ファックス/検索結果]タブを表示
                        CDtCabinet cabinet = i_treeItemViewModel.ViewItem as CDtCabinet;
                        CDtSearchItemWrapper searchItem = i_treeItemViewModel.ViewItem as CDtSearchItemWrapper;
                        // && binds tighter than ||, so the test reads as a fax-library cabinet or
                        // any search result item. Those belong to the fax tab; every other item
                        // belongs to the cabinet tab.
                        if (cabinet != null && cabinet.IsFaxLibrary
                            || searchItem != null)
                        {
                            // The tab is switched only away from the wrong one. For example, a
                            // search item selected while the fax tab is already active leaves the
                            // tab unchanged.
                            if (DtTabId.CabinetTab.Equals(this.LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id))
                            {
                                this.LogicViewModel.Agent.NavigationHelper.SetSelectedNavigationData(DtTabId.FaxFolderTab);
                            }
                        }
                        else
                        {

                            if (DtTabId.FaxFolderTab.Equals(this.LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id))
                            {
                                this.LogicViewModel.Agent.NavigationHelper.SetSelectedNavigationData(DtTabId.CabinetTab);
                            }
                        }

                        // The 'as' cast gives null unless the parameter carries address-history
                        // arguments; only the SelectHistory branch reads it.
                        var param = this.CommandParameter as CDtCommandParameter<CDtAddressHistoryViewModel>;
                        if (this.CommandParameter != null)
                        {
                            // フォルダー選択ダイアログ および、ファイル選択ダイアログで使用できるコマンド
                            if (DtCommandId.BackwardHistory.Equals(this.CommandParameter.Id))
                            {
                                // History moves are handed to the address helper instead of
                                // setting the selected node here.
                                this.LogicViewModel.Agent.AddressHelper.BackwardHistory();
                            }
                            else if (DtCommandId.ForwardHistory.Equals(this.CommandParameter.Id))
                            {
                                this.LogicViewModel.Agent.AddressHelper.ForwardHistory();
                            }
                            else if (DtCommandId.SelectHistory.Equals(this.CommandParameter.Id)
                                && param != null &&
                                param.Args != null)
                            {
                                // A SelectHistory command without arguments falls through to the
                                // else branch and selects the given tree item instead.
                                this.LogicViewModel.Agent.AddressHelper.SelectHistory(param.Args);
                            }
                            else
                            {
                                this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode = i_treeItemViewModel;
                            }
                        }
                        else
                        {
                            // Without a command parameter, the given item simply becomes the
                            // selected navigation node.
                            this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode = i_treeItemViewModel;
                        }

                        // ファイルリストをアクティブに切り替え
                        if (CDtBrowserCheckUtility.IsFolderBrowserDialog(LogicViewModel.Agent.Browser.Type))
                        {
                            // Only folder browser dialogs move focus to the file list after the
                            // selection.
                            CDtLogicViewModelUtility.SetCurrentPane(this.LogicViewModel.Agent, DtPaneType.FileList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ナビゲーション　ファイルリストのビューの更新
        /// 
        /// 【発生条件】
        /// ・ホーム／キャビネット一覧/フォルダー/ファイル取得後
        /// ・ゴミ箱 状態確認後
        /// ・ゴミ箱から復元/掃除後
        /// ・フォルダー/ファイルの削除後
        /// ・枝番を反映後
        /// ・フォルダー上位リンク/各リンク押下時
        /// ・フォルダー戻る/フォルダー次へ/パス直接入力
        /// ・フォルダー一覧にカーソル移動
        /// ・ファイルリストクリック時
        /// ・ファイルリストボタン/ダブルクリック
        /// ・取得上限からキャンセルボタンクリック
        /// </summary>
        /// <param name="i_treeItemViewModel">ツリーの対象</param>
        /// <param name="i_isSelect">選択フラグ
        /// </param>
        /// <param name="i_doSort">Sort the flg.</param>
        public void UpdateNavigationFileListViewWithGetGridView(CDtTreeItemViewModel i_treeItemViewModel,
                                                                bool? i_isSelect,
                                                                bool i_doSort)
        {
            try
            {
                // Logged in try/finally, so the end entry is written even when the layout lookup
                // or the update throws.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

                if (i_treeItemViewModel != null)
                {
                    CDtColumnConfig columnConfig = null;

                    // Site items get their layout from the site grid view manager, which is called
                    // with no item and no view model; all other items use the cabinet manager with
                    // both.
                    if (i_treeItemViewModel.ViewItem is CDtSite)
                    {
                        // サイトを選択
                        columnConfig = this.LogicViewModel.CabinetPlugInDataManager.SiteGridViewManager.GetGridView(null, null);
                    }
                    else
                    {
                        columnConfig = this.LogicViewModel.CabinetPlugInDataManager.CabinetGridViewManager.GetGridView(i_treeItemViewModel, this.LogicViewModel);
                    }

                    // A null layout leaves the column configuration already on the file list in
                    // place.
                    if (columnConfig != null)
                    {
                        this.LogicViewModel.Agent.Browser.Status.FileListData.ColumnConfig = columnConfig;
                    }
                }

                // Called even for a null item; in that case the callee does nothing.
                this.UpdateNavigationFileListView(i_treeItemViewModel, i_isSelect, i_doSort);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ですから、only Update ItemsSource List of file list view pane.
        /// 
        /// 【発生条件】
        /// ・フォルダーと更新した時
        /// ・ファイル有りのフォルダー選択時
        /// ・ファイルを削除した時
        /// ・IsExpanded = true の時
        /// ・ソート ・ジャンプ時
        /// ⇒本メソッドを行っていない箇所にて、
        /// 　　　　なければ、再度　 this.UpdateNavigationFileListViewを行わないでね
        /// </summary>
        /// <param name="i_updateTargetTreeItem">Update target item.</param>
        /// <param name="i_doSort">Sort the flg.</param>
        public void UpdateNaviFileListObservableCollection(CDtTreeItemViewModel i_updateTargetTreeItem, bool i_doSort)
        {
            if (i_updateTargetTreeItem != null)
            {
                IDtFileListComparer comparer = null;
                Collection<IDtViewItemInfo> selectedFileItems = null;
                Collection<IDtViewItemInfo> excludeSelectedFileListItems = null;

                // With sorting, the current selection is copied and the comparer is taken from the
                // list's sort settings. Without sorting, the comparer stays null and custom sort
                // is turned off for this item.
                if (i_doSort)
                {
                    // ExcludeSelectもいるので　事前に選択していた項目をバックアップ
                    selectedFileItems = new Collection<IDtViewItemInfo>();
                    excludeSelectedFileListItems = new Collection<IDtViewItemInfo>();

                    // Copied element by element, so clearing or replacing SelectedFileListItems
                    // during the update does not change the snapshot.
                    foreach (IDtViewItemInfo itemView in this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems)
                    {
                        selectedFileItems.Add(itemView);
                    }

                    comparer = this.LogicViewModel.Agent.Browser.Status.FileListData.Sort.ListViewComparer;
                }
                else
                {
                    // The view item list captured by the constructor is passed here, not a list
                    // taken from the target item.
                    CDtItemSortCommon.DisableCustomSort(this.LogicViewModel.Agent, i_updateTargetTreeItem, this.ViewItemInfoList);
                }

                // Only a non-empty snapshot takes the restore path. A sort with nothing selected
                // falls through to the plain Update below, which still passes the sort comparer.
                if (selectedFileItems != null
                    && selectedFileItems.Count > 0)
                {
                    // 新しい Selected FileのCabinet情報だけ設定してるので
                    // 同一Location場合、選択情報引き継げないので
                    // コレクションソートした後は、コレクションクリア
                    // ソートしない時は、前からある選択位置を使用する。
                    i_updateTargetTreeItem.Update(this.LogicViewModel.Agent.NavigationHelper,
                                                  new CDtViewItemInfoToNavigationPaneTreeViewItemConverter(this.LogicViewModel.CabinetPlugInDataManager, this.LogicViewModel.Agent.Browser.Status.FileListData.Sort.ListViewComparer),
                                                  new CDtViewItemInfoToFileListViewPaneListViewItemConverter(),
                                                  comparer);

                    // Selected items that no longer appear in the rebuilt FileListItems, matched
                    // by EqualsItem, are collected. For example, selected A, B and C with only A
                    // and C left after the update gives an exclusion list of B.
                    foreach (IDtViewItemInfo selectItem in selectedFileItems)
                    {
                        // 選択しない位置があるはずなので　ExcludeSelectを使う
                        if (!this.LogicViewModel.Agent.Browser.Status.FileListItems.Any(x => x.EqualsItem(selectItem)))
                        {
                            excludeSelectedFileListItems.Add(selectItem);
                        }
                    }

                    // Removal happens in a second loop because a collection cannot be changed
                    // while it is being enumerated.
                    foreach (var exitem in excludeSelectedFileListItems)
                    {
                        selectedFileItems.Remove(exitem);
                    }

                    // 初めと同じように選択の位置がずれるので
                    // CDtItemSortCommon.SetSelectedFileListへ代わる処理
                    if (selectedFileItems.Count > 0)
                    {
                        // Continuing the example, A and C are selected again; if no item survived,
                        // the selection is cleared.
                        this.LogicViewModel.Agent.Browser.Status.SetSelectedFileItems(selectedFileItems);
                    }
                    else
                    {
                        this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems.Clear();
                    }

                    // Returning here stops the tree item from being updated a second time by the
                    // call below.
                    return;
                }

                // 新しい Selected FileのCabinet情報だけ設定してるので
                // 同一Location場合、選択情報引き継げないので
                // コレクションソートした後は、コレクションクリア
                // ソートしない時は、前からある選択位置を使用する。
                i_updateTargetTreeItem.Update(this.LogicViewModel.Agent.NavigationHelper,
                                                new CDtViewItemInfoToNavigationPaneTreeViewItemConverter(this.LogicViewModel.CabinetPlugInDataManager, this.LogicViewModel.Agent.Browser.Status.FileListData.Sort.ListViewComparer),
                                                new CDtViewItemInfoToFileListViewPaneListViewItemConverter(),
                                                comparer);
            }
        }

        /// <summary>
        /// ですから、only Update ItemsSource List of navigation.
        /// </summary>
        /// <param name="i_updateTargetTreeItem">Update target item.</param>
        public void UpdateNaviObservableCollection(CDtTreeItemViewModel i_updateTargetTreeItem)
        {
            // Uses no cache update and keeps the update check on.
            this.UpdateNaviObservableCollection(i_updateTargetTreeItem, false);
        }

        /// <summary>
        /// ですから、only Update ItemsSource List of navigation.
        /// </summary>
        /// <param name="i_updateTargetTreeItem">Update target item.</param>
        /// <param name="i_isUpdateCache">a value indicating whether cabinet item is update or not</param>
        public void UpdateNaviObservableCollection(CDtTreeItemViewModel i_updateTargetTreeItem, bool i_isUpdateCache)
        {
            // Keeps the update check on by default.
            this.UpdateNaviObservableCollection(i_updateTargetTreeItem, i_isUpdateCache, true);
        }

        /// <summary>
        /// ですから、only Update ItemsSource List of navigation.
        /// </summary>
        /// <param name="i_updateTargetTreeItem">Update target item.</param>
        /// <param name="i_isUpdateCache">a value indicating whether cabinet item is update or not</param>
        /// <param name="i_isCheckUpdate">a value indicating whether cabinet item is update or not</param>
        public void UpdateNaviObservableCollection(CDtTreeItemViewModel i_updateTargetTreeItem, bool i_isUpdateCache, bool i_isCheckUpdate)
        {
            if (i_updateTargetTreeItem != null)
            {
                // Unlike UpdateNaviFileListObservableCollection, this call passes no file list
                // converter and no comparer; both flags reach the tree item unchanged.
                i_updateTargetTreeItem.Update(this.LogicViewModel.Agent.NavigationHelper,
                    new CDtViewItemInfoToNavigationPaneTreeViewItemConverter(this.LogicViewModel.CabinetPlugInDataManager, this.LogicViewModel.Agent.Browser.Status.FileListData.Sort.ListViewComparer),
                    i_isUpdateCache,
                    i_isCheckUpdate);
            }
        }
    }
}
