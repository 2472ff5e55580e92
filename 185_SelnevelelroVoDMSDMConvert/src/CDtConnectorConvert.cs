/*
 * Implements a connection manager that opens a library through a protocol handler object,
 * optionally mapping a network drive first, and turns each failure into a user message plus a
 * CDtLibraryConnectionException. Public Connect, ConnectAs and TryConnect store the caller's owner
 * window in m_ownerWindow, run the private tryConnect with a silent-mode mask, and clear the field
 * in finally, so the window is valid only for the length of one call. tryConnect validates
 * ProtocolHandler, calls ConnectByWNet when CabinetPath is on a network drive, then connects the
 * handler and sets Connected. Later calls return early until Disconnect clears that flag.
 */
using System;
using System.Runtime.InteropServices;
using System.Globalization;
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Xml;
using System.ComponentModel;
using System.Windows.Interop;

using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.DMS.DMConvert
{
    /// <summary>
    ///  connector convert
    /// </summary>
    public class CDtConnectorConvert : IDtConnectionManagerDMS
    {
        /// <summary>
        /// Operation log Output device
        /// </summary>
        internal static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.CNV.CON");

        #region field

        // --------------------------------------------------
        // field
        // --------------------------------------------------

        /// <summary>
        /// プラグインバージョンを格納する定数。 <br />
        /// </summary>
        private const string ADDIN_PLUGIN_VERSION = "3.0.5.0";

        /// <summary>
        /// オーナー ウィンドウを保持するフィールド。 <br />
        /// </summary>
        private object m_ownerWindow = null;

        /// <summary>
        /// ライブラリパスを保持するフィールド。 <br />
        /// </summary>
        private string m_cabinetPath;

        /// <summary>
        /// IDtProtocolHandler型の ProtocolHandler を保持するメンバ変数。 <br />
        /// </summary>
        private IDtProtocolHandler m_castedProtocolHandler = null;

        /// <summary>
        /// メッセージを表示するプレゼンタを保持するメンバ変数。 <br />
        /// </summary>
        private CDtDialogPresenter m_presenter = new CDtDialogPresenter();

        #endregion

        #region Constructors

        // --------------------------------------------------
		// Initialize
		// --------------------------------------------------

        /// <summary>
        ///  constructor of CDtConnectorConvert
        /// </summary>
        public CDtConnectorConvert()
        {
            // The glossary must load first, because LoadMessageXml reads the message file name
            // from GlossaryResource and throws CDtDMSException when the caption key is absent.
            // Both helpers are static, so the glossary is read once per process while the message
            // XML is reloaded on every construction.
            CDtLibraryUIWrapper.LoadGlossary();
            CDtLibraryUIWrapper.LoadMessageXml();
        }

        #endregion

        #region Properties

        // --------------------------------------------------
		// Property accesers
		// --------------------------------------------------

        /// <summary>
        /// Library との接続が可能かどうかを示す値を取得/設定します。 <br />
        /// </summary>
        /// <returns>Library との接続が可能かどうかを示す値</returns>
        /// <remarks>
        /// このメンバ変数に設定される値は全て無効です。常にfalseが返却されます。
        /// </remarks>
        /// <seealso cref="CDtConnectorConvert.CanDisconnect" />
        public Boolean CanConnect
        {
            // The getter is fixed at false and the setter discards its value, so callers cannot
            // change what this property reports.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Library との切断が可能かどうかを示す値を取得/設定します。 <br />
        /// </summary>
        /// <returns>Library との切断が可能かどうかを示す値</returns>
        /// <remarks>
        /// このメンバ変数に設定される値は全て無効です。常にfalseが返却されます。
        /// </remarks>
        /// <seealso cref="CDtConnectorConvert.CanConnect" />
        public Boolean CanDisconnect
        {
            // Same fixed behavior as CanConnect: reads return false and writes have no effect.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Library への接続ステータスを設定or取得するプロパティ。 <br />
        /// </summary>
        /// <returns>接続ステータス</returns>
        /// <seealso cref="CDtConnectorConvert.Connect(object,bool)" />
        public Boolean Connected { get; set; }

        #endregion

        #region Connect var1

        /// <summary>
        /// Library への接続を行います。 <br />
        /// すでに Library へ接続している場合(Connected が true) は処理は行われずに接続確立済みを返却します。 <br />
        /// Library へ接続できなかった場合、メッセージを表示した上で例外が発生します。 <br />
        /// </summary>
        /// <param name="i_value">i_value は、null（Nothing）とすることができます。</param>
        /// <returns>Library への接続に成功した場合は true を返却する。</returns>
        /// <exception cref="CDtLibraryConnectionException">
        /// Library への接続に失敗した場合
        /// </exception>
        [CDtApiId("CNV", "060")]
        public Boolean Connect(object i_value)
        {
            try
            {
                // The owner window is kept in a field because tryConnect, ConnectByWNet and the
                // presenter read it indirectly. It may be a WPF Window or an int window handle;
                // any other value makes dialogs run on the calling thread.
                m_ownerWindow = i_value;
                // DtSilentMode.None allows the password, information and error dialogs, so a
                // failure shows a message box and then throws CDtLibraryConnectionException.
                return tryConnect();
            }
            finally
            {
                // Cleared even when tryConnect throws; the catch clauses inside tryConnect have
                // already shown their message with this window, because they run before this
                // finally.
                this.m_ownerWindow = null;
            }
        }

        #endregion

        #region Connect var2

        /// <summary>
        /// Library への接続を行います。 <br />
        /// すでに Library へ接続している場合 (Connected が true) は処理は行われずに接続確立済みを返却します。 <br />
        /// Library へ接続できなかった場合、例外が発生します。 <br />
        /// </summary>
        /// <param name="i_value">i_value は、null（Nothing）とすることができます。</param>
        /// <param name="i_silent">接続知に確認ダイアログを表示しない場合は true を渡してください。</param>
        /// <returns>Library への接続に成功した場合は true を返却する。</returns>
        /// <exception cref="CDtLibraryConnectionException">
        /// Library への接続に失敗した場合
        /// </exception>
        [CDtApiId("CNV", "061")]
        public Boolean Connect(object i_value, Boolean i_silent)
        {
            if (!i_silent)
            {
                // With i_silent false this is exactly the single-argument overload, dialogs
                // included; only the true case takes the silent path below.
                return this.Connect(i_value);
            }
            try
            {
                m_ownerWindow = i_value;
                // All three dialog bits are set: ConnectByWNet uses the variant that passes no
                // window handle, and tryConnect swaps in CDtSilentPresenter so error messages are
                // logged instead of shown. Failures still throw.
                return tryConnect((DtSilentMode.DisablePasswordDialog | DtSilentMode.DisableInformationDialog | DtSilentMode.DisableErrorDialog));
            }
            finally
            {
                this.m_ownerWindow = null;
            }
        }

        #endregion

        #region ConnectAs var1

        /// <summary>
        /// Library への接続を行います。 <br />
        /// すでに Library へ接続している場合 (Connected が true) は処理は行われずに接続確立済みを返却します。 <br />
        /// Library へ接続できなかった場合、メッセージを表示した上で例外が発生します。 <br />
        /// </summary>
        /// <param name="i_value">i_value は、null（Nothing）とすることができます。</param>
        /// <returns>Library への接続に成功した場合は true を返却する。</returns>
        /// <exception cref="CDtLibraryConnectionException">
        /// Library への接続に失敗した場合
        /// </exception>
        [CDtApiId("CNV", "062")]
        public Boolean ConnectAs(object i_value)
        {
            try
            {
                m_ownerWindow = i_value;
                // Same path as Connect(object) with DtSilentMode.None; only the API id attribute
                // differs, and that changes the message prefix built by getMessagePrefix.
                return tryConnect();
            }
            finally
            {
                this.m_ownerWindow = null;
            }
        }

        #endregion

        #region Disconnect

        /// <summary>
        /// Library との切断を行います。 <br />
        /// </summary>
        /// <param name="i_reason">切断理由</param>
        /// <returns>Library との切断に成功した場合は true を返却する。</returns>
        [CDtApiId("CNV", "063")]
        public Boolean Disconnect(int i_reason)
        {
            // Only the local flag is reset: i_reason is not read and the protocol handler is not
            // called. The next connect call therefore repeats the full sequence, including
            // network-drive mapping. The method returns true in every case.
            this.Connected = false;
            return true;
        }

        #endregion

        #region TryConnect

        /// <summary>
        /// Library への接続を試行する関数。 <br />
        /// すでに Library へ接続している場合 (Connected が true) は処理は行われずに接続確立済みを返却します。 <br />
        /// Library へ接続できなかった場合、メッセージを表示した上で例外が発生します。 <br />
        /// </summary>
        /// <param name="i_value">i_value は、null（Nothing）とすることができます。</param>
        /// <returns>Library への接続に成功した場合は true を返却する。</returns>
        /// <exception cref="CDtLibraryConnectionException">
        /// Library への接続に失敗した場合
        /// </exception>
        [CDtApiId("CNV", "064")]
        public Boolean TryConnect(object i_value)
        {
            try
            {
                m_ownerWindow = i_value;
                // Only DisableInformationDialog is set. tryConnect and ConnectByWNet test only the
                // error and password bits, so the password prompt during drive mapping and the
                // error message boxes still appear.
                return tryConnect((DtSilentMode.DisableInformationDialog));
            }
            finally
            {
                this.m_ownerWindow = null;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// プロトコルハンドラを取得/設定します。 <br />
        /// </summary>
        /// <returns>プロトコルハンドラのオブジェクト</returns>
        public Object ProtocolHandler { get; set; }

        /// <summary>
        /// 接続先ライブラリのパスを取得する． <br />
        /// </summary>
        /// <returns>ライブラリパス</returns>
        /// <remarks>
        /// プロトコルハンドラが IDtProtocolHandler でない場合は null を返却する。 <br />
        /// </remarks>
        /// <seealso cref="CDtConnectorConvert.Connect(object)" />
        internal String CabinetPath
        {
            get
            {
                // Re-read on every access so the value follows the handler's current path; it is
                // null whenever ProtocolHandler does not implement IDtProtocolHandler.
                this.syncCabinetPath();
                return this.m_cabinetPath;
            }
        }

        #endregion

        #region Unuse methods

        /// <summary>
        /// 常に空文字列を返却します。 <br />
        /// </summary>
        /// <returns>空文字列</returns>
        /// <remarks>
        /// 使用しません。 <br />
        /// </remarks>
        public String ConnectBack(Object i_value)
        {
            return string.Empty;
        }

        /// <summary>
        /// プラグイン自身のバージョンを返却します。 <br />
        /// </summary>
        /// <returns>プラグイン自身のバージョン</returns>
        /// <remarks>
        /// あらかじめ決められた固定値を返却します。（3.0.5.0） <br />
        /// </remarks>
        public String GetPluginVersion()
        {
            return ADDIN_PLUGIN_VERSION;
        }

        #endregion

        #region prot method

        /// <summary>
        /// IDtProtocolHandler 型の ProtocolHandler を取得するメンバ変数。 <br />
        /// </summary>
        /// <returns>IDtProtocolHandler 型の ProtocolHandler</returns>
        internal IDtProtocolHandler CastedProtocolHandler
        {
            get
            {
                // The cast result is cached once it is non-null, so assigning a different
                // ProtocolHandler afterwards is not reflected here. A failed cast (null) is
                // retried on each access.
                if (m_castedProtocolHandler == null)
                {
                    m_castedProtocolHandler = this.ProtocolHandler as IDtProtocolHandler;
                }
                return m_castedProtocolHandler;
            }
        }

        #endregion

        #region private method

        /// <summary>
        /// CastedProtocolHandlerからCabinetPathへ状態を同期する。 <br />
        /// </summary>
        private void syncCabinetPath()
        {
            //ProtocolHandlerにキャストできなかった場合失敗する。 
            if (this.CastedProtocolHandler == null)
            {
                this.m_cabinetPath = null;
                return;
            }
            this.m_cabinetPath = this.CastedProtocolHandler.CabinetPath;
        }

        /// <summary>
        /// Libraryへの接続を行います。 <br />
        /// </summary>
        /// <returns>Library への接続に成功した場合は true を返却する。</returns>
        /// <exception cref="CDtLibraryConnectionException">
        /// Library への接続に失敗した場合
        /// </exception>
        private Boolean tryConnect()
        {
            // Default mode: no dialog kind is suppressed.
            return this.tryConnect(DtSilentMode.None);
        }

        /// <summary>
        /// Libraryへの接続を行います。 <br />
        /// </summary>
        /// <param name="i_silent">指定されたモードに応じて確認ウィンドウの表示制御を行う。</param>
        private Boolean tryConnect(DtSilentMode i_silent)
        {
            // The presenter is chosen per call. Only the DisableErrorDialog bit replaces the
            // shared dialog presenter with a new CDtSilentPresenter, which logs messages through
            // s_logger instead of showing them.
            CDtDialogPresenter presenter = m_presenter;
            if (((i_silent & DtSilentMode.DisableErrorDialog) == DtSilentMode.DisableErrorDialog))
            {
                presenter = new CDtSilentPresenter();
            }

            // 接続済みの場合は、処理を終了します。
            if (this.Connected)
            {
                // Already connected: returns true without validating the handler or touching the
                // network, whatever the silent mode.
                return true;
            }
            
            // Any exception raised by validation, drive mapping or the handler's Connect is
            // translated by the catch clauses below into one message, shown or logged, and a
            // CDtLibraryConnectionException that wraps the original. The CDtArgumentException from
            // checkProtocolHandler goes to whichever clause matches its type, and System.Exception
            // catches it at the latest.
            try
            {
                // ProtocolHandlerの妥当性を確認し、CastedProtocolHandlerプロパティに保持する。
                this.checkProtocolHandler();

                // ネットワークドライブ経由のライブラリにアクセスしようとしているならば
                if (CDtWNetFunctions.IsNetworkDrive(this.CabinetPath))
                {
                    Boolean ret = this.ConnectByWNet(i_silent);
                    // false means ConnectByWNet got return code 1223, which its documentation
                    // describes as cancellation. tryConnect then returns false with no message, no
                    // handler connect and no change to Connected.
                    if (!ret)
                    {
                        return ret;
                    }
                }

                // 受け取ったプロトコルを使ライブラリの接続を行う。
                try
                {
                    // An item-not-found error from the handler's own Connect is rewrapped as
                    // CDtDMSNotFoundException so that it gets the library-not-found messages
                    // below. A CDtItemNotFoundException raised elsewhere in this try still reaches
                    // its own catch and message MG_FLV_0041.
                    this.CastedProtocolHandler.Connect();
                }
                catch (CDtItemNotFoundException ex)
                {
                    throw CDtDMSNotFoundException.NewInstance(ex.Message, ex);
                }

                // 接続済みフラグを立てる。
                Connected = true;
            }
            catch (CDtNetworkFolderUnReadyException ex)
            {
                // ネットワークドライブからライブラリにアクセスする時にエラー発生
                CDtMessageData msgData = null;
                // The Win32 code, when present, picks the message key and is appended to the
                // return-code text as four hex digits. For example, NativeErrorCode 53 gives the
                // suffix "_0035" and MG_FLV_0262, and any other code uses MG_FLV_0108. With no
                // Win32 inner exception the message is MG_FLV_0108 with no suffix.
                Win32Exception win32ex = (ex.InnerException as Win32Exception);
                if (win32ex == null)
                {
                    msgData = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0108", GetRetrunCodeMessage(ex));
                }
                else if (win32ex.NativeErrorCode == 0x35)
                {
                    msgData = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0262", GetRetrunCodeMessage(ex) + string.Format(CultureInfo.InvariantCulture, "_{0:X4}", win32ex.NativeErrorCode));
                }
                else
                {
                    msgData = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0108", GetRetrunCodeMessage(ex) + string.Format(CultureInfo.InvariantCulture, "_{0:X4}", win32ex.NativeErrorCode));
                }

                presenter.ShowMessage(msgData, m_ownerWindow);

                // Every clause throws the same exception type with the original as inner
                // exception, so callers can tell causes apart only through InnerException.
                throw new CDtLibraryConnectionException("couldn't connect.", ex);
            }
            catch (CDtDMSIwuNotFoundException ex)
            {
                CDtMessageData msgData = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0284", GetRetrunCodeMessage(ex));

                presenter.ShowMessage(msgData, m_ownerWindow);

                throw new CDtLibraryConnectionException("couldn't connect.", ex);

            }
            catch (CDtDMSNotFoundException ex)
            {
                CDtMessageData msgData = null;
                // Same Win32 handling as above, but with the keys for a missing library. Code 3
                // gives MG_FLV_0263 with suffix "_0003", and other codes give MG_FLV_0131. Without
                // a Win32 inner exception, a DirectoryNotFoundException maps to MG_FLV_0263 and
                // anything else to MG_FLV_0131. ConnectByWNet raises this type for return codes 55
                // and 3.
                Win32Exception win32ex = (ex.InnerException as Win32Exception);
                if (win32ex == null)
                {
                    if (ex.InnerException is DirectoryNotFoundException)
                    {
                        msgData = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0263", GetRetrunCodeMessage(ex));
                    }
                    else
                    {
                        msgData = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0131", GetRetrunCodeMessage(ex));
                    }
                }
                else if (win32ex.NativeErrorCode == 0x3)
                {
                    msgData = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0263", GetRetrunCodeMessage(ex) + string.Format(CultureInfo.InvariantCulture, "_{0:X4}", win32ex.NativeErrorCode));
                }
                else
                {
                    msgData = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0131", GetRetrunCodeMessage(ex) + string.Format(CultureInfo.InvariantCulture, "_{0:X4}", win32ex.NativeErrorCode));
                }

                presenter.ShowMessage(msgData, m_ownerWindow);

                throw new CDtLibraryConnectionException("couldn't connect.", ex);

            }
            catch (CDtUnauthorizedAccessException ex)
            {
                CDtMessageData msgData = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0010", GetRetrunCodeMessage(ex));

                presenter.ShowMessage(msgData, m_ownerWindow);

                throw new CDtLibraryConnectionException("couldn't connect.", ex);
            }
            catch (CDtItemNotFoundException ex)
            {
                CDtMessageData msgData = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0041", GetRetrunCodeMessage(ex));

                presenter.ShowMessage(msgData, m_ownerWindow);

                throw new CDtLibraryConnectionException("couldn't connect.", ex);
            }
            catch (IOException ex)
            {
                // 設定ファイルオープン異常時の処理。
                CDtMessageData msgData = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0045", getMessagePrefix() + "020");

                presenter.ShowMessage(msgData, m_ownerWindow);

                throw new CDtLibraryConnectionException("couldn't connect.", ex);
            }
            catch (CDtAccessDeniedException ex)
            {
                // アクセス権限がない
                CDtMessageData msgData = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0225", GetRetrunCodeMessage(ex));

                presenter.ShowMessage(msgData, m_ownerWindow);

                throw new CDtLibraryConnectionException("couldn't connect.", ex);
            }
            catch (XmlException ex)
            {
                // Exceptions that carry no return code get one built from the calling API's prefix
                // plus a fixed suffix. With the fallback prefix "ECNV060" this gives "ECNV060040".
                // The IOException clause uses "020" and the final clause uses "030".
                CDtMessageData msgData = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0225", getMessagePrefix() + "040");

                presenter.ShowMessage(msgData, m_ownerWindow);

                throw new CDtLibraryConnectionException("couldn't connect.", ex);
            }
            catch (System.Exception ex)
            {
                // DMS内部で発生する例外の場合
                CDtMessageData msgData = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0019", getMessagePrefix() + "030");

                // Last resort for every exception type not matched above; it has to stay after the
                // more specific clauses.
                presenter.ShowMessage(msgData, m_ownerWindow);

                throw new CDtLibraryConnectionException("couldn't connect.", ex);
            }
            // Reached only after the handler connected and Connected was set; the false return for
            // a cancelled drive mapping leaves earlier.
            return true;
        }

        /// <summary>
        /// Signature of getWindowHandle, so that ConnectByWNet can run it through
        /// executeDelegateCore on the owner window's dispatcher.
        /// </summary>
        protected delegate IntPtr getWindowHandlerDelegate();

        /// <summary>
        /// Overridable validation step; the base version rejects a ProtocolHandler that is null or
        /// not an IDtProtocolHandler.
        /// </summary>
        protected virtual void checkProtocolHandler()
        {
            if (this.CastedProtocolHandler == null)
            {
                throw CDtArgumentException.NewInstance("ProtocolHandler Property is null or set invalid Value.");
            }
        }

        /// <summary>
        /// CDtAPIID属性を取得して、メッセージIDのプレフィックス文字列を生成します。<br/>
        /// デバッグするときに、どのIF側のメッセージを表示するか判定できるように表示するメッセージ。<br />
        /// </summary>
        /// <returns>メッセージIDのプレフィックス文字列(例：ECNV001)</returns>
        /// <seealso cref="CDtApiIdAttribute" />
        private static string getMessagePrefix()
        {
            string prefix = "E";
            // StackTrace(false) captures frames without file information. The frames are scanned
            // from the outermost caller inward, so the first method from the top of the stack that
            // carries exactly one CDtApiIdAttribute supplies ModuleId and ApiNumber. For example,
            // when Connect(object, bool) delegates to Connect(object), the outer method's id is
            // used, not the inner one's.
            StackTrace stackTrace = new StackTrace(false);
            StackFrame[] frames = stackTrace.GetFrames();
            CDtApiIdAttribute apiIdAttribute = null;
            // With no frames, or no attributed method on the stack, the method falls through to
            // the fixed prefix "ECNV060".
            if (frames != null)
            {
                for (int i = frames.Length - 1; i >= 0; --i)
                {
                    Object[] attributes = frames[i].GetMethod().GetCustomAttributes(typeof(CDtApiIdAttribute), false);
                    if (attributes != null && attributes.Length == 1)
                    {
                        apiIdAttribute = attributes[0] as CDtApiIdAttribute;
                        if (apiIdAttribute != null)
                        {
                            return prefix + apiIdAttribute.ModuleId + apiIdAttribute.ApiNumber;
                        }
                    }
                }
            }
            // fail safe for callstack can't get from elrovo assembly.
            return prefix + "CNV060";
        }

        /// <summary>
        /// 6桁のリターンコードを文字列にして返す。
        /// </summary>
        /// <param name="i_exception">リターンコードのプロパティが入っているExceptionのクラス。</param>
        /// <returns>E+ModuleId+ReturnCodeの文字列。</returns>
        private static string GetRetrunCodeMessage(CIwException i_exception)
        {
            // Returns an empty string for a null exception. Otherwise it joins "E", the module id
            // and the return code zero-padded to six digits; for example, module id "AB" and
            // return code 42 give "EAB000042".
            string ret = string.Empty;

            if (i_exception != null)
            {
                // E + ModuleID + リターンコード( 6桁 ) 形式に結合する。
                ret = string.Format(
                            CultureInfo.CurrentCulture,
                            "E{0}{1:D6}",
                            i_exception._ModuleId,
                            i_exception._ReturnCode);
            }

            return ret;
        }

        #endregion

        /// <summary>
        /// Signature shared by connectByWNetInternal and connectByWNetInternalSilent so that
        /// ConnectByWNet can pick one at run time.
        /// </summary>
        protected delegate int connectByWNetInternalDelegate(IntPtr hWnd);

        /// <summary>
        /// WNet接続を行う。
        /// </summary>
        /// <param name="i_silent">サイレントモードか</param>
        /// <returns>接続処理継続するのならtrue、キャンセルされたのならfalse</returns>
        /// <exception cref="CDtDMSNotFoundException">
        /// <para>ライブラリが存在しない場合</para>
        /// </exception>
        /// <exception cref="CDtNetworkFolderUnReadyException">
        /// <para>アクセス権がないか、アクセス障害</para>
        /// </exception>
        private Boolean ConnectByWNet(DtSilentMode i_silent)
        {
            // The window handle is fetched through executeDelegateCore so that for a WPF owner
            // getWindowHandle runs on that window's dispatcher thread. An int owner is dispatched
            // through its HwndSource but still yields IntPtr.Zero, because getWindowHandle only
            // handles Window.
            getWindowHandlerDelegate d1 = new getWindowHandlerDelegate(this.getWindowHandle);
            connectByWNetInternalDelegate d2 = new connectByWNetInternalDelegate(this.connectByWNetInternal);
            // With the password bit set, the silent variant passes no owner handle to
            // AddConnection, whatever handle was found below.
            if ((i_silent & DtSilentMode.DisablePasswordDialog) == DtSilentMode.DisablePasswordDialog)
            {
                d2 = new connectByWNetInternalDelegate(this.connectByWNetInternalSilent);
            }

            IntPtr hWnd = (IntPtr)CDtDialogPresenter.executeDelegateCore(d1, this.m_ownerWindow, new object[0]);

            // The mapping call itself runs on the current thread through DynamicInvoke and returns
            // a Win32-style code that decides the outcome below.
            int ret = (int)d2.DynamicInvoke(hWnd);

            // Every attempt is logged at level 2 with the path, the code and the system text
            // Win32Exception gives for that code, whatever the result.
            s_logger.LogComment(2u, "WNetConnect was tried. : LibraryPath = {0},  returnCode = {1}, returnMessage = {2}",
                this.CabinetPath, ret.ToString(CultureInfo.InvariantCulture), new Win32Exception(ret).Message);

            // 1223 ends the attempt with false, which tryConnect passes on quietly. 55 and 3
            // become CDtDMSNotFoundException, any other nonzero code becomes
            // CDtNetworkFolderUnReadyException, and 0 lets the connection continue.
            if (ret.Equals(1223))
            {
                return false;

            }
            else if (ret.Equals(55) || ret.Equals(3))
            {
                throw CDtDMSNotFoundException.NewInstance("couldn't connect this library.", new Win32Exception(ret));

            }
            else if (!ret.Equals(0))
            {
                throw CDtNetworkFolderUnReadyException.NewInstance("couldn't connect this library.", new Win32Exception(ret));
            }

            // 接続成功
            return true;
        }

        private int connectByWNetInternal(IntPtr hWnd)
        {
            // Reads the path from the handler directly rather than through CabinetPath, so
            // m_cabinetPath is not updated here.
            return CDtWNetFunctions.AddConnection(hWnd, this.CastedProtocolHandler.CabinetPath);
        }

        private IntPtr getWindowHandle()
        {
            // Any owner that is not a WPF Window, including an int handle or null, yields
            // IntPtr.Zero. A Window whose native handle has not been created yet also gives zero
            // from WindowInteropHelper.
            Window win = m_ownerWindow as Window;
            if (win != null)
            {
                return new WindowInteropHelper(win).Handle;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// The hWnd argument is not used; IntPtr.Zero is passed instead, so AddConnection gets no
        /// owner window in silent mode.
        /// </summary>
        private int connectByWNetInternalSilent(IntPtr hWnd)
        {
            return CDtWNetFunctions.AddConnection(IntPtr.Zero, this.CastedProtocolHandler.CabinetPath);
        }
    }
}
