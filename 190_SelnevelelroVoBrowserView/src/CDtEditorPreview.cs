/*
 * Loads a preview of the current file into the preview pane by driving an external editor process.
 * GetPreviewData first prepares the hosting control on the pane's dispatcher, then
 * getPreviewDataCore creates the preview window and asks the editor process manager to show the
 * file over IPC, and displayEditorPreviewHandler attaches the result on the window's dispatcher.
 * The owner window handle and host panel handle are cached in fields once they are non-zero. A
 * static flag shared by every instance makes the first preview in the process show the loading
 * animation. Cancellation and a running PDF command are checked between the steps, and a Cancel or
 * Error result in the core step resets the pane's preview information and releases the host.
 */
using System;

using Selnevel.elroVo.Browser.Common;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.View
{
    #region CDtEditorPreview

    /// <summary>
    /// エディタープレビュー.
    /// </summary>
    public class CDtEditorPreview
    {
        #region メンバー変数

        /// <summary>
        /// Editor初回表示
        /// </summary>
        private static bool s_isFirstLoading = true;
        /// <summary>
        /// PreviewPane
        /// </summary>
        private CDtPreviewPane m_previewPane;

        /// <summary>
        /// 親ウィンドウハンドル(AppWindowのハンドル)
        /// </summary>
        private IntPtr m_ownerWindowHandle = IntPtr.Zero;

        /// <summary>
        /// プレビューを表示するコントロールをホストするコントロールのハンドル
        /// </summary>
        private IntPtr m_editorProcessHostHandle = IntPtr.Zero;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// クラス生成.
        /// </summary>
        /// <param name="i_previewPane">PreviewPaneオブジェクト</param>
        public CDtEditorPreview(CDtPreviewPane i_previewPane)
        {
            // Every method dereferences this pane without a null check, so the constructor's
            // argument must not be null.
            m_previewPane = i_previewPane;
        }

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// プレビューデータ取得
        /// </summary>
        /// <returns>プレビューデータ取得結果情報</returns>
        public CDtResultData GetPreviewData()
        {
            CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetPreviewData"));

            // Every normal path below reassigns resultData; an exception inside the try is not
            // caught here and reaches the caller after the end log is written.
            CDtResultData resultData = new CDtResultData();
            resultData.Result = DtResultType.Error;

            try
            {
                /// 処理をディスパッチャーにすることで非同期化を行う
                /// Dispatcher.Invokeでない場合、ディスパッチャー持ちの処理が終わるまで次の階層が呼ばれない
                /// 非同期処理になると次の階層が先に呼ばれる可能性があるので、
                /// Dispatcher.Invokeで持ち上げることで後続の処理で行っているDispatcher.Invokeが止まらないようにする
                /// DispatcherPriorityを使うことでDispatcher.Invokeのタイミングをコントロールする
                /// バックグラウンド＜レンダー
                m_previewPane.Dispatcher.Invoke(new Action(() =>
                    {
                        // The handle is read inside the dispatcher call because the WPF main
                        // window belongs to the UI thread; if there is no main window yet it stays
                        // zero, is retried on the next call, and zero is what ShowPreview receives
                        // as owner.
                        if (m_ownerWindowHandle == IntPtr.Zero)
                        {
                            if (m_previewPane.ControlData != null && m_previewPane.ControlData.MainWindow != null)
                            {
                                // 親ウィンドウのハンドルを取得
                                m_ownerWindowHandle = new WindowInteropHelper(m_previewPane.ControlData.MainWindow).Handle;
                            }
                        }

                        // The host's Handle returns zero when its child is not a Panel, so this
                        // lookup repeats on later calls until a real handle is obtained;
                        // CreatePreviewWindow later uses this cached value.
                        if (IntPtr.Zero == m_editorProcessHostHandle)
                        {
                            // プレビューを表示するコントロールをホストするコントロールをセット
                            m_editorProcessHostHandle = m_previewPane.EditorProcessHost.Handle;
                        }

                        /// 初回表示、またはIWBファイルの場合は処理中画像（回転する画像）を表示する
                        if (s_isFirstLoading || CDtBrowserCheckUtility.IsIwb(m_previewPane.PreviewInfo.FilePath))
                        {
                            // Clearing the static flag here means only the very first preview
                            // across all instances, plus every IWB file, takes the loading path;
                            // the host is hidden so the loading display is not covered, and it is
                            // made visible again in getPreviewDataCore.
                            s_isFirstLoading = false;
                            m_previewPane.EditorProcessHost.Visibility = Visibility.Hidden;
                            m_previewPane.RequestManager.ControlManager.LoadingDisplayHandler();
                        }
                        /// 初回表示でない場合は、ホスター毎に非表示している可能性があるので、ここで表示しておく
                        /// （回転画像表示直後は非表示になって表示した時にプレビューが崩れる対策）
                        else if (m_previewPane.EditorProcessHost.Visibility == Visibility.Hidden)
                        {
                            /// ここを表示したすぐはプレビューがない状態なのでプレビューが崩れることは無い
                            m_previewPane.EditorProcessHost.Visibility = Visibility.Visible;
                        }

                        /// Preview_ページ切り替え時のサイズ変更ができない対処後処理
                        m_previewPane.EditorProcessHost.Preview(
                            m_previewPane.EditorProcessHostBorder, null);
                        // Preview with null data only resets the control's width and stored data;
                        // the Forms panel inside keeps its own Visible flag, so it is switched on
                        // separately here.
                        if (m_previewPane.EditorProcessHost.GetVisible() == false)
                        {
                            m_previewPane.EditorProcessHost.SetVisible(true);
                        }
                    }),
                    DispatcherPriority.Render);

                /// ファイルパス取得
                string saveFilePath = m_previewPane.PreviewInfo.FilePath;
                // The delegate's result replaces the path only for saving; PreviewInfo.FilePath is
                // still the file that getPreviewDataCore opens and shows.
                if (m_previewPane.ControlData.GetFilePathDelegate != null)
                {
                    saveFilePath = m_previewPane.ControlData.GetFilePathDelegate(m_previewPane.PreviewInfo.RootItem, m_previewPane.PreviewInfo.ItemInfo.Address);
                }

                // Invoke above is synchronous, so this check sees any cancel or PDF command that
                // started while the host was being prepared.
                if ((m_previewPane.PreviewInfo.IsCanceling == true)
                    || (m_previewPane.ControlData.IsPdfCommandExecuting == true))
                {
                    // This early Cancel skips getPreviewDataCore entirely, so neither the pane
                    // reset nor the TurnPage reset in its finally block runs on this path.
                    resultData = new CDtResultData(DtResultType.Cancel);
                }
                else
                {
                    // プレビュー取得
                    resultData = this.getPreviewDataCore(saveFilePath);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetPreviewData"));
            }

            return resultData;
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// プレビューデータ取得
        /// </summary>
        /// <param name="i_saveFilePath">プレビュー対象のファイルパス</param>
        /// <returns>プレビューデータ取得結果情報</returns>
        private CDtResultData getPreviewDataCore(string i_saveFilePath)
        {
            // Success is only the starting value; it is replaced by the IPC result, or by Error or
            // Cancel on the early exits.
            CDtResultData resultData = new CDtResultData();
            resultData.Result = DtResultType.Success;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("getPreviewDataCore"), null);
                // 表示したいプレビューウィンドウのハンドル(AppToolHostから取得できる)を渡して、
                // プレビューウィンドウ(Stimulsoftのプレビューウィンドウではない Stimulsoftのプレビューウィンドウ[FormWinWindowParentClass]をホストするためのラッパー)を作成する
                m_previewPane.ControlData.EditorProcessManager.CreatePreviewWindow(
                    m_editorProcessHostHandle, m_previewPane.WindowKind, m_previewPane.PreviewInfo.FilePath, doEditorProcessHostSizeChangedProcess);

                // Preview Plugin Windowのハンドル([Main]と[Search])
                CDtEditorProcessData previewData = m_previewPane.ControlData.EditorProcessManager.GetEditorProcessData(m_previewPane.WindowKind);
                // Both the page viewer and the thumbnail viewer handles are required; either one
                // missing returns Error, which makes the finally block reset the pane and release
                // the host.
                if (previewData == null || IntPtr.Zero == previewData.PageViewerWindowHandle)
                {
                    CDtDefines.Logger.LogError("PreviewWindowHandle is IntPtr.Zero. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName("getPreviewDataCore"));
                    resultData.Result = DtResultType.Error;
                    return resultData;
                }
                if (IntPtr.Zero == previewData.ThumbnailViewerWindowHandle)
                {
                    CDtDefines.Logger.LogError("ThumbnailViewerWindowHandle is IntPtr.Zero. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName("getPreviewDataCore"));
                    resultData.Result = DtResultType.Error;
                    return resultData;
                }

                // リプライ番号ライブラリかどうか判定する
                bool isReplyNumberLibrary = false;
                // Stays false when the root item or its address is null; otherwise the root
                // location is compared with the configured reply number library, ignoring case.
                if (m_previewPane.PreviewInfo.RootItem != null
                    && m_previewPane.PreviewInfo.RootItem.Address != null)
                {
                    isReplyNumberLibrary = ((IDtLocationData)m_previewPane.PreviewInfo.RootItem).EqualsLocation(
                            CDtUserSettings.SystemSettingXmlDocument.ReplyNumberLibrary,
                            StringComparison.OrdinalIgnoreCase);
                }

                // [IPC 送信]対象のプレビューウィンドウを表示する
                CDtIpcResultData ipcResult = m_previewPane.ControlData.EditorProcessManager.ShowPreview(
                        m_previewPane.PreviewInfo.FilePath,
                        i_saveFilePath,
                        m_previewPane.PreviewInfo.ItemInfo.Address,
                        m_previewPane.ControlData.PageNumList,
                        m_previewPane.m_innerPanel.ManualVerticalOffset,
                        m_previewPane.m_innerPanel.ManualHorizontalOffset,
                        m_previewPane.RenderSize,
                        m_previewPane.ControlData.CanUpload,
                        m_previewPane.WindowKind,
                        m_ownerWindowHandle,
                        isReplyNumberLibrary);

                // The error type is copied with the result so that callers see why the IPC request
                // did not succeed.
                resultData.Result = ipcResult.Result;
                resultData.ErrorType = ipcResult.ErrorType;

                /// プレビューキャンセル時やページ操作実行中なら
                /// ここで処理を終了する。
                if ((m_previewPane.PreviewInfo.IsCanceling == true)
                    || (m_previewPane.ControlData.IsPdfCommandExecuting == true))
                {
                    /// プレビューをキャンセルしておしまい。
                    m_previewPane.ControlData.EditorProcessManager.CancelPreview(
                                            m_previewPane.WindowKind);
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                // WindowsFormsHostにプレビューを表示する
                m_previewPane.ControlData.Window.Dispatcher.Invoke(new Action(() =>
                {
                    /// Preview_親コントローラ表示更新対策
                    // プレビュー受信までに表示されてしまうことがあるので、Preview関数の前に表示した
                    if (m_previewPane.EditorProcessHost.Visibility == Visibility.Hidden)
                    {
                        // The pane is made visible before displayEditorPreviewHandler runs, so the
                        // attached preview appears in a shown host.
                        m_previewPane.EditorProcessHost.Visibility = Visibility.Visible;
                    }

                    //Preview表示不具合対策
                    //OnWindowStateChangedが処理しているところに被ると、プレビューが表示しない場合が有るので
                    //プレビュー表示できていない場合は再度表示させる。
                    if (m_previewPane.EditorProcessHost.GetVisible() == false)
                    {
                        m_previewPane.EditorProcessHost.SetVisible(true);
                    }

                    // Invoke blocks until this lambda finishes, so resultData written here is the
                    // value checked and returned below; the handler may turn some Cancel results
                    // into Success.
                    resultData = this.displayEditorPreviewHandler(previewData, ipcResult, resultData);
                }),
                /// Dispatcherをここに置いておくことで以下の流れで処理が進む
                /// （Resize→プレビューViewerでResize→プレビューViewer側でPluginをShowに出来る状態か確認→Showにする）
                DispatcherPriority.Background);

                /// プレビューキャンセル時やページ操作実行中なら
                /// ここで処理を終了する。
                if ((m_previewPane.PreviewInfo.IsCanceling == true)
                    || (m_previewPane.ControlData.IsPdfCommandExecuting == true))
                {
                    /// プレビューをキャンセルしておしまい。
                    m_previewPane.ControlData.EditorProcessManager.CancelPreview(
                                            m_previewPane.WindowKind);
                    // The third check covers a cancel raised while the preview was being attached
                    // on the dispatcher.
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                return resultData;
            }
            catch (Exception e)
            {
                // Any exception becomes an Error result, which also triggers the cleanup in the
                // finally block.
                CDtDefines.Logger.LogErrorException(e);
                resultData.Result = DtResultType.Error;
                return resultData;
            }
            finally
            {
                // Only Cancel and Error reset the pane; the editor-running and same-file cases
                // were turned into Success, so their message display is kept.
                if (DtResultType.Cancel.Equals(resultData.Result)
                    || DtResultType.Error.Equals(resultData.Result))
                {
                    m_previewPane.PreviewCommon.InitializeEditorPreviewInformation();

                    /// ↑のInitializeEditorPreviewInformation内のControlDataPropertyRefresh関数で
                    /// EditorProcessHostが非表示になるのが遅いのでここでプレビューを解除しておく
                    m_previewPane.ControlData.Window.Dispatcher.Invoke(new Action(() =>
                    {
                        // Invoke at Normal priority is synchronous, so the host is already
                        // released when this method returns.
                        m_previewPane.EditorProcessHost.ReleasePreview(
                            m_previewPane.EditorProcessHostBorder);
                    }),
                    DispatcherPriority.Normal);
                }

                // TurnPage is cleared on every outcome, including success and exceptions.
                m_previewPane.ControlData.TurnPage = false;

                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("getPreviewDataCore"), "Return = {0}", resultData.Result);
            }
        }

        /// <summary>
        /// EditorProcessHostSizeChanged時のプロセス.
        /// </summary>
        private void doEditorProcessHostSizeChangedProcess()
        {
            // Invoke at Background priority blocks the calling thread until pending
            // higher-priority UI work has run and the host's size handler has finished; nothing
            // happens when the pane reports that no host exists.
            m_previewPane.ControlData.Window.Dispatcher.Invoke(new Action(() =>
            {
                if (m_previewPane.ExistsEditorProcessHost == true)
                {
                    m_previewPane.EditorProcessHost.PreviewAreaSizeChangedEventHandler(m_previewPane, new EventArgs());
                }
            }),
            DispatcherPriority.Background);
        }

        /// <summary>
        /// プレビュー結果を表示する処理
        /// </summary>
        /// <param name="i_previewData">プレビュー表示ウィンドウのハンドル情報</param>
        /// <param name="i_ipcResult">プレビュー表示要求の結果</param>
        /// <param name="io_resultData">プレビュー取得処理の結果</param>
        /// <returns>プレビュー取得処理の結果</returns>
        private CDtResultData displayEditorPreviewHandler(CDtEditorProcessData i_previewData, CDtIpcResultData i_ipcResult, CDtResultData io_resultData)
        {

            /// プレビューキャンセル時やページ操作実行中なら
            /// ここで処理を終了する。
            /// 処理をDispatcherで非同期処理にしているせいなのか、
            /// 強制停止したときにプレビューが表示されているようにみえたが内部では稼働していたので、
            /// プレビュー表示をしようとしないように終了するようにした
            if ((m_previewPane.PreviewInfo.IsCanceling == true)
                || (m_previewPane.ControlData.IsPdfCommandExecuting == true))
            {
                // The result is returned untouched and nothing is attached, so the caller's next
                // cancel check performs the CancelPreview.
                return io_resultData;
            }

            // プレビュー対象だったとき
            if (i_ipcResult.Result.Equals(DtResultType.Success) == true)
            {
                // Only a successful IPC result hands the window handles to the host and hides the
                // loading image.
                m_previewPane.EditorProcessHost.Preview(
                    m_previewPane.EditorProcessHostBorder, i_previewData);

                m_previewPane.m_loading.Visibility = Visibility.Hidden;
            }
            // プレビュー対象外（エディター起動中）だったときの処理
            else if (i_ipcResult.Result.Equals(DtResultType.Cancel) == true
                     && i_ipcResult.DisplayMessageType.Equals(DtDisplayMessageType.AlertEditorRunning) == true)
            {
                // When the editor already has the file open, the host is released and a message
                // replaces the preview.
                m_previewPane.EditorProcessHost.ReleasePreview(
                    m_previewPane.EditorProcessHostBorder);

                // エディター起動中メッセージ
                m_previewPane.PreviewDisplayMessageCommon.EditorRunningMessageDisplayHandler();

                // Turning this into Success keeps getPreviewDataCore's finally block from
                // resetting the pane and clearing the message just shown.
                io_resultData.Result = DtResultType.Success;//プレビューはサイレント処理なのでSuccessとする
            }
            // プレビュー対象外（同一ファイル）だったときの処理
            else if (i_ipcResult.Result.Equals(DtResultType.Cancel) == true
                     && i_ipcResult.DisplayMessageType.Equals(DtDisplayMessageType.AlertSameFileMessage) == true)
            {
                m_previewPane.EditorProcessHost.ReleasePreview(
                    m_previewPane.EditorProcessHostBorder);

                // 同一ファイルメッセージ
                m_previewPane.PreviewDisplayMessageCommon.SameFileMessageDisplayHandler();

                // Any result other than these three cases, such as Error or Cancel with another
                // message type, is returned unchanged and leads to cleanup in the caller.
                io_resultData.Result = DtResultType.Success;//プレビューはサイレント処理なのでSuccessとする
            }

            return io_resultData;
        }
        #endregion
    }
    #endregion
}
