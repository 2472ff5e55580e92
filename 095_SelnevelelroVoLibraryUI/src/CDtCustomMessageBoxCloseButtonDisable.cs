/*
 * Supplies an HwndSource hook that disables a window's title-bar close command: it greys out the
 * close item in the system menu when the window is shown and marks close system commands as
 * handled so they never reach the window.
 */
using System;

namespace Selnevel.elroVo.Library.UI
{
    /// <summary>
    /// メッセージボックスの閉じるボタンを無効にするクラス
    /// </summary>
    public class CDtCustomMessageBoxCloseButtonDisable
    {
        private const uint MF_BYCOMMAND = 0x00000000;
        private const uint MF_GRAYED = 0x00000001;
        private const uint MF_ENABLED = 0x00000000;

        private const uint SC_CLOSE = 0xF060;
        private const int WM_SHOWWINDOW = 0x00000018;
        private const int WM_SYSCOMMAND = 0x0112;
        private const int WM_CLOSE = 0x0010;

        /// <summary>
        /// Has the HwndSourceHook signature; setting o_handled stops WPF from passing the message
        /// on.
        /// </summary>
        public IntPtr HwndSourceHook(IntPtr i_hwnd, int i_msg, IntPtr i_wParam, IntPtr i_lParam, ref bool o_handled)
        {
            if (i_msg == WM_SHOWWINDOW)
            {
                //Show Window の時
                IntPtr menu = NativeMethods.GetSystemMenu(i_hwnd, false);
                if (menu != IntPtr.Zero)
                {
                    //[x]ボタンを押下禁止にする
                    NativeMethods.EnableMenuItem(menu, SC_CLOSE, MF_GRAYED);
                }
            }
            else if (i_msg == WM_SYSCOMMAND)
            {
                // The low four bits of wParam are masked off before comparing, and 0xF060 is the
                // same value as SC_CLOSE.
                uint param = (uint)(i_wParam.ToInt32() & 0xFFF0);
                //コントロールメニューで閉じる時
                if (param == 0xF060)
                {
                    //xをクリックした時メッセージを送らないようにする
                    o_handled = true;
                }
            }
            // The return value is always zero; whether the message is passed on depends only on
            // o_handled.
            return IntPtr.Zero;
        }

    }
}
