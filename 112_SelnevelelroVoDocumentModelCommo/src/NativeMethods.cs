using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// ドキュメントモデル共通で使う Win32 API(プリンタ情報、DEVMODE のグローバルメモリ)の宣言です。
    /// 失敗時のエラーコードは Marshal.GetLastWin32Error で取得します。
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// グローバルメモリをロックし、先頭へのポインタを返します(kernel32 GlobalLock)。
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern IntPtr GlobalLock(IntPtr hMem);

        /// <summary>
        /// グローバルメモリのロックを解除します(kernel32 GlobalUnlock)。
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool GlobalUnlock(IntPtr hMem);

        /// <summary>
        /// グローバルメモリを解放します(kernel32 GlobalFree)。成功時は IntPtr.Zero を返します。
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern IntPtr GlobalFree(IntPtr hMem);

        /// <summary>
        /// プリンタのハンドルを取得します(winspool OpenPrinter)。
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "OpenPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, IntPtr pDefault);

        /// <summary>
        /// プリンタ情報を取得します(winspool GetPrinter)。pPrinter が IntPtr.Zero のときは pcbNeeded に必要なサイズを返します。
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "GetPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool GetPrinter(IntPtr hPrinter, int Level, IntPtr pPrinter, uint cbBuf, out uint pcbNeeded);

        /// <summary>
        /// プリンタのハンドルを閉じます(winspool ClosePrinter)。
        /// </summary>
        [DllImport("winspool.drv", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool ClosePrinter(IntPtr hPrinter);
    }
}
