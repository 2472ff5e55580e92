using System;
using System.IO;

namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// File operations that System.IO.File does not offer.
    /// </summary>
    public static class CDtFile
    {
        /// <summary>
        /// Moves a file or a folder. With i_force, a file of the destination name is replaced.
        /// </summary>
        /// <param name="i_sourcePath">source path</param>
        /// <param name="i_destPath">destination path</param>
        /// <param name="i_force">replace an existing destination file</param>
        public static void MoveEx(string i_sourcePath, string i_destPath, bool i_force)
        {
            if (Directory.Exists(i_sourcePath))
            {
                Directory.Move(i_sourcePath, i_destPath);
                return;
            }

            if (i_force && File.Exists(i_destPath) && File.Exists(i_sourcePath))
            {
                File.SetAttributes(i_destPath, FileAttributes.Normal);
                File.Delete(i_destPath);
            }
            File.Move(i_sourcePath, i_destPath);
        }
    }
}
