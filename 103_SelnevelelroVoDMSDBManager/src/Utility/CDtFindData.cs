using System;
using System.IO;

namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    #region class

    /// <summary>
    /// FindFile の文書情報クラスです
    /// </summary>
    public class CDtFindData
    {
        #region fields(internal)

        /// <summary>
        /// FindFile の文書情報
        /// </summary>
        internal NativeMethods.WIN32_FIND_DATA Data;
        #endregion


        #region fields(private)
        /// <summary>
        /// 引数で指定された root (割り当て済み).
        /// </summary>
        private String m_root;
        /// <summary>
        /// 引数で指定された parent (割り当て済み).
        /// </summary>
        private String m_parent;
        /// <summary>
        /// フルパス名  (割り当て済み)
        /// </summary>
        private String m_fullPath;
        /// <summary>
        /// ファイル名.拡張子
        /// </summary>
        private String m_fileName;
        /// <summary>
        /// ファイル名(拡張子なし)
        /// </summary>
        private String m_name;
        /// <summary>
        /// 拡張子
        /// </summary>
        private String m_extension;
        /// <summary>
        /// 拡張子(ドットなし)
        /// </summary>
        private String m_extensionWithoutDot;
        /// <summary>
        /// フォルダか
        /// </summary>
        private bool m_isFolder;
        /// <summary>
        /// WIN32_FIND_DATAのdwFileAttributes
        /// </summary>
        private Int32 m_fileAttributes;
        /// <summary>
        /// ファイルサイズ
        /// </summary>
        private Int64 m_fileSize;
        /// <summary>
        /// 作成日時
        /// </summary>
        private Int64 m_creationTime;
        /// <summary>
        /// 最終アクセス日時
        /// </summary>
        private Int64 m_lastAccessTime;
        /// <summary>
        /// 最終更新日時
        /// </summary>
        private Int64 m_lastWriteTime;
        #endregion

        #region constructors

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFindData()
        {
        }

        /// <summary>
        /// コピー コンストラクタ
        /// </summary>
        /// <param name="i_data">コピー元のCDtFindData</param>
        public CDtFindData(CDtFindData i_data)
        {
            // Everything is copied through the public properties, but the Data field is not, so
            // the copy starts with a default Data.
            if (i_data == null) throw new ArgumentNullException("i_data");

            this.m_root = i_data.Root;
            this.m_parent = i_data.Parent;
            this.m_fullPath = i_data.FullPath;
            this.m_isFolder = i_data.IsFolder;
            this.m_fileName = i_data.FileName;
            this.m_name = i_data.Name;
            this.m_extension = i_data.Extension;
            this.m_extensionWithoutDot = i_data.ExtensionWithoutDot;
            this.m_fileAttributes = i_data.FileAttributes;
            this.m_fileSize = i_data.FileSize;
            this.m_creationTime = i_data.CreationTime;
            this.m_lastAccessTime = i_data.LastAccessTime;
            this.m_lastWriteTime = i_data.LastWriteTime;
        }

        #endregion
        #region methods

        /// <summary>
        /// NULL に設定します。
        /// </summary>
        public virtual void SetNull()
        {
            // Clears only the derived fields; Data keeps whatever the last find call put in it.
            m_root = null;
            m_parent = null;
            m_fullPath = null;
            m_isFolder = false;
            m_fileName = null;
            m_name = null;
            m_extension = null;
            m_extensionWithoutDot = null;
            m_fileAttributes = 0;
            m_fileSize = 0;
            m_creationTime = 0;
            m_lastAccessTime = 0;
            m_lastWriteTime = 0;
        }

        /// <summary>
        /// ROOT 情報を設定します。
        /// </summary>
        /// <param name="root">The full path.</param>
        public virtual void SetRoot(String root)
        {
            // Size and times come from Data, so Data must already hold the find result for this
            // root. A root always counts as a folder with an empty Parent and no extension, even
            // if its name contains a dot.
            m_root = root;
            m_parent = String.Empty;
            m_fullPath = root;
            m_isFolder = true;
            m_fileName = Path.GetFileName(root);
            m_name = m_fileName;
            m_extension = String.Empty;
            m_extensionWithoutDot = String.Empty;
            m_fileAttributes = Data.dwFileAttributes;
            m_fileSize = sizeToLong(Data);
            m_creationTime = toLong(Data.ftCreationTime);
            m_lastAccessTime = toLong(Data.ftLastAccessTime);
            m_lastWriteTime = toLong(Data.ftLastWriteTime);
        }

        /// <summary>
        /// This overload never reads Data. A null root leaves every field as it was, and the size
        /// is always 0.
        /// </summary>
        public virtual void SetRoot(DirectoryInfo root)
        {
            if (root != null)
            {
                m_root = root.FullName;
                m_parent = String.Empty;
                m_fullPath = m_root;
                m_isFolder = true;
                m_fileName = root.Name;
                m_name = m_fileName;
                m_extension = String.Empty;
                m_extensionWithoutDot = String.Empty;
                // The DirectoryInfo attribute flags use the same bit values as dwFileAttributes.
                m_fileAttributes = (int)root.Attributes;
                m_fileSize = 0;
                // ToFileTimeUtc gives the same 100-nanosecond FILETIME scale that toLong produces
                // for the other overloads.
                m_creationTime = root.CreationTimeUtc.ToFileTimeUtc();
                m_lastAccessTime = root.LastAccessTimeUtc.ToFileTimeUtc();
                m_lastWriteTime = root.LastWriteTimeUtc.ToFileTimeUtc();
            }
        }
        /// <summary>
        /// ROOT(full path）情報を設定します。
        /// </summary>
        /// <param name="root">The full path.</param>
        public virtual void SetRootPath(String root)
        {
            // Only the attributes come from Data; size and all three times are zeroed instead.
            m_root = root;
            m_parent = String.Empty;
            m_fullPath = root;
            m_isFolder = true;
            m_fileName = Path.GetFileName(root);
            m_name = m_fileName;
            m_extension = String.Empty;
            m_extensionWithoutDot = String.Empty;
            m_fileAttributes = Data.dwFileAttributes;
            m_fileSize = 0;
            m_creationTime = 0;
            m_lastAccessTime = 0;
            m_lastWriteTime = 0;

        }

        /// <summary>
        /// セッターです。
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="parent">The parent.</param>
        public virtual void SetParent(String root, String parent)
        {
            // Data must hold the entry found inside parent, because the name, attributes, size and
            // times are all read from it.
            m_root = root;
            m_parent = parent;
            m_fileName = Data.cFileName;
            // With parent "C:\Docs" and cFileName "a.pdf" this gives "C:\Docs\a.pdf", with Name
            // "a" and Extension ".pdf".
            m_fullPath = Path.Combine(m_parent, m_fileName);
            m_isFolder = ((Data.dwFileAttributes & (Int32)System.IO.FileAttributes.Directory) != 0);

            // A folder keeps its whole name, so a folder named "v1.2" is not split into "v1" and
            // ".2".
            if (m_isFolder)
            {
                m_name = m_fileName;
                m_extension = String.Empty;
                m_extensionWithoutDot = string.Empty ;
            }
            else
            {
                // Only the last dot splits the name: "report.tar.gz" gives Name "report.tar" and
                // Extension ".gz".
                m_name = Path.GetFileNameWithoutExtension(m_fileName);
                m_extension = Path.GetExtension(m_fileName);
                m_extensionWithoutDot = CDtDbmUtility.ExtensionWithoutDot(m_extension);
            }

            m_fileAttributes = Data.dwFileAttributes;
            m_fileSize = sizeToLong(Data);
            m_creationTime = toLong(Data.ftCreationTime);
            m_lastAccessTime = toLong(Data.ftLastAccessTime);
            m_lastWriteTime = toLong(Data.ftLastWriteTime);
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// ROOTフルパス名を取得します。
        /// </summary>
        /// <value>The root.</value>
        public String Root
        {
            get { return m_root; }
        }

        /// <summary>
        /// 親フォルダのフルパス名を取得します。
        /// </summary>
        /// <value>The parent.</value>
        public String Parent
        {
            get { return m_parent; }
        }

        /// <summary>
        /// フルパス名を取得します。
        /// </summary>
        /// <value>The full path.</value>
        public String FullPath
        {
            get { return m_fullPath; }
        }

        /// <summary>
        /// ファイル名を取得します。
        /// </summary>
        /// <value>The name of the file.</value>
        public String FileName
        {
            get { return m_fileName; }
        }

        /// <summary>
        /// ファイル名(拡張子なし)を取得します。
        /// </summary>
        /// <value>The name.</value>
        public String Name
        {
            get { return m_name; }
        }

        /// <summary>
        /// 拡張子を取得します。
        /// </summary>
        /// <value>拡張子</value>
        public String Extension
        {
            get { return m_extension; }
        }

        /// <summary>
        /// 拡張子(ドットなし)を取得します。
        /// </summary>
        /// <value>拡張子</value>
        public String ExtensionWithoutDot
        {
            get { return m_extensionWithoutDot; }
        }

        /// <summary>
        /// フォルダか否かを取得します。
        /// </summary>
        /// <value><c>true</c> if this instance is folder; otherwise, <c>false</c>.</value>
        public bool IsFolder
        {
            get { return m_isFolder; }
        }

        /// <summary>
        /// WIN32_FIND_DATA の dwFileAttributes を取得します。
        /// </summary>
        /// <value>The file attributes.</value>
        public Int32 FileAttributes
        {
            get { return m_fileAttributes; }
        }

        /// <summary>
        /// ファイルサイズを取得します。
        /// </summary>
        /// <value>The size of the file.</value>
        public Int64 FileSize
        {
            get { return m_fileSize; }
        }

        /// <summary>
        /// 作成日時を取得します。
        /// </summary>
        /// <value>The creation time.</value>
        public Int64 CreationTime
        {
            get { return m_creationTime; }
        }

        /// <summary>
        /// 最終アクセス日時を取得します。
        /// </summary>
        /// <value>The last access time.</value>
        public Int64 LastAccessTime
        {
            get { return m_lastAccessTime; }
        }

        /// <summary>
        /// 最終アップデート日時を取得します。
        /// </summary>
        /// <value>The last write time.</value>
        public Int64 LastWriteTime
        {
            get { return m_lastWriteTime; }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// FILETIME で表されている 64 ビットのファイルの日時を Int64 に変換します。
        /// </summary>
        /// <param name="ft">The ft.</param>
        /// <returns>変換後の値</returns>
        private static Int64 toLong(System.Runtime.InteropServices.ComTypes.FILETIME ft)
        {
            // Both halves are cast to UInt32 before widening so a negative Int32 is not
            // sign-extended. For example, high 1 and low -1 (0xFFFFFFFF) gives 4294967296 +
            // 4294967295 = 8589934591.
            return ((Int64)((UInt32)ft.dwHighDateTime) << 32) + (UInt32)ft.dwLowDateTime;
        }

        /// <summary>
        /// WIN32_FIND_DATA のファイルサイズを Int64 型で返します。
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <returns>変換後の値</returns>
        private static Int64 sizeToLong(NativeMethods.WIN32_FIND_DATA dt)
        {
            // Size is the high word times 2^32 plus the low word: high 1 and low 16 gives
            // 4294967312 bytes.
            return ((Int64)dt.nFileSizeHigh << 32) + dt.nFileSizeLow;
        }
        #endregion
    }
    #endregion
}
