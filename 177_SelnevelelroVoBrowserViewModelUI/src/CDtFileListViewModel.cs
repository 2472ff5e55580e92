using System;
using System.Windows;
using System.Windows.Input;
using System.Collections;
using System.ComponentModel;
using System.Windows.Data;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Linq;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;

using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using System.Collections.Generic;
using elroVoCommon = Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// [FileList]ビューモデル
    /// </summary>
    public class CDtFileListViewModel : CDtUIViewModelBase, IDtHasCleanup, IDisposable
    {
        #region フィールド

        /// <summary>
        /// コンテキストメニューViewModel
        /// </summary>
        private CDtContextMenuViewModel m_contextMenuViewModel;

        /// <summary>
        /// コンテキストメニュー
        /// </summary>
        private ContextMenu m_contextMenu = null;

        /// <summary>
        /// マウスによる選択中の有無
        /// </summary>
        private bool m_isMouseSelecting = false;

        /// <summary>
        /// 全選択の要求
        /// </summary>
        private bool m_isSelectAll = false;

        /// <summary>
        /// 表示中の項目
        /// </summary>
        private IList m_visibleItems;

        /// <summary>
        /// 近傍項目
        /// </summary>
        private IList m_neighborItems;

        /// <summary>
        /// バインダで開くコマンドの実行可否
        /// </summary>
        private bool m_isEnableOpenBinder = true;

        #endregion

        #region パブリック メンバ

        #region プロパティ

        /// <summary>
        /// コンテキストメニューViewModel
        /// </summary>
        public CDtContextMenuViewModel ContextMenuViewModel
        {
            // Created once in the constructor and disposed in Dispose(true). Every menu passed to
            // setContextMenu in this class is read from this instance, so it has to exist before
            // any right-click reaches executeContextMenu.
            get { return m_contextMenuViewModel; }
        }

        /// <summary>
        /// エクスプローラビューのコンテキストメニュー
        /// </summary>
        public ContextMenu ContextMenu
        {
            get
            {
                return m_contextMenu;
            }
            set
            {
                // The setter calls NotifyPropertyChanged on every assignment, including null and
                // the value already held. setContextMenu compares instances first, so choosing the
                // same menu again notifies nothing. The many ContextMenu = null paths in this
                // class notify every time.
                m_contextMenu = value;
                NotifyPropertyChanged("ContextMenu");
            }
        }

        /// <summary>
        /// ドラッグソース
        /// </summary>
        public IDtDragSource DragSource
        {
            // A new drag source is created on every read. Only MainBrowser and Search browsers can
            // drag items. DropTarget accepts drops only in MainBrowser, so a Search browser is a drag
            // source but not a drop target.
            get 
            {
                if (this.OwnerViewModel.Type.Equals(DtBrowserType.MainBrowser)
                    || this.OwnerViewModel.Type.Equals(DtBrowserType.Search))
                {
                    return new CDtItemDragSource(this.OwnerViewModel); 
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// ドロップターゲット
        /// </summary>
        public IDtDropTarget DropTarget
        {
            get
            {
                // Like DragSource, this builds a new instance on each read. It is built only for
                // MainBrowser; for Search and every other browser type the getter returns null.
                if (this.OwnerViewModel.Type.Equals(DtBrowserType.MainBrowser))
                {
                    return new CDtItemDropTarget(this.OwnerViewModel);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// マウスによる選択中の有無を取得または設定
        /// </summary>
        public bool IsMouseSelecting
        {
            get { return m_isMouseSelecting; }
            // This is a chained assignment. value is written to Status.IsDoingDragDrop and then to
            // the field, so both hold the same value after the set. The getter reads only the
            // field, so a later change made to Status.IsDoingDragDrop from elsewhere is not
            // reflected here.
            set { m_isMouseSelecting = this.OwnerViewModel.Status.IsDoingDragDrop = value; }
        }

        /// <summary>
        /// 全選択の要求
        /// </summary>
        public bool IsSelectAll
        {
            get { return m_isSelectAll; }
            set 
            {
                // The setter sends a pulse rather than storing a state. Setting true stores true
                // and notifies, then stores false and notifies again, so a binding sees true
                // followed by false and the getter afterwards returns false. Because of this,
                // every request raises a change even when the previous request was also true.
                // Setting false produces the mirror image and leaves true stored.
                m_isSelectAll = value;
                NotifyPropertyChanged("IsSelectAll");
                m_isSelectAll = !value;
                NotifyPropertyChanged("IsSelectAll");
            }
        }

        /// <summary>
        /// 表示中の項目
        /// </summary>
        public IList VisibleItems 
        { 
            get 
            {
                // The list is created lazily and typed as IList so that the view can fill it. The
                // PushContainerForItems handler enumerates this list, so an empty list at that
                // moment means no item is pushed.
                if (m_visibleItems == null)
                {
                    m_visibleItems = new Collection<IDtViewItemInfo>();
                }
                return m_visibleItems; 
            }
        }

        /// <summary>
        /// 近傍項目
        /// </summary>
        public IList NeighborItems 
        { 
            get 
            {
                // Created lazily in the same way as VisibleItems: a Collection of IDtViewItemInfo
                // exposed through the non-generic IList.
                if (m_neighborItems == null)
                {
                    m_neighborItems = new Collection<IDtViewItemInfo>();
                }
                return m_neighborItems; 
            }
        }

        /// <summary>
        /// 表示領域外からのアイテムのプリロード数
        /// </summary>
        public static int OutofViewPrefetchItemNum
        {
            // A static, fixed value shared by every instance. There is no setter, so the value can
            // only change in this getter.
            get { return 3; }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ownerViewModel">所有者</param>
        public CDtFileListViewModel(IDtBrowserInnerViewModel i_ownerViewModel)
            : base(i_ownerViewModel)
        {
            // The context menu view model is built from the same owner that the base class
            // receives.
            m_contextMenuViewModel = new CDtContextMenuViewModel(i_ownerViewModel);
            // This subscription keeps Status pointing at this instance until Dispose(true) removes
            // it. Until then every Status property change calls
            // commonStatusPropertyChangedEventHandler, which acts only on PushContainerForItems.
            Status.PropertyChanged += commonStatusPropertyChangedEventHandler;
        }

        #endregion

        #endregion

        #region パブリック メソッド

        #region ICommand

        /// <summary>
        /// Each command in this class is built on the first read of its property and cached in a
        /// field like this one. Every binding that reads the property therefore gets the same
        /// ICommand instance.
        /// </summary>
        private ICommand m_selectItemsCommand = null;
        /// <summary>
        /// Holds the navigation node recorded at the end of the last selectItems call that passed
        /// both update gates. It starts null, so the first selection never counts as a tree change.
        /// An early return leaves the older node here, and the next call compares against that
        /// node.
        /// </summary>
        private CDtTreeItemViewModel m_beforeProcessingTreeItemVM = null;

        /// <summary>
        /// 項目選択コマンド
        /// </summary>
        public ICommand SelectItemsCommand
        {
            get
            {
                if (m_selectItemsCommand == null)
                {
                    // No predicate is given, so this class adds no enabling condition of its own;
                    // selectItems validates its argument itself.
                    m_selectItemsCommand =
                        new CDtRelayCommand(new Action<object>(selectItems));
                }
                return m_selectItemsCommand;
            }
        }

        private void selectItems(object param)
        {
            // The view sends a two-element array: element 0 is the new selection and element 1 is
            // the previous one. Any other shape, or either element not being an IList, ends the
            // call before Status is touched.
            object[] args = param as object[];

            if (args == null || args.Length != 2)
            {
                return;
            }

            IList items = args[0] as IList;
            if (items == null)
            {
                return;
            }
            // Both lists are copied into new ObservableCollection instances, so these snapshots
            // stay fixed while Status.SelectedFileListItems is cleared and refilled below. Cast
            // throws if an element is not an IDtViewItemInfo.
            IList<IDtViewItemInfo> selectedFileListItems = new ObservableCollection<IDtViewItemInfo>(items.Cast<IDtViewItemInfo>());

            IList residualItems = args[1] as IList;
            if (residualItems == null)
            {
                return;
            }
            IList<IDtViewItemInfo> beforeSelectedFileListItems = new ObservableCollection<IDtViewItemInfo>(residualItems.Cast<IDtViewItemInfo>());

            // The flag becomes true only when three things hold: an earlier call recorded a node,
            // a navigation node is selected now, and EqualsLocation, called with
            // OrdinalIgnoreCase, reports that the recorded node's location differs from the
            // current node's address. If no node was recorded yet, or nothing is selected in
            // navigation, the flag stays false.
            bool isTreeChanged = false;

            //サイトを消して、新規サイトに変更した場合の判定
            if (m_beforeProcessingTreeItemVM != null && Status.SelectedNavigationNode != null && !m_beforeProcessingTreeItemVM.ViewItem.EqualsLocation(Status.SelectedNavigationNode.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
            {
                isTreeChanged = true;
            }
            
            // The shared selection list is emptied and refilled in place rather than replaced, so
            // anything holding that collection keeps the same instance. UpdatePropertyNotify then
            // announces the change once, after the refill. The new selection is stored before the
            // gates below, so it stays in Status even when a gate stops the call.
            Status.SelectedFileListItems.Clear();
            foreach (var item in selectedFileListItems)
            {
                Status.SelectedFileListItems.Add(item);
            }
            Status.UpdatePropertyNotify("SelectedFileListItems");

            //データ無しの場合のフェイルセーフ対策
            if (!this.OwnerViewModel.CommandPublisher.ExecutePropertyUpdate(beforeSelectedFileListItems, selectedFileListItems))
            {
                // ExecutePropertyUpdate receives the previous and new snapshots. When it returns
                // false, the memo update, the preview timer, the property pane step and the
                // recording of the tree node are all skipped.
                return;
            }

            //非表示&ボタン非表示&ピン止め無し&サイトが変更されていない場合
            if (!this.OwnerViewModel.CommandPublisher.ExecuteMemoUpdate(beforeSelectedFileListItems, selectedFileListItems, CDtBrowserCheckUtility.IsMouseOverMemoButton(this.OwnerViewModel.OwnerWindow), this.OwnerViewModel.IsMemoPin, isTreeChanged, m_beforeProcessingTreeItemVM))
            {
                // ExecuteMemoUpdate also receives whether the pointer is over the memo button in
                // the owner window, the memo pin state, the tree-change flag and the previously
                // recorded node. A false result stops the call at the same point as the gate
                // above.
                return;
            }

            // Both gates have passed at this point. The preview pane delay timer is restarted,
            // then the property pane is applied, and finally the current navigation node is
            // recorded for the next call's tree-change check.
            this.OwnerViewModel.DelayManager.RestartDelayTimer(DtDelayType.PreviewPane);
            this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.ApplyPropertyPane);
            m_beforeProcessingTreeItemVM = Status.SelectedNavigationNode;
        }

        private ICommand m_selectItemsDelayCommand = null;

        /// <summary>
        /// 項目選択コマンド(遅延なし)
        /// </summary>
        public ICommand SelectItemsDelayCommand
        {
            get
            {
                if (m_selectItemsDelayCommand == null)
                {
                    m_selectItemsDelayCommand =
                        new CDtRelayCommand(new Action<object>(selectItemsDelay));
                }
                return m_selectItemsDelayCommand;
            }
        }

        private void selectItemsDelay(object param)
        {
            // The parameter is expected to be an IList of IDtViewItemInfo. It is copied into a new
            // list, and that copy is what goes with the preview command.
            IList<IDtViewItemInfo> list = new ObservableCollection<IDtViewItemInfo>((param as IList).Cast<IDtViewItemInfo>());

            //プレビューエリアが非表示ならスキップ
            if (OwnerViewModel.PreviewPaneVisibility == Visibility.Visible)
            {
                //ファイル１つ選択
                if (list.Count == 1 && (list[0]).ViewItemType == DtFileType.File)
                {
                    // A preview is requested only when exactly one item is selected and that item
                    // is a File. Zero items, two files or a single folder all go to the unregister
                    // branch. When the preview pane is not Visible, neither command is sent.
                    OwnerViewModel.CommandPublisher.Execute(DtCommandId.PreviewDisp_Request, list);
                }
                else
                {
                    OwnerViewModel.CommandPublisher.Execute(DtCommandId.PreviewDisp_Unregister, list);
                }
            }
        }
        
        private ICommand m_selectAllCommand = null;

        /// <summary>
        /// 全て選択コマンド
        /// </summary>
        public ICommand SelectAllCommand
        {
            get
            {
                if (m_selectAllCommand == null)
                {
                    m_selectAllCommand =
                        new CDtRelayCommand(new Action<object>(executeSelectAll), new Predicate<object>(canExecuteSelectAll));
                }
                return m_selectAllCommand;
            }
        }

        private void executeSelectAll(object param)
        {
            //リネーム処理
            if (!this.OwnerViewModel.CommandPublisher.ExecuteRename())
            {
                // ExecuteRename is asked first; a false result leaves the selection untouched.
                // Otherwise, assigning IsSelectAll = true sends the true-then-false pulse that
                // bindings on IsSelectAll observe.
                return;
            }
            IsSelectAll = true;
        }

        /// <summary>
        /// Checks run in order. A non-Search browser needs a selected navigation tab. On the
        /// AttachmentManagement tab the navigation tree pane is excluded. Otherwise only the left
        /// file list or the navigation tree pane may be current. The list must not be empty. Memo
        /// and preview editing must both be off.
        /// </summary>
        private bool canExecuteSelectAll(object param)
        {
            if (this.OwnerViewModel.Type != DtBrowserType.Search && Status.SelectedNavigationTab == null)
            {
                return false;
            }
            //メール収集管理以外の条件
            if (Status.SelectedNavigationTab != null && Status.SelectedNavigationTab.Id == DtTabId.AttachmentManagement)
            {
                //ナビゲーションツリー選択時は非活性
                if (DtPaneType.Navigation.Equals(Status.CurrentPane))
                {
                    return false;
                }
            }
            //下記以外は全選択を非活性
            if (!(DtPaneType.FileList.Equals(Status.CurrentPane) || DtPaneType.Navigation.Equals(Status.CurrentPane)))
            {
                // With any pane other than FileList or Navigation current, select all is disabled.
                // With one of those two current, the empty-list and editing checks below still
                // apply.
                return false;
            }
            if (Status.FileListItems.Count == 0)
            {
                return false;
            }
            if (Status.IsEditMemo || Status.IsEditPreview)
            {
                return false;
            }
            return true;
        }

        private ICommand m_selectNextCommand = null;

        /// <summary>
        /// 次のファイル(後ろ)を選択するコマンド
        /// </summary>
        public ICommand SelectNextCommand
        {
            get
            {
                if (m_selectNextCommand == null)
                {
                    m_selectNextCommand =
                        new CDtRelayCommand(new Action<object>(executeSelectNext),
                                            new Predicate<object>(canExecuteSelectNext));
                }
                return m_selectNextCommand;
            }
        }

        private void executeSelectNext(object param)
        {
            // The try/finally runs PostProcessFileSelect whenever PropertyPaneViewModel exists:
            // after a normal move, after a cancel, and after an exception. This includes the path
            // where ExecuteRename returns false, which happens before PreProcessFileSelect has
            // been called.
            try
            {
                //リネーム処理
                if (!this.OwnerViewModel.CommandPublisher.ExecuteRename())
                {
                    return;
                }

                if (this.OwnerViewModel.PropertyPaneViewModel != null && !this.OwnerViewModel.PropertyPaneViewModel.PreProcessFileSelect())
                {
                    CDtDefines.Logger.LogWarning("SelectNextCommand is cancel.");
                    // The cancel is logged as a warning and the selection does not move. The
                    // finally block still calls PostProcessFileSelect.
                    return;
                }

                // The position is taken in the default collection view of FileListItems, which
                // holds any sort or filter applied to that view. "Next" therefore means the item
                // shown after the selected one. Example: items shown in the order C, A, B with A
                // selected: IndexOf gives 1 and GetItemAt(2) returns B.
                ListCollectionView view = CollectionViewSource.GetDefaultView(Status.FileListItems) as ListCollectionView;
                int index = view.IndexOf(Status.SelectedFileListItems[0]);
                // This relies on canExecuteSelectNext having disabled the command when the
                // selected item is last, so that index + 1 stays inside the view.
                IDtViewItemInfo item = view.GetItemAt(index + 1) as IDtViewItemInfo;
                Collection<IDtViewItemInfo> list = new Collection<IDtViewItemInfo>() { item };
                // SetSelectedFileItems receives a new one-item list, so the selection is replaced
                // rather than extended.
                Status.SetSelectedFileItems(list);

                //プロパティペインにフォーカスが移った後にでも設定できるように
                //PostProcessFileSelect での自動表示化ではなくすぐに変更される
                if (Status.PropertyPaneData != null)
                {
                    // Only the next-item path clears IsAutoUpdate; executeSelectPrevious has no
                    // matching step.
                    Status.PropertyPaneData.IsAutoUpdate = false;
                }
            }
            finally
            {
                if (this.OwnerViewModel.PropertyPaneViewModel != null)
                {
                    // Because this runs on every exit path, a PreProcessFileSelect that returned
                    // true is always followed by PostProcessFileSelect.
                    this.OwnerViewModel.PropertyPaneViewModel.PostProcessFileSelect();
                }
            }
        }

        private bool canExecuteSelectNext(object param)
        {
            // Enabled only for a non-empty list with exactly one selected item and preview editing
            // off. The count check guarantees that element 0 exists for the index lookup below.
            if (Status.FileListItems.Count == 0 || Status.SelectedFileListItems.Count != 1 || Status.IsEditPreview)
            {
                return false;
            }

            ListCollectionView view = CollectionViewSource.GetDefaultView(Status.FileListItems) as ListCollectionView;
            // The view index is compared with the source count. Example: with five items and the
            // selection at view index 3, 3 >= 4 is false, so the command is enabled; at index 4
            // there is no next item and the command is disabled.
            if (view.IndexOf(Status.SelectedFileListItems[0]) >= Status.FileListItems.Count - 1)
            {
                return false;
            }

            return true;
        }

        private ICommand m_selectPreviousCommand = null;

        /// <summary>
        /// 前のファイル(前)を選択するコマンド
        /// </summary>
        public ICommand SelectPreviousCommand
        {
            get
            {
                if (m_selectPreviousCommand == null)
                {
                    m_selectPreviousCommand =
                        new CDtRelayCommand(new Action<object>(executeSelectPrevious),
                                            new Predicate<object>(canExecuteSelectPrevious));
                }
                return m_selectPreviousCommand;
            }
        }

        private void executeSelectPrevious(object param)
        {
            // Mirrors executeSelectNext. It uses the same rename gate and the same
            // PreProcessFileSelect and PostProcessFileSelect bracket, and the item one place
            // earlier in the default view becomes the single selection.
            try
            {
                //リネーム処理
                if (!this.OwnerViewModel.CommandPublisher.ExecuteRename())
                {
                    return;
                }

                if (this.OwnerViewModel.PropertyPaneViewModel != null && !this.OwnerViewModel.PropertyPaneViewModel.PreProcessFileSelect())
                {
                    CDtDefines.Logger.LogWarning("SelectPreviousCommand is cancel.");
                    return;
                }

                ListCollectionView view = CollectionViewSource.GetDefaultView(Status.FileListItems) as ListCollectionView;
                int index = view.IndexOf(Status.SelectedFileListItems[0]);
                // canExecuteSelectPrevious disables the command at index 0 or below, so while that
                // check is honoured index - 1 is at least 0. Example: a selection at view index 2
                // gives GetItemAt(1).
                IDtViewItemInfo item = view.GetItemAt(index - 1) as IDtViewItemInfo;
                Collection<IDtViewItemInfo> list = new Collection<IDtViewItemInfo>() { item };
                Status.SetSelectedFileItems(list);
            }
            finally
            {
                if (this.OwnerViewModel.PropertyPaneViewModel != null)
                {
                    this.OwnerViewModel.PropertyPaneViewModel.PostProcessFileSelect();
                }
            }
        }

        private bool canExecuteSelectPrevious(object param)
        {
            // Same entry conditions as canExecuteSelectNext: a non-empty list, exactly one
            // selected item and preview editing off.
            if (Status.FileListItems.Count == 0 || Status.SelectedFileListItems.Count != 1 || Status.IsEditPreview)
            {
                return false;
            }

            ListCollectionView view = CollectionViewSource.GetDefaultView(Status.FileListItems) as ListCollectionView;
            // Index 0 is the first shown item, and a negative index means the item is not in the
            // view; both disable the command. Unlike the next-item check, this bound needs no
            // count.
            if (view.IndexOf(Status.SelectedFileListItems[0]) <= 0)
            {
                return false;
            }

            return true;
        }

        private ICommand m_prepareContainerForItemCommand = null;

        /// <summary>
        /// 明示的なコンテナ生成が必要になった場合のコマンド
        /// </summary>
        public ICommand PrepareContainerForItemCommand
        {
            get
            {
                if (m_prepareContainerForItemCommand == null)
                {
                    m_prepareContainerForItemCommand =
                        new CDtRelayCommand(new Action<object>(prepareContainerForItem));
                }
                return m_prepareContainerForItemCommand;
            }
        }

        private void prepareContainerForItem(object param)
        {
            // AddThumbnailList here and RemoveThumbnailList in CleanupCommand form a pair for the
            // same item. The list's trigger (MVVM toolkit) hands the prepared container's routed event args wrapped in
            // CDtTriggerActionCommandArgs; a pushed item (PushContainerForItems) comes as itself.
            this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.AddThumbnailList, CDtUIViewModelUtility.GetEventArgs<RoutedEventArgs>(param) ?? param);
        }

        /// <summary>
        /// This is a plain public method rather than an ICommand, and callers pass the item
        /// directly. It sends RemoveThumbnailList for that item without checking browser type,
        /// selection or null.
        /// </summary>
        public void CleanupCommand(IDtViewItemInfo i_item)
        {
            this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.RemoveThumbnailList, i_item);
        }

        private ICommand m_previewMouseLeftButtonDownCommand = null;

        /// <summary>
        /// マウスを左クリックを押下した瞬間に実行されるコマンド
        /// </summary>
        public ICommand PreviewMouseLeftButtonDownCommand
        {
            get
            {
                if (m_previewMouseLeftButtonDownCommand == null)
                {
                    m_previewMouseLeftButtonDownCommand =
                        new CDtRelayCommand(new Action<object>(previewMouseLeftButtonDown));
                }
                return m_previewMouseLeftButtonDownCommand;
            }
        }

        private void previewMouseLeftButtonDown(object param)
        {
            // The list's trigger (MVVM toolkit) hands the event's arguments wrapped in CDtTriggerActionCommandArgs.
            MouseButtonEventArgs e = CDtUIViewModelUtility.GetEventArgs<MouseButtonEventArgs>(param);

            //メモ編集時
            if (Status.SelectedFileListItems != null
                && Status.SelectedFileListItems.Count == 1
                && Status.IsEditMemo)
            {
                //メモ登録処理
                if (e != null)
                {
                    // Memo registration runs only while exactly one item is selected and
                    // IsEditMemo is set. It also needs a click whose Source is a ListView; a null
                    // e or any other source sends nothing.
                    ListView listView = e.Source as ListView;
                    if (listView != null)
                    {
                        // isNoHidden ends true only when the pointer is not over the memo button
                        // in this ListView and the memo is not pinned. Example: with the pointer
                        // over the button it is false and no MemoUpdate is sent; with the pointer
                        // elsewhere but the memo pinned it is also false. When a MemoUpdate is
                        // sent, its third argument is therefore always true.
                        bool isNoHidden = !CDtBrowserCheckUtility.IsMouseOverMemoButton(listView);
                        if (isNoHidden)
                        {
                            isNoHidden = !this.OwnerViewModel.IsMemoPin;
                        }

                        if (isNoHidden)
                        {
                            // The single selected item is sent with the TextBoxLostFocus update
                            // type, so this click is handled through the same memo update path as
                            // a text box losing focus.
                            CDtMemoArgs args = new CDtMemoArgs(
                                Status.SelectedFileListItems[0], DtMemoUpdateType.TextBoxLostFocus, isNoHidden);
                            OwnerViewModel.CommandPublisher.Execute(DtCommandId.MemoUpdate, args);
                        }
                    }
                }
            }
        }

        private ICommand m_previewMouseWheelCommand = null;
        /// <summary>
        /// マウスホイール
        /// </summary>
        public ICommand PreviewMouseWheelCommand
        {
            get
            {
                if (m_previewMouseWheelCommand == null)
                {
                    m_previewMouseWheelCommand =
                     new CDtRelayCommand(new Action<object>(previewMouseWheel));
                }
                return m_previewMouseWheelCommand;
            }
        }

        /// <summary>
        /// The result of ExecuteRename is ignored here. Nothing in this handler marks the wheel
        /// event as handled, so scrolling proceeds whatever the rename returns.
        /// </summary>
        private void previewMouseWheel(object param)
        {
            //何かしらのボタン（拡大スクロールでボタンとか）を押して編集中の場合
            this.OwnerViewModel.CommandPublisher.ExecuteRename();
        }

        private ICommand m_contextMenuCommand = null;
        /// <summary>
        /// コンテキストメニュー表示コマンド
        /// </summary>
        public ICommand ContextMenuCommand
        {
            get
            {
                if (m_contextMenuCommand == null)
                {
                    // Also built without a predicate; executeContextMenu itself decides whether
                    // any menu appears.
                    m_contextMenuCommand =
                        new CDtRelayCommand(new Action<object>(executeContextMenu));
                }
                return m_contextMenuCommand;
            }
        }

        /// <summary>
        /// Every early exit assigns null to ContextMenu, so a menu from an earlier right-click is
        /// never left in place. The guards run in a fixed order: memo update, parameter type,
        /// parent node and mouse position, root connection, column header, non-item areas. Only
        /// after all of them does the selection count pick a menu.
        /// </summary>
        private void executeContextMenu(object param)
        {
            //メモ更新処理
            if (!this.OwnerViewModel.IsMemoPin && !this.OwnerViewModel.CommandPublisher.ExecuteMemoUpdate())
            {
                // When the memo is not pinned, ExecuteMemoUpdate runs first and a false result
                // cancels the menu. When the memo is pinned, the && short-circuits and the memo
                // update is not called at all.
                ContextMenu = null;
                return;
            }
            // The parameter must be a CDtContextData that carries the mouse-over position;
            // anything else clears the menu.
            CDtContextData data = param as CDtContextData;

            if (data == null)
            {
                ContextMenu = null;
                return;
            }

            // The file list's parent node supplies both the connection check and, later, the
            // folder kind that picks the menu. A null parent, or a click outside any item, yields
            // no menu.
            CDtTreeItemViewModel parentNode = Status.FileListData.ParentNode;
            DtMouseOverItemType mouseOverType = data.MouseOverType;

            if (parentNode == null || mouseOverType == DtMouseOverItemType.OutOfAnyItem)
            {
                ContextMenu = null;
                return;
            }

            //誰でも見られる場所(クイックアクセス/Box/スキャンルート)
            if (parentNode.LogicalRootNode != null)
            {
                // The logical root takes precedence. When it exists, its connection is checked and
                // the plain root is not consulted. A root whose view item does not implement
                // IDtRootItemConnectInfo passes this check.
                IDtRootItemConnectInfo viewItemInfo = parentNode.LogicalRootNode.ViewItem as IDtRootItemConnectInfo;
                if (viewItemInfo != null && viewItemInfo.IsConnected == false)
                {
                    ContextMenu = null;
                    return;
                }
            }
            //作業フォルダ用と自己用宛先
            else if (parentNode.RootNode != null)
            {
                // Reached only when there is no logical root; a disconnected plain root also
                // clears the menu.
                IDtRootItemConnectInfo viewItemInfo = parentNode.RootNode.ViewItem as IDtRootItemConnectInfo;
                if (viewItemInfo != null && viewItemInfo.IsConnected == false)
                {
                    ContextMenu = null;
                    return;
                }
            }

            // Column headers get their own menu, chosen by browser type and folder kind and
            // independent of the selection.
            if (DtMouseOverItemType.GridViewColumnHeader.Equals(mouseOverType))
            {
                setColumnContextMenu();
                return;
            }

            if (DtMouseOverItemType.TreeView.Equals(mouseOverType)
                || DtMouseOverItemType.ListView.Equals(mouseOverType)
                || DtMouseOverItemType.OutOfListView.Equals(mouseOverType))
            {
                // A right-click reported over the tree, the list view itself or outside the list
                // produces no menu. Every other mouse-over type continues to the selection-based
                // choice below.
                ContextMenu = null;
                return;
            }



            // An empty or null selection picks the unselected variant of the menu, and a selection
            // of one or more items picks the item variant. The else-if repeats the null test, so
            // together the two branches cover every case.
            if (Status.SelectedFileListItems == null || Status.SelectedFileListItems.Count == 0)
            {
                executeUnselectContextMenu(parentNode);
            }
            else if (Status.SelectedFileListItems != null && Status.SelectedFileListItems.Count > 0)
            {
                executeSelectContextMenu(parentNode);
            }

        }

        /// <summary>
        /// Parent folder kinds are tested before roots. EntranceFolder and ScanRoute parents give
        /// no menu; then recycle bins, working folders and checkout folders each map to their own
        /// unselected menu. Only when none of these match is the logical root consulted, and after
        /// it the plain root.
        /// </summary>
        private void executeUnselectContextMenu(CDtTreeItemViewModel i_parentNode)
        {
            //イメージングサービスダイアログ専用
            if (DtViewItemInfoType.EntranceFolder.Equals(i_parentNode.ViewItem.ViewItemInfoType)
                || DtViewItemInfoType.ScanRoute.Equals(i_parentNode.ViewItem.ViewItemInfoType))
            {
                ContextMenu = null;
            }
            else if (DtViewItemInfoType.RecycleBin.Equals(i_parentNode.ViewItem.ViewItemInfoType))
            {
                // setContextMenu still clears ContextMenu if the chosen menu is null or has no
                // items, so each of these dedicated menus appears only when it has entries.
                setContextMenu(this.ContextMenuViewModel.FLVRecycleBinUnselectContextMenu);
            }
            else if (DtViewItemInfoType.CategoryRecycleBin.Equals(i_parentNode.ViewItem.ViewItemInfoType))
            {
                setContextMenu(this.ContextMenuViewModel.FLVCategoryRecycleBinUnselectContextMenu);
            }
            else if (DtViewItemInfoType.WorkingFolder.Equals(i_parentNode.ViewItem.ViewItemInfoType))
            {
                setContextMenu(this.ContextMenuViewModel.FLVWorkingFolderUnselectContextMenu);
            }
            else if (DtViewItemInfoType.CheckoutFolder.Equals(i_parentNode.ViewItem.ViewItemInfoType))
            {
                setContextMenu(this.ContextMenuViewModel.FLVCheckoutFolderUnselectContextMenu);
            }
            else if (i_parentNode.LogicalRootNode != null)
            {
                // Under an EntranceFolder logical root, only a FaxJobFolder parent gets a menu;
                // any other folder there gets none. Under any other logical root, the general
                // unselected menu is used.
                if (DtViewItemInfoType.EntranceFolder.Equals(i_parentNode.LogicalRootNode.ViewItem.ViewItemInfoType))
                {
                    if (DtViewItemInfoType.FaxJobFolder.Equals(i_parentNode.ViewItem.ViewItemInfoType))
                    {
                        setContextMenu(this.ContextMenuViewModel.FLVFaxUnselectContextMenu);
                    }
                    else
                    {
                        ContextMenu = null;
                    }
                }
                else
                {
                    setContextMenu(this.ContextMenuViewModel.FLVUnselectContextMenu);
                }
            }
            else if(i_parentNode.LogicalRootNode == null)
            {
                // Without a logical root, a site menu is offered only when the plain root is a
                // PersonalFolder or a Mailbox. A missing root gives no menu. Any other root kind
                // is logged as an error with the parent's type and also gives no menu.
                if(i_parentNode.RootNode == null)
                {
                    ContextMenu = null;
                }
                else if (DtViewItemInfoType.PersonalFolder.Equals(i_parentNode.RootNode.ViewItem.ViewItemInfoType)
                     || DtViewItemInfoType.Mailbox.Equals(i_parentNode.RootNode.ViewItem.ViewItemInfoType))
                {
                    setContextMenu(this.ContextMenuViewModel.FLVSiteUnselectContextMenu);
                }
                else
                {
                    CDtDefines.Logger.LogError(
                        "FLVUnselectContextMenu ParentNode=[{0}]",
                        i_parentNode.ViewItem.ViewItemInfoType);
                    ContextMenu = null;
                }
            }
        }

        /// <summary>
        /// Unlike the unselected path, EntranceFolder and ScanRoute parents are not rejected up
        /// front; they fall through to the root-based branches below.
        /// </summary>
        private void executeSelectContextMenu(CDtTreeItemViewModel i_parentNode)
        {
            if (DtViewItemInfoType.RecycleBin.Equals(i_parentNode.ViewItem.ViewItemInfoType))
            {
                setContextMenu(ContextMenuViewModel.FLVRecycleBinItemContextMenu);
            }
            else if (DtViewItemInfoType.CategoryRecycleBin.Equals(i_parentNode.ViewItem.ViewItemInfoType))
            {
                setContextMenu(ContextMenuViewModel.FLVCategoryRecycleBinItemContextMenu);
            }
            else if (DtViewItemInfoType.WorkingFolder.Equals(i_parentNode.ViewItem.ViewItemInfoType))
            {
                setContextMenu(ContextMenuViewModel.FLVWorkingFolderFileContextMenu);
            }
            else if (DtViewItemInfoType.CheckoutFolder.Equals(i_parentNode.ViewItem.ViewItemInfoType))
            {
                // The selection is scanned in order, and the first item that is either a
                // NetworkFolderFile or a CheckoutFolderFile decides the menu; later items are not
                // looked at. Example: [CheckoutFolderFile, NetworkFolderFile] stops at the first
                // element and picks the network-direct menu. A selection with neither kind keeps
                // None and picks the home-file menu.
                DtViewItemInfoType viewItemInfoType = DtViewItemInfoType.None;

                //下位に直接ネットワークファイルが存在するか
                foreach (IDtViewItemInfo item in Status.SelectedFileListItems)
                {
                    if (item.ViewItemInfoType == DtViewItemInfoType.NetworkFolderFile)
                    {
                        viewItemInfoType = DtViewItemInfoType.NetworkFolderFile;
                        break;
                    }
                    else if (item.ViewItemInfoType == DtViewItemInfoType.CheckoutFolderFile)
                    {
                        viewItemInfoType = DtViewItemInfoType.CheckoutFolderFile;
                        break;
                    }
                }

                // NetworkFolderFile gives FLVCheckoutFolderFileContextMenu, None gives
                // FLVCheckoutFolderHomeFileContextMenu, and CheckoutFolderFile gives
                // FLVCheckoutFolderNetworkDirectFileContextMenu. The inner test in the last branch
                // always holds, since only those three values can reach this point.
                if (viewItemInfoType == DtViewItemInfoType.NetworkFolderFile)
                {
                    //ネットワークファイルが下位に直接存在する場合のメニュー
                    setContextMenu(ContextMenuViewModel.FLVCheckoutFolderFileContextMenu);
                }
                else if (viewItemInfoType == DtViewItemInfoType.None)
                {
                    //下位に直接存在するネットワークファイルが存在しない
                    setContextMenu(ContextMenuViewModel.FLVCheckoutFolderHomeFileContextMenu);
                }
                else
                {
                    if (viewItemInfoType == DtViewItemInfoType.CheckoutFolderFile)
                    {
                        setContextMenu(ContextMenuViewModel.FLVCheckoutFolderNetworkDirectFileContextMenu);
                    }
                }
            }
            //イメージングサービスダイアログ専用
            else if (i_parentNode.LogicalRootNode != null)
            {
                // With items selected, an EntranceFolder logical root still allows only
                // FaxJobFolder parents, which get the fax item menu. Other logical roots defer to
                // setSelectedContextMenu, which looks at the kinds of item selected.
                if (DtViewItemInfoType.EntranceFolder.Equals(i_parentNode.LogicalRootNode.ViewItem.ViewItemInfoType))
                {
                    if (DtViewItemInfoType.FaxJobFolder.Equals(i_parentNode.ViewItem.ViewItemInfoType))
                    {
                        setContextMenu(ContextMenuViewModel.FLVFaxItemContextMenu);
                    }
                    else
                    {
                        ContextMenu = null;
                    }
                }
                else
                {
                    setSelectedContextMenu();
                }
            }
            else if(i_parentNode.LogicalRootNode == null)
            {
                // The same root rules as the unselected path, using the item variant of the site
                // menu. The error log here also records how many items were selected.
                if(i_parentNode.RootNode == null)
                {
                    ContextMenu = null;
                }
                else if (DtViewItemInfoType.PersonalFolder.Equals(i_parentNode.RootNode.ViewItem.ViewItemInfoType)
                     || DtViewItemInfoType.Mailbox.Equals(i_parentNode.RootNode.ViewItem.ViewItemInfoType))
                {
                    setContextMenu(ContextMenuViewModel.FLVSiteItemContextMenu);
                }
                else
                {
                    CDtDefines.Logger.LogError(
                        "FLVContextMenu ParentNode=[{0}] SelectedFileListItems.Count=[{1}]",
                        i_parentNode.ViewItem.ViewItemInfoType,
                        Status.SelectedFileListItems.Count);
                    ContextMenu = null;
                }
            }

        }

        /// <summary>
        /// Search browsers always get the column menu. MainBrowser browsers get it only when the parent
        /// folder is one of the listed types. Every other browser type, and a FileList without a
        /// parent node, get none.
        /// </summary>
        private void setColumnContextMenu()
        {
            if (this.OwnerViewModel.Type.Equals(DtBrowserType.Search))
            {
                setContextMenu(ContextMenuViewModel.FLVColumnContextMenu);
            }
            else if (this.OwnerViewModel.Type.Equals(DtBrowserType.MainBrowser))
            {
                if (Status.FileListData.ParentNode == null)
                {
                    // The parent's kind cannot be read without a parent node, so a MainBrowser in
                    // that state shows no header menu.
                    ContextMenu = null;
                }
                //イメージングサービスダイアログ専用
                else
                if (DtViewItemInfoType.MailCollectionFolder.Equals(Status.FileListData.ParentNode.ViewItem.ViewItemInfoType)
                    || DtViewItemInfoType.QuickAccess.Equals(Status.FileListData.ParentNode.ViewItem.ViewItemInfoType)
                    || DtViewItemInfoType.FaxJobFolder.Equals(Status.FileListData.ParentNode.ViewItem.ViewItemInfoType)
                    || DtViewItemInfoType.CAWorkFolder.Equals(Status.FileListData.ParentNode.ViewItem.ViewItemInfoType)
                    || DtViewItemInfoType.CACheckoutFolder.Equals(Status.FileListData.ParentNode.ViewItem.ViewItemInfoType)
                    || DtViewItemInfoType.CompleteBoxFolder.Equals(Status.FileListData.ParentNode.ViewItem.ViewItemInfoType)
                    || DtViewItemInfoType.LogErrorFileFolder.Equals(Status.FileListData.ParentNode.ViewItem.ViewItemInfoType))
                {
                    setContextMenu(ContextMenuViewModel.FLVColumnContextMenu);
                }
                else
                {
                    ContextMenu = null;
                }
            }
            else
            {
                ContextMenu = null;
            }
        }

        private void setSelectedContextMenu()
        {
            // Counts the selection by kind, then picks one menu. File, ShortcutFile and
            // ShortcutFolder all count as files. Kinds outside the four tested are not counted at
            // all.
            int fileCountValue = 0;
            int folderCountValue = 0;
            int recycleBinFileCountValue = 0;
            int checkoutFolderCountValue = 0;

            for (int i = 0; i < Status.SelectedFileListItems.Count; i++)
            {
                IDtViewItemInfo itemInfo = Status.SelectedFileListItems[i];
                if (DtFileType.File.Equals(itemInfo.ViewItemType)
                    || DtFileType.ShortcutFile.Equals(itemInfo.ViewItemType)
                    || DtFileType.ShortcutFolder.Equals(itemInfo.ViewItemType))
                {
                    fileCountValue++;
                }
                else if (DtFileType.Folder.Equals(itemInfo.ViewItemType))
                {
                    folderCountValue++;
                }
                else if (DtFileType.RecycleBinItem.Equals(itemInfo.ViewItemType))
                {
                    recycleBinFileCountValue++;
                }
                else if (DtFileType.CheckoutFolder.Equals(itemInfo.ViewItemType))
                {
                    checkoutFolderCountValue++;
                }
            }

            // Priority runs recycle bin items first, then checkout folders, then files and
            // folders. Recycle bin items get their menu only when no files or folders are mixed
            // in, and a checkout folder anywhere in the selection gives no menu. Example: two
            // files and one folder reach the mixed menu; one folder alone reaches the folder menu;
            // a selection of only uncounted kinds has zero folders and reaches the file menu.
            if (recycleBinFileCountValue != 0)
            {
                if (fileCountValue == 0 && folderCountValue == 0)
                {
                    setContextMenu(this.ContextMenuViewModel.FLVRecycleBinContextMenu);
                }
                else
                {
                    ContextMenu = null;
                }
            }
            else if (checkoutFolderCountValue != 0)
            {
                ContextMenu = null;
            }
            else if (folderCountValue == 0)
            {
                setContextMenu(ContextMenuViewModel.FLVFileContextMenu);
            }
            else if (fileCountValue == 0)
            {
                setContextMenu(ContextMenuViewModel.FLVFolderContextMenu);
            }
            else
            {
                setContextMenu(ContextMenuViewModel.FLVMixContextMenu);
            }
        }

        private void setContextMenu(ContextMenu i_contextMenu)
        {
            // A menu is applied only when it exists and has at least one item. A null menu, or one
            // with no items, clears ContextMenu instead, so no empty menu is published.
            // Reassigning the instance already held is skipped, which avoids the setter's
            // unconditional notification.
            if (i_contextMenu != null && i_contextMenu.Items != null && i_contextMenu.Items.Count > 0)
            {
                if (!object.Equals(ContextMenu, i_contextMenu))
                {
                    ContextMenu = i_contextMenu;
                }
            }
            else
            {
                ContextMenu = null;
            }
        }

        /// <summary>
        /// Paste, Cut, Copy and Duplicate are pure relays: Execute and CanExecute forward the same
        /// DtCommandId with the parameter unchanged. Whether each command is enabled is therefore
        /// decided by the CommandPublisher, not by this class.
        /// </summary>
        private ICommand m_pasteCommand = null;
        public ICommand PasteCommand
        {
            get
            {
                if (m_pasteCommand == null)
                {
                    m_pasteCommand = new CDtRelayCommand(
                        new Action<object>(executePaste),
                        new Predicate<object>(canExecutePaste));
                }
                return m_pasteCommand;
            }
        }

        private void executePaste(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.Paste, param);
        }

        private bool canExecutePaste(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.Paste, param);
        }

        private ICommand m_cutCommand = null;
        public ICommand CutCommand
        {
            get
            {
                if (m_cutCommand == null)
                {
                    m_cutCommand = new CDtRelayCommand(
                        new Action<object>(executeCut),
                        new Predicate<object>(canExecuteCut));
                }
                return m_cutCommand;
            }
        }

        private void executeCut(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.Cut, param);
        }

        private bool canExecuteCut(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.Cut, param);
        }

        private ICommand m_copyCommand = null;
        public ICommand CopyCommand
        {
            get
            {
                if (m_copyCommand == null)
                {
                    m_copyCommand = new CDtRelayCommand(
                        new Action<object>(executeCopy),
                        new Predicate<object>(canExecuteCopy));
                }
                return m_copyCommand;
            }
        }

        private void executeCopy(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.Copy, param);
        }

        private bool canExecuteCopy(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.Copy, param);
        }

        private ICommand m_duplicateCommand = null;
        public ICommand DuplicateCommand
        {
            get
            {
                if (m_duplicateCommand == null)
                {
                    m_duplicateCommand =
                        new CDtRelayCommand(new Action<object>(executeDuplicate),
                        new Predicate<object>(canExecuteDuplicate));
                }
                return m_duplicateCommand;
            }
        }

        private void executeDuplicate(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.Duplicate, param);
        }

        private bool canExecuteDuplicate(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.Duplicate, param);
        }

        #region メニューバーコマンド
        /// <summary>
        /// The menu bar commands in this region relay to the publisher without their parameter.
        /// Execute and CanExecute are both called with the command id alone, so whatever the menu
        /// binding supplies is discarded.
        /// </summary>
        private ICommand m_detailedIndicationSetCommand = null;

        /// <summary>
        /// 列設定表示コマンド
        /// </summary>
        public ICommand DetailedIndicationSetCommand
        {
            get
            {
                if (m_detailedIndicationSetCommand == null)
                {
                    m_detailedIndicationSetCommand =
                        new CDtRelayCommand(new Action<object>(executeDetailedIndicationSetCommand),
                                            new Predicate<object>(canExecuteDetailedIndicationSetCommand));
                }
                return m_detailedIndicationSetCommand;
            }
        }

        private void executeDetailedIndicationSetCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DisplayColumnSettingDialog);
        }

        private bool canExecuteDetailedIndicationSetCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DisplayColumnSettingDialog);
        }

        private ICommand m_sortNameCommand = null;

        /// <summary>
        /// 名前ソートコマンド
        /// </summary>
        public ICommand SortNameCommand
        {
            get
            {
                if (m_sortNameCommand == null)
                {
                    m_sortNameCommand =
                        new CDtRelayCommand(new Action<object>(executeSortNameCommand),
                                            new Predicate<object>(canExecuteSortNameCommand));
                }
                return m_sortNameCommand;
            }
        }

        private void executeSortNameCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.SortByFileName);
        }

        private bool canExecuteSortNameCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.SortByFileName);
        }

        private ICommand m_sortModifiedCommand = null;

        /// <summary>
        /// 更新日時ソートコマンド
        /// </summary>
        public ICommand SortModifiedCommand
        {
            get
            {
                if (m_sortModifiedCommand == null)
                {
                    m_sortModifiedCommand =
                        new CDtRelayCommand(new Action<object>(executeSortModifiedCommand),
                                            new Predicate<object>(canExecuteSortModifiedCommand));
                }
                return m_sortModifiedCommand;
            }
        }

        private void executeSortModifiedCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.SortByUpdateDateTime);
        }

        private bool canExecuteSortModifiedCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.SortByUpdateDateTime);
        }

        private ICommand m_sortFileTypeCommand = null;

        /// <summary>
        /// ファイルの種類ソートコマンド
        /// </summary>
        public ICommand SortFileTypeCommand
        {
            get
            {
                if (m_sortFileTypeCommand == null)
                {
                    m_sortFileTypeCommand =
                        new CDtRelayCommand(new Action<object>(executeSortFileTypeCommand),
                                            new Predicate<object>(canExecuteSortFileTypeCommand));
                }
                return m_sortFileTypeCommand;
            }
        }

        private void executeSortFileTypeCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.SortByFileType);
        }

        private bool canExecuteSortFileTypeCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.SortByFileType);
        }

        private ICommand m_sortFileSizeCommand = null;

        /// <summary>
        /// ファイルサイズソートコマンド
        /// </summary>
        public ICommand SortFileSizeCommand
        {
            get
            {
                if (m_sortFileSizeCommand == null)
                {
                    m_sortFileSizeCommand =
                        new CDtRelayCommand(new Action<object>(executeSortFileSizeCommand),
                                            new Predicate<object>(canExecuteSortFileSizeCommand));
                }
                return m_sortFileSizeCommand;
            }
        }

        private void executeSortFileSizeCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.SortByFileSize);
        }

        private bool canExecuteSortFileSizeCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.SortByFileSize);
        }

        private ICommand m_sortAscendCommand = null;

        /// <summary>
        /// 昇順コマンド
        /// </summary>
        public ICommand SortAscendCommand
        {
            get
            {
                if (m_sortAscendCommand == null)
                {
                    m_sortAscendCommand =
                        new CDtRelayCommand(new Action<object>(executeSortAscendCommand),
                                            new Predicate<object>(canExecuteSortAscendCommand));
                }
                return m_sortAscendCommand;
            }
        }

        private void executeSortAscendCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.SortByAscending);
            // After the publisher changes the order, IsAscend is announced on the column
            // configuration so that bindings on it reread the value. The descending command raises
            // the same notification.
            Status.FileListData.ColumnConfig.UpdatePropertyNotify("IsAscend");
        }

        private bool canExecuteSortAscendCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.SortByAscending);
        }

        private ICommand m_sortDescendCommand = null;

        /// <summary>
        /// 降順コマンド
        /// </summary>
        public ICommand SortDescendCommand
        {
            get
            {
                if (m_sortDescendCommand == null)
                {
                    m_sortDescendCommand =
                        new CDtRelayCommand(new Action<object>(executeSortDescendCommand),
                                            new Predicate<object>(canExecuteSortDescendCommand));
                }
                return m_sortDescendCommand;
            }
        }

        private void executeSortDescendCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.SortByDescending);
            Status.FileListData.ColumnConfig.UpdatePropertyNotify("IsAscend");
        }

        private bool canExecuteSortDescendCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.SortByDescending);
        }

        private ICommand m_thumbnailLargeCommand = null;

        /// <summary>
        /// 大アイコンコマンド
        /// </summary>
        public ICommand ThumbnailLargeCommand
        {
            get
            {
                if (m_thumbnailLargeCommand == null)
                {
                    m_thumbnailLargeCommand =
                        new CDtRelayCommand(new Action<object>(executeThumbnailLargeCommand),
                                            new Predicate<object>(canExecuteThumbnailLargeCommand));
                }
                return m_thumbnailLargeCommand;
            }
        }

        private void executeThumbnailLargeCommand(object param)
        {
            //同じ場合は何もしない
            if (DtFileListType.ThumbnailLarge.Equals(
                    OwnerViewModel.Status.FileListData.FileListType))
            {
                // Choosing the view already in use sends nothing. The CanExecute side does not
                // look at the current type, so the item stays enabled and simply does nothing when
                // chosen again; the middle, small and list commands behave the same way.
                return;
            }

            OwnerViewModel.CommandPublisher.Execute(DtCommandId.ChangeLargeIcons);
        }

        private bool canExecuteThumbnailLargeCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.ChangeLargeIcons);
        }

        private ICommand m_thumbnailMiddleCommand = null;

        /// <summary>
        /// 中アイコンコマンド
        /// </summary>
        public ICommand ThumbnailMiddleCommand
        {
            get
            {
                if (m_thumbnailMiddleCommand == null)
                {
                    m_thumbnailMiddleCommand =
                        new CDtRelayCommand(new Action<object>(executeThumbnailMiddleCommand),
                                            new Predicate<object>(canExecuteThumbnailMiddleCommand));
                }
                return m_thumbnailMiddleCommand;
            }
        }

        private void executeThumbnailMiddleCommand(object param)
        {
            //同じ場合は何もしない
            if (DtFileListType.ThumbnailMiddle.Equals(
                    OwnerViewModel.Status.FileListData.FileListType))
            {
                return;
            }

            OwnerViewModel.CommandPublisher.Execute(DtCommandId.ChangeMiddleIcons);
        }

        private bool canExecuteThumbnailMiddleCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.ChangeMiddleIcons);
        }

        private ICommand m_thumbnailSmallCommand = null;

        /// <summary>
        /// 小アイコンコマンド
        /// </summary>
        public ICommand ThumbnailSmallCommand
        {
            get
            {
                if (m_thumbnailSmallCommand == null)
                {
                    m_thumbnailSmallCommand =
                        new CDtRelayCommand(new Action<object>(executeThumbnailSmallCommand),
                                            new Predicate<object>(canExecuteThumbnailSmallCommand));
                }
                return m_thumbnailSmallCommand;
            }
        }

        private void executeThumbnailSmallCommand(object param)
        {
            //同じ場合は何もしない
            if (DtFileListType.ThumbnailSmall.Equals(
                    OwnerViewModel.Status.FileListData.FileListType))
            {
                return;
            }

            OwnerViewModel.CommandPublisher.Execute(DtCommandId.ChangeSmallIcons);
        }

        private bool canExecuteThumbnailSmallCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.ChangeSmallIcons);
        }

        private ICommand m_listShowCommand = null;

        /// <summary>
        /// 一覧表示コマンド
        /// </summary>
        public ICommand ListShowCommand
        {
            get
            {
                if (m_listShowCommand == null)
                {
                    m_listShowCommand =
                        new CDtRelayCommand(new Action<object>(executeListShowCommand),
                                            new Predicate<object>(canExecuteListShowCommand));
                }
                return m_listShowCommand;
            }
        }

        private void executeListShowCommand(object param)
        {
            //同じ場合は何もしない
            if (DtFileListType.List.Equals(OwnerViewModel.Status.FileListData.FileListType))
            {
                return;
            }

            OwnerViewModel.CommandPublisher.Execute(DtCommandId.ChangeList);
        }

        private bool canExecuteListShowCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.ChangeList);
        }

        private ICommand m_fileListTypeChangeCommand = null;

        /// <summary>
        /// ファイルリスト表示形式変更コマンド
        /// </summary>
        public ICommand FileListTypeChangeCommand
        {
            get
            {
                if (m_fileListTypeChangeCommand == null)
                {
                    m_fileListTypeChangeCommand =
                        new CDtRelayCommand(new Action<object>(executeFileListTypeChangeCommand),
                                            new Predicate<object>(canExecuteFileListTypeChangeCommand));
                }
                return m_fileListTypeChangeCommand;
            }
        }

        private void executeFileListTypeChangeCommand(object param)
        {
            // Moves the view one step around the cycle: ThumbnailLarge to middle, middle to small,
            // small to List, and List back to large icons. A FileListType outside these four sends
            // nothing. Example: from ThumbnailSmall the command sends ChangeList.
            if (DtFileListType.ThumbnailLarge.Equals(OwnerViewModel.Status.FileListData.FileListType))
            {
                OwnerViewModel.CommandPublisher.Execute(DtCommandId.ChangeMiddleIcons);
            }
            else if (DtFileListType.ThumbnailMiddle.Equals(OwnerViewModel.Status.FileListData.FileListType))
            {
                OwnerViewModel.CommandPublisher.Execute(DtCommandId.ChangeSmallIcons);
            }
            else if (DtFileListType.ThumbnailSmall.Equals(OwnerViewModel.Status.FileListData.FileListType))
            {
                OwnerViewModel.CommandPublisher.Execute(DtCommandId.ChangeList);
            }
            else if (DtFileListType.List.Equals(OwnerViewModel.Status.FileListData.FileListType))
            {
                OwnerViewModel.CommandPublisher.Execute(DtCommandId.ChangeLargeIcons);
            }
        }

        private bool canExecuteFileListTypeChangeCommand(object param)
        {
            // Asks the publisher about exactly the command the execute side would send for the
            // current type, so enabling follows the next step of the cycle. An unrecognised type
            // leaves retValue false.
            bool retValue = false;

            if (DtFileListType.ThumbnailLarge.Equals(OwnerViewModel.Status.FileListData.FileListType))
            {
                retValue = OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.ChangeMiddleIcons);
            }
            else if (DtFileListType.ThumbnailMiddle.Equals(OwnerViewModel.Status.FileListData.FileListType))
            {
                retValue = OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.ChangeSmallIcons);
            }
            else if (DtFileListType.ThumbnailSmall.Equals(OwnerViewModel.Status.FileListData.FileListType))
            {
                retValue = OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.ChangeList);
            }
            else if (DtFileListType.List.Equals(OwnerViewModel.Status.FileListData.FileListType))
            {
                retValue = OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.ChangeLargeIcons);
            }

            return retValue;
        }
        #endregion

        private ICommand m_executeItemCommand = null;

        /// <summary>
        /// アイテム実行コマンド
        /// </summary>
        public ICommand ExecuteItemCommand
        {
            get
            {
                if (m_executeItemCommand == null)
                {
                    m_executeItemCommand =
                        new CDtRelayCommand(new Action<object>(executeItem), new Predicate<object>(canExecuteItem));
                }
                return m_executeItemCommand;
            }
        }

        private void executeItem(object param)
        {
            // The bound ExecuteItemCommand uses trigger Menu. Double click and Enter call the
            // two-argument overload with their own triggers.
            this.executeItem(param, DtOpenTriggerType.Menu);
        }

        /// <summary>
        /// Only the first element of param decides the branch, but the whole param is still
        /// forwarded to OpenLocalFile. In MainBrowser and Search browsers, a fax item opens the fax
        /// details dialog (sent without param) and anything else goes to OpenLocalFile. In
        /// CommonDialogOpen and CommonDialogSave browsers, Enter acts only while IsFocusedMirror
        /// is set, and DoubleClick always acts. With trigger Menu, those two browser types do nothing.
        /// </summary>
        private void executeItem(object param, DtOpenTriggerType i_openTriggerType)
        {
            // viewItemInfo stays null when param is not an IList, is empty, or has a first element
            // that is not an IDtViewItemInfo. That null is still handed to CheckFaxItem and to the
            // Enter branch below.
            IList items = param as IList;
            IDtViewItemInfo viewItemInfo = null;

            if (items != null && items.Count > 0)
            {
                viewItemInfo = items[0] as IDtViewItemInfo;
            }

            if (this.OwnerViewModel.Type.Equals(DtBrowserType.MainBrowser)
                || this.OwnerViewModel.Type.Equals(DtBrowserType.Search))
            {
                // The fax check looks only at the first item. When it succeeds, the remaining
                // items and the trigger type are not sent.
                if (CDtUIViewModelUtility.CheckFaxItem(viewItemInfo))
                {
                    //FAX帳票表示コマンド
                    this.OwnerViewModel.CommandPublisher.Execute(
                        DtCommandId.DisplayFaxDetailsDialog);
                }
                else
                {
                    //ローカルファイルを開くコマンド
                    this.OwnerViewModel.CommandPublisher.Execute(
                        DtCommandId.OpenLocalFile, param, i_openTriggerType);
                }
            }
            else if (this.OwnerViewModel.Type.Equals(DtBrowserType.CommonDialogOpen)
                     || this.OwnerViewModel.Type.Equals(DtBrowserType.CommonDialogSave))
            {
                //キーボードのケース
                if (i_openTriggerType == DtOpenTriggerType.Enter)
                {
                    // For Enter in the dialog browsers, nothing happens while IsFocusedMirror is
                    // clear. When it is set, a null first item or a File goes to the owner's
                    // ExecuteItemCommand with that single item rather than the list. Any other
                    // kind goes to OpenLocalFile with the whole param and the Enter trigger.
                    if (IsFocusedMirror)
                    {
                        //ミラーで実行可能な項目は新規ブラウザ起動以外
                        if (viewItemInfo == null || viewItemInfo.ViewItemType.Equals(DtFileType.File))
                        {
                            //ローカルファイルを開くコマンド
                            this.OwnerViewModel.ExecuteItemCommand.Execute(viewItemInfo);
                        }
                        else
                        {
                            //ローカルファイルを開くコマンド
                            this.OwnerViewModel.CommandPublisher.Execute(
                                DtCommandId.OpenLocalFile, param, i_openTriggerType);
                        }
                    }
                }
                //マウスのケース
                else if (i_openTriggerType == DtOpenTriggerType.DoubleClick)
                {
                    // This branch expects a non-empty list whose first element is an
                    // IDtViewItemInfo; canExecuteDoubleClickCommand requires the list to be
                    // non-empty before enabling the command. Files go to the owner's
                    // ExecuteItemCommand as a single item, and other kinds go to OpenLocalFile
                    // with the whole list.
                    if (viewItemInfo.ViewItemType.Equals(DtFileType.File))
                    {
                        //ローカルファイルを開くコマンド
                        this.OwnerViewModel.ExecuteItemCommand.Execute(viewItemInfo);
                    }
                    else
                    {
                        //ローカルファイルを開くコマンド
                        this.OwnerViewModel.CommandPublisher.Execute(
                            DtCommandId.OpenLocalFile, param, i_openTriggerType);
                    }
                }
            }
        }

        private bool canExecuteItem(object param)
        {
            // The bound ExecuteItemCommand is judged with trigger Menu, matching its execute side.
            return this.canExecuteItem(param, DtOpenTriggerType.Menu);
        }

        /// <summary>
        /// With trigger Menu, MainBrowser and Search browsers ask the publisher about the same command
        /// executeItem would run. With Mouse or KeyDown they only need a first element that is an
        /// IDtViewItemInfo. Upload browser types defer to the owner's ExecuteItemCommand.CanExecute
        /// with the full param, whatever the trigger. Any other browser type returns false.
        /// </summary>
        private bool canExecuteItem(object param, DtOpenTriggerType i_openTriggerType)
        {
            IList items = param as IList;
            IDtViewItemInfo viewItemInfo = null;

            if (items != null && items.Count > 0)
            {
                viewItemInfo = items[0] as IDtViewItemInfo;
            }

            if (this.OwnerViewModel.Type.Equals(DtBrowserType.MainBrowser)
                || this.OwnerViewModel.Type.Equals(DtBrowserType.Search))
            {
                if (i_openTriggerType == DtOpenTriggerType.Menu)
                {
                    if (CDtUIViewModelUtility.CheckFaxItem(viewItemInfo))
                    {
                        //FAX帳票表示コマンド
                        return this.OwnerViewModel.CommandPublisher.CanExecute(
                            DtCommandId.DisplayFaxDetailsDialog);
                    }
                    else
                    {
                        //ローカルファイルを開くコマンド
                        return this.OwnerViewModel.CommandPublisher.CanExecute(
                            DtCommandId.OpenLocalFile, param, i_openTriggerType);
                    }
                }
                else
                {
                    // canExecuteEnterKeyDown reaches this branch with trigger Enter. For non-Menu
                    // triggers the publisher is not consulted.
                    if (viewItemInfo != null)
                    {
                        return true;
                    }
                }
            }
            else if (this.OwnerViewModel.Type.Equals(DtBrowserType.CommonDialogOpen)
                     || this.OwnerViewModel.Type.Equals(DtBrowserType.CommonDialogSave))
            {
                //ダブルクリックのケース
                return this.OwnerViewModel.ExecuteItemCommand.CanExecute(param);
            }

            return false;
        }

        private ICommand m_doubleClickCommand = null;

        /// <summary>
        /// DoubleClickコマンド
        /// </summary>
        public ICommand DoubleClickCommand
        {
            get
            {
                if (m_doubleClickCommand == null)
                {
                    m_doubleClickCommand =
                        new CDtRelayCommand(new Action<object>(executeDoubleClick), new Predicate<object>(canExecuteDoubleClickCommand));
                }
                return m_doubleClickCommand;
            }
        }

        private void executeDoubleClick(object param)
        {
            // param is an object array: element 0 is the item list and element 1 is the mouse
            // event arguments. canExecuteDoubleClickCommand accepts only an array, and this method
            // reads both elements directly.
            object[] args = param as object[];
            IList items = args[0] as IList;

            MouseEventArgs e = args[1] as MouseEventArgs;

            if (e == null)
            {
                // Without MouseEventArgs in the second element, nothing is opened.
                return;
            }

            //左クリックが押されているか？
            if (e.LeftButton.Equals(MouseButtonState.Released))
            {
                //右クリックが押されているか(右クリックでダブルクリックを実行される)？
                if (e.RightButton.Equals(MouseButtonState.Pressed))
                {
                    // A double click is accepted unless the left button is released while the
                    // right button is pressed. Example: with the left button pressed, the item
                    // opens; with both buttons released, it also opens; with the left released and
                    // the right pressed, the call returns here.
                    return;
                }
            }

            // Only the item list is passed on, not the whole array, so executeItem sees the same
            // IList shape that ExecuteItemCommand receives.
            this.executeItem(items, DtOpenTriggerType.DoubleClick);
        }

        /// <summary>
        /// A missing or empty item list disables the command before the browser type is examined.
        /// MainBrowser and Search browsers need only a first IDtViewItemInfo. Upload browser types ask
        /// whichever command executeItem would call for that item's type, with trigger Mouse.
        /// </summary>
        private bool canExecuteDoubleClickCommand(object param)
        {
            object[] args = param as object[];
            if (args == null)
            {
                return false;
            }
            IList items = args[0] as IList;
            IDtViewItemInfo viewItemInfo = null;

            if (items != null && items.Count > 0)
            {
                viewItemInfo = items[0] as IDtViewItemInfo;
            }
            else
            {
                return false;
            }

            if (this.OwnerViewModel.Type.Equals(DtBrowserType.MainBrowser)
                || this.OwnerViewModel.Type.Equals(DtBrowserType.Search))
            {
                if (viewItemInfo != null)
                {
                    // For MainBrowser and Search, only the type of the first element matters and
                    // the publisher is not asked.
                    return true;
                }
            }
            else if (this.OwnerViewModel.Type.Equals(DtBrowserType.CommonDialogOpen)
                     || this.OwnerViewModel.Type.Equals(DtBrowserType.CommonDialogSave))
            {
                // The owner's ExecuteItemCommand is asked here with the whole list, while
                // executeItem's double-click branch executes it with the first item alone.
                if (viewItemInfo.ViewItemType.Equals(DtFileType.File))
                {
                    //ローカルファイルを開くコマンド
                    return this.OwnerViewModel.ExecuteItemCommand.CanExecute(items);
                }
                else
                {
                    //ローカルファイルを開くコマンド
                    return this.OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.OpenLocalFile, items, DtOpenTriggerType.DoubleClick);
                }
            }

            // Other browser types, and a first element that is not an IDtViewItemInfo in
            // MainBrowser or Search, disable double click.
            return false;
        }

        private ICommand m_enterKeyDownCommand = null;

        /// <summary>
        /// EnterKeyDownコマンド
        /// </summary>
        public ICommand EnterKeyDownCommand
        {
            get
            {
                if (m_enterKeyDownCommand == null)
                {
                    m_enterKeyDownCommand =
                        new CDtRelayCommand(new Action<object>(executeEnterKeyDown), new Predicate<object>(canExecuteEnterKeyDown));
                }
                return m_enterKeyDownCommand;
            }
        }

        private void executeEnterKeyDown(object param)
        {
            // Enter goes through the shared executeItem overload with trigger Enter, so in the
            // dialog browsers it acts only while IsFocusedMirror is set. canExecuteEnterKeyDown
            // applies the matching Enter rules.
            this.executeItem(param, DtOpenTriggerType.Enter);
        }

        private bool canExecuteEnterKeyDown(object param)
        {
            return this.canExecuteItem(param, DtOpenTriggerType.Enter);
        }

        /// <summary>
        /// The open, file-location, shortcut, folder, folder-colour and delete commands follow the
        /// same relay pattern as the clipboard commands. Only LocationOfFileOpen drops the
        /// parameter; OpenBinder additionally has a local guard.
        /// </summary>
        private ICommand m_openReadonlyCommand = null;

        /// <summary>
        /// 参照で開くコマンド
        /// </summary>
        public ICommand OpenReadonlyCommand
        {
            get
            {
                if (m_openReadonlyCommand == null)
                {
                    m_openReadonlyCommand =
                        new CDtRelayCommand(new Action<object>(executeOpenReadonly),
                                            new Predicate<object>(canExecuteOpenReadonly));
                }
                return m_openReadonlyCommand;
            }
        }

        private void executeOpenReadonly(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.OpenReadonly, param);
        }

        private bool canExecuteOpenReadonly(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.OpenReadonly, param);
        }

        private ICommand m_openPdfApplicationCommand = null;

        /// <summary>
        /// PDFアプリケーションで開くコマンド
        /// </summary>
        public ICommand OpenPdfApplicationCommand
        {
            get
            {
                if (m_openPdfApplicationCommand == null)
                {
                    m_openPdfApplicationCommand =
                        new CDtRelayCommand(new Action<object>(executeOpenPdfApplication),
                                            new Predicate<object>(canExecuteOpenPdfApplication));
                }
                return m_openPdfApplicationCommand;
            }
        }

        private void executeOpenPdfApplication(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.OpenPdfApplication, param);
        }

        private bool canExecuteOpenPdfApplication(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.OpenPdfApplication, param);
        }

        private ICommand m_openBinderCommand = null;

        /// <summary>
        /// バインダで開くコマンド
        /// </summary>
        public ICommand OpenBinderCommand
        {
            get
            {
                if (m_openBinderCommand == null)
                {
                    m_openBinderCommand =
                        new CDtRelayCommand(new Action<object>(executeOpenBinder),
                                            new Predicate<object>(canExecuteOpenBinder));
                }
                return m_openBinderCommand;
            }
        }

        private void executeOpenBinder(object param)
        {
            try
            {
                // m_isEnableOpenBinder is false for exactly as long as the publisher call runs, so
                // any CanExecute query raised while OpenBinder is still running reports the
                // command as disabled. The finally block restores the flag even if the call
                // throws.
                m_isEnableOpenBinder = false;
                this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.OpenBinder, param);
            }
            finally
            {
                m_isEnableOpenBinder = true;
            }
        }

        private bool canExecuteOpenBinder(object param)
        {
            // The local flag is checked before the publisher, so during an OpenBinder call the
            // publisher is not asked at all.
            if (!m_isEnableOpenBinder)
            {
                return false;
            }
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.OpenBinder, param);
        }

        private ICommand m_openAnnotationCommand = null;
        /// <summary>
        /// アノテーションで開くコマンド
        /// </summary>
        public ICommand OpenAnnotationCommand
        {
            get
            {
                if (m_openAnnotationCommand == null)
                {
                    m_openAnnotationCommand =
                     new CDtRelayCommand(new Action<object>(executeOpenAnnotation),
                        new Predicate<object>(canExecuteOpenAnnotation));
                }
                return m_openAnnotationCommand;
            }
        }

        private void executeOpenAnnotation(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.OpenAnnotation, param);
        }

        private bool canExecuteOpenAnnotation(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.OpenAnnotation, param);
        }

        private ICommand m_locationOfFileOpenCommand = null;

        /// <summary>
        /// ファイルの場所を開くコマンド
        /// </summary>
        public ICommand LocationOfFileOpenCommand
        {
            get
            {
                if (m_locationOfFileOpenCommand == null)
                {
                    m_locationOfFileOpenCommand =
                        new CDtRelayCommand(new Action<object>(executeLocationOfFileOpenCommand),
                                            new Predicate<object>(canExecuteLocationOfFileOpenCommand));
                }
                return m_locationOfFileOpenCommand;
            }
        }

        private void executeLocationOfFileOpenCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.LocationOfFileOpen);
        }

        private bool canExecuteLocationOfFileOpenCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.LocationOfFileOpen);
        }

        private ICommand m_shortcutCreateCommand = null;

        /// <summary>
        /// ショートカット作成コマンド
        /// </summary>
        public ICommand ShortcutCreateCommand
        {
            get
            {
                if (m_shortcutCreateCommand == null)
                {
                    m_shortcutCreateCommand =
                        new CDtRelayCommand(new Action<object>(executeShortcutCreate),
                                            new Predicate<object>(canExecuteShortcutCreate));
                }
                return m_shortcutCreateCommand;
            }
        }

        private void executeShortcutCreate(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.ShortcutCreate, param);
        }

        private bool canExecuteShortcutCreate(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.ShortcutCreate, param);
        }

        private ICommand m_folderCreateCommand = null;

        /// <summary>
        /// フォルダ作成コマンド
        /// </summary>
        public ICommand FolderCreateCommand
        {
            get
            {
                if (m_folderCreateCommand == null)
                {
                    m_folderCreateCommand =
                        new CDtRelayCommand(new Action<object>(executeFolderCreate),
                                            new Predicate<object>(canExecuteFolderCreate));
                }
                return m_folderCreateCommand;
            }
        }

        private void executeFolderCreate(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.FolderCreate, param);
        }

        private bool canExecuteFolderCreate(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.FolderCreate, param);
        }

        private ICommand m_folderColorChangeCommand = null;

        /// <summary>
        /// フォルダの背景色変更コマンド
        /// </summary>
        public ICommand FolderColorChangeCommand
        {
            get
            {
                if (m_folderColorChangeCommand == null)
                {
                    m_folderColorChangeCommand =
                        new CDtRelayCommand(new Action<object>(executeFolderColorChange),
                                            new Predicate<object>(canExecuteFolderColorChange));
                }
                return m_folderColorChangeCommand;
            }
        }

        private void executeFolderColorChange(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.FolderBackgroundColorChange, param);
        }

        private bool canExecuteFolderColorChange(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.FolderBackgroundColorChange, param);
        }

        private ICommand m_itemDeleteCommand = null;

        /// <summary>
        /// 削除コマンド
        /// </summary>
        public ICommand ItemDeleteCommand
        {
            get
            {
                if (m_itemDeleteCommand == null)
                {
                    m_itemDeleteCommand =
                        new CDtRelayCommand(new Action<object>(executeItemDelete),
                                            new Predicate<object>(canExecuteItemDelete));
                }
                return m_itemDeleteCommand;
            }
        }

        private void executeItemDelete(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.Delete, param);
        }

        private bool canExecuteItemDelete(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.Delete, param);
        }

        /// <summary>
        /// From here to the circular comment command, the relays pass no parameter, so whatever the
        /// binding supplies is discarded.
        /// </summary>
        private ICommand m_folderMonitorCommand = null;

        /// <summary>
        /// FAXフォルダ監視コマンド
        /// </summary>
        public ICommand FolderMonitorCommand
        {
            get
            {
                if (m_folderMonitorCommand == null)
                {
                    m_folderMonitorCommand =
                        new CDtRelayCommand(new Action<object>(executeFolderMonitorCommand),
                                            new Predicate<object>(canExecuteFolderMonitorCommand));
                }
                return m_folderMonitorCommand;
            }
        }

        private void executeFolderMonitorCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.FolderMonitorWithEmphasis);
        }

        private bool canExecuteFolderMonitorCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.FolderMonitorWithEmphasis);
        }

        private ICommand m_folderAutoExecutionCommand = null;

        /// <summary>
        /// フォルダ自動実行コマンド
        /// </summary>
        public ICommand FolderAutoExecutionCommand
        {
            get
            {
                if (m_folderAutoExecutionCommand == null)
                {
                    m_folderAutoExecutionCommand =
                        new CDtRelayCommand(new Action<object>(executeFolderAutoExecutionCommand),
                                            new Predicate<object>(canExecuteFolderAutoExecutionCommand));
                }
                return m_folderAutoExecutionCommand;
            }
        }

        private void executeFolderAutoExecutionCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.AutoExecution);
        }

        private bool canExecuteFolderAutoExecutionCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.AutoExecution);
        }

        private ICommand m_folderSuspendAutoExecutionCommand = null;

        /// <summary>
        /// フォルダ自動操作停止コマンド
        /// </summary>
        public ICommand FolderSuspendAutoExecutionCommand
        {
            get
            {
                if (m_folderSuspendAutoExecutionCommand == null)
                {
                    m_folderSuspendAutoExecutionCommand =
                        new CDtRelayCommand(new Action<object>(executeSuspendFolderAutoExecutionCommand),
                                            new Predicate<object>(canExecuteSuspendFolderAutoExecutionCommand));
                }
                return m_folderSuspendAutoExecutionCommand;
            }
        }

        private void executeSuspendFolderAutoExecutionCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.StopAutoExecution);
        }

        private bool canExecuteSuspendFolderAutoExecutionCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.StopAutoExecution);
        }

        private ICommand m_itemExportCommand = null;

        /// <summary>
        /// ファイル保存コマンド
        /// </summary>
        public ICommand ItemExportCommand
        {
            get
            {
                if (m_itemExportCommand == null)
                {
                    m_itemExportCommand =
                        new CDtRelayCommand(new Action<object>(executeItemExportCommand),
                                            new Predicate<object>(canExecuteItemExportCommand));
                }
                return m_itemExportCommand;
            }
        }

        private void executeItemExportCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.Export);
        }

        private bool canExecuteItemExportCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.Export);
        }

        private ICommand m_itemPrintCommand = null;

        /// <summary>
        /// ファイル印刷コマンド
        /// </summary>
        public ICommand ItemPrintCommand
        {
            get
            {
                if (m_itemPrintCommand == null)
                {
                    m_itemPrintCommand =
                        new CDtRelayCommand(new Action<object>(executeItemPrintCommand),
                                            new Predicate<object>(canExecuteItemPrintCommand));
                }
                return m_itemPrintCommand;
            }
        }

        private void executeItemPrintCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.Print);
        }

        private bool canExecuteItemPrintCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.Print);
        }

        private ICommand m_circularCommentEditCommand = null;

        /// <summary>
        /// 回覧コメントを編集するコマンド
        /// </summary>
        public ICommand CircularCommentEditCommand
        {
            get
            {
                if (m_circularCommentEditCommand == null)
                {
                    m_circularCommentEditCommand =
                        new CDtRelayCommand(new Action<object>(executeCircularCommentEditCommand),
                                            new Predicate<object>(canExecuteCircularCommentEditCommand));
                }
                return m_circularCommentEditCommand;
            }
        }

        private void executeCircularCommentEditCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.CircularCommentEdit);
        }

        private bool canExecuteCircularCommentEditCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.CircularCommentEdit);
        }

        /// <summary>
        /// Both rename commands pass the binding's parameter to the publisher unchanged.
        /// </summary>
        private ICommand m_renameStartCommand = null;

        /// <summary>
        /// IDtViewItemInfo名称変更開始コマンド
        /// </summary>
        public ICommand RenameStartCommand
        {
            get
            {
                if (m_renameStartCommand == null)
                {
                    m_renameStartCommand =
                        new CDtRelayCommand(new Action<object>(renameStart),
                                            new Predicate<object>(canRenameStart));
                }
                return m_renameStartCommand;
            }
        }

        private void renameStart(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.RenameStart, param);
        }

        private bool canRenameStart(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.RenameStart, param);
        }

        private ICommand m_renameCommand = null;

        /// <summary>
        /// IDtViewItemInfo名称変更コマンド
        /// </summary>
        public ICommand RenameCommand
        {
            get
            {
                if (m_renameCommand == null)
                {
                    m_renameCommand =
                        new CDtRelayCommand(new Action<object>(rename),
                                            new Predicate<object>(canRename));
                }
                return m_renameCommand;
            }
        }

        private void rename(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.Rename, param);
        }

        private bool canRename(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.Rename, param);
        }

        #region メモ周りのコマンド

        private ICommand m_memoButtonCommand = null;
        /// <summary>
        /// メモ編集用コマンド
        /// </summary>
        public ICommand MemoButtonCommand
        {
            get
            {
                if (m_memoButtonCommand == null)
                {
                    m_memoButtonCommand =
                        new CDtRelayCommand(new Action<object>(memoButton),
                                            new Predicate<object>(canMemoButton));
                }
                return m_memoButtonCommand;
            }
        }

        /// <summary>
        /// While a memo is already being edited, the button does nothing, so the text being edited
        /// is not replaced. Otherwise it sends MemoEdit with the binding's parameter. canMemoButton
        /// always returns true, so the button stays enabled even when it would do nothing.
        /// </summary>
        private void memoButton(object param)
        {
            //文字列を入力中でない場合は編集中文字列を新しいものに変える
            if (!Status.IsEditMemo)
            {
                //メモがないかどうかの判定はここでやるべきだと判断
                OwnerViewModel.CommandPublisher.Execute(DtCommandId.MemoEdit, param);
            }
        }

        private bool canMemoButton(object param)
        {
            return true;
        }

        private ICommand m_memoEditCommand = null;

        /// <summary>
        /// メモ編集用コマンド
        /// </summary>
        public ICommand MemoEditCommand
        {
            get
            {
                if (m_memoEditCommand == null)
                {
                    m_memoEditCommand =
                        new CDtRelayCommand(new Action<object>(executeMemoEdit),
                                            new Predicate<object>(canExecuteMemoEdit));
                }
                return m_memoEditCommand;
            }
        }

        private void executeMemoEdit(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.MemoEdit, param);
        }

        private bool canExecuteMemoEdit(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.MemoEdit, param);
        }

        private ICommand m_memoDeleteCommand = null;
        /// <summary>
        /// メモ入力用コマンド
        /// </summary>
        public ICommand MemoDeleteCommand
        {
            get
            {
                if (m_memoDeleteCommand == null)
                {
                    m_memoDeleteCommand =
                        new CDtRelayCommand(new Action<object>(executeMemoDelete),
                                            new Predicate<object>(canExecuteMemoDelete));
                }
                return m_memoDeleteCommand;
            }
        }

        private void executeMemoDelete(object param)
        {
            // This command sends MemoUpdate, the same id that previewMouseLeftButtonDown sends
            // with a CDtMemoArgs; here the binding's parameter is passed through unchanged.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.MemoUpdate, param);
        }

        private bool canExecuteMemoDelete(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.MemoUpdate, param);
        }
        #endregion

        #region ボタンエリアのコマンド

        /// <summary>
        /// The two emphasis commands send no parameter; the recycle bin commands below pass theirs
        /// through.
        /// </summary>
        private ICommand m_filesSetEmphasisCommand = null;

        /// <summary>
        /// 選択項目に強調表示を設定するコマンド
        /// </summary>
        public ICommand FilesSetEmphasisCommand
        {
            get
            {
                if (m_filesSetEmphasisCommand == null)
                {
                    m_filesSetEmphasisCommand =
                        new CDtRelayCommand(new Action<object>(executeFilesSetEmphasisCommand),
                                            new Predicate<object>(canExecuteFilesSetEmphasisCommand));
                }
                return m_filesSetEmphasisCommand;
            }
        }

        private void executeFilesSetEmphasisCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.EmphasisSelectedFiles);
        }

        private bool canExecuteFilesSetEmphasisCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.EmphasisSelectedFiles);
        }

        private ICommand m_filesCancelEmphasisCommand = null;

        /// <summary>
        /// 選択項目に強調表示を解除するコマンド
        /// </summary>
        public ICommand FilesCancelEmphasisCommand
        {
            get
            {
                if (m_filesCancelEmphasisCommand == null)
                {
                    m_filesCancelEmphasisCommand =
                        new CDtRelayCommand(new Action<object>(executeFilesCancelEmphasisCommand),
                                            new Predicate<object>(canExecuteFilesCancelEmphasisCommand));
                }
                return m_filesCancelEmphasisCommand;
            }
        }

        private void executeFilesCancelEmphasisCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.CancelEmphasisSelectedFiles);
        }

        private bool canExecuteFilesCancelEmphasisCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.CancelEmphasisSelectedFiles);
        }

        private ICommand m_recycleBinEmptyCommand = null;

        /// <summary>
        /// ゴミ箱を空にするコマンド
        /// </summary>
        public ICommand RecycleBinEmptyCommand
        {
            get
            {
                if (m_recycleBinEmptyCommand == null)
                {
                    m_recycleBinEmptyCommand =
                        new CDtRelayCommand(new Action<object>(executeRecycleBinEmptyCommand),
                                            new Predicate<object>(canExecuteRecycleBinEmptyCommand));
                }
                return m_recycleBinEmptyCommand;
            }
        }

        private void executeRecycleBinEmptyCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.EmptyingRecycleBin, param);
        }

        private bool canExecuteRecycleBinEmptyCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.EmptyingRecycleBin, param);
        }


        private ICommand m_recycleBinItemPutBackCommand = null;

        /// <summary>
        /// 戻すコマンド
        /// </summary>
        public ICommand RecycleBinItemPutBackCommand
        {
            get
            {
                if (m_recycleBinItemPutBackCommand == null)
                {
                    m_recycleBinItemPutBackCommand =
                        new CDtRelayCommand(new Action<object>(executeRecycleBinItemPutBackCommand),
                                            new Predicate<object>(canExecuteRecycleBinItemPutBackCommand));
                }
                return m_recycleBinItemPutBackCommand;
            }
        }

        private void executeRecycleBinItemPutBackCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.RevertFiles, param);
        }

        private bool canExecuteRecycleBinItemPutBackCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.RevertFiles, param);
        }


        private ICommand m_recycleBinFilterCommand = null;

        /// <summary>
        /// ゴミ箱フィルタコマンド
        /// </summary>
        public ICommand RecycleBinFilterCommand
        {
            get
            {
                if (m_recycleBinFilterCommand == null)
                {
                    m_recycleBinFilterCommand =
                        new CDtRelayCommand(new Action<object>(executeRecycleBinFilterCommand),
                                            new Predicate<object>(canExecuteRecycleBinFilterCommand));
                }
                return m_recycleBinFilterCommand;
            }
        }

        private void executeRecycleBinFilterCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.RecycleBinFilter, param);
        }

        private bool canExecuteRecycleBinFilterCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.RecycleBinFilter, param);
        }


        /// <summary>
        /// Every PDF command in this region sends its id without the parameter, for both Execute
        /// and CanExecute.
        /// </summary>
        private ICommand m_pdfDivideCommand = null;
        /// <summary>
        /// PDF選択ページ分割コマンド
        /// </summary>
        public ICommand PdfDivideCommand
        {
            get
            {
                if (m_pdfDivideCommand == null)
                {
                    m_pdfDivideCommand =
                        new CDtRelayCommand(new Action<object>(executePdfDivideCommand),
                                            new Predicate<object>(canExecutePdfDivideCommand));
                }
                return m_pdfDivideCommand;
            }
        }

        private void executePdfDivideCommand(object param)
        {
            this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.PDFPageDivide);
        }

        private bool canExecutePdfDivideCommand(object param)
        {
            return this.OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.PDFPageDivide);
        }


        /// <summary>
        /// PDF 1ページ毎に分割コマンド
        /// </summary>
        private ICommand m_pdfOnePageDivideCommand = null;
        public ICommand PdfOnePageDivideCommand
        {
            get
            {
                if (m_pdfOnePageDivideCommand == null)
                {
                    m_pdfOnePageDivideCommand =
                        new CDtRelayCommand(new Action<object>(executePdfOnePageDivideCommand),
                                            new Predicate<object>(canExecutePdfOnePageDivideCommand));
                }
                return m_pdfOnePageDivideCommand;
            }
        }

        private void executePdfOnePageDivideCommand(object param)
        {
            this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.PdfOnePageDivide);
        }

        private bool canExecutePdfOnePageDivideCommand(object param)
        {
            return this.OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.PdfOnePageDivide);
        }


        /// <summary>
        /// PDF 逆順に結合
        /// </summary>
        private ICommand m_pdfReversalCommand = null;
        public ICommand PdfReversalCommand
        {
            get
            {
                if (m_pdfReversalCommand == null)
                {
                    m_pdfReversalCommand =
                        new CDtRelayCommand(new Action<object>(executePdfReversalCommand),
                                            new Predicate<object>(canExecutePdfReversalCommand));
                }
                return m_pdfReversalCommand;
            }
        }

        private void executePdfReversalCommand(object param)
        {
            this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.PDFReversalConvert);
        }

        private bool canExecutePdfReversalCommand(object param)
        {
            return this.OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.PDFReversalConvert);
        }


        /// <summary>
        /// PDF 変換を実行コマンド
        /// </summary>
        private ICommand m_pdfConvertCommand = null;
        public ICommand PdfConvertCommand
        {
            get
            {
                if (m_pdfConvertCommand == null)
                {
                    m_pdfConvertCommand =
                        new CDtRelayCommand(new Action<object>(executePdfConvertCommand),
                                            new Predicate<object>(canExecutePdfConvertCommand));
                }
                return m_pdfConvertCommand;
            }
        }

        private void executePdfConvertCommand(object param)
        {
            this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.PdfConvert);
        }


        private bool canExecutePdfConvertCommand(object param)
        {
            return this.OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.PdfConvert);
        }


        /// <summary>
        /// PDF 1つに結合を実行コマンド
        /// </summary>
        private ICommand m_pdfConvertToOneCommand = null;
        public ICommand PdfConvertToOneCommand
        {
            get
            {
                if (m_pdfConvertToOneCommand == null)
                {
                    m_pdfConvertToOneCommand =
                        new CDtRelayCommand(new Action<object>(executePdfConvertToOneCommand),
                                            new Predicate<object>(canExecutePdfConvertToOneCommand));
                }
                return m_pdfConvertToOneCommand;
            }
        }

        private void executePdfConvertToOneCommand(object param)
        {
            this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.PdfConvertToOne);
        }

        private bool canExecutePdfConvertToOneCommand(object param)
        {
            return this.OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.PdfConvertToOne);
        }


        /// <summary>
        /// PDF 変換するを表示コマンド
        /// </summary>
        private ICommand m_pdfConvertSetDetailsCommand = null;
        public ICommand PdfConvertSetDetailsCommand
        {
            get
            {
                if (m_pdfConvertSetDetailsCommand == null)
                {
                    m_pdfConvertSetDetailsCommand =
                        new CDtRelayCommand(new Action<object>(executePdfConvertSetDetailsCommand),
                                            new Predicate<object>(canExecutePdfConvertSetDetailsCommand));
                }
                return m_pdfConvertSetDetailsCommand;
            }
        }

        private void executePdfConvertSetDetailsCommand(object param)
        {
            this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.DisplayPDFConvertSetDialog);
        }


        private bool canExecutePdfConvertSetDetailsCommand(object param)
        {
            return this.OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DisplayPDFConvertSetDialog);
        }

        #endregion

        #region チェックアウトフォルダ用のコマンド
        /// <summary>
        /// The checkout, check-in, upload, version list, emptying and fax commands in this region
        /// all pass the binding's parameter through unchanged.
        /// </summary>
        private ICommand m_fileCheckoutCommand = null;

        /// <summary>
        /// ファイルチェックアウト処理への連携
        /// </summary>
        public ICommand FileCheckoutCommand
        {
            get
            {
                if (m_fileCheckoutCommand == null)
                {
                    m_fileCheckoutCommand =
                        new CDtRelayCommand(new Action<object>(executeFileCheckoutCommand),
                                            new Predicate<object>(canExecuteFileCheckoutCommand));
                }
                return m_fileCheckoutCommand;
            }
        }

        private void executeFileCheckoutCommand(object param)
        {
            this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.FileCheckout, param);
        }

        private bool canExecuteFileCheckoutCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.FileCheckout, param);
        }

        private ICommand m_fileCheckoutCancelCommand = null;

        /// <summary>
        /// ファイルチェックアウト取り消し処理への連携
        /// </summary>
        public ICommand FileCheckoutCancelCommand
        {
            get
            {
                if (m_fileCheckoutCancelCommand == null)
                {
                    m_fileCheckoutCancelCommand =
                        new CDtRelayCommand(new Action<object>(executeFileCheckoutCancelCommand),
                                            new Predicate<object>(canExecuteFileCheckoutCancelCommand));
                }
                return m_fileCheckoutCancelCommand;
            }
        }

        private void executeFileCheckoutCancelCommand(object param)
        {
            this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.FileCheckoutCancel, param);
        }

        private bool canExecuteFileCheckoutCancelCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.FileCheckoutCancel, param);
        }

        private ICommand m_fileCheckinCommand = null;

        /// <summary>
        /// ファイルチェックイン処理への連携
        /// </summary>
        public ICommand FileCheckinCommand
        {
            get
            {
                if (m_fileCheckinCommand == null)
                {
                    m_fileCheckinCommand =
                        new CDtRelayCommand(new Action<object>(executeFileCheckinCommand),
                                            new Predicate<object>(canExecuteFileCheckinCommand));
                }
                return m_fileCheckinCommand;
            }
        }

        private void executeFileCheckinCommand(object param)
        {
            this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.FileCheckin, param);
        }

        private bool canExecuteFileCheckinCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.FileCheckin, param);
        }

        private ICommand m_fileUploadCommand = null;

        /// <summary>
        /// ファイルアップロード処理への連携
        /// </summary>
        public ICommand FileUploadCommand
        {
            get
            {
                if (m_fileUploadCommand == null)
                {
                    m_fileUploadCommand =
                        new CDtRelayCommand(new Action<object>(executeFileUploadCommand),
                                            new Predicate<object>(canExecuteFileUploadCommand));
                }
                return m_fileUploadCommand;
            }
        }

        private void executeFileUploadCommand(object param)
        {
            this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.FileUpload, param);
        }

        private bool canExecuteFileUploadCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.FileUpload, param);
        }

        private ICommand m_fileVersionListShowCommand = null;

        /// <summary>
        /// ファイルのバージョン一覧表示コマンド
        /// </summary>
        public ICommand FileVersionListShowCommand
        {
            get
            {
                if (m_fileVersionListShowCommand == null)
                {
                    m_fileVersionListShowCommand =
                        new CDtRelayCommand(new Action<object>(executeFileVersionListShowCommand),
                                            new Predicate<object>(canExecuteFileVersionListShowCommand));
                }
                return m_fileVersionListShowCommand;
            }
        }

        private void executeFileVersionListShowCommand(object param)
        {
            this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.DisplayVersionListDialog, param);
        }

        private bool canExecuteFileVersionListShowCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DisplayVersionListDialog, param);
        }

        private ICommand m_checkOutFolderEmptyCommand = null;

        /// <summary>
        /// チェックアウトフォルダを空にする
        /// </summary>
        public ICommand CheckOutFolderEmptyCommand
        {
            get
            {
                if (m_checkOutFolderEmptyCommand == null)
                {
                    m_checkOutFolderEmptyCommand =
                        new CDtRelayCommand(new Action<object>(executeCheckOutFolderEmptyCommand),
                                            new Predicate<object>(canExecuteCheckOutFolderEmptyCommand));
                }
                return m_checkOutFolderEmptyCommand;
            }
        }

        private void executeCheckOutFolderEmptyCommand(object param)
        {
            this.OwnerViewModel.CommandPublisher.Execute(
                                DtCommandId.EmptyingCheckoutFolder, param);
        }

        private bool canExecuteCheckOutFolderEmptyCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(
                                DtCommandId.EmptyingCheckoutFolder, param);
        }

        private ICommand m_faxResendCommand = null;

        /// <summary>
        /// 再送信コマンド
        /// </summary>
        public ICommand FaxResendCommand
        {
            get
            {
                if (m_faxResendCommand == null)
                {
                    m_faxResendCommand =
                        new CDtRelayCommand(new Action<object>(executeFaxResendCommand),
                                            new Predicate<object>(canExecuteFaxResendCommand));
                }
                return m_faxResendCommand;
            }
        }

        private void executeFaxResendCommand(object param)
        {
            this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.FaxResend, param);
        }

        private bool canExecuteFaxResendCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.FaxResend, param);
        }

        private ICommand m_faxRecipientListCommand = null;

        /// <summary>
        /// FAX送信先コマンド
        /// </summary>
        public ICommand FaxRecipientListCommand
        {
            get
            {
                if (m_faxRecipientListCommand == null)
                {
                    m_faxRecipientListCommand =
                        new CDtRelayCommand(new Action<object>(executeFaxRecipientListCommand),
                                            new Predicate<object>(canExecuteFaxRecipientListCommand));
                }
                return m_faxRecipientListCommand;
            }
        }

        private void executeFaxRecipientListCommand(object param)
        {
            // Sends the same DisplayFaxDetailsDialog id that executeItem sends for a fax item, but
            // here with the parameter attached.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DisplayFaxDetailsDialog, param);
        }

        private bool canExecuteFaxRecipientListCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DisplayFaxDetailsDialog, param);
        }

        #endregion
        #endregion
        #endregion

        #region IDisposable メンバ

        /// <summary>
        /// ディスポーザブル インターフェースで定義されたタスク（管理されていないリソースの解放、解
        /// 放、予約、またはリセットに関連付けられているタスクなど）を実行します。
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) performs the cleanup, and SuppressFinalize follows so that the runtime
            // skips finalization for this object.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region パブリック デストラクタ

        /// <summary>
        /// デストラクタ
        /// </summary>
        internal void Dispose(bool i_disposing)
        {
            // With i_disposing false, nothing is released. With true, the Status subscription made
            // in the constructor is removed first, so no further Status change reaches this
            // instance. Then the menu view model is disposed, and ContextMenu is set to null,
            // which calls NotifyPropertyChanged once more.
            if (i_disposing)
            {
                Status.PropertyChanged -= commonStatusPropertyChangedEventHandler;

                if (m_contextMenuViewModel != null)
                {
                    m_contextMenuViewModel.Dispose();
                }

                ContextMenu = null;
            }
        }

        #endregion

        #region プライベート メソッド

        /// <summary>
        /// Commonオブジェクトのメンバー変更通知ハンドラ
        /// </summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">変更通知イベント引数</param>
        private void commonStatusPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            //明示的なコンテナ生成
            if (e.PropertyName.Equals("PushContainerForItems"))
            {
                //表示範囲内でプッシュするため、一度現在表示中の近傍も含めてアイテム情報をすべて押し込めておく
                foreach (IDtViewItemInfo itemInfo in this.VisibleItems)
                {
                    // Only PushContainerForItems is handled. Each visible item is passed to
                    // prepareContainerForItem as itself and so sent to AddThumbnailList; an empty
                    // VisibleItems sends nothing. The list is enumerated directly, so it must not
                    // change while this loop runs.
                    prepareContainerForItem(itemInfo);
                }
            }
        }

        #endregion
    }
}
