namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Selnevel.elroVo.Binder.Common;
    using Selnevel.elroVo.Binder.Preview;
    using Selnevel.elroVo.CommonUI.MVVMToolKit;
    using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
    using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
    using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component;
    using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Selection;
    using Selnevel.elroVo.Editor.Integrate.Editor;
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
    using CDtDefines = Selnevel.elroVo.Editor.Binder.Editor.CDtDefines;

    /// <summary>
    /// ワークペイン ViewModelの基底クラスを表すクラスです。
    /// </summary>
    internal class CDtWorkPaneViewModelBase : CDtChangedNotifyHandleViewModel, IDisposable
    {
        #region ログ クラス名
        /// <summary>クラス名</summary>
        private const string LOG_CLASS_NAME = "CDtWorkPaneViewModelBase";
        #endregion

        #region 定数
        /// <summary>
        /// 色変更モードの戻り値を表す定数です。
        /// </summary>
        public const int CANCEL_COLOR_MODE = 0;

        /// <summary>
        /// 透かしメニューの識別子を表します。
        /// </summary>
        public const string MENU_IDENTIFIER_EXCLUDE_WATERMARK = "menuExcludeWatermark";

        /// <summary>
        /// ヘッダレイアウトページメニューの識別子を表します。
        /// </summary>
        public const string MENU_IDENTIFIER_EXCLUDE_HEADER_LAYOUTED_PAGE = "menuExcludeHeaderLayoutedPage";

        /// <summary>
        /// フッタレイアウトページメニューの識別子を表します。
        /// </summary>
        public const string MENU_IDENTIFIER_EXCLUDE_FOOTER_LAYOUTED_PAGE = "menuExcludeFooterLayoutedPage";
        #endregion

        #region メンバ変数
        /// <summary>
        /// The print pages.
        /// </summary>
        private ObservableCollection<CDtPrintPageViewModel> _printPages;

        /// <summary>
        /// The layout direction.
        /// </summary>
        private DtLayoutDirection _layoutDirection;

        /// <summary>
        /// The generating index.
        /// </summary>
        private ReadOnlyCollection<int> _generatingIndex;

        /// <summary>
        /// The _private rows.
        /// </summary>
        private ReadOnlyCollection<CDtRowInformation> _privateRows;

        /// <summary>
        /// The layout mode.
        /// </summary>
        private DtLayoutMode _layoutMode;

        /// <summary>
        /// The is selection dragging.
        /// </summary>
        private bool _isSelectionDragging;

        /// <summary>
        /// The selection rect.
        /// </summary>
        private Rect _selectionRect;

        /// <summary>
        /// The viewport width.
        /// </summary>
        private double _viewportWidth;

        /// <summary>
        /// The viewport height.
        /// </summary>
        private double _viewportHeight;

        /// <summary>
        /// The mouse with tool tip view model.
        /// </summary>
        private CDtToolTipViewModel _mouseWithToolTipViewModel;

        /// <summary>
        /// リソースが解放済みかどうかを格納します。
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// 画像作成でエラーが発生したかを格納します。
        /// </summary>
        protected bool m_hasImageCreationFailureOccurred;

        /// <summary>
        /// 画像作成や描画サイズ計算に必要な要素を格納・提供するヘルパ クラスです。
        /// </summary>
        protected CDtWorkPaneHelper m_workPaneHelper;

        /// <summary>
        /// ズームのコマンドが実行できるかを格納します。
        /// </summary>
        protected bool m_canExecuteZoomChangedCommand;

        /// <summary>
        /// 遅延して実行するスクロールのデータを格納します。
        /// </summary>
        protected CDtDeferredScrollData m_deferredScrollData;

        /// <summary>
        /// 最初に表示されている印刷ページを再調整する処理が実行予定の非同期処理を格納します。
        /// </summary>
        protected System.Windows.Threading.DispatcherOperation m_updateVisibleFirstOperation;

        /// <summary>
        /// ドキュメントの印刷設定を保持した情報を表します。
        /// </summary>
        protected CDtWorkPaneDocumentPrintSettings m_documentPrintSettings;

        /// <summary>
        /// 印刷プレビューエリア上で最後にマウスの左ボタンが押下された情報を格納します。
        /// </summary>
        protected CDtMousePositionData m_mouseLeftButtonDownData;

        /// <summary>
        /// 印刷プレビュー枠に表示する差し込みマーク関連のデータを格納します。
        /// </summary>
        protected CDtInsertMarkData m_insertMarkData;

        /// <summary>
        /// 製本処理に必要な機能を保持したプロパティクラスです。
        /// </summary>
        protected CDtBinderViewModelComponent m_binderViewModelComponent;

        /// <summary>
        /// 更新中のイメージに関して適用している変更の世代。
        /// 内容を反映し終わってから更新する。
        /// </summary>
        protected CDtHistory m_updatedImageHistory;

        /// <summary>
        /// The &lt;see cref="DtImageWarning" /&gt; for unhandled.
        /// </summary>
        private DtImageWarning m_unhandleWarning;
        #endregion

        #region プロパティ
        /// <summary>
        /// Gets or sets the <see cref="PrintPages" /> print pages.
        /// </summary>
        /// <value>
        /// The <see cref="PrintPages" /> print pages.
        /// </value>
        public ObservableCollection<CDtPrintPageViewModel> PrintPages
        {
            get
            {
                return this._printPages;
            }

            private set
            {
                // ObservableCollection does not override Equals, so this is a reference
                // comparison: a notification is raised only when a different collection instance
                // is assigned, as a full rebuild in updateCore does, while changes inside the
                // collection are reported by the collection itself.
                if (!object.Equals((object)this._printPages, (object)value))
                {
                    this._printPages = value;
                    this.NotifyPropertyChanged("PrintPages");
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="LayoutDirection" /> layout direction.
        /// </summary>
        /// <value>
        /// The <see cref="LayoutDirection" /> layout direction.
        /// </value>
        public DtLayoutDirection LayoutDirection
        {
            get
            {
                return this._layoutDirection;
            }

            set
            {
                // updateCore assigns this at the end of every update, from the document print
                // settings; hit testing, getPrintPageAreaWithinRow, zoom data and layout state all
                // read it, and listeners are notified only when the value really changes.
                if (this._layoutDirection != value)
                {
                    this._layoutDirection = value;
                    this.NotifyPropertyChanged("LayoutDirection");
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="GeneratingIndex" /> generating index.
        /// </summary>
        /// <value>
        /// The <see cref="GeneratingIndex" /> generating index.
        /// </value>
        public ReadOnlyCollection<int> GeneratingIndex
        {
            get
            {
                return this._generatingIndex;
            }

            private set
            {
                // Reference comparison: UpdateLayoutState stores whatever the helper's
                // GetGeneratingIndex returns, and DisposeOfData stores null, so a notification
                // fires only for a different collection object.
                if ((object)this._generatingIndex != (object)value)
                {
                    this._generatingIndex = value;
                    this.NotifyPropertyChanged("GeneratingIndex");
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="Rows" /> rows.
        /// </summary>
        /// <value>
        /// The <see cref="Rows" /> rows.
        /// </value>
        public CDtRowInformation[] Rows { get; private set; }

        /// <summary>
        /// Gets or sets the <see cref="PrivateRows" /> private rows.
        /// </summary>
        /// <value>
        /// The <see cref="PrivateRows" /> private rows.
        /// </value>
        protected ReadOnlyCollection<CDtRowInformation> PrivateRows
        {
            get
            {
                return this._privateRows;
            }

            private set
            {
                // PrivateRows is the row geometry used by hit testing, scrolling and layout, and
                // the public Rows array is a copy rebuilt on each accepted assignment. Null, as
                // set by DisposeOfData, yields an empty array rather than null, so Rows is never
                // null once the constructor has run.
                if ((object)this._privateRows != (object)value)
                {
                    this._privateRows = value;
                    this.NotifyPropertyChanged("PrivateRows");
                    if (this._privateRows != null)
                    {
                        this.Rows = this._privateRows.ToArray();
                    }
                    else
                    {
                        this.Rows = new CDtRowInformation[] { };
                    }

                    // Rows is announced after PrivateRows, so both notifications fire for every
                    // accepted change, the null case included.
                    this.NotifyPropertyChanged("Rows");
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="LayoutMode" /> layout mode.
        /// </summary>
        /// <value>
        /// The <see cref="LayoutMode" /> layout mode.
        /// </value>
        public DtLayoutMode LayoutMode
        {
            get
            {
                return this._layoutMode;
            }

            set
            {
                // updateLayoutMode sets this from the zoom mode after InitializeData and after
                // ApplyZoomMode; repeating the same mode raises nothing.
                if (this._layoutMode != value)
                {
                    this._layoutMode = value;
                    this.NotifyPropertyChanged("LayoutMode");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is insert mark visible].
        /// </summary>
        public bool IsInsertMarkVisible { get; set; }

        /// <summary>
        /// Gets the <see cref="MouseWithToolTipViewModel" /> mouse with tool tip view model.
        /// </summary>
        /// <value>
        /// The <see cref="MouseWithToolTipViewModel" /> mouse with tool tip view model.
        /// </value>
        public CDtToolTipViewModel MouseWithToolTipViewModel
        {
            get
            {
                // Resolved from the common status view model on the first read; every later read
                // returns the cached reference.
                if (this._mouseWithToolTipViewModel == null)
                {
                    this._mouseWithToolTipViewModel = this.BinderStatusViewModel.CommonStatusViewModel.MouseWithToolTipViewModel;
                }

                return this._mouseWithToolTipViewModel;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is selection dragging].
        /// </summary>
        public bool IsSelectionDragging
        {
            get
            {
                return this._isSelectionDragging;
            }

            private set
            {
                // Only the SelectionRect setter calls this private setter in this class, so
                // dragging state always follows whether the selection rectangle is empty.
                if (!object.Equals((object)this._isSelectionDragging, (object)value))
                {
                    this._isSelectionDragging = value;
                    this.NotifyPropertyChanged("IsSelectionDragging");
                }
            }
        }

        /// <summary>
        /// Gets or sets the selection rect.
        /// </summary>
        public Rect SelectionRect
        {
            get
            {
                return this._selectionRect;
            }

            set
            {
                // Rect.Equals treats two Rect.Empty values as equal, so resetting an already empty
                // rectangle raises nothing. Any non-empty rectangle turns dragging on and
                // Rect.Empty turns it off, the same test IsRangeSelecting uses.
                if (!Rect.Equals(this._selectionRect, value))
                {
                    this._selectionRect = value;
                    this.NotifyPropertyChanged("SelectionRect");
                    this.IsSelectionDragging = !this._selectionRect.IsEmpty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the horizontal offset.
        /// </summary>
        /// <value>
        /// The horizontal offset.
        /// </value>
        public double HorizontalOffset { get; set; }

        /// <summary>
        /// Gets or sets the vertical offset.
        /// </summary>
        /// <value>
        /// The vertical offset.
        /// </value>
        public double VerticalOffset { get; set; }

        /// <summary>
        /// 水平スクロール バーが発動した場合のワークペインの垂直スクロール位置を取得または設定します。
        /// スクロール バーの有無も反映されます。
        /// </summary>
        public double ActualVerticalOffset { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="ViewportWidth" /> viewport width.
        /// </summary>
        /// <value>
        /// The <see cref="ViewportWidth" /> viewport width.
        /// </value>
        public double ViewportWidth
        {
            get
            {
                return this._viewportWidth;
            }

            set
            {
                // The viewport size feeds UpdateRows, UpdateLayoutState, zoom calculation through
                // getViewportSize, and every visibility test; the setter notifies only on a real
                // change.
                if (this._viewportWidth != value)
                {
                    this._viewportWidth = value;
                    this.NotifyPropertyChanged("ViewportWidth");
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ViewportHeight" /> viewport height.
        /// </summary>
        /// <value>
        /// The <see cref="ViewportHeight" /> viewport height.
        /// </value>
        public double ViewportHeight
        {
            get
            {
                return this._viewportHeight;
            }

            set
            {
                if (this._viewportHeight != value)
                {
                    this._viewportHeight = value;
                    this.NotifyPropertyChanged("ViewportHeight");
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the extent.
        /// </summary>
        /// <value>
        /// The width of the extent.
        /// </value>
        public double ExtentWidth { get; set; }

        /// <summary>
        /// Gets or sets the horizontal scroll bar visibility.
        /// </summary>
        /// <value>
        /// The horizontal scroll bar visibility.
        /// </value>
        public Visibility ComputedHorizontalScrollBarVisibility { get; set; }

        /// <summary>
        /// Gets or sets the vertical scroll bar visibility.
        /// </summary>
        /// <value>
        /// The vertical scroll bar visibility.
        /// </value>
        public Visibility ComputedVerticalScrollBarVisibility { get; set; }

        /// <summary>
        /// 初期化状態を取得または設定します。
        /// </summary>
        /// <value>初期化されているかどうかを示す値。初期化されていれば true, そうでなければ false。</value>
        internal bool IsAvailable { get; set; }
        #endregion

        #region コンストラクタ メソッド
        /// <summary>
        /// Prevents a default instance of the <see cref="CDtWorkPaneViewModelBase" /> class from being created.
        /// Initializes a new instance of the <see cref="CDtWorkPaneViewModelBase"/> class.
        /// </summary>
        private CDtWorkPaneViewModelBase()
            : this(null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtWorkPaneViewModelBase" /> class.
        /// Initializes a new instance of the <see cref="CDtWorkPaneViewModelBase"/> class.
        /// </summary>
        /// <param name="i_binderStatusViewModel">A <see cref="CDtBinderStatusViewModel" /> instance.</param>
        /// <param name="i_binderViewModelComponent">CDtBinderViewModelComponentのインスタンスを渡します。</param>
        public CDtWorkPaneViewModelBase(CDtBinderStatusViewModel i_binderStatusViewModel, CDtBinderViewModelComponent i_binderViewModelComponent)
            : base(i_binderStatusViewModel)
        {
            try
            {
                // The base constructor receives the binder status view model before any of this
                // runs, so BinderStatusViewModel is already available to the lines below.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CDtWorkPaneViewModelBase", "Argument1 = {0} : Argument2 = {1}", new object[] { i_binderStatusViewModel, i_binderViewModelComponent });

                // The default Rect value is a zero-size rectangle at the origin, not Rect.Empty,
                // so this assignment is a real change: it raises SelectionRect and leaves
                // IsSelectionDragging false.
                this.SelectionRect = Rect.Empty;

                // The helper gets its image creator, layout manager and zoom calculator here. The
                // cache manager is created later by initializeCacheManager. The completion handler
                // passed in is the only path by which finished preview images come back to this
                // view model.
                this.m_workPaneHelper = new CDtWorkPaneHelper(i_binderStatusViewModel);
                this.m_workPaneHelper.CreateImageCreator(printPagePreviewCreationCompletedEventHandler);
                this.m_workPaneHelper.CreateLayoutManager();
                this.m_workPaneHelper.CreateZoomCalculator();

                this.m_documentPrintSettings = new CDtWorkPaneDocumentPrintSettings();
                this.m_mouseLeftButtonDownData = new CDtMousePositionData();
                this.m_insertMarkData = new CDtInsertMarkData();
                this.m_binderViewModelComponent = i_binderViewModelComponent;
                // A null history means no full update has been applied yet; the import overload of
                // IsUpdateNecessary then accepts any incoming image event that carries a history.
                this.m_updatedImageHistory = null;

                // The collections start empty rather than null, so Rows becomes an empty array and
                // the LINQ queries and hit tests over PrintPages work before the first update.
                this.PrintPages = new ObservableCollection<CDtPrintPageViewModel>();
                this.PrivateRows = new ReadOnlyCollection<CDtRowInformation>(new List<CDtRowInformation>());
                this.GeneratingIndex = new ReadOnlyCollection<int>(new List<int>());
                this.ComputedHorizontalScrollBarVisibility = Visibility.Collapsed;
                this.ComputedVerticalScrollBarVisibility = Visibility.Collapsed;

                // This subscription is made once and DisposeOfData does not remove it, so
                // selection changes keep reaching selectionChangedEventHandler across
                // reinitialization; the handler works on whatever PrintPages holds, which is empty
                // after DisposeOfData.
                i_binderStatusViewModel.SelectionChanged += new EventHandler<CDtSelectionChangedEventArgs>(selectionChangedEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CDtWorkPaneViewModelBase");
            }
        }
        #endregion

        #region パブリック メソッド
        /// <summary>
        /// 現状の状態を表す文字列を返します。
        /// </summary>
        /// <returns>現状の状態を表す文字列</returns>
        public override string ToString()
        {
            // Entries are joined with no separator, and collections print through their own
            // ToString rather than item by item. Rows is cast to object so the array is formatted
            // as a single argument; otherwise it would be taken as the params argument array and
            // {0} would show the first row.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString())
            + string.Format(CultureInfo.CurrentCulture, "PrintPages: {0}", this.PrintPages)
            + string.Format(CultureInfo.CurrentCulture, "LayoutDirection: {0}", this.LayoutDirection)
            + string.Format(CultureInfo.CurrentCulture, "GeneratingIndex: {0}", this.GeneratingIndex)
            + string.Format(CultureInfo.CurrentCulture, "Rows: {0}", (object)this.Rows)
            + string.Format(CultureInfo.CurrentCulture, "LayoutMode: {0}", this.LayoutMode)
            + string.Format(CultureInfo.CurrentCulture, "IsInsertMarkVisible: {0}", this.IsInsertMarkVisible)
            + string.Format(CultureInfo.CurrentCulture, "IsSelectionDragging: {0}", this.IsSelectionDragging)
            + string.Format(CultureInfo.CurrentCulture, "SelectionRect: {0}", this.SelectionRect)
            + string.Format(CultureInfo.CurrentCulture, "HorizontalOffset: {0}", this.HorizontalOffset)
            + string.Format(CultureInfo.CurrentCulture, "VerticalOffset: {0}", this.VerticalOffset)
            + string.Format(CultureInfo.CurrentCulture, "ActualVerticalOffset: {0}", this.ActualVerticalOffset)
            + string.Format(CultureInfo.CurrentCulture, "ViewportWidth: {0}", this.ViewportWidth)
            + string.Format(CultureInfo.CurrentCulture, "ViewportHeight: {0}", this.ViewportHeight)
            + string.Format(CultureInfo.CurrentCulture, "ExtentWidth: {0}", this.ExtentWidth)
            + string.Format(CultureInfo.CurrentCulture, "ComputedHorizontalScrollBarVisibility: {0}", this.ComputedHorizontalScrollBarVisibility)
            + string.Format(CultureInfo.CurrentCulture, "ComputedVerticalScrollBarVisibility: {0}", this.ComputedVerticalScrollBarVisibility)
            + string.Format(CultureInfo.CurrentCulture, "IsAvailable: {0}", this.IsAvailable);
        }

        /// <summary>
        /// 保持しているリソースを解放します。
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".Dispose");
                // Dispose(true) releases the helper and then finalization is suppressed. A second
                // call only logs, because Dispose(bool) checks m_disposed.
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".Dispose");
            }
        }

        /// <summary>
        /// サブクラスで保持しているデータを破棄します。
        /// ただし、再度初期化する可能性のあるデータやイベントは解除しません。
        /// </summary>
        public override void DisposeOfData()
        {
            // Releases per-document state so that InitializeData can run again. It removes the two
            // PropertyChanged subscriptions added by InitializeData, stops image creation, cancels
            // queued dispatcher work, empties the pages and rows, and clears IsAvailable so binder
            // change notifications are refused until the next initialization.
            base.DisposeOfData();

            this.BinderStatusViewModel.CommonStatusViewModel.PropertyChanged -= this.commonStatusViewModelPropertyChangedEventHandler;
            this.BinderStatusViewModel.CommonStatusViewModel.DocumentViewModel.PropertyChanged -= this.documentViewModelPropertyChangedEventHandler;
            // Creation is stopped, and the helper's count of stop calls is reset, so the next
            // initialization starts from a fresh count rather than one carried over from this
            // document.
            this.m_workPaneHelper.StopCreatingImage(true);
            this.m_workPaneHelper.ResetStopCreatingImageCallCount();

            if (this.m_deferredScrollData != null)
            {
                // Only a queued deferred scroll has a DispatcherOperation to abort. The data
                // object is dropped either way, so the next ReserveDeferredScroll captures a new
                // first visible page.
                if (this.m_deferredScrollData.IsQueued)
                {
                    this.m_deferredScrollData.DispatcherOperation.Abort();
                }

                this.m_deferredScrollData = null;
            }

            if (this.m_updateVisibleFirstOperation != null)
            {
                // Aborts the pending dispatch of UpdateVisibleFirst; the field itself is cleared
                // only in the finally block of UpdateVisibleFirst.
                this.m_updateVisibleFirstOperation.Abort();
            }

            // The existing collection instance is cleared, which raises its own reset notification
            // for bound views. Setting the rows to null makes the PrivateRows setter publish an
            // empty Rows array.
            this.PrintPages.Clear();
            this.PrivateRows = null;
            this.GeneratingIndex = null;
            // The cache manager exists only after an initialization or image update has created
            // it, so it is reset only when present.
            if (!this.m_workPaneHelper.IsCacheManagerNull())
            {
                this.m_workPaneHelper.ResetCacheManager();
            }

            this.m_workPaneHelper.ResetLayoutManager();
            this.m_workPaneHelper.DeactiveZoomCalculator();

            this.IsAvailable = false;
        }

        /// <summary>
        /// ズーム値を取得します。
        /// </summary>
        /// <param name="i_zoomMode">対象のズーム倍率</param>
        /// <returns>ズーム値</returns>
        internal double GetZoom(DtZoomModes i_zoomMode)
        {
            // Returns 0 whenever the zoom calculator is inactive, for example after DisposeOfData
            // has deactivated it, because CalculateZoom then leaves its initial value untouched.
            double result = 0;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".GetZoom", "Argument1 = {0}", new object[] { i_zoomMode });

                result = this.CalculateZoom(i_zoomMode);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".GetZoom", "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// ドキュメントのプレビュー表示設定を更新します。
        /// </summary>
        internal void UpdateImageScalingMode()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".UpdateImageScalingMode");

                // Only the first print page is compared. If it already uses the common scaling
                // mode, nothing is written to any page. An empty PrintPages or a missing common
                // status view model makes this method do nothing.
                CDtPrintPageViewModel printPage = this.PrintPages.FirstOrDefault();
                if (printPage != null && this.BinderStatusViewModel.CommonStatusViewModel != null)
                {
                    if (!printPage.PreviewImageScalingMode.Equals(this.BinderStatusViewModel.CommonStatusViewModel.PreviewImageScalingMode))
                    {
                        foreach (CDtPrintPageViewModel page in this.PrintPages)
                        {
                            page.PreviewImageScalingMode = this.BinderStatusViewModel.CommonStatusViewModel.PreviewImageScalingMode;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".UpdateImageScalingMode");
            }
        }
        #endregion

        #region プロテクト メソッド
        /// <summary>
        /// 保持リソースを解放します。
        /// </summary>
        /// <param name="i_disposing">マネージ メモリを解放する場合は true, アンマネージ メモリだけを解放する場合は false。</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".Dispose", "Argument1 = {0}", new object[] { i_disposing });
                // The m_disposed flag makes the body run once. When i_disposing is false only the
                // flag is set, following the usual dispose pattern in which managed members are
                // released only on an explicit Dispose.
                if (!this.m_disposed)
                {
                    if (i_disposing)
                    {
                        if (this.m_workPaneHelper != null)
                        {
                            this.m_workPaneHelper.Dispose();
                            // The helper reference is nulled after disposal. Most methods of this
                            // class dereference m_workPaneHelper, so they are not meant to be
                            // called after Dispose.
                            this.m_workPaneHelper = null;
                        }
                    }

                    this.m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".Dispose");
            }
        }

        /// <summary>
        /// スクロールを実行します。
        /// </summary>
        /// <param name="i_horizontalOffset">水平スクロール量</param>
        /// <param name="i_verticalOffset">垂直スクロール量</param>
        protected virtual void ExecuteScrollCommand(double i_horizontalOffset, double i_verticalOffset)
        {
        }

        /// <summary>
        /// ビュー更新が必要かどうかを取得します。
        /// </summary>
        /// <param name="i_args">ビュー更新イベント引数。</param>
        /// <returns>ビュー更新が必要であれば true, なければ false。</returns>
        protected override bool IsUpdateNecessary(CDtBinderChangeEventArgs i_args)
        {
            // Binder change notifications are refused before InitializeData sets IsAvailable and
            // after DisposeOfData clears it. Otherwise the decision is delegated to
            // CDtWorkPaneAssistant together with the facade access agent.
            bool result = false;
            if (this.IsAvailable)
            {
                result = CDtWorkPaneAssistant.IsUpdateNecessary(i_args, this.BinderStatusViewModel.GetFacadeAccessAgent());
            }

            return result;
        }

        /// <summary>
        /// ビューを更新します。
        /// </summary>
        /// <param name="i_args">製本情報変更イベント引数。</param>
        protected override void Update(CDtBinderChangeEventArgs i_args)
        {
            // A null argument is ignored. A serious import error discards all incremental
            // information and rebuilds the pane from the current model; every other change takes
            // the incremental path below.
            if (i_args != null)
            {
                if (i_args.IsImportSeriousErrorOccurred)
                {
                    this.forcedUpdateView();
                }
                else
                {
                    // RemakeLayout decides whether GetImageInformation recomputes the layout. The
                    // image history it returns is stored only after the update, so later import
                    // events older than this snapshot are rejected by the other IsUpdateNecessary
                    // overload.
                    bool remakeLayout = i_args.PrevewUpdateModeFlags.HasFlag(CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags.RemakeLayout);
                    CDtImageInformationData imageData = CDtWorkPaneAssistant.GetImageInformation(this.BinderStatusViewModel, remakeLayout);

                    bool isCompositionChange = false;
                    if (i_args.IsCompositionChange)
                    {
                        isCompositionChange = true;
                    }

                    bool isDocumentPrintSettingsChanged = i_args.ChangedSettingFlags.HasFlag(CDtBinderChangeEventArgs.DtChangedSettingFlags.DocumentPrintSettings);
                    // Zoom recalculation is always requested here, so a standard-width or page-all
                    // zoom can follow changes in the page set. The composition flag decides
                    // whether contents pages are carried over in updateCore, and the
                    // print-settings flag decides whether print settings are reread there.
                    CDtWorkPaneUpdateInformation information = this.CreateWorkPaneUpdateInformation(imageData.ImageInformationList, true, isCompositionChange, isDocumentPrintSettingsChanged);
                    IList<int> forcedRemakeNoList = null;
                    bool isRemakeImage = i_args.PrevewUpdateModeFlags.HasFlag(CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags.RemakeImage);
                    // When the whole image set is not being remade, only the pages the event
                    // reports as updated are forced to regenerate. With RemakeImage set the list
                    // stays null, and Update would ignore it anyway when i_isRemakeImage is true.
                    if (!isRemakeImage)
                    {
                        forcedRemakeNoList = CDtWorkPaneAssistant.GetUpdatedPageIndexList(i_args);
                    }

                    // Not an append: PrintPages is replaced by the creator's full result, and
                    // image creation is paused meanwhile.
                    this.Update(false, information, new CDtFacadeDocumentInformation(this.BinderStatusViewModel), isRemakeImage, forcedRemakeNoList);
                    // The history is cloned and stored after the pages are rebuilt, so it names
                    // the generation these pages now reflect.
                    this.m_updatedImageHistory = (CDtHistory)imageData.ImageHistory.Clone();

                    // Rows must be rebuilt before UpdateLayoutState, because that call lays out
                    // pages from PrivateRows. Both use the viewport size and offsets last pushed
                    // in from the view.
                    this.UpdateRows(this.ViewportWidth, this.ViewportHeight);
                    this.UpdateLayoutState(new Rect(this.HorizontalOffset, this.VerticalOffset, this.ViewportWidth, this.ViewportHeight), this.ExtentWidth);
                }
            }
        }

        /// <summary>
        /// ビュー更新が必要かどうかを返します。
        /// </summary>
        /// <param name="i_args">ビュー更新イベント引数。</param>
        /// <returns>ビュー更新が必要であれば true, なければ false。</returns>
        protected override bool IsUpdateNecessary(CDtImportUpdateViewEventArgs i_args)
        {
            // Accepts only update-page events that carry an image history. That history is
            // compared with the one stored by the last full update: equal or newer passes, and an
            // event whose history compares lower than the stored one is logged and ignored. When
            // nothing has been stored yet, any history passes.
            bool result = false;
            if (i_args != null && i_args.UpdateViewInformation != null)
            {
                if (CDtWorkPaneAssistant.IsUpdatePageEvent(i_args))
                {
                    CDtHistory imageHistory = CDtWorkPaneAssistant.GetImageHistory(i_args);
                    if (imageHistory != null)
                    {
                        if (this.m_updatedImageHistory != null)
                        {
                            if (0 <= imageHistory.CompareTo(this.m_updatedImageHistory))
                            {
                                result = true;
                            }
                            else
                            {
                                CDtDefines.Logger.LogWarning("ignored the information having an old imageHistory({0}).", new object[] { imageHistory });
                            }
                        }
                        else
                        {
                            result = true;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// ビューを更新します。
        /// </summary>
        /// <param name="i_args">画像生成通知イベント引数。</param>
        protected override void Update(CDtImportUpdateViewEventArgs i_args)
        {
            // Append path: the creator patches only the changed print pages and image creation is
            // not paused. The zoom handed to the assistant is the current binder zoom. This path
            // does not record m_updatedImageHistory; only full updates do.
            if (i_args != null && i_args.UpdateViewInformation != null)
            {
                CDtWorkPaneUpdateInformation information = CDtWorkPaneAssistant.CreateWorkPaneUpdateInformation(this.BinderStatusViewModel.Zoom, i_args);
                if (information != null)
                {
                    // The cache manager is created here if no earlier initialization has created
                    // it, because the append update below adds and removes cached images.
                    if (this.m_workPaneHelper.IsCacheManagerNull())
                    {
                        this.initializeCacheManager();
                    }

                    CDtDefines.Logger.LogPerformance("Preview枠描画（Invoke後）");
                    this.Update(true, information, CDtWorkPaneAssistant.CreateViewUpdateDocumentInformation(i_args), false, null);
                }
            }
        }

        /// <summary>
        /// 保存処理後、ビューを更新します。
        /// </summary>
        protected override void UpdateAfterSave()
        {
            try
            {
                // After the base class finishes its save handling, the pane is rebuilt from the
                // model without a zoom recalculation; forcedUpdateView returns early while the
                // application is ending.
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".UpdateAfterSave");

                base.UpdateAfterSave();
                this.forcedUpdateView();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".UpdateAfterSave");
            }
        }

        /// <summary>
        /// 初期化が必要かどうかを取得します。
        /// </summary>
        /// <returns>初期化が必要であれば true, なければ false。</returns>
        protected override bool CanInitializeData()
        {
            bool result = false;
            try
            {
                // Both the base conditions and the CanInitializeWorkPane flag of InitializeStatus
                // must hold; when the base already returns false, the flag is not read.
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".CanInitializeData");
                result = base.CanInitializeData();
                if (result && !this.BinderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane))
                {
                    result = false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".CanInitializeData", "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// データを初期化します。
        /// </summary>
        protected override void InitializeData()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".InitializeData");
                CDtDefines.Logger.LogPerformanceStart(LOG_CLASS_NAME + ".InitializeData");

                base.InitializeData();

                // IsAvailable is set before the first update, so binder change notifications
                // raised from here on are accepted.
                this.IsAvailable = true;

                if (this.m_workPaneHelper.IsCacheManagerNull())
                {
                    this.initializeCacheManager();
                }

                // First full build: the layout and all images are remade, and the zoom and print
                // settings are computed. The composition is treated as changed, so no contents
                // page indexes are carried over from the old, empty pages.
                CDtImageInformationData imageData = CDtWorkPaneAssistant.GetImageInformation(this.BinderStatusViewModel, true);
                CDtWorkPaneUpdateInformation information = this.CreateWorkPaneUpdateInformation(imageData.ImageInformationList, true, true, true);
                this.Update(false, information, new CDtFacadeDocumentInformation(this.BinderStatusViewModel), true, null);
                this.m_updatedImageHistory = (CDtHistory)imageData.ImageHistory.Clone();

                // The layout mode is set from the zoom mode only after the print pages exist.
                this.updateLayoutMode();

                CDtWorkPaneAssistant.UpdatePreviewSmoothing(this.BinderStatusViewModel);

                // The image creator is initialized here only when the work pane may initialize; if
                // that flag appears later, PostBinderStatusViewModelPropertyChangedEventHandler
                // does it. StartCreatingImage is called in both cases.
                if (this.BinderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane))
                {
                    this.m_workPaneHelper.InitializeCreatingImage();
                }

                this.m_workPaneHelper.StartCreatingImage();

                // These two subscriptions are removed in DisposeOfData, so each InitializeData is
                // meant to be paired with one DisposeOfData to avoid duplicate handlers.
                this.BinderStatusViewModel.CommonStatusViewModel.DocumentViewModel.PropertyChanged += this.documentViewModelPropertyChangedEventHandler;
                this.BinderStatusViewModel.CommonStatusViewModel.PropertyChanged += this.commonStatusViewModelPropertyChangedEventHandler;

                this.BinderStatusViewModel.InitializeFocus();
            }
            finally
            {
                CDtDefines.Logger.LogPerformanceEnd(LOG_CLASS_NAME + ".InitializeData");
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".InitializeData");
            }
        }

        /// <summary>
        /// Determines whether [is range selecting].
        /// </summary>
        /// <returns>
        /// <c>true</c> if [is range selecting]; otherwise, <c>false</c>.
        /// </returns>
        protected bool IsRangeSelecting()
        {
            // Any SelectionRect other than Rect.Empty counts as range selecting, even a zero-size
            // rectangle at a point.
            return !this.SelectionRect.IsEmpty;
        }

        /// <summary>
        /// ズーム情報を更新します。
        /// </summary>
        protected void UpdateZoomData()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".UpdateZoomData");
                // Gives the zoom calculator the image information the print pages hold now, as an
                // entire update; nothing happens when the calculator is inactive.
                this.updateZoomData(this.GetImageInformationFromPrintPage().ToList());
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".UpdateZoomData");
            }
        }

        /// <summary>
        /// ズーム値を更新します。
        /// </summary>
        /// <param name="i_zoom">ズーム値</param>
        /// <param name="i_canExecuteZoomChangedCommand">ズーム値変更コマンドの実行可否を表す値</param>
        protected void UpdateZoom(double i_zoom, bool i_canExecuteZoomChangedCommand)
        {
            // The flag is set only for the duration of the Zoom assignment and restored in
            // finally, even if the setter throws. Code reached from the Zoom setter therefore sees
            // i_canExecuteZoomChangedCommand, and the field otherwise keeps its earlier value.
            bool currentCommandState = this.m_canExecuteZoomChangedCommand;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".UpdateZoom", "Argument1 = {0} : Argument2 = {1}", new object[] { i_zoom, i_canExecuteZoomChangedCommand });
                this.m_canExecuteZoomChangedCommand = i_canExecuteZoomChangedCommand;
                this.BinderStatusViewModel.Zoom = i_zoom;
            }
            finally
            {
                this.m_canExecuteZoomChangedCommand = currentCommandState;
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".UpdateZoom");
            }
        }

        /// <summary>
        /// ズーム値を計算します。
        /// </summary>
        /// <param name="i_zoomMode">対象のズーム倍率</param>
        /// <returns>ズーム値</returns>
        protected double CalculateZoom(DtZoomModes i_zoomMode)
        {
            double result = 0;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".CalculateZoom", "Argument1 = {0}", new object[] { i_zoomMode });
                // With an inactive calculator the result stays 0 for every mode.
                if (this.m_workPaneHelper.IsZoomCalculatorActive())
                {
                    switch (i_zoomMode)
                    {
                    case DtZoomModes.StandardsWidth:
                        // Standard width asks CalculateViewportSize for the size with a vertical
                        // scroll bar assumed and no horizontal one, combined with the bars the
                        // view currently reports as Visible.
                        Size standardsWidthSize = this.getViewportSize(true, false);
                        result = this.m_workPaneHelper.GetZoomOfStandardsWidthMode(standardsWidthSize.Width);
                        break;
                    case DtZoomModes.PageAll:
                        // Page-all assumes a vertical scroll bar only when there is more than one
                        // print page: three pages pass true, while zero or one pass false.
                        Size pageAllModeSize = this.getViewportSize(1 < this.PrintPages.Count, false);
                        result = this.m_workPaneHelper.GetZoomOfPageAllMode(pageAllModeSize.Width, pageAllModeSize.Height);
                        break;
                    case DtZoomModes.ActualSize:
                    case DtZoomModes.StandardsHeight:
                    default:
                        // Actual size, standard height and any other mode keep the current binder
                        // zoom, only rounded by the calculator.
                        result = this.m_workPaneHelper.GetRoundedZoom(this.BinderStatusViewModel.Zoom);
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".CalculateZoom", "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// ワークペインの行を更新します。
        /// </summary>
        /// <param name="i_viewportWidth">ビューポートの幅</param>
        /// <param name="i_viewportHeight">ビューポートの高さ</param>
        protected void UpdateRows(double i_viewportWidth, double i_viewportHeight)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".UpdateRows", "Argument1 = {0} : Argument2 = {1}", new object[] { i_viewportWidth, i_viewportHeight });

                // Row breaking depends on the viewport size, the zoom mode and the current print
                // pages, so this must follow any change to them; the PrivateRows setter then
                // refreshes Rows.
                this.PrivateRows = this.m_workPaneHelper.GetRowInformation(new Size(i_viewportWidth, i_viewportHeight), this.BinderStatusViewModel.ZoomMode, this.PrintPages);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".UpdateRows");
            }
        }

        /// <summary>
        /// ワークペインのレイアウト状態を更新します。
        /// </summary>
        /// <param name="i_viewportRect">ビューポートの矩形領域</param>
        /// <param name="i_extentWidth">スクロール エリアの横幅</param>
        protected void UpdateLayoutState(Rect i_viewportRect, double i_extentWidth)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".UpdateLayoutState", "Argument1 = {0} : Argument2 = {1}", new object[] { i_viewportRect, i_extentWidth });

                // The helper updates the print pages' layout state for this viewport rectangle and
                // extent width, using PrivateRows and the current direction. GeneratingIndex is
                // read back afterwards, so it matches this layout pass.
                this.m_workPaneHelper.UpdatePrintPageLayoutState(i_viewportRect, i_extentWidth, this.LayoutDirection, this.PrivateRows, this.PrintPages);

                this.GeneratingIndex = this.m_workPaneHelper.GetGeneratingIndex();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".UpdateLayoutState");
            }
        }

        /// <summary>
        /// 最初に表示されている印刷ページを再調整します。
        /// </summary>
        protected void UpdateVisibleFirst()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".UpdateVisibleFirst");
                // Does nothing once the layout manager is gone. The finally block clears
                // m_updateVisibleFirstOperation, which marks the scheduled call as consumed
                // whether or not it completed.
                if (!this.m_workPaneHelper.IsLayoutManagerNull())
                {
                    this.m_workPaneHelper.UpdateVisibleFirst();
                }
            }
            finally
            {
                this.m_updateVisibleFirstOperation = null;
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".UpdateVisibleFirst");
            }
        }

        /// <summary>
        /// 対象の場所が原稿ページ エリア内かどうかを判定します。
        /// </summary>
        /// <param name="i_targetPoint">対象の場所</param>
        /// <returns>原稿ページ エリア内であれば true, なければ false。</returns>
        protected bool IsManuscriptPageHit(Point i_targetPoint)
        {
            // Tests the point against each manuscript page rectangle in absolute pane coordinates,
            // built by getManuscriptPageRectQuery; Any stops at the first hit.
            return this.getManuscriptPageRectQuery().Where(rect => { return rect.Contains(i_targetPoint); }).Any();
        }

        /// <summary>
        /// 対象となる矩形領域と重なる原稿ページのインデックスを取得します。
        /// </summary>
        /// <param name="i_targetRect">矩形を表すオブジェクト</param>
        /// <returns>原稿ページ インデックスのコレクション</returns>
        protected IList<int> GetIntersectingPageIndexes(Rect i_targetRect)
        {
            // The index is the position in the flattened sequence of manuscript pages across all
            // print pages in PrintPages order, the numbering also used by getManuscriptPageRect
            // and IsManuscriptPageVisible. With print pages holding 2 and 3 manuscript pages, the
            // second page of the second print page has index 3.
            return this.getManuscriptPageRectQuery().Select((rect, index) => { return new { rect, index }; })
                .Where(element => { return i_targetRect.IntersectsWith(element.rect); })
                .Select(element => { return element.index; })
                .ToList();
        }

        /// <summary>
        /// 指定したページが可視かどうかを取得します。
        /// </summary>
        /// <param name="i_pageIndex">ページ インデックス</param>
        /// <param name="i_isAllVisible">ページ全体の可視を確認するかどうかを表す値</param>
        /// <returns>可視であれば true, ないなら false</returns>
        protected bool IsManuscriptPageVisible(int i_pageIndex, bool i_isAllVisible)
        {
            // An index out of range yields Rect.Empty from getManuscriptPageRect and therefore
            // false. With i_isAllVisible the whole page must lie inside the actual viewport;
            // otherwise any overlap is enough.
            bool isVisible = false;
            Rect pageRect = this.getManuscriptPageRect(i_pageIndex);
            if (!pageRect.IsEmpty)
            {
                isVisible = this.isVisibleInViewport(pageRect, i_isAllVisible);
            }

            return isVisible;
        }

        /// <summary>
        /// 対象の原稿ページの矩形領域を取得します。
        /// </summary>
        /// <param name="i_pageIndex">対象の原稿ページのインデックス</param>
        /// <param name="i_isAllVisible">対象の原稿ページの矩形領域全体が可視であるかどうかを判定する場合は <c>true</c>、そうでなければ <c>false</c></param>
        /// <returns>原稿ページの矩形領域</returns>
        protected Rect GetScrollTargetManuscriptPageRect(int i_pageIndex, bool i_isAllVisible)
        {
            // A visible manuscript page returns its own rectangle. Otherwise a viewport-sized
            // rectangle is placed at the top-left of its print page. If the manuscript page would
            // be visible there, the whole print page is the target; if not, as with a large page
            // at high zoom, the manuscript page itself is the target.
            Rect resultRect = Rect.Empty;
            Rect manuscriptPageRect = this.getManuscriptPageRect(i_pageIndex);
            if (!this.IsManuscriptPageVisible(i_pageIndex, i_isAllVisible))
            {
                Rect printPageRect = this.getPrintPageRectIncludingManuscriptPage(i_pageIndex);
                Rect viewportRect = new Rect(printPageRect.TopLeft, new Size(this.ViewportWidth, this.ViewportHeight));
                if (isVisible(manuscriptPageRect, viewportRect, i_isAllVisible))
                {
                    resultRect = printPageRect;
                }
                else
                {
                    resultRect = manuscriptPageRect;
                }
            }
            else
            {
                resultRect = manuscriptPageRect;
            }

            return resultRect;
        }

        /// <summary>
        /// 原稿ページの ViewModel を 印刷ページ単位の原稿ページ インデックスへ変換します。
        /// </summary>
        /// <param name="i_pageViewModel">原稿ページ</param>
        /// <returns>印刷ページ単位の原稿ページ インデックス</returns>
        protected int ConvertToPageIndexInPrintPage(CDtPageViewModel i_pageViewModel)
        {
            // ImageNo is one-based, so ImageNo 3 selects PrintPages[2]. The result is the page's
            // position within that print page, or -1 when that print page is missing or does not
            // contain the view model.
            int result = -1;
            CDtPrintPageViewModel printPage = this.PrintPages.ElementAtOrDefault(i_pageViewModel.ImageNo - 1);
            if (printPage != null)
            {
                result = printPage.Pages.IndexOf(i_pageViewModel);
            }

            return result;
        }

        /// <summary>
        /// 最初に表示されている印刷ページを基準とした遅延スクロールを予約します。
        /// </summary>
        protected void ReserveDeferredScroll()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".ReserveDeferredScroll");
                // Only the first reservation records the first visible print page; later calls
                // keep that index until DisposeOfData or other code clears the data. The new data
                // has no DispatcherOperation, so IsQueued stays false until one is attached.
                if (this.m_deferredScrollData == null)
                {
                    this.m_deferredScrollData = new CDtDeferredScrollData();
                    this.m_deferredScrollData.PrintPageIndex = this.m_workPaneHelper.GetVisibleFirstPrintPageIndex();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".ReserveDeferredScroll");
            }
        }

        /// <summary>
        /// 指定した印刷ページを含む行へスクロールします。
        /// </summary>
        /// <param name="i_printPageIndex">印刷ページ インデックス</param>
        /// <param name="i_verticalOffsetInRow">行内での垂直オフセット</param>
        protected void ScrollToPrintPage(int i_printPageIndex, double i_verticalOffsetInRow)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".ScrollToPrintPage", "Argument1 = {0} : Argument2 = {1}", new object[] { i_printPageIndex, i_verticalOffsetInRow });
                // Finds the row that holds the print page and scrolls to the row's top plus the
                // offset, clamped to be non-negative, leaving the horizontal offset as it is. For
                // a row at Y = 480, an offset of 25 scrolls to 505 and an offset of -10 scrolls to
                // 480. Without a matching row nothing happens, and the base ExecuteScrollCommand
                // is empty, so the scroll itself comes from an override.
                CDtRowInformation rowInformation = CDtWorkPaneAssistant.GetRowInformation(i_printPageIndex, this.PrivateRows);
                if (rowInformation != null)
                {
                    double offsetInRow = Math.Max(0, i_verticalOffsetInRow);
                    double verticalOffset = rowInformation.Rect.Y + offsetInRow;
                    this.ExecuteScrollCommand(this.HorizontalOffset, verticalOffset);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".ScrollToPrintPage");
            }
        }

        /// <summary>
        /// 現在のズーム モードを印刷ページに適用します。
        /// </summary>
        protected void ApplyZoomMode()
        {
            bool isStartCreatingImage = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".ApplyZoomMode");
                // Image creation is paused while the print pages are rebuilt for the new zoom
                // mode, and finally restarts it only if it was running. The failure flag is
                // cleared so that the next round of images can be attempted.
                isStartCreatingImage = this.m_workPaneHelper.StopCreatingImage(false);
                this.m_hasImageCreationFailureOccurred = false;
                this.m_workPaneHelper.ResetLayoutManager();
                // The creator works on the existing PrintPages instance with the current
                // logical-zoom choice and scaling mode; the layout mode is refreshed afterwards to
                // match the zoom mode.
                CDtPrintPageViewModelCreator creator = new CDtPrintPageViewModelCreator(
                    this.PrintPages,
                    isLogicalZoomMode(this.BinderStatusViewModel.ZoomMode),
                    this.BinderStatusViewModel.CommonStatusViewModel.PreviewImageScalingMode,
                    this.BinderStatusViewModel.ResourceManager);
                creator.ApplyZoomModeToPrintPages(this.LayoutDirection);
                this.updateLayoutMode();
            }
            finally
            {
                if (isStartCreatingImage)
                {
                    this.m_workPaneHelper.StartCreatingImage();
                }

                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".ApplyZoomMode");
            }
        }

        /// <summary>
        /// 丸めたズーム値を取得します。
        /// </summary>
        /// <param name="i_zoom">ズーム値</param>
        /// <returns>丸めたズーム値</returns>
        protected double GetRoundedZoom(double i_zoom)
        {
            // Unlike CalculateZoom, this returns the input unchanged, not 0, when the calculator
            // is inactive.
            double result = i_zoom;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".GetRoundedZoom", "Argument1 = {0}", new object[] { i_zoom });
                if (this.m_workPaneHelper.IsZoomCalculatorActive())
                {
                    result = this.m_workPaneHelper.GetRoundedZoom(i_zoom);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".GetRoundedZoom", "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// 印刷ページ単位の ViewModel からイメージ情報を取得します。
        /// </summary>
        /// <returns>イメージ情報の列挙</returns>
        protected IEnumerable<CDtImageInformation> GetImageInformationFromPrintPage()
        {
            IEnumerable<CDtImageInformation> result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".GetImageInformationFromPrintPage");
                // The result is a deferred query over PrintPages that is evaluated only when
                // enumerated, so the logged return is the query object. Callers that need a fixed
                // list call ToList, as UpdateZoomData and getLatestImageInformation do.
                result = this.PrintPages.Select(printPage => { return printPage.ImageInformation; });
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".GetImageInformationFromPrintPage", "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// ワークペインの更新に必要なパラメータ群を作成します。
        /// </summary>
        /// <param name="i_imageInformation">イメージ情報のリスト</param>
        /// <param name="i_isZoomCalculationNecessary">ズーム値計算が必要かどうかを表す値</param>
        /// <param name="i_isCompositionChanged">コンポジションファイル情報が変更されたかどうかを表す値</param>
        /// <param name="i_isDocumentPrintSettingsChanged">ドキュメントの印刷設定が変更されたかどうかを表す値</param>
        /// <returns>ワークペインの更新に必要なパラメータ群</returns>
        protected CDtWorkPaneUpdateInformation CreateWorkPaneUpdateInformation(IList<CDtImageInformation> i_imageInformation, bool i_isZoomCalculationNecessary, bool i_isCompositionChanged, bool i_isDocumentPrintSettingsChanged)
        {
            CDtWorkPaneUpdateInformation information = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".CreateWorkPaneUpdateInformation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", new object[] { i_imageInformation, i_isZoomCalculationNecessary, i_isCompositionChanged, i_isDocumentPrintSettingsChanged });
                information = new CDtWorkPaneUpdateInformation();
                // The image list is copied before it is stored. CutoffImageNo is one more than the
                // smaller of the current print page count and the new image count. With 5 print
                // pages and 3 images, 2 are removed and the cutoff is 4; with 3 pages and 5 images
                // nothing is removed and the cutoff is also 4; with no pages it is 1.
                information.SetInformationList(new List<CDtImageInformation>(i_imageInformation));
                information.IsZoomCalculationNecessary = i_isZoomCalculationNecessary;
                information.IsCompositionChanged = i_isCompositionChanged;
                information.IsDocumentPrintSettingsChanged = i_isDocumentPrintSettingsChanged;
                int removedCount = Math.Max(0, this.PrintPages.Count - i_imageInformation.Count);
                information.CutoffImageNo = this.PrintPages.Count - removedCount + 1;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".CreateWorkPaneUpdateInformation", "Return = {0}", new object[] { information });
            }

            return information;
        }

        /// <summary>
        /// ワークペインの状態を更新します。
        /// </summary>
        /// <param name="i_isAppend">印刷ページを追加で入れるかどうかを表す値</param>
        /// <param name="i_information">ワークペインの更新のために必要となるパラメータ群</param>
        /// <param name="i_binderDocumentInformation">ドキュメント情報</param>
        /// <param name="i_isRemakeImage">イメージを再作成するかどうかを表す値</param>
        /// <param name="i_forcedRemakeImagePageIndexes">強制的にイメージを再作成するページ インデックスの一覧</param>
        protected void Update(bool i_isAppend, CDtWorkPaneUpdateInformation i_information, IDtBinderDocumentInformation i_binderDocumentInformation, bool i_isRemakeImage, IList<int> i_forcedRemakeImagePageIndexes)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".Update", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", new object[] { i_isAppend, i_information, i_binderDocumentInformation, i_isRemakeImage, i_forcedRemakeImagePageIndexes });
                IList<int> forcedRemakeImageNoList = null;
                // Page indexes are converted to image numbers only when at least one is given and
                // the whole image set is not being remade; in every other case updateCore receives
                // null.
                if (i_forcedRemakeImagePageIndexes != null && 0 < i_forcedRemakeImagePageIndexes.Count && !i_isRemakeImage)
                {
                    forcedRemakeImageNoList = CDtWorkPaneAssistant.ConvertPageIndexToImageNo(i_forcedRemakeImagePageIndexes, i_information.InformationList);
                }

                this.updateCore(i_isAppend, i_information, i_binderDocumentInformation, i_isRemakeImage, forcedRemakeImageNoList);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".Update");
            }
        }

        /// <summary>
        /// 指定したページが可視かどうかを取得します。
        /// </summary>
        /// <param name="i_index">LayoutedPageのインデックス</param>
        /// <returns>可視であれば true, ないなら false</returns>
        protected bool IsPrintPageVisible(int i_index)
        {
            bool isVisible = false;
            // Uses the print page's full X, Y, Width and Height box, not just its preview image,
            // and always requires the whole box inside the actual viewport; an index out of range
            // gives false.
            CDtPrintPageViewModel page = this.PrintPages.ElementAtOrDefault(i_index);
            if (page != null)
            {
                Rect pageRect = new Rect(page.X, page.Y, page.Width, page.Height);
                isVisible = this.isVisibleInViewport(pageRect, true);
            }

            return isVisible;
        }

        /// <summary>
        /// 指定位置にあるイメージを含む印刷ページを取得します。
        /// </summary>
        /// <param name="i_targetPoint">対象の場所</param>
        /// <returns>指定位置にある印刷ページ情報</returns>
        protected CDtPrintPageViewModel GetPrintPageContainingHitImage(Point i_targetPoint)
        {
            // Only preview image rectangles are hit, so margins and gaps between pages return
            // null; where rectangles overlap, the first print page in order wins.
            return this.PrintPages.Select(printPage => new { printPage, imageRect = printPage.GetPreviewImageRect() })
                .Where(e => e.imageRect.Contains(i_targetPoint))
                .Select(e => e.printPage)
                .FirstOrDefault();
        }

        /// <summary>
        /// 検索の起点となる印刷ページ インデックスから、最初の原稿ページを取得します。
        /// </summary>
        /// <param name="i_startPrintPageIndex">検索の起点とする印刷ページ インデックス</param>
        /// <param name="i_isReverseSequence">逆方向に検索するかどうかを表す値</param>
        /// <param name="i_expectsContents">見出しページを排除するかどうかを表す値</param>
        /// <returns>検索した最初の原稿ページを表すオブジェクト</returns>
        protected CDtPageViewModel GetFirstManuscriptPage(int i_startPrintPageIndex, bool i_isReverseSequence, bool i_expectsContents)
        {
            // A null manuscript start makes the search begin at the first page of the start print
            // page, or at its last page when searching in reverse.
            return this.GetFirstManuscriptPage(i_startPrintPageIndex, null, i_isReverseSequence, i_expectsContents);
        }

        /// <summary>
        /// 検索の起点を原稿ページ インデックスで指定して、最初の原稿ページを取得します。
        /// </summary>
        /// <param name="i_startPrintPageIndex">検索の起点とする印刷ページ インデックス</param>
        /// <param name="i_startManuscriptPageIndex">印刷ページ単位で検索の起点とする原稿ページ インデックス</param>
        /// <param name="i_isReverseSequence">逆方向に検索するかどうかを表す値</param>
        /// <param name="i_expectsContents">見出しページを排除するかどうかを表す値</param>
        /// <returns>検索した最初の原稿ページを表すオブジェクト</returns>
        protected CDtPageViewModel GetFirstManuscriptPage(int i_startPrintPageIndex, int? i_startManuscriptPageIndex, bool i_isReverseSequence, bool i_expectsContents)
        {
            CDtPageViewModel result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".GetFirstManuscriptPage", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", new object[] { i_startPrintPageIndex, i_startManuscriptPageIndex, i_isReverseSequence, i_expectsContents });
                // Walks print pages from i_startPrintPageIndex forward or backward and returns the
                // first manuscript page found; with i_expectsContents, pages whose IsContents is
                // true are passed over. The manuscript start applies only to the first print page
                // visited, and a start outside that page's range skips it. Null is returned when
                // the walk leaves PrintPages without a match.
                int searchPrintPageIndex = i_startPrintPageIndex;
                int? manuscriptPageIndex = i_startManuscriptPageIndex;

                while (0 <= searchPrintPageIndex && searchPrintPageIndex < this.PrintPages.Count)
                {
                    ObservableCollection<CDtPageViewModel> pages = this.PrintPages[searchPrintPageIndex].Pages;
                    int searchIndex = 0;
                    if (!manuscriptPageIndex.HasValue)
                    {
                        if (i_isReverseSequence)
                        {
                            searchIndex = pages.Count - 1;
                        }
                    }
                    else
                    {
                        searchIndex = manuscriptPageIndex.Value;
                        // Cleared after first use, so every later print page is scanned from its
                        // default start.
                        manuscriptPageIndex = null;
                    }

                    if (0 <= searchIndex && searchIndex < pages.Count)
                    {
                        while (0 <= searchIndex && searchIndex < pages.Count)
                        {
                            result = pages[searchIndex];

                            // Forward from print page 2 at manuscript 1, with pages [A, B
                            // (contents), C] and i_expectsContents set: B is rejected and C is
                            // returned. If every remaining page were contents, the search would
                            // move on to print page 3 at index 0.
                            if (i_expectsContents && result.IsContents)
                            {
                                result = null;
                            }

                            if (result != null)
                            {
                                break;
                            }

                            if (!i_isReverseSequence)
                            {
                                searchIndex++;
                            }
                            else
                            {
                                searchIndex--;
                            }
                        }

                        // result is non-null only when the inner loop broke on a match, so it also
                        // serves as the found flag for the outer loop.
                        if (result != null)
                        {
                            break;
                        }
                    }

                    if (!i_isReverseSequence)
                    {
                        searchPrintPageIndex++;
                    }
                    else
                    {
                        searchPrintPageIndex--;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".GetFirstManuscriptPage", "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// 指定位置を原稿ページ単位の差し込みマーク区画エリア位置に変換します。
        /// </summary>
        /// <param name="i_targetPoint">対象の場所</param>
        /// <param name="i_targetManuscriptPage">原稿ページの ViewModel</param>
        /// <returns>原稿ページ単位の差し込みマーク区画エリア位置</returns>
        protected Point ConvertToManuscriptPageDivisionAreaPoint(Point i_targetPoint, CDtPageViewModel i_targetManuscriptPage)
        {
            // Turns an absolute pane point into one relative to the manuscript page's division
            // area by subtracting the preview image's top-left and then the division area offset.
            // With the image at (100, 50) and DivisionArea at (20, 10), the point (150, 90)
            // becomes (30, 30). A null page or a missing print page returns the input unchanged.
            Point resultPoint = i_targetPoint;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".ConvertToManuscriptPageDivisionAreaPoint", "Argument1 = {0} : Argument2 = {1}", new object[] { i_targetPoint, i_targetManuscriptPage });
                if (i_targetManuscriptPage == null)
                {
                    return resultPoint;
                }

                // ImageNo is one-based, hence the subtraction.
                CDtPrintPageViewModel printPage = this.PrintPages.ElementAtOrDefault(i_targetManuscriptPage.ImageNo - 1);
                if (printPage != null)
                {
                    Point printPageTopLeft = printPage.GetPreviewImageRect().TopLeft;
                    resultPoint = new Point(
                        i_targetPoint.X - printPageTopLeft.X - i_targetManuscriptPage.DivisionArea.X,
                        i_targetPoint.Y - printPageTopLeft.Y - i_targetManuscriptPage.DivisionArea.Y);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".ConvertToManuscriptPageDivisionAreaPoint", "Return = {0}", new object[] { resultPoint });
            }

            return resultPoint;
        }

        /// <summary>
        /// 指定位置にある印刷ページ単位の情報を取得します。
        /// </summary>
        /// <param name="i_targetPoint">対象の場所</param>
        /// <returns>指定位置にある印刷ページ単位の情報</returns>
        protected CDtPrintPageViewModel GetPrintPageContainingHitArea(Point i_targetPoint)
        {
            CDtPrintPageViewModel result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".GetPrintPageContainingHitArea", "Argument1 = {0}", new object[] { i_targetPoint });

                CDtRowInformation targetRow = null;
                // The first row whose bottom is at or below the point's Y is chosen, so a point in
                // the gap above a row belongs to that row. A point below every row matches nothing
                // and falls through to the last print page.
                foreach (CDtRowInformation rowInformation in this.PrivateRows)
                {
                    if (i_targetPoint.Y <= rowInformation.Rect.Bottom)
                    {
                        targetRow = rowInformation;
                        break;
                    }
                }

                if (targetRow != null)
                {
                    // Every page except the last in the row owns the area from its preview image
                    // out to halfway across the gap to each neighbour (see
                    // getPrintPageAreaWithinRow). The last page takes whatever X remains, so every
                    // X inside a row finds a page.
                    for (int i = 0; i < targetRow.ItemCount; ++i)
                    {
                        int pagesIndex = targetRow.Index + i;
                        CDtPrintPageViewModel page = this.PrintPages.ElementAtOrDefault(pagesIndex);
                        // If the row lists more items than PrintPages holds, the scan stops and
                        // the fallback below applies.
                        if (page == null)
                        {
                            break;
                        }

                        // Reaching the last item means the point lies beyond every earlier item's
                        // area in reading direction.
                        if (i == targetRow.ItemCount - 1)
                        {
                            result = page;
                            break;
                        }

                        Rect pageAreaRect = this.getPrintPageAreaWithinRow(targetRow, i);
                        // An empty area, returned by the guards of getPrintPageAreaWithinRow,
                        // skips this page.
                        if (!pageAreaRect.IsEmpty)
                        {
                            // Left to right, the first page whose area's right edge is at or past
                            // X wins: areas ending at 230 and 470 put X = 300 on the second page.
                            // Right to left the first page is the rightmost one, so the first page
                            // whose area's left edge is at or before X wins.
                            if (this.LayoutDirection.Equals(DtLayoutDirection.LeftToRight))
                            {
                                if (!(i_targetPoint.X <= pageAreaRect.Right))
                                {
                                    continue;
                                }
                                else
                                {
                                    result = page;
                                    break;
                                }
                            }
                            else
                            {
                                if (pageAreaRect.Left <= i_targetPoint.X)
                                {
                                    result = page;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (result == null)
                {
                    // The fallback for a point below all rows or an unmatched row; with an empty
                    // PrintPages it returns null.
                    result = this.PrintPages.LastOrDefault();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".GetPrintPageContainingHitArea", "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// 指定座標が印刷ページ エリア上にあり、かつ中心より前にあるかどうかを判定します。
        /// </summary>
        /// <param name="i_printPageViewModel">印刷ページ単位 ViewModel</param>
        /// <param name="i_position">座標</param>
        /// <returns><c>true</c>、前を指し示していれば;そうでなければ、<c>false</c></returns>
        protected bool IsPositionBeforeWithinPrintPageArea(CDtPrintPageViewModel i_printPageViewModel, Point i_position)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".IsPositionBeforeWithinPrintPageArea", "Argument1 = {0} : Argument2 = {1}", new object[] { i_printPageViewModel, i_position });

                if (i_printPageViewModel == null)
                {
                    throw new ArgumentNullException("i_printPageViewModel");
                }

                // Uses the row that holds the print page. A point above the row is before and a
                // point below it is after. Inside the row, X is compared with the horizontal
                // centre of the preview image: for an image from 100 to 300 the centre is 200, so
                // X = 150 is before in left-to-right layout and after in right-to-left, where the
                // result is inverted. With no row found the result is false.
                CDtRowInformation rowInformation = CDtWorkPaneAssistant.GetRowInformation(i_printPageViewModel.ImageNo - 1, this.PrivateRows);
                if (rowInformation != null)
                {
                    if (i_position.Y < rowInformation.Rect.Top)
                    {
                        result = true;
                    }
                    else if (rowInformation.Rect.Bottom < i_position.Y)
                    {
                        result = false;
                    }
                    else
                    {
                        Rect pageRect = i_printPageViewModel.GetPreviewImageRect();
                        double pageItemCenterX = pageRect.Left + (pageRect.Width / 2);

                        if (i_position.X < pageItemCenterX)
                        {
                            result = true;
                        }

                        if (this.LayoutDirection.Equals(DtLayoutDirection.RightToLeft))
                        {
                            result = !result;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".IsPositionBeforeWithinPrintPageArea", "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// 原稿ページの相対座標から絶対座標へ変換します。
        /// </summary>
        /// <param name="i_targetPoint">原稿ページの相対座標</param>
        /// <param name="i_targetManuscriptPage">対象の原稿ページの ViewModel</param>
        /// <returns>絶対座標</returns>
        protected Point ConvertFromManuscriptPageDivisionAreaPoint(Point i_targetPoint, CDtPageViewModel i_targetManuscriptPage)
        {
            Point resultPoint = i_targetPoint;
            try
            {
                // Inverse of ConvertToManuscriptPageDivisionAreaPoint: it adds back the preview
                // image's top-left and the division area offset, so (30, 30) with the same offsets
                // returns (150, 90). A null page or a missing print page leaves the point as
                // given.
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".ConvertFromManuscriptPageDivisionAreaPoint", "Argument1 = {0} : Argument2 = {1}", new object[] { i_targetPoint, i_targetManuscriptPage });
                if (i_targetManuscriptPage == null)
                {
                    return resultPoint;
                }

                CDtPrintPageViewModel printPage = this.PrintPages.ElementAtOrDefault(i_targetManuscriptPage.ImageNo - 1);
                if (printPage != null)
                {
                    Point printPageTopLeft = printPage.GetPreviewImageRect().TopLeft;
                    resultPoint = new Point(
                        i_targetPoint.X + printPageTopLeft.X + i_targetManuscriptPage.DivisionArea.X,
                        i_targetPoint.Y + printPageTopLeft.Y + i_targetManuscriptPage.DivisionArea.Y);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".ConvertFromManuscriptPageDivisionAreaPoint", "Return = {0}", new object[] { resultPoint });
            }

            return resultPoint;
        }

        /// <summary>
        /// 指定印刷ページ インデックスが同一行かどうかを判定します。
        /// </summary>
        /// <param name="i_printPageIndex">対象となる印刷ページ インデックス</param>
        /// <param name="i_checkPrintPageIndex">判定したい印刷ページ インデックス</param>
        /// <returns>同一行であれば <c>true</c> 、そうでなければ <c>false</c></returns>
        protected bool IsSameRow(int i_printPageIndex, int i_checkPrintPageIndex)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".IsSameRow", "Argument1 = {0} : Argument2 = {1}", new object[] { i_printPageIndex, i_checkPrintPageIndex });

                bool isVerifyPrintPageIndex = false;
                int printPageCount = this.PrintPages.Count;
                // Both indexes must lie within PrintPages. The two rows found are then compared by
                // reference, so the indexes share a row only when GetRowInformation returns the
                // same row object, and never when no row is found.
                if (0 <= i_printPageIndex && i_printPageIndex < printPageCount && 0 <= i_checkPrintPageIndex && i_checkPrintPageIndex < printPageCount)
                {
                    isVerifyPrintPageIndex = true;
                }

                if (isVerifyPrintPageIndex)
                {
                    CDtRowInformation printPageRowInformation = CDtWorkPaneAssistant.GetRowInformation(i_printPageIndex, this.PrivateRows);
                    CDtRowInformation checkPrintPageRowInformation = CDtWorkPaneAssistant.GetRowInformation(i_checkPrintPageIndex, this.PrivateRows);
                    if (printPageRowInformation != null && printPageRowInformation == checkPrintPageRowInformation)
                    {
                        result = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".IsSameRow", "Return = {0}", new object[] { result });
            }

            return result;
        }

        /// <summary>
        /// 印刷ページ単位のイメージに画像作成エラーが発生した旨の描画を行います。
        /// </summary>
        /// <param name="i_printPageViewModel">印刷ページ単位 ViewModel</param>
        /// <exception cref="ArgumentNullException"><paramref name="i_printPageViewModel"/> is <c>null</c>.</exception>
        protected static void SetFailureImage(CDtPrintPageViewModel i_printPageViewModel)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".SetFailureImage", "Argument1 = {0}", new object[] { i_printPageViewModel });
                // The preview image is cleared and the page is marked updated with a failed state;
                // being static, the method needs nothing but the page. A null argument is logged
                // as an error before the ArgumentNullException propagates.
                if (i_printPageViewModel != null)
                {
                    i_printPageViewModel.PreviewImage = null;
                    i_printPageViewModel.IsUpdated = true;
                    i_printPageViewModel.ImageState = DtImageCreateState.CreateFailure;
                }
                else
                {
                    ArgumentNullException ex = new ArgumentNullException("i_printPageViewModel");
                    CDtDefines.Logger.LogError("{0}", new object[] { ex.Message });
                    throw ex;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".SetFailureImage");
            }
        }
        #endregion

        #region プライベート メソッド
        /// <summary>
        /// 指定矩形が領域に含まれるかを判定します。
        /// </summary>
        /// <param name="i_targetRect">対象となる矩形</param>
        /// <param name="i_areaRect">比較対象となる矩形</param>
        /// <param name="i_isAllVisible">全体の可視を確認するかどうかを表す値</param>
        /// <returns>含まる場合は <c>true</c>、そうでなければ <c>false</c></returns>
        private static bool isVisible(Rect i_targetRect, Rect i_areaRect, bool i_isAllVisible)
        {
            bool isVisible = false;
            // Full-visibility mode accepts the target only when its intersection with the area
            // matches the target's X, Y, width and height within less than one unit. Rectangles
            // that do not overlap intersect to Rect.Empty, whose infinite position never passes.
            // For a 100 by 100 target at the origin and the area (0, 0, 100, 99.5), the height
            // differs by 0.5, so the target still counts as fully visible.
            if (i_isAllVisible)
            {
                Rect intersectRect = Rect.Intersect(i_targetRect, i_areaRect);
                if (Math.Abs(intersectRect.X - i_targetRect.X) < 1 && Math.Abs(intersectRect.Y - i_targetRect.Y) < 1
                    && Math.Abs(intersectRect.Height - i_targetRect.Height) < 1 && Math.Abs(intersectRect.Width - i_targetRect.Width) < 1)
                {
                    isVisible = true;
                }
            }
            else
            {
                // Partial mode is a plain overlap test.
                isVisible = i_areaRect.IntersectsWith(i_targetRect);
            }

            return isVisible;
        }

        /// <summary>
        /// 指定したズーム最小単位が、論理倍率で算出するかどうかを取得します。
        /// </summary>
        /// <param name="i_zoomMode">対象となるズーム最小単位</param>
        /// <returns>論理倍率で算出するものであれば true。そうでなければ false。</returns>
        private static bool isLogicalZoomMode(DtZoomModes i_zoomMode)
        {
            bool isLogical = false;
            // Only standard width and page-all are treated as logical zoom; actual size, standard
            // height and any unlisted mode are not. updateLayoutMode splits the modes the same
            // way.
            switch (i_zoomMode)
            {
            case DtZoomModes.StandardsWidth:
            case DtZoomModes.PageAll:
                isLogical = true;
                break;
            case DtZoomModes.ActualSize:
            case DtZoomModes.StandardsHeight:
            default:
                isLogical = false;
                break;
            }

            return isLogical;
        }

        /// <summary>
        /// ドキュメントの ViewModelのPropertyChangedイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_args">変更引数</param>
        private void documentViewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".documentViewModelPropertyChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, i_args });
                // Only IsOpenOrCreate matters: its change refreshes creation through
                // UpdateCreatingImage(false), and all other properties are ignored.
                switch (i_args.PropertyName)
                {
                case "IsOpenOrCreate":
                    this.m_workPaneHelper.UpdateCreatingImage(false);
                    break;
                default:
                    break;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".documentViewModelPropertyChangedEventHandler");
            }
        }

        /// <summary>
        /// 共通状態の ViewModelのPropertyChangedイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_args">変更引数</param>
        private void commonStatusViewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".commonStatusViewModelPropertyChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, i_args });
                // CanUpdateView refreshes creation, DisplayedAnnotation triggers a full rebuild
                // through forcedUpdateView, and PreviewImageScalingMode is pushed to the print
                // pages.
                switch (i_args.PropertyName)
                {
                case "CanUpdateView":
                    this.m_workPaneHelper.UpdateCreatingImage(false);
                    break;
                case "DisplayedAnnotation":
                    this.forcedUpdateView();
                    break;
                case "PreviewImageScalingMode":
                    this.UpdateImageScalingMode();
                    break;
                default:
                    break;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".commonStatusViewModelPropertyChangedEventHandler");
            }
        }

        /// <summary>
        /// binder status view model property changed event handler
        /// </summary>
        /// <exception cref="ArgumentNullException">i_binderStatusViewModel</exception>
        /// <exception cref="ArgumentNullException">i_args</exception>
        protected override void PostBinderStatusViewModelPropertyChangedEventHandler(CDtBinderStatusViewModel i_binderStatusViewModel, PropertyChangedEventArgs i_args)
        {
            if (i_binderStatusViewModel == null)
            {
                throw new ArgumentNullException("i_binderStatusViewModel");
            }

            if (i_args == null)
            {
                throw new ArgumentNullException("i_args");
            }

            // Both arguments are required. Whenever InitializeStatus changes and includes
            // CanInitializeWorkPane, the image creator is initialized, and creation is refreshed
            // only if that initialization returns true.
            switch (i_args.PropertyName)
            {
            case "InitializeStatus":
                if (i_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane))
                {
                    if (this.m_workPaneHelper.InitializeCreatingImage())
                    {
                        this.m_workPaneHelper.UpdateCreatingImage(false);
                    }
                }

                break;
            default:
                break;
            }
        }

        /// <summary>
        /// ViewModel内で保持したデータ群に現在の選択状態を適用します。
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_args">選択要素変更通知イベント引数</param>
        private void selectionChangedEventHandler(object i_sender, CDtSelectionChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".selectionChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, i_args });
                // Selection state is copied onto the flattened manuscript page view models only
                // when the work pane's selection changed. A scroll target is computed only when
                // the change did not originate from the work pane.
                if (CDtWorkPaneAssistant.IsWorkPaneSelectionChanged(i_args))
                {
                    CDtWorkPaneAssistant.ApplySelection(new List<CDtPageViewModel>(this.PrintPages.SelectMany(printPage => { return printPage.Pages; })), i_args);
                }

                if (!CDtWorkPaneAssistant.IsWorkPaneTrigger(i_args))
                {
                    // スクロール対象の座標
                    Point? targetScrollPoint = null;

                    // 選択された要素の最上位に対する原稿ページ インデックスを取得し、それを元に選択要素の目標スクロール位置を取得します
                    int selectedTopPageIndex = this.BinderStatusViewModel.GetWorkPaneSelectedIndexes().DefaultIfEmpty(-1).Min();
                    // The top selected index is the smallest selected manuscript page index, or -1
                    // through DefaultIfEmpty when nothing is selected, and each branch reads -1 as
                    // no page. Document, chapter and page selections each compute their own target
                    // point.
                    if (CDtWorkPaneAssistant.IsDocumentSelected(i_args))
                    {
                        targetScrollPoint = this.getDocumentScrollTargetPoint(selectedTopPageIndex, i_args);
                    }
                    else if (CDtWorkPaneAssistant.IsChapterSelected(i_args))
                    {
                        targetScrollPoint = this.getChapterScrollTargetPoint(selectedTopPageIndex, i_args);
                    }
                    else
                    {
                        targetScrollPoint = this.getPageScrollTargetPoint(selectedTopPageIndex, i_args);
                    }

                    // A null target means nothing needs scrolling, either because the target is
                    // already visible or because there is nothing to scroll to.
                    if (targetScrollPoint.HasValue)
                    {
                        this.ExecuteScrollCommand(targetScrollPoint.Value.X, targetScrollPoint.Value.Y);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".selectionChangedEventHandler");
            }
        }

        /// <summary>
        /// 印刷ページ単位のイメージ生成完了イベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント送信元オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void printPagePreviewCreationCompletedEventHandler(object i_sender, CDtCreationCompletedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".printPagePreviewCreationCompletedEventHandler", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, i_args });
                // A cancelled request or a shortage of pages leaves the view untouched. A failure
                // is handled first, by showing a message, allowing a retry or marking pending
                // pages failed, and is then still passed to setCreatedImage, which shows the
                // failure image when the page is on screen.
                if (i_args != default(CDtCreationCompletedEventArgs))
                {
                    switch (i_args.CreationResult)
                    {
                    case DtImageCreationResult.Cancel:
                    case DtImageCreationResult.ShortageOfPage:
                        break;
                    case DtImageCreationResult.Success:
                        this.setCreatedImage(i_args);
                        break;
                    case DtImageCreationResult.Failure:
                        this.handleCreateImageException(i_args);
                        this.setCreatedImage(i_args);
                        break;
                    default:
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".printPagePreviewCreationCompletedEventHandler");
            }
        }

        /// <summary>
        /// ビューポート内に目的の矩形領域が含まれているかを判定します。
        /// </summary>
        /// <param name="i_targetRect">目的の矩形領域</param>
        /// <param name="i_isAllVisible">全体の可視を確認するかどうかを表す値</param>
        /// <returns>含まれていれば true</returns>
        private bool isVisibleInViewport(Rect i_targetRect, bool i_isAllVisible)
        {
            // The viewport uses ActualVerticalOffset rather than VerticalOffset. In full mode the
            // target first grows by 0.1 on every side; that is within the one-unit tolerance of
            // isVisible, so a page whose edges coincide with the viewport still passes. Inflate
            // changes only the parameter copy.
            Rect visibleRect = getActualViewportRect();
            if (i_isAllVisible)
            {
                i_targetRect.Inflate(0.1, 0.1);
            }

            return isVisible(i_targetRect, visibleRect, i_isAllVisible);
        }

        /// <summary>
        /// 行の印刷ページが占める領域の仮想座標系を取得します。
        /// </summary>
        /// <param name="i_rowInformation">印刷ページを含む行</param>
        /// <param name="i_indexInRow">印刷ページを含む行の先頭からのインデックス</param>
        /// <returns>印刷ページが占める領域の仮想座標系</returns>
        private Rect getPrintPageAreaWithinRow(CDtRowInformation i_rowInformation, int i_indexInRow)
        {
            Rect itemAreaRect = Rect.Empty;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".getPrintPageAreaWithinRow", "Argument1 = {0} : Argument2 = {1}", new object[] { i_rowInformation, i_indexInRow });

                // Rect.Empty is returned for a null row, a position at or past the row's item
                // count, or a missing print page.
                if (i_rowInformation == null)
                {
                    return itemAreaRect;
                }

                if (i_rowInformation.ItemCount <= i_indexInRow)
                {
                    return itemAreaRect;
                }

                int printPageIndex = i_rowInformation.Index + i_indexInRow;
                CDtPrintPageViewModel printPage = this.PrintPages.ElementAtOrDefault(printPageIndex);
                if (printPage == null)
                {
                    return itemAreaRect;
                }

                CDtPrintPageViewModel prevItem = null;
                if (0 < i_indexInRow)
                {
                    prevItem = this.PrintPages.ElementAtOrDefault(printPageIndex - 1);
                }

                CDtPrintPageViewModel nextItem = null;
                // The next item must still belong to this row; a previous item exists for any
                // non-zero position in the row.
                if (printPageIndex + 1 < i_rowInformation.Index + i_rowInformation.ItemCount)
                {
                    nextItem = this.PrintPages.ElementAtOrDefault(printPageIndex + 1);
                }

                // The area spans the full row height. Horizontally it runs from this preview image
                // to halfway across the gap to each neighbour, and to the row's own edge where
                // there is no neighbour. Left to right: a previous image ending at 100, this one
                // at 120 to 220 and the next starting at 240 give an area from 110 to 230.
                double left = i_rowInformation.Rect.Left;
                double right = i_rowInformation.Rect.Right;
                Rect printPageRect = printPage.GetPreviewImageRect();
                if (this.LayoutDirection.Equals(DtLayoutDirection.LeftToRight))
                {
                    if (prevItem != null)
                    {
                        double prevRight = prevItem.GetPreviewImageRect().Right;
                        double interval = (printPageRect.Left - prevRight) / 2;
                        left = printPageRect.Left - interval;
                    }

                    if (nextItem != null)
                    {
                        double nextLeft = nextItem.GetPreviewImageRect().Left;
                        double interval = (nextLeft - printPageRect.Right) / 2;
                        right = printPageRect.Right + interval;
                    }
                }
                else
                {
                    // Right to left the next item sits on the left and the previous on the right,
                    // so their roles swap: with the next image ending at 100 and this one at 120
                    // to 220, the left edge is 110.
                    if (nextItem != null)
                    {
                        double nextRight = nextItem.GetPreviewImageRect().Right;
                        double interval = (printPageRect.Left - nextRight) / 2;
                        left = printPageRect.Left - interval;
                    }

                    if (prevItem != null)
                    {
                        double prevLeft = prevItem.GetPreviewImageRect().Left;
                        double interval = (prevLeft - printPageRect.Right) / 2;
                        right = printPageRect.Right + interval;
                    }
                }

                itemAreaRect = new Rect(left, i_rowInformation.Rect.Top, right - left, i_rowInformation.Rect.Height);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getPrintPageAreaWithinRow", "Return = {0}", new object[] { itemAreaRect });
            }

            return itemAreaRect;
        }

        /// <summary>
        /// 実際に表示されているビューポートを取得します。
        /// </summary>
        /// <returns>ビューポートの矩形</returns>
        private Rect getActualViewportRect()
        {
            // Both offsets are pushed in from the view; ActualVerticalOffset is used so the
            // rectangle matches what is really shown.
            return new Rect(this.HorizontalOffset, this.ActualVerticalOffset, this.ViewportWidth, this.ViewportHeight);
        }

        /// <summary>
        /// スクロール バーの有無を考慮したビューポートのサイズを取得します。
        /// </summary>
        /// <param name="i_verticalScrollBarVisible">垂直スクロール バーの有無</param>
        /// <param name="i_horizontalScrollBarVisible">水平スクロール バーの有無</param>
        /// <returns>ビューポートのサイズを表す値</returns>
        private Size getViewportSize(bool i_verticalScrollBarVisible, bool i_horizontalScrollBarVisible)
        {
            Size resultSize = new Size(this.ViewportWidth, this.ViewportHeight);
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".getViewportSize", "Argument1 = {0} : Argument2 = {1}", new object[] { i_verticalScrollBarVisible, i_horizontalScrollBarVisible });
                // Starts from the raw viewport size and lets CalculateViewportSize adjust it for
                // the scroll bars requested and the bars the view currently reports as Visible.
                resultSize = CDtWorkPaneHelper.CalculateViewportSize(resultSize, i_verticalScrollBarVisible, i_horizontalScrollBarVisible, this.ComputedVerticalScrollBarVisibility.Equals(Visibility.Visible), this.ComputedHorizontalScrollBarVisibility.Equals(Visibility.Visible));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getViewportSize", "Return = {0}", new object[] { resultSize });
            }

            return resultSize;
        }

        /// <summary>
        /// 指定原稿ページが含まれる印刷ページ矩形領域を取得します。
        /// </summary>
        /// <param name="i_pageIndex">ページ インデックス</param>
        /// <returns>印刷ページ矩形領域</returns>
        private Rect getPrintPageRectIncludingManuscriptPage(int i_pageIndex)
        {
            Rect resultRect = Rect.Empty;
            // The flattened manuscript index picks the page, and its one-based ImageNo picks the
            // print page whose full box is returned; an index outside the flattened list gives
            // Rect.Empty.
            CDtPageViewModel page = this.PrintPages.SelectMany(printPage => { return printPage.Pages; }).ElementAtOrDefault(i_pageIndex);
            if (page != null)
            {
                CDtPrintPageViewModel printPage = this.PrintPages[page.ImageNo - 1];
                resultRect = new Rect(printPage.X, printPage.Y, printPage.Width, printPage.Height);
            }

            return resultRect;
        }

        /// <summary>
        /// 指定した原稿ページ矩形領域を取得します。
        /// </summary>
        /// <param name="i_pageIndex">ページ インデックス</param>
        /// <returns>原稿ページ矩形領域</returns>
        private Rect getManuscriptPageRect(int i_pageIndex)
        {
            Rect rect = Rect.Empty;
            try
            {
                // ElementAt enumerates the query up to the index on each call. A negative or too
                // large index throws ArgumentOutOfRangeException, which is caught so that
                // Rect.Empty is returned.
                rect = this.getManuscriptPageRectQuery().ElementAt(i_pageIndex);
            }
            catch (ArgumentOutOfRangeException)
            {
                // ページ インデックスの指定が誤っているため何もしない
            }

            return rect;
        }

        /// <summary>
        /// 原稿ページ矩形領域取得クエリを返します。
        /// </summary>
        /// <returns>原稿ページ矩形領域取得クエリ</returns>
        private IEnumerable<Rect> getManuscriptPageRectQuery()
        {
            // Each manuscript page's absolute rectangle is its print page's position, plus the
            // print page's left and top margin, plus the page's own offset. A print page at (40,
            // 0) with a margin of 10 on each side and a page at (5, 20) gives X = 55 and Y = 30.
            return this.PrintPages.SelectMany(printPage => { return printPage.Pages.Select(page => { return new Rect(printPage.X + printPage.Margin.Left + page.X, printPage.Y + printPage.Margin.Top + page.Y, page.Width, page.Height); }); });
        }

        /// <summary>
        /// ドキュメント選択時の目標座標を取得します。
        /// </summary>
        /// <param name="i_selectedTopPageIndex">最上位の原稿ページ インデックス</param>
        /// <param name="i_args">選択変更通知イベント引数</param>
        /// <returns>ドキュメント選択時の目標座標</returns>
        private Point? getDocumentScrollTargetPoint(int i_selectedTopPageIndex, CDtSelectionChangedEventArgs i_args)
        {
            Point? scrollPoint = null;
            // A user-triggered document selection scrolls to (0, 0) when any print page exists.
            // Otherwise a selected page scrolls to the top-left of its print page, only when that
            // print page is not fully visible. With nothing selected, the view scrolls to the
            // first print page only when that page is not fully visible.
            if (CDtWorkPaneAssistant.IsUserOperationTrigger(i_args))
            {
                // ユーザー操作がトリガなら先頭の印刷ページへスクロールします
                if (0 < this.PrintPages.Count)
                {
                    scrollPoint = new Point();
                }
            }
            else if (0 <= i_selectedTopPageIndex)
            {
                Rect printPageRect = this.getPrintPageRectIncludingManuscriptPage(i_selectedTopPageIndex);
                if (!printPageRect.IsEmpty && !this.isVisibleInViewport(printPageRect, true))
                {
                    scrollPoint = new Point(printPageRect.X, printPageRect.Y);
                }
            }
            else if (0 < this.PrintPages.Count && !this.IsPrintPageVisible(0))
            {
                // 選択された原稿ページがなければ先頭の印刷ページへスクロールします
                scrollPoint = new Point(this.PrintPages[0].X, this.PrintPages[0].Y);
            }

            return scrollPoint;
        }

        /// <summary>
        /// チャプタ選択時の目標座標を取得します。
        /// </summary>
        /// <param name="i_selectedTopPageIndex">最上位の原稿ページ インデックス</param>
        /// <param name="i_args">選択変更通知イベント引数</param>
        /// <returns>チャプタ選択時の目標座標</returns>
        private Point? getChapterScrollTargetPoint(int i_selectedTopPageIndex, CDtSelectionChangedEventArgs i_args)
        {
            Point? scrollPoint = null;
            // For a user-triggered chapter selection, the smallest selected chapter index, or -1,
            // is mapped by CDtScrollTargetPrintPage to a cover, tab paper, inserted sheet or back
            // cover print page. When none is found, or the user did not trigger the change, the
            // chapter is handled like a page selection.
            if (CDtWorkPaneAssistant.IsUserOperationTrigger(i_args))
            {
                // ユーザー操作なら、最初に目標とすべき印刷ページを取得する
                int chapterIndex = this.BinderStatusViewModel.GetDocumentTreeSelectedIndexes().DefaultIfEmpty(-1).Min();
                CDtScrollTargetPrintPage scrollTargetPrintPage = new CDtScrollTargetPrintPage(this.BinderStatusViewModel.GetFacadeAccessAgent(), this.PrintPages);
                CDtPrintPageViewModel target = scrollTargetPrintPage.GetChapterTarget(chapterIndex);

                // 最初に目標とすべき印刷ページが取得できなければ、原稿ページ選択と等価に扱う
                if (target != null)
                {
                    // Unlike a page selection, a chapter target that is found is scrolled to even
                    // when it is already visible.
                    scrollPoint = new Point(target.X, target.Y);
                }
                else
                {
                    scrollPoint = this.getPageScrollTargetPoint(i_selectedTopPageIndex, i_args);
                }
            }
            else
            {
                // ユーザー操作以外による更新なら原稿ページ選択と等価に扱う
                scrollPoint = this.getPageScrollTargetPoint(i_selectedTopPageIndex, i_args);
            }

            return scrollPoint;
        }

        /// <summary>
        /// 原稿ページ選択時の目標座標を取得します。
        /// </summary>
        /// <param name="i_selectedTopPageIndex">最上位の原稿ページ インデックス</param>
        /// <param name="i_args">選択変更通知イベント引数</param>
        /// <returns>原稿ページ選択時の目標座標</returns>
        private Point? getPageScrollTargetPoint(int i_selectedTopPageIndex, CDtSelectionChangedEventArgs i_args)
        {
            Point? scrollPoint = null;
            // Scrolls only when the top selected manuscript page is not fully visible, to the
            // rectangle chosen by GetScrollTargetManuscriptPageRect; -1 means nothing is selected
            // and gives null.
            if (0 <= i_selectedTopPageIndex)
            {
                if (!this.IsManuscriptPageVisible(i_selectedTopPageIndex, true))
                {
                    Rect visibleRect = this.GetScrollTargetManuscriptPageRect(i_selectedTopPageIndex, true);
                    scrollPoint = new Point(visibleRect.X, visibleRect.Y);
                }
            }

            return scrollPoint;
        }

        /// <summary>
        /// ワークペインの状態を更新します。
        /// </summary>
        /// <param name="i_isAppend">印刷ページを追加で入れるかどうかを表す値</param>
        /// <param name="i_information">ワークペインの更新のために必要となるパラメータ群</param>
        /// <param name="i_binderDocumentInformation">ドキュメント情報</param>
        /// <param name="i_isRemakeImage">イメージを再作成するかどうかを表す値</param>
        /// <param name="i_forcedRemakeImageNoList">強制的にイメージを再作成する画像 No の一覧</param>
        private void updateCore(bool i_isAppend, CDtWorkPaneUpdateInformation i_information, IDtBinderDocumentInformation i_binderDocumentInformation, bool i_isRemakeImage, IList<int> i_forcedRemakeImageNoList)
        {
            Cursor cursor = null;
            bool isStartCreatingImage = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateCore", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", new object[] { i_isAppend, i_information, i_binderDocumentInformation, i_isRemakeImage, i_forcedRemakeImageNoList });

                // Both arguments are required; a missing one is logged as an error before the
                // exception propagates.
                if (i_information == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_information");
                    CDtDefines.Logger.LogError("{0}", new object[] { ex.Message });
                    throw ex;
                }

                if (i_binderDocumentInformation == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_binderDocumentInformation");
                    CDtDefines.Logger.LogError("{0}", new object[] { ex.Message });
                    throw ex;
                }

                // A full rebuild shows a wait cursor, pauses image creation and drops queued
                // creation requests, since the print page view models those requests compare
                // against are about to be replaced. An append leaves creation running.
                if (!i_isAppend)
                {
                    cursor = Mouse.OverrideCursor;
                    Mouse.OverrideCursor = Cursors.Wait;

                    isStartCreatingImage = this.m_workPaneHelper.StopCreatingImage(false);
                    this.m_workPaneHelper.ClearCreationRequest();
                }

                // A new update gets another chance to create images, even after a serious failure
                // in the previous round.
                this.m_hasImageCreationFailureOccurred = false;

                // Print settings are reread only when flagged. The layout direction is then taken
                // from the stored settings, not from the LayoutDirection property, which is
                // assigned only at the end; the zoom data below therefore still sees the previous
                // direction.
                if (i_information.IsDocumentPrintSettingsChanged)
                {
                    this.m_documentPrintSettings.Update(i_binderDocumentInformation);
                }

                DtLayoutDirection layoutDirection = CDtWorkPaneAssistant.GetLayoutDirection(this.m_documentPrintSettings);

                // ズーム値計算が必要な場合は各印刷ページ単位のイメージ データ情報を更新する
                if (this.m_workPaneHelper.IsZoomCalculatorActive() && i_information.IsZoomCalculationNecessary)
                {
                    // With calculation requested, the zoom calculator is fed first so that
                    // CalculateZoom sees the new page set; for appends updateZoomData may pass
                    // only the changed entries.
                    this.updateZoomData(i_information, i_isAppend);

                    // Preview 計算方式が標準幅/標準高の場合は、ズーム値が変更される場合がある。
                    // 合わせて ViewModel データのズーム値も変更する。
                    double beforeZoom = this.BinderStatusViewModel.Zoom;
                    // UpdateZoom runs with the command flag false for the assignment. If the zoom
                    // changes, for example page-all moving from 0.5 to 0.4 after pages are added,
                    // every image information entry is rescaled to the new zoom before print pages
                    // are built.
                    this.UpdateZoom(this.CalculateZoom(this.BinderStatusViewModel.ZoomMode), false);

                    if (this.BinderStatusViewModel.Zoom != beforeZoom)
                    {
                        IList<CDtImageInformation> changedImageInformationList =
                            CDtWorkPaneAssistant.ChangeImageInformationZoom(
                                this.getLatestImageInformation(i_information, i_isAppend),
                                this.BinderStatusViewModel.Zoom,
                                true);
                        i_information.SetInformationList(changedImageInformationList);
                    }
                }

                // The layout manager is reset before the creator runs on the existing PrintPages
                // instance.
                this.m_workPaneHelper.ResetLayoutManager();
                CDtPrintPageViewModelCreator creator = new CDtPrintPageViewModelCreator(
                    this.PrintPages,
                    isLogicalZoomMode(this.BinderStatusViewModel.ZoomMode),
                    this.BinderStatusViewModel.CommonStatusViewModel.PreviewImageScalingMode,
                    this.BinderStatusViewModel.ResourceManager);

                CDtBinderDocumentInformationWrapper binderDocumentInformationWrapper = new CDtBinderDocumentInformationWrapper(i_binderDocumentInformation);

                // コンポジションファイル情報の変更時は目次ページの指定を行わない
                if (!i_information.IsCompositionChanged)
                {
                    // Otherwise the PageIndex values of manuscript pages currently marked as
                    // contents are passed into the new build through the wrapper.
                    IList<int> contentsPageIndexList = this.getContentsPageIndexListFromPage();
                    binderDocumentInformationWrapper.SetContentsPageIndexList(contentsPageIndexList);
                }

                // The creator returns a new collection, the indexes that changed, and the image
                // numbers whose cache entries must be cleared.
                CDtPrintPageViewModelCreationResult updateResult = creator.GetCreationResult(
                    i_information,
                    binderDocumentInformationWrapper,
                    i_isRemakeImage,
                    i_forcedRemakeImageNoList,
                    layoutDirection,
                    this.m_documentPrintSettings.BookOpening);

                int pagesCount = this.PrintPages.Count;
                // Cache removal uses the print page count from before this update, and numbers at
                // or beyond it are skipped, since RemoveCache is given the current PrintPages.
                for (int index = 0; index < updateResult.ClearCacheImageIndexList.Count; index++)
                {
                    int imageNo = updateResult.ClearCacheImageIndexList[index];
                    if (imageNo < pagesCount)
                    {
                        this.m_workPaneHelper.RemoveCache(imageNo, this.PrintPages);
                    }
                }

                if (i_isAppend)
                {
                    // 追加の場合、更新後の枚数が少ないケースを想定して、
                    // 更新前のPrintPageViewModelを削除したうえで
                    // 更新対象となるPrintPageViewModelを追加・更新する
                    int newCount = this.PrintPages.Count;
                    // Append example: PrintPages holds 10 and the creator built 7, so indexes 9, 8
                    // and 7 are removed, leaving 7.
                    if (0 < newCount)
                    {
                        int prevCount = updateResult.CreatedCollection.Count;
                        while (prevCount < newCount)
                        {
                            newCount--;
                            this.PrintPages.RemoveAt(newCount);
                        }
                    }

                    // Each changed index is replaced in place, or added at the end when it is at
                    // or past the current count.
                    for (int index = 0; index < updateResult.ChangedIndexList.Count; index++)
                    {
                        int imageNo = updateResult.ChangedIndexList[index];
                        var viewModel = updateResult.CreatedCollection[imageNo];

                        if (this.PrintPages.Count <= imageNo)
                        {
                            this.PrintPages.Add(viewModel);
                        }
                        else
                        {
                            this.PrintPages.RemoveAt(imageNo);
                            this.PrintPages.Insert(imageNo, viewModel);
                        }
                    }
                }
                else
                {
                    // Full rebuild: the old collection is cleared and then the new instance is
                    // assigned, which raises PrintPages through the setter.
                    this.PrintPages.Clear();
                    this.PrintPages = updateResult.CreatedCollection;
                }

                // Selection flags are reapplied to the rebuilt page view models before the
                // direction is published, and LayoutDirection is set last, so its listeners see
                // the new pages.
                this.restoreSelectedItem();

                this.LayoutDirection = layoutDirection;
            }
            finally
            {
                // Creation restarts only if this update paused it, and for full rebuilds the
                // cursor saved at the start is restored.
                if (isStartCreatingImage)
                {
                    this.m_workPaneHelper.StartCreatingImage();
                }

                if (!i_isAppend)
                {
                    Mouse.OverrideCursor = cursor;
                }

                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateCore");
            }
        }

        /// <summary>
        /// 印刷ページ単位の ViewModel に対して選択状態を反映させます。
        /// </summary>
        private void restoreSelectedItem()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".restoreSelectedItem");
                // Works on the flattened manuscript pages. Each selected index within range is
                // marked selected and larger ones are ignored; this method only ever sets pages to
                // selected, never clears them.
                List<CDtPageViewModel> currentPages = new List<CDtPageViewModel>(this.PrintPages.SelectMany(printPage => { return printPage.Pages; }));
                foreach (int index in this.BinderStatusViewModel.GetWorkPaneSelectedIndexes())
                {
                    if (index < currentPages.Count)
                    {
                        currentPages[index].IsSelected = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".restoreSelectedItem");
            }
        }

        /// <summary>
        /// 強制的にビューを更新します。
        /// </summary>
        private void forcedUpdateView()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".forcedUpdateView");

                // 終了処理中の変更通知はモデル側に反映しないため、仮に変更通知があったとしても無視する。
                if (this.BinderStatusViewModel.CommonStatusViewModel.IsEnding)
                {
                    return;
                }

                // A full rebuild with the layout remade but no zoom recalculation, no composition
                // change and no rereading of print settings; images are not force-remade, and the
                // history is stored afterwards, as in the other full updates.
                CDtImageInformationData imageData = CDtWorkPaneAssistant.GetImageInformation(this.BinderStatusViewModel, true);
                CDtWorkPaneUpdateInformation information = this.CreateWorkPaneUpdateInformation(imageData.ImageInformationList, false, false, false);
                this.Update(false, information, new CDtFacadeDocumentInformation(this.BinderStatusViewModel), false, null);
                this.m_updatedImageHistory = (CDtHistory)imageData.ImageHistory.Clone();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".forcedUpdateView");
            }
        }

        /// <summary>
        /// ズーム値計算情報を更新します。
        /// </summary>
        /// <param name="i_imageInformationList">イメージ情報のリスト</param>
        private void updateZoomData(IList<CDtImageInformation> i_imageInformationList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateZoomData", "Argument1 = {0}", new object[] { i_imageInformationList });
                // Always an entire update, using the current direction and the logical-zoom
                // choice; nothing happens while the calculator is inactive.
                if (this.m_workPaneHelper.IsZoomCalculatorActive())
                {
                    this.m_workPaneHelper.UpdateZoomCalculator(i_imageInformationList, this.LayoutDirection, isLogicalZoomMode(this.BinderStatusViewModel.ZoomMode), true);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateZoomData");
            }
        }

        /// <summary>
        /// ズーム値計算情報を更新します。
        /// </summary>
        /// <param name="i_updateInformation">ワークペイン変更に必要なパラメータ群</param>
        /// <param name="i_isPartialUpdate">部分的な情報更新かどうかを表す値</param>
        private void updateZoomData(CDtWorkPaneUpdateInformation i_updateInformation, bool i_isPartialUpdate)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateZoomData", "Argument1 = {0} : Argument2 = {1}", new object[] { i_updateInformation, i_isPartialUpdate });

                if (this.m_workPaneHelper.IsZoomCalculatorActive())
                {
                    // A full update passes its list as the entire data. For a partial update the
                    // helper decides whether the changed images alone are enough: if not, the list
                    // is merged with the current print pages by getLatestImageInformation and
                    // passed as entire; otherwise only the changed entries go in, marked partial.
                    bool isEntireUpdate = true;
                    IList<CDtImageInformation> informationList = i_updateInformation.InformationList;
                    if (i_isPartialUpdate)
                    {
                        if (this.m_workPaneHelper.IsEntireInformationNecessaryForZoomUpdate(informationList, i_updateInformation.CutoffImageNo))
                        {
                            informationList = this.getLatestImageInformation(i_updateInformation, true);
                        }
                        else
                        {
                            isEntireUpdate = false;
                        }
                    }

                    this.m_workPaneHelper.UpdateZoomCalculator(informationList, this.LayoutDirection, isLogicalZoomMode(this.BinderStatusViewModel.ZoomMode), isEntireUpdate);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateZoomData");
            }
        }

        /// <summary>
        /// 最新のイメージ情報一覧を取得します。
        /// </summary>
        /// <param name="i_updateInformation">ワークペイン変更に必要なパラメータ群</param>
        /// <param name="i_isPartialUpdate">部分的な情報更新かどうかを表す値</param>
        /// <returns>最新のイメージ情報一覧</returns>
        private IList<CDtImageInformation> getLatestImageInformation(CDtWorkPaneUpdateInformation i_updateInformation, bool i_isPartialUpdate)
        {
            IList<CDtImageInformation> latestImageInformationList = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".getLatestImageInformation", "Argument1 = {0} : Argument2 = {1}", new object[] { i_updateInformation, i_isPartialUpdate });
                // Non-partial information, or a cutoff of 1 where no existing print page is kept,
                // already covers every image. Otherwise the first CutoffImageNo - 1 print pages
                // form the base list, and a cutoff of 0 keeps all of them. Example: cutoff 4 keeps
                // images 1 to 3; an entry with ImageNo 2 replaces the second and one with ImageNo
                // 4 is appended.
                if (!i_isPartialUpdate)
                {
                    latestImageInformationList = i_updateInformation.InformationList;
                }
                else if (i_updateInformation.CutoffImageNo == 1)
                {
                    latestImageInformationList = i_updateInformation.InformationList;
                }
                else
                {
                    int cutoffPrintPageCount = i_updateInformation.CutoffImageNo - 1;
                    if (i_updateInformation.CutoffImageNo == 0)
                    {
                        cutoffPrintPageCount = this.PrintPages.Count;
                    }

                    latestImageInformationList = this.GetImageInformationFromPrintPage().Take(cutoffPrintPageCount).ToList();
                    foreach (CDtImageInformation imageInformation in i_updateInformation.InformationList)
                    {
                        // An ImageNo of 0 or less is clamped to replace the first entry, and any
                        // position past the end is appended, whatever its number.
                        int index = Math.Max(0, imageInformation.ImageNo - 1);
                        if (index < latestImageInformationList.Count)
                        {
                            latestImageInformationList[index] = imageInformation;
                        }
                        else
                        {
                            latestImageInformationList.Add(imageInformation);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getLatestImageInformation", "Return = {0}", new object[] { latestImageInformationList });
            }

            return latestImageInformationList;
        }

        /// <summary>
        /// 印刷ページ単位の ViewModel から目次ページのインデックスを取得します。
        /// </summary>
        /// <returns>目次ページのインデックスを表す値のリスト</returns>
        private IList<int> getContentsPageIndexListFromPage()
        {
            IList<int> contentsPageIndexList = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".getContentsPageIndexListFromPage");

                // Collects the PageIndex of every manuscript page flagged IsContents, in print
                // page order.
                contentsPageIndexList = this.PrintPages
                    .SelectMany(printPage => { return printPage.Pages; }, (printPage, page) => new { printPage, page })
                    .Where(e => { return e.page.IsContents; })
                    .Select(e => { return e.page.PageIndex; })
                    .ToList();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getContentsPageIndexListFromPage", "Return = {0}", new object[] { contentsPageIndexList });
            }

            return contentsPageIndexList;
        }

        /// <summary>
        /// ワークペインのレイアウトモードを更新します。
        /// </summary>
        private void updateLayoutMode()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateLayoutMode");
                // Standard width lays pages out vertically and page-all shows a single page;
                // actual size, standard height and any other mode use the normal layout.
                DtZoomModes zoomMode = this.BinderStatusViewModel.ZoomMode;
                switch (zoomMode)
                {
                case DtZoomModes.StandardsWidth:
                    this.LayoutMode = DtLayoutMode.Vertical;
                    break;
                case DtZoomModes.PageAll:
                    this.LayoutMode = DtLayoutMode.SinglePage;
                    break;
                default:
                    // 通常表示、標準高
                    this.LayoutMode = DtLayoutMode.Normal;
                    break;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateLayoutMode");
            }
        }

        /// <summary>
        /// キャッシュマネージャを初期化します。
        /// </summary>
        private void initializeCacheManager()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".initializeCacheManager");
                // Created only once. The configured threshold is used when it is at least 0 and
                // below CDtWorkPaneDefines.MaxPreviewCacheThreshold; a negative or too large value
                // falls back to the default threshold. Used memory is recorded right after
                // creation.
                if (this.m_workPaneHelper.IsCacheManagerNull())
                {
                    this.m_workPaneHelper.CreateCacheManager();
                    if (0 <= this.BinderStatusViewModel.SettingsManager.PreviewCacheThreshold && this.BinderStatusViewModel.SettingsManager.PreviewCacheThreshold < CDtWorkPaneDefines.MaxPreviewCacheThreshold)
                    {
                        this.m_workPaneHelper.SetCacheThreshold(this.BinderStatusViewModel.SettingsManager.PreviewCacheThreshold);
                    }
                    else
                    {
                        this.m_workPaneHelper.SetCacheThreshold(this.BinderStatusViewModel.SettingsManager.DefaultPreviewCacheThreshold);
                    }

                    this.m_workPaneHelper.SetUsedMemory(CDtBinderStatusViewModelBase.GetUsedMemory());
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".initializeCacheManager");
            }
        }

        /// <summary>
        /// 生成したイメージを印刷ページ単位の ViewModel に設定します。
        /// </summary>
        /// <param name="i_completedEventArgs">画像生成通知イベント引数</param>
        private void setCreatedImage(CDtCreationCompletedEventArgs i_completedEventArgs)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".setCreatedImage", "Argument1 = {0}", new object[] { i_completedEventArgs });
                // The completed request is matched by reference against the print page at ImageNo
                // - 1. The result is applied only if that slot still holds the same view model and
                // that page lies within the viewport; otherwise the image is dropped from the
                // arguments and its warnings are kept in m_unhandleWarning.
                int index = i_completedEventArgs.Source.ImageNo - 1;
                CDtPrintPageViewModel viewModel = this.PrintPages.ElementAtOrDefault(index);
                // Warnings kept from earlier dropped images are merged in, so they are reported
                // together with this one.
                DtImageWarning warning = i_completedEventArgs.Warning | this.m_unhandleWarning;

                if (i_completedEventArgs.Source == viewModel && viewModel.IsWithinViewport)
                {
                    if (i_completedEventArgs.CreationResult.Equals(DtImageCreationResult.Failure))
                    {
                        SetFailureImage(viewModel);
                    }
                    else
                    {
                        // The first print page uses its own performance label.
                        string measuringPointName = 0 == index ? "#MeasuringPoint_Previewイメージ描画" : "Previewイメージ描画";
                        CDtDefines.Logger.LogPerformance(measuringPointName);
                        viewModel.PreviewImage = i_completedEventArgs.Image;
                        viewModel.IsUpdated = true;
                        viewModel.ImageState = DtImageCreateState.Created;

                        CDtDefines.Logger.LogComment(32768u, "PERFTEST: PreviewImageCreated page = {0}", index);

                        // A successful image is added to the helper's cache, editing availability
                        // is re-evaluated, and the combined warnings are shown.
                        this.m_workPaneHelper.AddCache(viewModel.ImageNo - 1, this.PrintPages);
                        CDtWorkPaneAssistant.OnCanEditHandler(this.BinderStatusViewModel);
                        this.BinderStatusViewModel.CommonStatusViewModel.DocumentViewModel.ShowDocumentImageWarning(warning);
                        // Afterwards m_unhandleWarning keeps every flag of the combined warning
                        // except CustomSizeRequestButAdjustedByPPDStandardCapability, so that flag
                        // is cleared once shown while the others are passed again with the next
                        // image.
                        this.m_unhandleWarning = warning & (~DtImageWarning.CustomSizeRequestButAdjustedByPPDStandardCapability);
                    }
                }
                else
                {
                    this.m_unhandleWarning |= i_completedEventArgs.Warning;
                    i_completedEventArgs.Image = null;
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and then rethrown unchanged to the caller.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".setCreatedImage");
            }
        }

        /// <summary>
        /// イメージ画像作成に関連するエラーを対処します。
        /// </summary>
        /// <param name="i_eventArgs">画像生成通知イベント引数</param>
        private void handleCreateImageException(CDtCreationCompletedEventArgs i_eventArgs)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".handleCreateImageException", "Argument1 = {0}", new object[] { i_eventArgs });
                // Exceptions recognised as preview creation errors are reported without being
                // serious, and creation may resume. An OutOfMemoryException, matched by exact
                // type, is retried while the arguments allow it, with the cache cleared first when
                // the failing page is on screen; once retries run out it is serious. Any other
                // exception, or a missing exception or source, is serious.
                if (i_eventArgs.Exception != null && i_eventArgs.Source != null)
                {
                    if (CDtWorkPaneAssistant.IsPreviewCreationException(i_eventArgs.Exception))
                    {
                        this.handleImageCreationFailure(i_eventArgs.Exception, false);
                        i_eventArgs.CanResume = true;
                    }
                    else if (i_eventArgs.Exception.GetType().Equals(typeof(OutOfMemoryException)))
                    {
                        if (!i_eventArgs.CanRetry())
                        {
                            this.handleImageCreationFailure(i_eventArgs.Exception, true);
                        }
                        else
                        {
                            if (i_eventArgs.Source.IsWithinViewport)
                            {
                                this.m_workPaneHelper.ClearCache(false, this.PrintPages);
                            }

                            i_eventArgs.CanResume = true;
                        }
                    }
                    else
                    {
                        this.handleImageCreationFailure(i_eventArgs.Exception, true);
                    }
                }
                else
                {
                    this.handleImageCreationFailure(i_eventArgs.Exception, true);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".handleCreateImageException");
            }
        }

        /// <summary>
        /// イメージ画像作成に関して発生したエラーを対処をします。
        /// </summary>
        /// <param name="i_exception">Exception</param>
        /// <param name="i_isSeriousFailure">致命的なエラーかどうかを表す値</param>
        private void handleImageCreationFailure(Exception i_exception, bool i_isSeriousFailure)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".handleImageCreationFailure", "Argument1 = {0} : Argument2 = {1}", new object[] { i_exception, i_isSeriousFailure });
                // A message is shown for every failure. A serious one sets
                // m_hasImageCreationFailureOccurred, marks failed each pending request whose slot
                // still holds the same view model, and empties the request queue, which stays
                // empty until the next update requests images again.
                this.m_workPaneHelper.CheckImageCreatorNull();
                CDtWorkPaneAssistant.ShowCreateImageExceptionMessage(i_exception);
                if (i_isSeriousFailure)
                {
                    this.m_hasImageCreationFailureOccurred = true;
                    foreach (IDtPreviewSource source in this.m_workPaneHelper.GetCreationRequests())
                    {
                        int index = source.ImageNo - 1;
                        CDtPrintPageViewModel viewModel = this.PrintPages.ElementAtOrDefault(index);
                        if (viewModel == source)
                        {
                            SetFailureImage(viewModel);
                        }
                    }

                    this.m_workPaneHelper.ClearCreationRequest();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".handleImageCreationFailure");
            }
        }
        #endregion

        /// <summary>
        /// Class CDtMousePositionData.
        /// </summary>
        protected class CDtMousePositionData
        {
            /// <summary>
            /// Gets or sets the mouse position.
            /// </summary>
            internal Point? MousePosition { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this instance is manuscript page hit.
            /// </summary>
            internal bool IsManuscriptPageHit { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="CDtMousePositionData" /> class.
            /// </summary>
            internal CDtMousePositionData()
            {
                // MousePosition starts as a point at (0, 0) rather than null, even though the
                // property is nullable.
                this.MousePosition = new Point();
                this.IsManuscriptPageHit = false;
            }

            /// <summary>
            /// 現状の状態を表す文字列を返します。
            /// </summary>
            /// <returns>現状の状態を表す文字列</returns>
            public override string ToString()
            {
                StringBuilder buff = new StringBuilder();
                buff.Append("Base: ").Append(base.ToString());
                buff.Append(" MousePosition: ").Append(this.MousePosition);
                buff.Append(" IsManuscriptPageHit: ").Append(this.IsManuscriptPageHit);
                return buff.ToString();
            }
        }

        /// <summary>
        /// ワークペインのスクロール時に必要となるデータを表します。
        /// </summary>
        protected class CDtDeferredScrollData
        {
            /// <summary>
            /// Gets or sets the print page index.
            /// </summary>
            /// <value>
            /// The print page index.
            /// </value>
            internal int PrintPageIndex { get; set; }

            /// <summary>
            /// Gets a value indicating whether this instance is queued.
            /// </summary>
            /// <value>
            /// <c>true</c> if this instance is queued; otherwise, <c>false</c>.
            /// </value>
            internal bool IsQueued
            {
                get
                {
                    // Queued simply means a DispatcherOperation is attached; that is the operation
                    // DisposeOfData aborts.
                    bool isQueued = false;
                    if (this.DispatcherOperation != null)
                    {
                        isQueued = true;
                    }

                    return isQueued;
                }
            }

            /// <summary>
            /// Gets or sets the dispatcher operation.
            /// </summary>
            /// <value>
            /// The dispatcher operation.
            /// </value>
            internal DispatcherOperation DispatcherOperation { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="CDtDeferredScrollData" /> class.
            /// </summary>
            internal CDtDeferredScrollData()
            {
                // -1 marks a print page index not yet captured; ReserveDeferredScroll sets the
                // real value right after construction.
                this.PrintPageIndex = -1;
                this.DispatcherOperation = null;
            }

            /// <summary>
            /// 現状の状態を表す文字列を返します。
            /// </summary>
            /// <returns>現状の状態を表す文字列</returns>
            public override string ToString()
            {
                return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString())
                + string.Format(CultureInfo.CurrentCulture, " PrintPageIndex: {0}", this.PrintPageIndex)
                + string.Format(CultureInfo.CurrentCulture, " IsQueued: {0}", this.IsQueued)
                + string.Format(CultureInfo.CurrentCulture, " DispatcherOperation: {0}", this.DispatcherOperation);
            }
        }

        /// <summary>
        /// スクロール対象の印刷ページ クラスを表します。
        /// </summary>
        private class CDtScrollTargetPrintPage
        {
            /// <summary>
            /// ドキュメント情報操作エージェント
            /// </summary>
            private CDtFacadeAccessAgent m_facadeAgent;

            /// <summary>
            /// 印刷ページ単位の ViewModel
            /// </summary>
            private IList<CDtPrintPageViewModel> m_printPages;

            /// <summary>
            /// Prevents a default instance of the <see cref="CDtScrollTargetPrintPage" /> class from being created.
            /// </summary>
            private CDtScrollTargetPrintPage()
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="CDtScrollTargetPrintPage" /> class.
            /// </summary>
            /// <param name="i_facadeAgent">ドキュメント情報操作エージェント</param>
            /// <param name="i_printPages">印刷ページ単位の情報群</param>
            internal CDtScrollTargetPrintPage(CDtFacadeAccessAgent i_facadeAgent, IList<CDtPrintPageViewModel> i_printPages)
            {
                // Keeps references to the agent and to the live print page list; the list is read
                // at query time, not copied.
                this.m_facadeAgent = i_facadeAgent;
                this.m_printPages = i_printPages;
            }

            /// <summary>
            /// 指定されたチャプタ単位の情報へスクロールすべき印刷ページ単位の ViewModel を取得する。
            /// </summary>
            /// <param name="i_chapterIndex">チャプタ インデックス</param>
            /// <returns>スクロールすべき印刷ページ単位の ViewModel</returns>
            internal CDtPrintPageViewModel GetChapterTarget(int i_chapterIndex)
            {
                // Candidates are tried in order: front cover, then chapter insert paper (tab paper
                // and inserted sheet in the document's paper order), then back cover. The first
                // non-null one wins, and null makes the caller fall back to page selection.
                CDtPrintPageViewModel target = this.getChapterFrontCover(i_chapterIndex);
                if (target == null)
                {
                    target = this.getChapterInsertPaper(i_chapterIndex);
                }

                if (target == null)
                {
                    target = this.getChapterBackCover(i_chapterIndex);
                }

                return target;
            }

            private IList<CDtPrintPageViewModel> getPrintPageList(DtSideType i_sideType)
            {
                // Pairs each print page with each of its layout informations and keeps the pairs
                // of the given side type, so a print page with two matching layouts appears twice;
                // the order follows PrintPages.
                return new List<CDtPrintPageViewModel>(
                    this.m_printPages
                    .SelectMany(page => { return page.ImageInformation.LayoutInformations; }, (page, layout) => new { page, layout })
                    .Where(e => { return e.layout.SideType.Equals(i_sideType); })
                    .Select(e => { return e.page; }));
            }

            private CDtPrintPageViewModel getChapterFrontCover(int i_chapterIndex)
            {
                // Only the first front cover print page is considered. Chapter 0 targets it when
                // its first position has chapter index -1. Otherwise the chapter must lie between
                // its first and last chapter indexes, and at least one of its manuscript pages
                // must be selected.
                CDtPrintPageViewModel target = null;
                IList<CDtPrintPageViewModel> printPageList = this.getPrintPageList(DtSideType.FrontCover);
                if (0 < printPageList.Count)
                {
                    CDtPrintPageViewModel printPage = printPageList.First();
                    int firstChapterIndex = printPage.ImageInformation.FirstPosition.ChapterIndex;
                    int lastChapterIndex = printPage.ImageInformation.LastPosition.ChapterIndex;
                    if (i_chapterIndex == 0 && firstChapterIndex == -1)
                    {
                        target = printPage;
                    }
                    else if (firstChapterIndex <= i_chapterIndex && i_chapterIndex <= lastChapterIndex)
                    {
                        if (printPage.Pages.Where(page => { return page.IsSelected; }).Any())
                        {
                            target = printPage;
                        }
                    }
                }

                return target;
            }

            private CDtPrintPageViewModel getChapterInsertPaper(int i_chapterIndex)
            {
                CDtPrintPageViewModel target = null;
                // The document's paper order decides whether tab paper or inserted sheet is tried
                // first, with the other as fallback; any other order value yields null.
                DtPaperOrderSelection paperOrder = (DtPaperOrderSelection)this.m_facadeAgent.GetDocumentValue(DtAttribute.DecoretionPaperOrder);
                if (DtPaperOrderSelection.TabPaperToInsertedSheet.Equals(paperOrder))
                {
                    target = this.getChapterTabPaper(i_chapterIndex);
                    if (target == null)
                    {
                        target = this.getChapterInsertedSheet(i_chapterIndex);
                    }
                }
                else if (DtPaperOrderSelection.InsertedSheetToTabPaper.Equals(paperOrder))
                {
                    target = this.getChapterInsertedSheet(i_chapterIndex);
                    if (target == null)
                    {
                        target = this.getChapterTabPaper(i_chapterIndex);
                    }
                }

                return target;
            }

            /// <summary>
            /// 指定したチャプタのチャプタ挿入紙を取得します。
            /// </summary>
            /// <param name="i_chapterIndex">チャプタ インデックス</param>
            /// <returns>指定したチャプタのチャプタ挿入紙</returns>
            private CDtPrintPageViewModel getChapterTabPaper(int i_chapterIndex)
            {
                CDtPrintPageViewModel target = null;
                // Tab paper flags are read for chapters 0 through the target, with null counting
                // as true. When the target chapter has tab paper, the chapters up to it whose flag
                // is false are subtracted from its index. Example: target chapter 3 with chapter 1
                // lacking tab paper gives search index 2, and the first tab paper page whose first
                // position is in chapter 2 is returned.
                IList<CDtPrintPageViewModel> printPageList = this.getPrintPageList(DtSideType.TabPaper);
                if (0 < printPageList.Count)
                {
                    IEnumerable<int> range = Enumerable.Range(0, i_chapterIndex + 1);
                    IDictionary<int, object> addTabPaperList = this.m_facadeAgent.GetChapterValueList(range, DtAttribute.TabPaper);
                    if ((addTabPaperList[i_chapterIndex] as bool?).GetValueOrDefault(true))
                    {
                        int notInsertTabPaperCount = addTabPaperList.Values.Count(value => { return !((bool?)value).GetValueOrDefault(true); });
                        int searchIndex = i_chapterIndex - notInsertTabPaperCount;
                        target = printPageList.Where(page => { return page.ImageInformation.FirstPosition.ChapterIndex == searchIndex; }).FirstOrDefault();
                    }
                }

                return target;
            }

            /// <summary>
            /// 指定するチャプタ インデックスで示すチャプタの挿入紙を取得します。
            /// </summary>
            /// <param name="i_chapterIndex">チャプタ インデックス</param>
            /// <returns>指定したチャプタの挿入紙</returns>
            private CDtPrintPageViewModel getChapterInsertedSheet(int i_chapterIndex)
            {
                CDtPrintPageViewModel target = null;
                // Inserted sheet flags are read for chapters 0 through the target, with null
                // counting as true. Nothing is returned when the target chapter has no inserted
                // sheet.
                IList<CDtPrintPageViewModel> printPageList = this.getPrintPageList(DtSideType.InsertedSheet);
                if (printPageList != null && 0 < printPageList.Count)
                {
                    IEnumerable<int> range = Enumerable.Range(0, i_chapterIndex + 1);
                    IDictionary<int, object> addInsertPaperList = this.m_facadeAgent.GetChapterValueList(range, DtAttribute.InsertedSheet);

                    // 挿入紙ページ取得時は、ドキュメント値対象ではなくチャプタごとの情報を使用して取得する。
                    // チャプタ挿入紙ページと挿入紙ページの両方が挿入されている場合、
                    // チャプタ属性情報の挿入紙追加情報を参照するとチャプタ挿入紙ページが取得できない可能性がある為。（RGGHN_10933 対応）
                    if ((addInsertPaperList[i_chapterIndex] as bool?).GetValueOrDefault(true))
                    {
                        // With the chapter's front cover print mode, resolved together with the
                        // document value, set to Yes, the first inserted sheet whose chapter span
                        // covers the chapter is used. It must have a selected manuscript page when
                        // it has any pages, and a sheet without manuscript pages is used as it is.
                        DtCoverPrintMode coverPrintMode = (DtCoverPrintMode)this.m_facadeAgent.GetChapterValueWithDocumentValue(i_chapterIndex, DtAttribute.FrontCoverPrintMode);
                        if (DtCoverPrintMode.Yes.Equals(coverPrintMode))
                        {
                            // ２in１時はチャプタ単位で見る
                            CDtPrintPageViewModel firstPrintPage = printPageList
                                .Where(page => { return page.ImageInformation.FirstPosition.ChapterIndex <= i_chapterIndex && i_chapterIndex <= page.ImageInformation.LastPosition.ChapterIndex; })
                                .FirstOrDefault();
                            if (firstPrintPage != null && 0 < firstPrintPage.Pages.Count)
                            {
                                // 挿入紙上に原稿ページを描画する設定が可能なので、描画する対象を探すが、
                                // 原稿ページを渡す場合は挿入紙の表面情報に対象チャプタに指定される原稿ページが含まれていることが条件となる
                                if (firstPrintPage.Pages.Where(page => { return page.IsSelected; }).Any())
                                {
                                    target = firstPrintPage;
                                }
                            }
                            else
                            {
                                target = firstPrintPage;
                            }
                        }
                        else
                        {
                            // ２in１以外はチャプタが変わる時に挿入紙が作られるので、挿入紙ページ単位で見る
                            int notInsertInsertPaperCount = addInsertPaperList.Values.Count(value => { return !((bool?)value).GetValueOrDefault(true); });
                            // Otherwise the chapter index is shifted down by the number of
                            // chapters up to it without an inserted sheet, and the last front-side
                            // sheet that holds no manuscript page (PageIndex -1) and starts at
                            // that shifted chapter is taken. Example: chapter 4 with two earlier
                            // chapters lacking a sheet searches chapter 2.
                            int searchIndex = i_chapterIndex - notInsertInsertPaperCount;
                            target = printPageList
                                .Where(page => { return page.ImageInformation.FirstPosition.PageIndex == -1 && page.ImageInformation.FirstPosition.ChapterIndex == searchIndex && page.ImageInformation.PaperSide.Equals(DtPaperSide.Front); })
                                .LastOrDefault();
                        }
                    }
                }

                return target;
            }

            private CDtPrintPageViewModel getChapterBackCover(int i_chapterIndex)
            {
                // Takes the first print page, in order, whose chapter span covers the chapter, and
                // targets it only if its first layout is a back cover and one of its manuscript
                // pages is selected. Any other first match gives null, even when a later page is a
                // back cover.
                CDtPrintPageViewModel target = null;
                Func<CDtPrintPageViewModel, bool> whereClause = page => { return page.ImageInformation.FirstPosition.ChapterIndex <= i_chapterIndex && i_chapterIndex <= page.ImageInformation.LastPosition.ChapterIndex; };
                CDtPrintPageViewModel printPage = this.m_printPages.Where(whereClause).FirstOrDefault();
                if (printPage != null)
                {
                    DtSideType sideType = printPage.ImageInformation.LayoutInformations.FirstOrDefault().SideType;
                    if (DtSideType.BackCover.Equals(sideType))
                    {
                        if (printPage.Pages.Where(page => { return page.IsSelected; }).Any())
                        {
                            target = printPage;
                        }
                    }
                }

                return target;
            }
        }
    }
}
