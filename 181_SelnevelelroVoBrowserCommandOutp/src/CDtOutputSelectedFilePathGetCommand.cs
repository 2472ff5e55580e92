/*
 * Gathers the file paths of the selected items on a background worker, optionally exporting a page
 * or converting each file to PDF first, and hands the paths back as the worker's result. The
 * DoWork handler checks a six-slot argument array and passes it to getFilePaths. getFilePaths
 * stores the flags and PDF settings in fields, opens a dialog on the UI thread when settings are
 * present, and picks one of three per-item loops by source: a direct-reference cabinet, any other
 * cabinet, or a working folder. Each loop runs items through optional page export, an
 * old-annotation check and conversion, and collects the paths. Conversion warnings pile up in one
 * shared list that is shown after the loop. Cancellation is read from the worker's
 * CancellationPending flag and from a lazily created token source that the dialog's cancel button
 * signals.
 */
namespace Selnevel.elroVo.Browser.Command.Output
{
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using Selnevel.elroVo.Browser.Common;
	using Selnevel.elroVo.Browser.Dialog;
	using Selnevel.elroVo.Browser.ViewModel.Logic;
	using System.Collections.ObjectModel;
	using Selnevel.elroVo.CommonUI.PdfSettingDialog;
	using Selnevel.elroVo.DocumentModel.Common.Exceptions;
	using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
	using Selnevel.elroVo.DocumentModel.Common.Import;
	using Selnevel.iW.Common.Exception;
	using System.Windows;
	using Selnevel.elroVo.Common.Data;
	using Selnevel.elroVo.Library.UI;
	using System.Threading;
	using Selnevel.elroVo.DocumentModel.Common;
	using System.Reflection;
	using System.Windows.Threading;
	using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// Represents the CDtOutputSelectedFilePathGetCommand class.
    /// </summary>
    public class CDtOutputSelectedFilePathGetCommand : CDtFileExportCommandBase, IDtBrowserBackgroundWorker, IDisposable
    {
        #region Private classs fields

        /// <summary>
        /// Is convert to pdf.
        /// </summary>
        private bool m_isConvertPdf;
        /// <summary>
        /// Pdf Setting Data.
        /// </summary>
        private CDtPdfSettingsData m_pdfSettingsData;
        /// <summary>
        /// Pdf error List
        /// </summary>
        private Collection<CDtImportFile> m_resultErrorList;
        /// <summary>
        /// Pdf Creation Settings
        /// </summary>
        private CDtPdfCreationSettings m_pdfCreationSettings = null;
        /// <summary>
        /// Tiff Creation Settings
        /// </summary>
        private CDtTiffCreationSettings m_tiffCreationSettings = null;
        /// <summary>
        /// OCR language setting
        /// </summary>
        private List<DtOCRLanguage> m_ocrLanguage = null;
        /// <summary>
        /// True:Implement  OrientationCorrection when OCR 
        /// </summary>
        private bool m_isOrientationCorrection = false;
        ///<summary>
        /// True:Implement  SkewCorrection when OCR
        /// </summary>
        private bool m_isSkewCorrection = false;
        /// <summary>
        /// True:OldAnnotation Check
        /// </summary>
        private bool m_isCheckOldAnnotation = false;
        /// <summary>
        /// True:OldAnnotation Message been Showed
        /// </summary>
        private bool m_annotationMessageShow = false;
        /// <summary>
        /// cancelTokenSource
        /// </summary>
        private CancellationTokenSource m_cancelTokenSource;
        /// <summary>
        /// True:Export PdfPage
        /// </summary>
        private bool m_isPage = false;
        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets RunWorkerArgument.
        /// </summary>
        public object RunWorkerArgument
        {
            // Always yields null. The argument this command uses is read from
            // DoWorkEventArgs.Argument in doWorkOutputSelectedFilePathGetHandler, not from this
            // property.
            get
            {
                return null;
            }

            // The assigned value is discarded, so reading the property after setting it still
            // gives null.
            set
            {
            }
        }

        /// <summary>
        /// Gets the worker of this command
        /// </summary>
        public BackgroundWorker BrowserBackgroundWorker
        {
            // Returns the base class's Worker, the same BackgroundWorker whose DoWork event the
            // constructor subscribes to.
            get
            {
                return this.Worker;
            }
        }

        /// <summary>
        /// Gets CancellationTokenSource.
        /// </summary>
        protected CancellationTokenSource CancellationTokenSource
        {
            get
            {
                // Created on first access, so convertPdf, the fax conversion call and
                // createCopyDialog all share one instance. The cancel button handler reads the
                // field directly, so it can only cancel after one of these has created the source.
                if (null == m_cancelTokenSource)
                {
                    m_cancelTokenSource = new CancellationTokenSource();
                }

                return m_cancelTokenSource;
            }
        }
        #endregion

        #region Public constructors

        /// <summary>
        /// Initializes a new instance of the CDtOutputSelectedFilePathGetCommand class.
        /// </summary>
        public CDtOutputSelectedFilePathGetCommand()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
                // Subscribed once per instance, so every run of the base worker executes
                // doWorkOutputSelectedFilePathGetHandler on the worker thread.
                this.Worker.DoWork += new DoWorkEventHandler(
                    this.doWorkOutputSelectedFilePathGetHandler);
                // The list lives as long as the instance. convertPdf appends to it and
                // showConvertErrorDialog reads it at the end of each item loop.
                m_resultErrorList = new Collection<CDtImportFile>();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }
        #endregion

        #region Private events

