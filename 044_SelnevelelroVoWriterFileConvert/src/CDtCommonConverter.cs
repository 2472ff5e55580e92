/*
 * Manages one file conversion through an external writer: it stores the per-conversion settings,
 * writes the target path, process ID and a watcher window handle under a per-writer key in the
 * current user's registry, then polls a finished flag until the writer reports a return code or a
 * timeout ends the wait. SetConvertData must run first, because registration needs a non-empty
 * writer name and target path. Watcher should be assigned before RegistWriterEnvironment, or a
 * zero handle is written. Nothing in this class sets IsWriterFinished to true; the internal
 * setters of IsWriterFinished and WriterReturnCode are the channel through which completion
 * reaches WaitWriterFinished. UpdateWriterEnvironment(true) clears the registered values
 * afterwards, and GetPrintExecutableFromRegistry separately resolves the program registered to
 * print a file type.
 */
namespace Selnevel.elroVo.Writer.FileConvert
{
    /// <summary>
    /// Common converter holding the writer environment information.
    /// </summary>
    internal class CDtCommonConverter : System.IDisposable
    {
        /// <summary>
        /// Registry configuration information path.
        /// </summary>
        private const string REG_WRITER_SUBKEY = @"Software\Selnevel\PFDR\";

        /// <summary>
        /// Registry configuration information path.
        /// </summary>
        private const string REG_WRITER_SUBKEY_SETTING_DATA = @"\SettingRegData";

        /// <summary>
        /// Registry "Use Data Enable" key name.
        /// </summary>
        private const string REG_WRITER_ENTRY_USER_DATA = "bUseRegData";

        /// <summary>
        /// Registry "Output File Path Name" key name.
        /// </summary>
        private const string REG_WRITER_ENTRY_OUTPUT_PATH = "OutputFilePathName";

        /// <summary>
        /// Registry "Process ID" key name.
        /// </summary>
        private const string REG_WRITER_ENTRY_PROCESSID = "ProcessID";

        /// <summary>
        /// Registry "PostMessage Window Handle" key name.
        /// </summary>
        private const string REG_WRITER_ENTRY_POSTHWND = "PostMessageHwnd";

        /// <summary>
        /// Registry "PostMessage Window Handle" key name, for 64bit only.
        /// </summary>
        private const string REG_WRITER_ENTRY_POSTHWND64 = "PostMessageHwnd64";

        /// <summary>
        /// Registry "Print Result" key name.
        /// </summary>
        private const string REG_WRITER_ENTRY_RESULT = "PostMessageWParam";

        /// <summary>
        /// Retry number of registry operation.
        /// </summary>
        private const int REGISTRY_RETRY_COUNT = 10;

        /// <summary>
        /// Watching interval of WM_USER_WRITER_FINISH message[msec].
        /// </summary>
        private const int MESSAGE_RECEIVE_INTERVAL = 10;

        /// <summary>Converting timeout.</summary>
        protected uint m_timeout;

        /// <summary>File convert callback procedure.</summary>
        private InternalFileConvertCallback m_fileConvertProcedure;

        /// <summary>Passes it to the parameters of the callback function.</summary>
        private System.IntPtr m_userData;
        
        /// <summary>Source document type.</summary>
        private DtDocumentType m_documentType;
        
        /// <summary>Convert information.</summary>
        private CDtConvertData m_convertInformation;
        
        /// <summary>Pinning of the callback function.</summary>
        private System.Runtime.InteropServices.GCHandle m_callbackHandle;
        
        /// <summary>Disposing flag.</summary>
        protected bool m_disposed;
        
        /// <summary>
        /// Gets source document path.
        /// </summary>
        internal string SourceFilePath
        {
            // Stays an empty string until SetConvertData runs, and returns to empty after
            // clearInformation.
            get { return _sourceFilePath; }
        }
        
        /// <summary>Source document path.</summary>
        private string _sourceFilePath;

        /// <summary>
        /// Gets target document path.
        /// </summary>
        internal string TargetFilePath
        {
            get { return _targetFilePath; }
        }
        
        /// <summary>Target document path.</summary>
        private string _targetFilePath;

        /// <summary>
        /// Gets writer name.
        /// </summary>
        internal string WriterName
        {
            get { return _writerName; }
        }
        
        /// <summary>Writer name.</summary>
        private string _writerName;

        /// <summary>
        /// Gets hiding flag.
        /// </summary>
        internal bool IsHideApplication
        {
            get { return _isHideApplication; }
        }
        
        /// <summary>Hide flag.</summary>
        private bool _isHideApplication;

        /// <summary>Process ID.</summary>
        private uint m_processId;

