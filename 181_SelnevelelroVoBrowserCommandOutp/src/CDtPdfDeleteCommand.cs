/*
 * Deletes PDF pages, taking one of two paths chosen in `Execute` from the browser's preview-edit
 * state. Without preview editing, a copy dialog is built, the custom sort is synced and `Worker`
 * runs the control-PDF handlers. These call the `ControlPdf` and `UploadPdf` overrides, which
 * delete pages in a cached file and upload it with `true`. With preview editing, no dialog is
 * built and `Worker` runs the edit-PDF handlers, which use `EditPdf` to delete pages of the first
 * target item directly in the editor. On a failed per-item step, objects this command checked out
 * are handed back.
 */
namespace Selnevel.elroVo.Browser.Command.Output
{
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.Dialog;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Selnevel.elroVo.Common.Utility;
    using Selnevel.elroVo.DMS;
    using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    /// <summary>
    /// ページの削除
    /// </summary>
	/// <remarks>PDF修正用テンプレート(CDtPdfExtractCommand)を利用する</remarks>
    [System.CLSCompliant(false)]
    public class CDtPdfDeleteCommand : CDtPdfExtractCommand
    {
        #region Public Constructors

        /// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_logicViewModel">論理ViewModel</param>
		/// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationTreeItem">親のナビゲーションツリー項目</param>
        public CDtPdfDeleteCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationTreeItem)
			: base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_parentNavigationTreeItem)
        {
            //処理なし
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">論理ViewModel</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationTreeItem">親のナビゲーションツリー項目</param>
        /// <param name="i_fileItemWrapper">ファイルアイテムWrapper</param>
        public CDtPdfDeleteCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationTreeItem, CDtFileItemWrapper i_fileItemWrapper)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_parentNavigationTreeItem,i_fileItemWrapper)
        {
            //処理なし
        }
        #endregion

        #region Protected Properties

        /// <summary>
        /// プレビューの更新
        /// </summary>
        protected override bool IsUpdatePreview
        {
            // Always `true` for page deletion.
            get
            {
                // ページ削除は確保していたドキュメントのみで実施
                return true;
            }
        }

        /// <summary>
        /// 「元のファイルをアップロード」選択の可否 (falseだとDeleteFileしない）のが基本動作 但しページ削除は削除となる
        /// </summary>
        protected override bool UseUploadOriginalError
        {
            // Always `true` for this command.
            get
            {
                return true;
            }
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
				// `GetType()` logs the runtime type name, so a subclass would be logged under its
				// own name.
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // プレビュー編集状態を退避
                this.IsEditPreview = LogicViewModel.Agent.Browser.Status.IsEditPreview;

                // プレビュー編集状態による処理分岐
                if (IsEditPreview == false)
                {
                    // BlowserまたはPopup編集中の場合
                    CDtDialogData data = new CDtDialogData(this.OwnerWindowInfo.OwnerWindow,
                        CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0026"),
                        null,
                        new object[]
					    {
					null,
					null,
					new RoutedEventHandler(this.CopyDialogCancelButtonClickEventHandler),
						this.Worker,
					CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0027")
					    });

                    this.ProgressDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), data);
                    // The custom sort is synced before the worker starts, and only on the path
                    // without preview editing.
                    CDtItemSortCommon.SyncCustomSort(LogicViewModel.Agent, NavigationTreeItem);

                    //BackgroundWorkerのイベントに、メソッドをハンドルする。
                    this.Worker.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChangedEventHandler);
                    this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CompletedEventHandler);
                    this.Worker.DoWork += new DoWorkEventHandler(this.DoControlPdfWorkEventHandler);
                }
                else
                {
                    // ドキュメントに変更がある場合
                    this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.EditPdfCompletedEventHandler);
                    // This path creates no `ProgressDialog` and attaches no `ProgressChanged`
                    // handler.
                    this.Worker.DoWork += new DoWorkEventHandler(this.DoEditPdfWorkEventHandler);
                }
                // Both paths start the same worker. Only the handlers attached above differ.
                this.Worker.RunWorkerAsync();
            }
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
        #endregion

        #region Protected Methods

        /// <summary>
        /// PDFの削除[個別処理]
        /// </summary>
        /// <param name="i_viewItemInfo">アイテム情報</param>
        /// <param name="io_resultData">処理結果データ</param>
        /// <returns>0:ループPROCEED 1:ループBREAK 2:ループCONTINUE</returns>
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

            // ループフラグ
            DtResultLoopType eReturnValue = DtResultLoopType.Proceed;
            IsFilesFlg = false;
            try
            {
                // A target that does not implement `IDtLocationData` throws here and is reported
                // by the general catch with code 001.
                string id = (i_viewItemInfo as IDtLocationData).IdLocation;
                // The cache path is kept in `CacheFilePath`, and that same path is later added to
                // `TargetFilePathList`.
                this.CacheFilePath = this.GetFileCache(i_viewItemInfo, true);
                if (DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type))
                {
                    // エディタ：ページ削除
                    CDtIpcResultData resultData = LogicViewModel.EditorProcessManager.DeletePdfPage(id, this.CacheFilePath);
                    resultData.GetResultData(io_resultData);
                    if (DtResultType.Success.Equals(io_resultData.Result))
                    {
                        if (!string.IsNullOrEmpty(resultData.ErrorMessageID))
                        {
                            // Here the message box is owned by the owner window, not by the
                            // progress dialog as in page copy.
                            LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), this.OwnerWindowInfo.OwnerWindow
                                , new object[] { CDtMessageDataCommon.CreateBrowserMessageData(null, resultData.ErrorMessageID, new object[] { resultData.ErrorCode }) });
                        }
                        PdfEditingInfo = resultData.DetailData as CDtPdfEditingInfomation;
                    
                        // The three parallel lists each get one entry. The force flag is `true`.
                        this.TargetFilePathList.Add(this.CacheFilePath);
                        this.TargetFileForceList.Add(true);
                        // The remaining page count is the source total minus the edited pages. For
                        // example, deleting 3 pages from a 10-page file records 7.
                        this.TargetFileTotalPageList.Add(PdfEditingInfo.SourceTotalPage - PdfEditingInfo.EditingPage);
                    }
                    else
                    {
                        // Every non-success result gets message data here, and `WebException` gets
                        // no special handling.
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(resultData.InnerException, resultData.ErrorMessageID, new object[] { resultData.ErrorCode });
                    }
                }
            }
            catch (PathTooLongException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0093", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("031") });
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                // Unlike page copy, unexpected errors here use message MG_FLV_0244.
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0244", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
            }
            finally
            {
                if (!DtResultType.Success.Equals(io_resultData.Result))
                {
                    eReturnValue = DtResultLoopType.Break;
                    // Checkouts are cancelled only after a failed step, and only when
                    // `CheckOutFlg` is set.
                    if (this.CheckOutFlg)
                    {
                        // 自身が引き落とししたキャビネットOBJECTを全て戻す
                        CDtResultData doResult = this.DoCheckoutCancel();
                        if (DtResultType.Failure.Equals(doResult.Result))
                        {
                            // If the cancel also fails, its result replaces the original error in
                            // `io_resultData`. If the cancel succeeds, the original error is kept.
                            io_resultData.SetResultData(doResult);
                        }
                    }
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
            // Page deletion uploads with `true`, where page copy passes `false`.
            return this.Upload(i_viewItemInfo, io_resultData, true);
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// ページの削除
        /// </summary>
        /// <returns>処理結果</returns>
        protected override CDtResultData EditPdf()
        {
            // 処理結果の準備
            CDtResultData editResultData = new CDtResultData();

            // A null or empty target list fails at once with code 041, and the editor is never
            // called.
            if (null == this.TargetViewItemInfoList || this.TargetViewItemInfoList.Count < 1)
            {
                editResultData.Result = DtResultType.Failure;
                editResultData.ErrorType = DtResultErrorType.Error;
                editResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_PRV_0001", new object[]
                {
                    CDtBrowserErrorCodeManager.Instance.GetProperty("041")
                });

                return editResultData;
            }

            // 編集処理
            CDtIpcResultData ipcResultData = LogicViewModel.EditorProcessManager.DeletePdfPage((this.TargetViewItemInfoList[0] as IDtLocationData).IdLocation, null);
            // `PdfEditingInfo` is set before the result is checked, so after a failure it may hold
            // whatever the IPC detail data was, including null.
            PdfEditingInfo = ipcResultData.DetailData as CDtPdfEditingInfomation;

            // 処理結果の取得
            ipcResultData.GetResultData(editResultData);
            if (DtResultType.Success.Equals(editResultData.Result))
            {
                // As in `ControlPdf`, a success that carries a message ID shows a message box and
                // the result stays `Success`.
                if (!string.IsNullOrEmpty(ipcResultData.ErrorMessageID))
                {
                    LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), this.OwnerWindowInfo.OwnerWindow
                        , new object[] { CDtMessageDataCommon.CreateBrowserMessageData(null, ipcResultData.ErrorMessageID, new object[] { ipcResultData.ErrorCode }) });
                }
            }
            else if (DtResultType.Failure.Equals(editResultData.Result))
            {
                // A failure without a message ID falls back to MG_PRV_0001 with code 051. This is
                // the only branch that sets `ErrorType` itself.
                if (string.IsNullOrEmpty(ipcResultData.ErrorMessageID))
                {
                    editResultData.ErrorType = DtResultErrorType.Error;
                    editResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ipcResultData.InnerException, "MG_PRV_0001", new object[]
                    {
                        CDtBrowserErrorCodeManager.Instance.GetProperty("051")
                    });
                }
                else
                {
                    editResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ipcResultData.InnerException, ipcResultData.ErrorMessageID, new object[] { ipcResultData.ErrorCode });
                }
            }

            // Results other than `Success` or `Failure` are returned as `GetResultData` copied
            // them.
            return editResultData;
        }
        #endregion
    }
}
