/*
 * Splits one PDF in a cabinet into two files at a page chosen in the editor process, then uploads
 * both parts beside the source, all as a background job behind a copy-style progress dialog.
 * Execute hooks the worker to the base class's work handler, and the overridden hooks then check
 * the cache against the server, lock the source and maybe check it out, divide the pages, and
 * upload each part with its own page count. ControlPdf must run before UploadPdf, because it fills
 * the parallel TargetFilePathList and TargetFileTotalPageList that the upload loop walks by one
 * shared index. The checkout flag is the state these steps share: a failure, or a successful
 * finish when IsDoCheckoutCancel allows, undoes a checkout this command made, through
 * DoCheckoutCancel, which clears the flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using System.Net;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// Every step treats element 0 of TargetViewItemInfoList as the source PDF. The four-argument
    /// constructor puts the given file there, and the protected static helpers further down can
    /// also be used by subclasses.
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtPdfDivideCommand : CDtPdfCommandBase
    {
        #region Member
        
        /// <summary>ダミーファイル</summary>
        private CDtPdfEditingInfomation m_pdfEditingInfo = new CDtPdfEditingInfomation();

        /// <summary>チェックアウトフラグ</summary>
        private bool m_checkOutflg = false;

        /// <summary>div対象フィル</summary>
        private IList<CDtItem> m_selectItemList = null;
        #endregion

        #region property

        /// <summary>
        /// チェックアウトフラグ
        /// </summary>
        protected bool CheckOutFlg
        {
            get { return m_checkOutflg; }
            set { m_checkOutflg = value; }
        }
        /// <summary>
        /// Checkoutキャンセルフラグ
        /// </summary>
        protected virtual bool IsDoCheckoutCancel
        {
            // Subclasses can return false to keep the checkout after a successful upload. Here the
            // final checkout cancel in UploadPdf always runs when this command made the checkout.
            get { return true; }
        }

        /// <summary>
        /// チェックアウトエラーファイル
        /// </summary>
        protected virtual bool IsCheckoutError
        {
            // True when the system setting does not reserve divided files. PrepareControlPdf then
            // refuses a source checked out by another user instead of going on.
            get { return (CDtUserSettings.SystemSettingXmlDocument.IsReservedDivideFile == false); }
        }

        /// <summary>
        /// ReservedFileType
        /// </summary>
        protected override DtReservedType ReservedFileType
        {
            get
            {
                // Reserve is the default, and a false IsReservedDivideFile setting turns it into
                // NotReserved. PrepareControlPdf reads this to decide whether a cancelled
                // automatic checkout still lets the divide proceed.
                DtReservedType divideReservedFileType = DtReservedType.Reserve;
                if (!CDtUserSettings.SystemSettingXmlDocument.IsReservedDivideFile)
                {
                    divideReservedFileType = DtReservedType.NotReserved;
                }
                return divideReservedFileType;
            }
        }

        /// <summary>
        /// dammyファイルを取得する。
        /// </summary>
        public CDtPdfEditingInfomation PdfEditingInfo
        {
            get
            {
                // The getter never returns null. If a null was stored, for example when the editor
                // result's DetailData is not a CDtPdfEditingInfomation, a new empty instance is
                // created on read.
                if (m_pdfEditingInfo == null)
                {
                    m_pdfEditingInfo = new CDtPdfEditingInfomation();
                }
                return m_pdfEditingInfo;
            }
            set
            {
                m_pdfEditingInfo = value;
            }
        }

        /// <summary>
        /// 選択したファイルを取得する。
        /// </summary>
        public IList<CDtItem> SelectItemList
        {
            get
            {
                if (m_selectItemList == null)
                {
                    // The List constructor copies the items present now, so items added to
                    // UploadedItemList after the first read do not show up here.
                    // SelectFileListViewPaneItems uses this list to reselect the uploaded parts.
                    m_selectItemList = new List<CDtItem>(UploadedItemList);
                }
                return m_selectItemList;
            }
        }

        #endregion

        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModel</param>
        /// <param name="i_commandParameter">CDtCommandParameter</param>
        /// <param name="i_navigationTreeItem">ナビゲーションツリー</param>
        public CDtPdfDivideCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_navigationTreeItem)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModel</param>
        /// <param name="i_commandParameter">CDtCommandParameter</param>
        /// <param name="i_navigationTreeItem">ナビゲーションツリー</param>
        /// <param name="i_fileItemWrapper">CDtFileItemWrapper</param>
        public CDtPdfDivideCommand(CDtLogicViewModel i_logicViewModel,
                                    CDtCommandParameter i_commandParameter,
                                    CDtTreeItemViewModel i_navigationTreeItem,
                                    CDtFileItemWrapper i_fileItemWrapper)
            : base(i_logicViewModel, i_commandParameter, i_navigationTreeItem)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Puts the file to divide at index 0, where every later step looks for it.
                this.TargetViewItemInfoList.Add(i_fileItemWrapper);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Protected Method

        /// <summary>
        /// コマンド実行を行います。
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                if (this.LogicViewModel != null && this.LogicViewModel.LogicStatus != null)
                {
                    // Turns off name editing in the logic status before the background job starts.
                    this.LogicViewModel.LogicStatus.CanNameEditMode = false;
                }
                // Argument array for CDtCopyDialog: slot 2 is the cancel-button handler, slot 3
                // the worker the dialog follows, and slot 4 a localized text. Slots 0 and 1 stay
                // null.
                object[] argument = new object[5];
                argument[0] = null;
                argument[1] = null;
                argument[2] = new RoutedEventHandler(this.CopyDialogCancelButtonClickEventHandler);
                argument[3] = this.Worker;
                argument[4] = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0012");

                //<TITLE>ダイアログのタイトルの設定改善</TITLE>
                //<CHG DATE="2012.11.20" VERSION="5.1.0.0">
                CDtDialogData copyDialogData = new CDtDialogData(
                    this.OwnerWindowInfo.OwnerWindow, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0013"), null, argument);
                //</CHG>
                this.ProgressDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), copyDialogData);


                // All three handlers are attached before RunWorkerAsync, so no progress or
                // completion event can be raised before they exist. The DoWork handler comes from
                // the base class and drives the PDF steps.
                this.Worker.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChangedEventHandler);
                this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CompletedEventHandler);
                this.Worker.DoWork += new DoWorkEventHandler(this.DoControlPdfWorkEventHandler);
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        protected override CDtResultData CheckCacheDateTime()
        {
            // Stays a default result unless the source is a cached file whose server copy differs.
            // In that case a Cancel result with a warning stops the divide, so a stale local copy
            // is not split.
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The as cast gives null for an item that is not a file wrapper, and then no check
                // is made.
                CDtFileItemWrapper sourceFileWrapper = this.TargetViewItemInfoList[0] as CDtFileItemWrapper;
                if (sourceFileWrapper != null && sourceFileWrapper.FileItem != null && this.Cabinet != null)
                {
                    // Only cabinets that are not read directly, or that accept location sharing,
                    // keep a local cache to compare.
                    if (this.Cabinet.FileDirectReference == false || this.Cabinet.AcceptLocationSharing == true)
                    {
                        CDtFileCacheData cashedData = CDtFileCacheManager.GetFileCacheData(sourceFileWrapper.FileItem.Location, this.Cabinet.IsThereforeLibrary, this.Cabinet.Address);
                        if (cashedData.IsFileCached)
                        {
                            // GetItem with null property and thumbnail requests fetches the server
                            // item. EqualModifiedAndSize then compares the cached modification
                            // time and size with it.
                            CDtItem remoteData = this.Cabinet.GetItem(null, null, sourceFileWrapper.FileItem);
                            if ((remoteData != null) && (cashedData.EqualModifiedAndSize(remoteData) == false))
                            {
                                resultData.Result = DtResultType.Cancel;
                                resultData.ErrorType = DtResultErrorType.Warning;
                                resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                    "MG_FLV_0248", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("051") });

                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

            return resultData;
        }

        protected override CDtResultData PrepareControlPdf()
        {
            // Prepares the source: refreshes its properties, locks its local copy, checks it out
            // when the cabinet manages check-in, and creates the temporary folder. Any result
            // other than success that is returned here stops the divide.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Clears pending property requests for the source and loads its extension
                // properties first, so GetUpdateFileItemProperties later copies a complete set.
                ClearQueueAndGetItem(this.LogicViewModel, this.NavigationTreeItem, this.Cabinet, this.TargetViewItemInfoList[0], this.LogicViewModel.CabinetPlugInDataManager);
                CDtResultData resultData = new CDtResultData();

                CDtFileItemWrapper SourceFileWrapper = this.TargetViewItemInfoList[0] as CDtFileItemWrapper;
                this.TargetInsertItem = this.TargetViewItemInfoList[0];

                if (SourceFileWrapper != null)
                {
                    // A failed lock returns at once. After a successful lock, IsOwnLockItem
                    // records that this command holds it.
                    resultData = this.Lock(SourceFileWrapper.LocalLocation);
                    if (DtResultType.Success.Equals(resultData.Result) == false)
                    {
                        return resultData;
                    }
                    this.IsOwnLockItem = true;
                }

                // 読み取り専用
                if (this.Cabinet.CheckinManagement)
                {
                    if (SourceFileWrapper != null)
                    {
                        // 他ユーザでチェックアウトされているかをチェック
                        if (!string.IsNullOrEmpty(SourceFileWrapper.FileItem.CheckoutUser) && !SourceFileWrapper.FileItem.IsMyCheckoutFile && IsCheckoutError)
                        {
                            resultData.Result = DtResultType.Cancel;
                            resultData.ErrorType = DtResultErrorType.Warning;
                            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0206", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("021") });
                            return resultData;
                        }

                        object[] parameters = new object[] {
                                        this.CommandParameter,
                                        this.NavigationTreeItem,
                                        SourceFileWrapper};

                        //オートCheckout
                        resultData = ((this.LogicViewModel.GetActionCommand(DTActionCommandType.FileCheckOutCommand, parameters)
                                    as IDtSynchronizableBusinessWorker).RunWorkerSync(this.LogicViewModel.CabinetPlugInDataManager) as object[])[0] as CDtResultData;

                        if (resultData.Result == DtResultType.Success)
                        {
                            m_checkOutflg = true;
                        }
                        else if (resultData.Result == DtResultType.Cancel)
                        {
                            if (SourceFileWrapper.FileItem.IsMyCheckoutFile)
                            {
                                resultData.Result = DtResultType.Success;
                            }
                            else if (this.ReservedFileType == DtReservedType.Reserve)
                            {
                                resultData.Result = DtResultType.Success;
                            }
                        }
                    }
                }

                // Only a Cancel stops here. Any other result is replaced by the result of
                // CreateTempFolder.
                if (resultData.Result == DtResultType.Cancel)
                {
                    return resultData;
                }

                // 一時フォルダ作成
                resultData = this.CreateTempFolder();

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// pdf操作、ファイル分割
        /// </summary>
        /// <param name="i_viewItemInfo">処理対象ファイル</param>
        /// <param name="io_resultData">Input/Output CDtResultData</param>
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

            DtResultLoopType resultValue = DtResultLoopType.Proceed;

            try
            {
                // IdLocation names the source to the editor process, and GetFileCache supplies its
                // local cached file. The divided parts are written under CacheFolderPath.
                string sourceName = ((IDtLocationData)i_viewItemInfo).IdLocation;

                string sourceFile = this.Cabinet.GetFileCache(i_viewItemInfo as CDtFileItemWrapper, false);


                if (this.LogicViewModel != null)
                {
                    // The editor process does the split, and GetResultData copies its outcome into
                    // io_resultData, which decides Proceed or Break in the finally block.
                    CDtIpcResultData proceccResult = this.LogicViewModel.EditorProcessManager.DividePdfPage(sourceName, sourceFile, CacheFolderPath);
                    proceccResult.GetResultData(io_resultData);

                    if (io_resultData.Result == DtResultType.Success)
                    {
                        this.PdfEditingInfo = proceccResult.DetailData as CDtPdfEditingInfomation;

                        // The first part holds the pages before EditingPage and the second part
                        // holds the rest. Example: EditingPage 4 of SourceTotalPage 10 gives 4-1=3
                        // and 10-3=7. Paths and counts are added in the same order so UploadPdf
                        // can pair them by index.
                        int firstPageTotalNum = this.PdfEditingInfo.EditingPage - 1;
                        int lastPageTotalNum = this.PdfEditingInfo.SourceTotalPage - firstPageTotalNum;
                        this.TargetFilePathList.Add(this.PdfEditingInfo.DivideFilePath);
                        this.TargetFileTotalPageList.Add(firstPageTotalNum);
                        this.TargetFilePathList.Add(this.PdfEditingInfo.AfterDivideFilePath);
                        this.TargetFileTotalPageList.Add(lastPageTotalNum);
                    }
                    else if (io_resultData.Result == DtResultType.Cancel)
                    {
                        if (proceccResult.InnerException is WebException)
                        {
                            // The rethrow happens inside the try, so the WebException catch below
                            // builds the message, just as for a network error raised during the
                            // split itself.
                            throw proceccResult.InnerException;
                        }
                        else
                        {
                            io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                proceccResult.InnerException, proceccResult.ErrorMessageID, new object[] { proceccResult.ErrorCode });
                        };
                    }
                }
            }
            catch (CIwAPIException exception)
            {
                // Each catch sets Cancel with the Error type and a message picked by the kind of
                // exception. The finally block then turns that result into Break.
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Cancel;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0121", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
            }
            catch (PathTooLongException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Cancel;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0093", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("031") });
            }
            catch (UnauthorizedAccessException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Cancel;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0010", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("041") });
            }
            catch (WebException exception)
            {
                // For web errors the shared helper sets the result and message, and there is no
                // local log call here.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(exception, io_resultData);
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Cancel;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception, "MG_FLV_0121", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
            }
            finally
            {
                // Any result other than SUCCESSFUL, including one set by a catch block, gives
                // Break. It also undoes a checkout that this command made.
                if (DtResultType.Success.Equals(io_resultData.Result) == false)
                {
                    resultValue = DtResultLoopType.Break;
                    //分割ファイルをチェックアウトキャンセル
                    if (m_checkOutflg)
                    {
                        CDtResultData cancelResult = this.DoCheckoutCancel();
                        if (DtResultType.Cancel.Equals(cancelResult.Result))
                        {
                            CDtDefines.Logger.LogError("FileCheckOutCancel Error");
                        }
                    }
                }
            }

            return resultValue;
        }

        /// <summary>
        /// Uploads each divided part with copied properties and its own page count, then undoes a
        /// checkout this command made. It returns Break when an upload fails or when the checkout
        /// cancel gives Cancel, Skip when the checkout cancel gives Failure, and Proceed otherwise.
        /// </summary>
        protected override DtResultLoopType UploadPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (i_viewItemInfo == null)
                {
                    i_viewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_viewItemInfo, "i_viewItemInfo");
                }
                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                // The property list is built once and reused for both parts. Only the total-page
                // value changes between them.
                IList<CDtItemProperty> uploadFileItemProperties = GetUpdateFileItemProperties(i_viewItemInfo);

                if (this.IsShowCopyDialogBetweenUpload)
                {
                    //<CHG DATE="2011.12.05" VERSION="4.2.0.0">
                    this.LogicViewModel.Agent.BeginInvoke(new ShowBrowserDialogDelegate(this.ShowCopyDialog));
                    //</CHG>
                }

                DtResultLoopType convertFileLoop = DtResultLoopType.Proceed;


                // i pairs each path with its count in TargetFileTotalPageList, which ControlPdf
                // filled in the same order.
                int i = 0;
                foreach (string targetFilePath in this.TargetFilePathList)
                {
                    //初期化としてUploadTargetのStringparameterとして、ファイル名のみを設定する
                    string uploadTarget = null;
                    CDtFileItem uploadTargetItem = null;

                    if (this.Cabinet != null && this.Cabinet.IsThereforeLibrary)
                    {
                        // When the cabinet's IsThereforeLibrary is set, the target item is built
                        // from the source as a category import and the target string starts empty.
                        // Its real location is taken from UploadedItemList after the upload.
                        uploadTarget = String.Empty;
                        uploadTargetItem = CDtCommonDataUtility.CreateCategoryImportFileItem(i_viewItemInfo);
                    }
                    else
                    {
                        // Otherwise the part goes into the source's folder under its own file
                        // name, replacing everything after the last '/' of the address. Example:
                        // address "/docs/plan.pdf" and a part path ending in "p1.pdf" give
                        // "/docs/p1.pdf". With no '/' in the address, LastIndexOf gives -1, so
                        // only the file name remains.
                        uploadTarget = i_viewItemInfo.Address.Remove(i_viewItemInfo.Address.LastIndexOf("/", StringComparison.OrdinalIgnoreCase) + 1) + Path.GetFileName(targetFilePath);
                        uploadTargetItem = CDtCommonDataUtility.CreateFileItem(uploadTarget);
                    }

                    // The post-increment uses index i for this part and then moves on to the next
                    // part.
                    UpdateTotalPageProperty(uploadFileItemProperties, this.TargetFileTotalPageList[i++]);
                    convertFileLoop = this.UploadItem(targetFilePath, uploadTargetItem, uploadFileItemProperties, io_resultData);

                    // If either part fails to upload, the loop stops at once and an own checkout
                    // is cancelled. Break is returned even when the cancel fails, which is then
                    // only logged.
                    if (DtResultLoopType.Break.Equals(convertFileLoop))
                    {
                        //第一のファイルがアップロードエラーが発生すると、直接にキャンセル処理を行う。
                        //チェックアウトキャンセルで失敗した場合は、返す値はCONTINUEで管理ファイルに記録してください。
                        if (m_checkOutflg)
                        {
                            CDtResultData cancelResult = this.DoCheckoutCancel();
                            if (DtResultType.Cancel.Equals(cancelResult.Result))
                            {
                                CDtDefines.Logger.LogError("FileCheckOutCancel Error");
                            }
                        }
                        return DtResultLoopType.Break;
                    }

                    if ((this.Cabinet != null) && (this.Cabinet.IsThereforeLibrary) && (this.UploadedItemList != null) && (this.UploadedItemList.Count > 0))
                    {
                        // After a library upload, the location of the latest uploaded item
                        // replaces the empty target.
                        uploadTarget = this.UploadedItemList[this.UploadedItemList.Count - 1].Location;
                    }

                    // UploadFilePathList gains one entry for each part that uploaded.
                    this.UploadFilePathList.Add(uploadTarget);
                }

                // Runs only after both parts have uploaded. A CANCEL result from the checkout
                // cancel becomes Break, a FAILED result becomes Skip, and any other result
                // falls through to Proceed.
                if (m_checkOutflg && IsDoCheckoutCancel)
                {
                    // The checkout-cancel outcome is copied into io_resultData, so the caller sees
                    // it as this method's result.
                    io_resultData.SetResultData(this.DoCheckoutCancel());

                    if (DtResultType.Cancel.Equals(io_resultData.Result))
                    {
                        return DtResultLoopType.Break;
                    }
                    else if (DtResultType.Failure.Equals(io_resultData.Result))
                    {
                        return DtResultLoopType.Skip;
                    }
                }

                CDtDefines.Logger.LogComment(15, "PdfDivide:{0} at {1}", this.TargetViewItemInfoList[0].Address, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_resultData.Result);
            }

            return DtResultLoopType.Proceed;
        }

        protected override void SelectFileListViewPaneItems(CDtResultData i_resultData)
        {


            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                if (i_resultData == null)
                {
                    i_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(i_resultData, "i_resultData");
                }
                // Only a successful run reselects items. If nothing ends up focused in the file
                // list, focus moves to the navigation pane.
                if (i_resultData.Result == DtResultType.Success)
                {

                    // Maps SelectItemList to file-list entries and selects them through the agent.
                    CDtCabinetActionCommandUtility.SelectFileListViewPaneItems(CDtCabinetActionCommandUtility.GetSelectFileListViewPaneItems(this.SelectItemList, this.LogicViewModel), this.LogicViewModel.Agent);

                    IList filelistSelectItem = CDtCabinetGetListCommon.GetFileListFocusedItems(this.LogicViewModel.Agent);
                    if (filelistSelectItem == null || filelistSelectItem.Count == 0)
                    {

                        CDtLogicViewModelUtility.SetCurrentPane(this.LogicViewModel.Agent, DtPaneType.Navigation);


                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region 一時フォルダ管理

        protected string GetDividedFilePath(string i_targetFilePath, int i_diviedNum, bool? i_isEnd)
        {
            // Same as the four-argument overload with a digit count of 0, so the page number is
            // not zero-padded.
            return GetDividedFilePath(i_targetFilePath, i_diviedNum, i_isEnd, 0);
        }

        /// <summary>
        /// 分割ページのキャッシュパスを取得する
        /// </summary>
        /// <param name="i_targetFilePath">分割ファイルパス</param>
        /// <param name="i_diviedNum">ページ番号</param>
        /// <returns>分割後のファイルパス</returns>
        protected string GetDividedFilePath(string i_targetFilePath, int i_diviedNum, bool? i_isEnd, int i_digitNum)
        {
            // Builds the cache path for one divided page in CacheFolderPath. With 3 digits, source
            // "C:\in\rep.pdf" and number 7, the format gives CacheFolderPath followed by "rep
            // _007.pdf". With 0 digits it gives "rep _7.pdf". Formatting uses the current thread's
            // culture.
            string format = (i_digitNum > 0) ? @"{0}{1} _{2:D" + i_digitNum + @"}{3}" : @"{0}{1} _{2}{3}";
            string filename = Path.GetFileNameWithoutExtension(i_targetFilePath);
            string extension = Path.GetExtension(i_targetFilePath);

            //<BUG NUMBER="elroVo-443">
            string divideFilePath = String.Format(Thread.CurrentThread.CurrentCulture, format, this.CacheFolderPath, filename, i_diviedNum, extension);
            //</BUG>
            Path.GetFullPath(divideFilePath);

            // Any earlier file at that path is deleted first, so the move or copy below never
            // meets an existing target.
            if (File.Exists(divideFilePath))
            {
                CDtDefines.Logger.LogComment(15, "DeleteFile:{0} at {1}", divideFilePath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                File.Delete(divideFilePath);
            }

            // i_isEnd true moves the source file and false copies it. Null does neither and
            // returns only the cleared path.
            if (i_isEnd == true)
            {
                CDtDefines.Logger.LogComment(15, "MoveFile:{0} -> {1} at {2}", i_targetFilePath, divideFilePath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                File.Move(i_targetFilePath, divideFilePath);
            }
            else if (i_isEnd == false)
            {
                CIwFile.Copy(i_targetFilePath, divideFilePath);
            }

            return divideFilePath;
        }
        #endregion

        #region チェックアウト

        /// <summary>
        /// 他ユーザーがチェックアウト状態にした場合、チェックアウトをキャンセルします。
        /// </summary>
        protected CDtResultData DoCheckoutCancel()
        {
            // Runs the checkout-cancel command synchronously for the source at index 0 and returns
            // the first element of its result array.
            object[] parameters = new object[] { 
                this.CommandParameter,
                this.NavigationTreeItem,
                this.TargetViewItemInfoList[0] as CDtFileItemWrapper 
            };

            CDtResultData resultData = ((this.LogicViewModel.GetActionCommand(DTActionCommandType.FileCheckOutCancelCommand, parameters)
                        as IDtSynchronizableBusinessWorker).RunWorkerSync(this.LogicViewModel.CabinetPlugInDataManager) as object[])[0] as CDtResultData;

            // The flag is cleared whatever the result, so later failure paths in ControlPdf or
            // UploadPdf never cancel the same checkout twice.
            m_checkOutflg = false;

            return resultData;
        }
        #endregion

        #region Static Method

        #region アップロード

        /// <summary>
        /// ファイルアップロード対象プロパティリストを取得します。
        /// </summary>
        /// <param name="i_sourceItem">対象ファイル情報</param>
        /// <returns>ファイルアップロード対象プロパティリスト</returns>
        protected static IList<CDtItemProperty> GetUpdateFileItemProperties(IDtViewItemInfo i_sourceItem)
        {
            try
            {
                // Returns copies of the source's system-editable extended properties with their
                // values, taken from a file wrapper or a working-folder item. Any other item, or
                // one with no properties, gives an empty list.
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                IList<CDtItemProperty> properties = new List<CDtItemProperty>();

                IList<CDtItemProperty> sourceProperties = null;

                CDtFileItemWrapper sourceFileWrapper = i_sourceItem as CDtFileItemWrapper;
                if (sourceFileWrapper != null)
                {
                    sourceProperties = sourceFileWrapper.ExtendProperties;
                }
                else
                {
                    CDtWorkingFolderItem sourceWorkingFolderItem = i_sourceItem as CDtWorkingFolderItem;
                    if (sourceWorkingFolderItem != null)
                    {
                        sourceProperties = sourceWorkingFolderItem.ExtendProperties;
                    }
                }

                if (sourceProperties != null)
                {
                    foreach (CDtItemProperty sourcePropety in sourceProperties)
                    {
                        if (sourcePropety.IsSystemEditable)
                        {
                            // CloneExceptValue and then the Value assignment give a new property
                            // object. Setting the page count on it later replaces only this copy's
                            // value.
                            CDtItemProperty uploadProperty = sourcePropety.CloneExceptValue();
                            uploadProperty.Value = sourcePropety.Value;
                            properties.Add(uploadProperty);
                        }
                    }
                }

                return properties;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion アップロード

        /// <summary>
        /// 現在の処理( ClearQueue -> GetItem )を行うStaticメソッド
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_cabinet"></param>
        /// <param name="i_targetItem"></param>
        /// <param name="i_cabinetPlugInDataManager"></param>
        protected static void ClearQueueAndGetItem(
                                                    CDtLogicViewModel i_logicViewModel,
                                                    CDtTreeItemViewModel i_selectedDirectoryItem,
                                                    CDtCabinet i_cabinet,
                                                    IDtViewItemInfo i_targetItem,
                                                    CDtCabinetPlugInDataManager i_cabinetPlugInDataManager
                                                  )
        {
            // Clears queued property requests for the item while its extension properties are not
            // yet acquired. Then, when the cabinet defines extension properties, it loads them for
            // a file wrapper.
            if (i_targetItem == null)
            {
                i_targetItem = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_targetItem, "i_targetItem");
            }
            ///拡張プロパティの取得済み
            if (i_targetItem.IsExtensionPropertyCompletedAcquisition != true)
            {
                if (i_logicViewModel != null)
                {
                    if (i_logicViewModel.PropertyAcquireManager != null)
                    {
                        //<BUG NUMBER="" DATE="2012.10.31" VERSION="5.1.0.0">
                        CDtTreeItemViewModel selectedDirectoryItem = i_selectedDirectoryItem;
                        // With no directory given, the browser's selected navigation node is used.
                        // The queue is cleared only when both a directory and a cabinet are known.
                        if (i_logicViewModel != null && i_selectedDirectoryItem == null)
                        {
                            selectedDirectoryItem = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                        }

                        if (selectedDirectoryItem != null && i_cabinet != null)
                        {
                            CDtPropertyAcquireData paData = new CDtPropertyAcquireData(
                               i_cabinet, i_targetItem, selectedDirectoryItem, null, null, i_cabinetPlugInDataManager);

                            i_logicViewModel.PropertyAcquireManager.ClearQueue(paData);
                        }
                        //</BUG>
                    }
                }
            }

            //<BUG DATE="2012/11/02" VERSION="5.1.0.0">
            if (i_cabinet != null && i_cabinet.ExtensionProperties != null && i_cabinet.ExtensionProperties.Count > 0)
            {
                ///すべて必要プロパティを取得済み
                CDtFileItemWrapper fileItemWrapper = i_targetItem as CDtFileItemWrapper;
                if (fileItemWrapper != null)
                {
                    // Only file wrappers get their properties loaded here. A working-folder item
                    // is left as it is.
                    CDtPdfDivideCommand.setPropertyControl(i_logicViewModel, i_cabinet, fileItemWrapper, i_cabinetPlugInDataManager);
                }
            }
            //</BUG>

        }

        //<CHG DATE="2012.09.21">
        /// <summary>
        /// ソースファイルの総ページまたはその他の特殊処理性質を変更する。
        /// </summary>
        /// <param name="io_itemProperties"></param>
        /// <param name="i_totalPage"></param>
        protected static void UpdateTotalPageProperty(IList<CDtItemProperty> io_itemProperties, int i_totalPage)
        {
            // A null list is ignored.
            if (io_itemProperties == null)
            {
                return;
            }

            foreach (CDtItemProperty itemProperty in io_itemProperties)
            {
                // Only the first property named TotalPages is set, as an Int64, and a list without
                // one is left unchanged. Example: for the second part of a 10-page source split at
                // page 4, the value becomes 7.
                if ("Selnevel.elroVo.TotalPages".Equals(itemProperty.Item))
                {
                    itemProperty.Value = Convert.ToInt64(i_totalPage);
                    return;
                }
            }
        }
        //</CHG>


        /// <summary>
        /// 縮小アイコンを取得
        /// </summary>

        protected void setThumbnail(CDtWorkingFolderItem i_workingFolderItem)
        {
            // Fills the thumbnail of the file-list item whose location matches the working-folder
            // item, trying large, then medium, then small, as the current request asks. When the
            // chosen size has no image, the item is kept for thumbnail creation instead.
            if (i_workingFolderItem != null)
            {

                //カレントのプロパティをセットする
                CDtThumbnailsRequest request = CDtCabinetActionCommandUtility.SetThumbnailRequestValue(this.LogicViewModel.Agent);

                IDtViewItemInfo info = null;
                //<BUG NUMBER="DEFECT NO. 3702" DATE="2011.09.07">
                foreach (IDtViewItemInfo item in this.ViewItemInfoList.FileInfos)
                {
                    if (item.EqualsLocation(i_workingFolderItem.Address, StringComparison.OrdinalIgnoreCase))
                    {
                        //<BUG NUMBER="DEFECT NO. 3705" DATE="2011.09.07">
                        ImageSource imageSource = null;
                        if (request.Thumbnails_L)
                        {
                            // Once a size is requested, the loop stops at the first matching item.
                            // With no size requested, it keeps scanning and nothing is set.
                            imageSource = (i_workingFolderItem.BasicProperties.Where(x => x.Item == "Selnevel.elroVo.ThumbnailL").SingleOrDefault().Value as CDtThumbnail).Thumbnail;
                            if (imageSource != null)
                            {
                                item.LargeThumbnailImageSource = imageSource;
                                break;
                            }
                            else
                            {
                                info = item;
                                break;
                            }
                        }
                        else if (request.Thumbnails_M)
                        {
                            imageSource = (i_workingFolderItem.BasicProperties.Where(x => x.Item == "Selnevel.elroVo.ThumbnailM").SingleOrDefault().Value as CDtThumbnail).Thumbnail;
                            if (imageSource != null)
                            {
                                item.MiddleThumbnailImageSource = imageSource;
                                break;
                            }
                            else
                            {
                                info = item;
                                break;
                            }
                        }
                        else if (request.Thumbnails_S)
                        {
                            imageSource = (i_workingFolderItem.BasicProperties.Where(x => x.Item == "Selnevel.elroVo.ThumbnailS").SingleOrDefault().Value as CDtThumbnail).Thumbnail;
                            if (imageSource != null)
                            {
                                item.SmallThumbnailImageSource = imageSource;
                                break;
                            }
                            else
                            {
                                info = item;
                                break;
                            }
                        }
                        //</BUG>
                    }
                    //</BUG>
                }

                // Thumbnail creation is queued only in the main browser, using the current file
                // list's parent node and list type.
                if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type))
                {
                    if (info != null)
                    {
                        this.LogicViewModel.ThumbnailManager.AddCreateThumbnailQueue(info, this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode, this.LogicViewModel.Agent.Browser.Status.FileListData.FileListType);
                    }
                }


            }
        }

        /// <summary>
        /// 拡張プロパティのセット
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        /// <param name="i_cabinet"></param>
        /// <param name="i_fileItemWrapper"></param>
        /// <param name="i_cabinetPlugInDataManager"></param>
        private static void setPropertyControl(
                                               ViewModel.Logic.CDtLogicViewModel i_logicViewModel,
                                               ViewModel.Logic.CDtCabinet i_cabinet,
                                               ViewModel.Logic.CDtFileItemWrapper i_fileItemWrapper,
                                               Selnevel.elroVo.Browser.ViewModel.Logic.CDtCabinetPlugInDataManager i_cabinetPlugInDataManager
                                               )
        {
            // Runs only when the wrapper has no extended properties yet. The item is fetched again
            // with the cabinet's extension properties and the current thumbnail request, merged
            // into the existing wrapper, and the property pane is refreshed through the agent.
            if ((i_fileItemWrapper.ExtendProperties == null) || (i_fileItemWrapper.ExtendProperties.Count == 0))
            {
                CDtItem item = i_fileItemWrapper.FileItem;
                CDtThumbnailsRequest thumbnailsRequest = i_fileItemWrapper.ThumbnailsRequest;
                CDtFileItemWrapper newFileItem = CDtFileItemWrapper.CreateInstance(
                     i_cabinet.GetItem(i_cabinet.ExtensionProperties, thumbnailsRequest, i_fileItemWrapper.FileItem) as CDtFileItem
                            , thumbnailsRequest
                            , i_cabinet
                            , i_fileItemWrapper.GetEmphasis()
                            );

                // UpdateData fills the same wrapper object the caller passed in, so every holder
                // of that wrapper sees the new properties.
                i_fileItemWrapper.UpdateData(newFileItem);
                SetPropertyPaneItemsControlDelegate setPropertyPaneItemsControlDelegate = new SetPropertyPaneItemsControlDelegate(i_cabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl);
                i_logicViewModel.Agent.Invoke(setPropertyPaneItemsControlDelegate);
            }
        }

        #endregion Static Method

        #region 定義したDelegate
        /// <summary>
        /// 移行ファイルのアイテムを返すデーリゲード
        /// </summary>
        /// <param name="i_window">ウィンドウ</param>
        /// <returns>CDtTreeItemViewModel</returns>
        protected delegate CDtTreeItemViewModel GetSelectedDirectoryItemDelegate(Window i_window);

        /// <summary>
        /// SetPropertyPaneItemsControl用デリゲート
        /// </summary>
        protected delegate void SetPropertyPaneItemsControlDelegate();

        #endregion 定義したDelegate

    }
}
