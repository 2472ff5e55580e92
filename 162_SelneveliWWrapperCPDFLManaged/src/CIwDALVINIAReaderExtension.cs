/*
 * Holds one engine reader-extension pointer and offers only binding and release. Attach stores a
 * non-null pointer into an empty wrapper, and Detach returns it and empties the wrapper again.
 * Unlike the logging wrappers, these steps write no log entries, so misuse shows only as the
 * thrown exception.
 */
using System;

using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
	/// <summary>
	/// CIwDALVINIAReaderExtensionクラス
	/// </summary>
	public class CIwDALVINIAReaderExtension
	{
		/// <summary>
		/// Null while unbound; only Attach sets it and only Detach clears it.
		/// </summary>
		unsafe private DALVINIA.ICNPLReaderExtension*	m_poDALVINIAReaderExtension;	//!< ICNPLReaderExtension ポインタ
		/// <summary>
		/// コンストラクタ
		/// <br>指定したICNPLReaderExtension型のポインタ(unmanaged)から管理クラスのインスタンスを生成します。</br>
		/// </summary>
		/// <param name="_poDALVINIAReaderExtension">ICNPLReaderExtension構造体のポインタ</param>
		unsafe public CIwDALVINIAReaderExtension( DALVINIA.ICNPLReaderExtension* _poDALVINIAReaderExtension )
		{
			// Unmanagedポインタのアタッチ
			Attach( _poDALVINIAReaderExtension );
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		unsafe public CIwDALVINIAReaderExtension()
		{
			// Leaves the wrapper unbound, so Attach must run before Detach can succeed.
			this.m_poDALVINIAReaderExtension	= null;
		}
		#region Public Function Methods
		/// <summary>
		/// Reports this class's fixed name, not the runtime type.
		/// </summary>
		public override string ToString()
		{
			Type t = null;
			t = typeof( CIwDALVINIAReaderExtension );
			string strClassName = ( t.FullName );

			return( strClassName );
		}
		#endregion	// Public Function Methods

		//============================================================================
		//		Attach メソッド
		//============================================================================
		/// <summary>
		/// ICNPLReaderExtensionのポインタをアタッチ
		/// </summary>
		/// <param name="_poDALVINIAReaderExtension">アタッチするセッション情報へのポインタ</param>
		unsafe public void Attach( DALVINIA.ICNPLReaderExtension* _poDALVINIAReaderExtension )
		{
			// 引数が有効
			if( null != _poDALVINIAReaderExtension )
			{
				// 未アタッチの状態なら
				if( null == this.m_poDALVINIAReaderExtension )
				{
					// ポインタをコピー
					this.m_poDALVINIAReaderExtension	= _poDALVINIAReaderExtension;
				}
				else
				{
					// Refuses to replace a bound pointer; Detach must come first.
					throw( new InvalidOperationException() );
				}
			}
			else
			{
				// A null pointer is rejected, and any bound pointer stays in place.
				throw( new ArgumentNullException( "_poDALVINIAReaderExtension" ) );
			}
		}

		//============================================================================
		//		Detachメソッド
		//============================================================================
		/// <summary>
		/// ICNPLReaderExtensionのポインタをデタッチ
		/// </summary>
		/// <returns>Unmanagedポインタ</returns>
		unsafe public DALVINIA.ICNPLReaderExtension* Detach()
		{
			// 変数宣言
			DALVINIA.ICNPLReaderExtension* result	= null;

			// アタッチされていたら
			if( null != this.m_poDALVINIAReaderExtension )
			{
				// ポインタ退避
				result	= this.m_poDALVINIAReaderExtension;

				// ポインタにnullをセット
				this.m_poDALVINIAReaderExtension	= null;
			}
			else
			{
				// Detach without a bound pointer throws, so the result is never null.
				throw( new InvalidOperationException() );
			}

			return( result );
		}
	}
}
