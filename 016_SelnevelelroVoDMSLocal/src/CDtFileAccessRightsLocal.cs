/*
 * Reports whether a file may be used: false when any flag in the deny list is set on the file,
 * true otherwise. The deny list here holds only Hidden.
 */
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.Local
{
    internal sealed class CDtFileAccessRightsLocal
    {
        private static int[] s_invalidFileAttributes = 
            new int[] { (int)System.IO.FileAttributes.Hidden };

        private CDtFileAccessRightsLocal() { }

        internal static bool EnableAttributes(CDtFileInfo fi)
        {
            foreach(int attr in s_invalidFileAttributes)
            {
                // The flag is matched bitwise, so a file that is ReadOnly and Hidden still fails.
                if ((attr & (int)fi.Attributes) != 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
