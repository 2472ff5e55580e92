/*
 * Declares the Win32 structures and P/Invoke entry points used to build a device-independent
 * bitmap section, draw on it through a memory device context and copy raw pixel memory. Each
 * handle-creating call (GetDC, CreateCompatibleDC, CreateDIBSection) is meant to be paired with
 * its release (ReleaseDC, DeleteDC, DeleteObject). SelectObject returns the object it replaced,
 * and that object is normally selected back before the DC is deleted. CopyMemory wraps
 * RtlMoveMemory so callers can pass an int length.
 */
namespace Selnevel.elroVo.DocumentModel.ImageEdit.ImageCorrect.Unmanaged
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    ///     <para>ビットマップ編集で使う Win32 API (GDI / kernel32) の宣言。</para>
    /// </summary>
    internal static class NativeMethods
    {
        #region 構造体

        /// <summary>
        ///     <para>BITMAPINFOHEADER 構造体。</para>
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct BITMAPINFOHEADER
        {
            /// <summary>
            /// Sequential layout mirrors the native header field for field, so the order and widths
            /// here must not change; a positive biHeight means bottom-up rows and a negative one
            /// top-down.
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
        }

        /// <summary>
        ///     <para>BITMAPINFO 構造体(カラーパレットは最大 256 色分)。</para>
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct BITMAPINFO
        {
            public BITMAPINFOHEADER bmiHeader;

            /// <summary>
            /// The array is marshalled inline at a fixed 1024 bytes, room for 256 four-byte palette
            /// entries, so the struct keeps one native size whatever bit depth the header declares.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256 * 4)]
            public byte[] bmiColors;
        }

        /// <summary>
        ///     <para>RECT 構造体。</para>
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct RECT
        {
            /// <summary>
            /// Edges in device units; GDI treats Right and Bottom as exclusive, so a 10-pixel-wide
            /// fill uses Left 0 and Right 10.
            /// </summary>
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public RECT(int i_left, int i_top, int i_right, int i_bottom)
            {
                this.Left = i_left;
                this.Top = i_top;
                this.Right = i_right;
                this.Bottom = i_bottom;
            }
        }

        /// <summary>
        ///     <para>BitBlt のラスタオペレーション。</para>
        /// </summary>
        internal enum TernaryRasterOperations : uint
        {
            /// <summary>転送元をそのまま転送先へコピーする。</summary>
            SRCCOPY = 0x00CC0020,
        }

        #endregion 構造体

        #region user32

        [DllImport("user32.dll")]
        internal static extern IntPtr GetDC(IntPtr i_hWnd);

        [DllImport("user32.dll")]
        internal static extern int ReleaseDC(IntPtr i_hWnd, IntPtr i_hdc);

        /// <summary>
        /// The rectangle is passed by reference to match the native pointer parameter; a brush from
        /// GetStockObject needs no DeleteObject afterwards.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern int FillRect(IntPtr i_hdc, [In] ref RECT i_rect, IntPtr i_brush);

        #endregion user32

        #region gdi32

        [DllImport("gdi32.dll", SetLastError = true)]
        internal static extern IntPtr CreateCompatibleDC(IntPtr i_hdc);

        /// <summary>
        /// o_bits receives a pointer to the pixel memory owned by the returned bitmap, valid until
        /// DeleteObject is called on it; SetLastError lets callers read Marshal.GetLastWin32Error
        /// when the handle is IntPtr.Zero.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        internal static extern IntPtr CreateDIBSection(IntPtr i_hdc, [In] ref BITMAPINFO i_bitmapInfo, uint i_usage, out IntPtr o_bits, IntPtr i_section, uint i_offset);

        [DllImport("gdi32.dll")]
        internal static extern IntPtr SelectObject(IntPtr i_hdc, IntPtr i_object);

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool DeleteObject(IntPtr i_object);

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool DeleteDC(IntPtr i_hdc);

        /// <summary>
        /// Copies a block between two DCs using the raster operation given; with SRCCOPY the
        /// destination pixels are simply replaced.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool BitBlt(IntPtr i_hdc, int i_xDest, int i_yDest, int i_width, int i_height, IntPtr i_hdcSrc, int i_xSrc, int i_ySrc, TernaryRasterOperations i_rop);

        [DllImport("gdi32.dll")]
        internal static extern IntPtr GetStockObject(int i_object);

        #endregion gdi32

        #region kernel32

        /// <summary>
        /// RtlMoveMemory copes with overlapping source and destination ranges.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "RtlMoveMemory")]
        private static extern void rtlMoveMemory(IntPtr i_dest, IntPtr i_src, UIntPtr i_length);

        /// <summary>
        ///     <para>メモリ領域をコピーする。</para>
        /// </summary>
        /// <param name="i_dest">コピー先</param>
        /// <param name="i_src">コピー元</param>
        /// <param name="i_length">バイト数</param>
        internal static void CopyMemory(IntPtr i_dest, IntPtr i_src, int i_length)
        {
            // The int byte count is widened through uint to the pointer-sized UIntPtr the native
            // call expects; callers pass a non-negative count.
            rtlMoveMemory(i_dest, i_src, (UIntPtr)(uint)i_length);
        }

        #endregion kernel32
    }
}
