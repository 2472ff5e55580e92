/*
 * Keeps the shared UI state of one browser window and exposes it as bindable properties: the
 * current pane, the navigation tabs with their selected tree node or list item, the file list and
 * its selection, address text and histories, icon collections, and the preview, property and
 * search state. Most collections are created on first read, so bindings never receive null.
 * Selecting a tab or tree node spreads to other state: for some browser types it updates
 * FileListData.ParentNode, it raises change events for the dependent file-list or list properties,
 * and it can leave search mode. Tree and list lookups fall back from the selected tab to the
 * previous tab, then to the first tab of the matching kind, so tree properties still answer while
 * a list tab is selected, and the reverse.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// Setters report changes through NotifyPropertyChanged with the property name as a string
    /// literal, so renaming a property means changing its literal too, or bound views stop
    /// updating.
    /// </summary>
    public class CDtCommonStatusViewModel : CDtViewModelBase, IDisposable
    {
        private DtPaneType m_currentPane;
        private Collection<DtCommandId> m_invalidCommandIds;
        /// <summary>
        /// Local drag flag; IsDoingDragDrop ORs it with the shared drag-drop manager's own flag.
        /// </summary>
        private bool m_isDoingDragDrop;
        /// <summary>
        /// Fetched from CDtDragDropManager.GetInstance on the first read of IsDoingDragDrop and
        /// cached afterwards.
        /// </summary>
        private CDtDragDropManager m_ddManager;
        private ObservableCollection<string> m_modalTabIds;
        private ObservableCollection<string> m_contextTabIds;
        private string m_currentAddress;
        private ObservableCollection<string> m_addressInputHistories;
        private ObservableCollection<CDtAddressHistoryViewModel> m_addressHistories;
        /// <summary>
        /// Set by the constructor and never changed; it decides whether tree selection drives
        /// FileListData.ParentNode and FileListItems.
        /// </summary>
        private DtBrowserType m_browserType = DtBrowserType.MainBrowser;
        private ObservableCollection<CDtNavigationData> m_navigationTabs;
        private CDtNavigationData m_selectedNavigationTab;
        /// <summary>
        /// Last tab that was replaced by a different one; the tree and list lookups use it as their
        /// second choice.
        /// </summary>
        private CDtNavigationData m_beforeSelectedNavigationTab;
        /// <summary>
        /// Becomes true only when the SelectedNavigationNode setter itself has to force IsSelected
        /// on a node.
        /// </summary>
        private bool m_isSelectedNavigationNodeChanged;
        private CDtFileListData m_fileListData;
        private Collection<IDtViewItemInfo> m_selectedFileListItems;
        /// <summary>
        /// Returned by FileListItems for browser types outside its list, or when no selected or
        /// parent node is available.
        /// </summary>
        private ObservableCollection<IDtViewItemInfo> m_fileListItems;
        private bool m_isEditMemo;
        private CDtPreviewItemViewModel m_previewItemViewModel;
        private bool m_isEditPreview;
        private bool m_isModifiedPreview;
        private bool m_isEditProperty;
        private CDtPropertyPaneData m_propertyPaneData;
        private CDtObservableCollectionEx<CDtOutputIconViewModel> m_oIcons;
        private IList<CDtIconContextInfo> m_outputContextList;
        private CDtObservableCollectionEx<CDtOutputIconViewModel> m_workIcons;
        private ObservableCollection<CDtInputIconViewModel> m_iIcons;
        private string m_userName;
        private CDtSearchViewModel m_searchViewModel;
        /// <summary>
        /// Both crawl values keep these starting values until a setter assigns new ones.
        /// </summary>
        private int m_searchCrawlCount = -1;
        private DateTime m_searchCrawlTime = DateTime.MinValue;
        private bool m_isSearching;
        private bool m_isSearchMode;
        private bool m_disposed;

        /// <summary>
        /// No other field is filled here; everything else starts at its default or is created on
        /// first access.
        /// </summary>
        public CDtCommonStatusViewModel(DtBrowserType i_browserType)
        {
            m_browserType = i_browserType;
        }

        public DtPaneType CurrentPane
        {
            get
            {
                return m_currentPane;
            }
            // Change events fire only for a new value, but the search-mode reset below runs on
            // every set; assigning OutputPropertyPane twice still sets IsSearchMode to false both
            // times.
            set {
                if (m_currentPane != value)
                {
                    m_currentPane = value;
                    NotifyPropertyChanged("CurrentPane");
                }

                if (m_currentPane == DtPaneType.InputPropertyPane
                    || m_currentPane == DtPaneType.OutputPropertyPane
                    || m_currentPane == DtPaneType.WorkPropertyPane)
                {
                    IsSearchMode = false;
                }
            }
        }

        public Collection<DtCommandId> InvalidCommandIds
        {
            get
            {
                if (m_invalidCommandIds == null)
                {
                    m_invalidCommandIds = new Collection<DtCommandId>();
                }

                return m_invalidCommandIds;
            }
        }

        public bool IsDoingDragDrop
        {
            get
            {
                if (m_ddManager == null)
                {
                    m_ddManager = CDtDragDropManager.GetInstance();
                }

                // True if either the local flag or the shared manager reports a drag, so clearing
                // the local flag does not end a drag the manager still tracks.
                return (m_isDoingDragDrop || m_ddManager.IsDoingDragDrop);
            }

            // Raises no change event, so bindings do not see this flag change.
            set
            {
                m_isDoingDragDrop = value;
            }
        }

        /// <summary>
        /// Checks three sources in turn and returns the first that is in edit mode: the single
        /// selected file-list item, the selected tree node's ViewItem, then the selected navigation
        /// list item. An item that is not IDtRenameInfo, or whose CanRename is false, counts as not
        /// renaming.
        /// </summary>
        public bool IsRenaming
        {
            get {
                bool isRenaming = false;

                // 入力情報ペイン
                if (this.SelectedFileListItems.Count == 1)
                {
                    // Only a selection of exactly one item is checked; with two selected items
                    // this source is skipped.
                    IDtRenameInfo item = this.SelectedFileListItems[0] as IDtRenameInfo;
                    if (item != null && item.CanRename)
                    {
                        isRenaming = item.IsEditMode;
                    }
                }

                if (isRenaming)
                {
                    return isRenaming;
                }

                // 各種ビューツリー
                if (this.SelectedNavigationNode != null)
                {
                    // SelectedNavigationNode may come from a fallback tree tab even while a list
                    // tab is selected.
                    IDtRenameInfo item = this.SelectedNavigationNode.ViewItem as IDtRenameInfo;
                    if (item != null && item.CanRename)
                    {
                        isRenaming = item.IsEditMode;
                    }
                }

                if (isRenaming)
                {
                    return isRenaming;
                }

                // スタッカービュー
                if (this.SelectedNavigationListItem != null)
                {
                    IDtRenameInfo item = this.SelectedNavigationListItem as IDtRenameInfo;
                    if (item != null && item.CanRename)
                    {
                        isRenaming = item.IsEditMode;
                    }
                }

                return isRenaming;
            }
        }

        public ObservableCollection<string> ModalTabIds
        {
            get
            {
                if (m_modalTabIds == null)
                {
                    m_modalTabIds = new ObservableCollection<string>();
                }

                return m_modalTabIds;
            }
        }

        public ObservableCollection<string> ContextTabIds
        {
            get
            {
                if (m_contextTabIds == null)
                {
                    m_contextTabIds = new ObservableCollection<string>();
                }

                return m_contextTabIds;
            }
        }

        /// <summary>
        /// Never returns null: a null field is turned into an empty string on first read.
        /// </summary>
        public string CurrentAddress
        {
            get
            {
                if (m_currentAddress == null)
                {
                    m_currentAddress = string.Empty;
                }

                return m_currentAddress;
            }
            set {
                // Switching between null and empty string is ignored without an event; any other
                // assignment, including the same text again, stores the value and notifies.
                if (string.IsNullOrEmpty(m_currentAddress) && string.IsNullOrEmpty(value))
                {
                    return;
                }

                m_currentAddress = value;
                NotifyPropertyChanged("CurrentAddress");
            }
        }

        public ObservableCollection<string> AddressInputHistories
        {
            get
            {
                if (m_addressInputHistories == null)
                {
                    m_addressInputHistories = new ObservableCollection<string>();
                }

                return m_addressInputHistories;
            }
        }

        public ObservableCollection<CDtAddressHistoryViewModel> AddressHistories
        {
            get
            {
                if (m_addressHistories == null)
                {
                    m_addressHistories = new ObservableCollection<CDtAddressHistoryViewModel>();
                }

                return m_addressHistories;
            }
        }

        // ×ボタンクリック後は IsChecked が全て false になることに注意
        public CDtAddressHistoryViewModel CheckedAddressHistory
        {
            get
            {
                // Returns null when no entry is checked, for example after the close button has
                // cleared every flag.
                return this.AddressHistories.FirstOrDefault(x => x.IsChecked);
            }
            set
            {
                // Makes value the only checked entry by Equals; assigning null, or an object not
                // in the list, unchecks all of them.
                foreach (CDtAddressHistoryViewModel history in this.AddressHistories)
                {
                    history.IsChecked = history.Equals(value);
                }
            }
        }

        public ObservableCollection<CDtNavigationData> NavigationTabs
        {
            get
            {
                if (m_navigationTabs == null)
                {
                    m_navigationTabs = new ObservableCollection<CDtNavigationData>();
                }

                return m_navigationTabs;
            }
        }

        public CDtNavigationData SelectedNavigationTab
        {
            get
            {
                return m_selectedNavigationTab;
            }
            set {
                if (m_selectedNavigationTab != null)
                {
                    // Assigning an equal tab returns at once: no events, and the previous tab is
                    // kept.
                    if (m_selectedNavigationTab.Equals(value))
                    {
                        return;
                    }

                    // The previous tab is recorded only when a non-null tab is replaced by a
                    // different one.
                    m_beforeSelectedNavigationTab = m_selectedNavigationTab;
                }
                
                m_selectedNavigationTab = value;

                // ノードを移動したときに履歴の先頭のファイルが移動したら履歴が消えないような処理
                if (DtBrowserType.MainBrowser.Equals(m_browserType) || DtBrowserType.JobManagement.Equals(m_browserType)
                    || DtBrowserType.FolderBrowserFileSelect.Equals(m_browserType) || DtBrowserType.FaxLibraryBrowser.Equals(m_browserType)
                    || DtBrowserType.Help.Equals(m_browserType))
                {
                    // SelectedNavigationNode is read after the new tab is stored, so for a list
                    // tab it resolves through the fallbacks to the previous or first tree tab.
                    this.FileListData.ParentNode = this.SelectedNavigationNode;
                }

                NotifyPropertyChanged("SelectedNavigationTab");
                // Every real tab change leaves search mode.
                IsSearchMode = false;

                // Only the properties that match the new tab's kind are re-announced; a null tab,
                // or another kind, gets neither pair.
                if (m_selectedNavigationTab is CDtNavigationTreeData)
                {
                    NotifyPropertyChanged("FileListItems");
                    NotifyPropertyChanged("SelectedFileListItems");
                }
                else if (m_selectedNavigationTab is CDtNavigationListData)
                {
                    NotifyPropertyChanged("NavigationListItems");
                    NotifyPropertyChanged("SelectedNavigationListItem");
                }
            }
        }

        /// <summary>
        /// Read-only; only the SelectedNavigationTab setter assigns it.
        /// </summary>
        public CDtNavigationData BeforeSelectedNavigationTab
        {
            get
            {
                return m_beforeSelectedNavigationTab;
            }
        }

        // NavigationTab が Treeビュー
        public CDtNavigationObservableCollection NavigationNodes
        {
            get
            {
                // Null when no tree tab can be found, even through the fallbacks.
                CDtNavigationTreeData navigationData = getCurrentNavigationTreeData();
                if (navigationData == null)
                {
                    return null;
                }

                return navigationData.RootNodes;
            }
        }

        /// <summary>
        /// No change event; the SelectedNavigationNode setter resets it to false on every
        /// assignment.
        /// </summary>
        public bool IsSelectedNavigationNodeChanged
        {
            get
            {
                return m_isSelectedNavigationNodeChanged;
            }

            set
            {
                m_isSelectedNavigationNodeChanged = value;
            }
        }

        public CDtTreeItemViewModel SelectedNavigationNode
        {
            get
            {
                CDtNavigationTreeData navigationData = getCurrentNavigationTreeData();
                if (navigationData == null)
                {
                    return null;
                }

                return navigationData.SelectedNode;
            }
            set {
                // ここでは IsSelectedNavigationNodeChanged の値を false に初期化する
                IsSelectedNavigationNodeChanged = false;

                if (value != null)
                {
                    if ((!value.IsSelected))
                    {
                        // 画面操作なしでも、TreeView の SelectedNode を反映させる必要がある場合には
                        // value.IsSelected = true;  で強制的に SelectedNode の値を指定できるようにしている
                        IsSelectedNavigationNodeChanged = true;
                        value.IsSelected = true;
                    }
                }

                // ノードを移動したときに履歴の先頭のファイルが移動したら履歴が消えないような処理
                if (DtBrowserType.MainBrowser.Equals(m_browserType) || DtBrowserType.JobManagement.Equals(m_browserType)
                    || DtBrowserType.FolderBrowserFileSelect.Equals(m_browserType) || DtBrowserType.FaxLibraryBrowser.Equals(m_browserType)
                    || DtBrowserType.Help.Equals(m_browserType))
                {
                    // Runs before the equality check below, so ParentNode is updated even when the
                    // node does not change or value is null.
                    this.FileListData.ParentNode = value;
                }

                // With no tree tab available, nothing is stored and no events fire.
                CDtNavigationTreeData navigationData = getCurrentNavigationTreeData();
                if (navigationData != null)
                {
                    if (navigationData.SelectedNode != null)
                    {
                        // An equal node returns here, after the flag and ParentNode updates but
                        // before any event or scroll reset.
                        if (navigationData.SelectedNode.Equals(value))
                        {
                            return;
                        }

                        // 新しい SelectedNode を設定する前に IsSelected フラグを falseにする
                        navigationData.SelectedNode.IsSelected = false;
                    }
                    
                    // Storing the node, then announcing both it and FileListItems, makes bound
                    // views read the new node's file list.
                    navigationData.SelectedNode = value;
                    NotifyPropertyChanged("SelectedNavigationNode");
                    NotifyPropertyChanged("FileListItems");
                    IsSearchMode = false;

                    // IMM#7747 ツリー切り替え時はスクロール位置を先頭に
                    ScrollToHome();
                }
            }
        }

        /// <summary>
        /// Called after a tree switch; sets FileListData.IsScroll directly only when
        /// SelectedFileListItems is empty, and otherwise does nothing.
        /// </summary>
        internal void ScrollToHome()
        {
            // ファイルリストが空の場合は、hスクロールのイベントが発火しない為、フラグを直接立てる
            // FileListViewModule.IsScrollEvent
            if (this.SelectedFileListItems.Count == 0)
            {
                this.FileListData.IsScroll = true;
            }
        }

        /// <summary>
        /// Taken from the current tree data's own BeforeSelectedNode, not from this class's
        /// previous-tab field.
        /// </summary>
        public CDtTreeItemViewModel BeforeSelectedNavigationNode
        {
            get
            {
                CDtNavigationTreeData navigationData = getCurrentNavigationTreeData();
                if (navigationData == null)
                {
                    return null;
                }

                return navigationData.BeforeSelectedNode;
            }
        }

        // NavigationTab がリストビュー
        public ObservableCollection<IDtViewItemInfo> NavigationListItems
        {
            get
            {
                CDtNavigationListData navigationData = getCurrentNavigationListData();
                if (navigationData == null)
                {
                    return null;
                }

                return navigationData.ListItems;
            }
        }

        /// <summary>
        /// The setter is ignored when no list tab is found; otherwise it notifies on every
        /// assignment, even of the same item.
        /// </summary>
        public IDtViewItemInfo SelectedNavigationListItem
        {
            get
            {
                CDtNavigationListData navigationData = getCurrentNavigationListData();
                if (navigationData == null)
                {
                    return null;
                }

                return navigationData.SelectedListItem;
            }
            set
            {
                CDtNavigationListData navigationData = getCurrentNavigationListData();
                if (navigationData != null)
                {
                    navigationData.SelectedListItem = value;

                    // データテンプレートのテキスト入力バインドで下記プロパティを更新しているので、Notify 処理を追加
                    NotifyPropertyChanged("SelectedNavigationListItem");
                }
            }
        }

        /// <summary>
        /// Order of choice: the selected tab if it is tree data; else the previous tab if its
        /// NavigationType is Tree; else the first tree tab in NavigationTabs. If the previous tab
        /// reports Tree but is not CDtNavigationTreeData, the cast gives null and the method
        /// returns null without trying the third step. Example: select tree tab A, then list tab B,
        /// and this returns A.
        /// </summary>
        private CDtNavigationTreeData getCurrentNavigationTreeData()
        {
            CDtNavigationTreeData navigationData = this.SelectedNavigationTab as CDtNavigationTreeData;
            if (navigationData != null)
            {
                return navigationData;
            }

            if (m_beforeSelectedNavigationTab != null
                && m_beforeSelectedNavigationTab.NavigationType == DtNavigationType.Tree)
            {
                return m_beforeSelectedNavigationTab as CDtNavigationTreeData;
            }

            // First match in NavigationTabs order, so tab order decides the fallback.
            if (this.NavigationTabs.Count > 0)
            {
                navigationData = this.NavigationTabs.FirstOrDefault(x => x is CDtNavigationTreeData) as CDtNavigationTreeData;
                if (navigationData != null)
                {
                    return navigationData;
                }
            }

            return null;
        }

        /// <summary>
        /// Same three-step order as the tree lookup, for NavigationType List and
        /// CDtNavigationListData.
        /// </summary>
        private CDtNavigationListData getCurrentNavigationListData()
        {
            CDtNavigationListData navigationData = this.SelectedNavigationTab as CDtNavigationListData;
            if (navigationData != null)
            {
                return navigationData;
            }

            if (m_beforeSelectedNavigationTab != null
                && m_beforeSelectedNavigationTab.NavigationType == DtNavigationType.List)
            {
                return m_beforeSelectedNavigationTab as CDtNavigationListData;
            }

            if (this.NavigationTabs.Count > 0)
            {
                navigationData = this.NavigationTabs.FirstOrDefault(x => x is CDtNavigationListData) as CDtNavigationListData;
                if (navigationData != null)
                {
                    return navigationData;
                }
            }

            return null;
        }

        /// <summary>
        /// Created on first read with this object as its owner; after Dispose drops it, the next
        /// read creates a new one.
        /// </summary>
        public CDtFileListData FileListData
        {
            get
            {
                if (m_fileListData == null)
                {
                    m_fileListData = new CDtFileListData(this);
                }

                return m_fileListData;
            }
        }

        /// <summary>
        /// SetSelectedFileItems can replace this collection, so code holding an earlier reference
        /// keeps the old selection.
        /// </summary>
        public Collection<IDtViewItemInfo> SelectedFileListItems
        {
            get
            {
                if (m_selectedFileListItems == null)
                {
                    m_selectedFileListItems = new Collection<IDtViewItemInfo>();
                }

                return m_selectedFileListItems;
            }
        }

        /// <summary>
        /// Compares old and new selection as sets: equal count, and every new item contained in the
        /// old one. Example: {A,B} replacing {B,A} is unchanged, so no event fires. Duplicates slip
        /// through: {A,A} against {A,B} also counts as unchanged. A null argument is ignored once a
        /// selection exists; if none has been created yet, any argument is stored, and a stored
        /// null is replaced by an empty collection on the next read.
        /// </summary>
        public void SetSelectedFileItems(Collection<IDtViewItemInfo> i_selectedFileListItems)
        {
            bool isChanged = false;
            if (m_selectedFileListItems == null)
            {
                isChanged = true;
            }
            else if (i_selectedFileListItems != null)
            {
                if (i_selectedFileListItems.Count != m_selectedFileListItems.Count)
                {
                    isChanged = true;
                }
                else
                {
                    foreach (IDtViewItemInfo view in i_selectedFileListItems)
                    {
                        if (!m_selectedFileListItems.Contains(view))
                        {
                            isChanged = true;
                            break;
                        }
                    }
                }
            }

            if (isChanged)
            {
                m_selectedFileListItems = i_selectedFileListItems;
                NotifyPropertyChanged("SelectedFileListItems");
            }
        }

        /// <summary>
        /// For the listed browser types the list comes from the selected tree node, then
        /// FileListData.ParentNode, then the own collection; all other types always get the own
        /// collection.
        /// </summary>
        public ObservableCollection<IDtViewItemInfo> FileListItems
        {
            get
            {
                if (m_fileListItems == null)
                {
                    m_fileListItems = new ObservableCollection<IDtViewItemInfo>();
                }

                // Help is missing from this list, though the navigation setters include it, so a
                // Help browser always uses m_fileListItems here.
                if (DtBrowserType.MainBrowser.Equals(m_browserType) || DtBrowserType.JobManagement.Equals(m_browserType)
                    || DtBrowserType.FolderBrowserFileSelect.Equals(m_browserType) || DtBrowserType.FaxLibraryBrowser.Equals(m_browserType))
                {
                    // ファイルノードを閉じたときの一瞬以外は、this.SelectedNavigationNode == null にはならないため、
                    // 実質、return this.SelectedNavigationNode.FileListItems; と等価になる
                    if (this.SelectedNavigationNode == null)
                    {
                        if (this.FileListData.ParentNode != null)
                        {
                            return this.FileListData.ParentNode.FileListItems;
                        }

                        return m_fileListItems;
                    }

                    return this.SelectedNavigationNode.FileListItems;
                }
                else
                {
                    return m_fileListItems;
                }
            }
        }

        public bool IsEditMemo
        {
            get
            {
                return m_isEditMemo;
            }
            // Notifies on every assignment, even of an unchanged value.
            set
            {
                m_isEditMemo = value;
                NotifyPropertyChanged("IsEditMemo");
            }
        }

        /// <summary>
        /// Created on first read; assigning null makes the next read create a fresh instance.
        /// </summary>
        public CDtPreviewItemViewModel PreviewItem
        {
            get
            {
                if (m_previewItemViewModel == null)
                {
                    m_previewItemViewModel = new CDtPreviewItemViewModel();
                }

                return m_previewItemViewModel;
            }
            set
            {
                m_previewItemViewModel = value;
                NotifyPropertyChanged("PreviewItem");
            }
        }

        public bool IsEditPreview
        {
            get
            {
                return m_isEditPreview;
            }
            set
            {
                // Events and CDtUIAgent.ChangeCanExecute run only on a real change, so setting the
                // same value again has no effect.
                if (m_isEditPreview != value)
                {
                    m_isEditPreview = value;
                    NotifyPropertyChanged("IsEditPreview");
                    CDtUIAgent.ChangeCanExecute();
                }
            }
        }

        public bool IsModifiedPreview
        {
            get
            {
                return m_isModifiedPreview;
            }
            set
            {
                if (m_isModifiedPreview != value)
                {
                    m_isModifiedPreview = value;
                    NotifyPropertyChanged("IsModifiedPreview");
                }
            }
        }

        public bool IsEditProperty
        {
            get
            {
                return m_isEditProperty;
            }
            set
            {
                m_isEditProperty = value;
                // Turning editing off also clears PropertyPaneData.IsOldEditMode, so
                // PropertyPaneData must be non-null when false is assigned.
                if (!value)
                {
                    PropertyPaneData.IsOldEditMode = false;
                }

                NotifyPropertyChanged("IsEditProperty");
            }
        }

        public CDtPropertyPaneData PropertyPaneData
        {
            get
            {
                return m_propertyPaneData;
            }
            set
            {
                // During editing, replacing the pane data copies four edit-state values from the
                // old object into the new one, so the edit state survives the swap; this needs
                // both objects to be non-null.
                if (this.IsEditProperty && value != null && m_propertyPaneData != null)
                {
                    value.IsOldEditMode = m_propertyPaneData.IsOldEditMode;
                    value.EditId = m_propertyPaneData.EditId;
                    value.IsAutoUpdate = m_propertyPaneData.IsAutoUpdate;
                    value.IsShownMessageWithCheck = m_propertyPaneData.IsShownMessageWithCheck;
                }

                m_propertyPaneData = value;
                NotifyPropertyChanged("PropertyPaneData");
            }
        }

        [System.CLSCompliant(false)]
        public CDtObservableCollectionEx<CDtOutputIconViewModel> OutputIcons
        {
            get
            {
                if (m_oIcons == null)
                {
                    m_oIcons = new CDtObservableCollectionEx<CDtOutputIconViewModel>();
                }

                return m_oIcons;
            }
        }

        /// <summary>
        /// Created as an empty Collection on first read; SetOutputContextList replaces the whole
        /// list, and passing null makes the next read create an empty one.
        /// </summary>
        public IList<CDtIconContextInfo> OutputContextList
        {
            get
            {
                if (m_outputContextList == null)
                {
                    m_outputContextList = new Collection<CDtIconContextInfo>();
                }

                return m_outputContextList;
            }
        }

        public void SetOutputContextList(IList<CDtIconContextInfo> i_outputContextList)
        {
            m_outputContextList = i_outputContextList;
            NotifyPropertyChanged("OutputContextList");
        }

        /// <summary>
        /// Same element type as OutputIcons but a separate collection, created on its first read.
        /// </summary>
        [System.CLSCompliant(false)]
        public CDtObservableCollectionEx<CDtOutputIconViewModel> WorkIcons
        {
            get
            {
                if (m_workIcons == null)
                {
                    m_workIcons = new CDtObservableCollectionEx<CDtOutputIconViewModel>();
                }

                return m_workIcons;
            }
        }

        public ObservableCollection<CDtInputIconViewModel> InputIcons
        {
            get
            {
                if (m_iIcons == null)
                {
                    m_iIcons = new ObservableCollection<CDtInputIconViewModel>();
                }

                return m_iIcons;
            }
        }

        public string UserName
        {
            get
            {
                return m_userName;
            }
            set {
                m_userName = value;
                NotifyPropertyChanged("UserName");
            }
        }

        public int SearchCrawlCount
        {
            get { return m_searchCrawlCount; }
            set {
                m_searchCrawlCount = value;
                NotifyPropertyChanged("SearchCrawlCount");
            }
        }

        public DateTime SearchCrawlTime
        {
            get { return m_searchCrawlTime; }
            set {
                m_searchCrawlTime = value;
                NotifyPropertyChanged("SearchCrawlTime");
            }
        }

        /// <summary>
        /// Created on first read with this object passed in; Dispose drops the reference, and a
        /// later read builds a new one.
        /// </summary>
        public CDtSearchViewModel SearchViewModel
        {
            get
            {
                if (m_searchViewModel == null)
                {
                    m_searchViewModel = new CDtSearchViewModel(this);
                }

                return m_searchViewModel;
            }
        }

        public bool IsSearching
        {
            get {
                return m_isSearching;
            }
            set {
                // 検索状態が終わった時は Cancelコマンドから着手する
                if (m_isSearching && !value)
                {
                    // CDtUIAgent.ChangeCanExecute is called, before the new value is stored, only
                    // on the change from true to false; the change event fires on every
                    // assignment.
                    CDtUIAgent.ChangeCanExecute();
                }

                m_isSearching = value;
                NotifyPropertyChanged("IsSearching");
            }
        }

        public bool IsSearchMode
        {
            get
            {
                return m_isSearchMode;
            }
            set
            {
                // The change check keeps the frequent resets from pane and navigation changes from
                // raising repeated events.
                if (m_isSearchMode != value)
                {
                    m_isSearchMode = value;
                    NotifyPropertyChanged("IsSearchMode");
                }
            }
        }

        public void Dispose()
        {
            // Dispose(bool disposing) executes in two distinct scenarios.
            // If disposing equals true, the method has been called directly
            // or indirectly by a user's code. Managed and unmanaged resources
            // can be disposed.
            // If disposing equals false, the method has been called by the
            // runtime from inside the finalizer and you should not reference
            // other objects. Only unmanaged resources can be disposed.
            Dispose(true);

            // Take yourself off the Finalization queue to prevent finalization code for this object from executing a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing branch does work: it drops the search view model, empties the address
        /// history collection, which itself stays in place, clears the file list's column
        /// configuration and drops the file list data. Later reads of SearchViewModel or
        /// FileListData create new instances.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // If disposing equals true, dispose all managed and unmanaged resources.
            if (disposing && !m_disposed)
            {
                // Dispose managed resources.
                if (m_searchViewModel != null)
                {
                    m_searchViewModel = null;
                }

                if (m_addressHistories != null)
                {
                    m_addressHistories.Clear();
                }

                if (m_fileListData != null)
                {
                    m_fileListData.ColumnConfig = null;
                    m_fileListData = null;
                }
            }
        }
    }
}
