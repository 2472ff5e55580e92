/*
 * Binds and releases one engine edit-font-info pointer under the same rules as the other wrappers.
 * The pointer may be given to the constructor, or to Attach after the parameterless constructor. A
 * second Attach without a Detach throws InvalidOperationException, and Detach returns the pointer
 * and clears the field. The start and end of each public step go to the "PDM" logger, which is
 * protected so derived classes can reach it.
 */
using System;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
	/// <summary>
	/// Summary description for CIwDALVINIAEditFontInfo.
	/// </summary>
	public class CIwDALVINIAEditFontInfo
	{
		/// <summary>
		/// ログ機能への参照
		/// </summary>
		protected static CIwLogger s_logger = CIwLogManager.GetLogger( "PDM" );

		/// <summary>
		/// Null while unbound; only Attach sets it and only Detach clears it.
		/// </summary>
		unsafe private DALVINIA.ICNPLEditFontInfo* m_dalviniaEditFontInfo;

		/// <summary>
		/// コンストラクタ
		/// <br>指定したICNPLEditFontInfo型のポインタ(unmanaged)から管理クラスのインスタンスを生成します。</br>
		/// </summary>
		/// <param name="i_dalviniaEditFontInfo">ICNPLEditFontInfo構造体のポインタ</param>
		unsafe public CIwDALVINIAEditFontInfo( DALVINIA.ICNPLEditFontInfo* i_dalviniaEditFontInfo )
		{

			// 初期化
			m_dalviniaEditFontInfo	= null;

			const string sFuncName = "CIwDALVINIAEditFontInfo.CIwDALVINIAEditFontInfo";
        
			// A null pointer makes construction fail through Attach with ArgumentNullException,
			// and the finally block still logs the end.
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName );

				// Unmanagedポインタのアタッチ
				Attach( i_dalviniaEditFontInfo );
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
		unsafe public CIwDALVINIAEditFontInfo()
		{

			// 初期化
			m_dalviniaEditFontInfo	= null;

			const string sFuncName = "CIwDALVINIAEditFontInfo.CIwDALVINIAEditFontInfo";
        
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
		/// ICNPLEditFontInfoのポインタをアタッチ
		/// </summary>
		/// <param name="i_attachEditFontInfo">アタッチするセッション情報へのポインタ</param>
		unsafe public void Attach( DALVINIA.ICNPLEditFontInfo* i_attachEditFontInfo )
		{
			const string sFuncName = "CIwDALVINIAEditFontInfo.Attach";
        
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName );

				// 引数が有効
				if( null != i_attachEditFontInfo )
				{
					// 未アタッチの状態なら
					if( null == this.m_dalviniaEditFontInfo )
					{
						// ポインタをコピー
						this.m_dalviniaEditFontInfo	= i_attachEditFontInfo;
					}
					else
					{
						// Guards against replacing a bound pointer; the caller must Detach first.
						throw new InvalidOperationException();
					}
				}
				else
				{
						// A null argument fails with an ArgumentNullException naming the
						// parameter, and the field keeps its earlier value.
						ArgumentNullException wrapperEx = new ArgumentNullException( "i_attachEditFontInfo" );
						string msg = wrapperEx.Message;
						throw(wrapperEx);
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
		/// ICNPLEditFontInfoのポインタをデタッチ
		/// </summary>
		/// <returns>Unmanagedポインタ</returns>
		unsafe public DALVINIA.ICNPLEditFontInfo* Detach()
		{
			const string sFuncName = "CIwDALVINIAEditFontInfo.Detach";
			DALVINIA.ICNPLEditFontInfo* dt	= null;
        
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName );

				// アタッチされていたら
				if( null != this.m_dalviniaEditFontInfo )
				{
					// ポインタ退避
					dt	= m_dalviniaEditFontInfo;

					// ポインタにnullをセット
					this.m_dalviniaEditFontInfo	= null;
				}
				else
				{
					// An unbound wrapper cannot be detached, so Detach never hands back null.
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
				s_logger.LogFunctionEnd( sFuncName );
			}

			// Reached only after the branch above has moved the pointer into dt and cleared the
			// field.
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
				if( null == m_dalviniaEditFontInfo )
				{
					// Null means either no pointer was ever attached or it has since been
					// detached.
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
				// The cast does not validate the value, so any engine code becomes an IwErrorCode
				// and is carried by the CIwAPIException together with the detailed code.
				IwErrorCode errorCode = (IwErrorCode)i_errorCode;
				throw new CIwAPIException( errorCode, i_detailedErrorCode );
			}
			catch( ArgumentNullException ex)
			{
				throw ex;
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
