using System.IO;
using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.JobManager.Import
{
    /// <summary>
    /// File and folder steps of the fax send history import (upload and history folders, the
    /// device's history file, the TIFF images and their records).
    /// </summary>
    internal static class CDtImportIO
    {
        /// <summary>
        /// Creates the folder and any missing parent; an existing folder is left as it is.
        /// </summary>
        public static void CreateDirectory(string i_folderPath)
        {
            Directory.CreateDirectory(i_folderPath);
        }

        /// <summary>
        /// Copies the file; an existing target is not overwritten (IOException).
        /// </summary>
        public static void Copy(string i_sourceFilePath, string i_destFilePath)
        {
            CIwFile.Copy(i_sourceFilePath, i_destFilePath);
        }

        /// <summary>
        /// Deletes the file; a file that does not exist is no error.
        /// </summary>
        public static void Delete(string i_filePath)
        {
            CIwFile.Delete(i_filePath);
        }

        /// <summary>
        /// Moves the file; an existing target is not replaced (IOException), so callers delete it
        /// first.
        /// </summary>
        public static void Move(string i_sourceFilePath, string i_destFilePath)
        {
            File.Move(i_sourceFilePath, i_destFilePath);
        }

        /// <summary>
        /// Deletes the folder with all it still holds; a folder that does not exist is no error.
        /// </summary>
        public static void DeleteDirectory(string i_folderPath)
        {
            if (Directory.Exists(i_folderPath))
            {
                Directory.Delete(i_folderPath, true);
            }
        }
    }
}
