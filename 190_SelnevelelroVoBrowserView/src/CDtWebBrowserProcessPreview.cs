/*
 * Drives one preview pass for a file shown by a separate browser process whose window is embedded
 * in the preview pane. GetPreviewData first checks that the file has an associated program and
 * prepares the host control on the UI thread. getPreviewDataCore then has the pane's
 * WebBrowserPreviewManager create the child window, show the file and return its window handle,
 * and displayWebBrowserPreviewHandler attaches that data to the host. The pane's
 * PreviewInfo.IsCanceling flag is checked between steps, and a Cancel or Failure result from
 * getPreviewDataCore releases the host. The owner and host handles are cached after first use, and
 * one static flag is shared by all instances.
 */
using System;
using System.Windows;

using WpfControl = System.Windows.Controls.UserControl;
using WpfBorder = System.Windows.Controls.Border;

using WinFormsBrowser = System.Windows.Forms;

using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Log;


namespace Selnevel.elroVo.Browser.View
{
    public class CDtWebBrowserProcessPreview
    {
        /// <summary>
        /// Shared by every instance: only the first GetPreviewData call in the process hides the
        /// host and shows the loading display; later calls make a hidden host visible instead.
        /// </summary>
        private static bool s_isFirstLoading = true;

        // プレビューのエリアに関する情報
        private CDtPreviewPane m_previewPane;

        // 呼び出し元のウィンドウハンドル
        private IntPtr m_ownerWindowHandle = IntPtr.Zero;

        // プレビュー画面を格納するパネルのハンドル
        private IntPtr m_webBrowserPreviewHostHandle = IntPtr.Zero;

        //----------------
        //コンストラクタ
        //----------------
        /// <summary>
        /// コンストラクタ
        /// 生成時にプレビュー領域の情報を受取る
        /// </summary>
        /// <param name="i_previewPane">プレビューエリアの情報</param>
        public CDtWebBrowserProcessPreview(CDtPreviewPane i_previewPane)
        {
            m_previewPane = i_previewPane;
        }
        /// <summary>
        /// Returns Information when no associated program is found and Cancel when cancellation is
        /// seen before the core step; otherwise it returns whatever getPreviewDataCore reports. The
        /// initial Failure is replaced on every path that returns normally.
        /// </summary>
        public CDtResultData GetPreviewData()
        {
            CDtDefines.Logger.LogFunctionStart($"{GetType().Name}.{CIwLogger.GetMethodName(nameof(GetPreviewData))}");
            CDtResultData resultData = new CDtResultData();
            resultData.Result = DtResultType.Failure;

            // 関連付けられた実行ファイルの確認
            IntPtr hInstance = NativeMethods.FindExecutable(m_previewPane.PreviewInfo.FilePath, null, new System.Text.StringBuilder(255));
            // A handle value of 31 or less is treated as no program being associated with the file
            // path. The pane's message display is then disabled on the UI thread, and Information
            // is returned without creating any browser window.
            if (hInstance.ToInt32() <= 31)
            {
                DisableMessageDisplayHandlerDelegate disableMessageDisplayHandler = new DisableMessageDisplayHandlerDelegate(m_previewPane.PreviewDisplayMessageCommon.DisableMessageDisplayHandler);
                m_previewPane.ControlData.Window.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Render, disableMessageDisplayHandler);
                resultData.Result = DtResultType.Information;
                return resultData;
            }

