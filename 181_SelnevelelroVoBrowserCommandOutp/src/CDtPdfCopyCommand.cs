/*
 * Copies PDF pages as a subclass of `CDtPdfExtractCommand` by overriding its preparation, per-item
 * and upload steps. `Execute` builds a copy dialog, attaches the base-class handlers to `Worker`
 * and starts it. `PrepareControlPdf` clears the queue for the first target item, keeps that item
 * as the insert target and creates the cache folder. `ControlPdf` asks the editor process to copy
 * the pages into that folder and appends one entry to each of three parallel lists: file path,
 * force flag and page count. Any failure becomes error data plus a `Break`. `UploadPdf` calls
 * `Upload` with `false`.
 */
namespace Selnevel.elroVo.Browser.Command.Output
{
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Selnevel.elroVo.Browser.Dialog;
    using Selnevel.elroVo.Common.Utility;
    using Selnevel.elroVo.DMS;
    using System.Windows;
    using System.ComponentModel;
    using System.Windows.Controls;
    using System;
    using System.Reflection;
    using System.IO;
    using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
    using System.Net;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
    using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
    using Selnevel.elroVo.Common.SystemSettings;
    using System.Windows.Threading;

    /// <summary>
    /// ページの抽出
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtPdfCopyCommand : CDtPdfExtractCommand
    {
        #region Public Constructors
        /// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_logicViewModel">論理ViewModel</param>
		/// <param name="i_commandParameter">コマンドパラメータ</param>
		/// <param name="i_dropTreeItem">ドロップツリー項目</param>
        /// <param name="i_parentNavigationTreeItem">親のナビゲーションツリー項目</param>
        public CDtPdfCopyCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationTreeItem, CDtTreeItemViewModel i_dropTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_dropTreeItem)
        {
            //処理なし
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">論理ViewModel</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_dropTreeItem">ドロップツリー項目</param>
        /// <param name="i_parentNavigationTreeItem">親のナビゲーションツリー項目</param>
        /// <param name="i_fileItemWrapper">ファイルアイテムWrapper</param>
        public CDtPdfCopyCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationTreeItem, CDtTreeItemViewModel i_dropTreeItem,
            CDtFileItemWrapper i_fileItemWrapper)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_dropTreeItem, i_fileItemWrapper)
        {
            //処理なし
        }
        #endregion

        #region Public Methods
        /// <summary>
		/// コマンドの実行
		/// </summary>
		public override void Execute()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

				// Unlike the convert and selected-form commands, this argument array has no
				// `CancellationTokenSource`.
				CDtDialogData data = new CDtDialogData(this.OwnerWindowInfo.OwnerWindow,
					CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0019"),
					null,
					new object[]
					{
						null,
						null,
						new RoutedEventHandler(this.CopyDialogCancelButtonClickEventHandler),
						this.Worker,
						CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0022")
					});

				this.ProgressDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), data);

				////BackgroundWorkerのイベントに、メソッドをハンドルする。
				this.Worker.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChangedEventHandler);

                this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CompletedEventHandler);

                this.Worker.DoWork += new DoWorkEventHandler(this.DoControlPdfWorkEventHandler);

                // No `ShowDialog` call follows, so `Execute` returns as soon as the worker has
                // started.
                this.Worker.RunWorkerAsync();
            }
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
        #endregion

        #region Protected Methods

        /// <summary>
        /// PDFの修正[前準備]
        /// </summary>
        /// <remarks>展開済みフォルダ情報の初期化、キューの削除などを行います</remarks>
        /// <returns>処理結果</returns>
        protected override CDtResultData PrepareControlPdf()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Only the first target item is used here and below, so the target list must hold
                // at least one item.
                CDtPdfDivideCommand.ClearQueueAndGetItem(
                    this.LogicViewModel,
                    this.NavigationTreeItem,
                    this.Cabinet,
                    this.TargetViewItemInfoList[0],
                    this.LogicViewModel.CabinetPlugInDataManager);

                // 挿入先情報退避
                this.TargetInsertItem = this.TargetViewItemInfoList[0];

                // キャッシュフォルダ作成
                return this.CreateTempFolder();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ページのコピー[個別処理]
        /// </summary>
        /// <param name="i_viewItemInfo">アイテム情報</param>
        /// <param name="io_resultData">処理結果データ</param>
        /// <returns>0:ループPROCEED 1:ループBREAK 2:ループCONTINUE</returns>
        protected override DtResultLoopType ControlPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            // `ValidateArgument` runs only for a null argument, and its return value replaces that
            // argument.
            if (null == io_resultData)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }

            if (null == i_viewItemInfo)
            {
                i_viewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_viewItemInfo, "i_viewItemInfo");
            }

            // ループフラグ
            DtResultLoopType eReturnValue = DtResultLoopType.Proceed;
            // The flag is reset for each item before any work is done.
            IsFilesFlg = false;
            try
            {
                // If the item does not implement `IDtLocationData`, the `as` cast yields null. The
                // dereference then throws and the general catch reports it with code 001.
                string id = (i_viewItemInfo as IDtLocationData).IdLocation;
                string filePath = this.GetFileCache(i_viewItemInfo);

                // Outside the main browser nothing is copied, so the loop result depends only on
                // the `Result` already in `io_resultData`.
                if (DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type))
                {
                    // エディタ：ページコピー
                    CDtIpcResultData resultData = LogicViewModel.EditorProcessManager.CopyPdfPage(id, filePath, CacheFolderPath);
                    // Copies the IPC outcome into `io_resultData`, and the branches below test it.
                    resultData.GetResultData(io_resultData);
                    if (DtResultType.Success.Equals(io_resultData.Result))
                    {
                        // A success can still carry a message ID. The message box is shown on the
                        // UI thread, owned by the progress dialog, and processing goes on.
                        if (!string.IsNullOrEmpty(resultData.ErrorMessageID))
                        {
                            LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), ProgressDialog
                                , new object[] { CDtMessageDataCommon.CreateBrowserMessageData(null, resultData.ErrorMessageID, new object[] { resultData.ErrorCode }) });
                        }
                        PdfEditingInfo = resultData.DetailData as CDtPdfEditingInfomation;

                        // Each success adds one entry to each of the three lists, which keeps
                        // their indexes aligned. The force flag is `false` here, while page
                        // deletion adds `true`.
                        this.TargetFilePathList.Add(PdfEditingInfo.DivideFilePath);
                        this.TargetFileForceList.Add(false);
                        this.TargetFileTotalPageList.Add(PdfEditingInfo.EditingPage);
                    }
                    else if (DtResultType.Failure.Equals(io_resultData.Result))
                    {
                        // A `WebException` is rethrown so the `WebException` catch below builds
                        // its message.
                        if (resultData.InnerException is System.Net.WebException)
                        {
                            throw resultData.InnerException;
                        }
                        else
                        {
                            // `Result` is still `Failure` from `GetResultData`, so the finally
                            // block turns this into `Break`.
                            io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(resultData.InnerException, resultData.ErrorMessageID, new object[] { resultData.ErrorCode });
                        }
                    }
                }
            }
            catch (CIwAPIException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                // API errors report the exception's own return code through the error-code manager
                // rather than a fixed code.
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0195", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode) });
            }
            
            catch (PathTooLongException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0093", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("031") });
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("041") });
            }catch (System.Net.WebException exception)
            {
                // This branch leaves logging and the result fields to
                // `SetErrorMessageCaseWebExcetion`.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(exception, io_resultData);
            } 
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0195", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
            }
            finally
            {
                // Any result other than `Success` stops the loop, so this method returns only
                // `Proceed` or `Break`, never `Continue`.
                if(!DtResultType.Success.Equals(io_resultData.Result))
                {
                   eReturnValue = DtResultLoopType.Break;
                }
            }

            return eReturnValue;
        }

        /// <summary>
        /// DMS/LocalPCへアップロード[個別処理]
        /// </summary>
        /// <param name="i_viewItemInfo">アイテム情報</param>
        /// <param name="io_resultData">処理結果データ</param>
        /// <returns>0:ループPROCEED 1:ループBREAK 2:ループCONTINUE</returns>
        protected override DtResultLoopType UploadPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            // Page copy uploads with `false`, where page deletion passes `true`.
            return this.Upload(i_viewItemInfo, io_resultData, false);
        }

        #endregion
    }
}
