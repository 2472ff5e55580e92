/*
 * Wraps one engine copy-info object held by a raw pointer and reports whether its copied content
 * can still be pasted. A pointer is bound by the pointer constructor, or by Attach after the
 * parameterless one. Detach hands the pointer back and leaves the wrapper empty, after which
 * IsValid throws InvalidOperationException. IsValid checks the binding, calls the engine, and
 * turns a nonzero engine status into a CIwAPIException through throwDalviniaError. Each public
 * method logs its start and end on the shared "PDM" logger, also when it throws.
 */
using System;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
	/// <summary>
	/// DALVINIACopyInfoクラス
	/// </summary>
	public class CIwDALVINIACopyInfo
	{
		/// <summary>
		/// ログ機能への参照
		/// </summary>
		private static CIwLogger s_logger = CIwLogManager.GetLogger( "PDM" );

		/// <summary>
		/// Null means nothing is attached. Attach refuses to overwrite a non-null value and Detach
		/// resets it, so the wrapper holds at most one pointer at a time.
		/// </summary>
		unsafe private DALVINIA.ICNPLCopyInfo* m_dalviniaCopyInfo;

		/// <summary>
		/// コンストラクタ
		/// <br>指定したCNPLCopyInfo型のポインタ(unmanaged)から管理クラスのインスタンスを生成します。</br>
		/// </summary>
		/// <param name="i_dalviniaCopyInfo">DALVINIACopyInfo構造体のポインタ</param>
		unsafe public CIwDALVINIACopyInfo( DALVINIA.ICNPLCopyInfo* i_dalviniaCopyInfo )
		{
			// 初期化
			m_dalviniaCopyInfo	= null;

			const string sFuncName = "CIwDALVINIACopyInfo.CIwDALVINIACopyInfo";
        
			// Construction goes through Attach, so a null pointer makes the constructor throw
			// ArgumentNullException; the finally block still logs the end.
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName );

				// Unmanagedポインタのアタッチ
				Attach( i_dalviniaCopyInfo );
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
		unsafe public CIwDALVINIACopyInfo()
		{
			// 初期化
			m_dalviniaCopyInfo	= null;

			const string sFuncName = "CIwDALVINIACopyInfo.CIwDALVINIACopyInfo";
        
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
		/// ICNPLCopyInfoのポインタをアタッチ
		/// </summary>
		/// <param name="i_attachCopyInfo">アタッチするセッション情報へのポインタ</param>
		unsafe public void Attach( DALVINIA.ICNPLCopyInfo* i_attachCopyInfo )
		{
			const string sFuncName = "CIwDALVINIACopyInfo.Attach";
        
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName );

				// 引数が有効
				if( null != i_attachCopyInfo )
				{
					// 未アタッチの状態なら
					if( null == this.m_dalviniaCopyInfo )
					{
						// ポインタをコピー
						this.m_dalviniaCopyInfo	= i_attachCopyInfo;
					}
					else
					{
						// A second Attach without a Detach in between lands here, so a bound
						// pointer is never silently replaced.
						throw new InvalidOperationException();
					}
				}
				else
				{
					// A null pointer is rejected before the field is touched, so any earlier state
					// stays as it was.
					throw new ArgumentNullException( "i_attachCopyInfo" );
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
		/// ICNPLCopyInfoのポインタをデタッチ
		/// </summary>
		/// <returns>Unmanagedポインタ</returns>
		unsafe public DALVINIA.ICNPLCopyInfo* Detach()
		{
			const string sFuncName = "CIwDALVINIACopyInfo.Detach";
			DALVINIA.ICNPLCopyInfo* dt	= null;
        
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName );

				// アタッチされていたら
				if( null != this.m_dalviniaCopyInfo )
				{
					// ポインタ退避
					dt	= m_dalviniaCopyInfo;

					// ポインタにnullをセット
					this.m_dalviniaCopyInfo	= null;
				}
				else
				{
					// Detaching an empty wrapper throws instead of returning null, so a caller
					// never receives a null pointer from Detach.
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

			// Reached only on success, because the else branch throws; dt then holds the pointer
			// that was attached.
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
				if( null == m_dalviniaCopyInfo )
				{
					// IsValid runs this check before it touches the pointer, so a detached or
					// never-attached wrapper fails with InvalidOperationException instead of
					// dereferencing null.
					wrapperEx = new InvalidOperationException();
					throw wrapperEx;
				}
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
				// The engine status is cast straight to IwErrorCode. A C# enum cast does no range
				// check, so a code with no named member still reaches CIwAPIException.
				IwErrorCode errorCode = (IwErrorCode)i_errorCode;
				wrapperEx = new CIwAPIException( errorCode, i_detailedErrorCode );
				throw wrapperEx;
			}
			finally
			{
			}
		}
		#region Copy info

		/// <summary>
		/// Tells whether what was copied can still be pasted.
		/// </summary>
		/// <returns>True when it can.</returns>
		public unsafe Boolean IsValid()
		{
		    const string mname = "CIwDALVINIACopyInfo.IsValid";
		    Boolean result = false;
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        int valid;
		        uint detailedErrorCode;
		        // The engine reports through its return value: zero is success, any other value is
		        // an error code, and the detailed code qualifies it.
		        ushort errorCode = m_dalviniaCopyInfo->IsValid(out valid, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		        // Any nonzero flag counts as true: an engine value of 1 or of 2 both give true,
		        // and only 0 gives false.
		        result = valid != 0;
		    }
		    finally
		    {
		        // Runs on success and on failure; when the engine call throws, the logged return
		        // is the initial false.
		        s_logger.LogFunctionEnd(mname, "Return = {0}", result);
		    }
		    return result;
		}

		#endregion Copy info

	}
}
