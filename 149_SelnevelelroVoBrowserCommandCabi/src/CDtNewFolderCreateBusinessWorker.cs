/*
 * Creates a new folder under the tree item the user picked, as work run from the DoWork event. The
 * constructor attaches the handler. The handler gets the parent path from ParentTreeItem, tries
 * the localized default name, and on each duplicate retries with a numbered suffix. It then reads
 * the new folder back through getFolderItem, which adds monitoring and auto-execution state and
 * stores the wrapper as DetailData. Failures become a Warning result with a message ID and error
 * code, and the finally block hands that result object to e.Result for the completion side to
 * read.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// Expects ParentTreeItem to be set before the DoWork event fires. UpdateNavigationFileListView
    /// and ThumbnailsRequest are optional inputs for the same run.
    /// </summary>
    public class CDtNewFolderCreateBusinessWorker : CDtCabinetBusinessWorkerBase
    {
        /// <summary>
        /// Outcome of the current run. It is recreated at the start of each DoWork handler and
        /// shared with getFolderItem, which writes warnings, messages and DetailData into it.
        /// </summary>
        private CDtResultData m_resultData;

        /// <summary>
        /// Cabinet or folder node that will hold the new folder. Its ViewItem decides the parent
        /// path in getNewFolderParentPath.
        /// </summary>
        public CDtTreeItemViewModel ParentTreeItem { get; set; }
        /// <summary>
        /// Called with ParentTreeItem and null only after the folder is created and read back
        /// without a warning. When it is null, no refresh is requested.
        /// </summary>
        public UpdateNavigationFileListViewDelegate UpdateNavigationFileListView { get; set; }
        [CLSCompliant(false)]
        public CDtThumbnailsRequest ThumbnailsRequest { get; set; }

        public CDtNewFolderCreateBusinessWorker()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Only attaches the handler; no work is done until the DoWork event is raised.
                DoWork += new DoWorkEventHandler(doCabinetNewFolderCreateWorkEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        private void doCabinetNewFolderCreateWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // A fresh result per run keeps values from an earlier run out of this one. The
                // catch blocks and the finally block all write to or read this instance.
                m_resultData = new CDtResultData();

                // Localized default name for the folder, looked up by resource key.
                string folderName = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0013_0001");
                string parentFolderPath = getNewFolderParentPath(ParentTreeItem);
                // The path is null when the view item is neither a cabinet with an ID nor a folder
                // wrapper with an address. In that case nothing is created and the fresh result is
                // returned unchanged.
                if (ParentTreeItem != null && parentFolderPath != null)
                {
                    // The parent path, passed through ConcatSeparator, is the prefix shared by
                    // every candidate name tried below.
                    string parentPathConcatted = CDtBrowserPathUtility.ConcatSeparator(parentFolderPath);
                    string newFolderPath = parentPathConcatted + folderName;
                    CDtFolderItem folderItem = CDtCommonDataUtility.CreateFolderItem(newFolderPath);

                    // Numbering starts at 2, so the first retry is "Name (2)". Example: if "Name"
                    // and "Name (2)" exist, the first attempt throws, "Name (2)" throws, count
                    // becomes 4 and "Name (3)" is created.
                    int count = 2;
                    // The loop has no upper bound. It ends on a successful CreateFolder, or on any
                    // exception other than CDtDuplicatedException, which leaves the loop and
                    // reaches the catch blocks below.
                    for (;;)
                    {
                        try
                        {
                            Cabinet.CreateFolder(folderItem);
                            break;
                        }
                        catch (CDtDuplicatedException)
                        {
                            // The folder item is rebuilt because CreateFolder takes the item, not
                            // the path string.
                            newFolderPath = parentPathConcatted + folderName + " (" + count + ")";
                            folderItem = CDtCommonDataUtility.CreateFolderItem(newFolderPath);
                            count++;
                        }
                    }

                    // getFolderItem catches its own listed exceptions and records them in
                    // m_resultData instead of throwing, so the check below is the only way to see
                    // its failure.
                    getFolderItem(folderItem);

                    // If the read-back failed, the refresh and the log entry are skipped, but the
                    // folder already exists on the cabinet by this point.
                    if (!DtResultType.Success.Equals(m_resultData.Result))
                    {
                        return;
                    }

                    if (UpdateNavigationFileListView != null)
                    {
                        LogicViewModel.Agent.Invoke(UpdateNavigationFileListView, new object[] { ParentTreeItem, null });
                    }
                    // The logged path includes any " (n)" suffix added by the retry loop.
                    CDtDefines.Logger.LogComment(15u, "NewFolderCreate:{0} at {1}", new object[] { newFolderPath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name });
                }
            }
            catch (CDtTextMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // This handler and the address-length one are the only ones in this method that
                // also set ErrorType to Error.
                m_resultData.Result = DtResultType.Warning;
                m_resultData.ErrorType = DtResultErrorType.Error;
                // The message shows the folder and file name length limits and the hexadecimal
                // error code carried by the exception.
                m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0049", ex.FolderNameMaxLength, ex.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtAddressMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_resultData.Result = DtResultType.Warning;
                m_resultData.ErrorType = DtResultErrorType.Error;
                m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0046", ex.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtArgumentException ex)
            {
                // Uses the same message ID as the general CDtDMSException handler but keeps its
                // own return code.
                CDtDefines.Logger.LogErrorException(ex);
                m_resultData.Result = DtResultType.Warning;
                m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDMSNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_resultData.Result = DtResultType.Warning;
                m_resultData.ErrorType = DtResultErrorType.Error;
                m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0040", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtItemNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_resultData.Result = DtResultType.Warning;
                // The message ID is picked by CDtCabinetHelper from the current Cabinet, not fixed
                // here.
                m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtItemMaxCountOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_resultData.Result = DtResultType.Warning;
                m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0223", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtUnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_resultData.Result = DtResultType.Warning;
                // As with the not-found case, the helper chooses between two message IDs based on
                // Cabinet.
                m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtCredentialException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_resultData.Result = DtResultType.Warning;
                m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDBLockedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_resultData.Result = DtResultType.Warning;
                m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDirectoryTooDeepException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_resultData.Result = DtResultType.Warning;
                // The message includes the depth limit reported by the exception.
                m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0221", ex.MaxDepth, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtResourceThresholdException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_resultData.Result = DtResultType.Warning;
                m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0230", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDiskFullException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_resultData.Result = DtResultType.Warning;
                m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0166", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDMSException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_resultData.Result = DtResultType.Warning;
                m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_resultData.Result = DtResultType.Warning;
                // IO failures from the create step use the fixed error code "001" instead of a
                // code from the exception.
                m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }
            catch (WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // For web errors the utility fills in the result fields, so Result is not set
                // here.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, m_resultData);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_resultData.Result = DtResultType.Warning;
                // Any other failure is reported with fixed code "041".
                m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
            }
            finally
            {
                // The result is handed over in every path that reaches here, including the early
                // return after a failed read-back and every catch block.
                e.Result = m_resultData;
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", new object[] { m_resultData.Result });
            }
        }

        /// <summary>
        /// Fetches the created folder from the cabinet and wraps it. It then adds monitoring,
        /// auto-execution and suspended state, updates the sub-folder info and the monitoring icon,
        /// and stores the wrapper in the shared result.
        /// </summary>
        private void getFolderItem(CDtFolderItem i_folderItem)
        {
            try
            {
                // GetItem's result is cast with "as", so anything that is not a CDtFolderItem
                // reaches CreateInstance as null.
                CDtFolderItemWrapper folderItemWrapper = CDtFolderItemWrapper.CreateInstance(Cabinet.GetItem(Cabinet.ExtensionProperties, ThumbnailsRequest, i_folderItem) as CDtFolderItem, ThumbnailsRequest, Cabinet);
                CDtDefines.Logger.LogComment(15u, "CDtMonitorTargetHandler:GetMonitorTargetType {0} at {1}", new object[] { folderItemWrapper.Address, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name });
                // All three lookups are keyed by the root node address plus the new folder's
                // address.
                folderItemWrapper.MonitorTargetType = CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(RootNode.Address, folderItemWrapper.Address);
                folderItemWrapper.AutoExecutionType = CDtAutoExecutionFolderManager.Instance.GetAutoExecutionType(RootNode.Address, folderItemWrapper.Address);
                folderItemWrapper.IsSuspended = CDtAutoExecutionFolderManager.Instance.GetIsSuspendedStatus(RootNode.Address, folderItemWrapper.Address);

                ViewItemInfoList.UpdateSubFolderInfo(folderItemWrapper, m_resultData);

                // A null message means there is nothing to report about the monitoring icon.
                CDtMessageInformation message = CDtMonitorTargetUpdate.UpdateMonitoringFolderIcon(Cabinet.Address, folderItemWrapper);
                if (message != null)
                {
                    m_resultData.AddMessageInformationList(message);
                }

                // Set last, so DetailData is set only after every step above has succeeded; a
                // caught exception leaves it unset.
                m_resultData.DetailData = folderItemWrapper;
            }
            catch (FileNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_resultData.Result = DtResultType.Warning;
                m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_BRW_0001", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_resultData.Result = DtResultType.Warning;
                m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_BRW_0001", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
            }
            catch (CDtMonitorTargetSettingException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_resultData.Result = DtResultType.Warning;
                m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_BRW_0001", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
            }
            catch (CDtMonitorXmlLoadException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_resultData.Result = DtResultType.Warning;
                m_resultData.ErrorType = DtResultErrorType.Error;
                // The numeric return code is formatted as three digits, so 7 becomes "007", and
                // used as the key for the error-code text.
                string messageId = string.Format(Thread.CurrentThread.CurrentCulture, "{0:D3}", ex._ReturnCode);
                m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_NTF_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(messageId));
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_resultData.Result = DtResultType.Warning;
                m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
            }
        }

        /// <summary>
        /// Returns the cabinet ID when the item is a cabinet with an ID, otherwise the folder
        /// wrapper's address when present, otherwise null. The caller treats null as "do nothing".
        /// </summary>
        private static string getNewFolderParentPath(CDtTreeItemViewModel i_parentFolder)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtNewFolderCreateBusinessWorker." + CIwLogger.GetMethodName("getNewFolderParentPath"));

                if (i_parentFolder == null)
                {
                    // A null argument is passed to ValidateArgument; anything it throws is handled
                    // by the caller's catch blocks.
                    i_parentFolder = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_parentFolder, "i_parentFolder");
                }

                CDtCabinet cabinet = i_parentFolder.ViewItem as CDtCabinet;
                if (cabinet != null && cabinet.CabinetID != null)
                {
                    return cabinet.CabinetID;
                }

                CDtFolderItemWrapper folder = i_parentFolder.ViewItem as CDtFolderItemWrapper;
                if (folder != null && folder.Address != null)
                {
                    return folder.Address;
                }
                return null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtNewFolderCreateBusinessWorker." + CIwLogger.GetMethodName("getNewFolderParentPath"));
            }
        }
    }
}
