using System.Runtime.InteropServices;

namespace Selnevel.elroVo.CommonUI.SettingImportExport
{
    /// <summary>アンマネージAPI</summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// ウィンドウの属性を設定する
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SetWindowLong(System.IntPtr hwnd, int index, int value);

        /// <summary>
        /// ウィンドウの属性を取得する
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int GetWindowLong(System.IntPtr hwnd, int index);
    }
}
