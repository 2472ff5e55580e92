/*
 * Rotates PDF pages by a fixed angle, either on the browser path, where a background worker opens
 * the source document and rotates it, or in the edit preview, where the editor process is asked to
 * rotate its own pages. Execute reads the browser's edit-preview status and attaches the matching
 * worker handlers before it starts the worker. On the browser path, PrepareControlPdf first runs
 * CheckPreviewViewer, which stores the pages selected in the preview and resets a rotated preview
 * to normal. ExecuteControlPdfPage then rotates the targets built by setTargetPageIndexes.
 * ControlPdf turns every exception into a failure result, closes and releases the source document,
 * and cancels a checkout when the result is not Success; the target and selected page lists are
 * fields shared by these steps.
 */
namespace Selnevel.elroVo.Browser.Command.Output
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Windows;
    using System.Windows.Threading;
    using Selnevel.iW.Common.Exception;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.iW.Wrapper.CPDFL.Common;
    using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
    using Selnevel.elroVo.Browser.Command.Output;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.Dialog;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Selnevel.elroVo.DocumentModel.Common;
    using Selnevel.elroVo.DocumentModel.Common.Exceptions;
    using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

    /// <summary>
    /// PDF回転コマンド
    /// </summary>
    [CLSCompliant(false)]
    public class CDtPdfRotateCommand : CDtPdfReversalCommand
    {
        #region メンバ変数
        /// <summary>
        /// 回転角度
        /// </summary>
        private DtRotateAngle m_angle;

        /// <summary>
        /// ターゲットページのインデックスリスト
        /// </summary>
        private IList<int> m_targetPageIndexes;

        /// <summary>
        /// 選択ページのインデックスリスト
        /// </summary>
        private IList<int> m_selectedPageIndexes;

        /// <summary>
        /// 全ページかどうかのフラグ
        /// </summary>
        private bool m_isAllPages = true;
        #endregion // メンバ変数

        #region コンストラクタ
        /// <summary>
        ///  CDtPdfRotateCommand
        /// </summary>
        /// <param name="i_logicViewModel">ロジックViewModel</param>
        /// <param name="i_commandParameter">コマンド引数</param>
        /// <param name="i_parentNavigationTreeItem">ナビゲーションツリーの親</param>
        /// <param name="i_angle">回転角度</param>
        /// <param name="i_isAllPages">全ページか</param>
        public CDtPdfRotateCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, DtRotateAngle i_angle, bool i_isAllPages)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem)
        {
            // Both constructors overwrite m_isAllPages, so the passed flag always replaces the
            // field's initial true; the angle stored here is used on both paths, by RotatePages in
            // the browser and by RotatePdfPage in the editor.
            this.m_angle = i_angle;
            this.m_isAllPages = i_isAllPages;
        }

        /// <summary>
        ///  CDtPdfRotateCommand
        /// </summary>
        /// <param name="i_logicViewModel">ロジックViewModel</param>
        /// <param name="i_commandParameter">コマンド引数</param>
        /// <param name="i_parentNavigationTreeItem">ナビゲーションツリーの親</param>
        /// <param name="i_fileItemWrapper">対象のファイルアイテムラッパー</param>
        /// <param name="i_angle">回転角度</param>
        /// <param name="i_isAllPages">全ページか</param>
        public CDtPdfRotateCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, CDtFileItemWrapper i_fileItemWrapper, DtRotateAngle i_angle, bool i_isAllPages)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_fileItemWrapper)
        {
            // Stores the same state as the other constructor; only the base call differs, because
            // it also passes the file item wrapper for the command to work on.
            this.m_angle = i_angle;
            this.m_isAllPages = i_isAllPages;
        }
        #endregion // コンストラクタ

        /// <summary>
        /// 実行メソッド
        /// </summary>
        public override void Execute()
        {
            // The try/finally only guarantees the end-of-function log entry; an exception thrown
            // while wiring handlers still propagates to the caller.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));

                // 編集プレビューで起動しているかを確認し、その結果を格納する
                this.IsEditPreview = this.LogicViewModel.Agent.Browser.Status.IsEditPreview;

                // 編集プレビューでない場合
                if (!this.IsEditPreview)
                {
                    // Builds the progress dialog arguments in a fixed order: two null entries, the
                    // cancel handler bound to this command, the command's worker and a localized
                    // string.
                    object argument = new object[] { null, null, new RoutedEventHandler(this.CopyDialogCancelButtonClickEventHandler), this.Worker, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0034") };
                    var dialogData = new CDtDialogData(this.OwnerWindowInfo.OwnerWindow, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0033"), null, argument);
                    this.ProgressDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), dialogData);

                    // The custom sort is synced for the current navigation item on the calling
                    // thread, before the worker is started below.
                    CDtItemSortCommon.SyncCustomSort(this.LogicViewModel.Agent, this.NavigationTreeItem);

                    // コマンド用のバックグラウンドワーカーにイベントハンドラを登録
                    this.Worker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.ProgressChangedEventHandler);
                    // All handlers are attached before RunWorkerAsync, because a DoWork handler
                    // added after the worker has started would not run for this job.
                    this.Worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.CompletedPdfPageEventHandler);
                    this.Worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.DoControlPdfPageWorkEventHandler);
                }
                else
                {
                    // コマンド用のバックグラウンドワーカーにイベントハンドラを登録
                    this.Worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.EditPdfCompletedEventHandler);
                    // On the edit-preview path no ProgressChanged handler is attached and no
                    // progress dialog is created.
                    this.Worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.DoEditPdfWorkEventHandler);
                }

                // バックグラウンドで処理を開始する
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
            }
        }

        /// <summary>
        /// PDFの回転準備をする
        /// </summary>
        /// <returns>結果</returns>
        protected override CDtResultData PrepareControlPdf()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("PrepareControlPdf"));
                // CheckPreviewViewer also fills m_selectedPageIndexes as a side effect, and
                // ExecuteControlPdfPage later passes that list to SetDisplayPageList.
                CDtResultData resultData = this.CheckPreviewViewer();

                // Success, or Continue after the preview was reset to normal, goes on to the base
                // preparation. Any other result from the preview check is handed back unchanged.
                if (!DtResultType.Success.Equals(resultData.Result) && !DtResultType.Continue.Equals(resultData.Result))
                {
                    // Returning here skips base.PrepareControlPdf, for example when resetting the
                    // rotated preview ended in Failure.
                    return resultData;
                }

                resultData = base.PrepareControlPdf();
                return resultData;
            }
            finally
            {
                // Written in finally so the end entry is also logged when the method returns
                // early.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("PrepareControlPdf"));
            }
        }

        /// <summary>
        /// PDFの回転処理を行う
        /// </summary>
        /// <returns>エラーの場合<c>Break</c></returns>
        /// <param name="i_viewItemInfo">原稿を一意に識別できる情報</param>
        /// <param name="io_resultData">結果</param>
        protected override DtResultLoopType ControlPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            if (io_resultData == null)
            {
                // A null argument is replaced by whatever ValidateArgument returns; the catch and
                // finally blocks below write into io_resultData without any further null check.
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }

            if (i_viewItemInfo == null)
            {
                i_viewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_viewItemInfo, "i_viewItemInfo");
            }

            // Proceed is only the default; the finally block changes it to Break whenever the
            // result is not Success, even when ExecuteControlPdf returned normally.
            DtResultLoopType ret = DtResultLoopType.Proceed;

            try
            {
                ret = this.ExecuteControlPdf(i_viewItemInfo, io_resultData);
            }
            catch (CDtNeedPasswordException ex)
            {
                // Both password exceptions map to message ID MG_FLV_0207, each with the
                // exception's own return code.
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0207", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtWrongPasswordException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0207", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;

                // The inner wrapper exception decides the message. Only the
                // unsupported-security-handler code uses MG_FLV_0207 with the inner exception's
                // return code. Any other inner code, or no inner exception at all, falls back to
                // MG_PRV_0013 with the outer exception's return code.
                Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException innerException = ex.InnerException as Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException;
                if (innerException != null)
                {
                    if (IwErrorCode.DalviniaErrorUnsupportedSecurityHandler.Equals(innerException.ErrorCode))
                    {
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0207", CDtBrowserErrorCodeManager.Instance.GetProperty(innerException._ReturnCode));
                    }
                    else
                    {
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_PRV_0013", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    }
                }
                else
                {
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_PRV_0013", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
            }
            catch (System.IO.PathTooLongException ex)
            {
                // Path-length and access failures use fixed codes from the error code manager
                // instead of an exception return code.
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0093", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("061"));
            }
            catch (Exception ex)
            {
                // Every other exception ends here, so ControlPdf reports rotation errors to its
                // caller only through io_resultData and a Break result, never by throwing.
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_PRV_0013", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
            }
            finally
            {
                try
                {
                    // Cleanup runs whether the rotation succeeded or threw: an open document is
                    // closed, and the wrapper is disposed whenever one is present.
                    if (this.SourceDocumentModelWrapper != null)
                    {
                        string methodName = this.GetType().Name + "." + CIwLogger.GetMethodName("ControlPdf");

                        // オープン中であれば閉じる
                        if (this.SourceDocumentModelWrapper.IsOpen)
                        {
                            CDtDefines.Logger.LogComment(0x0F, "IDtDesktopDocumentModelWrapper:Close at {0}", methodName);
                            this.SourceDocumentModelWrapper.Close();
                        }

                        // リソースを開放する
                        CDtDefines.Logger.LogComment(0x0F, "IDtDesktopDocumentModelWrapper:Dispose at {0}", methodName);
                        this.SourceDocumentModelWrapper.Dispose();
                    }
                }
                catch (Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException ex)
                {
                    // A close or dispose error is recorded only when the rotation itself
                    // succeeded, so an earlier failure message is never replaced; otherwise the
                    // exception is swallowed without logging.
                    if (DtResultType.Success.Equals(io_resultData.Result))
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        io_resultData.Result = DtResultType.Failure;
                        io_resultData.ErrorType = DtResultErrorType.Error;
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_PRV_0013", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    }
                }
                catch (System.Net.WebException ex)
                {
                    if (DtResultType.Success.Equals(io_resultData.Result))
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        // A web error raised during cleanup is turned into result data by the
                        // shared utility rather than by setting fields here.
                        CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, io_resultData);
                    }
                }
                catch (Exception ex)
                {
                    // PDFを閉じる際はPDF操作自体はもう関係なくなるので、
                    // リターンステータスと表示メッセージは上書きしないようにする。
                    if (DtResultType.Success.Equals(io_resultData.Result))
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        io_resultData.Result = DtResultType.Failure;
                        io_resultData.ErrorType = DtResultErrorType.Error;
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_PRV_0013", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
                    }
                }
                finally
                {
                    // The reference is cleared even when Close or Dispose threw, so no later step
                    // picks up a disposed wrapper.
                    this.SourceDocumentModelWrapper = null;
                }

                // Checked after cleanup, so a failure raised while closing also leads to Break and
                // to the checkout cancel.
                if (!DtResultType.Success.Equals(io_resultData.Result))
                {
                    ret = DtResultLoopType.Break;

                    // チェックアウトしている場合は取り消し
                    if (this.CheckOutFlg)
                    {
                        CDtResultData checkoutCancelResult = this.DoCheckoutCancel();
                        // A failed checkout cancel is only logged; io_resultData keeps the
                        // rotation's error unchanged.
                        if (DtResultType.Failure.Equals(checkoutCancelResult.Result))
                        {
                            CDtDefines.Logger.LogError("FileCheckOutCancel Error");
                        }
                    }
                }

                // The executing flag for this item is cleared on every path, success or failure,
                // after cleanup and checkout handling.
                this.LogicViewModel.Agent.PreviewHelper.SetPdfCommandExecuting(i_viewItemInfo, false);
            }

            return ret;
        }

        /// <summary>
        /// 実際のPDFの回転を実施する。
        /// </summary>
        /// <param name="io_resultData">具体的な処理以外の処理結果格納</param>
        /// <returns>制御処理結果。後続処理を行う場合はContinueを返す。</returns>
        protected override DtResultLoopType ExecuteControlPdfPage(CDtResultData io_resultData)
        {
            // The page count is read first because setTargetPageIndexes(false) uses
            // TargetTotalPage in all-pages mode; for example, with 4 pages the targets become 0,
            // 1, 2, 3.
            this.TargetTotalPage = this.SourceDocumentModelWrapper.GetTotalPage();
            this.setTargetPageIndexes(false);
            // The whole target list goes to a single RotatePages call with the angle given at
            // construction.
            this.SourceDocumentModelWrapper.RotatePages(this.m_targetPageIndexes, this.m_angle);
            // The display list is the preview selection stored by CheckPreviewViewer, which is an
            // empty list when the preview was hidden; it is not the rotated target list.
            this.PdfEditingInfo.SetDisplayPageList(this.m_selectedPageIndexes);

            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// 編集PDFの編集をする。
        /// </summary>
        /// <returns>結果</returns>
        protected override CDtResultData EditPdf()
        {
            CDtResultData resultData = new CDtResultData();

            // On this path the selection comes directly from the editor's preview item, and
            // setTargetPageIndexes(true) below takes the page count from TotalPageInEditor instead
            // of from the document.
            this.m_selectedPageIndexes = this.LogicViewModel.Agent.Browser.Status.PreviewItem.SelectPagesInEditor;
            this.setTargetPageIndexes(true);

            CDtIpcResultData ipcResultData = this.LogicViewModel.EditorProcessManager.RotatePdfPage(this.m_targetPageIndexes, this.m_angle);
            // The as cast leaves PdfEditingInfo null when DetailData is missing or of another
            // type.
            this.PdfEditingInfo = ipcResultData.DetailData as CDtPdfEditingInfomation;
            ipcResultData.GetResultData(resultData);

            // A success may still carry a message ID from the editor. It is shown as a message box
            // through Agent.Invoke at Normal dispatcher priority, and the result stays Success.
            if (resultData.Result == DtResultType.Success)
            {
                // ワーニングがあったらメッセージを通知する。
                if (!string.IsNullOrEmpty(ipcResultData.ErrorMessageID))
                {
                    this.LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), this.OwnerWindowInfo.OwnerWindow, new object[] { CDtMessageDataCommon.CreateBrowserMessageData(null, ipcResultData.ErrorMessageID, ipcResultData.ErrorCode) });
                }
            }
            else if (resultData.Result == DtResultType.Failure)
            {
                // A failure with no editor message ID gets MG_PRV_0001 with code 031; results
                // other than Success and Failure are returned exactly as GetResultData set them.
                if (string.IsNullOrEmpty(ipcResultData.ErrorMessageID))
                {
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ipcResultData.InnerException, "MG_PRV_0001", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
                }
                else
                {
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ipcResultData.InnerException, ipcResultData.ErrorMessageID, ipcResultData.ErrorCode);
                }
            }

            return resultData;
        }

        #region PRIVATE
        /// <summary>
        /// プレビュービューアーの状態をチェックする。
        /// </summary>
        /// <returns>結果</returns>
        protected CDtResultData CheckPreviewViewer()
        {
            // 処理の結果格納
            CDtResultData resultData = new CDtResultData();

            // プレビュービューアーを開いていて、中身を表示している場合
            if (Visibility.Visible.Equals(this.LogicViewModel.Agent.Browser.PreviewPaneVisibility) && this.LogicViewModel.Agent.Browser.Status.PreviewItem != null)
            {
                // ページリストを格納する。
                this.m_selectedPageIndexes = this.LogicViewModel.Agent.Browser.Status.PreviewItem.SelectPagesInEditor;

                // 回転表示で開いている場合
                if (!DtRotateAngleType.Rotate0.Equals(this.LogicViewModel.Agent.Browser.Status.PreviewItem.RotateAngleTypeInEditor))
                {
                    // 警告
                    this.RequestShowMessage(CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0327", CDtBrowserErrorCodeManager.Instance.GetProperty("041")));

                    // プレビューを標準表示に変更する。
                    CDtIpcResultData ipcResultData = this.LogicViewModel.EditorProcessManager.ChangePreviewViewer(this.m_selectedPageIndexes, 0, true, DtPreviewWindow.EditPreview);

                    // Copies in the editor's reset result. Success is then changed to Continue so
                    // PrepareControlPdf goes on, and Failure gets a message. Any other result is
                    // returned unchanged, and PrepareControlPdf then returns it without running
                    // the base step.
                    ipcResultData.GetResultData(resultData);

                    // プレビューを標準表示の変更が成功
                    if (DtResultType.Success.Equals(resultData.Result))
                    {
                        // PrepareControlPdf goes on to base.PrepareControlPdf after the preview was
                        // reset.
                        resultData.Result = DtResultType.Continue; // 後続処理へ継続
                    }
                    else if (DtResultType.Failure.Equals(resultData.Result))
                    {
                        // Falls back to MG_FLV_0019 with code 051 when the editor supplied no
                        // message ID.
                        if (string.IsNullOrEmpty(ipcResultData.ErrorMessageID))
                        {
                            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ipcResultData.InnerException, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
                        }
                        else
                        {
                            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ipcResultData.InnerException, ipcResultData.ErrorMessageID, ipcResultData.ErrorCode);
                        }
                    }

                    // Reached only for a rotated preview; the warning above has already been
                    // requested, whatever the outcome of the reset. An unrotated visible preview
                    // keeps its selection and falls through to the default result.
                    return resultData;
                }
            }
            else
            {
                // プレビューを表示していないため、空の配列を設定する。
                this.m_selectedPageIndexes = new List<int>();
            }

            // Returned as constructed when no reset was needed. PrepareControlPdf goes on only if
            // that value reads as Success or Continue.
            return resultData;
        }

        /// <summary>
        /// 対象のインデックスを求める
        /// </summary>
        /// <param name="isEdit">編集ブラウザかどうか</param>
        private void setTargetPageIndexes(bool isEdit)
        {
            // All-pages mode ignores the selection and lists every index from 0 to totalPage - 1;
            // a count of 0 or less gives an empty list, so the rotate call receives no pages.
            if (this.m_isAllPages)
            {
                // isEdit chooses where the page count comes from: the editor's TotalPageInEditor
                // in the edit preview, or TargetTotalPage, which ExecuteControlPdfPage sets from
                // the document just before calling this.
                int totalPage = isEdit ? this.LogicViewModel.Agent.Browser.Status.PreviewItem.TotalPageInEditor : this.TargetTotalPage;
                // A new list is built on each call instead of appending to the old one, so a
                // repeated call does not duplicate indexes.
                this.m_targetPageIndexes = new List<int>();
                for (int i = 0; i < totalPage; i++)
                {
                    this.m_targetPageIndexes.Add(i);
                }
            }
            else
            {
                // Selection mode converts the stored selection with ConvertPageIndexList; on the
                // browser path that selection is an empty list when the preview was hidden.
                this.m_targetPageIndexes = CDtBrowserConvertUtility.ConvertPageIndexList(this.m_selectedPageIndexes);
            }
        }

        #endregion
    }
}
