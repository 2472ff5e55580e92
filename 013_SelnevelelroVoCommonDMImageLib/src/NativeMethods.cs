/*
 * Declares the Kernel32 global-memory functions (size, lock, unlock, free) used on memory handles,
 * together with byte-packed layouts of the Windows bitmap file header, bitmap info header and
 * palette entry. Pack = 1 removes padding, so the file header is 14 bytes, the info header 40 and
 * each palette entry 4, matching the bitmap format. They are classes, not structs, so marshalling
 * calls must use reference semantics.
 */
using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.Common.DMImageLib
{
    /// <summary>
    /// NativeMethodクラス(nativeのメソッドをラッピングして利用)
    /// </summary>
    internal static class NativeMethods
    {
        //nativeメソッドをインポート
        #region nativeメソッドをラップして利用
        [DllImport( "Kernel32", CharSet = CharSet.Auto )]
        internal static extern IntPtr GlobalSize( IntPtr hMem );

        /// <summary>
        /// GlobalLock returns a pointer to the block's first byte. Each successful lock should be
        /// paired with a GlobalUnlock before GlobalFree.
        /// </summary>
        [DllImport( "Kernel32", CharSet = CharSet.Auto )]
        internal static extern IntPtr GlobalLock( IntPtr hMem );

        [DllImport( "Kernel32", CharSet = CharSet.Auto )]
        internal static extern int GlobalUnlock( IntPtr hMem );

        [DllImport( "Kernel32", CharSet = CharSet.Auto )]
        internal static extern IntPtr GlobalFree( IntPtr hMem );
        #endregion

        //nativeメソッド利用ににあたって必要なクラス
        #region nativeメソッド利用ににあたって必要なクラス

        [StructLayout( LayoutKind.Sequential, Pack = 1 )]
        internal class BITMAPFILEHEADER
        {
            /// <summary>
            /// bfType comes first and is 2 bytes. Without Pack = 1, bfSize would be aligned to
            /// offset 4 instead of 2.
            /// </summary>
            public ushort bfType;
            public uint bfSize;
            public ushort bfReserved1;
            public ushort bfReserved2;
            public uint bfOffBits;
        };

        [StructLayout( LayoutKind.Sequential, Pack = 1 )]
        internal class BITMAPINFOHEADER
        {
            /// <summary>
            /// biHeight is signed. A positive value means the rows are stored bottom-up, and a
            /// negative value means top-down.
            /// </summary>
            public uint biSize;
            public int biWidth;
            public int biHeight;
            public ushort biPlanes;
            public ushort biBitCount;
            public uint biCompression;
            public uint biSizeImage;
            public int biXPelsPerMeter;
            public int biYPelsPerMeter;
            public uint biClrUsed;
            public uint biClrImportant;
        };

        [StructLayout( LayoutKind.Sequential, Pack = 1 )]
        internal class RGBQUAD
        {
            /// <summary>
            /// The colour bytes are ordered blue, green, red, then reserved, as in the Windows
            /// palette format.
            /// </summary>
            public byte rgbBlue;
            public byte rgbGreen;
            public byte rgbRed;
            public byte rgbReserved;
        };
        #endregion
    }
}
