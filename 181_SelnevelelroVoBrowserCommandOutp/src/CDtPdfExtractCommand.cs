/*
 * Runs a PDF page extraction on a background worker. The editor process splits the selected file's
 * cache into the extracted pages and the remaining pages, and both results are uploaded. Execute
 * starts the worker with DoControlPdfWorkEventHandler and sends its completion to
 * CompletedEventHandler. ControlPdf fills three parallel lists (file path, overwrite flag, page
 * count) with two entries, and Upload walks those lists by index: entries whose flag is false go
 * to the drop-target folder, and entries whose flag is true go back into the original's folder.
 * PrepareControlPdf records the original's address and modified time so that Upload can detect a
 * stale edit cache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// 指定ページ抽出コマンドクラスです。
    /// </summary>
    [CLSCompliant(false)]
    public class CDtPdfExtractCommand : CDtPdfDivideCommand
    {
        /// <summary>
        /// フォルダのドロップ先項目
        /// </summary>
        private CDtTreeItemViewModel m_dropTreeItem;

        /// <summary>
        /// プレビューの再表示フラグ
        /// </summary>
        private bool m_isrePreview = false;

        /// <summary>
        /// アップロード対象ファイルが上書きのフラグリスト
        /// </summary>
        private IList<bool> m_targetFileForceList = new List<bool>();

        /// <summary>
        /// 対象ファイルのアドレスを取得します。
        /// </summary>
        private string m_location = string.Empty;

        /// <summary>
        /// 対象ファイルの更新日時を取得します。
        /// </summary>
        private DateTime m_preExtractDateTime = DateTime.MinValue;

        /// <summary>
        /// PDFの結合用のキャッシュパスを格納
        /// </summary>
        private string m_cacheFilePath = string.Empty;

        /// <summary>
        /// Initializes a new instance of the CDtPdfExtractCommand class.
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層のビューモデルのインスタンス。</param>
        /// <param name="i_commandParameter">コマンドのパラメータのインスタンス。</param>
        /// <param name="i_parentNavigationTreeItem">親ナビゲーションツリー項目のビューモデルのインスタンス。</param>
        /// <param name="i_dropTreeItem">フォルダのドロップ先項目のビューモデルのインスタンス。</param>
        public CDtPdfExtractCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationTreeItem,
            CDtTreeItemViewModel i_dropTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem)
        {
            // The try/finally only pairs the start and end log entries. The drop target stored
            // here is the destination that Upload uses for every entry whose overwrite flag is
            // false.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                this.m_dropTreeItem = i_dropTreeItem;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Initializes a new instance of the CDtPdfExtractCommand class.
        /// </summary>
        /// <param name="i_logicViewModel">ロジック層のビューモデルのインスタンス。</param>
        /// <param name="i_commandParameter">コマンドのパラメータのインスタンス。</param>
        /// <param name="i_parentNavigationTreeItem">親ナビゲーションツリー項目のビューモデルのインスタンス。</param>
        /// <param name="i_dropTreeItem">フォルダのドロップ先項目のビューモデルのインスタンス。</param>
        /// <param name="i_fileItemWrapper">ファイル項目ラッパーのインスタンス。</param>
        public CDtPdfExtractCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationTreeItem,
            CDtTreeItemViewModel i_dropTreeItem,
            CDtFileItemWrapper i_fileItemWrapper)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_fileItemWrapper)
        {
            // Same as the other constructor, except that the base also receives the file item
            // wrapper. The drop target is again kept for Upload's non-overwrite entries.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                this.m_dropTreeItem = i_dropTreeItem;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アップロード対象ファイルが上書きのフラグリスト
        /// </summary>
        protected IList<bool> TargetFileForceList
        {
            get
            {
                // This list runs parallel to TargetFilePathList and TargetFileTotalPageList.
                // ControlPdf appends to all three together and Upload reads all three at the same
                // index, so an element added to one must be added to the other two.
                return this.m_targetFileForceList;
            }
        }

        /// <summary>
        /// フォルダのドロップ先項目
        /// </summary>
        public CDtTreeItemViewModel DropDirectoryItem
        {
            get
            {
                // Upload reads the drop target's root node for the connection check, its logical
                // root node for the library comparison and the destination cabinet, and its own
                // address as the folder of every non-overwrite entry.
                return this.m_dropTreeItem;
            }

            set
            {
                // Assigning a new item after construction changes where Upload sends the extracted
                // pages.
                this.m_dropTreeItem = value;
            }
        }

        /// <summary>
        /// 書類管理特有のエラー処理を行うかどうか
        /// </summary>
        protected override bool IsCheckoutError
        {
            get
            {
                // This command always returns true here, whatever the cabinet or item.
                return true;
            }
        }

        /// <summary>
        /// PDFの結合用のキャッシュパスを格納
        /// </summary>
        protected string CacheFilePath
        { 
            get
            {
                // Holds the cache path that ControlPdf sets. The same path is queued as the
                // overwrite entry, so this is the file that Upload sends back to the original's
                // folder.
                return this.m_cacheFilePath;
            }

            set
            {
                this.m_cacheFilePath = value;
            }
        }

        /// <summary>
        /// 予約した種類
        /// </summary>
        protected override DtReservedType ReservedFileType
        {
            get
            {
                return DtReservedType.Extract;
            }
        }

        /// <summary>
        /// プレビューを更新する
        /// </summary>
        protected virtual bool IsUpdatePreview
        {
            get
            {
                // This class returns false, so SelectFileListViewPaneItems trims SelectItemList
                // and calls the base. A derived type that returns true gets the preview and
                // property-pane refresh instead.
                return false;
            } 
        }
        
        /// <summary>
        /// アップロードに失敗した場合にエラーにするかどうか
        /// </summary>
        protected virtual bool UseUploadOriginalError
        {
            get
            {
                // This class returns false, so when the overwrite upload fails, Upload replaces
                // that error's message with MG_FLV_0205. A derived type that returns true keeps
                // the message that UploadItem produced.
                return false;
            }
        }

        /// <summary>
        /// 実行する
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The third element hooks the dialog's cancel button to
                // CopyDialogCancelButtonClickEventHandler and the fourth passes the worker. The
                // first two elements are left null.
                object[] statusData = { null, null, new RoutedEventHandler(this.CopyDialogCancelButtonClickEventHandler), this.Worker, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0021") };
                CDtDialogData dialogParameter = new CDtDialogData(this.OwnerWindowInfo.OwnerWindow, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0018"), null, statusData);
                // The dialog is only created here. Upload shows it through ShowCopyDialog, and
                // CompletedEventHandler closes it.
                ProgressDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), dialogParameter);
                // All three handlers are attached before RunWorkerAsync starts the work, so the
                // completion handler is in place before the worker can finish.
                this.Worker.ProgressChanged += new ProgressChangedEventHandler(ProgressChangedEventHandler);
                this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CompletedEventHandler);
                this.Worker.DoWork += new DoWorkEventHandler(this.DoControlPdfWorkEventHandler);
                // RunWorkerAsync returns at once, so the end log in the finally block is written
                // while the background work is still running.
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ドキュメントページ用のデータの準備を行います。
        /// </summary>
        /// <returns>実行結果。</returns>
        protected override CDtResultData PrepareControlPdf()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                CDtResultData result = new CDtResultData();

                // Only the first selected item is examined. When it is not a file item wrapper,
                // the base preparation is skipped and the newly constructed result is returned as
                // it is.
                CDtFileItemWrapper fileItemWrapper = this.TargetViewItemInfoList[0] as CDtFileItemWrapper;
                if (fileItemWrapper != null)
                {
                    // A non-success result from the base preparation is returned before any state
                    // of this class is recorded.
                    result = base.PrepareControlPdf();
                    if (!DtResultType.Success.Equals(result.Result))
                    {
                        return result;
                    }

                    // The original's modified time and address are recorded only for cabinets that
                    // are neither direct-reference nor check-in managed. Upload checks the same
                    // two conditions before comparing, so the staleness check applies only to such
                    // cabinets.
                    if (!this.Cabinet.FileDirectReference && !this.Cabinet.CheckinManagement)
                    {
                        // If the cabinet returns no item, m_preExtractDateTime keeps
                        // DateTime.MinValue while m_location is still set to the wrapper's
                        // address.
                        var item = (this.Cabinet as CDtAbstractRootItemInfo).GetItem(null, null, fileItemWrapper.FileItem);
                        if (item != null)
                        {
                            this.m_preExtractDateTime = item.Modified;
                        }

                        this.m_location = fileItemWrapper.Address;
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 選択項目をコントロールPDF的に処理する
        /// </summary>
        /// <param name="i_viewItemInfo">viewItemInfo</param>
        /// <param name="io_resultData">処理結果</param>
        /// <returns>処理結果</returns>
        protected override DtResultLoopType ControlPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            // 先頭でNULLチェックを行う。
            if (io_resultData == null)
            {
                // ValidateArgument is reached only when the argument is null. The same pattern
                // guards i_viewItemInfo below.
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }

            if (i_viewItemInfo == null)
            {
                i_viewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_viewItemInfo, "i_viewItemInfo");
            }

            DtResultLoopType result = DtResultLoopType.Proceed;
            try
            {
                // The editor process receives the item's IdLocation, not its display address, as
                // the source of the extraction.
                string orgPath = i_viewItemInfo.IdLocation;

                // キャッシュを取得する
                string cacheFilePath = this.GetFileCache(i_viewItemInfo, true);

                // The cache path is stored on the instance because the same path is queued further
                // down as the overwrite entry.
                this.CacheFilePath = cacheFilePath;

                // Extraction runs only in the main browser. In any other browser type nothing is
                // queued and io_resultData keeps its incoming state, so the finally block decides
                // the loop result from that state.
                if (DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type))
                {
                    // The separate editor process performs the extraction over IPC, using the
                    // source path, the cache file and the cache folder.
                    CDtIpcResultData ipcResult = LogicViewModel.EditorProcessManager.ExtractPdfPage(orgPath, cacheFilePath, CacheFolderPath);

                    // GetResultData copies the IPC outcome into io_resultData, so the branches
                    // below and the finally block act on the editor process's status.
                    ipcResult.GetResultData(io_resultData);
                    if (io_resultData.Result == DtResultType.Success)
                    {
                        // メッセージが存在する場合はメッセージを表示する
                        if (!string.IsNullOrEmpty(ipcResult.ErrorMessageID))
                        {
                            // A successful extraction can still carry a message ID. That message
                            // is shown on the UI thread through the agent, with the progress
                            // dialog as owner, and the result stays Success.
                            LogicViewModel.Agent.Invoke(
                                DispatcherPriority.Normal,
                                new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox),
                                this.ProgressDialog,
                                CDtMessageDataCommon.CreateBrowserMessageData(null, ipcResult.ErrorMessageID, ipcResult.ErrorCode));
                        }

                        // 編集結果取得
                        this.PdfEditingInfo = ipcResult.DetailData as CDtPdfEditingInfomation;

                        // 編集用のキャッシュ格納
                        string divideFilePath = this.PdfEditingInfo.DivideFilePath;
                        // This is the entry for the extracted pages. It goes to the drop target
                        // (overwrite flag false), and its page count is EditingPage.
                        this.TargetFilePathList.Add(divideFilePath);
                        this.TargetFileForceList.Add(false);
                        this.TargetFileTotalPageList.Add(this.PdfEditingInfo.EditingPage);

                        // 編集用のキャッシュ格納 + 余りを格納
                        this.TargetFilePathList.Add(this.CacheFilePath);
                        // This is the entry for the remaining pages. The cache file goes back to
                        // the original's folder with the overwrite flag set. Its page count is the
                        // source total minus the extracted count: for example, with 10 source
                        // pages and 3 extracted, the first entry gets 3 and this one gets 7.
                        this.TargetFileForceList.Add(true);
                        this.TargetFileTotalPageList.Add(this.PdfEditingInfo.SourceTotalPage - this.PdfEditingInfo.EditingPage);
                    }
                    else if (io_resultData.Result == DtResultType.Error)
                    {
                        // A WebException is rethrown so that the WebException catch below builds
                        // the message through CDtExceptionUtility. Any other inner exception is
                        // turned into message data directly, using the IPC result's message ID and
                        // error code.
                        if (ipcResult.InnerException is WebException)
                        {
                            // ipcResult.InnerExceptionがWebExceptionならCDtExceptionUtility.SetErrorMessageCaseWebExceptionでエラーメッセージを反映する。
                            throw ipcResult.InnerException;
                        }
                        else
                        {
                            io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ipcResult.InnerException, ipcResult.ErrorMessageID, ipcResult.ErrorCode);
                        }
                    }
                }
            }
            catch (CIwAPIException lcIwApiException)
            {
                // API errors map to MG_FLV_0193, with the error code looked up from the
                // exception's return code.
                CDtDefines.Logger.LogErrorException(lcIwApiException);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    lcIwApiException,
                    "MG_FLV_0193",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(lcIwApiException._ReturnCode));
            }
            catch (PathTooLongException lcPathTooLongException)
            {
                // Path-length and access failures each get a fixed message ID and error-code key.
                // The general catch at the end falls back to MG_FLV_0193 with key 001.
                CDtDefines.Logger.LogErrorException(lcPathTooLongException);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    lcPathTooLongException,
                    "MG_FLV_0093",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
            }
            catch (UnauthorizedAccessException lcUnauthorizedAccessException)
            {
                CDtDefines.Logger.LogErrorException(lcUnauthorizedAccessException);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    lcUnauthorizedAccessException,
                    "MG_FLV_0010",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
            }
            catch (WebException webException)
            {
                // This catch neither logs nor sets the result fields itself.
                // SetErrorMessageCaseWebExcetion fills io_resultData.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(webException, io_resultData);
            }
            catch (Exception lcException)
            {
                CDtDefines.Logger.LogErrorException(lcException);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    lcException,
                    "MG_FLV_0193",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }
            finally
            {
                // The finally block runs after success too. result becomes Break only on failure,
                // and a success leaves it Proceed.
                if (!DtResultType.Success.Equals(io_resultData.Result))
                {
                    // Break is returned for any non-success, including a cancel.
                    result = DtResultLoopType.Break;

                    // When CheckOutFlg is set, DoCheckoutCancel runs. Only an Error from it is
                    // copied into io_resultData through SetResultData; otherwise the original
                    // failure stays.
                    if (this.CheckOutFlg)
                    {
                        // 適切な位置に移動処理
                        CDtResultData checkOutCancelResult = this.DoCheckoutCancel();
                        if (DtResultType.Error.Equals(checkOutCancelResult.Result))
                        {
                            io_resultData.SetResultData(checkOutCancelResult);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 選択項目をコントロールPDF的にアップロードする
        /// </summary>
        /// <param name="i_viewItemInfo">viewItemInfo</param>
        /// <param name="io_resultData">処理結果</param>
        /// <returns>処理結果</returns>
        protected override DtResultLoopType UploadPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            // Passing true turns on the cache date check in Upload; that flag is read nowhere
            // else.
            return this.Upload(i_viewItemInfo, io_resultData, true);
        }

        /// <summary>
        /// ファイルリストで選択する箇所を選択して更新する
        /// </summary>
        /// <param name="i_resultData">処理結果</param>
        protected override void SelectFileListViewPaneItems(CDtResultData i_resultData)
        {
            if (i_resultData == null)
            {
                i_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(i_resultData, "i_resultData");
            }

            // IsUpdatePreview is false in this class, so only the else branch runs unless a
            // derived type overrides the property.
            if (this.IsUpdatePreview)
            {
                /* プレビューの状態を更新する */
                DtPreviewItemStatus previewStatus = 0;
                // Outside the main browser, SetPreviewStatus is not called and previewStatus keeps
                // its initial value 0.
                var folderType = DtBrowserType.MainBrowser;
                if (folderType.Equals(LogicViewModel.Agent.Browser.Type))
                {
                    previewStatus = LogicViewModel.Agent.PreviewHelper.StatusManager.SetPreviewStatus(LogicViewModel.Agent.Browser, this.TargetViewItemInfoList[0], DtPreviewWindow.MainWindow);
                }

                // 選択済みフォルダの場合、プレビューViewModelのページ一覧の選択状態もリセットするためにプレビュー更新コマンドを実行する
                DtPreviewItemStatus selectFolderStatus = DtPreviewItemStatus.Selected;
                // The preview download command runs again only when the status is Selected or
                // OtherSelected. It opens at the first element of PdfEditingInfo.DisplayPageList,
                // so that list must hold at least one page on this path.
                if (selectFolderStatus.Equals(previewStatus) || DtPreviewItemStatus.OtherSelected.Equals(previewStatus))
                {
                    object[] preViewUpdateParameters = { this.CommandParameter, this.NavigationTreeItem, this.TargetViewItemInfoList[0], this.PdfEditingInfo.DisplayPageList[0], DtPreviewWindow.MainWindow, previewStatus };

                    // プレビュー更新コマンド実行
                    IDtActionCommandInvokable preViewUpdateCommand = LogicViewModel.GetActionCommand(DTActionCommandType.PreviewDownloadFileCommand, preViewUpdateParameters);
                    // GetActionCommand may return null, in which case the preview is not
                    // refreshed.
                    if (preViewUpdateCommand != null)
                    {
                        preViewUpdateCommand.Execute();
                    }
                }

                /* プロパティ情報を更新する */
                CDtPropertyPaneData propertyPaneData = null;
                // File item wrappers get cabinet property data and any other item gets
                // working-folder property data. The data is published by assigning it to the
                // browser status.
                if (this.TargetViewItemInfoList[0] is CDtFileItemWrapper)
                {
                    propertyPaneData = new CDtCabinetPropertyItemsManager().CreatePropertyPaneData(this.NavigationTreeItem, this.TargetViewItemInfoList[0]);
                }
                else
                {
                    propertyPaneData = new CDtWorkingFolderPropertyItemsManager().CreatePropertyPaneData(this.NavigationTreeItem, this.TargetViewItemInfoList[0]);
                }

                propertyPaneData.SetSelectedItemsList(this.TargetViewItemInfoList[0]);
                LogicViewModel.Agent.Browser.Status.PropertyPaneData = propertyPaneData;
            }
            else
            {
                // 取得したSelectItemListにアップロードに失敗した項目が含まれており、
                // ページアップロードでは編集用キャッシュの何れかがページアップロードできていれば、
                // 編集用キャッシュの位置へプレビューを更新する。
                if ((this.SelectItemList != null) && (this.SelectItemList.Count > 1))
                {
                    // At most one item is removed. removeItem ends up as the last item in
                    // SelectItemList whose Location differs, ignoring case, from at least one path
                    // in UploadFilePathList; the inner break only stops the scan of paths for that
                    // item. Lists with zero or one item are left untouched.
                    CDtItem removeItem = null;
                    foreach (CDtItem checkItem in this.SelectItemList)
                    {
                        foreach (string checkPath in this.UploadFilePathList)
                        {
                            if (!checkItem.Location.Equals(checkPath, StringComparison.OrdinalIgnoreCase))
                            {
                                removeItem = checkItem;
                                break;
                            }
                        }
                    }

                    if (removeItem != null)
                    {
                        this.SelectItemList.Remove(removeItem);
                    }
                }

                // The possibly trimmed list is then handled by the base implementation together
                // with the result.
                base.SelectFileListViewPaneItems(i_resultData);
            }
        }

        /// <summary>
        /// ドキュメントモニタの更新を行う
        /// </summary>
        protected override void UpdateDocumentMonitor()
        {
            // The base update runs first. Then, only when the first target is a file item, that
            // item's address alone is reported to the document monitor window with the Updated
            // type.
            base.UpdateDocumentMonitor();

            CDtFileItemWrapper fileItemWrapper = this.TargetViewItemInfoList[0] as CDtFileItemWrapper;
            if (fileItemWrapper != null)
            {
                IList<string> targetFilePathList = new List<string>();
                targetFilePathList.Add(fileItemWrapper.Address);
                CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(
                    this.LogicViewModel,
                    this.CommandParameter.BrowserType,
                    targetFilePathList,
                    DtNewArrivalUpdateDataTypes.Updated);
            }
        }

        /// <summary>
        /// 移動/コピー時の拡張属性に従ってアップロードする拡張属性の一覧を取得する。
        /// </summary>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <param name="i_viewItemInfo">viewItemInfo</param>
        /// <param name="io_resultData">処理結果</param>
        /// <returns>アップロードする拡張属性の一覧</returns>
        protected IList<CDtItemProperty> GetItemProperty(
            CDtCabinet i_cabinet,
            IDtViewItemInfo i_viewItemInfo,
            CDtResultData io_resultData)
        {
            // result stays null on both cancel paths, and also when the final branch finds a
            // cabinet without IsThereforeLibrary. Callers then receive null.
            IList<CDtItemProperty> result = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // null引数チェック
                if (i_cabinet == null)
                {
                    i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
                }

                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                // 編集元の拡張属性を取得
                IList<CDtItemProperty> matchpropertyList = CDtPdfDivideCommand.GetUpdateFileItemProperties(i_viewItemInfo);

                // キャビネット内の拡張属性と編集元の拡張属性を比較し、一致するものが無い場合は拡張属性が書き換わってしまう旨のメッセージを表示する
                Dictionary<CDtItemProperty, CDtItemProperty> matchedExtensionPropertyDictionary = new Dictionary<CDtItemProperty, CDtItemProperty>();
                // CheckSameExtensionProperties fills the dictionary of matched source-to-cabinet
                // pairs and the list of mismatched properties. Its return value decides which
                // branch builds the final list below.
                IList<CDtItemProperty> mismatchedExtensionPropertyList = new List<CDtItemProperty>();
                bool isPartMatch = CDtCopyMoveCheckCommon.CheckSameExtensionProperties(
                    DtPropertyOwner.FILE,
                    matchpropertyList,
                    i_cabinet.ExtensionProperties,
                    matchedExtensionPropertyDictionary,
                    mismatchedExtensionPropertyList,
                    CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType);
                // This warning appears only when isPartMatch is false and both settings,
                // IsExtensionPropertyCopyType and IsPropertyClearMessage, are off. The second
                // check below requires copy type on, so at most one of the two dialogs appears in
                // a call.
                if (!isPartMatch && !CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType && !CDtUserSettings.SystemSettingXmlDocument.IsPropertyClearMessage)
                {
                    string messageKey = string.Empty;
                    // The key depends on the exact runtime type of the navigation item's view
                    // item. CDtWorkingFolder itself gives MG_FLV_0182; any other type, including a
                    // subclass, gives MG_FLV_0122.
                    if (typeof(CDtWorkingFolder).Equals(this.NavigationTreeItem.ViewItem.GetType()))
                    {
                        messageKey = "MG_FLV_0182";
                    }
                    else
                    {
                        messageKey = "MG_FLV_0122";
                    }

                    CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, messageKey);
                    ShowMessageBoxDelegate messageDelegate = new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox);
                    // Agent.Invoke returns the box's result, so the worker waits for the user's
                    // answer. The box is shown over the progress dialog.
                    CDtMessageBoxResultData messageResult
                        = (CDtMessageBoxResultData)LogicViewModel.Agent.Invoke(messageDelegate, this.ProgressDialog, messageData);

                    // 結果反映(mainthread)
                    DtBrowserDialogResult browserDialogResult = DtBrowserDialogResult.None;
                    // Only Yes continues. No, or any other answer, leaves browserDialogResult not
                    // Yes, and the call ends as Cancel.
                    if (messageResult.MessageResult == DtMessageResult.Yes)
                    {
                        browserDialogResult = DtBrowserDialogResult.Yes;

                        // チェックボックスにチェックが入っている場合は、設定ファイルに保存する
                        if (messageResult.CheckBoxResult)
                        {
                            // A ticked check box saves IsPropertyClearMessage so the message is
                            // suppressed from then on. A CDtBrowserXmlSaveException from saving is
                            // swallowed; the setting is already changed in the in-memory document
                            // even if the file was not written.
                            CDtUserSettings.SystemSettingXmlDocument.IsPropertyClearMessage = true;
                            try
                            {
                                CDtUserSettings.SaveSystemSettingSettingFile();
                            }
                            catch (CDtBrowserXmlSaveException)
                            {
                            }
                        }
                    }
                    else if (messageResult.MessageResult == DtMessageResult.No)
                    {
                        browserDialogResult = DtBrowserDialogResult.No;
                    }

                    if (!DtBrowserDialogResult.Yes.Equals(browserDialogResult))
                    {
                        // キャンセル
                        io_resultData.Result = DtResultType.Cancel;
                        // The cancel is reported through io_resultData.Result, with a null list.
                        // Upload checks that result and stops its loop.
                        return result;
                    }
                }

                // This second check applies when copy type is on and the message is not
                // suppressed. It lists the properties whose values the destination cannot store,
                // and the user must confirm before continuing.
                if (CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType && !CDtUserSettings.SystemSettingXmlDocument.IsPropertyClearMessage)
                {
                    CDtRestrictData restrictData = null;
                    // Source restrictions come from this command's cabinet, or from working-folder
                    // metadata when there is no cabinet. Destination restrictions come from
                    // i_cabinet.
                    if (this.Cabinet != null)
                    {
                        restrictData = this.Cabinet.RestrictData;
                    }
                    else
                    {
                        restrictData = CDtWorkingFolderIOHelper.MetaDataRestrict;
                    }

                    // アップロード元で値が保存できない拡張属性一覧取得
                    IList<CDtItemProperty> notSaveMismatchedExtensionPropertyList = CDtCopyMoveCommon.GetValueLossExtensionProperties(matchedExtensionPropertyDictionary, new Dictionary<CDtItemProperty, CDtItemProperty>(), restrictData, i_cabinet.RestrictData);

                    // 値が保存できない拡張属性が存在する場合、メッセージ表示
                    if (notSaveMismatchedExtensionPropertyList != null && notSaveMismatchedExtensionPropertyList.Count > 0)
                    {
                        // Display names are wrapped in brackets and joined with no separator. For
                        // example, properties A and B give "[A][B]" as the message parameter.
                        StringBuilder mesaageParams = new StringBuilder();
                        foreach (CDtItemProperty extensionProperty in notSaveMismatchedExtensionPropertyList)
                        {
                            mesaageParams.Append("[");
                            mesaageParams.Append(extensionProperty.DisplayName);
                            mesaageParams.Append("]");
                        }

                        CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0191", mesaageParams.ToString());
                        ShowMessageBoxDelegate messageDelegate = new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox);
                        CDtMessageBoxResultData messageResult
                            = (CDtMessageBoxResultData)LogicViewModel.Agent.Invoke(messageDelegate, this.ProgressDialog, messageData);

                        // 結果反映(mainthread)
                        DtBrowserDialogResult browserDialogResult = DtBrowserDialogResult.None;
                        // This dialog uses the same rules as the first: Yes continues, and a
                        // ticked box saves the suppression setting.
                        if (messageResult.MessageResult == DtMessageResult.Yes)
                        {
                            browserDialogResult = DtBrowserDialogResult.Yes;

                            // チェックボックスにチェックが入っている場合は、設定ファイルに保存する
                            if (messageResult.CheckBoxResult)
                            {
                                CDtUserSettings.SystemSettingXmlDocument.IsPropertyClearMessage = true;
                                try
                                {
                                    CDtUserSettings.SaveSystemSettingSettingFile();
                                }
                                catch (CDtBrowserXmlSaveException)
                                {
                                }
                            }
                        }
                        else if (messageResult.MessageResult == DtMessageResult.No)
                        {
                            browserDialogResult = DtBrowserDialogResult.No;
                        }

                        if (!DtBrowserDialogResult.Yes.Equals(browserDialogResult))
                        {
                            // キャンセル
                            io_resultData.Result = DtResultType.Cancel;
                            // As with the first dialog, any answer other than Yes ends the call as
                            // Cancel with a null list.
                            return result;
                        }
                    }
                }

                // アップロードする拡張属性の一覧を取得
                if (isPartMatch || CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType)
                {
                    // 属性保持して移動/コピーが選択されているか、同一ライブラリであれば編集用キャッシュに対して両方の拡張属性を与える
                    result = CDtCopyMoveCommon.GetUpdateExtensionProperties(i_cabinet, matchpropertyList, matchedExtensionPropertyDictionary, mismatchedExtensionPropertyList, CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType);
                }
                else
                {
                    // ローカルライブラリのときは既定値の拡張属性を与える
                    if (i_cabinet != null && i_cabinet.IsThereforeLibrary)
                    {
                        // If isPartMatch is true or copy type is on, GetUpdateExtensionProperties
                        // merges the matched and mismatched sets built above. Otherwise, only a
                        // cabinet with IsThereforeLibrary gets default-value properties, and any
                        // other cabinet leaves result null.
                        result = CDtCopyMoveCommon.GetUpdateDefaultValueExtensionProperties(i_cabinet, null, null);
                    }
                }
            }
            finally
            {
                // The end log records io_resultData.Result, so a cancel from either dialog appears
                // in the log.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_resultData.Result);
            }

            return result;
        }

        /// <summary>
        /// 項目をキャビネットにアップロードする
        /// </summary>
        /// <param name="i_viewItemInfo">viewItemInfo</param>
        /// <param name="io_resultData">処理結果</param>
        /// <param name="i_ischeckCacheFileDate">キャッシュファイルの日付チェックフラグ</param>
        /// <returns>処理結果</returns>
        protected DtResultLoopType Upload(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData, bool i_ischeckCacheFileDate)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 必須引数チェック
                if (i_viewItemInfo == null)
                {
                    i_viewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_viewItemInfo, "i_viewItemInfo");
                }

                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                // The date check runs only when requested, and only for cabinets that are
                // direct-reference and accept location sharing.
                if (i_ischeckCacheFileDate)
                {
                    CDtFileItemWrapper fileItemWrapperCache = this.TargetViewItemInfoList[0] as CDtFileItemWrapper;

                    // 直接参照時はアップデートした日時を調査する
                    if (this.Cabinet.FileDirectReference && this.Cabinet.AcceptLocationSharing)
                    {
                        // The first selected item is looked up again in the cabinet. Its cache
                        // entry is keyed by the navigation folder's address and the item's leaf
                        // name.
                        CDtItem item = (this.Cabinet as CDtAbstractRootItemInfo).GetItem(null, null, fileItemWrapperCache.FileItem);
                        CDtFileCacheData cacheData = CDtFileCacheManager.GetFileCacheData(
                            this.NavigationTreeItem.ViewItem.Address,
                            item.FileLeafName,
                            this.Cabinet.IsThereforeLibrary);
                        // If the cached modified time and size no longer match the cabinet item,
                        // the upload stops with MG_FLV_0266. Setting m_isrePreview makes
                        // CompletedEventHandler refresh the file list after showing the error,
                        // instead of returning early.
                        if (!cacheData.EqualModifiedAndSize(item as CDtFileItem))
                        {
                            io_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0266", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
                            io_resultData.ErrorType = DtResultErrorType.Error;
                            io_resultData.Result = DtResultType.Error;
                            this.m_isrePreview = true;
                            return DtResultLoopType.Break;
                        }
                    }
                }

                // コピー中メッセージ表示用のダイアログを生成する
                LogicViewModel.Agent.BeginInvoke(new ShowBrowserDialogDelegate(this.ShowCopyDialog), DispatcherPriority.Send);

                // アップロード先フォルダ
                string targetFileFolder = string.Empty;

                // ループ
                DtResultLoopType resultLoopType = DtResultLoopType.Proceed;
                // The copy dialog is shown through BeginInvoke with Send priority, so uploading
                // does not wait for it. resultLoopType carries over between passes, but every path
                // that sets Break also returns, so each new pass starts with Proceed.
                IList<CDtItemProperty> propertyList = null;

                // Each index must be valid in TargetFilePathList, m_targetFileForceList and
                // TargetFileTotalPageList at once. ControlPdf adds the extracted file first and
                // the remainder second.
                for (int index = 0; index < this.TargetFilePathList.Count; index++)
                {
                    string targetFile = this.TargetFilePathList[index];

                    // ターゲット項目アドレスを取得
                    IDtRootItemInfo targetLogicalRootItem = null;
                    IDtRootItemInfo targetRootItem = null;
                    CDtCabinet cabinet = null;
                    IDtViewItemInfo upDownFolder = null;
                    // Overwrite entries go back into the source item's folder. The address is cut
                    // after its last "/": for example, "lib/docs/a.pdf" gives "lib/docs/", and an
                    // address without a slash gives an empty folder. These entries also use the
                    // source cabinet, the source item's properties and the navigation item.
                    if (this.m_targetFileForceList[index])
                    {
                        // 強制上書きの場合、編集元ファイルを上書きするため、編集元ディレクトリ・拡張属性を上書き
                        targetFileFolder = i_viewItemInfo.Address.Remove(i_viewItemInfo.Address.LastIndexOf("/", StringComparison.OrdinalIgnoreCase) + 1);
                        cabinet = this.Cabinet;
                        propertyList = CDtPdfDivideCommand.GetUpdateFileItemProperties(i_viewItemInfo);
                        upDownFolder = NavigationTreeItem.ViewItem;
                    }
                    else
                    {
                        // Non-overwrite entries go to the drop target. Its root is reconnected
                        // first if it is disconnected; a failed or cancelled connect copies that
                        // result's four fields into io_resultData and stops the loop.
                        targetRootItem = m_dropTreeItem.RootNode.ViewItem as IDtRootItemInfo;

                        // ターゲットのドライブが切断されていた場合再度接続する
                        if (!targetRootItem.IsConnected)
                        {
                            // 接続する
                            CDtResultData lcResultData = targetRootItem.Connect(OwnerWindowInfo, LogicViewModel);
                            if (DtResultType.Success != lcResultData.Result)
                            {
                                // キャンセルの場合、未設定の場合
                                io_resultData.Result = lcResultData.Result;
                                io_resultData.ErrorMessageData = lcResultData.ErrorMessageData;
                                io_resultData.ErrorType = lcResultData.ErrorType;
                                io_resultData.DetailData = lcResultData.DetailData;
                                return DtResultLoopType.Break;
                            }
                        }

                        // When source and destination are the same library, the source properties
                        // are used unchanged. Otherwise GetItemProperty matches them against the
                        // destination cabinet and may ask the user; any non-success there,
                        // including a cancel, stops the loop.
                        targetLogicalRootItem = m_dropTreeItem.LogicalRootNode.ViewItem as IDtRootItemInfo;

                        // アップロード先ライブラリとコピー元ライブラリが一致していたら
                        if (CDtPdfCommandBase.checkSameLibrary(this.Cabinet, targetLogicalRootItem as IDtLocationData))
                        {
                            propertyList = CDtPdfDivideCommand.GetUpdateFileItemProperties(i_viewItemInfo);
                            cabinet = this.Cabinet;
                        }
                        else
                        {
                            cabinet = targetLogicalRootItem as CDtCabinet;
                            propertyList = this.GetItemProperty(cabinet, i_viewItemInfo, io_resultData);
                            if (DtResultType.Success != io_resultData.Result)
                            {
                                // 処理中止
                                return DtResultLoopType.Break;
                            }

                            // 書類管理のキャビネットから書類管理のキャビネットの場合のみファイル(s)アップロードとし、
                            // それ以外はファイルアップロードとする
                            if (!this.IsFilesFlg || !cabinet.CheckinManagement || this.Cabinet == null || !this.Cabinet.CheckinManagement)
                            {
                                // IsFilesFlg stays set only if it was already set and both the
                                // destination cabinet and this command's cabinet are check-in
                                // managed. Every other combination clears it for the rest of the
                                // loop.
                                this.IsFilesFlg = false;
                            }
                        }

                        // A separator is added to the drop folder's address so the file name can
                        // be appended directly further down.
                        targetFileFolder = CDtBrowserPathUtility.ConcatSeparator(m_dropTreeItem.ViewItem.Address);
                        upDownFolder = m_dropTreeItem.ViewItem;
                    }

                    // A destination cabinet whose CanUpload is false ends the loop with
                    // MG_FLV_0273. A null cabinet skips this check.
                    if (cabinet != null && !cabinet.CanUpload)
                    {
                        // 書類管理中のため、ファイルのアップロードは行えません。
                        io_resultData.Result = DtResultType.Error;
                        string outMessageID = CDtBrowserErrorCodeManager.Instance.GetProperty("051");
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0273", outMessageID);
                        io_resultData.ErrorType = DtResultErrorType.Error;
                        return DtResultLoopType.Break;
                    }

                    string targetItemLocation = null;
                    CDtFileItem targetItem = null;

                    // For a cabinet with IsThereforeLibrary, an overwrite entry targets the
                    // original's own address, and a new entry targets a category-import item with
                    // an empty location. That empty location is replaced after the upload from
                    // UploadedItemList.
                    if (cabinet != null && cabinet.IsThereforeLibrary)
                    {
                        if (this.m_targetFileForceList[index])
                        {
                            targetItemLocation = i_viewItemInfo.Address;
                            targetItem = CDtCommonDataUtility.CreateFileItem(targetItemLocation);
                        }
                        else
                        {
                            targetItemLocation = string.Empty;
                            targetItem = CDtCommonDataUtility.CreateCategoryImportFileItem(m_dropTreeItem.ViewItem);
                        }
                    }
                    else
                    {
                        // In other cabinets the target is the folder plus the uploaded file's
                        // name. If that equals the original's address recorded in
                        // PrepareControlPdf, ignoring case, the cabinet's current modified time is
                        // compared with the recorded one.
                        targetItemLocation = targetFileFolder + System.IO.Path.GetFileName(targetFile);
                        targetItem = CDtCommonDataUtility.CreateFileItem(targetItemLocation);
                        if (targetItemLocation.Equals(this.m_location, StringComparison.OrdinalIgnoreCase))
                        {
                            CDtItem fileIte = (this.Cabinet as CDtAbstractRootItemInfo).GetItem(null, null, targetItem) as CDtItem;
                            // Equal times mean the original has not changed since preparation, so
                            // the recorded time is copied onto the new item. A different time ends
                            // the loop with Error and Break, without setting message data here. A
                            // null lookup result skips both branches.
                            if (fileIte != null && !this.Cabinet.CheckinManagement && !this.Cabinet.FileDirectReference && this.m_preExtractDateTime.Equals(fileIte.Modified))
                            {
                                // 抽出したPDFのアップデートプロパティは変更されないため、抽出したPDFのアップデートプロパティ－オリジナルファイルのアップデートプロパティ＝0
                                targetItem.Modified = this.m_preExtractDateTime;
                            }
                            else if (fileIte != null && !this.Cabinet.CheckinManagement && !this.Cabinet.FileDirectReference && !this.m_preExtractDateTime.Equals(fileIte.Modified))
                            {
                                 // 編集元のキャッシュの期限切れ
                                io_resultData.Result = DtResultType.Error;
                                resultLoopType = DtResultLoopType.Break;
                            }
                        }
                    }

                    // アップロード
                    if (!DtResultLoopType.Break.Equals(resultLoopType))
                    {
                        // ページ数を反映した情報にアップデートする
                        UpdateTotalPageProperty(propertyList, TargetFileTotalPageList[index]);
                        
                        // 最終ファイルかどうか
                        bool lastFileFlag = (index == TargetFilePathList.Count - 1);
                        // Before each upload, the page-count property is set from this entry's
                        // total. lastFileFlag is true only for the final index; with the two
                        // entries ControlPdf adds, that is index 1.
                        resultLoopType = this.UploadItem(cabinet, targetFile, upDownFolder, targetItem, propertyList, m_targetFileForceList[index], lastFileFlag, io_resultData);
                    }

                    if (DtResultLoopType.Break.Equals(resultLoopType))
                    {
                        // The message is replaced by MG_FLV_0205 only when the failed entry is the
                        // overwrite entry and UseUploadOriginalError is false. A failure on a
                        // non-overwrite entry keeps its own message.
                        if (DtResultType.Error.Equals(io_resultData.Result) && !this.UseUploadOriginalError && this.m_targetFileForceList[index])
                        {
                            io_resultData.Result = DtResultType.Error;
                            io_resultData.ErrorType = DtResultErrorType.Error;
                            io_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                "MG_FLV_0205",
                                CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                        }

                        // As in ControlPdf, any break runs DoCheckoutCancel when CheckOutFlg is
                        // set, and only an Error from it overwrites the result.
                        if (this.CheckOutFlg)
                        {
                            // 適切な位置に移動処理
                            CDtResultData checkOutCancelResult = this.DoCheckoutCancel();
                            if (DtResultType.Error.Equals(checkOutCancelResult.Result))
                            {
                                io_resultData.SetResultData(checkOutCancelResult);
                            }
                        }

                        return resultLoopType;
                    }

                    // 次に開始する位置の項目アドレスを更新する
                    if (cabinet != null && cabinet.IsThereforeLibrary && !this.m_targetFileForceList[index] && this.UploadedItemList != null && this.UploadedItemList.Count > 0)
                    {
                        // ローカルライブラリでの添付追加時のみ
                        targetItemLocation = this.UploadedItemList[this.UploadedItemList.Count - 1].Location;
                    }

                    // アップロード先リストに格納
                    if (!!i_viewItemInfo.EqualsLocation(targetItemLocation, StringComparison.OrdinalIgnoreCase).Equals(false))
                    {
                        // For a new entry in an IsThereforeLibrary cabinet, the location comes
                        // from the last element of UploadedItemList, because the category-import
                        // item had none. The double negation reduces to this: a location is added
                        // only when EqualsLocation reports that it differs from the source item.
                        UploadFilePathList.Add(targetItemLocation);
                    }
                }

                // This log entry is reached only when every entry was uploaded without a break. It
                // records the first target's address.
                CDtDefines.Logger.LogComment(
                    15u,
                    "PdfUpload:{0} at {1}",
                    TargetViewItemInfoList[0].Address,
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_resultData.Result);
            }

            // Proceed is returned only after all entries are processed, since every failure path
            // has already returned Break.
            return DtResultLoopType.Proceed;
        }
        
        /// <summary>
        /// 後処理を行う。
        /// </summary>
        /// <param name="sender"> The target object. </param>
        /// <param name="e"> completed event args. </param>
        protected void CompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the worker's completion event, after the background work has ended.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }

                // 名前編集を可能な状態に戻す
                if (this.LogicViewModel != null && this.LogicViewModel.LogicStatus != null)
                {
                    // Name editing is re-enabled before anything else, whatever the outcome.
                    this.LogicViewModel.LogicStatus.CanNameEditMode = true;
                }

                // プログレスウィンドウを閉じる
                this.CloseCopyDialog();

                // The outcome of the background work arrives in e.Result and is read as
                // CDtResultData.
                CDtResultData resultData = e.Result as CDtResultData;

                // メッセージデータ、リトライコマンドの調査
                CDtCabinetActionCommandUtility.ShowMessageInformationData(OwnerWindowInfo.OwnerWindow, resultData);
                // A cancel refreshes the file-list selection and returns without the overflow
                // message.
                if (DtResultType.Cancel.Equals(resultData.Result))
                {
                    this.SelectFileListViewPaneItems(resultData);
                    return;
                }

                if (DtResultType.Error.Equals(resultData.Result))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);

                    // An error normally ends here after the message box. Only when Upload found a
                    // changed cache (m_isrePreview) does the handler go on to refresh the file
                    // list.
                    if (!this.m_isrePreview)
                    {
                        return;
                    }
                }

                // This point is reached on success, or on an error with m_isrePreview set. The
                // overflow message is shown if needed, and the selection is refreshed.
                CDtMessageDataCommon.ShowFileListViewOverflowMessage(resultData, this.OwnerWindowInfo, this.NavigationTreeItem);
                this.SelectFileListViewPaneItems(resultData);
            }
            finally
            {
                // ロックを解除する
                this.Unlock();
                // Unlock has just run in this finally block, so the lock is released on the cancel
                // and error returns above as well.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
