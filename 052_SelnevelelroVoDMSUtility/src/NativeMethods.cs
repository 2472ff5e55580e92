using System;
using System.Runtime.InteropServices;
using Selnevel.elroVo.DMS.Utility.DBManager.Fax;

namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// Win32 functions of the DMS utility (COM object creation, file handle and file time).
    /// Handles are passed as int, as the callers hold them; the native calls take them as
    /// pointer-sized values.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Creates a COM object of a class in the given context.
        /// </summary>
        /// <param name="rclsid">class id</param>
        /// <param name="pUnkOuter">outer object (aggregation)</param>
        /// <param name="dwClsContext">CLSCTX value</param>
        /// <param name="riid">interface id</param>
        /// <param name="ppv">interface pointer</param>
        /// <returns>HRESULT</returns>
        [DllImport("ole32.dll")]
        internal static extern int CoCreateInstance(
            [In, MarshalAs(UnmanagedType.LPStruct)] Guid rclsid,
            IntPtr pUnkOuter,
            uint dwClsContext,
            [In, MarshalAs(UnmanagedType.LPStruct)] Guid riid,
            out IntPtr ppv);

        /// <summary>
        /// Opens a file handle.
        /// </summary>
        /// <returns>handle, or -1 (INVALID_HANDLE_VALUE)</returns>
        internal static int CreateFile(string lpFileName, int dwDesiredAccess, int dwShareMode, int lpSecurityAttributes,
            int dwCreationDisposition, int dwFlagsAndAttributes, int hTemplateFile)
        {
            IntPtr handle = createFile(lpFileName, dwDesiredAccess, dwShareMode, new IntPtr(lpSecurityAttributes),
                dwCreationDisposition, dwFlagsAndAttributes, new IntPtr(hTemplateFile));
            return handle.ToInt32();
        }

        /// <summary>
        /// Reads the creation, last access and last write times of an open file.
        /// </summary>
        /// <returns>true on success</returns>
        internal static bool GetFileTime(int hFile, out FileTime lpCreationTime, out FileTime lpLastAccessTime, out FileTime lpLastWriteTime)
        {
            return getFileTime(new IntPtr(hFile), out lpCreationTime, out lpLastAccessTime, out lpLastWriteTime);
        }

        /// <summary>
        /// Closes a handle.
        /// </summary>
        /// <returns>true on success</returns>
        internal static bool CloseHandle(int hObject)
        {
            return closeHandle(new IntPtr(hObject));
        }

        [DllImport("kernel32.dll", EntryPoint = "CreateFileW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr createFile(string lpFileName, int dwDesiredAccess, int dwShareMode, IntPtr lpSecurityAttributes,
            int dwCreationDisposition, int dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("kernel32.dll", EntryPoint = "GetFileTime", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool getFileTime(IntPtr hFile, out FileTime lpCreationTime, out FileTime lpLastAccessTime, out FileTime lpLastWriteTime);

        [DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool closeHandle(IntPtr hObject);
    }
}
