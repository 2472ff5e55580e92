using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// 原稿編集で使用する Win32 API
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// GDI オブジェクト (GetHbitmap で作成したビットマップなど) を削除する
        /// </summary>
        /// <param name="hObject">GDI オブジェクトのハンドル</param>
        /// <returns>成功した場合 true</returns>
        [DllImport("gdi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool DeleteObject(IntPtr hObject);
    }
}
