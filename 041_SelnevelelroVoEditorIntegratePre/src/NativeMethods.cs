using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.Editor.Integrate.Preview
{
    /// <summary>
    /// SetWindowPos のフラグ（winuser.h の SWP_*）
    /// </summary>
    [Flags]
    internal enum SWP : uint
    {
        /// <summary>サイズを変えない</summary>
        NOSIZE = 0x0001,

        /// <summary>位置を変えない</summary>
        NOMOVE = 0x0002,

        /// <summary>アクティブにしない</summary>
        NOACTIVATE = 0x0010,

        /// <summary>表示する</summary>
        SHOWWINDOW = 0x0040,
    }

    /// <summary>
    /// GetWindowLong / SetWindowLong のインデックス（winuser.h の GWL_*）
    /// </summary>
    internal enum GWL
    {
        /// <summary>ウィンドウスタイル</summary>
        GWL_STYLE = -16,
    }

    /// <summary>
    /// ウィンドウスタイル（winuser.h の WS_*）
    /// </summary>
    [Flags]
    internal enum WS : uint
    {
        /// <summary>子ウィンドウ</summary>
        WS_CHILD = 0x40000000,
    }

    /// <summary>
    /// プレビューで使用するWin32 APIの呼出し部
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>ウィンドウの位置・Zオーダー・表示状態を変更する</summary>
        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, SWP uFlags);

        /// <summary>親ウィンドウを変更する</summary>
        [DllImport("user32.dll", SetLastError = true)]
        internal static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        /// <summary>ウィンドウ情報を取得する（32bit）</summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLongW", SetLastError = true)]
        internal static extern int GetWindowLong(IntPtr hWnd, GWL nIndex);

        /// <summary>ウィンドウ情報を設定する（32bit）</summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowLongW", SetLastError = true)]
        internal static extern int SetWindowLong(IntPtr hWnd, GWL nIndex, int dwNewLong);

        /// <summary>ウィンドウ情報を取得する（64bit）</summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtrW", SetLastError = true)]
        internal static extern IntPtr GetWindowLongPtr(IntPtr hWnd, GWL nIndex);

        /// <summary>ウィンドウ情報を設定する（64bit）</summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtrW", SetLastError = true)]
        internal static extern IntPtr SetWindowLongPtr(IntPtr hWnd, GWL nIndex, long dwNewLong);

        /// <summary>ウィンドウを前面に出してアクティブにする</summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
