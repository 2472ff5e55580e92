/*
 * Embeds a separate browser process's window in WPF. A WinForms Panel placed in a WindowsFormsHost
 * supplies the native parent handle, and the browser window is moved to fill that panel. Preview
 * and ReleasePreview attach or drop the current CDtWebBrowserProcessPreviewData and widen or
 * collapse the control. Panel size changes pass through two delayed dispatcher checks before
 * resizeWindow fetches the current window data from the manager and moves the window. The last
 * applied size is remembered and reset to -1 whenever it must be applied again; Initialize
 * registers that reset with the manager, and Dispose detaches the size handler.
 */
using System;
using System.Windows;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms.Integration;

using WinFormsBrowser = System.Windows.Forms;

using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Library.UI;

#nullable enable
namespace Selnevel.elroVo.Browser.View
{
    public partial class CDtWebBrowserProcessPreviewHost : UserControl, IDisposable
    {
        // 表示リソースのデータ
        private CDtWebBrowserProcessPreviewData? m_previewData = null;

        // プレビュー用のウインドウハンドル
        public IntPtr Handle
        {
            // Native handle of the hosted panel, or zero when the host's child is not a Panel. The
            // browser window is parented to and sized against this handle.
            get
            {
                IntPtr handle = IntPtr.Zero;
                WinFormsBrowser.Panel? previewPane = m_windowsFormsHost.Child as WinFormsBrowser.Panel;
                if (previewPane != null)
                {
                    handle = previewPane.Handle;
                }

                return handle;
            }
        }

        /// <summary>
        /// Window handle from the attached data; it is zero before Preview supplies data and after
        /// ReleasePreview.
        /// </summary>
        internal IntPtr PageViewHandle
        {
            get 
            {
                if (m_previewData != null) 
                {
                    return m_previewData.WebBrowserWindowHandle;
                }
                return IntPtr.Zero;
            }
        }

        public System.Windows.Forms.Integration.WindowsFormsHost WindowsFormsHost { get { return m_windowsFormsHost; } }

        public CDtWebBrowserProcessPreviewManager? WebBrowserProcessManager { get; set; }

        /// <summary>
        /// Last size passed to MoveWindow. A value of -1 means no size has been applied, which
        /// forces the next resizeWindow to move the window.
        /// </summary>
        public int WebBrowserProcessWindowWidth { get; set; }
        public int WebBrowserProcessWindowHeigh { get; set; }

        internal DtPreviewWindow WindowKind { get; set; }


        /// <summary>
        /// Builds the panel, places it in the host and hooks its SizeChanged. Width and height
        /// start at -1, and the window kind defaults to the main window until set.
        /// </summary>
        public CDtWebBrowserProcessPreviewHost()
        {
            InitializeComponent();

            // ウィンドウサイズの初期化
            WebBrowserProcessWindowWidth = -1;
            WebBrowserProcessWindowHeigh = -1;

            this.WindowKind = DtPreviewWindow.MainWindow;

            // プレビューエリアの作成
            WinFormsBrowser.Panel previewPanel = getPreviewPanel();
            // Fill docking makes the panel follow the host's layout size, so its SizeChanged
            // reflects WPF resizing.
            previewPanel.Dock = WinFormsBrowser.DockStyle.Fill;
            previewPanel.BorderStyle = WinFormsBrowser.BorderStyle.None;
            previewPanel.AutoScroll = true;
            previewPanel.TabStop = false;

            // WindowsFormsHost 配下に Panel を指定
            m_windowsFormsHost.Child = previewPanel;

            // WindowsFormsHost は自身に対するフォーカスを受け取らない
            m_windowsFormsHost.Focusable = false;

            // サイズ変更のイベントハンドラを登録
            previewPanel.SizeChanged += PreviewAreaSizeChangedEventHandler;
        }

