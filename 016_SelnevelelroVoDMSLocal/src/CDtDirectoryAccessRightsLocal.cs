/*
 * Decides whether a local directory may be used by checking its attributes against a fixed deny
 * list. The string overload returns false for a null or empty path. Otherwise it wraps the path in
 * CDtDirectoryInfo and defers to the info overload.
 */
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.Local
{
    internal sealed class CDtDirectoryAccessRightsLocal
    {
        private static int[] s_invalidDirectoryAttributes =
                new int[] { (int)System.IO.FileAttributes.Hidden,
                (int)System.IO.FileAttributes.Encrypted,
                (int)System.IO.FileAttributes.ReparsePoint,
                };

        private CDtDirectoryAccessRightsLocal() { }

        internal static bool EnableAttributes(string folderFullPath)
        {
            if (folderFullPath == null || folderFullPath.Length == 0)
            {
                return false;
            }
            return EnableAttributes(new CDtDirectoryInfo(folderFullPath));
        }

        internal static bool EnableAttributes(CDtDirectoryInfo i_directory)
        {
            foreach (int attr in s_invalidDirectoryAttributes)
            {
                // This is a bitwise test, so any one deny-list flag gives false. For example, a
                // directory that is both Directory and ReparsePoint fails here.
                if ((attr & (int)i_directory.Attributes) != 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
