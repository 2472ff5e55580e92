/*
 * Connects the browser side to a library whose cabinet path comes from a protocol handler: when
 * that path is on a network drive it first opens a Windows network connection through
 * CDtWNetFunctions.AddConnection, then calls the handler's own Connect and sets Connected. Each
 * public connect entry point stores the owner window in m_ownerWindow, passes a DtSilentMode to
 * tryConnectCore, and clears the owner in a finally block, so the owner is held only for one call.
 * Failures are mapped to a message key plus an error code, shown through a CDtDialogPresenter or
 * the logging-only CDtSilentPresenter, and rethrown as CDtLibraryConnectionException.
 * ProtocolHandler must be set before connecting.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Xml;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS.WNet
{
    /// <summary>
    /// DMS接続管理プラグイン(スマートブラウザ⇔ライブラリ間)(WNetConnectAPI版)
    /// </summary>
    public class CDtConnectorWNet : IDtConnectionManagerDMS
    {
        /// <summary>ログ出力用のロガー</summary>
        internal static CIwLogger s_logger = CIwLogManager.GetLogger( "ConWNet" );
        
        /// <summary>プラグインバージョン</summary>
        const string ADDIN_PLUGIN_VERSION = "3.0.3.0";

        /// <summary>オーナーWindowハンドル</summary>
        private object  m_ownerWindow;

        // ライブラリ情報
        // -------------------------------------
        /// <summary>ライブラリのパス</summary>
        string              m_cabinetPath;

        /// <summary>キャストされたProtocolHandler</summary>
        private IDtProtocolHandler m_castedProtocolHandler;

        //エラーメッセージ情報
        //----------------------
        /// <summary>ダイアログ用プレゼンター</summary>
        private CDtDialogPresenter m_presenter = new CDtDialogPresenter();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtConnectorWNet()
        {
            // Glossaryを読み込む
            CDtLibraryUIWrapper.LoadGlossary();

            // Messageを読み込む
            CDtLibraryUIWrapper.LoadMessageXml();
        }

        /// <summary>オーナーウインドウハンドル。継承クラス</summary>
        protected object OwnerWindow
        {
            get { return m_ownerWindow; }
            set { m_ownerWindow = value; }
        }

        #region IDtConnectionManagerDMS メンバ

        /// <summary>
        /// 再接続可能フラグ。捨てプロパティ、未使用。
        /// </summary> 
        public bool CanConnect
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// 切断可能フラグ。捨てプロパティ、未使用。
        /// </summary>
        public bool CanDisconnect
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// 接続完了フラグ。
        /// </summary> 
        public bool Connected { get; set; }

        /// <summary>
        /// 接続を行う。
        /// </summary>
        /// <param name="i_value">オーナーウインドウハンドル</param>
        /// <returns>true:接続成功、false:接続失敗</returns>
        [CDtApiId("SMB", "060")]
        public virtual bool Connect( object i_value )
        {
            try
            {
                // The owner is kept in the field because tryConnectCore, ConnectByWNet and
                // getWindowHandle read it instead of taking a parameter; the finally block clears
                // it whether the attempt returns or throws.
                m_ownerWindow = i_value;
                return tryConnectCore();
            }
            finally
            {
                m_ownerWindow = null;
            }
        }

        /// <summary>
        /// 接続を行う。
        /// </summary>
        /// <param name="i_value">オーナーウインドウハンドル</param>
        /// <param name="i_silent">ダイアログ表示抑制フラグ。</param>
        /// <returns>true:接続成功、false:接続失敗</returns>
        [CDtApiId("SMB", "061")]
        public bool Connect( object i_value, bool i_silent )
        {
            // A non-silent call goes through the virtual Connect(object), so an override such as
            // the one in CDtConnectorWNetCustom also changes what this overload does.
            if (!i_silent) return Connect(i_value);

            try
            {
                m_ownerWindow = i_value;
                // All three flags are set: ConnectByWNet switches to the zero-handle call, and
                // error messages go to the log through CDtSilentPresenter instead of a message
                // box.
                return tryConnectCore(DtSilentMode.DisablePasswordDialog | DtSilentMode.DisableInformationDialog | DtSilentMode.DisableErrorDialog);
            }
            finally
            {
                m_ownerWindow = null;
            }
        }

        /// <summary>
        /// 接続を行う。
        /// </summary>
        /// <param name="i_value">オーナーウインドウハンドル</param>
        /// <returns>true:接続成功、false:接続失敗</returns>
        [CDtApiId("SMB", "062")]
        public bool ConnectAs( object i_value )
        {
            try
            {
               m_ownerWindow = i_value;
               // Same body as the base Connect(object), but this method is not virtual, so
               // subclass overrides of Connect do not change it; it differs in the API id that
               // getMessagePrefix can find on the stack.
               return tryConnectCore();
            }
            finally
            {
                m_ownerWindow = null;
            }
        }

        /// <summary>
        /// 切断を行う。
        /// </summary>
        /// <param name="i_reason">切断理由</param>
        /// <returns>true:切断成功、false:切断失敗</returns>
        [CDtApiId("SMB", "063")]
        public bool Disconnect( int i_reason )
        {
            //接続完了フラグをFalseに
            Connected = false;

            //正常終了
            return true;
        }

        /// <summary>
        /// 接続を試行する。
        /// </summary>
        /// <param name="i_value">オーナーウインドウハンドル</param>
        /// <returns>true:接続成功、false:接続失敗</returns>
        [CDtApiId("SMB", "064")]
        public bool TryConnect( object i_value )
        {
            try
            {
                m_ownerWindow = i_value;
                // Only DisableInformationDialog is passed, so the password prompt and error
                // message boxes can still appear.
                return tryConnectCore(DtSilentMode.DisableInformationDialog);
            }
            finally
            {
                m_ownerWindow = null;
            }
        }

        /// <summary>
        /// ProtocolHandlerを取得・設定する。
        /// </summary>
        public object ProtocolHandler { get; set; }

        /// <summary>
        /// CabinetPathを取得する。
        /// </summary>
        internal string CabinetPath
        {
            get 
            {
                // The path is re-read from the handler on every access rather than cached, and is
                // null while no IDtProtocolHandler is available.
                syncCabinetPath();
                return m_cabinetPath;
            }
        }

        #endregion

        #region 未使用API

        /// <summary>
        /// Back接続を行う。
        /// </summary>
        /// <param name="i_value">オーナーウインドウハンドル</param>
        /// <returns>接続情報。戻り値は未使用。</returns>
        public string ConnectBack( object i_value )
        {
            //未使用
            return string.Empty;
        }

        /// <summary>
        /// プラグインバージョンを取得する。
        /// </summary>
        /// <returns>プラグインバージョン</returns>
        public string GetPluginVersion()
        {
            return ADDIN_PLUGIN_VERSION;
        }

        #endregion

        #region プロテクト メソッド

        /// <summary>
        /// キャストされたProtocolHandlerを取得します。
        /// </summary>
        internal IDtProtocolHandler CastedProtocolHandler
        {
            get
            {
                // The first non-null cast is cached, so later assignments to ProtocolHandler are
                // not seen here; if ProtocolHandler does not implement IDtProtocolHandler the
                // as-cast gives null and checkProtocolHandler rejects the connect.
                if (null == m_castedProtocolHandler)
                {
                    m_castedProtocolHandler = ProtocolHandler as IDtProtocolHandler;
                }
                return m_castedProtocolHandler;
            } 
        }

        void syncCabinetPath()
        {
            if (CastedProtocolHandler == null)
            {
                m_cabinetPath = null;
                return;
            }
            m_cabinetPath = CastedProtocolHandler.CabinetPath;
        }

        /// <summary>
        /// 実際に接続を行うメソッド。
        /// </summary>
        /// <returns>true:接続成功、false:接続失敗</returns>
        private bool tryConnectCore()
        {
            return tryConnectCore(DtSilentMode.None);
        }

        /// <summary>
        /// 実際に接続を行うメソッド。
        /// </summary>
        /// <returns>true:接続成功、false:接続失敗</returns>
        [CLSCompliant(false)]
        protected bool tryConnectCore(DtSilentMode i_silent)
        {
            // Each attempt chooses its presenter: the shared m_presenter by default, or a fresh
            // CDtSilentPresenter that logs instead of showing when the DisableErrorDialog bit is
            // set.
            CDtDialogPresenter presenter = m_presenter;

            // サイレントモード
            if (((int)i_silent & (int)DtSilentMode.DisableErrorDialog) == (int)DtSilentMode.DisableErrorDialog)
            {
                presenter = new CDtSilentPresenter();
            }
            
            // すでに接続終了であれば何もしない
            if (Connected) return true;
            // Reached only when not yet connected; an earlier success is kept until Disconnect
            // clears the flag, so repeat calls return true without touching the network or the
            // handler.
            try
            {
                // ProtocolHandlerをキャストしておく
                checkProtocolHandler();
                // The WNet step runs only for network-drive paths; a false result from
                // ConnectByWNet means the user cancelled, which returns false with no message and
                // without setting Connected.
                if (CDtWNetFunctions.IsNetworkDrive(CabinetPath))
                {
                    bool result = ConnectByWNet(i_silent);
                    if (!result)
                    {
                        return result;
                    }
                }
                // ProtocolHandlerを接続
                try
                {
                    CastedProtocolHandler.Connect();
                }
                catch(CDtItemNotFoundException ex)
                {
                    // The handler's item-not-found is rewrapped here so the outer catch for
                    // CDtDMSIwuNotFoundException reports it with MG_FLV_0115, while item-not-found
                    // raised elsewhere in the try gets MG_FLV_0041.
                    throw CDtDMSIwuNotFoundException.NewInstance("", ex);
                }
                        
                //接続完了フラグを立ててtrueを返す
                Connected = true;
                return true;
            }
            catch (CDtNetworkFolderUnReadyException ex)
            {
                // The Win32Exception comes from ConnectByWNet; its code is appended as four hex
                // digits, so a code of 1234 adds _04D2 after the return-code string.
                // ERROR_BAD_NETPATH gets its own key, MG_FLV_0262; every other case uses
                // MG_FLV_0108.
                CDtMessageData messageData = null;
                Win32Exception innerEx = ex.InnerException as Win32Exception;
                if (innerEx == null)
                {
                    messageData = CDtLibraryUIWrapper.GetMessageData(
                        "MG_FLV_0108", GetRetrunCodeMessage(ex));
                }
                else if (innerEx.NativeErrorCode == (int)WNetApiErrorInfo.ERROR_BAD_NETPATH)
                {
                    messageData = CDtLibraryUIWrapper.GetMessageData(
                        "MG_FLV_0262", 
                        GetRetrunCodeMessage(ex) + string.Format(CultureInfo.InvariantCulture,"_{0:X4}", innerEx.NativeErrorCode));
                }
                else
                {
                    messageData = CDtLibraryUIWrapper.GetMessageData(
                        "MG_FLV_0108",
                        GetRetrunCodeMessage(ex) + string.Format(CultureInfo.InvariantCulture, "_{0:X4}", innerEx.NativeErrorCode));
                }
                // Each catch shows its message first and then throws; an exception thrown inside a
                // catch clause is not caught by the sibling clauses, so every failure path ends
                // with CDtLibraryConnectionException carrying the original as its inner exception.
                presenter.ShowMessage(messageData, m_ownerWindow);
                throw new CDtLibraryConnectionException("couldn't connect.", ex);
            }
            catch (CDtDMSIwuNotFoundException ex)
            {
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData(
                                "MG_FLV_0115", GetRetrunCodeMessage(ex));
                presenter.ShowMessage(messageData, m_ownerWindow);
                throw new CDtLibraryConnectionException("couldn't connect.", ex);
            }
            catch (CDtDMSNotFoundException ex)
            {
                // Without a Win32Exception, a DirectoryNotFoundException inner exception selects
                // MG_FLV_0263 and anything else MG_FLV_0131; with one, WN_BAD_PATHNAME selects
                // MG_FLV_0263 plus the hex suffix, and WN_BAD_NETNAME, the other code
                // ConnectByWNet throws this type for, falls to MG_FLV_0131.
                CDtMessageData messageData = null;
                Win32Exception innerEx = ex.InnerException as Win32Exception;
                if (innerEx == null)
                {
                    if (ex.InnerException is DirectoryNotFoundException)
                    {
                        messageData = CDtLibraryUIWrapper.GetMessageData(
                                "MG_FLV_0263", GetRetrunCodeMessage(ex));
                    }
                    else
                    {
                        messageData = CDtLibraryUIWrapper.GetMessageData(
                                    "MG_FLV_0131", GetRetrunCodeMessage(ex));
                    }
                }
                else if ( innerEx.NativeErrorCode == (int)WNetApiErrorInfo.WN_BAD_PATHNAME )
                {
                    messageData = CDtLibraryUIWrapper.GetMessageData(
                                "MG_FLV_0263",
                        GetRetrunCodeMessage(ex) + string.Format(CultureInfo.InvariantCulture, "_{0:X4}", innerEx.NativeErrorCode));
                }
                else
                {
                    messageData = CDtLibraryUIWrapper.GetMessageData(
                                "MG_FLV_0131",
                        GetRetrunCodeMessage(ex) + string.Format(CultureInfo.InvariantCulture, "_{0:X4}", innerEx.NativeErrorCode));
                }

                presenter.ShowMessage(messageData, m_ownerWindow);
                throw new CDtLibraryConnectionException("couldn't connect.", ex);
            }
            catch (CDtUnauthorizedAccessException ex)
            {
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData(
                                "MG_FLV_0010", GetRetrunCodeMessage(ex));
                presenter.ShowMessage(messageData, m_ownerWindow);
                throw new CDtLibraryConnectionException("couldn't connect.", ex);
            }
            catch (CDtItemNotFoundException ex)
            {
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData(
                                "MG_FLV_0041", GetRetrunCodeMessage(ex));
                presenter.ShowMessage(messageData, m_ownerWindow);
                throw new CDtLibraryConnectionException("couldn't connect.", ex);
            }
            catch (IOException ex)
            {
                // IOException, XmlException and the final catch have no module return code, so
                // their code comes from getMessagePrefix plus a fixed suffix: 020, 040 and 030
                // respectively.
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData(
                               "MG_FLV_0045", getMessagePrefix() + "020");
                presenter.ShowMessage(messageData, m_ownerWindow);
                throw new CDtLibraryConnectionException("couldn't connect.", ex);
            }
            catch (CDtAccessDeniedException ex)
            {
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData(
                               "MG_FLV_0019", GetRetrunCodeMessage(ex));
                presenter.ShowMessage(messageData, m_ownerWindow);
                throw new CDtLibraryConnectionException("couldn't connect.", ex);               
            }
            catch (XmlException ex)
            {
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData(
                               "MG_FLV_0225", getMessagePrefix() + "040");
                presenter.ShowMessage(messageData, m_ownerWindow);
                throw new CDtLibraryConnectionException("couldn't connect.", ex);
            }
            catch (System.Exception ex)
            {
                // Anything the earlier clauses did not match ends here and shares the MG_FLV_0019
                // key with access-denied, told apart only by the 030 suffix.
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData(
                               "MG_FLV_0019", getMessagePrefix() + "030");
                presenter.ShowMessage(messageData, m_ownerWindow);
                throw new CDtLibraryConnectionException("couldn't connect.", ex);
            }
        }

        /// <summary>
        /// ProtocolHandlerのチェックを行います。
        /// </summary>
        /// <exception cref="CDtArgumentException">
        /// ProtocolHandlerが不正な値の場合
        /// </exception>
        protected virtual void checkProtocolHandler()
        {
            // Runs at the start of every connect attempt, so a missing or wrongly typed handler
            // fails before any network call; the thrown exception is reported by the catch clauses
            // in tryConnectCore.
            if (CastedProtocolHandler == null)
                throw CDtArgumentException.NewInstance("ProtocolHandler Property is null or set invalid Value.");
        }

        /// <summary>
        /// メッセージ識別子を取得する。
        /// </summary>
        /// <returns>メッセージ識別子</returns>
        private static string getMessagePrefix()
        {
            // Frames are scanned from the outermost caller inward, and the first method with
            // exactly one CDtApiIdAttribute decides the result: E, its ModuleId, its ApiNumber.
            // For example, Connect(object, bool) with i_silent false calls Connect(object); if no
            // outer caller has the attribute, the scan meets the 061 frame before the 060 frame,
            // so that id is used. With no attributed frame, SMB060 is used.
            string prefix = "E";
            // CallStackから実行APIを特定し、その情報をメッセージ（文言体系）の取得条件に使用する
            StackFrame[] stFrms = new StackTrace().GetFrames(); // コールスタック取得
            CDtApiIdAttribute apiIdAttr = null;
            if (stFrms != null)
            {
                for (int i = stFrms.Length - 1; i >= 0; i--)
                {
                    Object[] atr = stFrms[i].GetMethod().GetCustomAttributes(typeof(CDtApiIdAttribute), false);
                    if (atr != null && atr.Length == 1)
                    {
                        apiIdAttr = atr[0] as CDtApiIdAttribute;
                        if (apiIdAttr != null) //どこかで特定できればOK（IFの実装次第で変わるのでABのように取れないケースがある）
                        {
                            return prefix + apiIdAttr.ModuleId + apiIdAttr.ApiNumber;
                        }
                    }
                }
            }
            return prefix + "SMB060"; //取れない場合はConnectの識別子にする
        }

        /// <summary>
        /// エラーコード文字列を生成する。
        /// </summary>
        /// <returns>エラーコードメッセージ</returns>
        private static string GetRetrunCodeMessage(CIwException i_exception)
        {
            string errorCodeMessage = string.Empty;
            // A null exception gives an empty string. Otherwise the text is E, the module id, then
            // the return code zero-padded to six digits: module XYZ with code 42 gives EXYZ000042.
            if (i_exception != null)
            {
                errorCodeMessage = string.Format(CultureInfo.CurrentCulture, "E{0}{1:D6}",
                    i_exception._ModuleId, i_exception._ReturnCode);
            }
            return errorCodeMessage;
        }

        protected delegate int connectByWNetInternalDelegate(IntPtr hWnd);

        private bool ConnectByWNet(DtSilentMode i_silent)
        {
            // The handle is read through executeDelegateCore so that, for a WPF Window owner,
            // WindowInteropHelper runs on that window's dispatcher thread; an int owner only
            // routes the call to its dispatcher, and getWindowHandle still returns zero for it.
            getWindowHandlerDelegate getWindowHandler = new getWindowHandlerDelegate(getWindowHandle);

            connectByWNetInternalDelegate connectByWNetInternal = new connectByWNetInternalDelegate(this.connectByWNetInternal);

            // With DisablePasswordDialog the variant that passes a zero handle instead of the
            // owner's is called.
            if ((i_silent & DtSilentMode.DisablePasswordDialog) == DtSilentMode.DisablePasswordDialog)
            {
                connectByWNetInternal = new connectByWNetInternalDelegate(this.connectByWNetInternalSilent);
            }
            // オーナーウィンドウがあればそちらで実行する
            IntPtr hwnd = (IntPtr)CDtDialogPresenter.executeDelegateCore(getWindowHandler, m_ownerWindow);

            // WNetConnectを実行する
            int returnCode = (int)connectByWNetInternal.DynamicInvoke(hwnd);

            // ログ出力
            s_logger.LogComment((byte)CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,
                "WNetConnect was tried. : LibraryPath = {0},  returnCode = {1}, returnMessage = {2}",
                this.CabinetPath,
                returnCode.ToString(CultureInfo.InvariantCulture),
                new Win32Exception(returnCode).Message);

            // リターンコードが、ユーザーキャンセルならば接続を終了する
            if (returnCode.Equals((int)WNetApiErrorInfo.ERROR_CANCELLED))
            {
                return false;
            }

            // リターンコードが、パスが見つからない(ネットワークが切れている)ならば、DMS見つからない場合をThrowする
            if (returnCode.Equals((int)WNetApiErrorInfo.WN_BAD_NETNAME) || 
                returnCode.Equals((int)WNetApiErrorInfo.WN_BAD_PATHNAME))
            {
                // The code is wrapped in a Win32Exception so the catch clauses in tryConnectCore
                // can read NativeErrorCode to pick the message key and hex suffix.
                throw CDtDMSNotFoundException.NewInstance("couldn't connect this library.", new Win32Exception(returnCode));
            }

            // リターンコードが成功でないならば、ネットワークフォルダ読み込めない場合をThrowする
            if (!returnCode.Equals((int)WNetApiErrorInfo.WN_SUCCESS))
            {
                // Every other non-success code becomes CDtNetworkFolderUnReadyException, reported
                // with MG_FLV_0262 or MG_FLV_0108.
                throw CDtNetworkFolderUnReadyException.NewInstance("couldn't connect this library.", new Win32Exception(returnCode));
            }

            return true;
        }

        private int connectByWNetInternal(IntPtr hWnd)
        {
            // Reads the path straight from the handler; CabinetPath re-syncs from the same
            // handler, so the logged path matches the one connected.
            return CDtWNetFunctions.AddConnection(hWnd, this.CastedProtocolHandler.CabinetPath);
        }

        private IntPtr getWindowHandle()
        {
            // Only a WPF Window gives a real handle; an int handle, any other object or null gives
            // IntPtr.Zero.
            Window ownerWindow = m_ownerWindow as Window;
            IntPtr hwnd = IntPtr.Zero;
            if (ownerWindow != null)
            {
                hwnd = new WindowInteropHelper(ownerWindow).Handle;
            }
            return hwnd;
        }

        protected delegate IntPtr getWindowHandlerDelegate();

        private int connectByWNetInternalSilent(IntPtr hWnd)
        {
            return CDtWNetFunctions.AddConnection(IntPtr.Zero, this.CastedProtocolHandler.CabinetPath);
        }

        #endregion
    }
}
