/*
 * Builds creation settings from user input (target files, output folders, file naming, header and
 * footer text, font, margins and page numbering), then has the document model produce the numbered
 * output files on a BackgroundWorker while a modal progress dialog blocks the calling thread. The
 * inner creator class owns the upload state: the temporary upload folder, the per-file library
 * targets and the overwrite flags. The outer processor reads that state after creation to save the
 * open document, upload the outputs to a library and merge each file's export, save and upload
 * status into one result. Call CreateDocument once per instance; it returns when the completion
 * handler closes the dialog, and Result then holds the merged outcome. Dispose releases the
 * cancellation source created by CreateDocument.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.PDF;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.BatesNumber;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.PdfExport;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Editor.Integrate.Editor.Dialog;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor.BatesNumberExecutor
{
    /// <summary>
    /// Bates Number 文書作成プロセッサです。
    /// </summary>
    /// <remarks>
    /// Bates Number 文書作成プロセッサです。
    /// </remarks>
    internal class CDtBatesNumberDocumentCreateProcessor
        : IDisposable
    {
        /// <summary>
        /// Prefix for every method name passed to the logger, so start and end entries can be
        /// matched to this class.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtBatesNumberDocumentCreateProcessor.";
        /// <summary>
        /// Fixed file name of the optional result log; CreateCreationSettings joins it to the
        /// folder the user chose.
        /// </summary>
        private const string BATESNUMBER_LOGFILE_NAME = "Bates.log";

        /// <summary>
        /// Dispose済かどうか
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// Source of the document view model, the document model, the DMS access data and the
        /// import processor; set once in the public constructor and read from both the worker and
        /// the UI thread.
        /// </summary>
        private CDtCommonStatusViewModel m_commonStatusViewModel;
        /// <summary>
        /// Only used to mark the document as modified when saving the open document does not report
        /// Success.
        /// </summary>
        private CDtSaveManager m_saveManager;
        /// <summary>
        /// Created anew by each CreateDocument call, and it carries state from settings creation
        /// into the save and upload steps. Methods that read it before CreateDocument runs would
        /// hit a null reference.
        /// </summary>
        private CDtCreationDataCreator m_dataCreator;
        /// <summary>
        /// Shared by the creation settings and the progress dialog, so cancelling in the dialog
        /// reaches the document model through the token.
        /// </summary>
        private CancellationTokenSource m_cancellationTokenSource;
        /// <summary>
        /// Held so the upload calls can use the dialog as their owner window and the completion
        /// handler can close it; set back to null once closed.
        /// </summary>
        private CDtPdfExportingDialog m_exportDialog;

        /// <summary>
        /// Bates Number 文書の結果を取得します。
        /// </summary>
        /// <value>
        /// Bates Number 文書の結果。
        /// </value>
        public CDtBatesNumberCreateMergedResult Result { get; private set; }

        /// <summary>
        /// CDtDesktopDocumentModelを取得します。
        /// </summary>
        /// <value>
        /// CDtDesktopDocumentModel。
        /// </value>
        private CDtDesktopDocumentModel DocumentModel
        {
            // Resolved through the view model chain on each access, so it always follows the
            // document that the common status view model currently shows.
            get { return m_commonStatusViewModel.DocumentViewModel.DocumentModel; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtBatesNumberDocumentCreateProcessor()
        {
            // Shared defaults for the public constructor, which chains here through this() before
            // storing its arguments.
            m_disposed = false;
            m_cancellationTokenSource = null;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_commonStatusViewModel">共通状態ビューモデル</param>
        /// <param name="i_saveManager">保存管理</param>
        public CDtBatesNumberDocumentCreateProcessor(
            CDtCommonStatusViewModel i_commonStatusViewModel,
            CDtSaveManager i_saveManager)
            : this()
        {
            // The method name is built before the try block so that the finally block can log the
            // end even if a step in between throws.
            string METHOD_NAME = LOG_CLASS_NAME
                + CIwLogger.GetMethodName(".ctor");
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    METHOD_NAME,
                    "Argument1 = {0} : Argument2 = {1}",
                    "i_commonStatusViewModel",
                    i_saveManager);
                // Both references are kept without null checks; later calls dereference them
                // directly.
                m_commonStatusViewModel = i_commonStatusViewModel;
                m_saveManager = i_saveManager;

                // Gives callers a non-null Result even when CreateDocument is never run or the
                // worker returns nothing.
                Result = new CDtBatesNumberCreateMergedResult();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(METHOD_NAME);
            }
        }

        /// <summary>
        /// オブジェクトを破棄します。
        /// </summary>
        public void Dispose()
        {
            // After disposal, GC.SuppressFinalize tells the runtime that no finalizer work remains
            // for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// オブジェクトを破棄します。
        /// </summary>
        /// <param name="i_disposeManaged">true=マネージドリソース解放,false=アンマネージドリソース解放</param>
        private void Dispose(bool i_disposeManaged)
        {
            //2重Dispose対策
            if (i_disposeManaged && !m_disposed)
            {
                // The null check covers both a processor whose CreateDocument never ran and a
                // second Dispose; the m_disposed flag also blocks a second pass. Calls with
                // i_disposeManaged false change nothing.
                if (m_cancellationTokenSource != null)
                {
                    m_cancellationTokenSource.Dispose();
                    m_cancellationTokenSource = null;
                }

                m_disposed = true;
            }
        }

        /// <summary>
        /// 文字列に変換します。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Adds nothing to object.ToString, so the log shows the type name.
            return base.ToString();
        }

        /// <summary>
        /// Bates Number 文書を作成します。
        /// </summary>
        /// <param name="i_creationData">Bates Number 文書の作成情報</param>
        /// <param name="i_converter">Bates Number 文書の作成情報の変換クラス</param>
        /// <param name="i_saveExecutor">保存処理クラス</param>
        public void CreateDocument(
            CDtBatesNumberCreationData i_creationData,
            IDtBatesNumberCreationDataConverter i_converter,
            CDtSaveExecutor i_saveExecutor)
        {
            // Runs on the UI thread. It builds the settings first, so an exception from settings
            // creation ends the call before any worker or dialog exists.
            string METHOD_NAME = LOG_CLASS_NAME + CIwLogger.GetMethodName("CreateDocument");
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    METHOD_NAME,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_creationData,
                    i_converter,
                    i_saveExecutor);
                // A fresh creator per call resets the upload list, the log path and the overwrite
                // flags from any earlier run.
                m_dataCreator = new CDtCreationDataCreator(i_converter);
                var setting = m_dataCreator.CreateCreationSettings(i_creationData);
                // PDF conversion timeouts raised during creation are passed on to the import
                // processor through pdfConvertTimeoutCallback.
                setting.TimeoutEventHandler = pdfConvertTimeoutCallback;
                // The token goes into the settings and the same source goes to the dialog, so the
                // dialog's cancel button can stop creation inside the document model.
                m_cancellationTokenSource = new CancellationTokenSource();
                setting.CancelToken = m_cancellationTokenSource.Token;
                // The worker is disposed here after ShowDialog returns, and also in the completion
                // handler; disposing it twice does not throw.
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    // DoWork runs creationWorker on a thread-pool thread. RunWorkerCompleted is
                    // raised back on this UI thread, because the worker is started from a thread
                    // that has a dispatcher context.
                    worker.DoWork += creationWorker;
                    worker.RunWorkerCompleted += creationWorkerRunWorkerCompleted;
                    worker.WorkerSupportsCancellation = true;
                    CDtPdfExportingDialog exportDialog = new CDtPdfExportingDialog();
                    // The dialog is owned by the window of the current thread, so it stays modal
                    // over that window.
                    exportDialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
                    // The title, progress message and cancel caption are looked up from
                    // application resources; the cast gives null if a key resolves to something
                    // other than a string.
                    exportDialog.Title = Application.Current.FindResource("GL_ITE_1021_0005") as string;
                    exportDialog.PdfExportingViewModel.ProgressMessage = Application.Current.FindResource("GL_ITE_1021_0006") as string;
                    exportDialog.PdfExportingViewModel.CancelButtonCaption = Application.Current.FindResource("GL_ITE_1021_0004") as string;
                    exportDialog.PdfExportingViewModel.IsCancelPossible = true;
                    // The view model gets both the worker and the token source so its cancel
                    // button can act on either.
                    exportDialog.PdfExportingViewModel.BackgroundWorker = worker;
                    exportDialog.PdfExportingViewModel.CancellationTokenSource = m_cancellationTokenSource;
                    // Stored in the field before the worker starts, so the upload code and the
                    // completion handler can find the dialog while the worker runs.
                    m_exportDialog = exportDialog;

                    // Everything the worker needs travels in this object as the DoWork argument
                    // rather than through shared fields, apart from m_dataCreator and
                    // m_exportDialog.
                    CDtCreateBatesNumberWorkerData workerData = new CDtCreateBatesNumberWorkerData();
                    workerData.CreationSettings = setting;
                    workerData.SaveExecutor = i_saveExecutor;
                    workerData.WorkingDialog = exportDialog;
                    workerData.OutputDestination = i_creationData.OutputDestination;

                    // The worker must be started before ShowDialog, because ShowDialog blocks
                    // until the completion handler closes the dialog. Reversing the two calls
                    // would leave the dialog waiting with no worker running.
                    worker.RunWorkerAsync(workerData);
                    exportDialog.ShowDialog();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(METHOD_NAME);
            }
        }

        /// <summary>
        /// Bates Numberを作成します。
        /// </summary>
        /// <param name="i_sender">イベントの発生源</param>
        /// <param name="i_e">イベントのデータ</param>
        private void creationWorker(object i_sender, DoWorkEventArgs i_e)
        {
            // Runs on the worker thread. It sets i_e.Result only when creation produced a result
            // that is not exactly CANCELED; otherwise the completion handler sees null and leaves
            // Result unchanged.
            string METHOD_NAME = LOG_CLASS_NAME + CIwLogger.GetMethodName("creationWorker");
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    METHOD_NAME,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender,
                    i_e);
                // The argument is always the CDtCreateBatesNumberWorkerData that CreateDocument
                // passed to RunWorkerAsync.
                CDtCreateBatesNumberWorkerData workerData = i_e.Argument as CDtCreateBatesNumberWorkerData;
                CDtBatesNumberCreationSettings creationSetting = workerData.CreationSettings;
                CDtBatesNumberCreationResult creationResult = null;
                // The lambda writes to the captured local, so the creation result is read back
                // from creationResult after RunNew returns.
                Action action1 = () =>
                {
                    creationResult = DocumentModel.CreateBatesNumberDocuments(creationSetting);
                };
                // Creation is scheduled on the document model's own task scheduler, not run
                // directly on this worker thread.
                CDtModelTaskFactory.RunNew(DocumentModel.TaskScheduler, action1);

                // The outer test excludes only a result equal to CANCELED. A combined flag value
                // that includes CANCELED still enters, saves and uploads, and is then reported as
                // Cancel by the HasFlag check below.
                if (creationResult != null
                    && creationResult.Result != DtBatesNumberCreationResult.CANCELED)
                {
                    CDtSaveResult saveResult = null;
                    // The open document is saved before the library upload, and the upload results
                    // are gathered before any per-file status is built.
                    saveResult = saveCurrentDocument(workerData, creationResult.ExportFileList);
                    // uploadLibrary never returns null, so the Where query further down can run
                    // even when nothing was uploaded.
                    IList<CDtExportFileData> exportResultList = uploadLibrary(creationResult);
                    CDtBatesNumberCreateMergedResult result = new CDtBatesNumberCreateMergedResult();
                    // The overall status is set from the creation flags first; any file whose save
                    // or upload failed may later lower it to Failed. Example: flags with only
                    // ERROR give Failed, while a clean creation whose one upload failed starts as
                    // Success and becomes Failed inside the loop.
                    if (creationResult.Result.HasFlag(DtBatesNumberCreationResult.CANCELED))
                    {
                        result.Result = DtBatesNumberCreationProcessResult.Cancel;
                    }
                    else if (creationResult.Result.HasFlag(DtBatesNumberCreationResult.ERROR))
                    {
                        result.Result = DtBatesNumberCreationProcessResult.Failed;
                    }
                    else
                    {
                        result.Result = DtBatesNumberCreationProcessResult.Success;
                    }

                    // Builds one file information entry for each export result, in export order,
                    // and it is added whatever the outcome.
                    foreach (var exportFile in creationResult.ExportFileList)
                    {
                        CDtBatesNumberResultFileInformation fileInformation = new CDtBatesNumberResultFileInformation();
                        if (exportFile.Result == DtBatesNumberFileExportResult.Success)
                        {
                            // The sentinel path marks the open document. Its status comes from the
                            // save result rather than from the upload list, because the open
                            // document goes through saveCurrentDocument and is excluded from
                            // uploads.
                            if (exportFile.SourceFilePath == "<<OPENED_DOCUMENT>>"
                                && saveResult != null)
                            {
                                fileInformation.SourceFileName = getSourceFileName(exportFile.SourceFilePath);
                                // ExportPathTooLong is checked before the failure flags, so a save
                                // result that carries both is reported as a path length error.
                                if (saveResult.SaveFileResult.HasFlag(DtSaveFileResult.ExportPathTooLong))
                                {
                                    fileInformation.ErrorStatus = DtBatesNumberErrorFileStatus.ExportPathTooLong;
                                    result.Result = DtBatesNumberCreationProcessResult.Failed;
                                }
                                else if (saveResult.SaveFileResult.HasFlag(DtSaveFileResult.Failure)
                                         || saveResult.SaveFileResult.HasFlag(DtSaveFileResult.FailureUpload))
                                {
                                    fileInformation.ErrorStatus = DtBatesNumberErrorFileStatus.FailedSave;
                                    result.Result = DtBatesNumberCreationProcessResult.Failed;
                                }
                                else
                                {
                                    // Only the success branches copy the output name and the start
                                    // and end numbers. Failure entries carry only the source name
                                    // and a status.
                                    fileInformation.OutputFileName = Path.GetFileName(exportFile.ExportFilePath);
                                    fileInformation.StartBatesNumber = exportFile.StartBatesNumber;
                                    fileInformation.EndBatesNumber = exportFile.EndBatesNumber;
                                    fileInformation.ErrorStatus = DtBatesNumberErrorFileStatus.Success;
                                }
                            }
                            else
                            {
                                // Matches the upload entry by output path, ignoring case, and
                                // keeps only entries that did not succeed. A file that was never
                                // uploaded has no entry and is therefore reported as a success.
                                var exportResult = exportResultList.Where(item => item.Result != DtExportFileResult.Success
                                                                                  && item.FilePath.Equals(exportFile.ExportFilePath, StringComparison.OrdinalIgnoreCase));
                                if (exportResult.Any())
                                {
                                    fileInformation.SourceFileName = getSourceFileName(exportFile.SourceFilePath);
                                    // When several failed entries match, only the first one
                                    // decides the error status.
                                    fileInformation.ErrorStatus = convertErrorFileStatus(exportResult.First());
                                    result.Result = DtBatesNumberCreationProcessResult.Failed;
                                }
                                else
                                {
                                    fileInformation.SourceFileName = getSourceFileName(exportFile.SourceFilePath);
                                    fileInformation.OutputFileName = Path.GetFileName(exportFile.ExportFilePath);
                                    fileInformation.StartBatesNumber = exportFile.StartBatesNumber;
                                    fileInformation.EndBatesNumber = exportFile.EndBatesNumber;
                                    fileInformation.ErrorStatus = DtBatesNumberErrorFileStatus.Success;
                                }
                            }
                        }
                        else
                        {
                            // Export failures are not uploaded. Their status is mapped directly
                            // from the export result, and the exception object is kept for the
                            // log. This branch does not change the overall result, which keeps the
                            // value chosen from the creation flags.
                            fileInformation.SourceFileName = getSourceFileName(exportFile.SourceFilePath);
                            fileInformation.ErrorStatus = convertErrorFileStatus(exportFile.Result);
                            fileInformation.Exception = exportFile.Exception;
                        }

                        result.FileInformations.Add(fileInformation);
                    }

                    // Set only inside the outer if, so a null or exactly cancelled creation leaves
                    // i_e.Result null.
                    i_e.Result = result;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(METHOD_NAME);
            }
        }

        /// <summary>
        /// 別名保存用のライブラリファイルデータ作成結果を取得します。
        /// </summary>
        /// <param name="i_outputFilePath">保存ファイルパス</param>
        /// <param name="i_owner">オーナー</param>
        /// <returns>別名保存用のライブラリファイルデータ作成結果</returns>
        private CDtCreateSaveAsLibraryFileDataResult getSaveAsBWLibraryFileData(string i_outputFilePath, Window i_owner)
        {
            // Decides whether the open document should be saved under a new library path. If so,
            // it runs the save-as dialog synchronously and returns the chosen target; otherwise
            // IsSaveAsToLibrary stays false.
            string METHOD_NAME = LOG_CLASS_NAME + CIwLogger.GetMethodName("getSaveAsBWLibraryFileData");
            CDtCreateSaveAsLibraryFileDataResult result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    METHOD_NAME,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_outputFilePath,
                    i_owner);
                CDtLibraryFileData fileData = null;
                result = new CDtCreateSaveAsLibraryFileDataResult();
                // False is the default. It becomes true only when the output library path differs
                // from the document's own path and no forced overwrite applies.
                result.IsSaveAsToLibrary = false;

                // The output folder's library data takes priority when it has at least one
                // location. Otherwise the library data of the document's DMS file is used, and if
                // neither exists fileData stays null.
                if (m_dataCreator.OutputCurrentDocumentLibraryFileData != null
                    && m_dataCreator.OutputCurrentDocumentLibraryFileData.Locations != null
                    && 0 < m_dataCreator.OutputCurrentDocumentLibraryFileData.Locations.Count)
                {
                    // Both branches name the new file after the exported output file and pass the
                    // document name and the replace flag through unchanged.
                    fileData = CDtBrowserFileUtility.CreateLibraryFileData(
                        DtLibraryFileDataCreateMode.FolderDialogToSaveAsFilePathCreateBW,
                        m_dataCreator.OutputCurrentDocumentLibraryFileData,
                        Path.GetFileName(i_outputFilePath),
                        m_commonStatusViewModel.DocumentViewModel.DocumentName,
                        m_dataCreator.IsReplaceExistingFile);
                }
                else
                if (m_commonStatusViewModel.DocumentViewModel.DMSAccessData != null
                    && m_commonStatusViewModel.DocumentViewModel.DMSAccessData.DMSFileData != null)
                {
                    fileData = CDtBrowserFileUtility.CreateLibraryFileData(
                        DtLibraryFileDataCreateMode.OpenDialogToSaveAsFilePathCreateBW,
                        m_commonStatusViewModel.DocumentViewModel.DMSAccessData.DMSFileData.LibraryFileData,
                        Path.GetFileName(i_outputFilePath),
                        m_commonStatusViewModel.DocumentViewModel.DocumentName,
                        m_dataCreator.IsReplaceExistingFile);
                }

                // Compares the library path the document came from with the path of the new
                // target, ignoring case. When they are equal, the output would land on the
                // document's own entry, so no save-as dialog is shown.
                var docLibPath = CDtDMSFileData.GetLibraryFilePath(
                    m_commonStatusViewModel.DocumentViewModel.DMSAccessData?.DMSFileData);
                var outPath = CDtDMSFileData.GetLibraryFilePath(fileData);
                // A forced overwrite of the open file also skips the dialog. That flag is set only
                // for a PDF kept under its own name in the same destination.
                if (!m_dataCreator.IsForceOverwriteOpenFile
                    && !string.Equals(docLibPath, outPath, StringComparison.OrdinalIgnoreCase))
                {
                    result.IsSaveAsToLibrary = true;

                    // RunSaveAsSync blocks this worker thread until the save-as step finishes,
                    // with the progress dialog passed as owner.
                    using (CDtCabinetDialogUtility  util = new CDtCabinetDialogUtility())
                    {
                        result.ResultData = util.RunSaveAsSync(i_owner, fileData);
                        CDtDefines.Logger.LogComment(
                            16384u,
                            "result.ResultData Result={0}",
                            result.ResultData?.Result);
                        // Only a successful dialog result is written back into fileData. On other
                        // results fileData keeps its proposed values, and the caller decides from
                        // ResultData what to do.
                        if (DtResultType.Success.Equals(result.ResultData.Result))
                        {
                            CDtBrowserFileUtility.SetSaveAsFilePathCreateBWResultData(result.ResultData, fileData);
                        }
                    }
                    // The target is returned whatever the dialog result, so the caller can read
                    // its direct reference paths after success.
                    result.SaveAsLibraryFileData = fileData;
                    CDtDefines.Logger.LogComment(
                        16384u,
                        "SaveAsLibrary SaveAsLibraryFileData={0}",
                        result.SaveAsLibraryFileData);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(METHOD_NAME, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Bates Numberの保存対象ドキュメントを保存します。
        /// </summary>
        /// <param name="i_workerData">Bates Number作成情報</param>
        /// <param name="i_exportFileList">エクスポートファイル情報のリスト</param>
        /// <returns>保存結果</returns>
        private CDtSaveResult saveCurrentDocument(
            CDtCreateBatesNumberWorkerData i_workerData,
            IList<CDtBatesNumberFileExportResult> i_exportFileList)
        {
            // Saves or reloads the open document when it was among the successful exports. It
            // returns null when the open document was not exported or failed, and that null tells
            // creationWorker to skip the save status checks.
            string METHOD_NAME = LOG_CLASS_NAME + CIwLogger.GetMethodName("saveCurrentDocument");
            CDtSaveResult saveResult = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    METHOD_NAME,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_workerData,
                    i_exportFileList);
                //OPENED_DOCUMENTのSuccessファイルはドキュメント上に1つしか存在しない
                CDtBatesNumberFileExportResult result = i_exportFileList
                    .Where(e => e.SourceFilePath == "<<OPENED_DOCUMENT>>")
                    .FirstOrDefault();
                if (result != null
                    && result.Result == DtBatesNumberFileExportResult.Success)
                {
                    try
                    {
                        // With an empty export path nothing is saved and saveResult stays null, as
                        // if the document had not been exported.
                        if (!string.IsNullOrEmpty(result.ExportFilePath))
                        {
                            string saveFilePath = string.Empty;
                            CDtLibraryFileData libraryFileData = null;
                            bool runSave = false;
                            bool onlyReload = false;
                            // FailureUpload is the fallback status that is reported when no save
                            // runs and no other failure reason was found.
                            DtSaveFileResult saveFileResult = DtSaveFileResult.FailureUpload;

                            //保存方法選択
                            var IsNotExistLibraryFilePath = !CDtDMSFileData.ExistLibraryFilePath(
                                m_commonStatusViewModel.DocumentViewModel.DMSAccessData?.DMSFileData);
                            // Local saving applies to a Windows destination, or to the same
                            // destination when the document is not from a library. Example: the
                            // document was opened as doc.pdf and the export wrote doc_0001.pdf, so
                            // the paths differ, onlyReload is true and the new file is loaded.
                            // When the paths match, a normal save runs.
                            if (i_workerData.OutputDestination == DtBatesNumberOutputDestination.Windows
                                || (i_workerData.OutputDestination == DtBatesNumberOutputDestination.Same
                                    && IsNotExistLibraryFilePath))
                            {
                                saveFilePath = result.ExportFilePath;
                                onlyReload = !saveFilePath.Equals(
                                    m_commonStatusViewModel.DocumentViewModel.SaveFilePath);
                                runSave = true;
                            }
                            else
                            {
                                //ライブラリ指定の時はWebアクセス
                                CDtCreateSaveAsLibraryFileDataResult saveAsLibraryFileDataResult =
                                    getSaveAsBWLibraryFileData(result.ExportFilePath, i_workerData.WorkingDialog);

                                //結果コードのチェック処理
                                if (saveAsLibraryFileDataResult.IsSaveAsToLibrary)
                                {
                                    DtSaveAsFilePathCreateResult saveAsFilePathCreateResult =
                                        CDtBrowserFileUtility.GetSaveAsFilePathCreateBWResult(
                                            saveAsLibraryFileDataResult.ResultData);
                                    switch (saveAsFilePathCreateResult)
                                    {
                                        case DtSaveAsFilePathCreateResult.Success:
                                            // On success the save goes to the first direct
                                            // reference path of the chosen library target, and the
                                            // library data is passed along so the save executor
                                            // can upload it.
                                            saveFilePath =
                                                saveAsLibraryFileDataResult.SaveAsLibraryFileData
                                                    .DirectReferencePaths[0];
                                            libraryFileData = saveAsLibraryFileDataResult.SaveAsLibraryFileData;
                                            runSave = true;
                                            break;
                                        // All three length failures share one status, so the user
                                        // sees a single path-too-long message for any of them.
                                        case DtSaveAsFilePathCreateResult.FailureAddressMaxLengthOver:
                                        case DtSaveAsFilePathCreateResult.FailurePathTooLong:
                                        case DtSaveAsFilePathCreateResult.FailureTextMaxLengthOver:
                                            // The address, text and path length failures are all
                                            // reported as ExportPathTooLong.
                                            saveFileResult = DtSaveFileResult.ExportPathTooLong;
                                            break;
                                        default:
                                            saveFileResult = DtSaveFileResult.FailureUpload;
                                            break;
                                    }
                                }
                                else
                                {
                                    // When no save-as was needed, the document is overwritten in
                                    // place only if replacing existing files is on. Otherwise
                                    // runSave stays false and the FailureUpload fallback is
                                    // reported.
                                    if (m_dataCreator.IsReplaceExistingFile)
                                    {
                                        saveFilePath = m_dataCreator.OutputCurrentDocumentPath;
                                        runSave = true;
                                    }
                                }
                                // A library save-as reloads the new file instead of saving over
                                // the current one; the in-place overwrite branch keeps a normal
                                // save.
                                onlyReload = saveAsLibraryFileDataResult.IsSaveAsToLibrary;
                            }

                            // A save runs only for the branches that set runSave; every other path
                            // builds a result locally with the status chosen above.
                            if (runSave)
                            {
                                //保存実行
                                saveResult = i_workerData.SaveExecutor.ManuscriptPDFSaveSync(
                                    saveFilePath,
                                    libraryFileData,
                                    false,
                                    i_workerData.WorkingDialog,
                                    onlyReload);
                            }
                            else
                            {
                                saveResult = new CDtSaveResult();
                                saveResult.SaveFileResult = saveFileResult;
                                saveResult.FilePath = result.ExportFilePath;
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // Any exception while choosing or running the save is turned into a
                        // FailureUpload result for the exported path, so the per-file loop in
                        // creationWorker still gets a status.
                        CDtDefines.Logger.LogErrorException(exception);
                        saveResult = new CDtSaveResult();
                        saveResult.SaveFileResult = DtSaveFileResult.FailureUpload;
                        saveResult.FilePath = result.ExportFilePath;
                    }
                }
            }
            finally
            {
                // Any save result that lacks the Success flag, including the locally built
                // failures, marks the document as modified, which keeps its unsaved state. A null
                // result, with nothing exported, changes nothing.
                if (saveResult != null && !saveResult.SaveFileResult.HasFlag(DtSaveFileResult.Success))
                {
                    m_saveManager.ModifiedExceptUndoRedo();
                }
                CDtDefines.Logger.LogLocalFunctionEnd(METHOD_NAME, "Return = {0}", saveResult);
            }

            return saveResult;
        }

        /// <summary>
        /// Library公開を行います。
        /// </summary>
        /// <param name="i_creationResult">作成結果</param>
        /// <returns>公開結果</returns>
        private IList<CDtExportFileData> uploadLibrary(CDtBatesNumberCreationResult i_creationResult)
        {
            // Picks one folder upload or a per-file upload from the creator's state, and then
            // always clears the temporary upload files.
            string METHOD_NAME = LOG_CLASS_NAME + CIwLogger.GetMethodName("uploadLibrary");
            IList<CDtExportFileData> uploadResultList = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    METHOD_NAME,
                    "Argument1 = {0}",
                    i_creationResult);
                // When there are no upload entries, for example with a Windows destination, no
                // upload runs and an empty list is returned.
                if (m_dataCreator.ExistUploadFile)
                {
                    // IsUploadFolder is set only for a library destination. The same destination
                    // with library-backed sources uploads each file back to its own library entry.
                    if (m_dataCreator.IsUploadFolder)
                    {
                        uploadResultList = uploadLibraryInFolder(i_creationResult);
                    }
                    else
                    {
                        uploadResultList = uploadLibraryEveryFile(i_creationResult);
                    }
                }
            }
            finally
            {
                // The list is replaced with an empty one even when an upload threw, so
                // creationWorker can always query it.
                if (uploadResultList == null)
                {
                    uploadResultList = new List<CDtExportFileData>();
                }

                // Runs in finally, so the temporary upload folder is deleted after success,
                // failure or an exception.
                m_dataCreator.ClearUploadFile();
                CDtDefines.Logger.LogLocalFunctionEnd(METHOD_NAME, "Return = {0}", uploadResultList);
            }

            return uploadResultList;
        }

        /// <summary>
        /// ファイル単位で公開します。
        /// </summary>
        /// <param name="i_creationResult">作成結果</param>
        /// <returns>公開結果</returns>
        private IList<CDtExportFileData> uploadLibraryEveryFile(CDtBatesNumberCreationResult i_creationResult)
        {
            // Uploads each successful non-current export that has an upload entry to that source's
            // own library location, one export call per file.
            var uploadResultList = new List<CDtExportFileData>();
            var successList = i_creationResult.ExportFileList.Where(item => item.Result == DtBatesNumberFileExportResult.Success
                                                                            && !item.SourceFilePath.Equals("<<OPENED_DOCUMENT>>")
                                                                            && m_dataCreator.IsContainsUploadFile(item.SourceFilePath));
            using (CDtCabinetDialogUtility util = new CDtCabinetDialogUtility())
            {
                // Once a single file throws, the remaining files are recorded as Failure without
                // an upload attempt. Example: with three files and an exception on the second, the
                // second and third are both Failure and the first keeps its real result.
                bool isOccurredException = false;
                foreach (var exportFile in successList)
                {
                    try
                    {
                        if (!isOccurredException)
                        {
                            // Looks up the library data by the exact source path. If none is
                            // found, the file is recorded as Failure instead of being uploaded.
                            var libraryFileData = m_dataCreator.GetLibraryFileData(exportFile.SourceFilePath);
                            if (libraryFileData != null)
                            {
                                // The mode depends on the replace setting and on whether this
                                // source is a PDF kept under its name. See GetOverwriteMode.
                                var mode = m_dataCreator.GetOverwriteMode(exportFile.SourceFilePath);
                                var uploadTarget = CDtBrowserFileUtility.CreateLibraryFileData(
                                    DtLibraryFileDataCreateMode.OpenDialogToExportBW,
                                    libraryFileData,
                                    exportFile.SourceFilePath);
                                // Runs synchronously on the worker thread with the progress dialog
                                // as owner. Its detail list holds one result entry per exported
                                // path.
                                var result = util.RunExportSync(m_exportDialog, uploadTarget, new[] { exportFile.ExportFilePath }, mode);
                                uploadResultList.AddRange(result.DetailData as IList<CDtExportFileData>);
                            }
                            else
                            {
                                uploadResultList.Add(new CDtExportFileData(
                                                         exportFile.ExportFilePath,
                                                         DtExportFileResult.Failure));
                            }
                        }
                        else
                        {
                            uploadResultList.Add(new CDtExportFileData(
                                                     exportFile.ExportFilePath,
                                                     DtExportFileResult.Failure));
                        }
                    }
                    catch (Exception exception)
                    {
                        isOccurredException = true;
                        uploadResultList.Add(new CDtExportFileData(
                                                 exportFile.ExportFilePath,
                                                 DtExportFileResult.Failure));
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                }
            }

            return uploadResultList;
        }

        /// <summary>
        /// フォルダ単位で公開します。
        /// </summary>
        /// <param name="i_creationResult">作成結果</param>
        /// <returns>公開結果</returns>
        private IList<CDtExportFileData> uploadLibraryInFolder(CDtBatesNumberCreationResult i_creationResult)
        {
            // Uploads all successful non-current exports in one call to the single library folder
            // that was chosen as the output destination.
            var uploadResultList = new List<CDtExportFileData>();
            var successList = i_creationResult.ExportFileList.Where(item => item.Result == DtBatesNumberFileExportResult.Success
                                                                            && !item.SourceFilePath.Equals("<<OPENED_DOCUMENT>>"));

            // With no successful exports, no export call is made and the list stays empty.
            if (successList.Any())
            {
                try
                {
                    using (CDtCabinetDialogUtility util = new CDtCabinetDialogUtility())
                    {
                        var uploadTarget = m_dataCreator.UploadFolder.LibraryFileData;
                        // Folder uploads never overwrite the original file: they either keep
                        // existing files or replace files with the same name.
                        var mode = DtExportBackgroundWorkerMode.NotOverwrite;
                        if (m_dataCreator.IsReplaceExistingFile)
                        {
                            mode = DtExportBackgroundWorkerMode.OverwriteSameFileName;
                        }

                        // The query is evaluated here with ToArray, so the same set of paths is
                        // used again if the catch block rebuilds the results.
                        var outputList = successList.Select(item => item.ExportFilePath);
                        var result = util.RunExportSync(m_exportDialog, uploadTarget, outputList.ToArray(), mode);
                        uploadResultList.AddRange(result.DetailData as IList<CDtExportFileData>);
                    }
                }
                catch (Exception exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    // After an exception, any partial results are discarded and every file in the
                    // batch is marked Failure, so no file is reported as uploaded when the call
                    // did not finish.
                    uploadResultList.Clear();
                    foreach (var output in successList)
                    {
                        uploadResultList.Add(new CDtExportFileData(
                                                 output.ExportFilePath,
                                                 DtExportFileResult.Failure));
                    }
                }
            }

            return uploadResultList;
        }

        /// <summary>
        /// ソースファイル名を取得します。
        /// </summary>
        /// <param name="i_targetSourceFilePath">ターゲットのソースファイルパス</param>
        /// <returns>ソースファイル名</returns>
        private string getSourceFileName(string i_targetSourceFilePath)
        {
            // The sentinel path maps to the open document's display name, which was recorded while
            // the target list was built. Any other path gives its file name with the extension.
            if (i_targetSourceFilePath.Equals("<<OPENED_DOCUMENT>>"))
            {
                return m_dataCreator.OpenFileName;
            }

            return Path.GetFileName(i_targetSourceFilePath);
        }

        /// <summary>
        /// 実行結果をエラーステータスに変換します。
        /// </summary>
        /// <param name="i_exportResult">実行結果</param>
        /// <returns>エラーステータス</returns>
        private static DtBatesNumberErrorFileStatus convertErrorFileStatus(
            DtBatesNumberFileExportResult i_exportResult)
        {
            // Maps each export result one to one onto a file status. Fail becomes FailedSave, and
            // any value not listed becomes Other, so the initial None is always overwritten.
            DtBatesNumberErrorFileStatus errorStatus = DtBatesNumberErrorFileStatus.None;
            switch (i_exportResult)
            {
                case DtBatesNumberFileExportResult.Success:
                    errorStatus = DtBatesNumberErrorFileStatus.Success;
                    break;
                case DtBatesNumberFileExportResult.Cancel:
                    errorStatus = DtBatesNumberErrorFileStatus.Cancel;
                    break;
                case DtBatesNumberFileExportResult.ExportFailed:
                    errorStatus = DtBatesNumberErrorFileStatus.FailedExport;
                    break;
                case DtBatesNumberFileExportResult.PasswordProtected:
                    errorStatus = DtBatesNumberErrorFileStatus.NeedPassword;
                    break;
                case DtBatesNumberFileExportResult.FileNotFound:
                    errorStatus = DtBatesNumberErrorFileStatus.FileNotFound;
                    break;
                case DtBatesNumberFileExportResult.AppNotFound:
                    errorStatus = DtBatesNumberErrorFileStatus.AppNotFound;
                    break;
                case DtBatesNumberFileExportResult.UnauthorizedAccess:
                    errorStatus = DtBatesNumberErrorFileStatus.UnauthorizedAccess;
                    break;
                case DtBatesNumberFileExportResult.WriterNotFound:
                    errorStatus = DtBatesNumberErrorFileStatus.WriterNotFound;
                    break;
                case DtBatesNumberFileExportResult.NotSupported:
                    errorStatus = DtBatesNumberErrorFileStatus.NotSupported;
                    break;
                case DtBatesNumberFileExportResult.AlreadyOpened:
                    errorStatus = DtBatesNumberErrorFileStatus.AlreadyOpened;
                    break;
                case DtBatesNumberFileExportResult.ObjectOver:
                    errorStatus = DtBatesNumberErrorFileStatus.ObjectOver;
                    break;
                case DtBatesNumberFileExportResult.BusyWriter:
                    errorStatus = DtBatesNumberErrorFileStatus.BusyWriter;
                    break;
                case DtBatesNumberFileExportResult.DotNetProgrammingNotInstalled:
                    errorStatus = DtBatesNumberErrorFileStatus.DotNetProgrammingSupportIsNotInstalled;
                    break;
                case DtBatesNumberFileExportResult.ExportPathTooLong:
                    errorStatus = DtBatesNumberErrorFileStatus.ExportPathTooLong;
                    break;
                case DtBatesNumberFileExportResult.Fail:
                    errorStatus = DtBatesNumberErrorFileStatus.FailedSave;
                    break;
                default:
                    errorStatus = DtBatesNumberErrorFileStatus.Other;
                    break;
            }

            return errorStatus;
        }

        /// <summary>
        /// ライブラリ公開の結果をエラーステータスに変換します。
        /// </summary>
        /// <param name="i_uploadResultData">ライブラリ公開の結果</param>
        /// <returns>エラーステータス</returns>
        private static DtBatesNumberErrorFileStatus convertErrorFileStatus(CDtExportFileData i_uploadResultData)
        {
            // The address, text and path length failures are all reported to the user as
            // ExportPathTooLong; everything else that is not Success becomes FailedUpload.
            DtBatesNumberErrorFileStatus errorStatus = DtBatesNumberErrorFileStatus.FailedUpload;
            // Example: an entry with FailurePathTooLong gives ExportPathTooLong, and an entry with
            // plain Failure gives FailedUpload.
            switch (i_uploadResultData.Result)
            {
                case DtExportFileResult.Success:
                    errorStatus = DtBatesNumberErrorFileStatus.Success;
                    break;
                case DtExportFileResult.FailureTextMaxLengthOver:
                case DtExportFileResult.FailureAddressMaxLengthOver:
                case DtExportFileResult.FailurePathTooLong:
                    errorStatus = DtBatesNumberErrorFileStatus.ExportPathTooLong;
                    break;
                case DtExportFileResult.Failure:
                default:
                    errorStatus = DtBatesNumberErrorFileStatus.FailedUpload;
                    break;
            }

            return errorStatus;
        }

        /// <summary>
        /// Bates Number バックグラウンド終了時イベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント発生源</param>
        /// <param name="i_e">Bates Numberバックグラウンド終了時イベント用データ</param>
        private void creationWorkerRunWorkerCompleted(object i_sender, RunWorkerCompletedEventArgs i_e)
        {
            // Runs on the UI thread after creationWorker ends. It adopts the worker's result,
            // writes the optional log, and then, in finally, closes the dialog, which lets
            // ShowDialog in CreateDocument return.
            string METHOD_NAME = LOG_CLASS_NAME + CIwLogger.GetMethodName("creationWorkerRunWorkerCompleted");
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    METHOD_NAME,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender,
                    i_e);
                // A null result, because creation was cancelled or produced nothing, leaves the
                // constructor's default Result in place and writes no log.
                CDtBatesNumberCreateMergedResult createResult = i_e.Result as CDtBatesNumberCreateMergedResult;
                if (createResult != null)
                {
                    Result = createResult;
                    try
                    {
                        // No log is written when no log folder was chosen or the run was
                        // cancelled; LogFilePath is set only when a log is attempted.
                        if (!string.IsNullOrEmpty(m_dataCreator.OutputLogFilePath)
                            && createResult.Result != DtBatesNumberCreationProcessResult.Cancel)
                        {
                            Result.LogFilePath = m_dataCreator.OutputLogFilePath;
                            bool isSuccess = CDtBatesNumberLogCreator.CreateFileExportResultLog(
                                m_dataCreator.OutputLogFilePath,
                                createResult.FileInformations);
                            // A false return and a thrown exception both only set
                            // IsCreateLogFileFailed. The merged file results are kept either way.
                            if (!isSuccess)
                            {
                                Result.IsCreateLogFileFailed = true;
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        Result.IsCreateLogFileFailed = true;
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                }
            }
            finally
            {
                if (m_exportDialog != null)
                {
                    // DialogResult is set before Close so ShowDialog returns true. The field is
                    // cleared afterwards so a second close cannot happen.
                    m_exportDialog.DialogResult = true;
                    m_exportDialog.Close();
                    m_exportDialog = null;
                }

                // The sender is the worker that raised the event; CreateDocument also disposes it
                // when its using block ends.
                BackgroundWorker worker = i_sender as BackgroundWorker;
                if (worker != null)
                {
                    worker.Dispose();
                }
                CDtDefines.Logger.LogLocalFunctionEnd(METHOD_NAME);
            }
        }

        /// <summary>
        /// PDF文書変換のタイムアウトコールバックを呼出します。
        /// </summary>
        /// <param name="i_sender">起動イベント</param>
        /// <param name="i_e">起動イベントデータ</param>
        private void pdfConvertTimeoutCallback(object i_sender, CDtTimeoutEventArgs i_e)
        {
            // Called from the document model during conversion, and it does nothing except pass
            // the timeout arguments to the import processor.
            string METHOD_NAME = LOG_CLASS_NAME + CIwLogger.GetMethodName("pdfConvertTimeoutCallback");
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    METHOD_NAME,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender,
                    i_e);
                // The import processor decides how a conversion timeout is handled.
                m_commonStatusViewModel.ImportProcessor.ImportTimeoutCallback(i_e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(METHOD_NAME);
            }
        }

        /// <summary>
        /// アップロード対象のファイル情報
        /// </summary>
        private class CDtUploadTargetFile
        {
            /// <summary>
            /// 元のファイルパス
            /// </summary>
            public string OriginalFilePath { get; set; }

            /// <summary>
            /// 一時ファイルフォルダパス
            /// </summary>
            public string OutputTemporaryFolder { get; set; }

            /// <summary>
            /// 強制上書きかどうか
            /// </summary>
            public bool IsForceOverwriteOriginal { get; set; }

            /// <summary>
            /// アップロードに使用する参照情報
            /// </summary>
            public CDtLibraryFileData LibraryFileData { get; set; }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public CDtUploadTargetFile()
                : base()
            {
            }

            /// <summary>
            /// 文字列表現を取得
            /// </summary>
            /// <returns>文字列</returns>
            public override string ToString()
            {
                // Formats name and value pairs with the current culture for log output.
                return CIwToStringFormatter.Format(
                    CultureInfo.CurrentCulture,
                    "Base", base.ToString(),
                    "OriginalFilePath", this.OriginalFilePath,
                    "OutputTemporaryFolder", this.OutputTemporaryFolder,
                    "IsForceOverwriteOriginal", this.IsForceOverwriteOriginal,
                    "LibraryFileData", "LibraryFileData");
            }
        }

        /// <summary>
        /// Bates Numberの作成情報の生成クラス
        /// </summary>
        private class CDtCreationDataCreator
        {
            /// <summary>
            /// 変換クラス
            /// </summary>
            private IDtBatesNumberCreationDataConverter m_converter;

            /// <summary>
            /// アップロード対象ファイルのリスト
            /// </summary>
            private IList<CDtUploadTargetFile> m_uploadFileList;

            /// <summary>
            /// 処理対象がカレントドキュメントの時のファイル名
            /// </summary>
            public string OpenFileName { get; private set; }

            /// <summary>
            /// 既存ファイルの上書きを行うかどうか
            /// </summary>
            public bool IsReplaceExistingFile { get; set; }

            /// <summary>
            /// 強制上書きを行うかどうか(処理対象がカレントドキュメント用)
            /// </summary>
            public bool IsForceOverwriteOpenFile { get; private set; }

            /// <summary>
            /// アップロード対象が存在するかどうか
            /// </summary>
            public bool ExistUploadFile
            {
                // Counts every upload entry, including the one added for the open document when
                // the destination is a library, so it can be true even when every export later
                // turns out to be the open document.
                get { return 0 < m_uploadFileList.Count; }
            }

            /// <summary>
            /// アップロードがフォルダかどうか
            /// </summary>
            public bool IsUploadFolder { get; private set; }

            /// <summary>
            /// アップロードフォルダ
            /// </summary>
            public CDtUploadTargetFile UploadFolder { get; private set; }

            /// <summary>
            /// ログの出力先
            /// </summary>
            public string OutputLogFilePath { get; private set; }

            /// <summary>
            /// カレントドキュメントのライブラリファイルデータ
            /// </summary>
            public CDtLibraryFileData OutputCurrentDocumentLibraryFileData { get; private set; }

            /// <summary>
            /// カレントドキュメントパス
            /// </summary>
            public string OutputCurrentDocumentPath { get; private set; }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            private CDtCreationDataCreator()
            {
                // Fixed defaults for every property, so a creator whose settings were never built
                // reports no upload folder, no log and no forced overwrite. m_uploadFileList stays
                // null until createTargetFileList runs.
                this.OpenFileName = string.Empty;
                this.IsReplaceExistingFile = false;
                this.IsForceOverwriteOpenFile = false;
                this.IsUploadFolder = false;
                this.UploadFolder = null;
                this.OutputLogFilePath = string.Empty;
                this.OutputCurrentDocumentLibraryFileData = null;
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_converter">変換クラス</param>
            public CDtCreationDataCreator(IDtBatesNumberCreationDataConverter i_converter)
                : this()
            {
                // The converter turns position values into points and replaces text with macro
                // text when the header and footer are built.
                m_converter = i_converter;
            }

            /// <summary>
            /// アップロード対象のライブラリファイルデータを取得します。
            /// </summary>
            /// <param name="i_uploadFile">アップロード対象ファイル</param>
            /// <returns>ライブラリファイルデータ</returns>
            public CDtLibraryFileData GetLibraryFileData(string i_uploadFile)
            {
                // Exact, case-sensitive match on the original path; only the first match is used.
                var items = m_uploadFileList.Where(item => item.OriginalFilePath.Equals(i_uploadFile));
                if (items.Any())
                {
                    return items.First().LibraryFileData;
                }

                return null;
            }

            /// <summary>
            /// 上書き方法を取得します。
            /// </summary>
            /// <param name="i_uploadFile">アップロード対象ファイル</param>
            /// <returns>アップロード方法</returns>
            public DtExportBackgroundWorkerMode GetOverwriteMode(string i_uploadFile)
            {
                // Returns NotOverwrite unless replacing is on. With replacing on, a matching entry
                // flagged for forced overwrite gives OverwriteOriginalFile and any other matching
                // entry gives OverwriteSameFileName. Example: replacing on and a PDF kept under
                // its own name in the same destination gives OverwriteOriginalFile, while an
                // unmatched path gives NotOverwrite.
                DtExportBackgroundWorkerMode mode = DtExportBackgroundWorkerMode.NotOverwrite;
                if (IsReplaceExistingFile)
                {
                    var items = m_uploadFileList.Where(item => item.OriginalFilePath.Equals(i_uploadFile));
                    var overwrite = items.Select(item => item.IsForceOverwriteOriginal);
                    if (overwrite.Any())
                    {
                        if (overwrite.First())
                        {
                            mode = DtExportBackgroundWorkerMode.OverwriteOriginalFile;
                        }
                        else
                        {
                            mode = DtExportBackgroundWorkerMode.OverwriteSameFileName;
                        }
                    }
                }

                return mode;
            }

            /// <summary>
            /// アップロード用ファイルをクリアします。
            /// </summary>
            public void ClearUploadFile()
            {
                // Only a creator that set UploadFolder has a temporary folder to delete; without
                // it the list is already empty.
                if (UploadFolder != null)
                {
                    //念のため削除する
                    CDtTemporaryFolderCreater.DeleteFolder(UploadFolder.OutputTemporaryFolder);
                    UploadFolder = null;
                    m_uploadFileList.Clear();
                }
            }

            /// <summary>
            /// Bates Numberの作成設定を作成します。
            /// </summary>
            /// <param name="i_creationData">Bates Numberの作成情報</param>
            /// <returns>生成したBates Numberの作成情報</returns>
            public CDtBatesNumberCreationSettings CreateCreationSettings(
                CDtBatesNumberCreationData i_creationData)
            {
                // Builds the full creation settings and records the replace flag and log path that
                // later steps read. The target list is built first, so its exceptions stop the
                // call before any other settings are set.
                string METHOD_NAME = LOG_CLASS_NAME + ""
                    + CIwLogger.GetMethodName("CreateCreationSettings");
                CDtBatesNumberCreationSettings createSettings =
                    new CDtBatesNumberCreationSettings();
                try
                {
                    CDtDefines.Logger.LogLocalFunctionStart(
                        METHOD_NAME,
                        "Argument1 = {0}",
                        i_creationData);

                    IList<CDtBatesNumberTargetFile> targetFiles = createTargetFileList(i_creationData);
                    foreach (CDtBatesNumberTargetFile targetFile in targetFiles)
                    {
                        createSettings.TargetFileList.Add(targetFile);
                    }

                    CDtBatesNumberFileExportSettings fileExportSettings = new CDtBatesNumberFileExportSettings();
                    createSettings.FileExportSettings = fileExportSettings;

                    // A FileNameWay value not listed here leaves FileNameFormat at the default of
                    // the settings object.
                    switch (i_creationData.FileNameWay)
                    {
                        case DtBatesNumberFileNameWay.Keep:
                            fileExportSettings.FileNameFormat =
                                CDtBatesNumberFileExportSettings.DtBatesNumberFileNameFormat.KeepOriginalFileName;
                            break;

                        case DtBatesNumberFileNameWay.Supplement:
                            fileExportSettings.FileNameFormat =
                                CDtBatesNumberFileExportSettings.DtBatesNumberFileNameFormat.AddPrefixAndSuffix;
                            break;

                        case DtBatesNumberFileNameWay.UseNumber:
                            fileExportSettings.FileNameFormat =
                                CDtBatesNumberFileExportSettings.DtBatesNumberFileNameFormat.UseStartNumberAndEndNumber;
                            break;
                    }

                    fileExportSettings.FileNamePrefix = i_creationData.FileNamePrefix;
                    fileExportSettings.FileNameSuffix = i_creationData.FileNameSuffix;
                    fileExportSettings.IsReplaceExistingFile = i_creationData.IsReplaceExistingFile;

                    // Kept on the creator as well, because the upload and save steps read it after
                    // creation.
                    IsReplaceExistingFile = i_creationData.IsReplaceExistingFile;
                    createSettings.HeaderFooterSettings = createHeaderFooterSettings(i_creationData);

                    createSettings.AnnotaionAuthorName = CDtCommonImportProcessor.GetAuthorName();
                    // Pages larger than the import paper size from the system settings are reduced
                    // to it.
                    System.Drawing.Size reduceLargePaperSize = new System.Drawing.Size(CDtSystemSettingsManager.ImportPaper.Width,
                                         CDtSystemSettingsManager.ImportPaper.Height);
                    createSettings.ReduceLargePaperSize = reduceLargePaperSize;

                    // When no log is requested, OutputLogFilePath stays empty and the completion
                    // handler skips the log.
                    if (i_creationData.IsCreateLogFile)
                    {
                        OutputLogFilePath = Path.Combine(i_creationData.LogFileFolderPath, BATESNUMBER_LOGFILE_NAME);
                    }
                }
                finally
                {
                    CDtDefines.Logger.LogLocalFunctionEnd(
                        METHOD_NAME, "Return = {0}",
                        createSettings);
                }

                return createSettings;
            }

            /// <summary>
            /// アップロード対象ファイルに対象のファイルが存在するか調べます。
            /// </summary>
            /// <param name="i_uploadFile">アップロード対象ファイル</param>
            /// <returns>Trueならアップロード対象に存在する。Falseであれば存在しない</returns>
            public bool IsContainsUploadFile(string i_uploadFile)
            {
                bool contains = false;
                var items = m_uploadFileList.Where(item => item.OriginalFilePath.Equals(i_uploadFile));
                if (items.Any())
                {
                    contains = true;
                }

                return contains;
            }

            /// <summary>
            /// 対象ファイルリストを作成します。
            /// </summary>
            /// <param name="i_creationData">作成情報</param>
            /// <returns>対象ファイルリスト</returns>
            private IList<CDtBatesNumberTargetFile> createTargetFileList(CDtBatesNumberCreationData i_creationData)
            {
                // Builds one target per input file and chooses where its output is written; any
                // input that needs a later library upload also gets an upload entry.
                IList<CDtBatesNumberTargetFile> targetFileList = new List<CDtBatesNumberTargetFile>();
                string uploadFolderPath = string.Empty;
                try
                {
                    // A fresh list per call; ExistUploadFile and the lookups would fail if this
                    // line were skipped.
                    m_uploadFileList = new List<CDtUploadTargetFile>();
                    // A Windows destination never uploads, so no temporary root is created and
                    // uploadFolderPath stays empty.
                    if (i_creationData.OutputDestination != DtBatesNumberOutputDestination.Windows)
                    {
                        string tmpRootPath = Path.Combine(
                            CIwAppEnvironment.GetLocalTempPath("IntegrateEditor"),
                            "ITE");
                        uploadFolderPath = CDtTemporaryFolderCreater.Create(tmpRootPath, string.Empty);
                    }

                    // Reset before the loop; only the open document can set it, by matching the
                    // forced overwrite rule.
                    IsForceOverwriteOpenFile = false;
                    foreach (var inputfile in i_creationData.InputFileList)
                    {
                        CDtBatesNumberTargetFile targetFile = new CDtBatesNumberTargetFile();
                        if (inputfile.IsCurrentDocument)
                        {
                            // The sentinel replaces the real path so that later steps can tell the
                            // open document apart from files on disk.
                            targetFile.SourceFilePath = "<<OPENED_DOCUMENT>>";
                            targetFile.SourceFileNameWithoutExtension = i_creationData.OpenFileName;

                            // When the open document has a file on disk, its file name and path
                            // are used; otherwise OpenFileName falls back to the supplied name and
                            // OutputCurrentDocumentPath stays unset.
                            if (File.Exists(inputfile.FilePath))
                            {
                                OpenFileName = Path.GetFileName(inputfile.FilePath);
                                OutputCurrentDocumentPath = inputfile.FilePath;
                            }
                            else
                            {
                                OpenFileName = i_creationData.OpenFileName;
                            }

                            OutputCurrentDocumentLibraryFileData = i_creationData.OutputFolderLibraryFileData as CDtLibraryFileData;
                            if (isOverwriteTargetFile(i_creationData, inputfile.FilePath))
                            {
                                IsForceOverwriteOpenFile = true;
                            }
                        }
                        else
                        {
                            targetFile.SourceFilePath = inputfile.FilePath;
                            targetFile.SourceFileNameWithoutExtension = Path.GetFileNameWithoutExtension(inputfile.FilePath);
                        }

                        // For the same destination, outputs go next to their sources. The open
                        // document without a path goes to the user's Personal folder;
                        // library-backed sources other than the open document get their own
                        // temporary subfolder and an upload entry, so each can be uploaded back to
                        // its own library entry.
                        if (i_creationData.OutputDestination == DtBatesNumberOutputDestination.Same)
                        {
                            if (inputfile.IsCurrentDocument
                                && string.IsNullOrEmpty(inputfile.FilePath))
                            {
                                targetFile.DestinationFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                            }
                            else
                            if (inputfile.LibraryFileData != null)
                            {
                                if (inputfile.IsCurrentDocument)
                                {
                                    targetFile.DestinationFolderPath = Path.GetDirectoryName(inputfile.FilePath);
                                }
                                else
                                {
                                    string folder = CDtTemporaryFolderCreater.Create(uploadFolderPath, string.Empty);
                                    targetFile.DestinationFolderPath = folder;

                                    CDtUploadTargetFile uploadFile = new CDtUploadTargetFile();
                                    uploadFile.OriginalFilePath = inputfile.FilePath;
                                    uploadFile.OutputTemporaryFolder = folder;
                                    uploadFile.LibraryFileData = inputfile.LibraryFileData;
                                    uploadFile.IsForceOverwriteOriginal = isOverwriteTargetFile(i_creationData, inputfile.FilePath);
                                    m_uploadFileList.Add(uploadFile);
                                }
                            }
                            else
                            {
                                targetFile.DestinationFolderPath = Path.GetDirectoryName(inputfile.FilePath);
                            }
                        }
                        else
                        if (i_creationData.OutputDestination == DtBatesNumberOutputDestination.Library)
                        {
                            targetFile.DestinationFolderPath = uploadFolderPath;

                            CDtUploadTargetFile uploadFile = new CDtUploadTargetFile();
                            uploadFile.OriginalFilePath = inputfile.FilePath;
                            m_uploadFileList.Add(uploadFile);
                        }
                        else
                        {
                            // Every other destination writes to the output folder the user chose.
                            targetFile.DestinationFolderPath = i_creationData.OutputFolderPath;
                        }

                        targetFileList.Add(targetFile);
                    }

                    // An upload folder is recorded only when at least one entry exists. Only a
                    // library destination turns on folder uploads; the same destination uploads
                    // each file.
                    if (0 < m_uploadFileList.Count)
                    {
                        UploadFolder = new CDtUploadTargetFile();
                        UploadFolder.OutputTemporaryFolder = uploadFolderPath;
                        if (i_creationData.OutputDestination == DtBatesNumberOutputDestination.Library)
                        {
                            UploadFolder.LibraryFileData = i_creationData.OutputFolderLibraryFileData as CDtLibraryFileData;
                            IsUploadFolder = true;
                        }
                    }
                    else
                    {
                        //アップロード対象がないので削除する
                        CDtTemporaryFolderCreater.DeleteFolder(uploadFolderPath);
                    }
                }
                catch (Exception)
                {
                    // On failure the temporary folder and the entries are removed before
                    // rethrowing, so no partial upload state is left behind.
                    CDtTemporaryFolderCreater.DeleteFolder(uploadFolderPath);
                    m_uploadFileList.Clear();
                    throw;
                }

                return targetFileList;
            }

            /// <summary>
            /// ヘッダー/フッター設定情報を生成します。
            /// </summary>
            /// <param name="i_creationData">Bates Numberの作成情報</param>
            /// <returns>ヘッダー/フッター設定情報</returns>
            private CDtBatesNumberHeaderFooterSettings createHeaderFooterSettings(
                CDtBatesNumberCreationData i_creationData)
            {
                // Takes font, margins, page numbering and the six header and footer texts from the
                // format data; margins are converted to points and texts to macro text by the
                // converter.
                CDtBatesNumberFormatData formatData = i_creationData.FormatData;
                CDtBatesNumberHeaderFooterSettings headerFooterSetting =
                    new CDtBatesNumberHeaderFooterSettings();

                //フォント設定
                CDtBatesNumberFontSettings fontSetting = new CDtBatesNumberFontSettings();
                fontSetting.Font = formatData.Font.FontName;
                fontSetting.Size = formatData.Font.FontSize;
                // Style starts at None and gains flags. Example: bold and italic both set give
                // Bold combined with Italic.
                fontSetting.Style = CDtBatesNumberFontSettings.DtFontStyle.None;
                if (formatData.Font.IsBold)
                {
                    fontSetting.Style |= CDtBatesNumberFontSettings.DtFontStyle.Bold;
                }

                if (formatData.Font.IsItalic)
                {
                    fontSetting.Style |= CDtBatesNumberFontSettings.DtFontStyle.Italic;
                }

                fontSetting.Color = CDtBatesNumberUtility.ConvertToDrawingColor(formatData.Font.FontColor);

                //余白情報
                CDtBatesNumberHeaderFooterMargin marginSetting = new CDtBatesNumberHeaderFooterMargin();
                // Each margin side is converted to points on its own.
                marginSetting.Bottom = m_converter.ConvertToPoint(formatData.Position.Bottom);
                marginSetting.Left = m_converter.ConvertToPoint(formatData.Position.Left);
                marginSetting.Right = m_converter.ConvertToPoint(formatData.Position.Right);
                marginSetting.Top = m_converter.ConvertToPoint(formatData.Position.Top);

                //ページ番号情報
                CDtBatesNumberHeaderFooterNumberSettings pageNumberSetting =
                    new CDtBatesNumberHeaderFooterNumberSettings();
                pageNumberSetting.PageNumberFormat = formatData.PageNumber.Format;

                pageNumberSetting.IsSpecifyStartingPage = formatData.PageNumber.IsUseStartPage;
                pageNumberSetting.StartingPage = formatData.PageNumber.StartPage;

                pageNumberSetting.IsSpecifyStartingPageNumber = formatData.PageNumber.IsUseStarPageNumber;
                pageNumberSetting.StartingPageNumber = formatData.PageNumber.StarPageNumber;

                //ヘッダー情報
                CDtBatesNumberHeaderFooterData headerData = new CDtBatesNumberHeaderFooterData();
                headerData.LeftPositionText = m_converter.ReplaceToMacroText(formatData.HeaderData.LeftText);
                headerData.CenterPositionText = m_converter.ReplaceToMacroText(formatData.HeaderData.CenterText);
                headerData.RightPositionText = m_converter.ReplaceToMacroText(formatData.HeaderData.RightText);
                // Header and footer share one page number settings instance, so any change to it
                // affects both.
                headerData.PageNumberSettings = pageNumberSetting;

                //フッター情報
                CDtBatesNumberHeaderFooterData footerData = new CDtBatesNumberHeaderFooterData();
                footerData.LeftPositionText = m_converter.ReplaceToMacroText(formatData.FooterData.LeftText);
                footerData.CenterPositionText = m_converter.ReplaceToMacroText(formatData.FooterData.CenterText);
                footerData.RightPositionText = m_converter.ReplaceToMacroText(formatData.FooterData.RightText);
                footerData.PageNumberSettings = pageNumberSetting;

                headerFooterSetting.FontSettings = fontSetting;
                headerFooterSetting.Margin = marginSetting;
                headerFooterSetting.HeaderData = headerData;
                headerFooterSetting.FooterData = footerData;
                return headerFooterSetting;
            }

            /// <summary>
            /// ターゲットファイルを上書きするかどうかを判定します。
            /// </summary>
            /// <param name="i_creationData">作成情報</param>
            /// <param name="i_targetFilePath">ターゲットファイルパス</param>
            /// <returns>上書きする場合はtrue/そうでないならfalse</returns>
            private static bool isOverwriteTargetFile(CDtBatesNumberCreationData i_creationData, string i_targetFilePath)
            {
                // True only for the same destination, names kept and a .pdf extension in any
                // letter case. Example: report.PDF gives true, while report.docx, or any renamed
                // output, gives false.
                bool overwrite = false;
                string extension = Path.GetExtension(i_targetFilePath);
                if (i_creationData.OutputDestination == DtBatesNumberOutputDestination.Same
                    && i_creationData.FileNameWay == DtBatesNumberFileNameWay.Keep
                    && string.Equals(extension, ".pdf", StringComparison.OrdinalIgnoreCase))
                {
                    overwrite = true;
                    CDtDefines.Logger.LogComment(
                        16384u,
                        "force overwrite original file OutputDestination={0}, FileNameWay={1}, extension={2}",
                        i_creationData.OutputDestination,
                        i_creationData.FileNameWay,
                        extension);
                }

                return overwrite;
            }
        }

        /// <summary>
        /// Bates Numberの作成情報
        /// </summary>
        private class CDtCreateBatesNumberWorkerData
        {
            /// <summary>
            /// Bates Numberの作成設定
            /// </summary>
            internal CDtBatesNumberCreationSettings CreationSettings { get; set; }

            /// <summary>
            /// 保存処理クラス
            /// </summary>
            internal CDtSaveExecutor SaveExecutor { get; set; }

            /// <summary>
            /// 作成進捗ダイアログ
            /// </summary>
            internal Window WorkingDialog { get; set; }

            /// <summary>
            /// 出力先
            /// </summary>
            internal DtBatesNumberOutputDestination OutputDestination { get; set; }
        }

        /// <summary>
        /// 別名保存用のライブラリファイルデータ作成結果クラス
        /// </summary>
        private class CDtCreateSaveAsLibraryFileDataResult
        {
            /// <summary>
            /// 別名保存用のライブラリファイルデータ
            /// </summary>
            internal CDtLibraryFileData SaveAsLibraryFileData { get; set; }

            /// <summary>
            /// 処理結果
            /// </summary>
            internal CDtResultData ResultData { get; set; }

            /// <summary>
            /// ライブラリへの別名保存かどうか
            /// </summary>
            internal bool IsSaveAsToLibrary { get; set; }

            /// <summary>
            /// 文字列表現を取得
            /// </summary>
            /// <returns>文字列</returns>
            public override string ToString()
            {
                return CIwToStringFormatter.Format(
                    CultureInfo.CurrentCulture,
                    "Base", base.ToString(),
                    "SaveAsLibraryFileData", this.SaveAsLibraryFileData,
                    "ResultData", this.ResultData,
                    "IsSaveAsToLibrary", this.IsSaveAsToLibrary);
            }
        }
    }
}
