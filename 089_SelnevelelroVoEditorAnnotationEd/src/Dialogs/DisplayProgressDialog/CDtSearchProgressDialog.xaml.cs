/*
 * Shows a small search progress window in two phases: HideShowWindow first waits, pumping the
 * calling thread's dispatcher in 100 ms slices, until IsHide is set to false or the window closes,
 * and only then opens the dialog modally. While it is open, UpdatePage writes the searched and
 * total page into the SearchInfo label. The Loaded handler pins the window's right edge to the
 * given right-top point, but only if the whole window then fits in the combined screen work areas.
 * A user cancel, from the stop button or Alt+F4, is kept in a flag. On Closing the search
 * manager's cancel handler is called once, and HideShowWindow returns the flag. IsHide and the
 * disposal step in HideShowWindow take one static lock around the shared wait event.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.DisplayProgressDialog
{
    /// <summary>
    /// 検索進行状況進捗ダイアログ
    /// </summary>
    public sealed partial class CDtSearchProgressDialog : Window, IDisposable
    {
        /// <summary>
        /// 表示待ち時にpublicから参照/更新するフラグのロック用オブジェクト
        /// </summary>
        private static object s_waitHandleLock = new object();

        /// <summary>
        /// ロガー
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("ANO");

        /// <summary>
        /// ユーザからキャンセルされたか
        /// </summary>
        private bool m_isUserCancel;

        /// <summary>
        /// 表示待ち用オブジェクト
        /// </summary>
        private EventWaitHandle m_waitShowWindow;

        /// <summary>
        /// ウィンドウを閉じ中にtrueをセットする
        /// </summary>
        private bool m_isClosing;

        /// <summary>
        /// 表示位置（右上）
        /// </summary>
        private Point m_showRightTopPosition;

        /// <summary>
        /// 検索マネージャキャンセルハンドラ
        /// </summary>
        private SearchManagerCancelHandler m_searchManagerCancelHandler;

        /// <summary>
        /// 表示待ち時にpublicから参照するフラグ
        /// </summary>
        public bool IsHide
        {
            // Reports true only while HideShowWindow is still waiting, that is, while the event
            // exists and is not yet signalled. Before the wait starts, and after the dialog has
            // been shown, the event is null, so the result is false.
            get
            {
                var result = false;
                lock (s_waitHandleLock)
                {
                    // WaitOne(0) tests the signal without blocking; a false result means the
                    // dialog is still being held back.
                    if ((m_waitShowWindow != null) && !m_waitShowWindow.WaitOne(0))
                    {
                        result = true;
                    }
                }

                return result;
            }

            // Only false has an effect: it signals the event, so the wait loop in HideShowWindow
            // ends and the dialog is shown. Setting true, or setting false when no wait is
            // running, changes nothing.
            set
            {
                if (value == false)
                {
                    // The lock stops HideShowWindow from disposing the event between the null
                    // check and Set.
                    lock (s_waitHandleLock)
                    {
                        if (m_waitShowWindow != null)
                        {
                            m_waitShowWindow.Set();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 利用不可
        /// </summary>
        // ReSharper disable once UnusedMember.Local
        private CDtSearchProgressDialog()
        {
            // 利用不可
        }

        /// <summary>
        /// 検索進捗状況進捗ダイアログを初期化する
        /// </summary>
        /// <param name="i_totalPage">総ページ数</param>
        /// <param name="i_showRightTopPosition">表示位置（右上）</param>
        /// <param name="i_searchManagerCancelHandler">検索マネージャのキャンセルハンドラ</param>
        public CDtSearchProgressDialog(int i_totalPage, Point i_showRightTopPosition, SearchManagerCancelHandler i_searchManagerCancelHandler)
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}", i_totalPage, i_showRightTopPosition, i_searchManagerCancelHandler);

                // InitializeComponent must run first, because the lines below use the SearchInfo
                // control and the window's resources.
                this.InitializeComponent();

                m_showRightTopPosition = i_showRightTopPosition;

                // UpdatePage uses the same resource format to build the label text, so the minimum
                // width is computed here from the total page count before any page is shown.
                string format = this.FindResource("GL_ANO_0110_0001") as string;
                this.SearchInfo.MinWidth = Annotation.DataConvert.CDtAnnotationCommon.GetPageNumberWidth(i_totalPage, format, this.SearchInfo, 10d);
                // The label stays empty until the first UpdatePage call after the window has
                // loaded.
                this.SearchInfo.Content = string.Empty;
                
                // Kept until the first user-cancelled Closing, where it is called once and then
                // cleared.
                this.m_searchManagerCancelHandler = i_searchManagerCancelHandler;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// デバッグ用文字列取得
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Reads IsHide, so it takes the shared lock.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "IsHide: {0}", this.IsHide);
        }

        /// <summary>
        /// ウィンドウを表示する
        /// </summary>
        /// <returns>検索キャンセルの有無</returns>
        public bool HideShowWindow()
        {
            // Returns true only when the dialog was actually shown and the user cancelled. If the
            // window closed while still waiting, nothing is shown and false is returned.
            var result = false;
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

                // A new unsignalled event for each call; it is signalled either by setting IsHide
                // to false or by the Closed handler.
                m_waitShowWindow = new ManualResetEvent(false);

                // Waits in 100 ms slices and pumps the calling thread's pending dispatcher work
                // between them, so that thread keeps processing messages and its own code can set
                // IsHide to false.
                while (!m_waitShowWindow.WaitOne(100))
                {
                    this.doEvents();
                }

                // Disposed and cleared under the lock so that IsHide never touches a disposed
                // event; from here on IsHide reads false.
                lock (s_waitHandleLock)
                {
                    m_waitShowWindow.Dispose();
                    m_waitShowWindow = null;
                }

                // m_isClosing is set by the Closed handler; if the window closed during the wait,
                // it is not shown.
                if (false == this.m_isClosing)
                {
                    // Blocks until the dialog closes. A Closing that the cancel handler vetoes
                    // keeps the dialog open, but fully transparent.
                    var dialogResult = this.ShowDialog();
                    CDtDefines.LOGGER.LogCommand(false, this.GetType().FullName, "Result[{0}]", dialogResult);
                    if (dialogResult.HasValue)
                    {
                        // The result is the cancel flag, not the dialog result itself.
                        result = m_isUserCancel;
                    }
                }

                return result;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// ページを更新する
        /// </summary>
        /// <param name="i_searchPageNumber">検索したページ</param>
        /// <param name="i_totalPageNumber">総ページ</param>
        public void UpdatePage(int i_searchPageNumber, int i_totalPageNumber)
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_searchPageNumber, i_totalPageNumber);

                // Before the window has loaded, the update is dropped, not queued; the next call
                // after Loaded shows the current page.
                if (this.IsLoaded)
                {
                    string format = this.FindResource("GL_ANO_0110_0001") as string;
                    // {0} receives the searched page and {1} the total, for example 3 and 20.
                    this.SearchInfo.Content = string.Format(System.Globalization.CultureInfo.CurrentCulture, format, i_searchPageNumber, i_totalPageNumber);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// イベントを出す
        /// </summary>
        [System.Security.SecurityCritical]
        private void doEvents()
        {
            // Runs pending dispatcher work once. It pushes a nested frame and queues exitFrames at
            // Background priority, which is below input and render, so every queued
            // higher-priority item runs before the frame is told to stop.
            try
            {
                // Skipped once the window has closed, so the wait loop then only waits until it
                // sees the signal.
                if (false == this.m_isClosing)
                {
                    var frame = new DispatcherFrame();
                    Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(this.exitFrames), frame);
                    Dispatcher.PushFrame(frame);
                }
            }
            catch (Exception error)
            {
                // Errors are logged and swallowed so that one failed pump does not end the wait
                // loop.
                s_logger.LogErrorException(error);
            }
        }

        /// <summary>
        /// メッセージ
        /// </summary>
        /// <param name="i_frame">画面枠</param>
        /// <returns>戻り値</returns>
        // ReSharper disable once UnusedMethodReturnValue.Local
        private object exitFrames(object i_frame)
        {
            // Setting Continue to false makes PushFrame in doEvents return; the return value is
            // always null and is not used.
            object result = null;
            try
            {
                ((DispatcherFrame)i_frame).Continue = false;
            }
            catch (Exception error)
            {
                s_logger.LogErrorException(error);
            }

            return result;
        }

        /// <summary>
        /// 中止ボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_args">引数</param>
        private void cancelButtonClickEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("cancelButtonClickEventHandler"), string.Empty);
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, i_args);

                // Only records the request. The search manager is told in the Closing handler, and
                // HideShowWindow reports the flag.
                m_isUserCancel = true;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// ダイアログ左ボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_args">引数</param>
        private void dialogMouseLeftButtonDownEventHandler(object i_sender, MouseButtonEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("dialogMouseLeftButtonDownEventHandler"), string.Empty);
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, i_args);

                // Lets the window be dragged from any point where a left-button press reaches this
                // handler.
                this.DragMove();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// ダイアログLoadedイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_args">引数</param>
        private void dialogLoadedEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, i_args);

                // Positioning is done on Loaded, just before the window appears.
                this.setSizeAndPosition();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// ダイアログのサイズと場所を設定する
        /// </summary>
        private void setSizeAndPosition()
        {
            // The window is moved only if it fits entirely inside the union of all screen work
            // areas; otherwise the startup location in effect before this call stays.
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

                // 常に右上固定
                Point showRightTopPosition = new Point(this.m_showRightTopPosition.X - this.Width, this.m_showRightTopPosition.Y);

                // Example for the point above: a right-top point of (1900, 100) with Width 300
                // gives a left edge of 1600 and a top of 100. The screens' work areas are merged
                // into one geometry, so a window that spans two adjacent monitors still counts as
                // inside.
                var screens = CDtScreen.AllScreens;
                PathGeometry basePathGeometry = null;
                foreach (var screen in screens)
                {
                    // The first screen seeds the path, and each later screen is united into it.
                    if (basePathGeometry == null)
                    {
                        var rectGeometry = new RectangleGeometry(new Rect(screen.WorkingArea.X, screen.WorkingArea.Y, screen.WorkingArea.Width, screen.WorkingArea.Height));
                        basePathGeometry = new PathGeometry();
                        basePathGeometry.AddGeometry(rectGeometry);
                    }
                    else
                    {
                        var rectGeometry = new RectangleGeometry(new Rect(screen.WorkingArea.X, screen.WorkingArea.Y, screen.WorkingArea.Width, screen.WorkingArea.Height));
                        basePathGeometry = Geometry.Combine(basePathGeometry, rectGeometry, GeometryCombineMode.Union, null);
                    }
                }

                /// 一部だけの座標にならないかチェック
                var AllInsideScreen = false;
                // The candidate window rectangle at the computed top-left corner.
                var resultRectGeometry = new RectangleGeometry(new Rect(showRightTopPosition.X, showRightTopPosition.Y, this.Width, this.Height));
                // FillContains is true only if the whole rectangle lies in the filled area; a
                // window that is partly off screen, or over a gap between monitors, fails the
                // test.
                if (basePathGeometry.FillContains(resultRectGeometry))
                {
                    AllInsideScreen = true;
                }

                if (AllInsideScreen)
                {
                    // Manual is needed so that Left and Top are used instead of automatic startup
                    // placement.
                    this.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                    this.Left = showRightTopPosition.X;
                    this.Top = showRightTopPosition.Y;
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// ダイアログClosedイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_args">引数</param>
        private void dialogClosedEventHandler(object i_sender, EventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, i_args);

                // Stops further dispatcher pumping in doEvents and keeps HideShowWindow from
                // showing the window after its wait.
                this.m_isClosing = true;

                // evaluate the flag for exit loop
                if (this.m_waitShowWindow != null)
                {
                    // Ends a wait still in progress in HideShowWindow; after the wait the event is
                    // null and this step is skipped.
                    this.m_waitShowWindow.Set();
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// ダイアログClosingイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_args">引数</param>
        private void dialogClosingEventHandler(object i_sender, CancelEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, i_args);

                // Alt+F4 is detected from the keyboard state at the moment of closing and is
                // treated like the stop button.
                if (Keyboard.IsKeyDown(Key.F4) && Keyboard.Modifiers == ModifierKeys.Alt)
                {
                    this.m_isUserCancel = true;
                }
                
                // The handler is consulted only for a user cancel, and only the first time,
                // because it is cleared below.
                if (this.m_isUserCancel && this.m_searchManagerCancelHandler != null)
                {
                    // When the handler returns true, the close is vetoed and the window is made
                    // fully transparent instead. A later close finds the handler null and goes
                    // through.
                    if (this.m_searchManagerCancelHandler.Invoke())
                    {
                        this.Opacity = 0; // 閉じながらの操作を防ぐため
                        i_args.Cancel = true; // キャンセル可能
                    }

                    // Cleared whether the handler returned true or false.
                    this.m_searchManagerCancelHandler = null; // 二度と呼び出されないようにする
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        #region IDisposable

        /// <summary>
        /// 破棄済みフラグ
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// dispose method
        /// </summary>
        /// <param name="disposing">disposing</param>
        private void Dispose(bool disposing)
        {
            // The wait event still exists only while HideShowWindow is waiting, so only then is
            // there anything to release here. Calls after the first do nothing.
            if (!this.m_disposed)
            {
                if (disposing)
                {
                    if (m_waitShowWindow != null)
                    {
                        m_waitShowWindow.Dispose();
                        m_waitShowWindow = null; 
                    }
                }
                this.m_disposed = true;
            }
        }

        /// <summary>
        /// dispose implementation
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Tells the garbage collector not to run any finalizer for this object.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