        /// <summary>
        ///     Invalidates the state of the commands when the windows forms host gets the focus.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void windowsFormsHostGotFocusEventHandler(object sender, RoutedEventArgs e)
        {
            // Forces WPF to re-evaluate the CanExecute state of its commands.
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// プレビューエリアサイズ変更イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void PreviewAreaSizeChangedEventHandler(object sender, EventArgs e)
        {
            // Also invoked directly through the preview callback with another sender; the sender
            // and arguments are not used.
            WinFormsBrowser.Control? previewArea = m_windowsFormsHost.Child as WinFormsBrowser.Panel;
            
            // Nothing happens until the manager reports the parent initialized for this
            // WindowKind.
            if (previewArea != null && WebBrowserProcessManager != null && WebBrowserProcessManager.IsInitializedParent(WindowKind))
            {
                Action<int, int> checkPreviewAreaSize = new Action<int, int>((int i_parentwidth, int i_parentHeight) =>
                {
                    if (previewArea == null)
                    {
                        return;
                    }
                    
                    // If the panel size no longer matches the captured one, a newer size change
                    // has its own pending chain, so this one stops.
                    if (previewArea.Width != i_parentwidth || previewArea.Height != i_parentHeight)
                    {
                        return;
                    }
                    // Second stage, run on the dispatcher after the configured delay; negative
                    // delay settings are raised to 0 ms.
                    Action<int, int> displayPreview = new Action<int, int>((int i_width, int i_height) =>
                        {
                            if (previewArea == null)
                            {
                                return;
                            }
                            // Example: a drag yields 800x600 and then 820x600. The 800x600 chain
                            // finds the panel at 820 and stops, so only 820x600 reaches
                            // resizeWindow.
                            if (previewArea.Width != i_width || previewArea.Height != i_height)
                            {
                                return;
                            }

                            // リサイズの移動を行う この中で mainwindow を Activate する
                            resizeWindow(previewArea.Width, previewArea.Height);
                        });
                    // 指定時間待機してから表示処理を UI スレッドに投入する
                    Task.Delay(Math.Max(0, CDtUserSettings.PreviewCustomizeXmlDocument.SizeChangedDelayTimerInterval)).ContinueWith(t =>
                        this.Dispatcher.BeginInvoke(displayPreview, System.Windows.Threading.DispatcherPriority.Background, i_parentwidth, i_parentHeight));
                });
                // Captures the panel size now; each later stage compares it against the size at
                // the moment that stage runs.
                this.Dispatcher.BeginInvoke(checkPreviewAreaSize, System.Windows.Threading.DispatcherPriority.Background, previewArea.Width, previewArea.Height);
            }
        }

        /// <summary>
        /// ウィンドウ移動
        /// </summary>
        /// <param name="i_width"></param>
        /// <param name="i_height"></param>
        private void resizeWindow(int i_width, int i_height)
        {
            CDtDefines.Logger.LogLocalFunctionStart($"{GetType().Name}.{CIwLogger.GetMethodName(nameof(resizeWindow))}", "args size = ({0}, {1})", i_width, i_height);
            try
            {
                // WebBrowserManager から プレビューのデータを取得
                m_previewData = WebBrowserProcessManager.GetWebBrowserPreviewData(this.WindowKind);
                // Missing data or a zero window handle resets the stored size to -1, so the next
                // call moves the window once it exists.
                if (m_previewData == null || m_previewData.WebBrowserWindowHandle == IntPtr.Zero)
                {
                    if(m_previewData != null)
                    {
                        CDtDefines.Logger.LogComment(15, "WebBrowserWindowHandle[{0}] is Zero. at {1}", m_previewData.WebBrowserWindowHandle, $"{GetType().Name}.{CIwLogger.GetMethodName(nameof(resizeWindow))}");
                    }
                    WebBrowserProcessWindowWidth = -1;
                    WebBrowserProcessWindowHeigh = -1;
                    return;
                }

                // Matching the last applied size skips MoveWindow; the activation steps below are
                // skipped as well.
                if (WebBrowserProcessWindowWidth == i_width && WebBrowserProcessWindowHeigh == i_height)
                {
                    CDtDefines.Logger.LogComment(15, "Window size is not changed. at {0}", $"{GetType().Name}.{CIwLogger.GetMethodName(nameof(resizeWindow))}");
                    return;
                }
                WebBrowserProcessWindowWidth = i_width;
                WebBrowserProcessWindowHeigh = i_height;

                // MoveWindowの実行(サイズ変更)
                CDtBrowserUtility.MoveWindow(m_previewData.WebBrowserWindowHandle, Handle, WebBrowserProcessWindowWidth, WebBrowserProcessWindowHeigh, true);
                
                // On the first successful move for the main window the flag is cleared. The window
                // is activated only if it is not already active and owns no other windows.
                if (WebBrowserProcessManager.IsFirstExecution && this.WindowKind == DtPreviewWindow.MainWindow)
                {
                    Window? window = System.Windows.Window.GetWindow(this);
                    if (window != null)
                    {
                        // 初回起動時のアクティブはMainWindow
                        WebBrowserProcessManager.IsFirstExecution = false;
                        
                        // searchwindow を呼び出した時はアクティブにしない
                        if (!window.IsActive && window.OwnedWindows.Count == 0)
                        {
                            window.Activate();
                        }
                    }
                }

                // 検索ウィンドウの初回表示時は検索ウィンドウをアクティブにする
                if (WebBrowserProcessManager.IsFirstExecutionForSearchWindow && this.WindowKind == DtPreviewWindow.SearchWindow)
                {
                    // Same rule for the search window, using its own first-execution flag.
                    Window? window = System.Windows.Window.GetWindow(this);
                    if (window != null)
                    {
                        WebBrowserProcessManager.IsFirstExecutionForSearchWindow = false;

                        // searchwindow を呼び出した時はアクティブにしない
                        if (!window.IsActive && window.OwnedWindows.Count == 0)
                        {
                            window.Activate();
                        }
                    }
                }

                return;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd($"{GetType().Name}.{CIwLogger.GetMethodName(nameof(resizeWindow))}", "previewProcesWindow size = ({0}, {1})", WebBrowserProcessWindowWidth, WebBrowserProcessWindowHeigh);
            }
        }

        /// <summary>
        /// WebBrowserProcessManager and WindowKind must be set before this call. A null manager, or
        /// a window kind other than the two listed, registers nothing.
        /// </summary>
        public void Initialize()
        {
            // ウィンドウサイズ初期化用のデリゲートを登録する
            if (WebBrowserProcessManager != null)
            {
                if (WindowKind == DtPreviewWindow.MainWindow)
                {
                    WebBrowserProcessManager.InitializeMainWindowDelegate = initializeWindowSize;
                }
                else if (WindowKind == DtPreviewWindow.SearchWindow)
                {
                    WebBrowserProcessManager.InitializeSearchWindowDelegate = initializeWindowSize;
                }
            }
        }

        /// <summary>
        /// プレビュー表示
        /// </summary>
        /// <param name="i_element"></param>
        /// <param name="i_data"></param>
        public void Preview (UIElement i_element, CDtWebBrowserProcessPreviewData? i_data)
        {
            // Window サイズから自動設定するために NaN を設定
            this.Width = Double.NaN;

            // The border is focusable only while a preview is attached; ReleasePreview reverses
            // this. Width NaN above lets layout size the control.
            if (i_element != null)
            {
                i_element.Focusable = true;
            }

            // プレビュー表示のためのデータを保持する
            m_previewData = i_data;
        }

        /// <summary>
        /// Width 0 collapses the control and serves as the released marker read by
        /// OnWindowStateChanged. The data is cleared, so PageViewHandle returns zero.
        /// </summary>
        public void ReleasePreview(UIElement i_element)
        {
            this.Width = 0;
            if (i_element != null)
            {
                i_element.Focusable = false;
            }
            m_previewData = null;
        }

        /// <summary>
        /// Shows or hides only the WinForms panel; the WPF Visibility of the control is set
        /// separately by callers.
        /// </summary>
        public void SetVisible(bool i_isVisible)
        {
            WinFormsBrowser.Panel? previewArea = m_windowsFormsHost.Child as WinFormsBrowser.Panel;
            if (previewArea != null)
            {
                previewArea.Visible = i_isVisible;
            }
        }

        public bool GetVisible()
        {
            bool visible = false;
            WinFormsBrowser.Panel? previewArea = m_windowsFormsHost.Child as WinFormsBrowser.Panel;
            if (previewArea != null)
            {
                visible = previewArea.Visible;
            }
            return visible;
        }

        internal void OnWindowStateChanged(WindowState i_state)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart($"{GetType().Name}.{CIwLogger.GetMethodName(nameof(OnWindowStateChanged))}");
                // Width 0 means ReleasePreview was the last call, so there is nothing to repaint.
                // After Preview the width is NaN, which never equals 0.
                if (Width == 0)
                {
                    return;
                }

                WinFormsBrowser.Panel? previewArea = m_windowsFormsHost.Child as WinFormsBrowser.Panel;
                if (previewArea != null)
                {
                    // Repaints the panel after a window state change.
                    previewArea.Refresh();
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd($"{GetType().Name}.{CIwLogger.GetMethodName(nameof(OnWindowStateChanged))}");
            }
        }

