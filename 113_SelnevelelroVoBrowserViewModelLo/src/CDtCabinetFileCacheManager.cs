/*
 * Maps items of a cabinet, a working folder or a checkout folder to local files. It finds or
 * downloads per-file cache copies, checks them against the server's timestamp and size, builds the
 * path lists used for drag and drop, and stages temporary copies of files and folder trees,
 * turning .iwe files into PDF on the way. Per-file cache lookups, downloads and copies wait on a
 * CDtMutexWrapper initialized with the item's address or location and dispose it in a finally
 * block. The cache manage XML is written after a download or copy, so later staleness checks
 * compare against the recorded LastModified and FileSize. Path building branches on whether the
 * cabinet reads files by direct reference, and staging reports problems through CDtResultData
 * instead of throwing.
 */
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.ViewModel.Common;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using System.Net;
using System.Text;


namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// CabinetのFileCacheを管理するクラス
    /// </summary>
    public sealed class CDtCabinetFileCacheManager
    {
        /// <summary>
        /// 内部から使われるクラスのため非public
        /// </summary>
        private CDtCabinetFileCacheManager()
        {
        }

        /// <summary>
        /// 指定したファイルのキャッシュファイルを取得する。
        /// </summary>
        /// <param name="i_fileItemWrapper">ファイル</param>
        /// <param name="i_rootItem">ルートアイテム</param>
        /// <param name="i_isForce">強制ダウンロードするか</param>
        /// <returns>キャッシュした場所</returns>
        internal static string GetFileCache(CDtFileItemWrapper i_fileItemWrapper, CDtAbstractRootItemInfo i_rootItem, bool i_isForce)
        {
            // A null wrapper yields null instead of an exception. A null cache folder for the
            // file's parent path also yields null, so callers must treat null as "no cache file
            // available".
            if (i_fileItemWrapper == null)
            {
                return null;
            }

            // The cache folder is looked up from the file's parent folder path with the flag true.
            // That same folder path is handed on to getFileCache, which uses it as the key when it
            // reads and writes the cache manage XML.
            string folderPath = CDtCabinetFileCacheUtility.GetFolderPath(i_fileItemWrapper);
            var folderFileCacheFolder = CDtFileCacheManager.GetFileCacheFolder(folderPath, true);
            if (folderFileCacheFolder == null)
            {
                return null;
            }

            // getFileCache returns an existing cache file whose recorded timestamp and size still
            // match the item, or else downloads a fresh copy. The returned path can therefore
            // point into a newly created unique folder when the old copy could not be deleted.
            return getFileCache(i_fileItemWrapper, folderPath, folderFileCacheFolder, i_rootItem, i_isForce);
        }

        /// <summary>
        /// 指定したファイルのキャッシュが存在するか確認して、キャッシュパスを取得する
        /// </summary>
        /// <param name="i_fileItemWrapper">対象ファイル</param>
        /// <returns>ローカルキャッシュパスを返す。 ファイルが存在しなければNULLを返す</returns>
        public static string GetFileCachePath(CDtAbstractItemWrapper i_fileItemWrapper)
        {
            // Unlike getFileCache, this lookup never downloads and never compares the cached copy
            // with the server's timestamp or size. It only reports whether a file with the item's
            // leaf name is present in the cache folder.
            CDtMutexWrapper mutex = new CDtMutexWrapper();
            try
            {
                i_fileItemWrapper = i_fileItemWrapper ?? CDtBrowserUtility.ValidateArgument<CDtFileItemWrapper>(i_fileItemWrapper, "i_fileItemWrapper");
                CDtDefines.Logger.LogLocalFunctionStart("CDtCabinetFileCacheManager." + CIwLogger.GetMethodName(), "File={0}", i_fileItemWrapper != null ? i_fileItemWrapper.Address : string.Empty);

                string folderPath = CDtCabinetFileCacheUtility.GetFolderPath(i_fileItemWrapper);
                var folderFileCacheFolder = CDtFileCacheManager.GetFileCacheFolder(folderPath, true);

                // The folder is listed only after WaitOne on the mutex initialized with the item's
                // address. The finally block disposes the mutex on every exit path, including the
                // early return for a matching file.
                mutex.InitializeMutex(i_fileItemWrapper.Address);
                mutex.WaitOne();

                // GetFiles lists only the files directly inside the cache folder, not those in
                // subfolders.
                FileInfo[] fileInfoAry = folderFileCacheFolder.GetFiles();
                if (fileInfoAry != null && fileInfoAry.Length != 0)
                {
                    foreach (FileInfo caChefile in fileInfoAry)
                    {
                        // Names are compared ordinally and case-insensitively, so a cached
                        // 'Report.PDF' matches an item named 'report.pdf'. The first match in
                        // GetFiles order wins.
                        if (i_fileItemWrapper.FileLeafName.Equals(caChefile.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            // Reading LastWriteTime or writing the log can throw. The exception is
                            // discarded so that a logging failure never hides a cache hit.
                            try
                            {
                                CDtDefines.Logger.LogComment(
                                    CIwLogger.LogLevel.LEVEL_CAUTION,
                                    "UseCache:{0} lastWriteTime={1} at {2}",
                                    caChefile.FullName,
                                    caChefile.LastWriteTime.ToString(),
                                    "CDtCabinetFileCacheManager." + CIwLogger.GetMethodName());
                            }
                            catch (Exception e)
                            {
                                _ = e;
                            }
                            return caChefile.FullName;
                        }
                    }
                }

                // A folder that is empty, or that has no file of that name, gives null.
                return null;
            }
            finally
            {
                mutex.Dispose();
                CDtDefines.Logger.LogLocalFunctionEnd("CDtCabinetFileCacheManager." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ローカルキャッシュを取得する
        /// </summary>
        /// <param name="i_fileItem">対象ファイル</param>
        /// <param name="i_targetFilePath">ターゲットパス</param>
        /// <param name="i_rootItem">ルートアイテム</param>
        /// <param name="i_isForce">強制ダウンロードするか</param>
        internal static void SetFileFromCache(CDtFileItem i_fileItem, string i_targetFilePath, CDtAbstractRootItemInfo i_rootItem, bool i_isForce)
        {
            // The file is first fetched into the cache, possibly by download, and then copied to
            // the target. The mutex taken inside GetFileCache is released before this one is
            // taken, so the two steps hold it separately.
            CDtFileItemWrapper fileItemWrapper = CDtFileItemWrapper.CreateInstance(i_fileItem, i_rootItem);
            string file = GetFileCache(fileItemWrapper, i_rootItem, i_isForce);
            using (CDtMutexWrapper mutex = new CDtMutexWrapper())
            {
                mutex.InitializeMutex(fileItemWrapper.Address);
                // The third argument of CIwFile.Copy is i_isForce, so the force flag given for the
                // download is applied to the copy as well.
                mutex.WaitOne();
                // 取得した一時ファイル->作業フォルダへ切り出し
                CIwFile.Copy(file, i_targetFilePath, i_isForce, true);
            }
        }

        /// <summary>
        /// ファイルのタイムスタンプとサイズがキャッシュと異なっていないか判定する。
        /// </summary>
        /// <param name="i_abstractRootItemInfo">ルートアイテム</param>
        /// <param name="i_fileItemWrapper">ファイルのラッパー</param>
        /// <returns>結果データ</returns>
        public static CDtResultData CheckCacheModifiedAndSize(CDtAbstractRootItemInfo i_abstractRootItemInfo, CDtFileItemWrapper i_fileItemWrapper)
        {
            // The result is returned as constructed unless every check below passes and the cached
            // copy differs. A null wrapper, a non-cabinet root, a missing cache entry and an item
            // the cabinet does not return all count as not modified.
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtCabinetFileCacheManager." + CIwLogger.GetMethodName(), null, null);

                CDtCabinet cabinet = i_abstractRootItemInfo as CDtCabinet;

                if (i_fileItemWrapper != null && i_fileItemWrapper.FileItem != null && cabinet != null)
                {
                    // Checking is done for cabinets that read through the cache, and for
                    // direct-reference cabinets that accept location sharing. A direct-reference
                    // cabinet without location sharing is skipped.
                    if (!cabinet.FileDirectReference || cabinet.AcceptLocationSharing)
                    {
                        // Cache data is looked up by the file's Location together with the
                        // IsThereforeLibrary flag and the cabinet address. This key differs from
                        // the folder-path and file-name key used in getFileCache.
                        CDtFileCacheData fileCacheData = CDtFileCacheManager.GetFileCacheData(i_fileItemWrapper.FileItem.Location, cabinet.IsThereforeLibrary, cabinet.Address);
                        if (fileCacheData.IsFileCached)
                        {
                            // The item is fetched again from the cabinet, so the comparison uses
                            // its current modification time and size rather than those held by the
                            // wrapper.
                            CDtItem item = cabinet.GetItem(null, null, i_fileItemWrapper.FileItem);
                            if (item != null)
                            {
                                if (!fileCacheData.EqualModifiedAndSize(item))
                                {
                                    // A mismatch sets Error with the message keyed MG_FLV_0248,
                                    // filled with the error-code property read for key 003.
                                    // Nothing is deleted or downloaded here.
                                    resultData.Result = DtResultType.Error;
                                    resultData.ErrorType = DtResultErrorType.Error;
                                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0248", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("003") });
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtCabinetFileCacheManager." + CIwLogger.GetMethodName());
            }

            return resultData;
        }

        /// <summary>
        /// 文字列コレクションの指定位置に含まれる文字列に.iweが含まれているか調べる
        /// </summary>
        /// <param name="i_targetListViewItems">対象のファイル</param>
        /// <param name="i_directoryItem">ターゲットディレクトリのビューアイテム</param>
        /// <returns>文字列コレクションの指定位置に含まれる文字列に.iweが含まれているか</returns>
        public static bool CheckIncludeIwe(IList<IDtViewItemInfo> i_targetListViewItems, CDtTreeItemViewModel i_directoryItem)
        {
            // Null arguments are replaced by what ValidateArgument returns for them. The
            // directory's root node must also be set, otherwise the answer is false.
            if (i_targetListViewItems == null)
            {
                i_targetListViewItems = CDtBrowserUtility.ValidateArgument<IList<IDtViewItemInfo>>(i_targetListViewItems, "i_targetListViewItems");
            }

            if (i_directoryItem == null)
            {
                i_directoryItem = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_directoryItem, "i_directoryItem");
            }

            if (i_directoryItem.LogicalRootNode == null)
            {
                return false;
            }

            // cabinet is null when the root is not a cabinet. In that case the fax-library test
            // never fires, and folder checks receive a null cabinet.
            CDtCabinet cabinet = i_directoryItem.LogicalRootNode.ViewItem as CDtCabinet;

            // Items are scanned in order, and the first .iwe found returns true. A recycle-bin
            // entry ends the scan, so later items are not examined and the result is false unless
            // an earlier item matched.
            foreach (IDtViewItemInfo viewItem in i_targetListViewItems)
            {
                if (viewItem is CDtRecycleBin || viewItem is CDtRecycleBinItem)
                {
                    break;
                }

                // The cabinet does not change between iterations, so a fax-library cabinet stops
                // the scan at the first item and the method returns false for any list.
                if (cabinet != null && cabinet.IsFaxLibrary)
                {
                    break;
                }

                // File items, working-folder items and checkout-folder items are judged by their
                // own leaf name through IsIwe.
                if (viewItem is CDtFileItemWrapper || viewItem is CDtWorkingFolderItem || viewItem is CDtCheckoutFolderItem)
                {
                    if (CDtBrowserCheckUtility.IsIwe(viewItem.FileLeafName))
                    {
                        return true;
                    }
                }

                // Folder entries and cabinet entries are searched by checkIncludeIwe with the root
                // cabinet. For a cabinet entry folderItem is null, and that null is what
                // checkIncludeIwe receives.
                CDtFolderItemWrapper folderItem = viewItem as CDtFolderItemWrapper;
                if (folderItem != null || viewItem is CDtCabinet)
                {
                    if (CDtCabinetFileCacheUtility.checkIncludeIwe(cabinet, folderItem))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// ファイルフォルダのパスのリストを取得する
        /// </summary>
        /// <param name="i_selectedListViewItems">選択リスト</param>
        /// <param name="i_directoryItem">ターゲットフォルダ</param>
        /// <param name="i_isIncludeIwe">IWEを含むかどうか</param>
        /// <returns>ファイルフォルダのパスのリスト</returns>
        public static StringCollection GetFileFolderPath(IList<IDtViewItemInfo> i_selectedListViewItems, CDtTreeItemViewModel i_directoryItem, bool i_isIncludeIwe)
        {
            // Both arguments go through ValidateArgument when null. The returned collection starts
            // empty and stays empty when the root node is of a type not handled below.
            if (i_selectedListViewItems == null)
            {
                i_selectedListViewItems = CDtBrowserUtility.ValidateArgument<IList<IDtViewItemInfo>>(i_selectedListViewItems, "i_selectedListViewItems");
            }

            if (i_directoryItem == null)
            {
                i_directoryItem = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_directoryItem, "i_directoryItem");
            }

            StringCollection pathList = new StringCollection();

            // The kind of root decides how paths are built. Cabinets map items to direct-reference
            // paths or cache paths, working folders use each item's document file path, and
            // checkout folders use the path stored in the file binding.
            if (i_directoryItem.LogicalRootNode != null)
            {
                CDtCabinet cabinet = i_directoryItem.LogicalRootNode.ViewItem as CDtCabinet;

                if (cabinet != null)
                {
                    setPathListInCabinet(cabinet, i_selectedListViewItems, i_isIncludeIwe, pathList);
                }
                else if (i_directoryItem.LogicalRootNode.ViewItem is CDtWorkingFolder)
                {
                    setPathListInWorkingFolder(i_selectedListViewItems, i_isIncludeIwe, pathList);
                }
                else if (i_directoryItem.LogicalRootNode.ViewItem is CDtCheckoutFolder)
                {
                    setPathListInCheckOutFolder(i_selectedListViewItems, i_isIncludeIwe, pathList);
                }
            }
            else
            {
                // ArchiveLibなど
                if (i_selectedListViewItems.Count == 1)
                {
                    // Without a root node, paths are built only for a one-item selection, and
                    // setPathListInCabinet receives a null cabinet. A selected cabinet entry is
                    // resolved through getFolderPath using that entry itself.
                    setPathListInCabinet(null, i_selectedListViewItems, i_isIncludeIwe, pathList);
                }
            }

            return pathList;
        }

        /// <summary>
        /// ドラッグ用のファイルパスを取得する
        /// </summary>
        /// <param name="i_cabinet">Cabinet</param>
        /// <param name="i_parentItemInfo">親アイテム</param>
        /// <param name="i_fileItemWrapper">取得対象ファイル</param>
        /// <param name="i_isIncludeIweAtDrag">ドラッグ時にIWEも含むか</param>
        /// <returns>ドラッグ用のファイルパス</returns>
        internal static string GetFilePath(CDtCabinet i_cabinet, IDtViewItemInfo i_parentItemInfo, CDtFileItemWrapper i_fileItemWrapper, bool i_isIncludeIweAtDrag)
        {
            // A missing cabinet or a missing file gives an empty string rather than null.
            if (i_cabinet == null || i_fileItemWrapper == null)
            {
                return string.Empty;
            }

            // A null parent means the file sits directly under the cabinet root. Otherwise the
            // result is the parent folder's path plus the file's leaf name.
            if (i_parentItemInfo == null)
            {
                // ルート直下のファイル
                string filePath = string.Empty;

                // With direct reference and no .iwe handling, the file is used in place: a
                // non-empty LocalLocation wins, else the cabinet computes the reference path. Such
                // paths are returned without the .iwe to .pdf change.
                if (i_cabinet.FileDirectReference && !i_isIncludeIweAtDrag)
                {
                    if (string.IsNullOrEmpty(i_fileItemWrapper.LocalLocation))
                    {
                        filePath = i_cabinet.GetDirectReferencePath(i_fileItemWrapper.FileItem);
                    }
                    else
                    {
                        filePath = i_fileItemWrapper.LocalLocation;
                    }
                }
                else
                {
                    // Cabinets flagged IsThereforeLibrary use the category cache folder and a
                    // summary leaf name from CDtCabinetPropertyCommon. Other cabinets use the
                    // cabinet cache folder and the file's own leaf name.
                    if (i_cabinet.IsThereforeLibrary)
                    {
                        DirectoryInfo destParentDirectory = CDtFileCacheManager.GetFileCacheFolder(CDtCategoryFileCacheUtility.GetFolderPath(i_cabinet, i_fileItemWrapper), true);

                        string fileLeafName = CDtCabinetPropertyCommon.CreateSummaryFileLeafName(i_cabinet, i_fileItemWrapper);
                        filePath = CDtFileCacheManager.ConvertToDragDropPath(destParentDirectory.FullName, fileLeafName, false, false);
                    }
                    else
                    {
                        filePath =
                            CDtFileCacheManager.ConvertToDragDropPath(
                                CDtFileCacheManager.GetFileCacheFolder(CDtCabinetFileCacheUtility.GetFolderPath(i_fileItemWrapper), true).FullName,
                                i_fileItemWrapper.FileLeafName,
                                false,
                                false);
                    }

                    // Dropped .iwe files are offered as PDF, so only the extension is swapped:
                    // '...\Plan.iwe' becomes '...\Plan.pdf'. The file itself is not converted
                    // here.
                    if (CDtBrowserCheckUtility.IsIwe(filePath))
                    {
                        filePath = Path.ChangeExtension(filePath, ".pdf");
                    }
                }

                return filePath;
            }
            else
            {
                // フォルダ配下のファイル
                string folderPath = string.Empty;
                // A parent that is not a folder wrapper is treated as the cabinet root and
                // resolved by getFolderPath with no folder.
                CDtFolderItemWrapper parentFolder = i_parentItemInfo as CDtFolderItemWrapper;

                if (parentFolder != null)
                {
                    // The parent folder's path follows the same direct-reference rule as root
                    // files. The cached form is built from the cache folder of the parent's own
                    // parent plus the parent's leaf name, with the last flag true.
                    if (i_cabinet.FileDirectReference && !i_isIncludeIweAtDrag)
                    {
                        // 親フォルダのパスを取得する
                        folderPath = i_cabinet.GetDirectReferencePath(parentFolder.FolderItem);
                    }
                    else
                    {
                        // フォルダキャッシュ取得
                        folderPath = CDtFileCacheManager.ConvertToDragDropPath(
                            CDtFileCacheManager.GetFileCacheFolder(CDtCabinetFileCacheUtility.GetParentFolderPath(parentFolder), true).FullName,
                            parentFolder.FileLeafName,
                            false,
                            true);
                    }
                }
                else
                {
                    folderPath = getFolderPath(null, i_cabinet, i_isIncludeIweAtDrag);
                }

                // A separator is added when missing so the leaf name can be appended. For example,
                // 'C:\Cache\Docs' becomes 'C:\Cache\Docs\' and then 'C:\Cache\Docs\a.txt'.
                if (folderPath[folderPath.Length - 1] != Path.DirectorySeparatorChar)
                {
                    folderPath += Path.DirectorySeparatorChar;
                }

                string filePath = folderPath + i_fileItemWrapper.FileLeafName;
                // Unlike in the root branch, the .iwe to .pdf swap here also applies to
                // direct-reference paths.
                if (CDtBrowserCheckUtility.IsIwe(filePath))
                {
                    filePath = Path.ChangeExtension(filePath, ".pdf");
                }

                return filePath;
            }
        }

        /// <summary>
        /// 一時ファイルを配置する
        /// </summary>
        /// <param name="i_fileListViewItemList">配置する一次ファイルのリスト</param>
        /// <param name="i_directoryItem">ターゲットディレクトリのビューアイテム</param>
        /// <param name="i_isIncludeIwe">IWEを含むかどうか</param>
        /// <param name="i_doDownload">ダウンロードするかどうか</param>
        /// <param name="i_isFolderImport">フォルダインポートかどうか</param>
        /// <param name="i_useSummary">サマリを使用するかどうか</param>
        /// <param name="i_logicViewModel">ロジック</param>
        /// <returns>結果データ</returns>
        public static CDtResultData SetTemporaryFile(IList<IDtViewItemInfo> i_fileListViewItemList, CDtTreeItemViewModel i_directoryItem, bool i_isIncludeIwe, bool i_doDownload, bool i_isFolderImport, bool i_useSummary, CDtLogicViewModel i_logicViewModel)
        {
            if (i_directoryItem == null)
            {
                i_directoryItem = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_directoryItem, "i_directoryItem");
            }

            // Staging happens only for a cabinet root with i_doDownload true. Working-folder and
            // checkout-folder roots return None without staging. Any other root, including a
            // cabinet when i_doDownload is false, returns Warning.
            CDtResultData resultData = new CDtResultData(DtResultType.None);
            if (i_directoryItem.LogicalRootNode != null)
            {
                CDtCabinet cabinet = i_directoryItem.LogicalRootNode.ViewItem as CDtCabinet;
                if (cabinet != null && i_doDownload)
                {
                    // キャビネットフォルダ
                    return setTemporaryFileFromLibrary(cabinet, i_fileListViewItemList, i_isIncludeIwe, i_isFolderImport, i_useSummary, i_logicViewModel);
                }
                else if (i_directoryItem.LogicalRootNode.ViewItem is CDtWorkingFolder)
                {
                    // 作業フォルダ  ※ダウンロード時は配置しない
                    return resultData;
                }
                else if (i_directoryItem.LogicalRootNode.ViewItem is CDtCheckoutFolder)
                {
                    // チェックアウトフォルダ   ※ダウンロード時は配置しない
                    return resultData;
                }
                else
                {
                    resultData.Result = DtResultType.Warning;
                    return resultData;
                }
            }
            else
            {
                // ArchiveLibなど
                if (i_doDownload)
                {
                    // Without a root node, a download hands the list to setTemporaryFileFromSite,
                    // which stages only a single cabinet entry. A call that does not download
                    // returns Warning.
                    return setTemporaryFileFromSite(i_fileListViewItemList, i_isFolderImport, i_logicViewModel);
                }

                resultData.Result = DtResultType.Warning;
                return resultData;
            }
        }

        /// <summary>
        /// 対象フォルダの一時ファイルを配置する
        /// </summary>
        /// <param name="i_directoryItem">ターゲットフォルダ</param>
        /// <param name="i_isIncludeIwe">IWEを含むかどうか</param>
        /// <param name="i_isFolderImport">フォルダインポートかどうか</param>
        /// <param name="i_logicViewModel">ロジック</param>
        /// <returns>結果データ</returns>
        public static CDtResultData SetTemporaryFile(CDtTreeItemViewModel i_directoryItem, bool i_isIncludeIwe, bool i_isFolderImport, CDtLogicViewModel i_logicViewModel)
        {
            // Stages the directory itself rather than a selection. Results other than None come
            // from the folder staging in setTemporaryFile and copyDirectory, or from the Warning
            // for a missing root.
            if (i_directoryItem == null)
            {
                i_directoryItem = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_directoryItem, "i_directoryItem");
            }

            CDtResultData resultData = new CDtResultData(DtResultType.None);
            if (i_directoryItem.LogicalRootNode != null)
            {
                CDtCabinet cabinet = i_directoryItem.LogicalRootNode.ViewItem as CDtCabinet;
                if (cabinet != null)
                {
                    // A direct-reference cabinet that can upload, with no .iwe handling, needs no
                    // staged copy and returns None at once. None is also returned untouched when
                    // the directory's view item is neither a folder nor a cabinet, and for any
                    // root that is not a cabinet.
                    if (cabinet.FileDirectReference && !i_isIncludeIwe && cabinet.CanUpload)
                    {
                        return resultData;
                    }
                    else if (i_directoryItem.ViewItem is CDtFolderItemWrapper)
                    {
                        setTemporaryFile(i_directoryItem.ViewItem as CDtFolderItemWrapper, cabinet, i_isFolderImport, i_logicViewModel, ref resultData);
                    }
                    else if (i_directoryItem.ViewItem is CDtCabinet)
                    {
                        setTemporaryFile(null, cabinet, i_isFolderImport, i_logicViewModel, ref resultData);
                    }

                    return resultData;
                }
                else
                {
                    return resultData;
                }
            }
            else
            {
                // なにもしない
                resultData.Result = DtResultType.Warning;
                return resultData;
            }
        }

        /// <summary>
        /// 指定フォルダ内のファイルアイテムラッパーのリストを取得する。
        /// </summary>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_extensionProperties">拡張プロパティ</param>
        /// <returns>ファイルアイテムラッパーのリスト</returns>
        internal static IList<CDtFileItemWrapper> GetFileItemsForCabinet(string i_folderPath, CDtCabinet i_cabinet, IList<CDtItemProperty> i_extensionProperties)
        {
            // The argument checks throw ArgumentNullException for a null folder path, for an empty
            // folder path, and for a null cabinet.
            IList<CDtFileItemWrapper> fileItemWrapperList = new List<CDtFileItemWrapper>();

            if (string.IsNullOrEmpty(i_folderPath))
            {
                throw new ArgumentNullException("i_folderPath");
            }

            if (i_cabinet == null)
            {
                throw new ArgumentNullException("i_cabinet");
            }

            i_folderPath = CDtBrowserPathUtility.RemoveLastSeparator(i_folderPath);
            IList<CDtItem> itemlist = CDtCabinetFileCacheUtility.getItemList(i_folderPath, i_cabinet, i_extensionProperties);
            // Only CDtFileItem entries are kept, each wrapped with the cabinet, in the order
            // returned. Folders and other items are dropped, so a folder without files gives an
            // empty list.
            foreach (CDtItem item in itemlist)
            {
                CDtFileItem file = item as CDtFileItem;

                if (file != null)
                {
                    CDtFileItemWrapper fileItemWrapper = CDtFileItemWrapper.CreateInstance(file, i_cabinet);
                    fileItemWrapperList.Add(fileItemWrapper);
                }
            }

            return fileItemWrapperList;
        }

        /// <summary>
        /// キャッシュファイルをローカルにコピー
        /// </summary>
        /// <param name="i_sourceFilePath">コピー元パス</param>
        /// <param name="i_uploadFileItem">アップロードファイルのアイテム</param>
        [System.CLSCompliant(false)]
        public static void CopyUpdateCacheMngFile(string i_sourceFilePath, CDtItem i_uploadFileItem)
        {
            // The mutex is created before the try so that the finally block can always dispose it.
            CDtMutexWrapper mutex = new CDtMutexWrapper();
            try
            {
                // ArgumentNullException derives from ArgumentException, so a null item is caught
                // by the ArgumentException handler below and only logged. The caller sees no
                // exception.
                if (i_uploadFileItem == null)
                {
                    throw new ArgumentNullException("i_uploadFileItem");
                }

                string folderPath = CDtCabinetFileCacheUtility.GetFolderPath(i_uploadFileItem);
                DirectoryInfo destParentDirectory = CDtFileCacheManager.GetFileCacheFolder(folderPath, true);

                // Nothing is copied or recorded when the cache folder is missing. Otherwise the
                // copy and the XML record are made while holding the mutex initialized with the
                // item's Location.
                if (destParentDirectory != null && destParentDirectory.Exists)
                {
                    mutex.InitializeMutex(i_uploadFileItem.Location);
                    mutex.WaitOne();

                    // The destination is the cache folder plus the leaf name. When the source is
                    // already that file (paths equal, ignoring case), the copy is skipped, but the
                    // manage XML is still updated with the item's LastModified and FileSize so
                    // later staleness checks match.
                    string destFilePath = destParentDirectory.FullName + Path.DirectorySeparatorChar + i_uploadFileItem.FileLeafName;
                    if (!string.Equals(i_sourceFilePath, destFilePath, StringComparison.OrdinalIgnoreCase))
                    {
                        CIwFile.Copy(i_sourceFilePath, destFilePath, true, true);
                    }

                    // 書込み処理
                    CDtFileCacheManager.WriteFileToManageXml(folderPath, i_uploadFileItem.FileLeafName, i_uploadFileItem.LastModified, i_uploadFileItem.FileSize, false);
                }
            }
            catch (IOException e)
            {
                // These four failure types are logged and swallowed; any other exception type
                // propagates to the caller.
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (UnauthorizedAccessException unAccessException)
            {
                CDtDefines.Logger.LogErrorException(unAccessException);
            }
            catch (ArgumentException argumentException)
            {
                CDtDefines.Logger.LogErrorException(argumentException);
            }
            catch (NotSupportedException notSupportException)
            {
                CDtDefines.Logger.LogErrorException(notSupportException);
            }
            finally
            {
                mutex.Dispose();
            }
        }

        /// <summary>
        /// 高速化用_キャッシュがあるか判定
        /// </summary>
        /// <param name="i_cabinet">キャビネットのインスタンス</param>
        /// <param name="i_fileName">ファイル名(拡張子有り/無し)</param>
        /// <returns>処理結果</returns>
        internal static bool IsPreviewWithCache(CDtCabinet i_cabinet, string i_fileName)
        {
            // Decides whether a preview goes through the cache. Cabinets that do not read by
            // direct reference always do. Direct-reference cabinets that accept location sharing
            // do only when IsCreateNetworkLibPreviewFile is on and the extension is in the cache
            // extension list. Other direct-reference cabinets do only for files that IsIwb
            // accepts.
            bool isNeedCopyUpdateCacheMngFile = false;
            // An empty name or a null cabinet is logged and answered with false.
            if (string.IsNullOrEmpty(i_fileName) || i_cabinet == null)
            {
                CDtDefines.Logger.LogError("IsNeedCopyUpdateCacheMngFile arg error i_fileName:{0}", i_fileName);
                return isNeedCopyUpdateCacheMngFile;
            }

            if (i_cabinet.FileDirectReference)
            {
                if (i_cabinet.AcceptLocationSharing)
                {
                    // The extension keeps its leading dot and is lowercased with the invariant
                    // culture before the list lookup, so 'Scan.TIF' is looked up as '.tif'.
                    string extension = getExtension(i_fileName);
                    if (!string.IsNullOrEmpty(extension)
                        && CDtUserSettings.SystemSettingXmlDocument.IsCreateNetworkLibPreviewFile
                        && CDtFileCacheManager.GetCacheExtensionList().Contains(extension.ToLower(CultureInfo.InvariantCulture)))
                    {
                        isNeedCopyUpdateCacheMngFile = true;
                    }
                }
                else if (CDtBrowserCheckUtility.IsIwb(i_fileName))
                {
                    isNeedCopyUpdateCacheMngFile = true;
                }
            }
            else
            {
                isNeedCopyUpdateCacheMngFile = true;
            }

            return isNeedCopyUpdateCacheMngFile;
        }

        private static string getExtension(string i_fileName)
        {
            // FileInfo is tried first. If its constructor rejects the name, Path.GetExtension is
            // tried instead, and if that also throws the empty string is returned, which
            // IsPreviewWithCache treats as no extension.
            string extension = string.Empty;

            try
            {
                extension = new FileInfo(i_fileName).Extension;
            }
            catch (ArgumentException)
            {
                CDtDefines.Logger.LogWarning("not create FileInfo");
                extension = getExtensionFromPath(i_fileName);
            }
            catch (PathTooLongException)
            {
                CDtDefines.Logger.LogWarning("not create FileInfo PathTooLong");
                extension = getExtensionFromPath(i_fileName);
            }
            catch (Exception ex)
            {
                // Any other exception type is logged at error level rather than as a warning, then
                // takes the same fallback.
                CDtDefines.Logger.LogErrorException(ex);
                extension = getExtensionFromPath(i_fileName);
            }

            return extension;
        }
        private static string getExtensionFromPath(string i_fileName)
        {
            // Path.GetExtension can throw ArgumentException for invalid path characters. That
            // exception is logged and the empty string is kept.
            string extension = string.Empty;
            try
            {
                extension = Path.GetExtension(i_fileName);
            }
            catch (ArgumentException ae)
            {
                CDtDefines.Logger.LogErrorException(ae);
            }

            return extension;
        }

        /// <summary>
        /// キャッシュファイルをローカルにコピー
        /// </summary>
        /// <param name="i_uploadFileItem">アップロードファイルのアイテム</param>
        /// <param name="i_dateTime">日付</param>
        /// <param name="i_rootItem">ルートアイテム</param>
        /// <param name="i_fileItemWrapper">更新ファイルアイテムラッパー</param>
        internal static void CopyUpdateCacheMngFile(CDtItem i_uploadFileItem, DateTime i_dateTime, CDtAbstractRootItemInfo i_rootItem, CDtFileItemWrapper i_fileItemWrapper)
        {
            // Follows the same flow as the public overload, with three differences. The cache copy
            // comes from DownloadTemporaryFile with its force flag true, its read-only attribute
            // is removed, and the XML records i_dateTime instead of the item's LastModified.
            CDtMutexWrapper mutex = new CDtMutexWrapper();
            try
            {
                // As in the public overload, the ArgumentNullException for a null item is caught
                // by the ArgumentException handler and only logged.
                if (i_uploadFileItem == null)
                {
                    throw new ArgumentNullException("i_uploadFileItem");
                }

                string folderPath = CDtCabinetFileCacheUtility.GetFolderPath(i_uploadFileItem);
                DirectoryInfo destParentDirectory = CDtFileCacheManager.GetFileCacheFolder(folderPath, true);

                if (destParentDirectory != null && destParentDirectory.Exists)
                {
                    mutex.InitializeMutex(i_uploadFileItem.Location);
                    mutex.WaitOne();

                    // ダウンロードファイルをキャッシュ先に作成
                    CDtBrowserUtility.RemoveReadonlyAttribute(CDtCabinetFileCacheUtility.DownloadTemporaryFile(i_rootItem, i_fileItemWrapper, destParentDirectory, true));

                    // 書込み処理
                    CDtFileCacheManager.WriteFileToManageXml(folderPath, i_uploadFileItem.FileLeafName, i_dateTime, i_uploadFileItem.FileSize, false);
                }
            }
            catch (IOException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (UnauthorizedAccessException unAccessException)
            {
                CDtDefines.Logger.LogErrorException(unAccessException);
            }
            catch (ArgumentException argumentException)
            {
                CDtDefines.Logger.LogErrorException(argumentException);
            }
            catch (NotSupportedException notSupportException)
            {
                CDtDefines.Logger.LogErrorException(notSupportException);
            }
            catch (WebException exception)
            {
                // Download failures that surface as WebException or CIwException are also logged
                // and swallowed. Because the XML write comes after the download, no XML entry is
                // written when the download throws.
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (Selnevel.iW.Common.Exception.CIwException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                mutex.Dispose();
            }
        }

        #region Private Method
        /// <summary>
        /// 指定したファイルのキャッシュ取得
        /// </summary>
        /// <param name="i_fileItemWrapper">ファイルのロジックアイテムラッパー</param>
        /// <param name="i_folderAddress">親フォルダのアドレス </param>
        /// <param name="i_cacheFolder">親フォルダのキャッシュフォルダ</param>
        /// <param name="i_rootItem">ルートアイテム</param>
        /// <param name="i_isForce">強制ダウンロードするか</param>
        /// <returns>ダウンロードしたキャッシュファイルのパス</returns>
        private static string getFileCache(CDtFileItemWrapper i_fileItemWrapper, string i_folderAddress, DirectoryInfo i_cacheFolder, CDtAbstractRootItemInfo i_rootItem, bool i_isForce)
        {
            // The mutex keyed by the file's address is held across the lookup, the delete and the
            // download. The cache file, its deletion and the manage XML update for one address
            // therefore all happen inside one held section.
            CDtMutexWrapper mutex = new CDtMutexWrapper();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtCabinetFileCacheManager." + CIwLogger.GetMethodName(), "File={0}", i_fileItemWrapper != null ? i_fileItemWrapper.Address : string.Empty);
                mutex.InitializeMutex(i_fileItemWrapper.Address);
                mutex.WaitOne();

                // The file list is taken once. A matching file is tested for staleness by
                // comparing the timestamp and size recorded in the manage XML, read by folder
                // address and cached name, with those of the wrapper's file item.
                FileInfo[] fileInfoAry = i_cacheFolder.GetFiles();

                bool isAccessError = false;
                if (fileInfoAry != null && fileInfoAry.Length != 0)
                {
                    foreach (FileInfo caChefile in fileInfoAry)
                    {
                        if (i_fileItemWrapper.FileLeafName.Equals(caChefile.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            CDtFileCacheData fileCacheData = CDtFileCacheManager.GetFileCacheData(i_folderAddress, caChefile.Name, false);

                            // キャッシュ上のタイムスタンプとファイルサイズと取得したファイルのタイムスタンプとファイルサイズが異なるかを判定する。
                            if (!fileCacheData.EqualModifiedAndSize(i_fileItemWrapper.FileItem))
                            {
                                // タイムスタンプかファイルサイズが異なる場合はキャッシュを削除する
                                try
                                {
                                    // A stale copy is deleted so that a fresh one can be
                                    // downloaded under the same name. Breaking out of the loop
                                    // after the deletion skips the cache-hit return and falls
                                    // through to the download.
                                    CIwFile.Delete(caChefile.FullName, true);

                                    // delete pendingに入っているかもしれないので500ms間隔で待つ。
                                    // それでもまだ消えていない場合は例外発生する。
                                    int deleteRetryCount = 0;

                                    // Counts 0 to 9 sleep ten times, about 5 seconds in all. When
                                    // the count reaches 10 and the file still exists, an
                                    // IOException is thrown, and the handler below turns it into
                                    // the unique-folder fallback.
                                    while (File.Exists(caChefile.FullName))
                                    {
                                        if (deleteRetryCount == 10)
                                        {
                                            throw new IOException("File delete pending.");
                                        }

                                        Thread.Sleep(500);
                                        deleteRetryCount++;
                                    }

                                    break;
                                }
                                catch (IOException e)
                                {
                                    // A copy that cannot be deleted is left alone. The download
                                    // goes to a new folder from CreateUniqueTempFolder, and
                                    // isAccessError keeps that file out of the manage XML.
                                    CDtDefines.Logger.LogErrorException(e);

                                    // キャッシュファイルが参照されている場合は異なる名前のキャッシュフォルダを作る
                                    isAccessError = true;
                                    i_cacheFolder = CDtFileCacheManager.CreateUniqueTempFolder(i_folderAddress);

                                    break;
                                }
                                catch (UnauthorizedAccessException unAccessException)
                                {
                                    // 削除権限がない場合は例外をそのまま投げる
                                    CDtDefines.Logger.LogErrorException(unAccessException);
                                    // Missing delete permission is not worked around: the
                                    // exception is rethrown after logging, and the finally block
                                    // still disposes the mutex.
                                    throw;
                                }
                            }

                            // Reached only when the recorded timestamp and size match. A failure
                            // while logging LastWriteTime is discarded so the cached path is still
                            // returned.
                            try
                            {
                                CDtDefines.Logger.LogComment(
                                    CIwLogger.LogLevel.LEVEL_CAUTION,
                                    "UseCache:{0} lastWriteTime={1} at {2}",
                                    caChefile.FullName,
                                    caChefile.LastWriteTime.ToString(),
                                    "CDtCabinetFileCacheManager." + CIwLogger.GetMethodName());
                            }
                            catch (Exception e)
                            {
                                _ = e;
                            }
                            return caChefile.FullName;
                        }
                    }
                }

                // ダウンロードファイルをキャッシュ先に作成
                string filePath = CDtCabinetFileCacheUtility.DownloadTemporaryFile(i_rootItem, i_fileItemWrapper, i_cacheFolder, i_isForce);
                // DownloadTemporaryFile writes into i_cacheFolder, which is the regular cache
                // folder or, after a failed delete, the unique folder. Only the regular case
                // records name, LastModified and FileSize under the folder address; the fallback
                // only saves the XML as it stands.
                if (!isAccessError)
                {
                    // xml情報をファイルに書き出す
                    CDtFileCacheManager.WriteFileToManageXml(i_folderAddress, i_fileItemWrapper.FileLeafName, i_fileItemWrapper.FileItem.LastModified, i_fileItemWrapper.FileItem.FileSize, false);
                }
                else
                {
                    // アクセス競合時は通常のキャッシュファイルではないので、WriteFileToManageXmlによる「xmlの更新」を行えない
                    // そのため、CDtFileCacheManager.SaveCacheManageXml()のみ行う
                    CDtFileCacheManager.SaveCacheManageXml();
                }

                // Also reached when no file matched, including when the folder is empty, so a
                // missing cache entry leads to a download.
                return filePath;
            }
            finally
            {
                mutex.Dispose();
                CDtDefines.Logger.LogLocalFunctionEnd("CDtCabinetFileCacheManager." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Adds paths for the selected items. Files and folders map to direct-reference paths when
        /// the cabinet reads by direct reference, can upload, and .iwe handling is off. Otherwise
        /// they map to drag-and-drop paths in the cache. Items that are not files, folders or
        /// cabinets add nothing.
        /// </summary>
        private static void setPathListInCabinet(CDtCabinet i_cabinet, IList<IDtViewItemInfo> i_selectedListViewItems, bool i_isIncludeIwe, StringCollection o_pathList)
        {
            foreach (IDtViewItemInfo viewItem in i_selectedListViewItems)
            {
                CDtFileItemWrapper fileItem = viewItem as CDtFileItemWrapper;

                if (fileItem != null)
                {
                    // Direct-reference file paths prefer the wrapper's LocalLocation. They are
                    // added without a duplicate check and without the .iwe change.
                    if (i_cabinet.FileDirectReference && !i_isIncludeIwe && i_cabinet.CanUpload)
                    {
                        string filePath = string.Empty;
                        if (string.IsNullOrEmpty(fileItem.LocalLocation))
                        {
                            filePath = i_cabinet.GetDirectReferencePath(fileItem.FileItem);
                        }
                        else
                        {
                            filePath = fileItem.LocalLocation;
                        }

                        o_pathList.Add(filePath);
                    }
                    else
                    {
                        string filePath = string.Empty;
                        // The folder key for the cache path comes from CDtCategoryFileCacheUtility
                        // for IsThereforeLibrary cabinets, and from the cabinet utility otherwise.
                        if (i_cabinet.IsThereforeLibrary)
                        {
                            filePath = CDtCategoryFileCacheUtility.GetFolderPath(i_cabinet, fileItem);
                        }
                        else
                        {
                            filePath = CDtCabinetFileCacheUtility.GetFolderPath(fileItem);
                        }

                        string path = CDtFileCacheManager.ConvertToDragDropPath(
                            CDtFileCacheManager.GetFileCacheFolder(filePath, true).FullName,
                            fileItem.FileLeafName,
                            false,
                            false);

                        // After the swap, two selections can give one path: 'a.iwe' and 'a.pdf' in
                        // the same folder both become '...\a.pdf'. Contains keeps the first and
                        // drops the repeat.
                        if (CDtBrowserCheckUtility.IsIwe(path))
                        {
                            path = Path.ChangeExtension(path, ".pdf");
                        }

                        if (!o_pathList.Contains(path))
                        {
                            o_pathList.Add(path);
                        }
                    }
                }
                else
                {
                    CDtFolderItemWrapper folderItem = viewItem as CDtFolderItemWrapper;

                    if (folderItem != null)
                    {
                        if (i_cabinet.FileDirectReference && !i_isIncludeIwe && i_cabinet.CanUpload)
                        {
                            string folderPath = i_cabinet.GetDirectReferencePath(folderItem.FolderItem);
                            o_pathList.Add(folderPath);
                        }
                        else
                        {
                            DirectoryInfo parentDirectory;

                            // A cached folder path is built from the cache folder of the folder's
                            // parent plus the folder's leaf name, with the last flag true as for
                            // the other folder paths.
                            parentDirectory = CDtFileCacheManager.GetFileCacheFolder(CDtCabinetFileCacheUtility.GetParentFolderPath(folderItem), true);

                            o_pathList.Add(CDtFileCacheManager.ConvertToDragDropPath(
                                parentDirectory.FullName,
                                folderItem.FileLeafName,
                                false,
                                true));
                        }
                    }
                    else
                    {
                        CDtCabinet cabinetItem = viewItem as CDtCabinet;

                        // cabinet&フォルダの場合
                        if (cabinetItem != null)
                        {
                            // A selected cabinet resolves through getFolderPath with no folder,
                            // using the selected cabinet rather than i_cabinet.
                            string path = getFolderPath(null, cabinetItem, i_isIncludeIwe);
                            o_pathList.Add(path);
                        }
                    }
                }
            }
        }
        private static void setPathListInCheckOutFolder(IList<IDtViewItemInfo> i_selectedListViewItems, bool i_isIncludeIwe, StringCollection o_pathList)
        {
            // The loop returns at the first item that is not a checkout folder item. Items after
            // it are not processed, while paths already added stay in the list.
            foreach (IDtViewItemInfo viewItem in i_selectedListViewItems)
            {
                CDtCheckoutFolderItem checkOutFolderItem = viewItem as CDtCheckoutFolderItem;
                if (checkOutFolderItem == null)
                {
                    return;
                }

                // Items without a file binding for their address add nothing. For items with one,
                // the binding's Path is the file passed on to setPathList.
                if (CDtAutoCheckInUtility.ExistFileItemBind(checkOutFolderItem.Address))
                {
                    DtFileItemBind dtFileItemBind = CDtAutoCheckInUtility.FindFileItemBind(checkOutFolderItem.Address);

                    setPathList(i_isIncludeIwe, dtFileItemBind.Path, checkOutFolderItem.FileLeafName, o_pathList);
                }
            }
        }
        private static void setPathListInWorkingFolder(IList<IDtViewItemInfo> i_selectedListViewItems, bool i_isIncludeIwe, StringCollection o_pathList)
        {
            // Items that are not working folder items are skipped; the rest pass their
            // DocumentFilePath to setPathList.
            foreach (IDtViewItemInfo viewItem in i_selectedListViewItems)
            {
                CDtWorkingFolderItem workFolderItem = viewItem as CDtWorkingFolderItem;

                if (workFolderItem != null)
                {
                    string filePath = workFolderItem.DocumentFilePath;
                    setPathList(i_isIncludeIwe, filePath, workFolderItem.FileLeafName, o_pathList);
                }
            }
        }
        private static void setPathList(bool i_isIncludeIwe, string i_filePath,string i_fileLeafName, StringCollection o_pathList)
        {
            // Without .iwe handling the local file path is used as is. With it, the path becomes
            // the drag-and-drop path in the cache folder of the file's directory: for
            // 'C:\Work\a.iwe', the cache folder of 'C:\Work' plus 'a.iwe'.
            if (!i_isIncludeIwe)
            {
                o_pathList.Add(i_filePath);
                return;
            }
            try
            {
                DirectoryInfo parentDirectory = CDtFileCacheManager.GetFileCacheFolder(Path.GetDirectoryName(i_filePath), true);
                o_pathList.Add(CDtFileCacheManager.ConvertToDragDropPath(parentDirectory.FullName, i_fileLeafName, false, false));
            }
            catch (ArgumentException exception)
            {
                // A path that the Path methods reject is logged and left out of the list, while
                // the other items still get their paths.
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (PathTooLongException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
        }

        private static string getFolderPath(CDtFolderItemWrapper i_folderItemWrapper, CDtCabinet i_cabinet, bool i_isIncludeIwe)
        {
            // Gives the path of a folder, or of the cabinet root when the folder is null. A
            // direct-reference cabinet without .iwe handling returns the library or folder path
            // from the utility. Otherwise the cache path is returned, or the empty string when the
            // cabinet is null or no cache folder comes back.
            if (i_cabinet == null)
            {
                return string.Empty;
            }

            if (i_cabinet.FileDirectReference && !i_isIncludeIwe)
            {
                // 直接参照の場合はサーバーから取得
                return CDtCabinetFileCacheUtility.GetLibraryOrFolderPath(i_cabinet, i_folderItemWrapper);
            }

            // フォルダキャッシュ取得
            string parentPath = string.Empty;
            string folderName = string.Empty;
            if (i_folderItemWrapper != null)
            {
                parentPath = CDtCabinetFileCacheUtility.GetParentFolderPath(i_folderItemWrapper);
                folderName = i_folderItemWrapper.FileLeafName;
            }
            else
            {
                // For the cabinet root, the cache folder is looked up for the cabinet address
                // itself, with its last separator removed. The name appended is the folder name
                // taken from that address with '/' as the separator.
                parentPath = CDtBrowserPathUtility.RemoveLastSeparator(i_cabinet.Address);
                folderName = CDtBrowserPathUtility.GetFolderName(i_cabinet.Address, "/");
            }

            DirectoryInfo parentDirectory = CDtFileCacheManager.GetFileCacheFolder(parentPath, true);
            if (parentDirectory == null)
            {
                return string.Empty;
            }

            return CDtFileCacheManager.ConvertToDragDropPath(
                    parentDirectory.FullName,
                    folderName,
                    false,
                    true);
        }

        /// <summary>
        /// TemporaryDirにファイル作成
        /// </summary>
        /// <param name="i_folderItemWrapper">対象フォルダ</param>
        /// <param name="i_cabinet">対象キャビネット</param>
        /// <param name="i_isFolderImport">フォルダインポートかどうか</param>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="io_iweConvertResult">IWE変換結果</param>
        private static void setTemporaryFile(CDtFolderItemWrapper i_folderItemWrapper, CDtCabinet i_cabinet, bool i_isFolderImport, CDtLogicViewModel i_logicViewModel, ref CDtResultData io_iweConvertResult)
        {
            // Rebuilds the staging folder for a folder, or for the cabinet root when the folder is
            // null, then fills it from the direct-reference location or by download. The folder
            // path is formed as in getFolderPath, except that the third ConvertToDragDropPath flag
            // is also true.
            string parentPath = string.Empty;
            string folderName = string.Empty;
            string address = string.Empty;
            if (i_folderItemWrapper != null)
            {
                parentPath = CDtCabinetFileCacheUtility.GetParentFolderPath(i_folderItemWrapper);
                folderName = i_folderItemWrapper.FileLeafName;
                address = i_folderItemWrapper.Address;
            }
            else
            {
                parentPath = CDtBrowserPathUtility.RemoveLastSeparator(i_cabinet.Address);
                folderName = CDtBrowserPathUtility.GetFolderName(i_cabinet.Address, "/");
                address = CDtBrowserPathUtility.RemoveLastSeparator(i_cabinet.Address);
            }

            string folderPath = CDtFileCacheManager.ConvertToDragDropPath(
                CDtFileCacheManager.GetFileCacheFolder(parentPath, true).FullName,
                folderName,
                true,
                true);

            DirectoryInfo directoryInfo = new DirectoryInfo(folderPath);

            try
            {
                // An existing folder is deleted recursively and then created again, so files from
                // an earlier staging do not mix with the new copy. CheckItemName runs on the path
                // between the delete and the create.
                if (directoryInfo.Exists)
                {
                    CDtDefines.Logger.LogComment(
                        CIwLogger.LogLevel.LEVEL_CAUTION,
                        "DeleteDirectory:{0} at {1}",
                        directoryInfo.FullName,
                        "CDtCabinetFileCacheManager." + CIwLogger.GetMethodName());
                    directoryInfo.Delete(true);
                }

                CDtBrowserCheckUtility.CheckItemName(folderPath);

                CDtDefines.Logger.LogComment(
                    CIwLogger.LogLevel.LEVEL_CAUTION,
                    "CreateDirectory:{0} at {1}",
                    directoryInfo.FullName,
                    "CDtCabinetFileCacheManager." + CIwLogger.GetMethodName());
                directoryInfo.Create();
            }
            catch (IOException ioException)
            {
                // IO and access failures while clearing or creating the folder are only logged,
                // and filling the folder is still attempted.
                CDtDefines.Logger.LogErrorException(ioException);
            }
            catch (UnauthorizedAccessException uae)
            {
                CDtDefines.Logger.LogErrorException(uae);
            }

            // Direct-reference cabinets copy the tree from the library path, converting .iwe
            // files. Other cabinets download the folder by address into the same directory.
            if (i_cabinet.FileDirectReference)
            {
                // 直接参照の場合はサーバーから取得
                copyDirectory(CDtCabinetFileCacheUtility.GetLibraryOrFolderPath(i_cabinet, i_folderItemWrapper), folderPath, i_isFolderImport, i_logicViewModel, ref io_iweConvertResult);
            }
            else
            {
                CDtCabinetFileCacheUtility.DownloadTemporaryFolder(address, i_cabinet, directoryInfo, i_isFolderImport, i_logicViewModel);
            }
        }

        private static void copyDirectory(string i_sourceDirName, string i_destDirName, bool i_isFolderImport, CDtLogicViewModel i_logicViewModel, ref CDtResultData io_iweConvertResult)
        {
            // A destination created here takes the attributes of the source directory; a
            // destination that already exists keeps its own.
            if (!Directory.Exists(i_destDirName))
            {
                CDtDefines.Logger.LogComment(
                    CIwLogger.LogLevel.LEVEL_CAUTION,
                    "CreateDirectory:{0} at {1}",
                    i_destDirName,
                    "CDtCabinetFileCacheManager." + CIwLogger.GetMethodName());
                Directory.CreateDirectory(i_destDirName);

                // Directory属性を反映させる
                File.SetAttributes(i_destDirName, File.GetAttributes(i_sourceDirName));
            }

            // The trailing separator lets file and subfolder names be appended by plain
            // concatenation.
            if (i_destDirName[i_destDirName.Length - 1] != Path.DirectorySeparatorChar)
            {
                i_destDirName += Path.DirectorySeparatorChar;
            }

            // These lists are new on every call, so CheckFileNameWithoutExtension sees the names
            // of one directory level only; each recursive call starts with empty lists.
            IList<string> sameNameFileList = new List<string>();
            IList<string> iwePdfFileList = new List<string>();

            // ファイルを処理する
            foreach (string sourceFileName in Directory.GetFiles(i_sourceDirName))
            {
                string baseName = Path.GetFileName(sourceFileName);

                // IWE/PDFファイルテンポラリ処理
                string tempFile = string.Empty;

                // A name clash reported by CheckFileNameWithoutExtension stops this level with
                // Error and the message keyed MG_FLV_0274 with error-code property 001. Files
                // already copied stay in place.
                if (CDtIwePdfManager.CheckFileNameWithoutExtension(baseName, sameNameFileList, iwePdfFileList))
                {
                    io_iweConvertResult.Result = DtResultType.Error;
                    io_iweConvertResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0274", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
                    return;
                }

                if (CDtBrowserCheckUtility.IsIwe(sourceFileName))
                {
                    // Conversion produces a temporary PDF whose path comes back in DetailData, and
                    // its file name replaces the .iwe name at the destination. On failure the
                    // result is passed up, and a PDF of that name left at the destination is
                    // removed.
                    CDtResultData resultData = CDtIwePdfManager.Instance.Convert(sourceFileName);
                    if (CDtIwePdfManager.CheckConvertFailed(resultData))
                    {
                        io_iweConvertResult.SetResultData(resultData);
                        deleteConvertedPdfFile(resultData.DetailData as string, i_destDirName);
                        return;
                    }

                    tempFile = resultData.DetailData as string;
                    baseName = Path.GetFileName(tempFile);
                }

                string destFileName = i_destDirName + baseName;

                // Converted files are copied from the temporary PDF, which is deleted afterwards.
                // Other files are copied straight from the source, with both flags true in either
                // case.
                if (CDtBrowserCheckUtility.IsIwe(sourceFileName))
                {
                    // iweからコンバートしたpdfはCopyを使う
                    CIwFile.Copy(tempFile, destFileName, true, true);
                }
                else
                {
                    CIwFile.Copy(sourceFileName, destFileName, true, true);
                }

                // IWE/PDFファイルテンポラリ処理
                if (CDtBrowserCheckUtility.IsIwe(sourceFileName))
                {
                    CDtIwePdfManager.DeleteTempFile(tempFile);
                }
            }

            // Subfolders are copied only when this is not a folder import; an import places only
            // the files at the top level. A failed conversion in any subfolder ends the walk.
            if (!i_isFolderImport)
            {
                // 階層構造を再帰的な処理で配置
                foreach (string sourceSubDirName in Directory.GetDirectories(i_sourceDirName))
                {
                    copyDirectory(sourceSubDirName, i_destDirName + Path.GetFileName(sourceSubDirName), i_isFolderImport, i_logicViewModel, ref io_iweConvertResult);
                    if (CDtIwePdfManager.CheckConvertFailed(io_iweConvertResult))
                    {
                        // コンバート失敗時は配置処理を中止
                        return;
                    }
                }
            }
        }

        private static CDtResultData setTemporaryFileFromLibrary(CDtCabinet i_cabinet, IList<IDtViewItemInfo> i_fileListViewItemList, bool i_isIncludeIwe, bool i_isFolderImport, bool i_useSummary, CDtLogicViewModel i_logicViewModel)
        {
            // Stages each selected item in order and stops at the first one whose result is no
            // longer None. Direct-reference cabinets that can upload, without .iwe handling, need
            // no staging and return None at once.
            CDtResultData resultData = new CDtResultData(DtResultType.None);

            if (i_cabinet.FileDirectReference && !i_isIncludeIwe && i_cabinet.CanUpload)
            {
                // なにもしない
                return resultData;
            }

            // Unlike in copyDirectory, these lists span the whole selection, so name clashes are
            // caught across all selected files. A clash returns Error with MG_FLV_0274 and
            // error-code property 002 before that file is staged.
            IList<string> sameNameFileList = new List<string>();
            IList<string> iwePdfFileList = new List<string>();

            foreach (IDtViewItemInfo viewItem in i_fileListViewItemList)
            {
                CDtFileItemWrapper fileItem = viewItem as CDtFileItemWrapper;
                CDtFolderItemWrapper folderItem = viewItem as CDtFolderItemWrapper;

                if (fileItem != null)
                {
                    if (CDtIwePdfManager.CheckFileNameWithoutExtension(fileItem.FileLeafName, sameNameFileList, iwePdfFileList))
                    {
                        resultData.Result = DtResultType.Error;
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0274", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("002") });
                        return resultData;
                    }

                    setTemporaryFileFromCache(i_cabinet, fileItem, i_useSummary, ref resultData);

                    if (CDtIwePdfManager.CheckConvertFailed(resultData))
                    {
                        // IWE / PDF処理失敗の場合は処理中断
                        return resultData;
                    }
                }
                else if (folderItem != null)
                {
                    setTemporaryFile(folderItem, i_cabinet, i_isFolderImport, i_logicViewModel, ref resultData);
                }
                else if (viewItem is CDtCabinet)
                {
                    // A selected cabinet entry is staged from i_cabinet, the root cabinet, with no
                    // folder.
                    setTemporaryFile(null, i_cabinet, i_isFolderImport, i_logicViewModel, ref resultData);
                }

                // Folder staging can set a result that is not a conversion failure, so any result
                // other than None ends the loop here.
                if (!DtResultType.None.Equals(resultData.Result))
                {
                    return resultData;
                }
            }

            return resultData;
        }

        private static void setTemporaryFileFromCache(CDtCabinet i_cabinet, CDtFileItemWrapper i_fileItemWrapper, bool i_useSummary, ref CDtResultData io_iweConvertResult)
        {
            // Copies one file into its drag-and-drop folder inside the cache. The source is the
            // direct-reference file for cabinets that read by direct reference and can upload;
            // otherwise it is the cache copy returned by the cabinet. In both cases the cache
            // folder is looked up with the flag false.
            string readFilePath = null;
            string folderPath = null;

            if (i_cabinet.FileDirectReference && i_cabinet.CanUpload)
            {
                // 直接参照の場合は、参照パスから取得
                readFilePath = i_cabinet.GetDirectReferencePath(i_fileItemWrapper.FileItem);
                folderPath = CDtFileCacheManager.GetFileCacheFolder(CDtCabinetFileCacheUtility.GetFolderPath(i_fileItemWrapper), false).FullName;
            }
            else
            {
                string folderAddress = string.Empty;

                if (i_cabinet.IsThereforeLibrary)
                {
                    folderAddress = CDtCategoryFileCacheUtility.GetFolderPath(i_cabinet, i_fileItemWrapper);
                }
                else
                {
                    folderAddress = CDtCabinetFileCacheUtility.GetFolderPath(i_fileItemWrapper);
                }

                folderPath = CDtFileCacheManager.GetFileCacheFolder(folderAddress, false).FullName;

                CDtFileItemWrapper fileItemWrapper = i_fileItemWrapper;

                try
                {
                    // 通し番号Convertなどで、キャッシュと取得ファイルLastModifiedがずれているため、
                    // 再取得して、最新の情報からキャッシュパスを取得する
                    CDtFileItem itemLatest = i_cabinet.GetItem(null, null, i_fileItemWrapper.Item) as CDtFileItem;
                    if (itemLatest != null)
                    {
                        fileItemWrapper = CDtFileItemWrapper.CreateInstance(itemLatest, i_cabinet);
                    }
                }
                catch (Exception e)
                {
                    // If the refetch throws, the error is logged and the wrapper passed in is
                    // used, so the copy still proceeds, possibly with older details.
                    CDtDefines.Logger.LogErrorException(e);
                }

                // GetFileCache on the cabinet is called with false, and the path it returns is the
                // source of the copy below.
                readFilePath = i_cabinet.GetFileCache(fileItemWrapper, false);
            }

            // キャッシュファイルの複製ファイル名
            string tempFile = CDtFileCacheManager.ConvertToDragDropPath(folderPath, Path.GetFileName(readFilePath), true, false);
            // The target keeps the source file's name inside the drag-and-drop form of the cache
            // folder path. Its parent directory is created when missing, so the copy does not
            // depend on it existing.
            string parentFolderPath = Path.GetDirectoryName(tempFile);
            if (!Directory.Exists(parentFolderPath))
            {
                CDtDefines.Logger.LogComment(
                    CIwLogger.LogLevel.LEVEL_CAUTION,
                    "CreateDirectory:{0} at {1}",
                    parentFolderPath,
                    "CDtCabinetFileCacheManager." + CIwLogger.GetMethodName());
                Directory.CreateDirectory(parentFolderPath);
            }

            CDtMutexWrapper mutex = new CDtMutexWrapper();
            string needDelPath = string.Empty;

            try
            {
                // The mutex is initialized with the address of the wrapper passed in, not the
                // refetched one, and is held during conversion and copy.
                mutex.InitializeMutex(i_fileItemWrapper.Address);
                mutex.WaitOne();

                // For an .iwe source, readFilePath becomes the temporary PDF, and the target name
                // becomes that PDF's name in the same folder. needDelPath keeps the .iwe path only
                // so the finally block knows a temporary PDF exists.
                if (CDtBrowserCheckUtility.IsIwe(readFilePath))
                {
                    CDtResultData resultData = CDtIwePdfManager.Instance.Convert(readFilePath);
                    // On a failed conversion the result is handed up and a PDF of that name in the
                    // target folder is removed. needDelPath is still empty at this point, so the
                    // finally block deletes nothing.
                    if (CDtIwePdfManager.CheckConvertFailed(resultData))
                    {
                        io_iweConvertResult.SetResultData(resultData);
                        deleteConvertedPdfFile(resultData.DetailData as string, Path.GetDirectoryName(tempFile));
                        return;
                    }

                    needDelPath = readFilePath;
                    readFilePath = resultData.DetailData as string;
                    tempFile = Path.GetDirectoryName(tempFile) + Path.DirectorySeparatorChar + Path.GetFileName(readFilePath);
                }

                // IsThereforeLibrary cabinets get their target name from
                // CDtCategoryFileCacheUtility, which receives i_useSummary.
                if (i_cabinet.IsThereforeLibrary)
                {
                    tempFile = CDtCategoryFileCacheUtility.ConvertToDragDropPath(i_cabinet, i_fileItemWrapper, readFilePath, tempFile, i_useSummary);
                }

                CIwFile.Copy(readFilePath, tempFile, true, true);
            }
            finally
            {
                // After the mutex is disposed, the temporary PDF is deleted when a conversion ran;
                // the copy at the target stays.
                mutex.Dispose();

                if (CDtBrowserCheckUtility.IsIwe(needDelPath))
                {
                    // IWE/PDFファイルテンポラリ処理
                    CDtIwePdfManager.DeleteTempFile(readFilePath);
                }
            }
        }

        private static CDtResultData setTemporaryFileFromSite(IList<IDtViewItemInfo> i_fileListViewItemList, bool i_isFolderImport, CDtLogicViewModel i_logicViewModel)
        {
            CDtResultData resultData = new CDtResultData(DtResultType.None);

            // Only a one-item list whose item is a cabinet is staged, as that cabinet's root
            // folder; every other list returns None.
            if (i_fileListViewItemList.Count == 1)
            {
                CDtCabinet cabinet = i_fileListViewItemList[0] as CDtCabinet;

                if (cabinet != null)
                {
                    setTemporaryFile(null, cabinet, i_isFolderImport, i_logicViewModel, ref resultData);

                    return resultData;
                }
            }

            return resultData;
        }

        private static void deleteConvertedPdfFile(string i_pdfFile, string i_destDir)
        {
            try
            {
                // Cleans up after a failed conversion. It acts only for a non-empty PDF path and a
                // destination under the DragDrop folder of the local temporary path, compared
                // ignoring case. The PDF's file name is appended after ConcatSeparator with a
                // backslash.
                if (string.IsNullOrEmpty(i_pdfFile))
                {
                    return;
                }

                string dragDropTempBasePath = CDtBrowserDataFileConstants.LOCAL_TEMPORARY_FOLDER_PATH + "DragDrop";
                if (!i_destDir.StartsWith(dragDropTempBasePath, StringComparison.OrdinalIgnoreCase))
                {
                    // DragDrop用の一時フォルダ以外のパスは削除処理をスキップする
                    return;
                }

                // 配置先に残った変換後のPDFファイルを削除する。
                string pdfName = Path.GetFileName(i_pdfFile);
                string fullName = CDtBrowserPathUtility.ConcatSeparator(i_destDir, "\\") + pdfName;
                if (File.Exists(fullName))
                {
                    CDtDefines.Logger.LogComment(
                        CIwLogger.LogLevel.LEVEL_CAUTION,
                        "DeleteFile:{0} at {1}",
                        fullName,
                        "CDtCabinetFileCacheManager." + CIwLogger.GetMethodName());
                    File.Delete(fullName);
                }
            }
            catch (Exception ex)
            {
                // Every exception is logged and swallowed, so cleanup never replaces the
                // conversion failure already stored in the result.
                CDtDefines.Logger.LogErrorException(ex);
                // 例外は捕捉、ログ出力のみ
            }
        }
        #endregion
    }
}
