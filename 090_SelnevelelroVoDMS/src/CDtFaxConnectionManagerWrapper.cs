/*
 * Wraps another connection manager and forwards its properties and methods to it unchanged, with
 * one addition. When a non-silent Connect fails with a CDtLibraryConnectionException, the wrapper
 * maps that exception's inner exception to a message ID and an error code. It shows a message box
 * and then rethrows the same exception. Silent connects and the other connect variants pass
 * straight through and show no message. The message box runs on the owner window's dispatcher when
 * a Window is supplied.
 */
#pragma warning disable 1591

using System;
using System.Windows;
using System.ComponentModel;
using System.IO;
using System.Windows.Threading;
using System.Xml;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS {
    public class CDtFaxConnectionManagerWrapper : IDtConnectionManager {

        /// <summary>
        /// Holds all connection state; it is set once by the constructor with no null check, so a
        /// null argument only fails on first use.
        /// </summary>
        private IDtConnectionManager m_baseManager;

        public CDtFaxConnectionManagerWrapper(IDtConnectionManager i_connectionManager) {
            this.m_baseManager = i_connectionManager;
        }

        public bool CanConnect { get { return this.m_baseManager.CanConnect; } }
        public bool CanDisconnect { get { return this.m_baseManager.CanDisconnect; } }
        public bool Connected { get { return this.m_baseManager.Connected; } }
        [CLSCompliant(false)]
        public IDtProtocolHandler ProtocolHandler { get { return this.m_baseManager.ProtocolHandler; } }

        public bool Connect(object i_ownerWindow) {
            try {
                // Only CDtLibraryConnectionException triggers a message; any other exception
                // propagates with nothing shown.
                return this.m_baseManager.Connect(i_ownerWindow);
            }
            catch (CDtLibraryConnectionException ex) {
                // An owner that is not a Window becomes null here, so the box is shown on the
                // calling thread without an owner.
                showConverErrorMessage(ex, i_ownerWindow as Window);
                throw;
            }
        }
        public bool Connect(object i_ownerWindow, bool i_silent) {
            // Non-silent calls go through the one-argument Connect so failures get a message;
            // silent calls go to the base with i_silent true and never show one.
            if (!i_silent) {
                return this.Connect(i_ownerWindow);
            }
            return this.m_baseManager.Connect(i_ownerWindow, i_silent);
        }
        public bool TryConnect(object i_ownerWindow) {
            return this.m_baseManager.TryConnect(i_ownerWindow);
        }
        public bool ConnectAs(object i_ownerWindow) {
            return this.m_baseManager.ConnectAs(i_ownerWindow);
        }
        public bool Disconnect(DtDisconnectReason i_reason) {
            return this.m_baseManager.Disconnect(i_reason);
        }
        public string ConnectBack(object i_ownerWindow) {
            return this.m_baseManager.ConnectBack(i_ownerWindow);
        }

        public bool ConnectWithThereforeDialog(object i_ownerWindow) {
            return this.m_baseManager.ConnectWithThereforeDialog(i_ownerWindow);
        }

        /// <summary>
        /// Branches test the inner exception's type from top to bottom and the first match wins; a
        /// null InnerException matches no branch and falls to the last one with FLM000111.
        /// </summary>
        static void showConverErrorMessage(CDtLibraryConnectionException i_sourceException, Window i_ownerWindow) {
            if (i_sourceException.InnerException is CDtNetworkFolderUnReadyException) {
                // Only a Win32 code two levels down separates the two network-folder messages; a
                // missing Win32 exception is treated like any code other than 53.
                var winEx = i_sourceException.InnerException.InnerException as Win32Exception;
                if (winEx != null && winEx.NativeErrorCode == 53) {   //  ERROR_BAD_NETPATH 	53
                    invokeShowMessageBox(i_ownerWindow, "MG_FHL_0028", "FLM000101");
                }
                else {
                    invokeShowMessageBox(i_ownerWindow, "MG_FHL_0027", "FLM000102");
                }
            }
            else if (i_sourceException.InnerException is CDtDMSIwuNotFoundException) {
                invokeShowMessageBox(i_ownerWindow, "MG_FHL_0029", "FLM000103");
            }
            else if (i_sourceException.InnerException is CDtDMSNotFoundException) {
                // Without a Win32 exception, a DirectoryNotFoundException gets the same message as
                // code 3 but a distinct error code (FLM000106 vs FLM000104), so the two causes
                // stay distinguishable.
                var winEx = i_sourceException.InnerException.InnerException as Win32Exception;
                if (winEx != null) {
                    if (winEx.NativeErrorCode == 3) {   //  ERROR_PATH_NOT_FOUND 	3
                        invokeShowMessageBox(i_ownerWindow, "MG_FHL_0031", "FLM000104");
                    }
                    else {
                        invokeShowMessageBox(i_ownerWindow, "MG_FHL_0030", "FLM000105");
                    }
                }
                else if (i_sourceException.InnerException.InnerException is DirectoryNotFoundException) {
                    invokeShowMessageBox(i_ownerWindow, "MG_FHL_0031", "FLM000106");
                }
                else {
                    invokeShowMessageBox(i_ownerWindow, "MG_FHL_0030", "FLM000107");
                }
            }
            else if (i_sourceException.InnerException is CDtUnauthorizedAccessException) {
                invokeShowMessageBox(i_ownerWindow, "MG_FLV_0010", "FLM000108");
            }
            else if (i_sourceException.InnerException is CDtItemNotFoundException) {
                invokeShowMessageBox(i_ownerWindow, "MG_FHL_0014", "FLM000109");
            }
            else if (i_sourceException.InnerException is IOException) {
                invokeShowMessageBox(i_ownerWindow, "MG_FLV_0045", "FLM000110");
            }
            else if (i_sourceException.InnerException is XmlException) {
                invokeShowMessageBox(i_ownerWindow, "MG_FLV_0225", "FLM000112");
            }
            else {
                invokeShowMessageBox(i_ownerWindow, "MG_FLV_0019", "FLM000111");    // システムエラー
            }
        }
        /// <summary>
        /// Dispatcher.Invoke runs the box synchronously on the window's thread and blocks the
        /// caller until it closes; with no owner the delegate is simply called on the current
        /// thread.
        /// </summary>
        static void invokeShowMessageBox(Window i_ownerWindow, string i_messageId, string i_errorCode) {
            Action invoke = () => {
                CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, false, i_messageId, i_errorCode);
            };
            if (i_ownerWindow != null) {
                i_ownerWindow.Dispatcher.Invoke(invoke, DispatcherPriority.Normal);
            }
            else {
                invoke.DynamicInvoke();
            }
        }
    }
}
