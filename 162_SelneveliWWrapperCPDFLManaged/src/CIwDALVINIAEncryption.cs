/*
 * Exposes an engine encryption object through a pointer bound by the constructor or by Attach. It
 * lets the caller read and change a document's permissions, encryption level and encrypted
 * contents, set the user and owner passwords, and query or take the authority the document is held
 * with. Every engine method follows one pattern: check the binding, call the engine with out
 * parameters, raise a nonzero status as CIwAPIException, then convert the raw int to an enum or
 * bool. The setters' summaries require owner authority, which ChangeOwnerAuthority takes with the
 * owner password.
 */
using System;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
	/// <summary>
	/// DALVINIAEncryptionクラス
	/// </summary>
	public class CIwDALVINIAEncryption
	{
		/// <summary>
		/// ログ機能への参照
		/// </summary>
		private static CIwLogger s_logger = CIwLogManager.GetLogger( "PDM" );
		/// <summary>
		/// Null while unbound. Each engine call below dereferences it only after
		/// verifyAccessUnmanagedInstance has confirmed it is set.
		/// </summary>
		unsafe private DALVINIA.ICNPLEncryption* m_dalviniaEncryption;
        
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_dalviniaEncryption">ICNPLEncryption型のcnplEncryptionのポインタ</param>
		unsafe public CIwDALVINIAEncryption( DALVINIA.ICNPLEncryption* i_dalviniaEncryption )
		{
			// 初期化
			m_dalviniaEncryption	= null;

			const string sFuncName = "CIwDALVINIAEncryption.CIwDALVINIAEncryption";
        
			// The start log records the incoming pointer as an IntPtr, so a null argument shows as
			// zero in the log before Attach rejects it.
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName, "Argument1 = {0}", new Object[]{ new IntPtr( i_dalviniaEncryption ) } );

				// Unmanagedポインタのアタッチ
				Attach( i_dalviniaEncryption );
			}
			catch( ArgumentNullException ex )
			{
				throw ex;
			}
			catch( Exception ex )
			{
				throw ex;
			}
			finally
			{
				//関数終了
				s_logger.LogFunctionEnd( sFuncName );
			}
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		unsafe public CIwDALVINIAEncryption()
		{
			// 初期化
			m_dalviniaEncryption	= null;

			const string sFuncName = "CIwDALVINIAEncryption.CIwDALVINIAEncryption";
        
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName );
			}
			finally
			{
				//関数終了
				s_logger.LogFunctionEnd( sFuncName );
			}
		}

		#region Public Function Methods
		/// <summary>
		/// GetType returns the runtime type, so an instance of a derived class reports that class's
		/// full name rather than this one's.
		/// </summary>
		public override string ToString()
		{
			string strClassName = ( this.GetType().FullName );

			return( strClassName );
		}
		#endregion	// Public Function Methods

		/// <summary>
		/// ICNPLEncryptionのポインタをアタッチ
		/// </summary>
		/// <param name="i_attachEncryption">アタッチするセッション情報へのポインタ</param>
		unsafe public void Attach( DALVINIA.ICNPLEncryption* i_attachEncryption )
		{
			const string sFuncName = "CIwDALVINIAEncryption.Attach";
        
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName, "Argument1 = {0}", new Object[]{ new IntPtr( i_attachEncryption ) } );

				// 引数が有効
				if( null != i_attachEncryption )
				{
					// 未アタッチの状態なら
					if( null == this.m_dalviniaEncryption )
					{
						// ポインタをコピー
						this.m_dalviniaEncryption	= i_attachEncryption;
					}
					else
					{
						// Attaching twice without a Detach is refused, which keeps the one-pointer
						// rule.
						throw new InvalidOperationException();
					}
				}
				else
				{
					// Null is rejected, and the field keeps whatever it held.
					throw new ArgumentNullException( "i_attachEncryption" );
				}
			}
			catch( Exception ex )
			{
				throw ex;
			}
			finally
			{
				//関数終了
				s_logger.LogFunctionEnd( sFuncName );
			}
		}

		/// <summary>
		/// ICNPLEncryptionのポインタをデタッチ
		/// </summary>
		/// <returns>Unmanagedポインタ</returns>
		unsafe public DALVINIA.ICNPLEncryption* Detach()
		{
			const string sFuncName = "CIwDALVINIAEncryption.Detach";
			// Stays null unless the pointer is moved out, so when Detach fails the end log in
			// finally shows zero.
			DALVINIA.ICNPLEncryption* dt	= null;
        
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName );

				// アタッチされていたら
				if( null != this.m_dalviniaEncryption )
				{
					// ポインタ退避
					dt	= m_dalviniaEncryption;

					// ポインタにnullをセット
					this.m_dalviniaEncryption	= null;
				}
				else
				{
					// Detach on an unbound wrapper throws instead of returning null.
					throw new InvalidOperationException();
				}
			}
			catch( Exception ex )
			{
				throw ex;
			}
			finally
			{
				//関数終了
				s_logger.LogFunctionEnd( sFuncName, "Return = {0}", new Object[]{ new IntPtr( dt ) } );
			}

			return( dt );
		}

		/// <summary>
		/// UnmanagedCoreのポインタが有効か検証
		/// </summary>
		unsafe private void verifyAccessUnmanagedInstance()
		{
			InvalidOperationException wrapperEx = null;

			try
			{
				// 引数が無効な場合
				if( null == m_dalviniaEncryption )
				{
					// Null means either nothing was attached yet or Detach has already run.
					wrapperEx = new InvalidOperationException();
					throw wrapperEx;
				}
			}
			catch( Exception ex )
			{
				throw ex;
			}
			finally
			{
			}
		}

		/// <summary>
		/// CNPLエラーを、対応する例外に変換し、スローする。
		/// </summary>
		/// <param name="i_errorCode">CNPLエラーコード(CNPLDLLStateenumerator.hのCNPL_XXX_ERROR)</param>
		/// <param name="i_detailedErrorCode">内部エラー情報値
		///        <para>iW-PDFで不正な状態が起こった場合など、</para>
		///        <para>さらに詳しいエラー情報が必要になった場合に設定するのに用いる。</para>
		///        <para>ほとんどのCNPLでは、使われない。(0のまま)</para> </param>
		/// <exception cref="CIwAPIException">i_errorCodeに対応する例外</exception>
		private static void throwDalviniaError( ushort i_errorCode, uint i_detailedErrorCode )
		{
			CIwAPIException wrapperEx = null;

			try
			{
				// The cast applies no range check, so an unknown code still produces an exception
				// carrying the raw value.
				IwErrorCode errorCode = (IwErrorCode)i_errorCode;
				wrapperEx = new CIwAPIException( errorCode, i_detailedErrorCode );
				throw wrapperEx;
			}
			catch( Exception ex )
			{
				throw ex;
			}
			finally
			{
			}
		}
		#region Encryption

		/// <summary>
		/// Gets the permissions the encryption grants.
		/// </summary>
		/// <returns>The permission flags.</returns>
		public unsafe IwPermissionFlag GetPermissionFlag()
		{
		    const string mname = "CIwDALVINIAEncryption.GetPermissionFlag";
		    // Left at the enum default when the engine call throws; that is also the value the
		    // finally block logs in that case.
		    IwPermissionFlag result = default(IwPermissionFlag);
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        int value;
		        uint detailedErrorCode;
		        ushort errorCode = m_dalviniaEncryption->GetPermissionFlag(out value, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		        // The engine's int is cast straight to the flags enum. The cast keeps every bit,
		        // including any bit the enum does not name, so combined permissions arrive as one
		        // value.
		        result = (IwPermissionFlag)value;
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname, "Return = {0}", result);
		    }
		    return result;
		}

		/// <summary>
		/// Gets the encryption level.
		/// </summary>
		/// <returns>The level.</returns>
		public unsafe IwEncryptionLevel GetEncryptionLevel()
		{
		    const string mname = "CIwDALVINIAEncryption.GetEncryptionLevel";
		    IwEncryptionLevel result = default(IwEncryptionLevel);
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        int value;
		        uint detailedErrorCode;
		        ushort errorCode = m_dalviniaEncryption->GetEncryptionLevel(out value, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		        // As with the permissions, an engine value outside the named levels is passed on
		        // unchanged rather than rejected.
		        result = (IwEncryptionLevel)value;
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname, "Return = {0}", result);
		    }
		    return result;
		}

		/// <summary>
		/// Gets what is encrypted (all, all but metadata, attached files only).
		/// </summary>
		/// <returns>The contents flag.</returns>
		public unsafe IwEncryptionContentsFlag GetEncryptionContentsFlag()
		{
		    const string mname = "CIwDALVINIAEncryption.GetEncryptionContentsFlag";
		    IwEncryptionContentsFlag result = default(IwEncryptionContentsFlag);
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        int value;
		        uint detailedErrorCode;
		        // Same status convention as the other getters: zero is success, and only then is
		        // the out value used.
		        ushort errorCode = m_dalviniaEncryption->GetEncryptionContentsFlag(out value, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		        result = (IwEncryptionContentsFlag)value;
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname, "Return = {0}", result);
		    }
		    return result;
		}

		/// <summary>
		/// Sets level, permissions and contents of the encryption (the owner authority is needed).
		/// </summary>
		/// <param name="i_encryptionLevel">The level.</param>
		/// <param name="i_permissionValue">The permissions.</param>
		/// <param name="i_encryptionContentsValue">What is encrypted.</param>
		public unsafe void SetPermissions(IwEncryptionLevel i_encryptionLevel, IwPermissionFlag i_permissionValue, IwEncryptionContentsFlag i_encryptionContentsValue)
		{
		    const string mname = "CIwDALVINIAEncryption.SetPermissions";
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        uint detailedErrorCode;
		        // Each enum goes to the engine as its underlying int. The three settings travel in
		        // one call, so a failure yields a single status for all of them.
		        ushort errorCode = m_dalviniaEncryption->SetPermissions((int)i_encryptionLevel, (int)i_permissionValue, (int)i_encryptionContentsValue, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname);
		    }
		}

		/// <summary>
		/// Sets the user password (the owner authority is needed).
		/// </summary>
		/// <param name="i_userPassword">The password; null or empty for none.</param>
		public unsafe void SetUserPassword(String i_userPassword)
		{
		    const string mname = "CIwDALVINIAEncryption.SetUserPassword";
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        uint detailedErrorCode;
		        // The password string goes to the engine as given, null included; the summary
		        // documents null or empty as meaning no password.
		        ushort errorCode = m_dalviniaEncryption->SetUserPassword(i_userPassword, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname);
		    }
		}

		/// <summary>
		/// Sets the owner password (the owner authority is needed).
		/// </summary>
		/// <param name="i_ownerPassword">The password; null or empty for none.</param>
		public unsafe void SetOwnerPassword(String i_ownerPassword)
		{
		    const string mname = "CIwDALVINIAEncryption.SetOwnerPassword";
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        uint detailedErrorCode;
		        // Like the user password, the string is handed over unchanged and its meaning for
		        // null or empty is left to the engine.
		        ushort errorCode = m_dalviniaEncryption->SetOwnerPassword(i_ownerPassword, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname);
		    }
		}

		/// <summary>
		/// Tells whether an user password is set.
		/// </summary>
		/// <returns>True when one is.</returns>
		public unsafe bool IsUserPasswordSetUp()
		{
		    const string mname = "CIwDALVINIAEncryption.IsUserPasswordSetUp";
		    bool result = false;
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        int setUp;
		        uint detailedErrorCode;
		        ushort errorCode = m_dalviniaEncryption->IsUserPasswordSetUp(out setUp, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		        // A nonzero engine flag counts as set; only 0 means there is no user password.
		        result = setUp != 0;
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname, "Return = {0}", result);
		    }
		    return result;
		}

		/// <summary>
		/// Tells whether an owner password is set.
		/// </summary>
		/// <returns>True when one is.</returns>
		public unsafe bool IsOwnerPasswordSetUp()
		{
		    const string mname = "CIwDALVINIAEncryption.IsOwnerPasswordSetUp";
		    bool result = false;
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        int setUp;
		        uint detailedErrorCode;
		        ushort errorCode = m_dalviniaEncryption->IsOwnerPasswordSetUp(out setUp, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		        // Same mapping as for the user password: 0 gives false and any other value gives
		        // true.
		        result = setUp != 0;
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname, "Return = {0}", result);
		    }
		    return result;
		}

		/// <summary>
		/// Gets the authority the document is held with (owner or user).
		/// </summary>
		/// <returns>The authority.</returns>
		public unsafe IwAuthority GetAuthority()
		{
		    const string mname = "CIwDALVINIAEncryption.GetAuthority";
		    IwAuthority result = default(IwAuthority);
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        int value;
		        uint detailedErrorCode;
		        ushort errorCode = m_dalviniaEncryption->GetAuthority(out value, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		        // The raw value is cast to IwAuthority without validation.
		        result = (IwAuthority)value;
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname, "Return = {0}", result);
		    }
		    return result;
		}

		/// <summary>
		/// Takes the owner authority with the owner password.
		/// </summary>
		/// <param name="i_ownerPassword">The owner password.</param>
		public unsafe void ChangeOwnerAuthority(String i_ownerPassword)
		{
		    const string mname = "CIwDALVINIAEncryption.ChangeOwnerAuthority";
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        uint detailedErrorCode;
		        // Success is signalled only by returning normally. A nonzero engine status,
		        // whatever its cause, is raised as CIwAPIException.
		        ushort errorCode = m_dalviniaEncryption->ChangeOwnerAuthority(i_ownerPassword, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname);
		    }
		}

		#endregion Encryption

	}
}
