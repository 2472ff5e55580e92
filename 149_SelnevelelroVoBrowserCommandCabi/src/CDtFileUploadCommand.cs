/*
 * Checks in a file item and, when its location is bound to a checkout folder, uploads it from that
 * folder and then removes the binding. Execute decides once whether a binding exists and stores
 * that in m_isExistCheckoutFolder, which ExecuteUpload, ExecuteCheckoutFolder and the completion
 * handler all read later. Execute attaches the handlers, starts the worker asynchronously, and
 * shows a copy dialog when a binding exists. ExecuteUpload overrides the base class's upload step:
 * it runs ExecuteCheckoutFolder first, refreshes the item from the cabinet and updates the file
 * list. cabinetFileUploadWorkerRunWorkerCompletedEventHandler closes the dialog, reports errors,
 * and refreshes the checkout folder, the view item and the property pane.
 */
namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;

    //-- elroVo Library
    using iW.Common.Exception;
    using iW.Common.Library.Log;

    //-- elroVo Client
    using elroVo.Browser.Common;
    using elroVo.Browser.Dialog;
    using elroVo.Browser.ViewModel.Common;
    using elroVo.Browser.ViewModel.Logic;
    using elroVo.Common.Data;
    using elroVo.DMS.Exception;

    public class CDtFileUploadCommand : CDtFileCheckInOutCommandBase
    {
        /// <summary>
        /// A flag indicating whether the checkout folder exists.
        /// </summary>
        private bool m_isExistCheckoutFolder;

        /// <summary>
        /// A copying dialog.
        /// </summary>
        private CDtCopyDialog m_copyDialog;

        /// <summary>
        /// A file item.
        /// </summary>
        private CDtFileItem m_fileItem;

        /// <summary>
        /// Gets the file item.
        /// </summary>
        [System.CLSCompliant(false)]
        protected CDtFileItem FileItem
        {
            get
            {
                return this.m_fileItem;
            }

            set
            {
                this.m_fileItem = value;
            }
        }

        /// <summary>
        /// Gets a flag indicating whether the checkout folder exists.
        /// </summary>
        protected bool IsExistCheckoutFolder
        {
            get
            {
                return this.m_isExistCheckoutFolder;
            }
        }

        /// <summary>
        /// Initializes an instance of the CDtFileUploadCommand class.
        /// </summary>
        /// <param name="i_logicViewModel">A logic viewmodel.</param>
        /// <param name="i_commandParameter">A command parameter.</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">A tree item viewmodel of the parent.</param>
        /// <param name="i_fileItemWrapper">A file item wrapper viewmodel.</param>
        public CDtFileUploadCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem, CDtFileItemWrapper i_fileItemWrapper)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem, i_fileItemWrapper)
        {
            // The start and end log calls are paired through finally, so the end entry is written
            // even when the constructor throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // Tags the worker with the upload process type before anything runs.
                this.WorkerProcessType = DtWorkerProcessType.FileUpload;

                // A null wrapper leaves m_fileItem null; Execute reads FileItem.Location
                // unconditionally, so such a command throws there.
                if (i_fileItemWrapper != null)
                {
                    this.m_fileItem = i_fileItemWrapper.FileItem;
                }                
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
                // The flag is computed once per Execute, before the worker starts, so every later
                // step reads the same value that was true when the command began.
                this.m_isExistCheckoutFolder = CDtAutoCheckInUtility.ExistFileItemBind(this.FileItem.Location);

                if (this.m_isExistCheckoutFolder)
                {
                    // The five positional values are handed to the dialog in the order built here:
                    // the file's leaf name, false, null, this command's worker and a localized
                    // text.
                    object[] parameters = new object[5];
                    parameters[0] = this.FileItem.FileLeafName;
                    parameters[1] = false;
                    parameters[2] = null;
                    parameters[3] = this.Worker;
                    parameters[4] = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0008");
                    var dialogData = new CDtDialogData(this.OwnerWindowInfo.OwnerWindow, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0009"), null, parameters);
                    // The as cast yields null if the helper returns another dialog type.
                    this.m_copyDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), dialogData) as CDtCopyDialog;
                }    

                //-- Register an event handler.
                this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.cabinetFileUploadWorkerRunWorkerCompletedEventHandler);
                // Both handlers are attached before RunWorkerAsync, so the completion event always
                // has a subscriber; the work itself is done by the base class's check-in/out
                // DoWork handler.
                this.Worker.DoWork += new DoWorkEventHandler(this.DoFileCheckInOutWorkEventHandler);

                //-- Execute the worker.
                this.Worker.RunWorkerAsync();

                // ShowDialog is called after the worker starts and blocks here until the
                // completion handler closes the dialog; without a binding, Execute returns at once
                // and the handler runs later.
                if (this.m_isExistCheckoutFolder)
                {
                    this.m_copyDialog.ShowDialog();
                }                              
            }
            finally
            {
                //-- Output log.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
            }
        }

        /// <summary>
        /// Runs this worker synchronously.
        /// </summary>
        /// <param name="i_argument">A argument.</param>
        /// <returns>null</returns>
        public override object RunWorkerSync(object i_argument)
        {
            return null;
        }

        /// <summary>
        /// Runs when the worker finishes and turns its CDtResultData into UI updates; every path
        /// closes the copy dialog when one was created, which ends the ShowDialog call in Execute.
        /// </summary>
        private void cabinetFileUploadWorkerRunWorkerCompletedEventHandler(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("cabinetFileUploadWorkerRunWorkerCompletedEventHandler"));

                // If the DoWork handler threw, BackgroundWorker makes reading e.Result rethrow
                // that exception wrapped in TargetInvocationException.
                CDtResultData resultData = e.Result as CDtResultData;

                // On Error the dialog is closed, the message is shown, and every refresh below is
                // skipped.
                if (resultData.Result == DtResultType.Error)
                {
                    if (this.m_isExistCheckoutFolder)
                    {
                        this.m_copyDialog.Close();
                    }                    

                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                    return;
                }
                else
                {
                    if (resultData.Result == DtResultType.Cancel)
                    {
                        // Only the HaveBeenUploadedFile cancel reason stops here; any other Cancel
                        // falls through and is refreshed like a success.
                        if ((resultData.DetailData != null) && (resultData.DetailData.Equals(DtCancelingFactor.HaveBeenUploadedFile)))
                        {
                            if (this.m_isExistCheckoutFolder)
                            {
                                this.m_copyDialog.Close();
                            }                            

                            return;
                        }
                    }
                }

                // The checkout folder is refreshed only after a run that had a binding, after its
                // dialog is closed.
                if (this.m_isExistCheckoutFolder)
                {
                    this.m_copyDialog.Close();
                    this.UpdateCheckoutFolder();
                }

                // A null or empty list skips the refresh; otherwise only the first entry that
                // EqualsItem matches is copied into ViewItemInfo, and break stops the search
                // there.
                ReadOnlyCollection<IDtViewItemInfo> fileList = this.ViewItemInfoList.FileInfos;

                if (fileList != null && fileList.Count > 0)
                {
                    foreach (IDtViewItemInfo file in fileList)
                    {
                        if (this.ViewItemInfo.EqualsItem(file))    
                        {
                            this.ViewItemInfo.UpdateData(file);  
                            break;
                        }
                    }
                }

                // Reached on success and on non-HaveBeenUploadedFile cancels, so the property pane
                // shows the updated item.
                this.LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("cabinetFileUploadWorkerRunWorkerCompletedEventHandler"));
            }
        }

        /// <summary>
        /// Uploads a file item.
        /// </summary>
        /// <returns>A processing result.</returns>
        protected override CDtResultData ExecuteUpload()
        {
            // Each catch below fills this instance, so the caller always receives a result object,
            // even on a mapped failure.
            CDtResultData result = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ExecuteUpload"));
                // Captures the item before ExecuteCheckoutFolder, because that call replaces
                // m_fileItem; the binding is later removed for this original location.
                CDtFileItem checkInFileItem = this.m_fileItem;
                result = this.ExecuteCheckoutFolder();

                // An Error or Cancel from the checkout-folder step is returned unchanged, so no
                // list update or binding removal happens.
                if ((result.Result == DtResultType.Error) || (result.Result == DtResultType.Cancel))
                {
                    return result;
                }

                // Re-reads the item from the cabinet using FileItem, which may already be the
                // replacement built during the checkout-folder upload.
                CDtFileItem newItem = this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, this.ThumbnailsRequest, this.FileItem) as CDtFileItem;
                var fileItem = this.ViewItemInfo as CDtFileItemWrapper;
                CDtCheckoutFolder checkoutFolder = null;

                // For a wrapper view item, a new wrapper is built from the fresh item and keeps
                // the old emphasis.
                if (fileItem != null)
                {
                    var newFileItemWrapper = CDtFileItemWrapper.CreateInstance(newItem, this.ThumbnailsRequest, this.Cabinet, fileItem.GetEmphasis());
                    
                    // Only the main browser looks up a checkout folder, taken from the parent node
                    // of its file list.
                    if (DtBrowserType.MainBrowser.Equals(this.ExecuteAgent.Browser.Type))
                    {
                        //-- Get checkout folder
                        checkoutFolder = this.ExecuteAgent.Browser.Status.FileListData.ParentNode.ViewItem as CDtCheckoutFolder;                        
                    }

                    // The file list is updated only when the parent is not a checkout folder.
                    if (checkoutFolder == null)
                    {
                        this.ViewItemInfoList.UpdateFileInfo(newFileItemWrapper, null);
                    }
                }
                else
                {
                    //-- Get checkout folder
                    checkoutFolder = this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode.ViewItem as CDtCheckoutFolder;
                }

                // The binding is removed only if one existed, and that call's result replaces the
                // upload result; otherwise the success from the checkout-folder step is returned.
                if (this.m_isExistCheckoutFolder)
                {
                    result = CDtFileUploadCommand.deleteCheckOutFolderItem(checkInFileItem, checkoutFolder);
                }
                CDtDefines.Logger.LogComment(15, "FileCheckIn:{0} at {1}", this.FileItem.Location, this.GetType().Name + "." + CIwLogger.GetMethodName("ExecuteUpload"));

            }
            catch (CDtInvalidItemNameException ce)
            {
                CDtDefines.Logger.LogErrorException(ce);
                result.Result = DtResultType.Error;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = ce.DisplayMessageData;
            }
            catch (CDtInvalidVersionCommentException ce)
            {
                CDtDefines.Logger.LogErrorException(ce);
                result.Result = DtResultType.Error;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = ce.DisplayMessageData;
            }
            catch (CDtTextMaxLengthOverException ce)
            {
                CDtDefines.Logger.LogErrorException(ce);
                result.Result = DtResultType.Error;
                result.ErrorType = DtResultErrorType.Error;

                elroVo.Library.UI.CDtMessageData messageData;
                // A positive VersionCommentMaxLength selects the version-comment message with that
                // limit. For example, VersionCommentMaxLength = 0 selects MG_FLV_0049 with the
                // folder-name and file-name limits.
                if (ce.VersionCommentMaxLength > 0)
                {
                    messageData = CDtMessageDataCommon.CreateBrowserMessageData(ce, "MG_FLV_0094", ce.VersionCommentMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ce.HexadecimalErrorCode));
                }
                else
                {
                    messageData = CDtMessageDataCommon.CreateBrowserMessageData(ce, "MG_FLV_0049", ce.FolderNameMaxLength, ce.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ce.HexadecimalErrorCode));
                }
                result.ErrorMessageData = messageData;
            }
            catch (CDtAddressMaxLengthOverException ce)
            {
                CDtDefines.Logger.LogErrorException(ce);
                result.Result = DtResultType.Error;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ce, "MG_FLV_0046", ce.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ce.HexadecimalErrorCode));
            }
            finally
            {
                // Logged in finally, so the final Result is recorded on every path, including the
                // early return.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ExecuteUpload"), "Result = {0}", result.Result);
            }
            return result;
        }

        /// <summary>
        /// Uploads a file item in the checkout folder.
        /// </summary>
        /// <returns>A process result.</returns>
        protected override CDtResultData ExecuteCheckoutFolder()
        {
            // When no binding exists, none of the work below runs and this fresh result is
            // returned as is.
            CDtResultData result = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ExecuteCheckoutFolder"));

                if (this.m_isExistCheckoutFolder)
                {
                    // Probes the server for a file at the bound location; the probe's outcome
                    // decides modified, isChecInReg and whether the pre-upload runs.
                    CDtItem item = CDtCommonDataUtility.CreateItem(this.FileItem.Location, DtItemType.FILE);
                    DateTime modified = DateTime.MinValue;
                    bool isChecInReg = false;

                    try
                    {
                        item = this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, this.ThumbnailsRequest, item);
                        // A non-file item skips the pre-upload, so modified stays
                        // DateTime.MinValue and isChecInReg stays false.
                        if (!item.FileType.Equals(DtItemType.FILE))
                        {
                            isChecInReg = false;
                        }
                        else
                        {
                            modified = item.Modified;
                            //-- Assign the file item.
                            CDtFileItem fileItem = item as CDtFileItem;

                            //-- Pre-upload
                            result = CDtAutoCheckInDMS.PreUploadFromCheckoutFolder(this.OwnerWindowInfo, this.LogicViewModel, this.Cabinet, fileItem);
                            // An Error or Cancel from the pre-upload ends the checkout-folder
                            // upload before anything is sent.
                            if ((result.Result == DtResultType.Error) || (result.Result == DtResultType.Cancel))
                            {
                                return result;
                            }
                        }
                    }
                    catch (CDtItemNotFoundException dnfe)
                    {
                        CDtDefines.Logger.LogErrorException(dnfe);
                        // No item exists on the server at this location; the flag is passed to
                        // AutoCheckInUpload.
                        isChecInReg = true;
                    }
                    // The binding supplies the local path to upload and the server time recorded
                    // for the item.
                    DtFileItemBind bind = CDtAutoCheckInUtility.FindFileItemBind(this.FileItem.Location);            
       
                    try
                    {  
                        // Builds a fresh item with the file's own type, so the Modified value set
                        // below is the only time stamp carried into the upload.
                        item = CDtCommonDataUtility.CreateItem(this.FileItem.Location, this.FileItem.FileType);
                        // A non-null DetailData from the pre-upload must be a bool for this cast.
                        // When it is true, Modified is set to MinValue and DetailData is cleared
                        // so it does not reach the caller.
                        if (result.DetailData != null)
                        {
                            if ((bool)result.DetailData)
                            {
                                item.Modified = DateTime.MinValue;
                                CDtDefines.Logger.LogComment(15, "ExecuteCheckoutFolder:Modified:{0} at {1}", item.Modified, this.GetType().Name + "." + CIwLogger.GetMethodName("ExecuteCheckoutFolder"));
                                
                                result.DetailData = null;
                            }
                        }
                        else
                        {
                            // The recorded server time is reused only if the server copy still
                            // carries it. For example, modified and ServerTime both at the same
                            // instant mean the server item has not changed since the binding was
                            // made.
                            if (modified.Equals(bind.ServerTime))
                            {
                                item.Modified = bind.ServerTime;
                            }
                        }

                        // The upload may replace item through ref; its location is then used to
                        // rebuild m_fileItem.
                        result = CDtAutoCheckInDMS.AutoCheckInUpload(this.Cabinet, bind.Path, ref item, isChecInReg, this.LogicViewModel);

                        // m_fileItem is rebuilt before the error check, so it is replaced even
                        // when the upload reports Error.
                        this.m_fileItem = CDtCommonDataUtility.CreateFileItem(item.Location);

                        if (result.Result == DtResultType.Error)
                        {
                            return result;
                        }
                    }
                    catch (CDtFileConflictException cfce)
                    {
                        // On a conflict, the user is asked through ExecuteAgent.Invoke whether to
                        // continue; No turns the result into Cancel.
                        CDtDefines.Logger.LogErrorException(cfce);
                        var messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0096", CDtBrowserErrorCodeManager.Instance.GetProperty("061"));     

                        if (elroVo.Library.UI.DtMessageResult.No == ((elroVo.Library.UI.CDtMessageBoxResultData)this.ExecuteAgent.Invoke(new ShowMessageBoxOwnerWindowInfoDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), this.OwnerWindowInfo, messageData)).MessageResult)
                        {
                            result.Result = DtResultType.Cancel;
                            
                            return result;
                        }
                        
                        // The retry sends a new item whose Modified is DateTime.MinValue, under
                        // the same path and isChecInReg as the first attempt.
                        CDtItem updateItem = CDtCommonDataUtility.CreateItem(this.FileItem.Location, FileItem.FileType);
                        updateItem.Modified = DateTime.MinValue;
                        result = CDtAutoCheckInDMS.AutoCheckInUpload(this.Cabinet, bind.Path, ref updateItem, isChecInReg, this.LogicViewModel);
                               
                        if (result.Result == DtResultType.Error)
                        {
                            return result;
                        }
                    }
                    catch (CDtItemLockedException le)
                    {
                        // A locked item becomes an Error whose message id is chosen by
                        // CDtCabinetHelper for this cabinet.
                        CDtDefines.Logger.LogErrorException(le);
                        result.Result = DtResultType.Error;
                        result.ErrorType = DtResultErrorType.Error;
                        result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(le, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004((IDtViewItemInfo)this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(le._ReturnCode));
                        return result;
                    }
                    catch (CDtDMSException dne)
                    {
                        // Other DMS failures are logged and passed on to the caller, like the
                        // exceptions of the retry above.
                        CDtDefines.Logger.LogErrorException(dne);
                        throw;
                    }
                }
            }
            finally
            {
                // Logged in finally, so the early returns are logged with their Result too.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ExecuteCheckoutFolder"), "Result = {0}", result.Result);
            }

            return result;
        }

        /// <summary>
        /// Removes the binding recorded for the checked-in item's original location.
        /// </summary>
        private static CDtResultData deleteCheckOutFolderItem(CDtFileItem i_checkinfileItem, CDtCheckoutFolder i_ckeckoutfolder)
        {
            var result = new CDtResultData();

            try
            {
                result = CDtAutoCheckInUtility.RemoveFileItemBind(i_checkinfileItem.Location, null, DtProcessType.Upload);                
            }
            catch (System.IO.IOException ce)
            {
                 CDtDefines.Logger.LogErrorException(ce);
                 // An IOException is reported as an error only when a checkout folder was found;
                 // otherwise it is only logged and the default result is returned.
                 if (i_ckeckoutfolder != null)
                 {
                    result.Result = DtResultType.Error;
                    result.ErrorType = DtResultErrorType.Error;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ce, "MG_COF_0001", CDtBrowserErrorCodeManager.Instance.GetProperty("111"));
                 }                
            }
            return result;
        }
   }
}
