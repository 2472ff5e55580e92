using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// NewDM切替で使う Win32 関数。
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// GDI オブジェクト(Bitmap.GetHbitmap のハンドルなど)を解放する。
        /// </summary>
        /// <param name="hObject">GDI オブジェクトのハンドル</param>
        /// <returns>true なら解放できた</returns>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool DeleteObject(IntPtr hObject);
    }
}
