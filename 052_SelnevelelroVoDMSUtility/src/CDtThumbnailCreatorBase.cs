using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// サムネイル作成基底: makes a thumbnail image of a file through the Windows shell. A derived
    /// class asks the shell for the thumbnail bitmap; this class turns it into a BitmapSource.
    /// </summary>
    public abstract class CDtThumbnailCreatorBase
    {
        #region 定数
        /// <summary>
        /// Low 16 bits of REGDB_E_CLASSNOTREG (class not registered).
        /// </summary>
        protected const int REGDB_E_CLASSNOTREG = 0x0154;

        /// <summary>
        /// Plug-in whose LimitBreak.xml holds the thumbnail flags.
        /// </summary>
        private const string LIMIT_BREAK_PLUGIN_NAME = "DMS";

        /// <summary>
        /// LimitBreak flag: a 48x48 thumbnail is taken at 96x96.
        /// </summary>
        private const uint LIMIT_FLAG_PDF_MINIMUM_BREAK = 0x00000001;

        /// <summary>
        /// Sizes the shell makes thumbnails in (large, middle, small).
        /// </summary>
        private static readonly System.Drawing.Size[] s_thumbnailSizes = new System.Drawing.Size[]
        {
            new System.Drawing.Size(256, 256),
            new System.Drawing.Size(96, 96),
            new System.Drawing.Size(48, 48),
        };
        #endregion

        #region メンバ変数
        /// <summary>
        /// ログ出力クラス
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
        #endregion

        #region public method
        /// <summary>
        /// Makes the thumbnail of a file in the requested size.
        /// </summary>
        /// <param name="i_filePath">file path</param>
        /// <param name="i_size">requested size</param>
        /// <returns>thumbnail; null when the shell has none</returns>
        /// <exception cref="FileNotFoundException">the file does not exist</exception>
        public BitmapSource GetThumbnailSource(string i_filePath, System.Drawing.Size i_size)
        {
            if (!File.Exists(i_filePath))
            {
                throw new FileNotFoundException("Thumbnail target not found.", i_filePath);
            }

            IntPtr hbmp = GetThumbnailHBitmapOverIShellItemImageFactory(i_filePath, i_size);
            if (hbmp == IntPtr.Zero)
            {
                return null;
            }

            try
            {
                BitmapSource source = Imaging.CreateBitmapSourceFromHBitmap(hbmp, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                source.Freeze();
                return source;
            }
            finally
            {
                // The caller of GetThumbnailHBitmapOverIShellItemImageFactory owns the bitmap.
                NativeMethods.DeleteObject(hbmp);
            }
        }

        /// <summary>
        /// Has the shell make the thumbnails of an item in every size, so that its thumbnail
        /// cache holds the current ones.
        /// </summary>
        /// <param name="i_location">item location (cabinet id or local path)</param>
        public void KickThumbnailsShell(string i_location)
        {
            string path = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_location);
            foreach (System.Drawing.Size size in s_thumbnailSizes)
            {
                IntPtr hbmp = GetThumbnailHBitmapOverIShellItemImageFactory(path, size);
                if (hbmp != IntPtr.Zero)
                {
                    NativeMethods.DeleteObject(hbmp);
                }
            }
        }

        /// <summary>
        /// Whether the thumbnail of a file has transparent pixels (so that it cannot be stored as
        /// JPEG without losing them).
        /// </summary>
        /// <param name="i_filePath">file path</param>
        /// <returns>true when a pixel of the thumbnail is not opaque</returns>
        public bool isTransparentThumbnail(string i_filePath)
        {
            BitmapSource source = GetThumbnailSource(i_filePath, s_thumbnailSizes[1]);
            if (source == null)
            {
                return false;
            }

            FormatConvertedBitmap bgra = new FormatConvertedBitmap(source, PixelFormats.Bgra32, null, 0);
            int stride = bgra.PixelWidth * 4;
            byte[] pixels = new byte[stride * bgra.PixelHeight];
            bgra.CopyPixels(pixels, stride, 0);
            for (int i = 3; i < pixels.Length; i += 4)
            {
                if (pixels[i] != 0xFF)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region protected method
        /// <summary>
        /// Gets the thumbnail bitmap of a file from the shell.
        /// </summary>
        /// <param name="i_File">file path</param>
        /// <param name="i_DesiredSizeout">requested size</param>
        /// <returns>HBITMAP, owned by the caller; IntPtr.Zero when there is none</returns>
        protected abstract IntPtr GetThumbnailHBitmapOverIShellItemImageFactory(string i_File, System.Drawing.Size i_DesiredSizeout);

        /// <summary>
        /// Handles the HRESULT of a shell call.
        /// </summary>
        /// <param name="i_hResult">HRESULT</param>
        /// <param name="i_throwOnError">a failure is thrown as an exception</param>
        /// <param name="i_logOnError">a failure is logged</param>
        /// <returns>true when the call succeeded</returns>
        protected static bool hResultErrorProc(int i_hResult, bool i_throwOnError, bool i_logOnError)
        {
            if (i_hResult >= 0)
            {
                return true;
            }
            if (i_logOnError)
            {
                s_logger.LogWarning("Shell call failed. HRESULT=0x{0:X8}", i_hResult);
            }
            if (i_throwOnError)
            {
                Marshal.ThrowExceptionForHR(i_hResult);
            }
            return false;
        }

        /// <summary>
        /// Reads whether a 48x48 thumbnail is taken at 96x96 (flag 0x1 in the LimitBreak.xml of
        /// the DMS plug-in).
        /// </summary>
        /// <returns>true when the flag is set</returns>
        protected static bool LoadPDFMinimumBreak()
        {
            return (new CDtLimitBreak(LIMIT_BREAK_PLUGIN_NAME).LimitValue & LIMIT_FLAG_PDF_MINIMUM_BREAK) != 0;
        }
        #endregion

        #region 型
        /// <summary>
        /// Size of an image in pixels (Win32 SIZE).
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        protected struct SIZE
        {
            /// <summary>
            /// 幅
            /// </summary>
            public int cx;

            /// <summary>
            /// 高さ
            /// </summary>
            public int cy;

            /// <summary>
            /// Initializes a size.
            /// </summary>
            /// <param name="i_cx">幅</param>
            /// <param name="i_cy">高さ</param>
            public SIZE(int i_cx, int i_cy)
            {
                cx = i_cx;
                cy = i_cy;
            }
        }

        /// <summary>
        /// Shell item (IShellItem); used only to ask it for other interfaces.
        /// </summary>
        [ComImport]
        [Guid("43826d1e-e718-42ee-bc55-a1e261c37bfe")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        protected interface IShellItem
        {
        }

        /// <summary>
        /// Win32 functions.
        /// </summary>
        protected static class NativeMethods
        {
            [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
            internal static extern int SHCreateItemFromParsingName(
                [MarshalAs(UnmanagedType.LPWStr)] string pszPath,
                IntPtr pbc,
                [MarshalAs(UnmanagedType.LPStruct)] Guid riid,
                [MarshalAs(UnmanagedType.Interface)] out IShellItem ppv);

            [DllImport("gdi32.dll")]
            [return: MarshalAs(UnmanagedType.Bool)]
            internal static extern bool DeleteObject(IntPtr hObject);
        }
        #endregion
    }
}
