/*
 * Runs a file from a source cabinet into the worker's destination Cabinet. It connects to the root
 * node, resolves the destination cabinet from the icon's library path, and then uploads the file.
 * The upload goes through auto check-in, through a category importer, or through a plain cabinet
 * upload followed by a major-version check-in. Around that sit pre-checks: extension-property
 * compatibility, move permission, removability from the source, and deleting the source item.
 * Several virtual hooks return neutral defaults for subclasses to override. Check-in answers, the
 * comment, and the property-warning flag live in fields and carry over across files handled by the
 * same worker.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.JobManager.Import;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// OUTPUTキャビネット外部出力用コマンド業務処理
    /// </summary>
    [CLSCompliant(false)]
    public class CDtOuterOutputIconBusinessWorker : CDtCabinetBusinessWorkerBase, IDtSynchronizableBusinessWorker
    {
        #region private

        /// <summary>
        /// Owner passed to the confirmation, comment and warning dialogs. ReleaseDocumentModel
        /// replaces it with the application window once the progress dialog is hidden.
        /// </summary>
        private Window m_ownerWindow;
        /// <summary>
        /// Returned by RunWorkerSync. Upload overwrites it twice: first with the auto check-in
        /// result, then with a fresh Failure result that it later sets to Success or Cancel.
        /// </summary>
        private CDtResultData m_resultData;
        private CDtLibraryData m_iconSettingLibraryData;
        /// <summary>
        /// CanRemove and CanOuterMove do their checks only when this equals DtActionType.Move. For
        /// any other action they return their default result untouched.
        /// </summary>
        private DtActionType m_actionType;
        /// <summary>
        /// Shown by ShowProgressDialog and hidden by ReleaseDocumentModel.
        /// PrepareCopyExtensionProperties and CanRemove also use it as the owner of their message
        /// boxes. The cancel handler disables its button according to its exact runtime type.
        /// </summary>
        private CDtDialogBase m_progressDialog;
        /// <summary>
        /// ReleaseDocumentModel invokes this at most once and then clears it, so a second call
        /// finds null and changes nothing.
        /// </summary>
        private ReleaseDocumentModelDelegate m_releaseDelegate = null;
        /// <summary>
        /// Wait loops until this becomes true. The field is private and written only through the
        /// IsCompleted setter, so whoever starts the work must set it through that property.
        /// </summary>
        private bool m_isCompleted = false;
        /// <summary>
        /// Path of the file being processed. Upload, CanRemove and CanOuterMove build file items
        /// from it. While it stays empty, CanOuterMove skips its move checks.
        /// </summary>
        private string m_sourceFileAddress = string.Empty;
        /// <summary>
        /// Comment handed to CheckIn for every file. confirmFileCheckIn fills it from the comment
        /// dialog. DoCheckIn's finally clears it unless "apply to all" was chosen or the cabinet
        /// can show the comment dialog.
        /// </summary>
        private string m_checkInComment = string.Empty;
        /// <summary>
        /// Set the first time a property exception is reported during check-in, so the warning
        /// dialog appears only once for this worker's lifetime.
        /// </summary>
        private bool m_isDisplayedPropertyException = false;
        /// <summary>
        /// Becomes true when the comment dialog returns AllApply. From then on the comment dialog
        /// is skipped, and the stored comment is reused for every later file.
        /// </summary>
        private bool m_fileCommentAllFlag = false;
        /// <summary>
        /// Becomes true when the confirmation dialog returns AllYes. From then on
        /// confirmFileCheckIn shows no further confirmation for this worker.
        /// </summary>
        private bool m_checkInDialogAllYesFlag = false;
        /// <summary>
        /// Source side of the operation. The extension-property comparison,
        /// CheckCanUseExtensionFunction, CanRemove and CanOuterMove dereference it directly, so it
        /// must be set before any of them runs.
        /// </summary>
        CDtCabinet m_sourceCabinet = null;

        /// <summary>
        /// Passed into the comparison helpers in canCopyExtensionProperties. The list is created
        /// once and never replaced, so the property below always hands out this same instance.
        /// </summary>
        private IList<CDtItemProperty> m_nonCopyTargetDestCabinetFileExtensionProperties = new List<CDtItemProperty>();

        /// <summary>
        /// Passed to the comparison helpers and later read by GetValueLossExtensionProperties.
        /// PrepareCopyExtensionProperties calls the comparison first, in the leading operand of its
        /// condition, so the dictionary is populated before that read.
        /// </summary>
        private Dictionary<CDtItemProperty, CDtItemProperty> m_copyTargetFileExtensionProperties = new Dictionary<CDtItemProperty, CDtItemProperty>();

        #endregion private

        /// <summary>
        /// クラス固有のパラメーター
        /// </summary>
        public object Parameter { get; set; }

        /// <summary>
        /// 結果情報
        /// </summary>
        protected CDtResultData ResultData
        {
            get { return m_resultData; }
            set { m_resultData = value; }
        }

        /// <summary>
        /// ダイアログを表示するオーナーウィンドウ
        /// </summary>
        protected Window OwnerWindow
        {
            get { return m_ownerWindow; }
            set { m_ownerWindow = value; }
        }

        /// <summary>
        /// アイコンLibraryデータ
        /// </summary>
        protected CDtLibraryData IconSettingLibraryData
        {
            get { return m_iconSettingLibraryData; }
            set { m_iconSettingLibraryData = value; }
        }

        /// <summary>
        /// ソースファイルアドレス
        /// </summary>
        protected string SourceFileAddress
        {
            get { return m_sourceFileAddress; }
            set { m_sourceFileAddress = value; }
        }

        /// <summary>
        /// ソースファイルアドレスのルート配置場所
        /// </summary>
        protected string SourceRootLocation
        {
            get { return m_sourceRootLocation; }
            set { m_sourceRootLocation = value; }
        }

        private string m_sourceRootLocation = string.Empty;

        /// <summary>
        /// Iconのキャビネット情報
        /// </summary>
        protected CDtCabinet SourceCabinet
        {
            get { return m_sourceCabinet; }
            set { m_sourceCabinet = value; }
        }

        /// <summary>
        /// コマンドタイプ
        /// ※げたばき対応
        /// </summary>
        protected DtActionType ActionType
        {
            get { return m_actionType; }
            set { m_actionType = value; }
        }

        /// <summary>
        /// プログレスダイアログ
        /// </summary>
        protected CDtDialogBase ProgressDialog
        {
            get { return m_progressDialog; }
            set { m_progressDialog = value; }
        }

        /// <summary>
        /// 処理現在完了判定
        /// </summary>
        protected bool IsCompleted
        {
            get { return m_isCompleted; }
            set { m_isCompleted = value; }
        }

        /// <summary>
        /// ドキュメントモデルの開放委譲
        /// </summary>
        protected ReleaseDocumentModelDelegate ReleaseDocumentModelDelegate
        {
            get { return m_releaseDelegate; }
            set { m_releaseDelegate = value; }
        }

        /// <summary>
        /// プロパティ例外発生メッセージ表示済み判定
        /// </summary>
        public bool IsDisplayedPropertyException
        {
            get { return m_isDisplayedPropertyException; }
            set { m_isDisplayedPropertyException = value; }
        }

        /// <summary>
        /// ファイル拡張プロパティコピー判定
        /// </summary>
        protected bool IsSameFileExtensionProperties
        {
            // Written by canCopyExtensionProperties with the result of whichever comparison helper
            // matched the source cabinet's editability.
            get;
            set;
        }

        /// <summary>
        /// コピー/移動先キャビネットのファイル拡張プロパティ
        /// </summary>
        protected IList<CDtItemProperty> NonCopyTargetDestCabinetFileExtensionProperties
        {
            // Returns the field itself, not a copy, so a caller that changes the list changes the
            // worker's state.
            get { return m_nonCopyTargetDestCabinetFileExtensionProperties; }
        }

        /// <summary>
        /// コピーファイルのファイル拡張プロパティ/コピー/移動先キャビネットのファイル拡張プロパティ
        /// </summary>
        protected Dictionary<CDtItemProperty, CDtItemProperty> CopyTargetFileExtensionProperties
        {
            // Like the list above, this exposes the live dictionary instance.
            get { return m_copyTargetFileExtensionProperties; }
        }

        /// <summary>
        /// 拡張機能使用可否
        /// </summary>
        protected bool CanUseExtensionFunction
        {
            // Filled by CheckCanUseExtensionFunction. If that call throws CDtCredentialException,
            // the property keeps its previous value, which is false unless set earlier.
            get;
            set;
        }

        #region IDtSynchronizableBusinessWorker メンバ

        /// <summary>
        /// 同期的な処理を行います。
        /// </summary>
        /// <param name="i_argument">引数</param>
        /// <returns>RunWorkerAsync メソッドの結果</returns>
        public virtual object RunWorkerSync(object i_argument)
        {
            // The base implementation does no work of its own. It only brackets a log entry and
            // exit, then returns whatever ResultData holds at that moment, which may still be
            // null. Subclasses override it to do the actual processing.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("RunWorkerSync"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("RunWorkerSync"));
            }
            // Read after the finally block has logged the end, so the returned value is the field
            // as it stands then.
            return ResultData;
        }

        #endregion

        /// <summary>
        /// Libraryデータの作成
        /// </summary>
        /// <param name="i_folderPath">フォルダパス（＝Library設定ファイルの検索場所）</param>
        /// <returns>Libraryデータ</returns>
        protected static CDtLibraryData GetLibraryData(string i_folderPath)
        {
            // Null is both the starting value and the failure value, so callers must treat null as
            // "no library found" for the folder.
            CDtLibraryData libraryData = null;

            try
            {
                // Any exception from the library manager is logged and swallowed rather than
                // passed on.
                libraryData = CDtLibraryManager.GetInstance().GetLibrary(i_folderPath);
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                libraryData = null;
            }
            return libraryData;
        }

        /// <summary>
        /// StorageNodeに接続
        /// </summary>
        /// <returns>結果ハンドル</returns>
        protected virtual CDtResultData ConnectRootNode()
        {
            //ストレージキャビネットノードに接続する。
            CDtResultData result = this.ConnectCabinet(RootNode);
            // A failed or cancelled connection is returned unchanged, carrying whatever error data
            // the connect call produced.
            if (!DtResultType.Success.Equals(result.Result))
            {
                //結果が成功ではない場合は処理を終了する。
                return result;
            }

            //コマンド対象ファイルのコンテナ情報が取得できていない場合、コンテナ情報を取得する。
            if (null == Cabinet)
            {
                // Resolves the destination cabinet from IconSettingLibraryData.ConvertedPath, so
                // that data must be set whenever Cabinet is still null. The fresh CDtResultData
                // argument is discarded and does not feed into the returned result.
                Cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(IconSettingLibraryData.ConvertedPath, RootNode, OwnerWindowInfo, LogicViewModel, new CDtResultData());

                if (null == Cabinet)
                {
                    // If the lookup finds nothing, the successful connection result is rewritten
                    // into a failure carrying message MG_ADR_0005 with error code "141". Callers
                    // see a failed connect even though the node itself connected.
                    result.Result = DtResultType.Failure;
                    result.ErrorType = DtResultErrorType.Error;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_ADR_0005", CDtBrowserErrorCodeManager.Instance.GetProperty("141"));
                    return result;
                }
            }
            // When Cabinet was already set, the lookup is skipped and the connection result is
            // returned as it came.
            return result;
        }

        /// <summary>
        ///  キャビネットへ接続
        /// </summary>
        /// <param name="i_rootItemInfo">対象とするキャビネットのIDtRootItemInfo情報</param>
        /// <returns>接続結果</returns>
        protected CDtResultData ConnectCabinet(IDtRootItemInfo i_rootItemInfo)
        {
            if (null == i_rootItemInfo)
            {
                // A null argument goes through ValidateArgument, which reports it as an internal
                // error.
                i_rootItemInfo = CDtBrowserUtility.ValidateArgument<IDtRootItemInfo>(i_rootItemInfo, "i_rootItemInfo");//内部エラー
            }

            //ハンドルの初期化
            CDtResultData result = new CDtResultData(DtResultType.Failure);

            // An already connected node is reported as Success without reconnecting. Otherwise the
            // result of Connect is returned directly, replacing the Failure placeholder.
            if (!i_rootItemInfo.IsConnected)
            {
                //接続
                result = i_rootItemInfo.Connect(OwnerWindowInfo, LogicViewModel);
            }
            else
            {
                result.Result = DtResultType.Success;
            }
            return result;
        }

        /// <summary>
        /// コマンド実行可否を判定
        /// </summary>
        protected virtual CDtResultData CheckCapability()
        {
            // The default allows every command. Subclasses narrow this when a command has
            // preconditions.
            return new CDtResultData(DtResultType.Success);
        }

        /// <summary>
        /// プログレスダイアログ作成
        /// </summary>
        /// <returns>プログレスダイアログ</returns>
        protected virtual CDtDialogBase CreateProgressDialog()
        {
            // The default creates no dialog. ShowProgressDialog, ReleaseDocumentModel and the
            // cancel handler all dereference the progress dialog, so a subclass that uses them
            // must return one here and store it in ProgressDialog.
            return null;
        }

        /// <summary>
        /// ダイアログの中止通知
        /// </summary>
        /// <param name="sender">イベントセンダー</param>
        /// <param name="e">ルーティングイベント情報</param>
        protected void ProgressDialogCancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Cancellation is requested before the button is disabled. A click that reaches here
            // always cancels, even when the dialog type matches none of the three checks below.
            CancelAsync();
            // Types are compared exactly, so a class derived from one of these dialogs matches
            // none of the branches and keeps its cancel button enabled.
            if (typeof(CDtCopyDialog).Equals(ProgressDialog.GetType()))
            {
                ((CDtCopyDialog)ProgressDialog).CancelButton.IsEnabled = false;
            }
            else if (typeof(CDtMoveDialog).Equals(ProgressDialog.GetType()))
            {
                ((CDtMoveDialog)ProgressDialog).CancelButton.IsEnabled = false;
            }
            else if (typeof(CDtUpdateDialog).Equals(ProgressDialog.GetType()))
            {
                ((CDtUpdateDialog)ProgressDialog).CancelButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// プログレスダイアログ表示
        /// </summary>
        protected void ShowProgressDialog()
        {
            //上記で生成したプログレスデータをオーナーを指定しないで表示する。
            m_progressDialog.ShowDialog();

            // オーナーウィンドウ情報をプログレスダイアログに切り替える
            OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(m_progressDialog);
        }

        /// <summary>
        /// アップロード
        /// </summary>
        /// <param name="i_uploadProperties">アップロードプロパティ</param>
        /// <returns>アップロードに成功したかどうか</returns>
        protected virtual bool Upload(IList<CDtItemProperty> i_uploadProperties)
        {
            // Stays false unless one of the upload paths below sets it.
            bool result = false;
            // With no checkout folder for the source path, the method returns false before
            // touching m_resultData, which then still holds its earlier value.
            if (!CDtAutoCheckInUtility.IsExistCheckoutFolder(SourceFileAddress))
            {
                return result;
            }

            // Built from the path first, so that if the cabinet lookup below throws
            // CDtItemNotFoundException, this path-based item is what the later upload uses.
            CDtFileItem destFileItem = CDtCommonDataUtility.CreateFileItem(SourceFileAddress);
            try
            {
                //パスに存在するファイルからItem情報を作成する
                destFileItem = Cabinet.GetItem(null, null, destFileItem) as CDtFileItem;

                // Tries autocheckin
                m_resultData = CDtAutoCheckInDMS.PreUploadFromCheckoutFolder(OwnerWindowInfo, LogicViewModel, Cabinet, destFileItem);
                // Only Cancel or Failure from the auto check-in stop here. Any other result still
                // continues to the regular upload below.
                if (DtResultType.Cancel.Equals(m_resultData.Result) || DtResultType.Failure.Equals(m_resultData.Result))
                {
                    return result;
                }
            }
            catch (CDtItemNotFoundException exception)
            {
                // Falls through to the normal upload.
                CDtDefines.Logger.LogErrorException(exception);
            }

            //ファイルに対応したDtFileItemBindオブジェクトを取得する
            DtFileItemBind fileItemBind = CDtAutoCheckInUtility.FindFileItemBind(this.SourceFileAddress);
            //以下の場合、正常終了フラグと処理に成功したアイテムを個数を保持
            m_resultData = new CDtResultData(DtResultType.Failure);
            // The two branches report success differently. The library path relies on the
            // importer's return value. The other path always sets Success and returns true only
            // when a check-in follows.
            if (Cabinet.IsThereforeLibrary)
            {
                // Library上に存在している場合
                CDtCategoryImporter categoryImporter = CDtCabinetCommandUtility.CreateCategoryImporter(Cabinet as CDtCategory, LogicViewModel.Agent.OwnerWindow.Dispatcher, OwnerWindowInfo);

                // A non-null return from the importer counts as success. Null is recorded as
                // Cancel, and the method returns false.
                if (null != categoryImporter.Upload(DtCategoryImporterMode.Upload, fileItemBind.Path, destFileItem, i_uploadProperties, true, null))
                {
                    m_resultData.Result = DtResultType.Success;
                    result = true;
                }
                else
                {
                    m_resultData.Result = DtResultType.Cancel;
                }
            }
            else
            {
                // Library上に存在してない場合
                Cabinet.Upload(fileItemBind.Path, destFileItem, true, false, i_uploadProperties, true, (CDtLogicViewModel)null, false, null); ;
                // Success is set right after the cabinet upload, before any check-in. Without
                // check-in management the method returns false while m_resultData still says
                // Success.
                m_resultData.Result = DtResultType.Success;

                // チェックイン管理を行うか否か
                if (Cabinet.CheckinManagement)
                {

                    // チェックイン処理
                    DoCheckIn(destFileItem, this.SourceFileAddress, Cabinet, m_resultData, false);
                    // Set to true whatever DoCheckIn returned. A Break or Skip from the check-in
                    // shows up only in m_resultData, which was passed in as the io_resultData
                    // argument.
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// 指定ファイルを任意のバージョンでチェックイン
        /// </summary>
        /// <param name="i_destItem">チェックイン対象ファイルアイテム</param>
        /// <param name="i_copyItemDataFilePath">コピー対象ファイルアイテム</param> 
        /// <param name="i_cabinet">編集を行なうキャビネット</param>
        /// <param name="io_resultData">結果ハンドル</param>
        /// <param name="i_isShowDialog">ダイアログ表示判定</param>
        protected DtResultLoopType DoCheckIn(CDtItem i_destItem, string i_copyItemDataFilePath, CDtCabinet i_cabinet, CDtResultData io_resultData, bool i_isShowDialog)
        {
            // パラメータの検証
            if (io_resultData == null)
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");//内部エラー
            // A null cabinet ends the loop with Break but leaves io_resultData unchanged, so the
            // caller keeps whatever result it already held.
            if (i_cabinet == null)
            {
                // This return happens before the try block, so the finally block below, which
                // reads i_cabinet, never sees a null cabinet.
                CDtDefines.Logger.LogError("i_cabinet is null");
                return DtResultLoopType.Break;
            }
            else if (i_isShowDialog && i_cabinet.RequireCheckout)
            {
                //チェックイン確認メッセージ
                DtResultLoopType resultloopType = this.confirmFileCheckIn(i_destItem);
                // Proceed goes on to the check-in. Skip, the answer No, skips this file
                // without touching io_resultData. Only Break is recorded as CANCEL.
                if (DtResultLoopType.Proceed != resultloopType)
                {
                    //チェックイン確認メッセージもしくはコメント登録ダイアログの「はい」以外のボタンが押された時のみ
                    if (DtResultLoopType.Break == resultloopType)
                    {
                        //キャンセルされた場合
                        io_resultData.Result = DtResultType.Cancel;
                    }
                    return resultloopType;
                }
            }

            //１ファイルをチェックインする
            try
            {

                // チェックイン
                i_cabinet.CheckIn(i_destItem, DtVersionType.MAJOR_UP, m_checkInComment);

                // 処理成功した場合はループ正常終了(0)
                return DtResultLoopType.Proceed;
            }
            catch (CDtDMSPropertyException exception)
            {
                // プロパティ例外が発生した場合
                CDtDefines.Logger.LogErrorException(exception);

                // プロパティ例外が一度も発生していない場合
                if (false == IsDisplayedPropertyException)
                {
                    //　ダイアログ表示済みとする
                    IsDisplayedPropertyException = true;

                    // エラーメッセージを表示
                    PropertyExceptionWarningDelegate method = CDtMessageDataCommon.PropertyExceptionWarning;
                    // The warning is shown once per worker, because the flag is set before it is
                    // shown. Later property errors are only logged. Both paths return
                    // Skip, so the caller moves on to the next file.
                    LogicViewModel.Agent.Invoke(method, new object[] { exception._ReturnCode, OwnerWindow, exception });
                }
                //スキップ
                return DtResultLoopType.Skip;
            }
            catch (CDtAccessDeniedException exception)
            {
                // Access denial stops the loop with Failure. The message names the file by the
                // last segment of i_copyItemDataFilePath; for example, "C:\out\a.pdf" yields
                // "a.pdf".
                CDtDefines.Logger.LogErrorException(exception);

                // Createモードで失敗
                io_resultData.Result = DtResultType.Failure;
                // ErrorType is set here but not in the argument-exception branch below, which sets
                // only Result and the message.
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0018",
                            System.IO.Path.GetFileName(i_copyItemDataFilePath),
                            CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode)
                            );

                // Break tells the caller to stop processing further files. The property-exception
                // branch returns Skip, which moves on to the next file instead.
                return DtResultLoopType.Break;
            }
            catch (CDtDMSArgumentException exception)
            {
                // Argument errors during check-in are reported with message MG_FLV_0042 and end
                // the loop, like access denial.
                CDtDefines.Logger.LogErrorException(exception);
                //ファイルの拡張プロパティの追加に失敗した場合に返却されるエラー詳細を表示
                io_resultData.Result = DtResultType.Failure;
                // The error code comes from the exception's own return code, not from a fixed
                // number.
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception, "MG_FLV_0042", CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));

                // Only CDtDMSPropertyException, CDtAccessDeniedException and
                // CDtDMSArgumentException are handled here. Any other exception from CheckIn
                // leaves the method after the finally block has run.
                return DtResultLoopType.Break;
            }
            finally
            {
                //iniファイルを再読込
                CDtUserSettings.LoadSystemSettingSettingFile();

                // The finally block runs for every outcome of the try, but not for the early
                // returns before it. The comment survives to the next file only if AllApply was
                // chosen or the cabinet can show the comment dialog. In that case the next dialog
                // may overwrite it.
                if (false == m_fileCommentAllFlag && false == i_cabinet.CanShowCheckinCommentDialog)
                {
                    //チェックイン時に登録したファイルコメントの空文字処理
                    m_checkInComment = string.Empty;
                }
            }

        }

        /// <summary>
        /// チェックイン確認を行う
        /// </summary>
        /// <param name="i_fileItem">ファイルアイテム情報</param>
        /// <returns>正常終了フラグ</returns>
        private DtResultLoopType confirmFileCheckIn(CDtItem i_fileItem)
        {
            // The return value drives DoCheckIn. Proceed continues to the check-in, Skip drops
            // only this file, and Break ends the run.
            try
            {
                //ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("confirmFileCheckIn"));

                // After AllYes has been chosen once, the whole confirmation block is bypassed for
                // later files.
                if (false == m_checkInDialogAllYesFlag)
                {
                    // Settings are reloaded before each read, so IsCheckInDialog reflects the
                    // settings file at the moment each file is confirmed.
                    CDtUserSettings.LoadSystemSettingSettingFile();

                    //チェックイン確認メッセージ表示確認用
                    if (CDtUserSettings.SystemSettingXmlDocument.IsCheckInDialog.Equals(false))
                    {
                        // チェックイン確認ダイアログ画面
                        CheckInConfirmDialogDelegate checkInConfirmDelegate = new CheckInConfirmDialogDelegate(CDtCabinetCommandUtility.CheckInConfirmDialog);
                        // The confirmation is shown only when IsCheckInDialog is false. The dialog
                        // runs through LogicViewModel.Agent, and its answer comes back as an
                        // object that is compared against the dialog result values.
                        object result = LogicViewModel.Agent.Invoke(checkInConfirmDelegate, new object[] { i_fileItem, false, OwnerWindow, false });
                        // Yes and AllYes both proceed. AllYes also sets the flag, so for three
                        // files, choosing AllYes on the first skips confirmation for the second
                        // and third.
                        if (DtBrowserDialogResult.Yes.Equals(result) || DtBrowserDialogResult.AllYes.Equals(result))
                        {
                            //「はい」「常に「はい」する」が押された時のみ
                            if (DtBrowserDialogResult.AllYes.Equals(result))
                            {
                                //「常に「はい」する」
                                m_checkInDialogAllYesFlag = true;
                            }
                        }
                        else
                        {
                            // No skips just this file. Any other answer, including closing the
                            // dialog, ends the loop with Break.
                            if (DtBrowserDialogResult.No.Equals(result))
                            {
                                // No becomes Skip. DoCheckIn then returns without changing
                                // io_resultData.
                                return DtResultLoopType.Skip;
                            }

                            // Reached for any answer other than Yes, AllYes or No. DoCheckIn
                            // records it as Cancel.
                            return DtResultLoopType.Break;
                        }
                    }
                }

                //iniファイルを再読込
                CDtUserSettings.LoadSystemSettingSettingFile();
                // The comment dialog checks the worker's Cabinet property, not the cabinet
                // DoCheckIn received. It is skipped once AllApply has been chosen.
                if (Cabinet.CanShowCheckinCommentDialog && false == m_fileCommentAllFlag)
                {
                    //ファイル名ボックスの表示/非表示を制御する
                    bool fileNameVisbility = CDtLogicViewModelUtility.IsVisbleFileName(Cabinet);

                    // The dialog receives the file item, the owner, the cabinet's
                    // comment-management setting, whether to show the file name box, and the
                    // cabinet's restriction data.
                    Delegate method = new CheckInDialogDelegate(CDtCabinetCommandUtility.CheckInDialog);
                    // The returned list holds the dialog result at index 0 and the entered comment
                    // at index 1.
                    List<object> result = LogicViewModel.Agent.Invoke(method, new object[] { i_fileItem, false, OwnerWindow, Cabinet.CheckinCommentManagement, fileNameVisbility, Cabinet.RestrictData }) as List<object>;

                    // キャンセルの場合、return
                    if (DtBrowserDialogResult.Cancel.Equals(result[0]))
                    {
                        // Cancelling the comment dialog ends the run. DoCheckIn sets the result to
                        // Cancel.
                        return DtResultLoopType.Break;
                    }
                    else if (DtBrowserDialogResult.AllApply.Equals(result[0]))
                    {
                        // AllApply stores the comment and sets the flag, so later files skip the
                        // dialog and reuse this comment. DoCheckIn's finally keeps it from being
                        // cleared.
                        m_fileCommentAllFlag = true;
                        m_checkInComment = result[1] as string;
                    }
                    else if (DtBrowserDialogResult.OK.Equals(result[0]))
                    {
                        // OK stores the comment for this file only. Any result other than Cancel,
                        // AllApply or OK leaves the previous comment in place and still proceeds.
                        m_checkInComment = result[1] as string;
                    }
                }
                //処理成功時
                return DtResultLoopType.Proceed;
            }
            finally
            {
                //ログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("confirmFileCheckIn"));
            }
        }

        /// <summary>
        /// チェックアウトフォルダからLibrary上に存在するアイテムを削除する。
        /// </summary>
        /// <param name="i_targetItemInfo">キャビネット上のアイテム</param>
        /// <returns>結果</returns>
        protected static CDtResultData DeleteCheckoutFolderItem(IDtViewItemInfo i_targetItemInfo)
        {
            // Starts as Failure, so a null item or an IOException both return Failure.
            CDtResultData resultData = new CDtResultData(DtResultType.Failure);
            //アイテムがNULLであるかどうかをチェックする
            if (null == i_targetItemInfo)
            {
                return resultData;
            }

            // Removes the file-item binding for the item's address under the CheckIn process type,
            // and returns the helper's own result.
            try
            {
                // Remove the checkout file item bind
                resultData = CDtAutoCheckInUtility.RemoveFileItemBind(i_targetItemInfo.Address, null, DtProcessType.CheckIn);
            }
            catch (System.IO.IOException exception)
            {
                // The IOException is logged, and the initial Failure result is returned.
                CDtDefines.Logger.LogErrorException(exception);
            }
            return resultData;
        }

        /// <summary>
        /// モデルを開放して、プログレスダイアログを更新する
        /// </summary>
        protected void ReleaseDocumentModel()
        {
            // Nothing happens when no delegate is registered or when it has already run.
            if (null != m_releaseDelegate)
            {
                // The delegate runs on the calling thread. Only the dialog and owner changes below
                // are marshalled to the dialog's dispatcher.
                m_releaseDelegate();

                // Cleared right after the call, so a second ReleaseDocumentModel call neither
                // releases again nor repeats the dialog switch.
                m_releaseDelegate = null;
                // Dispatcher.Invoke is synchronous. When this returns, the dialog is hidden and
                // OwnerWindowInfo points to the application window, so later result dialogs are
                // owned by that window.
                m_progressDialog.Dispatcher.Invoke(new System.Action(() =>
                {
                    //モデルを開放したので、プログレスダイアログを非表示にして、
                    //オーナーウィンドウ情報にマルチモーダルウィンドウとアプリケーションウィンドウが入り混じらないように
                    //プログレスダイアログのオーナーのウィンドウ情報を作成する。
                    m_progressDialog.Hide();

                    //ブラウザ処理の処理結果ダイアログのオーナーはアプリケーションウィンドウになる。
                    m_ownerWindow = LogicViewModel.Agent.OwnerWindow;

                    //ウィンドウ情報を作成する。
                    OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(m_ownerWindow);
                }));
            }
        }

        /// <summary>
        /// Wait
        /// 処理の完了を待つ。
        /// </summary>
        protected void Wait()
        {
            // There is no timeout. The loop spins, calling DoEvents each pass, until IsCompleted
            // is set to true.
            while (!m_isCompleted)
            {
                // Called on every pass, so a caller that waits on the UI thread keeps the UI
                // responsive while the flag is pending.
                CDtOutputBarCommon.DoEvents();
            }
        }

        /// <summary>
        /// 拡張プロパティ付与可能範囲情報の取得
        /// </summary>
        protected CDtResultData CheckCanUseExtensionFunction()
        {
            // Returned unchanged on success. Only a credential exception changes it to Failure.
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CheckCanUseExtensionFunction"));

                // Asks the source cabinet whether extension functions may be used against the
                // destination Cabinet, so both cabinets must be set first.
                CanUseExtensionFunction = m_sourceCabinet.CanUseExtensionFunction(Cabinet);
            }
            catch (CDtCredentialException exception)
            {
                // A credential failure is reported as message MG_FLV_0258 with the exception's
                // code. Other exceptions pass through after the end is logged.
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0258",
                                                          CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode)
                                                          );
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CheckCanUseExtensionFunction"));
            }
            return resultData;
        }

        /// <summary>
        /// ファイル拡張プロパティコピー有効判定
        /// </summary>
        /// <returns>判定結果</returns>
        private bool canCopyExtensionProperties()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("canCopyExtensionProperties"));

                // An editable source cabinet is compared directly. Otherwise the converted-library
                // variant is used. Both variants receive the same two collections and the
                // copy-type setting.
                if (m_sourceCabinet.CanEditProperty)
                {
                    // コピー元キャビネット/コピー/移動先キャビネットのファイル拡張プロパティを比較
                    IsSameFileExtensionProperties = CDtCopyMoveCheckCommon.CheckSameExtensionProperties(DtPropertyOwner.FILE, m_sourceCabinet.ExtensionProperties, Cabinet.ExtensionProperties, m_copyTargetFileExtensionProperties, m_nonCopyTargetDestCabinetFileExtensionProperties, CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType);
                }
                else
                {
                    // 変換Libraryでキャビネット設定画面より変換Libraryの拡張プロパティを含んだファイル拡張プロパティを取得
                    IsSameFileExtensionProperties = CDtCopyMoveCheckCommon.CheckConvertLibSameExtensionProperties(DtPropertyOwner.FILE, m_sourceCabinet.ExtensionProperties, Cabinet.ExtensionProperties, m_copyTargetFileExtensionProperties, m_nonCopyTargetDestCabinetFileExtensionProperties, CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType);
                }
                // The result is stored in IsSameFileExtensionProperties and also returned, so
                // callers can read it later without repeating the comparison.
                return IsSameFileExtensionProperties;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("canCopyExtensionProperties"));
            }
        }

        /// <summary>
        /// コピー/移動/削除前ファイル拡張プロパティ関連チェック
        /// </summary>
        /// <returns>判定結果</returns>
        protected CDtResultData PrepareCopyExtensionProperties()
        {
            // Returned as created when no prompt is needed or when the user answers Yes. Only a
            // refusal changes it to Cancel.
            CDtResultData resultData = new CDtResultData();

            // This first prompt appears only when the properties differ, the copy-type setting is
            // off, and the prompt is not suppressed. The comparison is the first operand, so it
            // always runs and fills both collections.
            if (!this.canCopyExtensionProperties() && !CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType && !CDtUserSettings.SystemSettingXmlDocument.IsPropertyClearMessage)
            {
                // コピーモードで以下の場合
                // コピー元・コピー先キャビネットのファイル拡張プロパティが異なる

                // メッセージ表示(チェックボックスあり)
                CDtMessageData messageData;
                // A source cabinet that does not allow move-delete gets MG_FLV_0295 instead of
                // MG_FLV_0122.
                if (m_sourceCabinet != null && m_sourceCabinet.CanMoveDelete == false)
                {
                    // 削除時はメッセージを変更
                    messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0295");
                }
                else
                {
                    messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0122");
                }

                // メッセージ
                ShowMessageBoxDelegate messageBoxMethod = CDtBrowserMessageBoxHelper.ShowMessageBox;
                // The progress dialog owns the message box, and the box runs through
                // LogicViewModel.Agent.
                CDtMessageBoxResultData showMessageResult = (CDtMessageBoxResultData)LogicViewModel.Agent.Invoke(messageBoxMethod, new object[] { ProgressDialog, messageData });
                // メッセージボックス結果
                DtBrowserDialogResult result = DtBrowserDialogResult.None;
                // Only Yes continues. Ticking the checkbox saves IsPropertyClearMessage as true,
                // which suppresses this prompt on later calls.
                if (showMessageResult.MessageResult.Equals(DtMessageResult.Yes))
                {
                    // はい
                    result = DtBrowserDialogResult.Yes;
                    if (showMessageResult.CheckBoxResult == true)
                    {
                        // 「このメッセージを表示しない」がチェックされた場合、設定を保存する
                        CDtUserSettings.SystemSettingXmlDocument.IsPropertyClearMessage = true;

                        // If saving fails, the setting stays true in memory, so it still applies
                        // for the rest of the session.
                        try
                        {
                            CDtUserSettings.SaveSystemSettingSettingFile();
                        }
                        catch (CDtBrowserXmlSaveException)
                        {
                            // ファイルの保存処理中に例外が発生しても処理は続行する。
                        }
                    }
                }
                else if (showMessageResult.MessageResult.Equals(DtMessageResult.Cancel))
                {
                    // いいえ
                    result = DtBrowserDialogResult.No;
                }

                // Cancel maps to No, and any other answer stays None. Both lead to a Cancel
                // result.
                if (!DtBrowserDialogResult.Yes.Equals(result))
                {
                    // メッセージでいいえが押下された場合、処理を中断
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }
            }

            // This second stage needs the copy-type setting on, while the first stage needs it
            // off, so a single call shows at most one of the two prompts.
            if (CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType && !CDtUserSettings.SystemSettingXmlDocument.IsPropertyClearMessage)
            {
                // 拡張プロパティをコピー
                // ベースの拡張プロパティを変更用で上書きした場合に設定属性が失われる可能性のある拡張プロパティを取得
                IList<CDtItemProperty> clearExtensionProperties = CDtCopyMoveCommon.GetValueLossExtensionProperties(m_copyTargetFileExtensionProperties, null, m_sourceCabinet.RestrictData, Cabinet.RestrictData);

                // With no affected properties, no prompt appears and the default result is
                // returned.
                if (clearExtensionProperties != null && clearExtensionProperties.Count > 0)
                {
                    // Builds the display list by wrapping each name in brackets. For example, the
                    // properties "Owner" and "Due" become "[Owner][Due]".
                    StringBuilder propertiesName = new StringBuilder();
                    foreach (CDtItemProperty clearExtensionProperty in clearExtensionProperties)
                    {
                        propertiesName.Append("[");
                        propertiesName.Append(clearExtensionProperty.DisplayName);
                        propertiesName.Append("]");
                    }

                    CDtMessageData messageData;
                    // The same move-delete test as the first stage selects MG_FLV_0296 or
                    // MG_FLV_0191. Both carry the bracketed names.
                    if (m_sourceCabinet != null && m_sourceCabinet.CanMoveDelete == false)
                    {
                        // 削除時はメッセージを変更
                        messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0296", propertiesName.ToString());
                    }
                    else
                    {
                        messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0191", propertiesName.ToString());
                    }

                    // メッセージ
                    ShowMessageBoxDelegate method = CDtBrowserMessageBoxHelper.ShowMessageBox;
                    // Shown with the progress dialog as owner, like the first prompt.
                    CDtMessageBoxResultData showMessageResult = (CDtMessageBoxResultData)LogicViewModel.Agent.Invoke(method, new object[] { ProgressDialog, messageData });

                    DtBrowserDialogResult result = DtBrowserDialogResult.None;
                    // The same rules as the first prompt: Yes continues, and a ticked checkbox
                    // persists the suppression setting.
                    if (showMessageResult.MessageResult.Equals(DtMessageResult.Yes))
                    {
                        // はい
                        result = DtBrowserDialogResult.Yes;
                        if (showMessageResult.CheckBoxResult == true)
                        {
                            // 「このメッセージを表示しない」がチェックされた場合、設定を保存する
                            CDtUserSettings.SystemSettingXmlDocument.IsPropertyClearMessage = true;

                            // A save error is ignored here too, so the operation continues.
                            try
                            {
                                CDtUserSettings.SaveSystemSettingSettingFile();
                            }
                            catch (CDtBrowserXmlSaveException)
                            {
                                // ファイルの保存処理中に例外が発生しても処理は続行する。
                            }
                        }
                    }
                    else if (showMessageResult.MessageResult.Equals(DtMessageResult.Cancel))
                    {
                        // いいえ
                        result = DtBrowserDialogResult.No;
                    }

                    // Any answer other than Yes stops the operation with Cancel.
                    if (!DtBrowserDialogResult.Yes.Equals(result))
                    {
                        // メッセージでいいえが押下された場合、処理を中断
                        resultData.Result = DtResultType.Cancel;
                        return resultData;
                    }
                }
            }

            // Reached when no prompt was needed or every prompt was answered Yes.
            return resultData;
        }

        /// <summary>
        /// コピー対象ファイルの削除可否判定
        /// </summary>
        /// <returns>判定結果</returns>
        protected CDtResultData CanRemove()
        {
            // Left as created for copies and for moves that pass the check.
            CDtResultData retValue = new CDtResultData();

            try
            {
                // All checks below apply only when ActionType is Move.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CanRemove"));
                //ファイルを移動の場合
                if (DtActionType.Move.Equals(ActionType))
                {
                    // A null item skips the permission check and leaves the result unchanged.
                    CDtFileItem fileItem = CDtCommonDataUtility.CreateFileItem(SourceFileAddress);
                    //ファイルの移動可否を判定する
                    if (null != fileItem && false == m_sourceCabinet.CanRemove(fileItem, true, true))
                    {
                        // The source cabinet refused removal, so the move is reported as failed
                        // with error code "171".
                        retValue.Result = DtResultType.Failure;
                        retValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                            null, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("171"));
                    }
                }
            }
            catch (System.IO.IOException exception)
            {
                // An IOException while checking is reported with MG_FLV_0045 and code "181".
                CDtDefines.Logger.LogErrorException(exception);
                retValue.Result = DtResultType.Failure;
                retValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("181"));
            }
            catch (CDtAccessDeniedException exception)
            {
                // Access denial reuses MG_FLV_0010, but with the exception's own return code.
                CDtDefines.Logger.LogErrorException(exception);
                retValue.Result = DtResultType.Failure;
                retValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtPathTooLongException exception)
            {
                // Only this branch and the path-length case set ErrorType to Error. The other
                // failure branches here set just Result and the message.
                CDtDefines.Logger.LogErrorException(exception);
                retValue.Result = DtResultType.Failure;
                retValue.ErrorType = DtResultErrorType.Error;
                retValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception, "MG_FLV_0155", CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtNotVisibleItemFoundException exception)
            {
                // An item that cannot be seen is not always a failure. If the source cabinet
                // allows direct file reference, the user is asked whether to continue.
                CDtDefines.Logger.LogErrorException(exception);
                // When direct reference is allowed, the user's answer decides the result. Yes
                // gives Success, and any other answer gives Cancel.
                if (m_sourceCabinet.FileDirectReference)
                {
                    // ダイレクト参照が許可されている場合は続行を確認する
                    String messageId = "MG_FLV_0255";
                    CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        exception, messageId, CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));

                    ShowMessageBoxDelegate method = CDtBrowserMessageBoxHelper.ShowMessageBox;
                    CDtMessageBoxResultData showMessageResult = (CDtMessageBoxResultData)LogicViewModel.Agent.Invoke(method, new object[] { ProgressDialog, messageData });

                    // Only an explicit Yes lets the move continue.
                    if (showMessageResult.MessageResult.Equals(DtMessageResult.Yes))
                    {
                        retValue.Result = DtResultType.Success;
                    }
                    else
                    {
                        retValue.Result = DtResultType.Cancel;
                    }
                }
                else
                {
                    // Without direct reference, the hidden item makes the move fail with
                    // MG_FLV_0019.
                    String messageId = "MG_FLV_0019";
                    retValue.Result = DtResultType.Failure;
                    retValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, messageId,
                        CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                }
            }
            finally
            {
                // Exceptions not caught above leave the method after this end-of-function log.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CanRemove"));
            }
            return retValue;
        }

        /// <summary>
        /// 移動先の種別と移動元キャビネットに登録されたHostIDが未登録であるかチェックする
        /// </summary>
        /// <returns>結果</returns>
        protected CDtResultData CanOuterMove()
        {
            // Returned as created when the action is not a move, when the source path is empty, or
            // when every check passes.
            CDtResultData resultData = new CDtResultData();
            // Declared outside the try so the duplicate handler can name the file. It is still
            // empty if the failure happens before the destination name is read.
            string itemFileName = string.Empty;
            try
            {
                //ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CanOuterMove"));
                // Starts as true, so the failure below can only come from the move-permission
                // check.
                bool copyable = true;

                // Requires a Move action and a non-empty source path. Otherwise no checks run.
                if (DtActionType.Move.Equals(ActionType) && !string.IsNullOrEmpty(SourceFileAddress))
                {
                    // Builds the source-side item that is handed to the permission check.
                    CDtFileItem moveItem = CDtCommonDataUtility.CreateFileItem(SourceFileAddress);

                    // 新規書類の移動先ファイル名が取得できるかチェック
                    CDtFileItem destFileItem = GetDestItem() as CDtFileItem;
                    // Captures the destination file name before validation, so errors raised later
                    // can mention it.
                    itemFileName = System.IO.Path.GetFileName(destFileItem.Location);

                    // ファイル名長チェック・禁止文字列の確認
                    CDtRestrictDataHelper.FolderFileNameCheck(Cabinet.RestrictData, destFileItem);

                    // Host IDs are read from both cabinets and passed, together with each side's
                    // protocol handler, to the permission check.
                    string moveSourceHostID = CDtCabinetCommandUtility.GetHostID(m_sourceCabinet);
                    string moveTargetHostID = CDtCabinetCommandUtility.GetHostID(Cabinet);

                    // ファイルを移動する権限を持っているか確認する
                    copyable = CDtLibraryCommon.CanOuterMove(m_sourceCabinet.ProtocolHandler, moveItem, moveSourceHostID, Cabinet.ProtocolHandler, destFileItem, moveTargetHostID);
                }

                // A refused move becomes MG_FLV_0150 with error code "131".
                if (!copyable)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0150", CDtBrowserErrorCodeManager.Instance.GetProperty("131"));
                }
            }
            catch (CDtItemMaxCountOverException exception)
            {
                // Each handler below logs the exception and converts it into a Failure result with
                // its own message, so this method reports errors instead of throwing them.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0223",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtUnauthorizedAccessException exception)
            {
                // The message ID depends on the destination Cabinet, as chosen by the helper.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;

                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception,
                    CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(Cabinet),
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtDuplicatedException exception)
            {
                // The duplicate message includes the destination file name captured earlier.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0051",
                                                                            itemFileName,
                                                                            CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtItemNotFoundException exception)
            {
                // Whether the item is missing on the source or the destination side, the message
                // ID is chosen from the destination Cabinet.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception,
                    CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(Cabinet),
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtDirectoryTooDeepException exception)
            {
                // This branch leaves ErrorType unset and includes the exception's maximum depth in
                // the message.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception, "MG_FLV_0221", exception.MaxDepth, CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CDtInvalidItemNameException exception)
            {
                // Uses the message data that the exception already carries instead of building a
                // new one.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = exception.DisplayMessageData;
            }
            catch (CDtAddressMaxLengthOverException exception)
            {
                // The length-limit errors use a hexadecimal error code rather than a return code.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0046",
                    exception.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exception.HexadecimalErrorCode));
            }
            catch (CDtTextMaxLengthOverException exception)
            {
                // The message receives both the folder-name and the file-name limits.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0049",
                    exception.FolderNameMaxLength, exception.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exception.HexadecimalErrorCode));
            }
            catch (CDtDBLockedException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0185",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            catch (CIwException exception)//産品側が返してくる例外
            {
                // CIwException comes last because catch clauses are tried in order, so the more
                // specific handlers above take precedence. Errors from the underlying product not
                // matched earlier end here with MG_FLV_0019.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            finally
            {
                // Exceptions outside the caught types pass through after this log.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CanOuterMove"));
            }

            return resultData;
        }

        /// <summary>
        /// 移動先のアイテム情報を取得する。
        /// </summary>
        /// <returns>アイテム情報</returns>
        protected virtual CDtItem GetDestItem()
        {
            return null;
        }

        /// <summary>
        /// 指定したアイテムを削除する
        /// </summary>
        /// <param name="i_deleteItem">削除対象設定データ</param>
        /// <param name="i_isLockCheck">ロック解除確認画面の表示判定</param>
        /// <returns>結果</returns>
        protected CDtResultData DeleteItem(CDtItem i_deleteItem, bool i_isLockCheck)
        {
            // Returned unchanged when SourceCabinet is null, so nothing is deleted and the caller
            // gets the default result.
            CDtResultData resultData = new CDtResultData();
            //SourceCabinetの参照が取得できるかどうか
            if (null != SourceCabinet)
            {
                // If the removal check throws CDtCabinetBusinessWorkerException, the method
                // returns resultData as the check left it and does not attempt the delete.
                try
                {
                    // 対象が削除可能か
                    CDtCabinetCheckCommon.CanRemoveItem(SourceCabinet, i_deleteItem, resultData);
                }
                catch (CDtCabinetBusinessWorkerException)
                {
                    // Only that worker exception is caught around the check. Any other exception
                    // from it leaves the method.
                    return resultData;
                }

                // Deletes without the recycle bin. i_isLockCheck is passed through to control the
                // unlock prompt, and the default CancellationToken can never be cancelled.
                try
                {
                    // アイテムを削除する
                    SourceCabinet.Delete(i_deleteItem, true, DtRecycleBinOperation.None, null, i_isLockCheck, null, default(System.Threading.CancellationToken));
                }
                catch (CDtDMSNotFoundException exception)
                {
                    // Each handler below logs the exception and maps it to Failure with a specific
                    // message. Only some of them set ErrorType to Error.
                    CDtDefines.Logger.LogErrorException(exception);
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0040",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                }
                catch (CDtItemNotFoundException exception)
                {
                    // The message ID depends on SourceCabinet, because the delete ran against that
                    // cabinet.
                    CDtDefines.Logger.LogErrorException(exception);
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception,
                        CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(SourceCabinet),
                        CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                }
                catch (CDtItemMaxCountOverException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0222",
                                                                                 CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                }
                catch (CDtUnauthorizedAccessException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0133", CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                }
                catch (CDtRemoveUnauthorizedException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0010",
                                                                                 CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                }
                catch (CDtItemLockedException exception)
                {
                    // Locked items use a cabinet-dependent message ID, and the result is marked as
                    // an error.
                    CDtDefines.Logger.LogErrorException(exception);
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception,
                                                                                 CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(SourceCabinet),
                                                                                 CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                }
                catch (CDtAccessDeniedException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);//エラー例外をキャッチ
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        exception, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                }
                catch (CDtOperationDeniedException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0254", CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                }
                catch (CDtResourceThresholdException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorType = DtResultErrorType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0230", CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                }
                catch (CDtDiskFullException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0166",
                                                                                 CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                }
                catch (CDtOperationTimeoutException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_THR_0006", CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                }
                catch (CDtDMSException exception)
                {
                    // CDtDMSException follows the specific handlers, so it receives only the DMS
                    // errors none of them matched.
                    CDtDefines.Logger.LogErrorException(exception);
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0132",
                                                                                 CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
                }
                catch (UnauthorizedAccessException exception)
                {
                    // The framework's UnauthorizedAccessException carries no return code, so the
                    // fixed code "191" is used.
                    CDtDefines.Logger.LogErrorException(exception);
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, "MG_FLV_0010",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("191"));
                }
            }
            // On success this is the result as the removal check left it.
            return resultData;
        }

        /// <summary>
        /// RootItemInfo情報取得
        /// </summary>
        /// <param name="i_address">address</param>
        /// <returns>RootItemInfo</returns>
        protected IDtRootItemInfo GetRootItemInfo(string i_address)
        {
            // A found root item is returned. When none is found, the method throws instead of
            // returning null.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetRootItemInfo"));

                IDtRootItemInfo rootItemInfo = null;

                // addressから取得
                if (!string.IsNullOrEmpty(i_address))
                {
                    // Resolves the root tree node for the address through the agent's address
                    // helper. A null or empty address skips the lookup.
                    CDtTreeItemViewModel rootTreeItemViewModel = LogicViewModel.Agent.AddressHelper.GetRootNodeFromAddress(i_address);
                    if (rootTreeItemViewModel != null)
                    {
                        // The root node's view item counts as a result only if it implements
                        // IDtRootItemInfo. Otherwise rootItemInfo stays null.
                        rootItemInfo = rootTreeItemViewModel.RootNode.ViewItem as IDtRootItemInfo;
                    }
                }

                // 取得できたかチェック
                if (rootItemInfo == null)
                {
                    // Thrown for an empty address, an unknown address, or a root that is not an
                    // IDtRootItemInfo. The error number comes from code "111" with argument 2.
                    throw new CDtViewItemNotFoundException("アイテムが存在しません。",
                                            CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                                            CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("111", 2));
                }

                return rootItemInfo;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetRootItemInfo"));
            }

        }
    }
}
