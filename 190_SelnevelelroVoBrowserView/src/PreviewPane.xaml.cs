/*
 * Hosts the document preview area as a WPF user control and acts as the hub that the preview
 * helper objects share, each of them built with a reference to this pane. Construction only loads
 * the XAML, and Initialize(Window) must run next: it records the owner window and its kind, then
 * creates the control data, controller, page, message, request and queue helpers and wires zoom
 * events and shortcuts. The editor-process, layer-panel and web-browser hosts are created lazily
 * on the UI thread the first time their properties are read, and the Exists* flags let callers
 * test for them without creating them. Attached command properties let outside code bind ICommand
 * objects that the pane raises through its Push* methods. Dispose unhooks the zoom wiring and
 * releases every helper and host it created.
 */
namespace Selnevel.elroVo.Browser.View {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Navigation;
    using Selnevel.elroVo.Browser.Common;

    #region CDtPreviewPane

    /// ----------------------------------------------------------------------
    /// <summary>
    /// プレビューの表示を行う制御クラス
    /// </summary>
    /// ----------------------------------------------------------------------
    public sealed partial class CDtPreviewPane : UserControl, IDisposable {
        #region 列挙

        /// <summary>
        /// プレビューペインのコントロールの番号 (<see cref="CDtPreviewControlData.GetControl"/> の位置)
        /// </summary>
        public enum PreviewControlIndex {
            /// <summary>倍率ボタン</summary>
            INDEX_ZOOM_COMBOBOX,
            /// <summary>拡大ボタン</summary>
            INDEX_DTV_ZOOM_IN,
            /// <summary>縮小ボタン</summary>
            INDEX_DTV_ZOOM_OUT,
            /// <summary>幅に合わせるボタン</summary>
            INDEX_VIEW_FIT_WIDTH,
            /// <summary>ページ全体ボタン</summary>
            INDEX_VIEW_FIT_BOTH,
            /// <summary>ツールバーの前ページボタン</summary>
            INDEX_PREV_PAGE_BUTTON_ON_TOOLBAR,
            /// <summary>ツールバーの次ページボタン</summary>
            INDEX_NEXT_PAGE_BUTTON_ON_TOOLBAR,
            /// <summary>現在ページのテキスト</summary>
            INDEX_CURRENT_PAGE_TEXT,
            /// <summary>グラブボタン</summary>
            INDEX_MOUSE_MODE,
            /// <summary>ページ表示ボタン</summary>
            INDEX_PAGE_VIEW_BUTTON,
            /// <summary>サムネイル表示ボタン</summary>
            INDEX_THUMBBNAIL_VIEW_BUTTON,
            /// <summary>グループのコンボボックス</summary>
            INDEX_GROUPING_COMBOBOX,
            /// <summary>プレビューの前ページボタン</summary>
            INDEX_PREVIEW_PREV_PAGE_BUTTON,
            /// <summary>プレビューの次ページボタン</summary>
            INDEX_PREVIEW_NEXT_PAGE_BUTTON,
            /// <summary>左回転ボタン</summary>
            INDEX_ROTATE_LEFT_BUTTON,
            /// <summary>右回転ボタン</summary>
            INDEX_ROTATE_RIGHT_BUTTON,
            /// <summary>上のどれでもない (フォーカスのあるコントロールなし)</summary>
            INDEX_OTHER = -1,
        }

        #endregion 列挙

        #region 宣言

        /// <summary>
        /// 親ウィンドウ格納変数
        /// </summary>
        private Window m_ownerWindow;

        /// <summary>
        /// ツールバーのイベントハンドラ
        /// </summary>
        private CDtPreviewToolBarEventHandler m_previewToolBarEventHandler;

        /// <summary>
        /// プレビューイメージビューワーのイベントハンドラ
        /// </summary>
        private CDtPreviewImageViewerEventHandler m_previewImageViewerEventHandler;
        
        /// <summary>
        /// プレビューの表示制御を行うクラス
        /// </summary>
        private CDtPreviewController m_previewControl;

        /// <summary>
        /// プレビューの連携処理を行うクラス
        /// </summary>
        private CDtPreviewCommon m_previewCommon;

        /// <summary>
        /// プレビューのメッセージを表示する処理を行うクラス
        /// </summary>
        private CDtPreviewDisplayMessageCommon m_previewDisplayMessageCommon;

        /// <summary>
        /// PageImagerを制御するクラス
        /// </summary>
        private CDtPreviewPageCommon m_previewPageCommon;

        /// <summary>
        /// プレビューの表示依頼制御を行うクラス
        /// </summary>
        private CDtPreviewRequestManager m_previewRequestManager;

        /// <summary>
        /// プレビューのキュー制御を行うクラス
        /// </summary>
        private CDtPreviewQueueManager m_previewQueueManager;

        /// <summary>
        /// プレビューの操作で使用する情報を保持するクラス
        /// </summary>
        private CDtPreviewControlData m_controlData;

        /// <summary>
        /// CDtPreviewHost(LayerPanel をプレビュー処理で表示するコントロール)
        /// </summary>
        private CDtPreviewHost m_previewHost;

