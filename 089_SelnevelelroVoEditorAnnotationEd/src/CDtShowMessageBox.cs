/*
 * Shows CDtMessageBox messages with an owner window that is either found automatically or given by
 * the caller, and arranges the message parameters so that the error code comes last. The
 * ShowMessageBox overloads take the current thread's window, descend to its active owned window
 * through getActiveWindow, discard it if it is hidden, and pass it to ShowMessageBoxWithOwner.
 * When there is no owner and the call comes from an STA thread other than the application's UI
 * dispatcher, a tiny off-screen window is shown while the message box is open and closed
 * afterwards.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Threading;
using System.Threading;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    /// <summary>
    ///  画面共通処理クラス
    /// </summary>
    internal sealed class CDtShowMessageBox
    {
        /// <summary>
        /// The class has only static members; the private constructor prevents instances.
        /// </summary>
        private CDtShowMessageBox()
        {
        }

        /// <summary>
        /// MessageBoxを表示する
        /// </summary>
        /// <param name="i_messageID">メッセージ内容を取得するためのキー</param>
        /// <param name="i_errorCode">エラーコード(空文字可能)</param>
        /// <returns>表示時のDialogResult</returns>
        internal static DtMessageResult ShowMessageBox(String i_messageID, String i_errorCode)
        {
            return ShowMessageBox(i_messageID, i_errorCode, null);
        }

        /// <summary>
        /// MessageBoxを表示する
        /// </summary>
        /// <param name="i_messageID">メッセージ内容を取得するためのキー</param>
        /// <param name="i_errorCode">エラーコード(空文字可能)</param>
        /// <param name="i_param">動的にメッセージボックス内に挿入する文字列配列</param>
        /// <returns>表示時のDialogResult</returns>
        internal static DtMessageResult ShowMessageBox(String i_messageID, String i_errorCode, params String[] i_param)
        {
            Window window = CDtUIUtility.GetCurrentThreadWindow();
            if (window != null)
            {
                window = getActiveWindow(window);
                // A hidden window is not used as the owner; null sends the call down the ownerless
                // path.
                if (!window.IsVisible)
                {
                    window = null;
                }
            }

            return ShowMessageBoxWithOwner(window, i_messageID, i_errorCode, i_param);
        }

        /// <summary>
        /// MessageBoxを表示する
        /// </summary>
        /// <param name="i_owner">親の画面</param>
        /// <param name="i_messageID">メッセージ内容を取得するためのキー</param>
        /// <param name="i_errorCode">エラーコード(空文字可能)</param>
        /// <param name="i_param">動的にメッセージボックス内に挿入する文字列配列</param>
        /// <returns>表示時のDialogResult</returns>
        internal static DtMessageResult ShowMessageBoxWithOwner(Window i_owner, String i_messageID, String i_errorCode, params String[] i_param)
        {
            DtMessageResult result = DtMessageResult.None;
            if (i_owner == null)
            {
                // 親画面が見つからない場合はMessageBox用ダミー画面を利用する
                Window dammyWindow = null;
                Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
                // Dispatcher.CurrentDispatcher returns or creates the calling thread's dispatcher,
                // so comparing it with the application's dispatcher tells whether this is the UI
                // thread.
                ApartmentState threadDisposition = dispatcher.Thread.GetApartmentState();

                // UIスレッド以外のSTAスレッドから呼ばれた場合は親Windowを作成する
                if (!Application.Current.Dispatcher.Equals(dispatcher) && threadDisposition == ApartmentState.STA)
                {
                    //MessageBox用ダミー画面を動的に生成
                    dammyWindow = new Window();
                    dammyWindow.ShowInTaskbar = true;
                    dammyWindow.Title = Application.Current.FindResource(CDtCommonDefines.EditorNameGlossaryID) as String;
                    dammyWindow.WindowStyle = WindowStyle.None;
                    dammyWindow.WindowStartupLocation = WindowStartupLocation.Manual;
                    // The window is placed at -100,-100 with zero size so it stays off screen.
                    // Topmost is set only around Show and cleared right after, so the window comes
                    // to the front once without staying above other windows.
                    dammyWindow.Top = -100;
                    dammyWindow.Left = -100;
                    dammyWindow.Width = 0;
                    dammyWindow.Height = 0;
                    dammyWindow.Topmost = true;
                    dammyWindow.Show();
                    dammyWindow.Topmost = false;
                    CDtCommonUIControlsUtility.SetForeground(dammyWindow);
                }
                try
                {
                    // 第３引数がnullまたは未指定時の処理（空白やnullは許可）
                    if (i_param == null || i_param.Length == 0)
                    {
                        // The dummy window is never passed to CDtMessageBox; this ownerless call
                        // runs while it is open. With no parameters, the error code becomes the
                        // only parameter, even when it is null or empty, and the early return
                        // still closes the dummy in finally.
                        result = CDtMessageBox.ShowMessageBox(i_messageID, new string[] { i_errorCode });
                        return result;
                    }

                    //エラーコードが指定されていない時
                    if (string.IsNullOrEmpty(i_errorCode))
                    {
                        // Parameters without an error code are passed unchanged.
                        result = CDtMessageBox.ShowMessageBox(i_messageID, i_param);
                    }
                    else
                    {
                        //エラーコードが指定されているため、
                        //エラーコードを最下尾に追加したパラメータを使用する
                        String[] arrayParam = new String[i_param.Length + 1];
                        // Example: parameters {"a.pdf"} with code WANO30513 become {"a.pdf",
                        // "WANO30513"}, so the code always fills the last placeholder.
                        i_param.CopyTo(arrayParam, 0);
                        arrayParam[i_param.Length] = i_errorCode;
                        result = CDtMessageBox.ShowMessageBox(i_messageID, arrayParam);
                    }
                }
                finally
                {
                    if (dammyWindow != null)
                    {
                        dammyWindow.Close();
                    }
                }
            }
            else
            {
                // 第３引数がnullまたは未指定時の処理（空白やnullは許可）
                if (i_param == null || i_param.Length == 0)
                {
                    // The same parameter rules as the ownerless path apply here, but the box is
                    // parented to i_owner.
                    result = CDtMessageBox.ShowMessageBox(i_owner, i_messageID, new string[] { i_errorCode });
                    return result;
                }

                //エラーコードが指定されていない時
                if (string.IsNullOrEmpty(i_errorCode))
                {
                    result = CDtMessageBox.ShowMessageBox(i_owner, i_messageID, i_param);
                }
                else
                {
                    //配列最下尾にエラーコードを配された配列を作成
                    String[] arrayParam = new String[i_param.Length + 1];
                    i_param.CopyTo(arrayParam, 0);
                    //最下尾にエラーコードを付与
                    arrayParam[i_param.Length] = i_errorCode;
                    result = CDtMessageBox.ShowMessageBox(i_owner, i_messageID, arrayParam);
                }
            }
            return result;
        }

        /// <summary>
        /// ウィンドウ配下で、アクティブなウィンドウを取得する
        /// </summary>
        /// <param name="mainWindow">ロック対象のウィンドウ</param>
        private static Window getActiveWindow(Window mainWindow)
        {
            if (mainWindow == null)
            {
                return null;
            }

            // The search starts from mainWindow and looks at owned windows only when mainWindow
            // itself is not active.
            Window retWindow = mainWindow;

            if (!mainWindow.IsActive)
            {
                WindowCollection windows = mainWindow.OwnedWindows;
                if (0 < windows.Count)
                {
                    // Depth-first search. An active owned window that has a border is returned at
                    // once; otherwise that window's own owned windows are searched, and the loop
                    // stops when that search yields a window other than the child itself.
                    foreach (Window window in windows)
                    {
                        // 枠なしウィンドウは除外する
                        if (window.WindowStyle != WindowStyle.None && window.IsActive)
                        {
                            retWindow = window;
                            break;
                        }
                        else
                        {
                            retWindow = getActiveWindow(window);
                            if (!window.Equals(retWindow))
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return retWindow;
        }
    }
}
