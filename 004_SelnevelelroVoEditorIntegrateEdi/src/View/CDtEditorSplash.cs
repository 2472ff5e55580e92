/*
 * Shows a small borderless, topmost window with the editor's name on its own STA thread and
 * dispatcher, so it stays responsive while the main thread builds the editor window. ShowSplash
 * waits until the window is shown and stored. CloseSplash hands the close to the window's
 * dispatcher, and closing shuts that dispatcher down, which ends the thread.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// エディタ起動中のスプラッシュ。エディタのウィンドウを作る間も表示できるよう、専用の UI スレッドに表示する。
    /// </summary>
    public static class CDtEditorSplash
    {
        #region フィールド

        /// <summary>排他用</summary>
        private static readonly object s_lockObject = new object();

        /// <summary>表示中のスプラッシュ (表示していない場合は null)</summary>
        private static Window s_splashWindow;

        #endregion

        #region 公開メソッド

        /// <summary>
        /// スプラッシュを表示する (表示中の場合は何もしない)
        /// </summary>
        public static void ShowSplash()
        {
            lock (s_lockObject)
            {
                if (s_splashWindow != null)
                {
                    return;
                }

                // The title is looked up on the calling thread before the new thread starts; with
                // no application or no string resource, the text is empty.
                string title = (Application.Current != null) ? Application.Current.TryFindResource(CDtCommonDefines.EditorNameGlossaryID) as string : null;
                ManualResetEvent shown = new ManualResetEvent(false);
                Thread splashThread = new Thread(() =>
                {
                    Window window = new Window();
                    window.WindowStyle = WindowStyle.None;
                    window.ResizeMode = ResizeMode.NoResize;
                    window.ShowInTaskbar = false;
                    window.Topmost = true;
                    window.SizeToContent = SizeToContent.WidthAndHeight;
                    window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    window.Content = new TextBlock { Text = title ?? string.Empty, Margin = new Thickness(48, 32, 48, 32), FontSize = 20 };
                    // Shutting down the dispatcher after the close lets Dispatcher.Run return and
                    // the thread finish.
                    window.Closed += (sender, e) => Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
                    s_splashWindow = window;
                    window.Show();
                    shown.Set();
                    Dispatcher.Run();
                });
                splashThread.SetApartmentState(ApartmentState.STA);
                splashThread.IsBackground = true;
                splashThread.Start();
                // Holding the lock while waiting means s_splashWindow is set before another
                // ShowSplash or CloseSplash can run.
                shown.WaitOne();
            }
        }

        /// <summary>
        /// スプラッシュを閉じる (表示していない場合は何もしない)
        /// </summary>
        public static void CloseSplash()
        {
            Window window;
            lock (s_lockObject)
            {
                window = s_splashWindow;
                s_splashWindow = null;
            }

            if (window != null)
            {
                // The window belongs to the splash thread, so it is closed through its own
                // dispatcher; BeginInvoke does not wait for the close.
                window.Dispatcher.BeginInvoke(new Action(window.Close));
            }
        }

        #endregion
    }
}
