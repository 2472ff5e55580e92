/*
 * Runs a list-fetching command on a background worker and turns its outcome into a result object
 * for the UI. Execute asks the invoker to cancel other executing list-get commands and clears this
 * command's cancel flag. DoGetItemListWorkEventHandler then clears the property queue and calls
 * the two overridable hooks, ConnectedLibrary and GetItemList, in that order. It maps thrown
 * exceptions to failure results and stores the final CDtResultData in the DoWork event arguments.
 * On completion, WorkerCompletedEventHandler calls the ListGetCompletedEventHandler hook before
 * the base handler, and CorrectToCancelResult can turn a finished result into Cancel when
 * IsActionCommandCanceled is set.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// Cabinet系Commandクラスの基底クラス
    /// </summary>
    public class CDtListGetCommandBase : CDtCommandBase, IDtListGetActionCommand
    {
        /// <summary>
        /// <see cref="WorkerProcessType"/>プロパティの実体を表します。
        /// </summary>
        private DtWorkerProcessType m_workerProcessType;

        /// <summary>
        /// メモリ不足のエラーコードの処理番号 (一覧の取得)。
        /// </summary>
        private const int PROCESS_ORDER_VALUE_GET_LIBRARY = 1;

        /// <summary>
        /// 実行中のマウスカーソルを取得します。
        /// </summary>
        public override System.Windows.Input.Cursor ExecutingMouseCursor
        {
            // AppStarting is the WPF pointer that shows an arrow with a busy marker, displayed
            // while this command runs.
            get { return System.Windows.Input.Cursors.AppStarting; }
        }
        /// <summary>
        /// アクションコマンドの多重実行を行うかどうかのフラグを返します。
        /// </summary>
        public bool CanMultiActionCommandExecuting
        {
            // Always false, so no list-get command reports that it can run as several instances at
            // once.
            get { return false; }
        }

        /// <summary>
        /// アクションコマンドがキャンセルされているかを取得・設定します。
        /// </summary>
        public bool IsActionCommandCanceled { get; set; }

        #region DtActionCommandBaseのメンバのオーバライド
        /// <summary>
        /// このアクションコマンド種別の優先度を取得します。
        /// </summary>
        public override DtActionCommandPriorityType ActionCommandPriority
        {
            // Every list-get command reports Medium priority to the action command machinery.
            get { return DtActionCommandPriorityType.Medium; }
        }
        #endregion

        /// <summary>
        /// <see cref="WorkerProcessType"/>プロパティの実体を返します。
        /// </summary>
        public DtWorkerProcessType WorkerProcessType
        {
            get
            {
                return this.m_workerProcessType;
            }
            set
            {
                // The stored value is read in the general catch of DoGetItemListWorkEventHandler,
                // where FaxListGet selects a different error-message path.
                this.m_workerProcessType = value;
            }
        }

        /// <summary>
        /// 本クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデルのインスタンスを指定します。</param>
        /// <param name="i_commandParameter">コマンドのパラメータを指定します。</param>
        /// <param name="i_selectedtreeItem">選択したツリー項目アイテムを指定します。</param>
        protected CDtListGetCommandBase(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_selectedtreeItem)
            : base(i_logicViewModel, i_commandParameter, i_selectedtreeItem)
        {
        }

        /// <summary>
        /// 初期化処理を行い、コマンドの引数に基づいた処理を実行します。
        /// </summary>
        public override void Execute()
        {
            try
            {
                // GetType().Name gives the runtime class, so the log shows the derived command's
                // name, not this base class.
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                //前回のインスタンスのキャンセル処理
                LogicViewModel.ActionCommandInvoker.CancelExecutingActionCommand(CDtActionCommandInvokerUtility.ListGetActionCommandTypes, this, ActionCommandRunFrom);
                // The flag is cleared only after the invoker has been asked to cancel executing
                // list-get commands, so this run starts with no cancel mark; CorrectToCancelResult
                // reads it when the work completes.
                this.IsActionCommandCanceled = false;

            }
            finally
            {
                // The end log is written in finally, so it appears even when the cancel request
                // throws.
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }
        /// <summary>
        /// ListGet対象かを判定します。
        /// </summary>
        /// <param name="i_viewItemInfo">確認対象のリリースをするビューアイテム情報</param>
        /// <returns>true:対象と等しい false:対象と異なるもしくは対象がない</returns>
        public virtual bool EqualListGetTarget(IDtViewItemInfo i_viewItemInfo)
        {
            // A null item never matches, so the method returns false without calling EqualsItem.
            bool ret = false;
            if (i_viewItemInfo != null)
            {
                // Equality is decided by the item's own EqualsItem against this command's Cabinet,
                // not by reference.
                ret = i_viewItemInfo.EqualsItem(this.Cabinet);
            }
            return ret;
        }

        /// <summary>
        /// 必要に応じて、処理結果をキャンセルに補正します。
        /// </summary>
        /// <param name="e">処理結果</param>
        public virtual void CorrectToCancelResult(RunWorkerCompletedEventArgs e)
        {
            // Without event args there is nothing to correct.
            if (e == null)
            {
                return;
            }
            CDtResultData data = e.Result as CDtResultData;
            // A result that is not a CDtResultData, including a null Result, is left unchanged.
            if (data == null)
            {
                return;
            }
            //ListGet中断要求によってキャンセルされたかどうかを確認する
            if (this.IsActionCommandCanceled)
            {
                // A result that is already Cancel is neither rewritten nor logged.
                if (!data.Result.Equals(DtResultType.Cancel))
                {
                    // The original value is kept because the log line below prints both the old
                    // and the new result.
                    DtResultType orgResult = data.Result; //ログ出力用に保存
                    // The data object is the same one held in e.Result, so the completion handler
                    // that called this method sees the rewritten result. For example, a Success
                    // result from a canceled command is logged as changed from Success to Cancel.
                    CDtCabinetUtility.SetCommandCanceledResultData(data);
                    // キャンセルメッセージ出力
                    CDtDefines.Logger.LogComment(CDtLogLevel.Error,
                        this.GetType().Name + " execution result is changed from [{0}] to [{1}] by {2}",
                        orgResult, data.Result, GetType().Name + "." + CIwLogger.GetMethodName());
                }
            }
        }
        /// <summary>
        /// ListGetProcess処理中発生イベントを処理します。
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベントデータ</param>
        protected virtual void ListGetWorkerProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
        {
        } // method

        /// <summary>
        /// ListGetProcess処理完了発生イベントを処理します。
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベントデータ</param>
        protected virtual void ListGetCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
        } // method

        #region Special override(include special control)

        /// <summary>
        /// 処理完了発生イベントを処理します。
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベントデータ</param>
        public override void WorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // This handler uses LogFunctionStart and LogFunctionEnd rather than the local
                // variants used elsewhere in the class.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // Listget
                this.ListGetCompletedEventHandler(sender, e);
            }
            finally
            {
                // The base handler runs in finally, after the derived completion hook, so it still
                // runs when the hook throws.
                base.WorkerCompletedEventHandler(sender, e);
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        #endregion

        #region Worker 処理

        /// <summary>
        /// キューを空にします。
        /// </summary>
        protected virtual void ClearQueue()
        {
            // The existence check means no manager is touched when none exists.
            if (this.LogicViewModel.IsExistenceOfPropertyAcquireManager)
            {
                this.LogicViewModel.PropertyAcquireManager.ClearQueue();
            }
        }

        /// <summary>
        /// ライブラリに接続している場合の処理を行います。
        /// </summary>
        /// <returns>ライブラリに接続している場合の実行結果データを返します。</returns>
        /// <remarks>
        /// このクラスでは、何もしません。
        /// ライブラリに接続している場合の処理が存在する場合は派生先でオーバーライドしてください。
        /// </remarks>
        protected virtual CDtResultData ConnectedLibrary()
        {
            // The default hook only creates a new CDtResultData. The worker handler goes on to
            // GetItemList only when the returned Result equals Success.
            return new CDtResultData();
        }

        /// <summary>
        /// アイテムリストを取得します。
        /// </summary>
        /// <returns>取得するアイテムリストの実行結果データを返します。</returns>
        /// <remarks>このクラスでは、何もしません。</remarks>
        protected virtual CDtResultData GetItemList()
        {
            // The default returns a new result object. Derived commands override this hook to do
            // the actual fetch.
            return new CDtResultData();
        }

        #region ListGetProcess

        /// <summary>
        /// <see cref="WorkerProcessType"/>プロパティの値より<see cref="DoWorkEventArgs.Result"/>プロパティの実体を作成します。
        /// </summary>
        /// <param name="i_resultData">実行結果を表す<see cref="CDtResultData"/>オブジェクトを指定します。</param>
        /// <param name="io_e"><see cref="DoWorkEventArgs"/>オブジェクトを指定します。</param>
        protected virtual void SetWorkEventArgs(CDtResultData i_resultData, DoWorkEventArgs io_e)
        {
            if (io_e == null)
            {
                io_e = CDtBrowserUtility.ValidateArgument<DoWorkEventArgs>(io_e, "io_e");
            }
            // BackgroundWorker hands this value to the completed event as
            // RunWorkerCompletedEventArgs.Result, where completion handlers cast it back to
            // CDtResultData.
            io_e.Result = i_resultData;
        }

        /// <summary>
        /// アイテムリストの取得処理を実行します。
        /// </summary>
        /// <param name="sender">イベントのソース</param>
        /// <param name="e">イベント データ</param>
        protected void DoGetItemListWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            // Paired with LogPerformanceEnd in finally, so every exit path closes the timing.
            CDtDefines.Logger.LogPerformanceStart("GetItemList");

            // The result is created before the try block so the catch clauses and finally always
            // have an object, even when a hook throws before assigning one.
            CDtResultData resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // The queue is cleared before the cancellation check, so it is emptied even on a
                // run that stops immediately.
                this.ClearQueue();
                // On an early cancel the result is marked canceled and the method returns. The
                // finally block still stores the result and writes the logs.
                if (this.Worker.CancellationPending)
                {
                    CDtCabinetUtility.SetCommandCanceledResultData(resultData);
                    return;
                }

                // The hook's object replaces the initial one. Any result other than Success ends
                // the work here and is passed on as is.
                resultData = this.ConnectedLibrary();
                if (!resultData.Result.Equals(DtResultType.Success))
                {
                    return;
                }

                #region [ConnectLibrary対応] DMS呼出上限値超過対策

                // GetItemList is reached only after ConnectedLibrary succeeded. Its non-Success
                // result is returned unchanged.
                resultData = this.GetItemList();
                if (!resultData.Result.Equals(DtResultType.Success))
                {
                    return;
                }
                // Detail data is filled only for a successful fetch that has no error message and
                // no detail data yet. It is built from the cabinet, the view model, the selected
                // navigation node and the command parameter.
                if (string.IsNullOrWhiteSpace(resultData.ErrorMessage))
                {
                    if (resultData.DetailData == null)
                    {
                        resultData.DetailData = CDtDBManagerCrawlScopeSetCommand.CreateMessageDBManagerQualityGuaranteeDocumentCountOver(this.Cabinet, this.LogicViewModel, this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode, this.CommandParameter);
                    }
                }

                #endregion

                // The return still passes through finally, where a pending cancellation can
                // replace the Success result.
                return;
            }
            catch (OutOfMemoryException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                // PROCESS_ORDER_VALUE_GET_LIBRARY (1) is passed as the process number for the
                // out-of-memory message.
                CDtMessageDataCommon.SetOutOfMemoryMessage(resultData, this.NavigationTreeItem, this.LogicViewModel, PROCESS_ORDER_VALUE_GET_LIBRARY);
            }
            catch (WebException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                // The web exception is turned into error data on resultData by the shared utility.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(exception, resultData);
            }
            catch (CDtFolderNameIdeographicSpaceException exception)
            {
#pragma warning disable 0612
                // Warning 0612, the use of an obsolete member, is suppressed only around this
                // block.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                // The error code property is looked up with the key "211" as given.
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, CDtMessageId.MG_FLV_0041
                    , CDtBrowserErrorCodeManager.Instance.GetProperty("211"));
#pragma warning restore 0612
            }
            catch (CIwException exception)
            {
                // Catch clauses are tested in order, so the general System.Exception clause below
                // only sees exceptions that none of these matched.
                CDtDefines.Logger.LogErrorException(exception);
                resultData.Result = DtResultType.Failure;
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(exception, resultData, this.Cabinet);
            }
            catch (System.Exception exception)
            {
                // For FaxListGet the message helper receives resultData by ref and may replace the
                // object. This branch does not log the exception itself.
                if (m_workerProcessType == Browser.ViewModel.Logic.DtWorkerProcessType.FaxListGet)
                {
                    CDtMessageDataCommon.SetErrorMessage(exception, this.m_workerProcessType, ref resultData, Cabinet);
                }
                else
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    resultData.Result = DtResultType.Failure;
                    // All other worker types get a Failure result with MG_FLV_0019 and the code
                    // property "011".
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exception, CDtMessageId.MG_FLV_0019
                        , CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                }
            }
            finally
            {
                // A pending cancellation overrides whatever result was produced, Success or
                // Failure, so the completion side sees Cancel.
                if (this.Worker.CancellationPending)
                {
                    CDtCabinetUtility.SetCommandCanceledResultData(resultData);
                }
                // The result is stored after the cancel correction, so e.Result holds the final
                // state; the drag-and-drop cancel that follows receives the same object.
                this.SetWorkEventArgs(resultData, e);
                // ドラッグ&ドロップ中であれば、中止する
                CDtDragDropManager.GetInstance().CancelDragDrop(resultData);

                // The final result type is written into the end log.
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName()
                    , "Result = {0}", resultData.Result);
                CDtDefines.Logger.LogPerformanceEnd("GetItemList");
            }
        } // method
        #endregion

        /// <summary>
        /// 検索入力欄の有効と無効を更新する
        /// </summary>
        /// <param name="i_treeItem">検索対象、キャビネット</param>
        /// <remarks>
        /// [RS611対応] 「検索」メニューに「深さ無制限で検索する」「深さ指定で検索する」が想定しない表示切り替えとなる。
        /// </remarks>
        protected void UpdateDetailSearchPaneControl(CDtTreeItemViewModel i_treeItem)
        {
            // The search pane is updated only in the main browser, and only when the tree item and
            // its logical root exist.
            if ((i_treeItem != null)
                && (i_treeItem.LogicalRootNode != null)
                && (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type)))
            {
                // The as cast gives null when the root's view item is not a CDtCabinet, and that
                // null is passed on to the update call.
                CDtCabinet cabinet = i_treeItem.LogicalRootNode.ViewItem as CDtCabinet;
                CDtSearchManagerCommon.UpdateSearchConditionControlIsEnable(this.LogicViewModel, cabinet);
            }
        }

        /// <summary>
        /// ファイルリストの更新を行うかを判定する
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデルのインスタンス</param>
        /// <param name="i_dir">選択を切り替えたカテゴリフォルダを格納するツリー項目アイテム</param>
        /// <param name="i_ResultType">実行結果の種別</param>
        /// <returns>true:ファイルリストの更新を行う false:ファイルリストの更新を行わない </returns>
        protected static bool IsUpdateGridView(CDtLogicViewModel i_logicViewModel, CDtTreeItemViewModel i_dir, DtResultType i_ResultType)
        {
            // Defaults to true, so null arguments and any result other than Cancel always allow
            // the grid update.
            bool result = true;

            if (i_logicViewModel != null
                && i_dir != null)
            {
                #region [ConnectLibrary対応] FAX取得中にキャンセルしたが、または取得時のタスクが終事前もしくは取得失敗した場合中途半端な情報を表示してしまう対策。

                //ゴミ箱の取得中、キャンセルした。取得している情報が途中である場合がるので、この場合は表示しない。
                #region 最初の取得結果と、現在の表示カテゴリの間違え
                if (DtResultType.Cancel.Equals(i_ResultType))
                {
                    // Only a Cancel result is checked, because a canceled fetch may hold partial
                    // data. Both casts may yield null.
                    CDtCabinet cab = i_dir.ViewItem as CDtCabinet;
                    CDtSearchItemWrapper searched = i_dir.ViewItem as CDtSearchItemWrapper;

                    //最初のファイルリスト取得した情報が、現在の表示カテゴリリストと異なる場合は、表示しない。

                    bool isFaxLibrary = i_logicViewModel.Agent.NavigationHelper.IsFaxLibraryActive;
                    // FAXのみ取得不可
                    if ((cab != null && cab.IsFaxLibrary) || searched != null)
                    {
                        // A fax cabinet or a search wrapper is shown only while the fax library is
                        // active; any other item is shown only while it is not. For example, a
                        // canceled fax fetch after the user left the fax library gives false.
                        if (!isFaxLibrary)
                        {
                            result = false;
                        }
                    }
                    else
                    {
                        if (isFaxLibrary)
                        {
                            result = false;
                        }
                    }

                    // A result that passed the fax check is then compared with the node selected
                    // now.
                    if (result)
                    {
                        CDtTreeItemViewModel current = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                        // When the current selection is a different item from i_dir, the partial
                        // list belongs to a category no longer shown, so it is not displayed. A
                        // null selection skips this check.
                        if (current != null && !current.ViewItem.EqualsItem(i_dir.ViewItem))
                        {
                            result = false;
                        }
                    }
                }

                #endregion
                #endregion

            }

            // The method returns true unless one of the canceled-fetch checks above set it to
            // false.
            return result;
        }
        #endregion
    }
}
