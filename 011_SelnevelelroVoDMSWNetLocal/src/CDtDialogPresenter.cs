using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS.WNetLocal
{
    /// <summary>
    /// Presenter class.
    /// </summary>
    public class CDtDialogPresenter
    {
        #region delegates
        /// <summary>
        /// Shows the dialog delegate
        /// </summary>
        /// <param name="msgData">The meg data.</param>
        protected delegate void ShowMessageBoxDelegate(CDtMessageData msgData);
        #endregion

        /// <summary>
        /// The delegate that shows the message box.
        /// </summary>
        private ShowMessageBoxDelegate m_showMessageBoxDlg;

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtDialogPresenter"/> class.
        /// </summary>
        internal CDtDialogPresenter()
        {
            // Bound to the virtual method, so a subclass override such as CDtSilentPresenter's is
            // what actually runs.
            this.m_showMessageBoxDlg = new ShowMessageBoxDelegate(this.showMessageBox);
        }

        /// <summary>
        /// Shows the message.
        /// </summary>
        /// <param name="i_msgData">CDtMessageData.</param>
        /// <param name="i_ownerWindow">The i_owner window.</param>
        internal void ShowMessage(CDtMessageData i_msgData, Object i_ownerWindow)
        {
            // Wrapped in an array so the message data reaches the delegate as its single argument.
            Object[] showArgs = new Object[1];
            showArgs[0] = i_msgData;

            executeDelegateCore(this.m_showMessageBoxDlg, i_ownerWindow, showArgs);
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="msgData">The meg data.</param>
        protected virtual void showMessageBox(CDtMessageData msgData)
        {
            CDtMessageBoxHelper.ShowMessageBox(msgData);
        }

        #region static methods
        /// <summary>
        /// Executes the delegate.
        /// </summary>
        /// <param name="showDialogMethod">The show dialog method.</param>
        /// <param name="i_ownerWindow">The i_owner window.</param>
        /// <param name="methodParams">The method params.</param>
        /// <returns>The delegate's result.</returns>
        internal static object executeDelegateCore(Delegate showDialogMethod, object i_ownerWindow, object[] methodParams)
        {
            object result = null;
            DispatcherPriority dispPriority = DispatcherPriority.Normal;
            
            // A Window owner runs the delegate synchronously on that window's dispatcher at Normal
            // priority. Callers on other threads block until the dialog closes.
            if (i_ownerWindow is Window)
            {
                Window ownerWindow = i_ownerWindow as Window;
                // A null parameter array selects the Invoke overload without arguments.
                if (methodParams == null)
                    result = ownerWindow.Dispatcher.Invoke(showDialogMethod, dispPriority);
                else
                    result = ownerWindow.Dispatcher.Invoke(showDialogMethod, dispPriority, methodParams);
            }
            else if (i_ownerWindow is int)
            {
                // An int owner is taken as a window handle, and the dispatcher of its HwndSource
                // is used.
                HwndSource hwnd = HwndSource.FromHwnd(new IntPtr((int)i_ownerWindow));
                if (methodParams == null)
                    result = hwnd.Dispatcher.Invoke(showDialogMethod, dispPriority);
                else
                    result = hwnd.Dispatcher.Invoke(showDialogMethod, dispPriority, methodParams);
            }
            else
            {
                // Any other owner, null included, runs the delegate directly on the calling
                // thread.
                if (methodParams == null)
                    result = showDialogMethod.DynamicInvoke();
                else
                    result = showDialogMethod.DynamicInvoke(methodParams);
            }

            return result;
        }
        #endregion
    }
}
