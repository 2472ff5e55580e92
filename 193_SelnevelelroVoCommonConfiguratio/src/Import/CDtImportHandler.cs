/*
 * Imports exported user data files found in the common Import folder and records the outcome in a
 * per-user status file. ImportUserData handles .iwdtsa files against the application status file.
 * ImportAllUserData handles .iwdtst files against the setting tool status file, and first asks a
 * late-bound CheckImportPolicy method whether to import, record OK, or cancel. Both methods guard
 * their work with one machine-wide mutex and return Processing at once if another process holds
 * it. When the async import finishes, importCompleted saves the result, closes the processing
 * window and marks the shared m_importStatus Done.
 */
namespace Selnevel.elroVo.Common.Configuration.Import
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Common.Configuration.Upgrade;
    using Selnevel.elroVo.Library.UI;

    /// <summary>
    /// Manage import message.
    /// </summary>
    public class CDtImportHandler : IDisposable
    {
        /// <summary>
        /// Logger
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("SIE");

        /// <summary>
        /// import processing status accessor
        /// </summary>
        private CDtImportStatusAccessor m_statusAccessor;

        /// <summary>
        /// dt common resource
        /// </summary>
        private CDtImportResource m_resource;

        /// <summary>
        /// The Mutex Name
        /// </summary>
        private const string MUTEX_NAME = "Selnevel.elroVo.Common.Utilities.Import.Mutex";

        /// <summary>
        /// The import process
        /// </summary>
        private CDtImportProcessingAsync m_importProcess;

        /// <summary>
        /// The processing window
        /// </summary>
        private CDtProcessingWindow m_processingWindow;

        /// <summary>
        /// Import status
        /// </summary>
        private CDtImportStatus m_importStatus;

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtImportHandler"/> class.
        /// </summary>
        public CDtImportHandler()
        {
            // The resource window is built here, so the glossary and message files it loads are in
            // place before either import method asks CDtMessageBoxHelper for a message. Dispose
            // closes it.
            m_resource = new CDtImportResource();
        }

        /// <summary>
        /// Import user data from temporary files into current profile.
        /// </summary>
        /// <returns>type: CDtImportStatus.</returns>
        public CDtImportStatus ImportUserData()
        {
            // The mutex stays outside the try so the outer finally can close it on every path.
            // m_importStatus and m_statusAccessor are reset on each call because importCompleted
            // and saveImportResult work on both.
            Mutex mutex = null;
            m_importStatus = new CDtImportStatus();
            // Uses the application status file, the one isNeedImport(true) checks, so once a
            // result is saved IsNeedImportApp stops reporting work.
            m_statusAccessor = new CDtImportStatusAccessor(CDtImportStatusAccessor.IMPORT_STATUS_APP_FILEPATH);
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                mutex = new Mutex(false, MUTEX_NAME);
                // A zero timeout tries the lock once and does not wait. If another process holds
                // it, the else branch reports Processing instead of blocking.
                if (mutex.WaitOne(0, false))
                {
                    try
                    {
                            // check exported files
                            IList<string> exportedFiles = getExportedFiles(".iwdtsa");

                        // import if exists
                        if (exportedFiles != null && exportedFiles.Count > 0)
                        {
                            // The window is shown modally below, so this method returns only after
                            // ShowDialog returns, while m_importProcess carries out the import.
                            m_processingWindow = new CDtProcessingWindow();
                            m_processingWindow.ShowInTaskbar = true;
                            m_processingWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

                            this.m_importProcess = new CDtImportProcessingAsync();
                            // The handler is attached before Execute starts the work, so the
                            // completion reaches importCompleted however quickly it comes.
                            this.m_importProcess.ImportCompletedEvent += this.importCompleted;
                            // Every matching file is passed, newest first as getExportedFiles
                            // orders them, together with the processing window.
                            this.m_importProcess.Execute(exportedFiles, DtImportMode.Distribution, m_processingWindow, true);
                            m_processingWindow.ShowDialog();
                        }
                    }
                    finally
                    {
                        // This finally sits only on the branch that acquired the lock, which
                        // ReleaseMutex requires of the calling thread.
                        if (mutex != null)
                        {
                            mutex.ReleaseMutex();
                        }
                    }
                }
                else
                {
                    // another process, define “processing” status.
                    s_logger.LogComment(0xffff, "Import processing another process");
                    // No import is attempted: callers get Processing with message MG_SIE_0002,
                    // whose ID is passed without the MG_ prefix.
                    m_importStatus.ImportStatus = DtImportStatusKinds.Processing;
#pragma warning disable CA1303 // Do not pass literals as localized parameters
                    m_importStatus.MessageData = CDtMessageBoxHelper.GetMessageData("MG_SIE_0002", GetMessageID("MG_SIE_0002"));
#pragma warning restore CA1303 // Do not pass literals as localized parameters
                }
            }
            finally
            {
                // Close frees the handle on every path, including the one where the lock was not
                // acquired.
                if (mutex != null)
                {
                    mutex.Close();
                }

                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

            // When no .iwdtsa file exists, this is the status exactly as it was created at the top
            // of the method.
            return this.m_importStatus;
        }

        /// <summary>
        /// Import all user data from temporary files when launch setting tool.
        /// </summary>
        /// <returns>type: CDtImportStatus.</returns>
        public CDtImportStatus ImportAllUserData()
        {
            // exportedFile starts empty so the error message in the catch has a value even when
            // the failure comes before a file is chosen.
            Mutex mutex = null;
            m_importStatus = new CDtImportStatus();
            string exportedFile = string.Empty;
            // Uses the setting tool status file, the same file that isNeedImport(false) and
            // GetImportStatus read.
            m_statusAccessor = new CDtImportStatusAccessor(CDtImportStatusAccessor.IMPORT_STATUS_TOOL_FILEPATH);
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                mutex = new Mutex(false, MUTEX_NAME);
                if (mutex.WaitOne(0, false))
                {
                    try
                    {
                        // When the status file already exists or no .iwdtst file is present,
                        // nothing is imported and the status is Done.
                        if (isNeedImport(false))
                        {
                            // check import policy
                            DtCheckImportPolicyResult checkResult = DtCheckImportPolicyResult.Cancel;

                            // load assembly
                            IList<string> exportedFiles = null;
                            // An empty previous version skips the policy check and goes straight
                            // to Import.
                            if (string.IsNullOrEmpty(CIwAppEnvironment.GetPreviousVersion()))
                            {
                                // if CurrentVersion is empty, this is Factory install, set result to Import.
                                checkResult = DtCheckImportPolicyResult.Import;
                            }
                            else
                            {
                                try
                                {
                                    object[] param = new object[1];

                                    // On this path exportedFiles is still null, so the lookup runs
                                    // here. That lets the newest file go to the policy check, and
                                    // the later lookup reuses the same list.
                                    if (exportedFiles == null)
                                    {
                                        exportedFiles = getExportedFiles(".iwdtst");
                                    }

                                    if (exportedFiles != null && exportedFiles.Count > 0)
                                    {
                                        // Only the newest file is passed; with no file, the single
                                        // argument stays null.
                                        param[0] = exportedFiles[0];
                                    }

                                    // Bound late by name, in the core assembly that now holds the
                                    // settings import library. If the type is missing,
                                    // checkResult stays Cancel.
                                    Assembly assembly = typeof(CDtImportHandler).Assembly;
                                    if (assembly != null)
                                    {
                                        // create instance
                                        Type type = assembly.GetType("Selnevel.elroVo.Common.SettingImportExportLib.CDtSettingImport");
                                        if (type != null)
                                        {
                                            // CheckImportPolicy is called on the new instance with
                                            // the one-element param array and InstalledUICulture,
                                            // and its return value is cast to
                                            // DtCheckImportPolicyResult.
                                            object obj = Activator.CreateInstance(type);

                                            // invoke method
                                            checkResult = (DtCheckImportPolicyResult)type.InvokeMember("CheckImportPolicy", BindingFlags.InvokeMethod, null, obj, param, CultureInfo.InstalledUICulture);
                                        }
                                    }
                                }
                                catch (FileNotFoundException ex)
                                {
                                    s_logger.LogErrorException(ex.InnerException);
                                }
                                catch (TargetInvocationException ex)
                                {
                                    // Exceptions thrown inside the invoked method arrive wrapped,
                                    // so the inner exception carries the cause. After either
                                    // catch, checkResult stays Cancel; other exception types go to
                                    // the outer catch.
                                    s_logger.LogErrorException(ex.InnerException);
                                }
                            }

                            // import file
                            if (exportedFiles == null)
                            {
                                // Still null only on the factory-install path, where the policy
                                // check was skipped.
                                exportedFiles = getExportedFiles(".iwdtst");
                            }

                            if (exportedFiles != null && exportedFiles.Count > 0)
                            {
                                // Only the newest .iwdtst file is imported; older ones are not
                                // used here.
                                exportedFile = exportedFiles[0];
                            }

                            // action by import policy
                            switch (checkResult)
                            {
                                case DtCheckImportPolicyResult.Import:
                                    s_logger.LogComment(0xffff, "Import process start");

                                    this.m_importProcess = new CDtImportProcessingAsync();
                                    this.m_importProcess.ImportCompletedEvent += this.importCompleted;

                                    // Only one file is passed and no window is given to Execute,
                                    // unlike ImportUserData. The processing dialog is created
                                    // after the import has started.
                                    this.m_importProcess.Execute(new List<string>() { exportedFile }, DtImportMode.Distribution, null, true);

                                    m_processingWindow = new CDtProcessingWindow();
                                    m_processingWindow.ShowProcessingDialog();
                                    break;
                                case DtCheckImportPolicyResult.Upgrade:
                                    // Upgrade writes OK to the status file without importing
                                    // anything, so later isNeedImport(false) calls return false.
                                    this.saveImportResult(DtImportResultKinds.OK);
                                    break;
                                case DtCheckImportPolicyResult.Cancel:
                                    // Cancel leaves the status file untouched, so isNeedImport
                                    // keeps reporting work on later calls. An empty message is
                                    // attached.
                                    m_importStatus.ImportStatus = DtImportStatusKinds.UnDone;
                                    m_importStatus.MessageData = new CDtMessageData();
                                    break;
                            }
                        }
                        else
                        {
                            m_importStatus.ImportStatus = DtImportStatusKinds.Done;
                        }
                    }
                    finally
                    {
                        if (mutex != null)
                        {
                            mutex.ReleaseMutex();
                        }
                    }
                }
                else
                {
                    // another process, define “processing” status.
                    s_logger.LogComment(0xffff, "Import processing another process");
                    m_importStatus.ImportStatus = DtImportStatusKinds.Processing;
#pragma warning disable CA1303 // Do not pass literals as localized parameters
                    m_importStatus.MessageData = CDtMessageBoxHelper.GetMessageData("MG_SIE_0002", GetMessageID("MG_SIE_0002"));
#pragma warning restore CA1303 // Do not pass literals as localized parameters
                }
            }
            catch (Exception ex)
            {
                // Any exception reaching here shows MG_SIE_0003 with the chosen file name, which
                // is empty if none was picked yet. It then saves NG, so isNeedImport(false)
                // returns false from then on, and reports Done.
                s_logger.LogErrorException(ex);

#pragma warning disable CA1303 // Do not pass literals as localized parameters
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_SIE_0003", exportedFile, GetMessageID("MG_SIE_0003"));
#pragma warning restore CA1303 // Do not pass literals as localized parameters
                saveImportResult(DtImportResultKinds.NG);
                m_importStatus.ImportStatus = DtImportStatusKinds.Done;
            }
            finally
            {
                if (mutex != null)
                {
                    mutex.Close();
                }

                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

            return this.m_importStatus;
        }

        /// <summary>
        /// Check whether is need to import.
        /// </summary>
        /// <returns>type: CDtImportStatus.</returns>
        public CDtImportStatus CheckImport()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // Uses the same test as IsNeedImport: Done when nothing needs importing, UnDone
            // otherwise. No mutex is taken and nothing is written.
            CDtImportStatus importStatus = new CDtImportStatus();

            if (!isNeedImport(false))
            {
                importStatus.ImportStatus = DtImportStatusKinds.Done;
            }
            else
            {
                importStatus.ImportStatus = DtImportStatusKinds.UnDone;
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            return importStatus;
        }

        /// <summary>
        /// Import handler is need to import.
        /// </summary>
        /// <returns>type: bool.</returns>
        public static bool IsNeedImport()
        {
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // "Export" and "Import"
                result = isNeedImport(false);
            }
            finally
            {
                // The result is logged in the finally, so if isNeedImport throws, the log shows
                // false.
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result=[{0}]", result);
            }

            return result;
        }

        /// <summary>
        /// Import handler is need to import for application.
        /// </summary>
        /// <returns>type: bool.</returns>
        public static bool IsNeedImportApp()
        {
            // Works the same way as IsNeedImport, but for the application pair: .iwdtsa files and
            // the application status file.
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // "Export for App" and "Import for App"
                result = isNeedImport(true);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result=[{0}]", result);
            }

            return result;
        }

        /// <summary>
        /// Get import status.
        /// </summary>
        /// <returns>Type: DtImportResultKinds.</returns>
        public static DtImportResultKinds GetImportStatus()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // Reads only the setting tool status file. Read returns None when the file is missing
            // or unreadable, so None also means no result has been saved yet.
            CDtImportStatusAccessor importStatusAccessor = new CDtImportStatusAccessor(CDtImportStatusAccessor.IMPORT_STATUS_TOOL_FILEPATH);
            DtImportResultKinds resultStatus = importStatusAccessor.Read();

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "status-[{0}]", resultStatus);
            return resultStatus;
        }

        /// <summary>
        /// Check whether is need to import.
        /// </summary>
        /// <param name="i_forApp">bool</param>
        /// <returns>type: bool.</returns>
        private static bool isNeedImport(bool i_forApp)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // LITE_EDITION - no need for lite edition
                if (CIwAppEnvironment.GetEdition() == EditionType.Lite)
                {
                    // The Lite edition never needs an import, whatever files exist.
                    s_logger.LogComment(0x02, "lite edition -> isNeedImport = false.");
                    return false;
                }

                // Both branches apply one rule to a different pair: the status file does not exist
                // yet and at least one export file with the matching extension does. For example,
                // a missing TempImportStatus.xml plus one .iwdtst file gives true; once that
                // status file is saved, the answer is false even if export files remain.
                if (!i_forApp)
                {
                    // check import file
                    if (!File.Exists(
                        CDtImportStatusAccessor.IMPORT_STATUS_TOOL_FILEPATH))
                    {
                        IList<string> fileList = getExportedFiles(".iwdtst");
                        if (fileList != null && fileList.Count > 0)
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    // check import file
                    if (!File.Exists(CDtImportStatusAccessor.IMPORT_STATUS_APP_FILEPATH))
                    {
                        IList<string> fileList = getExportedFiles(".iwdtsa");
                        if (fileList != null && fileList.Count > 0)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Get all exported files.
        /// </summary>
        /// <param name="i_fileExtension">import file extension</param>
        /// <returns>exported file order by generated time</returns>
        private static IList<string> getExportedFiles(string i_fileExtension)
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            List<string> exportedFiles = new List<string>();

            // Export files are looked up under the common data path, while the status files use
            // the local data path.
            string exportFilePath = CIwAppEnvironment.GetCommonAppDataPath("Import");
            // A missing folder gives an empty list rather than null.
            if (Directory.Exists(exportFilePath))
            {
                DirectoryInfo directory = new DirectoryInfo(exportFilePath);
                List<FileInfo> fileInfoList = new List<FileInfo>();

                foreach (FileInfo fileInfo in directory.GetFiles())
                {
                    // Extension includes the leading dot and is compared ignoring case, so a file
                    // ending in .IWDTST matches ".iwdtst". Only the top folder is scanned.
                    if (fileInfo.Extension.Equals(i_fileExtension, StringComparison.OrdinalIgnoreCase))
                    {
                        fileInfoList.Add(fileInfo);
                    }
                }

                if (fileInfoList.Count > 0)
                {
                    // Comparing y to x sorts newest creation time first. For example, with files
                    // created at 09:00 and 10:00, the 10:00 file lands at index 0, the one callers
                    // pick.
                    fileInfoList.Sort(
                        delegate(FileInfo x, FileInfo y)
                        {
                            return y.CreationTime.CompareTo(x.CreationTime);
                        });

                    foreach (FileInfo fileInfo in fileInfoList)
                    {
                        exportedFiles.Add(fileInfo.FullName);
                    }
                }
            }

            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "exportedFiles=[{0}]", exportedFiles.Count);
            return exportedFiles;
        }

        /// <summary>
        /// import completed event
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">event args.</param>
        private void importCompleted(object sender, ImportCompletedEventArgs e)
        {
            // Raised by the async import when it finishes. The result saved here is what later
            // isNeedImport and GetImportStatus calls see.
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // save status
                this.saveImportResult(e.Result.Result);

                if (this.m_processingWindow != null)
                {
                    // The reference is cleared so Dispose does not close the window a second time.
                    this.m_processingWindow.CloseProcessingDialog();
                    this.m_processingWindow = null;
                }

                // Any failure in these steps is only logged, so no exception propagates out of
                // this handler.
                this.m_importStatus.ImportStatus = DtImportStatusKinds.Done;
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Save import result into xml.
        /// </summary>
        /// <param name="i_result">The import result.</param>
        private void saveImportResult(DtImportResultKinds i_result)
        {
            // Errors are logged and not rethrown, so callers carry on even when the status could
            // not be written.
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_result=[{0}]", i_result);

                // save status
                m_statusAccessor.Save(i_result);
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Get Number from MessageID.
        /// </summary>
        /// <param name="i_MessageNum">type: string. MessageID</param>
        /// <returns>type: string. Replace "MG_" from the strings.</returns>
        internal static string GetMessageID(string i_MessageNum)
        {
            // Null or empty input gives an empty string; otherwise every "MG_" is removed, so
            // "MG_SIE_0003" becomes "SIE_0003".
            if (!string.IsNullOrEmpty(i_MessageNum))
            {
                return i_MessageNum.Replace("MG_", string.Empty);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// the Dispose.
        /// </summary>
        /// <param name="disposing">flag.</param>
        private void Dispose(bool disposing)
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            // In this order, it releases the async import, closes the resource window and closes
            // any processing window still open. Each reference is nulled, so a second Dispose
            // skips them.
            if (disposing)
            {
                s_logger.LogComment(0x02, "CDtImportHandler dispose.");
                if (this.m_importProcess != null)
                {
                    this.m_importProcess.Dispose();
                    this.m_importProcess = null;
                }

                if (this.m_resource != null)
                {
                    this.m_resource.Close();
                    this.m_resource = null;
                }

                if (this.m_processingWindow != null)
                {
                    this.m_processingWindow.Close();
                    this.m_processingWindow = null;
                }

                disposing = false;
            }

            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
