/*
 * Fetches the working-folder item list on a BackgroundWorker and publishes it to the navigation
 * file list. Execute first cancels list-get action commands that have not run and resets
 * IsActionCommandCanceled. For refresh and update calling ids it syncs the custom sort, then
 * attaches the progress and work handlers and starts the worker. GetItemList reads the items and
 * their error records and checks for cancellation between steps. It then removes timed-out
 * folders, sends error files, and copies at most the configured maximum number of items into the
 * view list. ListGetCompletedEventHandler adjusts the result for cancellation, shows failures, and
 * on success resets the view monitor and notifies the popup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Threading;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// DT World Express （ワーキング・フォルダ・アイテム）リスト取得コマンドクラスです。
    /// </summary>
    public class CDtWorkingFolderItemListGetCommand
        : CDtFolderFileListGetCommand
    {
        #region コンストラクタ・デストラクタ

        /// <summary>
        ///  コンストラクタです。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックViewModelインスタンス</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_selectedNavigationTreeItem">ナビゲーションツリー選択ディレクトリアイテム</param>
        public CDtWorkingFolderItemListGetCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_selectedNavigationTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_selectedNavigationTreeItem)
        {
        }
        #endregion

        #region パブリックメソッド

        /// <summary>
        /// DT World Express （ワーキング・フォルダ・アイテム）リスト取得コマンドを実行します。
        /// </summary>
        public override void Execute()
        {
            try
            {
                // The start and end log calls bracket the whole method through try/finally.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));

                // 未実行のキャビネットのアクションコマンドをキャンセル指定する
                this.LogicViewModel.ActionCommandInvoker.CancelExecutingActionCommand(CDtActionCommandInvokerUtility.ListGetActionCommandTypes, this);
                // Cleared after other list-get commands are cancelled. CorrectToCancelResult later
                // turns a result into Cancel only when this flag is true.
                this.IsActionCommandCanceled = false;

                // Only these four calling ids sync the custom sort before the list is fetched.
                // Other ids fetch without syncing.
                if (DtCommandId.RefreshWorkingFolderItemList.Equals(this.CommandParameter.CallingId) ||
                    DtCommandId.UpdatesWorkingFolderItemList.Equals(this.CommandParameter.CallingId) ||
                    DtCommandId.UpdatesWorkingFolderItemListPolling.Equals(this.CommandParameter.CallingId) ||
                    DtCommandId.UpdatesWorkingFolderItemListFileSystemWatcher.Equals(this.CommandParameter.CallingId))
                {
                    CDtItemSortCommon.SyncCustomSort(this.LogicViewModel.Agent, this.NavigationTreeItem);
                }

                //// バックグラウンドワーカーイベントハンドラを登録する
                ((BackgroundWorker)this.Worker).ProgressChanged += this.ListGetWorkerProgressChangedEventHandler;

                //// バックグラウンド処理の実行ジョブを登録する。
                ((BackgroundWorker)this.Worker).DoWork += this.DoGetItemListWorkEventHandler;

                //// バックグラウンド処理を開始する。
                ((BackgroundWorker)this.Worker).RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
            }
        }

        /// <summary>
        /// コマンドIDに対応したアイテムの種別の取得対象か検証する。
        /// </summary>
        /// <param name="i_viewItemInfo">対象となるアイテム情報</param>
        /// <returns>コマンドIDに対応したアイテムの種別の取得対象はtrue</returns>
        public override bool EqualListGetTarget(IDtViewItemInfo i_viewItemInfo)
        {
            // Accepts every item regardless of its kind.
            return true;
        }

        /// <summary>
        /// キャンセル時のコマンドの結果変更のタイミング調整処理。
        /// </summary>
        /// <param name="e">非同期操作が完了した際に発生するイベントのパラメータ</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "親メソッドにて確認済。")]
        public override void CorrectToCancelResult(RunWorkerCompletedEventArgs e)
        {
            // A null argument leaves the result unchanged.
            if (e == null)
            {
                return;
            }

            // The worker result is read as an object array whose first element is the
            // CDtResultData. A null element also leaves the result unchanged.
            var result = (e.Result as object[])[0] as CDtResultData;
            if (result == null)
            {
                return;
            }

            // Changes the result only when this command was cancelled and the result is not
            // already Cancel. The old and new values are written to the log.
            if (this.IsActionCommandCanceled)
            {
                if (!DtResultType.Cancel.Equals(result.Result))
                {
                    var oldResult = result.Result;
                    CDtCabinetUtility.SetCommandCanceledResultData(result);
                    CDtDefines.Logger.LogComment(1, "{0} execution result is changed from [{1}] to [{2}] by {3}", this.GetType().Name, oldResult, result.Result, this.GetType().Name + "." + CIwLogger.GetMethodName("CorrectToCancelResult"));
                }
            }
        }

        /// <summary>
        /// ワーカースレッドのプログレスイベントハンドラです。
        /// </summary>
        /// <param name="sender">非同期操作を行うオブジェクト</param>
        /// <param name="e">ReportProgress の呼び出しで渡された進行状態の更新パラメータ</param>
        protected override void ListGetWorkerProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ListGetWorkerProgressChangedEventHandler"));

                // Refreshes the navigation file-list collection before the base progress handler
                // runs.
                this.UpdateNaviFileListObservableCollection(this.NavigationTreeItem, true);

                base.ListGetWorkerProgressChangedEventHandler(sender, e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ListGetWorkerProgressChangedEventHandler"));
            }
        }

        /// <summary>
        /// PropertyAcquireManagerの非同期処理をキャンセルする
        /// </summary>
        protected override void ClearQueue()
        {
            //// サムネイル バックグラウンド取得処理のクリアを行う
            if (this.LogicViewModel.IsExistenceOfPropertyAcquireManager)
            {
                // Clears the thumbnail acquisition queue only when a PropertyAcquireManager
                // exists.
                this.LogicViewModel.PropertyAcquireManager.ClearQueue();
            }
        }

        /// <summary>
        /// ライブラリ接続処理
        /// </summary>
        /// <returns>処理結果データ</returns>
        protected override CDtResultData ConnectedLibrary()
        {
            // A working folder needs no library connection, so this returns a new result object
            // without changing any of its values.
            return new CDtResultData();
        }

        /// <summary>
        /// 格納ボックスファイル情報一覧取得処理。
        /// </summary>
        /// <returns>処理結果データ</returns>
        protected override CDtResultData GetItemList()
        {
            // Serves as the return value for every early exit. It is replaced by the result of
            // SendWorkingFolderErrorFiles further down.
            var result = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetItemList"));

                // 取得件数最大値
                int displayCount = CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount;

                //// メモリ不足を回避するため、エラーファイルのリストはワーキングフォルダ一覧を取得する前に生成しておく。
                IList<CDtWorkingFolderErrorData> workingFolderErrorList = new List<CDtWorkingFolderErrorData>();
                // Stays null only if both read attempts fail, and in that case an exception has
                // already left the try block.
                IList<CDtWorkingFolderItem> itemList = null;

                // On OutOfMemoryException the read is retried once after a garbage collection.
                // Before the retry, the selected box is marked for re-reading and the error
                // records from the failed attempt are cleared so they are not counted twice. A
                // second OutOfMemoryException is not caught in this method.
                try
                {
                    //// 空きメモリが少ないと取得途中の各FileItemにてOutOfMemoryが発生する場合があるので、こちらで一括取得する。
                    itemList = CDtWorkingFolderIOHelper.GetItemList(null, (BackgroundWorker)this.Worker, workingFolderErrorList);
                }
                catch (OutOfMemoryException)
                {
                    //// メモリ不足が発生した場合はガベージコレクションを行い、一覧の再取得を行う。

                    //// ガベージコレクション
                    CDtLogicViewModelUtility.CollectGarbageCollection();

                    //// 選択中ボックスの情報を再取得対象にする
                    CDtLogicViewModelUtility.Execute(this.LogicViewModel, this.NavigationTreeItem);

                    //// エラー情報をクリアする
                    workingFolderErrorList.Clear();

                    //// ワーキングフォルダのアイテム一覧を取得する
                    itemList = CDtWorkingFolderIOHelper.GetItemList(null, (BackgroundWorker)this.Worker, workingFolderErrorList);
                }

                //// キャンセル処理
                if (((BackgroundWorker)this.Worker).CancellationPending)
                {
                    // Cancellation is checked after each phase. An early return leaves the view
                    // list untouched.
                    CDtCabinetUtility.SetCommandCanceledResultData(result);

                    return result;
                }

                //// タイムアウトが発生しているフォルダを削除する
                CDtWorkingFolderCommon.CheckTimeOut(this.Worker, itemList);

                //// キャンセル処理
                if (((BackgroundWorker)this.Worker).CancellationPending)
                {
                    // This check follows CheckTimeOut, which may already have removed timed-out
                    // folders.
                    CDtCabinetUtility.SetCommandCanceledResultData(result);

                    return result;
                }

                //// ファイルリネームした場合のエラーファイルの存在チェック
                IList<string> fileNameErrorList = CDtWorkingFolderCommon.CheckErrorFiles(this.Worker);

                //// キャンセル処理
                if (((BackgroundWorker)this.Worker).CancellationPending)
                {
                    // This check follows the rename error-file check.
                    CDtCabinetUtility.SetCommandCanceledResultData(result);

                    return result;
                }

                // Sends both the error records gathered during the read and the names from
                // CheckErrorFiles. Failure or Cancel returns here, before any item reaches the
                // view list.
                result = CDtWorkingFolderCommon.SendWorkingFolderErrorFiles(this.Worker, workingFolderErrorList, fileNameErrorList);

                // エラーの場合は処理しない
                if (result.Result.Equals(DtResultType.Failure) || result.Result.Equals(DtResultType.Cancel))
                {
                    return result;
                }

                //// 情報更新
                var allCountUpdateInfo = new Collection<IDtViewItemInfo>();

                // Copies min(itemList.Count, displayCount) items. For example, with a maximum of
                // 1000 and 1500 items, indexes 0 to 999 are copied.
                for (int i = 0; i < itemList.Count && i < displayCount; i++)
                {
                    //// サムネイル取得情報を設定する
                    itemList[i].ThumbnailsRequest = this.ThumbnailsRequest;

                    //// ワーカーの項目情報をツリーの項目情報に更新する
                    itemList[i].UpdateData(itemList[i]);

                    //// 全件更新用データ群に追加する
                    allCountUpdateInfo.Add(itemList[i]);

                    //// キャンセル処理
                    if (((BackgroundWorker)this.Worker).CancellationPending)
                    {
                        // A cancel during the copy returns before UpdateSubFolderFileInfos, so the
                        // view keeps its previous contents.
                        CDtCabinetUtility.SetCommandCanceledResultData(result);

                        return result;
                    }
                }

                //// 参照ログ出力
                CDtDefines.Logger.LogComment(15, "WorkingFolderGetList:FileCount = {0} at {1}", allCountUpdateInfo.Count, this.GetType().Name + "." + CIwLogger.GetMethodName("GetItemList"));

                //// リストの入れ替え
                base.ViewItemInfoList.UpdateSubFolderFileInfos(null, allCountUpdateInfo, result);

                //// プログレス表示用にプログレスイベントを発行する。
                ((BackgroundWorker)this.Worker).ReportProgress(100);

                //// ファイルの最大件数オーバー時のファイルリストビューへの警告表示
                if (displayCount < itemList.Count)
                {
                    // Runs only when itemList.Count is greater than displayCount. A count equal to
                    // the maximum does not add the overflow message.
                    CDtBrowserUtility.SetFileListViewOverflowMessage(DtBrowserType.None, false, false, displayCount, result);
                }
            }
            catch (ArgumentException ex)
            {
                // These blocks set only Result, ErrorType and ErrorMessageData, with no
                // DetailData. DirectoryNotFoundException is caught before IOException because it
                // derives from it.
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("102"));
            }
            catch (DirectoryNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                // DirectoryNotFoundException uses message MG_FLV_0019 with code 103.
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("103"));
            }
            catch (IOException ex)
            {
                // Any other IOException uses code 104 with MG_FLV_0045.
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("104"));
            }
            finally
            {
                // Logs the final Result, including a cancel result set by an early return.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetItemList"), "Result = {0}", result.Result);
            }

            return result;
        }

        /// <summary>
        /// 格納ボックスファイル情報一覧取得の完了イベントハンドラです。
        /// </summary>
        /// <param name="sender">非同期操作の完了時に送られるイベント データ。</param>
        /// <param name="e">非同期操作を表すイベント ハンドラーで使用するイベント データ。</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "親メソッドにて確認済。")]
        protected override void ListGetCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ListGetCompletedEventHandler"));

                if (e == null)
                {
                    // A null argument is passed to ValidateArgument, and its return value replaces
                    // e.
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }

                //// キャンセル時のコマンドの結果変更のタイミング調整処理
                this.CorrectToCancelResult(e);

                //// コマンド処理結果の取得
                var result = (e.Result as object[])[0] as CDtResultData;

                //// キャンセル
                if (DtResultType.Cancel.Equals(result.Result))
                {
                    // A cancelled fetch leaves the view monitor and the popup unchanged.
                    return;
                }

                //// 失敗
                if (DtResultType.Failure.Equals(result.Result))
                {
                    //// 失敗時の共通画面処理
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, result.ErrorMessageData);

                    //// ファイルリストをクリアする
                    this.LogicViewModel.Agent.FileListHelper.ClearFileListItems();

                    // After a failure the message box is shown first, then the file list is
                    // cleared.
                    return;
                }

                // Called for every successful result. The overflow message is set on result only
                // when the item count exceeded the maximum.
                CDtMessageDataCommon.ShowFileListViewOverflowMessage(result, this.OwnerWindowInfo, this.NavigationTreeItem);

                // ポーリング状態とファイルシステム状態監視を抑止する
                this.LogicViewModel.ViewMonitorManager.CanPolling = false;
                // Polling and file-system watching are switched off before Initialize runs for the
                // selected working folder.
                this.LogicViewModel.ViewMonitorManager.CanFileSystemWatcher = false;
                // Initializes the view monitor for the current navigation item with the
                // WorkingFolder type.
                this.LogicViewModel.ViewMonitorManager.Initialize(this.NavigationTreeItem, DtFolderType.WorkingFolder);

                //// メインブラウザの場合のみ、ポップアップに対して更新をキックする
                if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type))
                {
                    //// 格納ボックスポップアップへ通知する
                    CDtMonitorTargetUpdate.UpdateMonitorWindowForWorkingFolder(this.LogicViewModel, null, DtNewArrivalUpdateDataTypes.Current);
                }
            }
            finally
            {
                // Written even when the method returns early on cancel or failure.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ListGetCompletedEventHandler"));
            }
        }
        #endregion
    }
}
