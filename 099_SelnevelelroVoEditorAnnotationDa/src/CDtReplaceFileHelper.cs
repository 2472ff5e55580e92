/*
 * Works with file copies: one method copies an existing file beside itself under a "Copy" prefix
 * and returns the new path, and the other passes a source and destination to CIwFile.Replace.
 */
using System;
using System.IO;

using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{

    public static class CDtReplaceFileHelper
    {
        // PDF、annot編集時のPDF原本退避
        public static string CreateCopyFile(string i_originalFilePath)
        {
            // An empty string is returned when the path is null, empty or names no existing file.
            string returnFile = string.Empty;
            if (!string.IsNullOrEmpty(i_originalFilePath) && File.Exists(i_originalFilePath))
            {
                // For C:\docs\a.pdf the copy is C:\docs\Copya.pdf, and an existing copy is
                // overwritten.
                string copyFileName = "Copy" + System.IO.Path.GetFileName(i_originalFilePath);
                string directoryPath = System.IO.Path.GetDirectoryName(i_originalFilePath);
                returnFile = directoryPath + System.IO.Path.DirectorySeparatorChar + copyFileName;
                File.Copy(i_originalFilePath,returnFile,true);
            }

            return returnFile;
        }

        /// <summary>
        /// ファイルを置き換える
        /// </summary>
        /// <param name="i_sourceFilePath"></param>
        /// <param name="i_destFilePath"></param>
        public static void ReplaceFile(string i_sourceFilePath, string i_destFilePath)
        {
            // If either path is null or empty, nothing is done.
            if (!string.IsNullOrEmpty(i_sourceFilePath) && !string.IsNullOrEmpty(i_destFilePath))
            {
                CIwFile.Replace(i_sourceFilePath, i_destFilePath);
            }
        }
    }
}
