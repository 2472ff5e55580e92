/*
 * Gives the settings plugin the handle of the window most recently active in front of a given WPF
 * window. It calls user32's GetLastActivePopup on the handle that WindowInteropHelper takes from
 * that window.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Windows.Interop;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// P/invoke
    /// </summary>
    [ComVisibleAttribute(true)]
    internal static class CDtNativeMethods
    {
        /// <summary>
        /// 最後にアクティブな前面ウィンドウのハンドルを取得
        /// </summary>
        /// <param name="i_windowHandle">親ウインドウハンドル</param>
        /// <returns>前面ウィンドウのハンドル</returns>
        [DllImport("user32.dll", EntryPoint = "GetLastActivePopup", SetLastError = true)]
        public static extern IntPtr GetLastActivePopup(IntPtr i_windowHandle);

        /// <summary>
        /// 最上位ダイアログウインドウのウインドウハンドルを取得
        /// </summary>
        /// <returns>最上位ダイアログウインドウのウインドウハンドル</returns>
        public static IntPtr GetTopWindowHandle(Window i_window)
        {
            // IntPtr.Zero is returned when no window is given.
            IntPtr topWindowHandler = System.IntPtr.Zero;

            try
            {
                if (i_window != null)
                {
                    WindowInteropHelper parentWindowHandle = new WindowInteropHelper(i_window);
                    // GetLastActivePopup returns the owner's own handle when it has no active
                    // popup, and the Handle of a window whose native window has not been created
                    // yet is zero.
                    topWindowHandler = CDtNativeMethods.GetLastActivePopup(parentWindowHandle.Handle);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return topWindowHandler;
        }
    }

}
