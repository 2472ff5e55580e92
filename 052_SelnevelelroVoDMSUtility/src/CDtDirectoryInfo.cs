using System;
using System.IO;
using System.Linq;

namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// ディレクトリ情報
    /// </summary>
    /// <remarks>
    /// The information is read once, when the instance is made; a changed folder needs a new
    /// instance.
    /// </remarks>
    public class CDtDirectoryInfo : CDtFileSystemInfo
    {
        #region コンストラクタ
        /// <summary>
        /// Reads the information of a folder. "/" separators are allowed, and a trailing separator
        /// is dropped except on a root.
        /// </summary>
        /// <param name="i_path">folder path</param>
        public CDtDirectoryInfo(string i_path)
            : this(new DirectoryInfo(trimEndSeparator(CDtCommonFunctions.ReplaceEnFromSlash(i_path))))
        {
        }

        /// <summary>
        /// Takes the information of a folder from its DirectoryInfo.
        /// </summary>
        /// <param name="i_info">DirectoryInfo of the folder</param>
        private CDtDirectoryInfo(DirectoryInfo i_info)
            : base(i_info.FullName, i_info.CreationTime, i_info.LastWriteTime, i_info.LastAccessTime, 0, i_info.Attributes)
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// Whether the folder existed when the instance was made.
        /// </summary>
        public bool Exists
        {
            get
            {
                // A path that does not exist keeps every attribute bit set.
                return ProtectedAttributes != (FileAttributes)(-1)
                    && (ProtectedAttributes & FileAttributes.Directory) == FileAttributes.Directory;
            }
        }

        /// <summary>
        /// Parent folder; null for a root.
        /// </summary>
        public CDtDirectoryInfo Parent
        {
            get
            {
                DirectoryInfo parent = new DirectoryInfo(FullName).Parent;
                return parent == null ? null : new CDtDirectoryInfo(parent);
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// Lists the files directly in the folder.
        /// </summary>
        /// <returns>files of the folder</returns>
        public CDtFileInfo[] GetFiles()
        {
            return new DirectoryInfo(FullName).GetFiles().Select(x => new CDtFileInfo(x)).ToArray();
        }

        /// <summary>
        /// Lists the folders directly in the folder.
        /// </summary>
        /// <returns>sub folders of the folder</returns>
        public CDtDirectoryInfo[] GetDirectories()
        {
            return new DirectoryInfo(FullName).GetDirectories().Select(x => new CDtDirectoryInfo(x)).ToArray();
        }

        /// <summary>
        /// Drops the trailing separators of a path that is longer than its root.
        /// </summary>
        /// <param name="i_path">path</param>
        /// <returns>path without trailing separators</returns>
        private static string trimEndSeparator(string i_path)
        {
            if (string.IsNullOrEmpty(i_path))
            {
                return i_path;
            }
            string root = Path.GetPathRoot(i_path);
            if (i_path.Length > (root == null ? 0 : root.Length))
            {
                string trimmed = i_path.TrimEnd(Path.DirectorySeparatorChar);
                return trimmed.Length < (root == null ? 0 : root.Length) ? root : trimmed;
            }
            return i_path;
        }
        #endregion
    }
}
