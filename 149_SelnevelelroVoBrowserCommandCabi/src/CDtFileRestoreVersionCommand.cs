/*
 * Restores one cabinet file to the version chosen in a version-history dialog, doing the slow work
 * on a BackgroundWorker while a modal copy dialog runs on the UI thread. The constructor captures
 * the dialog's selected history entry, and Execute attaches the completion and work handlers and
 * starts the worker. The FileCheckOut, MainUpdate and CompUpdate overrides pass state through
 * shared fields: m_fileItemWrapper is replaced after every checkout-state change,
 * m_isCheckOutMyself records whether this command did the checkout, and m_historyInfoList holds
 * the refreshed versions. When the worker completes, the copy dialog is closed, the history dialog
 * is refreshed from that list, and the preview is reloaded if it shows this file.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Windows;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// Execute attaches its worker handlers each time it runs, so an instance is meant to be
    /// executed once for one file and one history dialog.
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtFileRestoreVersionCommand : CDtUpdateCommandBase
    {
        /// <summary>
        /// The history dialog supplies the version to restore, owns error message boxes, and
        /// receives the refreshed version list.
        /// </summary>
        public Selnevel.elroVo.Browser.Dialog.CDtCabinetFileVersionHistoryDialog m_versionListDialog { get; set; }

        /// <summary>
        /// Reassigned by CheckOut, UndoCheckOut, CheckInFile and UpdateFileItemStatus, so each
        /// later step works with the file's current checkout status.
        /// </summary>
        private CDtFileItemWrapper m_fileItemWrapper;
        /// <summary>
        /// Created on the UI thread by showCopyDialog, so it stays null until that queued call has
        /// run; the completion handler checks for null before closing it.
        /// </summary>
        private CDtCopyDialog m_copyDialog;
        /// <summary>
        /// Set to the history dialog and used as the owner of the copy dialog.
        /// </summary>
        private Window m_ownerWindow;
        /// <summary>
        /// Its Version is what gets restored and what CompUpdate logs.
        /// </summary>
        private CDtHistoryInfoWrapper m_historyInfo;
        /// <summary>
        /// Filled only by doHistoryInfoListUpdate. It stays null if the version fetch failed or
        /// never ran.
        /// </summary>
        private IList<CDtHistoryInfoWrapper> m_historyInfoList;
        /// <summary>
        /// True only when FileCheckOut took the checkout itself. Every undo path checks it, so a
        /// checkout the user already held is never undone by this command.
        /// </summary>
        private Boolean m_isCheckOutMyself;

        /// <summary>
        /// Initializes a new instance of the CDtFileRestoreVersionCommand class.
        /// </summary>
        public CDtFileRestoreVersionCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationItem, CDtFileItemWrapper i_fileItemWrapper, CDtCabinetFileVersionHistoryDialog i_versionListDialog)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationItem)
        {
            try
            {
                // Start and end logging sit in try/finally, so the end entry is written even if a
                // step throws.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                if (i_versionListDialog == null)
                {
                    i_versionListDialog = CDtBrowserUtility.ValidateArgument<CDtCabinetFileVersionHistoryDialog>(i_versionListDialog, "i_versionListDialog");
                }
                this.m_versionListDialog = i_versionListDialog;
                this.m_fileItemWrapper = i_fileItemWrapper;
                // The history dialog is a Window, so it also serves as the owner window for the
                // copy dialog.
                this.m_ownerWindow = i_versionListDialog;
                // The selection is read once here, so changing the selection in the dialog later
                // does not change which version is restored.
                this.m_historyInfo = i_versionListDialog.SelectedItem;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                // Both handlers are attached before RunWorkerAsync, so completion cannot be
                // missed. DoPropertyUpdateWorkEventHandler is inherited from the base class.
                this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.WorkerRunWorkerCompletedEventHandler);
                this.Worker.DoWork += new DoWorkEventHandler(this.DoPropertyUpdateWorkEventHandler);
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        protected override void WorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }

                // The copy dialog is closed before any outcome is handled, because showCopyDialog
                // left it open modally; error and cancel results close it too.
                if (this.m_copyDialog != null)
                {
                    this.m_copyDialog.Close();
                }

                var result = e.Result as CDtResultData;
                // On error the message is shown over the history dialog and the list is left
                // unchanged.
                if (result.Result.Equals(DtResultType.Error))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_versionListDialog, result.ErrorMessageData);
                    return;
                }

                // A cancel can happen before any version list was fetched, for example when the
                // checkout confirmation is declined, so the dialog is refreshed only when a list
                // exists.
                if (result.Result.Equals(DtResultType.Cancel))
                {
                    if (this.m_historyInfoList != null)
                    {
                        this.m_versionListDialog.Update(this.m_historyInfoList);
                    }
                    return;
                }

                this.m_versionListDialog.Update(this.m_historyInfoList);
                // The checkout flag is copied after check-in or undo has replaced the wrapper, so
                // the dialog shows whether the user still holds the file.
                this.m_versionListDialog.IsMyCheckoutFile = this.m_fileItemWrapper.FileItem.IsMyCheckoutFile;
                this.m_versionListDialog.SetFocus();

                this.LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl();

                // Reloads the preview only when it currently shows this file; see rePreview.
                rePreview();

                CDtMessageDataCommon.ShowFileListViewOverflowMessage(result, new CDtBrowserDialogOwnerWindowInfo(this.m_versionListDialog), this.NavigationTreeItem);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Makes sure the file is checked out before the restore, then queues the copy dialog on
        /// the UI thread. A checkout is attempted only when nobody holds one. If another user holds
        /// it, no checkout is made and the method goes straight on to the dialog.
        /// </summary>
        protected override CDtResultData FileCheckOut()
        {
            var result = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                // For an item that is not a CDtFileItem, IsUpdate is cleared and the default
                // result is returned, so the copy dialog is never shown.
                var fileItem = this.m_fileItemWrapper.Item as CDtFileItem;
                if (fileItem == null)
                {
                    this.IsUpdate = false;
                    return result;
                }

                if (string.IsNullOrEmpty(fileItem.CheckoutUser))
                {
                    // The settings file is reloaded here, so a setting changed since the last
                    // command is honoured.
                    CDtUserSettings.LoadSystemSettingSettingFile();
                    // When IsCheckOutDialog is false, the user is asked from the background
                    // thread. Any answer other than Yes returns Cancel before a checkout is made.
                    if (CDtUserSettings.SystemSettingXmlDocument.IsCheckOutDialog.Equals(false))
                    {
                        if (!CDtCabinetUtility.ShowCabinetFileCheckOutConfirmMessageFromBackground(this.ExecuteAgent).Equals(DtBrowserDialogResult.Yes))
                        {
                            result.Result = DtResultType.Cancel;
                            return result;
                        }
                    }

                    // CheckOut reports failure through result. The search-browser flag tells it
                    // which browser's view to update.
                    this.m_fileItemWrapper = CheckOut(this.m_fileItemWrapper, result, DtBrowserType.Search.Equals(this.CommandParameter.BrowserType));
                    if (result.Result.Equals(DtResultType.Error))
                    {
                        return result;
                    }

                    // Recorded only after a successful checkout, so every later failure or refusal
                    // knows it may undo this checkout.
                    this.m_isCheckOutMyself = true;
                }

                var delegateMethod = new ShowBrowserDialogSpecifyFileNameDelegate(this.showCopyDialog);
                // BeginInvoke does not wait, so the worker keeps going while the modal copy dialog
                // blocks the UI-thread call. Send priority puts the call ahead of other queued
                // dispatcher work.
                this.ExecuteAgent.BeginInvoke(delegateMethod, System.Windows.Threading.DispatcherPriority.Send, this.Cabinet.GetDisplayItemName(this.m_fileItemWrapper.Location));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", result.Result);
            }

            return result;
        }

        /// <summary>
        /// The ownership flag lets restoreVersion undo the checkout this command made if the
        /// restore fails.
        /// </summary>
        protected override CDtResultData MainUpdate()
        {
            return restoreVersion(this.m_fileItemWrapper.FileItem, this.m_isCheckOutMyself);
        }

        /// <summary>
        /// Finishes the restore. For IsThereforeLibrary cabinets only the file status is refreshed;
        /// other cabinets get an explicit check-in. The version list is fetched afterwards even if
        /// that step reported an error, and a failed fetch overwrites the earlier error message.
        /// </summary>
        protected override CDtResultData CompUpdate()
        {
            var result = new CDtResultData();
            try
            {
                if (this.Cabinet.IsThereforeLibrary)
                {
                    this.m_fileItemWrapper = UpdateFileItemStatus(this.m_fileItemWrapper, result, DtBrowserType.Search.Equals(this.CommandParameter.BrowserType));
                }
                else
                {
                    doCheckIn(this.m_fileItemWrapper.FileItem, result, this.m_isCheckOutMyself);
                }

                doHistoryInfoListUpdate(this.m_fileItemWrapper.FileItem, result);

                // Logs the restored version number and the file address at level 15.
                CDtDefines.Logger.LogComment(15, "FileRestoreVersion:{0} {1} at {2}", this.m_historyInfo.Version, this.m_fileItemWrapper.Address, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", result.Result);
            }

            return result;
        }

        /// <summary>
        /// Runs the restore and maps each exception type to an error result with its own message
        /// id. The specific catches come before the broader CDtDMSException and Exception catches,
        /// as C# requires. Nothing is thrown to the caller.
        /// </summary>
        private CDtResultData restoreVersion(CDtFileItem i_fileItem, Boolean i_isCheckOutMyself)
        {
            var result = new CDtResultData();

            try
            {
                if (this.Cabinet.IsThereforeLibrary)
                {
                    // This path may ask for a check-in comment and may return Cancel. Other
                    // cabinets restore directly with no comment.
                    result = restoreVersionCategory(i_fileItem, i_isCheckOutMyself);
                }
                else
                {
                    this.Cabinet.RestoreVersion(i_fileItem, this.m_historyInfo.Version);
                }
            }
            catch (CDtAccessDeniedException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Locked items are caught here as a kind of CDtAccessDeniedException. Only
                // IsThereforeLibrary cabinets use the separate lock message; all others keep
                // MG_FLV_0018.
                string messageId = CDtMessageId.MG_FLV_0018;
                if (this.Cabinet.IsThereforeLibrary)
                {
                    if (e is CDtItemLockedException)
                    {
                        messageId = "MG_THR_0004";
                    }
                }

                result.Result = DtResultType.Error;
                result.ErrorType = DtResultErrorType.Error;
                // The cabinet's display name for the file is passed along with the error code's
                // text, so the message can name the file.
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, messageId, this.Cabinet.GetDisplayItemName(this.m_fileItemWrapper.Location), CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
            }
            catch (CDtDMSArgumentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0044", CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
            }
            catch (CDtDMSNotFoundException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtMessageId.MG_FLV_0040, CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
            }
            catch (CDtItemNotFoundException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
            }
            catch (CDtUnauthorizedAccessException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
            }
            catch (CDtCredentialException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtMessageId.MG_FLV_0010, CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
            }
            catch (CDtResourceThresholdException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtMessageId.MG_FLV_0230, CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
            }
            catch (CDtUnCheckedOutException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtMessageId.MG_THR_0005, CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
            }
            catch (CDtOperationTimeoutException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtMessageId.MG_THR_0006, CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
            }
            catch (CDtDMSException e)
            {
                // Receives any DMS exception not matched above. IsNotCheckoutError chooses between
                // two message ids.
                CDtDefines.Logger.LogErrorException(e);
                var message = String.Empty;
                if (CDtExceptionUtility.IsNotCheckoutError(e))
                {
                    message = CDtMessageId.MG_FLV_0248;
                }
                else
                {
                    message = CDtMessageId.MG_FLV_0019;
                }
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, message, CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
            }
            catch (System.Net.WebException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // The helper fills in the whole result for web failures.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(e, result);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                // The fixed code "092" differs from the "093" used by doHistoryInfoListUpdate, so
                // a generic failure message shows which step failed.
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtMessageId.MG_FLV_0019, CDtBrowserErrorCodeManager.Instance.GetProperty("092"));
            }
            finally
            {
                // The result is checked after the catches have run. For example, if this command
                // did the checkout and a CDtCredentialException occurred, Result is Error and the
                // checkout is undone. A Cancel from restoreVersionCategory has already undone its
                // own checkout and does not match the condition, so no checkout is undone twice.
                if (i_isCheckOutMyself && result.Result == DtResultType.Error)
                {
                    this.m_fileItemWrapper = UndoCheckOut(this.m_fileItemWrapper, result, DtBrowserType.Search.Equals(this.CommandParameter.BrowserType));
                }
            }

            return result;
        }

        /// <summary>
        /// Restores a file in an IsThereforeLibrary cabinet, optionally after asking for a check-in
        /// comment. Exceptions from the restore are not caught here; they reach restoreVersion's
        /// handlers.
        /// </summary>
        private CDtResultData restoreVersionCategory(CDtFileItem i_fileItem, Boolean i_isCheckOutMyself)
        {
            var result = new CDtResultData(DtResultType.Error);
            var checkInComment = String.Empty;

            // Without a comment dialog, the restore runs with an empty comment.
            if (this.Cabinet.CanShowCheckinCommentDialog)
            {
                var isDispFilePath = CDtLogicViewModelUtility.IsVisbleFileName(this.Cabinet);
                // The dialog returns a list whose first entry is the button result and whose
                // optional second entry is the comment string.
                var dialogResult = ShowCheckInDialog(i_fileItem, false, this.Cabinet.CheckinCommentManagement, isDispFilePath, this.Cabinet.RestrictData) as List<object>;
                if (dialogResult[0].Equals(DtBrowserDialogResult.OK))
                {
                    if (dialogResult.Count == 2)
                    {
                        checkInComment = dialogResult[1] as String;
                    }
                }
                else if (dialogResult[0].Equals(DtBrowserDialogResult.Cancel))
                {
                    // On Cancel, only a checkout this command made is undone. Returning Cancel
                    // rather than Error keeps restoreVersion's finally block from undoing it
                    // again.
                    if (i_isCheckOutMyself)
                    {
                        var undoResult = UndoCheckOut(this.m_fileItemWrapper, result, DtBrowserType.Search.Equals(this.CommandParameter.BrowserType));
                        if (undoResult != null)
                        {
                            this.m_fileItemWrapper = undoResult;
                        }
                    }
                    result.Result = DtResultType.Cancel;
                    return result;
                }
            }

            (this.Cabinet as CDtCategory).RestoreVersion(i_fileItem, this.m_historyInfo.Version, checkInComment);
            // Reached only if RestoreVersion returned normally. A dialog result other than OK or
            // Cancel also gets here, with an empty comment.
            result.Result = DtResultType.Success;

            return result;
        }

        /// <summary>
        /// Checks the restored file back in on cabinets that are not IsThereforeLibrary. The user
        /// can decline at two points: the confirmation, and the comment dialog. Declining undoes
        /// only a checkout this command made; otherwise the file stays checked out by its existing
        /// holder. Errors come back through io_resultData.
        /// </summary>
        private void doCheckIn(CDtFileItem i_fileItem, CDtResultData io_resultData, Boolean i_isCheckOutMyself)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                CDtUserSettings.LoadSystemSettingSettingFile();
                // The confirmation is shown only when IsCheckInDialog is false; the &&
                // short-circuit skips the dialog otherwise.
                if (CDtUserSettings.SystemSettingXmlDocument.IsCheckInDialog.Equals(false)
                    && showCheckInComfirmDialog(i_fileItem).Equals(DtBrowserDialogResult.No))
                {
                    
                    if (i_isCheckOutMyself)
                    {
                        this.m_fileItemWrapper = UndoCheckOut(this.m_fileItemWrapper, io_resultData, DtBrowserType.Search.Equals(this.CommandParameter.BrowserType));
                    }

                    return;
                }

                CDtUserSettings.LoadSystemSettingSettingFile();

                // Left empty when no comment dialog is shown, so the Count check below yields no
                // comment.
                var result = new List<object>();
                var comment = String.Empty;
                if (this.Cabinet.CanShowCheckinCommentDialog)
                {
                    var isDispFilePath = CDtLogicViewModelUtility.IsVisbleFileName(this.Cabinet);
                    result = ShowCheckInDialog(i_fileItem, false, this.Cabinet.CheckinCommentManagement, isDispFilePath, this.Cabinet.RestrictData) as List<object>;
                }

                // This reduces to MAJOR_ONLY, or no comment dialog, or OK pressed. For example, on
                // a MAJOR_ONLY cabinet a cancelled comment dialog still checks in. On any other
                // cabinet it undoes instead.
                if (this.Cabinet.HistoryManagement.Equals(DtHistoryManagementType.MAJOR_ONLY)
                    || (!this.Cabinet.HistoryManagement.Equals(DtHistoryManagementType.MAJOR_ONLY)
                        && (!this.Cabinet.CanShowCheckinCommentDialog
                            || result[0].Equals(DtBrowserDialogResult.OK))))
                {
                    // The comment is used only when the dialog returned the two-entry form.
                    if (result.Count == 2)
                    {
                        comment = result[1] as String;
                    }

                    // A null wrapper from CheckInFile leaves the stored wrapper unchanged; any
                    // error is left in io_resultData.
                    var resultFileItemWrapper = CheckInFile(this.m_fileItemWrapper, comment, DtBrowserType.Search.Equals(this.CommandParameter.BrowserType), io_resultData);
                    if (resultFileItemWrapper != null)
                    {
                        this.m_fileItemWrapper = resultFileItemWrapper;
                        return;
                    }
                }
                else
                {
                    if (i_isCheckOutMyself)
                    {
                        var undoFileItemWrapper = UndoCheckOut(this.m_fileItemWrapper, io_resultData, DtBrowserType.Search.Equals(this.CommandParameter.BrowserType));
                        if (undoFileItemWrapper != null)
                        {
                            this.m_fileItemWrapper = undoFileItemWrapper;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Invoke is synchronous, so the worker thread waits on the UI thread until the user
        /// answers. The copy dialog is passed to the shared confirmation helper.
        /// </summary>
        private object showCheckInComfirmDialog(CDtItem i_fileItem)
        {
            var fromDelegate = new CheckInConfirmDialogDelegate(CDtCabinetCommandUtility.CheckInConfirmDialog);
            return this.ExecuteAgent.Invoke(System.Windows.Threading.DispatcherPriority.Normal, fromDelegate, i_fileItem, false, this.m_copyDialog, false);
        }

        /// <summary>
        /// Fetches the file's versions after the restore and wraps them for the history dialog.
        /// Fetch errors are mapped into the caller's result, like in restoreVersion, but no
        /// checkout is undone here.
        /// </summary>
        private void doHistoryInfoListUpdate(CDtFileItem i_fileItem, CDtResultData io_resultData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                IList<CDtHistoryInfo> historyInfo = null;
                try
                {
                    historyInfo = this.Cabinet.GetVersions(i_fileItem);
                }
                catch (CDtUnauthorizedAccessException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    io_resultData.Result = DtResultType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
                }
                catch (CDtCredentialException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    io_resultData.Result = DtResultType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtMessageId.MG_FLV_0010, CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
                }
                catch (CDtItemNotFoundException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    io_resultData.Result = DtResultType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
                }
                catch (CDtDMSNotFoundException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    io_resultData.Result = DtResultType.Error;
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtMessageId.MG_FLV_0040, CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
                }
                catch (CDtResourceThresholdException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    io_resultData.Result = DtResultType.Error;
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtMessageId.MG_FLV_0230, CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
                }
                catch (CDtOperationTimeoutException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    io_resultData.Result = DtResultType.Error;
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtMessageId.MG_THR_0006, CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
                }
                catch (CDtDMSException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    var message = String.Empty;
                    if (CDtExceptionUtility.IsNotCheckoutError(e))
                    {
                        message = CDtMessageId.MG_FLV_0248;
                    }
                    else
                    {
                        message = CDtMessageId.MG_FLV_0019;
                    }
                    io_resultData.Result = DtResultType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, message, CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
                }
                catch (System.Net.WebException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    CDtExceptionUtility.SetErrorMessageCaseWebExcetion(e, io_resultData);
                }
                catch (Exception e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    io_resultData.Result = DtResultType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtMessageId.MG_FLV_0019, CDtBrowserErrorCodeManager.Instance.GetProperty("093"));
                }

                // After a caught exception the list is still null, so m_historyInfoList keeps its
                // previous value.
                if (historyInfo == null)
                {
                    return;
                }

                // Each history entry is wrapped in the same order the cabinet returned it.
                var historyInfoList = new ObservableCollection<CDtHistoryInfoWrapper>();
                foreach (var info in historyInfo)
                {
                    var item = new CDtHistoryInfoWrapper(info);
                    historyInfoList.Add(item);
                }
                this.m_historyInfoList = historyInfoList;

                // An empty list is stored but reported as an error with code "001". On error the
                // completion handler returns before refreshing the dialog.
                if (this.m_historyInfoList == null || this.m_historyInfoList.Count == 0)
                {
                    io_resultData.Result = DtResultType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, CDtMessageId.MG_FLV_0019, CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Runs on the UI thread through the BeginInvoke in FileCheckOut. ShowDialog blocks that
        /// dispatcher call until the completion handler closes the dialog. The argument array
        /// passes the file name, the cancel-button handler, the worker and a localized label to the
        /// dialog.
        /// </summary>
        private void showCopyDialog(string i_fileName)
        {
            var argument = new object[] { i_fileName, null, new RoutedEventHandler(this.copyDialogCancelButtonClickEventHandler), this.Worker, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0001") };
            var dialogData = new CDtDialogData(this.m_ownerWindow, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0002"), null, argument);
            this.m_copyDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), dialogData) as CDtCopyDialog;
            this.m_copyDialog.ShowDialog();
        }

        /// <summary>
        /// Reloads the preview for the browser this command came from, either the search window or
        /// the main window. It does nothing unless the preview pane is visible and shows at least
        /// one page of this same file.
        /// </summary>
        private void rePreview()
        {
            var browserType = DtPreviewWindow.MainWindow;
            var isSearchBrowser = DtBrowserType.Search.Equals(this.CommandParameter.BrowserType);

            CDtUIAgent preViewAgent = null;
            if (isSearchBrowser)
            {
                preViewAgent = this.LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                browserType = DtPreviewWindow.SearchWindow;
            }
            else
            {
                preViewAgent = this.LogicViewModel.Agent;
            }

            // Each test guards the next dereference, so a missing agent, preview item or item info
            // ends the method quietly.
            if (preViewAgent == null
                || !Visibility.Visible.Equals(preViewAgent.Browser.PreviewPaneVisibility)
                || preViewAgent.Browser.Status.PreviewItem == null
                || preViewAgent.Browser.Status.PreviewItem.TotalPageInEditor < 1
                || preViewAgent.Browser.Status.PreviewItem.ItemInfo == null
                || !preViewAgent.Browser.Status.PreviewItem.ItemInfo.EqualsItem(this.m_fileItemWrapper as IDtViewItemInfo))
            {
                return;
            }

            // The current preview is cancelled first, then a download of the file is queued for
            // the same preview window type.
            CDtPreviewCommon.CancelPreview(this.LogicViewModel, preViewAgent, DtPreviewCancelType.BROWSERCHANGE, browserType);

            CDtCabinetCommandUtility.PushPreviewDownloadCommand(this.LogicViewModel, this.CommandParameter, browserType);
        }

        /// <summary>
        /// Asks the worker to cancel. The button is disabled so the request cannot be made a second
        /// time while the worker winds down.
        /// </summary>
        private void copyDialogCancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            this.Worker.CancelAsync();
            this.m_copyDialog.CancelButton.IsEnabled = false;
        }
    }
}
