/*
 * Reads and rewrites BMP headers laid out in memory as a 14-byte file header, a 40-byte info
 * header, a palette whose length depends only on bit depth, and then the pixel rows. Pointer-based
 * helpers find these parts in unmanaged memory by adding fixed offsets. The array-based helpers
 * patch width, height, sizes and resolution at fixed byte positions. Every size comes from
 * CDtBitmapTool, which rounds each row up to a 4-byte boundary, and biClrUsed is never consulted
 * when locating the pixels.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.DocumentModel.ImageEdit.ImageCorrect.Unmanaged {
	internal static class CDtBitmapUtility {
#region "内部クラス CDtBitmapTool"

		private static class CDtBitmapTool {
			/// <summary>
			/// カラーパレット数を返す
			/// </summary>
			/// <param name="nBitCount"> number of bits-per-pixel. 1,4,8,16,24,32</param>
			public static int GetClrUsedNum( ushort nBitCount ) {
				int nColors = 0;
				// 1, 4 and 8 bpp give 2, 16 and 256 entries; 16, 24, 32 and any other depth give
				// 0, meaning no palette is read or skipped.
				switch ( nBitCount ) {
					case 1:
						nColors = ( 0x01 << 1 );
						break;
					case 4:
						nColors = ( 0x01 << 4 );
						break;
					case 8:
						nColors = ( 0x01 << 8 );
						break;
					case 16:
						nColors = 0;
						break;
					case 24:
						nColors = 0;
						break;
					case 32:
						nColors = 0;
						break;
				}
				return nColors;
			}

			/// <summary>
			/// ビット配列サイズを計算.
			/// </summary>
			public static int GetBitsSize( int nWidth, int nHeight, ushort nBitCount ) {
				// Rows are padded to 4 bytes: width 10 at 1 bpp takes (10+31)/32*4 = 4 bytes, and
				// at 24 bpp (240+31)/32*4 = 32 bytes; a height of -5 counts as 5, so the 24 bpp
				// image needs 160 bytes.
				return GetBitsWidthByte( nWidth, nBitCount ) * GetBitsAbsHeight( nHeight );
			}

			/// <summary>
			/// ビットマップ画像が格納される幅(バイト数)を返す.
			/// </summary>
			/// <param name="nWidth">ビットマップの幅.</param>
			/// <param name="nBitCount">ビットマップの1ピクセル当たりの色数.</param>
			/// <returns>指定された大きさの画像を格納する幅(バイト).</returns>
			public static int GetBitsWidthByte( int nWidth, ushort nBitCount ) {
				// アライメント(ワード境界=4バイト)
				return ( ( ( nWidth * nBitCount ) + 31 ) / 32 ) * 4;
			}

			/// <summary>
			/// neative高さを除去
			/// </summary>
			public static int GetBitsAbsHeight( int nHeight ) {
				// A negative height marks a top-down bitmap; only its magnitude matters for sizes.
				if ( nHeight < 0 ) {
					return ( -1 * nHeight );
				}
				return nHeight;
			}

			// BITMAPINFO構造体のサイズ(ビットマップデータが無いとして )を計算しなおす
			public static int GetInfoSize( ushort nBitCount ) {
				// A 40-byte info header plus 4 bytes per palette entry: 8 bpp gives 40 + 256*4 =
				// 1064, and 24 bpp gives 40.
				return 40 + ( GetClrUsedNum( nBitCount ) * 4 );
			}
		}

#endregion



		internal static CDtCorrectImageData CreateManagedMemory( IntPtr i_managedImage , Int32 i_managedImageSize ) {
			// Copies exactly i_managedImageSize bytes from the pointer into a new array; the
			// source memory is not freed.
			byte[] outputImageData = new byte[i_managedImageSize];
			Marshal.Copy( i_managedImage , outputImageData , 0 , i_managedImageSize );
			return new CDtCorrectImageData( outputImageData );
		}

		internal static IntPtr CreateUnmanagedMemory( CDtCorrectImageData i_managedImage , Int32 i_managedImageSize ) {
			// The returned HGlobal block belongs to the caller and is released with
			// DeleteUnmanagedMemory; i_managedImageSize must not exceed the image length.
			IntPtr unmagedImageBitmapData = Marshal.AllocHGlobal(i_managedImageSize);
			Marshal.Copy(i_managedImage.GetImage(), 0, unmagedImageBitmapData, i_managedImageSize);
			return unmagedImageBitmapData;
		}
		
		internal static void DeleteUnmanagedMemory( IntPtr i_unmagedMemory ) {
			// Zero pointers are ignored, so passing an unset pointer is allowed.
			if ( IntPtr.Zero != i_unmagedMemory )
				Marshal.FreeHGlobal( i_unmagedMemory );
		}

		internal static NativeMethods.BITMAPINFO GetBitmapInfo( IntPtr i_bitmapMemory ) {
			// bitsCount holds the palette entry count, which decides whether palette bytes follow
			// the header.
			int bitsCount = CDtBitmapTool.GetClrUsedNum( getBitsCount( i_bitmapMemory ) );
			int bitmapInfoSize = getBitmapInfoSize( i_bitmapMemory );
			byte[] bitmapInfoArray = new byte[bitmapInfoSize];
			Marshal.Copy( getBitmapInfoPtr( i_bitmapMemory ) , bitmapInfoArray , 0 , bitmapInfoSize );
			NativeMethods.BITMAPINFO bitmapInfo = new NativeMethods.BITMAPINFO();
			// BITMAPINFOHEADER
			int start = 0;
			// Fields are read in BITMAPINFOHEADER order at little-endian offsets 0 to 36 of the
			// info header.
			bitmapInfo.bmiHeader.biSize = BitConverter.ToUInt32( bitmapInfoArray , start ); start +=4;
			bitmapInfo.bmiHeader.biWidth = BitConverter.ToInt32( bitmapInfoArray , start ); start += 4;
			bitmapInfo.bmiHeader.biHeight = BitConverter.ToInt32( bitmapInfoArray , start ); start += 4;
			bitmapInfo.bmiHeader.biPlanes = BitConverter.ToUInt16( bitmapInfoArray , start ); start += 2;
			bitmapInfo.bmiHeader.biBitCount = BitConverter.ToUInt16( bitmapInfoArray , start ); start += 2;
			bitmapInfo.bmiHeader.biCompression = BitConverter.ToUInt32( bitmapInfoArray , start ) ; start += 4;
			bitmapInfo.bmiHeader.biSizeImage = BitConverter.ToUInt32( bitmapInfoArray , start ); start += 4;
			bitmapInfo.bmiHeader.biXPelsPerMeter = BitConverter.ToInt32( bitmapInfoArray , start ) ; start += 4;
			bitmapInfo.bmiHeader.biYPelsPerMeter = BitConverter.ToInt32( bitmapInfoArray , start ); start += 4;
			bitmapInfo.bmiHeader.biClrUsed = BitConverter.ToUInt32( bitmapInfoArray , start ); start += 4;
			bitmapInfo.bmiHeader.biClrImportant = BitConverter.ToUInt32( bitmapInfoArray , start ); 
			// カラーパレット
			if (bitsCount>0)
			{
				// Steps past the last 4-byte field to the palette, which starts 40 bytes into the
				// info header.
				start+=4;
				// The colour table is always sized for 256 entries; only the first bitsCount
				// entries are filled and the rest stay zero.
				bitmapInfo.bmiColors = new byte[256*4];
				for( int i = 0 ; i < bitsCount ; i++ ) {
					for( int j = 0 ; j < 4 ; j++ ) {
						bitmapInfo.bmiColors[( i*4 )+j] = bitmapInfoArray[start];
						start++;
					}
				}
			}
			return bitmapInfo;
		}

		internal static byte[] GetBitmapHeaderArray( IntPtr i_bitmapMemory ) {
			// Returns everything before the pixel bits: file header, info header and palette,
			// which is 54 bytes at 24 bpp.
			var bfSize = getBFHeaderSize();
			var biSize = getBitmapInfoSize( i_bitmapMemory );
			byte[] memory = new byte[bfSize+biSize];
			Marshal.Copy( i_bitmapMemory , memory , 0 , bfSize + biSize );
			return memory;
		}

		internal static IntPtr GetBitmapBits( IntPtr i_bitmapMemory ) { 
			// Pixel data is taken to follow the palette directly; the file header's bits-offset
			// field is not read.
			return i_bitmapMemory + getBFHeaderSize() + getBitmapInfoSize( i_bitmapMemory );
		}

		internal static int GetBitsSize( IntPtr i_bitmapMemory ) {
			return getBitsSize( GetBitmapInfo( i_bitmapMemory ) );
		}

		internal static int GetBitsSize( NativeMethods.BITMAPINFO i_bitmapInfo ) {
			return getBitsSize( i_bitmapInfo );
		}

		internal static NativeMethods.BITMAPINFO CloneBitmapInfo( NativeMethods.BITMAPINFO i_sourceBitmapInfo, int i_width, int i_height ) {
			// Copies every header field except width and height, plus the palette when present, so
			// the clone describes a resized image with the same depth and resolution.
			NativeMethods.BITMAPINFO result = new NativeMethods.BITMAPINFO();
			result.bmiHeader.biSize = i_sourceBitmapInfo.bmiHeader.biSize;
			result.bmiHeader.biWidth = i_width;
			result.bmiHeader.biHeight = i_height;
			result.bmiHeader.biPlanes = i_sourceBitmapInfo.bmiHeader.biPlanes;
			result.bmiHeader.biBitCount = i_sourceBitmapInfo.bmiHeader.biBitCount;
			result.bmiHeader.biCompression = i_sourceBitmapInfo.bmiHeader.biCompression;
			// A nonzero biSizeImage is replaced with getBitsSize for the new size, while
			// zero is kept. This matches CloneBitmapHeaderArray.
			if ( 0 != i_sourceBitmapInfo.bmiHeader.biSizeImage ) {
				UInt32 sizeImage = (uint)getBitsSize( i_width , i_height , i_sourceBitmapInfo.bmiHeader.biBitCount );
				result.bmiHeader.biSizeImage = sizeImage;
			} else {
				result.bmiHeader.biSizeImage = i_sourceBitmapInfo.bmiHeader.biSizeImage;
			}
			result.bmiHeader.biXPelsPerMeter = i_sourceBitmapInfo.bmiHeader.biXPelsPerMeter;
			result.bmiHeader.biYPelsPerMeter = i_sourceBitmapInfo.bmiHeader.biYPelsPerMeter;
			result.bmiHeader.biClrUsed = i_sourceBitmapInfo.bmiHeader.biClrUsed;
			result.bmiHeader.biClrImportant = i_sourceBitmapInfo.bmiHeader.biClrImportant;
			if ( null != i_sourceBitmapInfo.bmiColors ) {
				result.bmiColors = new Byte[i_sourceBitmapInfo.bmiColors.Length];
				i_sourceBitmapInfo.bmiColors.CopyTo( result.bmiColors , 0 );
			}
			return result;
		}

		internal static Byte[] CloneBitmapHeaderArray( Byte[] i_sourceBitmapHeaderArray , int i_width , int i_height , ushort i_bitsCount ) {
			// Example: 600x400 at 24 bpp gives a stride of 1800, so the size is 14 + 40 + 1800*400
			// = 720054.
			var fileSize = (uint)getBitmapFileSize( i_width , i_height , i_bitsCount );
			byte[] result = new byte[i_sourceBitmapHeaderArray.Length];
			i_sourceBitmapHeaderArray.CopyTo( result , 0 );
			// Patches the file size at offset 2 and width and height at offsets 18 and 22; all
			// other bytes, including the palette, are copied unchanged.
			BitConverter.GetBytes( fileSize ).CopyTo( result , 2 );
			BitConverter.GetBytes( i_width ).CopyTo( result , 18 );
			BitConverter.GetBytes( i_height ).CopyTo( result , 22 );
			// Offset 34 holds biSizeImage; a zero there is kept, as in CloneBitmapInfo.
			if ( 0 != BitConverter.ToUInt32( i_sourceBitmapHeaderArray , 34 ) ) {
				BitConverter.GetBytes( (uint)getBitsSize( i_width , i_height , i_bitsCount ) ).CopyTo( result , 34 );
			}
			return result;
		}

		/// <summary>
		/// These are the X and Y pixels-per-metre fields, so the array must hold both full headers.
		/// </summary>
		internal static void SetResolution( byte[] i_targetImage , int i_ppmX , int i_ppmY ) {
			// オフセット 38
			BitConverter.GetBytes( i_ppmX ).CopyTo( i_targetImage , 38 );
			// オフセット 42
			BitConverter.GetBytes( i_ppmY ).CopyTo( i_targetImage , 42 );
		}

		internal static bool IsBitmap( byte[] i_targetImage ) {
			// Checks only the two-byte BMP file signature at the start of the array; nothing else
			// in the header is validated.
			byte[] signature = new byte[]{0x42,0x4d};
			byte[] imageByteSig = new byte[2];
			Buffer.BlockCopy( i_targetImage , 0 , imageByteSig , 0 , 2 );
			return signature.SequenceEqual( imageByteSig );
		}

#region "ビットマップメモリ操作系"

		private static IntPtr getBitmapInfoPtr( IntPtr i_bitmapMemory ) {
			return i_bitmapMemory + getBFHeaderSize();
		}

		private static UInt16 getBitsCount(IntPtr i_bitmapMemory){
			byte[] memory = new byte[2];
			// biBitCount sits 14 bytes into the info header, which follows the 14-byte file
			// header, so it is read at absolute offset 28.
			Marshal.Copy( i_bitmapMemory+getBFHeaderSize()+14 , memory , 0 , 2 );
			return BitConverter.ToUInt16(memory, 0);
		}

		private static int getBitmapFileSize(int i_width, int i_height, ushort i_bitCount )
		{ 
			// Feeds the file-size field that CloneBitmapHeaderArray writes.
			return getBFHeaderSize() + getBitmapInfoSize( i_bitCount ) + getBitsSize( i_width , i_height , i_bitCount );
		}

		/// <summary>
		/// BitmapFileHeader
		/// </summary>
		private static int getBFHeaderSize() {
			return 14;
		}

		/// <summary>
		/// BitmapInfo
		/// </summary>
		private static int getBitmapInfoSize(IntPtr i_bitmapMemory){
			return getBitmapInfoSize( getBitsCount( i_bitmapMemory ) );
		}

		private static int getBitmapInfoSize( ushort i_bitsCount ) {
			return CDtBitmapTool.GetInfoSize( i_bitsCount );
		}

		private static int getBitsSize( NativeMethods.BITMAPINFO i_bitmapInfo ) {
			return getBitsSize( i_bitmapInfo.bmiHeader.biWidth , i_bitmapInfo.bmiHeader.biHeight , i_bitmapInfo.bmiHeader.biBitCount );
		}

		private static int getBitsSize( int i_width , int i_height , ushort i_bitsCount ) {
			return CDtBitmapTool.GetBitsSize( i_width , i_height , i_bitsCount );
		}

#endregion

	}
}
