using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// Win32 file functions and structures that the file system information classes and the browser's
    /// working folder reader (CDtWorkingFolderIOHelperCore) use, and the
    /// conversion of a Win32 error code to the matching .NET exception.
    /// </summary>
    internal static class FileIOWin32APIAdapter
    {
        #region 定数
        /// <summary>
        /// Handle returned by a failed FindFirstFile.
        /// </summary>
        internal static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        /// <summary>
        /// Attribute bit of a directory in WIN32_FIND_DATA.dwFileAttributes.
        /// </summary>
        internal const int FILE_ATTRIBUTE_DIRECTORY = 0x10;

        /// <summary>
        /// Win32 error codes.
        /// </summary>
        internal const int ERROR_SUCCESS = 0;
        internal const int ERROR_FILE_NOT_FOUND = 2;
        internal const int ERROR_NO_MORE_FILES = 18;
        private const int ERROR_PATH_NOT_FOUND = 3;
        private const int ERROR_ACCESS_DENIED = 5;
        private const int ERROR_INVALID_DRIVE = 15;
        private const int ERROR_FILENAME_EXCED_RANGE = 206;
        #endregion

        #region 構造体
        /// <summary>
        /// Data of a file found by FindFirstFile.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal class WIN32_FIND_DATA
        {
            internal int dwFileAttributes;
            internal int ftCreationTime_dwLowDateTime;
            internal int ftCreationTime_dwHighDateTime;
            internal int ftLastAccessTime_dwLowDateTime;
            internal int ftLastAccessTime_dwHighDateTime;
            internal int ftLastWriteTime_dwLowDateTime;
            internal int ftLastWriteTime_dwHighDateTime;
            internal int nFileSizeHigh;
            internal int nFileSizeLow;
            internal int dwReserved0;
            internal int dwReserved1;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            internal string cFileName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
            internal string cAlternateFileName;
        }

        /// <summary>
        /// Attribute data of a file as GetFileAttributesEx returns it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct WIN32_FILE_ATTRIBUTE_DATA
        {
            internal int fileAttributes;
            internal uint ftCreationTimeLow;
            internal uint ftCreationTimeHigh;
            internal uint ftLastAccessTimeLow;
            internal uint ftLastAccessTimeHigh;
            internal uint ftLastWriteTimeLow;
            internal uint ftLastWriteTimeHigh;
            internal int fileSizeHigh;
            internal int fileSizeLow;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// Throws the .NET exception that matches a Win32 error code.
        /// </summary>
        /// <param name="i_errorCode">Win32 error code</param>
        /// <param name="i_path">path the error concerns</param>
        internal static void WinIOError(int i_errorCode, string i_path)
        {
            string path = i_path ?? string.Empty;
            switch (i_errorCode)
            {
                case ERROR_FILE_NOT_FOUND:
                    throw new FileNotFoundException(string.Format(CultureInfo.InvariantCulture, "Could not find file '{0}'.", path), path);
                case ERROR_PATH_NOT_FOUND:
                case ERROR_INVALID_DRIVE:
                    throw new DirectoryNotFoundException(string.Format(CultureInfo.InvariantCulture, "Could not find a part of the path '{0}'.", path));
                case ERROR_ACCESS_DENIED:
                    throw new UnauthorizedAccessException(string.Format(CultureInfo.InvariantCulture, "Access to the path '{0}' is denied.", path));
                case ERROR_FILENAME_EXCED_RANGE:
                    throw new PathTooLongException(string.Format(CultureInfo.InvariantCulture, "The path '{0}' is too long.", path));
                default:
                    // The HRESULT carries the Win32 code, as for the IOExceptions of System.IO.
                    throw new IOException(string.Format(CultureInfo.InvariantCulture, "Win32 error {0} on the path '{1}'.", i_errorCode, path),
                        unchecked((int)0x80070000) | (i_errorCode & 0xFFFF));
            }
        }
        #endregion

        #region NativeMethods
        /// <summary>
        /// Win32 functions.
        /// </summary>
        internal static class NativeMethods
        {
            [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true, BestFitMapping = false)]
            internal static extern IntPtr FindFirstFile(string lpFileName, [In, Out] WIN32_FIND_DATA lpFindFileData);

            [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true, BestFitMapping = false)]
            [return: MarshalAs(UnmanagedType.Bool)]
            internal static extern bool FindNextFile(IntPtr hFindFile, [In, Out] WIN32_FIND_DATA lpFindFileData);

            [DllImport("kernel32.dll", SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            internal static extern bool FindClose(IntPtr hFindFile);
        }
        #endregion
    }
}
