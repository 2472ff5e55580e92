/*
 * A WPF user control hosts a Windows Forms Panel through a WindowsFormsHost, and that panel's
 * native handle is given to the editor process manager as the parent of the external page and
 * thumbnail viewer windows. Preview and ReleasePreview switch the control between auto width and
 * zero width and store or clear the viewer handle data. The panel's SizeChanged event starts a
 * two-stage deferred resize that, after a configurable delay, moves both viewer windows to fill
 * the panel. EditorProcessWindowWidth and EditorProcessWindowHeigh remember the last applied size,
 * with -1 meaning none, so an unchanged size is skipped; Initialize registers a callback that
 * resets them when the manager switches files. Dispose unhooks the SizeChanged handler.
 */
using System;

using System.Windows;
using System.Windows.Forms;

using Selnevel.elroVo.Browser.Common;
using WindowsFormsHost = System.Windows.Forms.Integration.WindowsFormsHost;
using UserControl = System.Windows.Controls.UserControl;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.View
{
    #region CPreviewProcessHost

    /// <summary>
    /// プレビューウィンドウプロセスホストクラス
    /// </summary>
    public partial class CDtEditorProcessHost : UserControl, IDisposable
    {
        #region メンバー変数

        /// <summary>
        /// プレビュー結果情報取得関連
        /// </summary>
        private CDtEditorProcessData m_editorProcessData;

        /// <summary>
        /// 破棄済かどうか
        /// </summary>
        private bool m_disposed;

        #endregion

        #region パブリックプロパティ

        /// <summary>
        /// Forms.PanelをホストしているWindowsFormsHost取得
        /// </summary>
        public WindowsFormsHost WindowsFormsHost
        {
            get { return this.m_windowsFormsHost; }
        }

        /// <summary>
        /// プレビュー表示用Forms.PanelのHandle取得
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                IntPtr handle = IntPtr.Zero;
                // Reading Panel.Handle creates the Forms window handle if it does not exist yet;
                // zero is returned only when the host's child is not a Panel.
                Panel panel = this.m_windowsFormsHost.Child as Panel;
                if (panel != null)
                {
                    handle = panel.Handle;
                }
                return handle;
            }
        }

        /// <summary>
        /// PageViewのHandle取得
        /// </summary>
        internal IntPtr PageViewHandle
        {
            get
            {
                // The data is the last value set by Preview, ReleasePreview or resizeWindow, so
                // this returns zero after a release until a later preview or resize stores handles
                // again.
                if (m_editorProcessData != null)
                {
                    return m_editorProcessData.PageViewerWindowHandle;
                }
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// ThumbnailViewのHandle取得
        /// </summary>
        internal IntPtr ThumbnailViewHandle
        {
            // Same rule as PageViewHandle: zero whenever no editor process data is stored.
            get
            {
                if (m_editorProcessData != null)
                {
                    return m_editorProcessData.ThumbnailViewerWindowHandle;
                }
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// プレビューウィンドウ(Stimulsoftプレビューウィンドウではない)取得・設定
        /// CDtPreviewPaneクラスで代入する
        /// </summary>
        public CDtEditorProcessManager EditorProcessManager { get; set; }

        /// <summary>
        /// 現状のプレビューウィンドウ(Stimulsoftプレビューウィンドウではない)の幅取得・設定
        /// </summary>
        public int EditorProcessWindowWidth { get; set; }

        /// <summary>
        /// 現状のプレビューウィンドウ(Stimulsoftプレビューウィンドウではない)の高さ取得・設定
        /// </summary>
        public int EditorProcessWindowHeigh { get; set; }

        /// <summary>
        /// プレビューウィンドウの種類取得・設定
        /// </summary>
        internal DtPreviewWindow WindowKind { get; set; }
        #endregion

        #region コンストラクタ・デストラクタ


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtEditorProcessHost()
        {
            this.InitializeComponent();

            // -1 can never equal a real panel size, so the first resizeWindow call always applies
            // the size instead of treating it as unchanged.
            this.EditorProcessWindowWidth = -1;
            this.EditorProcessWindowHeigh = -1;
            this.WindowKind = DtPreviewWindow.MainWindow;
            // The panel fills the host and takes no tab stop, and the host is not focusable, so
            // keyboard focus stays in the WPF window.
            Panel panel = getPreviewPanel();
            panel.Dock = DockStyle.Fill;
            panel.BorderStyle = BorderStyle.None;
            panel.AutoScroll = true;
            panel.TabStop = false;

            this.m_windowsFormsHost.Child = panel;
            this.m_windowsFormsHost.Focusable = false;

            // This subscription is the one removed in Dispose.
            panel.SizeChanged += this.PreviewAreaSizeChangedEventHandler;
        }

        #endregion

        #region イベント

        /// <summary>
        /// WindowsFormsHostのGotFocusイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void windowsFormsHostGotFocusEventHandler(object sender, RoutedEventArgs e)
        {
            // Focus moving into the Forms content does not by itself make WPF re-evaluate command
            // CanExecute, so a requery is forced here.
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// プレビュー表示エリアサイズ変更
        /// </summary>
        /// <param name="sender">処理発生元オブジェクト</param>
        /// <param name="e">EventArguments</param>
        internal void PreviewAreaSizeChangedEventHandler(object sender, EventArgs e)
        {
            // This handler also runs directly from CDtEditorPreview's size-change callback with
            // the pane as sender; sender and e are not used.
            Panel previewArea = this.m_windowsFormsHost.Child as Panel;
            /// EditorProcessManagerがnullの時は何かしらの問題で
            /// プレビューウィンドウを開く前にサイズ変更されたイベントが呼ばれているとき.
            /// IsInitializedParentがfalseの時はまだプレビューウィンドウの初期化処理中なので
            /// 処理をしない.
            if (previewArea != null && this.EditorProcessManager != null
                && this.EditorProcessManager.IsInitializedParent(this.WindowKind) == true)
            {
                // Captured by both lambdas; it becomes true only in the run where the delay
                // setting was zero or negative.
                bool isScrollToSelectPage = false;

                // The first stage runs at Background priority with the size captured when the
                // event fired; for example, if events arrive for 800x600 and then 820x600, the
                // stage for 800 sees width 820 and returns, leaving the work to the newer event.
                Action<int, int> dispatcherAction_PreviewAreaSizeChange = new Action<int, int>((int i_parentwidth, int i_parentHeight) =>
                {
                    // 同期処理
                    if (previewArea == null)
                    {
                        return;
                    }
                    if (previewArea.Width != i_parentwidth
                        || previewArea.Height != i_parentHeight)
                    {
                        return;
                    }

                    /// Preview白紙対策
                    /// 連続してリサイズされるとプレビューが白紙になる
                    /// 設定された時間だけ遅延させて実行する
                    int delay = 0;
                    // A positive interval becomes the wait in milliseconds before the second stage
                    // is queued.
                    if (CDtUserSettings.PreviewCustomizeXmlDocument.SizeChangedDelayTimerInterval > 0)
                    {
                        // The wait (interval in milliseconds) runs off the dispatcher thread below,
                        // so the UI is not blocked.
                        delay = CDtUserSettings.PreviewCustomizeXmlDocument.SizeChangedDelayTimerInterval;
                    }
                    else
                    {
                        /// 処理がスキップされた場合に備えて
                        /// カスタマイズ設定値を強制初期化しておく
                        CDtUserSettings.PreviewCustomizeXmlDocument.SizeChangedDelayTimerInterval = 200;

                        // In this case the setting is rewritten to 200, so later events wait 200
                        // ms, while this run waits 0 ms and additionally reshows the panel and
                        // scrolls to the selected page after resizing.
                        isScrollToSelectPage = true;
                    }

                    // The second stage is queued from a task continuation at Background priority,
                    // so it runs on the UI thread only after the delay.
                    Action<int, int> dispatcherAction_Resize = new Action<int, int>((int i_width, int i_height) =>
                    {
                        // 非同期でリサイズされていた場合もう一度比較し異なっていた場合は処理しない
                        if (previewArea == null)
                        {
                            return;
                        }
                        // Checked again because the size can change during the delay and the
                        // Background-priority wait.
                        if (previewArea.Width != i_width
                            || previewArea.Height != i_height)
                        {
                            return;
                        }
                        // The panel's current size is passed on, and resizeWindow still skips it
                        // if it equals the last applied size.
                        this.resizeWindow(previewArea.Width, previewArea.Height);
                        /// Preview白紙対策
                        /// スキップ処理を行ったと判断された場合は、
                        /// リサイズが完了したタイミングで
                        /// スクロールを最新の状態に更新する
                        if (isScrollToSelectPage)
                        {
                            // The panel is shown again before scrolling so that the viewer scrolls
                            // inside a visible parent.
                            this.SetVisible(true);
                            this.EditorProcessManager.ScrollToSelectPage();
                        }
                    });
                    /// リサイズ処理を同期処理としているので
                    /// 非同期で実行して内部のスレッドをロックしないようにする

                    System.Threading.Tasks.Task.Delay(delay).ContinueWith(t =>
                        Dispatcher.BeginInvoke(dispatcherAction_Resize, System.Windows.Threading.DispatcherPriority.Background, i_parentwidth, i_parentHeight));
                });
                /// PluginWindowのサイズ変更をControlに追従させる
                /// 通常のEditor側のPreview処理はこの処理が動いた時点で終了しているはず

                Dispatcher.BeginInvoke(dispatcherAction_PreviewAreaSizeChange, System.Windows.Threading.DispatcherPriority.Background,
                    previewArea.Width, previewArea.Height);
            }

        }

        /// <summary>
        /// プレビューウィンドウのサイズ変更.
        /// </summary>
        /// <param name="i_width">変更後のProcessHostの幅</param>
        /// <param name="i_height">変更後のProcessHostの高さ</param>
        private void resizeWindow(int i_width, int i_height)
        {
            // Every exit from the try, including the early returns, writes the end log with the
            // size fields in the finally block.
            CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("resizeWindow"), "args size = ({0}, {1})", i_width, i_height);
            /// 毎回受け取り直しているのは、Resizeイベントが呼ばれる時点で
            /// PluginWndHandleになにかしらの值がセットされているという保証がない(ほんの一瞬nullが返ってくることがある)ため

            try
            {
                // Overwrites the data that Preview or ReleasePreview stored, so after a resize
                // PageViewHandle and ThumbnailViewHandle follow the manager's current data.
                this.m_editorProcessData = this.EditorProcessManager.GetEditorProcessData(this.WindowKind);
                if (this.m_editorProcessData == null
                     || this.m_editorProcessData.PageViewerWindowHandle == IntPtr.Zero
                     || this.m_editorProcessData.ThumbnailViewerWindowHandle == IntPtr.Zero)
                {
                    if (this.m_editorProcessData != null)
                    {
                        CDtDefines.Logger.LogComment(15u, "PageViewerWndHandle[{0}] or ThumbnailViewerWndHandle[{1}] is Zero. at {2}",
                            new object[] { this.m_editorProcessData.PageViewerWindowHandle, this.m_editorProcessData.ThumbnailViewerWindowHandle,
                            this.GetType().Name + "." + CIwLogger.GetMethodName("resizeWindow") });
                    }

                    // Resetting to -1 ensures that the next resize after the handles appear is not
                    // skipped as an unchanged size.
                    this.EditorProcessWindowWidth = -1;
                    this.EditorProcessWindowHeigh = -1;
                    return;
                }

                // 引数で受け取ったサイズと前回処理時とのサイズに差分がなければ終了する
                if (this.EditorProcessWindowWidth == i_width
                    && this.EditorProcessWindowHeigh == i_height)
                {
                    CDtDefines.Logger.LogComment(15u, "Window size is not changed. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName("resizeWindow"));
                    return;
                }

                // 引数で受け取ったそれぞれのサイズをメンバ変数に格納
                this.EditorProcessWindowWidth = i_width;
                // The size is recorded before the windows are moved, so a failure in MoveWindow
                // still counts as applied and the same size will be skipped next time.
                this.EditorProcessWindowHeigh = i_height;

                // プレビュービューア表示位置に合わせてプレビューウィンドウのサイズ調整
                if (DtPreviewViewerType.PagePreview.Equals(this.m_editorProcessData.PreviewViewerType))
                {
                    // Both viewers are sized to the whole panel; the viewer matching the current
                    // viewer type is moved last and receives true as the final argument.
                    CDtBrowserUtility.MoveWindow(this.m_editorProcessData.ThumbnailViewerWindowHandle, this.Handle, this.EditorProcessWindowWidth, this.EditorProcessWindowHeigh, false);
                    CDtBrowserUtility.MoveWindow(this.m_editorProcessData.PageViewerWindowHandle, this.Handle, this.EditorProcessWindowWidth, this.EditorProcessWindowHeigh, true);
                }
                else if (DtPreviewViewerType.ThumbnailPreview.Equals(this.m_editorProcessData.PreviewViewerType))
                {
                    // Mirror of the page-preview branch with the two viewers swapped.
                    CDtBrowserUtility.MoveWindow(this.m_editorProcessData.PageViewerWindowHandle, this.Handle, this.EditorProcessWindowWidth, this.EditorProcessWindowHeigh, false);
                    CDtBrowserUtility.MoveWindow(this.m_editorProcessData.ThumbnailViewerWindowHandle, this.Handle, this.EditorProcessWindowWidth, this.EditorProcessWindowHeigh, true);
                }
                else
                {
                    // 非対応プレビュービューア設定
                    CDtDefines.Logger.LogComment(1u, "DtPreviewViewerType[{0}] is NonSupport.", this.m_editorProcessData.PreviewViewerType);
                }

                // 初回のみ「メイン」ウィンドウをアクティブにする
                if (this.EditorProcessManager.IsFirstExecution
                    && this.WindowKind == DtPreviewWindow.MainWindow)
                {
                    // The first-run flag is cleared only once the control is inside a window, so
                    // the activation is retried on later resizes until then.
                    Window mainWindow = Window.GetWindow(this);
                    if (mainWindow != null)
                    {
                        this.EditorProcessManager.IsFirstExecution = false;
                        // Activation is skipped when the window is already active or owns other
                        // windows, so an open dialog keeps its focus.
                        if (mainWindow.IsActive == false && mainWindow.OwnedWindows.Count == 0)
                        {
                            /// プレビューウィンドウが開いている場合にフォーカスを奪わない対策.
                            mainWindow.Activate();
                        }
                    }
                }

                // 初回のみ「検索」ウィンドウをアクティブにする
                if (this.EditorProcessManager.IsFirstExecutionForSearchWindow
                    && this.WindowKind == DtPreviewWindow.SearchWindow)
                {
                    // Same one-time activation as above, tracked with a separate flag for the
                    // search window.
                    Window searchWindow = Window.GetWindow(this);
                    if (searchWindow != null)
                    {
                        this.EditorProcessManager.IsFirstExecutionForSearchWindow = false;
                        if (searchWindow.IsActive == false && searchWindow.OwnedWindows.Count == 0)
                        {
                            /// プレビューウィンドウが開いている場合にフォーカスを奪わない対策.
                            searchWindow.Activate();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and not rethrown, because the caller is a dispatcher
                // callback with no handler of its own.
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("resizeWindow"),
                    "previewProcesWindow size = ({0}, {1})", this.EditorProcessWindowWidth, this.EditorProcessWindowHeigh);
            }
        }

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            // This must be called after EditorProcessManager is assigned; with no manager set, or
            // a window kind other than main or search, nothing is registered.
            if (this.EditorProcessManager != null)
            {
                if (this.WindowKind == DtPreviewWindow.MainWindow)
                {
                    this.EditorProcessManager.InitializeMainWindowDelegate = this.initializeWindowSize;
                }
                else if (this.WindowKind == DtPreviewWindow.SearchWindow)
                {
                    this.EditorProcessManager.InitializeSearchWindowDelegate = this.initializeWindowSize;
                }
            }
        }

        /// <summary>
        /// プレビュー表示
        /// </summary>
        /// <param name="i_element">プレビュー表示をする要素</param>
        /// <param name="i_data">プレビュー取得結果情報</param>
        public void Preview(UIElement i_element, CDtEditorProcessData i_data)
        {
            // NaN width lets WPF size the control automatically again after ReleasePreview set it
            // to zero.
            this.Width = Double.NaN;
            if (i_element != null)
            {
                i_element.Focusable = true;
            }

            // Null data is allowed and is what GetPreviewData passes while preparing the host; in
            // that case the mouse wheel behavior is left as it was.
            this.m_editorProcessData = i_data;

            if (this.m_editorProcessData != null)
            {
                // プレビューが表示される時だけ、マウスホイールイベント取得対応のため設定する
                CDtCaptureMouseWheelWhenUnfocusedBehavior.SetIsEnabled(this, true);
            }
        }

        /// <summary>
        /// プレビュークリア
        /// </summary>
        /// <param name="i_element">クリア対象の要素</param>
        public void ReleasePreview(UIElement i_element)
        {
            // Zero width collapses the control, and OnWindowStateChanged uses this zero width to
            // tell that no preview is shown.
            this.Width = 0;

            if (i_element != null)
            {
                i_element.Focusable = false;
            }

            this.m_editorProcessData = null;

            // プレビューを表示していない時はマウスホイールイベント取得を解除する
            CDtCaptureMouseWheelWhenUnfocusedBehavior.SetIsEnabled(this, false);
        }

        /// <summary>
        /// 表示・非表示の切り替え
        /// </summary>
        /// <param name="i_isVisible">表示の有無</param>
        public void SetVisible(bool i_isVisible)
        {
            // Only the Forms panel's Visible flag changes; the control's WPF Visibility is set
            // separately by its callers.
            Panel previewArea = this.m_windowsFormsHost.Child as Panel;
            if (previewArea != null)
            {
                /// 本処理をForm本体の関数に置き換えると
                /// この関数から呼び出された時にデッドロック的な現象が起きた.
                /// おそらく非同期で動いていた時用の処理を細かくしているので、
                /// 非同期で動いている間はSleepのタイミングが発生せず、
                /// 同時に呼ばれると負荷が上がるのか、
                /// たまにプレビューが表示されなくなる現象が発生したので、
                /// 従来の呼び方をやめない.
                previewArea.Visible = i_isVisible;
            }
        }

        /// <summary>
        /// 表示・非表示の状態取得
        /// </summary>
        /// <returns>表示中状態の場合はtrue</returns>
        public bool GetVisible()
        {
            /// 本処理をForm本体の関数に置き換えると
            /// この関数から呼び出された時にデッドロック的な現象が起きた.
            /// おそらく非同期で動いていた時用の処理を細かくしているので、
            /// 非同期で動いている間はSleepのタイミングが発生せず、
            /// 同時に呼ばれると負荷が上がるのか、
            /// たまにプレビューが表示されなくなる現象が発生したので、
            /// 従来の呼び方をやめない.
            bool visible = false;
            // Returns false when the host's child is not a Panel, which makes callers call
            // SetVisible, and that call then does nothing.
            Panel previewArea = this.m_windowsFormsHost.Child as Panel;
            if (previewArea != null)
            {
                visible = previewArea.Visible;
            }
            return visible;

        }

        /// <summary>
        /// The passed window state is not used; every state change refreshes the panel while a
        /// preview is shown.
        /// </summary>
        internal void OnWindowStateChanged(WindowState i_state)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("OnWindowStateChanged"));
                // プレビューが表示されていないときは処理を抜ける
                if (this.Width == 0)
                {
                    return;
                }
                /// Maximizedの時に背景が表示されなくなる現象の対策
                /// 対策するには、windowsFormsHost.Child.Refresh()の呼び出しタイミングが関係するが、
                /// 今回はWindow.StateChangedで行うこととする
                Panel previewArea = this.m_windowsFormsHost.Child as Panel;
                if (previewArea != null)
                {
                    // Refresh makes the Forms panel repaint its background after the window state
                    // change.
                    previewArea.Refresh();
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("OnWindowStateChanged"));
            }
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// 初期化処理(ファイル切替時用).
        /// </summary>
        private void initializeWindowSize()
        {
            /// 別ファイルを開くときにプレビューウィンドウのサイズを未設定状態に戻す
            this.EditorProcessWindowWidth = -1;
            // Registered by Initialize as the manager's callback, so switching files forces the
            // next resizeWindow to move the viewers even if the size is the same.
            this.EditorProcessWindowHeigh = -1;
        }

        /// <summary>
        /// プレビューエリア作成
        /// </summary>
        /// <returns>作成したプレビューエリアオブジェクト</returns>
        private static Panel getPreviewPanel()
        {
            return new Panel();
        }

        #endregion

        #region IDisposableの実装

        /// <summary>
        /// Disposeの実装
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize follows the usual dispose pattern, so the runtime will not run a
            // finalizer for this object after an explicit Dispose.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースの破棄
        /// </summary>
        /// <param name="i_disposing">正常に破棄するプロセスである場合は true、
        /// 例外的な状況下で破棄されたプロセスである場合は false </param>
        private void Dispose(bool i_disposing)
        {
            // The flag makes repeated Dispose calls do nothing after the first one.
            if (!m_disposed)
            {
                if (i_disposing)
                {
                    /// イベントに登録した関数を削除
                    Panel previewArea = this.m_windowsFormsHost.Child as Panel;
                    if (previewArea != null)
                    {
                        // Unhooking the handler stops a later panel resize from calling back into
                        // this control.
                        previewArea.SizeChanged -= this.PreviewAreaSizeChangedEventHandler;
                        previewArea = null;
                    }
                }

                m_disposed = true;
            }
        }

        #endregion
    }
    #endregion
}
