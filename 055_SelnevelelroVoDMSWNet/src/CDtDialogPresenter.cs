/*
 * Shows library messages on the right UI thread: ShowMessage wraps the message in an argument
 * array and passes the showMessageBox delegate to executeDelegateCore, which picks a dispatcher
 * from the owner object and waits for the call to finish. The static dispatch helper is also used
 * by the connector to read a window handle, and subclasses change what is displayed by overriding
 * showMessageBox, as the silent presenter does.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS.WNet
{
    /// <summary>
    /// ダイアログ制御を行う。
    /// </summary>
    internal class CDtDialogPresenter
    {
        /// <summary>
        /// メッセージボックスを表示するメソッドデリゲート。
        /// </summary>
        /// <param name="msgData">メッセージ情報</param>
        protected delegate void ShowMessageBoxDelegate(CDtMessageData msgData);
        /// <summary>
        /// Bound once in the constructor to the virtual showMessageBox, so calls through it reach a
        /// subclass override.
        /// </summary>
        protected ShowMessageBoxDelegate m_showMessageBoxDlg;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        internal CDtDialogPresenter()
        {
            m_showMessageBoxDlg = new ShowMessageBoxDelegate(showMessageBox);
        }

        /// <summary>
        /// 引数のメッセージ情報をメッセージボックスに表示します。
        /// </summary>
        /// <param name="i_msgData">メッセージ情報</param>
        /// <param name="i_ownerWindow">オーナーウインドウ</param>
        internal void ShowMessage(CDtMessageData i_msgData, object i_ownerWindow)
        {
            object[] methodParams = new object[] { i_msgData };
            executeDelegateCore(m_showMessageBoxDlg, i_ownerWindow, methodParams);
        }

        /// <summary>
        /// 引数のメッセージ情報をメッセージボックスに表示します。
        /// </summary>
        /// <param name="i_msgData">メッセージ情報</param>
        protected virtual void showMessageBox(CDtMessageData i_msgData)
        {
            CDtMessageBoxHelper.ShowMessageBox(i_msgData);
        }

        /// <summary>
        /// 引数のデリゲートを実行します
        /// </summary>
        /// <param name="showDialogMethod">メソッドデリゲート</param>
        /// <param name="i_ownerWindow">オーナーウインドウ</param>
        /// <param name="methodParams">メソッド引数パラメータ</param>
        /// <returns>メソッドの戻り値</returns>
        internal static object executeDelegateCore(Delegate showDialogMethod, object i_ownerWindow, params object[] methodParams)
        {
            object retValue = null;

            // Dispatcherの優先度
            // 通常
            DispatcherPriority dispatcherPriority = System.Windows.Threading.DispatcherPriority.Normal;

            // オーナーウインドウがWindowならばDispatcherで実行する
            if (i_ownerWindow is System.Windows.Window)
            {
                System.Windows.Window ownerWindow = i_ownerWindow as System.Windows.Window;

                // Called with no extra arguments, params gives an empty array rather than null, so
                // the null branches are taken only when null is passed explicitly.
                if (methodParams == null)
                {
                    // メソッドの実行と終了を待つためBeginInvokeではなくInvokeで実行する
                    retValue = ownerWindow.Dispatcher.Invoke(showDialogMethod, dispatcherPriority);
                }
                else
                {
                    // メソッドの実行と終了を待つためBeginInvokeではなくInvokeで実行する
                    retValue = ownerWindow.Dispatcher.Invoke(showDialogMethod, dispatcherPriority, methodParams);
                }
            }
            else if (i_ownerWindow is int)
            {
                // INT型はhwndと見なし、そのウインドウのDispatcherで実行する
                System.Windows.Interop.HwndSource hWndSource = System.Windows.Interop.HwndSource.FromHwnd(new IntPtr((int)i_ownerWindow));
                // An int is treated as a raw HWND; if no HwndSource in this process owns it, the
                // method runs on the calling thread.
                if (hWndSource == null)
                {
                    // Dispatcherを持たないウインドウならばそのまま実行する
                    retValue = (methodParams == null) ? showDialogMethod.DynamicInvoke() : showDialogMethod.DynamicInvoke(methodParams);
                }
                else if (methodParams == null)
                {
                    // メソッドの実行と終了を待つためBeginInvokeではなくInvokeで実行する
                    retValue = hWndSource.Dispatcher.Invoke(showDialogMethod, dispatcherPriority);
                }
                else
                {
                    // メソッドの実行と終了を待つためBeginInvokeではなくInvokeで実行する
                    retValue = hWndSource.Dispatcher.Invoke(showDialogMethod, dispatcherPriority, methodParams);
                }
            }
            else
            {
                // 明示的なオーナー指定がなければそのまま実行する
                if (methodParams == null)
                {
                    // With null or any other owner type the delegate runs on the calling thread;
                    // DynamicInvoke wraps exceptions from the target in TargetInvocationException.
                    retValue = showDialogMethod.DynamicInvoke();
                }
                else
                {
                    retValue = showDialogMethod.DynamicInvoke(methodParams);
                }
            }

            // The target's return value is passed back, which ConnectByWNet casts to IntPtr; for
            // showMessageBox it is null.
            return retValue;
        }

    }
}
