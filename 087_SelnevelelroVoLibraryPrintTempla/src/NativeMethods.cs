using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Selnevel.elroVo.Library.PrintTemplateSelectDialog
{
    /// <summary>
    /// 印刷テンプレート選択ダイアログで使用するWin32 API(winspool)の呼出し部
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// 既定のプリンタ名を取得する
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "GetDefaultPrinterW")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool GetDefaultPrinter(StringBuilder pszBuffer, ref int pcchBuffer);

        /// <summary>
        /// プリンタのハンドルを取得する
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "OpenPrinterW")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, IntPtr pDefault);

        /// <summary>
        /// プリンタ情報を取得する。pPrinterにIntPtr.Zero、cbBufに0を渡すと必要なサイズがpcbNeededに返る。
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "GetPrinterW")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool GetPrinter(IntPtr hPrinter, int dwLevel, IntPtr pPrinter, uint cbBuf, out uint pcbNeeded);

        /// <summary>
        /// プリンタのハンドルを閉じる
        /// </summary>
        [DllImport("winspool.drv", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool ClosePrinter(IntPtr hPrinter);
    }
}
