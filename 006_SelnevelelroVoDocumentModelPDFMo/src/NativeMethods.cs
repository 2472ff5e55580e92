using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// PDFモデルで使う Win32 API の宣言です。
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// GDIオブジェクト(ビットマップなど)を削除します(gdi32 DeleteObject)。
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool DeleteObject(IntPtr hObject);
    }
}
