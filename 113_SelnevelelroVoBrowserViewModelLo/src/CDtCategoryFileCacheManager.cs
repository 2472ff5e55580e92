/*
 * Serves and maintains a per-item file cache folder for a category. It returns a cached file's
 * path, re-downloading when the cached copy's date or size no longer matches the item. It can copy
 * a cached file out to a target path, report whether a cached copy has been modified, and refresh
 * the cache after an upload. Each operation first derives the folder path through
 * CDtCategoryFileCacheUtility.GetFolderPath and resolves it with
 * CDtFileCacheManager.GetFileCacheFolder. It then creates a CDtMutexWrapper initialised with that
 * folder path and waits on it before reading or changing files, and disposes the wrapper in a
 * finally block. Cache bookkeeping is kept in a management XML through CDtFileCacheManager, so
 * file copies and XML updates happen together under the same lock.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// ファイルキャッシュの管理を行います。
    /// </summary>
    public sealed class CDtCategoryFileCacheManager
    {
        /// <summary>
        /// Prevents a default instance of the <see cref="CDtCategoryFileCacheManager" /> class from being created.
        /// </summary>
        private CDtCategoryFileCacheManager()
        {
        }

        #region ファイルキャッシュ管理（読み込み）

        /// <summary>
        /// キャッシュされているファイルのフルパスを取得する。
        /// キャッシュされていない場合の動きは、CDtCabinetQuerier に依存する。
        /// </summary>
        /// <param name="i_fileItemWrapper">The file item.</param>
        /// <param name="i_category">The cabinet.</param>
        /// <param name="i_isForce">Force flag.</param>
        /// <returns>ファイルのフルパス。</returns>
        internal static string GetFileCache(CDtFileItemWrapper i_fileItemWrapper, CDtCategory i_category, bool i_isForce)
        {
            // A null wrapper yields null before any folder path is computed, since GetFolderPath
            // would throw ArgumentException for it.
            if (i_fileItemWrapper == null)
            {
                // Callers such as SetFileFromCache receive this null as their cache file path.
                return null;
            }

            // ファイルキャッシュフォルダのパスを生成します。
            string folderPath = CDtCategoryFileCacheUtility.GetFolderPath(i_category, i_fileItemWrapper);

            // Resolving the folder happens outside any lock; locking, validation and downloading
            // are left to the private getFileCache.
            DirectoryInfo cacheFolder = CDtFileCacheManager.GetFileCacheFolder(folderPath, true);

            // もし、ファイルキャッシュフォルダが見つからないなら。
            if (cacheFolder == null)
            {
                // When no cache folder can be resolved, the method returns null, so nothing is
                // downloaded and no lock is taken.
                return null;
            }

            // ファイルキャッシュを取得する。
            return getFileCache(i_fileItemWrapper, folderPath, cacheFolder, i_category, i_isForce);
        }

        /// <summary>
        /// キャッシュされているファイルのフルパスを取得する。
        /// </summary>
        /// <param name="i_fileItemWrapper">ファイルアイテム。</param>
        /// <param name="i_rootItemInfo">ルートアイテム。</param>
        /// <returns>ファイルのフルパス。</returns>
        [CLSCompliant(false)]
        public static string GetFileCachePath(CDtAbstractItemWrapper i_fileItemWrapper, IDtRootItemInfo i_rootItemInfo)
        {
            // ファイルキャッシュ操作について排他制御。
            CDtMutexWrapper mutex = new CDtMutexWrapper();
            // The finally block disposes the mutex wrapper and logs the function end on every exit
            // path, including exceptions thrown before InitializeMutex runs.
            try
            {
                if (i_fileItemWrapper == null)
                {
                    // The validation helper is reached only when the argument is null, so it
                    // decides what happens for a missing item.
                    i_fileItemWrapper = CDtBrowserUtility.ValidateArgument<CDtFileItemWrapper>(i_fileItemWrapper, "i_fileItemWrapper");
                }

                // The log line falls back to an empty string when there is no item address.
                CDtDefines.Logger.LogLocalFunctionStart("CDtCategoryFileCacheManager." + CIwLogger.GetMethodName("GetFileCachePath"), "File={0}", i_fileItemWrapper != null ? i_fileItemWrapper.Address : string.Empty);

                // ファイルキャッシュフォルダを探す。
                string folderPath = CDtCategoryFileCacheUtility.GetFolderPath(i_rootItemInfo, i_fileItemWrapper);

                // The folder is resolved before the lock, but it is listed only after WaitOne, so
                // the listing cannot overlap another locked operation on the same folder path.
                DirectoryInfo cacheFolder = CDtFileCacheManager.GetFileCacheFolder(folderPath, true);

                // Initialising with the folder path makes every method that locks this folder path
                // wait on the same key.
                mutex.InitializeMutex(folderPath);
                mutex.WaitOne();

                // フォルダ下の既存ファイルを探す。
                FileInfo[] cacheFiles = cacheFolder.GetFiles();
                // Unlike getFileCache, no date or size check is done here; the first file GetFiles
                // lists is returned, and that order is not guaranteed when several files exist. An
                // empty folder returns null.
                if (cacheFiles != null && cacheFiles.Length > 0)
                {
                    // 一つ見つかれば十分。
                    foreach (FileInfo file in cacheFiles)
                    {
                        try
                        {
                            // Reading LastWriteTime or formatting the log may throw; the catch
                            // keeps such failures from stopping the path being returned.
                            CDtDefines.Logger.LogComment(15, "UseCache:{0} lastWriteTime={1} at {2}", file.FullName, file.LastWriteTime.ToString(), "CDtCategoryFileCacheManager." + CIwLogger.GetMethodName("GetFileCachePath"));
                        }
                        catch (Exception)
                        {
                            // ここでのエラーは本質的な処理に影響しない
                        }

                        // 指定されたファイルのフルパスを返す。
                        return file.FullName;
                    }
                }

                // 指定されたファイルは見つからなかった。
                return null;
            }
            finally
            {
                // The wrapper is disposed before the end-of-function log, so the lock is not held
                // while logging.
                mutex.Dispose();

                CDtDefines.Logger.LogLocalFunctionEnd("CDtCategoryFileCacheManager." + CIwLogger.GetMethodName("GetFileCachePath"));
            }
        }

        /// <summary>
        /// キャッシュファイルをテンポラリにコピーして、そのファイルのフルパスを返す。
        /// </summary>
        /// <param name="i_fileItem">The file item.</param>
        /// <param name="i_targetFilePath">Target file path.</param>
        /// <param name="i_rootItem">ドキュメントベースあるいはデスクトップ.</param>
        /// <param name="i_isForce">True:上書きする/False:上書きしない。</param>
        /// <param name="i_exportFileNameType">The export filename type.</param>
        /// <returns>キャッシュされたファイルのフルパス。</returns>
        internal static string SetFileFromCache(CDtFileItem i_fileItem, string i_targetFilePath, CDtCategory i_rootItem, bool i_isForce, DtExportFileNameType i_exportFileNameType)
        {
            // ファイルのアイテムを生成する。
            CDtFileItemWrapper fileItemWrapper = CDtFileItemWrapper.CreateInstance(i_fileItem, i_rootItem);

            // 該当ファイルのキャッシュを（もし必要ならばそれをダウンロードして）取得する。
            string cacheFilePath = GetFileCache(fileItemWrapper, i_rootItem, i_isForce);

            // GetFileCache has already run and taken and released its own lock on this folder; the
            // export copy below runs under a second, separate acquisition of the same folder's
            // lock.
            CDtMutexWrapper mutex = new CDtMutexWrapper();
            try
            {
                // ファイルキャッシュ操作について排他制御。
                string folderPath = CDtCategoryFileCacheUtility.GetFolderPath(i_rootItem, fileItemWrapper);
                mutex.InitializeMutex(folderPath);
                mutex.WaitOne();

                // By default the file is copied to exactly the caller's target path.
                string newTargetFilePath = i_targetFilePath;
                // For original-document export, the caller's directory is kept but the file name
                // comes from the cache. For example, target C:\out\doc.pdf with cache file
                // ...\x\report.iwe becomes C:\out\report.iwe.
                if (i_exportFileNameType == DtExportFileNameType.DtExportOriginalDocument)
                {
                    // ディレクトリパスを取得する。
                    string directoryPath = System.IO.Path.GetDirectoryName(i_targetFilePath);

                    // キャッシュファイルのパスからファイル名のみを取得する。
                    string fileName = System.IO.Path.GetFileName(cacheFilePath);

                    // ファイル名をキャッシュファイルへのパスに変更する。
                    newTargetFilePath = directoryPath + Path.DirectorySeparatorChar + fileName;
                }

                // すでにファイルが存在している場合 (上書きありの場合はファイルを入れ替える)
                if (!i_isForce && File.Exists(newTargetFilePath))
                {
                    // すでにファイルが存在している
                    throw CDtDuplicatedException.NewInstance("newTargetFilePath is Duplicated.", newTargetFilePath);
                }

                // キャッシュからテンポラリフォルダへコピー。
                CIwFile.Copy(cacheFilePath, newTargetFilePath, i_isForce, true);

                // This line is reached only after the copy. Without the force flag, an existing
                // target throws CDtDuplicatedException before copying, so callers get the possibly
                // renamed path only when the file was written.
                return newTargetFilePath;
            }
            finally
            {
                // The lock is disposed even when the duplicate check throws.
                mutex.Dispose();
            }
        }

        /// <summary>
        /// 既存キャッシュ編集日、サイズチェック
        /// </summary>
        /// <param name="i_abstractRootItemInfo">抽象ルートアイテム</param>
        /// <param name="i_fileItemWrapper">ファイルアイテムラッパー</param>
        /// <returns>
        /// 戻り値格納
        /// </returns>
        public static CDtResultData CheckCacheModifiedAndSize(
            CDtAbstractRootItemInfo i_abstractRootItemInfo,
            CDtFileItemWrapper i_fileItemWrapper)
        {
            // The result is returned as constructed unless a modified cached file is found below.
            CDtResultData result = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtCabinetFileCacheManager." + CIwLogger.GetMethodName("CheckCacheModifiedAndSize"));

                // Root items that are not a CDtCategory become null here, and then every check is
                // skipped.
                CDtCategory category = i_abstractRootItemInfo as CDtCategory;

                // A missing wrapper, missing file item or non-category root all fall through to
                // the unchanged result.
                if (i_fileItemWrapper != null && i_fileItemWrapper.FileItem != null && category != null)
                {
                    // ドキュメントの重複禁止となっているか
                    // 許可されている共有先のドキュメントであるか
                    if (!category.FileDirectReference || category.AcceptLocationSharing)
                    {
                        // キャッシュフォルダのデータを取得する
                        CDtFileCacheData fileCacheData = CDtFileCacheManager.GetFileCacheData(i_fileItemWrapper.IdLocation, category.IsThereforeLibrary, category.Address);

                        // キャッシュフォルダにキャッシュデータが存在するか
                        if (fileCacheData.IsFileCached)
                        {
                            // 日付を比較
                            CDtItem item = category.GetItem(null, null, i_fileItemWrapper.FileItem);
                            // A file the library no longer returns is not reported as modified.
                            // Only a cached file whose date or size differs from the library sets
                            // Abort with ErrorType Error.
                            if (item != null && !fileCacheData.EqualModifiedAndSize(item))
                            {
                                // ファイルが編集されているため、処理ステータスを中断にする
                                result.Result = DtResultType.Abort;
                                // Only this branch marks the result: Abort with ErrorType Error
                                // and a message built from ID MG_FLV_0248 and error-code property
                                // 003.
                                result.ErrorType = DtResultErrorType.Error;
                                result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0248", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("003") });
                            }
                        }
                    }
                }
            }
            finally
            {
                // End logging runs even if GetItem or the cache lookup throws; such an exception
                // is not caught here and reaches the caller.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtCabinetFileCacheManager." + CIwLogger.GetMethodName("CheckCacheModifiedAndSize"));
            }

            // The result is returned to the caller, who decides whether to stop the operation.
            return result;
        }

        #endregion

        #region ファイルキャッシュ管理（書き込み）

        /// <summary>
        /// ファイルキャッシュフォルダにファイルをコピーする。
        /// ファイル管理XMLも更新する。
        /// 原本はIWファイルのみ。
        /// </summary>
        /// <param name="i_category">The cabinet.</param>
        /// <param name="i_sourceFilePath">The source file's path.</param>
        /// <param name="i_uploadFileItem">The upload file item.</param>
        [CLSCompliant(false)]
        public static void CopyUpdateCacheMngFile(IDtRootItemInfo i_category, string i_sourceFilePath, CDtItem i_uploadFileItem)
        {
            /////////////////////////////////////////////////////////////////////////
            /// キャッシュを使用して作業しているファイルの再生成
            /////////////////////////////////////////////////////////////////////////

            //
            // ファイルキャッシュ操作について排他制御。
            //
            CDtMutexWrapper mutex = new CDtMutexWrapper();
            // The catch blocks below log and swallow IO, access, argument and not-supported
            // failures, so callers never see them. This includes the ArgumentNullException thrown
            // just below, because it derives from ArgumentException.
            try
            {
                if (i_uploadFileItem == null)
                {
                    // This exception is caught by the ArgumentException handler of this same
                    // method and only logged.
                    throw new ArgumentNullException("i_uploadFileItem");
                }

                // The folder is keyed on the uploaded item, not on the source file path.
                string folderPath = CDtCategoryFileCacheUtility.GetFolderPath(i_category, i_uploadFileItem);

                // If the folder is null or absent on disk, the method does nothing: no copy and no
                // XML update.
                DirectoryInfo cacheFolder = CDtFileCacheManager.GetFileCacheFolder(folderPath, true);

                //
                // キャッシュフォルダに異なるファイルが存在したら、新しいファイルをコピーします。
                //
                if (cacheFolder != null && cacheFolder.Exists)
                {
                    // The lock is taken only after the folder is known to exist, and before any
                    // copy.
                    mutex.InitializeMutex(folderPath);

                    // ファイルキャッシュ操作中で、かつ通信に必要な時間がかかるため排他制御。
                    mutex.WaitOne();

                    // ※注 アップロードファイルがリモートやネットワークフォルダである想定はなく
                    // ローカルのIWファイルであるため同名ファイルがあった場合の名称はどうあれ上書きする
                    string targetFilePath = cacheFolder.FullName + Path.DirectorySeparatorChar + Path.GetFileName(i_sourceFilePath);
                    // An ordinal, case-insensitive comparison avoids copying a file onto itself
                    // when the source already lives in the cache folder. For example,
                    // C:\Cache\A\f.iwe and c:\cache\a\F.IWE count as equal. The management XML is
                    // still updated in that case.
                    if (!string.Equals(i_sourceFilePath, targetFilePath, StringComparison.OrdinalIgnoreCase))
                    {
                        // Any existing same-named file in the cache is overwritten.
                        CIwFile.Copy(i_sourceFilePath, targetFilePath, true, true);
                    }

                    // ファイル管理XMLも修正して保存。
                    CDtFileCacheManager.WriteFileToManageXml(folderPath, Path.GetFileName(targetFilePath), i_uploadFileItem.LastModified, i_uploadFileItem.FileSize, true);
                }
            }
            catch (IOException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (UnauthorizedAccessException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (ArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (NotSupportedException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                mutex.Dispose();
            }
        }

        /// <summary>
        /// [プレビュー]で表示されてた場合ファイルキャッシュフォルダに異なるファイルが存在したら、新しいファイルをコピーします。
        /// </summary>
        /// <param name="icategory">キャビネット</param>
        /// <param name="i_fileName">ファイル名</param>
        /// <returns>判定結果</returns>
        internal static bool IsPreviewWithCache(CDtCategory icategory, string i_fileName)
        {
            // Only an empty file name or a null category returns false.
            if (string.IsNullOrEmpty(i_fileName) || icategory == null)
            {
                CDtDefines.Logger.LogError("IsNeedCopyUpdateCacheMngFile arg error i_fileName:{0}", i_fileName);
                // The log text names a different method; it is kept as it is for log searches.
                return false;
            }

            // Any non-empty name with a category returns true without inspecting the cache folder.
            return true;
        }

        /// <summary>
        /// キャッシュフォルダの作業ファイルの更新
        /// </summary>
        /// <param name="i_uploadFileItem">アイテム情報</param>
        /// <param name="i_dateTime">日時</param>
        /// <param name="i_category">キャビネット情報</param>
        /// <param name="i_fileItemWrapper">アイテム情報</param>
        internal static void CopyUpdateCacheMngFile(CDtItem i_uploadFileItem, DateTime i_dateTime, CDtCategory i_category, CDtFileItemWrapper i_fileItemWrapper)
        {
            /////////////////////////////////////////////////////////////////////////
            /// キャッシュを使用して作業しているファイルの再生成
            /////////////////////////////////////////////////////////////////////////

            //
            // ファイルキャッシュ操作について排他制御。
            //
            CDtMutexWrapper mutex = new CDtMutexWrapper();
            // This method handles the same exceptions as the upload overload, plus WebException
            // and CIwException raised by the download; all are logged and swallowed.
            try
            {
                if (i_uploadFileItem == null)
                {
                    throw new ArgumentNullException("i_uploadFileItem");
                }

                // The folder path comes from the uploaded item, while the download below uses the
                // separate file item wrapper.
                string folderPath = CDtCategoryFileCacheUtility.GetFolderPath(i_category, i_uploadFileItem);

                DirectoryInfo cacheFolder = CDtFileCacheManager.GetFileCacheFolder(folderPath, true);

                //
                // キャッシュフォルダに異なるファイルが存在したら、新しいファイルをコピーします。
                //
                if (cacheFolder != null && cacheFolder.Exists)
                {
                    // Under the lock, the item is downloaded into the folder with overwrite forced
                    // and its read-only attribute is cleared. The XML records the downloaded
                    // file's original name with the caller's date, rather than the item's
                    // LastModified, and the item's size.
                    mutex.InitializeMutex(folderPath);

                    // ファイルキャッシュ操作中で、かつ通信に必要な時間がかかるため排他制御。
                    mutex.WaitOne();

                    // ダウンロードしてキャッシュへコピー。
                    CDtDownloadInfo dlInfo = CDtCategoryFileCacheUtility.DownloadTemporaryFile(i_category, i_fileItemWrapper, cacheFolder, true);

                    // 読み取り専用属性を解除する。
                    CDtBrowserUtility.RemoveReadonlyAttribute(dlInfo.DownloadFilePath);

                    // ファイル管理XMLも修正して保存。
                    CDtFileCacheManager.WriteFileToManageXml(folderPath, dlInfo.OriginalFileName, i_dateTime, i_uploadFileItem.FileSize, true);
                }
            }
            catch (IOException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (UnauthorizedAccessException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (ArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (NotSupportedException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (WebException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (CIwException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                mutex.Dispose();
            }
        }
        #endregion

        #region プライベートメソッド

        /// <summary>
        /// ファイルキャッシュを取得する。
        /// キャッシュされていない場合は、ダウンロードしてキャッシュする。
        /// </summary>
        /// <param name="i_fileItemWrapper">ファイルアイテム。</param>
        /// <param name="i_folderAddress">キャッシュFolder Address。</param>
        /// <param name="i_cacheFolder">The i_cache folder.</param>
        /// <param name="i_category">The cabinet.</param>
        /// <param name="i_isForce">有無フラグ。</param>
        /// <returns>Cache File Path.</returns>
        private static string getFileCache(CDtFileItemWrapper i_fileItemWrapper, string i_folderAddress, DirectoryInfo i_cacheFolder, CDtCategory i_category, bool i_isForce)
        {
            // ファイルキャッシュ操作について排他制御。
            CDtMutexWrapper mutex = new CDtMutexWrapper();
            // The finally block disposes the lock and logs the function end even when a delete or
            // download throws.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtCategoryFileCacheManager." + CIwLogger.GetMethodName("getFileCache"), "File={0}", i_fileItemWrapper != null ? i_fileItemWrapper.Address : string.Empty);

                // This path keys the mutex; the cache data lookups and XML write below use
                // i_folderAddress from the caller.
                string folderPath = CDtCategoryFileCacheUtility.GetFolderPath(i_category, i_fileItemWrapper);

                // ファイルキャッシュ操作中で、かつ通信に必要な時間がかかるため排他制御。
                mutex.InitializeMutex(folderPath);

                // The lock is held through both the cache check and any network download, so
                // concurrent requests for the same folder wait instead of downloading twice.
                mutex.WaitOne();

                // フォルダ下の既存ファイルをチェック。違うならキャッシュファイル削除。
                FileInfo[] cacheFiles = i_cacheFolder.GetFiles();
                // This becomes true once the folder has been replaced by a fresh unique folder,
                // which changes how the XML is updated after the download.
                bool isNewCacheCreated = false;
                // An empty folder skips straight to the download.
                if (cacheFiles != null && cacheFiles.Length != 0)
                {
                    // Each file is compared with the item. The first one whose recorded date and
                    // size match is returned; mismatching ones are deleted along the way.
                    foreach (FileInfo file in cacheFiles)
                    {
                        // 指定したファイルをダウンロードしたのかどうかをチェック。
                        CDtFileCacheData fileCacheData = CDtFileCacheManager.GetFileCacheData(i_folderAddress, file.Name, i_category.IsThereforeLibrary);

                        // もし、チェックサム結果が違うならば.
                        if (!fileCacheData.EqualModifiedAndSize(i_fileItemWrapper.FileItem))
                        {
                            // ファイルの削除。
                            try
                            {
                                // The delete may finish late, so the loop below polls for the file
                                // to disappear.
                                CIwFile.Delete(file.FullName, true);
                                int retryCount = 0;
                                // The file is polled up to 10 times at 500 ms, about 5 seconds in
                                // all, before giving up.
                                while (File.Exists(file.FullName))
                                {
                                    if (retryCount == 10)
                                    {
                                        // This IOException is caught by the handler just below and
                                        // leads to a new cache folder.
                                        throw new IOException("File delete pending.");
                                    }

                                    System.Threading.Thread.Sleep(500);
                                    retryCount++;
                                }

                                // After a successful delete, the remaining files are still
                                // checked, since a later one may match.
                                continue;
                            }
                            catch (IOException ioException)
                            {
                                CDtDefines.Logger.LogErrorException(ioException);

                                // The old stale file stays where it was, and the download below
                                // goes into the replacement folder.
                                isNewCacheCreated = true;

                                // 諦める。フォルダ自体を新しく生成し直す。この場合は古い方のファイルが残ってしまう。
                                i_cacheFolder = CDtFileCacheManager.CreateUniqueTempFolder(folderPath);
                            }
                            catch (UnauthorizedAccessException ex)
                            {
                                // この場合は、読み取り専用なので例外をあげてしまう
                                CDtDefines.Logger.LogErrorException(ex);
                                // A read-only or access-denied cache file is logged and rethrown
                                // to the caller, and the lock is still disposed in finally.
                                throw;
                            }
                        }
                        else
                        {
                            try
                            {
                                // Logging failures here are swallowed so that a valid cache hit is
                                // still returned.
                                CDtDefines.Logger.LogComment(15, "UseCache:{0} lastWriteTime={1} at {2}", file.FullName, file.LastWriteTime.ToString(), "CDtCategoryFileCacheManager." + CIwLogger.GetMethodName("getFileCache"));
                            }
                            catch (Exception)
                            {
                                // ここでのエラーは本質的な処理に影響しない
                            }

                            // キャッシュファイルのフルパスを返す。
                            return file.FullName;
                        }
                    }
                }

                // ダウンロード開始。
                CDtDownloadInfo dlInfo = CDtCategoryFileCacheUtility.DownloadTemporaryFile(i_category, i_fileItemWrapper, i_cacheFolder, i_isForce);

                // ファイル管理XMLも修正して保存。
                if (!isNewCacheCreated)
                {
                    // In the normal case, the downloaded file's name, date and size are recorded
                    // for i_folderAddress. For example, after one stale file is deleted and
                    // re-downloaded, the XML gets the new file's entry.
                    CDtFileCacheManager.WriteFileToManageXml(i_folderAddress, dlInfo.OriginalFileName, i_fileItemWrapper.FileItem.LastModified, i_fileItemWrapper.FileItem.FileSize, true);
                }
                else
                {
                    // When a replacement folder was created, no entry is written for the new file;
                    // only the current management XML is saved.
                    CDtFileCacheManager.SaveCacheManageXml();
                }

                // The path returned is the download's own path, which may lie in the replacement
                // folder.
                return dlInfo.DownloadFilePath;
            }
            finally
            {
                mutex.Dispose();

                CDtDefines.Logger.LogLocalFunctionEnd("CDtCategoryFileCacheManager." + CIwLogger.GetMethodName("getFileCache"));
            }
        }
        #endregion
    }
}
