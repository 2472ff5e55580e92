/*
 * Manages the local file cache behind cabinet items. It derives parent paths and file names from
 * "/"-separated addresses, deletes cached files or cache folders, and downloads a folder tree or a
 * single file into a temporary cache folder. RemoveCacheFileFolder dispatches by item type: files
 * go to RemoveFileCache, which handles at most one matching cached file under a mutex, and folders
 * go to the cache manager. DownloadTemporaryFolder pages through items with getItemList, recreates
 * subfolders on disk, recurses into them and hands files to DownloadTemporaryFile. The removal
 * methods log and swallow exceptions; the download methods let them propagate.
 */
using System;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnevel.iW.Common.Exception;
using System.IO;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
  public static class CDtCabinetFileCacheUtility
  {
    /// <summary>
    /// Level passed to every LogComment call in this class.
    /// </summary>
    private const uint COMMENT_LOG_LEVEL = 15u;

    /// <summary>
    ///　指定アイテムの親フォルダ取得処理
    /// </summary>
    /// <param name="i_itemWrapper">引数のラッパークラス</param>
    /// <returns>実在パスのURI</returns>
    public static string GetFolderPath(CDtAbstractItemWrapper i_itemWrapper)
    {
      // A null wrapper is passed to ValidateArgument, and its return value is used from then on.
      if (i_itemWrapper == null)
      {
        i_itemWrapper = CDtBrowserUtility.ValidateArgument<CDtAbstractItemWrapper>(i_itemWrapper, "i_itemWrapper");
      }

      // Items flagged IsThereforeItem return IdLocation unchanged; all others drop the last
      // segment of Address.
      if (i_itemWrapper.IsThereforeItem)
      {
        return i_itemWrapper.IdLocation;
      }

      string targetLocation = i_itemWrapper.Address;
      int lastIndex = targetLocation.LastIndexOf(@"/", StringComparison.OrdinalIgnoreCase);
      return targetLocation.Remove( lastIndex);
    }

    /// <summary>
    /// CDtFileItemクラスのUri情報からフォルダ情報を返却する
    /// </summary>
    /// <param name="i_fileItem">CDtFileItemクラスのインスタンスオブジェクト</param>
    /// <returns>フォルダパス</returns>
    /// <remarks>GetFolderListで親フォルダのFolderUriを取得するために実装</remarks>
    internal static string GetFolderPath(CDtItem i_fileItem)
    {
      string uri = i_fileItem.Location;
      int lastIndex = uri.LastIndexOf(@"/", StringComparison.OrdinalIgnoreCase);
      return uri.Remove( lastIndex);
    }

    /// <summary>
    /// 指定フォルダの1階層上のフォルダ取得処理
    /// </summary>
    /// <param name="i_folderItemWrapper">指定フォルダのラッパークラス</param>
    /// <returns>1階層上のフォルダパス</returns>
    internal static string GetParentFolderPath(CDtFolderItemWrapper i_folderItemWrapper)
    {
      var targetFolderLocation = i_folderItemWrapper.Address;
      var lastIndex = targetFolderLocation.LastIndexOf(@"/", StringComparison.OrdinalIgnoreCase);

      return targetFolderLocation.Remove(lastIndex);
    }

    /// <summary>
    /// パスの取得
    /// </summary>
    /// <param name="i_cabinet">キャビネット</param>
    /// <param name="i_targetFolderWrapper">指定フォルダのラッパークラス</param>
    /// <returns>パス</returns>
    /// <remarks>常に即時参照ダウンロードを有効にするために実装</remarks>
    internal static string GetLibraryOrFolderPath(
      CDtCabinet i_cabinet, CDtFolderItemWrapper i_targetFolderWrapper)
    {
      if (i_targetFolderWrapper != null)
      {
        string retVal = i_cabinet.GetDirectReferencePath(
          i_targetFolderWrapper.FolderItem);
        return retVal;
      }

      // i_targetFolderWrapperがnull(トップフォルダ)の場合
      string result = i_cabinet.GetDirectReferencePath(
        CDtCommonDataUtility.CreateItem(i_cabinet.Address));

      // On Windows, Path.GetFullPath turns "/" into backslashes, e.g. "C:/lib/top" becomes
      // "C:\lib\top"; a relative result is resolved against the current directory.
      if (result.Contains(@"/"))
      {
        return Path.GetFullPath(result);
      }

      return result;
    }

    /// <summary>
    /// 保持ファイルのクリアメソッド
    /// </summary>
    /// <param name="i_fileItemWrapper">消すファイルの情報</param>
    /// <param name="i_removeFileToManageXml">xml管理ファイルから消去するか否か</param>
    /// <remarks>Downloadで特定ファイル名の保持ファイルに対して消去できる必要がある際に作成
    /// 関係ないファイル名を触らないように作成
    /// xml管理ファイルから消去するのは、改変を行う時</remarks>
    public static void RemoveFileCache(CDtAbstractItemWrapper i_fileItemWrapper,
                 bool i_removeFileToManageXml)
    {
      if (i_fileItemWrapper == null)
      {
        return;
      }

      // Created before the try so the finally always disposes it, including on the early return
      // when no cache folder exists.
      var mutexWrapper = new CDtMutexWrapper();
      try
      {
        string folderPath = GetFolderPath(i_fileItemWrapper);
        string fileName = GetFileName(i_fileItemWrapper);

        // 保持領域のフォルダ格納先
        DirectoryInfo cacheFolderInfo
          = CDtFileCacheManager.GetFileCacheFolder(folderPath, false);
        if (cacheFolderInfo == null)
        {
          return;
        }

        // The mutex is initialized with the item's Address and waited on after the folder lookup,
        // so only the listing and deletion run while it is held.
        mutexWrapper.InitializeMutex(i_fileItemWrapper.Address);
        mutexWrapper.WaitOne();

        // 保持領域内のファイルを参照するための配列を取得し削除処理
        FileInfo[] files = cacheFolderInfo.GetFiles();

        if (files != null && files.Length != 0)
        {
          foreach (FileInfo fileInfo in files)
          {
            // Names are compared case-insensitively with the name from GetFileName, and every
            // branch below ends with break, so only the first matching file is handled.
            if (fileName.Equals(fileInfo.Name, StringComparison.OrdinalIgnoreCase))
            {
              // When CheckLockFile returns false, the file is logged as a lock file and the loop
              // stops without deleting anything.
              if (!CDtAutoCheckInUtility.CheckLockFile(fileInfo.FullName))
              {
                //通常ロックファイルである場合
                CDtDefines.Logger.LogComment(COMMENT_LOG_LEVEL,
                  "Exists LockFile:{0} at {1}",
                  fileInfo.FullName,
                  "CDtCabinetFileCacheUtility." + CIwLogger.GetMethodName());
                break;
              }
              else
              {
                CIwFile.Delete(fileInfo.FullName, true);
                // The XML entry is removed only after the delete call returns; if that call
                // throws, the catch logs it and the entry stays.
                if (i_removeFileToManageXml)
                {
                  // xmlファイルからファイル情報を除外する処理を行う
                  CDtFileCacheManager.RemoveFileToManageXml(
                    folderPath, fileName);
                  break;
                }
                else
                {
                  break;
                }
              }
            }
          }
        }
      }
      catch (Exception exception)
      {
        // Every failure, including one from the mutex wait, is logged and swallowed, so the caller
        // gets no sign that nothing was deleted.
        CDtDefines.Logger.LogErrorException( exception);
      }
      finally
      {
        mutexWrapper.Dispose();
      }
    }

    /// <summary>
    /// アイテムのファイルキャッシュとキャッシュフォルダを
    /// 削除する
    /// </summary>
    /// <param name="i_removeItemWrapperList">削除するアイテムリスト</param>
    /// <remarks>フォルダ、テンポラリフォルダに対してのキャッシュ削除が実装されるまでの、一時的な共通メソッド
    /// Delete処理に伴いフォルダを作らないように対応を省略する</remarks>
    [CLSCompliant(false)]
    public static void RemoveCacheFileFolder(IList<IDtViewItemInfo> i_removeItemWrapperList)
    {
      if (i_removeItemWrapperList == null || i_removeItemWrapperList.Count == 0)
      {
        return;
      }

      // それぞれのアイテム種別ごとにキャッシュフォルダの削除処理を行う
      foreach (IDtViewItemInfo itemWrapper in i_removeItemWrapperList)
      {
        // Only file and folder wrappers are handled; any other IDtViewItemInfo is skipped.
        CDtFileItemWrapper fileItemWrapper = itemWrapper as CDtFileItemWrapper;
        if (fileItemWrapper != null)
        {
          RemoveCacheFileFolder(fileItemWrapper.Item);
        }

        CDtFolderItemWrapper folderItemWrapper = itemWrapper as CDtFolderItemWrapper;
        if (folderItemWrapper != null)
        {
          RemoveCacheFileFolder(folderItemWrapper.Item);
        }
      }
    }

    /// <summary>
    /// アイテムのファイルキャッシュとキャッシュフォルダを
    /// 削除する
    /// </summary>
    /// <param name="i_item">削除するアイテム</param>
    /// <remarks>フォルダ、テンポラリフォルダに対してのキャッシュ削除処理を行わないメソッド</remarks>
    [CLSCompliant(false)]
    public static void RemoveCacheFileFolder(CDtItem i_item)
    {
      try
      {
        if (i_item == null)
        {
          return;
        }

        // A FILE item that is not already a CDtFileItem is rebuilt from its Location, and
        // RemoveFileCache is told to drop the XML entry as well.
        if (i_item.FileType.Equals(DtItemType.FILE))
        {
          // ファイルアイテムの場合
          // 対象クラスへキャストを行う
          CDtFileItem fileItem = i_item as CDtFileItem;
          if (fileItem == null)
          {
            fileItem = CDtCommonDataUtility.CreateFileItem(i_item.Location);
          }

          // 削除対象データの作成
          RemoveFileCache(CDtFileItemWrapper.CreateInstance(fileItem), true);
        }

        // A folder clears its own cache folder first, then each cache subfolder the manager lists
        // for that location.
        if (i_item.FileType.Equals(DtItemType.FOLDER))
        {
          // 親フォルダ情報の削除処理
          CDtFileCacheManager.ClearCacheFolder(i_item.Location);

          // サブフォルダ情報が存在する場合は、子となるサブフォルダも削除するための処理を行う
          IList<string> cacheSubFolderList = CDtFileCacheManager.GetCacheSubFolderList(i_item.Location);
          if (cacheSubFolderList != null && cacheSubFolderList.Count > 0)
          {
            foreach (string subFolderPath in cacheSubFolderList)
            {
              CDtFileCacheManager.ClearCacheFolder(subFolderPath);
            }
          }
        }
      }
      catch (Exception exception)
      {
        // Errors are logged and not rethrown, so one failing item in the list overload does not
        // stop the rest.
        CDtDefines.Logger.LogErrorException( exception);
      }
    }

    /// <summary>
    ///<para>使用するファイル名の取得</para>
    ///取得方法：File.FileLeafを採用する
    ///しない場合：Address(Uri部)から取得を行う
    /// </summary>
    /// <param name="i_itemWrapper">ラッパークラス</param>
    /// <returns>ファイル名</returns>
    public static string GetFileName(CDtAbstractViewItemInfo i_itemWrapper)
    {
      if (i_itemWrapper == null)
      {
        i_itemWrapper = CDtBrowserUtility.ValidateArgument<CDtAbstractItemWrapper>(i_itemWrapper, "i_itemWrapper");
      }

      // FileLeafName takes precedence; Address is used only when FileLeafName is null or empty.
      string fileLeafName = i_itemWrapper.FileLeafName;
      if (string.IsNullOrEmpty(fileLeafName))
      {
        // Any exception here is ignored, and fileLeafName keeps its empty value for the check
        // below.
        try
        {
          string uri =
            CDtBrowserPathUtility.RemoveLastSeparator(i_itemWrapper.Address);

          int index = uri.LastIndexOf(@"/", StringComparison.OrdinalIgnoreCase);
          fileLeafName = uri.Substring(index + 1);
        }
        catch (Exception)
        {
          // エラーが発生しても処理を継続する
        }
      }

      if (string.IsNullOrEmpty(fileLeafName))
      {
        // Callers always get a non-null string, which is empty when no name was found.
        return string.Empty;
      }

      return fileLeafName;
    }

    /// <summary>
    /// 参照先にIWEファイルが存在するか判定
    /// </summary>
    /// <returns>存在すればTrue(それ以外はFalse)</returns>
    internal static bool checkIncludeIwe(CDtCabinet i_cabinet, CDtFolderItemWrapper i_targetFolderWrapper)
    {
      // Because of short-circuiting, the direct reference path is built and scanned only for a
      // non-null cabinet with FileDirectReference set.
      if (i_cabinet != null && i_cabinet.FileDirectReference
          && CDtIwePdfManager.IsIncludeIwe(
          GetLibraryOrFolderPath(i_cabinet, i_targetFolderWrapper)))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// フィルダまるごとテンポラリにダウンロード
    /// </summary>
    internal static void DownloadTemporaryFolder(
      string i_downloadTargetLocation,
      CDtCabinet i_cabinet,
      DirectoryInfo i_cacheFolder,
      bool i_isFolderImport,
      CDtLogicViewModel i_logicViewModel)
    {
      // The full item list, across all pages and with no extension properties, is fetched before
      // the first download starts.
      foreach (CDtItem itemInfo in getItemList(i_downloadTargetLocation, i_cabinet, null))
      {
        // フォルダの場合は再帰させる
        CDtFolderItem folderItem = itemInfo as CDtFolderItem;
        // When i_isFolderImport is set, folders fall to the else branch, fail the CDtFileItem cast
        // and are skipped, so only the files at this level are downloaded.
        if (folderItem != null && !i_isFolderImport)
        {
          string subFolderFullPath = i_cacheFolder.FullName + Path.DirectorySeparatorChar
                                                            + folderItem.FileLeafName;
          // The subfolder is named after the folder's leaf name. It is created only if missing,
          // after CheckItemName checks the full path.
          if (!Directory.Exists(subFolderFullPath))
          {
            CDtBrowserCheckUtility.CheckItemName(subFolderFullPath);
            CDtDefines.Logger.LogComment(COMMENT_LOG_LEVEL,
                                        "CreateDirectory:{0} at {1}",
                                        subFolderFullPath,
                                        "CDtCabinetFileCacheUtility." + CIwLogger.GetMethodName());
            Directory.CreateDirectory(subFolderFullPath);
          }

          // A Location ending in a separator is not recursed into, although its local directory
          // was already created above.
          if (CDtBrowserPathUtility.EndsWithSeparator(folderItem.Location))
          {
            // Issue fix No.7495：スペース+ フォルダ作成時、フォルダが表示されない
            CDtDefines.Logger.LogComment(COMMENT_LOG_LEVEL, "FolderName is space only.");
            continue;
          }

          DownloadTemporaryFolder(
            folderItem.Location,
            i_cabinet,
            new DirectoryInfo(subFolderFullPath),
            i_isFolderImport,
            i_logicViewModel);
        }
        else
        {
          CDtFileItem fileItem = itemInfo as CDtFileItem;
          if (fileItem != null)
          {
            var fileItemWrapper = CDtFileItemWrapper.CreateInstance(fileItem, i_cabinet);
            // Files are downloaded without forcing, into the cache folder for the current level.
            DownloadTemporaryFile(i_cabinet, fileItemWrapper, i_cacheFolder, false);
          }
        }
      }
    }

    /// <summary>
    /// 1ファイルをテンポラリダウンロードし、パスを返却
    /// </summary>
    /// <param name="i_rootItem">ルートアイテム</param>
    /// <param name="i_fileItemWrapper">アイテム</param>
    /// <param name="i_cacheFolder">キャッシュフォルダ情報</param>
    /// <param name="i_isForce">強制ダウンロードフラグ</param>
    /// <returns>ダウンロード先のパス</returns>
    internal static string DownloadTemporaryFile(
      CDtAbstractRootItemInfo i_rootItem,
      CDtFileItemWrapper i_fileItemWrapper,
      DirectoryInfo i_cacheFolder,
      bool i_isForce)
    {
      string funcName
        = "CDtCabinetFileCacheUtility." + CIwLogger.GetMethodName();
      try
      {
        // The start is logged inside the try, so the finally always pairs it with an end entry;
        // download errors are not caught and reach the caller.
        CDtDefines.Logger.LogLocalFunctionStart(funcName,
                                                "File={0} CacheFolder={1}",
                                                i_fileItemWrapper.Address,
                                                i_cacheFolder.Name);
        CDtFileItem fileItem = i_fileItemWrapper.FileItem;
        // Target path is the cache folder plus the leaf name, e.g. "C:\tmp\x" and "a.txt" give
        // "C:\tmp\x\a.txt".
        string downloadTargetFilePath = i_cacheFolder.FullName + Path.DirectorySeparatorChar
                                                               + i_fileItemWrapper.FileLeafName;
        i_rootItem.Download(fileItem, downloadTargetFilePath, i_isForce);
        return downloadTargetFilePath;
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(funcName);
      }
    }

    /// <summary>
    /// アドレスがパンくずリストの場合、アイテムリストを取得
    /// </summary>
    /// <param name="i_urlString">パンくずリストのアドレス</param>
    /// <param name="i_cabinet">キャビネット</param>
    /// <param name="i_extensionProperties">拡張プロパティ</param>
    /// <returns>アイテム一覧</returns>
    internal static IList<CDtItem> getItemList(
      string i_urlString,
      CDtCabinet i_cabinet,
      IList<CDtItemProperty> i_extensionProperties)
    {
      CDtItem topFolder = CDtCommonDataUtility.CreateItem(i_urlString, DtItemType.FOLDER);

      // Each request asks for at most the cabinet's ItemListMaxCount items.
      int getCount = i_cabinet.ItemListMaxCount;
      string setReturnNestingId = null;
      IList<CDtItem> itemList = new List<CDtItem>();

      try
      {
        // Pages are appended in order until the cabinet sets setReturnNestingId back to null. The
        // loop ends only when the cabinet clears that id.
        do // 階層取得繰り返し
        {
          // パンくずList取得用require
          IList<CDtItem> useRequireFolderList = new Collection<CDtItem>();
          IList<CDtItem> fileFolderList = i_cabinet.GetItemList(
            topFolder, i_extensionProperties, null, getCount, ref setReturnNestingId, ref useRequireFolderList);
          if (fileFolderList != null)
          {
            foreach (CDtItem fileFolder in fileFolderList)
            {
              itemList.Add(fileFolder);
            }
          }
        } while (setReturnNestingId != null);// 繰り返し回数分

      }
      catch (CIwException e)
      {
        // Only CIwException is logged before the rethrow. Items gathered so far are discarded, and
        // other exceptions pass through without being logged.
        CDtDefines.Logger.LogErrorException(e);
        throw;
      }

      return itemList;
    }
  }
}
