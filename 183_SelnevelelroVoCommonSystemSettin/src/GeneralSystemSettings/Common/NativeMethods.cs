/*
 * Declares user32 entry points through P/Invoke and wraps GetLastActivePopup so a WPF Window can
 * be mapped to the handle of its most recently active popup. The private constructor prevents
 * instances, so the static members are the only way in.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common
{
    /// <summary>
    /// Win32 APIを呼び出すためのクラス
    /// </summary>
    [ComVisible(true)]
    internal class NativeMethods
    {
        #region Extern

        /// <summary>
        /// GetWindowLong and SetWindowLong read and write a 32-bit value of the window, selected by
        /// nIndex, such as its style bits.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        internal static extern int GetWindowLong(
                 IntPtr hWnd,
                 int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        internal static extern int SetWindowLong(
                 IntPtr hWnd,
                 int nIndex,
                 int dwNewLong);


        /// <summary>
        /// SetLastError lets the failure code be read afterwards through Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetLastActivePopup", SetLastError = true)]
        public extern static IntPtr GetLastActivePopup(IntPtr i_windowHandle);

        #endregion

        #region Constructor
        private NativeMethods()
        {
        }
        #endregion

        #region
        /// <summary>
        /// 渡されたWindowの最前面にあるWindow IntPtrを取得する
        /// </summary>
        /// <param name="i_window">基準とするWindow</param>
        /// <returns>最前面にあるWindow の IntPtr</returns>
        public static IntPtr GetTopWindowHandle(Window i_window)
        {
            // Stays IntPtr.Zero when no window is given.
            IntPtr topWindowHandle = IntPtr.Zero;

            try {
                if (i_window != null) {
                    // WindowInteropHelper supplies the Win32 handle behind the WPF window, which
                    // the user32 call needs.
                    WindowInteropHelper helper = new WindowInteropHelper(i_window);
                    // GetLastActivePopup returns the window itself when it owns no popup that was
                    // active more recently.
                    topWindowHandle = NativeMethods.GetLastActivePopup(helper.Handle);
                }
            }
            catch(Exception) {
                throw;
            }

            return topWindowHandle;
        }
        #endregion

    }

}
