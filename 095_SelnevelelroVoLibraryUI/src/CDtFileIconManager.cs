/*
 * Fetches Windows shell icons for files and turns them into frozen WPF ImageSources through one
 * process-wide instance. Most icons are cached per size and lowercase extension. An extension
 * whose registry association marks per-file icons is instead cached per size and full path, and
 * ClearNotCacheDictionary drops that per-path cache. Every public getter funnels into getIcon.
 * Without a callback, getIcon loads synchronously. With a callback, it queues one thread-pool load
 * per key and returns null until that load finishes. All dictionaries and the set of keys being
 * loaded are guarded by one instance lock. Shell and registry calls run outside that lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace Selnevel.elroVo.Library.UI
{
    /// <summary>
    /// シェルのファイルアイコンを取得・キャッシュするクラス(シングルトン)
    /// </summary>
    /// <remarks>
    /// 種類ごとに同じアイコンを持つ拡張子は拡張子単位でキャッシュする。
    /// ファイルごとにアイコンが異なる拡張子(exe、ico、lnk など)はパス単位で保持し、
    /// ClearNotCacheDictionary で破棄する。
    /// </remarks>
    public sealed class CDtFileIconManager
    {
        #region 定数

        /// <summary>
        /// 隠しファイル属性(WIN32_FIND_DATA.dwFileAttributes)
        /// </summary>
        public const uint FILE_ATTRIBUTE_HIDDEN = 0x00000002;

        /// <summary>
        /// 通常ファイル属性
        /// </summary>
        private const uint FILE_ATTRIBUTE_NORMAL = 0x00000080;

        /// <summary>
        /// These shell flags are OR-ed together in loadIcon. SHGFI_LARGEICON is zero, so a large
        /// icon is simply the result of not setting SHGFI_SMALLICON. SHGFI_USEFILEATTRIBUTES is
        /// passed only for type lookups, so the shell works from the dummy name instead of a real
        /// file.
        /// </summary>
        private const uint SHGFI_ICON = 0x000000100;
        private const uint SHGFI_SYSICONINDEX = 0x000004000;
        private const uint SHGFI_LARGEICON = 0x000000000;
        private const uint SHGFI_SMALLICON = 0x000000001;
        private const uint SHGFI_USEFILEATTRIBUTES = 0x000000010;

        /// <summary>
        /// SHGetImageList の特大アイコン(48x48)のイメージリスト
        /// </summary>
        private const int SHIL_EXTRALARGE = 0x2;

        /// <summary>
        /// This is passed to ImageList_GetIcon when the extra-large icon is taken from the system
        /// image list.
        /// </summary>
        private const int ILD_TRANSPARENT = 0x00000001;

        /// <summary>
        /// IImageList のインターフェースID
        /// </summary>
        private static readonly Guid IID_IImageList = new Guid("46EB5926-582E-4017-9FDF-E8998DAA0950");

        #endregion

        #region 列挙

        /// <summary>
        /// アイコンの大きさ
        /// </summary>
        private enum DtIconSize
        {
            /// <summary>
            /// The enum name is part of each cache key, for example "Small|.txt", so the three
            /// sizes of one extension are cached separately.
            /// </summary>
            Small,
            Large,
            ExtraLarge
        }

        #endregion

        #region メンバ変数

        /// <summary>
        /// This lock guards only the lazy creation in Instance. Cache access uses the separate
        /// instance lock.
        /// </summary>
        private static readonly object s_lockInstance = new object();
        private static CDtFileIconManager s_instance;

        /// <summary>
        /// 排他用オブジェクト(キャッシュの参照・更新時)
        /// </summary>
        private readonly object m_lockObject = new object();

        /// <summary>
        /// 拡張子単位のアイコンキャッシュ
        /// </summary>
        private readonly Dictionary<string, ImageSource> m_cacheDictionary = new Dictionary<string, ImageSource>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// ファイルパス単位のアイコン(拡張子でキャッシュしないもの)
        /// </summary>
        private readonly Dictionary<string, ImageSource> m_notCacheDictionary = new Dictionary<string, ImageSource>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// 拡張子がキャッシュ可能かの判定結果
        /// </summary>
        private readonly Dictionary<string, bool> m_cacheExtensionDictionary = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// 非同期で読込中のキー
        /// </summary>
        private readonly HashSet<string> m_loadingKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region コンストラクタ・インスタンス

        /// <summary>
        /// The constructor is private, so Instance is the only way to get an object.
        /// </summary>
        private CDtFileIconManager()
        {
        }

        /// <summary>
        /// シングルトンのインスタンス
        /// </summary>
        public static CDtFileIconManager Instance
        {
            get
            {
                // Taking the lock on every access means concurrent first calls still create
                // exactly one instance.
                lock (s_lockInstance)
                {
                    if (s_instance == null)
                    {
                        s_instance = new CDtFileIconManager();
                    }
                    return s_instance;
                }
            }
        }

        #endregion

        #region public メソッド

        /// <summary>
        /// 拡張子単位でアイコンをキャッシュできるファイルかを判定する
        /// </summary>
        /// <param name="i_fileName">ファイル名</param>
        /// <returns>true:種類ごとに同じアイコン false:ファイルごとにアイコンが異なる</returns>
        public bool IsIconCacheExtension(string i_fileName)
        {
            // The extension is normalized to a lowercase string with a leading dot, or an empty
            // string, before it is used as a key.
            string extension = getExtension(i_fileName);
            lock (m_lockObject)
            {
                bool isCache;
                // Only the dictionary lookup happens under the lock. The registry check below runs
                // unlocked, so two threads can both compute the same answer, and the later write
                // simply stores it again.
                if (m_cacheExtensionDictionary.TryGetValue(extension, out isCache))
                {
                    return isCache;
                }
            }

            // The answer is inverted: an extension with a per-file icon is not cacheable. An empty
            // extension, an unknown extension or a failed registry read counts as cacheable.
            bool result = !hasPerFileIcon(extension);
            lock (m_lockObject)
            {
                m_cacheExtensionDictionary[extension] = result;
            }
            return result;
        }

        /// <summary>
        /// ファイルの種類の小アイコンを取得する
        /// </summary>
        public ImageSource GetSmallIconFromFileType(string i_fileName)
        {
            // A null action means a synchronous load, so the caller gets the icon, or null if the
            // shell returns none.
            return getIconFromFileType(i_fileName, DtIconSize.Small, null);
        }

        /// <summary>
        /// ファイルの種類の大アイコンを取得する
        /// </summary>
        public ImageSource GetLargeIconFromFileType(string i_fileName)
        {
            return getIconFromFileType(i_fileName, DtIconSize.Large, null);
        }

        /// <summary>
        /// ファイルの小アイコンを取得する
        /// </summary>
        public ImageSource GetSmallIconFromFilePath(string i_filePath)
        {
            return getIconFromFilePath(i_filePath, DtIconSize.Small, null);
        }

        /// <summary>
        /// ファイルの大アイコンを取得する
        /// </summary>
        public ImageSource GetLargeIconFromFilePath(string i_filePath)
        {
            return getIconFromFilePath(i_filePath, DtIconSize.Large, null);
        }

        /// <summary>
        /// ファイルの種類の小アイコンを取得する。未取得の場合は非同期で読み込み、読込後に io_action を呼び出す
        /// </summary>
        public ImageSource GetSmallIconFromFileType(string i_fileName, Action io_action)
        {
            // With an action, the result may be null while loading. The action runs once the icon
            // is in the cache.
            return getIconFromFileType(i_fileName, DtIconSize.Small, io_action);
        }

        /// <summary>
        /// ファイルの種類の大アイコンを取得する。未取得の場合は非同期で読み込み、読込後に io_action を呼び出す
        /// </summary>
        public ImageSource GetLargeIconFromFileType(string i_fileName, Action io_action)
        {
            return getIconFromFileType(i_fileName, DtIconSize.Large, io_action);
        }

        /// <summary>
        /// ファイルの種類の特大アイコンを取得する。未取得の場合は非同期で読み込み、読込後に io_action を呼び出す
        /// </summary>
        public ImageSource GetExtraLargeIconFromFileType(string i_fileName, Action io_action)
        {
            return getIconFromFileType(i_fileName, DtIconSize.ExtraLarge, io_action);
        }

        /// <summary>
        /// ファイルの小アイコンを取得する。未取得の場合は非同期で読み込み、読込後に io_action を呼び出す
        /// </summary>
        public ImageSource GetSmallIconFromFilePath(string i_filePath, Action io_action)
        {
            return getIconFromFilePath(i_filePath, DtIconSize.Small, io_action);
        }

        /// <summary>
        /// ファイルの大アイコンを取得する。未取得の場合は非同期で読み込み、読込後に io_action を呼び出す
        /// </summary>
        public ImageSource GetLargeIconFromFilePath(string i_filePath, Action io_action)
        {
            return getIconFromFilePath(i_filePath, DtIconSize.Large, io_action);
        }

        /// <summary>
        /// ファイルの特大アイコンを取得する。未取得の場合は非同期で読み込み、読込後に io_action を呼び出す
        /// </summary>
        public ImageSource GetExtraLargeIconFromFilePath(string i_filePath, Action io_action)
        {
            return getIconFromFilePath(i_filePath, DtIconSize.ExtraLarge, io_action);
        }

        /// <summary>
        /// ファイルパス単位で保持しているアイコンを破棄する
        /// </summary>
        public void ClearNotCacheDictionary()
        {
            lock (m_lockObject)
            {
                // Only per-path icons are discarded. Extension icons and the cacheability results
                // stay for the lifetime of the process.
                m_notCacheDictionary.Clear();
            }
        }

        #endregion

        #region private メソッド

        /// <summary>
        /// 拡張子(ドット付き、小文字)を取得する。拡張子が無い場合は空文字
        /// </summary>
        private static string getExtension(string i_fileName)
        {
            // For example, "Report.PDF" gives ".pdf", and "README" gives an empty string.
            string extension = string.IsNullOrEmpty(i_fileName) ? string.Empty : Path.GetExtension(i_fileName);
            return (extension ?? string.Empty).ToLowerInvariant();
        }

        /// <summary>
        /// ファイルの種類のアイコンを取得する(拡張子単位でキャッシュ)
        /// </summary>
        private ImageSource getIconFromFileType(string i_fileName, DtIconSize i_size, Action io_action)
        {
            string extension = getExtension(i_fileName);
            // The key is built as size name, pipe, extension, for example "Large|.txt". For a name
            // with no extension it is "Large|".
            string key = i_size + "|" + extension;
            // 拡張子だけで種類のアイコンを取得するため、ファイル名はダミーにする
            string dummyName = "file" + extension;
            // Passing SHGFI_USEFILEATTRIBUTES lets the shell answer from the dummy name alone,
            // such as "file.txt", so no real file is needed.
            return getIcon(m_cacheDictionary, key, dummyName, SHGFI_USEFILEATTRIBUTES, i_size, io_action);
        }

        /// <summary>
        /// ファイルのアイコンを取得する。拡張子単位でキャッシュできる場合は種類のアイコンを返す
        /// </summary>
        private ImageSource getIconFromFilePath(string i_filePath, DtIconSize i_size, Action io_action)
        {
            // The call falls back to the shared type icon when the path is empty, when the
            // extension is cacheable, or when the file is missing. The shell can only produce a
            // per-file icon for a file that exists.
            if (string.IsNullOrEmpty(i_filePath) || IsIconCacheExtension(i_filePath) || !File.Exists(i_filePath))
            {
                return getIconFromFileType(i_filePath, i_size, io_action);
            }

            // The full path is the key, and the flags are 0, so the shell reads the actual file to
            // get its own icon.
            string key = i_size + "|" + i_filePath;
            ImageSource icon = getIcon(m_notCacheDictionary, key, i_filePath, 0, i_size, io_action);
            // In async mode, a null result means the load is still pending, so the type icon is
            // shown as a placeholder. In sync mode, a null means the load failed and is returned
            // as is.
            if (icon == null && io_action != null)
            {
                // 読込が終わるまでは種類のアイコンを表示する
                icon = getIconFromFileType(i_filePath, i_size, null);
            }
            return icon;
        }

        /// <summary>
        /// キャッシュからアイコンを取得する。無い場合は読み込む(io_action がある場合は非同期)
        /// </summary>
        private ImageSource getIcon(Dictionary<string, ImageSource> io_cache, string i_key, string i_path, uint i_flags, DtIconSize i_size, Action io_action)
        {
            lock (m_lockObject)
            {
                ImageSource cached;
                // A cached entry is returned at once. A failed load is never stored, so it is
                // retried on the next request.
                if (io_cache.TryGetValue(i_key, out cached))
                {
                    return cached;
                }
                if (io_action != null)
                {
                    // Add returns false if the key is already queued, so only one load runs per
                    // key. Only the first caller's action is captured, and later callers just get
                    // null.
                    if (m_loadingKeys.Add(i_key))
                    {
                        ThreadPool.QueueUserWorkItem(state =>
                        {
                            ImageSource loaded = null;
                            try
                            {
                                // Any exception is logged and leaves loaded as null, so neither
                                // the cache nor the callback is touched.
                                loaded = loadIcon(i_path, i_flags, i_size);
                            }
                            catch (Exception ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                            }
                            lock (m_lockObject)
                            {
                                // The key is removed even on failure, so a later request can queue
                                // the load again.
                                m_loadingKeys.Remove(i_key);
                                if (loaded != null)
                                {
                                    io_cache[i_key] = loaded;
                                }
                            }
                            if (loaded != null)
                            {
                                // The action runs on a thread-pool thread, outside the lock, and
                                // only after a successful load. Any UI update inside it must be
                                // marshaled to the UI thread.
                                io_action();
                            }
                        });
                    }
                    // Null tells the caller the icon is not ready yet, whether this call queued
                    // the load or one was already running.
                    return null;
                }
            }

            // The synchronous load runs outside the lock so a slow shell call does not block other
            // lookups. Concurrent callers may each load the icon, and the last one stored wins.
            ImageSource icon = loadIcon(i_path, i_flags, i_size);
            if (icon != null)
            {
                lock (m_lockObject)
                {
                    io_cache[i_key] = icon;
                }
            }
            return icon;
        }

        /// <summary>
        /// シェルからアイコンを読み込む
        /// </summary>
        /// <returns>アイコン。取得できない場合は null</returns>
        private static ImageSource loadIcon(string i_path, uint i_flags, DtIconSize i_size)
        {
            var info = new SHFILEINFO();
            IntPtr hIcon = IntPtr.Zero;
            try
            {
                if (i_size == DtIconSize.ExtraLarge)
                {
                    // With SHGFI_SYSICONINDEX, info.iIcon receives only an index into the system
                    // image list. No icon handle is returned here.
                    IntPtr result = SHGetFileInfo(i_path, FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(info), i_flags | SHGFI_SYSICONINDEX);
                    if (result == IntPtr.Zero)
                    {
                        return null;
                    }
                    Guid iid = IID_IImageList;
                    IntPtr imageList;
                    // A non-zero return from SHGetImageList is a failed HRESULT, so null is
                    // returned.
                    if (SHGetImageList(SHIL_EXTRALARGE, ref iid, out imageList) != 0 || imageList == IntPtr.Zero)
                    {
                        return null;
                    }
                    // IImageList のポインタは HIMAGELIST として使用できる
                    hIcon = ImageList_GetIcon(imageList, info.iIcon, ILD_TRANSPARENT);
                }
                else
                {
                    // For small or large size, the shell returns an icon handle directly in
                    // info.hIcon.
                    uint sizeFlag = (i_size == DtIconSize.Small) ? SHGFI_SMALLICON : SHGFI_LARGEICON;
                    IntPtr result = SHGetFileInfo(i_path, FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(info), i_flags | SHGFI_ICON | sizeFlag);
                    if (result == IntPtr.Zero)
                    {
                        return null;
                    }
                    // The caller owns this handle, so the finally block destroys it.
                    hIcon = info.hIcon;
                }

                if (hIcon == IntPtr.Zero)
                {
                    return null;
                }

                // The bitmap is created from the handle before the finally block destroys it.
                BitmapSource source = Imaging.CreateBitmapSourceFromHIcon(hIcon, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                // 他スレッドからも参照するため凍結する
                source.Freeze();
                return source;
            }
            finally
            {
                // Any non-zero handle from either branch is destroyed exactly once, whether the
                // method returns a bitmap or throws.
                if (hIcon != IntPtr.Zero)
                {
                    DestroyIcon(hIcon);
                }
            }
        }

        /// <summary>
        /// ファイルごとにアイコンが異なる拡張子かを判定する
        /// (関連付けの DefaultIcon が "%1"、またはアイコンハンドラが登録されている)
        /// </summary>
        private static bool hasPerFileIcon(string i_extension)
        {
            // A file with no extension has no association to check, so it is treated as cacheable.
            if (string.IsNullOrEmpty(i_extension))
            {
                return false;
            }

            try
            {
                // The extension key under HKEY_CLASSES_ROOT is checked first. Then its default
                // value is followed to the ProgID key, and that key gets the same check.
                using (RegistryKey extensionKey = Registry.ClassesRoot.OpenSubKey(i_extension))
                {
                    if (extensionKey == null)
                    {
                        return false;
                    }
                    if (isPerFileIconKey(extensionKey))
                    {
                        return true;
                    }

                    // The key's unnamed default value holds the ProgID. A missing or non-string
                    // value ends the check as cacheable.
                    string progId = extensionKey.GetValue(string.Empty) as string;
                    if (string.IsNullOrEmpty(progId))
                    {
                        return false;
                    }
                    using (RegistryKey progIdKey = Registry.ClassesRoot.OpenSubKey(progId))
                    {
                        return progIdKey != null && isPerFileIconKey(progIdKey);
                    }
                }
            }
            catch (Exception ex)
            {
                // レジストリが読めない場合はキャッシュする側に倒す
                CDtDefines.Logger.LogErrorException(ex);
                // If the registry cannot be read, the error is logged and the extension is treated
                // as cacheable, so it falls back to the shared type icon.
                return false;
            }
        }

        /// <summary>
        /// キーの DefaultIcon が "%1" か、shellex\IconHandler があるかを判定する
        /// </summary>
        private static bool isPerFileIconKey(RegistryKey i_key)
        {
            using (RegistryKey defaultIcon = i_key.OpenSubKey("DefaultIcon"))
            {
                string value = (defaultIcon != null) ? defaultIcon.GetValue(string.Empty) as string : null;
                // Surrounding spaces and quotes are trimmed, so both %1 and "%1" count as a
                // per-file icon.
                if (value != null && value.Trim().Trim('"') == "%1")
                {
                    return true;
                }
            }
            using (RegistryKey iconHandler = i_key.OpenSubKey(@"shellex\IconHandler"))
            {
                // A registered IconHandler marks the icon as per-file even when DefaultIcon is not
                // "%1".
                return iconHandler != null;
            }
        }

        #endregion

        #region Win32 API

        /// <summary>
        /// The layout and Unicode charset must match the shell's structure, because
        /// Marshal.SizeOf(info) is passed as its size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        /// <summary>
        /// The function is imported by ordinal. Its int return value is an HRESULT, and the
        /// interface pointer comes back through ppv.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "#727")]
        private static extern int SHGetImageList(int iImageList, ref Guid riid, out IntPtr ppv);

        [DllImport("comctl32.dll")]
        private static extern IntPtr ImageList_GetIcon(IntPtr himl, int i, int flags);

        /// <summary>
        /// This releases the icon handles returned by SHGetFileInfo and ImageList_GetIcon.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DestroyIcon(IntPtr hIcon);

        #endregion
    }
}