        /// <summary>
        /// ウインドウサイズの初期化
        /// </summary>
        private void initializeWindowSize()
        {
            // Reached through the manager delegate registered in Initialize. The -1 values make
            // the next resizeWindow call MoveWindow even when the size is unchanged.
            WebBrowserProcessWindowWidth = -1;
            WebBrowserProcessWindowHeigh = -1;
        }

        /// <summary>
        /// プレビュー用パネルの取得
        /// </summary>
        /// <returns></returns>
        private static WinFormsBrowser.Panel getPreviewPanel()
        {
            return new WinFormsBrowser.Panel();
        }


        #region IDisposable インタフェースの実装

        private bool m_disposed = false;        // 破棄対象が解放済みか

        public void Dispose()
        {
            // Dispose(bool)を使用して、管理リソースと非管理リソースの両方を解放します
            Dispose(true);

            // ファイナライザが実行されないようにします
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースの解放
        /// </summary>
        /// <param name="i_disposing"></param>
        private void Dispose(bool i_disposing)
        {
            // This guard turns repeated Dispose calls into no-ops.
            if (m_disposed == false)
            {
                if (i_disposing)
                {
                    WinFormsBrowser.Panel? previewArea = m_windowsFormsHost.Child as WinFormsBrowser.Panel;
                    // イベントの登録解除
                    if (previewArea != null)
                    {
                        // Unhooks the handler added in the constructor, so later panel size
                        // changes no longer reach this control.
                        previewArea.SizeChanged -= PreviewAreaSizeChangedEventHandler;
                        previewArea = null;
                    }
                }

                m_disposed = true;
            }
        }

        #endregion IDisposable インタフェースの実装
    }
}
