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
            return NativeMethods.CopyFile(i_existingFileName, i_newFileName, i_failIfExists);
        }

        /// <summary>
        /// ディスクの空き容量不足を示すエラーコードかを判定します。
        /// </summary>
        /// <param name="i_win32ErrorCode">Win32 エラーコード</param>
        /// <returns>true:ディスクの空き容量不足</returns>
        public static bool IsDiskFullError(int i_win32ErrorCode)
        {
            return i_win32ErrorCode == ERROR_DISK_FULL || i_win32ErrorCode == ERROR_HANDLE_DISK_FULL;
        }

        #endregion

        #region Win32 API

        private static class NativeMethods
        {
            [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            internal static extern bool CopyFile(string lpExistingFileName, string lpNewFileName, [MarshalAs(UnmanagedType.Bool)] bool bFailIfExists);
        }

        #endregion
    }
}
