using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.Lock;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.Browser.Command.Output;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Library.UI;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace Selnevel.elroVo.Browser.Command.Output
{
    #region インポートコマンドクラス

    /// <summary>
    /// Builds on CDtPdfDivideCommand and reuses its worker, progress dialog, cache folder, target
    /// lists and upload call. It overrides the steps that prepare, control and upload one PDF so
    /// that the control step reverses the pages instead of splitting them.
    /// </summary>
    [CLSCompliant(false)]
    public class CDtPdfReversalCommand : CDtPdfDivideCommand
    {
        #region クラス変数

        /// <summary>
        /// Category number passed to every LogComment trace written by this class, so all of its
        /// traces share one log category.
        /// </summary>
        private const uint LOG_CATEGORY = 15;

        /// <summary>
        /// Small, middle and big bitmaps taken from page 0 of the reversed document.
        /// ExecuteControlPdf fills this only when the cabinet marks thumbnails as settable. Upload
        /// reads it to attach thumbnails to the file item and to the owner properties, and skips
        /// all thumbnail work while it is null.
        /// </summary>
        private CDtPDFThumbnailSet m_pdfThumbnailSet;
        /// <summary>
        /// True when the opened document contains annotations, read after reversal in
        /// ExecuteControlPdf. Upload writes it into the HasAnnotation property.
        /// </summary>
        private bool m_hasAnnotation;

        #endregion クラス変数

        #region プロパティ

        /// <summary>
        /// Fixed to true for this command, whatever the target item is.
        /// </summary>
        protected override bool IsCheckoutError
        {
            get { return true; }
        }

        /// <summary>
        /// This command always uses the Bind reserved file type.
        /// </summary>
        protected override DtReservedType ReservedFileType
        {
            get { return DtReservedType.Bind; }
        }

        /// <summary>
        /// Page count of the document being reversed. EditPdf takes it from the preview item's
        /// editor page count, and ExecuteControlPdfPage takes it from the opened document.
        /// checkTotalPage reads it, so it must be set first. Reversal keeps the count, and
        /// ExecuteControlPdf appends it to TargetFileTotalPageList for the upload.
        /// </summary>
        protected int TargetTotalPage { get; set; }

        /// <summary>
        /// Document model for the current item. It is created and opened in ExecuteControlPdf, and
        /// ControlPdf's finally block closes it, disposes it and resets it to null. Every item
        /// therefore gets a fresh instance, and the early returns in ExecuteControlPdf still leave
        /// it to be cleaned up.
        /// </summary>
        protected IDtDesktopDocumentModelWrapper SourceDocumentModelWrapper { get; set; }

        #endregion プロパティ

        #region メンバ変数

        /// <summary>
        /// Annotation texts of the current document joined into one string by
        /// ConvertAnnotationStrings. Upload stores it in every property whose text type is Note. It
        /// is empty when the document has no annotations.
        /// </summary>
        private string m_annotationText = string.Empty;
        /// <summary>
        /// Address of the file being converted. PrepareControlPdf records it only for cabinets that
        /// have neither direct file reference nor check-in management, so it stays empty elsewhere.
        /// Upload compares it with the rebuilt upload address to decide whether to check the
        /// timestamp.
        /// </summary>
        private string m_location = string.Empty;
        /// <summary>
        /// Modified time of the cabinet's cached item before download, recorded by
        /// PrepareControlPdf. Upload compares it with the item's current Modified time: equal
        /// values let the upload proceed, and different values stop it. DateTime.MinValue means
        /// nothing was recorded.
        /// </summary>
        private DateTime m_preExtractDateTime = DateTime.MinValue;
        /// <summary>
        /// Local path of the cached source file, set by GetFileCache in ExecuteControlPdf. It is
        /// also the source of the file name used for the saved copy in the cache folder.
        /// </summary>
        private string m_cacheFilePath = string.Empty;

        /// <summary>
        /// Preview window that showed the item. requestCancelPreview sets it, and
        /// SetPdfCommandExecuting overwrites it when that call returns a window other than None.
        /// SelectFileListViewPaneItems hands it to the preview download delegate so the same window
        /// can reload.
        /// </summary>
        private DtPreviewWindow m_previewWindow = DtPreviewWindow.None;

        #endregion メンバ変数

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">ロジック群中枢クラス</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationTreeItem">親ナビゲーションツリーアイテム</param>
        public CDtPdfReversalCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem)
        {
        }

        /// <summary>
        /// コンストラクタ（ファイルリストビューの右クリックメニュー用）
        /// </summary>
        /// <param name="i_logicViewModel">ロジック群中枢クラス</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationTreeItem">親ナビゲーションツリーアイテム</param>
        /// <param name="i_fileItemWrapper">ファイルリストビューでの右クリック対象</param>
        public CDtPdfReversalCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationTreeItem,
            CDtFileItemWrapper i_fileItemWrapper)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_fileItemWrapper)
        {
        }

        #endregion コンストラクタ

        #region メソッド

        /// <summary>
        /// Picks one of two pipelines from the browser's edit-preview status and starts the worker.
        /// Outside edit preview it builds a cancellable progress dialog and wires the file-list
        /// handlers. In edit preview it wires the editor handlers. Handlers are attached before
        /// RunWorkerAsync so that none of the worker's events fire before they are registered.
        /// </summary>
        public override void Execute()
        {
            const string METHOD_NAME = "Execute";

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(METHOD_NAME));
                // Stored on the command so that later steps and handlers can see which pipeline
                // was chosen.
                this.IsEditPreview = LogicViewModel.Agent.Browser.Status.IsEditPreview;

                if (this.IsEditPreview == false)
                {
                    // Parameters handed positionally to the copy dialog: two empty slots, the
                    // cancel button handler, the worker it watches, and a localized text. Keep the
                    // element order.
                    object[] copyDialogParameters = new object[]
                    {
                        null,
                        null,
                        new RoutedEventHandler(CopyDialogCancelButtonClickEventHandler),
                        Worker,
                        CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0032")
                    };

                    // Dialog data carrying the owner window, a localized title and the parameter
                    // array above. CreateDialogBaseInstance creates the dialog with the copy
                    // dialog type.
                    CDtDialogData progressDialogData = new CDtDialogData(
                        OwnerWindowInfo.OwnerWindow,
                        CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0031"),
                        null,
                        copyDialogParameters);

                    this.ProgressDialog = CDtDialogHelper.CreateDialogBaseInstance(
                        typeof(CDtCopyDialog), progressDialogData);

                    // カスタマソートを同期しておく
                    CDtItemSortCommon.SyncCustomSort(LogicViewModel.Agent, this.NavigationTreeItem);

                    // Progress, completion and work handlers for the file-list path.
                    // DoControlPdfPageWorkEventHandler does the work and puts its result in
                    // e.Result, and CompletedPdfPageEventHandler reads that result.
                    this.Worker.ProgressChanged += new ProgressChangedEventHandler(ProgressChangedEventHandler);
                    this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CompletedPdfPageEventHandler);
                    this.Worker.DoWork += new DoWorkEventHandler(this.DoControlPdfPageWorkEventHandler);
                }
                else
                {
                    // In edit preview only completion and work handlers are attached, with no
                    // progress handler or dialog.
                    this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.EditPdfCompletedEventHandler);
                    this.Worker.DoWork += new DoWorkEventHandler(this.DoEditPdfWorkEventHandler);
                }

                // Starts the background job and returns at once. The end log in the finally block
                // is therefore written before the PDF work finishes, and results arrive only
                // through the completion handler.
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(METHOD_NAME));
            }
        }

        /// <summary>
        /// Preparation runs only when the first target is a file item. It calls the base
        /// preparation and stops on any non-success result. For cabinets without direct reference
        /// or check-in management, it then records the cache item's Modified time and the file
        /// address that Upload later compares against. For any other first target, the base
        /// preparation is skipped and a newly created result is returned unchanged.
        /// </summary>
        protected override CDtResultData PrepareControlPdf()
        {
            const string METHOD_NAME = "PrepareControlPdf";

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(METHOD_NAME));

                CDtResultData resultData = new CDtResultData();

                // Only the first entry of TargetViewItemInfoList is inspected, even when several
                // items are targeted.
                CDtFileItemWrapper targetFileWrapper = this.TargetViewItemInfoList[0] as CDtFileItemWrapper;
                if (targetFileWrapper != null)
                {
                    resultData = base.PrepareControlPdf();
                    if (DtResultType.Success.Equals(resultData.Result) == false)
                    {
                        return resultData;
                    }

                    // Both conditions must be false. With direct reference or check-in management,
                    // m_location stays empty, so the timestamp comparison in Upload never matches
                    // this address.
                    if (this.Cabinet.FileDirectReference == false && this.Cabinet.CheckinManagement == false)
                    {
                        // The cache item can be null. In that case m_preExtractDateTime keeps
                        // MinValue, but the address is still recorded.
                        CDtItem cacheItem =
                            this.Cabinet.GetItem(null, null, targetFileWrapper.FileItem);
                        if (cacheItem != null)
                        {
                            // ダウンロード前のキャッシュファイルの作成日時
                            this.m_preExtractDateTime = cacheItem.Modified;
                        }

                        // PDF変換対象の保存先のファイルの情報を残す
                        this.m_location = targetFileWrapper.Address;
                    }
                }

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(METHOD_NAME));
            }
        }

        /// <summary>
        /// Runs ExecuteControlPdf for one item and turns any exception into failure data on
        /// io_resultData. Each password and PDF library error gets its own message ID. The finally
        /// block always closes and disposes the document model, cancels the checkout after a
        /// failure, and clears the preview executing flag. Any result other than Success becomes
        /// Break, including None. For example, when the user answers No to the reader-extension
        /// prompt, the result is None and the loop stops.
        /// </summary>
        protected override DtResultLoopType ControlPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            if (io_resultData == null)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }
            if (i_viewItemInfo == null)
            {
                i_viewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_viewItemInfo, "i_viewItemInfo");
            }

            DtResultLoopType result = DtResultLoopType.Proceed;
            string method = GetType().Name + "." + CIwLogger.GetMethodName("ControlPdf");
            try
            {
                // Most non-exception outcomes, such as a locked file or a single page, come back
                // here already recorded in io_resultData with a Break loop type.
                result = ExecuteControlPdf(i_viewItemInfo, io_resultData);
            }
            catch (CDtNeedPasswordException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    "MG_FLV_0207",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtWrongPasswordException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    "MG_FLV_0207",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;

                Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException iwAPIEx = exception.InnerException as Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException;
                if (iwAPIEx != null)
                {
                    if (iwAPIEx.ErrorCode.Equals(IwErrorCode.DalviniaErrorPasswordNeeded))
                    {
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                            exception,
                            "MG_FLV_0207",
                            CDtBrowserErrorCodeManager.Instance.GetProperty(iwAPIEx._ReturnCode));
                    }
                    else
                    {
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                            exception,
                            "MG_FLV_0287",
                            CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                    }
                }
                else
                {
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        exception,
                        "MG_FLV_0287",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                }
            }
            catch (PathTooLongException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    "MG_FLV_0093",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("071"));
            }
            catch (UnauthorizedAccessException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    "MG_FLV_0010",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("131"));
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    "MG_FLV_0287",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("081"));
            }
            finally
            {
                // Cleanup has its own try block so that a failing Close or Dispose cannot escape
                // the finally block. Close is called only while the model reports IsOpen, and
                // Dispose is called in every case where a model exists.
                try
                {
                    if (this.SourceDocumentModelWrapper != null)
                    {
                        if (this.SourceDocumentModelWrapper.IsOpen)
                        {
                            CDtDefines.Logger.LogComment(LOG_CATEGORY, "IDtDesktopDocumentModelWrapper:Close at {0}",
                                new object[] { method });
                            this.SourceDocumentModelWrapper.Close();
                        }
                        CDtDefines.Logger.LogComment(LOG_CATEGORY, "IDtDesktopDocumentModelWrapper:Dispose at {0}",
                            new object[] { method });
                        this.SourceDocumentModelWrapper.Dispose();
                    }
                }
                catch (Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException exception)
                {
                    // Cleanup errors overwrite the result only while it is still Success. The
                    // first failure, and its message, is the one the user sees.
                    if (DtResultType.Success.Equals(io_resultData.Result))
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                        io_resultData.Result = DtResultType.Failure;
                        io_resultData.ErrorType = DtResultErrorType.Error;
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                            exception,
                            "MG_FLV_0287",
                            CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                    }
                }
                catch (WebException exception)
                {
                    // Web errors during cleanup are described by SetErrorMessageCaseWebExcetion,
                    // again only if nothing failed earlier.
                    if (DtResultType.Success.Equals(io_resultData.Result))
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                        CDtExceptionUtility.SetErrorMessageCaseWebExcetion(exception, io_resultData);
                    }
                }
                catch (Exception exception)
                {
                    if (DtResultType.Success.Equals(io_resultData.Result))
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                        io_resultData.Result = DtResultType.Failure;
                        io_resultData.ErrorType = DtResultErrorType.Error;
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                            exception,
                            "MG_FLV_0287",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("111"));
                    }
                }
                finally
                {
                    // Cleared even when Close or Dispose threw, so a disposed model is never
                    // reused for the next item.
                    this.SourceDocumentModelWrapper = null;
                }

                // Any non-success result, whether Failure or None, stops the item loop. When this
                // command checked out the file, the checkout is cancelled. A failed cancellation
                // is only logged and does not change the result.
                if (DtResultType.Success.Equals(io_resultData.Result) == false)
                {
                    result = DtResultLoopType.Break;

                    if (CheckOutFlg)
                    {
                        CDtResultData checkoutResultData = DoCheckoutCancel();
                        if (DtResultType.Failure.Equals(checkoutResultData.Result))
                        {
                            CDtDefines.Logger.LogError("FileCheckOutCancel Error");
                        }
                    }
                }

                // Undoes the executing flag that ExecuteControlPdf set to true. It runs after
                // every exit, including an exception thrown before the flag was set.
                LogicViewModel.Agent.PreviewHelper.SetPdfCommandExecuting(i_viewItemInfo, false);
            }

            return result;
        }

        /// <summary>
        /// 対象PDFのアップロードを行う
        /// </summary>
        /// <param name="i_viewItemInfo">画面項目情報</param>
        /// <param name="io_resultData">返却データ</param>
        protected override DtResultLoopType UploadPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            // The true flag makes Upload compare the cached file with the cabinet item before
            // uploading.
            return this.Upload(i_viewItemInfo, io_resultData, true);
        }

        /// <summary>
        /// Runs after the job. It asks the preview to reload through the optional delegate, passing
        /// the stored preview window and the page list to display. It then rebuilds the property
        /// pane for the first target. A file item uses the cabinet property manager, and anything
        /// else uses the working-folder manager. The result argument is only checked for null.
        /// </summary>
        protected override void SelectFileListViewPaneItems(CDtResultData i_resultData)
        {
            if (i_resultData == null)
            {
                i_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(i_resultData, "i_resultData");
            }

            if (LogicViewModel.PushPreviewDownloadCommandDelegate != null)
            {
                // Skipped when no delegate is registered. PdfEditingInfo.DisplayPageList is read
                // here, so PdfEditingInfo must be set when a delegate exists.
                LogicViewModel.PushPreviewDownloadCommandDelegate.Invoke(LogicViewModel, CommandParameter, m_previewWindow, this.PdfEditingInfo.DisplayPageList);
            }

            CDtPropertyPaneData propertyPaneData = null;
            if (this.TargetViewItemInfoList[0] is CDtFileItemWrapper)
            {
                propertyPaneData = new CDtCabinetPropertyItemsManager().CreatePropertyPaneData(
                    this.NavigationTreeItem, this.TargetViewItemInfoList[0]);
            }
            else
            {
                propertyPaneData = new CDtWorkingFolderPropertyItemsManager().CreatePropertyPaneData(
                    this.NavigationTreeItem, this.TargetViewItemInfoList[0]);
            }
            // The pane is built for the first target and also shows it as the selected item, after
            // which the browser status publishes it.
            propertyPaneData.SetSelectedItemsList(this.TargetViewItemInfoList[0]);
            LogicViewModel.Agent.Browser.Status.PropertyPaneData = propertyPaneData;
        }

        /// <summary>
        /// Edit-preview reversal. The page count comes from the editor's preview item, and a
        /// one-page document is refused with a message box shown here. In that case the result is
        /// set to None, so the same error is not shown again as a failure. Otherwise the editor
        /// process reverses the pages and returns editing info and result data. On success, a
        /// message ID in the reply is shown as information. On failure, the reply's ID and code are
        /// used, or MG_PRV_0001 with a fixed code when no ID is given.
        /// </summary>
        protected override CDtResultData EditPdf()
        {
            CDtResultData result = new CDtResultData();

            this.TargetTotalPage = LogicViewModel.Agent.Browser.Status.PreviewItem.TotalPageInEditor;

            // checkTotalPage fills in the error message first, which the message box below then
            // displays.
            if (this.checkTotalPage(result).Equals(DtResultLoopType.Break))
            {
                result.Result = DtResultType.None;
                LogicViewModel.Agent.Invoke(
                    DispatcherPriority.Normal,
                    new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox),
                    this.OwnerWindowInfo.OwnerWindow,
                    result.ErrorMessageData);
                return result;
            }

            var resultData = LogicViewModel.EditorProcessManager.ReversePdfPage();
            // Saved for SelectFileListViewPaneItems, which passes its DisplayPageList to the
            // preview delegate. The cast gives null when the detail data is of another type.
            this.PdfEditingInfo = resultData.DetailData as CDtPdfEditingInfomation;
            // Copies the reply's outcome into the local result before it is inspected.
            resultData.GetResultData(result);
            if (result.Result == DtResultType.Success)
            {
                if (string.IsNullOrEmpty(resultData.ErrorMessageID) == false)
                {
                    LogicViewModel.Agent.Invoke(
                        DispatcherPriority.Normal,
                        new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox),
                        this.OwnerWindowInfo.OwnerWindow,
                        CDtMessageDataCommon.CreateBrowserMessageData(null, resultData.ErrorMessageID, resultData.ErrorCode)
                   );
                }
            }
            else if (result.Result == DtResultType.Failure)
            {
                if (string.IsNullOrEmpty(resultData.ErrorMessageID) == true)
                {
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(resultData.InnerException,
                        "MG_PRV_0001",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("121"));
                }
                else
                {
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        resultData.InnerException,
                        resultData.ErrorMessageID,
                        resultData.ErrorCode);
                }
            }

            return result;
        }

        /// <summary>
        /// Worker body for the file-list path. While the preview pane is visible it first checks
        /// the cache date, then prepares. It then controls and uploads each target item, and
        /// finally updates the document monitor. Every early return still reaches the finally
        /// block, which calls MainFinally and stores resultData in e.Result, so the completion
        /// handler always gets a result. Exceptions are mapped to message IDs and warning or error
        /// types.
        /// </summary>
        protected void DoControlPdfPageWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            CDtDefines.Logger.LogPerformanceStart("PDF Operation");
            CDtResultData resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("DoControlPdfPageWorkEventHandler"));

                // The cache date check runs only while the preview pane is visible. A non-success
                // result ends the job before preparation.
                if (Visibility.Visible.Equals(LogicViewModel.Agent.Browser.PreviewPaneVisibility))
                {
                    resultData = this.CheckCacheDateTime();
                    if (DtResultType.Success.Equals(resultData.Result) == false)
                    {
                        return;
                    }
                }

                resultData = this.PrepareControlPdf();
                if (DtResultType.Success.Equals(resultData.Result) == false)
                {
                    return;
                }

                DtResultLoopType loopType =
                          DtResultLoopType.Proceed;
                foreach (IDtViewItemInfo viewItemInfo in this.TargetViewItemInfoList)
                {
                    // Proceed leads to the upload, and Break stops everything. Any other loop type
                    // skips the upload and moves on to the next item.
                    loopType = this.ControlPdf(viewItemInfo, resultData);
                    if (loopType.Equals(DtResultLoopType.Proceed))
                    {
                        loopType = this.UploadPdf(viewItemInfo, resultData);

                        if (loopType.Equals(DtResultLoopType.Break))
                        {
                            return;
                        }
                    }
                    else if (loopType.Equals(DtResultLoopType.Break))
                    {
                        return;
                    }

                    // When every document is meant to go into one PDF, the loop stops after the
                    // first item.
                    if (DtPdfConvertType.AllDocumentToOnePdf.Equals(this.ConvertType))
                    {
                        break;
                    }
                }

                // Reached only when the loop completes or stops through the one-PDF break. The
                // Break returns above skip it.
                this.UpdateDocumentMonitor();
            }
            catch (PathTooLongException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    "MG_FLV_0093",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
            }
            catch (IOException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                   exception,
                   "MG_FLV_0045",
                   CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
            }
            catch (UnauthorizedAccessException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    "MG_FLV_0010",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
            }
            catch (CDtTextMaxLengthOverException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Warning;

                CDtMessageData messageData;
                if (exception.VersionCommentMaxLength > 0)
                {
                    messageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        exception,
                        "MG_FLV_0094",
                        exception.VersionCommentMaxLength,
                        CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exception.HexadecimalErrorCode));
                }
                else
                {
                    messageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        exception,
                        "MG_FLV_0049",
                        exception.FolderNameMaxLength,
                        exception.FileNameMaxLength,
                        CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exception.HexadecimalErrorCode));
                }

                resultData.ErrorMessageData = messageData;
            }
            catch (CDtAddressMaxLengthOverException exception) // IDtAddressPermissibleLengthProviderプロパティの値によりアドレスが最大長を超えている場合
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    "MG_FLV_0093",
                    CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exception.HexadecimalErrorCode));
            }
            catch (CDtInvalidItemNameException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Warning;
                resultData.ErrorMessageData = exception.DisplayMessageData;
            }
            catch (CDtInvalidVersionCommentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Warning;
                resultData.ErrorMessageData = exception.DisplayMessageData;
            }
            catch (CDtInvalidTitleException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Warning;
                resultData.ErrorMessageData = exception.DisplayMessageData;
            }
            catch (CDtDBLockedException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    "MG_FLV_0185",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (OutOfMemoryException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    "MG_BSR_0006",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
            }
            catch (Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException exception)
            {
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException iwAPIEx = exception.InnerException as Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException;
                if (iwAPIEx != null)
                {
                    if (iwAPIEx.ErrorCode == IwErrorCode.FilePathTooLong ||
                        iwAPIEx.ErrorCode == IwErrorCode.DalviniaErrorNoPagePdf)
                    {
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                            exception,
                            "MG_BSR_0006",
                            CDtBrowserErrorCodeManager.Instance.GetProperty(iwAPIEx._ReturnCode));
                    }
                    else
                    {
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                            exception,
                            "MG_FLV_0019",
                            CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                    }
                }
                else
                {
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception,
                        "MG_FLV_0019",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                }
            }
            catch (CDtPdfLockedException exception)
            {
                // The whole result object is replaced by the one the exception carries, so nothing
                // written to resultData before is kept.
                resultData = exception.PdfLockedResult;
            }
            catch (CIwException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                // For the general library exception, SetScenarioCommonErrorMessage chooses the
                // message with the cabinet in view.
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(exception, resultData, this.Cabinet);
            }
            catch (WebException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(exception, resultData);
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }
            finally
            {
                // MainFinally runs before e.Result is assigned, and it receives the same result
                // object that the completion handler will read.
                this.MainFinally(resultData);
                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<DoWorkEventArgs>(e, "e");
                }
                e.Result = resultData;
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("DoControlPdfPageWorkEventHandler"), "Result = {0}", resultData.Result);
                CDtDefines.Logger.LogPerformanceEnd("PDF Operation");
            }
        }

        /// <summary>
        /// Uploads every file saved by ExecuteControlPdf back beside the source item. When asked,
        /// it first compares the cached file with the cabinet item and stops if they differ. It
        /// then opens the copy dialog and, for each entry of TargetFilePathList, rebuilds the
        /// target address, checks the recorded timestamp, attaches thumbnails and rebuilt
        /// properties, and calls UploadItem. A Break from any step cancels the checkout and
        /// returns. Otherwise Proceed is returned after the loop.
        /// </summary>
        protected DtResultLoopType Upload(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData, bool i_ischeckCacheFileDate)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("Upload"));

                if (i_viewItemInfo == null)
                {
                    i_viewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_viewItemInfo, "i_viewItemInfo");
                }
                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                string address = string.Empty;
                DtResultLoopType loopType = DtResultLoopType.Proceed;
                IList<CDtItemProperty> propertyItemList = null;

                // Only for cabinets with both direct file reference and location sharing. The
                // first target's cabinet item is compared by modified time and size with the file
                // cache data for the parent folder. A mismatch gives warning MG_FLV_0266 and Break
                // before anything is uploaded.
                if (i_ischeckCacheFileDate)
                {
                    // ファイルリストビューからの右クリックの場合のみチェック
                    CDtFileItemWrapper selectedFile = this.TargetViewItemInfoList[0] as CDtFileItemWrapper;
                    if (Cabinet.FileDirectReference && Cabinet.AcceptLocationSharing)
                    {
                        CDtItem item = Cabinet.GetItem(null, null, selectedFile.FileItem);
                        var cacheData =
                            CDtFileCacheManager.GetFileCacheData(
                            NavigationTreeItem.ViewItem.Address,
                            item.FileLeafName,
                            Cabinet.IsThereforeLibrary);

                        if (cacheData.EqualModifiedAndSize(item) == false)
                        {
                            io_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                   "MG_FLV_0266",
                                   CDtBrowserErrorCodeManager.Instance.GetProperty("091"));
                            io_resultData.ErrorType = DtResultErrorType.Warning;
                            io_resultData.Result = DtResultType.Failure;
                            return DtResultLoopType.Break;
                        }
                    }
                }

                // BeginInvoke does not wait for the dialog to appear, and the Send priority puts
                // it ahead of other queued UI work.
                LogicViewModel.Agent.BeginInvoke(
                    new ShowBrowserDialogDelegate(this.ShowCopyDialog), System.Windows.Threading.DispatcherPriority.Send);

                // These resets repeat the initial values, so the loop starts from the same state
                // on either path through the date check.
                address = string.Empty;
                loopType = DtResultLoopType.Proceed;
                propertyItemList = null;

                // TargetFilePathList and TargetFileTotalPageList are filled together by
                // ExecuteControlPdf, so index i selects a saved file and its page count.
                for (int i = 0; i < this.TargetFilePathList.Count; i++)
                {
                    string localFilePath = this.TargetFilePathList[i];

                    CDtCabinet cabinet = null;

                    // Keeps the parent part of the item address up to and including the last
                    // slash. For "a/b/c.pdf", LastIndexOf gives 3, and Remove(4) leaves "a/b/". An
                    // address without a slash gives -1 + 1 = 0, so Remove(0) leaves an empty
                    // string.
                    address = i_viewItemInfo.Address.Remove(i_viewItemInfo.Address.LastIndexOf("/", StringComparison.OrdinalIgnoreCase) + 1);
                    cabinet = this.Cabinet;

                    propertyItemList = GetUpdateFileItemProperties(i_viewItemInfo);

                    string formerAddress = null; // 旧同期ファイルパス。ワーキングフォルダ以外は、更新対象ファイルと同等となる。
                    var importDivideFileItem = default(CDtFileItem);

                    // For the library type, the upload target is the item's own address. Elsewhere
                    // it is the parent folder plus the saved file's name. For example, "a/b/" and
                    // a local "c.pdf" give "a/b/c.pdf".
                    if (this.Cabinet != null && this.Cabinet.IsThereforeLibrary)
                    {
                        formerAddress = i_viewItemInfo.Address;
                        importDivideFileItem = CDtCommonDataUtility.CreateFileItem(formerAddress);
                    }
                    else
                    {
                        formerAddress = address + Path.GetFileName(localFilePath);
                        importDivideFileItem = CDtCommonDataUtility.CreateFileItem(formerAddress);

                        // Case-insensitive match with the address that PrepareControlPdf recorded.
                        // If the cabinet item still has the recorded Modified time, that time is
                        // copied onto the upload item. If the time has changed, the result becomes
                        // Failure and the loop type becomes Break, which skips the upload.
                        if (formerAddress.Equals(this.m_location, StringComparison.OrdinalIgnoreCase))
                        {
                            CDtItem item =
                                Cabinet.GetItem(null, null, importDivideFileItem);

                            // キャビネットの同期処理を行わずにPDF化でアップロードする場合の同期処理
                            if (item != null && Cabinet.CheckinManagement == false && Cabinet.FileDirectReference == false &&
                                this.m_preExtractDateTime.Equals(item.Modified))
                            {
                                importDivideFileItem.Modified = this.m_preExtractDateTime;
                            }
                            else if (item != null && Cabinet.CheckinManagement == false && Cabinet.FileDirectReference == false &&
                                this.m_preExtractDateTime.Equals(item.Modified) == false)
                            {
                                io_resultData.Result = DtResultType.Failure;
                                loopType = DtResultLoopType.Break;
                            }
                        }
                    }

                    if (DtResultLoopType.Break.Equals(loopType) == false)
                    {
                        // アップロード開始
                        UpdateTotalPageProperty(propertyItemList, this.TargetFileTotalPageList[i]);
                        // Gives the upload item its own clones of the small and middle bitmaps.
                        // The large thumbnail comes from the big bitmap when the cabinet
                        // capability allows large thumbnails. Otherwise
                        // ConvertThumbnailMidiumToLarge derives it from the middle one, which also
                        // happens when the cabinet or its capability is null. Nothing is set while
                        // no thumbnail set exists.
                        Action action = () =>
                        {
                            if (m_pdfThumbnailSet != null)
                            {
                                CDtThumbnail thumbnailS = new CDtThumbnail();
                                thumbnailS.Thumbnail = (ImageSource)m_pdfThumbnailSet.SmallBmp.CloneCurrentValue();
                                importDivideFileItem.ThumbnailS = thumbnailS;

                                CDtThumbnail thumbnailM = new CDtThumbnail();
                                thumbnailM.Thumbnail = (ImageSource)m_pdfThumbnailSet.MiddleBmp.CloneCurrentValue();
                                importDivideFileItem.ThumbnailM = thumbnailM;

                                CDtThumbnail thumbnailL = new CDtThumbnail();
                                if (Cabinet != null && Cabinet.CabinetCapability != null && Cabinet.CabinetCapability.DisableLargeThumbnail == false)
                                {
                                    thumbnailL.Thumbnail = (ImageSource)m_pdfThumbnailSet.BigBmp.CloneCurrentValue();
                                }
                                else
                                {
                                    ConvertThumbnailMidiumToLarge(thumbnailM, thumbnailL);
                                }

                                importDivideFileItem.ThumbnailL = thumbnailL;
                            }
                        };

                        // The agent's Invoke runs the action and returns after it finishes, so the
                        // item has its thumbnails before the properties are built.
                        LogicViewModel.Agent.Invoke(action);

                        // Copies the properties, replacing three kinds of values. HasAnnotation
                        // gets the annotation flag, Note-type text gets the joined annotation
                        // text, and TotalPages gets this file's page count as a long. Branch order
                        // matters: an entry named HasAnnotation is matched first even if its text
                        // type is Note. Replaced entries are clones without their old value, and
                        // all other entries are added as they are.
                        IList<CDtItemProperty> uploadPropertyItemList = new List<CDtItemProperty>();
                        foreach (CDtItemProperty propertyItem in propertyItemList)
                        {
                            if ("Selnevel.elroVo.HasAnnotation".Equals(propertyItem.Item))
                            {
                                CDtItemProperty annotationItem = propertyItem.CloneExceptValue();
                                annotationItem.Value = this.m_hasAnnotation;
                                uploadPropertyItemList.Add(annotationItem);
                            }
                            else if (DtTextType.Note.Equals(propertyItem.TextType))
                            {
                                CDtItemProperty multibyteItem = propertyItem.CloneExceptValue();
                                multibyteItem.Value = this.m_annotationText;
                                uploadPropertyItemList.Add(multibyteItem);
                            }
                            else if ("Selnevel.elroVo.TotalPages".Equals(propertyItem.Item))
                            {
                                CDtItemProperty totalPageItem = propertyItem.CloneExceptValue();
                                totalPageItem.Value = (long)this.TargetFileTotalPageList[i];
                                uploadPropertyItemList.Add(totalPageItem);
                            }
                            else
                            {
                                uploadPropertyItemList.Add(propertyItem);
                            }
                        }

                        // Owner thumbnail properties are added as separate clones, small and
                        // middle always. Unlike the file item above, the large property is added
                        // only when large thumbnails are allowed and is never derived from the
                        // middle one.
                        if (m_pdfThumbnailSet != null)
                        {
                            CDtThumbnail thumbnailS = new CDtThumbnail();
                            thumbnailS.Thumbnail = (ImageSource)m_pdfThumbnailSet.SmallBmp.CloneCurrentValue();
                            CDtItemProperty cabinet_ThumbnailS = new CDtItemProperty(); // 所有者プロパティサムネイル(S)
                            cabinet_ThumbnailS.CanonicalName = "CWSThumbnail_S";
                            cabinet_ThumbnailS.Item = "Selnevel.elroVo.ThumbnailS";
                            cabinet_ThumbnailS.ItemProprtyTypeELROVO = DtItemProprtyType.BASIC_ITEM_PROPERTY;
                            cabinet_ThumbnailS.Value = thumbnailS;
                            cabinet_ThumbnailS.IsUserEditable = true;
                            cabinet_ThumbnailS.IsSystemEditable = true;
                            uploadPropertyItemList.Add(cabinet_ThumbnailS);

                            CDtThumbnail thumbnailM = new CDtThumbnail();
                            thumbnailM.Thumbnail = (ImageSource)m_pdfThumbnailSet.MiddleBmp.CloneCurrentValue();
                            CDtItemProperty cabinet_ThumbnailM = new CDtItemProperty(); // 所有者プロパティサムネイル(M)
                            cabinet_ThumbnailM.CanonicalName = "CWSThumbnail_M";
                            cabinet_ThumbnailM.Item = "Selnevel.elroVo.ThumbnailM";
                            cabinet_ThumbnailM.ItemProprtyTypeELROVO = DtItemProprtyType.BASIC_ITEM_PROPERTY;
                            cabinet_ThumbnailM.Value = thumbnailM;
                            cabinet_ThumbnailM.IsUserEditable = true;
                            cabinet_ThumbnailM.IsSystemEditable = true;
                            uploadPropertyItemList.Add(cabinet_ThumbnailM);

                            if (Cabinet != null && Cabinet.CabinetCapability != null && Cabinet.CabinetCapability.DisableLargeThumbnail == false)
                            {
                                CDtThumbnail thumbnailL = new CDtThumbnail();
                                thumbnailL.Thumbnail = (ImageSource)m_pdfThumbnailSet.BigBmp.CloneCurrentValue();
                                CDtItemProperty cabinet_ThumbnailL = new CDtItemProperty(); // 所有者プロパティサムネイル(L)
                                cabinet_ThumbnailL.CanonicalName = "CWSThumbnail_L";
                                cabinet_ThumbnailL.Item = "Selnevel.elroVo.ThumbnailL";
                                cabinet_ThumbnailL.ItemProprtyTypeELROVO = DtItemProprtyType.BASIC_ITEM_PROPERTY;
                                cabinet_ThumbnailL.Value = thumbnailL;
                                cabinet_ThumbnailL.IsUserEditable = true;
                                cabinet_ThumbnailL.IsSystemEditable = true;
                                uploadPropertyItemList.Add(cabinet_ThumbnailL);
                            }
                        }

                        // The upload uses the saved local copy, the current folder's view item,
                        // the rebuilt file item and the new property list. UploadItem records its
                        // outcome in io_resultData and returns the loop type used next.
                        loopType =
                            this.UploadItem(
                                cabinet,
                                localFilePath,
                                this.NavigationTreeItem.ViewItem,
                                importDivideFileItem,
                                uploadPropertyItemList,
                                true,
                                true,
                                false,
                                io_resultData);
                    }

                    if (DtResultLoopType.Break.Equals(loopType)) // ShowMessageをして，処理を抜けることがあるので，IF文でくくれるように変更した．
                    {
                        // A Break either from the timestamp mismatch or from UploadItem cancels
                        // this command's checkout, logs any failed cancellation, and ends the
                        // upload for the remaining entries.
                        if (CheckOutFlg)
                        {
                            CDtResultData resultDataCheckoutCancel = DoCheckoutCancel();
                            if (DtResultType.Failure.Equals(resultDataCheckoutCancel.Result))
                            {
                                CDtDefines.Logger.LogError("FileCheckOutCancel Error");
                            }
                        }

                        return loopType;
                    }

                    // Addresses that differ from the item's own location are collected in
                    // UploadFilePathList. Uploads that replace the source item in place are not
                    // added.
                    if (i_viewItemInfo.EqualsLocation(formerAddress, StringComparison.OrdinalIgnoreCase) == false)
                    {
                        this.UploadFilePathList.Add(formerAddress);
                    }
                }

                // Written only when every entry was uploaded. The early returns above do not reach
                // it.
                CDtDefines.Logger.LogComment(LOG_CATEGORY, "PdfUpload:{0} at {1}",
                    this.TargetViewItemInfoList[0].Address, GetType().Name + "." + CIwLogger.GetMethodName("Upload"));
            }
            finally
            {
                // Logs the result even when an early return happened, because it runs in the
                // finally block.
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("Upload"), "Result = {0}", io_resultData.Result);
            }

            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// Completion handler for the file-list job, reading the result that DoWork stored. It
        /// re-enables name editing and closes the copy dialog. A None result, such as a declined
        /// prompt, only refreshes the panes. A Failure shows the stored error message first. After
        /// that, the file list overflow message is checked and the panes are refreshed. Unlock runs
        /// in the finally block whatever happens, including exceptions.
        /// </summary>
        protected void CompletedPdfPageEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("CompletedPdfPageEventHandler"));

                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }

                if (this.LogicViewModel != null && this.LogicViewModel.LogicStatus != null)
                {
                    this.LogicViewModel.LogicStatus.CanNameEditMode = true;
                }

                this.CloseCopyDialog();

                // The work handler always stores a CDtResultData in e.Result, so the cast matches
                // on every path of that handler.
                CDtResultData resultData = e.Result as CDtResultData;
                CDtCabinetActionCommandUtility.ShowMessageInformationData(OwnerWindowInfo.OwnerWindow, resultData);
                if (DtResultType.None.Equals(resultData.Result))
                {
                    SelectFileListViewPaneItems(resultData);
                    return;
                }

                if (DtResultType.Failure.Equals(resultData.Result))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                }

                // ファイルリストビューフローオーバーメッセージ表示
                CDtMessageDataCommon.ShowFileListViewOverflowMessage(resultData, this.OwnerWindowInfo, this.NavigationTreeItem);

                SelectFileListViewPaneItems(resultData);
            }
            finally
            {
                this.Unlock();

                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("CompletedPdfPageEventHandler"));
            }
        }

        /// <summary>
        /// Lets worker-thread code show a message box and wait for the answer. The call is
        /// marshalled through the agent's Invoke, and the returned object is cast to the result
        /// type. ExecuteControlPdf uses it for the reader-extension and PDF/A prompts.
        /// </summary>
        protected CDtMessageBoxResultData RequestShowMessage(CDtMessageData i_messageData)
        {
            ShowMessageDelegate showMessage = new ShowMessageDelegate(this.showMessage);
            return LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, showMessage, i_messageData) as CDtMessageBoxResultData;
        }

        /// <summary>
        /// Per-item pipeline called by ControlPdf. It cancels the preview, checks the lock, fetches
        /// the cache file and opens the document model. It then rejects non-editable or signed PDFs
        /// and asks before removing reader extensions and PDF/A data. Finally it reverses the pages
        /// through ExecuteControlPdfPage, builds thumbnails, reads annotations and saves the copy
        /// into the cache folder. Early exits return Break with io_resultData filled in and leave
        /// the open model for ControlPdf to dispose.
        /// </summary>
        protected virtual DtResultLoopType ExecuteControlPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            if (io_resultData == null)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }
            if (i_viewItemInfo == null)
            {
                i_viewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_viewItemInfo, "i_viewItemInfo");
            }
            DtResultLoopType result = DtResultLoopType.Proceed;
            string method = GetType().Name + "." + CIwLogger.GetMethodName("ExecuteControlPdf");

            // The preview is cancelled before the item is marked as executing, so the open preview
            // window is known and stored first.
            this.requestCancelPreview(i_viewItemInfo);
            var window = LogicViewModel.Agent.PreviewHelper.SetPdfCommandExecuting(i_viewItemInfo, true);
            if (window != DtPreviewWindow.None)
            {
                this.m_previewWindow = window;
            }

            // ワーキングフォルダのリモートファイルの場合のみチェック
            if (this.Cabinet != null && this.Cabinet.FileDirectReference == false)
            {
                CDtFileItemWrapper targetFileItemWrapper = i_viewItemInfo as CDtFileItemWrapper;
                this.checkLockFile(targetFileItemWrapper, io_resultData);
                if (io_resultData.Result.Equals(DtResultType.Failure))
                {
                    return DtResultLoopType.Break;
                }
            }

            // Only the custom unauthorized-access exception is handled here, with a
            // cabinet-dependent message ID. Other exceptions reach the clauses in ControlPdf.
            try
            {
                this.m_cacheFilePath = this.GetFileCache(i_viewItemInfo);
            }
            catch (CDtUnauthorizedAccessException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(i_viewItemInfo),
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                return DtResultLoopType.Break;
            }

            // The model is assigned to the property before Open. If Open throws, ControlPdf's
            // finally block still finds it and disposes it.
            this.SourceDocumentModelWrapper = CDtDesktopDocumentModelWrapperCreator.CreateInstance();
            this.SourceDocumentModelWrapper.DocumentFilePath = this.m_cacheFilePath;
            CDtDefines.Logger.LogComment(LOG_CATEGORY, "IDtDesktopDocumentModelWrapper:Open {0} at {1}",
                this.m_cacheFilePath, method);
            this.SourceDocumentModelWrapper.Open();

            // DocumentModelの開いた状態が公開状態でない場合は、エラー処理に進む
            if (this.SourceDocumentModelWrapper.OpenState != null &&
                this.SourceDocumentModelWrapper.OpenState.AuthorityState.HasFlag(DtAuthorityState.Edit) == false)
            {
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Warning;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    null,
                    "MG_FLV_0368",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("141"));
                return DtResultLoopType.Break;
            }

            // The progress report carries no percentage (0). Its user state is the cabinet's
            // display name for the item, or the cache file name when there is no cabinet.
            if (this.Cabinet != null)
            {
                this.Worker.ReportProgress(0, this.Cabinet.GetDisplayItemName(i_viewItemInfo.Location));
            }
            else
            {
                this.Worker.ReportProgress(0, Path.GetFileName(m_cacheFilePath));
            }

            // 署名付きPDFだったらエラー処理
            bool isSigned = this.SourceDocumentModelWrapper.IsPdfCertifiedDocument();

            // 署名付きPDFだったら、エラーメッセージを出して中断
            if (isSigned)
            {
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                   null,
                   "MG_PRV_0008",
                   CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
                return DtResultLoopType.Break;
            }

            // Reader extensions are removed without asking when the system setting says to ignore
            // them. Otherwise the user is asked, and No gives Result None and Break, which
            // ControlPdf turns into a silent stop.
            if (this.SourceDocumentModelWrapper.HasPdfReaderExtension)
            {
                if (!CDtBasicSystemSettingManager.IsIgnoreReaderExtension)
                {
                    CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData("MG_FLV_0288");
                    var userResult = this.RequestShowMessage(messageData);
                    if (DtMessageResult.No.Equals(userResult.MessageResult))
                    {
                        io_resultData.Result = DtResultType.None;
                        return DtResultLoopType.Break;
                    }
                }
                CDtDefines.Logger.LogComment(LOG_CATEGORY, "IDtDesktopDocumentModelWrapper:RemoveReaderExtension {0}", method);
                this.SourceDocumentModelWrapper.RemoveReaderExtension();
            }

            // PDF/A documents always trigger a prompt here, with no setting to skip it. No gives
            // None and Break, and Yes removes the PDF/A information before the reversal.
            if (this.SourceDocumentModelWrapper.IsCompliantWithPdfA)
            {
                CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData("MG_FLV_0342");
                var userResult = this.RequestShowMessage(messageData);
                if (DtMessageResult.No.Equals(userResult.MessageResult))
                {
                    io_resultData.Result = DtResultType.None;
                    return DtResultLoopType.Break;
                }
                CDtDefines.Logger.LogComment(LOG_CATEGORY, "IDtDesktopDocumentModelWrapper:RemovePDFAInfo {0}", method);
                this.SourceDocumentModelWrapper.RemovePDFAInfo();
            }

            // Page reversal happens only after every refusal and prompt above has passed, and the
            // thumbnails below are taken from the already reversed document.
            result = this.ExecuteControlPdfPage(io_resultData);
            if (DtResultLoopType.Break.Equals(result))
            {
                return result;
            }

            // Thumbnails are built only when the Settable bit is present in ThumbnailManagement.
            // The AND keeps just that bit, so a value combining Settable with other flags still
            // passes, while any value without it leaves the thumbnail set untouched.
            if (Cabinet != null && Cabinet.CabinetCapability != null && (Cabinet.CabinetCapability.ThumbnailManagement & DtAccessibility.Settable) == DtAccessibility.Settable)
            {
                // The thumbnail set is built through the agent's Invoke. Any exception inside the
                // action is captured and thrown again afterwards on the calling thread, so
                // ControlPdf's handlers report it as a failure for this item.
                Exception bexception = null;
                Action action = () =>
                {
                    try
                    {
                        this.m_pdfThumbnailSet = GetThumbnailSet(this.SourceDocumentModelWrapper, 0, Cabinet);
                    }
                    catch (Exception ex)
                    {
                        bexception = ex;
                    }
                };
                LogicViewModel.Agent.Invoke(action);
                if (bexception != null)
                {
                    throw bexception;
                }
            }

            // Annotations are read from the model after reversal. The text is reset first so that
            // a document without annotations does not keep text from an earlier item.
            this.m_hasAnnotation = this.SourceDocumentModelWrapper.ContainsAnnotation;
            this.m_annotationText = string.Empty;
            if (this.m_hasAnnotation)
            {
                StringCollection annotationList = this.SourceDocumentModelWrapper.GetAnnotationTextList();
                this.m_annotationText = CDtCabinetPropertyCommon.ConvertAnnotationStrings(annotationList);
            }

            // The copy keeps the cache file's name but goes into the command's cache folder. Its
            // path and page count are added to the two lists before SaveAs writes the file, and
            // Upload later walks these lists by index.
            var localFilePath = Path.Combine(this.CacheFolderPath, Path.GetFileName(m_cacheFilePath));
            this.TargetFilePathList.Add(localFilePath);
            this.TargetFileTotalPageList.Add(this.TargetTotalPage);

            // フルパスに変換
            string fullPath = Path.GetFullPath(localFilePath);

            CDtDefines.Logger.LogComment(LOG_CATEGORY, "IDtDesktopDocumentModelWrapper:SaveAs {0} at {1}",
                localFilePath, method);
            this.SourceDocumentModelWrapper.SaveAs(localFilePath, DtSaveMode.Normal);

            return result;
        }

        /// <summary>
        /// Virtual step between the checks and the save. It reads the page count from the opened
        /// model, refuses a document of exactly one page through checkTotalPage, and then reverses
        /// the pages in place in the model. The result is written to disk only by the later SaveAs.
        /// </summary>
        protected virtual DtResultLoopType ExecuteControlPdfPage(CDtResultData io_resultData)
        {
            if (io_resultData == null)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }

            this.TargetTotalPage = this.SourceDocumentModelWrapper.GetTotalPage();
            DtResultLoopType result = this.checkTotalPage(io_resultData);
            if (DtResultLoopType.Break.Equals(result))
            {
                return result;
            }

            CDtDefines.Logger.LogComment(LOG_CATEGORY, "IDtDesktopDocumentModelWrapper:ReversalPages at {0}",
                GetType().Name + "." + CIwLogger.GetMethodName("ExecuteControlPdfPage"));
            // ページ順を反転
            SourceDocumentModelWrapper.ReversalPages();

            return result;
        }

        /// <summary>
        /// Runs cancelPreview through the agent's Invoke and stores the window type it returns in
        /// m_previewWindow.
        /// </summary>
        private void requestCancelPreview(IDtViewItemInfo i_viewItemInfo)
        {
            CancelPreviewDelegate cancelPreview = new CancelPreviewDelegate(this.cancelPreview);
            this.m_previewWindow = (DtPreviewWindow)LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, cancelPreview, i_viewItemInfo);
        }

        /// <summary>
        /// Finds the preview window showing the item and cancels that preview with the
        /// PDF-command-executing reason. A null item cancels nothing and returns None.
        /// </summary>
        private DtPreviewWindow cancelPreview(IDtViewItemInfo i_viewItemInfo)
        {
            DtPreviewWindow previewWindow = DtPreviewWindow.None;
            if (i_viewItemInfo != null)
            {
                previewWindow = LogicViewModel.Agent.PreviewHelper.GetPreviewWindowType(i_viewItemInfo);
                CDtPreviewCommon.CancelPreview(LogicViewModel, LogicViewModel.Agent, DtPreviewCancelType.PdfCommandExecuting, previewWindow);
            }
            return previewWindow;
        }

        /// <summary>
        /// Target of ShowMessageDelegate, showing the message box over the owner window. It is only
        /// meant to be called through RequestShowMessage.
        /// </summary>
        private CDtMessageBoxResultData showMessage(CDtMessageData i_messageData)
        {
            return CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, i_messageData);
        }

        /// <summary>
        /// Shared by EditPdf and ExecuteControlPdfPage, both of which set TargetTotalPage before
        /// calling it. Only a count of exactly 1 is refused, with error MG_FLV_0197 and Break. For
        /// example, 1 page gives Break, while 5 pages give Proceed and leave io_resultData
        /// untouched.
        /// </summary>
        private DtResultLoopType checkTotalPage(CDtResultData io_resultData)
        {
            if (this.TargetTotalPage == 1)
            {
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    null, "MG_FLV_0197", CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
                return DtResultLoopType.Break;
            }
            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// Reports in io_resultData whether the item's cache file is locked. The file path comes
        /// from the auto check-in binding, or from GetFileCache when the binding path is empty. A
        /// lock manager is used only when the file's extension is on the lock list, and CanLock
        /// signals a lock by throwing. Item-not-found and plain unauthorized-access exceptions from
        /// these steps are caught and left unreported, so processing continues.
        /// </summary>
        private void checkLockFile(CDtFileItemWrapper i_fileItemWrapper, CDtResultData io_resultData)
        {
            CIwLockManagerImpl lockManager = null;
            string cacheFilePath = string.Empty;
            try
            {
                cacheFilePath = CDtAutoCheckInUtility.FindFileItemBind(i_fileItemWrapper.FileItem.Location).Path;
                if (string.IsNullOrEmpty(cacheFilePath))
                {
                    cacheFilePath = this.GetFileCache(i_fileItemWrapper);
                }

                if (CDtLockFileCommon.IsContainsLockList(new FileInfo(cacheFilePath).Extension))
                {
                    lockManager = CDtLockFileCommon.GetLockManagerImpl(cacheFilePath);
                    lockManager.CanLock();
                }
            }
            catch (CIwItemLockedException exception)
            {
                // When the lock is of the LockFile type, the lock owner is read so the message can
                // name who holds the file. Every other lock type, and a missing lock manager,
                // leads to the generic MG_FLV_0099 warning below.
                if (lockManager != null)
                {
                    if (DtLockType.LockFile.Equals(exception.LockType))
                    {
                        // Moveのロック
                        string userName = string.Empty;
                        string machineName = string.Empty;
                        CDtMessageData messageData = null;

                        // Tries up to 10 times to read the lock info. It stops as soon as a
                        // move-lock message or a user name is found. Only generic failures wait
                        // 100 ms before the next attempt, so the waiting adds up to about one
                        // second at most. A read that succeeds but yields neither value retries
                        // without waiting.
                        for (int tryCount = 0; tryCount < 10; tryCount++)
                        {
                            try
                            {
                                CIwLockInfoData lockInfoData = lockManager.ReadLockInfo();
                                messageData = CDtBrowserUtility.GetMoveLockMessage(
                                    lockInfoData,
                                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                                if (messageData == null)
                                {
                                    userName = CDtLockFileCommon.GetUserName(lockInfoData);
                                    machineName = CDtLockFileCommon.GetMachineName(lockInfoData);
                                }

                                if (string.IsNullOrEmpty(userName) == false || messageData != null)
                                {
                                    break;
                                }
                            }
                            catch (CIwItemNotFoundException)
                            {
                                CDtDefines.Logger.LogComment(LOG_CATEGORY, "CIwItemNotFoundException at {0}", GetType().Name + "." + CIwLogger.GetMethodName("checkLockFile"));
                                // The lock file disappeared while it was being read. The method
                                // returns without setting a failure, so the item is processed as
                                // unlocked.
                                return;
                            }
                            catch (UnauthorizedAccessException)
                            {
                                CDtDefines.Logger.LogComment(LOG_CATEGORY, "UnauthorizedAccessException at {0}", GetType().Name + "." + CIwLogger.GetMethodName("checkLockFile"));
                                // Rethrown from inside a catch block, so the sibling clauses of
                                // the outer try do not catch it. It leaves this method and reaches
                                // ControlPdf's UnauthorizedAccessException clause, which reports
                                // MG_FLV_0010.
                                throw;
                            }
                            catch (Exception)
                            {
                                Thread.Sleep(100);
                                CDtDefines.Logger.LogComment(LOG_CATEGORY, "Exception at {0}", GetType().Name + "." + CIwLogger.GetMethodName("checkLockFile"));
                            }
                        }

                        // After the attempts the item is always reported as a warning. A message
                        // from GetMoveLockMessage is used when there is one. Otherwise MG_FLV_0249
                        // names the user and machine, which may be empty if every read failed.
                        io_resultData.Result = DtResultType.Failure;
                        io_resultData.ErrorType = DtResultErrorType.Warning;

                        if (messageData != null)
                        {
                            io_resultData.ErrorMessageData = messageData;
                        }
                        else
                        {
                            io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                exception,
                                "MG_FLV_0249",
                                userName,
                                CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode),
                                machineName);
                        }
                        return;
                    }
                }

                // Reached for every lock type other than LockFile, and whenever lockManager
                // is still null.
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Warning;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    "MG_FLV_0099",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CIwItemNotFoundException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (CDtUnauthorizedAccessException exception)
            {
                // The custom unauthorized-access exception is reported with the same
                // cabinet-dependent message ID used in ExecuteControlPdf. Any other exception,
                // caught after it, becomes MG_FLV_0019.
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(i_fileItemWrapper),
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (Exception exception)
            {
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("061"));
            }
        }

        #region デリゲート

        /// <summary>
        /// Signatures that let showMessage and cancelPreview be passed to the agent's Invoke as
        /// typed delegates.
        /// </summary>
        private delegate CDtMessageBoxResultData ShowMessageDelegate(CDtMessageData i_messageData);
        private delegate DtPreviewWindow CancelPreviewDelegate(IDtViewItemInfo i_viewItemInfo);

        #endregion デリゲート

        #endregion メソッド
    }

    #endregion インポートコマンドクラス
}
