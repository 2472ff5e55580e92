/*
 * Keeps the local record of checked-out documents: CheckoutFolderMgn.xml lists downloaded files
 * with their cabinet, location, times and cabinet flags, and the find, update, remove and write
 * methods read, change and rewrite that whole list while holding s_fileLockObj. Before a file is
 * opened, CanStartProcess and CanOfficeApplicationStartProcess resolve the launching executable
 * and match its file name against regex patterns that readProcessXmlSetting loads once into static
 * fields. IsNotSupportedApplication checks Word and Excel installs against the Office registry
 * keys. Other helpers build unique checkout paths, clean the read-only download folder, map
 * cabinet flags to a checkout mode and refresh tree view caches.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.OfficeInterop;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DMS.Exception;
using Microsoft.Win32;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// Class for auto check-in
    /// </summary>
    public static class CDtAutoCheckInUtility
    {
        /// <summary>
        /// FileManageFolder constant path.
        /// </summary>
        public static readonly string ReadOnlyFolder = CDtBrowserApplicationPathManager.TemporaryPath + @"\" + CDtBrowserDataFileConstants.DOWNLOAD_CHECKOUT_READONLY_FOLDERNAME;

        /// <summary>
        /// Convert to PDF Folder
        /// </summary>
        public static readonly string TempPdfFolder = CDtBrowserApplicationPathManager.TemporaryPath + @"\" + CDtBrowserDataFileConstants.DOWNLOAD_TEMP_PDF_FOLDERNAME;

        /// <summary>ActionControlProcessNameList.</summary>
        private static string[] s_controlProcessNameList = null;

        /// <summary>ProcessNameList.</summary>
        private static string[] s_monitorProcessNameList = null;

        /// <summary>File Lock Object</summary>
        private static readonly object s_fileLockObj = new object();

        /// <summary>OfficeApp Word process name valid for file close monitoring.</summary>
        private static string s_wordAppMonitorProcessName = null;

        /// <summary>OfficeApp Excel process name valid for file close monitoring.</summary>
        private static string s_excelAppMonitorProcessName = null;

        #region Constant
        /// <summary>OfficeApp version registry sub key.</summary>
        private const string OFFICE_REGISTRY_KEY = @"SOFTWARE\{0}Microsoft\Office";

        /// <summary>OfficeApp install root registry sub key.</summary>
        private const string INSTALLROOT_REGISTRY_KEY = @"{0}\{1}\InstallRoot";

        /// <summary>Wow6432Node app registry path.</summary>
        private const string APP_6432NODE = @"Wow6432Node\";

        /// <summary>OfficeApp install path registry key.</summary>
        private const string PATH_REGISTRY_VALUE = "Path";

        /// <summary>OfficeApp kinds.</summary>
        private static readonly string[] OFFICE_APP_KIND = { "Word", "Excel" };

        /// <summary>OfficeApp executable file names.</summary>
        private static readonly string[] OFFICE_APP_EXE = { "WINWORD.EXE", "EXCEL.EXE" };

        /// <summary>Office2003 version number.</summary>
        private const double OFFICE2003_VERSION = 11.0;
        #endregion Constant

        /// <summary>
        /// Stock ProcessName
        /// Verify that the application is running.
        /// </summary>
        /// <param name="i_filePath">Opened file</param>
        /// <param name="applicationPath">Application path for file execution</param>
        /// <param name="checkoutMode">checkout mode</param>
        /// <returns>Determination Results</returns>
        public static DtCanStartType CanStartProcess(string i_filePath, string applicationPath, DtCheckoutMode checkoutMode)
        {
            string filePath = applicationPath;
            try
            {
                // getApplicationPath keeps a non-empty caller path as given and otherwise resolves
                // the executable associated with i_filePath, so the initial value of filePath is
                // only a placeholder until this line runs.
                filePath = getApplicationPath(i_filePath, applicationPath);
                // An empty result means neither the shell association nor the Office fallback
                // produced an executable, so there is nothing that could be launched or monitored.
                if (string.IsNullOrEmpty(filePath))
                {
                    return DtCanStartType.ApplicationNG;
                }

                // When checkIn, perform the determination processing of the monitoring process.
                if (CDtUserSettings.SystemSettingXmlDocument.IsAutoCheckIn.Equals(true))
                {
                    // Only these three modes take part in the duplicate-start and monitor checks;
                    // LOCAL_DIRECTEDIT and INIT skip them and end as MonitorNG at the bottom, as
                    // does every mode when auto check-in is off.
                    if (checkoutMode.Equals(DtCheckoutMode.LOCAL_CHECKINMANAGEMENT) ||
                        checkoutMode.Equals(DtCheckoutMode.NETWORK_CHECKINMANAGEMENT) ||
                        checkoutMode.Equals(DtCheckoutMode.NETWORK_DIRECTEDIT))
                    {
                        // XMLのプロセス情報読込み処理.
                        if (!readProcessXmlSetting())
                        {
                            // canStartProcess and canMonitorProcess index the static pattern
                            // arrays directly, so the settings must be loaded before either runs;
                            // a failed load stops here with XmlNG.
                            return DtCanStartType.XmlNG;
                        }

                        // Duplicate startup control process start determination process.
                        if (!canStartProcess(filePath))
                        {
                            // Duplicate startup check at the time of checkout is not permitted.
                            return DtCanStartType.MultiNG;
                        }

                        // Detect and check Document model monitoring process launched from DocMonitor.
                        if (canMonitorProcess(filePath))
                        {
                            // Reached only after no running process blocked the start and the
                            // executable name matched a MonitorValid pattern; the order matters
                            // because a blocked start returns MultiNG before the monitor test is
                            // made.
                            return DtCanStartType.MonitorOK;
                        }
                    }
                }
            }
            catch (ArgumentException exp)
            {
                // Path.GetFileName and Regex.IsMatch report bad paths or patterns with
                // ArgumentException; the error is logged and the caller gets MonitorNG instead of
                // an exception.
                CDtDefines.Logger.LogErrorException(exp);
                return DtCanStartType.MonitorNG;
            }

            // Default outcome: auto check-in disabled, a mode outside the three above, or an
            // executable that matches no monitor pattern.
            return DtCanStartType.MonitorNG;
        }

        /// <summary>
        /// Check office application that start process valid for file close monitoring.
        /// </summary>
        /// <param name="i_filePath">Opened file</param>
        /// <param name="applicationPath">Application path for file execution</param>
        /// <returns>Office application type(not support type of office application is returned as default value)</returns>
        [CLSCompliant(false)]
        public static DtOfficeApplicationType CanOfficeApplicationStartProcess(string i_filePath, string applicationPath)
        {
            string filePath = applicationPath;
            try
            {
                // Resolves the executable the same way as CanStartProcess; the Word and Excel
                // patterns are then tested against its file name only, not the full path.
                filePath = getApplicationPath(i_filePath, applicationPath);
                if (string.IsNullOrEmpty(filePath))
                {
                    return DtOfficeApplicationType.None;
                }

                // reload setting xml for setting changed.
                readProcessXmlSetting();

                // The return value of readProcessXmlSetting is not checked here. If the Word or
                // Excel pattern was never loaded it is null, Regex.IsMatch throws
                // ArgumentNullException, and the ArgumentException handler below turns that into
                // None.
                string filename = Path.GetFileName(filePath);

                // 取得したプロセスがWordだった場合はWordタイプを返却.
                if (Regex.IsMatch(filename, s_wordAppMonitorProcessName))
                {
                    // Word is tested first, so a file name that matches both patterns is reported
                    // as Word.
                    return DtOfficeApplicationType.Word;
                }

                // 取得したプロセスがExcelだった場合はExcelタイプを返却.
                if (Regex.IsMatch(filename, s_excelAppMonitorProcessName))
                {
                    return DtOfficeApplicationType.Excel;
                }
            }
            catch (ArgumentException exp)
            {
                // ファイル名に無効な文字（"<"　または　">"）が含まれていないかチェックする.
                CDtDefines.Logger.LogErrorException(exp);
                // Logged and mapped to None so the caller receives a value rather than an
                // exception.
                return DtOfficeApplicationType.None;
            }
            catch (Win32Exception)
            {
                // Win32Exception and InvalidOperationException are swallowed without logging and
                // also give None.
                return DtOfficeApplicationType.None;
            }
            catch (InvalidOperationException)
            {
                return DtOfficeApplicationType.None;
            }

            // No pattern matched: the executable is neither the configured Word nor the configured
            // Excel process.
            return DtOfficeApplicationType.None;
        }

        /// <summary>
        /// Check SupportedApplication.version.
        /// </summary>
        /// <param name="i_fullPath">Opened file FullPath[not Null require]</param>
        /// <returns>if true(not checking type): MS2003 or earlier</returns>
        public static bool IsNotSupportedApplication(string i_fullPath)
        {
            // status is only a short tag for the log line in finally; it records which branch
            // decided the result, for example 031 for an executable that is not Word or Excel, and
            // has no effect on the return value.
            string status = string.Empty;
            RegistryKey registryKey = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(), null);
                // Passing null as the application path forces the lookup of the executable
                // associated with the file, so the check reflects what the shell would launch.
                string filePath = getApplicationPath(i_fullPath, null);
                if (string.IsNullOrEmpty(filePath))
                {
                    status = "011";
                    return true;
                }

                FileInfo apptInfo = new FileInfo(filePath);
                // The FileInfo serves the existence test here and also supplies Name and
                // DirectoryName for the executable and registry comparisons below.
                if (!apptInfo.Exists)
                {
                    status = "021";
                    return true;
                }

                // Check whether the application is OfficeApplication
                int appKind = 0;
                // After the loop appKind is the index of the matching executable in OFFICE_APP_EXE
                // (0 for WINWORD.EXE, 1 for EXCEL.EXE) and selects the same index in
                // OFFICE_APP_KIND; if nothing matched it equals the array length.
                for (; appKind < OFFICE_APP_EXE.Length; appKind++)
                {
                    if (apptInfo.Name.Equals(OFFICE_APP_EXE[appKind], StringComparison.OrdinalIgnoreCase))
                    {
                        break;
                    }
                }

                // Any executable other than Word or Excel is reported as not supported, so only
                // those two go on to the version check.
                if (appKind >= OFFICE_APP_EXE.Length)
                {
                    status = "031";
                    return true;
                }

                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "OpenFile={0} OpenApp={1}", i_fullPath, apptInfo.FullName);

                // Check whether the OfficeVersion is2003或MS2003
                string regPath = string.Empty;
                // On a 64-bit OS the Wow6432Node branch is opened, giving
                // SOFTWARE\Wow6432Node\Microsoft\Office; otherwise the format yields
                // SOFTWARE\Microsoft\Office.
                if (Environment.Is64BitOperatingSystem)
                {
                    regPath = string.Format(CultureInfo.InvariantCulture, OFFICE_REGISTRY_KEY, APP_6432NODE);
                    registryKey = Registry.LocalMachine.OpenSubKey(regPath);
                }
                else
                {
                    regPath = string.Format(CultureInfo.InvariantCulture, OFFICE_REGISTRY_KEY, string.Empty);
                    registryKey = Registry.LocalMachine.OpenSubKey(regPath);
                }

                // A missing Office key skips the scan and ends at OK1, so the application counts
                // as supported.
                if (registryKey != null)
                {
                    // Check whether appl path exists in OfficeVersion
                    string[] versions = registryKey.GetSubKeyNames();
                    foreach (string version in versions)
                    {
                        double ver = 0.0;
                        // Only subkey names that parse as numbers, such as 16.0, are treated as
                        // versions; other names are skipped.
                        if (double.TryParse(version, out ver))
                        {
                            // Builds the relative key version\kind\InstallRoot under the opened
                            // Office key, for example 16.0\Excel\InstallRoot when appKind is 1.
                            regPath = string.Format(CultureInfo.InvariantCulture, INSTALLROOT_REGISTRY_KEY, version, OFFICE_APP_KIND[appKind]);
                            RegistryKey instRootKey = registryKey.OpenSubKey(regPath);
                            if (instRootKey != null)
                            {
                                string appPath = instRootKey.GetValue(PATH_REGISTRY_VALUE) as string;
                                if (!string.IsNullOrEmpty(appPath))
                                {
                                    // FileInfo.DirectoryName carries no trailing separator except
                                    // at a drive root, so one is trimmed from the registry value
                                    // before the case-insensitive comparison; C:\Office\ becomes
                                    // C:\Office.
                                    if (appPath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase))
                                    {
                                        appPath = appPath.TrimEnd(Path.DirectorySeparatorChar);
                                    }

                                    // Check whether appl match the application path of the applicable version
                                    if (apptInfo.DirectoryName.Equals(appPath, StringComparison.OrdinalIgnoreCase))
                                    {
                                        // 2003(11.0) or higher if true(except for checking types) or MS2003
                                        if (ver >= OFFICE2003_VERSION)
                                        {
                                            // Trace: subkey 16.0 parses to 16.0, which is at least
                                            // OFFICE2003_VERSION (11.0), so the install is
                                            // supported and false is returned; a subkey 10.0 with
                                            // the same path would reach 041 and return true.
                                            status = "OK0";
                                            return false;
                                        }

                                        status = "041";
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }

                // No version's InstallRoot matched the executable's folder, for example a copy
                // outside the registered install paths, and this case is also treated as
                // supported.
                status = "OK1";
                return false;
            }
            catch (Exception exp)
            {
                // Any failure, registry access errors included, is logged and replaced by
                // CDtOpenException, so callers see one exception type from this check.
                CDtDefines.Logger.LogErrorException(exp);
                throw new CDtOpenException("SupportedApplication Check Error");
            }
            finally
            {
                // Closing in finally covers every return path above, including the early ones
                // before the key was opened.
                if (registryKey != null)
                {
                    registryKey.Close();
                }

                CDtDefines.Logger.LogFunctionEnd(typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(), "Result={0}", status);
            }
        }

        /// <summary>
        /// ファイルアイテムの更新時刻で更新判定を行う
        /// </summary>
        /// <param name="i_fileItem">FileItem⾃⾝</param>
        /// <returns>判定結果 true:参照更新  false:参照更新しない</returns>
        [CLSCompliant(false)]
        public static bool IsUpdateServerTime(CDtItem i_fileItem)
        {
            // A null item goes through the shared argument validator before Location is read
            // below.
            if (i_fileItem == null)
            {
                i_fileItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_fileItem, "i_fileItem");
            }

            bool ret = false;
            // FindFileItemBind returns a default struct when no entry matches, and its CabinetId
            // is null, so an item without a management entry is reported as not updated.
            DtFileItemBind fileItemBind = FindFileItemBind(i_fileItem.Location);
            if (string.IsNullOrEmpty(fileItemBind.CabinetId))
            {
                return ret;
            }

            // checkoutModeForTime mirrors createFileItemBind, which stores Modified as ServerTime
            // for network direct edit and LastModified otherwise, so each comparison below uses
            // the field that was recorded.
            bool checkoutModeForTime = true;
            if (fileItemBind.NetworkDirectEdit)
            {
                checkoutModeForTime = false;
            }

            // Modifiedのチェック
            if (!fileItemBind.ServerTime.Equals(i_fileItem.LastModified) & checkoutModeForTime)
            {
                // For entries that are not network direct edit, the server's LastModified differs
                // from the value recorded at download, so the server copy changed after checkout.
                ret = true;
            }

            // LastModifiedのチェック
            if (!fileItemBind.ServerTime.Equals(i_fileItem.Modified) && !checkoutModeForTime)
            {
                // Network direct edit entries compare against Modified instead; only one of the
                // two tests can apply because checkoutModeForTime selects it.
                ret = true;
            }

            // The log lines are diagnostic only and do not change ret.
            if (!fileItemBind.NetworkDirectEdit)
            {
                CDtDefines.Logger.LogComment(
                    CIwLogger.LogLevel.LEVEL_CAUTION,
                    "CheckTime:File={0} ServerTime={1} ModifiedTime={2} at {3}",
                    i_fileItem.Location,
                    fileItemBind.ServerTime.ToString(),
                    i_fileItem.Modified.ToString(),
                    typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName());
            }
            else
            {
                CDtDefines.Logger.LogComment(
                    CIwLogger.LogLevel.LEVEL_CAUTION,
                    "CheckTime:File={0} ServerTime={1} LastModifiedTime={2} at {3}",
                    i_fileItem.Location,
                    fileItemBind.ServerTime.ToString(),
                    i_fileItem.LastModified.ToString(),
                    typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName());
            }

            return ret;
        }

        /// <summary>
        /// 編集禁⽌フォルダのファイルパスを⼊⼒して管理ファイルの該当⾏を削除する
        /// </summary>
        /// <param name="i_location">Location.</param>
        /// <param name="i_deleteFilePath">DowsloadしたFileのパス</param>
        /// <param name="i_processType">Process type.</param>
        /// Value:false
        /// ⽤途:管理ファイルからチェックアウト情報が削除されたことを確認しているため
        /// <returns>Result Type</returns>
        public static CDtResultData RemoveFileItemBind(string i_location, string i_deleteFilePath, DtProcessType i_processType)
        {
            // Convenience overload that checks the lock file before removing the entry.
            return RemoveFileItemBind(i_location, i_deleteFilePath, i_processType, true);
        }

        /// <summary>
        /// 指定フォルダのファイルパスを⼊⼒して管理ファイルの該当⾏を削除する
        /// </summary>
        /// <param name="i_location">Location.</param>
        /// <param name="i_deleteFilePath">DowsloadしたFileのパス</param>
        /// <param name="i_processType">Process type.</param>
        /// <param name="i_ischeckLockFile">ロックファイル存在確認を行うフラグ</param>
        /// <returns>Result Type</returns>
        public static CDtResultData RemoveFileItemBind(string i_location, string i_deleteFilePath, DtProcessType i_processType, bool i_ischeckLockFile)
        {
            // Defaults to normal mode, in which the local file is deleted together with its entry.
            return RemoveFileItemBind(i_location, i_deleteFilePath, i_processType, i_ischeckLockFile, false);
        }

        /// <summary>
        /// 指定フォルダのファイルパスを⼊⼒して管理ファイルの該当⾏を削除する
        /// </summary>
        /// <param name="i_location">Location.</param>
        /// <param name="i_deleteFilePath">DowsloadしたFileのパス</param>
        /// <param name="i_processType">Process type.</param>
        /// <param name="i_ischeckLockFile">ロックファイル存在確認を行うフラグ</param>
        /// <param name="i_isProcessMonitorMode">Is process monitor mode</param>
        /// <returns>Result Type</returns>
        public static CDtResultData RemoveFileItemBind(string i_location, string i_deleteFilePath, DtProcessType i_processType, bool i_ischeckLockFile, bool i_isProcessMonitorMode)
        {
            // Finds the management entry for i_location, removes it from the list, deletes the
            // local file (except in process monitor mode) and its folder once empty, then rewrites
            // the management file; failures are reported through result rather than thrown.
            CDtResultData result = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(), "File={0}", i_deleteFilePath);

                // Location and FilePath Check
                DtProcessType processType = DtProcessType.Check;
                // Check mode performs no file or list access: it only echoes the location and the
                // path back in DetailData as a two-element collection, in that order.
                if (processType.Equals(i_processType))
                {
                    Collection<object> detail = new Collection<object>();
                    detail.Add(i_location);
                    detail.Add(i_deleteFilePath);
                    result.DetailData = detail;
                    return result;
                }

                // Argument check
                if (string.IsNullOrEmpty(i_location) && string.IsNullOrEmpty(i_deleteFilePath))
                {
                    // With both arguments empty there is nothing to match, and the freshly
                    // constructed result is returned unchanged.
                    return result;
                }

                // XMLファイルからチェックアウト対象情報を取得
                lock (s_fileLockObj)
                {
                    // Reading, removing and writing back happen inside one lock so no other thread
                    // of this process can rewrite the file in between; Monitor locks are
                    // reentrant, so the nested locks in ReadCheckoutMgnFile and
                    // WriteCheckoutMgnFile do not block this thread.
                    Collection<DtFileItemBind> urlList = ReadCheckoutMgnFile();

                    // 削除対象のデータを取得
                    DtFileItemBind deletedFileItem = default(DtFileItemBind);

                    // 削除対象があるかを見るフラグ
                    bool checkDelete = false;
                    try
                    {
                        // Matching uses only i_location: an entry matches by EqualsLocation, or by
                        // comparing its Path with the normalized full path of i_location.
                        // i_deleteFilePath takes no part in matching, so a call with an empty
                        // location matches nothing and ends with the 001 error.
                        foreach (DtFileItemBind fileItemBind in urlList)
                        {
                            if (!string.IsNullOrEmpty(i_location))
                            {
                                if (!string.IsNullOrEmpty(fileItemBind.Location))
                                {
                                    // If location is include，Delete the onlyone
                                    if (fileItemBind.EqualsLocation(i_location))
                                    {
                                        // The entry is remembered even when the lock check fails,
                                        // but only a successful removal sets checkDelete.
                                        deletedFileItem = fileItemBind;
                                        // CheckLockFile returns false while the file is locked.
                                        // With i_ischeckLockFile set, the loop stops without
                                        // removing and the 001 error follows; without it the entry
                                        // is removed anyway.
                                        if (!CheckLockFile(fileItemBind.Path))
                                        {
                                            if (i_ischeckLockFile)
                                            {
                                                break;
                                            }
                                        }

                                        // The break must follow Remove at once, because continuing
                                        // to enumerate a Collection after it was modified throws
                                        // InvalidOperationException.
                                        urlList.Remove(fileItemBind);
                                        checkDelete = true;
                                        break;
                                    }

                                    // Check whether the fileInfo.Path is same as the FullPath of the input information
                                    string formedFileURL = GetFullPath(i_location);
                                    // An entry whose Location did not match is still tried by
                                    // path, since i_location may be a local file path; a
                                    // non-rooted i_location gives an empty string and cannot
                                    // match.
                                    if (string.IsNullOrEmpty(formedFileURL) || !fileItemBind.Path.Equals(formedFileURL, StringComparison.OrdinalIgnoreCase))
                                    {
                                        continue;
                                    }

                                    deletedFileItem = fileItemBind;
                                    if (!CheckLockFile(fileItemBind.Path))
                                    {
                                        if (i_ischeckLockFile)
                                        {
                                            break;
                                        }
                                    }

                                    urlList.Remove(fileItemBind);
                                    checkDelete = true;
                                    break;
                                }

                                // Locationのないファイルのチェック
                                string noLoccheckformedFileURL = GetFullPath(i_location);
                                // Reached when the entry has no Location, so a path comparison is
                                // the only way to match it. Example: i_location C:\co\12\a.docx
                                // matches an entry with Path c:\CO\12\a.docx because the
                                // comparison ignores case.
                                if (string.IsNullOrEmpty(noLoccheckformedFileURL) || !fileItemBind.Path.Equals(noLoccheckformedFileURL, StringComparison.OrdinalIgnoreCase))
                                {
                                    continue;
                                }

                                deletedFileItem = fileItemBind;
                                if (!CheckLockFile(fileItemBind.Path))
                                {
                                    if (i_ischeckLockFile)
                                    {
                                        break;
                                    }
                                }

                                urlList.Remove(fileItemBind);
                                checkDelete = true;
                                break;
                            }

                            // Check whether the fileInfo.Path is same as the FullPath of the input information
                            string formedURL = GetFullPath(i_location);
                            if (!string.IsNullOrEmpty(formedURL) && fileItemBind.Path.Equals(formedURL, StringComparison.OrdinalIgnoreCase))
                            {
                                deletedFileItem = fileItemBind;
                                if (!CheckLockFile(fileItemBind.Path))
                                {
                                    if (i_ischeckLockFile)
                                    {
                                        break;
                                    }
                                }

                                urlList.Remove(fileItemBind);
                                checkDelete = true;
                                break;
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        // A failure while scanning, for example in the lock check, returns a
                        // SystemError with code 031; the management file is untouched because
                        // nothing has been written yet.
                        CDtDefines.Logger.LogErrorException(exp);
                        result.Result = DtResultType.Error;
                        result.ErrorType = DtResultErrorType.SystemError;
                        result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exp, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
                        return result;
                    }

                    // If the element to be deleted does not exist
                    if (!checkDelete)
                    {
                        // No entry was removed, either because none matched or because the lock
                        // check stopped the loop, and the management file is not rewritten.
                        result.Result = DtResultType.Error;
                        result.ErrorType = DtResultErrorType.Error;
                        result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_COF_0001", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                        return result;
                    }
                    // From here on the file path comes from the removed entry rather than from the
                    // caller, so the file handled is the one the management file recorded.
                    i_deleteFilePath = deletedFileItem.Path;

                    // If DeletePath contains a file, Delete after confirming the property
                    if (File.Exists(i_deleteFilePath))
                    {
                        // deleteFileAttr keeps the original attributes so a failure after clearing
                        // ReadOnly can restore them; info stays null unless the attributes were
                        // actually changed.
                        FileAttributes deleteFileAttr = FileAttributes.Normal;
                        FileInfo info = null;
                        try
                        {
                            deleteFileAttr = File.GetAttributes(i_deleteFilePath);
                            // File.Delete refuses read-only files, so the ReadOnly flag is cleared
                            // first.
                            if ((deleteFileAttr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                            {
                                info = new FileInfo(i_deleteFilePath);
                                info.Attributes = FileAttributes.Normal;
                                CDtDefines.Logger.LogWarning("Attributes:{0} at {1}", deleteFileAttr, typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName());
                                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "DeleteFile:{0}", i_deleteFilePath);
                            }
                        }
                        catch (IOException exp)
                        {
                            // Attribute errors are logged and the original attributes restored
                            // where they had been changed; the method still goes on to the delete
                            // step.
                            CDtDefines.Logger.LogErrorException(exp);
                            if (info != null)
                            {
                                info.Attributes = deleteFileAttr;
                            }
                        }
                        catch (SecurityException exp)
                        {
                            CDtDefines.Logger.LogErrorException(exp);
                            if (info != null)
                            {
                                info.Attributes = deleteFileAttr;
                            }
                        }
                        catch (UnauthorizedAccessException exp)
                        {
                            CDtDefines.Logger.LogErrorException(exp);
                            if (info != null)
                            {
                                info.Attributes = deleteFileAttr;
                            }
                        }

                        // In process monitor mode the local file stays in place, while its entry
                        // is still removed from the list and the list written back.
                        if (!i_isProcessMonitorMode)
                        {
                            // Delete
                            try
                            {
                                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "DeleteFile:{0} at {1}", i_deleteFilePath, typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName());
                                File.Delete(i_deleteFilePath);
                                // The command log records the path through GetHashCodePath rather
                                // than as plain text.
                                CDtDefines.Logger.LogCommand(
                                    false,
                                    "DeleteItem",
                                    "Method[{0}] Item[{1}]",
                                    typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(),
                                    CDtBrowserPathUtility.GetHashCodePath(i_deleteFilePath));
                            }
                            catch (IOException exp)
                            {
                                // A failed delete returns error 011 before the write below, so the
                                // entry stays in the management file and the removal can be
                                // repeated later.
                                CDtDefines.Logger.LogErrorException(exp);
                                result.Result = DtResultType.Error;
                                result.ErrorType = DtResultErrorType.Error;
                                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exp, "MG_COF_0001", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                                return result;
                            }
                        }
                    }

                    // 親ディレクトリのパス取得
                    DirectoryInfo parentDirPath = Directory.GetParent(i_deleteFilePath);

                    // If ParentPath is empty, Delete
                    if (Directory.Exists(parentDirPath.FullName))
                    {
                        // Checkout paths from CreateUniquePath put each file in its own numbered
                        // folder, so the folder is removed once it holds no files;
                        // DirectoryInfo.Delete without recursion throws IOException if subfolders
                        // remain, which returns error 021.
                        try
                        {
                            if (Directory.GetFiles(parentDirPath.FullName).Length == 0)
                            {
                                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "DeleteDirectory:{0} at {1}", parentDirPath.FullName, typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName());
                                parentDirPath.Delete();
                                CDtDefines.Logger.LogCommand(
                                    false,
                                    "DeleteItem",
                                    "Method[{0}] Item[{1}]",
                                    typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(),
                                    CDtBrowserPathUtility.GetHashCodePath(parentDirPath.FullName));
                            }
                        }
                        catch (IOException exp)
                        {
                            // Error 021 is returned without writing, so the entry remains in the
                            // management file even though its file may already be deleted.
                            CDtDefines.Logger.LogErrorException(exp);
                            result.Result = DtResultType.Error;
                            result.ErrorType = DtResultErrorType.Error;
                            result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exp, "MG_COF_0001", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
                            return result;
                        }
                    }

                    // Only after the file and folder steps succeed is the shortened list written,
                    // replacing the whole management file; the result of that write becomes this
                    // method's result.
                    result = WriteCheckoutMgnFile(urlList);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(), "Result={0}", result.Result);
            }

            return result;
        }

        /// <summary>
        /// 編集禁⽌フォルダのファイルパスを⼊⼒して管理ファイルの該当⾏を返却する
        /// </summary>
        /// <param name="i_location">Location.</param>
        /// <returns>DowsloadしたFileのパス（存在しない場合は空文字)</returns>
        public static DtFileItemBind FindFileItemBind(string i_location)
        {
            // Rereads the management file on each call and returns the first entry matching
            // i_location, either through EqualsLocation or by a case-insensitive comparison of
            // Path with the full path of i_location; entries without a Location can only match by
            // path.
            foreach (DtFileItemBind fileItemBind in ReadCheckoutMgnFile())
            {
                if (!string.IsNullOrEmpty(fileItemBind.Location))
                {
                    if (fileItemBind.EqualsLocation(i_location))
                    {
                        return fileItemBind;
                    }

                    // Locationがない場合もあるので、Pathでも確認する.
                    string fileURL = GetFullPath(i_location);
                    // An entry with an empty Path is skipped, and a location that is not a rooted
                    // path yields an empty full path that matches no stored Path.
                    if (string.IsNullOrEmpty(fileItemBind.Path) || !fileItemBind.Path.Equals(fileURL, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    return fileItemBind;
                }

                string formedURL = GetFullPath(i_location);
                if (!string.IsNullOrEmpty(fileItemBind.Path) && fileItemBind.Path.Equals(formedURL, StringComparison.OrdinalIgnoreCase))
                {
                    return fileItemBind;
                }
            }

            // Not found yields a default struct, so callers test CabinetId or Path for emptiness
            // instead of testing for null.
            return default(DtFileItemBind);
        }

        /// <summary>
        /// 編集禁⽌フォルダのファイルパスを⼊⼒して管理ファイルの該当⾏が存在するかチェック
        /// </summary>
        /// <param name="i_location">Location.</param>
        /// <returns>存在判定結果</returns>
        public static bool ExistFileItemBind(string i_location)
        {
            DtFileItemBind fileItemBind = FindFileItemBind(i_location);
            // Existence is decided by Path alone; the default struct returned when nothing matches
            // has a null Path.
            if (string.IsNullOrEmpty(fileItemBind.Path))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 管理ファイルからURLを取得
        /// 管理ファイルが見つからなかった場合は空情報を返す
        /// </summary>
        /// <returns>DOWNLOADしているFilePathの最後に改⾏が⼊っている</returns>
        public static Collection<DtFileItemBind> ReadCheckoutMgnFile()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(), null);

                // Taking the shared lock keeps this read from running while another thread of the
                // process holds the lock for a read-modify-write.
                lock (s_fileLockObj)
                {
                    // A new collection is built on every call, so callers may change it freely
                    // before passing it to WriteCheckoutMgnFile.
                    Collection<DtFileItemBind> collection = new Collection<DtFileItemBind>();

                    // SendMessageファイルのパスを取得
                    string fileName = CDtCheckoutFolderConstants.CheckoutManageFolder + Path.DirectorySeparatorChar + "CheckoutFolderMgn.xml";

                    // SendMessageファイルが見つからなかったら、排出せずに終了
                    if (!File.Exists(fileName))
                    {
                        // A missing file is not an error: nothing is checked out yet, and the
                        // empty list is returned.
                        return collection;
                    }

                    // XMLファイルの読み込み呼び出し
                    XmlDocument docXmlFile = new XmlDocument();
                    // When LoadXmlFile returns true the empty list is returned, the same outcome
                    // as a missing file.
                    if (new CDtXmlFileAccess().LoadXmlFile(ref docXmlFile, fileName))
                    {
                        return collection;
                    }

                    // Only fileitem elements are read, using the attribute names
                    // WriteCheckoutMgnFile writes; the url attribute holds the entry's Location.
                    foreach (XmlNode node in docXmlFile.DocumentElement.GetElementsByTagName("fileitem"))
                    {
                        try
                        {
                            XmlAttributeCollection nodeColection = node.Attributes;
                            XmlNode cabinetid = nodeColection.GetNamedItem("cabinetid");
                            XmlNode path = nodeColection.GetNamedItem("path");
                            XmlNode url = nodeColection.GetNamedItem("url");
                            XmlNode dltime = nodeColection.GetNamedItem("dltime");
                            XmlNode servertime = nodeColection.GetNamedItem("servertime");
                            XmlNode filedirectreference = nodeColection.GetNamedItem("filedirectreference");
                            XmlNode checkinmanagement = nodeColection.GetNamedItem("checkinmanagement");
                            XmlNode undocheckoutmanagement = nodeColection.GetNamedItem("undocheckoutmanagement");

                            // Setting of undocheckoutmanagement value
                            string undocheckoutManagement = bool.TrueString;
                            // undocheckoutmanagement is optional: entries without it default to
                            // True, and it is the only attribute given a default.
                            if (undocheckoutmanagement != null)
                            {
                                undocheckoutManagement = undocheckoutmanagement.Value;
                            }

                            // Every other attribute is required; an entry missing one is skipped
                            // without logging and disappears from the file at the next write,
                            // because writes replace the whole file.
                            if (cabinetid == null || path == null || url == null || dltime == null || servertime == null || filedirectreference == null || checkinmanagement == null)
                            {
                                continue;
                            }

                            // If the constructor throws ArgumentNullException or FormatException,
                            // the handlers below log it and only this entry is skipped; the
                            // remaining entries are still read.
                            collection.Add(new DtFileItemBind(cabinetid.Value, path.Value, url.Value, dltime.Value, servertime.Value, filedirectreference.Value, checkinmanagement.Value, undocheckoutManagement));
                        }
                        catch (ArgumentNullException exp)
                        {
                            // When ArgumentNullException is thrown.
                            CDtDefines.Logger.LogErrorException(exp);
                        }
                        catch (FormatException exp)
                        {
                            // At the time of FormatException occurrence
                            CDtDefines.Logger.LogErrorException(exp);
                        }
                    }

                    return collection;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// DOWNLOADしているFileのCabinet情報、パス、URLを管理ファイルに書き込む
        /// </summary>
        /// <param name="i_rootNode">Root Node</param>
        /// <param name="i_cabinet">Cabinet</param>
        /// <param name="i_fileItem">Current FileItem</param>
        /// <param name="i_dlPath">DownLoad Path.
        /// If it is null use the path in the i_fileItem.Location</param>
        /// <returns>Result of checkout mode acquisition.</returns>
        [CLSCompliant(false)]
        public static CDtResultData WriteCheckoutMgnFile(IDtRootItemInfo i_rootNode, CDtCabinet i_cabinet, CDtItem i_fileItem, string i_dlPath)
        {
            CDtResultData result = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(), null);
                // The FileInfo is built before taking the lock; createFileItemBind uses its last
                // write time as Dltime and reads i_rootNode, i_cabinet and i_fileItem without null
                // checks.
                FileInfo fileInfo = new FileInfo(i_dlPath);
                DtFileItemBind fileItemBind = createFileItemBind(i_rootNode, i_cabinet, i_fileItem, i_dlPath, fileInfo);
                // The new entry is appended without looking for one with the same Path, so the
                // list can hold duplicates; UpdateCheckoutMgnFile replaces an existing entry
                // instead. The read and the write here run under one lock.
                lock (s_fileLockObj)
                {
                    Collection<DtFileItemBind> urlList = ReadCheckoutMgnFile();
                    urlList.Add(fileItemBind);
                    result = WriteCheckoutMgnFile(urlList);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(), "Result={0}", result.Result);
            }

            return result;
        }

        /// <summary>
        /// Update CheckoutMgnFile
        /// </summary>
        /// <param name="i_rootNode">Root Node</param>
        /// <param name="i_cabinet">Cabinet</param>
        /// <param name="i_fileItem">Current FileItem</param>
        /// <param name="i_dlPath">DownLoad Path.
        /// If it is null use the path in the i_fileItem.Location</param>
        /// <returns>Result of checkout mode acquisition.</returns>
        [CLSCompliant(false)]
        public static CDtResultData UpdateCheckoutMgnFile(IDtRootItemInfo i_rootNode, CDtCabinet i_cabinet, CDtItem i_fileItem, string i_dlPath)
        {
            CDtResultData result = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(), "File={0} Location={1}", i_dlPath, i_fileItem != null ? i_fileItem.Location : string.Empty);
                // A null download path goes through the argument validator before it is used for
                // FileInfo and the path comparison.
                if (i_dlPath == null)
                {
                    i_dlPath = CDtBrowserUtility.ValidateArgument<string>(i_dlPath, "i_dlPath");
                }

                bool exsit = false;
                FileInfo fileInfo = new FileInfo(i_dlPath);
                lock (s_fileLockObj)
                {
                    // The list is read, changed and written under the shared lock so the search
                    // and replace are not interleaved with another writer in this process.
                    Collection<DtFileItemBind> urlList = ReadCheckoutMgnFile();
                    DtFileItemBind fileItemBind = default(DtFileItemBind);
                    for (ushort index = 0; index < urlList.Count; index++)
                    {
                        // Entries are matched by local path only, ignoring case, and only the
                        // first match is replaced.
                        if (i_dlPath.Equals(urlList[index].Path, StringComparison.OrdinalIgnoreCase))
                        {
                            fileItemBind = createFileItemBind(i_rootNode, i_cabinet, i_fileItem, i_dlPath, fileInfo);
                            // Inserting at index pushes the old entry to index + 1, which is then
                            // removed, so the replacement keeps its position in the file. Example:
                            // [A, B, C] with B matching at index 1 becomes [A, B', B, C] and then
                            // [A, B', C].
                            urlList.Insert(index, fileItemBind);
                            urlList.RemoveAt((ushort)(index + 1));
                            exsit = true;
                            break;
                        }
                    }

                    // No entry had this path, so the new entry is appended, the same as the
                    // four-argument WriteCheckoutMgnFile does.
                    if (!exsit)
                    {
                        fileItemBind = createFileItemBind(i_rootNode, i_cabinet, i_fileItem, i_dlPath, fileInfo);
                        urlList.Add(fileItemBind);
                    }

                    result = WriteCheckoutMgnFile(urlList);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(), "Result={0}", result.Result);
            }

            return result;
        }

        /// <summary>
        /// Write file in CheckoutMgnFile URL
        /// </summary>
        /// <param name="urlList">URL list.</param>
        /// <returns>Result of checkout mode acquisition.</returns>
        public static CDtResultData WriteCheckoutMgnFile(Collection<DtFileItemBind> urlList)
        {
            CDtResultData result = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(), "FileCount={0}", urlList != null ? urlList.Count : 0);

                // XMLファイルは複数プロセスで書込む可能性があるので、lockを行う.
                lock (s_fileLockObj)
                {
                    // SendMessageファイルのパスを取得
                    string fileName = CDtCheckoutFolderConstants.CheckoutManageFolder + Path.DirectorySeparatorChar + "CheckoutFolderMgn.xml";
                    // A new document is built from the list on every call, so the file on disk
                    // ends up holding exactly the entries passed in; anything left out of urlList
                    // is dropped from the file.
                    XmlDocument docXmlFile = new XmlDocument();
                    XmlNode rootNode = docXmlFile.CreateElement("checkout");
                    docXmlFile.AppendChild(rootNode);
                    if (urlList == null)
                    {
                        urlList = CDtBrowserUtility.ValidateArgument<Collection<DtFileItemBind>>(urlList, "urlList");
                    }

                    foreach (DtFileItemBind fileItemBind in urlList)
                    {
                        XmlNode fileNode = docXmlFile.CreateElement("fileitem");
                        XmlAttribute cabinetid = docXmlFile.CreateAttribute("cabinetid");
                        XmlAttribute path = docXmlFile.CreateAttribute("path");
                        XmlAttribute url = docXmlFile.CreateAttribute("url");
                        XmlAttribute dltime = docXmlFile.CreateAttribute("dltime");
                        XmlAttribute servertime = docXmlFile.CreateAttribute("servertime");
                        XmlAttribute filedirectreference = docXmlFile.CreateAttribute("filedirectreference");
                        XmlAttribute checkinmanagement = docXmlFile.CreateAttribute("checkinmanagement");
                        XmlAttribute undocheckoutmanagement = docXmlFile.CreateAttribute("undocheckoutmanagement");

                        cabinetid.Value = fileItemBind.CabinetId;
                        path.Value = fileItemBind.Path;
                        url.Value = fileItemBind.Location;
                        // Dltime and the flags are written with the invariant culture, so the
                        // stored text does not depend on the user's regional settings.
                        dltime.Value = fileItemBind.Dltime.ToString(CultureInfo.InvariantCulture);
                        // ServerTime uses a fixed month-first pattern; FFF drops trailing zero
                        // fractions, and when the fraction is zero the dot after the seconds is
                        // omitted as well.
                        servertime.Value = fileItemBind.ServerTime.ToString("MM/dd/yyyy HH:mm:ss.FFF", CultureInfo.InvariantCulture);
                        filedirectreference.Value = fileItemBind.FileDirectReference.ToString(CultureInfo.InvariantCulture);
                        checkinmanagement.Value = fileItemBind.CheckinManagement.ToString(CultureInfo.InvariantCulture);
                        undocheckoutmanagement.Value = fileItemBind.UndoCheckoutManagement.ToString(CultureInfo.InvariantCulture);
                        // The attributes are appended in this order; ReadCheckoutMgnFile looks
                        // them up by name, so reading does not depend on the order.
                        fileNode.Attributes.Append(cabinetid);
                        fileNode.Attributes.Append(path);
                        fileNode.Attributes.Append(url);
                        fileNode.Attributes.Append(dltime);
                        fileNode.Attributes.Append(servertime);
                        fileNode.Attributes.Append(filedirectreference);
                        fileNode.Attributes.Append(checkinmanagement);
                        fileNode.Attributes.Append(undocheckoutmanagement);
                        rootNode.AppendChild(fileNode);
                    }

                    // If the directory does not exist, create
                    if (!Directory.Exists(fileName))
                    {
                        // The parent folder of the management file is created before saving so the
                        // first write succeeds when the checkout manage folder is absent;
                        // CreateDirectory does nothing when the folder already exists.
                        Directory.CreateDirectory(Directory.GetParent(fileName).FullName);
                    }

                    new CDtXmlFileAccess().SaveXmlFile(docXmlFile, fileName);
                    return result;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(), "Result={0}", result.Result);
            }
        }

        /// <summary>
        /// Whether there is information on editing banned folder
        /// If there is no XML file, it is created, and it judges as non-existence
        /// </summary>
        /// <param name="i_location">Location</param>
        /// <returns>判定結果 true：アリ false：ナシ</returns>
        public static bool IsExistCheckoutFolder(string i_location)
        {
            bool ret = false;
            // An empty location returns false without reading the management file.
            if (string.IsNullOrEmpty(i_location))
            {
                return ret;
            }

            // Unlike FindFileItemBind, only EqualsLocation is used here; entries that would match
            // only by local path are not counted.
            foreach (DtFileItemBind fileItemBind in ReadCheckoutMgnFile())
            {
                if (fileItemBind.EqualsLocation(i_location))
                {
                    ret = true;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Checking the Input Path to Acquire the Full Path of the File
        /// </summary>
        /// <param name="i_path">path</param>
        /// <returns>ory of file</returns>
        public static string GetFullPath(string i_path)
        {
            // Invalid input does not throw for the exceptions caught below: non-rooted or unusable
            // paths yield an empty string, which callers treat as no match.
            string formedURL = string.Empty;
            try
            {
                // Check whether the input is a valid file path
                if (!Path.IsPathRooted(i_path))
                {
                    // Relative input such as docs\a.docx is rejected here because Path.GetFullPath
                    // would resolve it against the current directory; null also ends here, since
                    // IsPathRooted returns false for it.
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Path.IsPathRooted is false: {0}", i_path);
                    return string.Empty;
                }

                // Formatting path
                formedURL = Path.GetFullPath(i_path);
            }
            catch (ArgumentException)
            {
                // GFullPathfile name contains invalid characters, such as "<" or ">".
            }
            catch (SecurityException)
            {
                // The caller does not have permission to access the path.
            }
            catch (NotSupportedException)
            {
                // Path contains the colon (":")
            }
            catch (PathTooLongException)
            {
                // The length of a fully qualified file name exceeds the system-defined maximum length.
            }

            // Example: C:\co\12\..\12\a.docx is normalized to C:\co\12\a.docx, which makes the
            // path comparisons in the find and remove methods consistent. After a caught exception
            // formedURL is still empty.
            return formedURL;
        }

        /// <summary>
        /// Create Unique Path
        /// </summary>
        /// <param name="i_fileItem">fileItem</param>
        /// <param name="i_readOnly">true:The Delivery direction is ReadOnlyFolder</param>
        /// <returns>The path of CheckoutFolder that has been cut after acquisition.Without "to the end."\"</returns>
        [CLSCompliant(false)]
        public static string CreateUniquePath(CDtItem i_fileItem, bool i_readOnly)
        {
            // A null item goes through the argument validator before FileLeafName is read.
            if (i_fileItem == null)
            {
                i_fileItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_fileItem, "i_fileItem");
            }

            string path = string.Empty;
            bool createNewFolder = false;
            // One Random instance serves all attempts, so each pass of the loop draws a new
            // number.
            Random random = new Random();
            while (!createNewFolder)
            {
                // The base folder is fetched on each attempt; for read-only delivery it is
                // replaced by ReadOnlyFolder, keeping those downloads apart from the normal
                // checkout folder.
                path = CDtCheckoutFolderConstants.GetCheckoutFolderPath();

                // If it is delivered ReadOnlyFolder, it is separated from the normal checkout count
                if (i_readOnly)
                {
                    path = ReadOnlyFolder;
                }

                if (string.IsNullOrEmpty(path))
                {
                    // With no base folder the loop stops and an empty string is returned.
                    break;
                }

                // Create a folder for setting the file of Location.
                path = path + Path.DirectorySeparatorChar + random.Next(999999999).ToString(CultureInfo.InvariantCulture);
                // Random.Next(999999999) gives 0 to 999999998. Example: base C:\co, number 4711
                // and leaf a.docx give C:\co\4711\a.docx.
                path = path + Path.DirectorySeparatorChar + i_fileItem.FileLeafName;

                // Repeat until the folder does not exist
                createNewFolder = !Directory.Exists(path);
            }

            // The loop repeats only while a directory with the full candidate path, leaf name
            // included, already exists; the path is only built here and nothing is created on
            // disk.
            return path;
        }

        /// <summary>
        /// For Deletion Confirmation Dialog if Otherfile is present in the Checkout Folder
        /// </summary>
        /// <param name="i_window">Oerational Window</param>
        public static void CheckCheckoutFolder(Window i_window)
        {
            // The check runs only when the checkout folder exists and auto check-in is enabled.
            if (CDtCheckoutFolderConstants.ExistsCheckoutFolder())
            {
                if (CDtUserSettings.SystemSettingXmlDocument.IsAutoCheckIn.Equals(true))
                {
                    bool otherfile = false;
                    // Each subfolder of the checkout folder is scanned; folders without files are
                    // skipped.
                    string[] directories = Directory.GetDirectories(CDtCheckoutFolderConstants.GetCheckoutFolderPath());
                    if (directories.Length != 0)
                    {
                        foreach (string directory in directories)
                        {
                            string[] files = Directory.GetFiles(directory);
                            if (files.Length != 0)
                            {
                                // The management file is reread for each non-empty subfolder.
                                // otherfile becomes true as soon as a file in the folder equals
                                // the Path of an entry that has a Location, and both loops then
                                // stop.
                                foreach (DtFileItemBind fileItemBind in ReadCheckoutMgnFile())
                                {
                                    if (!string.IsNullOrEmpty(fileItemBind.Location))
                                    {
                                        foreach (string file in files)
                                        {
                                            if (file.Equals(fileItemBind.Path, StringComparison.OrdinalIgnoreCase))
                                            {
                                                otherfile = true;
                                                break;
                                            }
                                        }

                                        // If there is another file, break.
                                        if (otherfile)
                                        {
                                            break;
                                        }
                                    }
                                }

                                // If there is another file, break.
                                if (otherfile)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    // In case of deletion NG of checkout folder
                    if (otherfile)
                    {
                        // The message MG_FLV_0009 is shown at most once, owned by i_window;
                        // nothing is deleted here.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(i_window, CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0009"));
                    }
                }
            }
        }

        /// <summary>
        /// Create convert to PDF Unique Folder
        /// </summary>
        /// <returns>創成したフォルダのパス</returns>
        public static string CreatePdfUniqueFolder()
        {
            // The folder is created under TempPdfFolder by the shared CreateUniqueFolder helper,
            // and its path is returned.
            return CDtBrowserUtility.CreateUniqueFolder(TempPdfFolder);
        }

        /// <summary>
        /// Excluding Read-Only Attributes Files, Deleting Working Folders
        /// </summary>
        public static void DeleteReadOnlyFile()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(), null);

                // After acquiring the FileManageFolder, the workfolder is deleted for iteration.
                string delPath = ReadOnlyFolder;

                // When FileManageFolder exists
                if (Directory.Exists(delPath))
                {
                    // Acquiring and Iterating Folders with FileManageFolder Download Directories
                    foreach (string directoryPath in Directory.GetDirectories(delPath))
                    {
                        // Execute iteration until there are no elements in the folder
                        bool canDeleteFolder = true;
                        // canDeleteFolder stays true only if every file in this folder was
                        // read-only and deleted and the folder has no subfolders. Example: a
                        // folder with one read-only and one writable file loses the read-only file
                        // and keeps the folder.
                        DirectoryInfo deleteDirInfo = new DirectoryInfo(directoryPath);

                        // Process to be repeated in the ReadOnlyFolder
                        foreach (FileInfo fileInfo in deleteDirInfo.GetFiles())
                        {
                            // If there is a file can only be read
                            if ((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                            {
                                // The original attributes are kept so they can be restored if
                                // clearing ReadOnly or deleting fails.
                                FileAttributes deleteFileAttr = fileInfo.Attributes;
                                try
                                {
                                    // ReadOnly must be cleared before FileInfo.Delete, which
                                    // refuses read-only files.
                                    fileInfo.Attributes = FileAttributes.Normal;
                                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "DeleteFile:{0} at {1}", fileInfo.FullName, typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName());
                                    fileInfo.Delete();
                                    CDtDefines.Logger.LogCommand(
                                        false,
                                        "DeleteItem",
                                        "Method[{0}] Item[{1}]",
                                        typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(),
                                        CDtBrowserPathUtility.GetHashCodePath(fileInfo.FullName));
                                }
                                catch (IOException exp)
                                {
                                    CDtDefines.Logger.LogErrorException(exp);
                                    // A file that could not be deleted keeps its folder for a
                                    // later run; the remaining files in the folder are still
                                    // processed.
                                    fileInfo.Attributes = deleteFileAttr;
                                    canDeleteFolder = false;
                                }
                                catch (SecurityException exp)
                                {
                                    CDtDefines.Logger.LogErrorException(exp);
                                    fileInfo.Attributes = deleteFileAttr;
                                    canDeleteFolder = false;
                                }
                                catch (UnauthorizedAccessException exp)
                                {
                                    CDtDefines.Logger.LogErrorException(exp);
                                    fileInfo.Attributes = deleteFileAttr;
                                    canDeleteFolder = false;
                                }
                            }
                            else
                            {
                                // Files that are not read-only are left alone and keep their
                                // folder.
                                canDeleteFolder = false;
                            }
                        }

                        // If the ReadOnlyFolder is empty
                        DirectoryInfo[] dirInfo = deleteDirInfo.GetDirectories();
                        // DirectoryInfo.Delete without recursion fails on a folder with
                        // subfolders, so their presence also keeps the folder.
                        if (null != dirInfo && dirInfo.Length > 0)
                        {
                            canDeleteFolder = false;
                        }

                        // If you can delete it await the next time.
                        if (canDeleteFolder)
                        {
                            try
                            {
                                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "DeleteDirectory:{0} at {1}", deleteDirInfo.FullName, typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName());
                                deleteDirInfo.Delete();
                                CDtDefines.Logger.LogCommand(
                                    false,
                                    "DeleteItem",
                                    "Method[{0}] Item[{1}]",
                                    typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(),
                                    CDtBrowserPathUtility.GetHashCodePath(deleteDirInfo.FullName));
                            }
                            catch (IOException exp)
                            {
                                // Folder delete failures are only logged, and the sweep moves on
                                // to the next folder.
                                CDtDefines.Logger.LogErrorException(exp);
                            }
                            catch (SecurityException exp)
                            {
                                CDtDefines.Logger.LogErrorException(exp);
                            }
                        }
                    }
                }
            }
            catch (IOException exp)
            {
                // An IOException outside the per-file handlers, such as from listing folders, ends
                // the sweep; it is logged and not rethrown.
                CDtDefines.Logger.LogErrorException(exp);

                // There is no problem if Input Output Exception is thrown
            }
            catch (SecurityException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);

                // 説明不要
            }
            catch (UnauthorizedAccessException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);

                // There is no problem if UnauthorizedAccessException is thrown
            }
            finally
            {
               CDtDefines.Logger.LogFunctionEnd(typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Check lock file.
        /// </summary>
        /// <param name="i_deleteFilePath">Delete file path.</param>
        /// <returns>true:It can be done, False:it cannot do</returns>
        public static bool CheckLockFile(string i_deleteFilePath)
        {
            try
            {
                // Only extensions in the lock list are checked; any other file is treated as
                // deletable without asking a lock manager.
                if (CDtLockFileCommon.IsContainsLockList(new FileInfo(i_deleteFilePath).Extension))
                {
                    // CanLock reports its state only by exception: none gives true,
                    // CIwItemLockedException gives false, CIwItemNotFoundException and
                    // UnauthorizedAccessException give true, and any other exception reaches the
                    // caller.
                    CDtLockFileCommon.GetLockManagerImpl(i_deleteFilePath).CanLock();
                }

                return true;
            }
            catch (CIwItemLockedException)
            {
                // There is a lock file-it cannot be deleted
                return false;
            }
            catch (CIwItemNotFoundException)
            {
                // If there is no lock, you can delete it.
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                // If you do not have permission to confirm the existence of Lock, you can delete it.
                return true;
            }
        }

        /// <summary>
        /// Get checkout mode(Local folder storage)
        /// </summary>
        /// <param name="i_fileDirectReference">FileDirectReferenceサーバー設定</param>
        /// <param name="i_checkinManagement">CheckinManagementサーバー設定</param>
        /// <returns>Result of checkout mode acquisition.</returns>
        [CLSCompliant(false)]
        public static CDtResultData GetCheckoutMode(bool i_fileDirectReference, bool i_checkinManagement)
        {
            CDtResultData result = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(), null);
                // INIT is set first, but every combination of the two flags replaces it, so the
                // four branches below map the flags one to one.
                result.DetailData = DtCheckoutMode.INIT;

                // FileDirectReference=True CheckinManagement=False
                if (i_fileDirectReference && !i_checkinManagement)
                {
                    // Example: i_fileDirectReference true and i_checkinManagement false yield
                    // LOCAL_DIRECTEDIT; with both false the result is NETWORK_DIRECTEDIT.
                    result.DetailData = DtCheckoutMode.LOCAL_DIRECTEDIT;
                }

                // FileDirectReference=True CheckinManagement=True
                else if (i_fileDirectReference && i_checkinManagement)
                {
                    result.DetailData = DtCheckoutMode.LOCAL_CHECKINMANAGEMENT;
                }

                // FileDirectReference=False CheckinManagement=False
                else if (!i_fileDirectReference && !i_checkinManagement)
                {
                    result.DetailData = DtCheckoutMode.NETWORK_DIRECTEDIT;
                }

                // FileDirectReference=False CheckinManagement=True
                else
                {
                    result.DetailData = DtCheckoutMode.NETWORK_CHECKINMANAGEMENT;
                }

                // Result is not set here; the mode is returned in DetailData.
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(), "Result={0}", result.Result);
            }
        }

        /// <summary>
        /// 編集禁止フォルダの情報を更新する
        /// </summary>
        /// <param name="i_cabinet">Cabinet</param>
        /// <param name="i_treeItemViewModel">Tree item view model.</param>
        /// <param name="i_fileItem">FileItemオリジナル</param>
        /// <param name="i_thumbnailsRequest">The Request Object to hold parameters used to find Thumbnail</param>
        /// <param name="io_resultData">I/O resultData.</param>
        /// <param name="i_isEmphasis">
        /// 強調フラグ
        /// True:強調
        /// False:強調しない
        /// </param>
        /// <param name="i_isSearchWindow">
        /// True:検索ファイル作成画面・⾄急ファイル作成画⾯からの呼出し
        /// False:参照ツリー表⽰時やダウンロード時などの呼出し
        /// </param>
        /// <returns>Itemの中⾝が異なるFileItem</returns>
        [CLSCompliant(false)]
        public static CDtFileItem UpdateCheckoutItemStatus(CDtCabinet i_cabinet, CDtTreeItemViewModel i_treeItemViewModel, CDtFileItem i_fileItem, CDtThumbnailsRequest i_thumbnailsRequest, CDtResultData io_resultData, bool i_isEmphasis, bool i_isSearchWindow)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(), null);

                // 呼出元がSearchから呼ばれた場合はアイテム情報は使用しないで作成する.
                if (i_isSearchWindow)
                {
                    // Without a tree view model there is no cache to update, so the item is
                    // returned as given.
                    if (i_treeItemViewModel == null)
                    {
                        return i_fileItem;
                    }

                    CDtFileItem newFileItem = i_fileItem;
                    // The item is refreshed from the cabinet only when the cabinet is connected
                    // and has extension properties; otherwise the given item is shown.
                    if (i_cabinet != null && i_cabinet.ExtensionProperties != null && i_cabinet.IsConnected)
                    {
                        try
                        {
                            // A GetItem result that is not a CDtFileItem is ignored and the given
                            // item kept.
                            CDtFileItem fileItem = i_cabinet.GetItem(i_cabinet.ExtensionProperties, i_thumbnailsRequest, i_fileItem) as CDtFileItem;
                            if (fileItem != null)
                            {
                                newFileItem = fileItem;
                            }
                        }
                        catch (CDtItemNotFoundException)
                        {
                            // If the item is no longer on the server, the given item is returned
                            // and the cache left unchanged.
                            return newFileItem;
                        }
                    }

                    // Search callers update the cache with a plain item wrapper, without the
                    // checkout folder handling of the other overload.
                    CDtFileItemWrapper viewFileItem = CDtFileItemWrapper.CreateInstance(newFileItem, i_thumbnailsRequest, i_cabinet, i_isEmphasis);
                    i_treeItemViewModel.CacheItems.UpdateFileInfo(viewFileItem, io_resultData);
                    return newFileItem;
                }

                // Other callers pass no binding, so the other overload looks up the management
                // entry itself when it needs one.
                return UpdateCheckoutItemStatus(i_cabinet, i_treeItemViewModel, i_fileItem, i_thumbnailsRequest, io_resultData, i_isEmphasis, null);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 編集禁止フォルダの情報を更新する
        /// </summary>
        /// <param name="i_cabinet">Cabinet</param>
        /// <param name="i_treeItemViewModel">Tree item view model.</param>
        /// <param name="i_fileItem">FileItemオリジナル</param>
        /// <param name="i_thumbnailsRequest">The Request Object to hold parameters used to find Thumbnail</param>
        /// <param name="io_resultData">I/O resultData.</param>
        /// <param name="i_isEmphasis">
        /// 強調フラグ
        /// True:強調
        /// False:強調しない
        /// </param>
        /// <param name="i_fileItemBind">FileItemBind.</param>
        /// <returns>Itemの中⾝が異なるFileItem</returns>
        [CLSCompliant(false)]
        public static CDtFileItem UpdateCheckoutItemStatus(CDtCabinet i_cabinet, CDtTreeItemViewModel i_treeItemViewModel, CDtFileItem i_fileItem, CDtThumbnailsRequest i_thumbnailsRequest, CDtResultData io_resultData, bool i_isEmphasis, DtFileItemBind? i_fileItemBind)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(), null);
                if (i_treeItemViewModel == null)
                {
                    return i_fileItem;
                }

                CDtFileItem newFileItem = i_fileItem;
                if (i_cabinet != null && i_cabinet.ExtensionProperties != null && i_cabinet.IsConnected)
                {
                    try
                    {
                        CDtFileItem fileItem = i_cabinet.GetItem(i_cabinet.ExtensionProperties, i_thumbnailsRequest, i_fileItem) as CDtFileItem;
                        if (fileItem != null)
                        {
                            newFileItem = fileItem;
                        }
                    }
                    catch (CDtItemNotFoundException)
                    {
                        // Manage file information in the xml file of the checkoutFolder.
                    }
                }

                // A not-found item falls through with the given item, since its entry in the
                // management file still describes the local copy.
                CDtFileItemWrapper viewFileItem = CDtFileItemWrapper.CreateInstance(newFileItem, i_thumbnailsRequest, i_cabinet, i_isEmphasis);
                // In the checkout folder view the cache holds a folder item with local details:
                // original location, last write time and size come from the management entry and
                // the file on disk, not from the server.
                if (i_treeItemViewModel.ViewItem is CDtCheckoutFolder)
                {
                    CDtCheckoutFolderItem viewFolderItem = CDtCheckoutFolderItem.CreateInstance(newFileItem, i_cabinet);
                    try
                    {
                        // A supplied binding is used only if its local file still exists;
                        // otherwise the entry is looked up by the item's Location.
                        if (i_fileItemBind != null && File.Exists(i_fileItemBind.Value.Path))
                        {
                            DtFileItemBind fileItemBind = i_fileItemBind.Value;
                            viewFolderItem.OriginalLocation = fileItemBind.Location;
                            viewFolderItem.FSModified = File.GetLastWriteTime(fileItemBind.Path);
                            viewFolderItem.FSFileSize = new FileInfo(fileItemBind.Path).Length;
                            if (viewFileItem.IsThereforeItem)
                            {
                                // When IsThereforeItem is set, the leaf name shown is taken from
                                // the local file's name.
                                viewFolderItem.FileLeafName = Path.GetFileName(fileItemBind.Path);
                            }
                        }
                        else
                        {
                            DtFileItemBind tempFileItemBind = FindFileItemBind(newFileItem.Location);
                            // CabinetId is null in the default struct returned when nothing
                            // matches, so an empty CabinetId means the item has no management
                            // entry.
                            if (!string.IsNullOrEmpty(tempFileItemBind.CabinetId))
                            {
                                viewFolderItem.OriginalLocation = tempFileItemBind.Location;
                                viewFolderItem.FSModified = File.GetLastWriteTime(tempFileItemBind.Path);
                                viewFolderItem.FSFileSize = new FileInfo(tempFileItemBind.Path).Length;
                                if (viewFileItem.IsThereforeItem)
                                {
                                    viewFolderItem.FileLeafName = Path.GetFileName(tempFileItemBind.Path);
                                }
                            }
                            else
                            {
                                // File information of the target cabinet is not managed even if it is checked out.
                                i_treeItemViewModel.CacheItems.RemoveFileInfo(viewFolderItem);
                                // The item is removed from the cache and null returned, telling
                                // the caller it is not a managed checkout.
                                return null;
                            }
                        }
                    }
                    catch (IOException exp)
                    {
                        // File access failures are logged and the folder item is still put into
                        // the cache with the fields set before the failure.
                        CDtDefines.Logger.LogErrorException(exp);
                    }
                    catch (UnauthorizedAccessException exp)
                    {
                        CDtDefines.Logger.LogErrorException(exp);
                    }
                    catch (NotSupportedException exp)
                    {
                        CDtDefines.Logger.LogErrorException(exp);
                    }
                    catch (SecurityException exp)
                    {
                        CDtDefines.Logger.LogErrorException(exp);
                    }

                    i_treeItemViewModel.CacheItems.UpdateFileInfo(viewFolderItem, io_resultData);
                }
                else
                {
                    // staffURL is derived from the item's address through RemoveLastSeparator and
                    // GetFolderPath, and is compared below with the view's address after
                    // ConcatSeparator.
                    string staffURL = CDtBrowserPathUtility.GetFolderPath(CDtBrowserPathUtility.RemoveLastSeparator(viewFileItem.Address), true);
                    if (i_treeItemViewModel != null && i_treeItemViewModel.ViewItem != null && i_treeItemViewModel.ViewItem.Address != null)
                    {
                        // Items from a Therefore library update the cache whatever the view's
                        // address; other items only when the view shows their own folder, so items
                        // from other folders are not added.
                        if (i_cabinet != null && i_cabinet.IsThereforeLibrary)
                        {
                            i_treeItemViewModel.CacheItems.UpdateFileInfo(viewFileItem, io_resultData);
                        }
                        else if (CDtBrowserPathUtility.ConcatSeparator(i_treeItemViewModel.ViewItem.Address).Equals(staffURL, StringComparison.OrdinalIgnoreCase))
                        {
                            i_treeItemViewModel.CacheItems.UpdateFileInfo(viewFileItem, io_resultData);
                        }
                    }
                    else
                    {
                        // Nothing is cached when the view item or its address is missing; only a
                        // log entry is written.
                        CDtDefines.Logger.LogComment(
                            CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,
                            "CheckoutItemStatus is not Updated. i_treeItemViewModel:{0} updateItemWrapper:{1} at {2}",
                            i_treeItemViewModel.ViewItem != null ? i_treeItemViewModel.ViewItem.Address : "null",
                            viewFileItem.Address,
                            typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName());
                    }
                }

                // Returns the possibly refreshed item; only the checkout folder branch without a
                // management entry returns null.
                return newFileItem;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtAutoCheckInUtility).Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Acquire the data read from the XML setting file
        /// </summary>
        /// <returns>Reading the result return Boolean</returns>
        private static bool readProcessXmlSetting()
        {
            // Settings are loaded once and kept in static fields; the file is read again only
            // while one of the four values is still null, for example when its element is missing
            // from the file.
            if (s_controlProcessNameList != null && s_monitorProcessNameList != null && s_wordAppMonitorProcessName != null && s_excelAppMonitorProcessName != null)
            {
                return true;
            }

            XmlDocument docXmlFile = new XmlDocument();
            // ProcessControlSetting.xml is read from the neutral data folder.
            string strPath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "ProcessControlSetting.xml";
            XmlNodeList nodeList = null;

            // Perform Step File Read
            try
            {
                // XMLファイルの読み込み
                if (new CDtXmlFileAccess().LoadXmlFile(ref docXmlFile, strPath))
                {
                    // LoadXmlFile returning true is treated as a failed load, as in
                    // ReadCheckoutMgnFile, and the static fields keep their current values.
                    return false;
                }
            }
            catch (IOException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                return false;
            }

            // 複数起動監視、Documentクローズ監視機能設定の読込み
            foreach (XmlElement screenNode in docXmlFile.DocumentElement.ChildNodes)
            {
                // Each list is replaced in full from the element's children, one InnerText per
                // child, in document order.
                if (screenNode.Name.Equals("MultiControl"))
                {
                    nodeList = screenNode.ChildNodes;
                    s_controlProcessNameList = new string[nodeList.Count];

                    for (int i = 0; i < nodeList.Count; i++)
                    {
                        s_controlProcessNameList[i] = nodeList[i].InnerText;
                    }
                }

                if (screenNode.Name.Equals("MonitorValid"))
                {
                    nodeList = screenNode.ChildNodes;
                    s_monitorProcessNameList = new string[nodeList.Count];

                    for (int i = 0; i < nodeList.Count; i++)
                    {
                        s_monitorProcessNameList[i] = nodeList[i].InnerText;
                    }
                }

                // Under DocumentCloseMonitorValid only the OfficeAppWord and OfficeAppExcel
                // children are used; their text is a regex pattern that
                // CanOfficeApplicationStartProcess tests against an executable file name.
                if (screenNode.Name.Equals("DocumentCloseMonitorValid"))
                {
                    foreach (XmlElement monitorNode in screenNode.ChildNodes)
                    {
                        // プロセス起動で判定する OfficeAppWord のプロセス名取得.
                        if (monitorNode.Name.Equals("OfficeAppWord"))
                        {
                            s_wordAppMonitorProcessName = monitorNode.InnerText;
                        }

                        // プロセス起動で判定する OfficeAppExcel のプロセス名取得.
                        else if (monitorNode.Name.Equals("OfficeAppExcel"))
                        {
                            s_excelAppMonitorProcessName = monitorNode.InnerText;
                        }
                    }
                }
            }

            // True is returned after the scan whether or not every expected element was present.
            return true;
        }

        /// <summary>
        /// Stock ProcessName
        /// Verify that the application is running.
        /// </summary>
        /// <param name="exePath">process file path</param>
        /// <returns>Determination Results</returns>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        private static bool canStartProcess(string exePath)
        {
            // Only the executable's file name is matched, against each MultiControl pattern in
            // turn.
            string filename = Path.GetFileName(exePath);
            for (int patternIndex = 0; patternIndex < s_controlProcessNameList.Length; patternIndex++)
            {
                // The process list is taken only for patterns the launching executable matches, so
                // unrelated launches skip the process scan.
                if (Regex.IsMatch(filename, s_controlProcessNameList[patternIndex]))
                {
                    // Retrieve all processes running
                    Process[] allProcesses = Process.GetProcesses();
                    for (int i = 0; i < allProcesses.Length; i++)
                    {
                        // MainModule is read for each running process; processes that cannot be
                        // inspected throw Win32Exception or InvalidOperationException and are
                        // skipped.
                        try
                        {
                            // Check for the presence of significant display applications
                            if (Regex.IsMatch(Path.GetFileName(allProcesses[i].MainModule.FileName), s_controlProcessNameList[patternIndex]))
                            {
                                // Abort processing when a necessary display application is detected
                                try
                                {
                                    // A running instance gets CheckMultiStartWaitTime milliseconds
                                    // to exit. If it is still running the launch is refused; if it
                                    // exits in time the scan continues with the next process.
                                    if (!allProcesses[i].WaitForExit(CDtUserSettings.SystemSettingXmlDocument.CheckMultiStartWaitTime))
                                    {
                                        // If the process has not finished, terminate because it has a resident model
                                        return false;
                                    }
                                }
                                catch (Exception)
                                {
                                    // If the process has already finished or if the sovereign rights can not be obtained, skip it
                                    return false;
                                }
                            }
                        }
                        catch (Win32Exception)
                        {
                            // There is no problem even if Win32Exception occurs
                        }
                        catch (InvalidOperationException)
                        {
                            // There is no problem even if InvalidOperationException occurs
                        }
                    }
                }
            }

            // True when no running process matched a pattern, or when every match exited within
            // the wait time.
            return true;
        }

        /// <summary>
        /// モニタリングプロセス起動判定処理
        /// </summary>
        /// <param name="exePath">起動するプロセスパス</param>
        /// <returns>判定結果</returns>
        private static bool canMonitorProcess(string exePath)
        {
            // Returns true on the first MonitorValid pattern matching the executable's file name;
            // with an empty list the result is false.
            string filename = Path.GetFileName(exePath);
            for (int patternIndex = 0; patternIndex < s_monitorProcessNameList.Length; patternIndex++)
            {
                if (Regex.IsMatch(filename, s_monitorProcessNameList[patternIndex]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Acquires the application path of the file opening process.
        /// </summary>
        /// <param name="i_filePath">Opened file.</param>
        /// <param name="i_applicationPath">Application path for file execution.</param>
        /// <returns>The application path of the file opening process.</returns>
        [System.Security.SecurityCritical]
        private static string getApplicationPath(string i_filePath, string i_applicationPath)
        {
            string applicationPath = i_applicationPath;

            // If the application path is empty, use the application associated with the file.
            if (string.IsNullOrEmpty(applicationPath))
            {
                // FindExecutable writes the associated executable's full path into this buffer,
                // sized for 512 characters.
                StringBuilder appPath = new StringBuilder(512);
                // The returned pointer-sized value is converted to an unsigned number so it can be
                // compared with the 32 threshold described on NativeMethods.
                uint hResult = NativeMethods.FindExecutable(i_filePath, null, appPath).ToUInt32();

                // When processing fails, fall back to the Office application associated with the extension.
                if (hResult < 32)
                {
                    // The fallback asks for the Office application registered for the file's
                    // extension; its Executor replaces whatever the buffer held.
                    CDtStoreOfficePrintParam officeApp = CDtStoreAppFileAssociation.GetOfficeAppPrintableCommand(Path.GetExtension(i_filePath));
                    if (string.IsNullOrEmpty(officeApp.Executor))
                    {
                        // Both lookups failed, so the shell's result code is logged and an empty
                        // string tells callers no application is known.
                        CDtDefines.Logger.LogError("NativeMethods.FindExecutable(result={0})", hResult);
                        return string.Empty;
                    }

                    appPath.Clear();
                    appPath.Append(officeApp.Executor);
                }

                applicationPath = appPath.ToString();
            }

            // A non-empty i_applicationPath is returned unchanged, without checking that it
            // exists.
            return applicationPath;
        }

        /// <summary>
        /// Create the file item bind.
        /// </summary>
        /// <param name="i_rootNode">Root Node</param>
        /// <param name="i_cabinet">Cabinet</param>
        /// <param name="i_fileItem">Current FileItem</param>
        /// <param name="i_dlPath">DownLoad Path.</param>
        /// <param name="i_fileInfo">File info.</param>
        /// <returns>The File item binded with the file.</returns>
        private static DtFileItemBind createFileItemBind(IDtRootItemInfo i_rootNode, CDtCabinet i_cabinet, CDtItem i_fileItem, string i_dlPath, FileInfo i_fileInfo)
        {
            // Starts from a default struct and fills each field the management file stores; the
            // entry is only built here, not written.
            DtFileItemBind fileItemBind = default(DtFileItemBind);
            // CabinetId holds the root node's address; IsUpdateServerTime and the checkout folder
            // view test it for emptiness to tell a real entry from a missing one.
            fileItemBind.CabinetId = i_rootNode.Address;
            fileItemBind.Path = i_dlPath;
            fileItemBind.Dltime = i_fileInfo.LastWriteTime;
            // Therefore libraries store a location built from the cabinet address and the item, so
            // EqualsLocation later compares against that form rather than the item's Location.
            if (i_rootNode.IsThereforeLibrary)
            {
                fileItemBind.Location = CDtCommonDataUtility.CreateCategoryFileIdLocation(i_cabinet.Address, i_fileItem);
            }
            else
            {
                fileItemBind.Location = i_fileItem.Location;
            }

            // Only network direct edit, with both flags false, records Modified; every other
            // combination records LastModified, matching the field IsUpdateServerTime compares
            // against.
            if (!i_cabinet.FileDirectReference && !i_cabinet.CheckinManagement)
            {
                // FileDirectReference=False CheckinManagement=False(NetworkDirectEdit)
                fileItemBind.ServerTime = i_fileItem.Modified;
            }
            else
            {
                // FileDirectReference=False CheckinManagement=True(NetworkCheckinManagement)
                fileItemBind.ServerTime = i_fileItem.LastModified;
            }

            fileItemBind.FileDirectReference = i_cabinet.FileDirectReference;
            fileItemBind.CheckinManagement = i_cabinet.CheckinManagement;
            fileItemBind.UndoCheckoutManagement = i_cabinet.UndoCheckoutManagement;
            return fileItemBind;
        }

        /// <summary>
        /// Native Method.
        /// </summary>
        internal static class NativeMethods
        {
            /// <summary>Find the exe associated with the file and get the file path.</summary>
            /// <param name="lpFile">Extensions（Null extension only with extension if the memory is destroyed）.</param>
            /// <param name="lpDirectory">null.</param>
            /// <param name="lpResult">exeFile full path.</param>
            /// <returns>32 or more: success, less than 32: failure.</returns>
            [DllImport("shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "FindExecutable")]
            public static extern UIntPtr FindExecutable(string lpFile, string lpDirectory, StringBuilder lpResult);
        }
    }
}
