/*
 * Converts selected documents to JPEG images and uploads the results into the current navigation
 * folder, building on the PDF conversion command it derives from. Execute wires the worker's
 * progress, completion and work handlers, starts the worker and shows a modal copy dialog.
 * PrepareControlPdf picks the target item and sets the single-or-multiple flag. ControlPdf, for a
 * view item, makes a cache folder, runs CDtFileMaker.MakeJpeg with the stored JPEG settings,
 * reports per-file errors and imports the produced JPEG files through CDtParallelFileImporter.
 * UploadPdf does no work, because the upload already happens inside ControlPdf. MainFinally
 * removes the cache folders that ControlPdf recorded.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.SettingDialog;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Common.Data;
using Selnevel.iW.Common.Library.Log;

#pragma warning disable 1591

namespace Selnevel.elroVo.Browser.Command.Output
{
    #region class CDtJpegConvertCommand
    /// <summary>
    /// This class having the logic for control Jpeg.
    /// </summary>
    [CLSCompliant(false)]
    public class CDtJpegConvertCommand : CDtPdfConvertCommand
    {
        #region #m_errorList List of error files
        /// <summary>
        /// List of error files.
        /// </summary>
        private Collection<CDtImportFile> m_errorList = new Collection<CDtImportFile>();
        #endregion List of error files

        #region #m_jpegSettings Jpeg setting
        /// <summary>
        /// Jpeg setting.
        /// </summary>
        private CDtJpegSettingsData m_jpegSettings;
        #endregion Jpeg setting

        #region #m_uplaodResultData Result data for up loading
        /// <summary>
        /// Result data for up loading.
        /// </summary>
        private CDtResultData m_uplaodResultData = new CDtResultData();
        #endregion Result data for up loading

        #region #m_cacheFolderPathList Cache folder name for work
        /// <summary>
        /// Cache folder name for work.
        /// </summary>
        private IList<string> m_cacheFolderPathList = new List<string>();
        #endregion Cache folder name for work

        #region #ReservedType It returns reserved type
        /// <summary>
        /// Gets the reserved type.
        /// </summary>
        /// <value>Jpeg.</value>
        protected override DtReservedType ReservedFileType
        {
            // Tells the base conversion logic to treat this command's output as the JPEG reserved
            // type rather than PDF.
            get { return DtReservedType.Jpeg; }
        }
        #endregion It returns reserved type

        #region #ConvertExtension It returns convert file extension
        /// <summary>
        /// Gets the convert extension.
        /// </summary>
        /// <value>The convert extension.</value>
        protected override string ConvertExtension
        {
            // Extension used for the converted output files; it includes the leading dot.
            get { return ".jpg"; }
        }
        #endregion It returns convert file extension

        #region #UploadResultData Result data
        /// <summary>
        /// Gets the upload result data.
        /// </summary>
        /// <value>The result data.</value>
        internal CDtResultData UploadResultData
        {
            // Exposes the field as is; nothing in this class assigns it after construction.
            get { return m_uplaodResultData; }
        }
        #endregion Result data
      
        #region #CDtJpegConvertCommand(~) The constructor
        /// <summary>
        /// Initializes a new instance of the
        /// Selnevel.elroVo.Browser.Command.Output.CDtJpegConvertCommand
        /// class.
        /// </summary>
        /// <param name="i_logicViewModel">The viewmodel of logic layer.</param>
        /// <param name="i_commandParameter">Parameter of command.</param>
        /// <param name="i_parentNavigationTreeItem">
        /// The folder that navigation tree item.
        /// </param>
        /// <param name="i_targetViewItemInfoList">
        /// The target view item info list.
        /// </param>
        /// <param name="i_data">The setting value.</param>
        /// <exception cref="iW.Common.Exception.CIwNullArgumentException">
        /// i_data argument is null.
        /// </exception>
        public CDtJpegConvertCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationTreeItem,
            IList<IDtViewItemInfo> i_targetViewItemInfoList,
            CDtJpegSettingsData i_data)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem)
        {
            // The try/finally only guarantees that the end-of-constructor log line is written even
            // when argument validation throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // ValidateArgument is reached only for a null i_data; the documented
                // CIwNullArgumentException then leaves the constructor, so m_jpegSettings is never
                // left null by a finished constructor.
                if (i_data == null)
                {
                    i_data = CDtBrowserUtility.ValidateArgument<CDtJpegSettingsData>(i_data, "i_data");
                }

                // The target list is stored before anything else so that PrepareControlPdf can
                // later read its first entry and its count.
                this.SetTargetViewItemInfoList(i_targetViewItemInfoList);

                // These settings are read again on every ControlPdf call, so changing the caller's
                // settings object after construction affects later conversions.
                this.m_jpegSettings = i_data;
                // The conversion type is fixed here to one output per document; PrepareControlPdf
                // still handles the all-in-one type and any other type.
                this.ConvertType = DtPdfConvertType.OneDocumentToOnePdf;

                // The dialog receives the cancel-button handler, the worker and the cancellation
                // token source, so the dialog can both stop the worker and signal the token that
                // ControlPdf checks.
                CDtDialogData dialogData = new CDtDialogData(
                    this.OwnerWindowInfo.OwnerWindow, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0037"), null,
                    new object[] { null, null, new RoutedEventHandler(this.CopyDialogCancelButtonClickEventHandler), this.Worker, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0038"), this.CancellationTokenSource });

                // The dialog is only created here; Execute shows it after the worker has started.
                this.ProgressDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), dialogData);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }
        #endregion The constructor

        #region #Execute() Executes the command
        /// <summary>
        /// Executes the command.
        /// </summary>
        public override void Execute()
        {
            try
            {
                // The performance timer is started here under the "JpegConvertCommand" label.
                CDtDefines.Logger.LogPerformanceStart("JpegConvertCommand");

                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));

                // All three handlers are attached before RunWorkerAsync so that no progress report
                // or completion can be raised before they are in place.
                this.Worker.ProgressChanged += new ProgressChangedEventHandler(this.progressChangedEventHandler);
                this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CompletedEventHandler);
                // The work itself runs in the base class's DoControlPdfWorkEventHandler; the
                // overrides in this class are what make that work produce JPEG files.
                this.Worker.DoWork += new DoWorkEventHandler(this.DoControlPdfWorkEventHandler);
                // RunWorkerAsync returns at once, and the worker keeps running while the next line
                // blocks.
                this.Worker.RunWorkerAsync();

                // ShowDialog is modal and does not return until the dialog is closed, so Execute
                // ends only after the dialog goes away.
                this.ProgressDialog.ShowDialog();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
            }
        }
        #endregion Executes the command

        #region #PrepareControlPdf() Prepares for controling PDF
        /// <summary>
        /// Prepares for controlling PDF.
        /// </summary>
        /// <returns>The result data.</returns>
        protected override CDtResultData PrepareControlPdf()
        {
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("PrepareControlPdf"));

                // The first entry becomes the insert target, so the target list must hold at least
                // one item or the indexer throws.
                this.TargetInsertItem = this.TargetViewItemInfoList[0];

                if (this.ConvertType == DtPdfConvertType.OneDocumentToOnePdf)
                {
                    // Sorting the file item wrappers happens only for the one-document-per-output
                    // mode.
                    this.getSortedFileItemWrappers();
                    // The flag is true only when more than one view item is selected, for example
                    // 3 items give true and 1 item gives false.
                    this.IsFilesFlg = this.TargetViewItemInfoList.Count > 1 ? true : false;
                }
                else if (this.ConvertType == DtPdfConvertType.AllDocumentToOnePdf)
                {
                    // All documents go into a single output, so the flag is always false in this
                    // mode.
                    this.IsFilesFlg = false;
                }
                else
                {
                    // And so more.
                    resultData.Result = DtResultType.None;
                    // Any other conversion type ends preparation early with a result of None; the
                    // finally block still logs it.
                    return resultData;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("PrepareControlPdf"),
                    "Result = {0}", resultData.Result);
            }

            // On the two known types the result is returned exactly as the constructor of
            // CDtResultData left it.
            return resultData;
        }
        #endregion Prepares for controlling PDF

        #region #ControlPdf(~) ControlPdf for Jpeg
        /// <summary>
        /// Jpeg control.
        /// </summary>
        /// <param name="i_viewItemInfo">Theeti view item information.</param>
        /// <param name="io_resultData">The result data.</param>
        /// <returns>The result loop type.</returns>
        /// <exception cref="iW.Common.Exception.CIwNullArgumentException">
        /// i_viewItemInfo argument is null.-or-
        /// io_resultData argument is null.
        /// </exception>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override DtResultLoopType ControlPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("ControlPdf"));

                // Argument checks run before any work, so a null item or result object stops the
                // call through ValidateArgument.
                if (i_viewItemInfo == null)
                {
                    i_viewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_viewItemInfo, "i_viewItemInfo");
                }

                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                // Cancellation is checked in two places: the worker's pending flag and the token
                // source shared with the progress dialog. Either one ends the loop with a Cancel
                // result.
                if (this.Worker.CancellationPending)
                {
                    io_resultData.Result = DtResultType.Cancel;
                    return DtResultLoopType.Break;
                }

                // The token source is checked for null here, but later code passes its Token to
                // the JPEG settings without a check.
                if (this.CancellationTokenSource != null && this.CancellationTokenSource.IsCancellationRequested)
                {
                    io_resultData.Result = DtResultType.Cancel;
                    return DtResultLoopType.Break;
                }

                // A fresh cache folder is made for each item, and if this fails its result is
                // copied into io_resultData and the loop stops.
                CDtResultData result = this.CreateTempFolder();

                if (!DtResultType.Success.Equals(result.Result))
                {
                    io_resultData.SetResultData(result);
                    return DtResultLoopType.Break;
                }

                // The folder is recorded as soon as it exists, so MainFinally can delete it even
                // when a later step in this call returns early or throws.
                this.m_cacheFolderPathList.Add(this.CacheFolderPath);

                // GetTargetFilePath fills TargetFilePathList; any outcome other than Proceed, such
                // as a skip or a break, is handed straight back to the caller.
                DtResultLoopType returnValue = this.GetTargetFilePath(i_viewItemInfo, io_resultData);
                if (!DtResultLoopType.Proceed.Equals(returnValue))
                {
                    return returnValue;
                }

                // The source list feeds both the log line and the JPEG maker, and its first entry
                // is later matched against the error list.
                string[] sourcePathList = this.GetSourceFileList();

                CDtDefines.Logger.LogComment(
                    15u, "CDtFileMaker:MakeJpeg {0} SourceCount={1} at {2}",
                    this.TargetFilePathList[0], sourcePathList.Length,
                    this.GetType().Name + "." + CIwLogger.GetMethodName("ControlPdf"));

                EventHandler<CDtTimeoutEventArgs> timeOutHandler = new EventHandler<CDtTimeoutEventArgs>(this.MakePdfTimeOutHandler);

                // The first target path is the output location; the timeout handler and the
                // cancellation token let the maker stop a long or cancelled conversion.
                CDtMakeJpegSettings settings = new CDtMakeJpegSettings(
                    this.TargetFilePathList[0], sourcePathList, CDtLogicViewModelUtility.GetReduceLargePaperSize(), timeOutHandler, this.CancellationTokenSource.Token);

                settings.ColorMode = this.m_jpegSettings.SelectedColorMode;
                settings.IsDrawAnnotation = this.m_jpegSettings.IsDrawAnnotation;
                settings.QualityLevel = this.m_jpegSettings.SelectedQuality;
                // The resolution is converted with the invariant culture, so a value of "300"
                // becomes 300.0 whatever decimal separator the user's culture uses.
                settings.Resolution = Convert.ToDouble(this.m_jpegSettings.SelectedResolution, CultureInfo.InvariantCulture);
                // Asks the maker to clear its partial output files when it is interrupted.
                settings.IsClearFilesAtInterruption = true;

                CDtMakeJpegResult makeResultJpeg = CDtFileMaker.MakeJpeg(settings);
                // The error list is replaced by the maker's list on each call rather than added
                // to, so it only holds errors from the current conversion.
                this.m_errorList = makeResultJpeg.ErrorInputFiles;

                if (!DtMakeFileResult.Success.Equals(makeResultJpeg.MakeResult))
                {
                    // With ERROR_INPUTFILE, a first error of PasswordCancel ends the loop as a
                    // cancel; an empty error list is a general error; any other first error falls
                    // through to the per-file error block below.
                    if (DtMakeFileResult.ERROR_INPUTFILE.Equals(makeResultJpeg.MakeResult))
                    {
                        if (this.m_errorList.Count > 0)
                        {
                            if (this.m_errorList[0].Result.Equals(DtImportResult.PasswordCancel))
                            {
                                io_resultData.Result = DtResultType.Cancel;
                                return DtResultLoopType.Break;
                            }
                        }
                        else
                        {
                            // The input-file error was reported with no file to show, so a fixed
                            // error message with code "001" is built instead.
                            io_resultData.Result = DtResultType.Error;
                            io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                null, "MG_FLV_0347", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
                            return DtResultLoopType.Break;
                        }
                    }
                    else if (DtMakeFileResult.Cancel.Equals(makeResultJpeg.MakeResult))
                    {
                        // A cancel reported by the maker is treated like a user cancel.
                        io_resultData.Result = DtResultType.Cancel;
                        return DtResultLoopType.Break;
                    }
                    else
                    {
                        // Any other failing result from the maker becomes a general conversion
                        // error with code "011".
                        io_resultData.Result = DtResultType.Error;
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                            null, "MG_FLV_0019", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("011") });
                        return DtResultLoopType.Break;
                    }
                }

                // This block runs after a successful make with errors, or after ERROR_INPUTFILE
                // whose first error was not PasswordCancel.
                if (this.m_errorList.Count > 0)
                {
                    ShowMessageBoxDelegate showMessageBoxDelegate = new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox);
                    Collection<CDtImportFile> importFileMultiList = new Collection<CDtImportFile>();
                    // At most one entry is collected: the first error whose path equals the first
                    // source file. The loop then stops, and the list stays empty if no path
                    // matches.
                    foreach (CDtImportFile errorImportFile in this.m_errorList)
                    {
                        if (errorImportFile.FilePath.Equals(sourcePathList[0]))
                        {
                            importFileMultiList.Add(errorImportFile);
                            break;
                        }
                    }

                    // When CheckConvertError returns false, the item ends with Proceed. No detail
                    // message is shown, and neither list is cleared.
                    if (!this.CheckConvertError(importFileMultiList, showMessageBoxDelegate))
                    {
                        return DtResultLoopType.Proceed;
                    }

                    // The message is chosen by the first error's result, not by the matched entry.
                    // The error-code key is "2" plus that result as a two-digit number, so a value
                    // of 5 gives the key "205".
                    if (this.m_errorList[0].Result.Equals(DtImportResult.NeedPasswordFile))
                    {
                        // The message box is shown through the logic view model's agent at Normal
                        // priority, with the progress dialog as its owner, instead of being called
                        // directly.
                        this.LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, showMessageBoxDelegate, this.ProgressDialog,
                            new object[] { CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0343", 
                                    new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("2" + CDtBrowserConvertUtility.ParseToString("{0:D2}", (int)this.m_errorList[0].Result)) }) });
                    }
                    else if (this.m_errorList[0].Result.Equals(DtImportResult.NotSupportFileError))
                    {
                        this.LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, showMessageBoxDelegate, this.ProgressDialog,
                            new object[] { CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0344", 
                                    new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("2" + CDtBrowserConvertUtility.ParseToString("{0:D2}", (int)this.m_errorList[0].Result)) }) });
                    }
                    else if (this.m_errorList[0].Result.Equals(DtImportResult.ConvertFileError))
                    {
                        this.LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, showMessageBoxDelegate, this.ProgressDialog,
                            new object[] { CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0345", 
                                    new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("2" + CDtBrowserConvertUtility.ParseToString("{0:D2}", (int)this.m_errorList[0].Result)) }) });
                    }
                    else
                    {
                        this.LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, showMessageBoxDelegate, this.ProgressDialog,
                            new object[] { CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0346", 
                                    new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("2" + CDtBrowserConvertUtility.ParseToString("{0:D2}", (int)this.m_errorList[0].Result)) }) });
                    }

                    // Both lists are cleared after the message so that the next item starts with
                    // no leftover target paths or errors.
                    this.TargetFilePathList.Clear();
                    this.m_errorList.Clear();

                    // Skip is returned here instead of Break, and the caller's loop decides what
                    // comes next.
                    return DtResultLoopType.Skip;
                }

                // A progress state of true makes progressChangedEventHandler switch the dialog to
                // its second message and clear the file name, before the upload starts.
                this.Worker.ReportProgress(0, true);

                // Jpeg upload
                CDtViewItemInfoAdapter targetViewItemInfoAdapter = CDtViewItemInfoAdapter.CreateInstance(
                    CDtBrowserPathUtility.ConcatSeparator(this.NavigationTreeItem.ViewItem.Address),
                    CDtBrowserPathUtility.ConcatSeparator(this.NavigationTreeItem.ViewItem.Location),
                    CDtBrowserPathUtility.ConcatSeparator(this.NavigationTreeItem.ViewItem.IdLocation));

                // The extended properties for the uploaded files are taken from the source view
                // item, so the JPEG files carry that item's properties.
                IList<CDtItemProperty> properties = this.getUpdateFileItemExtendProperties(i_viewItemInfo);

                // The importer is created inside a using block, so it is disposed on every exit,
                // including the early Break below.
                using (
                    CDtParallelFileImporter importer =
                    new CDtParallelFileImporter(
                        this.Worker, this.LogicViewModel, this.OwnerWindowInfo, this.Cabinet,
                        targetViewItemInfoAdapter, makeResultJpeg.JpegFiles, properties, this.ThumbnailsRequest, this.DisplayPropertyException, null))
                {
                    importer.Execute();
                    // The importer's DisplayPropertyException value is copied back so the next
                    // item's importer starts from it.
                    this.DisplayPropertyException = importer.DisplayPropertyException;

                    // Uploaded items and their locations are added to the command's shared lists,
                    // and they build up across all items in the run.
                    if (importer.UploadedItemList != null && importer.UploadedItemList.Count > 0)
                    {
                        foreach (CDtItem uploadedItem in importer.UploadedItemList)
                        {
                            this.UploadedItemList.Add(uploadedItem);
                            this.UploadFilePathList.Add(uploadedItem.Location);
                        }
                    }

                    if (DtResultType.Success.Equals(importer.ResultData.Result))
                    {
                        // On success the target paths are cleared so the next item starts with an
                        // empty list.
                        this.TargetFilePathList.Clear();
                    }
                    else
                    {
                        // On failure the importer's result is copied into the caller's result and
                        // the loop stops.
                        io_resultData.SetResultData(importer.ResultData);
                        return DtResultLoopType.Break;
                    }
                }

                return DtResultLoopType.Proceed;
            }
            catch (OutOfMemoryException ex)
            {
                // Only OutOfMemoryException is caught here; it is logged and turned into an error
                // result with code "021". Any other exception leaves the method after the finally
                // block logs.
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0253",
                    new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("021") });

                return DtResultLoopType.Break;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("ControlPdf"), "Result = {0}", io_resultData.Result);
            }
        }
        #endregion ControlPdf for Jpeg

        #region #UploadPdf(~) Uploads
        /// <summary>
        /// Uploads.
        /// </summary>
        /// <param name="i_viewItemInfo">The eti view item information.</param>
        /// <param name="io_resultData">The result data.</param>
        /// <returns>The result loop type.</returns>
        protected override DtResultLoopType UploadPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            // No upload happens here, because ControlPdf already imports the JPEG files; returning
            // Proceed lets the base loop go on without a second upload.
            return DtResultLoopType.Proceed;
        }
        #endregion Uploads

        #region #UpdateViewItemInfoList(~) Updates the list of viewitem information
        /// <summary>
        /// Updates the list of viewitem information.
        /// </summary>
        /// <param name="i_updateItems">The update items.</param>
        /// <param name="i_doUpdateEmphasisState">The flag of performing update like status.</param>
        /// <param name="io_resultData">The result data.</param>
        /// <exception cref="iW.Common.Exception.CIwNullArgumentException">
        /// io_resultData argument is null.
        /// </exception>
        protected override void UpdateViewItemInfoList(
            IList<CDtItem> i_updateItems, bool i_doUpdateEmphasisState, CDtResultData io_resultData)
        {
            if (io_resultData == null)
            {
                // Only io_resultData is validated; a null update list is logged as a warning and
                // ignored instead of throwing.
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }

            if (i_updateItems == null)
            {
                CDtDefines.Logger.LogWarning("i_updateItems is null.");
                // Returning here also skips setting IsUpdateFileListView.
                return;
            }

            IList<IDtViewItemInfo> insertViewItems = new Collection<IDtViewItemInfo>();

            foreach (CDtItem item in i_updateItems)
            {
                // An item is kept only when its parent folder equals the current navigation folder
                // address, compared case-insensitively, so files uploaded into subfolders are not
                // inserted.
                if (CDtBrowserPathUtility.GetFolderPath(item.Location, CDtBrowserPathUtility.EndsWithSeparator(this.NavigationTreeItem.ViewItem.Address))
                    .Equals(this.NavigationTreeItem.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
                {
                    CDtFileItem fileItem = item as CDtFileItem;

                    // Items that are not file items are ignored, because only file items can be
                    // wrapped for the view.
                    if (fileItem != null)
                    {
                        CDtFileItemWrapper fileItemWrapper = CDtFileItemWrapper.CreateInstance(fileItem, this.ThumbnailsRequest, this.Cabinet, false);

                        insertViewItems.Add(fileItemWrapper);
                    }
                }
            }

            // io_resultData is handed to InsertItems only while it is still a success. Otherwise a
            // throwaway result is passed, so whatever InsertItems writes cannot change the failure
            // already recorded.
            if (io_resultData.Result == DtResultType.Success)
            {
                this.InsertItems(insertViewItems, io_resultData);
            }
            else
            {
                this.InsertItems(insertViewItems, new CDtResultData());
            }

            // The file list view is marked for update even when no item passed the folder filter.
            this.IsUpdateFileListView = true;

            if (i_doUpdateEmphasisState)
            {
                foreach (IDtViewItemInfo viewItemInfo in insertViewItems)
                {
                    CDtFileItemWrapper viewItem = viewItemInfo as CDtFileItemWrapper;

                    if (viewItem != null)
                    {
                        // Each inserted wrapper gets its emphasis state updated and its file info
                        // refreshed, and the same success-only rule for the result object applies
                        // here.
                        CDtMonitorTargetUpdate.UpdateEmphasisState(this.LogicViewModel, this.NavigationTreeItem, viewItem, true);

                        if (io_resultData.Result == DtResultType.Success)
                        {
                            this.ViewItemInfoList.UpdateFileInfo(viewItem, io_resultData);
                        }
                        else
                        {
                            this.ViewItemInfoList.UpdateFileInfo(viewItem, new CDtResultData());
                        }
                    }
                }
            }
        }
        #endregion Updates the list of viewitem information

        #region #MainFinally(~) Function that call last
        /// <summary>
        /// Mains the finally.
        /// </summary>
        /// <param name="i_resultData">The result data.</param>
        protected override void MainFinally(CDtResultData i_resultData)
        {
            // The base clean-up runs first; the cache folders are removed afterwards.
            base.MainFinally(i_resultData);

            foreach (string cacheFolder in this.m_cacheFolderPathList)
            {
                // The existence check skips folders that are already gone, so a path recorded
                // twice or deleted earlier is not deleted again.
                if (Directory.Exists(cacheFolder))
                {
                    CDtBrowserUtility.DeleteTempFolder(cacheFolder);
                }
            }
        }
        #endregion Function that call last

        #region #progressChangedEventHandler(~) Handles the progress change event
        /// <summary>
        /// Handles the progress change event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The <see cref="ProgressChangedEventArgs"/>
        /// instance containing the event data.</param>
        /// <exception cref="iW.Common.Exception.CIwNullArgumentException">
        /// e argument is null.
        /// </exception>
        private void progressChangedEventHandler(object sender, ProgressChangedEventArgs e)
        {
            if (e == null)
            {
                // Runs only for a null e; ValidateArgument then raises the documented exception.
                e = CDtBrowserUtility.ValidateArgument<ProgressChangedEventArgs>(e, "e");
            }

            // The user state is either a file name or a reset flag; each cast gives null when the
            // state is of the other kind.
            string fileName = e.UserState as string;
            bool? valuesReset = e.UserState as bool?;

            // The dialog is cast without a null check, so it has to be the CDtCopyDialog created
            // in the constructor.
            CDtCopyDialog copyDialog = this.ProgressDialog as CDtCopyDialog;

            // A non-empty file name shows the first message together with that name.
            if (!string.IsNullOrEmpty(fileName))
            {
                copyDialog.OperationMessage = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0038");
                copyDialog.FileName = fileName;
            }
            else if (valuesReset != null && true.Equals(valuesReset))
            {
                copyDialog.OperationMessage = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0039");
                copyDialog.FileName = string.Empty;
            }
        }
        #endregion Handles the progress change event
    }
    #endregion class CDtJpegConvertCommand
}
#pragma warning restore 1591
