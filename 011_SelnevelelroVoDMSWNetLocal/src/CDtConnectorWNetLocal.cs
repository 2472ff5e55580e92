/*
 * Connects a document library whose location comes from a protocol handler, first adding a Windows
 * network connection when that location is a network drive, and reports any failure as a localized
 * message before rethrowing it. Every public connect entry point stores the caller's owner window
 * in a field for the duration of the call, passes silent-mode flags to the private tryConnect, and
 * clears the field in a finally block. tryConnect picks real or log-only presenters from those
 * flags and returns early once Connected is set. Otherwise it runs the handler check, the network
 * connection, the handler's own Connect and the author check in that order. Window-handle lookup
 * and message display go through CDtDialogPresenter.executeDelegateCore, so they run on the owner
 * window's dispatcher. Each caught failure is mapped to a message id plus a code string from
 * GetRetrunCodeMessage or getMessagePrefix, shown, and rethrown inside
 * CDtLibraryConnectionException.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Xml;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS.WNetLocal
{
    using Exception = System.Exception;
    /// <summary>
    /// The connection manager for WNet(OS's standard local network driver).
    /// </summary>
    public class CDtConnectorWNetLocal : IDtConnectionManagerDMS
    {
        /// <summary>
        /// A logger object.
        /// </summary>
        internal static CIwLogger s_logger = CIwLogManager.GetLogger("ConWNetLocal");

        #region constants
        /// <summary>
        /// DMS plugin version.
        /// </summary>
        private const string ADDIN_PLUGIN_VERSION = "3.0.1.0";
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtConnectorWNetLocal"/> class.
        /// </summary>
        public CDtConnectorWNetLocal()
            : base()
        {
            // Load glossary.
            CDtLibraryUIWrapper.LoadGlossary();

            // Load message.
            CDtLibraryUIWrapper.LoadMessageXml();
        }

        #region fields
        /// <summary>
        /// window object.
        /// </summary>
        private Object m_ownerWindow = null;

        /// <summary>
        /// This library's path.
        /// </summary>
        private String m_cabinetPath = null;

        /// <summary>
        /// Castable protocol handler.
        /// </summary>
        private IDtProtocolHandler m_castedProtocolHandler = null;

        /// <summary>
        /// presenter class object.
        /// </summary>
        private CDtDialogPresenter m_presenter = new CDtDialogPresenter();
        #endregion

        #region delegates
        /// <summary>
        /// Adds the network connection for the library path.
        /// </summary>
        /// <param name="hWnd">The owner window handle.</param>
        /// <returns>The WNet return code.</returns>
        protected delegate int connectByWNetInternalDelegate(IntPtr hWnd);

        /// <summary>
        /// Gets the owner window handle.
        /// </summary>
        /// <returns>The window handle.</returns>
        protected delegate IntPtr getWindowHandlerDelegate();
        #endregion

        #region properties
        /// <summary>
        /// This library's path.
        /// </summary>
        internal string CabinetPath
        {
            get
            {
                // The path is re-read from the handler on every get, so it follows whatever the
                // handler reports at that moment; with no usable handler it becomes null.
                this.syncCabinetPath();
                return this.m_cabinetPath;
            }
        }

        #region IDtConnectionManagerDMS
        /// <summary>
        /// Gets or sets a value indicating whether can connect to this library on any time.
        /// </summary>
        /// <value>
        /// false
        /// </value>
        public bool CanConnect
        {
            // Always false; the setter below discards any value, so callers cannot change it.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets a value indicating whether can disconnect on any time.
        /// </summary>
        /// <value>
        /// false
        /// </value>
        public bool CanDisconnect
        {
            // Fixed at false like CanConnect, and assignments are ignored.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets a value indicating whether connected to this library.
        /// </summary>
        /// <value>
        /// Connection flag
        /// </value>
        public bool Connected { get; set; }
        #endregion

        #region Downward Compatibility
        /// <summary>
        /// Gets or sets the protocol handler.
        /// </summary>
        /// <value>
        /// The protocol handler.
        /// </value>
        public object ProtocolHandler { get; set; }

        /// <summary>
        /// Gets the casted protocol handler.
        /// </summary>
        internal IDtProtocolHandler CastedProtocolHandler
        {
            get
            {
                // The cast result is cached only once it succeeds; while ProtocolHandler is null
                // or not an IDtProtocolHandler the cast is retried on each get, and after a
                // success later assignments to ProtocolHandler are not picked up.
                if (this.m_castedProtocolHandler == null)
                {
                    this.m_castedProtocolHandler = this.ProtocolHandler as IDtProtocolHandler;
                }

                return this.m_castedProtocolHandler;
            }
        }

        /// <summary>
        /// Call back the DMS library.
        /// </summary>
        /// <param name="i_value">Argument value.</param>
        /// <returns>DMS library connectionk information</returns>
        public string ConnectBack(object i_value)
        {
            // No call-back data is produced; the argument is ignored and the result is always the
            // empty string.
            return string.Empty;
        }
        #endregion
        #endregion

        #region operations
        /// <summary>
        /// Mandatory Connect
        /// </summary>
        /// <param name="i_value">Connection information.</param>
        /// <returns>Connection result.</returns>
        [CDtApiId("DML", "060")]
        public bool Connect(object i_value)
        {
            try
            {
                // The owner window is kept in a field rather than passed along because
                // tryConnect's catch blocks, checkLibraryAuthor and ConnectByWNet all read it
                // while showing messages or resolving the window handle.
                this.m_ownerWindow = i_value;

                return this.tryConnect();
            }
            finally
            {
                // Cleared even when tryConnect throws, so no reference to the caller's window
                // outlives this call.
                this.m_ownerWindow = null;
            }
        }

        /// <summary>
        /// Silent Connect
        /// </summary>
        /// <param name="i_value">Connection information.</param>
        /// <param name="i_silent">Silent execution flag.</param>
        /// <returns>Connection result.</returns>
        [CDtApiId("DML", "061")]
        public bool Connect(object i_value, bool i_silent)
        {
            // Non-silent requests behave exactly like Connect(object), with all dialogs enabled.
            if (!i_silent)
            {
                return this.Connect(i_value);
            }

            try
            {
                this.m_ownerWindow = i_value;

                // With all three flags, AddConnection gets a zero owner handle, and both the
                // author notice and error messages go to the log through CDtSilentPresenter
                // instead of a message box.
                return this.tryConnect(DtSilentMode.DisablePasswordDialog | DtSilentMode.DisableInformationDialog | DtSilentMode.DisableErrorDialog);
            }
            finally
            {
                this.m_ownerWindow = null;
            }
        }

        /// <summary>
        /// Connect as currnet user.
        /// </summary>
        /// <param name="i_value">Connection information.</param>
        /// <returns>Connection result.</returns>
        [CDtApiId("DML", "062")]
        public bool ConnectAs(object i_value)
        {
            try
            {
                this.m_ownerWindow = i_value;

                // Identical to Connect(object): no silent flags, so every dialog may appear.
                return this.tryConnect();
            }
            finally
            {
                this.m_ownerWindow = null;
            }
        }

        /// <summary>
        /// Try Connect
        /// </summary>
        /// <param name="i_value">Connection information.</param>
        /// <returns>Connection result.</returns>
        [CDtApiId("DML", "064")]
        public bool TryConnect(object i_value)
        {
            try
            {
                this.m_ownerWindow = i_value;

                // Only the information notice, the author mismatch, is silenced; the password
                // dialog and error messages still appear.
                return this.tryConnect(DtSilentMode.DisableInformationDialog);
            }
            finally
            {
                this.m_ownerWindow = null;
            }
        }

        /// <summary>
        /// Disconnect.
        /// </summary>
        /// <param name="i_reason">Disconnection reason.</param>
        /// <returns>Disconnection result.</returns>
        [CDtApiId("DML", "063")]
        public bool Disconnect(int i_reason)
        {
            // Only the flag is reset; the reason is ignored, no network connection is removed, and
            // the result is always true.
            this.Connected = false;

            return true;
        }

        /// <summary>
        /// Gets the plugin version.
        /// </summary>
        /// <returns>The plugin version.</returns>
        public string GetPluginVersion()
        {
            // Returns the fixed constant regardless of handler or connection state.
            return ADDIN_PLUGIN_VERSION;
        }

        /// <summary>
        /// Sync cabinet path.
        /// </summary>
        private void syncCabinetPath()
        {
            if (this.CastedProtocolHandler == null)
            {
                this.m_cabinetPath = null;
                return;
            }

            this.m_cabinetPath = this.CastedProtocolHandler.CabinetPath;
        }

        /// <summary>
        /// Tries the connect.
        /// </summary>
        /// <returns>Connection result.</returns>
        private bool tryConnect()
        {
            // DtSilentMode.None keeps every dialog enabled.
            return this.tryConnect(DtSilentMode.None);
        }


        /// <summary>
        /// Tries the connect.
        /// </summary>
        /// <param name="i_silent">The silent mode flags.</param>
        /// <returns>Connection result.</returns>
        /// <exception cref="CDtLibraryConnectionException"></exception>
        private bool tryConnect(DtSilentMode i_silent)
        {
            // Presenter.
            CDtDialogPresenter messagePresenter = this.m_presenter;
            // Error messages from the catch blocks go through repairPresenter and the author
            // notice through messagePresenter, so each can be silenced by its own flag.
            CDtDialogPresenter repairPresenter = this.m_presenter;

            // The flags are tested independently, so DisablePasswordDialog alone leaves both
            // presenters as real dialogs.
            if ((i_silent & DtSilentMode.DisableErrorDialog) == DtSilentMode.DisableErrorDialog)
            {
                repairPresenter = new CDtSilentPresenter();
            }

            if ((i_silent & DtSilentMode.DisableInformationDialog) == DtSilentMode.DisableInformationDialog)
            {
                messagePresenter = new CDtSilentPresenter();
            }

            // Check connect flag.
            if (this.Connected)
            {
                // An existing connection short-circuits before the try, so nothing is checked or
                // shown and the owner window is never used.
                return true;
            }

            try
            {
                // Check protocol handler.
                this.checkProtocolHandler();

                // Connect by Wnet process.
                if (CDtWNetFunctions.IsNetworkDrive(this.CabinetPath))
                {
                    // Only network-drive paths get a WNet connection; local paths go straight to
                    // the handler's Connect.
                    bool wnetResult = this.ConnectByWNet(i_silent);

                    // If the user cancelled connection, return immediately.
                    if (!wnetResult)
                    {
                        // False here only means the WNet attempt was cancelled; it is returned
                        // without any message, and Connected stays false.
                        return wnetResult;
                    }
                }

                // Connect.
                try
                {
                    this.CastedProtocolHandler.Connect();
                }
                catch (CDtItemNotFoundException icex)
                {
                    // Item-not-found from the handler is rewrapped as CDtDMSNotFoundException, so
                    // it reaches the MG_FLV_0131 branch below instead of the MG_FLV_0041 one,
                    // matching how ConnectByWNet reports a missing library.
                    throw CDtDMSNotFoundException.NewInstance(string.Empty, icex);
                }

                // Check Library Author.
                this.checkLibraryAuthor(messagePresenter);

                // Change connect flag.
                this.Connected = true;
                // Connected becomes true only after the handler connected and the author check
                // returned without throwing; a mismatched author only shows a notice and still
                // reaches here.
                return true;
            }
            catch (CDtNetworkFolderUnReadyException eduex)
            {
                CDtMessageData messageData = null;

                // ConnectByWNet puts a Win32Exception inside this exception, which lets the native
                // code be appended to the message code.
                Win32Exception win32Ex = eduex.InnerException as Win32Exception;

                if (win32Ex == null)
                {
                    messageData =
                        CDtLibraryUIWrapper.GetMessageData("MG_FLV_0108", GetRetrunCodeMessage(eduex));
                }
                else
                {
                    // The native code is appended as at least four uppercase hex digits; for
                    // example, a WNet return code of 53 adds _0035.
                    messageData =
                        CDtLibraryUIWrapper.GetMessageData(
                            "MG_FLV_0108",
                            GetRetrunCodeMessage(eduex) + string.Format(CultureInfo.InvariantCulture, "_{0:X4}", win32Ex.NativeErrorCode));
                }

                // The message is shown, or only logged when errors are silenced, before
                // rethrowing, so callers get both the notice and the wrapped exception.
                repairPresenter.ShowMessage(messageData, this.m_ownerWindow);

                // Throw the exception.
                throw new CDtLibraryConnectionException("couldn't connect.", eduex);
            }
            catch (CDtDMSIwuNotFoundException diex)
            {
                CDtMessageData messageData =
                    CDtLibraryUIWrapper.GetMessageData(
                            "MG_FLV_0115",
                            GetRetrunCodeMessage(diex));

                repairPresenter.ShowMessage(messageData, this.m_ownerWindow);

                // Throw the exception.
                throw new CDtLibraryConnectionException("couldn't connect.", diex);
            }
            catch (CDtDMSNotFoundException cnfex)
            {
                Win32Exception win32Ex = cnfex.InnerException as Win32Exception;

                CDtMessageData messageData = null;

                if (win32Ex == null)
                {
                    messageData =
                        CDtLibraryUIWrapper.GetMessageData("MG_FLV_0131", GetRetrunCodeMessage(cnfex));
                }
                else
                {
                    // For example, ConnectByWNet's return code 55 adds the suffix _0037.
                    messageData =
                        CDtLibraryUIWrapper.GetMessageData(
                            "MG_FLV_0131",
                            GetRetrunCodeMessage(cnfex) + string.Format(CultureInfo.InvariantCulture, "_{0:X4}", win32Ex.NativeErrorCode));
                }

                repairPresenter.ShowMessage(messageData, this.m_ownerWindow);

                // Throw the exception.
                throw new CDtLibraryConnectionException("couldn't connect.", cnfex);
            }
            catch (CDtUnauthorizedAccessException uaex)
            {
                CDtMessageData messageData =
                    CDtLibraryUIWrapper.GetMessageData(
                            "MG_FLV_0010",
                            GetRetrunCodeMessage(uaex));

                repairPresenter.ShowMessage(messageData, this.m_ownerWindow);

                // Throw the exception.
                throw new CDtLibraryConnectionException("couldn't connect.", uaex);
            }
            catch (CDtItemNotFoundException icex)
            {
                // Item-not-found raised by the handler's Connect was already rewrapped above, so
                // only the same exception raised outside that call reaches this branch.
                CDtMessageData messageData =
                    CDtLibraryUIWrapper.GetMessageData(
                            "MG_FLV_0041",
                            GetRetrunCodeMessage(icex));

                repairPresenter.ShowMessage(messageData, this.m_ownerWindow);

                // Throw the exception.
                throw new CDtLibraryConnectionException("couldn't connect.", icex);
            }
            catch (IOException ioex)
            {
                // IOException carries no module id or return code, so the code is built from the
                // API prefix instead; if the attribute's ModuleId and ApiNumber are DML and 060 as
                // on Connect, this gives EDML060020.
                CDtMessageData messageData =
                    CDtLibraryUIWrapper.GetMessageData(
                            "MG_FLV_0045",
                            getMessagePrefix() + "020");

                repairPresenter.ShowMessage(messageData, this.m_ownerWindow);

                // Throw the exception.
                throw new CDtLibraryConnectionException("couldn't connect.", ioex);
            }
            catch (CDtAccessDeniedException aduex)
            {
                CDtMessageData messageData =
                    CDtLibraryUIWrapper.GetMessageData("MG_FLV_0225", GetRetrunCodeMessage(aduex));

                repairPresenter.ShowMessage(messageData, this.m_ownerWindow);

                // Throw the exception.
                throw new CDtLibraryConnectionException("couldn't connect.", aduex);
            }
            catch (XmlException xex)
            {
                // XML failures share the MG_FLV_0225 message id with access-denied errors but use
                // the suffix 030.
                CDtMessageData messageData =
                                CDtLibraryUIWrapper.GetMessageData("MG_FLV_0225", getMessagePrefix() + "030");

                repairPresenter.ShowMessage(messageData, this.m_ownerWindow);

                // Throw the exception.
                throw new CDtLibraryConnectionException("couldn't connect.", xex);
            }
            catch (Exception ex)
            {
                // Any exception not matched by an earlier catch ends here with MG_FLV_0019 and the
                // suffix 030.
                CDtMessageData messageData =
                    CDtLibraryUIWrapper.GetMessageData(
                            "MG_FLV_0019",
                            getMessagePrefix() + "030");

                repairPresenter.ShowMessage(messageData, this.m_ownerWindow);

                // Throw the exception.
                throw new CDtLibraryConnectionException("couldn't connect.", ex);
            }
        }

        /// <summary>
        /// Check Library.OwnerName.
        /// </summary>
        protected virtual void checkLibraryAuthor(CDtDialogPresenter presenter)
        {
            // The item is built from the handler's path directly, not through CabinetPath.
            CDtItem item = new CDtItem(
                this.CastedProtocolHandler.CabinetPath,
                DtItemType.LIBRARY);

            // SingleOrDefault yields null when no property has the author key and throws
            // InvalidOperationException when more than one does; the latter falls through to the
            // general catch in tryConnect.
            CDtItemProperty authorProperty =
                this.CastedProtocolHandler.GetCabinetProperties(item).
                    SingleOrDefault(x => x.Item == "Selnevel.elroVo.Author");

            if (authorProperty == null)
            {
                throw CDtDMSException.NewInstance("Selnevel.elroVo.Author not exists.");
            }

            if (!authorProperty.Value.Equals(Environment.UserDomainName + "\\" + Environment.UserName) &&
                presenter != null)
            {
                CDtMessageData messageData =
                    CDtLibraryUIWrapper.GetMessageData(
                        "MG_FLV_0066",
                        authorProperty.Value,
                        getMessagePrefix() + "010");

                // tryConnect passes its messagePresenter here, so TryConnect and silent Connect
                // only log this notice.
                presenter.ShowMessage(messageData, this.m_ownerWindow);
            }
        }

        /// <summary>
        /// Check ProtocolHandler.
        /// </summary>
        protected virtual void checkProtocolHandler()
        {
            // Runs first in tryConnect, so a missing or wrongly typed handler fails before any
            // network connection is attempted.
            if (this.CastedProtocolHandler == null)
            {
                throw CDtArgumentException.NewInstance(
                    "ProtocolHandler Property is null or set invalid Value.");
            }
        }

        /// <summary>
        /// Get message id prefix.
        /// </summary>
        /// <returns>Message id prefix.</returns>
        private static string getMessagePrefix()
        {
            String prefixStr = "E";

            // false skips file and line information, since only the method of each frame is
            // needed.
            StackTrace callStack = new StackTrace(false);
            StackFrame[] frames = callStack.GetFrames();

            CDtApiIdAttribute apiId = null;

            if (frames != null)
            {
                // Walks from the outermost frame inward, so the method found is the outermost one
                // on the stack with exactly one CDtApiId attribute, not the nearest.
                for (int i = frames.Length - 1; i >= 0; i--)
                {
                    object[] myAttributes =
                        frames[i].GetMethod().GetCustomAttributes(typeof(CDtApiIdAttribute), false);

                    if (myAttributes != null && myAttributes.Length == 1)
                    {
                        apiId = myAttributes[0] as CDtApiIdAttribute;

                        if (apiId != null)
                        {
                            return prefixStr + apiId.ModuleId + apiId.ApiNumber;
                        }
                    }
                }
            }

            // Fallback used when no frame on the stack carries a single CDtApiId attribute.
            return prefixStr + "DML060";
        }

        /// <summary>
        /// Gets return code message.
        /// </summary>
        /// <param name="i_exception">The iw exception.</param>
        /// <returns>return code.</returns>
        private static string GetRetrunCodeMessage(CIwException i_exception)
        {
            string messageCode = string.Empty;

            if (i_exception != null)
            {
                // Produces E, the module id and the return code padded to six digits; a return
                // code of 42 with module id M gives EM000042.
                messageCode =
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "E{0}{1:D6}",
                        i_exception._ModuleId,
                        i_exception._ReturnCode);
            }

            // Empty when no exception is given.
            return messageCode;
        }

        /// <summary>
        /// Connects the by WNet.
        /// </summary>
        private bool ConnectByWNet(DtSilentMode i_silent)
        {
            // The handle lookup is marshalled to the owner window's dispatcher through
            // executeDelegateCore, because a WPF Window may only be read on its own thread.
            getWindowHandlerDelegate getWindowHandlerDlg = this.getWindowHandle;

            connectByWNetInternalDelegate connectDlg = this.connectByWNetInternal;

            if ((i_silent & DtSilentMode.DisablePasswordDialog) == DtSilentMode.DisablePasswordDialog)
            {
                // The silent variant passes a zero owner handle instead of the window's.
                connectDlg = this.connectByWNetInternalSilent;
            }

            // With a Window owner this yields its handle; with an int owner or none,
            // getWindowHandle finds no Window and yields zero.
            IntPtr hWnd =
                (IntPtr)CDtDialogPresenter.executeDelegateCore(getWindowHandlerDlg, this.m_ownerWindow, new object[0]);

            // The connection delegate itself is invoked directly on the calling thread, not
            // through the dispatcher.
            int returnCode = (int)connectDlg.DynamicInvoke(hWnd);

            // The Win32Exception is built only to turn the return code into its system message
            // text for the log.
            s_logger.LogComment(
                    CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, // debug
                    "WNetConnect was tried. : LibraryPath = {0},  returnCode = {1}, returnMessage = {2}",
                    this.CabinetPath,
                    returnCode.ToString(CultureInfo.InvariantCulture),
                    new Win32Exception(returnCode).Message);

            // user cancelled.
            if (returnCode.Equals(1223))
            {
                // Returning false makes tryConnect stop quietly, without a message or exception.
                return false;
            }

            // LIB_NOTFOUND.
            if (returnCode.Equals(55) ||
                returnCode.Equals(3))
            {
                // Thrown with the code inside, so the MG_FLV_0131 branch of tryConnect can append
                // it in hex.
                throw CDtDMSNotFoundException.NewInstance(
                    "couldn't connect this library.",
                    new Win32Exception(returnCode));
            }

            // Only zero counts as success; every other code reaches the network-folder-not-ready
            // error, shown as MG_FLV_0108.
            if (!returnCode.Equals(0))
            {
                // in case of freez exception.
                throw CDtNetworkFolderUnReadyException.NewInstance(
                       "couldn't connect this library.",
                       new Win32Exception(returnCode));
            }

            return true;
        }

        /// <summary>
        /// Passes the owner handle and the handler's cabinet path to CDtWNetFunctions.AddConnection
        /// and returns its code unchanged.
        /// </summary>
        private int connectByWNetInternal(IntPtr hWnd)
        {
            return CDtWNetFunctions.AddConnection(
                hWnd,
                this.CastedProtocolHandler.CabinetPath);
        }

        /// <summary>
        /// Same call with a zero handle, used when the password dialog is disabled.
        /// </summary>
        private int connectByWNetInternalSilent(IntPtr hWnd)
        {
            return CDtWNetFunctions.AddConnection(
                IntPtr.Zero,
                this.CastedProtocolHandler.CabinetPath);
        }

        /// <summary>
        /// Runs on the window's dispatcher thread when the owner is a Window; returns zero for any
        /// owner that is not a WPF Window.
        /// </summary>
        private IntPtr getWindowHandle()
        {
            Window windowObj = this.m_ownerWindow as Window;

            if (windowObj != null)
            {
                return new WindowInteropHelper(windowObj).Handle;
            }

            return IntPtr.Zero;
        }
        #endregion
    }
}
