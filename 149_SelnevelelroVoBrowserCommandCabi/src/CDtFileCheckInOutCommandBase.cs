/*
 * Runs a background command that checks a cabinet file in or out, cancels a check-out, or uploads
 * it, then applies the outcome to the browser views. A subclass sets WorkerProcessType and
 * overrides the virtual steps. executeMain first resolves Cabinet and RootNode through
 * GetRootNode. It then runs ExecuteUpload for uploads, or ExecuteCheckoutFolder followed by
 * ExecuteCheckInOut only when the folder step succeeds, and turns exceptions into a CDtResultData.
 * That path runs either on the worker through DoFileCheckInOutWorkEventHandler or on the caller's
 * thread through RunWorkerSync. CompletedEventHandler then updates items, folders and properties
 * and signals m_resetEvent, which Wait polls and Dispose closes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Input;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// ファイルのチェックアウト/チェックインの基底クラスです。
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class CDtFileCheckInOutCommandBase : CDtCommandBase, IDtSynchronizableBusinessWorker, IDtSearchResultActionCommand, IDisposable
    {
        #region member variables

        /// <summary>
        /// View Item Information
        /// </summary>
        private IDtViewItemInfo m_viewItemInfo = null;

        /// <summary>
        /// 実行する処理の種類
        /// </summary>
        private DtWorkerProcessType m_workerProcessType =
            DtWorkerProcessType.FileCheckOut;

        /// <summary>
        /// 業務処理の結果
        /// </summary>
        private DtResultType m_result = DtResultType.None;

        /// <summary>
        /// プレビューキャンセルフラグ
        /// </summary>
        private bool m_isPreviewCancel = false;

        #endregion

        #region properties

        /// <summary>
        /// マウスのカーソルが作業中/中断不可の場合の状態を取得する。
        /// </summary>
        public override Cursor ExecutingMouseCursor
        {
            get { return Cursors.Wait; }
        }

        /// <summary>
        /// 業務処理の結果
        /// </summary>
        public DtResultType Result
        {
            // Only CompletedEventHandler writes m_result, so this stays None until the background
            // run has completed; RunWorkerSync never sets it.
            get { return m_result; }
        }

        /// <summary>
        /// パラメータ
        /// </summary>
        public object Parameter { get; set; }

        /// <summary>
        /// View Item Information
        /// </summary>
        protected IDtViewItemInfo ViewItemInfo
        {
            get { return m_viewItemInfo; }
            // CompletedEventHandler refreshes this object in place from ViewItemInfoList, and
            // executeMain and GetRootNode read its Address, Location and FileLeafName.
            set { m_viewItemInfo = value; }
        }

        /// <summary>
        /// ルートパスを読み取る機会が多いため
        /// </summary>
        private string m_readRootPathCheckOutFolderFile = string.Empty;

        /// <summary>
        /// ルートパスを読み取る機会が多いため
        /// </summary>
        protected string ReadRootPathCheckOutFolderFile
        {
            // GetRootNode reads this first as the root path. Its fallbacks to RootNode.Address or
            // Cabinet.CabinetID apply only when this value is null, not when it is empty.
            get { return m_readRootPathCheckOutFolderFile; }
            set { m_readRootPathCheckOutFolderFile = value; }
        }

        /// <summary>
        /// 実行する処理の種類
        /// </summary>
        protected DtWorkerProcessType WorkerProcessType
        {
            // Defaults to FileCheckOut. executeMain tests only for FileUpload, and every other
            // value takes the check-out-folder then check-in/out path. The value is also passed to
            // CDtMessageDataCommon.SetErrorMessage when building error text.
            get { return m_workerProcessType; }
            set { m_workerProcessType = value; }
        }

        /// <summary>
        /// プレビューキャンセルフラグ
        /// </summary>
        protected bool IsPreviewCancel
        {
            // When this is true, PreviewDownload (called from CompletedEventHandler) may push a
            // preview download command; when it is false, PreviewDownload returns at once.
            get { return m_isPreviewCancel; }
            set { m_isPreviewCancel = value; }
        }

        /// <summary>
        /// プレビュー中ウィンドウタイプ
        /// </summary>
        protected DtPreviewWindow PreviewWindowType { get; set; }

        /// <summary>
        /// CommandのUI実行時に渡すAgent。
        /// </summary>
        public CDtUIAgent ExecuteAgent { get; set; }

        #endregion

        #region member variables

        /// <summary>
        /// 業務処理完了イベント通知用オブジェクト
        /// </summary>
        private AutoResetEvent m_resetEvent = new AutoResetEvent(false);

        #endregion

        #region construct & destruct

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModelクラスのインスタンス。</param>
        /// <param name="i_commandParameter">CDtCommandParameterクラスのインスタンス。</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">CDtTreeItemViewModelクラスのインスタンス。</param>
        /// <param name="i_viewItemInfo">View Item Information</param>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "3")]
        protected CDtFileCheckInOutCommandBase(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem,
            IDtViewItemInfo i_viewItemInfo)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem)
        {
            // The finally block writes the end log even if resolving the agent throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));

                // Kept for the whole command: GetRootNode passes its Address to the cabinet and
                // root lookups, and CompletedEventHandler updates it from the refreshed list.
                m_viewItemInfo = i_viewItemInfo;
                PreviewWindowType = DtPreviewWindow.None;  // プレビュー機能を使用しない場合、PreviewWindowType.Noneを格納する。

                // Panelによって流れてくるAgentが違う。
                ExecuteAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(base.LogicViewModel, i_commandParameter);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 処理終了イベント待機メソッド
        /// </summary>
        public void Wait()
        {
            // Blocks until CompletedEventHandler sets the event, waking every 100 milliseconds to
            // pump pending UI events so work queued to the UI thread can still run meanwhile. The
            // event is auto-reset, so the first wait that sees the signal consumes it.
            while (!m_resetEvent.WaitOne(0x64))
            {
                CDtBrowserUtility.DoEvents();
            }
        }

        /// <summary>
        /// 同期的に共通処理を実行します。
        /// </summary>
        /// <param name="i_argument">処理パラメーター</param>
        /// <returns>Resultプロパティ、ErrorMessageDataプロパティ、DetailDataプロパティでなる共通処理タプルの配列で処理結果は要素0</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public virtual object RunWorkerSync(object i_argument)
        {
            // Runs the same main path on the calling thread. CompletedEventHandler is not
            // involved, so no view refresh, Result update or event signal happens here. The result
            // is returned as element 0 of an object array.
            CDtResultData result = executeMain();
            return new object[] { result };
        }

        #endregion

        #region IDisposable member

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); // 無くても良い
        }

        #endregion

        #region private method

        /// <summary>
        /// チェックアウトフォルダファイルを更新する。
        /// </summary>
        /// <returns>結果データ</returns>
        protected virtual CDtResultData ExecuteCheckoutFolder()
        {
            // Subclasses override this step. executeMain continues to ExecuteCheckInOut only if
            // the returned Result equals Success, so the base version's outcome depends on
            // CDtResultData's default Result.
            return new CDtResultData();
        }

        /// <summary>
        /// チェックイン/チェックアウトを行う。
        /// </summary>
        /// <returns>結果データ</returns>
        protected virtual CDtResultData ExecuteCheckInOut()
        {
            // Runs only after GetRootNode and ExecuteCheckoutFolder both report Success and the
            // process type is not FileUpload. Its result becomes executeMain's result.
            return new CDtResultData();
        }

        /// <summary>
        /// アップロードを行う。
        /// </summary>
        /// <returns>結果データ</returns>
        protected virtual CDtResultData ExecuteUpload()
        {
            // Chosen instead of both check-out steps when WorkerProcessType is FileUpload, and
            // only after GetRootNode succeeds.
            return new CDtResultData();
        }

        /// <summary>
        /// チェックアウトフォルダの表示内容を更新する。
        /// </summary>
        protected virtual void UpdateCheckoutFolder()
        {
            // The list is re-fetched only when the navigation node is the check-out folder. The
            // root folder tree item is then looked up again from RootNode's address when RootNode
            // is set.
            if (NavigationTreeItem.ViewItem is CDtCheckoutFolder)
            {
                // チェックアウトフォルダの場合は再検索してリストを表示
                CDtCheckoutFolderFileListGetCommand command = new CDtCheckoutFolderFileListGetCommand(this.LogicViewModel, this.CommandParameter, this.NavigationTreeItem, null);
                // The list refresh is queued on the action command invoker instead of being run
                // here, so it follows this command's completion handling.
                LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
                if (this.RootNode != null)
                {
                    string categoryPath = this.RootNode.Address.ToString();
                    CDtCabinetGetListCommon.GetRootFolderTreeItem(categoryPath, base.LogicViewModel, false);
                }
            }
        }

        /// <summary>
        /// プレビューダウンロード通知処理を行う。
        /// </summary>
        protected virtual void PreviewDownload()
        {
            // プレビューキャンセルでない場合は何もしない。
            if (!IsPreviewCancel)
            {
                return;
            }

            // キャビネット
            if (this.ViewItemInfo != null)
            {
                // When a cabinet item exists but no preview type was recorded (isPreviewItem left
                // it None or returned early), nothing is downloaded. When ViewItemInfo is null the
                // download is pushed whatever PreviewWindowType holds.
                if (DtPreviewWindow.None.Equals(this.PreviewWindowType))
                {
                    // Preview対象外フォルダ配下のPreview対象外ポータブルドキュメントの場合、
                    // ダウンロードを行わないためリターンする。
                    return;
                }
            }

            // ダウンロードを促進させる。
            CDtCabinetCommandUtility.PushPreviewDownloadCommand(this.LogicViewModel, this.CommandParameter, this.PreviewWindowType);
        }

        /// <summary>
        /// ファイルのチェックイン/チェックアウト処理の実行内容
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">DoWorkイベントハンドラ</param>
        protected void DoFileCheckInOutWorkEventHandler(Object sender, DoWorkEventArgs e)
        {
            if (e == null)
            {
                e = CDtBrowserUtility.ValidateArgument<DoWorkEventArgs>(e, "e");
            }

            // Created before the try so the finally block always has a result to store and log,
            // even if the logging call or executeMain throws.
            CDtResultData result = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
                result = executeMain();
            }
            finally
            {
                // A cancellation request overrides whatever executeMain returned, after the work
                // itself has finished.
                if (Worker.CancellationPending)
                {
                    CDtCabinetUtility.SetCommandCanceledResultData(result);
                }

                // BackgroundWorker hands this value to CompletedEventHandler as
                // RunWorkerCompletedEventArgs.Result, where it is cast back to CDtResultData.
                e.Result = result;
                CDtDefines.Logger.LogLocalFunctionEnd(string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name), "Result = {0}", result.Result);
            }
        }

        /// <summary>
        /// ファイルのチェックイン/チェックアウト処理の事後処理
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">RunWorkerCompletedイベントハンドラ</param>
        protected void CompletedEventHandler(Object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));

                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }

                // Runs before the result is examined, so a pending preview download is pushed even
                // when the operation failed or was canceled.
                PreviewDownload();

                // Depends on DoFileCheckInOutWorkEventHandler having stored a CDtResultData in
                // e.Result.
                CDtResultData result = e.Result as CDtResultData;
                m_result = result.Result;

                // 実行結果がエラーの場合、エラーメッセージを表示
                if (DtResultType.Error.Equals(result.Result))
                {
                    // After showing the error, the handler returns and skips the item, folder,
                    // property and CanExecute updates. The finally block still signals Wait.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow, result.ErrorMessageData);
                    return;
                }

                // 実行結果が中断の場合、かつ処理対象ファイル0件で中断しているのであれば、リターンする
                if (DtResultType.Cancel.Equals(result.Result)
                    && result.DetailData != null
                    && result.DetailData.Equals(DtCancelingFactor.TargetIsNothing))
                {
                    // GetRootNode sets TargetIsNothing when the cabinet lookup was canceled, so
                    // that case ends quietly. Other cancel results still go through the refresh
                    // below.
                    return;
                }

                // 更新処理対象がある場合
                ReadOnlyCollection<IDtViewItemInfo> fileInfos = ViewItemInfoList.FileInfos;
                // Copies fresh data from the first list entry that EqualsItem matches into the
                // command's own view item. Subclasses such as the check-out cancel command may
                // have replaced that entry during the background step.
                if ((fileInfos != null) && (fileInfos.Count != 0))
                {
                    // View Item Information内の処理対象ファイルを更新する
                    foreach (IDtViewItemInfo viewItemInfo in fileInfos)
                    {
                        if (m_viewItemInfo.EqualsItem(viewItemInfo))
                        {
                            m_viewItemInfo.UpdateData(viewItemInfo);
                            break;
                        }
                    }
                }

                // Re-lists the check-out folder only when it is the current navigation node.
                UpdateCheckoutFolder();

                // キャビネット詳細表示設定の場合
                // 他キャビネットのコマンドが来たときのため
                if (DtBrowserType.MainBrowser.Equals(ExecuteAgent.Browser.Type))
                {
                    CDtTreeItemViewModel treeItem = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                    // 検索だと、選択していないため、Nullアクセス対策
                    if (treeItem == null || treeItem.ViewItem == null)
                    {
                        // A search leaves no selected node, so there is no folder view to update.
                        return;
                    }

                    // The file's folder path is requested with the same trailing-separator form as
                    // the selected node's address, so the case-insensitive location comparison
                    // below can match.
                    bool endsWithSeparator = CDtBrowserPathUtility.EndsWithSeparator(treeItem.ViewItem.Address);
                    string myDocumentCountentsFolderPath = CDtBrowserPathUtility.GetFolderPath(
                        m_viewItemInfo.Address, endsWithSeparator);
                    // The cached view is updated only when the selected folder is the folder that
                    // holds the processed file.
                    if ((myDocumentCountentsFolderPath != null)
                        && treeItem.ViewItem.EqualsLocation(myDocumentCountentsFolderPath, StringComparison.OrdinalIgnoreCase))
                    {
                        CDtViewItemInfoList viewItemInfoList = treeItem.CacheItems;
                        if ((viewItemInfoList != null) && (viewItemInfoList.FileInfosCount > 0))
                        {
                            foreach (IDtViewItemInfo target in viewItemInfoList.FileInfos)
                            {
                                // Finds the processed file in the folder's cached list by
                                // case-insensitive location.
                                if (target.EqualsLocation(m_viewItemInfo.Address, StringComparison.OrdinalIgnoreCase))
                                {
                                    // ビューのチェック状態を他画面から変更する
                                    CDtFileItemWrapper fileInfo = m_viewItemInfo as CDtFileItemWrapper;
                                    // Only file wrappers carry the FileItem and emphasis the
                                    // update needs. If the item is not a wrapper, the loop goes on
                                    // without updating.
                                    if (fileInfo != null)
                                    {
                                        CDtAutoCheckInUtility.UpdateCheckoutItemStatus(
                                            Cabinet,
                                            treeItem,
                                            fileInfo.FileItem,
                                            CDtCabinetActionCommandUtility.SetThumbnailRequestValue(this.LogicViewModel.Agent),
                                            result,
                                            fileInfo.GetEmphasis(),
                                            true);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // プロパティ表示を更新
                base.LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl();

                // コマンドの実行可否を更新する
                CDtUIAgent.ChangeCanExecute();
            }
            finally
            {
                // Set in finally so Wait returns on every path, including the early returns above
                // and any exception.
                m_resetEvent.Set();

                CDtDefines.Logger.LogLocalFunctionEnd(string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// Releases unmanaged and optionally managed resources
        /// </summary>
        /// <param name="disposing">管理情報を解除するのであれば、trueを指定する。</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // dispose managed object
                if (m_resetEvent != null)
                {
                    // The wait event is closed only on the disposing path; finalization passes
                    // false and leaves it alone.
                    m_resetEvent.Close();
                }
            }
        }

        /// <summary>
        /// 指定したアドレスがプレビュー対象ファイルか否か判定する。
        /// </summary>
        /// <param name="i_agent">エージェント</param>
        /// <param name="i_address">ファイル位置</param>
        /// <returns>True:プレビュー対象 False:プレビュー対象外</returns>
        protected bool isPreviewItem(CDtUIAgent i_agent, string i_address)
        {
            // プレビュー対象外
            bool result = false;
            // An empty address or missing agent gives false and leaves PreviewWindowType unchanged
            // (None from the constructor unless set earlier).
            if (string.IsNullOrEmpty(i_address) || i_agent == null)
            {
                return result;
            }

            // プレビューの定義ファイルから、プレビュー対象種類を取得する
            this.PreviewWindowType = i_agent.PreviewHelper.GetPreviewWindowType(i_address);
            // Side effect: the looked-up type is stored in PreviewWindowType, which
            // PreviewDownload and the preview cancel call read later.
            if (!DtPreviewWindow.None.Equals(this.PreviewWindowType))
            {
                // プレビュー対象のファイル
                result = true;
            }

            // 判定結果を返す
            return result;
        }

        /// <summary>
        /// 共通処理を実行する。
        /// </summary>
        /// <returns>結果データ</returns>
        private CDtResultData executeMain()
        {
            CDtResultData result = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name));

                // Check whether cabinet root file implementation is exist or not
                result = GetRootNode();
                // A failed or canceled root lookup is returned as is, and no file operation runs.
                if (DtResultType.Success.Equals(result.Result))
                {
                    if (DtWorkerProcessType.FileUpload.Equals(WorkerProcessType))
                    {
                        result = ExecuteUpload();
                    }
                    else
                    {
                        // チェックアウトフォルダファイルを更新する
                        result = ExecuteCheckoutFolder();

                        // The check-in/check-out step runs only when the check-out folder step
                        // reports Success.
                        if (DtResultType.Success.Equals(result.Result))
                        {
                            // チェックイン/チェックアウトを行う
                            result = ExecuteCheckInOut();
                        }
                    }
                }
            }
            catch (WebException webEx)
            {
                // Here result still holds the last value assigned before the throw, such as
                // GetRootNode's result. Unlike the three handlers below, Result and ErrorType are
                // not set directly but left to SetErrorMessageCaseWebExcetion.
                CDtDefines.Logger.LogErrorException(webEx);

                result.DetailData = webEx;

                // Webエラーのメッセージを設定
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(webEx, result);
            }
            catch (CDtDBLockedException exDBLocked)
            {
                // Each of the three typed handlers builds an Error result with its own fixed
                // message key, plus a property looked up by the exception's _ReturnCode.
                CDtDefines.Logger.LogErrorException(exDBLocked);

                result.Result = DtResultType.Error;
                result.DetailData = exDBLocked;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exDBLocked,
                    "MG_FLV_0185",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exDBLocked._ReturnCode));
            }
            catch (CDtUnCheckedOutException unCheckedOutException)
            {
                CDtDefines.Logger.LogErrorException(unCheckedOutException);

                result.Result = DtResultType.Error;
                result.DetailData = unCheckedOutException;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    unCheckedOutException,
                    "MG_THR_0005",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(unCheckedOutException._ReturnCode));
            }
            catch (CDtOperationTimeoutException operationTimeoutException)
            {
                CDtDefines.Logger.LogErrorException(operationTimeoutException);

                result.Result = DtResultType.Error;
                result.DetailData = operationTimeoutException;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    operationTimeoutException,
                    "MG_THR_0006",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(operationTimeoutException._ReturnCode));
            }
            catch (Exception ex)
            {
                // Access-denied messages name the item: by its display name from the cabinet when
                // one is resolved, otherwise by the file's leaf name.
                if (ex is CDtAccessDeniedException)
                {
                    string name;
                    if (Cabinet != null)
                    {
                        name = Cabinet.GetDisplayItemName(m_viewItemInfo.Location);
                    }
                    else
                    {
                        name = m_viewItemInfo.FileLeafName;
                    }

                    // エラーメッセージを設定
                    CDtMessageDataCommon.SetErrorMessage(ex, this.m_workerProcessType, ref result, Cabinet, name);
                }
                else
                {
                    // エラーメッセージを設定
                    CDtMessageDataCommon.SetErrorMessage(ex, this.m_workerProcessType, ref result, Cabinet);
                }

                // Every other exception is stored as DetailData after the message is set,
                // whichever branch built it.
                result.DetailData = ex;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name), "Result = {0}", result.Result);
            }

            return result;
        }

        /// <summary>
        /// Cabinetとしてのルートノードを取得する
        /// </summary>
        /// <returns>Cabinetとしてのルートノードの結果データ</returns>
        protected CDtResultData GetRootNode()
        {
            // When Cabinet and RootNode are both already set, or LogicViewModel is null, this
            // fresh result is returned unchanged.
            CDtResultData result = new CDtResultData();

            if ((this.RootNode == null) || (this.Cabinet == null))
            {
                if (this.LogicViewModel != null)
                {
                    string rootPath = m_readRootPathCheckOutFolderFile;
                    if (this.Cabinet == null)
                    {
                        // Falls back to RootNode's address only when the stored root path is null.
                        if ((rootPath == null) && (this.RootNode != null))
                        {
                            // ルートフォルダのパスを取得
                            rootPath = RootNode.Address;
                        }

                        CDtResultData rootNodeResult = new CDtResultData();

                        // Cabinetとしてのルートファイルの実態を取得する
                        CDtCabinet cabinet = CDtCabinetGetListCommon.GetCabinetData(rootPath, m_viewItemInfo.Address, this.LogicViewModel, rootNodeResult);
                        // A canceled lookup is tagged TargetIsNothing, which makes
                        // CompletedEventHandler return without showing anything. An error is
                        // passed through with its own message.
                        if (rootNodeResult.Result == DtResultType.Cancel || rootNodeResult.Result == DtResultType.Error)
                        {
                            result = rootNodeResult;
                            if (rootNodeResult.Result == DtResultType.Cancel)
                            {
                                result.DetailData = DtCancelingFactor.TargetIsNothing;
                            }

                            return result;
                        }

                        if (cabinet != null)
                        {
                            this.Cabinet = cabinet;
                        }
                        else
                        {
                            // A lookup that neither failed nor was canceled but found no cabinet
                            // still counts as an error, with a fixed message key.
                            result.Result = DtResultType.Error;
                            result.ErrorType = DtResultErrorType.Error;
                            result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                null,
                                "MG_FLV_0188",
                                CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                            return result;
                        }
                    }

                    if (this.RootNode == null)
                    {
                        // When no root path was given, the cabinet's ID serves as the path for the
                        // root item lookup.
                        if ((rootPath == null) && (this.Cabinet != null))
                        {
                            rootPath = this.Cabinet.CabinetID;
                        }

                        IDtRootItemInfo rootInfo = CDtCabinetGetListCommon.GetRootItemData(rootPath, m_viewItemInfo.Address, this.LogicViewModel);
                        // If no root item is found, RootNode stays null and no error is reported,
                        // so executeMain carries on with the default result.
                        if (rootInfo != null)
                        {
                            this.RootNode = rootInfo;
                        }
                    }
                }
            }

            return result;
        }
        #endregion
    }
}
