/*
 * Serves WPF bitmap icons to the browser UI from one shared instance. File-path and file-type
 * requests are passed through to CDtFileIconManager; every other icon is loaded from an image file
 * here and kept in a cache for its kind. Each caching Get method follows the same path: look up
 * the key under a lock on the instance, release the lock while a private create helper decodes the
 * image, then take the lock again to store a non-null result. Most create helpers build a file
 * name under CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH and pass it to createIcon, which
 * decodes the first frame, freezes it and turns load failures into null. This class never removes
 * cached entries, and failed loads are not cached, so they are retried on the next call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;
using InteropServices = System.Runtime.InteropServices;

namespace Selnevel.elroVo.Browser.Common
{
	/// <summary>
	/// アイコン系を扱うクラス
	/// </summary>
	public class CDtIconManager
	{
		/// <summary>
		/// Backing field for Instance; it stays null until Instance is first read, and from then on
		/// that one object holds every cache below.
		/// </summary>
		private static CDtIconManager s_instance;

		/// <summary>
		/// File icon manager that receives all file-path and file-type requests, taken from its own
		/// Instance when this object is constructed.
		/// </summary>
		private CDtFileIconManager m_fileIconManager;
		/// <summary>
		/// Keyed by the icon path string exactly as the caller passes it, so two spellings of the
		/// same file get separate entries and separate decodes.
		/// </summary>
		private Dictionary<String, BitmapSource> m_libraryIconCacheDictionary;
		private Dictionary<String, BitmapSource> m_folderIconCacheDictionary;
		private Dictionary<String, BitmapSource> m_recycleBinIconCacheDictionary;
		/// <summary>
		/// Medium (32 px) output bar icons; the single-argument GetOutputBarIcon overload also
		/// reads and fills this dictionary, with images decoded at their own size.
		/// </summary>
		private Dictionary<String, BitmapSource> m_outputBarCacheDictionary;
		/// <summary>
		/// Small output bar icons, filled only through GetOutputBarIcon with DtIconSize.Small and
		/// decoded at 16.
		/// </summary>
		private Dictionary<String, BitmapSource> m_smallOutputBarCacheDictionary;
		/// <summary>
		/// Output bar icons for every size other than Medium and Small, decoded at 48.
		/// </summary>
		private Dictionary<String, BitmapSource> m_toolTipOutputBarCacheDictionary;
		/// <summary>
		/// Single-icon caches: null means the icon has not been created yet or the last attempt
		/// failed, and either case triggers a new load on the next request.
		/// </summary>
		private BitmapSource m_checkoutFolderIconCache;
		private BitmapSource m_workingFolderIconCache;
		private BitmapSource m_checkoutIconCache;
		private BitmapSource m_searchConditionIconCache;
		private BitmapSource m_annotationIconCache;
		private Dictionary<DtMemoIconType, BitmapSource> m_memoIconCacheDictionary;
		/// <summary>
		/// Keyed by the pair (isAutoExecution, isMonitoring); Tuple compares its items by value, so
		/// a newly created key finds an existing entry. Only three of the four pairs can ever be
		/// stored.
		/// </summary>
		private Dictionary<Tuple<Boolean, Boolean>, BitmapSource> m_autoExecutionMonitoringFolderIconCache;
		/// <summary>
		/// One entry per value of the suspended flag, so at most two entries.
		/// </summary>
		private Dictionary<Boolean, BitmapSource> m_autoExecutionFolderThumbnailIconCache;
		private BitmapSource m_thumbnailMonitoringIconCache;
		private BitmapSource m_unreadStatusIconCache;
		private Dictionary<DtFaxStatus, BitmapSource> m_faxStatusIconCacheDictionary;
		private BitmapSource m_faxResendIconCache;
		private Dictionary<String, BitmapSource> m_seitonFolderIconCacheDictionary;
		private Dictionary<String, BitmapSource> m_categoryIconCacheDictionary;
		private Dictionary<String, BitmapImage> m_categorySearchDialogIconCacheDictionary;
		private Dictionary<DtAutoExecutionItemStatus, BitmapSource> m_autoExecutionStatusCacheDictionary;

		#region Constructer

		/// <summary>
		/// コンストラクタ
		/// </summary>
		private CDtIconManager()
		{
			// Every dictionary is created here, so the lookup methods never find a null
			// dictionary, and their null checks always pass.
			this.m_fileIconManager = CDtFileIconManager.Instance;
			this.m_libraryIconCacheDictionary = new Dictionary<String, BitmapSource>();
			this.m_folderIconCacheDictionary = new Dictionary<String, BitmapSource>();
			this.m_recycleBinIconCacheDictionary = new Dictionary<String, BitmapSource>();
			this.m_outputBarCacheDictionary = new Dictionary<String, BitmapSource>();
			this.m_smallOutputBarCacheDictionary = new Dictionary<String, BitmapSource>();
			this.m_toolTipOutputBarCacheDictionary = new Dictionary<String, BitmapSource>();
			this.m_memoIconCacheDictionary = new Dictionary<DtMemoIconType, BitmapSource>();
			this.m_faxStatusIconCacheDictionary = new Dictionary<DtFaxStatus,BitmapSource>();
			this.m_seitonFolderIconCacheDictionary = new Dictionary<String,BitmapSource>();
			this.m_categoryIconCacheDictionary = new Dictionary<String, BitmapSource>();
			this.m_categorySearchDialogIconCacheDictionary = new Dictionary<string, BitmapImage>();
			this.m_autoExecutionStatusCacheDictionary = new Dictionary<DtAutoExecutionItemStatus,BitmapSource>();
			this.m_autoExecutionMonitoringFolderIconCache = new Dictionary<Tuple<bool,bool>,BitmapSource>();
			this.m_autoExecutionFolderThumbnailIconCache = new Dictionary<Boolean, BitmapSource>();
		}

		#endregion

		#region Public Static Property

		/// <summary>
		/// CDtIconManagerのシングルトンなインスタンス
		/// </summary>
		public static CDtIconManager Instance
		{
			get
			{
				// Creates the instance on first access; later calls return the same object and so
				// share its caches.
				if (s_instance == null)
				{
					s_instance = new CDtIconManager();
				}
				return s_instance;
			}
		}

		#endregion

		#region Public Property

		/// <summary>
		/// Pdfの小さい画像ソース
		/// </summary>
		public System.Windows.Media.ImageSource PdfSmallImageSource
		{
			get
			{
				// Goes through the file-type lookup with a .pdf name and runs again on each
				// property read; any caching happens inside the file icon manager.
				return GetSmallIconFromFileType("a.pdf");
			}
		}

		/// <summary>
		/// Pdfの大きい画像ソース
		/// </summary>
		public System.Windows.Media.ImageSource PdfLargeImageSource
		{
			get
			{
				return GetLargeIconFromFileType("a.pdf");
			}
		}

		#endregion

		#region public メソッド
		/// <summary>
		/// アイコンキャッシュ対象拡張子かどうかを取得する
		/// </summary>
		/// <param name="i_fileName">ファイル名</param>
		/// <returns>アイコンキャッシュ対象の場合、True。</returns>
        public bool IsIconCacheExtension(string i_fileName)
        {
            // This overload and the next four only pass the call to the file icon manager; this
            // class caches none of their results.
            return this.m_fileIconManager.IsIconCacheExtension(i_fileName);
        }

		/// <summary>
		/// ファイルパスを指定して、Smallのアイコンを取得します。
		/// </summary>
		/// <param name="i_filePath">ファイルパス</param>
		/// <returns>アイコン画像</returns>
		[System.Security.SecurityCritical]
		public System.Windows.Media.ImageSource GetSmallIconFromFilePath(String i_filePath)
		{
            return this.m_fileIconManager.GetSmallIconFromFilePath(i_filePath);
		}

        /// <summary>
        /// ファイルパスを指定して、Largeのアイコンを取得します。
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>アイコン画像</returns>
        [System.Security.SecurityCritical]
        public System.Windows.Media.ImageSource GetLargeIconFromFilePath(String i_filePath)
        {
            return this.m_fileIconManager.GetLargeIconFromFilePath(i_filePath);
        }

		/// <summary>
		/// 指定されたファイル名に関連付けられたアプリケーションのSmallアイコンを取得します。
		/// </summary>
		/// <param name="i_fileName">ファイル名</param>
		/// <returns>アイコン画像</returns>
		[System.Security.SecurityCritical]
		public System.Windows.Media.ImageSource GetSmallIconFromFileType(String i_fileName)
		{
			return this.m_fileIconManager.GetSmallIconFromFileType(i_fileName);
		}

        /// <summary>
        /// 指定されたファイル名に関連付けられたアプリケーションのLargeアイコンを取得します。
        /// </summary>
        /// <param name="i_fileName">ファイル名</param>
        /// <returns>アイコン画像</returns>
        [System.Security.SecurityCritical]
        public System.Windows.Media.ImageSource GetLargeIconFromFileType(String i_fileName)
        {
            return this.m_fileIconManager.GetLargeIconFromFileType(i_fileName);
        }

		/// <summary>
		/// ファイルパスを指定して、Smallのアイコンを取得します。
		/// </summary>
		/// <param name="i_filePath">ファイルパス</param>
		/// <param name="io_action">非同期完了時のアクション</param>
		/// <returns>アイコン画像</returns>
		[System.Security.SecurityCritical]
		public System.Windows.Media.ImageSource GetSmallIconFromFilePath(String i_filePath, Action io_action)
		{
            // ショートカット情報があるか判断
            System.Windows.Media.ImageSource i_previewImage = this.GetFolderShortcutIcon(i_filePath, CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH+ "ico_folder_shortcut.png");
            // A non-null result from GetFolderShortcutIcon means the path passed the IsIwlf check
            // and the shortcut image loaded; it then replaces the normal file icon.
            if (i_previewImage != null)
            {
                return i_previewImage;
            }

			// Used when the path fails the IsIwlf check or the shortcut image could not be loaded.
			// io_action is passed on unused by this class.
			return this.m_fileIconManager.GetSmallIconFromFilePath(i_filePath, io_action);
		}

		/// <summary>
		/// ファイルパスを指定して、Largeのアイコンを取得します。
		/// </summary>
		/// <param name="i_filePath">ファイルパス</param>
		/// <param name="io_action">非同期完了時のアクション</param>
		/// <returns>アイコン画像</returns>
		[System.Security.SecurityCritical]
		public System.Windows.Media.ImageSource GetLargeIconFromFilePath(String i_filePath, Action io_action)
		{
			// Unlike the Small overload with a callback, this one makes no folder-shortcut check
			// and goes straight to the file icon manager.
			return this.m_fileIconManager.GetLargeIconFromFilePath(i_filePath, io_action);
		}

		/// <summary>
		/// ファイルパスを指定して、加工ファイルプレビュー用に最高解像度で作成したアイコンを返します。
		/// </summary>
		/// <param name="i_filePath">ファイルパス</param>
		/// <param name="io_action">非同期完了時のアクション</param>
		/// <returns>アイコン画像</returns>
		[System.Security.SecurityCritical]
		public System.Windows.Media.ImageSource GetExtraLargeIconFromFilePath(String i_filePath, Action io_action)
		{
			return this.m_fileIconManager.GetExtraLargeIconFromFilePath(i_filePath, io_action);
		}

		/// <summary>
		/// 指定されたファイル名に関連付けられたアプリケーションのSmallアイコンを取得します。
		/// </summary>
		/// <param name="i_fileName">ファイル名</param>
		/// <param name="io_action">非同期完了時のアクション</param>
		/// <returns>アイコン画像</returns>
		[System.Security.SecurityCritical]
		public System.Windows.Media.ImageSource GetSmallIconFromFileType(String i_fileName, Action io_action)
		{
            return this.m_fileIconManager.GetSmallIconFromFileType(i_fileName, io_action);
		}

		/// <summary>
		/// 指定されたファイル名に関連付けられたアプリケーションのLargeアイコンを取得します。
		/// </summary>
		/// <param name="i_fileName">ファイル名</param>
		/// <param name="io_action">非同期完了時のアクション</param>
		/// <returns>アイコン画像</returns>
		[System.Security.SecurityCritical]
		public System.Windows.Media.ImageSource GetLargeIconFromFileType(String i_fileName, Action io_action)
		{
            return this.m_fileIconManager.GetLargeIconFromFileType(i_fileName, io_action);
		}

		/// <summary>
		/// 指定されたファイル名に関連付けられたアプリケーションのExtraLargeアイコンを取得します
		/// </summary>
		/// <param name="i_fileName">ファイル名</param>
		/// <param name="io_action">非同期完了時のアクション</param>
		/// <returns>アイコン画像</returns>
		[System.Security.SecurityCritical]
		public System.Windows.Media.ImageSource GetExtraLargeIconFromFileType(String i_fileName, Action io_action)
		{
			return this.m_fileIconManager.GetExtraLargeIconFromFileType(i_fileName, io_action);
		}

		/// <summary>
		/// 非キャッシュ対象のディクショナリをクリアします。
		/// </summary>
		public void ClearNotCacheDictionary()
		{
			// Acts only on the file icon manager; the icon dictionaries in this class are left as
			// they are.
			this.m_fileIconManager.ClearNotCacheDictionary();
		}

		/// <summary>
		/// アイコンの取得
		/// </summary>
		/// <param name="i_iconPath">iconのパス</param>
		/// <returns>アイコン画像</returns>
		public System.Windows.Media.Imaging.BitmapSource GetLibraryIcon(String i_iconPath)
		{
			System.Windows.Media.Imaging.BitmapSource i_libraryImageSource = null;

			// 作成済みならそれをかえす
			lock (this)
			{
				// The lock is released before decoding, so a slow image load does not block
				// lookups for other icons. The cost is that two threads may decode the same path
				// at the same time.
				if (this.m_libraryIconCacheDictionary.ContainsKey(i_iconPath))
				{
					return this.m_libraryIconCacheDictionary[i_iconPath];
				}
			}

			// 作成する
			i_libraryImageSource = createIcon(i_iconPath);

			// A null result is returned without being cached, so a missing or bad file is tried
			// again on every call.
			if (i_libraryImageSource != null)
			{
				lock (this)
				{
					// 同じキーで既に登録されていればそれを優先する。
					if (!this.m_libraryIconCacheDictionary.ContainsKey(i_iconPath))
					{
						try
						{
							// The key is checked again under the lock because another thread may
							// have stored its own decode while this one was working. The first
							// stored image wins, and this caller still gets back the image it
							// decoded itself.
							this.m_libraryIconCacheDictionary.Add(i_iconPath, i_libraryImageSource);
						}
						catch (ArgumentException)
						{
						}
					}
				}
			}

			// The caller may receive a different but equivalent object from the one stored in the
			// cache, if another thread stored first.
			return i_libraryImageSource;
		}

		/// <summary>
		/// フォルダアイコンの取得
		/// </summary>
		/// <param name="i_iconPath">iconのパス</param>
		/// <returns>アイコン画像</returns>
		public System.Windows.Media.Imaging.BitmapSource GetFolderIcon(String i_iconPath)
		{
			System.Windows.Media.Imaging.BitmapSource i_folderImageSource = null;

			// 作成済みならそれをかえす
			lock (this)
			{
				if (this.m_folderIconCacheDictionary.ContainsKey(i_iconPath))
				{
					return this.m_folderIconCacheDictionary[i_iconPath];
				}
			}

			// 作成する
			i_folderImageSource = createIcon(i_iconPath);

			if (i_folderImageSource != null)
			{
				lock (this)
				{
					// 同じキーで既に登録されていればそれを優先する。
					if (!this.m_folderIconCacheDictionary.ContainsKey(i_iconPath))
					{
						try
						{
							this.m_folderIconCacheDictionary.Add(i_iconPath, i_folderImageSource);
						}
						catch (ArgumentException)
						{
						}
					}
				}
			}

			return i_folderImageSource;
		}


		/// <summary>
		/// フォルダショートカットアイコンの取得
		/// </summary>
		/// <param name="i_filePath">選択されているファイルパス</param>
		/// <param name="i_iconPath">iconのパス</param>
		/// <returns></returns>
		public System.Windows.Media.Imaging.BitmapSource GetFolderShortcutIcon(String i_filePath, String i_iconPath)
		{
			System.Windows.Media.Imaging.BitmapSource i_folderShortcutImageSource = null;
			// Only paths for which CDtBrowserCheckUtility.IsIwlf returns true get a shortcut icon;
			// for any other path the method returns null without touching a cache.
			if (CDtBrowserCheckUtility.IsIwlf(i_filePath))
			{
				try
				{
					// The image is cached in the folder icon dictionary, keyed by i_iconPath, so
					// the shortcut icon is decoded once whatever file path triggered it.
					i_folderShortcutImageSource = GetFolderIcon(i_iconPath);
				}
				catch (UnauthorizedAccessException)
				{
					// 取得に失敗しても処理中断はしない
				}
				catch (IOException)
				{
					// 取得に失敗しても処理中断はしない
				}
			}

			// Null either because the path did not qualify or because loading failed with an
			// access or I/O error; callers cannot tell the two cases apart.
			return i_folderShortcutImageSource;
		}

		/// <summary>
		/// ゴミ箱アイコンの取得
		/// </summary>
		/// <param name="i_iconPath">iconのパス</param>
		/// <returns>アイコン画像</returns>
		public System.Windows.Media.Imaging.BitmapSource GetRecycleBinIcon(String i_iconPath)
		{
			System.Windows.Media.Imaging.BitmapSource i_recycleBinImageSource = null;

			// 作成済みならそれをかえす
			lock (this)
			{
				// Same lock, cache and recheck pattern as the library icons, using a separate
				// dictionary, so the same path can be cached once per kind.
				if (this.m_recycleBinIconCacheDictionary.ContainsKey(i_iconPath))
				{
					return this.m_recycleBinIconCacheDictionary[i_iconPath];
				}
			}

			// 作成する
			i_recycleBinImageSource = createIcon(i_iconPath);

			if (i_recycleBinImageSource != null)
			{
				lock (this)
				{
					// 同じキーで既に登録されていればそれを優先する。
					if (!this.m_recycleBinIconCacheDictionary.ContainsKey(i_iconPath))
					{
						try
						{
							this.m_recycleBinIconCacheDictionary.Add(i_iconPath, i_recycleBinImageSource);
						}
						catch (ArgumentException)
						{
						}
					}
				}
			}

			return i_recycleBinImageSource;
		}

		/// <summary>
		/// チェックアウトフォルダアイコンの取得
		/// </summary>
		/// <returns></returns>
		public System.Windows.Media.Imaging.BitmapSource GetCheckoutFolderIcon()
		{
			System.Windows.Media.Imaging.BitmapSource i_checkoutFolderIconSoruce = null;

			// 作成済みならそれをかえす
			lock (this)
			{
				// The single-icon getters lock only to read and write the field; the decode runs
				// outside the lock.
				if (this.m_checkoutFolderIconCache != null)
				{
					return this.m_checkoutFolderIconCache;
				}
			}
			
			// 作成する
			i_checkoutFolderIconSoruce = createCheckoutFolderIcon();

			if (i_checkoutFolderIconSoruce != null)
			{
				lock (this)
				{
					// No recheck here: if two threads both decode, the last assignment wins. Each
					// caller still gets a frozen image decoded from the same file.
					this.m_checkoutFolderIconCache = i_checkoutFolderIconSoruce;
				}
			}

			return i_checkoutFolderIconSoruce;
		}

		/// <summary>
		/// 作業中フォルダアイコンの取得
		/// </summary>
		/// <returns></returns>
		public System.Windows.Media.Imaging.BitmapSource GetWorkingFolderIcon()
		{
			System.Windows.Media.Imaging.BitmapSource i_workingFolderIconSoruce = null;

			// 作成済みならそれをかえす
			lock (this)
			{
				if (this.m_workingFolderIconCache != null)
				{
					return this.m_workingFolderIconCache;
				}
			}

			// 作成する
			i_workingFolderIconSoruce = createWorkingFolderIcon();

			if (i_workingFolderIconSoruce != null)
			{
				lock (this)
				{
					this.m_workingFolderIconCache = i_workingFolderIconSoruce;
				}
			}

			return i_workingFolderIconSoruce;
		}

		/// <summary>
		/// 検索条件フォルダアイコンの取得
		/// </summary>
		/// <returns></returns>
		public System.Windows.Media.Imaging.BitmapSource GetSearchConditionIcon()
		{
			System.Windows.Media.Imaging.BitmapSource i_searchConditionIconSoruce = null;

			// 作成済みならそれをかえす
			lock (this)
			{
				if (this.m_searchConditionIconCache != null)
				{
					return this.m_searchConditionIconCache;
				}
			}

			// 作成する
			i_searchConditionIconSoruce = createSearchConditionIcon();

			if (i_searchConditionIconSoruce != null)
			{
				lock (this)
				{
					this.m_searchConditionIconCache = i_searchConditionIconSoruce;
				}
			}

			return i_searchConditionIconSoruce;
		}

		/// <summary>
		/// チェックアウトアイコンの取得
		/// </summary>
		/// <returns></returns>
		public System.Windows.Media.Imaging.BitmapSource GetCheckoutIcon()
		{
			System.Windows.Media.Imaging.BitmapSource i_checkoutIconSoruce = null;

			// 作成済みならそれをかえす
			lock (this)
			{
				if (this.m_checkoutIconCache != null)
				{
					return this.m_checkoutIconCache;
				}
			}

			// 作成する
			i_checkoutIconSoruce = createCheckoutIcon();

			if (i_checkoutIconSoruce != null)
			{
				lock (this)
				{
					this.m_checkoutIconCache = i_checkoutIconSoruce;
				}
			}

			return i_checkoutIconSoruce;
		}

		/// <summary>
		/// 朱記込みアイコンの取得
		/// </summary>
		/// <returns></returns>
		public System.Windows.Media.Imaging.BitmapSource GetAnnotationIcon()
		{
			System.Windows.Media.Imaging.BitmapSource i_annotationIconSask = null;

			// 作成済みならそれをかえす
			lock (this)
			{
				if (this.m_annotationIconCache != null)
				{
					return this.m_annotationIconCache;
				}
			}

			// 作成する
			i_annotationIconSask = createAnnotationIcon();

			if (i_annotationIconSask != null)
			{
				lock (this)
				{
					this.m_annotationIconCache = i_annotationIconSask;
				}
			}

			return i_annotationIconSask;
		}

		/// <summary>
		/// メモ設定アイコンの取得
		/// </summary>
		/// <returns></returns>
		public System.Windows.Media.Imaging.BitmapSource GetMemoIcon(DtMemoIconType i_memoIconType)
		{
			System.Windows.Media.Imaging.BitmapSource i_memoIconSource = null;

			// 作成済みならそれをかえす
			lock (this)
			{
				// Each memo icon type maps to at most one image. The path for a type comes from
				// CDtMemoIconData in createMemoIcon.
				if (this.m_memoIconCacheDictionary != null
					&& this.m_memoIconCacheDictionary.ContainsKey(i_memoIconType))
				{
					return this.m_memoIconCacheDictionary[i_memoIconType];
				}
			}

			// 作成する
			i_memoIconSource = createMemoIcon(i_memoIconType);

			// A type whose CDtMemoIconData has no path yields null and is never cached.
			if (i_memoIconSource != null)
			{
				lock (this)
				{
					// Unlike the path-keyed caches, this store uses Add with no recheck of the key
					// and no ArgumentException catch.
					this.m_memoIconCacheDictionary.Add(i_memoIconType, i_memoIconSource);
				}
			}

			return i_memoIconSource;
		}

		/// <summary>
		/// 自動処理・監視フォルダの自動処理・監視アイコン付きアイコン取得
		/// </summary>
		/// <param name="i_isAutoExecution">自動処理フォルダならTrue</param>
		/// <param name="i_isMonitoring">監視フォルダならTrue</param>
		/// <returns>自動処理・監視フォルダの自動処理・監視アイコン付きアイコン</returns>
		public System.Windows.Media.Imaging.BitmapSource GetAutoExecutionMonitoringFolderItemIcon(Boolean i_isAutoExecution, Boolean i_isMonitoring)
		{
			System.Windows.Media.Imaging.BitmapSource i_iconSource = null;

			// For example (true, false) maps to autorun_s.png, and (false, false) maps to no
			// image.
			Tuple<Boolean, Boolean> i_key = Tuple.Create(i_isAutoExecution, i_isMonitoring);
			// 作成済みならそれをかえす
			lock (this)
			{
				// The null check on the stored value is extra: only non-null images are ever
				// written to this dictionary.
				if (this.m_autoExecutionMonitoringFolderIconCache.ContainsKey(i_key)
				    && this.m_autoExecutionMonitoringFolderIconCache[i_key] != null)
				{
					return this.m_autoExecutionMonitoringFolderIconCache[i_key];
				}
			}

			// 作成する
			i_iconSource = createAutoExecutionMonitoringIcon(i_isAutoExecution, i_isMonitoring);

			// For (false, false) this branch is always skipped, so that pair is worked out again
			// on each call and returns null.
			if (i_iconSource != null)
			{
				lock (this)
				{
					// Written through the indexer, so a concurrent store for the same key is
					// overwritten instead of throwing.
					this.m_autoExecutionMonitoringFolderIconCache[i_key] = i_iconSource;
				}
			}

			return i_iconSource;
		}

		/// <summary>
		/// 自動処理サムネイルアイコンの取得
		/// </summary>
		/// <param name="i_isSuspended">中断時ならTrue</param>
		public System.Windows.Media.ImageSource GetAutoExecutionFolderThumbnailIcon(Boolean i_isSuspended)
		{
			BitmapSource i_iconSource = null;

			// 作成済みならそれをかえす
			lock (this)
			{
				// Looked up by the suspended flag; both flag values are filled from the same
				// creation helper.
				if (this.m_autoExecutionFolderThumbnailIconCache.ContainsKey(i_isSuspended))
				{
					return this.m_autoExecutionFolderThumbnailIconCache[i_isSuspended];
				}
			}

			// 作成する
			i_iconSource = createAutoExecutionFolderThumbnailIcon();

			if (i_iconSource != null)
			{
				lock (this)
				{
					// Indexer assignment, so the last thread to store a value for this flag wins.
					this.m_autoExecutionFolderThumbnailIconCache[i_isSuspended] = i_iconSource;
				}
			}

			return i_iconSource;
		}

		/// <summary>
		/// 監視文章サムネイルアイコンの取得
		/// </summary>
		public System.Windows.Media.Imaging.BitmapSource GetThumbnailMonitoringIcon()
		{
			BitmapSource i_iconSource = null;

			// 作成済みならそれをかえす
			lock (this)
			{
				if (this.m_thumbnailMonitoringIconCache != null)
				{
					return this.m_thumbnailMonitoringIconCache;
				}
			}

			// 作成する
			i_iconSource = createThumbnailMonitoringIcon();

			if (i_iconSource != null)
			{
				lock (this)
				{
					this.m_thumbnailMonitoringIconCache = i_iconSource;
				}
			}

			return i_iconSource;
		}

		/// <summary>
		/// 未読状態アイコンの取得
		/// </summary>
		public System.Windows.Media.Imaging.BitmapSource GetUnreadStatusIcon()
		{
			BitmapSource i_iconSource = null;

			// Same read, create outside the lock and store pattern as the other single-icon
			// getters.
			lock (this)
			{
				if (this.m_unreadStatusIconCache != null)
				{
					return this.m_unreadStatusIconCache;
				}
			}

			i_iconSource = createUnreadStatusIcon();

			if (i_iconSource != null)
			{
				lock (this)
				{
					this.m_unreadStatusIconCache = i_iconSource;
				}
			}

			return i_iconSource;
		}

		/// <summary>
		/// Fax送信状況アイコンの取得
		/// </summary>
		[CLSCompliant(false)]
		public System.Windows.Media.Imaging.BitmapSource GetFaxStatusIcon(DtFaxStatus i_faxStatus)
		{
			BitmapSource i_iconSource = null;

			lock (this)
			{
				// Looked up by fax status; createFaxStatusIcon maps every status, including
				// unlisted ones, to some image path.
				if (this.m_faxStatusIconCacheDictionary != null
				    && this.m_faxStatusIconCacheDictionary.ContainsKey(i_faxStatus))
				{
					return this.m_faxStatusIconCacheDictionary[i_faxStatus];
				}
			}

			i_iconSource = createFaxStatusIcon(i_faxStatus);

			if (i_iconSource != null)
			{
				lock (this)
				{
					// Add without a prior recheck, as in the memo icon cache.
					this.m_faxStatusIconCacheDictionary.Add(i_faxStatus, i_iconSource);
				}
			}

			return i_iconSource;
		}

		/// <summary>
		/// Fax再送アイコンの取得
		/// </summary>
		public System.Windows.Media.Imaging.BitmapSource GetFaxResendIcon()
		{
			BitmapSource i_iconSource = null;

			lock (this)
			{
				if (this.m_faxResendIconCache != null)
				{
					return this.m_faxResendIconCache;
				}
			}

			i_iconSource = createFaxResendIcon();

			if (i_iconSource != null)
			{
				lock (this)
				{
					this.m_faxResendIconCache = i_iconSource;
				}
			}

			return i_iconSource;
		}

		/// <summary>
		/// 整頓フォルダアイコンの取得
		/// </summary>
		/// <param name="i_iconPath">iconのパス</param>
		/// <returns>アイコン画像</returns>
		public System.Windows.Media.Imaging.BitmapSource GetSeitonFolderIcon(String i_iconPath)
		{
			BitmapSource i_seitonFolderImageSource = null;

			// 作成済みならそれをかえす
			lock (this)
			{
				// Same pattern as the library icons, with its own dictionary.
				if (this.m_seitonFolderIconCacheDictionary.ContainsKey(i_iconPath))
				{
					return this.m_seitonFolderIconCacheDictionary[i_iconPath];
				}
			}

			// 作成する
			i_seitonFolderImageSource = createIcon(i_iconPath);

			if (i_seitonFolderImageSource != null)
			{
				lock (this)
				{
					// 同じキーで既に登録されていればそれを優先する。
					if (!this.m_seitonFolderIconCacheDictionary.ContainsKey(i_iconPath))
					{
						try
						{
							this.m_seitonFolderIconCacheDictionary.Add(i_iconPath, i_seitonFolderImageSource);
						}
						catch (ArgumentException)
						{
						}
					}
				}
			}

			return i_seitonFolderImageSource;
		}

		/// <summary>
		/// 分類フォルダアイコンの取得
		/// </summary>
		/// <param name="i_iconPath">iconのパス</param>
		/// <returns>アイコン画像</returns>
		public System.Windows.Media.Imaging.BitmapSource GetCategoryIcon(String i_iconPath)
		{
			BitmapSource i_categoryImageSource = null;

			// 作成済みならそれをかえす
			lock (this)
			{
				// Same pattern as the library icons, with its own dictionary.
				if (this.m_categoryIconCacheDictionary.ContainsKey(i_iconPath))
				{
					return this.m_categoryIconCacheDictionary[i_iconPath];
				}
			}

			// 作成する
			i_categoryImageSource = createIcon(i_iconPath);

			if (i_categoryImageSource != null)
			{
				lock (this)
				{
					// 同じキーで既に登録されていればそれを優先する。
					if (!this.m_categoryIconCacheDictionary.ContainsKey(i_iconPath))
					{
						try
						{
							this.m_categoryIconCacheDictionary.Add(i_iconPath, i_categoryImageSource);
						}
						catch (ArgumentException)
						{
						}
					}
				}
			}

			return i_categoryImageSource;
		}

		/// <summary>
		/// 分類検索画面（ライブラリ選択部）用のアイコンの取得
		/// </summary>
		/// <param name="i_iconFileName">アイコンファイル名</param>
		/// <returns>アイコン画像</returns>
		public System.Windows.Media.Imaging.BitmapImage GetCategorySearchDialogIcon(String i_iconFileName)
		{
			// Null or empty names return null at once, which also keeps them out of the
			// dictionary, where a null key would throw.
			if (string.IsNullOrEmpty(i_iconFileName))
			{
				return null;
			}

			BitmapImage i_categorySearchDialogImageSource = null;

			// 作成済みならそれをかえす
			lock (this)
			{
				if (this.m_categorySearchDialogIconCacheDictionary.ContainsKey(i_iconFileName))
				{
					return this.m_categorySearchDialogIconCacheDictionary[i_iconFileName];
				}
			}

			// 作成する
			i_categorySearchDialogImageSource = CDtBrowserImageUtility.CreateImageSource(i_iconFileName) as BitmapImage;

			// The result of CreateImageSource is cast with as, so any result that is not a
			// BitmapImage counts as a failure: it is returned as null and not cached.
			if (i_categorySearchDialogImageSource != null)
			{
				lock (this)
				{
					// 同じキーで既に登録されていればそれを優先する。
					if (!this.m_categorySearchDialogIconCacheDictionary.ContainsKey(i_iconFileName))
					{
						try
						{
							this.m_categorySearchDialogIconCacheDictionary.Add(i_iconFileName, i_categorySearchDialogImageSource);
						}
						catch (ArgumentException)
						{
						}
					}
				}
			}

			return i_categorySearchDialogImageSource;
		}

		/// <summary>
		/// チェックアウトフォルダアイコン作成（アイコン作成とキャッシュは分離する）
		/// </summary>
		/// <returns>作成したアイコン</returns>
		private static System.Windows.Media.Imaging.BitmapSource createCheckoutFolderIcon()
		{
			// The private create helpers only choose a file name under the image data folder; all
			// decoding and error handling happens in createIcon.
			return createIcon(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_checkout_folder.png");
		}

		/// <summary>
		/// 作業中フォルダアイコン作成（アイコン作成とキャッシュは分離する）
		/// </summary>
		/// <returns>作成したアイコン</returns>
		private static System.Windows.Media.Imaging.BitmapSource createWorkingFolderIcon()
		{
			return createIcon(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_mytray.png");
		}

		/// <summary>
		/// 検索条件フォルダアイコン作成（アイコン作成とキャッシュは分離する）
		/// </summary>
		/// <returns>作成したアイコン</returns>
		private static System.Windows.Media.Imaging.BitmapSource createSearchConditionIcon()
		{
			return createIcon(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_search_condition.png");
		}


		/// <summary>
		/// チェックアウト文書アイコンアイコン作成（アイコン作成とキャッシュは分離する）
		/// </summary>
		/// <returns>作成したアイコン</returns>
		private static System.Windows.Media.Imaging.BitmapSource createCheckoutIcon()
		{
			return createIcon(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "status_checkout.png");
		}

		/// <summary>
		/// 朱記込み文書アイコン作成（アイコン作成とキャッシュは分離する）
		/// </summary>
		/// <returns>作成したアイコン</returns>
		private static System.Windows.Media.Imaging.BitmapSource createAnnotationIcon()
		{
			return createIcon(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "status_annotation.png");
		}

		/// <summary>
		/// メモ設定文書アイコン作成（アイコン作成とキャッシュは分離する）
		/// </summary>
		/// <returns>作成したアイコン</returns>
		private static System.Windows.Media.Imaging.BitmapSource createMemoIcon(DtMemoIconType i_memoIconType)
		{
			// The icon path is read from CDtMemoIconData for the given type; a null or empty path
			// means this type has no icon.
			CDtMemoIconData memoIconData = new CDtMemoIconData(i_memoIconType);
			string imagePath = memoIconData.MemoIconPath;
			if (!String.IsNullOrEmpty(imagePath))
			{
				return createIcon(imagePath);
			}
			return null;
		}
		
		/// <summary>
		/// 自動処理・監視フォルダの自動処理・監視アイコン付きアイコン作成（アイコン作成とキャッシュは分離する）
		/// </summary>
		/// <param name="i_isAutoExecution">自動処理フォルダならTrue</param>
		/// <param name="i_isMonitoring">監視フォルダならTrue</param>
		/// <returns>作成したアイコン</returns>
		private static System.Windows.Media.Imaging.BitmapSource createAutoExecutionMonitoringIcon(Boolean i_isAutoExecution, Boolean i_isMonitoring)
		{
			String i_imageFolderPath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH;
			String i_autoExecutionIconName;
			
			// The two-flag case is tested first, because a folder that is both auto-execution and
			// monitoring needs the combined image and would otherwise get autorun_s.png.
			i_autoExecutionIconName = i_isAutoExecution & i_isMonitoring ? "autorun+monitor_s.png"
			                        : i_isAutoExecution ? "autorun_s.png"
			                        : i_isMonitoring ? "status_monitoring_s.png"
			                        : null;
			
			// Reached with null only when both flags are false.
			if (String.IsNullOrEmpty(i_autoExecutionIconName))
			{
				return null;
			}
			return createIcon(i_imageFolderPath + i_autoExecutionIconName);
		}

		/// <summary>
		/// 自動処理サムネイルアイコン作成（アイコン作成とキャッシュは分離する）
		/// </summary>
		/// <returns>作成したアイコン</returns>
		private static System.Windows.Media.Imaging.BitmapSource createAutoExecutionFolderThumbnailIcon()
		{
			// The image path does not depend on any argument.
			return createIcon(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "autorun.png");
		}

		/// <summary>
		/// 監視文章サムネイルアイコン作成（アイコン作成とキャッシュは分離する）
		/// </summary>
		/// <returns>作成したアイコン</returns>
		private static System.Windows.Media.Imaging.BitmapSource createThumbnailMonitoringIcon()
		{
			return createIcon(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "monitoring.png");
		}

		/// <summary>
		/// 自動処理状態アイコンの取得
		/// </summary>
		public System.Windows.Media.Imaging.BitmapSource GetAutoExecutionStatusIcon(DtAutoExecutionItemStatus i_autoExecutionStatus)
		{
			BitmapSource i_iconSource = null;

			// 作成済みならそれを返す
			lock (this)
			{
				if (this.m_autoExecutionStatusCacheDictionary.ContainsKey(i_autoExecutionStatus))
				{
					return this.m_autoExecutionStatusCacheDictionary[i_autoExecutionStatus];
				}
			}

			// 作成する
			i_iconSource = createAutoExecutionStatusIcon(i_autoExecutionStatus);

			if (i_iconSource != null)
			{
				lock (this)
				{
					// 同じキーで既に登録されていれば優先
					if (!this.m_autoExecutionStatusCacheDictionary.ContainsKey(i_autoExecutionStatus))
					{
						try
						{
							this.m_autoExecutionStatusCacheDictionary.Add(i_autoExecutionStatus, i_iconSource);
						}
						catch (ArgumentException)
						{
						}
					}
				}
			}

			return i_iconSource;
		}

		/// <summary>
		/// 自動処理状態アイコン作成（アイコン作成とキャッシュは分離する）
		/// </summary>
		/// <returns>作成したアイコン</returns>
		private static System.Windows.Media.Imaging.BitmapSource createAutoExecutionStatusIcon(DtAutoExecutionItemStatus i_autoExecutionStatus)
		{
			BitmapSource i_iconSource = null;
			String i_iconName = null;

			// Only the three file-level statuses below have images.
			switch (i_autoExecutionStatus)
			{
				case DtAutoExecutionItemStatus.FileCompleted:
					i_iconName = "status_ok.png";
					break;
				case DtAutoExecutionItemStatus.FileError:
					i_iconName = "status_ng.png";
					break;
                case DtAutoExecutionItemStatus.FileNotTarget:
					i_iconName = "status_impracticable.png";
                    break;
				// Every other status leaves i_iconName null, so the method returns null and
				// GetAutoExecutionStatusIcon caches nothing for it.
				default:
					break;
			}

			if (i_iconName != null)
			{
				i_iconSource = createIcon(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + i_iconName);
			}

			return i_iconSource;
		}

		/// <summary>
		/// 未読状態アイコン作成
		/// </summary>
		/// <returns>作成したアイコン</returns>
		private static BitmapSource createUnreadStatusIcon()
		{
			return createIcon(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "status_doc_new.png");
		}

		/// <summary>
		/// Fax送信状況アイコン作成
		/// </summary>
		/// <returns>作成したアイコン</returns>
		private static BitmapSource createFaxStatusIcon(DtFaxStatus i_faxStatus)
		{
			// Every branch below sets a path, so the empty string is always replaced before
			// createIcon is called.
			string iconPath = string.Empty;
			switch (i_faxStatus)
			{
				case DtFaxStatus.OK:
					iconPath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "fax_send_status_ok.png";
					break;

				case DtFaxStatus.NG:
					iconPath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "fax_send_status_ng.png";
					break;

				case DtFaxStatus.Cancel:
					iconPath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "fax_send_status_cancel.png";
					break;

				case DtFaxStatus.Processing:
					iconPath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "fax_send_status_processing.png";
					break;

				case DtFaxStatus.Unknown:
					iconPath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "fax_send_status_unknown.png";
					break;

				case DtFaxStatus.NoResult:
					iconPath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "fax_send_status_exclude.png";
					break;

				// Status values not listed above share the image used for DtFaxStatus.Unknown.
				default:
					iconPath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "fax_send_status_unknown.png";
					break;
			}

			return createIcon(iconPath);
		}

		/// <summary>
		/// Fax再送アイコン作成
		/// </summary>
		/// <returns>作成したアイコン</returns>
		private static BitmapSource createFaxResendIcon()
		{
			return createIcon(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "fax_resend.png");
		}

		/// <summary>
		/// OutputBarのアイコンの取得
		/// </summary>
		/// <returns>アイコン画像</returns>
		public System.Windows.Media.Imaging.BitmapSource GetOutputBarIcon(String i_iconPath)
		{
			// Shares m_outputBarCacheDictionary with the DtIconSize.Medium overload, so whichever
			// overload first caches a path decides which image both return for it.
			BitmapSource i_outputBarImageSource = null;

			// 作成済みならそれをかえす
			lock (this)
			{
				if (this.m_outputBarCacheDictionary.ContainsKey(i_iconPath))
				{
					return this.m_outputBarCacheDictionary[i_iconPath];
				}
			}

			// 作成する
			i_outputBarImageSource = createIcon(i_iconPath);

			if (i_outputBarImageSource != null)
			{
				lock (this)
				{
					// 同じキーで既に登録されていればそれを優先する。
					if (!this.m_outputBarCacheDictionary.ContainsKey(i_iconPath))
					{
						try
						{
							this.m_outputBarCacheDictionary.Add(i_iconPath, i_outputBarImageSource);
						}
						catch (ArgumentException)
						{
						}
					}
				}
			}

			return i_outputBarImageSource;
		}
		
		
		/// <summary>
		/// OutputBarのアイコンの取得
		/// </summary>
		/// <returns>アイコン画像</returns>
		public System.Windows.Media.Imaging.BitmapSource GetOutputBarIcon(String i_iconPath, DtIconSize sizeType)
		{
			Dictionary<String, BitmapSource> i_cacheDictionary = null;
			int size;
			// Picks both the cache and the decode size. For example, Small uses the small
			// dictionary at 16, and Medium uses the shared dictionary at 32.
			if (sizeType == DtIconSize.Medium)
			{
				i_cacheDictionary = this.m_outputBarCacheDictionary;
				size = 32;
			}
			else if (sizeType == DtIconSize.Small)
			{
				i_cacheDictionary = this.m_smallOutputBarCacheDictionary;
				size = 16;
			}
			else
			{
				// Every other DtIconSize value goes to the tooltip cache at 48.
				i_cacheDictionary = this.m_toolTipOutputBarCacheDictionary;
				size = 48;
			}
			return this.CreateOutputBarIcon(i_iconPath, i_cacheDictionary, size);
		}

		/// <summary>
		/// Caches by path within the dictionary it is given; the size is not part of the key, so
		/// each dictionary must be used with one size only.
		/// </summary>
		private BitmapSource CreateOutputBarIcon(String i_iconPath, Dictionary<String, BitmapSource> outputBarCacheDictionary, int size)
		{
			BitmapSource i_outputBarImageSource = null;

			// 作成済みならそれをかえす
			lock (this)
			{
				if (outputBarCacheDictionary.ContainsKey(i_iconPath))
				{
					return outputBarCacheDictionary[i_iconPath];
				}
			}

			// 作成する
			i_outputBarImageSource = CDtBrowserImageUtility.CreateDirectImageSource(i_iconPath, size) as BitmapSource;

			// The result of CreateDirectImageSource is cast with as; a result that is not a
			// BitmapSource becomes null and is not cached.
			if (i_outputBarImageSource != null)
			{
				lock (this)
				{
					// 同じキーで既に登録されていればそれを優先する。
					if (!outputBarCacheDictionary.ContainsKey(i_iconPath))
					{
						try
						{
							outputBarCacheDictionary.Add(i_iconPath, i_outputBarImageSource);
						}
						catch (ArgumentException)
						{
						}
					}
				}
			}

			return i_outputBarImageSource;
		}
		/// <summary>
		/// アイコン作成処理（アイコン作成とキャッシュは分離する）
		/// </summary>
		/// <param name="i_iconPath">iconのパス</param>
		/// <returns>作成したアイコン</returns>
		private static System.Windows.Media.Imaging.BitmapSource createIcon(String i_iconPath)
		{
			// Returns null when decoding fails with one of the four caught exceptions. Any other
			// exception propagates to the caller; GetFolderShortcutIcon, for example, catches
			// IOException and UnauthorizedAccessException coming from here.
			System.Windows.Media.Imaging.BitmapSource i_iconSource = null;
			try
			{
				// A RelativeOrAbsolute Uri accepts both relative paths and full paths.
				// BitmapCacheOption.OnLoad reads the whole image while the decoder is created, so
				// the file is not needed after this call.
				System.Windows.Media.Imaging.BitmapDecoder i_decoderDrag =
					System.Windows.Media.Imaging.BitmapDecoder.Create(new Uri(i_iconPath, System.UriKind.RelativeOrAbsolute),
																	   System.Windows.Media.Imaging.BitmapCreateOptions.None,
																	   System.Windows.Media.Imaging.BitmapCacheOption.OnLoad);

				// Only the first frame is used; a decoder with no frames leaves the result null.
				if (i_decoderDrag.Frames != null
					&& i_decoderDrag.Frames.Count > 0)
				{
					i_iconSource = i_decoderDrag.Frames[0];
					// Freezing makes the bitmap read-only, so one cached instance can be shared
					// and used from threads other than the one that decoded it.
					i_iconSource.Freeze();
				}
            }
			catch (ArgumentException)
			{
				// 格納ファイル欠損時は以降の処理を無視し、nullを返却する。
			}
			catch (UriFormatException)
			{
				// iconのパスが不正なので無視
			}
			catch (FileFormatException)
			{
				// fileの形式が不正（png以外など）なので無視
			}
			catch (InvalidOperationException)
			{
				// フレーム数が0のものは無視
			}

			// Null here also means nothing was decoded, and the Get methods rely on that to skip
			// caching.
			return i_iconSource;
		}

		#endregion
	}
}
