/*
 * Helpers for the category file cache. They compute a cache folder path from a category address
 * and an item, rejecting a null category, an empty address or a category whose IsThereforeLibrary
 * is false. They delete cache files and their folder under a per-folder mutex, skipping files
 * reported as locked and keeping the management XML in step. They also extract cache file names,
 * download an item into a cache folder through the category, and build drag-and-drop target paths.
 * Both RemoveCacheFileFolder overloads lead into RemoveFileCache. The manager class relies on
 * GetFolderPath and DownloadTemporaryFile.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// キャビネットのファイルキャッシュユーティリティクラスです。
    /// </summary>
    public static class CDtCategoryFileCacheUtility
    {
        /// <summary>
        /// ファイルキャッシュフォルダのパスを取得します。
        /// </summary>
        /// <param name="i_category">キャビネット情報。</param>
        /// <param name="i_fileItemWrapper">ファイル情報。</param>
        /// <returns>ファイルキャッシュフォルダのパス。</returns>
        [CLSCompliant(false)]
        public static string GetFolderPath(IDtRootItemInfo i_category, CDtAbstractItemWrapper i_fileItemWrapper)
        {
            // A null wrapper raises ArgumentException, not ArgumentNullException, which the
            // manager's ArgumentException handlers log.
            if (i_fileItemWrapper == null)
            {
                throw new ArgumentException("i_fileItemWrapper is null.");
            }

            // Only the wrapper's Item is used, so both overloads give the same path for the same
            // item.
            return GetFolderPath(i_category, i_fileItemWrapper.Item);
        }

        /// <summary>
        /// ファイルキャッシュフォルダのパスを取得します。
        /// </summary>
        /// <param name="i_category">キャビネット情報。</param>
        /// <param name="i_fileItem">ファイル情報。</param>
        /// <returns>ファイルキャッシュフォルダのパス。</returns>
        [CLSCompliant(false)]
        public static string GetFolderPath(IDtRootItemInfo i_category, CDtItem i_fileItem)
        {
            // The three checks below run in order; the first failing one decides the message.
            if (i_category == null)
            {
                throw new ArgumentException("i_category is null.");
            }

            if (string.IsNullOrEmpty(i_category.Address))
            {
                throw new ArgumentException("i_category.Address is null or empty.");
            }

            if (!i_category.IsThereforeLibrary)
            {
                // Categories without the IsThereforeLibrary flag are rejected, so cache paths are
                // only built for those libraries.
                throw new ArgumentException("i_category.IsThereforeLibrary is false.");
            }

            // The path combines the category address with the item.
            return CDtCommonDataUtility.CreateCategoryFileIdLocation(i_category.Address, i_fileItem);
        }

        /// <summary>
        /// ファイルキャッシュを削除します。
        /// </summary>
        /// <param name="i_fileItemWrapper">ファイル情報。</param>
        /// <param name="i_removeFileToManageXml">True:ファイル管理XMLから削除する/False:ファイル管理XMLから削除しない。</param>
        /// <param name="i_cabinetAddress">The cabinet address.</param>
        public static void RemoveFileCache(
            CDtAbstractViewItemInfo i_fileItemWrapper,
            bool i_removeFileToManageXml,
            string i_cabinetAddress)
        {
            // A null item silently returns, with no logging.
            if (i_fileItemWrapper == null)
            {
                return;
            }

            // ファイルキャッシュ操作について排他制御。
            CDtMutexWrapper mutex = new CDtMutexWrapper();
            // Every exception in the removal is logged and swallowed, so a partial deletion can
            // remain without the caller knowing.
            try
            {
                // Unlike GetFolderPath, this builds the path straight from the cabinet address and
                // a file item re-created from the wrapper's Location, without the address or
                // library checks.
                string folderPath = CDtCommonDataUtility.CreateCategoryFileIdLocation(i_cabinetAddress, CDtCommonDataUtility.CreateFileItem(i_fileItemWrapper.Location));
                string cacheFileName = string.Empty;

                // A missing cache folder means there is nothing to remove, and no lock is taken.
                DirectoryInfo fileCacheFolder = CDtFileCacheManager.GetFileCacheFolder(folderPath, false);

                // ファイルキャッシュフォルダが見つからないなら無視しても構わない。
                if (fileCacheFolder == null)
                {
                    return;
                }

                // The lock is taken only after the folder is found to exist.
                mutex.InitializeMutex(folderPath);
                mutex.WaitOne();
                // This stays false unless the folder ends up empty, so a folder holding skipped
                // files survives.
                bool isRemoveTempFolder = false;

                FileInfo[] cacheFiles = fileCacheFolder.GetFiles();
                if (cacheFiles != null && cacheFiles.Length != 0)
                {
                    foreach (FileInfo file in cacheFiles)
                    {
                        // Files for which the lock check returns false are logged and left in
                        // place with their XML entries.
                        if (!CDtAutoCheckInUtility.CheckLockFile(file.FullName))
                        {
                            CDtDefines.Logger.LogComment(15, "Exists LockFile:{0} at {1}", file.FullName, "CDtCategoryFileCacheManager." + CIwLogger.GetMethodName("RemoveFileCache"));
                            continue;
                        }

                        // Each removable file is deleted before its XML entry is touched.
                        CIwFile.Delete(file.FullName, true);

                        if (i_removeFileToManageXml)
                        {
                            // The XML entry is keyed by the plain file name, taken from the full
                            // path.
                            cacheFileName = CDtCategoryFileCacheUtility.GetCacheFileName(file.FullName);
                            CDtFileCacheManager.RemoveFileToManageXml(folderPath, cacheFileName);
                        }
                    }

                    // 全て削除し終わっているか？
                    cacheFiles = fileCacheFolder.GetFiles();
                    // The folder is listed again so that files skipped as locked keep it alive.
                    // For example, with 3 files and 1 locked, 2 are deleted and the folder is
                    // kept.
                    if (cacheFiles == null || cacheFiles.Length == 0)
                    {
                        // The folder is marked for removal only when the second listing finds it
                        // empty.
                        isRemoveTempFolder = true;
                    }
                }
                else 
                {
                    // もし、ファイルキャッシュフォルダが見つかったのにも関わらず
                    // ファイルキャッシュが０ならば、確かに削除対象
                    isRemoveTempFolder = true;
                }

                // An empty folder found on entry is also removed.
                if (isRemoveTempFolder)
                {
                    // 保持しているフォルダの実体が残っていたら削除する。
                    CDtBrowserUtility.DeleteTempFolder(fileCacheFolder.FullName);
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                // The wrapper is disposed even after an early return from inside the try.
                mutex.Dispose();
            }
        }

        /// <summary>
        /// ファイルキャッシュフォルダを削除する。
        /// </summary>
        /// <param name="i_removeItemWrapperList">削除するアイテムラッパーのリスト。</param>
        /// <param name="i_cabinetAddress">The cabinet address.</param>
        [CLSCompliant(false)]
        public static void RemoveCacheFileFolder(
            IList<IDtViewItemInfo> i_removeItemWrapperList,
            string i_cabinetAddress)
        {
            // A null or empty list is a no-op.
            if (i_removeItemWrapperList == null || i_removeItemWrapperList.Count == 0)
            {
                return;
            }

            foreach (IDtViewItemInfo removeItemWrapper in i_removeItemWrapperList)
            {
                // Wrappers that are not CDtFileItemWrapper, such as non-file entries, are skipped.
                CDtFileItemWrapper removeFileItemWrapper = removeItemWrapper as CDtFileItemWrapper;
                if (removeFileItemWrapper != null)
                {
                    RemoveCacheFileFolder(removeFileItemWrapper.Item, i_cabinetAddress);
                }
            }
        }

        /// <summary>
        /// ファイルキャッシュフォルダを削除する。
        /// </summary>
        /// <param name="i_item">アイテム。</param>
        /// <param name="i_cabinetAddress">The cabinet address.</param>
        [CLSCompliant(false)]
        public static void RemoveCacheFileFolder(CDtItem i_item, string i_cabinetAddress)
        {
            // Any failure is logged and swallowed, so one bad item does not stop the list loop in
            // the other overload.
            try
            {
                if (i_item == null)
                {
                    return;
                }

                // Only items typed FILE have a cache to remove.
                if (i_item.FileType.Equals(DtItemType.FILE))
                {
                    CDtFileItem fileItem = i_item as CDtFileItem;
                    if (fileItem == null)
                    {
                        // An item whose type says FILE but which is not a CDtFileItem is rebuilt
                        // from its Location.
                        fileItem = CDtCommonDataUtility.CreateFileItem(i_item.Location);
                    }

                    // キャッシュを削除（ファイル管理XMLからも削除する）。
                    RemoveFileCache(CDtFileItemWrapper.CreateInstance(fileItem), true, i_cabinetAddress);
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
        }

        /// <summary>
        /// キャッシュファイルフルパーからファイル名を取得する。
        /// </summary>
        /// <param name="i_cacheFileFullName">The I_cache file full name.</param>
        /// <returns>ファイル名。</returns>
        public static string GetCacheFileName(string i_cacheFileFullName)
        {
            // Null or empty input returns an empty string.
            if (string.IsNullOrEmpty(i_cacheFileFullName))
            {
                return string.Empty;
            }

            string cacheFileName = string.Empty;
            try
            {
                // Path.GetFileName returns an empty string for a path ending in a separator, so
                // the path goes through this helper before the name is taken.
                string realPath = CDtBrowserPathUtility.RemoveLastSeparatorChars(i_cacheFileFullName);
                cacheFileName = Path.GetFileName(realPath);
            }
            catch (Exception)
            {
                // ここでのエラーは本質的な処理に影響しない
            }

            // Any exception leaves the result as an empty string.
            return cacheFileName;
        }

        /// <summary>
        /// テンポラリファイルをダウンロードする。
        /// </summary>
        /// <param name="i_category">The category data of elroVo2.0.</param>
        /// <param name="i_fileItemWrapper">The I_item.</param>
        /// <param name="i_cacheFolder">Cache folder is unique.</param>
        /// <param name="i_isForce">True:上書きする/False:上書きしない。</param>
        /// <returns>CDt download info.</returns>
        internal static CDtDownloadInfo DownloadTemporaryFile(CDtCategory i_category, CDtFileItemWrapper i_fileItemWrapper, DirectoryInfo i_cacheFolder, bool i_isForce)
        {
            // The finally block logs the function end even when the download throws; the exception
            // itself reaches the caller.
            try
            {
                // The wrapper and folder are dereferenced for logging, so both must be non-null.
                CDtDefines.Logger.LogLocalFunctionStart("CDtCategoryFileCacheUtility." + CIwLogger.GetMethodName("DownloadTemporaryFile"), "File={0} CacheFolder={1}", i_fileItemWrapper.Address, i_cacheFolder.Name);

                // ダウンロード開始。
                CDtFileItem fileItem = i_fileItemWrapper.FileItem;
                // The category downloads into the folder's full path, which may be a freshly
                // created unique folder.
                string folderPath = i_cacheFolder.FullName;

                // Whether an existing file is overwritten follows the force flag.
                return i_category.Download(folderPath, fileItem, i_isForce);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtCategoryFileCacheUtility." + CIwLogger.GetMethodName("DownloadTemporaryFile"));
            }
        }

        #region ドラッグドロップ関連

        /// <summary>
        /// キャッシュファイルパスをドラッグドロップ用のパスに変換する。
        /// </summary>
        /// <param name="i_cabinet">キャビネット。</param>
        /// <param name="i_fileItemWrapper">ファイルアイテム。</param>
        /// <param name="i_fileCachePath">キャッシュファイルパス。</param>
        /// <param name="i_dragDropFilePath">ドラッグドロップ先のパス。</param>
        /// <param name="i_useSummary">サマリを適用するかどうか。</param>
        /// <returns>ドラッグドロップ用のパス。</returns>
        public static string ConvertToDragDropPath(CDtCabinet i_cabinet, CDtFileItemWrapper i_fileItemWrapper, string i_fileCachePath, string i_dragDropFilePath, bool i_useSummary)
        {
            // The result starts from the cache file path and has its folder replaced below.
            string newPath = i_fileCachePath;

            // デフォルトのファイル名（IDLocation由来）を使用。
            string leafName = Path.GetFileName(newPath);

            // IWE形式のファイルは拡張子をドラッグドロップ先の拡張子に変換する必要があります。
            if (CDtBrowserCheckUtility.IsIwe(newPath))
            {
                // For IWE files, the cache base name is kept and the drop target's extension is
                // used. For example, cache ...\doc.iwe dropped as C:\out\x.pdf gives doc.pdf.
                leafName = Path.GetFileNameWithoutExtension(newPath) + Path.GetExtension(i_dragDropFilePath);
            }

            // ドラッグドロップ先のフォルダ
            string folderPath = Path.GetDirectoryName(i_dragDropFilePath);

            // ドラッグドロップ先のパス
            newPath = Path.Combine(folderPath, leafName);

            // エクスポートファイル名モード：日本語。
            DtExportFileNameType exportFileNameType = CDtUserSettings.SystemSettingXmlDocument.ThereforeExportFileNameType;

            // 呼び出し元から要求されているか、通常のエクスポートファイル名設定になっているなら。
            if (i_useSummary || exportFileNameType == DtExportFileNameType.DtExportExportSummary)
            {
                //
                // サマリ付きを使用する場合
                //

                // サマリを付与したファイル名を取得。
                leafName = CDtCabinetPropertyCommon.CreateSummaryFileLeafName(i_cabinet, i_fileItemWrapper, folderPath);

                // 拡張子（IWE） を ".pdf" 拡張子に直して返します。
                if (CDtBrowserCheckUtility.IsIwe(leafName))
                {
                    // A summary name that still ends in IWE is changed to .pdf.
                    leafName = Path.ChangeExtension(leafName, ".pdf");
                }

                // The summary name replaces the default name, placed in the same drop folder.
                newPath = Path.Combine(folderPath, leafName);
            }

            // If neither the summary flag nor the setting applies, the path built from the default
            // cache-derived name is returned.
            return newPath;
        }
        #endregion

    }
}
