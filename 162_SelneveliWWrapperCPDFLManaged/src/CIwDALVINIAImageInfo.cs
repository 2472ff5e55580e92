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

		#region engine calls
		/// <summary>
		/// Resource name of the image on its page.
		/// </summary>
		/// <exception cref="InvalidOperationException">Nothing is attached.</exception>
		/// <exception cref="CIwAPIException">The engine failed.</exception>
		unsafe public string GetResourceName()
		{
			verifyAccessUnmanagedInstance();
			string resourceName = null;
			uint detailedErrorCode = 0;
			ushort errorCode = this.m_poImageInfo->GetResourceName( out resourceName, out detailedErrorCode );
			checkImageInfoError( errorCode, detailedErrorCode );
			return( resourceName );
		}

		/// <summary>
		/// Page (from 0) the image is drawn on.
		/// </summary>
		/// <exception cref="InvalidOperationException">Nothing is attached.</exception>
		/// <exception cref="CIwAPIException">The engine failed.</exception>
		unsafe public void GetPageNumber( ref int o_pageNumber )
		{
			verifyAccessUnmanagedInstance();
			int pageNumber = 0;
			uint detailedErrorCode = 0;
			ushort errorCode = this.m_poImageInfo->GetPageNumber( out pageNumber, out detailedErrorCode );
			checkImageInfoError( errorCode, detailedErrorCode );
			o_pageNumber = pageNumber;
		}

		/// <summary>
		/// Format of the image data.
		/// </summary>
		/// <exception cref="InvalidOperationException">Nothing is attached.</exception>
		/// <exception cref="CIwAPIException">The engine failed.</exception>
		unsafe public void GetImageFormat( ref IwImageFormat o_imageFormat )
		{
			verifyAccessUnmanagedInstance();
			int imageFormat = 0;
			uint detailedErrorCode = 0;
			ushort errorCode = this.m_poImageInfo->GetImageFormat( out imageFormat, out detailedErrorCode );
			checkImageInfoError( errorCode, detailedErrorCode );
			o_imageFormat = (IwImageFormat)imageFormat;
		}

		/// <summary>
		/// Size the image is shown at on the page (points).
		/// </summary>
		/// <exception cref="InvalidOperationException">Nothing is attached.</exception>
		/// <exception cref="CIwAPIException">The engine failed.</exception>
		unsafe public void GetScaleSize( ref IW_DALVINIA_FIXED o_scaleWidth, ref IW_DALVINIA_FIXED o_scaleHeight )
		{
			verifyAccessUnmanagedInstance();
			int scaleWidth = 0;
			int scaleHeight = 0;
			uint detailedErrorCode = 0;
			ushort errorCode = this.m_poImageInfo->GetScaleSize( out scaleWidth, out scaleHeight, out detailedErrorCode );
			checkImageInfoError( errorCode, detailedErrorCode );
			o_scaleWidth = scaleWidth;
			o_scaleHeight = scaleHeight;
		}

		/// <summary>
		/// Size of the image in pixels.
		/// </summary>
		/// <exception cref="InvalidOperationException">Nothing is attached.</exception>
		/// <exception cref="CIwAPIException">The engine failed.</exception>
		unsafe public void GetPixelSize( ref int o_pixelWidth, ref int o_pixelHeight )
		{
			verifyAccessUnmanagedInstance();
			int pixelWidth = 0;
			int pixelHeight = 0;
			uint detailedErrorCode = 0;
			ushort errorCode = this.m_poImageInfo->GetPixelSize( out pixelWidth, out pixelHeight, out detailedErrorCode );
			checkImageInfoError( errorCode, detailedErrorCode );
			o_pixelWidth = pixelWidth;
			o_pixelHeight = pixelHeight;
		}

		/// <summary>
		/// Bits per colour component of the image.
		/// </summary>
		/// <exception cref="InvalidOperationException">Nothing is attached.</exception>
		/// <exception cref="CIwAPIException">The engine failed.</exception>
		unsafe public void GetBitsPerComponent( ref int o_bitPerComponent )
		{
			verifyAccessUnmanagedInstance();
			int bitsPerComponent = 0;
			uint detailedErrorCode = 0;
			ushort errorCode = this.m_poImageInfo->GetBitsPerComponent( out bitsPerComponent, out detailedErrorCode );
			checkImageInfoError( errorCode, detailedErrorCode );
			o_bitPerComponent = bitsPerComponent;
		}

		/// <summary>
		/// Name of the colour space of the image ("DeviceRGB", ...).
		/// </summary>
		/// <exception cref="InvalidOperationException">Nothing is attached.</exception>
		/// <exception cref="CIwAPIException">The engine failed.</exception>
		unsafe public string GetColorSpace()
		{
			verifyAccessUnmanagedInstance();
			string colorSpace = null;
			uint detailedErrorCode = 0;
			ushort errorCode = this.m_poImageInfo->GetColorSpace( out colorSpace, out detailedErrorCode );
			checkImageInfoError( errorCode, detailedErrorCode );
			return( colorSpace );
		}

		/// <summary>
		/// Throws the matching CIwAPIException for an engine error code other than success (0).
		/// </summary>
		private static void checkImageInfoError( ushort i_errorCode, uint i_detailedErrorCode )
		{
			if( 0 != i_errorCode )
			{
				throwDalviniaError( i_errorCode, i_detailedErrorCode );
			}
		}
		#endregion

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
