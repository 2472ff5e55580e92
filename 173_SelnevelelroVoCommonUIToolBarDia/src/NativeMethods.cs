/*
 * Declares the user32 GetWindowLong and SetWindowLong functions so managed code can read and set a
 * 32-bit window value by index.
 */
using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.CommonUI.ToolBarDialog
{
    /// <summary>
    /// API用メソッドのGlueクラス
    /// </summary>
    internal static class NativeMethods 
    {
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        internal static extern int SetWindowLong(IntPtr hwnd, int index, int value);

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        internal static extern int GetWindowLong(IntPtr hwnd, int index);
    }
}
