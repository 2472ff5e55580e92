using Selnevel.iW.Common.Library.Log;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Browser.BrowserLib;
using Microsoft.Win32;
using Selnevel.elroVo.Editor.Integrate.Editor.DMS;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// Handler of OpenCreate ribbon command class
    /// </summary>
    class CDtOpenCreateCmdExecutor
    {
        #region Constant/Enum
        #endregion

        #region Field

        /// <summary>
        /// Startup mode key
        /// </summary>
        private string m_launchedModeKey;

        /// <summary>
        /// Callback method of request to create Window
        /// </summary>
        private RequestCreateWindowCallback m_requestCreateWindowCallback;

        /// <summary>
        /// View model class of common operation button status
        /// </summary>
        private CDtCommonStatusViewModel m_CommonStatusViewModel;
        #endregion

        #region Command

        /// <summary>
        /// Command of New
        /// </summary>
        private CDtIntegrateRelayCommand m_NewExecuteCommand;

        /// <summary>
        /// Command of OpenCabinet
        /// </summary>
        private CDtIntegrateRelayCommand m_OpenCabinetExecuteCommand;

        /// <summary>
        /// Command of OpenFileSystem
        /// </summary>
        private CDtIntegrateRelayCommand m_OpenFileSystemExecuteCommand;

        /// <summary>
        /// Command of OpenRecentlyOpenedFile
        /// </summary>
        private CDtIntegrateRelayCommand m_OpenRecentlyOpenedFileExecuteCommand;

        /// <summary>
        /// Command of opening Manual Beginners
        /// </summary>
        private CDtIntegrateRelayCommand _openManualBeginnersCommandCommand;

        #endregion

        #region Constructor/Destoructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="launchdModeKey">Startup mode key</param>
        /// <param name="commonStatusViewModel">View model class of common operation button status</param>
        /// <param name="i_requestCreateWindowCallback">Callback method of request to create Window</param>
        internal CDtOpenCreateCmdExecutor(string launchdModeKey, CDtCommonStatusViewModel commonStatusViewModel, RequestCreateWindowCallback i_requestCreateWindowCallback)
        {
            // The startup mode key is kept only so it can be reused as the launch key while the
            // current editing mode is modal (see getLaunchModeKey).
            m_launchedModeKey = launchdModeKey;
            m_CommonStatusViewModel = commonStatusViewModel;
            m_requestCreateWindowCallback = i_requestCreateWindowCallback;
        }

        #endregion

        #region Property

        #endregion


        #region Event

        #endregion

        #region Method

        #region NewExecute

        /// <summary>
        /// Command of New
        /// </summary>
        internal ICommand NewExecuteCommand
        {
            get
            {
                // Created once on first access, so every binding shares the same command instance.
                // It is built without a can-execute check, so New is always enabled.
                if (m_NewExecuteCommand == null)
                {
                    m_NewExecuteCommand = new CDtIntegrateRelayCommand(NewExecute);
                }
                return m_NewExecuteCommand;
            }
        }

        /// <summary>
        /// Method to judge whether New button command can execute
        /// </summary>
        /// <param name="param">Command argument</param>
        /// <returns>True if command can execute, false otherwise</returns>
        internal bool NewCanExecute(object param)
        {
            return true;
        }

        /// <summary>
        /// New button command execution method
        /// </summary>
        /// <param name="param">Command argument</param>
        private void NewExecute(object param)
        {
            try
            {
                // Trace of start/end point of method
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // Create startup information of Editor for new
                CDtStartupInformation startupInformation = CDtStartupInformation.CreateNewStartupInformation();
                // New windows start in the current editing mode, or in the startup mode while a
                // modal mode is active.
                startupInformation.StartModeKey = getLaunchModeKey();

                // Invoke callback method of request to create Window
                m_requestCreateWindowCallback.Invoke(CDtUIUtility.GetCurrentThreadWindow(), startupInformation, "");
            }
            catch (OutOfMemoryException oe)
            {
                // Out of memory is logged and rethrown. Every other exception is logged and
                // reported in a message box instead of reaching the caller.
                CDtDefines.Logger.LogErrorException(oe);
                // Out of memory is thrown without processing
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Unlike the open commands, a failure here is classified as an Error and has its
                // own message ID.
                string errorCode = CDtErrorAnalysis.GetCommonErrorCode(e, "ITE", CMessageType.Error);

                // Error message is displayed if exception occurs
                CDtMessageBox.ShowMessageBox("MG_ITE_0125", errorCode);
            }
            finally
            {
                // Trace of start/end point of local method
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region OpenCabinetExecute

        /// <summary>
        /// Command of OpenCabinet
        /// </summary>
        internal ICommand OpenCabinetExecuteCommand
        {
            get
            {
                if (m_OpenCabinetExecuteCommand == null)
                {
                    // Only this command receives a can-execute check, so it is the only one
                    // disabled outside the standard edition.
                    m_OpenCabinetExecuteCommand = new CDtIntegrateRelayCommand(OpenCabinetExecute, CanOpenCabinetExecute, m_CommonStatusViewModel);
                }
                return m_OpenCabinetExecuteCommand;
            }
        }

        /// <summary>
        /// Method to judge whether OpenCabinet button command can execute
        /// </summary>
        /// <param name="param">Command argument</param>
        /// <returns>True if command can execute, false otherwise</returns>
        private bool CanOpenCabinetExecute(object param)
        {
            // Cannot use this button command in LITE version.
            return m_CommonStatusViewModel.IsStandardEdition;
        }

        /// <summary>
        /// OpenCabinetExecute button command execution method
        /// </summary>
        /// <param name="param">Command argument</param>
        private void OpenCabinetExecute(object param)
        {
            // The cabinet dialog stays in scope through the download and the launch request. It is
            // disposed afterwards, even if either one throws.
            try
            {
                // Trace of start/end point of method
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // Create dialog to select file from cabinet
                using (CDtOpenFileDialog openFileBrowser = new CDtOpenFileDialog(Application.Current.FindResource(CDtCommonDefines.EditorNameGlossaryID) as string))
                {
                    // Set file dialog title
                    openFileBrowser.Title = getOpenFileDialogTitle();
                    // Set allowable file types
                    openFileBrowser.FileType = getOpenFileFilter();
                    // Set an index of allowable file types
                    openFileBrowser.FileTypeIndex = getOpenFileTypeIndex(m_CommonStatusViewModel.DocumentViewModel.DocumentName);

                    // Get current fore ground window
                    var ownerWindow = CDtUIUtility.GetCurrentThreadWindow();

                    // Display dialog to select file from cabinet
                    if (openFileBrowser.ShowBrowserDialog(ownerWindow) == DtBrowserDialogResult.OK)
                    {
                        // No window is requested unless the download result gives a local path to
                        // open.
                        var selectedPath = "";

                        // Get file information selected from cabinet
                        CDtLibraryFileData downloadData = openFileBrowser.GetFileData();

                        // Try downloading selected file from cabinet
                        CDtDownloadResult downloadResult = CDtDMSFileDownloader.Download(ownerWindow, downloadData);

                        // If download finished or download is not necessary
                        if (downloadResult.ResultData.Result == DtResultType.Success || downloadResult.ResultData.Result == DtResultType.None)
                        {
                            // When no download is needed, DownloadFilePath is still the path to
                            // open. Any result other than Finish, NotNecessary or Error, such as a
                            // cancel, ends the command without a message.
                            selectedPath = downloadResult.DownloadFilePath;

                            // Check file path selected from cabinet.
                            if (checkOpenFilePath(selectedPath))
                            {
                                // Request startup of Editor for open
                                requestOpenLaunch(selectedPath, CDtDMSFileData.CreateInstance(downloadData));
                            }
                        }
                        // If error occurs while downloading
                        else if (downloadResult.ResultData.Result == DtResultType.Error)
                        {
                            // Show error message
                            CDtMessageBox.ShowMessageBox(downloadResult.ResultData);
                        }
                    }
                }
            }
            catch (OutOfMemoryException oe)
            {
                CDtDefines.Logger.LogErrorException(oe);
                // Out of memory is thrown without processing
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                string errorCode = CDtErrorAnalysis.GetCommonErrorCode(e, "ITE", CMessageType.General);

                // Error message is displayed if exception occurs
                CDtMessageBox.ShowMessageBox("MG_ITE_0013", errorCode);
            }
            finally
            {
                // Trace of start/end point of local method
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region OpenFileSystemExecute

        /// <summary>
        /// Command of OpenFileSystem
        /// </summary>
        internal ICommand OpenFileSystemExecuteCommand
        {
            get
            {
                if (m_OpenFileSystemExecuteCommand == null)
                {
                    m_OpenFileSystemExecuteCommand = new CDtIntegrateRelayCommand(OpenFileSystemExecute);
                }
                return m_OpenFileSystemExecuteCommand;
            }
        }

        /// <summary>
        /// OpenFileSystemExecute button command execution method
        /// </summary>
        /// <param name="param">Command argument</param>
        private void OpenFileSystemExecute(object param)
        {
            // ShowDialog returns a nullable bool, and only true means a file was picked. A file
            // chosen from disk goes to requestOpenLaunch without DMS data, so it carries no
            // cabinet link.
            try
            {
                // Trace of start/end point of method
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // Create dialog to select file from file system
                OpenFileDialog openFileBrowser = new OpenFileDialog();

                // Set file dialog title
                openFileBrowser.Title = getOpenFileDialogTitle();
                // Set allowable file types
                openFileBrowser.Filter = getOpenFileFilter();
                // Set index of allowable file types
                openFileBrowser.FilterIndex = getOpenFileTypeIndex(m_CommonStatusViewModel.DocumentViewModel.DocumentName);

                // Display dialog to select file from file system
                if (openFileBrowser.ShowDialog() == true)
                {
                    // Retrieve a path of selected file in file system dialog
                    string selectedPath = openFileBrowser.FileName;

                    // Check file path selected from file system.
                    if (checkOpenFilePath(selectedPath))
                    {
                        // Request startup of Editor for open file in file system
                        requestOpenLaunch(selectedPath, null);
                    }
                }
            }
            catch (OutOfMemoryException oe)
            {
                CDtDefines.Logger.LogErrorException(oe);
                // Out of memory is thrown without processing
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                string errorCode = CDtErrorAnalysis.GetCommonErrorCode(e, "ITE", CMessageType.General);

                // Error message is displayed if exception occurs
                CDtMessageBox.ShowMessageBox("MG_ITE_0013", errorCode);
            }
            finally
            {
                // Trace of start/end point of local method
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// Retrieve title of open file dialog
        /// </summary>
        /// <returns>Title of open file dialog</returns>
        private static string getOpenFileDialogTitle()
        {
            // Looked up from application resources. It is null if the resource is not a string.
            return Application.Current.FindResource("GL_ITE_1015_0005") as string;
        }

        /// <summary>
        /// Retrieve allowable filter to select file from file system
        /// </summary>
        /// <returns>Allowable filter to select file</returns>
        private static string getOpenFileFilter()
        {
            // Label and pattern pairs separated by "|". Their order fixes the 1-based filter index
            // used by getOpenFileTypeIndex: 1 = all supported, 2 = .iwb, 3 = .pdf, 4 = .iwd.
            // Reordering or inserting an entry must be matched there. The cabinet dialog receives
            // this same string as its FileType.
            string openFileFilter
                = (Application.Current.FindResource("GL_ITE_1015_0007") as string)
                  + "|*.iwb;*.pdf;*.iwd|"
                  + Application.Current.FindResource("GL_ITE_1015_0001")
                  + "|*.iwb|"
                  + Application.Current.FindResource("GL_ITE_1015_0002")
                  + "|*.pdf|"
                  + Application.Current.FindResource("GL_ITE_1015_0003")
                  + "|*.iwd";

            return openFileFilter;
        }

        /// <summary>
        /// Retrieve index of allowable file type
        /// </summary>
        /// <param name="documentName">Document name</param>
        /// <returns>Index of allowable file type</returns>
        private static int getOpenFileTypeIndex(string documentName)
        {
            // Default index is all supported file types
            int fileTypeIndex = 1;

            // Returns a 1-based index into getOpenFileFilter, e.g. "a.pdf" gives 3. A .iwd
            // document or any other extension keeps index 1 (all supported types), so 4 is never
            // returned.
            if (documentName.IsMatchExtension(".iwb"))
            {
                fileTypeIndex = 2;
            }
            else if (documentName.IsMatchExtension(".pdf"))
            {
                fileTypeIndex = 3;
            }

            return fileTypeIndex;
        }
        #endregion

        #region OpenRecentlyOpenedFileExecute

        /// <summary>
        /// Command of OpenRecentlyOpenedFile
        /// </summary>
        internal ICommand OpenRecentlyOpenedFileExecuteCommand
        {
            get
            {
                if (m_OpenRecentlyOpenedFileExecuteCommand == null)
                {
                    m_OpenRecentlyOpenedFileExecuteCommand = new CDtIntegrateRelayCommand(OpenRecentlyOpenedFileExecute
                                                                    , m_CommonStatusViewModel
                                                                    );
                }
                return m_OpenRecentlyOpenedFileExecuteCommand;
            }
        }

        /// <summary>
        /// OpenRecentlyOpenedFile button command execution method
        /// </summary>
        /// <param name="param">Command argument</param>
        private void OpenRecentlyOpenedFileExecute(object param)
        {
            // This method has no catch block, so any exception reaches the caller after the end
            // trace is logged.
            try
            {
                // Trace of start/end point of method
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("OpenRecentlyOpenedFileExecute"));

                // Anything other than a trigger-action argument wrapping a
                // CDtRecentlyOpenedFileInfo is silently ignored.
                CDtTriggerActionCommandArgs commandArgs = param as CDtTriggerActionCommandArgs;

                // Confirm that event occurs in any recently file control and command has parameter
                if (commandArgs != null)
                {
                    CDtRecentlyOpenedFileInfo recentlyOpenedFileInfo = commandArgs.CommandParameter as CDtRecentlyOpenedFileInfo;

                    // Confirm that parameter is recently info value
                    if (recentlyOpenedFileInfo != null)
                    {
                        // Get detail data which is a path of iWB/PDF file or DMS information
                        object detailData = recentlyOpenedFileInfo.GetDetailData();
                        // A path entry launches without DMS data. A cabinet entry launches with an
                        // empty path and DMS data built from the library or T4 data. If the detail
                        // matches none of the three types, or is an empty string, the launch is
                        // still requested with an empty path and no DMS data. checkOpenFilePath is
                        // not applied on this route.
                        string openFilePath = "";
                        CDtDMSFileData dmsFileData = null;

                        // Cast the detail data to each type
                        var filePath = detailData as string;
                        var libraryFileData = detailData as CDtLibraryFileData;
                        var t4FileData = detailData as CDtT4FileData;

                        // If cast of detail data to a path of iWB/PDF file is successful
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            // A non-empty string takes precedence over the other two types.
                            openFilePath = filePath;
                        }
                        // If cast of detail data to the type of CDtLibraryFileData is successful
                        else if (libraryFileData != null)
                        {
                            dmsFileData = CDtDMSFileData.CreateInstance(libraryFileData);
                        }
                        // If cast of detail data to the type of CDtT4FileData is successful
                        else if (t4FileData != null)
                        {
                            dmsFileData = CDtDMSFileData.CreateInstance(t4FileData);
                        }

                        // Request startup of Editor for open
                        requestOpenLaunch(openFilePath, dmsFileData);
                    }
                }
            }
            finally
            {
                // Trace of start/end point of method
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("OpenRecentlyOpenedFileExecute"));
            }
        }
        #endregion

        /// <summary>
        /// Opening Manual beginners command
        /// </summary>
        public ICommand OpenManualBeginnersCommand
        {
            get
            {
                if (_openManualBeginnersCommandCommand == null)
                {
                    _openManualBeginnersCommandCommand = new CDtIntegrateRelayCommand(OpenManualBeginnersCommandExecute, m_CommonStatusViewModel);
                }
                return _openManualBeginnersCommandCommand;
            }

        }

        /// <summary>
        /// Opening Manual beginners command execution method
        /// </summary>
        /// <param name="param">Command argument</param>
        private void OpenManualBeginnersCommandExecute(object param)
        {
            // Trace of start/end point of method
            try
            {
                // No catch here either, so a failure propagates to the caller after the end trace.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("OpenManualBeginnersCommandExecute"));

                var launchInformation = new CDtStartupInformation();
                // The manual always starts in the "Annotation" mode key, independent of both the
                // current and the startup mode.
                launchInformation.StartModeKey = "Annotation";
                launchInformation.LaunchType = DtLaunchType.EachWindow;
                launchInformation.CommandType = DtCommandType.Open;
                // The manual is always opened with the Open command, never as an import,
                // whatever the path's extension.
                launchInformation.OpenFilePath = CDtCommonDefines.ManualBeginnersLiteFilePath;
                launchInformation.DMSFileData = null;

                // Create a new window call back method
                m_requestCreateWindowCallback.Invoke(CDtUIUtility.GetCurrentThreadWindow(), launchInformation, launchInformation.OpenFilePath);
            }
            finally
            {
                // Trace of start/end point of method
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("OpenManualBeginnersCommandExecute"));
            }
        }

        /// <summary>
        /// Request startup of Editor for open
        /// </summary>
        /// <param name="openFilePath">Opened file path</param>
        /// <param name="dmsFileData">DMS file data of opened file</param>
        private void requestOpenLaunch(string openFilePath, CDtDMSFileData dmsFileData)
        {
            // Create startup information of Editor for open
            CDtStartupInformation startupInformation = createStartupInformationForLaunch(openFilePath, dmsFileData);

            // Invoke callback method of request to create Window
            m_requestCreateWindowCallback.Invoke(CDtUIUtility.GetCurrentThreadWindow(), startupInformation, startupInformation.OpenFilePath);
        }

        /// <summary>
        /// Check open file path
        /// </summary>
        /// <param name="i_filePath">File path</param>
        /// <returns>True if the file type is supported, false otherwise</returns>
        private static bool checkOpenFilePath(string i_filePath)
        {
            // Shows its own warning on rejection, so callers only need to skip the launch. Only
            // the extension is checked, not whether the file exists.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtOpenCreateCmdExecutor." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_filePath);

                // If specified file extension is iWB / PDF / iWD, create a new window
                if (i_filePath.IsMatchExtension(".iwb")
                    || i_filePath.IsMatchExtension(".pdf")
                    || i_filePath.IsMatchExtension(".iwd"))
                {
                    result = true;
                }
                // Unsupported file types
                else
                {
                    result = false;

                    CDtMessageBox.ShowMessageBox("MG_ITE_0077", CDtMessageBox.FormatWarningCode("ITE", CMessageType.General));
                }
            }
            finally
            {
                // Logged in finally, so the result is recorded even if the warning box throws. In
                // that case the exception propagates and the result stays false.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtOpenCreateCmdExecutor." + CIwLogger.GetMethodName(), "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Create startup information of Editor for open
        /// </summary>
        /// <param name="openFilePath">Opened file path</param>
        /// <param name="dmsFileData">DMS file data of opened file</param>
        /// <returns>Startup information</returns>
        private CDtStartupInformation createStartupInformationForLaunch(string openFilePath, CDtDMSFileData dmsFileData)
        {
            CDtStartupInformation startupInformation = new CDtStartupInformation();

            // The path is stored as given. An empty path, as for a cabinet entry from the recent
            // list, is passed on unchanged.
            startupInformation.OpenFilePath = openFilePath;
            startupInformation.DMSFileData = dmsFileData;

            // Edit command information
            startupInformation.LaunchType = DtLaunchType.EachWindow;

            // An .iwd file is imported rather than opened, and its DMS data is dropped. An .iwd
            // downloaded from the cabinet is therefore not linked back to it.
            if (startupInformation.OpenFilePath.IsMatchExtension(".iwd"))
            {
                startupInformation.CommandType = DtCommandType.ConvertIwd;
                startupInformation.DMSFileData = null;
            }
            else
            {
                // Every other extension, PDF included, uses the Open command.
                startupInformation.CommandType = DtCommandType.Open;
            }

            startupInformation.StartModeKey = getLaunchModeKey();

            return startupInformation;
        }

        /// <summary>
        /// Returns launched mode key
        /// </summary>
        /// <returns>Mode key</returns>
        private string getLaunchModeKey()
        {
            string launchModeKey = "";

            // Inside a modal editing mode the new window starts with the key given at
            // construction. Otherwise it inherits the current editing mode key.
            if (m_CommonStatusViewModel.ModeManager.CurrentEditingMode.IsModal == true)
            {
                launchModeKey = m_launchedModeKey;
            }
            else
            {
                launchModeKey = m_CommonStatusViewModel.ModeManager.CurrentEditingModeKey;
            }

            return launchModeKey;
        }
        #endregion
    }
}
