/*
 * Exports the desktop document as TIFF or JPEG files on a BackgroundWorker while a modal progress
 * dialog holds the UI thread. export turns the chosen detail settings into a CDtExportTiffSettings
 * or CDtExportJpegSettings and wraps them in a private args object with the dialog, library data
 * and T4 processor. It then starts the worker and blocks in ShowDialog. exportWorker calls the
 * facade export for the settings type, and on success it runs the upload and cabinet steps; each
 * outcome ends in args.Result and the inherited m_outputResult. The fields
 * m_cancellationTokenSource and m_pdfExportingDialog are shared by both threads and must be set
 * before the worker starts.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.CommonUI.SettingDialog;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.PdfExport;

namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
    /// <summary>
    /// image processor
    /// </summary>
    internal class CDtExportImageProcessor : CDtExportProcessor
    {
        /// <summary>
        /// Tiff file extension definition
        /// </summary>
        private const string TIFF_SUPPORT_EXT = "*.tiff;*.tif";

        /// <summary>
        /// Jpeg file extension definition
        /// </summary>
        private const string JPEG_SUPPORT_EXT = "*.jpg;*.jpeg";

        /// <summary>
        /// default file name definition
        /// </summary>
        private const string DEFAULT_EXT = ".tiff";

        /// <summary>
        /// setting assistant
        /// </summary>
        private CDtImageDetailSettingAssistant m_detailSettingAssistant;

        /// <summary>
        /// constructor
        /// </summary>
        private CDtExportImageProcessor()
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="i_mainWindow">main window</param>
        /// <param name="i_desktopDocumentModel">desktop document model</param>
        public CDtExportImageProcessor(Window i_mainWindow, CDtDesktopDocumentModel i_desktopDocumentModel)
            : base(i_mainWindow, i_desktopDocumentModel)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtExportImageProcessor." + CIwLogger.GetMethodName(".ctor"), "Argument1 = {0} : Argument2 = {1}", new object[] { i_mainWindow, i_desktopDocumentModel });
                // The assistant is created once for each processor and serves both
                // LoadDetailSettingData and SaveDetailSettingData, so a load and a later save go
                // through the same object.
                this.m_detailSettingAssistant = new CDtImageDetailSettingAssistant();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtExportImageProcessor." + CIwLogger.GetMethodName(".ctor"), null, new object[0]);
            }
        }

        /// <summary>
        /// Export error code
        /// </summary>
        protected override CDtDefines.DtErrorCode ExportErrorCode
        {
            get
            {
                // Reports the image-specific code, 97 in CDtDefines.DtErrorCode, rather than the
                // print or PDF codes.
                return CDtDefines.DtErrorCode.ExportImageError;
            }
        }

        /// <summary>
        /// Common message ID at the error of output
        /// </summary>
        protected override string CommonExportErrorMessageID
        {
            get
            {
                return "MG_ITE_0180";
            }
        }

        /// <summary>
        /// An error message ID at the error of output range designation
        /// </summary>
        protected override string OutputRangeErrorMessageID
        {
            get
            {
                return "MG_ITE_0172";
            }
        }

        /// <summary>
        /// A string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            var s = new StringBuilder();
            // Builds one line from the base text plus the three overridden values, for example
            // "Base: ..., ExportErrorCode: ExportImageError, CommonExportErrorMessageID: ..."; the
            // enum prints by name, not as 97.
            s.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            s.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "ExportErrorCode", this.ExportErrorCode);
            s.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "CommonExportErrorMessageID", this.CommonExportErrorMessageID);
            s.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "OutputRangeErrorMessageID", this.OutputRangeErrorMessageID);
            return s.ToString();
        }

        /// <summary>
        /// Execute an export
        /// </summary>
        /// <param name="i_exportSettings">output setting</param>
        /// <param name="i_libraryFileData">library data</param>
        /// <param name="i_thereforeProcessor">T4 file processing class</param>
        protected override void export(CDtExportSettings i_exportSettings, CDtLibraryFileData i_libraryFileData, CDtT4FileProcessor i_thereforeProcessor)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtExportImageProcessor." + CIwLogger.GetMethodName("export"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[] { i_exportSettings, i_libraryFileData, i_thereforeProcessor });

                // Set it in the background.
                using (var bw = new BackgroundWorker())
                {
                    // Both handlers are attached before RunWorkerAsync, so the completion event
                    // cannot be raised with no listener.
                    bw.DoWork += this.exportWorker;
                    bw.RunWorkerCompleted += this.exportWorkerCompleted;
                    // Without this flag, any CancelAsync call on bw throws
                    // InvalidOperationException instead of setting CancellationPending.
                    bw.WorkerSupportsCancellation = true;

                    // Generate cancel token
                    m_cancellationTokenSource = new CancellationTokenSource();

                    // Output settings
                    CDtExportFileSettings exportSettings = this.createExportFileSettings(i_exportSettings);

                    //Export dialog
                    var exportingDialog = new CDtPdfExportingDialog();

                    // The exporting dialog goes into the window slot of the args. ImageType is
                    // derived from the settings object's runtime type, so it is Tiff or Jpeg here:
                    // createExportFileSettings has already thrown for any other data.
                    CDtExportImageArgs args = new CDtExportImageArgs(exportingDialog, exportSettings, i_libraryFileData, i_thereforeProcessor);
                    // For a temporary output, only the folder part of OutputPath is kept, so
                    // "work\out.tiff" gives "work".
                    if (i_exportSettings.IsTempDirectory)
                    {
                        args.TempDirectoryPath = Path.GetDirectoryName(i_exportSettings.OutputPath);
                    }

                    // Owning the dialog with the main window keeps the progress dialog above it
                    // while ShowDialog runs.
                    exportingDialog.Owner = this.m_mainWindow;
                    // The view model gets both cancel channels: the worker, whose
                    // CancellationPending exportWorker checks once before exporting, and the token
                    // source whose token went into the export settings as CancelToken.
                    exportingDialog.PdfExportingViewModel.IsCancelPossible = true;
                    exportingDialog.PdfExportingViewModel.BackgroundWorker = bw;
                    exportingDialog.PdfExportingViewModel.CancellationTokenSource = m_cancellationTokenSource;

                    // TryFindResource returns null for a missing key, and "as string" also gives
                    // null for a non-string resource, so the title and captions may be null rather
                    // than throw.
                    var windowTitle = Application.Current.TryFindResource("GL_ITE_1028_0001") as string;

                    var cancelCaption = Application.Current.TryFindResource("GL_ITE_1028_0004") as string;

                    // The empty default remains only if ImageType is None, which cannot happen
                    // once createExportFileSettings has returned.
                    var progressMessage = string.Empty;

                    if (args.ImageType == DtExportImageType.Jpeg)
                    {
                        // The JPEG and TIFF progress texts use different resource keys, chosen
                        // from the type of the settings built above.
                        progressMessage = Application.Current.TryFindResource("GL_ITE_1028_0003") as string;
                    }
                    else if (args.ImageType == DtExportImageType.Tiff)
                    {
                        progressMessage = Application.Current.TryFindResource("GL_ITE_1028_0002") as string;
                    }

                    exportingDialog.Title = windowTitle;
                    exportingDialog.PdfExportingViewModel.CancelButtonCaption = cancelCaption;
                    exportingDialog.PdfExportingViewModel.ProgressMessage = progressMessage;

                    //PDF exportingダイアログ処理中に情報の更新
                    this.m_pdfExportingDialog = exportingDialog;

                    // The worker is started before ShowDialog because ShowDialog does not return
                    // until the dialog closes. BackgroundWorker captures the UI synchronization
                    // context here, so the completion handler runs on this thread while the nested
                    // dialog loop pumps messages. The using block disposes bw only after the
                    // dialog has closed.
                    bw.RunWorkerAsync(args);
                    //Show exporting dialog
                    exportingDialog.ShowDialog();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtExportImageProcessor." + CIwLogger.GetMethodName("export"), null, new object[0]);
            }
        }

        /// <summary>
        /// check range setting
        /// </summary>
        /// <param name="i_outputRange">output range</param>
        /// <returns>check result</returns>
        protected override bool checkOutputRangeBookletPrinting(CDtOutputRange i_outputRange)
        {
            // check nothing for images
            return true;
        }

        /// <summary>
        /// load detail setting
        /// </summary>
        /// <param name="i_option">export option</param>
        /// <returns>detail setting data</returns>
        protected override System.Collections.Generic.IList<object> LoadDetailSettingData(CDtExportOption i_option)
        {
            // Starting at null lets the finally block log a null return when LoadData or the loop
            // throws.
            System.Collections.Generic.IList<object> detailSettingData = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtExportImageProcessor." + CIwLogger.GetMethodName("LoadDetailSettingData"), null, new object[0]);

                // If LoadData returns null, the foreach throws NullReferenceException, which the
                // catch below logs and rethrows.
                detailSettingData = this.m_detailSettingAssistant.LoadData();
                foreach (object imageSettingData in detailSettingData)
                {
                    // Each entry is tested against both types. An entry of any other type passes
                    // through untouched and stays in the returned list.
                    CDtTiffSettingsData tiffSettingData = imageSettingData as CDtTiffSettingsData;
                    CDtJpegSettingsData jpegSettingData = imageSettingData as CDtJpegSettingsData;
                    // Only the setting data corresponding to the selected file type is reflected in the annotation flag of the output target setting.
                    if (tiffSettingData != null)
                    {
                        // Every TIFF and JPEG entry has its stored annotation flag overwritten by
                        // the option's IsOutputAnnotation, so the saved value never survives a
                        // load.
                        tiffSettingData.IsDrawAnnotation = i_option.IsOutputAnnotation;
                    }
                    else if (jpegSettingData != null)
                    {
                        jpegSettingData.IsDrawAnnotation = i_option.IsOutputAnnotation;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the failure, and "throw;" then rethrows it with the original stack, so
                // callers still see the exception.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtExportImageProcessor." + CIwLogger.GetMethodName("LoadDetailSettingData"), "Return = {0}", new object[] { detailSettingData });
            }

            return detailSettingData;
        }

        /// <summary>
        /// save detail setting
        /// </summary>
        /// <param name="i_saveSetting">detail setting</param>
        protected override void SaveDetailSettingData(System.Collections.Generic.IList<object> i_saveSetting)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtExportImageProcessor." + CIwLogger.GetMethodName("SaveDetailSettingData"), "Argument1 = {0}", new object[] { i_saveSetting });
                // The list is saved exactly as the caller passed it; the annotation flags set
                // during load are saved along with it.
                this.m_detailSettingAssistant.SaveData(i_saveSetting);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtExportImageProcessor." + CIwLogger.GetMethodName("SaveDetailSettingData"), null, new object[0]);
            }
        }

        /// <summary>
        /// Set the value to be used in the file selection dialog
        /// </summary>
        /// <param name="io_dialogData">Value for use with file selection dialog</param>
        protected override void SetSaveFileDialogData(CDtSaveFileDialogData io_dialogData)
        {
            // Builds the dialog filter as label|pattern pairs, with TIFF first and JPEG second,
            // for example "TIFF label|*.tiff;*.tif|JPEG label|*.jpg;*.jpeg". FindResource throws
            // ResourceReferenceKeyNotFoundException for a missing key, unlike the TryFindResource
            // calls in export.
            string filter = string.Empty;

            // Set the type of file to be filtered to the "save file" dialog filter.
            filter = Application.Current.FindResource("GL_ITE_1016_0015") as string;
            filter += "|";
            filter += TIFF_SUPPORT_EXT;
            filter += "|";
            filter += Application.Current.FindResource("GL_ITE_1016_0016") as string;
            filter += "|";
            filter += JPEG_SUPPORT_EXT;

            io_dialogData.ExportFileType = DtExportFileType.IMAGE;
            io_dialogData.TitleId = "GL_ITE_1016_0017";
            // The default name is built from ".tiff", so the offered file name starts out as a
            // TIFF name even though JPEG is also selectable.
            io_dialogData.DefaultFileName = DocumentOutputFacade.GetExportFileName(DEFAULT_EXT);
            io_dialogData.FilterString = filter;
            io_dialogData.DefaultExt = string.Empty;

            // Both a page range and the whole document are allowed. DtRange and DtAll are combined
            // as flags, and a chosen range is checked through CheckManuscriptPageRangeCallback.
            io_dialogData.CanSetOutputRange = true;
            io_dialogData.ExportRangeFlags = DtOutputRangeMode.DtRange | DtOutputRangeMode.DtAll;
            io_dialogData.CheckExportRangeHandler = this.CheckManuscriptPageRangeCallback;
        }

        /// <summary>
        /// Generate output settings
        /// </summary>
        /// <param name="i_exportSettings">Output settings</param>
        /// <returns>Output settings</returns>
        private CDtExportFileSettings createExportFileSettings(CDtExportSettings i_exportSettings)
        {
            // Kept null until a branch assigns it, so the finally block logs null if this method
            // throws.
            CDtExportFileSettings exportFileSettings = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtExportImageProcessor." + CIwLogger.GetMethodName("createExportFileSettings"), null, new object[0]);

                // Both casts are tried on the same object, and TIFF wins if it matches. Whichever
                // branch runs decides the settings type that ImageType and exportWorker later
                // test.
                CDtTiffSettingsData tiffSettingData = i_exportSettings.DetailSettingData as CDtTiffSettingsData;
                CDtJpegSettingsData jpegSettingData = i_exportSettings.DetailSettingData as CDtJpegSettingsData;

                if (tiffSettingData != null)
                {
                    var tiffExportFileSettings = new CDtExportTiffSettings();
                    tiffExportFileSettings.ColorMode = tiffSettingData.SelectedColorSetting;
                    tiffExportFileSettings.CompressionFormat = tiffSettingData.SelectedCompressionSetting;
                    tiffExportFileSettings.IsDrawAnnotation = tiffSettingData.IsDrawAnnotation;
                    tiffExportFileSettings.Resolution = Convert.ToDouble(tiffSettingData.SelectedResolutionSetting, System.Globalization.CultureInfo.InvariantCulture);

                    exportFileSettings = tiffExportFileSettings;
                }
                else if (jpegSettingData != null)
                {
                    var jpegExportFileSettings = new CDtExportJpegSettings();
                    jpegExportFileSettings.ColorMode = jpegSettingData.SelectedColorMode;
                    // Only JPEG output has the flag for clearing files on interruption; the TIFF
                    // branch sets no such flag.
                    jpegExportFileSettings.IsClearFilesAtInterruption = jpegSettingData.IsClearFilesAtInterruption;
                    jpegExportFileSettings.IsDrawAnnotation = jpegSettingData.IsDrawAnnotation;
                    jpegExportFileSettings.QualityLevel = jpegSettingData.SelectedQuality;
                    jpegExportFileSettings.Resolution = Convert.ToDouble(jpegSettingData.SelectedResolution, System.Globalization.CultureInfo.InvariantCulture);

                    exportFileSettings = jpegExportFileSettings;
                }
                else
                {
                    // Detail data of neither type throws here, before export creates the dialog or
                    // starts the worker. The exception leaves export after its finally block has
                    // logged the end.
                    var e = new System.InvalidOperationException("サポートされていない画像エクスポート操作");
                    CDtDefines.Logger.LogError("{0}", e.Message);
                    throw e;
                }

                if (exportFileSettings != null)
                {
                    // The fields set below are common to both formats. The path and range come
                    // straight from the caller's settings.
                    exportFileSettings.OutputFile = i_exportSettings.OutputPath;
                    exportFileSettings.OutputRange = i_exportSettings.OutputRange;
                    exportFileSettings.OutputEventHandler = this.checkContinueEventHandler;
                    // Reads m_cancellationTokenSource, so export must create the source before
                    // calling this method, as it does; otherwise this throws or ties the export to
                    // an older token.
                    exportFileSettings.CancelToken = m_cancellationTokenSource.Token;
                    // Each export builds a new settings object, so progressChange is subscribed
                    // once for each run rather than piling up.
                    exportFileSettings.ProgressChangedEventHandler += this.progressChange;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtExportImageProcessor." + CIwLogger.GetMethodName("createExportFileSettings"), "Return = {0}", new object[] { exportFileSettings });
            }

            return exportFileSettings;
        }

        /// <summary>
        /// Output processing event (work thread)
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="i_eventArgs">Event information</param>
        private void exportWorker(object i_sender, DoWorkEventArgs i_eventArgs)
        {
            // Starting at null lets both catch blocks tell whether the args were ever read before
            // setting a result on them.
            CDtExportImageProcessor.CDtExportImageArgs exportArgs = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtExportImageProcessor." + CIwLogger.GetMethodName("exportWorker"), "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, i_eventArgs });

                // Result is set to the args object before any work runs. Every exception is caught
                // below, so the completion handler always receives this object with its own Result
                // field filled.
                exportArgs = i_eventArgs.Argument as CDtExportImageProcessor.CDtExportImageArgs;
                i_eventArgs.Result = exportArgs;

                var worker = i_sender as BackgroundWorker;

                // ExportSettings is always one of the two settings types built by
                // createExportFileSettings, both handled as CDtExportFileSettings here for the
                // shared range and path.
                var exportFileSettings = exportArgs.ExportSettings as CDtExportFileSettings;
                // Only an explicit page range prepares the manuscript range; DtAll goes straight
                // to the export.
                if (exportFileSettings.OutputRange.RangeMode == DtOutputRangeMode.DtRange)
                {
                    DocumentOutputFacade.InitializeExportManuscript(exportFileSettings.OutputRange);
                }

                // CancellationPending is checked only this once, before the export starts. A
                // cancel during the export has to come through the CancelToken carried in the
                // settings.
                if (worker.CancellationPending)
                {
                    throw new TaskCanceledException("画像エクスポートをキャンセルしました。");
                }

                // Execute image export
                if (exportArgs.ImageType == DtExportImageType.Jpeg)
                {
                    m_outputResult = DocumentOutputFacade.ExportJpeg(exportArgs.ExportSettings as CDtExportJpegSettings);
                }
                else if (exportArgs.ImageType == DtExportImageType.Tiff)
                {
                    m_outputResult = DocumentOutputFacade.ExportTiff(exportArgs.ExportSettings as CDtExportTiffSettings);
                }
                else
                {
                    var e = new System.InvalidOperationException("サポートされていない画像エクスポート操作");
                    CDtDefines.Logger.LogError("{0}", e.Message);
                    throw e;
                }

                // Post-processing runs only for Success. Any other returned code, Cancel included,
                // marks the worker result Fail and leaves m_outputResult holding what the facade
                // returned.
                if (m_outputResult.Result == DtOutputResultCode.Success)
                {
                    // The dialog's Dispatcher is handed over because this code runs on the worker
                    // thread. If this step or the cabinet update throws TaskCanceledException, the
                    // catch below sees a non-null m_outputResult and only changes its code to
                    // Cancel.
                    CDtExportPostprocessingHelper.UploadTherefore(exportArgs.ThereforeProcessor, exportArgs.Dialog.Dispatcher, exportFileSettings, m_outputResult);
                    CDtExportPostprocessingHelper.UpdateCabinet(exportArgs.LibraryFileData, exportArgs.Dialog, exportFileSettings, m_outputResult);
                    // Success is recorded last, so an exception in either post-processing step
                    // leaves the result to the catch blocks.
                    exportArgs.Result = CDtDocumentOutputProcessor.DtBackgroundWorkerResult.Success;
                }
                else
                {
                    exportArgs.Result = CDtDocumentOutputProcessor.DtBackgroundWorkerResult.Fail;
                }
            }
            catch (TaskCanceledException)
            {
                //Result of interruption
                if (m_outputResult == null)
                {
                    // A cancel before any export returned leaves no result, so a Cancel
                    // result is created under MODULE_ID.
                    m_outputResult = new CDtOutputResult(CDtDefines.MODULE_ID, DtOutputResultCode.Cancel);
                }
                else
                {
                    // Otherwise the existing result object is kept, and only its code becomes
                    // Cancel.
                    m_outputResult.Result = DtOutputResultCode.Cancel;
                }

                // exportArgs is null only when the worker argument was not a CDtExportImageArgs;
                // then no result object exists to mark.
                if (exportArgs != null)
                {
                    exportArgs.Result = CDtDocumentOutputProcessor.DtBackgroundWorkerResult.Fail;
                }
            }
            catch (Exception ex)
            {
                // Any other exception is logged and swallowed here. m_outputResult keeps whatever
                // the facade returned, or stays unchanged if no export returned.
                CDtDefines.Logger.LogErrorException(ex);

                if (exportArgs != null)
                {
                    exportArgs.Result = CDtDocumentOutputProcessor.DtBackgroundWorkerResult.Fail;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtExportImageProcessor." + CIwLogger.GetMethodName("exportWorker"), null, new object[0]);
            }
        }

        /// <summary>
        /// Image output processing event (UI thread)
        /// </summary>
        /// <param name="i_sender">Event source</param>
        /// <param name="i_args">Event information</param>
        private void progressChange(object i_sender, CDtProgressChangedArgs i_args)
        {
            // Progress events with no args are ignored.
            if (i_args != null)
            {
                // A call already on the dialog's thread updates the bar directly. Any other thread
                // uses BeginInvoke, so the export thread queues the update and goes on without
                // waiting for the UI.
                if (this.m_pdfExportingDialog.Dispatcher.Thread == Thread.CurrentThread)
                {
                    this.setProgress(i_args.Progress);
                }
                else
                {
                    this.m_pdfExportingDialog.Dispatcher.BeginInvoke(new Action<int>(this.setProgress), i_args.Progress);
                }
            }
        }

        /// <summary>
        /// Reflect the progress
        /// </summary>
        /// <param name="i_progress">Progress rate</param>
        private void setProgress(int i_progress)
        {
            // The null check covers only this method; progressChange reads the dialog's Dispatcher
            // without one, which is why export stores the dialog before the worker starts.
            if (this.m_pdfExportingDialog != null)
            {
                this.m_pdfExportingDialog.PdfExportingViewModel.ProgressValue = i_progress;
                // The bar becomes visible only when a report of exactly 0 arrives. Later values
                // change the value alone, so a run that never reports 0 keeps the bar's earlier
                // visibility.
                if (i_progress == 0)
                {
                    this.m_pdfExportingDialog.PdfExportingViewModel.ProgressVisibility = Visibility.Visible;
                }
            }
        }

        #region CDtExportImageArgs

        /// <summary>
        /// Argument class for export
        /// </summary>
        private class CDtExportImageArgs : CDtExportArgs
        {
            /// <summary>
            /// constructor
            /// </summary>
            private CDtExportImageArgs()
                : base(null, null, null)
            {
            }

            /// <summary>
            /// constructor
            /// </summary>
            /// <param name="i_ownerWindow">Owner window</param>
            /// <param name="i_exportSettings">Output Options</param>
            /// <param name="i_ibraryFileData">Library Registration Data</param>
            /// <param name="i_t4FileProcessor">T4 file processing class</param>
            public CDtExportImageArgs(Window i_ownerWindow, object i_exportSettings, CDtLibraryFileData i_ibraryFileData, CDtT4FileProcessor i_t4FileProcessor)
              : base(i_ownerWindow, i_ibraryFileData, i_t4FileProcessor)
            {
                // The settings are stored untyped; ImageType recovers the format by testing the
                // runtime type on every read.
                this.ExportSettings = i_exportSettings;
            }

            /// <summary>
            /// Image output type
            /// </summary>
            public DtExportImageType ImageType
            {
                get
                {
                    // The result is None when the settings are of neither type. TIFF is tested
                    // first, matching the order used in createExportFileSettings.
                    DtExportImageType imageType = DtExportImageType.None;
                    if (this.ExportSettings is CDtExportTiffSettings)
                    {
                        imageType = DtExportImageType.Tiff;
                    }
                    else if (this.ExportSettings is CDtExportJpegSettings)
                    {
                        imageType = DtExportImageType.Jpeg;
                    }

                    return imageType;
                }
            }

            /// <summary>
            /// Output settings
            /// </summary>
            public object ExportSettings { get; private set; }
        }

        #endregion
    }
}
