/*
 * Authenticates against a document repository through the IDtProtocolHandler held in
 * ProtocolHandler, and records the outcome in Connected. Each public connect method keeps the
 * owner window only for the length of one call and then runs a private core routine. Connect and
 * ConnectAs also copy the handler's NetworkCredential into a shared credential cache after they
 * succeed. The core routine tries the shared cached account first, then the user-specific cached
 * account, and falls back to a password dialog that can run up to RETRY_COUNT rounds. Both caches
 * are keyed by the handler's current cabinet path plus ShortTokenName. DMS failures become
 * CDtLibraryConnectionException after a matching message is shown through a dialog presenter.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS.Therefore
{
    /// <summary>
    /// Therefore™認証
    /// </summary>
    [CDtClassIdAttribute(0x05, 0x02, 0x01)]
    public class CDtConnectorThereforeAuth : IDtConnectionManagerDMSTherefore
    {
        #region const

        /// <summary>
        /// Comment-log levels for s_logger.LogComment; the operation level tags the password dialog
        /// result that connectWithDialog logs.
        /// </summary>
        private const uint NORMAL_COMMENTLOG_LEVEL            = 0x02;
        private const uint OPERATION_COMMENTLOG_LEVEL         = 0x20;

        private const string ADDIN_PLUGIN_VERSION = "4.3.0.0";

        /// <summary>
        /// Second half of the cache key: the user-specific and shared credential stores are both
        /// read, written and cleared under the current cabinet path plus this token.
        /// </summary>
        private const string ShortTokenName = "ThereforeAuth";

        /// <summary>
        /// Maximum number of password dialog rounds in connectWithDialog. A round leads to the next
        /// one only when its connect attempt throws CDtLibraryConnectionException; after the last
        /// such failure MG_FLV_0006 is shown and CDtLibraryConnectionException is thrown.
        /// </summary>
        private const int RETRY_COUNT = 3;

        #endregion

        #region field

        /// <summary>
        /// ロガー
        /// </summary>
        internal static CIwLogger s_logger = CIwLogManager.GetLogger("ConTforeAuth");

        /// <summary>
        /// DBアクセス手段　ログイン情報(ユーザ専用)
        /// </summary>
        private IDtDBAccess m_connectionInfoAccessor;

        /// <summary>
        /// DBアクセス手段　ログイン情報(共通)
        /// </summary>
        private IDtDBAccess m_sharedConnectionInfoAccessor;

        /// <summary>
        /// オーナーウィンドウ
        /// </summary>
        private object m_ownerWindow;

        /// <summary>
        /// Presenter that shows real message boxes. connectCore swaps in a CDtSilentDialogPresenter
        /// for its error messages when DisableErrorDialog is requested, while connectWithDialog and
        /// sessionChangeConnect always use this one.
        /// </summary>
        private CDtDialogPresenter m_presenter;

        /// <summary>
        /// Cabinetのパス
        /// </summary>
        private string m_cabinetPath;

        /// <summary>
        /// プロトコルハンドラ(キャスト済み)
        /// </summary>
        private IDtProtocolHandler m_castedProtocolHandler;

        #endregion

        #region property

        /// <summary>
        /// 接続中
        /// </summary>
        /// <remarks>接続中ならtrueを返す</remarks>
        public bool Connected { get; set; }

        /// <summary>
        /// 接続可能
        /// </summary>
        /// <remarks>常にtrueを返す</remarks>
        public bool CanConnect {
            // Reports true in every state; the empty setter discards assignments.
            get {
                return true;
            }
            set {
            }
        }

        /// <summary>
        /// 切断可能
        /// </summary>
        /// <remarks>接続可能条件に応じたboolean値を返す</remarks>
        public bool CanDisconnect {
            // Mirrors Connected, so disconnecting is allowed only while a connection is recorded;
            // assignments are discarded.
            get {
                return Connected;
            }
            set {
            }
        }

        /// <summary>
        /// Protocol処理部制御用インスタンス
        /// </summary>
        public Object ProtocolHandler { get; set; }

        /// <summary>
        /// Re-reads the path from the protocol handler on every access through syncCabinetPath, so
        /// cache keys and dialog arguments follow the handler's current cabinet; it is null when no
        /// usable handler is set.
        /// </summary>
        internal string CabinetPath {
            get {
                this.syncCabinetPath();

                return this.m_cabinetPath;
            }
        }

        /// <summary>
        /// Casts ProtocolHandler lazily and keeps the first non-null result. Once a value is
        /// cached, later assignments to ProtocolHandler are not picked up here. A null result is
        /// not cached, so the cast is tried again on the next read.
        /// </summary>
        internal IDtProtocolHandler CastedProtocolHandler {
            get {
                if (this.m_castedProtocolHandler == null) {
                    this.m_castedProtocolHandler = this.ProtocolHandler as IDtProtocolHandler;
                }
                return this.m_castedProtocolHandler;
            }
        }

        #endregion

        #region constractor

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtConnectorThereforeAuth() {
            // Two accessors over different stores: ConnectionInfoDB holds the user-specific
            // account, and ConnectionCache holds the shared account copied in after Connect or
            // ConnectAs succeeds.
            this.m_presenter = new CDtDialogPresenter();
            this.m_connectionInfoAccessor = new CDtDBAccessCryptAdapter(DtDBType.ConnectionInfoDB);
            this.m_sharedConnectionInfoAccessor = new CDtDBAccessCryptAdapter(DtDBType.ConnectionCache);

            this.m_ownerWindow = null;

            // The glossary and message XML are loaded here, before any GetMessageData lookup made
            // by the error paths of the connect methods.
            CDtLibraryUIWrapper.LoadGlossary();
            CDtLibraryUIWrapper.LoadMessageXml();
        }
        #endregion

        #region public methods

        /// <summary>
        /// Therefore™リポジトリに接続する。接続済の場合は何も行わず終了する。
        /// </summary>
        /// <param name="i_value">オーナー</param>
        /// <returns>真：正常終了、偽：キャンセル</returns>
        /// <exception cref="CDtArgumentException">ProtocolHandlerがnullの場合</exception>
        /// <exception cref="CDtProtocolException">Therefore™との接続に失敗した場合</exception>
        [CDtApiIdAttribute("DMT", "060")]
        public bool Connect(Object i_value) {
            try {
                // The owner window is held only for this call, so message boxes and the password
                // dialog can be parented to it; the finally block clears it even when the core
                // routine throws.
                this.m_ownerWindow = i_value;

                // Uses no silent flags, so error messages and the password dialog may both appear;
                // returns true at once when already connected.
                bool returnValue = this.connectCore();

                // DTCMW-2668 サンプルアプリケーション（2013/11/26）対比差分対応 --- BEGIN
                if (returnValue) {
                    // After success, including the already-connected shortcut, the handler's
                    // current credential is copied into the shared cache so later connectCore
                    // calls can try it first. Auth objects that are not a NetworkCredential are
                    // not stored.
                    System.Net.NetworkCredential authObject = this.CastedProtocolHandler.AuthObject as System.Net.NetworkCredential;
                    if (authObject != null) {
                        this.saveSharedAccount(authObject);
                    }
                }
                // DTCMW-2668 サンプルアプリケーション（2013/11/26）対比差分対応 --- END

                return returnValue;
            } finally {
                this.m_ownerWindow = null;
            }
        }

        /// <summary>
        /// 指定した条件でTherefore™リポジトリに接続する。接続済の場合は何も行わず終了する。
        /// </summary>
        /// <param name="i_value">オーナー</param>
        /// <param name="i_silent">ダイアログの出力有無</param>
        /// <returns>真：正常終了、偽：キャンセル</returns>
        /// <exception cref="CDtArgumentException">ProtocolHandlerがnullの場合</exception>
        /// <exception cref="CDtProtocolException">Therefore™との接続に失敗した場合</exception>
        [CDtApiIdAttribute("DMT", "061")]
        public bool Connect(Object i_value, bool i_silent) {
            try { 
                this.m_ownerWindow = i_value;
                
                // true selects the bitwise complement of None, so every flag bit outside None is
                // set and connectCore's checks for DisableErrorDialog and DisablePasswordDialog
                // both pass, provided those flags have bits outside None; false keeps None.
                DtSilentMode silentMode = (i_silent) ? ~DtSilentMode.None : DtSilentMode.None;

                bool returnValue = this.connectCore(silentMode, DtAuthDialogOpenMode.None);

                // DTCMW-2668 サンプルアプリケーション（2013/11/26）対比差分対応 --- BEGIN
                if (returnValue) {
                    System.Net.NetworkCredential authObject = this.CastedProtocolHandler.AuthObject as System.Net.NetworkCredential;
                    if (authObject != null) {
                        this.saveSharedAccount(authObject);
                    }
                }
                // DTCMW-2668 サンプルアプリケーション（2013/11/26）対比差分対応 --- END

                return returnValue;
            } finally {
                this.m_ownerWindow = null;
            }
        }

        /// <summary>
        /// 認証ダイアログを表示し、入力された認証情報を元に接続処理を行う。
        /// </summary>
        /// <param name="i_value">オーナー</param>
        /// <returns>真：接続成功、偽：接続失敗/取消</returns>
        [CDtApiIdAttribute("DMT", "062")]
        public bool ConnectAs(Object i_value) {
            try {
                this.m_ownerWindow = i_value;

                // Unlike Connect, this path shows the dialog even when already connected, and on
                // failure or cancel it restores the authentication that was in place before.
                bool returnValue = this.connectAsCore();

                // DTCMW-2668 サンプルアプリケーション（2013/11/26）対比差分対応 --- BEGIN
                if (returnValue) {
                    System.Net.NetworkCredential authObject = this.CastedProtocolHandler.AuthObject as System.Net.NetworkCredential;
                    if (authObject != null) {
                        this.saveSharedAccount(authObject);
                    }
                }
                // DTCMW-2668 サンプルアプリケーション（2013/11/26）対比差分対応 --- END

                return returnValue;
            } finally {
                this.m_ownerWindow = null;
            }
        }

        /// <summary>
        /// Therefore™リポジトリから切断する。
        /// </summary>
        /// <param name="i_reason">切断理由(1：ログイン操作の取消、4：アプリケーション終了、その他：ユーザによる操作)
        /// </param>
        /// <returns>正常に切断された場合はtrue</returns>
        [CDtApiIdAttribute("DMT", "063")]
        public bool Disconnect(int i_reason) {
            // 認証情報が無くてもキャッシュの削除処理の為に行わせます。
            if (!this.Connected && i_reason != 4) {
                // For any reason other than 4, returns true at once when Connected is false; an
                // exit (4) still goes on to disconnect the handler and clear the caches.
                return true;
            }

            // A missing handler throws CDtArgumentException here, leaving Connected and both
            // caches untouched.
            this.checkProtocolHandler();

            this.CastedProtocolHandler.Disconnect();
         
            // Used only to decide whether the user-specific entry exists; null means nothing is
            // stored under the current cabinet path.
            IDtAccount account = this.getAccountCache();

            // Only cancelling a login (1) or exiting the application (4) erases the user-specific
            // account; other reasons keep it so the next connectCore can reuse it.
            if (i_reason == 1 ||
                i_reason == 4) {

                //記録からアカウント情報を削除する
                if (account != null) {
                    this.removeAccountCache();
                }
            }

            // The same two reasons also erase the shared account, so no stored account remains for
            // the next connect.
            if (i_reason == 1 ||
                i_reason == 4) {

                // 記録から共有アカウント情報を削除する
                if (this.getSharedAccountCache() != null) {
                    this.removeSharedAccountCache();
                }
            }

            // Reached for every reason that passes the early exit, once the handler has been told
            // to disconnect.
            this.Connected = false;

            return true;
        }

        /// <summary>
        /// Therefore™リポジトリに接続する。
        /// ダイアログを表示せず、Protocol Plugin内の情報を元に接続処理を行う。
        /// </summary>
        /// <param name="i_value">オーナー</param>
        /// <returns>真：接続成功、偽：接続失敗/取消</returns>
        [CDtApiIdAttribute("DMT", "064")]
        public bool TryConnect(Object i_value) {
            try {
                this.m_ownerWindow = i_value;

                // Suppresses information dialogs and opens any password dialog with its save
                // checkbox disabled. Unlike Connect and ConnectAs, a success here does not copy
                // the credential into the shared cache.
                return this.connectCore(DtSilentMode.DisableInformationDialog, DtAuthDialogOpenMode.SAVE_CHECKBOX_DISABLE);
            } finally {
                this.m_ownerWindow = null;
            }
        }

        /// <summary>
        /// 接続先の情報を取得する
        /// </summary>
        /// <param name="i_value">引数（接続しているDMS製品毎に設定可能）</param>
        /// <returns>戻り値（接続先情報）</returns>
        [CDtApiIdAttribute("DMT", "065")]
        public String ConnectBack(object i_value) {
            // Returns an empty string for any argument.
            return String.Empty;
        }

        /// <summary>
        /// プラグインのバージョンを取得する
        /// </summary>
        /// <returns>プラグインのバージョン</returns>
        [CDtApiIdAttribute("DMT", "066")]
        public String GetPluginVersion() {
            return ADDIN_PLUGIN_VERSION;
        }

        /// <summary>
        /// Therefore™ダイアログを表示して認証を行う
        /// </summary>
        /// <param name="i_ownerWindow">Window</param>
        /// <returns>Trueの場合正常終了</returns>
        [CDtApiIdAttribute("DMT", "067")]
        public bool ConnectWithThereforeDialog(object i_ownerWindow)
        {
             try {
                this.m_ownerWindow = i_ownerWindow;

                // Lets the handler's own Connect run without this class setting an AuthObject; the
                // owner window is cleared in finally, as in the other entry points.
                return this.connectWithThereforeDialog();
            } finally {
                this.m_ownerWindow = null;
            }
       }

        #endregion

        #region private methods

        private bool connectCore() {
            // Overload with no silent flags and the default dialog mode, used by the
            // single-argument Connect.
            return this.connectCore(DtSilentMode.None, DtAuthDialogOpenMode.None);
        }

        private bool connectCore(DtSilentMode i_silentMode, DtAuthDialogOpenMode i_dialogMode) {
            // An existing connection short-circuits, so neither cache is read and no credential is
            // tried again.
            if (this.Connected) {
                // 接続済みなら抜ける
                return true;
            }

            CDtDialogPresenter presenter = this.m_presenter;
            // Only the error messages go to a silent presenter when DisableErrorDialog is set; the
            // password-dialog path still uses the normal presenter inside connectWithDialog.
            if ((i_silentMode & DtSilentMode.DisableErrorDialog) == DtSilentMode.DisableErrorDialog) {
                presenter = new CDtSilentDialogPresenter();
            }

            // 記憶から認証情報を取得する
            IDtAccount account = this.getAccountCache();

            bool returnValue = false;

            try {
                // The shared account is tried first. The user-specific account is tried only when
                // the shared one is missing or fails with a DMS exception, and connectBy is called
                // even when that account is null. connectBy throws on failure, so true is set only
                // after it returns.
                returnValue = this.canConnectBySharedAccount();
                if (!returnValue) {
                    this.connectBy(account);
                    returnValue = true;
                }
            // ユーザー専用IDで接続１
            } catch (CDtDuplicatedConnectionException e) {
                // Another node already holds the session, so the user is asked through
                // MG_THR_0018, which names that node. Only a Yes answer takes over the session;
                // any other answer, or a result that is not CDtMessageBoxResultData, leaves the
                // return value false.
                s_logger.LogErrorException(e);
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData("MG_THR_0018", new object[] { e.ConnectingNode });
                CDtMessageBoxResultData messageBoxResultData = presenter.ShowMessage(messageData, this.m_ownerWindow) as CDtMessageBoxResultData;
                if (messageBoxResultData != null) {
                    if (DtMessageResult.Yes.Equals(messageBoxResultData.MessageResult)) {
                        this.sessionChangeConnect();
                        returnValue = true;
                    }
                }
            // ライブラリー接続に失敗
            } catch (CDtLibraryConnectionException e) {
                s_logger.LogErrorException(e);
                // Without DisablePasswordDialog the password dialog takes over, prefilled from the
                // user-specific account; with it, the failure is rethrown wrapped in a new
                // CDtLibraryConnectionException.
                if ((i_silentMode & DtSilentMode.DisablePasswordDialog) != DtSilentMode.DisablePasswordDialog) {
                    returnValue = this.connectWithDialog(account, i_dialogMode);
                } else {
                    s_logger.LogErrorException(e);
                    throw new CDtLibraryConnectionException("Could not connect at connectCore.", e); 
                }
            } catch (CDtDMSException e) {
                // convertToException throws on every path, so this handler never falls through to
                // the return below.
                string message = "Could not connect at connectCore.";
                this.convertToException(e, message, presenter);
            } catch (System.Exception e) {
                // Non-DMS failures show the generic MG_FLV_0019 message with an API-derived code
                // (the prefix plus 030) and are rethrown unchanged.
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0019", new object[] { getMessagePrefix() + "030" });
                presenter.ShowMessage(messageData, this.m_ownerWindow);

                s_logger.LogErrorException(e);
                throw;
            }

            return returnValue;
        }

        // DTCMW-2668 サンプルアプリケーション（2013/11/26）差分対応 --- BEGIN
        /// <summary>
        /// 共有アカウントで接続が可能が判定を行う
        /// </summary>
        /// <returns>判定結果</returns>
        private bool canConnectBySharedAccount() {
            // 共有情報で接続２
            IDtAccount sharedAccount = this.getSharedAccountCache();
            // With no shared account stored, this returns false without attempting a connection.
            if (sharedAccount != null) {
                try {
                    this.connectBy(sharedAccount);
                    return true;
                } catch (CDtDMSException e) {
                    // DMS failures with the shared account are only logged, so connectCore falls
                    // back to the user-specific account; any other exception propagates to
                    // connectCore's handlers.
                    s_logger.LogErrorException(e);
                    //続行する
                } catch (System.Exception e) {
                    s_logger.LogErrorException(e);
                    throw;
                }
            }

            return false;
        }
        // DTCMW-2668 サンプルアプリケーション（2013/11/26）差分対応 --- END

        private bool connectAsCore() {
            // Does not check Connected, so the dialog is shown even over an existing session.
            this.checkProtocolHandler();

            // The current auth object is kept so the session that existed before the dialog can be
            // restored if the new login fails or is cancelled.
            object backupAuthObject = this.CastedProtocolHandler.AuthObject;

            IDtAccount account = getAccountCache();
            bool connected = false;
            try {
                connected = this.connectWithDialog(account);
            } catch (System.Exception) {
                // Any exception restores the previous authentication before rethrowing; if that
                // reconnect also fails, its CDtThereforeReconnectionException propagates instead
                // of the original exception.
                this.reconnect(account, backupAuthObject);
                throw;
            }

            // 接続できなかった場合はダイアログ表示直前の状態として再接続処理を行う。
            if (!connected) {
                this.reconnect(account, backupAuthObject);
            }

            return connected;
        }

        /// <summary>
        /// Puts back the saved auth object and reconnects. On failure it clears the auth object,
        /// erases the user-specific entry (when an account was passed) and the shared entry, marks
        /// the connector disconnected and throws CDtThereforeReconnectionException. Errors while
        /// removing cache entries are only logged, so that exception is the one the caller sees.
        /// </summary>
        private void reconnect(IDtAccount i_account, Object i_backupAuthObject) {
            try {
                this.CastedProtocolHandler.AuthObject = i_backupAuthObject;
                this.CastedProtocolHandler.Connect();
            } catch (System.Exception e) {
                s_logger.LogErrorException(e);

                // 接続情報解除
                this.CastedProtocolHandler.AuthObject = null;

                // 認証情報削除
                try {
                    if (i_account != null) {
                        this.removeAccountCache();
                    }
                    if (this.getSharedAccountCache() != null) {
                        this.removeSharedAccountCache();
                    }
                } catch (System.Exception ex) {
                    // 再接続失敗メッセージを表示するため、この例外は無視
                    s_logger.LogErrorException(ex);
                }
                this.Connected = false;

                throw CDtThereforeReconnectionException.NewInstance("Failed to reconnect for backupAuthObject", e);
            }
        }

        /// <summary>
        /// 認証ダイアログを表示して認証を行う。
        /// </summary>
        /// <param name="cacheAccount">認証パラメータキャッシュ</param>
        /// <returns>true:接続済み、false:接続失敗/キャンセル</returns>
        private bool connectWithDialog(IDtAccount cacheAccount) {
            return this.connectWithDialog(cacheAccount, DtAuthDialogOpenMode.None);
        }

        /// <summary>
        /// 認証ダイアログを表示して認証を行う。
        /// </summary>
        /// <param name="cacheAccount">認証パラメータキャッシュ</param>
        /// <returns>true:接続済み、false:接続失敗/キャンセル</returns>
        private bool connectWithDialog(IDtAccount cacheAccount, DtAuthDialogOpenMode i_dialogMode) {
            // Throws CDtArgumentException before any dialog opens when no handler is set.
            this.checkProtocolHandler();

            IDtAccount upDatedAccount = cacheAccount;

            // Read once, so every round opens with the same initial save-password state.
            bool isSavePasswordChecked = CDtCommonFunctions.IsSavePasswordChecked();

            // Each round shows the dialog and tries the entered account. It then either returns,
            // or moves to the next round on CDtLibraryConnectionException. With RETRY_COUNT 3, two
            // wrong passwords lead to a second and a third round, and a third failure leaves the
            // loop and throws.
            for (int i = 0; i < RETRY_COUNT; i++) {
                ShowAuthDialogDelegate showAuthDialog = new ShowAuthDialogDelegate(this.internalShowAuthDialog);
                // Only the first round uses the caller's mode; later rounds add
                // FORCE_EMPTY_DIALOG. The dialog runs through CDtDialogPresenter.ShowDialog, on
                // the owner window's dispatcher when the owner is a WPF Window.
                var modeFlag = (i > 0) ? i_dialogMode | DtAuthDialogOpenMode.FORCE_EMPTY_DIALOG : i_dialogMode;
                // 認証画面がキャンセルされた場合はショーダイアログ内で処理を抜ける
                AuthDialogReturns ret = (AuthDialogReturns)CDtDialogPresenter.ShowDialog(showAuthDialog, this.m_ownerWindow, new Object[] {   this.CabinetPath,
                                                                                                                      upDatedAccount,
                                                                                                                      this.m_ownerWindow,
                                                                                                                      modeFlag,
                                                                                                                      isSavePasswordChecked});
                                                 
                s_logger.LogComment(OPERATION_COMMENTLOG_LEVEL, "password dialog result = [{0}]", ret.DialogResult);
                if (!ret.DialogResult) {
                    // ダイアログ自体がキャンセルされていたら処理を抜ける
                    return false;
                }

                // The entered account replaces the one shown, so the next round's dialog receives
                // the last input.
                upDatedAccount = ret.InputAccount;
                try{ 
                    // 入力された認証情報で接続する
                    this.connectBy(upDatedAccount);
                } catch (CDtDuplicatedConnectionException e) {
                    // On a duplicate session the user decides. Yes stores the entered account when
                    // the save option was chosen and then takes over the session; No or an
                    // unexpected result returns false without retrying.
                    s_logger.LogErrorException(e);
                    CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData("MG_THR_0018", new object[] { e.ConnectingNode });
                    CDtMessageBoxResultData messageBoxResultData = this.m_presenter.ShowMessage(messageData, this.m_ownerWindow) as CDtMessageBoxResultData;
                    if (messageBoxResultData != null) {
                        if (messageBoxResultData.MessageResult.Equals(DtMessageResult.Yes)) {
                            if (ret.SavesInput) {
                                this.saveAccount(upDatedAccount);
                            }

                            this.sessionChangeConnect();
                            return true;
                        }
                    }
                    return false;
                // ライブラリー接続に失敗
                } catch (CDtLibraryConnectionException e) {
                    // ダイアログを閉じずにエラーメッセージも表示せず、そのまま再試行を行う
                    s_logger.LogErrorException(e);
                    // 接続に失敗したとき、ループを継続させる
                    continue;
                } catch (CDtDMSException e) {
                    // convertToException throws on every path, so a DMS failure ends the loop
                    // without saving the account.
                    string message = "Could not connect at connectWithDialog.";
                    this.convertToException(e, message, this.m_presenter);
                } catch (System.Exception e) {
                    // Other failures show MG_FLV_0019 and are rethrown, ending the loop.
                    CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0019", new object[] { getMessagePrefix() + "030" });
                    this.m_presenter.ShowMessage(messageData, this.m_ownerWindow);

                    s_logger.LogErrorException(e);
                    throw;
                }

                // The account is saved to the user-specific cache only after a successful connect,
                // and only when the dialog's save option was chosen.
                if (ret.SavesInput) {
                    this.saveAccount(upDatedAccount);
                }

                return true;
            }

            // Reached only after RETRY_COUNT library connection failures in a row.
            CDtMessageData message3 = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0006", new object[] { getMessagePrefix() + "070" });
            this.m_presenter.ShowMessage(message3, this.m_ownerWindow);

            throw new CDtLibraryConnectionException("try count is over.");
        }

        /// <summary>
        /// 認証ダイアログ中結果を返すためのクラス
        /// </summary>
        protected struct AuthDialogReturns {
            /// <summary>
            /// Carries the dialog outcome, the entered account and the save choice back through the
            /// delegate as a single value.
            /// </summary>
            private bool m_dialogResult;
            private IDtAccount m_inputAccount;
            private bool m_savesInput;

            /// <summary>
            /// 認証ダイアログの結果
            /// </summary>
            public bool DialogResult {
                get { return m_dialogResult; }
                set { m_dialogResult = value; }
            }
            /// <summary>
            /// 認証ダイアログで入力された情報
            /// </summary>
            public IDtAccount InputAccount {
                get { return m_inputAccount; }
                set { m_inputAccount = value; }
            }
            /// <summary>
            /// 認証ダイアログで入力情報を保存したか
            /// </summary>
            public bool SavesInput {
                get { return m_savesInput; }
                set { m_savesInput = value; }
            }
            /// <summary>
            /// 認証ダイアログ中結果を返すため=演算子
            /// </summary>
            public static bool operator ==(AuthDialogReturns obj1, AuthDialogReturns obj2) {
                // Equality goes through Equals, which for this struct falls back to
                // ValueType.Equals and compares all three fields; the account field is compared
                // with its own Equals.
                return obj1.Equals(obj2);
            }
            /// <summary>
            /// 認証ダイアログ中結果を返すため!=演算子
            /// </summary>
            public static bool operator !=(AuthDialogReturns obj1, AuthDialogReturns obj2) {
                return !obj1.Equals(obj2);
            }
            /// <summary>
            /// 認証ダイアログ中結果を返すためのEquals
            /// </summary>
            public override bool Equals(object obj) {
                // Any object that is not a boxed AuthDialogReturns is unequal, including null.
                if (!(obj is AuthDialogReturns)) {
                    return false;
                }
                return base.Equals(obj);
            }
            /// <summary>
            /// 認証ダイアログ中結果を返すためのGetHashCode
            /// </summary>
            public override int GetHashCode() {
                // Uses ValueType.GetHashCode, matching the ValueType-based Equals.
                return base.GetHashCode();
            }
        }

        /// <summary>
        /// 認証ダイアログを表示するメソッドを委譲する
        /// </summary>
        protected delegate AuthDialogReturns ShowAuthDialogDelegate(string i_cabinetId, IDtAccount i_cache, object i_owner, DtAuthDialogOpenMode i_dialogMode, bool i_isSavePasswordChecked);

        /// <summary>
        /// 認証ダイアログの表示
        /// </summary>
        /// <param name="i_cabinetId">CabinetId</param>
        /// <param name="i_cache">認証パラメータキャッシュ</param>
        /// <param name="i_owner">セカンドウインドウの場合オーナーウインドウオーナとなるオーナーウインドウ</param>
        /// <returns>真：接続成功、偽：接続失敗/取消</returns>
        protected virtual AuthDialogReturns internalShowAuthDialog(string i_cabinetId, IDtAccount i_cache, object i_owner, DtAuthDialogOpenMode i_dialogMode, bool i_isSavePasswordChecked) {
            // Virtual, so a derived connector can supply the dialog outcome without showing UI;
            // connectWithDialog always calls it through ShowAuthDialogDelegate.
            CDtAccountAuthDialog dialog = null;

            // A new dialog is built on each call, so nothing carries over between rounds except
            // the account passed as i_cache.
            dialog = new CDtAccountAuthDialog(i_dialogMode, i_isSavePasswordChecked);

            bool ret = dialog.ShowAuthDialog(i_cabinetId, i_cache, i_owner);
            // The entered account and the save choice are read after the dialog closes, whether or
            // not it was cancelled.
            return new AuthDialogReturns() { DialogResult = ret, InputAccount = dialog.GetInputAccount(), SavesInput = dialog.SavesInput };
        }

        /// <summary>
        /// 認証情報を元に、SDK側を用いてTherefore™ライブラリに対して接続を行う。
        /// </summary>
        /// <param name="account">認証情報</param>
        private void connectBy(IDtAccount account) {
            this.checkProtocolHandler();

            // The auth object is set before Connect because the handler authenticates with
            // whatever AuthObject holds; Connected becomes true only if Connect returns without
            // throwing.
            this.CastedProtocolHandler.AuthObject = this.createAuthObject(account);
            this.CastedProtocolHandler.Connect();
            this.Connected = true;
        }

        private object createAuthObject(IDtAccount account) {
            // Keyed by the current cabinet path, which is re-read from the handler on this access.
            return CDtPasswordStore.GetCredential(this.CabinetPath, account);
        }

        /// <summary>
        /// Therefore™リポジトリに接続する
        /// </summary>
        public void sessionChangeConnect() {
            // Takes over a session held by another node. DMS failures are converted and thrown,
            // and other failures show MG_FLV_0019 and are rethrown, so Connected is set only when
            // the handler call succeeds.
            try {
                this.CastedProtocolHandler.SessionChangeConnect();
                this.Connected = true;
            } catch (CDtDMSException e) {
                string message = "Could not connect at sessionChangeConnect.";
                this.convertToException(e, message, this.m_presenter);
            } catch (System.Exception e) {
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0019", new object[] { getMessagePrefix() + "030" });
                this.m_presenter.ShowMessage(messageData, this.m_ownerWindow);

                s_logger.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// ダイアログを表示して認証を行う
        /// </summary>
        /// <returns>Trueの場合正常終了</returns>
        private bool connectWithThereforeDialog()
        {
            if (this.Connected)
            {
                // 接続済みなら抜ける
                return true;
            }

            bool returnValue = false;

            try
            {
                this.checkProtocolHandler();

                // Calls the handler's Connect with whatever AuthObject it already holds; this
                // method sets none.
                this.CastedProtocolHandler.Connect();
                this.Connected = true;

                returnValue = true;
            }
            catch (CDtOperationCanceledException e)
            {
                // A cancelled handler dialog becomes CDtLibraryConnectionException, so callers see
                // cancellation as a failed connection.
                throw new CDtLibraryConnectionException("Cancel at ThereforeDialog.", e); 
            }
            catch (CDtDMSException e)
            {
                string message = "Could not connect at ThereforeDialog.";
                this.convertToException(e, message, m_presenter);

                string iMessage = getRetrunCodeMessage(e);
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0019", new object[] { iMessage });
                this.m_presenter.ShowMessage(messageData, this.m_ownerWindow);

                s_logger.LogErrorException(e);
                throw new CDtLibraryConnectionException(message, e);
            }
            catch (System.Exception e)
            {
                // Other failures show MG_FLV_0019 and are logged but not rethrown, so the method
                // returns false and Connected stays unchanged.
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0019", new object[] { getMessagePrefix() + "030" });
                this.m_presenter.ShowMessage(messageData, this.m_ownerWindow);

                s_logger.LogErrorException(e);
            }

            return returnValue;
        }

        private void checkProtocolHandler() {
            // Fails both for a null ProtocolHandler and for one that does not implement
            // IDtProtocolHandler.
            if (this.CastedProtocolHandler == null) {
                throw CDtArgumentException.NewInstance("ProtocolHandler Property is null or set invalid Value.");
            }
        }

        private void saveAccount(IDtAccount account) {
            if (account == null) {
                return;
            }

            // Password store failures are logged and swallowed, so a successful connection is not
            // undone when the account cannot be stored.
            try {
                this.m_connectionInfoAccessor.AddCache(this.CabinetPath, ShortTokenName, account);
            } catch (CDtPasswordDBException e) {
                // ユーザー情報が保存出来ない程度の失敗では例外処理を行います。
                s_logger.LogErrorException(e);
            }
        }

        // DTCMW-2668 サンプルアプリケーション（2013/11/26）差分対応 --- BEGIN
        // 共有アカウントのキャッシュ情報削除メソッド
        private void removeSharedAccountCache() {
            // Store failures are only logged; Disconnect and reconnect carry on regardless.
            try {
                this.m_sharedConnectionInfoAccessor.RemoveCache(this.CabinetPath, ShortTokenName);
            } catch (CDtPasswordDBException e) {
                s_logger.LogErrorException(e);
            }
        }

        /// <summary>
        /// Copies the NetworkCredential's user name, password and domain into an account bound to
        /// the current cabinet path, so connectBy can replay it from the shared cache.
        /// </summary>
        private void saveSharedAccount(System.Net.NetworkCredential i_networkCredential) {
            if (i_networkCredential != null) {
                CDtCabinetAccount account = new CDtCabinetAccount();
                account.CabinetId = this.CabinetPath;
                account.UserName = i_networkCredential.UserName;
                account.Password = i_networkCredential.Password;
                account.Domain = i_networkCredential.Domain;

                this.saveSharedAccount(account);
            }
        }

        private void saveSharedAccount(IDtAccount i_account) {
            // DTCMW-2668 サンプルアプリケーション（2013/11/26）対比差分対応 --- BEGIN
            if (i_account != null) {
                try {
                    // Stored under the same cabinet path and token that the readers use; store
                    // failures are logged without showing a message.
                    this.m_sharedConnectionInfoAccessor.AddCache(this.CabinetPath, ShortTokenName, i_account);
                } catch (CDtPasswordDBException e) {
                    // メッセージは表示しない。例外はのみ通知。
                    s_logger.LogErrorException(e);
                }
            }
            // DTCMW-2668 サンプルアプリケーション（2013/11/26）対比差分対応 --- END
        }
        // DTCMW-2668 サンプルアプリケーション（2013/11/26）差分対応 --- END

        private IDtAccount getAccountCache() {
            IDtAccount account = null;
            try {
                // Password store failures are logged and reported as null, so callers treat an
                // unreadable entry like a missing one.
                account = this.m_connectionInfoAccessor.GetCache(this.CabinetPath, ShortTokenName);
            } catch (CDtPasswordDBException e) {
                s_logger.LogErrorException(e);
            }

            return account;
        }

        // DTCMW-2668 サンプルアプリケーション（2013/11/26）差分対応 --- BEGIN
        // 共有アカウントのアカウント取得メソッド
        private IDtAccount getSharedAccountCache() {
            IDtAccount account = null;
            try {
                // Same null-on-failure rule as the user-specific cache, applied to the shared
                // store.
                account = this.m_sharedConnectionInfoAccessor.GetCache(this.CabinetPath, ShortTokenName);
            } catch (CDtPasswordDBException e) {
                s_logger.LogErrorException(e);
            }

            return account;
        }
        // DTCMW-2668 サンプルアプリケーション（2013/11/26）差分対応 --- END

        /// <summary>
        /// アカウントのキャッシュを削除する
        /// </summary>
        private void removeAccountCache() {
            try {
                this.m_connectionInfoAccessor.RemoveCache(this.CabinetPath, ShortTokenName);
            } catch (CDtPasswordDBException e) {
                s_logger.LogErrorException(e);
            }
        }

        /// <summary>
        /// DMS例外をライブラリ接続例外に変換し、メッセージを表示する
        /// </summary>
        /// <param name="ex">CDtDMSException(DMS独自例外)</param>
        /// <param name="i_message">メッセージ</param>
        private void convertToException(CDtDMSException ex, string i_message, CDtDialogPresenter i_presenter) {
            // Guard for a null exception or message: shows the generic MG_FLV_0019 through the
            // normal presenter rather than i_presenter, then throws.
            if (ex == null || i_message == null) {
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0019", new object[] { getMessagePrefix() + "030" });
                this.m_presenter.ShowMessage(messageData, this.m_ownerWindow);

                throw new CDtLibraryConnectionException("CDtDMSException is illegal.");
            }

            // Each known exception type maps to its own message ID, and the first type test that
            // matches wins. The message, shown through i_presenter, carries the return-code text,
            // and the original exception is wrapped in CDtLibraryConnectionException. Every path
            // ends in a throw, so callers never get control back normally.
            CDtUnauthorizedAccessException accessException;
            accessException = ex as CDtUnauthorizedAccessException;
            if (accessException != null) {
                string iMessage = getRetrunCodeMessage(accessException);
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData("MG_THR_0001", new object[] { iMessage });
                i_presenter.ShowMessage(messageData, this.m_ownerWindow);

                s_logger.LogErrorException(accessException);
                throw new CDtLibraryConnectionException(i_message, accessException);
            }

            CDtThereforeClientNotInstalledException installedException;
            installedException = ex as CDtThereforeClientNotInstalledException;
            if (installedException != null) {
                string iMessage = getRetrunCodeMessage(installedException);
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData("MG_THR_0011", new object[] { iMessage });
                i_presenter.ShowMessage(messageData, this.m_ownerWindow);

                s_logger.LogErrorException(installedException);
                throw new CDtLibraryConnectionException(i_message, installedException);
            }

            CDtThereforeInvalidVersionException thereforeVersionException;
            thereforeVersionException = ex as CDtThereforeInvalidVersionException;
            if (thereforeVersionException != null) {
                string iMessage = getRetrunCodeMessage(thereforeVersionException);
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData("MG_THR_0012", new object[] { iMessage });
                i_presenter.ShowMessage(messageData, this.m_ownerWindow);

                s_logger.LogErrorException(thereforeVersionException);
                throw new CDtLibraryConnectionException(i_message, thereforeVersionException);
            }

            CDtThereforeInvalidClientVersionException clientVersionException;
            clientVersionException = ex as CDtThereforeInvalidClientVersionException;
            if (clientVersionException != null) {
                string iMessage = getRetrunCodeMessage(clientVersionException);
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData("MG_THR_0013", new object[] { iMessage });
                i_presenter.ShowMessage(messageData, this.m_ownerWindow);

                s_logger.LogErrorException(clientVersionException);
                throw new CDtLibraryConnectionException(i_message, clientVersionException);
            }

            CDtThereforeInvalidServerVersionException serverVersionException;
            serverVersionException = ex as CDtThereforeInvalidServerVersionException;
            if (serverVersionException != null) {
                string iMessage = getRetrunCodeMessage(serverVersionException);
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData("MG_THR_0014", new object[] { iMessage });
                i_presenter.ShowMessage(messageData, this.m_ownerWindow);

                s_logger.LogErrorException(serverVersionException);
                throw new CDtLibraryConnectionException(i_message, serverVersionException);
            }

            CDtMustChangePasswordException mustChangePasswordException;
            mustChangePasswordException = ex as CDtMustChangePasswordException;
            if (mustChangePasswordException != null) {
                string iMessage = getRetrunCodeMessage(mustChangePasswordException);
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData("MG_THR_0015", new object[] { iMessage });
                i_presenter.ShowMessage(messageData, this.m_ownerWindow);

                s_logger.LogErrorException(mustChangePasswordException);
                throw new CDtLibraryConnectionException(i_message, mustChangePasswordException);
            }

            CDtAccountLockedException accountLockedException;
            accountLockedException = ex as CDtAccountLockedException;
            if (accountLockedException != null) {
                string iMessage = getRetrunCodeMessage(accountLockedException);
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData("MG_THR_0016", new object[] { iMessage });
                i_presenter.ShowMessage(messageData, this.m_ownerWindow);

                s_logger.LogErrorException(accountLockedException);
                throw new CDtLibraryConnectionException(i_message, accountLockedException);
            }

            CDtInvalidLicenseException invalidLicenseException;
            invalidLicenseException = ex as CDtInvalidLicenseException;
            if (invalidLicenseException != null) {
                string iMessage = getRetrunCodeMessage(invalidLicenseException);
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData("MG_THR_0017", new object[] { iMessage });
                i_presenter.ShowMessage(messageData, this.m_ownerWindow);

                s_logger.LogErrorException(invalidLicenseException);
                throw new CDtLibraryConnectionException(i_message, invalidLicenseException);
            }

            CDtNotSupportedLibraryException notSupportedLibraryException;
            notSupportedLibraryException = ex as CDtNotSupportedLibraryException;
            if (notSupportedLibraryException != null) {
                string iMessage = getRetrunCodeMessage(notSupportedLibraryException);
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData("MG_THR_0019", new object[] { iMessage });
                i_presenter.ShowMessage(messageData, this.m_ownerWindow);

                s_logger.LogErrorException(notSupportedLibraryException);
                throw new CDtLibraryConnectionException(i_message, notSupportedLibraryException);
            }

            CDtInvalidPathException invalidPathException;
            invalidPathException = ex as CDtInvalidPathException;
            if (invalidPathException != null) {
                string iMessage = getRetrunCodeMessage(invalidPathException);
                // MG_THR_0020 takes the offending path string as its first argument, ahead of the
                // return-code text.
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData("MG_THR_0020", new object[] { invalidPathException.InvalidString, iMessage });
                i_presenter.ShowMessage(messageData, this.m_ownerWindow);

                s_logger.LogErrorException(invalidPathException);
                throw new CDtLibraryConnectionException(i_message, invalidPathException);
            }

            CDtDMSNotFoundException dmsNotFoundException;
            dmsNotFoundException = ex as CDtDMSNotFoundException;
            if (dmsNotFoundException != null) {
                string iMessage = getRetrunCodeMessage(dmsNotFoundException);
                CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0040", new object[] { iMessage });
                i_presenter.ShowMessage(messageData, this.m_ownerWindow);

                s_logger.LogErrorException(dmsNotFoundException);
                throw new CDtLibraryConnectionException(i_message, dmsNotFoundException);
            }
 
            //other
            string iMessageOhter = getRetrunCodeMessage(ex);
            // Any other DMS exception falls back to MG_FLV_0019 with its return-code text.
            CDtMessageData messageOther = CDtLibraryUIWrapper.GetMessageData("MG_FLV_0019", new object[] { iMessageOhter });
            i_presenter.ShowMessage(messageOther, this.m_ownerWindow);

            s_logger.LogErrorException(ex);
            throw new CDtLibraryConnectionException(i_message, ex);
        }
  
        /// <summary>
        /// Message接頭語Get
        /// </summary>
        /// <returns>Message内のAPI識別子とモジュールIDから生成</returns>
        protected static string getMessagePrefix() {
            // Walks the stack from the outermost frame inward and uses the first method that
            // carries exactly one CDtApiIdAttribute, so the outermost tagged API entry point on
            // the stack names the message. For example, if Connect(object, bool) is that frame and
            // its attribute yields ModuleId DMT and ApiNumber 061, the prefix is EDMT061, and
            // callers append 030 or 070.
            string prefix = "E";

            // 念のため、StackTraceからメソッド情報を取得する
            StackTrace st = new StackTrace(false);
            StackFrame[] sfs = st.GetFrames();
            CDtApiIdAttribute message = null;
            if (sfs != null) {
                for (int i = sfs.Length - 1; i >= 0; i--) {
                    object[] attrs = sfs[i].GetMethod().GetCustomAttributes(typeof(CDtApiIdAttribute), false);
                    if (attrs != null && attrs.Length == 1) {
                        message = attrs[0] as CDtApiIdAttribute;
                        if (message != null) {
                            return prefix + message.ModuleId + message.ApiNumber;
                        }
                    }
                }
            }

            // Fallback used when no tagged frame is found or the frames are unavailable.
            return prefix + "DMT060";
        }

        /// <summary>
        /// 返却値対応文字列Get
        /// </summary>
        /// <param name="i_exception">CIwException</param>
        /// <returns>モジュールIDと返却値連結文字</returns>
        private static string getRetrunCodeMessage(CIwException i_exception) {

            // A null exception yields an empty string. Otherwise the return code is zero-padded to
            // six digits: module ID M with return code 42 gives EM000042.
            string returnCodeStr = string.Empty;

            if (i_exception != null) {
                // 返却値は6桁固定
                returnCodeStr = String.Format(CultureInfo.CurrentCulture, "E{0}{1:D6}", i_exception._ModuleId, i_exception._ReturnCode);
            }

            return returnCodeStr;
        }

        /// <summary>
        /// Cabinet一括取得
        /// </summary>
        private void syncCabinetPath() {
            // Without a usable handler the path is reset to null, so any cache call made at that
            // point uses a null cabinet key.
            if (this.CastedProtocolHandler == null) {
                this.m_cabinetPath = null;

                return;
            }

            this.m_cabinetPath = this.CastedProtocolHandler.CabinetPath;
        }
        #endregion
    }
}