        /// <summary>
        /// Gets and sets error code.
        /// </summary>
        internal DtFileConvertErrorResult ErrorCode
        {
            // Set by WaitWriterFinished from the writer's return code or the timeout callback;
            // clearInformation resets it to None.
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        /// <summary>
        /// Gets and sets writer finish flag.
        /// </summary>
        internal bool IsWriterFinished
        {
            // WaitWriterFinished polls this every MESSAGE_RECEIVE_INTERVAL milliseconds and sets
            // it back to false when it exits.
            get { return _isWriterFinished; }
            set { _isWriterFinished = value; }
        }

        /// <summary>
        /// Gets and sets writer return code.
        /// </summary>
        internal int WriterReturnCode
        {
            // WaitWriterFinished reads this right after it sees IsWriterFinished become true, so
            // the code has to be stored before the flag is set.
            get { return _writerReturnCode; }
            set { _writerReturnCode = value; }
        }

        /// <summary>
        /// Gets and sets watcher class instance.
        /// </summary>
        internal CDtWriterWatcher Watcher
        {
            // The watcher supplies the window handle that registWriterSaveFile stores. It must be
            // assigned before registration, or IntPtr.Zero is recorded instead.
            get { return _watcher; }
            set { _watcher = value; }
        }
        
        /// <summary>
        /// Whether the source document is not supported.
        /// </summary>
        internal bool IsNotSupportDocument
        {
            get
            {
                // m_documentType comes from the source path in SetConvertData. Before that call it
                // is Other, so this returns false.
                return (DtDocumentType.NotSupported == m_documentType);
            }
        }

        /// <summary>
        /// Set the configuration for the convert.
        /// </summary>
        /// <param name="i_timeout">Timeout to be used.</param>
        /// <param name="i_isHideApplication">Hide flag.</param>
        /// <param name="i_procedure">File convert callback procedure.</param>
        /// <param name="i_userData">Pass through to callback function parameters.</param>
        /// <param name="i_writerName">Writer name.</param>
        /// <param name="i_convertInformation">>Convert information.</param>
        [System.Security.Permissions.EnvironmentPermission(
                System.Security.Permissions.SecurityAction.Demand,
                Unrestricted = true)]
        internal void SetConvertData(uint i_timeout,
                                     bool i_isHideApplication,
                                     InternalFileConvertCallback i_procedure,
                                     System.IntPtr i_userData,
                                     string i_writerName,
                                     CDtConvertData i_convertInformation)
        {
            try
            {
                // The log lists all six arguments in order, so they can be checked against the
                // registry values written later.
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}", i_timeout, i_isHideApplication, i_procedure, i_userData, i_writerName, i_convertInformation);
                
                // Throws ObjectDisposedException once Dispose has run, so settings cannot be
                // stored into a dead instance.
                this.verifyAccessBeforeDispose();
                
                m_timeout = i_timeout;
                _isHideApplication = i_isHideApplication;
                m_fileConvertProcedure = i_procedure;
                m_userData = i_userData;
                // i_convertInformation is dereferenced with no null check, so passing null throws
                // NullReferenceException before the remaining fields are set.
                _sourceFilePath = i_convertInformation.SourceFilePath;
                _targetFilePath = i_convertInformation.TargetFilePath;
                _writerName = i_writerName;
                // The document type is worked out from the source file path and is then exposed
                // through IsNotSupportDocument.
                m_documentType = CDtDocumentTypes.GetDocumentType(i_convertInformation.SourceFilePath);
                
                m_convertInformation = i_convertInformation;
                // The checked cast turns the int process ID into the uint that
                // registWriterSaveFile writes as a DWord. A negative value would throw
                // OverflowException instead of wrapping.
                m_processId = checked((uint)System.Diagnostics.Process.GetCurrentProcess().Id);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Termination of the writer watcher.
        /// </summary>
        /// <returns>Processing results</returns>
        internal bool TerminateWriterWatcher()
        {
            // Starts as true, so when no watcher is assigned, termination counts as successful.
            bool returnValue = true;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                
                this.verifyAccessBeforeDispose();
                
                if (_watcher != null)
                {
                    // The result comes entirely from the watcher's own thread shutdown.
                    returnValue = _watcher.TerminateThread();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Wait for the writer finished message
        /// </summary>
        /// <returns>Writer convert result</returns>
        internal DtFileConvertResult WaitWriterFinished()
        {
            // Failure stays the answer if an exception leaves the loop before any branch assigns a
            // result.
            DtFileConvertResult returnValue = DtFileConvertResult.Failure;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                
                this.verifyAccessBeforeDispose();

                // A local copy is used so that a timeout returned by the callback only lengthens
                // this call; m_timeout itself is never changed here.
                uint timeout = m_timeout;
                bool loopFlag = true;
                while (loopFlag)
                {
                    bool isTimeout = false;
                    uint actualTimeCount = 0;
                    // Converts the timeout in seconds to a number of 10 ms sleeps. For example, 30
                    // gives 30 * 1000 / 10 = 3000 iterations. The 1000UL multiplication avoids
                    // 32-bit overflow, and the checked cast throws OverflowException if the count
                    // exceeds uint. INFINITE passes through unchanged.
                    uint timeCount = checked((uint)(CDtCommon.INFINITE == timeout ? CDtCommon.INFINITE : timeout * 1000UL / MESSAGE_RECEIVE_INTERVAL));
                    // Polling exits as soon as the flag is set, or by the break below when the
                    // count runs out.
                    while (!IsWriterFinished)
                    {
                        if (CDtCommon.INFINITE != timeout)
                        {
                            // With a timeout of 0, timeCount is 0, so the first pass reports a
                            // timeout unless the flag was already set.
                            if (timeCount <= actualTimeCount)
                            {
                                isTimeout = true;
                                break;
                            }

                            // Only sleeps are counted, not elapsed time, so the real wait is at
                            // least the timeout and can run longer when sleeps overrun.
                            actualTimeCount = checked(actualTimeCount + 1);
                        }

                        System.Threading.Thread.Sleep(MESSAGE_RECEIVE_INTERVAL);
                    }

                    // A timed-out wait is passed to the callback, which decides whether to stop or
                    // keep waiting.
                    if (isTimeout)
                    {
                        // Without a callback, loopFlag stays true. The outer loop then starts
                        // another wait of the same length, so the method returns only when the
                        // writer finishes.
                        if (null != m_fileConvertProcedure)
                        {
                            // The callback receives the Timeout status together with the stored
                            // convert information and the caller's user data pointer.
                            CDtFileConvertCallBackResult callBackResult = m_fileConvertProcedure(DtProcedureStatus.Timeout, m_convertInformation, m_userData);
                            // Cancel ends the wait and records Cancel both as the result and as
                            // the error code.
                            if (DtTimeoutPostProcessing.Cancel == callBackResult.TimeoutPostProcessing)
                            {
                                returnValue = DtFileConvertResult.Cancel;
                                ErrorCode = DtFileConvertErrorResult.Cancel;
                                loopFlag = false;
                            }
                            else if (DtTimeoutPostProcessing.Retry == callBackResult.TimeoutPostProcessing)
                            {
                                // Retry ends the wait with Retry, which leaves the decision to run
                                // the conversion again to the caller.
                                returnValue = DtFileConvertResult.Retry;
                                ErrorCode = DtFileConvertErrorResult.Retry;
                                loopFlag = false;
                            }
                            else
                            {
                                // Any other choice keeps waiting. A non-zero callback timeout
                                // replaces the wait length; for example, 60 gives 6000 sleeps in
                                // the next round. Zero restores the configured m_timeout.
                                timeout = (0 != callBackResult.Timeout) ? callBackResult.Timeout : m_timeout;
                            }
                        }
                    }
                    else
                    {
                        // Reaching here means the inner loop ended without a timeout, so this is
                        // the writer's answer and the outer loop stops.
                        loopFlag = false;

                        if (IsWriterFinished)
                        {
                            // Maps the writer's numeric return code to a result and an error code;
                            // the names of the known codes appear in the case comments.
                            switch (WriterReturnCode)
                            {
                                case 0/*PRNOW_ERR_SUCCESS*/:
                                    returnValue = DtFileConvertResult.Success;
                                    ErrorCode = DtFileConvertErrorResult.None;
                                    break;
                                case 2/*PRNOW_ERR_DISKFULL*/:
                                    returnValue = DtFileConvertResult.Failure;
                                    ErrorCode = DtFileConvertErrorResult.DiskFull;
                                    break;
                                case 6/*PRNOW_ERR_CANCEL*/:
                                    returnValue = DtFileConvertResult.Cancel;
                                    ErrorCode = DtFileConvertErrorResult.Cancel;
                                    break;
                                case 4/*PRNOW_ERR_OBJECTOVER*/:
                                    returnValue = DtFileConvertResult.Failure;
                                    ErrorCode = DtFileConvertErrorResult.ObjectOver;
                                    break;
                                case 7/*PRNOW_ERR_PDFSIZEOVER*/:
                                    returnValue = DtFileConvertResult.Failure;
                                    ErrorCode = DtFileConvertErrorResult.PDFSizeOver;
                                    break;
                                case 3/*PRNOW_ERR_BUSYWRITER*/:
                                    returnValue = DtFileConvertResult.Failure;
                                    ErrorCode = DtFileConvertErrorResult.BusyWriter;
                                    break;
                                // Any code not listed, such as -1, ends as Failure with error code
                                // Other.
                                default:
                                    returnValue = DtFileConvertResult.Failure;
                                    ErrorCode = DtFileConvertErrorResult.Other;
                                    break;
                            }
                        }
                    }
                }
            }
            finally
            {
                // Cleared in the finally block, even when an exception occurs, so the next wait
                // does not pick up a completion left over from this one.
                IsWriterFinished = false;
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Registers writer environments.
        /// </summary>
        /// <returns>Processing result.</returns>
        internal bool RegistWriterEnvironment()
        {
            // Stays false if the update throws before it returns.
            bool returnValue = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                
                this.verifyAccessBeforeDispose();

                // Registration is an update that writes values rather than clearing them.
                returnValue = UpdateWriterEnvironment(false);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// Update the environment settings of the writer.
        /// </summary>
        /// <param name="i_isClear">Clear the settings.</param>
        /// <returns>Return result, normal = true.</returns>
        internal bool UpdateWriterEnvironment(bool i_isClear)
        {
            bool returnValue = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_isClear);
                
                this.verifyAccessBeforeDispose();

                // Both fields are empty until SetConvertData fills them. If either is empty, the
                // registry is left untouched and false is returned.
                if (!string.IsNullOrEmpty(WriterName) && !string.IsNullOrEmpty(_targetFilePath))
                {
                    // Zero when no watcher is assigned; the zero is still written as the handle
                    // value.
                    System.IntPtr wnd = GetWatcherWindow();
                    string subKey = "";

                    // For writer name "X" this gives "Software\Selnevel\PFDR\X\SettingRegData"
                    // under HKEY_CURRENT_USER. Only the "X" key is created here. The
                    // SettingRegData child is created when values are written or cleared.
                    subKey = getWriterRegistrySubKey(WriterName);

                    // An empty subkey means the per-writer key could not be created after all
                    // retries.
                    if (!string.IsNullOrEmpty(subKey))
                    {
                        if (!i_isClear)
                        {
                            // Passes 1 as the use-registry-data value, so bUseRegData is set and
                            // the writer reads the values written here.
                            returnValue = registWriterSaveFile(subKey, _targetFilePath, 1, m_processId, wnd);
                        }
                        else
                        {
                            // Clearing writes bUseRegData as 0 and removes the path and handle
                            // values under the same subkey.
                            returnValue = clearWriterRegistryKey(subKey);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// Gets the executable registered as print command for the file type.
        /// </summary>
        /// <param name="i_dataFile">Data file path.</param>
        /// <returns>Executable path, or "" when not found.</returns>
        internal string GetPrintExecutableFromRegistry(string i_dataFile)
        {
            // Stays empty for any lookup that fails or finds nothing, so callers test for ""
            // rather than catching exceptions.
            string exePathResult = "";

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_dataFile);
                this.verifyAccessBeforeDispose();
                
                // Appended to the file type's ProgID to reach the default print verb's command
                // line.
                string strShellCommand = @"\shell\print\command";
                string strThisValue = "";
                string strExeFileName = "";
                string strRegistryPath = "";
                // GetExtension returns the dot and extension, such as ".txt", or "" when there is
                // none. A null i_dataFile makes the Trim below throw outside the inner catch, so
                // that exception reaches the caller.
                string strExtension = System.IO.Path.GetExtension(i_dataFile);

                strExtension = strExtension.Trim();

                try
                {
                    if (!string.IsNullOrEmpty(strExtension))
                    {
                        Microsoft.Win32.RegistryKey regKey = null;
                        try
                        {
                            // The default value of HKEY_CLASSES_ROOT\<extension> holds the ProgID
                            // that the extension is associated with.
                            regKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(strExtension);
                            if (null != regKey)
                            {
                                // The as cast leaves null when the default value is missing or is
                                // not a string.
                                strThisValue = regKey.GetValue("") as string;
                            }
                        }
                        catch (System.Exception e)
                        {
                            CDtDefines.LOGGER.LogErrorException(e);
                            CDtDefines.LOGGER.LogError("Registry Error subkey={0}, value={1}", strExtension, strThisValue);
                            // The listed exception types are logged and swallowed, leaving
                            // strThisValue empty. Any other type is rethrown and then logged by
                            // the catch at the end of the lookup.
                            if ((e is System.Security.SecurityException) ||
                                (e is System.ObjectDisposedException) ||
                                (e is System.ArgumentNullException) ||
                                (e is System.ArgumentException))
                            {

                            }
                            else
                            {
                                throw;
                            }
                        }
                        finally
                        {
                            if (null != regKey)
                            {
                                // The key is closed in finally whether the read succeeded or not,
                                // and the variable is reused for the second lookup.
                                regKey.Close();
                                regKey = null;
                            }
                        }

                        if (!string.IsNullOrEmpty(strThisValue))
                        {
                            // For example, ProgID "txtfile" becomes "txtfile\shell\print\command".
                            strRegistryPath = strThisValue;
                            strRegistryPath += strShellCommand;

                            regKey = null;
                            try
                            {
                                // The key is opened read-only, since only the default value is
                                // read.
                                regKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(strRegistryPath, false);
                                if (null != regKey)
                                {
                                    // The default value is the full print command line, usually
                                    // the program path followed by its arguments.
                                    strExeFileName = regKey.GetValue("") as string;
                                }
                            }
                            catch (System.Exception e)
                            {
                                CDtDefines.LOGGER.LogErrorException(e);
                                CDtDefines.LOGGER.LogError("Registry Error strShellCommand={0}, strExeFileName={1}", strRegistryPath, strExeFileName);
                                // This list adds IOException and UnauthorizedAccessException to
                                // the first lookup's list. Types outside it are rethrown and end
                                // in the outer catch.
                                if ((e is System.Security.SecurityException) ||
                                    (e is System.ObjectDisposedException) ||
                                    (e is System.IO.IOException) ||
                                    (e is System.UnauthorizedAccessException) ||
                                    (e is System.ArgumentNullException) ||
                                    (e is System.ArgumentException))
                                {
                                }
                                else
                                {
                                    throw;
                                }
                            }
                            finally
                            {
                                if (null != regKey)
                                {
                                    regKey.Close();
                                    regKey = null;
                                }
                            }

                            if (!string.IsNullOrEmpty(strExeFileName))
                            {
                                string strDrive = "";
                                string strName = "";
                                string strExt = "";

                                // Surrounding spaces and any quotes at either end are removed
                                // before argument text is cut away.
                                strExeFileName = strExeFileName.Trim();
                                strExeFileName = strExeFileName.Trim('\"');
                                
                                // Delete the dependent string.
                                // etc. "cmd.exe /c notepad /p "%1""

                                // Deletes the string of subsequent to invalid characters.
                                char[] InvalidCharacters = {(char)0x2F, (char)0x2C, (char)0x3B, (char)0x3F, (char)0x2A, (char)0x22, (char)0x3C, (char)0x3E, (char)0x7C};
                                // Finds the first character from the list above; everything from
                                // that position onward is treated as argument text and dropped.
                                int nInvalidCharacterPosition = strExeFileName.IndexOfAny(InvalidCharacters, 0);

                                if (0 <= nInvalidCharacterPosition)
                                {
                                    strExeFileName = strExeFileName.Substring(0, nInvalidCharacterPosition);
                                }

                                // An empty array makes TrimEnd remove trailing white space left in
                                // front of the removed arguments.
                                strExeFileName = strExeFileName.TrimEnd(System.Array.Empty<char>());

                                // The result is rebuilt from directory, name and extension. For
                                // example, "C:\Tools\app.exe print" gives "C:\Tools\", "app" and
                                // ".exe print".
                                strDrive = System.IO.Path.GetDirectoryName(strExeFileName) + @"\";
                                strName = System.IO.Path.GetFileNameWithoutExtension(strExeFileName);
                                strExt = System.IO.Path.GetExtension(strExeFileName);

                                // Delete the dependent string.
                                // etc. "exe /p"
                                if (!string.IsNullOrEmpty(strExt))
                                {
                                    // Continuing the example, ".exe print" is cut at the space to
                                    // ".exe", which gives "C:\Tools\app.exe".
                                    int nSpace = strExt.IndexOf(' ');
                                    if (0 <= nSpace)
                                    {
                                        strExt = strExt.Substring(0, nSpace);
                                    }

                                    exePathResult = strDrive + strName + strExt;
                                }
                            }
                        }
                    }
                }
                catch (System.Exception e)
                {
                    // Every exception from the lookup, including the rethrown ones, ends here and
                    // is logged, so the method returns "".
                    CDtDefines.LOGGER.LogErrorException(e);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "exePathResult={0}", exePathResult);
            }

            return exePathResult;
        }

        /// <summary>
        /// Gets the message receiver window handle of the writer watcher.
        /// </summary>
        /// <returns>Window handle, or zero when there is no watcher.</returns>
        internal System.IntPtr GetWatcherWindow()
        {
            // Zero is returned when no watcher is assigned.
            System.IntPtr returnValue = System.IntPtr.Zero;
            
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                
                this.verifyAccessBeforeDispose();
                
                if (_watcher != null)
                {
                    // The watcher's message receiver handle is the window that
                    // registWriterSaveFile records for the writer.
                    returnValue = _watcher.GetMessageReceiverHandle();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", returnValue);
            }
            return returnValue;
        }

        /// <summary>Error code.</summary>
        private DtFileConvertErrorResult _errorCode;

        /// <summary>Writer watcher.</summary>
        private CDtWriterWatcher _watcher;

        /// <summary>Writer finished message flag.</summary>
        private bool _isWriterFinished;

        /// <summary>Writer return code.</summary>
        private int _writerReturnCode;

        /// <summary>
        /// Constructor.
        /// </summary>
        [System.Security.Permissions.EnvironmentPermission(
                System.Security.Permissions.SecurityAction.Demand,
                Unrestricted = true)]
        internal CDtCommonConverter()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Set before clearInformation, so the instance counts as live while its fields are
                // initialized.
                m_disposed = false;

                // Resets every per-conversion field, leaving m_fileConvertProcedure null at this
                // point.
                clearInformation();

                // A Normal handle is allocated once per instance and is released only in
                // Dispose(bool), which checks IsAllocated first.
                m_callbackHandle = System.Runtime.InteropServices.GCHandle.Alloc(
                                        m_fileConvertProcedure,
                                        System.Runtime.InteropServices.GCHandleType.Normal);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~CDtCommonConverter()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                
                // Passes false, but Dispose(bool) does not branch on the flag, so the finalizer
                // runs the same cleanup as Dispose.
                this.Dispose(false);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        
        /// <summary>
        /// It disposes resources used.
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Frees the handle and clears the fields before the finalizer is suppressed.
                this.Dispose(true);

                // Finalization is skipped because cleanup has already run; a later Dispose(false)
                // would be a no-op anyway.
                System.GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// It disposes resources used.
        /// </summary>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_disposing);
                
                // The guard makes repeated Dispose calls harmless: only the first one frees the
                // handle.
                if (!m_disposed)
                {
                    //---------------------------------------
                    // Release pinning by GCHandle Alloc
                    //---------------------------------------
                    if (m_callbackHandle.IsAllocated == true)
                    {
                        // Freeing an unallocated GCHandle throws InvalidOperationException, hence
                        // the IsAllocated check.
                        m_callbackHandle.Free();
                    }

                    //---------------------------------------
                    // Release normal member variable
                    //---------------------------------------
                    clearInformation();

                    // From here on, every method that calls verifyAccessBeforeDispose throws
                    // ObjectDisposedException. The properties do not check this flag.
                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Clear member variable information.
        /// </summary>
        private void clearInformation()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                
                // Error code.
                _errorCode = DtFileConvertErrorResult.None;
                
                // Writer watcher.
                _watcher = null;

                // Clear the output of each conversion.
                m_timeout = 0;
                // Empty strings rather than null are used, so the IsNullOrEmpty checks in
                // UpdateWriterEnvironment fail until SetConvertData runs.
                _isHideApplication = false;
                m_fileConvertProcedure = null;
                m_userData = System.IntPtr.Zero;
                _sourceFilePath = "";
                _targetFilePath = "";
                _writerName = "";
                _writerReturnCode = 0;
                // Other is used, not NotSupported, so IsNotSupportDocument reports false on a
                // cleared instance.
                m_documentType = DtDocumentType.Other;
                m_processId = 0;

                // Clear the writer finished message received.
                _isWriterFinished = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Gets the registry subkey of the writer.
        /// </summary>
        /// <param name="i_writerName">Writer name.</param>
        /// <returns>Registry subkey of the writer for successful, failed gets "".</returns>
        private string getWriterRegistrySubKey(string i_writerName)
        {
            // Stays empty when the name is empty or the key cannot be created, which the caller
            // treats as failure.
            string subKey = "";

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_writerName);

                // Check param.
                if (!string.IsNullOrEmpty(i_writerName))
                {
                    // Generate the registry subkey.
                    string newSubKey = REG_WRITER_SUBKEY + i_writerName;

                    // creates a registry key.
                    // If the key already exists, rather than overwrite it, return it already exists registry key.
                    Microsoft.Win32.RegistryKey writerKey = null;
                    
                    // Makes at most REGISTRY_RETRY_COUNT (10) attempts, with no delay between
                    // them. The loop stops at the first attempt that returns a key.
                    for (int i = 0; i < REGISTRY_RETRY_COUNT; ++i)
                    {
                        try
                        {
                            // CreateSubKey opens the key if it already exists, so repeated
                            // registrations reuse the same key.
                            writerKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(
                                                                            newSubKey,
                                                                            Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
                            if (null != writerKey)
                            {
                                break;
                            }
                        }
                        catch (System.Exception e)
                        {
                            CDtDefines.LOGGER.LogErrorException(e);
                            // Cleared, so that after a failed last attempt the check below sees no
                            // key.
                            writerKey = null;

                            // You are attempting an operation that failed to permission.
                            // Object has already been released the caller tried to access.
                            // Registry key name is too long.
                            // Not write or subkeys or because the operation target not an administrator can not be deleted the registry key.
                            // Path specified key name is NULL.
                            // Registry key name is an invalid string.
                            // You want to create a key not in machine. In these cases, not processed internally.
                            if ((e is System.Security.SecurityException) ||
                                (e is System.ObjectDisposedException) ||
                                (e is System.IO.IOException) ||
                                (e is System.UnauthorizedAccessException) ||
                                (e is System.ArgumentNullException) ||
                                (e is System.ArgumentException))
                            {

                            }
                            else
                            {
                                // Exception types outside the list are not retried; they leave the
                                // method and skip the remaining attempts.
                                throw;
                            }
                        }
                    }

                    if (null != writerKey)
                    {
                        // The key only confirms that the parent exists, so it is closed at once.
                        writerKey.Close();
                        subKey = newSubKey + REG_WRITER_SUBKEY_SETTING_DATA;
                    }
                    else
                    {
                        // Reached when all attempts failed or returned null; the empty subKey then
                        // makes UpdateWriterEnvironment return false.
                        CDtDefines.LOGGER.LogError("RegCreateKeyEx Key Instance Error");
                    }
                }
                else
                {
                    CDtDefines.LOGGER.LogError("Invalid Parameter");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", subKey);
            }

            return subKey;
        }
        
        /// <summary>
        /// Registers writer save file.
        /// </summary>
        /// <param name="i_subKey">Registry subkey.</param>
        /// <param name="i_targetFilePath">Create target PDF full path.</param>
        /// <param name="i_useRegistryData">Setting value specified for the writer.</param>
        /// <param name="i_processId">Process ID.</param>
        /// <param name="i_wnd">Message's destination window handle.</param>
        /// <returns>Operation result.</returns>
        private bool registWriterSaveFile(string i_subKey, string i_targetFilePath, uint i_useRegistryData, uint i_processId, System.IntPtr i_wnd)
        {
            bool returnValue = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_subKey, i_targetFilePath, i_useRegistryData, i_processId, i_wnd);

                // These argument exceptions are thrown inside the try, so the catch below logs
                // them and the method returns false instead of throwing.
                if (null == i_subKey)
                {
                    System.ArgumentNullException exception = new System.ArgumentNullException("i_subKey");
                    CDtDefines.LOGGER.LogError("{0}", exception);
                    throw exception;
                }

                if (0 == i_subKey.Length)
                {
                    System.ArgumentException exception = new System.ArgumentException("Param is Empty", "i_subKey");
                    CDtDefines.LOGGER.LogError("{0}", exception);
                    throw exception;
                }

                if (null == i_targetFilePath)
                {
                    System.ArgumentNullException exception = new System.ArgumentNullException("i_targetFilePath");
                    CDtDefines.LOGGER.LogError("{0}", exception);
                    throw exception;
                }

                if (0 == i_targetFilePath.Length)
                {
                    System.ArgumentException exception = new System.ArgumentException("Param is Empty", "i_targetFilePath");
                    CDtDefines.LOGGER.LogError("{0}", exception);
                    throw exception;
                }

                // Key is created if doesn't exist, if there open.
                // If there is a value already overwritten.

                // Please note that even if this method returns false, it might actually have been completed the registry settings partially.
                // Partially completed, do not include the processing to initialize the registry.
                using (Microsoft.Win32.RegistryKey writerKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(i_subKey,Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    // With 0, bUseRegData is left unchanged; UpdateWriterEnvironment always passes
                    // 1.
                    if (0 != i_useRegistryData)
                    {
                        writerKey.SetValue(REG_WRITER_ENTRY_USER_DATA, i_useRegistryData, Microsoft.Win32.RegistryValueKind.DWord);
                    }

                    // 64bit is writes the data after converting the missing to 32bit fellow on system.
                    // This data can not be recognized as 64bit, but writer would see it as 32bit, and operation will be normal.
                    writerKey.SetValue(REG_WRITER_ENTRY_OUTPUT_PATH, i_targetFilePath, Microsoft.Win32.RegistryValueKind.String);
                    // The process ID is stored as a DWord, which is why SetConvertData converts it
                    // to uint.
                    writerKey.SetValue(REG_WRITER_ENTRY_PROCESSID, i_processId, Microsoft.Win32.RegistryValueKind.DWord);

                    // The handle is stored according to the process bitness: a 64-bit process
                    // writes a QWord under PostMessageHwnd64, and a 32-bit process writes a DWord
                    // under PostMessageHwnd.
                    if (8 == System.IntPtr.Size)
                    {
                        writerKey.SetValue(REG_WRITER_ENTRY_POSTHWND64, i_wnd.ToInt64(), Microsoft.Win32.RegistryValueKind.QWord);
                    }
                    else
                    {
                        writerKey.SetValue(REG_WRITER_ENTRY_POSTHWND, i_wnd.ToInt32(), Microsoft.Win32.RegistryValueKind.DWord);
                    }

                    // 印刷結果
                    // BUSYエラーの場合、タイムアウトするまで印刷完了待ちを行うので、
                    // レジストリの初期値をエラーにしておく。（レジストリ値が設定されなくてもプロセスは起動する）
                    writerKey.SetValue(REG_WRITER_ENTRY_RESULT, -1, Microsoft.Win32.RegistryValueKind.DWord);
                }

                // Reached only after every value was written. A failure earlier leaves the values
                // already written in place.
                returnValue = true;
            }
            catch (System.Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                
                // These registry and argument errors make the method return false. Other types are
                // rethrown after logging, with the end log still written by finally.
                if ((e is System.Security.SecurityException) ||
                    (e is System.ObjectDisposedException) ||
                    (e is System.IO.IOException) ||
                    (e is System.UnauthorizedAccessException) ||
                    (e is System.ArgumentNullException) ||
                    (e is System.ArgumentException))
                {

                }
                else
                {
                    throw;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", returnValue);
            }
            return returnValue;
        }
        
        /// <summary>
        /// Clear the registry key.
        /// </summary>
        /// <param name="i_subKey">Registry subkey.</param>
        /// <returns>Processing results.</returns>
        private bool clearWriterRegistryKey(string i_subKey)
        {
            bool returnValue = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_subKey);

                // Records a failed bUseRegData write without stopping the deletions that follow.
                bool isError = false;

                // Opens the same SettingRegData key that registration used, creating it if it is
                // missing.
                using (Microsoft.Win32.RegistryKey writerKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(i_subKey))
                {
                    try
                    {
                        // Writing 0 marks the stored data as unused even if some of the deletions
                        // below fail.
                        writerKey.SetValue(REG_WRITER_ENTRY_USER_DATA, 0, Microsoft.Win32.RegistryValueKind.DWord);
                    }
                    catch (System.Exception e)
                    {
                        CDtDefines.LOGGER.LogErrorException(e);
                        isError = true;
                    }

                    // Passing false means a value that is already missing is ignored instead of
                    // raising ArgumentException.
                    writerKey.DeleteValue(REG_WRITER_ENTRY_OUTPUT_PATH, false);

                    // Deletes the handle value under the name that matches the process bitness,
                    // mirroring registWriterSaveFile.
                    if (8 == System.IntPtr.Size)
                    {
                        writerKey.DeleteValue(REG_WRITER_ENTRY_POSTHWND64, false);
                    }
                    else
                    {
                        writerKey.DeleteValue(REG_WRITER_ENTRY_POSTHWND, false);
                    }

                    // Both calls pass false, so deleting a value that is already gone does
                    // nothing.
                    writerKey.DeleteValue(REG_WRITER_ENTRY_POSTHWND, false);
                }
                // True only when the bUseRegData write succeeded and no exception came from
                // opening the key or from the deletions.
                if (false == isError)
                {
                    returnValue = true;
                }
            }
            catch (System.Exception e)
            {
                // Any exception, including one from CreateSubKey or DeleteValue, is logged and
                // gives false rather than propagating.
                CDtDefines.LOGGER.LogErrorException(e);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Check disposed flag.
        /// </summary>
        protected void verifyAccessBeforeDispose()
        {
            // m_disposed is set only at the end of the first Dispose(bool) call.
            if (m_disposed)
            {
                string strClassName = GetType().FullName;
                // The exception names the runtime type, so a derived class shows up under its own
                // name.
                System.ObjectDisposedException exception = new System.ObjectDisposedException(strClassName);
                // The exception is logged before it is thrown, so the failure appears in the log
                // even if the caller swallows it.
                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                throw exception;
            
            }
        }
    }
}
