/*
 * Converts one browser item into a PDF placed in a subfolder of the item's own folder, as one
 * auto-execution task. Execute checks that the item is a target, builds the conversion settings,
 * validates the output path, reports Executing and then runs CDtFileMaker.MakePdf on a
 * BackgroundWorker. autoExecutionDoWork maps the maker's result into a private
 * CDtExecutionResultData, and autoExecutionFinish hands it on to completedAutoExecution. Each
 * early exit from Execute, each exception it catches and each worker completion ends in
 * completedAutoExecution, which reports the final status through SetFileExecutionStatusDelegate
 * and signals FinishEventHandle. A single CancellationTokenSource is passed to the PDF maker and
 * is also watched by WaitCancel, so Cancel reaches both.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;

namespace Selnevel.elroVo.Browser.ViewModel.Logic.AutoExecutionTask
{
    /// <summary>
    /// 自動実行処理：PDF変換クラス
    /// </summary>
    internal class CDtAutoExecutionConvertPdfTask : CDtAbstractAutoExecutionTask
    {
        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private readonly string LOG_CLASS_NAME = "CDtAutoExecutionConvertPdfTask";

        /// <summary>
        /// 対象アイテム情報
        /// </summary>
        private IDtViewItemInfo m_targetItem;

        /// <summary>
        /// 変換するファイル名
        /// </summary>
        public override string FileName
        {
            // Only the leaf name of the target item is returned, not its full location.
            get { return m_targetItem.FileLeafName; }
        }

        /// <summary>
        /// PDF変換設定
        /// </summary>
        private CDtAutoExecutionConvertPdfSettings m_convertPdfSettings;

        /// <summary>
        /// バックグラウンドワーカー
        /// </summary>
        private BackgroundWorker m_makePdfBackgroundWorker;

        /// <summary>
        /// キャンセルトークン
        /// </summary>
        System.Threading.CancellationTokenSource m_cancellationToken = new System.Threading.CancellationTokenSource();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_targetItem">アイテム情報</param>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <param name="i_convertPdfSettings">PDF変換設定</param>
        public CDtAutoExecutionConvertPdfTask(IDtViewItemInfo i_targetItem, CDtCabinet i_cabinet, CDtAutoExecutionConvertPdfSettings i_convertPdfSettings)
        {
            this.m_targetItem = i_targetItem;
            this.m_convertPdfSettings = i_convertPdfSettings;
            this.Cabinet = i_cabinet;
            // Location holds the folder that contains the item. It is the first key for every
            // status update and the base under which the output folder is created.
            this.Location = CDtBrowserPathUtility.GetFolderPath(this.m_targetItem.Location, false);
            // The event starts unsignaled and is set only by setFinishEventHandle in
            // completedAutoExecution's finally block.
            this.FinishEventHandle = new AutoResetEvent(false);
        }

        /// <summary>
        /// コンストラクタ（クローン生成用）
        /// </summary>
        /// <param name="i_source">コピー元インスタンス</param>
        private CDtAutoExecutionConvertPdfTask(CDtAutoExecutionConvertPdfTask i_source) : this(i_source.m_targetItem, i_source.Cabinet, i_source.m_convertPdfSettings)
        {
            // The chained constructor creates a new finish event and cancellation source and
            // leaves the worker null. Only the delegates and the first execution time are copied,
            // so a clone can run again after the source was cancelled.
            this.GetSystemSettingsDelegate = i_source.GetSystemSettingsDelegate;
            this.SetFileExecutionStatusDelegate = i_source.SetFileExecutionStatusDelegate;
            this.FirstExectionTime = i_source.FirstExectionTime;
        }

        /// <summary>
        /// クローン
        /// </summary>
        /// <returns>クローンされたオブジェクト</returns>
        public override object Clone()
        {
            // A clone shares the target item, cabinet and settings objects with the source, but
            // nothing else.
            return new CDtAutoExecutionConvertPdfTask(this);
        }

        /// <summary>
        /// キャンセル
        /// </summary>
        public override void Cancel()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(string.Format("{0}.{1}", this.LOG_CLASS_NAME, CIwLogger.GetMethodName()));

                // キャンセルされた状態でキューに戻されてから実行されないためにタスクのステータスを更新
                CDtAutoExecutionFilesManager.Instance.SetFileExecutionStatus(this.Location, this.m_targetItem.Location, DtAutoExecutionTaskStatus.Cancel);

                // Cancelling signals the token's wait handle, which releases WaitCancel. The same
                // token sits in the CDtMakePdfSettings, so a running MakePdf can stop and return
                // Cancel, which autoExecutionDoWork then maps.
                m_cancellationToken.Cancel();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(string.Format("{0}.{1}", this.LOG_CLASS_NAME, CIwLogger.GetMethodName()));
            }
        }

        /// <summary>
        /// PDFとして変換を実行
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(string.Format("{0}.{1}", this.LOG_CLASS_NAME, CIwLogger.GetMethodName()));

                // A non-target item finishes with NotTarget and is never reported as Executing.
                if (!IsExecutionTarget(this.Cabinet, this.Location, this.m_targetItem.FileLeafName))
                {
                    this.completedAutoExecution(new CDtExecutionResultData(DtAutoExecutionTaskStatus.NotTarget));
                    return;
                }

                // Building the settings creates the output folder on disk, even when the path
                // check below rejects the file name.
                CDtMakePdfSettings makePdfSettings = this.createMakePdfSettings();

                // The path is checked against the cabinet's restrictions before any work starts.
                // On failure the task reports Error with the rejected path and a fixed message
                // key, and no worker is created.
                if (!CDtAutoExecutionTaskUtility.ValidateFilePath(this.Cabinet, makePdfSettings?.OutputFile))
                {
                    CDtExecutionResultData resultData = new CDtExecutionResultData(DtAutoExecutionTaskStatus.Error);
                    resultData.OutputPath = makePdfSettings?.OutputFile;
                    resultData.ErrorCode = @"GL_FLV_0012_2508";
                    this.completedAutoExecution(resultData);
                    return;
                }

                // Executing carries no result object, because setTaskStatus builds one only for
                // Error and Completed.
                this.setTaskStatus(DtAutoExecutionTaskStatus.Executing, string.Empty, string.Empty);

                this.m_makePdfBackgroundWorker = new BackgroundWorker();
                this.m_makePdfBackgroundWorker.DoWork += autoExecutionDoWork;
                this.m_makePdfBackgroundWorker.RunWorkerCompleted += autoExecutionFinish;
                // The settings travel to autoExecutionDoWork as DoWorkEventArgs.Argument.
                // RunWorkerCompleted then calls autoExecutionFinish, which completes the task.
                this.m_makePdfBackgroundWorker.RunWorkerAsync(makePdfSettings);
            }
            catch (Exception ex)
            {
                // Any failure while preparing is reported as Error with the default message key.
                // Only OutOfMemoryException is rethrown, after the task has been completed.
                CDtDefines.Logger.LogErrorException(ex);
                this.completedAutoExecution(new CDtExecutionResultData(DtAutoExecutionTaskStatus.Error));

                if (ex is OutOfMemoryException)
                    throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(string.Format("{0}.{1}", this.LOG_CLASS_NAME, CIwLogger.GetMethodName()));
            }
        }

        /// <summary>
        /// タイムアウトのステータス設定
        /// </summary>
        public override void SetTimeoutStatus()
        {
            // This uses the same message key that autoExecutionDoWork picks for a cancel caused by
            // a timeout. It does not signal the finish event.
            this.setTaskStatus(DtAutoExecutionTaskStatus.Error, string.Empty, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_2514"));
        }

        /// <summary>
        /// キャンセル設定
        /// </summary>
        /// <param name="i_timeout">タイムアウト秒</param>
        /// <returns>キャンセル成否</returns>
        protected override bool WaitCancel(int i_timeout)
        {
            // WaitOne with an int waits up to that many milliseconds. It returns true as soon as
            // Cancel has been called, and false if the wait runs out first.
            return this.m_cancellationToken.Token.WaitHandle.WaitOne(i_timeout);
        }

        /// <summary>
        /// ステータスの設定
        /// </summary>
        /// <param name="i_status">ステータス</param>
        /// <param name="i_outputPath">保存先</param>
        /// <param name="i_errorMessage">エラーメッセージ</param>
        private void setTaskStatus(DtAutoExecutionTaskStatus i_status, string i_outputPath, string i_errorMessage)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(string.Format("{0}.{1}", this.LOG_CLASS_NAME, CIwLogger.GetMethodName()), "Argument1 = {0} : Argument2 = {1}", i_status, i_errorMessage);

                // Only the terminal statuses Error and Completed carry a result with time, message
                // and saved path; every other status sends null.
                CDtAutoExecutionResult result = (DtAutoExecutionTaskStatus.Error.Equals(i_status) || DtAutoExecutionTaskStatus.Completed.Equals(i_status)) ? new CDtAutoExecutionResult() : null;
                if (result != null)
                {
                    // The time recorded is the moment the status is reported, not the moment the
                    // conversion started.
                    result.ExecutionTime = DateTime.Now;
                    result.Detail = i_errorMessage;
                    result.SavedPath = i_outputPath;
                }
                object[] arguments = { this.Location, this.m_targetItem.Location, i_status, result };
                this.SetFileExecutionStatusDelegate?.Invoke(arguments);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(string.Format("{0}.{1}", this.LOG_CLASS_NAME, CIwLogger.GetMethodName()));
            }
        }

        /// <summary>
        /// PDF変換設定の作成
        /// </summary>
        /// <returns>PDF変換設定</returns>
        private CDtMakePdfSettings createMakePdfSettings()
        {
            // The timeout handler always tells the maker to continue, and the progress handler
            // ignores progress. Neither handler affects the result.
            CDtMakePdfSettings returnSettings = null;

            // DtTimeoutHandler
            EventHandler<CDtTimeoutEventArgs> timeoutDelegate = (sender, e) =>
            {
                // デフォルト値に設定（処理継続） 
                e.TimeoutPostProcessing = DtTimeoutPostProcessing.Continue;
            };

            // ProgressChangedHandler
            EventHandler<CDtProgressChangedArgs> progressChangedDelegate = (sender, e) =>
            {
            };
            // url(local)形式からパスに変換しているのは、PDF変換の仕様
            string inputFile = CDtBrowserPathUtility.GetLocalUriString(this.m_targetItem.Location);
            // The output subfolder's name comes from a localized string, so its name depends on
            // the UI language.
            string autoConvertFolderName = CDtBrowserLocalizeData.Instance.GetProperty(@"GL_FLV_0012_0020");
            string outputFolderPath = Path.Combine(CDtBrowserPathUtility.GetLocalUriString(this.Location), autoConvertFolderName);
            if (!Directory.Exists(outputFolderPath))
            {
                Directory.CreateDirectory(outputFolderPath);
            }

            // Every extension other than exactly ".pdf" is replaced, and the comparison is
            // case-sensitive. For example, "scan.tif" becomes "scan.pdf", and "scan.PDF" also
            // becomes "scan.pdf".
            string outputFile = Path.Combine(outputFolderPath, Path.GetFileName(inputFile));
            int extensionPos = outputFile.LastIndexOf('.');
            if (!outputFile.Substring(extensionPos).Equals(@".pdf"))
            {
                outputFile = outputFile.Substring(0, extensionPos) + @".pdf";
            }

            // If a file with this name already exists, a numbered name such as "scan (2).pdf" is
            // chosen instead.
            outputFile = CDtAutoExecutionTaskUtility.FixOutputLocalFilePath(outputFile);

            // When text recognition is on, the overload that also takes the progress handler is
            // used. Both overloads get the same cancellation token.
            returnSettings = this.m_convertPdfSettings.IsTextRecognize ? new CDtMakePdfSettings(outputFile, new string[] { inputFile }, timeoutDelegate, progressChangedDelegate, this.m_cancellationToken.Token) : new CDtMakePdfSettings(outputFile, new string[] { inputFile }, timeoutDelegate, m_cancellationToken.Token);
            if (this.m_convertPdfSettings.IsConvertImagePdf)
            {
                // An unset (None) resolution falls back to 200 dpi, as the PDF settings do, before
                // conversion to double. OCR languages are passed only when recognition is on and the
                // language is not None;
                // otherwise null. Annotations are always drawn.
                returnSettings.ImagePdfCreationSettings = new CDtImagePdfCreationSettings(this.m_convertPdfSettings.ImageColorMode, Convert.ToDouble(DtTiffDpiSettingType.None.Equals(this.m_convertPdfSettings.ImageResolution) ? DtTiffDpiSettingType.Dpi200 : this.m_convertPdfSettings.ImageResolution, CultureInfo.InvariantCulture), true, (this.m_convertPdfSettings.IsTextRecognize && !DtOCRLanguage.None.Equals(this.m_convertPdfSettings.OCRLanguage)) ? new System.Collections.Generic.List<DtOCRLanguage> { this.m_convertPdfSettings.OCRLanguage } : null, this.m_convertPdfSettings.IsOrientationCorrection, this.m_convertPdfSettings.IsSkewCorrection);
            }
            // The creation settings are created before the switch because each case writes into
            // them.
            returnSettings.PdfCreationSettings = new CDtPdfCreationSettings();

            switch (this.m_convertPdfSettings.PdfCompressionSetting)
            {
                case DtPdfCompressionSettings.FavorImageQuality:
                    returnSettings.PdfCreationSettings.CompressionSettings = CDtPdfCompressionSettings.FavorImageQuality;
                    break;
                case DtPdfCompressionSettings.FavorFileSize:
                    returnSettings.PdfCreationSettings.CompressionSettings = CDtPdfCompressionSettings.FavorFileSize;
                    break;
                // Any compression choice other than the two named ones leaves CompressionSettings
                // null.
                default:
                    returnSettings.PdfCreationSettings.CompressionSettings = null;
                    break;
            }

            // The author name and the large-paper reduction come from system-wide settings, not
            // from this task's settings.
            returnSettings.AnnotaionAuthorName = global::Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common.CDtAnnotationSystemSettingsManager.GetAnnotationAuthorName();
            returnSettings.ReduceLargePaperSize = CDtLogicViewModelUtility.GetReduceLargePaperSize();
            // The PDF/A version, linearization and unembedded-font flags are copied unchanged from
            // the task settings.
            returnSettings.PdfCreationSettings.PdfAVersion = this.m_convertPdfSettings.PdfAVersion;
            returnSettings.PdfCreationSettings.IsLinearized = this.m_convertPdfSettings.IsLinearized;
            returnSettings.PdfCreationSettings.IsUnembeddedFont = this.m_convertPdfSettings.IsUnembeddedFont;

            return returnSettings;
        }

        /// <summary>
        /// 自動実行終了処理
        /// </summary>
        /// <param name="i_sender">The source of the event</param>
        /// <param name="i_args">A RunWorkerCompletedEventArgs that contains the event data</param>
        private void autoExecutionFinish(object i_sender, RunWorkerCompletedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(string.Format("{0}.{1}", this.LOG_CLASS_NAME, CIwLogger.GetMethodName()), "Argument1 = {0} : Argument2 = {1}", "i_sender", "i_args");

                // バックグラウンドワーカーの場所考慮
                if (this.m_makePdfBackgroundWorker != null)
                {
                    // The worker is disposed and cleared here, so Dispose does not dispose it a
                    // second time.
                    this.m_makePdfBackgroundWorker.Dispose();
                    this.m_makePdfBackgroundWorker = null;
                }
            }
            catch (System.Exception ex) 
            {
                CDtDefines.Logger.LogErrorException(ex);

                if (ex is OutOfMemoryException)
                    throw;
                // If cleanup fails, clearing the arguments makes the finally block report Error
                // with the default message, not the worker's result. OutOfMemoryException still
                // runs the finally block before it propagates.
                i_args = null;
            }
            finally
            {
                CDtExecutionResultData resultData = null;
                if(i_args != null)
                {
                    // Error is checked first because RunWorkerCompletedEventArgs.Result throws
                    // when Error is set. An exception rethrown by autoExecutionDoWork therefore
                    // leaves resultData null, which completedAutoExecution reports as Error.
                    if (i_args?.Error == null)
                    {
                        resultData = i_args?.Result as CDtExecutionResultData;
                    }
                }

                // Completion is reported on every path, whether or not the worker succeeded.
                this.completedAutoExecution(resultData);
                CDtDefines.Logger.LogLocalFunctionEnd(string.Format("{0}.{1}", this.LOG_CLASS_NAME, CIwLogger.GetMethodName()));
            }
        }

        /// <summary>
        /// 自動実行処理完了
        /// </summary>
        /// <param name="i_result">実行結果</param>
        private void completedAutoExecution(CDtExecutionResultData i_result)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(string.Format("{0}.{1}", this.LOG_CLASS_NAME, CIwLogger.GetMethodName()), "Argument1 = {0}", i_result);

                // This starting value is always replaced by one of the two branches below.
                DtAutoExecutionTaskStatus status = DtAutoExecutionTaskStatus.Executing;
                string outputPath = string.Empty;
                string errorMessageKey = string.Empty;

                if (i_result == null)
                {
                    status = DtAutoExecutionTaskStatus.Error;
                    // A null result occurs when the worker failed or its cleanup threw. It always
                    // becomes Error with the generic message key.
                    errorMessageKey = @"GL_FLV_0012_2500";
                }
                else
                {
                    status = i_result.TaskStatus;
                    outputPath = i_result.OutputPath;
                    errorMessageKey = i_result.ErrorCode;
                    // Only an Error without a key gets the default key. A Completed, Cancel or
                    // NotTarget result keeps its key even when that key is empty.
                    if (status == DtAutoExecutionTaskStatus.Error && string.IsNullOrEmpty(errorMessageKey))
                    {
                        errorMessageKey = @"GL_FLV_0012_2500";
                    }
                }

                // An empty key gives an empty message. For example, Completed with no key reports
                // the output path and a blank detail.
                string errorMessage = string.IsNullOrEmpty(errorMessageKey) ? string.Empty : CDtBrowserLocalizeData.Instance.GetProperty(errorMessageKey);
                this.setTaskStatus(status, outputPath, errorMessage);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // Only ObjectDisposedException is rethrown. The finally block still signals the
                // finish event first.
                if (ex is ObjectDisposedException)
                    throw;
            }
            finally
            {
                // The finish event is set in finally so that anything waiting on FinishEventHandle
                // is released even when status reporting fails.
                this.setFinishEventHandle();
                CDtDefines.Logger.LogLocalFunctionEnd(string.Format("{0}.{1}", this.LOG_CLASS_NAME, CIwLogger.GetMethodName()));
            }
        }

        /// <summary>
        /// 自動実行処理メソッド(非同期)
        /// </summary>
        /// <param name="i_sender">The source of the event</param>
        /// <param name="i_args">A DoWorkEventArgs that contains the event data</param>
        /// <exception cref="OutOfMemoryException">OutOfMemoryExceptionの場合はハンドラでcatchとthrowを実施</exception>
        private void autoExecutionDoWork(object i_sender, DoWorkEventArgs i_args)
        {
            try
            {
                // Result is cleared first, so an exception leaves it null for autoExecutionFinish.
                i_args.Result = null;

                CDtDefines.Logger.LogLocalFunctionStart(string.Format("{0}.{1}", this.LOG_CLASS_NAME, CIwLogger.GetMethodName()), "Argument1 = {0} : Argument2 = {1}", "i_sender", "i_args");

                CDtMakePdfSettings makePdfSettings = i_args.Argument as CDtMakePdfSettings;
                // MakePdf runs synchronously on the worker thread and watches the cancellation
                // token held in the settings.
                CDtMakeFileResult result = CDtFileMaker.MakePdf(makePdfSettings);

                // This starting value is always replaced by the switch below.
                DtAutoExecutionTaskStatus status = DtAutoExecutionTaskStatus.Cancel;
                string errorMessagekey = string.Empty;

                switch (result.MakeResult)
                {
                    case DtMakeFileResult.Success:
                        status = DtAutoExecutionTaskStatus.Completed;
                        break;
                    case DtMakeFileResult.Cancel:
                        status = DtAutoExecutionTaskStatus.Cancel;
                        // A cancel caused by the timeout becomes Error with the timeout message,
                        // while a user cancel stays Cancel. IsTimeout is a member of the base
                        // class.
                        if (this.IsTimeout)
                        {
                            status = DtAutoExecutionTaskStatus.Error;
                            errorMessagekey = @"GL_FLV_0012_2514";
                        }
                        break;
                    default:
                        status = DtAutoExecutionTaskStatus.Error;
                        // The message comes from the import result of the first failing input
                        // file, if there is one. With no entries the key stays empty, and
                        // completedAutoExecution then substitutes the default key.
                        if (0 < result.ErrorInputFiles.Count)
                        {
                            errorMessagekey = CDtAutoExecutionConverter.ConvertImportResultToErrorMessageString(result.ErrorInputFiles.First().Result);
                        }
                        break;
                }

                CDtExecutionResultData resultData = new CDtExecutionResultData(status);
                // The output path is recorded for every outcome, including Cancel and Error.
                resultData.OutputPath = makePdfSettings.OutputFile;
                resultData.ErrorCode = errorMessagekey;
                i_args.Result = resultData;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // Rethrowing makes the exception appear as RunWorkerCompletedEventArgs.Error in
                // autoExecutionFinish.
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(string.Format("{0}.{1}", this.LOG_CLASS_NAME, CIwLogger.GetMethodName()));
            }
        }

        /// <summary>
        /// 実行結果クラス
        /// </summary>
        private class CDtExecutionResultData
        {
            /// <summary>
            /// ステータス
            /// </summary>
            public DtAutoExecutionTaskStatus TaskStatus { get; private set; }

            /// <summary>
            /// 出力先
            /// </summary>
            public string OutputPath { get; set; }

            /// <summary>
            /// エラーコード
            /// </summary>
            public string ErrorCode { get; set; }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_taskStatus">ステータス</param>
            public CDtExecutionResultData(DtAutoExecutionTaskStatus i_taskStatus)
            {
                // The status is fixed when the object is built. OutputPath and ErrorCode stay null
                // until they are set.
                this.TaskStatus = i_taskStatus;
            }
        }

        /// <summary>
        /// リソースの開放
        /// </summary>
        /// <param name="i_disposing">dispose native and managed fields</param>
        protected override void Dispose(bool i_disposing)
        {
            if (i_disposing)
            {
                try
                {
                    // バックグラウンドワーカーの場所考慮
                    if (this.m_makePdfBackgroundWorker != null)
                    {
                        // The worker is still present here only if the task is disposed before
                        // autoExecutionFinish has run.
                        this.m_makePdfBackgroundWorker.Dispose();
                        this.m_makePdfBackgroundWorker = null;
                    }

                    if (this.FinishEventHandle != null)
                    {
                        this.FinishEventHandle.Dispose();
                        this.FinishEventHandle = null;
                    }

                    // The cancellation source is disposed last. Cancel and WaitCancel rely on it,
                    // so they belong before this point.
                    this.m_cancellationToken.Dispose();
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    // Other cleanup failures are logged and swallowed, and only
                    // OutOfMemoryException escapes.
                    if (ex is OutOfMemoryException)
                        throw;
                }
            }
        }
    }
}
