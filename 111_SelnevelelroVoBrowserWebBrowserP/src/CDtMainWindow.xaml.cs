/*
 * Code-behind for the preview window that shows a library file in an embedded web browser for the
 * browser control process. ShowPreview sizes and disables the window and starts navigation, and
 * the load-completed handler re-enables it. The closing handler cancels every close until
 * CloseWindow sets the force flag, and the closed handler then runs Dispose. Tab presses are
 * forwarded through CDtBrowserProcessManager together with the window type. That type is recorded
 * at construction and depends on which dispatcher thread created the instance.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Security;
using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.WebBrowserPreview
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtMainWindow : IDisposable
    {
        /// <summary>
        /// False until CloseWindow sets it and never reset, so once set every later close proceeds.
        /// </summary>
        private Boolean m_forceClosing;
        /// <summary>
        /// Fixed at construction and used to tell the browser process which window a Tab press came
        /// from.
        /// </summary>
        private readonly DtPreviewWindow m_previewWindowType;

        #region Dispose

        /// <summary>
        /// 開放処理結果
        /// </summary>
        private Boolean m_disposed;

        #endregion Dispose
        /// <summary>
        /// コンストラクタ
        /// </summary>
        [SecurityCritical]
        public CDtMainWindow()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(CIwLogger.GetMethodName());

                // Registered before InitializeComponent, so the manager refers to this instance
                // even if initialization then throws.
                CDtWebBrowserPreviewManager.MainWindow = this;
                // Must run on the dispatcher thread that creates the window; created on any other
                // thread the type becomes None.
                m_previewWindowType = GetPreviewWindowType();

                InitializeComponent();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(CIwLogger.GetMethodName());
            }
        }
        
        /// <summary>
        /// 実行スレッドからプレビューを作成したウィンドウを取得する。
        /// </summary>
        /// <returns>作成したウィンドウの指標</returns>
        private static DtPreviewWindow GetPreviewWindowType()
        {
            DtPreviewWindow previewWindow = DtPreviewWindow.None;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtMainWindow." + CIwLogger.GetMethodName());

                // If a dispatcher is still null, the null-conditional yields null and Equals
                // returns false, so that branch is skipped; when neither thread matches, the
                // result stays None.
                if (Thread.CurrentThread.Equals(CDtWebBrowserPreviewMain.DispatcherForBrowser?.Thread))
                {
                    previewWindow = DtPreviewWindow.MainWindow;
                }
                else if (Thread.CurrentThread.Equals(CDtWebBrowserPreviewMain.DispatcherForSearch?.Thread))
                {
                    previewWindow = DtPreviewWindow.SearchWindow;
                }

                return previewWindow;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtMainWindow." + CIwLogger.GetMethodName(), "PreviewWindowType:{0}", previewWindow.ToString());
            }
        }

        /// <summary>
        /// ライブラリファイルのプレビューを行う。
        /// </summary>
        /// <param name="i_showPreviewData">
        /// ブラウザ制御プロセスから送信された<br>
        /// プレビュー表示用情報
        /// </param>
        /// <returns>表示成否情報</returns>
        public CDtIpcResultData ShowPreview(CDtShowPreviewData i_showPreviewData)
        {
            // Returned untouched on success, so a successful result is whatever CDtIpcResultData
            // holds by default.
            CDtIpcResultData ipcResultData = new CDtIpcResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                if (i_showPreviewData == null)
                {
                    // Thrown inside the try so the catch below turns it into an Error result for
                    // the caller instead of letting it escape.
                    throw new ArgumentNullException("i_showPreviewData", "i_showPreviewData is null.");
                }
                // プレビュー表示前にはプレビューウィンドウが操作されないようにする。
                IsEnabled = false;
                // Floor drops fractions: a pane of 640.6 by 480.9 gives Width 640 and Height 480.
                Height = Math.Floor(i_showPreviewData.PreviewPaneSize.Height);
                Width = Math.Floor(i_showPreviewData.PreviewPaneSize.Width);

                // new Uri throws UriFormatException for a relative or malformed path, which ends
                // in an Error result and leaves the window disabled. Navigation is asynchronous,
                // so a successful return only means loading has begun.
                m_webBrowser.Navigate(new Uri(i_showPreviewData.LibraryFilePath));
                return ipcResultData;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // The error path marks the result as Error and carries the exception back so the
                // caller can inspect it.
                ipcResultData.Result = DtResultType.Error;
                ipcResultData.InnerException = ex;
                return ipcResultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ライブラリファイルプレビューを完了させる。
        /// </summary>
        private void webBrowserLoadCompletedHandler(object sender, NavigationEventArgs e)
        {
            // プレビュー表示完了後にプレビューウィンドウの操作を許可する。
            IsEnabled = true;
        }

        /// <summary>
        /// プレビューの表示処理を中断する。
        /// </summary>
        public void CancelPreview()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // プレビューの表示中ならば、ファイルの読み込みを中止する。
                if (m_webBrowser.Source != null)
                {
                    // Clearing the source is done only when one is set, so an idle window is left
                    // untouched.
                    m_webBrowser.Source = null;
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                return;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// プレビューウインドウを閉じる。
        /// </summary>
        public void CloseWindow()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // プレビューウインドウのClosingイベントハンドラで
                // 閉じる処理に入ることを禁止しているので、閉じる時に改めて切り替える。
                m_forceClosing = true;

                // プレビューウインドウが既に表示されていて、読み込みが完了していれば、
                // 画面パーツの準備が完了しているものと看做して、プレビューウインドウを閉じる。
                if (IsLoaded)
                {
                    // If the window is not loaded yet, it stays open. The flag remains set, so the
                    // next close attempt is no longer cancelled.
                    Close();
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                return;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// プレビューウィンドウが閉じられる時に、プレビューウィンドウの閉じをキャンセルする。
        /// </summary>
        private void mainWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // Any close attempt before CloseWindow, such as the user closing the window, is
                // cancelled and the window stays open.
                if (!m_forceClosing)
                {
                    e.Cancel = true;
                }
            }
            finally
            {
                // Logs the final Cancel value, which shows whether this close was blocked.
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Result1 = {0}", e.Cancel);
            }
        }

        /// <summary>
        /// プレビューウィンドウが閉じられた。
        /// </summary>
        private void mainWindowClosed(object sender, EventArgs e)
        {
            try
            {
                // Closed is raised only for a close that was not cancelled, so Dispose runs here
                // after CloseWindow has allowed the close.
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                //解放漏れをなくすため、本メソッドより自身のDisposeを実行させる。
                Dispose();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// プレビューウインドウのキーボード押下イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント引数</param>
        private void webBrowserPreviewKeyDownEventHandler(object sender, KeyEventArgs e)
        {
            // もし、Tabキー押下ならば
            if (e.Key.Equals(Key.Tab))
            {
                // Shift selects FocusNavigationDirection.Previous and no Shift selects Next; keys
                // other than Tab are ignored by this handler.
                Boolean isShiftPress = CDtBrowserUtility.IsShiftPress();

                // もし、Shiftキー押下ならば
                if (isShiftPress)
                {
                    // 前方のTabOrderへフォーカスを移動する。
                    CDtBrowserProcessManager.SetTabOrderToWebBrowserProcessPreview(FocusNavigationDirection.Previous, m_previewWindowType);
                }
                else
                {
                    // 次方のTabOrderへフォーカスを移動する。
                    CDtBrowserProcessManager.SetTabOrderToWebBrowserProcessPreview(FocusNavigationDirection.Next, m_previewWindowType);
                }
            }
        }

        /// <summary>
        /// WebBrowserPreviewWindowリソース開放
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // Dispose(true) performs the cleanup, then finalization is suppressed for this
                // instance.
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// リソース開放
        /// </summary>
        /// <param name="disposing">
        /// 論理的親が開放中か<br>
        /// 真ならば、開放中<br>
        /// 偽ならば、本クラスの破棄メソッドを直接呼び出した
        /// </param>
        protected virtual void Dispose(Boolean disposing)
        {
            // Sets m_disposed on the first call; later calls find it already set and change
            // nothing, whatever disposing is.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // もし、まだ破棄が完了していなければ、
                if (!m_disposed)
                {
                    // 破棄完了を設定
                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
    }
}
