/*
 * Keeps one file-system entry's path, name, extension, timestamps, size and attributes in memory.
 * The values come from copying another instance, from explicit arguments, or from a Win32
 * FindFirstFile lookup in Refresh. Refresh and both UpdateFileSystemInfo overloads join 64-bit
 * FILETIME and size values from two 32-bit halves and convert times with DateTime.FromFileTime,
 * which gives local time; the UTC properties are derived from that. Paths that IsRoot accepts are
 * never refreshed and never get attributes written. When Refresh is told not to pass errors
 * through, it stores the exception, and the Attributes setter rethrows it before writing to disk.
 */
using System;
using System.IO;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;


namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// ファイルシステム関連クラス基底
    /// </summary>
    public class CDtFileSystemInfo
    {
        #region メンバ変数
        /// <summary>
        /// 属性値
        /// </summary>
        private FileAttributes m_attributes = (FileAttributes)(-1);
        #endregion

        #region コンストラクタ/デストラクタ
        /// <summary>
        /// FileSytemInfo型の派生クラスから暗黙的に呼び出します。
        /// </summary>
        protected CDtFileSystemInfo()
        {
        }

        /// <summary>
        /// 派生クラス間でコピーします。
        /// </summary>
        /// <param name="i_fileSystemInfo">コピーする派生クラス</param>
        internal CDtFileSystemInfo(CDtFileSystemInfo i_fileSystemInfo)
        {
            //フルパス
            FullPath = i_fileSystemInfo.FullName;
            //名前
            Name = Path.GetFileName(FullPath);
            //拡張子
            Extension = Path.GetExtension(FullPath);
            //作成時間(キャビネットを有するPC上(クライアント)での時刻）
            CreationTime = i_fileSystemInfo.CreationTime;
            //作成時間(UTCで取得)
            CreationTimeUtc = i_fileSystemInfo.CreationTimeUtc;
            //最終更新時間(キャビネットを有するPC上(クライアント)での時刻）
            LastWriteTime = i_fileSystemInfo.LastWriteTime;
            //最終更新時間(UTCで取得)
            LastWriteTimeUtc = i_fileSystemInfo.LastWriteTimeUtc;
            //アクセスした最終時間(キャビネットを有するPC上(クライアント)での時刻）
            LastAccessTime = i_fileSystemInfo.LastAccessTime;
            //アクセスした最終時間(UTCで取得)
            LastAccessTimeUtc = i_fileSystemInfo.LastAccessTimeUtc;
            //キャビネットでのファイルサイズ
            FileSize = i_fileSystemInfo.FileSize;
            //ファイル属性
            ProtectedAttributes = i_fileSystemInfo.Attributes;
        }

        /// <summary>
        /// アトリビュートで必要なものを指定した上でインスタンス化
        /// </summary>
        /// <param name="i_fullPath">フルパス</param>
        /// <param name="i_dateCreated">作成時間</param>
        /// <param name="i_dateModified">最終更新時間</param>
        /// <param name="i_dateAccessed">アクセスした最終時間</param>
        /// <param name="i_fileSize">バイト単位のファイルサイズ</param>
        /// <param name="i_attributes">ファイル属性</param>
        internal CDtFileSystemInfo(string i_fullPath, DateTime i_dateCreated, DateTime i_dateModified, DateTime i_dateAccessed, long i_fileSize, FileAttributes i_attributes)
        {
            //フルパス
            string path = CDtCommonFunctions.ReplaceEnFromSlash(i_fullPath);
            // Name and Extension below are cut from the value ReplaceEnFromSlash returned, not
            // from the raw argument, so all three stay consistent with each other.
            FullPath = path;
            //名前
            Name = Path.GetFileName(path);
            //拡張子
            Extension = Path.GetExtension(Name);
            //作成時間(キャビネットを有するPC上(クライアント)での時刻）
            CreationTime = i_dateCreated;
            //作成時間(UTCで取得)
            CreationTimeUtc = i_dateCreated.ToUniversalTime();
            //最終更新時間(キャビネットを有するPC上(クライアント)での時刻）
            LastWriteTime = i_dateModified;
            //最終更新時間(UTCで取得)
            LastWriteTimeUtc = i_dateModified.ToUniversalTime();
            //アクセスした最終時間(キャビネットを有するPC上(クライアント)での時刻）
            LastAccessTime = i_dateAccessed;
            //アクセスした最終時間(UTCで取得)
            LastAccessTimeUtc = i_dateAccessed.ToUniversalTime();
            //キャビネットでのファイルサイズ
            FileSize = i_fileSize;
            //ファイル属性
            ProtectedAttributes = i_attributes;
        }
        #endregion

        #region アトリビュート
        /// <summary>
        /// プロテクトされた属性値
        /// </summary>
        protected FileAttributes ProtectedAttributes
        {
            // Reads and writes only the cached field; no file-system call is made in either
            // direction.
            get
            {
                // The backing field starts as (FileAttributes)(-1), with every bit set, until a
                // constructor or UpdateFileSystemInfo assigns real attributes.
                return m_attributes;
            }
            set
            {
                // Unlike the public Attributes setter, this never calls File.SetAttributes, which
                // is why the constructors and the refresh code assign through it.
                m_attributes = value;
            }
        }

        /// <summary>
        /// プロテクトされたフルパス
        /// </summary>
        protected string FullPath { get; set; }

        /// <summary>
        /// 例外で投げられたインスタンスを保持します。
        /// </summary>
        protected System.Exception PostThrowException { get; set; }
        /// <summary>
        /// ファイルサイズ
        /// </summary>
        internal long FileSize { get; set; }
        #endregion
        #region プロパティ
        /// <summary>
        /// 属性値を取得、設定します。
        /// </summary>
        public FileAttributes Attributes
        {
            get
            {
                // Returns the value cached by the last construction, refresh or set, without
                // querying the disk.
                return ProtectedAttributes;
            }
            set
            {
                // A failure saved earlier by a non-throwing Refresh is thrown here first, so
                // nothing is written for an entry whose last lookup failed.
                PostExceptionThrow();
                // For a root such as C:\ the assignment is ignored: neither the cached value nor
                // the disk changes, and no exception is raised.
                if (!IsRoot(FullPath))
                {
                    ProtectedAttributes = value;
                    // The cache is updated before the disk write, so if File.SetAttributes throws,
                    // this instance already holds the new value.
                    File.SetAttributes(FullPath, ProtectedAttributes);
                }
            }
        }
        /// <summary>
        /// ファイルの作成日時を取得、設定します。(ローカル時刻)
        /// </summary>
        public DateTime CreationTime { get; set; }

        /// <summary>
        /// ファイルの作成日時を取得、設定します。(グリニッジ標準時)
        /// </summary>
        public DateTime CreationTimeUtc { get; set; }

        /// <summary>
        /// ファイルの拡張子部分を取得します。
        /// </summary>
        public String Extension
        {
            get;
            // Set only inside this assembly; both constructors fill it with Path.GetExtension,
            // which gives an empty string for a name without a dot.
            internal set;
        }
        /// <summary>
        /// ファイルシステム情報のフルパスを取得します。
        /// </summary>
        public virtual String FullName
        {
            get
            {
                // Virtual so derived types can report a different full name; the copy constructor
                // reads FullName, not FullPath, from its source.
                return FullPath;
            }
        }
        /// <summary>
        /// 最終アクセス日時を取得、設定します。(ローカル時刻)
        /// </summary>
        public DateTime LastAccessTime { get; set; }

        /// <summary>
        /// 最終アクセス日時を取得、設定します。(グリニッジ標準時)
        /// </summary>
        public DateTime LastAccessTimeUtc { get; set; }

        /// <summary>
        /// 最終更新日時を取得、設定します。(ローカル時刻)
        /// </summary>
        public DateTime LastWriteTime { get; set; }

        /// <summary>
        /// 最終更新日時を取得、設定します。(グリニッジ標準時)
        /// </summary>
        public DateTime LastWriteTimeUtc { get; set; }

        /// <summary>
        /// ファイルシステム情報の名前を取得します。
        /// </summary>
        public String Name { get; internal set; }
        #endregion
        #region メソッド

        #region パブリック
        /// <summary>
        /// 例外発生時例外を送出します。
        /// </summary>
        protected void PostExceptionThrow()
        {
            // Does nothing while no failure is stored; otherwise the exception saved by Refresh
            // surfaces in whatever operation calls this.
            if (PostThrowException != null)
            {
                throw PostThrowException;
            }
        }

        /// <summary>
        /// ファイルシステム情報を更新します。
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, UnmanagedCode = true)]
        protected virtual void Refresh(bool i_exceptionPathThru)
        {
            // The path is passed through the same helper as in the value constructor before the
            // root test and the lookup.
            string path = CDtCommonFunctions.ReplaceEnFromSlash(FullPath);
            // Roots are skipped, leaving every cached value unchanged and PostThrowException
            // untouched.
            if (IsRoot(path))
            {
                return;
            }

            // Everything from the lookup to copying the results is inside one try, so a failure at
            // any step is handled by the same pass-through rule below.
            try
            {
                // ファイルシステム情報の更新
                FileIOWin32APIAdapter.WIN32_FIND_DATA data = new FileIOWin32APIAdapter.WIN32_FIND_DATA();

                // TrimSlash removes trailing backslashes, so C:\dir\ is looked up as C:\dir, which
                // names the entry itself.
                IntPtr hFile = FileIOWin32APIAdapter.NativeMethods.FindFirstFile(TrimSlash(path), data);
                if (hFile == FileIOWin32APIAdapter.INVALID_HANDLE_VALUE)
                {
                    // The Win32 error code is read directly after the failed call and reported
                    // with the directory part of the path.
                    FileIOWin32APIAdapter.WinIOError(
                        Marshal.GetLastWin32Error(), Path.GetDirectoryName(path));
                }

                // The handle is only needed to fill data, so it is closed before the values are
                // copied into this instance.
                FileIOWin32APIAdapter.NativeMethods.FindClose(hFile);
                // 現在のインスタンスのメンバへ格納
                UpdateFileSystemInfo(data);
            }
            catch (System.Exception e)
            {
                // With i_exceptionPathThru true the caller gets the exception at once; otherwise
                // it is kept for PostExceptionThrow and Refresh returns normally.
                if (i_exceptionPathThru)
                {
                    throw;
                }
                PostThrowException = e;
            }
        }
        /// <summary>
        /// ファイルシステム情報を更新します。
        /// </summary>
        protected void InternalRefleshCall(bool i_exceptionPathThru)
        {
            // Non-virtual entry point that still dispatches to the most derived Refresh override.
            Refresh(i_exceptionPathThru);
        }

        /// <summary>
        /// 「\」で入力された文字列の最後の「\」を削除する
        /// </summary>
        /// <param name="i_src">
        /// 「\」で入力された文字列</param>
        /// <returns>
        /// 「\」で入力された文字列の最後の「\」を削除した文字列を返します。
        /// </returns>
        private static string TrimSlash(string i_src)
        {
            string ret = i_src;
            if (i_src != null)
            {
                // TrimEnd strips every trailing backslash, e.g. C:\dir\\ becomes C:\dir; forward
                // slashes at the end are kept.
                ret = ret.TrimEnd(new char[] { '\\' });
            }
            // A null input is returned unchanged as null.
            return ret;
        }
        #endregion

        #region 小メソッド(パブリックメソッドの下請けであり、クラス内で完結するメソッド)
        /// <summary>
        /// ルート判定メソッド
        /// </summary>
        /// <param name="i_fullPath"></param>
        /// <returns></returns>
        protected static bool IsRoot(string i_fullPath)
        {
            // A null path is never treated as a root.
            if (i_fullPath != null)
            {
                string pathRoot = GetRoot(i_fullPath);
                // Comparisons ignore case and allow a trailing / or \ on either side: C: gets root
                // C: and C:\ gets root C:\, so both match, while C:\dir gets root C:\ and fails
                // all four tests.
                if (i_fullPath.Equals(pathRoot, StringComparison.OrdinalIgnoreCase)
                ||  (i_fullPath + "/").Equals(pathRoot, StringComparison.OrdinalIgnoreCase)
                ||  (i_fullPath + "\\").Equals(pathRoot, StringComparison.OrdinalIgnoreCase)
                || i_fullPath.Equals(pathRoot + "\\", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// ルート取得メソッド
        /// </summary>
        /// <param name="i_path"></param>
        /// <returns></returns>
        protected static string GetRoot(string i_path)
        {
            // Null gives an empty string; a non-null path shorter than two characters makes
            // IndexOf throw ArgumentOutOfRangeException because the search starts at index 2.
            if (i_path == null) return String.Empty;
            // Starting at index 2 steps over a drive letter and colon, or over the two leading
            // backslashes of a UNC path.
            int index = i_path.IndexOf('\\', 2);
            string root = String.Empty;
            if (index == -1)
            {
                // With no backslash at or after index 2 the whole path is the root, e.g. C: stays
                // C:.
                root = i_path;
            }
            else
            {
                // For drive paths the separator is kept: in C:\dir\file the backslash is at 2,
                // index becomes 3 and the root is C:\; for \\server\share the root is \\server.
                if (i_path[1] == ':')
                {
                    ++index;
                }
                root = i_path.Substring(0, index);
            }
            return root;
        }
        /// <summary>
        /// 更新メソッド
        /// </summary>
        /// <param name="i_data"></param>
        internal void UpdateFileSystemInfo(FileIOWin32APIAdapter.WIN32_FIND_DATA i_data)
        {
            // fileAttributes,fileSizeHigh,fileSizeLowを更新
            // 作成日時、更新日時、アクセス日時を更新
            // ローカル時刻
            DateTime utcCreationDateTime
                = DateTime.FromFileTime(ConvertSeparatedLngToUnifiedLng(
                (uint)i_data.ftCreationTime_dwLowDateTime,
                (uint)i_data.ftCreationTime_dwHighDateTime));
            // Each FILETIME arrives as two 32-bit halves; the uint casts keep a half with its top
            // bit set from counting as negative, and DateTime.FromFileTime returns local time, so
            // these variables hold local values.
            DateTime utcLastWriteDateTime;
            utcLastWriteDateTime
                = DateTime.FromFileTime(ConvertSeparatedLngToUnifiedLng(
                (uint)i_data.ftLastWriteTime_dwLowDateTime,
                (uint)i_data.ftLastWriteTime_dwHighDateTime));
            DateTime utcLastAccessDateTime;
            // The same join and conversion is applied to the last-access time; the UTC copies
            // below are derived from these local values with ToUniversalTime.
            utcLastAccessDateTime
                = DateTime.FromFileTime(ConvertSeparatedLngToUnifiedLng(
                (uint)i_data.ftLastAccessTime_dwLowDateTime,
                (uint)i_data.ftLastAccessTime_dwHighDateTime));

            // ファイル属性
            FileAttributes attributes = CreateAttributesFromDWORD(i_data.dwFileAttributes);

            //現在のインスタンスのメンバへ格納
            // ローカル時刻
            CreationTime = utcCreationDateTime;
            // UTC
            CreationTimeUtc = utcCreationDateTime.ToUniversalTime();
            // ローカル時刻
            LastWriteTime = utcLastWriteDateTime;
            // UTC
            LastWriteTimeUtc = utcLastWriteDateTime.ToUniversalTime();
            // ローカル時刻
            LastAccessTime = utcLastAccessDateTime;
            // UTC
            LastAccessTimeUtc = utcLastAccessDateTime.ToUniversalTime();
            // ファイルサイズ(バイト単位)
            FileSize = ConvertSeparatedLngToUnifiedLng((uint)i_data.nFileSizeLow, (uint)i_data.nFileSizeHigh);
            // ファイル属性
            ProtectedAttributes = attributes;
        }
        /// <summary>
        /// 更新メソッド
        /// </summary>
        /// <param name="i_data"></param>
        internal void UpdateFileSystemInfo(FileIOWin32APIAdapter.WIN32_FILE_ATTRIBUTE_DATA i_data)
        {
            // fileAttributes,fileSizeHigh,fileSizeLowを更新
            // 作成日時、更新日時、アクセス日時を更新
            // ローカル時刻
            DateTime utcCreationDateTime
                = DateTime.FromFileTime(ConvertSeparatedLngToUnifiedLng(
                i_data.ftCreationTimeLow,
                i_data.ftCreationTimeHigh));
            // Same steps as the WIN32_FIND_DATA overload, but the time halves are passed without
            // casts while the size halves are still cast to uint.
            DateTime utcLastWriteDateTime;
            utcLastWriteDateTime
                = DateTime.FromFileTime(ConvertSeparatedLngToUnifiedLng(
                i_data.ftLastWriteTimeLow,
                i_data.ftLastWriteTimeHigh));
            DateTime utcLastAccessDateTime;
            utcLastAccessDateTime
                = DateTime.FromFileTime(ConvertSeparatedLngToUnifiedLng(
                i_data.ftLastAccessTimeLow,
                i_data.ftLastAccessTimeHigh));

            // ファイル属性
            FileAttributes attributes = CreateAttributesFromDWORD(i_data.fileAttributes);
            //現在のインスタンスのメンバへ格納
            // ローカル時刻
            CreationTime = utcCreationDateTime;
            // UTC
            CreationTimeUtc = utcCreationDateTime.ToUniversalTime();
            // ローカル時刻
            LastWriteTime = utcLastWriteDateTime;
            // UTC
            LastWriteTimeUtc = utcLastWriteDateTime.ToUniversalTime();
            // ローカル時刻
            LastAccessTime = utcLastAccessDateTime;
            // UTC
            LastAccessTimeUtc = utcLastAccessDateTime.ToUniversalTime();
            // ファイルサイズ(バイト単位)
            FileSize = ConvertSeparatedLngToUnifiedLng((uint)i_data.fileSizeLow, (uint)i_data.fileSizeHigh);
            // ファイル属性
            ProtectedAttributes = attributes;
        }

        /// <summary>
        /// 1つのDWORDから属性を作成
        /// </summary>
        /// <param name="i_attributes"></param>
        /// <returns></returns>
        protected static FileAttributes CreateAttributesFromDWORD(int i_attributes)
        {
            // Starts with no flags and adds one FileAttributes flag for each bit tested below;
            // bits not tested are dropped. For example, 33 passes the Archive and ReadOnly tests
            // and gives Archive | ReadOnly.
            FileAttributes attributes = 0;
            if ((i_attributes & 32) > 0)
            {
                attributes |= FileAttributes.Archive;
            }
            if ((i_attributes & 2048) > 0)
            {
                attributes |= FileAttributes.Compressed;
            }
            if ((i_attributes & 16) > 0)
            {
                attributes |= FileAttributes.Directory;
            }
            if ((i_attributes & 16384) > 0)
            {
                attributes |= FileAttributes.Encrypted;
            }
            if ((i_attributes & 2) > 0)
            {
                attributes |= FileAttributes.Hidden;
            }
            if ((i_attributes & 128) > 0)
            {
                attributes |= FileAttributes.Normal;
            }
            if ((i_attributes & 8192) > 0)
            {
                attributes |= FileAttributes.NotContentIndexed;
            }
            if ((i_attributes & 1024) > 0)
            {
                attributes |= FileAttributes.ReparsePoint;
            }
            if ((i_attributes & 4096) > 0)
            {
                attributes |= FileAttributes.Offline;
            }
            if ((i_attributes & 1) > 0)
            {
                attributes |= FileAttributes.ReadOnly;
            }
            if ((i_attributes & 512) > 0)
            {
                attributes |= FileAttributes.SparseFile;
            }
            if ((i_attributes & 4) > 0)
            {
                attributes |= FileAttributes.System;
            }
            if ((i_attributes & 256) > 0)
            {
                attributes |= FileAttributes.Temporary;
            }
            // An input of 0 returns 0, not FileAttributes.Normal.
            return attributes;
        }

        /// <summary>
        /// 下位32ビットを表す整数値と、上位32ビットを表す整数値から、
        /// 分割された整数型変数を１つに結合して１つの整数にします。
        /// </summary>
        /// <param name="i_lowValue">下位32ビットを表す整数値</param>
        /// <param name="i_highValue">上位32ビットを表す整数値</param>
        /// <returns>２つの整数型から１つに結合した整数(i_highValueを上位32ビット、i_lowValueを下位32ビットとした結果)</returns>
        protected static long ConvertSeparatedLngToUnifiedLng(uint i_lowValue, uint i_highValue)
        {
            // The high half is widened to long before shifting so its bits are kept; high 1 and
            // low 5 give 4294967296 + 5 = 4294967301. A high half of 2147483648 or more gives a
            // negative result.
            return ((long)i_highValue << 32) + i_lowValue;
        }
        #endregion
        #endregion
    }
}
