using System;

using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
	/// <summary>
	/// CIwDALVINIASearchManager クラス
	/// </summary>
	public partial class CIwDALVINIASearchManager
	{
		/// <summary>
		/// Null means nothing is attached. The shown code never frees this pointer.
		/// </summary>
		unsafe private DALVINIA.ICNPLSearchManager*		m_poDALVINIASearchManager;	//!< ICNPLSearchManager ポインタ

		#region Public Function Methods
		/// <summary>
		/// typeof names this class, so a derived class would still print this name.
		/// </summary>
		public override string ToString()
		{
			Type t = null;
			t = typeof( CIwDALVINIASearchManager );
			string strClassName = ( t.FullName );

			return( strClassName );
		}
		#endregion	// Public Function Methods

		/// <summary>
		/// 指定したICNPLSearchManager型のポインタ(unmanaged)から管理クラスのインスタンスを生成します。
		/// </summary>
		/// <param name="_poDALVINIASearchManager">ICNPLSearchManager構造体の以後インタ</param>
		unsafe internal CIwDALVINIASearchManager( DALVINIA.ICNPLSearchManager* _poDALVINIASearchManager )
		{
			// Construction is internal, so instances come only from this assembly. A null pointer
			// throws ArgumentNullException here.
			Attach( _poDALVINIASearchManager );
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		internal CIwDALVINIASearchManager()
		{
		}

		//============================================================================
		//		Attach メソッド
		//============================================================================
		/// <summary>
		/// ICNPLSearchManagerのポインタをアタッチ
		/// </summary>
		/// <param name="_poDALVINIASearchManager">アタッチするセッション情報へのポインタ</param>
		unsafe internal void Attach( DALVINIA.ICNPLSearchManager* _poDALVINIASearchManager )
		{
			// 引数が有効
			if( null != _poDALVINIASearchManager )
			{
				// 未アタッチの状態なら
				if( null == this.m_poDALVINIASearchManager )
				{
					// ポインタをコピー
					this.m_poDALVINIASearchManager	= _poDALVINIASearchManager;
				}
				else
				{
					// A held pointer is never overwritten. Detach first to attach another.
					throw( new InvalidOperationException() );
				}
			}
			else
			{
				// A null pointer is refused, so a held pointer is never null.
				throw( new ArgumentNullException( "_poDALVINIASearchManager" ) );
			}
		}

		//============================================================================
		//		Detach メソッド
		//============================================================================
		/// <summary>
		/// ICNPLSearchManagerのポインタをデタッチ
		/// </summary>
		/// <returns>Unmanagedポインタ</returns>
		unsafe internal DALVINIA.ICNPLSearchManager* Detach()
		{
			// 変数宣言
			DALVINIA.ICNPLSearchManager* result	= null;

			// アタッチされていたら
			if( null != this.m_poDALVINIASearchManager )
			{
				// ポインタ退避
				result	= this.m_poDALVINIASearchManager;

				// ポインタにnullをセット
				this.m_poDALVINIASearchManager	= null;
			}
			else
			{
				// Detaching when nothing is attached throws rather than returning null.
				throw( new InvalidOperationException() );
			}

			return( result );
		}
		
		//============================================================================
		//		SearchWord メソッド
		//============================================================================
		/// <summary>
		/// 与えられた文字列の検索
		/// </summary>
		/// <param name="i_PageIndex">開始ページ番号</param>
		/// <param name="i_Words">検索文字列</param>
		/// <param name="i_Mode">検索モード(未サポート)</param>
		public void SearchWord( uint i_PageIndex , string[] i_Words , IwSearchMode i_Mode )
		{
			// Passes the mode through unchanged, with the fourth argument fixed at 0.
			SearchWord( i_PageIndex , i_Words , i_Mode, 0 );
		}

		/// <summary>
		/// 与えられた文字列の検索
		/// </summary>
		/// <param name="i_PageIndex">開始ページ番号</param>
		/// <param name="i_Words">検索文字列</param>
		public void SearchWord( uint i_PageIndex , string[] i_Words )
		{
			// Both the mode and the fourth argument are passed as 0. A literal 0 converts
			// implicitly to the IwSearchMode enum, so no cast is needed.
			SearchWord( i_PageIndex , i_Words , 0 , 0 );
		}

		//============================================================================
		//		GetQuad メソッド
		//============================================================================
		/// <summary>
		/// 文字列の四角形情報の取得
		/// </summary>
		/// <param name="i_WordIndex">文字列インデックス</param>
		/// <returns>四角格情報</returns>
		public CIwQuadInfo[] GetQuad(uint i_WordIndex)
		{
			// The related word index returned through the ref parameter is discarded; callers get
			// only the array.
			uint pulCount = 0;
			return( GetQuad(i_WordIndex,ref pulCount) );
		}

		/// <summary>
		/// UnmanagedCoreのポインタが有効か検証
		/// </summary>
		//============================================================================
		//		engine calls
		//============================================================================
		/// <summary>
		/// Searches a page (from 0) for the words; the hits replace those of the last search.
		/// </summary>
		/// <exception cref="ArgumentNullException">i_Words is null.</exception>
		/// <exception cref="InvalidOperationException">Nothing is attached.</exception>
		/// <exception cref="CIwAPIException">The engine failed.</exception>
		unsafe public void SearchWord( uint i_PageIndex , string[] i_Words , IwSearchMode i_Mode , IwSearchOption i_Option )
		{
			verifyAccessUnmanagedInstance();
			if( null == i_Words )
			{
				throw new ArgumentNullException( "i_Words" );
			}
			uint detailedErrorCode = 0;
			ushort errorCode = m_poDALVINIASearchManager->SearchWord( i_PageIndex , i_Words , (int)i_Mode , (int)i_Option , out detailedErrorCode );
			if( 0 != errorCode )
			{
				throwDalviniaError( errorCode , detailedErrorCode );
			}
		}

		/// <summary>
		/// Number of hits of the last search.
		/// </summary>
		/// <exception cref="InvalidOperationException">Nothing is attached.</exception>
		/// <exception cref="CIwAPIException">The engine failed.</exception>
		unsafe public uint GetNumWords()
		{
			verifyAccessUnmanagedInstance();
			uint numWords = 0;
			uint detailedErrorCode = 0;
			ushort errorCode = m_poDALVINIASearchManager->GetNumWords( out numWords , out detailedErrorCode );
			if( 0 != errorCode )
			{
				throwDalviniaError( errorCode , detailedErrorCode );
			}
			return( numWords );
		}

		/// <summary>
		/// The quadrilaterals of a hit, and the index of the searched word it matches.
		/// </summary>
		/// <exception cref="InvalidOperationException">Nothing is attached.</exception>
		/// <exception cref="CIwAPIException">The engine failed (e.g. no such hit).</exception>
		unsafe public CIwQuadInfo[] GetQuad( uint i_WordIndex , ref uint o_relatedIndex )
		{
			verifyAccessUnmanagedInstance();
			IntPtr quadInfos = IntPtr.Zero;
			uint count = 0;
			uint relatedIndex = 0;
			uint detailedErrorCode = 0;
			ushort errorCode = m_poDALVINIASearchManager->GetQuad( i_WordIndex , out quadInfos , out count , out relatedIndex , out detailedErrorCode );
			if( 0 != errorCode )
			{
				throwDalviniaError( errorCode , detailedErrorCode );
			}
			CIwQuadInfo[] result = new CIwQuadInfo[count];
			for( uint index = 0 ; index < count ; index++ )
			{
				// The blocks belong to the engine (valid until its next call): each is copied out.
				result[index] = new CIwQuadInfo( (IW_QUAD_INFO*)( (byte*)quadInfos + index * sizeof( IW_QUAD_INFO ) ) );
			}
			o_relatedIndex = relatedIndex;
			return( result );
		}

		unsafe private void verifyAccessUnmanagedInstance()
		{
			// 無効な場合
			if( null == m_poDALVINIASearchManager )
			{
				// 例外送出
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
