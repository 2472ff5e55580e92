/*
 * Checks that a local or network folder can serve as a conversion library. ValidateLibraryPath
 * runs its checks in a fixed order, and each check throws its own exception type at the first
 * failure: the path must form an absolute URI and a valid DirectoryInfo; no segment may be one of
 * the NameRestrict names; the path must pass the network-connection, drive-type, length, existence
 * and location checks; a readable dtConverter.iwu must be present; and the utility parent/child
 * iwu checks must pass. Separately, CheckLibraryDuplicated compares a path with every
 * LibraryRootPath registered in Cabinets.xml, and IsValidLibraryName rejects an empty name with a
 * message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;
using System.Security;
using System.IO;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS.DMConvert
{
    using Exception = System.Exception;
  /// <summary>Library folder validator.</summary>
  class CDtLibraryValidator
  {
    /// <summary>max library path</summary>
    const int MAX_LIBRARY_PATH = 220;

    /// <summary>Convert library iwu name</summary>
    const string CONVERT_LIBRARY_IWU_NAME = "dtConverter.iwu";

    #region Properties

    /// <summary>
    /// Must be set before ValidateLibraryPath, because validateFolderName iterates it and a foreach
    /// over a null list throws NullReferenceException.
    /// </summary>
    internal IList<string> NameRestrict { get; set; }

    #endregion

    #region Public Methods

    #region Validate

    /// <summary>Validate Library.</summary>
    /// <param name="i_localFolerPath">Folder target.</param>
    public void ValidateLibraryPath(String i_localFolerPath)
    {
      // The order matters: the syntax and name checks are cheap, and validateFolderPath connects a
      // network share before it tests drive type and existence, which would otherwise fail on an
      // unconnected share.
      try
      {
        validateLibraryLocation(i_localFolerPath);

        validateFolderName(i_localFolerPath);

        validateFolderPath(i_localFolerPath);

        validateIwuFile(i_localFolerPath);

        // The parent and child iwu checks run only after this folder's own dtConverter.iwu has
        // been found and parsed.
        CDtAccessInfoUtility.CheckExistsIwuInParent(i_localFolerPath);

        CDtAccessInfoUtility.CheckExistsIwuInChildren(i_localFolerPath);
      }
      catch (PathTooLongException ex)
      {
        // Catches a PathTooLongException not already converted inside validateLibraryLocation or
        // validateIwuFile, and attaches the 220-character limit so the caller can report it.
        CDtPathTooLongException pe = CDtPathTooLongException.NewInstance("LibraryPath too long: ", ex);
        pe.SetProperty("MAX_LIBRARY_PATH", typeof(int), MAX_LIBRARY_PATH);
        throw pe;
      }
    }

    #endregion

    #endregion

    #region Private Methods

    #region Validate

    /// <summary>Validate local foler path.</summary>
    /// <param name="i_localFolerPath">Local folder path</param>
    private static void validateLibraryLocation(String i_localFolerPath)
    {
      Uri tempUri;
      // A rooted path such as C:\lib or \\server\share parses as an absolute file URI, while a
      // relative path such as lib\sub fails here with code 1.
      if (false == Uri.TryCreate(i_localFolerPath, UriKind.Absolute, out tempUri))
      {
        throw new CDtDMSException("LibraryPath is not Uri.", null, "CNV", 1);
      }

      try
      {
        DirectoryInfo di = new DirectoryInfo(i_localFolerPath);
        if (di == null)
        {
          throw new CDtDMSException("LibraryPath is invalid.", null, "CNV", 2);
        }
      }
      catch (ArgumentException ex)
      {
        // Codes 3 to 6 tell apart which DirectoryInfo constructor exception occurred, and each
        // keeps the original as the inner exception.
        throw new CDtDMSException("LibraryPath is invalid.", ex, "CNV", 3);
      }
      catch (SecurityException ex)
      {
        throw new CDtDMSException("LibraryPath is invalid.", ex, "CNV", 4);
      }
      catch (PathTooLongException ex)
      {
        throw new CDtDMSException("LibraryPath is invalid.", ex, "CNV", 5);
      }
      catch (NotSupportedException ex)
      {
        throw new CDtDMSException("LibraryPath is invalid.", ex, "CNV", 6);
      }
    }

    /// <summary>Validate folder name.</summary>
    /// <param name="i_localFolerPath">Local folder path</param>
    private void validateFolderName(String i_localFolerPath)
    {
      // The restriction checks below match only '/' separators.
      String path = CDtCommonFunctions.ReplaceSlashFromEn(i_localFolerPath);

      const String SLASH = "/";

      foreach (string name in NameRestrict)
      {
        string validate = SLASH + name + SLASH;
        string end = SLASH + name;

        // For a restricted name "con", "C:/a/con/b" matches the middle form and "C:/a/CON" matches
        // the end form, case-insensitively, while "C:/a/contents" matches neither, because both
        // forms need a '/' before the name and either a '/' or the end of the path after it.
        if (path.IndexOf(validate, StringComparison.OrdinalIgnoreCase) >= 0 ||
            path.EndsWith(end, StringComparison.OrdinalIgnoreCase))
        {
          CDtInvalidPathException e = CDtInvalidPathException.NewInstance("Contains invalid String.");
          // Reports the first restricted name in list order that matched.
          e.InvalidString = name;
          throw e;
        }
      }
    }

    /// <summary>Validate local folder path.</summary>
    /// <param name="i_localFolerPath">Local folder path</param>
    private static void validateFolderPath(string i_localFolerPath)
    {
      // For a network drive the connection is attempted first; if the user cancels, ConnectByWNet
      // returns false, while any other failure throws from inside ConnectByWNet.
      if (CDtWNetFunctions.IsNetworkDrive(i_localFolerPath) && false == ConnectByWNet(i_localFolerPath))
      {
        throw new CDtLibraryConnectionException("Connect canceled.");
      }

      if (false == isValidDrive(i_localFolerPath))
      {
        throw new CDtOperationDeniedException("LibraryPath is invalid.", null, "CNV", 8);
      }

      // Runs after the drive check, so the length check only sees paths on a fixed or network
      // drive or UNC paths.
      if (false == isValidatePathLength(i_localFolerPath))
      {
        throw new CDtDMSException("LibraryPath is invalid.", null, "CNV", 9);
      }

      if (false == Directory.Exists(i_localFolerPath))
      {
        throw CDtArgumentException.NewInstance("LibraryPath is invalid.");
      }

      if (isSystemRootOrHidden(i_localFolerPath))
      {
        throw CDtNotSupportedLocationException.NewInstance("LibraryPath is invalid.");
      }
    }

    /// <summary>Check dtConverter.iwu.</summary>
    /// <param name="i_localFolerPath">foler path</param>
    private static void validateIwuFile(String i_localFolerPath)
    {
      // dtConverter.iwuチェック
      String iwuPath = Path.Combine(i_localFolerPath, CONVERT_LIBRARY_IWU_NAME);

      // Only the file directly in the folder counts; a copy in a subfolder does not satisfy this
      // check.
      if (false == File.Exists(iwuPath))
      {
        throw CDtArgumentException.NewInstance("dtConverter.iwu is not found.");
      }
      var doc = new XmlDocument();

      try
      {
        // The document is loaded only to prove that the file exists and parses, and is then
        // discarded; every read failure becomes a CDtArgumentException that keeps the cause.
        CIwFile.Load(ref doc, iwuPath, false);
      }
      catch (XmlException e)
      {
        throw CDtArgumentException.NewInstance("dtConverter.iwu can not read.", e);
      }
      catch (PathTooLongException e)
      {
        throw CDtArgumentException.NewInstance("dtConverter.iwu can not read.", e);
      }
      catch (IOException e)
      {
        throw CDtArgumentException.NewInstance("dtConverter.iwut can not read.", e);
      }
      catch (UnauthorizedAccessException e)
      {
        throw CDtArgumentException.NewInstance("dtConverter.iwu can not read.", e);
      }
      catch (SecurityException e)
      {
        throw CDtArgumentException.NewInstance("dtConverter.iwu can not read.", e);
      }

    }

    #region Network Connection

    /// <summary>
    /// Connect network folder.
    /// </summary>
    /// <param name="targetPath">network folder path.</param>
    /// <returns>result</returns>
    [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
    private static Boolean ConnectByWNet(String targetPath)
    {
      int returnCode = CDtWNetFunctions.AddConnection(Process.GetCurrentProcess().MainWindowHandle, targetPath);
      // Win32Exception(returnCode).Message turns the return code into its system message text for
      // the log.
      CDtLogging.LogComment("WNetConnect was tried. : LibraryPath = {0},  returnCode = {1}, returnMessage = {2}", targetPath, returnCode.ToString(CultureInfo.InvariantCulture), new Win32Exception(returnCode).Message);

      // ERROR_CANCELLED
      if (returnCode.Equals(1223))
      {
        // A cancel returns false, so validateFolderPath raises CDtLibraryConnectionException
        // instead of a network-not-ready error.
        return false;
      }
      else if (!returnCode.Equals(0))
      {
        Win32Exception winEx = new Win32Exception(returnCode);
        // Any other nonzero code becomes CDtNetworkFolderUnReadyException, with the native code
        // passed as the error number.
        throw new CDtNetworkFolderUnReadyException(winEx.Message, winEx, "CNV", winEx.NativeErrorCode);
      }

      return true;
    }
    #endregion

    #region Other Validation

    /// <summary>
    /// Check whether the root of the target path is Fixed or Network.
    /// </summary>
    /// <param name="target">target path.</param>
    /// <returns>result</returns>
    private static Boolean isValidDrive(String target)
    {
      // UNC paths in either slash form have no drive letter, so they skip the drive-type test and
      // are accepted.
      if (false == target.StartsWith(@"\\", StringComparison.OrdinalIgnoreCase) &&
          false == target.StartsWith(@"//", StringComparison.OrdinalIgnoreCase))
      {
        // Not UNC
        String directoryRoot = Directory.GetDirectoryRoot(target);
        DriveInfo info = new DriveInfo(directoryRoot);
        // Removable, optical or RAM drives, for example, return false, which validateFolderPath
        // turns into CDtOperationDeniedException code 8.
        if (info.DriveType != DriveType.Fixed && info.DriveType != DriveType.Network)
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Validate target path is root and system.
    /// </summary>
    /// <param name="target">target path.</param>
    /// <returns>True: under the system root or hidden</returns>
    private static bool isSystemRootOrHidden(string target)
    {
      target = CDtCommonFunctions.ReplaceSlashFromEn(target);
      // SystemRootの下か
      string systemRootPath = CDtCommonFunctions.ReplaceSlashFromEn(Environment.GetEnvironmentVariable("SystemRoot"));
      // A plain prefix test after slash normalization: with SystemRoot C:\Windows, the path
      // C:\Windows\Temp is rejected.
      if (target.StartsWith(systemRootPath, StringComparison.OrdinalIgnoreCase))
      {
        return true;
      }

      DirectoryInfo info = new DirectoryInfo(target);
      // Only the target folder's own Hidden attribute is tested, not those of its ancestors.
      if (FileAttributes.Hidden.Equals(info.Attributes & FileAttributes.Hidden))
      {
        return true;
      }

      return false;
    }

    private static bool isValidatePathLength(String i_path)
    {
      String regex;
      if (i_path.StartsWith(@"\\", StringComparison.OrdinalIgnoreCase) ||
          i_path.StartsWith(@"//", StringComparison.OrdinalIgnoreCase))
      {
        regex = "^file:(.*)";

      }
      else
      {
        regex = "^file:///(.*)";
      }

      string letter = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(i_path);
      // True when the captured length is at most 220: a length of 220 gives 0 >= 0, which is true,
      // and 221 gives 0 >= 1, which is false.
      return 0 >= Regex.Match(letter, regex, RegexOptions.IgnoreCase).Result("$1").Length - MAX_LIBRARY_PATH;
    }
    #endregion

    #endregion
    #region Duplicate Check

    /// <summary>
    /// Check Duplicate.
    /// </summary>
    /// <param name="i_librarypath">target path.</param>
    internal static void CheckLibraryDuplicated(String i_librarypath)
    {
      if (isDuplicatedPath(i_librarypath))
      {
        // The exception carries the rejected path.
        throw CDtDuplicatedException.NewInstance("This uri is already registed.", i_librarypath);
      }
    }

    /// <summary>
    /// 引数で与えたライブラリパスが、既に登録されているライブラリとパスが重なるかをチェックを行います。
    /// </summary>
    /// <param name="i_libraryPath">The current library path.</param>
    /// <returns>True:duplicated | False:not duplicated</returns>
    internal static bool isDuplicatedPath(String i_libraryPath)
    {
      try
      {
        // Registered cabinets are read from DMS\Cabinets\Cabinets.xml under the neutral local
        // application data folder.
        String targetFile =
          CIwAppEnvironment.GetLocalAppDataPath("DMS", LocaleType.Neutral) + Path.DirectorySeparatorChar + "Cabinets" +
          Path.DirectorySeparatorChar + "Cabinets.xml";
        MemoryStream ms = null;
        XmlTextReader reader = null;

        try
        {
          var doc = new XmlDocument();
          CIwFile.Load(ref doc, targetFile, false);
          //XmlDocumentはストリームを渡す場合URIも指定しないとBaseUriが無くなって、リモートのスキーマを参照しに行くことがある。
          //そこでメモリストリームに乗っけて、ロードしなおす。
          ms = new MemoryStream();
          doc.Save(ms);
          ms.Seek(0, SeekOrigin.Begin);

          reader = new XmlTextReader(ms);
          // With no resolver, DTDs and external entities are not fetched while reading.
          reader.XmlResolver = null;
          // If no Cabinet element exists, the reader ends with an empty LocalName, the loop never
          // runs, and the method returns false.
          reader.ReadToDescendant("Cabinet");
          String registeredLibraryPath = null;
          while (reader.LocalName.Equals("Cabinet", StringComparison.OrdinalIgnoreCase))
          {
            registeredLibraryPath = reader.GetAttribute("LibraryRootPath");
            // Cabinets with a missing or empty LibraryRootPath are skipped rather than treated as
            // duplicates.
            if (false == String.IsNullOrEmpty(registeredLibraryPath)
                && isDuplicatedPath(i_libraryPath, registeredLibraryPath))
            {
              CDtLogging.LogComment("Input library path is duplicated.");
              return true;
            }
            // Moves to the next Cabinet at any depth; at the end of the document LocalName becomes
            // empty and the loop stops.
            reader.ReadToFollowing("Cabinet");
          }
        }
        finally
        {
          if (reader != null)
          {
            reader.Close();
            // Closing the reader also closes the memory stream, so ms is cleared to skip the
            // separate Dispose, which therefore runs only if the reader was never created.
            ms = null;
          }
          if (ms != null)
          {
            ms.Dispose();
          }
        }
      }
      catch (DirectoryNotFoundException ex)
      {
        /* ライブラリパス重複は、ファイル無しでも問題無い。ここでは、記録だけ。*/
        CDtLogging.LogComment("cabinets.xml not found. ex=:" + ex.GetType().FullName);
        // A missing Cabinets.xml or folder means nothing is registered, so the path is not a
        // duplicate.
        return false;
      }
      catch (FileNotFoundException ex)
      {
        /* ライブラリパス重複は、ファイル無しでも問題無い。ここでは、記録だけ。*/
        CDtLogging.LogComment("cabinets.xml not found. ex=:" + ex.GetType().FullName);
        return false;
      }
      catch (Exception ex)
      {
        CDtLogging.LogErrorException(ex);
        // Any other failure is logged and rethrown with its stack intact.
        throw;
      }

      return false;
    }

    /// <summary>
    /// 引数で渡された2つのライブラリパスが重複しているかチェックします。
    /// スラッシュ付きで一致しているときは重複判定とします。
    /// </summary>
    /// <param name="i_libraryPath">current library path.</param>
    /// <param name="i_registeredLibraryPath">registered library path.</param>
    /// <returns>True:duplicated | False:not dupulicated</returns>
    private static bool isDuplicatedPath(String i_libraryPath, String i_registeredLibraryPath)
    {
      // A null on either side counts as duplicated.
      if (null == i_libraryPath || null == i_registeredLibraryPath)
      {
        return true;
      }

      // 渡された入力値を改変する為、テンポラリ宣言
      String libraryRootPath = i_libraryPath;
      String registerdLibraryRootPath = i_registeredLibraryPath;

      // キャビネットファイルから取得したパスの最後にスラッシュがないとき、スラッシュを付け足す。
      const string SLASH = "/";
      if (false == libraryRootPath.EndsWith(SLASH, StringComparison.OrdinalIgnoreCase))
      {
        libraryRootPath += SLASH;
      }

      if (false == registerdLibraryRootPath.EndsWith(SLASH, StringComparison.OrdinalIgnoreCase))
      {
        registerdLibraryRootPath += SLASH;
      }

      // 完全一致するとき
      if (libraryRootPath.Equals(registerdLibraryRootPath, StringComparison.OrdinalIgnoreCase))
      {
        return true;
      }

      return false;
    }
    #endregion
    #endregion

    /// <summary>
    /// Check the library name. An empty name shows an error message.
    /// </summary>
    /// <param name="libraryName">library name.</param>
    /// <returns>True:valid | False:empty</returns>
    public static bool IsValidLibraryName(String libraryName)
    {
      if (String.IsNullOrEmpty(libraryName))
      {
        // Null or empty names are rejected, while a whitespace-only name passes and returns true.
        CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0025", new object[] { "ESMB070019"});
        return false;
      }
      return true;
    }

  }
}
