/*
 * Runs a two-pass job on one BackgroundWorker. The search pass finds the cabinet files under the
 * view model's folder whose extension property matches PDF or IWB and collects them in
 * m_targetViewItemInfoList. After the user confirms the count, the work pass runs
 * CDtFileMaker.ConvertPieceInfoToPDFAnnotation on each file. For each file, controlPdf checks it
 * out and converts it, then uploadPdf uploads the cached copy and checks it in. m_cabinet,
 * m_filePath and the checkout state are written by one step and read by the next, so the call
 * order matters. Per-file problems go to m_convertErrorList; problems that end the run return in
 * e.Result as a CDtResultData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Media;
using System.Net;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Lock;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Command.Cabinet;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.AnnotationConvertTool
{
    public partial class CDtAnnotationConvertCommand : BackgroundWorker
    {
        /// <summary>
        /// System-editable extended properties of the current file, captured by controlPdf only
        /// when the cabinet has check-in management and handed to Upload in uploadPdf so those
        /// values go back with the converted file.
        /// </summary>
        private IList<CDtItemProperty> m_itemProperties;
        /// <summary>
        /// Local path of the file being converted. controlPdf sets it to the direct-reference path
        /// or a new cache file, and uploadPdf uploads from it, so it must be set for each item
        /// before uploadPdf runs.
        /// </summary>
        private string m_filePath;
        /// <summary>
        /// True when the current file was already checked out by this user before conversion. In
        /// that case controlPdf does not check it out and uploadPdf does not check it in, so the
        /// user's own checkout is left as it was.
        /// </summary>
        private bool m_isCheckOut;
        /// <summary>
        /// Incremented by pdfExport once for each file whose conversion returns Success.
        /// </summary>
        private int m_successCount;
        /// <summary>
        /// Passed by ref into CDtSearchGetItemListCommon.GetSearchItem and set to true when the
        /// search pass runs out of memory.
        /// </summary>
        private bool m_cancelButtonClicked;
        /// <summary>
        /// Folder item built from the view model's folder path and passed to the search as the
        /// starting folder.
        /// </summary>
        private CDtItem m_focusedFolderItem;
        /// <summary>
        /// Owner window wrapper. Its Dispatcher lets the worker thread show password, confirm and
        /// comment dialogs on the UI thread, and the completion handlers use it as the message box
        /// owner.
        /// </summary>
        private CDtBrowserDialogOwnerWindowInfo m_ownerWindowInfo;
        /// <summary>
        /// Root item resolved from the folder path in the constructor. The search pass fails when
        /// it is null and connects it when it is not yet connected.
        /// </summary>
        private IDtRootItemInfo m_rootItemInfo;
        /// <summary>
        /// Cabinet obtained in the search pass and used by every later step. It stays null if the
        /// search pass fails before GetCabinetFromPath, which is why mainFinally and fileCheckOut
        /// test it.
        /// </summary>
        private CDtCabinet m_cabinet;
        /// <summary>
        /// Set once the user answers AllYes in the check-in confirm dialog, so checkInConfirm skips
        /// that dialog for the remaining files of the run.
        /// </summary>
        private bool m_checkInDialogAllYesFlag;
        /// <summary>
        /// Set once the user picks AllApply in the check-in comment dialog, so later files reuse
        /// m_checkInComment without showing the dialog again.
        /// </summary>
        private bool m_fileCommentAllFlag;
        /// <summary>
        /// When true, uploadPdf treats the file as one not to check in, in cabinets that do not
        /// require checkout.
        /// </summary>
        private bool m_displayPropertyException;
        private CDtMainWindowViewModel m_viewModel;
        /// <summary>
        /// Number of password requests for the current file. pdfExport resets it to zero before
        /// each conversion, so the limit in needPasswordExceptionHandler applies per file.
        /// </summary>
        private int m_inputPasswordCount;
        /// <summary>
        /// Outcome of the last password dialog. It is written on the UI thread by
        /// showInputPasswordDialog and read back on the worker thread, because the dispatched
        /// delegate returns only the password string.
        /// </summary>
        private DtPasswordInputResult m_inputPasswordResult;
        /// <summary>
        /// Per-file failures collected through addConvertError. Recording a failure here does not
        /// stop the loop.
        /// </summary>
        private IList<DT_CONVERT_RESULT> m_convertErrorList = new List<DT_CONVERT_RESULT>();
        /// <summary>
        /// Files found by the search pass. The confirm message shows their count, the work loop
        /// walks them in order, and mainFinally clears their caches when the run does not succeed.
        /// </summary>
        private IList<IDtViewItemInfo> m_targetViewItemInfoList = new List<IDtViewItemInfo>();
        /// <summary>
        /// Comment passed to CheckIn. It survives across files after AllApply; otherwise the
        /// finally in checkInConfirm clears it when the settings say the comment dialog is on.
        /// </summary>
        private string m_checkInComment = string.Empty;
        /// <summary>
        /// Extension values to search for. The search pass adds one extension-property condition
        /// with the Equals operator for each entry, so adding a value here adds a condition.
        /// </summary>
        private readonly IList<string> m_searchValues = new List<string>() { "PDF", "IWB" };
        /// <summary>
        /// Leaf name of the file being converted, set in pdfExport and shown in the password
        /// dialog.
        /// </summary>
        private string m_convertFileName = string.Empty;

        /// <summary>
        /// Configures the worker and captures the view model, root item, owner window and focused
        /// folder. No background work starts until Execute is called.
        /// </summary>
        public CDtAnnotationConvertCommand(CDtMainWindowViewModel i_viewModel)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name));
                // Argument checks throughout this class hand a null argument to
                // CDtBrowserUtility.ValidateArgument in this same way.
                if (i_viewModel == null)
                {
                    i_viewModel = CDtBrowserUtility.ValidateArgument<CDtMainWindowViewModel>(i_viewModel, "i_viewModel");
                }

                // controlPdf calls ReportProgress and checks CancellationPending. BackgroundWorker
                // throws InvalidOperationException from ReportProgress unless
                // WorkerReportsProgress is true, and CancelAsync likewise requires
                // WorkerSupportsCancellation.
                WorkerReportsProgress = true;
                WorkerSupportsCancellation = true;
                m_viewModel = i_viewModel;
                if (m_viewModel != null)
                {
                    // The root item is looked up from the folder path;
                    // doControlPdfSearchEventHandler reports a failure later if this returns null.
                    m_rootItemInfo = CDtBrowserFileUtility.GetRootItemInfo(m_viewModel.FolderPath);
                }

                m_ownerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(m_viewModel.OwnerWindow);
                CDtFolderItem focusedFolderItem = new CDtFolderItem(m_viewModel.FolderPath);
                m_focusedFolderItem = focusedFolderItem;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// Starts the search pass. It disables the command and shows the busy cursor; completed()
        /// undoes both when the job ends. RunWorkerAsync throws InvalidOperationException if the
        /// worker is still busy.
        /// </summary>
        public void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name));
                m_viewModel.CanExecuteCommand = false;

                m_viewModel.setExecuteState(Cursors.AppStarting);

                // The search handlers are attached before RunWorkerAsync.
                // controlPdfSearchCompletedEventHandler later swaps them for the work handlers on
                // this same instance.
                this.RunWorkerCompleted += new RunWorkerCompletedEventHandler(controlPdfSearchCompletedEventHandler);
                this.DoWork += new DoWorkEventHandler(doControlPdfSearchEventHandler);

                this.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name));
            }
        }

        #region PDF Make

        /// <summary>
        /// Work pass, run on the worker thread. Each target goes through controlPdf and, only on
        /// Proceed, through uploadPdf. Skip moves to the next file and Break ends the run. For
        /// example, if file 1 fails to export, controlPdf returns Skip and uploadPdf is not called;
        /// if file 2 hits a WebException during checkout, Break returns at once. The exception
        /// clauses map a failure that escapes into a Failure result with a message, and the finally
        /// clause cleans up and publishes the result.
        /// </summary>
        protected void doControlPdfWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            CDtDefines.Logger.LogPerformanceStart("PDF Operation");

            CDtResultData result = new CDtResultData();
            try
            {
                // The loop runs only when the preparation result is Success; prepareControlPdf
                // also sets the progress total and reloads the annotation settings.
                result = prepareControlPdf();
                if (!result.Result.Equals(DtResultType.Success))
                {
                    return;
                }

                DtResultLoopType execLoopResult = DtResultLoopType.Proceed;
                foreach (IDtViewItemInfo item in this.m_targetViewItemInfoList)
                {
                    // io_resultData is shared across iterations, so a Failure recorded for one
                    // file is what makes uploadPdf return Break.
                    execLoopResult = controlPdf(item, result);
                    if (execLoopResult.Equals(DtResultLoopType.Proceed))
                    {
                        execLoopResult = uploadPdf(item, result);
                        if (execLoopResult.Equals(DtResultLoopType.Break))
                        {
                            return;
                        }
                    }
                    else if (execLoopResult.Equals(DtResultLoopType.Break))
                    {
                        return;
                    }
                }
            }
            catch (PathTooLongException ex)
            {
                // PathTooLongException derives from IOException, so this clause must stay before
                // the IOException clause or long-path errors would get the general IO message.
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtAnnotationConvertToolMessageBoxHelper.GetMessageData(ex, "MG_FLV_0093", CDtAnnotationConvertToolErrorCodeManager.GetProperty("031"));
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtAnnotationConvertToolMessageBoxHelper.GetMessageData(ex, "MG_FLV_0045", CDtAnnotationConvertToolErrorCodeManager.GetProperty("041"));
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtAnnotationConvertToolMessageBoxHelper.GetMessageData(ex, "MG_FLV_0010", CDtAnnotationConvertToolErrorCodeManager.GetProperty("051"));
            }
            catch (CDtTextMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;

                CDtMessageData messageData;
                // A positive VersionCommentMaxLength picks the version-comment message; otherwise
                // the message reports the folder-name and file-name limits.
                if (ex.VersionCommentMaxLength > 0)
                {
                    messageData = CDtAnnotationConvertToolMessageBoxHelper.GetMessageData(ex, "MG_FLV_0094", ex.VersionCommentMaxLength, CDtAnnotationConvertToolErrorCodeManager.GetProperty(ex._ReturnCode));
                }
                else
                {
                    messageData = CDtAnnotationConvertToolMessageBoxHelper.GetMessageData(ex, "MG_FLV_0049", ex.FolderNameMaxLength, ex.FileNameMaxLength, CDtAnnotationConvertToolErrorCodeManager.GetProperty(ex._ReturnCode));
                }

                result.ErrorMessageData = messageData;
            }
            catch (CDtAddressMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtAnnotationConvertToolMessageBoxHelper.GetMessageData(ex, "MG_FLV_0093", CDtAnnotationConvertToolErrorCodeManager.GetProperty(ex._ReturnCode));
            }
            catch (CDtInvalidItemNameException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtInvalidVersionCommentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtInvalidTitleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtDBLockedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtAnnotationConvertToolMessageBoxHelper.GetMessageData(ex, "MG_FLV_0185", CDtAnnotationConvertToolErrorCodeManager.GetProperty(ex._ReturnCode));
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtAnnotationConvertToolMessageBoxHelper.GetMessageData(ex, "MG_BSR_0006", CDtAnnotationConvertToolErrorCodeManager.GetProperty("061"));
            }
            catch (CIwAPIException ex)
            {
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                // These two PDF-library error codes get one message key; any other API error code
                // gets the general message key.
                if (ex.ErrorCode == IwErrorCode.DalviniaErrorNoFileOrDirectory
                    || ex.ErrorCode == IwErrorCode.DalviniaErrorIllegalPdfFile)
                {
                    result.ErrorMessageData = CDtAnnotationConvertToolMessageBoxHelper.GetMessageData(ex, "MG_BSR_0006", CDtAnnotationConvertToolErrorCodeManager.GetProperty(ex._ReturnCode));
                }
                else
                {
                    result.ErrorMessageData = CDtAnnotationConvertToolMessageBoxHelper.GetMessageData(ex, "MG_FLV_0019", CDtAnnotationConvertToolErrorCodeManager.GetProperty(ex._ReturnCode));
                }
            }
            catch (CDtPdfLockedException ex)
            {
                // The lock exception already carries a prepared result, which replaces the one
                // built so far.
                result = ex.PdfLockedResult;
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                // The message is chosen by the shared scenario helper, which receives the cabinet
                // along with the exception.
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, result, m_cabinet);
            }
            catch (WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // The WebException helper fills in the result; this clause does not set Result
                // itself.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, result);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtAnnotationConvertToolMessageBoxHelper.GetMessageData(ex, "MG_FLV_0019", CDtAnnotationConvertToolErrorCodeManager.GetProperty("071"));
            }
            finally
            {
                // mainFinally runs before e.Result is assigned, so a cancel status it writes into
                // result reaches the completion handler.
                mainFinally(result);

                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<DoWorkEventArgs>(e, "e");
                }
                // Whatever path the method took, the completion handler receives this
                // CDtResultData through i_e.Result.
                e.Result = result;
                CDtDefines.Logger.LogLocalFunctionEnd(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name), "Result = {0}", result.Result);

                CDtDefines.Logger.LogPerformanceEnd("PDF Operation");
            }
        }

        /// <summary>
        /// Runs once for each ReportProgress call in controlPdf, on the thread that started the
        /// worker. With five targets, TotalFileCount is 5 and ConvertFileCount climbs 1, 2, … 5,
        /// while the name of the file being processed is shown.
        /// </summary>
        private void progressChangedEventHandler(object sender, ProgressChangedEventArgs e)
        {
            if (e == null)
            {
                e = CDtBrowserUtility.ValidateArgument<ProgressChangedEventArgs>(e, "e");
            }
            m_viewModel.ConvertFileCount++;

            // The file name arrives as the user state; a null or empty name leaves the previous
            // name on screen.
            var fileName = e.UserState as string;
            if (!String.IsNullOrEmpty(fileName))
            {
                m_viewModel.ConvertFileName = fileName;
            }
        }

        #endregion

        #region Search

        /// <summary>
        /// Completion of the search pass. Failure shows the error; zero hits shows a notice;
        /// otherwise the user is asked to confirm the count. On Yes, the same worker is rewired and
        /// restarted for the work pass, and workerAyncFlag keeps completed() from running now,
        /// because the job is still going. Every other outcome (Cancel, No, a null result) ends the
        /// job here.
        /// </summary>
        private void controlPdfSearchCompletedEventHandler(object i_sender, RunWorkerCompletedEventArgs i_e)
        {
            bool workerAyncFlag = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name));
                if (i_e == null)
                {
                    i_e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(i_e, "i_e");
                }
                var resultData = i_e.Result as CDtResultData;
                if (resultData != null)
                {
                    // A failed search goes to commonCompletedEventHandler, and the finally clause
                    // still runs completed().
                    if (resultData.Result.Equals(DtResultType.Failure))
                    {
                        commonCompletedEventHandler(i_sender, i_e);
                        return;
                    }

                    if (resultData.Result.Equals(DtResultType.Success))
                    {
                        if (this.m_targetViewItemInfoList.Count == 0)
                        {
                            var convertMessage = CDtAnnotationConvertToolMessageBoxHelper.GetMessageData("MG_ACT_0003");
                            CDtAnnotationConvertToolMessageBoxHelper.ShowMessageBox(this.m_ownerWindowInfo.OwnerWindow, convertMessage);
                            return;
                        }
                        else
                        {
                            // The message receives the number of files found, for example 12, and
                            // its answer decides whether conversion starts.
                            var convertMessage = CDtAnnotationConvertToolMessageBoxHelper.GetMessageData("MG_ACT_0004", this.m_targetViewItemInfoList.Count);
                            CDtMessageBoxResultData messageData = CDtAnnotationConvertToolMessageBoxHelper.ShowMessageBox(this.m_ownerWindowInfo.OwnerWindow, convertMessage);
                            if (messageData.MessageResult.Equals(DtMessageResult.Yes))
                            {
                                CDtDefines.Logger.LogPerformanceStart("AnnotationConvertCommand");

                                // ProgressChanged is attached only for the work pass, so the
                                // search pass's ReportProgress calls made through GetSearchItem
                                // are not counted as converted files.
                                this.ProgressChanged += new ProgressChangedEventHandler(progressChangedEventHandler);

                                // The search handlers must be removed before the work handlers are
                                // added; otherwise the next RunWorkerAsync would run the search
                                // again and add duplicate targets. Removal with a new delegate
                                // works because delegates compare equal on the same target and
                                // method.
                                this.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(controlPdfSearchCompletedEventHandler);
                                this.RunWorkerCompleted += new RunWorkerCompletedEventHandler(controlPdfWorkCompletedEventHandler);
                                this.DoWork -= new DoWorkEventHandler(doControlPdfSearchEventHandler);
                                this.DoWork += new DoWorkEventHandler(doControlPdfWorkEventHandler);
                                this.RunWorkerAsync();

                                // The flag tells the finally clause the job continues on the
                                // worker, so the UI must stay disabled.
                                workerAyncFlag = true;
                            }
                        }
                    }
                }
            }
            finally
            {
                if (workerAyncFlag == false)
                {
                    completed();
                }
                CDtDefines.Logger.LogLocalFunctionEnd(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// Shows any information data carried by the result, then an error box when the result is
        /// Failure.
        /// </summary>
        private void commonCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            var result = e.Result as CDtResultData;
            CDtCabinetActionCommandUtility.ShowMessageInformationData(this.m_ownerWindowInfo.OwnerWindow, result);
            if (result.Result.Equals(DtResultType.Failure))
            {
                CDtAnnotationConvertToolMessageBoxHelper.ShowMessageBox(this.m_ownerWindowInfo.OwnerWindow, result.ErrorMessageData);
            }
        }

        /// <summary>
        /// Returns the UI to idle: progress hidden, counters reset, arrow cursor, command enabled.
        /// InvalidateRequerySuggested makes WPF query CanExecute again so bound buttons turn on at
        /// once instead of on the next input event.
        /// </summary>
        private void completed()
        {
            this.m_viewModel.ProgressVisibility = Visibility.Hidden;
            this.m_viewModel.ConvertFileCount = 0;
            this.m_viewModel.TotalFileCount = 1;
            this.m_viewModel.setExecuteState(Cursors.Arrow);
            this.m_viewModel.CanExecuteCommand = true;

            CommandManager.InvalidateRequerySuggested();
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Callback given to the converter for each password request of the current file, called on
        /// the worker thread. Dispatcher.Invoke blocks until the dialog closes. Worked count:
        /// requests 1, 2 and 3 show the dialog; request 4 returns Cancel with no dialog.
        /// </summary>
        private DtPasswordInputResult needPasswordExceptionHandler(ref string o_password)
        {
            DtPasswordInputResult inputPasswordResult = DtPasswordInputResult.Success;
            m_inputPasswordCount++;

            if (m_inputPasswordCount > 3) //4回目以降は、ダイアログを表示せずにキャンセル扱いとする。
            {
                inputPasswordResult = DtPasswordInputResult.Cancel;
            }
            else
            {
                var showInputPasswordDialogDelegate = new InputPasswordDialogDelegate(this.showInputPasswordDialog);
                // Invoke returns object; a cancelled dialog yields a null password, and the Cancel
                // state comes back through m_inputPasswordResult.
                o_password = this.m_ownerWindowInfo.OwnerWindow.Dispatcher.Invoke(showInputPasswordDialogDelegate, m_convertFileName, this.m_ownerWindowInfo) as string;
                inputPasswordResult = this.m_inputPasswordResult;
            }

            return inputPasswordResult;
        }

        /// <summary>
        /// Runs on the UI thread through the dispatcher. It resets m_inputPasswordResult to
        /// Success, shows the modal password dialog and returns the password on OK. On any other
        /// close it records Cancel and returns null.
        /// </summary>
        private string showInputPasswordDialog(string i_fileName, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo)
        {
            string password = null;
            this.m_inputPasswordResult = DtPasswordInputResult.Success;

            var dialog = new CDtInputPasswordDialog(this.m_ownerWindowInfo.OwnerWindow, this.m_convertFileName, DtInputPasswordDialogType.None);
            dialog.ShowDialog();

            // DialogResult is nullable; closing the window without setting it leaves null, which
            // is treated the same as Cancel.
            if (dialog.DialogResult.HasValue && dialog.DialogResult.Value)
            {
                password = dialog.Password;
            }
            else
            {
                this.m_inputPasswordResult = DtPasswordInputResult.Cancel;
            }

            return password;
        }

        /// <summary>
        /// Sets the progress total to the number of targets and makes the progress bar visible
        /// before the first file.
        /// </summary>
        private CDtResultData prepareControlPdf()
        {
            this.m_viewModel.ConvertFileCount = 0;
            this.m_viewModel.TotalFileCount = this.m_targetViewItemInfoList.Count;
            this.m_viewModel.ProgressVisibility = Visibility.Visible;

            // The annotation settings the browser reads (the author name) are reloaded before any file is processed.
            CDtAnnotationSystemSettingsManager.ReloadSettings(DtAnnotationSettingsLoadMode.Browser);
            return new CDtResultData();
        }

        /// <summary>
        /// First half of each item. It stops on cancellation, reports progress, then checks the
        /// file out when the cabinet manages check-in and the user does not already hold it. It
        /// finds the file to convert and converts it. It returns Proceed to let uploadPdf run, Skip
        /// to move to the next file after recording an error, or Break with Failure in
        /// io_resultData to end the run. A null item returns Skip.
        /// </summary>
        private DtResultLoopType controlPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            var loopResult = DtResultLoopType.Skip;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name));
                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                // Cancellation is checked before each file, so a cancel request takes effect
                // between files, not during a conversion.
                if (CancellationPending)
                {
                    io_resultData.Result = DtResultType.Cancel;
                    return DtResultLoopType.Break;
                }

                if (i_viewItemInfo != null)
                {
                    // The leaf name travels as the user state to progressChangedEventHandler.
                    ReportProgress(0, i_viewItemInfo.FileLeafName);

                    CDtResultData result = new CDtResultData();
                    // result holds only the outcome of a checkout made in this call; the undo
                    // decision after a failed export reads it.
                    result.Result = default(DtResultType);

                    //checkout
                    var fileItem = i_viewItemInfo as CDtFileItemWrapper;

                    // In check-in-managed cabinets, the editable properties and the current
                    // checkout state are captured before touching the file.
                    if (this.m_cabinet.CheckinManagement)
                    {
                        //FileItem用のProperty取得
                        m_itemProperties = getUpdateFileItemProperties(fileItem.Item);
                        m_isCheckOut = fileItem.FileItem.IsMyCheckoutFile;
                        if (!(m_isCheckOut))
                        {
                            // fileCheckOut does not throw; a failure comes back as a non-Success
                            // result with the exception in DetailData, which the lines below
                            // classify.
                            result = this.fileCheckOut(DtWorkerProcessType.FileCheckOut, fileItem);
                            if (result.Result != DtResultType.Success)
                            {
                                //変換エラーリストに登録
                                var convertResult = new DT_CONVERT_RESULT();
                                convertResult.Exception = result.DetailData as Exception;
                                convertResult.FilePath = fileItem.Location;

                                // A missing item is recorded as FileNotExist and the run moves on
                                // to the next file.
                                if (result.DetailData is CDtItemNotFoundException)
                                {
                                    convertResult.Result = DtConvertResultType.FileNotExist;
                                }
                                else
                                {
                                    // A WebException or a DMS-not-found error ends the whole run:
                                    // its messages are copied into io_resultData, Result becomes
                                    // Failure and Break is returned.
                                    if (result.DetailData is WebException || result.DetailData is CDtDMSNotFoundException)
                                    {
                                        io_resultData.ErrorMessage = result.ErrorMessage;
                                        io_resultData.ErrorMessageData = result.ErrorMessageData;
                                        io_resultData.Result = DtResultType.Failure;
                                        return DtResultLoopType.Break;
                                    }

                                    convertResult.Result = DtConvertResultType.CheckoutFailed;
                                }

                                io_resultData.Result = default(DtResultType);
                                // The stored record is built by addConvertError from the chosen
                                // result type; this file is skipped and the loop continues.
                                addConvertError(result.DetailData as Exception, convertResult.Result, fileItem.Location);
                                return DtResultLoopType.Skip;
                            }
                        }
                    }

                    //Export
                    if (this.m_cabinet.FileDirectReference)
                    {
                        // In direct-reference mode the cabinet's own file is converted in place at
                        // its referenced path, so its lock is checked first.
                        this.m_filePath = this.m_cabinet.GetDirectReferencePath(fileItem.FileItem);
                        CDtResultData lockCheckResult = CDtLockFileCommon.CheckLockFile(this.m_cabinet, this.m_filePath);
                        if (DtResultType.Failure.Equals(lockCheckResult.Result))
                        {
                            // チェックインロック取得.ロックしているユーザなどを変換の結果情報やエラー発生時に追加する.
                            CIwLockInfoData lockInfo = lockCheckResult.DetailData as CIwLockInfoData;
                            string userName = string.Empty;
                            string machineName = string.Empty;
                            if(lockInfo != null)
                            {
                                userName = CDtLockFileCommon.GetUserName(lockInfo);
                                machineName = CDtLockFileCommon.GetMachineName(lockInfo);
                            }
                            // The lock holder's user and machine names are recorded when known.
                            // Returning Proceed lets uploadPdf run, and in this mode its upload
                            // branch is not entered.
                            addConvertError(null, DtConvertResultType.FileLocked, fileItem.Location, userName, machineName);
                            io_resultData.Result = default(DtResultType);
                            return DtResultLoopType.Proceed;
                        }
                    }
                    else
                    {
                        // Otherwise a new local cache copy is created and converted, then uploaded
                        // later by uploadPdf.
                        this.m_filePath = this.m_cabinet.GetNewCacheFile(fileItem, false);
                    }

                    // pdfExport records its own errors and never throws, so any non-Success value
                    // just means this file is skipped.
                    var convertPDFResult = this.pdfExport(this.m_filePath, fileItem);
                    if (convertPDFResult != DtConvertPieceInfoResult.Success)
                    {
                        // A checkout is undone only when this call made it and it succeeded, so a
                        // file the user already had checked out keeps that checkout.
                        if (result.Result == DtResultType.Success)
                        {
                            this.doCheckoutCancel(fileItem);
                        }

                        io_resultData.Result = default(DtResultType);
                        loopResult = DtResultLoopType.Skip;

                        return loopResult;
                    }

                    // Success here means the file was converted and uploadPdf should run for it.
                    loopResult = DtResultLoopType.Proceed;
                    io_resultData.Result = DtResultType.Success;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name), "Result = {0}", io_resultData.Result);
            }

            return loopResult;
        }

        /// <summary>
        /// Second half of each item, and a no-op in direct-reference mode apart from its finally
        /// clause. In cache mode it uploads m_filePath over the item and decides whether to check
        /// it in. When the checkout was made by controlPdf and management applies, it calls
        /// checkInConfirm, then removes the cache copy. Check-in errors are recorded per file. A
        /// Failure in the shared result turns the return value into Break.
        /// </summary>
        private DtResultLoopType uploadPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            DtResultLoopType loopResult = DtResultLoopType.Proceed;
            var fileItem = i_viewItemInfo as CDtFileItemWrapper;
            CDtItem item = fileItem.FileItem;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name));
                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                bool isNoCheckin = false;
                if (!(this.m_cabinet.FileDirectReference))
                {
                    try
                    {
                        //ファイル照合からUpdate(上書き)する
                        this.m_cabinet.Upload(this.m_filePath, item, true, false, this.m_itemProperties, true, false);
                    }
                    catch (CDtDuplicatedAndRenamedException saveAsEx)
                    {
                        CDtDefines.Logger.LogErrorException(saveAsEx);
                        // The cabinet stored the file under a new location, so the renamed item
                        // becomes the subject of the check-in below.
                        item = new CDtItem(saveAsEx.RenamedItemLocation, DtItemType.FILE);
                    }

                    if (!(this.m_cabinet.RequireCheckout))
                    {
                        // When checkout is not required, the item is re-read to see whether this
                        // user now holds it; if not, or if m_displayPropertyException is set,
                        // check-in is skipped.
                        var checkedOutItem = this.m_cabinet.GetItem(null, null, item) as CDtFileItem;
                        if (!checkedOutItem.IsMyCheckoutFile || this.m_displayPropertyException)
                        {
                            isNoCheckin = true;
                        }
                    }

                    // Check-in happens only for files this run checked out, in check-in-managed
                    // cabinets, and when the test above did not rule it out.
                    if (!(this.m_isCheckOut) && this.m_cabinet.CheckinManagement && !isNoCheckin)
                    {
                        try
                        {
                            // checkInConfirm can return Skip when the user declines, or Break when
                            // the user cancels a dialog or cancellation is pending.
                            loopResult = this.checkInConfirm(this.m_cabinet, item, io_resultData);
                        }
                        catch (CDtItemNotFoundException ex)
                        {
                            // A check-in exception is recorded against the file and does not end
                            // the run.
                            addConvertError(ex, DtConvertResultType.FileNotExist, item.Location);
                        }
                        catch (CDtTextMaxLengthOverException ex)
                        {
                            addConvertError(ex, DtConvertResultType.ExportSucceeded_CheckinFailed, item.FileLeafName);
                        }
                        catch (Exception ex)
                        {
                            addConvertError(ex, DtConvertResultType.ExportSucceeded_CheckinFailed, item.Location);
                        }
                    }

                    if (!(this.m_cabinet.FileDirectReference))
                    {
                        // Reached after the upload and check-in attempts, including a failed
                        // check-in. If Upload throws something other than the rename exception,
                        // this step is bypassed, and the exception reaches the work handler, where
                        // mainFinally clears all target caches.
                        this.m_cabinet.RemoveFileCache(fileItem);
                    }
                }
            }
            finally
            {
                // Checked in the finally clause so that a Failure already in the shared result
                // also ends the loop when this method returns early or throws.
                if (io_resultData.Result.Equals(DtResultType.Failure))
                {
                    loopResult = DtResultLoopType.Break;
                }

                CDtDefines.Logger.LogLocalFunctionEnd(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name), "ImportFileName = {0}", this.m_filePath);
            }

            return loopResult;
        }

        /// <summary>
        /// Shows the optional confirm and comment dialogs (only when the cabinet requires
        /// checkout), then checks the file in as a major version. It returns Proceed after CheckIn,
        /// Skip when the user answers No, and Break on any other dialog answer or when cancellation
        /// is pending (which also sets Cancel). The settings file is reloaded before each decision,
        /// so edits to it between files take effect.
        /// </summary>
        private DtResultLoopType checkInConfirm(CDtCabinet i_cabinet, CDtItem i_fileItem, CDtResultData io_resultData)
        {
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
            }

            if (i_fileItem == null)
            {
                i_fileItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_fileItem, "i_fileItem");
            }

            if (io_resultData == null)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }

            // Break is the default, so every early return below that is not Skip ends the run.
            var loopResult = DtResultLoopType.Break;

            if (CancellationPending)
            {
                io_resultData.Result = DtResultType.Cancel;
                return loopResult;
            }

            if (i_cabinet.RequireCheckout)
            {
                if (!this.m_checkInDialogAllYesFlag)
                {
                    CDtUserSettings.LoadSystemSettingSettingFile();
                    // The confirm dialog appears only when IsCheckInDialog is false.
                    // AllYes sets m_checkInDialogAllYesFlag, which suppresses the dialog
                    // for the rest of the run.
                    if (CDtUserSettings.SystemSettingXmlDocument.IsCheckInDialog.Equals(false))
                    {
                        var showCheckInConfirmDialogDelegate = new CheckInConfirmDialogDelegate(CDtCabinetCommandUtility.CheckInConfirmDialog);
                        // The dialog is shown on the UI thread while the worker waits. For
                        // example, AllYes on file 1 sets the flag and files 2 to n get no confirm
                        // dialog.
                        var itemViewModelResult = this.m_ownerWindowInfo.OwnerWindow.Dispatcher.Invoke(showCheckInConfirmDialogDelegate, i_fileItem, true, this.m_ownerWindowInfo.OwnerWindow, false);

                        if (itemViewModelResult.Equals(DtBrowserDialogResult.Yes) || itemViewModelResult.Equals(DtBrowserDialogResult.AllYes))
                        {
                            if (itemViewModelResult.Equals(DtBrowserDialogResult.AllYes))
                            {
                                this.m_checkInDialogAllYesFlag = true;
                            }
                        }
                        else if (itemViewModelResult.Equals(DtBrowserDialogResult.No))
                        {
                            // No leaves this file uploaded but not checked in, and the run
                            // continues with the next file.
                            return DtResultLoopType.Skip;
                        }
                        else
                        {
                            return loopResult;
                        }
                    }
                }

                CDtUserSettings.LoadSystemSettingSettingFile();
                if (!this.m_fileCommentAllFlag)
                {
                    // Cabinets without history management never show the comment dialog; the
                    // current m_checkInComment is used as is.
                    if (!i_cabinet.HistoryManagement.Equals(DtHistoryManagementType.NONE))
                    {
                        if (CDtUserSettings.SystemSettingXmlDocument.IsCheckInCommentDialog.Equals(false))
                        {
                            var showCheckInDialogDelegate = new CheckInDialogDelegate(CDtCabinetCommandUtility.CheckInDialog);
                            // The dialog returns a list whose first entry is the button result and
                            // whose second is the entered comment.
                            var resultList = this.m_ownerWindowInfo.OwnerWindow.Dispatcher.Invoke(showCheckInDialogDelegate, i_fileItem, true, this.m_ownerWindowInfo.OwnerWindow, i_cabinet.CheckinCommentManagement, true, i_cabinet.RestrictData) as List<object>;

                            if ((resultList[0].Equals(DtBrowserDialogResult.AllApply))
                                || (resultList[0].Equals(DtBrowserDialogResult.OK)))
                            {
                                this.m_checkInComment = (resultList[1] as string);
                                if (resultList[0].Equals(DtBrowserDialogResult.AllApply))
                                {
                                    this.m_fileCommentAllFlag = true;
                                }
                            }
                            else
                            {
                                // Cancelling the comment dialog ends the run and leaves this file
                                // uploaded and still checked out.
                                return loopResult;
                            }
                        }
                    }
                }
            }

            try
            {
                // An exception from CheckIn propagates to uploadPdf, which records it as a
                // check-in failure.
                i_cabinet.CheckIn(i_fileItem, DtVersionType.MAJOR_UP, m_checkInComment);
                loopResult = DtResultLoopType.Proceed;
            }
            finally
            {
                // Runs even when CheckIn throws. Unless AllApply was chosen, the comment is
                // cleared when the settings have the comment dialog on, so the next file starts
                // with an empty comment.
                CDtUserSettings.LoadSystemSettingSettingFile();
                if (this.m_fileCommentAllFlag.Equals(false))
                {
                    if (CDtUserSettings.SystemSettingXmlDocument.IsCheckInCommentDialog.Equals(true))
                    {
                        m_checkInComment = string.Empty;
                    }
                }
            }

            return loopResult;
        }

        /// <summary>
        /// Cleanup on the worker thread after the work loop. Any non-Success result (Failure,
        /// Cancel or others) removes the cache copies of all targets, and a pending cancellation
        /// marks the result as cancelled for the completion handler.
        /// </summary>
        private void mainFinally(CDtResultData i_resultData)
        {
            if (i_resultData != null)
            {
                if (!i_resultData.Result.Equals(DtResultType.Success))
                {
                    if (this.m_cabinet != null)
                    {
                        foreach (IDtViewItemInfo item in this.m_targetViewItemInfoList)
                        {
                            var abstractItemWrapper = item as CDtAbstractItemWrapper;
                            this.m_cabinet.RemoveFileCache(abstractItemWrapper);
                        }
                    }
                }
            }

            if (CancellationPending)
            {
                CDtCabinetUtility.SetCommandCanceledResultData(i_resultData);
            }
        }

        /// <summary>
        /// Search pass. It checks the root item, connects it if needed, and gets the cabinet. It
        /// requires upload and attribute-search support and rejects IsThereforeLibrary cabinets. It
        /// then pages through the extension search and wraps every hit. Each failure or cancel
        /// returns with its status in result, and the finally clause always stores result in
        /// e.Result.
        /// </summary>
        private void doControlPdfSearchEventHandler(object sender, DoWorkEventArgs e)
        {
            var result = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name));

                // Without a root item there is no cabinet to search, so the pass fails with its
                // own message and code.
                if (this.m_rootItemInfo == null)
                {
                    CDtDefines.Logger.LogComment(15u, "It failed in the acquisition of CDtCabinet. FolderPath:{0} at {1}", m_viewModel.FolderPath, String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name));
                    result.Result = DtResultType.Failure;
                    result.ErrorType = DtResultErrorType.Error;
                    result.ErrorMessageData = CDtAnnotationConvertToolMessageBoxHelper.GetMessageData("MG_ACT_0007", CDtAnnotationConvertToolErrorCodeManager.GetProperty("131"));
                    return;
                }

                if (!m_rootItemInfo.IsConnected)
                {
                    // Connection failures keep the connect call's own result, message and detail.
                    CDtResultData connectResult = m_rootItemInfo.Connect(this.m_ownerWindowInfo, null);
                    if (!(connectResult.Result.Equals(DtResultType.Success)))
                    {
                        result.Result = connectResult.Result;
                        result.ErrorMessageData = connectResult.ErrorMessageData;
                        result.ErrorType = connectResult.ErrorType;
                        result.DetailData = connectResult.DetailData;
                        return;
                    }
                }

                // The cabinet reached from the folder path is kept in m_cabinet for the work pass.
                this.m_cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(this.m_viewModel.FolderPath, this.m_rootItemInfo, this.m_ownerWindowInfo, null, new CDtResultData());
                if (this.m_cabinet == null)
                {
                    CDtDefines.Logger.LogComment(15u, "It failed in the acquisition of CDtCabinet. {0} at {1}", this.m_viewModel.FolderPath, String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name));
                    result.Result = DtResultType.Failure;
                    result.ErrorType = DtResultErrorType.Error;
                    result.ErrorMessageData = CDtAnnotationConvertToolMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtAnnotationConvertToolErrorCodeManager.GetProperty("121"));
                    return;
                }

                // The work pass uploads converted files and the search uses attributes, so a
                // cabinet lacking either ability, or flagged IsThereforeLibrary, is refused before
                // searching.
                if ((this.m_cabinet.CanUpload == false) || (this.m_cabinet.CanAttributeSearch == false) || m_cabinet.IsThereforeLibrary)
                {
                    result.Result = DtResultType.Failure;
                    result.ErrorMessageData = CDtAnnotationConvertToolMessageBoxHelper.GetMessageData("MG_ACT_0006", CDtAnnotationConvertToolErrorCodeManager.GetProperty("111"));
                    return;
                }

                // Single throws InvalidOperationException when no basic property, or more than
                // one, has that name; the general Exception clause turns this into a Failure.
                var extensionPropety = this.m_cabinet.BasicProperties.Single(x => x.Item == "Selnevel.elroVo.FileExtension");

                var properties = new List<CDtItemProperty>();
                var operators = new List<DtSearchOperator>();
                // Lists are paired by index with m_searchValues. With the two values, properties
                // holds the extension property twice, operators holds Equals twice, and the values
                // are PDF and IWB.
                for (int i = 0; i < this.m_searchValues.Count; i++)
                {
                    properties.Add(extensionPropety);
                    operators.Add(DtSearchOperator.Equals);
                }

                // The default DateTime value is passed as the update-date argument.
                var updateDay = new DateTime();

                // An empty token requests the first page; each later page uses the key returned by
                // the previous one.
                var ndxToken = string.Empty;
                IDtSearchCondition condition = CDtSearchConditionFactory.CreateSearchCondition(this.m_cabinet, string.Empty, string.Empty, string.Empty, string.Empty, false, string.Empty, true, false, properties, operators, this.m_searchValues, updateDay);

                //検索が終了するまでループする
                while (true)
                {
                    // Cancellation is checked before each page request.
                    if (CancellationPending)
                    {
                        result.Result = DtResultType.Cancel;
                        return;
                    }

                    //検索して全件のアイテムリストを取得
                    var itemResult = CDtSearchGetItemListCommon.GetSearchItem(this, ndxToken, this.m_cabinet, condition, this.m_focusedFolderItem, this.m_cabinet.FileDirectReference, this.m_cabinet.ItemListMaxCount, true, result, ref m_cancelButtonClicked);
                    // A null result or result list ends the pass with result as GetSearchItem left
                    // it.
                    if (itemResult == null || itemResult.SearchResult == null)
                    {
                        return;
                    }

                    // GetSearchItem writes its status into result; any non-Success status stops
                    // paging.
                    if (!result.Result.Equals(DtResultType.Success))
                    {
                        return;
                    }

                    //アイテムラッパーを作成
                    foreach (CDtItem item in itemResult.SearchResult)
                    {
                        // Each hit is wrapped as a file item and appended, so items from all pages
                        // add up in one list.
                        var fileItemWrapper = CDtFileItemWrapper.CreateInstance(item as CDtFileItem);
                        m_targetViewItemInfoList.Add(fileItemWrapper);
                    }

                    //Item検索の次ページを取得
                    if (string.IsNullOrEmpty(itemResult.PgKey))
                    {
                        // An empty page key marks the last page. For example, pages fetched with
                        // "", then key1, then key2 stop when the third page returns an empty key.
                        break;
                    }

                    // The next request continues from this page key.
                    ndxToken = itemResult.PgKey;
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Running out of memory also sets the cancel flag shared with GetSearchItem before
                // the out-of-memory message is set.
                m_cancelButtonClicked = true;
                CDtMessageDataCommon.SetOutOfMemoryMessage(result);
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtAnnotationConvertToolMessageBoxHelper.GetMessageData(ex, "MG_FLV_0019", CDtAnnotationConvertToolErrorCodeManager.GetProperty("081"));
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtAnnotationConvertToolMessageBoxHelper.GetMessageData(ex, "MG_FLV_0019", CDtAnnotationConvertToolErrorCodeManager.GetProperty("091"));
            }
            catch (WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, result);
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, result, this.m_cabinet);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtAnnotationConvertToolMessageBoxHelper.GetMessageData(ex, "MG_FLV_0019", CDtAnnotationConvertToolErrorCodeManager.GetProperty("101"));
            }
            finally
            {
                // Assigned in finally so the completion handler gets a result on every path,
                // including the early returns.
                e.Result = result;

                CDtDefines.Logger.LogLocalFunctionEnd(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name), "Result = {0}", result.Result);
            }
        }

        #endregion

        /// <summary>
        /// Converts one file. It resets the password attempt counter and the current file name,
        /// then calls the converter with the author name from the annotation settings, the view
        /// model's continue and password options, and the password callback. Each non-Success
        /// outcome is recorded in m_convertErrorList. Every exception becomes Failed, so the caller
        /// only needs to test for Success.
        /// </summary>
        private DtConvertPieceInfoResult pdfExport(String i_filePath, CDtFileItemWrapper i_itemWrapper)
        {
            DtConvertPieceInfoResult convertResult = DtConvertPieceInfoResult.Success;
            try
            {
                // Both values must be set before the converter runs, because the password callback
                // reads them.
                this.m_inputPasswordCount = 0;
                this.m_convertFileName = i_itemWrapper.FileLeafName;
                convertResult = CDtFileMaker.ConvertPieceInfoToPDFAnnotation(
                    i_filePath, CDtAnnotationSystemSettingsManager.GetAnnotationAuthorName(), this.m_viewModel.IsConvertContinue, this.m_viewModel.IsNeedPassword, this.needPasswordExceptionHandler);

                if (convertResult.Equals(DtConvertPieceInfoResult.Success))
                {
                    // Only here is the success count increased.
                    this.m_successCount++;
                }
                else if (convertResult.Equals(DtConvertPieceInfoResult.AddAnnotationFailed))
                {
                    addConvertError(null, DtConvertResultType.AddAnnotationFailed, i_itemWrapper.Location);
                }
                else if (convertResult.Equals(DtConvertPieceInfoResult.Failed))
                {
                    addConvertError(null, DtConvertResultType.IsPieceinfoFailed, i_itemWrapper.Location);
                }
                else if (convertResult.Equals(DtConvertPieceInfoResult.IllegalData))
                {
                    addConvertError(null, DtConvertResultType.PieceinfoDataInvalid, i_itemWrapper.Location);
                }
                else if (convertResult.Equals(DtConvertPieceInfoResult.Cancel))
                {
                    // A cancelled conversion, for example after the fourth password request, is
                    // recorded as ExceptionForConvert.
                    addConvertError(null, DtConvertResultType.ExceptionForConvert, i_itemWrapper.Location);
                }
            }
            catch (FileNotFoundException ex)
            {
                // Every exception is recorded and turned into Failed, so a file's conversion
                // failure never aborts the run.
                addConvertError(ex, DtConvertResultType.FileNotExist, i_itemWrapper.Location);
                convertResult = DtConvertPieceInfoResult.Failed;
            }
            catch (CDtNeedPasswordException ex)
            {
                // Missing and wrong passwords get the same result type in the error list.
                addConvertError(ex, DtConvertResultType.Unsupported_PasswordError, i_itemWrapper.Location);
                convertResult = DtConvertPieceInfoResult.Failed;
            }
            catch (CDtWrongPasswordException ex)
            {
                addConvertError(ex, DtConvertResultType.Unsupported_PasswordError, i_itemWrapper.Location);
                convertResult = DtConvertPieceInfoResult.Failed;
            }
            catch (CDtFileLockedException ex)
            {
                addConvertError(ex, DtConvertResultType.Unsupported_FileLocked, i_itemWrapper.Location);
                convertResult = DtConvertPieceInfoResult.Failed;
            }
            catch (Exception ex)
            {
                addConvertError(ex, DtConvertResultType.UnexpectedError, i_itemWrapper.Location);
                convertResult = DtConvertPieceInfoResult.Failed;
            }

            return convertResult;
        }


        #region static Fanction

        /// <summary>
        /// Returns, in their original order, the extended properties marked IsSystemEditable; the
        /// list is empty when none are.
        /// </summary>
        private static IList<CDtItemProperty> getUpdateFileItemProperties(CDtItem i_sourceItem)
        {
            CDtDefines.Logger.LogLocalFunctionStart(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name));
            IList<CDtItemProperty> itemProperties = new List<CDtItemProperty>();

            foreach (CDtItemProperty property in i_sourceItem.ExtendProperties)
            {
                if (property.IsSystemEditable)
                {
                    itemProperties.Add(property);
                }
            }

            return itemProperties;
        }

        #endregion

        /// <summary>
        /// checkoutキャンセルを行う
        /// </summary>
        private CDtResultData doCheckoutCancel(CDtFileItemWrapper i_fileItemWrapper)
        {
            // Undo runs through fileCheckOut, so its errors come back in the result and are not
            // thrown to controlPdf.
            return fileCheckOut(DtWorkerProcessType.FileCheckOutCancel, i_fileItemWrapper);
        }

        /// <summary>
        /// Dispatches to checkout or undo-checkout and turns exceptions into a result. A null
        /// cabinet gives Failure with no detail. A WebException is stored in DetailData and its
        /// message set by the shared helper. Any other exception gives Failure with the exception
        /// in DetailData, which controlPdf reads to classify the error. Other process types return
        /// an untouched new result.
        /// </summary>
        private CDtResultData fileCheckOut(DtWorkerProcessType i_WorkerProcessType, CDtFileItemWrapper i_fileItemWrapper)
        {
            CDtResultData result = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name));
                if (m_cabinet == null)
                {
                    result = new CDtResultData();
                    result.Result = DtResultType.Failure;
                    return result;
                }

                if (DtWorkerProcessType.FileCheckOut.Equals(i_WorkerProcessType))
                {
                    result = this.executeCheckOut(i_fileItemWrapper);
                }
                else if (DtWorkerProcessType.FileCheckOutCancel.Equals(i_WorkerProcessType))
                {
                    result = this.executeCheckOutCancel(i_fileItemWrapper);
                }
            }
            catch (WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.DetailData = ex;
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, result);
                return result;
            }
            catch (Exception ex)
            {
                result.Result = DtResultType.Failure;
                result.DetailData = ex;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name), "Result = {0}", result.Result);
            }

            return result;
        }

        /// <summary>
        /// Checks the file out; exceptions are not caught here and reach fileCheckOut.
        /// </summary>
        private CDtResultData executeCheckOut(CDtFileItemWrapper i_fileItemWrapper)
        {
            CDtResultData result = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name));
                // The checked-out location is logged afterwards, with an empty string when the
                // wrapper has no file item.
                m_cabinet.CheckOut(i_fileItemWrapper.FileItem);
                CDtDefines.Logger.LogComment(15u, "FileCheckOut:{0} at {1}", i_fileItemWrapper.FileItem != null ? i_fileItemWrapper.FileItem.Location : String.Empty, String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name));
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name), "Result = {0}", result.Result);
            }
        }

        /// <summary>
        /// Undoes the checkout, re-reads the item, and if an automatic check-in binding exists for
        /// its location, removes it. When that removal succeeds and the file is a PDF, the cache
        /// copy is also deleted. The returned result is a fresh one unless the binding removal
        /// replaced it.
        /// </summary>
        private CDtResultData executeCheckOutCancel(CDtFileItemWrapper i_fileItemWrapper)
        {
            CDtResultData result = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name));
                m_cabinet.UndoCheckOut(i_fileItemWrapper.FileItem);
                // The item is re-read after the undo so the binding check uses its current
                // location.
                var checkedOutItem = m_cabinet.GetItem(m_cabinet.ExtensionProperties, new CDtThumbnailsRequest(), i_fileItemWrapper.FileItem) as CDtFileItem;
                if (CDtAutoCheckInUtility.ExistFileItemBind(checkedOutItem.Location))
                {
                    result = CDtAutoCheckInUtility.RemoveFileItemBind(checkedOutItem.Location, null, DtProcessType.UndoCheckOut);

                    if (i_fileItemWrapper != null)
                    {
                        if (result.Result.Equals(DtResultType.Success) && CDtBrowserCheckUtility.IsPdf(checkedOutItem.Location))
                        {
                            m_cabinet.RemoveFileCache(i_fileItemWrapper);
                        }
                    }
                }
                CDtDefines.Logger.LogComment(15u, "FileCheckOutCancel:{0} at {1}", i_fileItemWrapper.FileItem.Location, String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name), "Result = {0}", result.Result);
            }

            return result;
        }

        /// <summary>
        /// Overload for errors that carry no lock holder; the lock user and machine are stored as
        /// empty strings.
        /// </summary>
        private void addConvertError(Exception i_ex, DtConvertResultType i_convertResultType, String i_filePath)
        {
            addConvertError(i_ex, i_convertResultType, i_filePath, string.Empty, string.Empty);
        }
        /// <summary>
        /// Appends one record with the exception (which may be null), result type, path and lock
        /// holder details; duplicate entries for the same path are kept.
        /// </summary>
        private void addConvertError(Exception i_ex, DtConvertResultType i_convertResultType, String i_filePath, string i_lockUserName, string i_lockMachineName)
        {
            var convertError = new DT_CONVERT_RESULT();
            convertError.Exception = i_ex;
            convertError.Result = i_convertResultType;
            convertError.FilePath = i_filePath;
            convertError.LockUserName = i_lockUserName;
            convertError.LockMachineName = i_lockMachineName;
            m_convertErrorList.Add(convertError);
        }
    }
}
