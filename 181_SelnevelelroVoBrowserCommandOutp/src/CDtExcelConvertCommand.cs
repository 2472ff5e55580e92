/*
 * Builds one .xlsx workbook from the selected view items on a BackgroundWorker while a modal
 * progress dialog is shown, reusing the pipeline of the PDF convert command it derives from. The
 * constructor stores the OOXML settings, fixes the convert type to one output for all documents,
 * and builds the progress dialog. Execute attaches the progress, completion and work handlers to
 * the shared worker, starts it, and then blocks on the dialog. ControlPdf, the base hook
 * overridden here, resolves the target path and source files, copies the settings into
 * CDtMakeExcelSettings, calls CDtFileMaker.MakeExcel, and turns its result into a result type and
 * a loop action. The two dialog-update overrides turn progress reports into dialog text, bar
 * changes or a retry prompt.
 */
namespace Selnevel.elroVo.Browser.Command.Output
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Security.Permissions;
    using System.Windows;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.Dialog;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Selnevel.elroVo.CommonUI.SettingDialog;
    using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
    using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
    using Selnevel.elroVo.DocumentModel.Common.Import;
    using Selnevel.elroVo.Library.UI;

    /// <summary>
    /// Define the Excel convert command class.
    /// </summary>
    [CLSCompliant(false)]
    public class CDtExcelConvertCommand : CDtPdfConvertCommand
    {
        /// <summary>
        /// m_ooXmlSettingsData
        /// </summary>
        private CDtOOXmlSettingsData m_ooXmlSettingsData;

        /// <summary>
        /// Gets the type of the reserved file.
        /// </summary>
        /// <value>The type of the reserved file.</value>
        protected override DtReservedType ReservedFileType
        {
            // Fixed to Excel for every instance; the settings data never changes it.
            get
            {
                return DtReservedType.Excel;
            }
        }

        /// <summary>
        /// Gets the converter extension.
        /// </summary>
        /// <value>
        /// The converter extension.
        /// </value>
        protected override string ConvertExtension
        {
            // Constant for every conversion, matching the OOXML spreadsheet format that MakeExcel
            // writes.
            get
            {
                return ".xlsx";
            }
        }

        /// <summary>
        /// Initializes a new instance of the CDtExcelConvertCommand class.
        /// </summary>
        /// <param name="i_logicViewModel">The logic view model.</param>
        /// <param name="i_commandParameter">The command parameter.</param>
        /// <param name="i_parentNavigationTreeItem">The parent navigation tree item.</param>
        /// <param name="i_targetViewItemInfoList">The target view item inform list.</param>
        /// <param name="i_OOXmlSettingsData">The convert setting data.</param>
        public CDtExcelConvertCommand(
                CDtLogicViewModel i_logicViewModel,
                CDtCommandParameter i_commandParameter,
                CDtTreeItemViewModel i_parentNavigationTreeItem,
                IList<IDtViewItemInfo> i_targetViewItemInfoList,
                CDtOOXmlSettingsData i_OOXmlSettingsData)
            : base(
                i_logicViewModel,
                i_commandParameter,
                i_parentNavigationTreeItem)
        {
            // The finally block writes the end log even when argument validation or dialog
            // creation throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null, null);

                // A null settings argument is handed to CDtBrowserUtility.ValidateArgument, and
                // its return value replaces the parameter before it is stored.
                if (i_OOXmlSettingsData == null)
                {
                    i_OOXmlSettingsData = CDtBrowserUtility.ValidateArgument<CDtOOXmlSettingsData>(i_OOXmlSettingsData, "i_OOXmlSettingsData");
                }

                // The target list is handed to the base command here, in the constructor, because
                // this class keeps no copy of it.
                SetTargetViewItemInfoList(i_targetViewItemInfoList);

                this.m_ooXmlSettingsData = i_OOXmlSettingsData;

                // All sources go into a single file, which is why ControlPdf only ever reads
                // TargetFilePathList[0].
                this.ConvertType = DtPdfConvertType.AllDocumentToOnePdf;

                //プログレスダイアログの生成
                object strContent = null;
                // The dialog argument array is positional: content, image, cancel handler, worker,
                // a localized text and the token source. Reordering it changes what the dialog
                // receives in each slot.
                object image = null;
                RoutedEventHandler cancelHandler = this.CopyDialogCancelButtonClickEventHandler;
                object[] args = new object[] { strContent, image, cancelHandler, this.Worker, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0046_0011"), CancellationTokenSource };
                // The dialog is owned by the command's owner window and titled with a localized
                // string looked up by key.
                CDtDialogData dialogData = new CDtDialogData(this.OwnerWindowInfo.OwnerWindow, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0046_0010"), null, args);
                this.ProgressDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtProgressDialog), dialogData);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null, null);
            }
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        public override void Execute()
        {
            try
            {
                // This performance log is opened here and not closed anywhere in this class.
                CDtDefines.Logger.LogPerformanceStart("ExcelConvertCommand", null);
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"), null, null);

                ((BackgroundWorker)this.Worker).ProgressChanged += new ProgressChangedEventHandler(this.ProgressChangedEventHandler);
                ((BackgroundWorker)this.Worker).RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CompletedEventHandler);

                ((BackgroundWorker)this.Worker).DoWork += new DoWorkEventHandler(this.DoControlPdfWorkEventHandler);
                ((BackgroundWorker)this.Worker).RunWorkerAsync();

                // RunWorkerAsync is called before ShowDialog because ShowDialog blocks until the
                // dialog closes. With the order reversed, the worker would not start while the
                // dialog is open.
                this.ProgressDialog.ShowDialog();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"), null, null);
            }
        }

        /// <summary>
        /// Controls the PDF.
        /// </summary>
        /// <param name="i_viewItemInfo">The view item information.</param>
        /// <param name="io_resultData">The result data.</param>
        /// <returns>
        /// The DtResultLoopType.
        /// </returns>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override DtResultLoopType ControlPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            // Break is the fallback action, and the OutOfMemory branch returns it explicitly as
            // well.
            var resultLoopAction = DtResultLoopType.Break;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ControlPdf"), null, null);

                // Check argument
                if (i_viewItemInfo == null)
                {
                    i_viewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_viewItemInfo, "i_viewItemInfo");
                }

                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                // Check Cancel Request
                if (((BackgroundWorker)this.Worker).CancellationPending)
                {
                    // キャンセル
                    io_resultData.Result = DtResultType.Cancel;
                    // A cancel can arrive from either the worker flag or the token source, and
                    // both are checked before any file work. Either one records Cancel and stops
                    // the loop.
                    return DtResultLoopType.Break;
                }

                // Check CancellationTokenSource NULL
                if ((CancellationTokenSource != null) && (CancellationTokenSource.IsCancellationRequested))
                {
                    // キャンセル
                    io_resultData.Result = DtResultType.Cancel;
                    return DtResultLoopType.Break;
                }

                // Get create file information of Pdf
                DtResultLoopType targetRetult = this.GetTargetFilePath(i_viewItemInfo, io_resultData);

                // Any result other than Proceed from the path lookup, such as Skip or Break, is
                // handed back to the caller unchanged.
                if (!DtResultLoopType.Proceed.Equals(targetRetult))
                {
                    return targetRetult;
                }

                // Every source file is passed to a single MakeExcel call, so they all end up in
                // one workbook.
                string[] sourceFiles = this.GetSourceFileList();

                CDtDefines.Logger.LogComment(
                    15,
                    "CDtFileMaker:MakeExcel {0} SourceCount={1} at {2}",
                    this.TargetFilePathList[0],
                    sourceFiles.Length,
                    this.GetType().Name + "." + CIwLogger.GetMethodName("ControlPdf"));

                // The maker reports progress through this handler and checks the token passed in
                // the next line for cancellation.
                EventHandler<CDtProgressChangedArgs> progress = new EventHandler<CDtProgressChangedArgs>(this.ProgressDialogProgressChangedEventHandler);
                // Arguments in order: output path, source files, the reduce-large-paper setting,
                // null, the progress handler and the cancellation token.
                CDtMakeExcelSettings settings = new CDtMakeExcelSettings(this.TargetFilePathList[0], sourceFiles, CDtLogicViewModelUtility.GetReduceLargePaperSize(), null, progress, CancellationTokenSource.Token);

                // Set Making Office File Settings
                //// カラー設定
                settings.ColorMode = this.m_ooXmlSettingsData.Color;
                //// 解像度
                settings.Resolution = this.m_ooXmlSettingsData.Resolution;
                //// OCR言語
                IList<DtOCRLanguage> languageList = new List<DtOCRLanguage> { this.m_ooXmlSettingsData.SelectedOCRLanguage };
                // The settings hold only one OCR language, so it is wrapped in a one-element list
                // to match SetOCRLanguage.
                settings.SetOCRLanguage(languageList);

                //// 自動回転
                settings.OrientaionCorrection = this.m_ooXmlSettingsData.IsOrientationCorrection;

                //// 自動傾き補正
                settings.SkewCorrection = this.m_ooXmlSettingsData.IsSkewCorrection;

                // Output
                CDtDefines.Logger.LogPerformanceStart("MakeExcel", null);
                // MakeExcel returns the overall outcome together with a list of input files that
                // failed.
                CDtMakeExcelResult errorInformation = CDtFileMaker.MakeExcel(settings);
                CDtDefines.Logger.LogPerformanceEnd("MakeExcel", null);

                // The failed-file list is read once here and used both by the ERROR_INPUTFILE
                // branch and by the error display that follows.
                var importErrorFiles = errorInformation.ErrorInputFiles;

                // 処理成功
                if (DtMakeFileResult.Success.Equals(errorInformation.MakeResult))
                {
                    // The message update only applies to a CDtProgressDialog and is routed through
                    // LogicViewModel.Agent.Invoke rather than called directly.
                    if (this.ProgressDialog is CDtProgressDialog)
                    {
                        this.LogicViewModel.Agent.Invoke((UpdateDialogOperationMessageDelegate)this.UpdateDialogOperationMessage);
                    }
                }
                else if (DtMakeFileResult.ERROR_INPUTFILE.Equals(errorInformation.MakeResult))
                {
                    // ERROR_INPUTFILE is handled by cases. If the first failed entry is CANCELED,
                    // the result is Cancel. If the list is empty, the result is the MG_FLV_0375
                    // error. If the first entry is another failure, the code falls through to the
                    // failed-file display below.
                    if (importErrorFiles.Count > 0)
                    {
                        if (DtImportResult.CANCELED.Equals(importErrorFiles[0].Result))
                        {
                            // キャンセル
                            io_resultData.Result = DtResultType.Cancel;
                            return DtResultLoopType.Break;
                        }
                    }
                    else
                    {
                        // ファイル作成エラー
                        io_resultData.Result = DtResultType.Error;
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0375", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                        return DtResultLoopType.Break;
                    }
                }
                else if (DtMakeFileResult.Cancel.Equals(errorInformation.MakeResult))
                {
                    // キャンセル
                    io_resultData.Result = DtResultType.Cancel;
                    // The maker was cancelled as a whole, so the result is Cancel and the loop
                    // stops.
                    return DtResultLoopType.Break;
                }
                else
                {
                    // 処理失敗
                    io_resultData.Result = DtResultType.Error;
                    // Any other MakeResult value is reported as the generic MG_FLV_0019 error.
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
                    return DtResultLoopType.Break;
                }

                // エラー情報を設定していたら表示する
                if (importErrorFiles.Count > 0)
                {
                    // CheckConvertError receives the message box function as a delegate so it can
                    // show its own prompt.
                    ShowMessageBoxDelegate showErrorMessageBoxDelegate = new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox);
                    if (!CheckConvertError(importErrorFiles, showErrorMessageBoxDelegate))
                    {
                        // When CheckConvertError returns false, the item counts as processed and
                        // the output file is kept.
                        return DtResultLoopType.Proceed;
                    }

                    // The dialog lists each failed input. After that, the partial output file is
                    // removed.
                    CDtOutputCommandUtility.ShowConvertErrorDialog(this.LogicViewModel, this.ProgressDialog, importErrorFiles, DtConvertErrorType.ExcelMake);

                    // 未出力ファイルの削除
                    if (File.Exists(this.TargetFilePathList[0]))
                    {
                        try
                        {
                            // A failed delete is only logged, so the caller still gets
                            // Skip and not an exception.
                            File.Delete(this.TargetFilePathList[0]);
                        }
                        catch (IOException exception)
                        {
                            CDtDefines.Logger.LogErrorException(exception);
                        }
                        catch (NotSupportedException exception)
                        {
                            CDtDefines.Logger.LogErrorException(exception);
                        }
                        catch (UnauthorizedAccessException exception)
                        {
                            CDtDefines.Logger.LogErrorException(exception);
                        }
                    }

                    // Skip is returned, so the caller moves past this item instead of stopping the
                    // loop.
                    resultLoopAction = DtResultLoopType.Skip;
                    return resultLoopAction;
                }
            }