        /// <summary>
        /// Do the OutputSelectedFilePathGet work.
        /// </summary>
        /// <param name="sender">object type</param>
        /// <param name="e">DoWorkEventArgs type</param>
        private void doWorkOutputSelectedFilePathGetHandler(
            object sender,
            DoWorkEventArgs e)
        {
            // Created before the try block so the finally block always has an object to assign to
            // e.Result, even when an exception was caught.
            CDtResultData resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(
                    "doWorkOutputSelectedFilePathGetHandler"));

                // check argument.
                if (e.Argument != null && e.Argument is object[])
                {
                    object[] arg = e.Argument as object[];
                    // Expected layout: [0] source (cabinet or working folder), [1] selected items,
                    // [2] convert-to-PDF flag, [3] PDF settings (not type-checked, may be null),
                    // [4] old-annotation check flag, [5] page-export flag. The boolean slots are
                    // checked here so the casts in getFilePaths cannot fail.
                    if (arg.Length == 6 && arg[0] is IDtViewItemInfo &&
                        arg[1] is IList<IDtViewItemInfo> && arg[2] is bool && arg[4] is bool && arg[5] is bool)
                    {
                        resultData = this.getFilePaths(arg);
						
                        // A cancel requested during gathering overrides whatever getFilePaths
                        // returned. The return still passes through the finally block, which
                        // stores the result.
                        if (Worker.CancellationPending)
                        {
                            resultData.Result = DtResultType.Cancel;
                            return;
                        }
                    }
                }
                else
                {
                    resultData.Result = DtResultType.Error;
                }
            }
            catch (System.Net.WebException webEx)
            {
                // WebException gets its own branch so the web-specific helper builds the message.
                // exportPdfPage rethrows such exceptions from the editor process, and none of
                // getFilePaths' catch clauses take them, so they arrive here.
                CDtDefines.Logger.LogErrorException(webEx);
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(webEx, resultData);
            }
            catch (Exception ex)
            {
                // Also receives exceptions rethrown from getFilePaths, such as
                // OutOfMemoryException when no TIFF settings exist. Such exceptions are stored as
                // DetailData along with a fixed message and error code.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.DetailData = ex;
                resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_FLV_0019", 
                        CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
            }
            finally
            {
                // Checked on every outcome, including caught exceptions, so a cancelled run is
                // reported through the cancel result even if an error occurred on the way.
                if (Worker.CancellationPending)
                {
                    CDtCabinetUtility.SetCommandCanceledResultData(resultData);
                }
                
                // Assigned in finally so the worker's completion handler receives a CDtResultData
                // on every path.
                e.Result = resultData;

                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(
                    "doWorkOutputSelectedFilePathGetHandler"), "Result = {0}", resultData.Result);
            }
            return;
        }
        #endregion

        /// <summary>
        /// Implementation for IDisposable.Dispose() pattern
        /// </summary>
        public void Dispose()
        {
            // Releases the token source through the private overload. The finalizer call is
            // suppressed because the object holds nothing that needs finalization.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
      
        #region Private methods

        /// <summary>
        /// Gets selected file names.
        /// </summary>
        /// <param name="i_args">i_args</param>
        /// <returns>result data</returns>
        private CDtResultData getFilePaths(object[] i_args)
        {
            CDtResultData resultData = new CDtResultData();
            try
            {
                // Null when the source is not a cabinet, for example a working folder. The type
                // test on slot 0 below then decides the branch.
                CDtCabinet cabinet = i_args[0] as CDtCabinet;
                IList<IDtViewItemInfo> targetItems = i_args[1] as IList<IDtViewItemInfo>;
                // The cast is valid because the DoWork handler already checked that slots 2, 4 and
                // 5 hold bools. Slot 3 uses "as", so any non-settings value becomes null and turns
                // off the conversion path.
                m_isConvertPdf = (bool)i_args[2];
                m_pdfSettingsData = i_args[3] as CDtPdfSettingsData;
                m_isCheckOldAnnotation = (bool)i_args[4];
                m_isPage = (bool)i_args[5];

                //Set OCR language & execution contents
                if (m_pdfSettingsData != null)
                {
                    // Converted settings are cached in fields and built only while still null, so
                    // the first run that supplies settings fixes them for the rest of this
                    // instance.
                    if (m_pdfCreationSettings == null)
                    {
                        m_pdfCreationSettings = CDtConvertPdfManager.Instance.ConvertPdfCreationSettings(m_pdfSettingsData);
                    }
                    // Obtained Tiff Setting
                    if (m_tiffCreationSettings == null && m_pdfSettingsData.IsConvertImagedPdf)
                    {
                        m_tiffCreationSettings = CDtConvertPdfManager.Instance.ConvertCDtTiffCreationSettings(m_pdfSettingsData.ImagedPdfSetting);
                        // OCR options are taken only when TIFF settings were produced and text
                        // recognition is on.
                        if (m_tiffCreationSettings != null && m_pdfSettingsData.IsTextRecognize)
                        {
                            // Choosing None leaves m_ocrLanguage null. convertPdf then passes no
                            // language, and createCopyDialog picks the copy dialog instead of the
                            // progress dialog.
                            if (!DtOCRLanguage.None.Equals(m_pdfSettingsData.SelectedOCRLanguage))
                            {
                                m_ocrLanguage = new List<DtOCRLanguage>() { m_pdfSettingsData.SelectedOCRLanguage };
                                m_isOrientationCorrection = m_pdfSettingsData.IsOrientationCorrection;
                                m_isSkewCorrection = m_pdfSettingsData.IsSkewCorrection;
                            }
                        }
                    }
                }

                // A dialog is opened only for the conversion path. Plain path gathering runs
                // without any UI.
                if (m_pdfSettingsData != null)
                {
                    // The null check prevents a second dialog and a second ProgressChanged
                    // subscription when a dialog already exists.
                    if (ProgressDialog == null)
                    {
                        // The dialog is created through Invoke before its display is queued with
                        // BeginInvoke. That order ensures ShowCopyDialog and the progress handler
                        // find ProgressDialog already set. Queuing the display lets this thread
                        // continue into the item loop.
                        LogicViewModel.Agent.Invoke(new createCopyDialogDelegate(createCopyDialog));
                        Worker.ProgressChanged += new ProgressChangedEventHandler(this.GetSelectedFilePathsProgressChangedEventHandler);

                        LogicViewModel.Agent.BeginInvoke(
                            new ShowBrowserDialogDelegate(ShowCopyDialog),
                            System.Windows.Threading.DispatcherPriority.Send);
                    }
                }

                if (cabinet != null)
                {
                    // Direct-reference cabinets give paths into the cabinet's own storage. Other
                    // cabinets give fresh cache copies.
                    if (cabinet.FileDirectReference)
                    {
                        resultData = this.getLocalCabinetFilePaths(targetItems, cabinet);
                    }
                    else
                    {
                        resultData = this.getShareCabinetFilePaths(targetItems, cabinet);
                    }
                }
                else if (i_args[0] is CDtWorkingFolder)
                {
                    resultData = this.getWorkingFolderSelectedItemPath(targetItems);
                }
                else
                {
                    // Any other source is an Error with no message data attached.
                    resultData.Result = DtResultType.Error;
                }  
            }
            catch (System.IO.PathTooLongException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                string errorCode = "103";
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0093", 
                    CDtBrowserErrorCodeManager.Instance.GetProperty(errorCode));
                resultData.DetailData = createOutputBarException(ex, errorCode); 
            }
            catch (System.IO.IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                string errorCode = "111";
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0045", 
                    CDtBrowserErrorCodeManager.Instance.GetProperty(errorCode));
                resultData.DetailData = createOutputBarException(ex, errorCode); 
            }
            catch (System.UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                string errorCode = "102";
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0010", 
                    CDtBrowserErrorCodeManager.Instance.GetProperty(errorCode));
                resultData.DetailData = createOutputBarException(ex, errorCode); 
            }
            catch (System.OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                // Only the TIFF path turns this into an Error result. Without TIFF settings the
                // exception is rethrown and reaches the general handler in the DoWork method.
                string errorCode = "021";
                // Obtained only TIFF(start)
                if (m_tiffCreationSettings != null )
                {
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        ex, 
                        "MG_FLV_0253",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(errorCode));
                    resultData.DetailData = createOutputBarException(ex, errorCode);
                }
                // Obtained only TIFF(end)
                // Obtained PDF : Since PDFL sends a notification before OutOfMemory, error handling is performed in CDtConvertPdfManager.
                else
                {
                    throw ;
                }

            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;

                // The message comes from the scenario helper, given the source item from slot 0.
                // For that lookup slot 0 is cast to IDtViewItemInfo, and the cast yields null if
                // it does not fit.
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, resultData, i_args[0] as IDtViewItemInfo);
                resultData.DetailData = ex;

            }
            finally
            {
                // Runs on every path, including rethrows, so a dialog opened above is always
                // closed. The close is queued on the UI thread at Send priority.
                if (ProgressDialog != null)
                {
                    LogicViewModel.Agent.BeginInvoke(
                        new closeCopyDialogDelegate(this.closeCopyDialog),
                        System.Windows.Threading.DispatcherPriority.Send);
                }
            }
            
            return resultData;
        }

        /// <summary>
        /// Gets the file paths of the selected items in a local cabinet.
        /// </summary>
        /// <param name="i_targetItems">target items</param>
        /// <param name="i_cabinet">cabinet</param>
        /// <returns>result data</returns>
        private CDtResultData getLocalCabinetFilePaths(IList<IDtViewItemInfo> i_targetItems, CDtCabinet i_cabinet)
        {
            // resultData is replaced at each step of each item, so after the loop it holds
            // whatever the last step produced. The final status is settled only by the checks
            // after the loop.
            CDtResultData resultData = new CDtResultData();
            IList<string> filePaths = new Collection<string>();
            for (int i = 0; i < i_targetItems.Count; i++)
            {
                IDtViewItemInfo itemInfo = i_targetItems[i];

                // check cancel
                if (Worker.CancellationPending)
                {
                    // Unlike the other two loops, a cancel here also returns the paths collected
                    // so far in DetailData.
                    resultData.Result = DtResultType.Cancel;
                    resultData.DetailData = filePaths;
                    return resultData;
                }

                // Only file and fax wrappers yield an item. Any other selected entry is skipped
                // without a path.
                CDtFileItemWrapper fileItemWrapper = itemInfo as CDtFileItemWrapper;
                CDtFaxItemWrapper faxItemWrapper = itemInfo as CDtFaxItemWrapper;
                CDtItem item = null;
                if (fileItemWrapper != null)
                {
                    item = fileItemWrapper.Item;
                }
                else if (faxItemWrapper != null)
                {
                    item = faxItemWrapper.Item;
                }

                if (item != null)
                {
                    string filePath = i_cabinet.GetDirectReferencePath(item);
                    if (m_isPage)
                    {
                        // exportPdfPage writes its status into resultData. On success it may
                        // return a divided file path that replaces the stored path. On Error the
                        // loop stops and returns that result.
                        filePath = exportPdfPage(item.Location, filePath, resultData);
                        if (resultData.Result == DtResultType.Error)
                        {
                            return resultData;
                        }
                    }

                    // An empty path, for example from a page export that produced none, adds no
                    // entry and skips the annotation check and conversion.
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        resultData = checkOldAnnotation(filePath);
                        // Any result other than Success from the annotation check ends the loop
                        // and is returned unchanged.
                        if (resultData != null && !DtResultType.Success.Equals(resultData.Result))
                        {
                            return resultData;
                        }

                        if (m_pdfSettingsData != null)
                        {
                            // When conversion succeeds, DetailData carries the PDF path, which
                            // replaces the source path in the list.
                            resultData = convertPdf(filePath, itemInfo);
                            if (resultData == null || !DtResultType.Success.Equals(resultData.Result))
                            {
                                return resultData;
                            }
                            filePath = resultData.DetailData as string;
                        }
                        else if (m_isConvertPdf && faxItemWrapper != null)
                        {
                            resultData = (CDtResultData)LogicViewModel.Agent.Invoke(
                                new faxLibPdfConvertDelegate(CDtFaxLibPdfManager.Instance.Convert),
                                new object[] { filePath, faxItemWrapper, CancellationTokenSource.Token });
                            if (resultData == null || !DtResultType.Success.Equals(resultData.Result))
                            {
                                return resultData;
                            }
                            filePath = resultData.DetailData as string;
                        }

                        filePaths.Add(filePath);
                        CDtDefines.Logger.LogComment(
                            15,
                            "OutputSelectedFilePathGet:{0} at {1}",
                            filePath,
                            this.GetType().Name + "." + CIwLogger.GetMethodName(
                            "getLocalCabinetFilePaths"));
                    }
                }
            }

            // When accumulated conversion errors were shown in a dialog, the run becomes Cancel
            // and every collected path is dropped.
            if (showConvertErrorDialog())
            {
                resultData.Result = DtResultType.Cancel;
                filePaths.Clear();
            }

            // Success is set only when at least one path remains. Example: two items both skipped
            // for empty paths leave a fresh CDtResultData with its default Result and no paths.
            if (filePaths.Count != 0)
            {
                resultData.Result = DtResultType.Success;
                resultData.DetailData = filePaths;
            }
            return resultData;
        }

        /// <summary>
        /// Gets the file paths of the selected items in a share cabinet.
        /// </summary>
        /// <param name="i_targetItems">target items</param>
        /// <param name="i_cabinet">cabinet</param>
        /// <returns>result data</returns>
        private CDtResultData getShareCabinetFilePaths(IList<IDtViewItemInfo> i_targetItems, CDtCabinet i_cabinet)
        {
            // Same flow as the local loop, but the paths are cache copies, only file wrappers
            // count, and there is no fax-only conversion.
            CDtResultData resultData = new CDtResultData();
            IList<string> filePaths = new Collection<string>();
            for (int i = 0; i < i_targetItems.Count; i++)
            {
                IDtViewItemInfo itemInfo = i_targetItems[i];

                // check cancel
                if (Worker.CancellationPending)
                {
                    resultData.Result = DtResultType.Cancel;
                    // A cancel here returns no paths, even if some were already collected.
                    return resultData;
                }

                CDtFileItemWrapper fileItemWrapper = itemInfo as CDtFileItemWrapper;
                if (fileItemWrapper != null)
                {
                    // Takes a new local cache copy of the item instead of a path into the cabinet.
                    string filePath = i_cabinet.GetNewCacheFile(fileItemWrapper, false);
                    if (i_cabinet.IsThereforeLibrary)
                    {
                        DtExportFileNameType fileNameType = CDtUserSettings.SystemSettingXmlDocument.ThereforeExportFileNameType;
                        // For this library type with summary naming, the file is written a second
                        // time into a new temp folder under a summary-based leaf name, and that
                        // copy's path is used from then on.
                        if (fileNameType == DtExportFileNameType.DtExportExportSummary)
                        {
                            string tempFolder = CDtFileCacheManager.CreateDragDropTempFolder();
                            string fileLeafName = CDtCabinetPropertyCommon.CreateSummaryFileLeafName(i_cabinet, fileItemWrapper, tempFolder);
                            string summaryFilePath = System.IO.Path.Combine(tempFolder, fileLeafName);
                            i_cabinet.SetFileFromCache(fileItemWrapper.Item as CDtFileItem, summaryFilePath, true, fileNameType);
                            filePath = summaryFilePath;
                        }
                    }

                    if (m_isPage)
                    {
                        // The page export uses the wrapper's IdLocation as the item address.
                        filePath = exportPdfPage(fileItemWrapper.IdLocation, filePath, resultData);
                        if (resultData.Result == DtResultType.Error)
                        {
                            return resultData;
                        }
                    }

                    if (!string.IsNullOrEmpty(filePath))
                    {
                        resultData = checkOldAnnotation(filePath);
                        if (resultData != null && !DtResultType.Success.Equals(resultData.Result))
                        {
                            return resultData;
                        }

                        if (m_pdfSettingsData != null)
                        {
                            resultData = convertPdf(filePath, itemInfo);
                            if (resultData == null || !DtResultType.Success.Equals(resultData.Result))
                            {
                                return resultData;
                            }
                            filePath = resultData.DetailData as string;
                        }

                        filePaths.Add(filePath);
                        CDtDefines.Logger.LogComment(
                            15,
                            "OutputSelectedFilePathGet:{0} at {1}",
                            filePath,
                            this.GetType().Name + "." + CIwLogger.GetMethodName(
                            "getShareCabinetFilePaths"));
                    }
                }
            }

            // Same rule as the local loop: a shown error dialog turns the run into Cancel and
            // clears the list.
            if (showConvertErrorDialog())
            {
                resultData.Result = DtResultType.Cancel;
                filePaths.Clear();
            }

            if (filePaths.Count != 0)
            {
                resultData.Result = DtResultType.Success;
                resultData.DetailData = filePaths;
            }
            return resultData;
        }

        /// <summary>
        /// Gets the file paths of the selected items in the working folder.
        /// </summary>
        /// <param name="i_targetItems">target items</param>
        /// <returns>result data</returns>
        private CDtResultData getWorkingFolderSelectedItemPath(IList<IDtViewItemInfo> i_targetItems)
        {
            // Working-folder items already hold a document path on disk, so no cache or reference
            // lookup is needed.
            CDtResultData resultData = new CDtResultData();
            IList<string> filePaths = new Collection<string>();
            for (int i = 0; i < i_targetItems.Count; i++)
            {
                IDtViewItemInfo itemInfo = i_targetItems[i];

                // check cancel
                if (Worker.CancellationPending)
                {
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                // Entries that are not working-folder items are skipped.
                CDtWorkingFolderItem workingFolderItem = itemInfo as CDtWorkingFolderItem;
                if (workingFolderItem != null)
                {
                    string filePath = workingFolderItem.DocumentFilePath;
                    if (m_isPage)
                    {
                        // The item's Address identifies it to the editor process during page
                        // export.
                        filePath = exportPdfPage(workingFolderItem.Address, filePath, resultData);
                        if (resultData.Result == DtResultType.Error)
                        {
                            return resultData;
                        }
                    }

                    if (!string.IsNullOrEmpty(filePath))
                    {
                        resultData = checkOldAnnotation(filePath);
                        if (resultData != null && !DtResultType.Success.Equals(resultData.Result))
                        {
                            return resultData;
                        }

                        if (m_pdfSettingsData != null)
                        {
                            resultData = convertPdf(filePath, itemInfo);
                            if (resultData == null || !DtResultType.Success.Equals(resultData.Result))
                            {
                                return resultData;
                            }
                            filePath = resultData.DetailData as string;
                        }

                        filePaths.Add(filePath);
                        CDtDefines.Logger.LogComment(
                            15,
                            "OutputSelectedFilePathGet:{0} at {1}",
                            filePath,
                            this.GetType().Name + "." + CIwLogger.GetMethodName(
                            "getWorkingFolderSelectedItemPath"));
                    }
                }
            }

            // Same rule as the other loops: a shown error dialog cancels the run and clears the
            // paths.
            if (showConvertErrorDialog())
            {
                resultData.Result = DtResultType.Cancel;
                filePaths.Clear();
            }

            if (filePaths.Count != 0)
            {
                resultData.Result = DtResultType.Success;
                resultData.DetailData = filePaths;
            }
            return resultData;
        }

        /// <summary>
        /// create OutputBarException
        /// </summary>
        /// <param name="i_innerException">innerException</param>
        /// <param name="i_lowerData">LowerData</param>
        /// <returns>OutputBarException</returns>
        private static CDtOutputBarException createOutputBarException(Exception i_innerException, string i_lowerData)
        {
            // The module ID is looked up from this class's namespace, so every error built here
            // carries the same module ID.
            string moduleID = CDtBrowserModuleIDManager.Instance.GetProperty(
                    MethodBase.GetCurrentMethod().DeclaringType.Namespace);
            // Converts the short code, such as "103", into the number form stored on the
            // exception.
            string errorCode = CDtBrowserErrorCodeManager.Instance.GetPropertyNumber(i_lowerData);
            return new CDtOutputBarException(i_innerException.Message, i_innerException, moduleID, errorCode);
        }

        /// <summary>
        /// create OutputBarException
        /// </summary>
        /// <param name="i_message">message</param>
        /// <returns>OutputBarException</returns>
        private static CDtOutputBarException createOutputBarException(string i_message)
        {
            // Used where there is only a message and no exception, for example when convertPdf
            // cannot get a target path or the conversion reports failure.
            return new CDtOutputBarException(i_message);
        }

        /// <summary>
        /// MakePdf Time Out Handler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">CDtTimeoutEventArgs type</param>
        protected void MakePdfTimeOutHandler(object sender, CDtTimeoutEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("MakePdfTimeOutHandler"));
                // Hands the timeout to the PDF manager, together with the view model and the
                // current dialog.
                CDtConvertPdfManager.Instance.MakePdfTimeOutHandler(this.LogicViewModel, ProgressDialog, e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("MakePdfTimeOutHandler"));
            }
        }

        /// <summary>
        /// Progress Dialog Progress Changed Event Handler
        /// </summary>
        /// <param name="i_sender">sender</param>
        /// <param name="i_args">CDtProgressChangedArgs type</param>
        protected void ProgressDialogProgressChangedEventHandler(
            object i_sender,
            CDtProgressChangedArgs i_args)
        {
            // Only the progress dialog, used when OCR is set, has a progress bar. With the copy
            // dialog these updates are dropped. Invoke runs the update through the agent that
            // created the dialog.
            if (this.ProgressDialog is CDtProgressDialog)
            {
                this.LogicViewModel.Agent.Invoke(
                    new UpdateDialogProgressBarDelegate(updateDialogProgressBar),
                    new object[] { i_args });
            }
        }

        /// <summary>
        /// convert Pdf
        /// </summary>
        /// <param name="i_filePath">filePath</param>
        /// <param name="i_viewItemInfo">Data passed from Source to setting dialog</param>
        /// <returns>convertPdf result</returns>
        private CDtResultData convertPdf(string i_filePath, IDtViewItemInfo i_viewItemInfo)
        {
            CDtResultData resultData = new CDtResultData();

            // check cancel
            if (Worker.CancellationPending)
            {
                resultData.Result = DtResultType.Cancel;
                return resultData;
            }
            if (null != CancellationTokenSource && CancellationTokenSource.IsCancellationRequested)
            {
                resultData.Result = DtResultType.Cancel;
                return resultData;
            }
            
            // The manager chooses the output PDF path for the source file. An empty answer becomes
            // an Error with code "121" before any conversion starts.
            string pdfFilePath = CDtConvertPdfManager.Instance.GetConvertFilePath(i_filePath, i_viewItemInfo);
            if (string.IsNullOrEmpty(pdfFilePath))
            {
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;

                string errorCode = "121";
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    null, 
                    "MG_FLV_0093",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(errorCode));

                resultData.DetailData = createOutputBarException(resultData.ErrorMessage);

                return resultData;
            }
            // Update process information
            Worker.ReportProgress(0, System.IO.Path.GetFileName(pdfFilePath));
            var makePdfTimeOutHandler = new EventHandler<CDtTimeoutEventArgs>(MakePdfTimeOutHandler);
            var progressDialogProgressChangedEventHandler =
                new EventHandler<CDtProgressChangedArgs>(ProgressDialogProgressChangedEventHandler);
            try
            {
                // convert
                resultData = CDtConvertPdfManager.Instance.Convert(
                    pdfFilePath,
                    new string[] { i_filePath },
                    m_pdfCreationSettings,
                    m_tiffCreationSettings,
                    m_ocrLanguage,
                    m_isOrientationCorrection,
                    m_isSkewCorrection,
                    makePdfTimeOutHandler,
                    progressDialogProgressChangedEventHandler,
                    CancellationTokenSource.Token);            
			}
			catch (CDtOverSPdfLimitPageSizeException ex)
			{
				// Only the OCR path turns this exception into an Error result with code "031".
				// Otherwise it is rethrown to the DoWork handler.
				if (m_ocrLanguage != null)
				{
					//Obtained Error Output.log when Throw Exception(start)
                    CDtDefines.Logger.LogError(
                        "CDtOverSPdfLimitPageSizeException:Message = {0}, ReturnCode = {1}",
                        ex.Message, ex._ReturnCode);
					//Obtained Error Output.log when Throw Exception(end)

					resultData.Result = DtResultType.Error;
					resultData.ErrorType = DtResultErrorType.Error;

					string errorCode = "031";
					resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
						ex, 
						"MG_FLV_0325",
						CDtBrowserErrorCodeManager.Instance.GetProperty(errorCode));

					resultData.DetailData = createOutputBarException(ex, errorCode);
				}
				else
				{
					throw ;
				}
				// Because Convert threw, resultData is still the object created at the start of
				// this method, now filled with the error.
				return resultData;
			}

            if (!DtResultType.Success.Equals(resultData.Result))
            {
                // On a non-success result, DetailData is replaced by an exception built from the
                // result's message.
                resultData.DetailData = createOutputBarException(resultData.ErrorMessage); 
                return resultData;
            }

            // On success, DetailData holds one result entry per input file. Only the first entry
            // whose path matches the source is considered.
            Collection<CDtImportFile> pdfResultFiles = resultData.DetailData as
                Collection<CDtImportFile>;
            if (pdfResultFiles != null && pdfResultFiles.Count > 0)
            {
                // Get error for the file required to download.
                Collection<CDtImportFile> errorFiles = new Collection<CDtImportFile>();
                foreach (CDtImportFile file in pdfResultFiles)
                {
                    if (file.FilePath.Equals(i_filePath))
                    {
                        errorFiles.Add(file);
                        break;
                    }
                }

                bool isConvertDocument = false;
                foreach (CDtImportFile file in errorFiles)
                {
                    // Every matched entry is added to the shared error list, warnings included.
                    // Only a result outside the three warning kinds marks the conversion as failed
                    // for this file.
                    if (file.Result != DtImportResult.ValidationCheckWarning &&
                        file.Result != DtImportResult.WarningSecurity &&
                        file.Result != DtImportResult.SPdfLimitPageSizeError)
                    {
                        isConvertDocument = true;
                    }
                    CDtFaxItemWrapper faxItemwrapper = i_viewItemInfo as CDtFaxItemWrapper;
                    if (faxItemwrapper != null)
                    {
                        // Fax entries store their display name instead of the path, so the error
                        // dialog can name the file.
                        file.FilePath = faxItemwrapper.DisplayFileLeafName;
                    }
                    m_resultErrorList.Add(file);
                }

                // Example: an entry with ValidationCheckWarning still counts as success, and
                // DetailData becomes the PDF path. With any other result, DetailData keeps the
                // result collection.
                if (!isConvertDocument)
                {
                    //success
                    resultData.DetailData = pdfFilePath;
                    return resultData;
                }
            }
            else
            {
                // An empty or missing result collection counts as plain success.
                resultData.DetailData = pdfFilePath;
				return resultData;
            }
            return resultData;
        }

        /// <summary>
        /// create CopyDialog
        /// </summary>
        private void createCopyDialog()
        {
            //message
            object[] inputParam = new object[6];
            // Dialog parameters: slots 0 and 1 are null, slot 2 is the cancel handler, slot 3 the
            // worker, slot 4 the localized message and slot 5 the token source. Reading
            // CancellationTokenSource here creates the source if needed, so the cancel button
            // handler can find it.
            inputParam[0] = null;
            inputParam[1] = null;
            inputParam[2] = new RoutedEventHandler(this.copyDialogCancelButtonClickEventHandler);
            inputParam[3] = Worker;
            inputParam[5] = CancellationTokenSource;

            CDtDialogData dialogData = null;
            // Without an OCR language the copy dialog is used. With one the progress dialog is
            // used, and its bar is driven by updateDialogProgressBar.
            if (m_ocrLanguage == null || m_ocrLanguage.Count == 0)
            {
                inputParam[4] = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0010");
                dialogData = new CDtDialogData(
                    LogicViewModel.Agent.OwnerWindow,
                    CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0011"),
                    null,
                    inputParam);
                ProgressDialog = CDtDialogHelper.CreateDialogBaseInstance(
                    typeof(CDtCopyDialog),
                    dialogData);
            }
            else
            {
                inputParam[4] = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0046_0003");
                dialogData = new CDtDialogData(
                    LogicViewModel.Agent.OwnerWindow,
                    CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0046_0001"),
                    null,
                    inputParam);                    
                ProgressDialog = CDtDialogHelper.CreateDialogBaseInstance(
                    typeof(CDtProgressDialog),
                    dialogData);
            }
        }

        /// <summary>
        /// show CopyDialog
        /// </summary>
        private void ShowCopyDialog()
        {
            // Shows the dialog only if ProgressDialog is a CDtDialogBase.
            CDtDialogBase dialog = this.ProgressDialog as CDtDialogBase;
            if (dialog != null)
            {
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// GetSelectedFilePaths ProgressChanged EventHandler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">ProgressChangedEventArgs type</param>
        private void GetSelectedFilePathsProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
        {
            if (e == null)
            {
                e = CDtBrowserUtility.ValidateArgument<ProgressChangedEventArgs>(e, "e");
            }

            // Both dialog kinds show the file name taken from UserState. The copy dialog is
            // checked first and returns early.
            CDtCopyDialog copyDialog = this.ProgressDialog as CDtCopyDialog;
            CDtProgressDialog progressDialog = this.ProgressDialog as CDtProgressDialog;
            if (copyDialog != null)
            {
                copyDialog.FileName = e.UserState as string;
                return;
            }
            
            if (progressDialog != null)
            {
                progressDialog.FileName = e.UserState as string;
            }
        }

        /// <summary>
        /// update Dialog ProgressBar
        /// </summary>
        /// <param name="i_args">CDtProgressChangedArgs type</param>
        private void updateDialogProgressBar(CDtProgressChangedArgs i_args)
        {
            CDtProgressDialog progressDialog = this.ProgressDialog as CDtProgressDialog;
            if (i_args != null && progressDialog != null)
            {
                // Progress 0 reveals the bar and sets the operation message without setting a
                // value. Example: 50 sets the bar to 50. Negative values and values over 100 are
                // ignored.
                if (i_args.Progress == 0)
                {
                    progressDialog.ProgressBar.Visibility = Visibility.Visible;
                    progressDialog.OperationMessage = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0046_0004");
                    return;
                }
                else if (i_args.Progress > 0 && i_args.Progress <= 100)
                {
                    progressDialog.ProgressBar.Value = i_args.Progress;
                }
            }
        }

        /// <summary>
        /// copyDialog Cancel ButtonClick EventHandler
        /// </summary>
        /// <param name="i_sender">event sender</param>
        /// <param name="i_e">RoutedEventArgs type</param>
        protected override void copyDialogCancelButtonClickEventHandler(
            object i_sender, RoutedEventArgs i_e)
        {
            // Runs the base cancel handling first, then triggers the token so conversions that
            // received it can stop.
            base.copyDialogCancelButtonClickEventHandler(i_sender, i_e);
            // cancel
            if (m_cancelTokenSource != null && !m_cancelTokenSource.IsCancellationRequested)
            {
                try
                {
                    // Cancel can throw, for example after Dispose or when a registered callback
                    // throws. Such failures are logged instead of propagated from the button
                    // handler.
                    m_cancelTokenSource.Cancel();
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
            }          
        }

        /// <summary>
        /// Check Convert Error ,Show ErrorDialog.
        /// </summary>
        /// <returns>Is success.</returns>
        private bool showConvertErrorDialog()
        {
            bool isSuccess = false;
            // Returns true only when errors were collected, the manager's check confirms them and
            // the error dialog was shown. The item loops treat true as a cancel.
            if (m_resultErrorList != null && m_resultErrorList.Count > 0)
            {
                ShowMessageBoxDelegate show = new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox);
                if (CDtConvertPdfManager.Instance.CheckConvertError(m_resultErrorList, ProgressDialog, LogicViewModel, show))
                {
                    CDtOutputCommandUtility.ShowConvertErrorDialog(LogicViewModel, ProgressDialog,
                    m_resultErrorList);
                    isSuccess = true;
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Check Old Annotation.
        /// </summary>
        /// <param name="i_filePath">File Path</param>
        /// <returns>Result.</returns>
        private CDtResultData checkOldAnnotation(string i_filePath)
        {
            CDtDefines.Logger.LogLocalFunctionStart(
                this.GetType().Name + "." + CIwLogger.GetMethodName(
                "checkOldAnnotation"));
            CDtResultData result = new CDtResultData();
            // Runs only when the argument flag asked for it, and only until the warning has been
            // shown once. After that, this instance skips the check for all later files and runs.
            if (m_isCheckOldAnnotation && !m_annotationMessageShow)
            {
                IDtDesktopDocumentModelWrapper wrapper = null;
                try
                {
                    // Only PDF and IWB files are opened. Other files return the default result
                    // right away.
                    if (CDtBrowserCheckUtility.IsPdf(i_filePath) ||
                        CDtBrowserCheckUtility.IsIwb(i_filePath))
                    {
                        try
                        {
                            wrapper = CDtDesktopDocumentModelWrapperCreator.CreateInstance();
                            wrapper.DocumentFilePath = i_filePath;
                            wrapper.OpenForPreview();
                        }
                        catch (CDtNeedPasswordException)
                        {
                            // A password-protected document skips the check. The outer finally
                            // block still disposes the wrapper.
                            return result;
                        }

                        // The warning is shown at most once and the default result is returned, so
                        // the export continues after the message.
                        if (wrapper.IsNeedPieceInfoConversion)
                        {
                            string errorCode = CDtOutputBarException.GetErrorCode("011");
                            CDtMessageData data = CDtBrowserMessageBoxHelper.GetMessageData(
                                "MG_OTB_0169",errorCode);
                            CDtBrowserMessageBoxHelper.ShowMessageBox(
                                this.LogicViewModel.Agent.OwnerWindow, data);
                            m_annotationMessageShow = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    // Any other failure gives an Error result without message data, and the
                    // calling loop returns it and stops.
                    result.Result = DtResultType.Error;
                }
                finally
                {
                    if (null != wrapper)
                    {
                        // Close is called only if the document actually opened. Dispose is called
                        // whenever a wrapper was created.
                        if (wrapper.IsOpen)
                        {
                            CDtDefines.Logger.LogComment(
                                15,
                                "IDtDesktopDocumentModelWrapper:Close at {0}",
                                this.GetType().Name + "." + CIwLogger.GetMethodName(
                                "checkOldAnnotation"));
                            wrapper.Close();
                        }
                        CDtDefines.Logger.LogComment(
                            15,
                            "IDtDesktopDocumentModelWrapper:Dispose at {0}",
                            this.GetType().Name + "." + CIwLogger.GetMethodName(
                            "checkOldAnnotation"));
                        wrapper.Dispose();                       
                    }
                    CDtDefines.Logger.LogLocalFunctionEnd(
                        this.GetType().Name + "." + CIwLogger.GetMethodName(
                        "checkOldAnnotation"));
                }
            }
            return result;
        }

        /// <summary>
        /// Executes an export PdfPage
        /// </summary>
        /// <param name="i_fileItemAddress">FileItemAddress</param>
        /// <param name="i_filePath">FilePath</param>
        /// <param name="io_resultData">io_ResultData</param>
        /// <returns>FilePath</returns>
        private string exportPdfPage(string i_fileItemAddress, string i_filePath, CDtResultData io_resultData)
        {
            var editorProcessManager = LogicViewModel.EditorProcessManager;
            // Asks the editor process to export the item's page into a newly created temp folder.
            var ipcResultData = editorProcessManager.ExportPdfPage(
                i_fileItemAddress,
                i_filePath,
                CDtFileCacheManager.CreateDragDropTempFolder());

            // Copies the editor's status into io_resultData, which the caller inspects after the
            // call.
            ipcResultData.GetResultData(io_resultData);

            if (io_resultData.Result == DtResultType.Success)
            {
                // A success can still carry a message ID. That message is shown on the UI thread
                // through Agent.Invoke.
                if (!string.IsNullOrEmpty(ipcResultData.ErrorMessageID))
                {
                    this.LogicViewModel.Agent.Invoke(DispatcherPriority.Normal,
                         new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox),
                         this.LogicViewModel.Agent.OwnerWindow,
                         CDtMessageDataCommon.CreateBrowserMessageData(
                             null,
                             ipcResultData.ErrorMessageID,
                             ipcResultData.ErrorCode));
                }

                CDtPdfEditingInfomation divideData = ipcResultData.DetailData as CDtPdfEditingInfomation;
                if (divideData != null)
                {
                    // When editing info is returned, its divided file path replaces the original
                    // path.
                    return divideData.DivideFilePath;
                }
            }
            else if (io_resultData.Result == DtResultType.Error)
            {
                if (ipcResultData.InnerException is System.Net.WebException)
                {
                    // Rethrown so the DoWork handler's WebException branch builds the message.
                    // getFilePaths has no matching catch for it.
                    throw ipcResultData.InnerException;
                }
                else if (!string.IsNullOrEmpty(ipcResultData.ErrorMessageID))
                {
                    // Other errors get message data on the shared result. The caller then sees
                    // Error and stops its loop.
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                       ipcResultData.InnerException,
                       ipcResultData.ErrorMessageID,
                       ipcResultData.ErrorCode);
                }
            }

            // Reached on an error without a WebException, or on success without editing info. The
            // original path is returned in both cases.
            return i_filePath;
        }

        /// <summary>
        /// Releases the cancellation token source.
        /// </summary>
        /// <param name="disposing">true to release managed resources</param>
        private void Dispose(bool disposing)
        {
            // Only the token source is released, and only when disposing is true.
            if (disposing && m_cancelTokenSource != null)
            {
                m_cancelTokenSource.Dispose();
            }
        }
        #endregion

        #region Private delegate method
        /// <summary>
        /// Defines delegate
        /// </summary>
        private delegate void createCopyDialogDelegate();

        /// <summary>
        /// Defines delegate
        /// </summary>
        private delegate void closeCopyDialogDelegate();

        /// <summary>
        /// Defines delegate
        /// </summary>
        /// <param name="filePath">file path.</param>
        /// <param name="sourceFileList">source file list.</param>
        /// <param name="i_pdfCreationSettings">Pdf Creation Settings.</param>
        /// <param name="i_tiffCreationSettings">Tiff Creation Settings.</param>
        /// <param name="i_timeOutEventArgs">receives timeoutEventArgs.</param>
        /// <returns>DtResultType</returns>
        private delegate CDtResultData convertPdfDelegate(
            string filePath,
            string[] sourceFileList,
            CDtPdfCreationSettings i_pdfCreationSettings,
            CDtTiffCreationSettings i_tiffCreationSettings,
            EventHandler<CDtTimeoutEventArgs> i_timeOutEventArgs);

        /// <summary>
        /// Defines delegate
        /// </summary>
        /// <param name="filePath">file path.</param>
        /// <param name="itemWrapper">CDtFaxItemWrapper.</param>
        /// <param name="i_cancellationToken">CancellationToken.</param>
        /// <returns>DtResultType</returns>
        private delegate CDtResultData faxLibPdfConvertDelegate(
            string filePath,
            CDtFaxItemWrapper itemWrapper,
            CancellationToken i_cancellationToken);
        #endregion
    }
}
