/*
 * Lists the connected monitors with their full and work-area rectangles in device pixels, and
 * converts device points to WPF units. AllScreens builds a new list on every read. It passes a
 * callback to EnumDisplayMonitors, which calls GetMonitorInfo for each monitor and wraps each
 * result in an immutable CDtScreen through the private constructor. A GetMonitorInfo failure stops
 * the enumeration, and the property then throws CDtScreenException with the Win32 error code
 * instead of returning a partial list. The nested NativeMethods class holds the user32
 * declarations and the RECT-to-Rectangle conversion that the callback uses.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.Library.UI
{
    /// <summary>
    /// ディスプレイ(モニタ)の情報。座標はデバイス(ピクセル)単位。
    /// </summary>
    public sealed class CDtScreen
    {
        #region Fields

        /// <summary>
        /// プライマリモニタを示すフラグ (MONITORINFOF_PRIMARY)
        /// </summary>
        private const uint MONITORINFOF_PRIMARY = 0x00000001;

        /// <summary>
        /// WPF の論理単位の解像度 (1 インチあたりの単位数)
        /// </summary>
        private const double WPF_DPI = 96.0;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_bounds">モニタ全体の領域</param>
        /// <param name="i_workingArea">作業領域(タスクバーを除く領域)</param>
        /// <param name="i_primary">プライマリモニタかどうか</param>
        private CDtScreen(Rectangle i_bounds, Rectangle i_workingArea, bool i_primary)
        {
            Bounds = i_bounds;
            WorkingArea = i_workingArea;
            Primary = i_primary;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// モニタ全体の領域
        /// </summary>
        public Rectangle Bounds { get; private set; }

        /// <summary>
        /// 作業領域(タスクバーを除く領域)
        /// </summary>
        public Rectangle WorkingArea { get; private set; }

        /// <summary>
        /// プライマリモニタかどうか
        /// </summary>
        public bool Primary { get; private set; }

        /// <summary>
        /// 接続されている全てのモニタ(列挙されたときの順)
        /// </summary>
        /// <exception cref="CDtScreenException">モニタ情報の取得に失敗しました。</exception>
        public static IList<CDtScreen> AllScreens
        {
            get
            {
                List<CDtScreen> screens = new List<CDtScreen>();
                // Zero means no callback failed. A non-zero value is the error code saved from a
                // failed GetMonitorInfo call.
                int lastError = 0;
                // The lambda captures screens and lastError, so values written during enumeration
                // can be read once EnumDisplayMonitors has returned.
                NativeMethods.MonitorEnumProc callback = (IntPtr hMonitor, IntPtr hdcMonitor, ref NativeMethods.RECT lprcMonitor, IntPtr dwData) =>
                {
                    NativeMethods.MONITORINFO info = new NativeMethods.MONITORINFO();
                    // GetMonitorInfo reads cbSize to learn which structure it was given, so cbSize
                    // must be set before the call.
                    info.cbSize = Marshal.SizeOf(typeof(NativeMethods.MONITORINFO));
                    if (!NativeMethods.GetMonitorInfo(hMonitor, ref info))
                    {
                        lastError = Marshal.GetLastWin32Error();
                        // Returning false stops the enumeration, so no later monitors are read
                        // after a failure.
                        return false;
                    }

                    // Only the primary bit of dwFlags is tested. Other flag bits are ignored.
                    screens.Add(new CDtScreen(info.rcMonitor.ToRectangle(), info.rcWork.ToRectangle(), (info.dwFlags & MONITORINFOF_PRIMARY) != 0));
                    return true;
                };

                // The saved error is checked separately, so a callback failure throws whether or
                // not EnumDisplayMonitors itself reports failure.
                if (!NativeMethods.EnumDisplayMonitors(IntPtr.Zero, IntPtr.Zero, callback, IntPtr.Zero) || lastError != 0)
                {
                    if (lastError == 0)
                    {
                        // When only EnumDisplayMonitors failed, its own last error is read here.
                        lastError = Marshal.GetLastWin32Error();
                    }
                    throw new CDtScreenException("Failed to get the monitor information.", lastError);
                }

                // Keeps the delegate reachable until the native enumeration has returned, so the
                // callback pointer handed to user32 stays valid for every monitor.
                GC.KeepAlive(callback);
                return screens;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// デバイス(ピクセル)座標を WPF の論理座標に変換する
        /// </summary>
        /// <param name="i_devicePoint">デバイス座標</param>
        /// <returns>WPF の論理座標</returns>
        public static System.Windows.Point ConvertFromDevice(Point i_devicePoint)
        {
            // The screen device context supplies one DPI pair for the whole conversion. At 144
            // DPI, device point (300, 150) becomes (300 * 96 / 144, 150 * 96 / 144) = (200, 100).
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return new System.Windows.Point(
                    i_devicePoint.X * WPF_DPI / graphics.DpiX,
                    i_devicePoint.Y * WPF_DPI / graphics.DpiY);
            }
        }

        /// <summary>
        /// 文字列化(ログ出力用)
        /// </summary>
        /// <returns>領域とプライマリかどうか</returns>
        public override string ToString()
        {
            return "Bounds:" + Bounds + ";WorkingArea:" + WorkingArea + ";Primary:" + Primary;
        }

        #endregion Methods

        /// <summary>
        /// ネイティブメソッドの宣言用クラス
        /// </summary>
        private static class NativeMethods
        {
            [StructLayout(LayoutKind.Sequential)]
            internal struct RECT
            {
                public int Left;
                public int Top;
                public int Right;
                public int Bottom;

                public Rectangle ToRectangle()
                {
                    // Right and Bottom are exclusive edges, so width is Right - Left. A RECT of
                    // 1920, 0, 3840, 1080 gives X 1920, width 1920 and height 1080.
                    return Rectangle.FromLTRB(Left, Top, Right, Bottom);
                }
            }

            /// <summary>
            /// The field order and sequential layout must match the native MONITORINFO so that
            /// GetMonitorInfo fills the right fields.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            internal struct MONITORINFO
            {
                public int cbSize;
                public RECT rcMonitor;
                public RECT rcWork;
                public uint dwFlags;
            }

            internal delegate bool MonitorEnumProc(IntPtr hMonitor, IntPtr hdcMonitor, ref RECT lprcMonitor, IntPtr dwData);

            /// <summary>
            /// SetLastError = true lets Marshal.GetLastWin32Error return the code set by these
            /// calls.
            /// </summary>
            [DllImport("user32.dll", SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            internal static extern bool EnumDisplayMonitors(IntPtr hdc, IntPtr lprcClip, MonitorEnumProc lpfnEnum, IntPtr dwData);

            [DllImport("user32.dll", SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            internal static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO lpmi);
        }
    }
}
