using System;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
	/// <summary>
	/// DALVINIAUndoManagerクラス
	/// </summary>
	public class CIwDALVINIAUndoManager
	{
		/// <summary>
		/// ログ機能への参照
		/// </summary>
		private static CIwLogger s_logger = CIwLogManager.GetLogger( "PDM" );

		/// <summary>
		/// Holds the engine undo-manager pointer; null means nothing is attached. The shown code
		/// never frees it, and Detach hands it back to the caller.
		/// </summary>
		unsafe private DALVINIA.ICNPLUndoManager* m_dalviniaUndoManager;

		/// <summary>
		/// コンストラクタ
		/// <br>指定したICNPLUndoManager型のポインタ(unmanaged)から管理クラスのインスタンスを生成します。</br>
		/// </summary>
		/// <param name="i_dalviniaUndoManager">ICNPLUndoManager構造体のポインタ</param>
		unsafe public CIwDALVINIAUndoManager( DALVINIA.ICNPLUndoManager* i_dalviniaUndoManager )
		{
			// 初期化
			m_dalviniaUndoManager	= null;

			const string sFuncName = "CIwDALVINIAUndoManager.CIwDALVINIAUndoManager";
        
			// Attach throws ArgumentNullException on a null pointer. The exception leaves the
			// constructor after the end is logged.
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName );

				// Unmanagedポインタのアタッチ
				Attach( i_dalviniaUndoManager );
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
		unsafe public CIwDALVINIAUndoManager()
		{
			// 初期化
			m_dalviniaUndoManager		= null;

			// Leaves the pointer null, so Attach must be called before the instance refers to any
			// native object.
			const string sFuncName = "CIwDALVINIAUndoManager.CIwDALVINIAUndoManager";
        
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

		/// <summary>
		/// ICNPLUndoManagerのポインタをアタッチ
		/// </summary>
		/// <param name="i_attachUndoManager">アタッチするCNPLUndoManagerへのポインタ</param>
		unsafe public void Attach( DALVINIA.ICNPLUndoManager* i_attachUndoManager )
		{
			// A pointer is accepted only once. Null raises ArgumentNullException, and attaching
			// while one is held raises InvalidOperationException, so a held pointer is never
			// replaced in place.
			const string sFuncName = "CIwDALVINIAUndoManager.Attach";
        
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName );

				// 引数が有効なら
				if( null != i_attachUndoManager )
				{
					// 未アタッチの状態なら
					if( null == this.m_dalviniaUndoManager )
					{
						// ページポインタをコピー
						this.m_dalviniaUndoManager	= i_attachUndoManager;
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
					ArgumentNullException wrapperEx = new ArgumentNullException( "i_attachUndoManager" );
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
		/// ICNPLUndoManagerのポインタをデタッチ
		/// </summary>
		/// <returns>Unmanagedポインタ</returns>
		unsafe public DALVINIA.ICNPLUndoManager* Detach()
		{
			// Returns the held pointer and clears the field, so the wrapper can be attached again.
			// Detaching with nothing attached throws InvalidOperationException.
			const string sFuncName = "CIwDALVINIAUndoManager.Detach";
			DALVINIA.ICNPLUndoManager* dt	= null;
        
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName );

				// アタッチされていたら
				if( null != this.m_dalviniaUndoManager )
				{
					// ポインタ退避
					dt	= m_dalviniaUndoManager;

					// ポインタにnullをセット
					this.m_dalviniaUndoManager	= null;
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
				s_logger.LogFunctionEnd( sFuncName );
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
				if( null == m_dalviniaUndoManager )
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
			try
			{
				// The engine's 16-bit code is cast straight to IwErrorCode, so both must keep the
				// same numbers. Every path ends in an exception.
				IwErrorCode errorCode = (IwErrorCode)i_errorCode;
				throw new CIwAPIException( errorCode, i_detailedErrorCode );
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