#pragma warning disable 0168
            catch (OutOfMemoryException outOfMemoryException)
            {
                // Only OutOfMemoryException is turned into a result here. Any other exception
                // leaves the method after the finally block logs.
                CDtDefines.Logger.LogErrorException(outOfMemoryException);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(outOfMemoryException, "MG_FLV_0253", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                return DtResultLoopType.Break;
            }
#pragma warning restore 0168
            finally
            {
                // The end log records the final result, including results set by the early returns
                // and the catch.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ControlPdf"), "Result = {0}", io_resultData.Result);
            }

            // Only reached when MakeExcel succeeded and no input file was reported as failed.
            return DtResultLoopType.Proceed;
        }

        /// <summary> プログレスダイアログのOperationMessageを同期します。 </summary>
        protected override void UpdateDialogOperationMessage()
        {
            // The cast yields null for any other dialog type, and in that case nothing is updated.
            CDtProgressDialog progressDialog = this.ProgressDialog as CDtProgressDialog;
            if (progressDialog != null)
            {
                // Excel実ファイル作成中メッセージ
                progressDialog.OperationMessage = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0046_0013");
                ((BackgroundWorker)this.Worker).ReportProgress(100, Path.GetFileName(this.TargetFilePathList[0]));
            }
        }

        /// <summary>
        /// Progress changed event arguments.
        /// </summary>
        /// <param name="i_args">Received arguments.</param>
        protected override void UpdateDialogProgressBar(CDtProgressChangedArgs i_args)
        {
            // Null arguments are ignored.
            if (i_args != null)
            {
                // A file access error opens a retry prompt. Any answer other than Retry sets
                // IsCancel on the arguments, while Retry leaves the flag as it was.
                if (DtProgressChangedReason.FileAccessError.Equals(i_args.Reason))
                {
                    if (CDtBrowserMessageBoxHelper.ShowMessageBox(
                                                                   this.OwnerWindowInfo.OwnerWindow,
                                                                   CDtMessageDataCommon.CreateBrowserMessageData(
                                                                       null,
                                                                       "MG_FLV_0378",
                                                                       CDtBrowserErrorCodeManager.Instance.GetProperty("001"))).MessageResult != DtMessageResult.Retry)
                    {
                        i_args.IsCancel = true;
                    }
                }
                else
                {
                    CDtProgressDialog progressDialog = this.ProgressDialog as CDtProgressDialog;
                    if (progressDialog != null)
                    {
                        // Progress 0 shows the bar and switches the operation text. Values 1 to
                        // 100 set the bar value. Anything else, such as 150 or -1, is ignored.
                        if (i_args.Progress == 0)
                        {
                            progressDialog.ProgressBar.Visibility = Visibility.Visible;

                            // 変換中メッセージ
                            progressDialog.OperationMessage = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0046_0012");
                        }
                        else if ((i_args.Progress > 0) && (i_args.Progress <= 100))
                        {
                            progressDialog.ProgressBar.Value = i_args.Progress;
                        }
                    }
                }
            }
        }
    }
}
