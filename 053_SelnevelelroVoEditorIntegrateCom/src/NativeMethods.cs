using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI
{
    /// <summary>
    /// 共通UIで使用するWin32 APIの呼出し部
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// ウィンドウのマウス・キーボード入力を有効／無効にする。
        /// </summary>
        /// <param name="hWnd">ウィンドウハンドル</param>
        /// <param name="bEnable">有効にする場合true</param>
        /// <returns>以前に無効だった場合true</returns>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool EnableWindow(IntPtr hWnd, [MarshalAs(UnmanagedType.Bool)] bool bEnable);

        /// <summary>
        /// ウィンドウを作成する。
        /// </summary>
        /// <returns>作成したウィンドウのハンドル（失敗時はIntPtr.Zero）</returns>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern IntPtr CreateWindowEx(int dwExStyle, string lpClassName, string lpWindowName, uint dwStyle,
            int x, int y, int nWidth, int nHeight, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lpParam);

        /// <summary>
        /// ハンドルが既存のウィンドウを示すかどうかを返す。
        /// </summary>
        /// <param name="hWnd">ウィンドウハンドル</param>
        /// <returns>既存のウィンドウの場合true</returns>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool IsWindow(IntPtr hWnd);

        /// <summary>
        /// ウィンドウを破棄する。
        /// </summary>
        /// <param name="hWnd">ウィンドウハンドル</param>
        /// <returns>成功した場合true</returns>
        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool DestroyWindow(IntPtr hWnd);

        /// <summary>
        /// ウィンドウが最後にアクティブにしたポップアップウィンドウを取得する。
        /// </summary>
        /// <param name="hWnd">オーナーウィンドウのハンドル</param>
        /// <returns>ポップアップウィンドウのハンドル（なければhWnd）</returns>
        [DllImport("user32.dll")]
        internal static extern IntPtr GetLastActivePopup(IntPtr hWnd);

        /// <summary>
        /// 親ウィンドウを変更する。
        /// </summary>
        /// <param name="hWndChild">子ウィンドウのハンドル</param>
        /// <param name="hWndNewParent">新しい親ウィンドウのハンドル</param>
        /// <returns>以前の親ウィンドウのハンドル（失敗時はIntPtr.Zero）</returns>
        [DllImport("user32.dll", SetLastError = true)]
        internal static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        /// <summary>
        /// ウィンドウのクライアント領域の座標を取得する。
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool GetClientRect(IntPtr hWnd, out RECT lpRect);

        /// <summary>
        /// ウィンドウの外枠の座標（スクリーン座標）を取得する。
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        /// <summary>
        /// ウィンドウの位置、サイズ、Zオーダーを変更する。
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

        /// <summary>
        /// ダイアログの指定IDのコントロールのハンドルを取得する。
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern IntPtr GetDlgItem(IntPtr hDlg, int nIDDlgItem);

        /// <summary>
        /// ウィンドウにメッセージを送る。
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        internal static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// 子ウィンドウをクラス名とウィンドウ名で検索する。
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        internal static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        /// <summary>
        /// ウィンドウの矩形
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct RECT
        {
            /// <summary>左</summary>
            public int Left;
            /// <summary>上</summary>
            public int Top;
            /// <summary>右</summary>
            public int Right;
            /// <summary>下</summary>
            public int Bottom;
        }
    }
}
