/*
 * Runs one drop onto an action folder icon as a background job that copies, moves or renames a
 * single file into the library location set for that folder. RunWorkerSync unpacks a nine- or
 * eight-entry argument collection, fixes the destination folder, builds a progress dialog, starts
 * the worker and waits; on the worker thread executeActionFolder resolves the library, classifies
 * the source as Inner, Outer or Import, connects cabinets, checks rights, uploads any
 * checkout-folder copy and then calls innerCopyMove, outerCopyMove or import. Every step reports
 * through the shared ResultData object, which helpers replace or merge into, and
 * executeActionFolder turns exceptions into error messages. Dialogs are shown through
 * LogicViewModel.Agent so the worker thread can wait for the answer. Overwrite answers, the
 * typed-in file name and the inner-move flags are kept in fields, so an answer given once is
 * reused for the rest of the run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.Lock;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;

#pragma warning disable 1591

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// OuterActionFolder バックグラウンド処理
    /// </summary>
    [CLSCompliant(false)]
    public class CDtOuterActionFolderBusinessWorker : CDtOuterOutputIconBusinessWorker, IDtSynchronizableBusinessWorker
    {
        #region DtInnerOuterType

        /// <summary>
        /// Where the source lies relative to the destination. The field starts at None. The
        /// eight-entry argument form sets Import directly, and checkInnerOuter or ConnectRootNode
        /// pick Inner or Outer. copyMove sends Inner to innerCopyMove and Outer to outerCopyMove;
        /// every other value, Import included, goes to import().
        /// </summary>
        private enum DtInnerOuterType
        {
            /// <summary>
            /// None
            /// </summary>
            None,

            /// <summary>
            /// 内部
            /// </summary>
            Inner,

            /// <summary>
            /// 外部
            /// </summary>
            Outer,

            /// <summary>
            /// インポート
            /// </summary>
            Import
        }

        #endregion

        #region メンバ変数

        /// <summary>
        /// Entry count of the argument collection that carries a source root location;
        /// RunWorkerSync reads indexes 0 to 8 in the order listed there.
        /// </summary>
        protected const int LIBRARY_ARGUMENT_NUM = 9;

        /// <summary>
        /// Entry count of the argument collection built from a local file path. This form has no
        /// source root location and marks the run as Import.
        /// </summary>
        protected const int OUTER_ARGUMENT_NUM = 8;

        /// <summary>
        /// Settings of the action folder that was dropped on. FolderPath gives the default
        /// destination, and IsNameChange, IsUseUserInput, IsUseBaseFileName, FileNameFormat and Id
        /// drive getCustomizeFileName and the name prompt.
        /// </summary>
        private CDtOuterActionFolderIconData m_actionFolderIconData;

        /// <summary>
        /// Starts as None and is fixed once per run before copyMove dispatches on it.
        /// </summary>
        private DtInnerOuterType m_innerOuterType;

        /// <summary>
        /// Wrapper of the destination folder (IconSettingLibraryData.ConvertedPath), used as the
        /// folder argument when GetCopyNameDestItem builds alternative names. innerCopyMove sets
        /// it; the copy and extension no-overwrite helpers create it lazily when it is still null,
        /// but renameNoOverwrite relies on innerCopyMove having set it.
        /// </summary>
        private IDtViewItemInfo m_pasteFolderItem;

        /// <summary>
        /// Text the user typed in the input-file-name dialog. Once it is non-null,
        /// getCustomizeFileName reuses it and does not prompt again while this worker lives.
        /// </summary>
        private string m_userInputFileName;

        /// <summary>
        /// True until the first inner-move attempt in outerCopyMove has finished. While it is true,
        /// an exception from that attempt switches to the outer upload path instead of being
        /// rethrown, and innerMove uses it to mark that the duplicate dialog has already been
        /// answered.
        /// </summary>
        private bool m_firstInnerMoveFlg = true;

        /// <summary>
        /// Set only by checkCanUseInnerMove, and only for a Move. When true, outerCopyMove first
        /// tries a cabinet-level innerMove before falling back to download and upload.
        /// </summary>
        private bool m_canInnerMove;

        /// <summary>
        /// Root the source is read from: RootNode for Inner and Import, or a separately connected
        /// root built from SourceRootLocation for Outer. Upload passes it to UpdateCheckoutMgnFile.
        /// </summary>
        private IDtRootItemInfo m_sourceRootItem;

        /// <summary>
        /// Once true, fileOverwriteConfirm stops showing dialogs and answers Proceed. It is set by
        /// an AllYes answer or whenever overwrite-save mode is off.
        /// </summary>
        private bool m_fileOverwriteDialogAllYesFlag;

        /// <summary>
        /// Last state of the dialog checkbox that asks for automatic renaming. When true, a
        /// duplicate is resolved by writing under a new name through the NoOverwrite helpers or the
        /// loop in uploadDuplicated, not by overwriting.
        /// </summary>
        private bool m_isCheckedFileOverwriteDialog;

        /// <summary>
        /// Used instead of m_isCheckedFileOverwriteDialog by uploadDuplicated when its caller
        /// passes the folder-confirmation flag. Only fileOverwriteConfirm sets it, to true, when
        /// overwrite-save mode is off.
        /// </summary>
        private bool m_isCheckedFolderOverwriteConfirmDialog;

        //ファイル重複ダイアログでＯＫを押した直後に2Threadで再度ダイアログスレッドを実行された時の防止機能
        private bool m_duplicatedDialogSelectedFlg;

        /// <summary>
        /// Folder passed to GetLibraryData and shown in the input-file-name dialog. RunWorkerSync
        /// sets it to the icon's FolderPath, or for CopyFile to the parent folder of the source
        /// address.
        /// </summary>
        private string m_destFolderPath = string.Empty;

        /// <summary>
        /// The raw local path from the eight-entry form, kept before it is converted to a location.
        /// import uploads from it, reads its size and time for the duplicate dialog, and deletes it
        /// after a completed Move.
        /// </summary>
        private string m_sourceFileDirectPath;

        /// <summary>
        /// Only import reads this. Any value other than DtOuterFileType.New makes getDestItem call
        /// ReleaseDocumentModel before the destination item is built.
        /// </summary>
        private DtOuterFileType m_outerFileType;

        #endregion 

        #region プロパティ

        /// <summary>
        /// アクションフォルダアイコンのデータ
        /// </summary>
        public CDtOuterActionFolderIconData ActionFolderIconData
        {
            get { return m_actionFolderIconData; }
            set { m_actionFolderIconData = value; }
        }

        /// <summary>
        /// 検出アイコン動作後にファイルを削除するか
        /// </summary>
        public bool IsNeedDelete
        {
            // Reset to false at the start of executeActionFolder and then set from Upload's return
            // value; rename also sets it to true under check-in management. When it is still true
            // after copyMove succeeds, the checkout-folder item for the source is deleted.
            get;
            set;
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtOuterActionFolderBusinessWorker()
        {
            // Subscribes the handlers once, before RunWorkerSync can start the worker. DoWork runs
            // the whole operation through executeActionFolder, ProgressChanged writes the reported
            // file name into the progress dialog, and RunWorkerCompleted refreshes the file list
            // after a CopyFile and closes the dialog.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                ProgressChanged += outerActionFolderRunWorkerProgressChangedEventHandler;

                DoWork += doOuterActionFolderWorkEventHandler;

                RunWorkerCompleted += outerActionFolderRunWorkerCompletedEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        #endregion

        #region イベントハンドラ

        /// <summary>
        /// 外部アクションフォルダドロップ用のワーカースレッド
        /// </summary>
        ///<param name="sender">送出オブジェクト</param>
        /// <param name="e">引数</param>
        private void doOuterActionFolderWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            // Worker-thread entry point. It stores the outcome of executeActionFolder in
            // ResultData so RunWorkerSync can return the same object after waiting.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                ResultData = executeActionFolder();
            }
            finally
            {
                // Assigned in finally so the completed handler receives a result object even if
                // executeActionFolder throws; in that case e.Result holds the ResultData that
                // RunWorkerSync created.
                e.Result = ResultData;

                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), "Result = {0}", ResultData.Result);
            }
        }

        /// <summary>
        /// 完了時ハンドラ
        /// </summary>
        /// <param name="sender">送出オブジェクト</param>
        /// <param name="e">パラメータ</param>
        private void outerActionFolderRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                // Only a CopyFile refreshes the list, because only that action writes back into
                // the folder being viewed, and rename stores the new location in DetailData.
                if (DtActionType.CopyFile.Equals(ActionType))
                {
                    CDtResultData resultData = e.Result as CDtResultData;
                    if (resultData != null)
                    {
                        if (DtResultType.Success.Equals(resultData.Result))
                        {
                            try
                            {
                                // Copy処理が完了した際に、FileListを更新する 自動更新処理
                                IDtBrowserRemotoObjectInterface browserRemotoObject = CDtBrowserUtility.GetBrowserRemotoObject();
                                if (browserRemotoObject != null &&
                                    browserRemotoObject.GetApplicationStatus() == DtApplicationStatus.Visible)
                                {
                                    // On a successful rename, DetailData holds the destination
                                    // location as a string. Any other type, or an empty string,
                                    // skips the refresh.
                                    string copyFilePath = resultData.DetailData as string;
                                    if (!string.IsNullOrEmpty(copyFilePath))
                                    {
                                        CDtDefines.Logger.LogComment(15u, "AutoUpdateFileListView:[{0}]", copyFilePath);

                                        // A refresh failure is caught below and only logged, so
                                        // the progress dialog is still closed and IsCompleted is
                                        // still set in finally.
                                        browserRemotoObject.AutoUpdateFileListView(copyFilePath, DtAutoUpdateType.BrowserUpdateCancel);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Swallowing here keeps a failed list refresh from turning a
                                // finished copy into an unhandled error in the completed handler.
                                CDtDefines.Logger.LogErrorException(ex);
                            }
                        }
                    }
                }
            }
            finally
            {
                // CreateProgressDialog makes a copy dialog for Copy and CopyFile and a move dialog
                // for Move, so at most one of these casts succeeds; with no dialog, neither branch
                // runs.
                CDtCopyDialog owner = ProgressDialog as CDtCopyDialog;
                CDtMoveDialog owner2 = ProgressDialog as CDtMoveDialog;
                if (owner != null)
                {
                    owner.Close();
                    owner = null;
                }
                else if (owner2 != null)
                {
                    owner2.Close();
                    owner2 = null;
                }

                // Set after the dialog is closed, so anything polling IsCompleted sees the dialog
                // already gone.
                IsCompleted = true;
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), "Result = {0}", ResultData.Result);
            }
        }

        /// <summary>
        /// 進捗更新要求を受けた時に、プログレスダイアログの表示を更新します。
        /// </summary>
        /// <param name="sender">イベント送出オブジェクト</param>
        /// <param name="e">パラメータ</param>
        private void outerActionFolderRunWorkerProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
        {
            if (e == null)
            {
                // Null arguments are routed through ValidateArgument instead of being dereferenced
                // directly.
                e = CDtBrowserUtility.ValidateArgument<ProgressChangedEventArgs>(e, "e");
            }

            // The exact runtime type is compared, so only these two dialog classes receive the
            // name; UserState is the file name passed to ReportProgress, for example "report.pdf".
            if (typeof(CDtCopyDialog).Equals(ProgressDialog.GetType()))
            {
                ((CDtCopyDialog)ProgressDialog).FileName = e.UserState as string;
            }
            else if (typeof(CDtMoveDialog).Equals(ProgressDialog.GetType()))
            {
                ((CDtMoveDialog)ProgressDialog).FileName = e.UserState as string;
            }
        }

        #endregion

        #region RunWorkerSync

        /// <summary>
        /// 外部アクションフォルダドロップ用同期処理
        /// </summary>
        /// <param name="i_argument">引数</param>
        /// <returns>実施結果</returns>
        public override object RunWorkerSync(object i_argument)
        {
            // Synchronous entry point. It stores the argument, unpacks it into the worker's
            // properties, starts the background work and blocks until it ends, then returns
            // ResultData.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                Parameter = i_argument;
                ResultData = new CDtResultData();

                // Nine entries: owner window, root item, source address, source root location,
                // action type, icon data, view model, release delegate, outer file type. Eight
                // entries drop the root location and carry a local file path at index 2. Any other
                // count assigns nothing in this block.
                Collection<object> paramList = Parameter as Collection<object>;

                if (paramList.Count == LIBRARY_ARGUMENT_NUM)
                {
                    OwnerWindow = paramList[0] as Window;
                    OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(OwnerWindow);
                    IDtRootItemInfo sourceItem = paramList[1] as IDtRootItemInfo;
                    SourceFileAddress = paramList[2] as string;
                    SourceRootLocation = paramList[3] as string;
                    ActionType = (DtActionType)paramList[4];
                    m_actionFolderIconData = paramList[5] as CDtOuterActionFolderIconData;
                    LogicViewModel = paramList[6] as CDtLogicViewModel;
                    ReleaseDocumentModelDelegate = paramList[7] as ReleaseDocumentModelDelegate;
                    m_outerFileType = (DtOuterFileType)paramList[8];

                    RootNode = sourceItem;
                    Cabinet = sourceItem as CDtCabinet;
                }
                else if (paramList.Count == OUTER_ARGUMENT_NUM)
                {
                    // Eight-entry form, used for a file coming from a local path: the action type
                    // and the rest of the entries sit one index earlier than in the nine-entry
                    // form.
                    OwnerWindow = paramList[0] as Window;
                    OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(OwnerWindow);
                    IDtRootItemInfo sourceItem = paramList[1] as IDtRootItemInfo;
                    m_sourceFileDirectPath = paramList[2] as string;
                    // The cabinet-style location is used for item lookups and dialogs, while
                    // m_sourceFileDirectPath keeps the original path for file-system work.
                    SourceFileAddress = CDtAbstractItemWrapperHelper.ConvertToLocation(paramList[2] as string);
                    m_innerOuterType = DtInnerOuterType.Import;
                    ActionType = (DtActionType)paramList[3];
                    m_actionFolderIconData = paramList[4] as CDtOuterActionFolderIconData;
                    LogicViewModel = paramList[5] as CDtLogicViewModel;
                    ReleaseDocumentModelDelegate = paramList[6] as ReleaseDocumentModelDelegate;
                    m_outerFileType = (DtOuterFileType)paramList[7];

                    RootNode = sourceItem;
                    Cabinet = sourceItem as CDtCabinet;
                }

                // Default destination is the folder configured on the icon; IconSettingLibraryData
                // is later looked up from this path.
                m_destFolderPath = m_actionFolderIconData.FolderPath;
                // A CopyFile writes next to its source, so the destination is the source's parent
                // folder. Example: "lib/docs/a.txt" loses everything from its last "/" and becomes
                // "lib/docs". An address with no "/" makes LastIndexOf return -1, and Remove(-1)
                // throws ArgumentOutOfRangeException.
                if (DtActionType.CopyFile.Equals(ActionType))
                {
                    string sourceFileAddress = SourceFileAddress.Trim();
                    sourceFileAddress = CDtBrowserPathUtility.RemoveLastSeparator(sourceFileAddress);
                    m_destFolderPath = sourceFileAddress.Remove(sourceFileAddress.LastIndexOf("/", StringComparison.OrdinalIgnoreCase));
                }

                // The dialog is built before the worker starts because executeActionFolder shows
                // it from the worker thread as its first step.
                ProgressDialog = CreateProgressDialog();

                // RunWorkerAsync starts the DoWork handler and Wait blocks this call until the
                // work has finished.
                RunWorkerAsync();

                Wait();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }

            // May be a different object from the one created above, because executeActionFolder
            // and its helpers replace ResultData.
            return ResultData;
        }

        /// <summary>
        /// 実行処理
        /// </summary>
        /// <returns>実行結果</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Will not fix in v3")]
        private CDtResultData executeActionFolder()
        {
            // Runs on the worker thread. Each stage ends the run as soon as ResultData is not
            // Success: resolve the library, refuse unsupported libraries, classify inner/outer,
            // connect cabinets, honour cancellation, upload a checkout copy, copy or move, then
            // delete the checkout copy. Exceptions anywhere become an Error result with a message
            // chosen by the catch clause.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
                IsNeedDelete = false;
                if (ProgressDialog != null)
                {
                    // Queued through the view model's Agent without waiting, so the worker
                    // continues while the UI thread shows the dialog.
                    LogicViewModel.Agent.BeginInvoke(DispatcherPriority.Send, new ShowBrowserDialogDelegate(ShowProgressDialog));
                }

                if (m_actionFolderIconData != null)
                {
                    // With no icon data, IconSettingLibraryData keeps whatever the base already
                    // held, and a null there ends the run with MG_ADR_0005.
                    IconSettingLibraryData = GetLibraryData(m_destFolderPath);
                }

                if (IconSettingLibraryData == null)
                {
                    ResultData.Result = DtResultType.Error;
                    ResultData.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_ADR_0005", CDtOutputBarException.GetErrorCode("161"));
                    return ResultData;
                }

                // When CDtCommonDataUtility.IsThererfore returns true for the library data, the
                // run stops with MG_OTB_0184 before anything is touched.
                if (CDtCommonDataUtility.IsThererfore(IconSettingLibraryData))
                {
                    ResultData.Result = DtResultType.Error;
                    ResultData.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0184", CDtOutputBarException.GetErrorCode("201"));
                    return ResultData;
                }

                // Uses the converted library path. It can set ResultData to Error when the source
                // already sits in that folder, which the next check turns into an early return.
                checkInnerOuter(IconSettingLibraryData.ConvertedPath);

                if (!DtResultType.Success.Equals(ResultData.Result))
                {
                    return ResultData;
                }

                // ResultData is replaced by the connection result, which also includes the
                // capability checks from CheckCapability.
                ResultData = ConnectRootNode();
                if (!DtResultType.Success.Equals(ResultData.Result))
                {
                    return ResultData;
                }

                // First cancellation point: nothing has been written yet, so the run ends as
                // Cancel with no message.
                if (CancellationPending)
                {
                    ResultData.Result = DtResultType.Cancel;
                    ResultData.ErrorMessageData = null;
                    return ResultData;
                }

                // Upload returns true only when a Move checked in a checkout-folder copy; it may
                // also replace ResultData with a Cancel or Error from the pre-upload step.
                IsNeedDelete = Upload(null);
                if (!DtResultType.Success.Equals(ResultData.Result))
                {
                    return ResultData;
                }

                try
                {
                    // Second cancellation point, after a possible checkout upload and before the
                    // actual copy or move.
                    if (CancellationPending)
                    {
                        ResultData.Result = DtResultType.Cancel;
                        ResultData.ErrorMessageData = null;
                        return ResultData;
                    }

                    copyMove();

                    // Only Error and Cancel stop here; any other result lets the checkout clean-up
                    // below run.
                    if (DtResultType.Error.Equals(ResultData.Result) || DtResultType.Cancel.Equals(ResultData.Result))
                    {
                        return ResultData;
                    }

                    // The checkout-folder copy is deleted only after copyMove has succeeded, so a
                    // failed copy or move leaves it in place.
                    if (IsNeedDelete)
                    {
                        DeleteCheckoutFolderItem(CDtFileItemWrapper.CreateInstance(CDtCommonDataUtility.CreateFileItem(SourceFileAddress)));
                    }
                }
                catch (CDtOutputBarException outputbarException)
                {
                    // Fills in a code and MG_FLV_0019 message only when the exception arrives
                    // without an error code, then rethrows it to the outer catch clauses below.
                    if (string.IsNullOrEmpty(outputbarException.ErrorCode))
                    {
                        outputbarException.ErrorCode = CDtOutputBarException.GetErrorCode(outputbarException);
                        outputbarException.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_FLV_0019", outputbarException.ErrorCode);
                    }
                    // Rethrow keeps the original stack for the outer handlers, which write the
                    // message into ResultData.
                    throw;
                }
            }
            catch (PathTooLongException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Error;
                ResultData.ErrorType = DtResultErrorType.SystemError;
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0093", CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Error;
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
            }
            catch (CDtInvalidItemNameException ex)
            {
                // The validation exceptions below already carry a display message, which is copied
                // as-is with ErrorType Error.
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Error;
                ResultData.ErrorType = DtResultErrorType.Error;
                ResultData.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtInvalidTitleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Error;
                ResultData.ErrorType = DtResultErrorType.Error;
                ResultData.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtInvalidVersionCommentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Error;
                ResultData.ErrorType = DtResultErrorType.Error;
                ResultData.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtTextMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Error;
                ResultData.ErrorType = DtResultErrorType.Error;
                CDtMessageData newCheckOutMsgData;
                // A positive version-comment limit means the comment was too long (MG_FLV_0094);
                // otherwise the folder and file name limits are reported together (MG_FLV_0049).
                if (ex.VersionCommentMaxLength > 0)
                {
                    newCheckOutMsgData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0094", ex.VersionCommentMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }
                else
                {
                    newCheckOutMsgData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0049", ex.FolderNameMaxLength, ex.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }
                ResultData.ErrorMessageData = newCheckOutMsgData;
            }
            catch (CDtAddressMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Error;
                ResultData.ErrorType = DtResultErrorType.Error;
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0046", ex.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Error;
                ResultData.ErrorType = DtResultErrorType.SystemError;
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
            }
            catch (CDtInvalidExtendPropertyException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Error;
                ResultData.ErrorType = DtResultErrorType.Error;
                ResultData.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtTextRangeOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Error;
                ResultData.ErrorType = DtResultErrorType.Error;
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0252", CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtNumberRangeOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Error;
                ResultData.ErrorType = DtResultErrorType.Error;
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0252", CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtNumberDigitOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Error;
                ResultData.ErrorType = DtResultErrorType.Error;
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0252", CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtDateTimeRangeOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Error;
                ResultData.ErrorType = DtResultErrorType.Error;
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0252", CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtDBLockedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Error;
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDirectoryTooDeepException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Error;
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0221", ex.MaxDepth, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtPdfLockedException ex)
            {
                // Thrown by executeItemLock with a ready-made result, which replaces ResultData as
                // a whole; it is not logged again here.
                ResultData = ex.PdfLockedResult;
            }
            catch (CIwException ex)
            {
                // Catches the remaining CIwException types; SetScenarioCommonErrorMessage chooses
                // the message using the destination Cabinet.
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Error;

                CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, ResultData, Cabinet);
            }
            catch (WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // The helper fills both the result and the message from the web exception.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, ResultData, 3);
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // The out-of-memory message is built with DtActionType.Copy cast to int, whatever
                // the actual action type.
                CDtMessageDataCommon.SetOutOfMemoryMessage(ResultData, null, LogicViewModel, (int)DtActionType.Copy);
            }
            catch (ArgumentException ex)
            {
                // Also catches derived types such as ArgumentNullException that are not matched by
                // the more specific clauses above.
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Error;
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
            }
            catch (Exception ex)
            {
                // Last resort for anything unmatched, reported as an unexpected drag-and-drop
                // failure with code 011.
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Error;
                //想定外エラー ドラッグドロップ失敗// エラー内容:{0}
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), "Result = {0}", ResultData.Result);
            }

            return ResultData;
        }

        #endregion

        #region ProgressDialog関連

        /// <summary>
        /// 進捗ダイアログ取得
        /// </summary>
        /// <returns>進捗ダイアログ</returns>
        protected override CDtDialogBase CreateProgressDialog()
        {
            // Returns null for any action type other than Copy, CopyFile or Move;
            // executeActionFolder then skips showing a dialog.
            CDtDialogBase dialog = null;

            // Copy dialog arguments: index 2 is the cancel handler, index 3 this worker, index 4 a
            // localized message; indexes 0 and 1 stay null. Copy and CopyFile only differ in the
            // message and title resources.
            if (DtActionType.Copy.Equals(ActionType) || DtActionType.CopyFile.Equals(ActionType))
            {
                object[] arguments = new object[] { null, null, new RoutedEventHandler(ProgressDialogCancelButtonClickEventHandler), this, null };
                string title = null;
                if (DtActionType.Copy.Equals(ActionType))
                {
                    arguments[4] = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0001");
                    title = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0002");
                }
                else
                {
                    arguments[4] = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0042");
                    title = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0043");
                }

                CDtDialogData dialogData = new CDtDialogData(OwnerWindow, title, null, arguments);
                dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), dialogData) as CDtCopyDialog;
            }
            else if (DtActionType.Move.Equals(ActionType))
            {
                // The move dialog receives only four arguments and no title.
                CDtDialogData dialogData = new CDtDialogData(OwnerWindow, null, null, new object[] { null, null, new RoutedEventHandler(ProgressDialogCancelButtonClickEventHandler), this });
                dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtMoveDialog), dialogData) as CDtMoveDialog;
            }

            return dialog;
        }

        #endregion

        #region 情報取得、操作及びチェック関係

        /// <summary>
        /// ルートのノードと接続する
        /// </summary>
        /// <returns>実施結果</returns>
        protected override CDtResultData ConnectRootNode()
        {
            //// 基底クラスの接続処理を実施
            CDtResultData validationResultData = base.ConnectRootNode();

            // A failed base connection is returned unchanged, before any inner/outer decision is
            // made.
            if (!DtResultType.Success.Equals(validationResultData.Result))
            {
                return validationResultData;
            }

            // Only classifies here when checkInnerOuter has not already done so. A source address
            // starting with this cabinet's ID (compared ignoring case) is Inner; anything else is
            // Outer.
            if (DtInnerOuterType.None.Equals(m_innerOuterType))
            {
                string cabinetId = CDtBrowserPathUtility.ConcatSeparator(Cabinet.CabinetID);

                if (!SourceFileAddress.StartsWith(cabinetId, StringComparison.OrdinalIgnoreCase))
                {
                    m_innerOuterType = DtInnerOuterType.Outer;
                }
                else
                {
                    m_innerOuterType = DtInnerOuterType.Inner;
                }
            }

            // Inner and Import read from the destination's own root; only Outer has to connect a
            // second root.
            if (DtInnerOuterType.Inner.Equals(m_innerOuterType) || DtInnerOuterType.Import.Equals(m_innerOuterType))
            {
                m_sourceRootItem = RootNode;
            }
            else if (DtInnerOuterType.Outer.Equals(m_innerOuterType))
            {
                // The source root is built from SourceRootLocation and connected separately; a
                // failed connection returns its result at once.
                m_sourceRootItem = GetRootItemInfo(SourceRootLocation);
                validationResultData = ConnectCabinet(m_sourceRootItem);
                if (!DtResultType.Success.Equals(validationResultData.Result))
                {
                    return validationResultData;
                }

                // A fresh result object is passed so a lookup failure cannot overwrite
                // validationResultData; a null cabinet is reported with code 121 as a system
                // error.
                SourceCabinet = CDtCabinetGetListCommon.GetCabinetFromPath(SourceFileAddress, m_sourceRootItem, OwnerWindowInfo, LogicViewModel, new CDtResultData());
                if (null == SourceCabinet)
                {
                    CDtDefines.Logger.LogComment(15u, "It failed in the acquisition of CDtCabinet. {0} at {1}", SourceRootLocation, GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
                    validationResultData.Result = DtResultType.Error;
                    validationResultData.ErrorType = DtResultErrorType.SystemError;
                    validationResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("121"));
                    return validationResultData;
                }
            }

            // Runs for every classification. A failure is copied into validationResultData so
            // callers see one combined result.
            CDtResultData capabilityCheckData = CheckCapability();
            if (!DtResultType.Success.Equals(capabilityCheckData.Result))
            {
                validationResultData.SetResultData(capabilityCheckData);
            }

            return validationResultData;
        }

        /// <summary>
        /// 権限のチェック
        /// </summary>
        /// <returns>実施結果</returns>
        protected override CDtResultData CheckCapability()
        {
            // Starts as Success. The first check does not return, so when both checks fail the
            // second message (source cabinet, code 091) replaces the first.
            CDtResultData capabilityCheckData = new CDtResultData(DtResultType.Success);

            // The destination must allow uploads for any action type.
            if (Cabinet != null && !Cabinet.CanUpload)
            {
                capabilityCheckData.Result = DtResultType.Error;
                capabilityCheckData.ErrorType = DtResultErrorType.SystemError;
                string cabinetName = CDtBrowserErrorCodeManager.Instance.GetProperty("081");
                capabilityCheckData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0273", cabinetName);
            }

            // Only a Move needs the source cabinet to allow move or delete; a null SourceCabinet
            // (Inner or Import) skips the check.
            if (SourceCabinet != null && !SourceCabinet.CanMoveDelete && DtActionType.Move.Equals(ActionType))
            {
                capabilityCheckData.Result = DtResultType.Error;
                capabilityCheckData.ErrorType = DtResultErrorType.Error;

                // {0}キャビネット
                string cabinteName = CDtBrowserErrorCodeManager.Instance.GetProperty("091");
                capabilityCheckData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0275", cabinteName);
                return capabilityCheckData;
            }

            return capabilityCheckData;
        }

        /// <summary>
        /// チェックアウトフォルダにファイルがある場合はアップロードする
        /// </summary>
        /// <param name="i_uploadProperties">引数</param>
        /// <returns>実施結果</returns>
        protected override bool Upload(IList<CDtItemProperty> i_uploadProperties)
        {
            // Acts only when the source has a copy in the checkout folder. It uploads that copy to
            // the cabinet it belongs to, then either checks it in (Move) or updates the checkout
            // management file (Copy). It returns true only for a Move on a check-in managed
            // cabinet.
            bool isCheckoutFileUploadComplete = false;
            // No checkout-folder copy means nothing to upload, and the method returns false with
            // ResultData untouched.
            if (CDtAutoCheckInUtility.IsExistCheckoutFolder(SourceFileAddress))
            {
                DtFileItemBind fileInfo = CDtAutoCheckInUtility.FindFileItemBind(SourceFileAddress);
                CDtFileItem sourceItem = CDtCommonDataUtility.CreateFileItem(SourceFileAddress);

                // Defaults to the destination cabinet. When the copy's cabinet ID differs from it,
                // the source cabinet is used if the ID matches SourceRootLocation or the source
                // cabinet's ID; any other ID is an error with code 151. With no SourceCabinet, the
                // destination is kept.
                CDtCabinet uploadCabinet = Cabinet;
                if (!fileInfo.CabinetId.Equals(Cabinet.CabinetID, StringComparison.OrdinalIgnoreCase) && SourceCabinet != null)
                {
                    if (fileInfo.CabinetId.Equals(SourceRootLocation) || fileInfo.CabinetId.Equals(SourceCabinet.CabinetID, StringComparison.OrdinalIgnoreCase))
                    {
                        uploadCabinet = SourceCabinet;
                    }
                    else
                    {
                        ResultData.Result = DtResultType.Error;
                        ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("151"));
                        return isCheckoutFileUploadComplete;
                    }
                }

                try
                {
                    // The item is fetched again so the pre-upload step sees the cabinet's current
                    // data; ResultData is replaced by the pre-upload result.
                    sourceItem = uploadCabinet.GetItem(null, null, sourceItem) as CDtFileItem;
                    ResultData = CDtAutoCheckInDMS.PreUploadFromCheckoutFolder(OwnerWindowInfo, LogicViewModel, uploadCabinet, sourceItem);
                    if (DtResultType.Cancel.Equals(ResultData.Result) || DtResultType.Error.Equals(ResultData.Result))
                    {
                        return isCheckoutFileUploadComplete;
                    }
                }
                catch (CDtItemNotFoundException itemNotFoundException)
                {
                    // A missing item is only logged, and the upload below goes ahead with the item
                    // built from the address.
                    CDtDefines.Logger.LogErrorException(itemNotFoundException);
                }

                //存在する場合はアップロード
                uploadCabinet.Upload(fileInfo.Path, sourceItem, true, false, null, true, null, false, null);

                // Without check-in management, the upload alone is the whole job and the method
                // returns false.
                if (uploadCabinet.CheckinManagement)
                {
                    if (DtActionType.Move.Equals(ActionType))
                    {
                        DoCheckIn(sourceItem, this.SourceFileAddress, uploadCabinet, ResultData, false);

                        isCheckoutFileUploadComplete = true;
                    }
                    else if (DtActionType.Copy.Equals(ActionType))
                    {
                        sourceItem = uploadCabinet.GetItem(null, null, sourceItem) as CDtFileItem;
                        ResultData = CDtAutoCheckInUtility.UpdateCheckoutMgnFile(m_sourceRootItem, uploadCabinet, sourceItem, fileInfo.Path);
                    }
                }
            }

            // A Copy under check-in management still returns false, so the checkout-folder copy is
            // kept after the copy.
            return isCheckoutFileUploadComplete;
        }

        /// <summary>
        /// 外部/内部コピーモードのチェック
        /// </summary>
        /// <param name="destFolderPath">コピー先
        /// フォルダパス</param>
        private void checkInnerOuter(string destFolderPath)
        {
            // Import was fixed by RunWorkerSync and is not reclassified.
            if (DtInnerOuterType.Import.Equals(m_innerOuterType))
            {
                return;
            }

            string destLocation = CDtBrowserPathUtility.ConcatSeparator(destFolderPath);

            // A Copy or Move into the folder the source already sits in is refused with
            // MG_FLV_0268; CopyFile skips this because it targets that folder on purpose.
            if (!DtActionType.CopyFile.Equals(ActionType) && checkSameItem(destFolderPath))
            {
                ResultData.Result = DtResultType.Error;
                ResultData.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_FLV_0268", CDtOutputBarException.GetErrorCode("001"));
                return;
            }

            string srcLocation = CDtBrowserPathUtility.ConcatSeparator(SourceRootLocation);

            // Prefix test ignoring case on the separator-terminated locations. Example: source
            // root "lib1/" and destination "lib1/sub/" give Inner, while "lib2/sub/" gives Outer.
            if (destLocation.StartsWith(srcLocation, StringComparison.OrdinalIgnoreCase))
            {
                m_innerOuterType = DtInnerOuterType.Inner;
            }
            else
            {
                m_innerOuterType = DtInnerOuterType.Outer;
            }
        }

        /// <summary>
        /// コピー／移動
        /// </summary>
        private void copyMove()
        {
            // Inner and Outer have their own paths; every other value, Import included, uploads a
            // local file through import().
            if (DtInnerOuterType.Inner.Equals(m_innerOuterType))
            {
                innerCopyMove();
            }
            else if (DtInnerOuterType.Outer.Equals(m_innerOuterType))
            {
                outerCopyMove();
            }
            else
            {
                import();
            }
        }

        /// <summary>
        /// 内部コピー／移動
        /// </summary>
        private void innerCopyMove()
        {
            // ソースアイテムを取得
            CDtItem sourceItemLocation = CDtCommonDataUtility.CreateItem(SourceFileAddress);
            // Inner sources are read from RootNode, the same root as the destination.
            CDtItem sourceItem = RootNode.GetItem(null, null, sourceItemLocation);

            string destFullPath = CDtBrowserPathUtility.ConcatSeparator(IconSettingLibraryData.ConvertedPath) + sourceItem.FileLeafName;

            //デスティネーションアイテムの作成
            CDtItem destItem = getDestItem(destFullPath, 0, DtItemType.FILE);

            // destItem is null only when a name prompt was cancelled; otherwise the progress
            // dialog shows the destination file name.
            if (destItem != null)
            {
                ReportProgress(0, Path.GetFileName(destItem.Location));
            }

            // With renaming on, a cancelled name prompt becomes Cancel, and the new name must pass
            // two name checks before anything is written.
            if (m_actionFolderIconData.IsNameChange)
            {
                // ファイル名の変更を行なう場合、拡張子を持たない項目の判定を行わないと、
                // コーナー変換時にフォルダ名が拡張子のないファイルとして変換されてしまうため、
                // アクションフォルダにフォルダ名を変更する設定の追加はしない

                if (destItem == null)
                {
                    ResultData.Result = DtResultType.Cancel;
                    return;
                }

                // 登録禁止特殊文字チェック実行
                CDtResultData nameResultData = CDtBrowserCheckUtility.CheckItemNameEqualsTrush(Path.GetFileName(destItem.Location));
                // A name that fails CheckItemNameEqualsTrush stops the run with that check's
                // error.
                if (DtResultType.Error.Equals(nameResultData.Result))
                {
                    ResultData.SetResultData(nameResultData);
                    return;
                }

                // セイトン用Faxはファイル名変更不可
                CDtResultData seitonFilenameResult = CDtBrowserCheckUtility.CheckItemNameEqualsSeitonFaxConfigFile(destItem.Location, destItem.FileType);
                // The configuration-file name check also receives the file type and stops the run
                // on Error.
                if (DtResultType.Error.Equals(seitonFilenameResult.Result))
                {
                    ResultData.SetResultData(seitonFilenameResult);
                    return;
                }
            }

            //ドラッグ元とドロップ先が同じかどうか
            if ((DtActionType.CopyFile.Equals(ActionType)) && (SourceFileAddress.Equals(destItem.Location)))
            {
                //ドロップ先に同じファイルが発生します。

                ResultData.Result = DtResultType.Error;
                // A CopyFile whose destination location equals the source location would copy the
                // file onto itself, so it is reported as error MG_FLV_0383 with the source-folder
                // wording (code 051).
                ResultData.ErrorType = DtResultErrorType.Error;
                string srcFolderName = CDtBrowserErrorCodeManager.Instance.GetProperty("051");
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0383", srcFolderName);
                return;
            }

            // Stored for the no-overwrite helpers, which build alternative names inside this
            // folder.
            CDtFolderItem pasteFolderItem = CDtCommonDataUtility.CreateFolderItem(IconSettingLibraryData.ConvertedPath);
            m_pasteFolderItem = CDtFolderItemWrapper.CreateInstance(pasteFolderItem);

            // Copy and Move use the cabinet's inner operations; every other action type, CopyFile
            // included, renames the item in place.
            if (DtActionType.Copy.Equals(ActionType))
            {
                innerCopy(sourceItem, destItem);
            }
            else if (DtActionType.Move.Equals(ActionType))
            {
                innerMove(sourceItem, destItem);
            }
            else
            {
                rename(sourceItem, destItem);
            }
        }

        /// <summary>
        /// 内部コピーを行う
        /// </summary>
        /// <param name="i_sourceItem">コピー元アイテム</param>
        /// <param name="io_destItem">コピー先のアイテム</param>
        private void innerCopy(CDtItem i_sourceItem, CDtItem io_destItem)
        {
            // Tries the cabinet copy without overwriting first; a duplicate then leads to a
            // confirmation dialog and either a copy under a new name or a second copy with
            // overwrite.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                // The third argument is false here and true in the retry below, which runs only
                // after the user has agreed.
                Cabinet.InnerCopy(i_sourceItem, io_destItem, false, this.LogicViewModel, null);
            }
            catch (CDtDuplicatedAndRenamedException duplicatedAndRenamedException)
            {
                CDtDefines.Logger.LogErrorException(duplicatedAndRenamedException);

                // The cabinet already chose another name; the exception's location becomes the
                // destination item.
                io_destItem = CDtCommonDataUtility.CreateItem(duplicatedAndRenamedException.RenamedItemLocation, DtItemType.FILE);
            }
            catch (CDtDuplicatedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                //コピー先フォルダ内にアイテム名と種別の重複を検知しました。
                if (!isSameFileType(io_destItem, ProgressDialog))
                {
                    return;
                }

                // Any answer other than Proceed, whether Skip or Break, marks the run Canceled
                // here.
                DtResultLoopType result = this.fileOverwriteConfirm(i_sourceItem, io_destItem, true, false, Cabinet);
                if (!result.Equals(DtResultLoopType.Proceed))
                {
                    ResultData.Result = DtResultType.Cancel;
                    return;
                }

                // 複合された場合に、「すべてはいを選択」かどうか
                if (m_isCheckedFileOverwriteDialog)
                {
                    // A non-empty glossary makes innerCopyMoveNoOverwrite copy rather than move,
                    // starting at trial number 1.
                    io_destItem = innerCopyMoveNoOverwrite(i_sourceItem, LogicViewModel.Agent.FindResource("GL_FLV_0013_0002") as string);
                }
                else
                {
                    //コピー先フォルダ内にアイテム名と種別の重複を検知しました。
                    Cabinet.InnerCopy(i_sourceItem, io_destItem, true, this.LogicViewModel, null);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 内部ムーブを行う
        /// </summary>
        /// <param name="i_sourceItem">ムーブ元アイテム</param>
        /// <param name="io_destItem">ムーブ先のアイテム</param>
        private void innerMove(CDtItem i_sourceItem, CDtItem io_destItem)
        {
            // Same flow as innerCopy but with InnerMove. The dialog is owned by OwnerWindow and
            // the source cabinet is SourceCabinet, because this path is also used from
            // outerCopyMove.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                Cabinet.InnerMove(i_sourceItem, io_destItem, false, this.LogicViewModel, null);
            }
            catch (CDtDuplicatedAndRenamedException duplicatedAndRenamedException)
            {
                CDtDefines.Logger.LogErrorException(duplicatedAndRenamedException);

                io_destItem = CDtCommonDataUtility.CreateItem(duplicatedAndRenamedException.RenamedItemLocation, DtItemType.FILE);
            }
            catch (CDtDuplicatedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                //コピー先フォルダ内にアイテム名と種別の重複を検知しました。
                if (!isSameFileType(io_destItem, OwnerWindow))
                {
                    return;
                }

                // SourceCabinet is null for Inner moves, in which case the dialog uses the source
                // item as given.
                DtResultLoopType result = this.fileOverwriteConfirm(i_sourceItem, io_destItem, true, false, SourceCabinet);

                //一つのフォルダのみ通す為の処理
                if (m_firstInnerMoveFlg == true)
                {
                    // Records that the duplicate dialog has been answered during the first inner
                    // move. If that move still fails and outerCopyMove falls back to uploading,
                    // uploadDuplicated skips asking again; outerCopyMove clears the flag in its
                    // finally.
                    m_duplicatedDialogSelectedFlg = true;
                }

                if (!result.Equals(DtResultLoopType.Proceed))
                {
                    ResultData.Result = DtResultType.Cancel;
                    return;
                }

                // 複合された場合に、「すべてはいを選択」かどうか
                if (m_isCheckedFileOverwriteDialog)
                {
                    // An empty glossary makes the helper move instead of copy and start naming at
                    // trial number 2.
                    io_destItem = innerCopyMoveNoOverwrite(i_sourceItem, string.Empty);
                }
                else
                {
                    //コピー先フォルダ内にアイテム名と種別の重複を検知しました。
                    Cabinet.InnerMove(i_sourceItem, io_destItem, true, this.LogicViewModel, null);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// リネームを行う
        /// </summary>
        /// <param name="i_sourceItem">リネーム元アイテム</param>
        /// <param name="io_destItem">リネーム先のアイテム</param>
        private void rename(CDtItem i_sourceItem, CDtItem io_destItem)
        {
            // Renames the source in place through its name property. Under check-in management on
            // a non-direct-reference cabinet, it checks in on success or undoes the checkout on
            // failure. On success it records the new location for the list refresh.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                bool isUploadCompleted = false;
                try
                {
                    // The list holds only the name property, set from the destination's file name
                    // without extension.
                    IList<CDtItemProperty> namePropertyList = createNamePropertyList(io_destItem);

                    updateItemProperties(i_sourceItem, ref io_destItem, namePropertyList);

                    isUploadCompleted = true;
                }
                finally
                {
                    // Runs in finally, so a failed rename still releases the checkout before the
                    // exception propagates.
                    if (Cabinet != null && !Cabinet.FileDirectReference && Cabinet.CheckinManagement)
                    {
                        if (isUploadCompleted)
                        {
                            DoCheckIn(io_destItem, i_sourceItem.Location, Cabinet, ResultData, false);
                        }
                        else
                        {
                            // ロールバックのタイミングで、UndoCheckoutを行う。
                            Cabinet.UndoCheckOut(i_sourceItem);
                        }

                        // Set on both branches, so executeActionFolder deletes the checkout-folder
                        // copy after this rename.
                        IsNeedDelete = true;
                    }
                }

                // DetailData is read by the completed handler to refresh the file list at the new
                // location.
                if (DtResultType.Success.Equals(ResultData.Result))
                {
                    ResultData.DetailData = io_destItem.Location;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// ファイル属性の更新を行なう
        /// </summary>
        /// <param name="i_sourceItem">更新元アイテム</param>
        /// <param name="io_destItem">更新先アイテム</param>
        /// <param name="i_updatePropertyList">更新属性リスト</param>
        private void updateItemProperties(CDtItem i_sourceItem, ref CDtItem io_destItem, IList<CDtItemProperty> i_updatePropertyList)
        {
            // Renames through UpdateItemProperties. On a duplicate name it asks the user, then
            // either picks a free name or moves over the existing item; io_destItem is by
            // reference so rename sees the final name.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                Cabinet.UpdateItemProperties(i_sourceItem, i_updatePropertyList, LogicViewModel);
            }
            catch (CDtDuplicatedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // When types differ, isSameFileType has already shown a warning and this method
                // returns without changing the result.
                if (!isSameFileType(io_destItem, OwnerWindow))
                {
                    return;
                }

                //コピー先フォルダ内にアイテム名と種別の重複を検知しました。
                DtResultLoopType result = fileOverwriteConfirm(i_sourceItem, io_destItem, true, false, SourceCabinet);
                if (!result.Equals(DtResultLoopType.Proceed))
                {
                    // Only Break, from a No answer or a pending cancel, marks the run Canceled.
                    // Skip, from the Cancel button, returns and leaves the result unchanged.
                    if (result.Equals(DtResultLoopType.Break))
                    {
                        ResultData.Result = DtResultType.Cancel;
                    }
                    return;
                }

                // 複合された場合に、「すべてはいを選択」かどうか
                if (m_isCheckedFileOverwriteDialog)
                {
                    // renameNoOverwrite needs m_pasteFolderItem, which innerCopyMove sets before
                    // calling rename.
                    io_destItem = renameNoOverwrite(i_sourceItem);
                }
                else
                {
                    //コピー先フォルダ内にアイテム名と種別の重複を検知しました。
                    Cabinet.InnerMove(i_sourceItem, io_destItem, true, this.LogicViewModel, null);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// ユーザー指定属性（リネーム）用属性リスト作成
        /// </summary>
        /// <param name="i_destItem">追加先アイテム</param>
        /// <returns>属性リスト</returns>
        private IList<CDtItemProperty> createNamePropertyList(CDtItem i_destItem)
        {
            // Copies the cabinet's single name property definition without its value. Single
            // throws when there is no such property or more than one.
            CDtItemProperty nameProperty = Cabinet.BasicProperties.Single((CDtItemProperty x) => { return x.Item == "Selnevel.elroVo.Name"; }).CloneExceptValue();
            // Example: "lib/docs/report.pdf" gives "report"; the extension is not part of the name
            // value.
            nameProperty.Value = Path.GetFileNameWithoutExtension(i_destItem.Location);

            // GetFileNameWithoutExtension drops a trailing dot, so "memo." would become "memo";
            // appending "." keeps the name as typed.
            if (i_destItem.Location.EndsWith(".", StringComparison.OrdinalIgnoreCase))
            {
                nameProperty.Value += ".";
            }

            return new List<CDtItemProperty>() { nameProperty };
        }

        /// <summary>
        /// 外部から（処理対象とV-Finderが異なる）コピー／移動を行う
        /// </summary>
        private void outerCopyMove()
        {
            // Handles a source in another root. After the checks it uses the extension function, a
            // cabinet inner move, or a download-and-upload; for a Move the last path locks or
            // checks out the source and deletes it after a completed paste.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
                // ResultData is replaced by the check result, and nothing else happens unless that
                // is Success.
                ResultData = checkMultipleFileFolders();

                if (DtResultType.Success.Equals(ResultData.Result))
                {
                    //デスティネーションアイテムの作成
                    CDtItem destItem = getDestItem(SourceFileAddress, 0, DtItemType.FILE);
                    // Null here means the user cancelled the file-name prompt.
                    if (destItem == null)
                    {
                        ResultData.Result = DtResultType.Cancel;
                        return;
                    }

                    ReportProgress(0, Path.GetFileName(destItem.Location));
                    // Decided by CheckCanUseExtensionFunction inside checkMultipleFileFolders.
                    if (CanUseExtensionFunction)
                    {
                        extensionPasteFile(false, ResultData);
                    }
                    else
                    {
                        // 検出対象がASの内部にある場合
                        if (m_canInnerMove)
                        {
                            // The first failure of the inner move turns m_canInnerMove off so the
                            // outer path below runs instead. m_firstInnerMoveFlg is cleared in
                            // finally, so a later failure is rethrown.
                            try
                            {
                                CDtItem sourceItemLocation = CDtCommonDataUtility.CreateItem(SourceFileAddress);
                                CDtItem sourceItem = SourceCabinet.GetItem(null, null, sourceItemLocation);
                                innerMove(sourceItem, destItem);
                            }
                            catch (Exception)
                            {
                                // An inner move that returns without throwing, even after a Cancel
                                // answer, leaves m_canInnerMove true and skips the outer path.
                                if (m_firstInnerMoveFlg)
                                {
                                    m_canInnerMove = false;
                                }
                                else
                                {
                                    throw;
                                }
                            }
                            finally
                            {
                                m_firstInnerMoveFlg = false;
                            }
                        }

                        //Outer
                        if (!CanUseExtensionFunction && !m_canInnerMove)
                        {
                            // lockManager is created only for moves out of direct-reference
                            // cabinets and is always released in finally. uploadCompleted here
                            // means this run checked out the source and must undo it.
                            CIwLockManagerImpl lockManager = null;
                            bool uploadCompleted = false;
                            try
                            { 
                                bool isOuterCopySingleFileCompleted = false;
                                CDtItem sourceItemLocation = CDtCommonDataUtility.CreateItem(this.SourceFileAddress);
                                // A Copy needs no lock or checkout of the source, since the source
                                // stays.
                                if (DtActionType.Move.Equals(ActionType))
                                {
                                    // ドラッグドロップの対象が、直接参照フォルダの場合
                                    if (SourceCabinet != null && SourceCabinet.FileDirectReference)
                                    {
                                        // The lock manager is built on the local URI of the source
                                        // so executeItemLock can create the lock file there.
                                        lockManager = new CIwLockManagerImpl(CDtBrowserPathUtility.GetLocalUriString(this.SourceFileAddress));
                                    }

                                    // ドラッグドロップの表示元がチェックインキャビネット：ムーブ処理
                                    if (SourceCabinet != null && !SourceCabinet.FileDirectReference && SourceCabinet.CheckinManagement)
                                    {
                                        // The checkout state is read before checking out, so the
                                        // method can tell whether this run took the checkout.
                                        CDtFileItem sourceItem = SourceCabinet.GetItem(null, null, sourceItemLocation) as CDtFileItem;
                                        bool isCheckedOutMe = sourceItem.IsMyCheckoutFile;
                                        ResultData.SetResultData(doCheckOutSrc(sourceItem));
                                        // The paste goes on only when this run's checkout
                                        // succeeded on a file not already checked out by the
                                        // current user; otherwise it returns with the checkout
                                        // result merged into ResultData.
                                        if (!isCheckedOutMe && DtResultType.Success.Equals(ResultData.Result))
                                        {
                                            uploadCompleted = true;
                                        }
                                        else
                                        {
                                            return;
                                        }
                                    }
                                }

                                // Sets isOuterCopySingleFileCompleted only for a Move whose upload
                                // completed, which gates the source deletion below.
                                outerPasteSingleFile(false, ref lockManager, ResultData, ref isOuterCopySingleFileCompleted, destItem);

                                //ムーブならば送り元のファイルを消す
                                if ((DtActionType.Move.Equals(ActionType)) && (isOuterCopySingleFileCompleted))
                                {
                                    // The source is deleted only after a completed upload; a
                                    // failed delete is merged into ResultData and ends the method.
                                    CDtFileItem tmpItem = CDtCommonDataUtility.CreateFileItem(this.SourceFileAddress);
                                    CDtResultData innerResultData = DeleteItem(tmpItem, false);
                                    ResultData.SetResultData(innerResultData);
                                    if (!DtResultType.Success.Equals(ResultData.Result))
                                    {
                                        return;
                                    }
                                    //トレイから削除する
                                    CDtFileItemWrapper wrapper = CDtFileItemWrapper.CreateInstance(tmpItem, SourceCabinet);
                                    // Also drops the source's local cache entry so no cached copy
                                    // of the deleted file remains.
                                    SourceCabinet.RemoveFileCache(wrapper);
                                }
                            }
                            finally
                            {
                                // リソースはすぐに解放する
                                if (lockManager != null)
                                {
                                    // unlock swallows its own exceptions, so Dispose still runs;
                                    // the field is cleared so nothing else releases it twice.
                                    unlock(lockManager);
                                    lockManager.Dispose();
                                    lockManager = null;
                                }

                                // 移動する際に、送り元にチェックアウトファイルがあった場合は、チェックインしなければならない。
                                // 異常が発生した場合は、取得したチェックアウトファイルを削除する。
                                CDtFileItem sourceItem = CDtCommonDataUtility.CreateFileItem(this.SourceFileAddress);
                                // Undoes a checkout taken by this run if the file is still checked
                                // out to the current user. After a completed Move the source is
                                // gone and GetItem throws not-found, which is ignored.
                                if (uploadCompleted && sourceItem != null)
                                {
                                    try
                                    {
                                        // GetItem is called again so the current checkout state is
                                        // used, not the one read before the paste.
                                        if ((SourceCabinet.GetItem(null, null, sourceItem) as CDtFileItem).IsMyCheckoutFile)
                                        {
                                            SourceCabinet.UndoCheckOut(sourceItem);
                                        }
                                    }
                                    catch (CDtItemNotFoundException)
                                    {
                                        //特に何もしない
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Clears the flag innerMove may have set, so a later duplicate dialog is shown
                // again.
                m_duplicatedDialogSelectedFlg = false;
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// インポートを行う
        /// </summary>
        private void import()
        {
            // Uploads a local file into the destination library, applying the action folder's
            // naming; for a Move it then deletes the local file.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                // A New outer file type does not call ReleaseDocumentModel before the destination
                // item is built.
                CDtItem destItem = getDestItem(SourceFileAddress, 0, DtItemType.FILE, m_outerFileType != DtOuterFileType.New);
                if (destItem == null)
                {
                    ResultData.Result = DtResultType.Cancel;
                    return;
                }

                // Shows the destination file name in the progress dialog before the upload starts.
                ReportProgress(0, Path.GetFileName(destItem.Location));
                // The same two name checks as the inner path are applied to the customized name.
                if (m_actionFolderIconData.IsNameChange)
                {
                    if (destItem == null)
                    {
                        ResultData.Result = DtResultType.Cancel;
                        return;
                    }

                    // 登録禁止特殊文字チェック実行
                    CDtResultData nameResultData = CDtBrowserCheckUtility.CheckItemNameEqualsTrush(Path.GetFileName(destItem.Location));
                    if (DtResultType.Error.Equals(nameResultData.Result))
                    {
                        ResultData.SetResultData(nameResultData);
                        return;
                    }

                    // セイトン用Faxはファイル名変更不可
                    CDtResultData seitonFilenameResult = CDtBrowserCheckUtility.CheckItemNameEqualsSeitonFaxConfigFile(destItem.Location, destItem.FileType);
                    if (DtResultType.Error.Equals(seitonFilenameResult.Result))
                    {
                        ResultData.SetResultData(seitonFilenameResult);
                        return;
                    }
                }

                bool isImportCompleted = false;
                // isImportCompleted becomes true only for a Move whose upload and any check-in
                // went through.
                importFileToDestCabinet(ResultData, ref destItem, ref isImportCompleted);

                //ムーブならば送り元のファイルを消す
                if ((DtActionType.Move.Equals(ActionType)) && isImportCompleted)
                {
                    // ReleaseDocumentModel runs before the local file is deleted; the delete
                    // outcome is merged into ResultData.
                    ReleaseDocumentModel();
                    ResultData.SetResultData(deleteOuterFile());
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// ファイルアップロード
        /// </summary>
        /// <param name="io_resultData">実施結果</param>
        /// <param name="io_destItem">デスティネーションアイテムの作成</param>
        /// <param name="o_sourceItemDeletable">ソースファイルの削除可否</param>
        /// <returns>実施結果</returns>
        private DtResultLoopType importFileToDestCabinet(CDtResultData io_resultData, ref CDtItem io_destItem, ref bool o_sourceItemDeletable)
        {
            // Uploads m_sourceFileDirectPath to io_destItem and returns Proceed, Skip or Break.
            // uploadCompleted tracks whether a separate check-in is still needed, and only a
            // completed Move sets o_sourceItemDeletable.
            if (io_resultData == null)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }
            bool uploadCompleted = false;
            try
            {
                // The first attempt does not overwrite; a name clash arrives as one of the
                // duplicate exceptions below.
                Cabinet.Upload(m_sourceFileDirectPath, io_destItem, false, false, null, true, LogicViewModel, false, null);
                // When the cabinet needs no checkout, the upload counts as complete if the new
                // item is not checked out to the current user or a property exception has already
                // been shown; otherwise the check-in step below runs.
                if (!Cabinet.RequireCheckout)
                {
                    if (!(Cabinet.GetItem(Cabinet.ExtensionProperties, null, io_destItem) as CDtFileItem).IsMyCheckoutFile || IsDisplayedPropertyException)
                    {
                        uploadCompleted = true;
                    }
                }
            }
            catch (CDtAccessDeniedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                // A locked item gets a cabinet-specific message chosen by the helper; other access
                // denials use MG_FLV_0019.
                if (ex is CDtItemLockedException)
                {
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                else
                {
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }

                // Error paths return Break without setting o_sourceItemDeletable, so a Move
                // does not delete the source after a failed upload.
                return DtResultLoopType.Break;
            }
            catch (CDtArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0055", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                return DtResultLoopType.Break;
            }
            catch (CDtDuplicatedAndRenamedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // The cabinet stored the file under another name; that name becomes the
                // destination and the method continues to the check-in step.
                io_destItem = CDtCommonDataUtility.CreateItem(ex.RenamedItemLocation, DtItemType.FILE);
            }
            catch (CDtDuplicatedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                //コピー先フォルダ内にアイテム名と種別の重複を検知しました。
                if (!isSameFileType(io_destItem, ProgressDialog))
                {
                    // Skip, not Break, so the run result is left as it was after the type-mismatch
                    // warning.
                    return DtResultLoopType.Skip;
                }

                //暗号化ライブラリの処理後、ソースのファイルパスは使えないので、ここでファイル情報を生成しておく
                FileInfo fileInfo = new FileInfo(m_sourceFileDirectPath);
                CDtItem tmpItem = CDtCommonDataUtility.CreateFileItem(m_sourceFileDirectPath);
                tmpItem.FileSize = fileInfo.Length;
                tmpItem.Modified = fileInfo.LastWriteTime;

                // A non-Proceed answer is returned as-is; Proceed continues to the check-in step
                // with uploadCompleted possibly already set.
                DtResultLoopType result = uploadDuplicated(ref io_destItem, tmpItem, m_sourceFileDirectPath, null, false, io_resultData, ref uploadCompleted);
                if (!DtResultLoopType.Proceed.Equals(result))
                {
                    return result;
                }
            }
            catch (CDtDiskFullException ex)
            {
                //// 暗号化ライブラリの処理の直後に、メッセージを行うと、不正なオーバーレイウインドウ表示になるので、メッセージ表示は行わない。

                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0166", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                return DtResultLoopType.Break;
            }

            // Example: a check-in managed cabinet where the upload left a checkout calls
            // DoCheckIn, and only its Proceed marks the upload complete; a cabinet without
            // check-in management is complete at once.
            DtResultLoopType retValue = DtResultLoopType.Proceed;

            // DoCheckIn's result becomes the return value, so a refused check-in stops a Move from
            // deleting its source.
            if (Cabinet.CheckinManagement && !uploadCompleted)
            {
                retValue = DoCheckIn(io_destItem, m_sourceFileDirectPath, Cabinet, io_resultData, true);
                if (DtResultLoopType.Proceed.Equals(retValue))
                {
                    uploadCompleted = true;
                }
            }
            else
            {
                uploadCompleted = true;
            }


            // Only a Move that reached completion is allowed to delete its source; Copy just logs.
            if (DtResultLoopType.Proceed.Equals(retValue))
            {
                string actionTypeForLog = "Copy";
                if (DtActionType.Move.Equals(ActionType))
                {
                    actionTypeForLog = "Move";

                    if (uploadCompleted)
                    {
                        o_sourceItemDeletable = true;
                    }
                }
                if (io_destItem == null)
                {
                    io_destItem = CDtBrowserUtility.ValidateArgument<CDtItem>(io_destItem, "io_destItem");
                }
                string fileLocation = io_destItem.Location;

                // 操作ログ出力
                CDtDefines.Logger.LogComment(15u, "FileImport:{0} {1} -> {2} at {3}", actionTypeForLog, m_sourceFileDirectPath, fileLocation, GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }

            return retValue;
        }

        /// <summary>
        /// アウトプットバーからの移動ドロップの場合は、ソースファイルは削除
        /// </summary>
        /// <returns>実施結果</returns>
        private CDtResultData deleteOuterFile()
        {
            // Starts as Error and becomes Success only after File.Delete returns.
            CDtResultData resultData = new CDtResultData(DtResultType.Error);
            try
            {
                // File.Delete does not throw when the file itself is missing, but a missing
                // directory raises DirectoryNotFoundException, mapped to code 211.
                File.Delete(m_sourceFileDirectPath);
                resultData.Result = DtResultType.Success;
            }
            catch (DirectoryNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("211"));
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("221"));
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("231"));
            }
            return resultData;
        }

        /// <summary>
        /// コピー時の上書き確認ダイアログを表示し、結果を返す
        /// </summary>
        /// <param name="i_sourceItem">コピー元アイテム</param>
        /// <param name="i_isFiles">ファイル強制表示</param>
        /// <param name="i_owner">ダイアログの親ウィンドウ</param>
        /// <param name="i_isCheckedNoOverwriteCheckBox">「同名項目が重複した場合に名前を自動で変更する」チェックボックス状態</param>
        /// <returns>
        /// x_result：ボタン選択結果<br/>
        /// x_isCheckedNoOverwriteRadioButton：重複確認ダイアログ：すべてはいとの組み合わせ</returns>
        private IList<object> copyOverwriteConfirmDialog(CDtItem i_sourceItem, bool i_isFiles, Window i_owner, bool i_isCheckedNoOverwriteCheckBox)
        {
            // Simpler overwrite dialog used on check-in managed cabinets. Slots: 0 file name, 1
            // and 2 the Files and Folders flags, 3 the checkbox state. Returns the pressed button
            // and the checkbox state, in that order.
            object[] arguments = new object[]
            { 
                // fileName
                Path.GetFileName(i_sourceItem.Location),
                // Files
                null,
                // Folders
                null,
                // NoOverwriteRadioButton
                i_isCheckedNoOverwriteCheckBox
            };

            // The caller here passes false, so both the Files and Folders flags are set to false.
            if (!i_isFiles)
            {
                arguments[1] = false;
                arguments[2] = false;
            }

            CDtDialogData dialogData = new CDtDialogData(i_owner, null, null, arguments);
            CDtCabinetFileCopyOverwriteConfirmDialog dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCabinetFileCopyOverwriteConfirmDialog), dialogData) as CDtCabinetFileCopyOverwriteConfirmDialog;

            DtBrowserDialogResult result = dialog.ShowDialog();

            // A null checkbox state keeps the incoming value, so the returned flag is never null.
            if (dialog.NoOverwriteCheckBox.IsChecked != null)
            {
                i_isCheckedNoOverwriteCheckBox = dialog.NoOverwriteCheckBox.IsChecked.Value;
            }

            // fileOverwriteConfirm reads index 0 as the button and index 1 as the checkbox state.
            return new List<object>() { result, i_isCheckedNoOverwriteCheckBox };
        }

        /// <summary>
        /// 統合編集での、上書き確認ダイアログを表示し、結果を返す
        /// </summary>
        /// <param name="i_sourceItem">コピー元アイテム</param>
        /// <param name="i_destItem">コピー先アイテム</param>
        /// <param name="i_isFiles">ファイル強制表示</param>
        /// <param name="i_owner">ダイアログの親ウィンドウ</param>
        /// <param name="i_sourceCabinet">コピー元のキャビネット</param>
        /// <param name="i_destCabinet">コピー先のキャビネット</param>
        /// <param name="i_isCheckedNoOverwriteCheckBox">「同名項目が重複した場合に名前を自動で変更する」チェックボックス状態</param>
        /// <param name="i_fileInfo">目的に合わせて作成した、ファイルの情報(PDF化したIWEファイルの情報を上書き確認ダイアログ上に表示する等)</param>
        /// <returns>
        /// dialogResult：ボタン選択結果<br/>
        /// i_isCheckedNoOverwriteRadioButton：重複確認ダイアログ：すべてはいとの組み合わせ</returns>
        [SecurityCritical]
        private IList<object> overwriteConfirmDialog(CDtItem i_sourceItem, CDtItem i_destItem, bool i_isFiles, Window i_owner, CDtCabinet i_sourceCabinet, CDtCabinet i_destCabinet, bool i_isCheckedNoOverwriteCheckBox, FileInfo i_fileInfo)
        {
            // Detailed dialog arguments in 13 slots: 0 name, 1 and 3 the Files and Folders flags,
            // 5 to 7 destination icon, size and modified time, 8 to 10 the same for the source, 11
            // the checkbox state, 12 a false continue-folder flag. Slots 2 and 4 stay null.
            object[] argments = new object[13];

            // fileName
            argments[0] = Path.GetFileName(i_destItem.Location);

            // Files
            // Folders
            if (!i_isFiles)
            {
                argments[1] = false;
                argments[3] = false;
            }

            // destFolderIcon
            ImageSource folderIcon = null;
            // For direct-reference cabinets the icon is looked up from the real file path; a
            // missing shortcut icon falls back to the large icon of that path or, otherwise, of
            // the file type.
            if (i_destCabinet != null && i_destCabinet.FileDirectReference)
            {
                string destLocation = i_destCabinet.GetDirectReferencePath(i_destItem);
                folderIcon = CDtIconManager.Instance.GetFolderShortcutIcon(destLocation, CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_shortcut_m.png");

                if (folderIcon != null)// nullチェック追加
                {
                    argments[5] = folderIcon;
                }
                else
                {
                    argments[5] = CDtIconManager.Instance.GetLargeIconFromFilePath(destLocation);
                }
            }
            else
            {
                folderIcon = CDtIconManager.Instance.GetFolderShortcutIcon(i_destItem.Location, CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_shortcut_m.png");
                if (folderIcon != null)// nullチェック追加
                {
                    argments[5] = folderIcon;
                }
                else
                {
                    argments[5] = CDtIconManager.Instance.GetLargeIconFromFileType(i_destItem.Location);
                }
            }

            // destFolderSize
            argments[6] = i_destItem.FileSize;
            argments[7] = CDtBrowserConvertUtility.ParseToCurrentCultureDateTime(i_destItem.Modified);

            // A converted .iwe source shows the converted file's icon, size and time; everything
            // else shows the source item's own data.
            if (!CDtBrowserCheckUtility.IsIwe(i_sourceItem.FileLeafName) || i_fileInfo == null)
            {
                // srcFolderIcon
                if (i_sourceCabinet != null && i_sourceCabinet.FileDirectReference)
                {
                    string sourceLocation = i_sourceCabinet.GetDirectReferencePath(i_sourceItem);
                    folderIcon = CDtIconManager.Instance.GetFolderShortcutIcon(sourceLocation, CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_shortcut_m.png");
                    if (folderIcon != null)// nullチェック追加
                    {
                        argments[8] = folderIcon;
                    }
                    else
                    {
                        argments[8] = CDtIconManager.Instance.GetLargeIconFromFilePath(sourceLocation);
                    }
                }
                else
                {
                    folderIcon = CDtIconManager.Instance.GetFolderShortcutIcon(i_sourceItem.Location, CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_shortcut_m.png");
                    if (folderIcon != null)// nullチェック追加
                    {
                        argments[8] = folderIcon;
                    }
                    else
                    {
                        argments[8] = CDtIconManager.Instance.GetLargeIconFromFileType(i_sourceItem.Location);
                    }
                }

                argments[9] = i_sourceItem.FileSize;
                argments[10] = CDtBrowserConvertUtility.ParseToCurrentCultureDateTime(i_sourceItem.Modified);
            }
            else
            {
                Uri uri = null;

                try
                {
                    // A path that cannot form a URI throws UriFormatException, which is ignored
                    // here.
                    uri = new Uri(i_fileInfo.FullName);
                }
                catch (UriFormatException)
                {
                }
                //　元ファイルがiweファイルだった場合にiwe変換後の情報を表示する
                folderIcon = CDtIconManager.Instance.GetFolderShortcutIcon(uri.AbsoluteUri, CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_shortcut_m.png");
                if (folderIcon != null)// nullチェックを追加
                {
                    argments[8] = folderIcon;
                }
                else
                {
                    argments[8] = CDtIconManager.Instance.GetLargeIconFromFileType(uri.AbsoluteUri);
                }

                argments[9] = i_fileInfo.Length;
                argments[10] = i_fileInfo.LastWriteTime;
            }

            // noOverwriteRadioButton
            argments[11] = i_isCheckedNoOverwriteCheckBox;

            // continueFolder
            argments[12] = false;

            // Created and shown by the caller's thread; fileOverwriteConfirm invokes this method
            // through the view model's Agent.
            CDtDialogData dialogData = new CDtDialogData(i_owner, null, null, argments);
            CDtCabinetFileOverwriteConfirmDialog dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCabinetFileOverwriteConfirmDialog), dialogData) as CDtCabinetFileOverwriteConfirmDialog;

            DtBrowserDialogResult result = dialog.ShowDialog();

            if (dialog.NoOverwriteCheckBox.IsChecked != null)
            {
                i_isCheckedNoOverwriteCheckBox = dialog.NoOverwriteCheckBox.IsChecked.Value;
            }

            return new List<object>() { result, i_isCheckedNoOverwriteCheckBox };
        }

        /// <summary>
        /// コピー先に、同じ名前を持っているファイルがあった場合のダイアログ
        /// </summary>
        /// <param name="i_item">コピー先</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        private void duplicatedWarningMessage(CDtItem i_item, Window i_ownerWindow)
        {
            //// {0}という名前のファイルまたはフォルダはすでにこのキャビネットに存在します。
            //// 別の名前をつけてやり直してください。
            //// [エラーコード] {1}
            CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0051", i_item.FileLeafName, CDtBrowserErrorCodeManager.Instance.GetProperty("991"));
            // Shown through the Agent from isSameFileType when the existing item has a different
            // file type; code 991.
            CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, messageData);
        }

        /// <summary>
        /// ファイルネームダイアログ表示
        /// </summary>
        /// <param name="i_baseFileName">基底ファイル名</param>
        /// <returns>入力した名前</returns>
        private DtBrowserDialogResult showInputFileNameDialog(string i_baseFileName)
        {
            // Hides the progress dialog so the name dialog is not covered by it; a failure to hide
            // is only logged.
            if (ProgressDialog != null)
            {
                try
                {
                    ((Window)ProgressDialog).Hide();
                }
                catch (InvalidOperationException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
            }

            // Defaults to true and is read from the system configuration; a configuration error
            // keeps the default.
            bool isExtension = true;
            try 
	        {	        
                CDtSystemConfiguration currentSettings = new CDtSystemConfiguration();
                currentSettings.Open(false);
                currentSettings.GetValue(Selnevel.elroVo.Configuration.SystemSettingsCommon.CDtKeyDefines.KEY_ISEXTENSION, ref isExtension);
	        }
	        catch (CDtSystemConfigurationException ex)
	        {
                CDtDefines.Logger.LogErrorException(ex);
	        }

            // Dialog arguments: base file name, name format, whether the base name is used,
            // destination folder, the extension setting, icon id.
            CDtDialogData dialogData = new CDtDialogData(OwnerWindow, null, null, new object[] { i_baseFileName, m_actionFolderIconData.FileNameFormat, m_actionFolderIconData.IsUseBaseFileName, m_destFolderPath, isExtension,m_actionFolderIconData.Id });
            CDtInputFileNameDialog dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtInputFileNameDialog), dialogData) as CDtInputFileNameDialog;

            DtBrowserDialogResult result = dialog.ShowDialog();
            // Only OK stores the typed name and re-shows the progress dialog; any other result
            // leaves both unchanged.
            if (DtBrowserDialogResult.OK.Equals(result))
            {
                m_userInputFileName = dialog.InputFileName;

                if (ProgressDialog != null)
                {
                    LogicViewModel.Agent.BeginInvoke(DispatcherPriority.Send, new ShowBrowserDialogDelegate(ShowProgressDialog));
                }
            }

            return result;
        }

        #endregion

        #region プライベート メソッド

        /// <summary>
        /// 格納先と格納元が同じかどうかチェック
        /// </summary>
        /// <param name="destFolderPath">格納先のフォルダパス</param>
        /// <returns>同じかどうか（true：同じ場合、false：違う場合）</returns>
        private bool checkSameItem(string destFolderPath)
        {
            // Compares the source's parent folder with the destination folder, ignoring case.
            // Example: "lib/docs/a.txt" or "lib/docs/a.txt/" gives "lib/docs", which matches a
            // destination of "lib/docs".
            string srcAddress = SourceFileAddress.Trim();
            string updateAddressSeparator = "/";
            // A trailing "/" is removed first so the next step cuts at the separator before the
            // last name.
            if (SourceFileAddress.LastIndexOf(updateAddressSeparator, StringComparison.OrdinalIgnoreCase) == (SourceFileAddress.Length - 1))
            {
                srcAddress = SourceFileAddress.Remove(SourceFileAddress.Length - 1);
            }
            // Throws ArgumentOutOfRangeException if the address has no "/", because LastIndexOf
            // returns -1.
            srcAddress = srcAddress.Remove(srcAddress.LastIndexOf(updateAddressSeparator, StringComparison.OrdinalIgnoreCase));
            string srcFolder = CDtBrowserPathUtility.ConcatSeparator(srcAddress);
            string destFolder = CDtBrowserPathUtility.ConcatSeparator(destFolderPath);

            if (srcFolder.Equals(destFolder, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// ロックを解除します
        /// </summary>
        /// <param name="i_lockManager">ロックマネージャ</param>
        private static void unlock(CIwLockManagerImpl i_lockManager)
        {
            // Exceptions are logged and swallowed so callers can still dispose the lock manager
            // afterwards.
            try
            {
                i_lockManager.Unlock();
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

        /// <summary>
        /// アクションフォルダで設定された名前に変更を行う
        /// </summary>
        /// <param name="i_baseFileName">物理ファイル名</param>
        /// <returns>変更する名前を作成する
        /// <remarks>Index(連番)対応</remarks></returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Will not fix in v3")]
        private string getCustomizeFileName(string i_baseFileName)
        {
            // Returns null when renaming is off or the name prompt was cancelled, which
            // getDestItem treats as cancel. FileNameFormat must use only the indexes supplied
            // below, or string.Format throws FormatException.
            string customizedFileName = null;

            if (m_actionFolderIconData.IsNameChange)
            {
                // インデックスの値を置き換える設定の場合
                if (m_actionFolderIconData.IsUseUserInput)
                {
                    // The prompt is shown at most once per worker; later calls reuse
                    // m_userInputFileName.
                    if (m_userInputFileName == null)
                    {
                        CDtResultData response = showUserInputFileNameDialog(i_baseFileName);
                        if (!DtResultType.Success.Equals(response.Result))
                        {
                            return null;
                        }
                    }

                    // With base name: format "{0}_{1}", file "scan.pdf" and input "A12" give
                    // "scan_A12.pdf".
                    if (m_actionFolderIconData.IsUseBaseFileName)
                    {
                        // Index 0 is the source name without extension and index 1 the typed text;
                        // the original extension is always appended.
                        customizedFileName = string.Format(CultureInfo.CurrentCulture, m_actionFolderIconData.FileNameFormat, Path.GetFileNameWithoutExtension(i_baseFileName), m_userInputFileName);
                        customizedFileName += Path.GetExtension(i_baseFileName);
                    }
                    else
                    {
                        customizedFileName = string.Format(CultureInfo.CurrentCulture, m_actionFolderIconData.FileNameFormat, m_userInputFileName);
                        customizedFileName += Path.GetExtension(i_baseFileName);
                    }
                }
                else
                {
                    // ユーザ入力未設定に変更した場合
                    if (m_actionFolderIconData.IsUseBaseFileName)
                    {
                        // No prompt but base name: format "{0}_done" with "scan.pdf" gives
                        // "scan_done.pdf".
                        customizedFileName = string.Format(CultureInfo.CurrentCulture, m_actionFolderIconData.FileNameFormat, Path.GetFileNameWithoutExtension(i_baseFileName));
                        customizedFileName += Path.GetExtension(i_baseFileName);
                    }
                    else
                    {
                        // Neither option: the format is used literally as the name, so "fixed"
                        // with "scan.pdf" gives "fixed.pdf".
                        customizedFileName = m_actionFolderIconData.FileNameFormat + Path.GetExtension(i_baseFileName);
                    }
                }

                // 値の前後に空白を含んでいた場合は取り除く
                customizedFileName = CDtBrowserConvertUtility.TrimWhiteSpace(customizedFileName);
            }

            return customizedFileName;
        }

        /// <summary>
        /// ユーザ入力用の文字列を入力する
        /// </summary>
        /// <param name="i_baseFileName">物理ファイル名</param>
        /// <returns>ダイアログ結果</returns>
        private CDtResultData showUserInputFileNameDialog(string i_baseFileName)
        {
            // Starts as Cancel and becomes Success only when the dialog returns OK.
            CDtResultData response = new CDtResultData(DtResultType.Cancel);
            showInputFileNameDialogDelegate showUserInputFileNameDialog = new showInputFileNameDialogDelegate(showInputFileNameDialog);
            // Invoke waits for the dialog on the UI thread and passes back its
            // DtBrowserDialogResult.
            object result = LogicViewModel.Agent.Invoke(showUserInputFileNameDialog, i_baseFileName);
            if (DtBrowserDialogResult.OK.Equals(result))
            {
                response.Result = DtResultType.Success;
            }

            return response;
        }

        /// <summary>
        /// ファイルのコピー／移動を切り替えてコピーを行う。
        /// </summary>
        /// <param name="i_isFolderOverwriteConfirm">フォルダ上書きダイアログを経由した場合は、真。</param>
        /// <param name="io_destItem">アップロード先アイテム</param>
        /// <param name="io_resultData">実施結果</param>
        /// <returns>処理結果
        /// </returns>
        private DtResultLoopType extensionCopySingleFile(bool i_isFolderOverwriteConfirm, ref CDtItem io_destItem, CDtResultData io_resultData)
        {
            // Copies through the source cabinet's extension copy. On a duplicate it confirms with
            // the user and then copies under a new name or overwrites; io_destItem ends up holding
            // the name actually written.
            DtResultLoopType result = DtResultLoopType.Proceed;

            CDtFileItem sourceItem = CDtCommonDataUtility.CreateFileItem(SourceFileAddress);

            try
            {
                // The third argument is false here and true in the retry, which runs only after a
                // Proceed answer.
                SourceCabinet.ExtensionCopy(sourceItem, io_destItem, false);
            }
            catch (CDtDuplicatedException)
            {
                CDtDefines.Logger.LogComment(15u, "CDtDuplicatedException at {0}", GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
                //コピー先フォルダ内にアイテム名と種別の重複を検知しました。

                if (!isSameFileType(io_destItem, ProgressDialog))
                {
                    return DtResultLoopType.Skip;
                }

                result = this.fileOverwriteConfirm(sourceItem, io_destItem, true, i_isFolderOverwriteConfirm, SourceCabinet);
                if (!result.Equals(DtResultLoopType.Proceed))
                {
                    io_resultData.Result = DtResultType.Cancel;
                    return result;
                }

                // 複合された場合に、「すべてはいを選択」かどうか
                if (m_isCheckedFileOverwriteDialog)
                {
                    // The glossary resource makes the helper copy rather than move and start at
                    // trial number 1.
                    io_destItem = extensionCopyMoveNoOverwrite(sourceItem, LogicViewModel.Agent.FindResource("GL_FLV_0013_0002") as string);
                }
                else
                {
                    //コピー先フォルダ内にアイテム名と種別の重複を検知しました。
                    SourceCabinet.ExtensionCopy(sourceItem, io_destItem, true);
                }
            }

            // 操作ログ出力
            CDtDefines.Logger.LogComment(15u, "ExtensionCopy:{0} -> {1} at {2}", sourceItem.Location, io_destItem.Location, GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            return result;
        }

        /// <summary>
        /// 内部移動にできるかどうか判定する
        /// </summary>
        private void checkCanUseInnerMove()
        {
            // Only a Move can be turned into a cabinet-internal move; for other actions
            // m_canInnerMove keeps its value.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                if (DtActionType.Move.Equals(ActionType))
                {
                    // 検出対象がASの内部にあるか判定をを行う
                    m_canInnerMove = SourceCabinet.CanReplaceOuterMoveWithInnerMove(Cabinet);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// ソースとドレインのチェックを行う。
        /// </summary>
        /// <returns>処理結果</returns>
        private CDtResultData checkMultipleFileFolders()
        {
            // Decides how outerCopyMove will work and checks that it may. It computes inner-move
            // eligibility, the extension-function mode and the properties to copy, and for a Move
            // whether the source can be removed and moved.
            CDtResultData resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                // 内部移動にできるかどうか判定する
                checkCanUseInnerMove();

                // The settings file is loaded before IsExtensionFunctionMode is read from it.
                CDtUserSettings.LoadSystemSettingSettingFile();
                if (CDtUserSettings.SystemSettingXmlDocument.IsExtensionFunctionMode)
                {
                    //拡張扱い属性使用機能を利用するかどうか判定を行う
                    resultData = CheckCanUseExtensionFunction();
                    // Only Error stops here; a Cancel from the extension check continues to the
                    // checks below.
                    if (DtResultType.Error.Equals(resultData.Result))
                    {
                        return resultData;
                    }
                }

                // Properties to copy are prepared only for the upload path; a Cancel also releases
                // the document model.
                if (!CanUseExtensionFunction)
                {
                    // 属性値取得
                    resultData = PrepareCopyExtensionProperties();

                    if (resultData.Result == DtResultType.Cancel)
                    {
                        ReleaseDocumentModel();
                    }
                }

                // Only a successful result goes on to the Move-specific checks.
                if (DtResultType.Success.Equals(resultData.Result))
                {
                    if (DtActionType.Move.Equals(ActionType))
                    {
                        // An Error or Cancel from canRemove is returned directly.
                        resultData = canRemove();
                        if (DtResultType.Error.Equals(resultData.Result) || DtResultType.Cancel.Equals(resultData.Result))
                        {
                            return resultData;
                        }

                        //// リネームを行う場合、移動先へファイルが存在する場合、
                        //// 更新できないため、リネーム機能を利用する場合、
                        //// 同名ファイルチェックを行わない

                        // アクションフォルダ名前変更設定をしているか
                        // アクションフォルダユーザの任意入力に名前を置き換えるをするか

                        if (!m_actionFolderIconData.IsNameChange || !m_actionFolderIconData.IsUseUserInput)
                        {
                            // Example: renaming on with user input off still runs CanOuterMove;
                            // only both options on skip it.
                            resultData = CanOuterMove();
                            if (DtResultType.Error.Equals(resultData.Result))
                            {
                                return resultData;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), "Result = {0}", resultData.Result);
            }

            return resultData;
        }

        /// <summary>
        /// ドラッグドロップの表示元が移動できる物かどうかをチェックする。
        /// </summary>
        /// <returns>処理結果</returns>
        private CDtResultData canRemove()
        {
            // Checks, for a Move only, that the source can be removed. Each failure becomes an
            // Error result, and a not-visible item on a direct-reference cabinet asks the user
            // instead.
            CDtResultData resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                if (DtActionType.Move.Equals(ActionType))
                {
                    CDtFileItem sourceItem = CDtCommonDataUtility.CreateFileItem(this.SourceFileAddress);
                    // A null item skips the check and leaves the result as constructed.
                    if (sourceItem != null && !SourceCabinet.CanRemove(sourceItem, true, true))
                    {
                        //アイテムを削除できませんでした。{0}
                        resultData.Result = DtResultType.Error;
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("171"));
                    }
                }
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("181"));
            }
            catch (CDtAccessDeniedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtPathTooLongException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0155", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtNotVisibleItemFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // On a direct-reference cabinet the user may continue: Yes gives Success, any
                // other answer Cancel.
                if (SourceCabinet.FileDirectReference)
                {
                    //他のAcrobatで開いていないかを確認した上で、処理を続行してもよろしいでしょうか。
                    string errorMessageId = "MG_FLV_0255";
                    CDtMessageData msg = CDtMessageDataCommon.CreateBrowserMessageData(ex, errorMessageId, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    // The message box runs through the Agent, owned by the progress dialog, and
                    // this thread waits for the answer.
                    if (((CDtMessageBoxResultData)LogicViewModel.Agent.Invoke(new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), ProgressDialog, msg)).MessageResult == DtMessageResult.Yes)
                    {
                        resultData.Result = DtResultType.Success;
                    }
                    else
                    {
                        resultData.Result = DtResultType.Cancel;
                    }
                }
                else
                {
                    // Other cabinets cannot continue and report MG_FLV_0019.
                    string errorMessageId = "MG_FLV_0019";
                    resultData.Result = DtResultType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, errorMessageId, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }

            return resultData;
        }

        /// <summary>
        /// ファイルのコピー／移動を切り替えてフォルダドロップによるコピーを行う。
        /// </summary>
        /// <param name="i_folderOverwriteConfirmDialogYesFlag">フォルダ毎上書きダイアログの返答</param>
        /// <param name="i_lockManager">ロックマネージャ</param>
        /// <param name="io_resultData">実施結果</param>
        /// <param name="o_sourceItemDeletable">ソースファイルの削除可否</param>
        /// <param name="i_destItem">処理結果</param>
        /// <returns>処理結果</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Will not fix in v3")]
        private DtResultLoopType outerPasteSingleFile(bool i_folderOverwriteConfirmDialogYesFlag, ref CIwLockManagerImpl i_lockManager, CDtResultData io_resultData, ref bool o_sourceItemDeletable, CDtItem i_destItem)
        {
            // Gets a local file for the source, converting .iwe to PDF when needed, then hands it
            // to copyFileToDestCabinet. The temporary PDF is deleted in finally only when the
            // upload completed.
            bool uploadedCompleted = false;

            string downLoadFileFullPath = string.Empty;
            string localFileAddress = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), "OuterPasteFileName = {0} ", SourceFileAddress);

                // The item is built from SourceFileAddress and refreshed from the source cabinet
                // below.
                CDtFileItem sourceItem = CDtCommonDataUtility.CreateFileItem(SourceFileAddress);

                // ファイル名の変更を行なう場合、拡張子を持たない項目の判定を行わないと、
                // コーナー変換時にフォルダ名が拡張子のないファイルとして変換されてしまうため、
                // アクションフォルダにフォルダ名を変更する設定の追加はしない
                if (m_actionFolderIconData.IsNameChange)
                {
                    if (i_destItem == null)
                    {
                        io_resultData.Result = DtResultType.Cancel;
                        return DtResultLoopType.Break;
                    }

                    // 登録禁止特殊文字チェック実行
                    CDtResultData nameResultData = CDtBrowserCheckUtility.CheckItemNameEqualsTrush(Path.GetFileName(i_destItem.Location));
                    if (DtResultType.Error.Equals(nameResultData.Result))
                    {
                        io_resultData.SetResultData(nameResultData);
                        return DtResultLoopType.Break;
                    }

                    // セイトン用Faxはファイル名変更不可
                    CDtResultData seitonFilenameResult = CDtBrowserCheckUtility.CheckItemNameEqualsSeitonFaxConfigFile(i_destItem.Location, i_destItem.FileType);
                    if (DtResultType.Error.Equals(seitonFilenameResult.Result))
                    {
                        ResultData.SetResultData(seitonFilenameResult);
                        return DtResultLoopType.Break;
                    }
                }

                // Locking happens only when outerCopyMove created a lock manager, meaning a Move
                // out of a direct-reference cabinet.
                if ((i_lockManager != null) && (SourceCabinet != null) && SourceCabinet.FileDirectReference)
                {
                    string sourceFilePath = SourceCabinet.GetDirectReferencePath(sourceItem);
                    executeItemLock(ref i_lockManager, sourceFilePath, i_destItem);
                }

                // Fetched with extension properties, which are needed for the property copy below.
                CDtItem remoteItem = SourceCabinet.GetItem(SourceCabinet.ExtensionProperties, null, sourceItem);

                // Direct-reference files are read in place; other cabinets provide a local cache
                // copy.
                if (SourceCabinet.FileDirectReference)
                {
                    // 自動チェックイン機能
                    // ローカルドロップのチェックイン機能
                    CDtDefines.Logger.LogComment(15u, "IDtProtocolHandler:GetDirectReferencePath {0} at {1}", sourceItem.Location, GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
                    downLoadFileFullPath = SourceCabinet.GetDirectReferencePath(sourceItem);
                }
                else
                {
                    // The second argument is true here; the returned value is the local path of
                    // the cached file.
                    downLoadFileFullPath = SourceCabinet.GetFileCache(CDtFileItemWrapper.CreateInstance(remoteItem as CDtFileItem, SourceCabinet), true);
                }

                localFileAddress = downLoadFileFullPath;
                // .iwe ファイルはPDFへ変換してアップロードを行う
                if (CDtBrowserCheckUtility.IsIwe(downLoadFileFullPath))
                {
                    // An Error or Cancel from the conversion stops the paste with that result.
                    CDtResultData tmpResultData = CDtIwePdfManager.Instance.Convert(downLoadFileFullPath);
                    if (DtResultType.Error.Equals(tmpResultData.Result) || DtResultType.Cancel.Equals(tmpResultData.Result))
                    {
                        io_resultData.SetResultData(tmpResultData);
                        return DtResultLoopType.Break;
                    }

                    localFileAddress = downLoadFileFullPath;
                    downLoadFileFullPath = tmpResultData.DetailData as string;
                    // The destination keeps its name but ends in .pdf. Example:
                    // "lib/docs/note.iwe" becomes "lib/docs/note.pdf". The item object itself is
                    // changed, so the caller sees the new location too.
                    int fileNameIndex = i_destItem.Location.LastIndexOf(".", StringComparison.CurrentCultureIgnoreCase);
                    string newFileName = i_destItem.Location.Substring(0, fileNameIndex) + ".pdf";
                    i_destItem.Location = newFileName;
                }

                IList<CDtItemProperty> updateFileItemProperties = null;

                // Extension properties are carried over only when the extensions match or the
                // copy-type setting asks for it; otherwise null is passed and the upload sets
                // none.
                if (IsSameFileExtensionProperties || CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType)
                {
                    updateFileItemProperties = CDtCopyMoveCommon.GetUpdateExtensionProperties(Cabinet, remoteItem.ExtendProperties, CopyTargetFileExtensionProperties, NonCopyTargetDestCabinetFileExtensionProperties, CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType);
                }

                // The loop result is returned directly; o_sourceItemDeletable is set inside only
                // for a completed Move.
                return copyFileToDestCabinet(SourceFileAddress, ref i_destItem, downLoadFileFullPath, remoteItem, updateFileItemProperties, i_folderOverwriteConfirmDialogYesFlag, io_resultData, ref uploadedCompleted, ref o_sourceItemDeletable);
            }
            finally
            {
                //  D＆D制御の中でローカルキャッシュを作成しているので破棄する
                if (uploadedCompleted && CDtBrowserCheckUtility.IsIwe(localFileAddress))
                {
                    CDtIwePdfManager.DeleteTempFile(downLoadFileFullPath);
                }
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), "OuterPasteFileName = {0} ", SourceFileAddress);
            }
        }

        /// <summary>
        /// コピー先のキャビネットにファイルをアップロードする
        /// </summary>
        /// <param name="i_copyItemDataFilePath">コピーしようとしているファイルパス</param>
        /// <param name="io_destItem"> アップロード先のアイテム</param>
        /// <param name="i_downLoadFileFullPath">ダウンロードしたファイルのフルパス</param>
        /// <param name="i_updatedSourceItem">アイテム取得時に子ファイル等の情報を付加した CDtItem オブジェクト</param>
        /// <param name="i_updateFileItemProperties">指定されたファイルまたはフォルダの属性情報</param>
        /// <param name="i_isFolderOverwriteConfirm">フォルダ上書きダイアログを表示する</param>
        /// <param name="io_resultData">実施結果</param>
        /// <param name="o_uploadCompleted">処理結果</param>
        /// <param name="o_sourceItemDeletable">ソース側のアイテムが移動していい場合はTrueになる処理</param>
        /// <returns>処理結果</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Will not fix in v3")]
        private DtResultLoopType copyFileToDestCabinet(string i_copyItemDataFilePath, ref CDtItem io_destItem, string i_downLoadFileFullPath, CDtItem i_updatedSourceItem, IList<CDtItemProperty> i_updateFileItemProperties, bool i_isFolderOverwriteConfirm, CDtResultData io_resultData, ref bool o_uploadCompleted, ref bool o_sourceItemDeletable)
        {
            // Uploads a local file into the destination cabinet under a mutex named after the
            // source location, handles duplicates through uploadDuplicated, then checks in if
            // needed. Returns Proceed, Skip or Break.
            if (i_updatedSourceItem == null)
            {
                i_updatedSourceItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_updatedSourceItem, "i_updatedSourceItem");
            }
            if (io_resultData == null)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }
            bool uploadCompleted = false;

            // Disposed in finally, so the mutex is released on every exit from the upload block.
            CDtMutexWrapper mutexWrapper = new CDtMutexWrapper();

            try
            {
                // Same source location gives the same mutex, so two uploads of one source do not
                // run at the same time.
                mutexWrapper.InitializeMutex(i_updatedSourceItem.Location);
                mutexWrapper.WaitOne();

                Cabinet.Upload(i_downLoadFileFullPath, io_destItem, false, false, i_updateFileItemProperties, true, null, false, null);
                // Same completion rule as the import path: no separate check-in needed when the
                // new item is not checked out to the current user.
                if (!Cabinet.RequireCheckout)
                {
                    if (!(Cabinet.GetItem(Cabinet.ExtensionProperties, null, io_destItem) as CDtFileItem).IsMyCheckoutFile || IsDisplayedPropertyException)
                    {
                        uploadCompleted = true;
                    }
                }
            }
            catch (CDtAccessDeniedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                if (ex is CDtItemLockedException)
                {
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                else
                {
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }

                return DtResultLoopType.Break;
            }
            catch (CDtArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;

                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0055", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));

                return DtResultLoopType.Break;
            }
            catch (CDtDuplicatedAndRenamedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_destItem = CDtCommonDataUtility.CreateItem(ex.RenamedItemLocation, DtItemType.FILE);
            }
            catch (CDtDuplicatedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                //コピー先フォルダ内にアイテム名と種別の重複を検知しました。
                if (!isSameFileType(io_destItem, ProgressDialog))
                {
                    return DtResultLoopType.Skip;
                }

                DtResultLoopType retValue = uploadDuplicated(ref io_destItem, i_updatedSourceItem, i_downLoadFileFullPath, i_updateFileItemProperties, i_isFolderOverwriteConfirm, io_resultData, ref uploadCompleted);
                if (!DtResultLoopType.Proceed.Equals(retValue))
                {
                    return retValue;
                }
            }
            catch (CDtDiskFullException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0166", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                return DtResultLoopType.Break;
            }
            finally
            {
                mutexWrapper.Dispose();
            }

            // Reached by every path that did not return early, including a renamed or resolved
            // duplicate; the caller uses it to decide whether to delete the temporary PDF.
            o_uploadCompleted = true;

            DtResultLoopType loopType = DtResultLoopType.Proceed;

            // A refused check-in keeps loopType non-Proceed, so a Move does not delete its source.
            if (Cabinet.CheckinManagement && !uploadCompleted)
            {
                loopType = DoCheckIn(io_destItem, i_copyItemDataFilePath, Cabinet, io_resultData, true);
                if (DtResultLoopType.Proceed.Equals(loopType))
                {
                    uploadCompleted = true;
                }
            }
            else
            {
                uploadCompleted = true;
            }

            // Only a Move that fully completed marks the source deletable.
            if (DtResultLoopType.Proceed.Equals(loopType))
            {
                string actionTypeForLog = "Copy";
                if (DtActionType.Move.Equals(ActionType))
                {
                    actionTypeForLog = "Move";

                    if (uploadCompleted)
                    {
                        o_sourceItemDeletable = true;
                    }
                }

                if (io_destItem == null)
                {
                    io_destItem = CDtBrowserUtility.ValidateArgument<CDtItem>(io_destItem, "io_destItem");
                }

                string fileLocation = io_destItem.Location;

                // 操作ログ出力
                CDtDefines.Logger.LogComment(15u, "FileOuterPaste:{0} {1} -> {2} at {3}", actionTypeForLog, i_copyItemDataFilePath, fileLocation, GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }

            return loopType;
        }

        /// <summary>
        /// 上書きコピーまたは名前の変更処理
        /// </summary>
        /// <param name="io_destItem">上書きコピーが失敗した場合は NULL に設定される</param>
        /// <param name="i_sourceItem">コピー元のアイテム</param>
        /// <param name="i_downLoadFileFullPath">ダウンロードしたファイルのフルパス</param>
        /// <param name="i_updateFileItemProperties">指定されたファイルまたはフォルダの属性情報</param>
        /// <param name="i_folderOverwriteConfirmDialogYesFlag">フォルダ毎上書きダイアログの返答</param>
        /// <param name="io_resultData">実施結果</param>
        /// <param name="io_checkInCompleted">処理結果</param>
        /// <returns>true: 上書きコピーに成功し、io_destItem に値が設定される</returns>
        private DtResultLoopType uploadDuplicated(ref CDtItem io_destItem, CDtItem i_sourceItem, string i_downLoadFileFullPath, IList<CDtItemProperty> i_updateFileItemProperties, bool i_folderOverwriteConfirmDialogYesFlag, CDtResultData io_resultData, ref bool io_checkInCompleted)
        {
            //// IWE⇒PDFを行った場合は
            FileInfo convertFileInfo = getIweConvertFileInfo(i_sourceItem.FileLeafName, i_downLoadFileFullPath);

            // Skips the dialog when innerMove already asked about this duplicate during the same
            // outerCopyMove.
            if (!m_duplicatedDialogSelectedFlg)
            {
                //コピー先フォルダ内にアイテム名と種別の重複を検知しました。
                DtResultLoopType result = this.fileOverwriteConfirm(i_sourceItem, io_destItem, true, i_folderOverwriteConfirmDialogYesFlag, SourceCabinet, convertFileInfo);
                if (!result.Equals(DtResultLoopType.Proceed))
                {
                    io_resultData.Result = DtResultType.Cancel;
                    return result;
                }
            }

            bool isCheckedOverwriteDialog = false;

            // A caller coming from a folder-level confirmation uses the folder checkbox state
            // instead of the file one.
            if (i_folderOverwriteConfirmDialogYesFlag)
            {
                isCheckedOverwriteDialog = m_isCheckedFolderOverwriteConfirmDialog;
            }
            else
            {
                isCheckedOverwriteDialog = m_isCheckedFileOverwriteDialog;
            }

            // Auto-rename: candidate names are tried by trial number until one uploads. A taken
            // name raises CDtDuplicatedException and bumps the number; access, argument and disk
            // errors return Break.
            if (isCheckedOverwriteDialog)
            {
                // Move starts at 2 and Copy at 1, the same split as the inner no-overwrite
                // helpers.
                uint trialNumber;
                if (DtActionType.Move.Equals(ActionType))
                {
                    trialNumber = 2;
                }
                else
                {
                    trialNumber = 1;
                }

                bool uploadCompleted = false;

                do
                {
                    DragDropEffects dropEffect = DragDropEffects.Copy;
                    if (DtActionType.Move.Equals(ActionType))
                    {
                        dropEffect = DragDropEffects.Move;
                    }

                    // The candidate is built from the original destination, the trial number, the
                    // glossary resource and the drop effect.
                    CDtItem noOverwritedestItem = CDtCopyMoveCommon.GetNoOverwriteDestItem(io_destItem, trialNumber, LogicViewModel.Agent.FindResource("GL_FLV_0013_0002") as string, dropEffect);

                    try
                    {
                        // 既にファイルが存在していないかを確認する。存在していた場合。CDtDuplicatedException が発生
                        try
                        {
                            // Probes the candidate; not-found means the name is free and the
                            // upload goes ahead.
                            CDtItem checkItem = CDtCommonDataUtility.CreateItem(noOverwritedestItem.Location);
                            CDtItem isExistsItem = Cabinet.GetItem(null, null, checkItem);
                            // On direct-reference or check-in managed cabinets any existing item
                            // counts as taken; elsewhere only one of the same file type does.
                            if (Cabinet.FileDirectReference || Cabinet.CheckinManagement || isExistsItem.FileType.Equals(noOverwritedestItem.FileType))
                            {
                                throw CDtDuplicatedException.NewInstance("The item exists.", noOverwritedestItem.Location, null);
                            }
                        }
                        catch (CDtItemNotFoundException)
                        {
                        }

                        // 別名で処理を実行する
                        try
                        {
                            // The upload does not overwrite; a duplicate raised here is caught by
                            // the outer clause and retried with the next number.
                            Cabinet.Upload(i_downLoadFileFullPath, noOverwritedestItem, false, false, i_updateFileItemProperties, true, null, false, null);
                            if (!Cabinet.RequireCheckout)
                            {
                                if (!(Cabinet.GetItem(Cabinet.ExtensionProperties, null, noOverwritedestItem) as CDtFileItem).IsMyCheckoutFile || IsDisplayedPropertyException)
                                {
                                    io_checkInCompleted = true;
                                }
                            }
                        }
                        catch (CDtAccessDeniedException ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);
                            io_resultData.Result = DtResultType.Error;
                            if (ex is CDtItemLockedException)
                            {
                                io_resultData.ErrorType = DtResultErrorType.Error;
                                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                            }
                            else
                            {
                                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                            }

                            return DtResultLoopType.Break;
                        }
                        catch (CDtArgumentException ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);

                            io_resultData.Result = DtResultType.Error;
                            io_resultData.ErrorType = DtResultErrorType.Error;
                            io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0055", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));

                            return DtResultLoopType.Break;
                        }
                        catch (CDtDiskFullException ex)
                        {
                            //// 暗号化ライブラリの処理の直後に、メッセージを行うと、不正なオーバーレイウインドウ表示になるので、メッセージ表示は行わない。
                            CDtDefines.Logger.LogErrorException(ex);
                            io_resultData.Result = DtResultType.Error;
                            io_resultData.ErrorType = DtResultErrorType.Error;
                            io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0166", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));

                            return DtResultLoopType.Break;
                        }

                        // Ends the loop and reports the name actually used through io_destItem.
                        uploadCompleted = true;
                        io_destItem = noOverwritedestItem;
                    }
                    catch (CDtDuplicatedException)
                    {
                        // Example: trial 1 taken, trial 2 free, so the upload lands on the trial-2
                        // name.
                        trialNumber++;
                    }
                }
                while (!uploadCompleted);
            }
            else
            {
                // チェックインキャビネットの場合
                if (Cabinet.CheckinManagement)
                {
                    // On check-in cabinets the existing destination is checked out first; a failed
                    // checkout ends with Break.
                    io_resultData.SetResultData(doCheckOut(io_destItem));

                    if (!DtResultType.Success.Equals(io_resultData.Result))
                    {
                        return DtResultLoopType.Break;
                    }
                }

                try
                {
                    // Overwrites the existing item. io_checkInCompleted is left unchanged, so the
                    // caller's check-in step runs afterwards.
                    Cabinet.Upload(i_downLoadFileFullPath, io_destItem, true, false, i_updateFileItemProperties, true, null, false, null);
                }
                catch (CDtAccessDeniedException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Error;
                    if (ex is CDtItemLockedException)
                    {
                        io_resultData.ErrorType = DtResultErrorType.Error;
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    }
                    else
                    {
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    }

                    return DtResultLoopType.Break;
                }
                catch (CDtDiskFullException ex)
                {
                    //// 暗号化ライブラリの処理の直後に、メッセージを行うと、不正なオーバーレイウインドウ表示になるので、メッセージ表示は行わない。
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Error;
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0166", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));

                    return DtResultLoopType.Break;
                }
            }

            // Proceed covers both the renamed and the overwritten upload.
            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// .iwe ファイルをコンバートした場合のファイルパスを取得します
        /// </summary>
        /// <param name="i_iweFileName">ファイル名</param>
        /// <param name="i_convertFileName">変更後のファイル名</param>
        /// <returns>ファイルパス</returns>
        private static FileInfo getIweConvertFileInfo(string i_iweFileName, string i_convertFileName)
        {
            //// IWE=>PDFを行った場合は、ファイルの元サイズは元ファイルに該当する。
            FileInfo fileInfo = null;
            // Only .iwe sources get the converted file's information; for all others null is
            // returned and the dialog shows the source item.
            if (CDtBrowserCheckUtility.IsIwe(i_iweFileName))
            {
                fileInfo = new FileInfo(i_convertFileName);
            }
            return fileInfo;
        }

        /// <summary>
        /// ファイルの移動を切り替えて移動を行う。
        /// </summary>
        /// <param name="i_isFolderOverwriteConfirm">フォルダ上書きダイアログを経由した場合は、真。</param>
        /// <param name="io_destItem">アップロード先アイテム</param>
        /// <param name="io_resultData">処理結果</param>
        /// <returns>処理結果</returns>
        private DtResultLoopType extensionMoveSingleFile(bool i_isFolderOverwriteConfirm, ref CDtItem io_destItem, CDtResultData io_resultData)
        {
            // Extension-function counterpart of extensionCopySingleFile that moves instead of
            // copies; on Proceed, io_destItem holds the name actually written.
            DtResultLoopType result = DtResultLoopType.Proceed;

            // Reports the destination file name before the move starts.
            ReportProgress(0, Path.GetFileName(io_destItem.Location));

            CDtFileItem sourceItem = CDtCommonDataUtility.CreateFileItem(SourceFileAddress);

            try
            {
                // The move does not overwrite at first; a duplicate leads to the confirmation
                // below.
                SourceCabinet.ExtensionMove(sourceItem, io_destItem, false, LogicViewModel);
            }
            catch (CDtDuplicatedException)
            {
                CDtDefines.Logger.LogComment(15u, "CDtDuplicatedException at {0}", GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
                //コピー先フォルダ内にアイテム名と種別の重複を検知しました。

                if (!isSameFileType(io_destItem, OwnerWindow))
                {
                    return DtResultLoopType.Skip;
                }

                result = this.fileOverwriteConfirm(sourceItem, io_destItem, true, i_isFolderOverwriteConfirm, SourceCabinet);
                if (!result.Equals(DtResultLoopType.Proceed))
                {
                    io_resultData.Result = DtResultType.Cancel;
                    return result;
                }

                // 複合された場合に、「すべてはいを選択」かどうか
                if (m_isCheckedFileOverwriteDialog)
                {
                    // An empty glossary makes the helper move and start at trial number 2.
                    io_destItem = extensionCopyMoveNoOverwrite(sourceItem, string.Empty);
                }
                else
                {
                    //コピー先フォルダ内にアイテム名と種別の重複を検知しました。
                    SourceCabinet.ExtensionMove(sourceItem, io_destItem, true, LogicViewModel);
                }
            }
            // 操作ログ出力
            CDtDefines.Logger.LogComment(15u, "ExtensionMove:{0} -> {1} at {2}", sourceItem.Location, io_destItem.Location, GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            return result;
        }

        /// <summary>
        /// ファイルのコピー／移動を切り替えてコピーを行う。
        /// </summary>
        /// <param name="i_isFolderOverwriteConfirm">フォルダ上書きダイアログを経由した場合は、真。</param>
        /// <param name="io_resultData">実施結果</param>
        /// <returns>処理結果</returns>
        private DtResultLoopType extensionPasteFile(bool i_isFolderOverwriteConfirm, CDtResultData io_resultData)
        {
            // Builds the destination, applies the name checks, then moves or copies through the
            // extension function. A credential error becomes an Error with MG_FLV_0258.
            DtResultLoopType result = DtResultLoopType.Proceed;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                //デスティネーションアイテムの作成
                CDtItem destItem = getDestItem(SourceFileAddress, 0, DtItemType.FILE);

                // ファイル名の変更を行なう場合、拡張子を持たない項目の判定を行わないと、
                // コーナー変換時にフォルダ名が拡張子のないファイルとして変換されてしまうため、
                // アクションフォルダにフォルダ名を変更する設定の追加はしない
                if (m_actionFolderIconData.IsNameChange)
                {
                    // outerCopyMove already got a non-null destination, and m_userInputFileName is
                    // cached, so this second getDestItem call does not prompt again.
                    if (destItem == null)
                    {
                        io_resultData.Result = DtResultType.Cancel;
                        return DtResultLoopType.Break;
                    }

                    // 登録禁止特殊文字チェック実行
                    CDtResultData nameResultData = CDtBrowserCheckUtility.CheckItemNameEqualsTrush(Path.GetFileName(destItem.Location));
                    if (DtResultType.Error.Equals(nameResultData.Result))
                    {
                        io_resultData.SetResultData(nameResultData);
                        return DtResultLoopType.Break;
                    }

                    // セイトン用Faxはファイル名変更不可
                    CDtResultData seitonFilenameResult = CDtBrowserCheckUtility.CheckItemNameEqualsSeitonFaxConfigFile(destItem.Location, destItem.FileType);
                    if (DtResultType.Error.Equals(seitonFilenameResult.Result))
                    {
                        ResultData.SetResultData(seitonFilenameResult);
                        return DtResultLoopType.Break;
                    }
                }

                // Only Move moves; Copy and every other action type copy.
                if (DtActionType.Move.Equals(ActionType))
                {
                    result = extensionMoveSingleFile(i_isFolderOverwriteConfirm, ref destItem, io_resultData);
                }
                else
                {
                    result = extensionCopySingleFile(i_isFolderOverwriteConfirm, ref destItem, io_resultData);
                }
            }
            catch (CDtCredentialException ex)
            {
                // A credential error becomes a User error and Break.
                result = DtResultLoopType.Break;
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0258", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }

            return result;
        }

        /// <summary>
        /// チェックアウトを実行します
        /// </summary>
        /// <param name="i_destItem">移動先チェックアウトアイテム情報</param>
        /// <returns>処理結果データ</returns>
        private CDtResultData doCheckOut(CDtItem i_destItem)
        {
            // Checks out the destination before an overwrite. An argument error counts as a
            // failure only when the item is not already checked out to the current user; a lock
            // error always counts.
            CDtResultData returnValue = new CDtResultData();
            try
            {
                Cabinet.CheckOut(i_destItem);
            }
            catch (CDtDMSArgumentException ex)
            {
                // 登録先のファイルが自分がチェックアウトしたファイルではない 125
                CDtDefines.Logger.LogErrorException(ex);
                // Re-reads the item to learn who holds the checkout; when it is the current user,
                // the result stays as constructed.
                CDtFileItem destFileInfo = Cabinet.GetItem(Cabinet.ExtensionProperties, null, i_destItem) as CDtFileItem;
                if (!destFileInfo.IsMyCheckoutFile)
                {
                    returnValue.Result = DtResultType.Error;
                    returnValue.ErrorType = DtResultErrorType.Error;
                    returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0018", destFileInfo.FileLeafName, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
            }
            catch (CDtItemLockedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                returnValue.Result = DtResultType.Error;
                returnValue.ErrorType = DtResultErrorType.Error;
                returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }

            return returnValue;
        }

        /// <summary>
        /// 送り元のチェックアウトを実行します
        /// </summary>
        /// <param name="i_targetItem">対象チェックアウトアイテム情報</param>
        /// <returns>処理結果データ</returns>
        private CDtResultData doCheckOutSrc(CDtItem i_targetItem)
        {
            // Checks out the source before a Move from a check-in cabinet. Failures are mapped the
            // same way as in doCheckOut, with MG_FLV_0020 for a checkout held by someone else.
            CDtResultData returnValue = new CDtResultData();
            try
            {
                SourceCabinet.CheckOut(i_targetItem);
            }
            catch (CDtDMSArgumentException ex)
            {
                // 対象のファイルが自分がチェックアウトしたファイルではない メッセージコード　19
                CDtDefines.Logger.LogErrorException(ex);
                // When the source is already checked out to the current user, the argument error
                // is ignored.
                CDtFileItem targetItem = SourceCabinet.GetItem(SourceCabinet.ExtensionProperties, null, i_targetItem) as CDtFileItem;
                if (!targetItem.IsMyCheckoutFile)
                {
                    returnValue.Result = DtResultType.Error;
                    returnValue.ErrorType = DtResultErrorType.Error;
                    returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0020", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
            }
            catch (CDtItemLockedException ex)
            {
                // アイテムがロックされているため処理できません。
                // ロックモード:{0}
                // ロックしているユーザ：{1}
                // ロック発生日時：{2} メッセージコード　17
                // 157
                CDtDefines.Logger.LogErrorException(ex);
                returnValue.Result = DtResultType.Error;
                returnValue.ErrorType = DtResultErrorType.Error;
                returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(SourceCabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }

            return returnValue;
        }

        /// <summary>
        /// ロック用のファイルを作成し、ロックを行う
        /// </summary>
        /// <param name="i_lockManager">ロックマネージャ</param>
        /// <param name="i_sourceFilePath">ロック取得するファイル</param>
        /// <param name="i_destItem">ドラッグドロップの表示先</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Will not fix in v3")]
        private void executeItemLock(ref CIwLockManagerImpl i_lockManager, string i_sourceFilePath, CDtItem i_destItem)
        {
            // Creates the lock file for a direct-reference source. If it is already locked, builds
            // a message naming the holder, disposes and clears the lock manager and throws
            // CDtPdfLockedException, which executeActionFolder copies into ResultData.
            try
            {
                CDtLockFileCommon.CreateLockFile(SourceCabinet, i_lockManager, i_destItem, i_sourceFilePath);
            }
            catch (CIwItemLockedException lockedException)
            {
                CDtResultData resultData = new CDtResultData();
                // With no lock manager there is nothing to read the holder from, so MG_FLV_0099 is
                // used.
                if (i_lockManager != null)
                {
                    string userName = string.Empty;
                    string machineName = string.Empty;
                    CDtMessageData message = null;
                    // Up to 10 reads, sleeping 100 ms after an unexpected error, so a busy lock
                    // file is retried for about one second.
                    const int retryCount = 10;
                    const int retryWaitTime = 100;
                    // ロック情報の読み込みに失敗した場合は、一定時間待ってリトライする
                    for (int i = 0; i < retryCount; i++)
                    {
                        try
                        {
                            // A message from GetMoveLockMessage takes priority; otherwise the user
                            // and machine names are read for MG_FLV_0249.
                            CIwLockInfoData lockInfo = i_lockManager.ReadLockInfo();
                            message = CDtBrowserUtility.GetMoveLockMessage(lockInfo, CDtBrowserErrorCodeManager.Instance.GetProperty(lockedException._ReturnCode));

                            // The user and machine names are only read when no ready-made message
                            // was produced.
                            if (message == null)
                            {
                                userName = CDtLockFileCommon.GetUserName(lockInfo);
                                machineName = CDtLockFileCommon.GetMachineName(lockInfo);
                            }

                            // A read that yields neither a user name nor a message is repeated
                            // without sleeping.
                            if (!string.IsNullOrEmpty(userName) || message != null)
                            {
                                break;
                            }
                        }
                        catch (CIwItemNotFoundException)
                        {
                            // The lock file vanished between the two calls, so the lock is taken
                            // again. It uses no mode when the cabinet accepts location sharing and
                            // DtLockMode.None otherwise. On success the method returns holding the
                            // lock.
                            try
                            {
                                if (SourceCabinet.AcceptLocationSharing)
                                {
                                    i_lockManager.Lock();
                                }
                                else
                                {
                                    i_lockManager.Lock(DtLockMode.None);
                                }

                                return;
                            }
                            catch { /* Noop */ }

                            CDtDefines.Logger.LogComment(15u, "CIwItemNotFoundException at {0}", GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
                            //アイテムの情報が取得できませんでした。
                            message = CDtMessageDataCommon.CreateBrowserMessageData(lockedException, "MG_FLV_0099", CDtBrowserErrorCodeManager.Instance.GetProperty(lockedException._ReturnCode));
                            break;
                        }
                        catch (UnauthorizedAccessException)
                        {
                            CDtDefines.Logger.LogComment(15u, "UnauthorizedAccessException at {0}", GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                            // The lock manager is disposed and cleared before rethrowing, so
                            // outerCopyMove's finally does not touch it again.
                            i_lockManager.Dispose();
                            i_lockManager = null;
                            throw;
                        }
                        catch (Exception)
                        {
                            // Other read errors wait 100 ms and retry; after 10 attempts the
                            // message falls back to MG_FLV_0249, possibly with empty names.
                            Thread.Sleep(retryWaitTime);
                            CDtDefines.Logger.LogComment(15u, "Exception at {0}", GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
                        }
                    }

                    // Reached after a break or after all retries; the result is always an Error.
                    resultData.Result = DtResultType.Error;
                    resultData.ErrorType = DtResultErrorType.Error;

                    if (message != null)
                    {
                        resultData.ErrorMessageData = message;
                    }
                    else
                    {
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(lockedException, "MG_FLV_0249", userName, CDtBrowserErrorCodeManager.Instance.GetProperty(lockedException._ReturnCode), machineName);
                    }
                }
                else
                {
                    //i_lockManagerがNULLのため、許可してはいけない
                    resultData.Result = DtResultType.Error;
                    resultData.ErrorType = DtResultErrorType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(lockedException, "MG_FLV_0099", CDtBrowserErrorCodeManager.Instance.GetProperty(lockedException._ReturnCode));
                }

                // Cleared through the ref parameter so the caller's finally does not unlock a
                // manager that is already disposed.
                i_lockManager.Dispose();
                i_lockManager = null;

                // Carries the prepared result; executeActionFolder's catch replaces ResultData
                // with it.
                throw new CDtPdfLockedException(null, null, null, 0, resultData);
            }
        }

        /// <summary>
        /// ファイル重複ダイアログの選択結果全てはいが選択されていた際の処理
        /// </summary>
        /// <param name="i_sourceItem">元アイテム</param>
        /// <param name="i_glossary">用語置換</param>
        /// <returns>処理結果</returns>
        private CDtItem innerCopyMoveNoOverwrite(CDtItem i_sourceItem, string i_glossary)
        {
            // Finds a free name in the destination folder and copies or moves the source there. An
            // empty glossary means move, starting at trial 2; a non-empty one means copy, starting
            // at trial 1.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                if (i_sourceItem == null)
                {
                    i_sourceItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_sourceItem, "i_sourceItem");
                }

                // Created lazily because inner moves started from outerCopyMove never pass through
                // innerCopyMove.
                if (m_pasteFolderItem == null)
                {
                    CDtFolderItem pasteFolderItem = CDtCommonDataUtility.CreateFolderItem(IconSettingLibraryData.ConvertedPath);
                    m_pasteFolderItem = CDtFolderItemWrapper.CreateInstance(pasteFolderItem);
                }

                // Starting trial numbers: 1 for a copy, 2 for a move.
                uint trialNumber = 1;
                if (string.IsNullOrEmpty(i_glossary))
                {
                    trialNumber = 2;
                }

                bool uploadCompleted = false;
                // The candidate also gets the customized name when renaming is on;
                // getCustomizeFileName reuses any cached user input.
                CDtItem noOverwritedestItem = CDtCopyMoveCommon.GetCopyNameDestItem(m_pasteFolderItem, i_sourceItem, trialNumber, i_glossary, getCustomizeFileName(i_sourceItem.Location));

                do
                {
                    try
                    {
                        // 既にファイルが存在していないかを確認する。存在していた場合。CDtDuplicatedException が発生
                        try
                        {
                            CDtItem checkItem = CDtCommonDataUtility.CreateItem(noOverwritedestItem.Location);
                            CDtItem isExistsItem = Cabinet.GetItem(null, null, checkItem);
                            // Same taken-name rule as in uploadDuplicated: any existing item on
                            // direct-reference or check-in cabinets, otherwise only one of the
                            // same file type.
                            if (Cabinet.FileDirectReference || Cabinet.CheckinManagement || isExistsItem.FileType.Equals(noOverwritedestItem.FileType))
                            {
                                throw CDtDuplicatedException.NewInstance("The item exists.", noOverwritedestItem.Location, null);
                            }
                        }
                        catch (CDtItemNotFoundException)
                        {
                        }

                        // 別名で処理を実行する
                        if (string.IsNullOrEmpty(i_glossary))
                        {
                            // The no-overwrite flag is false; a duplicate from the cabinet is
                            // caught below and the next name is tried.
                            Cabinet.InnerMove(i_sourceItem, noOverwritedestItem, false, LogicViewModel, null);
                        }
                        else
                        {
                            Cabinet.InnerCopy(i_sourceItem, noOverwritedestItem, false, LogicViewModel, null);
                        }

                        uploadCompleted = true;
                    }
                    catch (CDtDuplicatedException)
                    {
                        // 名前を取得しなおす
                        trialNumber++;
                        // Builds the next candidate with the incremented number; the loop only
                        // ends when an operation succeeds or a non-duplicate exception escapes.
                        noOverwritedestItem = CDtCopyMoveCommon.GetCopyNameDestItem(m_pasteFolderItem, i_sourceItem, trialNumber, i_glossary, getCustomizeFileName(i_sourceItem.Location));
                    }
                }
                while (!uploadCompleted);

                // The caller adopts this as the final destination.
                return noOverwritedestItem;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// ファイル重複ダイアログの選択結果「全てはいを選択」されていた際、外部からコピー、移動を行う
        /// </summary>
        /// <param name="i_sourceItem">元アイテム</param>
        /// <param name="i_glossary">用語置換</param>
        /// <returns>処理結果</returns>
        private CDtItem extensionCopyMoveNoOverwrite(CDtItem i_sourceItem, string i_glossary)
        {
            // Same naming loop as innerCopyMoveNoOverwrite, but writes through the source
            // cabinet's extension copy or move while probing names in the destination Cabinet.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                if (i_sourceItem == null)
                {
                    i_sourceItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_sourceItem, "i_sourceItem");
                }

                if (m_pasteFolderItem == null)
                {
                    CDtFolderItem pasteFolderItem = CDtCommonDataUtility.CreateFolderItem(IconSettingLibraryData.ConvertedPath);
                    m_pasteFolderItem = CDtFolderItemWrapper.CreateInstance(pasteFolderItem);
                }

                uint trialNumber = 1;
                if (string.IsNullOrEmpty(i_glossary))
                {
                    trialNumber = 2;
                }

                bool uploadCompleted = false;
                // Empty glossary gives a move starting at trial 2; otherwise a copy starting at
                // trial 1.
                CDtItem noOverwritedestItem = CDtCopyMoveCommon.GetCopyNameDestItem(m_pasteFolderItem, i_sourceItem, trialNumber, i_glossary, getCustomizeFileName(i_sourceItem.Location));

                do
                {
                    try
                    {
                        // 既にファイルが存在していないかを確認する。存在していた場合。CDtDuplicatedException が発生
                        try
                        {
                            CDtItem checkItem = CDtCommonDataUtility.CreateItem(noOverwritedestItem.Location);
                            CDtItem isExistsItem = Cabinet.GetItem(null, null, checkItem);
                            if (Cabinet.FileDirectReference || Cabinet.CheckinManagement || isExistsItem.FileType.Equals(noOverwritedestItem.FileType))
                            {
                                throw CDtDuplicatedException.NewInstance("The item exists.", noOverwritedestItem.Location, null);
                            }
                        }
                        catch (CDtItemNotFoundException)
                        {
                        }

                        // Move for an empty glossary, copy otherwise; neither overwrites.
                        if (string.IsNullOrEmpty(i_glossary))
                        {
                            SourceCabinet.ExtensionMove(i_sourceItem, noOverwritedestItem, false, LogicViewModel);
                        }
                        else
                        {
                            SourceCabinet.ExtensionCopy(i_sourceItem, noOverwritedestItem, false);
                        }

                        uploadCompleted = true;
                    }
                    catch (CDtDuplicatedException)
                    {
                        // 名前を取得しなおす
                        trialNumber++;
                        noOverwritedestItem = CDtCopyMoveCommon.GetCopyNameDestItem(m_pasteFolderItem, i_sourceItem, trialNumber, i_glossary, getCustomizeFileName(i_sourceItem.Location));
                    }
                }
                while (!uploadCompleted);

                return noOverwritedestItem;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// ファイル重複ダイアログの選択結果「全てはいを選択」されていた際の処理
        /// </summary>
        /// <param name="i_updateSourceItem">更新元アイテム</param>
        /// <returns>処理結果</returns>
        private CDtItem renameNoOverwrite(CDtItem i_updateSourceItem)
        {
            // Finds a free name and renames the source to it by updating its name property. Starts
            // at trial 2 and uses m_pasteFolderItem, which innerCopyMove has set.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                if (i_updateSourceItem == null)
                {
                    i_updateSourceItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_updateSourceItem, "i_updateSourceItem");
                }

                // Always starts at 2 with an empty glossary, like a move.
                uint trialNumber = 2;
                bool uploadCompleted = false;
                CDtItem noOverwritedestItem = CDtCopyMoveCommon.GetCopyNameDestItem(m_pasteFolderItem, i_updateSourceItem, trialNumber, string.Empty, getCustomizeFileName(i_updateSourceItem.Location));

                do
                {
                    try
                    {
                        // 既にファイルが存在していないかを確認する。存在していた場合。CDtDuplicatedException が発生
                        try
                        {
                            CDtItem checkItem = CDtCommonDataUtility.CreateItem(noOverwritedestItem.Location);
                            CDtItem isExistsItem = Cabinet.GetItem(null, null, checkItem);
                            if (Cabinet.FileDirectReference || Cabinet.CheckinManagement || isExistsItem.FileType.Equals(noOverwritedestItem.FileType))
                            {
                                throw CDtDuplicatedException.NewInstance("The item exists.", noOverwritedestItem.Location, null);
                            }
                        }
                        catch (CDtItemNotFoundException)
                        {
                        }

                        // Only the name property is changed; a duplicate raised by the update is
                        // caught and the next number is tried.
                        IList<CDtItemProperty> namePropertyList = createNamePropertyList(noOverwritedestItem);
                        Cabinet.UpdateItemProperties(i_updateSourceItem, namePropertyList, LogicViewModel);

                        uploadCompleted = true;
                    }
                    catch (CDtDuplicatedException)
                    {
                        // 名前を取得しなおす
                        trialNumber++;
                        noOverwritedestItem = CDtCopyMoveCommon.GetCopyNameDestItem(m_pasteFolderItem, i_updateSourceItem, trialNumber, string.Empty, getCustomizeFileName(i_updateSourceItem.Location));
                    }
                }
                while (!uploadCompleted);

                // The caller stores this so DoCheckIn and the list refresh use the new name.
                return noOverwritedestItem;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// デスティネーションの取得
        /// </summary>
        /// <returns>デスティネーション</returns>
        protected override CDtItem GetDestItem()
        {
            // Override for the base class: the same destination the file paths here use, one level
            // deep and with the document model released.
            return getDestItem(SourceFileAddress, 0, DtItemType.FILE);
        }

        /// <summary>
        /// デスティネーションアイテムの作成
        /// </summary>
        /// <param name="i_fileName">ファイル名</param>
        /// <param name="i_hierarchical">階層</param>
        /// <param name="i_itemType">アイテムタイプ</param>
        /// <returns>デスティネーション</returns>
        private CDtItem getDestItem(string i_fileName, int i_hierarchical, DtItemType i_itemType)
        {
            // Releases the document model by default; only import can ask not to.
            return getDestItem(i_fileName, i_hierarchical, i_itemType, true);
        }

        /// <summary>
        /// デスティネーションアイテムの作成
        /// </summary>
        /// <param name="i_fileName">ファイル名</param>
        /// <param name="i_hierarchical">階層</param>
        /// <param name="i_itemType">アイテムタイプ</param>
        /// <param name="i_doReleaseDocumentModel">ドキュメントモデルを解放するか</param>
        /// <returns>デスティネーション</returns>
        private CDtItem getDestItem(string i_fileName, int i_hierarchical, DtItemType i_itemType, bool i_doReleaseDocumentModel)
        {
            // Builds the destination item from the library's converted path plus the last
            // i_hierarchical + 1 segments of i_fileName, renaming the last segment when renaming
            // is on. Returns null when the custom name is empty, which callers treat as cancel.
            CDtItem destItem = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), "FileName = [{0}]  ItemType = [{1}]", i_fileName, i_itemType);

                if (i_fileName == null)
                {
                    i_fileName = CDtBrowserUtility.ValidateArgument<string>(i_fileName, "i_fileName");
                }

                // The folder path ends with a separator after ConcatSeparator, so the segments are
                // appended directly.
                string destFolderPath = CDtBrowserPathUtility.ConcatSeparator(IconSettingLibraryData.ConvertedPath);

                string fixedFileName = string.Empty;

                // Example: "lib/docs/a.txt" with i_hierarchical 0 takes only "a.txt"; with 1 it
                // takes "docs/a.txt". Callers here pass 0.
                string[] fileNameArr = i_fileName.Split('/');

                // Starts i_hierarchical segments before the last one; a value larger than the
                // segment count would start at a negative index.
                for (int i = fileNameArr.Length - i_hierarchical - 1; i < fileNameArr.Length; i++)
                {
                    // ファイル名の変更を行なう場合、拡張子を持たない項目の判定を行わないと、
                    // コーナー変換時にフォルダ名が拡張子のないファイルとして変換されてしまうため、
                    // アクションフォルダにフォルダ名を変更する設定の追加はしない
                    if (i == (fileNameArr.Length - 1) && m_actionFolderIconData.IsNameChange)
                    {
                        // Only files are renamed; folder segments keep their names.
                        if (DtItemType.FILE.Equals(i_itemType))
                        {
                            // The full input path is passed; getCustomizeFileName uses only its
                            // file name and extension.
                            string customizedFileName = getCustomizeFileName(i_fileName);
                            if (string.IsNullOrEmpty(customizedFileName))
                            {
                                return null;
                            }

                            fileNameArr[i] = customizedFileName;
                        }
                    }

                    // Segments are joined with "/"; the first one is added without a leading
                    // separator.
                    if (string.IsNullOrEmpty(fixedFileName))
                    {
                        fixedFileName += fileNameArr[i];
                    }
                    else
                    {
                        fixedFileName = fixedFileName + "/" + fileNameArr[i];
                    }
                }

                // Runs after naming, so a cancelled prompt returns null before the document model
                // is released.
                if (i_doReleaseDocumentModel)
                {
                    ReleaseDocumentModel();
                }

                // Example: ConvertedPath "lib/in" with "a.txt" gives "lib/in/a.txt"; with renaming
                // to "scan_A12.pdf" it gives "lib/in/scan_A12.pdf".
                string destFullPath = destFolderPath + fixedFileName;

                if (DtItemType.FILE.Equals(i_itemType))
                {
                    destItem = CDtCommonDataUtility.CreateFileItem(destFullPath);
                }
                else if (DtItemType.FOLDER.Equals(i_itemType))
                {
                    destItem = CDtCommonDataUtility.CreateFolderItem(destFullPath);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }

            return destItem;
        }

        /// <summary>
        /// 同じ拡張子タイプであるかどうかチェック
        /// </summary>
        /// <param name="i_checkItem">チェックの入っているアイテム</param>
        /// <param name="i_ownerWindow">親ウィンドウ</param>
        /// <returns>同じかどうか（true：同じ場合、false：違う場合）</returns>
        private bool isSameFileType(CDtItem i_checkItem, Window i_ownerWindow)
        {
            // Returns false only on direct-reference or check-in managed cabinets where the
            // existing item's file type differs; in that case a warning is shown and callers give
            // up without overwriting.
            if (i_checkItem == null)
            {
                i_checkItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_checkItem, "i_checkItem");
            }

            bool returnValue = true;

            // Plain cabinets skip the lookup and report the same type at once.
            if (!Cabinet.FileDirectReference && !Cabinet.CheckinManagement)
            {
                return returnValue;
            }

            CDtItem checkItemLocation = CDtCommonDataUtility.CreateItem(i_checkItem.Location);
            // Fetches the existing item at the destination to read its actual file type.
            CDtItem checkItem = Cabinet.GetItem(null, null, checkItemLocation);

            // The warning names the existing item and runs through the Agent, owned by the given
            // window.
            if (!checkItem.FileType.Equals(i_checkItem.FileType))
            {
                DuplicatedWarningMessageDelegate messageDelegate = new DuplicatedWarningMessageDelegate(duplicatedWarningMessage);
                LogicViewModel.Agent.Invoke(messageDelegate, checkItem, i_ownerWindow);
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// 上書きコピー処理
        /// </summary>
        /// <param name="i_sourceItem">上書きコピーするソースアイテム</param>
        /// <param name="i_destItem">上書きコピーへのデスティネーションアイテム</param>
        /// <param name="i_isOverwriteConfirmDialogDisplay">上書き確認ダイアログを表示するかどうか</param>
        /// <param name="i_isFolderOverwriteConfirm">フォルダの上書き確認かどうか</param>
        /// <param name="i_pasteSourceCabinet">貼り付けを行おうとしているキャビネットの元場所（移動／コピーのソースのキャビネット）</param>
        /// <returns>true: 上書きしてよい場合</returns>
        private DtResultLoopType fileOverwriteConfirm(CDtItem i_sourceItem, CDtItem i_destItem, bool i_isOverwriteConfirmDialogDisplay, bool i_isFolderOverwriteConfirm, CDtCabinet i_pasteSourceCabinet)
        {
            // Convenience overload for callers without a converted .iwe file.
            return fileOverwriteConfirm(i_sourceItem, i_destItem, i_isOverwriteConfirmDialogDisplay, i_isFolderOverwriteConfirm, i_pasteSourceCabinet, null);
        }

        /// <summary>
        /// 上書きコピー処理
        /// </summary>
        /// <param name="i_sourceItem">上書きコピーするソースアイテム</param>
        /// <param name="i_destItem">上書きコピーへのデスティネーションアイテム</param>
        /// <param name="i_isOverwriteConfirmDialogDisplay">上書き確認ダイアログを表示するかどうか</param>
        /// <param name="i_isFolderOverwriteConfirm">フォルダの上書き確認かどうか</param>
        /// <param name="i_pasteSourceCabinet">貼り付けを行おうとしているキャビネットの元場所（移動／コピーのソースのキャビネット）</param>
        /// <param name="i_convertFileInfo">目的に合わせて作成した、ファイルの情報(PDF化したIWEファイルの情報を上書き確認ダイアログ上に表示する等)</param>
        /// <returns>true: 上書きしてよい場合</returns>
        private DtResultLoopType fileOverwriteConfirm(CDtItem i_sourceItem, CDtItem i_destItem, bool i_isOverwriteConfirmDialogDisplay, bool i_isFolderOverwriteConfirm, CDtCabinet i_pasteSourceCabinet, FileInfo i_convertFileInfo)
        {
            // Returns Proceed when an overwrite or rename may go ahead, Skip for the dialog's
            // Cancel button, and Break for any other answer. Saved answers and the overwrite-save
            // setting can return Proceed without asking.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
                // A pending cancel returns Break, which every caller treats like a declined
                // overwrite.
                if (CancellationPending)
                {
                    return DtResultLoopType.Break;
                }

                // With overwrite-save mode off, all three flags are set, so no dialog appears and
                // duplicates are renamed automatically.
                if (!CDtUserSettings.SystemSettingXmlDocument.IsOverwriteSaveMode)
                {
                    m_fileOverwriteDialogAllYesFlag = true;
                    m_isCheckedFileOverwriteDialog = true;
                    m_isCheckedFolderOverwriteConfirmDialog = true;
                }

                // The dialog is skipped once the user has chosen AllYes, and whenever the caller
                // comes from a folder-level confirmation. Both cases return Proceed with the
                // checkbox state already stored in the fields.
                if (!(m_fileOverwriteDialogAllYesFlag || i_isFolderOverwriteConfirm))
                {
                    // Copy dialogs are owned by the progress dialog; Move and CopyFile dialogs are
                    // owned by the main owner window.
                    Window ownerWindow = this.ProgressDialog;
                    if (DtActionType.Move.Equals(ActionType) || DtActionType.CopyFile.Equals(ActionType))
                    {
                        ownerWindow = OwnerWindow;
                    }

                    List<object> result = null;
                    // Check-in managed cabinets get the simpler dialog without source details;
                    // both operands are plain booleans, so the non-short-circuit & only combines
                    // them.
                    if (Cabinet.CheckinManagement & i_isOverwriteConfirmDialogDisplay)
                    {
                        CopyOverwriteConfirmDialogDelegate dialog = new CopyOverwriteConfirmDialogDelegate(copyOverwriteConfirmDialog);
                        result = LogicViewModel.Agent.Invoke(dialog, i_destItem, false, ownerWindow, m_isCheckedFileOverwriteDialog) as List<object>;
                    }
                    else
                    {
                        //デスティネーションアイテムのチェックインファイルかどうかを調べる
                        CDtItem sourceItem = i_sourceItem;
                        // Items are re-read with extension properties so the detailed dialog shows
                        // current size and time; a null source cabinet uses the item as given.
                        if (i_pasteSourceCabinet != null)
                        {
                            sourceItem = i_pasteSourceCabinet.GetItem(i_pasteSourceCabinet.ExtensionProperties, null, i_sourceItem);
                        }
                        CDtItem destItem = Cabinet.GetItem(Cabinet.ExtensionProperties, null, i_destItem);
                        OverwriteConfirmDialogDelegate dialog = new OverwriteConfirmDialogDelegate(overwriteConfirmDialog);
                        result = LogicViewModel.Agent.Invoke(dialog, sourceItem, destItem, false, ownerWindow, i_pasteSourceCabinet, Cabinet, m_isCheckedFileOverwriteDialog, i_convertFileInfo) as List<object>;
                    }

                    // Yes and AllYes both proceed; AllYes also suppresses later dialogs in this
                    // run.
                    if (result[0].Equals(DtBrowserDialogResult.Yes) || result[0].Equals(DtBrowserDialogResult.AllYes))
                    {
                        if (result[0].Equals(DtBrowserDialogResult.AllYes))
                        {
                            m_fileOverwriteDialogAllYesFlag = true;
                        }

                        // The second entry is a boxed bool; a missing value keeps the stored
                        // checkbox state.
                        bool? noOverwriteRadioButton = result[1] as bool?;
                        if (noOverwriteRadioButton.HasValue)
                        {
                            m_isCheckedFileOverwriteDialog = noOverwriteRadioButton.Value;
                        }
                    }
                    else if (result[0].Equals(DtBrowserDialogResult.Cancel))
                    {
                        // Cancel maps to Skip and any other button maps to Break.
                        // updateItemProperties marks the run Canceled only for Break, so the
                        // two must stay distinct.
                        return DtResultLoopType.Skip;
                    }
                    else
                    {
                        return DtResultLoopType.Break;
                    }
                }

                // Also reached when the dialog was skipped because of AllYes or a folder-level
                // confirmation.
                return DtResultLoopType.Proceed;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }

        #region Delegate

        /// <summary>
        /// Signature used to run showInputFileNameDialog through the Agent from the worker thread.
        /// </summary>
        private delegate DtBrowserDialogResult showInputFileNameDialogDelegate(string i_baseFileName);

        #endregion

        #endregion
    }
}
