/*
 * Imports one local file into a document cabinet on a background thread while a copy-progress
 * dialog is shown. The caller puts a positional argument list in RunWorkerArgument. The DoWork
 * handler connects the root item, resolves the cabinet for the destination path into the inherited
 * Cabinet property, and then uploads. A library cabinet gets a temporary copy sent through a
 * category importer; any other cabinet gets a direct upload loop that deals with name clashes,
 * overwrite, check-out and check-in. Each outcome becomes a CDtImportResultData stored as the
 * worker result, and the completion handler closes the dialog and, on Success, refreshes and
 * activates the browser window. Dialogs needed during the run are shown synchronously through the
 * dispatcher taken from the argument list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Threading;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;
namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// The class is used as a BackgroundWorker. It raises DoWork, ProgressChanged and
    /// RunWorkerCompleted and calls ReportProgress, CancelAsync and CancellationPending on itself,
    /// and the per-run state below is kept in instance fields between these handlers.
    /// </summary>
    [CLSCompliant(false)]
    public class CDtCommonDialogFileImportBusinessWorker : CDtCabinetBusinessWorkerBase, IDtBrowserBackgroundWorker
    {
        /// <summary>
        /// Root under which each run creates its own unique scratch folder, built as the
        /// application temporary path plus the document-writer folder name, joined with the
        /// platform separator.
        /// </summary>
        public readonly static string TempWriterFolder = CDtBrowserApplicationPathManager.TemporaryPath + Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.DOCUMENT_WRITER_TEMP_FOLDERNAME;
        /// <summary>
        /// Created in the constructor and shown modally from DoWork through the UI dispatcher.
        /// Progress reports set its file name, its Cancel button requests cancellation, and the
        /// completion handler closes it.
        /// </summary>
        private CDtCopyDialog m_progressDialog;
        /// <summary>
        /// Check-in comment carried between confirmFileCheckIn, which fills it from the comment
        /// dialog, and doCheckIn, which passes it to CheckIn. It is cleared after a check-in only
        /// when the cabinet cannot show the comment dialog.
        /// </summary>
        private string m_checkInComment = string.Empty;

        /// <summary>
        /// Set by getFileCache only on the library-cabinet path. When it is non-null, the DoWork
        /// finally block deletes the folder, so the temporary copy is removed whether the run
        /// succeeded, failed or was cancelled.
        /// </summary>
        private string m_tempWriterFolder;

        /// <summary>
        /// Must hold a Collection&lt;object&gt; before the worker starts. Slots 0 to 2 are
        /// addressed through CDtBrowserBackgroundWorkerParaType (owner window info, dispatcher,
        /// root item info). Slots 3 to 6 hold the source file path, the destination path, a
        /// nullable overwrite flag and an optional category property list.
        /// </summary>
        public object RunWorkerArgument { get; set; }

        public BackgroundWorker BrowserBackgroundWorker
        {
            get
            {
                // The cast compiles only because the base class chain is itself a
                // BackgroundWorker, so the property hands back this same object.
                return (BackgroundWorker)this;
            }
        }

        /// <summary>
        /// Builds the progress dialog and wires the three worker events. The instance must be built
        /// on a thread that may create WPF windows, since the dialog is made here and not in
        /// DoWork.
        /// </summary>
        public CDtCommonDialogFileImportBusinessWorker()
        {
            string methodName = GetType().Name + "." + CIwLogger.GetMethodName(".ctor");

            try
            {
                CDtDefines.Logger.LogFunctionStart(methodName);

                CDtBrowserLocalizeData localizeData = CDtBrowserLocalizeData.Instance;

                // Positional dialog parameters: slot 2 routes the dialog's Cancel button to this
                // worker, slot 3 passes the worker itself, and slot 4 is a localized text. Slots 0
                // and 1 are left null.
                object[] param = new object[5];
                param[0] = null;
                param[1] = null;
                param[2] = new RoutedEventHandler(this.ProgressDialogCancelButtonClickEventHandler);
                param[3] = this;
                param[4] = localizeData.GetProperty("GL_FLV_0019_0004");

                // The owner window here is whatever OwnerWindowInfo holds at construction time.
                // DoWork later replaces OwnerWindowInfo with a copy built from the run argument.
                CDtDialogData dialogData = new CDtDialogData(OwnerWindowInfo.OwnerWindow, localizeData.GetProperty("GL_FLV_0019_0005"), null, param);

                // The as-cast leaves m_progressDialog null if the helper returns something else.
                // Every later use of the dialog is guarded by a null check, except the Cancel
                // button handler, which only the dialog itself can invoke.
                m_progressDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), dialogData) as CDtCopyDialog;

                // Handlers are attached once per instance, so running the same instance twice
                // reuses them but also reuses the dialog that the first run closed.
                ProgressChanged += new ProgressChangedEventHandler(this.fileImportBusinessWorkerRunWorkerProgressChangedEventHandler);
                DoWork += new DoWorkEventHandler(doFileImportBusinessWorker);
                RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.fileImportBusinessWorkerRunWorkerCompletedEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// DoWork handler. Every path, including the early returns and caught exceptions, reaches
        /// the finally block, which applies cancellation, deletes the temporary folder and
        /// publishes resultData as e.Result. The completion handler therefore always receives a
        /// CDtImportResultData.
        /// </summary>
        private void doFileImportBusinessWorker(object sender, DoWorkEventArgs e)
        {
            CDtDefines.Logger.LogPerformanceStart("Import File");

            // Starts as a fresh result. Per the existing comment near connectRootNode, it is
            // treated as Success until a step overwrites it.
            CDtImportResultData resultData = new CDtImportResultData();
            IDtRootItemInfo rootItemInfo = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("doFileImportBusinessWorker"));

                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<DoWorkEventArgs>(e, "e");
                }

                // A missing or wrongly typed argument gives null here and leads to the Failure
                // return below, without touching the dialog.
                Collection<object> list = RunWorkerArgument as Collection<object>;

                if (list == null)
                {
                    // A missing argument list is reported as Failure without a message.
                    resultData.Result = DtImportResultType.Failure;

                    return;
                }

                // Only the enum-named slots are read through the parameter-type indices; the
                // remaining slots are read by fixed position, so the caller must fill the list in
                // exactly this order.
                CDtBrowserDialogOwnerWindowInfo browserDialogOwnerWindowInfo = list[(int)CDtBrowserBackgroundWorkerParaType.OwnerWindowInfo] as CDtBrowserDialogOwnerWindowInfo;

                // The owner info is copied into a new instance before any change, so setting a
                // fallback owner below does not alter the caller's object.
                OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(browserDialogOwnerWindowInfo);

                // With no owner window, the progress dialog becomes the owner, and check-in
                // dialogs opened later during this run are parented to it.
                if (OwnerWindowInfo.OwnerWindow == null)
                {
                    OwnerWindowInfo.OwnerWindow = (Window)m_progressDialog;
                }

                Dispatcher dispatcher = list[(int)CDtBrowserBackgroundWorkerParaType.Dispatcher] as Dispatcher;
                rootItemInfo = list[(int)CDtBrowserBackgroundWorkerParaType.SourceClass] as IDtRootItemInfo;
                string srcFilePath = list[3] as string;
                string destFilePath = list[4] as string;
                // The as-cast to bool? gives null for a missing or non-boolean value, which
                // importSingleFile treats the same as false: do not overwrite, rename instead.
                bool? canFileOverwrite = list[5] as bool?;
                // A null list means an interactive category import; a non-null list selects the
                // hidden-dialog upload mode in importSingleFile.
                IList<CDtItemProperty> categoryUploadPropertyList = list[6] as IList<CDtItemProperty>;

                if (m_progressDialog != null)
                {
                    // BeginInvoke returns at once, so the worker thread keeps running while the UI
                    // thread enters the modal ShowDialog. The dispatcher.Invoke calls for check-in
                    // dialogs still get processed because ShowDialog pumps the dispatcher.
                    dispatcher.BeginInvoke(DispatcherPriority.Send, new ShowBrowserDialogDelegate(this.showCopyDialog));
                }

                // Cancellation is polled between steps only. A pending cancel still gives the
                // Cancel result, because the finally block overrides whatever resultData holds.
                if (CancellationPending)
                {
                    return;
                }

                // Without a root item there is nothing to connect to, and the result is
                // WarningOrError with a message instead of an exception.
                if (rootItemInfo == null)
                {
                    resultData.Result = DtImportResultType.WarningOrError;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0188", CDtBrowserErrorCodeManager.Instance.GetProperty("091"));
                }
                else
                {
                    // destFilePath is the destination path in the store. It is used both to find
                    // the cabinet and, later, to name the uploaded item.
                    resultData = connectRootNode(rootItemInfo, destFilePath, dispatcher);

                    // connectRootNode returns a freshly created result when nothing went wrong.
                    // Going on therefore depends on a new CDtImportResultData reporting Success.
                    if (!DtImportResultType.Success.Equals(resultData.Result))
                    {
                        return;
                    }

                    // connectRootNode may itself return early on cancellation with a
                    // Success-valued result, so this second check is what stops the run in that
                    // case.
                    if (CancellationPending)
                    {
                        return;
                    }

                    // importFile builds and returns a new result, replacing the one from
                    // connectRootNode. importFile catches its own exceptions, so the catches below
                    // mainly cover the argument handling and connectRootNode.
                    resultData = importFile(srcFilePath, destFilePath, canFileOverwrite, categoryUploadPropertyList, dispatcher);
                }
            }
            catch (CIwException e1)
            {
                // A product exception is turned into a scenario message, using the root item for
                // context when it was already read from the arguments. The result is then forced
                // to Failure, whatever ConvertResultData set.
                CDtDefines.Logger.LogErrorException(e1);

                CDtResultData errorResultData = new CDtResultData();
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(e1, errorResultData, rootItemInfo);
                resultData.ConvertResultData(errorResultData);

                resultData.Result = DtImportResultType.Failure;
            }
            catch (WebException webException)
            {
                CDtDefines.Logger.LogErrorException(webException);

                CDtResultData errorResultData = new CDtResultData();
                // Network errors from connecting or resolving the cabinet get their message from
                // the web-exception helper and are then forced to Failure.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(webException, errorResultData);
                resultData.ConvertResultData(errorResultData);

                resultData.Result = DtImportResultType.Failure;
            }
            catch (OutOfMemoryException e4)
            {
                CDtDefines.Logger.LogErrorException(e4);

                CDtResultData errorResultData = new CDtResultData();
                CDtMessageDataCommon.SetOutOfMemoryMessage(errorResultData, null, null, 1);
                resultData.ConvertResultData(errorResultData);

                // Running out of memory is reported as WarningOrError, not Failure, both here and in
                // importFile.
                resultData.Result = DtImportResultType.WarningOrError;
            }
            catch (Exception e2)
            {
                CDtDefines.Logger.LogErrorException(e2);

                // Any other exception is reported as WarningOrError with the general import
                // message and error code 001.
                resultData.Result = DtImportResultType.WarningOrError;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e2, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }
            finally
            {
                // This runs after every outcome, so a cancel request made at any point, even
                // during a successful upload, makes the reported result Cancel. e.Cancel is never
                // set, so the completion handler sees Cancelled as false and reads Result
                // normally.
                if (CancellationPending)
                {
                    resultData.Result = DtImportResultType.Cancel;
                }

                // Only the library-cabinet branch creates this folder; for other cabinets the
                // field stays null and nothing is deleted.
                if (m_tempWriterFolder != null)
                {
                    CDtBrowserUtility.DeleteTempFolder(m_tempWriterFolder);
                }

                // Assigned last, so the completion handler sees the result as it stands after the
                // cancellation override.
                e.Result = resultData;

                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("doFileImportBusinessWorker"), "Result = {0}", new object[1] { resultData.Result });
                CDtDefines.Logger.LogPerformanceEnd("Import File");
            }
        }

        /// <summary>
        /// Wired to the progress dialog's Cancel button in the constructor. It only requests
        /// cancellation; the worker stops at its next CancellationPending check.
        /// </summary>
        protected void ProgressDialogCancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            CancelAsync();
            // Disabling the button keeps the user from requesting cancellation twice while the
            // worker is still finishing its current step.
            m_progressDialog.CancelButton.IsEnabled = false;
        }

        /// <summary>
        /// RunWorkerCompleted handler. It closes the dialog first, then acts only on a Success
        /// result; failures and cancellation are not shown to the user from this handler.
        /// </summary>
        private void fileImportBusinessWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("fileImportBusinessWorkerRunWorkerCompletedEventHandler"));

                if (m_progressDialog != null)
                {
                    m_progressDialog.Close();
                }

                // DoWork always stores a CDtImportResultData, so the null check only matters if
                // DoWork ended without reaching its finally block.
                CDtImportResultData resultData = e.Result as CDtImportResultData;

                if ((resultData != null) && (resultData.Result == DtImportResultType.Success))
                {
                    try
                    {
                        // Refreshing the browser is best effort: any exception from the remote
                        // object is logged and swallowed, so a failed refresh never changes the
                        // outcome of the import.
                        IDtBrowserRemotoObjectInterface remoteObject = CDtBrowserUtility.GetBrowserRemotoObject();

                        // The list refresh and window activation happen only when the browser main
                        // window reports itself visible.
                        if ((remoteObject != null) && (remoteObject.GetApplicationStatus() == DtApplicationStatus.Visible))
                        {
                            // DetailData holds the uploaded item's location, set at the end of
                            // importSingleFile. It stays empty when the upload path returned
                            // early, so no list refresh is requested then.
                            string detailDataToString = resultData.DetailData as string;

                            if (!String.IsNullOrEmpty(detailDataToString))
                            {
                                CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "AutoUpdateFileListView:[{0}]", detailDataToString);

                                // The file list for the uploaded location is refreshed
                                // asynchronously before the main window is brought forward.
                                remoteObject.AutoUpdateFileListView(detailDataToString, DtAutoUpdateType.Async);
                            }

                            CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "MainWindowActivate");

                            remoteObject.MainWindowActivate();
                        }
                    }
                    catch (Exception e1)
                    {
                        CDtDefines.Logger.LogErrorException(e1);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("fileImportBusinessWorkerRunWorkerCompletedEventHandler"));
                CDtDefines.Logger.LogPerformance("Completed");
            }
        }

        /// <summary>
        /// Makes sure the root item is connected, then resolves and stores the target cabinet in
        /// Cabinet, which importFile and its helpers read afterwards. The returned result stays at
        /// its fresh Success value unless connecting fails, no cabinet is found, or the cabinet
        /// refuses uploads.
        /// </summary>
        private CDtImportResultData connectRootNode(IDtRootItemInfo ioRootItemInfo, string i_selectedPath, Dispatcher i_dispatcher)
        {
            CDtImportResultData resultData = new CDtImportResultData();

            // An already connected root item skips the connection step, including any dialogs it
            // may open through the dispatcher.
            if (!ioRootItemInfo.IsConnected)
            {
                // Connecting goes through the dispatcher and owner window, so any UI it needs runs
                // on the UI thread while this worker waits.
                CDtResultData commonResult = CDtCabinetUtility.ConnectRootItemInfoForCommonDialogBW(i_dispatcher, OwnerWindowInfo, ioRootItemInfo);

                if (!DtResultType.Success.Equals(commonResult.Result))
                {
                    resultData.ConvertResultData(commonResult);
                    resultData.Result = DtImportResultType.Failure;

                    return resultData;
                }
            }

            // Returns the fresh Success-valued result; DoWork detects the cancellation itself and
            // the finally block reports Cancel.
            if (CancellationPending)
            {
                return resultData;
            }

            // The cabinet is derived from the destination path. The result data passed in is a
            // throwaway, so errors reported there are ignored and only a null return is treated as
            // failure.
            Cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(i_selectedPath, ioRootItemInfo, OwnerWindowInfo, LogicViewModel, new CDtResultData());

            if (Cabinet == null)
            {
                CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "It failed in the acquisition of CDtCabinet. {0} at {1}", i_selectedPath, GetType().Name + "." + CIwLogger.GetMethodName("connectRootNode"));

                resultData.Result = DtImportResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("071"));
            }
            else if (Cabinet.CanUpload == false)
            {
                // A cabinet without upload capability yields Failure with no message data, so
                // nothing explains the refusal beyond this log line.
                CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "This cabinet has not upload capabirity. {0}", GetType().Name + "." + CIwLogger.GetMethodName("connectRootNode"));

                resultData.Result = DtImportResultType.Failure;
                resultData.ErrorMessageData = null;
            }

            return resultData;
        }

        /// <summary>
        /// Wraps importSingleFile and maps what escapes it to a result. Catch order matters:
        /// PathTooLongException must come before IOException and the specific product exceptions
        /// before CIwException and Exception, or the general handlers would take them first.
        /// </summary>
        private CDtImportResultData importFile(string i_saveFilePath, string i_selectedPath, bool? i_canFileOverwrite, IList<CDtItemProperty> i_catetoryUploadPropertyList, Dispatcher i_dispatcher)
        {
            CDtImportResultData result = new CDtImportResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("importFile"));

                // A cancel here returns the fresh result; DoWork's finally then turns it into
                // Cancel.
                if (CancellationPending)
                {
                    return result;
                }

                // With either path empty nothing is uploaded, and the fresh result is returned
                // with no DetailData, so the completion handler skips the list refresh.
                if ((!String.IsNullOrEmpty(i_saveFilePath)) && (!String.IsNullOrEmpty(i_selectedPath)))
                {
                    // importSingleFile writes its outcome into the shared result object and
                    // returns nothing; exceptions it does not catch itself land in the handlers
                    // below.
                    importSingleFile(i_saveFilePath, i_selectedPath, i_canFileOverwrite, i_catetoryUploadPropertyList, i_dispatcher, result);
                }
            }
            catch (PathTooLongException e)
            {
                // Path-too-long is an IOException subtype, so it is handled here before the
                // broader IOException clause.
                CDtDefines.Logger.LogErrorException(e);

                result.Result = DtImportResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0093", CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
            }
            catch (IOException ioex)
            {
                CDtDefines.Logger.LogErrorException(ioex);

                result.Result = DtImportResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ioex, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("081"));
            }
            catch (CDtInvalidItemNameException invaliExceptoion)
            {
                CDtDefines.Logger.LogErrorException(invaliExceptoion);

                result.Result = DtImportResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = invaliExceptoion.DisplayMessageData;
            }
            catch (CDtTextMaxLengthOverException versionCommentMaxLengthOverException)
            {
                CDtDefines.Logger.LogErrorException(versionCommentMaxLengthOverException);

                result.Result = DtImportResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                CDtMessageData messageData;
                // Two messages share this exception type: a positive VersionCommentMaxLength means
                // the check-in comment was too long; otherwise the folder and file name limits are
                // reported.
                if (versionCommentMaxLengthOverException.VersionCommentMaxLength > 0)
                {
                    messageData = CDtMessageDataCommon.CreateBrowserMessageData(versionCommentMaxLengthOverException, "MG_FLV_0094",
                    versionCommentMaxLengthOverException.VersionCommentMaxLength,
                    CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(versionCommentMaxLengthOverException.HexadecimalErrorCode));
                }
                else
                {
                    messageData = CDtMessageDataCommon.CreateBrowserMessageData(versionCommentMaxLengthOverException, "MG_FLV_0049",
                    versionCommentMaxLengthOverException.FolderNameMaxLength,
                    versionCommentMaxLengthOverException.FileNameMaxLength,
                    CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(versionCommentMaxLengthOverException.HexadecimalErrorCode));
                }
                result.ErrorMessageData = messageData;
            }
            catch (CDtAddressMaxLengthOverException addressMaxLengthOverException)
            {
                CDtDefines.Logger.LogErrorException(addressMaxLengthOverException);

                result.Result = DtImportResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(addressMaxLengthOverException, "MG_FLV_0046",
                                                addressMaxLengthOverException.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(addressMaxLengthOverException.HexadecimalErrorCode));
            }
            catch (UnauthorizedAccessException unauthorizedException)
            {
                CDtDefines.Logger.LogErrorException(unauthorizedException);

                result.Result = DtImportResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(unauthorizedException, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("002"));
            }
            catch (CDtDBLockedException dblockedException)
            {
                CDtDefines.Logger.LogErrorException(dblockedException);

                result.Result = DtImportResultType.Failure;
                // Lock, depth and access failures take their error code from the exception's
                // return code instead of a fixed code.
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(dblockedException, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(dblockedException._ReturnCode));
            }
            catch (CDtDirectoryTooDeepException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                result.Result = DtImportResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0221",
                                                ex.MaxDepth, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtPdfLockedException pdfLockedException)
            {
                // A locked-PDF exception carries its own ready-made result, which is copied in
                // without logging and then forced to Failure.
                result.ConvertResultData(pdfLockedException.PdfLockedResult);

                result.Result = DtImportResultType.Failure;
            }
            catch (CIwException e)
            {
                CDtDefines.Logger.LogErrorException(e);

                CDtResultData resultData2 = new CDtResultData();
                // Unlike DoWork, which passes the root item, this passes the resolved cabinet as
                // context for the scenario message.
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(e, resultData2, Cabinet);
                result.ConvertResultData(resultData2);

                result.Result = DtImportResultType.Failure;
            }
            catch (WebException webException)
            {
                CDtDefines.Logger.LogErrorException(webException);

                CDtResultData resultData2 = new CDtResultData();
                // The web-exception helper is told the action was a copy here; DoWork's call
                // passes no action type.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(webException, resultData2, (int)DtActionType.Copy);
                result.ConvertResultData(resultData2);

                result.Result = DtImportResultType.Failure;
            }
            catch (OutOfMemoryException e4)
            {
                CDtDefines.Logger.LogErrorException(e4);

                CDtResultData resultData3 = new CDtResultData();
                CDtMessageDataCommon.SetOutOfMemoryMessage(resultData3, null, null, 1);
                result.ConvertResultData(resultData3);

                result.Result = DtImportResultType.WarningOrError;
            }
            catch (ArgumentException argumentException)
            {
                // ArgumentException comes after the product-specific handlers, so it catches only
                // argument errors they did not claim, such as from path handling.
                CDtDefines.Logger.LogErrorException(argumentException);

                result.Result = DtImportResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(argumentException, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
            }
            catch (Exception e2)
            {
                CDtDefines.Logger.LogErrorException(e2);

                // Errors not otherwise classified are reported as WarningOrError with code 011,
                // including the InvalidOperationException thrown by getFileCache.
                result.Result = DtImportResultType.WarningOrError;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e2, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("importFile"));
            }

            return result;
        }

        /// <summary>
        /// Uploads one file and records the outcome in l_resultData. Some errors arrive as
        /// exceptions caught below; others come back as results copied in by the validation
        /// helpers, doCheckOut and doCheckIn, and each such error ends the method early. On success
        /// it stores the final item location as DetailData.
        /// </summary>
        private void importSingleFile(string i_saveFilePath, string i_selectedPath, bool? i_canFileOverwrite, IList<CDtItemProperty> i_catetoryUploadPropertyList, Dispatcher i_dispatcher, CDtImportResultData l_resultData)
        {
            CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("importSingleFile"), "ImportFileName = {0}", i_saveFilePath);

            try
            {
                // Starts as the caller's source path. On the library branch it is replaced by the
                // temporary copy, and later steps use whichever file was actually uploaded.
                string copyItemDataFilePath = i_saveFilePath;

                // Both name checks run on the local source path, not the destination path, and an
                // Error result is copied into the import result as is.
                CDtResultData checkItemNameEqualsTrush = CDtBrowserCheckUtility.CheckItemNameEqualsTrush(copyItemDataFilePath);

                if (DtResultType.Error.Equals(checkItemNameEqualsTrush.Result))
                {
                    l_resultData.ConvertResultData(checkItemNameEqualsTrush);

                    return;
                }

                CDtResultData checkItemNameEqualsSeitonFaxConfigFileResult = CDtBrowserCheckUtility.CheckItemNameEqualsSeitonFaxConfigFile(copyItemDataFilePath, DtItemType.FILE);

                if (DtResultType.Error.Equals(checkItemNameEqualsSeitonFaxConfigFileResult.Result))
                {
                    l_resultData.ConvertResultData(checkItemNameEqualsSeitonFaxConfigFileResult);

                    return;
                }

                // The destination item built from the selected path fixes the intended name. Both
                // branches keep it as a reference, for the progress text and for generating
                // numbered names.
                CDtItem destItem = CDtCommonDataUtility.CreateItem(i_selectedPath, DtItemType.FILE);

                // sourceItem starts as the same object as destItem and is reassigned whenever the
                // target location changes: renamed by the server, numbered to avoid a clash, or
                // returned by the category importer.
                CDtItem sourceItem = destItem;
                // Checks the destination file name against the cabinet's restrictions; a rejected
                // name surfaces as one of the exceptions caught below or in importFile.
                CDtBrowserCheckUtility.CheckSaveAsFileName(Cabinet.RestrictData, i_selectedPath, Path.GetFileName(i_selectedPath));

                if (CancellationPending)
                {
                    return;
                }

                if (Cabinet.IsThereforeLibrary)
                {
                    // The category importer uploads a copy placed in a fresh temporary folder and
                    // named after the destination. The stored item therefore takes the destination
                    // name, whatever the source file is called.
                    copyItemDataFilePath = getFileCache(copyItemDataFilePath, i_selectedPath);
                    ReportProgress(0, Path.GetFileName(copyItemDataFilePath));

                    // The cast gives null if the cabinet is not a CDtCategory;
                    // CreateCategoryImporter receives that value unchanged.
                    CDtCategoryImporter importer = CDtCabinetCommandUtility.CreateCategoryImporter(Cabinet as CDtCategory, i_dispatcher, OwnerWindowInfo);

                    // A supplied property list means the properties are already known, so the
                    // hidden-dialog mode is used; without one, the importer's own import flow
                    // runs.
                    DtCategoryImporterMode importMode = DtCategoryImporterMode.None;
                    if (i_catetoryUploadPropertyList == null)
                    {
                        importMode = DtCategoryImporterMode.Import;
                    }
                    else
                    {
                        importMode = DtCategoryImporterMode.UploadHiddenDialog;
                    }

                    // Only the folder part of the destination path is given to the importer; the
                    // file name comes from the temporary copy.
                    string localPath = CDtBrowserPathUtility.GetFolderPath(i_selectedPath, false);

                    CDtFileItem file = importer.Upload(importMode, copyItemDataFilePath, CDtCommonDataUtility.CreateCategoryImportFileItem(localPath), i_catetoryUploadPropertyList, true, null) as CDtFileItem;

                    // A null or non-file return from the importer is taken as the user backing
                    // out, and is reported as Cancel instead of an error.
                    if (file == null)
                    {
                        l_resultData.Result = DtImportResultType.Cancel;

                        return;
                    }

                    sourceItem = file;
                }
                else
                {
                    // Counter for numbered names when overwrite is not allowed. The first clash
                    // asks for suffix 2, the next for 3, and so on.
                    uint suffix = 2;
                    bool isUploadSuccess = false;

                    // Repeats the upload until it succeeds. The loop only ends by success,
                    // cancellation, an early return, or an exception not caught inside it, so a
                    // cabinet that keeps reporting duplicates keeps it running.
                    do
                    {
                        if (CancellationPending)
                        {
                            return;
                        }

                        // The progress text always shows the original destination name, even after
                        // a rename or numbering has moved the target.
                        ReportProgress(0, Cabinet.GetDisplayItemName(destItem.Location));

                        try
                        {
                            // First try without overwrite. The catches below decide whether the
                            // next pass targets a new location or overwrites.
                            Cabinet.Upload(copyItemDataFilePath, sourceItem, false, false, null, true, false);

                            isUploadSuccess = true;
                        }

                        catch (CDtDuplicatedAndRenamedException e)
                        {
                            CDtDefines.Logger.LogErrorException(e);

                            // The server reported the item was renamed, so the next pass uploads
                            // to the new location it named.
                            sourceItem = CDtCommonDataUtility.CreateItem(e.RenamedItemLocation, DtItemType.FILE);
                        }
                        catch (CDtDuplicatedException e)
                        {
                            // A null overwrite flag counts as false here, leading to the
                            // numbered-name branch.
                            if ((i_canFileOverwrite != null) && ((bool)i_canFileOverwrite))
                            {
                                // The existing item is fetched by location so its file type can be
                                // compared before anything is replaced.
                                CDtItem itemPathItem = CDtCommonDataUtility.CreateItem(sourceItem.Location);
                                CDtItem getDestItem = Cabinet.GetItem(null, null, itemPathItem);

                                // An existing item of a different file type is never overwritten.
                                // This case is reported as WarningOrError, not Failure.
                                if (!getDestItem.FileType.Equals(sourceItem.FileType))
                                {
                                    l_resultData.Result = DtImportResultType.WarningOrError;
                                    l_resultData.ErrorType = DtResultErrorType.Error;
                                    l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0051",
                                                        getDestItem.FileLeafName,
                                                        CDtBrowserErrorCodeManager.Instance.GetProperty("021"));

                                    return;
                                }

                                // Cabinets under check-in management need the existing item
                                // checked out before it can be overwritten; a checkout failure
                                // ends the import with doCheckOut's result.
                                if (Cabinet.CheckinManagement)
                                {
                                    doCheckOut(sourceItem, l_resultData);

                                    // doCheckOut writes to the result only when it fails. This
                                    // check therefore passes only if the result was still
                                    // Success on entry.
                                    if (!DtImportResultType.Success.Equals(l_resultData.Result))
                                    {
                                        return;
                                    }
                                }

                                // The overwrite upload is not wrapped by the loop's catches, so
                                // any exception here goes straight to the outer handlers.
                                Cabinet.Upload(copyItemDataFilePath, sourceItem, true, false, null, true, false);

                                isUploadSuccess = true;
                            }
                            else
                            {
                                // Builds the next candidate from the original destination item,
                                // not from the last failed one, so names stay based on the base
                                // name with only the suffix changing.
                                sourceItem = CDtCopyMoveCommon.GetNoOverwriteDestItem(destItem, suffix, string.Empty, DragDropEffects.Move);

                                suffix += 1;
                            }
                        }
                    }
                    while (isUploadSuccess == false);

                    // After a direct upload, a cabinet that requires check-out may leave the new
                    // item checked out to the current user; only then is a check-in attempted.
                    if (Cabinet.RequireCheckout)
                    {
                        // The item is read back from the cabinet so the current checkout state is
                        // checked, not the state of the local item object.
                        CDtFileItem file = Cabinet.GetItem(null, null, sourceItem) as CDtFileItem;

                        if ((file != null) && file.IsMyCheckoutFile)
                        {
                            // The item location doubles as the file-path argument, which doCheckIn
                            // uses only to name the file in an access-denied message. Its return
                            // value is ignored; only the result object is checked.
                            doCheckIn(sourceItem, sourceItem.Location, i_dispatcher, l_resultData);

                            if (!DtImportResultType.Success.Equals(l_resultData.Result))
                            {
                                return;
                            }
                        }
                    }
                }

                // For cabinets that preview from a local cache, the uploaded local file is
                // registered against the stored item so the preview need not download it again.
                if (Cabinet.IsPreviewWithCache(copyItemDataFilePath))
                {
                    CDtItem getDestItem = Cabinet.GetItem(null, null, sourceItem);
                    Cabinet.CopyUpdateCacheMngFile(copyItemDataFilePath, getDestItem);
                }

                CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "FileImport:{0} -> {1} at {2}",
                                            copyItemDataFilePath,
                                            sourceItem.Location,
                                            GetType().Name + "." + CIwLogger.GetMethodName("importSingleFile"));

                // Reached only when every step succeeded; the location is what the completion
                // handler passes to the file-list refresh.
                l_resultData.DetailData = sourceItem.Location;
            }

            catch (CDtInvalidItemNameException invaliExceptoion)
            {
                CDtDefines.Logger.LogErrorException(invaliExceptoion);

                l_resultData.Result = DtImportResultType.Failure;
                l_resultData.ErrorType = DtResultErrorType.Error;
                l_resultData.ErrorMessageData = invaliExceptoion.DisplayMessageData;
            }
            catch (CDtTextMaxLengthOverException versionCommentMaxLengthOverException)
            {
                CDtDefines.Logger.LogErrorException(versionCommentMaxLengthOverException);

                l_resultData.Result = DtImportResultType.Failure;
                l_resultData.ErrorType = DtResultErrorType.Error;
                CDtMessageData messageData;
                if (versionCommentMaxLengthOverException.VersionCommentMaxLength > 0)
                {
                    messageData = CDtMessageDataCommon.CreateBrowserMessageData(versionCommentMaxLengthOverException, "MG_FLV_0094",
                    versionCommentMaxLengthOverException.VersionCommentMaxLength,
                    CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(versionCommentMaxLengthOverException.HexadecimalErrorCode));
                }
                else
                {
                    messageData = CDtMessageDataCommon.CreateBrowserMessageData(versionCommentMaxLengthOverException, "MG_FLV_0049",
                    versionCommentMaxLengthOverException.FolderNameMaxLength,
                    versionCommentMaxLengthOverException.FileNameMaxLength,
                    CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(versionCommentMaxLengthOverException.HexadecimalErrorCode));
                }
                l_resultData.ErrorMessageData = messageData;
            }
            catch (CDtAddressMaxLengthOverException addressMaxLengthOverException)
            {
                CDtDefines.Logger.LogErrorException(addressMaxLengthOverException);

                l_resultData.Result = DtImportResultType.Failure;
                l_resultData.ErrorType = DtResultErrorType.Error;
                l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(addressMaxLengthOverException, "MG_FLV_0046",
                                                addressMaxLengthOverException.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(addressMaxLengthOverException.HexadecimalErrorCode));
            }
            catch (CDtAccessDeniedException accessDeniedException)
            {
                CDtDefines.Logger.LogErrorException(accessDeniedException);

                // Access denial always fails the import; the message depends on whether the denial
                // comes from a lock.
                l_resultData.Result = DtImportResultType.Failure;
                // A locked item gets ErrorType Error and a cabinet-specific message id.
                // Other access denials keep the default error type.
                if (accessDeniedException is CDtItemLockedException)
                {
                    l_resultData.ErrorType = DtResultErrorType.Error;
                    l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(accessDeniedException, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(Cabinet),
                            CDtBrowserErrorCodeManager.Instance.GetProperty(accessDeniedException._ReturnCode));
                }
                else
                {
                    l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(accessDeniedException, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(accessDeniedException._ReturnCode));
                }
            }
            catch (CDtArgumentException argumentException)
            {
                CDtDefines.Logger.LogErrorException(argumentException);

                l_resultData.Result = DtImportResultType.Failure;
                l_resultData.ErrorType = DtResultErrorType.Error;
                l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(argumentException,
                    "MG_FLV_0111", CDtBrowserErrorCodeManager.Instance.GetProperty(argumentException._ReturnCode));
            }
            catch (CDtDiskFullException dtDiskFullException)
            {
                CDtDefines.Logger.LogErrorException(dtDiskFullException);

                l_resultData.Result = DtImportResultType.Failure;
                l_resultData.ErrorType = DtResultErrorType.Error;
                l_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(dtDiskFullException,
                    "MG_FLV_0166", CDtBrowserErrorCodeManager.Instance.GetProperty(dtDiskFullException._ReturnCode));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("importSingleFile"), "ImportFileName = {0}", i_saveFilePath);
            }
        }

        /// <summary>
        /// Checks out an item before it is overwritten. It writes to the result only on failure, so
        /// the caller's Success test after the call relies on the result having been Success on
        /// entry.
        /// </summary>
        private void doCheckOut(CDtItem i_destItem, CDtImportResultData io_resultData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("doCheckOut"));

                // A null result object is handed to ValidateArgument and replaced by what it
                // returns, so the failure assignments below have an object to write to.
                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtImportResultData>(io_resultData, "io_resultData");
                }

                try
                {
                    // An argument error from CheckOut is not final: the item is read back, and if
                    // it is already checked out by the current user the import goes on as if
                    // checkout had succeeded.
                    Cabinet.CheckOut(i_destItem);
                }
                catch (CDtDMSArgumentException e)
                {
                    CDtDefines.Logger.LogErrorException(e);

                    // The item is reloaded with the cabinet's extension properties so its checkout
                    // owner and leaf name are current.
                    CDtFileItem item = Cabinet.GetItem(Cabinet.ExtensionProperties, null, i_destItem) as CDtFileItem;

                    if (!item.IsMyCheckoutFile)
                    {
                        io_resultData.Result = DtImportResultType.Failure;
                        io_resultData.ErrorType = DtResultErrorType.Error;
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0018",
                                            item.FileLeafName,
                                            CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
                    }
                }
                catch (CDtItemLockedException edException)
                {
                    CDtDefines.Logger.LogErrorException(edException);

                    // A locked item always fails the checkout, using the cabinet-dependent message
                    // id also used in importSingleFile.
                    io_resultData.Result = DtImportResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(edException, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(Cabinet),
                                        CDtBrowserErrorCodeManager.Instance.GetProperty(edException._ReturnCode));
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("doCheckOut"));
            }
        }

        /// <summary>
        /// Confirms and performs a major-version check-in of an uploaded item. The returned loop
        /// type mirrors what was written to io_resultData: Proceed on success, Skip after a
        /// check-in error, or the confirmation's own answer after the user declines.
        /// </summary>
        private DtResultLoopType doCheckIn(CDtItem i_destItem, string i_copyItemDataFilePath, Dispatcher i_dispatcher, CDtImportResultData io_resultData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("doCheckIn"));

                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtImportResultData>(io_resultData, "io_resultData");
                }

                if (Cabinet.RequireCheckout)
                {
                    // The confirmation may show dialogs on the UI thread, so this call blocks the
                    // worker until the user answers.
                    DtResultLoopType confirmFileChecIninResultLoopType = confirmFileCheckIn(i_destItem, i_dispatcher);

                    // Every answer other than Proceed, including declining the check-in, reports the
                    // import as Cancel. The uploaded file is left as it is and stays checked out.
                    if (DtResultLoopType.Proceed.Equals(confirmFileChecIninResultLoopType) == false)
                    {
                        io_resultData.Result = DtImportResultType.Cancel;

                        return confirmFileChecIninResultLoopType;
                    }
                }

                try
                {
                    // The check-in always raises the major version and uses whatever comment the
                    // confirmation left in m_checkInComment, which may be empty.
                    Cabinet.CheckIn(i_destItem, DtVersionType.MAJOR_UP, m_checkInComment);
                }
                catch (CDtDMSPropertyException e)
                {
                    CDtDefines.Logger.LogErrorException(e);

                    // A property error is reported as WarningOrError. The other check-in failures
                    // are reported as Failure.
                    io_resultData.Result = DtImportResultType.WarningOrError;
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0012",
                                        CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));

                    return DtResultLoopType.Skip;
                }
                catch (CDtAccessDeniedException e)
                {
                    CDtDefines.Logger.LogErrorException(e);

                    io_resultData.Result = DtImportResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0018",
                                        System.IO.Path.GetFileName(i_copyItemDataFilePath),
                                        CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));

                    return DtResultLoopType.Skip;
                }
                catch (CDtDMSArgumentException dmsArgumentException)
                {
                    CDtDefines.Logger.LogErrorException(dmsArgumentException);

                    io_resultData.Result = DtImportResultType.Failure;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(dmsArgumentException, "MG_FLV_0042",
                                                        CDtBrowserErrorCodeManager.Instance.GetProperty(dmsArgumentException._ReturnCode));

                    return DtResultLoopType.Skip;
                }
                finally
                {
                    // Runs after every check-in attempt, successful or not, so settings changed
                    // through the dialogs are reloaded before the next step.
                    CDtUserSettings.LoadSystemSettingSettingFile();

                    // When the cabinet has no comment dialog, the comment is cleared so a value
                    // set earlier is not reused.
                    if (Cabinet.CanShowCheckinCommentDialog == false)
                    {
                        m_checkInComment = string.Empty;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("doCheckIn"));
            }

            // Reached only when CheckIn returned without a caught exception, leaving io_resultData
            // unchanged.
            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// Asks the user, through the UI dispatcher, whether to check the item in and which comment
        /// to use. Break stops the check-in, Skip passes it over, and Proceed lets doCheckIn
        /// continue with m_checkInComment set or kept.
        /// </summary>
        private DtResultLoopType confirmFileCheckIn(CDtItem i_fileItem, Dispatcher i_dispatcher)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("confirmFileCheckIn"));

                // Settings are reloaded from file before reading IsCheckInDialog, so a change
                // saved by another dialog is seen.
                CDtUserSettings.LoadSystemSettingSettingFile();

                // The confirmation dialog appears only when this setting is false; otherwise the
                // run goes straight to the comment step.
                if (CDtUserSettings.SystemSettingXmlDocument.IsCheckInDialog.Equals(false))
                {
                    CheckInConfirmDialogDelegate d = new CheckInConfirmDialogDelegate(CDtCabinetCommandUtility.CheckInConfirmDialog);

                    // Invoke is synchronous, so the worker thread waits for the dialog's answer,
                    // which comes back as the boxed result of CheckInConfirmDialog.
                    object dialogResult = i_dispatcher.Invoke(d,
                                new object[] {       i_fileItem,
                                                    false,
                                                    OwnerWindowInfo.OwnerWindow,
                                        false});

                    // OperationCancel stops the check-in. Any answer other than Yes or
                    // InputSaveCommentAndYes skips it as Skip.
                    if (dialogResult.Equals(DtBrowserDialogResult.Cancel))
                    {
                        // A Cancel answer gives Break, which doCheckIn maps to a Cancel import
                        // result.
                        return DtResultLoopType.Break;
                    }
                    else if ((!dialogResult.Equals(DtBrowserDialogResult.Yes)) && (!dialogResult.Equals(DtBrowserDialogResult.AllYes)))
                    {
                        // Only Yes and AllYes go on to the comment step; every other answer skips
                        // the check-in.
                        return DtResultLoopType.Skip;
                    }
                }

                // Reloaded again because the confirmation dialog may have changed the saved
                // settings.
                CDtUserSettings.LoadSystemSettingSettingFile();

                // The comment dialog is shown only for cabinets that allow it; otherwise the
                // comment stays as previously set.
                if (Cabinet.CanShowCheckinCommentDialog)
                {
                    CheckInDialogDelegate d = new CheckInDialogDelegate(CDtCabinetCommandUtility.CheckInDialog);
                    bool isMenuFileNameVisible = CDtLogicViewModelUtility.IsVisbleFileName(Cabinet);
                    // The dialog returns a list whose slot 0 is the dialog result and slot 1 the
                    // comment text; both are read below without a length check.
                    List<object> result = i_dispatcher.Invoke(d,
                                new object[] {       i_fileItem,
                                                    false,
                                                    OwnerWindowInfo.OwnerWindow,
                                                    Cabinet.CheckinCommentManagement,
                                                    isMenuFileNameVisible,
                        Cabinet.RestrictData }) as List<object>;

                    // result[0] is the dialog result and result[1] is the comment. Cancel here
                    // still stores the comment and falls through to Proceed, so the check-in goes
                    // ahead.
                    if (result[0].Equals(DtBrowserDialogResult.Cancel))
                    {
                        // Cancel in the comment dialog returns Skip: doCheckIn reports Cancel and
                        // does not check in, and the comment is not stored.
                        return DtResultLoopType.Skip;
                    }
                    else if (result[0].Equals(DtBrowserDialogResult.AllApply))
                    {
                        // AllApply and OK both store the entered comment; any other non-Cancel
                        // answer keeps the previous comment and still proceeds.
                        m_checkInComment = result[1] as string;
                    }
                    else if (result[0].Equals(DtBrowserDialogResult.OK))
                    {
                        m_checkInComment = result[1] as string;
                    }
                }

                return DtResultLoopType.Proceed;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("confirmFileCheckIn"));
            }
        }

        /// <summary>
        /// ProgressChanged handler, which BackgroundWorker raises on the context RunWorkerAsync was
        /// called from, so it can touch the dialog directly. ReportProgress passes the displayed
        /// file name as UserState.
        /// </summary>
        private void fileImportBusinessWorkerRunWorkerProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
        {
            if (e == null)
            {
                e = CDtBrowserUtility.ValidateArgument<ProgressChangedEventArgs>(e, "e");
            }

            if (m_progressDialog != null)
            {
                // A non-string UserState sets the dialog's file name to null.
                m_progressDialog.FileName = e.UserState as string;
            }
        }

        /// <summary>
        /// Queued onto the UI thread by DoWork. ShowDialog blocks that dispatcher frame until the
        /// completion handler closes the dialog.
        /// </summary>
        private void showCopyDialog()
        {
            if (m_progressDialog != null)
            {
                m_progressDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Copies the source file into a new unique temporary folder under the destination's file
        /// name and returns the copy's path, or an empty string when either path is empty. For a
        /// source a.tmp and a destination path ending in Report.pdf, the copy is &lt;unique
        /// folder&gt;/Report.pdf.
        /// </summary>
        private string getFileCache(string i_saveFilePath, string i_selectedPath)
        {
            string copyItemDataFilePath = String.Empty;

            // With an empty path no folder is created, m_tempWriterFolder keeps its old value, and
            // the empty string returned becomes the upload source.
            if ((!String.IsNullOrEmpty(i_saveFilePath)) && (!string.IsNullOrEmpty(i_selectedPath)))
            {
                // The folder is stored before the copy, so the DoWork cleanup still removes it if
                // the copy below throws.
                m_tempWriterFolder = createUniqueFolder();

                if (String.IsNullOrEmpty(m_tempWriterFolder))
                {
                    throw new InvalidOperationException("CacheFolderPath is null or empty.");
                }

                // Only the file-name part of the destination is used, so folder components of the
                // destination never appear under the temporary folder.
                copyItemDataFilePath = Path.Combine(m_tempWriterFolder, Path.GetFileName(i_selectedPath));

                // Overwrite is allowed, though in a freshly created unique folder no file of that
                // name should exist yet.
                CIwFile.Copy(i_saveFilePath, copyItemDataFilePath, true);
            }

            return copyItemDataFilePath;
        }

        /// <summary>
        /// Each call asks for a new uniquely named folder under TempWriterFolder; the static root
        /// itself is shared by all workers.
        /// </summary>
        private static string createUniqueFolder()
        {
            return CDtBrowserUtility.CreateUniqueFolder(TempWriterFolder);
        }
    }
}
