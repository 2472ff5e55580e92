/*
 * Runs message-box and dialog delegates on the owner window's dispatcher thread when the owner is
 * a WPF Window, and directly on the caller's thread otherwise. ShowMessage goes through a delegate
 * bound in the constructor to the overridable showMessageBox, so a subclass decides how messages
 * appear. ShowDialog accepts any delegate with arguments and returns whatever it returns.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using CDtMessageData = Selnevel.elroVo.Library.UI.CDtMessageData;
using CDtMessageBoxHelper = Selnevel.elroVo.Library.UI.CDtMessageBoxHelper;

namespace Selnevel.elroVo.DMS.Credential
{
    // class CDtDialogPresenter
    // MessageBox呼出し、プラグイン側の認証ダイアログ呼出しを担当

    internal class CDtDialogPresenter
    {
        protected delegate void ShowMessageBoxDelegate(CDtMessageData msgData);

        protected ShowMessageBoxDelegate m_showMessageBoxDlg;

        internal CDtDialogPresenter()
        {
            // A delegate made from a virtual method binds to the most derived override, so
            // subclasses replace the display without touching ShowMessage.
            m_showMessageBoxDlg = showMessageBox;
        }

        internal void ShowMessage(CDtMessageData i_msgData, object i_ownerWindow)
        {
            object[] methodParams = { i_msgData };
            executeDelegateCore( m_showMessageBoxDlg, i_ownerWindow, methodParams );
        }

        internal static object ShowDialog(Delegate i_showDialogMethod, object i_ownerWindow, params object[] i_methodParams )
        {
            return executeDelegateCore( i_showDialogMethod, i_ownerWindow, i_methodParams );
        }

        protected virtual void showMessageBox(CDtMessageData i_msgData)
        {
            CDtMessageBoxHelper.ShowMessageBox(i_msgData);
        }
        
        /// <summary>
        /// Any owner that is not a Window, including null, gives null from the cast and takes the
        /// direct DynamicInvoke path. Dispatcher.Invoke blocks until the delegate finishes on the
        /// window's thread. A void delegate yields null.
        /// </summary>
        internal static object executeDelegateCore(Delegate showDialogMethod, object i_ownerWindow, object[] methodParams )
        {
            object result = null;
            DispatcherPriority dispatcherPriority = DispatcherPriority.Normal;
            Window ownerWindow = i_ownerWindow as Window;
            if ( ownerWindow != null )
            {
                // A null argument array selects the overloads that pass no arguments.
                if ( methodParams == null )
                {
                    result = ownerWindow.Dispatcher.Invoke( showDialogMethod, dispatcherPriority );
                }
                else
                {
                    result = ownerWindow.Dispatcher.Invoke( showDialogMethod, dispatcherPriority, methodParams );
                }
            }
            else
            {
                if ( methodParams == null )
                {
                    result = showDialogMethod.DynamicInvoke();
                }
                else
                {
                    result = showDialogMethod.DynamicInvoke( methodParams );
                }
            }

            return result;
        }
    }

}
