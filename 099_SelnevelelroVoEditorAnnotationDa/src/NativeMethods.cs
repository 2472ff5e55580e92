/*
 * Turns a path on a mapped drive into its network form. It asks the Windows networking API for the
 * share behind the drive letter and appends the rest of the path.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{

    internal static class NativeMethods
    {
        // https://msdn.microsoft.com/library/windows/desktop/aa385453.aspx
        [DllImport("mpr.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int WNetGetConnection([MarshalAs(UnmanagedType.LPWStr)]string localName, [MarshalAs(UnmanagedType.LPWStr)]StringBuilder remoteName, ref int length);

        /// <summary>
        /// For example, Z:\dir\f.pdf splits into Z: and \dir\f.pdf; if Z: maps to \\srv\share, the
        /// result is \\srv\share\dir\f.pdf. Any nonzero return, such as for an unmapped drive,
        /// gives an empty string.
        /// </summary>
        internal static string GetRemotePath(string i_localFullPath)
        {
            string returnStr = string.Empty;
            string _localDrive = extractLocalDriveLetter(i_localFullPath);
            string _wasteLocalPath = i_localFullPath.Substring(_localDrive.Length);
            StringBuilder remoteDrive = new StringBuilder(string.Empty, MAXIMUM_CHAR);
            // size goes in as the buffer capacity and is passed by ref so the API can write back a
            // length.
            int size = MAXIMUM_CHAR;
            int error = WNetGetConnection(_localDrive, remoteDrive, ref size);
            if (0 == error)
            {
                returnStr = remoteDrive.ToString();
                returnStr += _wasteLocalPath;
            }
            return returnStr;
        }

        private static string extractLocalDriveLetter(string i_localFullPath)
        {
            string _iLocalDrive = string.Empty;
            // Keeps everything up to and including the first colon. With no colon, IndexOf gives
            // -1 and the prefix is empty.
            int separaterIndex = i_localFullPath.IndexOf(_DRIVE_SEPARATER, 0, StringComparison.Ordinal);
            _iLocalDrive = i_localFullPath.Substring(0, separaterIndex + 1);
            return _iLocalDrive;
        }

        private static string _DRIVE_SEPARATER = ":";
        private static int MAXIMUM_CHAR = 1024;
    }
}
