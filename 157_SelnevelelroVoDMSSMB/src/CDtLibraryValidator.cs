/*
 * Checks a candidate library location before it is added, showing a message box and returning
 * false at the first failed check. IsValidLibraryPath runs three checks in a fixed order: the
 * location must parse as an absolute URI, no path segment may be a restricted name, and the
 * folder-path checks must pass. The folder-path checks connect network drives and check drive
 * type, length, the system-root folder and existence. The two overloads differ only in which
 * window handle owns the network-connection prompt. NameRestrict must be assigned before either
 * instance overload is called.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;
using System.Windows;
using System.Windows.Interop;
using System.Security.Permissions;
using System.Diagnostics;
using System.ComponentModel;

namespace Selnevel.elroVo.DMS.SMB
{
    /// <summary>
    /// Validator of library
    /// </summary>
    class CDtLibraryValidator
    {
        /// <summary>
        /// max path length.
        /// </summary>
        private const int MAX_LIBRARY_PATH = 220;

        /// <summary>
        /// Must be set before IsValidLibraryPath is called; isValidFolderName iterates over it, so
        /// a null list throws.
        /// </summary>
        internal IList<string> NameRestrict { get; set; }

        /// <summary>
        /// Determine whether is valid library identification from library name
        /// </summary>
        /// <param name="libraryName">library name</param>
        /// <returns>true if valid</returns>
        public static bool IsValidLibraryName(string libraryName)
        {
            //check for argument
            if (string.IsNullOrEmpty(libraryName))
            {
                // Null or empty names fail; any other string, including whitespace, is accepted.
                CDtMessageBoxHelper.ShowMessageBox(false,
                  "MG_FLV_0025",
                  "ESMB070019");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determine whether is valid library path
        /// </summary>
        /// <param name="target">library id</param>
        /// <returns>true if valid</returns>
        public bool IsValidLibraryPath(string target)
        {
            // The checks stop at the first failure, so the user sees at most one message box per
            // call.
            if (!IsValidLibraryLocation(target))
            {
                return false;
            }

            if (!isValidFolderName(target))
            {
                return false;
            }
            if (!isValidFolderPath(target))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determine whether is valid library path
        /// </summary>
        /// <param name="target">library id</param>
        /// <returns>true if valid</returns>
        internal bool IsValidLibraryPath(string target, Window windowObject)
        {
            // This is the same sequence as the public overload, except that the given window owns
            // any network-connection prompt.
            if (!IsValidLibraryLocation(target))
            {
                return false;
            }

            if (!isValidFolderName(target))
            {
                return false;
            }
            if (!isValidFolderPath(target, windowObject))
            {
                return false;
            }

            return true;
        }

        #region privates

        /// <summary>
        /// Extract path name from location
        /// </summary>
        /// <param name="location">location</param>
        /// <returns>path name</returns>
        internal static string LocationToPathFullName(string location)
        {
            string value = null;

            value = getString(location, "^file:///(.*)");
            if (value != null) return value;

            value = getString(location, @"^file:\\\\\\(.*)");
            if (value != null) return value;

            value = getString(location, "^file:(//.*)");
            if (value != null) return value;

            value = getString(location, @"^file:(\\\\.*)");
            if (value != null) return value;

            // Input with none of the four prefixes is returned unchanged.
            return location;
        }

        /// <summary>
        /// Extract string from input by regular expression pattern
        /// </summary>
        /// <param name="input">target string</param>
        /// <param name="pattern">retular expression pattern</param>
        /// <returns>extracted string</returns>
        private static string getString(string input, string pattern)
        {
            string output = null;

            MatchCollection matches = Regex.Matches(input, pattern);
            if (matches != null && matches.Count > 0)
            {
                output = matches[0].Groups[1].Value;
            }

            return output;
        }

        /// <summary>
        /// Determine whether is valid library location 
        /// </summary>
        /// <param name="libraryName">path name</param>
        /// <returns>true if valid</returns>
        private static bool IsValidLibraryLocation(string libraryName)
        {
            Uri tempUri;
            // A relative path such as "Docs" is not an absolute URI and fails here with code
            // ESMB070030.
            if (!Uri.TryCreate(libraryName, UriKind.Absolute, out tempUri))
            {
                CDtMessageBoxHelper.ShowMessageBox(false,
                    "MG_FLV_0032",
                    libraryName, "ESMB070030");
                return false;
            }

            try
            {
                // A constructed DirectoryInfo is never null, so this returns true whenever the
                // constructor accepts the path; whether the folder exists is checked later, in
                // isValidFolderPath.
                DirectoryInfo tempInfo = new DirectoryInfo(libraryName);
                return tempInfo != null;
            }
            catch (ArgumentException)
            {
                CDtMessageBoxHelper.ShowMessageBox(false,
                    "MG_FLV_0032",
                    libraryName, "ESMB070031");
                return false;
            }
            catch (System.Security.SecurityException)
            {
                CDtMessageBoxHelper.ShowMessageBox(false,
                    "MG_FLV_0032",
                    libraryName, "ESMB070031");
                return false;
            }
            catch (PathTooLongException)
            {
                CDtMessageBoxHelper.ShowMessageBox(false,
                    "MG_FLV_0032",
                    libraryName, "ESMB070031");
                return false;
            }
            catch (NotSupportedException)
            {
                CDtMessageBoxHelper.ShowMessageBox(false,
                    "MG_FLV_0032",
                    libraryName, "ESMB070031");
                return false;
            }
        }

        /// <summary>
        /// Determine whether is valid path
        /// </summary>
        /// <param name="target">path name</param>
        /// <returns>true if valid</returns>
        private bool isValidFolderName(string target)
        {
            string tmpTarget = CDtCommonFunctions.ReplaceSlashFromEn(target);
            string separater = "/";

            // Restricted names match whole path segments only, compared case-insensitively: with
            // "tmp" restricted, "C:/a/tmp/b" and "C:/A/TMP" fail but "C:/a/tmpx" passes. The
            // search uses "/" as the separator on the ReplaceSlashFromEn result.
            foreach (string restrictName in this.NameRestrict)
            {
                string restrictPath1 = separater + restrictName + separater;
                string restrictPath2 = separater + restrictName;

                if (tmpTarget.IndexOf(restrictPath1, StringComparison.OrdinalIgnoreCase) >= 0 ||
                    tmpTarget.EndsWith(restrictPath2, StringComparison.OrdinalIgnoreCase))
                {
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0109", restrictName, "ESMB070024");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determine whether is valid path
        /// </summary>
        /// <param name="targetPath">path name</param>
        /// <returns>true if valid</returns>
        private static bool isValidFolderPath(string targetPath)
        {
            try
            {
                // For a network drive a connection is tried first; if the user cancels, false is
                // returned with no message, while other connection errors arrive as the exception
                // handled below.
                if (CDtWNetFunctions.IsNetworkDrive(targetPath) && !ConnectByWNet(targetPath))
                {
                    return false;
                }
            }
            catch (CDtNetworkFolderUnReadyException ex)
            {
                CDtLogging.LogErrorException(ex);
                Win32Exception innerException = ex.InnerException as Win32Exception;
                if (innerException == null)
                {
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0032", targetPath, "ESMB070007");
                }
                else
                {
                    // The native error code is appended as four hex digits; for example, error 67
                    // gives "ESMB070007_0043".
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0032", targetPath, "ESMB070007" + string.Format(CultureInfo.InvariantCulture, "_{0:X4}", innerException.NativeErrorCode));
                }
                return false;
            }

            // The later checks run after any network connection has been made, so the drive type
            // and Directory.Exists see the connected share; the order is drive type, path length,
            // system root, then existence.
            if (!isValidDrive(targetPath))
            {
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0154", "ESMB070021");
                return false;
            }

            if (!isValidatePathLength(targetPath))
            {
                CDtMessageBoxHelper.ShowMessageBox(false,
                                               "MG_FLV_0235",
                                               MAX_LIBRARY_PATH, "ESMB070008");
                return false;
            }

            if (isSystemRootFolder(targetPath))
            {
                CDtMessageBoxHelper.ShowMessageBox(false,
                      "MG_FLV_0154",
                      "ESMB070022");
                return false;
            }

            if (!Directory.Exists(targetPath))
            {
                CDtMessageBoxHelper.ShowMessageBox(false,
                       "MG_FLV_0032",
                       targetPath, "ESMB070007");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determine whether is valid path
        /// </summary>
        /// <param name="targetPath">path name</param>
        /// <returns>true if valid</returns>
        private static bool isValidFolderPath(string targetPath, Window windowObject)
        {
            try
            {
                if (CDtWNetFunctions.IsNetworkDrive(targetPath) && !ConnectByWNet(targetPath, windowObject))
                {
                    return false;
                }
            }
            catch (CDtNetworkFolderUnReadyException ex)
            {
                CDtLogging.LogErrorException(ex);
                Win32Exception innerException = ex.InnerException as Win32Exception;
                if (innerException == null)
                {
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0032", targetPath, "ESMB070007");
                }
                else
                {
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0032", targetPath, "ESMB070007" + string.Format(CultureInfo.InvariantCulture, "_{0:X4}", innerException.NativeErrorCode));
                }
                return false;
            }

            if (!isValidDrive(targetPath))
            {
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0154", "ESMB070021");
                return false;
            }

            if (!isValidatePathLength(targetPath))
            {
                CDtMessageBoxHelper.ShowMessageBox(false,
                                               "MG_FLV_0235",
                                               MAX_LIBRARY_PATH, "ESMB070008");
                return false;
            }

            if (isSystemRootFolder(targetPath))
            {
                CDtMessageBoxHelper.ShowMessageBox(false,
                      "MG_FLV_0154",
                      "ESMB070022");
                return false;
            }

            if (!Directory.Exists(targetPath))
            {
                CDtMessageBoxHelper.ShowMessageBox(false,
                       "MG_FLV_0032",
                       targetPath, "ESMB070007");
                return false;
            }

            return true;
        }

        /// <summary>
        /// connect target by WNetAddConnection2
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand,Flags = SecurityPermissionFlag.SerializationFormatter)]
        private static bool ConnectByWNet(string targetPath)
        {
            const int ERROR_CANCELLED = 1223; //The user canceled the operation.
            // The process's main window owns any credential prompt. Code 1223 (cancel) returns
            // false, 0 returns true, and any other code throws wrapped in a Win32Exception so the
            // caller can read the native code.
            int returnCode = CDtWNetFunctions.AddConnection(Process.GetCurrentProcess().MainWindowHandle, targetPath);
            CDtLogging.LogComment("WNetConnect was tried. : LibraryPath = {0},  returnCode = {1}, returnMessage = {2}", targetPath, returnCode.ToString(CultureInfo.InvariantCulture), new Win32Exception(returnCode).Message);
            if (returnCode.Equals(ERROR_CANCELLED))
            {
                return false;
            }
            else if (!returnCode.Equals(0))
            {
                throw CDtNetworkFolderUnReadyException.NewInstance("couldn't connect this library.", new Win32Exception(returnCode));
            }
            return true;
        }

        /// <summary>
        /// connect target by WNetAddConnection2
        /// </summary>
        private static bool ConnectByWNet(string targetPath, Window windowObject)
        {
            const int ERROR_CANCELLED = 1223; //The user canceled the operation.
            // WindowInteropHelper supplies the native handle of the given WPF window, so the
            // prompt is owned by that window rather than by the process's main window.
            int returnCode = CDtWNetFunctions.AddConnection(new WindowInteropHelper(windowObject).Handle, targetPath);
            CDtLogging.LogComment("WNetConnect was tried. : LibraryPath = {0},  returnCode = {1}, returnMessage = {2}", targetPath, returnCode.ToString(CultureInfo.InvariantCulture), new Win32Exception(returnCode).Message);
            if (returnCode.Equals(ERROR_CANCELLED))
            {
                return false;
            }
            else if (!returnCode.Equals(0))
            {
                throw CDtNetworkFolderUnReadyException.NewInstance("couldn't connect this library.", new Win32Exception(returnCode));
            }
            return true;
        }

        /// <summary>
        /// Determine whether is valid drive
        /// </summary>
        /// <param name="target">path name</param>
        /// <returns>true if valid</returns>
        private static bool isValidDrive(string target)
        {
            // Paths starting with "\\" or "//" skip the drive check; local paths pass only on
            // fixed or network drives, so removable, optical, RAM and unknown drives are rejected.
            if (!target.StartsWith(@"\\", StringComparison.OrdinalIgnoreCase) &&
                !target.StartsWith("//", StringComparison.OrdinalIgnoreCase))
            {
                DriveInfo tempInfo = new DriveInfo(Directory.GetDirectoryRoot(target));
                if (tempInfo.DriveType != DriveType.Fixed &&
                    tempInfo.DriveType != DriveType.Network)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determine whether is system root folder
        /// </summary>
        /// <param name="target">path name</param>
        /// <returns>true if valid</returns>
        private static bool isSystemRootFolder(string target)
        {
            target = CDtCommonFunctions.ReplaceSlashFromEn(target);
            string systemRootFolder = CDtCommonFunctions.ReplaceSlashFromEn(Environment.GetEnvironmentVariable("SystemRoot"));

            // A case-insensitive prefix match on SystemRoot, so the Windows folder and every
            // folder beneath it are rejected.
            if (target.StartsWith(systemRootFolder, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check target length
        /// </summary>
        /// <param name="i_path">target</param>
        /// <returns>ok or ng</returns>
        private static bool isValidatePathLength(string i_path)
        {
            string pattern;
            if (i_path.StartsWith(@"\\", StringComparison.OrdinalIgnoreCase) ||
                i_path.StartsWith("//", StringComparison.OrdinalIgnoreCase))
            {
                pattern = "^file:(.*)";
            }
            else
            {
                pattern = "^file:///(.*)";
            }

            string replaceResult = Regex.Match(CDtCommonFunctions.ConvertFromLocalPathToCabinetId(i_path), pattern, RegexOptions.IgnoreCase).Result("$1");
            return replaceResult.Length <= MAX_LIBRARY_PATH;
        }
        #endregion privates
    }
}
