using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.CommonUI.Controls
{
    /// <summary>
    /// 共通UIコントロールで使用する Win32 API の呼出クラス
    /// </summary>
    internal static class CDtWin32Api
    {
        #region USER32
        /// <summary>
        /// GetWindowLongのwin32APIのラッパーメソッド(IA32)
        /// </summary>
        /// <param name="i_window">ウィンドウハンドル</param>
        /// <param name="i_index">インデックス(負の値で指定)</param>
        /// <returns>32ビット値を戻します</returns>
        [DllImport("user32.dll", EntryPoint = "GetWindowLong", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int GetWindowLong32(IntPtr i_window, int i_index);

        /// <summary>
        /// SetWindowLongのwin32APIのラッパーメソッド(IA32)
        /// </summary>
        /// <param name="i_window">ウィンドウハンドル</param>
        /// <param name="i_index">インデックス(負の値で指定)</param>
        /// <param name="i_value">新しい32ビット値</param>
        /// <returns>変更前の32ビット値（失敗時は0）</returns>
        [DllImport("user32.dll", EntryPoint = "SetWindowLong", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int SetWindowLong32(IntPtr i_window, int i_index, int i_value);

        /// <summary>
        /// GetWindowLongPtrのwin32APIのラッパーメソッド(IA64)
        /// </summary>
        /// <param name="i_window">ウィンドウハンドル</param>
        /// <param name="i_index">インデックス(負の値で指定)</param>
        /// <returns>ポインタサイズの値</returns>
        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern IntPtr GetWindowLong64(IntPtr i_window, int i_index);

        /// <summary>
        /// SetWindowLongPtrのwin32APIのラッパーメソッド(IA64)
        /// </summary>
        /// <param name="i_window">ウィンドウハンドル</param>
        /// <param name="i_index">インデックス(負の値で指定)</param>
        /// <param name="i_value">新しいポインタサイズの値</param>
        /// <returns>変更前の値（失敗時は IntPtr.Zero）</returns>
        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern IntPtr SetWindowLong64(IntPtr i_window, int i_index, IntPtr i_value);

        /// <summary>
        /// SetForegroundWindowのwin32APIのラッパーメソッド（ウィンドウを前面に表示してアクティブにします）
        /// </summary>
        /// <param name="i_window">ウィンドウハンドル</param>
        /// <returns>前面に表示できた場合は true</returns>
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool SetForegroundWindow(IntPtr i_window);
        #endregion
    }
}
