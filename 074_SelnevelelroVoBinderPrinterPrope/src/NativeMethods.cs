using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Selnevel.elroVo.Binder.PrinterProperty
{
    /// <summary>
    /// EnumWindows が列挙したウィンドウごとに呼ぶコールバック
    /// </summary>
    /// <param name="hWnd">ウィンドウハンドル</param>
    /// <param name="lParam">EnumWindows に渡した値</param>
    /// <returns>true:列挙を続ける false:列挙を止める</returns>
    internal delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

    /// <summary>
    /// プリンタのプロパティダイアログ制御が呼ぶ Win32 API（kernel32 / user32）
    /// </summary>
    internal static class NativeMethods
    {
        #region 定数

        /// <summary>
        /// ウィンドウを閉じるメッセージ (WM_CLOSE)
        /// </summary>
        internal const uint WM_CLOSE = 0x0010;

        #endregion

        #region kernel32.dll

        /// <summary>
        /// グローバルメモリを確保する
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern IntPtr GlobalAlloc(uint uFlags, UIntPtr dwBytes);

        /// <summary>
        /// グローバルメモリのサイズを取得する
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern UIntPtr GlobalSize(IntPtr hMem);

        #endregion

        #region user32.dll

        /// <summary>
        /// ウィンドウにメッセージを送り、処理されるまで待つ
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "SendMessageW")]
        internal static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// トップレベルウィンドウを列挙する
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        /// <summary>
        /// ウィンドウを作成したスレッドとプロセスの ID を取得する（戻り値はスレッド ID、無効なウィンドウは 0）
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern int GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);

        /// <summary>
        /// ウィンドウのキャプションを取得する（戻り値は取得した文字数）
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetWindowTextW")]
        internal static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        #endregion
    }
}
