/*
 * Shows an error message box on the application's UI thread. The box is owned by that thread's
 * current window when there is one, and has an empty caption otherwise.
 */
using System;
using System.Windows;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor
{
    /// <summary>
    /// 文書編集で起きた異常を利用者に知らせる警告表示です。
    /// </summary>
    internal static class CDtAlertWindow
    {
        /// <summary>
        /// エラーの警告を表示します。UIスレッド以外から呼ばれた場合はUIスレッドで表示します。
        /// </summary>
        /// <param name="i_message">表示する文言</param>
        /// <param name="i_exception">原因となった例外（ログに記録します）</param>
        public static void ShowError(string i_message, Exception i_exception)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtAlertWindow.ShowError", "Argument1 = {0} : Argument2 = {1}", i_message, i_exception);

                Application application = Application.Current;
                // With no current Application nothing is shown. The exception appears only in the
                // start log entry.
                if (application == null)
                {
                    return;
                }

                Action show = () =>
                {
                    // The owner is looked up inside the lambda, so it is found on the dispatcher
                    // thread that runs it.
                    Window owner = CDtUIUtility.GetCurrentThreadWindow();
                    if (owner != null)
                    {
                        MessageBox.Show(owner, i_message, owner.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else
                    {
                        MessageBox.Show(i_message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };

                // Runs the lambda directly when already on the UI thread. Otherwise Invoke blocks
                // the caller until the box is closed.
                if (application.Dispatcher.CheckAccess())
                {
                    show();
                }
                else
                {
                    application.Dispatcher.Invoke(show);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtAlertWindow.ShowError");
            }
        }
    }
}
