/*
 * Scans a hot folder for .iwc metadata files and, for each one, loads its metadata, converts the
 * referenced document to PDF and moves the result to a destination folder, sending failed files to
 * one of two error folders. Execute takes a snapshot of the folder and hands each file to run,
 * which calls readMetaData, convertToPDF and movetFiles in that order, then moveErrorFiles or
 * outputErrorFile depending on how the move went. Each stage reports through a CDtExecuteResult
 * whose Result (OK, NG, Skip or SKIPIMMEDIATELY) picks the next branch, and NG error codes are
 * rewritten with a stage prefix and a hot-folder prefix before they are collected. Intermediate
 * files and directories reported by the stages are gathered per iwc and are either deleted or
 * moved to the working-folder error folder once that file is done. The folder paths set by the
 * constructor are shared by every step, and ShutdownRequesting can stop the loop between files.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.HotFolder.Unit;
using Selnevel.elroVo.HotFolder.Unit.PDFConvert;
using Selnevel.elroVo.HotFolder.Unit.Move;

namespace Selnevel.elroVo.HotFolder.Controller.WorkingFolder
{
    /// <summary>
    /// hotfolder controller
    /// </summary>
    public class CDtControllerMain
    {
        #region Declare Constant
        /// <summary>
        ///  file type of Meta Data. 
        /// </summary>
        private const string IWC_EXTENSION = ".iwc";

        /// <summary>
        /// the error folder name  on the HOT folder.
        /// </summary>
        private const string HOT_FOLDER_ERROR_FOLDER_NAME = "Error";

        /// <summary>
        /// the prefix error code at hot folder.
        /// </summary>
        private const char HOTFOLDER_PREFIX_CODE = '1';
        /// <summary>
        /// the prefix error code at load meta data.
        /// </summary>
        private const char LOADMETADATA_PREFIX_CODE = '1';

        /// <summary>
        /// the prefix error code at PDF convert.
        /// </summary>
        private const char PDFCONVERT_PREFIX_CODE = '2';

        /// <summary>
        /// the prefix error code at move.
        /// </summary>
        private const char MOVE_PREFIX_CODE = '3';

        /// <summary>
        /// pdf file extension
        /// </summary>
        private const string PDF_EXTENSION = ".pdf";
        #endregion

        #region Declare Variable
        /// <summary>
        /// definition logger
        /// </summary>
        internal static CIwLogger s_logger = CIwLogManager.GetLogger("HC0");
        /// <summary>
        /// fl true more then shut down is already requested
        /// </summary>
        private bool m_isShutdownRequesting = false;
        #endregion



        #region public String SourceFolderPath
        /// <summary>
        /// the source forder path( input )
        /// </summary>
        public String SourceFolderPath
        {
            // Assigned only by the constructor, and only when both the source and the destination
            // are non-empty, from the value ValidatePathWithEndSeparator returns. Otherwise it
            // stays null and Execute finds no files.
            get;
            set;
        }

        #endregion

        #region public String DestFolderPath

        /// <summary>
        /// the dest forder path( output )
        /// </summary>
        public String DestFolderPath
        {
            // Target of successful moves in movetFiles and the folder that outputErrorFile moves
            // the error XML into. Each use passes it through ValidatePathWithEndSeparator again.
            get;
            set;
        }

        #endregion

        #region public String HFErrorFolderPath

        /// <summary>
        /// the error folder that the hot folder is in.
        /// </summary>
        public string HFErrorFolderPath
        {
            // Comes from the Error folder that CreateFolder makes under the source folder. run
            // moves rejected iwc and document files straight into it, and moveErrorFiles uses it
            // with a DocumentID subfolder when a move to the destination has failed.
            get;
            set;
        }

        #endregion

        #region public String WFErrorFolderPath

        /// <summary>
        /// the error folder that the working folder is in.
        /// </summary>
        public string WFErrorFolderPath
        {
            // Set by the constructor even when the source or destination is empty. movetFiles
            // sends documents of failed runs here under a DocumentID subfolder, and run moves
            // leftover intermediate files of failed runs here by file name alone.
            get;
            set;
        }

        #endregion

        #region public String ErrorFileExtension

        /// <summary>
        /// Gets and sets error file extension.
        /// </summary>
        public string ErrorFileExtension
        {
            // Nothing in this class assigns it. outputErrorFile appends it to the iwc base name,
            // so if it is left null the error file name is just that base name.
            get;
            set;
        }

        #endregion

        #region public string ApplicationName
        /// <summary>
        /// name of application
        /// </summary>
        public string ApplicationName
        {
            get;
            set;
        }
        #endregion

        #region public bool ShutdownRequesting
        /// <summary>
        /// get/set more then shut down is already requested
        /// </summary>
        public bool ShutdownRequesting
        {
            // Execute reads the backing field only before it starts each iwc file. A file already
            // inside run is finished completely before the loop returns.
            get
            {
                return m_isShutdownRequesting;
            }
            set
            {
                m_isShutdownRequesting = value;
            }
        }
        #endregion

        #region initialize
        /// <summary>
        /// initialize
        /// </summary>
        /// <param name="i_sourceFolder">source folder path</param>
        /// <param name="i_destFolder">dest folder path</param>
        /// <param name="i_errorFolder">workingfolder error folder path</param>
        public CDtControllerMain(String i_sourceFolder, String i_destFolder, String i_errorFolder)
        {
            // Each exception type caught below is logged and rethrown unchanged, so the caller
            // sees the same failure and the finally block still logs the end of the method.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "i_sourceFolder=[{0}] i_destFolder=[{1}]", i_sourceFolder, i_destFolder);
                // The working-folder error path is stored before the emptiness check, so it is set
                // even when the source or destination is missing.
                WFErrorFolderPath = CDtHotFolderUnitUtility.ValidatePathWithEndSeparator(i_errorFolder);

                // If either folder is null or empty, SourceFolderPath, DestFolderPath and
                // HFErrorFolderPath keep their default null. Execute then gets an empty list from
                // getIWCFilesInDirectory instead of failing.
                if (!String.IsNullOrEmpty(i_sourceFolder) && !String.IsNullOrEmpty(i_destFolder))
                {
                    //Create & Check work Folders                    
                    SourceFolderPath = CDtHotFolderUnitUtility.ValidatePathWithEndSeparator(i_sourceFolder);
                    DestFolderPath = CDtHotFolderUnitUtility.ValidatePathWithEndSeparator(i_destFolder);

                    //Create error Folders
                    string hfToEr = CDtHotFolderUnitUtility.CreateFolder(SourceFolderPath, HOT_FOLDER_ERROR_FOLDER_NAME);
                    // The hot-folder error path comes from the folder CreateFolder made inside the
                    // source folder, so rejected iwc files stay beside the incoming ones.
                    // DirectoryInfo.GetFiles only lists top-level files, so this subfolder is
                    // never rescanned.
                    HFErrorFolderPath = CDtHotFolderUnitUtility.ValidatePathWithEndSeparator(hfToEr);
                }
            }
            catch (ArgumentException e)
            {
                s_logger.LogErrorException(e);
                throw;
            }
            catch (UnauthorizedAccessException e)
            {
                s_logger.LogErrorException(e);
                throw;
            }
            catch (NotSupportedException e)
            {
                s_logger.LogErrorException(e);
                throw;
            }
            catch (UriFormatException e)
            {
                s_logger.LogErrorException(e);
                throw;
            }
            catch (SecurityException e)
            {
                s_logger.LogErrorException(e);
                throw;
            }
            catch (PathTooLongException e)
            {
                s_logger.LogErrorException(e);
                throw;
            }
            catch (IOException e)
            {
                s_logger.LogErrorException(e);
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region public CDtExecuteImportResult Execute()

        /// <summary>
        /// execute convert ,etc...
        /// </summary>
        /// <returns>execute result</returns>
        [SecurityCritical]
        public CDtExecuteImportResult Execute()
        {
            // There is no catch here. Exceptions from the listing or from run propagate to the
            // caller after the finally logs the end.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                CDtExecuteImportResult executeResultData = null;
                // The file list is taken once, up front. iwc files dropped into the source folder
                // during this pass wait for the next call. A missing source directory surfaces
                // here as the UnauthorizedAccessException that getIWCFilesInDirectory rethrows.
                List<FileInfo> iwcList = getIWCFilesInDirectory(SourceFolderPath);
                executeResultData = new CDtExecuteImportResult();
                executeResultData.SourceFolder = SourceFolderPath;
                executeResultData.DestinationFolder = DestFolderPath;

                // run
                foreach (FileInfo iwcFile in iwcList)
                {
                    // On shutdown the partial result is returned with entries only for files
                    // already handled. The remaining iwc files stay untouched in the source
                    // folder.
                    if (m_isShutdownRequesting)
                    {
                        return executeResultData;
                    }

                    // run returns null for every file it skips or that ends NG, so only files
                    // whose conversion and move both ended OK are added to the result.
                    CDtExecuteMetaData tmpdata = run(iwcFile.FullName);
                    if (tmpdata != null)
                    {
                        executeResultData.AddToExecuteMetaDataList(tmpdata);
                    }
                }
                return executeResultData;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// get iwc files in order newest to older
        /// </summary>
        /// <param name="i_folderPath">folder path</param>
        /// <returns>list of iwcfiles</returns>
        private static List<FileInfo> getIWCFilesInDirectory(String i_folderPath)
        {
            // The list comes back empty for a null or empty path, and also after an
            // ArgumentException or PathTooLongException, which are logged and swallowed below.
            List<FileInfo> iwcFiles = new List<FileInfo>();
            if (!String.IsNullOrEmpty(i_folderPath))
            {
                try
                {
                    s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                        "i_folderPath:{0}", i_folderPath);
                    FileInfo[] filesInSource = null;
                    DirectoryInfo di = new DirectoryInfo(i_folderPath);
                    // GetFiles is called only for an existing directory. Otherwise filesInSource
                    // stays null and the else branch turns that into an
                    // UnauthorizedAccessException.
                    if (di.Exists)
                    {
                        // The parameterless DirectoryInfo.GetFiles lists only the top directory,
                        // so files in subfolders such as Error are never picked up.
                        filesInSource = di.GetFiles();
                    }
                    if (filesInSource != null)
                    {
                        foreach (FileInfo file in filesInSource)
                        {
                            // A file is kept only if its extension is .iwc in any letter case and
                            // it passes IsEnableAttribute. The list keeps the order GetFiles
                            // returned; nothing here sorts it.
                            if (isIWCFile(file.FullName) && CDtHotFolderUnitUtility.IsEnableAttribute(file.FullName))
                            {
                                iwcFiles.Add(file);
                            }
                        }
                    }
                    else
                    {
                        throw new UnauthorizedAccessException("File list is null. Access denied.");
                    }
                }
                catch (ArgumentException e)
                {
                    // Logged only, so the caller receives whatever was collected before the
                    // exception, usually an empty list.
                    s_logger.LogErrorException(e);
                }
                catch (SecurityException e)
                {
                    // Security and access failures are rethrown after logging, which aborts
                    // Execute before any file is processed.
                    s_logger.LogErrorException(e);
                    throw;
                }
                catch (PathTooLongException e)
                {
                    s_logger.LogErrorException(e);
                }
                catch (UnauthorizedAccessException e)
                {
                    s_logger.LogErrorException(e);
                    throw;
                }
                finally
                {
                    // The count is logged whether the method ends normally or through an
                    // exception.
                    s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "IwcFiles count:{0}", iwcFiles.Count);
                }
            }
            else
            {
                s_logger.LogError("i_folderPath is null");
            }
            return iwcFiles;
        }

        /// <summary>
        /// check iwc file
        /// </summary>
        /// <param name="i_filePath">iwc file path</param>
        /// <returns>true : iwc file , false : not iwc file</returns>
        private static bool isIWCFile(string i_filePath)
        {
            // init
            string extention = null;
            bool isIwcFile = true;

            // Path.GetExtension returns the extension with its leading dot, or an empty string if
            // there is none. For example, job.IWC gives .IWC, which the ordinal ignore-case
            // comparison below accepts, while job gives an empty string and is rejected.
            try
            {
                // check extention
                extention = Path.GetExtension(i_filePath);
            }
            catch (ArgumentException e)
            {
                s_logger.LogErrorException(e);
                isIwcFile = false;
            }

            // get result
            isIwcFile = extention.Equals(IWC_EXTENSION, StringComparison.OrdinalIgnoreCase);
            s_logger.LogComment(65535, "isIWCFile:{0}", isIwcFile.ToString());
            return isIwcFile;
        }

        /// <summary>
        /// execute automatic delivery
        /// </summary>
        /// <param name="i_iwcFilePath">iwc file path</param>
        /// <returns>execute meta data</returns>
        private CDtExecuteMetaData run(string i_iwcFilePath)
        {
            // The try has only a finally, so an exception thrown by a stage leaves run, ends the
            // whole Execute pass, and skips the cleanup of collected intermediates.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_iwcFilePath:{0}", i_iwcFilePath);
                CDtExecuteMetaData execData = null;
                // Paths handed back by the convert, move and error-move stages are collected here
                // without duplicates and handled once, at the end of the run.
                Collection<string> disposalFiles = new Collection<string>();
                Collection<string> disposalDirectories = new Collection<string>();

                // Stays OK unless metadata reading, conversion or a move produced NG. It decides
                // whether intermediates are deleted or kept, which folder movetFiles targets, and
                // whether execData or null is returned.
                ResultKinds currentRunResult = ResultKinds.OK;
                // Collects every error for this iwc, labelled with its DocumentID and file name
                // below. outputErrorFile writes it out only when it is non-empty.
                CDtErrorInfoList currentErrorInfoList = new CDtErrorInfoList();

                // read exec Data
                CDtExecuteResult tempResult = readMetaData(i_iwcFilePath);
                // readMetaData does not assign ExecutingMetaData when the iwc or its directory has
                // vanished, or when it only logs an argument or path exception. Such files end
                // here without being moved.
                execData = tempResult.ExecutingMetaData;

                if (execData == null)
                {
                    return null;
                }

                // The first NG check looks only at the last error code. 0x10000003 is what
                // readMetaData assigns when resolving the document path throws
                // PathTooLongException. That case is reported as MG_TDM_0027 and the iwc is left
                // in the source folder, so the next Execute sees it again.
                if (tempResult != null && tempResult.Result == ResultKinds.NG)
                {
                    // check the cause of the error
                    string errorCode = getLastErrorCode(tempResult.ErrorInfoCollection);
                    if (errorCode.Equals("0x10000003", StringComparison.OrdinalIgnoreCase))
                    {
                        string eventLogMessageCode = errorCode;
                        string documentName = null;
                        if (execData != null
                            && !String.IsNullOrEmpty(execData.DocumentRelativePath))
                        {
                            documentName = execData.DocumentRelativePath;
                        }
                        CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0027", documentName, SourceFolderPath, eventLogMessageCode);
                        return null;
                    }
                }

                // check source folder of exchanging folder NEW is a correct folder.
                if (!CDtHotFolderUnitUtility.IsEnableAttribute(execData.SourceFilePath))
                {
                    //if it spend enough time to process, will make a mistake so skip
                    return null;
                }
                else if (!String.IsNullOrEmpty(execData.SourceFilePath) && !execData.SourceFilePath.StartsWith(CDtHotFolderUnitUtility.ValidatePathWithEndSeparator(SourceFolderPath), StringComparison.OrdinalIgnoreCase))
                {
                    // Reached when the resolved document path does not start with the source
                    // folder path, compared ignoring case; for example C:\other\a.doc against
                    // C:\hot\. Only the iwc is moved into the hot-folder error folder, and the
                    // document itself is not touched.
                    string errorCode = null;
                    string documentName = null;
                    string iwcFileName = Path.GetFileName(i_iwcFilePath);
                    // The iwc keeps its own file name in the error folder. How a name clash there
                    // is handled is up to ExecuteMoveFile.
                    string moveErrFilePath = HFErrorFolderPath + iwcFileName;
                    // move iwc file
                    CDtResult moveErrResult = CDtHotFolderUnitUtility.ExecuteMoveFile(i_iwcFilePath, moveErrFilePath);
                    // Both outcomes use MG_TDM_0028. A failed move reports the iwc name with the
                    // move's last error code, while a successful move reports the document path
                    // with the fixed code 0x11000022. A null move result shows no message at all.
                    if (moveErrResult != null)
                    {
                        if (moveErrResult.Result == ResultKinds.NG)
                        {
                            errorCode = getLastErrorCode(moveErrResult.ErrorInfoCollection);
                            documentName = iwcFileName;
                            CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0028", documentName, SourceFolderPath, errorCode);
                        }
                        else
                        {
                            errorCode = "0x11000022";
                            if (execData != null && !String.IsNullOrEmpty(execData.DocumentRelativePath))
                            {
                                documentName = execData.DocumentRelativePath;
                            }
                            CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0028", documentName, SourceFolderPath, errorCode);
                        }
                    }

                    // Returning null keeps this file out of the Execute result in every outcome of
                    // this branch.
                    return null;
                } // end if

                // Second NG pass. The iwc was not read cleanly, so what gets moved depends on how
                // much of the metadata was recovered from the loader or its exception.
                if (tempResult != null && tempResult.Result == ResultKinds.NG)
                {
                    // move iwc file
                    CDtResult moveErrFileCdxResult = null;
                    CDtResult moveErrFileDocFileResult = null;

                    string moveErrIwcFileName = null;
                    string moveErrDocFileName = null;
                    string errorLogMessageCode = null;

                    // An empty DocumentID means no identifier was recovered. The iwc is moved, and
                    // the document too when a source path was resolved, flat into the hot-folder
                    // error folder rather than into a DocumentID subfolder.
                    if (execData.DocumentID == Guid.Empty)
                    {
                        bool isResultForNoCdx = false;
                        moveErrIwcFileName = Path.GetFileName(i_iwcFilePath);
                        string moveErrFilePath = HFErrorFolderPath + moveErrIwcFileName;

                        // move iwc file
                        moveErrFileCdxResult = CDtHotFolderUnitUtility.ExecuteMoveFile(i_iwcFilePath, moveErrFilePath);
                        // If the iwc cannot be moved the method stops here, so the document is
                        // left where it is.
                        if (moveErrFileCdxResult != null
                            && moveErrFileCdxResult.Result == ResultKinds.NG)
                        {
                            errorLogMessageCode = getLastErrorCode(moveErrFileCdxResult.ErrorInfoCollection);
                            CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0028", moveErrIwcFileName, SourceFolderPath, errorLogMessageCode);
                            return null;
                        }

                        // move data file
                        if (!String.IsNullOrEmpty(execData.SourceFilePath))
                        {
                            // The document's relative path is appended as it stands, so a relative
                            // path like sub\a.doc gives HFErrorFolderPath followed by sub\a.doc.
                            moveErrDocFileName = execData.DocumentRelativePath;
                            string moveErrDocFilePath = HFErrorFolderPath + moveErrDocFileName;

                            // move data file
                            moveErrFileDocFileResult = CDtHotFolderUnitUtility.ExecuteMoveFile(execData.SourceFilePath, moveErrDocFilePath);
                        }
                        // moveErrFileDocFileResult is still null when no source path was resolved,
                        // and that case continues as if the move succeeded.
                        if (moveErrFileDocFileResult != null
                            && moveErrFileDocFileResult.Result == ResultKinds.NG)
                        {
                            errorLogMessageCode = getLastErrorCode(moveErrFileDocFileResult.ErrorInfoCollection);
                            string documentName = null;
                            if (execData != null && !String.IsNullOrEmpty(execData.DocumentRelativePath))
                            {
                                documentName = execData.DocumentRelativePath;
                            }
                            CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0028", documentName, SourceFolderPath, errorLogMessageCode);
                            return null;
                        }

                        // check the cause of the error
                        if (tempResult.ErrorInfoCollection != null)
                        {
                            // 0x11000001 or 0x10000002 anywhere in the list selects MG_TDM_0026,
                            // and any other set of codes gives MG_TDM_0024. Both messages carry
                            // the last code, which need not be the one that chose the message.
                            foreach (CDtErrorInfo err in tempResult.ErrorInfoCollection)
                            {
                                if (err.Code.Equals("0x11000001", (StringComparison.OrdinalIgnoreCase)))
                                {
                                    isResultForNoCdx = true;
                                }
                                else if (err.Code.Equals("0x10000002", StringComparison.OrdinalIgnoreCase))
                                {
                                    isResultForNoCdx = true;
                                }
                            }
                        }
                        if (isResultForNoCdx)
                        {
                            CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0026", SourceFolderPath, getLastErrorCode(tempResult.ErrorInfoCollection));
                        }
                        else
                        {
                            CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0024", SourceFolderPath, getLastErrorCode(tempResult.ErrorInfoCollection));
                        }
                        return null;
                    }
                    else if (string.IsNullOrEmpty(execData.DocumentRelativePath))
                    {
                        // A DocumentID was recovered but there is no document path, so there is
                        // nothing to move except the iwc. MG_TDM_0025 follows only if that move
                        // did not fail.
                        moveErrIwcFileName = Path.GetFileName(i_iwcFilePath);

                        // move iwc file
                        string moveErrFilePath = HFErrorFolderPath + moveErrIwcFileName;
                        moveErrFileCdxResult = CDtHotFolderUnitUtility.ExecuteMoveFile(i_iwcFilePath, moveErrFilePath);

                        if (moveErrFileCdxResult != null
                            && moveErrFileCdxResult.Result == ResultKinds.NG)
                        {
                            errorLogMessageCode = getLastErrorCode(moveErrFileCdxResult.ErrorInfoCollection);
                            CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0028", moveErrIwcFileName, SourceFolderPath, errorLogMessageCode);
                            return null;
                        }
                        CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0025", SourceFolderPath, getLastErrorCode(tempResult.ErrorInfoCollection));
                        return null;
                    }

                    // check the cause of the error
                    if (tempResult.ErrorInfoCollection != null)
                    {
                        // A 0x1100000A anywhere in the list turns this file into a logged skip:
                        // nothing is moved and the iwc stays for a later pass. Any other NG with
                        // both an ID and a document path falls through to the shared steps below
                        // with Result still NG.
                        foreach (CDtErrorInfo err in tempResult.ErrorInfoCollection)
                        {
                            if ((err.Code.Equals("0x1100000A", StringComparison.OrdinalIgnoreCase)))
                            {
                                s_logger.LogError("Document File not found. Skip current process.");
                                return null;
                            }
                        }
                    }
                }
                else if (tempResult.Result == ResultKinds.SKIPIMMEDIATELY)
                {
                    // readMetaData returns SKIPIMMEDIATELY when the iwc is locked. The file is
                    // left alone and picked up again on a later pass.
                    return null;
                }

                // From here on, execData always has a DocumentID and remembers its iwc path,
                // whether the read was OK or an NG that passed the checks above.
                execData.TargetType = DtTargetTypes.FILEPATH;
                execData.MetaDataFilePath = i_iwcFilePath;

                // outputErrorFile refuses to write when this ID is empty or equals Guid.Empty, so
                // a valid DocumentID is needed for an error file to appear.
                currentErrorInfoList.DocumentID = execData.DocumentID.ToString();
                currentErrorInfoList.MetaDataName = Path.GetFileName(i_iwcFilePath);

                if (tempResult.Result == ResultKinds.OK)
                {
                    execData.DestinationType = DtDestinationTypes.CurrentFolder;
                    // convertToPDF has already rewritten NG codes with the PDF-convert and
                    // hot-folder prefixes by the time they are copied into currentErrorInfoList
                    // below.
                    CDtExecuteResult convertResult = convertToPDF(execData);

                    // Conversion intermediates are merged in first. The Contains checks keep each
                    // path once, even if the move stages report it again.
                    if (convertResult.DisposalFiles.Count > 0)
                    {
                        foreach (string disposalFile in convertResult.DisposalFiles)
                        {
                            if (disposalFiles.Contains(disposalFile) == false)
                            {
                                disposalFiles.Add(disposalFile);
                            }
                        }
                    }

                    if (convertResult.DisposalDirectories.Count > 0)
                    {
                        foreach (string disposalDirectory in convertResult.DisposalDirectories)
                        {
                            if (disposalDirectories.Contains(disposalDirectory) == false)
                            {
                                disposalDirectories.Add(disposalDirectory);
                            }
                        }
                    }

                    if (convertResult.Result == ResultKinds.OK
                       || convertResult.Result == ResultKinds.Skip)
                    {
                        // On OK the converter's output becomes the source for the move. For
                        // example, a DestinationFilePath of C:\hot\a.pdf becomes SourceFilePath,
                        // and the destination is cleared so movetFiles can set it. On Skip, the
                        // metadata is taken as returned, with no path swap.
                        execData = convertResult.ExecutingMetaData;
                        if (convertResult.Result == ResultKinds.OK)
                        {
                            execData.SourceFilePath = execData.DestinationFilePath;
                            execData.DestinationFilePath = null;
                        }
                    }
                    else if (convertResult.Result == ResultKinds.NG)
                    {
                        // Conversion failed. The run is marked NG and the converter's errors are
                        // kept, and processing continues so that movetFiles sends the document to
                        // the working-folder error folder.
                        currentRunResult = ResultKinds.NG;
                        execData = convertResult.ExecutingMetaData;

                        foreach (CDtErrorInfo errors in convertResult.ErrorInfoCollection)
                        {
                            currentErrorInfoList.ErrorInfoCollection.Add(errors);
                        }
                    }
                    else if (convertResult.Result == ResultKinds.SKIPIMMEDIATELY)
                    {
                        // The file is left for a later pass. Nothing is moved, and no error file
                        // is written.
                        s_logger.LogComment(15, "Busy Writer. Skip the job :{0}", i_iwcFilePath);

                        return null;
                    }
                } // end if
                else if (tempResult.Result == ResultKinds.NG)
                {
                    // Metadata NG that survived the earlier checks. No conversion is attempted;
                    // the read errors are recorded and movetFiles will target the working-folder
                    // error folder.
                    currentRunResult = ResultKinds.NG;

                    foreach (CDtErrorInfo errors in tempResult.ErrorInfoCollection)
                    {
                        currentErrorInfoList.ErrorInfoCollection.Add(errors);
                    }
                } // end if

                // move to Target folder

                CDtExecuteResult moveResult = movetFiles(execData, currentErrorInfoList, currentRunResult);
                // movetFiles picks its target from currentRunResult and appends any move errors to
                // currentErrorInfoList. The metadata it returns replaces execData for the rest of
                // the run.
                execData = moveResult.ExecutingMetaData;

                if (moveResult.DisposalFiles.Count > 0)
                {
                    foreach (string disposalFile in moveResult.DisposalFiles)
                    {
                        if (disposalFiles.Contains(disposalFile) == false)
                        {
                            disposalFiles.Add(disposalFile);
                        }
                    }
                }

                if (moveResult.DisposalDirectories.Count > 0)
                {
                    foreach (string disposalDirectory in moveResult.DisposalDirectories)
                    {
                        if (disposalDirectories.Contains(disposalDirectory) == false)
                        {
                            disposalDirectories.Add(disposalDirectory);
                        }
                    }
                }

                // if move to target folder fails , move Old metadata to Error folder
                if (moveResult.Result == ResultKinds.NG)
                {
                    // A failed move makes the run NG even if conversion succeeded. moveErrorFiles
                    // then retries into the hot-folder error folder under a DocumentID subfolder.
                    currentRunResult = ResultKinds.NG;
                    CDtExecuteResult errorResult = moveErrorFiles(execData, currentErrorInfoList);

                    // When the retry succeeds, MG_TDM_0023 reports the last error code of the
                    // original move, not of the retry.
                    if (errorResult.Result == ResultKinds.OK)
                    {
                        CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0023", SourceFolderPath, getLastErrorCode(moveResult.ErrorInfoCollection));
                    } // end if
                    else if (errorResult.Result == ResultKinds.NG)
                    {
                        // error message(event log)
                        string errorLogCode = getLastErrorCode(errorResult.ErrorInfoCollection);
                        // The retry's last code picks the message: 0x1300001D or 0x1300002D gives
                        // MG_TDM_0027, and any other code gives MG_TDM_0028. Both messages still
                        // carry the original move's last code.
                        if (errorLogCode.Equals("0x1300001D", StringComparison.OrdinalIgnoreCase)
                            || errorLogCode.Equals("0x1300002D", StringComparison.OrdinalIgnoreCase))
                        {
                            string documentName = null;
                            if (execData != null && !String.IsNullOrEmpty(execData.DocumentRelativePath))
                            {
                                documentName = execData.DocumentRelativePath;
                            }
                            string errorCode = getLastErrorCode(moveResult.ErrorInfoCollection);
                            CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0027", documentName, SourceFolderPath, errorCode);
                        }
                        else
                        {
                            string documentName = null;
                            if (execData != null && !String.IsNullOrEmpty(execData.DocumentRelativePath))
                            {
                                documentName = execData.DocumentRelativePath;
                            }
                            string errorCode = getLastErrorCode(moveResult.ErrorInfoCollection);
                            CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0028", documentName, SourceFolderPath, errorCode);
                        }
                    }

                    // The retry's intermediates are merged so the cleanup below also covers them.
                    if (errorResult.DisposalFiles.Count > 0)
                    {
                        foreach (string disposalFile in errorResult.DisposalFiles)
                        {
                            if (disposalFiles.Contains(disposalFile) == false)
                            {
                                disposalFiles.Add(disposalFile);
                            }
                        }
                    }

                    if (errorResult.DisposalDirectories.Count > 0)
                    {
                        foreach (string disposalDirectory in errorResult.DisposalDirectories)
                        {
                            if (disposalDirectories.Contains(disposalDirectory) == false)
                            {
                                disposalDirectories.Add(disposalDirectory);
                            }
                        }
                    }
                }
                else
                {
                    // output error file
                    CDtResult outputErrFileReuslt = outputErrorFile(DestFolderPath, currentErrorInfoList, i_iwcFilePath);
                    // The error file is attempted whenever the move step did not fail, including
                    // runs that are NG from conversion or metadata errors. Its failure shows
                    // MG_TDM_0029 but leaves currentRunResult unchanged.
                    if (outputErrFileReuslt.Result == ResultKinds.NG)
                    {
                        CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0029", getLastErrorCode(outputErrFileReuslt.ErrorInfoCollection));
                    }
                }

                if (disposalFiles.Count > 0)
                {
                    // After a fully OK run the intermediates are deleted. After any failure they
                    // are moved flat into the working-folder error folder by file name; for
                    // example C:\work\tmp\a.tif goes to WFErrorFolderPath followed by a.tif.
                    // Errors at this point are only logged.
                    if (currentRunResult == ResultKinds.OK)
                    {
                        foreach (string fileName in disposalFiles)
                        {
                            CDtResult result = CDtHotFolderUnitUtility.ExecuteDeleteFile(fileName);
                            if (result.Result == ResultKinds.NG)
                            {
                                foreach (CDtErrorInfo err in result.ErrorInfoCollection)
                                {
                                    s_logger.LogError(err.ErrorString);
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (string fileName in disposalFiles)
                        {
                            string errFilePath = WFErrorFolderPath + Path.GetFileName(fileName);
                            CDtResult result = CDtHotFolderUnitUtility.ExecuteMoveFile(fileName, errFilePath);
                            if (result.Result == ResultKinds.NG)
                            {
                                foreach (CDtErrorInfo err in result.ErrorInfoCollection)
                                {
                                    s_logger.LogError(err.ErrorString);
                                }
                            }
                        }
                    }
                }

                // Directories are handled after the files, so those emptied by the deletes or
                // moves above can be removed by DeleteDirectoryIfFileNotExist.
                if (disposalDirectories.Count > 0)
                {
                    foreach (string directoryName in disposalDirectories)
                    {
                        CDtHotFolderUnitUtility.DeleteDirectoryIfFileNotExist(directoryName);
                    }
                }

                // Only a fully OK run returns its metadata. An NG run returns null, so Execute
                // leaves it out of the result.
                if (currentRunResult == ResultKinds.OK)
                {
                    return execData;
                }
                else
                {
                    return null;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// read metadata( iwc )
        /// </summary>
        /// <param name="i_iwcFilePath">iwc file path</param>
        /// <returns>read metadata result</returns>
        private CDtExecuteResult readMetaData(String i_iwcFilePath)
        {
            CDtExecuteResult executeResult = new CDtExecuteResult();
            // Both objects exist before the try so that every catch can fill in and return them.
            // executeMetaData collects whatever the loader or its exception provided.
            CDtExecuteMetaData executeMetaData = new CDtExecuteMetaData();
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "i_iwcFilePath:{0}", i_iwcFilePath);
                // check invalid paths.
                if (CDtHotFolderUnitUtility.ValidatePathAndUriFormat(i_iwcFilePath) == false)
                {
                    // An iwc path that fails ValidatePathAndUriFormat is NG with 0x10000001 and an
                    // otherwise empty metadata object, and nothing is read from disk.
                    s_logger.LogComment(15, "invalid path  i_iwcFilePath=" + "{0}", i_iwcFilePath);
                    string message = String.Format(CultureInfo.CurrentCulture, "Invalid Meta Data file path.   Meta Data file path:{0}", i_iwcFilePath);// fixed no
                    executeResult.Result = ResultKinds.NG;
                    executeResult.AddToErrorInfoCollection(new CDtErrorInfo("0x10000001", message, ""));// fixed no
                    executeResult.ExecutingMetaData = executeMetaData;
                    return executeResult;
                }

                // The iwc's directory is both the existence check here and the base for resolving
                // the document's relative path below.
                DirectoryInfo di = new DirectoryInfo(Path.GetDirectoryName(i_iwcFilePath));
                if (di.Exists)
                {
                    // If the file vanished between listing and reading, nothing is assigned to the
                    // result, and run then skips the file.
                    if (File.Exists(i_iwcFilePath))
                    {
                        // LoadMetaData can throw the schema and syntax exceptions handled below.
                        // Both carry whatever document id, document path and transfer type were
                        // parsed before the failure.
                        CDtMetaDataInfo dto = CDtMetaDataUtility.LoadMetaData(i_iwcFilePath);
                        executeMetaData.MetaDataInfo = dto;
                        executeMetaData.DocumentID = dto.DocumentId;
                        string relativePath = dto.DocumentPath;
                        executeMetaData.DocumentRelativePath = relativePath;
                        // An empty DocumentPath leaves SourceFilePath unset while the result can
                        // still be OK.
                        if (!String.IsNullOrEmpty(relativePath))
                        {
                            // The base is the iwc's directory as returned by
                            // DirectoryInfo.FullName, for example C:\hot for C:\hot\job.iwc,
                            // passed through ValidatePathWithEndSeparator before MakeAbsolutePath
                            // uses it.
                            string baseDir = CDtHotFolderUnitUtility.ValidatePathWithEndSeparator(di.FullName);

                            try
                            {
                                // Only this call's SecurityException and PathTooLongException are
                                // mapped, to NG 0x10000002 and 0x10000003. run reports 0x10000003
                                // as MG_TDM_0027 and leaves the iwc in place.
                                executeMetaData.SourceFilePath = CDtHotFolderUnitUtility.MakeAbsolutePath(baseDir, relativePath);
                            }
                            catch (SecurityException e)
                            {
                                s_logger.LogErrorException(e);
                                string message2 = String.Format(CultureInfo.CurrentCulture, "Cannot access Document File.  Meta Data file path:{0}  Detail:{1}.", i_iwcFilePath, e.Message);
                                executeResult.Result = ResultKinds.NG;
                                executeResult.ExecutingMetaData = executeMetaData;
                                executeResult.AddToErrorInfoCollection(new CDtErrorInfo("0x10000002", message2, ""));
                                return executeResult;
                            }
                            catch (PathTooLongException e)
                            {
                                s_logger.LogErrorException(e);
                                string message2 = String.Format(CultureInfo.CurrentCulture, "Cannot access Document File.  Meta Data file path:{0}  Detail:{1}.", i_iwcFilePath, e.Message);
                                executeResult.Result = ResultKinds.NG;
                                executeResult.ExecutingMetaData = executeMetaData;
                                executeResult.AddToErrorInfoCollection(new CDtErrorInfo("0x10000003", message2, ""));
                                return executeResult;
                            }
                        }

                        // Reached only when loading and path resolution both succeeded; this is
                        // the single place where Result becomes OK.
                        executeMetaData.ConvertType = dto.Convert;
                        executeMetaData.TransferType = dto.TransferType;

                        executeResult.ExecutingMetaData = executeMetaData;
                        executeResult.Result = ResultKinds.OK;
                    }
                    else
                    {
                        s_logger.LogComment(15, "File not found =" + "{0}", i_iwcFilePath);
                    }
                }
                else
                {
                    s_logger.LogComment(15, "Directory not found =" + "{0}", di.FullName);
                }
            }
            catch (CDtMetaDataSchemaValidationException e)
            {
                // For a schema error the document path is resolved against SourceFolderPath rather
                // than the iwc's directory, and only if the try block had not already resolved it.
                s_logger.LogErrorException(e);
                if (String.IsNullOrEmpty(executeMetaData.SourceFilePath)
                    && !String.IsNullOrEmpty(e.DocumentPath))
                {
                    string baseDir = CDtHotFolderUnitUtility.ValidatePathWithEndSeparator(SourceFolderPath);

                    try
                    {
                        executeMetaData.SourceFilePath = CDtHotFolderUnitUtility.MakeAbsolutePath(baseDir, e.DocumentPath);
                    }
                    catch (SecurityException se)
                    {
                        s_logger.LogErrorException(se);
                        string message = String.Format(CultureInfo.CurrentCulture, "Cannot access Document File.  Meta Data file path:{0}  Detail:{1}.", i_iwcFilePath, se.Message);
                        executeResult.Result = ResultKinds.NG;
                        executeMetaData.DocumentRelativePath = e.DocumentPath;
                        executeResult.ExecutingMetaData = executeMetaData;
                        executeResult.AddToErrorInfoCollection(new CDtErrorInfo("0x10000002", message, ""));
                        return executeResult;
                    }
                    catch (PathTooLongException pe)
                    {
                        s_logger.LogErrorException(pe);
                        string message = String.Format(CultureInfo.CurrentCulture, "Cannot access Document File.  Meta Data file path:{0}  Detail:{1}.", i_iwcFilePath, pe.Message);
                        executeResult.Result = ResultKinds.NG;
                        executeMetaData.DocumentRelativePath = e.DocumentPath;
                        executeResult.ExecutingMetaData = executeMetaData;
                        executeResult.AddToErrorInfoCollection(new CDtErrorInfo("0x10000003", message, ""));
                        return executeResult;
                    }
                }

                // Values already read take priority, and the exception's values only fill gaps.
                // TransferType is always taken from the exception.
                if (executeMetaData.DocumentID == Guid.Empty)
                {
                    executeMetaData.DocumentID = e.DocumentId;
                }
                if (String.IsNullOrEmpty(executeMetaData.DocumentRelativePath))
                {
                    executeMetaData.DocumentRelativePath = e.DocumentPath;
                }
                executeMetaData.TransferType = e.TransferType;

                CDtErrorInfo error = new CDtErrorInfo();
                // The loader's numeric return code is formatted as eight uppercase hex digits, so
                // 26 becomes 0x0000001A. convertErrorCode is then applied twice: index 3 with the
                // metadata-load prefix, then index 2 with the hot-folder prefix.
                string errorCode = "0x" + e._ReturnCode.ToString("X8", CultureInfo.InvariantCulture);
                errorCode = CDtHotFolderUnitUtility.convertErrorCode(errorCode, 3, LOADMETADATA_PREFIX_CODE);
                error.Code = CDtHotFolderUnitUtility.convertErrorCode(errorCode, 2, HOTFOLDER_PREFIX_CODE);
                error.ErrorString = e.Message;
                error.ErrorType = executeMetaData.TransferType.ToString();

                executeResult.Result = ResultKinds.NG;
                executeResult.ExecutingMetaData = executeMetaData;
                executeResult.AddToErrorInfoCollection(error);
            }
            catch (CDtMetaDataSyntaxErrorException e)
            {
                // Handled in the same steps and with the same codes as the schema error above, so
                // run treats both failures the same way.
                s_logger.LogErrorException(e);
                if (String.IsNullOrEmpty(executeMetaData.SourceFilePath)
                    && !String.IsNullOrEmpty(e.DocumentPath))
                {
                    string baseDir = CDtHotFolderUnitUtility.ValidatePathWithEndSeparator(SourceFolderPath);

                    try
                    {
                        executeMetaData.SourceFilePath = CDtHotFolderUnitUtility.MakeAbsolutePath(baseDir, e.DocumentPath);
                    }
                    catch (SecurityException se)
                    {
                        s_logger.LogErrorException(se);
                        string message = String.Format(CultureInfo.CurrentCulture, "Cannot access Document File.  Meta Data file path:{0}  Detail:{1}.", i_iwcFilePath, e.Message);
                        executeResult.Result = ResultKinds.NG;
                        executeMetaData.DocumentRelativePath = e.DocumentPath;
                        executeResult.ExecutingMetaData = executeMetaData;
                        executeResult.AddToErrorInfoCollection(new CDtErrorInfo("0x10000002", message, ""));
                        return executeResult;
                    }
                    catch (PathTooLongException pe)
                    {
                        s_logger.LogErrorException(pe);
                        string message = String.Format(CultureInfo.CurrentCulture, "Cannot access Document File.  Meta Data file path:{0}  Detail:{1}.", i_iwcFilePath, pe.Message);
                        executeResult.Result = ResultKinds.NG;
                        executeMetaData.DocumentRelativePath = e.DocumentPath;
                        executeResult.ExecutingMetaData = executeMetaData;
                        executeResult.AddToErrorInfoCollection(new CDtErrorInfo("0x10000003", message, ""));
                        return executeResult;
                    }
                }

                if (executeMetaData.DocumentID == Guid.Empty)
                {
                    executeMetaData.DocumentID = e.DocumentId;
                }
                if (String.IsNullOrEmpty(executeMetaData.DocumentRelativePath))
                {
                    executeMetaData.DocumentRelativePath = e.DocumentPath;
                }
                executeMetaData.TransferType = e.TransferType;

                CDtErrorInfo error = new CDtErrorInfo();
                string errorCode = "0x" + e._ReturnCode.ToString("X8", CultureInfo.InvariantCulture);
                errorCode = CDtHotFolderUnitUtility.convertErrorCode(errorCode, 3, LOADMETADATA_PREFIX_CODE);
                error.Code = CDtHotFolderUnitUtility.convertErrorCode(errorCode, 2, HOTFOLDER_PREFIX_CODE);
                error.ErrorString = e.Message;
                error.ErrorType = executeMetaData.TransferType.ToString();

                executeResult.Result = ResultKinds.NG;
                executeResult.ExecutingMetaData = executeMetaData;
                executeResult.AddToErrorInfoCollection(error);
            }
            catch (ArgumentNullException e)
            {
                // These exceptions are only logged. Neither Result nor ExecutingMetaData is
                // assigned on these paths.
                s_logger.LogErrorException(e);
            }
            catch (ArgumentException e)
            {
                s_logger.LogErrorException(e);
            }
            catch (DirectoryNotFoundException e)
            {
                s_logger.LogErrorException(e);
            }
            catch (FileNotFoundException e)
            {
                s_logger.LogErrorException(e);
            }
            catch (NotSupportedException e)
            {
                s_logger.LogErrorException(e);
            }
            catch (PathTooLongException e)
            {
                s_logger.LogErrorException(e);
            }
            catch (UnauthorizedAccessException e)
            {
                // Access failures on the iwc become NG 0x10000002, the same code as the
                // document-access cases. When DocumentID is empty, run's Guid.Empty branch reports
                // that code as MG_TDM_0026.
                s_logger.LogErrorException(e);
                string message = String.Format(CultureInfo.CurrentCulture, "Cannot access Meta Data File.  Meta Data file path:{0}  Detail:{1}.", i_iwcFilePath, e.Message);
                executeResult.Result = ResultKinds.NG;
                executeResult.ExecutingMetaData = executeMetaData;
                executeResult.AddToErrorInfoCollection(new CDtErrorInfo("0x10000002", message, ""));
            }
            catch (SecurityException e)
            {
                s_logger.LogErrorException(e);
                string message = String.Format(CultureInfo.CurrentCulture, "Cannot access Meta Data File.  Meta Data file path:{0}  Detail:{1}.", i_iwcFilePath, e.Message);
                executeResult.Result = ResultKinds.NG;
                executeResult.ExecutingMetaData = executeMetaData;
                executeResult.AddToErrorInfoCollection(new CDtErrorInfo("0x10000002", message, ""));
            }
            catch (IOException e)
            {
                s_logger.LogErrorException(e);
                // DirectoryNotFoundException, FileNotFoundException and PathTooLongException are
                // caught earlier, so only other IOException types reach this point. A locked file
                // becomes SKIPIMMEDIATELY so that run leaves it for a later pass; any other I/O
                // failure is NG 0x10000004.
                if (CDtMetaDataUtility.CheckFileLockedException(e))
                {
                    s_logger.LogError("MetaData File is locked. Skip import");
                    executeResult.Result = ResultKinds.SKIPIMMEDIATELY;
                    executeResult.ExecutingMetaData = executeMetaData;
                }
                else
                {
                    string message = String.Format(CultureInfo.CurrentCulture, "Failed read Meta Data File. I/O Error occured.  Meta Data file path:{0}  Detail:{1}.", i_iwcFilePath, e.Message);
                    executeResult.Result = ResultKinds.NG;
                    executeResult.ExecutingMetaData = executeMetaData;
                    executeResult.AddToErrorInfoCollection(new CDtErrorInfo("0x10000004", message, ""));
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            return executeResult;
        }

        /// <summary>
        /// convert pdf
        /// </summary>
        /// <param name="i_executeData">data that to be converted</param>
        /// <returns>convert result</returns>
        private static CDtExecuteResult convertToPDF(CDtExecuteMetaData i_executeData)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            //Declare parameter
            CDtPDFConvertExecutor pdfConvertExe = new CDtPDFConvertExecutor();
            // Target and destination types are fixed here whatever the caller set, so the executor
            // always works on a file path with DestinationType CurrentFolder.
            i_executeData.TargetType = DtTargetTypes.FILEPATH;
            i_executeData.DestinationType = DtDestinationTypes.CurrentFolder;
            CDtExecuteResult convertResult = pdfConvertExe.Execute(i_executeData, ExecuteTypes.AUTOMATIC);

            if (convertResult.Result == ResultKinds.NG)
            {
                // Each error is tagged with the transfer type first. Its code is then rewritten at
                // index 3 with the PDF-convert prefix and at index 2 with the hot-folder prefix,
                // the same order readMetaData uses.
                foreach (CDtErrorInfo err in convertResult.ErrorInfoCollection)
                {
                    err.ErrorType = convertResult.ExecutingMetaData.TransferType.ToString();
                }
                convertErrorCodes(convertResult, 3, PDFCONVERT_PREFIX_CODE);
                convertErrorCodes(convertResult, 2, HOTFOLDER_PREFIX_CODE);
            }
            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            return convertResult;
        }

        /// <summary>
        /// move (BoxUpload,HotFolder)
        /// </summary>
        /// <param name="i_executeMetaData">the data that to be moved</param>
        /// <returns>move result</returns>
        [SecurityCritical]
        private static CDtExecuteResult move(CDtExecuteMetaData i_executeMetaData)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            // Shared by movetFiles and moveErrorFiles. The executor acts on the DestinationType
            // and DestinationFolderPath those callers set just before calling it.
            CDtExecuteResult moveResult = new CDtMoveExecutor().Execute(i_executeMetaData, ExecuteTypes.AUTOMATIC);

            if (moveResult.Result == ResultKinds.NG)
            {
                foreach (CDtErrorInfo err in moveResult.ErrorInfoCollection)
                {
                    err.ErrorType = moveResult.ExecutingMetaData.TransferType.ToString();
                }
                // Move errors get the move prefix at index 3 and the hot-folder prefix at index 2,
                // so run's comparisons against 0x1300001D and 0x1300002D see the rewritten codes.
                convertErrorCodes(moveResult, 3, MOVE_PREFIX_CODE);
                convertErrorCodes(moveResult, 2, HOTFOLDER_PREFIX_CODE);
            }
            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            return moveResult;
        }

        /// <summary>
        /// move (BoxUpload,HotFolder)
        /// </summary>
        /// <param name="i_executeMetaData">the data that to be moved</param>
        /// <param name="i_currentErrorInfoList">the error list that includes an already produced minerals</param>
        /// <param name="i_currentRunResult">current run result</param>
        /// <returns>move result</returns>
        private CDtExecuteResult movetFiles(CDtExecuteMetaData i_executeMetaData, CDtErrorInfoList i_currentErrorInfoList, ResultKinds i_currentRunResult)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            //set condition
            i_executeMetaData.DestinationType = DtDestinationTypes.SpecifiedFolder;
            CDtExecuteResult moveResult = null;

            // An OK run goes to DestFolderPath. Anything else goes to WFErrorFolderPath plus the
            // DocumentID in Guid's default format; for example C:\work\Error\ with id
            // 3f2504e0-4f89-11d3-9a0c-0305e82c3301 gives
            // C:\work\Error\3f2504e0-4f89-11d3-9a0c-0305e82c3301.
            if (i_currentRunResult == ResultKinds.OK)
            {
                // move to Target folder
                i_executeMetaData.DestinationFolderPath = CDtHotFolderUnitUtility.ValidatePathWithEndSeparator(DestFolderPath);
                moveResult = move(i_executeMetaData);

                if (moveResult.Result == ResultKinds.NG)
                {
                    i_currentRunResult = ResultKinds.NG;
                    // Move errors are appended to the caller's list, which run later writes to the
                    // error file or uses for its messages.
                    foreach (CDtErrorInfo errorInfo in moveResult.ErrorInfoCollection)
                    {
                        i_currentErrorInfoList.ErrorInfoCollection.Add(errorInfo);
                    }
                }
            }
            else
            {
                // move to Error folder
                string folderPathTempWithGuid = CDtHotFolderUnitUtility.ValidatePathWithEndSeparator(WFErrorFolderPath) + i_executeMetaData.DocumentID;
                i_executeMetaData.DestinationFolderPath = folderPathTempWithGuid;
                moveResult = move(i_executeMetaData);

                if (moveResult.Result == ResultKinds.NG)
                {
                    i_currentRunResult = ResultKinds.NG;
                    foreach (CDtErrorInfo errorInfo in moveResult.ErrorInfoCollection)
                    {
                        i_currentErrorInfoList.ErrorInfoCollection.Add(errorInfo);
                    }
                }
            }
            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            return moveResult;
        }

        /// <summary>
        /// move to error folder for hotfolder
        /// </summary>
        /// <param name="i_executeMetaData">the data that to be moved</param>
        /// <param name="i_currentErrorInfoList">the error list that includes an already produced minerals</param>
        /// <returns>move result</returns>
        private CDtExecuteResult moveErrorFiles(CDtExecuteMetaData i_executeMetaData, CDtErrorInfoList i_currentErrorInfoList)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            //set condition
            i_executeMetaData.DestinationType = DtDestinationTypes.SpecifiedFolder;
            // Unlike movetFiles, this always targets the hot-folder error folder under a
            // DocumentID subfolder. run calls it only after a move to the target has failed.
            CDtExecuteResult moveResult = null;

            // move to Error folder
            i_executeMetaData.DestinationFolderPath = CDtHotFolderUnitUtility.ValidatePathWithEndSeparator(HFErrorFolderPath) + i_executeMetaData.DocumentID;
            moveResult = move(i_executeMetaData);

            // The retry's errors are appended to the same list that already holds the original
            // move's errors.
            if (moveResult.Result == ResultKinds.NG)
            {
                foreach (CDtErrorInfo errorInfo in moveResult.ErrorInfoCollection)
                {
                    i_currentErrorInfoList.ErrorInfoCollection.Add(errorInfo);
                }
            }
            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            return moveResult;
        }

        /// <summary>
        /// output error file
        /// </summary>
        /// <param name="i_errorOutputDsetination">the folder path of error file output destination</param>
        /// <param name="i_currentErrorInfoList">the error file name</param>
        /// <param name="i_iwcFileName">current run result</param>
        /// <returns>error file output result</returns>
        private CDtResult outputErrorFile(string i_errorOutputDsetination, CDtErrorInfoList i_currentErrorInfoList, string i_iwcFileName)
        {
            CDtResult resultOut = new CDtResult();
            // The result starts as OK, so an empty error list, an empty DocumentID or Guid.Empty
            // all return OK without writing anything.
            resultOut.Result = ResultKinds.OK;

            //create the error file
            string errorFileName = null;
            string errorXMLSavePath = null;
            string tempErrorFileName = null;
            string moveErrorPath = null;

            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // only if there are an error
                if (i_currentErrorInfoList.ErrorInfoCollection.Count > 0)
                {
                    if (String.IsNullOrEmpty(i_currentErrorInfoList.DocumentID))
                    {
                        s_logger.LogError("Document ID is null or empty");
                        return resultOut;
                    }
                    else if (i_currentErrorInfoList.DocumentID.Equals(Guid.Empty.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        s_logger.LogError("Document ID is Guid.Empty");
                        return resultOut;
                    }

                    // create name of error file
                    tempErrorFileName = CDtHotFolderUnitUtility.GetNonDuplicateFilePath(Path.GetFileNameWithoutExtension(i_iwcFileName) + ErrorFileExtension);  // delete extention ".iwc";
                    // The name is the iwc base name plus ErrorFileExtension, made unique by
                    // GetNonDuplicateFilePath; for example job.iwc with an extension of .xml gives
                    // job.xml. The XML is written in the source folder first and moved afterwards.
                    errorXMLSavePath = SourceFolderPath + Path.DirectorySeparatorChar + tempErrorFileName;

                    // create error file
                    errorFileName = CDtErrorXML.CreateErrorXML(i_currentErrorInfoList, errorXMLSavePath);
                    // Only the file name of the path CreateErrorXML returned is kept and placed in
                    // the output folder, which run passes in as DestFolderPath.
                    moveErrorPath = CDtHotFolderUnitUtility.ValidatePathWithEndSeparator(i_errorOutputDsetination) + Path.GetFileName(errorFileName);

                    // move error file
                    CDtResult resultMove = CDtHotFolderUnitUtility.ExecuteMoveFile(errorFileName, moveErrorPath);
                    // When the move fails, the written XML is deleted so no stray error file stays
                    // in the source folder, and the move's errors are returned.
                    if (resultMove.Result == ResultKinds.NG)
                    {
                        if (File.Exists(errorFileName))
                        {
                            CDtHotFolderUnitUtility.ExecuteDeleteFile(errorFileName);
                        }

                        resultOut.Result = ResultKinds.NG;
                        foreach (CDtErrorInfo errorInfo in resultMove.ErrorInfoCollection)
                        {
                            resultOut.AddToErrorInfoCollection(errorInfo);
                        }

                        return resultOut;
                    }
                }
            }
            catch (System.Xml.XmlException e)
            {
                // XML, argument and invalid-operation failures map to 0x14000001, 0x14000002 and
                // 0x14000003, and each deletes a partly written file if one exists. errorFileName
                // is still null when CreateErrorXML itself threw, and File.Exists returns false
                // for null, so nothing is deleted in that case.
                s_logger.LogErrorException(e);
                if (File.Exists(errorFileName))
                {
                    CDtHotFolderUnitUtility.ExecuteDeleteFile(errorFileName);
                }

                resultOut.Result = ResultKinds.NG;
                CDtErrorInfo errorInfo = new CDtErrorInfo("0x14000001", e.Message, "");
                resultOut.AddToErrorInfoCollection(errorInfo);

                return resultOut;
            }
            catch (ArgumentException e)
            {
                s_logger.LogErrorException(e);
                if (File.Exists(errorFileName))
                {
                    CDtHotFolderUnitUtility.ExecuteDeleteFile(errorFileName);
                }

                resultOut.Result = ResultKinds.NG;
                CDtErrorInfo errorInfo = new CDtErrorInfo("0x14000002", e.Message, "");
                resultOut.AddToErrorInfoCollection(errorInfo);

                return resultOut;
            }
            catch (InvalidOperationException e)
            {
                s_logger.LogErrorException(e);
                if (File.Exists(errorFileName))
                {
                    CDtHotFolderUnitUtility.ExecuteDeleteFile(errorFileName);
                }

                resultOut.Result = ResultKinds.NG;
                CDtErrorInfo errorInfo = new CDtErrorInfo("0x14000003", e.Message, "");
                resultOut.AddToErrorInfoCollection(errorInfo);

                return resultOut;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            return resultOut;
        }

        /// <summary>
        /// Converts the error code embebed the exception.
        /// </summary>
        /// <param name="i_executeResult">the execute result</param>
        /// <param name="i_index">The replacement index code.</param>
        /// <param name="i_prefixCode">The prefix code.</param>
        private static void convertErrorCodes(CDtExecuteResult i_executeResult, int i_index, char i_prefixCode)
        {
            // A null result is only logged and left unchanged.
            if (i_executeResult == null)
            {
                s_logger.LogError("i_executeResult is null");
                return;
            }
            // Every code is rewritten in place through convertErrorCode. Callers apply this twice
            // with the stage prefix at index 3 first, then the hot-folder prefix at index 2.
            foreach (CDtErrorInfo err in i_executeResult.ErrorInfoCollection)
            {
                string errorCode = CDtHotFolderUnitUtility.convertErrorCode(err.Code, i_index, i_prefixCode);
                err.Code = errorCode;
            }
        }
        #endregion

        /// <summary>
        /// error code
        /// </summary>
        /// <param name="i_errorInfoList">dto</param>
        /// <returns>error code </returns>
        private static string getLastErrorCode(Collection<CDtErrorInfo> i_errorInfoList)
        {
            string code = null;
            // Returns the code of the last entry, the most recently added one; codes [A, B, C]
            // give C. A null or empty collection gives null.
            if (i_errorInfoList != null && i_errorInfoList.Count > 0)
            {
                int i = i_errorInfoList.Count - 1;
                code = i_errorInfoList[i].Code;
            }
            return code;
        }
    } // end class
} // end namespace
