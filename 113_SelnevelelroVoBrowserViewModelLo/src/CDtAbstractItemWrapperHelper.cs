/*
 * Converts between Windows local paths and file: location strings, and picks the image shown for
 * an item. The two public conversions test the input against anchored regex forms in a fixed order
 * through getString, add or drop the file: prefix, and then swap separators with the two cached
 * regexes. getThumbnailImageSource tries three sources in turn: an image already set, the
 * folder-shortcut icon, and getImageSource, which calls an icon-manager getter of the requested
 * size. The image methods log UnauthorizedAccessException and IOException and return null rather
 * than throwing.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Media;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
  public static class CDtAbstractItemWrapperHelper
  {
    #region Fields

    /// <summary>
    /// Turns every "/" into a backslash for ConvertToLocalPath; IgnoreCase has no effect on a
    /// slash.
    /// </summary>
    private static Regex s_slashRegex = new Regex("/", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    /// <summary>
    /// The pattern is one escaped backslash, so it matches each literal backslash, which
    /// ConvertToLocation turns into "/".
    /// </summary>
    private static Regex s_enRegex = new Regex(@"\\", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

    private const string ITEM_LOCAL_LOCATION_HEADER_DRIVELETTER = "file:///";
    private const string ITEM_LOCAL_LOCATION_HEADER_NETWORKFOLDER = "file:";

    #endregion

    #region Public methods

    /// <summary>
    /// ユーザー変更属性判定
    /// </summary>
    /// <param name="memoProperty">メモ</param>
    /// <param name="memoColorProperty">メモ色</param>
    /// <param name="hasMemoProperty">メモ有無</param>
    /// <returns>
    /// メモを変更可能かどうか
    /// メモは元々ユーザー変更属性ではないが、UI要件(チームの要望、再度要件がわかり次第変更)。
    /// </returns>
    internal static bool canMemoUserEditable(CDtItemProperty memoProperty, CDtItemProperty memoColorProperty, CDtItemProperty hasMemoProperty)
    {
      // hasMemoProperty is only checked for null and its IsUserEditable is not consulted, so the
      // result needs all three present and both memo and memo color editable.
      return (memoProperty != null) && (memoColorProperty != null) && (hasMemoProperty != null) && memoProperty.IsUserEditable && memoColorProperty.IsUserEditable;
    }

    internal static DtThumbnailSize getThumbnailSize(CDtThumbnailsRequest i_thumbnailsRequest)
    {
      // Only L alone gives the large size and only M alone the medium one. Null, none or several flags
      // give the small size.
      if (i_thumbnailsRequest != null && i_thumbnailsRequest.Thumbnails_L
          && !i_thumbnailsRequest.Thumbnails_M && !i_thumbnailsRequest.Thumbnails_S)
      {
        return DtThumbnailSize.LARGE_THUMBNAIL_SIZE;
      }
      if (i_thumbnailsRequest != null && !i_thumbnailsRequest.Thumbnails_L
          && i_thumbnailsRequest.Thumbnails_M && !i_thumbnailsRequest.Thumbnails_S)
      {
        return DtThumbnailSize.MEDIUM_THUMBNAIL_SIZE;
      }
      return DtThumbnailSize.SMALL_THUMBNAIL_SIZE;
    }

    /// <summary>
    /// サムネイルを返却する.  なければデフォルトのアイコンを返却
    /// </summary>
    /// <param name="i_thumbnailSize">サムネイルサイズ</param>
    /// <param name="i_documentFilePath">ドキュメントファイルパス</param>
    /// <param name="i_fileLeafName">ファイルリーフ名</param>
    /// <param name="i_updatePropertyName">更新プロパティ名</param>
    /// <param name="io_onNotifyPropertyChangedAction">アクション</param>
    /// <returns>サムネイル、もしくはデフォルトのアイコン、もしくはNull</returns>
    internal static ImageSource getImageSource(DtThumbnailSize i_thumbnailSize, string i_documentFilePath, string i_fileLeafName, string i_updatePropertyName, Action<string> io_onNotifyPropertyChangedAction)
    {
      // Closure handed to the chosen icon getter; invoking it raises the notification for
      // i_updatePropertyName.
      Action action = () => io_onNotifyPropertyChangedAction.Invoke(i_updatePropertyName);

      Func<string, Action, ImageSource> filePathIconsAction = null;
      Func<string, Action, ImageSource> fileTypeIconsAction = null;

      // The small and any other size use the small icon getters.
      if (i_thumbnailSize == DtThumbnailSize.LARGE_THUMBNAIL_SIZE)
      {
        filePathIconsAction = CDtIconManager.Instance.GetExtraLargeIconFromFilePath;
        fileTypeIconsAction = CDtIconManager.Instance.GetExtraLargeIconFromFileType;
      }
      else if (i_thumbnailSize == DtThumbnailSize.MEDIUM_THUMBNAIL_SIZE)
      {
        filePathIconsAction = CDtIconManager.Instance.GetLargeIconFromFilePath;
        fileTypeIconsAction = CDtIconManager.Instance.GetLargeIconFromFileType;
      }
      else
      {
        filePathIconsAction = CDtIconManager.Instance.GetSmallIconFromFilePath;
        fileTypeIconsAction = CDtIconManager.Instance.GetSmallIconFromFileType;
      }

      try
      {
        // The path lookup is used only when a path is known and IsIconCacheExtension rejects the
        // leaf name; otherwise the icon is looked up by the leaf name's file type.
        if (!string.IsNullOrEmpty(i_documentFilePath) && !CDtIconManager.Instance.IsIconCacheExtension(i_fileLeafName))
        {
          return filePathIconsAction.Invoke(i_documentFilePath, action);
        }
        return fileTypeIconsAction.Invoke(i_fileLeafName, action);
      }
      catch (UnauthorizedAccessException exception)
      {
        // Access and I/O failures are logged and yield a null image; other exceptions propagate.
        CDtDefines.Logger.LogErrorException(exception);
        return null;
      }
      catch (System.IO.IOException exception)
      {
        CDtDefines.Logger.LogErrorException(exception);
        return null;
      }
    }

    internal static ImageSource getThumbnailImageSource(DtThumbnailSize i_thumbnailSize, string i_documentFilePath, string i_fileLeafName, string i_folderShortcutIconName, ImageSource i_setThumbnailImageSource, string i_updatePropertyName, Action<string> io_onNotifyPropertyChangedAction)
    {
      try
      {
        // Thumbnailキャッシュ領域に存在するかしないか
        if (i_setThumbnailImageSource != null)
        {
          return i_setThumbnailImageSource;
        }

        // ファイルのショートカットアイコン
        if (CDtBrowserCheckUtility.IsIwlf(i_fileLeafName))
        {
          // For names that IsIwlf accepts, the icon comes from the image data folder joined by
          // plain concatenation with i_folderShortcutIconName, ignoring size and file path.
          return CDtIconManager.Instance.GetFolderIcon(
            CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + i_folderShortcutIconName);
        }

        return getImageSource(i_thumbnailSize, i_documentFilePath,
          i_fileLeafName, i_updatePropertyName, io_onNotifyPropertyChangedAction);
      }
      catch (UnauthorizedAccessException exception)
      {
        CDtDefines.Logger.LogErrorException(exception);
        return null;
      }
      catch (System.IO.IOException exception)
      {
        CDtDefines.Logger.LogErrorException(exception);
        return null;
      }
    }

    public static string ConvertToLocation(string i_localFilePath)
    {
      return replaceSlashFromEn(pathFullNameToLocation(i_localFilePath));
    }

    public static string ConvertToLocalPath(string i_location)
    {
      return replaceEnFromSlash( locationToPathFullName( i_location));
    }

    #endregion

    #region Private methods

    private static string replaceSlashFromEn( string i_value)
    {
      return s_enRegex.Replace( i_value, "/");
    }

    private static string replaceEnFromSlash( string i_value)
    {
      return s_slashRegex.Replace( i_value, @"\");
    }

    private static string pathFullNameToLocation( string i_fullPath)
    {
      String path = null;

      path = getString(i_fullPath, "^([A-Za-z]:.*)");
      if (path != null)
      {
        return ITEM_LOCAL_LOCATION_HEADER_DRIVELETTER + path;
      }

      // The escaped string yields a regex for two leading backslashes, the UNC form.
      path = getString(i_fullPath, "^(\\\\\\\\.*)");
      if (path != null)
      {
        return ITEM_LOCAL_LOCATION_HEADER_NETWORKFOLDER + path;
      }

      path = getString(i_fullPath, "^(//.*)");
      if (path != null)
      {
        return ITEM_LOCAL_LOCATION_HEADER_NETWORKFOLDER + path;
      }

      return path;
    }

    private static string locationToPathFullName(string i_location)
    {
      String path = null;

      path = getString(i_location, "^file:///(.*)");

      if (path != null)
      {
        return path;
      }

      path = getString(i_location, @"^file:\\\\\\(.*)");
      if (path != null)
      {
        return path;
      }

      path = getString(i_location, "^file:(//.*)");
      if (path != null)
      {
        return path;
      }

      // Backslash network form; null when no form matches. Matching is case-sensitive, so an
      // upper-case "FILE:" prefix matches nothing.
      path = getString(i_location, @"^file:(\\\\.*)");
      return path;
    }

    private static string getString(string i_input, string i_pattern)
    {
      string path = null;

      // Every pattern is anchored with ^, so there is at most one match and only its first group
      // is used. A null i_input makes Regex.Matches throw ArgumentNullException.
      MatchCollection mc = Regex.Matches(i_input, i_pattern);
      if (mc != null && mc.Count > 0)
      {
        path = mc[0].Groups[1].Value;
      }

      return path;
    }

    #endregion
  }
}
