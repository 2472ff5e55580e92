/*
 * Keeps one reusable preview window, embeds it as a child of a handle supplied by the caller, and
 * answers show, cancel, close, focus and cursor requests for it. CreateWindow compares current
 * screen metrics with those recorded when the window was made, closes and drops the window if they
 * differ, then reads PreviewWindow, which rebuilds the window on the browser dispatcher thread (or
 * inline when already on the browser or search dispatcher thread), shows it once without
 * activation and reparents it through setParent. ShowPreview checks the cancel flag between steps,
 * caches the request data and hands rendering to the per-thread MainWindow rather than to the
 * instance's temporary window. Each request method logs exceptions and reports them through a
 * CDtIpcResultData instead of throwing.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.WebBrowserPreview
{
    /// <summary>
    /// クラス生成WebBrowserPreviewManager
    /// </summary>
    public class CDtWebBrowserPreviewManager : IDisposable
    {
        #region フィールド類

        /// <summary>
        /// プレビュー処理中止フラグ
        /// </summary>
        private volatile bool m_previewCancelRequest;

        /// <summary>
        /// Set at the end of Dispose(bool) so later calls do nothing.
        /// </summary>
        private bool m_disposed;

        #endregion

        #region プロパティ

        /// <summary>
        /// プレビュー処理中止フラグを取得・設定する
        /// </summary>
        public bool PreviewCancelRequest
        {
            // The volatile backing field makes a value written on another thread visible to the
            // checks in ShowPreview without locking.
            get { return m_previewCancelRequest; }
            set { m_previewCancelRequest = value; }
        }

        /// <summary>
        /// プレビュー表示中のメインウィンドウを取得し、設定する。
        /// </summary>
        [ThreadStatic]
        private static CDtMainWindow s_mainWindow;

        /// <summary>
        /// Screen metrics captured when the temporary window was last created;
        /// checkDisplaySettingsChanged compares them with the current values. Before any window
        /// exists they are all 0, so the first CreateWindow reports a change, but with no window to
        /// close nothing is dropped.
        /// </summary>
        private double m_primaryScreenWidthForPageViewer;
        private double m_primaryScreenHeightForPageViewer;
        private double m_virtualScreenWidthForPageViewer;
        private double m_virtualScreenHeightForPageViewer;

        /// <summary>
        /// 一時的なメインウィンドウ
        /// </summary>
        private CDtMainWindow m_tempPreviewWindow;

        /// <summary>
        /// 一時的なメインウィンドウを取得する。
        /// </summary>
        public CDtMainWindow TempPreviewWindow
        {
            // Returns the current window without creating one, so it can be null;
            // CancelEventHandler relies on this to avoid building a window just to cancel.
            get { return m_tempPreviewWindow; }
        }

        /// <summary>
        /// 一時的なメインウィンドウを取得する。null の場合は、メインウィンドウを再生成する。
        /// </summary>
        public CDtMainWindow PreviewWindow
        {
            // Reading this property has side effects: it may rebuild the window and may block the
            // caller until the browser dispatcher runs the creation.
            get
            {
                // MainWindowの再構築監視
                createPreviewWindow();

                // Can still be null when the caller is on neither dispatcher thread and
                // DispatcherForBrowser is null, because then the creation action never runs;
                // CreateWindow then fails inside its try block and returns IntPtr.Zero.
                return m_tempPreviewWindow;
            }
        }

        /// <summary>
        /// 一時的なメインウィンドウを生成する。使用できない場合、メインウィンドウを再生成する。
        /// </summary>
        private void createPreviewWindow()
        {
            // UIスレッド用のメソッド
            Action uiThreadAction = delegate()
            {
                // m_previewWindowのチェック。システムシャットダウンなどでダンプが発生するのでtry-catch。
                if (m_tempPreviewWindow != null)
                {
                    // Assigning Visibility to itself changes nothing but acts as a probe: WPF
                    // throws InvalidOperationException when the window can no longer be used, and
                    // the window is then dropped so the next block builds a new one.
                    try
                    {
                        m_tempPreviewWindow.Visibility = m_tempPreviewWindow.Visibility;
                    }
                    catch (InvalidOperationException)
                    {
                        // ダンプが発生しないよう本体はnullとする
                        m_tempPreviewWindow = null;
                    }
                }

                // m_previewWindowのnullチェック。インスタンスの生成を行う。
                if (m_tempPreviewWindow == null)
                {
                    // The window is created on whichever dispatcher thread runs this action, and
                    // the screen metrics are stored at the same moment so later comparisons refer
                    // to this window.
                    m_tempPreviewWindow = new CDtMainWindow();
                    // 解像度の一致チェック初期化用
                    m_primaryScreenHeightForPageViewer = SystemParameters.PrimaryScreenHeight;
                    m_primaryScreenWidthForPageViewer = SystemParameters.PrimaryScreenWidth;
                    m_virtualScreenHeightForPageViewer = SystemParameters.VirtualScreenHeight;
                    m_virtualScreenWidthForPageViewer = SystemParameters.VirtualScreenWidth;
                }
            };

            // 監視対象のスレッドであるか
            if (CDtWebBrowserPreviewMain.DispatcherForBrowser != null &&
                (CDtWebBrowserPreviewMain.DispatcherForBrowser.Thread.Equals(Thread.CurrentThread)))
            {
                // デッドロック回避
                uiThreadAction();
            }

            else if (CDtWebBrowserPreviewMain.DispatcherForSearch != null &&
                (CDtWebBrowserPreviewMain.DispatcherForSearch.Thread.Equals(Thread.CurrentThread)))
            {
                // デッドロック回避
                uiThreadAction();
            }

            else
            {
                // 呼び出し
                if (CDtWebBrowserPreviewMain.DispatcherForBrowser != null)
                {
                    // Invoke is synchronous, so the caller waits until the browser dispatcher
                    // reaches this Background-priority work. The two branches above run the action
                    // inline instead, because a thread invoking onto its own busy dispatcher would
                    // wait on itself.
                    CDtWebBrowserPreviewMain.DispatcherForBrowser.Invoke(uiThreadAction, System.Windows.Threading.DispatcherPriority.Background);
                }
            }
        }

        /// <summary>
        /// PDF描画用変数をキャッシュ退避する用
        /// </summary>
        public CDtShowPreviewData PreviewDataCache { get; private set; }

        /// <summary>
        /// プレビュー表示中のメインウィンドウをスレッド毎に取得・設定する。
        /// </summary>
        public static CDtMainWindow MainWindow
        {
            // The field is [ThreadStatic], so every thread sees its own value and a thread that
            // never set it reads null; ShowPreview and SetTabOrder on such a thread fail and
            // return an error result.
            get { return s_mainWindow; }
            set { s_mainWindow = value; }
        }

        /// <summary>
        /// オーナーウィンドウのウィンドウハンドルを取得する
        /// </summary>
        public IntPtr OwnerWindowHandle { get; private set; }

        #endregion

        /// <summary>
        /// クラス「CDTWebBrowserPreviewManager」の新しいインスタンスを初期化します。
        /// </summary>
        public CDtWebBrowserPreviewManager()
        {
            // The cache starts non-null, so SetTabOrder passes its null check even before any
            // ShowPreview call.
            PreviewDataCache = new CDtShowPreviewData();
            PreviewCancelRequest = false;
        }

        #region メソッド

        /// <summary>
        /// ウィンドウを作成し、作成したウィンドウのウィンドウハンドルを返却する。
        /// </summary>
        /// <param name="i_wndHandle">
        /// 親ウィンドウのウィンドウハンドル
        /// </param>
        /// <returns>ウィンドウのウィンドウハンドル</returns>
        public IntPtr CreateWindow(IntPtr i_wndHandle)
        {
            // IntPtr.Zero is the failure value returned when any step below throws.
            IntPtr wndHandle = IntPtr.Zero;
            try
            {
                // 画面解像度が変更されていた場合、画面解像度を保持しているクラス変数は解放する
                var isDisplaySecctingsChanged = checkDisplaySettingsChanged();
                // On a change the old window is closed and the reference cleared in finally, even
                // if CloseWindow throws, so the PreviewWindow read below always builds a fresh
                // window sized for the new screen.
                if (isDisplaySecctingsChanged)
                {
                    if (m_tempPreviewWindow != null)
                    {
                        try
                        {
                            CDtDefines.Logger.LogComment(1u, "IsDisplaySettingsChanged is True. Recreate MainWindow.");
                            m_tempPreviewWindow.CloseWindow();
                        }
                        catch (Exception e)
                        {
                            CDtDefines.Logger.LogErrorException(e);
                        }
                        finally
                        {
                            m_tempPreviewWindow = null;
                        }
                    }
                }

                // 解放されていた場合、新たに生成し直す
                var previewWindow = PreviewWindow;

                //--------------
                // ポップアップ
                //--------------
                if (!previewWindow.IsLoaded)
                {
                    // Shown only the first time (not yet loaded) and without taking focus; later
                    // calls reuse the loaded window and only reparent it.
                    previewWindow.ShowActivated = false;
                    previewWindow.Show();
                }

                //-------------
                // ペインWnd
                //-------------
                wndHandle = SetPreviewWindowParent(i_wndHandle);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                wndHandle = IntPtr.Zero;
            }

            return wndHandle;
        }

        /// <summary>
        /// 親ウィンドウを設定し、生成したウィンドウのウィンドウハンドルを返却する。
        /// </summary>
        /// <param name="i_wndHandle">
        /// 親ウィンドウのウィンドウハンドル
        /// </param>
        /// <returns>ウィンドウのウィンドウハンドル</returns>
        public IntPtr SetPreviewWindowParent(IntPtr i_wndHandle)
        {
            // Returned unchanged when there is no window or when an exception occurs.
            IntPtr wndHandle = IntPtr.Zero;

            try
            {
                //--------------
                // チェック
                //--------------
                if (m_tempPreviewWindow == null)
                {
                    return wndHandle;
                }

                //--------------
                // ウィンドウハンドル取得
                //--------------
                wndHandle = new WindowInteropHelper(m_tempPreviewWindow).Handle;

                //--------------
                // 親窓
                //--------------
                if (i_wndHandle != IntPtr.Zero)
                {
                    // A non-zero parent makes the window visible and embeds it as a child; a zero
                    // parent only collapses it, and its own handle is still returned.
                    m_tempPreviewWindow.Visibility = Visibility.Visible;
                    setParent(i_wndHandle, wndHandle);
                }
                else
                {
                    m_tempPreviewWindow.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                wndHandle = IntPtr.Zero;
            }

            return wndHandle;
        }

        #region IPC通信用WCF

        /// <summary>
        /// プレビューを表示する
        /// </summary>
        /// <param name="i_filePath">
        /// 表示するファイルのフルパス
        /// </param>
        /// <param name="i_windowSize">
        /// ウィンドウの大きさ
        /// </param>
        /// <param name="i_ownerHandle">
        /// オーナーウィンドウのウィンドウハンドル
        /// </param>
        /// <returns>実行結果</returns>
        /// <remarks>
        /// ポップアップ型のプレビューの場合に、
        /// I_PPP-010から取得したメインフレームのウィンドウハンドルをオーナー設定に利用する。
        /// </remarks>
        public CDtIpcResultData ShowPreview(string i_filePath, Size i_windowSize, IntPtr i_ownerHandle)
        {
            // Result data is created up front so the catch and finally blocks can fill and log it
            // on every path.
            var resultData = new CDtIpcResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}", i_filePath, i_windowSize);

                // Cancellation is checked before each step and once more after rendering; a set
                // flag returns Result Cancel and skips all later steps, including caching the
                // data.
                if (PreviewCancelRequest)
                {
                    // リクエストキャンセル済み
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                // Only the MainWindow preview type stores the owner handle; other types leave the
                // previous OwnerWindowHandle unchanged.
                var showPreviewWindow = CDtDefines.GetPreviewWindowType();

                if (DtPreviewWindow.MainWindow.Equals(showPreviewWindow))
                {

                    // ポップアップ時にのみオーナーウィンドウを設定
                    OwnerWindowHandle = i_ownerHandle;
                }

                // リクエスト中断
                if (PreviewCancelRequest)
                {
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                // The constructor does not set the new object's own cancel flag, so it starts
                // false; the check after rendering reads the flag on this same object.
                var data = new CDtShowPreviewData(i_filePath, i_windowSize,
                    showPreviewWindow);

                // リクエスト中断
                if (PreviewCancelRequest || data.PreviewCancelRequest)
                {
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                // Cached before rendering, so it holds the latest accepted request even if
                // rendering later fails or is cancelled.
                PreviewDataCache = data;

                //プレビュー表示
                resultData = MainWindow.ShowPreview(data);

                // リクエスト中断
                if (PreviewCancelRequest || data.PreviewCancelRequest)
                {
                    // The window's result object is kept and only its Result is overwritten with
                    // Cancel.
                    resultData.Result = DtResultType.Cancel;
                }

                return resultData;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                //エラーリターンをセットする
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageID = "MG_FLV_0019";
                // Each handler uses its own error code key with the shared message id: 001 here,
                // 002 for cancel, 004 for close and 003 for tab order.
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("001");
                resultData.InnerException = null;

                return resultData;
            }
            finally
            {
                // Runs on every path, early cancel returns included, and logs only the Result
                // value.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", resultData.Result);
            }
        }

        /// <summary>
        /// プレビュー処理を中断する
        /// </summary>
        /// <returns>実行結果</returns>
        public CDtIpcResultData CancelEventHandler()
        {
            // Delegates with true; the flag only reaches the log.
            return CancelEventHandler(true);
        }

        /// <summary>
        /// プレビュー処理を中断する
        /// </summary>
        /// <param name="i_collectGarbage">ログ出力にのみ使用する。</param>
        /// <returns>実行結果</returns>
        public CDtIpcResultData CancelEventHandler(bool i_collectGarbage)
        {
            // On success the default-constructed result is returned as is.
            var resultData = new CDtIpcResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0}", i_collectGarbage);

                // Cancels only on the temporary window and leaves the manager's own
                // PreviewCancelRequest untouched; with no window nothing happens and a success
                // result is returned.
                TempPreviewWindow?.CancelPreview(); //null条件演算子

                return resultData;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                //エラーリターンをセットする
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageID = "MG_FLV_0019";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("002");
                resultData.InnerException = null;

                return resultData;
            }
            finally
            {
                // Logs the result object itself, not its Result field as ShowPreview does.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", resultData);
            }
        }

        /// <summary>
        /// プレビューを終了する
        /// </summary>
        /// <returns>実行結果</returns>
        public CDtIpcResultData CloseEventHandler()
        {
            var resultData = new CDtIpcResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                //プレビューを閉じる
                if (m_tempPreviewWindow != null)
                {
                    // The reference is kept after closing; the next PreviewWindow read probes the
                    // closed window and rebuilds it if the probe throws.
                    m_tempPreviewWindow.CloseWindow();
                }

                return resultData;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                //エラーリターンをセットする
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageID = "MG_FLV_0019";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("004");
                resultData.InnerException = null;

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", resultData);
            }
        }

        /// <summary>
        /// プレビューペインにタブ順を設定する
        /// </summary>
        /// <param name="i_focusNavigationDirection">
        /// 処理の種類
        /// </param>
        /// <returns>実行結果</returns>
        public CDtIpcResultData SetTabOrder(FocusNavigationDirection i_focusNavigationDirection)
        {
            var resultData = new CDtIpcResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_focusNavigationDirection);

                // プレビュー表示中
                if (PreviewDataCache == null)
                {
                    // This early error sets only Result, with no error type, message id or code.
                    resultData.Result = DtResultType.Error;
                    return resultData;
                }

                // 前のコントロールにフォーカス
                if (FocusNavigationDirection.First.Equals(i_focusNavigationDirection))
                {
                    // Both First and Last put focus on the same web browser control of the
                    // per-thread MainWindow; any other direction changes nothing and returns
                    // success.
                    MainWindow.m_webBrowser.Focus();
                }
                // 次のコントロールにフォーカス
                else if (FocusNavigationDirection.Last.Equals(i_focusNavigationDirection))
                {
                    MainWindow.m_webBrowser.Focus();
                }

                return resultData;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                //エラーリターンをセットする
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageID = "MG_FLV_0019";
                resultData.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("003");
                resultData.InnerException = null;

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", resultData);
            }
        }

        /// <summary>
        /// ウィンドウのカーソルを更新する。
        /// </summary>
        /// <param name="i_settingCursor">更新する新しいカーソル</param>
        /// <returns>カーソル更新結果(挿入処理時にはカーソルは戻り値として必ず返却されるため使用しない)</returns>
        /// <remarks>
        /// カーソル指定IPCではカーソル状態が一定にならず、
        /// ブラウザ側でOnMouseOverを生成する方法はTLPANEが古いためあまり好まれないため
        /// プレビュー側でOnMouseOverを生成しています。
        /// </remarks>
        public CDtIpcResultData SetMouseCursor(Cursor i_settingCursor)
        {
            var resultData = new CDtIpcResultData();

            try
            {
                if (m_tempPreviewWindow != null)
                {
                    // Set directly on the calling thread, without the dispatcher switch that
                    // PreviewWindow uses.
                    m_tempPreviewWindow.Cursor = i_settingCursor;
                }

                return resultData;
            }
            catch (Exception e)
            {
                // Unlike the other handlers, this error path sets no message id or error code, and
                // the method writes no start or end log.
                CDtDefines.Logger.LogErrorException(e);

                //エラーリターンをセットする
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;

                return resultData;
            }
        }

        #endregion

        /// <summary>
        /// ウィンドウハンドルの親子関係を作る
        /// </summary>
        /// <param name="i_wndHandle">親ウィンドウ</param>
        /// <param name="previewWndHandle">プレビューウィンドウ</param>
        private static void setParent(IntPtr i_wndHandle, IntPtr previewWndHandle)
        {
            //--------------
            // ウィンドウハンドルの親子設定
            //--------------
            NativeMethods.SetParent(previewWndHandle, i_wndHandle);
            // IntPtr.Size of 4 means a 32-bit process, which uses GetWindowLong/SetWindowLong;
            // otherwise the Ptr variants are used. -16 is GWL_STYLE, the window style index.
            if (4 == IntPtr.Size)
            {
                //-------------------------------
                // WS_POPUPの削除とWS_CHILDを追加
                //-------------------------------
                long wndStyle = NativeMethods.GetWindowLong(previewWndHandle, -16);
                // Masking with 0x7FFFFFFF clears bit 31 (WS_POPUP) and OR-ing 0x40000000 sets
                // WS_CHILD. Example: 0x94000000 & 0x7FFFFFFF = 0x14000000, then | 0x40000000 =
                // 0x54000000. The mask also clears any sign extension from the 32-bit value, so
                // the cast back to int keeps the intended bits.
                wndStyle = ((wndStyle & 0x7FFFFFFFL) | 0x40000000L);
                int chkHandle = NativeMethods.SetWindowLong(previewWndHandle, -16, (int)wndStyle);
                //-------------------------------
                // 返り値チェック
                //-------------------------------
                if (0 == chkHandle)
                {
                    // A zero return is only logged; the method carries on and the reparenting from
                    // SetParent stays in place.
                    CDtDefines.Logger.LogComment(1u, "The return value of SetWindowLong is 0.");
                }
            }
            else
            {
                //-------------------------------
                // WS_POPUPの削除とWS_CHILDを追加
                //-------------------------------
                IntPtr wndStyle = NativeMethods.GetWindowLongPtr(previewWndHandle, -16);
                // Same style edit on 64-bit; the mask also clears the upper 32 bits of the value.
                wndStyle = (IntPtr)((wndStyle.ToInt64() & 0x7FFFFFFFL) | 0x40000000L);
                IntPtr chkHandle = NativeMethods.SetWindowLongPtr(previewWndHandle, -16, wndStyle.ToInt64());
                //-------------------------------
                // 返り値チェック
                //-------------------------------
                if (IntPtr.Zero == chkHandle)
                {
                    CDtDefines.Logger.LogComment(1u, "The return value of SetWindowLongPtr is 0.");
                }
            }
        }

        /// <summary>
        /// 画面解像度が変更さているかをチェックする
        /// </summary>
        /// <returns>解像度変更確認結果</returns>
        private bool checkDisplaySettingsChanged()
        {
            // The stored and current values come from the same SystemParameters properties, so
            // unchanged settings compare exactly equal and any difference in one of the four
            // counts as a change.
            bool isDisplaySecctingsChanged = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // 現在の画面解像度を取得
                double primaryScreenHeight = SystemParameters.PrimaryScreenHeight;
                double primaryScreenWidth = SystemParameters.PrimaryScreenWidth;
                double virtualScreenHeight = SystemParameters.VirtualScreenHeight;
                double virtualScreenWidth = SystemParameters.VirtualScreenWidth;

                // プレビュー画面生成時の画面解像度と同一であるかをチェックする
                if ((m_virtualScreenHeightForPageViewer != virtualScreenHeight) ||
                    (m_virtualScreenWidthForPageViewer != virtualScreenWidth) ||
                    (m_primaryScreenHeightForPageViewer != primaryScreenHeight) ||
                    (m_primaryScreenWidthForPageViewer != primaryScreenWidth))
                {
                    // 変更があった場合
                    isDisplaySecctingsChanged = true;
                }

                return isDisplaySecctingsChanged;
            }
            finally
            {
                // There is no catch here, so an exception reaching this method passes to
                // CreateWindow's handler after this end log is written.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", isDisplaySecctingsChanged);
            }
        }

        #endregion

        #region IDisposableパターン

        public void Dispose()
        {
            // Disposes managed state through the shared overload with disposing set to true.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool i_disposing)
        {
            // Guards against repeated calls; only the first call reaches the disposal steps.
            if (!m_disposed)
            {
                if (i_disposing)
                {
                    // WebBrowserのクローズ処理
                    try
                    {
                        if (m_tempPreviewWindow != null)
                        {
                            // The window is disposed and its reference cleared; an exception is
                            // logged and m_disposed is still set, so a failed disposal is not
                            // retried.
                            m_tempPreviewWindow.Dispose();
                            m_tempPreviewWindow = null;
                        }
                    }
                    catch (Exception e)
                    {
                        CDtDefines.Logger.LogErrorException(e);
                    }
                }

                m_disposed = true;
            }
        }
        #endregion
    }
}
