/*
 * Crops and lays out in-memory BMP images with GDI. Each operation builds one DIB section for the
 * source and one for the output, blits between their memory DCs, and hands the rebuilt header and
 * output bits to a save delegate. That delegate copies them into a managed array or a new HGlobal
 * block. Every public entry point goes through trimCore or layoutCore, which copy the source
 * pixels into their own DIB section before invoking the caller's delete callback, so the input
 * memory can be released before drawing. The output bits live in the destination DIB section,
 * which is freed in the finally block, so each save delegate must copy them during its call.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.DocumentModel.ImageEdit.ImageCorrect.Unmanaged {
	internal static class CDtBitmapEditor {
		/// <summary>
		/// Invoked once the source pixels have been copied into a DIB section, letting the owner
		/// free the input image early.
		/// </summary>
		public delegate void DeleteInputMemoryDelegate();
		/// <summary>
		/// Receives the rebuilt header bytes and a pointer to the output pixels; the pointer is
		/// valid only for the duration of the call.
		/// </summary>
		private delegate void SaveOutputMemoryDelegate( byte[] i_bitmapHeader , IntPtr i_bitmasBits , int i_bitmapBitsSize );
		/// <summary>
		/// Crops a region of i_trimSize centered on an unmanaged BMP and returns it as a new
		/// managed image.
		/// </summary>
		public static CDtCorrectImageData TrimUnmanagedToManaged( IntPtr i_sourceImageMemory , DeleteInputMemoryDelegate i_sourceImageDeleteCallback , Size i_trimSize ) { 
			CDtCorrectImageData trimResultImage = null;
			NativeMethods.BITMAPINFO inputImageInfo = CDtBitmapUtility.GetBitmapInfo( i_sourceImageMemory );
			// Example: a 1000x800 source trimmed to 600x400 gives offsets 200 and 200; a trim
			// larger than the source gives negative offsets, and trimCore fills the uncovered
			// margins.
			int trimOffsetX = ( inputImageInfo.bmiHeader.biWidth - i_trimSize.Width )/2;
			int trimOffsetY = ( inputImageInfo.bmiHeader.biHeight - i_trimSize.Height )/2;
			// Copies the header and the pixel bits out of the destination DIB section into one
			// contiguous array before trimCore frees that section.
			SaveOutputMemoryDelegate saveDelegate = delegate( byte[] i_headerArray , IntPtr i_bitmasBits , int i_bitmapBitsSize ) {
				byte[] outputImageData = new byte[ i_headerArray.Length + i_bitmapBitsSize ];
				Array.Copy( i_headerArray , outputImageData , i_headerArray.Length );
				Marshal.Copy( i_bitmasBits , outputImageData , i_headerArray.Length , i_bitmapBitsSize );
				trimResultImage = new CDtCorrectImageData( outputImageData );
			};
			trimCore( i_sourceImageMemory , i_sourceImageDeleteCallback , trimOffsetX , trimOffsetY , i_trimSize.Width , i_trimSize.Height , saveDelegate);
			return trimResultImage;
		}

		/// <summary>
		/// Crops the region at i_trimLeftTop from a managed BMP and returns it as a new HGlobal
		/// block, which the caller then owns and must free.
		/// </summary>
		public static void TrimManagedToUnmanaged( CDtCorrectImageData i_sourceImageData , DeleteInputMemoryDelegate i_sourceImageDeleteCallback , Point i_trimLeftTop , Size i_trimSize , out IntPtr o_destMemory , out int o_destMemorySize ) {
			o_destMemory = IntPtr.Zero;
			o_destMemorySize = 0;

			IntPtr destMemeory = IntPtr.Zero;
			int destMemorySize = 0;

			// The whole managed image is copied to a temporary unmanaged block because trimCore
			// reads its header and bits through a pointer.
			int sourceImageSize = i_sourceImageData.GetImageLength();
			IntPtr sourceImageMemory = CDtBitmapUtility.CreateUnmanagedMemory( i_sourceImageData , sourceImageSize );
			// Checks that the header and pixel data fit within the copied length before any GDI
			// work; on failure the temporary block is freed and the caller's callback has not run
			// yet, so the managed input is untouched.
			if ( !hasBitmapBits( sourceImageMemory , sourceImageSize ) ) {
				CDtBitmapUtility.DeleteUnmanagedMemory( sourceImageMemory );
				throw new InvalidOperationException( "ビットマップのデータサイズが不正です." );
			}
			// sourceImageDataは => InputMemoryNativeで使用 => 寿命切る
			if ( null != i_sourceImageDeleteCallback )
				i_sourceImageDeleteCallback.Invoke();// InputSource解放.

			// Frees the temporary unmanaged copy once trimCore has copied its bits into the source
			// DIB section.
			DeleteInputMemoryDelegate localInputImageDeleteCallback = delegate() {
				CDtBitmapUtility.DeleteUnmanagedMemory(sourceImageMemory);// Temp画像.
				sourceImageMemory = IntPtr.Zero;
			};
			SaveOutputMemoryDelegate saveDelegate = delegate( byte[] i_bitmapHeader , IntPtr i_bitmasBits , int i_bitmapBitsSize ) {
				destMemorySize = i_bitmapHeader.Length + i_bitmapBitsSize;// #bug3683 outputSizeが適切じゃなかった => Header取得できなかった => FormIDを取得できなかった.
				destMemeory = Marshal.AllocHGlobal( destMemorySize );
				// The block holds the header immediately followed by the pixel bits, the same
				// layout the rest of this class reads.
				Marshal.Copy( i_bitmapHeader , 0 , destMemeory , i_bitmapHeader.Length );
				NativeMethods.CopyMemory( destMemeory + i_bitmapHeader.Length , i_bitmasBits , i_bitmapBitsSize );
			};
			trimCore( sourceImageMemory , localInputImageDeleteCallback , i_trimLeftTop.X , i_trimLeftTop.Y , i_trimSize.Width , i_trimSize.Height , saveDelegate );

			o_destMemory = destMemeory;
			o_destMemorySize = destMemorySize;
		}

		/// <summary>
		/// Places the source manuscript rectangle onto a new canvas of i_destSize at
		/// i_destManuscriptLeftTop and returns the canvas as a managed image; the delete callback
		/// is forwarded unchanged, so the caller decides what is freed.
		/// </summary>
		public static CDtCorrectImageData LayoutUnmanagedToManaged( IntPtr i_sourceMemory , DeleteInputMemoryDelegate i_sourceImageDeleteCallback , Point i_sourceManuscriptLeftTop , Size i_sourceManuscriptSize , Point i_destManuscriptLeftTop , Size i_destSize ) {
			CDtCorrectImageData composeResultImage = null;
			SaveOutputMemoryDelegate saveDelegate = delegate( byte[] i_bitmapHeader , IntPtr i_bitmapBitsPtr , int i_bitmapBitsSize ){
				byte[] outputImageData = new byte[i_bitmapHeader.Length+i_bitmapBitsSize];
				Array.Copy(i_bitmapHeader , outputImageData , i_bitmapHeader.Length);
				Marshal.Copy(i_bitmapBitsPtr , outputImageData , i_bitmapHeader.Length , i_bitmapBitsSize);
				composeResultImage = new CDtCorrectImageData(outputImageData);
			};
			layoutCore( i_sourceMemory , i_sourceManuscriptLeftTop.X , i_sourceManuscriptLeftTop.Y , i_sourceManuscriptSize.Width , i_sourceManuscriptSize.Height , i_sourceImageDeleteCallback , i_destManuscriptLeftTop.X , i_destManuscriptLeftTop.Y , i_destSize.Width , i_destSize.Height , saveDelegate );
			return composeResultImage;
		}

		/// <summary>
		/// Produces an image of i_trimWidth by i_trimHeight whose origin maps to (i_trimX, i_trimY)
		/// in the source; bit depth, palette and resolution come from the source header.
		/// </summary>
		private static void trimCore( IntPtr i_sourceImageMemory , DeleteInputMemoryDelegate i_sourceImageDeleteCallback , int i_trimX , int i_trimY , int i_trimWidth , int i_trimHeight , SaveOutputMemoryDelegate i_destImageCallback ) {
			IntPtr hdcDesktop = IntPtr.Zero;
			IntPtr hdcSource = IntPtr.Zero;
			IntPtr bitmapSource = IntPtr.Zero;
			IntPtr prevBitmapSourceObject = IntPtr.Zero;
			IntPtr hdcDest = IntPtr.Zero;
			IntPtr destBitmap = IntPtr.Zero;
			IntPtr prevBitmapDestObject = IntPtr.Zero;

			try {

				// The parsed info and the raw header bytes are taken before the delete callback
				// runs, because the source memory may be gone afterwards.
				NativeMethods.BITMAPINFO inputImageInfo = CDtBitmapUtility.GetBitmapInfo(i_sourceImageMemory);
				byte[] inputBitmapHeaderArray = CDtBitmapUtility.GetBitmapHeaderArray(i_sourceImageMemory);

				// The screen DC serves only as the template for the two compatible memory DCs and
				// is released last in finally.
				hdcDesktop = getDC(IntPtr.Zero);// デスクトップ全体を表わすデバイスコンテキスト

				IntPtr sourceBitmapBits = IntPtr.Zero;
				hdcSource = createCompatibleDC(hdcDesktop);
				bitmapSource = createDIBSection(hdcSource , ref inputImageInfo , out sourceBitmapBits);
				prevBitmapSourceObject = selectObject(hdcSource , bitmapSource);
				// copyBitmapBits sizes the copy from the source header, so the DIB section must be
				// created from that same header, as it is here.
				copyBitmapBits(i_sourceImageMemory , sourceBitmapBits);
				if ( null != i_sourceImageDeleteCallback ) {
					i_sourceImageDeleteCallback.Invoke();
					// Zeroed so nothing below reads the freed source memory.
					i_sourceImageMemory = IntPtr.Zero;
				}

				NativeMethods.BITMAPINFO outputImageInfo = CDtBitmapUtility.CloneBitmapInfo(inputImageInfo , i_trimWidth , i_trimHeight);
				IntPtr bitmapDestBits = IntPtr.Zero;
				hdcDest = createCompatibleDC(hdcDesktop);
				destBitmap = createDIBSection(hdcDest , ref outputImageInfo , out bitmapDestBits);
				prevBitmapDestObject = selectObject(hdcDest , destBitmap);

				// Areas of the output that fall outside the source image are painted next by
				// fillOuterRect.
				bitBlt( hdcDest , 0 , 0 , outputImageInfo.bmiHeader.biWidth , outputImageInfo.bmiHeader.biHeight , hdcSource , i_trimX , i_trimY );

				var outerRect = new NativeMethods.RECT {
					Left = 0 ,
					Top = 0 ,
					Right = outputImageInfo.bmiHeader.biWidth ,
					Bottom = outputImageInfo.bmiHeader.biHeight
				};
				// innerRect is the source image in output coordinates: a 400-wide source with
				// i_trimX = -100 spans 100 to 500, so in a 600-wide output the bands 0-100 and
				// 500-600 get filled.
				var innerRect = new NativeMethods.RECT {
					Left = i_trimX*-1 ,
					Top = i_trimY*-1 ,
					Right = inputImageInfo.bmiHeader.biWidth - i_trimX ,
					Bottom = inputImageInfo.bmiHeader.biHeight - i_trimY
				};

				fillOuterRect( hdcDest , outerRect , innerRect );

				// The source DC and bitmap are released as soon as the blit is done, and zeroed so
				// the finally block skips them.
				selectObject( hdcSource , prevBitmapSourceObject );
				prevBitmapSourceObject = IntPtr.Zero;
				deleteObject( ref bitmapSource );
				deleteDC( ref hdcSource );

				// The header is rebuilt from the saved input bytes with the new width, height,
				// file size and, if it was nonzero, image size; the palette is kept.
				var outputBitmapHeaderArray = CDtBitmapUtility.CloneBitmapHeaderArray( inputBitmapHeaderArray , i_trimWidth , i_trimHeight , inputImageInfo.bmiHeader.biBitCount );
				var outputBitmapBitsSize = CDtBitmapUtility.GetBitsSize( outputImageInfo );

				// The callback runs while destBitmap still exists, because bitmapDestBits points
				// into it and it is deleted in finally.
				if(null != i_destImageCallback)
					i_destImageCallback.Invoke( outputBitmapHeaderArray , bitmapDestBits , outputBitmapBitsSize );

			} finally {
				// Each DC gets its original object back before its bitmap and then the DC itself
				// are deleted; handles already zeroed are skipped by the helpers.
				selectObject(hdcDest , prevBitmapDestObject);
				prevBitmapDestObject = IntPtr.Zero;
				deleteObject(ref destBitmap);
				deleteDC(ref hdcDest);

				selectObject( hdcSource , prevBitmapSourceObject );
				prevBitmapSourceObject = IntPtr.Zero;
				deleteObject( ref bitmapSource );
				deleteDC( ref hdcSource );

				releaseDC( IntPtr.Zero , ref hdcDesktop );
			}
		}
		
		/// <summary>
		/// Unlike trimCore, the whole output is cleared first and then one rectangle is copied, so
		/// no margin calculation is needed.
		/// </summary>
		private static void layoutCore( IntPtr i_sourceImageMemory , int i_sourceManuscriptLeftTopX , int i_sourceManuscriptLeftTopY , int i_sourceManuscriptWidth , int i_sourceManuscriptHeight , DeleteInputMemoryDelegate i_sourceImageDeleteCallback , int i_destManuscriptLeftTopX , int i_destManuscriptLeftTopY , int i_destWidth , int i_destHeight , SaveOutputMemoryDelegate i_destImageCallback ) {
			IntPtr hdcDesktop = IntPtr.Zero;
			IntPtr hdcSource = IntPtr.Zero;
			IntPtr bitmapSource = IntPtr.Zero;
			IntPtr prevBitmapSourceObject = IntPtr.Zero;
			IntPtr hdcDest = IntPtr.Zero;
			IntPtr destBitmap = IntPtr.Zero;
			IntPtr prevBitmapDestObject = IntPtr.Zero;

			try {

				NativeMethods.BITMAPINFO inputImageInfo = CDtBitmapUtility.GetBitmapInfo(i_sourceImageMemory);
				byte[] inputBitmapHeaderArray = CDtBitmapUtility.GetBitmapHeaderArray(i_sourceImageMemory);

				hdcDesktop = getDC(IntPtr.Zero);// デスクトップ全体を表わすデバイスコンテキスト

				IntPtr sourceBitmapBits = IntPtr.Zero;
				hdcSource = createCompatibleDC(hdcDesktop);
				bitmapSource = createDIBSection(hdcSource, ref inputImageInfo, out sourceBitmapBits);
				prevBitmapSourceObject = selectObject(hdcSource, bitmapSource);
				copyBitmapBits(i_sourceImageMemory, sourceBitmapBits);
				if (null != i_sourceImageDeleteCallback) {
					i_sourceImageDeleteCallback.Invoke();
					i_sourceImageMemory = IntPtr.Zero;
				}
				
				NativeMethods.BITMAPINFO outputImageInfo = CDtBitmapUtility.CloneBitmapInfo(inputImageInfo, i_destWidth, i_destHeight);
				IntPtr bitmapDestBits = IntPtr.Zero;
				hdcDest = createCompatibleDC(hdcDesktop);
				destBitmap = createDIBSection(hdcDest, ref outputImageInfo, out bitmapDestBits);
				prevBitmapDestObject = selectObject(hdcDest, destBitmap);
				
				// Clears the entire canvas with stock object 0, so everything outside the copied
				// manuscript gets a uniform fill.
				fillRect(hdcDest, 0, 0, i_destWidth, i_destHeight, 0);
				
				// Example: a 300x200 manuscript at (50,40) in the source, placed at (10,10),
				// covers 10 to 310 by 10 to 210 of the canvas.
				bitBlt(hdcDest , i_destManuscriptLeftTopX , i_destManuscriptLeftTopY , i_sourceManuscriptWidth , i_sourceManuscriptHeight , hdcSource , i_sourceManuscriptLeftTopX , i_sourceManuscriptLeftTopY );
				
				selectObject(hdcSource, prevBitmapSourceObject);
				prevBitmapSourceObject = IntPtr.Zero;
				deleteObject(ref bitmapSource);
				deleteDC(ref hdcSource);

				var outputBitmapHeaderArray = CDtBitmapUtility.CloneBitmapHeaderArray( inputBitmapHeaderArray, i_destWidth, i_destHeight, inputImageInfo.bmiHeader.biBitCount );
				var outputBitmapBitsSize = CDtBitmapUtility.GetBitsSize( outputImageInfo );

				if(null != i_destImageCallback)
					i_destImageCallback.Invoke( outputBitmapHeaderArray, bitmapDestBits, outputBitmapBitsSize );

			} finally {

				selectObject(hdcDest, prevBitmapDestObject);
				prevBitmapDestObject = IntPtr.Zero;
				deleteObject(ref destBitmap);
				deleteDC(ref hdcDest);

				selectObject(hdcSource, prevBitmapSourceObject);
				prevBitmapSourceObject = IntPtr.Zero;
				deleteObject(ref bitmapSource);
				deleteDC(ref hdcSource);

				releaseDC(IntPtr.Zero, ref hdcDesktop);

			}
		}

#region "NativeMethodsラップ"

		/// <summary>
		/// Passing IntPtr.Zero returns the DC of the whole screen; the result is not checked here.
		/// </summary>
		private static IntPtr getDC(IntPtr i_hdc) {
			return NativeMethods.GetDC(i_hdc);
		}

		private static IntPtr createCompatibleDC(IntPtr i_hdc) {
			IntPtr hdc = NativeMethods.CreateCompatibleDC(i_hdc);
			if ( IntPtr.Zero == hdc ) {
				throw new InvalidOperationException("ディスプレイDC互換のDC作成に失敗しました.");
			}
			return hdc;
		}

		/// <summary>
		/// Throws only when creation fails and the last Win32 error is nonzero; a zero handle with
		/// error 0 is returned to the caller.
		/// </summary>
		private static IntPtr createDIBSection( IntPtr i_hdc , ref NativeMethods.BITMAPINFO io_bitmapInfo , out IntPtr o_ppvBits ) {
			IntPtr ret = NativeMethods.CreateDIBSection( i_hdc , ref io_bitmapInfo , 0 , out o_ppvBits , IntPtr.Zero , 0 );
			if ( IntPtr.Zero == ret ) {
				int hresult = Marshal.GetLastWin32Error();
				if ( 0 != hresult ) {
					throw new InvalidOperationException( string.Format( CultureInfo.CurrentCulture , "CreateDIBSectionに失敗しました.[{0}]" , hresult ) );
				}
			}
			return ret;
		}

		/// <summary>
		/// Does nothing and returns zero when either handle is zero, which lets cleanup code pass
		/// handles that are already released.
		/// </summary>
		private static IntPtr selectObject( IntPtr i_hdc , IntPtr i_hBObject ) {
			IntPtr result = IntPtr.Zero;
			if ( i_hdc != IntPtr.Zero && i_hBObject != IntPtr.Zero ) {
				result = NativeMethods.SelectObject( i_hdc , i_hBObject );
				if ( IntPtr.Zero == result ) {
					throw new InvalidOperationException( "SelectObjectに失敗." );
				}
			}
			return result;
		}

		/// <summary>
		/// Zeroes the handle after deletion, so a second call on the same variable does nothing.
		/// </summary>
		private static void deleteObject( ref IntPtr io_hObject ) {
			if ( io_hObject != IntPtr.Zero ) {
				NativeMethods.DeleteObject( io_hObject );
				io_hObject = IntPtr.Zero;
			}
		}

		private static void deleteDC( ref IntPtr io_hdc ) {
			if ( io_hdc != IntPtr.Zero ) {
				NativeMethods.DeleteDC( io_hdc );
				io_hdc = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Throws when ReleaseDC reports 0, and zeroes the handle only on success.
		/// </summary>
		private static void releaseDC( IntPtr i_hWnd , ref IntPtr io_hdc ) {
			if ( io_hdc != IntPtr.Zero ) {
				var result = NativeMethods.ReleaseDC( i_hWnd , io_hdc );
				if (0 == result) {
					throw new InvalidOperationException("ReleaseDCに失敗.");
				}
				io_hdc = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Always copies with SRCCOPY; a failure throws only when a nonzero Win32 error was
		/// recorded.
		/// </summary>
		private static void bitBlt( IntPtr i_hdc, int i_XDest, int i_YDest, int i_Width, int i_Height, IntPtr i_hdcSrc, int i_XSrc, int i_YSrc ) {
			bool result = NativeMethods.BitBlt( i_hdc, i_XDest, i_YDest, i_Width, i_Height, i_hdcSrc, i_XSrc, i_YSrc, NativeMethods.TernaryRasterOperations.SRCCOPY );
			if ( !result ) {
				int hresult = Marshal.GetLastWin32Error();
				if ( 0 != hresult ) {
					throw new InvalidOperationException( string.Format( CultureInfo.CurrentCulture , "BitBltに失敗しました.[{0}]" , hresult ) );
				}
			}
		}

		/// <summary>
		/// Each band is painted only when the inner rectangle leaves a gap on that side; the top
		/// and bottom bands span the full width, so corners can be painted twice.
		/// </summary>
		private static void fillOuterRect( IntPtr i_hdc , NativeMethods.RECT i_outerRect , NativeMethods.RECT i_innerRect ) {
			// 左側領域
			if ( i_outerRect.Left < i_innerRect.Left ) {
				fillRect( i_hdc , i_outerRect.Left , i_outerRect.Top , i_innerRect.Left , i_outerRect.Bottom , 0 );
			}
			// 上側領域
			if ( i_outerRect.Top < i_innerRect.Top ) {
				fillRect( i_hdc , i_outerRect.Left , i_outerRect.Top , i_outerRect.Right , i_innerRect.Top , 0 );
			}
			// 右側領域
			if ( i_innerRect.Right < i_outerRect.Right ) {
				fillRect( i_hdc , i_innerRect.Right , i_outerRect.Top , i_outerRect.Right , i_outerRect.Bottom , 0 );
			}
			// 下側領域
			if ( i_innerRect.Bottom < i_outerRect.Bottom ) {
				fillRect( i_hdc , i_outerRect.Left , i_innerRect.Bottom , i_outerRect.Right , i_outerRect.Bottom , 0 );
			}
		}

		/// <summary>
		/// Paints with the brush from GetStockObject(i_stockObject); any return other than 1 is
		/// treated as failure.
		/// </summary>
		private static void fillRect( IntPtr i_hdc , int i_left , int i_top , int i_right , int i_bottom , int i_stockObject ) {
			NativeMethods.RECT outerRect = new NativeMethods.RECT( i_left , i_top , i_right , i_bottom );
			IntPtr hDrawingStockObject = NativeMethods.GetStockObject( i_stockObject );
			if ( 1 != NativeMethods.FillRect( i_hdc , ref outerRect , hDrawingStockObject ) ) {
				throw new InvalidOperationException( "DCでの領域塗りつぶしに失敗しました." );
			}
		}

		/// <summary>
		/// Checks that the header and the pixel rows it describes fit in i_bitmapMemorySize.
		/// Example: a 100x50 image at 24 bpp has stride ((2400+31)/32)*4 = 300, bits of 15000 bytes
		/// and an offset of 54, so at least 15054 bytes are needed.
		/// </summary>
		private static bool hasBitmapBits( IntPtr i_bitmapMemory , int i_bitmapMemorySize ) {
			// A 14-byte file header plus a 40-byte info header; anything shorter cannot be parsed.
			const int minimumHeaderSize = 14 + 40;
			if ( i_bitmapMemorySize < minimumHeaderSize ) return false;
			long bitsOffset = CDtBitmapUtility.GetBitmapBits( i_bitmapMemory ).ToInt64() - i_bitmapMemory.ToInt64();
			if ( i_bitmapMemorySize < bitsOffset ) return false;
			NativeMethods.BITMAPINFO info = CDtBitmapUtility.GetBitmapInfo( i_bitmapMemory );
			long width = info.bmiHeader.biWidth;
			long height = Math.Abs( ( long ) info.bmiHeader.biHeight );
			long stride = ( ( ( width * info.bmiHeader.biBitCount ) + 31 ) / 32 ) * 4;
			// Sizes are computed as long and rejected above int.MaxValue, so the later int-based
			// size calculations stay in range; a height of 0 passes with a bits size of 0.
			if ( width <= 0 || stride > int.MaxValue ) return false;
			long bitsSize = stride * height;
			if ( bitsSize > int.MaxValue ) return false;
			return bitsOffset + bitsSize <= i_bitmapMemorySize;
		}

		private static void copyBitmapBits( IntPtr i_sourceImage , IntPtr i_destBitmapBits ) {
			// Both the source address and the byte count come from the source header, so the
			// destination must have been sized from that same header.
			IntPtr sourceBitmapBits = CDtBitmapUtility.GetBitmapBits( i_sourceImage );
			int sourceBitmapBitsSize = CDtBitmapUtility.GetBitsSize( i_sourceImage );
			NativeMethods.CopyMemory( i_destBitmapBits , sourceBitmapBits , sourceBitmapBitsSize );
		}

#endregion
	}
}
