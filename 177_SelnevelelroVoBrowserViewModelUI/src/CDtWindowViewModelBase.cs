/*
 * Abstract base view model for a browser window. It holds window geometry and pane sizes as
 * bindable properties and lazily creates shared helpers: the command publisher, cut item manager,
 * delay manager, command bindings and context-menu document. It finds owner and owned view models
 * by browser type. Toggle commands keep the last pane size in WindowXmlDocument so it can be
 * restored. Status changes move focus or forward edit flags, and delay-timer ticks are turned into
 * published commands. Set LogicViewModel before CommandPublisher is first read, and set
 * WindowXmlDocument before any pane toggle runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Xml;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>Window Of elroVo BROWSER's ViewModel base クラス</summary>
    public abstract class CDtWindowViewModelBase : CDtViewModelBase, IDtBrowserInnerViewModel, IDtHasCommandBindings, IDisposable
    {
        #region アクセス制限付きプロパティ

        /// <summary>Owned ViewModel コレクション</summary>
        private IList<IDtBrowserViewModel> m_ownedViewModels;
        /// <summary>Owner ViewModel</summary>
        private IDtBrowserViewModel m_ownerViewModel;
        /// <summary>Command Publish Object</summary>
        private CDtCommandPublisher m_commandPublisher;
        /// <summary>Cut Item Manger</summary>
        private CDtCutItemManager m_cutItemManager;
        /// <summary>共通Status ViewModel</summary>
        private CDtCommonStatusViewModel m_status; // #47501対応。// #45432No5対応。
        /// <summary>Context Menu XmlDocument</summary>
        private CDtContextMenuXmlDocument m_contextMenuXmlDocument;
        /// <summary>Delay Manager</summary>
        private CDtDelayManager m_delayManager;
        /// <summary>Command Binding Collection</summary>
        private CommandBindingCollection m_commandBindings;
        /// <summary>Window Xml Document</summary>
        private CDtWindowXmlDocumentBase m_windowXmlDocument;
        /// <summary>ウィンドウの表示状態</summary>
        private Visibility m_windowVisibility = Visibility.Collapsed;
        /// <summary>ウィンドウの状態</summary>
        private WindowState m_windowState;
        /// <summary>直前のウィンドウの状態</summary>
        private WindowState m_beforeWindowState;
        /// <summary>ウィンドウの幅</summary>
        private double m_windowWidth;
        /// <summary>ウィンドウの高さ</summary>
        private double m_windowHeight;
        /// <summary>ウィンドウの左端位置</summary>
        private double m_windowLeft;
        /// <summary>ウィンドウの上端位置</summary>
        private double m_windowTop;
        /// <summary>ウィンドウのアクティブ状態格納変数</summary>
        private bool m_isActive;

        /// <summary>ナビゲーションペインの最大サイズ</summary>
        private double m_navigationPaneMaxWidth;
        /// <summary>ナビゲーションペインのサイズ</summary>
        private GridLength m_navigationPaneWidth;
        /// <summary>プロパティペインの表示状態</summary>
        private Visibility m_propertyPaneVisibility;
        /// <summary>プロパティ詳細検索ペインの高さの最大値</summary>
        private double m_propertyDetailSearchPaneMaxHeight;
        /// <summary>プロパティ詳細検索ペインの高さ</summary>
        private double m_propertyDetailSearchPaneHeightDouble;
        /// <summary>プレビューペインの最大サイズ</summary>
        private double m_previewPaneMaxWidth;
        /// <summary>プレビューペインのサイズ</summary>
        private GridLength m_previewPaneWidth;
        /// <summary>FileListViewの高さ</summary>
        private double m_fileListViewHeight;
        /// <summary> FileListViewの幅</summary>
        private double m_fileListViewWidth;
        /// <summary>ファイル一覧表示タイプ</summary>
        private string m_fileListViewType;
        /// <summary>ナビゲーションペインの表示状態切替コマンド</summary>
        private ICommand m_navigationShowHideCommand;
        /// <summary>プロパティペインの表示状態切替コマンド</summary>
        private ICommand m_propertyPaneShowHideCommand;
        /// <summary>プレビューペインの表示状態切替コマンド</summary>
        private ICommand m_previewPaneShowHideCommand;
        /// <summary>直前のウィンドウの状態</summary>
        private WindowState m_oldWindowState;
        /// <summary>ウィンドウの状態が変化した時の処理を実行するコマンド</summary>
        private ICommand m_stateChangedCommand;
        /// <summary>破棄済みフラグ</summary>
        private bool m_disposed;

        #endregion

        #region 公開プロパティ

        /// <summary>Browser Type</summary>
        public abstract DtBrowserType Type { get; }
        /// <summary>アプリケーションステータス</summary>
        public abstract DtApplicationStatus ApplicationStatus { get; set; }

        #endregion

        #region Constructor

        /// <summary>Constructor</summary>
        /// <param name="i_type">Browser Type</param>
        protected CDtWindowViewModelBase(DtBrowserType i_type)
        {
            // Status exists from construction, so Status-based members such as
            // FileListViewMinWidth and the can-execute checks can read it before a subclass
            // assigns anything.
            m_status = new CDtCommonStatusViewModel(i_type);
            // This subscription drives SetPaneFocus and the edit-flag forwarding in
            // statusPropertyChanged. Only the Status setter and Dispose remove it.
            m_status.PropertyChanged += this.statusPropertyChanged;
        }
        #endregion

        #region Implementation of IBrowserViewModel interface

        /// <summary>Owned ViewModel List Get</summary>
        public IList<IDtBrowserViewModel> OwnedViewModels
        {
            get
            {
                // The collection is created on first read and is never null afterwards. When no
                // owner matches, GetRelatedViewModel always goes on to search this list.
                if (m_ownedViewModels == null)
                {
                    m_ownedViewModels = new System.Collections.ObjectModel.Collection<IDtBrowserViewModel>();
                }
                return m_ownedViewModels;
            }
        }

        /// <summary>Owner ViewModel Get</summary>
        public IDtBrowserViewModel OwnerViewModel
        {
            get
            {
                return m_ownerViewModel;
            }
            protected set
            {
                m_ownerViewModel = value;
            }
        }

        /// <summary>指定Browser種別の関連ViewModelを取得する
        /// <para>渡されたBrowser種別が自身と同じならnullを返却する</para>
        /// </summary>
        /// <param name="i_browserType">Browser種別</param>
        /// <returns>指定Browser種別関連ViewModel</returns>
        public IDtBrowserViewModel GetRelatedViewModel(DtBrowserType i_browserType)
        {
            // Ownerが設定されていて、且つOwnerのBrowserが指定されたタイプの場合、Ownerを返す
            if (OwnerViewModel != null && OwnerViewModel.Type == i_browserType)
            {
                // The owner is checked before the owned list. If both the owner and an owned model
                // have the requested type, the owner is returned.
                return OwnerViewModel;
            }

            // Ownedに指定タイプのViewModelを含む場合、Ownedを返す
            if (OwnedViewModels != null)
            {
                // FirstOrDefault gives the earliest-added owned model of that type, or null if
                // none matches. A second owned model of the same type is never returned here.
                return OwnedViewModels.FirstOrDefault(x => x.Type == i_browserType);
            }

            // Ownerも無ければOwnedも無い -> nullを返す
            return null;
        }

        /// <summary>指定Browser種別の関連ウィンドウを取得する</summary>
        /// <param name="i_browserType">Browser種別</param>
        /// <returns>指定Browser種別関連ウィンドウ</returns>
        public Window GetRelatedWindow(DtBrowserType i_browserType)
        {
            // The result is null both when nothing is related and when the related model does not
            // implement the inner interface.
            var innerViewModel = GetRelatedViewModel(i_browserType) as IDtBrowserInnerViewModel;
            if (innerViewModel != null) return innerViewModel.OwnerWindow;
            return null;
        }

        /// <summary>指定Browser種別の関連ViewModelを取得する
        /// <para>渡されたBrowser種別が自身の場合、自身を返却する</para>
        /// </summary>
        /// <param name="i_browserType">Browser種別</param>
        /// <returns>指定Browser種別ViewModel</returns>
        public IDtBrowserViewModel GetBrowserViewModel(DtBrowserType i_browserType)
        {
            // Related models win over this instance. If an owned model has the same type as this
            // one, that owned model is returned, not this.
            var viewmodel = GetRelatedViewModel(i_browserType);
            if (viewmodel != null) return viewmodel;
            // Example: with no owner or owned match, asking for this.Type returns this and any
            // other type returns null.
            return (Type == i_browserType) ? this : null;
        }

        #endregion

        #region Implementation of IBrowserInnerViewModel interface

        /// <summary>Logic ViewModel Get & Set</summary>
        protected CDtLogicViewModel LogicViewModel { get; set; }

        /// <summary>Command Publish Object Get</summary>
        public CDtCommandPublisher CommandPublisher
        {
            get
            {
                // The publisher is built once, from the Type, Status and LogicViewModel values
                // current at that moment. A later change to LogicViewModel or to Status is not
                // passed to it.
                if (m_commandPublisher == null)
                {
                    m_commandPublisher = new CDtCommandPublisher(this.Type, this.Status, LogicViewModel);
                }

                return m_commandPublisher;
            }
        }

        /// <summary>Cut Item Manger Get</summary>
        public CDtCutItemManager CutItemManager
        {
            get
            {
                if (m_cutItemManager == null)
                {
                    // Created on demand. Dispose clears its item collection only if it was ever
                    // created.
                    m_cutItemManager = new CDtCutItemManager();
                }

                return m_cutItemManager;
            }
        }

        /// <summary>Status Get & Set</summary>
        public CDtCommonStatusViewModel Status
        {
            // #47501対応。
            get { return m_status; }
            // Assignment raises no change notice. It moves the statusPropertyChanged subscription
            // to the new instance and detaches from and disposes the replaced one. Dispose detaches
            // from and disposes whichever instance is current.
            set
            {
                // Assigning the current instance is a no-op, so the instance being kept is not
                // detached or disposed.
                if (ReferenceEquals(m_status, value)) return;
                if (m_status != null)
                {
                    m_status.PropertyChanged -= this.statusPropertyChanged;
                    m_status.Dispose();
                }
                m_status = value;
                if (m_status != null)
                {
                    m_status.PropertyChanged += this.statusPropertyChanged;
                }
            }
        }

        /// <summary>ShutdownType Get & Set</summary>
        public DtShutdownType ShutdownType { get; set; }

        /// <summary>File List ViewModel Get</summary>
        public virtual CDtFileListViewModel FileListViewModel
        {
            // This base returns null. SetPaneFocus null-checks FileListViewModel, so a subclass
            // without a file list still works there.
            get { return null; }
        }

        /// <summary>NavigationViewModel Get</summary>
        public virtual CDtNavigationViewModel NavigationViewModel
        {
            get { return null; }
        }

        /// <summary>Property Pane ViewModel Get</summary>
        public virtual CDtPropertyPaneViewModel PropertyPaneViewModel
        {
            get { return null; }
        }

        /// <summary>AddressBarViewModel Get</summary>
        public virtual CDtAddressBarViewModel AddressBarViewModel
        {
            get { return null; }
        }

        /// <summary>SearchBarViewModel Get</summary>
        public virtual CDtEasySearchBarViewModel EasySearchBarViewModel
        {
            get { return null; }
        }

        /// <summary>OutputBarViewModel Get</summary>
        public virtual CDtOutputBarViewModel OutputBarViewModel
        {
            get { return null; }
        }

        /// <summary>InputBarViewModel Get</summary>
        public virtual CDtInputBarViewModel InputBarViewModel
        {
            get { return null; }
        }


        /// <summary>ContextMenu XmlDocument Get</summary>
        public virtual CDtContextMenuXmlDocument ContextMenuXmlDocument
        {
            get
            {
                if (m_contextMenuXmlDocument == null)
                {
                    // Created once and cached. An override of this virtual property can skip the
                    // cache entirely.
                    m_contextMenuXmlDocument = new CDtContextMenuXmlDocument();
                }

                return m_contextMenuXmlDocument;
            }
        }

        /// <summary>ウィンドウのカーソルの取得・設定</summary>
        public Cursor Cursor
        {
            // Both accessors dereference OwnerWindow, so LogicViewModel must have an agent
            // registered for Type before Cursor is used.
            get { return OwnerWindow.Cursor; }
            set { OwnerWindow.Cursor = value; }
        }

        /// <summary>閉じるコマンドの取得</summary>
        public virtual ICommand RequestClosingCommand
        {
            get { return null; }
        }

        /// <summary>Delay Manager Get</summary>
        public IDtDelayManager DelayManager
        {
            get
            {
                if (m_delayManager == null)
                {
                    // The delay manager is given this instance, and its elapsed event is routed to
                    // delayTimerElapsed. That handler ignores ticks after Dispose, which also
                    // disposes the manager.
                    m_delayManager = new CDtDelayManager(this);
                    m_delayManager.DelayTimerElapsed += this.delayTimerElapsed;
                }
                return m_delayManager;
            }
        }

        /// <summary> Command Binding Collection Get</summary>
        public CommandBindingCollection CommandBindings
        {
            get
            {
                if (m_commandBindings == null)
                {
                    // Created on demand. Dispose clears the collection but keeps the object.
                    m_commandBindings = new CommandBindingCollection();
                }
                return m_commandBindings;
            }
        }
       
        #endregion

        #region Implementation of IBrowserCommonViewModel interface

        /// <summary>Window Xml Document Get & Set</summary>
        public virtual CDtWindowXmlDocumentBase WindowXmlDocument
        {
            get
            {
                return m_windowXmlDocument;
            }
            set
            {
                m_windowXmlDocument = value;
            }
        }

        /// <summary>ウィンドウプロパティの取得</summary>
        public Window OwnerWindow
        {
            get
            {
                // Yields null unless LogicViewModel, its Agents map and an entry for Type all
                // exist, so callers must handle a window that is not yet attached.
                return LogicViewModel != null &&
                       LogicViewModel.Agents != null &&
                       LogicViewModel.Agents.ContainsKey(Type)
                           ? LogicViewModel.Agents[Type].OwnerWindow
                           : null;
            }
        }

        /// <summary>WindowVisibility Get & Set</summary>
        public Visibility WindowVisibility
        {
            get
            {
                return m_windowVisibility;
            }
            set
            {
                m_windowVisibility = value;
                // A change notice is raised on every assignment, even when the value is unchanged;
                // the same holds for WindowState and the four geometry properties.
                this.NotifyPropertyChanged("WindowVisibility");
            }
        }

        /// <summary>WindowState Get & Set</summary>
        public WindowState WindowState
        {
            get
            {
                return m_windowState;
            }
            set
            {
                m_windowState = value;
                this.NotifyPropertyChanged("WindowState");
            }
        }
        /// <summary>ウィンドウの状態をプロパティで管理</summary>
        protected WindowState BeforeWindowState
        {
            get
            {
                return m_beforeWindowState;
            }
            set
            {
                m_beforeWindowState = value;
            }
        }

        /// <summary>ウィンドウの幅をプロパティで管理</summary>
        public virtual double WindowWidth
        {
            get
            {
                return m_windowWidth;
            }
            set
            {
                m_windowWidth = value;
                this.NotifyPropertyChanged("WindowWidth");
            }
        }

        /// <summary>ウィンドウの高さをプロパティで管理</summary>
        public virtual double WindowHeight
        {
            get
            {
                return m_windowHeight;
            }
            set
            {
                m_windowHeight = value;
                this.NotifyPropertyChanged("WindowHeight");
            }
        }

        /// <summary>ウィンドウの左端位置をプロパティで管理</summary>
        public virtual double WindowLeft
        {
            get
            {
                return m_windowLeft;
            }
            set
            {
                m_windowLeft = value;
                this.NotifyPropertyChanged("WindowLeft");
            }
        }

        /// <summary>ウィンドウの上端位置をプロパティで管理</summary>
        public virtual double WindowTop
        {
            get
            {
                return m_windowTop;
            }
            set
            {
                m_windowTop = value;
                this.NotifyPropertyChanged("WindowTop");
            }
        }

        /// <summary>ウィンドウのアクティブ状態プロパティ</summary>
        public bool IsActive
        {
            get
            {
                return m_isActive;
            }
            set
            {
                // IsActive raises no change notice, unlike the geometry properties around it.
                m_isActive = value;
            }
        }

        /// <summary>ナビゲーションペインの表示状態を取得・設定するプロパティ</summary>
        public virtual Visibility NavigationPaneVisibility
        {
            get
            {
                // Visibility is derived from width, not stored. With the base minimum of 0.0, a
                // width of 0 reads Hidden and 180 reads Visible. Collapsed is never returned.
                if (this.NavigationPaneWidth.Value <= this.NavigationPaneMinWidth)
                {
                    return Visibility.Hidden;
                }

                return Visibility.Visible;
            }
            set
            {
                // Any value other than Visible stores the current width in WindowXmlDocument and
                // shrinks the pane to the minimum. Assigning Visible only raises the notice, so
                // reopening is done by setting NavigationPaneWidth. Hiding requires
                // WindowXmlDocument to be set.
                if (!value.Equals(Visibility.Visible))
                {
                    // The width is saved before shrinking. Reversing the two steps would store the
                    // minimum width and lose the size to restore.
                    this.WindowXmlDocument.NavigationPaneWidth = this.NavigationPaneWidth.Value;
                    this.NavigationPaneWidth = new GridLength(this.NavigationPaneMinWidth);
                }
                this.NotifyPropertyChanged("NavigationPaneVisibility");
            }
        }

        /// <summary>ナビゲーションペインの最小幅を取得</summary>
        public virtual double NavigationPaneMinWidth
        {
            get { return 0.0; }
        }

        /// <summary>ナビゲーションペインの最大幅を取得するプロパティ</summary>
        public virtual double NavigationPaneMaxWidth
        {
            get
            {
                return this.m_navigationPaneMaxWidth;
            }
            set
            {
                this.m_navigationPaneMaxWidth = value;

                this.NotifyPropertyChanged("NavigationPaneMaxWidth");
            }
        }

        /// <summary>ナビゲーションペインのサイズを取得・設定するプロパティ</summary>
        public virtual GridLength NavigationPaneWidth
        {
            get
            {
                return this.m_navigationPaneWidth;
            }
            set
            {
                bool isNavigationPaneVisibilityPropertyChanged = false;
                // Because visibility follows width, a notice is needed only when the width crosses
                // the minimum. With min 0: 0 to 200 flags it, 200 to 0 flags it, and 200 to 150
                // does not.
                if (value.Value > NavigationPaneMinWidth && this.m_navigationPaneWidth.Value == NavigationPaneMinWidth)
                {
                    isNavigationPaneVisibilityPropertyChanged = true;
                }
                else if (value.Value == NavigationPaneMinWidth && this.m_navigationPaneWidth.Value > NavigationPaneMinWidth)
                {
                    isNavigationPaneVisibilityPropertyChanged = true;
                }

                this.m_navigationPaneWidth = value;

                this.NotifyPropertyChanged("NavigationPaneWidth");
                // ウインドウが大きくなった時
                if (this.m_navigationPaneWidth.Value > this.NavigationPaneMaxWidth)
                {
                    // The maximum only ever grows here, to one more than the new width. Example:
                    // width 350 with max 300 raises max to 351.
                    this.NavigationPaneMaxWidth = this.m_navigationPaneWidth.Value + 1.0;
                }
                if (isNavigationPaneVisibilityPropertyChanged)
                {
                    // This is raised after the field is stored, so a binding that re-reads
                    // NavigationPaneVisibility sees the new width.
                    this.NotifyPropertyChanged("NavigationPaneVisibility");
                }
            }
        }

        /// <summary>プロパティペインの表示状態を取得・設定するプロパティ</summary>
        public virtual Visibility PropertyPaneVisibility
        {
            get
            {
                // A stored Hidden always wins. A stored Visible or Collapsed falls through to the
                // height test, so a stored Visible with height 0 still reads Hidden.
                if (m_propertyPaneVisibility.Equals(Visibility.Hidden))
                {
                    return Visibility.Hidden;
                }
                if (this.PropertyDetailSearchPaneHeightDouble <= this.PropertyDetailSearchPaneMinHeight)
                {
                    return Visibility.Hidden;
                }
                return Visibility.Visible;
            }
            set
            {
                // The height names are raised too, because PropertyPaneHeightDouble reads this
                // visibility to pick between the real height and the minimum.
                m_propertyPaneVisibility = value;

                this.NotifyPropertyChanged("PropertyPaneVisibility");
                this.NotifyPropertyChanged("PropertyPaneHeightDouble");
                this.NotifyPropertyChanged("PropertyDetailSearchPaneHeight");
                this.NotifyPropertyChanged("PropertyDetailSearchPaneHeightDouble");
            }
        }

        /// <summary>プロパティ詳細検索ペインの高さをdouble値で取得・設定するプロパティ</summary>
        public virtual double PropertyPaneHeightDouble
        {
            get
            {
                // While the pane is not Visible, the minimum is reported and the stored height is
                // left as is.
                if (this.PropertyPaneVisibility.Equals(Visibility.Visible))
                {
                    return this.PropertyDetailSearchPaneHeightDouble;
                }
                return this.PropertyDetailSearchPaneMinHeight;
            }
            set
            {
                // Writes are dropped while the pane reads as not Visible. A pane at zero height
                // can therefore only be reopened through PropertyDetailSearchPaneHeightDouble or
                // the toggle command.
                if (this.PropertyPaneVisibility.Equals(Visibility.Visible))
                {
                    this.PropertyDetailSearchPaneHeightDouble = value;
                }
            }
        }

        /// <summary>プロパティ詳細検索ペインの高さの最小値を取得</summary>
        public virtual double PropertyDetailSearchPaneMinHeight
        {
            get
            {
                return 0.0;
            }
        }

        /// <summary>プロパティ詳細検索ペインの高さの最大値を取得・設定するプロパティ</summary>
        public virtual double PropertyDetailSearchPaneMaxHeight
        {
            get
            {
                return this.m_propertyDetailSearchPaneMaxHeight;
            }
            set
            {
                this.m_propertyDetailSearchPaneMaxHeight = value;

                this.NotifyPropertyChanged("PropertyDetailSearchPaneMaxHeight");
            }
        }

        /// <summary>プロパティ詳細検索ペインの高さを取得・設定するプロパティ</summary>
        public virtual GridLength PropertyDetailSearchPaneHeight
        {
            get
            {
                // The GridLength is built in pixels from the stored double. The setter keeps only
                // Value, so the unit type of an incoming star or auto length is discarded.
                return new GridLength(this.PropertyDetailSearchPaneHeightDouble);
            }
            set
            {
                this.PropertyDetailSearchPaneHeightDouble = value.Value;
            }
        }

        /// <summary>プロパティ詳細検索ペインの高さをdouble値で取得・設定するプロパティ</summary>
        public virtual double PropertyDetailSearchPaneHeightDouble
        {
            get
            {
                return this.m_propertyDetailSearchPaneHeightDouble;
            }
            set
            {
                // Only the three height names are raised here. PropertyPaneVisibility is raised by
                // its own setter, for example by the toggle command after it sets the height.
                this.m_propertyDetailSearchPaneHeightDouble = value;

                this.NotifyPropertyChanged("PropertyPaneHeightDouble");
                this.NotifyPropertyChanged("PropertyDetailSearchPaneHeight");
                this.NotifyPropertyChanged("PropertyDetailSearchPaneHeightDouble");
            }
        }


        /// <summary>プレビューペインの表示状態を取得・設定するプロパティ</summary>
        public virtual Visibility PreviewPaneVisibility
        {
            // 18434 対応
            get { return Visibility.Hidden; }
            // The base preview pane always reads Hidden and ignores writes. The preview toggle
            // therefore always takes its opening branch, and the delayed PreviewPane case does
            // nothing unless a subclass overrides this property.
            set { }
        }

        /// <summary>プレビューペインの最小幅を取得</summary>
        public virtual double PreviewPaneMinWidth
        {
            get { return 0.0; }
        }

        /// <summary>プレビューペインの最大幅を取得するプロパティ</summary>
        public virtual double PreviewPaneMaxWidth
        {
            get
            {
                return this.m_previewPaneMaxWidth;
            }
            set
            {
                this.m_previewPaneMaxWidth = value;

                this.NotifyPropertyChanged("PreviewPaneMaxWidth");
            }
        }

        /// <summary>プレビューペインのサイズを取得・設定するプロパティ</summary>
        public virtual GridLength PreviewPaneWidth
        {
            get
            {
                return this.m_previewPaneWidth;
            }
            set
            {
                // プレビューペインを開く時
                if (value.Value > this.PreviewPaneMinWidth && this.m_previewPaneWidth.Value == this.PreviewPaneMinWidth)
                {
                    // ファイルが一つ選択されている
                    if (Status.SelectedFileListItems.Count == 1 && Status.SelectedFileListItems[0].ViewItemType == DtFileType.ExtractionFileItem)
                    {
                        // When the pane opens from the minimum width, exactly one selected
                        // ExtractionFileItem gets InputPreview. Any other selection, including
                        // none or several items, gets IndexPreview. Status.SelectedFileListItems
                        // must not be null.
                        CommandPublisher.Execute(DtCommandId.InputPreview, Status.SelectedFileListItems);
                    }
                    else
                    {
                        // ファイルが複数か、検索結果の場合
                        CommandPublisher.Execute(DtCommandId.IndexPreview, Status.SelectedFileListItems);
                    }
                }
                // プレビューペインを閉じる時
                else if ((value.Value == this.PreviewPaneMinWidth) && (this.m_previewPaneWidth.Value > this.PreviewPaneMinWidth))
                {
                    // Closing back to the minimum also publishes IndexPreview with the current
                    // selection. A resize that stays above the minimum publishes nothing.
                    CommandPublisher.Execute(DtCommandId.IndexPreview, Status.SelectedFileListItems);
                }

                // The width is stored only after the commands run, so during their execution
                // PreviewPaneWidth still returns the old width.
                this.m_previewPaneWidth = value;

                this.NotifyPropertyChanged("PreviewPaneWidth");
            }
        }

        /// <summary>OutputBarの表示状態を取得・設定するプロパティ</summary>
        public virtual Visibility OutputBarVisibility
        {
            get { return Visibility.Collapsed; }
            set { } // override用。何もしない。
        }

        /// <summary>FileListViewの高さをプロパティで管理</summary>
        public double FileListViewHeight
        {
            get
            {
                return this.m_fileListViewHeight;
            }
            set
            {
                // No change notice is raised. This height is read by the property-pane toggle to
                // cap the restored height.
                this.m_fileListViewHeight = value;
            }
        }

        /// <summary>FileListViewの幅をプロパティで管理</summary>
        public double FileListViewWidth
        {
            get
            {
                return this.m_fileListViewWidth;
            }
            set
            {
                this.m_fileListViewWidth = value;
            }
        }
        /// <summary>FileListViewの最小幅をプロパティで管理</summary>
        public virtual double FileListViewMinWidth
        {
            get
            {
                // 100 while Status.IsEditPreview is false, otherwise 0. The navigation and preview
                // restore paths average this with the pane maximum.
                if (!Status.IsEditPreview)
                {
                    return 100;
                }
                return 0;
            }
        }
        /// <summary>ファイル一覧の表示タイプを取得・設定するプロパティ</summary>
        public virtual string FileListViewPaneViewType
        {
            get
            {
                return this.m_fileListViewType;
            }
            set
            {
                this.m_fileListViewType = value;
                this.NotifyPropertyChanged("FileListViewPaneViewType");
            }
        }
        /// <summary>メモのピン設定の確認</summary>
        public bool IsMemoPin
        {
            get
            {
                // Requires LogicViewModel with an agent for Type. Returns false when that agent
                // reports no memo dialog, otherwise the dialog's pin setting.
                IDtMemoWindow memoWindow = LogicViewModel.Agents[Type].GetMemoDialog();
                if (memoWindow == null)
                    return false;
                return memoWindow.IsPinSetting;
            }
        }

        /// <summary>ファイル一覧のフィルターリストを取得</summary>
        public virtual IList<string> FilterList
        {
            get { return null; }
        }

        /// <summary>ファイル名を取得 - override 用</summary>
        public virtual string FileName
        {
            get { return String.Empty; }
            set { }
        }
        /// <summary>DB管理クロールフォルダ設定ダイアログデータ取得。</summary>
        public virtual CDtDBManagerCrawlScopeSettingDialogData DBManagerCrawlScopeSettingDialogData
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>除外フォルダリストを取得する - override 用</summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<CDtCrawlExcludeFolderData> CrawlExcludeFolderListItems
        {
            get { return null; }
        }

        /// <summary>ユーザ設定ファイルを読み込む - override 用</summary>
        public virtual void LoadWindowSettingFile() { }

        /// <summary>ユーザ設定ファイルを保存する - override 用</summary>
        public virtual void SaveWindowSettingFile() { }

        #endregion

        #region Implementation of IBrowserInnerViewModel interface

        /// <summary>リソースキーからリソースオブジェクトを取得よう</summary>
        /// <param name="resourceKey">リソースキー</param>
        /// <returns>オブジェクト</returns>
        public object FindResource(object resourceKey)
        {
            // Requires LogicViewModel with an agent registered for Type. The lookup is delegated
            // to that agent, as in TryFindResource below.
            return LogicViewModel.Agents[Type].FindResource(resourceKey);
        }

        /// <summary>リソースキーからリソースオブジェクト探索しリソースオブジェクトを取得よう</summary>
        /// <param name="resourceKey">リソースキー</param>
        /// <returns>オブジェクト</returns>
        public object TryFindResource(object resourceKey)
        {
            return LogicViewModel.Agents[Type].TryFindResource(resourceKey);
        }

        /// <summary>ダイアログ表示</summary>
        /// <returns>
        ///     true  - フォルダ決定時
        ///     false - フォルダ決定以外
        /// </returns>
        public virtual bool Show()
        {
            // The base returns false and shows nothing. Windows that need a dialog override this.
            return false; // メインウィンドウ以外は代理クラスで実装
        }

        /// <summary>除外フォルダリストを更新する - override 用</summary>
        public virtual void SetCrawlExcludeFolderListItems(IList<CDtCrawlExcludeFolderData> i_folderListItems)
        {
            ; // override用。何もしない。
        }

        /// <summary>キーワードから再検索する - override 用</summary>
        /// <param name="i_keyword">キーワード</param>
        public virtual void NotifyUpdate(string i_keyword)
        {
        }
        #endregion

        /// <summary>現在のペインにフォーカスを設定する</summary>
        protected virtual void SetPaneFocus()
        {
            // Focus is requested only when the target's mirror flag is false, so a model already
            // reporting focus is not set again. The navigation branch needs NavigationViewModel
            // and its SelectedTab to be non-null, and it acts only on Tree and List tabs.
            if (Status.CurrentPane == DtPaneType.Navigation)
            {
                if (NavigationViewModel.SelectedTab.TabData.NavigationType == DtNavigationType.Tree)
                {
                    if (NavigationViewModel.SelectedTab.NavigationTreeViewModel.IsFocusedMirror == false)
                    {
                        NavigationViewModel.SelectedTab.NavigationTreeViewModel.IsFocused = true;
                    }
                }
                else if (NavigationViewModel.SelectedTab.TabData.NavigationType == DtNavigationType.List)
                {
                    if (NavigationViewModel.SelectedTab.NavigationListViewModel.IsFocusedMirror == false)
                    {
                        NavigationViewModel.SelectedTab.NavigationListViewModel.IsFocused = true;
                    }
                }
            }
            else if (Status.CurrentPane == DtPaneType.FileList)
            {
                // Subclasses without a file list return null here, and then nothing is focused.
                if (FileListViewModel != null)
                {
                    if (FileListViewModel.IsFocusedMirror == false)
                    {
                        FileListViewModel.IsFocused = true;
                    }
                }
            }
            // #B8971対応
            else if (Status.CurrentPane == DtPaneType.Unknown)
            {
                // For the Unknown pane, focus is cleared on the file list and navigation models, but
                // only where the mirror flag is true. A model with IsFocused true and the mirror
                // flag false keeps IsFocused.
                if (FileListViewModel != null)
                {
                    if (FileListViewModel.IsFocusedMirror == true)
                    {
                        FileListViewModel.IsFocusedMirror = false;
                        if (FileListViewModel != null)
                        {
                            if (FileListViewModel.IsFocused == true)
                            {
                                FileListViewModel.IsFocused = false;
                            }
                        }
                    }
                }
                if (NavigationViewModel != null)
                {
                    if (NavigationViewModel.IsFocusedMirror == true)
                    {
                        NavigationViewModel.IsFocusedMirror = false;
                        if (NavigationViewModel != null)
                        {
                            if (NavigationViewModel.IsFocused == true)
                            {
                                NavigationViewModel.IsFocused = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>StatusのpropertyChangedが発生した時にする処理</summary>
        /// <param name="sender">sender</param>
        /// <param name="e">PropertyChangedEventArgs instance</param>
        private void statusPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Dispatch is by property name. Any name other than CurrentPane, IsEditProperty and
            // IsEditMemo is ignored.
            if (e.PropertyName == "CurrentPane")
            {
                this.SetPaneFocus();
            }
            else if (e.PropertyName == "IsEditProperty")
            {
                if (LogicViewModel != null && LogicViewModel.EditorProcessManager != null)
                {
                    // The property name is passed as the key, and the flag value is read from the
                    // current Status. Forwarding is skipped when LogicViewModel or its
                    // EditorProcessManager is missing.
                    LogicViewModel.EditorProcessManager.UpdateProperty(e.PropertyName, Status.IsEditProperty);
                }
            }
            else if (e.PropertyName == "IsEditMemo")
            {
                if (LogicViewModel != null && LogicViewModel.EditorProcessManager != null)
                {
                    LogicViewModel.EditorProcessManager.UpdateProperty(e.PropertyName, Status.IsEditMemo);
                }
            }

        }

        #region プロパティペインの表示／非表示切替ボタン関連の処理

        /// <summary>ナビゲーションペインの表示・非表示切り替えボタンのコマンドを取得するプロパティ。</summary>
        public ICommand NavigationShowHideCommand
        {
            get
            {
                if (this.m_navigationShowHideCommand == null)
                {
                    // The relay command is created once and cached, so bindings always receive the
                    // same instance.
                    this.m_navigationShowHideCommand =
                        new CDtRelayCommand(
                        executeParam => this.executeNavigationShowHideCommand(executeParam),
                        canExecuteParam => this.canExecuteNavigationShowHideCommand(canExecuteParam));
                }

                return this.m_navigationShowHideCommand;
            }
        }


        /// <summary>ナビゲーションペインの表示・非表示切り替えボタン時のコマンド実行処理</summary>
        private void executeNavigationShowHideCommand(object param)
        {
            // The decision uses the derived visibility, meaning the current width is above the
            // minimum.
            if (Visibility.Visible.Equals(this.NavigationPaneVisibility))
            {
                // Assigning Hidden already saves the width to WindowXmlDocument and shrinks the
                // pane. The next line sets the same minimum again, which crosses no boundary and
                // raises no visibility notice.
                this.NavigationPaneVisibility = Visibility.Hidden;
                this.NavigationPaneWidth = new GridLength(this.NavigationPaneMinWidth);
            }
            else
            {
                // A saved width of at most half the default is treated as too small and replaced.
                // Example with default 200: saved 80 becomes 200, saved 150 is kept.
                if (this.WindowXmlDocument.NavigationPaneWidth <= (this.WindowXmlDocument.NavigationPaneDefaultWidth / 2.0))
                {
                    this.WindowXmlDocument.NavigationPaneWidth = this.WindowXmlDocument.NavigationPaneDefaultWidth;
                }

                if (this.WindowXmlDocument.NavigationPaneWidth > this.NavigationPaneMaxWidth)
                {
                    // A saved width above the maximum is pulled to the midpoint of the maximum and
                    // the file-list minimum. Example: max 300 and min 100 give 200.
                    this.WindowXmlDocument.NavigationPaneWidth = ((this.NavigationPaneMaxWidth + this.FileListViewMinWidth)) / 2.0;

                    if (this.WindowXmlDocument.NavigationPaneWidth > this.NavigationPaneMaxWidth)
                    {
                        // The midpoint can still exceed a small maximum. Example: max 50 and min
                        // 100 give 75, which is clamped to 50.
                        this.WindowXmlDocument.NavigationPaneWidth = this.NavigationPaneMaxWidth;
                    }
                }

                // The width is set first, and the min-to-above crossing in its setter raises the
                // visibility notice. The Visible assignment after it only raises a notice and
                // saves nothing.
                this.NavigationPaneWidth = new GridLength(this.WindowXmlDocument.NavigationPaneWidth);
                this.NavigationPaneVisibility = Visibility.Visible;
            }
        }


        /// <summary>ナビゲーションペインの表示・非表示切り替えボタン時のイネーブル判定</summary>
        /// <param name="param"></param>
        /// <returns>
        ///     true  - ナビゲーションペインの表示・非表示切り替えボタンを押せる時
        ///     false - ナビゲーションペインの表示・非表示切り替えボタンを押せない時
        /// </returns>
        private bool canExecuteNavigationShowHideCommand(object param)
        {
            // The toggle is disabled while Status.IsEditPreview is true. The property and preview
            // toggles use the same rule.
            return (Status.IsEditPreview) ? false : true;
        }

        /// <summary>プロパティペインの表示・非表示切り替えボタンのコマンドを取得するプロパティ。</summary>
        public ICommand PropertyPaneShowHideCommand
        {
            get
            {
                if (this.m_propertyPaneShowHideCommand == null)
                {
                    this.m_propertyPaneShowHideCommand =
                        new CDtRelayCommand(
                        executeParam => this.executePropertyPaneShowHideCommand(executeParam),
                        canExecuteParam => this.canExecutePropertyPaneShowHideCommand(canExecuteParam));
                }

                return this.m_propertyPaneShowHideCommand;
            }
        }


        /// <summary>プロパティ詳細検索ペインの表示・非表示切り替えボタン時のコマンド実行処理</summary>
        /// <param name="param"></param>
        private void executePropertyPaneShowHideCommand(object param)
        {
            // Before toggling, a visible preview with pages in the editor sets the shared preview
            // SizeChangedDelayTimerInterval to -1. With the base PreviewPaneVisibility this
            // happens only in subclasses.
            if (PreviewPaneVisibility == Visibility.Visible && Status.PreviewItem != null && Status.PreviewItem.TotalPageInEditor > 0)
            {
                //10615対応 参照：ドキュメントA版0275
                CDtUserSettings.PreviewCustomizeXmlDocument.SizeChangedDelayTimerInterval = -1;
            }
            if (Visibility.Visible.Equals(this.PropertyPaneVisibility))
            {
                // The current height is saved before it is reset to the minimum. Reversing the
                // order would store the minimum as the height to restore.
                this.WindowXmlDocument.PropertyPaneHeight = PropertyDetailSearchPaneHeightDouble;
                this.PropertyDetailSearchPaneHeightDouble = this.PropertyDetailSearchPaneMinHeight;
                this.PropertyPaneVisibility = Visibility.Hidden;
            }
            else
            {
                // Restore rules: a saved height of at most half the default becomes the default,
                // and a height at or above FileListViewHeight is halved from the list height.
                // Example: default 120 and saved 40 give 120. List height 200 keeps 120, while
                // list height 100 gives 50.
                if (this.WindowXmlDocument.PropertyPaneHeight <= (this.WindowXmlDocument.PropertyPaneDefaultHeight / 2.0))
                {
                    this.WindowXmlDocument.PropertyPaneHeight = this.WindowXmlDocument.PropertyPaneDefaultHeight;
                }

                if (this.WindowXmlDocument.PropertyPaneHeight >= this.FileListViewHeight)
                {
                    this.WindowXmlDocument.PropertyPaneHeight = this.FileListViewHeight / 2.0;
                }

                // The height is set before visibility. If the restored height is still at the
                // minimum, the getter keeps reporting Hidden despite the Visible assignment.
                this.PropertyDetailSearchPaneHeightDouble = this.WindowXmlDocument.PropertyPaneHeight;
                this.PropertyPaneVisibility = Visibility.Visible;
            }

        }


        /// <summary>プロパティ詳細検索ペインの表示・非表示切り替えボタン時のイネーブル判定</summary>
        /// <param name="param"></param>
        /// <returns>
        ///     true  - プロパティ詳細検索ペインの表示・非表示切り替えボタンを押せる時
        ///     false - プロパティ詳細検索ペインの表示・非表示切り替えボタンを押せない時
        /// </returns>
        private bool canExecutePropertyPaneShowHideCommand(object param)
        {
            return (Status.IsEditPreview) ? false : true;
        }

        /// <summary>プレビューペインの表示・非表示切り替えボタンのコマンドを取得するプロパティ。</summary>
        public ICommand PreviewPaneShowHideCommand
        {
            get
            {
                if (this.m_previewPaneShowHideCommand == null)
                {
                    this.m_previewPaneShowHideCommand =
                        new CDtRelayCommand(
                        executeParam => this.executePreviewPaneShowHideCommand(executeParam),
                        canExecuteParam => this.canExecutePreviewPaneShowHideCommand(canExecuteParam));
                }

                return this.m_previewPaneShowHideCommand;
            }
        }


        /// <summary>プレビューペインの表示・非表示切り替えボタン時のコマンド実行処理</summary>
        private void executePreviewPaneShowHideCommand(object param)
        {
            if (Visibility.Visible.Equals(this.PreviewPaneVisibility))
            {
                // When closing, the width to remember is the current width, or the default if the
                // current width is under half the default. Example with default 300: width 100
                // stores 300, width 200 stores 200.
                if (this.PreviewPaneWidth.Value < (this.WindowXmlDocument.PreviewPaneDefaultWidth / 2.0))
                {
                    this.WindowXmlDocument.PreviewPaneWidth = this.WindowXmlDocument.PreviewPaneDefaultWidth;
                }
                else
                {
                    this.WindowXmlDocument.PreviewPaneWidth = this.PreviewPaneWidth.Value;
                }

                // Shrinking to the minimum goes through the PreviewPaneWidth setter, which
                // publishes IndexPreview for the current selection.
                this.PreviewPaneWidth = new GridLength(this.PreviewPaneMinWidth);
            }
            else
            {
                // Opening uses the same half-default and midpoint-clamp rules as the navigation
                // pane restore. Setting the width then publishes the preview command from the
                // PreviewPaneWidth setter.
                if (this.WindowXmlDocument.PreviewPaneWidth <= (this.WindowXmlDocument.PreviewPaneDefaultWidth / 2.0))
                {
                    this.WindowXmlDocument.PreviewPaneWidth = this.WindowXmlDocument.PreviewPaneDefaultWidth;
                }

                if (this.WindowXmlDocument.PreviewPaneWidth > this.PreviewPaneMaxWidth)
                {
                    this.WindowXmlDocument.PreviewPaneWidth = ((this.PreviewPaneMaxWidth + this.FileListViewMinWidth)) / 2.0;

                    if (this.WindowXmlDocument.PreviewPaneWidth > this.PreviewPaneMaxWidth)
                    {
                        this.WindowXmlDocument.PreviewPaneWidth = this.PreviewPaneMaxWidth;
                    }
                }

                this.PreviewPaneWidth = new GridLength(this.WindowXmlDocument.PreviewPaneWidth);
            }
        }


        /// <summary>プレビューペインの表示・非表示切り替えボタン時のイネーブル判定</summary>
        /// <param name="param"></param>
        /// <returns>
        ///     true  - プレビューペインの表示・非表示切り替えボタンを押せる時
        ///     false - プレビューペインの表示・非表示切り替えボタンを押せない時
        /// </returns>
        private bool canExecutePreviewPaneShowHideCommand(object param)
        {
            return (Status.IsEditPreview) ? false : true;
        }

        #endregion

        /// <summary>実行項目</summary>
        public virtual ICommand ExecuteItemCommand
        {
            get { return null; }
        }

        /// <summary>直前のウィンドウの状態</summary>
        protected WindowState OldWindowState
        {
            get
            {
                return m_oldWindowState;
            }
            set
            {
                m_oldWindowState = value;
            }
        }

        /// <summary>ウィンドウの状態が変化した時の処理を実行するコマンド</summary>
        public ICommand StateChangedCommand
        {
            get
            {
                if (m_stateChangedCommand == null)
                {
                    m_stateChangedCommand = new CDtRelayCommand(executeParam => this.executeStateChanged(executeParam));
                }

                return m_stateChangedCommand;
            }
        }

        /// <summary>ウィンドウの状態が変化した時の処理</summary>
        private void executeStateChanged(object param)
        {
            // The last published state starts as default(WindowState), which is Normal. A first
            // call while the window is Normal therefore publishes nothing.
            WindowState curState = this.WindowState;
            //ウィンドウの状態が変化した時のみ処理を実行する
            if (m_oldWindowState != curState)
            {
                CDtStateChangedArgs args = new CDtStateChangedArgs(m_oldWindowState, curState);
                // The args carry the previous and current states, and the true argument is passed
                // to Execute along with them.
                CommandPublisher.Execute(DtCommandId.StateChanged, true, args);
                // The state is recorded only after publishing. If Execute throws, the old state is
                // kept and the next call publishes again.
                m_oldWindowState = this.WindowState;
            }
        }

        /// <summary>遅延タイマーの待ち時間が過ぎた時、その種類の処理を実行する</summary>
        /// <param name="i_delayType">遅延の種類</param>
        private void delayTimerElapsed(DtDelayType i_delayType)
        {
            // Ticks are ignored after Dispose and before a subclass has set LogicViewModel, since
            // every case below relies on it.
            if (m_disposed || LogicViewModel == null)
            {
                return;
            }
            // Each delay type maps to a single action. Delay types not listed here are ignored.
            switch (i_delayType)
            {
                case DtDelayType.NavigateTo:
                    // 選択が落ち着いたナビゲーションノードへ移動する
                    if (Status.SelectedNavigationNode != null)
                    {
                        // Navigation is requested only when a node is selected. A null selection
                        // just lets the tick lapse.
                        CommandPublisher.Execute(DtCommandId.SelectNavigationItem, Status.SelectedNavigationNode);
                    }
                    break;
                case DtDelayType.PreviewPane:
                    // 選択が落ち着いたファイルをプレビューする (プレビューペイン表示中のみ)
                    if (Visibility.Visible.Equals(this.PreviewPaneVisibility))
                    {
                        // This uses the same selection rule as opening the pane in
                        // PreviewPaneWidth: one ExtractionFileItem gets InputPreview, anything
                        // else gets IndexPreview.
                        if (Status.SelectedFileListItems.Count == 1 && Status.SelectedFileListItems[0].ViewItemType == DtFileType.ExtractionFileItem)
                        {
                            CommandPublisher.Execute(DtCommandId.InputPreview, Status.SelectedFileListItems);
                        }
                        else
                        {
                            CommandPublisher.Execute(DtCommandId.IndexPreview, Status.SelectedFileListItems);
                        }
                    }
                    break;
                case DtDelayType.Property:
                    // 現在の対象アイテムのプロパティを表示する
                    CommandPublisher.Execute(DtCommandId.ItemPropertyDisplay);
                    break;
                case DtDelayType.Thumbnail:
                    // 表示範囲のアイテムのサムネイル取得を依頼する
                    if (LogicViewModel.Agents != null && LogicViewModel.Agents.ContainsKey(Type))
                    {
                        // The agent lookup is guarded here, unlike FindResource, so a tick with no
                        // registered agent does nothing.
                        LogicViewModel.Agents[Type].FileListHelper.PushContainerForItems();
                    }
                    break;
                case DtDelayType.FileListFileInformationViewUpdateTimer:
                    // ファイルリストの選択アイテムの情報表示を更新する
                    CommandPublisher.Execute(DtCommandId.ItemRefresh);
                    break;
                case DtDelayType.AutoCheckIn:
                    // 外部連携ファイルのチェックアウト判定（自動チェックイン）を実行する
                    IDtActionCommandInvokable autoCheckInCommand = LogicViewModel.GetActionCommand(
                        DTActionCommandType.AutoCheckInCommand,
                        new object[] { new CDtCommandParameter(DtCommandId.AutoCheckInTimerPostStart, Type, false) });
                    if (autoCheckInCommand != null)
                    {
                        // The auto check-in command is queued only when LogicViewModel returns one
                        // for the given parameter. A null result is skipped.
                        LogicViewModel.ActionCommandInvoker.PushActionCommand(autoCheckInCommand);
                    }
                    break;
            }
        }

        #region Implementation of IDisposable interface

        /// <summary>Disposed Get</summary>
        public bool Disposed
        {
            get
            {
                return m_disposed;
            }
        }

        /// <summary>Disposed</summary>
        public void Dispose()
        {
            // This follows the standard dispose pattern. SuppressFinalize runs after the managed
            // cleanup in Dispose(true).
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Disposed</summary>
        /// <param name="i_disposing">true - Dispose / false - Not Dispose</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // 二重呼出し対策... m_disposed = trueの確認をしつつ最初の一回のみ処理を実行する。
            if (i_disposing && !m_disposed)
            {
                // Managed リソースの Disposeブロック
                m_disposed = true;

                // The flag is set before any cleanup, so a re-entrant or repeated call returns at
                // the guard. Dispose(false) does nothing.
                if (m_commandBindings != null)
                {
                    m_commandBindings.Clear();
                }
                if (m_commandPublisher != null)
                {
                    // Only the reference is dropped. A read of CommandPublisher after Dispose
                    // would build a new publisher.
                    m_commandPublisher = null;
                }
                if (m_cutItemManager != null)
                {
                    m_cutItemManager.ClearCutItemCollection();
                }
                if (m_delayManager != null)
                {
                    // Late timer events that still arrive are also stopped by the m_disposed check
                    // in delayTimerElapsed.
                    m_delayManager.Dispose();
                }
                if (m_status != null)
                {
                    // The handler is detached before disposal, so disposing Status cannot call
                    // back into this object. The field still holds the disposed instance.
                    m_status.PropertyChanged -= this.statusPropertyChanged;
                    m_status.Dispose();
                }
            }
        }
        #endregion
    }
}
