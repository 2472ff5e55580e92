using System;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common;
using Selnevel.iW.Common.Library.Log;


namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
	/// <summary>
	/// CIwImageInfo クラス
	/// </summary>
	public class CIwDALVINIAImageInfo
	{
		/// <summary>
		/// Null means nothing is attached. The shown code never frees this pointer.
		/// </summary>
		unsafe private DALVINIA.ICNPLImageInfo*	m_poImageInfo;	//!< 操作対象となる unmanaged ImageInfo
		#region Public Function Methods
		public override string ToString()
		{
			Type t = null;
			t = typeof( CIwDALVINIAImageInfo );
			string strClassName = ( t.FullName );

			return( strClassName );
		}
		#endregion	// Public Function Methods
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="poImageInfo">ICNPLImageInfoオブジェクトへのポインタ</param>
		unsafe internal CIwDALVINIAImageInfo( DALVINIA.ICNPLImageInfo* poImageInfo )
		{
			// A null pointer makes this constructor throw ArgumentNullException.
			Attach( poImageInfo );
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		internal CIwDALVINIAImageInfo()
		{
		}
		
		/// <summary>
		/// 指定したICNPLImageInfo型のポインタ(unmanaged)から管理クラスのインスタンスを生成します。
		/// </summary>
		/// <param name="poImageInfo">ICNPLImageInfo構造体の以後インタ</param>
		unsafe internal void Attach( DALVINIA.ICNPLImageInfo* poImageInfo )
		{
			// 引数チェック
			if( null == poImageInfo )
			{
				// The null check comes first, so a null argument never reaches the
				// already-attached check.
				throw( new ArgumentNullException( "poImageInfo" ) );
			}

			// アタッチ
			if( null == this.m_poImageInfo )
			{
				this.m_poImageInfo	= poImageInfo;
			}
			else
			{
				// Attaching while a pointer is held is refused; Detach first to replace it.
				throw( new InvalidOperationException() );
			}
		}

		/// <summary>
		/// ICNPLImageInfoのポインタをデタッチする
		/// </summary>
		/// <returns>ポインタ</returns>
		unsafe internal DALVINIA.ICNPLImageInfo* Detach()
		{
			// 変数宣言
			DALVINIA.ICNPLImageInfo* result	= null;

			// デタッチ
			if( null != this.m_poImageInfo )
			{
				// The field is cleared after the value is saved, so the wrapper can be attached
				// again and stops referring to the object.
				result	= this.m_poImageInfo;
				this.m_poImageInfo	= null;
			}
			else
			{
				throw( new InvalidOperationException() );
			}

			return( result );
		}

		/// <summary>
		/// UnmanagedCoreのポインタが有効か検証
		/// </summary>
		unsafe private void verifyAccessUnmanagedInstance()
		{
			// Throws InvalidOperationException when no pointer is attached, before any native
			// access is tried.
			if( null == this.m_poImageInfo )
			{
				throw new InvalidOperationException();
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
			// The 16-bit engine code maps by value to IwErrorCode. This method always throws.
			IwErrorCode errorCode = (IwErrorCode)i_errorCode;
			throw new CIwAPIException( errorCode, i_detailedErrorCode );
		}
	}
}
