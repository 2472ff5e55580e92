/*
 * Declares the kernel32 file-search and file-attribute functions, with the enums and structures
 * they take and fill, for managed code that walks directories and reads file metadata. A search
 * opens with FindFirstFileEx, which returns a handle and the first entry. FindNextFile on that
 * handle returns each further entry, and FindClose ends the search. GetFileAttributesEx reads the
 * attributes, timestamps and size of one path without a search. Every import sets SetLastError, so
 * after a failed call Marshal.GetLastWin32Error gives the error code.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    /// <summary>
    /// ファイル探索(CDtFindFile, CDtFindData)で使う Win32 API
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// FindFirstFileEx の情報レベル
        /// </summary>
        internal enum FindExInfoLevels
        {
            /// <summary>WIN32_FIND_DATA をすべて返す</summary>
            Standard = 0,
            /// <summary>短いファイル名を返さない</summary>
            Basic = 1,
        }

        /// <summary>
        /// FindFirstFileEx の探索の種類
        /// </summary>
        internal enum FindExSearchOps
        {
            /// <summary>名前の一致</summary>
            NameMatch = 0,
            /// <summary>ディレクトリに限る</summary>
            LimitToDirectories = 1,
            /// <summary>デバイスに限る</summary>
            LimitToDevices = 2,
        }

        /// <summary>
        /// FindFirstFileEx の追加フラグ
        /// </summary>
        [Flags]
        internal enum FindFirstEx
        {
            /// <summary>大文字小文字を区別する</summary>
            CaseSensitive = 1,
            /// <summary>大きなバッファで探索する</summary>
            LargeFetch = 2,
        }

        /// <summary>
        /// FindFirstFileEx / FindNextFile が返すファイル情報
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct WIN32_FIND_DATA
        {
            /// <summary>
            /// These fields must keep this order and these types, because the Sequential layout is
            /// matched byte for byte against the native structure.
            /// </summary>
            public Int32 dwFileAttributes;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
            /// <summary>
            /// The file size is split into two 32-bit halves: size = nFileSizeHigh * 2^32 +
            /// nFileSizeLow. So high 1 and low 10 mean 4294967306 bytes.
            /// </summary>
            public UInt32 nFileSizeHigh;
            public UInt32 nFileSizeLow;
            public UInt32 dwReserved0;
            public UInt32 dwReserved1;
            /// <summary>
            /// ByValTStr with the Unicode charset marshals an inline fixed buffer of 260
            /// characters, and the managed string ends at the first null character.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string cFileName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
            public string cAlternateFileName;
        }

        /// <summary>
        /// GetFileAttributesEx が返すファイル属性
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct WIN32_FILE_ATTRIBUTE_DATA
        {
            public Int32 dwFileAttributes;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
            public UInt32 nFileSizeHigh;
            public UInt32 nFileSizeLow;
        }

        /// <summary>
        /// CharSet.Unicode binds to the wide-character entry point, so paths are passed as UTF-16
        /// strings.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern SafeFileHandle FindFirstFileEx(string lpFileName, FindExInfoLevels fInfoLevelId,
            out WIN32_FIND_DATA lpFindFileData, FindExSearchOps fSearchOp, IntPtr lpSearchFilter, FindFirstEx dwAdditionalFlags);

        /// <summary>
        /// Returns nonzero when another entry was written to lpFindFileData. Returns zero when
        /// there are no more entries or the call failed, and GetLastWin32Error tells the two apart.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int FindNextFile(SafeFileHandle hFindFile, out WIN32_FIND_DATA lpFindFileData);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern int FindClose(SafeFileHandle hFindFile);

        /// <summary>
        /// Passing FindExInfoLevels.Standard (0) here selects the standard level that fills
        /// WIN32_FILE_ATTRIBUTE_DATA. With ref, the caller supplies the structure to be filled.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool GetFileAttributesEx(string lpFileName, FindExInfoLevels fInfoLevelId,
            ref WIN32_FILE_ATTRIBUTE_DATA lpFileInformation);
    }
}
