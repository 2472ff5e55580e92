/*
 * Manages error files and failed jobs in a working folder. It reads and writes error XML files
 * through CDtErrorXML, moves an error file into a hot folder whose path is looked up once and
 * cached, and moves a job's content and metadata files into an error folder. Every public method
 * brackets its work with LogFunctionStart and LogFunctionEnd in a finally block, so the end entry
 * is logged even when an exception escapes. Most public methods catch failures and turn them into
 * a CDtResultData, a null return or a log entry. The class has only static members, and the cached
 * hot folder path is its one shared state. MoveWorkingFolderJobs does its moves through the
 * private moveFile, and GetMessageData maps error code strings to message data.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using Common = Selnevel.elroVo.Browser.Common;
    /// <summary>
    /// Working Folder Error file management class.
    /// </summary>
    public sealed class CDtWorkingFolderErrorManager
    {
        /// <summary>
        /// Error message : insufficient disk space.
        /// </summary>
        private const int ERROR_DISK_FULL = 112;

        /// <summary>
        /// Error message : insufficient disk space.
        /// </summary>
        private const int ERROR_HANDLE_DISK_FULL = 39;

        /// <summary>
        /// UniFlowHotFolder.
        /// </summary>
        private static string s_uniFlowHotFolderPath = null;

        /// <summary>Gets UniflowFolderPath.</summary>
        /// <returns>UniflowFolder path.</returns>
        private static string UniFlowFolderPath
        {
            // Looks up the hot folder path on first use and caches it in the static field. Only a
            // non-empty value is kept, so an empty lookup result is looked up again on the next
            // access. A lookup that throws is logged and yields an empty string without caching;
            // SendWorkingFolderErrorFileToUniFlowHF treats that as no hot folder and skips the
            // move.
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(s_uniFlowHotFolderPath))
                    {
                        s_uniFlowHotFolderPath = Common.CDtWorkingFolderConstants.GetUniFlowFolder();
                    }

                    return s_uniFlowHotFolderPath;
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Guard Constructor.
        /// </summary>
        private CDtWorkingFolderErrorManager()
        {
        }

        /// <summary>
        /// Check Metadata time out.
        /// </summary>
        /// <param name="i_timeOutDate">Metadata timeout date.</param>
        /// <returns>True: MetaData time out<br/>False: Not time out</returns>
        public static bool IsMetaDataTimeOut(DateTime i_timeOutDate)
        {
            bool ret = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtWorkingFolderErrorManager." + CIwLogger.GetMethodName("IsMetaDataTimeOut"), null, null);
                // Both sides are compared in UTC. ToUniversalTime leaves a Utc value unchanged and
                // treats Local or Unspecified values as local time. Only a date strictly before
                // now counts as timed out, and an equal instant returns false. For example, a
                // timeout of 09:00 local checked at 09:01 local makes Compare negative and returns
                // true. No exception is caught here.
                if (DateTime.Compare(i_timeOutDate.ToUniversalTime(), DateTime.UtcNow) < 0)
                {
                    ret = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtWorkingFolderErrorManager." + CIwLogger.GetMethodName("IsMetaDataTimeOut"), null, null);
            }

            return ret;
        }

        /// <summary>
        /// Read working folder error file.
        /// </summary>
        /// <param name="i_errorFilePath">Error File path.</param>
        /// <returns>CDtErrorInfoList</returns>
        [System.CLSCompliant(false)]
        public static Common.CDtErrorInfoList ReadWorkingFolderErrorFile(string i_errorFilePath)
        {
            Common.CDtErrorInfoList resultErrorInfoList = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtWorkingFolderErrorManager." + CIwLogger.GetMethodName("ReadWorkingFolderErrorFile"), null, null);
                resultErrorInfoList = Common.CDtErrorXML.GetErrorInfoFromXML(i_errorFilePath);
                // A null result from GetErrorInfoFromXML is turned into an exception so it takes
                // the same path as a parse or I/O failure: it is logged, the file is deleted, and
                // null is returned.
                if (null == resultErrorInfoList)
                {
                    throw new System.InvalidOperationException("Can not read Error File.[Path]" + i_errorFilePath);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Any failure to read removes the error file from disk. A failing delete is only
                // logged, so the caller gets null in every failure case and never an exception.
                try
                {
                    CDtDefines.Logger.LogComment(15u, "DeleteFile:{0} at {1}",
                        new object[] { i_errorFilePath, "CDtWorkingFolderErrorManager." + CIwLogger.GetMethodName("ReadWorkingFolderErrorFile") });
                    File.Delete(i_errorFilePath);
                }
                catch (Exception exx)
                {
                    CDtDefines.Logger.LogErrorException(exx);
                }
                
                resultErrorInfoList = null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtWorkingFolderErrorManager." + CIwLogger.GetMethodName("ReadWorkingFolderErrorFile"), null, null);
            }

            return resultErrorInfoList;
        }

        /// <summary>
        /// Create working folder error file.
        /// </summary>
        /// <param name="workingFolderErrorData">Error Information.</param>
        /// <param name="i_errorFilePath">Error File path.</param>
        /// <returns>CDtResultData</returns>
        public static Common.CDtResultData CreateWorkingFolderErrorFile(CDtWorkingFolderErrorData workingFolderErrorData, string i_errorFilePath)
        {
            Common.CDtResultData resultData = new Common.CDtResultData();
            // Success is the default result, and it changes only in the catch blocks below. Each
            // catch sets Result, ErrorType and a message, and the catches differ only in the
            // message id and error code key they pass.
            resultData.Result = Common.DtResultType.Success;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtWorkingFolderErrorManager." + CIwLogger.GetMethodName("CreateWorkingFolderErrorFile"), null, null);
                // A null argument is passed to ValidateArgument and its result replaces the
                // argument. Any exception raised there falls into the generic catch, which
                // produces the 031 message.
                if (null == workingFolderErrorData)
                {
                    workingFolderErrorData = Common.CDtBrowserUtility.ValidateArgument<CDtWorkingFolderErrorData>(workingFolderErrorData, "workingFolderErrorData");
                }

                // When a file already exists at i_errorFilePath, nothing is written and Success is
                // still returned.
                if (!File.Exists(i_errorFilePath))
                {
                    Common.CDtErrorXML.CreateErrorXML(workingFolderErrorData.ErrorInfoList, i_errorFilePath);
                }
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = Common.DtResultType.Failure;
                resultData.ErrorType = Common.DtResultErrorType.Error;

                // GetHRForException returns an HRESULT, and for Win32 errors the low 16 bits carry
                // the Win32 code. For example, 0x80070070 masks to 0x70, which is 112 and matches
                // ERROR_DISK_FULL, and 0x80070027 masks to 39. Either of these selects the
                // disk-space message, and any other IOException gets the generic one.
                int exCode = Marshal.GetHRForException(ex);
                if (((exCode & 0xFFFF) == ERROR_DISK_FULL) || (exCode & 0xFFFF) == ERROR_HANDLE_DISK_FULL)
                {
                    resultData.ErrorMessageData = Common.CDtBrowserMessageBoxHelper.GetMessageData(
                       "MG_BSR_0017", Common.CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                }
                else
                {
                    resultData.ErrorMessageData = Common.CDtBrowserMessageBoxHelper.GetMessageData(
                       "MG_BRW_0001", Common.CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // OutOfMemoryException is caught before the generic handler so that it gets its
                // own message and error code key.
                resultData.Result = Common.DtResultType.Failure;
                resultData.ErrorType = Common.DtResultErrorType.Error;
                resultData.ErrorMessageData = Common.CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_BSR_0006", Common.CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = Common.DtResultType.Failure;
                resultData.ErrorType = Common.DtResultErrorType.Error;
                resultData.ErrorMessageData = Common.CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_BRW_0001", Common.CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtWorkingFolderErrorManager." + CIwLogger.GetMethodName("CreateWorkingFolderErrorFile"), null, null);
            }

            return resultData;
        }

        /// <summary>
        /// Send working folder error file to UniFlow HotFolder.
        /// </summary>
        /// <param name="i_errorFilePath">Error File path.</param>
        /// <returns>CDtResultData</returns>
        public static Common.CDtResultData SendWorkingFolderErrorFileToUniFlowHF(string i_errorFilePath)
        {
            Common.CDtResultData resultData = new Common.CDtResultData();
            resultData.Result = Common.DtResultType.Success;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtWorkingFolderErrorManager." + CIwLogger.GetMethodName("SendWorkingFolderErrorFileToUniFlowHF"), null, null);
                // When the hot folder lookup yields an empty path, the method moves nothing and
                // still reports Success. After the first successful lookup, both reads of the
                // property return the cached value.
                if (!String.IsNullOrEmpty(UniFlowFolderPath))
                {
                    // The file keeps its own name in the hot folder. For example, X\a.txt sent to
                    // hot folder H becomes H\a.txt.
                    string newErrorFilePath = Path.Combine(UniFlowFolderPath, Path.GetFileName(i_errorFilePath));
                    // A missing or empty source path is not treated as an error: nothing is moved
                    // and Success is returned.
                    if (!String.IsNullOrEmpty(i_errorFilePath) && File.Exists(i_errorFilePath))
                    {
                        CDtDefines.Logger.LogComment(15u, "MoveFile:{0} -> {1} at {2}",
                            new object[] { i_errorFilePath, newErrorFilePath, "CDtWorkingFolderErrorManager." + CIwLogger.GetMethodName("SendWorkingFolderErrorFileToUniFlowHF") });
                        // File.Move throws an IOException if a file of that name already exists in
                        // the hot folder. That exception reaches the generic catch below, which
                        // only logs it, so the result stays Success.
                        File.Move(i_errorFilePath, newErrorFilePath);
                    }
                }
            }
            catch (PathTooLongException ex)
            {
                // Only a too-long path is reported to the caller, with a message that names the
                // file and the working folder.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = Common.DtResultType.Failure;
                resultData.ErrorType = Common.DtResultErrorType.Error;
                resultData.ErrorMessageData = Common.CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_MDS_0005", Path.GetFileName(i_errorFilePath), Common.CDtWorkingFolderConstants.GetWorkingFolderPath(), Common.CDtBrowserErrorCodeManager.Instance.GetProperty("091"));
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtWorkingFolderErrorManager." + CIwLogger.GetMethodName("SendWorkingFolderErrorFileToUniFlowHF"), null, null);
            }

            return resultData;
        }

        /// <summary>
        /// Move content file to error file folder.
        /// </summary>
        /// <param name="i_errorFilesFolderPath">Move destination folder.</param>
        /// <param name="i_metaDataPath">Metadata file need tomove.</param>
        /// <param name="i_contentsPath">The path of one of the content files that the metadata corresponds need to move.</param>
        /// <param name="i_contentsRelativePath">Relative path of the content file.</param>
        /// <returns>CDtResultData</returns>
        public static Common.CDtResultData MoveWorkingFolderJobs(string i_errorFilesFolderPath, string i_metaDataPath, string i_contentsPath, string i_contentsRelativePath)
        {
            Common.CDtResultData resultData = new Common.CDtResultData();
            resultData.Result = Common.DtResultType.Success;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtWorkingFolderErrorManager." + CIwLogger.GetMethodName("MoveWorkingFolderJobs"), null, null);
                // Both moves need the working folder path. An empty path throws here and ends in
                // the generic catch, which returns Failure with no message.
                if (String.IsNullOrEmpty(Common.CDtWorkingFolderConstants.GetWorkingFolderPath()))
                {
                    throw new DirectoryNotFoundException("workingFolderPath is null or empty.");
                }

                //1.Move content file
                if (!String.IsNullOrEmpty(i_contentsRelativePath) &&
                    Common.CDtWorkingFolderConstants.IsWorkingFolderPath(i_contentsPath, false))
                {
                    //Get full content file save path in error file folder path.
                    string moveDirectoryPath = Path.GetDirectoryName(Common.CDtMetaDataUtility.ConvertRelativePathToFullPath(i_errorFilesFolderPath, i_contentsRelativePath));

                    // moveFile joins the folder and the file name by plain concatenation, so the
                    // destination needs a trailing separator. For example, if the full path is
                    // E\sub\a.pdf, GetDirectoryName gives E\sub and this line gives E\sub\. The
                    // content part runs only when a relative path is given and the content file
                    // lies in the working folder; otherwise only the metadata file is moved.
                    string errorFilesFolderPathTemp = moveDirectoryPath + Path.DirectorySeparatorChar;

                    // Move contentfile.
                    resultData = moveFile(i_contentsPath, errorFilesFolderPathTemp);
                    // If the content move fails, the method returns at once, before the metadata
                    // file is moved. The metadata file stays where it is, and the caller receives
                    // the content move's result.
                    if (Common.DtResultType.Failure.Equals(resultData.Result))
                    {
                        return resultData;
                    }

                    // Delete empty folder.
                    string deleteDirectoryPath = Path.GetDirectoryName(i_contentsPath);
                    // Walks up from the content file's folder, deleting each folder until
                    // IsWorkingFolderPath(..., true) accepts the current path. Directory.Delete
                    // without the recursive flag only removes empty folders. The first folder that
                    // is not empty, or cannot be deleted, throws; the exception is logged and the
                    // walk stops, so the folders above it stay. After this, the metadata file is
                    // moved into i_errorFilesFolderPath as given, so that path must itself end
                    // with a separator.
                    while (!Common.CDtWorkingFolderConstants.IsWorkingFolderPath(deleteDirectoryPath, true))
                    {
                        try
                        {
                            Directory.Delete(deleteDirectoryPath);
                            deleteDirectoryPath = Path.GetDirectoryName(deleteDirectoryPath);
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);
                            break;
                        }
                    }
                }

                // Move metadatafile.
                resultData = moveFile(i_metaDataPath, i_errorFilesFolderPath);

            }
            catch (PathTooLongException ex)
            {
                // This catches a too-long path raised outside moveFile. moveFile turns its own
                // PathTooLongException into a Failure result instead of throwing.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = Common.DtResultType.Failure;
                resultData.ErrorType = Common.DtResultErrorType.Error;
                resultData.ErrorMessageData = Common.CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_MDS_0005", Path.GetFileName(i_contentsRelativePath), Common.CDtWorkingFolderConstants.GetWorkingFolderPath(), Common.CDtBrowserErrorCodeManager.Instance.GetProperty("071"));
            }
            catch (Exception ex)
            {
                // Exceptions that moveFile does not catch, such as an IOException, land here. Only
                // Result is changed, so ErrorType and ErrorMessageData keep whatever the current
                // result object holds.
                resultData.Result = Common.DtResultType.Failure;
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtWorkingFolderErrorManager." + CIwLogger.GetMethodName("MoveWorkingFolderJobs"), null, null);
            }

            return resultData;
        }

        /// <summary>
        /// Returns MessageData Object for error.
        /// </summary>
        /// <param name="i_errorCode">Error Code.</param>
        /// <returns>MessageData Object</returns>
        public static Library.UI.CDtMessageData GetMessageData(string i_errorCode)
        {
            Library.UI.CDtMessageData messageData = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtWorkingFolderErrorManager." + CIwLogger.GetMethodName("GetMessageData"), null, null);
                // Maps an error code string to one of three messages. Matching is exact and
                // ordinal, so an unlisted code, a lowercase spelling such as "0x0000000a", or null
                // input (which a string switch sends to default) returns null. Codes ending in 09
                // and in 0B have their own messages, and every other listed code shares the first
                // message.
                switch (i_errorCode)
                {
                    case "0x00000001":
                    case "0x00000002":
                    case "0x00000003":
                    case "0x00000004":
                    case "0x00000005":
                    case "0x00000006":
                    case "0x00000007":
                    case "0x00000008":
                    case "0x0000000A":
                    case "0x0000000C":
                    case "0x0000000D":
                    case "0x0000000E":
                    case "0x0000000F":
                    case "0x00000010":
                    case "0x00000011":
                    case "0x00000012":
                    case "0x00000013":
                    case "0x00000014":
                    case "0x00000015":
                    case "0x00000016":
                    case "0x00000017":
                    case "0x00000018":
                    case "0x00000019":
                    case "0x0000001A":
                    case "0x0000001B":
                    case "0x0000001C":
                    case "0x0000001D":
                    case "0x0000001E":
                    case "0x00000020":
                    case "0x00000021":
                    case "0x00000022":
                    case "0x00000023":
                    case "0x00000024":
                    case "0x00000025":
                    case "0x00000026":
                    case "0x00000027":
                    case "0x00000028":
                    case "0x11000001":
                    case "0x11000002":
                    case "0x11000003":
                    case "0x11000004":
                    case "0x11000005":
                    case "0x11000006":
                    case "0x11000007":
                    case "0x11000008":
                    case "0x1100000A":
                    case "0x1100000C":
                    case "0x1100000D":
                    case "0x1100000E":
                    case "0x1100000F":
                    case "0x11000010":
                    case "0x11000011":
                    case "0x11000012":
                    case "0x11000013":
                    case "0x11000014":
                    case "0x11000015":
                    case "0x11000016":
                    case "0x11000017":
                    case "0x11000018":
                    case "0x11000019":
                    case "0x1100001A":
                    case "0x1100001B":
                    case "0x1100001C":
                    case "0x1100001D":
                    case "0x1100001E":
                    case "0x11000020":
                    case "0x11000021":
                    case "0x11000022":
                    case "0x11000023":
                    case "0x11000024":
                    case "0x11000025":
                    case "0x11000026":
                    case "0x11000027":
                    case "0x11000028":
                    case "0x12000002":
                    case "0x12000003":
                    case "0x12000004":
                    case "0x12000005":
                    case "0x12000010":
                    case "0x12000011":
                    case "0x12000012":
                    case "0x12000013":
                    case "0x12000014":
                    case "0x12000015":
                    case "0x12000016":
                    case "0x12000017":
                    case "0x12000018":
                    case "0x12000019":
                    case "0x1200001A":
                    case "0x1200001B":
                    case "0x1200001C":
                    case "0x1200001D":
                    case "0x1200001E":
                    case "0x1200001F":
                    case "0x12000020":
                    case "0x12000021":
                    case "0x12000022":
                    case "0x12000023":
                    case "0x12000024":
                    case "0x12000025":
                    case "0x12000026":
                    case "0x12000027":
                    case "0x12000028":
                        messageData = Common.CDtBrowserMessageBoxHelper.GetMessageData(
                            "MG_MDS_0001", Common.CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
                        break;

                    case "0x00000009":
                    case "0x11000009":

                        messageData = Common.CDtBrowserMessageBoxHelper.GetMessageData(
                            "MG_MDS_0002", Common.CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
                        break;

                    case "0x0000000B":
                    case "0x1100000B":

                        messageData = Common.CDtBrowserMessageBoxHelper.GetMessageData(
                            "MG_MDS_0003", Common.CDtBrowserErrorCodeManager.Instance.GetProperty("061"));
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // LogFunctionStart and the message lookups run inside the try, so a failure in
                // either is logged and null is returned.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtWorkingFolderErrorManager." + CIwLogger.GetMethodName("GetMessageData"), null, null);
            }

            return messageData;
        }

        /// <summary>
        /// Create error file path.
        /// </summary>
        /// <param name="i_metaDataPath">Metadata file path.</param>
        /// <returns>Error file path.</returns>
        public static string CreateErrorFilePath(string i_metaDataPath)
        {
            string errorFilePath = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtWorkingFolderErrorManager." + CIwLogger.GetMethodName("CreateErrorFilePath"), null, null);

                string workingFolderPath = Common.CDtWorkingFolderConstants.GetWorkingFolderPath();

                // This method has no catch. The DirectoryNotFoundException for an empty working
                // folder path, and any exception from the path calls, reach the caller after the
                // end entry is logged.
                if (String.IsNullOrEmpty(workingFolderPath))
                {
                    throw new DirectoryNotFoundException("workingFolderPath is nul or empty.");
                }

                // The error file goes directly into the working folder, whatever folder the
                // metadata came from. Its name is the metadata file name with only the last
                // extension removed. For example, working folder W and metadata D\job.1.xml give W
                // + separator + job.1 + ERROR_FILE_EXTENSION.
                errorFilePath = workingFolderPath + Path.DirectorySeparatorChar +
                                Path.GetFileNameWithoutExtension(i_metaDataPath) +
                                Common.CDtWorkingFolderConstants.ERROR_FILE_EXTENSION;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtWorkingFolderErrorManager." + CIwLogger.GetMethodName("CreateErrorFilePath"), null, null);
            }

            return errorFilePath;
        }

        /// <summary>
        /// Move file.
        /// </summary>
        /// <param name="i_filePath">Origin File path.</param>
        /// <param name="i_errorFilesFolderPath">Destination folder.</param>
        /// <returns>CDtResultData</returns>
        private static Common.CDtResultData moveFile(string i_filePath, string i_errorFilesFolderPath)
        {
            Common.CDtResultData resultData = new Common.CDtResultData();
            resultData.Result = Common.DtResultType.Success;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtWorkingFolderErrorManager." + CIwLogger.GetMethodName("moveFile"), null, null); 
                // A missing or empty source path is skipped and reported as Success.
                if (!String.IsNullOrEmpty(i_filePath) && File.Exists(i_filePath))
                {
                    // Directory.CreateDirectory also creates any missing parent folders. When the
                    // destination is empty, the folder check and creation are skipped.
                    if (!String.IsNullOrEmpty(i_errorFilesFolderPath) && !Directory.Exists(i_errorFilesFolderPath))
                    {
                        CDtDefines.Logger.LogComment(15u, "CreateDirectory:{0} at {1}",
                            new object[] { i_errorFilesFolderPath, "CDtWorkingFolderErrorManager." + CIwLogger.GetMethodName("moveFile") });
                        Directory.CreateDirectory(i_errorFilesFolderPath);
                    }

                    // Plain concatenation: E\sub\ + a.pdf gives E\sub\a.pdf, while a destination
                    // of E\sub would give E\suba.pdf.
                    string moveFilePath = i_errorFilesFolderPath + Path.GetFileName(i_filePath);
                    
                    // Overwrite same file name
                    if (File.Exists(moveFilePath))
                    {
                        // An existing file of the same name is deleted first because File.Move
                        // does not overwrite, so the newest file replaces the older one.
                        CDtDefines.Logger.LogComment(15u, "DeleteFile:{0} at {1}",
                            new object[] { moveFilePath, "CDtWorkingFolderErrorManager." + CIwLogger.GetMethodName("moveFile") });
                        File.Delete(moveFilePath);
                    }

                    CDtDefines.Logger.LogComment(15u, "MoveFile:{0} -> {1} at {2}",
                        new object[] { i_filePath, moveFilePath, "CDtWorkingFolderErrorManager." + CIwLogger.GetMethodName("moveFile") });
                    File.Move(i_filePath, moveFilePath);
                }
            }
            catch (PathTooLongException ex)
            {
                // Only PathTooLongException is caught here. Other exceptions propagate to the
                // caller; in MoveWorkingFolderJobs they reach the generic catch, which sets
                // Failure.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = Common.DtResultType.Failure;
                resultData.ErrorType = Common.DtResultErrorType.Error;
                resultData.ErrorMessageData = Common.CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_MDS_0005", Path.GetFileName(i_filePath), Common.CDtWorkingFolderConstants.GetWorkingFolderPath(), Common.CDtBrowserErrorCodeManager.Instance.GetProperty("081"));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtWorkingFolderErrorManager." + CIwLogger.GetMethodName("moveFile"), null, null);
            }

            return resultData;
        }
    }
}
