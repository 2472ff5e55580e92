/*
 * Hooks a WPF window's Win32 message handling so that, when Windows asks for maximize limits, the
 * maximized position and size are set to the work area of the nearest monitor instead of the whole
 * monitor. WindowInitialized must be called once the window has a handle, because the hook is
 * attached through the window's HwndSource. The hook is static and keeps no state, so one instance
 * can be used for several windows.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// メインウィンドウ (リボンウィンドウ) の最大化サイズを管理するクラス。
    /// 枠を自前で描くウィンドウは最大化するとタスクバーまで覆うので、ウィンドウの
    /// WM_GETMINMAXINFO で最大化時の位置と大きさをウィンドウのあるモニタの作業領域に合わせます。
    /// </summary>
    internal sealed class CDtWindowSizeManager
    {
        #region 定数

        /// <summary>
        /// 最大化・最小化サイズの問い合わせ
        /// </summary>
        private const int WM_GETMINMAXINFO = 0x0024;

        /// <summary>
        /// 最も近いモニタ
        /// </summary>
        private const uint MONITOR_DEFAULTTONEAREST = 0x00000002;

        #endregion

        #region メソッド

        /// <summary>
        /// ウィンドウのハンドルができたとき (SourceInitialized) に呼ばれ、ウィンドウメッセージのフックを登録します。
        /// </summary>
        /// <param name="i_window">ウィンドウ</param>
        public void WindowInitialized(Window i_window)
        {
            if (i_window == null)
            {
                return;
            }

            // HwndSource.FromHwnd returns null when no HwndSource owns the handle, and then no
            // hook is added.
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(i_window).Handle);
            if (source != null)
            {
                source.AddHook(windowProc);
            }
        }

        /// <summary>
        /// ウィンドウプロシージャのフック。WM_GETMINMAXINFO で最大化時の位置と大きさを作業領域に合わせる。
        /// </summary>
        private static IntPtr windowProc(IntPtr i_hwnd, int i_msg, IntPtr i_wParam, IntPtr i_lParam, ref bool io_handled)
        {
            if (i_msg == WM_GETMINMAXINFO)
            {
                // MONITOR_DEFAULTTONEAREST makes a window that spans monitors, or lies off all of
                // them, still resolve to one monitor.
                IntPtr monitor = NativeMethods.MonitorFromWindow(i_hwnd, MONITOR_DEFAULTTONEAREST);
                if (monitor != IntPtr.Zero)
                {
                    NativeMethods.MONITORINFO monitorInfo = new NativeMethods.MONITORINFO();
                    // cbSize must be set before GetMonitorInfo, which uses it to tell which
                    // structure size the caller passed.
                    monitorInfo.cbSize = Marshal.SizeOf(typeof(NativeMethods.MONITORINFO));
                    if (NativeMethods.GetMonitorInfo(monitor, ref monitorInfo))
                    {
                        // lParam points to the MINMAXINFO that Windows will use; it is copied out,
                        // edited, and written back below.
                        NativeMethods.MINMAXINFO minMaxInfo = (NativeMethods.MINMAXINFO)Marshal.PtrToStructure(i_lParam, typeof(NativeMethods.MINMAXINFO));

                        // 最大化時の位置はモニタの左上からの相対位置
                        minMaxInfo.ptMaxPosition.X = Math.Abs(monitorInfo.rcWork.Left - monitorInfo.rcMonitor.Left);
                        minMaxInfo.ptMaxPosition.Y = Math.Abs(monitorInfo.rcWork.Top - monitorInfo.rcMonitor.Top);
                        // The size is the work-area size. Example: a 1920x1080 monitor with a
                        // 40-pixel taskbar at the bottom gives 1920x1040 at position (0, 0).
                        minMaxInfo.ptMaxSize.X = Math.Abs(monitorInfo.rcWork.Right - monitorInfo.rcWork.Left);
                        minMaxInfo.ptMaxSize.Y = Math.Abs(monitorInfo.rcWork.Bottom - monitorInfo.rcWork.Top);

                        // MINMAXINFO holds only int fields, so the fDeleteOld flag has nothing to
                        // free.
                        Marshal.StructureToPtr(minMaxInfo, i_lParam, true);
                        // Marking the message handled stops default processing from replacing
                        // these values; if any lookup fails, the message passes through unchanged.
                        io_handled = true;
                    }
                }
            }

            // Zero is the result the message expects once it has been processed.
            return IntPtr.Zero;
        }

        #endregion

        #region ネイティブ

        /// <summary>
        /// モニタ情報の Win32 関数
        /// </summary>
        private static class NativeMethods
        {
            /// <summary>座標</summary>
            [StructLayout(LayoutKind.Sequential)]
            internal struct POINT
            {
                /// <summary>x</summary>
                public int X;

                /// <summary>y</summary>
                public int Y;
            }

            /// <summary>最大化・最小化サイズ</summary>
            [StructLayout(LayoutKind.Sequential)]
            internal struct MINMAXINFO
            {
                /// <summary>予約</summary>
                public POINT ptReserved;

                /// <summary>最大化時の大きさ</summary>
                public POINT ptMaxSize;

                /// <summary>最大化時の位置</summary>
                public POINT ptMaxPosition;

                /// <summary>最小トラックサイズ</summary>
                public POINT ptMinTrackSize;

                /// <summary>最大トラックサイズ</summary>
                public POINT ptMaxTrackSize;
            }

            /// <summary>モニタ情報</summary>
            [StructLayout(LayoutKind.Sequential)]
            internal struct MONITORINFO
            {
                /// <summary>構造体の大きさ</summary>
                public int cbSize;

                /// <summary>モニタ全体の領域</summary>
                public RECT rcMonitor;

                /// <summary>作業領域</summary>
                public RECT rcWork;

                /// <summary>フラグ</summary>
                public uint dwFlags;
            }

            /// <summary>ウィンドウのあるモニタ</summary>
            [DllImport("user32.dll")]
            internal static extern IntPtr MonitorFromWindow(IntPtr hwnd, uint dwFlags);

            /// <summary>モニタ情報の取得</summary>
            [DllImport("user32.dll", CharSet = CharSet.Unicode)]
            [return: MarshalAs(UnmanagedType.Bool)]
            internal static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO lpmi);
        }

        #endregion
    }
}
