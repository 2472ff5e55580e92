/*
 * Exports PDF content produced by the editor process to a folder on disk. Execute creates the
 * progress dialog, attaches progress, completion and work handlers to the inherited Worker, starts
 * it and shows the dialog. ControlPdf asks the editor process to write the pages out and appends
 * the resulting file path to TargetFilePathList. UploadPdf works out the destination name and
 * calls export, which copies TargetFilePathList[0]; on a name clash it goes through
 * exportCaseDuplicated and the overwrite dialog, then retries with an overwrite or a non-clashing
 * name. Errors are recorded in the shared CDtResultData and end the loop with Break.
 */
namespace Selnevel.elroVo.Browser.Command.Output
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Net;
    using System.Windows;
    using System.Windows.Threading;
    using Selnevel.iW.Common.Exception;
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.Dialog;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Media = System.Windows.Media;

    /// <summary>
    /// PDF export command class.
    /// </summary>
    [CLSCompliant(false)]
    public class CDtPdfExportCommand : CDtPdfCopyCommand
    {
        /// <summary>
        /// The signature matches overwriteConfirmDialog, so that method can be passed to
        /// Agent.Invoke with the source, destination and checkbox arguments.
        /// </summary>
        private delegate IList<object> OverwriteConfirmDialogDelegate(FileInfo i_newFileItem, FileInfo i_oldFileItem, string i_destFullPath, bool i_isCheckedNoOverwriteCheckBox);

        /// <summary>
        /// The destination path.
        /// </summary>
        private string m_destPath;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CDtPdfExportCommand class.
        /// </summary>
        /// <param name="i_logicViewModel">The LogicViewModel.</param>
        /// <param name="i_commandParameter">Command parameter.</param>
        /// <param name="i_parentNavigationTreeItem">Navigation tree item.</param>
        /// <param name="i_fileItemWrapper">Navigation file item.</param>
        /// <param name="i_destPath">The destination path.</param>
        public CDtPdfExportCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, CDtFileItemWrapper i_fileItemWrapper, string i_destPath)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_parentNavigationTreeItem, i_fileItemWrapper)
        {
            // This is the folder the file is exported into. UploadPdf combines it with the file
            // name of the first target path.
            this.m_destPath = i_destPath;
        }

        /// <summary>
        /// Initializes a new instance of the CDtPdfExportCommand class.
        /// </summary>
        /// <param name="i_logicViewModel">The LogicViewModel.</param>
        /// <param name="i_commandParameter">Command parameter.</param>
        /// <param name="i_parentNavigationTreeItem">Navigation tree item.</param>
        /// <param name="i_destPath">The destination path.</param>
        public CDtPdfExportCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, string i_destPath)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_parentNavigationTreeItem)
        {
            // This sets the same destination folder as the other constructor, but this overload
            // passes no file item to the base.
            this.m_destPath = i_destPath;
        }

        #endregion

        #region CDtCommand members

        /// <summary>
        /// Executes this command asynchronously.
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"), null);
                // Slots 0 and 1 stay null. The cancel button handler, the worker and a localized
                // text are handed to the copy dialog so the dialog can reach the cancel handler
                // and the worker.
                object[] paramList = new object[] { null, null, new RoutedEventHandler(this.CopyDialogCancelButtonClickEventHandler), this.Worker, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0036") };
                CDtDialogData dialogData = new CDtDialogData(this.OwnerWindowInfo.OwnerWindow, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0035"), null, paramList);
                // ProgressDialog must exist before the worker starts, because ControlPdf uses it
                // as the owner of message boxes raised during the background work.
                this.ProgressDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), dialogData);
                this.Worker.ProgressChanged += this.ProgressChangedEventHandler;
                this.Worker.RunWorkerCompleted += this.CompletedEventHandler;
                this.Worker.DoWork += this.DoControlPdfWorkEventHandler;
                this.Worker.RunWorkerAsync();

                // ProgressDialog Show
                this.ShowCopyDialog();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"), null);
            }
        }

        #endregion

        /// <summary>
        /// Executes export.
        /// </summary>
        /// <param name="i_destFullPath">Destination path.</param>
        /// <param name="i_overwrite">Overwrite flag.</param>
        /// <param name="io_resultData">A result.</param>
        /// <returns>Result loop type.</returns>
        private DtResultLoopType export(string i_destFullPath, bool i_overwrite, CDtResultData io_resultData)
        {
            // Break is the default, so any path that reaches neither the copy nor the duplicate
            // branch stops the export loop.
            DtResultLoopType result = DtResultLoopType.Break;

            try
            {
                // A cancelled worker stops here with Break before any file is touched, and
                // io_resultData is left as it was.
                if (this.Worker.CancellationPending)
                {
                    result = DtResultLoopType.Break;
                    return result;
                }

                string fileName = Path.GetFileName(i_destFullPath);
                // The destination file name is reported at 100 percent so the progress dialog can
                // display which file is being written.
                this.Worker.ReportProgress(100, fileName);

                // A clash is checked only when overwriting was not requested. With i_overwrite
                // true, the copy below replaces an existing file directly.
                if (false == i_overwrite && File.Exists(i_destFullPath))
                {
                    // ファイルが存在する場合
                    result = this.exportCaseDuplicated(i_destFullPath, io_resultData);
                }
                else
                {
                    // 上書き保存(エクスポート）設定がON設定もしくはファイルが存在しない場合
                    //　ファイルをコピー
                    CIwFile.Copy(this.TargetFilePathList[0], i_destFullPath, i_overwrite);

                    // キャビネットが書込不可状態であればリードオンリーを解除
                    if (null != this.Cabinet && this.Cabinet.CanUpload == false)
                    {
                        CDtBrowserUtility.RemoveReadonlyAttribute(i_destFullPath);
                    }

                    // Proceed tells the caller the file was written and the loop may continue.
                    result = DtResultLoopType.Proceed;
                }
            }
            catch (IOException exp)
            {
                // Only disk-full IO errors become an error result, with MG_FLV_0167 and code
                // property "041". Every other IOException is rethrown to the caller of export.
                if (CDtExceptionUtility.IsDiskFullError(exp))
                {
                    CDtDefines.Logger.LogErrorException(exp);

                    io_resultData.Result = DtResultType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exp, "MG_FLV_0167", new[] { CDtBrowserErrorCodeManager.Instance.GetProperty("041") });
                    result = DtResultLoopType.Break;
                }
                else
                {
                    throw;
                }
            }
            catch (CDtAddressMaxLengthOverException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                // The error code shown is the exception's own hexadecimal code, looked up through
                // the error code manager.
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exp, "MG_FLV_0093", new[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exp.HexadecimalErrorCode) });
                result = DtResultLoopType.Break;
            }
            catch (CIwException exp)
            {
                // エラー時処理
                CDtDefines.Logger.LogErrorException(exp);

                io_resultData.Result = DtResultType.Error;
                // For remaining library exceptions, the message is chosen by the scenario-common
                // helper, which also receives the cabinet.
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(exp, io_resultData, this.Cabinet);
                result = DtResultLoopType.Break;
            }

            return result;
        }

        /// <summary>
        /// Write action in the case files that has same name exists at destination path.
        /// </summary>
        /// <param name="i_destFullPath">Destination path and file name.</param>
        /// <param name="io_resultData">Result data.</param>
        /// <returns>Result loop type.</returns>
        private DtResultLoopType exportCaseDuplicated(string i_destFullPath, CDtResultData io_resultData)
        {
            // destPath may be replaced below by a non-overwriting variant before export is called
            // again.
            string destPath = i_destFullPath;

            // isChecked ends up true, meaning overwrite, only when the user picks Yes and leaves
            // the no-overwrite box unchecked. When overwrite-save mode is off, no dialog is shown
            // and isChecked stays false, so a new name is always generated.
            bool isChecked = false;

            // ダイアログ表示
            if (CDtUserSettings.SystemSettingXmlDocument.IsOverwriteSaveMode)
            {
                IList<object> overwriteConfirmDialogResult = null;
                FileInfo sourceItem = new FileInfo(this.TargetFilePathList[0]);
                FileInfo destItem = new FileInfo(destPath);

                // ダイアログ表示
                OverwriteConfirmDialogDelegate delegateFunc = new OverwriteConfirmDialogDelegate(this.overwriteConfirmDialog);
                // The dialog runs through Agent.Invoke and its reply comes back as a list. Element
                // 0 is the dialog choice and element 1 is the no-overwrite checkbox state.
                overwriteConfirmDialogResult = this.LogicViewModel.Agent.Invoke(delegateFunc, new object[] { sourceItem, destItem, destPath, isChecked }) as IList<object>;

                // A null or empty reply is logged, treated as a cancel, and ends the export loop.
                if (null == overwriteConfirmDialogResult || overwriteConfirmDialogResult.Count == 0)
                {
                    CDtDefines.Logger.LogError("OverwriteConfirmDialogDelegate returns illegal parameter.");
                    io_resultData.Result = DtResultType.Cancel;
                    return DtResultLoopType.Break;
                }

                if (overwriteConfirmDialogResult[0].Equals(DtBrowserDialogResult.Yes))
                {
                    // Example: Yes with the box unchecked gives correspondedToAll false, so
                    // isChecked is true and the file is overwritten. Yes with the box checked
                    // gives isChecked false, so a non-clashing name is generated.
                    bool? correspondedToAll = (bool?)overwriteConfirmDialogResult[1];
                    isChecked = correspondedToAll != null && (bool)!correspondedToAll;
                }
                else if (overwriteConfirmDialogResult[0].Equals(DtBrowserDialogResult.No))
                {
                    // No skips this file without changing the result data.
                    return DtResultLoopType.Skip;
                }
                else
                {
                    // Any other choice marks the result Cancel and stops the loop.
                    io_resultData.Result = DtResultType.Cancel;
                    return DtResultLoopType.Break;
                }
            }

            DtResultLoopType result = DtResultLoopType.Proceed;

            // ダイアログの結果に基づいて処理
            if (isChecked)
            {
                // export is re-entered with overwrite true, so the existence check is skipped and
                // the file is replaced.
                result = this.export(destPath, true, io_resultData);
            }
            else
            {
                // The generated path is passed with overwrite false, so if it also exists, the
                // duplicate handling runs again for it.
                destPath = CDtCopyMoveCommon.GetNoOverwriteDestFilePath(destPath);
                result = this.export(destPath, false, io_resultData);
            }

            return result;
        }

        /// <summary>
        /// Show the overwrite confirmation dialog.
        /// </summary>
        /// <param name="i_newFileItem">Source file information.</param>
        /// <param name="i_oldFileItem">Destination file information.</param>
        /// <param name="i_destFullPath">Destination file information string.</param>
        /// <param name="i_isCheckedNoOverwriteCheckBox">True if isCheckedNoOverwriteCheckBox.</param>
        /// <returns>Dialog Result</returns>
        private IList<object> overwriteConfirmDialog(FileInfo i_newFileItem, FileInfo i_oldFileItem, string i_destFullPath, bool i_isCheckedNoOverwriteCheckBox)
        {
            // コピー確認ダイアログ起動準備
            object[] list = new object[13];
            // The dialog takes a fixed 13-slot array, with slots 2 and 4 left null. Slots 6 and 7
            // hold the existing destination's size and write time, and slots 9 and 10 hold those
            // of the source file.
            list[0] = Path.GetFileName(i_destFullPath); // ファイル名
            list[1] = false; // 同じ場所へのコピーか
            list[3] = false; // 引数無し
            // If a folder-shortcut icon is found for the destination, it is used for both icon
            // slots. Otherwise both get the large icon looked up from the destination path.
            Media.ImageSource srcIcon = CDtIconManager.Instance.GetFolderShortcutIcon(i_destFullPath, CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_shortcut_m.png");
            if (null != srcIcon)
            {
                list[5] = srcIcon;
            }
            else
            {
                list[5] = CDtIconManager.Instance.GetLargeIconFromFilePath(i_destFullPath);
            }

            list[6] = i_oldFileItem.Length;
            list[7] = i_oldFileItem.LastWriteTime;
            if (null != srcIcon)
            {
                list[8] = srcIcon;    //ディレクトリの場合は既存のフォルダアイコンを設定
            }
            else
            {
                list[8] = CDtIconManager.Instance.GetLargeIconFromFilePath(i_destFullPath);        //ファイルの場合は新規のコピーファイルアイコンを設定
            }

            list[9] = i_newFileItem.Length;
            list[10] = i_newFileItem.LastWriteTime;
            // Slot 11 pre-sets the no-overwrite checkbox from the caller's value.
            list[11] = i_isCheckedNoOverwriteCheckBox;
            list[12] = false; // ディレクトリコピー完了フラグ(未終了にする)

            CDtDialogData dialogData = new CDtDialogData(this.OwnerWindowInfo.OwnerWindow, null, null, list);
            CDtCabinetFileOverwriteConfirmDialog dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCabinetFileOverwriteConfirmDialog), dialogData) as CDtCabinetFileOverwriteConfirmDialog;
            DtBrowserDialogResult result = dialog.ShowDialog();

            // If the checkbox reports no definite state, the returned value keeps the caller's
            // original setting.
            if (dialog.NoOverwriteCheckBox.IsChecked.HasValue)
            {
                i_isCheckedNoOverwriteCheckBox = (bool)dialog.NoOverwriteCheckBox.IsChecked;
            }

            return new List<object>() 
            {
                result,
                i_isCheckedNoOverwriteCheckBox
            };
        }
        #region Command members

        /// <summary>
        /// Check export possibility and create the temporary file to export.
        /// </summary>
        /// <param name="i_viewItemInfo">A ViewItemInfo object</param>
        /// <param name="io_resultData">The result of a process</param>
        /// <returns>A process report</returns>
        protected override DtResultLoopType ControlPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            if (null == io_resultData)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }

            if (null == i_viewItemInfo)
            {
                i_viewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_viewItemInfo, "i_viewItemInfo");
            }

            // IsFilesFlg is reset on every call before any work starts.
            this.IsFilesFlg = false;
            DtResultLoopType result = DtResultLoopType.Proceed;
            try
            {
                string address = i_viewItemInfo.IdLocation;
                // The item's cached file and the command's cache folder are passed to the editor
                // process together with the item's IdLocation.
                string fileCache = this.GetFileCache(i_viewItemInfo);

                // The editor process is called only from the main browser. For any other browser
                // type nothing is exported here, and the finally block sets the loop result from
                // io_resultData alone.
                if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type))
                {    // Desktop
                    CDtIpcResultData ipcResult = this.LogicViewModel.EditorProcessManager.ExportPdfPage(address, fileCache, this.CacheFolderPath);
                    ipcResult.GetResultData(io_resultData);

                    if (DtResultType.Success == io_resultData.Result)
                    {
                        if (!string.IsNullOrEmpty(ipcResult.ErrorMessageID))
                        {
                            // A success that carries a message ID is shown with the progress
                            // dialog as owner, so the notice appears over the running export.
                            this.LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), this.ProgressDialog, CDtMessageDataCommon.CreateBrowserMessageData(null, ipcResult.ErrorMessageID, new[] { ipcResult.ErrorCode }));
                        }

                        // When DetailData is editing information, three values are appended
                        // together: its divided file path, a false force flag and its editing
                        // page. This keeps the three target lists aligned by index, and export and
                        // UploadPdf later read TargetFilePathList[0].
                        this.PdfEditingInfo = ipcResult.DetailData as CDtPdfEditingInfomation;

                        if (null != this.PdfEditingInfo)
                        {
                            this.TargetFilePathList.Add(this.PdfEditingInfo.DivideFilePath);
                            this.TargetFileForceList.Add(false);
                            this.TargetFileTotalPageList.Add(this.PdfEditingInfo.EditingPage);
                        }
                    }
                    else if (DtResultType.Error == io_resultData.Result)
                    {
                        // A WebException carried in the IPC reply is rethrown so it reaches the
                        // WebException handler below and gets the communication error message.
                        if (ipcResult.InnerException is WebException)
                        {
                            throw ipcResult.InnerException;
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(ipcResult.ErrorMessageID))
                            {
                                // When the editor gives no message ID, the fallback is MG_PRV_0002
                                // with code property "031".
                                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ipcResult.InnerException, "MG_PRV_0002", new[] { CDtBrowserErrorCodeManager.Instance.GetProperty("031") });
                            }
                            else
                            {
                                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ipcResult.InnerException, ipcResult.ErrorMessageID, new[] { ipcResult.ErrorCode });
                            }

                            result = DtResultLoopType.Break;
                        }
                    }
                }
            }
            catch (PathTooLongException exp)
            {
                // Each handler below records an error in io_resultData instead of rethrowing. The
                // codes differ per exception: "001" for an overlong path and "011" for denied
                // access.
                CDtDefines.Logger.LogErrorException(exp);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exp, "MG_FLV_0093", new[] { CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
            }
            catch (UnauthorizedAccessException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exp, "MG_FLV_0010", new[] { CDtBrowserErrorCodeManager.Instance.GetProperty("011") });
            }
            catch (WebException exp)
            {
                // 通信時例外
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(exp, io_resultData);
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                // Any other exception falls back to MG_PRV_0002 with code property "021". This is
                // the same message ID as the editor fallback but a different code.
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exp, "MG_PRV_0002", new[] { CDtBrowserErrorCodeManager.Instance.GetProperty("021") });
            }
            finally
            {
                // Any result other than Success forces Break, whatever value was chosen in the try
                // block. This includes Cancel and errors set in a catch block.
                if (!DtResultType.Success.Equals(io_resultData.Result))
                {
                    result = DtResultLoopType.Break;
                }
            }

            return result;
        }

        /// <summary>
        /// Export the pdf file.
        /// </summary>
        /// <param name="i_viewItemInfo">A ViewItemInfo object</param>
        /// <param name="io_resultData">The result of a process</param>
        /// <returns>A process report</returns>
        protected override DtResultLoopType UploadPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            DtResultLoopType result = DtResultLoopType.Break;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("UploadPdf"), null);

                // The default destination is the export folder plus the file name of
                // TargetFilePathList[0].
                string destFilePath = Path.Combine(this.m_destPath, Path.GetFileName(this.TargetFilePathList[0]));
                if (this.Cabinet != null && this.Cabinet.IsThereforeLibrary)
                {
                    // The name is rebuilt only when Cabinet.IsThereforeLibrary is true, the
                    // export-summary naming policy is set and the item is a file item wrapper.
                    // Every other case keeps the default.
                    DtExportFileNameType validationPolicy = CDtUserSettings.SystemSettingXmlDocument.ThereforeExportFileNameType;
                    var fileItemWrapper = i_viewItemInfo as CDtFileItemWrapper;
                    if (validationPolicy == DtExportFileNameType.DtExportExportSummary && fileItemWrapper != null)
                    {
                        // Create localized summary staraction.
                        string summaryLeafName = CDtCabinetPropertyCommon.CreateSummaryFileLeafName(this.Cabinet, fileItemWrapper, this.m_destPath);
                        // The summary name keeps its base name and appends the tail of the default
                        // path, starting one character before its last underscore, with the
                        // extension included. Example: default report_2.pdf and summary
                        // Summary.txt give Summaryt_2.pdf.
                        summaryLeafName = Path.GetFileNameWithoutExtension(summaryLeafName) + destFilePath.Substring(destFilePath.LastIndexOf('_') - 1);
                        destFilePath = Path.Combine(this.m_destPath, summaryLeafName);
                    }
                    else
                    {
                        // Do nothing by default.
                    }
                }

                // Exportする
                result = this.export(destFilePath, false, io_resultData);

                // ログコメント
                CDtDefines.Logger.LogComment(15u, "PdfExport:{0} at {1}", this.TargetViewItemInfoList[0].Address, this.GetType().Name + "." + CIwLogger.GetMethodName("UploadPdf"));
            }
            finally
            {
                // The end log records the result, or None when no result data was supplied.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("UploadPdf"), "Result = {0}", io_resultData != null ? io_resultData.Result : DtResultType.None);
            }

            return result;
        }

        /// <summary>
        /// Select the items in file list view pane after copy/move completed.
        /// </summary>
        /// <param name="i_resultData">Result Data</param>
        protected override void SelectFileListViewPaneItems(CDtResultData i_resultData)
        {
            // No process.
        }

        /// <summary>
        /// Update DocumentsMontor
        /// </summary>
        protected override void UpdateDocumentMonitor()
        {
            // No process.
        }

        #endregion
    }
}
