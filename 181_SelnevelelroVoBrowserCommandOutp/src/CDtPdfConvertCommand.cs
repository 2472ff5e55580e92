/*
 * Converts the selected document items into a PDF through a background worker and stores the
 * result back into the cabinet through the import command. The constructor records the targets and
 * the conversion mode and builds the progress dialog. Execute wires the worker events and starts
 * the work. The overrides PrepareControlPdf, ControlPdf and UploadPdf share state across each
 * item: GetTargetFilePath fills m_sourceFileList and puts the output path at
 * TargetFilePathList[0]. The converter writes to that path, startImport reads it, and UploadPdf
 * clears the list afterwards. The reserve setting decides whether an existing file is overwritten;
 * setOverwriteFullPath can change that setting for the rest of the command through
 * m_isSameReserve.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// CDtPdfConvertCommandクラス
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtPdfConvertCommand : CDtPdfCommandBase
    {
        /// <summary>
        /// Reserve is the default. Only all-to-one conversion consults the system setting, and only
        /// while m_isSameReserve is still false, so one-document-to-one-PDF conversion always reads
        /// Reserve. For example, with the setting OverWriteOriginalFile and no matching original,
        /// setOverwriteFullPath sets m_isSameReserve, and every later read returns Reserve.
        /// </summary>
        protected override DtReservedType ReservedFileType
        {
            get
            {
                DtReservedType reservedFileType = DtReservedType.Reserve;
                if (DtPdfConvertType.AllDocumentToOnePdf.Equals(this.ConvertType) && !m_isSameReserve)
                {
                    reservedFileType = CDtUserSettings.SystemSettingXmlDocument.IsReservedConvertFile;
                }
                return reservedFileType;
            }
        }

        /// <summary>
        /// The extension given to the converted output file. getConvertPdfFilePath uses it to name
        /// the temporary output, and setOverwriteFullPath uses it to build the name of the existing
        /// file to overwrite. An override changes both names together.
        /// </summary>
        protected virtual string ConvertExtension
        {
            get { return ".pdf"; }
        }

        /// <summary>
        /// Passed unchanged to the converter in ControlPdf.
        /// </summary>
        protected CDtPdfCreationSettings PdfCreationSettings
        {
            get { return m_pdfCreationSettings; }
            set { m_pdfCreationSettings = value; }
        }

        /// <summary>
        /// Passed to the converter as well. Whether it is null also decides, in ControlPdf, if an
        /// OutOfMemoryException is turned into an error message or rethrown.
        /// </summary>
        protected CDtTiffCreationSettings ImagedPdfCreationSettings
        {
            get { return m_imagedPdfCreationSettings; }
            set { m_imagedPdfCreationSettings = value; }
        }

        /// <summary>
        /// The getter creates the list on first read and hands back the same instance afterwards,
        /// so callers can fill it in place and it is never null when read through the property.
        /// </summary>
        protected IList<DtOCRLanguage> OCRLanguageList
        {
            get
            {
                if (m_ocrLanguageList == null)
                {
                    m_ocrLanguageList = new List<DtOCRLanguage>();
                }
                return m_ocrLanguageList;
            }
        }

        /// <summary>
        /// Passed to the converter together with IsSkewCorrection as the image correction switches.
        /// </summary>
        protected bool IsOrientationCorrection
        {
            get { return m_isOrientationCorrection; }
            set { m_isOrientationCorrection = value; }
        }

        protected bool IsSkewCorrection
        {
            get { return m_isSkewCorrection; }
            set { m_isSkewCorrection = value; }
        }

        /// <summary>
        /// Lists the items whose checkout state must be checked before an overwrite. OverWrite
        /// yields every target. OverWriteOriginalFile yields at most the one matched by
        /// OverwriteFullPath; getOverwriteTargetIndex only examines index 0 in that mode, so this
        /// is the first target or nothing. Reserve yields an empty list, so the check in ControlPdf
        /// has nothing to loop over.
        /// </summary>
        protected IList<IDtViewItemInfo> EditTargetViewItemInfoList
        {
            get
            {
                //本ファイル
                if (DtReservedType.OverWrite.Equals(this.ReservedFileType))
                {
                    return this.TargetViewItemInfoList;
                }
                if (DtReservedType.OverWriteOriginalFile.Equals(this.ReservedFileType))
                {
                    int targetIndex = this.getOverwriteTargetIndex(this.OverwriteFullPath);
                    // A missing match (-1) or a null entry falls through to the empty list rather
                    // than a list holding null.
                    if (-1 != targetIndex && null != this.TargetViewItemInfoList[targetIndex])
                    {
                        return new List<IDtViewItemInfo>() { this.TargetViewItemInfoList[targetIndex] };
                    }
                }
                return new List<IDtViewItemInfo>();
            }
        }

        #region field

        /// <summary>
        /// Rebuilt on every GetTargetFilePath call: one path in one-to-one mode, one path per
        /// target in all-to-one mode, in the order of TargetViewItemInfoList. An entry can be null
        /// when getFilePath finds no cabinet for a search result.
        /// </summary>
        private string[] m_sourceFileList;
        private CDtPdfCreationSettings m_pdfCreationSettings = null;
        private CDtTiffCreationSettings m_imagedPdfCreationSettings = null;
        private IList<DtOCRLanguage> m_ocrLanguageList = null;
        private bool m_isOrientationCorrection = false;
        private bool m_isSkewCorrection = false;

        /// <summary>
        /// PDF変換エラーファイルリスト
        /// </summary>
        private System.Collections.ObjectModel.Collection<CDtImportFile> m_errorList = new System.Collections.ObjectModel.Collection<CDtImportFile>();
        /// <summary>
        /// Cached on first need by getFilePath and getProgressDialogItemName.
        /// getUpdateFileItemExtendProperties only reads it, so it depends on one of those having
        /// already run for the current command.
        /// </summary>
        private CDtCabinet m_searchLocationCabinet = null;

        /// <summary>
        /// Set only by setOverwriteFullPath, and nothing in this class clears it. Once set,
        /// ReservedFileType reports Reserve for the remaining items.
        /// </summary>
        private bool m_isSameReserve = false;

        #endregion field

        #region constructor

        /// <summary>
        ///  コンストラクタ
        /// </summary>
        /// <param name ="i_logicViewModel">ロジックビューモデル</param>
        /// <param name ="i_commandParameter">コマンドパラメータ</param>
        protected CDtPdfConvertCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem)
        {
        }

        /// <summary>
        ///  コンストラクタ
        /// </summary>
        /// <param name ="i_logicViewModel">ロジックビューモデル</param>
        /// <param name ="i_commandParameter">コマンドパラメータ</param>
        /// <param name ="i_targetViewItemInfoList">出力元ノードリスト</param>
        public CDtPdfConvertCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, IList<IDtViewItemInfo> i_targetViewItemInfoList, DtPdfConvertType i_convertType)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem)
        {
            // Logging of start and end is in try/finally, so the end entry is written even if
            // building the dialog throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The target list and the conversion type must be set before the dialog is built
                // and before Execute runs, because every later step reads them.
                this.SetTargetViewItemInfoList(i_targetViewItemInfoList);
                this.ConvertType = i_convertType;

                // The dialog data carries the owner window, two localized strings, a cancel
                // handler, the worker and the cancellation token source. This lets the dialog's
                // cancel button reach both the worker and the token that the converter receives in
                // ControlPdf.
                CDtDialogData dd = new CDtDialogData(base.OwnerWindowInfo.OwnerWindow, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0011"), null, new object[] { null, null, new RoutedEventHandler(CopyDialogCancelButtonClickEventHandler), base.Worker, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0010"), this.CancellationTokenSource });
                this.ProgressDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), dd);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion constructor

        #region public

        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        public override void Execute()
        {
            try
            {
                // The performance label depends on the command id. Any other id skips the
                // performance start entry, but the function start and end are still logged.
                if (DtCommandId.PdfConvert.Equals(this.CommandParameter.Id))
                {
                    // 開始計測メッセージ出力
                    CDtDefines.Logger.LogPerformanceStart("PdfConvertCommand");
                }
                else if (DtCommandId.PdfConvertToOne.Equals(this.CommandParameter.Id))
                {
                    // 開始計測メッセージ出力
                    CDtDefines.Logger.LogPerformanceStart("PdfConvertToOneCommand");
                }

                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The handlers are added rather than replaced, so each call to Execute adds one
                // more subscription to the same worker.
                this.Worker.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChangedEventHandler);
                this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CompletedEventHandler);
                this.Worker.DoWork += new DoWorkEventHandler(this.DoControlPdfWorkEventHandler);
                // The worker is started before the modal dialog opens, so the work is already
                // running when ShowDialog blocks. Execute returns only after the dialog has
                // closed.
                this.Worker.RunWorkerAsync();

                this.ProgressDialog.ShowDialog();

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion public

        #region protected

        /// <summary>
        /// PDF変換実行前の初期化処理
        /// </summary>
        /// <returns>CDtResultDataクラス</returns>
        protected override CDtResultData PrepareControlPdf()
        {
            // Returned as is when the conversion type is unknown; otherwise it is replaced by the
            // result of creating the temporary folder.
            CDtResultData resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Read before the sort below, so the insertion target is the first item in the
                // original selection order, not in display-name order.
                this.TargetInsertItem = this.TargetViewItemInfoList[0];
                if (ConvertType == DtPdfConvertType.OneDocumentToOnePdf)
                {
                    // ファイル名をソートする
                    this.getSortedFileItemWrappers();
                    this.IsFilesFlg = (this.TargetViewItemInfoList.Count > 1);
                }
                else if (ConvertType == DtPdfConvertType.AllDocumentToOnePdf)
                {
                    // All-to-one conversion produces a single output file, so the run is never
                    // flagged as multi-file.
                    this.IsFilesFlg = false;
                }
                else
                {
                    // Any other conversion type cancels before a temporary folder is created.
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                // The temporary folder result becomes the method's result, so a failure there is
                // what the caller sees.
                resultData = this.CreateTempFolder();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", resultData.Result);
            }
            return resultData;
        }

        /// <summary>
        /// PDF変換処理
        /// </summary>
        /// <param name="i_viewItemInfo">ノードリスト</param>
        /// <param name="io_resultData">PDF変換結果</param>
        /// <returns>ループ判定</returns>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override DtResultLoopType ControlPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (null == i_viewItemInfo)
                {
                    i_viewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_viewItemInfo, "i_viewItemInfo");
                }
                if (null == io_resultData)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                // Checked first so a cancel requested between items stops before any checkout
                // check or conversion.
                if (this.Worker.CancellationPending)
                {
                    io_resultData.Result = DtResultType.Cancel;
                    return DtResultLoopType.Break;
                }

                //キャビネットでチェックアウトチェック
                this.setOverwriteFullPath();
                //指定された上書き上書き元設定値が本ファイルのとき、キャビネットでチェックアウトファイルの自分のチェックアウトチェックをおこなう。
                if (!this.ReservedFileType.Equals(DtReservedType.Reserve) && base.Cabinet.CheckinManagement)
                {
                    foreach (CDtFileItemWrapper item in this.EditTargetViewItemInfoList)
                    {
                        if (!string.IsNullOrEmpty(item.CheckoutUser))
                        {
                            if (!item.FileItem.IsMyCheckoutFile)
                            {
                                io_resultData.Result = DtResultType.Error;
                                io_resultData.ErrorType = DtResultErrorType.Error;
                                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null,
                                                                                                               "MG_FLV_0206",
                                                                                                               new object[]
                                                                                                                   {
                                                                                                                       CDtBrowserErrorCodeManager.
                                                                                                                           Instance.
                                                                                                                           GetProperty(
                                                                                                                               "011")
                                                                                                                   });
                                return DtResultLoopType.Break;
                            }
                        }
                    }
                }

                // Fills m_sourceFileList and appends the output path used below as
                // TargetFilePathList[0]. Cancel or a lookup error is passed straight back to the
                // loop.
                DtResultLoopType resultLoopType = this.GetTargetFilePath(i_viewItemInfo, io_resultData);
                if (!DtResultLoopType.Proceed.Equals(resultLoopType))
                {
                    return resultLoopType;
                }

                // In all-to-one mode this reports the current item name at 0 percent; in
                // one-to-one mode GetTargetFilePath already reported 0 percent, and 90 percent
                // follows after conversion.
                if (this.ConvertType == DtPdfConvertType.AllDocumentToOnePdf)
                {
                    this.Worker.ReportProgress(0, this.getProgressDialogItemName(i_viewItemInfo));
                }

                EventHandler<CDtTimeoutEventArgs> eventHnder = new EventHandler<CDtTimeoutEventArgs>(this.MakePdfTimeOutHandler);

                EventHandler<CDtProgressChangedArgs> progressDialogProgressChanged = new EventHandler<CDtProgressChangedArgs>(this.ProgressDialogProgressChangedEventHandler);
                // The converter writes to TargetFilePathList[0] from the source list, gets the
                // timeout and progress handlers and the token the dialog can cancel, and its
                // result is copied into the loop's result data.
                CDtResultData convertResultData = CDtConvertPdfManager.Instance.Convert(this.TargetFilePathList[0], this.m_sourceFileList, this.m_pdfCreationSettings, this.m_imagedPdfCreationSettings, this.OCRLanguageList, this.IsOrientationCorrection, this.IsSkewCorrection, eventHnder, progressDialogProgressChanged, this.CancellationTokenSource.Token);
                io_resultData.SetResultData(convertResultData);

                if (this.ConvertType == DtPdfConvertType.OneDocumentToOnePdf)
                {
                    this.Worker.ReportProgress(90, this.getProgressDialogItemName(i_viewItemInfo));
                }

                // Any result other than Success ends the loop before error-list handling, so
                // per-file errors are only examined after an overall success.
                if (!DtResultType.Success.Equals(io_resultData.Result))
                {
                    return DtResultLoopType.Break;
                }
                // The operation message is updated through the UI agent, and only when the dialog
                // is a CDtProgressDialog.
                if (this.ProgressDialog is CDtProgressDialog)
                {
                    this.LogicViewModel.Agent.Invoke(new UpdateDialogOperationMessageDelegate(this.UpdateDialogOperationMessage));
                }

                // Per-file conversion errors come back as DetailData. When DetailData is not such
                // a collection, m_errorList keeps its previous contents.
                Collection<CDtImportFile> collection = io_resultData.DetailData as Collection<CDtImportFile>;
                if (null != collection)
                {
                    m_errorList = collection;
                }
                // PDF化エラーがある場合はエラーダイアログの表示
                if (m_errorList.Count > 0)
                {
                    ShowMessageBoxDelegate showMessageBox = new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox);
                    // 1文書を1PDFに変換する場合
                    if (DtPdfConvertType.OneDocumentToOnePdf.Equals(this.ConvertType))
                    {
                        // Only the first error entry whose path equals the single source file is
                        // kept, so the collection passed on has zero or one element.
                        Collection<CDtImportFile> target = new Collection<CDtImportFile>();
                        foreach (CDtImportFile file in m_errorList)
                        {
                            if (file.FilePath.Equals(this.m_sourceFileList[0]))
                            {
                                target.Add(file);
                                break;
                            }
                        }

                        if (!this.CheckConvertError(target, showMessageBox))
                        {
                            // When CheckConvertError returns false, the message below and the
                            // Skip result are skipped, and the loop continues with Proceed.
                            return DtResultLoopType.Proceed;
                        }
                        // The message id is chosen from the first entry of the whole error list.
                        // The error code text is "2" followed by the result's numeric value padded
                        // to two digits; a value of 7, for example, looks up "207".
                        if (m_errorList[0].Result.Equals(DtImportResult.FileTypeLimitOver) || m_errorList[0].Result.Equals(DtImportResult.NotSupportFileError))
                        {
                            base.LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, showMessageBox, this.ProgressDialog, CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0173", CDtBrowserErrorCodeManager.Instance.GetProperty("2" + CDtBrowserConvertUtility.ParseToString("{0:D2}", (int)m_errorList[0].Result))));
                        }
                        else if (m_errorList[0].Result.Equals(DtImportResult.FailIweAnnotationConvert))
                        {
                            base.LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, showMessageBox, this.ProgressDialog, CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0186", CDtBrowserErrorCodeManager.Instance.GetProperty("2" + CDtBrowserConvertUtility.ParseToString("{0:D2}", (int)m_errorList[0].Result))));
                        }
                        else if (m_errorList[0].Result.Equals(DtImportResult.ERROR_DATABROKEN))
                        {
                            base.LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, showMessageBox, this.ProgressDialog, CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0256", CDtBrowserErrorCodeManager.Instance.GetProperty("2" + CDtBrowserConvertUtility.ParseToString("{0:D2}", (int)m_errorList[0].Result))));
                        }
                        else
                        {
                            base.LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, showMessageBox, this.ProgressDialog, CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0038", CDtBrowserErrorCodeManager.Instance.GetProperty("2" + CDtBrowserConvertUtility.ParseToString("{0:D2}", (int)m_errorList[0].Result))));
                        }
                        // エラー発生後は前画面に戻るため、念のためココでもクリアしておく。
                        this.TargetFilePathList.Clear();
                        m_errorList.Clear();
                    }
                    else if (DtPdfConvertType.AllDocumentToOnePdf.Equals(this.ConvertType))
                    {
                        // All-to-one mode passes the whole error list, shows the conversion error
                        // dialog, and deletes the partly written output file. Delete failures are
                        // only logged, so the Skip result below is still returned.
                        if (!this.CheckConvertError(m_errorList, showMessageBox))
                        {
                            return DtResultLoopType.Proceed;
                        }
                        CDtOutputCommandUtility.ShowConvertErrorDialog(base.LogicViewModel, this.ProgressDialog, m_errorList);
                        if (System.IO.File.Exists(this.TargetFilePathList[0]))
                        {
                            try
                            {
                                System.IO.File.Delete(this.TargetFilePathList[0]);
                            }
                            catch (System.IO.IOException exception)
                            {
                                CDtDefines.Logger.LogErrorException(exception);
                            }
                            catch (System.NotSupportedException exception2)
                            {
                                CDtDefines.Logger.LogErrorException(exception2);
                            }
                            catch (System.UnauthorizedAccessException exception3)
                            {
                                CDtDefines.Logger.LogErrorException(exception3);
                            }
                        }
                    }

                    // Any conversion error that CheckConvertError lets through ends with
                    // Skip, in both modes.
                    return DtResultLoopType.Skip;
                }
            }
            catch (System.OutOfMemoryException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Error;

                // PDF変換で発生したときのみメッセージを表示する。
                if (null != m_imagedPdfCreationSettings)
                {
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception,
                                                                                                   "MG_FLV_0253",
                                                                                                   new object[]
                                                                                                       {
                                                                                                           CDtBrowserErrorCodeManager.
                                                                                                           Instance.
                                                                                                           GetProperty(
                                                                                                               "021")
                                                                                                       });
                }
                else
                {
                    throw;
                }

                return DtResultLoopType.Break;
            }
            catch (CDtOverSPdfLimitPageSizeException exception)
            {
                io_resultData.Result = DtResultType.Error;

                // OCR処理で発生したときのみメッセージを表示する。
                if (null != m_ocrLanguageList)
                {
                    CDtDefines.Logger.LogError("CDtOverSPdfLimitPageSizeException:Message = {0}, ReturnCode = {1}", exception.Message, exception._ReturnCode);
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception,
                                                                                                   "MG_FLV_0325",
                                                                                                   new object[]
                                                                                                       {
                                                                                                           CDtBrowserErrorCodeManager.
                                                                                                           Instance.
                                                                                                           GetProperty(
                                                                                                               "031")
                                                                                                       });
                }
                else
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    throw;
                }

                return DtResultLoopType.Break;
            }
            finally
            {
                // Runs on every exit, including rethrows, and records the result that the loop
                // will see.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_resultData.Result);
            }

            // Reached when conversion succeeded and no per-file errors were reported.
            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// Returns the leaf name unless the item is a wrapper with IsThereforeItem set. In that
        /// case the display name comes from the cabinet: the command's cabinet for normal items, or
        /// the cached search cabinet for search results. A search result with no search cabinet
        /// gives an empty string, and a null item also gives an empty string.
        /// </summary>
        protected string getProgressDialogItemName(IDtViewItemInfo i_viewItemInfo)
        {
            if (null == i_viewItemInfo)
            {
                return string.Empty;
            }

            string itemname = i_viewItemInfo.FileLeafName;
            CDtFileItemWrapper wrapper = i_viewItemInfo as CDtFileItemWrapper;
            //file & store
            if (null != wrapper && wrapper.IsThereforeItem)
            {
                // search result
                if (wrapper.IsSearchResult)
                {
                    if (null == m_searchLocationCabinet)
                    {
                        m_searchLocationCabinet = this.getSearchLocationCabinet();
                    }
                    if (null != m_searchLocationCabinet)
                    {
                        itemname = m_searchLocationCabinet.GetDisplayItemName(wrapper.Location);
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    itemname = base.Cabinet.GetDisplayItemName(wrapper.Location);
                }
            }
            return itemname;
        }

        /// <summary>
        /// PDF格納処理
        /// </summary>
        /// <param name="i_viewItemInfo">ノードリスト</param>
        /// <param name="io_resultData">PDF変換結果</param>
        /// <returns>ループ判定</returns>
        protected override DtResultLoopType UploadPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            if (null == i_viewItemInfo)
            {
                i_viewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_viewItemInfo, "i_viewItemInfo");
            }

            bool isAccept = true;
            if (!this.ReservedFileType.Equals(DtReservedType.Reserve))
            {
                isAccept = this.showDeleteOrOverwriteConfirmDialog();
            }

            DtResultLoopType resultType = this.startImport(i_viewItemInfo, this.IsOverwrite, io_resultData);


            this.TargetFilePathList.Clear();
            if (DtResultLoopType.Break.Equals(resultType))
            {
                return resultType;
            }

            CDtDefines.Logger.LogComment(15, "PdfConvert Upload Completed");

            if (!isAccept)
            {
                return DtResultLoopType.Break;
            }

            return DtResultLoopType.Proceed;
        }

        /// <summary>
        ///  選択するアイテムを選択する
        /// </summary>
        /// <param name="i_resultData">PDF変換結果</param>
        protected override void SelectFileListViewPaneItems(CDtResultData i_resultData)
        {
            if (null == i_resultData)
            {
                i_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(i_resultData, "i_resultData");
            }

            IList<IDtViewItemInfo> selectFileListViewPaneItems = CDtCabinetActionCommandUtility.GetSelectFileListViewPaneItems(this.UploadedItemList, base.LogicViewModel);
            if (selectFileListViewPaneItems != null && selectFileListViewPaneItems.Count > 0)
            {
                CDtCabinetActionCommandUtility.SelectFileListViewPaneItems(selectFileListViewPaneItems, base.LogicViewModel.Agent);
            }
        }

        /// <summary>
        /// 変換元データファイルのパスを返します。
        /// </summary>
        /// <returns>データファイルパス</returns>
        protected string[] GetSourceFileList()
        {
            // Returns the field itself, not a copy. It is null until GetTargetFilePath has run,
            // and it is replaced on each later call.
            return this.m_sourceFileList;
        }

        /// <summary>
        /// 登録するパスを返します。
        /// </summary>
        protected DtResultLoopType GetTargetFilePath(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            if (null == i_viewItemInfo)
            {
                i_viewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_viewItemInfo, "i_viewItemInfo");
            }
            if (null == io_resultData)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }

            if (this.ConvertType == DtPdfConvertType.OneDocumentToOnePdf)
            {
                // ファイル名をソートする
                this.getSortedFileItemWrappers();
                this.IsFilesFlg = (this.TargetViewItemInfoList.Count > 1);

                if (this.Worker.CancellationPending)
                {
                    io_resultData.Result = DtResultType.Cancel;
                    return DtResultLoopType.Break;
                }
                this.Worker.ReportProgress(0, this.getProgressDialogItemName(i_viewItemInfo));
                m_sourceFileList = new string[1];
                // A failed lookup is signalled only through io_resultData.Result being Error,
                // which is checked right after.
                m_sourceFileList[0] = this.getFilePath(i_viewItemInfo as CDtFileItemWrapper, io_resultData);
                if (DtResultType.Error.Equals(io_resultData.Result))
                {
                    return DtResultLoopType.Break;
                }
                string targetFilePath = this.getConvertPdfFilePath(this.m_sourceFileList[0], this.CacheFolderPath);
                this.TargetFilePathList.Add(targetFilePath);
            }
            else if (this.ConvertType == DtPdfConvertType.AllDocumentToOnePdf)
            {
                if (this.Worker.CancellationPending)
                {
                    io_resultData.Result = DtResultType.Cancel;
                    return DtResultLoopType.Break;
                }
                this.Worker.ReportProgress(0, this.getProgressDialogItemName(this.TargetViewItemInfoList[0]));
                // Cancellation is checked before each item so that a long selection can stop
                // midway; a lookup error on any item stops the whole conversion.
                m_sourceFileList = new string[this.TargetViewItemInfoList.Count];
                int index = 0;
                foreach (IDtViewItemInfo viewItemInfo in this.TargetViewItemInfoList)
                {
                    if (this.Worker.CancellationPending)
                    {
                        io_resultData.Result = DtResultType.Cancel;
                        return DtResultLoopType.Break;
                    }
                    m_sourceFileList[index] = getFilePath(viewItemInfo as CDtFileItemWrapper, io_resultData);
                    if (DtResultType.Error.Equals(io_resultData.Result))
                    {
                        return DtResultLoopType.Break;
                    }
                    ++index;
                }
                string targetFilePath = this.getConvertPdfFilePath(this.m_sourceFileList[0], this.CacheFolderPath);
                this.TargetFilePathList.Add(targetFilePath);
            }

            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// PDF作成中のタイムアウト発生時にMoguTraceへメッセージを出力し、終了ステータスメッセージを表示する。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">変換処理中に発生したException</param>
        protected void MakePdfTimeOutHandler(object sender, CDtTimeoutEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                CDtConvertPdfManager.Instance.MakePdfTimeOutHandler(base.LogicViewModel, this.ProgressDialog, e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// PDF化エラーが発生したときのエラー処理
        /// 戻り値がtrueの場合はPDF作成、PDF化処理を継続
        /// 戻り値がfalseの場合はPDF作成、PDF化処理を中断
        /// </summary>
        /// <param name="i_errorList">エラーファイルリスト</param>
        /// <param name="i_showMessageBoxDelegate">showMessageBox</param>
        /// <returns>true:継続false:中断</returns>
        protected bool CheckConvertError(Collection<CDtImportFile> i_errorList, ShowMessageBoxDelegate i_showMessageBoxDelegate)
        {
            return CDtConvertPdfManager.Instance.CheckConvertError(i_errorList, this.ProgressDialog, this.LogicViewModel, i_showMessageBoxDelegate);
        }

        /// <summary>
        /// Copies the targets into a CDtFileItemWrapper array. Through array covariance, any item
        /// that is not a wrapper makes the copy throw ArrayTypeMismatchException. The array is then
        /// sorted by display name, and the target list is rebuilt from it in that order.
        /// </summary>
        protected void getSortedFileItemWrappers()
        {
            CDtFileItemWrapper[] targets = new CDtFileItemWrapper[this.TargetViewItemInfoList.Count];
            this.TargetViewItemInfoList.CopyTo(targets, 0);
            Array.Sort(targets, new CDtDisplayNameComparer());
            this.InitTargetViewItemInfoList(targets);
        }
        #endregion protected

        #region private

        /// <summary>
        ///  ファイルパスを取得する
        /// </summary>
        ///<param name="i_fileItemWrapper">登録対象</param>
        ///<param name="io_resultData">結果通知情報</param>
        ///<returns>ファイルパス</returns>
        private string getFilePath(CDtFileItemWrapper i_fileItemWrapper, CDtResultData io_resultData)
        {
            try
            {
                if (!i_fileItemWrapper.IsSearchResult)
                {
                    if (base.Cabinet.FileDirectReference)
                    {
                        return base.Cabinet.GetDirectReferencePath(i_fileItemWrapper.FileItem);
                    }
                    else
                    {
                        return base.Cabinet.GetNewCacheFile(i_fileItemWrapper, false);
                    }
                }
                if (null == m_searchLocationCabinet)
                {
                    m_searchLocationCabinet = this.getSearchLocationCabinet();
                }
                if (null != m_searchLocationCabinet)
                {
                    if (m_searchLocationCabinet.FileDirectReference)
                    {
                        return m_searchLocationCabinet.GetDirectReferencePath(i_fileItemWrapper.FileItem);
                    }
                    else
                    {
                        return m_searchLocationCabinet.GetNewCacheFile(i_fileItemWrapper, false);
                    }
                }
                return null;
            }
            catch (CDtDuplicatedException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exp, "MG_FLV_0019",
                                                                                               new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exp._ReturnCode) });
            }
            catch (CDtUnauthorizedAccessException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exp, CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(i_fileItemWrapper),
                                                                                               new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exp._ReturnCode) });
            }
            return null;
        }

        /// <summary>
        /// アイテムのキャビネットを取得する。
        /// </summary>
        /// <returns>期待されるアイテムのキャビネット、またはnullも返し得る。</returns>
        private CDtCabinet getSearchLocationCabinet()
        {
            CDtCabinet cabinet = null;
            CDtTreeItemViewModel searchLocation = GetSearchLocation(this.LogicViewModel.GetTargetAgent(DtBrowserType.Search));
            if (null != searchLocation)
            {
                cabinet = searchLocation.LogicalRootNode.ViewItem as CDtCabinet;
            }
            return cabinet;
        }

        /// <summary>
        /// Adds a separator only when the folder path lacks one, then appends the source name
        /// without its extension plus ConvertExtension. An existing file at that path is deleted so
        /// the converter starts from nothing; a failing delete throws to the caller.
        /// </summary>
        private string getConvertPdfFilePath(string i_sourceFilePath, string i_tempTransPdfFolderPath)
        {
            string fileName = System.IO.Path.GetFileNameWithoutExtension(i_sourceFilePath);

            string targetFilePath = i_tempTransPdfFolderPath;
            if (!targetFilePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                targetFilePath += System.IO.Path.DirectorySeparatorChar.ToString();
            }
            targetFilePath = targetFilePath + fileName + this.ConvertExtension;
            System.IO.Path.GetFullPath(targetFilePath);
            if (System.IO.File.Exists(targetFilePath))
            {
                System.IO.File.Delete(targetFilePath);
            }
            return targetFilePath;
        }


        /// <summary>
        /// ExtensionProprtyを取得する
        /// </summary>
        /// <param name="i_sourceItem">変換前のデータ</param>
        /// <returns>拡張プロパティリスト</returns>
        protected IList<CDtItemProperty> getUpdateFileItemExtendProperties(IDtViewItemInfo i_sourceItem)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                IList<CDtItemProperty> sourceItemProperty = null;

                CDtFileItemWrapper wrapper = i_sourceItem as CDtFileItemWrapper;
                if (null != wrapper)
                {
                    if (wrapper.IsSearchResult)
                    {
                        if (null != m_searchLocationCabinet && m_searchLocationCabinet.IsThereforeLibrary)
                        {
                            try
                            {
                                sourceItemProperty = m_searchLocationCabinet.GetItem(m_searchLocationCabinet.ExtensionProperties, null, wrapper.Item).ExtendProperties;
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            //文章構造を使用したキャビネットなどの場合で検索結果が複数のキャビネットから返される場合もあり
                            sourceItemProperty = wrapper.ExtendProperties;
                        }
                    }
                    else
                    {
                        sourceItemProperty = wrapper.ExtendProperties;
                    }
                }
                else
                {
                    CDtWorkingFolderItem workingFolderItem = i_sourceItem as CDtWorkingFolderItem;
                    if (null != workingFolderItem)
                    {
                        sourceItemProperty = workingFolderItem.ExtendProperties;
                    }
                }

                // 拡張プロパティが同じかどうかを判定する。
                bool isSameExtensionProperties = false;
                Dictionary<CDtItemProperty, CDtItemProperty> sameItemList = null;
                if (null != sourceItemProperty)
                {
                    if (i_sourceItem != null && !i_sourceItem.IsSearchResult)
                    {//本ファイルの場合は、全く同じ拡張プロパティ情報なので必ずOK
                        isSameExtensionProperties = true;
                    }
                    else
                    {
                        sameItemList = new Dictionary<CDtItemProperty, CDtItemProperty>();
                        List<CDtItemProperty> notSameKeyPropertyOfDestination = new List<CDtItemProperty>();
                        isSameExtensionProperties = CDtCopyMoveCheckCommon.CheckSameExtensionProperties(DtPropertyOwner.LIBRARY,
                                                                                                        sourceItemProperty,
                                                                                                        base.Cabinet.ExtensionProperties,
                                                                                                        sameItemList,
                                                                                                        notSameKeyPropertyOfDestination,
                                                                                                        false);
                    }
                }

                List<CDtItemProperty> items = new List<CDtItemProperty>();
                // When the properties do not match, or there are none, the returned list is empty
                // and nothing is carried over.
                if (isSameExtensionProperties)
                {
                    // 各プロパティのチェックをする。
                    foreach (CDtItemProperty targetProperty in sourceItemProperty)
                    {
                        // Page count and annotation properties are excluded, and so is any
                        // property that is not system-editable. Each kept property is cloned
                        // without its value, from the matched destination property when there is
                        // one, and then given the source value.
                        if (!"Selnevel.elroVo.TotalPages".Equals(targetProperty.Item, StringComparison.OrdinalIgnoreCase)
                        && !"Selnevel.elroVo.Annotation".Equals(targetProperty.Item, StringComparison.OrdinalIgnoreCase)
                        && !"Selnevel.elroVo.HasAnnotation".Equals(targetProperty.Item, StringComparison.OrdinalIgnoreCase)
                        && targetProperty.IsSystemEditable)
                        {
                            CDtItemProperty item = null;
                            if (null != sameItemList
                                && sameItemList.ContainsKey(targetProperty))
                            {
                                item = sameItemList[targetProperty].CloneExceptValue();
                            }
                            else
                            {
                                item = targetProperty.CloneExceptValue();
                            }
                            item.Value = targetProperty.Value;

                            items.Add(item);
                        }
                    }
                }

                return items;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 一時格納コマンド起動
        /// </summary>
        /// <param name="i_viewItemInfo">ノードリスト</param>
        /// <param name="i_isOverwrite">データ上書き判定フラグ</param>
        /// <param name="io_resultData">PDF変換結果</param>
        /// <returns>ループ判定</returns>
        private DtResultLoopType startImport(IDtViewItemInfo i_viewItemInfo, bool i_isOverwrite, CDtResultData io_resultData)
        {
            if (null == io_resultData)
            {
                return DtResultLoopType.Break;
            }

            if (this.Worker.CancellationPending)
            {
                io_resultData.Result = DtResultType.Cancel;
                return DtResultLoopType.Break;
            }

            if (this.IsShowCopyDialogBetweenUpload)
            {
                this.Worker.ReportProgress(0, Path.GetFileName(this.TargetFilePathList[0]));
            }

            // 格納処理開始のメッセージ出力
            int importCommandId = Convert.ToInt32(DtBusinessWorkerType.Import);
            // The import command is looked up from the navigation pane plug-ins. When it is an
            // action command, it gets a copy of this command's parameter with the ImportSync id.
            IDtSynchronizableBusinessWorker bussinessworker = base.LogicViewModel.PlugInManager.GetNavigationPanePlugInPointManager().GetCommand("CabinetPlugIn", importCommandId) as IDtSynchronizableBusinessWorker;
            if (null != bussinessworker as CDtActionCommandBase)
            {
                ((CDtActionCommandBase)bussinessworker).CommandParameter = CDtLogicViewModelUtility.CreateCommandParameter(this.CommandParameter, DtCommandId.ImportSync, this.CommandParameter.IsSync);
            }

            // The parameters are positional in an untyped list, so their order and count must stay
            // in step with what the import command reads. The file path is TargetFilePathList[0],
            // and the extended properties are computed here for the current item.
            System.Collections.ObjectModel.Collection<object> list = new System.Collections.ObjectModel.Collection<object>();
            list.Add(base.LogicViewModel);                                 // ロジックビューモデル
            list.Add(base.RootNode);                    // ノード
            list.Add(base.OwnerWindowInfo);             // 親ウィンドウ情報
            list.Add(new List<CDtTreeItemViewModel>() { base.NavigationTreeItem }); // ターゲットキャビネットのツリーアイテムビューモデル
            list.Add(new List<string>() { this.TargetFilePathList[0] });    // 登録するファイルのパス
            list.Add(this.NavigationTreeItem);
            list.Add(true);                             // Node選択判定フラグ
            list.Add(i_isOverwrite);                    // データ上書き判定フラグ
            list.Add(this.TargetInsertItem);              // 挿入先情報
            list.Add(this.ProgressDialog);              // PDF変換進捗画面
            list.Add(this.IsFilesFlg);                    // 複数フラグ
            list.Add(this.IsCheckInDialogAllYes);
            list.Add(this.IsFileCommentAll);
            list.Add(this.CheckInComment);
            list.Add(this.DisplayPropertyException);
            list.Add(getUpdateFileItemExtendProperties(i_viewItemInfo));
            list.Add(CategoryImporter);

            bussinessworker.Parameter = list;

            object[] data = bussinessworker.RunWorkerSync(i_isOverwrite) as object[];

            DtResultLoopType resultType = DtResultLoopType.Proceed;

            CDtResultData resultData = null;
            // 取得データのチェック
            if (null != data && data.Length == 8)
            {
                resultData = data[0] as CDtResultData;
            }
            if (null == resultData)
            {
                this.TargetInsertItem = null;
                throw new CDtBrowserImportException(string.Empty);
            }
            io_resultData.SetResultData(resultData);

            IList<CDtItem> items = data[1] as IList<CDtItem>;
            // No imported item means Break. Otherwise the first imported item becomes the next
            // insertion target and is recorded for selection afterwards.
            if (null == items || items.Count < 1)
            {
                resultType = DtResultLoopType.Break;
            }
            else
            {
                this.TargetInsertItem = data[2] as IDtViewItemInfo;
                this.UploadedItemList.Add(items[0]);
                this.IsUpdateFileListView = true;
                // The check-in choices, comment and property-error flag are kept for the next
                // item, so answers such as yes to all persist across the loop. Values of the wrong
                // type fall back to false or an empty string.
                this.IsCheckInDialogAllYes = data[3] is bool ? (bool)data[3] : false;
                this.IsFileCommentAll = data[4] is bool ? (bool)data[4] : false;
                this.CheckInComment = data[5] is string ? (string)data[5] : string.Empty;
                this.DisplayPropertyException = data[6] is bool ? (bool)data[6] : false;
                this.CategoryImporter = data[7] as CDtCategoryImporter;
            }

            // A failed import clears the overwrite path and ends the loop, even when items were
            // returned.
            if (!DtResultType.Success.Equals(io_resultData.Result))
            {
                this.OverwriteFullPath = string.Empty;
                resultType = DtResultLoopType.Break;
            }

            return resultType;
        }

        /// <summary>
        /// 削除確認ダイアログを表示する。
        /// </summary>
        /// <returns>true:成功 false:失敗</returns>
        private bool showDeleteOrOverwriteConfirmDialog()
        {
            bool isYesButton = false;
            bool isNotAskAgain = false;

            if (ConvertType.Equals(DtPdfConvertType.AllDocumentToOnePdf))
            {
                CDtMessageBoxResultData messageBoxResult = null;
                if (CDtUserSettings.SystemSettingXmlDocument.IsDeleteOrOverwriteOriginalFileMessage)
                {
                    if (DtReservedType.OverWriteOriginalFile.Equals(CDtUserSettings.SystemSettingXmlDocument.IsReservedConvertFile))
                    {
                        string fileName = string.Empty;
                        if (null != base.Cabinet &&
                            base.Cabinet.IsThereforeLibrary)
                        {
                            // Cabinets with IsThereforeLibrary set show the item summary for the
                            // overwrite path; other cabinets show the file name part of the path.
                            fileName = ((CDtCategory)base.Cabinet).GetSummary(OverwriteFullPath);
                        }
                        else
                        {
                            fileName = Path.GetFileName(this.OverwriteFullPath);
                        }

						messageBoxResult = base.LogicViewModel.Agent.Invoke(new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), base.OwnerWindowInfo.OwnerWindow, CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0315", new object[] { fileName })) as CDtMessageBoxResultData;
						if (messageBoxResult.MessageResult.Equals(DtMessageResult.Yes))
						{
							// Ticking the checkbox with Yes turns the prompt off for later runs;
							// the settings file is saved once at the end of the method.
							if (messageBoxResult.CheckBoxResult)
							{
								CDtUserSettings.SystemSettingXmlDocument.IsDeleteOrOverwriteOriginalFileMessage = false;
								isNotAskAgain = true;
							}
						}
						else
						{
							this.OverwriteFullPath = string.Empty;
						}
					}
                }

                if (DtReservedType.OverWrite.Equals(CDtUserSettings.SystemSettingXmlDocument.IsReservedConvertFile))
                {
                    if (CDtUserSettings.SystemSettingXmlDocument.IsDeleteOriginalFileMessage)
                    {
						if (null != base.Cabinet && base.Cabinet.IsThereforeLibrary)
						{
							messageBoxResult = base.LogicViewModel.Agent.Invoke(new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), base.OwnerWindowInfo.OwnerWindow, CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0364")) as CDtMessageBoxResultData;
						}
						else
						{
							// The file name shown is that of the converted output,
							// TargetFilePathList[0], so this must run while the output path is
							// still in the list.
							messageBoxResult = base.LogicViewModel.Agent.Invoke(new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), base.OwnerWindowInfo.OwnerWindow, CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0231", Path.GetFileName(TargetFilePathList[0]))) as CDtMessageBoxResultData;
						}
						if (messageBoxResult.MessageResult.Equals(DtMessageResult.Yes))
						{
							isYesButton = true;
							if (messageBoxResult.CheckBoxResult)
							{
								CDtUserSettings.SystemSettingXmlDocument.IsDeleteOriginalFileMessage = false;
								isNotAskAgain = true;
							}
						}
					}
					else
					{
						isYesButton = true;
					}

					if (!isYesButton)
					{
						this.OverwriteFullPath = string.Empty;
					}
                }

                if (isNotAskAgain)
                {
                    try
                    {
                        CDtUserSettings.SaveSystemSettingSettingFile();
                    }
                    catch (CDtBrowserXmlSaveException)
                    {
                        //保存失敗は無視する。
                    }
                }
            }
            return isYesButton;
        }

        /// <summary>
        /// 上書き元ファイルのアドレスを設定します。
        /// </summary>
        private void setOverwriteFullPath()
        {
            if (!ReservedFileType.Equals(DtReservedType.Reserve))
            {
                int targetIndex = -1;
                //店舗や、ライブラリの場合は、上書き元のファイル名は検索も出来ないし、上書きも出来ないので検索しない。
                if (null == base.Cabinet || !base.Cabinet.IsThereforeLibrary)
                {
                    string outputFile = Path.GetFileNameWithoutExtension(this.TargetViewItemInfoList[0].Address);
                    string targetFullPath = CDtBrowserPathUtility.ConcatSeparator(base.NavigationTreeItem.ViewItem.Address) + outputFile + ConvertExtension;
                    targetIndex = getOverwriteTargetIndex(targetFullPath);
                }
                // Cabinets with IsThereforeLibrary set skip the search, so the index stays -1 and
                // the OverWriteOriginalFile fallback below always applies to them.
                if (targetIndex != -1)
                {//チェックアウトチェックは呼び出し側でおこなう。
                    this.OverwriteFullPath = this.TargetViewItemInfoList[targetIndex].Address;
                }
                else
                {
                    // 上書き元ファイル名が一致したファイルが見つからない場合は、上書き元は無視する設定とする
                    if (ReservedFileType.Equals(DtReservedType.OverWriteOriginalFile))
                    {
                        m_isSameReserve = true;// 同じ動作にしたらReservedFileTypeがReservedFileType.Copyになって帰ってくるので、、、
                        this.OverwriteFullPath = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// 選択ファイルから一致したファイルのインデックスを返す。
        /// </summary>
        /// <param name="i_fullPath">上書き対象ファイルのフルパス</param>
        /// <returns>i_fullPathから取得した上書き対象ファイルのインデックス。-1:一致なし</returns>
        private int getOverwriteTargetIndex(string i_fullPath)
        {
            int targetIndex = -1;
            if (!string.IsNullOrEmpty(i_fullPath))
            {
                if (!ReservedFileType.Equals(DtReservedType.Reserve))
                {
                    int endIndex = 1;//OverWriteOriginalFile
                    if (ReservedFileType.Equals(DtReservedType.OverWrite))
                    {
                        endIndex = TargetViewItemInfoList.Count;
                    }
                    for (int i = 0; i < endIndex; ++i)
                    {
                        if (this.TargetViewItemInfoList[i].EqualsLocation(i_fullPath, StringComparison.OrdinalIgnoreCase))
                        {
                            targetIndex = i;
                            break;
                        }
                    }
                }
            }
            return targetIndex;
        }

        #endregion private
    }
}
