using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// ジョブ追跡が使う Win32 API (winspool)、プリンタ情報取得ライブラリ (DtTU_*) と
    /// プリンタ通知ライブラリ (DtSS_*) の呼び出し定義。
    /// </summary>
    internal static class NativeMethods
    {
        #region 定数

        /// <summary>
        /// プリンタ情報取得ライブラリのファイル名。
        /// </summary>
        private const string TRACE_UTILITY_DLL = "DtTU.dll";

        /// <summary>
        /// プリンタ通知ライブラリのファイル名。
        /// </summary>
        private const string PRINTER_NOTIFY_DLL = "DtSS.dll";

        #endregion

        #region winspool

        /// <summary>
        /// プリンタを開く。失敗時はfalse。
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, IntPtr pDefault);

        /// <summary>
        /// プリンタ情報を取得する。バッファが足りない場合はfalseを返し、pcbNeededに必要なサイズを設定する。
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool GetPrinter(IntPtr hPrinter, uint Level, IntPtr pPrinter, uint cbBuf, out uint pcbNeeded);

        /// <summary>
        /// プリンタを閉じる。失敗時はfalse。
        /// </summary>
        [DllImport("winspool.drv", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool ClosePrinter(IntPtr hPrinter);

        #endregion

        #region プリンタ情報取得ライブラリ

        /// <summary>
        /// ライブラリを初期化する。失敗時はfalse。
        /// </summary>
        [DllImport(TRACE_UTILITY_DLL, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool DtTU_Initialize();

        /// <summary>
        /// ライブラリを終了する。
        /// </summary>
        [DllImport(TRACE_UTILITY_DLL, CharSet = CharSet.Unicode)]
        internal static extern void DtTU_ShutDown();

        /// <summary>
        /// プリンタドライバが監視対象かを判定する。戻り値は DtDriverResult の値。
        /// </summary>
        [DllImport(TRACE_UTILITY_DLL, CharSet = CharSet.Unicode)]
        internal static extern int DtTU_CheckDriverSupported(string i_printerName);

        /// <summary>
        /// プリンタのIPアドレス、機種名、完了通知モード、SNMPコミュニティ名、デバイスインデックスを取得する。
        /// </summary>
        [DllImport(TRACE_UTILITY_DLL, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool DtTU_GetPrinterInfo(string i_printerName, uint i_mode,
            StringBuilder o_ipAddress, StringBuilder o_modelName, StringBuilder o_completeMode,
            StringBuilder o_communityName, StringBuilder o_deviceIndex);

        /// <summary>
        /// DtTU_GetPrinterInfo と同じ情報を、プリンタが存在する場合に取得する。
        /// </summary>
        [DllImport(TRACE_UTILITY_DLL, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool DtTU_GetPrinterInfoIfExist(string i_printerName, uint i_mode,
            StringBuilder o_ipAddress, StringBuilder o_modelName, StringBuilder o_completeMode,
            StringBuilder o_communityName, StringBuilder o_deviceIndex);

        /// <summary>
        /// 親ウィンドウを指定してプリンタ情報を取得する。戻り値は0が成功。
        /// </summary>
        [DllImport(TRACE_UTILITY_DLL, CharSet = CharSet.Unicode)]
        internal static extern uint DtTU_GetPrinterInfoEx(IntPtr i_windowHandle, string i_printerName,
            StringBuilder o_ipAddress, StringBuilder o_modelName, StringBuilder o_completeMode,
            StringBuilder o_communityName, StringBuilder o_deviceIndex);

        #endregion

        #region プリンタ通知ライブラリ

        /// <summary>
        /// プリンタ通知を初期化する。0が成功。
        /// </summary>
        [DllImport(PRINTER_NOTIFY_DLL, CharSet = CharSet.Unicode)]
        internal static extern int DtSS_PrinterNotifyInitialize();

        /// <summary>
        /// プリンタ通知を終了する。0が成功。
        /// </summary>
        [DllImport(PRINTER_NOTIFY_DLL, CharSet = CharSet.Unicode)]
        internal static extern int DtSS_PrinterNotifyShutdown();

        /// <summary>
        /// プリンタ一覧の変更通知コールバックを登録する。0が成功。
        /// </summary>
        [DllImport(PRINTER_NOTIFY_DLL, CharSet = CharSet.Unicode)]
        internal static extern int DtSS_AddPrinterListChangeNotification(IntPtr i_callBack, IntPtr i_clientData);

        /// <summary>
        /// プリンタ一覧の変更通知コールバックを解除する。0が成功。
        /// </summary>
        [DllImport(PRINTER_NOTIFY_DLL, CharSet = CharSet.Unicode)]
        internal static extern int DtSS_RemovePrinterListChangeNotification(IntPtr i_callBack);

        /// <summary>
        /// プリンタのジョブ一覧の変更通知コールバックを登録する。0が成功。
        /// </summary>
        [DllImport(PRINTER_NOTIFY_DLL, CharSet = CharSet.Unicode)]
        internal static extern int DtSS_AddJobListChangeNotification(string i_printerName, IntPtr i_callBack, IntPtr i_clientData);

        /// <summary>
        /// プリンタのジョブ一覧の変更通知コールバックを解除する。0が成功。
        /// </summary>
        [DllImport(PRINTER_NOTIFY_DLL, CharSet = CharSet.Unicode)]
        internal static extern int DtSS_RemoveJobListChangeNotification(string i_printerName, IntPtr i_callBack);

        #endregion
    }
}
