/*
 * Wraps the kernel32 file copy and turns Win32 error codes into checks and exceptions. A caller
 * runs CopyFile and, when it returns false, reads Marshal.GetLastWin32Error. It then tests that
 * code with IsDiskFullError or IsOutOfMemoryError, or passes it to GetWin32ApiException to get an
 * exception to throw. The error constants behind these checks are private, so the two pairs of
 * codes are fixed in this class. The printer-information structure gives the interop layout of
 * level-2 GetPrinter data.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// Win32 API の呼び出しと、そのエラーコードの判定を行うユーティリティクラスです。
    /// </summary>
    public static class CDtWin32ApiUtility
    {
        #region 定数

        /// <summary>
        /// ERROR_HANDLE_DISK_FULL
        /// </summary>
        private const int ERROR_HANDLE_DISK_FULL = 39;

        /// <summary>
        /// ERROR_DISK_FULL
        /// </summary>
        private const int ERROR_DISK_FULL = 112;

        /// <summary>
        /// ERROR_NOT_ENOUGH_MEMORY
        /// </summary>
        private const int ERROR_NOT_ENOUGH_MEMORY = 8;

        /// <summary>
        /// ERROR_OUTOFMEMORY
        /// </summary>
        private const int ERROR_OUTOFMEMORY = 14;

        #endregion

        #region 構造体

        /// <summary>
        /// PRINTER_INFO_2 (GetPrinter のレベル2で取得するプリンタ情報)
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct DT_PRINTER_INFO_2
        {
            /// <summary>サーバ名</summary>
            public string pServerName;
            /// <summary>プリンタ名</summary>
            public string pPrinterName;
            /// <summary>共有名</summary>
            public string pShareName;
            /// <summary>ポート名</summary>
            public string pPortName;
            /// <summary>ドライバ名</summary>
            public string pDriverName;
            /// <summary>コメント</summary>
            public string pComment;
            /// <summary>設置場所</summary>
            public string pLocation;
            /// <summary>デバイスモード</summary>
            public IntPtr pDevMode;
            /// <summary>セパレートページファイル</summary>
            public string pSepFile;
            /// <summary>プリントプロセッサ</summary>
            public string pPrintProcessor;
            /// <summary>データ型</summary>
            public string pDatatype;
            /// <summary>プリントプロセッサのパラメータ</summary>
            public string pParameters;
            /// <summary>セキュリティ記述子</summary>
            public IntPtr pSecurityDescriptor;
            /// <summary>属性</summary>
            public uint Attributes;
            /// <summary>優先度</summary>
            public uint Priority;
            /// <summary>既定の優先度</summary>
            public uint DefaultPriority;
            /// <summary>開始時刻</summary>
            public uint StartTime;
            /// <summary>終了時刻</summary>
            public uint UntilTime;
            /// <summary>状態</summary>
            public uint Status;
            /// <summary>ジョブ数</summary>
            public uint cJobs;
            /// <summary>平均PPM</summary>
            public uint AveragePPM;
        }

        #endregion

        #region public メソッド

        /// <summary>
        /// ファイルをコピーします(kernel32 CopyFile)。失敗時のエラーコードは Marshal.GetLastWin32Error で取得します。
        /// </summary>
        /// <param name="i_existingFileName">コピー元ファイルパス</param>
        /// <param name="i_newFileName">コピー先ファイルパス</param>
        /// <param name="i_failIfExists">true:コピー先が存在する場合は失敗する false:上書きする</param>
        /// <returns>true:成功 false:失敗</returns>
        public static bool CopyFile(string i_existingFileName, string i_newFileName, bool i_failIfExists)
        {
            // The private import sets SetLastError, so the error code can be read right after a
            // false return. Any other interop call made in between may overwrite it.
            return NativeMethods.CopyFile(i_existingFileName, i_newFileName, i_failIfExists);
        }

        /// <summary>
        /// ディスクの空き容量不足を示すエラーコードかを判定します。
        /// </summary>
        /// <param name="i_win32ErrorCode">Win32 エラーコード</param>
        /// <returns>true:ディスクの空き容量不足</returns>
        public static bool IsDiskFullError(int i_win32ErrorCode)
        {
            // Two codes count as disk-full: ERROR_DISK_FULL (112) and ERROR_HANDLE_DISK_FULL (39).
            // Any other code, including 0, gives false.
            return i_win32ErrorCode == ERROR_DISK_FULL || i_win32ErrorCode == ERROR_HANDLE_DISK_FULL;
        }

        /// <summary>
        /// メモリ不足を示すエラーコードかを判定します。
        /// </summary>
        /// <param name="i_win32ErrorCode">Win32 エラーコード</param>
        /// <returns>true:メモリ不足</returns>
        public static bool IsOutOfMemoryError(int i_win32ErrorCode)
        {
            // ERROR_NOT_ENOUGH_MEMORY (8) and ERROR_OUTOFMEMORY (14) both count.
            // GetWin32ApiException uses this check when it is asked to map memory errors.
            return i_win32ErrorCode == ERROR_NOT_ENOUGH_MEMORY || i_win32ErrorCode == ERROR_OUTOFMEMORY;
        }

        /// <summary>
        /// 失敗した Win32 API のエラーコードから、呼び出し元が投げる例外を作成します。
        /// </summary>
        /// <param name="i_win32ErrorCode">Win32 エラーコード(Marshal.GetLastWin32Error)</param>
        /// <param name="i_apiName">失敗した API 名</param>
        /// <param name="i_isOutOfMemoryCheck">true:メモリ不足のコードは OutOfMemoryException にする</param>
        /// <returns>作成した例外。エラーコードが 0 (成功) の場合は null</returns>
        public static Exception GetWin32ApiException(int i_win32ErrorCode, string i_apiName, bool i_isOutOfMemoryCheck)
        {
            // The result stays null for code 0, so callers must test it before throwing it.
            Exception result = null;
            if (i_win32ErrorCode != 0)
            {
                // Invariant culture keeps the number unformatted, for example "CopyFile failed.
                // Win32ErrorCode = 112".
                string message = string.Format(CultureInfo.InvariantCulture, "{0} failed. Win32ErrorCode = {1}", i_apiName, i_win32ErrorCode);
                // The Win32Exception keeps the numeric code in NativeErrorCode, alongside the same
                // message.
                Win32Exception win32Exception = new Win32Exception(i_win32ErrorCode, message);
                // For example, code 14 with the flag set gives an OutOfMemoryException that wraps
                // the Win32Exception. Code 14 with the flag cleared, or code 112 in either case,
                // gives the Win32Exception itself.
                if (i_isOutOfMemoryCheck && IsOutOfMemoryError(i_win32ErrorCode))
                {
                    result = new OutOfMemoryException(message, win32Exception);
                }
                else
                {
                    result = win32Exception;
                }
            }
            return result;
        }

        #endregion

        #region Win32 API

        /// <summary>
        /// The class is private, so the CopyFile method above is the only route to this import.
        /// </summary>
        private static class NativeMethods
        {
            /// <summary>
            /// The Boolean return and the bFailIfExists argument are both marshalled as 4-byte
            /// Win32 BOOL values.
            /// </summary>
            [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            internal static extern bool CopyFile(string lpExistingFileName, string lpNewFileName, [MarshalAs(UnmanagedType.Bool)] bool bFailIfExists);
        }

        #endregion
    }
}
