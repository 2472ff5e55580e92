using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI
{
    /// <summary>
    /// 共通UIで使用するWin32 APIの呼出し部
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// ウィンドウのマウス・キーボード入力を有効／無効にする。
        /// </summary>
        /// <param name="hWnd">ウィンドウハンドル</param>
        /// <param name="bEnable">有効にする場合true</param>
        /// <returns>以前に無効だった場合true</returns>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool EnableWindow(IntPtr hWnd, [MarshalAs(UnmanagedType.Bool)] bool bEnable);
    }
}
