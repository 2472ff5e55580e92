/*
 * Wraps Win32 calls for two jobs: resolving a drive letter to the remote path of its network
 * connection, and checking whether the window under the mouse cursor belongs to a named process.
 * Both cursor checks use the same two steps: getWindowAtCursor finds a handle and isProcessWindow
 * maps it to a process and compares names. ExistsProcessAtCursor first climbs to the top-level
 * window, while ExistsProcessWindowAtCursor tests the window directly under the cursor. All
 * members are static and keep no state between calls.
 */
namespace Selnevel.elroVo.Browser.Common
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// シェルAPI (SHGetFileInfo) で使用する構造体とフラグ、およびネットワークドライブの接続先の取得。
    /// </summary>
    public static class CDtShellApiConstants
    {
        #region 列挙型

        /// <summary>
        /// SHGetFileInfo の取得フラグ (uFlags)。
        /// </summary>
        [Flags]
        public enum ShellFileInfoFlags : uint
        {
            /// <summary>
            /// ファイルが存在しなくても、渡した属性と拡張子から情報を取得する (SHGFI_USEFILEATTRIBUTES)。
            /// </summary>
            SHGF_USEFILEATTRIBUTES = 0x000000010,

            /// <summary>
            /// ファイル種類の名前を szTypeName に取得する (SHGFI_TYPENAME)。
            /// </summary>
            SHGF_TYPENAME = 0x000000400,
        }

        #endregion

        #region 構造体

        /// <summary>
        /// SHGetFileInfo が返すファイル情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SHFILEINFO
        {
            /// <summary>アイコンハンドル</summary>
            public IntPtr hIcon;

            /// <summary>システムイメージリスト上のアイコン番号</summary>
            public int iIcon;

            /// <summary>属性</summary>
            public uint dwAttributes;

            /// <summary>表示名</summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;

            /// <summary>ファイル種類の名前</summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        #endregion

        #region メソッド

        /// <summary>
        /// ネットワークドライブの接続先リモートパスを取得する。
        /// </summary>
        /// <param name="i_driveLetter">ドライブ文字('Z'など)</param>
        /// <returns>接続先のリモートパス(\\server\shareなど)。ネットワークドライブでない場合はnull</returns>
        public static string GetAttachedRemotePath(char i_driveLetter)
        {
            // The length is the buffer capacity in characters and is passed by reference. A remote
            // name longer than 512 characters makes the call return a non-zero code, so the method
            // returns null rather than a cut-off path.
            int length = 512;
            StringBuilder remoteName = new StringBuilder(length);

            // A drive letter that is not connected to a network resource (a local drive, or a
            // character that is not a drive letter at all) gives an error code here.
            if (NativeMethods.WNetGetConnection(i_driveLetter + ":", remoteName, ref length) != 0)
            {
                return null;
            }

            // On success the buffer holds the remote name. For example, 'Z' mapped to
            // \\server\share returns "\\server\share".
            return remoteName.ToString();
        }

        /// <summary>
        /// マウスカーソルの下にあるウィンドウのルートウィンドウが、指定したプロセスのものかを判定する。
        /// </summary>
        /// <param name="i_processName">プロセス名(拡張子なし)</param>
        /// <returns>指定したプロセスのウィンドウの上にある場合true</returns>
        public static bool ExistsProcessAtCursor(string i_processName)
        {
            IntPtr window = getWindowAtCursor();
            if (window == IntPtr.Zero)
            {
                return false;
            }

            // 他プロセスのウィンドウに子として埋め込まれたウィンドウは、親側のプロセスとみなす
            IntPtr rootWindow = NativeMethods.GetAncestor(window, NativeMethods.GA_ROOT);
            // GetAncestor returns zero if it cannot resolve a root; the window under the cursor is
            // then tested as it is.
            return isProcessWindow(rootWindow != IntPtr.Zero ? rootWindow : window, i_processName);
        }

        /// <summary>
        /// マウスカーソルの直下のウィンドウが、指定したプロセスのものかを判定する。
        /// </summary>
        /// <param name="i_processName">プロセス名(拡張子なし)</param>
        /// <returns>指定したプロセスのウィンドウの上にある場合true</returns>
        public static bool ExistsProcessWindowAtCursor(string i_processName)
        {
            return isProcessWindow(getWindowAtCursor(), i_processName);
        }

        /// <summary>
        /// マウスカーソルの下にあるウィンドウを取得する。
        /// </summary>
        /// <returns>ウィンドウハンドル。取得できない場合はIntPtr.Zero</returns>
        private static IntPtr getWindowAtCursor()
        {
            NativeMethods.POINT point;
            // If the cursor position cannot be read, callers receive IntPtr.Zero, and
            // isProcessWindow turns that into false.
            if (!NativeMethods.GetCursorPos(out point))
            {
                return IntPtr.Zero;
            }

            // WindowFromPoint returns IntPtr.Zero when no window is at the point, which gives the
            // same false result.
            return NativeMethods.WindowFromPoint(point);
        }

        /// <summary>
        /// ウィンドウが指定したプロセスのものかを判定する。
        /// </summary>
        /// <param name="i_window">ウィンドウハンドル</param>
        /// <param name="i_processName">プロセス名(拡張子なし)</param>
        /// <returns>指定したプロセスのものならtrue</returns>
        private static bool isProcessWindow(IntPtr i_window, string i_processName)
        {
            // A missing handle or an empty or null name is never a match, so no process lookup is
            // made.
            if (i_window == IntPtr.Zero || string.IsNullOrEmpty(i_processName))
            {
                return false;
            }

            uint processId;
            NativeMethods.GetWindowThreadProcessId(i_window, out processId);
            // A process id of 0 means the handle did not resolve to a window owner.
            if (processId == 0)
            {
                return false;
            }

            try
            {
                // The window's process can exit between the id lookup and this call, which makes
                // GetProcessById throw the ArgumentException caught below.
                using (System.Diagnostics.Process process = System.Diagnostics.Process.GetProcessById((int)processId))
                {
                    // ProcessName has no ".exe" extension, so callers pass the bare name. The
                    // comparison ignores case, so "EXPLORER" matches "explorer".
                    return string.Equals(process.ProcessName, i_processName, StringComparison.OrdinalIgnoreCase);
                }
            }
            catch (ArgumentException)
            {
                // プロセスが既に終了している
                return false;
            }
        }

        #endregion
    }
}