            try
            {
                // Invoke waits for the delegate, so the handles cached inside it are set before
                // getPreviewDataCore reads them.
                m_previewPane.Dispatcher.Invoke(() =>
                {
                    if (m_ownerWindowHandle == IntPtr.Zero)
                    {
                        if (m_previewPane.ControlData != null && m_previewPane.ControlData.MainWindow != null)
                        {
                            // Stays zero if ControlData or MainWindow is null at this point, and
                            // is retried on the next call; the value is passed to ShowPreview as
                            // the owner.
                            m_ownerWindowHandle = new System.Windows.Interop.WindowInteropHelper(m_previewPane.ControlData.MainWindow).Handle;
                        }
                    }
                    if (m_webBrowserPreviewHostHandle == IntPtr.Zero)
                    {
                        // The host's panel handle becomes the parent for the browser window
                        // created in getPreviewDataCore.
                        m_webBrowserPreviewHostHandle = m_previewPane.WebBrowserPreviewHost.Handle;
                    }
                    // Loading画面の表示
                    if (s_isFirstLoading) 
                    {
                        // Cleared before anything else so that no later call, from any instance,
                        // shows the loading display again.
                        s_isFirstLoading = false;
                        m_previewPane.WebBrowserPreviewHost.Visibility = System.Windows.Visibility.Hidden;
                        m_previewPane.RequestManager.ControlManager.LoadingDisplayHandler();
                    } else if (m_previewPane.WebBrowserPreviewHost.Visibility == System.Windows.Visibility.Hidden) {
                        m_previewPane.WebBrowserPreviewHost.Visibility = System.Windows.Visibility.Visible;
                    }
                    // Passing null drops any data the host still holds and makes the border
                    // focusable; the real window data is supplied later by
                    // displayWebBrowserPreviewHandler.
                    m_previewPane.WebBrowserPreviewHost.Preview(m_previewPane.WebBrowserPreviewHostBorder, null);
                    if (!m_previewPane.WebBrowserPreviewHost.GetVisible()) 
                    {
                        m_previewPane.WebBrowserPreviewHost.SetVisible(true);
                    }
                }, System.Windows.Threading.DispatcherPriority.Render);

                // Checked after the UI preparation so that a cancel requested meanwhile skips
                // creating the browser window entirely.
                if (m_previewPane.PreviewInfo.IsCanceling)
                {
                    resultData = new CDtResultData(DtResultType.Cancel);
                    return resultData;
                }


                // Previewデータ取得
                resultData = getPreviewDataCore();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd($"{GetType().Name}.{CIwLogger.GetMethodName(nameof(GetPreviewData))}");
            }
            return resultData;
        }
        #region Previewデータ取得処理
        /// <summary>
        /// ペイント用のプレビュー情報を取得する
        /// </summary>
        /// <returns>プレビュー情報</returns>
        private CDtResultData getPreviewDataCore()
        {
            CDtResultData resultData = new CDtResultData();
            resultData.Result = DtResultType.Success;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart($"{GetType().Name}.{CIwLogger.GetMethodName(nameof(getPreviewDataCore))}");
                // Previewウィンドウ作成
                m_previewPane.ControlData.WebBrowserPreviewManager.CreatePreviewWindow(m_webBrowserPreviewHostHandle, m_previewPane.WindowKind, doWebBrowserPreviewHostSizeChangedProcess);

                // 生成した WebBrowserプロセスのウィドウハンドルを取得
                CDtWebBrowserProcessPreviewData? previewData = m_previewPane.ControlData.WebBrowserPreviewManager.GetWebBrowserPreviewData(m_previewPane.WindowKind);
                // Without a browser window handle there is nothing to embed; Failure causes the
                // finally block to release the host.
                if (previewData == null || IntPtr.Zero == previewData.WebBrowserWindowHandle)
                {
                    CDtDefines.Logger.LogError("PreviewWindowHandle is IntPtr.Zero. at {0}", $"{GetType().Name}.{CIwLogger.GetMethodName(nameof(getPreviewDataCore))}");
                    resultData.Result = DtResultType.Failure;
                    return resultData;
                }

                // Previewを表示する
                CDtIpcResultData ipcResult = m_previewPane.ControlData.WebBrowserPreviewManager.ShowPreview(m_previewPane.PreviewInfo.FilePath, m_previewPane.RenderSize, m_previewPane.WindowKind, m_ownerWindowHandle);
                // The IPC outcome becomes the provisional result; displayWebBrowserPreviewHandler
                // may later turn some Cancel outcomes into Success.
                resultData.Result = ipcResult.Result;
                resultData.ErrorType = ipcResult.ErrorType;

                // A cancel that arrived during ShowPreview is passed on to the manager for this
                // window kind before Cancel is returned.
                if (m_previewPane.PreviewInfo.IsCanceling)
                {
                    //  プレビュー表示をキャンセル
                    m_previewPane.ControlData.WebBrowserPreviewManager.CancelPreview(m_previewPane.WindowKind);
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                // Previewウィンドウ表示
                m_previewPane.ControlData.Window.Dispatcher.Invoke(() =>
                {
                    if (m_previewPane.WebBrowserPreviewHost.Visibility == System.Windows.Visibility.Hidden)
                    {
                        m_previewPane.WebBrowserPreviewHost.Visibility = System.Windows.Visibility.Visible;
                    }
                    if (!m_previewPane.WebBrowserPreviewHost.GetVisible())
                    {
                        m_previewPane.WebBrowserPreviewHost.SetVisible(true);
                    }
                    // resultData is a captured local, and Invoke blocks until the delegate
                    // finishes, so the value assigned here is what the next check and the finally
                    // block see.
                    resultData = displayWebBrowserPreviewHandler(previewData, ipcResult, resultData);
                }, System.Windows.Threading.DispatcherPriority.Background);

                // Second cancel check, covering a request made while the host was being shown.
                if (m_previewPane.PreviewInfo.IsCanceling)
                {
                    //  プレビュー表示をキャンセル
                    m_previewPane.ControlData.WebBrowserPreviewManager.CancelPreview(m_previewPane.WindowKind);
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                return resultData;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                return resultData;
            }
            finally
            {
                // Example: ShowPreview reports Cancel with an editor-running message;
                // displayWebBrowserPreviewHandler shows that message and sets Success, so the host
                // is kept. A Cancel with any other message type, an IPC Failure, or an exception
                // ends here as Cancel or Failure and releases the host on the UI thread.
                if( DtResultType.Cancel.Equals(resultData.Result) || DtResultType.Failure.Equals(resultData.Result) ) 
                {
                    m_previewPane.ControlData.Window.Dispatcher.Invoke(() =>
                    {
                        m_previewPane.WebBrowserPreviewHost.ReleasePreview(m_previewPane.WebBrowserPreviewHostBorder);
                    }, System.Windows.Threading.DispatcherPriority.Normal);
                }

                // 描画更新処理
                m_previewPane.ControlData.TurnPage = false;
                CDtDefines.Logger.LogLocalFunctionEnd($"{GetType().Name}.{CIwLogger.GetMethodName(nameof(getPreviewDataCore))}", "Return = {0}", resultData.Result);
                }
        }


        /// <summary>
        /// プレビューウィンドウのサイズ変更処理の呼び出し
        /// </summary>
        private void doWebBrowserPreviewHostSizeChangedProcess()
        {
            // Passed to CreatePreviewWindow as a callback. It forwards to the host's size-changed
            // handler at Background priority on the UI thread, and does nothing when the pane
            // reports no host.
            m_previewPane.ControlData.Window.Dispatcher.Invoke(() =>
            {
                if (m_previewPane.ExistsWebBrowserPreviewHost)
                {
                    // サイズ変更のイベントハンドラを呼び出し
                    m_previewPane.WebBrowserPreviewHost.PreviewAreaSizeChangedEventHandler(m_previewPane, new EventArgs());
                }
            }, System.Windows.Threading.DispatcherPriority.Background);
        }

        /// <summary>
        /// プレビュー結果の判断し表示
        /// </summary>
        /// <param name="i_previewData">プレビューデータの参照</param>
        /// <param name="i_ipcResult">IPC通信結果の参照</param>
        /// <param name="io_resultData">結果データの参照</param>
        /// <returns>変更されたio_resultData</returns>
        private CDtResultData displayWebBrowserPreviewHandler(CDtWebBrowserProcessPreviewData i_previewData, CDtIpcResultData i_ipcResult, CDtResultData io_resultData)
        {
            //処理をキャンセルされている場合、後続の処理を中止する
            if (m_previewPane.PreviewInfo.IsCanceling)
            {
                // Returned unchanged; the caller's next cancel check then turns the result into
                // Cancel.
                return io_resultData;
            }

            // Only a Success outcome attaches the window data to the host and hides the pane's
            // loading indicator. A Failure passes through untouched and is released by the
            // caller's finally block.
            if (i_ipcResult.Result.Equals(DtResultType.Success))
            {
                // プレビュー表示
                m_previewPane.WebBrowserPreviewHost.Preview(m_previewPane.WebBrowserPreviewHostBorder, i_previewData);
                m_previewPane.m_loading.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (i_ipcResult.Result.Equals(DtResultType.Cancel))
            {
                // キャンセルの場合
                if (i_ipcResult.DisplayMessageType.Equals(DtDisplayMessageType.EditorRunning))
                {
                    m_previewPane.WebBrowserPreviewHost.ReleasePreview(m_previewPane.WebBrowserPreviewHostBorder);
                    m_previewPane.PreviewDisplayMessageCommon.EditorRunningMessageDisplayHandler();
                    // Set to Success so that getPreviewDataCore's finally block does not release
                    // the host again after the message has been shown.
                    io_resultData.Result = DtResultType.Success;
                }
                else if (i_ipcResult.DisplayMessageType.Equals(DtDisplayMessageType.ALREADY_SAME_FILE_PRINT))
                {
                    m_previewPane.WebBrowserPreviewHost.ReleasePreview(m_previewPane.WebBrowserPreviewHostBorder);
                    m_previewPane.PreviewDisplayMessageCommon.SameFileMessageDisplayHandler();
                    io_resultData.Result = DtResultType.Success;
                }
            }

            return io_resultData;
        }
        #endregion
    }
}
