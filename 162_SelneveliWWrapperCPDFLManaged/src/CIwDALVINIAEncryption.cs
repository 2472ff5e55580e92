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
		/// Holds the engine encryption pointer; null means nothing is attached. The shown code
		/// never frees it, and Detach hands it back to the caller.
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
        
			// The pointer is logged as an IntPtr so its address shows in the entry line. A null
			// argument then makes Attach throw ArgumentNullException.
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

			// Leaves the pointer null, so Attach must be called before the instance refers to any
			// native object.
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
		/// GetType reports the runtime type, so a derived class prints its own full name here.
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
			// A pointer is accepted only once. Null raises ArgumentNullException, and attaching
			// while one is held raises InvalidOperationException.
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
						// To replace the pointer, call Detach first.
						InvalidOperationException wrapperEx = new InvalidOperationException();
						throw wrapperEx;
					}
				}
				else
				{
					ArgumentNullException wrapperEx = new ArgumentNullException( "i_attachEncryption" );
					throw wrapperEx;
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
			DALVINIA.ICNPLEncryption* dt	= null;
        
			// The finally block logs dt as the return value. When nothing is attached dt is still
			// null, so the exit line shows a zero pointer even though the method throws.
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
					InvalidOperationException wrapperEx = new InvalidOperationException();
					throw wrapperEx;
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
			// Throws InvalidOperationException when no pointer is attached, before any native
			// access is tried.
			InvalidOperationException wrapperEx = null;

			try
			{
				// 引数が無効な場合
				if( null == m_dalviniaEncryption )
				{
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
				// The engine's 16-bit code is cast straight to IwErrorCode, so both must keep the
				// same numbers. This method always throws.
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
	}
}
