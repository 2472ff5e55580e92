/*
 * Static helpers the browser calls to classify item names and paths, validate names, and inspect
 * windows and the environment. Name checks compare a string, or for some only its last path
 * segment, case-insensitively against a localized folder name or a fixed file name. The Check*
 * variants wrap the same answers into a CDtResultData warning. Every file-type test goes through
 * the private isExtension, so they all share its case-insensitive comparison and its
 * false-on-error result. Three values are cached in static fields on first use: the fax library
 * address, the Windows restriction data and the Japan-specification flag. The remaining helpers
 * walk WPF owned windows, hit-test the mouse, measure free disk space and check whether date
 * strings round-trip through the current culture.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;

using Selnevel.iW.Common.Library.Image;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.Browser.Common {
  /// <summary>
  /// ブラウザーのチェック系ユーティリティクラス
  /// （アプリケーションの相対パスしか利用しないメソッドは除く）
  /// </summary>
  public static class CDtBrowserCheckUtility {
    #region メンバ変数
    /// <summary>
    /// Built by CheckItemName on its first call from the Windows name restriction XML, then reused
    /// by every later call. Edits to that XML after the first call are therefore not seen.
    /// </summary>
    private static CDtRestrictData s_windowsRestRestrictData;
    /// <summary>
    /// Backing field for FaxLibAddress. Null means the localized value has not been looked up yet.
    /// </summary>
    private static string s_faxLibAddress;
    /// <summary>
    /// Matched case-insensitively against the last segment of document names by
    /// IsSeitonFaxConfigFileName. It is also put into that check's warning message.
    /// </summary>
    private const string SEITON_FAX_CONFIG_FILE_NAME = "SeitonFAX.iwsf";
    /// <summary>
    /// If this module exists in the install folder, IsJapanSpecification answers true.
    /// </summary>
    private const string FAX_LIB_LMS_MODULE_NAME = "elroVo.ACP4F.dll";
    /// <summary>
    /// Holds no value until IsJapanSpecification first runs. After that it holds the remembered
    /// answer, including false.
    /// </summary>
    private static Nullable<bool> s_isJapanSpecification;
    #endregion

    #region アドレス
    #region Fax文書保存庫アドレス
    /// <summary>
    /// 言語別Fax文書保存庫アドレス
    /// </summary>
    public static string FaxLibAddress {
      get {
        // The lookup runs only while the field is null. If GetProperty itself returns null, the
        // lookup is repeated on the next access.
        if (s_faxLibAddress == null) {
          s_faxLibAddress = CDtBrowserLocalizeData.Instance.GetProperty("GL_NAV_0002_0008");
        }
        return s_faxLibAddress;
      }
    }
    #endregion
    #endregion

    #region 名前チェック
    #region ゴミ箱
    /// <summary>
    /// ゴミ箱チェック
    /// （ツリーに与えられた名前に対するチェック）
    /// </summary>
    /// <param name="i_targetName">ツリーに与えられた名前</param>
    /// <returns>ゴミ箱の名前と一致する場合true</returns>
    public static bool IsTrushName(string i_targetName) {
      // A null or empty name returns false before any localized lookup is made.
      if (!string.IsNullOrEmpty(i_targetName)) {
        string trushName = CDtBrowserLocalizeData.Instance.
                 GetProperty("GL_NAV_0002_0006");

        try {
          // Only the last path segment is compared, so both "a\b\X" and "X" match when X is the
          // localized name. On .NET Framework, GetFileName throws ArgumentException for invalid
          // path characters, and the catches below turn that into false instead of an error.
          string folderName = Path.GetFileName(i_targetName);
          if (String.Compare(trushName, folderName, StringComparison.OrdinalIgnoreCase) == 0) {
            return true;
          }
          else {
            return false;
          }
        }
        catch (ArgumentException) {
          return false;
        }
        catch (NotSupportedException) {
          return false;
        }
      }
      else {
        return false;
      }
    }

    /// <summary>
    /// ゴミ箱を含むかチェック
    /// （ツリーに与えられた名前に対するチェック）
    /// </summary>
    /// <param name="i_targetName">ツリーに与えられた名前</param>
    /// <returns>CDtResultData</returns>
    public static CDtResultData CheckItemNameEqualsTrush(string i_targetName) {
      // When the name does not match, the new result object is returned untouched, so callers see
      // its default values.
      CDtResultData result = new CDtResultData();

      if (IsTrushName(i_targetName)) {
        result.Result = DtResultType.Failure;
        result.ErrorType = DtResultErrorType.Warning;
        // The message MG_FLV_0072 is filled with the same localized name used in IsTrushName and
        // with error code "081" from the error code manager.
        result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0072"
                                , CDtBrowserLocalizeData.Instance.GetProperty("GL_NAV_0002_0006")
                                , CDtBrowserErrorCodeManager.Instance.GetProperty("081"));
      }

      return result;
    }
    #endregion

    #region SeitonFax 設定ファイル
    /// <summary>
    /// SeitonFax 設定ファイルかチェック
    /// （ツリーに与えられた名前に対するチェック）
    /// </summary>
    /// <param name="i_targetName">ツリーに与えられた名前</param>
    /// <returns>i_targetName == "SeitonFAX.iwsf"</returns>
    [CLSCompliant(false)]
    public static bool IsSeitonFaxConfigFileName(string i_targetName, DtItemType i_itemType) {
      if (!string.IsNullOrEmpty(i_targetName)) {
        // Only DOCUMENT items are tested. A folder with the same name returns false.
        if (DtItemType.DOCUMENT.Equals(i_itemType)) {
          try {
            string folderName = Path.GetFileName(i_targetName);
            if (String.Compare(SEITON_FAX_CONFIG_FILE_NAME, folderName, StringComparison.OrdinalIgnoreCase) == 0) {
              return true;
            } else {
              return false;
            }
          }
          catch (ArgumentException) {
            return false;
          } catch (NotSupportedException) {
            return false;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// SeitonFax 設定ファイルかチェック
    /// （ツリーに与えられた名前に対するチェック）
    /// </summary>
    /// <param name="i_targetName">ツリーに与えられた名前</param>
    /// <returns>CDtResultData</returns>
    [CLSCompliant(false)]
    public static CDtResultData CheckItemNameEqualsSeitonFaxConfigFile(string i_targetName, DtItemType i_itemType) {
      CDtResultData result = new CDtResultData();

      if (IsSeitonFaxConfigFileName(i_targetName, i_itemType)) {
        result.Result = DtResultType.Failure;
        result.ErrorType = DtResultErrorType.Warning;
        // Uses the same message template as the trash check, but fills it with the fixed file name
        // and error code "091".
        result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0072"
                                , SEITON_FAX_CONFIG_FILE_NAME
                                , CDtBrowserErrorCodeManager.Instance.GetProperty("091"));
      }

      return result;
    }
    #endregion

    #region チェックアウトフォルダ
    /// <summary>
    /// チェックアウトフォルダかチェック
    /// </summary>
    /// <param name="i_targetName">fileName</param>
    /// <returns>true or false</returns>
    public static bool IsCheckoutFolderName(string i_targetName) {
      // Unlike IsTrushName, this compares the whole string rather than the last path segment, so
      // "x\<folder name>" returns false.
      if (string.IsNullOrEmpty(i_targetName)) { return false; }

      //フォルダ名が、チェックアウトフォルダと異なる場合
      if (!i_targetName.Equals(CDtBrowserLocalizeData.Instance.GetProperty("GL_NAV_0002_0003"), StringComparison.OrdinalIgnoreCase)) { return false; }

      return true;
    }
    #endregion

    #region 作業用フォルダ
    /// <summary>
    /// 作業用フォルダかチェック
    /// </summary>
    /// <param name="i_targetName">fileName</param>
    /// <returns>true or false</returns>
    public static bool IsWorkingFolderName(string i_targetName) {
      // Compares the whole string case-insensitively with the localized working-folder name. A
      // path that only ends in that name does not match.
      if (string.IsNullOrEmpty(i_targetName)) { return false; }

      //フォルダ名が、作業用フォルダと異なる場合
      if (!i_targetName.Equals(CDtBrowserLocalizeData.Instance.GetProperty("GL_NAV_0002_0007"), StringComparison.OrdinalIgnoreCase)) { return false; }

      return true;
    }
    #endregion

    #region Fax文書保存庫
    /// <summary>
    /// Fax文書保存庫かチェック
    /// </summary>
    /// <param name="i_targetName">fileName</param>
    /// <returns>true or false</returns>
    public static bool IsFaxLibraryName(string i_targetName) {
      if (string.IsNullOrEmpty(i_targetName)) { return false; }

      //フォルダ名がFax文書保存庫と異なる場合
      if (!i_targetName.Equals(FaxLibAddress, StringComparison.OrdinalIgnoreCase)) { return false; }

      return true;
    }
    #endregion

    #region 禁止文字
    /// <summary>
    /// フォルダ、ファイル名に利用できない文字がないかチェック
    /// </summary>
    /// <param name="i_targetName">fileName</param>
    /// <returns>true:ngキャラクタ有り false:ngキャラクタ無し</returns>
    public static bool ContainsInvalidFileNameChar(string i_targetName) {
      if (string.IsNullOrEmpty(i_targetName)) { return false; }

      // The invalid file-name characters include the directory separators, so a relative path such
      // as "a\b" returns true here. Use ContainsInvalidFilePathChar for paths.
      char[] ngChars = Path.GetInvalidFileNameChars();

      //禁止文字を見つけたら'true'
      if (i_targetName.IndexOfAny(ngChars) >= 0) {
        return true;
      }
      return false;
    }

    /// <summary>
    /// 絶対パスに利用できない文字がないかチェック
    /// </summary>
    /// <param name="i_targetPath">targetPath</param>
    /// <returns>true:ngキャラクタ有り false:ngキャラクタ無し</returns>
    public static bool ContainsInvalidFilePathChar(string i_targetPath) {
      if (string.IsNullOrEmpty(i_targetPath)) { return false; }

      //絶対パス禁止文字をチェックする前に、禁止文字'\'を含めないよう対策する
      string targetPath = i_targetPath;
      char pathSeparator = Path.DirectorySeparatorChar;
      char[] ngChars = Path.GetInvalidFileNameChars();
      // Reuses the file-name list but skips Path.DirectorySeparatorChar. For example,
      // "folder\file" returns false, while "folder\a*b" returns true because '*' is still in the
      // list. The loop stops at the first hit.
      foreach (char ngChar in ngChars) {
        if (ngChar != pathSeparator && targetPath.Contains(ngChar.ToString())) {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// ブラウザで利用できない単語が含まれているかチェック
    /// </summary>
    /// <param name="i_targetValue">targetValue</param>
    /// <returns>true:ngキャラクタ有り false:ngキャラクタ無し</returns>
    public static bool ContainsBrowserInvalidWords(string i_targetValue) {
      // Whitespace-only values count as clean. Otherwise string.Contains performs an ordinal
      // substring search for the keyword constant.
      if (string.IsNullOrWhiteSpace(i_targetValue)) { return false; }

      return i_targetValue.Contains(CDtBrowserDataFileConstants.ERROR_KEYWORD_ZERO);
    }

    /// <summary>
    /// アイテム名に利用できない文字がないかチェック
    /// </summary>
    /// <param name="i_itemPath">アイテムの名前もしくは、相対パス</param>
    public static void CheckItemName(string i_itemPath) {
      // The restriction data is read lazily on first use and kept in the static field.
      if (s_windowsRestRestrictData == null) {
        s_windowsRestRestrictData = new CDtRestrictData(CDtAccessRightsConstants.ReadWindowsNameRestrictXml());
      }

      // This method returns nothing, so any rejection has to come from FileNameCheck itself.
      CDtRestrictDataHelper.FileNameCheck(s_windowsRestRestrictData, i_itemPath);
    }
    #endregion

    #region メッセージ
    #region アイテム名
    /// <summary>
    /// メッセージにアイテム名に利用できない文字を付与する
    /// </summary>
    /// <returns>連結したメッセージ</returns>
    public static string JoinInvalidFileNameCharsWithWhiteSpace() {
      // All invalid file-name characters are joined with spaces. joinInvalidChars drops the
      // control characters, so only printable ones appear in the message.
      return joinInvalidChars(Path.GetInvalidFileNameChars().ToList(), " ");
    }

    /// <summary>
    /// メッセージにアイテム名に利用できない文字を付与する
    /// </summary>
    /// <param name="i_invalidStrings">
    /// 利用できない文字のリスト
    /// 区切り文字がない要素は無視される可能性がある
    /// </param>
    /// <exception cref="System.ArgumentException">i_invalidStrings</exception>
    /// <returns>連結したメッセージ</returns>
    public static string JoinInvalidFileNameCharsWithWhiteSpace(IList<string> i_invalidStrings) {
      // A null or empty list is rejected up front, so the join below never produces an empty
      // message from an empty list.
      if (i_invalidStrings == null || i_invalidStrings.Count == 0) {
        throw new System.ArgumentException("ArgumentException : i_invalidStrings");
      }

      // Each element must be exactly one character. Convert.ToChar throws FormatException for
      // empty or longer strings and ArgumentNullException for null. Select is lazy, so these
      // exceptions are raised later, inside joinInvalidChars while the sequence is enumerated.
      return joinInvalidChars(i_invalidStrings.Select(x => Convert.ToChar(x, CultureInfo.CurrentCulture)), " ");
    }

    #endregion

    /// <summary>
    /// 文書一覧エリアに表示されたアイテムの名称に対するチェック
    /// 　・名称に予約語が含まれていないかチェック。
    /// 　・名称の長さチェック。
    /// 　とくになにもなければ正常
    /// </summary>
    /// <param name="i_restrictData">
    /// 禁則文字チェック情報
    /// </param>
    /// <param name="i_saveAsFileName">
    /// i_saveAsFileName = 名称
    /// 大文字、小文字の区別を無視します。
    /// </param>
    /// <param name="i_fileName">
    /// i_fileName = CDtFolderBrowserDefineFormClass.BROWSER_WRITE_HTS_NAME
    /// 大文字、小文字の区別を無視します。
    /// 現在表示中のパスの名前です。
    /// 文書一覧エリア上のアイテム名に制限文字が含まれていないかチェック
    /// </param>
    /// <exception cref="System.ArgumentNullException">i_saveAsFileName</exception>
    /// <exception cref="System.ArgumentException">i_fileName</exception>
    [CLSCompliant(false)]
    public static void CheckSaveAsFileName(CDtRestrictData i_restrictData,
                                           string i_saveAsFileName,
                                           string i_fileName) {
      // A null name is passed to ValidateArgument, and its return value replaces the argument.
      // Non-null names skip this step.
      if (i_saveAsFileName == null) { i_saveAsFileName = CDtBrowserUtility.ValidateArgument<string>(i_saveAsFileName, "i_saveAsFileName"); }

      // The file item is built from the full save-as name, but it is used only by the restriction
      // check below.
      CDtFileItem createFile = CDtCommonDataUtility.CreateFileItem(i_saveAsFileName);

      string name;

      //Pdf or Htmls
      if (i_saveAsFileName.EndsWith(i_fileName, StringComparison.OrdinalIgnoreCase)) {
        name = i_fileName;

      //Unknown
      } else {
        // Any other suffix is rejected. The second argument of ArgumentException is the parameter
        // name, so the save-as string is reported in that slot.
        throw new System.ArgumentException("This path is invalid.", i_saveAsFileName);
      }

      //禁則チェック
      CDtRestrictDataHelper.FolderFileNameCheck(i_restrictData, name, createFile);

      // The Windows naming rules run after the restriction check, on the same short name.
      CheckItemName(name);
    }
    #endregion
    #endregion

    #region ファイルの種類
    /// <summary>
    /// pdfかチェック
    /// </summary>
    /// <param name="i_fileName">fileName</param>
    /// <returns>true or false</returns>
    public static bool IsPdf(string i_fileName) {
      // The extension must include its leading dot and is matched ignoring case. "A.PDF" returns
      // true, while "pdf" with no dot returns false.
      return isExtension(i_fileName, ".pdf");
    }

    /// <summary>
    /// iwbかチェック
    /// </summary>
    /// <param name="i_fileName">fileName</param>
    /// <returns>true or false</returns>
    public static bool IsIwb(string i_fileName) {
      return isExtension(i_fileName, ".iwb");
    }

    /// <summary>
    /// iwdかチェック
    /// </summary>
    /// <param name="i_fileName">fileName</param>
    /// <returns>true or false</returns>
    public static bool IsIwd(string i_fileName) {
      return isExtension(i_fileName, ".iwd");
    }

    /// <summary>
    /// iwcかチェック
    /// </summary>
    /// <param name="i_fileName">fileName</param>
    /// <returns>true or false</returns>
    public static bool IsIwc(string i_fileName) {
      // The extension comes from CDtMetaDataUtility rather than a literal.
      // CheckExistWorkingFolderFiles uses this test to find metadata files.
      return isExtension(i_fileName, CDtMetaDataUtility.MetaDataExtension);
    }

    /// <summary>
    /// lnkかチェック
    /// </summary>
    /// <param name="i_fileName">fileName</param>
    /// <returns>true or false</returns>
    public static bool IsLnk(string i_fileName) {
      return isExtension(i_fileName, ".lnk");
    }

    /// <summary>
    /// exeかチェック
    /// </summary>
    /// <param name="i_fileName">fileName</param>
    /// <returns>true or false</returns>
    public static bool IsExe(string i_fileName) {
      return isExtension(i_fileName, ".exe");
    }

    /// <summary>
    /// iwxかチェック
    /// </summary>
    /// <param name="i_fileName">fileName</param>
    /// <returns>true or false</returns>
    public static bool IsIwx(string i_fileName) {
      return isExtension(i_fileName, ".iwx");
    }

    /// <summary>
    /// iwlかチェック
    /// </summary>
    /// <param name="i_fileName">fileName</param>
    /// <returns>true or false</returns>
    public static bool IsIwl(string i_fileName) {
      return isExtension(i_fileName, ".iwl");
    }

    /// <summary>
    /// iwlfかチェック
    /// </summary>
    /// <param name="i_fileName">fileName</param>
    /// <returns>true or false</returns>
    public static bool IsIwlf(string i_fileName) {
      return isExtension(i_fileName, ".iwlf");
    }

    /// <summary>
    /// abkかチェック
    /// </summary>
    /// <param name="i_fileName">fileName</param>
    /// <returns>true or false</returns>
    public static bool IsAbk(string i_fileName) {
      return isExtension(i_fileName, ".abk");
    }

    /// <summary>
    /// msgかチェック
    /// </summary>
    /// <param name="i_fileName">fileName</param>
    /// <returns>true or false</returns>
    public static bool IsMsg(string i_fileName) {
      return isExtension(i_fileName, ".msg");
    }

    /// <summary>
    /// ~lockかチェック
    /// </summary>
    /// <param name="i_fileName">fileName</param>
    /// <returns>true or false</returns>
    public static bool IsLock(string i_fileName) {
      // Path.GetExtension returns the text from the last dot onward. So "x.~lock" matches, but
      // "~lock" with no dot does not.
      return isExtension(i_fileName, ".~lock");
    }

    /// <summary>
    /// iwaefoかチェック
    /// </summary>
    /// <param name="i_fileName">fileName</param>
    /// <returns>true or false</returns>
    public static bool IsIwaefo(string i_fileName) {
      return isExtension(i_fileName, ".iwaefo");
    }

    /// <summary>
    /// tmpかチェック
    /// </summary>
    /// <param name="i_fileName">fileName</param>
    /// <returns>true or false</returns>
    public static bool IsTmp(string i_fileName) {
      return isExtension(i_fileName, ".tmp");
    }

    /// <summary>
    /// iweかチェック
    /// </summary>
    /// <param name="i_fileName">fileName</param>
    /// <returns>true or false</returns>
    public static bool IsIwe(string i_fileName) {
      return isExtension(i_fileName, ".iwe");
    }

    /// <summary>
    /// iwrかチェック
    /// </summary>
    /// <param name="i_fileName">fileName</param>
    /// <returns>true or false</returns>
    public static bool IsIwr(string i_fileName) {
      return isExtension(i_fileName, ".iwr");
    }

    /// <summary>
    /// jpg、jpegかチェック
    /// </summary>
    /// <param name="i_fileName">fileName</param>
    /// <returns>true or false</returns>
    public static bool IsJpeg(string i_fileName) {
      // ".jpg" is tried first, and ".jpeg" only if the first test fails.
      bool isJpg = isExtension(i_fileName, ".jpg");
      if (!isJpg) {
        isJpg = isExtension(i_fileName, ".jpeg");
      }
      return isJpg;
    }

    /// <summary>
    /// 画像ファイルかチェック
    /// </summary>
    /// <param name="i_fileName">fileName</param>
    /// <returns>true or false</returns>
    public static bool IsImage(string i_fileName) {
      bool isImageFile = false;

      try {
        // The extensions come from the codec list and must contain the leading dot, because they
        // are compared with Path.GetExtension output. Empty entries are skipped, and the loop
        // stops at the first match.
        Collection<string> extentions = CDtCodecInfo.GetExtentions();
        if (extentions != null) {
          foreach (string extention in extentions) {
            if (!string.IsNullOrEmpty(extention) && isExtension(i_fileName, extention)) {
              isImageFile = true;
              break;
            }
          }
        }
      } catch (Exception ex) {
        // Any failure while reading codecs is logged, and the file is treated as not being an
        // image.
        CDtDefines.Logger.LogErrorException(ex);
      }
      return isImageFile;
    }
    #endregion

    #region  各フォルダにデータが存在するか判定する
    #region DBManagerが使用するファイルの存在チェック
    /// <summary>
    /// 作業用フォルダにメタデータが存在するかチェック
    /// </summary>
    /// <returns>true or false</returns>
    public static bool CheckExistWorkingFolderFiles() {
      bool result = false;

      // If the working folder does not exist, the method returns false without listing any files.
      if (CDtWorkingFolderConstants.ExistsWorkingFolder()) {
        
        //作業用フォルダ配下にメタデータがあるかチェック
        string[] sFiles = Directory.GetFiles(
                            CDtWorkingFolderConstants.GetWorkingFolderPath(),
                            "*",
                            SearchOption.TopDirectoryOnly);
        // Only the top level of the working folder is scanned, and the scan stops at the first
        // metadata file.
        foreach (String file in sFiles) {
            if (IsIwc(file)) {
                result = true;
                break;
            }
        }
      }

        return result;
    }
    #endregion

    /// <summary>
    /// HFの中にDBManagerが使用するファイルの存在チェック処理
    /// </summary>
    /// <returns>
    /// true: 存在する
    /// false: 存在しない
    /// 監視フォルダの中に、メタデータが存在するか否かをチェック
    /// </returns>
    public static bool CheckSetWorkingFolderHF() {
        // Only the number of hot-folder entries is checked. The entries themselves are not
        // inspected.
        if (CDtHotFolderConstants.GetWorkingFolderHFList().Count > 0) {
            return true;
        } else {
            return false;
        }
    }

    #endregion

    /// <summary>
    /// 空きディスク容量が閾値を下回っているか
    /// 
    /// 空きが閾値未満であれば true
    /// 
    /// </summary>
    /// <param name="i_directoryPath">ディレクトリのパス</param>
    /// <param name="i_threshold">空きの閾値</param>
    /// <returns>bool</returns>
    [CLSCompliant(false)]
    public static bool CheckFreeSpace(string i_directoryPath, ulong i_threshold) {
      try {
        //ネットワークパスでも利用できる処理
        //NotSupportedException
        //ArgumentNullException
        //SecurityException
        //ArgumentException
        //PathTooLongException

        if (string.IsNullOrEmpty(i_directoryPath)) {
          return false;
        }

        // The Uri constructor needs an absolute path. A relative path throws UriFormatException,
        // which is caught below and yields false.
        Uri uri = new Uri(i_directoryPath);

        if (uri.IsUnc) {
          bool result = false;

          ulong lpFreeBytesAvailable = 0;
          ulong lpTotalNumberOfBytes = 0;
          ulong lpTotalNumberOfFreeBytes = 0;
          // UNC paths use the native GetDiskFreeSpaceEx because DriveInfo needs a drive letter.
          // The comparison uses the total free bytes on the volume.
          result = NativeMethods.GetDiskFreeSpaceEx(i_directoryPath,
                      out lpFreeBytesAvailable,
                      out lpTotalNumberOfBytes,
                      out lpTotalNumberOfFreeBytes);
          if (result) {
            // Returns true only when the threshold is strictly greater than the free space. With
            // threshold 100 and 100 bytes free, the result is false.
            return (i_threshold > lpTotalNumberOfFreeBytes);
          }

          // If the native call fails, control falls through to the final return false.
          CDtDefines.Logger.LogWarning("GetDiskFreeSpaceEx failed. error={0}", result);
        }
        else {
          // Only the first character is taken as the drive name, so "D:\data" checks drive "D".
          DriveInfo driveInfo = new DriveInfo(i_directoryPath.Substring(0, 1));

          // TotalFreeSpace is a long, so it is checked for being non-negative before the cast to
          // ulong.
          if (driveInfo.TotalFreeSpace >= 0) {
            return (i_threshold > (ulong)driveInfo.TotalFreeSpace);
          }
        }
      }
      catch (ArgumentException ex) {
        CDtDefines.Logger.LogErrorException(ex);
      }
      catch (UriFormatException ex) {
        CDtDefines.Logger.LogErrorException(ex);
      }
      catch (IOException ex) {
        CDtDefines.Logger.LogErrorException(ex);
      }

      // Every error path ends here, so failures read as "not below the threshold".
      return false;
    }

    /// <summary>
    /// フォルダ参照のダイアログかどうか
    /// </summary>
    /// <param name="i_browserType">browserType</param>
    /// <returns>フォルダ参照のダイアログ：true or false</returns>
    public static bool IsFolderBrowserDialog(DtBrowserType i_browserType) {
      bool isFolderBrowserDialog = false;
      // Exactly three dialog types count as folder-browser dialogs. Every other DtBrowserType
      // returns false.
      if (DtBrowserType.FolderBrowserDialog.Equals(i_browserType)
       || DtBrowserType.FolderBrowserLibraryOnlyDialog.Equals(i_browserType)
       || DtBrowserType.FolderBrowserDBManagerCrawlScopeSetDialog.Equals(i_browserType)) {
        isFolderBrowserDialog = true;
      }

      return isFolderBrowserDialog;
    }

    /// <summary>
    /// 指定されたウィンドウに検索結果用のウィンドウ（Type==SearchWindow）以外が関連付けられているかどうかを返す。<br />
    /// </summary>
    /// <remarks>
    /// i_window.OwnedWindowsに検索結果用のウィンドウしかないこと、という条件の否定と等しくなるように判定を行う。
    /// </remarks>
    /// <param name="i_window">チェック対象のウィンドウ</param>
    /// <returns>検索結果用以外のウィンドウが関連付けられている場合はtrue</returns>
    public static bool IsWindowExceptSearchInOwnedWindows(Window i_window) {
      bool result = false;

      if (i_window != null) {
        // With one owned window, the answer depends on its type. With two or more, the answer is
        // true whatever their types.
        if (i_window.OwnedWindows.Count == 1) {
          // 一つの場合は検索結果用のウィンドウか判定し、異なるウィンドウの場合はtrue
          IDtBrowserWindow anotherWindow = i_window.OwnedWindows[0] as IDtBrowserWindow;

          // A window that does not implement IDtBrowserWindow counts as a non-search window.
          if (anotherWindow == null || anotherWindow.Type != DtBrowserType.Search) {
            result = true;
          }
        } else if (i_window.OwnedWindows.Count > 1) {
          // 複数の場合は、無条件でtrue
          result = true;
        }
      }

      return result;
    }

    /// <summary>
    /// 自ウィンドウ以外の編集中のウィンドウがあるかチェック
    /// </summary>
    /// <param name="i_window">自ウィンドウ</param>
    /// <returns>自ウィンドウ以外に編集中ウィンドウがある場合true</returns>
    public static bool IsWindowCanUpdateOwnedWindows(System.Windows.Window i_window) {
      bool result = false;
      if (i_window != null) {
        // Owned windows that do not implement IDtDialogStatus are skipped. The first window with
        // CanUpdate set ends the loop.
        foreach (Window tmpWindow in i_window.OwnedWindows) {
          IDtDialogStatus tmpIDtDialogStatus = tmpWindow as IDtDialogStatus;
          if (tmpIDtDialogStatus != null) {
            if (tmpIDtDialogStatus.CanUpdate) {
              result = true;
              break;
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// モーダルウィンドウをチェックする
    /// </summary>
    /// <param name="i_window">基準となるウィンドウクラス</param>
    /// <returns>true=モーダルウィンドウあり false=モーダルウィンドウなし</returns>
    public static bool IsModalWidowInOwnedWindows(Window i_window) {
      bool result = false;

      if (i_window != null) {
        foreach (Window wnd in i_window.OwnedWindows) {
          // Only the direct owned windows are checked, not the windows they own.
          if (IsModal(wnd)) {
            result = true;
            break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// 現在操作中のウィンドウがモーダルかどうか
    /// </summary>
    /// <param name="i_window">チェック対象ウィンドウ</param>
    /// <returns>true：モーダル　　false; モードレス</returns>
    public static bool IsModal(System.Windows.Window i_window) {
      // WPF offers no public flag for whether a window was opened by ShowDialog, so the private
      // instance field is read through reflection.
      return (bool)typeof(Window).GetField("_showingAsDialog", BindingFlags.Instance | BindingFlags.NonPublic)
              .GetValue(i_window);
    }

    /// <summary>
    /// 日本国の仕向地かどうか
    /// </summary>
    /// <returns>true = 日本 false = 海外</returns>
    public static bool IsJapanSpecification() {
      try {
        // The start and end log entries are paired through the finally block below.
        CDtDefines.Logger.LogLocalFunctionStart("CDtBrowserCheckUtility." + CIwLogger.GetMethodName("IsJapanSpecification"));

        bool result = false;

        // 一度確認していれば、その結果を返す。
        // ファイルの存在チェックを最小回数で済むように。
        if (s_isJapanSpecification.HasValue) {
          // Later calls return the cached answer without touching the file system.
          result = s_isJapanSpecification.Value;
        } else {
          // ここまで初の場合はファイルの存在チェックを行う。
          if (System.IO.File.Exists(CDtBrowserApplicationPathManager.InstallPath + FAX_LIB_LMS_MODULE_NAME)) {
            result = true;
          }
          // False is cached too, so a module installed later is not detected until the process
          // restarts.
          s_isJapanSpecification = new Nullable<bool>(result);
        }

        return result;
      } finally {
        // Runs even if the file check throws, so every start entry gets a matching end entry.
        CDtDefines.Logger.LogLocalFunctionEnd("CDtBrowserCheckUtility." + CIwLogger.GetMethodName("IsJapanSpecification"));
      }
    }

    /// <summary>
    /// 編集メモボタンの上にマウスポインタがあるかを判定します.
    /// </summary>
    /// <param name="i_control">判定対象のコントロール</param>
    /// <returns>true:存在する false:存在しない</returns>
    public static bool IsMouseOverMemoButton(Control i_control) {
      // A null control can never be under the mouse.
      if (i_control == null) {
        return false;
      }

      //親のコントロールクリック座標
      Point ptParent = Mouse.GetPosition(i_control);

      //コントロールの中にある座標ポイントを取得
      HitTestResult hit = VisualTreeHelper.HitTest(i_control, ptParent);

      // HitTest returns null when the mouse is outside the control or over nothing that can be
      // hit.
      if (hit == null) {
        return false;
      }
      DependencyObject dp = hit.VisualHit;

      // The walk goes from the element that was hit up to the root. Any Button named
      // "m_memoButton" along the way counts, including one that contains the hit element.
      while (dp != null) {
        //ボタンコントロールの検出
        Button button = dp as Button;

        // ボタンコントロールが検出された場合、編集メモボタンの上にマウスポインタがあるかを判定します。
        if (button != null && !string.IsNullOrEmpty(button.Name) && button.Name.Equals("m_memoButton")) {
          return true;
        }

        // VisualTreeHelper.GetParent accepts only Visual or Visual3D. Other elements, such as
        // ContentElement, are followed through the logical tree instead.
        if (dp is Visual || dp is Visual3D) {
          dp = VisualTreeHelper.GetParent(dp);
        }
        else {
          dp = LogicalTreeHelper.GetParent(dp);
        }
      }

      // マウスカーソルが編集メモボタン上に存在しないことを確認したので、falseを返却します.
      return false;
    }

    /// <summary>
    /// 日時を編集可能かどうかを判定する.
    /// </summary>
    /// <param name="i_dateTimeStr">表示用文字列</param>
    /// <returns>true:編集できる false:編集できない</returns>
    public static bool CanEditDateTimeStr(string i_dateTimeStr) {
      DateTime result;
      try {

        // 表示用日時文字列からDateTime型のローカル時刻のオブジェクトを取得する.
        result = CDtBrowserConvertUtility.ParseToDateTime(i_dateTimeStr);
        // The parsed value is converted to local time, formatted with the current culture and
        // parsed back with TryParse. The result is false whenever that culture's format does not
        // round-trip.
        DateTime localDateTime = result.ToLocalTime();

        // ローカル時刻のDateTimeオブジェクトを文字列化するとカルチャー置換が発生し（"/"から"-"）、
        // 編集が不可となる事象が確認された為、文字列へ変換したものを再度解析して判定を行うように修正。（Main.Net-IWPF-017331に対する対応）
        return DateTime.TryParse(localDateTime.ToString(Thread.CurrentThread.CurrentCulture), out result);

      }
      catch (FormatException) {

        // 表示用日時文字列が書式から外れるなど、日付にパースできなかった場合.
        return false;
      }
    }

    /// <summary>
    /// 現在日時を編集可能かどうかを判定する.
    /// </summary>
    /// <returns>true:編集できる false:編集できない</returns>
    public static bool CanEditDateTime() {
      DateTime result;
      DateTime localDateTime = DateTime.Now;
      // DateTime.Now already has Kind Local, so ToLocalTime returns the same value. Only the
      // culture round-trip decides the result.
      localDateTime = localDateTime.ToLocalTime();
      if (DateTime.TryParse(localDateTime.ToString(Thread.CurrentThread.CurrentCulture), out result)) {
        return true;
      }
      return false;
    }

    /// <summary>
    /// プロパティデータが選択肢の項目みかどうかを判定する.
    /// </summary>
    /// <param name="i_itemProperty">プロパティデータ</param>
    /// <returns>true:選択肢の項目 false:選択肢の項目ではない</returns>
    [CLSCompliant(false)]
    public static bool IsChoiceProperty(CDtItemProperty i_itemProperty) {
      bool isChoice = false;
      if (i_itemProperty != null) {
        // A property is a choice only when its Format is string, its TextType is TextList and
        // ChoiceItems is not null. An empty ChoiceItems still counts.
        if (typeof(string).Equals(i_itemProperty.Format)) {
          //テキストとリストがあるもののみ選択肢
          if (DtTextType.TextList.Equals(i_itemProperty.TextType)) {
            if (i_itemProperty.ChoiceItems != null) {
              isChoice = true;
            }
          }
        }
      }
      return isChoice;
    }

    /// <summary>
    /// 互換性を維持するため、過去に問題を起こしたメソッドで発生した例外は無視する。
    /// </summary>
    /// <param name="i_ex">発生した例外</param>
    /// <returns>true:無視する false:無視しない</returns>
    public static bool CheckIgnoreUnhandledException(Exception i_ex) {

      // 特定箇所からの引数エラーが予見されるとき
      // ※以下は子アイテム設定属性値の表示。他に該当ケースがあれば、この限りではない。
      // ArgumentNullException
      //   TargetSite.Name == AsNonNullVisual
      //   StackTrace == *PresentationFramework.dll!System.Windows.Controls.VirtualizingStackPanel.CreateItemContainer
      // InvalidOperationException
      //   TargetSite.Name == System.Windows.Controls.Primitives.IItemContainerGenerator.StartAt
      //   StackTrace == *PresentationFramework.dll!System.Windows.Controls.VirtualizingStackPanel.CreateItemContainer
      if (i_ex == null) {
        // An exception is ignored only when three things all match: its type, its TargetSite name,
        // and a stack trace that mentions VirtualizingStackPanel. Anything else returns false, so
        // the caller handles it as usual.
        return false;
      } else if ((i_ex is ArgumentNullException) &&
        (i_ex.TargetSite != null) && 
        (i_ex.TargetSite.Name == "AsNonNullVisual") &&
        (i_ex.StackTrace.Contains("VirtualizingStackPanel"))) {

        // 無視
        CDtDefines.Logger.LogError("Ignored unhandledException(ArgumentNullException) from VirtualizingStackPanel.");
        return true;
      } else if ((i_ex is InvalidOperationException) &&
        (i_ex.TargetSite != null) && 
        (i_ex.TargetSite.Name == "System.Windows.Controls.Primitives.IItemContainerGenerator.StartAt") &&
        (i_ex.StackTrace.Contains("VirtualizingStackPanel"))) {

        // 無視
        CDtDefines.Logger.LogError("Ignored unhandledException(InvalidOperationException) from VirtualizingStackPanel.");
        return true;
      }
      return false;
    }

    /// <summary>
    /// DBManagerを起動する必要があるかどうかを判定します。
    /// </summary>
    /// <returns>true：起動が必要　　false：起動が不要</returns>
    public static bool IsStartDBManager() {
      try {
        // Any exception from the library manager is logged, and the result is treated as "no start
        // needed".
        CDtLibraryManager libraryManager = CDtLibraryManager.GetInstance();
        if (libraryManager != null) {
          return libraryManager.NeedStartDBManager();
        }
      } catch (Exception ex) {
        CDtDefines.Logger.LogErrorException(ex);
      }

      return false;
    }

    /// <summary>
    /// 指定された文字列が空文字もしくはホワイトスペース、改行のいずれかから構成されている
    /// または、空文字であるかを判定します。
    /// </summary>
    /// <param name="i_targetValue">判定対象の文字列</param>
    /// <returns>true：空文字である　　false：空文字でない</returns>
    public static bool IsEmptyTrimWhiteSpaceAndNewLine(string i_targetValue) {
      if (!string.IsNullOrEmpty(i_targetValue)) {

        char[] trimCharacters = {  
          ' ',
          '\u3000',
          '\t',
          '\n',
          '\r'
        };

        string trimValue = i_targetValue.Trim(trimCharacters);

        if (!string.IsNullOrEmpty(trimValue)) {
          return false;
        }
      }

      return true;
    }

    #region --- private Method ---

    /// <summary>
    /// 指定された拡張子かチェック
    /// </summary>
    /// <param name="i_targetPath">相対パス</param>
    /// <param name="i_extension">拡張子</param>
    /// <returns>true:同じ拡張子 false:違う拡張子</returns>
    private static bool isExtension(string i_targetPath, string i_extension) {

      try {
        // Path.GetExtension includes the leading dot and returns an empty string when the name has
        // none.
        string extention = Path.GetExtension(i_targetPath);
        // A name without an extension checked against a non-empty extension returns false. If both
        // are empty, control reaches Equals and returns true.
        if (string.IsNullOrEmpty(extention) && !string.IsNullOrEmpty(i_extension)) {
          return false;
        }

        if (!extention.Equals(i_extension, StringComparison.OrdinalIgnoreCase)) {
          return false;
        }

      } catch (ArgumentException e) {
        // An invalid path character raises ArgumentException, which is logged and reported as "not
        // this extension".
        CDtDefines.Logger.LogErrorException(e);
        return false;
      }

      return true;
    }

    /// <summary>
    /// 連結した禁止文字メッセージを取得します。
    /// </summary>
    /// <param name="i_chars">
    /// 連結する禁止文字
    /// </param>
    /// <param name="i_separator">
    /// 連結文字
    /// </param>
    /// <returns>
    /// 連結した禁止文字
    /// </returns>
    /// <exception cref="System.ArgumentException">
    /// 必須引数が指定されていません
    /// </exception>
    private static string joinInvalidChars(IEnumerable<char> i_chars, string i_separator) {
      // The message names the first argument that is null, checking i_chars before i_separator.
      if (i_chars == null || i_separator == null) {
        throw new System.ArgumentException(
            string.Format(Thread.CurrentThread.CurrentCulture, "Argument {0} is null.", i_chars == null ? "i_chars" : "i_separator"));
      }

      // IwFolderModel.InvalidCharsPropertyからのID返却時、下記文字が返却されてくる。（CR+LF）
      // 表示上、もしくはそれに付随する事象により、想定外の動作が行われている可能性が高い為、ロジックメソッドにてフィルタリングを行う。
      IEnumerable<char> removedControlChar = i_chars.Where((invalidChar) => !Char.IsControl(invalidChar));

      // Control characters such as CR and LF are filtered out before joining with single spaces.
      // For example, the characters 'a', '\r', '\n', '*' become "a *".
      return string.Join(" ", removedControlChar);
    }

    #endregion
  }
}
