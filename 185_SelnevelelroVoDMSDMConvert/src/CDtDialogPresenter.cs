/*
 * Shows connection messages on the right thread. ShowMessage wraps the message data and hands the
 * bound showMessageBox delegate to executeDelegateCore, which runs it on the owner window's
 * dispatcher when there is one. The constructor creates that delegate from the virtual
 * showMessageBox, so a subclass override, such as the silent logger, is the method that gets
 * invoked.
 */
using System;
using System.Windows.Interop;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;


namespace Selnevel.elroVo.DMS.DMConvert
{
    /// <summary>
    /// CDtConnectorConvertで表示する画面クラス
    /// </summary>
    internal class CDtDialogPresenter
    {
        protected ShowMessageBoxDelegate m_showMessageBoxDlg;

        internal CDtDialogPresenter()
        {
            m_showMessageBoxDlg = new ShowMessageBoxDelegate(this.showMessageBox);
        }

        internal void ShowMessage(CDtMessageData i_msgData, object i_ownerWindow)
        {
            object[] methodParams = { i_msgData };
            executeDelegateCore(this.m_showMessageBoxDlg, i_ownerWindow, methodParams);
        }

        virtual protected void showMessageBox(CDtMessageData i_msgData)
        {
            CDtMessageBoxHelper.ShowMessageBox(i_msgData);
        }

        /// <summary>
        /// The owner's type decides where the delegate runs. A Window uses its Dispatcher, an int
        /// is treated as a window handle whose HwndSource must exist, and anything else, null
        /// included, runs it on the calling thread. Dispatcher.Invoke blocks at Normal priority
        /// until the delegate finishes and returns its result. A null methodParams means a call
        /// with no arguments.
        /// </summary>
        internal static object executeDelegateCore(System.Delegate showDialogMethod, object i_ownerWindow, object[] methodParams)
        {
            object result = null;
            DispatcherPriority priority = DispatcherPriority.Normal;
            if (i_ownerWindow is System.Windows.Window)
            {
                Window ownerWindow = i_ownerWindow as Window;
                if (methodParams == null)
                {
                    result = ownerWindow.Dispatcher.Invoke(showDialogMethod, priority);
                }
                else
                {
                    result = ownerWindow.Dispatcher.Invoke(showDialogMethod, priority, methodParams);
                }
            }
            else if (i_ownerWindow is int)
            {
                HwndSource ownerWindowSource = HwndSource.FromHwnd(new IntPtr((int)i_ownerWindow));
                if (methodParams == null)
                {
                    result = ownerWindowSource.Dispatcher.Invoke(showDialogMethod, priority);
                }
                else
                {
                    result = ownerWindowSource.Dispatcher.Invoke(showDialogMethod, priority, methodParams);
                }
            }
            else
            {
                if (methodParams == null)
                {
                    result = showDialogMethod.DynamicInvoke();
                }
                else
                {
                    result = showDialogMethod.DynamicInvoke(methodParams);
                }
            }
            return result;
        }

        protected delegate void ShowMessageBoxDelegate(CDtMessageData msgData);
    }
}
