using System;
using System.IO;

namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// ファイル情報
    /// </summary>
    /// <remarks>
    /// The information is read once, when the instance is made; a changed file needs a new
    /// instance.
    /// </remarks>
    public class CDtFileInfo : CDtFileSystemInfo
    {
        #region コンストラクタ
        /// <summary>
        /// Reads the information of a file. "/" separators are allowed.
        /// </summary>
        /// <param name="i_fileName">file path</param>
        public CDtFileInfo(string i_fileName)
            : this(new FileInfo(CDtCommonFunctions.ReplaceEnFromSlash(i_fileName)))
        {
        }

        /// <summary>
        /// Reads the information of a file; with i_exceptionPathThru a file that cannot be read
        /// is reported at once.
        /// </summary>
        /// <param name="i_fileName">file path</param>
        /// <param name="i_exceptionPathThru">throw when the file cannot be read</param>
        /// <exception cref="FileNotFoundException">i_exceptionPathThru is set and the file does not exist</exception>
        public CDtFileInfo(string i_fileName, bool i_exceptionPathThru)
            : this(i_fileName)
        {
            if (i_exceptionPathThru && !Exists)
            {
                throw new FileNotFoundException("Could not find file.", FullName);
            }
        }

        /// <summary>
        /// Takes the information of a file from its FileInfo.
        /// </summary>
        /// <param name="i_info">FileInfo of the file</param>
        internal CDtFileInfo(FileInfo i_info)
            : base(i_info.FullName, i_info.CreationTime, i_info.LastWriteTime, i_info.LastAccessTime,
                   i_info.Exists ? i_info.Length : 0, i_info.Attributes)
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// Whether the file existed when the instance was made.
        /// </summary>
        public bool Exists
        {
            get
            {
                // A path that does not exist keeps every attribute bit set; a folder is no file.
                return ProtectedAttributes != (FileAttributes)(-1)
                    && (ProtectedAttributes & FileAttributes.Directory) != FileAttributes.Directory;
            }
        }

        /// <summary>
        /// Size of the file in bytes.
        /// </summary>
        public long Length
        {
            get
            {
                return FileSize;
            }
        }

        /// <summary>
        /// Path of the folder of the file.
        /// </summary>
        public string DirectoryName
        {
            get
            {
                return Path.GetDirectoryName(FullName);
            }
        }

        /// <summary>
        /// Folder of the file.
        /// </summary>
        public CDtDirectoryInfo Directory
        {
            get
            {
                return new CDtDirectoryInfo(DirectoryName);
            }
        }
        #endregion
    }
}