        /// <summary>
        /// CDtEditorProcessHost(Editor プロセスを表示するコントロール)
        /// </summary>
        private CDtEditorProcessHost m_editorProcessHost;

        /// <summary>
        /// CDtWebBrowserProcessPreviewHost(web表示用プロセスを表示するコントロール)
        /// </summary>
        private CDtWebBrowserProcessPreviewHost m_webBrowserPreviewHost;

        /// <summary>
        /// ドラック処理が行われ始めたかのフラグ
        /// </summary>
        private bool m_dragStart;

        /// <summary>
        /// ScrollBarを保持するクラス(ImageViewerの横)
        /// </summary>
        private ScrollBar m_imageViewerHorizontalScrollBar;

        /// <summary>
        /// ScrollBarを保持するクラス(ImageViewerの縦)
        /// </summary>
        private ScrollBar m_imageViewerVerticalScrollBar;

        /// <summary>
        /// ページポップアップで使用する情報を保持するクラス
        /// </summary>
        private CDtPagePopupData m_pagePopupData;

        #endregion

        #region コンストラクタ/デストラクタ

        /// ------------------------------------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// プレビューの表示を制御するクラスを生成します。
        /// </remarks>
        /// ------------------------------------------------------------------
        public CDtPreviewPane() {
            // Only the XAML tree is built here, so every helper field stays null until Initialize
            // runs; the log start and end calls sit in try/finally so the end entry is written
            // even if InitializeComponent throws.
            try {
                // The logged name is built from the runtime type name plus the method name
                // returned by the logger utility.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // WPFコントロールの初期化を実行する
                InitializeComponent();
            } finally {
                // Runs on both the normal and the exception path, so each start entry gets a
                // matching end entry.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        #endregion コンストラクタ/デストラクタ

        #region プロパティ

        /// <summary>
        /// プロパティ CDtPreviewController 制御クラス
        /// </summary>
        public CDtPreviewController Controller {
            get {
                // Null until Initialize has created the controller.
                return m_previewControl;
            }
        }

        /// <summary>
        /// プロパティ CDtPreviewCommon 制御クラス
        /// </summary>
        public CDtPreviewCommon PreviewCommon {
            get {
                // Null until Initialize has run.
                return m_previewCommon;
            }
        }

        /// <summary>
        /// プロパティ CDtPreviewDisplayMessageCommon 制御クラス
        /// </summary>
        public CDtPreviewDisplayMessageCommon PreviewDisplayMessageCommon {
            get {
                // Null until Initialize has run.
                return m_previewDisplayMessageCommon;
            }
        }

        /// <summary>
        /// プロパティ CDtPreviewPageCommon 制御クラス
        /// </summary>
        public CDtPreviewPageCommon PreviewPageCommon {
            get {
                // Null until Initialize has run; Initialize also hooks its ChangePageZoom event to
                // the toolbar zoom slider.
                return m_previewPageCommon;
            }
        }

        /// <summary>
        /// プロパティ CDtPreviewRequestManager 制御クラス
        /// </summary>
        public CDtPreviewRequestManager RequestManager {
            get {
                // Null until Initialize has run.
                return m_previewRequestManager;
            }
        }

        /// <summary>
        /// プロパティ CDtPreviewQueueManager 制御クラス
        /// </summary>
        public CDtPreviewQueueManager QueueManager {
            get {
                // Null until Initialize has run; the queue manager is built from the window kind,
                // not from the pane.
                return m_previewQueueManager;
            }
        }

        /// <summary>
        /// プロパティ CDtPreviewControlData 制御クラス
        /// </summary>
        public CDtPreviewControlData ControlData {
            get {
                // Null until Initialize has run, and the lazy editor host creation reads its
                // EditorProcessManager, so Initialize must come first.
                return m_controlData;
            }
        }

        /// <summary>
        /// プロパティ CDtPreviewPaneToolBar 制御クラス
        /// </summary>
        public CDtPreviewPaneToolBar ToolBar {
            get {
                // Returns the toolbar control from the XAML tree, so it is available right after
                // construction, unlike the helper properties.
                return m_controlToolBar;
            }
        }

        /// <summary>
        /// プロパティ CDtPreviewHost コントロール
        /// </summary>
        internal CDtPreviewHost PreviewHost {
            get {
                // Reading this property creates the host on first use; code that only needs to
                // know whether it exists should use ExistsPreviewHost so that no host is created
                // as a side effect.
                if (m_previewHost == null) {
                    // Dispatcher.Invoke blocks the caller until createPreviewHost has run on the
                    // UI thread, so a caller on another thread still receives a host that was
                    // built on the thread that owns the visual tree.
                    this.Dispatcher.Invoke(new Action(createPreviewHost), System.Windows.Threading.DispatcherPriority.Render);
                }
                // After the invoke returns the field has been set by createPreviewHost.
                return m_previewHost;
            }
        }

        /// ------------------------------------------------------------------
        /// <summary>
        /// CDtPreviewHost の生成、CDtPreviewHostを束ねるBorder への設定
        /// </summary>
        /// ------------------------------------------------------------------
        private void createPreviewHost() {
            // Must run on the UI thread because it creates a control and attaches it to the visual
            // tree; it is reached only through the PreviewHost getter.
            m_previewHost = new CDtPreviewHost();
            // Placing the new host in the border is what makes it part of the pane's visual tree.
            m_previewHostBorder.Child = m_previewHost;
        }

        /// <summary>
        /// プロパティ CDtPreviewHost 存在フラグ
        /// </summary>
        internal bool ExistsPreviewHost {
            get {
                // Checks the field directly so that asking does not trigger lazy creation.
                return m_previewHost != null;
            }
        }

        /// <summary>
        /// プロパティ CDtEditorProcessHost コントロール
        /// </summary>
        public CDtEditorProcessHost EditorProcessHost {
            get {
                // First read creates the host; use ExistsEditorProcessHost to test without
                // creating it.
                if (m_editorProcessHost == null) {
                    // Same synchronous UI-thread creation as PreviewHost, blocking until
                    // createEditorProcessHost finishes.
                    this.Dispatcher.Invoke(new Action(createEditorProcessHost), System.Windows.Threading.DispatcherPriority.Render);
                }
                return m_editorProcessHost;
            }
        }

        /// ------------------------------------------------------------------
        /// <summary>
        /// CDtEditorProcessHost の生成、CDtHostを束ねるBorder への設定
        /// </summary>
        /// ------------------------------------------------------------------
        private void createEditorProcessHost() {
            // Order matters here: WindowKind and EditorProcessManager are assigned before
            // Initialize is called on the host, and the manager comes from m_controlData, so this
            // needs Initialize(Window) to have run on the pane first.
            m_editorProcessHost = new CDtEditorProcessHost();
            // Before Initialize(Window) on the pane, WindowKind still holds the unset value -1.
            m_editorProcessHost.WindowKind = this.WindowKind;
            m_editorProcessHostBorder.Child = m_editorProcessHost;
            m_editorProcessHost.EditorProcessManager = m_controlData.EditorProcessManager;
            // Called last, after the host has its window kind, parent border and process manager.
            m_editorProcessHost.Initialize();
        }

        /// <summary>
        /// プロパティ CDtEditorProcessHost 存在フラグ
        /// </summary>
        internal bool ExistsEditorProcessHost {
            get {
                // Reads the field only, so it never creates the host.
                return m_editorProcessHost != null;
            }
        }

        /// <summary>
        /// プロパティ CDtEditorProcessHost でプレビュー中かどうか
        /// </summary>
        public bool IsEditorProcessPreviewing {
            get {
                // The existence check comes first so that this query does not create a host just
                // to answer false.
                if (ExistsEditorProcessHost) {
                    // A width other than zero counts as previewing; for example a host whose Width
                    // was set to 0 returns false, while any other value, including WPF's default
                    // NaN for an unset Width, returns true.
                    return !this.EditorProcessHost.Width.Equals(0d);
                } else {
                    // No host has been created yet, so nothing can be previewing through it.
                    return false;
                }
            }
        }

        /// <summary>
        /// プロパティ m_editorProcessHostBorder
        /// </summary>
        public Border EditorProcessHostBorder {
            get {
                return m_editorProcessHostBorder;
            }
        }

        /// <summary>
        /// プロパティ 保護 Web Browser
        /// </summary>
        internal WebBrowser WebBrowser {
            get {
                // Returns the WebBrowser element from the XAML tree; Dispose releases it and sets
                // it to null.
                return m_webBrowser;
            }
        }

        /// <summary>
        /// OnLoadCompletedEvent イベント発生済みフラグ
        /// </summary>
        public bool IsWebBrowserLoadCompleted {
            get {
                // The backing field is volatile, so a write made on one thread is seen by reads on
                // other threads.
                return m_isWebBrowserLoadCompleted;
            }
            set {
                // Set to false by outside code while a load is pending;
                // webBrowserLoadCompletedHandler sets it back to true.
                m_isWebBrowserLoadCompleted = value;
            }
        }

        /// <summary>
        /// CDtWebBrowserProcessPreviewHost コントロール
        /// </summary>
        public CDtWebBrowserProcessPreviewHost WebBrowserPreviewHost {
            get {
                // First read creates the host; ExistsWebBrowserPreviewHost answers without
                // creating one.
                if (m_webBrowserPreviewHost == null) {
                    // Blocks until createWebBrowserPreviewHost has run on the UI thread.
                    this.Dispatcher.Invoke(new Action(createWebBrowserPreviewHost), System.Windows.Threading.DispatcherPriority.Render);
                }
                return m_webBrowserPreviewHost;
            }
        }

        /// ------------------------------------------------------------------
        /// <summary>
        /// CDtWebBrowserProcessPreviewHost の生成、CDtHostを束ねるBorder への設定
        /// </summary>
        /// ------------------------------------------------------------------
        private void createWebBrowserPreviewHost() {
            // Reached only through the WebBrowserPreviewHost getter, on the UI thread.
            m_webBrowserPreviewHost = new CDtWebBrowserProcessPreviewHost();
            // The window kind is copied before the host is initialized, so it must already be set
            // by Initialize(Window).
            m_webBrowserPreviewHost.WindowKind = this.WindowKind;
            m_webBrowserPreviewHostBorder.Child = m_webBrowserPreviewHost;
            // Unlike the editor host, the process manager here comes from the shared Instance
            // rather than from m_controlData.
            m_webBrowserPreviewHost.WebBrowserProcessManager = CDtWebBrowserProcessPreviewManager.Instance;
            // Initialize runs only after kind, border placement and process manager are in place.
            m_webBrowserPreviewHost.Initialize();
        }

        /// <summary>
        /// プロパティ CDtWebBrowserProcessPreviewHost 存在フラグ
        /// </summary>
        internal bool ExistsWebBrowserPreviewHost {
            get {
                // Reads the field only, so it never creates the host.
                return m_webBrowserPreviewHost != null;
            }
        }

        /// <summary>
        /// プロパティ WebBrowser Host
        /// </summary>
        public Border WebBrowserPreviewHostBorder {
            get {
                return m_webBrowserPreviewHostBorder;
            }
        }

        /// <summary>
        /// ドラックフラグ
        /// </summary>
        internal bool IsDuringGrab {
            get {
                // Backed by m_dragStart; this pane only stores the flag and does not read it
                // itself.
                return m_dragStart;
            }
            set {
                m_dragStart = value;
            }
        }

        /// <summary>
        /// プロパティ WindowKind
        /// </summary>
        internal DtPreviewWindow WindowKind {
            get {
                // Holds -1 (UNKNOWN_PREVIEW_WINDOW_KIND) until Initialize decides between
                // MainWindow and SearchWindow.
                return m_windowKind;
            }
        }

        /// <summary>
        /// プロパティ ImageViewerの横 ScrollBar
        /// </summary>
        internal ScrollBar ImageViewerHorizontalScrollBar {
            get {
                // Without an image viewer there is nothing to search, and the null is returned
                // without being cached.
                if (m_imageViewer == null) {
                    return null;
                }
                // The template lookup is done once and cached; if it yields null, the lookup is
                // tried again on the next read.
                if (m_imageViewerHorizontalScrollBar == null) {
                    // Searches the image viewer's template for the part named
                    // PART_HorizontalScrollBar.
                    m_imageViewerHorizontalScrollBar = CDtViewGetUtility.GetScrollBar(m_imageViewer, "PART_HorizontalScrollBar");
                }
                return m_imageViewerHorizontalScrollBar;
            }
            set {
                // Assigning null clears the cache, so the next read looks the scroll bar up again.
                m_imageViewerHorizontalScrollBar = value;
            }
        }

        /// <summary>
        /// プロパティ ImageViewerの縦 ScrollBar
        /// </summary>
        internal ScrollBar ImageViewerVerticalScrollBar {
            get {
                // Same rule as the horizontal bar: no viewer means null, and nothing is cached.
                if (m_imageViewer == null) {
                    return null;
                }
                if (m_imageViewerVerticalScrollBar == null) {
                    // Searches for PART_VerticalScrollBar, the same name the thumb drag handler
                    // uses to detect vertical drags.
                    m_imageViewerVerticalScrollBar = CDtViewGetUtility.GetScrollBar(m_imageViewer, "PART_VerticalScrollBar");
                }
                return m_imageViewerVerticalScrollBar;
            }
            set {
                // Assigning null forces a fresh template lookup on the next read.
                m_imageViewerVerticalScrollBar = value;
            }
        }

        /// <summary>
        /// プロパティ ページポップアップで使用する情報を保持するクラス
        /// </summary>
        public CDtPagePopupData PagePopupData {
            get {
                // Created on first read and then reused for the life of the pane; the drag
                // handlers reach it only through this property.
                if (m_pagePopupData == null) {
                    m_pagePopupData = new CDtPagePopupData();
                }
                return m_pagePopupData;
            }
        }

        /// <summary>
        /// 依存コマンド
        /// </summary>
        public static readonly DependencyProperty CompletedCommandProperty = DependencyProperty.RegisterAttached("CompletedCommand", typeof(ICommand), typeof(CDtPreviewPane), new PropertyMetadata(null, null));

        /// <summary>
        /// プロパティ CompletedCommand の取得処理
        /// </summary>
        /// <param name="i_previewPane">対象データ</param>
        /// <returns>CompletedCommand</returns>
        public static ICommand GetCompletedCommand(DependencyObject i_previewPane) {
            // A null target yields null instead of throwing, so the Push method sees "no command
            // bound".
            if (i_previewPane == null) {
                return null;
            }

            // The attached property was registered with a null default, so an unbound pane also
            // returns null.
            return (ICommand)i_previewPane.GetValue(CompletedCommandProperty);
        }

        /// <summary>
        /// プロパティ CompletedCommand の設定処理
        /// </summary>
        /// <param name="i_previewPane">対象データ</param>
        /// <param name="value">変更を行う値</param>
        public static void SetCompletedCommand(DependencyObject i_previewPane, ICommand value) {
            // A null target is ignored silently.
            if (i_previewPane == null) {
                return;
            }

            // Stores the command; no change callback is registered, so setting it has no other
            // effect.
            i_previewPane.SetValue(CompletedCommandProperty, value);
        }

        /// <summary>
        /// プロパティ CompletedCommand のイベント発行を行う処理
        /// </summary>
        /// <param name="i_parameter">任意の引数</param>
        public void PushPreviewCompletedCommand(object i_parameter) {
            // プロパティの取得
            ICommand command = GetCompletedCommand(this);
            // コマンドの実行チェック
            if (command != null && command.CanExecute(i_parameter)) {
                // コマンドの実行
                command.Execute(i_parameter);
            }
        }

        /// <summary>
        /// 依存コマンド
        /// </summary>
        public static readonly DependencyProperty ZoomSettingCommandProperty = DependencyProperty.RegisterAttached("ZoomSettingCommand", typeof(ICommand), typeof(CDtPreviewPane), new PropertyMetadata(null, null));

        /// <summary>
        /// プロパティ ZoomSettingCommand の取得処理
        /// </summary>
        /// <param name="i_previewPane">対象データ</param>
        /// <returns>ZoomSettingCommand</returns>
        public static ICommand GetZoomSettingCommand(DependencyObject i_previewPane) {
            // A null target yields null, which PushZoomSettingCommand treats as nothing to run.
            if (i_previewPane == null) {
                return null;
            }

            // Null unless a command has been attached to this object.
            return (ICommand)i_previewPane.GetValue(ZoomSettingCommandProperty);
        }

        /// <summary>
        /// プロパティ ZoomSettingCommand の設定処理
        /// </summary>
        /// <param name="i_previewPane">対象データ</param>
        /// <param name="value">変更を行う値</param>
        public static void SetZoomSettingCommand(DependencyObject i_previewPane, ICommand value) {
            // A null target is ignored silently.
            if (i_previewPane == null) {
                return;
            }

            // Stores the command with no change callback.
            i_previewPane.SetValue(ZoomSettingCommandProperty, value);
        }

        /// <summary>
        /// プロパティ ZoomSettingCommand のイベント発行を行う処理
        /// </summary>
        /// <param name="i_parameter">任意の引数</param>
        public void PushZoomSettingCommand(object i_parameter) {
            // プロパティの取得
            ICommand command = GetZoomSettingCommand(this);
            // コマンドの実行チェック
            if (command != null && command.CanExecute(i_parameter)) {
                // コマンドの実行
                command.Execute(i_parameter);
            }
        }

        /// <summary>
        /// 依存コマンド
        /// </summary>
        public static readonly DependencyProperty ThumbnailCommandProperty = DependencyProperty.RegisterAttached("ThumbnailCommand", typeof(ICommand), typeof(CDtPreviewPane), new PropertyMetadata(null, null));

        /// <summary>
        /// プロパティ ThumbnailCommand の取得処理
        /// </summary>
        /// <param name="i_previewPane">対象データ</param>
        /// <returns>ThumbnailCommand</returns>
        public static ICommand GetThumbnailCommand(DependencyObject i_previewPane) {
            // A null target yields null, which PushThumbnailCommand treats as nothing to run.
            if (i_previewPane == null) {
                return null;
            }

            // Null unless a command has been attached.
            return (ICommand)i_previewPane.GetValue(ThumbnailCommandProperty);
        }

        /// <summary>
        /// プロパティ ThumbnailCommand の設定処理
        /// </summary>
        /// <param name="i_previewPane">対象データ</param>
        /// <param name="value">変更を行う値</param>
        public static void SetThumbnailCommand(DependencyObject i_previewPane, ICommand value) {
            // A null target is ignored silently.
            if (i_previewPane == null) {
                return;
            }

            // Stores the command with no change callback.
            i_previewPane.SetValue(ThumbnailCommandProperty, value);
        }

        /// <summary>
        /// プロパティ ThumbnailCommand のイベント発行を行う処理
        /// </summary>
        /// <param name="i_parameter">任意の引数</param>
        public void PushThumbnailCommand(object i_parameter) {
            // プロパティの取得
            ICommand command = GetThumbnailCommand(this);
            // コマンドの実行チェック
            if (command != null && command.CanExecute(i_parameter)) {
                // コマンドの実行
                command.Execute(i_parameter);
            }
        }

        /// <summary>
        /// 依存コマンド
        /// </summary>
        public static readonly DependencyProperty UpdateStatusCommandProperty = DependencyProperty.RegisterAttached("UpdateStatusCommand", typeof(ICommand), typeof(CDtPreviewPane), new PropertyMetadata(null, null));

        /// <summary>
        /// プロパティ UpdateStatusCommand の取得処理
        /// </summary>
        /// <param name="i_previewPane">対象データ</param>
        /// <returns>UpdateStatusCommand</returns>
        public static ICommand GetUpdateStatusCommand(DependencyObject i_previewPane) {
            // A null target yields null, which PushUpdateStatusCommand treats as nothing to run.
            if (i_previewPane == null) {
                return null;
            }

            // Null unless a command has been attached.
            return (ICommand)i_previewPane.GetValue(UpdateStatusCommandProperty);
        }

        /// <summary>
        /// プロパティ UpdateStatusCommand の設定処理
        /// </summary>
        /// <param name="i_previewPane">対象データ</param>
        /// <param name="value">変更を行う値</param>
        public static void SetUpdateStatusCommand(DependencyObject i_previewPane, ICommand value) {
            // A null target is ignored silently.
            if (i_previewPane == null) {
                return;
            }

            // Stores the command with no change callback.
            i_previewPane.SetValue(UpdateStatusCommandProperty, value);
        }

        /// <summary>
        /// プロパティ UpdateStatusCommand のイベント発行を行う処理
        /// </summary>
        /// <param name="i_parameter">任意の引数</param>
        public void PushUpdateStatusCommand(object i_parameter) {
            // プロパティの取得
            ICommand command = GetUpdateStatusCommand(this);
            // コマンドの実行チェック
            if (command != null && command.CanExecute(i_parameter)) {
                // コマンドの実行
                command.Execute(i_parameter);
            }
        }

        #endregion プロパティ

        #region 定数

        /// <summary>
        /// CDtPreviewWindow 未設定の値
        /// </summary>
        private const DtPreviewWindow UNKNOWN_PREVIEW_WINDOW_KIND = (DtPreviewWindow)(-1);

        #endregion

        #region バックフィールドプロパティ

        /// <summary>
        /// Starts as true, so the pane counts as loaded until outside code sets
        /// IsWebBrowserLoadCompleted to false.
        /// </summary>
        private volatile bool m_isWebBrowserLoadCompleted = true;
        /// <summary>
        /// Starts at -1 and is replaced only in Initialize.
        /// </summary>
        private DtPreviewWindow m_windowKind = UNKNOWN_PREVIEW_WINDOW_KIND;

        #endregion


        #region メソッド

        /// ------------------------------------------------------------------
        /// <summary>
        /// 初期化処理。
        /// </summary>
        /// <param name="i_ownerWindow">親ウィンドウ</param>
        /// ------------------------------------------------------------------
        public void Initialize(Window i_ownerWindow) {
            // Must be called once after construction and before any helper property is used; the
            // order of creation below is significant.
            try{
                // Logged in try/finally so the end entry is written even if a helper constructor
                // throws partway.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

                // The window kind is derived from the owner: a CDtMainWindow gives MainWindow and
                // any other window, including null, gives SearchWindow. The control data is
                // created next because later steps and the lazy editor host read from it. The zoom
                // handler hookup needs m_previewPageCommon, the toolbar's ZoomSliderData and the
                // controller to exist already, and the shortcut registration binds the
                // controller's ExecuteZoom to the owner window.
                m_ownerWindow = i_ownerWindow;

                // オーナーウィンドウの種類を決定する
                m_windowKind = m_ownerWindow is CDtMainWindow ? DtPreviewWindow.MainWindow : DtPreviewWindow.SearchWindow;

                // プレビュー情報のインスタンス生成
                m_controlData = new CDtPreviewControlData(this, m_ownerWindow);

                // 制御クラスのインスタンス生成
                m_previewControl = new CDtPreviewController(this);

                // 連携処理クラスのインスタンス生成
                m_previewCommon = new CDtPreviewCommon(this);

                // メッセージ表示クラスのインスタンス生成
                m_previewDisplayMessageCommon = new CDtPreviewDisplayMessageCommon(this);

                // ページ機能クラスのインスタンス生成
                m_previewPageCommon = new CDtPreviewPageCommon(this);

                // イベントハンドラを生成
                m_previewToolBarEventHandler = new CDtPreviewToolBarEventHandler(this);
                // Both handler objects are kept in fields so that Dispose can release them later.
                m_previewImageViewerEventHandler = new CDtPreviewImageViewerEventHandler(this);

                // 表示依頼制御クラスのインスタンス生成
                m_previewRequestManager = new CDtPreviewRequestManager(this);

                // キュー制御クラスのインスタンス生成
                m_previewQueueManager = new CDtPreviewQueueManager(m_windowKind);

                // ズーム機能に使用するイベント
                m_previewPageCommon.ChangePageZoom += new EventHandler(this.ToolBar.ZoomSliderData.ChangePageZoomEventHandler);

                // ショートカットキー登録処理
                CDtPreviewUtility.EntryZoomCommand(m_ownerWindow, new ExecutedRoutedEventHandler(this.Controller.ExecuteZoom));

                // Set last, once the controller exists, so the inner panel receives a non-null
                // owner.
                m_innerPanel.OwnerControl = m_previewControl;
            }
            finally {
                // Always logs the end of Initialize, including when it fails partway.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 非同期で表示を行っているPreviewモジュールにプレビュー表示ウィンドウの状態を通知
        /// </summary>
        /// <param name="i_windowState">ウィンドウの状態</param>
        public void OnWindowStateChanged(System.Windows.WindowState i_windowState) {
            // A pane with zero actual width is not laid out on screen, so no host is told about
            // the state change.
            if (this.ActualWidth.Equals(0d)) {
                // Returning here also skips all hosts whose width is zero.
                return;
            }

            // The Exists check stops this notification from creating an editor host that was never
            // used.
            if (ExistsEditorProcessHost) {
                // Forwards the new state, for example Minimized, to the editor process host.
                this.EditorProcessHost.OnWindowStateChanged(i_windowState);
            }
            // Same guard for the layer-panel host; the web-browser host is not notified here.
            if (ExistsPreviewHost) {
                // Forwards the same state to the preview host.
                this.PreviewHost.OnWindowStateChanged(i_windowState);
            }
        }

        /// <summary>
        /// プレビューコントロールの表示状態を設定する。
        /// </summary>
        /// <param name="i_visibility">コントロールに設定する表示状態</param>
        public void SetControlVisibility(System.Windows.Visibility i_visibility) {
            // The toolbar always receives the requested visibility first.
            this.ToolBar.SetControlVisibility(i_visibility);

            // The group panel is shown only when all three hold: a grouping helper exists, the
            // grouping view is active and the request is Visible.
            if (this.ControlData.GroupingPreviewHelper != null && this.ControlData.IsGroupingView && i_visibility == System.Windows.Visibility.Visible) {
                // In that case the group panel gets the same Visible value as the toolbar.
                this.ToolBar.GroupPanel.Visibility = i_visibility;
                // Returning skips the collapse step below.
                return;
            }

            // グループパネルは Visible 以外の場合、無条件で Collapsed にする
            if (this.ControlData.GroupingPreviewHelper != null) {
                // Covers Hidden, Collapsed, and Visible outside grouping view; for example Hidden
                // with grouping view active still collapses the group panel. With no grouping
                // helper the group panel is left as it is.
                this.ToolBar.GroupPanel.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        #endregion メソッド

        #region イベントハンドラ
        
        /// <summary>
        /// CDtEditorProcessHostのイベントハンドラ
        /// </summary>
        /// <param name="sender">センダー</param>
        /// <param name="e">イベントの引数</param>
        private void editorProcessHostBorderGotKeyboardFocusEventHandler(object sender, KeyboardFocusChangedEventArgs e) {
            // Acts only when focus arrived from another element; a null OldFocus leaves the tab
            // order untouched.
            if (e != null && e.OldFocus != null) {
                // シフトキーが押された場合は "shift+tab" が押されたと判定し Last にする
                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) {
                    // Entering with Shift held is taken as reverse tabbing, so focus is handed to
                    // the last stop inside the editor process.
                    m_controlData.EditorProcessManager.SetTabOrder(FocusNavigationDirection.Last, this.WindowKind);
                } else {
                    // Any other entry, including by mouse, starts from the first stop.
                    m_controlData.EditorProcessManager.SetTabOrder(FocusNavigationDirection.First, this.WindowKind);
                }
            }
        }

        /// <summary>
        /// web ブラウザのロード完了イベントハンドラ
        /// </summary>
        /// <param name="sender">web ブラウザ オブジェクト</param>
        /// <param name="e">web ブラウザのロード完了イベントの引数</param>
        private void webBrowserLoadCompletedHandler(object sender, NavigationEventArgs e) {
            // Marks the load as finished; the field is volatile, so other threads see the new
            // value.
            m_isWebBrowserLoadCompleted = true;
            // Re-enables the whole pane, which includes the toolbar and every host in it.
            this.IsEnabled = true;
        }

        /// <summary>
        /// WebBrowserのイベントハンドラ
        /// </summary>
        /// <param name="sender">オブジェクトの送信元</param>
        /// <param name="e">キーボード スペース フロートイベントの引数</param>
        private void webBrowserPreviewHostBorderGotKeyboardFocusEventHandler(object sender, KeyboardFocusChangedEventArgs e) {
            // Acts only when focus came from another element; a null OldFocus does nothing.
            if (e != null && e.OldFocus != null) {
                // シフトキーが押された場合は "shift+tab" が押されたと判定し Last にする
                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) {
                    // Shift held means reverse tabbing, so the web preview process starts at its
                    // last focus stop.
                    m_controlData.WebBrowserPreviewManager.SetTabOrder(FocusNavigationDirection.Last, this.WindowKind);
                } else {
                    // Otherwise the web preview process starts at its first focus stop.
                    m_controlData.WebBrowserPreviewManager.SetTabOrder(FocusNavigationDirection.First, this.WindowKind);
                }
            }
        }

        /// ------------------------------------------------------------------
        /// <summary>
        /// ImageViewer スクロールドラック開始のインベントハンドラ
        /// </summary>
        /// <param name="sender">オブジェクトの送信元</param>
        /// <param name="e">ドラックイベントの引数</param>
        /// ------------------------------------------------------------------
        private void imageViewerThumbDragStartedEventHandler(object sender, DragStartedEventArgs e) {
            // Walks up from the dragged thumb to its owning scroll bar so that horizontal and
            // vertical drags can be told apart.
            ScrollBar scrollBar = CDtViewGetUtility.FindVisualAncestorEx<ScrollBar>(e.OriginalSource as Thumb);
            // Only a drag on the vertical bar opens the page popup; the name test ignores case,
            // and a horizontal drag or no scroll bar found does nothing.
            if (scrollBar != null && scrollBar.Name.Equals("PART_VerticalScrollBar", System.StringComparison.OrdinalIgnoreCase)) {
                // Focus is moved only when it is not already somewhere inside this pane, so a
                // focused child keeps its focus.
                if (!this.IsKeyboardFocusWithin) {
                    // Gives the image viewer keyboard focus for the duration of the drag.
                    Keyboard.Focus(m_imageViewer);
                }

                // Fills the popup with the currently selected page and the total page count before
                // it opens.
                PagePopupData.SetPagePopup(PreviewInfo.SelectPage, PreviewInfo.TotalPage);
                // Opening happens after the data is set, so the popup appears with the current
                // values.
                PagePopupData.IsOpenPagePopup = true;
            }
        }

        /// ------------------------------------------------------------------
        /// <summary>
        /// ImageViewer スクロールドラック終了のインベントハンドラ
        /// </summary>
        /// <param name="sender">オブジェクトの送信元</param>
        /// <param name="e">ドラックイベントの引数</param>
        /// ------------------------------------------------------------------
        private void imageViewerThumbDragCompletedEventHandler(object sender, DragCompletedEventArgs e) {
            // Any completed drag closes the popup, including a horizontal one that never opened
            // it.
            PagePopupData.IsOpenPagePopup = false;
        }

        /// <summary>
        /// ページポップアップのサイズ変更のインベントハンドラ
        /// </summary>
        /// <param name="i_sender">呼出し元オブジェクト</param>
        /// <param name="i_args">サイズ変更イベント引数</param>
        void pagePopupSizeChangedHandler(object i_sender, SizeChangedEventArgs i_args) {
            // Height changes are ignored; only a width change moves the popup.
            if (i_args.WidthChanged) {
                // The offset is only adjusted while the popup is open.
                if (this.m_imageViewerPagePopup != null && this.m_imageViewerPagePopup.IsOpen) {
                    // The offset is the negated new width plus 25; for example a width of 80 gives
                    // (80 + 25) × -1 = -105, moving the popup back by its full width plus a
                    // 25-unit gap.
                    this.m_imageViewerPagePopup.HorizontalOffset = (i_args.NewSize.Width + 25d) * (-1);
                }
            }
        }

        #endregion

        #region IDisposable メンバ

        /// <summary>
        /// 廃棄済みフラグ
        /// </summary>
        private Boolean m_disposed = false;

        /// <summary>
        /// 廃棄メソッド
        /// </summary>
        public void Dispose() {
            // Releases managed resources through the shared Dispose(Boolean) path.
            Dispose(true);
            // Tells the garbage collector not to run a finalizer for this object, since cleanup
            // has already been done.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 廃棄を行う処理
        /// </summary>
        /// <param name="i_disposing">マネージドリソースの廃棄 = 真、廃棄しない = 偽</param>
        private void Dispose(Boolean i_disposing) {
            // The flag makes repeated Dispose calls no-ops after the first one.
            if (m_disposed == false) {
                // With i_disposing false nothing is released and the pane is only marked disposed.
                if (i_disposing == true) {
                    // グルーピング制御インスタンスが生成している場合は実行
                    this.ControlData?.GroupingPreviewHelper?.DeleteSelectionChangedEventHandler();
                    // ズーム機能に使用するイベント
                    if (m_previewPageCommon != null) {
                        // Removing a newly created delegate works because delegates compare equal
                        // when their target and method match, so this undoes the += done in
                        // Initialize.
                        m_previewPageCommon.ChangePageZoom -= new EventHandler(this.ToolBar.ZoomSliderData.ChangePageZoomEventHandler);
                    }
                    // ショートカットキー解除処理
                    CDtPreviewUtility.RemoveZoomCommand(new ExecutedRoutedEventHandler(this.Controller.ExecuteZoom));

                    // 以下、マネージドリソース廃棄

                    if (m_editorProcessHost != null) {
                        // Each host is disposed and its field nulled, so Exists* then returns
                        // false and a later read of the property would create a new host.
                        m_editorProcessHost.Dispose();
                        m_editorProcessHost = null;
                    }

                    // Released only if it was ever created.
                    if (m_previewHost != null) {
                        m_previewHost.Dispose();
                        m_previewHost = null;
                    }
                    // The control data, queue manager and event handler objects are disposed but
                    // their fields are not nulled, so the public properties still return them
                    // afterwards.
                    if (m_controlData != null) {
                        m_controlData.Dispose();
                    }
                    // Released only if Initialize created it.
                    if (m_previewQueueManager != null) {
                        m_previewQueueManager.Dispose();
                    }
                    if (m_previewToolBarEventHandler != null) {
                        m_previewToolBarEventHandler.Dispose();
                    }
                    if (m_previewImageViewerEventHandler != null) {
                        m_previewImageViewerEventHandler.Dispose();
                    }
                    // The WebBrowser from the XAML tree is disposed and cleared, so the WebBrowser
                    // property returns null afterwards.
                    if (m_webBrowser != null) {
                        m_webBrowser.Dispose();
                        m_webBrowser = null;
                    }
                    // Disposed and cleared like the other lazily created hosts.
                    if (m_webBrowserPreviewHost != null) {
                        m_webBrowserPreviewHost.Dispose();
                        m_webBrowserPreviewHost = null;
                    }

                    // 親ウィンドウのオブジェクト参照を削除する
                    m_ownerWindow = null;
                }

                // Set whatever i_disposing is, so no later call repeats the cleanup.
                m_disposed = true;
            }
        }

        #endregion
    }

    #endregion CDtPreviewPane
}
