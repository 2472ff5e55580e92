using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Credential;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS.Credential
{
	/// <summary>
	/// ConCredential
	/// </summary>
	public class CDtConnectorCredential : IDtConnectionManagerDMS
	{
		#region define constant
		internal const uint OPERATION_COMMENTLOG_LEVEL = 0x20;
		internal const uint NORMAL_COMMENTLOG_LEVEL = 0x02;
		/// <summary>
		/// The number of counted login failures allowed before connectWithDialog gives up.
		/// </summary>
		private const int RETRY_COUNT = 3;
		#endregion

		#region field
		private string m_tokenShortName;
		private IDtDBAccess m_connectionInfoAccessor;
		private IDtDBAccess m_sharedConnectionInfoAccessor;
		private CDtDialogPresenter m_presenter;
		private object m_ownerWindow;
		private System.Type m_dmsExceptionType;
		#endregion

		#region variable for UT
		//constructor for Unit test
		public CDtConnectorCredential()
		{
			// Both stores are crypt adapters, local and shared. The glossary and message XML are
			// loaded here because every error path calls GetMessageData.
			m_presenter = new CDtDialogPresenter();
			m_connectionInfoAccessor = new CDtDBAccessCryptAdapter( DtDBType.ConnectionInfoDB );
			m_sharedConnectionInfoAccessor = new CDtDBAccessCryptAdapter( DtDBType.ConnectionCache );
			// This name is the key part shared by the local and shared caches for each cabinet
			// path.
			m_tokenShortName = "Credential";
			m_ownerWindow = null;
			m_dmsExceptionType = typeof(CDtDMSException);

			CDtLibraryUIWrapper.LoadGlossary();
			CDtLibraryUIWrapper.LoadMessageXml();
		}
		#endregion

		internal static CIwLogger s_logger = CIwLogManager.GetLogger("ConCredential");

		#region property

		#region IDtConnectionManagerDMS
		public bool Connected
		{
			get;
			set;
		}

		public bool CanConnect
		{
			get
			{
				// connection manager always can Connect.
				return true;
			}
			set
			{
				// do nothing
			}
		}

		public bool CanDisconnect
		{
			get
			{
				// Disconnecting is offered only while connected. The setters here and on
				// CanConnect ignore the value.
				return Connected;
			}
			set
			{
				// do nothing
			}
		}

		public object ProtocolHandler
		{
			get;
			set;
		}

		private string m_cabinetPath;

		internal string CabinetPath
		{
			get
			{
				
				// The path is reread from the handler on every access and is null while no
				// IDtProtocolHandler is set. Every cache read and write is keyed by it.
				syncCabinetPath();
				return m_cabinetPath;
			}
		}
		
		/// <summary>
		/// IDtprotocoolHandlerにキャストしたProtocolHander Property
		/// </summary>
		private IDtProtocolHandler m_castedProtocolHandler;

		internal IDtProtocolHandler CastedProtocolHandler
		{
			// Once the cast succeeds, the result is kept. A later assignment to ProtocolHandler is
			// not seen by this property.
			get
			{
				// ProtocolHandler Propertyに値がはいっていたら
				if ( m_castedProtocolHandler == null )
				{
					// IDtProtocolHandlerのオブジェクトにキャストする
					m_castedProtocolHandler = ProtocolHandler as IDtProtocolHandler;
				}
				return m_castedProtocolHandler;
			}
		}

		#endregion
		#endregion

		#region function IDtConnectionManagerDMS

		/// <summary>
		/// Connect
		/// </summary>
		/// <param name="i_value"></param>
		/// <returns></returns>
		[CDtApiId( "DMN", "060" )]
		public bool Connect( object i_value )
		{
			try
			{
				// store show auth dialog owner window.
				m_ownerWindow = i_value;
				bool result = connectCore();
				if ( result )
				{
					// Only an AuthObject that is a NetworkCredential is copied into the shared
					// cache. Other auth object types are not saved, and an already-connected call
					// saves again.
					var netCredential = CastedProtocolHandler.AuthObject as NetworkCredential;
					if (netCredential != null)
					{
						saveSharedAccount(netCredential);
					}
				}
				return result;
			}
			finally
			{
				// clear window resource.
				m_ownerWindow = null;
			}
		}

		/// <summary>
		/// Connect
		/// </summary>
		/// <param name="i_value"></param>
		/// <param name="i_silent"></param>
		/// <returns></returns>
		[CDtApiId( "DMN", "061" )]
		public bool Connect( object i_value, bool i_silent )
		{
			try
			{
				// store show auth dialog owner window.
				m_ownerWindow = i_value;
				// ~DtSilentMode.None sets every flag bit that None leaves off, so the Silent and
				// SilentWithShareAccount checks in connectCore both match and no login dialog is
				// offered.
				DtSilentMode silent = i_silent ? ~DtSilentMode.None : DtSilentMode.None;
				bool result = connectCore( silent, DtAuthDialogOpenMode.None );
				if ( result )
				{
					var netCredential = CastedProtocolHandler.AuthObject as NetworkCredential;
					if (netCredential != null)
					{
						saveSharedAccount(netCredential);
					}
				}
				return result;
			}
			finally
			{
				// clear window resource.
				m_ownerWindow = null;
			}
		}

		/// <summary>
		/// ConnectAs
		/// </summary>
		/// <param name="i_value"></param>
		/// <returns></returns>
		[CDtApiId( "DMN", "062" )]
		public bool ConnectAs( object i_value )
		{
			try
			{
				// store show auth dialog owner window.
				m_ownerWindow = i_value;
				bool result = connectAsCore();
				if ( result )
				{
					var netCredential = CastedProtocolHandler.AuthObject as NetworkCredential;
					if (netCredential != null)
					{
						saveSharedAccount(netCredential);
					}
				}
				return result;
			}
			finally
			{
				// clear window resource.
				m_ownerWindow = null;
			}
		}

		/// <summary>
		/// TryConnect
		/// </summary>
		/// <param name="i_value"></param>
		/// <returns></returns>
		[CDtApiId( "DMN", "064" )]
		public bool TryConnect( object i_value )
		{
			try
			{
				// store show auth dialog owner window.
				m_ownerWindow = i_value;
				// TryConnect shows errors only, disables the save-password checkbox, and never
				// writes the shared cache.
				return connectCore( DtSilentMode.DisableInformationDialog, DtAuthDialogOpenMode.SAVE_CHECKBOX_DISABLE);
			}
			finally
			{
				// clear window resource.
				m_ownerWindow = null;
			}
		}

		/// <summary>
		/// connect core.
		/// </summary>
		/// <returns>connected result.</returns>
		private bool connectCore()
		{
			return connectCore( DtSilentMode.None, DtAuthDialogOpenMode.None );
		}

		/// <summary>
		/// connect core.
		/// </summary>
		/// <param name="i_silentMode">silent mode.</param>
		/// <param name="i_dialogMode">dialog mode.</param>
		/// <returns>connected result.</returns>
		private bool connectCore( DtSilentMode i_silentMode, DtAuthDialogOpenMode i_dialogMode )
		{
			// if process is already connected, process is end.
			if ( Connected )
			{
				// An existing connection returns true at once. Neither the account caches nor the
				// cabinet capability are checked again.
				return true;
			}

			// set auth dialog presenter.
			CDtDialogPresenter presenter = m_presenter;
			// With SilentWithShareAccount, messages in this method go through a
			// CDtSilentDialogPresenter instead of m_presenter. connectWithDialog still always uses
			// m_presenter.
			if ( ( i_silentMode & DtSilentMode.DisableErrorDialog )
				 == DtSilentMode.DisableErrorDialog )
			{
				presenter = new CDtSilentDialogPresenter();
			}

			// get account from local db.
			IDtAccount cache = getAccountCache();

			bool result = false;
			try
			{
				// The shared account is tried first. Only when it is absent or its connection
				// fails with a web or library connection error is the local cache used, and that
				// cache may be null.
				result = canConnectBySharedAccount();
				if ( !result )
				{
					connectBy( cache );
					// result becomes true only if connectBy returned without throwing.
					result = true;
				}
			}
			catch ( System.Net.WebException webException )
			{
				s_logger.LogErrorException( webException );
				// The WebExceptionStatus value becomes two upper-case hex digits. For example,
				// Timeout (14) gives "_0E", and a call through Connect(object) with no other
				// tagged frame yields a code like "EDMN060010_0E".
				string messagePath = String.Format(
					CultureInfo.InvariantCulture, "_{0:X2}", (int)webException.Status );
				CDtMessageData messageInfo = CDtLibraryUIWrapper.GetMessageData( "MG_FLV_0074", new object[]
				{
					getMessagePrefix() + "010" + messagePath
				} );
				presenter.ShowMessage( messageInfo, m_ownerWindow );
				throw;
			}
			catch ( CDtLibraryConnectionException exception )
			{
				// セキュリティエラー（ＬＤＡＰエラー認証エラーなどの場合はここにくる。）
				CDtDMSNotFoundException notFoundException = exception.InnerException as CDtDMSNotFoundException;
				if ( notFoundException != null)
				{
					s_logger.LogErrorException( notFoundException );

					// A not-found error caused by a WebException is shown as MG_FLV_0075 and
					// rethrown. Otherwise the message is shown and control falls through to the
					// login dialog.
					if ( !( notFoundException.InnerException is WebException) )
					{
						string retCode = GetRetrunCodeMessage( notFoundException );
						CDtMessageData messageInfo = CDtLibraryUIWrapper.GetMessageData( "MG_FLV_0157", new object[]
						{
							retCode
						} );
						presenter.ShowMessage( messageInfo, m_ownerWindow );
					}
					else
					{
						string retCode = GetRetrunCodeMessage( notFoundException );
						CDtMessageData messageInfo = CDtLibraryUIWrapper.GetMessageData( "MG_FLV_0075", new object[]
						{
							retCode
						} );
						presenter.ShowMessage( messageInfo, m_ownerWindow );
						throw;
					}
				}

				CDtUnauthorizedAccessException unauthorizedException
					= exception.InnerException as CDtUnauthorizedAccessException;
				// Unauthorized errors show a message but do not rethrow, so the login dialog is
				// offered next.
				if (unauthorizedException != null)
				{
					String retCode = GetRetrunCodeMessage( unauthorizedException );
					CDtMessageData messageInfo = CDtLibraryUIWrapper.GetMessageData( "MG_FLV_0157", new object[]
					{
						retCode
					} );
					presenter.ShowMessage( messageInfo, m_ownerWindow );
					s_logger.LogErrorException( unauthorizedException );
				}

				// 認証用引数不正エラー
				CDtItemNotFoundException itemNotFoundException = exception.InnerException as CDtItemNotFoundException;
				if ( itemNotFoundException != null)
				{
					String retCode = GetRetrunCodeMessage( itemNotFoundException );
					CDtMessageData messageInfo = CDtLibraryUIWrapper.GetMessageData( "MG_FLV_0041", new object[]
					{
						retCode
					} );
					presenter.ShowMessage( messageInfo, m_ownerWindow );
					s_logger.LogErrorException( itemNotFoundException );
					throw;
				}

				// SSL通信エラー
				IOException ioException = exception.InnerException as IOException;
				if ( ioException != null)
				{
					CDtMessageData messageInfo = CDtLibraryUIWrapper.GetMessageData( "MG_FLV_0045", new object[]
					{
						getMessagePrefix() + "020"
					} );
					presenter.ShowMessage( messageInfo, m_ownerWindow );
					s_logger.LogErrorException( ioException );
					throw;
				}

				// GW_CLTから返された DTL ライブラリ引数不正（戻り値：5005）
				CDtAccessDeniedException accessDeniedException = exception.InnerException as CDtAccessDeniedException;
				if ( accessDeniedException != null)
				{
					String retCode = GetRetrunCodeMessage( accessDeniedException );
					CDtMessageData messageInfo = CDtLibraryUIWrapper.GetMessageData( "MG_FLV_0019", new object[]
					{
						retCode
					} );

					presenter.ShowMessage( messageInfo, m_ownerWindow );
					s_logger.LogErrorException( accessDeniedException );
					throw;
				}

				// 無効な認証キー
				CDtInvalidLicenseException invalidLicenseException = exception.InnerException as CDtInvalidLicenseException;
				if ( invalidLicenseException != null)
				{
					// Each licence error type maps to its own message id and suffix 020–026.
					// ExpirationDate and None share MG_FLV_0061, and any unlisted type falls back
					// to MG_FLV_0057 with suffix 026.
					string messageId = null;
					string returnCodeMessage = null;
					
					if ( DtInvalidLicenseErrorType.NotInstall.Equals(invalidLicenseException.ErrorType) )
					{
						messageId = "MG_FLV_0057";
						returnCodeMessage = getMessagePrefix() + "020";
					}
					else if ( DtInvalidLicenseErrorType.InvalidLicenseAtDMS.Equals(invalidLicenseException.ErrorType) )
					{
						messageId = "MG_FLV_0058";
						returnCodeMessage = getMessagePrefix() + "021";
					}
					else if ( DtInvalidLicenseErrorType.UnknownVersion.Equals(invalidLicenseException.ErrorType) )
					{
						messageId = "MG_FLV_0059";
						returnCodeMessage = getMessagePrefix() + "022";
					}
					else if ( DtInvalidLicenseErrorType.DistinctLanguage.Equals(invalidLicenseException.ErrorType) )
					{
						messageId = "MG_FLV_0060";
						returnCodeMessage = getMessagePrefix() + "023";
					}
					else if ( DtInvalidLicenseErrorType.ExpirationDate.Equals(invalidLicenseException.ErrorType) )
					{
						messageId = "MG_FLV_0061";
						returnCodeMessage = getMessagePrefix() + "024";
					}
					else if ( DtInvalidLicenseErrorType.None.Equals(invalidLicenseException.ErrorType) )
					{
						messageId = "MG_FLV_0061";
						returnCodeMessage = getMessagePrefix() + "025";
					}
					else
					{
						messageId = "MG_FLV_0057";
						returnCodeMessage = getMessagePrefix() + "026";
					}
					
					// Argument order for the licence messages is product version, language,
					// comment, then the return code.
					CDtMessageData messageInfo = CDtLibraryUIWrapper.GetMessageData( messageId, new object[]
					{
						invalidLicenseException.DMSProductVersion,
						invalidLicenseException.DMSLanguage,
						invalidLicenseException.DMSComment,
						returnCodeMessage
					} );
					
					presenter.ShowMessage( messageInfo, m_ownerWindow );
					s_logger.LogErrorException( invalidLicenseException );
					// An expired licence does not rethrow. It falls through to the login dialog
					// below, or to the rethrow when silent. Every other licence error type
					// rethrows here.
					if (!DtInvalidLicenseErrorType.ExpirationDate.Equals(invalidLicenseException.ErrorType))
					{
						throw;
					}
					// 認証画面を再表示
				}
				// UTメソッドによるテストを実施した場合ここの先に分岐せずにifに入らない（2013/02/14）ので、追加。
				else if ( ( exception.InnerException != null ? exception.InnerException.GetType().FullName : String.Empty )
						  .Equals( m_dmsExceptionType.FullName, StringComparison.OrdinalIgnoreCase ) )
				{
					// Virtual Directory がアクセスキー指定でアクセスされていない場合はここに来る。
					CDtDMSException otherException = exception.InnerException as CDtDMSException;
					// Only an inner exception whose full type name equals CDtDMSException's,
					// ignoring case, reaches here. Subtypes not handled above get no message and
					// go straight to the dialog step.
					String retCode = GetRetrunCodeMessage( otherException );
					CDtMessageData messageInfo = CDtLibraryUIWrapper.GetMessageData( "MG_FLV_0019", new object[]
					{
						retCode
					} );

					presenter.ShowMessage( messageInfo, m_ownerWindow );
					s_logger.LogErrorException( otherException );
				}

				// auth dialog show.
				if ( ( i_silentMode & DtSilentMode.DisablePasswordDialog ) != DtSilentMode.DisablePasswordDialog )
				{
					// A login dialog is offered only when the Silent bit is clear. In silent mode
					// the original connection error propagates instead.
					result = connectWithDialog( cache, i_dialogMode );
				}
				else
				{
					s_logger.LogErrorException( exception );
					throw;
				}
			}
			catch ( System.Exception exception )
			{
				// Exceptions thrown inside the catch blocks above, including any from
				// connectWithDialog, are not caught here by C# rules. This block only sees other
				// errors from the shared-account attempt or connectBy, and it always rethrows
				// after showing code 030.
				CDtMessageData messageInfo = CDtLibraryUIWrapper.GetMessageData( "MG_FLV_0019", new object[]
				{
					getMessagePrefix() + "030"
				} );
				presenter.ShowMessage( messageInfo, m_ownerWindow );
				s_logger.LogErrorException( exception );
				throw;
			}
			// The address check runs only after a successful connect. It can still throw after
			// Connected has been set to true; it then sets Connected back to false.
			if ( result )
			{
				checkCabinetCapability( i_silentMode );
			}
			return result;
		}

		/// <summary>
		/// connectAs core.
		/// </summary>
		/// <returns>connected result.</returns>
		private bool connectAsCore()
		{
			checkProtocolHandler();

			// keep AuthObject
			object tmpAuthInfo = CastedProtocolHandler.AuthObject;

			// get Authinfo from DB
			IDtAccount cache = getAccountCache();

			// you clicked [cancel] button or [X] button, AuthObject restored by tmpAuthInfo.
			bool result = false;
			try
			{
				result = connectWithDialog( cache );
			}
			catch ( System.Exception )
			{
				// Restore before rethrowing so a failed attempt does not leave the dialog's
				// credentials in the handler.
				CastedProtocolHandler.AuthObject = tmpAuthInfo;
				throw;
			}
			if ( !result )
			{
				CastedProtocolHandler.AuthObject = tmpAuthInfo;
			}
			else
			{
				checkCabinetCapability();
			}
			return result;
		}
		#region Disconnect
		/// <summary>
		///     連携切断メソッド
		/// </summary>
		/// <param name="i_reason">Disconnect Reason</param>
		/// <returns>切断の結果</returns>
		[CDtApiId( "DMN", "063" )]
		public bool Disconnect( int i_reason )
		{
			// 未接続状態(Connected=false) でも AccessTokenOpen の場合は処理を継続する
			if ( !Connected && ( i_reason != (int)DtDisconnectReason.AccessTokenOpen ) )
				{
					// When not connected, only AccessTokenOpen continues and clears the caches.
					// Every other reason is a no-op that reports success.
					return true;
				}

			checkProtocolHandler();

			// The handler is disconnected first. If this throws, Connected stays true and both
			// caches are kept.
			CastedProtocolHandler.Disconnect();

			IDtAccount cache = getAccountCache();

			// Cached accounts are removed only for UserDisconnect and AccessTokenOpen. Other
			// reasons keep them so that the next connectCore can reconnect without a dialog.
			if ( ( i_reason == (int)DtDisconnectReason.UserClosing )
				 || ( i_reason == (int)DtDisconnectReason.AccessTokenOpen ) )
			{
				if ( cache != null)
				{
					removeAccountCache();
				}
			}

			if ( ( i_reason == (int)DtDisconnectReason.UserClosing )
				 || ( i_reason == (int)DtDisconnectReason.AccessTokenOpen ) )
			{
				if ( getSharedAccountCache() != null)
				{
					removeSharedAccountCache();
				}
			}
			Connected = false;
			return true;
		}

		public string ConnectBack( object i_value )
		{
			// Always returns an empty string, whatever the value passed in.
			return string.Empty;
		}

		#region ADDIN_PLUGIN_VERSION
		private const string ADDIN_PLUGIN_VERSION = "3.0.4.0";
		/// <summary>
		/// Return Known Plugin version
		/// </summary>
		/// <returns></returns>
		public string GetPluginVersion()
		{
			return ADDIN_PLUGIN_VERSION;
		}

		#endregion

		#endregion
		#endregion

		#region Function

		#region for UT
		private void syncCabinetPath()
		{
			if (CastedProtocolHandler == null)
			{
				m_cabinetPath = null;
				return;
			}
			m_cabinetPath = CastedProtocolHandler.CabinetPath;
		}

		#endregion
		#endregion

		#region Function Private

		/// <summary>
		/// Connected is set only after the handler's Connect returns. A CDtDMSException is wrapped
		/// so that callers can dispatch on InnerException. Other exception types, such as
		/// WebException, pass through unwrapped.
		/// </summary>
		private void connectBy( IDtAccount account )
		{
			checkProtocolHandler();
			object authInfo = createAuthObject( account );
			CastedProtocolHandler.AuthObject = authInfo;
			try
			{
				CastedProtocolHandler.Connect();
				Connected = true;
			}
			catch ( CDtDMSException dms )
			{
				throw new CDtLibraryConnectionException( string.Empty, dms );
			}
		}

		/// <summary>
		///     共有キャビネットアカウントキャッシュから認証を行う。
		/// </summary>
		/// <returns>認証成功:true 認証失敗;false</returns>
		private bool canConnectBySharedAccount()
		{
			// Returns false when no shared account is cached. Web and library connection failures
			// are logged and also give false so the local account can be tried. Any other error is
			// rethrown.
			var result = false;
			IDtAccount sharedCache = getSharedAccountCache();
			if ( sharedCache != null)
			{
				try
				{
					connectBy( sharedCache );
					return true;
				}
				catch ( WebException webException )
				{
					s_logger.LogErrorException( webException );
				}
				catch ( CDtLibraryConnectionException exception )
				{
					s_logger.LogErrorException( exception );
				}
				catch ( System.Exception exception )
				{
					s_logger.LogErrorException( exception );
					throw;
				}
			}
			return result;
		}

		/// <summary>
		///     Protocol Handlerの検査を行う。
		/// </summary>
		protected virtual void checkProtocolHandler()
		{
			// Every path that touches the handler calls this first, so a missing or wrongly typed
			// handler fails with an argument exception.
			if ( CastedProtocolHandler == null)
			{
				throw CDtArgumentException.NewInstance( "ProtocolHandler Property is null or set invalid Value." );
			}
		}

		private object createAuthObject( IDtAccount account )
		{
			return CDtPasswordStore.GetCredential( CabinetPath, account );
		}

		private IDtAccount getAccountCache()
		{
			// Password store errors are logged and treated as no cached account.
			IDtAccount cache = null;
			try
			{
				cache = m_connectionInfoAccessor.GetCache( CabinetPath, m_tokenShortName );
			}
			catch ( CDtPasswordDBException exception )
			{
				s_logger.LogErrorException( exception );
			}
			return cache;
		}

		private IDtAccount getSharedAccountCache()
		{
			IDtAccount cache = null;
			try
			{
				cache = m_sharedConnectionInfoAccessor.GetCache( CabinetPath, m_tokenShortName );
			}
			catch ( CDtPasswordDBException exception )
			{
				s_logger.LogErrorException( exception );
			}
			return cache;
		}

		private void saveAccount( IDtAccount account )
		{
			if ( account == null )
			{
				return;
			}
			try
			{
				m_connectionInfoAccessor.AddCache( CabinetPath, m_tokenShortName, account );
			}
			catch ( CDtPasswordDBException exception )
			{
				s_logger.LogErrorException( exception );
			}
		}

		private void saveSharedAccount( IDtAccount account )
		{
			if ( account == null )
			{
				return;
			}
			try
			{
				m_sharedConnectionInfoAccessor.AddCache( CabinetPath, m_tokenShortName, account );
			}
			catch (CDtPasswordDBException exception)
			{
				s_logger.LogErrorException( exception );
			}
		}

		private void saveSharedAccount(NetworkCredential i_networkCredential)
		{
			if (i_networkCredential == null)
			{
				return;
			}
			// The saved record is keyed by the current CabinetPath and takes its user name,
			// password and domain from the credential.
			var account = new CDtCabinetAccount();
			account.CabinetId = CabinetPath;
			account.UserName = i_networkCredential.UserName;
			account.Password = i_networkCredential.Password;
			account.Domain = i_networkCredential.Domain;
			saveSharedAccount(account);
		}

		private void removeAccountCache()
		{
			// Removal failures in the password store are logged and not rethrown, so Disconnect
			// still completes.
			try
			{
				m_connectionInfoAccessor.RemoveCache( CabinetPath, m_tokenShortName );
			}
			catch ( CDtPasswordDBException exception )
			{
				s_logger.LogErrorException( exception );
			}
		}

		private void removeSharedAccountCache()
		{
			try
			{
				m_sharedConnectionInfoAccessor.RemoveCache( CabinetPath, m_tokenShortName );
			}
			catch ( CDtPasswordDBException exception )
			{
				s_logger.LogErrorException( exception );
			}
		}

		/// <summary>
		/// show auth dialog core.
		/// </summary>
		/// <param name="i_cabinetId">cabinet id for show of auth dialog.</param>
		/// <param name="i_cache">account for show default of auth dialog.</param>
		/// <param name="i_owner">owner for auth dialog.</param>
		/// <param name="i_mode">auth dialog show mode.</param>
		/// <param name="i_isSavePasswordChecked">whether is save password checked.</param>
		/// <returns>auth dialog return value</returns>
		protected virtual AuthDialogReturns internalShowAuthDialog(
			string i_cabinetId, IDtAccount i_cache, object i_owner,
			DtAuthDialogOpenMode i_mode, bool i_isSavePasswordChecked )
		{
			// This is virtual so a subclass can replace the dialog. It runs through
			// CDtDialogPresenter.ShowDialog with the owner window.
			CDtAccountAuthDialog authDialog = null;
			// show auth dialog.
			authDialog = new CDtAccountAuthDialog( i_mode, i_isSavePasswordChecked );
			bool result = authDialog.ShowAuthDialog( i_cabinetId, i_cache, i_owner );

			// return results creates from initialized variable values.
			return new AuthDialogReturns
			{
				DialogResult = result,
				InputAccount = authDialog.GetInputAccount(),
				SavesInput = authDialog.SavesInput
			};
		}

		/// <summary>
		/// ShowAuthDialogDelegate
		/// </summary>
		/// <param name="i_cabinetId">cabinet id for show of auth dialog.</param>
		/// <param name="i_cache">account for show default of auth dialog.</param>
		/// <param name="i_owner">owner for auth dialog.</param>
		/// <param name="i_mode">auth dialog show mode.</param>
		/// <param name="i_isSavePasswordChecked">whether is save password checked.</param>
		/// <returns>auth dialog return value</returns>
		protected delegate AuthDialogReturns ShowAuthDialogDelegate(
			string i_cabinetId, IDtAccount i_cache, object i_owner,
			DtAuthDialogOpenMode i_mode, bool i_isSavePasswordChecked);

		/// <summary>
		/// AuthDialogReturns
		/// shows internalShowAuthDialog results.
		/// </summary>
		protected struct AuthDialogReturns
		{
			private bool m_dialogResult;
			private IDtAccount m_inputAccount;
			private bool m_savesInput;

			/// <summary>
			/// 認証ダイアログの返却値
			/// </summary>
			public bool DialogResult
			{
				get
				{
					return m_dialogResult;
				}
				set
				{
					m_dialogResult = value;
				}
			}

			/// <summary>
			/// 認証ダイアログに入力されたアカウント
			/// </summary>
			public IDtAccount InputAccount
			{
				get
				{
					return m_inputAccount;
				}
				set
				{
					m_inputAccount = value;
				}
			}

			/// <summary>
			/// アカウントを暗号化ストレージに保存するかどうか
			/// </summary>
			public bool SavesInput
			{
				get
				{
					return m_savesInput;
				}
				set
				{
					m_savesInput = value;
				}
			}
			#region OBJECT
			/// <summary>
			/// Determines whether the specified Object is equal to the current Object.
			/// </summary>
			/// <param name="obj">The Object to compare with the current Object. </param>
			/// <returns>Flag which indicates whether the specified Object is equal to 
			/// the current Object.</returns>
			public override bool Equals( object obj )
			{
				// In the case where the object is not the AuthDialogReturns type
				if ( !( obj is AuthDialogReturns ) )
				{
					// return false
					return false;
				}

				// Execute the default equal
				return base.Equals( obj );
			}
			/// <summary>
			/// Compares it with two objects.
			/// </summary>
			/// <param name="obj1">For a comparison AuthDialogReturn structure 1.</param>
			/// <param name="obj2">For a comparison AuthDialogReturn structure 2.</param>
			/// <returns>Comparison results.</returns>
			public static bool operator ==( AuthDialogReturns obj1, AuthDialogReturns obj2 )
			{
				// Equality uses ValueType.Equals, which compares the dialog result, the account
				// reference and the save flag field by field.
				return obj1.Equals( obj2 );
			}

			/// <summary>
			/// Compares it with two objects.
			/// </summary>
			/// <param name="obj1">For a comparison AuthDialogReturn structure 1.</param>
			/// <param name="obj2">For a comparison AuthDialogReturn structure 2.</param>
			/// <returns>Comparison results.</returns>
			public static bool operator !=( AuthDialogReturns obj1, AuthDialogReturns obj2 )
			{
				return !obj1.Equals( obj2 );
			}

			/// <summary>
			/// Return the HashCode value for this instance.
			/// </summary>
			/// <returns>HashCode value.</returns>
			public override int GetHashCode()
			{
				// This must stay consistent with Equals. Both defer to ValueType.
				return base.GetHashCode();
			}
			#endregion
		}

		/// <summary>
		/// thoroughly show auth dialog.
		/// </summary>
		/// <param name="cacheAccount"></param>
		/// <returns></returns>
		private bool connectWithDialog( IDtAccount cacheAccount )
		{
			// connect with dialog.
			return connectWithDialog( cacheAccount, DtAuthDialogOpenMode.None );
		}

		/// <summary>
		/// thoroughly show auth dialog.
		/// </summary>
		/// <param name="cacheAccount">account from cash of set default of auth dialog.</param>
		/// <param name="i_dialogMode">dialog open mode</param>
		/// <returns>connected result.</returns>
		private bool connectWithDialog(IDtAccount cacheAccount, DtAuthDialogOpenMode i_dialogMode )
		{
			// check protocol handler.
			checkProtocolHandler();

			// set default auth dialog account.
			IDtAccount defaultAccount = cacheAccount;

			// get whether save password
			bool isSavePassword = CDtCommonFunctions.IsSavePasswordChecked();

			// Only counted failures end the loop. A cancel returns false, success returns true,
			// and non-retry errors rethrow.
			for ( int count = 0; count < RETRY_COUNT; ++count )
			{
				ShowAuthDialogDelegate showDialog = internalShowAuthDialog;
				// in the second time after do not use account from cache.
				DtAuthDialogOpenMode mode = count > 0
				                            ? i_dialogMode | DtAuthDialogOpenMode.FORCE_EMPTY_DIALOG
				                            : i_dialogMode;
				// use Dispatcher invoke because occurred exception if auth dialog show from other thread.
				var result = (AuthDialogReturns)CDtDialogPresenter.ShowDialog(
					showDialog, m_ownerWindow, CabinetPath, defaultAccount, m_ownerWindow, mode, isSavePassword );
				s_logger.LogComment( OPERATION_COMMENTLOG_LEVEL,
									 "password dialog result = [{0}]", new object[]
									 {
										 result.DialogResult
									 } );
				// when press [cancel] button or [X] button.
				if ( !result.DialogResult )
				{
					return false;
				}

				// entried account in dialog.
				defaultAccount = result.InputAccount;
				// when success file server authenticating.
				try
				{
					connectBy( defaultAccount );
				}
				catch ( WebException webException )
				{
					string messagePath = String.Format(
						CultureInfo.InvariantCulture, "_{0:X2}", (int)webException.Status );
					CDtMessageData messageInfo = CDtLibraryUIWrapper.GetMessageData( "MG_FLV_0074", new object[]
					{
						getMessagePrefix() + "040" + messagePath
					} );
					m_presenter.ShowMessage( messageInfo, m_ownerWindow );
					s_logger.LogErrorException( webException );
					throw;
				}
				catch ( CDtLibraryConnectionException exception )
				{
					// セキュリティエラー（ＬＤＡＰエラー認証エラーなどの場合はここにくる。）
					CDtDMSNotFoundException notFoundException = exception.InnerException as CDtDMSNotFoundException;
					if ( notFoundException != null)
					{
						s_logger.LogErrorException( notFoundException );

						if ( !( notFoundException.InnerException is WebException) )
						{
							string retCode = GetRetrunCodeMessage( notFoundException );
							CDtMessageData messageInfo =
								CDtLibraryUIWrapper.GetMessageData( "MG_FLV_0157", new object[]
								{
									retCode
								} );
							m_presenter.ShowMessage( messageInfo, m_ownerWindow );
							// by relogin.
							defaultAccount = null;
							// A not-found error without an inner WebException does not use up a
							// try: the count is stepped back and the next dialog opens empty. This
							// branch alone can repeat until the user cancels or another error
							// occurs.
							--count;
							continue;
						}
						else
						{
							string retCode = GetRetrunCodeMessage( notFoundException );
							CDtMessageData messageInfo = CDtLibraryUIWrapper.GetMessageData( "MG_FLV_0075", new object[]
							{
								retCode
							} );
							m_presenter.ShowMessage( messageInfo, m_ownerWindow );
							throw;
						}
					}

					// 認証エラー(dtspwderrorで発生)
					CDtUnauthorizedAccessException unauthorizedException
						= exception.InnerException as CDtUnauthorizedAccessException;
					// Unauthorized errors show a message and retry, and they use up one of the
					// three tries. From the second try on the dialog is forced empty.
					if ( unauthorizedException != null)
					{
						String retCode = GetRetrunCodeMessage( unauthorizedException );
						CDtMessageData messageInfo = CDtLibraryUIWrapper.GetMessageData( "MG_FLV_0157", new object[]
						{
							retCode
						} );
						m_presenter.ShowMessage( messageInfo, m_ownerWindow );
						s_logger.LogErrorException( unauthorizedException );

						// 認証画面を再表示
						continue;
					}

					// 認証用引数不正エラー
					CDtItemNotFoundException itemNotFoundException
						= exception.InnerException as CDtItemNotFoundException;
					if ( itemNotFoundException != null)
					{
						String retCode = GetRetrunCodeMessage( itemNotFoundException );
						CDtMessageData messageInfo = CDtLibraryUIWrapper.GetMessageData( "MG_FLV_0041", new object[]
						{
							retCode
						} );
						m_presenter.ShowMessage( messageInfo, m_ownerWindow );
						s_logger.LogErrorException( itemNotFoundException );
						throw;
					}

					// SSL通信エラー
					IOException ioException = exception.InnerException as IOException;
					if ( ioException != null)
					{
						CDtMessageData messageInfo = CDtLibraryUIWrapper.GetMessageData( "MG_FLV_0045", new object[]
						{
							getMessagePrefix() + "020"
						} );
						m_presenter.ShowMessage( messageInfo, m_ownerWindow );
						s_logger.LogErrorException( ioException );
						throw;
					}

					// GW_CLTから返された DTL ライブラリ引数不正（戻り値：5005）
					CDtAccessDeniedException accessDeniedException
						= exception.InnerException as CDtAccessDeniedException;
					if ( accessDeniedException != null)
					{
						String retCode = GetRetrunCodeMessage( accessDeniedException );
						CDtMessageData messageInfo = CDtLibraryUIWrapper.GetMessageData( "MG_FLV_0019", new object[]
						{
							retCode
						} );

						m_presenter.ShowMessage( messageInfo, m_ownerWindow );
						s_logger.LogErrorException( accessDeniedException );
						throw;
					}

					// 無効な認証キー
					CDtInvalidLicenseException invalidLicenseException
						= exception.InnerException as CDtInvalidLicenseException;
					if ( invalidLicenseException != null)
					{
						// メッセージとIDを確定する
						// put the message + error code into the E message ID.
						string messageId = null;
						string returnCodeMessage = null;
						
						// Same mapping as in connectCore, but with suffixes 050–056 so the two
						// paths can be told apart.
						if ( DtInvalidLicenseErrorType.NotInstall.Equals(invalidLicenseException.ErrorType) )
						{
							messageId = "MG_FLV_0057";
							returnCodeMessage = getMessagePrefix() + "050";
						}
						else if ( DtInvalidLicenseErrorType.InvalidLicenseAtDMS.Equals(invalidLicenseException.ErrorType) )
						{
							messageId = "MG_FLV_0058";
							returnCodeMessage = getMessagePrefix() + "051";
						}
						else if ( DtInvalidLicenseErrorType.UnknownVersion.Equals(invalidLicenseException.ErrorType) )
						{
							messageId = "MG_FLV_0059";
							returnCodeMessage = getMessagePrefix() + "052";
						}
						else if ( DtInvalidLicenseErrorType.DistinctLanguage.Equals(invalidLicenseException.ErrorType) )
						{
							messageId = "MG_FLV_0060";
							returnCodeMessage = getMessagePrefix() + "053";
						}
						else if ( DtInvalidLicenseErrorType.ExpirationDate.Equals(invalidLicenseException.ErrorType) )
						{
							messageId = "MG_FLV_0061";
							returnCodeMessage = getMessagePrefix() + "054";
						}
						else if ( DtInvalidLicenseErrorType.None.Equals(invalidLicenseException.ErrorType) )
						{
							messageId = "MG_FLV_0061";
							returnCodeMessage = getMessagePrefix() + "055";
						}
						else
						{
							messageId = "MG_FLV_0057";
							returnCodeMessage = getMessagePrefix() + "056";
						}
						
						CDtMessageData messageInfo = CDtLibraryUIWrapper.GetMessageData( messageId, new object[]
						{
							invalidLicenseException.DMSProductVersion,
							invalidLicenseException.DMSLanguage,
							invalidLicenseException.DMSComment,
							returnCodeMessage
						} );
						
						m_presenter.ShowMessage( messageInfo, m_ownerWindow );
						s_logger.LogErrorException( invalidLicenseException );
						if (!DtInvalidLicenseErrorType.ExpirationDate.Equals(invalidLicenseException.ErrorType))
						{
							throw;
						}
						// 認証画面を再表示
					}
					// UTメソッドによるテストを実施した場合ここの先に分岐せずにifに入らない（2013/02/14）ので、追加。
					else if ( ( exception.InnerException != null ? exception.InnerException.GetType().FullName : String.Empty )
					          .Equals( m_dmsExceptionType.FullName, StringComparison.OrdinalIgnoreCase ) )
					{
						// Virtual Directory がアクセスキー指定でアクセスされていない場合はここに来る。
						CDtDMSException otherException = exception.InnerException as CDtDMSException;
						String retCode = GetRetrunCodeMessage( otherException );
						CDtMessageData messageInfo = CDtLibraryUIWrapper.GetMessageData( "MG_FLV_0019", new object[]
						{
							retCode
						} );

						m_presenter.ShowMessage( messageInfo, m_ownerWindow );
						s_logger.LogErrorException( otherException );
					}

					// Expired licences, exact CDtDMSException inner errors and any unmatched inner
					// error all reach here and use up one try.
					continue;
				}
				catch ( System.Exception exception )
				{
					CDtMessageData messageInfo = CDtLibraryUIWrapper.GetMessageData( "MG_FLV_0019", new object[]
					{
						getMessagePrefix() + "060"
					} );
					m_presenter.ShowMessage( messageInfo, m_ownerWindow );
					s_logger.LogErrorException( exception );
					throw;
				}
				// Only the local cache is written here, and only when the user chose to save. The
				// public Connect methods write the shared cache separately.
				if ( result.SavesInput )
				{
					saveAccount( defaultAccount );
				}
				// end recursivly when succes authenticate server.
				return true;
			}
			// Reached after three counted failures. The message is shown and the connect fails
			// with an exception instead of returning false.
			CDtMessageData messageData = CDtLibraryUIWrapper.GetMessageData( "MG_FLV_0006", new object[]
			{
				getMessagePrefix() + "070"
			} );
			m_presenter.ShowMessage( messageData, m_ownerWindow );
			throw new CDtLibraryConnectionException( "try count is over." );
		}

		protected static string getMessagePrefix()
		{
			// The stack is walked from the outermost frame inward, so the outermost method tagged
			// with exactly one CDtApiId sets the prefix. With no tagged frame the prefix is
			// "EDMN060", so the suffix "020" becomes "EDMN060020".
			string prefix = "E";
			StackFrame[] stackframes = new StackTrace( false ).GetFrames();
			CDtApiIdAttribute targetAttribute = null;
			if ( stackframes != null)
			{
				// 下からスタックをみていき、CDtApiIdAttributeが見つかった場合、メッセージ先頭に書くコードを作成する。
				for ( int i = ( stackframes.Length - 1 ); i >= 0; i-- )
				{
					// スタック内にあるメソッドのCustomAttributesを取得し、
					object[] attributes = stackframes[i].GetMethod().GetCustomAttributes( typeof(CDtApiIdAttribute),
																						  false );
					// Frames whose method carries no CDtApiId, or more than one, are skipped.
					if ( ( attributes != null) && ( attributes.Length == 1 ) )
					{
						targetAttribute = attributes[0] as CDtApiIdAttribute;

						if ( targetAttribute != null)
						{
							break;
						}
					}
				}
			}

			if (targetAttribute != null)
			{
				return prefix + targetAttribute.ModuleId + targetAttribute.ApiNumber;
			}
			else
			{
				return prefix + "DMN060";
			}
		}

		/// <summary>
		/// Get Retruen Code Message.
		/// </summary>
		/// <param name="i_exception">error exception.</param>
		/// <returns>strings of "ExxxxYyyyy". Code of x show ModuleId and code of y show ReturnCode.</returns>
		private static string GetRetrunCodeMessage( CIwException i_exception )
		{
			// first, string.Empty set in retrun code string value.
			string retCode = string.Empty;

			// A null exception yields an empty code. Otherwise the format is "E", the module id,
			// then the return code zero-padded to six digits. For example, module "ABC" with
			// return code 5005 gives "EABC005005".
			if ( i_exception != null )
			{
				// retCode = [ModuleID] + [ReturnCode].
				// set retrun code from expception.
				retCode = String.Format( CultureInfo.CurrentCulture, "E{0}{1:D6}", i_exception._ModuleId,
				                         i_exception._ReturnCode );
			}

			return retCode;
		}

		/// <summary>
		/// check Cabinet Capability.
		/// </summary>
		private void checkCabinetCapability()
		{
			// call overloadffs.
			checkCabinetCapability( DtSilentMode.None );
		}

		/// <summary>
		/// check Cabinet Capability.
		/// </summary>
		/// <param name="i_silent">silent mode.</param>
		private void checkCabinetCapability( DtSilentMode i_silent )
		{
			// generate item of cabinet.
			var item = new CDtItem( CastedProtocolHandler.CabinetPath, DtItemType.LIBRARY );

			// get cabinet capability.
			CDtCabinetCapability capability = CastedProtocolHandler.GetCabinetCapability( item );

			// set presenter. in the case of silent mode, MessageBox should't show.
			CDtDialogPresenter presenter = ( ( i_silent & DtSilentMode.DisableErrorDialog ) == DtSilentMode.DisableErrorDialog )
			                               ? new CDtSilentDialogPresenter()
			                               : m_presenter;

			// set server information when "acceptIpAddress property" is false.
			if ( !capability.AcceptIPAddress )
			{
				// The server reported that it does not accept this address. A message with code
				// 080 is shown and the connect fails. Connected, already set by connectBy, is
				// reset here.
				CDtMessageData messageInfo = CDtLibraryUIWrapper.GetMessageData( "MG_FLV_0079", new object[]
				{
					getMessagePrefix() + "080"
				} );
				presenter.ShowMessage( messageInfo, m_ownerWindow );
				Connected = false;
				// thrown exception.
				throw new CDtLibraryConnectionException(
					"This URL cannot be connected because it is not registered in the alternative access mapping of the shared library server. " );
			}
		}

		[Conditional( "DEBUG" )]
		private static void throwException()
		{
			// for make coverage
			System.Exception iwe = null;
			if (iwe != null)
			{
				throw iwe;
			}
		}
		#endregion
	}
}
